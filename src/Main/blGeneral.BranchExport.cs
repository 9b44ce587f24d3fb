/*
 * Builds the branch-export DataSet for one transaction by copying a source transaction DataSet,
 * table by table, into a caller-supplied common DataSet that uses its own column names. AddData
 * drives the work. It passes each header row to SetTranDetail, which fills the sender, party,
 * amount, payment and audit columns, and passes each detail row to SetDetail along with a tax list
 * read once from the database. The remaining sections copy optional child tables: billing heads,
 * unique product entries, invoice adjustments, service lines and return lines. These sections skip
 * rows whose ModeForm marks them deleted. dsCommon must already hold the target tables these
 * sections write into, except InvAdjProdDtl and Rtn_Dtl, which are created on first need; dsCommon
 * is filled in place and returned.
 */
using System;
using System.Linq;
using GeneralClass;
using System.Data;
using BL.CommonUI;

namespace BL.Main
{
    partial class blGeneral : BL.blBase
    {
        /// <summary>
        /// The aliases tested here are "SINV", "SI_R" and "PINV", and the first character of
        /// TranAlias becomes the transaction type given to SetTranDetail. Only the header loop and
        /// the detail loop are wrapped in try blocks, so their errors are reported and the method
        /// goes on. An exception in any later section propagates to the caller with dsCommon partly
        /// filled.
        /// </summary>
        public DataSet AddData(string TranAlias,DataSet dsMain, string TableName, string IdentityFieldName, long FKPostingID, long BranchNo, DataSet dsCommon,
            bool RateInclusiveTax,string BranchName,bool ExportDistRate,bool ExportTradeRate,bool ExportSaleRate, bool ExportSaleTax,bool ExportStockDate)
        {
            try
            {
                // Each header row of the first source table becomes one new row of dsCommon's
                // first table. "SINV" yields type 'S' and "PINV" yields 'P', which selects the
                // customer or vendor lookup in SetTranDetail.
                foreach (DataRow drMain in dsMain.Tables[0].Rows)
                {
                    DataRow drCommon = dsCommon.Tables[0].NewRow();
                    SetTranDetail(drCommon, drMain, IdentityFieldName, FKPostingID, BranchNo, BrironexConvert.ToChar(TranAlias.Substring(0, 1)), RateInclusiveTax,BranchName);

                    dsCommon.Tables[0].Rows.Add(drCommon);

                    // SetPoints runs only for sales invoices, and only after the header row has
                    // been added to dsCommon.
                    if (TranAlias == "SINV")
                    {
                        SetPoints(dsCommon, drMain);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is reported under the tag AddDataTrn and execution continues below. A
                // failure part way through leaves only the header rows added before it.
                SystemClass.GlobalError.ErrorHandling("Exception", ex, false, ex.Message, "AddDataTrn");
            }

            #region Delete extra table

            // The price difference rows are merged into Detail only when Detail has a ReturnTypeID
            // column and holds no row with the PriceDiffID return type; otherwise the price
            // difference table is emptied. This runs before the Detail Fill loop, which reads
            // table index 1, so merged rows are exported with the detail lines when that table is
            // Detail.
            if (dsMain.Tables.Contains("Price Difference"))
            {
                if (dsMain.Tables["Detail"].Columns.Contains("ReturnTypeID") &&
                    dsMain.Tables["Detail"].Select("ReturnTypeID=" + objReturnTypes.PriceDiffID.ToString()).Length == 0)
                    dsMain.Tables["Detail"].Merge(dsMain.Tables["Price Difference"]);
                else
                    dsMain.Tables["Price Difference"].Clear();
            }

            // Same rule for the source table spelled Price_Diff; each name is checked on its own,
            // so a DataSet holding both goes through both checks in turn.
            if (dsMain.Tables.Contains("Price_Diff"))
            {
                if (dsMain.Tables["Detail"].Columns.Contains("ReturnTypeID") &&
                    dsMain.Tables["Detail"].Select("ReturnTypeID=" + objReturnTypes.PriceDiffID.ToString()).Length == 0)
                    dsMain.Tables["Detail"].Merge(dsMain.Tables["Price_Diff"]);
                else
                    dsMain.Tables["Price_Diff"].Clear();
            }
            #endregion Delete extra table

            #region Detail Fill
            try
            {
                // The single AppliedOn parameter goes to the procedure with a null value, because
                // the element of spValue is never assigned.
                string[] spName = new string[1] { "AppliedOn" };
                object[] spValue = new object[1];

                // The tax list is fetched once, before the loop, and the same DataSet is shared by
                // every SetDetail call rather than being read per line.
                DataSet dsListTax = SystemClass.GlobalConnection.GetDataSet(SystemClass.General.gbldsTax, "uspGetAllTaxForList", spName, spValue, ConnectionString);
                
                foreach (DataRow dr in dsMain.Tables[1].Rows)//Detail
                {
                    // Lines whose ModeForm equals enumMode.Delete are not exported; every other
                    // mode is.
                    if (BrironexConvert.ToInt32(dr["ModeForm"]) != (int)enumMode.Delete)
                    {
                        DataRow drCommon = dsCommon.Tables[1].NewRow();
                        SetDetail(drCommon, dr, TranAlias, BranchNo, ExportDistRate, ExportTradeRate, ExportSaleRate, ExportSaleTax, ExportStockDate, dsListTax);
                        dsCommon.Tables[1].Rows.Add(drCommon);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reported under the tag AddDataDtl. An exception stops the remaining detail
                // lines, but the sections below still run.
                SystemClass.GlobalError.ErrorHandling("Exception", ex, false, ex.Message, "AddDataDtl");
            }
            #endregion Detail Fill

            #region BillingHead_Dtl
            // Billing head rows are copied field by field, with some renamed on the way: FKID
            // becomes FKInvID, Account becomes AccountName, TaxCode becomes Code and Remarks
            // becomes EntryRemark. Every other column read here must exist in the source table, or
            // the indexer throws out of AddData.
            if (dsMain.Tables.Contains("BillingHead_Dtl"))
            {
                foreach (DataRow drMain in dsMain.Tables["BillingHead_Dtl"].Rows)
                {
                    if (BrironexConvert.ToInt16(drMain["ModeForm"]) != (int)enumMode.Delete)
                    {
                        DataRow drCommon = dsCommon.Tables["BillingHead_Dtl"].NewRow();

                        // FKBillingHeadID and BillingHead are the only optional source columns in
                        // this section; when absent, the target columns keep their NewRow
                        // defaults.
                        if(drMain.Table.Columns.Contains("FKBillingHeadID"))
                         drCommon["FKBillingHeadID"] = drMain["FKBillingHeadID"];
                        if(drMain.Table.Columns.Contains("BillingHead"))
                         drCommon["BillingHead"] = drMain["BillingHead"];
                        drCommon["FKSeriesID"] = drMain["FKSeriesID"];
                        drCommon["FKInvID"] = drMain["FKID"];
                        drCommon["SrNo"] = drMain["SrNo"];
                        drCommon["FKAccountID"] = drMain["FKAccountID"];
                        drCommon["AccountName"] = drMain["Account"];
                        drCommon["GrossAmt"] = drMain["GrossAmt"];
                        drCommon["Amount"] = drMain["Amount"];
                        drCommon["FKTaxID"] = drMain["FKTaxID"];
                        drCommon["Code"] = drMain["TaxCode"];
                        drCommon["TaxCalcMethod"] = drMain["TaxCalcMethod"];
                        drCommon["TaxCalcMethodDesc"] = drMain["TaxCalcMethodDesc"];
                        drCommon["TotalAftDisc"] = drMain["TotalAftDisc"];
                        drCommon["ICRate"] = drMain["ICRate"];
                        drCommon["ICAmt"] = drMain["ICAmt"];
                        drCommon["TaxableAmt"] = drMain["TaxableAmt"];
                        drCommon["TaxAmt"] = drMain["TaxAmt"];
                        drCommon["FinalAmt"] = drMain["FinalAmt"];
                        drCommon["AddLess"] = drMain["AddLess"];
                        drCommon["AddLessDesc"] = drMain["AddLessDesc"];
                        drCommon["EntryRemark"] = drMain["Remarks"];
                        drCommon["HSNCODE"] = drMain["HSNCODE"];
                        drCommon["SCAmt"] = drMain["SCAmt"];
                        drCommon["AdSCAmt"] = drMain["AdSCAmt"];
                        

                        dsCommon.Tables["BillingHead_Dtl"].Rows.Add(drCommon);
                    }
                }
            }
            #endregion

            #region ProdUniqueMas
            // The source table is named ProdUniqueMas, but rows are written to dsCommon's
            // ProdUnique_Mas, which must already exist.
            if (dsMain.Tables.Contains("ProdUniqueMas"))
            {
                foreach (DataRow drMain in dsMain.Tables["ProdUniqueMas"].Rows)
                {
                    if (BrironexConvert.ToInt16(drMain["ModeForm"]) != (int)enumMode.Delete)
                    {
                        DataRow drCommon = dsCommon.Tables["ProdUnique_Mas"].NewRow();

                        drCommon["PKProdUniqueID"] = drMain["PKProdUniqueID"];
                        drCommon["FKProdID"] = drMain["FKProdID"];
                        drCommon["UniqueID"] = drMain["UniqueID"];
                        drCommon["FKLotID"] = drMain["FKLotID"];
                        drCommon["FKLocationID"] = drMain["FKLocationID"];
                        drCommon["InTrnFKSeriesID"] = drMain["InTrnFKSeriesID"];
                        drCommon["InTrnID"] = drMain["InTrnID"];
                        drCommon["InTrnSrNo"] = drMain["InTrnSrNo"];
                        drCommon["OutTrnFKSeriesID"] = drMain["OutTrnFKSeriesID"];
                        drCommon["OutTrnID"] = drMain["OutTrnID"];
                        drCommon["OutTrnSrNo"] = drMain["OutTrnSrNo"];
                        drCommon["Sold"] = drMain["Sold"];
                        // Image is copied only when it does not convert to -1 as a long. Otherwise
                        // the target Image column keeps its default from NewRow.
                        if (BrironexConvert.ToInt64(drMain["Image"]) != -1)
                            drCommon["Image"] = drMain["Image"];

                        // ModeForm is reset to 0 on each exported row whatever its source value,
                        // as it also is in the adjustment and service sections below.
                        drCommon["ModeForm"] = 0;
                        dsCommon.Tables["ProdUnique_Mas"].Rows.Add(drCommon);
                    }
                }
            }
            #endregion ProdUniqueMas

            #region SalesCreditSlip_Dtl
            // Sales-side invoice adjustments. Each non-deleted row becomes an InvAdj_Dtl row, and
            // for supported aliases the product lines of the referenced document are also gathered
            // into InvAdjProdDtl.
            if (dsMain.Tables.Contains("SalesInvAdj_Dtl"))
            {
                string strReturnType = "", PK = "", BillProd = "";
                // "SI_R" links adjustments to sales returns and "SINV" links them to sales credit
                // notes. Any other alias leaves strReturnType empty, so adjustment rows are still
                // copied but no product lines are fetched.
                if (TranAlias == "SI_R")
                {
                    strReturnType = "Sales Return";
                    PK = "FKSalesRtnID";
                    BillProd = "FKSalesRtnSrID";
                }
                else if (TranAlias == "SINV")
                {
                    strReturnType = "Sales Credit Note";
                    PK = "FKCreditSlipID";
                    BillProd = "FKCreditSlipSrID";
                }
                // InvAdjProdDtl is created only once, and seeded by merging the Detail table that
                // blGetTrnData returns for id 0. Merging into the new empty table gives it that
                // table's columns before the per-row merges below.
                if (!dsCommon.Tables.Contains("InvAdjProdDtl") && strReturnType != "")
                {
                    dsCommon.Tables.Add("InvAdjProdDtl");
                    dsCommon.Tables["InvAdjProdDtl"].Merge(blGetTrnData(strReturnType, 0, 0, false).Tables["Detail"].Copy());
                }
                foreach (DataRow drMain in dsMain.Tables["SalesInvAdj_Dtl"].Rows)
                {
                    if (BrironexConvert.ToInt32(drMain["ModeForm"]) != (int)enumMode.Delete)
                    {
                        // InvAdj_Dtl is shared with the purchase adjustment section, so both sets
                        // of rows end up in one target table.
                        DataRow drCommon = dsCommon.Tables["InvAdj_Dtl"].NewRow();

                        // Sales rows name the invoice link FKSalesInvID and FKSalesInvSrID; both
                        // are copied only when the first of them exists.
                        if (drMain.Table.Columns.Contains("FKSalesInvID"))
                        {
                            drCommon["FKInvID"] = drMain["FKSalesInvID"];
                            drCommon["FKInvSrID"] = drMain["FKSalesInvSrID"];
                        }
                        drCommon["FKCreditSlipID"] = drMain["FKCreditSlipID"];
                        drCommon["FKCreditSlipSrID"] = drMain["FKCreditSlipSrID"];
                        if (drMain.Table.Columns.Contains("EntryNo"))
                            drCommon["EntryNo"] = drMain["EntryNo"];

                        drCommon["FKAccountID"] = BrironexConvert.ToInt64(drMain["FKAccountID"]);
                        drCommon["CreditAmt"] = drMain["CreditAmt"];
                        drCommon["AdjAmt"] = drMain["AdjAmt"];
                        drCommon["EntryRemark"] = drMain["Remark"];
                        drCommon["ModeForm"] = 0;
                        // pSalesAdjAmt is read only in this sales section and is stored as
                        // EntryAdjAmt.
                        if (drMain.Table.Columns.Contains("pSalesAdjAmt"))
                            drCommon["EntryAdjAmt"] = drMain["pSalesAdjAmt"];

                        // Fetches the product lines of the referenced return or credit note,
                        // passing the value of the BillProd column as the second argument and the
                        // value of the PK column as the third. Example: an "SI_R" row with
                        // FKSalesRtnSrID 3 and FKSalesRtnID 45 leads to blGetTrnData("Sales
                        // Return", 3, 45, false). Only the PK column's presence is checked.
                        if (strReturnType != "" && drMain.Table.Columns.Contains(PK))
                            dsCommon.Tables["InvAdjProdDtl"].Merge(blGetTrnData(strReturnType, BrironexConvert.ToInt64(drMain[BillProd]), BrironexConvert.ToInt64(drMain[PK]), false).Tables["Detail"].Copy());

                        dsCommon.Tables["InvAdj_Dtl"].Rows.Add(drCommon);
                    }
                }
            }
            #endregion SalesCreditSlip_Dtl

            #region PurchaseCreditSlip_Dtl
            // Purchase-side invoice adjustments follow the sales rules above, with purchase column
            // names.
            if (dsMain.Tables.Contains("PurchaseInvAdj_Dtl"))
            {
                string strReturnType = "", PK = "", BillProd = "";
                // Only "PINV" fetches product lines, from purchase credit notes; other aliases
                // copy the adjustment rows alone.
                if (TranAlias == "PINV")
                {
                    strReturnType = "Purchase Credit Note";
                    PK = "FKCreditSlipID";
                    BillProd = "FKCreditSlipSrID";
                }
                foreach (DataRow drMain in dsMain.Tables["PurchaseInvAdj_Dtl"].Rows)
                {
                    if (BrironexConvert.ToInt16(drMain["ModeForm"]) != (int)enumMode.Delete)
                    {
                        // Here the product-line table is created inside the loop, so it appears
                        // only when at least one row is not deleted. If the sales section already
                        // created it, purchase lines are merged into that same table.
                        if (!dsCommon.Tables.Contains("InvAdjProdDtl") && strReturnType != "")
                        {
                            dsCommon.Tables.Add("InvAdjProdDtl");
                            dsCommon.Tables["InvAdjProdDtl"].Merge(blGetTrnData(strReturnType, 0, 0, false).Tables["Detail"].Copy());
                        }

                        DataRow drCommon = dsCommon.Tables["InvAdj_Dtl"].NewRow();

                        // Purchase rows carry the invoice link as InvoiceID and InvoiceSrID
                        // instead of the sales column names.
                        if (drMain.Table.Columns.Contains("InvoiceID"))
                        {
                            drCommon["FKInvID"] = drMain["InvoiceID"];
                            drCommon["FKInvSrID"] = drMain["InvoiceSrID"];
                        }
                        drCommon["FKCreditSlipID"] = drMain["FKCreditSlipID"];
                        drCommon["FKCreditSlipSrID"] = drMain["FKCreditSlipSrID"];
                        if (drMain.Table.Columns.Contains("EntryNo"))
                            drCommon["EntryNo"] = drMain["EntryNo"];

                        drCommon["FKAccountID"] = BrironexConvert.ToInt64(drMain["FKAccountID"]);
                        drCommon["CreditAmt"] = drMain["CreditAmt"];
                        drCommon["AdjAmt"] = drMain["AdjAmt"];
                        drCommon["EntryRemark"] = drMain["Remark"];
                        drCommon["ModeForm"] = 0;

                        if (strReturnType != "" && drMain.Table.Columns.Contains(PK))
                            dsCommon.Tables["InvAdjProdDtl"].Merge(blGetTrnData(strReturnType, BrironexConvert.ToInt64(drMain[BillProd]), BrironexConvert.ToInt64(drMain[PK]), false).Tables["Detail"].Copy());

                        dsCommon.Tables["InvAdj_Dtl"].Rows.Add(drCommon);
                    }
                }
            }
            #endregion PurchaseCreditSlip_Dtl

            #region ServSalesInv_Dtl
            // Service sales lines are exported only when objSystemDef.IsServInv is set; otherwise
            // the source table is ignored entirely.
            if (dsMain.Tables.Contains("ServSalesInv_Dtl"))
            {
                if (objSystemDef.IsServInv)
                {
                    foreach (DataRow drMain in dsMain.Tables["ServSalesInv_Dtl"].Rows)
                    {
                        if (BrironexConvert.ToInt32(drMain["ModeForm"]) != (int)enumMode.Delete)
                        {
                            DataRow drCommon = dsCommon.Tables["ServInv_Dtl"].NewRow();

                            // The invoice id, series and serial number come from sales-specific
                            // source names. FKServInvSrID takes FKSeriesID, and ServSeriesNo takes
                            // ServSalesInvSrNo.
                            drCommon["FKServInvID"] = drMain["FKServSalesInvID"];
                            drCommon["FKServInvSrID"] = drMain["FKSeriesID"];
                            drCommon["ServSeriesNo"] = drMain["ServSalesInvSrNo"];
                            drCommon["FKServID"] = drMain["FKServID"];

                            drCommon["ServName"] = drMain["ServName"];
                            drCommon["ServCharge"] = drMain["ServCharge"];
                            drCommon["ServUnit"] = drMain["ServUnit"];
                            drCommon["ChargePUnit"] = drMain["ChargePUnit"];
                            drCommon["ConsumedQty"] = drMain["ConsumedQty"];

                            drCommon["GrossAmt"] = drMain["GrossAmt"];
                            drCommon["TaxAmt"] = drMain["TaxAmt"];

                            drCommon["ServTax"] = drMain["ServTax"];
                            drCommon["ServTaxAmt"] = drMain["ServTaxAmt"];
                            drCommon["EduTax"] = drMain["EduTax"];
                            drCommon["EduTaxAmt"] = drMain["EduTaxAmt"];
                            drCommon["HighEduTax"] = drMain["HighEduTax"];
                            drCommon["HighEduTaxAmt"] = drMain["HighEduTaxAmt"];

                            drCommon["TotalAftDisc"] = drMain["TotalAftDisc"];

                            drCommon["ModeForm"] = 0;
                            drCommon["Remarks"] = drMain["Remarks"];


                            drCommon["ServType"] = drMain["ServType"];
                            drCommon["ServFrDate"] = drMain["ServFrDate"];
                            drCommon["ServToDate"] = drMain["ServToDate"];

                            drCommon["PostingAccId"] = drMain["PostingAccId"];
                            // The source DiscAmt column is stored as ServDisc.
                            drCommon["ServDisc"] = drMain["DiscAmt"];
                            drCommon["FKServCatgID"] = drMain["FKServCatgID"];
                            drCommon["ServCatgName"] = drMain["ServCatgName"];


                            dsCommon.Tables["ServInv_Dtl"].Rows.Add(drCommon);
                        }
                    }
                }
            }
            #endregion ServSalesInv_Dtl

            #region ServPurchaseInv_Dtl
            // Service purchase lines go into the same ServInv_Dtl table as service sales lines,
            // under the same IsServInv condition.
            if (dsMain.Tables.Contains("ServPurchaseInv_Dtl"))
            {
                if (objSystemDef.IsServInv)
                {
                    foreach (DataRow drMain in dsMain.Tables["ServPurchaseInv_Dtl"].Rows)
                    {
                        if (BrironexConvert.ToInt32(drMain["ModeForm"]) != (int)enumMode.Delete)
                        {
                            DataRow drCommon = dsCommon.Tables["ServInv_Dtl"].NewRow();
                            
                            // Purchase lines read FKServPurInvID and ServPurInvSrNo where the
                            // sales section reads the ServSales names.
                            drCommon["FKServInvID"] = drMain["FKServPurInvID"];
                            drCommon["FKServInvSrID"] = drMain["FKSeriesID"];
                            drCommon["ServSeriesNo"] = drMain["ServPurInvSrNo"];
                            drCommon["FKServID"] = drMain["FKServID"];

                            drCommon["ServName"] = drMain["ServName"];
                            drCommon["ServCharge"] = drMain["ServCharge"];
                            drCommon["ServUnit"] = drMain["ServUnit"];
                            drCommon["ChargePUnit"] = drMain["ChargePUnit"];
                            drCommon["ConsumedQty"] = drMain["ConsumedQty"];

                            drCommon["GrossAmt"] = drMain["GrossAmt"];
                            drCommon["TaxAmt"] = drMain["TaxAmt"];

                            drCommon["ServTax"] = drMain["ServTax"];
                            drCommon["ServTaxAmt"] = drMain["ServTaxAmt"];
                            drCommon["EduTax"] = drMain["EduTax"];
                            drCommon["EduTaxAmt"] = drMain["EduTaxAmt"];
                            drCommon["HighEduTax"] = drMain["HighEduTax"];
                            drCommon["HighEduTaxAmt"] = drMain["HighEduTaxAmt"];

                            drCommon["TotalAftDisc"] = drMain["TotalAftDisc"];

                            drCommon["ModeForm"] = 0;
                            drCommon["Remarks"] = drMain["Remarks"];

                            // ServType is optional in purchase service lines, unlike the sales
                            // section, which always reads it.
                            if (drMain.Table.Columns.Contains("ServType"))
                                drCommon["ServType"] = drMain["ServType"];
                            drCommon["ServFrDate"] = drMain["ServFrDate"];
                            drCommon["ServToDate"] = drMain["ServToDate"];

                            drCommon["PostingAccId"] = drMain["PostingAccId"];
                            drCommon["ServDisc"] = drMain["DiscAmt"];
                            drCommon["FKServCatgID"] = drMain["FKServCatgID"];
                            drCommon["ServCatgName"] = drMain["ServCatgName"];

                            dsCommon.Tables["ServInv_Dtl"].Rows.Add(drCommon);
                        }
                    }
                }
            }
            #endregion ServPurchaseInv_Dtl

            #region PurchaseRtn_Dtl
            // The first return table found is copied whole into dsCommon and renamed Rtn_Dtl, and
            // later ones are merged into it. The order is PurchaseRtn_Dtl, then SalesRtn_Dtl, then
            // ReturnDtl. Copy keeps the source table's name, which is why the rename follows the
            // Add.
            if (dsMain.Tables.Contains("PurchaseRtn_Dtl"))
            {
                if (!dsCommon.Tables.Contains("Rtn_Dtl"))
                {
                    dsCommon.Tables.Add(dsMain.Tables["PurchaseRtn_Dtl"].Copy());
                    dsCommon.Tables["PurchaseRtn_Dtl"].TableName = "Rtn_Dtl";
                }
                else
                {
                    dsCommon.Tables["Rtn_Dtl"].Merge(dsMain.Tables["PurchaseRtn_Dtl"]);
                }
            }
            #endregion PurchaseRtn_Dtl

            #region SalesRtn_Dtl
            // If PurchaseRtn_Dtl already created Rtn_Dtl, sales return rows are merged into it
            // instead of being added as a new table.
            if (dsMain.Tables.Contains("SalesRtn_Dtl"))
            {
                if (!dsCommon.Tables.Contains("Rtn_Dtl"))
                {
                    dsCommon.Tables.Add(dsMain.Tables["SalesRtn_Dtl"].Copy());
                    dsCommon.Tables["SalesRtn_Dtl"].TableName = "Rtn_Dtl";
                }
                else
                {
                    dsCommon.Tables["Rtn_Dtl"].Merge(dsMain.Tables["SalesRtn_Dtl"]);
                }
            }

            // ReturnDtl is the third name checked, and it follows the same create-or-merge rule.
            if (dsMain.Tables.Contains("ReturnDtl"))
            {
                if (!dsCommon.Tables.Contains("Rtn_Dtl"))
                {
                    dsCommon.Tables.Add(dsMain.Tables["ReturnDtl"].Copy());
                    dsCommon.Tables["ReturnDtl"].TableName = "Rtn_Dtl";
                }
                else
                {
                    dsCommon.Tables["Rtn_Dtl"].Merge(dsMain.Tables["ReturnDtl"]);
                }
            }
            #endregion SalesRtn_Dtl

            // The returned DataSet is the same instance the caller passed in, now filled.
            return dsCommon;
        }

        /// <summary>
        /// Fills one export header row from one source header row. Columns read without a Contains
        /// check must exist in the source, or the DataRow indexer throws into AddData's catch. Type
        /// 'S' fills party fields from the customer master, and 'P' fills them from the vendor
        /// master. Any other type sets no party columns and leaves RatesInclTax unset.
        /// </summary>
        private void SetTranDetail(DataRow drCommon, DataRow drMain, string IdentityFieldName, long FKPostingID, long BranchNo, char TranType, bool RateInclusiveTax,string BranchName)
        {
            // The compare uses objSystemDef.BranchName, but the text appended is the BranchName
            // parameter. Example: with company "ABC", system branch "East" and parameter "East",
            // SenderName is "ABC-East". With system branch " abc " it is just "ABC", because both
            // sides are trimmed and upper-cased before the compare.
            drCommon["SenderName"] = objSystemDef.CompanyName.Trim() + (((objSystemDef.BranchName.ToUpper().Trim() != objSystemDef.CompanyName.ToUpper().Trim()))
                                     ? "-" + BranchName.Trim() : "");
            drCommon["MasterRegNo"] = objSystemDef.MasterRegSrNo;
            drCommon["ID"] = drMain["PKInvID"];
            long INVID = BrironexConvert.ToInt64(drMain["PKInvID"]);
            drCommon["SeriesID"] = drMain["FKSeriesID"];
            if (drMain.Table.Columns.Contains("Series"))
            {
                drCommon["Series"] = drMain["Series"];
            }
            drCommon["EntryNo"] = drMain["EntryNo"];
            drCommon["EntryDate"] = drMain["EntryDate"];
            drCommon["License1"] = drMain["License1"];
            drCommon["License2"] = drMain["License2"];
            drCommon["License3"] = drMain["License3"];
            drCommon["License4"] = drMain["License4"];
            drCommon["License5"] = drMain["License5"];
            if (TranType == 'S')
            {
                DataRow drParty = null;
                // A new customer business object is created for each header row and released at
                // the end of this block.
                BL.CommonUI.blCustomer bl = new BL.CommonUI.blCustomer(ConnectionString, objSystemDef, objReturnTypes);
                // "License 1", with a space, is a different column from License1 to License5
                // copied above, and it fills PartyRegNo when present.
                if (drMain.Table.Columns.Contains("License 1"))
                {
                    drCommon["PartyRegNo"] = BrironexConvert.ToString(drMain["License 1"]);
                }
                drCommon["PartyID"] = drMain["FKPartyID"];
                drCommon["PartyAddress"] = drMain["Address"];
                if(drMain.Table.Columns.Contains("CustomerType"))
                   drCommon["PartyType"] = drMain["CustomerType"];

                if (drMain.Table.Columns.Contains("FKSalesPerID"))
                {
                    drCommon["SalesPerID"] = drMain["FKSalesPerID"];
                }
                if (drMain.Table.Columns.Contains("SalesPerson"))
                    drCommon["SalePer"] = drMain["SalesPerson"];

                // Employee is assigned after SalesPerson, so when both columns exist the Employee
                // value ends up in SalePer.
                if (drMain.Table.Columns.Contains("Employee"))
                    drCommon["SalePer"] = drMain["Employee"];

                // The customer list is loaded for this party id, and only its first row is used.
                bl.blGetCustomerList(BrironexConvert.ToInt64(drMain["FKPartyID"]));
                if (bl.dsPartyList.Transaction.Count > 0)
                {
                    drParty = bl.dsPartyList.Transaction[0];
                }
                // Customer master values take precedence. The header's own Customer and Address
                // columns are used only when no master row was found.
                if (drParty != null)
                {
                    drCommon["PartyName"] = BrironexConvert.ToString(drParty["Customer"]);
                    drCommon["PartyAdd1"] = BrironexConvert.ToString(drParty["Address"]);
                    drCommon["PartyStation"] = drParty["Station"];
                    drCommon["PartyAlias"] = drParty["Alias"];
                    drCommon["Phone1"] = drParty["Phone1"];
                    drCommon["Phone2"] = drParty["Phone2"];
                    drCommon["Pincode"] = drParty["Pincode"];
                    drCommon["PartyState"] = drParty["State"];
                    drCommon["Website"] = drParty["Website"];
                    drCommon["Contact"] = drParty["Contact"];
                    drCommon["EMail"] = drParty["EMail"];
                    drCommon["RGRegNo"] = drParty["RGRegNo"];
                }
                else if (drMain.Table.Columns.Contains("Customer"))
                {
                    drCommon["PartyName"] = drMain["Customer"];
                    if (drMain.Table.Columns.Contains("Address"))
                    {
                        drCommon["PartyAdd1"] = drMain["Address"];
                    }
                }
                // The RateInclusiveTax parameter affects sales headers only; purchase headers
                // always get false below.
                drCommon["RatesInclTax"] = RateInclusiveTax;
                bl = null;
            }
            if (TranType == 'P')
            {
                DataRow drParty = null;
                BL.CommonUI.blVendorMaster obj = new BL.CommonUI.blVendorMaster(ConnectionString, objSystemDef, objReturnTypes);
                // Vendor lookup mirrors the customer one, but there is no fallback to header
                // columns, and PartyState is not set.
                obj.blGetVendorList(BrironexConvert.ToInt64(drMain["FKPartyID"]));
                if (obj.dsPartyList.Transaction.Count > 0)
                {
                    drParty = obj.dsPartyList.Transaction[0];
                }
                drCommon["PartyID"] = drMain["FKPartyID"];
                drCommon["PartyAddress"] = drMain["Address"];
                if (drParty != null)
                {
                    drCommon["PartyName"] = BrironexConvert.ToString(drParty["Vendor"]);
                    drCommon["PartyAdd1"] = BrironexConvert.ToString(drParty["Address"]);
                    drCommon["PartyStation"] = drParty["Station"];
                    drCommon["PartyAlias"] = drParty["Alias"];
                    drCommon["Phone1"] = drParty["Phone1"];
                    drCommon["Phone2"] = drParty["Phone2"];
                    drCommon["Pincode"] = drParty["Pincode"];
                    drCommon["Website"] = drParty["Website"];
                    drCommon["Contact"] = drParty["Contact"];
                    drCommon["EMail"] = drParty["EMail"];
                    drCommon["RGRegNo"] = drParty["RGRegNo"];
                }
                // DataTable column lookup ignores case, so a single GRNo column in the source
                // fills PartyDocumentNo here and GRNo and GRDt further down.
                if (drMain.Table.Columns.Contains("GrNo"))
                {
                    drCommon["PartyDocumentNo"] = drMain["GrNo"];
                }
                if (drMain.Table.Columns.Contains("VendorInvAmt"))
                {
                    drCommon["PartyInvAmt"] = drMain["VendorInvAmt"];
                }
                if (drMain.Table.Columns.Contains("VendorInvDate"))
                {
                    drCommon["PartyInvDate"] = drMain["VendorInvDate"];
                }
                drCommon["RatesInclTax"] = false;
                obj = null;
            }

            drCommon["ReferBy"] = 0;
            drCommon["GrossAmt"] = drMain["GrossAmt"];
            // TaxID and Code are copied together, and only when the source has a Code column.
            if (drMain.Table.Columns.Contains("Code"))
            {
                drCommon["TaxID"] = drMain["FKTaxID"];
                drCommon["Code"] = drMain["Code"];
            }
            // PermitNo is also copied to RoadPermitNo further down, but only inside the AdjAmt
            // block.
            if (drMain.Table.Columns.Contains("PermitNo"))
            {
                drCommon["PermitNo"] = drMain["PermitNo"];
            }
            drCommon["TradeDiscAmt"] = drMain["TradeDisc"];
            drCommon["SchemeDiscAmt"] = drMain["SchemeDisc"];
            drCommon["LotDiscAmt"] = drMain["LotDisc"];
            drCommon["TaxAmt"] = drMain["TaxAmt"];
            drCommon["TotalAmt"] = drMain["TotalAmt"];
            drCommon["CashDiscAmt"] = drMain["CashDiscAmt"];

            if (drMain.Table.Columns.Contains("CashDisc"))
            {
                drCommon["CashDisc"] = drMain["CashDisc"];
                drCommon["CashDiscType"] = drMain["CashDiscType"];
            }

            // The presence of an AdjAmt column gates all the payment and transport fields below. A
            // header without it exports none of them.
            if (drMain.Table.Columns.Contains("AdjAmt"))
            {
                drCommon["AdjAmt"] = drMain["AdjAmt"];
                if (drMain.Table.Columns.Contains("OtherAdjAmt"))
                {
                    drCommon["OtherAdjAmt"] = drMain["OtherAdjAmt"];
                }
                if (drMain.Table.Columns.Contains("ReceivedAmt"))
                {
                    drCommon["RecvAmt"] = drMain["ReceivedAmt"];
                }
                if (drMain.Table.Columns.Contains("CashAmt"))
                {
                    drCommon["CashAmt"] = drMain["CashAmt"];
                }
                // CreditAmt and CreditDate are read together with Credit, so all three must be
                // present when Credit is.
                if (drMain.Table.Columns.Contains("Credit"))
                {
                    drCommon["IsCreditInv"] = drMain["Credit"];
                    drCommon["CreditAmt"] = drMain["CreditAmt"];
                    drCommon["CreditDate"] = drMain["CreditDate"];
                }

                // A Cheque column implies that the credit card columns and the Credit column exist
                // too, since this block reads them without checks.
                if (drMain.Table.Columns.Contains("Cheque"))
                {
                    drCommon["IsCheque"] = drMain["Cheque"];
                    drCommon["ChequeNo"] = drMain["ChequeNo"];
                    drCommon["ChequeAmt"] = drMain["ChequeAmt"];
                    drCommon["ChequeDate"] = drMain["ChequeDate"];
                    drCommon["BankChequeId"] = drMain["FKBankChequeID"];

                    drCommon["IsCreditCard"] = drMain["CreditCard"];
                    drCommon["CreditCardAmt"] = drMain["CreditCardAmt"];
                    drCommon["CreditCardNo"] = drMain["CreditCardNo"];
                    drCommon["CreditCardDate"] = drMain["CreditCardDate"];
                    drCommon["BankCreditCardID"] = drMain["FKBankCreditCardID"];

                    if (drMain.Table.Columns.Contains("ThroughBank"))
                    {
                        drCommon["IsThroughBank"] = drMain["ThroughBank"];
                        drCommon["ThroughBankAmt"] = drMain["ThroughBankAmt"];
                        drCommon["ThroughBankID"] = drMain["FKBankThroughBankID"];
                    }
                    // Payment type precedence is credit card, then cheque, then credit, then cash.
                    // Example: a row flagged for both credit card and cheque is labelled "Credit
                    // Card".
                    if (BrironexConvert.ToBoolean(drMain["CreditCard"]))
                    {
                        drCommon["TranType"] = "Credit Card";
                    }
                    else if (BrironexConvert.ToBoolean(drMain["Cheque"]))
                    {
                        drCommon["TranType"] = "Cheque";
                    }
                    else if (BrironexConvert.ToBoolean(drMain["Credit"]))
                    {
                        drCommon["TranType"] = "On Credit";
                    }
                    else
                    {
                        drCommon["TranType"] = "Cash";
                    }
                }
                if (drMain.Table.Columns.Contains("LRNo"))
                {
                    drCommon["LRNo"] = drMain["LRNo"];
                    drCommon["LRDate"] = drMain["LRDate"];
                }
                if (drMain.Table.Columns.Contains("FreightType"))
                {
                    drCommon["FreightType"] = drMain["FreightType"];
                    drCommon["FreightAmt"] = drMain["FreightAmt"];
                }
                if (drMain.Table.Columns.Contains("Carrier"))
                {
                    drCommon["Carrier"] = drMain["Carrier"];
                    drCommon["CarrierID"] = drMain["FKCarrierID"];
                }
                if (drMain.Table.Columns.Contains("PermitNo"))
                {
                    drCommon["RoadPermitNo"] = drMain["PermitNo"];
                }
                if (drMain.Table.Columns.Contains("RoundOfDiff"))
                {
                    drCommon["RoundOfDiff"] = drMain["RoundOfDiff"];
                }
                // ReceivedAmt is written to both RecvAmt and ReceivedAmt in the export row.
                if (drMain.Table.Columns.Contains("ReceivedAmt"))
                {
                    drCommon["ReceivedAmt"] = drMain["ReceivedAmt"];
                }
            }
            drCommon["NetAmt"] = drMain["NetAmt"];
            // PostAccID is set only for a positive posting id; zero or negative leaves the column
            // at its default.
            if (FKPostingID > 0)
                drCommon["PostAccID"] = FKPostingID;
            if (drMain.Table.Columns.Contains("InvStatus"))
            {
                drCommon["EntryStatus"] = drMain["InvStatus"];
            }
            drCommon["DraftMode"] = drMain["DraftMode"];
            drCommon["TrnStatus"] = drMain["TrnStatus"];
            drCommon["UserName"] = drMain["UserName"];
            // A header never saved with a modification date is stamped with the current local time
            // of the export.
            drCommon["DATE_MODIFIED"] = drMain["DATE_MODIFIED"] == DBNull.Value ? DateTime.Now : drMain["DATE_MODIFIED"];
            drCommon["PRINT_COUNT"] = drMain["PRINT_COUNT"];
            drCommon["ICAmt"] = drMain["ICAmt"];
            drCommon["ExciseAmt"] = drMain["ExciseAmt"];
            // FKBranchID comes from the BranchNo argument, not from the source row.
            drCommon["FKBranchID"] = BranchNo;
            // DocumentNo is Series followed directly by EntryNo, with no separator. Example:
            // series "SI" with entry 105 gives "SI105". A header without a Series column gives
            // EntryNo alone.
            drCommon["DocumentNo"] = (drMain.Table.Columns.Contains("Series") ? BrironexConvert.ToString(drMain["Series"]) : "") + BrironexConvert.ToString(drMain["EntryNo"]);
            if (drMain.Table.Columns.Contains("Remarks"))
            {
                drCommon["Remarks"] = drMain["Remarks"];
            }
            if (drMain.Table.Columns.Contains("PostInAc"))
            {
                drCommon["PostInAc"] = drMain["PostInAc"];
            }
            if (drMain.Table.Columns.Contains("GRNo"))
            {
                drCommon["GRNo"] = drMain["GRNo"];
                drCommon["GRDt"] = drMain["GRDate"];
            }
            if (drMain.Table.Columns.Contains("ReferBy1"))
            {
                drCommon["ReferBy1"] = drMain["ReferBy1"];
                drCommon["ReferBy2"] = drMain["ReferBy2"];
                drCommon["ReferBy3"] = drMain["ReferBy3"];
            }
            if (drMain.Table.Columns.Contains("DeliveryDate"))
            {
                // DeliveryDate is copied only when it converts to a non-empty string, so an empty
                // value leaves the target column at its default.
                if (BrironexConvert.ToString(drMain["DeliveryDate"]) != "")
                {
                    drCommon["DeliveryDate"] = drMain["DeliveryDate"];
                }
            }
            if (drMain.Table.Columns.Contains("NoOfCases"))
            {
                drCommon["NoOfCases"] = drMain["NoOfCases"];
            }
            // FKUserID is the user running the export, from objSystemDef, not the user stored on
            // the source row.
            drCommon["FKUserID"] = objSystemDef.UserID;
            if (drMain.Table.Columns.Contains("AdjGrossAmt"))
            {
                drCommon["AdjGrossAmt"] = drMain["AdjGrossAmt"];
            }
            if (drMain.Table.Columns.Contains("InvGrossAmt"))
            {
                drCommon["InvGrossAmt"] = drMain["InvGrossAmt"];
            }
            // EWayNo comes from the first row of an EWayDetail table in the same DataSet as the
            // header row. This happens only when that DataSet exists and that table has at least
            // one row.
            if (drMain.Table.DataSet != null && drMain.Table.DataSet.Tables.Contains("EWayDetail") && drMain.Table.DataSet.Tables["EWayDetail"].Rows.Count > 0)
            {
                drCommon["EWayNo"] = drMain.Table.DataSet.Tables["EWayDetail"].Rows[0]["EWayNo"];
            }
        }
    }
}
