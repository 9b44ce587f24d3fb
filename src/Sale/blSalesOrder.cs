/*
 * Drives the sales-order transaction on top of blTran. Both constructors call SetDefaults, which
 * writes the document settings into dsInvoice's extended properties and then calls
 * blSetProperties. The overrides supply the stored-procedure names, validation switches, detail
 * captions and the list of tables. blSetOrdFromIndent and blSalesOrdImport both fill dsInvoice,
 * run the per-row product and expression calculations and then the totals. The first then saves at
 * once and flags the saved order in dsPurOrder; the second leaves the filled dataset for the
 * caller.
 */
using System;
using System.Linq;
using BL.Main;
using SystemClass;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;
using BrironexDataControls;
using ErrorClass;

namespace BL.Sale
{
    class blSalesOrder : blTran
    {
        public dsInvoiceList dsPurOrder;
        
        public blSalesOrder()
        {
            SetDefaults();
        }

        public blSalesOrder(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            dsInvoice.ExtendedProperties["TranAlias"] = "SORD";
            dsInvoice.ExtendedProperties["Tag"] = 382;
            dsInvoice.ExtendedProperties["TranType"] = 'S';
            dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            dsInvoice.ExtendedProperties["PostInAc"] = false;
            dsInvoice.ExtendedProperties["DocType"] = "O";
            blSetProperties();
        }

        /// <summary>
        /// Runs the base first, then replaces the procedure and table names with the sales-order
        /// ones. Price lists apply only when objSystemDef.UsePriceList is set, and of the switches
        /// set here only ValidateRefrences is on.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();
            GetDataSP = "uspSalesOrdGet";
            SaveDataSP = "uspSalesOrdAddUpd";
            DeleteDataSP = "uspSalesOrdDelete";
            CancelDataSP = "uspSalesOrdConvertToDraft";
            GetPartyDetailSP = "uspGetCustomerInfo";
            CheckRefrencesSP = "uspSalesOrdIsExist";
            GetPriceListSP = "uspPriceListIDGet";
            GetOrderListSP = "uspSalesInvGetOrd";
            GetDataForListSP = "uspSalesOrdGetList";
            GetIDListSP = "uspSalesOrdGetIDList";
            GetIDByRefNoSP = "uspGetIDByRefNo";
            GetPartyIDSP = "uspGetCustByNameNAlias";
            TranTableName = "tblSalesOrd_Trn";
            UniqueColumn = "PKID";
            ValidateFooter = false;
            ValidateRefrences = true;
            IsMandatoryRefNo = false;
            ValidateMargin = false;
            ValidateBatchColor = false;
            ValidateRates = false;
            ApplyPriceList = objSystemDef.UsePriceList;
            CallSPWBT = true;
        }

        public override void blPostSetProperties()
        {
            base.blPostSetProperties();
            dsInvoice.Detail.UniqueIDColumn.Caption = "UniqueID/N";
            dsInvoice.Detail.ChallanNoColumn.Caption = "ChallanNo/N";
            dsInvoice.Detail.ChallanSrNoColumn.Caption = "ChallanSrNo/N";
            dsInvoice.Detail.FKLotIDColumn.Caption = "FKLotID/N";
            dsInvoice.Detail.MfgDateColumn.Caption = "Mfg. Date/N";
        }
        /// <summary>
        /// Replaces the base list with four entries. The fourth is null when dsInvoice has no
        /// ImageDtl table, so code reading dtList must allow a null slot.
        /// </summary>
        public override void SetTableList()
        {
            base.SetTableList();
            dtList = new DataTable[]{dtTransaction,dtDetail,dtBillingHeadDtl,
                (dsInvoice.Tables.Contains("ImageDtl")) ? dsInvoice.Tables["ImageDtl"] : null};
        }

        public DataSet blGetOrder()
        {
            string[] ParamArray = { "FKSeriesID", "MainID" };
            object[] ValueArray = { 0, 0};
            return SystemClass.GlobalConnection.GetDataSet("uspSalesOrdDtlGet", ParamArray, ValueArray, ConnectionString);
        }

        /// <summary>
        /// Loads an indent through GetDataSetFromOtherDB into dsInvoice and turns it into a walk-in
        /// order in the given series and location. It then saves the order and reloads the walk-in
        /// order list with the new order flagged. Save errors come back through ErrorMessage.
        /// </summary>
        public void blSetOrdFromIndent(int FKFormID, string IndentNo, long FKOrdSeriesID, long FKLocationID, ref string ErrorMessage)
        {
            decimal Qty = 0;
            long SrNo = 1;
            // Clears any earlier transaction so that only the indent's rows are recalculated and
            // saved.
            dsInvoice.Clear();
            string[] ParamArray = { "IndentNo" };
            object[] ValueArray = { IndentNo };
            SystemClass.GlobalConnection.GetDataSetFromOtherDB(dsInvoice, FKFormID, ParamArray, ValueArray);
            // With no transaction row nothing is saved, and dsPurOrder is left unchanged.
            if (dsInvoice.Tables["Transaction"].Rows.Count > 0)
            {
                // Only the first transaction row is rewritten. Party, posting account, customer
                // type 'W', series and user come from the walk-in settings or the arguments.
                drTransaction drTran = dsInvoice.Transaction[0];
                drTran .FKPartyID= objSystemDef.WalkInCustomer;
                drTran.FKPostAccID = objSystemDef.WalkInPostinAc;
                drTran.CustomerType = 'W';
                drTran.FKSeriesID = FKOrdSeriesID;
                drTran.FKUserID = objSystemDef.UserID;
                drTran.PostingAccount = objSystemDef.WalkInAccount;
                foreach (drDetail drDtl in dsInvoice.Detail.Rows)
                {
                    // Qty is read before blGetSetProductDetails and written back after it, so each
                    // row keeps the quantity loaded from the indent whatever that call sets.
                    Qty = BrironexConvert.ToDecimal(drDtl["Qty"]);
                    drDtl["FKLocationID"] = FKLocationID;
                    blGetSetProductDetails(drDtl, false, true, false, false, true, true);
                    drDtl["Qty"] = Qty;
                    drDtl["ModeForm"] = 0;
                    // Rows are renumbered 1, 2, 3 in table order, replacing any serial number
                    // loaded from the indent.
                    drDtl["SrNo"] = SrNo;
                    SrNo++;
                    blCalculateExpression(drDtl, this.TranType);
                }
                blSetTotalForGrid();
                long intRet = blSaveData(false, ref ErrorMessage);

                dsPurOrder = new dsInvoiceList();
                blGetOrder(dsPurOrder, objSystemDef.WalkInCustomer, DBNull.Value, DBNull.Value, "A");
                foreach (DataRow dr in dsPurOrder.InvList.Rows)
                {
                    // The direct casts need ID and FKSeriesID to hold Int64 values. A row is
                    // flagged only when both match the saved order.
                    if ((long)dr["ID"] == intRet && (long)dr["FKSeriesID"] == FKOrdSeriesID)
                        dr["Status"] = true;
                }
            }
        }

        public DataSet blSalesOrderCancel(DateTime FromDate, DateTime ToDate, string OrderFlag)
        {
            string[] ParamArray = { "FromDate", "ToDate", "OrderFlag" };
            object[] ValueArray = { FromDate, ToDate, OrderFlag };
            return SystemClass.GlobalConnection.GetDataSet("uspGetSalesOrderCancelDetail", ParamArray, ValueArray, ConnectionString);
        }

        /// <summary>
        /// Builds one order in dsInvoice from an exported transaction row and its detail rows,
        /// mapping products through dsImportIDs. It returns false when the detail table ends up
        /// empty, and the added transaction row is not removed in that case. Messages from quantity
        /// recalculation are appended to ErrorMessage.
        /// </summary>
        public bool blSalesOrdImport(DataSet dsExport, DataSet dsImportIDs,DataRow drExpTrn, long FKPartyID, DateTime EntryDate, long FKSeriesID,
            bool CSVDocA1, bool CSVA1GST, bool CSVDocS1, bool XML, bool ImportAsDraft, long FKTaxID, string TaxCode, string ExciseType,
            bool IsSameTransaction, ref string ErrorMessage)
        {
            string Remarks = "";
            DataRow drTran = dsInvoice.Transaction.NewRow();
            dsInvoice.Transaction.Rows.Add(drTran);
            drTran["PKInvID"] = 0;
            drTran["FKSeriesID"] = FKSeriesID;
            blGetSetSeriesInfo(FKSeriesID);
            // A same-transaction import keeps the exported entry number and date. Otherwise
            // EntryNo is 0 and the date is the given day at the current clock time.
            if (IsSameTransaction)
            {
                drTran["EntryNo"] = drExpTrn["EntryNo"];
                drTran["EntryDate"] = BrironexConvert.ToDateTime(drExpTrn["EntryDate"]);
            }
            else
            {
                drTran["EntryNo"] = 0;
                drTran["EntryDate"] = EntryDate.Date + DateTime.Now.TimeOfDay;
            }
            // The party is looked up by exported name and alias only for a same-transaction import
            // with no party given. The account ID returned through PKAccID is not used.
            if (IsSameTransaction && FKPartyID==0)
            {
                long PKAccID = 0;
                drTran["FKPartyID"] = blGetPartyID(drExpTrn["PartyName"].ToString(), drExpTrn["PartyAlias"].ToString(), ref PKAccID);
            }
            else
            {
                drTran["FKPartyID"] = FKPartyID;
            }
            blSetPartyDtl(dsParty, BrironexConvert.ToInt64(drTran["FKPartyID"]), BrironexConvert.ToInt64(drTran["FKLocationID"]));
            blSetPartyReferBy();
            drTran["FKTaxID"] = FKTaxID;
            drTran["TaxCode"] = TaxCode;
            drTran["CustomerType"] = "R";
            if (ImportAsDraft)
            {
                drTran["DraftMode"] = true;
            }
            else
            {
                drTran["DraftMode"] = false;
            }
            drTran["FKUserID"] = SystemClass.General.objSystemDef.UserID;
            drTran["PRINT_COUNT"] = 0;
            // DeliveryDate takes the EntryDate argument as given, without the time added above,
            // while GRNo and GRDate record the exported document number and date.
            drTran["DeliveryDate"] = EntryDate;
            drTran["GRNo"] = drExpTrn["DocumentNo"];
            drTran["GRDate"] = BrironexConvert.ToDateTime(drExpTrn["EntryDate"]); 

            // Remarks is read only when the export has that column, and the names of products that
            // were not imported are appended to it below.
            if (drExpTrn.Table.Columns.Contains("Remarks"))
            {
                Remarks = BrironexConvert.ToString(drExpTrn["Remarks"]);
            }
            // Selects the exported detail rows of this transaction, counting a null FKSeriesID as
            // 0. For ID 15 and SeriesID 2 the filter is "ID = 15 And Isnull(FKSeriesID,0) = 2".
            DataRow[] drDtlList = dsExport.Tables[1].Select("ID = " + BrironexConvert.ToInt64(drExpTrn["ID"]).ToString() + " And Isnull(FKSeriesID,0) = " + BrironexConvert.ToInt64(drExpTrn["SeriesID"]).ToString());
            foreach (DataRow dr in drDtlList)
            {
                // The mapped product ID overwrites FKProdID in the export row itself. A result of
                // 0 means no match: the row is skipped and named in Remarks, with the heading
                // added only once and each name ending in a line break.
                dr["FKProdID"] = SetID(dsImportIDs, "Product", BrironexConvert.ToInt64(dr["FKProdID"]), BrironexConvert.ToString(dr["Alias"]), XML, BrironexConvert.ToString(dr["NameToDisplay"]));
                if (BrironexConvert.ToInt64(dr["FKProdID"]) == 0)
                {
                    if (Remarks.Length == 0)
                    {
                        Remarks = "Product Not Imported:";
                    }
                    Remarks = Remarks + BrironexConvert.ToString(dr["NameToDisplay"]) + "\r\n";
                }
                else
                {
                    drDetail drDtl = (drDetail)dsInvoice.Detail.GetNewRow();
                    drDtl["ID"] = 0;
                    drDtl["FKSeriesID"] = 0;
                    drDtl["FKProdID"] = dr["FKProdID"];
                    blGetSetProductDetails(drDtl, false, false, false, true, true, true);
                    drDtl["Batch"] = dr["Batch"];
                    drDtl["Color"] = dr["Color"];
                    drDtl["MRP"] = dr["MRP"];
                    drDtl["Rate"] = dr["Rate"];
                    drDtl["RateUnit"] = dr["RateUnit"];
                    // When SellLoose is false, the quantity below is rounded with Math.Round's
                    // default to-even rule, so 2.5 becomes 2 and 3.5 becomes 4.
                    drDtl["OrderedQty"] = dr["OrderedQty"];
                    //------------- To Round Qty when Sell Loose is False ----------//
                    drDtl["Qty"] = BrironexConvert.ToBoolean(dr["SellLoose"]) ? dr["Qty"] : Math.Round(BrironexConvert.ToDecimal(dr["Qty"]),0);
                    //--------------------------------------------------------------//
                    drDtl["QtyUnit"] = dr["QtyUnit"];
                    drDtl["FreeQty"] = dr["FreeQty"];
                    drDtl["FreeQtyUnit"] = dr["FreeQtyUnit"];
                    drDtl["TradeDisc"] = dr["TradeDisc"];
                    drDtl["TradeDiscAmt"] = dr["TradeDiscAmt"];
                    drDtl["SchemeDisc"] = dr["SchemeDisc"];
                    drDtl["SchemeDiscType"] = BrironexConvert.ToString(dr["SchemeDiscType"]);
                    drDtl["LotDisc"] = BrironexConvert.ToDecimal(dr["LotDisc"]);
                    drDtl["IsFreeProduct"] = dr["IsFreeProduct"];
                    drDtl["SchemeDiscAmt"] = dr["SchemeDiscAmt"];
                    drDtl["ModeForm"] = 0;
                    drDtl["CauseOfVirtual"] = BrironexConvert.ToBoolean(dr["CauseOfVirtual"]);
                    drDtl["Remarks"] = dr["Remarks"];
                    SetExcise(dr, drDtl, XML, CSVDocA1, CSVA1GST, CSVDocS1, ExciseType);
                    dsInvoice.Tables[1].Rows.Add(drDtl);
                    if (!IsSameTransaction)
                    {
                        // Only for a new transaction with a positive quantity does
                        // blDetailColumnChanged run as if Qty had just been entered. The (decimal)
                        // cast needs Qty to hold a decimal.
                        if ((decimal)drDtl["Qty"] > 0)
                        {
                            ErrorMessage = ErrorMessage + blDetailColumnChanged(drDtl, "Qty", (decimal)drDtl["Qty"], false, false, true);
                        }
                    }
                }
            }
            drTran["Remarks"] = Remarks;
            // The count covers every row in the detail table, and expressions and totals run only
            // when there is at least one.
            if (dsInvoice.Tables[1].Rows.Count > 0)
            {
                blCalculateExpression(dsInvoice, 'S');
                blSetTotalForGrid();
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
