/*
 * Builds the sales challan status report, fetching either a summary or a detailed listing from one
 * of two stored procedures. For the detailed listing it clears repeated challan values, so those
 * shared values show only on the first of the rows that carry them. blViewData chooses the
 * procedure from the Summary code and calls blGetReportData, and only after that hands the result
 * to MergingCommonRowsForDtlReport, which edits the first table of the returned DataSet in place.
 * SetColumnList lays out one column set for the 'L' flag and another for every other flag, and
 * SetParamList declares the date, report-type, status and filter inputs.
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
	/// Business Logic for Sales Challan Status Report
	/// </summary>
	internal class blSalesChallanStatus : blReports
	{	
		/// <summary>
		/// This constructor starts with an empty procedure name. blViewData assigns GetDataSP
		/// before every fetch, which is why the other constructor can leave it unset.
		/// </summary>
		public blSalesChallanStatus()
			: base()
		{
			GetDataSP = "";
		}

		public blSalesChallanStatus(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
			: base(ConnectionString, objSystemDef, objReturnTypes)
		{
		}

		public DataSet blViewData(DateTime fromDate, DateTime toDate, char Summary,bool All,bool Pending,bool Adjusted,bool PartiallyAdjusted,string TranAlias, DataTable PartyFilter, DataTable SeriesFilter)
		{
			DataSet dsData = new DataSet();

            TranAlias = "SPSL";
			// Names and values pair by position and must keep the same order. TranAlias is not
			// among them, so it is never sent to the procedure.
			string[] strParaName = { "FromDate", "ToDate", "All","Pending","Adjusted","PartiallyAdjusted","PartyFilter","SeriesFilter" };
            object[] objParaValue = { fromDate, toDate, All, Pending, Adjusted, PartiallyAdjusted, PartyFilter, SeriesFilter };
			
			// Only 'S' selects the summary procedure. 'L' and any other code select the detail
			// procedure.
			if (Summary == 'S')
            {
				GetDataSP = "uspGetSalesChallanStatusSummary";
			}
			else
			{
				GetDataSP = "uspGetSalesChallanStatusDetail";
			}
			
			dsData = blGetReportData(strParaName, objParaValue);
			// Merging runs only for 'L', so a code other than 'S' or 'L' returns detail rows
			// without merging. It has to follow the fetch because it rewrites the rows the fetch
			// returned.
			if (Summary == 'L')
			{
				MergingCommonRowsForDtlReport(dsData, TranAlias, 'S');
			}
			return dsData;

		}
		/// <summary>
		/// For each row, selects every row in the first table that shares its challan number,
		/// customer, TaxAmt, NetAmt, challan ID, serial ID, status and challan type. It then clears
		/// those fields on all but the first match. Example: if one challan appears on three rows,
		/// the first row keeps its challan values. The second and third get an empty number and
		/// customer and DBNull in the other matched fields, so the grid shows that challan once.
		/// The challan date is cleared too, although it is not part of the match.
		/// </summary>
		private void MergingCommonRowsForDtlReport(DataSet dsPending, string TranAlias, char TranType)
		{
			string EntryNoCol = "";
			string EntryDtCol = "";
			string IDCol = "";
			string SrIDCol = "";
			string TranSubTypeCol = "";
			// The party column is fixed to Customer. The other column names below are the challan
			// columns that SetColumnList declares for the 'L' layout.
			string AccPosting = "Customer";

			EntryNoCol = "ChallanEntryNo";
			EntryDtCol = "ChallanEntryDate";
			IDCol = "ChallanID";
			SrIDCol = "ChallanSrID";
			TranSubTypeCol = "ChallanTranName";
		
			// Rows are edited while this loop runs, but only their values change, not the row
			// collection, so the enumeration stays valid. Once a row has been cleared it no longer
			// carries its challan number, so it stops matching the row that kept the values.
			foreach (DataRow dr in dsPending.Tables[0].Rows)
            {
				// The filter is built as DataTable.Select expression text. String values sit
				// inside single quotes, and each single quote in the customer name is doubled so a
				// name like O'Brien stays a valid literal. Amounts and IDs are written without
				// quotes.
				DataRow[] drDelete = dsPending.Tables[0].Select(" " + EntryNoCol + "='" + BrironexConvert.ToString(dr[EntryNoCol]) + "' "
																+ " And " + AccPosting + " ='" + BrironexConvert.ToString(dr[AccPosting]).Replace("'", "''") + "'"
																+ " And TaxAmt  = " + BrironexConvert.ToDecimal(dr["TaxAmt"]) + " "
																+ " And NetAmt  = " + BrironexConvert.ToDecimal(dr["NetAmt"]) + " "
																+ " And " + IDCol + " =" + BrironexConvert.ToInt64(dr[IDCol]) + " "
																+ " And " + SrIDCol + " = " + BrironexConvert.ToInt64(dr[SrIDCol]) + " "
																+ " And Status ='" + BrironexConvert.ToString(dr["Status"]) + "'"
																+ " And " + TranSubTypeCol + "='" + BrironexConvert.ToString(dr[TranSubTypeCol]) + "'");
				// A single match is the row itself, so nothing is cleared. Count starts at 1 so
				// the first row returned keeps its values.
				if (drDelete.Length > 1)
				{
					int Count = 1;
					foreach (DataRow drdlt in drDelete)
					{
						if (Count > 1)
						{
							drdlt[EntryNoCol] = "";
							drdlt[EntryDtCol] = DBNull.Value;
							drdlt[AccPosting] = "";
							drdlt["TaxAmt"] = DBNull.Value;
							drdlt["NetAmt"] = DBNull.Value;
							drdlt[IDCol] = DBNull.Value;
							drdlt[SrIDCol] = DBNull.Value;
							drdlt["Status"] = DBNull.Value;
							drdlt[TranSubTypeCol] = DBNull.Value;
						}
						Count++;
					}
				}

			}
		}

		/// <summary>
		/// Both layouts call the base list first and then number their own columns from 0 in call
		/// order. The 'L' layout has 40 columns: the challan fields that the merge step clears,
		/// then customer contact fields, then the linked transaction fields and amounts. Any other
		/// flag gives a flat 25-column layout ending with Remarks and UserName.
		/// </summary>
		public override void SetColumnList(string ReportFlag)
		{
			int DisplayOrder = 0;
			if (ReportFlag == "L")
			{

				base.SetColumnList(ReportFlag);


				// These names must match those used by MergingCommonRowsForDtlReport. A DataRow
				// indexer given a column name the table lacks throws, so renaming a column on one
				// side alone breaks the merge.
				AddStringColumn("ChallanEntryNo", "ChallanEntryNo", 20, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("ChallanTranName", "ChallanTranName", 25, true, true, DisplayOrder++, DBNull.Value, false);
				AddDateColumn("ChallanEntryDate", "ChallanEntryDate", 18, true, true, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Customer", "Customer", 25, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("Alias", "Alias", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Address", "Address", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Phone", "Phone", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Mobile", "Mobile", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Fax", "Fax", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Email", "Email", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Website", "Website", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddDateColumn("DOB", "DOB", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddDateColumn("DOW", "DOW", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Station", "Station", 10, false, false, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("Region", "Region", 10, false, false, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("Area", "Area", 10, false, false, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("Locality", "Locality", 10, false, false, DisplayOrder++, BrironexConvert.ToChar('x'), false);

				AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, DisplayOrder++, false, false, 'y');
				AddAmountColumn("NetAmt", "NetAmt", 18, true, true, DisplayOrder++, false, false, 'y');
				AddIDColumn("ChallanID", "ChallanID", 10, false, false, DisplayOrder++, false);
				AddIDColumn("ChallanSrID", "ChallanSrID", 10, false, false, DisplayOrder++, false);
				AddStringColumn("Status", "Status", 18, true, true, DisplayOrder++, DBNull.Value, false);
				// TranName is the only column in this layout whose last argument is true. The
				// summary layout passes false for it.
				AddStringColumn("TranName", "TranName", 25, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), true);
				AddStringColumn("EntryNo", "EntryNo", 18, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddDateColumn("EntryDate", "EntryDate", 18, true, true, DisplayOrder++, DBNull.Value, false);


				AddAmountColumn("InvTaxAmt", "InvTaxAmt", 18, true, true, DisplayOrder++, false, false, 'y');
				AddAmountColumn("Amount", "Amount", 18, true, true, DisplayOrder++, true, true, 'y');
				AddIDColumn("ID", "ID", 10, false, false, DisplayOrder++, true);
				AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, DisplayOrder++, true);
				AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 18, false, false, DisplayOrder++, false, false, 'y');
				AddAmountColumn("ICAmt", "ICAmt", 18, false, false, DisplayOrder++, false, false, 'y');
				AddAmountColumn("ExciseAmt", "ExciseAmt", 18, false, false, DisplayOrder++, false, false, 'y');
				AddAmountColumn("GrossAmt", "GrossAmt", 18, false, false, DisplayOrder++, false, false, 'y');
				AddAmountColumn("TotalAmt", "TotalAmt", 18, false, false, DisplayOrder++, false, false, 'y');
				AddAmountColumn("AdjAmt", "AdjAmt", 18, true, true, DisplayOrder++, false, false, 'y');
				AddAmountColumn("CashAmt", "CashAmt", 18, false, false, DisplayOrder++, false, false, 'y');
				AddAmountColumn("CreditAmt", "CreditAmt", 18, false, false, DisplayOrder++, false, false, 'y');
				AddAmountColumn("ChequeAmt", "ChequeAmt", 18, false, false, DisplayOrder++, false, false, 'y');
				AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, false, false, DisplayOrder++, false, false, 'y');
				AddStringColumn("UserName", "UserName", 20, false, false, DisplayOrder++, BrironexConvert.ToChar('x'), false);

			}
			else
			{
				base.SetColumnList(ReportFlag);

				AddStringColumn("Transaction", "Transaction", 18, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("TranName", "TranName", 25, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("EntryNo", "EntryNo", 18, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddDateColumn("EntryDate", "EntryDate", 18, true, true, DisplayOrder++, DBNull.Value, false);

				AddStringColumn("Customer", "Customer", 25, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("Alias", "Alias", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Address", "Address", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Phone", "Phone", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Mobile", "Mobile", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Fax", "Fax", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Email", "Email", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Website", "Website", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddDateColumn("DOB", "DOB", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddDateColumn("DOW", "DOW", 10, false, false, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Station", "Station", 10, false, false, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("Region", "Region", 10, false, false, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("Area", "Area", 10, false, false, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("Locality", "Locality", 10, false, false, DisplayOrder++, BrironexConvert.ToChar('x'), false);

				AddAmountColumn("Tax Amount", "Tax Amount", 18, false, false, DisplayOrder++, true, true, 'y');
				AddAmountColumn("Amount", "Amount", 18, true, true, DisplayOrder++, true, true, 'y');
				AddStringColumn("Status", "Status", 18, true, true, DisplayOrder++, DBNull.Value, false);
				AddIDColumn("ID", "ID", 10, false, false, DisplayOrder++, false);
				AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, DisplayOrder++, false);
				AddStringColumn("Remarks", "Remarks", 18, true, true, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("UserName", "UserName", 20, false, false, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				
			}
		}

		/// <summary>
		/// Runs after the base parameters, and the explicit ParamCount is set at the end of the
		/// list.
		/// </summary>
		public override void SetParamList(string ReportFlag)
		{
			base.SetParamList(ReportFlag);

			// Unlike the stock statement report, the date range here has no default value.
			AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, null);




			// ReportType defaults to "S", the same letter blViewData checks to choose the summary
			// procedure.
			AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 2, 2, "Report Type", 75, 75, true, "S");
			// All, Adjusted and Pending share group rgb2, with All on by default. Partially
			// Adjusted is a checkbox on its own in rgb3 and is off by default.
			AddParam("OptAll", "RadioButton", typeof(bool), "rtabHome", "rgb2", 3, 3, "All", 75, 50, true, true);
			AddParam("OptAdjusted", "RadioButton", typeof(bool), "rtabHome", "rgb2", 4, 5, "Adjusted", 75, 50, true, false);
			AddParam("OptPending", "RadioButton", typeof(bool), "rtabHome", "rgb2", 5, 4, "Pending", 75, 50, true, false);
			AddParam("PartiallyAdjusted", "CheckBox", typeof(bool), "rtabHome", "rgb3", 6, 6, "Partially Adjusted", 115, 10, true, false);

            // Customer and Series are filter buttons in group rgb4 with no default value.
            AddParam("Customer", "btnCustomerFilter", typeof(string), "rtabHome", "rgb4", 7, 8, "Customer", 75, 75, true, null);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb4", 8, 9, "Series", 75, 75, true, null);

			ParamCount = 10;
		}
	}

}
