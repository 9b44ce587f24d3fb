/*
 * Sets up a transaction business object for stock transfer indents and adds the steps that mark
 * indents as received or undo that. Each constructor runs SetDefaults, which stores the alias, tag
 * and flags in the dataset's extended properties and then calls the base blSetProperties. The
 * overrides name the stored procedures, key column and table, switch off most validations, and
 * hide detail columns. blSetStockIndentToReceive loads each ticked indent into a fresh instance
 * and saves it back. blCheckReferences blocks delete, cancel and draft conversion once the loaded
 * indent is received.
 */
using System;
using System.Data;
using System.Linq;
namespace BL.Inventory
{
    internal class blStkTransferIndent : Main.blTran
    {
        public blStkTransferIndent()
        {
            this.SetDefaults();
        }
        public blStkTransferIndent(string ConnectionString,SystemClass.SystemDef objSystemDef,SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString,objSystemDef,objReturnTypes)
        {
            this.SetDefaults();
        }
        /// <summary>
        /// The extended properties are written before blSetProperties so they are already in place
        /// when it runs; a new instance always starts from these values.
        /// </summary>
        private void SetDefaults()
        {
            this.dsInvoice.ExtendedProperties["TranAlias"] = "LTRI";
            // This tag is read back as an Int32 in blSetStockIndentToReceive and passed to
            // SetAddDataXML with each receive save.
            this.dsInvoice.ExtendedProperties["Tag"] = 350;
            this.dsInvoice.ExtendedProperties["TranType"] = 'S';
            this.dsInvoice.ExtendedProperties["StockFlag"] = 'N';
            this.dsInvoice.ExtendedProperties["PostInAc"] = false;
            this.blSetProperties();
        }

        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();

            this.GetDataSP = "uspStockTransferIndentGet";
            this.SaveDataSP = "uspStockTransferIndentAddUpd";
            this.DeleteDataSP = "uspStockTransferIndentDelete";
            // The cancel action on this transaction runs the procedure that converts the indent
            // back to draft.
            this.CancelDataSP = "uspIndentConvertToDraft";
            this.GetIDListSP = "uspStockTransferIndentIDListGet";
            // PKTIID is also the column blSetStockIndentToReceive reads from list rows to find
            // each indent to load.
            this.UniqueColumn = "PKTIID";
            this.TranTableName = "tblTransferIndent_Trn";

            ValidateFooter = false;
            // Check ref before save
            // Whenever EnCashed|isconfirmed|converted to Invoice
            ValidateRefrences = false;
            //PKSalesManID,FKCustomerDetId, FKLocationID
            ValidateMargin = false;
            // Check for Minmum margin for each product
            ValidateBatchColor = false;
            ValidateRates = false;
            ValidateParty = false;
            // Of the validation flags set here, location is the only one left switched on.
            ValidateLocation = true;

            ApplyPriceList = false;
        }
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();

            // GrossAmt gets the plain label Amount; every other caption set below ends in /N.
            this.dsInvoice.Detail.GrossAmtColumn.Caption = "Amount";
            this.dsInvoice.Detail.UniqueIDColumn.Caption = "UniqueID/N";
            this.dsInvoice.Detail.ChallanNoColumn.Caption = "ChallanNo/N";
            this.dsInvoice.Detail.ChallanSrNoColumn.Caption = "ChallanSrNo/N";
            this.dsInvoice.Detail.TotalAftDiscColumn.Caption = "TotalAftDisc/N";
            this.dsInvoice.Detail.FKLotIDColumn.Caption = "FKLotIDColumn/N";
            this.dsInvoice.Detail.FreeQtyColumn.Caption = "Free Qty/N";
            this.dsInvoice.Detail.FreeQtyUnitDescColumn.Caption = "FreeQtyUnit/N";
            this.dsInvoice.Detail.SchemeDiscColumn.Caption = "Scheme Disc./N";
            this.dsInvoice.Detail.SchemeDiscTypeColumn.Caption = "Scheme Disc Type/N";
            this.dsInvoice.Detail.LotDiscColumn.Caption = "Lot Disc./N";
            this.dsInvoice.Detail.ExciseRateColumn.Caption = "Excise Rate/N";
            this.dsInvoice.Detail.ExciseTypeColumn.Caption = "Excise Type/N";
            this.dsInvoice.Detail.ChargedColumn.Caption = "Charged/N";
            this.dsInvoice.Detail.FreeColumn.Caption = "Free/N";
            this.dsInvoice.Detail.SchemeColumn.Caption = "Scheme/N";
            this.dsInvoice.Detail.SchemeDiscAmtColumn.Caption = "Scheme Disc.Amount/N";
            this.dsInvoice.Detail.TradeDiscAmtColumn.Caption = "Trade Disc.Amount/N";
            this.dsInvoice.Detail.NetSalesRateColumn.Caption = "Net Sale Rate/N";
            this.dsInvoice.Detail.ExciseAmtColumn.Caption = "Excise Amount/N";
            this.dsInvoice.Detail.TaxCalcMethodColumn.Caption = "Tax Calc. Method/N";
            this.dsInvoice.Detail.MfgDateColumn.Caption = "Mfg. Date/N";
            this.dsInvoice.Detail.TradeDiscColumn.Caption = "Trade Disc/N";            
            this.dsInvoice.Detail.TaxCodeColumn.Caption = "Tax Code/N";
            this.dsInvoice.Detail.TaxableAmtColumn.Caption = "TaxableAmt/N";
            this.dsInvoice.Detail.TaxAmtColumn.Caption = "TaxAmt/N";
            this.dsInvoice.Detail.SCAmtColumn.Caption = "ScAmt/N";
            this.dsInvoice.Detail.AdSCAmtColumn.Caption = "AdSCAmt/N";
            this.dsInvoice.Detail.ICAmtColumn.Caption = "ICAmt/N";
            this.dsInvoice.Detail.TaxRateColumn.Caption = "TaxRate/N";
            this.dsInvoice.Detail.SCRateColumn.Caption = "SCRate/N";
            this.dsInvoice.Detail.AdSCRateColumn.Caption = "AdSCRate/N";
            this.dsInvoice.Detail.ICRateColumn.Caption = "ICRate/N";
            this.dsInvoice.Detail.DueQtyColumn.Caption = "DueQty/N";
            
            // New detail rows take N as their tax calculation method unless a value is supplied.
            this.dsInvoice.Detail.TaxCalcMethodColumn.DefaultValue = "N";
        }
        
        /// <summary>
        /// Only the first loaded transaction row is checked, so the indent must already be loaded;
        /// FKSeriesID and nUID are not used. A true result, with ErrorMsg filled, means the action
        /// must be refused.
        /// </summary>
        public override bool blCheckReferences(long FKSeriesID, long nUID, ref string ErrorMsg)
        {
            if (dsInvoice.Transaction[0].IsReceived)
            {
                ErrorMsg = "This Indent is Received.\r\n Delete, Cancel Or Convert To Draft Not Possible.";
                return true;
            }
            return false;
        }

        public override void SetTableList()
        {
            base.SetTableList();

            // The third slot holds the ImageDtl table when the dataset has one and null otherwise,
            // so the list always has three entries.
            this.dtList = new DataTable[]{dtTransaction, dtDetail,dsInvoice.Tables.Contains("ImageDtl")?dsInvoice.Tables["ImageDtl"]:null};
        }

        public DataSet blStockTransferIndentListGet(string[] ParamName, object[] ParamValues)
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspStockTransferIndentListGet",ParamName, ParamValues,ConnectionString);
            return ds;
        }
        public DataSet blStockTransferIndentIDListGet(string[] ParamName, object[] ParamValues)
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspStockTransferIndentIDListGet",ParamName, ParamValues, ConnectionString);
            return ds;
        }
        public DataSet blGetStockIndentToRcvList()
        {
            string[] ParamNames = { "FKUserID" };
            // The current user's ID goes to the procedure as a string.
            object[] ParamValues = { GeneralClass.BrironexConvert.ToString(objSystemDef.UserID) };
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspIndentReceiveGet", ParamNames, ParamValues, ConnectionString);
            return ds;
        }
        /// <summary>
        /// Walks the first table's rows and acts only on rows whose IsReceived is true. The return
        /// value comes from the last such row: the save result, or -1 when the constraint message
        /// is AlreadyUpd. If no row is ticked, it returns 0.
        /// </summary>
        public long blSetStockIndentToReceive(DataSet dsTransferIndent)
        {
            long nRet = 0;
            for (int i = 0; i < dsTransferIndent.Tables[0].Rows.Count; i++)
            {
                if (GeneralClass.BrironexConvert.ToBoolean(dsTransferIndent.Tables[0].Rows[i]["IsReceived"]))
                {
                    Int64 nUID = GeneralClass.BrironexConvert.ToInt64(dsTransferIndent.Tables[0].Rows[i]["PKTIID"]);
                    Int64 nSeriesID = GeneralClass.BrironexConvert.ToInt64(dsTransferIndent.Tables[0].Rows[i]["FKSeriesID"]);
                    BrironexDataControls.DataSets.dsPurchase dsIndent = new BrironexDataControls.DataSets.dsPurchase();
                    // A separate instance is used for each row, so loading an indent does not
                    // disturb this object's own dataset.
                    blStkTransferIndent objIndentRcv = new blStkTransferIndent(this.ConnectionString, objSystemDef, objReturnTypes);
                    dsIndent = objIndentRcv.dsInvoice;
                    objIndentRcv.blGetData(nSeriesID, nUID);
                    // The receiving user is stamped and the received flag set before the save. The
                    // save runs in edit mode 'E' against the existing ID.
                    dsIndent.Transaction[0].FKUserID = objSystemDef.UserID;
                    dsIndent.Transaction[0].IsReceived = true;
                    // Commits the edits into the rows' current values before the dataset is handed
                    // to SetAddDataXML.
                    dsIndent.Transaction.AcceptChanges();

                    nRet = SystemClass.GlobalConnection.SetAddDataXML("uspStockIndentToReceiveAddUpd", dsIndent, 'E', nUID, "tblTransferIndent_Trn", ref ConstraintErrMsg, ref AdjErrMsg, GeneralClass.BrironexConvert.ToInt32( dsIndent.ExtendedProperties["Tag"]), dsIndent.Transaction[0].Connection,dsIndent.Transaction[0].SPName, ExtraParamArray, ExtraValueArray, this.ConnectionString);

                    // Only AlreadyUpd changes the result; any other constraint message leaves nRet
                    // as the save returned it.
                    if (ConstraintErrMsg != "")
                    {
                        if (ConstraintErrMsg == "AlreadyUpd")
                            nRet = -1;
                    }
                }
            }
            return nRet;
        }
        /// <summary>
        /// Undoes a receive for one indent, identified by series and ID, and returns the
        /// procedure's boolean outcome.
        /// </summary>
        public bool blCancelReceiveIndent(Int64 FKSeriesID, Int64 nUID)
        {
            string[] ParamNames = { "FKSeriesID", "PKID" };
            object[] ParamValues = { FKSeriesID, nUID };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspCancelReceiveIndent", ParamNames, ParamValues, this.ConnectionString);
        }

    }
}
