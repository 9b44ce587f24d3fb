/*
 * Fills an invoice detail row from a chosen lot, keeps the transaction's unique-ID rows in step
 * with the Sold flags picked in dsUniqueID, picks sale and purchase tax IDs from the shared tax
 * cache, and sets the header's credit (due) date. All of it works on state held by the class:
 * objSystemDef switches, TranType, dsUniqueID, dsInvoice, and the process-wide
 * SystemClass.General.gbldsTax, which FindTaxRow reloads when a key is not found. Both tax methods
 * get their tax row through FindTaxRow. blSetDueDate gets its day count from blSetCreditDays and
 * writes the result into the first Transaction row.
 */
namespace BL.Main
{
    internal partial class blTran : blBase
    {
        
        /// <summary>
        /// For Set Lot Info if There is same item in multiple lots.
        /// </summary>
        public void blSetNewLotInfo(BrironexDataControls.DataSets.drDetail drInvoice, System.Data.DataRow drNewLot)
        {
            // With NegStock on, the line is tied to the new lot's FKLotID. Otherwise the lot ID is
            // reset to zero and both already-purchased flags are set, so the line no longer points
            // at a lot row.
            if (objSystemDef.NegStock)
            {
                drInvoice["FKLotID"] = drNewLot["FKLotID"];
            }
            else
            {
                drInvoice.FKLotID = 0;
                drInvoice["AutoAlreadyPurchased"] = true; // select already purchased
                drInvoice["IsAlreadyPurchased"] = true;
            }
            
            // Each chained assignment copies the lot value into both the working column and its
            // print column, so the two start out equal.
            drInvoice["Batch"] = drInvoice["BatchToPrint"] = drNewLot["Batch"];
            drInvoice["Color"] = drInvoice["ColorToPrint"] = drNewLot["Color"];

            drInvoice["MRP"] = drNewLot["MRP"];

            // MRPToPrint is refreshed only under lot-wise rates; otherwise it keeps whatever print
            // MRP the line already had, even though MRP itself changed above.
            if (objSystemDef.UseLotWiseRate)
            {
                drInvoice["MRPToPrint"] = drInvoice["MRP"];
            }

            // The lot's "Rate" column becomes the line's PurchaseRate. The other rates, expiry and
            // manufacturer group are copied under the same names.
            drInvoice["PurchaseRate"] = drNewLot["Rate"];
            drInvoice["SaleRate"] = drNewLot["SaleRate"];
            drInvoice["TradeRate"] = drNewLot["TradeRate"];
            drInvoice["DistributionRate"] = drNewLot["DistributionRate"];
            drInvoice["CostRate"] = drNewLot["CostRate"];
            drInvoice["SuggestedRate"] = drNewLot["SuggestedRate"];
            drInvoice["ExpiryDate"] = drNewLot["ExpiryDate"];
            drInvoice["FKMfgGroupID"] = drNewLot["FKMfgGroupID"];

            drInvoice["Barcode"] = drNewLot["Barcode"];
            drInvoice["LotAlias"] = drNewLot["LotAlias"];

            // The string test skips the char casts below when ExciseType is empty or DBNull, since
            // DBNull's ToString is empty.
            if (!string.IsNullOrWhiteSpace(drInvoice["ExciseType"].ToString()))
            {
                // Excise types I, R and A take the lot's ExciseRate, while P, %, M and B take its
                // SaleExciseRate. Any other type leaves ExciseRate as it was.
                if ((char)drInvoice["ExciseType"] == 'I' || (char)drInvoice["ExciseType"] == 'R' || (char)drInvoice["ExciseType"] == 'A')
                {
                    drInvoice["ExciseRate"] = drNewLot["ExciseRate"];
                }
                else if ((char)drInvoice["ExciseType"] == 'P' || (char)drInvoice["ExciseType"] == '%' || (char)drInvoice["ExciseType"] == 'M' || (char)drInvoice["ExciseType"] == 'B')
                {
                    drInvoice["ExciseRate"] = drNewLot["SaleExciseRate"];
                }
            }

            // Rate is derived only after every lot value is in the row, since blGetRate is given
            // the whole row. blCalculateExpression then recomputes the line with those values for
            // the current TranType, so it must stay last.
            drInvoice["Rate"] = blGetRate(drInvoice);

            blCalculateExpression(drInvoice, TranType);
        }

        /// <summary>
        /// Merges the unique-ID picks held in dsUniqueID (its ProdUniqueMas table, where each row's
        /// Sold flag marks a pick) into dtProdUnique, stamping references from the detail line's
        /// FKSeriesID, ID and SrNo. The branch is chosen in this order: a line linked to a challan,
        /// a line linked to an invoice (split into sales and other types), and then a direct line
        /// by StockFlag 'I' or 'O'. A line that matches none of these leaves dtProdUnique
        /// unchanged.
        /// </summary>
        public void blSetUniqueIDData(BrironexDataControls.DataSets.drDetail drInvoice, BrironexDataControls.DataSets.dtProdUnique dtProdUnique)
        {
            // Only 'I' counts as inward here. In the challan branch every other flag writes the
            // outward reference columns.
            bool blnIsInward = ((char)drInvoice["StockFlag"] == 'I');

            BrironexDataControls.DataSets.drProdUnique drTemp;

            // Challan-linked line: each source row is matched by PKProdUniqueID, and only the
            // RefIn or RefOut columns for this line's direction are touched.
            if (drInvoice.FKChallanID > 0)
            {
                foreach (BrironexDataControls.DataSets.drProdUnique drUnique in dsUniqueID.ProdUniqueMas.Rows)
                {
                    BrironexDataControls.DataSets.drProdUnique[] drFind = dtProdUnique.GetSelectedRows("PKProdUniqueID=" + drUnique.PKProdUniqueID.ToString());

                    if (drFind.Length > 0)
                    {
                        // A re-picked row gets back its PrevModeForm, which undoes any mode set on
                        // an earlier deselect, and is stamped with this line's series, ID and
                        // SrNo.
                        if (drUnique.Sold)
                        {
                            drFind[0].Sold = drUnique.Sold;
                            drFind[0].ModeForm = drFind[0].PrevModeForm;
                            
                            if (blnIsInward)
                            {
                                drFind[0].RefInTrnFKSeriesID = (long)drInvoice["FKSeriesID"];
                                drFind[0].RefInTrnID = (long)drInvoice["ID"];
                                drFind[0].RefInTrnSrNo = (long)drInvoice["SrNo"];                                
                            }
                            else
                            {
                                drFind[0].RefOutTrnFKSeriesID = (long)drInvoice["FKSeriesID"];
                                drFind[0].RefOutTrnID = (long)drInvoice["ID"];
                                drFind[0].RefOutTrnSrNo = (long)drInvoice["SrNo"];
                            }
                        }
                        else
                        {
                            // A deselected row keeps its ModeForm and stays in the table. Only
                            // Sold and this direction's three reference columns are cleared to
                            // zero.
                            drFind[0].Sold = false;
                            if (blnIsInward)
                            {
                                drFind[0].RefInTrnFKSeriesID = 0;
                                drFind[0].RefInTrnID = 0;
                                drFind[0].RefInTrnSrNo = 0;
                            }
                            else
                            {
                                drFind[0].RefOutTrnFKSeriesID = 0;
                                drFind[0].RefOutTrnID = 0;
                                drFind[0].RefOutTrnSrNo = 0;
                            }
                        }
                    }
                    else if (drUnique.Sold)
                    {
                        drTemp = dtProdUnique.GetNewRow();
                        SystemClass.General.CopyItemArray(drUnique, drTemp);
                        drTemp.ModeForm = 0;

                        if (blnIsInward)
                        {
                            drTemp.RefInTrnFKSeriesID = (long)drInvoice["FKSeriesID"];
                            drTemp.RefInTrnID = (long)drInvoice["ID"];
                            drTemp.RefInTrnSrNo = (long)drInvoice["SrNo"];
                        }
                        else
                        {
                            drTemp.RefOutTrnFKSeriesID = (long)drInvoice["FKSeriesID"];
                            drTemp.RefOutTrnID = (long)drInvoice["ID"];
                            drTemp.RefOutTrnSrNo = (long)drInvoice["SrNo"];
                        }

                        dtProdUnique.AddRow(drTemp);
                    }
                }
            }
            else if (drInvoice.FKInvoiceID > 0)
            {
                // Sales against an invoice match on UniqueID, product and InTrnSrNo equal to this
                // line's SrNo rather than on the primary key. Quotes are doubled so the UniqueID
                // can sit inside the filter expression.
                if (TranType == 'S')
                {
                    //modeform 2=delete/undo sold
                    foreach (BrironexDataControls.DataSets.drProdUnique drUnique in dsUniqueID.ProdUniqueMas.Rows)
                    {
                        BrironexDataControls.DataSets.drProdUnique[] drFind = dtProdUnique.GetSelectedRows("UniqueID = '" + drUnique.UniqueID?.Replace("'", "''") + "' And FKProdID = " + drUnique.FKProdID.ToString() + " And InTrnSrNo = " + drInvoice["SrNo"]?.ToString());

                        if (drUnique.Sold)
                        {
                            if (drFind.Length == 0)
                            {
                                // The new row gets PKProdUniqueID 0 and keeps the source key in
                                // RefPKProdUniqueID. Its in-transaction columns come from this
                                // line, its out-transaction columns are zero, and FKUserID is the
                                // current user.
                                BrironexDataControls.DataSets.drProdUnique dr = dtProdUnique.GetNewRow();
                                dr.PKProdUniqueID = 0;
                                dr.RefPKProdUniqueID = drUnique.PKProdUniqueID;
                                dr.FKProdID = drUnique.FKProdID;
                                dr.NameToDisplay = drUnique.NameToDisplay;
                                dr.UniqueID = drUnique.UniqueID;
                                dr.FKLotID = drUnique.FKLotID;
                                dr.FKLocationID = drUnique.FKLocationID;
                                dr.InTrnID = (long)drInvoice["ID"];
                                dr.InTrnFKSeriesID = (long)drInvoice["FKSeriesID"];
                                dr.InTrnSrNo = (long)drInvoice["SrNo"];
                                dr.RefInTrnFKSeriesID = drUnique.RefInTrnFKSeriesID;
                                dr.RefInTrnID = drUnique.RefInTrnID;
                                dr.RefInTrnSrNo = drUnique.RefInTrnSrNo;
                                dr.OutTrnID = 0;
                                dr.OutTrnSrNo = 0;
                                dr.OutTrnFKSeriesID = 0;
                                dr.RefOutTrnFKSeriesID = drUnique.RefOutTrnFKSeriesID;
                                dr.RefOutTrnID = drUnique.RefOutTrnID;
                                dr.RefOutTrnSrNo = drUnique.RefOutTrnSrNo;
                                dr.Remarks = drUnique.Remarks;
                                dr.Sold = true;
                                dr.ModeForm = 0;
                                dr.PrevModeForm = 0;
                                dr.FKUserID = objSystemDef.UserID;
                                dr.Image = drUnique.Image;
                                dtProdUnique.Rows.Add(dr);
                            }
                            else
                            {
                                // If a row was earlier marked 2 and is now picked again, it gets
                                // its previous mode back. In every case it is flagged sold and
                                // re-linked to the source key.
                                if (drFind[0].ModeForm == 2)
                                {
                                    drFind[0].ModeForm = drFind[0].PrevModeForm;
                                }
                                drFind[0].Sold = true;
                                drFind[0].RefPKProdUniqueID = drUnique.PKProdUniqueID;
                            }
                        }
                        else
                        {
                            // A deselected row that exists is not removed. It is flagged with mode
                            // 2 and Sold false so that it stays visible to later steps.
                            if (drFind.Length > 0)
                            {
                                drFind[0].ModeForm = 2;
                                drFind[0].Sold = false;
                            }
                        }
                    }
                }               
                else
                {
                    // Non-sale types linked to an invoice match by PKProdUniqueID. A picked row
                    // with OutTrnSrNo 0 is either added with this line's out-transaction columns
                    // or has its Sold updated.
                    foreach (BrironexDataControls.DataSets.drProdUnique drUnique in dsUniqueID.ProdUniqueMas.Rows)
                    {
                        if (drUnique.Sold)
                        {
                            if (drUnique.OutTrnSrNo == 0)
                            {
                                BrironexDataControls.DataSets.drProdUnique[] drFind = dtProdUnique.GetSelectedRows("PKProdUniqueID = " + GeneralClass.BrironexConvert.ToInt64(((System.Data.DataRow)drUnique)["PKProdUniqueID"]).ToString());
                                
                                if (drFind.Length == 0)
                                {
                                    drTemp = dtProdUnique.GetNewRow();
                                    drTemp.PKProdUniqueID = drUnique.PKProdUniqueID;
                                    drTemp.UniqueID = drUnique.UniqueID;
                                    drTemp.FKProdID = drUnique.FKProdID;
                                    drTemp.FKLotID = drUnique.FKLotID;
                                    drTemp.FKLocationID = drUnique.FKLocationID;
                                    drTemp.Sold = drUnique.Sold;
                                    drTemp.OutTrnFKSeriesID = (long)drInvoice["FKSeriesID"];
                                    drTemp.OutTrnID = (long)drInvoice["ID"];
                                    drTemp.OutTrnSrNo = (long)drInvoice["SrNo"];
                                    drTemp.Remarks = drUnique.Remarks;
                                    dtProdUnique.Rows.Add(drTemp);
                                }
                                else
                                {
                                    drFind[0].Sold = drUnique.Sold;
                                }
                            }
                            else
                            {
                                // Picked IDs that already carry an out serial, and every unpicked
                                // ID, only have Sold copied onto a row that already exists. No row
                                // is ever added for them.
                                BrironexDataControls.DataSets.drProdUnique[] drFind = dtProdUnique.GetSelectedRows("PKProdUniqueID = " + GeneralClass.BrironexConvert.ToInt64(((System.Data.DataRow)drUnique)["PKProdUniqueID"]).ToString());
                                if (drFind.Length > 0) drFind[0].Sold = drUnique.Sold;
                            }
                        }
                        else
                        {
                            BrironexDataControls.DataSets.drProdUnique[] drFind = dtProdUnique.GetSelectedRows("PKProdUniqueID = " + GeneralClass.BrironexConvert.ToInt64(((System.Data.DataRow)drUnique)["PKProdUniqueID"]).ToString());
                            if (drFind.Length > 0) drFind[0].Sold = drUnique.Sold;
                        }
                    }

                    // AcceptChanges marks every row of dtProdUnique Unchanged, including rows just
                    // added, so later change tracking will not report this branch's edits as Added
                    // or Modified.
                    dtProdUnique.AcceptChanges();
                }
                        
                    
            }
            else if ((char)drInvoice["StockFlag"] == 'I')
            {
                // Direct inward line: rows not yet claimed (InTrnSrNo 0) or already claimed by
                // this SrNo are stamped with this line and its location and set Sold. Rows of
                // other serial numbers are left alone.
                foreach (BrironexDataControls.DataSets.drProdUnique drProdUnique in dtProdUnique.Rows)
                {
                    if (drProdUnique.InTrnSrNo == 0 || drProdUnique.InTrnSrNo == (long)drInvoice["SrNo"])
                    {
                        drProdUnique.InTrnFKSeriesID = (long)drInvoice["FKSeriesID"];
                        drProdUnique.InTrnID = (long)drInvoice["ID"];
                        drProdUnique.InTrnSrNo = (long)drInvoice["SrNo"];
                        drProdUnique.FKLocationID = (long)drInvoice["FKLocationID"];
                        drProdUnique.Sold = true;
                    }
                }
            }
            else if ((char)drInvoice["StockFlag"] == 'O')
            {
                // Direct outward line: picked rows are read from the first table of dsUniqueID. An
                // OutTrnSrNo of "0" or "" (DBNull) means the ID is newly picked and gets a fresh
                // row; any other value means it was already recorded, so only Sold, Remarks and
                // ModeForm are refreshed.
                System.Data.DataRow[] drTrue = dsUniqueID.Tables[0].Select("Sold = True");

                if (drTrue.Length > 0)
                {
                    foreach (System.Data.DataRow drA in drTrue)
                    {
                        if (drA["OutTrnSrNo"].ToString() == "0" || drA["OutTrnSrNo"].ToString() == "")
                        {
                            drTemp = dtProdUnique.GetNewRow();
                            drTemp["PKProdUniqueID"] = drA["PKProdUniqueID"];
                            drTemp["UniqueID"] = drA["UniqueID"];
                            drTemp["FKProdID"] = drA["FKProdID"];
                            drTemp["FKLotID"] = drA["FKLotID"];
                            drTemp["FKLocationID"] = drA["FKLocationID"];
                            // NameToDisplay is taken from the detail line, not from the picked
                            // row. Every other column here is copied from the picked row or from
                            // this line's series and IDs.
                            drTemp["NameToDisplay"] = drInvoice["NameToDisplay"];
                            drTemp["NoOfPrompt"] = drA["NoOfPrompt"];
                            drTemp["PromptVal1"] = drA["PromptVal1"];
                            drTemp["PromptVal2"] = drA["PromptVal2"];
                            drTemp["PromptVal3"] = drA["PromptVal3"];
                            drTemp["Prompt1"] = drA["Prompt1"];
                            drTemp["Prompt2"] = drA["Prompt2"];
                            drTemp["Prompt3"] = drA["Prompt3"];
                            drTemp["Sold"] = drA["Sold"];
                            drTemp["OutTrnFKSeriesID"] = (long)drInvoice["FKSeriesID"]; ;
                            drTemp["OutTrnID"] = (long)drInvoice["ID"];
                            drTemp["OutTrnSrNo"] = drInvoice["SrNo"];
                            drTemp["InTrnFKSeriesID"] = drA["InTrnFKSeriesID"];
                            drTemp["InTrnID"] = drA["InTrnID"];
                            drTemp["InTrnSrNo"] = drA["InTrnSrNo"];
                            drTemp["RefInTrnFKSeriesID"] = drA["RefInTrnFKSeriesID"];
                            drTemp["RefInTrnID"] = drA["RefInTrnID"];
                            drTemp["RefInTrnSrNo"] = drA["RefInTrnSrNo"];
                            drTemp["Remarks"] = drA["Remarks"];
                            dtProdUnique.AddRow(drTemp);
                        }
                        else
                        {
                            BrironexDataControls.DataSets.drProdUnique[] drFind = dtProdUnique.GetSelectedRows("PKProdUniqueID = " + GeneralClass.BrironexConvert.ToInt64(drA["PKProdUniqueID"]).ToString());
                            if (drFind.Length > 0)
                            {
                                drFind[0]["Sold"] = drA["Sold"];
                                drFind[0]["Remarks"] = drA["Remarks"];
                                drFind[0]["ModeForm"] = drA["ModeForm"];
                            }
                        }
                    }
                }

                // For each unpicked source row, every dtProdUnique row with an equal
                // PKProdUniqueID, compared as text, gets the source's Sold value. The loop scans
                // the whole table once for each unpicked row.
                System.Data.DataRow[] drFalse = dsUniqueID.Tables[0].Select("Sold = False");

                if (drFalse.Length > 0)
                {
                    foreach (System.Data.DataRow drA in drFalse)
                    {
                        foreach (BrironexDataControls.BrironexDataRow drB in dtProdUnique)
                        {
                            BrironexDataControls.DataSets.drProdUnique drC = (BrironexDataControls.DataSets.drProdUnique)drB;
                            if (drA["PKProdUniqueID"].ToString() == drC["PKProdUniqueID"].ToString())
                                drC["Sold"] = drA["Sold"];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For Set Sales Tax Info Automatically
        /// </summary>
        public void blSetSalesTaxID(BrironexDataControls.DataSets.drDetail drInvoice, long FKTaxID = 0)
        {
            BrironexDataControls.DataSets.drTaxMaster drStaxMaster;

            // A zero FKTaxID argument means the line's own FKTaxID is used.
            if (FKTaxID == 0) // For Set SalesTaxRate Using FKTaxID From Generic Information Page.
            {
                drStaxMaster = FindTaxRow((long)drInvoice["FKTaxID"]);
            }
            else
            {
                drStaxMaster = FindTaxRow(FKTaxID);
            }

            // Only state-level ("S") tax rows that are not "Stock Transfer" are handled. The first
            // row found with Status 'C', AppliedOn 'S' and the same type, rate, ForVAT and state
            // level supplies the line's sale tax ID, code and rate. With no match, or no tax row
            // at all, the line is left unchanged.
            if (drStaxMaster != null && (string)drStaxMaster.WithinInterState == "S" && (string)drStaxMaster.TaxType != "Stock Transfer")
            {
                System.Data.DataRow[] drSCForm = SystemClass.General.gbldsTax.Tables[0].Select("Status='C' And AppliedOn='S' And TaxType='" + drStaxMaster.TaxType?.Replace("'", "''") + "' And TaxRate=" + drStaxMaster.TaxRate.ToString() + " And ForVAT=" + drStaxMaster.ForVAT.ToString() + " And WithinInterState='S'");

                if (drSCForm.Length > 0)
                {
                    drInvoice["FKSaleTaxID"] = GeneralClass.BrironexConvert.ToInt64(drSCForm[0]["PKTaxID"]);
                    drInvoice["STaxCode"] = GeneralClass.BrironexConvert.ToString(drSCForm[0]["TaxCode"]);

                    decimal taxrate = (decimal)drSCForm[0]["TaxRate"];
                    decimal SCrate = (decimal)drSCForm[0]["SCRate"];
                    decimal AdSCRate = (decimal)drSCForm[0]["AdSCRate"];
                    decimal AdSCRate1 = (decimal)drSCForm[0]["AdSCRate1"];
                    decimal AdSCRate2 = (decimal)drSCForm[0]["AdSCRate2"];
                    decimal AdSCRate3 = (decimal)drSCForm[0]["AdSCRate3"];
                    // tempSTRate keeps the base rate. Each surcharge applied on 'S' adds its
                    // points, 'T' adds that percent of the rate and 'N' adds both; any other code
                    // adds nothing. The first surcharge's percent uses the running rate, which is
                    // still the base at that point, while the four additional ones always use the
                    // base. Example: base 12, SCRate 5 on 'T' gives 12.6, then AdSCRate 2 on 'N'
                    // gives 12.6 + 2 + 0.24 = 14.84.
                    decimal tempSTRate = taxrate;

                    if (SCrate > 0)
                    {
                        if ((char)drSCForm[0]["SCAppliedOn"] == 'S') taxrate += SCrate;
                        else if ((char)drSCForm[0]["SCAppliedOn"] == 'T') taxrate += (taxrate * SCrate / 100);
                        else if ((char)drSCForm[0]["SCAppliedOn"] == 'N') taxrate = taxrate + SCrate + (taxrate * SCrate / 100);
                    }
                    if (AdSCRate > 0)
                    {
                        if ((char)drSCForm[0]["AdSCAppliedOn"] == 'S') taxrate += AdSCRate;
                        else if ((char)drSCForm[0]["AdSCAppliedOn"] == 'T') taxrate += (tempSTRate * AdSCRate / 100);
                        else if ((char)drSCForm[0]["AdSCAppliedOn"] == 'N') taxrate = taxrate + AdSCRate + (tempSTRate * AdSCRate / 100);
                    }
                    if (AdSCRate1 > 0)
                    {
                        if ((char)drSCForm[0]["AdSCAppliedOn1"] == 'S') taxrate += AdSCRate1;
                        else if ((char)drSCForm[0]["AdSCAppliedOn1"] == 'T') taxrate += (tempSTRate * AdSCRate1 / 100);
                        else if ((char)drSCForm[0]["AdSCAppliedOn1"] == 'N') taxrate = taxrate + AdSCRate1 + (tempSTRate * AdSCRate1 / 100);
                    }
                    if (AdSCRate2 > 0)
                    {
                        if ((char)drSCForm[0]["AdSCAppliedOn2"] == 'S') taxrate += AdSCRate2;
                        else if ((char)drSCForm[0]["AdSCAppliedOn2"] == 'T') taxrate += (tempSTRate * AdSCRate2 / 100);
                        else if ((char)drSCForm[0]["AdSCAppliedOn2"] == 'N') taxrate = taxrate + AdSCRate2 + (tempSTRate * AdSCRate2 / 100);
                    }
                    if (AdSCRate3 > 0)
                    {
                        if ((char)drSCForm[0]["AdSCAppliedOn3"] == 'S') taxrate += AdSCRate3;
                        else if ((char)drSCForm[0]["AdSCAppliedOn3"] == 'T') taxrate += (tempSTRate * AdSCRate3 / 100);
                        else if ((char)drSCForm[0]["AdSCAppliedOn3"] == 'N') taxrate = taxrate + AdSCRate3 + (tempSTRate * AdSCRate3 / 100);
                    }

                    // The composed rate, not the tax row's bare TaxRate, is what the line stores
                    // as SaleTaxRate.
                    drInvoice["SaleTaxRate"] = taxrate;
                    drInvoice["SaleTaxOnMRP"] = GeneralClass.BrironexConvert.ToBoolean(drSCForm[0]["TaxOnMRP"]);
                }
            }
        }
        
        /// <summary>
        /// Get Purchase Tax ID With C If State Of Party is Different
        /// </summary>
        public long blGetPurchaseTaxID(long FKSalesTaxID, BrironexDataControls.DataSets.dsPurchase dsImport)
        {
            // The method returns 0 when the sales tax row is missing, is not state level, or has
            // no matching 'C' purchase row (AppliedOn 'P').
            long FKPurchaseTaxID = 0;

            BrironexDataControls.DataSets.drTaxMaster drStaxMaster = FindTaxRow(FKSalesTaxID);

            if (drStaxMaster != null && drStaxMaster.WithinInterState == "S")
            {
                System.Data.DataRow[] drPForm = SystemClass.General.gbldsTax.Tables[0].Select("Status='C' And AppliedOn='P' And TaxType='" + drStaxMaster.TaxType?.Replace("'", "''") + "' And TaxRate=" + drStaxMaster.TaxRate.ToString() + " And ForVAT=" + drStaxMaster.ForVAT.ToString() + " And WithinInterState='S'");
                if (drPForm.Length > 0)
                {
                    FKPurchaseTaxID = GeneralClass.BrironexConvert.ToInt64(drPForm[0]["PKTaxID"]);
                    bool inter=false;
                    string partystategstno = dsImport.Transaction[0]["PartyGSTNo"].ToString().ToUpper();
                    string custwarehouseGSTNo = dsImport.Transaction[0].BranchGSTIN;
                    // The GSTIN comparison is used only when the party GSTIN is present and not
                    // "UNREGISTERED" and the branch GSTIN is present. It compares their first two
                    // characters: prefixes such as 27 and 29 set inter, equal prefixes leave it
                    // false.
                    if (!string.IsNullOrWhiteSpace(partystategstno) && partystategstno!="UNREGISTERED" && !string.IsNullOrWhiteSpace(custwarehouseGSTNo))
                    {
                        if (partystategstno.Substring(0, 2) != custwarehouseGSTNo.Substring(0, 2))
                        {
                            inter = true;
                        }
                    }
                    else if(GeneralClass.BrironexConvert.ToInt16(dsImport.Transaction[0].StateCode)>0 && GeneralClass.BrironexConvert.ToInt16(dsImport.Transaction[0].StateCodeLoc) > 0 && GeneralClass.BrironexConvert.ToInt16(dsImport.Transaction[0].StateCode) != GeneralClass.BrironexConvert.ToInt16(dsImport.Transaction[0].StateCodeLoc))
                    {
                        inter = false;
                    }
                    else
                    {
                        inter = true;
                    }
                    // An inter case picks one of the purchase row's mapped IDs:
                    // FKTaxIDWithoutCForm when License2 is empty, otherwise FKTaxIDWithCForm.
                    // Otherwise the purchase row's own PKTaxID is kept.
                    if (inter)
                    {
                        if (dsImport.Transaction[0].License2 == "") //CST No.
                        {
                            FKPurchaseTaxID = GeneralClass.BrironexConvert.ToInt64(drPForm[0]["FKTaxIDWithoutCForm"]);
                        }
                        else
                        {
                            FKPurchaseTaxID = GeneralClass.BrironexConvert.ToInt64(drPForm[0]["FKTaxIDWithCForm"]);
                        }
                    }
                    else
                    {
                        FKPurchaseTaxID = GeneralClass.BrironexConvert.ToInt64(drPForm[0]["PKTaxID"]);
                    }
                }
            }

            return FKPurchaseTaxID;
        }

        /// <summary>
        /// Rows.Find looks the ID up by primary key in the cached tax table, which
        /// blGetAllTaxForList loads. On a miss the cache is cleared and loaded once more before a
        /// second lookup, so a tax row added since the last load can still be found. The result can
        /// still be null.
        /// </summary>
        public BrironexDataControls.DataSets.drTaxMaster FindTaxRow(long FKTaxID)
        {
            blGetAllTaxForList();
            BrironexDataControls.DataSets.drTaxMaster drStaxMaster = (BrironexDataControls.DataSets.drTaxMaster)SystemClass.General.gbldsTax.Tables[0].Rows.Find(FKTaxID);
            if (drStaxMaster == null)
            {
                //refetch data
                SystemClass.General.gbldsTax = null;

                blGetAllTaxForList();

                drStaxMaster = (BrironexDataControls.DataSets.drTaxMaster)SystemClass.General.gbldsTax.Tables[0].Rows.Find(FKTaxID);

            }
            return drStaxMaster;
        }

        public void blSetDueDate(object EntryDate)
        {
            // set due date and credit days when entry date is changed
            int StmtPeriod = 0;
            // A null or empty StmtPeriod is first written back as "0", and the column value is
            // then cast straight to int.
            if (dsInvoice.Transaction.Columns.Contains("StmtPeriod"))
            {
                if (dsInvoice.Transaction[0]["StmtPeriod"] == null || GeneralClass.BrironexConvert.ToString(dsInvoice.Transaction[0]["StmtPeriod"]) == "") dsInvoice.Transaction[0]["StmtPeriod"] = "0";
                StmtPeriod = (int)dsInvoice.Transaction[0]["StmtPeriod"];
            }
            // The base date for the due date depends on the settings. With InvoiceDate on, it is
            // the passed date if there is one. Without one, a purchase whose GRDate is on or after
            // RefDateForPosting uses GRDate and everything else uses EntryDate. With LRDate on,
            // the base is the LR date. Otherwise CreditDate is simply EntryDate, and credit days
            // and statement period are ignored.
            if (objSystemDef.InvoiceDate)
            {
                if (EntryDate == null) //if called from something else
                {
                    if (TranType == 'P' && ((System.DateTime)dsInvoice.Transaction[0]["GRDate"]).Date >= objSystemDef.RefDateForPosting)
                    {                        
                        //Used Changed From Entrydate To GrDate just For the Purchase Challan Because GRDate Did Not get Changed For Getting Agents Bill and BillDate was Always of Same Sysdate.
                        dsInvoice.Transaction[0]["CreditDate"] = ((System.DateTime)dsInvoice.Transaction[0]["GRDate"]).AddDays(blSetCreditDays((int)dsInvoice.Transaction[0]["CreditDays"], StmtPeriod, (System.DateTime)dsInvoice.Transaction[0]["GRDate"]));
                    }
                    else
                    {
                        dsInvoice.Transaction[0]["CreditDate"] = ((System.DateTime)dsInvoice.Transaction[0]["EntryDate"]).AddDays(blSetCreditDays((int)dsInvoice.Transaction[0]["CreditDays"], StmtPeriod, (System.DateTime)dsInvoice.Transaction[0]["EntryDate"]));
                    }
                }
                else
                {
                    // The argument is converted for the base date but also cast directly for the
                    // period calculation, so it must already hold a DateTime.
                    dsInvoice.Transaction[0]["CreditDate"] = GeneralClass.BrironexConvert.ToDateTime(EntryDate).AddDays(blSetCreditDays((int)dsInvoice.Transaction[0]["CreditDays"], StmtPeriod, (System.DateTime)EntryDate));
                }
            }
            else if (GeneralClass.BrironexConvert.ToBoolean(objSystemDef.LRDate))
            {
                dsInvoice.Transaction[0]["CreditDate"] = ((System.DateTime)dsInvoice.Transaction[0]["LRDate"]).AddDays(blSetCreditDays((int)dsInvoice.Transaction[0]["CreditDays"], StmtPeriod, (System.DateTime)dsInvoice.Transaction[0]["LRDate"]));
            }
            else
            {
                dsInvoice.Transaction[0]["CreditDate"] = dsInvoice.Transaction[0]["EntryDate"];
            }
        }

        /// <summary>
        /// Passing null makes the date come from the Transaction row instead of from a caller's
        /// value.
        /// </summary>
        public void blSetDueDate()
        {
            blSetDueDate(null);
        }

        /// <summary>
        /// For StmtPeriod 7, 10, 15 or 30, the method adds the days from the given date to the next
        /// statement cut-off onto CreditDays. Any other value, including 0, returns CreditDays
        /// unchanged.
        /// </summary>
        public int blSetCreditDays(int CreditDays, int StmtPeriod, System.DateTime TodayDate)
        {
            if (StmtPeriod > 0)
            {
                // The time of day is dropped so the difference to the cut-off is a whole number of
                // days.
                TodayDate = new System.DateTime(TodayDate.Year, TodayDate.Month, TodayDate.Day);
                switch (StmtPeriod)
                {
                    // Weekly cut-offs fall on the 7th, 14th and 21st, and then on the last day of
                    // the month. Example: the 25th of a 31-day month with CreditDays 30 gives 6 +
                    // 30 = 36.
                    case 7:
                        if (TodayDate.Day >= 1 && TodayDate.Day <= 7)
                        {
                            System.DateTime StatementDate = new System.DateTime(TodayDate.Year, TodayDate.Month, 7);
                            CreditDays = GeneralClass.BrironexConvert.ToInt16((StatementDate - TodayDate).TotalDays) + CreditDays;
                        }
                        else if (TodayDate.Day >= 8 && TodayDate.Day <= 14)
                        {
                            System.DateTime StatementDate = new System.DateTime(TodayDate.Year, TodayDate.Month, 14);
                            CreditDays = GeneralClass.BrironexConvert.ToInt16((StatementDate - TodayDate).TotalDays) + CreditDays;
                        }
                        else if (TodayDate.Day >= 15 && TodayDate.Day <= 21)
                        {
                            System.DateTime StatementDate = new System.DateTime(TodayDate.Year, TodayDate.Month, 21);
                            CreditDays = GeneralClass.BrironexConvert.ToInt16((StatementDate - TodayDate).TotalDays) + CreditDays;
                        }
                        else
                        {
                            // The month end is found as the first of the next month minus one day,
                            // which works for months of 28 to 31 days.
                            System.DateTime StatementDate = new System.DateTime(TodayDate.Year, TodayDate.Month, 1).AddMonths(1);
                            StatementDate = StatementDate.AddDays(-1);
                            CreditDays = GeneralClass.BrironexConvert.ToInt16((StatementDate - TodayDate).TotalDays) + CreditDays;
                        }
                        break;
                    // The 10-day cut-offs are the 10th, the 20th and the month end. Example: the
                    // 14th with CreditDays 30 gives 6 + 30 = 36.
                    case 10:
                        if (TodayDate.Day >= 1 && TodayDate.Day <= 10)
                        {
                            System.DateTime StatementDate = new System.DateTime(TodayDate.Year, TodayDate.Month, 10);
                            CreditDays = GeneralClass.BrironexConvert.ToInt16((StatementDate - TodayDate).TotalDays) + CreditDays;
                        }
                        else if (TodayDate.Day >= 11 && TodayDate.Day <= 20)
                        {
                            System.DateTime StatementDate = new System.DateTime(TodayDate.Year, TodayDate.Month, 20);
                            CreditDays = GeneralClass.BrironexConvert.ToInt16((StatementDate - TodayDate).TotalDays) + CreditDays;
                        }
                        else
                        {
                            System.DateTime StatementDate = new System.DateTime(TodayDate.Year, TodayDate.Month, 1).AddMonths(1);
                            StatementDate = StatementDate.AddDays(-1);
                            CreditDays = GeneralClass.BrironexConvert.ToInt16((StatementDate - TodayDate).TotalDays) + CreditDays;
                        }
                        break;
                    // The half-month cut-offs are the 15th and the month end. On the 15th itself
                    // the extra days are 0.
                    case 15:
                        if (TodayDate.Day >= 1 && TodayDate.Day <= 15)
                        {
                            System.DateTime StatementDate = new System.DateTime(TodayDate.Year, TodayDate.Month, 15);
                            CreditDays = GeneralClass.BrironexConvert.ToInt16((StatementDate - TodayDate).TotalDays) + CreditDays;
                        }
                        else
                        {
                            System.DateTime StatementDate = new System.DateTime(TodayDate.Year, TodayDate.Month, 1).AddMonths(1);
                            StatementDate = StatementDate.AddDays(-1);
                            CreditDays = GeneralClass.BrironexConvert.ToInt16((StatementDate - TodayDate).TotalDays) + CreditDays;
                        }
                        break;
                    // The monthly period always runs to the month end. Example: 10 February in a
                    // non-leap year gives 18 extra days.
                    case 30:
                        System.DateTime StatementDate30 = new System.DateTime(TodayDate.Year, TodayDate.Month, 1).AddMonths(1);
                        StatementDate30 = StatementDate30.AddDays(-1);
                        CreditDays = GeneralClass.BrironexConvert.ToInt16((StatementDate30 - TodayDate).TotalDays) + CreditDays;
                        break;
                }
            }
            return CreditDays;
        }
    }
}
