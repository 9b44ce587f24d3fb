/*
 * Builds a vendor-wise purchase transaction report. blViewData packs the caller's dates, filter
 * tables and location and refer-by IDs into parallel name and value arrays. It fetches the result
 * through blGetReportData, with GetDataSP naming the stored procedure, and then runs
 * SetBHCRAttrColumn on the returned DataSet. SetColumnList lays out the grid for a report flag
 * that may carry a ':GroupBy:' suffix: either one group-by key pair or the vendor detail columns,
 * followed by the amount columns. SetParamList declares the filter controls and records the
 * parameter count and the position of the order-by value.
 */
using System;
using System.Data;

using BL.Main;
using GeneralClass;
using SystemClass;
using static SystemClass.General;

namespace BL.Reports
{
	internal class blPurchaseTransaction : blReports
	{
		
		public blPurchaseTransaction()
		{
			// Both constructors set the same procedure name, so data fetches use
			// uspvendorWiseTrnPurchaseReport whichever constructor created the object.
			GetDataSP = "uspvendorWiseTrnPurchaseReport";
		}
		public blPurchaseTransaction(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString,objSystemDef,objReturnTypes) 
		{
			GetDataSP = "uspvendorWiseTrnPurchaseReport";
		}
		
		/// <summary>
		/// Every filter and ID is passed through unchanged, and the optional ColSeriesInv is false
		/// when callers omit it.
		/// </summary>
		public DataSet blViewData(DateTime fromDate, DateTime toDate, char RptType, string Tran, DataTable PartyFilter, bool DeductRtn, DataTable SalesPersonFilter, DataTable SeriesFilter, string OrderBy, DataTable InvAttrFilter, string ColumnString, long FKRegionID, long FKAreaID, long FKLocalityID, long FKPartyID, long FKReferByZoneID, long FKReferByRegionID, long FKReferByAreaID, long FKReferByLocalityID, long FKSalesPersonID, long FKReferByID, long FKPostingID, long FKCountryID, long FKStateID, long FKDistrictID, long FKStationID, bool ColSeriesInv = false)
		{
			DataSet ds = new DataSet();
			// strParam and objValue are paired by index, so a new parameter must go at the same
			// position in both arrays. OrderBy is sent under the name OrderByCol, and
			// InvAttrFilter sits last in both arrays although it comes earlier in the signature.
			string[] strParam = {"FromDate", "ToDate", "RptType", "Tran", "PartyFilter", "DeductRtn", "SalesPersonFilter", "SeriesFilter", "OrderByCol", "ColumnString", "FKRegionID", "FKAreaID", "FKLocalityID", "FKPartyID", "FKReferByZoneID", "FKReferByRegionID", "FKReferByAreaID", "FKReferByLocalityID", "FKSalesPersonID", "FKReferByID", "FKPostingID", "FKCountryID", "FKStateID", "FKDistrictID", "FKStationID", "ColSeriesInv", "InvAttrFilter"};
			object[] objValue = {fromDate, toDate, RptType, Tran, PartyFilter, DeductRtn, SalesPersonFilter, SeriesFilter, OrderBy, ColumnString, FKRegionID, FKAreaID, FKLocalityID, FKPartyID, FKReferByZoneID, FKReferByRegionID, FKReferByAreaID, FKReferByLocalityID, FKSalesPersonID, FKReferByID, FKPostingID, FKCountryID, FKStateID, FKDistrictID, FKStationID, ColSeriesInv, InvAttrFilter};
			// The data is fetched first and SetBHCRAttrColumn then works on that returned DataSet,
			// so these two calls must stay in this order.
			ds = blGetReportData(strParam,objValue);
			
			SetBHCRAttrColumn(ds);
			return ds;
			
		}
		public override void SetColumnList(string ReportFlag)
		{
			// Pos is the running column position. Every Add call below uses Pos++, so columns take
			// the order in which they are added, and inserting a call shifts every later column by
			// one.
			int Pos = 0;
			// The base columns are set up before any of this report's own columns are added.
			base.SetColumnList(ReportFlag);
			string strGroupBy = "";
			if(ReportFlag.Contains(":GroupBy:"))
			{
				// The literal ':GroupBy:' is 9 characters long, so the +9 skips past it. For
				// example, 'L:GroupBy:Region' gives strGroupBy 'Region' and leaves ReportFlag as
				// 'L' for the flag checks further down.
				strGroupBy = ReportFlag.Substring(ReportFlag.IndexOf(":GroupBy:") + 9);
				ReportFlag = ReportFlag.Substring(0, ReportFlag.IndexOf(":GroupBy:"));
			}
			if(strGroupBy != "")
			{
				// Each recognised group-by key adds an ID column and then a name column at
				// positions 0 and 1. A key that matches none of these branches adds nothing here,
				// yet it still skips the vendor detail block below, because strGroupBy is not
				// empty.
				if(strGroupBy == "Region")
				{
					AddIDColumn("FKRegionID","FKRegion id", 10, true, false,Pos++, true);
					AddStringColumn("Region","Region", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "Area")
				{
					AddIDColumn("FKAreaID","FKArea id", 10, true, false,Pos++, true);
					AddStringColumn("Area","Area", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "CustomerCategory")
				{
					AddIDColumn("FKCustCatgID","FKCustCatg id", 10, true, false,Pos++, true);
					AddStringColumn("CustomerCategory","Customer Category", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "Locality")
				{
					AddIDColumn("FKLocalityID","FKLocality id", 10, true, false,Pos++, true);
					AddStringColumn("Locality","Locality", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "Customer")
				{
					AddIDColumn("FKCustomerID","FKCustomer id", 10, true, false,Pos++, true);
					AddStringColumn("Customer","Customer", 30, true, false,Pos++, 'x', true);
				}
					else if(strGroupBy == "Vendor")
				{
					AddIDColumn("FKVendorID","FKVendor id", 10, true, false,Pos++, true);
					AddStringColumn("Vendor","Vendor", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "Account")
				{
					AddIDColumn("FKPostaccID","FKPostacc id", 10, true, false,Pos++, true);
					AddStringColumn("Account","Account", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "ReferByZone")
				{
					AddIDColumn("FKReferByZoneID", "FKReferByZone id", 10, true, false, Pos++, true);
					AddStringColumn("ReferByZone", "ReferBy(Zone)", 30, true, false, Pos++, 'x', true);
				}
				else if(strGroupBy == "ReferByRegion")
				{
					AddIDColumn("FKReferByRegionID", "FKReferByRegion id", 10, true, false, Pos++, true);
					AddStringColumn("ReferByRegion", "ReferBy(Region)", 30, true, false, Pos++, 'x', true);
				}
				else if(strGroupBy == "ReferByArea")
				{
					AddIDColumn("FKReferByAreaID", "FKReferByArea id", 10, true, false, Pos++, true);
					AddStringColumn("ReferByArea", "ReferBy(Area)", 30, true, false, Pos++, 'x', true);
				}
				else if(strGroupBy == "ReferByLocality")
				{
					AddIDColumn("FKReferByLocalityID","FKReferByLocality id", 10, true, false,Pos++, true);
					AddStringColumn("ReferByLocality","ReferBy(Locality)", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "SalesPerson")
				{
					// The SalesPerson key uses the column name FKSalesPerID, the same name used in
					// the L detail layout below.
					AddIDColumn("FKSalesPerID","FKSalesPerson id", 10, true, false,Pos++, true);
					AddStringColumn("SalesPerson","Sales Person", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "ReferBy")
				{
					AddIDColumn("FKReferByID","FKReferBy id", 10, true, false,Pos++, true);
					AddStringColumn("ReferBy","ReferBy", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "Station")
				{
					AddIDColumn("FKStationID","FKStation id", 10, true, false,Pos++, true);
					AddStringColumn("Station","Station", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "District")
				{
					AddIDColumn("FKDistrictID","FKDistrict id", 10, true, false,Pos++, true);
					AddStringColumn("District","District", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "State")
				{
					AddIDColumn("FKStateID","FKState id", 10, true, false,Pos++, true);
					AddStringColumn("State","State", 30, true, false,Pos++, 'x', true);
				}
				else if(strGroupBy == "Country")
				{
					AddIDColumn("FKCountryID","FKCountry id", 10, true, false,Pos++, true);
					AddStringColumn("Country","Country", 30, true, false,Pos++, 'x', true);
				}
				
				else if(strGroupBy == "EntryDateYearID,EntryDateMonthID")
				{
					AddStringColumn("Month", "Month", 30, true, false, Pos++, 'x', true);
				}
				else if(strGroupBy == "EntryDate")
				{
					// Date grouping adds a single date column rather than an ID and name pair.
					AddDateColumn("EntryDate","EntryDate",18, true, false,Pos++, 'x', true);
				}
			}
			// With no group-by suffix, the first column is Party, added with 'Vendor' as its
			// second argument.
			if(strGroupBy == "")
			{
				AddStringColumn("Party","Vendor",30, true,true,Pos++);
				
				// L and LO add the per-entry columns: entry number, date parts, references,
				// transport, branch, GST and refer-by names. The O variants get the same layout
				// here and differ only in the amount columns further down.
				if(ReportFlag=="L" || ReportFlag=="LO")
				{
					AddStringColumn("TranName","TranName", 12, false, false, Pos++);
					AddStringColumn("TranAlias","TranAlias", 12, false, false, Pos++, DBNull.Value, true);
					AddStringColumn("EntryNo","EntryNo", 12, true, true, Pos++, 'x');
					AddDateColumn("EntryDate","EntryDate", 12, false, false, Pos++);
					AddStringColumn("EntryDay","EntryDay", 12, true, true, Pos++);
					AddStringColumn("Quarter","Quarter", 12, false, false, Pos++);
					AddStringColumn("EntryTime","EntryTime", 12, false, false, Pos++);
					AddStringColumn("Month","Month", 12, false, false, Pos++);
					AddColumn("Year","Year", 12, false, false, DBNull.Value, typeof(int), Pos++, false, false, DBNull.Value, false);
					AddStringColumn("Week","Week", 12, true, true, Pos++);
					AddIDColumn("FKSalesPerID","FKSalesPerID", 10, false, false, Pos++);
					AddIDColumn("ID","ID", 10, false, false, Pos++, true);
					AddIDColumn("FKSeriesID","FKSeriesID", 10, false, false, Pos++, true);
					AddStringColumn("Remarks","Remarks", 15, false, false, Pos++);
					AddStringColumn("GRNo", "Ref No", 12, true, true, Pos++);
					AddDateColumn("GRDate", "Ref Date", 12, true, true, Pos++);
					AddStringColumn("LRNo", "LRNo", 12, true, true, Pos++);
					AddDateColumn("LRDate", "LRDate", 12, true, true, Pos++);
					AddStringColumn("UserName", "UserName", 12, true, true, Pos++);
					AddStringColumn("CreatedBy", "Created By", 30, false, false, Pos++);
					AddStringColumn("Carrier", "Carrier", 30, true, true, Pos++);
					AddStringColumn("PermitNo", "PermitNo", 12, true, true, Pos++);
					AddColumn("NoOfCases", "No. Of Cases", 12, false, false, DBNull.Value, typeof(int), Pos++, false, false, DBNull.Value, false);
					AddStringColumn("Location", "Location", 12, false, false, Pos++);
					AddStringColumn("Branch", "Branch", 12, false, false, Pos++);
					AddStringColumn("BranchAlias", "BranchAlias", 10, false, false, Pos++);
					AddStringColumn("ReferBy", "ReferBy", 30, false, false, Pos++);
					AddStringColumn("GSTNo", "GST No", 30, false, false, Pos++);
					AddDateColumn("GSTDate", "GST Date", 12, false, false, Pos++);
					AddIDColumn("FKSalesPerID","FKSalesPerID", 10, false, false, Pos++);
					AddStringColumn("VendorReferBy","VendorReferBy", 30, false, false, Pos++);
					AddStringColumn("ReferBy(Locality)","ReferBy(Locality)", 30, false, false, Pos++);
					AddStringColumn("ReferBy(Area)","ReferBy(Area)", 30, false, false, Pos++);
					AddStringColumn("ReferBy(Region)","ReferBy(Region)", 30, false, false, Pos++);
					AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 30, false, false, Pos++);
				}
				// M and MO add the quarter, the numeric year and month IDs and the month name.
				if(ReportFlag=="M" || ReportFlag=="MO")
				{
					AddStringColumn("Quarter","Quarter", 12, false, false, Pos++);
					AddColumn("EntryDateYearID", "EntryDateYearID", 15, false, false, DBNull.Value, typeof(int), Pos++, false, false, DBNull.Value, false);
					AddColumn("EntryDateMonthID", "EntryDateMonthID", 15, false, false, DBNull.Value, typeof(int), Pos++, false, false, DBNull.Value, false);
					AddStringColumn("Month","Month", 12, true, true, Pos++);
					
				}
				// D and DO add the entry date together with its day, quarter and week.
				if(ReportFlag=="D" || ReportFlag=="DO")
				{
					AddDateColumn("EntryDate","EntryDate", 18, true, true, Pos++);
					AddStringColumn("EntryDay","EntryDay", 30, true, true, Pos++);
					AddStringColumn("Quarter","Quarter", 30, false, false, Pos++);
					AddStringColumn("Week","Week", 30, true, true, Pos++);
					
				}
				// When no grouping is requested, these vendor master and location columns are
				// added for every flag, after any flag-specific block, ending with FKVendorID.
				AddStringColumn("Alias","Alias", 30, false, false, Pos++);
				AddStringColumn("Address","Address", 30, false, false, Pos++);
				AddStringColumn("Phone","Phone", 30, false, false, Pos++);
				AddStringColumn("Mobile","Mobile", 30, false, false, Pos++);
				AddStringColumn("Fax","Fax", 30, false, false, Pos++);
				AddStringColumn("Email","Email", 30, false, false, Pos++);
				AddStringColumn("Website","Website", 30, false, false, Pos++);
				AddDateColumn("DOB","DOB", 18, false, false, Pos++);
				AddDateColumn("DOW","DOW", 18, false, false, Pos++);
				AddStringColumn("Account","Account", 30, false, false, Pos++);
				AddStringColumn("Country","Country", 30, false, false, Pos++);
				AddStringColumn("State","State", 30, false, false, Pos++);
				AddStringColumn("District","District", 30, false, false, Pos++);
				AddStringColumn("TinNo","TinNo", 30, false, false, Pos++);
				AddStringColumn("Licence2","Licence2", 30,  false, false, Pos++);
				AddStringColumn("Licence3","Licence3", 30, false, false, Pos++);
				AddStringColumn("Licence4","Licence4", 30, false, false, Pos++);
				AddStringColumn("Licence5","Licence5", 30, false, false, Pos++);
				AddStringColumn("VendCarrier","Carrier(Vendor)", 30, false, false, Pos++);
				
				AddStringColumn("SalesPerson","SalesPerson", 30, false, false, Pos++);
				AddStringColumn("Zone","Zone", 30, false, false, Pos++);
				AddStringColumn("Region","Region", 30, false, false, Pos++);
				AddStringColumn("Area","Area", 30, false, false, Pos++);
				AddStringColumn("Station","Station", 30, false, false, Pos++);
				AddStringColumn("Locality","Locality", 30, false, false, Pos++);
				
				AddIDColumn("FKVendorID","FKVendorID", 10, false, false, Pos++);
			}
			// The amount columns are added for every flag and every grouping, after whatever key
			// or detail columns came before them.
			AddAmountColumn("Prod Value","Prod Value", 18, false, false, Pos++, true, true, 'y');
			AddAmountColumn("Billing Head","Billing Head", 18, false, false, Pos++, true, true, 'y');
			AddAmountColumn("Gross Amt","Gross Amt", 18, false, false, Pos++, true, true, 'y');
			AddAmountColumn("Sch Disc","Sch Disc", 18, false, false, Pos++, true, true, 'y');
			AddAmountColumn("TradeDisc","TradeDisc", 18, true, true, Pos++, true, true, 'y');
			AddAmountColumn("Lot Disc","Lot Disc", 18, false, false, Pos++, true, true, 'y');
			AddAmountColumn("Tax Amt","Tax Amt", 18, true, true, Pos++, true, true, 'y');
				
			AddAmountColumn("Total Amt","Total Amt", 18, false, false, Pos++, true, true, 'y');
            // The adjustment columns are added only for the flags S, L, D and M. LO, MO and DO
            // skip them, so each later column in those layouts sits two positions earlier.
            if (ReportFlag == "S" || ReportFlag == "L" || ReportFlag == "D" || ReportFlag == "M")
            {
                AddAmountColumn("Adj Amt","Adj Amt", 18, true, true, Pos++, true, true, 'y');
                AddAmountColumn("Other Adj","Other Adj", 18, false, false, Pos++, true, true, 'y');
            }
			AddAmountColumn("Freight Amt","Freight Amt", 18, false, false, Pos++, true, true, 'y');
			AddAmountColumn("Net Amt","Net Amt", 18, true, true, Pos++, true, true, 'y');
			// The same four flags also get the cash, credit, cheque and credit card split. With
			// both skips, an LO layout has six fewer amount columns than L.
			if(ReportFlag == "S" || ReportFlag == "L" || ReportFlag == "D" || ReportFlag == "M")
			{
				AddAmountColumn("Cash Amt","Cash Amt", 18, false, false, Pos++, true, true, 'y');
				AddAmountColumn("Credit Amt","Credit Amt", 18, true, true, Pos++, true, true, 'y');
				AddAmountColumn("Cheque Amt","Cheque Amt", 18, false, false, Pos++, true, true, 'y');
				AddAmountColumn("Credit Card Amt","Credit Card Amt", 18, false, false, Pos++, true, true, 'y');
			}
			// The two detail columns and DeliveryDate close the column list for every flag and
			// grouping.
			AddMultiColumn("CreditCardDetail","Credit Card Detail",25,false,false,Pos++);
			AddMultiColumn("BillingHeadDetail","Billing Head Detail",25,false,false,Pos++);
            AddDateColumn("DeliveryDate", "DeliveryDate", 12, false, false, Pos++);
        }
        public override void SetParamList(string ReportFlag)
		{
			// Base parameters come first. The date range follows, then the report type defaulting
			// to 'S' and the transaction type defaulting to 'PINV'.
			base.SetParamList(ReportFlag);
			
			AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null, 0);
			AddParam("ReportType", "cboReportType", typeof(Char), ReportFlag, "rgb1", 2, 2, "Report Type", 100, 100, true, "S", 1);
			AddParam("TranType", "cboTranTypePurchase", typeof(string), ReportFlag, "rgb1", 3, 3, "Transaction", 100, 100, true, "PINV");
			AddParam("Vendor", "btnVendorFilter", typeof(string), ReportFlag, "rgb2", 4, 4, "Vendor", 100, 100, true, null, 2);
			AddParam("SalesPerson", "btnSalesPersonFilter", typeof(string), ReportFlag, "rgb2", 5, 6, "Sales Person", 100, 100, true, null, 0);
			AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb2", 6, 7, "Series", 100, 100, true, null, 0);
			AddParam("btnInvProdAttribute", "btnInvProdAttribute", typeof(string), ReportFlag, "rgb3", 3, 9, "Invoice Attribute", 0, 100, true, null, 3);
			// The Area and Station filters are added only when ReportFlag is exactly rtabArea or
			// rtabStation; any other flag gets neither.
			if(ReportFlag == "rtabArea")
			{
				AddParam("Area", "rgbAreaWp", typeof(string), ReportFlag, "", 7, 8, "Area", 100, 100, true, null, 4);
			}
			if(ReportFlag == "rtabStation")
			{
				AddParam("Station", "rgbStationWp", typeof(string), ReportFlag, "", 7, 8, "Station", 100, 100, true, null, 4);
			}
			
			// These values are set after all AddParam calls, whether or not the Area or Station
			// filter was added. OrderByStrPos 8 equals the index of OrderByCol in blViewData's
			// strParam array.
			ParamCount = 10;
			OrderByStrPos = 8;
		}
	}
}
