/*
 * Builds the account party detail report. blViewData loads rows for one account and the current
 * user, then turns signed opening and current balances into positive amounts, with the sign shown
 * in added Cr/Dr columns. SetColumnList and SetParamList add the ten report columns and a single
 * account selector to the base report setup.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using static SystemClass.Common;
using GeneralClass;


namespace BL.Account
{
    class blAccPartyDtl : BL.Reports.blReports
    {
        public blAccPartyDtl()
        {
            GetDataSP = "uspAccPartyDtl";
        }
        public blAccPartyDtl(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspAccPartyDtl";
        }

        public DataSet blViewData(long AccountID)
        {
            DataSet dsTradePartyDetail = new DataSet();
            string[] strParam = { "AccountID", "FKUserID" };
            object[] objParam = { AccountID, objSystemDef.UserID };
            // Calls the procedure by name directly rather than through GetDataSP, though both hold
            // the same value.
            dsTradePartyDetail = GlobalConnection.GetDataSet("uspAccPartyDtl", strParam, objParam, ConnectionString);

            // Only the first table is reshaped. A null result or one with no tables is returned
            // unchanged.
            if (dsTradePartyDetail != null && dsTradePartyDetail.Tables.Count > 0)
            {
                // The label columns must exist before the loop, because every row writes to them.
                dsTradePartyDetail.Tables[0].Columns.Add("Balancetype", typeof(string));
                dsTradePartyDetail.Tables[0].Columns.Add("OpBaltype", typeof(string));

                foreach (DataRow row in dsTradePartyDetail.Tables[0].Rows)
                {
                    decimal decCurrBal = BrironexConvert.ToDecimal(row["CurrBal"]);
                    // Zero or positive counts as Cr and negative as Dr. For example, CurrBal -250
                    // becomes Balancetype "Dr" with CurrBal 250, and 0 stays 0 marked "Cr".
                    row["Balancetype"] = decCurrBal >= 0 ? "Cr" : "Dr";
                    // The absolute value is written back after the sign is read, so the label
                    // alone now carries the direction.
                    row["CurrBal"] = System.Math.Abs(decCurrBal);

                    decimal decOpBal = BrironexConvert.ToDecimal(row["OpBal"]);
                    row["OpBaltype"] = decOpBal >= 0 ? "Cr" : "Dr";
                    row["OpBal"] = System.Math.Abs(decOpBal);
                }
            }
            return dsTradePartyDetail;
        }

        public override void SetColumnList(string ReportFlag)
        {
            int ColSequence = 0;

            base.SetColumnList(ReportFlag);
            // The post-increment numbers the columns from 0, SNO, up to 9, Balancetype. Moving a
            // line changes the order of every column after it.
            AddStringColumn("SNO", "SNO", 0, false, false, ColSequence++, 'x');
            AddStringColumn("Account", "Account", 25, true, true, ColSequence++, 'x');
            AddStringColumn("Type", "Type", 12, true, true, ColSequence++, DBNull.Value);
            AddStringColumn("Party", "Party", 25, true, true, ColSequence++, 'x');
            AddAmountColumn("OpBal", "Opening Balance", 18, true, true, ColSequence++, false, false, 'Y');
            // The blank-headed type column sits right after its amount, so the Cr/Dr label appears
            // next to the opening balance.
            AddAmountColumn("OpBaltype", "", 8, true, true, ColSequence++, false, false, 'Y');
            AddAmountColumn("Debit", "Debit", 18, true, true, ColSequence++, false, false, 'Y');
            AddAmountColumn("Credit", "Credit", 18, true, true, ColSequence++, false, false, 'Y');
            AddAmountColumn("CurrBal", "Balance", 18, true, true, ColSequence++, false, false, 'Y');
            AddAmountColumn("Balancetype", "", 8, true, true, ColSequence++, false, false, 'Y');
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("Account", "cboAccount", typeof(Int64), ReportFlag, "rgb1", 1, 0, "Account", 70, 180, true);
            // Set to 1 to match the single AddParam call above.
            ParamCount = 1;
        }
    }
}
