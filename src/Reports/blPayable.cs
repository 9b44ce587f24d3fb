/*
 * Produces the vendor outstanding (payable) report through the fixed procedure
 * uspOutstandingReport. blViewData packs the caller's filters into parallel name and value arrays,
 * with the sale/purchase flag fixed to 'P' and the user id taken from the session. SetColumnList
 * builds the grid columns for the layout named by ReportFlag: "L" adds hidden id columns up front
 * plus entry, reference and day-count columns, while "M", "D" and others differ in the due month,
 * due date and due amount columns. SetParamList adds the filter controls, with two extra entries
 * for the area and station tabs.
 */
using SystemClass;
using System;
using System.Data;


namespace BL.Reports
{

    /// <summary>
    /// The procedure name is the same for every call, so both constructors set it once, unlike
    /// reports that pick a procedure per request.
    /// </summary>
    class blPayable : blReports
    {
        public blPayable() : base()
        {
            GetDataSP = "uspOutstandingReport";
        }
        public blPayable(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspOutstandingReport";
        }
        #region Functions
        /// <summary>
        /// Sends the caller's arguments under the procedure's parameter names. Several names differ
        /// from the C# names: ColName goes as ColumnString, OrderColumn as OrderString,
        /// ReferByBasisOf as Basisof and strFilterReferBy as ReferByFilter.
        /// </summary>
        public DataSet blViewData(DateTime ToDate, DataTable AccFilter, string RptType, string ColName, string OrderColumn, bool IncCrNote, bool IsAsOn, Int64 LocationID, bool ShowCrNote, char ReferByBasisOf, Int32 OverDueByNDays, DataTable strFilterReferBy, bool AutoAdjust, DataTable strFilterParty, DataTable strFilterSeries, Int64 FKAccID, Int64 FKPartyID, Int32 CrNote, Int32 AsOn, bool IsConsolidated, bool PDCAsPaid, bool OnlyCrBal, bool OnlyDrBal)
        {
            // There are 23 names and 23 values paired by position, so inserting a parameter means
            // adding it at the same index in both arrays.
            string[] ParamName = { "ToDate", "AccFilter", "FlagSalePurchase", "RptType", "ColumnString", "OrderString", "IncCrNote", "IsAsOn", "LocationID", "ShowCrNote", "Basisof", "OverDueByNDays", "ReferByFilter", "AutoAdjust", "strFilterParty", "strFilterSeries", "FKAccID", "FKPartyID", "FKUserID", "IsConsolidated", "PDCAsPaid", "OnlyCrBal", "OnlyDrBal" };
            // The literal 'P' fills FlagSalePurchase, marking this as the purchase side of the
            // shared outstanding procedure. FKUserID is read from objSystemDef.
            Object[] ParamValue = { ToDate, AccFilter, 'P', RptType, ColName, OrderColumn, IncCrNote, IsAsOn, LocationID, ShowCrNote, ReferByBasisOf, OverDueByNDays, strFilterReferBy, AutoAdjust, strFilterParty, strFilterSeries, FKAccID, FKPartyID, objSystemDef.UserID, IsConsolidated, PDCAsPaid, OnlyCrBal, OnlyDrBal };
            return blGetReportData(ParamName, ParamValue);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Column positions run from ColSeq, so the flag-specific blocks shift everything after
        /// them. In layout "S", Account is at 0 and DueAmt at 7. In "L", the four id columns push
        /// Account to 4 and DueAmt to 11.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int ColSeq = 0;

            // Only the "L" layout carries the row keys PKID, FKSeriesID, AccID and FKPartyID,
            // added first with both flags false.
            if (ReportFlag == "L")
            {
                AddIDColumn("PKID", "PKID", 10, false, false, ColSeq++);
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColSeq++);
                AddIDColumn("AccID", "AccID", 10, false, false, ColSeq++);
                AddIDColumn("FKPartyID", "FKPartyID", 10, false, false, ColSeq++);
            }

            // The Account column gets true flags only in the "L" and "S" layouts. It is still
            // added, with false flags, in every other layout so later positions stay aligned.
            if (ReportFlag == "L" || ReportFlag == "S")
            {
                AddStringColumn("Account", "Account", 30, true, true, ColSeq++, DBNull.Value, false);
            }
            else
            {
                AddStringColumn("Account", "Account", 30, false, false, ColSeq++, DBNull.Value, false);
            }

            AddStringColumn("Address", "Address", 30, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("Area", "Area", 30, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("Country", "Country", 30, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("District", "District", 30, false, false, ColSeq++, DBNull.Value, false);
            AddDateColumn("DOB", "DOB", 18, false, false, ColSeq++, DBNull.Value, false);
            AddDateColumn("DOW", "DOW", 18, false, false, ColSeq++, DBNull.Value, false);
            // "M" adds a due-month column before DueAmt. "L" puts DueAmt before DueDate, "D"
            // reverses that, and any other flag adds DueAmt alone. DueAmt therefore appears
            // exactly once in every layout.
            if (ReportFlag == "M")
            {
                AddStringColumn("DueDateMonth", "Month", 15, true, true, ColSeq++, DBNull.Value, false);
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, ColSeq++, true, true, 'y', false);
            }
            else if (ReportFlag == "L")
            {
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, ColSeq++, true, true, 'y', false);
                AddDateColumn("DueDate", "DueDate", 10, true, true, ColSeq++, DBNull.Value, false);
            }
            else if (ReportFlag == "D")
            {
                AddDateColumn("DueDate", "DueDate", 10, true, true, ColSeq++, DBNull.Value, false);
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, ColSeq++, true, true, 'y', false);
            }
            else
                AddAmountColumn("DueAmt", "DueAmt", 10, true, true, ColSeq++, true, true, 'y', false);

            AddStringColumn("Email", "Email", 30, false, false, ColSeq++, DBNull.Value, false);
            // The entry and reference columns appear only in "L", directly after Email. Entry date
            // and number get true flags, and the reference and LR fields get false.
            if (ReportFlag == "L")
            {
                AddDateColumn("EntryDate", "Entry Date", 12, true, true, ColSeq++, DBNull.Value, false);
                AddStringColumn("EntryNo", "Entry No", 12, true, true, ColSeq++, DBNull.Value, false);
                AddDateColumn("RefDate", "RefDate", 15, false, false, ColSeq++, DBNull.Value, false);
                AddStringColumn("RefNo", "RefNo", 15, false, false, ColSeq++, DBNull.Value, false);
                AddDateColumn("LRDate", "LRDate", 12, false, false, ColSeq++, DBNull.Value, false);
                AddStringColumn("LRNo", "LRNo", 12, false, false, ColSeq++, DBNull.Value, false);
            }
            AddStringColumn("Fax", "Fax", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("Locality", "Locality", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("Mobile", "Mobile", 15, false, false, ColSeq++, DBNull.Value, false);
            AddAmountColumn("NetAmt", "NetAmt", 12, true, true, ColSeq++, true, true, 'y', false);
            // The day counts are plain int columns added through AddColumn, present only in the
            // "L" layout.
            if (ReportFlag == "L")
            {
                AddColumn("NoOfDays", "No Of Days", 10, true, true, DBNull.Value, typeof(int), ColSeq++, false, false, DBNull.Value, false);
                AddColumn("OverDueDays", "Overdue Days", 15, true, true, DBNull.Value, typeof(int), ColSeq++, false, false, DBNull.Value, false);
            }

            AddStringColumn("Party", "Party", 30, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("PartyAlias", "PartyAlias", 30, false, false, ColSeq++, DBNull.Value, false);
            AddAmountColumn("PDCAmt", "PDCAmt", 15, true, true, ColSeq++, true, true, 'y', false);
            AddStringColumn("Phone", "Phone", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("Quarter", "Quarter", 15, false, false, ColSeq++, DBNull.Value, false);
            AddAmountColumn("ReceiptAmt", "ReceiptAmt", 15, false, false, ColSeq++, true, true, 'y', false);
            AddStringColumn("Region", "Region", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("State", "State", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("Station", "Station", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("TranAlias", "TranAlias", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("TranName", "TranName", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("Website", "Website", 20, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("ReferBy", "ReferBy", 30, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("ReferBy1", "Price/Disc. ReferBy", 30, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 15, false, false, ColSeq++, DBNull.Value, false);
            AddStringColumn("StockLocation", "StockLocation", 15, false, false, ColSeq++, DBNull.Value, false);
            // TDS and TradeDisc use the shorter AddAmountColumn overload without the trailing 'y'
            // and false arguments the other amount columns pass.
            AddAmountColumn("TDS", "TDS In Invoice", 15, false, false, ColSeq++, true, true);
            AddAmountColumn("TradeDisc", "Discount In Invoice", 15, false, false, ColSeq++, true, true);
        }
        /// <summary>
        /// ReportFlag is passed as the tab argument of every AddParam call here, so the controls
        /// are placed on the tab the caller names.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // Group rgb1 holds the as-on date, location and report type. Group rgb2 holds the
            // debit note, reports and refer-by basis selectors.
            AddParam("Date", "DateTimePicker", typeof(DateTime), ReportFlag, "rgb1", 1, 0, "As on Date", 105, 60, true, null, 1);
            AddParam("Location", "cboLocation", typeof(Int64), ReportFlag, "rgb1", 2, 8, "Location", 105, 100, true, null);
            AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 3, 3, "Report Type", 105, 100, true, "S", 0);
            AddParam("DebitNote", "cboDebitNote", typeof(Int32), ReportFlag, "rgb2", 4, 17, "Select", 70, 90, true, 0, 2);
            AddParam("Reports", "cboOutReports", typeof(Int32), ReportFlag, "rgb2", 5, 18, "Reports", 70, 90, true, 0, 0);
            // 'A' is given for the refer-by basis. blViewData forwards that basis as a char under
            // the name Basisof.
            AddParam("GenerateBasis", "cboGenerateBasisVendor", typeof(char), ReportFlag, "rgb2", 6, 10, "Refer By", 70, 90, true, 'A', 0);
            // Group rgb5 pairs filter buttons for account, vendor and refer-by with matching combo
            // boxes.
            AddParam("btnAccount", "btnAccountFilter", typeof(string), ReportFlag, "rgb5", 12, 1, "Account", 75, 75, true, null, 3);
            AddParam("btnVendor", "btnVendorFilter", typeof(string), ReportFlag, "rgb5", 13, 14, "Vendor", 75, 75, true, null, 0);
            AddParam("btnReferBy", "btnReferBypurchase", typeof(string), ReportFlag, "rgb5", 14, 12, "Refer By", 75, 75, true, null, 0);
            AddParam("Account", "cboAccount", typeof(Int64), ReportFlag, "rgb5", 15, 20, "Account", 100, 90, true, null, 0);
            AddParam("Vendor", "cboVendor", typeof(Int64), ReportFlag, "rgb5", 16, 21, "Vendor", 100, 90, true, null, 0);
            AddParam("ReferBy", "cboReferBy", typeof(Int64), ReportFlag, "rgb5", 17, 22, "ReferBy", 100, 90, true, null, 0);
            AddParam("PrintPreview", "CheckBox", typeof(bool), ReportFlag, "rgb3", 7, 19, "Print/Preview Reminder", 150, 20, true, null, 4);
            // The auto-adjustment checkbox is given true, and the PDC checkbox that follows is
            // given false.
            AddParam("AutoAdjustment", "CheckBox", typeof(bool), ReportFlag, "rgb3", 8, 13, "Auto Adjustment", 150, 20, true, true, 0);
            AddParam("PDCAsPaid", "CheckBox", typeof(bool), ReportFlag, "rgb3", 9, 23, "Consider PDC as Paid", 150, 20, true, false, 0);
            // 000 is just the integer zero, given for the overdue-days box.
            AddParam("OverDueBy", "IntTextBox", typeof(Int32), ReportFlag, "rgb4", 10, 11, "Over Due By Days", 100, 75, true, 000);
            AddParam("BalType", "ComboBox", typeof(string), ReportFlag, "rgb4", 11, 24, "Bal.Type", 100, 75, true, null, 0);
            AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb4", 12, 15, "Series", 75, 75, true, null, 0);
            // Only the area and station tabs get an extra control. Both use position 18 and group
            // "", and at most one of them is added because the flag can equal only one name.
            if (ReportFlag == "rtabArea")
            {
                AddParam("Area", "rgbAreaWithoutSP", typeof(string), ReportFlag, "", 18, 5, "Area", 100, 100, true, null, 5);
            }
            if (ReportFlag == "rtabStation")
            {
                AddParam("Station", "rgbStationWithoutSP", typeof(string), ReportFlag, "", 18, 5, "Station", 100, 100, true, null, 5);
            }
            // ParamCount and OrderByStrPos are fixed values set after all AddParam calls, whatever
            // ReportFlag was.
            ParamCount = 25;
            OrderByStrPos = 5;
        }
        #endregion
    }
}
