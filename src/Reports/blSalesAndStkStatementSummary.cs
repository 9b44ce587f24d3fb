/*
 * Declares a report that reads stock and sales value figures from the stored procedure
 * uspSalesAndStkStatementSummaryRpt through the inherited blReports methods. blViewData packs the
 * date range and three filter tables into matching name and value arrays for blGetReportData.
 * SetColumnList and SetParamList each run their base version first, then declare the eleven value
 * columns and the filter inputs this report offers.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls;
using SystemClass;
using ErrorClass;

namespace BL.Reports
{
	/// <summary>
	/// Business Logic for Sales and Stock Statement Summary Report
	/// </summary>
	internal class blSalesAndStkStatementSummary : blReports
	{
		/// <summary>
		/// Both constructors set the same procedure name, so blViewData fetches from it whichever
		/// constructor built the object.
		/// </summary>
		public blSalesAndStkStatementSummary()
			: base()
		{
			GetDataSP = "uspSalesAndStkStatementSummaryRpt";
		}

		public blSalesAndStkStatementSummary(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
			: base(ConnectionString, objSystemDef, objReturnTypes)
		{
			GetDataSP = "uspSalesAndStkStatementSummaryRpt";
		}

		public DataSet blViewData(DateTime FromDate, DateTime ToDate,DataTable ProductFilter,DataTable LocationFilter,DataTable ManufacturerFilter)
		{
			// Names and values pair by position, so both arrays must keep the same order. The
			// manufacturer table is sent under the name PartyFilter, not ManufacturerFilter.
			string[] strParaName = { "FromDate", "ToDate","ProductFilter","LocationFilter","PartyFilter" };
			object[] objParaValue = { FromDate,ToDate,ProductFilter,LocationFilter,ManufacturerFilter};
			return blGetReportData(strParaName, objParaValue);
		}

		public override void SetColumnList(string ReportFlag)
		{
			// DisplayOrder++ hands out 0, 1, 2 and onward in call order, so Value By gets 0 and
			// Closing Value gets 10. A new column shows where its call is placed.
			int DisplayOrder = 0;
			base.SetColumnList(ReportFlag);

			AddStringColumn("Value By", "Value By", 25, true, true, DisplayOrder++, DBNull.Value, false);
			AddAmountColumn("Opening Value", "Opening Value", 18, true, true, DisplayOrder++, false, false, 'y');
			AddAmountColumn("Purchase Value", "Purchase Value", 18, true, true, DisplayOrder++, false, false, 'y');
			AddAmountColumn("Sales Return Value", "Sales Return Value", 18, true, true, DisplayOrder++, false, false, 'y');
			AddAmountColumn("Other In", "Other In", 18, true, true, DisplayOrder++, false, false, 'y');
			AddAmountColumn("Sales Value", "Sales Value", 18, true, true, DisplayOrder++, false, false, 'y');
			AddAmountColumn("Purchase Return Value", "Purchase Return Value", 18, true, true, DisplayOrder++, false, false, 'y');			
			AddAmountColumn("Other Out", "Other Out", 18, true, true, DisplayOrder++, false, false, 'y');
			AddAmountColumn("Shortage/Surplus Value", "Shortage/Surplus Value", 18, true, true, DisplayOrder++, false, false, 'y');
			AddAmountColumn("In Transit", "In Transit", 18, true, true, DisplayOrder++, false, false, 'y');
			AddAmountColumn("Closing Value", "Closing Value", 18, true, true, DisplayOrder++, false, false, 'y');
		}

		public override void SetParamList(string ReportFlag)
		{
			base.SetParamList(ReportFlag);

			// The date range defaults to DateTime.Now. Product and Manufacturer are filter buttons
			// in group rgb1 with no default value.
			AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 100, true, DateTime.Now);

            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb1", 2, 2, "Product", 100, 100, true, null);
            AddParam("Manufacturer", "btnVendorFilter", typeof(string), "rtabHome", "rgb1", 4, 4, "Manufacturer", 100, 100, true, null);
            
			ParamCount = 5;
		}
	}

}
