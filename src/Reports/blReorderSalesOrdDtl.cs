/*
 * Fetches sales order detail rows for one product and location by calling uspReorderSalesOrdDtl,
 * and registers the grid columns for that result. blViewData and SetColumnList do not call each
 * other. The column names listed must match the ones the procedure returns.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
	class blReorderSalesOrdDtl:blReports
	{
		public blReorderSalesOrdDtl()
		{
		}

		/// <summary>
		/// blViewData reads the ConnectionString given here, and SetColumnList reads objSystemDef.
		/// </summary>
		public blReorderSalesOrdDtl(String ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
			: base(ConnectionString, objSystemDef, objReturnTypes)
		{ }

		/// <summary>
		/// This function is used to view data in grid.
		/// </summary>
		/// <returns>Dataset containing data</returns>
		public DataSet blViewData(Object FromDate, Object ToDate, Boolean BatchWise, Boolean ColorWise, String InvAttr,DataTable InvAttrFilter,
							Boolean LocWiseReorder, Boolean PendingSalesOrderByDate, Int64 FKProdID, Int64 FKLocationID,
							String Batch,String Color,DataTable LocationFilter)
		{
			// The 13 names and 13 values pair by position, so FromDate and ToDate are sent as
			// Minfromdate and Mintodate. FKProdID, FKLocationID, Batch and Color go in as single
			// values, next to the InvAttrFilter and LocationFilter tables.
			String[] ParameterNames = { "Minfromdate", "Mintodate", "BatchWise", "ColorWise", "InvAttr", "InvAttrFilter", "LocWiseReorder",
										"PendingSalesOrderByDate", "FKProdID", "FKLocationID", "Batch", "Color", "LocationFilter" };
			object[] parameterValue = { FromDate, ToDate, BatchWise, ColorWise, InvAttr, InvAttrFilter, LocWiseReorder, 
										PendingSalesOrderByDate, FKProdID, FKLocationID, Batch, Color, LocationFilter };
			return (SystemClass.GlobalConnection.GetDataSet("uspReorderSalesOrdDtl", ParameterNames, parameterValue,ConnectionString));
		}

		public override void SetColumnList(String ReportFlag)
		{
			// ReportFlag is only passed to the base; i gives each column below its position from 0
			// in call order.
			base.SetColumnList(ReportFlag);
			int i = 0;

			AddDateColumn("EntryDate", "Order Date", 12, true, true, i++, DBNull.Value, false);
			AddStringColumn("EntryNo", "Order No", 12, true, true, i++, DBNull.Value, false);
			AddStringColumn("Customer", "Customer", 27, true, true, i++, DBNull.Value, false);
			AddStringColumn("Alias", "Alias", 10, false, false, i++, DBNull.Value, false);
			AddStringColumn("Address", "Address", 50, false, false, i++, DBNull.Value, false);
			AddStringColumn("Phone1", "Phone", 10, false, false, i++, DBNull.Value, false);
			AddStringColumn("Phone2", "Mobile", 10, false, false, i++, DBNull.Value, false);
			AddStringColumn("Fax,", "Fax", 10, false, false, i++, DBNull.Value, false);
			AddStringColumn("Email", "Email", 20, false, false, i++, DBNull.Value, false);
			AddStringColumn("Website", "Website", 20, false, false, i++, DBNull.Value, false);

			// Location and product columns follow the customer contact columns.
			AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, i++, true);
			AddStringColumn("Location", "Location", 10, true, true, i++, DBNull.Value, false);
			
			AddIDColumn("FKProdID", "FKProdID", 10, false, false, i++, true);
			AddStringColumn("NameToDisplay", "NameToDisplay", 18, true, true, i++, DBNull.Value, true);
			// Both flags for ProductAlias come from objSystemDef.IsAliasInProdList, unlike the
			// fixed true or false used by the other columns.
			AddStringColumn("ProductAlias", "ProductAlias", 10, objSystemDef.IsAliasInProdList, objSystemDef.IsAliasInProdList, i++, DBNull.Value, false);
			AddStringColumn("NameToPrint", "NameToPrint", 18, false, false, i++, DBNull.Value, false);
			AddStringColumn("Category", "Category", 12, true, true, i++, DBNull.Value, false);
			AddStringColumn("MarketingCo", "MarketingCo", 12, true, true, i++, DBNull.Value, false);
			AddStringColumn("Manufacturer", "Manufacturer", 12, false, false,  i++,  DBNull.Value, false);
			AddStringColumn("Brand", "Brand", 12, true, true, i++, DBNull.Value, false);
			AddStringColumn("Strength", "Strength", 12, true, true, i++, DBNull.Value, false);
			AddQtyColumn("CaseLot", "Case Lot", 12, false, false, i++, false, false, DBNull.Value, true);
			AddColumn("BoxSize", "Box Size", 12, false, false, null, typeof(int), i++, false, false, DBNull.Value, true);
			AddStringColumn("Batch", "Batch", 12, true, true, i++, DBNull.Value, true);
			AddStringColumn("Color", "Color", 12, true, true, i++, DBNull.Value, true);
			// Qty is labelled Due Qty, and QtyUnit2 after it holds the same quantity in the second
			// unit.
			AddQtyColumn("Qty", "Due Qty", 12, true, true, i++, false, false,DBNull.Value, false);
			AddQtyColumn("QtyUnit2", "Due Qty(Unit2)", 12, false, false, i++, false, false, DBNull.Value, false);
		}
	}
}
