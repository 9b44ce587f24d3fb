/*
 * Gathers a product's rate and stock data into one DataSet. blViewData starts with the product row
 * and its rate detail rows from blRateAndLotStockRpt. It then adds either location-wise or
 * lot-wise stock detail, depending on LocationWise, followed by vendor and vendor scheme
 * information. blRateAndLotStockRpt fills each rate row's NetSaleRate, either by copying SaleRate
 * or by adding a tax amount computed through blTran. Each helper calls one stored procedure and
 * names its table so that the table can be found in the combined set.
 */
using System;
using System.Data;

using GeneralClass;
using SystemClass;
using static SystemClass.General;

namespace BL.Reports
{
	internal class blRateAndLockStock : blReports
	{
		public blRateAndLockStock()
		{
		}
		public blRateAndLockStock(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString,objSystemDef,objReturnTypes) 
		{
		}
		
		/// <summary>
		/// The resulting table order is product, rate detail, then Lot_Detail or Loc_Detail, then
		/// ProductVendor_Info and ProductVendor_SchemeInfo, so code that reads tables by index must
		/// follow this order.
		/// </summary>
		public DataSet blViewData(long ProdId, string LocationID, bool LocationWise)
		{
			DataSet ds = new DataSet();
			ds.Merge(blRateAndLotStockRpt(ProdId, LocationID, LocationWise));
			if(LocationWise)
			{
				// Copy returns a table with no owning DataSet, which Tables.Add requires. Only one
				// of the two detail tables is added per call.
				ds.Tables.Add(blRateLocDtlGet(ProdId, LocationID).Copy());
			}
			else
			{
				ds.Tables.Add(blRateLotDtlGet(ProdId, LocationID).Copy());
			}
			ds.Tables.Add(blProductVendorInfo(ProdId).Copy());
			ds.Tables.Add(blProductVendorSchemeInfo(ProdId, LocationID).Copy());
			return ds;
		}
		private DataSet blRateAndLotStockRpt(long ProdId, string LocationID, bool LocationWise)
		{
			CommonUI.blTaxMas BLTaxMasterObj = new CommonUI.blTaxMas(ConnectionString, objSystemDef, objReturnTypes);
			Inventory.blProdCategory blProdCategoryObj = new Inventory.blProdCategory(ConnectionString, objSystemDef, objReturnTypes);
			Main.blTran blTranObj = new Main.blTran();
			DataSet ds = new DataSet();
			string[] Param = {"MainID", "LocationID"};
			// The product lookup is sent LocationID 0, not the caller's location. The rate detail
			// query below receives the caller's LocationID and LocationWise.
			object[] Value = {ProdId, 0};
			string[] Data = {"MainID", "LocationID", "LocationWise"};
			object[] ObjData = {ProdId, LocationID, LocationWise};
			ds.Tables.Add(GlobalConnection.GetDataTable("uspProductGet", Param, Value, ConnectionString));
			ds.Tables.Add(GlobalConnection.GetDataTable("uspRLStkRptRateDtlGet", Data, ObjData, ConnectionString));
			
			// The tax rate is reached through a chain: the product's FKProdCatgID loads its
			// category, the category's FKSaleTaxID loads the tax master, and the tax master
			// supplies TaxRate. Each step reads Rows[0], so a missing product, category or tax
			// record throws instead of yielding an empty result.
			blProdCategoryObj.blGetUniqueData(BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FKProdCatgID"]), FormMode.Show);
			DataSet dsProduct = blProdCategoryObj.dsProdCategory;
			Int64 SaleTaxId = BrironexConvert.ToInt64(dsProduct.Tables[0].Rows[0]["FKSaleTaxID"]);
			//vatrate
			BLTaxMasterObj.blGetUniqueData(SaleTaxId, FormMode.Show);
			DataSet dsSaleTax = BLTaxMasterObj.dsMaster;
			Decimal vatrate = BrironexConvert.ToDecimal(dsSaleTax.Tables[0].Rows[0]["TaxRate"]);
			
			// These variables are declared once, outside the row loop, and passed by ref. Whatever
			// blCalculateTaxAmt leaves in them for one rate row is what they hold at the next
			// row's call.
			decimal lrValue = decimal.Zero,tempTotalProdVal = decimal.Zero,tempTotalTaxVal = decimal.Zero, tempTotalAdjVal = decimal.Zero;
			decimal PurRate1 = decimal.Zero, AddedTax = decimal.Zero;decimal TaxableVal = decimal.Zero, AddedTaxableVal = decimal.Zero;
			decimal AddPartySchAmt=decimal.Zero, NetDiscAmt = decimal.Zero,IncTradeDiscAmt = decimal.Zero, IncLotDiscAmt = decimal.Zero,
					IncAddDiscAmt = decimal.Zero, IncNetDiscAmt = decimal.Zero, LRDiscAmt=decimal.Zero,LRDiscRate=decimal.Zero;
			decimal OutAmt1 = decimal.Zero, OutAmt2 = decimal.Zero, OutAmt3 = decimal.Zero, OutAmt4 = decimal.Zero, OutAmt5 = decimal.Zero;
			bool ApplicableAE = false, ApplicableED = false;string FirstTaxName = "";
            foreach (DataRow dr in ds.Tables[1].Rows)
			{
				// When rates already include tax, NetSaleRate is simply SaleRate and no tax call
				// is made.
				if(objSystemDef.RateInclusiveTax)
				{
                    dr["NetSaleRate"] = BrironexConvert.ToDecimal(dr["SaleRate"]);
                }
                else
                { 
                    // The product's MRPSaleRateUnit is passed for every unit argument, SaleRate is
                    // passed three times, and the character 'S' is passed as well. Only the return
                    // value is used: it is added to SaleRate, so a SaleRate of 100 with a returned
                    // 12 gives a NetSaleRate of 112.
                    lrValue = blTranObj.blCalculateTaxAmt(SaleTaxId,
                                                        ProdId,
                                                        BrironexConvert.ToBoolean(dr["AddLT"]),
                                                        BrironexConvert.ToDecimal(dr["MRP"]),
                                                        BrironexConvert.ToChar(ds.Tables[0].Rows[0]["MRPSaleRateUnit"]),
                                                        BrironexConvert.ToDecimal(dr["SaleRate"]),
                                                        BrironexConvert.ToChar(ds.Tables[0].Rows[0]["MRPSaleRateUnit"]),
                                                        Decimal.One,
                                                        BrironexConvert.ToChar(ds.Tables[0].Rows[0]["MRPSaleRateUnit"]),
                                                        Decimal.Zero,
                                                        BrironexConvert.ToChar(ds.Tables[0].Rows[0]["MRPSaleRateUnit"]),
                                                        BrironexConvert.ToDecimal(ds.Tables[0].Rows[0]["ProdConv1"]),
                                                        BrironexConvert.ToDecimal(dr["SaleRate"]),
                                                        BrironexConvert.ToDecimal(dr["SaleRate"]),
                                                        ref tempTotalProdVal,
                                                        ref tempTotalTaxVal,
                                                        ref tempTotalAdjVal,
                                                        ref PurRate1,
                                                        ref AddedTax,
                                                        ref TaxableVal,
                                                        ref AddedTaxableVal,
                                                        ref ApplicableAE,
                                                        ref ApplicableED,
                                                        ref FirstTaxName,
                                                        'S',
                                                        ref AddPartySchAmt,
                                                        ref NetDiscAmt,
                                                        ref IncTradeDiscAmt,
                                                        ref IncLotDiscAmt,
                                                        ref IncAddDiscAmt,
                                                        ref IncNetDiscAmt,
                                                        ref LRDiscRate,
                                                        ref LRDiscAmt,
                                                        ref OutAmt1,
                                                        ref OutAmt2,
                                                        ref OutAmt3,
                                                        ref OutAmt4,
                                                        ref OutAmt5);
                    dr["NetSaleRate"] = BrironexConvert.ToDecimal(dr["SaleRate"]) + lrValue;
                }					
            }
			
			// Setting these to null only drops the local references; the returned ds still holds
			// both tables.
			BLTaxMasterObj = null;
			blProdCategoryObj = null;
			blTranObj = null;
			return ds;
		}
		private DataTable blProductVendorInfo(long ProdId)
		{
			DataTable dt = new DataTable();
			string[] Param = { "ProdId" };
			object[] Value = { ProdId };
			dt = GlobalConnection.GetDataTable("uspProductVendorInfoRpt", Param, Value, ConnectionString);
			// The fixed table name lets callers find this table in the combined DataSet by name
			// rather than by position.
			dt.TableName = "ProductVendor_Info";
			return dt;
		}
		private DataTable blProductVendorSchemeInfo(long ProdID, string LocationID)
		{
			DataTable dt = new DataTable();
			string[] Param = { "ProdID", "LocationID" };
			object[] Value = { ProdID, LocationID };
			dt = GlobalConnection.GetDataTable("uspProductVendorSchemeInfoRpt", Param, Value, ConnectionString);
			dt.TableName = "ProductVendor_SchemeInfo";
			return dt;
		}
		private DataTable blRateLotDtlGet(long ProdId,string LocationID)
		{
			DataTable dt = new DataTable();
			string[] Param = {"ProdID","LocationID"};
			object[] Value = {ProdId,LocationID};
			dt = GlobalConnection.GetDataTable("uspRLStkRptLotDtlGet",Param,Value,ConnectionString);
			// Lot_Detail and Loc_Detail come from separate procedures that take the same ProdID
			// and LocationID, and blViewData adds only one of them per call.
			dt.TableName = "Lot_Detail";
			return dt;
		}
		private DataTable blRateLocDtlGet(long ProdId,string LocationID)
		{
			DataTable dt = new DataTable();
			string[] Param = {"ProdID","LocationID"};
			object[] Value = {ProdId,LocationID};
			dt = GlobalConnection.GetDataTable("uspRLStkRptLocDtlGet",Param,Value,ConnectionString);
			dt.TableName = "Loc_Detail";
			return dt;
		}
	}
}
