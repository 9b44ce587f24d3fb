/*
 * Builds a print-ready dataset for one transaction from the rows the caller passes in. The data is
 * merged into a purchase-typed dataset, and header, e-way and e-invoice values are flattened onto
 * the first row of the main table. Rows marked ModeForm=2 are removed before any totals are
 * computed. The transaction row is then filled with computed print fields, with comma lists of
 * distinct reference numbers gathered from detail and return rows, and with party, account,
 * location and TCS/TDS data. Tax detail is built last, and the bill-amount check result goes back
 * through the ref parameters.
 */
using GeneralClass;
using BrironexDataControls.DataSets;
using System;
using SystemClass;
using System.Data;
using Newtonsoft.Json;
namespace BL.Main
{
    partial class blTran : blBase
    {
        #region Print Dataset
        /// <summary>
        /// Returns the enriched dataset whether or not the amount check passes; callers must read
        /// IsValidDataSet and ErrorMsg to know the outcome. CheckAmt is only forwarded to
        /// CheckIsRightBillAmt.
        /// </summary>
        public DataSet CreatePrintDataset(DataSet dsCommon, string TranAlias, bool CheckAmt, ref bool IsValidDataSet, ref string ErrorMsg)
        {
            // Each of these strings accumulates values with a trailing comma; the trailing comma
            // is stripped by RemoveLastComma after both row loops.
            string strOderNo = "";
            string strChallanNo = "";
            string strReturnNo = "";
            string strInvoiceNo = "";
            Int64 SrNo = 1;
            string strOrderDate = "";
            string strChallanDate = "";
            drTransaction drTran = null;
            dsPurchase dsInvoice = new dsPurchase();
            // Merge copies the caller's rows into a new typed set, so the columns added and rows
            // deleted below change this copy and not dsCommon.
            dsInvoice.Merge(dsCommon);
            DataSet dsHeader = new DataSet();
            // Flattened values go onto this table. It defaults to the first table, and interest
            // statements switch it to IntCalStmTrn.
            string tableName = dsInvoice.Tables[0].TableName;
            if (TranAlias == "INTR")
            {
                tableName = "IntCalStmTrn";
                // Interest statements have no typed Transaction row, so location and entry date
                // are read by column name from the first IntCalStmTrn row.
                dsHeader = objblGeneral.blGetReportsHeaderForTran(BrironexConvert.ToInt64(dsInvoice.Tables["IntCalStmTrn"].Rows[0]["FKLocationID"]), BrironexConvert.ToDateTime(dsInvoice.Tables["IntCalStmTrn"].Rows[0]["EntryDate"]));
            }
            else
            {
                dsHeader = objblGeneral.blGetReportsHeaderForTran(dsInvoice.Transaction[0].FKLocationID, dsInvoice.Transaction[0].EntryDate);
            }
            // Only header columns the main table lacks are added, and their values go into row 0
            // only, so the main table must hold at least one row. Columns that already exist keep
            // their own values.
            foreach (DataColumn dc in dsHeader.Tables[0].Columns)
            {
                if (!dsInvoice.Tables[tableName].Columns.Contains(dc.ColumnName))
                {
                    dsInvoice.Tables[tableName].Columns.Add(dc.ColumnName, dc.DataType);
                    dsInvoice.Tables[tableName].Rows[0][dc.ColumnName] = dsHeader.Tables[0].Rows[0][dc.ColumnName];
                }
            }

            // E-way columns keep their own names. The column is still added when the e-way table
            // is empty, and it is then left unset.
            foreach (DataColumn dc in dsInvoice.EWayDetail.Columns)
            {
                if (!dsInvoice.Tables[tableName].Columns.Contains(dc.ColumnName))
                {
                    dsInvoice.Tables[tableName].Columns.Add(dc.ColumnName, dc.DataType);
                    if (dsInvoice.EWayDetail.Rows.Count > 0)
                    {
                        dsInvoice.Tables[tableName].Rows[0][dc.ColumnName] = dsInvoice.EWayDetail.Rows[0][dc.ColumnName];
                    }
                }
            }
            // E-invoice columns get an "EInv" prefix so names that also appear in the main or
            // e-way tables do not clash. For example, a column Status would land as EInvStatus.
            foreach (DataColumn dc in dsInvoice.EInvocieDetail.Columns)
            {
                if (!dsInvoice.Tables[tableName].Columns.Contains("EInv" + dc.ColumnName))
                {
                    dsInvoice.Tables[tableName].Columns.Add("EInv" + dc.ColumnName, dc.DataType);
                    if (dsInvoice.EInvocieDetail.Rows.Count > 0)
                    {
                        dsInvoice.Tables[tableName].Rows[0]["EInv" + dc.ColumnName] = dsInvoice.EInvocieDetail.Rows[0][dc.ColumnName];
                    }
                }
            }
            // The whole header table is also attached under the name ReportHeader, so a report can
            // bind to it as its own table as well as through the flattened columns.
            dsInvoice.Tables.Add(dsHeader.Tables[0].Copy());
            dsInvoice.Tables[dsInvoice.Tables.Count - 1].TableName = "ReportHeader";
            AddExtraColumnToDataTable(dsInvoice);
            // Rows marked ModeForm=2 must be gone before the Compute totals below, or they would
            // be counted in quantity, item and MRP sums.
            SetDeleteRow(dsInvoice);
            if (TranAlias == "SINV")
            {
                SetPoints(dsInvoice);
            }
            // Isnull treats a missing CauseOfVirtual as 0, so a row counts in the totals unless
            // that field holds a nonzero value.
            string cond = " Isnull(CauseOfVirtual,0) = 0";
            if (TranAlias != "INTR")
            {
                drTran = dsInvoice.Transaction[0];
                drTran["ID"] = drTran.PKInvID;
                // Series and entry number are concatenated with no separator; series "SI" and
                // entry 125 give "SI125".
                drTran["DocumentNo"] = drTran.Series + drTran.EntryNo;
                drTran["TotalQty"] = BrironexConvert.ToInt64(dsInvoice.Detail.Compute("Sum(TotalQty)", cond));
                drTran["TotalItem"] = BrironexConvert.ToInt64(dsInvoice.Detail.Compute("Count(SrNo)", cond));
                drTran["TotalMRP"] = BrironexConvert.ToInt64(dsInvoice.Detail.Compute("Sum(MRPAmount)", cond));
                drTran["DATE_MODIFIED"] = DateTime.Now;
                drTran["TradeDiscAmt"] = drTran.TradeDisc;
                drTran["SchemeDiscAmt"] = drTran.SchemeDisc;
                drTran["LotDiscAmt"] = drTran.LotDisc;
                drTran["DefaultRemark"] = objSystemDef.DefaultRemark;
                drTran["RegBrand"] = objSystemDef.RegBrand;
                drTran["CurrFrDate"] = objSystemDef.CurrFRDate;
                drTran["CurrToDate"] = objSystemDef.CurrTODate;
                drTran["CurrentUser"] = objSystemDef.UserName;
                drTran["TranAlias"] = TranAlias;
                drTran["RemarkInB2C"] = objSystemDef.RemarkInB2C;
                // Net amount less the adjusted posting amount; a net of 1000 with 200 adjusted
                // gives 800.
                drTran["NetAmtAftAdj"] = BrironexConvert.ToDouble(drTran["NetAmt"]) - BrironexConvert.ToDouble(drTran["AdjPostAmt"]);
                // The ExtraInfo remark is read as JSON for a DataTable, and only the
                // ShippingAddress of its first row is used.
                if (this.dsInvoice.Tables["ExtraInfo"].Rows.Count>0 && BrironexConvert.ToString(this.dsInvoice.Tables["ExtraInfo"].Rows[0]["Remarks"]).Length > 0)
                {
                    DataTable dt = JsonConvert.DeserializeObject<DataTable>(BrironexConvert.ToString(this.dsInvoice.Tables["ExtraInfo"].Rows[0]["Remarks"]));
                    DataRow dr = dt.Rows[0];
                    drTran["ShippingAddress"] = BrironexConvert.ToString(dr["ShippingAddress"]);
                }


                // With no ECR port configured, a readable multi-line text is built. SGST is
                // derived as tax minus CGST and cess: tax 180, SCAmt 90 and AdSCAmt 0 give SGST
                // 90.
                if (string.IsNullOrWhiteSpace(objSystemDef.PortForECR))
                {
                    drTran["QRCodeDetails"] = "Supplier GSTIN : " + objSystemDef.BranchGSTIN + "\r\nUPIID : " + drTran["UPI"]?.ToString() + "\r\nBank A/C Number : "
                        + drTran["CompanyAccountNo"]?.ToString() + " IFSC Code : " + drTran["CompanyIFSCCode"]?.ToString() +
                        "\r\nInvoice No. : " + drTran.Series + drTran.EntryNo + " Date " + drTran.EntryDate.Date.ToString("dd/MM/yyyy") +
                        "\r\nInvoice Value : " + drTran.NetAmt + "\r\nGST Amount : " + drTran.TaxAmt + "\r\nSGST : " + (drTran.TaxAmt - (drTran.SCAmt + drTran.AdSCAmt))
                        + "\r\nCGST : " + drTran.SCAmt + "\r\nCess : " + drTran.AdSCAmt;
                }
                else
                {
                    // With an ECR port set, the signed e-invoice string is used instead, and the
                    // QR field stays unset when there is no e-invoice row or its signed QR code is
                    // empty.
                    if (dsInvoice.EInvocieDetail.Count > 0 && dsInvoice.EInvocieDetail[0].SignedQRCode != "")
                    {
                        string QRString = dsInvoice.EInvocieDetail[0].SignedQRCode;
                        // A non-empty signed invoice takes precedence over the signed QR code as
                        // the source string.
                        if (dsInvoice.EInvocieDetail[0].SignedInvoice != "")
                        {
                            QRString = dsInvoice.EInvocieDetail[0].SignedInvoice;
                        }
                        string[] arrString = QRString.Split(',');
                        // At least seven comma-separated parts are needed, because index 6 is
                        // read. Parts 4, 6, 5 and 3 are joined in that order after an "F;" prefix.
                        if (arrString.Length > 6)
                        {
                            drTran["QRCodeDetails"] = "F;" + arrString[4] + ";" + arrString[6] + ";" + arrString[5] + ";" + arrString[3];
                        }
                    }
                }
            }
            #region "Return Posting"
            // Detail rows get a running serial number starting at 1 in table order, and their tax
            // code is copied into Code.
            foreach (DataRow dr in dsInvoice.Tables["Detail"].Rows)
            {
                dr["ID"] = drTran.PKInvID;
                dr["SerialNo"] = SrNo;
                SrNo++;
                dr["Code"] = dr["TaxCode"];
                if (BrironexConvert.ToString(dr["ChallanNo"]).Length > 0)
                {
                    // A leading comma is prepended and the value is wrapped in commas so that only
                    // whole entries match. With list "C12," the value C1 gives the search ",C1,"
                    // in ",C12,", finds nothing, and is appended.
                    if (("," + strChallanNo).Contains("," + dr["ChallanNo"].ToString().Trim() + ",") == false)
                    {
                        strChallanNo = strChallanNo + dr["ChallanNo"].ToString().Trim() + ",";
                    }
                }
                if (BrironexConvert.ToString(dr["ChallanDate"]).Length > 0)
                {
                    // Dates are de-duplicated by challan number, so only the first date seen for
                    // each challan number is listed, as "No Dated date".
                    if (("," + strChallanDate).Contains("," + dr["ChallanNo"].ToString().Trim() + " Dated ") == false)
                    {
                        strChallanDate = strChallanDate + dr["ChallanNo"].ToString().Trim() + " Dated " + General.SetDate(BrironexConvert.ToDateTime(dr["ChallanDate"])).Trim() + ",";
                    }
                }
                if (BrironexConvert.ToString(dr["InvoiceNo"]).Length > 0)
                {
                    if (("," + strInvoiceNo).Contains("," + dr["InvoiceNo"].ToString().Trim() + ",") == false)
                    {
                        strInvoiceNo = strInvoiceNo + dr["InvoiceNo"].ToString().Trim() + ",";
                    }
                }

                if (BrironexConvert.ToString(dr["OrderNo"]).Length > 0)
                {
                    if (("," + strOderNo).Contains("," + dr["OrderNo"].ToString().Trim() + ",") == false)
                    {
                        strOderNo = strOderNo + dr["OrderNo"].ToString().Trim() + ",";
                    }
                }
                // OrderDate is optional in Detail, so its column is checked before it is read.
                if (dsInvoice.Tables["Detail"].Columns.Contains("OrderDate"))
                {
                    if (BrironexConvert.ToString(dr["OrderDate"]).Length > 0)
                    {
                        if (("," + strOrderDate).Contains("," + dr["OrderNo"].ToString().Trim() + " Dated ") == false)
                        {
                            strOrderDate = strOrderDate + dr["OrderNo"].ToString().Trim() + " Dated " + General.SetDate(BrironexConvert.ToDateTime(dr["OrderDate"])).Trim() + ",";
                        }
                    }
                }
                // The HSN code is normalised per row after the reference numbers are collected.
                SetHSNAccToLenInSysDef(dr);

            }
            SrNo = 1;
            // Return rows contribute only their challan numbers, kept in a list of their own that
            // is printed as the return number list.
            foreach (DataRow dr in dsInvoice.Tables["ReturnDtl"].Rows)
            {
                dr["ID"] = drTran.PKInvID;
                if (BrironexConvert.ToString(dr["ChallanNo"]).Length > 0)
                {
                    if (("," + strReturnNo).Contains("," + dr["ChallanNo"].ToString().Trim() + ",") == false)
                    {
                        strReturnNo = strReturnNo + dr["ChallanNo"].ToString().Trim() + ",";
                    }
                }
                SetHSNAccToLenInSysDef(dr);
            }
            SystemClass.General.RemoveLastComma(ref strChallanNo);
            SystemClass.General.RemoveLastComma(ref strInvoiceNo);
            SystemClass.General.RemoveLastComma(ref strReturnNo);
            SystemClass.General.RemoveLastComma(ref strOderNo);
            SystemClass.General.RemoveLastComma(ref strChallanDate);
            SystemClass.General.RemoveLastComma(ref strOrderDate);
            if (drTran != null)
            {
                // The cleaned lists are written only when a transaction row exists, which is not
                // the case for interest statements.
                drTran["PrintOrderNo"] = strOderNo;
                drTran["PrintChallanNo"] = strChallanNo;
                drTran["PrintOrderDate"] = strOrderDate;
                drTran["PrintChallanDate"] = strChallanDate;
                drTran["PrintInvoiceNo"] = strInvoiceNo;
                drTran["PrintReturnNo"] = strReturnNo;
            #endregion
            #region "Party"
            // Party enrichment runs only when a party-detail procedure name is configured and the
            // transaction has a positive party ID.
            if (GetPartyDetailSP != null && GetPartyDetailSP != "" && drTran.FKPartyID > 0)
            {
                // Fills dsParty, whose first Party and Account rows and first five licence rows
                // are read below by index.
                blGetPartyDtl(dsParty, drTran.FKPartyID, drTran.FKLocationID);
                drTran["PartyAddress"] = dsParty.Party[0].Address;
                drTran["Contact"] = dsParty.Party[0].Contact;
                drTran["Fax"] = dsParty.Party[0].Fax;
                // StateCode, State and Locality are optional in the party table, so each is copied
                // only if the column exists.
                if (dsParty.Party.Columns.Contains("StateCode"))
                {
                    drTran["PartyStateCode"] = dsParty.Party[0]["StateCode"];
                }
                if (dsParty.Party.Columns.Contains("State"))
                {
                    drTran["PartyState"] = dsParty.Party[0]["State"];
                }
                if (dsParty.Party.Columns.Contains("Locality"))
                {
                    drTran["Locality"] = dsParty.Party[0]["Locality"];
                }
                drTran["PartyLic1Date"] = dsParty.LicDtl[0].IssueDate;
                drTran["PartyLic2Date"] = dsParty.LicDtl[1].IssueDate;
                drTran["PartyLic3Date"] = dsParty.LicDtl[2].IssueDate;
                drTran["PartyLic4Date"] = dsParty.LicDtl[3].IssueDate;
                drTran["PartyLic5Date"] = dsParty.LicDtl[4].IssueDate;

                drTran["PartyLic1VDate"] = dsParty.LicDtl[0].ValidTill;
                drTran["PartyLic2VDate"] = dsParty.LicDtl[1].ValidTill;
                drTran["PartyLic3VDate"] = dsParty.LicDtl[2].ValidTill;
                drTran["PartyLic4VDate"] = dsParty.LicDtl[3].ValidTill;
                drTran["PartyLic5VDate"] = dsParty.LicDtl[4].ValidTill;

                // For party GST type "U" the GST number and date are blanked on both the
                // transaction row and the party row, so neither prints a registration.
                if (drTran.Table.Columns.Contains("PartyGSTType") && drTran.PartyGSTType == "U")
                {
                    drTran["PartyGSTNo"] = "";
                    drTran["PartyGSTDate"] = System.DBNull.Value;
                    dsParty.Party[0]["GSTNo"] = "";
                    dsParty.Party[0]["GSTDate"] = System.DBNull.Value;
                }
                else
                {
                    drTran["PartyGSTNo"] = dsParty.Party[0]["GSTNo"];
                    drTran["PartyGSTDate"] = dsParty.Party[0]["GSTDate"];
                }
                #endregion
                #region "Account"
                drTran["AccLic1Date"] = dsParty.LedgerLic[0].IssueDate;
                drTran["AccLic2Date"] = dsParty.LedgerLic[1].IssueDate;
                drTran["AccLic3Date"] = dsParty.LedgerLic[2].IssueDate;
                drTran["AccLic4Date"] = dsParty.LedgerLic[3].IssueDate;
                drTran["AccLic5Date"] = dsParty.LedgerLic[4].IssueDate;

                drTran["AccLic1VDate"] = dsParty.LedgerLic[0].ValidTill;
                drTran["AccLic2VDate"] = dsParty.LedgerLic[1].ValidTill;
                drTran["AccLic3VDate"] = dsParty.LedgerLic[2].ValidTill;
                drTran["AccLic4VDate"] = dsParty.LedgerLic[3].ValidTill;
                drTran["AccLic5VDate"] = dsParty.LedgerLic[4].ValidTill;

                drTran["AccLic1Desc"] = dsParty.LedgerLic[0].No;
                drTran["AccLic2Desc"] = dsParty.LedgerLic[1].No;
                drTran["AccLic3Desc"] = dsParty.LedgerLic[2].No;
                drTran["AccLic4Desc"] = dsParty.LedgerLic[3].No;
                drTran["AccLic5Desc"] = dsParty.LedgerLic[4].No;

                drTran["AccAddress"] = dsParty.Account[0].Address;
                drTran["AccGSTNo"] = dsParty.Account[0]["GSTNo"];
                drTran["AccGSTDate"] = dsParty.Account[0]["GSTDate"];
                drTran["LocalityManager"] = dsParty.Party[0]["ReferByLocality"];
                drTran["AreaManager"] = dsParty.Party[0]["ReferByArea"];
                drTran["RegionManager"] = dsParty.Party[0]["ReferByRegion"];
                drTran["ZoneManager"] = dsParty.Party[0]["ReferByZone"];
                drTran["DOW"] = dsParty.Party[0]["DOW"];
                drTran["CreditDays"] = dsParty.Party[0]["CreditDays"];
                drTran["CreditLimit"] = dsParty.Party[0]["CreditLimit"];
                drTran["Bank"] = dsParty.Party[0]["Bank"];
                drTran["AccountNo"] = dsParty.Party[0]["AccountNo"];
                drTran["IFSCCode"] = dsParty.Party[0]["IFSCCode"];
                drTran["Website"] = dsParty.Party[0]["Website"];
                drTran["PartyRemark"] = dsParty.Party[0]["Remark"];
                drTran["AccAlias"] = dsParty.Account[0]["Alias"];
                // The balance is printed as a rounded magnitude plus a side. For TranType 'S' a
                // non-negative balance is Dr, and for other types it is Cr; a balance of -500 on a
                // sale prints as 500 Cr.
                if (dsParty.Balance.Count > 0)
                {
                    if (TranType == 'S')
                    {
                        drTran["CurrentBal"] = BrironexConvert.ToString(BrironexConvert.Round(Math.Abs(dsParty.Balance[0].CurrentBal), objSystemDef.AmountRoundOfFactor)) + (dsParty.Balance[0].CurrentBal >= 0 ? " Dr" : " Cr");
                    }
                    else
                    {
                        drTran["CurrentBal"] = BrironexConvert.ToString(BrironexConvert.Round(Math.Abs(dsParty.Balance[0].CurrentBal), objSystemDef.AmountRoundOfFactor)) + (dsParty.Balance[0].CurrentBal >= 0 ? " Cr" : " Dr");
                    }
                }
                #endregion
            }
            }
            if (TranAlias == "LTRN" || TranAlias == "LTRI")
            {
                // For location transfers the destination location is looked up by ToLocationID,
                // and the first returned row supplies its name and address.
                DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspStockLocGetAll", "PKID", BrironexConvert.ToInt64(drTran["ToLocationID"]), ConnectionString);
                drTran["ToLocation"] = dt.Rows[0]["StockLocation"];
                drTran["ToLocationAdd"] = dt.Rows[0]["Address"];
            }
            #region "TCS"
            // Only the first billing-head row whose head ID matches the configured TCS head is
            // used; the loop breaks after it.
            if (TranAlias == "SINV" && objSystemDef.CalculateTCS && dsInvoice.BillingHeadDtl.Rows.Count > 0)
            {
                foreach (drBillingHead dr in dsInvoice.BillingHeadDtl)
                {
                    if (dr.FKBillingHeadID == objSystemDef.BHTCSCollected)
                    {
                        drTran["TCSAmt"] = dr.GrossAmt;
                        drTran["TCSRemark"] = dr.Remarks;
                        break;
                    }
                }
            }
            #endregion
            #region "TDS"
            // TDS on sales follows the same first-match rule against the configured TDS head.
            if (TranAlias == "SINV" && objSystemDef.CalculateTDSOnSales && dsInvoice.BillingHeadDtl.Rows.Count > 0)
            {
                foreach (drBillingHead dr in dsInvoice.BillingHeadDtl)
                {
                    if (dr.FKBillingHeadID == objSystemDef.BHTDSCollected)
                    {
                        drTran["TDSAmt"] = dr.GrossAmt;
                        drTran["TDSRemark"] = dr.Remarks;
                        break;
                    }
                }
            }
            #endregion
            #region "Handle for Old Data(Sale Invoice's TDS)"
            // When TDS on sales is not calculated, the amount is read from the remark text between
            // the markers "Ê" + tag and "~" + tag + "Ê". For remarks "xÊTDS150~TDSÊ", start is 1,
            // reading begins at index 5, end is 8, and "150" is taken.
            if (TranAlias == "SINV" && !objSystemDef.CalculateTDSOnSales)
            {
                string tag = "TDS";
                int start = this.dsInvoice.Transaction[0].Remarks.IndexOf("Ê" + tag);
                if (start >= 0)
                {
                    int end = this.dsInvoice.Transaction[0].Remarks.IndexOf("~" + tag + "Ê");
                    // The amount is written only when the closing marker follows the opening one,
                    // so a missing or misplaced closing marker leaves TDSAmt untouched.
                    if (end > start)
                    {
                        drTran["TDSAmt"] = this.dsInvoice.Transaction[0].Remarks.Substring(start + tag.Length + 1, end - (start + tag.Length + 1));
                    }
                }
            }
            #endregion
            #region "TDS Purchase Invoice"
            if (TranAlias == "PINV" && objSystemDef.CalculateTDS && dsInvoice.BillingHeadDtl.Rows.Count > 0)
            {
                foreach (drBillingHead dr in dsInvoice.BillingHeadDtl)
                {
                    if (dr.FKBillingHeadID == objSystemDef.BHTDSCollected)
                    {
                        // Purchase TDS stores the absolute gross amount, so a negative
                        // billing-head value prints as positive.
                        drTran["TDSAmt"] = Math.Abs(dr.GrossAmt);
                        drTran["TDSRemark"] = dr.Remarks;
                        break;
                    }
                }
            }
            #endregion
            // Tax detail is built on the finished set before the bill amount is validated against
            // it.
            blGetTaxDetail(dsInvoice, false);
            IsValidDataSet = CheckIsRightBillAmt(TranAlias, CheckAmt, dsInvoice, ref ErrorMsg);
            return dsInvoice;
        }
        #endregion
        /// <summary>
        /// Fills a blank HSN code from the tax master row matching FKTaxID, then truncates any code
        /// longer than the configured GSTR width. With width 6, "30049099" becomes "300490".
        /// Shorter codes are left as they are.
        /// </summary>
        private void SetHSNAccToLenInSysDef(DataRow dr)
        {
            if (BrironexConvert.ToString(dr["HSNCODE"]) == "")
            {
                // When no tax master row matches, the code stays blank and the length check below
                // skips it.
                drTaxMaster dr1 = FindTaxRow(BrironexConvert.ToInt64(dr["FKTaxID"]));
                if (dr1 != null)
                {
                    dr["HSNCODE"] = dr1["HSNCODE"];
                }
            }
            if (BrironexConvert.ToString(dr["HSNCODE"]).Length > 0 && BrironexConvert.ToString(dr["HSNCODE"]).Length > objSystemDef.HSNWidthInGSTR)
            {
                dr["HSNCODE"] = BrironexConvert.ToString(dr["HSNCODE"]).Substring(0, objSystemDef.HSNWidthInGSTR);
            }
        }
        /// <summary>
        /// Scans every table that has rows and a ModeForm column, and deletes the rows whose
        /// ModeForm equals 2.
        /// </summary>
        public void SetDeleteRow(DataSet dsPrint)
        {
            foreach (DataTable dt in dsPrint.Tables)
            {
                if (dt.Rows.Count > 0)
                {
                    if (dt.Columns.Contains("ModeForm"))
                    {
                        // Matches are selected into an array first, so deleting them does not
                        // change the collection being looped over.
                        DataRow[] rows = dt.Select("ModeForm=2");
                        foreach (DataRow row in rows) dt.Rows[dt.Rows.IndexOf(row)].Delete();
                        // AcceptChanges commits the deletions, so the rows leave the table
                        // entirely and later Compute calls and report bindings do not see them.
                        dt.AcceptChanges();
                    }
                }
            }
        }

    }
}
