/*
 * Builds the payables ageing report. blViewData sends the filter values to
 * uspOutstandingReportAging through blGetReportData, then reorders the first result table and
 * registers extra amount columns it finds there. SetColumnList and SetParamList describe the fixed
 * columns and filter controls for each report flag, and both call the base version before adding
 * their own entries. The position fields set at the end of SetParamList match slots in
 * blViewData's parameter name array, so the two must change together. blViewData numbers its added
 * columns from ColumnList's current count, so the columns registered before it runs decide where
 * its numbering starts.
 */
using System;

using System.Data;

namespace BL.Reports
{
    internal class blPayableAgeing : blReports
    {
        /// <summary>
        /// Both constructors set the same procedure name, so an instance built either way queries
        /// the same procedure.
        /// </summary>
        public blPayableAgeing() 
        {
            GetDataSP = "uspOutstandingReportAging";
        }

        public blPayableAgeing(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspOutstandingReportAging";
        }

        /// <summary>
        /// Returns the procedure's data set with two changes: at most one ID column is moved to the
        /// end, and new amount columns are registered for hyphen or greater-than column names. Each
        /// forwarded argument goes under the name in the matching slot of objParamName, and two
        /// values are supplied here rather than by the caller.
        /// </summary>
        public DataSet blViewData(System.DateTime ToDate, DataTable AccFilter, bool IsDueDate, bool IsDueDateIncBills, string RptType, string ColName, string OrderColumn, string Age, bool IncCrNote, bool IsAsOn, long LocationID, bool ShowCrNote, char ReferByBasisOf, DataTable strFilterReferBy, bool AutoAdjust, DataTable strFilterParty, DataTable strFilterSeries, long FKAccID, long FKPartyID, int CrNote, int AsOn, bool chkPrintPreviewReminder,bool IsConsolidated, bool PDCAsPaid,bool OnlyCrBal,bool OnlyDrBal)
        {
            DataSet objDataSet = new DataSet();
            // Names and values are paired by position: ToDate is slot 0, ColumnString slot 6 and
            // OrderString slot 7, which are the numbers SetParamList stores in ColumnStrPos and
            // OrderByStrPos. Inserting a parameter before them shifts those slots, so both arrays
            // and both fields have to be updated together.
            string[] objParamName = { "ToDate", "AccFilter", "IsDueDate", "IsDueDateIncBills", "FlagSalePurchase", "RptType", "ColumnString", "OrderString", "StrAge", "IncCrNote", "IsAsOn", "LocationID", "ShowCrNote", "Basisof", "ReferByFilter", "AutoAdjust", "strFilterParty", "strFilterSeries", "FKAccID", "FKPartyID", "FKUserID", "IsConsolidated","PDCAsPaid", "OnlyCrBal","OnlyDrBal" };
            // 'P' fixes FlagSalePurchase for this report, and FKUserID comes from the current
            // system definition instead of an argument.
            object[] objParamValue = { ToDate, AccFilter, IsDueDate, IsDueDateIncBills, 'P', RptType, ColName, OrderColumn, Age, IncCrNote, IsAsOn, LocationID, ShowCrNote, ReferByBasisOf, strFilterReferBy, AutoAdjust, strFilterParty, strFilterSeries, FKAccID, FKPartyID, objSystemDef.UserID, IsConsolidated, PDCAsPaid,OnlyCrBal, OnlyDrBal };
            objDataSet = blGetReportData(objParamName, objParamValue);
            // The procedure must return at least one table, because Tables[0] is read without a
            // check. Only the first column found in the order RegionID, AreaID, StationID,
            // LocalityID, ReferID is moved. If both AreaID and StationID are present, AreaID goes
            // last and StationID stays put. The move happens before the scan below, so the indexes
            // that scan records match the reordered table.
            if (objDataSet.Tables[0].Columns.Contains("RegionID"))
            {
                // SetOrdinal with Count - 1 puts the column last; in a 10-column table RegionID
                // gets ordinal 9, and the columns after its old place shift left by one.
                objDataSet.Tables[0].Columns["RegionID"].SetOrdinal(objDataSet.Tables[0].Columns.Count - 1);
            }
            else if (objDataSet.Tables[0].Columns.Contains("AreaID"))
            {
                objDataSet.Tables[0].Columns["AreaID"].SetOrdinal(objDataSet.Tables[0].Columns.Count - 1);
            }
            else if (objDataSet.Tables[0].Columns.Contains("StationID"))
            {
                objDataSet.Tables[0].Columns["StationID"].SetOrdinal(objDataSet.Tables[0].Columns.Count - 1);
            }
            else if (objDataSet.Tables[0].Columns.Contains("LocalityID"))
            {
                objDataSet.Tables[0].Columns["LocalityID"].SetOrdinal(objDataSet.Tables[0].Columns.Count - 1);
            }
            else if (objDataSet.Tables[0].Columns.Contains("ReferID"))
            {
                objDataSet.Tables[0].Columns["ReferID"].SetOrdinal(objDataSet.Tables[0].Columns.Count - 1);
            }

            // Added columns are numbered from one past the number of entries already in
            // ColumnList; with 40 registered, the first added column gets 41 and the next 42.
            int ColumnIndex = ColumnList.Count + 1;
            for (int i = 0; i < objDataSet.Tables[0].Columns.Count; i++)
            {
                string ColumnName = "";
                // A column counts as an extra amount column when its name contains '-' or '>'.
                // Names like 0-30 or >90 match, while fixed names such as ReferBy(Area) do not.
                // Any other column whose name carries a hyphen would also be picked up here.
                if (objDataSet.Tables[0].Columns[i].ColumnName.Contains("-") || objDataSet.Tables[0].Columns[i].ColumnName.Contains(">"))
                {
                    ColumnName = objDataSet.Tables[0].Columns[i].ColumnName;
                    // The column name is used as key, caption and final argument. The index passed
                    // is the column's position in the reordered table plus two.
                    AddAmountColumn(ColumnName, ColumnName, 12, true, true, ColumnIndex, true, true, DBNull.Value, i + 2, ColumnName);
                    // The counter advances only on a match, so added columns get consecutive
                    // numbers even when other table columns sit between them.
                    ColumnIndex = ColumnIndex + 1;
                }
            }

            return objDataSet;
        }

        /// <summary>
        /// Registers the fixed columns in display order, with the counter i giving each one the
        /// next position. ReportFlag decides which columns exist, their order and whether they are
        /// shown.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);

            // With flag S the counter runs Account 0, Address 1 through DOW 6, DueAmt 7 and Email
            // 8. With L the four ID columns take 0 to 3, so Account is 4, DueAmt 11 and DueDate
            // 12.
            int i = 0;
            // Only flag L gets the hidden ID columns, and they come ahead of everything else.
            if (ReportFlag == "L")
            {
                AddIDColumn("PKID", "PKID", 10, false, false, i++, false);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, false);
                AddIDColumn("AccID", "AccID", 10, false, false, i++, false);
                AddIDColumn("FKPartyID", "FKPartyID", 10, false, false, i++, false);
            }
            // Account is shown for L and S, and is registered hidden for every other flag, so it
            // still occupies a slot.
            if (ReportFlag == "L" || ReportFlag == "S")
            {
                AddStringColumn("Account", "Account", 15, true, true, i++, DBNull.Value);
            }
            else
            {
                AddStringColumn("Account", "Account", 15, false, false, i++, DBNull.Value);
            }

            AddStringColumn("Address", "Address", 15, false, false, i++, DBNull.Value);
            AddStringColumn("Area", "Area", 10, false, false, i++, DBNull.Value);
            AddStringColumn("Country", "Country", 10, false, false, i++, DBNull.Value);
            AddStringColumn("District", "District", 10, false, false, i++, DBNull.Value);
            AddDateColumn("DOB", "DOB", 12, false, false, i++, DBNull.Value);
            AddDateColumn("DOW", "DOW", 12, false, false, i++, DBNull.Value);

            // The due columns vary by flag: M adds a Month column before DueAmt, L puts DueAmt
            // before DueDate, and D puts DueDate first. Any other flag gets DueAmt alone.
            if (ReportFlag == "M")
            {
                AddStringColumn("DueDateMonth", "Month", 15, true, true, i++, DBNull.Value);
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, i++, true, true, 'y');
            }
            else if (ReportFlag == "L")
            {
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, i++, true, true, 'y');
                AddDateColumn("DueDate", "DueDate", 10, true, true, i++, DBNull.Value);
            }
            else if (ReportFlag == "D")
            {
                AddDateColumn("DueDate", "DueDate", 10, true, true, i++, DBNull.Value);
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, i++, true, true, 'y');
            }
            else
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, i++, true, true, 'y');

            AddStringColumn("Email", "Email", 15, false, false, i++, DBNull.Value);
            // Entry and reference columns exist only for L; every other flag goes straight from
            // Email to Fax.
            if (ReportFlag == "L")
            {
                AddDateColumn("EntryDate", "Entry Date", 12, true, true, i++, DBNull.Value);
                AddStringColumn("EntryNo", "Entry No", 12, true, true, i++, DBNull.Value);
                AddDateColumn("RefDate", "RefDate", 12, false, false, i++, DBNull.Value);
                AddStringColumn("RefNo", "RefNo", 12, false, false, i++, DBNull.Value);
                AddDateColumn("LRDate", "LRDate", 10, false, false, i++, DBNull.Value);
                AddStringColumn("LRNo", "LRNo", 10, false, false, i++, DBNull.Value);
            }
            AddStringColumn("Fax", "Fax", 15, false, false, i++, DBNull.Value);
            AddStringColumn("Locality", "Locality", 15, false, false, i++, DBNull.Value);
            AddStringColumn("Mobile", "Mobile", 12, false, false, i++, DBNull.Value);
            AddAmountColumn("NetAmt", "NetAmt", 15, true, true, i++, true, true, 'y');

            // The day counts are typed as Int32 through AddColumn, and only L gets them.
            if (ReportFlag == "L")
            {
                AddColumn("NoOfDays", "No Of Days", 12, true, true, DBNull.Value, typeof(System.Int32), i++);
                AddColumn("OverDueDays", "OverDue Days", 12, true, true, DBNull.Value, typeof(System.Int32), i++);
            }

            AddStringColumn("Party", "Party", 15, false, false, i++, DBNull.Value);
            AddStringColumn("PartyAlias", "PartyAlias", 12, false, false, i++, DBNull.Value);

            AddAmountColumn("PDCAmt", "PDCAmt", 12, true, true, i++, true, true, 'y');
            AddStringColumn("Phone", "Phone", 12, false, false, i++, DBNull.Value);
            AddStringColumn("Quarter", "Quarter", 12, false, false, i++, DBNull.Value);
            // ReceiptAmt is registered hidden, unlike the amount columns around it.
            AddAmountColumn("ReceiptAmt", "ReceiptAmt", 12, false, false, i++, true, true, 'y');
            AddStringColumn("Region", "Region", 12, false, false, i++, DBNull.Value);
            AddStringColumn("State", "State", 12, false, false, i++, DBNull.Value);
            AddStringColumn("Station", "Station", 12, false, false, i++, DBNull.Value);
            AddStringColumn("TranAlias", "TranAlias", 12, false, false, i++, DBNull.Value);
            AddStringColumn("TranName", "TranName", 12, false, false, i++, DBNull.Value);
            AddStringColumn("Website", "Website", 12, false, false, i++, DBNull.Value);
            AddStringColumn("ReferBy", "ReferBy", 30, false, false, i++, DBNull.Value);
            AddStringColumn("ReferBy1", "Price/Disc. ReferBy", 30, false, false, i++, DBNull.Value);
            AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 15, false, false, i++, DBNull.Value);
            AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 15, false, false, i++, DBNull.Value);
            AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 15, false, false, i++, DBNull.Value);
            AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 15, false, false, i++, DBNull.Value);
            AddStringColumn("StockLocation", "StockLocation", 15, false, false, i++, DBNull.Value);
            // TDS and TradeDisc pass DBNull.Value as the last argument, where the other amount
            // columns here pass 'y'.
            AddAmountColumn("TDS", "TDS In Invoice", 15, false, false, i++, true, true, DBNull.Value);
            AddAmountColumn("TradeDisc", "Discount In Invoice", 15, false, false, i++, true, true, DBNull.Value);
        }

        /// <summary>
        /// Registers the filter controls for the given tab flag. The defaults given here are S for
        /// report type, A for the refer-by basis, 0 for the two selection combos, true for auto
        /// adjustment and false for PDC as paid.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("Date", "DateTimePicker", typeof(System.DateTime), ReportFlag, "rgb1", 1, 0, "As on Date", 105, 60, true, null, 1);
            AddParam("Location", "cboLocation", typeof(long), ReportFlag, "rgb1", 2, 11, "Location", 105, 100, true, null, 0);
            AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 3, 5, "Report Type", 105, 100, true, "S", 0);
            AddParam("Ageing", "TextBox", typeof(string), ReportFlag, "rgb2", 4, 8, "Ageing", 60, 90, true, null, 2);
            AddParam("DebitNote", "cboDebitNote", typeof(int), ReportFlag, "rgb2", 5, 20, "Select", 60, 90, true, 0, 0);
            AddParam("Reports", "cboOutReports", typeof(int), ReportFlag, "rgb2", 6, 21, "Reports", 60, 90, true, 0, 0);
            AddParam("GenerateBasis", "cboGenerateBasisVendor", typeof(char), ReportFlag, "rgb2", 7, 13, "Refer By", 70, 95, true, 'A', 0);
            AddParam("BalType", "ComboBox", typeof(string), ReportFlag, "rgb2", 9, 27, "Bal.Type", 70, 95, true, null, 0);
            AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb2", 8, 17, "Series", 60, 60, true, null, 0);
            AddParam("btnAccount", "btnAccountFilter", typeof(string), ReportFlag, "rgb4", 14, 1, "Accounts", 75, 75, true, null, 3);
            AddParam("btnVendor", "btnVendorFilter", typeof(string), ReportFlag, "rgb4", 15, 16, "Vendor", 75, 75, true, null, 0);
            AddParam("btnReferBy", "btnReferBypurchase", typeof(string), ReportFlag, "rgb4", 16, 14, "Refer By", 75, 75, true, null, 0);
            AddParam("Account", "cboAccount", typeof(long), ReportFlag, "rgb4", 17, 23, "Account", 100, 90, true, null, 0);
            AddParam("Vendor", "cboVendor", typeof(long), ReportFlag, "rgb4", 18, 24, "Vendor", 100, 90, true, null, 0);
            AddParam("ReferBy", "cboReferBy", typeof(long), ReportFlag, "rgb4", 19, 25, "ReferBy", 100, 90, true, null, 0);
            AddParam("AutoAdjustment", "CheckBox", typeof(bool), ReportFlag, "rgb3", 9, 6, "Auto Adjustment", 120, 10, true, true, 4);
            AddParam("PDCAsPaid", "CheckBox", typeof(bool), ReportFlag, "rgb3", 10, 26, "Consider PDC as Paid", 150, 20, true, false, 0);
            AddParam("ConsiderDueDt", "CheckBox", typeof(bool), ReportFlag, "rgb3", 11, 2, "Consider Due Date", 150, 20, true, null, 0);
            AddParam("IncBillNotDue", "CheckBox", typeof(bool), ReportFlag, "rgb3", 12, 3, "Include Bill Not Due", 150, 20, true, null, 0);
            AddParam("PrintPreview", "CheckBox", typeof(bool), ReportFlag, "rgb3", 13, 22, "Print/Preview Reminder", 150, 20, true, null, 0);
            // The Area and Station filters are added only on their own tabs, so other tabs have
            // one control fewer.
            if (ReportFlag == "rtabArea")
            {
                AddParam("Area", "rgbAreaWithoutSP", typeof(string), ReportFlag, "", 20, 7, "Area", 100, 100, true, null, 5);
            }
            if (ReportFlag == "rtabStation")
            {
                AddParam("Station", "rgbStationWithoutSP", typeof(string), ReportFlag, "", 20, 7, "Station", 100, 100, true, null, 5);
            }
            // OrderByStrPos 7 and ColumnStrPos 6 are the slots of OrderString and ColumnString in
            // blViewData's parameter name array.
            ParamCount = 28;
            OrderByStrPos = 7;
            ColumnStrPos = 6;
        }
    }
}
