/*
 * Checks and logs stock, tax and transaction data for the transaction business layer. Most methods
 * pack named parameters into matching string and object arrays and run a stored procedure through
 * SystemClass.GlobalConnection on this.ConnectionString. They either return the result or fill a
 * typed dataset passed in. The lot-deletability overloads funnel into shared checks and return
 * newline-separated messages, where an empty string means no lot is blocked. SetTaxID, by
 * contrast, works only on rows in memory, picking a product's tax columns from the party and
 * branch state. The XML upload helpers choose between the local database and the web service
 * depending on whether the registration prefixes match.
 */
using System;

using System.Data;

using BrironexDataControls.DataSets;

using GeneralClass;

using BL.Purchase;

using wsGeneral;


using BL.Sale;



namespace BL.Main
{
	internal partial class blTran : blBase
	{

		#region  <-Function->

		/// <summary>
		/// Copies a tax ID and tax code from drProd into drInv, using the invoice header in
		/// dsInvoice. An inter-state sale is detected first by comparing the first two characters
		/// of the party and branch GSTINs, which are the state code, so for example 27… against 24…
		/// counts as inter-state. When the party is unregistered or either GSTIN is blank, the
		/// header state codes are compared instead, and only when both are positive.
		/// </summary>
		public void SetTaxID(drDetail drInv, char TranType, dsPurchase dsInvoice, string TranAlias, DataRow drProd)
		{
			//take TaxID
			bool blnIsCForm = false;

			string PartyGSTNo = dsInvoice.Transaction[0]["PartyGSTNo"].ToString().ToUpper();

			string BranchGSTIN = dsInvoice.Transaction[0].BranchGSTIN.ToUpper();

			if (System.String.IsNullOrWhiteSpace(PartyGSTNo) == false && PartyGSTNo != "UNREGISTERED" && System.String.IsNullOrWhiteSpace(BranchGSTIN) == false)
			{
				if (PartyGSTNo.Substring(0, 2) != BranchGSTIN.Substring(0, 2))
				{
					blnIsCForm = true;
				}
			}
			else if (GeneralClass.BrironexConvert.ToInt16(dsInvoice.Transaction[0].StateCode) > 0 && GeneralClass.BrironexConvert.ToInt16(dsInvoice.Transaction[0].StateCodeLoc) > 0 && GeneralClass.BrironexConvert.ToInt16(dsInvoice.Transaction[0].StateCode) != GeneralClass.BrironexConvert.ToInt16(dsInvoice.Transaction[0].StateCodeLoc))
			{
				blnIsCForm = true;
			}

			// For inter-state invoices, an empty License2 selects the "WithoutCForm" columns and
			// anything else selects "WithCForm". In every branch, SCRN with DocType 'X' takes the
			// purchase columns and PDRN with DocType 'X' takes the sales columns, whatever
			// TranType is.
			if (blnIsCForm == true)
			{
				if (dsInvoice.Transaction[0].License2 == "")
				{
					if (TranAlias == "SCRN" && dsInvoice.Transaction[0].DocType == 'X')
					{
						drInv["FKTaxID"] = drProd["FKPurTaxIDWithoutCForm"];

						drInv["TaxCode"] = drProd["PurchaseTaxWithoutCForm"];
					}
					else if (TranAlias == "PDRN" && dsInvoice.Transaction[0].DocType == 'X')
					{
						drInv["FKTaxID"] = drProd["FKSalesTaxIDWithoutCForm"];

						drInv["TaxCode"] = drProd["SalesTaxWithoutCForm"];
					}
					else
					{
						drInv["FKTaxID"] = TranType == 'P' ? drProd["FKPurTaxIDWithoutCForm"] : drProd["FKSalesTaxIDWithoutCForm"];

						drInv["TaxCode"] = TranType == 'P' ? drProd["PurchaseTaxWithoutCForm"] : drProd["SalesTaxWithoutCForm"];
					}
				}
				else
				{
					if (TranAlias == "SCRN" && dsInvoice.Transaction[0].DocType == 'X')
					{
						drInv["FKTaxID"] = drProd["FKPurTaxIDWithCForm"];

						drInv["TaxCode"] = drProd["PurchaseTaxWithCForm"];
					}
					else if (TranAlias == "PDRN" && dsInvoice.Transaction[0].DocType == 'X')
					{
						drInv["FKTaxID"] = drProd["FKSalesTaxIDWithCForm"];

						drInv["TaxCode"] = drProd["SalesTaxWithCForm"];
					}
					else
					{
						drInv["FKTaxID"] = TranType == 'P' ? drProd["FKPurTaxIDWithCForm"] : drProd["FKSalesTaxIDWithCForm"];

						drInv["TaxCode"] = TranType == 'P' ? drProd["PurchaseTaxWithCForm"] : drProd["SalesTaxWithCForm"];
					}
				}

				// If the C-form column gave no tax ID, ToInt64 yields 0. The code then falls back
				// to the product's ordinary purchase or sales tax, so a product without a C-form
				// tax still gets one.
				if (GeneralClass.BrironexConvert.ToInt64(drInv["FKTaxID"]) == 0)
				{
					if (TranAlias == "SCRN" && dsInvoice.Transaction[0].DocType == 'X')
					{
						drInv["FKTaxID"] = drProd["FKPurchaseTaxID"];

						drInv["TaxCode"] = drProd["PurchaseTax"];
					}
					else if (TranAlias == "PDRN" && dsInvoice.Transaction[0].DocType == 'X')
					{
						drInv["FKTaxID"] = drProd["FKSaleTaxID"];

						drInv["TaxCode"] = drProd["SalesTax"];
					}
					else
					{
						drInv["FKTaxID"] = TranType == 'P' ? drProd["FKPurchaseTaxID"] : drProd["FKSaleTaxID"];

						drInv["TaxCode"] = TranType == 'P' ? drProd["PurchaseTax"] : drProd["SalesTax"];
					}
				}
			}
			else
			{
				if (TranAlias == "SCRN" && dsInvoice.Transaction[0].DocType == 'X')
				{
					drInv["FKTaxID"] = drProd["FKPurchaseTaxID"];

					drInv["TaxCode"] = drProd["PurchaseTax"];
				}
				else if (TranAlias == "PDRN" && dsInvoice.Transaction[0].DocType == 'X')
				{
					drInv["FKTaxID"] = drProd["FKSaleTaxID"];

					drInv["TaxCode"] = drProd["SalesTax"];
				}
				else
				{
					// ADJS is treated like a purchase here, but only for invoices that are not
					// inter-state.
					drInv["FKTaxID"] = TranType == 'P' || TranAlias == "ADJS" ? drProd["FKPurchaseTaxID"] : drProd["FKSaleTaxID"];

					drInv["TaxCode"] = TranType == 'P' || TranAlias == "ADJS" ? drProd["PurchaseTax"] : drProd["SalesTax"];
				}
			}
		}

		/// <summary>
		/// Passes the product ID, the discount-item flag and the invoice date to
		/// uspGetLinkActualProduct and returns its dataset unchanged.
		/// </summary>
		public DataSet blGetLinkActualProduct(long ProdId, bool InclDiscItem, object InvoiceDate)
		{
			string[] strParam = new string[] {
				"ProdID",
				"InclDiscItem",
				"InvoiceDate"
			};

			object[] objParam = new object[] {
				ProdId,
				InclDiscItem,
				InvoiceDate
			};

			return SystemClass.GlobalConnection.GetDataSet("uspGetLinkActualProduct", strParam, objParam, this.ConnectionString);
		}

		public string blIsProdLotDeletableByQty(drDetail drInvLot, bool FromIsSave)
		{
			// The decimal 0 is a TotalQty of zero, meaning the quantity is taken from
			// the row or zero.
			return blIsProdLotDeletableByQty(drInvLot, FromIsSave, 0m);
		}

		/// <summary>
		/// Returns an empty string when negative stock is allowed, or when the lot row is not
		/// Normal or Child mode or is tied to a challan. Otherwise the message names the product
		/// and lot. For PINV and PPSL, a true OutParam also adds the transactions listed in the
		/// result rows.
		/// </summary>
		public string blIsProdLotDeletableByQty(drDetail drInvLot, bool FromIsSave, decimal TotalQty)
		{
			bool outParam = false;

			string msg = "";

			if (objSystemDef.NegStock == false)
			{
				if ((int)drInvLot["ModeForm"] == (int)enumProdMode.Normal || (int)drInvLot["ModeForm"] == (int)enumProdMode.Child)
				{
					if (drInvLot.FKChallanID == 0)
					{
						decimal PTotalQty = (decimal)drInvLot["pTotalQty"];

						// A TotalQty of zero or below is replaced. A save uses the row's own
						// TotalQty, and any other call checks with 0.
						if (TotalQty <= 0)
						{
							if (FromIsSave == true)
								TotalQty = (decimal)drInvLot["TotalQty"];
							else
								TotalQty = 0;
						}

						//--Check noncritical Challan based voucher

						string[] strParam = new string[] { "ProdId", "LotId", "LocationId", "pQty", "Qty" };

						object[] objParam = new object[] { (long)drInvLot["FKProdID"], drInvLot.FKLotID, (long)drInvLot["FKLocationID"], PTotalQty, TotalQty };

						if (TranAlias == "PINV" || TranAlias == "PPSL")
						{
							System.Data.DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspIsLotDeletableByQtyAndTran", strParam, objParam, this.ConnectionString);

							if (dt.Rows.Count > 0)
							{
								if (GeneralClass.BrironexConvert.ToBoolean(dt.Rows[0]["OutParam"]) == false)
								{
									msg = msg + "\r\n Product:" + drInvLot["NameToDisplay"]?.ToString() + " Lot No:" + drInvLot.FKLotID.ToString() + "\r\n";
								}
								else
								{
									string strMsg = " exists in: ";

									foreach (System.Data.DataRow dr in dt.Rows)
									{
										strMsg = strMsg + GeneralClass.BrironexConvert.ToString(dr["TranName"]) + " " + GeneralClass.BrironexConvert.ToString(dr["EntryNo"]) + ",";
									}

									// Drops the trailing comma, so rows "Sale 12" and "Sale 15"
									// give " exists in: Sale 12,Sale 15".
									strMsg = strMsg.Substring(0, strMsg.Length - 1);

									msg = msg + "\r\n Product:" + drInvLot["NameToDisplay"]?.ToString() + " Lot No:" + drInvLot.FKLotID.ToString() + strMsg + "\r\n";
								}
							}
						}
						else
						{
							outParam = GeneralClass.BrironexConvert.ToBoolean(SystemClass.GlobalConnection.ExecuteSPReturn("uspIsLotDeletableByQty", strParam, objParam, outParam, this.ConnectionString));

							if (outParam == false)
							{
								msg = msg + "\r\n Product:" + drInvLot["NameToDisplay"]?.ToString() + " Lot No:" + drInvLot.FKLotID.ToString() + "\r\n";
							}
						}
					}
				}
			}

			return msg;
		}

		/// <summary>
		/// Returns the number of rows uspProdUniqueCheckDuplicate yields in its first table, so any
		/// value above 0 means the unique ID is already used by another record.
		/// </summary>
		public long blProdUniqueCheckDuplicate(long PKUniqueID, long ProdId, string UniqueID)
		{
			DataSet dsDetail = new DataSet();

			string[] strParam = new string[] { "PKUniqueID", "ProdID", "UniqueID" };

			object[] objParam = new object[] { PKUniqueID, ProdId, UniqueID };

			dsDetail = SystemClass.GlobalConnection.GetDataSet("uspProdUniqueCheckDuplicate", strParam, objParam, this.ConnectionString);

			return GeneralClass.BrironexConvert.ToInt64(dsDetail.Tables[0].Rows.Count);
		}

		/// <summary>
		/// Checks every row in dtDetail at the one FKLocationID given, ignoring each row's own
		/// location, and joins the messages in row order.
		/// </summary>
		public string blIsProdLotDeletableByQty(dtDetail dtDetail, long FKLocationID)
		{
			string msg = "";

			foreach (drDetail drInvLot in dtDetail.Rows)
			{
				msg += blIsProdLotDeletableByQty(drInvLot, false, FKLocationID);
			}

			return msg;
		}

		/// <summary>
		/// Rows flagged IsVirtual are skipped. The others are checked at their own FKLocationID and
		/// never as a save.
		/// </summary>
		public string blIsProdLotDeletableByQty(dtDetail dtDetail)
		{
			string msg = "";

			foreach (drDetail drInvLot in dtDetail.Rows)
			{
				if ((bool)drInvLot["IsVirtual"] == false)
				{
					msg = msg + blIsProdLotDeletableByQty(drInvLot, false, (long)drInvLot["FKLocationID"]);
				}
			}

			return msg;
		}

		/// <summary>
		/// Checks every row at its own location and passes FromIsSave through, so a save can check
		/// rows that a non-save call would skip.
		/// </summary>
		public string blIsProdLotDeletableByQty(dtDetail dtDetail, bool FromIsSave)
		{
			string msg = "";
			foreach (drDetail drInvLot in dtDetail.Rows)
			{
				msg += blIsProdLotDeletableByQty(drInvLot, FromIsSave, (long)drInvLot["FKLocationID"]);
			}
			return msg;
		}

		/// <summary>
		/// Only inward ('I') Normal or Child rows with no challan and a return type other than
		/// price difference are always checked. Every other row is checked only when FromIsSave is
		/// true, so a non-save call returns an empty string for it.
		/// </summary>
		public string blIsProdLotDeletableByQty(drDetail drInvLot, bool FromIsSave, long FKLocationID)
		{
			bool outParam = false;

			string msg = "";
				//--Check noncritical Challan based voucher

			if ((((int)drInvLot["ModeForm"] == (int)enumProdMode.Normal) || ((int)drInvLot["ModeForm"] == (int)enumProdMode.Child)))
			{
				if ((((char)drInvLot["StockFlag"] == 'I') && (drInvLot.FKChallanID == 0) && ((long)drInvLot["ReturnTypeID"] != (long)objReturnTypes.PriceDiffID)))
				{
					ProdLotDeletableByQty(drInvLot, FromIsSave, FKLocationID, ref outParam, ref msg);
				}
				else if (FromIsSave == true)
				{
					ProdLotDeletableByQty(drInvLot, FromIsSave, FKLocationID, ref outParam, ref msg);
				}
			}
			else if (FromIsSave == true)
			{
				ProdLotDeletableByQty(drInvLot, FromIsSave, FKLocationID, ref outParam, ref msg);
			}

			return msg;
		}

		/// <summary>
		/// Appends to msg rather than replacing it, so callers can pass one string through several
		/// rows. outParam is passed by reference but this body never assigns it.
		/// </summary>
		public void ProdLotDeletableByQty(drDetail drInvLot, bool FromIsSave, long FKLocationID, ref bool outParam, ref string msg)
		{
			if (!objSystemDef.NegStock)
			{
				decimal TotalQty = 0;
				decimal PTotalQty = 0;

				// The quantity sent to the check depends on the row. On save, a negative Qty sends
				// the row's TotalQty unchanged, and an outward ('O') row sends TotalQty negated
				// (TotalQty 10 sends -10). Other rows, and any call that is not a save, send 0.
				if (FromIsSave == true)
				{
					if ((decimal)drInvLot["Qty"] < 0)
					{
						TotalQty = (decimal)drInvLot["TotalQty"];
					}
					else if (((char)drInvLot["StockFlag"] == 'O'))
					{
						TotalQty = -1 * (decimal)drInvLot["TotalQty"];
					}


				}
				else
				{
					TotalQty = 0;
				}

				PTotalQty = (decimal)drInvLot["pTotalQty"];

				//--Check noncritical Challan based voucher

				string[] strParam = new string[] {
					"ProdId",
					"LotId",
					"LocationId",
					"pQty",
					"Qty"
				};

				object[] objParam = new object[] {
					(long)drInvLot["FKProdID"],
					drInvLot.FKLotID,
					FKLocationID,
					PTotalQty,
					TotalQty
				};


				System.Data.DataSet dsDetail = SystemClass.GlobalConnection.GetDataSet("uspIsLotDeletableByQtyAndTran", strParam, objParam, this.ConnectionString);




				// A false OutParam adds the product and lot. When a second table is returned, the
				// transactions holding the lot are read from that table.
				if (dsDetail.Tables.Count > 0 && dsDetail.Tables[0].Rows.Count > 0)
				{
					if (GeneralClass.BrironexConvert.ToBoolean(dsDetail.Tables[0].Rows[0]["OutParam"]) == false)
					{
						msg += "\r\n Product:" + drInvLot["NameToDisplay"]?.ToString() + " Lot No:" + drInvLot.FKLotID.ToString() + "\r\n";

						if (dsDetail.Tables.Count > 1)
						{
							string strMsg = " exists in: ";

							foreach (System.Data.DataRow dr in dsDetail.Tables[1].Rows)
							{
								strMsg = strMsg + GeneralClass.BrironexConvert.ToString(dr["TranName"]) + " " + GeneralClass.BrironexConvert.ToString(dr["EntryNo"]) + ",";
							}

							strMsg = strMsg.Substring(0, strMsg.Length - 1);

							msg = msg + strMsg + "\r\n";
						}
					}
					else if (TranAlias == "PINV" || TranAlias == "PPSL")
					{
						string strMsg = " exists in: ";

						foreach (System.Data.DataRow dr in dsDetail.Tables[0].Rows)
						{
							strMsg = strMsg + GeneralClass.BrironexConvert.ToString(dr["TranName"]) + " " + GeneralClass.BrironexConvert.ToString(dr["EntryNo"]) + ",";
						}

						strMsg = strMsg.Substring(0, strMsg.Length - 1);

						msg = msg + "\r\n Product:" + drInvLot["NameToDisplay"]?.ToString() + " Lot No:" + drInvLot.FKLotID.ToString() + strMsg + "\r\n";


					}
				}
			}
		}

		/// <summary>
		/// Returns the stock of a product, lot and location in the given QtyUnit, rounded to four
		/// decimals away from zero, so 2.00005 becomes 2.0001.
		/// </summary>
		public decimal blGetProdStock(long ProdID, string LocationID, DateTime InvoiceDate, char TranType, string TranAlias, long FKLotID, char QtyUnit)
		{
			string[] strParam = new string[] {
				"MainID",
				"LocationID",
				"InvoiceDate",
				"FKLotID",
				"QtyUnit"
			};

			object[] objParam = null;

			// Purchases and LTRN send a null InvoiceDate instead of the given date. Every other
			// transaction sends InvoiceDate.
			if (TranType == 'P' || TranAlias == "LTRN")
				objParam = new object[] { ProdID, LocationID, null, FKLotID, QtyUnit };
			else
				objParam = new object[] { ProdID, LocationID, InvoiceDate, FKLotID, QtyUnit };

			decimal curStock = Math.Round(BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspProductStockGet", strParam, objParam, this.ConnectionString)), 4, MidpointRounding.AwayFromZero);

			return curStock;
		}

		/// <summary>
		/// Does nothing unless ApplyPriceList is set. The header is the first Transaction row of
		/// the detail row's own dataset, and the procedure is asked for the default price with a
		/// blank batch and color and an MRP of 0.
		/// </summary>
		public void blGetDefaultPriceList(drDetail drInvoice)
		{
			drTransaction Header = ((dsPurchase)drInvoice.dtDetail.DataSet).Transaction[0];

			if (ApplyPriceList)
			{
				string[] strParam = {
					"FKPartyID",
					"ProdID",
					"Batch",
					"Color",
					"MRP",
					"TranDate",
					"GetDefault",
					"FKReferByID"
				};


				var objParam = new object[] {
					Header.FKPartyID,
					(long)drInvoice["FKProdID"],
					"",
					"",
					0,
					Header.EntryDate,
					true,
					Header.FKReferByID1
				};

				System.Data.DataTable dt = SystemClass.GlobalConnection.GetDataTable("uspVendorPriceListIDGet", strParam, objParam, this.ConnectionString);

				// Only the first returned row is used. When nothing is returned, the detail row
				// keeps its existing Batch, Color, MRP and Rate.
				if (dt.Rows.Count > 0)
				{
					drInvoice["Batch"] = dt.Rows[0]["Batch"];
					drInvoice["Color"] = dt.Rows[0]["Color"];
					drInvoice["MRP"] = dt.Rows[0]["MRP"];
					drInvoice["Rate"] = dt.Rows[0]["Rate"];
				}
			}
		}

		/// <summary>
		/// Fills dsUniqueID in place with the unique IDs of one transaction line and its reference
		/// line. The next overload sends the same values plus InclImage to the same procedure.
		/// </summary>
		public void blGetUniqueIDOfTran(dsProdUnique dsUniqueID, long FKSeriesID, long TranID, long TranSrNo, long RefFKSeriesID, long RefTranID, long RefTranSrNo, bool InOutFlag)
		{
			string[] strParam = new string[] {
				"MainID",
				"FKSeriesID",
				"TrnSrNo",
				"RefTrnID",
				"RefFKSeriesID",
				"RefTrnSrNo",
				"InOutFlag"
			};


			object[] objParam = new object[] {
				TranID,
				FKSeriesID,
				TranSrNo,
				RefTranID,
				RefFKSeriesID,
				RefTranSrNo,
				InOutFlag
			};

			SystemClass.GlobalConnection.GetDataSet(dsUniqueID, "uspProdUniqueGet", strParam, objParam, this.ConnectionString);
		}

		public void blGetUniqueIDOfTran(dsProdUnique dsUniqueID, long FKSeriesID, long TranID, long TranSrNo, long RefFKSeriesID, long RefTranID, long RefTranSrNo, bool InOutFlag, bool InclImage)
		{
			string[] strParam = new string[] {
				"MainID",
				"FKSeriesID",
				"TrnSrNo",
				"RefTrnID",
				"RefFKSeriesID",
				"RefTrnSrNo",
				"InOutFlag",
				"InclImage"
			};


			object[] objParam = new object[] {
				TranID,
				FKSeriesID,
				TranSrNo,
				RefTranID,
				RefFKSeriesID,
				RefTranSrNo,
				InOutFlag,
				InclImage
			};

			SystemClass.GlobalConnection.GetDataSet(dsUniqueID, "uspProdUniqueGet", strParam, objParam, this.ConnectionString);
		}

		/// <summary>
		/// Product-only overload. It passes 0 as the lot so the lookup is not narrowed to one lot.
		/// </summary>
		public void blGetUniqueID(dsProdUnique dsUniqueID, long FKSeriesID, long FKProdID, long FKLocationID, long InvID, long InvSrNo, DateTime EntryDate)
		{
			GetUniqueID(dsUniqueID, FKSeriesID, FKProdID, 0L, FKLocationID, InvID, InvSrNo, EntryDate);
		}

		public void blGetUniqueID(dsProdUnique dsUniqueID, long FKSeriesID, long MainID, long FKLotID, long FKLocationID, long InvID, long InvSrNo, DateTime EntryDate)
		{
			GetUniqueID(dsUniqueID, FKSeriesID, MainID, FKLotID, FKLocationID, InvID, InvSrNo, EntryDate);

		}

		/// <summary>
		/// Date-aware lookup. It differs from the overload below only by sending EntryDate as
		/// InvoiceDate to uspProdUniqueGetOnLot.
		/// </summary>
		private void GetUniqueID(dsProdUnique dsUniqueID, long FKSeriesID, long FKProdID, long FKLotID, long FKLocationID, long InvID, long InvSrNo, DateTime EntryDate)
		{
			string[] strParam = new string[] {
				"FKSeriesID",
				"FKProdID",
				"FKLotID",
				"FKLocationID",
				"InvID",
				"InvSrNo",
				"InvoiceDate"
			};


			object[] objParam = new object[] {
				FKSeriesID,
				FKProdID,
				FKLotID,
				FKLocationID,
				InvID,
				InvSrNo,
				EntryDate
			};

			SystemClass.GlobalConnection.GetDataSet(dsUniqueID, "uspProdUniqueGetOnLot", strParam, objParam, this.ConnectionString);
		}

		public void blGetUniqueID(dsProdUnique dsUniqueID, long FKSeriesID, long FKProdID, long FKLocationID, long InvID, long InvSrNo)
		{
			GetUniqueID(dsUniqueID, FKSeriesID, FKProdID, 0L, FKLocationID, InvID, InvSrNo);
		}

		public void blGetUniqueID(dsProdUnique dsUniqueID, long FKSeriesID, long MainID, long FKLotID, long FKLocationID, long InvID, long InvSrNo)
		{
			GetUniqueID(dsUniqueID, FKSeriesID, MainID, FKLotID, FKLocationID, InvID, InvSrNo);
		}

		private void GetUniqueID(dsProdUnique dsUniqueID, long FKSeriesID, long FKProdID, long FKLotID, long FKLocationID, long InvID, long InvSrNo)
		{
			string[] strParam = new string[] {
				"FKSeriesID",
				"FKProdID",
				"FKLotID",
				"FKLocationID",
				"InvID",
				"InvSrNo"
			};


			object[] objParam = new object[] {
				FKSeriesID,
				FKProdID,
				FKLotID,
				FKLocationID,
				InvID,
				InvSrNo
			};

			SystemClass.GlobalConnection.GetDataSet(dsUniqueID, "uspProdUniqueGetOnLot", strParam, objParam, this.ConnectionString);
		}

		/// <summary>
		/// Looks up one unique ID at a location, product and lot. FKLotID is a string here, unlike
		/// the long used by the other lookups.
		/// </summary>
		public DataSet blGetProductByUniqueID(String UniqueID, long FKLocationId, long FKPRodID, String FKLotID, bool IsUnique)
		{
			string[] strParam = new string[]
			{
				"UniqueID",
				"FKLocationID",
				"FKProdID",
				"FKLotID",
				"IsUnique"
			};

			object[] objParam = new object[]
			{
				UniqueID,
				FKLocationId,
				FKPRodID,
				FKLotID,
				IsUnique
			};

			DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetUniqueIDDetail", strParam, objParam, this.ConnectionString);

			return ds;
		}

		/// <summary>
		/// Fills dsProduct in place with the vendor's products by color at one location.
		/// </summary>
		public void blGetProdByColorVendorWise(dsListProduct dsProduct, long FKVendorID, long FKLocationID)
		{
			string[] strParam = new string[] { "FKVendorID", "FKLocationID" };


			object[] objParam = new object[] {
				FKVendorID,
				FKLocationID
			};

			SystemClass.GlobalConnection.GetDataSet(dsProduct, "uspProdByColorVendDtl", strParam, objParam, this.ConnectionString);
		}

		/// <summary>
		/// Creates a new purchase order business object each call, sharing this object's connection
		/// string, system settings and return types.
		/// </summary>
		public string blSetOrderBookData(dsPurchase dsOrderBook)
		{
			objPurchaseOrder = new BL.Purchase.blPurchaseOrderBook(this.ConnectionString, objSystemDef, objReturnTypes);

			objPurchaseOrder.dsInvoice = dsOrderBook;

			string strErrorMsg = "";

			// Saves only when there is detail, then clears the dataset so repeated calls do not
			// save the same rows twice. A save that stores nothing (0) keeps the rows; the error
			// text from blSaveData is returned either way.
			if (objPurchaseOrder.dsInvoice.Detail.Count > 0)
			{
				if (objPurchaseOrder.blSaveData(false, ref strErrorMsg) != 0)
					objPurchaseOrder.dsInvoice.Clear();
			}
			return strErrorMsg;
		}


		//Sales Order Createion using Purchase Data In Tran po:
		public void blSetSalesOrderData(dsPurchase dsSalesOrder)
		{

			objblSalesOrder = new BL.Sale.blSalesOrder(this.ConnectionString, objSystemDef, objReturnTypes);

			objblSalesOrder.dsInvoice = dsSalesOrder;
		}

		//Al Purchase Bill creation....po

		public void blSetAlreadyPurchaseData(dsPurchase dsPurchaseChallan)
		{
			objPurchase = new BL.Purchase.blPurchaseChallan(this.ConnectionString, objSystemDef, objReturnTypes);

			objPurchase.dsInvoice = dsPurchaseChallan;


		}

		/// <summary>
		/// Writes one transaction log entry into the log database named by gblstrLogDBName.
		/// pFKUserID and pDATE_MODIFIED are passed in by the caller, while FKUserID is always the
		/// current user from objSystemDef.
		/// </summary>
		public void blSetTranLog(string TranLogXML, bool IsTranDelete, long FKSeriesID, long FKID, long EntryNo, DateTime EntryDate, long pFKUserID, DateTime pDATE_MODIFIED, string TranStatus = "")
		{
			string[] strParam = new string[]
			{
				"AddData",
				"FKSeriesID",
				"FKID",
				"EntryNo",
				"EntryDate",
				"IsTranDelete",
				"pFKUserID",
				"pDATE_MODIFIED",
				"FKUserID",
				"TranStatus",
				"DBName"
			};

			object[] objParam = new object[]
			{
				TranLogXML,
				FKSeriesID,
				FKID,
				EntryNo,
				EntryDate,
				IsTranDelete,
				pFKUserID,
				pDATE_MODIFIED,
				objSystemDef.UserID,
				TranStatus,
				SystemClass.General.gblstrLogDBName
			};

			SystemClass.GlobalConnection.ExecuteSP("uspTranLogAddUpd", strParam, objParam, this.ConnectionString);
		}

		/// <summary>
		/// Returns true when no matching upload record is found and false when one is found. The
		/// local database is queried only for central data whose first six characters of RGRegNo
		/// and RegNo match, so both need at least six characters.
		/// </summary>
		public bool blValidateXMLUpload(bool IsCentralData, string RegNo, string TranAlias, long FKSeriesID, long FKID, string RGRegNo)
		{
			bool blnReturn = true;

			System.Data.DataSet ds = null;
			if (IsCentralData && RGRegNo.Substring(0, 6) == RegNo.Substring(0, 6))
			{
				string[] strParam = new string[]
				{
					"RegNo",
					"TranAlias",
					"FKSeriesID",
					"FKID",
					"RGRegNo",
					"DBName"
				};

				object[] objParam = new object[]
				{
					RegNo,
					TranAlias,
					FKSeriesID,
					FKID,
					RGRegNo,
					SystemClass.General.gblstrLogDBName
				};

				ds = SystemClass.GlobalConnection.GetDataSet("uspExmpImpXMLIsExist", strParam, objParam, this.ConnectionString);
			}
			else
			{
				// When RegSrNo equals either listed value, no query runs and ds stays null, so the
				// method returns true.
				if (objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999")
				{
					string[] strParam = new string[]
					{
						"RegNo",
						"TranAlias",
						"FKSeriesID",
						"FKID",
						"RGRegNo"
					};

					object[] objParam = new object[]
					{
						RegNo,
						TranAlias,
						FKSeriesID,
						FKID,
						RGRegNo
					};

					wsGeneral.IwsGeneralClient WsGeneral = GetWebService();

					ds = WsGeneral.wsGetDataset("uspExmpImpXMLIsExist", strParam, objParam, "<WS_USER>", "<WS_PASSWORD>");
				}
			}

			if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				blnReturn = false;
			}

			return blnReturn;
		}

		/// <summary>
		/// Serializes dsUpload with its schema into an XML string. That string is stored either in
		/// the local log database or through the web service.
		/// </summary>
		public void blSetXMLUploadLog(System.Data.DataSet dsUpload, bool IsCentralData, string RegNo, string TranAlias, string DataFlag = null)
		{
			System.IO.MemoryStream mem_stream = new System.IO.MemoryStream();

			dsUpload.WriteXml(mem_stream, System.Data.XmlWriteMode.WriteSchema);

			mem_stream.Position = 0;

			System.IO.StreamReader R_stream_1 = new System.IO.StreamReader(mem_stream);

			// Nothing is logged unless the first table has a row whose RGRegNo is not empty.
			if (dsUpload.Tables.Count > 0 && dsUpload.Tables[0].Rows.Count > 0 && GeneralClass.BrironexConvert.ToString(dsUpload.Tables[0].Rows[0]["RGRegNo"]) != "")
			{
				// Unlike blValidateXMLUpload, this comparison upper-cases both six-character
				// prefixes, so it ignores case.
				if (IsCentralData && GeneralClass.BrironexConvert.ToString(dsUpload.Tables[0].Rows[0]["RGRegNo"]).Substring(0, 6).ToUpper() == RegNo.Substring(0, 6).ToUpper())
				{
					string[] strParam = new string[] {
						"AddData",
						"RegNo",
						"TranAlias",
						"DataFlag",
						"DBName"
					};

					object[] objParam = new object[] {
						R_stream_1.ReadToEnd(),
						RegNo,
						TranAlias,
						DataFlag,
						SystemClass.General.gblstrLogDBName
					};

					SystemClass.GlobalConnection.SetAddData("uspExmpImpXMLAddUpd", strParam, objParam, this.ConnectionString);
				}
				else
				{
					// The web-service path is skipped for the same two RegSrNo values as in
					// blValidateXMLUpload, in which case nothing is logged.
					if (objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999")
					{
						string[] strParam = new string[] {
							"AddData",
							"RegNo",
							"TranAlias",
							"DataFlag"
						};

						object[] objParam = new object[] {
							R_stream_1.ReadToEnd(),
							RegNo,
							TranAlias,
							DataFlag
						};

						wsGeneral.IwsGeneralClient WsGeneral = GetWebService();

						WsGeneral.wsSetAddData("uspExmpImpXMLAddUpd", strParam, objParam, "<WS_USER>", "<WS_PASSWORD>");
					}
				}
			}

		}

		/// <summary>
		/// Returns the dataset that uspGetFormGridsName gives for the named form.
		/// </summary>
		public DataSet blGetFormGridsName(string FormName)
		{
			string[] strParam = new string[] { "FormName" };


			object[] objParam = new object[] { FormName };

			return SystemClass.GlobalConnection.GetDataSet("uspGetFormGridsName", strParam, objParam, this.ConnectionString);
		}

		/// <summary>
		/// Returns the dataset that uspGetLocationWisePurchase gives for one location.
		/// </summary>
		public DataSet blGetLocationWisePurchase(long LocationID)
		{
			string[] strParam = new string[] { "LocationID" };


			object[] objParam = new object[] { LocationID };

			return SystemClass.GlobalConnection.GetDataSet("uspGetLocationWisePurchase", strParam, objParam, this.ConnectionString);
		}

		public DataSet blGetLocationWisePurchaseDetail(long PKID, long FKSeriesID)
		{
			string[] strParam = new string[] {
				"PKID",
				"FKSeriesID"
			};


			object[] objParam = new object[] {
				PKID,
				FKSeriesID
			};

			return SystemClass.GlobalConnection.GetDataSet("uspGetLocationWisePurchaseDetail", strParam, objParam, this.ConnectionString);
		}

		/// <summary>
		/// Returns the transfer data for one product at the given location, which is sent as
		/// LocationID.
		/// </summary>
		public DataSet blStockTransferGet(long intSerLocID, long ProdID)
		{
			string[] strParam = new string[] {
				"LocationID",
				"ProdID"
			};


			object[] objParam = new object[] {
				intSerLocID,
				ProdID
			};

			DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspStockTransfer", strParam, objParam, this.ConnectionString);

			return ds;
		}

		/// <summary>
		/// Loads the tax list into the shared gbldsTax only when it is null or has no tables, so
		/// later calls reuse the cached copy. AppliedOn is sent as null.
		/// </summary>
		public void blGetAllTaxForList()
		{
			if (SystemClass.General.gbldsTax == null || SystemClass.General.gbldsTax.Tables.Count == 0)
			{
				string[] strParam = new string[] { "AppliedOn" };
				var objParam = new object[] { null };

				SystemClass.General.gbldsTax = new dsTaxMaster();

				SystemClass.GlobalConnection.GetDataSet(SystemClass.General.gbldsTax, "uspGetAllTaxForList", strParam, objParam, this.ConnectionString);

				// Making PKTaxID the primary key of the first table lets callers find a tax by ID
				// with Rows.Find.
				SystemClass.General.gbldsTax.Tables[0].PrimaryKey = new System.Data.DataColumn[] { SystemClass.General.gbldsTax.Tables[0].Columns["PKTaxID"] };
			}
		}

		#endregion

	 }
}
