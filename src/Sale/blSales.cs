using System;
using System.Data;

using SystemClass;
using GeneralClass;
using BrironexDataControls.DataSets;
using DataSets = BrironexDataControls.DataSets;

using System.Collections.Generic;
using System.Linq;

namespace BL.Sale
{
    /// <summary>
    /// Sales specialisation of BL.Main.blTran. Most members read and write the inherited dsInvoice,
    /// dsMessages, dsProduct and dsLots rather than locals, so one instance carries one document at
    /// a time and a conversion run leaves each saved invoice's state behind until the next reset.
    /// </summary>
    class blSales : BL.Main.blTran
    {
        #region Business Layer
        #region Constructors

        /// <summary>
        /// Builds the object with the base defaults only; no connection string or system definition
        /// is supplied here, so every method that calls a stored procedure needs the other
        /// constructor.
        /// </summary>
        public blSales()
            : base()
        {
        }
        /// <summary>
        /// Hands the connection string, system settings and return-type IDs to the base; they come
        /// back as ConnectionString, objSystemDef and objReturnTypes, which nearly every method
        /// below reads.
        /// </summary>
        public blSales(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #endregion
        #region Methods
        /// <summary>
        /// Names the stored procedures and switches that the base transaction class works with for
        /// sales invoices, replacing whatever the base set for them.
        /// </summary>
        public override void blSetBaseProperties()
        {
            // The base runs first so that every assignment below overrides its defaults and not
            // the other way round.
            base.blSetBaseProperties();
            GetDataSP = "uspSalesInvGet";
            SaveDataSP = "uspSalesInvAddUpd";
            DeleteDataSP = "uspSalesInvDelete";
            CancelDataSP = "uspSalesInvConvertToDraft";
            GetPartyDetailSP = "uspGetCustomerInfo";
            GetOrderListSP = "uspSalesInvGetOrd";
            GetChallanListSP = "uspSalesInvGetChallan";
            CheckRefrencesSP = "uspSalesInvIsExist";
            GetReturnListSP = "uspSalesInvGetReturn";
            GetPriceListSP = "uspPriceListIDGet";
            GetAdvanceListSP = "uspSalesInvGetReceipt";
            GetInvoiceListSP = "uspSalesCrNoteGetInv";
            GetDueQtySP = "uspGetDueQtyforDistChln";
            GetDataForListSP = "uspSalesInvGetList";
            GetIDListSP = "uspSalesInvGetIDList";

            // Return and party lookups have their own procedures: due quantity for returns, return
            // quantity against an invoice, and party lookup by name and alias.
            GetReturnDueQtySP = "uspGetDueQtyforSalesRtn";
            GetReturnQtySP = "uspCheckRtnQtyAccInv";
            GetPartyIDSP = "uspGetCustByNameNAlias";

            // Table name and key column for the transaction rows; UniqueColumn is the column that
            // identifies one record.
            TranTableName = "tblSalesInv_Trn";
            UniqueColumn = "PKID";
            // Footer totals are checked and references are not. blSetValidateRef can switch the
            // reference check on later, but calling this method again sets it back to false.
            ValidateFooter = true;
            ValidateRefrences = false;
            IsMandatoryRefNo = false;
            ValidateMargin = false;
            ValidateBatchColor = true;
            ValidateRates = true;
            // Price lists are applied only when the system settings turn them on, so the same
            // class serves companies with and without price lists.
            ApplyPriceList = this.objSystemDef.UsePriceList;
            CheckEntryDate = true;
            CallSPWBT = true;
        }
        
        /// <summary>
        /// Fills in display captions and default values on the Return and Detail tables of
        /// dsInvoice after the base has set its own. Column defaults only affect rows created after
        /// this runs.
        /// </summary>
        public override void blPostSetProperties()
        {
            // The base goes first, so captions set below replace any the base gave the same
            // columns.
            base.blPostSetProperties();
            //InvoiceHeader
            dsInvoice.Return.InvoiceNoColumn.Caption = "Invoice No";
            dsInvoice.Return.InvoiceDateColumn.Caption = "Invoice Date";
            dsInvoice.Return.HdrInvoiceNoColumn.Caption = "Header Invoice No.";
            //InvoiceDetail
            dsInvoice.Detail.OrderNoColumn.Caption = "Order No/L";
            dsInvoice.Detail.OrderSrNoColumn.Caption = "Order SrNo/L";
            // The Location captions are set only when the company does not use several locations.
            if (!objSystemDef.MultiLocation)
            {
                dsInvoice.Detail.LocationColumn.Caption = "Location";
                dsInvoice.Return.LocationColumn.Caption = "Location";
            }
            // New Return rows get SrNo 1000000 and the saleable return type by default. Both are
            // column defaults, so rows already in the table keep their values.
            dsInvoice.Return.SrNoColumn.DefaultValue = 1000000;
            dsInvoice.Return.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.SaleableID;
            dsInvoice.Detail.CustomerMarginColumn.Caption = "Net Rate Margin/L";
            dsInvoice.Detail.VendorMarginColumn.Caption = "Wholesaller Margin/L";
            dsInvoice.Detail.MRPMarginColumn.Caption = "Retailer Margin/L";
            dsInvoice.Detail.NetRateMarginColumn.Caption = "Billing Rate Margin/L";

            //SalesReturn 
            if (TranAlias == "SGRN")
            {
                ValidateFooter = false;
                dsInvoice.Return.ReturnNoColumn.Caption = "Return No";
                dsInvoice.Return.DeductionColumn.Caption = "Deduction";
                dsInvoice.Detail.DeductionColumn.Caption = "Deduction";
                dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.ReplID;
                dsInvoice.Detail.TaxCalcMethodColumn.DefaultValue = 'N';
                dsInvoice.Return.TaxCalcMethodColumn.DefaultValue = 'N';
                dsInvoice.Detail.TaxCalcMethodColumn.Caption = "Tax Calc. Method";
                dsInvoice.Return.TaxCalcMethodColumn.Caption = "Tax Calc. Method";
                SetLotsForReturn = false;
            }
            else
            {
                dsInvoice.Return.ChallanNoColumn.Caption = "Return No/L";
                dsInvoice.Return.ChallanSrNoColumn.Caption = "Return SrNo/L";
                dsInvoice.Return.TaxCalcMethodColumn.Caption = "Tax Calc. Method";
                dsInvoice.Return.DeductionColumn.Caption = "Deduction";

                dsInvoice.Return.MfgGroupNameColumn.Caption = "Mfg.Group Name";
                dsInvoice.Return.LotAliasColumn.Caption = "LotAlias";
                // In the non-SGRN case, detail rows default to the saleable return type, the same
                // default the Return table got above.
                dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.SaleableID;
                SetLotsForReturn = true;
            }
        }

        /// <summary>
        /// Runs three checks in order and stops at the first that fails: the date limit when the
        /// registration value is empty, null or the listed value; then for SINV a refer-by that was
        /// typed but has no ID; then the base validation. dsMessages is recreated at the start, so
        /// messages from an earlier call never leak into this one.
        /// </summary>
        public override DataSets.dsMessage blValidData(bool AllowNearExpiredProd)
        {
            dsMessages = new DataSets.dsMessage();
            bool isValid = true;
            // The date check only runs while RegPassword is empty, null or equal to the listed
            // value. Any other registration value skips straight to the refer-by step.
            if (objSystemDef.RegPassword == "" || objSystemDef.RegPassword == "99999999" || objSystemDef.RegPassword == null)
            {
                // blValidateSalesInvDate returns true when the procedure reports a positive count,
                // and here true means the entry date is outside the allowed range, so an error is
                // recorded and later checks are skipped.
                if (blValidateSalesInvDate(this.dsInvoice.Transaction[0].EntryDate))
                {
                    DataSets.drMessage drMsg = dsMessages.Messages.GetNewRow();
                    drMsg.MessageCenter = "Demo Company";
                    drMsg.Message = "Difference Between Invoice Date And Minimum Invoice Date Is Greater Than 45 days";
                    dsMessages.Messages.AddRow(drMsg);
                    isValid = false;
                }
            }
            if (isValid)
            {
                if (TranAlias == "SINV")
                {
                    // Only a refer-by name that has text and a zero ID counts as missing. A blank
                    // name with a zero ID passes untouched.
                    if (dsInvoice.Transaction[0].ReferBy2 != "" && dsInvoice.Transaction[0].FKReferByID2 == 0)
                    {
                        // With AutoAddReferBy on, the typed name is saved as a new refer-by record
                        // for customers ('C') under the current user, and whatever ID that save
                        // returns is written to FKReferByID2. Otherwise validation fails with a
                        // Refer By message.
                        if (objSystemDef.AutoAddReferBy)
                        {
                            string Message = "";
                            BL.CommonUI.blReferBy objblReferBy = new CommonUI.blReferBy(ConnectionString, objSystemDef, objReturnTypes);
                            DataSets.drReferTrn drReferTrn = objblReferBy.dsRefferBy.Transaction.GetNewRow();
                            drReferTrn.ReferBy = dsInvoice.Transaction[0].ReferBy2;
                            drReferTrn.ReferByFor = 'C';
                            drReferTrn.FKUserID = objSystemDef.UserID;
                            objblReferBy.dsRefferBy.Transaction.AddRow(drReferTrn);
                            long ID = objblReferBy.blSaveData(ref Message);
                            dsInvoice.Transaction[0].FKReferByID2 = ID;
                        }
                        else
                        {
                            DataSets.drMessage drMessage = dsMessages.Messages.GetNewRow();
                            drMessage.MessageCenter = "Refer By";
                            drMessage.Message = "Please Select Refer By";
                            dsMessages.Messages.AddRow(drMessage);
                            isValid = false;
                        }
                    }
                }
            }

            if (isValid)
            {
                // Base validation runs only when both checks above passed, and its result replaces
                // dsMessages. At that point no messages have been added yet, so nothing is lost.
                dsMessages = base.blValidData(AllowNearExpiredProd);
            }
            return dsMessages;
        }
        /// <summary>
        /// Asks uspValidateDate whether TrnDate falls outside the window allowed by the LockDays
        /// setting. Any positive value returned counts as true; zero counts as false.
        /// </summary>
        public bool blValidateSalesInvDate(DateTime TrnDate)
        {
            string[] strVarToHold = { "TrnDate", "LockDays" };
            object[] objValues = { TrnDate, objSystemDef.LockDays };
            // The result starts at 0 and is passed in as the value ExecuteSPReturnId starts from,
            // so it must be set before the call.
            object result = new object();
            result = 0;
            result = GlobalConnection.ExecuteSPReturnId("uspValidateDate", strVarToHold, objValues, result, ConnectionString);
            return BrironexConvert.ToInt64(result) > 0;
        }
        /// <summary>
        /// Wraps the base save with sales rules. First a zero-rate guard, then an optional
        /// automatic order step before the base save. After a successful save, invoice lines either
        /// feed a pending sales order or finalise a sales order prepared earlier in
        /// objblSalesOrder. The return value is the base save result, even if the sales-order step
        /// fails.
        /// </summary>
        public override long blSaveData(bool GenerateNewLotNo, bool ShowMsg, ref string ErrorMessage)
        {
            bool blnStatus = true;
            // For SINV and SPSL, unless the header allows zero rates, any line still in use
            // (ModeForm not 2) with Qty above 0 and Rate at or below 0 blocks the save with the
            // ZeroRate message and a 0 result. For example, Rate 0 with Qty 5 blocks the save,
            // while a line with Qty 0 passes.
            if ((TranAlias == "SINV" || TranAlias == "SPSL") && !dsInvoice.Transaction[0].AllowZeroRate)
            {
                DataSets.drDetail[] drZeroRate = dsInvoice.Detail.GetSelectedRows("Rate <= 0  And Qty > 0 And ModeForm<>2");
                if (drZeroRate.Length > 0)
                {
                    ErrorMessage = GlobalError.GetMessage("ZeroRate");
                    return 0;
                }
            }
            if (blnStatus)
            {
                // When orders are cleared automatically, SetAutoOrder runs before the base save so
                // the order links it sets are saved with the invoice. Walk-in customers and other
                // aliases skip it.
                if (objSystemDef.AutoClearOrdInSales && (TranAlias == "SINV" || TranAlias == "SPSL") && dsInvoice.Transaction[0].FKPartyID != objSystemDef.WalkInCustomer)
                {
                    SetAutoOrder();
                }
                long result = 0;
                result = base.blSaveData(GenerateNewLotNo, ShowMsg, ref ErrorMessage);
                // The follow-up order work runs only after the base save returns a positive ID, so
                // a failed invoice save leaves sales orders untouched.
                if (result > 0)
                {
                    if (objSystemDef.AutoFeedInPendingSalesOrder == "Y")
                    {//Feed Only Pending
                        // Only lines not marked IsAlreadyPurchased and carrying an OrderBookQty
                        // above 0 are fed into a new sales order.
                        DataSets.drDetail[] arydrDetail = dsInvoice.Detail.GetSelectedRows("ISNULL(IsAlreadyPurchased,0) <> 1 And OrderBookQty > 0");
                        if (arydrDetail.Length > 0)
                        {
                            objblSalesOrder = new blSalesOrder(ConnectionString, objSystemDef, objReturnTypes);
                            objblSalesOrder.blSetSalesOrderByInvoice(dsInvoice, false);
                            // The order's RefNo is the invoice series, a space and the entry
                            // number; for example, series SI and entry 125 give "SI 125".
                            objblSalesOrder.dsInvoice.Transaction[0].RefNo = dsInvoice.Transaction[0].Series + " " + BrironexConvert.ToString(dsInvoice.Transaction[0].EntryNo);
                            // If the new order has no validation messages it is saved and its
                            // dataset cleared. Otherwise the messages are joined with commas and
                            // appended to ErrorMessage, and the invoice stays saved.
                            if (objblSalesOrder.blValidData().Tables[0].Rows.Count == 0)
                            {
                                objblSalesOrder.blSaveData(GenerateNewLotNo, ref ErrorMessage);
                                objblSalesOrder.dsInvoice.Clear();
                            }
                            else
                            {
                                string msgs = "";
                                // Messages are joined in row order with a comma between them and
                                // none at the start; for example, two messages A and B give "A,B".
                                foreach (DataRow r in objblSalesOrder.dsMessages.Messages.Rows)
                                {
                                    if (msgs == "")
                                    {
                                        msgs = r["Message"].ToString();
                                    }
                                    else
                                    {
                                        msgs = msgs + "," + r["Message"];
                                    }
                                }
                                ErrorMessage = ErrorMessage + "Data Not Valid For Sales Order,Save can not possible :" + msgs + "\r\n";
                            }
                        }
                    }
                    else
                    {
                        // Without auto-feed, a sales order already built in objblSalesOrder with
                        // detail rows is completed here, taking the same RefNo format as above.
                        if (objblSalesOrder != null && objblSalesOrder.dsInvoice.Detail.Rows.Count > 0)
                        {
                            objblSalesOrder.dsInvoice.Transaction[0].RefNo = dsInvoice.Transaction[0].Series + " " + BrironexConvert.ToString(dsInvoice.Transaction[0].EntryNo);
                            // Lines with Select=0 are set aside (ModeForm 2). Expressions, taxes
                            // and totals of the order dataset are then recomputed, in that order,
                            // so the saved order reflects only the selected lines.
                            if (objblSalesOrder.dsInvoice.Detail.GetSelectedRows("Select=0").Length > 0)
                            {
                                foreach (DataSets.drDetail dr in objblSalesOrder.dsInvoice.Detail.GetSelectedRows("Select=0"))
                                {
                                    dr.ModeForm = 2;
                                }
                                blCalculateExpression(objblSalesOrder.dsInvoice, 'S');
                                blGetTaxDetail(objblSalesOrder.dsInvoice, false);
                                blSetTotalForGrid(objblSalesOrder.dsInvoice);
                            }
                            objblSalesOrder.blSaveData(GenerateNewLotNo, ref ErrorMessage);
                            // Clearing the order dataset after the save means a later invoice save
                            // does not finalise the same order again.
                            objblSalesOrder.dsInvoice.Clear();
                        }
                    }
                }
                return result;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds dtList from the transaction and detail tables plus each optional table. Positions
        /// stay fixed: an empty optional table is given as null in its slot rather than being
        /// dropped. ImageDtl is included only when the dataset contains a table by that name.
        /// </summary>
        public override void SetTableList()
        {
            base.SetTableList();
            // The billing-head slot is decided by dsInvoice.BillingHeadDtl's row count but filled
            // with dtBillingHeadDtl.
            dtList = new DataTable[]{dtTransaction, dtDetail
                                     , dsInvoice.PaymentDtl.Count > 0 ? dsInvoice.PaymentDtl : null 
                                     , dtReturn.Count > 0 ? dtReturn : null 
                                     , dsInvoice.AdjustmentsHdr.Count > 0 ? dsInvoice.AdjustmentsHdr : null 
                                     , dsInvoice.BillingHeadDtl.Count > 0 ? dtBillingHeadDtl : null 
                                     , dsInvoice.AdvanceAdj.Count > 0 ? dsInvoice.AdvanceAdj : null
                                     , dsInvoice.VoucherTrn.Count > 0 ? dsInvoice.VoucherTrn : null 
                                     , dsInvoice.VoucherDtl.Count > 0 ? dsInvoice.VoucherDtl : null 
                                     , dsInvoice.CostCenterDtl.Count > 0 ? dsInvoice.CostCenterDtl : null
                                     , dsInvoice.ProdUniqueMas.Count > 0 ? dsInvoice.ProdUniqueMas : null
                                     , dsInvoice.ProdUniqueMasReturn.Count > 0 ? dsInvoice.ProdUniqueMasReturn : null
                                     , dsInvoice.ITC.Count > 0 ? dsInvoice.ITC : null
                                     , dsInvoice.Tables.Contains("ImageDtl") ? dsInvoice.Tables["ImageDtl"] : null
                                     , dsInvoice.EWayDetail.Count > 0 ? dsInvoice.EWayDetail : null
                                     , dsInvoice.InvProdAttrLnk.Count > 0 ? dsInvoice.InvProdAttrLnk : null
                                    };
        }
        /// <summary>
        /// Builds the input-tax-credit row. For each detail line still in use whose product
        /// category carries one of the listed purchase tax codes at the invoice location, it works
        /// out the taxable value and calls blCalculateTaxAmt for the purchase side ('P'). It then
        /// writes one ITC row with the summed totals.
        /// </summary>
        public void CalculateITC()
        {
            BL.Inventory.blProdCategory objblProdCat = new Inventory.blProdCategory(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsProdCat = new DataSet();
            long pTID;
            // Factor 1 is passed to blGetGrossAmt for every line.
            int Factor = 1;
            decimal GrossAmt
            , taxablevalue = 0
            , tottax
            , PurTaxAbleAmt
            , PurExcise
            , PurVAT
            , PurCST
            , PurService
            , PurTaxTotAmt
            , TempPurTaxAbleAmt
            , TempPurTaxOnDiscAmt
            , TempPurExcise
            , TempPurVAT
            , TempPurCST
            , TempPurService
            , TempPurOtherTax
            , TempPurTaxTotAmt
            , TotalExpPurTaxTotAmt
            , TotalIGSTPurTaxTotAmt
            , TotalIGSTInTransitPurTaxAmt
            , TotalIGSTDeniedPurTaxAmt
            , TotalIGSTPendingPurTaxAmt;

            string PTaxType = "";
            bool TaxBreakupOverflow, calIC;
            TaxBreakupOverflow = calIC = false;

            // Every accumulator is zeroed together because most are passed by ref below, and C#
            // requires ref arguments to be assigned first.
            decimal zeroamt = 0.00M;
            tottax = PurTaxTotAmt = TempPurTaxTotAmt = TempPurTaxAbleAmt =
            TempPurTaxOnDiscAmt = TempPurExcise = TempPurVAT = TempPurCST = TempPurOtherTax = TempPurService =
            PurTaxAbleAmt = PurService =
            TotalExpPurTaxTotAmt = TotalIGSTPurTaxTotAmt =
            TotalIGSTInTransitPurTaxAmt = TotalIGSTDeniedPurTaxAmt = TotalIGSTPendingPurTaxAmt =
            PurExcise = PurVAT = PurCST = zeroamt;

            decimal AddLocalCTAmt2 = zeroamt;
            // Lines with ModeForm 2 are left out, so set-aside lines never add to the credit.
            DataSets.drDetail[] drr = dsInvoice.Detail.GetSelectedRows("ModeForm<>2");
            foreach (DataRow dr in drr)
            {
                dsProdCat = objblProdCat.blGetProdCatgTaxType((long)dr["FKProdCatgID"], dsInvoice.Transaction[0].FKLocationID);
                // A line counts only when its category returns at least one row and the first
                // three characters of its Purchase Tax value are found inside the joined code
                // string.
                if (dsProdCat.Tables[0].Rows.Count > 0
                    && (SystemClass.General._EXPURCH_VAT + SystemClass.General._PURCH_VAT + SystemClass.General._PURCH_IS_VAT).Contains((dsProdCat.Tables[0].Rows[0]["Purchase Tax"].ToString().Substring(0, 3))))
                {
                    pTID = GeneralClass.BrironexConvert.ToInt64(dsProdCat.Tables[0].Rows[0]["PTaxID"]);
                    decimal mrp = (decimal)dr["MRPToPrint"];
                    char mrpUnit = (char)dr["MRPUnit"];
                    GrossAmt = blGetGrossAmt((char)dr["RateUnit"], (char)dr["QtyUnit"]
                        , (decimal)dr["Qty"], (decimal)dr["CostRate"], (decimal)dr["ProdConv1"], Factor);

                    // Taxable value is the gross amount less scheme, trade and lot discounts. When
                    // rates include tax, that net is scaled by 100/(100+TaxRate): for example,
                    // 1180 net at 18% gives about 1000.
                    if (!objSystemDef.RateInclusiveTax)
                        taxablevalue = GrossAmt - (decimal)dr["SchemeDiscAmt"] - (decimal)dr["TradeDiscAmt"] - (decimal)dr["LotDisc"];
                    else
                        taxablevalue = (GrossAmt - (decimal)dr["SchemeDiscAmt"] - (decimal)dr["TradeDiscAmt"] - (decimal)dr["LotDisc"]) * (100 / (100 + GeneralClass.BrironexConvert.ToDecimal(dr["TaxRate"])));

                    // ICAmt is subtracted next, and excise is added back unless ExciseType is 'I'.
                    // For example, 1000 less ICAmt 0 plus excise 50 gives 1050.
                    taxablevalue -= (decimal)dr["ICAmt"];

                    if ((char)dr["ExciseType"] != 'I')
                    {
                        taxablevalue += (decimal)dr["ExciseAmt"];
                    }

                    // The tax for the line is added to tottax, which is also passed by ref into
                    // the same call along with the other running totals.
                    tottax += blCalculateTaxAmt(pTID, (long)dr["FKProdID"], (bool)dr["AddLT"], mrp, mrpUnit
                        , (decimal)dr["Rate"], (char)dr["RateUnit"]
                        , (decimal)dr["Qty"], (char)dr["QtyUnit"]
                        , (decimal)dr["FreeQty"], (char)dr["FreeQtyUnit"], (decimal)dr["ProdConv1"], GrossAmt
                        , taxablevalue, ref PurTaxAbleAmt, ref tottax, ref PurTaxTotAmt, ref PurExcise, ref PurVAT
                        , ref PurCST, ref PurService
                        , ref TaxBreakupOverflow, ref calIC, ref PTaxType, 'P', ref TempPurTaxAbleAmt
                        , ref TempPurTaxOnDiscAmt, ref TempPurExcise, ref TempPurVAT, ref TempPurCST, ref TempPurOtherTax
                        , ref TempPurService, ref TempPurTaxTotAmt, ref TotalExpPurTaxTotAmt, ref TotalIGSTPurTaxTotAmt
                        , ref TotalIGSTInTransitPurTaxAmt, ref TotalIGSTDeniedPurTaxAmt
                        , ref TotalIGSTPendingPurTaxAmt);

                    // AddLocalCTAmt2 adds the PurTaxTotAmt value left by each call; it becomes the
                    // ITC taxable amount.
                    AddLocalCTAmt2 += PurTaxTotAmt;
                }
            }
            // Only a positive total rebuilds the ITC table. A zero total leaves any existing ITC
            // rows as they were.
            if (AddLocalCTAmt2 > 0M)
            {
                dsInvoice.ITC.Clear();
                DataSets.drITC dr1 = dsInvoice.ITC.GetNewRow();
                // The row is added before its fields are set; the typed setters write straight
                // into the row already in the table.
                dsInvoice.ITC.AddRow(dr1);
                dr1.TaxableAmt = AddLocalCTAmt2;
                dr1.InputTaxCrAmt = tottax;
                dr1.FKUserID = objSystemDef.UserID;
            }
        }
        /// <summary>
        /// Converts every line returned for the given sales order IDs. Status is an expression
        /// column fixed at True, so no line can be left out, and blSetCauseOfVirtual fills
        /// CauseOfVirtual before SetOrderDetail builds and saves the invoices. Conversion messages
        /// come back in the result, save errors are appended to ErrorMessage, and saved IDs are
        /// appended to InvoiceIDs.
        /// </summary>
        public DataSets.dsMessage blConvertSalesOrdToInv(string SalesOrdIDs, long FKSeriesID, DateTime InvoiceDate, long CustomerID, bool AllowNearExpiredProd
                    , long NoOfProdInInv, string TranAlias, string CustomerName, string RegNo, string Address, string IndentNo, string Remarks
                    , bool SepInv, bool UseOrderScheme, bool UseOrderRate, bool UseMaxQtyLot, ref string ErrorMessage, bool FreeQty, bool AllowPartConvert, bool UseOrderBatchColor, ref string InvoiceIDs, bool DecimalQty, long FKExemptedSrID, short StmPeriod)
        {
            string[] strVarToHold = { "SalesOrd", "UseOrderScheme", "SepInv" };
            object[] objValues = { SalesOrdIDs, UseOrderScheme, SepInv };
            DataSet dsOrder = GlobalConnection.GetDataSet("uspSalesOrdToInv", strVarToHold, objValues, ConnectionString);
            dsOrder.Tables[0].Columns.Add("Status", typeof(bool));
            // An expression column is computed and read-only, so every row reads true here; the
            // other overload uses a plain column it can set row by row.
            dsOrder.Tables[0].Columns["Status"].Expression = "True";
            dsOrder.Tables[0].Columns.Add("CauseOfVirtual", typeof(bool));
            blSetCauseOfVirtual(dsOrder, dsOrder.Tables[0].TableName);

            dsMessage drMsg = SetOrderDetail(FKSeriesID, InvoiceDate, AllowNearExpiredProd, NoOfProdInInv, CustomerName, RegNo, Address, IndentNo, Remarks, SepInv,
                UseOrderScheme, UseOrderRate, dsOrder, TranAlias, UseMaxQtyLot, ref ErrorMessage, FreeQty, AllowPartConvert, UseOrderBatchColor, ref InvoiceIDs, DecimalQty, FKExemptedSrID, StmPeriod);
            return drMsg;
        }
        /// <summary>
        /// Same as the overload above, but only the lines the user ticked are converted. Lines in
        /// dsProductDetail with Status=1 are matched to order lines by ID, series and serial
        /// number, and only those get Status true; the rest are left without a value.
        /// </summary>
        public DataSets.dsMessage blConvertSalesOrdToInv(string SalesOrdIDs, long FKSeriesID, DateTime InvoiceDate, long CustomerID, bool AllowNearExpiredProd
                    , long NoOfProdInInv, string TranAlias, string CustomerName, string RegNo, string Address, string IndentNo, string Remarks
                    , bool SepInv, bool UseOrderScheme, bool UseOrderRate, DataSets.dsInvoiceList dsProductDetail
                    , bool UseMaxQtyLot, ref string ErrorMessage, bool FreeQty, bool AllowPartConvert, bool UseOrderBatchColor, ref string InvoiceIDs, bool DecimalQty, long FKExemptedSrID, short StmtPeriod)
        {
            //If Use PendingSOList to Convert
            string[] strVarToHold = { "SalesOrd", "UseOrderScheme", "SepInv" };
            object[] objValues = { SalesOrdIDs, UseOrderScheme, SepInv };
            DataSet dsOrder = GlobalConnection.GetDataSet("uspSalesOrdToInv", strVarToHold, objValues, ConnectionString);
            dsOrder.Tables[0].Columns.Add("Status", typeof(bool));
            dsOrder.Tables[0].Columns.Add("CauseOfVirtual", typeof(bool));
            blSetCauseOfVirtual(dsOrder, dsOrder.Tables[0].TableName);
            DataRow[] dr = dsProductDetail.Tables[0].Select("Status=1");
            foreach (DataRow dr1 in dr)
            {
                // Only the first order line matching the ID, series and serial number is marked;
                // an unmatched selection has no effect.
                DataRow[] drr = dsOrder.Tables[0].Select("FKID=" + dr1["ID"].ToString()
                                    + " And FKSeriesID=" + dr1["FKSeriesID"].ToString()
                                    + " And SrNo=" + dr1["SrNo"].ToString());
                if (drr.Length > 0)
                {
                    drr[0]["Status"] = true;
                }
            }
            dsMessage drMsg = SetOrderDetail(FKSeriesID, InvoiceDate, AllowNearExpiredProd, NoOfProdInInv, CustomerName, RegNo, Address, IndentNo, Remarks, SepInv,
                UseOrderScheme, UseOrderRate, dsOrder, TranAlias, UseMaxQtyLot, ref ErrorMessage, FreeQty, AllowPartConvert, UseOrderBatchColor, ref InvoiceIDs, DecimalQty, FKExemptedSrID, StmtPeriod);
            return drMsg;
        }
        /// <summary>
        /// Walks the order lines in row order and groups them into invoices. A new invoice starts
        /// when the customer changes, when SepInv is set and the order changes, or after
        /// NoOfProdInInv counted lines. Whenever a new invoice starts, the one built so far is
        /// saved first, and the last one is saved after the loop.
        /// </summary>
        private dsMessage SetOrderDetail(long FKSeriesID, DateTime InvoiceDate, bool AllowNearExpiredProd
                    , long NoOfProdInInv, string CustomerName, string RegNo, string Address, string IndentNo, string Remarks
                    , bool SepInv, bool UseOrderScheme, bool UseOrderRate, DataSet dsOrder, string TranAlias
                    , bool UseMaxQtyLot, ref string ErrorMessage, bool FreeQty, bool AllowPartConvert, bool UseOrderBatchColor, ref string InvoiceIDs, bool DecimalQty, long FKExemptedSrID, short StmtPeriod)
        {

            // These locals carry the grouping state across loop passes: the current order, series
            // and customer, the line counter, and the locations and series chosen for the open
            // invoice.
            long SrNo = 0;
            long ID = 0, FKID = 0, FKSeriesID1 = 0, FKSeriesID2 = 0, FKPartyID = 0, KPartyID = 0;
            long FKStockLocID = 0, FKPreferedLocationID = 0, FKStockLocSrID = 0, FKExemptedSrID1 = 0;
            bool Status = true;
            dsMessage drMsg = new dsMessage();
            string ErrorMessage1 = "";
            foreach (DataRow drOrder in dsOrder.Tables[0].Rows)
            {
                // ErrorMessage1 is cleared for each line, so only the text from the save made
                // during this pass is appended.
                ErrorMessage1 = "";
                // A line is used only if it is selected and either order schemes are used, it has
                // no linked product (FKLinkedProdID 0 or below), or CauseOfVirtual is set.
                if (BrironexConvert.ToBoolean(drOrder["Status"]) && (UseOrderScheme || BrironexConvert.ToInt64(drOrder["FKLinkedProdID"]) <= 0 || BrironexConvert.ToBoolean(drOrder["CauseOfVirtual"])))
                {
                    ID = BrironexConvert.ToInt64(drOrder["FKID"]);
                    FKSeriesID1 = BrironexConvert.ToInt64(drOrder["FKSeriesID"]);
                    KPartyID = BrironexConvert.ToInt64(drOrder["FKCustomerID"]);

                    if (SepInv)
                    {
                        // With separate invoices, the order's remark (fetched by series and ID) is
                        // added as a new row of an ExtraInfo table. On first use that table is
                        // created by copying the second result table, which arrives named Table1
                        // and is renamed.
                        DataSet dsS = blGetRemark(FKSeriesID1, ID, 382);
                        if (dsS.Tables.Count > 1 && dsS.Tables[1].Rows.Count > 0)
                        {
                            if (!dsInvoice.Tables.Contains("ExtraInfo"))
                            {
                                dsInvoice.Tables.Add(dsS.Tables[1].Copy());
                                dsInvoice.Tables["Table1"].TableName = "ExtraInfo";
                                DataRow drExtra = dsInvoice.Tables["ExtraInfo"].NewRow();
                                dsInvoice.Tables["ExtraInfo"].Rows.Add(drExtra);
                                drExtra["Remarks"] = BrironexConvert.ToString(dsS.Tables[1].Rows[0]["Remarks"]);
                            }
                            else
                            {
                                DataRow drExtra = dsInvoice.Tables["ExtraInfo"].NewRow();
                                dsInvoice.Tables["ExtraInfo"].Rows.Add(drExtra);
                                drExtra["Remarks"] = BrironexConvert.ToString(dsS.Tables[1].Rows[0]["Remarks"]);
                            }
                        }
                    }
                    // Example without a line limit: lines for customer A order 1, A order 2, then
                    // B give two invoices (A with both orders, then B), or three when SepInv is
                    // set. The new-invoice state resets the line counter and records the order,
                    // series and customer now in use.
                    if ((SepInv && (FKID != ID || FKSeriesID2 != FKSeriesID1)) || FKPartyID != KPartyID)
                    {
                        SrNo = 0;
                        FKID = ID;
                        FKSeriesID2 = FKSeriesID1;
                        FKPartyID = KPartyID;
                        Status = true;
                    }
                    if (Status)
                    {
                        // A header already in dsInvoice means the previous invoice is complete, so
                        // it is saved before the next header is created. Its errors are appended
                        // to ErrorMessage, one line each.
                        if (dsInvoice.Transaction.Count > 0)
                        {
                            SaveConvertedInvoice(InvoiceDate, AllowNearExpiredProd, CustomerName, RegNo, Address, IndentNo, Remarks, drMsg, TranAlias, ref ErrorMessage1, AllowPartConvert
                            , UseOrderScheme, ref InvoiceIDs, dsOrder, FKPreferedLocationID, UseOrderRate, UseMaxQtyLot, FreeQty, UseOrderBatchColor, DecimalQty, FKStockLocSrID, FKExemptedSrID1, FKExemptedSrID, StmtPeriod);
                            if (!string.IsNullOrEmpty(ErrorMessage1))
                            {
                                ErrorMessage = ErrorMessage + ErrorMessage1 + "\r\n";
                            }
                        }
                        DataRow row = dsInvoice.Transaction.GetNewRow();
                        // A series passed in is used for every invoice. Otherwise
                        // uspGetCustomerSeries picks one from the customer, the order's location
                        // (taken from the order header in table 1), the alias and document type B.
                        if (FKSeriesID > 0)
                        {
                            row["FKSeriesID"] = FKSeriesID;
                        }
                        else
                        {
                            DataRow[] drr = dsOrder.Tables[1].Select("PKID=" + drOrder["FKID"].ToString() + " And FKSeriesID=" + drOrder["FKSeriesID"].ToString());
                            string[] strVarToHold1 = { "FKCustomerID", "FKLocationID", "TranAlias", "DocType" };
                            object[] objValues1 = { KPartyID, drr[0]["FKLocationID"], TranAlias, "B" };
                            row["FKSeriesID"] = GlobalConnection.GetScallerValue("uspGetCustomerSeries", strVarToHold1, objValues1, ConnectionString);
                        }
                        // Without a positive series no header is added and a SeriesName error is
                        // recorded. Following lines then have no header to go under until a new
                        // invoice can be started.
                        if (BrironexConvert.ToInt64(row["FKSeriesID"]) > 0)
                        {
                            dsInvoice.Transaction.Rows.Add(row);
                            DataSet dsSe = blGetSetSeriesInfo(BrironexConvert.ToInt64(row["FKSeriesID"]));
                            DataRow drSe = dsSe.Tables[0].Rows[0];
                            // The series decides locations. With PreferStockLoc and a stock
                            // location, lines are placed at the stock location; with only a stock
                            // location, the series and stock locations swap roles; with neither,
                            // the series location is used and the other three values are zero.
                            if (BrironexConvert.ToBoolean(drSe["PreferStockLoc"]) && BrironexConvert.ToInt64(drSe["FKStockLocID"]) > 0)
                            {
                                FKStockLocID = BrironexConvert.ToInt64(drSe["FKStockLocID"]);
                                FKPreferedLocationID = BrironexConvert.ToInt64(drSe["FKLocationID"]);
                                FKStockLocSrID = BrironexConvert.ToInt64(drSe["FKStockLocID"]);
                                FKExemptedSrID1 = BrironexConvert.ToInt64(drSe["FKStockLocSrID"]);
                            }
                            else if (BrironexConvert.ToInt64(drSe["FKStockLocID"]) > 0)
                            {
                                FKStockLocID = BrironexConvert.ToInt64(drSe["FKLocationID"]);
                                FKPreferedLocationID = BrironexConvert.ToInt64(drSe["FKStockLocID"]);
                                FKStockLocSrID = BrironexConvert.ToInt64(drSe["FKStockLocID"]);
                                FKExemptedSrID1 = BrironexConvert.ToInt64(drSe["FKStockLocSrID"]);
                            }
                            else
                            {
                                FKStockLocID = BrironexConvert.ToInt64(drSe["FKLocationID"]);
                                FKPreferedLocationID = 0;
                                FKStockLocSrID = 0;
                                FKExemptedSrID1 = 0;
                            }
                            // FKLocationID is read from the row with a direct cast, so it must
                            // already be filled by the time blSetPartyDtl runs. Party details,
                            // refer-by and due date are then derived in that order.
                            row["EntryDate"] = InvoiceDate;
                            row["FKPartyID"] = KPartyID;
                            blSetPartyDtl(dsParty, KPartyID, (long)row["FKLocationID"]);
                            blSetPartyReferBy();
                            blSetDueDate();

                            // For separate invoices, the order header (table 1) supplies freight,
                            // discount, transport, payment and remark fields. Refer-by IDs are
                            // copied only when positive, so defaults from blSetPartyReferBy stay
                            // otherwise.
                            if (SepInv)
                            {
                                DataRow[] drrr = dsOrder.Tables[1].Select("PKID=" + drOrder["FKID"].ToString() + " And FKSeriesID=" + drOrder["FKSeriesID"].ToString());
                                row["GRNo"] = drrr[0]["GRNo"];
                                row["GRDate"] = drrr[0]["GRDate"];
                                row["FreightAmt"] = drrr[0]["FreightAmt"];
                                row["FreightType"] = drrr[0]["FreightType"];
                                row["CashDisc"] = drrr[0]["CashDisc"];
                                row["CashDiscType"] = drrr[0]["CashDiscType"];
                                row["LRNo"] = drrr[0]["LRNo"];
                                row["LRDate"] = drrr[0]["LRDate"];
                                row["PermitNo"] = drrr[0]["PermitNo"];
                                row["FKCarrierID"] = drrr[0]["FKCarrierID"];
                                row["NoOfCases"] = drrr[0]["NoOfCases"];
                                row["PaymentMode"] = drrr[0]["PaymentMode"];
                                row["PaymentDays"] = drrr[0]["PaymentDays"];
                                row["OtherAdjAmt"] = drrr[0]["OtherAdjAmt"];
                                row["FKSalesPerID"] = drrr[0]["FKSalesPerID"];
                                row["DeliveryDate"] = drrr[0]["DeliveryDate"];
                                row["Remarks"] = drrr[0]["Remarks"];
                                if (BrironexConvert.ToInt64(drrr[0]["FKReferByID1"]) > 0)
                                {
                                    row["FKReferByID1"] = drrr[0]["FKReferByID1"];
                                }
                                if (BrironexConvert.ToInt64(drrr[0]["FKReferByID2"]) > 0)
                                {
                                    row["FKReferByID2"] = drrr[0]["FKReferByID2"];
                                }
                                if (BrironexConvert.ToInt64(drrr[0]["FKReferByID3"]) > 0)
                                {
                                    row["FKReferByID3"] = drrr[0]["FKReferByID3"];
                                }
                                // The order's billing heads (table 2) are copied into the new
                                // invoice with FKID 0 and the new series. Amount is set to the
                                // absolute gross amount, so a gross of -50 gives 50.
                                DataRow[] drBill = dsOrder.Tables[2].Select("FKID=" + drOrder["FKID"].ToString() + " And FKSeriesID=" + drOrder["FKSeriesID"].ToString());
                                foreach (DataRow drx in drBill)
                                {
                                    DataSets.drBillingHead drB = dsInvoice.BillingHeadDtl.GetNewRow();
                                    dsInvoice.BillingHeadDtl.Rows.Add(drB);
                                    dsInvoice.BillingHeadDtl.UpdateRowByItemArray(drx, drB);
                                    drB.FKID = 0;
                                    drB.FKSeriesID = BrironexConvert.ToInt64(row["FKSeriesID"]);
                                    drB.Amount = Math.Abs(drB.GrossAmt);
                                }
                            }
                        }
                        else
                        {
                            blSetErrorMessage(drMsg, GlobalError.GetMessage("SeriesName"), "");
                        }
                        // Clearing Status makes the next lines of the same group go under this
                        // header instead of opening another.
                        Status = false;
                    }
                    // Lines are only built while a header exists. Counted lines raise SrNo through
                    // the ref argument. FKStockLocID fills the parameter that becomes the line
                    // location, and FKPreferedLocationID fills the one that decides the extra lot
                    // lookup.
                    if (dsInvoice.Transaction.Rows.Count > 0)
                    {
                        SetOrderRow(AllowNearExpiredProd, UseOrderScheme, UseOrderRate, UseMaxQtyLot
                            , FreeQty, AllowPartConvert, UseOrderBatchColor, ref SrNo, drOrder, FKStockLocID, DecimalQty, FKPreferedLocationID);
                    }
                    // With NoOfProdInInv 2 and five lines for one customer, SrNo reaches 2 twice,
                    // giving invoices of 2, 2 and 1 lines. Lines set aside by SetOrderRow do not
                    // count.
                    if (NoOfProdInInv > 0 && SrNo == NoOfProdInInv)
                    {
                        Status = true;
                        SrNo = 0;
                    }
                }
            }
            // The invoice still open when the loop ends is saved here; without this step the last
            // group would be lost.
            if (dsInvoice.Transaction.Rows.Count > 0)
            {
                SaveConvertedInvoice(InvoiceDate, AllowNearExpiredProd, CustomerName, RegNo, Address, IndentNo, Remarks, drMsg, TranAlias, ref ErrorMessage1, AllowPartConvert
                , UseOrderScheme, ref InvoiceIDs, dsOrder, FKPreferedLocationID, UseOrderRate, UseMaxQtyLot, FreeQty, UseOrderBatchColor, DecimalQty, FKStockLocSrID, FKExemptedSrID1, FKExemptedSrID, StmtPeriod);
                if (!string.IsNullOrEmpty(ErrorMessage1))
                {
                    ErrorMessage = ErrorMessage + ErrorMessage1 + "\r\n";
                }
            }
            return drMsg;
        }

        /// <summary>
        /// Builds one invoice line from an order line. It adds the row, copies product, quantities
        /// and order details, picks a lot, applies order rate and discounts, reruns promotions, may
        /// split the line over lots or bring scheme quantities to whole slabs, and sets the row
        /// aside if something is locked. Counter goes up only when the row stays in use.
        /// </summary>
        private DataSets.drDetail SetOrderRow(bool AllowNearExpiredProd, bool UseOrderScheme, bool UseOrderRate, bool UseMaxQtyLot
                                , bool FreeQty, bool AllowPartConvert, bool UseOrderBatchColor, ref long Counter, DataRow drOrder, long FKPreferedLocationID, bool DecimalQty, long FKLocationID)
        {
            DataSets.drDetail row = dsInvoice.Detail.GetNewRow();
            // The row is added before its fields are filled, so later filters on dsInvoice.Detail
            // (such as the scheme step below) already find it.
            dsInvoice.Detail.AddRow(row);
            row["FKOrderID"] = drOrder["FKID"];
            row["FKOrderSrID"] = drOrder["FKSeriesID"];
            row["OrderSrNo"] = drOrder["SrNo"];
            // The row location comes from the FKPreferedLocationID parameter; callers pass the
            // stock location chosen for the invoice.
            row["FKLocationID"] = FKPreferedLocationID;
            row["FKProdID"] = drOrder["FKProdID"];
            // The lot choice below reads dsProduct.Batch, which holds this product's lots after
            // this call.
            blGetSetProductDetails(row, false, false, true, AllowNearExpiredProd, true, true);
            row["pQty"] = 0;
            row["pQtyUnit"] = '1';
            row["pFreeQty"] = 0;
            row["pFreeQtyUnit"] = '1';
            row["Qty"] = drOrder["Qty"];
            row["QtyUnit"] = drOrder["QtyUnit"];
            // Free quantity from the order is kept only when order schemes are used; otherwise
            // promotions recompute it below.
            if (UseOrderScheme)
            {
                row["FreeQty"] = drOrder["FreeQty"];
                row["FreeQtyUnit"] = drOrder["FreeQtyUnit"];
            }
            // TotalQty is read from here on, including in the lot filters, so quantities must be
            // final before this call.
            blCalculateQty(row);
            row["Remarks"] = drOrder["Remarks"];
            row["SchemeDisc"] = drOrder["SchemeDisc"];
            row["SchemeDiscType"] = drOrder["SchemeDiscType"];
            row["Scheme"] = drOrder["Scheme"];
            row["Color"] = drOrder["Color"];
            row["ColorToPrint"] = drOrder["ColorToPrint"];
            row["Batch"] = drOrder["Batch"];
            row["BatchToPrint"] = drOrder["BatchToPrint"];
            row["ExciseRate"] = drOrder["ExciseRate"];
            row["ExciseType"] = drOrder["ExciseType"];
            row["FKLinkedProdID"] = drOrder["FKLinkedProdID"];
            row["CauseOfVirtual"] = drOrder["CauseOfVirtual"];
            // Builds a lot filter from Batch, then Color unless rates depend on colour, then MRP
            // if order rates are used and a filter already exists, doubling single quotes. For
            // example, batch B'1, colour Red and MRP 50 give Batch='B''1' And Color='Red' And
            // MRP=50.
            string mFilter = "";
            if (row["Batch"].ToString() != "")
            {
                mFilter = " Batch='" + row["Batch"].ToString().Replace("'", "''") + "'";
            }
            if (!objSystemDef.RateOnColourBasis && row["Color"].ToString() != "")
            {
                if (mFilter != "")
                {
                    mFilter += " And ";
                }
                mFilter = mFilter + " Color='" + row["Color"].ToString().Replace("'", "''") + "'";
            }

            if (UseOrderRate && mFilter != "")
            {
                mFilter = mFilter + " And MRP=" + drOrder["MRP"].ToString();
            }

            // Candidate lots are sorted by ExpiryDate when the stock basis is EXPIRY and by
            // StockDate otherwise, and the first lot in that order is taken.
            string sSort = (objSystemDef.StockBasis.ToUpper() == "EXPIRY" ? "ExpiryDate" : "StockDate");

            if (mFilter != "")
            {
                DataSets.drBatch[] dr;
                // With UseMaxQtyLot, lots holding at least TotalQty are tried first, falling back
                // to any matching lot. For example, with TotalQty 10 and lots of 4 and 12 the 12
                // lot is taken.
                if (UseMaxQtyLot)
                {
                    string mFilter1 = mFilter + " And CurrQty >= " + row["TotalQty"].ToString();
                    dr = dsProduct.Batch.GetSelectedRows(mFilter1, sSort);
                    if (dr.Length == 0)
                    {
                        dr = dsProduct.Batch.GetSelectedRows(mFilter, sSort);
                    }
                }
                else
                {
                    dr = dsProduct.Batch.GetSelectedRows(mFilter, sSort);
                }
                if (dr.Length > 0)
                {
                    row.FKLotID = dr[0].PKLotID;
                    row["Barcode"] = dr[0].Barcode;
                    blSetLotInfo(row, dr[0], true, "Batch", false, false);
                }
                else
                {
                    row.FKLotID = 0;
                    row["LotAlias"] = "";
                    if (!UseOrderBatchColor)
                    {
                        row["Barcode"] = 0;
                    }
                    else
                    {
                        row["Barcode"] = -1;
                    }
                }
            }
            else if (BrironexConvert.ToInt64(drOrder["FKLotID"]) > 0)
            {
                DataSets.drBatch[] dr = dsProduct.Batch.GetSelectedRows("PKLotID=" + drOrder["FKLotID"].ToString());

                if (dr.Length > 0)
                {
                    blSetLotInfo(row, dr[0], true, "FKLotID", false, false);
                }

            }
            else if (UseOrderRate)
            {
                DataSets.drBatch[] dr = null;
                if (UseMaxQtyLot)
                {
                    dr = dsProduct.Batch.GetSelectedRows("MRP=" + drOrder["MRP"].ToString() + " And CurrQty >= " + row["TotalQty"].ToString(), sSort);
                }
                if (dr == null || dr.Length == 0)
                {
                    dr = dsProduct.Batch.GetSelectedRows("MRP=" + drOrder["MRP"].ToString(), sSort);
                }
                if (dr.Length > 0)
                {
                    blSetLotInfo(row, dr[0], true, "FKLotID", false, false);
                }
                else if (dsProduct.Batch.Count > 0)
                {
                    blSetLotInfo(row, dsProduct.Batch[0], false, "FKLotID", false, false);
                    if (BrironexConvert.ToDecimal(row["TotalQty"]) > dsProduct.Batch[0].CurrQty)
                    {
                        row.FKLotID = 0;
                        row["Barcode"] = 0;
                        row["LotAlias"] = "";
                    }
                }
                else
                {
                    row.FKLotID = 0;
                    row["Barcode"] = 0;
                    row["LotAlias"] = "";
                }
            }
            else
            {
                // Without a batch, colour, order lot or order rate, the first lot covering
                // TotalQty is taken, or else the first lot. That lot is cleared again when
                // TotalQty exceeds its stock.
                DataSets.drBatch[] dr = null;
                if (UseMaxQtyLot)
                {
                    dr = dsProduct.Batch.GetSelectedRows(" CurrQty >= " + row["TotalQty"].ToString(), sSort);
                }
                if (dr != null && dr.Length > 0)
                {
                    blSetLotInfo(row, dr[0], true, "FKLotID", false, false);
                }
                else
                {
                    if (dsProduct.Batch.Count > 0)
                    {
                        blSetLotInfo(row, dsProduct.Batch[0], true, "FKLotID", false, false);
                        if (BrironexConvert.ToDecimal(row["TotalQty"]) > dsProduct.Batch[0].CurrQty)
                        {
                            row.FKLotID = 0;
                            row["Barcode"] = 0;
                            row["LotAlias"] = "";
                        }
                    }
                    else
                    {
                        row.FKLotID = 0;
                        row["Barcode"] = 0;
                        row["LotAlias"] = "";
                    }
                }
            }

            // The order rate is written after the lot step, so it is the rate used by the
            // calculation that follows.
            if (UseOrderRate)
            {
                row["Rate"] = drOrder["Rate"];
            }
            blCalculateExpression(row, TranType);
            // blSetDiscount fills the discounts from settings; the order values replace them only
            // under the rule below.
            blSetDiscount(row, false, false);

            // OrderDisc Must be equal or less than setting Discount
            if (BrironexConvert.ToDecimal(row["TradeDisc"]) > BrironexConvert.ToDecimal(drOrder["TradeDisc"])
                || BrironexConvert.ToDecimal(row["TradeDisc"]) < 0)
            {
            }
            else
            {
                // The order's trade discount replaces the settings value unless the settings value
                // is larger or negative. For example, settings 10 and order 8 keep 10, while
                // settings 5 and order 8 take 8.
                row["TradeDisc"] = drOrder["TradeDisc"];
            }
            if (BrironexConvert.ToDecimal(row["LotDisc"]) > BrironexConvert.ToDecimal(drOrder["LotDisc"])
                 || BrironexConvert.ToDecimal(row["LotDisc"]) < 0)
            {
            }
            else
            {
                // The lot discount follows the same rule as the trade discount.
                row["LotDisc"] = drOrder["LotDisc"];
            }
            // Promotions are recomputed only when order schemes are not used. The same call runs
            // again after the scheme-quantity step below.
            if (!UseOrderScheme)
            {
                blApplyProductPromotion(row, true, false, true, FreeQty);
            }
            // Discounts or promotions may have changed TotalQty, so the chosen lot is checked
            // again and cleared when it no longer holds enough stock.
            if (row.FKLotID > 0 && !UseOrderBatchColor)
            {
                DataSets.drBatch[] dr = dsProduct.Batch.GetSelectedRows("PKLotID=" + row.FKLotID.ToString());
                if (dr.Length > 0)
                {
                    if (BrironexConvert.ToDecimal(row["TotalQty"]) > BrironexConvert.ToDecimal(dr[0]["CurrQty"]))
                    {
                        row.FKLotID = 0;
                        row["Barcode"] = 0;
                        row["LotAlias"] = "";
                    }
                }
            }

            // When the second location parameter is zero and no lot is chosen, lots are fetched
            // for the invoice location through uspDistInvGetLot into dsLots, and blGetLotNew
            // splits the line over them. dsMessages is recreated first, so StockMessage reflects
            // only this line.
            if (FKLocationID == 0)
            {
                if (row.FKLotID == 0 && !UseOrderBatchColor)
                {
                    dsMessages = new DataSets.dsMessage();
                    DataTable dtSKU = BL.Main.blTran.CreateSKUDetail();
                    SetSKURow(dtSKU, row);
                    if (dtSKU != null && dtSKU.Rows.Count > 0)
                    {
                        string[] strVarToHold = { "SKUDetail", "LocationID", "AutoIssue", "CheckExpiry", "AllowNearExpiredProd", "DecimalQty" };
                        object[] objValues = { dtSKU, dsInvoice.Transaction[0]["FKLocationID"], objSystemDef.AutoIssueAvaliableStk, true, AllowNearExpiredProd, DecimalQty };
                        dsLots = GlobalConnection.GetDataSet("uspDistInvGetLot", strVarToHold, objValues, ConnectionString);
                    }
                    blGetLotNew(row, false, dsInvoice.Detail, dsInvoice.ProdUniqueMas, !UseOrderScheme);
                    if (dsMessages.StockMessage.Count > 0)
                    {
                        // For a shortage with AllowPartConvert, every stock message is marked to
                        // issue what is available and quantities and rates are reapplied. Without
                        // a shortage, negative stock allows the latest lot by StockDate.
                        if (AllowPartConvert)
                        {
                            foreach (DataSets.drStockMessage dr in dsMessages.StockMessage.Rows)
                            {
                                dr.IssueAvailable = true;
                            }
                            blSetLotQtyRates(!UseOrderScheme, DecimalQty, false, false);
                        }
                    }
                    else if (row.FKLotID == 0 && objSystemDef.NegStock)
                    {
                        DataSets.drBatch[] dr = dsProduct.Batch.GetSelectedRows("", "StockDate Desc");
                        if (dr.Length > 0)
                        {
                            row.FKLotID = dr[0].PKLotID;
                            row["Barcode"] = dr[0].Barcode;
                            blSetLotInfo(row, dr[0], true, "Batch", false, false);
                        }
                    }
                }
            }

            // When scheme quantities apply, every row built from this order line (it may be split
            // over lots) is brought to whole slabs of the FQ promotion.
            if (objSystemDef.AllowSchemeQty)
            {
                DataSets.drDetail[] drRows = dsInvoice.Detail.GetSelectedRows("FKOrderID=" + row.FKOrderID.ToString() + " And FKOrderSrID=" + row.FKOrderSrID.ToString() + " And OrderSrNo=" + row["OrderSrNo"].ToString());
                foreach (DataSets.drDetail drRow in drRows)
                {
                    DataSets.dtPromotions dtPrmRows = blGetProductPromotions(drRow);
                    DataSets.drPromotions[] drPrmRows = null;
                    DataRow[] drSaleRows = null;
                    decimal bal1Qty = 0, bal1Qty2 = 0, bal2Qty = 0, bal2Qty2 = 0, TotalSchemeQty = 0, SchemeQty1 = 0;
                    bool FixedPriceLot = false, MFG = false;

                    GetPromotionRow(ref drPrmRows, ref drSaleRows, ref bal1Qty, ref bal1Qty2, ref bal2Qty, ref bal2Qty2
                        , ref TotalSchemeQty, ref SchemeQty1, ref FixedPriceLot
                        , drRow, "Promotion='FQ' ", dtPrmRows, dsInvoice.Transaction[0].FKPartyID, "PLFQ", ref MFG);

                    if (drPrmRows != null && drPrmRows.Length > 0)
                    {
                        decimal balQty, balQty2;
                        balQty = balQty2 = 0;
                        DataSets.drPromotions dr1 = drPrmRows[0];
                        // Promotion unit '1' uses the first-unit balances; any other unit uses the
                        // second-unit balances.
                        if (dr1.PromotionApplyUnit == '1')
                        {
                            balQty = bal1Qty;
                            balQty2 = bal2Qty;
                        }
                        else
                        {
                            balQty = bal1Qty2;
                            balQty2 = bal2Qty2;
                        }
                        decimal dScAppQty = BrironexConvert.ToDecimal(dr1["PromotionApplyQty"]);
                        decimal dScQty = BrironexConvert.ToDecimal(dr1["PromotionQty"]);
                        decimal modulusOfAppQty = balQty % dScAppQty;
                        decimal modulusOfQty = balQty2 % dScQty;
                        // Already aligned: both balances are exact multiples of their slab parts
                        // and some free quantity exists, so nothing is changed.
                        if (modulusOfAppQty == 0 && modulusOfQty == 0 && balQty2 > 0)
                        {
                            continue;
                        }


                        // tQty is the charged plus free total and dScAppQty becomes the whole
                        // slab. For a 10+2 scheme and tQty 10: slab 12, whole slabs 0, remainder
                        // 10/12 ≈ 83.3%, above 40 so the line is rounded up.
                        decimal tQty = balQty + balQty2;
                        dScAppQty += dScQty;
                        decimal qty1 = ((int)(tQty / dScAppQty)) * dScAppQty;
                        decimal diffpercentage = (tQty - qty1) / dScAppQty * 100;

                        // Rounding up is dropped when the rounded quantity exceeds stock, taken
                        // from the chosen lot for fixed-price lots or from all lots otherwise.
                        // With only 11 in stock against 12 needed, the line is rounded down
                        // instead.
                        if (diffpercentage > 40)
                        {
                            decimal BatchSum;
                            if (FixedPriceLot)
                            {
                                BatchSum = BrironexConvert.ToDecimal(dsProduct.Batch.Compute("Sum(CurrQty)", "PKLotID=" + drRow.FKLotID.ToString()));
                            }
                            else
                            {
                                BatchSum = BrironexConvert.ToDecimal(dsProduct.Batch.Compute("Sum(CurrQty)", ""));
                            }
                            decimal Qty = Math.Ceiling(tQty / dScAppQty) * dScAppQty;
                            if (Qty > BatchSum)
                            {
                                diffpercentage = 0;
                            }
                        }
                        if (diffpercentage > 40)
                        {
                            // Rounding up: each sale row is split into charged and free in the
                            // slab ratio, and the shortfall is added to the last row. With
                            // TotalQty 10 and a 10+2 slab, the last row becomes 12, with Qty 10
                            // and FreeQty 2.
                            qty1 = Math.Ceiling(tQty / dScAppQty) * dScAppQty;

                            foreach (DataRow dr2 in drSaleRows)
                            {
                                if (dr1.PromotionApplyUnit == '1')
                                {
                                    qty1 = qty1 - BrironexConvert.ToDecimal(dr2["TotalQty"]);
                                    dr2["Qty"] = BrironexConvert.ToDecimal(dr2["TotalQty"]) / dScAppQty * BrironexConvert.ToDecimal(dr1["PromotionApplyQty"]);
                                    dr2["FreeQty"] = BrironexConvert.ToDecimal(dr2["TotalQty"]) - BrironexConvert.ToDecimal(dr2["Qty"]);
                                    dr2["Scheme"] = dr2["FreeQty"];
                                }
                                else
                                {
                                    qty1 = qty1 - BrironexConvert.ToDecimal(dr2["TotalQtyUnit2"]);
                                    dr2["Qty"] = BrironexConvert.ToDecimal(dr2["TotalQtyUnit2"]) / dScAppQty * BrironexConvert.ToDecimal(dr1["PromotionApplyQty"]);
                                    dr2["FreeQty"] = BrironexConvert.ToDecimal(dr2["TotalQtyUnit2"]) - BrironexConvert.ToDecimal(dr2["Qty"]);
                                    dr2["Scheme"] = dr2["FreeQty"];
                                }
                                blCalculateExpression(dr2, TranType);
                            }
                            if (qty1 > 0)
                            {
                                DataRow dr2 = drSaleRows[drSaleRows.Length - 1];
                                if (dr1.PromotionApplyUnit == '1')
                                {
                                    qty1 = BrironexConvert.ToDecimal(dr2["TotalQty"]) + qty1;
                                    dr2["Qty"] = qty1 / dScAppQty * BrironexConvert.ToDecimal(dr1["PromotionApplyQty"]);
                                    dr2["FreeQty"] = qty1 - BrironexConvert.ToDecimal(dr2["Qty"]);
                                    dr2["Scheme"] = dr2["FreeQty"];
                                }
                                else
                                {
                                    qty1 = BrironexConvert.ToDecimal(dr2["TotalQtyUnit2"]) + qty1;
                                    dr2["Qty"] = qty1 / dScAppQty * BrironexConvert.ToDecimal(dr1["PromotionApplyQty"]);
                                    dr2["FreeQty"] = qty1 - BrironexConvert.ToDecimal(dr2["Qty"]);
                                    dr2["Scheme"] = dr2["FreeQty"];
                                }
                                blCalculateExpression(dr2, TranType);
                            }
                        }
                        else
                        {
                            // Rounding down: if not even one whole slab fits, the rows stay as
                            // they are.
                            qty1 = Math.Floor(tQty / dScAppQty) * dScAppQty;
                            if (qty1 == 0)
                            {
                                continue;
                            }
                            // The excess above whole slabs is taken off rows in order, and any row
                            // it fully uses is set aside. For example, 13 on a 10+2 scheme removes
                            // 1, leaving Qty 10 and FreeQty 2.
                            qty1 = tQty - qty1;
                            foreach (DataRow dr2 in drSaleRows)
                            {
                                if (qty1 > 0)
                                {
                                    if (dr1.PromotionApplyUnit == '1')
                                    {
                                        if (BrironexConvert.ToDecimal(dr2["TotalQty"]) > qty1)
                                        {
                                            dr2["TotalQty"] = BrironexConvert.ToDecimal(dr2["TotalQty"]) - qty1;
                                            dr2["Qty"] = BrironexConvert.ToDecimal(dr2["TotalQty"]) / dScAppQty * BrironexConvert.ToDecimal(dr1["PromotionApplyQty"]);
                                            dr2["FreeQty"] = BrironexConvert.ToDecimal(dr2["TotalQty"]) - BrironexConvert.ToDecimal(dr2["Qty"]);
                                            dr2["Scheme"] = dr2["FreeQty"];
                                            qty1 = 0;
                                            blCalculateExpression(dr2, TranType);
                                        }
                                        else
                                        {
                                            qty1 = qty1 - BrironexConvert.ToDecimal(dr2["TotalQty"]);
                                            dr2["ModeForm"] = 2;
                                        }
                                    }
                                    else
                                    {
                                        if (BrironexConvert.ToDecimal(dr2["TotalQtyUnit2"]) > qty1)
                                        {
                                            dr2["TotalQtyUnit2"] = BrironexConvert.ToDecimal(dr2["TotalQtyUnit2"]) - qty1;
                                            dr2["Qty"] = BrironexConvert.ToDecimal(dr2["TotalQtyUnit2"]) / dScAppQty * BrironexConvert.ToDecimal(dr1["PromotionApplyQty"]);
                                            dr2["FreeQty"] = BrironexConvert.ToDecimal(dr2["TotalQtyUnit2"]) - BrironexConvert.ToDecimal(dr2["Qty"]);
                                            dr2["Scheme"] = dr2["FreeQty"];
                                            qty1 = 0;
                                            blCalculateExpression(dr2, TranType);
                                        }
                                        else
                                        {
                                            qty1 = qty1 - BrironexConvert.ToDecimal(dr2["TotalQty"]);
                                            dr2["ModeForm"] = 2;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (!UseOrderScheme)
            {
                blApplyProductPromotion(row, true, false, true, FreeQty);
            }
            // The order date is cast straight from the order line, so a null EntryDate there would
            // throw.
            row["OrderDate"] = (DateTime)drOrder["EntryDate"];

            // Locks are checked for the party, first refer-by, location, product and lot. A locked
            // row is set aside and a line is added to the header Remarks naming the first lock
            // row, trying product, product name, generic, category, marketing company, marketing
            // group, brand and location in that order.
            DataSets.dtLockDtl dtLock = ValidateLock(BrironexConvert.ToInt64(dsInvoice.Transaction[0].FKPartyID), BrironexConvert.ToInt64(dsInvoice.Transaction[0].FKReferByID1), BrironexConvert.ToInt64(row["FKLocationID"]), BrironexConvert.ToInt64(row["FKProdID"]), BrironexConvert.ToInt64(row["FKLotID"]));
            if (dtLock.Count > 0)
            {
                row["ModeForm"] = 2;
                string LockedMessage = "";
                if (BrironexConvert.ToInt64(dtLock[0].FKProdID) > 0)
                {
                    LockedMessage = "Product " + dtLock[0].NameToDisplay + " is locked";
                }
                else if (BrironexConvert.ToString(dtLock[0].Product) != "")
                {
                    LockedMessage = "Product '" + dtLock[0].Product + "' is locked";
                }
                else if (BrironexConvert.ToInt64(dtLock[0].FKGenericID) > 0)
                {
                    LockedMessage = "Generic Name " + dtLock[0].Generic + " is locked";
                }
                else if (BrironexConvert.ToInt64(dtLock[0].FKProdCatgID) > 0)
                {
                    LockedMessage = "Product Category " + dtLock[0].ProdCatg + " is locked";
                }
                else if (BrironexConvert.ToInt64(dtLock[0].FKMktCompanyID) > 0)
                {
                    LockedMessage = "Marketing Company " + dtLock[0].MktCompany + " is locked";
                }
                else if (BrironexConvert.ToInt64(dtLock[0].FKMktGroupID) > 0)
                {
                    LockedMessage = "Marketing Group " + dtLock[0].MktGroup + " is locked";
                }
                else if (BrironexConvert.ToString(dtLock[0].Brand) != "")
                {
                    LockedMessage = "Brand " + dtLock[0].Brand + " is locked";
                }
                else if (BrironexConvert.ToInt64(dtLock[0].FKLocationID) > 0)
                {
                    LockedMessage = "Location " + dtLock[0].Location + " is locked";
                }
                dsInvoice.Transaction[0].Remarks = dsInvoice.Transaction[0].Remarks + "\r\n" + LockedMessage;
            }

            // Only rows still in use raise the counter, so locked or consumed rows do not count
            // toward NoOfProdInInv.
            if (BrironexConvert.ToInt16(row["ModeForm"]) != 2)
            {
                Counter += 1;
            }
            return row;
        }

        /// <summary>
        /// Gets the built invoice ready and saves it, maybe as two invoices. Given customer details
        /// override the header, virtual products are priced, and with a location shortages are
        /// handled by adding the rest of each order line. Lines at the stock location, or exempted
        /// lines for a taxable series, then go into a second invoice on their own series.
        /// </summary>
        private void SaveConvertedInvoice(DateTime InvoiceDate, bool AllowNearExpiredProd, string CustomerName, string RegNo, string Address, string IndentNo, string Remarks
            , DataSets.dsMessage dsMessage, string TranAlias, ref string ErrorMessage, bool AllowPartConvert, bool UseOrderScheme, ref string InvoiceIDs, DataSet dsOrder, long FKLocationID, bool UseOrderRate, bool UseMaxQtyLot, bool FreeQty, bool UseOrderBatchColor, bool DecimalQty, long FKStockLocID, long FKStockLocSrID, long FKExemptedSrID, short StmtPeriod)
        {
            // A customer name replaces the header's customer, registration and address. The indent
            // number goes into GRNo, with the invoice date as GRDate.
            if (CustomerName != string.Empty)
            {
                dsInvoice.Tables[0].Rows[0]["Customer"] = CustomerName;
                dsInvoice.Tables[0].Rows[0]["CustomerRegNo"] = RegNo;
                dsInvoice.Tables[0].Rows[0]["CustomerAdd"] = Address;
                dsInvoice.Tables[0].Rows[0]["GRNo"] = IndentNo;
                dsInvoice.Tables[0].Rows[0]["GRDate"] = InvoiceDate;
                dsInvoice.Tables[0].Rows[0]["Remarks"] = Remarks;
            }
            dsInvoice.Tables[0].Rows[0]["FKUserID"] = objSystemDef.UserID;
            DataSets.drTransaction drTran = dsInvoice.Transaction[0];
            blCalculateExpression(dsInvoice, TranType);
            // Rows whose FKLinkedProdID is -1 have their rate set by blSetVirtualProduct, then the
            // whole invoice is recalculated.
            DataSets.drDetail[] drd = dsInvoice.Detail.GetSelectedRows("FKLinkedProdID=-1");
            if (drd.Length > 0)
            {
                foreach (DataSets.drDetail dr in drd)
                {
                    blSetVirtualProduct(dr, "Rate", false);
                }
                blCalculateExpression(dsInvoice, TranType);
            }
            // With a location, IsDetailGrid collects stock messages into a fresh dsMessages. Short
            // lines either issue what is available (AllowPartConvert) or are discarded, and
            // quantities and rates are then reapplied.
            if (FKLocationID > 0)
            {
                dsMessages = new DataSets.dsMessage();
                IsDetailGrid(AllowNearExpiredProd, null);

                if (dsMessages.StockMessage.Count > 0)
                {
                    foreach (DataSets.drStockMessage dr in dsMessages.StockMessage.Rows)
                    {
                        if (AllowPartConvert)
                        {
                            dr.IssueAvailable = true;
                        }
                        else
                        {
                            dr.Discard = true;
                        }
                    }
                    blSetLotQtyRates(!UseOrderScheme, DecimalQty, (FKLocationID > 0 ? true : false), AllowNearExpiredProd);
                    // The messages are copied and the table cleared, so the loop reads the old
                    // ones while SetStockMessage records messages for the rows it adds.
                    DataSets.dtStockMessage dtStockMessages = (DataSets.dtStockMessage)dsMessages.StockMessage.Copy();
                    dsMessages.StockMessage.Clear();
                    foreach (DataSets.drStockMessage dr3 in dtStockMessages)
                    {
                        if (BrironexConvert.ToBoolean(dr3["IssueAvailable"]))
                        {
                            int index = BrironexConvert.ToInt32(dr3["RowIndex"]);
                            DataSets.drDetail dr = dsInvoice.Detail[index];
                            DataRow[] drOrds = dsOrder.Tables[0].Select("FKID=" + dr["FKOrderID"].ToString()
                                + " and FKSeriesID=" + dr["FKOrderSrID"].ToString() + " and SrNo=" + dr["OrderSrNo"].ToString());
                            if (drOrds != null && drOrds.Length > 0)
                            {
                                // A set-aside row has Qty and FreeQty zeroed first so it adds
                                // nothing to the sums below.
                                if ((int)dr["ModeForm"] == 2)
                                {
                                    dr["Qty"] = 0;
                                    dr["FreeQty"] = 0;
                                }
                                DataRow drOrd = drOrds[0];
                                // The order line is reduced, in place in dsOrder, by what the
                                // invoice already holds for it. For example, order Qty 10 with 6
                                // invoiced leaves 4, and a new row is built for those 4.
                                drOrd["Qty"] = BrironexConvert.ToDecimal(drOrd["Qty"])
                                    - BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("Qty", "FKOrderID=" + dr["FKOrderID"].ToString() + " and FKOrderSrID=" + dr["FKOrderSrID"].ToString() + " and OrderSrNo=" + dr["OrderSrNo"].ToString()));
                                drOrd["FreeQty"] = BrironexConvert.ToDecimal(drOrd["FreeQty"])
                                    - BrironexConvert.ToDecimal(dsInvoice.Detail.ComputeSum("FreeQty", "FKOrderID=" + dr["FKOrderID"].ToString() + " and FKOrderSrID=" + dr["FKOrderSrID"].ToString() + " and OrderSrNo=" + dr["OrderSrNo"].ToString()));
                                if (BrironexConvert.ToDecimal(drOrd["Qty"]) > 0 || BrironexConvert.ToDecimal(drOrd["FreeQty"]) > 0)
                                {
                                    long SrNo = 0;
                                    // A local counter is passed in, so rows added here do not
                                    // count toward the caller's line limit. The location fills
                                    // both location parameters.
                                    DataSets.drDetail row = SetOrderRow(AllowNearExpiredProd, UseOrderScheme, UseOrderRate, UseMaxQtyLot, FreeQty
                                                            , AllowPartConvert, UseOrderBatchColor, ref SrNo, drOrd, FKLocationID, DecimalQty, FKLocationID);
                                    SetStockMessage(dsInvoice.Detail, 0, 0, row);
                                }
                            }
                        }
                    }
                    // Every message recorded for the added rows is set to issue what is available,
                    // and quantities and rates are applied once more.
                    foreach (DataSets.drStockMessage dr in dsMessages.StockMessage.Rows)
                    {
                        dr.IssueAvailable = true;
                    }
                    blSetLotQtyRates(!UseOrderScheme, DecimalQty, (FKLocationID > 0 ? true : false), AllowNearExpiredProd);
                }
            }
            // Split by stock location: a copy is taken, and lines at FKStockLocID are set aside in
            // the live dataset. The rest is saved when any line or billing head remains; otherwise
            // blGetData opens an empty document.
            if (FKStockLocSrID > 0)
            {
                DataSets.dsPurchase objDsPur = (DataSets.dsPurchase)dsInvoice.Copy();
                foreach (DataSets.drDetail dr1 in dsInvoice.Detail.Rows)
                {
                    if (BrironexConvert.ToInt64(dr1["FKLocationID"]) == FKStockLocID)
                    {
                        dr1["ModeForm"] = 2;
                    }
                }
                DataSets.drDetail[] drr = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2 ");
                DataSets.drBillingHead[] drB = dsInvoice.BillingHeadDtl.GetSelectedRows("ModeForm <> 2 ");
                if (drr.Length > 0 || drB.Length > 0)
                {
                    blCalculateExpression(dsInvoice, TranType);
                    SaveInvoice(dsInvoice, InvoiceDate, AllowNearExpiredProd, CustomerName, RegNo, Address, IndentNo, Remarks, dsMessage, TranAlias
                                    , ref ErrorMessage, AllowPartConvert, UseOrderScheme, ref InvoiceIDs, dsOrder, FKLocationID, UseOrderRate, UseMaxQtyLot, FreeQty, UseOrderBatchColor, DecimalQty, StmtPeriod);
                }
                else
                {
                    blGetData(0, 0, General.FormMode.New, false);
                }
                // The header from the copy is re-added and moved to the stock-location series.
                // This relies on the save path or blGetData leaving Transaction empty, so that
                // Transaction[0] is this header.
                dsInvoice.Transaction.Rows.Add(objDsPur.Transaction[0].ItemArray);
                DataSets.drTransaction dr = dsInvoice.Transaction[0];
                dr.FKSeriesID = FKStockLocSrID;
                blGetSetSeriesInfo(BrironexConvert.ToInt64(dr["FKSeriesID"]));
                // Only the copy's lines at the stock location are brought back; they are saved as
                // the second invoice if any remain in use.
                foreach (DataSets.drDetail dr1 in objDsPur.Detail.Rows)
                {
                    if (BrironexConvert.ToInt64(dr1["FKLocationID"]) == FKStockLocID)
                    {
                        dsInvoice.Detail.Rows.Add(dr1.ItemArray);
                    }
                }
                drr = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2 ");
                drB = dsInvoice.BillingHeadDtl.GetSelectedRows("ModeForm <> 2 ");
                if (drr.Length > 0 || drB.Length > 0)
                {
                    blCalculateExpression(dsInvoice, TranType);
                    SaveInvoice(dsInvoice, InvoiceDate, AllowNearExpiredProd, CustomerName, RegNo, Address, IndentNo, Remarks, dsMessage, TranAlias
                                    , ref ErrorMessage, AllowPartConvert, UseOrderScheme, ref InvoiceIDs, dsOrder, FKLocationID, UseOrderRate, UseMaxQtyLot, FreeQty, UseOrderBatchColor, DecimalQty, StmtPeriod);
                }
                else
                {
                    blGetData(0, 0, General.FormMode.New, false);
                }
            }
            else if (FKExemptedSrID > 0 && dsInvoice.Transaction[0].SeriesTaxType == "T")
            {
                DataSets.dsPurchase objDsPur = (DataSets.dsPurchase)dsInvoice.Copy();
                foreach (DataSets.drDetail dr1 in dsInvoice.Detail.Rows)
                {
                    if (BrironexConvert.ToBoolean(dr1["Exempted"]))
                    {
                        dr1["ModeForm"] = 2;
                    }
                }
                DataSets.drDetail[] drr = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2 ");
                DataSets.drBillingHead[] drB = dsInvoice.BillingHeadDtl.GetSelectedRows("ModeForm <> 2 ");
                if (drr.Length > 0 || drB.Length > 0)
                {
                    blCalculateExpression(dsInvoice, TranType);
                    SaveInvoice(dsInvoice, InvoiceDate, AllowNearExpiredProd, CustomerName, RegNo, Address, IndentNo, Remarks, dsMessage, TranAlias
                                    , ref ErrorMessage, AllowPartConvert, UseOrderScheme, ref InvoiceIDs, dsOrder, FKLocationID, UseOrderRate, UseMaxQtyLot, FreeQty, UseOrderBatchColor, DecimalQty, StmtPeriod);
                }
                else
                {
                    blGetData(0, 0, General.FormMode.New, false);
                }

                dsInvoice.Transaction.Rows.Add(objDsPur.Transaction[0].ItemArray);
                DataSets.drTransaction dr = dsInvoice.Transaction[0];
                dr.FKSeriesID = FKExemptedSrID;
                blGetSetSeriesInfo(BrironexConvert.ToInt64(dr["FKSeriesID"]));
                foreach (DataSets.drDetail dr1 in objDsPur.Detail.Rows)
                {
                    if (BrironexConvert.ToBoolean(dr1["Exempted"]))
                    {
                        dsInvoice.Detail.Rows.Add(dr1.ItemArray);
                    }
                }
                drr = dsInvoice.Detail.GetSelectedRows("ModeForm <> 2 ");
                drB = dsInvoice.BillingHeadDtl.GetSelectedRows("ModeForm <> 2 ");
                if (drr.Length > 0 || drB.Length > 0)
                {
                    blCalculateExpression(dsInvoice, TranType);
                    SaveInvoice(dsInvoice, InvoiceDate, AllowNearExpiredProd, CustomerName, RegNo, Address, IndentNo, Remarks, dsMessage, TranAlias
                                    , ref ErrorMessage, AllowPartConvert, UseOrderScheme, ref InvoiceIDs, dsOrder, FKLocationID, UseOrderRate, UseMaxQtyLot, FreeQty, UseOrderBatchColor, DecimalQty, StmtPeriod);
                }
                else
                {
                    blGetData(0, 0, General.FormMode.New, false);
                }
            }
            else
            {
                // With no split, the whole invoice is saved once.
                SaveInvoice(dsInvoice, InvoiceDate, AllowNearExpiredProd, CustomerName, RegNo, Address, IndentNo, Remarks, dsMessage, TranAlias
                                , ref ErrorMessage, AllowPartConvert, UseOrderScheme, ref InvoiceIDs, dsOrder, FKLocationID, UseOrderRate, UseMaxQtyLot, FreeQty, UseOrderBatchColor, DecimalQty, StmtPeriod);
            }
        }
        /// <summary>
        /// Saves one invoice and turns the outcome into message rows. Overdue and credit-limit
        /// texts go into Messages under those names. A non-empty XML from a blocked save goes into
        /// Warnings, and any ErrorMessage text goes into Messages under Header. The dsInvoice
        /// parameter hides the inherited field inside this method.
        /// </summary>
        private void SaveInvoice(DataSets.dsPurchase dsInvoice, DateTime InvoiceDate, bool AllowNearExpiredProd, string CustomerName, string RegNo, string Address, string IndentNo, string Remarks
            , DataSets.dsMessage dsMessage, string TranAlias, ref string ErrorMessage, bool AllowPartConvert, bool UseOrderScheme, ref string InvoiceIDs, DataSet dsOrder, long FKLocationID, bool UseOrderRate, bool UseMaxQtyLot, bool FreeQty, bool UseOrderBatchColor, bool DecimalQty, short StmtPeriod)
        {
            string OverDueMessage = "", CreditLimitMessage = "";
            string ConvertedXml = SaveConvertedInvoice(InvoiceDate, CustomerName, RegNo, Address, IndentNo, Remarks, dsInvoice, AllowNearExpiredProd, ref OverDueMessage
                            , ref CreditLimitMessage, TranAlias, ref ErrorMessage, AllowPartConvert, dsMessage, UseOrderScheme, ref InvoiceIDs, dsOrder, FKLocationID, UseOrderRate, UseMaxQtyLot, FreeQty, UseOrderBatchColor, DecimalQty, StmtPeriod);
            if (OverDueMessage != "")
            {
                DataSets.drMessage drmsg = dsMessage.Messages.GetNewRow();
                drmsg.Message = OverDueMessage;
                drmsg.MessageCenter = "Overdue";
                dsMessage.Messages.AddRow(drmsg);
            }
            if (CreditLimitMessage != "")
            {
                DataSets.drMessage drmsg = dsMessage.Messages.GetNewRow();
                drmsg.Message = CreditLimitMessage;
                drmsg.MessageCenter = "CreditLimit";
                dsMessage.Messages.AddRow(drmsg);
            }
            if (ConvertedXml != "")
            {
                DataSets.drMessage drmsg = dsMessage.Warnings.GetNewRow();
                drmsg.Message = ConvertedXml;
                drmsg.MessageCenter = CreditLimitMessage;
                dsMessage.Warnings.AddRow(drmsg);
            }
            if (ErrorMessage != "")
            {
                DataSets.drMessage drmsg = dsMessage.Messages.GetNewRow();
                drmsg.Message = ErrorMessage;
                drmsg.MessageCenter = "Header";
                dsMessage.Messages.AddRow(drmsg);
            }
        }
        /// <summary>
        /// Finishes totals and payment, sets the status, then validates and saves in up to three
        /// passes. Stock shortages are resolved or discarded, SINV invoices must clear overdue and
        /// credit checks, and the saved ID is appended to InvoiceIDs. The return value is the
        /// invoice XML when those checks block the save, otherwise empty, and the dataset is always
        /// reset to a new document at the end.
        /// </summary>
        private string SaveConvertedInvoice(DateTime InvoiceDate, string CustomerName, string RegNo, string Address, string IndentNo, string Remarks
            , DataSets.dsPurchase dsInvoice, bool AllowNearExpiredProd, ref string OverDueMessage, ref string CreditLimitMessage, string TranAlias, ref string ErrorMessage
            , bool AllowPartConvert, DataSets.dsMessage dsMsg, bool UseOrderScheme, ref string InvoiceIDs, DataSet dsOrder, long FKLocationID, bool UseOrderRate, bool UseMaxQtyLot, bool FreeQty, bool UseOrderBatchColor, bool DecimalQty, short StmtPeriod)
        {
            string ConvertedXML = "";
            long nResult = 0;
            blCalculateExpressionAdj();
            // Totals are set both before and after billing heads are calculated, because billing
            // heads read and change the amounts the grid totals show.
            blSetTotalForGrid();
            blCalcBillingHead();
            blSetTotalForGrid(); // For making total amount in grid
            blSetPaymentOptions();
            DataSets.drTransaction drTran = dsInvoice.Transaction[0];
            // Status is U only for document type B when either cash-counter payment applies with
            // cash, credit or card, or credit bills go to the counter with no advance or posted
            // adjustment, no statement period and PCExists 0. Any other case gives A.
            drTran.TrnStatus = (drTran.DocType == 'B' && (SystemClass.General.objSystemDef.CashAtPaymentCounter && (drTran.Cash || drTran.Credit || drTran.CreditCard)
                        || SystemClass.General.objSystemDef.CrBillsInPymtCounter
                        && drTran.Credit && drTran.AdvanceAdjAmt == 0 && drTran.AdjPostAmt == 0
                        && StmtPeriod == 0 // StatementPeriods 0:No 1:Weekly 2:BiWeek
                        && BrironexConvert.ToInt16(drTran["PCExists"]) == 0)) ? "U" : "A";

            // i counts passes: a result of -2 starts another pass, up to three, and any other
            // result ends the loop.
            int i = 1; //i = Counter to get out of loop after successfull loop
            while (i < 4)
            {
                // The result of this class's blValidData is not used directly; the code below
                // reads the dsMessages it fills.
                blValidData(AllowNearExpiredProd);
                if (dsMessages.StockMessage.Count > 0)
                {
                    string xPack = "";
                    int L = 0;
                    foreach (DataSets.drStockMessage dr in dsMessages.StockMessage.Rows)
                    {
                        // With AllowPartConvert, short lines issue what is available. Otherwise
                        // they are discarded and a not-in-stock error names the product.
                        // Stored-procedure and footer checks are then rerun on the adjusted lines.
                        if (AllowPartConvert)
                        {
                            dr.IssueAvailable = true;
                        }
                        else
                        {
                            dr.Discard = true;
                            blSetErrorMessage(dsMsg, dr.NameToDisplay, GlobalError.GetMessage("NtStkAvail"));
                        }
                    }
                    blSetLotQtyRates(!UseOrderScheme, DecimalQty, (FKLocationID > 0 ? true : false), AllowNearExpiredProd);
                    blValidateSP(ref xPack, ref L);
                    blValidateFooter(ref xPack, ref L);
                }
                // Remaining messages are merged into the caller's messages and the save is skipped
                // with result -1.
                if (dsMessages.Messages.Count > 0)
                {
                    dsMsg.Messages.Merge(dsMessages.Messages);
                    nResult = -1;
                }
                else
                {
                    if (TranAlias == "SINV")
                    {
                        OverDueMessage = "";
                        CreditLimitMessage = "";
                        // A blocked SINV gets result -100 and its XML is returned. Otherwise it is
                        // saved without new lot numbers or message display.
                        if (!blCheckOverDue(ref OverDueMessage, ref CreditLimitMessage))
                        {
                            nResult = -100;
                            ConvertedXML = dsInvoice.GetXml();
                        }
                        else
                        {
                            nResult = blSaveData(false, false, ref ErrorMessage);
                            // The saved ID and series are appended, each right-padded with spaces
                            // to 20 characters, after a comma and separated by a colon; ID 57 on
                            // series 3 adds ",57" plus 18 spaces, then ":3" plus 19 spaces.
                            InvoiceIDs += "," + dsInvoice.Tables[0].Rows[0]["PKInvID"].ToString().PadRight(20, ' ') + ":" + dsInvoice.Tables[0].Rows[0]["FKSeriesID"].ToString().PadRight(20, ' ');
                        }
                    }
                    else
                    {
                        nResult = blSaveData(false, false, ref ErrorMessage);
                        InvoiceIDs += "," + dsInvoice.Tables[0].Rows[0]["PKInvID"].ToString().PadRight(20, ' ') + ":" + dsInvoice.Tables[0].Rows[0]["FKSeriesID"].ToString().PadRight(20, ' ');
                    }
                    BL.Main.blView objView = new BL.Main.blView(ConnectionString, objSystemDef, objReturnTypes);
                    // The save result and series are passed to blUpdateTrnStatusFromConvert even
                    // when the result is not positive.
                    objView.blUpdateTrnStatusFromConvert(nResult, BrironexConvert.ToInt64(dsInvoice.Tables[0].Rows[0]["FKSeriesID"]));
                }
                if (nResult == -2)
                {
                    i += 1;
                }
                else
                {
                    i = 4;
                }
            }
            // Resetting to a new document clears the saved invoice so the caller can start the
            // next header.
            blGetData(0, 0, General.FormMode.New, false);

            return ConvertedXML;

        }
        /// <summary>
        /// Returns false when the customer must not be billed. An overdue invoice always fills
        /// OverDueMessage but blocks only when OverDueFlag is 1; a credit limit passed always
        /// blocks. OverDueMessage is cleared here, while CreditLimitMessage keeps whatever value
        /// the caller passed in unless the credit check sets it.
        /// </summary>
        public bool blCheckOverDue(ref string OverDueMessage, ref string CreditLimitMessage)
        {
            OverDueMessage = "";
            bool okay = true;
            // Overdue invoices are looked up only when the header or system settings have a
            // positive overdue day count.
            if (dsInvoice.Transaction[0].OverDueDays > 0 || objSystemDef.MaxOverDueDays > 0)
            {
                DataSet ds = blCheckOverDues();
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = ds.Tables[0].Rows[0];
                        // The message describes the first overdue invoice returned, with its date
                        // as dd/MM/yyyy and its net and due amounts on a second line.
                        OverDueMessage = "Customer " + dsInvoice.Transaction[0].Party
                                            + " Invoice No. " + BrironexConvert.ToString(dr["SalesInvNo"])
                                            + " Dated " + BrironexConvert.ToDateTime(dr["SalesInvDate"]).ToString("dd/MM/yyyy")
                                            + " is Over Due" +
                                            "\r\nNet Amount = " + BrironexConvert.ToDecimal(dr["NetAmt"]).ToString()
                                            + " Due Amt = " + BrironexConvert.ToDecimal(dr["DueAmt"]).ToString();
                        if (objSystemDef.OverDueFlag == 1)
                        {
                            okay = false;
                        }
                    }
                }
            }

            decimal CrAmtt;
            if (okay)
            {
                CrAmtt = 0;
                // The credit check runs only when overdue did not block; CrAmtt receives the
                // credit amount for the message.
                if (blCheckOverLimit(ref CrAmtt))
                {
                    CreditLimitMessage = "Credit Amount Is More Than Credit Limit for Customer " + dsInvoice.Transaction[0].Party
                                        + " Credit Amt.: " + CrAmtt.ToString();
                    okay = false;
                }
            }
            else
            {
                okay = false;
            }
            return okay;
        }
        /// <summary>
        /// Lists sales orders that can be pulled into an invoice, filtered by customer, document
        /// type, date, refer-by, series and the user's location. Names and values are listed in the
        /// same order, one value for each name.
        /// </summary>
        public DataSet blSalesOrdNoGet(long CustomerID, char DocType, DateTime EntryDate, long FKReferByID, bool SepInv, long InvFKSeriesID, bool OnlyDocType)
        {
            string[] strVarToHold = { "CustomerID", "DocType", "FKLocationID", "EntryDate", "FKReferByID", "SepInv", "OnlyDocType", "InvFKSeriesID" };
            object[] objValues = { CustomerID, DocType, objSystemDef.UserLocationID, EntryDate, FKReferByID, SepInv, OnlyDocType, InvFKSeriesID };
            return GlobalConnection.GetDataSet("uspSalesOrdNoGet", strVarToHold, objValues, ConnectionString);
        }
        /// <summary>
        /// Lists challans in a date range for a series. An empty party filter is sent as DBNull, so
        /// the procedure receives NULL rather than an empty string.
        /// </summary>
        public DataSet blGetChallanList(DateTime FromDate, DateTime ToDate, string PartyFilter, long mSerieID)
        {
            string[] strVarToHold = { "FromDate", "ToDate", "PartyFilter", "mSeriesID" };
            object[] objValues = { FromDate, ToDate, PartyFilter, mSerieID };
            if (PartyFilter == "")
            {
                objValues[2] = DBNull.Value;
            }
            return GlobalConnection.GetDataSet("uspGetChallanList", strVarToHold, objValues, ConnectionString);
        }
        /// <summary>
        /// Lists credit notes in a date range for a series; the party filter is passed exactly as
        /// given, even when empty.
        /// </summary>
        public DataSet blGetCRNoteList(DateTime FromDate, DateTime ToDate, string PartyFilter, long mSerieID)
        {
            string[] strVarToHold = { "FromDate", "ToDate", "PartyFilter", "mSeriesID" };
            object[] objValues = { FromDate, ToDate, PartyFilter, mSerieID };
            return GlobalConnection.GetDataSet("uspGetCRNoteList", strVarToHold, objValues, ConnectionString);
        }
        /// <summary>
        /// Runs the challan-to-invoice conversion in the database. Several argument names differ
        /// from their parameter names: InvSeriesID goes to InvFKSeriesID, FilterAdjCrNote to
        /// AdjCrNote and ExemptedSeriesID to FKExemptedSrID.
        /// </summary>
        public DataSet blConvertChallanList(string FilterInvoice, string FilterCrNote, DateTime InvDate, long FKUserID
            , decimal InvoiceNetAmt, long InvSeriesID, bool UsePriceList, string FilterAdjCrNote, long ExemptedSeriesID)
        {
            string[] strVarToHold = {"FilterInvoice","FilterCrNote","InvDate","FKUserID","InvoiceNetAmt","InvFKSeriesID","UsePriceList"
                                    , "AdjCrNote", "FKExemptedSrID" };
            object[] objValues = { FilterInvoice, FilterCrNote, InvDate, FKUserID, InvoiceNetAmt, InvSeriesID, UsePriceList, FilterAdjCrNote
                                 ,ExemptedSeriesID};
            return GlobalConnection.GetDataSet("uspConvertChallanList", strVarToHold, objValues, ConnectionString);
        }
        /// <summary>
        /// Each ticked credit note's customer must have at least one ticked challan; one Credit
        /// Note message is added for each customer that has none. A null or empty challan or
        /// credit-note set adds no messages.
        /// </summary>
        public DataSets.dsMessage blValidateConvertToChallan(DataSet dsChallan, DataSet dsCrNote)
        {
            dsMessages = new DataSets.dsMessage();
            if (dsChallan != null && dsChallan.Tables.Count > 0)
            {
                if (dsChallan.Tables[0].Rows.Count > 0)
                {
                    if (dsCrNote != null && dsCrNote.Tables.Count > 0)
                    {
                        if (dsCrNote.Tables[0].Rows.Count > 0)
                        {
                            DataRow[] drCheckedDetails = dsCrNote.Tables[0].Select("CheckIt=1");
                            if (drCheckedDetails != null)
                            {
                                foreach (DataRow drCheckedDetail in drCheckedDetails)
                                {
                                    DataRow[] drChk = dsChallan.Tables[0].Select("CheckIt=1 and FKCustomerID="
                                                        + BrironexConvert.ToInt64(drCheckedDetail["FKCustomerID"]).ToString());
                                    if (drChk == null || drChk.Length == 0)
                                    {
                                        DataSets.drMessage drMsg = dsMessages.Messages.GetNewRow();
                                        drMsg.MessageCenter = "Credit Note";
                                        drMsg.Message = "Party '" + drCheckedDetail["Customer"].ToString() + "' does not exists in Challan.";
                                        dsMessages.Messages.AddRow(drMsg);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dsMessages;
        }

        #region Counter Sales
        /// <summary>
        /// Loads counter-sales data for a date and series in two calls: mType 1 fills Transaction
        /// and mType 2 fills Detail.
        /// </summary>
        public void blGetCounterSalesTrnDtl(DataSets.dsPurchase dsInvoice, DateTime EntryDate, long FKSeriesID)
        {
            string[] strVarToHold = { "EntryDate", "mType", "FKSeriesID" };
            object[] objValues = { EntryDate, 1, FKSeriesID };
            GlobalConnection.GetDataTable(dsInvoice.Transaction, "uspGetCounterSalesTrnDtl", strVarToHold, objValues, ConnectionString);
            objValues = new object[] { EntryDate, 2, FKSeriesID };
            GlobalConnection.GetDataTable(dsInvoice.Detail, "uspGetCounterSalesTrnDtl", strVarToHold, objValues, ConnectionString);
        }
        /// <summary>
        /// Loads Detail only, with mType 2 and AllDetail true.
        /// </summary>
        public void blGetCounterSalesDtl(DataSets.dsPurchase dsInvoice, DateTime EntryDate, long FKSeriesID)
        {
            string[] strVarToHold = { "EntryDate", "mType", "FKSeriesID", "AllDetail" };
            object[] objValues = { EntryDate, 2, FKSeriesID, true };
            GlobalConnection.GetDataTable(dsInvoice.Detail, "uspGetCounterSalesTrnDtl", strVarToHold, objValues, ConnectionString);
        }
        /// <summary>
        /// Loads Detail with mType 3 from the same procedure.
        /// </summary>
        public void blGetCounterSales(DataSets.dsPurchase dsInvoice, DateTime EntryDate, long FKSeriesID)
        {
            string[] strVarToHold = { "EntryDate", "mType", "FKSeriesID" };
            object[] objValues = { EntryDate, 3, FKSeriesID };
            GlobalConnection.GetDataTable(dsInvoice.Detail, "uspGetCounterSalesTrnDtl", strVarToHold, objValues, ConnectionString);
        }
        /// <summary>
        /// Sends the dataset as XML with the new series, date and user plus the old series and ID,
        /// and returns the ID the procedure reports.
        /// </summary>
        public long blCounterSalesToInv(DataSet dsInvoice, long NewFKSeriesID, DateTime NewDate, long FKUserID, long OldFKSeriesID, long OldID)
        {
            object result = 0;
            string[] strVarToHold = { "AddData", "NewFKSeriesID", "NewDate", "FKUserID", "OldFKSeriesID", "OldID" };
            object[] objValues = { dsInvoice.GetXml(), NewFKSeriesID, NewDate, FKUserID, OldFKSeriesID, OldID };
            result = GlobalConnection.ExecuteSPReturnId("uspCounterSalesToInv", strVarToHold, objValues, result, ConnectionString);
            return Convert.ToInt64(result);
        }
        /// <summary>
        /// Same as above, adding the cash, credit and card split and the cash discount. CardDate is
        /// passed through exactly as given.
        /// </summary>
        public long blCounterSalesToInv(DataSet dsInvoice, long NewFKSeriesID, DateTime NewDate, long FKUserID, long OldFKSeriesID, long OldID
                    , decimal CashAmt, decimal CreditAmt, decimal CardAmt, string CardNo, object CardDate, long FKCardTypeID
                    , decimal CashDisc, string CashDiscType, decimal CashDiscAmt)
        {
            object result = 0;
            string[] strVarToHold = { "AddData", "NewFKSeriesID", "NewDate", "FKUserID", "OldFKSeriesID", "OldID"
                                    ,"CashAmt", "CreditAmt", "CardAmt","CardNo", "CardExpDate", "FKCardTypeID"
                                    ,"CashDisc","CashDiscType","CashDiscAmt"};
            object[] objValues = { dsInvoice.GetXml(), NewFKSeriesID, NewDate, FKUserID, OldFKSeriesID, OldID
                                        ,CashAmt, CreditAmt, CardAmt,CardNo, CardDate,FKCardTypeID
                                        ,CashDisc,CashDiscType,CashDiscAmt};
            result = GlobalConnection.ExecuteSPReturnId("uspCounterSalesToInv", strVarToHold, objValues, result, ConnectionString);
            return Convert.ToInt64(result);
        }
        /// <summary>
        /// Sets the reference check that blSetBaseProperties turns off, so it has to be called
        /// after that method to take effect.
        /// </summary>
        public void blSetValidateRef(bool Validate)
        {
            ValidateRefrences = Validate;
        }
        #endregion
        #region LRNO

        /// <summary>
        /// Updates transport details of a saved invoice, identified by ID and series, through
        /// uspEditLRNo. RoadPermit is stored as PermitNo.
        /// </summary>
        public void blSetLRData(long nUID, long FKSeriesID, string LRNo, DateTime LRdate, int NoOfCases
            , long CarrierID, string RoadPermit, DateTime Deliverydate, DateTime CreditDate)
        {
            string[] strVarToHold = {"ID","FKSeriesID","LRNO","LRDate","NoOfCases","CarrierID","PermitNo","Deliverydate","CreditDate"};
            object[] objValues = { nUID, FKSeriesID, LRNo, LRdate, NoOfCases, CarrierID, RoadPermit, Deliverydate, CreditDate };

            GlobalConnection.ExecuteSP("uspEditLRNo", strVarToHold, objValues, ConnectionString);
        }

        #endregion

        /// <summary>
        /// Invoice details for SINV in a date range for the current user, filtered by OrderFlag;
        /// the overloads below differ only in the extra filters they send.
        /// </summary>
        public DataSet blSalesInvDtlGetAll(DateTime FromDate, DateTime ToDate, string OrderFlag)
        {
            string[] strVarToHold = { "TranAlias", "FromDate", "ToDate", "FKUserID", "OrderFlag" };
            object[] objValues = { "SINV", FromDate, ToDate, objSystemDef.UserID, OrderFlag };
            return GlobalConnection.GetDataSet("uspSalesInvDtlGetAll", strVarToHold, objValues, ConnectionString);
        }

        public DataSet blSalesInvDtlGetAll(DateTime FromDate, DateTime ToDate, string OrderFlag, bool CheckBranchLoc)
        {
            string[] strVarToHold = { "TranAlias", "FromDate", "ToDate", "FKUserID", "OrderFlag", "CheckBranchLoc" };
            object[] objValues = { "SINV", FromDate, ToDate, objSystemDef.UserID, OrderFlag, CheckBranchLoc };
            return GlobalConnection.GetDataSet("uspSalesInvDtlGetAll", strVarToHold, objValues, ConnectionString);
        }

        /// <summary>
        /// Lists invoices to be delivered in the range for the current user.
        /// </summary>
        public DataSet blSalesInvDelivered(DateTime FromDate, DateTime ToDate, string OrderFlag)
        {
            string[] strVarToHold = { "FromDate", "ToDate", "FKUserID", "OrderFlag" };
            object[] objValues = { FromDate, ToDate, objSystemDef.UserID, OrderFlag };
            return GlobalConnection.GetDataSet("uspInvToBeDeliveredDtl", strVarToHold, objValues, ConnectionString);
        }

        public DataSet blSalesInvDtlGetAll(DateTime FromDate, DateTime ToDate, bool DateModified = false)
        {
            string[] strVarToHold = { "TranAlias", "FromDate", "ToDate", "FKUserID", "DateModified" };
            object[] objValues = { "SINV", FromDate, ToDate, objSystemDef.UserID, DateModified };
            return GlobalConnection.GetDataSet("uspSalesInvDtlGetAll", strVarToHold, objValues, ConnectionString);
        }
        /// <summary>
        /// Lists sales return details in the range for the current user.
        /// </summary>
        public DataSet blSalesRtnInvDtlGetAll(DateTime FromDate, DateTime ToDate)
        {
            string[] strVarToHold = { "FromDate", "ToDate", "FKUserID" };
            object[] objValues = { FromDate, ToDate, objSystemDef.UserID };
            return GlobalConnection.GetDataSet("uspSalesInvRetDtlGetAll", strVarToHold, objValues, ConnectionString);
        }


        /// <summary>
        /// Same as the DateModified overload, plus product and location filter tables passed as
        /// parameter values.
        /// </summary>
        public DataSet blSalesInvDtlGetAll(DateTime FromDate, DateTime ToDate, DataTable ProductFilter, DataTable LocationFilter, bool DateModified = false)
        {
            string[] strVarToHold = { "TranAlias", "FromDate", "ToDate", "FKUserID", "DateModified", "ProductFilter", "LocationFilter" };
            object[] objValues = { "SINV", FromDate, ToDate, objSystemDef.UserID, DateModified, ProductFilter, LocationFilter };
            return GlobalConnection.GetDataSet("uspSalesInvDtlGetAll", strVarToHold, objValues, ConnectionString);
        }

        public DataSet blSalesRtnInvDtlGetAll(DateTime FromDate, DateTime ToDate, DataTable ProductFilter, DataTable LocationFilter)
        {
            string[] strVarToHold = { "FromDate", "ToDate", "FKUserID", "ProductFilter", "LocationFilter" };
            object[] objValues = { FromDate, ToDate, objSystemDef.UserID, ProductFilter, LocationFilter };
            return GlobalConnection.GetDataSet("uspSalesInvRetDtlGetAll", strVarToHold, objValues, ConnectionString);
        }



        /// <summary>
        /// Returns the quantity still due on one sales order line, read as a single scalar from
        /// uspGetDueQtyforSalesOrd.
        /// </summary>
        public override decimal blGetOrderDueQty(long FKSeriesID, long FKInvID, long SrNo)
        {
            string[] strVarToHold = { "FKSeriesID", "PKID", "SrNo" };
            object[] objValues = { FKSeriesID, FKInvID, SrNo };
            return BrironexConvert.ToDecimal(GlobalConnection.GetScallerValue("uspGetDueQtyforSalesOrd", strVarToHold, objValues, ConnectionString));
        }

        /// <summary>
        /// Lists transport receipt numbers in the date range.
        /// </summary>
        public DataSet blGetLRNoList(DateTime DateFrom, DateTime DateUpto)
        {
            string[] strVarToHold = { "DateFrom", "DateUpto" };
            object[] objValues = { DateFrom, DateUpto };
            return GlobalConnection.GetDataSet("uspGetLRNo", strVarToHold, objValues, ConnectionString);
        }

        /// <summary>
        /// Rebuilds one exported invoice in dsInvoice without saving it. Party, product and unique
        /// IDs are mapped to local records, lines are linked to pending orders and challans, rates
        /// may be converted to tax-inclusive, and adjustments and billing heads are copied.
        /// Problems are collected into the header Remarks. The method returns true when any line or
        /// billing head was added.
        /// </summary>
        public bool blSalesInvImport(DataSet dsExport, DataSet dsImportIDs, DataSets.dsInvoiceList dsPenChallan, DataRow drExpTrn, char DocType, long FKVendorID
               , DateTime EntryDate, long FKSeriesID, string PartyName, long FKPostingID
                         , bool CSVDocA1, bool CSVA1GST, bool CSVDocS1, bool XML, bool ImportAsDraft, long FKTaxID, string TaxCode, bool ImportBarcode, string ExciseType, bool IsSameTransaction)
        {
            string ErrorMessage = "";
            BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            CommonUI.blTaxMas objTaxMas = new CommonUI.blTaxMas(ConnectionString, objSystemDef, objReturnTypes);
            // objDsPur points at the inherited dsInvoice itself, so every write below changes that
            // dataset.
            DataSets.dsPurchase objDsPur = dsInvoice;
            bool RatesIncludingTax = GeneralClass.BrironexConvert.ToBoolean(drExpTrn["RatesInclTax"]);

            DataSets.dsInvoiceList dsOrder = new DataSets.dsInvoiceList();
            DataRow drTrn = objDsPur.Tables[0].NewRow();
            objDsPur.Tables[0].Rows.Add(drTrn);
            drTrn["PKInvID"] = 0;
            drTrn["FKSeriesID"] = FKSeriesID;
            blGetSetSeriesInfo(GeneralClass.BrironexConvert.ToInt64(drTrn["FKSeriesID"]));
            // Importing the same transaction keeps its entry number and date. Otherwise the entry
            // number is 0 and the given date is combined with the current time of day.
            if (IsSameTransaction)
            {
                drTrn["EntryNo"] = drExpTrn["EntryNo"];
                drTrn["EntryDate"] = drExpTrn["EntryDate"];
            }
            else
            {
                drTrn["EntryNo"] = 0;
                drTrn["EntryDate"] = EntryDate.Date + DateTime.Now.TimeOfDay;
            }

            // With the same transaction and no party given, the party is found by exported name
            // and alias, and FKPostingID comes back by ref.
            if (IsSameTransaction && FKVendorID == 0)
            {
                drTrn["FKPartyID"] = blGetPartyID(drExpTrn["PartyName"].ToString(), drExpTrn["PartyAlias"].ToString(), ref FKPostingID);
                FKVendorID = GeneralClass.BrironexConvert.ToInt64(drTrn["FKPartyID"]);
                drTrn["Party"] = drExpTrn["PartyName"];
                drTrn["FKPostAccID"] = FKPostingID;
            }
            else
            {
                drTrn["FKPartyID"] = FKVendorID;
                drTrn["Party"] = PartyName;
                drTrn["FKPostAccID"] = FKPostingID;
            }
            blSetPartyDtl(dsParty, FKVendorID, GeneralClass.BrironexConvert.ToInt64(drTrn["FKLocationID"]));
            blSetPartyReferBy();
            drTrn["CustomerType"] = (FKVendorID == objSystemDef.WalkInCustomer ? "W" : "R");

            drTrn["TradeDisc"] = drExpTrn["TradeDiscAmt"];
            drTrn["LotDisc"] = BrironexConvert.ToDecimal(drExpTrn["LotDiscAmt"]);
            drTrn["CashDiscAmt"] = BrironexConvert.ToDecimal(drExpTrn["CashDiscAmt"]);
            if (ImportAsDraft)
            {
                drTrn["DraftMode"] = true;
            }
            else
            {
                drTrn["DraftMode"] = false;
            }
            drTrn["FKUserID"] = objSystemDef.UserID;
            drTrn["PRINT_COUNT"] = 0;
            drTrn["RoundOfDiff"] = drExpTrn["RoundOfDiff"];
            drTrn["CashAmt"] = drExpTrn["CashAmt"];
            drTrn["Credit"] = drExpTrn["IsCreditInv"];
            drTrn["CreditAmt"] = drExpTrn["CreditAmt"];
            drTrn["CreditDate"] = drExpTrn["CreditDate"];
            drTrn["Cheque"] = drExpTrn["IsCheque"];
            drTrn["ChequeNo"] = drExpTrn["ChequeNo"];
            drTrn["ChequeAmt"] = drExpTrn["ChequeAmt"];
            drTrn["ChequeDate"] = drExpTrn["ChequeDate"];
            drTrn["FKBankChequeId"] = drExpTrn["BankChequeId"];
            drTrn["CreditCard"] = drExpTrn["IsCreditCard"];
            drTrn["CreditCardAmt"] = drExpTrn["CreditCardAmt"];
            drTrn["CreditCardNo"] = drExpTrn["CreditCardNo"];
            drTrn["CreditCardDate"] = drExpTrn["CreditCardDate"];
            drTrn["FKBankCreditCardID"] = drExpTrn["BankCreditCardID"];
            drTrn["ThroughBank"] = drExpTrn["IsThroughBank"];
            drTrn["ThroughBankAmt"] = drExpTrn["ThroughBankAmt"];
            drTrn["FKBankThroughBankID"] = drExpTrn["ThroughBankID"];
            drTrn["FKTaxID"] = FKTaxID;
            drTrn["TaxCode"] = TaxCode;



            // Exported remarks start the error text, so the final Remarks hold them followed by
            // any import problems. The "Product Not Imported" heading is added only when this text
            // is still empty.
            if (drExpTrn.Table.Columns.Contains("Remarks"))
            {
                ErrorMessage = BrironexConvert.ToString(drExpTrn["Remarks"]);
            }

            if (dsExport.Tables[1].Rows.Count > 0)
            {
                DataRow[] drs = new DataRow[] { };
                drs = dsExport.Tables[1].Select("ID = " + BrironexConvert.ToInt64(drExpTrn["ID"]).ToString()
                                + " And IsNull(FKSeriesID,0) = " + BrironexConvert.ToInt64(drExpTrn["SeriesID"]).ToString());
                // Pending orders for the party are loaded once, with document type B looked up as
                // O, and lines claim them below.
                blGetOrder(dsOrder, FKVendorID, EntryDate, (DocType == 'B' ? 'O' : DocType), "A");
                foreach (DataRow dr in drs)
                {
                    // A product ID of 0 after mapping means it was not found; the line is listed
                    // by display name and skipped.
                    dr["FKProdID"] = SetID(dsImportIDs, "Product", GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]), GeneralClass.BrironexConvert.ToString(dr["Alias"]), XML,
                        GeneralClass.BrironexConvert.ToString(dr["NameToDisplay"])); //for fetching transaction with productalias only
                    if (GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]) == 0)
                    {
                        if (ErrorMessage.Length == 0)
                        {
                            ErrorMessage = "Product Not Imported:\r\n";
                        }
                        ErrorMessage = ErrorMessage + GeneralClass.BrironexConvert.ToString(dr["NameToDisplay"]) + "\r\n";
                    }
                    else
                    {
                        DataSets.drDetail row = objDsPur.Detail.GetNewRow();
                        dr["Batch"] = GeneralClass.BrironexConvert.ToString(dr["Batch"]).Replace("'", "");
                        // An order line with the same product, batch and colour is linked, then
                        // removed from the list so a later line cannot claim it too.
                        DataRow[] drOrd = dsOrder.Tables[0].Select("FKProdID=" + GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]).ToString() + "And ISNULL(Batch,'')='" + GeneralClass.BrironexConvert.ToString(dr["Batch"]).Replace("'", "''") + "' And ISNULL(Color,'') = '" + GeneralClass.BrironexConvert.ToString(dr["Color"]).Replace("'", "''") + "'");
                        if (drOrd.Length > 0)
                        {
                            row["FKOrderID"] = drOrd[0]["ID"];
                            row["FKOrderSrID"] = drOrd[0]["FKSeriesID"];
                            row["OrderSrNo"] = drOrd[0]["SrNo"];
                            dsOrder.Tables[0].Rows.Remove(drOrd[0]);
                        }
                        else
                        {
                            row["FKOrderID"] = 0;
                            row["FKOrderSrID"] = 0;
                            row["OrderSrNo"] = 0;
                        }
                        DataRow[] drPr = new DataRow[] { };
                        // For SINV only, a pending challan with the same serial number, reference
                        // and product is linked; otherwise the challan links are zero.
                        if (TranAlias == "SINV")
                        {
                            drPr = dsPenChallan.Tables[0].Select("SrNo<>0 And  SrNo=" + BrironexConvert.ToInt64(dr["ChallanSrNo"]).ToString()
                                  + "And IsNull(RefNo,'') <> '' And RefNo='" + dr["ChallanNo"].ToString().Replace("'", "''") + "' And  FKProdID="
                                  + BrironexConvert.ToInt64(dr["FKProdID"]).ToString());
                            if (drPr.Length > 0)
                            {
                                row["FKChallanID"] = drPr[0]["ID"];
                                row["FKChallanSrID"] = drPr[0]["FKSeriesID"];
                                row["ChallanSrNo"] = drPr[0]["SrNo"];
                                if (row.Table.Columns.Contains("ChallanDate"))
                                {
                                    row["ChallanDate"] = drPr[0]["EntryDate"];
                                }
                            }
                            else
                            {
                                row["FKChallanID"] = 0;
                                row["FKChallanSrID"] = 0;
                                row["ChallanSrNo"] = 0;
                            }
                        }
                        row["ID"] = 0;
                        row["FKSeriesID"] = 0;
                        row["SrNo"] = dr["SrNo"];
                        row["Barcode"] = dr["Barcode"];
                        row["FKProdID"] = dr["FKProdID"];
                        blGetSetProductDetails(row, false, false, false, true, true, true);
                        // The series tax type decides which lines are kept: A keeps all, T keeps
                        // non-exempted lines and E keeps exempted ones. Rejected lines are listed
                        // as Exempted or Taxable.
                        if ((BrironexConvert.ToString(drTrn["SeriesTaxType"]) == "A"
                            || (BrironexConvert.ToString(drTrn["SeriesTaxType"]) == "T" && !BrironexConvert.ToBoolean(row["Exempted"])))
                            || (BrironexConvert.ToString(drTrn["SeriesTaxType"]) == "E" && BrironexConvert.ToBoolean(row["Exempted"])))
                        {
                            row["NameToPrint"] = dr["NameToPrint"];
                            row["Batch"] = dr["Batch"];
                            row["Color"] = dr["Color"];
                            row["MRP"] = dr["MRP"];
                            row["Rate"] = dr["Rate"];
                            string billingrate = GeneralClass.BrironexConvert.ToString(drTrn["BillingRate"]);
                            // When exported rates exclude tax but the header's billing-rate basis
                            // includes it (S, D or T with their settings on, or M always), the tax
                            // on one unit is added to the rate. For example, rate 100 with 12 of
                            // tax gives 112.
                            if (!RatesIncludingTax && ((objSystemDef.RateInclusiveTax && billingrate == "S")
                                || (objSystemDef.DRateInclusiveTax && billingrate == "D")
                                || (objSystemDef.TRateInclusiveTax && billingrate == "T")
                                || billingrate == "M"))
                            {
                                decimal BasicValue = 0
                                 , ExAmt1 = 0
                                 , CESSAmt1 = 0
                                 , ExAmt2 = 0
                                 , ExTaxAmt = 0
                                 , ExTaxAmt2 = 0
                                 , ExTaxAmt22 = 0
                                 , SACESSAmt = 0
                                 , HSEDUAmt = 0
                                 , ExAmt3 = 0
                                 , CESSAmt3 = 0
                                 , SACESSAmt3 = 0
                                 , HSEDUAmt3 = 0
                                 , TotalTaxAmt1 = 0
                                 , TotalTaxAmt2 = 0
                                 , TotalTaxAmt3 = 0;
                                decimal ExRate = 0, CESSRate = 0, AdCESSRate = 0, HSEDURate = 0;
                                bool BulkExcise = false, Modval = false;
                                string ExciseType1 = "";
                                DataSets.dsTaxMaster dtTM = new DataSets.dsTaxMaster();
                                objTaxMas.blGetUniqueData(GeneralClass.BrironexConvert.ToInt64(row["FKTaxID"]), SystemClass.General.FormMode.View);
                                dtTM = objTaxMas.dsTax;
                                ExRate = GeneralClass.BrironexConvert.ToDecimal(dtTM.Tables[0].Rows[0]["TaxRate"]);
                                decimal FixVAT = blCalculateTaxAmt(GeneralClass.BrironexConvert.ToInt64(row["FKTaxID"]), GeneralClass.BrironexConvert.ToInt64(dr["FKProdID"]), GeneralClass.BrironexConvert.ToBoolean(dr["AddLT"])
                                        , GeneralClass.BrironexConvert.ToDecimal(dr["MRP"]), GeneralClass.BrironexConvert.ToChar(row["MRPUnit"]), GeneralClass.BrironexConvert.ToDecimal(dr["Rate"])
                                        , GeneralClass.BrironexConvert.ToChar(dr["RateUnit"]), 1, GeneralClass.BrironexConvert.ToChar(dr["RateUnit"]), 0, GeneralClass.BrironexConvert.ToChar(dr["RateUnit"])
                                        , GeneralClass.BrironexConvert.ToDecimal(dr["ProdConv1"]), GeneralClass.BrironexConvert.ToDecimal(dr["Rate"]), GeneralClass.BrironexConvert.ToDecimal(dr["Rate"])
                                        , ref BasicValue, ref ExAmt1, ref CESSAmt1, ref ExRate
                                        , ref CESSRate, ref AdCESSRate, ref ExAmt2, ref BulkExcise
                                        , ref Modval, ref ExciseType1, 'S', ref ExTaxAmt, ref ExTaxAmt2, ref ExTaxAmt22
                                        , ref SACESSAmt, ref HSEDUAmt, ref HSEDURate, ref ExAmt3, ref CESSAmt3, ref SACESSAmt3
                                        , ref HSEDUAmt3, ref TotalTaxAmt1, ref TotalTaxAmt2, ref TotalTaxAmt3);
                                row["Rate"] = BrironexConvert.ToDecimal(dr["Rate"]) + FixVAT;
                            }
                            row["RateUnit"] = dr["RateUnit"];
                            row["Qty"] = dr["Qty"];
                            row["QtyUnit"] = dr["QtyUnit"];
                            row["FreeQty"] = dr["FreeQty"];
                            row["FreeQtyUnit"] = dr["FreeQtyUnit"];
                            if (row.Table.Columns.Contains("Charged"))
                            {
                                row["Charged"] = BrironexConvert.ToDecimal(dr["Charged"]);
                            }
                            if (row.Table.Columns.Contains("Free"))
                            {
                                row["Free"] = BrironexConvert.ToDecimal(dr["Free"]);
                            }
                            // Charged and free counts together become the scheme text, for example
                            // 10+2.
                            if (BrironexConvert.ToDecimal(row["Charged"]) > 0 && BrironexConvert.ToDecimal(row["Free"]) > 0)
                            {
                                row["Scheme"] = row["Charged"].ToString() + "+" + row["Free"].ToString();
                            }
                            row["OrderedQty"] = dr["OrderedQty"];
                            row["TradeDisc"] = dr["TradeDisc"];
                            row["SchemeDisc"] = dr["SchemeDisc"];
                            row["SchemeDiscType"] = BrironexConvert.ToString(dr["SchemeDiscType"]);
                            row["LotDisc"] = BrironexConvert.ToDecimal(dr["LotDisc"]);
                            row["IsFreeProduct"] = dr["IsFreeProduct"];
                            row["ExpiryDate"] = dr["ExpiryDate"];

                            // Keeping the same transaction or importing barcodes keeps the
                            // exported unique ID, location and lot; otherwise the line takes the
                            // header's location.
                            if (IsSameTransaction | ImportBarcode)
                            {
                                row["UniqueID"] = dr["UniqueID"];
                                row["FKLocationID"] = dr["FKLocationID"];
                                row["FKLotID"] = dr["FKLotID"];
                            }
                            else
                            {
                                row["FKLocationID"] = drTrn["FKLocationID"];
                            }
                            
                            row["BatchToPrint"] = dr["BatchToPrint"];
                            row["ColorToPrint"] = dr["ColorToPrint"];
                            row["MRPToPrint"] = dr["MRPToPrint"];
                            row["CauseOfVirtual"] = dr["CauseOfVirtual"];

                            SetExcise(dr, row, XML, CSVDocA1, CSVA1GST, CSVDocS1, ExciseType);
                            
                            // Unlike the other builders here, the row is added only after its
                            // fields are set.
                            objDsPur.Detail.Rows.Add(row);

                            // Unique IDs are matched on the outgoing keys for the same transaction
                            // and on the incoming keys otherwise. A line needing unique IDs but
                            // getting none is set aside and noted in the error text.
                            if (dsExport.Tables[2].Rows.Count > 0)
                            {
                                DataRow[] drs1 = new DataRow[] { };
                                if (IsSameTransaction)
                                {
                                    drs1 = dsExport.Tables[2].Select("OutTrnID = " + BrironexConvert.ToInt64(drExpTrn["ID"]).ToString()
                                            + "And OutTrnFKSeriesID=" + BrironexConvert.ToInt64(dr["FKSeriesID"]).ToString()
                                            + " And OutTrnSrNo = " + BrironexConvert.ToInt64(dr["SrNo"]).ToString());
                                }
                                else
                                {
                                    drs1 = dsExport.Tables[2].Select("InTrnID = " + BrironexConvert.ToInt64(drExpTrn["ID"]).ToString()
                                            + "And InTrnFKSeriesID=" + BrironexConvert.ToInt64(dr["FKSeriesID"]).ToString()
                                            + " And InTrnSrNo = " + BrironexConvert.ToInt64(dr["SrNo"]).ToString());

                                }
                                if (BrironexConvert.ToBoolean(row["IsUniqueIDApplied"]) && drs1.Length == 0)
                                {
                                    row["ModeForm"] = 2;
                                    ErrorMessage = ErrorMessage + BrironexConvert.ToString(row["NameToDisplay"])
                                                    + "Product Not Imported Due To UniqueID Not Available.\r\n";
                                }
                                // Each matched unique ID sets the line's lot and adds a sold
                                // ProdUniqueMas entry tied to the line's serial number. For
                                // another transaction, an entry is added only when the unique ID
                                // is found locally for that product and location.
                                foreach (DataRow dr1 in drs1)
                                {
                                    DataRow dr2 = objDsPur.Tables["ProdUniqueMas"].NewRow();
                                    row["FKLotID"] = dr1["FKLotID"];
                                    dr1["FKProdID"] = SetID(dsImportIDs, "Product", GeneralClass.BrironexConvert.ToInt64(dr1["FKProdID"]), "", XML,
                                        "");
                                    if (IsSameTransaction)
                                    {
                                        dr2["FKProdID"] = dr1["FKProdID"];
                                        dr2["PKProdUniqueID"] = dr1["PKProdUniqueID"];
                                        dr2["UniqueID"] = dr1["UniqueID"];
                                        dr2["FKLotID"] = dr1["FKLotID"];
                                        dr2["InTrnID"] = 0;
                                        dr2["InTrnSrNo"] = 0;
                                        dr2["OutTrnSrNo"] = dr["SrNo"];
                                        dr2["OutTrnID"] = 0;
                                        dr2["Sold"] = "True";
                                        objDsPur.Tables["ProdUniqueMas"].Rows.Add(dr2);
                                    }
                                    else
                                    {
                                        DataSets.dtProdUnique dtPU = new DataSets.dtProdUnique();
                                        objblGeneral.blGetUniqueIDByName(dtPU, BrironexConvert.ToString(dr1["UniqueID"]), BrironexConvert.ToInt64(dr1["FKProdID"]),
                                            BrironexConvert.ToInt64(dr1["FKLocationID"]));
                                        if (dtPU.Rows.Count > 0)
                                        {
                                            DataRow dr3 = dtPU.Rows[0];
                                            dr2["FKProdID"] = dr1["FKProdID"];
                                            dr2["PKProdUniqueID"] = dr1["PKProdUniqueID"];
                                            dr2["UniqueID"] = dr1["UniqueID"];
                                            dr2["FKLotID"] = dr1["FKLotID"];
                                            dr2["InTrnID"] = 0;
                                            dr2["InTrnSrNo"] = 0;
                                            dr2["OutTrnSrNo"] = dr["SrNo"];
                                            dr2["OutTrnID"] = 0;
                                            dr2["Sold"] = "True";
                                            objDsPur.Tables["ProdUniqueMas"].Rows.Add(dr2);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (BrironexConvert.ToBoolean(row["IsUniqueIDApplied"]))
                                {
                                    row["ModeForm"] = 2;
                                    ErrorMessage = ErrorMessage + BrironexConvert.ToString(row["NameToDisplay"])
                                                    + "Product Not Imported Due To UniqueID Not Available.\r\n";
                                }
                            }
                        }
                        else
                        {
                            if (ErrorMessage.Length == 0)
                            {
                                ErrorMessage = "Product Not Imported:\r\n";
                            }
                            if (BrironexConvert.ToString(drTrn["SeriesTaxType"]) == "T" && BrironexConvert.ToBoolean(row["Exempted"]))
                            {
                                ErrorMessage = ErrorMessage + "Exempted :" + BrironexConvert.ToString(row["NameToDisplay"]) + "\r\n";
                            }
                            else
                            {
                                ErrorMessage = ErrorMessage + "Taxable :" + BrironexConvert.ToString(row["NameToDisplay"]) + "\r\n";
                            }
                        }

                    }
                }
            }

            // Adjustments for this invoice are copied into table 2; optional columns are filled
            // only when the target table has them.
            if (dsExport.Tables[3].Rows.Count > 0)
            {
                DataRow[] drh = dsExport.Tables[3].Select("FKInvId= "
                            + BrironexConvert.ToInt64(drExpTrn["ID"]).ToString() + " And FKInvSrId= "
                            + BrironexConvert.ToInt64(drExpTrn["SeriesID"]).ToString());
                foreach (DataRow dr in drh)
                {
                    DataRow dr1 = objDsPur.Tables[2].NewRow();
                    dr1["FKInvoiceID"] = (GeneralClass.BrironexConvert.ToString(dr["FKInvID"]));
                    dr1["FKInvoiceSrID"] = (GeneralClass.BrironexConvert.ToString(dr["FKInvSrID"]));
                    dr1["FKCreditSlipID"] = dr["FKCreditSlipID"];
                    if (dr1.Table.Columns.Contains("CreditSlipNo")) dr1["CreditSlipNo"] = dr["CreditSlipNo"];
                    if (dr1.Table.Columns.Contains("FKCreditSlipSrID")) dr1["FKCreditSlipSrID"] = dr["FKCreditSlipSrID"];
                    if (dr1.Table.Columns.Contains("SalesRtnID")) dr1["SalesRtnID"] = dr["SalesRtnID"];
                    if (dr1.Table.Columns.Contains("SalesRtnSrID")) dr1["SalesRtnID"] = dr["SalesRtnID"];
                    dr1["FKSalesRtnSrID"] = dr["SalesRtnSrID"];
                    dr1["EntryNo"] = dr["EntryNo"];
                    dr1["EntryDate"] = dr["EntryDate"];
                    dr1["FKAccountID"] = (GeneralClass.BrironexConvert.ToInt64(dr["FKAccountID"]));
                    dr1["CreditAmt"] = dr["CreditAmt"];
                    dr1["AdjAmt"] = dr["AdjAmt"];
                    dr1["Remark"] = dr["EntryRemark"];
                    if (dr1.Table.Columns.Contains("pSalesAdjAmt")) dr1["pSalesAdjAmt"] = dr["EntryAdjAmt"];
                    objDsPur.Tables[2].Rows.Add(dr1);
                }
            }

            //==========================BillingHead Details================================
            int GRdrCount = SetBillingHeadDetail(dsExport, objDsPur, dsImportIDs, BrironexConvert.ToInt64(drExpTrn["ID"]), BrironexConvert.ToInt64(drExpTrn["SeriesID"]), FKSeriesID, XML, ref ErrorMessage);
            // Any collected text, including exported remarks, replaces the header Remarks.
            if (ErrorMessage != "")
            {
                drTrn["Remarks"] = ErrorMessage;
            }
            // Rows set aside still count toward Rows.Count. When anything was added, totals are
            // computed with the sales type before returning.
            if (objDsPur.Tables[1].Rows.Count > 0 || GRdrCount > 0)
            {
                blCalculateExpression(objDsPur, 'S');
                blSetTotalForGrid();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fills dsInvoice from ticked purchase documents. The first ticked one supplies RefNo and
        /// RefDate if RefNo is empty. Each new product and lot pair becomes a line whose quantity
        /// is limited to current stock at the invoice location, and totals are set once at the end.
        /// </summary>
        public void blSetPurchaseData(DataSet dsList, bool SepFreeQty, bool TradeDisc)
        {
            bool loop = true;
            DataSet dsTran;
            foreach (DataRow dr in dsList.Tables[0].Rows)
            {
                if (GeneralClass.BrironexConvert.ToBoolean(dr["CheckIt"]))
                {
                    if (loop)
                    {
                        if (dsInvoice.Transaction[0].RefNo == "")
                        {
                            // RefNo joins series and entry number with no space between them; for
                            // example, PI and 45 give PI45.
                            dsInvoice.Transaction[0].RefNo = GeneralClass.BrironexConvert.ToString(dr["Series"])
                                                            + GeneralClass.BrironexConvert.ToString(dr["EntryNo"]);
                            dsInvoice.Transaction[0].RefDate = GeneralClass.BrironexConvert.ToDateTime(dr["EntryDate"]);
                        }
                        loop = false;
                    }
                    dsTran = blGetLocationWisePurchaseDetail(GeneralClass.BrironexConvert.ToInt64(dr["PKID"]), GeneralClass.BrironexConvert.ToInt64(dr["FKSeriesID"]));
                    foreach (DataRow drTran in dsTran.Tables[0].Rows)
                    {
                        // A product and lot already on the invoice is skipped, so when two
                        // documents share a lot the first quantity wins and nothing is added.
                        if (dsInvoice.Detail.GetSelectedRows("FKProdID=" + drTran["FKProdID"].ToString()
                            + " And FKLotID=" + drTran["FKLotID"].ToString()).Length == 0)
                        {
                            DataSets.drDetail row = dsInvoice.Detail.GetNewRow();
                            row["FKProdID"] = GeneralClass.BrironexConvert.ToInt64(drTran["FKProdID"]);
                            dsInvoice.Detail.AddRow(row);
                            blGetSetProductDetails(row, false, GeneralClass.BrironexConvert.ToInt64(drTran["FKLotID"]), false, true);
                            // Stock is read for the invoice location, and the row's lot as left by
                            // blGetSetProductDetails selects the matching stock row.
                            DataSet dsSK = blStockTransferGet(dsInvoice.Transaction[0].FKLocationID, GeneralClass.BrironexConvert.ToInt64(drTran["FKProdID"]));
                            if (dsSK.Tables.Count > 0)
                            {
                                DataRow[] drSK = dsSK.Tables[0].Select("FKLotID=" + row["FKLotID"].ToString());
                                if (drSK.Length > 0)
                                {
                                    // Quantities are brought to unit 1: unit 1 is kept, and any
                                    // other unit is divided by ProdConv1 and rounded to four
                                    // places. For example, 24 in unit 2 with conversion 12 plus 1
                                    // free in unit 1 gives 3.
                                    decimal tQty = (drTran["QtyUnit"].ToString() == "1" ?
                                        GeneralClass.BrironexConvert.ToDecimal(drTran["Qty"]) :
                                        Math.Round(GeneralClass.BrironexConvert.ToDecimal(drTran["Qty"])
                                                    / GeneralClass.BrironexConvert.ToDecimal(drTran["ProdConv1"]), 4,
                                                    MidpointRounding.AwayFromZero))
                                        + (drTran["FreeQtyUnit"].ToString() == "1" ?
                                        GeneralClass.BrironexConvert.ToDecimal(drTran["FreeQty"]) :
                                        Math.Round(GeneralClass.BrironexConvert.ToDecimal(drTran["FreeQty"])
                                                    / GeneralClass.BrironexConvert.ToDecimal(drTran["ProdConv1"]), 4,
                                                    MidpointRounding.AwayFromZero));
                                    if (tQty <= GeneralClass.BrironexConvert.ToDecimal(drSK[0]["CurrQty"]))
                                    {
                                        // With enough stock, quantities and units are copied. When
                                        // free quantity shares the charged unit and SepFreeQty is
                                        // off, the line instead takes the whole stock as charged
                                        // in unit 1.
                                        if (SepFreeQty || GeneralClass.BrironexConvert.ToDecimal(drTran["FreeQty"]) == 0
                                            || drTran["QtyUnit"].ToString() != drTran["FreeQtyUnit"].ToString())
                                        {
                                            row["Qty"] = drTran["Qty"];
                                            row["FreeQty"] = drTran["FreeQty"];
                                            row["QtyUnit"] = drTran["QtyUnit"];
                                            row["FreeQtyUnit"] = drTran["FreeQtyUnit"];
                                            row["QtyUnitDesc"] = (drTran["QtyUnit"].ToString() == "1" ? drSK[0]["Unit1"] : drSK[0]["Unit2"]);
                                            row["FreeQtyUnitDesc"] = (drTran["FreeQtyUnit"].ToString() == "1" ? drSK[0]["Unit1"] : drSK[0]["Unit2"]);

                                        }
                                        else
                                        {
                                            row["Qty"] = (drSK[0]["CurrQty"]);
                                            row["FreeQty"] = 0;
                                            row["QtyUnit"] = '1';
                                            row["FreeQtyUnit"] = '1';
                                            row["QtyUnitDesc"] = (drSK[0]["Unit1"]);
                                            row["FreeQtyUnitDesc"] = (drSK[0]["Unit1"]);
                                        }
                                    }
                                    else
                                    {
                                        // With short stock and SepFreeQty, the stock is split in
                                        // the charged-to-total ratio, rounding the charged part
                                        // up. For example, stock 11 against 10+2 gives Qty 10 and
                                        // FreeQty 1; without SepFreeQty, all the stock is charged.
                                        if (SepFreeQty)
                                        {
                                            decimal Qty = Math.Ceiling(GeneralClass.BrironexConvert.ToDecimal(drSK[0]["CurrQty"])
                                                            / (GeneralClass.BrironexConvert.ToDecimal(drTran["FreeQty"]) + GeneralClass.BrironexConvert.ToDecimal(drTran["Qty"]))
                                                            * GeneralClass.BrironexConvert.ToDecimal(drTran["Qty"]));
                                            row["Qty"] = Qty;
                                            row["FreeQty"] = GeneralClass.BrironexConvert.ToDecimal(drSK[0]["CurrQty"]) - Qty;
                                        }
                                        else
                                        {
                                            row["Qty"] = GeneralClass.BrironexConvert.ToDecimal(drSK[0]["CurrQty"]);
                                            row["FreeQty"] = 0;
                                        }
                                        row["QtyUnit"] = '1';
                                        row["QtyUnitDesc"] = GeneralClass.BrironexConvert.ToString(drSK[0]["Unit1"]);
                                    }
                                }
                            }


                            if (TradeDisc)
                            {
                                row["TradeDisc"] = drTran["TradeDisc"];
                            }
                            // Each line is recalculated after its quantities and optional trade
                            // discount are set, and the grid totals follow once after all
                            // documents.
                            blCalculateExpression(row, TranType);
                        }
                    }
                }
            }
            blSetTotalForGrid();
        }

        #endregion

        #endregion
    }
}
