/*
 * Produces the sales Cr/Dr note status report in summary or detail form from one of two stored
 * procedures. For the detail form it clears repeated note values, so each note's shared fields
 * show only on the first of its rows. blViewData chooses uspGetSalesCrDrNoteStatusSummry or
 * uspGetSalesCrDrNoteStatusDetail from the Summary code and fetches through blGetReportData. Then,
 * for 'L' only, it passes the DataSet to MergingCommonRowsForDtlReport, which edits its first
 * table in place. SetColumnList builds one column set for 'L' and another for any other flag, both
 * ending with adjusted and pending amounts, and SetParamList declares the report's inputs.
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
	/// Business Logic for Sales Cr/Dr Note Status Report
	/// </summary>
	internal class blSalesCrDrNoteStatus : blReports
	{
							
		/// <summary>
		/// The procedure name starts empty here. blViewData assigns GetDataSP before every fetch,
		/// so neither constructor needs to set it.
		/// </summary>
		public blSalesCrDrNoteStatus()
			: base()
		{
			GetDataSP = "";
		}

		public blSalesCrDrNoteStatus(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
			: base(ConnectionString, objSystemDef, objReturnTypes)
		{
		}

		public DataSet blViewData(DateTime fromDate, DateTime toDate, char Summary, bool All, bool Pending, bool Adjusted, bool PartiallyAdjusted, string TranAlias, DataTable PartyFilter, DataTable SeriesFilter)
		{
			DataSet dsData = new DataSet();

            TranAlias = "SCRN";
			// Names and values pair by position and must stay in the same order. TranAlias is not
			// sent to the procedure.
			string[] strParaName = { "FromDate", "ToDate", "All", "Pending", "Adjusted", "PartiallyAdjusted", "PartyFilter", "SeriesFilter" };
            object[] objParaValue = { fromDate, toDate, All, Pending, Adjusted, PartiallyAdjusted, PartyFilter, SeriesFilter };

			// Only 'S' picks the summary procedure. 'L' and every other code pick the detail
			// procedure.
			if (Summary == 'S')
            {
                GetDataSP = "uspGetSalesCrDrNoteStatusSummry";
			}
			else
			{
                GetDataSP = "uspGetSalesCrDrNoteStatusDetail";
			}

			dsData = blGetReportData(strParaName, objParaValue);
			// Merging applies only to 'L' and must come after the fetch, because it rewrites the
			// returned rows. A code other than 'S' or 'L' gets detail rows back without merging.
			if (Summary == 'L')
			{
				MergingCommonRowsForDtlReport(dsData, TranAlias, 'S');
			}

			return dsData;

		}
		/// <summary>
		/// For each row, selects every row in the first table with the same note number, customer,
		/// TaxAmt, NetAmt, note ID, serial ID, status and note type. It then blanks those fields on
		/// every match after the first. Example: a note listed on four rows keeps its values on the
		/// first row. The other three get an empty number and customer and DBNull elsewhere, so the
		/// note reads once above its lines. The note date is blanked as well, though it is not
		/// compared.
		/// </summary>
		private void MergingCommonRowsForDtlReport(DataSet dsPending, string TranAlias, char TranType)
		{
			string EntryNoCol = "";
			string EntryDtCol = "";
			string IDCol = "";
			string SrIDCol = "";
			string TranSubTypeCol = "";
			// The party column is fixed to Customer. The remaining names are the Cr/Dr columns
			// declared for the 'L' layout in SetColumnList.
			string AccPosting = "Customer";

			EntryNoCol = "CrDrEntryNo";
			EntryDtCol = "CrDrEntryDate";
			IDCol = "CrDrID";
			SrIDCol = "CrDrSrID";
			TranSubTypeCol = "CrDrTranName";			
		
			// Only cell values change during this loop, never the row collection, so enumerating
			// Rows stays valid. A row blanked earlier no longer shares the note number of its
			// group, so it no longer matches the row that kept the values.
			foreach (DataRow dr in dsPending.Tables[0].Rows)
            {
				// The filter is DataTable.Select expression text. Strings are wrapped in single
				// quotes, the customer name has each single quote doubled so names like O'Brien
				// parse, and amounts and IDs go in unquoted.
				DataRow[] drDelete = dsPending.Tables[0].Select(" " + EntryNoCol + "='" + BrironexConvert.ToString(dr[EntryNoCol]) + "' "
																+ " And " + AccPosting + " ='" + BrironexConvert.ToString(dr[AccPosting]).Replace("'","''") + "'"
																+ " And TaxAmt  = " + BrironexConvert.ToDecimal(dr["TaxAmt"]) + " "
																+ " And NetAmt  = " + BrironexConvert.ToDecimal(dr["NetAmt"]) + " "
                                                                + " And " + IDCol + " =" + BrironexConvert.ToInt64(dr[IDCol]) + " "
                                                                + " And " + SrIDCol + " = " + BrironexConvert.ToInt64(dr[SrIDCol]) + " "
																+ " And Status ='" + BrironexConvert.ToString(dr["Status"]) + "'"
																+ " And " + TranSubTypeCol + "='" + BrironexConvert.ToString(dr[TranSubTypeCol])+"'");
				// One match means the row found only itself, so it is left alone. Count begins at
				// 1 so the first returned row keeps its values.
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
		/// Each branch runs the base list first, then numbers its columns from 0 in call order. The
		/// 'L' layout puts the note fields cleared by the merge step first, then customer contact
		/// fields, then the linked transaction fields and amounts. Any other flag gives a flat
		/// transaction layout ending with Remarks.
		/// </summary>
		public override void SetColumnList(string ReportFlag)
		{
			int DisplayOrder = 0;
			if (ReportFlag == "L")
			{
				
				base.SetColumnList(ReportFlag);


				// These names must match those MergingCommonRowsForDtlReport reads and writes. A
				// DataRow indexer given a name the table lacks throws, so rename both sides
				// together.
				AddStringColumn("CrDrEntryNo", "CrDrEntryNo", 20, true, true, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("CrDrTranName", "CrDrTranName", 20, true, true, DisplayOrder++, DBNull.Value, false);
				AddDateColumn("CrDrEntryDate", "CrDrEntryDate", 18, true, true, DisplayOrder++, DBNull.Value, false);
				AddStringColumn("Customer", "Customer", 20, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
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
				AddIDColumn("CrDrID", "CrDrID", 10, false, false, DisplayOrder++, false);
				AddIDColumn("CrDrSrID", "CrDrSrID", 10, false, false, DisplayOrder++, false);
				AddStringColumn("Status", "Status", 18, true, true, DisplayOrder++, DBNull.Value, false);
				// TranName is the one column in this layout whose last argument is true. The
				// summary layout passes false.
				AddStringColumn("TranName", "TranName", 20, true, true, DisplayOrder++, DBNull.Value, true);
				AddStringColumn("EntryNo", "EntryNo", 20, true, true, DisplayOrder++, DBNull.Value, false);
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
			}
			else
			{
				base.SetColumnList(ReportFlag);

				AddStringColumn("Transaction", "Transaction", 18, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("TranName", "TranName", 20, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddStringColumn("EntryNo", "EntryNo", 18, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
				AddDateColumn("EntryDate", "EntryDate", 18, true, true, DisplayOrder++, DBNull.Value, false);

				AddStringColumn("Customer", "Customer", 20, true, true, DisplayOrder++, BrironexConvert.ToChar('x'), false);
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
			}
            // Added after the if/else, these two columns end both layouts and continue its
            // numbering. After the 39 'L' columns they take 39 and 40. After the 24 columns of the
            // other layout they take 24 and 25.
            AddAmountColumn("AdjustedAmt", "Adjusted Amount", 18, true, true, DisplayOrder++, true, true, 'y');
            AddAmountColumn("PendingAmt", "Pending Amount", 18, true, true, DisplayOrder++, true, true, 'y');
		}

		/// <summary>
		/// Runs after the base parameters, and the explicit ParamCount closes the list.
		/// </summary>
		public override void SetParamList(string ReportFlag)
		{
			base.SetParamList(ReportFlag);

			// The date range has no default value here.
			AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 0, 0, true, null);
            
						
			// ReportType defaults to "S", the letter blViewData checks to choose the summary
			// procedure.
			AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 2, 2, "Report Type", 75, 75, true, "S");
			// All, Adjusted and Pending share group rgb2, with All on by default. Partially
			// Adjusted is a separate checkbox in rgb3 and is off by default.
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
