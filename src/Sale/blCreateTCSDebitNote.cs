/*
 * Lists receipts on which TCS applies over a date range in a selectable grid, and turns the
 * checked receipts into sales debit notes. blViewData fetches the rows, and SetColumnList defines
 * the grid columns whose names blAddTCSDebitNote reads back. After a registration check passes,
 * blAddTCSDebitNote walks the checked rows sorted by account and customer and totals each run of
 * rows into one debit note. SaveData adds a TCS billing head to each note, validates and saves it,
 * then links the note back to its receipts.
 */
using System;
using System.Data;
using System.Linq;
using SystemClass;
using BrironexDataControls.DataSets;
using BL.Reports;
using ERP.Data.ViewModel.Transaction;
using GeneralClass;

namespace BL.Sale
{
    class blCreateTCSDebitNote : blReports
    {

        public blCreateTCSDebitNote()
        {


        }

        public blCreateTCSDebitNote(string ConnectionString,
                                      SystemDef objSystemDef,
                                      ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }
        /// <summary>
        /// Sends the chosen range along with the current-period bounds held in the system
        /// definition.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate)
        {
            string[] PName = new string[4] { "FromDate", "ToDate", "CurrFrDate", "CurrToDate" };
            object[] PValue = new object[4] { FromDate, ToDate, objSystemDef.CurrFRDate, objSystemDef.CurrTODate };

            return SystemClass.GlobalConnection.GetDataSet("uspGetTCSOnRcpt", PName, PValue, ConnectionString);
        }


        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null, 0);

            ParamCount = 2;
        }
        /// <summary>
        /// The running counter j fixes the column order. The hidden ID columns carry the keys that
        /// blAddTCSDebitNote uses for grouping and that the link procedure records.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int j = 0;
            // Checked is the selection flag: only rows with Checked = 1 become debit notes.
            AddColumn("Checked", "Select", 8, true, true, DBNull.Value, typeof(bool), j++, false, false, DBNull.Value,false);
            AddStringColumn("Account", "Account", 20, true, true, j++, DBNull.Value,false);
            AddStringColumn("Customer", "Customer", 20, true, true, j++, DBNull.Value,false);
            AddStringColumn("EntryNo", "Entry No", 20, true, true, j++, DBNull.Value,false);
            AddDateColumn("EntryDate", "Entry Date", 12, true, true, j++, DBNull.Value,false);
            AddAmountColumn("RcptAmt", "Receipt Amount", 15, true, true, j++, true, true, "",false);
            AddAmountColumn("TCSOn", "TCS Applicable On", 20, true, true, j++, false, false, "",false);
            AddRateColumn("TCSRate", "TCS Rate", 15, true, true, j++, false, false, "",false);
            AddAmountColumn("TCSAmt", "TCS Amount", 15, true, true, j++, true, true, "",false);

            AddIDColumn("FKCustomerID", "FKVendorID", 10, false, false, j++, true);
            AddIDColumn("PKAccountID", "PKAccountID", 10, false, false, j++, true);
            AddIDColumn("PKRcptID", "PKID", 10, false, false, j++, true);
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, j++, true);
        }

        #region AddTransaction

        /// <summary>
        /// Returns an empty string when every note saves, the joined validation messages otherwise,
        /// or "PassInCorr" when the registration check fails and nothing is created.
        /// </summary>
        public string blAddTCSDebitNote(DataSet ds, long FkSeriesID, DateTime EntryDate)
        {
            string strErrorMessage = "";

            bool isValid = Registration.CheckPassword(objSystemDef.TCSPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey, "1", "TCS1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand, "", "", false);
            if (isValid)
            {
                long FKCustomerID = 0, PKAccountID = 0;
                decimal TCSOn = 0, TCSRate = 0, TCS = 0;
                string RcptDtl = "", Remark = "";

                blSalesDebitNote objDN = new blSalesDebitNote(ConnectionString, objSystemDef, objReturnTypes);

                // Sorting by account and then customer puts all rows for one pair next to each
                // other, so a single pass can group them. For example, rows (A1,C1), (A1,C1) and
                // (A1,C2) give two notes, the first totalling two receipts.
                DataRow[] aSelected = ds.Tables[0].Select("Checked = 1", "PKAccountID, FKCustomerID");

                foreach (DataRow dr in aSelected)
                {

                    // A change in the account or customer closes the current group: the note built
                    // so far is saved, and a new one is started for the new pair.
                    if (FKCustomerID != BrironexConvert.ToInt64(dr["FKCustomerID"]) || PKAccountID != BrironexConvert.ToInt64(dr["PKAccountID"]))
                    {
                        FKCustomerID = BrironexConvert.ToInt64(dr["FKCustomerID"]);
                        PKAccountID = BrironexConvert.ToInt64(dr["PKAccountID"]);

                        if (objDN.dsInvoice.Transaction.Count > 0)
                        {
                            strErrorMessage = SaveData(strErrorMessage, TCSOn, TCSRate, TCS, objDN, RcptDtl, FkSeriesID, Remark);
                        }


                        // The same debit note object is reused for each group; it is reloaded in
                        // Add mode and given a fresh transaction row before the series and party
                        // details are set on it.
                        objDN.blGetData(FkSeriesID, 0, SystemClass.General.FormMode.Add, false);

                        drTransaction drTran = objDN.dsInvoice.Transaction.GetNewRow();
                        objDN.dsInvoice.Transaction.Rows.Add(drTran);

                        drTran.FKSeriesID = FkSeriesID;
                        objDN.blGetSetSeriesInfo(FkSeriesID);
                        drTran.FKPartyID = FKCustomerID;
                        objDN.blSetPartyDtl(objDN.dsParty, FKCustomerID, drTran.FKLocationID);
                        drTran.EntryDate = EntryDate;
                        drTran.FKUserID = objSystemDef.UserID;

                        // The rate is taken from the first row of each group and is not re-read
                        // for the later rows in it.
                        TCSRate = BrironexConvert.ToDecimal(dr["TCSRate"]);

                        TCSOn = 0;
                        TCS = 0;
                        RcptDtl = "";
                        Remark = "";
                    }

                    // Each receipt adds "series,receiptID;" to the link list, e.g. "5,10;5,11;",
                    // and "EntryNo Dt.dd/MM/yyyy," to the remark.
                    RcptDtl = RcptDtl + dr["FKSeriesID"].ToString() + "," + dr["PKRcptID"].ToString() + ";";
                    Remark = Remark + dr["EntryNo"].ToString() + " Dt." + BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("dd/MM/yyyy") + ",";

                    TCSOn = TCSOn + BrironexConvert.ToDecimal(dr["TCSOn"]);
                    TCS = TCS + BrironexConvert.ToDecimal(dr["TCSAmt"]);
                }

                // Saves the last group, which no later change of pair would trigger.
                if (objDN.dsInvoice.Transaction.Count > 0)
                {
                    strErrorMessage = SaveData(strErrorMessage, TCSOn, TCSRate, TCS, objDN, RcptDtl, FkSeriesID, Remark);
                }

            }
            else
            {
                strErrorMessage = "PassInCorr";
            }
            return strErrorMessage;
        }

        /// <summary>
        /// Puts the whole TCS amount on one billing head taken from the TCS-collected head in the
        /// system definition, fills in the remarks, and then validates. Only a valid note is saved
        /// and linked to its receipts; otherwise each validation message is appended to
        /// ErrorMessage on its own line.
        /// </summary>
        private string SaveData(string ErrorMessage, decimal TCSOn, decimal TCSRate, decimal TCS, blSalesDebitNote blSalesDebitNote, string RcptDtl, long FKSeriesID, string RcptRemark)
        {
            drBillingHead drBill;

            drBill = blSalesDebitNote.dsInvoice.BillingHeadDtl.GetNewRow();
            blSalesDebitNote.blGetSetBillingHead(drBill, objSystemDef.BHTCSCollected);

            drBill.FinalAmt = drBill.Amount = drBill.TotalAftDisc = drBill.GrossAmt = TCS;

            // The rate is rounded to three places away from zero, so 0.0755 becomes 0.076, and it
            // is followed by the rounded taxable base.
            drBill.Remarks = Math.Round(TCSRate, 3, MidpointRounding.AwayFromZero)
                             + "% of "
                             + BrironexConvert.Round(TCSOn, objSystemDef.AmountRoundOfFactor);

            blSalesDebitNote.dsInvoice.BillingHeadDtl.AddRow(drBill);

            blSalesDebitNote.dsInvoice.Transaction[0].Remarks = "TCS "
                                                                + BrironexConvert.Round(TCS, objSystemDef.AmountRoundOfFactor)
                                                                + " ("
                                                                + Math.Round(TCSRate, 3, MidpointRounding.AwayFromZero)
                                                                + "% of "
                                                                + BrironexConvert.Round(TCSOn, objSystemDef.AmountRoundOfFactor)
                                                                + ") Collcetd against Receipts "
                                                                + RcptRemark;

            blSalesDebitNote.blValidData();
            if (blSalesDebitNote.dsMessages.Messages.Count == 0)
            {
                // The new note's ID comes back from the save and is written in the link rows
                // together with the series.
                decimal lPkDocID = (decimal)blSalesDebitNote.blSaveData(true, ref ErrorMessage);

                string[] PName = new string[3] { "RcptDtl", "FKDrNoteID", "FKDrNoteSrID" };
                // The trailing separator is trimmed, so "5,10;5,11;" is sent as "5,10;5,11".
                object[] PValue = new object[3] { RcptDtl.TrimEnd(';'), lPkDocID, FKSeriesID };
                SystemClass.GlobalConnection.ExecuteSP("uspRcptDrNoteLnkAddUpd", PName, PValue, ConnectionString);
            }
            else
            {
                foreach (DataRow dr in blSalesDebitNote.dsMessages.Messages.Rows)
                {
                    ErrorMessage = ErrorMessage + dr["Message"]?.ToString() + "\r\n";
                }
            }

            return ErrorMessage;
        }

        #endregion


    }
}
