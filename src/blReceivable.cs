/*
 * Builds an outstanding-receivables report on top of blReports. The constructors name the stored
 * procedure. blViewData and blViewDataOnUserLoc pack the caller's filters into parallel name and
 * value arrays and pass them to blGetReportData. The two overrides describe the result grid and
 * the filter controls. SetColumnList and SetParamList each call the base version first and then
 * append their own entries, and the column layout changes with a one-letter report flag.
 * OrderByStrPos, set at the end of SetParamList, equals the index of OrderString in the name
 * arrays, so the two must be kept in step.
 */
using System;
using System.Data;

namespace BL
{
    namespace Reports
    {
        /// <summary>
        /// Report class for outstanding receivables; its data access goes through blReports, using
        /// the procedure name held in GetDataSP.
        /// </summary>
        internal class blReceivable : blReports
        {

            /// <summary>
            /// Sets the stored procedure name without passing connection details to the base. The
            /// other constructor sets the same name after forwarding its arguments, so an object
            /// built either way has GetDataSP ready before blGetReportData is called.
            /// </summary>
            public blReceivable()
            {
                GetDataSP = "uspOutstandingReport";
            }

            /// <summary>
            /// Forwards the connection string, system definition and return types to blReports,
            /// then sets the same procedure name as the parameterless constructor.
            /// </summary>
            public blReceivable(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
            {
                GetDataSP = "uspOutstandingReport";
            }

            /// <summary>
            /// Returns the DataSet produced by blGetReportData. The name at index i of ParamList1
            /// pairs with the value at index i of ParamValue1. Both arrays hold 26 entries, so any
            /// parameter that is added or removed must change in both arrays at the same position.
            /// CrOutStd travels under the name Critical, and ReferByBasisOf travels under Basisof.
            /// </summary>
            public DataSet blViewData(DateTime ToDate, DataTable AccFilter, string RptType, string ColName, string OrderColumn, bool IncCrNote, bool IsAsOn, long LocationID,
                bool ShowCrNote, char ReferByBasisOf, int OverDueByNDays, DataTable strFilterReferBy, bool AutoAdjust, DataTable strFilterParty, DataTable strFilterSeries, long FKAccID,
                long FKPartyID, int CrNote, int AsOn, bool OnCurBal, bool IsConsolidated, bool PDCAsPaid, bool OnlyCrBal, bool OnlyDrBal, bool CrOutStd, long OverDuePer)
            {
                // ColumnString sits at index 4 and OrderString at index 5; SetParamList sets
                // OrderByStrPos to 5 to match.
                string[] ParamList1 = { "ToDate", "AccFilter", "FlagSalePurchase", "RptType", "ColumnString", "OrderString", "IncCrNote", "IsAsOn", "LocationID", "ShowCrNote",
                                        "Basisof", "OverDueByNDays", "ReferByFilter", "AutoAdjust", "strFilterParty", "strFilterSeries", "FKAccID", "FKPartyID", "FKUserID",
                                        "OnCurrBal", "IsConsolidated", "PDCAsPaid", "OnlyCrBal", "OnlyDrBal", "Critical", "OverDuePer" };

                // FlagSalePurchase is always the literal character 'S', and FKUserID is read from
                // objSystemDef rather than taken as an argument, so callers cannot change either
                // value.
                object[] ParamValue1 = { ToDate, AccFilter, 'S', RptType, ColName, OrderColumn, IncCrNote, IsAsOn, LocationID, ShowCrNote, ReferByBasisOf,
                    OverDueByNDays, strFilterReferBy, AutoAdjust, strFilterParty, strFilterSeries, FKAccID, FKPartyID, objSystemDef.UserID, OnCurBal, IsConsolidated,
                    PDCAsPaid, OnlyCrBal, OnlyDrBal, CrOutStd, OverDuePer};

                // Everything about the query other than these two arrays, including the procedure
                // name, comes from state held by the base class.
                return blGetReportData(ParamList1, ParamValue1);
            }

            /// <summary>
            /// Makes the same call as blViewData with 23 entries instead of 26. It sends no
            /// OnlyCrBal, OnlyDrBal, Critical or OverDuePer values, and instead appends UseUserLoc.
            /// </summary>
            public DataSet blViewDataOnUserLoc(DateTime ToDate, DataTable AccFilter, string RptType, string ColName, string OrderColumn, bool IncCrNote, bool IsAsOn, long LocationID,
                bool ShowCrNote, char ReferByBasisOf, int OverDueByNDays, DataTable strFilterReferBy, bool AutoAdjust, DataTable strFilterParty, DataTable strFilterSeries, long FKAccID,
                long FKPartyID, int CrNote, int AsOn, bool OnCurBal, bool IsConsolidated, bool PDCAsPaid)
            {
                string[] ParamList1 = { "ToDate", "AccFilter", "FlagSalePurchase", "RptType", "ColumnString", "OrderString", "IncCrNote", "IsAsOn", "LocationID", "ShowCrNote",
                                        "Basisof", "OverDueByNDays", "ReferByFilter", "AutoAdjust", "strFilterParty", "strFilterSeries", "FKAccID", "FKPartyID", "FKUserID",
                                        "OnCurrBal", "IsConsolidated", "PDCAsPaid", "UseUserLoc" };

                // The first 22 values follow the same order as in blViewData; the trailing true
                // lines up with UseUserLoc, the last name in ParamList1.
                object[] ParamValue1 = { ToDate, AccFilter, 'S', RptType, ColName, OrderColumn, IncCrNote, IsAsOn, LocationID, ShowCrNote, ReferByBasisOf,
                    OverDueByNDays, strFilterReferBy, AutoAdjust, strFilterParty, strFilterSeries, FKAccID, FKPartyID, objSystemDef.UserID, OnCurBal, IsConsolidated,
                    PDCAsPaid, true };

                return blGetReportData(ParamList1, ParamValue1);
            }

            /// <summary>
            /// Appends the grid columns after those the base adds. Pos starts at 0 and every Add
            /// call takes Pos++, so positions follow call order with no gaps, and the columns
            /// present depend on ReportFlag. For example, with "S" Account gets 0, Address gets 1,
            /// DOW gets 11 and DueAmt gets 12. With "L" the four ID columns take 0 to 3, which
            /// pushes Account to 4 and DueAmt to 16.
            /// </summary>
            public override void SetColumnList(string ReportFlag)
            {
                base.SetColumnList(ReportFlag);

                // Local counter, so positions restart at 0 on every call whatever the base has
                // added.
                short Pos = 0;

                // ID columns are added only for the "L" flag, and they shift every later position
                // up by four.
                if (ReportFlag == "L")
                {
                    AddIDColumn("PKID", "PKID", 10, false, false, Pos++, false);
                    AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, Pos++, false);
                    AddIDColumn("AccID", "AccID", 10, false, false, Pos++, false);
                    AddIDColumn("FKPartyID", "FKPartyID", 10, false, false, Pos++, false);
                }

                // Every flag adds Account at the same position. The two booleans after the width
                // are true only for "L" and "S"; every other flag passes both as false.
                if (ReportFlag == "L" || ReportFlag == "S")
                {
                    AddStringColumn("Account", "Account", 30, true, true, Pos++, DBNull.Value, false);
                }
                else
                {
                    AddStringColumn("Account", "Account", 30, false, false, Pos++, DBNull.Value, false);
                }

                AddStringColumn("Address", "Address", 30, false, false, Pos++, DBNull.Value, false);

                AddStringColumn("TinNo", "Tin No.", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Licence2", "Licence 2", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Licence3", "Licence 3", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Licence4", "Licence 4", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Licence5", "Licence 5", 30, false, false, Pos++, DBNull.Value, false);

                AddStringColumn("Area", "Area", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Country", "Country", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("District", "District", 30, false, false, Pos++, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 18, false, false, Pos++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 18, false, false, Pos++, DBNull.Value, false);

                // The due columns differ by flag. "M" adds a Month text column before DueAmt, "L"
                // puts DueAmt before DueDate, and "D" puts DueDate before DueAmt. Any other flag
                // adds DueAmt alone. With "L" this gives DueAmt 16, DueDate 17 and Email 18.
                if (ReportFlag == "M")
                {
                    AddStringColumn("DueDateMonth", "Month", 15, true, true, Pos++, DBNull.Value, false);
                    AddAmountColumn("DueAmt", "DueAmt", 10, true, true, Pos++, true, true, 'y', false);
                }
                else if (ReportFlag == "L")
                {
                    AddAmountColumn("DueAmt", "DueAmt", 10, true, true, Pos++, true, true, 'y', false);
                    AddDateColumn("DueDate", "DueDate", 10, true, true, Pos++, DBNull.Value, false);
                }
                else if (ReportFlag == "D")
                {
                    AddDateColumn("DueDate", "DueDate", 10, true, true, Pos++, DBNull.Value, false);
                    AddAmountColumn("DueAmt", "DueAmt", 10, true, true, Pos++, true, true, 'y', false);
                }
                else
                    AddAmountColumn("DueAmt", "DueAmt", 10, true, true, Pos++, true, true, 'y', false);

                AddStringColumn("Email", "Email", 30, false, false, Pos++, DBNull.Value, false);

                // Invoice date and number, reference and LR columns appear only for "L", and they
                // fall between Email and Fax in position order.
                if (ReportFlag == "L")
                {
                    AddDateColumn("EntryDate", "Invoice Date", 12, true, true, Pos++, DBNull.Value, false);
                    AddStringColumn("EntryNo", "Invoice No", 12, true, true, Pos++, DBNull.Value, false);
                    AddDateColumn("RefDate", "RefDate", 15, false, false, Pos++, DBNull.Value, false);
                    AddStringColumn("RefNo", "RefNo", 15, false, false, Pos++, DBNull.Value, false);
                    AddDateColumn("LRDate", "LRDate", 12, false, false, Pos++, DBNull.Value, false);
                    AddStringColumn("LRNo", "LRNo", 12, false, false, Pos++, DBNull.Value, false);
                }

                AddStringColumn("Fax", "Fax", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Locality", "Locality", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 15, false, false, Pos++, DBNull.Value, false);
                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, Pos++, true, true, 'y', false);

                // The two day-count columns use the generic AddColumn with typeof(int), again only
                // for "L".
                if (ReportFlag == "L")
                {
                    AddColumn("NoOfDays", "No Of Days", 10, true, true, DBNull.Value, typeof(int), Pos++, false, false, DBNull.Value, false);
                    AddColumn("OverDueDays", "Overdue Days", 15, true, true, DBNull.Value, typeof(int), Pos++, false, false, DBNull.Value, false);
                }

                AddStringColumn("Party", "Party", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("PartyAlias", "PartyAlias", 30, false, false, Pos++, DBNull.Value, false);
                AddAmountColumn("PDCAmt", "PDCAmt", 15, true, true, Pos++, true, true, 'y', false);
                AddStringColumn("Phone", "Phone", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Quarter", "Quarter", 15, false, false, Pos++, DBNull.Value, false);
                AddAmountColumn("ReceiptAmt", "ReceiptAmt", 15, false, false, Pos++, true, true, 'y', false);
                AddStringColumn("Region", "Region", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("State", "State", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("TranAlias", "TranAlias", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("TranName", "TranName", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 20, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy", "ReferBy", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy1", "Price/Disc. ReferBy", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 15, false, false, Pos++, DBNull.Value, false);
                // Locked is built through the generic AddColumn with typeof(Boolean) and a DBNull
                // default.
                AddColumn("Locked", "Locked", 10, false, false, DBNull.Value, typeof(Boolean), Pos++, false, false, DBNull.Value, false);
                AddStringColumn("StockLocation", "StockLocation", 15, false, false, Pos++, DBNull.Value, false);
                // TDS and TradeDisc pass DBNull.Value in the argument where the other amount
                // columns pass 'y'.
                AddAmountColumn("TDS", "TDS In Invoice", 15, false, false, Pos++, true, true, DBNull.Value, false);
                AddAmountColumn("TradeDisc", "Discount In Invoice", 15, false, false, Pos++, true, true, DBNull.Value, false);

            }

            /// <summary>
            /// Declares the filter controls after the base parameters. Defaults given here include
            /// "S" for ReportType, 'A' for GenerateBasis, true for AutoAdjustment, false for
            /// PDCAsPaid and CriticalOutstanding, and 0 for the two IntTextBox entries.
            /// </summary>
            public override void SetParamList(string ReportFlag)
            {
                base.SetParamList(ReportFlag);

                AddParam("Date", "DateTimePicker", typeof(DateTime), ReportFlag, "rgb1", 1, 0, "As on Date", 105, 60, true, null, 1);
                AddParam("Location", "cboLocation", typeof(long), ReportFlag, "rgb1", 2, 8, "Location", 105, 100, true, null, 0);
                AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 3, 3, "Report Type", 105, 100, true, "S", 0);
                AddParam("CreditNote", "cboCreditNote", typeof(int), ReportFlag, "rgb2", 4, 17, "Select", 70, 90, true, 0, 2);
                AddParam("Reports", "cboOutReports", typeof(int), ReportFlag, "rgb2", 5, 18, "Reports", 70, 90, true, 0, 0);
                AddParam("GenerateBasis", "cboGenerateBasis", typeof(char), ReportFlag, "rgb2", 6, 10, "Refer By", 70, 90, true, 'A', 0);
                AddParam("btnAccount", "btnAccountFilter", typeof(string), ReportFlag, "rgb5", 13, 1, "Account", 75, 75, true, null, 3);
                AddParam("btnCustomer", "btnCustomerFilter", typeof(string), ReportFlag, "rgb5", 14, 14, "Customer", 75, 75, true, null, 0);
                AddParam("btnReferBy", "btnReferBySales", typeof(string), ReportFlag, "rgb5", 15, 12, "Refer By", 75, 75, true, null, 0);
                AddParam("Account", "cboAccount", typeof(long), ReportFlag, "rgb5", 16, 20, "Account", 100, 90, true, null, 0);
                AddParam("Customer", "cboCustomer", typeof(long), ReportFlag, "rgb5", 17, 21, "Customer", 100, 90, true, null, 0);
                AddParam("ReferBy", "cboReferBy", typeof(long), ReportFlag, "rgb5", 18, 22, "ReferBy", 100, 90, true, null, 0);
                AddParam("PrintPreview", "CheckBox", typeof(Boolean), ReportFlag, "rgb3", 7, 19, "Print/Preview Reminder", 150, 20, true, null, 4);
                AddParam("AutoAdjustment", "CheckBox", typeof(Boolean), ReportFlag, "rgb3", 8, 13, "Auto Adjustment", 150, 20, true, true, 0);
                AddParam("PDCAsPaid", "CheckBox", typeof(Boolean), ReportFlag, "rgb3", 9, 23, "Consider PDC as Paid", 150, 20, true, false, 0);
                AddParam("OverDueBy", "IntTextBox", typeof(int), ReportFlag, "rgb4", 10, 11, "Over Due By Days", 100, 75, true, 0, 0);
                AddParam("BalType", "ComboBox", typeof(String), ReportFlag, "rgb4", 11, 24, "Bal.Type", 100, 75, true, null, 0);
                AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb4", 12, 15, "Series", 75, 75, true, null, 0);
                AddParam("CriticalOutstanding", "CheckBox", typeof(Boolean), ReportFlag, "rgb8", 19, 25, "Critical Outstanding", 150, 20, true, false, 0);
                AddParam("OverDueBy%", "IntTextBox", typeof(long), ReportFlag, "rgb8", 20, 26, "OverDue By(%)", 80, 75, true, 0, 0);

                // At most one of these two branches runs, because ReportFlag cannot equal both
                // strings; any other flag adds neither the Area nor the Station entry.
                if (ReportFlag == "rtabArea")
                {
                    AddParam("Area", "rgbAreaWithoutSP", typeof(string), ReportFlag, "", 19, 5, "Area", 100, 100, true, null, 6);
                }

                if (ReportFlag == "rtabStation")
                {
                    AddParam("Station", "rgbStationWithoutSP", typeof(string), ReportFlag, "", 19, 5, "Station", 100, 100, true, null, 6);
                }

                // Set after all AddParam calls. OrderByStrPos 5 equals the zero-based index of
                // OrderString in the name arrays built by both blViewData and blViewDataOnUserLoc.
                ParamCount = 27;
                OrderByStrPos = 5;
            }
        }
    }
}
