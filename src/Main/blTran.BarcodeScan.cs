/*
 * Holds unit-conversion, billing-total and barcode-scan helpers for transaction detail rows.
 * blGetGrossAmt and ConvertRate rescale a rate between unit codes using ProdConv1 and factor
 * values. blCalculateExpressionAdj recomputes billing head totals. The blSetProductByBarcode
 * overloads all lead to the drDetail overload, which parses the scanned text and loads product
 * data through objblProduct. It then either merges the scan into an existing detail row via
 * blSetQtyOnScan or marks the current row as scanned. Much of the branching depends on
 * objSystemDef settings and TranAlias.
 */
using BL.Inventory;
using GeneralClass;
using Microsoft.Data.SqlClient;
using BrironexDataControls.DataSets;
using SystemClass;
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace BL.Main
{
	internal partial class blTran : blBase
	{
		/// <summary>
		/// Gross amount is Qty times Rate, rescaled when the rate and quantity unit codes differ.
		/// Example: RateUnit '1', QtyUnit '2', Qty 10, Rate 5, ProdConv1 4 gives 10*5/4 = 12.5. The
		/// ProdConv1 branches need a non-zero ProdConv1.
		/// </summary>
		public decimal blGetGrossAmt(char RateUnit, char QtyUnit, decimal Qty, decimal Rate, decimal ProdConv1, int RateFactor)
		{
			decimal result = 0m;
			if (RateUnit != QtyUnit)
			{
				// A zero RateFactor is treated as 1 so the divisions below do not throw.
				if (RateFactor == 0)
				{
					RateFactor = 1;
				}
				if (RateUnit == '1' && QtyUnit == '2')
				{
					result = Qty * Rate / ProdConv1;
				}
				else if (RateUnit == '2' && QtyUnit == '1')
				{
					result = Qty * Rate * ProdConv1;
				}
				else if ((RateUnit == '3' || RateUnit == '4' || RateUnit == '6' || RateUnit == '8') && QtyUnit == '1')
				{
					// Example: Qty 4, Rate 100, RateFactor 10 gives 4*(100/10) = 40.
					result = Qty * (Rate / (decimal)RateFactor);
				}
				else if ((RateUnit == '3' || RateUnit == '4' || RateUnit == '6' || RateUnit == '8') && QtyUnit == '2')
				{
					result = Qty * (Rate / (decimal)RateFactor) / ProdConv1;
				}
				else if ((RateUnit == '5' || RateUnit == '7' || RateUnit == '9') && QtyUnit == '1')
				{
					result = Qty * (Rate / (decimal)RateFactor) * ProdConv1;
				}
				else if ((RateUnit == '5' || RateUnit == '7' || RateUnit == '9') && QtyUnit == '2')
				{
					result = Qty * (Rate / (decimal)RateFactor);
				}
				else
				{
					// Any differing unit pair not listed above falls back to the plain product.
					result = Qty * Rate;
				}
			}
			else
			{
				result = Qty * Rate;
			}
			// Rounded to four places with midpoints away from zero, so 1.23455 becomes 1.2346.
			return Math.Round(result, 4, MidpointRounding.AwayFromZero);
		}
		/// <summary>
		/// Rewrites Rate in place onto the MRPUnit basis, and does nothing when the units match.
		/// Tests run in order, so MRPUnit '3', which appears in both of the first two sets, always
		/// takes the first branch.
		/// </summary>
		public void ConvertRate(char RateUnit, char MRPUnit, decimal ProdConv1, int RateFactor, int MRPFactor, ref decimal Rate)
		{
			if (RateUnit != MRPUnit)
			{
				if (RateFactor == 0)
				{
					RateFactor = 1;
				}
				if ((RateUnit == '3' || RateUnit == '1' || RateUnit == '4' || RateUnit == '6' || RateUnit == '8') && (MRPUnit == '3' || MRPUnit == '1' || MRPUnit == '4' || MRPUnit == '6' || MRPUnit == '8'))
				{
					// Example: Rate 120, RateFactor 12, MRPFactor 1 gives 10.
					Rate = Rate / (decimal)RateFactor * (decimal)MRPFactor;
				}
				else if ((RateUnit == '3' || RateUnit == '1' || RateUnit == '4' || RateUnit == '6' || RateUnit == '8') && (MRPUnit == '3' || MRPUnit == '2' || MRPUnit == '5' || MRPUnit == '7' || MRPUnit == '9'))
				{
					Rate = Rate / ProdConv1 / (decimal)RateFactor * (decimal)MRPFactor;
				}
				else if ((RateUnit == '2' || RateUnit == '5' || RateUnit == '7' || RateUnit == '9') && (MRPUnit == '1' || MRPUnit == '3' || MRPUnit == '4' || MRPUnit == '6' || MRPUnit == '8'))
				{
					Rate = Rate * (ProdConv1 / (decimal)RateFactor) * (decimal)MRPFactor;
				}
				else if ((RateUnit == '2' || RateUnit == '5' || RateUnit == '7' || RateUnit == '9') && (MRPUnit == '2' || MRPUnit == '5' || MRPUnit == '7' || MRPUnit == '9'))
				{
					// With a non-zero ProdConv1 the conversion factor cancels, leaving
					// Rate*MRPFactor/RateFactor.
					Rate = Rate * ProdConv1 / (decimal)RateFactor / (ProdConv1 / (decimal)MRPFactor);
				}
				// Rounding runs whenever the units differ, even if no branch matched and Rate is
				// unchanged.
				Rate = BrironexConvert.Round(Rate, this.objSystemDef.AmountRoundOfFactor);
			}
		}

		/// <summary>
		/// For each BillingHead_Dtl row, TotalAftDisc is GrossAmt + ICAmt and FinalAmt adds TaxAmt.
		/// Example: 100, -10 and 18 give 90 and 108. Any table present means BillingHead_Dtl must
		/// exist.
		/// </summary>
		public void blCalculateExpressionAdj(ref DataSet ds)
		{
			if (ds.Tables.Count > 0)
			{
				// Committing first means the totals written below show as the row's only pending
				// changes.
				ds.Tables["BillingHead_Dtl"].AcceptChanges();
				if (ds.Tables["BillingHead_Dtl"].Rows.Count > 0)
				{
					for (int i = 0; i < ds.Tables["BillingHead_Dtl"].Rows.Count; i++)
					{
						decimal d = BrironexConvert.ToDecimal(ds.Tables["BillingHead_Dtl"].Rows[i]["GrossAmt"]);
						decimal d2 = BrironexConvert.ToDecimal(ds.Tables["BillingHead_Dtl"].Rows[i]["TaxAmt"]);
						decimal d3 = BrironexConvert.ToDecimal(ds.Tables["BillingHead_Dtl"].Rows[i]["ICAmt"]);
						decimal d4 = d + d3;
						ds.Tables["BillingHead_Dtl"].Rows[i]["TotalAftDisc"] = d4;
						ds.Tables["BillingHead_Dtl"].Rows[i]["FinalAmt"] = d4 + d2;
					}
				}
			}
		}
		/// <summary>
		/// Returns the first cell of uspGetBillingRate's first row as text, or an empty string when
		/// nothing comes back.
		/// </summary>
		public string blGetBillingRate(long SeriesID)
		{
			string result = "";
			DataSet dataSet = new DataSet();
			dataSet = GlobalConnection.GetDataSet("uspGetBillingRate", "SeriesID", SeriesID, this.ConnectionString);
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				result = dataSet.Tables[0].Rows[0][0].ToString();
			}
			return result;
		}

		/// <summary>
		/// A row whose FKLinkedProdID is -1 causes every row linked to its FKProdID to get
		/// CauseOfVirtual = 1. Quantities are then recalculated per row when the table has a pQty
		/// column.
		/// </summary>
		public void blSetCauseOfVirtual(DataSet dsInvoice, string TableName)
		{
			foreach (DataRow dataRow in dsInvoice.Tables[TableName].Rows)
			{
				if (BrironexConvert.ToInt64(dataRow["FKLinkedProdID"]) == -1L)
				{
					long num = BrironexConvert.ToInt64(dataRow["FKProdID"]);
					DataRow[] array = dsInvoice.Tables[TableName].Select("FKLinkedProdID = " + num.ToString());
					foreach (DataRow dataRow2 in array)
					{
						dataRow2["CauseOfVirtual"] = 1;
					}
				}
				if (dsInvoice.Tables[TableName].Columns.Contains("pQty"))
				{
					this.blCalculateQty(dataRow);
				}
			}
		}

		/// <summary>
		/// Only expiry and shelf-expiry return rows change. The reference date is the transaction's
		/// LRDate or EntryDate, depending on DeductionByLRDate.
		/// </summary>
		public void blSetExpiryDeduction(drDetail drInvoice, dsPurchase dsInvoice)
		{
			DateTime dateTime;
			if (BrironexConvert.ToBoolean(this.objSystemDef.DeductionByLRDate))
			{
				dateTime = dsInvoice.Transaction[0].LRDate;
			}
			else
			{
				dateTime = dsInvoice.Transaction[0].EntryDate;
			}
			if ((long)drInvoice["ReturnTypeID"] == this.objReturnTypes.ExpiryID || (long)drInvoice["ReturnTypeID"] == this.objReturnTypes.ShelfExpiryID)
			{
				// Example: reference date 40 days past ExpiryDate with DeductionDays 30 and
				// StockFlag 'I' gives a full 100 deduction. Otherwise DeductionExpired is copied.
				if ((int)drInvoice["DeductionDays"] > 0 && (char)drInvoice["StockFlag"] == 'I' && drInvoice["ExpiryDate"] != DBNull.Value && dateTime.Subtract(BrironexConvert.ToDateTime(drInvoice["ExpiryDate"])).Days > (int)drInvoice["DeductionDays"])
				{
					drInvoice["Deduction"] = 100;
				}
				else
				{
					drInvoice["Deduction"] = (decimal)drInvoice["DeductionExpired"];
				}
			}
		}

		/// <summary>
		/// Looks up a grid layout by form, grid and current user. It returns GridXMLFile and sets
		/// UDFName, or returns an empty string and leaves UDFName untouched when no row exists.
		/// </summary>
		public string blGetRibbonLayout(string FormName, string GridName, ref string UDFName)
		{
			DataSet dataSet = new DataSet();
			string[] param = new string[]
			{
				"FormName",
				"GridName",
				"FKUserID"
			};
			object[] values = new object[]
			{
				FormName,
				GridName,
				this.objSystemDef.UserID
			};
			dataSet = GlobalConnection.GetDataSet("uspGetGridLayouts", param, values, this.ConnectionString);
			
			if (dataSet.Tables[0].Rows.Count > 0)
			{
				UDFName = BrironexConvert.ToString(dataSet.Tables[0].Rows[0]["UDFName"]);
				return dataSet.Tables[0].Rows[0]["GridXMLFile"].ToString();
			}
			return "";
		}

		public void blGetProductByBarcode(dsProduct dsProduct, string Barcode, long FKLocationID, long FKProdID, long FKLotID, bool ZeroQty, DateTime InvoiceDate, long TranLocationID, bool ItemByBarcode)
		{
			// Adds TranAlias and two fixed flags to the caller's arguments.
			this.objblProduct.blGetProductByBarcode(dsProduct, Barcode, FKLocationID, FKProdID, FKLotID, ZeroQty, InvoiceDate, TranLocationID, ItemByBarcode, this.TranAlias, false, true);
		}

		public string blSetProductByBarcode(dsProduct dsProduct, dsPurchase dsInvoice, int RowNo, string NameToDisplay, long FKProdID, ref bool RemainSameCol, char TranType, bool ZeroQty, bool ItemByBarcode, ref bool MoveToNext)
		{
			// Uses the invoice's own Detail table as the table to search for merges.
			return this.blSetProductByBarcode(dsProduct, dsInvoice, RowNo, NameToDisplay, FKProdID, ref RemainSameCol, TranType, ZeroQty, dsInvoice.Detail, ItemByBarcode, ref MoveToNext);
		}

		public string blSetProductByBarcode(dsProduct dsProduct, dsPurchase dsInvoice, int RowNo, string NameToDisplay, long FKProdID, ref bool RemainSameCol, char TranType, bool ZeroQty, dtDetail dtDetail, bool ItemByBarcode, ref bool MoveToNext)
		{
			// Picks row RowNo, and the vendor arguments take their defaults.
			drDetail drInvoice = dtDetail[RowNo];
			return this.blSetProductByBarcode(dsProduct, dsInvoice, drInvoice, NameToDisplay, FKProdID, ref RemainSameCol, TranType, ZeroQty, dtDetail, ItemByBarcode, ref MoveToNext, 0L, false);
		}
		public string blSetProductByBarcode(dsProduct dsProduct, dsPurchase dsInvoice, drDetail drInvoice, string NameToDisplay, long FKProdID, ref bool RemainSameCol, char TranType, bool ZeroQty, dtDetail dtDetail, bool ItemByBarcode, ref bool MoveToNext, long FKVendorID = 0L, bool ProdVendorWise = false)
		{
			// text is the stock-check message, set only when a scan merges into a row. text2 stays
			// "0" unless the input passes the digit check, and "0" selects the alias-based paths
			// further down. d holds a weight-derived quantity.
			string text = "";
			string text2 = "0";
			decimal d = 0m;
			bool flag = General.IsDigit(NameToDisplay);
			RemainSameCol = false;

			if (flag)
			{
				// Weighed barcodes start with "1": the last six digits become the quantity.
				// Example: "1234567890123" gives barcode "1234567" and d 890123.
				if (this.objSystemDef.AddWeightWithBarcode && NameToDisplay.Substring(0, 1) == "1")
				{
					if (NameToDisplay.Length > 6)
					{
						text2 = NameToDisplay.Substring(0, Math.Max(NameToDisplay.Length - 6, 0));
						d = (decimal)BrironexConvert.ToInt64(NameToDisplay.Substring(NameToDisplay.Length - 6));
					}
					else
					{
						text2 = NameToDisplay;
						d = 0m;
					}
				}
				else if (NameToDisplay.Trim().Length == this.objSystemDef.ExtraBarcodeLen)
				{
					// Input of ExtraBarcodeLen digits is completed with BarcodePrefix or, failing
					// that, the first five characters of InitialProdBarcode.
					if (this.objSystemDef.BarcodePrefix.Length > 0)
					{
						NameToDisplay = this.objSystemDef.BarcodePrefix + NameToDisplay;
					}
					else
					{
						NameToDisplay = this.objSystemDef.InitialProdBarcode.Substring(0, 5) + NameToDisplay;
					}
					text2 = NameToDisplay;
					d = 0m;
				}
				else
				{
					text2 = NameToDisplay;
					d = 0m;
				}
				// Clearing FKProdID makes the lookup go by the barcode text alone.
				FKProdID = 0L;
			}
			bool flag2 = false;
			// Shelf-expiry return rows pass a flag into the product lookup.
			if (BrironexConvert.ToInt64(drInvoice["ReturnTypeID"]) > 0L && (long)drInvoice["ReturnTypeID"] == this.objReturnTypes.ShelfExpiryID)
			{
				flag2 = true;
			}
			// Fills dsProduct, whose Product, Lot, Batch and ProdUniqueMas tables drive every
			// merge decision below.
			this.objblProduct.blGetProductByBarcode(dsProduct, text2, BrironexConvert.ToInt64(drInvoice["FKLocationID"]), FKProdID, drInvoice.FKLotID, ZeroQty, dsInvoice.Transaction[0].EntryDate, NameToDisplay, dsInvoice.Transaction[0].ProdCatgFilter, dsInvoice.Transaction[0].FKLocationID, ItemByBarcode, this.TranAlias, flag2, FKVendorID, ProdVendorWise, true);
			drDetail[] array = null;
			drDetail drDetail2;
			if (text2 != "0")
			{
				// flag3 decides whether to look for an existing row to merge into. Later checks
				// override earlier ones, so ADJS and ROPS always merge and weighed barcodes
				// otherwise never do.
				bool flag3 = true;
				if (!this.objSystemDef.MergeOnBarcode && dsProduct.Product.Count > 0)
				{
					flag3 = !dsProduct.Product[0].SellLoose;
				}
				if (dsProduct.Product.Count > 0 && !dsProduct.Product[0].SellLoose && !this.objSystemDef.MergeOnScan)
				{
					flag3 = false;
				}
				if (this.objSystemDef.AddWeightWithBarcode && NameToDisplay.Substring(0, 1) == "1")
				{
					flag3 = false;
				}
				if (this.TranAlias == "ADJS" || this.TranAlias == "ROPS")
				{
					flag3 = true;
				}
				// For SINV, SPSL and SGRN, a batch with a different MRP than the lot (or the first
				// batch) blocks merging.
				if (flag3 && (this.TranAlias == "SINV" || this.TranAlias == "SPSL" || this.TranAlias == "SGRN") && dsProduct.Batch.Count > 0)
				{
					drBatch[] array2;
					if (dsProduct.Lot.Count > 0)
					{
						array2 = dsProduct.Batch.GetSelectedRows("Barcode = " + text2 + " And MRP <> " + dsProduct.Lot[0].MRP.ToString());
					}
					else
					{
						array2 = dsProduct.Batch.GetSelectedRows("MRP <> " + dsProduct.Batch[0].MRP.ToString() + " And ProdBarcode>0");
					}
					if (array2.Length != 0)
					{
						flag3 = false;
					}
				}
				if (flag3)
				{
					// Searches live rows (ModeForm not 2, no unique ID) other than the current
					// SrNo by full barcode. It then retries with the first 12 digits, e.g.
					// "1234567890123" becomes "123456789012", and finally tries LotAlias when
					// enabled.
					array = dtDetail.GetSelectedRows("ModeForm <>2 And IsUniqueIDApplied=0 And Barcode = " + text2 + " And SrNo<>" + drInvoice["SrNo"]?.ToString());
					if (array.Length == 0)
					{
						array = dtDetail.GetSelectedRows("ModeForm <>2 And IsUniqueIDApplied=0 And Barcode = " + text2.ToString().Substring(0, Math.Min(text2.ToString().Length, 12)) + " And SrNo<>" + drInvoice["SrNo"]?.ToString());
					}
					if (this.objSystemDef.MergeOnLotAlias && array.Length == 0)
					{
						array = dtDetail.GetSelectedRows("ModeForm <>2 And IsUniqueIDApplied=0 And LotAlias = '" + text2 + "' And SrNo<>" + drInvoice["SrNo"]?.ToString());
					}
				}
				// The first match absorbs the scan and the cursor stays put. Without a match, the
				// current row keeps the barcode and is committed.
				if (array != null && array.Length >= 1)
				{
					drDetail2 = this.blSetQtyOnScan(TranType, ref d, array[0], drInvoice, ref MoveToNext, ref text);
					RemainSameCol = true;
				}
				else
				{
					drInvoice["BarcodeScaned"] = true;
					drInvoice["Barcode"] = BrironexConvert.ToInt64(text2);
					drInvoice.AcceptChanges();
				}
			}
			else if (this.objSystemDef.MergeOnLotAlias && dsProduct.Lot.Count == 1)
			{
				// For non-numeric input, a lot alias match is tried only when exactly one lot was
				// found. Quotes are stripped so the filter string stays valid.
				array = dtDetail.GetSelectedRows("ModeForm <>2 And IsUniqueIDApplied=0 And LotAlias = '" + NameToDisplay.Replace("'", "") + "'");
				if (array.Length != 0)
				{
					drDetail2 = this.blSetQtyOnScan(TranType, ref d, array[0], drInvoice, ref MoveToNext, ref text);
					RemainSameCol = true;
				}
				else
				{
					drInvoice["BarcodeScaned"] = true;
					drInvoice.AcceptChanges();
				}
			}
			else if (this.objSystemDef.ProdListOptOn == 'A')
			{
				// When ProdListOptOn is 'A', the input is matched against product aliases.
				array = dtDetail.GetSelectedRows("ModeForm <>2 And IsUniqueIDApplied=0 And ProdAlias = '" + NameToDisplay.Replace("'", "") + "'");
				if (array.Length != 0)
				{
					drDetail2 = this.blSetQtyOnScan(TranType, ref d, array[0], drInvoice, ref MoveToNext, ref text);
					RemainSameCol = true;
				}
			}
			if (RemainSameCol)
			{
				// Clearing dsProduct after a merge empties ProdUniqueMas and Product, so the
				// unique-ID and virtual checks below are skipped.
				dsProduct.Clear();
			}
			// Unique-ID scans merge into an existing unique-ID row for the same product and lot
			// with StockFlag 'O' or 'A'. That row's SrNo and ID are recorded on ProdUniqueMas.
			if (dsProduct.ProdUniqueMas.Count > 0 && !dsInvoice.Transaction[0].SingleUniqueID)
			{
				array = dtDetail.GetSelectedRows("ModeForm <>2 And IsUniqueIDApplied=1 And FKProdID = " + dsProduct.ProdUniqueMas[0].FKProdID.ToString() + " And FKLotID=" + dsProduct.ProdUniqueMas[0].FKLotID.ToString());
				if (array.Length != 0 && ((char)array[0]["StockFlag"] == 'O' || (char)array[0]["StockFlag"] == 'A'))
				{
					drDetail2 = this.blSetQtyOnScan(TranType, ref d, array[0], drInvoice, ref MoveToNext, ref text);
					RemainSameCol = true;
					dsProduct.ProdUniqueMas[0].OutTrnSrNo = (long)array[0]["SrNo"];
					dsProduct.ProdUniqueMas[0].OutTrnID = (long)array[0]["ID"];
				}
			}
			// For a virtual product with linked actual products, an existing row for it with the
			// same return type gets one more unit. The current row is tagged with the product and
			// IsVirtual.
			if (dsProduct.Product.Count > 0 && dsProduct.Product[0].IsVirtual)
			{
				long pKID = dsProduct.Product[0].PKID;
				DataSet dataSet = this.blGetLinkActualProduct(pKID, false, dsInvoice.Transaction[0].EntryDate);
				if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
				{
					array = dtDetail.GetSelectedRows("IsNull(ReturnTypeID,0)=" + BrironexConvert.ToInt64(drInvoice["ReturnTypeID"]).ToString() + " And ModeForm <>2  And FKProdID = " + pKID.ToString());
					if (array.Length >= 1)
					{
						dsProduct.Clear();
						array[0]["Qty"] = (decimal)array[0]["Qty"] + 1m;
						drInvoice["FKProdID"] = pKID;
						drInvoice["IsVirtual"] = true;
						RemainSameCol = true;
					}
				}
			}
			// Weighed quantities go to the current row, divided by ProdConv1 for non-loose
			// products. Example: 2500 with ProdConv1 1000 gives 2.5.
			if (text2 != "0" && d > 0m)
			{
				if (dsProduct.Product.Count > 0)
				{
					drProduct drProduct = dsProduct.Product[0];
					if (!drProduct.SellLoose && drProduct.ProdConv1 > 1m)
					{
						d /= drProduct.ProdConv1;
					}
				}
				drInvoice["Qty"] = d;
			}
			return text;
		}

		/// <summary>
		/// Adds the scanned quantity to a matched row, counting zero as one unit. A plain, unmerged
		/// row (ModeForm 0) more than one row above is moved down: its values are copied into the
		/// current row, and the original gets ModeForm 2 so later searches skip it. Otherwise the
		/// matched row is updated in place.
		/// </summary>
		private drDetail blSetQtyOnScan(char TranType, ref decimal Qty, drDetail drInv, drDetail drInvoice, ref bool MoveToNext, ref string strMessage)
		{
			// SrNo and ModeForm are saved because the ItemArray copy below overwrites them.
			long num = (long)drInvoice["SrNo"];
			int num2 = (int)drInvoice["ModeForm"];
			if (!(bool)drInv["SellLoose"] && (decimal)drInv["ProdConv1"] > 1m)
			{
				Qty /= (decimal)drInv["ProdConv1"];
			}
			if (!BrironexConvert.ToBoolean(drInv["IsUniqueIDApplied"]) && BrironexConvert.ToInt16(drInv["ModeForm"]) == 0 && drInvoice.Table.Rows.IndexOf(drInvoice) - drInv.Table.Rows.IndexOf(drInv) > 1)
			{
				drInvoice.ItemArray = drInv.ItemArray;
				if ((decimal)drInv["ActualStock"] > 0m)
				{
					// Example: ActualStock 5 and a zero scan quantity give 6.
					drInvoice["ActualStock"] = (decimal)drInv["ActualStock"] + ((Qty == 0m) ? 1m : Qty);
					this.SetActualStock(drInvoice);
				}
				else
				{
					drInvoice["Qty"] = (decimal)drInv["Qty"] + ((Qty == 0m) ? 1m : Qty);
				}
				// The copied pending quantities are zeroed on the relocated row.
				drInvoice["pQty"] = 0;
				drInvoice["pFreeQty"] = 0;
				drInvoice["SrNo"] = num;
				drInvoice["ModeForm"] = num2;
				drInvoice["BarcodeScaned"] = true;
				drInv["ModeForm"] = 2;
				// Totals are recomputed before promotions are applied, and the stock message is
				// taken last.
				this.blCalculateExpression(drInvoice, TranType);
				this.blApplyProductPromotion(drInvoice, true, false, true, false);
				strMessage = this.CheckStock(drInvoice);
				MoveToNext = true;
			}
			else
			{
				if ((decimal)drInv["ActualStock"] > 0m)
				{
					// Rows tracking ActualStock are incremented there, and others through Qty.
					drInv["ActualStock"] = (decimal)drInv["ActualStock"] + ((Qty == 0m) ? 1m : Qty);
					this.SetActualStock(drInv);
				}
				else
				{
					drInv["Qty"] = (decimal)drInv["Qty"] + ((Qty == 0m) ? 1m : Qty);
				}
				this.blCalculateExpression(drInv, TranType);
				this.blApplyProductPromotion(drInv, true, false, true, false);
				strMessage = this.CheckStock(drInv);
				MoveToNext = false;
			}
			return drInv;
		}
	}
}
