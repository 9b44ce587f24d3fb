/*
 * Builds the reorder report. blViewData picks a stored procedure from SpFlag and ProductWise and
 * passes the filters through GlobalConnection.GetDataSet as parallel name and value arrays. It
 * then adds derived columns to the first returned table. These columns split the fixed-width
 * PurchaseDtl text into vendor and last-invoice fields and add a Rate column for the main run.
 * When ShowBestVendor is set, SetVendorDetail and blSetBestVendorOfProduct fill three vendor slots
 * per row, querying blPurchaseOrderBook once per row. SetColumnList parses a marker-delimited
 * ReportFlag and registers grid columns by the same names, so the two methods must stay in step.
 */
using SystemClass;
using System;
using System.Data;

namespace BL.Reports
{
	/// <summary>
	/// The three-argument constructor hands ConnectionString, objSystemDef and objReturnTypes to
	/// blReports, and the methods below read those members.
	/// </summary>
	class blReorderReport : blReports
	{
		/// <summary>
		/// Passes no connection string or system settings to the base, while blViewData and
		/// blSetBestVendorOfProduct both read ConnectionString and objSystemDef.
		/// </summary>
		public blReorderReport()
		{
		}

		/// <summary>
		/// blSetBestVendorOfProduct later passes these same three values on to each
		/// blPurchaseOrderBook it creates.
		/// </summary>
		public blReorderReport(String ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
		{
		}

		/// <summary>
		/// This function is used to view data in grid.
		/// </summary>
		/// <returns>Dataset containing data</returns>
		public DataSet blViewData(Object MinfromDate, Object MintoDate, Object MaxfromDate,
						Object MaxtoDate, Boolean IsMaxProdWise, Boolean IsMinProdWise, DataTable FilterProduct,
						DataTable FilterLocation, DataTable FilterVendor, Boolean ConsiderMinSalesOrder, Boolean ConsiderMinIndent,
						Boolean ConsiderMinPendingOrder, Boolean ConsiderMaxSalesOrder, Boolean ConsiderMaxIndent,
						Boolean ConsiderMaxPendingOrder, Boolean ReducePurOrd, String OrderString, Boolean LocWiseReorder,
						Boolean ShowBestVendor, int MinNoOfDays, int MaxNoOfDays, Boolean ProductWise, String SpFlag, Boolean GenerateData,
					DataTable SeriesFilter, Boolean RoundToPacked, Boolean BatchWise, Boolean ColorWise, String InvAttr, DataTable InvAttrFilter,
					Boolean IsProdDays,int CaseLotPer, Boolean AllProduct, Boolean IsReorderQty, decimal ReorderFactor, int NoOfVendors,
					Boolean ConsiderInTransit, int BoxSizePer, Boolean PendingSalesOrderByDate, Boolean LessCurrentStock,Boolean ShowDiscProd,
					bool ShowOnDemand, DataTable StationFilter)
		{
			// Starts with no tables and is replaced only when SpFlag matches one of the branches
			// below. The column steps after the branches read Tables[0], so SpFlag must be one of
			// those values.
			DataSet dsRpt = new DataSet();
			// Names and values pair by position: index 8 RateFlag takes
			// objSystemDef.StockValCalcOn and index 9 PartyFilter takes FilterVendor. To add a
			// parameter, insert it at the same index in both arrays. This 30-entry set is what
			// every non-empty SpFlag procedure receives.
			string[] ParameterNames = new string[] {"MinfromDate","MintoDate","MaxfromDate","MaxtoDate",
					"IsProdMax","IsProdMin","ProductFilter","LocationFilter","RateFlag","PartyFilter","ConsiderMinSalesOrder","ConsiderMinIndent",
					"ConsiderMinPendingOrder","ConsiderMaxSalesOrder","ConsiderMaxIndent","ConsiderMaxPendingOrder", "ReducePendingPurOrd",
					"OrderString", "LocWiseReorder", "MinNoOfDays", "MaxNoOfDays","GenerateData",
					 "SeriesFilter","RoundToPacked","BatchWise","ColorWise","InvAttr","InvAttrFilter","IsProdDays","CaseLotPer"};
			// The C# and procedure names do not match one to one: IsMaxProdWise feeds IsProdMax,
			// IsMinProdWise feeds IsProdMin, and ReducePurOrd feeds ReducePendingPurOrd.
			object[] ParameterValues = { MinfromDate, MintoDate, MaxfromDate, MaxtoDate, IsMaxProdWise, IsMinProdWise,
									FilterProduct, FilterLocation, objSystemDef.StockValCalcOn,FilterVendor,ConsiderMinSalesOrder,ConsiderMinIndent,
									ConsiderMinPendingOrder,ConsiderMaxSalesOrder,ConsiderMaxIndent,ConsiderMaxPendingOrder, ReducePurOrd,
									OrderString, LocWiseReorder, MinNoOfDays, MaxNoOfDays,GenerateData,SeriesFilter,RoundToPacked,BatchWise,ColorWise,InvAttr,InvAttrFilter,
									IsProdDays,CaseLotPer};
			// Only the empty SpFlag run gets the extended parameter set, the choice between two
			// procedures and the Rate column; every other flag reuses the shorter arrays above.
			if (SpFlag == "")
			{
				// Keeps the same first 30 entries and appends ten more, AllProduct through
				// StationFilter, in the same order as the values array below.
				ParameterNames = new string[] {"MinfromDate","MintoDate","MaxfromDate","MaxtoDate",
					"IsProdMax","IsProdMin","ProductFilter","LocationFilter","RateFlag","PartyFilter","ConsiderMinSalesOrder","ConsiderMinIndent",
					"ConsiderMinPendingOrder","ConsiderMaxSalesOrder","ConsiderMaxIndent","ConsiderMaxPendingOrder", "ReducePendingPurOrd",
					"OrderString", "LocWiseReorder", "MinNoOfDays", "MaxNoOfDays","GenerateData",
					 "SeriesFilter","RoundToPacked","BatchWise","ColorWise","InvAttr","InvAttrFilter","IsProdDays","CaseLotPer",
					 "AllProduct","IsReorderQty","ReorderFactor","ConsiderInTransit","PendingSalesOrderByDate",
					 "LessCurrentStock","ShowDiscProd","BoxSizePer","ShowOnDemand","StationFilter"};
				ParameterValues = new object[] { MinfromDate, MintoDate, MaxfromDate, MaxtoDate, IsMaxProdWise, IsMinProdWise,
									FilterProduct, FilterLocation, objSystemDef.StockValCalcOn,FilterVendor,ConsiderMinSalesOrder,ConsiderMinIndent,
									ConsiderMinPendingOrder,ConsiderMaxSalesOrder,ConsiderMaxIndent,ConsiderMaxPendingOrder, ReducePurOrd,
									OrderString, LocWiseReorder, MinNoOfDays, MaxNoOfDays,GenerateData,SeriesFilter,RoundToPacked,BatchWise,ColorWise,InvAttr,InvAttrFilter,
									IsProdDays,CaseLotPer,AllProduct,IsReorderQty,ReorderFactor,ConsiderInTransit,PendingSalesOrderByDate,
									LessCurrentStock,ShowDiscProd,BoxSizePer,ShowOnDemand,StationFilter};
				// The Rate step further down expects uspReorderRpt to return a Stock(Unit1) column
				// and uspReorderRptProductWise to return a Stock column.
				if (ProductWise == false)
				{
					dsRpt = GlobalConnection.GetDataSet("uspReorderRpt", ParameterNames, ParameterValues,ConnectionString);
				}
				else
				{
					dsRpt = GlobalConnection.GetDataSet("uspReorderRptProductWise", ParameterNames, ParameterValues, ConnectionString);
				}
			}
			else if (SpFlag == "Ok")
			{
				// Each remaining flag maps to exactly one procedure and ignores ProductWise.
				dsRpt = GlobalConnection.GetDataSet("uspReorderOK", ParameterNames, ParameterValues, ConnectionString);
			}
			else if (SpFlag == "ActionGreen")
			{
				dsRpt = GlobalConnection.GetDataSet("uspReorderOKCheck", ParameterNames, ParameterValues, ConnectionString);
			}
			else if(SpFlag=="CheckYellow")
			{
				dsRpt = GlobalConnection.GetDataSet("uspReorderCheckYellow", ParameterNames, ParameterValues, ConnectionString);
			}
			else if(SpFlag=="CheckPurple")
			{
				dsRpt = GlobalConnection.GetDataSet("uspReorderFresh", ParameterNames, ParameterValues, ConnectionString);
			}
			else if(SpFlag=="ActionRed")
			{
				dsRpt = GlobalConnection.GetDataSet("uspReorderActionRed", ParameterNames, ParameterValues, ConnectionString);
			}
			else if (SpFlag == "CheckRed")
			{
				dsRpt = GlobalConnection.GetDataSet("uspReorderCheckRed", ParameterNames, ParameterValues, ConnectionString);
			}
			else if (SpFlag == "CheckGreen")
			{
				dsRpt = GlobalConnection.GetDataSet("uspReorderCheckGreen", ParameterNames, ParameterValues, ConnectionString);
			}
			// These seven columns are computed from PurchaseDtl, so whichever procedure ran must
			// return a PurchaseDtl text column in its first table.
			dsRpt.Tables[0].Columns.Add("Vendor", typeof(string));
			dsRpt.Tables[0].Columns.Add("FKInvoiceID", typeof(Int64));
			dsRpt.Tables[0].Columns.Add("InvoiceDate", typeof(DateTime));
			dsRpt.Tables[0].Columns.Add("InvoiceNo", typeof(string));
			dsRpt.Tables[0].Columns.Add("InvoiceSrNo", typeof(Int64));
			dsRpt.Tables[0].Columns.Add("FKVendorID", typeof(Int64));
			dsRpt.Tables[0].Columns.Add("LastScheme", typeof(string));
			// DataColumn SUBSTRING takes a 1-based start and a length, so the fields lie end to
			// end: Vendor 1-80, FKInvoiceID 81-98, InvoiceDate 99-110, InvoiceSrNo 111-128,
			// InvoiceNo 129-168, FKVendorID 169-186 and LastScheme 187-266. Changing one width in
			// the procedure's output means shifting every later start here. Each trimmed slice is
			// converted to the type its column was added with.
			dsRpt.Tables[0].Columns["Vendor"].Expression = "Trim(Substring(PurchaseDtl,1,80))";
			dsRpt.Tables[0].Columns["FKInvoiceID"].Expression = "Trim(Substring(PurchaseDtl,81,18))";
			dsRpt.Tables[0].Columns["InvoiceDate"].Expression = "Trim(Substring(PurchaseDtl,99,12))";
			dsRpt.Tables[0].Columns["InvoiceSrNo"].Expression = "Trim(Substring(PurchaseDtl,111,18))";
			dsRpt.Tables[0].Columns["InvoiceNo"].Expression = "Trim(Substring(PurchaseDtl,129,40))";
			dsRpt.Tables[0].Columns["FKVendorID"].Expression = "Trim(Substring(PurchaseDtl,169,18))";
			dsRpt.Tables[0].Columns["LastScheme"].Expression = "Trim(Substring(PurchaseDtl,187,80))";

			// Rate is the stock value per stocked unit, added only for the main run.
			if (SpFlag == "")
			{
				dsRpt.Tables[0].Columns.Add("Rate", typeof(decimal));
				if (ProductWise == false)
				{
					// With Stock Value 500 and Stock(Unit1) 20, Rate is 25. When stock is zero or
					// negative the divisor becomes 1, so Rate equals Stock Value instead of
					// dividing by zero.
					dsRpt.Tables[0].Columns["Rate"].Expression = "[Stock Value]/iif([Stock(Unit1)]>0,[Stock(Unit1)],1)";
					// SetOrdinal to the current index of Stock Value inserts Rate at that position
					// and shifts Stock Value one place right, so Rate sits just before it.
					dsRpt.Tables[0].Columns["Rate"].SetOrdinal(dsRpt.Tables[0].Columns.IndexOf("Stock Value"));
				}
				else
				{
					// Same rule as above, applied to the product-wise result's Stock column.
					dsRpt.Tables[0].Columns["Rate"].Expression = "[Stock Value]/iif([Stock]>0,[Stock],1)";
					dsRpt.Tables[0].Columns["Rate"].SetOrdinal(dsRpt.Tables[0].Columns.IndexOf("Stock Value"));
				}

			}

			// The vendor slot columns exist only when this branch runs. SetColumnList lists the
			// same slot names only for RptType LW1 or NLW1.
			if (ShowBestVendor == true)
			{
				SetVendorDetail(ref dsRpt, NoOfVendors, StationFilter);
			}

			SetBHCRAttrColumn(dsRpt, true);

			return dsRpt;
		}

		/// <summary>
		/// Adds 27 slot columns (nine fields times slots 0 to 2), then fills them row by row.
		/// Columns.Add with only a name creates string columns, so vendor IDs are stored as text.
		/// The columns must exist before the loop because blSetBestVendorOfProduct writes to them
		/// by name. dsRpt is passed by ref, but only its first table is changed.
		/// </summary>
		public void SetVendorDetail(ref DataSet dsRpt, int NoOfVendors, DataTable StationFilter)
		{
			dsRpt.Tables[0].Columns.Add("FKVendorID0");
			dsRpt.Tables[0].Columns.Add("FKVendorID1");
			dsRpt.Tables[0].Columns.Add("FKVendorID2");
			dsRpt.Tables[0].Columns.Add("Vendor0");
			dsRpt.Tables[0].Columns.Add("Vendor1");
			dsRpt.Tables[0].Columns.Add("Vendor2");
			dsRpt.Tables[0].Columns.Add("Alias0");
			dsRpt.Tables[0].Columns.Add("Alias1");
			dsRpt.Tables[0].Columns.Add("Alias2");
			dsRpt.Tables[0].Columns.Add("Address0");
			dsRpt.Tables[0].Columns.Add("Address1");
			dsRpt.Tables[0].Columns.Add("Address2");
			dsRpt.Tables[0].Columns.Add("Station0");
			dsRpt.Tables[0].Columns.Add("Station1");
			dsRpt.Tables[0].Columns.Add("Station2");
			dsRpt.Tables[0].Columns.Add("Pincode0");
			dsRpt.Tables[0].Columns.Add("Pincode1");
			dsRpt.Tables[0].Columns.Add("Pincode2");
			dsRpt.Tables[0].Columns.Add("Region0");
			dsRpt.Tables[0].Columns.Add("Region1");
			dsRpt.Tables[0].Columns.Add("Region2");
			dsRpt.Tables[0].Columns.Add("Area0");
			dsRpt.Tables[0].Columns.Add("Area1");
			dsRpt.Tables[0].Columns.Add("Area2");
			dsRpt.Tables[0].Columns.Add("Locality0");
			dsRpt.Tables[0].Columns.Add("Locality1");
			dsRpt.Tables[0].Columns.Add("Locality2");

			// Makes one blGetBestVendors database call per report row, so a report with 200 rows
			// makes 200 calls.
			foreach (DataRow dr in dsRpt.Tables[0].Rows)
			{
				blSetBestVendorOfProduct(dr,NoOfVendors,StationFilter);
			}
		}

		/// <summary>
		/// Copies the best vendors for the row's product into slots 0, 1, 2 in returned order.
		/// Slots with no vendor stay null. Returned rows beyond the third are not copied, since
		/// only three slots exist.
		/// </summary>
		public void blSetBestVendorOfProduct(DataRow drRpt,int NoOfVendors,DataTable StationFilter)
		{
			DataSet dsRpt;

			int i = 0;
			// A new blPurchaseOrderBook is built for every row, using this report's connection
			// string and settings.
			Purchase.blPurchaseOrderBook objPurBook = new Purchase.blPurchaseOrderBook(ConnectionString, objSystemDef, objReturnTypes);
			// FKProdID is read from the report row, so the first table must carry that column.
			// StationFilter and NoOfVendors pass through unchanged; a NoOfVendors above 3 still
			// fills at most three slots.
			dsRpt = objPurBook.blGetBestVendors(GeneralClass.BrironexConvert.ToInt64(drRpt["FKProdID"]), StationFilter, NoOfVendors);

			foreach (DataRow dr in dsRpt.Tables[0].Rows)
			{

				// i counts the rows already copied: with five vendors returned, rows 0 to 2 fill
				// slots 0 to 2 and the loop breaks when i reaches 3.
				if (i > 2) break;
				// Slot column names are the field name plus the slot number, for example Vendor1
				// for the second vendor. These match the columns SetVendorDetail added.
				drRpt["FKVendorID" + i.ToString()] = dr["FKVendorID"];
				drRpt["Vendor" + i.ToString()] = dr["Vendor"];
				drRpt["Alias" + i.ToString()] = dr["Alias"];
				drRpt["Address" + i.ToString()] = dr["Address"];
				drRpt["Station" + i.ToString()] = dr["Station"];
				drRpt["Region" + i.ToString()] = dr["Region"];
				drRpt["Area" + i.ToString()] = dr["Area"];
				drRpt["Locality" + i.ToString()] = dr["Locality"];
				drRpt["Pincode" + i.ToString()] = dr["Pincode"];
				i += 1;
			}
			dsRpt = null;
			objPurBook = null;
		}

		/// <summary>
		/// This function is used to get last Purchase Order Detail.
		/// </summary>
		/// <param name="FKProdID">Ref ProdID</param>
		/// <returns>String containing last purchase detail</returns>
		public String blGetLastPurchDtl(Int64 FKProdID)
		{
			// Sends the single FKProdID parameter to uspGetLastPurchDtl and converts the scalar it
			// returns with BrironexConvert.ToString.
			String[] ParameterNames =new string[]{"FKProdID"};
			Object[] ParameterValues ={FKProdID};
			return (GeneralClass.BrironexConvert.ToString(GlobalConnection.GetScallerValue("uspGetLastPurchDtl", ParameterNames, ParameterValues, ConnectionString)));
		}

		/// <summary>
		/// This function is used to set columns in list
		/// </summary>
		/// <returns>no return</returns>
		public override void SetColumnList(String ReportFlag)
		{
			// Base columns are set first. From here, i numbers each added column from 0 in call
			// order, so the order of the calls below fixes each column's position argument.
			base.SetColumnList(ReportFlag);
			int i = 0;

			// ReportFlag must read Type:RptType:x:BatchWise:x:ColorWise:x:OtherQty:x:InTransit:x,
			// with the markers in that order. Each value is the text between its marker and the
			// next, skipping marker lengths 9, 11, 11, 10 and 11. For
			// NPW:RptType:LW1:BatchWise:YES:ColorWise:NO:OtherQty:NO:InTransit:YES this gives Type
			// NPW, RptType LW1, BatchWise YES, ColorWise NO, OtherQty NO and IsInTransit YES. A
			// missing marker makes IndexOf return -1, and Substring throws.
			String Type = ReportFlag.Substring(0, ReportFlag.IndexOf(":RptType:"));
			String RptType = ReportFlag.Substring(ReportFlag.IndexOf(":RptType:") + 9, ReportFlag.IndexOf(":BatchWise:") - (ReportFlag.IndexOf(":RptType:") + 9));
			String BatchWise = ReportFlag.Substring(ReportFlag.IndexOf(":BatchWise:") + 11, ReportFlag.IndexOf(":ColorWise:") - (ReportFlag.IndexOf(":BatchWise:") + 11));
			String ColorWise = ReportFlag.Substring(ReportFlag.IndexOf(":ColorWise:") + 11, ReportFlag.IndexOf(":OtherQty:") - (ReportFlag.IndexOf(":ColorWise:") + 11));
			String OtherQty = ReportFlag.Substring(ReportFlag.IndexOf(":OtherQty:") + 10, ReportFlag.IndexOf(":InTransit:") - (ReportFlag.IndexOf(":OtherQty:") + 10));
			String IsInTransit = ReportFlag.Substring(ReportFlag.IndexOf(":InTransit:") + 11);

			// Select is always the first column, at position 0.
			AddColumn("Select", "Select", 7, true, true, DBNull.Value, typeof(Boolean), i++, false, false, DBNull.Value, false);
			// For LW and LW1, Location goes here only when Type is PW; the NPW branch adds it
			// later, after MaxStock, and any other Type gets no Location.
			if (RptType == "LW" || RptType=="LW1")
			{
				AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, i++, true);
				if (Type == "PW")
				{
					AddStringColumn("Location", "Location", 10, true, true, i++, DBNull.Value, false);
				}
			}

			//Product Wise Column
			if (Type == "NPW")
			{
				AddIDColumn("FKProdID", "FKProdID", 10, false, false, i++, true);
				AddStringColumn("NameToDisplay", "NameToDisplay", 18, true, true, i++, DBNull.Value, true);
				AddStringColumn("ProductAlias", "ProductAlias", 10, true, true, i++, DBNull.Value, false);
				AddStringColumn("NameToPrint", "NameToPrint", 18, false, false, i++, DBNull.Value, false);
				
			}
			// Product is added for every Type. For NPW it gets both flags false, with
			// NameToDisplay above added with both true.
			if(Type!="NPW")
				AddStringColumn("Product", "Product", 15, true, true, i++, DBNull.Value, false);
			else
				AddStringColumn("Product", "Product", 15, false, false, i++, DBNull.Value, true);
			// ProductAlias is added exactly once either way: here for other types, or above for
			// NPW.
			if (Type != "NPW")
			{
				AddStringColumn("ProductAlias", "ProductAlias", 10, true, true, i++, DBNull.Value, false);
			}
			if (Type == "NPW")
			{
				AddStringColumn("Category", "Category", 12, true, true, i++, DBNull.Value, false);
				AddStringColumn("MarketingCo", "MarketingCo", 12, true, true, i++, DBNull.Value, false);
				AddStringColumn("Manufacturer", "Manufacturer", 12, true, true, i++, DBNull.Value, false);
				AddStringColumn("Brand", "Brand", 12, true, true,i++, DBNull.Value, false);
				AddStringColumn("Strength", "Strength", 12, true, true, i++, DBNull.Value, false);
				
				// CaseLot and BoxSize are listed only for NPW.
				AddQtyColumn("CaseLot", "Case Lot", 12, false, false, i++, false, false, DBNull.Value, true);
				AddColumn("BoxSize", "Box Size", 12, false, false, null, typeof(int), i++, false, false, DBNull.Value, true);
			}
			
			AddQtyColumn("Stock", "Stock", 6, true, true, i++, true, true, 'y', false);
			// The test is an exact, case-sensitive match on YES, as are the OtherQty, BatchWise
			// and ColorWise tests further down.
			if (IsInTransit == "YES")
			{
				AddQtyColumn("InTransitStock", "InTransitStock", 15, true, true, i++, true, true, 'y', false);
			}

			//Product Wise Column
			if (Type == "NPW")
			{
				// For NPW only, the unit breakdown columns sit between Stock and Rate.
				AddStringColumn("StockUnit", "", 6, true, true, i++, DBNull.Value, false);
				AddQtyColumn("Stock(Unit1)", "Stock(Unit1)", 12, false, false, i++, true, true, 'y', false);
				AddStringColumn("Unit1", "", 6, false, false, i++, DBNull.Value, false);
				AddQtyColumn("Stock(Unit2)", "Stock(Unit2)", 10, false, false, i++, true, true, 'y', false);
				AddStringColumn("Unit2", "", 6, false, false, i++, DBNull.Value, false);
			}
			// Rate matches the derived column blViewData adds when SpFlag is empty.
			AddAmountColumn("Rate", "Rate", 10, true, true, i++, true, true, 'y', false);
			AddAmountColumn("Stock Value", "Stock Value", 11, true, true, i++, true, true, 'y', false);
			AddQtyColumn("Min Qty", "Min Qty", 10, true, true, i++, true, true, 'y', false);
			AddQtyColumn("Max Qty", "Max Qty", 10, true, true, i++, true, true, 'y', false);
			AddQtyColumn("Sales Order Qty", "Sales Order Qty", 10, false, false, i++, true, true, 'y', false);
			AddQtyColumn("Indent Qty", "Indent Qty", 10, false, false, i++, true, true, 'y', false);
			AddQtyColumn("OrderBook Qty", "OrderBook Qty", 10, false, false, i++, true, true, 'y', false);
			AddQtyColumn("Pending Order Qty", "Pending Order Qty", 10, false, false, i++, true, true, 'y', false);
			if (OtherQty == "YES")
			{
				AddQtyColumn("OtherQty", "OtherQty", 15, true, true, i++, true, true, 'y', false);
				AddQtyColumn("OtherQtyUnit2", "OtherQtyUnit2", 15, true, true, i++, true, true, 'y', false);
			}
			AddQtyColumn("Qty", "Reorder Qty", 12, true, true, i++, true, true, 'y', false);
			AddQtyColumn("MaxROQty", "Max Reorder Qty", 13, false, false, i++, true, true, 'y', false);
			AddQtyColumn("MinROQty", "Min Reorder Qty", 13, false, false, i++, true, true, 'y', false);
			// Both branches list PurchaseDtl, the source text the Vendor to LastScheme columns
			// below are cut from, with both flags false.
			if (Type == "NPW")
			{
				AddQtyColumn("SalesQty", "Sales Qty", 12, true, true, i++, true, true, DBNull.Value, false);
				AddQtyColumn("SalesQtyUnit2", "Sales Qty(Unit2)", 12, false, false, i++, true, true, DBNull.Value, false);
				AddStringColumn("PurchaseDtl", "PurchaseDtl", 12, false, false, i++, DBNull.Value, false);
				
			}
			else if(Type!="NPW")
			{
				// For types other than NPW, MinStock and MaxStock are quantity columns; the NPW
				// branch below adds them typed as int.
				AddQtyColumn("MinStock", "MinStock", 10, true, true, i++,true, true, 'y', false);
				AddQtyColumn("MaxStock", "MaxStock", 10, true, true, i++, true, true, 'y', false);

				AddIDColumn("FKProdID", "FKProdID", 10, false, false, i++, false);
				AddStringColumn("NameToDisplay", "NameToDisplay", 18, true, true, i++, DBNull.Value, false);
				AddStringColumn("NameToPrint", "NameToPrint", 18, false, false, i++, DBNull.Value, false);
				
				AddAmountColumn("ProdConv1", "ProdConv1", 12, false, false, i++, true, true,'y', false);
				AddStringColumn("PurchaseDtl", "PurchaseDtl", 12, false, false, i++, DBNull.Value, false);
				AddStringColumn("MarketingCo", "MarketingCo", 12, true, true, i++, DBNull.Value, false);
				AddStringColumn("Category", "Category", 12, true, true, i++, DBNull.Value, false);
				AddStringColumn("Brand", "Brand", 12, true, true, i++, DBNull.Value, false);
				AddStringColumn("Strength", "Strength", 12, true, true, i++, DBNull.Value, false);
			}
			if (Type == "NPW")
			{
				AddColumn("MinStock", "MinStock", 10, true, true, DBNull.Value, typeof(int), i++, false, false, DBNull.Value, false);
				AddColumn("MaxStock", "MaxStock", 10, true, true, DBNull.Value, typeof(int), i++, false, false, DBNull.Value, false);
				if (RptType == "LW" || RptType =="LW1")
				{
					AddStringColumn("Location", "Location", 12, true, true, i++, DBNull.Value, false);
				}
			}
			// From Vendor onward, seven names match the expression columns blViewData cuts out of
			// PurchaseDtl, and they are added for every Type.
			AddStringColumn("SalesOrdNo", "SalesOrdNo", 15, true, true, i++, DBNull.Value, false);
			AddStringColumn("Vendor", "Vendor", 27, true, true, i++, DBNull.Value, false);
			AddIDColumn("FKInvoiceID", "FKInvoiceID", 12, false, false, i++, false);
			AddDateColumn("InvoiceDate", "InvoiceDate", 12, true, true, i++, DBNull.Value, false);
			AddStringColumn("InvoiceNo", "InvoiceNo", 12, true, true, i++, DBNull.Value, false);
			AddColumn("InvoiceSrNo", "InvoiceSrNo", 12, false, false, DBNull.Value, typeof(Int64), i++, false, false, DBNull.Value, false);
			AddIDColumn("FKVendorID", "FKVendorID", 10, false, false, i++, false);
			AddStringColumn("LastScheme", "LastScheme", 12, false, false, i++, DBNull.Value, false);	
			// LW1 and NLW1 list the 27 vendor slot columns SetVendorDetail creates; only Vendor0
			// and Vendor1 have both flags true.
			if (RptType == "LW1" || RptType=="NLW1")
			{
				AddStringColumn("FKVendorID0", "FKVendorID0", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("FKVendorID1", "FKVendorID1", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("FKVendorID2", "FKVendorID2", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Vendor0", "Vendor0", 10, true, true, i++, DBNull.Value, false);
				AddStringColumn("Vendor1", "Vendor1", 10, true, true, i++, DBNull.Value, false);
				AddStringColumn("Vendor2", "Vendor2", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Alias0", "Alias0", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Alias1", "Alias1", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Alias2", "Alias2", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Address0", "Address0", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Address1", "Address1", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Address2", "Address2", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Station0", "Station0", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Station1", "Station1", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Station2", "Station2", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Pincode0", "Pincode0", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Pincode1", "Pincode1", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Pincode2", "Pincode2", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Region0", "Region0", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Region1", "Region1", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Region2", "Region2", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Area0", "Area0", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Area1", "Area1", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Area2", "Area2", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Locality0", "Locality0", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Locality1", "Locality1", 10, false, false, i++, DBNull.Value, false);
				AddStringColumn("Locality2", "Locality2", 10, false, false, i++, DBNull.Value, false);
			}
			if (BatchWise == "YES")
			{
				AddStringColumn("Batch", "Batch", 12, true, true, i++, DBNull.Value, true);
			}
			if (ColorWise == "YES")
			{
				AddStringColumn("Color", "Color", 12, true, true, i++, DBNull.Value, true);
			}
			// Generic and GenericSchedule are added only when the system business type is M.
			if (objSystemDef.RegBusinessType == "M")
			{
				AddStringColumn("Generic", "Generic", 50, false, false, i++, DBNull.Value, false);
				AddStringColumn("GenericSchedule", "Schedule", 50, false, false, i++, DBNull.Value, false);
			}
			// Remark, Status and Attribute always close the list, after any optional columns.
			AddStringColumn("Remark", "Remark", 20, false, false, i++, DBNull.Value, true);
			AddStringColumn("Status", "Status", 10, false, false, i++, DBNull.Value, true);
			AddStringColumn("Attribute", "Attribute", 18, false, false, i++, DBNull.Value, false);
		}
	}
}
