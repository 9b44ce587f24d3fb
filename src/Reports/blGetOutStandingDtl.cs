/*
 * Defines the outstanding report: how its data is fetched, which columns it shows and which input
 * parameters it offers. blViewData sends the filter values to a single stored procedure, together
 * with the current user's ID from objSystemDef. SetColumnList and SetParamList each run the base
 * version first and then register this report's own columns and parameters. ReportFlag decides
 * which optional entries are added and which columns get their two display flags set to true.
 */
namespace BL.Reports {
    using System;
    using System.Data;
    using GeneralClass;
    
    
    internal class blGetOutStandingDtl : blReports {
        
        /// <summary> 
        /// Returns dataSet for Outstanding report
        /// </summary>        
        public DataSet blViewData(System.DateTime ToDate, DataTable AccFilter, string FlagSalePurchase, string RptType, string ColName, string OrderColumn, bool IncCrNote, bool IsAsOn, long LocationID, bool ShowCrNote, char ReferByBasisOf, int OverDueByNDays, System.Data.DataTable strFilterReferBy, bool AutoAdjust, System.Data.DataTable strFilterParty, System.Data.DataTable strFilterSeries, long FKAccID, long FKPartyID, int CrNote, int AsOn) {
            DataSet dsReturn = new DataSet();
                        
            // Several arguments go out under different names: ColName as ColumnString, OrderColumn
            // as OrderString, ReferByBasisOf as Basisof and strFilterReferBy as ReferByFilter.
            // FKUserID is not a parameter of this method; its value comes from
            // objSystemDef.UserID.
            dsReturn = SystemClass.GlobalConnection.GetDataSet("uspOutstandingReport", new string[] { 
                        "ToDate","AccFilter", "FlagSalePurchase", "RptType", "ColumnString", "OrderString", 
                        "IncCrNote", "IsAsOn","LocationID", "ShowCrNote", "Basisof", "OverDueByNDays", 
                        "ReferByFilter", "AutoAdjust", "strFilterParty", "strFilterSeries", "FKAccID", "FKPartyID", "FKUserID"}, new object[] {
                        ToDate, AccFilter, FlagSalePurchase, RptType, ColName, OrderColumn, 
                        IncCrNote, IsAsOn,LocationID, ShowCrNote, ReferByBasisOf, OverDueByNDays, 
                        strFilterReferBy, AutoAdjust, strFilterParty, strFilterSeries, FKAccID, FKPartyID, objSystemDef.UserID});           

            
            return dsReturn;
        }
        
        public override void SetColumnList(string ReportFlag) {
            base.SetColumnList(ReportFlag);
            // intSrNo++ gives each column the next serial number in call order. The position of
            // every column therefore depends on which conditional columns were added before it.
            int intSrNo = 0;

            // Only the L layout adds the four ID columns, at serials 0 to 3. With L, Account is
            // serial 4; with any other flag it is serial 0.
            if (ReportFlag == "L")
            {
                AddIDColumn("PKID", "PKID", 10, false, false, intSrNo++, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, intSrNo++, false);
                AddIDColumn("AccID", "AccID", 10, false, false, intSrNo++, false);
                AddIDColumn("FKPartyID", "FKPartyID", 10, false, false, intSrNo++, false);
            }
       
            // Account gets both flags true for L and S, and false for every other flag.
            if (ReportFlag == "L" || ReportFlag == "S")
            {
                AddStringColumn("Account", "Account", 30, true, true, intSrNo++, DBNull.Value, false);
            }
            else
            {
                AddStringColumn("Account", "Account", 30, false, false, intSrNo++, DBNull.Value, false);
            }
            AddStringColumn("Address", "Address", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("Area", "Area", 30, false, false, intSrNo++, 'x', false);
            AddStringColumn("Country", "Country", 30, false, false, intSrNo++, 'x', false);
            AddStringColumn("District", "District", 30, false, false, intSrNo++, 'x', false);
            AddDateColumn("DOB", "DOB", 18, false, false, intSrNo++, DBNull.Value, false);
            AddDateColumn("DOW", "DOW", 18, false, false, intSrNo++, DBNull.Value, false);
            // DueDate gets both flags true for L and D, and false otherwise.
            if (ReportFlag == "L" || ReportFlag == "D")
            {
                AddDateColumn("DueDate", "DueDate", 18, true, true, intSrNo++, DBNull.Value, false);
            }
            else
            {
                AddDateColumn("DueDate", "DueDate", 18, false, false, intSrNo++, DBNull.Value, false);
            }
            // Only M adds DueDateMonth, captioned Month, which moves every later column one serial
            // up. With M, DueDateMonth takes serial 8 and DueAmt moves from 8 to 9.
            if (ReportFlag == "M")
            {
                AddStringColumn("DueDateMonth", "Month", 30, true, true, intSrNo++, DBNull.Value, false);
            }
            // DueAmt, NetAmt and PDCAmt get both flags true under every ReportFlag. ReceiptAmt,
            // further down, is always added with them false.
            AddAmountColumn("DueAmt", "DueAmt", 18, true, true, intSrNo++, true, true, 'y', false);
            AddStringColumn("Email", "Email", 30, false, false, intSrNo++, DBNull.Value, false);
            // Invoice date and number get both flags true only for L. Their column names stay
            // EntryDate and EntryNo, while the captions read Invoice Date and Invoice No.
            if (ReportFlag == "L")
            {
                AddDateColumn("EntryDate", "Invoice Date", 18, true, true, intSrNo++, DBNull.Value, false);
                AddStringColumn("EntryNo", "Invoice No", 30, true, true, intSrNo++, 'x', false);
            }
            else
            {
                AddDateColumn("EntryDate", "Invoice Date", 18, false, false, intSrNo++, DBNull.Value, false);
                AddStringColumn("EntryNo", "Invoice No", 30, false, false, intSrNo++, 'x', false);
            }
            AddStringColumn("Fax", "Fax", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("Locality", "Locality", 30, false, false, intSrNo++, 'x', false);
            AddDateColumn("LRDate", "LRDate", 18, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("LRNo", "LRNo", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("Mobile", "Mobile", 30, false, false, intSrNo++, DBNull.Value, false);
            AddAmountColumn("NetAmt", "NetAmt", 18, true, true, intSrNo++, true, true, 'y', false);
            if (ReportFlag == "L")
            {
                // The day counts are added through the generic AddColumn as int columns, with both
                // flags true only for L.
                AddColumn("NoOfDays", "NoOfDays", 20, true, true, DBNull.Value, typeof(int), intSrNo++, false, false, DBNull.Value, false);
                AddColumn("OverDueDays", "OverDueDays", 20, true, true, DBNull.Value, typeof(int), intSrNo++, false, false, DBNull.Value, false);
            }
            else
            {
                AddColumn("NoOfDays", "NoOfDays", 20, false, false, DBNull.Value, typeof(int), intSrNo++, false, false, DBNull.Value, false);
                AddColumn("OverDueDays", "OverDueDays", 20, false, false, DBNull.Value, typeof(int), intSrNo++, false, false, DBNull.Value, false);
            }
            // The Customer column is captioned Party.
            AddStringColumn("Customer", "Party", 30, false, false, intSrNo++, 'x', false);
            AddStringColumn("PartyAlias", "PartyAlias", 30, false, false, intSrNo++, DBNull.Value, false);
            AddAmountColumn("PDCAmt", "PDCAmt", 18, true, true, intSrNo++, true, true, 'y', false);
            AddStringColumn("Phone", "Phone", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("Quarter", "Quarter", 30, false, false, intSrNo++, DBNull.Value, false);
            AddAmountColumn("ReceiptAmt", "ReceiptAmt", 18, false, false, intSrNo++, true, true, 'y', false);
            AddDateColumn("RefDate", "RefDate", 18, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("RefNo", "RefNo", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("Region", "Region", 30, false, false, intSrNo++, 'x', false);
            AddStringColumn("State", "State", 30, false, false, intSrNo++, 'x', false);
            AddStringColumn("Station", "Station", 30, false, false, intSrNo++, 'x', false);
            AddStringColumn("TranAlias", "TranAlias", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("TranName", "TranName", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("Website", "Website", 30, false, false, intSrNo++, DBNull.Value, false);

            // The refer-by columns are added last for every flag, so they take the highest
            // serials.
            AddStringColumn("ReferBy", "ReferBy", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 30, false, false, intSrNo++, DBNull.Value, false);
            AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 30, false, false, intSrNo++, DBNull.Value, false);
        }
        
        public override void SetParamList(string ReportFlag) {
            base.SetParamList(ReportFlag);
            // Each parameter gives a name, a control, a value type, a group from rgb1 to rgb4 and
            // a caption. The report flag is passed on unchanged to every parameter.
            AddParam("Date", "DateTimePicker", typeof(System.DateTime), ReportFlag, "rgb1", 1, 0, "As on Date", 75, 60, true, null, 0);
            AddParam("Location", "cboLocation", typeof(long), ReportFlag, "rgb1", 2, 8, "Location", 75, 100, true, null, 0);
            // Report Type starts at "S", one of the letters SetColumnList tests.
            AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 3, 3, "Report Type", 75, 100, true, "S", 0);
            AddParam("btnAccount", "btnAccountFilter", typeof(string), ReportFlag, "rgb2", 4, 1, "Accounts", 75, 75, true, null, 0);
            AddParam("ReferBy", "btnReferBySales", typeof(string), ReportFlag, "rgb2", 5, 12, "Refer By", 75, 75, true, null, 0);
            AddParam("Customer", "btnCustomerFilter", typeof(string), ReportFlag, "rgb2", 6, 14, "Customer", 75, 75, true, null, 0);
            AddParam("PrintPreview", "CheckBox", typeof(bool), ReportFlag, "rgb3", 7, 19, "Print/Preview Reminder", 150, 20, true, null, 0);
            AddParam("AutoAdjustment", "CheckBox", typeof(bool), ReportFlag, "rgb3", 8, 13, "Auto Adjustment", 150, 20, true, null, 0);
            AddParam("OverDueBy", "IntTextBox", typeof(int), ReportFlag, "rgb3", 9, 11, "Over Due By Days", 100, 50, true, 0, 0);
            AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb3", 10, 15, "Series", 75, 75, true, null, 0);
            AddParam("CredtitNote", "cboCreditNote", typeof(int), ReportFlag, "rgb4", 11, 17, "Select", 75, 105, true, 0, 0);
            AddParam("Reports", "cboOutReports", typeof(int), ReportFlag, "rgb4", 12, 18, "Reports", 75, 105, true, 0, 0);
            AddParam("ReferBy", "cboGenerateBasis", typeof(char), ReportFlag, "rgb4", 13, 10, "Refer By", 75, 105, true, 'A', 0);
            // Here ReportFlag is compared with tab names rather than the single letters
            // SetColumnList tests. Area and Station are added only for their own tabs, and both
            // use an empty group name.
            if((ReportFlag == "rtabArea"))
            {
                AddParam("Area", "rgbAreaWp", typeof(string), ReportFlag, "", 14, 5, "Area", 100, 100, true, null, 0);
            }
            if((ReportFlag == "rtabStation"))
            {
                AddParam("Station", "rgbStationWp", typeof(string), ReportFlag, "", 15, 5, "Station", 100, 100, true, null, 0);
            }
            
            // Both values are set after the list is built, whichever branch ran above.
            ParamCount = 20;
            OrderByStrPos = 5;
        }
    }
}
