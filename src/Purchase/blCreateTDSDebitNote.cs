/*
 * Lists purchase invoices that carry TDS and turns the checked ones into purchase debit notes for
 * that TDS, using blPurchaseDebitNote. blViewData fills the grid. blAddTDSCreditNote then walks
 * the checked rows, starts a new note at each group boundary and adds up amounts and invoice
 * details. SaveData saves the group built so far, both when the group changes and after the last
 * row. SaveData adds the TDS billing head, validates and saves the note, then links the invoices
 * to it. Error text from every saved note is gathered into a single returned string.
 */
using BrironexDataControls;

using System;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;
using static SystemClass.General;
using static SystemClass.GlobalConnection;

namespace BL.Purchase
{
    class blCreateTDSDebitNote : Reports.blReports
    {
        public blCreateTDSDebitNote()
        {

        }
        public blCreateTDSDebitNote(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }
        public DataSet blViewData(DateTime FromDate, DateTime ToDate)
        {
            string[] Params = { "FromDate", "ToDate", "CurrFrDate", "CurrToDate" };
            // The start date is never earlier than TDSCurrentDate. With FromDate 1 March and
            // TDSCurrentDate 1 April, 1 April is sent.
            object[] ParamValues = { FromDate < objSystemDef.TDSCurrentDate ? objSystemDef.TDSCurrentDate : FromDate, ToDate, objSystemDef.CurrFRDate, objSystemDef.CurrTODate };
            return SystemClass.GlobalConnection.GetDataSet("uspGetTDSOnPurInv", Params, ParamValues, ConnectionString);
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null, 0);
            AddParam("SepDrNote", "CheckBox", typeof(Boolean), ReportFlag, "rgb1", 2, 2, "Separate Debit Note for each Invoice", 200, 200, true, true, 0);
            AddParam("LinkDrNote", "CheckBox", typeof(Boolean), ReportFlag, "rgb1", 3, 3, "Link Debit Note with Invoice", 200, 200, true, true, 0);
            ParamCount = 4;
        }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int i = 0;
            // The Checked field is what blAddTDSCreditNote filters on with "Checked = 1".
            AddColumn("Checked", "Select", 8, true, true, DBNull.Value, typeof(bool), i++, false, false, DBNull.Value, false);
            AddStringColumn("Account", "Account", 20, true, true, i++, DBNull.Value, false);
            AddStringColumn("Vendor", "Customer", 20, true, true, i++, DBNull.Value, false);
            AddStringColumn("EntryNo", "Entry No", 20, true, true, i++, DBNull.Value, false);
            AddDateColumn("EntryDate", "Entry Date", 12, true, true, i++, DBNull.Value, false);
            AddAmountColumn("GrossAmt", "Invoice Amount", 15, true, true, i++, true, true, "", false);
            AddAmountColumn("TDSOn", "TDS Applicable On", 20, true, true, i++, false, false, "", false);
            AddRateColumn("TDSRate", "TDS Rate", 15, true, true, i++, false, false, "", false);
            AddAmountColumn("TDSAmt", "TDS Amount", 15, true, true, i++, true, true, "", false);
            // These hidden ID columns feed the grouping and the invoice links in
            // blAddTDSCreditNote.
            AddIDColumn("FKVendorID", "FKVendorID", 10, false, false, i++, true);
            AddIDColumn("PKAccountID", "PKAccountID", 10, false, false, i++, true);
            AddIDColumn("PKID", "PKID", 10, false, false, i++, true);
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, true);
        }
        public string blAddTDSCreditNote(DataSet ds, long FkSeriesID, DateTime EntryDate, bool SepDrNote, bool LinkDrNote)
        {
            string ErrorMessage = "";
            // If the registration check fails, nothing is created and the string "PassInCorr" is
            // returned.
            if (SystemClass.Registration.CheckPassword(objSystemDef.TDSPWD, objSystemDef.RegSrNo, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.RegKey, "1", "TDS1.1", "FFFFFFFFFFFFFFFFFFFF", null, "1", null, objSystemDef.RegBrand, "", "", false))
            {
                // A TDS debit note billing head must be set, meaning a value above zero. Otherwise
                // the setup message is returned.
                if (objSystemDef.BHTDSDrNote > 0)
                {
                    // These hold the account and vendor of the current group and its running
                    // totals, carried across loop passes.
                    long FkVendorID = 0, PkAccountID = 0;
                    decimal TdsOn = 0, TdsRate = 0, Tds = 0;
                    string PurInvDtl = "", Remarks = "";
                    Purchase.blPurchaseDebitNote blPurchaseDrNote = new Purchase.blPurchaseDebitNote(ConnectionString, objSystemDef, objReturnTypes);
                    int sr = 1;
                    // Sorting by account and then vendor puts rows of the same pair next to each
                    // other. That is why the group test below only compares a row with the one
                    // before it.
                    DataRow[] dr = ds.Tables[0].Select("Checked = 1", "PKAccountID, FKVendorID");
                    foreach (DataRow dtl in dr)
                    {
                        // A new note starts when SepDrNote is true or when the account or vendor
                        // differs from the previous row. For rows (A,V1), (A,V1), (A,V2) with
                        // SepDrNote false, two notes are made and the first covers two invoices.
                        if (!(SepDrNote == false && FkVendorID == GeneralClass.BrironexConvert.ToInt64(dtl["FKVendorID"]) && PkAccountID == GeneralClass.BrironexConvert.ToInt64(dtl["PKAccountID"])))
                        {
                            FkVendorID = GeneralClass.BrironexConvert.ToInt64(dtl["FKVendorID"]);
                            PkAccountID = GeneralClass.BrironexConvert.ToInt64(dtl["PKAccountID"]);
                            // The finished group is saved before its totals are reset. The count
                            // check skips saving until a transaction row exists.
                            if (blPurchaseDrNote.dsInvoice.Transaction.Count > 0)
                            {
                                ErrorMessage = SaveData(ErrorMessage, TdsOn, TdsRate, Tds, blPurchaseDrNote, PurInvDtl, FkSeriesID, Remarks, LinkDrNote);
                            }

                            // Loads a blank debit note in Add mode for the given series. The
                            // series info and party details are then applied to the new
                            // transaction row.
                            blPurchaseDrNote.blGetData(FkSeriesID, 0, FormMode.Add, false);
                            drTransaction tr = blPurchaseDrNote.dsInvoice.Transaction.GetNewRow();
                            blPurchaseDrNote.dsInvoice.Transaction.Rows.Add(tr);
                            tr.FKSeriesID = FkSeriesID;
                            blPurchaseDrNote.blGetSetSeriesInfo(FkSeriesID);
                            tr.FKPartyID = FkVendorID;
                            blPurchaseDrNote.blSetPartyDtl(blPurchaseDrNote.dsParty, FkVendorID, tr.FKLocationID);
                            tr.Cash = false;
                            tr.Credit = true;
                            tr.EntryDate = EntryDate;
                            // The reference is the entry date joined with the current time of day,
                            // formatted as ddMMyyyyHHmmss, plus the counter sr. Because sr goes up
                            // for each note, notes made in the same second get different
                            // references.
                            tr.RefNo = (EntryDate.Date + DateTime.Now.TimeOfDay).ToString("ddMMyyyyHHmmss") + sr.ToString();
                            tr.RefDate = EntryDate;
                            tr.FKUserID = objSystemDef.UserID;

                            // The rate comes only from a group's first row. Later rows in the
                            // group add to the amounts but leave the rate unchanged.
                            TdsRate = GeneralClass.BrironexConvert.ToDecimal(dtl["TDSRate"]);
                            TdsOn = 0;
                            Tds = 0;
                            PurInvDtl = "";
                            Remarks = "";

                            sr += 1;
                        }
                        // Each invoice adds "series,id,tdsamount;" to the string. SaveData trims
                        // the trailing semicolon before sending it.
                        PurInvDtl = PurInvDtl + dtl["FKSeriesID"].ToString() + "," + dtl["PKID"].ToString() + "," + dtl["TDSAmt"].ToString() + ";";
                        Remarks = Remarks + dtl["EntryNo"].ToString() + " Dt." + GeneralClass.BrironexConvert.ToDateTime(dtl["EntryDate"]).ToString("dd/MM/yyyy") + ",";
                        TdsOn = TdsOn + GeneralClass.BrironexConvert.ToDecimal(dtl["TDSOn"]);
                        Tds = Tds + GeneralClass.BrironexConvert.ToDecimal(dtl["TDSAmt"]);
                    }
                    // The last group is saved here, since no later row arrives to trigger its save
                    // in the loop.
                    if (blPurchaseDrNote.dsInvoice.Transaction.Count > 0)
                    {
                        ErrorMessage = SaveData(ErrorMessage, TdsOn, TdsRate, Tds, blPurchaseDrNote, PurInvDtl, FkSeriesID, Remarks, LinkDrNote);
                    }
                }
                else
                {
                    ErrorMessage = "Set Billing Head for TDS (Debit Note) in TDS Registration";
                }
            }
            else
            {
                ErrorMessage = "PassInCorr";
            }
            return ErrorMessage;
        }
        /// <summary>
        /// Completes and saves the debit note held by blPurchaseDrNote for one group. Any messages
        /// are appended to ErrorMessage, which is then returned.
        /// </summary>
        private string SaveData(string ErrorMessage, decimal TDSOn, decimal TDSRate, decimal TDS, Purchase.blPurchaseDebitNote blPurchaseDrNote, string PurInvDtl, long FKSeriesID, string Remarks, bool LinkDrNote)
        {
            drBillingHead BH1 = blPurchaseDrNote.dsInvoice.BillingHeadDtl.GetNewRow();

            // The row is filled from the configured TDS billing head, and its amounts are then
            // overwritten with the group's total TDS.
            blPurchaseDrNote.blGetSetBillingHead(BH1, objSystemDef.BHTDSDrNote);
            BH1.Amount = TDS;
            BH1.TotalAftDisc = BH1.FinalAmt = TDS;
            BH1.GrossAmt = TDS;
            // The rate is rounded to three decimals with midpoint away from zero. The base amount
            // is rounded using AmountRoundOfFactor.
            BH1.Remarks = Math.Round(TDSRate, 3, MidpointRounding.AwayFromZero).ToString() + "% of " + GeneralClass.BrironexConvert.Round(TDSOn, objSystemDef.AmountRoundOfFactor).ToString();
            blPurchaseDrNote.dsInvoice.BillingHeadDtl.AddRow(BH1);
            blPurchaseDrNote.dsInvoice.Transaction[0].Remarks = "TDS " + GeneralClass.BrironexConvert.Round(TDS, objSystemDef.AmountRoundOfFactor).ToString() + " (" + Math.Round(TDSRate, 3, MidpointRounding.AwayFromZero).ToString() + "% of " + GeneralClass.BrironexConvert.Round(TDSOn, objSystemDef.AmountRoundOfFactor).ToString() + ") Collected against  Purchase Invoice " + Remarks;
            // Validation writes its problems to dsMessages. The note is saved and linked only when
            // that table stays empty.
            blPurchaseDrNote.blValidData();
            if (blPurchaseDrNote.dsMessages.Messages.Count == 0)
            {
                // blSaveData returns the new note's ID, and ErrorMessage is passed by reference so
                // the save can add to it.
                decimal PkDrNoteID = (decimal)blPurchaseDrNote.blSaveData(true, ref ErrorMessage);
                string[] Param = { "PurInvDtl", "FKDrNoteID", "FKDrNoteSrID", "LinkDrNote" };
                object[] ParamValue = { PurInvDtl.TrimEnd(';'), PkDrNoteID, FKSeriesID, LinkDrNote };
                // Links each listed invoice to the saved note and its series, passing along the
                // LinkDrNote choice.
                SystemClass.GlobalConnection.ExecuteSP("uspPurInvDrNoteLnkAddUpd", Param, ParamValue, ConnectionString);
            }
            else
            {
                foreach (DataRow dr in blPurchaseDrNote.dsMessages.Messages.Rows)
                {
                    // Each validation message goes on its own line, after any text already
                    // collected.
                    ErrorMessage = ErrorMessage + dr["Message"]?.ToString() + "\r\n";
                }
            }
            return ErrorMessage;
        }
    }
}
