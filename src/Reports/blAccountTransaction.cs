/*
 * Builds the account transaction report. blViewData sends date, account, voucher number, amount,
 * series and narration filters through the inherited blGetReportData to the procedure named in
 * GetDataSP. When OrderBy is 'A' it also appends a running balance to every returned row.
 * SetColumnList places the column chosen by ReportFlag first and, for flag "A", appends the
 * Balance Type and Balance columns that the running-balance step fills. SetParamList declares the
 * filter controls and sets ParamCount to 15, the number of arguments blViewData takes.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    class blAccountTransaction : blReports
    {
        public blAccountTransaction()
        {
            GetDataSP = "uspGetAccQryDtl";
        }
        public blAccountTransaction(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetAccQryDtl";
        }

        public DataSet blViewData(object FrmDate, object ToDate, long AccID, char OrderBy, long FKLocationID, long FrmVoucherNo, decimal FrmDebitAmt, decimal FrmCreditAmt, long ToVoucherNo, decimal ToDebitAmt, decimal ToCreditAmt, DataTable VoucherTID, string Narration, string NarFilter, string VoucherSeries)
        {
            DataSet ds = new DataSet();

            // Pairing is positional, so the value sent under the name FKSeriesID is the VoucherTID
            // table. Keep the 15 names and 15 values in step when editing either array.
            string[] ParamName = { "FrmDate", "ToDate", "AccID", "OrderBy", "FKLocationID", "FrmVoucherNo", "FrmDebitAmt", "FrmCreditAmt", "ToVoucherNo", "ToDebitAmt", "ToCreditAmt", "FKSeriesID", "Narration", "NarFilter", "VoucherSeries" };
            object[] ParamValue = { FrmDate, ToDate, AccID, OrderBy, FKLocationID, FrmVoucherNo, FrmDebitAmt, FrmCreditAmt, ToVoucherNo, ToDebitAmt, ToCreditAmt, VoucherTID, Narration, "Like", VoucherSeries };
            ds = blGetReportData(ParamName, ParamValue);
            // & binds tighter than &&, so this reads (OrderBy is 'A' and a table exists) && rows
            // exist. Tables[0] is therefore only read after Tables.Count has been checked.
            if (OrderBy == 'A' & ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                ds.Tables[0].Columns.Add("Balance", typeof(decimal));
                ds.Tables[0].Columns.Add("BalanceType", typeof(string));
                decimal Bal = 0;
                long AccId = 0;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // The total restarts whenever FKAccountID differs from the previous row's.
                    // Balances are therefore per account only if each account's rows arrive
                    // together; an account that reappears later starts again from zero.
                    if (BrironexConvert.ToInt64(dr["FKAccountID"]) != AccId)
                    {
                        Bal = 0;
                        AccId = BrironexConvert.ToInt64(dr["FKAccountID"]);
                    }
                    // Credits add and debits subtract. With Dr 100 then Cr 30 on one account, Bal
                    // goes to -100 and then -70.
                    Bal = Bal + (-1 * BrironexConvert.ToDecimal(dr["Amount Dr"])) + BrironexConvert.ToDecimal(dr["Amount Cr"]);
                    // A negative total is shown as its absolute value marked Dr; anything else,
                    // zero included, is marked Cr. Continuing the example, the two rows show 100
                    // Dr and 70 Dr.
                    if (Bal < 0)
                    {
                        // DataTable column lookup by name falls back to a case-insensitive match,
                        // so "Balancetype" writes the BalanceType column added above.
                        dr["Balancetype"] = "Dr";
                        dr["Balance"] = -1 * Bal;
                    }
                    else
                    {
                        dr["BalanceType"] = "Cr";
                        dr["Balance"] = Bal;
                    }
                }
            }
            return ds;
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int i = 0;
            // Exactly one of these four flags moves its column to the front, and the matching !=
            // checks below skip that column later, so Account, Entry Date, AccountGroup and
            // Datetime are each added once. With flag "D", Entry Date takes position 0 and Voucher
            // Type 1; with a flag outside A, D, G and M, Voucher Type is 0.
            if (ReportFlag == "A")
            {
                AddStringColumn("Account", "Account", 30, true, true, i++, DBNull.Value);//R
            }
            if (ReportFlag == "D")
            {
                AddDateColumn("Entry Date", "Date", 18, true, true, i++, DBNull.Value);
            }
            if (ReportFlag == "G")
            {
                AddStringColumn("AccountGroup", "AccountGroup", 30, true, true, i++, DBNull.Value);//R
            }
            if (ReportFlag == "M")
            {
                AddStringColumn("Datetime", "Datetime", 30, true, true, i++, DBNull.Value);//R
            }
            AddStringColumn("Voucher Type", "Voucher Type", 30, true, true, i++, DBNull.Value);//0
            AddStringColumn("Entry No", "Entry No", 30, false, false, i++, 'x');//0

            AddIDColumn("FKVoucherID", "FKVoucherID", 10, false, false, i++, true);//1
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, true);//2
            AddStringColumn("TranAlias", "TranAlias", 15, true, true, i++, DBNull.Value);//3          
            if (ReportFlag != "A")
            {
                AddStringColumn("Account", "Account", 30, false, false, i++, DBNull.Value);//R
            }
            if (ReportFlag != "D")
            {
                AddDateColumn("Entry Date", "Date", 18, true, true, i++, DBNull.Value);//R
            }
            AddIDColumn("FKAccountID", "FKAccountID", 10, false, false, i++);//4
            AddStringColumn("Narration", "Narration", 30, true, true, i++, DBNull.Value);//6
            AddAmountColumn("Amount Cr", "Amount Cr", 18, true, true, i++, true, true, 'y');//7
            AddAmountColumn("Amount Dr", "Amount Dr", 18, true, true, i++, true, true, 'y');//8
            AddAmountColumn("CrOpBal", "CrOpBal", 18, false, false, i++, false, false, 'y');//9
            AddAmountColumn("DrOpBal", "DrOpBal", 18, false, false, i++, false, false, 'y');//10
            AddAmountColumn("CrCurrBal", "CrCurrBal", 18, false, false, i++, false, false, 'y');//11
            AddAmountColumn("DrCurrBal", "DrCurrBal", 18, false, false, i++, false, false, 'y');//12
            AddIDColumn("FKAccGrpID", "FKAccGrpID", 10, false, false, i++);//13            
            if (ReportFlag != "G")
            {
                AddStringColumn("AccountGroup", "AccountGroup", 30, false, false, i++, DBNull.Value);//R
            }
            if (ReportFlag != "M")
            {
                AddStringColumn("Datetime", "Datetime", 30, false, false, i++, DBNull.Value);//R
            }
            // Only flag "A" gets these two columns, matching the 'A' test in blViewData that fills
            // them. The field is named Balancetype and captioned Balance Type.
            if (ReportFlag == "A")
            {
                AddStringColumn("Balancetype", "Balance Type", 12, true, true, i++, DBNull.Value);//R
                AddAmountColumn("Balance", "Balance", 12, true, true, i++, true, true, 'y');
            }
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // Twelve controls are declared with sequence numbers 1 to 12, and DateRange has an
            // empty group name. GroupOn is the only entry with a non-null twelfth argument, "V".
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, null, 0);
            AddParam("Account", "cboAccount", typeof(long), "rtabHome", "rgb1", 2, 2, "Account", 70, 100, true, null, 0);
            AddParam("GroupOn", "cboReportTypeAcc", typeof(char), "rtabHome", "rgb1", 3, 3, "GroupOn", 70, 100, true, "V", 0);
            AddParam("Location", "cboLocation", typeof(long), "rtabHome", "rgb1", 4, 4, "Location", 70, 100, true, null, 0);
            AddParam("VoucherFrNo", "IntTextBox", typeof(long), "rtabHome", "rgb2", 5, 5, "Voucher No.", 70, 50, true, null, 0);
            AddParam("DebtAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 6, 6, "Debt Amt", 70, 50, true, null, 0);
            AddParam("CreditAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 7, 7, "Credit Amt", 70, 50, true, null, 0);
            AddParam("VoucherToNo", "IntTextBox", typeof(long), "rtabHome", "rgb3", 8, 8, "Voucher No.", 70, 50, true, null, 0);
            AddParam("DebtAmt2", "AmountBox", typeof(decimal), "rtabHome", "rgb3", 9, 9, "Debt Amt", 70, 50, true, null, 0);
            AddParam("CreditAmt2", "AmountBox", typeof(decimal), "rtabHome", "rgb3", 10, 10, "Credit Amt", 70, 50, true, null, 0);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb4", 11, 11, "Series", 100, 100, true, null, 0);
            AddParam("Narration", "TextBox", typeof(string), "rtabHome", "rgb4", 12, 12, "", 0, 100, true, null, 0);

            ParamCount = 15;
        }
    }
}
