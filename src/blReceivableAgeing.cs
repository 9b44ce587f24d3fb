/*
 * Builds an ageing form of the outstanding-receivables report on blReports. blViewData sends the
 * filters as parallel name and value arrays to blGetReportData and then inspects the first
 * returned table. It moves one grouping ID column to the end, then registers an amount column for
 * each returned column whose name contains "-" or ">". These run-time columns are numbered from
 * ColumnList.Count + 1, so they follow whatever columns the list holds when blViewData runs.
 * SetParamList records ColumnStrPos 6 and OrderByStrPos 7, which are the indices of ColumnString
 * and OrderString in the name array.
 */
using System;
using System.Data;

namespace BL
{
    namespace Reports
    {
        /// <summary>
        /// Ageing report class; besides the fixed grid it adds amount columns taken from the data
        /// returned at run time.
        /// </summary>
        internal class blReceivableAgeing : blReports
        {
            /// <summary>
            /// Sets the ageing procedure name; the other constructor sets the same name after
            /// forwarding its arguments, so either path leaves GetDataSP set.
            /// </summary>
            public blReceivableAgeing()
            {
                GetDataSP = "uspOutstandingReportAging";
            }

            /// <summary>
            /// Forwards connection and system objects to blReports, then sets the same procedure
            /// name.
            /// </summary>
            public blReceivableAgeing(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
            {
                GetDataSP = "uspOutstandingReportAging";
            }

            /// <summary>
            /// Returns the fetched DataSet and, as a side effect, appends columns to ColumnList, so
            /// the result and the column list belong together. Both arrays hold 26 entries paired
            /// by index. Age travels as StrAge, and the two due-date flags are sent third and
            /// fourth.
            /// </summary>
            public DataSet blViewData(DateTime ToDate, DataTable AccFilter, bool IsDueDate, bool IsDueDateIncBills, string RptType, string ColName, string OrderColumn, string Age,
                bool IncCrNote, bool IsAsOn, long LocationID, bool ShowCrNote, char ReferByBasisOf, DataTable strFilterReferBy, bool AutoAdjust, DataTable strFilterParty, DataTable strFilterSeries,
                long FKAccID, long FKPartyID, int CrNote, int AsOn, bool chkPrintPreviewReminder, bool OnCurrBal, bool IsConsolidated, bool PDCAsPaid, bool OnlyCrBal, bool OnlyDrBal)
            {
                DataSet Ds = new DataSet();

                // ColumnString is at index 6 and OrderString at index 7; these match ColumnStrPos
                // and OrderByStrPos in SetParamList.
                string[] ParamList1 = {  "ToDate","AccFilter","IsDueDate","IsDueDateIncBills","FlagSalePurchase","RptType","ColumnString", "OrderString", "StrAge", "IncCrNote",
                    "IsAsOn", "LocationID", "ShowCrNote", "Basisof", "ReferByFilter", "AutoAdjust", "strFilterParty", "strFilterSeries", "FKAccID", "FKPartyID", "FKUserID", "OnCurrBal",
                    "IsConsolidated", "PDCAsPaid", "OnlyCrBal", "OnlyDrBal" };

                // FlagSalePurchase is fixed to 'S', and FKUserID comes from objSystemDef rather
                // than from an argument.
                object[] ParamValue1 = {  ToDate, AccFilter, IsDueDate, IsDueDateIncBills, 'S', RptType, ColName, OrderColumn, Age, IncCrNote, IsAsOn, LocationID, ShowCrNote,
                    ReferByBasisOf, strFilterReferBy, AutoAdjust, strFilterParty, strFilterSeries, FKAccID, FKPartyID, objSystemDef.UserID, OnCurrBal, IsConsolidated, PDCAsPaid, OnlyCrBal,
                    OnlyDrBal};

                Ds = blGetReportData(ParamList1, ParamValue1);

                // Moves only the first of RegionID, AreaID, StationID, LocalityID and ReferID
                // found, checked in that order, to the last position. If a table had both AreaID
                // and StationID, only AreaID would move. SetOrdinal to Count - 1 shifts each
                // column that came after it down by one. The code expects the DataSet to hold at
                // least one table.
                if (Ds.Tables[0].Columns.Contains("RegionID"))
                {
                    Ds.Tables[0].Columns["RegionID"].SetOrdinal(Ds.Tables[0].Columns.Count - 1);
                }
                else if (Ds.Tables[0].Columns.Contains("AreaID"))
                {
                    Ds.Tables[0].Columns["AreaID"].SetOrdinal(Ds.Tables[0].Columns.Count - 1);
                }
                else if (Ds.Tables[0].Columns.Contains("StationID"))
                {
                    Ds.Tables[0].Columns["StationID"].SetOrdinal(Ds.Tables[0].Columns.Count - 1);
                }
                else if (Ds.Tables[0].Columns.Contains("LocalityID"))
                {
                    Ds.Tables[0].Columns["LocalityID"].SetOrdinal(Ds.Tables[0].Columns.Count - 1);
                }
                else if (Ds.Tables[0].Columns.Contains("ReferID"))
                {
                    Ds.Tables[0].Columns["ReferID"].SetOrdinal(Ds.Tables[0].Columns.Count - 1);
                }

                // The reorder runs before this loop, so ColNum reflects the final ordinals.
                // Positions start one past the current list size: with 40 entries in ColumnList,
                // the first added column gets 41 and the next gets 42.
                int ColumnPos = ColumnList.Count + 1;

                for (int ColNum = 0; ColNum < Ds.Tables[0].Columns.Count; ColNum++)
                {
                    string Agingfield = "";
                    // A column named, for example, "0-30" or ">90" qualifies, while "Account" does
                    // not. The ID names above contain neither character, so the column moved to
                    // the end is never registered here.
                    if (Ds.Tables[0].Columns[ColNum].ColumnName.Contains("-") || Ds.Tables[0].Columns[ColNum].ColumnName.Contains(">"))
                    {
                        Agingfield = Ds.Tables[0].Columns[ColNum].ColumnName;
                        // The returned column name serves as field name, caption and the later
                        // string argument, and ColNum + 2 passes the data ordinal plus two. For
                        // example, the column at ColNum 5 passes 7.
                        AddAmountColumn(Agingfield, Agingfield, 12, true, true, ColumnPos, true, true, DBNull.Value, ColNum + 2, Agingfield, false);
                        // Advanced only when a column is added, so the positions of the added
                        // columns stay consecutive even when non-matching columns lie between
                        // them.
                        ColumnPos++;
                    }
                }
                return Ds;
            }

            /// <summary>
            /// Appends the fixed grid columns after the base ones, with Pos counting from 0 in call
            /// order. With "L", the IDs take 0 to 3, Account is 4, Area 6, DOW 10, DueAmt 11,
            /// DueDate 12 and Email 13. With any other flag, Account starts at 0.
            /// </summary>
            public override void SetColumnList(string ReportFlag)
            {
                base.SetColumnList(ReportFlag);

                short Pos = 0;

                // ID columns are added only for "L", and they shift every later position up by
                // four.
                if (ReportFlag == "L")
                {
                    AddIDColumn("PKID", "PKID", 10, false, false, Pos++, false);
                    AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, Pos++, false);
                    AddIDColumn("AccID", "AccID", 10, false, false, Pos++, false);
                    AddIDColumn("FKPartyID", "FKPartyID", 10, false, false, Pos++, false);
                }

                // Every flag adds Account at the same position, but both booleans after the width
                // are true only for "L" and "S".
                if (ReportFlag == "L" || ReportFlag == "S")
                {
                    AddStringColumn("Account", "Account", 15, true, true, Pos++, DBNull.Value, false);
                }
                else
                {
                    AddStringColumn("Account", "Account", 15, false, false, Pos++, DBNull.Value, false);
                }

                AddStringColumn("Address", "Address", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Area", "Area", 10, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Country", "Country", 10, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("District", "District", 10, false, false, Pos++, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 12, false, false, Pos++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 12, false, false, Pos++, DBNull.Value, false);

                // "M" adds a Month column before DueAmt, "L" puts DueAmt before DueDate, "D" puts
                // DueDate first, and any other flag adds DueAmt alone.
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

                AddStringColumn("Email", "Email", 15, false, false, Pos++, DBNull.Value, false);

                // Invoice, reference and LR columns exist only for "L", placed between Email and
                // Fax.
                if (ReportFlag == "L")
                {
                    AddDateColumn("EntryDate", "Invoice Date", 12, true, true, Pos++, DBNull.Value, false);
                    AddStringColumn("EntryNo", "Invoice No", 12, true, true, Pos++, DBNull.Value, false);
                    AddDateColumn("RefDate", "RefDate", 12, false, false, Pos++, DBNull.Value, false);
                    AddStringColumn("RefNo", "RefNo", 12, false, false, Pos++, DBNull.Value, false);
                    AddDateColumn("LRDate", "LRDate", 10, false, false, Pos++, DBNull.Value, false);
                    AddStringColumn("LRNo", "LRNo", 10, false, false, Pos++, DBNull.Value, false);
                }

                AddStringColumn("Fax", "Fax", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Locality", "Locality", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 12, false, false, Pos++, DBNull.Value, false);
                AddAmountColumn("NetAmt", "NetAmt", 15, true, true, Pos++, true, true, 'y', false);
                // The integer day-count columns are added through AddColumn with typeof(int),
                // again only for "L".
                if (ReportFlag == "L")
                {
                    AddColumn("NoOfDays", "No Of Days", 12, true, true, DBNull.Value, typeof(int), Pos++, false, false, DBNull.Value, false);
                    AddColumn("OverDueDays", "OverDue Days", 12, true, true, DBNull.Value, typeof(int), Pos++, false, false, DBNull.Value, false);
                }
                AddStringColumn("Party", "Party", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("PartyAlias", "PartyAlias", 12, false, false, Pos++, DBNull.Value, false);
                AddAmountColumn("PDCAmt", "PDCAmt", 12, true, true, Pos++, true, true, 'y', false);
                AddStringColumn("Phone", "Phone", 12, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Quarter", "Quarter", 12, false, false, Pos++, DBNull.Value, false);
                AddAmountColumn("ReceiptAmt", "ReceiptAmt", 12, false, false, Pos++, true, true, 'y', false);
                AddStringColumn("Region", "Region", 12, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("State", "State", 12, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 12, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("TranAlias", "TranAlias", 12, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("TranName", "TranName", 12, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 12, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy", "ReferBy", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy1", "Price/Disc. ReferBy", 30, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 15, false, false, Pos++, DBNull.Value, false);
                AddStringColumn("StockLocation", "StockLocation", 15, false, false, Pos++, DBNull.Value, false);
                // TDS and TradeDisc pass DBNull.Value where the other amount columns pass 'y'.
                AddAmountColumn("TDS", "TDS In Invoice", 15, false, false, Pos++, true, true, DBNull.Value, false);
                AddAmountColumn("TradeDisc", "Discount In Invoice", 15, false, false, Pos++, true, true, DBNull.Value, false);
            }

            /// <summary>
            /// Declares the filter controls after the base parameters. Defaults include "S" for
            /// ReportType, 'A' for GenerateBasis, true for AutoAdjustment and false for PDCAsPaid,
            /// while Ageing is a string TextBox with a null default.
            /// </summary>
            public override void SetParamList(string ReportFlag)
            {
                base.SetParamList(ReportFlag);

                AddParam("Date", "DateTimePicker", typeof(DateTime), ReportFlag, "rgb1", 1, 0, "As on Date", 105, 60, true, null, 1);
                AddParam("Location", "cboLocation", typeof(long), ReportFlag, "rgb1", 2, 11, "Location", 105, 100, true, null, 0);
                AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 3, 5, "Report Type", 105, 100, true, "S", 0);
                AddParam("Ageing", "TextBox", typeof(string), ReportFlag, "rgb2", 4, 8, "Ageing", 50, 90, true, null, 2);
                AddParam("CreditNote", "cboCreditNote", typeof(int), ReportFlag, "rgb2", 5, 20, "Select", 50, 90, true, 0, 0);
                AddParam("Reports", "cboOutReports", typeof(int), ReportFlag, "rgb2", 6, 21, "Reports", 50, 90, true, 0, 0);
                AddParam("GenerateBasis", "cboGenerateBasis", typeof(char), ReportFlag, "rgb2", 7, 13, "Refer By", 70, 95, true, 'A', 0);
                AddParam("BalType", "ComboBox", typeof(String), ReportFlag, "rgb2", 8, 27, "Bal.Type", 70, 95, true, null, 0);
                AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb2", 8, 15, "Series", 65, 65, true, null, 0);
                AddParam("btnAccount", "btnAccountFilter", typeof(string), ReportFlag, "rgb4", 14, 1, "Accounts", 65, 75, true, null, 3);
                AddParam("btnCustomer", "btnCustomerFilter", typeof(string), ReportFlag, "rgb4", 15, 16, "Customer", 65, 75, true, null, 0);
                AddParam("btnReferBy", "btnReferBySales", typeof(string), ReportFlag, "rgb4", 16, 14, "Refer By", 65, 75, true, null, 0);
                AddParam("Account", "cboAccount", typeof(long), ReportFlag, "rgb4", 17, 23, "Account", 100, 90, true, null, 0);
                AddParam("Customer", "cboCustomer", typeof(long), ReportFlag, "rgb4", 18, 24, "Customer", 100, 90, true, null, 0);
                AddParam("ReferBy", "cboReferBy", typeof(long), ReportFlag, "rgb4", 19, 25, "ReferBy", 100, 90, true, null, 0);
                AddParam("AutoAdjustment", "CheckBox", typeof(Boolean), ReportFlag, "rgb3", 9, 26, "Auto Adjustment", 115, 20, true, true, 4);
                AddParam("PDCAsPaid", "CheckBox", typeof(Boolean), ReportFlag, "rgb3", 10, 17, "Consider PDC as Paid", 150, 20, true, false, 0);
                AddParam("ConsiderDueDt", "CheckBox", typeof(Boolean), ReportFlag, "rgb3", 11, 2, "Consider Due Date", 140, 20, true, null, 0);
                AddParam("IncBillNotDue", "CheckBox", typeof(Boolean), ReportFlag, "rgb3", 12, 3, "Include Bill Not Due", 140, 20, true, null, 0);
                AddParam("PrintPreview", "CheckBox", typeof(Boolean), ReportFlag, "rgb3", 13, 22, "Print/Preview Reminder", 140, 20, true, null, 0);


                // At most one of the Area and Station entries is added, since ReportFlag cannot
                // equal both strings; any other flag adds neither.
                if (ReportFlag == "rtabArea")
                {
                    AddParam("Area", "rgbAreaWithoutSP", typeof(string), ReportFlag, "", 20, 7, "Area", 100, 100, true, null, 5);
                }

                if (ReportFlag == "rtabStation")
                {
                    AddParam("Station", "rgbStationWithoutSP", typeof(string), ReportFlag, "", 20, 7, "Station", 100, 100, true, null, 5);
                }
                // Fixed values set after all AddParam calls; OrderByStrPos 7 and ColumnStrPos 6
                // equal the zero-based indices of OrderString and ColumnString in the name array
                // built by blViewData.
                ParamCount = 30;
                OrderByStrPos = 7;
                ColumnStrPos = 6;
            }
        }
    }
}
