/*
 * Validates one transaction detail row and builds unique-ID unit rows for it, as part of the
 * blTran business class. SetSingleUniqueID turns a detail row's UniqueID into a unit row whose in-
 * or out-transaction fields point at the line, or at its challan with the line as the reference.
 * CheckDetail later looks units up by those same fields in dsInvoice.ProdUniqueMas or
 * ProdUniqueMasReturn and requires their count to match the line quantity. CheckDetail gathers
 * comma-prefixed error and warning texts, may set lot, barcode and Sold flags on rows, and hands
 * the texts to blCheckDetail. The remaining methods wrap stored procedures for lot lookup by SKU,
 * due quantities and return limits, and return a neutral value when the procedure name is empty.
 */
namespace BL.Main
{
    #region NameSpaces Referred

using System;
using System.Data;
using GeneralClass;
using SystemClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
    
    #endregion

    internal partial class blTran : blBase
    {
        /// <summary>
        /// Adds one unit row to dtProdUnique for the detail row, copying product, lot, location and
        /// UniqueID. A blank or whitespace-only UniqueID adds nothing. For an inward row linked to
        /// a challan (FKChallanID &gt; 0), InTrnID/InTrnSrNo hold the challan and line number, and
        /// RefInTrnID/RefInTrnSrNo hold this row's ID and SrNo. Without a challan,
        /// InTrnID/InTrnSrNo hold the row itself. Other stock flags fill the Out fields the same
        /// way. CheckDetail's filters search both pairs, so either layout is found. Every row added
        /// here is marked Sold.
        /// </summary>
        private void SetSingleUniqueID(drDetail dr, dtProdUnique dtProdUnique, bool IsReturn = false)
        {
            if (dr.UniqueID.Trim() != string.Empty)
            {
                drProdUnique drNew = dtProdUnique.GetNewRow();
                drNew.PKProdUniqueID = dr.PKProdUniqueID;
                drNew.FKProdID = dr.FKProdID;
                drNew.UniqueID = dr.UniqueID;
                drNew.FKLotID = dr.FKLotID;
                drNew.FKLocationID = dr.FKLocationID;
                if (dr.StockFlag == 'I')
                {
                    if (dr.FKChallanID > 0)
                    {
                        drNew.InTrnID = dr.FKChallanID;
                        drNew.InTrnSrNo = dr.ChallanSrNo;
                        drNew.RefInTrnID = dr.ID;
                        drNew.RefInTrnSrNo = dr.SrNo;
                    }
                    else
                    {
                        drNew.InTrnID = dr.ID;
                        drNew.InTrnSrNo = dr.SrNo;
                    }

                    // Only inward rows tied to an invoice fetch a stored image, as a scalar from
                    // uspProductGetImage, using the invoice series, ID and line number and the
                    // image database name.
                    if (dr.FKInvoiceID > 0)
                    {
                        string[] paramFieldNames = { "OutTrnFKSeriesID", "OutTrnID", "OutTrnSrNo", "DBName" };
                        object[] paramFieldValues = { dr.FKInvoiceSrID, dr.FKInvoiceID, dr["InvoiceSrNo"], General.gblstrImageDBName };
                        drNew["Image"] = GlobalConnection.GetScallerValue("uspProductGetImage", paramFieldNames, paramFieldValues, ConnectionString);
                    }
                }
                else
                {
                    if (dr.FKChallanID > 0)
                    {
                        drNew.OutTrnID = dr.FKChallanID;
                        drNew.OutTrnSrNo = dr.ChallanSrNo;
                        drNew.RefOutTrnID = dr.ID;
                        drNew.RefOutTrnSrNo = dr.SrNo;
                    }
                    else
                    {
                        drNew.OutTrnID = dr.ID;
                        drNew.OutTrnSrNo = dr.SrNo;
                    }
                }
                drNew.Sold = true;
                drNew.ModeForm = dr.ModeForm;
                drNew.Remarks = dr.UniqueIDRemarks;
                dtProdUnique.AddRow(drNew);
            }
        }

        /// <summary>
        /// Returns false when any hard check fails; warnings such as checksum, cost difference or
        /// return-quantity excess never change the result. Rows with ModeForm 2 skip every check
        /// and return true. ErrorMessage and WarnMessage collect texts that each begin with a
        /// comma. Both reach the caller only through blCheckDetail. The call may change the row: it
        /// can fill FKLotID and Barcode, flip Sold on unit rows, and assign lots.
        /// </summary>
        public bool CheckDetail(drDetail dr, bool CalledFromRowChange, bool IsReturn, ref string ReturnMsg)
        {
            bool Valid = true;
            if (dr.ModeForm != 2)
            {
                string ErrorMessage = "";
                string WarnMessage = "";
                if (dr.StockFlag == 'I' && dr.Barcode > 0)
                {
                    string FrmtBarcode = dr.Barcode.ToString();
                    // The EAN-13 check applies only to 13-digit barcodes. It skips codes starting
                    // with 999, and codes starting with 1 when AddWeightWithBarcode is on. The
                    // computed checksum is compared with the barcode's final digit, and a mismatch
                    // is only a warning.
                    if (FrmtBarcode.Length == 13 && FrmtBarcode.Substring(0, 3) != "999" && !(objSystemDef.AddWeightWithBarcode && FrmtBarcode.Substring(0, 1) == "1"))
                    {
                        int Chksum = EAN13Checksum.Checksum(dr.Barcode.ToString());
                        if (Chksum != GeneralClass.BrironexConvert.ToInt16(dr.Barcode.ToString().Substring(dr.Barcode.ToString().Length - 1, 1)))
                        {
                            WarnMessage += "," + GlobalError.GetMessage("InvalidChecksum");
                        }
                    }
                    // Barcode uniqueness for the product is decided by objblGeneral, and a failure
                    // is a hard error.
                    if (!objblGeneral.blIsValidBarcode(dr.FKProdID, dr.Barcode))
                    {
                        ErrorMessage += "," + GlobalError.GetMessage("DupBar");
                        Valid = false;
                    }
                }

                // Lot lookup by SKU runs for inward rows when NewLotOnlyOnNewSKU is on. The row
                // must be new or have no lot, its SKU definition must not mention Lot, and it must
                // be neither a price-difference return nor virtual.
                if (dr.StockFlag == 'I' && objSystemDef.NewLotOnlyOnNewSKU && (dr.FKLotID == 0 || dr.ModeForm == 0) && !dr.SKUDefinition.Contains("Lot") && dr.ReturnTypeID != objReturnTypes.PriceDiffID && !dr.IsVirtual)
                {
                    DataTable dt = blGetLotIDBySKU(dr);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // An existing lot is kept; only an empty FKLotID takes the lot and barcode
                        // of the first matching row. The cost comparison below runs in both cases.
                        if (dr.FKLotID == 0)
                        {
                            dr.FKLotID = (long)dt.Rows[0]["PKLotID"];
                            dr.Barcode = (long)dt.Rows[0]["Barcode"];
                        }
                        if (GeneralClass.BrironexConvert.ToDecimal(dr.CostRate) != GeneralClass.BrironexConvert.ToDecimal(dt.Rows[0]["CostRate"]))
                        {
                            // The warning shows the stored cost and the row's cost, both rounded
                            // to AmountRoundOfFactor, followed by the SKU definition.
                            WarnMessage += "," + GlobalError.GetMessage("CostDifPrev",
                                GeneralClass.BrironexConvert.Round(dt.Rows[0]["CostRate"],
                                    objSystemDef.AmountRoundOfFactor).ToString(), GeneralClass.BrironexConvert.Round(dr.CostRate,
                                    objSystemDef.AmountRoundOfFactor).ToString(), dr.SKUDefinition);
                        }
                    }
                }

                if (dr.StockFlag == 'I' && GeneralClass.BrironexConvert.ToString(dr["LotAlias"]) != "")
                {
                    // Looks in the same detail table for another product using this LotAlias;
                    // single quotes are doubled so the filter parses, e.g. A'1 becomes 'A''1'. A
                    // second check against stored data follows, and either one can add the same
                    // message.
                    DataRow[] drsDup = dr.Table.Select("ModeForm<>2 And LotAlias = '" + GeneralClass.BrironexConvert.ToString(dr["LotAlias"]).Replace("'", "''") + "' And FKProdID <> " + dr.FKProdID);
                    if (drsDup.Length > 0)
                    {
                        ErrorMessage += "," + GlobalError.GetMessage("DupLotAlias");
                        Valid = false;
                    }
                    if (!objblGeneral.blIsValidLotAlias(dr.FKProdID, GeneralClass.BrironexConvert.ToString(dr["LotAlias"])))
                    {
                        ErrorMessage += "," + GlobalError.GetMessage("DupLotAlias");
                        Valid = false;
                    }
                }

                // Due-quantity limits apply only during row-change validation, and only to lines
                // linked to a challan line.
                if (CalledFromRowChange)
                {
                    //Checking if the Qty>DueQty for New Challan or SalesReturn
                    if (dr.FKChallanID > 0 && dr.ChallanSrNo > 0)
                    {
                        decimal DueQty;
                        if (!IsReturn)
                        {
                            DueQty = blGetChallanDueQty(dr.FKChallanSrID, dr.FKChallanID, dr.ChallanSrNo);
                            // The row's previous total is added back to the due quantity before
                            // comparing. Example: due 5, pTotalQty 3, TotalQty 9 gives a limit of
                            // 8, so 9 fails. If the procedure name is empty, the due quantity is 0
                            // and the limit is just pTotalQty.
                            DueQty += dr.pTotalQty;
                            if (dr.TotalQty > DueQty)
                            {
                                ErrorMessage += "," + GlobalError.GetMessage("GrForChln");
                                Valid = false;
                            }
                        }
                        else
                        {
                            DueQty = blGetReturnDueQty(dr.FKChallanSrID, dr.FKChallanID, dr.ChallanSrNo);
                            DueQty += dr.pTotalQty;
                            if (dr.TotalQty > DueQty)
                            {
                                ErrorMessage += "," + GlobalError.GetMessage("GrForRtn");
                                Valid = false;
                            }
                        }
                    }
                }

                //Checking if Challan Date > Entry date of invoice
                if (dr.FKChallanID > 0 && dr.ChallanSrNo > 0)
                {
                    // Only the date parts are compared, so a challan dated the same day as the
                    // transaction's EntryDate passes whatever the time.
                    if (dr["ChallanDate"] != DBNull.Value && ((DateTime)dr["ChallanDate"]).Date > dsInvoice.Transaction[0].EntryDate.Date)
                    {
                        ErrorMessage += "," + GlobalError.GetMessage("ChallanDateGT");
                        Valid = false;
                    }
                }


                // The return-quantity check runs only on full validation, for lines that reference
                // an invoice line and no challan.
                if (!CalledFromRowChange)
                {
                    //Checking if the RetQty > SoldQty for Sales Return
                    if (dr.FKInvoiceID > 0 && (long)dr["InvoiceSrNo"] > 0 && dr.FKChallanID == 0)
                    {
                        decimal RetQty;
                        if (dr.ReturnTypeID == objReturnTypes.PriceDiffID)
                        {
                            // Sums over every row in the table for the same invoice line. A
                            // price-difference return sums TotalQty. Other returns sum the change,
                            // TotalQty minus pTotalQty. Example: two rows with TotalQty 2 and 3
                            // and pTotalQty 1 and 0 give 4.
                            RetQty = GeneralClass.BrironexConvert.ToDecimal(dr.Table.Compute("Sum(TotalQty)", "FKInvoiceSrID=" + dr.FKInvoiceSrID.ToString() + " And FKInvoiceID=" + dr.FKInvoiceID.ToString() + " And InvoiceSrNo=" + dr["InvoiceSrNo"].ToString()));
                        }
                        else
                        {
                            RetQty = GeneralClass.BrironexConvert.ToDecimal(dr.Table.Compute("Sum(TotalQty)-Sum(pTotalQty)", "FKInvoiceSrID=" + dr.FKInvoiceSrID.ToString() + " And FKInvoiceID=" + dr.FKInvoiceID.ToString() + " And InvoiceSrNo=" + dr["InvoiceSrNo"].ToString()));
                        }
                        // An excess only adds the GrForInvQy warning; it does not set Valid to
                        // false.
                        if (!blCheckReturnQty(dr.FKInvoiceSrID, dr.FKInvoiceID, (long)dr["InvoiceSrNo"], RetQty))
                        {
                            WarnMessage += "," + GlobalError.GetMessage("GrForInvQy");
                        }
                    }
                }

                // Unique-ID checks run only on full validation, when the transaction is not a
                // draft, the row has IsUniqueIDApplied set and it is not a price-difference
                // return.
                if (!(bool)dsInvoice.Transaction[0]["DraftMode"] && !CalledFromRowChange && (bool)dr.IsUniqueIDApplied && !(dr.ReturnTypeID == objReturnTypes.PriceDiffID))
                {
                    // When CheckActualQty is on and an edited row from a saved non-draft
                    // transaction changes the sign of its quantity, the change is rejected.
                    // Example: pQty 2 to Qty -1, or pQty 0 to Qty 4. The unit count checks below
                    // are then skipped.
                    if (CheckActualQty && !(bool)dsInvoice.Transaction[0]["pDraftMode"] && dr.ModeForm == (int)General.FormMode.Edit && dr.Qty != dr.pQty && ((dr.pQty > decimal.Zero && dr.Qty <= decimal.Zero) || (dr.pQty <= decimal.Zero && dr.Qty > decimal.Zero)))
                    {
                        ErrorMessage += "," + GlobalError.GetMessage("NoUniq");
                        Valid = false;
                    }
                    else
                    {
                        //Checking by Quantity for Inward Transtion.
                        if (dr.StockFlag == 'I' || (CheckActualQty && dr.Qty > decimal.Zero))
                        {
                            // Matches units pointing at this line either directly or through the
                            // Ref pair written for challan-linked lines. It excludes mode-2 unit
                            // rows and rows explicitly marked unsold.
                            string StrCondn = "((IsNull(InTrnID,0) = " + dr.ID + " And IsNull(InTrnSrNo,0) = " + dr.SrNo + " ) OR (IsNull(RefInTrnID,0) = " + dr.ID + " And IsNull(RefInTrnSrNo,0) = " + dr.SrNo + " )) AND ModeForm <> 2 And (Sold=True Or Sold is null)";
                            drProdUnique[] dr1;
                            if (IsReturn)
                            {
                                dr1 = dsInvoice.ProdUniqueMasReturn.GetSelectedRows(StrCondn);
                            }
                            else
                            {
                                dr1 = dsInvoice.ProdUniqueMas.GetSelectedRows(StrCondn);
                            }
                            // The number of matching units must equal TotalQty exactly. Example:
                            // TotalQty 3 with 2 units fails, and so does any fractional quantity.
                            if ((decimal)dr1.Length != dr.TotalQty)
                            {
                                // With no units at all on a PINV/PPSL line, or on a CONV return
                                // line, it is an error only if the product category has NoOfPrompt
                                // > 0 or AutoGenUniqueID is off. If the category is not found,
                                // there is no error.
                                if (!IsReturn && dr1.Length == 0 && (TranAlias == "PINV" || TranAlias == "PPSL"))                                
                                {
                                    BL.Inventory.blProdCategory objblPC = new BL.Inventory.blProdCategory(ConnectionString, objSystemDef, objReturnTypes);
                                    objblPC.blGetUniqueData(GeneralClass.BrironexConvert.ToInt64(dr["FKProdCatgID"]), General.FormMode.ReadOnly);
                                    if (objblPC.dsProdCategory.ProdCatg_Mas.Count > 0 && (objblPC.dsProdCategory.ProdCatg_Mas[0].NoOfPrompt > 0 || !objSystemDef.AutoGenUniqueID))
                                    {
                                        ErrorMessage += "," + GlobalError.GetMessage("NoUniq");
                                        Valid = false;
                                    }
                                }
                                else if (IsReturn && dr1.Length == 0 && TranAlias == "CONV")
                                {
                                    BL.Inventory.blProdCategory objblPC = new BL.Inventory.blProdCategory(ConnectionString, objSystemDef, objReturnTypes);
                                    objblPC.blGetUniqueData(GeneralClass.BrironexConvert.ToInt64(dr["FKProdCatgID"]), General.FormMode.ReadOnly);
                                    if (objblPC.dsProdCategory.ProdCatg_Mas.Count > 0 && (objblPC.dsProdCategory.ProdCatg_Mas[0].NoOfPrompt > 0 || !objSystemDef.AutoGenUniqueID))
                                    {
                                        ErrorMessage += "," + GlobalError.GetMessage("NoUniq");
                                        Valid = false;
                                    }
                                }
                                else
                                {
                                    ErrorMessage += "," + GlobalError.GetMessage("NoUniq");
                                    Valid = false;
                                }
                            }

                            //Checking for duplicate UniqueID.
                            if (dr.FKChallanID == 0)
                            {
                                string DupMessage = "";
                                StrCondn = "InTrnID = " + dr.ID + " And InTrnSrNo = " + dr.SrNo + " And ModeForm <> 2 And IsNull(Sold,1) = 1";
                                drProdUnique[] drs;
                                if (IsReturn)
                                {
                                    drs = dsInvoice.ProdUniqueMasReturn.GetSelectedRows(StrCondn);
                                }
                                else
                                {
                                    drs = dsInvoice.ProdUniqueMas.GetSelectedRows(StrCondn);
                                }
                                foreach (drProdUnique UniqueDr in drs)
                                {
                                    // A unit is a duplicate if the database already holds its
                                    // UniqueID for the product under another key. Failing that, it
                                    // is a duplicate if the in-memory unit table holds more than
                                    // one non-mode-2 row with that UniqueID.
                                    long DupCount = this.blProdUniqueCheckDuplicate(UniqueDr.PKProdUniqueID, UniqueDr.FKProdID, UniqueDr.UniqueID);
                                    if (DupCount >= 1)
                                    {
                                        DupMessage += ", " + UniqueDr.UniqueID;
                                    }
                                    else
                                    {
                                        StrCondn = "ModeForm <> 2 And UniqueID = '" + UniqueDr.UniqueID.Replace("'", "''") + "'";
                                        DataRow[] drsDup;
                                        if (IsReturn)
                                        {
                                            drsDup = dsInvoice.ProdUniqueMasReturn.GetSelectedRows(StrCondn);
                                        }
                                        else
                                        {
                                            drsDup = dsInvoice.ProdUniqueMas.GetSelectedRows(StrCondn);
                                        }
                                        if (drsDup.Length > 1)
                                        {
                                            DupMessage += ", " + UniqueDr.UniqueID;
                                        }
                                    }
                                }
                                if (DupMessage != "")
                                {
                                    // DupMessage is built as ", X1, X2"; Substring(2) drops the
                                    // leading separator to give "X1, X2".
                                    ErrorMessage += "," + GlobalError.GetMessage("UniqIDs", DupMessage.Substring(2));
                                    Valid = false;
                                }

                                if (dr.ModeForm > 0)
                                {
                                    // For a saved line, this reloads dsUniqueID with the units
                                    // stored for this transaction line. Units that are sold and
                                    // referenced by a later inward transaction (RefInTrnID > 0)
                                    // are then checked.
                                    blGetUniqueIDOfTran(dsUniqueID, dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].PKInvID, dr.SrNo, 0, 0, 0, true);

                                    DataRow[] drS = dsUniqueID.ProdUniqueMas.GetSelectedRows("Sold = 1 And RefInTrnID > 0");
                                    if (drS.Length > 0)
                                    {
                                        string InvolvedUnique = "";
                                        foreach (DataRow drUni in drS)
                                        {
                                            if (IsReturn)
                                            {
                                                // A referenced unit whose row in the current unit
                                                // table is in mode 2 is listed. dr1 is reused here
                                                // and no longer holds the count result.
                                                dr1 = dsInvoice.ProdUniqueMasReturn.GetSelectedRows("ModeForm=2 And PKProdUniqueID = " + drUni["PKProdUniqueID"].ToString());
                                            }
                                            else
                                            {
                                                dr1 = dsInvoice.ProdUniqueMas.GetSelectedRows("ModeForm=2 And PKProdUniqueID = " + drUni["PKProdUniqueID"].ToString());
                                            }
                                            if (dr1.Length > 0)
                                            {
                                                InvolvedUnique += drUni["UniqueID"].ToString() + ",";
                                            }
                                        }
                                        // The list is built with a trailing comma and passed to
                                        // RemoveLastComma before the empty test.
                                        General.RemoveLastComma(ref InvolvedUnique);
                                        if (InvolvedUnique.Length > 0)
                                        {
                                            ErrorMessage += "," + GlobalError.GetMessage("UniqueIDDelNotAllow", InvolvedUnique);
                                            Valid = false;
                                        }
                                    }
                                }
                            }
                        }
                        //Checking by Quantity for Outward Transaction
                        else if (dr.StockFlag == 'O' || (CheckActualQty && dr.Qty <= decimal.Zero))
                        {
                            string StrCondn = "((IsNull(OutTrnID,0) = " + dr.ID + " And OutTrnSrNo = " + dr.SrNo + " ) OR (IsNull(RefOutTrnID,0) = " + dr.ID + " And RefOutTrnSrNo = " + dr.SrNo + " )) AND ModeForm <> 2 And (Sold=True Or Sold is null)";
                            drProdUnique[] drs;
                            if (IsReturn)
                            {
                                drs = dsInvoice.ProdUniqueMasReturn.GetSelectedRows(StrCondn);
                            }
                            else
                            {
                                drs = dsInvoice.ProdUniqueMas.GetSelectedRows(StrCondn);
                            }
                            // Outward lines carry negative or positive totals, so the unit count
                            // is compared with the absolute value. Example: TotalQty -3 needs
                            // exactly 3 units.
                            if ((decimal)drs.Length != Math.Abs(dr.TotalQty))
                            {
                                ErrorMessage += "," + GlobalError.GetMessage("NoUniq");
                                Valid = false;
                            }
                            //Checking for Lot
                            else if (drs.Length > 0)
                            {
                                // The lot test runs only when the count already matches. Each unit
                                // on a different lot from the row adds its own InvalidLot message.
                                foreach (drProdUnique drProdUniqueMassDr in drs)
                                {
                                    if (GeneralClass.BrironexConvert.ToInt64(drProdUniqueMassDr["FKLotID"]) != GeneralClass.BrironexConvert.ToInt64(dr.FKLotID))
                                    {
                                        ErrorMessage += "," + GlobalError.GetMessage("InvalidLot");
                                        Valid = false;
                                    }
                                }
                            }
                            if (dr.FKChallanID == 0)
                            {
                                string DupMessage = "";
                                // Refreshes dsUniqueID for this product, location, transaction and
                                // line. Units in the current table that are missing from it are
                                // treated as unavailable.
                                blGetUniqueID(dsUniqueID, dsInvoice.Transaction[0].FKSeriesID, dr.FKProdID, dr.FKLocationID, dsInvoice.Transaction[0].PKInvID, dr.SrNo);
                                foreach (drProdUnique UniqueDr in drs)
                                {
                                    if (UniqueDr.PKProdUniqueID != 0)
                                    {
                                        if (UniqueDr.FKProdID == dr.FKProdID && UniqueDr.OutTrnSrNo == dr.SrNo && UniqueDr.Sold == true)
                                        {
                                            drProdUnique[] drsExists = dsUniqueID.ProdUniqueMas.GetSelectedRows("PKProdUniqueID = " + UniqueDr.PKProdUniqueID);

                                            if (drsExists.Length == 0)
                                            {
                                                // Marks the unavailable unit unsold in the current
                                                // table as well as reporting it. The Sold filter
                                                // used for the duplicate check below then leaves it
                                                // out.
                                                UniqueDr.Sold = false;
                                                DupMessage += ", " + UniqueDr.UniqueID;
                                            }
                                        }
                                    }
                                }
                                if (DupMessage != "")
                                {
                                    ErrorMessage += "," + GlobalError.GetMessage("AvailUniq", DupMessage.Substring(2));
                                    Valid = false;
                                }

                                if (dr.ModeForm > 0)
                                {
                                    // Uses dsUniqueID as filled by blGetUniqueID above. Sold units
                                    // referenced by a later outward transaction are rejected if
                                    // the current table now holds them as unsold.
                                    DataRow[] drS = dsUniqueID.ProdUniqueMas.GetSelectedRows("Sold = 1 And RefOutTrnID > 0");
                                    if (drS.Length > 0)
                                    {
                                        string InvolvedUnique = "";
                                        foreach (DataRow drUni in drS)
                                        {
                                            if (IsReturn)
                                            {
                                                drs = dsInvoice.ProdUniqueMasReturn.GetSelectedRows("Sold=0 And PKProdUniqueID = " + drUni["PKProdUniqueID"].ToString());
                                            }
                                            else
                                            {
                                                drs = dsInvoice.ProdUniqueMas.GetSelectedRows("Sold=0 And PKProdUniqueID = " + drUni["PKProdUniqueID"].ToString());
                                            }
                                            if (drs.Length > 0)
                                            {
                                                InvolvedUnique += drUni["UniqueID"].ToString() + ",";
                                            }
                                        }
                                        General.RemoveLastComma(ref InvolvedUnique);
                                        if (InvolvedUnique.Length > 0)
                                        {
                                            ErrorMessage += "," + GlobalError.GetMessage("UniqueIDDelNotAllow", InvolvedUnique);
                                            Valid = false;
                                        }
                                    }
                                }

                                DupMessage = "";
                                // Only units pointing at this line directly through OutTrnID are
                                // tested for duplicate UniqueIDs.
                                StrCondn = "OutTrnID = " + dr.ID + " And OutTrnSrNo = " + dr.SrNo + " And ModeForm <> 2 And IsNull(Sold,1) = 1";
                                drProdUnique[] drsOutMas;
                                if (IsReturn)
                                {
                                    drsOutMas = dsInvoice.ProdUniqueMasReturn.GetSelectedRows(StrCondn);
                                }
                                else
                                {
                                    drsOutMas = dsInvoice.ProdUniqueMas.GetSelectedRows(StrCondn);
                                }
                                foreach (drProdUnique UniqueDr in drsOutMas)
                                {

                                    // A UniqueID counts as a duplicate when more than one
                                    // non-mode-2 row with a positive OutTrnSrNo carries it in the
                                    // current unit table. The line's own row is one of them.
                                    StrCondn = "ModeForm <> 2 And OutTrnSrNo > 0 And UniqueID = '" + UniqueDr.UniqueID.Replace("'", "''") + "'";
                                    DataRow[] drsDup;
                                    if (IsReturn)
                                    {
                                        drsDup = dsInvoice.ProdUniqueMasReturn.GetSelectedRows(StrCondn);
                                    }
                                    else
                                    {
                                        drsDup = dsInvoice.ProdUniqueMas.GetSelectedRows(StrCondn);
                                    }
                                    if (drsDup.Length > 1)
                                    {
                                        DupMessage += ", " + UniqueDr.UniqueID;
                                    }
                                }
                                if (DupMessage != "")
                                {
                                    ErrorMessage += "," + GlobalError.GetMessage("UniqIDs", DupMessage.Substring(2));
                                    Valid = false;
                                }
                            }
                        }
                    }
                }

                // Lot assignment runs only on full validation. The chain tests the class's
                // StockFlag field, not the row's. A negative FKLocationID skips every branch.
                if (!CalledFromRowChange)
                {
                    if (dr.FKLocationID < 0)
                    {
                    }
                    else if (IsReturn && StockFlag == 'I' && SetLotsForReturn && !CalledFromRowChange && dr.ModeForm != (int)General.FormMode.ReadOnly && dr.FKLinkedProdID != -1 && dr.FKChallanID == 0 && dr.ReturnTypeID != objReturnTypes.ReplID && dr.ReturnTypeID != objReturnTypes.MRPReplID && !(dr.ReturnTypeID == objReturnTypes.PriceDiffID))
                    {
                        // Returns go to blGetLotNew with the Return detail table and the return
                        // unit table; sales-side outward lines use Detail and ProdUniqueMas. Only
                        // the blSetLot branch feeds its result into Valid.
                        blGetLotNew(dr, false, dsInvoice.Return, dsInvoice.ProdUniqueMasReturn, true);
                    }
                    else if (IsReturn && StockFlag == 'O' && !CalledFromRowChange && dr.ModeForm != (int)General.FormMode.ReadOnly && dr.FKLinkedProdID != -1 && dr.FKChallanID == 0 && (dr.ReturnTypeID
                        == objReturnTypes.ReplID || dr.ReturnTypeID
                        == objReturnTypes.MRPReplID))
                    {
                        blGetLotNew(dr, false, dsInvoice.Return, dsInvoice.ProdUniqueMasReturn, true);
                    }
                    else if (!IsReturn && StockFlag == 'O' && !CalledFromRowChange && dr.ModeForm != (int)General.FormMode.ReadOnly && dr.FKLinkedProdID != -1 && dr.FKChallanID == 0)
                    {
                        blGetLotNew(dr, false, dsInvoice.Detail, dsInvoice.ProdUniqueMas, true);
                    }
                    else if (StockFlag == 'A')
                    {
                        Valid &= blSetLot(dr, InclAllLots);
                    }
                }

                // With tax method T on an SRTN or SCRN line, and returns without invoice not
                // allowed, the line must carry an invoice number.
                if (GeneralClass.BrironexConvert.ToChar(dr.TaxCalcMethod) == 'T' && !objSystemDef.AllowRtnWithoutInv && (TranAlias == "SRTN" || TranAlias == "SCRN"))
                {
                    if (GeneralClass.BrironexConvert.ToString(dr.InvoiceNo) == "")
                    {
                        ErrorMessage += ", " + GlobalError.GetMessage("SelInvNo", dr.NameToDisplay);
                        Valid = false;
                    }
                }

                // Sales-side returns and notes, including SINV/SPSL rows validated as returns,
                // must reference an invoice unless AllowProdSelection is on. The block below
                // applies the same rule to purchase aliases under AllowProdSelInPurRtn.
                if (!objSystemDef.AllowProdSelection && (TranAlias == "SRTN" || TranAlias == "SCRN" || TranAlias == "SDRN" || ((TranAlias == "SINV" || TranAlias == "SPSL") && IsReturn)))
                {
                    if (dr.FKInvoiceID == 0)
                    {
                        ErrorMessage += ", " + GlobalError.GetMessage("SelInvNo", dr.NameToDisplay);
                        Valid = false;
                    }
                }

                if (!objSystemDef.AllowProdSelInPurRtn && (TranAlias == "PRTN" || TranAlias == "PCRN" || TranAlias == "PDRN" || ((TranAlias == "PINV" || TranAlias == "PPSL") && IsReturn)))
                {
                    if (dr.FKInvoiceID == 0)
                    {
                        ErrorMessage += ", " + GlobalError.GetMessage("SelInvNo", dr.NameToDisplay);
                        Valid = false;
                    }
                }


                // A printed invoice number requires a printed invoice date; an empty date string
                // counts as missing.
                if (dr["InvNoToPrint"].ToString() != "" && GeneralClass.BrironexConvert.ToDateTimeString(dr.InvDateToPrint) == "")
                {
                    ErrorMessage += ", " + GlobalError.GetMessage("SelDt", dr.NameToDisplay);
                    Valid = false;
                }
                // Series tax type T rejects exempted lines, and type E rejects lines that are not
                // exempted. Other types skip both checks.
                if (this.dsInvoice.Transaction[0].SeriesTaxType == "T" && GeneralClass.BrironexConvert.ToBoolean(dr.Exempted))
                {
                    ErrorMessage += ", " + GlobalError.GetMessage("Exempted");
                    Valid = false;
                }
                else if (this.dsInvoice.Transaction[0].SeriesTaxType == "E" && !GeneralClass.BrironexConvert.ToBoolean(dr.Exempted))
                {
                    ErrorMessage += ", " + GlobalError.GetMessage("Taxable");
                    Valid = false;
                }

                // blCheckDetail receives the gathered messages and the current Valid, and its
                // result is ANDed in. When the condition is false (a return without
                // SetLotsForReturn), the messages are not passed on.
                if ((IsReturn && SetLotsForReturn) || !IsReturn)//Checking for batch, etc for adding by SKU
                {
                    Valid &= blCheckDetail(dr, CalledFromRowChange, ErrorMessage, WarnMessage, Valid, ref ReturnMsg);
                }
            }
            return Valid;
        }

        /// <summary>
        /// Looks up an existing lot matching the row's SKU attributes through uspGetLotIDBySKU. The
        /// row must have every listed column, because the DataRow indexer throws on an unknown
        /// name. CheckDetail reads PKLotID, Barcode and CostRate from the first result row.
        /// </summary>
        public System.Data.DataTable blGetLotIDBySKU(System.Data.DataRow dr)
        {
            string[] paramFieldNames = { "FKProdID", "Batch", 
                                                                       "Color","MRP", "ExpiryDate", "MfgDate", "FKMfgGroupID","SaleRate","LotAlias","Prodconv1"};
            object[] paramFieldValues = { dr["FKProdID"], dr["Batch"], 
                                                                        dr["Color"], dr["MRP"], dr["ExpiryDate"], dr["MfgDate"],dr["FKMfgGroupID"],dr["SaleRate"],
                                                                       dr["LotAlias"],dr["Prodconv1"] };
            return GlobalConnection.GetDataTable("uspGetLotIDBySKU", paramFieldNames, paramFieldValues, ConnectionString);
        }

        /// <summary>
        /// Returns the quantity still due on a challan line from the procedure named by
        /// GetDueQtySP. An empty name returns 0. CheckDetail then limits the line to its previous
        /// total.
        /// </summary>
        public decimal blGetChallanDueQty(long FKSeriesID, long FKInvID, long SrNo)
        {
            if (GetDueQtySP == string.Empty)
            {
                return 0;
            }
            else
            {
                string[] paramFieldNames = { "FKSeriesID", "PKID", "SrNo" };
                object[] paramFieldValues = { FKSeriesID, FKInvID, SrNo };
                return GeneralClass.BrironexConvert.ToDecimal(GlobalConnection.GetScallerValue(GetDueQtySP, paramFieldNames, paramFieldValues, ConnectionString));
            }
        }

        /// <summary>
        /// Gets the qty that is returned against the lines
        /// </summary>
        /// <param name="FKSeriesID"></param>
        /// <param name="FKInvID"></param>
        /// <param name="SrNo"></param>
        /// <returns></returns>
        public decimal blGetReturnDueQty(long FKSeriesID, long FKInvID, long SrNo)
        {
            // The same pattern as the challan version, with GetReturnDueQtySP. An empty name
            // returns 0.
            if (GetReturnDueQtySP == string.Empty)
            {
                return 0;
            }
            else
            {
                string[] paramFieldNames = { "FKSeriesID", "PKID", "SrNo" };
                object[] paramFieldValues = { FKSeriesID, FKInvID, SrNo };
                return GeneralClass.BrironexConvert.ToDecimal(GlobalConnection.GetScallerValue(GetReturnDueQtySP, paramFieldNames, paramFieldValues, ConnectionString));
            }
        }

        /// <summary>
        /// Checks if the qty can be returned
        /// </summary>
        /// <param name="FKInvID"></param>
        /// <param name="SrNo"></param>
        /// <param name="QtyDiff"></param>
        /// <returns></returns>
        public bool blCheckReturnQty(long FKSeriesID, long FKInvID, long SrNo, decimal QtyDiff)
        {
            // A null or empty procedure name means no limit, so the quantity is accepted.
            // Otherwise the procedure's output value, converted to a boolean, decides. QtyDiff is
            // the summed change computed in CheckDetail.
            if (GetReturnQtySP == string.Empty||GetReturnQtySP==null)
            {
                return true;
            }
            else
            {
                object objOutput = new object();
                string[] paramFieldNames = { "FKSeriesID", "PKID", "SrNo", "QtyDiff" };
                object[] paramFieldValues = { FKSeriesID, FKInvID, SrNo, QtyDiff };
                objOutput = GlobalConnection.ExecuteSPReturn(GetReturnQtySP, paramFieldNames, paramFieldValues, objOutput, ConnectionString);
                return GeneralClass.BrironexConvert.ToBoolean(objOutput);
            }
        }
        
    }
}
