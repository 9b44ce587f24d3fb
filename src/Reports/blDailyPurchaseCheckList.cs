/*
 * Builds a daily purchase check-list report from stored procedures and describes the grid columns
 * and filter controls the report screen uses. blViewData picks the day-wise or regular invoice and
 * return procedures from the DayWise flag, blanks EntryDate on selected summary rows, and adds the
 * cancel, payment and series-total tables to one DataSet in a fixed order. SetColumnList decodes a
 * flag string, then lays out the columns for one tab with a running index, so column position
 * follows call order. SetParamList calls the base setup first and then registers each filter
 * control with its default value.
 */
using System;
using System.Data;
using GeneralClass;
using ErrorClass;

namespace BL.Reports
{
    /// <summary>
    /// Report logic for the purchase check list, built on blReports and its column and parameter
    /// helpers.
    /// </summary>
    class blDailyPurchaseCheckList : blReports
    {
        /// <summary>
        /// Parameterless constructor; connection details are not set here, so blViewData needs the
        /// other constructor or the base defaults to reach the database.
        /// </summary>
        public blDailyPurchaseCheckList()
        {

        }
        /// <summary>
        /// Hands the connection string and system objects to blReports, which keeps them;
        /// blViewData reads ConnectionString from there for every procedure call.
        /// </summary>
        public blDailyPurchaseCheckList(String ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        /// <summary>
        /// Returns invoice detail as table 0, then ReturnDetail, CancelDetail, PaymentDetail and
        /// SeriesTotal, added in that order. Of the flags, only DayWise and RcptAccWise reach a
        /// procedure or choose one.
        /// </summary>
        public DataSet blViewData(
               DateTime FromDate, DateTime ToDate,
               String FromTime, String ToTime,
               Int64 SIStartNo, Int64 SIEndNo,
               Int64 SRStartNo, Int64 SREndNo,
               DataTable SeriesFilter, Char RtnPymtMode, Char PymtMode,
               DataTable FilterUser,
               Boolean SeriesWise, Boolean DayWise, Boolean RcptWise, Boolean RcptAccWise)
        {

            // Replaced by the DataSet that GetDataSet returns in whichever branch runs, so this
            // empty set never reaches the caller.
            DataSet ds = new DataSet();

            // The two branches pass identical parameter names and values and differ only in the
            // procedure they call. A new invoice parameter has to be added to both arrays in both
            // branches.
            if (!DayWise)
            {
                // Names and values pair up by position, so both arrays must keep the same order
                // and length. Invoice number bounds (SIStartNo/SIEndNo) and return number bounds
                // (SRStartNo/SREndNo) are both sent.
                String[] ParameterName = { "FromDate", "ToDate", "FromTime", "ToTime", "SIStartNo", "SIEndNo", "SRStartNo", "SREndNo", "SeriesFilter", "PymtMode", "UserFilter" };
                // PymtMode goes to the invoice procedure. RtnPymtMode is kept for the regular
                // return query below.
                Object[] ParameterValue = { FromDate, ToDate, FromTime, ToTime, SIStartNo, SIEndNo, SRStartNo, SREndNo, SeriesFilter, PymtMode, FilterUser };

                // The invoice result set becomes ds.Tables[0], and every later table is appended
                // after it.
                ds = SystemClass.GlobalConnection.GetDataSet("uspGetPurchaseCheckListInvoiceDetail", ParameterName, ParameterValue, ConnectionString);
            }
            else
            {
                String[] ParameterName = { "FromDate", "ToDate", "FromTime", "ToTime", "SIStartNo", "SIEndNo", "SRStartNo", "SREndNo", "SeriesFilter", "PymtMode", "UserFilter" };
                Object[] ParameterValue = { FromDate, ToDate, FromTime, ToTime, SIStartNo, SIEndNo, SRStartNo, SREndNo, SeriesFilter, PymtMode, FilterUser };

                // Day-wise variant of the invoice query; the same filters are sent under the same
                // names.
                ds = SystemClass.GlobalConnection.GetDataSet("uspGetPurchaseCheckListInvoiceDetailDayWise", ParameterName, ParameterValue, ConnectionString);

            }

            // Runs before any other table is added, so index 0 is still the invoice result. Each
            // row must have SeqID and EntryDate columns, and EntryDate must accept DBNull or the
            // assignment throws.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Blanks EntryDate for SeqID 1 to 3 and 5 to 9. SeqID 4 is left alone here, and
                // any other value such as 0 or 10 always keeps its date. For example, a SeqID 7
                // row loses its date in both modes, while a SeqID 4 row keeps it.
                if (BrironexConvert.ToInt64(dr["SeqID"]) == 1 || BrironexConvert.ToInt64(dr["SeqID"]) == 2 || BrironexConvert.ToInt64(dr["SeqID"]) == 3 || BrironexConvert.ToInt64(dr["SeqID"]) == 5 || BrironexConvert.ToInt64(dr["SeqID"]) == 6 || BrironexConvert.ToInt64(dr["SeqID"]) == 7 || BrironexConvert.ToInt64(dr["SeqID"]) == 8 || BrironexConvert.ToInt64(dr["SeqID"]) == 9)
                {
                    dr["EntryDate"] = DBNull.Value;
                }
                // Completes the day-wise rule: there SeqID 4 is blanked too, so a day-wise run
                // clears SeqID 1 to 9, while a regular run keeps SeqID 4 dates.
                if (DayWise && BrironexConvert.ToInt64(dr["SeqID"]) == 4)
                {
                    dr["EntryDate"] = DBNull.Value;
                }
            }

            // The return query also splits on DayWise, but here the two parameter lists differ:
            // only the regular query sends a payment mode.
            if (!DayWise)
            {
                // Invoice number bounds are not sent to either return procedure; only the
                // SRStartNo/SREndNo range applies.
                String[] ParameterName = { "FromDate", "ToDate", "FromTime", "ToTime", "SRStartNo", "SREndNo", "SeriesFilter", "PymtMode", "UserFilter" };
                // RtnPymtMode is sent under the name PymtMode, so the return query filters on the
                // return payment mode, not the invoice one.
                Object[] ParameterValue = { FromDate, ToDate, FromTime, ToTime, SRStartNo, SREndNo, SeriesFilter, RtnPymtMode, FilterUser };

                DataTable dtm = SystemClass.GlobalConnection.GetDataTable("uspGetPurchaseCheckListReturnDetail", ParameterName, ParameterValue, ConnectionString);
                // The table is named before it is added. A DataSet rejects two tables with the
                // same name in the same namespace, so each appended table gets its own distinct
                // name.
                dtm.TableName = "ReturnDetail";
                ds.Tables.Add(dtm);
            }
            else
            {
                // The day-wise return query takes no payment mode at all, so RtnPymtMode has no
                // effect when DayWise is true.
                String[] ParameterName = { "FromDate", "ToDate", "FromTime", "ToTime", "SRStartNo", "SREndNo", "SeriesFilter", "UserFilter" };
                Object[] ParameterValue = { FromDate, ToDate, FromTime, ToTime, SRStartNo, SREndNo, SeriesFilter, FilterUser };

                DataTable dtm = SystemClass.GlobalConnection.GetDataTable("uspGetPurchaseCheckListReturnDetailDayWise", ParameterName, ParameterValue, ConnectionString);
                dtm.TableName = "ReturnDetail";
                ds.Tables.Add(dtm);
            }

            // Index 1 is the ReturnDetail table only when the invoice procedure returned a single
            // table. Each extra invoice result set would push ReturnDetail to a higher index, and
            // this loop would then clear dates in a different table.
            foreach (DataRow dr in ds.Tables[1].Rows)
            {
                // Return rows keep their EntryDate unless SeqID is 1, 2 or 3, in both DayWise
                // modes. For example, a return row with SeqID 4 keeps its date even in a day-wise
                // run.
                if (BrironexConvert.ToInt64(dr["SeqID"]) == 1 || BrironexConvert.ToInt64(dr["SeqID"]) == 2 || BrironexConvert.ToInt64(dr["SeqID"]) == 3)
                {
                    dr["EntryDate"] = DBNull.Value;
                }
            }

            // Cancel detail sends both number ranges but no payment mode. The cancel query never
            // depends on DayWise.
            String[] ParameterName3 = { "FromDate", "ToDate", "FromTime", "ToTime", "SIStartNo", "SIEndNo", "SRStartNo", "SREndNo", "SeriesFilter", "UserFilter" };
            Object[] ParameterValue3 = { FromDate, ToDate, FromTime, ToTime, SIStartNo, SIEndNo, SRStartNo, SREndNo, SeriesFilter, FilterUser };

            DataTable dts = SystemClass.GlobalConnection.GetDataTable("uspGetPurchaseCheckListCancelDetail", ParameterName3, ParameterValue3, ConnectionString);
            dts.TableName = "CancelDetail";
            // Added as the third table, after ReturnDetail.
            ds.Tables.Add(dts);

            // The payment query gets no invoice or return number range, so it is bounded only by
            // date, time, series and user.
            String[] ParameterName2 = { "FromDate", "ToDate", "FromTime", "ToTime", "SeriesFilter", "RcptAcWise", "UserFilter" };
            // RcptAccWise is sent under the name RcptAcWise; the parameter name and the argument
            // are spelled differently, and the name in this array is the one the procedure
            // receives.
            Object[] ParameterValue2 = { FromDate, ToDate, FromTime, ToTime, SeriesFilter, RcptAccWise, FilterUser };


            DataTable dtr = SystemClass.GlobalConnection.GetDataTable("uspGetCheckListPaymentDetail", ParameterName2, ParameterValue2, ConnectionString);
            dtr.TableName = "PaymentDetail";
            // Added as the fourth table.
            ds.Tables.Add(dtr);

            String[] ParameterName4 = { "FromDate", "ToDate", "FromTime", "ToTime", "SIStartNo", "SIEndNo", "SRStartNo", "SREndNo", "SeriesFilter", "UserFilter" };
            // Same filters as the cancel query; the two parameter arrays are built separately but
            // hold the same names and values.
            Object[] ParameterValue4 = { FromDate, ToDate, FromTime, ToTime, SIStartNo, SIEndNo, SRStartNo, SREndNo, SeriesFilter, FilterUser };

            DataTable swt = SystemClass.GlobalConnection.GetDataTable("uspGetPurchaseCheckListSeriesWiseTotal", ParameterName4, ParameterValue4, ConnectionString);
            swt.TableName = "SeriesTotal";
            // Added last; callers that read tables by position see it at the end of the set.
            ds.Tables.Add(swt);

            return ds;
        }

        /// <summary>
        /// Builds the column list for one tab. ReportFlag must contain ":RptType:" and should
        /// contain ":All:"; TabName chooses which block of columns runs. A TabName that matches
        /// none of the blocks adds nothing beyond what the base call sets up.
        /// </summary>
        public override void SetColumnList(string ReportFlag, string TabName)
        {
            // The base overload that takes only the flag runs before this method adds its own
            // columns.
            base.SetColumnList(ReportFlag);
            // Orient is everything before ":RptType:". If the marker is missing, IndexOf returns
            // -1 and Substring(0, -1) throws ArgumentOutOfRangeException.
            String Orient = ReportFlag.Substring(0, ReportFlag.IndexOf(":RptType:"));
            // Takes exactly one character after the marker; 9 is the length of ":RptType:". For
            // "P:RptType:D:All:A" this yields "D".
            String RtnRptType = ReportFlag.Substring(ReportFlag.IndexOf(":RptType:") + 9, 1);
            // Everything after ":All:" (5 characters). For "P:RptType:D:All:A" this yields "A". If
            // ":All:" is absent, IndexOf gives -1, so the text from index 4 onward is used
            // instead.
            String RcptPymtType = ReportFlag.Substring(ReportFlag.IndexOf(":All:") + 5);

            String RcptPymt = "";
            // Folds the mode to two cases: "A" stays "A" and any other value, "D" included,
            // becomes "C". The raw RcptPymtType is still checked for "D" further down.
            if (RcptPymtType != "A")
            {
                RcptPymt = "C";
            }
            else
            {
                RcptPymt = "A";
            }

            // Incremented once per added column and never reset within the call, so each column's
            // position is its call order; inserting or removing a call shifts every later index on
            // that tab.
            Int32 ColIndex = 0;
            // False on the invoice and return tabs and true on all others. It is passed as two
            // arguments to each AddAmountColumn call, so amount columns on those two tabs get
            // different settings from the same columns elsewhere.
            Boolean xExcel = ((TabName != "tcpInvoiceDetail") && (TabName != "tcpReturnDetail"));

            // Invoice tab layout: hidden keys and vendor contact fields first, then dates and
            // numbers, amounts, payment split, discounts, user and SeqID.
            if (TabName == "tcpInvoiceDetail")
            {
                // The first four columns are added with both visibility-style flags false, unlike
                // Vendor below, which has both true.
                AddStringColumn("Transaction", "Transaction", 15, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("TranNameID", "TranNameID", 10, false, false, ColIndex++, DBNull.Value, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColIndex++, false);
                AddIDColumn("ID", "ID", 10, false, false, ColIndex++, false);

                AddStringColumn("Vendor", "Vendor", 25, true, true, ColIndex++, 'x', false);
                AddStringColumn("Alias", "Alias", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Address", "Address", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Email", "Email", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 10, false, false, ColIndex++, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 12, false, false, ColIndex++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 12, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 10, false, false, ColIndex++, 'x', false);
                AddStringColumn("Region", "Region", 10, false, false, ColIndex++, 'x', false);
                AddStringColumn("Area", "Area", 10, false, false, ColIndex++, 'x', false);
                AddStringColumn("Locality", "Locality", 10, false, false, ColIndex++, 'x', false);
                AddStringColumn("VendCarrier", "Carrier(Vendor)", 12, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Carrier", "Carrier", 12, false, false, ColIndex++, DBNull.Value, false);

                // Vendor reference date and number are shown under the captions RefDate and RefNo.
                // The field names stay VendorInvDate and VendorInvNo.
                AddDateColumn("VendorInvDate", "RefDate", 12, true, true, ColIndex++, 'x', false);
                AddDateColumn("EntryDate", "EntryDate", 18, true, true, ColIndex++, 'x', false);
                AddStringColumn("VendorInvNo", "RefNo", 10, true, true, ColIndex++, DBNull.Value, false);
                AddStringColumn("InvoiceNo", "InvoiceNo", 10, true, true, ColIndex++, DBNull.Value, false);
                AddStringColumn("Time", "Time", 10, true, true, ColIndex++, DBNull.Value, false);

                // TaxAmt is the only amount column on this tab added with both flags false; the
                // other amounts have them true.
                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("TaxAmt", "TaxAmt", 18, false, false, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("AdjAmt", "AdjAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);

                // With mode "A" the payment split gets four columns (cash, credit, cheque, card).
                // With "C" a single Amount column replaces them. For example, a flag ending
                // ":All:D" gives "C" and so one Amount column.
                if (RcptPymt == "A")
                {
                    AddAmountColumn("CashAmt", "CashAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("CreditAmt", "CreditAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("ChequeAmt", "ChequeAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                }
                else if (RcptPymt == "C")
                {
                    AddAmountColumn("Amount", "Amount", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                }

                AddAmountColumn("TradeDisc", "TradeDisc", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("SchemeDisc", "SchemeDisc", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("LotDisc", "LotDisc", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("CashDisc", "CashDisc", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("BillingHeadAmt", "BillingHeadAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);

                AddStringColumn("User", "User", 15, true, true, ColIndex++, 'x', false);
                AddStringColumn("CreatedBy", "CreatedBy", 15, false, false, ColIndex++, 'x', false);

                // SeqID is added as an Int32 column on this tab; blViewData blanks EntryDate on
                // rows according to the same field.
                AddColumn("SeqID", "SeqID", 10, true, true, DBNull.Value, typeof(Int32), ColIndex++, false, false, DBNull.Value, false);
                // A return report type of "D" appends Series and EntryNo after SeqID, so those two
                // come last in their order.
                if (RtnRptType == "D")
                {
                    AddStringColumn("Series", "Series", 10, true, true, ColIndex++, DBNull.Value, false);
                    AddColumn("EntryNo", "EntryNo", 10, true, true, DBNull.Value, typeof(Int64), ColIndex++, false, false, 'x', false);
                }
                // Tests the raw flag text, not the folded RcptPymt. Only ":All:D" adds
                // CreditCardDetail, and that case also gets the single Amount column.
                if (RcptPymtType == "D")
                {
                    AddMultiColumn("CreditCardDetail", "Credit Card Detail", 25, false, false, ColIndex++, false, false, false);
                }
            }

            // Return tab: the same leading columns as the invoice tab with some wider widths, but
            // no vendor reference date or number.
            if (TabName == "tcpReturnDetail")
            {
                AddStringColumn("Transaction", "Transaction", 20, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("TranNameID", "TranNameID", 10, false, false, ColIndex++, DBNull.Value, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColIndex++, false);
                AddIDColumn("ID", "ID", 10, false, false, ColIndex++, false);
                AddStringColumn("Vendor", "Vendor", 20, true, true, ColIndex++, 'x', false);
                AddStringColumn("Alias", "Alias", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Address", "Address", 20, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Email", "Email", 20, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 20, false, false, ColIndex++, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 12, false, false, ColIndex++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 12, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 12, false, false, ColIndex++, 'x', false);
                AddStringColumn("Region", "Region", 12, false, false, ColIndex++, 'x', false);
                AddStringColumn("Area", "Area", 12, false, false, ColIndex++, 'x', false);
                AddStringColumn("Locality", "Locality", 12, false, false, ColIndex++, 'x', false);
                AddStringColumn("VendCarrier", "Carrier(Vendor)", 15, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Carrier", "Carrier", 15, false, false, ColIndex++, DBNull.Value, false);

                // EntryDate here is added with DBNull.Value in the argument where the invoice tab
                // passes 'x'.
                AddDateColumn("EntryDate", "EntryDate", 12, true, true, ColIndex++, DBNull.Value, false);
                // The return report type picks the number column: "D" shows ReturnNo, and any
                // other value shows InvoiceNo in the same position.
                if (RtnRptType == "D")
                {
                    AddStringColumn("ReturnNo", "ReturnNo", 12, true, true, ColIndex++, DBNull.Value, false);
                }
                else
                {
                    AddStringColumn("InvoiceNo", "InvoiceNo", 12, true, true, ColIndex++, DBNull.Value, false);
                }
                AddStringColumn("Time", "Time", 12, true, true, ColIndex++, DBNull.Value, false);

                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("TaxAmt", "TaxAmt", 12, false, false, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 12, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("AdjAmt", "AdjAmt", 12, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                // Cash and credit are always present. Cheque and card amounts appear only for type
                // "D", and they use width 18 against 12 for the rest of the tab.
                AddAmountColumn("CashAmt", "CashAmt", 12, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("CreditAmt", "CreditAmt", 12, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                if (RtnRptType == "D")
                {
                    AddAmountColumn("ChequeAmt", "ChequeAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                }

                // The same condition as the line above is checked twice in a row, so both extra
                // columns appear together or not at all.
                if (RtnRptType == "D")
                    AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);

                AddAmountColumn("TradeDisc", "TradeDisc", 12, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("SchemeDisc", "SchemeDisc", 12, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("LotDisc", "LotDisc", 12, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("CashDisc", "CashDisc", 12, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("BillingHeadAmt", "BillingHeadAmt", 12, true, true, ColIndex++, xExcel, xExcel, 'y', false);

                AddStringColumn("User", "User", 15, true, true, ColIndex++, DBNull.Value, false);
                AddStringColumn("CreatedBy", "CreatedBy", 15, false, false, ColIndex++, DBNull.Value, false);

                // SeqID on this tab has width 20 against 10 on the invoice tab. Series and EntryNo
                // follow for type "D", as on the invoice tab.
                AddColumn("SeqID", "SeqID", 20, true, true, DBNull.Value, typeof(Int32), ColIndex++, false, false, DBNull.Value, false);
                if (RtnRptType == "D")
                {
                    AddStringColumn("Series", "Series", 10, true, true, ColIndex++, DBNull.Value, false);
                    AddColumn("EntryNo", "EntryNo", 10, true, true, DBNull.Value, typeof(Int64), ColIndex++, false, false, 'x', false);
                }
            }

            // Receipt tab: Orient, the text before ":RptType:", picks the layout. "P" gives amount
            // columns only; any other value adds account and vendor columns first.
            if (TabName == "tcpRcptDetail")
            {
                if (Orient == "P")
                {
                    AddAmountColumn("CashAmt", "CashAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("ChequeAmt", "ChequeAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("Rebate", "Rebate", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("Interest", "Interest", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("BillingHeadAmt", "BillingHeadAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    // BalanceAmt exists only in the "P" layout; the other layout has no balance
                    // column.
                    AddAmountColumn("BalanceAmt", "BalanceAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);

                    // CreditCardType is added with both flags false and width 50 in both layouts.
                    AddStringColumn("CreditCardType", "CreditCardType", 50, false, false, ColIndex++, DBNull.Value, false);
                }
                else
                {
                    // Account leads the non-"P" layout, followed by vendor and contact fields.
                    // Unlike the invoice tab, this layout has no plain Carrier column, only
                    // VendCarrier.
                    AddStringColumn("Account", "Account", 30, true, true, ColIndex++, DBNull.Value, false);

                    AddStringColumn("Vendor", "Vendor", 30, true, true, ColIndex++, 'x', false);
                    AddStringColumn("Alias", "Alias", 30, false, false, ColIndex++, DBNull.Value, false);
                    AddStringColumn("Address", "Address", 30, false, false, ColIndex++, DBNull.Value, false);
                    AddStringColumn("Phone", "Phone", 30, false, false, ColIndex++, DBNull.Value, false);
                    AddStringColumn("Mobile", "Mobile", 30, false, false, ColIndex++, DBNull.Value, false);
                    AddStringColumn("Fax", "Fax", 30, false, false, ColIndex++, DBNull.Value, false);
                    AddStringColumn("Email", "Email", 30, false, false, ColIndex++, DBNull.Value, false);
                    AddStringColumn("Website", "Website", 30, false, false, ColIndex++, DBNull.Value, false);
                    AddDateColumn("DOB", "DOB", 18, false, false, ColIndex++, DBNull.Value, false);
                    AddDateColumn("DOW", "DOW", 18, false, false, ColIndex++, DBNull.Value, false);
                    AddStringColumn("Station", "Station", 30, false, false, ColIndex++, 'x', false);
                    AddStringColumn("Region", "Region", 30, false, false, ColIndex++, 'x', false);
                    AddStringColumn("Area", "Area", 30, false, false, ColIndex++, 'x', false);
                    AddStringColumn("Locality", "Locality", 30, false, false, ColIndex++, 'x', false);
                    AddStringColumn("VendCarrier", "Carrier(Vendor)", 15, false, false, ColIndex++, DBNull.Value, false);

                    AddAmountColumn("CashAmt", "CashAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("ChequeAmt", "ChequeAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("Rebate", "Rebate", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("Interest", "Interest", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddAmountColumn("BillingHeadAmt", "BillingHeadAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                    AddStringColumn("CreditCardType", "CreditCardType", 50, false, false, ColIndex++, DBNull.Value, false);

                }
            }

            // Cancel tab: fixed layout that ignores both report flags. InvoiceNo comes before
            // Vendor, the reverse of the invoice tab.
            if (TabName == "tcpCancelDetail")
            {
                AddStringColumn("Transaction", "Transaction", 20, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("TranNameID", "TranNameID", 10, false, false, ColIndex++, DBNull.Value, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColIndex++, false);
                AddIDColumn("ID", "ID", 10, false, false, ColIndex++, false);

                AddStringColumn("InvoiceNo", "InvoiceNo", 10, true, true, ColIndex++, DBNull.Value, false);
                AddStringColumn("Vendor", "Vendor", 10, true, true, ColIndex++, 'x', false);
                AddStringColumn("Alias", "Alias", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Address", "Address", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Email", "Email", 10, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 10, false, false, ColIndex++, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 12, false, false, ColIndex++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 12, false, false, ColIndex++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 10, false, false, ColIndex++, 'x', false);
                AddStringColumn("Region", "Region", 10, false, false, ColIndex++, 'x', false);
                AddStringColumn("Area", "Area", 10, false, false, ColIndex++, 'x', false);
                AddStringColumn("Locality", "Locality", 10, false, false, ColIndex++, 'x', false);

                AddDateColumn("EntryDate", "EntryDate", 12, true, true, ColIndex++, DBNull.Value, false);
                AddStringColumn("Time", "Time", 12, true, true, ColIndex++, DBNull.Value, false);

                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                // TaxAmt here has both flags true, while the invoice and return tabs pass false
                // for it.
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("AdjAmt", "AdjAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("CashAmt", "CashAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("CreditAmt", "CreditAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("ChequeAmt", "ChequeAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                // SchemeDisc comes before TradeDisc on this tab, the reverse of the other tabs.
                // The cash discount column is named CashDiscAmt here, not CashDisc.
                AddAmountColumn("SchemeDisc", "SchemeDisc", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("TradeDisc", "TradeDisc", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("LotDisc", "LotDisc", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("CashDiscAmt", "CashDiscAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("BillingHeadAmt", "BillingHeadAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);

                AddStringColumn("User", "User", 30, true, true, ColIndex++, DBNull.Value, false);
                AddStringColumn("CreatedBy", "CreatedBy", 30, false, false, ColIndex++, DBNull.Value, false);
            }
            // Series total tab: the column names contain spaces and are used exactly as written.
            // Total No Of Bills is the only integer column.
            if (TabName == "tcpSeriesWiseTotal")
            {
                AddStringColumn("Series", "Series", 30, true, true, ColIndex++, DBNull.Value, false);
                AddStringColumn("TranName", "TranName", 30, true, true, ColIndex++, DBNull.Value, false);
                AddAmountColumn("Cash Purchase", "Cash Purchase", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("Credit Purchase", "Credit Purchase", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("Cheque Purchase", "Cheque Purchase", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("Credit Card Purchase", "Credit Card Purchase", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("BillingHeadAmt", "BillingHeadAmt", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                AddAmountColumn("Total Purchase", "Total Purchase", 18, true, true, ColIndex++, xExcel, xExcel, 'y', false);
                // Added through AddColumn with typeof(int) rather than AddAmountColumn, so it gets
                // none of the amount flags.
                AddColumn("Total No Of Bills", "Total No Of Bills", 20, true, true, DBNull.Value, typeof(int), ColIndex++, false, false, DBNull.Value, false);
            }
        }

        /// <summary>
        /// Registers the report's filter controls after the base parameters. Each AddParam call
        /// names the field, control kind, value type, tab, group, caption, sizes and default value.
        /// </summary>
        public override void SetParamList(String ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // The date range defaults to the current moment (DateTime.Now) each time the list is
            // built.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, DateTime.Now, 0);
            // Times are strings in dotted form: from "00.00" to "23.99". blViewData passes these
            // on as its FromTime and ToTime arguments.
            AddParam("FromTime", "TimePicker", typeof(string), "rtabHome", "rgb1", 2, 2, "From", 50, 50, true, "00.00", 0);
            AddParam("ToTime", "TimePicker", typeof(string), "rtabHome", "rgb1", 3, 3, "To", 50, 50, true, "23.99", 0);

            // Invoice numbers default to the range 1 to 1000 as Int64. These feed the
            // SIStartNo/SIEndNo arguments of blViewData.
            AddParam("InvFrom", "IntTextBox", typeof(Int64), "rtabHome", "rgb2", 4, 4, "From", 80, 50, true, 1, 0);
            AddParam("InvTo", "IntTextBox", typeof(Int64), "rtabHome", "rgb2", 5, 5, "To", 80, 50, true, 1000, 0);
            // The payment mode defaults to 'A', a Char, matching the PymtMode argument of
            // blViewData.
            AddParam("PymntMode", "cboInvoicePymnt", typeof(Char), "rtabHome", "rgb2", 6, 10, "Payment Mode", 80, 100, true, 'A', 0);

            // Return numbers share the same 1 to 1000 default but sit in their own group; they
            // feed the SRStartNo/SREndNo range.
            AddParam("RtnFrom", "IntTextBox", typeof(Int64), "rtabHome", "rgb5", 11, 6, "From", 30, 50, true, 1, 0);
            AddParam("RtnTo", "IntTextBox", typeof(Int64), "rtabHome", "rgb5", 12, 7, "To", 30, 50, true, 1000, 0);

            // All four checkboxes default to true, so by default blViewData runs the day-wise
            // queries and sends RcptAccWise as true.
            AddParam("SeriesWise", "checkbox", typeof(Boolean), "rtabHome", "rgb3", 7, 12, "Series Wise", 85, 10, true, true, 0);
            AddParam("DayWise", "checkbox", typeof(Boolean), "rtabHome", "rgb3", 8, 13, "Day Wise", 85, 10, true, true, 0);
            AddParam("ReceiptDtl", "checkbox", typeof(Boolean), "rtabHome", "rgb3", 9, 14, "Payment Detail", 85, 10, true, true, 0);
            AddParam("AccountWise", "checkbox", typeof(Boolean), "rtabHome", "rgb3", 10, 15, "Account Wise", 85, 10, true, true, 0);

            // Series and user filters default to null and are typed as string here, while
            // blViewData takes these filters as DataTables.
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb6", 13, 8, "Series", 75, 75, true, null, 0);
            AddParam("User", "btnUserFilter", typeof(string), "rtabHome", "rgb6", 14, 11, "User", 75, 75, true, null, 0);

            // Set after every AddParam call, so the value stands as written here rather than as a
            // count kept by AddParam.
            ParamCount = 16;
        }

    }
}
