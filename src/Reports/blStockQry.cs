/*
 * Runs a stock lookup through uspStockQuery, filtered by barcode, lot, manufacturer group, colour,
 * batch, MRP, nil-stock lots, product and location. blViewData turns blank inputs into nulls
 * before it hands nine named parameters to blGetReportData. SetColumnList builds the product, lot
 * and stock columns, then marks the product ID column as mandatory.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Reports
{
	class blStockQry : blReports
	{
		public blStockQry()
		{
			GetDataSP = "uspStockQuery";
		}
		public blStockQry(string ConnectionString, SystemClass.SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
		{
			GetDataSP = "uspStockQuery";
		}
		/// <summary>
		/// Lot 0 and an empty VendorID, color or batch are sent as null, while Barcode and MRP are
		/// passed unchanged, so a zero barcode or MRP reaches the procedure as 0, not null. For
		/// example, Lot 0 with batch "" sends both FKLotID and Batch as null; a null string does
		/// not equal "" and is forwarded as null anyway.
		/// </summary>
		public DataSet blViewData( Int64 Barcode, Int64 Lot, string VendorID, string color, string batch,decimal MRP,bool ShowNilStock, DataTable ProductFilter,DataTable LocationFilter)
		{
            string strLotNo;
            if (Lot == 0)
            {
                strLotNo = null;
            }
            else
            {
                strLotNo = GeneralClass.BrironexConvert.ToString(Lot);
            }
            string[] ParmName = { "Barcode", "FKLotID", "FKMfgGroupID", "Color", "Batch", "MRP", "NilStockLots", "ProductFilter","FilterLocation" };
            object[] param = { Barcode, strLotNo, VendorID == "" ? null : VendorID, color == "" ? null : color, batch == "" ? null : batch, MRP, ShowNilStock, ProductFilter,LocationFilter };
                return blGetReportData(ParmName, param);
        }

		public override void SetColumnList(string ReportFlag)
		{
			base.SetColumnList(ReportFlag);

			int Ord = 0;
			AddProductColumns(ref Ord, true,false);
			AddLotColumns(ref Ord, true, false);
			

			AddStockColumns(ref Ord, true, true);

            AddIDColumn("PKLocationID", "PKLocationID", 15, false, false, Ord++, false);

            // Runs after the helper calls, so FKProdID is marked mandatory only if one of them
            // added it; when no such column exists, Find yields null and the flag is skipped.
            SystemClass.General.ColumnStr ColStr = null;
            ColStr = ColumnList.Find(x => x.FieldName == "FKProdID");
            if (ColStr != null)
            {
                ColStr.IsMandatory = true;
            }
        }

		public override void SetParamList(string ReportFlag)
		{
			base.SetParamList(ReportFlag);


            AddParam("Barcode", "LongIntTextBox", typeof(System.Int64), "rtabHome", "rgb1", 1, 0, "Barcode", 90, 100,true);
            AddParam("Lot", "cboLot", typeof(System.Int64), "rtabHome", "rgb1", 2, 1, "Lot", 90, 100,true);
            AddParam("Vendor", "cboVendor", typeof(System.String), "rtabHome", "rgb1", 3, 2, "Manufacturer", 90, 100,true);
            AddParam("Color", "cboColor", typeof(System.String), "rtabHome", "rgb2", 4, 3, "Color", 60, 100,true);
            AddParam("batch", "TextBox", typeof(System.String), "rtabHome", "rgb2", 5, 4, "Batch", 60, 100, true);
            AddParam("MRP", "AmountBox", typeof(System.Decimal), "rtabHome", "rgb2", 6, 5, "MRP", 60, 100, true);
            AddParam("ShowNilStock", "CheckBox", typeof(System.Boolean), "rtabHome", "rgb3", 7, 6, "Show Nil Stock Lots", 130, 20);
            AddParam("Product","btnProductFilter", typeof(string), "rtabHome", "rgb4", 8, 7, "Product", 100, 100);

            ParamCount = 9;
		}

    }
}
