/*
 * Loads bill-wise outstanding data for accounts as on a date through the stored procedure set in
 * both constructors, and builds the matching grid columns and filter inputs. blViewData packs
 * thirteen arguments plus the current user ID into named parameters. SetColumnList shapes the grid
 * by report flag. "L" adds hidden IDs and invoice-level columns, "L" and "S" show the account
 * name, and "M", "L" and "D" order the due-date and amount columns differently. SetParamList
 * places nine inputs on the tab named by the flag itself.
 */
using System;
using System.Collections.Generic;

using System.Data;


using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    class blBillWiseAccPosition : blReports
    {
        public blBillWiseAccPosition()
        {
            // Set in both constructors so the procedure name is present whichever constructor is
            // used.
            GetDataSP = "uspBillWiseAccPosition";
        }
        public blBillWiseAccPosition(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)

        {
            GetDataSP = "uspBillWiseAccPosition";
        }

        public DataSet blViewData(DateTime ToDate, DataTable AccFilter, string RptType, string ColName, string OrderColumn, bool IncCrNote, bool IsAsOn, long LocationID,bool ShowCrNote,int OverDueByNDays ,bool AutoAdjust,long FKAccID,bool IsConsolidated)
         {

             // Fourteen names are matched by position against fourteen values. FKUserID is taken
             // from objSystemDef rather than the caller and sits between FKAccID and
             // IsConsolidated, so a new parameter must go in both arrays at the same index.
             string[] ParamName = new string[] { "ToDate", "AccFilter", "RptType" ,"ColumnString","OrderString","IncCrNote","IsAsOn","LocationID","ShowCrNote","OverDueByNDays","AutoAdjust","FKAccID","FKUserID","IsConsolidated" };
             object[] ParamValue = new object[] { ToDate, AccFilter, RptType, ColName, OrderColumn, IncCrNote, IsAsOn, LocationID,ShowCrNote,OverDueByNDays,AutoAdjust,FKAccID,objSystemDef.UserID,IsConsolidated };
             return blGetReportData(ParamName, ParamValue);
         }

      
        #region - DataGridView Preparation -
        /// <summary>
        /// Set Column List for this Class
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {

            base.SetColumnList(ReportFlag);


      
            // Tab indices follow add order, so they depend on the flag. For "L" the hidden IDs
            // take 0 to 2, Account 3, DueAmt 15 and DueDate 16. For "S", Account takes 0 and
            // DueAmt 12.
            int TabIndex = 0;
            if (ReportFlag == "L")
            {
                // Only the "L" report gets these three ID columns, each added with both flags
                // false.
                AddIDColumn("PKID", "PKID", 10, false, false, TabIndex++,false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, TabIndex++,false);
                AddIDColumn("AccID", "AccID", 10, false, false, TabIndex++,false);
            }
            // Account is added for every flag, keeping it in the tab sequence, but only "L" and
            // "S" pass true for its two flags.
            if (ReportFlag == "L" || ReportFlag=="S")
            {
                AddStringColumn("Account", "Account", 30, true, true, TabIndex++,DBNull.Value,false);
            }
            else
            {
                AddStringColumn("Account", "Account", 30, false, false, TabIndex++, DBNull.Value, false);
            }
        
            AddStringColumn("Address", "Address", 30, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("TinNo", "Tin No.", 30, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Licence2", "Licence 2", 30, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Licence3", "Licence 3", 30, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Licence4", "Licence 4", 30, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Licence5", "Licence 5", 30, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Area", "Area", 30, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Country", "Country", 30, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("District", "District", 30, false, false, TabIndex++, DBNull.Value, false);
            AddDateColumn("DOB", "DOB", 18, false, false, TabIndex++, DBNull.Value, false);
            AddDateColumn("DOW", "DOW", 18, false, false, TabIndex++, DBNull.Value, false);
            // Exactly one branch below runs. "M" adds due month then amount, "L" amount then due
            // date, and "D" due date then amount. Any other flag, including "S", adds only the
            // amount.
            if (ReportFlag == "M")
            {
                AddStringColumn("DueDateMonth", "Month", 15, true, true, TabIndex++, DBNull.Value, false);
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, TabIndex++, true, true, 'y', false);
            }
            else if (ReportFlag =="L")
            {
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, TabIndex++, true, true, 'y', false);
                AddDateColumn("DueDate", "DueDate", 10, true, true, TabIndex++, DBNull.Value, false);
            }
            else if (ReportFlag == "D")
            {
                AddDateColumn("DueDate", "DueDate", 10, true, true, TabIndex++, DBNull.Value, false);
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, TabIndex++, true, true, 'y', false);
            }
            else
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, TabIndex++, true, true, 'y', false);


            AddStringColumn("Email", "Email", 30, false, false, TabIndex++, DBNull.Value, false);


            // Invoice number and date are shown only in the "L" report. The reference and LR
            // fields are added beside them with both flags false.
            if (ReportFlag == "L")
            {
                AddDateColumn("EntryDate", "Invoice Date", 12, true, true, TabIndex++, DBNull.Value, false);
                AddStringColumn("EntryNo", "Invoice No", 12, true, true, TabIndex++, DBNull.Value, false);
                AddDateColumn("RefDate", "RefDate", 15, false, false, TabIndex++, DBNull.Value, false);
                AddStringColumn("RefNo", "RefNo", 15, false, false, TabIndex++, DBNull.Value, false);
                AddDateColumn("LRDate", "LRDate", 12, false, false, TabIndex++, DBNull.Value, false);
                AddStringColumn("LRNo", "LRNo", 12, false, false, TabIndex++, DBNull.Value, false);
            }
            AddStringColumn("Fax", "Fax", 15, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Locality", "Locality", 15, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Mobile", "Mobile", 15, false, false, TabIndex++, DBNull.Value, false);
            AddAmountColumn("NetAmt", "NetAmt", 12, true, true, TabIndex++, true, true, 'y', false);
            if (ReportFlag == "L")
            {
                // The day counts are integer columns added only for "L", placed right after
                // NetAmt.
                AddColumn("NoOfDays", "No Of Days", 10, true, true, DBNull.Value, typeof(int), TabIndex++, false, false, DBNull.Value, false);
                AddColumn("OverDueDays", "Overdue Days", 15, true, true, DBNull.Value, typeof(int), TabIndex++, false, false, DBNull.Value, false);
            }
            AddStringColumn("Phone", "Phone", 15, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Quarter", "Quarter", 15, false, false, TabIndex++, DBNull.Value, false);
            // ReceiptAmt uses the same amount formatting arguments as NetAmt and DueAmt, but is
            // added with both flags false.
            AddAmountColumn("ReceiptAmt", "ReceiptAmt", 15, false, false, TabIndex++, true, true, 'y', false);
            AddStringColumn("Region", "Region", 15, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("State", "State", 15, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Station", "Station", 15, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("TranAlias", "TranAlias", 15, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("TranName", "TranName", 15, false, false, TabIndex++, DBNull.Value, false);
            AddStringColumn("Website", "Website", 20, false, false, TabIndex++, DBNull.Value, false);

            
        }

        /// <summary>
        /// Set Param List for this class
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // ReportFlag is passed where the other reports pass "rtabHome", so every input here
            // goes to a tab named after the flag.
            AddParam("Date", "DateTimePicker", typeof(DateTime), ReportFlag, "rgb1", 1, 0, "As on Date", 75, 60, true, null);
            AddParam("Location", "cboLocation", typeof(long), ReportFlag, "rgb1", 2, 1, "Location", 75, 100, true, null);
            // Defaults are report type "S", both selectors 0, auto adjustment on and overdue days
            // 0. Date, location and both account inputs default to null.
            AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 3, 2, "Report Type", 75, 100, true, "S");
            AddParam("CreditNote", "cboCreditNote", typeof(int), ReportFlag, "rgb2", 4, 3, "Select", 60, 125, true, 0);
            AddParam("Reports", "cboOutReports", typeof(int), ReportFlag, "rgb2", 5, 4, "Reports", 60, 125, true, 0);
            AddParam("AutoAdjustment", "CheckBox", typeof(bool), ReportFlag, "rgb3", 8, 5, "Auto Adjustment", 150, 20, true, true);
            // Positions jump to 8, 10, 13 and 16 while tab indices stay consecutive from 5 to 8.
            AddParam("OverDueBy", "IntTextBox", typeof(int), ReportFlag, "rgb3", 10, 6, "Over Due By Days", 100, 75, true, 0);

            
           
            AddParam("btnAccount", "btnAccountFilter", typeof(string), ReportFlag, "rgb4", 13, 7, "Account", 75, 75, true, null);
            AddParam("Account", "cboAccount", typeof(long), ReportFlag, "rgb4", 16, 8, "Account", 100, 90, true, null);
            // Matches the nine AddParam calls made in this method.
            ParamCount = 9;
        }
        #endregion

    }
}
