/*
 * Lists due order book entries for reordering. blViewData sends the same twelve named values as
 * the other reorder detail reports to uspReorderOrderBookDtl through GlobalConnection.GetDataSet,
 * using the instance's connection string. SetColumnList describes the resulting columns the same
 * way for every report flag, starting at location and product, with no entry date, number or party
 * columns.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    internal class blReorderOrderBookDtl : blReports
    {
        public blReorderOrderBookDtl()
        {
        }
        public blReorderOrderBookDtl(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        /// <summary>
        /// The dates are passed as object, so a DBNull or any other value reaches the procedure
        /// unchanged.
        /// </summary>
        public DataSet blViewData(object FromDate, object ToDate, bool BatchWise, bool ColorWise, string InvAttr, DataTable InvAttrFilter, bool LocWiseReorder, long FKProdID, long FKLocationID, string Batch, string Color, DataTable LocationFilter)
        {
            // Names and values pair by index across the two twelve-entry arrays, so both must
            // change together.
            String[] ParamName = { "Minfromdate", "Mintodate", "BatchWise", "ColorWise", "InvAttr", "InvAttrFilter", "LocWiseReorder", "FKProdID", "FKLocationID", "Batch", "Color", "LocationFilter" };
            Object[] ParamValue = { FromDate, ToDate, BatchWise, ColorWise, InvAttr, InvAttrFilter, LocWiseReorder, FKProdID, FKLocationID, Batch, Color, LocationFilter };
            return SystemClass.GlobalConnection.GetDataSet("uspReorderOrderBookDtl", ParamName, ParamValue, this.ConnectionString);
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            // ColSNo gives each column the next position; FKLocationID is column 0 and Location
            // column 1.
            int ColSNo = 0;
            base.AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, ColSNo++, true);
            base.AddStringColumn("Location", "Location", 10, true, true, ColSNo++);
            base.AddIDColumn("FKProdID", "FKProdID", 10, false, false, ColSNo++, true);
            base.AddStringColumn("NameToDisplay", "NameToDisplay", 18, true, true, ColSNo++, DBNull.Value, true);
            // ProductAlias is shown according to the system setting IsAliasInProdList, not a fixed
            // flag.
            base.AddStringColumn("ProductAlias", "ProductAlias", 10, objSystemDef.IsAliasInProdList, objSystemDef.IsAliasInProdList, ColSNo++);

            base.AddStringColumn("NameToPrint", "NameToPrint", 18, false, false, ColSNo++);
            base.AddStringColumn("Category", "Category", 12, true, true, ColSNo++);
            base.AddStringColumn("MarketingCo", "MarketingCo", 12, true, true, ColSNo++);
            base.AddStringColumn("Manufacturer", "Manufacturer", 12, false, false, ColSNo++);
            base.AddStringColumn("Brand", "Brand", 12, true, true, ColSNo++);
            base.AddStringColumn("Strength", "Strength", 12, true, true, ColSNo++);
            base.AddQtyColumn("CaseLot", "Case Lot", 12, false, false, ColSNo++, false, false, DBNull.Value, true);
            base.AddColumn("BoxSize", "Box Size", 12, false, false, null, typeof(Int32), ColSNo++, false, false, DBNull.Value, true);
            base.AddStringColumn("Batch", "Batch", 12, true, true, ColSNo++, DBNull.Value, true);
            base.AddStringColumn("Color", "Color", 12, true, true, ColSNo++, DBNull.Value, true);
            // Qty is captioned Due Qty; the Unit2 quantity follows it as the last column.
            base.AddQtyColumn("Qty", "Due Qty", 12, true, true, ColSNo++, false, false, DBNull.Value, false);
            base.AddQtyColumn("QtyUnit2", "Due Qty(Unit2)", 12, false, false, ColSNo++, false, false, DBNull.Value, false);
        }
    }
}
