/*
 * Builds a balance sheet dataset from the inherited account report query. When the two sides'
 * totals differ in magnitude, it appends a balancing row to the smaller side so both add up. The
 * SetColumnList overloads and SetParamList each call the base version first, then add this
 * report's grid columns or inputs in a fixed tab order. The report flag chooses between a from-to
 * date range ("F") and a single as-on date, and "LY" adds last-year comparison columns.
 */
using System;
using System.Collections.Generic;

using System.Data;

using GeneralClass;
using SystemClass;



namespace BL.Reports
{
    class blBalanceSheet : BL.Account.blAccReports
    {
        public blBalanceSheet()
        {

        }
        public blBalanceSheet(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #region Methods

        /// <summary>
        /// Returns the dataset from blAccBalanceSheet with at most one extra row. The first table
        /// is totalled as liabilities and the second as assets, so the query must return them in
        /// that order. Both tables must also have every column written below.
        /// </summary>
        public DataSet blViewData(object FromDate, DateTime AsOnDate, DateTime FYSDate, bool BetweenDate, long FKLocationID, bool LastYearComp, bool IsConsolidated)
        {
            DataSet ds = blAccBalanceSheet(FromDate, AsOnDate, FYSDate, BetweenDate, FKLocationID, LastYearComp, IsConsolidated);

            // Compute over an empty table gives DBNull, which BrironexConvert.ToDecimal is relied on
            // to turn into a number.
            decimal LiabilitiesAmt = BrironexConvert.ToDecimal(ds.Tables[0].Compute("Sum(GrpAccBalance)", ""));

            decimal AssetsAmt = BrironexConvert.ToDecimal(ds.Tables[1].Compute("Sum(GrpAccBalance)", ""));


            // Totals equal in magnitude count as balanced even with opposite signs, so -800 and
            // 800 add no row.
            if (Math.Abs(LiabilitiesAmt) != Math.Abs(AssetsAmt))
            {


                // Example: liabilities 1000 and assets 800 add a 200 Dr row to the assets table.
                // Liabilities 800 and assets 1000 take the else branch and add a 200 Cr row to the
                // liabilities table.
                if (LiabilitiesAmt > AssetsAmt)
                {


                    // NewRow gives a row with the table's schema, but the row is only part of the
                    // result once Rows.Add runs. Any column name written that the table lacks
                    // makes the indexer throw.
                    DataRow dr = ds.Tables[1].NewRow();
                    dr["GroupLevel"] = 0;
                    dr["AccountGroup"] = "Difference in Last Year Balances";
                    dr["AccGrpBalance"] = Math.Abs(LiabilitiesAmt - Math.Abs(AssetsAmt));
                    dr["GrpAccFlag"] = "Grp0";

                    dr["GroupLevel"] = 0;
                    dr["AccountGroup"] = "Difference in Last Year Balances";
                    dr["AccGrpBalance"] = Math.Abs(LiabilitiesAmt - Math.Abs(AssetsAmt));
                    dr["GrpAccFlag"] = "Grp0";
                    dr["GrpAccName"] = "Difference in Last Year Balances";
                    dr["GrpAccBalance"] = Math.Abs(LiabilitiesAmt - Math.Abs(AssetsAmt));
                    dr["GrpAccBalType"] = "Dr";
                    ds.Tables[1].Rows.Add(dr);

                    AssetsAmt = AssetsAmt + Math.Abs(LiabilitiesAmt - Math.Abs(AssetsAmt));
                }
                else
                {
                    DataRow dr = ds.Tables[0].NewRow();
                    dr["GroupLevel"] = 0;
                    dr["AccountGroup"] = "Difference in Last Year Balances";
                    dr["AccGrpBalance"] = Math.Abs(LiabilitiesAmt - Math.Abs(AssetsAmt));
                    dr["GrpAccFlag"] = "Grp0";
                    dr["GrpAccName"] = "Difference in Last Year Balances";
                    dr["GrpAccBalance"] = Math.Abs(LiabilitiesAmt - Math.Abs(AssetsAmt));
                    dr["GrpAccBalType"] = "Cr";
                    ds.Tables[0].Rows.Add(dr);

                    LiabilitiesAmt = LiabilitiesAmt + Math.Abs(LiabilitiesAmt - Math.Abs(AssetsAmt));



                }
            }


            return ds;
        }

        #endregion
        #region - DataGridView Preparation -

        /// <summary>
        /// Set Column List for this Class
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            // One counter is shared by every column added below. With flag "LY" the two last-year
            // columns take tab indices 1 and 2, so Particular moves from 1 to 3.
            int Tabindex = 1;
            base.SetColumnList(ReportFlag);
            if (ReportFlag == "LY")
            {
                AddAmountColumn("LastGrpAccBalance", "Amount", 20, true, true, Tabindex++, true, true, 'y', false);
                AddAmountColumn("LastGrpAccDtlBal", "", 15, true, true, Tabindex++, false);
            }

            AddStringColumn("GrpAccName", "Particular", 100, true, true, Tabindex++, 'x');
            AddStringColumn("Alias", "Alias", 20, false, false, Tabindex++, 'x');
            AddAmountColumn("GrpAccDtlBal", "", 15, true, true, Tabindex++);
            AddAmountColumn("GrpAccBalance", "Amount", 20, true, true, Tabindex++, true, true, 'y', false);
            AddStringColumn("GrpAccFlag", "A/c Flag", 0, false, false, Tabindex++, DBNull.Value, true);
            AddIDColumn("PKAccGrpID", "PKAccGrpID", 0, false, false, Tabindex++, true);
            AddIDColumn("GrpAccID", "GrpAccID", 0, false, false, Tabindex++, true);
            AddIDColumn("PKBranchID", "PKBranchID", 0, false, false, Tabindex++, true);


        }
        /// <summary>
        /// Runs the two-argument base version first, then this class's one-argument override, which
        /// itself calls the one-argument base version before adding columns.
        /// </summary>
        public override void SetColumnList(string ReportFlag, string TabName)
        {
            base.SetColumnList(ReportFlag, TabName);
            SetColumnList(ReportFlag);

        }
        /// <summary>
        /// Set Param List for this class
        /// </summary>
        /// 
        public override void SetParamList(string ReportFlag)
        {
            int TabIndex = 1;

            base.SetParamList(ReportFlag);

            // For "F" the tab index is bumped twice, giving DateRange 1, Location 3, LastYearComp
            // 4 and ClosingStock 5. Otherwise the order is AsOnDate 1, Location 2, LastYearComp 3
            // and ClosingStock 4.
            if (ReportFlag == "F") //From...To
            {
                // ParamCount is set per branch: 6 with the date range, 5 with the single as-on
                // date.
                ParamCount = 6;
                AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, TabIndex++, "Date Range", 100, 100, true, null);
                TabIndex = TabIndex + 1;
            }
            else
            {
                ParamCount = 5;
                AddParam("AsOnDate", "DateTimePicker", typeof(DateTime), "rtabHome", "rgbHome", 1, TabIndex++, "As On Date", 100, 100, true, null);
            }

            AddParam("Location", "cboLocation", typeof(char), "rtabHome", "rgbQuery", 2, TabIndex++, "Location", 70, 150, true, null);
            AddParam("LastYearComp", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, TabIndex++, "Last Year Comparison", 160, 20, true, false);

            AddParam("ClosingStock", "Button", typeof(string), "rtabHome", "rgb2", 4, TabIndex++, "Closing Stock", 120, 20, true, null);


        }
        #endregion

    }
}
