/*
 * Lists due purchase order entries for reordering. blViewData sends the date range, batch, color
 * and location switches, the product and location keys and the filter tables to
 * uspReorderPurOrdDtl through GlobalConnection.GetDataSet, using the instance's connection string.
 * SetColumnList builds the same column set for every report flag: order date and number, vendor
 * contact details, then location, product and due quantity columns.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    internal class blReorderPurOrdDtl : blReports
    {
        public blReorderPurOrdDtl()
        {

        }
        public blReorderPurOrdDtl(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }

        /// <summary>
        /// FromDate and ToDate are typed object, so the caller's value, including DBNull, is sent
        /// as it is; the filter tables and strings are also passed unchanged.
        /// </summary>
        public DataSet blViewData(object FromDate, object ToDate, bool BatchWise, bool ColorWise, string InvAttr, 
            DataTable InvAttrFilter, bool LocWiseReorder, long FKProdID, long FKLocationID, string Batch, string Color, DataTable LocationFilter)
        {
            // The procedure parameters are named Minfromdate and Mintodate; names and values are
            // matched by index, so the two arrays must change together.
            String[] ParamName = { "Minfromdate", "Mintodate", "BatchWise", "ColorWise", "InvAttr", "InvAttrFilter", "LocWiseReorder",
                                   "FKProdID", "FKLocationID", "Batch", "Color", "LocationFilter" };
            Object[] ParamValue = { FromDate, ToDate, BatchWise, ColorWise, InvAttr, InvAttrFilter, LocWiseReorder,
                                   FKProdID, FKLocationID, Batch, Color, LocationFilter };
            return SystemClass.GlobalConnection.GetDataSet("uspReorderPurOrdDtl", ParamName, ParamValue, this.ConnectionString);
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            // Each Add call takes the next ColSNo, so call order is column order: Order Date 0,
            // Order No 1, Vendor 2.
            int ColSNo = 0;
            base.AddDateColumn("EntryDate", "Order Date", 12, true, true, ColSNo++);
            base.AddStringColumn("EntryNo", "Order No", 12, true, true, ColSNo++);
            base.AddStringColumn("Vendor", "Vendor", 27, true, true, ColSNo++);
            base.AddStringColumn("Alias", "Alias", 10, false, false, ColSNo++);
            base.AddStringColumn("Address", "Address", 50, false, false, ColSNo++);
            // The data columns Phone1 and Phone2 are captioned Phone and Mobile.
            base.AddStringColumn("Phone1", "Phone", 10, false, false, ColSNo++);
            base.AddStringColumn("Phone2", "Mobile", 10, false, false, ColSNo++);
            base.AddStringColumn("Fax,", "Fax", 10, false, false, ColSNo++);
            base.AddStringColumn("Email", "Email", 20, false, false, ColSNo++);
            base.AddStringColumn("Website", "Website", 20, false, false, ColSNo++);
            // Location and product columns start at position 10, after the ten order and vendor
            // columns.
            base.AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, ColSNo++, true);
            base.AddStringColumn("Location", "Location", 10, true, true, ColSNo++);
            base.AddIDColumn("FKProdID", "FKProdID", 10, false, false, ColSNo++, true);
            base.AddStringColumn("NameToDisplay", "NameToDisplay", 18, true, true, ColSNo++, DBNull.Value, true);
            // ProductAlias follows the system setting IsAliasInProdList in both flag positions
            // instead of a fixed value.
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
            // Qty is captioned Due Qty, and its Unit2 counterpart closes the list.
            base.AddQtyColumn("Qty", "Due Qty", 12, true, true, ColSNo++, false, false, DBNull.Value, false);
            base.AddQtyColumn("QtyUnit2", "Due Qty(Unit2)", 12, false, false, ColSNo++, false, false, DBNull.Value, false);
        }
    }
}
