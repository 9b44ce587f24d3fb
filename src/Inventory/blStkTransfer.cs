/*
 * Handles stock transfers between locations. It sets up the shared transaction base with
 * transfer-specific stored procedures, validation flags and column defaults, then adds the rules
 * for checking, receiving, cancelling and posting a transfer. Stock is placed at the system's
 * in-transit location until the transfer is received, and at the destination location after that;
 * blValidData, blCheckReferences and blSetStockToReceive all choose the location this way. Posting
 * builds two opposite voucher entries valued at the system's stock-transfer valuation rate, and
 * either leaves them in the dataset or saves them at once. Most methods work on the inherited
 * dsInvoice dataset, which blGetData fills, and they read its first Transaction row without
 * checking that it exists.
 */
using System;
using System.Data;
using System.Linq;
using GeneralClass;
using BrironexDataControls.DataSets;
namespace BL.Inventory
{
    class blStkTransfer : Main.blTran
    {
        /// <summary>
        /// Helper built in SetDefaults from the same connection string, system settings and return
        /// types as this object.
        /// </summary>
        Main.blGeneral objGenreal;
        /// <summary>
        /// Both constructors end in SetDefaults, so the helper and the extended properties exist
        /// however the object is built.
        /// </summary>
        public blStkTransfer()
        {
            SetDefaults();
        }
        /// <summary>
        /// The base constructor runs first, so SetDefaults sees the connection string and settings
        /// passed in here.
        /// </summary>
        public blStkTransfer(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
        : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            objGenreal = new Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            // The extended properties describe the transaction kind to the base class. Tag is also
            // read back as the form ID for the user-rights lookup and for remarks written on
            // receipt.
            dsInvoice.ExtendedProperties["TranAlias"] = "LTRN";
            dsInvoice.ExtendedProperties["Tag"] = 344;
            dsInvoice.ExtendedProperties["TranType"] = 'S';
            dsInvoice.ExtendedProperties["StockFlag"] = 'O';
            dsInvoice.ExtendedProperties["PostInAc"] = true;
            // Called only after the extended properties are set, so property setup can read them.
            blSetProperties();
        }
        public override void blSetBaseProperties()
        {
            // The base setup runs first so the transfer-specific procedure names and flags below
            // replace its values.
            base.blSetBaseProperties();
            GetOrderListTrnSP = "uspStockTransferIndentGet";
            GetDataSP = "uspStockTransferGet";
            SaveDataSP = "uspStockTransferAddUpd";
            DeleteDataSP = "uspStockTransferDelete";
            CancelDataSP = "uspStockTransferConvertToDraft";
            GetDataForListSP = "uspStockTransferListGet";
            GetIDListSP = "uspStockTransferIDListGet";
            UniqueColumn = "PKSTID"; TranTableName = "tblStockTransfer_Trn";
            //'Decide whether to validate footer
            ValidateFooter = false;
            // A transfer has no party, price list or margin to check. Batch/colour and location
            // are still validated.
            ValidateRefrences = false;
            ValidateMargin = false;
            ValidateBatchColor = true;
            ValidateRates = false;
            ValidateParty = false;
            ValidateLocation = true;
            ApplyPriceList = false;
        }
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();
            // New transactions start at the in-transit location. blValidData later switches this
            // to the destination when the transfer counts as received.
            dsInvoice.Transaction.TempLocationIDColumn.DefaultValue = objSystemDef.InTransitStockLoc;
            // New detail rows default to the saleable return type.
            dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.SaleableID;
            dsInvoice.Detail.QtyColumn.Caption = "Transfer Qty/Q";
            dsInvoice.Detail.TotalAftDiscColumn.Caption = "Amount";
            dsInvoice.Detail.GrossAmtColumn.Caption = "GrossAmt/N";
            dsInvoice.Detail.SchemeDiscColumn.Caption = "Scheme Disc./N";
            dsInvoice.Detail.SchemeDiscTypeColumn.Caption = "Scheme Disc Type/N";
            dsInvoice.Detail.ChallanNoColumn.Caption = "ChallanNo/N";
            dsInvoice.Detail.ChallanSrNoColumn.Caption = "ChallanSrNo/N";
            dsInvoice.Detail.LotDiscColumn.Caption = "Lot Disc./N";
            dsInvoice.Detail.ExciseRateColumn.Caption = "Excise Rate/N";
            dsInvoice.Detail.ExciseTypeColumn.Caption = "Excise Type/N";
            dsInvoice.Detail.ChargedColumn.Caption = "Charged/N";
            dsInvoice.Detail.FreeColumn.Caption = "Free/N";
            dsInvoice.Detail.FreeQtyColumn.Caption = "Free Qty/N";
            dsInvoice.Detail.FreeQtyUnitDescColumn.Caption = "FreeQtyUnit/N";
            dsInvoice.Detail.SchemeColumn.Caption = "Scheme/N";
            dsInvoice.Detail.SchemeDiscAmtColumn.Caption = "Scheme Disc.Amount/N";
            dsInvoice.Detail.TradeDiscAmtColumn.Caption = "Trade Disc.Amount/N";
            dsInvoice.Detail.NetSalesRateColumn.Caption = "Net Sale Rate/N";
            dsInvoice.Detail.ExciseAmtColumn.Caption = "Excise Amount/N";
            dsInvoice.Detail.TaxCalcMethodColumn.Caption = "Tax Calc. Method/N";
            dsInvoice.Detail.MfgDateColumn.Caption = "Mfg. Date/N";
            dsInvoice.Detail.TradeDiscColumn.Caption = "Trade Disc/N";
            dsInvoice.Detail.TaxCodeColumn.Caption = "Tax Code/N";
            dsInvoice.Detail.TaxableAmtColumn.Caption = "TaxableAmt/N";
            dsInvoice.Detail.TaxAmtColumn.Caption = "TaxAmt/N";
            dsInvoice.Detail.SCAmtColumn.Caption = "ScAmt/N";
            dsInvoice.Detail.AdSCAmtColumn.Caption = "AdSCAmt/N";
            dsInvoice.Detail.ICAmtColumn.Caption = "ICAmt/N";
            dsInvoice.Detail.TaxRateColumn.Caption = "TaxRate/N";
            dsInvoice.Detail.SCRateColumn.Caption = "SCRate/N";
            dsInvoice.Detail.AdSCRateColumn.Caption = "AdSCRate/N";
            dsInvoice.Detail.ICRateColumn.Caption = "ICRate/N";
            dsInvoice.Detail.DueQtyColumn.Caption = "DueQty/N";
            // New detail rows default to the "N" tax calculation method.
            dsInvoice.Detail.TaxCalcMethodColumn.DefaultValue = "N";
        }
        /// <summary>
        /// Builds a fresh message set on each call and returns it. The base validation's own return
        /// value is not used.
        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            string Msg = "";
            dsMessages = new BrironexDataControls.DataSets.dsMessage();
            // Reads the first transaction row without a check, so the dataset must already hold a
            // header row.
            drTransaction dtRow = dsInvoice.Transaction[0];
            // The test fails for both zero and negative IDs, so only a positive in-transit
            // location passes.
            if (!(objSystemDef.InTransitStockLoc > 0))
            {
                Msg = " " + SystemClass.GlobalError.GetMessage("TransitLoc");
                SetHeaderMsg(Msg);
            }
            if (BrironexConvert.ToInt64(dtRow["FKNonSaleableID"]) == 0)
            {
                Msg = " " + SystemClass.GlobalError.GetMessage("NonsaleableLoc");
                SetHeaderMsg(Msg);
            }
            // Msg keeps only the last message set. If either location check produced a non-blank
            // message, the base validation is skipped.
            if (string.IsNullOrWhiteSpace(Msg))
                base.blValidData();
            // A transfer to the non-saleable or hold location is forced to received. For example,
            // ToLocationID 12 with FKNonSaleableID 12 sets IsReceived true. Any other destination
            // keeps the flag it already had.
            dtRow.IsReceived = (dtRow.ToLocationID == dtRow.FKNonSaleableID ||
                                dtRow.ToLocationID == dtRow.FKHoldID) ? true : dtRow.IsReceived;
            // Received stock is booked at the destination. Otherwise it is booked at the
            // in-transit location from the system settings.
            dtRow.TempLocationID = dtRow.IsReceived ? dtRow.ToLocationID : objSystemDef.InTransitStockLoc;
            return dsMessages;
        }
        /// <summary>
        /// Returns true when delete, cancel or convert-to-draft must be blocked, with ErrorMsg set.
        /// It returns false when the stock can be reversed.
        /// </summary>
        public override bool blCheckReferences(long FKSeriesID, long nUID, ref string ErrorMsg)
        {
            // The base result is not used. Only the checks below decide the return value.
            base.blCheckReferences(FKSeriesID, nUID, ref ErrorMsg);
            string ProdNames = "";
            string NumberList = "";
            bool pQtyZero = false;
            DataRow[] dr = null;
            string[] param = { "FKUserID", "FKFormID" };
            // The form ID for the rights lookup is the Tag extended property set in SetDefaults.
            object[] value = { objSystemDef.UserID, BrironexConvert.ToInt64(dsInvoice.ExtendedProperties["Tag"]) };
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspUserRightAccessGet", param, value, ConnectionString);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Rights are matched on FKFormID first and on ActualFormID only when that gives no
                // row. If both give none, or the rights query returns no table, the user has no
                // edit right on a received transfer.
                dr = ds.Tables[0].Select("FKFormID=" + BrironexConvert.ToInt64(dsInvoice.ExtendedProperties["Tag"]).ToString());
                if (dr.Length == 0)
                    dr = ds.Tables[0].Select("ActualFormID=" + BrironexConvert.ToInt64(dsInvoice.ExtendedProperties["Tag"]).ToString());
            }
            // Reversal is allowed in four cases: the transfer is not received; it is received and
            // the first matching rights row has RightEdit without RightLockEdit; or it is received
            // into the non-saleable location; or it is received into the hold location.
            if ((!dsInvoice.Transaction[0].IsReceived) ||
                (dsInvoice.Transaction[0].IsReceived && dr != null && dr.Length > 0 && BrironexConvert.ToBoolean(dr[0]["RightEdit"]) && !BrironexConvert.ToBoolean(dr[0]["RightLockEdit"])) ||
                (dsInvoice.Transaction[0].IsReceived && dsInvoice.Transaction[0].ToLocationID == dsInvoice.Transaction[0].FKNonSaleableID) ||
                (dsInvoice.Transaction[0].IsReceived && dsInvoice.Transaction[0].ToLocationID == dsInvoice.Transaction[0].FKHoldID))
            {
                foreach (drDetail dtRow in dsInvoice.Detail.Rows)
                {
                    // Stock is checked at the location that currently holds the goods: the
                    // destination once received, otherwise the in-transit location.
                    ProdLotDeletableByQty(dtRow, false, dsInvoice.Transaction[0].IsReceived ?
                                    dsInvoice.Transaction[0].ToLocationID : objSystemDef.InTransitStockLoc,
                                    ref pQtyZero, ref ProdNames);
                    NumberList += ProdNames;
                }
                // A second check looks at the same location for the whole detail table, and its
                // names are added to those from the per-row check.
                ProdNames += this.blIsProdLotDeletableByQty(dsInvoice.Detail, dsInvoice.Transaction[0].IsReceived ?
                                    dsInvoice.Transaction[0].ToLocationID : objSystemDef.InTransitStockLoc);

                // Any product name collected by either check blocks the action with the StkNeg
                // message built from those names.
                if (ProdNames.Trim().Length > 0)
                {
                    ErrorMsg = SystemClass.GlobalError.GetMessage("StkNeg", ProdNames);
                    return true;
                }
                return false;
            }
            else
            {
                // Reached only for a received transfer when the user lacks the edit right and the
                // destination is neither the non-saleable nor the hold location.
                ErrorMsg = "This Location Transfer is Received.\r\n Delete, Cancel Or Convert To Draft Not Possible.";
                return true;
            }
        }
        /// <summary>
        /// Posting is skipped, and reported as success, when PostInAc is off. Otherwise vouchers
        /// are built in the dataset without being saved separately (Post false).
        /// </summary>
        public override bool blPostingAccount(ref string ErrorMsg)
        {
            if (dsInvoice.Transaction[0].PostInAc)
                return blPostingAccount(dsInvoice, dsInvoice.Transaction[0].FKSeriesID, dsInvoice.Transaction[0].PKInvID, false, ref ErrorMsg);
            else return true;
        }

        public override void SetTableList()
        {
            base.SetTableList();
            // The save table list ends with ImageDtl only when the dataset has that table;
            // otherwise the last entry is null.
            dtList = new DataTable[] { dtTransaction, dtDetail, dsInvoice.VoucherTrn, dsInvoice.VoucherDtl, dsInvoice.CostCenterDtl, dsInvoice.ProdUniqueMas,
                dsInvoice.Tables.Contains("ImageDtl")?  dsInvoice.Tables["ImageDtl"]:null};
        }
        /// <summary>
        /// Returns an empty string when every line has enough stock; otherwise a list of the short
        /// products. Tables[0] must be the header and Tables[1] the detail lines.
        /// </summary>
        public string blSTValidateStock(DataSet dsStockTransfer, long FKLocationID)
        {
            string message = "";
            DataTable dt = dsStockTransfer.Tables[1];
            DataSet dsLot = null;
            Main.blGeneral objGen = new Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataTable dtSKUDtl = CreateSKUDetail();
            foreach (DataRow dr in dt.Rows)
            {
                // Rows whose ModeForm is 2 are left out here and in the comparison loop below.
                if (BrironexConvert.ToInt32(dr["ModeForm"]) != 2)
                {
                    DataRow SD1 = dtSKUDtl.NewRow();
                    SD1["FKProdID"] = dr["FKProdID"];
                    SD1["Barcode"] = dr["Barcode"];
                    SD1["Qty"] = dr["TotalQty"];
                    SD1["pQty"] = 0;
                    // Every SKU row carries the FKLocationID argument. The procedure's LocationID
                    // parameter comes from the header row instead.
                    SD1["FKLocationID"] = FKLocationID;
                    SD1["FKLotID"] = dr["FKLotID"];
                    SD1["MRP"] = dr["MRP"];
                    SD1["Batch"] = dr["Batch"];
                    SD1["Color"] = dr["Color"];
                    SD1["DtlSrNo"] = dr["SrNo"];
                    dtSKUDtl.Rows.Add(SD1);
                }
            }
            if (dtSKUDtl != null && dtSKUDtl.Rows.Count > 0)
            {
                string[] param = { "SKUDetail", "LocationID", "AutoIssue", "CheckExpiry" };
                // The header's FKLocationID is cast directly to long, so it must hold a non-null
                // long value.
                object[] value = { dtSKUDtl, (long)dsStockTransfer.Tables[0].Rows[0]["FKLocationID"], false, false };
                dsLot = SystemClass.GlobalConnection.GetDataSet("uspDistInvGetLot", param, value, ConnectionString);
            }
            foreach (DataRow dr in dt.Rows)
            {
                // If no SKU rows were built, dsLot stays null and no line is reported.
                if ((int)dr["ModeForm"] != 2 && dsLot != null)
                {
                    // The lot result is matched on product and lot. A line with no matching lot
                    // row is reported as unavailable, the same as a shortfall.
                    DataRow[] drLot = dsLot.Tables[0].Select("FKProdID=" + dr["FKProdID"]?.ToString() + " And FKLotID=" + dr["FKLotID"]?.ToString());
                    if (drLot.Length != 0)
                    {
                        // Compares current stock with the line's TotalQty. For example, CurStock 5
                        // against TotalQty 8 reports the product.
                        if ((decimal)drLot[0]["CurStock"] < (decimal)dr["TotalQty"])
                        {
                            string strVal = dr["NameToDisplay"].ToString();
                            message += strVal + "\r\n ";
                        }
                    }
                    else
                    {
                        string strVal = dr["NameToDisplay"].ToString();
                        message += strVal + "\r\n ";
                    }
                }
            }
            if (message.Trim().Length != 0)
            {
                // Drops the final three-character "\r\n " separator. For products A and B, "A\r\n
                // B\r\n " becomes "Qty Not Available For Product(s) : \r\nA\r\n B".
                message = "Qty Not Available For Product(s) : \r\n" + message.Substring(0, message.Length - 3);
            }
            return message;
        }
        /// <summary>
        /// Walks the range one day at a time. Each pass asks for IDs from that day through toDate,
        /// so a transfer can be handled again on later days. A failed save or posting sets Continue
        /// false and stops both loops, and false is returned.
        /// </summary>
        public bool blRepostStockTransfer(DateTime fromDate, DateTime toDate, bool UpdateInvoice)
        {
            string extraMsg = "";
            DataSet ds = new DataSet();
            dsPurchase dsStockTransfer = this.dsInvoice;
            long UID = 0;
            bool Continue = true;
            // The loop stops after toDate or as soon as Continue turns false.
            for (DateTime dt = fromDate; dt <= toDate & Continue; dt = dt.AddDays(1))
            {
                string[] param = { "FromDate", "ToDate" };
                object[] value = { dt, toDate };
                ds = blGetIDList(param, value);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (Continue)
                    {
                        UID = BrironexConvert.ToInt64(dr["ID"]);
                        long FKSeriesID = BrironexConvert.ToInt64(dr["FKSeriesID"]);
                        // blGetData fills this.dsInvoice, which dsStockTransfer points to, so the
                        // checks below read the transfer just loaded.
                        blGetData(FKSeriesID, UID, SystemClass.General.FormMode.Modify);
                        if (dsStockTransfer.Tables.Count > 0 && dsStockTransfer.Tables[0].Rows.Count > 0)
                        {
                            // With UpdateInvoice, every loaded transfer is saved again. Without
                            // it, only non-draft, received transfers marked for posting get their
                            // vouchers rebuilt and saved directly.
                            if (UpdateInvoice)
                                Continue = blSaveData(true, ref extraMsg) > 0;
                            else if (!BrironexConvert.ToBoolean(dsStockTransfer.Tables[0].Rows[0]["DraftMode"]) &&
                                BrironexConvert.ToBoolean(dsStockTransfer.Tables[0].Rows[0]["PostInAc"]) &&
                                BrironexConvert.ToBoolean(dsStockTransfer.Tables[0].Rows[0]["IsReceived"]))
                                Continue = blPostingAccount(dsStockTransfer, FKSeriesID, UID, true, ref extraMsg);
                        }
                    }
                }
            }
            return Continue;
        }
        /// <summary>
        /// Builds two opposite voucher entries for the transfer inside dsStockTransfer. With Post
        /// true it also saves them at once. Returns false with ErrorMsg "PostAccLoc" when either
        /// location lacks an account.
        /// </summary>
        private bool blPostingAccount(dsPurchase dsStockTransfer, long FKSeriesID, long nUID, bool Post, ref string ErrorMsg)
        {
            Inventory.blStockLocation objStockLocBL = new Inventory.blStockLocation(ConnectionString, this.objSystemDef, this.objReturnTypes);
            Inventory.blTransactionSeries objSeriesBL = new Inventory.blTransactionSeries(ConnectionString, this.objSystemDef, this.objReturnTypes);
            Account.blVouchers clsVoucher = new Account.blVouchers(ConnectionString, this.objSystemDef, this.objReturnTypes);
            dsStockLocation dsStockLocation = objStockLocBL.dsStockLocation;
            dsTransactionSeries dsTransSeries = objSeriesBL.dsTranSeries;
            long ToStore, FromStore, BillNoteLedID, PostedBy;
            ToStore = FromStore = BillNoteLedID = PostedBy = 0;
            decimal Sale = 0;
            string strRemark = "";
            int ConvFactor;
            ConvFactor = 1;
            // The series decides the voucher location. That location's account becomes ToStore,
            // and the account of the transfer's ToLocationID becomes FromStore.
            objSeriesBL.blGetUniqueData(FKSeriesID, SystemClass.General.FormMode.Modify);
            long intLocID = dsTransSeries.Series_Mas[0].FKLocationID;
            objStockLocBL.blGetUniqueData(intLocID, SystemClass.General.FormMode.Modify);
            ToStore = dsStockLocation.Loc_Mas[0].FKAccountID;
            objStockLocBL.blGetUniqueData(dsStockTransfer.Transaction[0].ToLocationID, SystemClass.General.FormMode.Modify);
            FromStore = dsStockLocation.Loc_Mas[0].FKAccountID;
            // An account ID of zero or less on either side stops posting before any voucher row is
            // touched.
            if (ToStore > 0 && FromStore > 0)
            {
                if (Post)
                    PostedBy = dsStockTransfer.Transaction[0].EntryNo;
                strRemark = "Stock Transfer No. " + dsStockTransfer.Transaction[0].EntryNo.ToString() + " Dated " + Convert.ToDateTime(dsStockTransfer.Transaction[0].EntryDate).ToShortDateString();
                bool Auth = dsTransSeries.Series_Mas[0].AutoVerify;
                // New voucher detail rows take the series location as their default location.
                dsStockTransfer.VoucherDtl.FKLocationIDColumn.DefaultValue = intLocID;
                clsVoucher.CreateVoucherTrnRow(dsStockTransfer, "", Auth, TranAlias);
                strRemark = "";
                // Existing voucher detail rows are marked Modify and zeroed before the new entries
                // are written.
                foreach (drVoucherDtl dt in dsStockTransfer.VoucherDtl.Rows)
                {
                    dt.ModeForm = (int)SystemClass.General.FormMode.Modify;
                    dt.VoucherAmt = 0.0M;
                }
                foreach (drDetail dtDetailRow in dsStockTransfer.Detail.Rows)
                {
                    // Detail rows whose ModeForm is Modify add nothing to the voucher value.
                    if (!((int)dtDetailRow["ModeForm"] == (int)SystemClass.General.FormMode.Modify))
                    {
                        ConvFactor = 1;
                        // A Color value starting with "RateFactor:" carries a conversion factor of
                        // up to nine characters after the prefix. For example, "RateFactor:12"
                        // gives 12. The exact text "RateFactor:" is not longer than 11 characters,
                        // so it keeps factor 1.
                        if (dtDetailRow["Color"].ToString().Length > 11 && ((string)dtDetailRow["Color"]).Substring(0, 11) == "RateFactor:")
                        {
                            ConvFactor = BrironexConvert.ToInt32(BrironexConvert.ToDecimal(((string)dtDetailRow["Color"]).Substring(11, Math.Min(((string)dtDetailRow["Color"]).Length - 11, 9))));
                        }
                        // Each line is valued at the billing rate chosen by the system's
                        // stock-transfer valuation setting, then converted through the units,
                        // ProdConv1 and the factor.
                        decimal GrossAmt = GetBillingRate(dtDetailRow, this.objSystemDef.StockTrnValuationRate);
                        Sale += blGetGrossAmt((char)dtDetailRow["RateUnit"], (char)dtDetailRow["QtyUnit"], (decimal)dtDetailRow["Qty"], GrossAmt, (decimal)dtDetailRow["ProdConv1"], ConvFactor);
                    }
                }
                // The two entries have the same amount with opposite signs, so the voucher
                // balances. For example, Sale 1000 gives +1000 on ToStore and -1000 on FromStore.
                clsVoucher.VoucherEntry(ref dsStockTransfer, ToStore, Sale, strRemark, intLocID);
                clsVoucher.VoucherEntry(ref dsStockTransfer, FromStore, (Sale * -1), strRemark, intLocID);
                clsVoucher.CheckVoucherAmt(dsStockTransfer);
                dsStockTransfer.VoucherTrn[0].VoucherAmt = Sale;
                // When Post is false, the voucher rows stay only in dsStockTransfer. VoucherTrn
                // and VoucherDtl are among the tables SetTableList lists for saving. The save
                // result here is not checked, so true is returned regardless.
                if (Post)
                {
                    long ret = 0;
                    ret = clsVoucher.blVoucherMasAddUpd(dsStockTransfer);
                }
            }
            else
            {
                ErrorMsg = "PostAccLoc";
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lists transfers that the current user can receive.
        /// </summary>
        public DataSet blGetStockToRcvList()
        {
            string[] param = { "FKUserID" };
            object[] value = { objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataSet("uspLocationReceiveGet", param, value, ConnectionString);
        }

        /// <summary>
        /// Receives each row of the input table marked IsReceived, using a separate transfer
        /// object. It stops after the first posting failure. Returns the ID from the last row
        /// handled: -1 when the database reports AlreadyUpd, 0 when posting failed or no row was
        /// received.
        /// </summary>
        public long blSetStockToReceive(DataSet dsStockToReceive, ref string ErrorMsg)
        {
            long Id = 0;
            long FKInvID = 0;
            long FKSeriesId = 0;
            string Remarks = "";
            bool Bool = true;
            dsPurchase dsStockToReceive1 = this.dsInvoice;
            blStkTransfer objStkTrn = new blStkTransfer(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
            string S1 = "";
            string S2 = "";
            // The dataset of the separate object replaces this object's dataset, so receiving
            // leaves this.dsInvoice untouched.
            dsStockToReceive1 = objStkTrn.dsInvoice;
            foreach (DataRow Dr in dsStockToReceive.Tables[0].Rows)
            {
                if (Bool && BrironexConvert.ToBoolean(Dr["IsReceived"]) == true)
                {
                    (dsStockToReceive1 as System.Data.DataSet).Clear();
                    FKInvID = BrironexConvert.ToInt64(Dr["PKInvID"]);
                    FKSeriesId = BrironexConvert.ToInt64(Dr["FKSeriesID"]);
                    Remarks = BrironexConvert.ToString(Dr["Remarks"]);
                    objStkTrn.blGetData(FKSeriesId, FKInvID, SystemClass.General.FormMode.Modify);
                    drTransaction dtRow = dsStockToReceive1.Transaction[0];
                    dtRow.FKUserID = objSystemDef.UserID;
                    dtRow.IsReceived = true;
                    // On receipt the stock moves from the in-transit location to the destination.
                    dtRow.TempLocationID = BrironexConvert.ToInt64(dtRow["ToLocationID"]);
                    // Forcing the pTotalQty expressions to "0" makes those columns zero while this
                    // row is saved. They are cleared and made editable again after the save.
                    dsStockToReceive1.Detail.pTotalQtyColumn.Expression = "0";
                    dsStockToReceive1.Detail.pTotalQtyUnit2Column.Expression = "0";
                    if (dtRow.PostInAc)
                    {
                        // Voucher rows are added to the dataset with Post false, so they are saved
                        // together with the receipt through uspStockToReceiveAddUpd.
                        Bool = blPostingAccount(dsStockToReceive1, FKSeriesId, FKInvID, false, ref ErrorMsg);
                    }
                    if (Bool)
                    {

                        // A loaded transfer normally has a positive ID, which gives the edit
                        // action 'E'. Zero gives 'A'.
                        char ActionType = (FKInvID > 0 ? 'E' : 'A');
                        Id = SystemClass.GlobalConnection.SetAddDataXML("uspStockToReceiveAddUpd", (System.Data.DataSet)dsStockToReceive1, ActionType, FKInvID, "", ref S1, ref S2, 0, "", "", this.ExtraParamArray, this.ExtraValueArray, this.ConnectionString);
                        if (S1 != "")
                        {
                            // AlreadyUpd leaves ErrorMsg set but does not stop the loop, so a
                            // later row can overwrite the returned ID.
                            if (S1 == "AlreadyUpd")
                            {
                                ErrorMsg = "AlreadyUpd";
                                Id = -1;
                            }
                        }
                        if (Id > 0)
                        {
                            // Remarks from the input row are stored against the saved ID, using
                            // the Tag form ID.
                            this.blInsertRemark(FKSeriesId, Id, BrironexConvert.ToInt32(dsStockToReceive1.ExtendedProperties["Tag"]), Remarks);
                        }

                        dsStockToReceive1.Detail.pTotalQtyColumn.Expression = null;
                        dsStockToReceive1.Detail.pTotalQtyColumn.ReadOnly = false;
                        dsStockToReceive1.Detail.pTotalQtyUnit2Column.Expression = null;
                        dsStockToReceive1.Detail.pTotalQtyUnit2Column.ReadOnly = false;
                    }
                    else
                        Id = 0;
                }
            }
            return Id;
        }
        /// <summary>
        /// Sends the given dataset to uspSTCancelRcvd keyed by the header PKInvID. Returns -1 with
        /// ErrorMsg "AlreadyUpd" when the database reports that state.
        /// </summary>
        public long blSTCancelRcvd(DataSet dsStockTransfer, ref string ErrorMsg)
        {
            long Id = 0;
            string JS1 = "";
            string JS2 = "";
            Id = BrironexConvert.ToInt64(dsStockTransfer.Tables[0].Rows[0]["PKInvID"]);
            char ActionType = (Id > 0 ? 'E' : 'A');
            Id = SystemClass.GlobalConnection.SetAddDataXML
            ("uspSTCancelRcvd", dsStockTransfer, ActionType, Id, "", ref JS1, ref JS2, 0, "", "", ExtraParamArray, ExtraValueArray, ConnectionString);
            if (JS1 != "")
            {
                if (JS1 == "AlreadyUpd")
                {
                    ErrorMsg = "AlreadyUpd";
                    Id = -1;
                }
            }
            return Id;
        }
        /// <summary>
        /// Works like blSTCancelRcvd but also names tblStockTransfer_Trn. On AlreadyUpd it returns
        /// 0, not -1, so callers must read ErrorMsg to tell that case from another zero result.
        /// </summary>
        public long blSTChangeLocation(DataSet dsStockTransfer, ref string ErrorMsg)
        {
            long Id = 0;
            string JS1 = "";
            string JS2 = "";
            Id = BrironexConvert.ToInt64(dsStockTransfer.Tables[0].Rows[0]["PKInvID"]);
            char ActionType = (Id > 0 ? 'E' : 'A');
            Id = SystemClass.GlobalConnection.SetAddDataXML
            ("uspSTChangeLocation", dsStockTransfer, ActionType, Id, "tblStockTransfer_Trn", ref JS1, ref JS2, 0, "", "", ExtraParamArray, ExtraValueArray, ConnectionString);
            if (JS1 != "")
            {
                if (JS1 == "AlreadyUpd")
                {
                    ErrorMsg = "AlreadyUpd";
                    Id = 0;
                }
            }
            return Id;
        }
        public void blGetIndent(dsInvoiceList dsPurOrder, long StockTransferLocation, long IndentLocation, DateTime EntryDate)
        {
            string[] param = { "StockTransferLocation", "IndentLocation", "EntryDate" };
            object[] value = { StockTransferLocation, IndentLocation, EntryDate };
            SystemClass.GlobalConnection.GetDataSet((System.Data.DataSet)dsPurOrder, "uspGetStockTransferIndent", param, value, ConnectionString);
            // Only the "Detail" table of the filled indent dataset is passed to
            // blSetCauseOfVirtual.
            blSetCauseOfVirtual(dsPurOrder, "Detail");
        }
        /// <summary>
        /// Same parameters as blGetIndent, but returns a new dataset from the transaction-level
        /// indent procedure.
        /// </summary>
        public DataSet blGetTrnIndent(long StockTransferLocation, long IndentLocation, DateTime EntryDate)
        {
            string[] param = { "StockTransferLocation", "IndentLocation", "EntryDate" };
            object[] value = { StockTransferLocation, IndentLocation, EntryDate };
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetStockTransferIndentTran", param, value, ConnectionString);
            return ds;
        }
        /// <summary>
        /// Adds one detail line for each selected expiry row whose product and lot are not already
        /// in the grid. Its LotNo column is used as the lot ID.
        /// </summary>
        public void blSetExpiryData(DataSet dsExpData)
        {
            foreach (DataRow dr in dsExpData.Tables[0].Rows)
            {
                if (BrironexConvert.ToBoolean(dr["Select"]))
                {
                    // Existing lines whose ModeForm is Modify are ignored by this duplicate check.
                    // A matching line of any other mode blocks the addition and keeps its
                    // quantity.
                    DataRow[] dRow = dsInvoice.Detail.GetSelectedRows("FKProdID = " + BrironexConvert.ToInt64(dr["FKProdID"]).ToString() + " And FKLotID = " + BrironexConvert.ToInt64(dr["LotNo"]).ToString() + " And ModeForm<>" + (long)SystemClass.General.FormMode.Modify);
                    if (dRow.Length == 0)
                    {
                        // Rows with no positive unit-1 stock are skipped, even when the unit-2
                        // quantity would be used.
                        if (BrironexConvert.ToDecimal(dr["Stock(Unit1)"]) > 0)
                        {
                            drDetail dtDetailRow = dsInvoice.Detail.GetNewRow();
                            dsInvoice.Detail.AddRow(dtDetailRow);
                            dtDetailRow["FKProdID"] = BrironexConvert.ToInt64(dr["FKProdID"]);
                            dtDetailRow.FKLotID = BrironexConvert.ToInt64(dr["LotNo"]);
                            dtDetailRow["FKLocationID"] = BrironexConvert.ToInt64(dr["FKLocationId"]);
                            blGetSetProductDetails(dtDetailRow, false, dtDetailRow.FKLotID, false, true);
                            // The loose unit is used only when the product sells loose, the
                            // transaction uses the loose unit and the expiry data has a
                            // Stock(Unit2) column.
                            if (dsProduct.Product[0].SellLoose && dsInvoice.Transaction[0].SellLooseUnit && dsExpData.Tables[0].Columns.Contains("Stock(Unit2)"))
                            {
                                dtDetailRow["Qty"] = BrironexConvert.ToDecimal(dr["Stock(Unit2)"]);
                                dtDetailRow["QtyUnit"] = '2';
                                dtDetailRow["QtyUnitDesc"] = dtDetailRow["Unit2"];
                            }
                            else
                            {
                                dtDetailRow["Qty"] = BrironexConvert.ToDecimal(dr["Stock(Unit1)"]);
                                dtDetailRow["QtyUnit"] = '1';
                                dtDetailRow["QtyUnitDesc"] = dtDetailRow["Unit1"];
                            }
                            // Recalculates the new line's amounts for this transaction type after
                            // its quantity and unit are set.
                            blCalculateExpression(dtDetailRow, TranType);
                        }
                    }
                }
            }
            blSetTotalForGrid();
            // Totals are refreshed first. AcceptChanges then marks every detail row, including the
            // ones added here, as unchanged.
            dsInvoice.Detail.AcceptChanges();
        }
    }
}
