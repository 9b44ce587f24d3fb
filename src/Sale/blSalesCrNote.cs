/*
 * Sets up and extends a transaction business layer for sales credit notes and related returns on
 * top of blTran. blSetBaseProperties tells the base which stored procedures and table to use and
 * which validations to run. blPostSetProperties then adjusts captions and default return types on
 * the shared dsInvoice detail table, depending on TranAlias. Most public methods wrap one stored
 * procedure each and add the columns callers expect to the returned DataSet. blSalesCrNoteImport
 * fills dsInvoice with one new note built from exported rows and then recalculates its totals.
 * blUpdateNetCostRate reloads each note in a date range into that same dsInvoice and writes back
 * recalculated lot cost rates.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using System;
using BL.CommonUI;
using BL.Main;
using GeneralClass;
using BrironexDataControls.DataSets;
using BrironexDataControls;
using SystemClass;
using static BL.Main.blTran;
using static SystemClass.General;

namespace BL.Sale
{
    /// <summary>
    /// Members used here but not declared here, such as dsInvoice, TranAlias, TranType,
    /// objSystemDef, objReturnTypes and the stored procedure name properties, come from blTran or
    /// the statically imported General class. Every method below reads or writes that shared state.
    /// </summary>
    [CLSCompliant(false)]
    internal class blSalesCrNote : blTran
    {
        #region Constructors

        public blSalesCrNote() : base()
        {
        }

        /// <summary>
        /// The return-type IDs passed here are used later to pick the default return type for
        /// detail lines and to route expiry and damaged stock.
        /// </summary>
        public blSalesCrNote(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #endregion

        #region "Virtual Methods"

        /// <summary>
        /// Base defaults are set first, so each assignment below overrides the matching base value
        /// for this transaction type.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();
            GetDataSP = "uspDistCrNoteGet";
            SaveDataSP = "uspSalesCrNoteAddUpd";
            DeleteDataSP = "uspSalesCrNoteDelete";
            CancelDataSP = "uspSalesCrNoteConvertToDraft";
            GetPartyDetailSP = "uspGetCustomerInfo";
            GetInvoiceListSP = "uspSalesCrNoteGetInv";
            GetReturnListSP = "uspSalesInvGetReturn";
            CheckRefrencesSP = "uspSalesCrNoteIsExist";
            GetPriceListSP = "uspPriceListIDGet";

            GetAdvanceListSP = "uspSalesInvGetReceipt";
            GetDueQtySP = "uspGetDueQtyforSalesRtn";
            GetReturnQtySP = "uspCheckRtnQtyAccInv";

            GetDataForListSP = "uspSalesCrNoteGetList";
            GetIDListSP = "uspSalesCrNoteGetIDList";
            GetPartyIDSP = "uspGetCustByNameNAlias";

            // The base uses TranTableName and UniqueColumn to name the transaction table and its
            // key column.
            TranTableName = "tblSalesCrNote_Trn";
            UniqueColumn = "PKID";

            // These flags switch base validations on or off. Footer, reference and batch/colour
            // checks run; margin and rate checks are skipped, and a reference number is not
            // required.
            ValidateFooter = true;
            ValidateRefrences = true;
            IsMandatoryRefNo = false;
            ValidateMargin = false;
            ValidateBatchColor = true;
            ValidateRates = false;

            CheckEntryDate = true;

            // Price lists apply only when the system definition enables them.
            ApplyPriceList = objSystemDef.UsePriceList;

            CallSPWBT = true;
        }

        /// <summary>
        /// The base runs first so the dsInvoice detail table exists before its captions and
        /// defaults are changed.
        /// </summary>
        public override void blPostSetProperties()
        {
            base.blPostSetProperties();

            dsInvoice.Detail.ChargedRateColumn.Caption = "Charged Rate/L";
            dsInvoice.Detail.InvoiceNoColumn.Caption = "Invoice No";
            dsInvoice.Detail.HdrInvoiceNoColumn.Caption = "Header Invoice No.";
            dsInvoice.Detail.InvoiceDateColumn.Caption = "Invoice Date";
            dsInvoice.Detail.ChallanNoColumn.Caption = "Return No/L";
            dsInvoice.Detail.ChallanSrNoColumn.Caption = "Return SrNo/L";
            dsInvoice.Detail.DeductionColumn.Caption = "Deduction";
            dsInvoice.Detail.TaxCalcMethodColumn.Caption = "Tax Calc. Method";
            dsInvoice.Detail.MfgGroupNameColumn.Caption = "Mfg.Group Name";
            // The Location column gets a caption only in single-location setups.
            if (!objSystemDef.MultiLocation)
            {
                dsInvoice.Detail.LocationColumn.Caption = "Location";
            }
            
            // For SDRN, new detail rows default to the price-difference return type and Rate is
            // shown as the current rate. Every other alias defaults to saleable and shows lot
            // alias and return type captions.
            if (TranAlias == "SDRN")
            {
                dsInvoice.Detail.RateColumn.Caption = "Current Rate";
                dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.PriceDiffID;
            }
            else
            {
                dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.SaleableID;
                dsInvoice.Detail.LotAliasColumn.Caption = "LotAlias";
                dsInvoice.Detail.ReturnTypeColumn.Caption = "Return Type";
            }

            // Best-before captions are set only for the SRTN and SCRN aliases.
            if (TranAlias == "SRTN" || TranAlias == "SCRN")
            {
                dsInvoice.Detail.BestBeforeColumn.Caption = ("BestBefore");
                dsInvoice.Detail.BestBeforeUnitColumn.Caption = ("BestBefore Unit");
            }

            dsInvoice.Detail.InvNoToPrintColumn.Caption = "Invoice No To Print";
            dsInvoice.Detail.InvDateToPrintColumn.Caption = "Invoice Date To Print";
        }

        /// <summary>
        /// When no new lot is wanted, a GenerateNewLot column is created on the Transaction table
        /// if it is missing, and its first row is set to false, so the saved data carries an
        /// explicit false. When GenerateNewLotNo is true, the column is left as it is. The
        /// Transaction table needs at least one row, because Rows[0] throws on an empty table.
        /// </summary>
        public override long blSaveData(bool GenerateNewLotNo, ref string ErrorMessage)
        {
            if (!GenerateNewLotNo)
            {
                if (!dsInvoice.Tables["Transaction"].Columns.Contains("GenerateNewLot"))
                {
                    dsInvoice.Tables["Transaction"].Columns.Add("GenerateNewLot", typeof(bool));
                }
                dsInvoice.Tables["Transaction"].Rows[0]["GenerateNewLot"] = false;
            }
            return base.blSaveData(GenerateNewLotNo, ref ErrorMessage);
        }

        /// <summary>
        /// Replaces the base table list with the tables handled for this note, in this order.
        /// ImageDtl is null when the dataset lacks that table, and EWayDetail is null when it has
        /// no rows, so the array always has fourteen slots.
        /// </summary>
        public override void SetTableList()
        {
            base.SetTableList();

            dtList = new DataTable[] { dtTransaction, dtDetail, dsInvoice.PaymentDtl, dtReturn, dsInvoice.AdjustmentsHdr, dtBillingHeadDtl, dsInvoice.AdvanceAdj, dsInvoice.VoucherTrn, dsInvoice.VoucherDtl, dsInvoice.CostCenterDtl, dsInvoice.ProdUniqueMas, dsInvoice.ProdUniqueMasReturn, dsInvoice.Tables.Contains("ImageDtl") ? dsInvoice.Tables["ImageDtl"] : null, dsInvoice.EWayDetail.Count > 0 ? dsInvoice.EWayDetail : null };

        }

        #endregion

        #region Public Function

        /// <summary>
        /// Calls uspSalesRtnGetInv with the customer, series, return ID, type, product and invoice
        /// date. It then adds decimal ICAmt and ExciseAmt columns to the first two result tables,
        /// so the procedure must return at least two tables. The DefaultValue of 0 is set after
        /// Add, so it applies to rows created afterwards.
        /// </summary>
        public DataSet blGetSalesInv(long intCustID, long FKSeriesID, long nUID, char TranType, long FKProdID, object InvoiceDate)
        {
            DataSet ds = new DataSet();
            string[] Field = { "PKCustID", "FKSeriesID", "SalesRtnID", "TranType", "FKProdID", "InvoiceDate" };
            object[] Value = { intCustID, FKSeriesID, nUID, TranType, FKProdID, InvoiceDate };
            ds = GlobalConnection.GetDataSet("uspSalesRtnGetInv", Field, Value, ConnectionString);
            ds.Tables[0].Columns.Add("ICAmt", typeof(decimal));
            ds.Tables[0].Columns.Add("ExciseAmt", typeof(decimal));
            ds.Tables[0].Columns["ICAmt"].DefaultValue = 0;
            ds.Tables[0].Columns["ExciseAmt"].DefaultValue = 0;
            ds.Tables[1].Columns.Add("ICAmt", typeof(decimal));
            ds.Tables[1].Columns.Add("ExciseAmt", typeof(decimal));
            ds.Tables[1].Columns["ICAmt"].DefaultValue = 0;
            ds.Tables[1].Columns["ExciseAmt"].DefaultValue = 0;
            return ds;
        }

        /// <summary>
        /// IsRepl picks the replacement or the plain customer-return procedure. Only the customer,
        /// type, date and price-difference flag go into the call. The first table is renamed
        /// SalesReturn. Each returned table then gets eleven extra columns, and the first six of
        /// them get a default of 0 for rows added later.
        /// </summary>
        public DataSet blGetSalesRtnOfVendor(long CustomerID, long ReplSrID, long ReplId, char TranType, object ReturnDate, bool IsRepl, bool IsPriceDifference)
        {
            DataSet ds = new DataSet();
            string[] Field = { "CustomerID", "TranType", "EntryDate", "IsPriceDifference" };
            object[] Value = { CustomerID, TranType, ReturnDate, IsPriceDifference };
            ds = GlobalConnection.GetDataSet(IsRepl ? "uspSalesRtnDtlGetOfCustomerForRepl" : "uspSalesRtnDtlGetOfCustomer", Field, Value, ConnectionString);
            ds.Tables[0].TableName = "SalesReturn";
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                DataTable dt = ds.Tables[i];
                dt.Columns.Add("OrderedQty", typeof(decimal));
                dt.Columns.Add("TradeDiscAmt", typeof(decimal));
                dt.Columns.Add("IsFreeProduct", typeof(bool));
                dt.Columns.Add("FinalAmt", typeof(decimal));
                dt.Columns.Add("SchemeDiscAmt", typeof(decimal));
                dt.Columns.Add("TotQty", typeof(decimal));
                dt.Columns.Add("TotFreeQty", typeof(decimal));
                dt.Columns.Add("TotQtyUnit2", typeof(decimal));
                dt.Columns.Add("TotFreeQtyUnit2", typeof(decimal));
                dt.Columns.Add("SchemeAmt", typeof(decimal));
                dt.Columns.Add("Scheme", typeof(string));
                dt.Columns["OrderedQty"].DefaultValue = 0;
                dt.Columns["TradeDiscAmt"].DefaultValue = 0;
                dt.Columns["IsFreeProduct"].DefaultValue = 0;
                dt.Columns["FinalAmt"].DefaultValue = 0;
                dt.Columns["SchemeDiscAmt"].DefaultValue = 0;
                dt.Columns["TotQty"].DefaultValue = 0;
            }
            return ds;
        }

        public DataSet blSalesCrNoteDtlGetAll(DateTime FromDate, DateTime ToDate, string OrderFlag)
        {
            string[] Field = { "TranAlias", "FromDate", "ToDate", "FKUserID", "@RtnFlag" };
            object[] Value = { "SCRN", (object)FromDate, ToDate, objSystemDef.UserID, OrderFlag};
            return GlobalConnection.GetDataSet("uspSalesCrNoteDtlGetAll", Field, Value, ConnectionString);
        }

        /// <summary>
        /// Sends 0 for both the series and the ID. Which rows come back for those keys is decided
        /// by uspSalesCrNoteDtlGet.
        /// </summary>
        public DataSet blSalesCrNoteDtlGet()
        {
            string[] Field = { "FKSeriesID", "FKID" };
            object[] Value = { 0, 0 };
            return GlobalConnection.GetDataSet("uspSalesCrNoteDtlGet", Field, Value, ConnectionString);
        }

        /// <summary>
        /// Sends the same zero keys to uspSalesCrNoteDtlGet as the parameterless
        /// blSalesCrNoteDtlGet.
        /// </summary>
        public DataSet blSalesCrNoteDtlGetAll()
        {
            string[] Field = { "FKSeriesID", "FKID" };
            object[] Value = { 0, 0 };
            return GlobalConnection.GetDataSet("uspSalesCrNoteDtlGet", Field, Value, ConnectionString);
        }

        /// <summary>
        /// Lists the notes of the current TranAlias in the date range; the other filters are null.
        /// Each note is loaded into dsInvoice in read-only mode, its expressions are recalculated,
        /// and a cost rate is derived for every detail line. Only positive rates are written
        /// through blUpdateCostRate. The method returns true once the loop ends; exceptions from
        /// the calls inside it propagate.
        /// </summary>
        public bool blUpdateNetCostRate(DateTime FromDate, DateTime ToDate)
        {
            DataSet dsSalesNote = new DataSet();
            string[] strFields = { "TranAlias", "FromDate", "ToDate", "PartyName", "PartyID", "SeriesID", "FromNo", "ToNo" };
            object[] objValue = { TranAlias, FromDate, ToDate, null, null, null, null, null };
            dsSalesNote = blGetIDList(strFields, objValue);
            if (dsSalesNote.Tables.Count > 0)
            {
                foreach (DataRow dr in dsSalesNote.Tables[0].Rows)
                {
                    // blGetData below gets the list row's FKSeriesID value as its first argument
                    // and its ID value as its second, because of how these two locals are filled.
                    long FKSeriesID = GeneralClass.BrironexConvert.ToInt64(dr["ID"]);
                    long FKID = GeneralClass.BrironexConvert.ToInt64(dr["FKSeriesID"]);

                    // Each call replaces the contents of dsInvoice, so notes are handled one at a
                    // time. Expressions are recalculated before the detail rows are read.
                    blGetData(FKID, FKSeriesID, FormMode.ReadOnly, false);
                    blCalculateExpression(dsInvoice, TranType);
                    foreach (drDetail dRow in dsInvoice.Detail.Rows)
                    {
                        // The direct casts need CostRate, FKProdID, MRP and RateUnit to be
                        // non-null and of exactly these types, or they throw InvalidCastException.
                        // The line's own CostRate is kept when neither lot lookup finds a row.
                        decimal CostRate = (decimal)dRow["CostRate"];
                        DataSet dsLotData = objblGeneral.blGetLastLotOfMRP(((long)dRow["FKProdID"]), ((decimal)dRow["MRP"]), ((char)dRow["RateUnit"]), dsInvoice.Transaction[0].EntryDate);
                        // The first lookup wants the last lot with the same product, MRP and rate
                        // unit as of the note's entry date. If one exists, its CostRate is used as
                        // it is.
                        if (dsLotData.Tables.Count > 0 && dsLotData.Tables[0].Rows.Count > 0)
                        {
                            CostRate = BrironexConvert.ToDecimal(dsLotData.Tables[0].Rows[0]["CostRate"]);
                        }
                        else
                        {
                            // The fallback looks up the product's last lot with MRP 0 and unit
                            // '1'. It scales the line's NetPurchaseRate by that lot's MRP over the
                            // line's MRP, rounded by AmountRoundOfFactor. Example: lot MRP 120,
                            // net purchase rate 80 and line MRP 100 give 120 × 80 / 100 = 96. A
                            // line MRP of zero makes the decimal division throw.
                            dsLotData = objblGeneral.blGetLastLotOfMRP(((long)dRow["FKProdID"]), 0, '1', dsInvoice.Transaction[0].EntryDate);
                            if (dsLotData.Tables.Count > 0 && dsLotData.Tables[0].Rows.Count > 0)
                            {
                                CostRate = BrironexConvert.Round(BrironexConvert.ToDecimal(dsLotData.Tables[0].Rows[0]["MRP"]) * BrironexConvert.ToDecimal(dRow["NetPurchaseRate"]) / BrironexConvert.ToDecimal(dRow["MRP"]), objSystemDef.AmountRoundOfFactor);
                            }
                        }

                        // Zero or negative results, including a line that kept a zero CostRate,
                        // are not written.
                        if (CostRate > 0)
                        {
                            blUpdateCostRate((long)dRow["FKProdID"], dRow.FKLotID, CostRate);
                        }
                    }
                }
            }

            return true;
        }
        
        /// <summary>
        /// Passes the invoice, debit-note and user keys to uspInsertInterestCalcLog and returns the
        /// bool that ExecuteSPReturn reports.
        /// </summary>
        public bool blInsertInterestCalcLog(long FKInvoiceID, long FKInvSeriesID, long FKDrNoteID, long FKDrNoteSeriesID, long FKUserID)
        {
            string[] strFields = { "FKInvoiceID", "FKInvSeriesID", "FKDrNoteID", "FKDrNoteSeriesID", "FKUserID" };
            object[] objValue = { FKInvoiceID, FKInvSeriesID, FKDrNoteID, FKDrNoteSeriesID, FKUserID };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspInsertInterestCalcLog", strFields, objValue, ConnectionString);
        }

        /// <summary>
        /// Builds one new note in dsInvoice from the exported header row drExpTrn and its detail
        /// rows in dsExport.Tables[1]. Exported IDs are mapped to local ones through dsImportIDs
        /// with SetID. Lines whose product cannot be mapped are skipped and named in Remarks. It
        /// returns false when the unique-ID check fails or nothing was built. Otherwise it
        /// recalculates totals and returns true.
        /// </summary>
        public bool blSalesCrNoteImport(DataSet dsExport, DataSet dsImportIDs, dsInvoiceList dsReturn, DataRow drExpTrn, long FKVendorID, DateTime EntryDate, long FKSeriesID, string PartyName, long FKPostingID, bool CSVDocA1, bool CSVA1GST, bool CSVDocS1, bool XML, bool ImportAsDraft, bool ImportBarcode, string ExciseType, bool IsSameTransaction, bool ImportSaleTax, bool ImportStockDate, bool ImportIDByAlias, ref string ErrorMessage)
        {
            // Collects the exported header remarks plus the names of skipped products. It is
            // written to the header only after the detail loop.
            string Remarks = "";
            // Used per line to read a tax rate when exported rates must be turned into
            // tax-inclusive rates.
            BL.CommonUI.blTaxMas objblTaxMas = new BL.CommonUI.blTaxMas(ConnectionString, objSystemDef, objReturnTypes);
            // Filled by blGetInvoice before the detail loop with the invoice lines that each
            // imported line tries to link to.
            dsInvoiceList dsgen = new dsInvoiceList();
            // Records whether the exported rates already include tax. When it is false, tax may be
            // added to each line's rate further down.
            bool Rateinclusive = GeneralClass.BrironexConvert.ToBoolean(drExpTrn["RatesInclTax"]);

            // The header row is added to the table at once, and every later step writes into this
            // same row.
            DataRow drInvoice = dsInvoice.Tables[0].NewRow();
            dsInvoice.Tables[0].Rows.Add(drInvoice);
            drInvoice["PKInvID"] = 0;
            drInvoice["FKSeriesID"] = FKSeriesID;
            // Series information is loaded before the entry number is set.
            blGetSetSeriesInfo(FKSeriesID);
            // IsSameTransaction keeps the exported entry number and date. Otherwise EntryNo is 0
            // and the date is the chosen day at the current clock time, so a midnight EntryDate
            // becomes that day at the moment of import.
            if (IsSameTransaction)
            {
                drInvoice["EntryNo"] = drExpTrn["EntryNo"];
                drInvoice["EntryDate"] = drExpTrn["EntryDate"];
            }
            else
            {
                drInvoice["EntryNo"] = 0;
                drInvoice["EntryDate"] = EntryDate.Date + DateTime.Now.TimeOfDay;
            }
            // The party is looked up by exported name and alias only when keeping the same
            // transaction with no vendor given. blGetPartyID can change FKPostingID through ref,
            // and that value becomes FKPostAccID. In every other case the caller's vendor, name
            // and posting account are used.
            if (IsSameTransaction && FKVendorID == 0)
            {
                drInvoice["FKPartyID"] = blGetPartyID(drExpTrn["PartyName"].ToString(), drExpTrn["PartyAlias"].ToString(), ref FKPostingID);
                drInvoice["Party"] = drExpTrn["PartyName"];
                drInvoice["FKPostAccID"] = FKPostingID;
            }
            else
            {
                drInvoice["FKPartyID"] = FKVendorID;
                drInvoice["Party"] = PartyName;
                drInvoice["FKPostAccID"] = FKPostingID;
            }

            //Set either party or Reference By from Master
            blSetPartyDtl(dsParty, BrironexConvert.ToInt64(drInvoice["FKPartyID"]), BrironexConvert.ToInt64(drInvoice["FKLocationID"]));
            blSetPartyReferBy();
            //Party type
            if (drInvoice.Table.Columns.Contains("CustomerType")) drInvoice["CustomerType"] = (BrironexConvert.ToInt64(drInvoice["FKPartyID"]) == objSystemDef.WalkInCustomer ? "W" : "R");
            // NetAmt starts at 0; the amounts are recalculated at the end when the import
            // succeeds.
            drInvoice["NetAmt"] = 0;

            //Other Adjustment
            if (drInvoice.Table.Columns.Contains("OtherAdjAmt")) drInvoice["OtherAdjAmt"] = 0;

            // The ImportAsDraft flag decides whether the imported note is stored as a draft.
            if (ImportAsDraft)
            {
                drInvoice["DraftMode"] = true;
            }
            else
            {
                drInvoice["DraftMode"] = false;
            }
            // CrNoteNo keeps the exported entry number even when EntryNo itself is reset to 0.
            if (drInvoice.Table.Columns.Contains("CrNoteNo")) drInvoice["CrNoteNo"] = drExpTrn["EntryNo"];
            drInvoice["FKUserID"] = General.objSystemDef.UserID;
            drInvoice["PRINT_COUNT"] = 0;
            drInvoice["RoundOfDiff"] = drExpTrn["RoundOfDiff"];
            drInvoice["CashAmt"] = drExpTrn["CashAmt"];
            drInvoice["Credit"] = drExpTrn["IsCreditInv"];
            drInvoice["CreditAmt"] = drExpTrn["CreditAmt"];
            drInvoice["CreditDate"] = drExpTrn["CreditDate"];
            // Cheque and credit card payment fields are copied for every alias except SRTN.
            if(TranAlias != "SRTN")
            {
                drInvoice["Cheque"] = drExpTrn["IsCheque"];
                drInvoice["ChequeNo"] = drExpTrn["ChequeNo"];
                drInvoice["ChequeAmt"] = drExpTrn["ChequeAmt"];
                drInvoice["ChequeDate"] = drExpTrn["ChequeDate"];
                drInvoice["FKBankChequeId"] = drExpTrn["BankChequeId"];
                drInvoice["CreditCard"] = drExpTrn["IsCreditCard"];
                drInvoice["CreditCardAmt"] = drExpTrn["CreditCardAmt"];
                drInvoice["CreditCardNo"] = drExpTrn["CreditCardNo"];
                drInvoice["CreditCardDate"] = drExpTrn["CreditCardDate"];
                drInvoice["FKBankCreditCardID"] = drExpTrn["BankCreditCardID"];
            }
            drInvoice["CashDisc"] = GeneralClass.BrironexConvert.ToDecimal(drExpTrn["CashDiscAmt"]);
            drInvoice["TradeDisc"] = drExpTrn["TradeDiscAmt"];
            drInvoice["SchemeDisc"] = drExpTrn["SchemeDiscAmt"];
            drInvoice["LotDisc"] = GeneralClass.BrironexConvert.ToDecimal(drExpTrn["LotDiscAmt"]);
            drInvoice["AdjAmt"] = drExpTrn["AdjAmt"];
            drInvoice["CashDisc"] = GeneralClass.BrironexConvert.ToDecimal(drExpTrn["CashDisc"]);
            // The source document number and entry date are kept as GRNo and GRDate, whatever
            // numbering the new note gets.
            drInvoice["GRNo"] = drExpTrn["DocumentNo"];
            drInvoice["GRDate"] = drExpTrn["EntryDate"];
            drInvoice["LRNo"] = drExpTrn["LRNo"];
            drInvoice["LRDate"] = drExpTrn["LRDate"];
            drInvoice["PermitNo"] = drExpTrn["PermitNo"];
            drInvoice["NoOfCases"] = drExpTrn["NoOfCases"];
            // The exported carrier ID is mapped to the local carrier through dsImportIDs.
            drInvoice["FKCarrierID"] = SetID(dsImportIDs, "Carrier", GeneralClass.BrironexConvert.ToInt64(drExpTrn["CarrierID"]), "", XML, "");
            drInvoice["FreightType"] = drExpTrn["FreightType"];
            drInvoice["FreightAmt"] = drExpTrn["FreightAmt"];
            
            // Exported remarks are read only when the export carries that column.
            if (drExpTrn.Table.Columns.Contains("Remarks"))
            {
                Remarks = BrironexConvert.ToString(drExpTrn["Remarks"]);
            }

            //set Header Rates
            blGetInvoice(dsgen, null, 0, "", 0, "", true);

            // Picks the detail rows of this header by ID and series, with a null series treated as
            // 0.
            DataRow[] drDt = dsExport.Tables[1].Select("ID = " + GeneralClass.BrironexConvert.ToInt64(drExpTrn["ID"]) + "And Isnull(FKSeriesID,0) = " + GeneralClass.BrironexConvert.ToInt64(drExpTrn["SeriesID"]));

            foreach (DataRow dr in drDt)
            {
                // The product is mapped by exported ID, alias and display name, and the export row
                // is overwritten with the result. A result of 0 skips the line. The "Product Not
                // Imported:" prefix is added only when Remarks is still empty, so products "A" and
                // "B" append "A\r\nB\r\n" after either that prefix or the existing header remarks.
                dr["FKProdID"] = SetID(dsImportIDs, "Product", GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]), GeneralClass.BrironexConvert.ToString(dr["Alias"]), XML, GeneralClass.BrironexConvert.ToString(dr["NameToDisplay"]));
                if (GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]) == 0)
                {
                    if (Remarks.Length == 0)
                    {
                        Remarks = "Product Not Imported:";
                    }

                    Remarks = Remarks + BrironexConvert.ToString(dr["NameToDisplay"]) + "\r\n";

                    continue;
                }
                // ID and FKSeriesID are 0 on each new detail line.
                drDetail drInvDtl = dsInvoice.Detail.GetNewRow();
                drInvDtl["ID"] = 0;
                drInvDtl["FKSeriesID"] = 0;
                drInvDtl["SrNo"] = dr["SrNo"];
                drInvDtl["FKProdID"] = dr["FKProdID"];

                // A nonzero exported return type is kept. Otherwise the line becomes Expiry when
                // the new row's IsExpiryApplied is true and the expiry date is on or before
                // EntryDate, and Saleable in every other case.
                if (BrironexConvert.ToInt64(dr["ReturnTypeID"]) != 0)
                {
                    drInvDtl["ReturnTypeID"] = dr["ReturnTypeID"];
                }
                else
                {
                    if (drInvDtl.Table.Columns.Contains("IsExpiryApplied") && BrironexConvert.ToBoolean(drInvDtl["IsExpiryApplied"]) && dr["ExpiryDate"].ToString() != "" && EntryDate >= BrironexConvert.ToDateTime(dr["ExpiryDate"]))
                    {
                        drInvDtl["ReturnTypeID"] = objReturnTypes.ExpiryID;
                    }
                    else
                    {
                        drInvDtl["ReturnTypeID"] = objReturnTypes.SaleableID;
                    }
                }

                // Expiry and damaged lines go to the header's non-saleable location when it is
                // set, or else to the system's non-saleable stock location. All other lines use
                // the header location.
                if (BrironexConvert.ToInt64(drInvDtl["ReturnTypeID"]) == objReturnTypes.ExpiryID || BrironexConvert.ToInt64(drInvDtl["ReturnTypeID"]) == objReturnTypes.DamagedID)
                {
                    drInvDtl["FKLocationID"] = BrironexConvert.ToInt64(drInvoice["FKNonSaleableID"]) > 0 ? BrironexConvert.ToInt64(drInvoice["FKNonSaleableID"]) : objSystemDef.NonSalableStockLoc;
                }
                else
                {
                    drInvDtl["FKLocationID"] = drInvoice["FKLocationID"];
                }
                // Product details are filled in before linking, because the fallback below reads
                // the batch, colour and expiry flags from the new row.
                blGetSetProductDetails(drInvDtl, false, false, false, true, true, true);

                // The exact link matches the exported invoice SrNo, the invoice number against the
                // Sr column, and the product among the lines in dsgen.
                DataRow[] drInv = dsgen.Tables[0].Select("SrNo=" + GeneralClass.BrironexConvert.ToInt64(dr["InvSrNo"]) + "And Sr ='" + dr["RefInvoiceNo"]?.ToString() + "' And  FKProdID=" + GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]));
                if (drInv.Length != 0)
                {
                    drInvDtl["FKInvoiceID"] = drInv[0]["ID"];
                    drInvDtl["FKInvoiceSrID"] = drInv[0]["FKSeriesID"];
                    drInvDtl["InvoiceSrNo"] = drInv[0]["SrNo"];
                    drInvDtl["FKLotID"] = drInv[0]["FKLotID"];
                }
                else
                {
                    // The fallback search runs only when auto invoice linking is on, the product
                    // is batch-tracked, a batch is given and the party is not the walk-in
                    // customer. It matches product, batch and MRP, adds colour and expiry when the
                    // product tracks them, and takes the newest invoice first. If that finds
                    // nothing, product and batch alone are tried.
                    if (objSystemDef.AutoInvInRtn && BrironexConvert.ToBoolean(drInvDtl["IsBatchApplied"]) && BrironexConvert.ToString(dr["Batch"]) != "" && dsInvoice.Transaction[0].FKPartyID != objSystemDef.WalkInCustomer)
                    {
                        string strFilter = "FKProdID=" + GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]) + " And Batch='" + dr["Batch"]?.ToString() + "' And MRP=" + dr["MRP"]?.ToString();

                        if (BrironexConvert.ToBoolean(drInvDtl["IsColorApplied"]) && BrironexConvert.ToString(dr["Color"]) != "")
                        {
                            strFilter = strFilter + " And Color='" + dr["Color"]?.ToString() + "'";
                        }

                        if (BrironexConvert.ToBoolean(drInvDtl["IsExpiryApplied"]) && BrironexConvert.ToString(dr["ExpiryDate"]) != "")
                        {
                            strFilter = strFilter + " And ExpiryDate='" + dr["ExpiryDate"]?.ToString() + "'";
                        }

                        drInv = dsgen.Tables[0].Select(strFilter, "InvoiceDate Desc");

                        if (drInv.Length == 0)
                        {
                            drInv = dsgen.Tables[0].Select("FKProdID=" + BrironexConvert.ToInt64(dr["FKProdID"]) + " And Batch='" + dr["Batch"] + "'", "InvoiceDate Desc");
                        }
                    }
                    
                    if (drInv.Length != 0)
                    {
                        drInvDtl["FKInvoiceID"] = drInv[0]["ID"];
                        drInvDtl["FKInvoiceSrID"] = drInv[0]["FKSeriesID"];
                        drInvDtl["InvoiceSrNo"] = drInv[0]["SrNo"];
                        drInvDtl["FKLotID"] = drInv[0]["FKLotID"];

                    }
                    else
                    {
                        // Zeros leave the line without a linked invoice or lot.
                        drInvDtl["FKInvoiceID"] = 0;
                        drInvDtl["FKInvoiceSrID"] = 0;
                        drInvDtl["InvoiceSrNo"] = 0;
                        drInvDtl["FKLotID"] = 0;
                    }
                }

                if (TranAlias != "SRTN")
                {
                    // For every alias except SRTN, the line is linked to a return in dsReturn by
                    // SrNo, a non-empty GRNO equal to RefReturnNo, and product. The return's lot
                    // is used only when no invoice was linked, so an invoice lot takes precedence.
                    DataRow[] dr1 = dsReturn.Tables[0].Select("SrNo=" + GeneralClass.BrironexConvert.ToInt64(dr["SrNo"]) + "And IsNull(GRNO,'') <> '' And GRNO ='" + dr["RefReturnNo"]?.ToString() + "' And  FKProdID=" + GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]));
                    if (dr1.Length != 0)
                    {
                        drInvDtl["FKChallanID"] = dr1[0]["ID"];
                        drInvDtl["FKChallanSrID"] = dr1[0]["FKSeriesID"];
                        drInvDtl["ChallanSrNo"] = dr1[0]["SrNo"];
                        if (BrironexConvert.ToInt64(drInvDtl["FKInvoiceID"]) == 0)
                        {
                            drInvDtl["FKLotID"] = dr1[0]["FKLotID"];
                        }

                        //To Import Return Date In SalesNote
                        if (drInvDtl.Table.Columns.Contains("ChallanDate"))
                        {
                            drInvDtl["ChallanDate"] = dr1[0]["EntryDate"];
                        }
                    }
                    else
                    {
                        drInvDtl["FKChallanID"] = 0;
                        drInvDtl["FKChallanSrID"] = 0;
                        drInvDtl["ChallanSrNo"] = 0;
                        if (BrironexConvert.ToInt64(drInvDtl["FKInvoiceID"]) == 0)
                        {
                            drInvDtl["FKLotID"] = 0;
                        }
                    }
                }

                // Batch, colour and MRP are copied after linking and override whatever the product
                // and link steps left in them.
                drInvDtl["Batch"] = dr["Batch"];
                drInvDtl["Color"] = dr["Color"];
                drInvDtl["MRP"] = dr["MRP"];
                if (BrironexConvert.ToString(dr["MRPUnit"]).Length > 0)
                {
                    //To Import MRP Unit
                    drInvDtl["MRPUnit"] = dr["MRPUnit"];
                }

                // Only lines with no linked lot go through blDetailColumnChanged for MRP, and any
                // message it returns is appended to ErrorMessage. The cast needs FKLotID to be a
                // non-null Int64.
                if ((long)drInvDtl["FKLotID"] == 0)
                {
                    ErrorMessage += blDetailColumnChanged(drInvDtl, "MRP", BrironexConvert.ToDecimal(drInvDtl["MRP"]), false, false, true);
                }

                drInvDtl["ExpiryDate"] = dr["ExpiryDate"];
                // An exported tax calculation method wins. Otherwise SetTaxCalcMethod derives one
                // from the line's return type.
                if (!string.IsNullOrWhiteSpace(dr["TaxCalcMethod"].ToString()))
                {
                    drInvDtl["TaxCalcMethod"] = dr["TaxCalcMethod"];
                }
                else
                {
                    SetTaxCalcMethod(drInvDtl, BrironexConvert.ToInt64(drInvDtl["ReturnTypeID"]));
                }

                // For exports that name a branch, the manufacturing group is looked up by name,
                // alias and mapped station and stored back on the export row. It reaches the line
                // only when it is positive, and barcode and lot alias are always copied.
                if (GeneralClass.BrironexConvert.ToInt64(drExpTrn["FKBranchID"]) > 0)
                {
                    if (BrironexConvert.ToString(dr["MfgGroupName"]) != "")
                    {
                        long station = 0;
                        if (dr.Table.Columns.Contains("FKMfgStationID"))
                        {
                            station = SetID(dsImportIDs, "Station", GeneralClass.BrironexConvert.ToInt64(dr["FKMfgStationID"]), "", XML, "");
                        }

                        dr["FKMfgGroupID"] = objblGeneral.blGetMfgIDByName(BrironexConvert.ToString(dr["MfgGroupName"]), BrironexConvert.ToString(dr["MfgGroupAlias"]), station, 0);

                    }
                    else
                    {
                        dr["FKMfgGroupID"] = 0;
                    }

                    if (GeneralClass.BrironexConvert.ToInt64(dr["FKMfgGroupID"]) > 0)
                    {
                        drInvDtl["FKMfgGroupID"] = dr["FKMfgGroupID"];
                    }

                    //Import barcode and lot alias
                    drInvDtl["Barcode"] = dr["Barcode"];
                    if (dr.Table.Columns.Contains("LotAlias"))
                    {
                        drInvDtl["LotAlias"] = dr["LotAlias"];
                    }
                }
                else if (GeneralClass.BrironexConvert.ToInt64(drInvDtl["FKChallanID"]) == 0 & ImportBarcode)
                {
                    // Reached only for exports with no branch: barcode and lot alias are copied
                    // only when no return was linked and ImportBarcode is set.
                    drInvDtl["Barcode"] = dr["Barcode"];

                    if (dr.Table.Columns.Contains("LotAlias"))
                    {
                        drInvDtl["LotAlias"] = dr["LotAlias"];
                    }
                }

                // The master lot ID is carried over only when IDs are not being resolved by alias.
                if (!ImportIDByAlias)
                {
                    if (dr.Table.Columns.Contains("MasterLotID"))
                    {
                        drInvDtl["MasterLotID"] = dr["MasterLotID"];
                    }
                }

                drInvDtl["MfgDate"] = dr["MfgDate"];


                // The exported rate is set before SetExcise, and may be raised by the tax step
                // below.
                drInvDtl["Rate"] = dr["Rate"];
                SetExcise(dr, drInvDtl, XML, CSVDocA1, CSVA1GST, CSVDocS1, ExciseType);

                if (XML)
                {
                    // Sale tax is matched by exported code against gbldsTax, which
                    // blGetAllTaxForList loads. The line's FKTaxID is set from it only when the
                    // header has no tax of its own.
                    if (ImportSaleTax && dr.Table.Columns.Contains("STaxCode") && BrironexConvert.ToString(dr["STaxCode"]) != "")
                    {
                        blGetAllTaxForList();
                        DataRow[] dRow = SystemClass.General.gbldsTax.Tables[0].Select("Code='" + dr["STaxCode"]?.ToString() + "'");
                        if (dRow.Length != 0)
                        {
                            drInvDtl["FKSaleTaxID"] = dRow[0]["PKTaxID"];
                            if (BrironexConvert.ToInt64(drInvoice["FKTaxID"]) == 0)
                            {
                                // The same tax is used when either state ID is 0 or both are
                                // equal. When both are set and differ, the without-C-form or
                                // with-C-form variant is chosen by whether License2 is empty, and
                                // only if that variant ID is positive.
                                if (!(dsInvoice.Transaction[0].FKStateID != 0 && dsInvoice.Transaction[0].FKStateIDLoc != 0 && dsInvoice.Transaction[0].FKStateID != dsInvoice.Transaction[0].FKStateIDLoc))
                                {
                                    drInvDtl["FKTaxID"] = dRow[0]["PKTaxID"];
                                }
                                else
                                {
                                    if (dsInvoice.Transaction[0].License2 == "")
                                    {
                                        if (GeneralClass.BrironexConvert.ToInt64(dRow[0]["FKTaxIDWithoutCForm"]) > 0)
                                        {
                                            drInvDtl["FKTaxID"] = GeneralClass.BrironexConvert.ToInt64(dRow[0]["FKTaxIDWithoutCForm"]);
                                        }
                                    }
                                    else
                                    {
                                        if (GeneralClass.BrironexConvert.ToInt64(dRow[0]["FKTaxIDWithCForm"]) > 0)
                                        {
                                            drInvDtl["FKTaxID"] = GeneralClass.BrironexConvert.ToInt64(dRow[0]["FKTaxIDWithCForm"]);
                                        }
                                    }
                                }
                            }

                            // The purchase tax must have Status 'C', AppliedOn 'P',
                            // WithinInterState 'S', and the same tax type, rate and ForVAT value
                            // as the matched sale tax.
                            DataRow[] drPTax = SystemClass.General.gbldsTax.Tables[0].Select("Status='C' And AppliedOn='P' And TaxType='" + dRow[0]["TaxType"]?.ToString() + "' And TaxRate=" + dRow[0]["TaxRate"]?.ToString() + " And ForVAT=" + dRow[0]["ForVAT"]?.ToString() + " And WithinInterState='S'");
                            if (drPTax.Length != 0)
                            {
                                drInvDtl["FKPurchaseTaxID"] = drPTax[0]["PKTaxID"];
                            }
                        }
                    }

                    // The stock date is imported only from XML, when requested, and when the
                    // export carries a non-empty value.
                    if (ImportStockDate && dr.Table.Columns.Contains("StockDate") && BrironexConvert.ToString(dr["StockDate"]) != "")
                    {
                        drInvDtl["StockDate"] = dr["StockDate"];
                    }
                }

                string BillingRate = BrironexConvert.ToString(drInvoice["BillingRate"]);
                // Tax is added only when exported rates exclude tax and the header's billing rate
                // is tax-inclusive: S, D or T with the matching system flag, or M always. Example:
                // exported rate 100 and computed tax 18 give a line rate of 118.
                if (Rateinclusive == false)
                {
                    if ((objSystemDef.RateInclusiveTax && BillingRate == "S") || (objSystemDef.DRateInclusiveTax && BillingRate == "D") || (objSystemDef.TRateInclusiveTax && BillingRate == "T") || BillingRate == "M")
                    {
                        decimal dBasicValue = 0M;
                        decimal dTaxAmt = 0M;
                        decimal dChargeAmt = 0M;
                        decimal dTaxRate = 0M;
                        decimal dTaxableAmt = 0M;
                        decimal dTradeDiscAmt = 0M;
                        decimal dSchemeDiscAmt = 0M;
                        decimal dDisplayDiscAmt = 0M;
                        decimal dNonTaxableAmt = 0M;
                        decimal dOtherDiscAmt = 0M;
                        decimal dOtherDiscAmt1 = 0M;
                        decimal dSplDiscAmt = 0M;
                        decimal dQPSAmt = 0M;
                        decimal dVolOtherAmt = 0M;
                        decimal dVolDiscAmt = 0M;
                        decimal dDiscountAmt1 = 0M;
                        decimal dSchOtherAmt = 0M;
                        decimal dDBDiscAmt = 0M;
                        decimal dSettleDiscount = 0M;
                        bool IsRateLieTax = false;
                        bool IsIncentive = false;
                        string WithOutTaxDescription = "";
                        decimal dLotDiscAmt = 0;

                        dsTaxMaster dsTax = new dsTaxMaster();
                        // The line's tax master is loaded into objblTaxMas.dsTax. Its TaxRate
                        // seeds dTaxRate, which is passed by ref into the calculation.
                        objblTaxMas.blGetUniqueData(BrironexConvert.ToInt64(drInvDtl["FKTaxID"]), General.FormMode.ReadOnly);
                        dsTax = objblTaxMas.dsTax;

                        if (dsTax.Tables[0].Rows.Count > 0)
                            dTaxRate = BrironexConvert.ToDecimal(dsTax.Tables[0].Rows[0]["TaxRate"]);

                        // Only the returned tax amount is used. The ref outputs are read into
                        // locals and are not used afterwards.
                        decimal TaxAmount = blCalculateTaxAmt(BrironexConvert.ToInt64(drInvDtl["FKTaxID"]), BrironexConvert.ToInt64(dr["FKProdID"]), BrironexConvert.ToBoolean(dr["AddLT"]), BrironexConvert.ToDecimal(dr["MRP"]), BrironexConvert.ToChar(drInvDtl["MRPUnit"]), BrironexConvert.ToDecimal(dr["Rate"]), BrironexConvert.ToChar(dr["RateUnit"]), 1, BrironexConvert.ToChar(dr["RateUnit"]), 0, BrironexConvert.ToChar(dr["RateUnit"]), BrironexConvert.ToDecimal(dr["ProdConv1"]), BrironexConvert.ToDecimal(dr["Rate"]), BrironexConvert.ToDecimal(dr["Rate"]), ref dBasicValue, ref dTaxAmt, ref dChargeAmt, ref dTaxRate, ref dTaxableAmt, ref dTradeDiscAmt, ref dSchemeDiscAmt, ref IsRateLieTax, ref IsIncentive, ref WithOutTaxDescription, 'S', ref dDisplayDiscAmt, ref dNonTaxableAmt, ref dOtherDiscAmt, ref dSplDiscAmt, ref dOtherDiscAmt1, ref dQPSAmt, ref dVolDiscAmt, ref dVolOtherAmt, ref dDiscountAmt1, ref dSchOtherAmt, ref dDBDiscAmt, ref dSettleDiscount, ref dLotDiscAmt);
                        drInvDtl["Rate"] = BrironexConvert.ToDecimal(dr["Rate"]) + TaxAmount;
                    }
                }
                drInvDtl["RateUnit"] = dr["RateUnit"];
                drInvDtl["ChargedRate"] = dr["ChargedRate"];
                drInvDtl["Qty"] = dr["Qty"];
                
                // Negative exported quantities are stored as positive, so -5 becomes 5.
                if(BrironexConvert.ToDecimal(drInvDtl["Qty"]) < 0)
                {
                    drInvDtl["Qty"] = BrironexConvert.ToDecimal(drInvDtl["Qty"]) * -1;
                }

                drInvDtl["QtyUnit"] = dr["QtyUnit"];
                drInvDtl["FreeQty"] = dr["FreeQty"];
                drInvDtl["FreeQtyUnit"] = dr["FreeQtyUnit"];

                if (drInvDtl.Table.Columns.Contains("Charged"))
                {
                    drInvDtl["Charged"] = BrironexConvert.ToDecimal(dr["Charged"]);
                }

                if (drInvDtl.Table.Columns.Contains("Free"))
                {
                    drInvDtl["Free"] = BrironexConvert.ToDecimal(dr["Free"]);
                }

                // The scheme text is built only when both charged and free are positive, as the
                // charged value, "+", then the free value.
                if (BrironexConvert.ToDecimal(drInvDtl["Charged"]) > 0 && BrironexConvert.ToDecimal(drInvDtl["Free"]) > 0)
                {
                    drInvDtl["Scheme"] = drInvDtl["Charged"]?.ToString() + "+" + drInvDtl["Free"]?.ToString();
                }
                drInvDtl["TradeDisc"] = dr["TradeDisc"];
                drInvDtl["SchemeDisc"] = dr["SchemeDisc"];

                drInvDtl["SchemeDiscType"] = BrironexConvert.ToString(dr["SchemeDiscType"]);
                drInvDtl["LotDisc"] = BrironexConvert.ToDecimal(dr["LotDisc"]);
                drInvDtl["CauseOfVirtual"] = dr["CauseOfVirtual"];
                drInvDtl["Remarks"] = dr["Remarks"];
                
                drInvDtl["ModeForm"] = 0;

                drInvDtl["BatchToPrint"] = dr["BatchToPrint"];
                drInvDtl["ColorToPrint"] = dr["ColorToPrint"];
                drInvDtl["MRPToPrint"] = dr["MRPToPrint"];
                
                // The line is added only after every field is set. ImportUniqueID then brings in
                // the unique-ID rows for this line.
                dsInvoice.Tables["Detail"].Rows.Add(drInvDtl);

                ImportUniqueID(dsInvoice, dsExport, dsImportIDs, drInvDtl, drExpTrn, dr, XML, IsSameTransaction);
            }

            // Remarks is assigned after the loop so it includes every skipped product.
            drInvoice["Remarks"] = Remarks;

            // A positive lBHSrNo counts as content in the check below even when no detail rows
            // were built.
            long lBHSrNo = SetBillingHeadDetail(dsExport, dsInvoice, dsImportIDs, GeneralClass.BrironexConvert.ToInt64(drExpTrn["ID"]), GeneralClass.BrironexConvert.ToInt64(drExpTrn["SeriesID"]), FKSeriesID, XML, ref Remarks);

            // The duplicate unique-ID check runs first. A note with only price-difference rows or
            // billing heads still passes the content test. On success, expressions are
            // recalculated with 'S' and grid totals set. On failure, the header row stays in
            // dsInvoice.
            if (ChkDuplicateUniqueID(dsInvoice, ref ErrorMessage) && (dsInvoice.Tables[1].Rows.Count > 0 || (dsInvoice.Tables.Contains("Price Difference") && dsInvoice.Tables["Price Difference"].Rows.Count > 0) || lBHSrNo > 0))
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
        #endregion
    }
}
