/*
 * Builds a return status report in one of three modes: adjusted, pending or received. Both
 * constructors point the inherited data fetch at the stored procedure uspReturnStatusReport.
 * blViewData turns the caller's option flags into a single mode letter and passes it, with the
 * date range and four filter tables, to blGetReportData. SetColumnList uses the same letters, "A"
 * and "P" with every other value as the fallback, to pick a column layout. SetParamList declares
 * the date range, the three mode radio buttons and the filter buttons. Both overrides call their
 * base version first and then append to what it set up.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    class blReturnStatusRpt : blReports
    {
        /// <summary>
        /// The parameterless constructor only sets the procedure name, so connection, system and
        /// return-type settings stay as blReports' own parameterless constructor leaves them.
        /// </summary>
        public blReturnStatusRpt()
        {
            GetDataSP = "uspReturnStatusReport";
        }

        /// <summary>
        /// Hands the connection and settings objects to blReports and then sets the procedure name,
        /// because the base constructor does not receive it.
        /// </summary>
        public blReturnStatusRpt(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspReturnStatusReport";
        }

        /// <summary>
        /// Returns the DataSet from blGetReportData for the given dates, mode and filter tables.
        /// The Received argument is never read: any call where Adjusted and Pending are both false
        /// runs as received.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, bool Adjusted, bool Pending, bool Received,
            DataTable ProductFilter, DataTable LocationFilter, DataTable PartyFilter, DataTable ReturnType)
        {
            char StrReportType;

            // Adjusted takes priority over Pending. For example, Adjusted=true with Pending=true
            // sends 'A', and Adjusted=false with Pending=false sends 'R' whatever Received holds.
            if (Adjusted)
                StrReportType = 'A';
            else if ( Pending )
                StrReportType = 'P';
            else
                StrReportType = 'R';

            // The names and values are matched by position, so both arrays must keep the same
            // length and order. Adding a parameter means inserting it at the same index in each.
            string[] StrParamName = { "FromDate", "ToDate", "StrReportType", "ProductFilter", "LocationFilter", "PartyFilter", "ReturnType" };
            object[] StrParamValue = { FromDate, ToDate, StrReportType, ProductFilter, LocationFilter, PartyFilter, ReturnType };

            return blGetReportData( StrParamName, StrParamValue );
        }

        /// <summary>
        /// Rebuilds the column list for one report mode. The variable i gives each added column its
        /// position, counting up from 0 in the order of the calls. Moving a line therefore
        /// renumbers every column after it.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            int i = 0;
            // Comparison is exact and case-sensitive. A lowercase "a", a null or any letter other
            // than "A" or "P" falls through to the final branch.
            if ( ReportFlag == "A")
            {
                // Every branch calls the base version before adding its own columns, so whatever
                // the base adds comes before RowNo in ColumnList.
                base.SetColumnList(ReportFlag);

                // RowNo is added through the general AddColumn with an Int64 type rather than a
                // typed helper, and is passed false for both leading flags like EntryNo and
                // CrEntryNo.
                AddColumn("RowNo", "RowNo", 10, false, false, DBNull.Value, typeof(Int64), i++, false, false, DBNull.Value, false);
                // In the adjusted layout the Cr-prefixed columns come first and the plain
                // TranAlias to TaxAmt group follows them.
                AddStringColumn("CrTranAlias", "CrTranAlias", 18, true, true, i++, DBNull.Value, false);
                AddStringColumn("CrSeriesNo", "CrSeriesNo", 15, true, true, i++, DBNull.Value, false);
                AddStringColumn("CrEntryNo", "CrEntryNo", 15, false, false, i++, DBNull.Value, false);
                AddStringColumn("CrEntryDate", "CrEntryDate", 15, true, true, i++, DBNull.Value, false);
                AddStringColumn("Customer", "Customer", 25, true, true, i++, 'x', false);
                AddStringColumn("Station", "Station", 18, true, true, i++, 'x', false);
                AddAmountColumn("CrNetAmt", "CrNetAmt", 18, true, true, i++, false, false, 'y', false);
                AddStringColumn("ReturnTypeDesc", "ReturnTypeDesc", 18, true, true, i++, DBNull.Value, false);
                AddStringColumn("ProductName", "Product Name", 25, true, true, i++, DBNull.Value, false);
                AddQtyColumn("CrQty", "CrQty", 10, true, true, i++, false, false, 'y', false);
                AddAmountColumn("CrMRP", "CrMRP", 13, true, true, i++, false, false, 'y', false);
                AddAmountColumn("CrTradeDisc", "CrTradeDisc", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("CrTradeDiscAmt", "CrTradeDiscAmt", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("CrAmount", "CrAmount", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("CrTaxAmt", "CrTaxAmt", 18, true, true, i++, false, false, 'y', false);
                AddStringColumn("TranAlias", "TranAlias", 15, true, true, i++, DBNull.Value, false);
                AddStringColumn("SeriesNo", "SeriesNo", 10, true, true, i++, DBNull.Value, false);
                AddStringColumn("EntryNo", "EntryNo", 15, false, false, i++, DBNull.Value, false);
                AddStringColumn("EntryDate", "EntryDate", 15, true, true, i++, DBNull.Value, false);
                AddQtyColumn("Qty", "Qty", 10, true, true, i++, false, false, 'y', false);
                AddAmountColumn("MRP", "MRP", 13, true, true, i++, false, false, 'y', false);
                AddAmountColumn("TradeDisc", "TradeDisc", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("TradeDiscAmt", "TradeDiscAmt", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("Amount", "Amount", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, i++, false, false, 'y', false);
            }
            else if ( ReportFlag == "P" )
            {
                // The pending layout adds DueQty after Qty, has no Cr-prefixed columns, and ends
                // with TaxAmt1 after Amount.
                base.SetColumnList(ReportFlag);

                AddColumn("RowNo", "RowNo", 10, false, false, DBNull.Value, typeof(Int64), i++, false, false, DBNull.Value, false);
                AddStringColumn("TranAlias", "TranAlias", 15, true, true, i++, DBNull.Value, false);
                AddStringColumn("SeriesNo", "SeriesNo", 15, true, true, i++, DBNull.Value, false);
                AddStringColumn("EntryNo", "EntryNo", 15, false, false, i++, 'x', false);
                AddStringColumn("EntryDate", "EntryDate", 18, true, true, i++, DBNull.Value, false);
                AddStringColumn("Customer", "Customer", 25, true, true, i++, 'x', false);
                AddStringColumn("Station", "Station", 18, true, true, i++, DBNull.Value, false);
                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("GrossAmt", "GrossAmt", 18, true, true, i++, false, false, 'y', false);
                AddStringColumn("ReturnTypeDesc", "ReturnTypeDesc", 18, true, true, i++, DBNull.Value, false);
                AddStringColumn("ProductName", "Product Name", 25, true, true, i++, DBNull.Value, false);
                AddQtyColumn("Qty", "Qty", 12, true, true, i++, false, false, 'y', false);
                AddQtyColumn("DueQty", "DueQty", 12, true, true, i++, false, false, 'y', false);
                AddAmountColumn("MRP", "MRP", 12, true, true, i++, false, false, 'y', false);
                AddAmountColumn("TradeDisc", "TradeDisc", 15, true, true, i++, false, false, 'y', false);
                AddAmountColumn("TradeDiscAmt", "TradeDiscAmt", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("Amount", "Amount", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("TaxAmt1", "TaxAmt1", 18, true, true, i++, false, false, 'y', false);
            }
            else 
            {
                // This fallback layout serves "R" and any other flag. It puts the plain document
                // columns first, then DtlTotalAftDisc and DtlTaxAmt, then the Cr-prefixed group.
                // Its widths differ from the adjusted layout for several shared columns, such as
                // TradeDiscAmt at 20 versus 18.
                base.SetColumnList(ReportFlag);

                AddColumn("RowNo", "RowNo", 10, false, false, DBNull.Value, typeof(Int64), i++, false, false, DBNull.Value, false);
                AddStringColumn("TranAlias", "TranAlias", 15, true, true, i++, DBNull.Value, false);
                AddStringColumn("SeriesNo", "SeriesNo", 15, true, true, i++, DBNull.Value, false);
                AddStringColumn("EntryNo", "EntryNo", 15, false, false, i++, DBNull.Value, false);
                AddStringColumn("EntryDate", "EntryDate", 18, true, true, i++, DBNull.Value, false);
                AddStringColumn("Customer", "Customer", 25, true, true, i++, 'x', false);
                AddStringColumn("Station", "Station", 18, true, true, i++, 'x', false);
                AddAmountColumn("NetAmt", "NetAmt", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("GrossAmt", "GrossAmt", 18, true, true, i++, false, false, 'y', false);
                AddStringColumn("ReturnTypeDesc", "ReturnTypeDesc", 18, true, true, i++, DBNull.Value, false);
                AddStringColumn("ProductName", "Product Name", 25, true, true, i++, DBNull.Value, false);
                AddQtyColumn("Qty", "Qty", 10, true, true, i++, false, false, 'y', false);
                AddAmountColumn("MRP", "MRP", 12, true, true, i++, false, false, 'y', false);
                AddAmountColumn("TradeDisc", "TradeDisc", 15, true, true, i++, false, false, 'y', false);
                AddAmountColumn("TradeDiscAmt", "TradeDiscAmt", 20, true, true, i++, false, false, 'y', false);
                AddAmountColumn("DtlTotalAftDisc", "DtlTotalAftDisc", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("DtlTaxAmt", "DtlTaxAmt", 18, true, true, i++, false, false, 'y', false);
                AddStringColumn("CrTranAlias", "CrTranAlias", 18, true, true, i++, DBNull.Value, false);
                AddStringColumn("CrSeriesNo", "CrSeriesNo", 15, true, true, i++, DBNull.Value, false);
                AddStringColumn("CrEntryNo", "CrEntryNo", 18, false, false, i++, DBNull.Value, false);
                AddStringColumn("CrEntryDate", "CrEntryDate", 18, true, true, i++, DBNull.Value, false);
                AddQtyColumn("CrQty", "CrQty", 10, true, true, i++, false, false, 'y', false);
                AddAmountColumn("CrAmount", "CrAmount", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("CrTaxAmt", "CrTaxAmt", 18, true, true, i++, false, false, 'y', false);
                AddAmountColumn("CrMRP", "CrMRP", 12, true, true, i++, false, false, 'y', false);
                AddAmountColumn("CrTradeDisc", "CrTradeDisc", 15, true, true, i++, false, false, 'y', false);
                AddAmountColumn("CrTradeDiscAmt", "CrTradeDiscAmt", 20, true, true, i++, false, false, 'y', false);
            }

            // Runs after whichever branch was taken, so it overrides the flags passed when
            // SeriesNo was added. Find returns only the first column named SeriesNo. Each branch
            // adds one, so the check only matters if that column is removed.
            SystemClass.General.ColumnStr Col = ColumnList.Find(x => x.FieldName == "SeriesNo");
            if (Col != null)
            {
                // Forces SeriesNo to be shown, printed and mandatory in every mode, while EntryNo
                // and CrEntryNo keep the false flags they were added with.
                Col.Visible = true;
                Col.Print = true;
                Col.IsMandatory = true;
            }
        }

        public override void SetParamList(string ReportFlag)
        {
            // The base parameters are added first, and the report's own controls are added after
            // them.
            base.SetParamList( ReportFlag );

            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true, null, 0);
            // The three options share group "rgb1". OptAdjusted is the only one passed true where
            // its two siblings are passed false.
            AddParam("OptAdjusted", "RadioButton", typeof(bool), "rtabHome", "rgb1", 2, 2, "Adjusted", 150, 50, true, true, 0);
            AddParam("OptPending", "RadioButton", typeof(bool), "rtabHome", "rgb1", 3, 3, "Pending", 150, 50, true, false, 0);
            AddParam("OptReceived", "RadioButton", typeof(bool), "rtabHome", "rgb1", 4, 4, "Received", 150, 50, true, false, 0);
            // Product, Customer and ReturnType share group "rgb2". Their two ordering numbers
            // differ, running 5/5, 6/7 and 7/8.
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 5, 5, "Product", 100, 100, true, null, 0);
            AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb2", 6, 7, "Customer", 100, 100, true, null, 0);
            AddParam("ReturnType", "btnReturnType", typeof(string), "rtabHome", "rgb2", 7, 8, "Return Type", 100, 100, true, null, 0);

            // Assigned after base.SetParamList and every AddParam call, so 9 is the value left in
            // ParamCount whatever the base method set.
            ParamCount = 9;
        }
    }
}
