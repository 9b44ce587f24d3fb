/*
 * Lists due indent entries for reordering. blViewData sends the date range, batch, color and
 * location switches, the product and location keys and the filter tables to uspReorderIndentDtl
 * through GlobalConnection.GetDataSet, using the instance's connection string. SetColumnList
 * describes that result's columns. The column set does not depend on the report flag; the flag is
 * only passed to the base method.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    internal class blReorderIndentDtl : blReports
    {
        public blReorderIndentDtl()
        {
        }
        public blReorderIndentDtl(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        /// <summary>
        /// FromDate and ToDate are typed object, so whatever value the caller gives, including
        /// DBNull, goes to the procedure as it is.
        /// </summary>
        public DataSet blViewData(object FromDate, object ToDate, bool BatchWise, bool ColorWise, string InvAttr, DataTable InvAttrFilter, bool LocWiseReorder, long FKProdID, long FKLocationID, string Batch, string Color, DataTable LocationFilter)
        {
            // Names and values pair by index; the dates go out as Minfromdate and Mintodate.
            String[] ParamName = { "Minfromdate", "Mintodate", "BatchWise", "ColorWise", "InvAttr", "InvAttrFilter", "LocWiseReorder", "FKProdID", "FKLocationID", "Batch", "Color", "LocationFilter" };
            Object[] ParamValue = { FromDate, ToDate, BatchWise, ColorWise, InvAttr, InvAttrFilter, LocWiseReorder, FKProdID, FKLocationID, Batch, Color, LocationFilter };
            return SystemClass.GlobalConnection.GetDataSet("uspReorderIndentDtl", ParamName, ParamValue, this.ConnectionString);
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            // Each Add call takes the next ColSNo, so call order is column order: Indent Date 0,
            // Indent No 1, To Location 2, and so on.
            int ColSNo = 0;
            base.AddDateColumn("EntryDate", "Indent Date", 12, true, true, ColSNo++);
            base.AddStringColumn("EntryNo", "Indent No", 12, true, true, ColSNo++);
            base.AddStringColumn("ToLocation", "To Location", 27, true, true, ColSNo++);
            base.AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, ColSNo++, true);
            base.AddStringColumn("Location", "Location", 10, true, true, ColSNo++);
            base.AddIDColumn("FKProdID", "FKProdID", 10, false, false, ColSNo++, true);
            base.AddStringColumn("NameToDisplay", "NameToDisplay", 18, true, true, ColSNo++, DBNull.Value, true);
            // ProductAlias follows the system setting IsAliasInProdList, passed in both flag
            // positions where the other columns pass fixed true or false values.
            base.AddStringColumn("ProductAlias", "ProductAlias", 10, objSystemDef.IsAliasInProdList, objSystemDef.IsAliasInProdList, ColSNo++);
            base.AddStringColumn("NameToPrint", "NameToPrint", 18, false, false, ColSNo++);
            base.AddStringColumn("Category", "Category", 12, true, true, ColSNo++);
            base.AddStringColumn("MarketingCo", "MarketingCo", 12, true, true, ColSNo++);
            base.AddStringColumn("Manufacturer", "Manufacturer", 12, false, false, ColSNo++);
            base.AddStringColumn("Brand", "Brand", 12, true, true, ColSNo++);
            base.AddStringColumn("Strength", "Strength", 12, true, true, ColSNo++);
            // CaseLot through Color pass a trailing true; the two due quantity columns that follow
            // pass false.
            base.AddQtyColumn("CaseLot", "Case Lot", 12, false, false, ColSNo++, false, false, DBNull.Value, true);
            base.AddColumn("BoxSize", "Box Size", 12, false, false, null, typeof(Int32), ColSNo++, false, false, DBNull.Value, true);
            base.AddStringColumn("Batch", "Batch", 12, true, true, ColSNo++, DBNull.Value, true);
            base.AddStringColumn("Color", "Color", 12, true, true, ColSNo++, DBNull.Value, true);
            base.AddQtyColumn("Qty", "Due Qty", 12, true, true, ColSNo++, false, false, DBNull.Value, false);
            base.AddQtyColumn("QtyUnit2", "Due Qty(Unit2)", 12, false, false, ColSNo++, false, false, DBNull.Value, false);
        }
    }
}
