/*
 * Loads, prepares and lays out a transaction document (header, detail and return lines, product
 * unique IDs) held in the shared typed dataset dsInvoice. The constructors call SetDefaults, which
 * builds the helper objects and datasets and ends with the blSetBaseProperties hook.
 * blSetProperties then reads the transaction settings from dsInvoice.ExtendedProperties and
 * fetches per-form procedure settings. blGetData loads a saved entry, normalises each line through
 * blSetDetails and rebuilds totals and unique-ID rows, ending with the blPostGetData hook. Most
 * methods read and write dsInvoice directly, so they assume SetDefaults and blSetProperties have
 * already run on this instance.
 */
using System;
using System.Collections.Generic;
namespace BL.Main
{
    using SystemClass;
    using BrironexDataControls;
    using BrironexDataControls.DataSets;

    internal partial class blTran : blBase
    {
        /// <summary>
        /// Message strings exposed to callers; none of the methods here set them.
        /// </summary>
        public string ConstraintErrMsg = "";
        public string AdjErrMsg = "";
        /// <summary>
        /// Cleared to an empty string by blGetData each time a document is loaded.
        /// </summary>
        public string Narration = "";

        /// <summary>
        /// objblGeneral and objblProduct are created in SetDefaults; the remaining business objects
        /// below are not created here and stay null until a caller assigns them.
        /// </summary>
        internal blGeneral objblGeneral;
        internal BL.Inventory.blProductService objblProduct;
        internal BL.Inventory.blProductMaster objblProd;
        /// <summary>
        /// When set, blGetData clears this object's dsInvoice, and objPurchase's, before loading a
        /// document.
        /// </summary>
        public BL.Purchase.blPurchaseOrderBook objPurchaseOrder;
        public BL.Sale.blSalesOrder objblSalesOrder;
        public BL.Purchase.blPurchaseChallan objPurchase;
        public BL.Purchase.blPurchaseOrder objblPurchaseOrder;
        public string GetIDListSP, GetReturnDueQtySP, GetOrderListTrnSP, GetChallanListTrnSP, GetPartyIDSP;
        /// <summary>
        /// Each dataset here is created once in SetDefaults, and all but dsInvoice are cleared at
        /// the start of every blGetData.
        /// </summary>
        public dsProdUnique dsUniqueID;
        public dsPurchase dsInvoice;
        public dsMessage dsMessages;
        public dsProduct dsProduct;
        public dsParty dsParty;
        public dsInvoiceList dsInvoiceList, dsReturnList, dsOrderList;
        /// <summary>
        /// Copied from objSystemDef.SchemeDiscType in SetDefaults and again at the start of every
        /// blGetData.
        /// </summary>
        protected char pSchemeDiscType;
        /// <summary>
        /// All four rate values are reset to zero at the start of blGetData.
        /// </summary>
        protected decimal pSaleRate, pMRP, pRate, OldMRPValue;
        public System.Data.DataTable[] dtList;
        public bool CheckEntryDate = false;
        public bool ValidateParty = true;
        public bool ValidateLocation = false;
        public bool CheckZeroQtyNRate = true;
        public bool CheckActualQty = false;
        public bool CheckDetails = true;
        public bool CheckDetailCount = true;
        public bool CheckReturnCount = false;
        public bool InclAllLots = false;
        public bool IsMandatoryRefNo = true;
        public bool CallSPWBT = false;
        public dtTransaction dtTransaction;
        public dtDetail dtDetail;
        public dtDetail dtReturn;
        public dtBillingHeadDtl dtBillingHeadDtl;
        public bool AllowLockedSave = false;
        public string[] ExtraParamArray;
        public object[] ExtraValueArray;
        /// <summary>
        /// Reset to zero at the start of blGetData.
        /// </summary>
        public decimal prevTradeDisc = 0M;
        public bool IsMandatoryCheckedBy = false;
        /// <summary>
        /// Reset to zero at the start of blGetData.
        /// </summary>
        protected decimal pExciseRate = 0M;
        public System.Data.DataSet dsExtraSpOutput = null;

        //AR-28819
        public char ExtraFlag = 'N';
        private bool CalculateRateOnMRP = false;
        private int TaxRoundOfFactor = 4;

        public System.Data.DataSet dsLots = null;           // To generate distribution lot wise

        /// <summary>
        /// Both constructors end in SetDefaults, so every instance has its datasets and helper
        /// objects before first use.
        /// </summary>
        public blTran()
            : base()
        {
            SetDefaults();
        }

        public blTran(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// Builds the helper objects and datasets. It then marks the invoice dataset with DocType
        /// "B" and makes new detail and return lines default to the saleable return type.
        /// blSetBaseProperties runs last, so an override sees fully built datasets; because
        /// SetDefaults runs from the base constructor, the override also runs before the derived
        /// class constructor body.
        /// </summary>
        void SetDefaults()
        {
            objblGeneral = new blGeneral(base.ConnectionString, base.objSystemDef, base.objReturnTypes);
            objblProduct = new BL.Inventory.blProductService(base.ConnectionString, base.objSystemDef, base.objReturnTypes);
              pSchemeDiscType = base.objSystemDef.SchemeDiscType;

            dsInvoice = new dsPurchase();
            dsUniqueID = new dsProdUnique();
            dsParty = new dsParty();
            dsProduct = new dsProduct();
            dsInvoiceList = new dsInvoiceList();
            dsReturnList = new dsInvoiceList();
            dsOrderList = new dsInvoiceList();
            dsInvoice.ExtendedProperties["DocType"] = "B";
            dsInvoice.Detail.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.SaleableID;
            dsInvoice.Return.FKReturnTypeIDColumn.DefaultValue = objReturnTypes.SaleableID;

            //AR-13396
            if (objSystemDef.UseUnitDefination)
            {
                AddUnitDefColumn(dsInvoice, "Detail");
                AddUnitDefColumn(dsInvoice, "ReturnDtl");
            }
            //End AR

            ValidateDate = true; 
            blSetBaseProperties();
        }

        /// <summary>
        /// Adds three quantity-input and three free-quantity-input decimal columns to the named
        /// table, each with a caption ending in "/N". The flag is checked again here, so a direct
        /// call does nothing when unit definitions are off. The columns are added first and their
        /// default of 1 is set after the first AcceptChanges, so only rows created afterwards get
        /// the default.
        /// </summary>
        void AddUnitDefColumn(System.Data.DataSet ds, string TableName)
        {
            if (objSystemDef.UseUnitDefination)
            {
                ds.Tables[TableName].Columns.Add("QtyInput1", typeof(decimal));
                ds.Tables[TableName].Columns["QtyInput1"].Caption = "QtyInput1/N";
                ds.Tables[TableName].Columns.Add("QtyInput2", typeof(decimal));
                ds.Tables[TableName].Columns["QtyInput2"].Caption = "QtyInput2/N";
                ds.Tables[TableName].Columns.Add("QtyInput3", typeof(decimal));
                ds.Tables[TableName].Columns["QtyInput3"].Caption = "QtyInput3/N";
                ds.Tables[TableName].Columns.Add("FreeQtyInput1", typeof(decimal));
                ds.Tables[TableName].Columns["FreeQtyInput1"].Caption = "FreeQtyInput1/N";
                ds.Tables[TableName].Columns.Add("FreeQtyInput2", typeof(decimal));
                ds.Tables[TableName].Columns["FreeQtyInput2"].Caption = "FreeQtyInput2/N";
                ds.Tables[TableName].Columns.Add("FreeQtyInput3", typeof(decimal));
                ds.Tables[TableName].Columns["FreeQtyInput3"].Caption = "FreeQtyInput3/N";
                ds.AcceptChanges();
                ds.Tables[TableName].Columns["QtyInput1"].DefaultValue = 1M;
                ds.Tables[TableName].Columns["QtyInput2"].DefaultValue = 1M;
                ds.Tables[TableName].Columns["QtyInput3"].DefaultValue = 1M;
                ds.Tables[TableName].Columns["FreeQtyInput1"].DefaultValue = 1M;
                ds.Tables[TableName].Columns["FreeQtyInput2"].DefaultValue = 1M;
                ds.Tables[TableName].Columns["FreeQtyInput3"].DefaultValue = 1M;
                ds.AcceptChanges();
            }
        }


        /// <summary>
        /// Hook called as the last step of blGetData, after Narration has been cleared; the base
        /// version does nothing.
        /// </summary>
        public virtual void blPostGetData() { }

        /// <summary>
        /// Looks up the current user's access row for the form whose ID is stored in
        /// dsInvoice.ExtendedProperties["Tag"]. It copies that row's SPName, ValidateSPName and
        /// decrypted Connection into the same ExtendedProperties. Any exception is swallowed, so on
        /// failure those properties keep whatever values they had.
        /// </summary>
        public void SetSPConnectionProperties()
        {
            try
            {
                System.Data.DataSet dsUserRightAccess = null;
                dsUserRightAccess = SystemClass.GlobalConnection.GetDataSet(
                    "uspUserRightAccessGet", new string[] { "FKUserID", "FKFormID" }
                    , new object[] { base.objSystemDef.UserID, GeneralClass.BrironexConvert.ToInt64(dsInvoice.ExtendedProperties["Tag"]) }, base.ConnectionString);
                // A primary key on FKFormID lets Rows.Find locate the form's row directly.
                dsUserRightAccess.Tables[0].PrimaryKey
                    = new System.Data.DataColumn[] { dsUserRightAccess.Tables[0].Columns["FKFormID"] };

                if (dsUserRightAccess != null && dsUserRightAccess.Tables.Count > 0)
                {
                    System.Data.DataRow dr = dsUserRightAccess.Tables[0].Rows.Find(
                        GeneralClass.BrironexConvert.ToInt64(dsInvoice.ExtendedProperties["Tag"]));
                    // With no matching row, nothing is written and earlier values remain.
                    if (dr != null)
                    {
                        dsInvoice.ExtendedProperties["SPName"] = dr["SPName"];
                        dsInvoice.ExtendedProperties["Connection"] =
                        GeneralClass.AESEncryption.Decrypt(GeneralClass.BrironexConvert.ToString(dr["Connection"]));
                        dsInvoice.ExtendedProperties["ValidateSPName"] = dr["ValidateSPName"];
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Hook called at the end of SetDefaults; the base version does nothing.
        /// </summary>
        public virtual void blSetBaseProperties() { }
        /// <summary>
        /// Sets display captions when brand-wise or product-wise product lists are enabled, and
        /// makes sure an ExtraInfo table exists. The column checks look only at the Detail table,
        /// yet ReturnDtl is captioned too, so both tables are expected to share the column.
        /// </summary>
        public virtual void blPostSetProperties()
        {
             
            if (objSystemDef.BrandWiseProdList &&
                dsInvoice.Tables.Contains("Detail") &&
                dsInvoice.Tables["Detail"].Columns.Contains("Brand"))
            {
                dsInvoice.Tables["Detail"].Columns["Brand"].Caption = "Brand";
                dsInvoice.Tables["ReturnDtl"].Columns["Brand"].Caption = "Brand";
            }
            if (objSystemDef.ProductWiseProdList &&
                dsInvoice.Tables.Contains("Detail") &&
                dsInvoice.Tables["Detail"].Columns.Contains("ProdProduct"))
            {
                dsInvoice.Tables["Detail"].Columns["ProdProduct"].Caption = "\"'Product'\"";
                dsInvoice.Tables["ReturnDtl"].Columns["ProdProduct"].Caption = "\"'Product'\"";
            }
            //  0 - FKID, 1 - FKSeriesID, 2 - Remarks
            if (!dsInvoice.Tables.Contains("ExtraInfo"))
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                dt.Columns.Add("FKID", typeof(long));
                dt.Columns.Add("FKSeriesID", typeof(long));
                dt.Columns.Add("Remarks", typeof(string));
                dsInvoice.Tables.Add(dt.Copy());
                dsInvoice.Tables["Table1"].TableName = "ExtraInfo";
            }
        }

        /// <summary>
        /// Must run after dsInvoice.ExtendedProperties has been filled with TranAlias, TranType,
        /// StockFlag, PostInAc and Tag, since it copies them into base properties. It sets ModeForm
        /// to 1 and passes ApplyPriceList to the product helper. It then loads the per-form
        /// procedure settings before calling the blPostSetProperties hook, so an override can rely
        /// on those settings.
        /// </summary>
        public void blSetProperties()
        {
            TranAlias = GeneralClass.BrironexConvert.ToString(dsInvoice.ExtendedProperties["TranAlias"]);
            TranType = GeneralClass.BrironexConvert.ToChar(dsInvoice.ExtendedProperties["TranType"]);
            StockFlag = GeneralClass.BrironexConvert.ToChar(dsInvoice.ExtendedProperties["StockFlag"]);
            PostInAc = GeneralClass.BrironexConvert.ToBoolean(dsInvoice.ExtendedProperties["PostInAc"]);
            dsInvoice.ExtendedProperties["ModeForm"] = 1;
            objblProduct.ApplyPriceList = ApplyPriceList;
            SetSPConnectionProperties();
            blPostSetProperties();
        }

        /// <summary>
        /// Resets the per-document state and clears the lookup datasets, then loads the entry
        /// identified by series and ID. nUID 0 means a new entry: the invoice dataset is simply
        /// emptied and none of the line processing runs. A non-zero nUID loads through GetDataSP,
        /// adding the InclImage parameter only when images are requested, and then rebuilds lines,
        /// totals and unique-ID data. The requested form mode is always stored in
        /// ExtendedProperties["ModeForm"].
        /// </summary>
        public virtual void blGetData(long FKSeriesID, long nUID, SystemClass.General.FormMode ModeForm, bool IncludeImage = false)
        {
            prevTradeDisc = 0;
            pSchemeDiscType = objSystemDef.SchemeDiscType;
            pExciseRate = 0;
            pSaleRate = pMRP = pRate = OldMRPValue = 0;
            dsUniqueID.Clear();
            dsParty.Clear();
            dsProduct.Clear();
            dsInvoiceList.Clear();
            dsReturnList.Clear();
            dsOrderList.Clear();
            if (objPurchaseOrder != null) { objPurchaseOrder.dsInvoice.Clear(); }
            if (objPurchase != null) { objPurchase.dsInvoice.Clear(); }

            dsInvoice.ExtendedProperties["ModeForm"] = (int)ModeForm;
            if (nUID == 0)
            {
                dsInvoice.Clear();
            }
            else
            {
                if (IncludeImage)
                {
                    GlobalConnection.GetDataSet((System.Data.DataSet)dsInvoice, GetDataSP, new string[] { "FKSeriesID", "PKID" ,"InclImage"}, new object[] { FKSeriesID, nUID, IncludeImage }, ConnectionString);
                }
                else
                {
                    GlobalConnection.GetDataSet((System.Data.DataSet)dsInvoice, GetDataSP, new string[] { "FKSeriesID", "PKID" }, new object[] { FKSeriesID, nUID }, ConnectionString);
                }
                // New detail rows added later default to the loaded document's ID.
                dsInvoice.Detail.IDColumn.DefaultValue = nUID;


                // Post-processing runs only when the load returned a header row; otherwise the
                // dataset is left as loaded.
                if (dsInvoice.Transaction.Count > 0)
                {
                    // The remark lookup returns the header remark in its first table and the
                    // extra-info row in its second; only the first column of the first row is used
                    // as the remark.
                    System.Data.DataSet ds = blGetRemark(FKSeriesID, nUID, GeneralClass.BrironexConvert.ToInt32(dsInvoice.ExtendedProperties["Tag"]));
                    if (ds.Tables[0].Rows.Count > 0) dsInvoice.Transaction[0].Remarks = GeneralClass.BrironexConvert.ToString(ds.Tables[0].Rows[0][0]);
                    if (!dsInvoice.Tables.Contains("ExtraInfo"))
                    {
                        dsInvoice.Tables.Add(ds.Tables[1].Copy());
                        dsInvoice.Tables["Table1"].TableName = "ExtraInfo";
                    }
                    else
                    {
                        //AR-33800
                        if (ds.Tables[1].Rows.Count > 0)
                        {
                            dsInvoice.Tables["ExtraInfo"].Clear();
                            System.Data.DataRow row = dsInvoice.Tables["ExtraInfo"].NewRow();
                            dsInvoice.Tables["ExtraInfo"].Rows.Add(row);
                            row["Remarks"] = GeneralClass.BrironexConvert.ToString(ds.Tables[1].Rows[0]["Remarks"]);
                        }
                    }

                    // Lines are normalised before blCalculateExpressionAdj and blSetTotalForGrid
                    // run, so totals are built from cleaned rows with computed values.
                    blSetDetails(dsInvoice, "Detail", TranType, false);
                    blSetDetails(dsInvoice, "ReturnDtl", TranType, true);
                    blCalculateExpressionAdj();
                    blSetTotalForGrid();
                    // Paid amount is the sum of cash, credit card, adjusted-post and
                    // advance-adjusted amounts.
                    dsInvoice.Transaction[0].PaidAmt = dsInvoice.Transaction[0].CashAmt + dsInvoice.Transaction[0].CreditCardAmt
                        + dsInvoice.Transaction[0].AdjPostAmt + dsInvoice.Transaction[0].AdvanceAdjAmt;
                    // Refund is the excess of the received amount over cash, or zero otherwise:
                    // received 500 and cash 420 give a refund of 80.
                    if (dsInvoice.Transaction[0].ReceivedAmt > dsInvoice.Transaction[0].CashAmt)
                    {
                        dsInvoice.Transaction[0].RefundAmt = dsInvoice.Transaction[0].ReceivedAmt - dsInvoice.Transaction[0].CashAmt;
                    }
                    else
                    {
                        dsInvoice.Transaction[0].RefundAmt = 0M;
                    }
                    // For single-unique-ID documents, the ID is first copied onto each line,
                    // before blGetUniqueIDValue rebuilds unique rows for draft entries.
                    if (dsInvoice.Transaction[0].SingleUniqueID)
                    {
                        GetSingleUniqueID(dsInvoice.Detail, dsInvoice.ProdUniqueMas);
                        GetSingleUniqueID(dsInvoice.Return, dsInvoice.ProdUniqueMasReturn);
                    }
                    blGetUniqueIDValue(dsInvoice.Detail, dsInvoice.ProdUniqueMas, nUID);
                    blGetUniqueIDValue(dsInvoice.Return, dsInvoice.ProdUniqueMasReturn, nUID);
                }
            }
            Narration = "";
            blPostGetData();
        }
        //AR-30611
        protected void GetSingleUniqueID(dtDetail dtDetail,dtProdUnique dtProdUnique)
        {
            foreach (drDetail drDetail in dtDetail)
            {
                if ((bool)drDetail["IsUniqueIDApplied"])
                {
                    if (drDetail.FKChallanID == 0)
                    {
                        drProdUnique[] dr = dtProdUnique.GetSelectedRows(((char)drDetail["StockFlag"] == 'O' ? "OutTrnSrNo" : "InTrnSrNo") + " = " + ((long)drDetail["SrNo"]).ToString());
                        if (dr.Length != 0)
                        {
                            drDetail["UniqueID"] = dr[0].UniqueID;
                            drDetail["PKProdUniqueID"] = dr[0].PKProdUniqueID;
                            drDetail["UniqueIDRemarks"] = dr[0].Remarks;

                        }
                    }
                    else
                    {
                        drProdUnique[] dr = dtProdUnique.GetSelectedRows(((char)drDetail["StockFlag"] == 'O' ? "RefOutTrnSrNo" : "RefInTrnSrNo") + " = " + ((long)drDetail["SrNo"]).ToString());
                        if (dr.Length != 0)
                        {
                            drDetail["UniqueID"] = dr[0].UniqueID;
                            drDetail["PKProdUniqueID"] = dr[0].PKProdUniqueID;
                            drDetail["UniqueIDRemarks"] = dr[0].Remarks;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only for a saved document whose header has DraftMode set. For each line not linked
        /// to a challan or invoice that carries unique IDs, it adds matching rows to dtUnique.
        /// AcceptChanges at the end marks the added rows unchanged, so they are not reported as
        /// pending additions.
        /// </summary>
        public void blGetUniqueIDValue(dtDetail dtDetail, dtProdUnique dtUnique, long InvoiceID)
        {
            if (InvoiceID > 0 && dsInvoice.Tables.Contains("Transaction") && dsInvoice.Tables["Transaction"].Rows.Count > 0 &&
                dsInvoice.Tables["Transaction"].Columns.Contains("DraftMode") && GeneralClass.BrironexConvert.ToBoolean(dsInvoice.Tables["Transaction"].Rows[0]["DraftMode"]))
            {
                foreach (drDetail dr in dtDetail.Rows)
                {
                    if (dr.FKChallanID == 0 && dr.FKInvoiceID == 0)
                    {
                        if ((bool)dr["IsUniqueIDApplied"])
                        {
                            if (dr["UniqueID"] != null && !(dr["UniqueID"] is System.DBNull))
                            {
                                string UniqueID = (string)dr["UniqueID"];
                                if (UniqueID.Trim().Length > 0)
                                {
                                    // Incoming lines hold a comma-separated list that is split
                                    // into new unique rows with key 0, each tied to this line as
                                    // its in-transaction.
                                    if ((char)dr["StockFlag"] == 'I')
                                    {
                                        // A trailing comma makes every token end in one, so the
                                        // loop needs no last-token case: "A1,B2" becomes "A1,B2,"
                                        // and yields A1, then B2, leaving an empty string that
                                        // ends the loop.
                                        if (UniqueID.Length != 0) UniqueID += ",";
                                        while (UniqueID.Length > 0)
                                        {
                                                string TempUniqueID = UniqueID.Substring(0, UniqueID.IndexOf(","));
                                            
                                            drProdUnique nr = dtUnique.GetNewRow();

                                            nr["PKProdUniqueID"] = 0;
                                            nr["UniqueID"] = TempUniqueID;
                                            nr["FKProdID"] = dr["FKProdID"];
                                            nr["NameToDisplay"] = dr["NameToDisplay"];
                                            nr["FKLocationID"] = dr["FKLocationID"];
                                            nr["FKLotID"] = dr.FKLotID;
                                            nr["InTrnID"] = dr["ID"];
                                            nr["InTrnFKSeriesID"] = dr["FKSeriesID"];
                                            nr["InTrnSrNo"] = dr["SrNo"];
                                            nr["Sold"] = true;
                                            nr["FKUserID"] = objSystemDef.UserID;
                                            nr["ModeForm"] = 0;
                                            dtUnique.Rows.Add(nr);

                                            UniqueID = UniqueID.Remove(0, UniqueID.IndexOf(",") + 1);
                                        }
                                    }
                                    else
                                    {
                                        // Get the data from db and go ahead
                                        blGeneral objblGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                                        dtProdUnique dtUniqueTemp = new dtProdUnique();
                                        objblGeneral.blGetUniqueIDByName(dtUniqueTemp, UniqueID, (long)dr["FKProdID"], (long)dr["FKLocationID"]);
                                        foreach (drProdUnique tempRow in dtUniqueTemp.Rows)
                                        {
                                            drProdUnique nr = dtUnique.GetNewRow();
                                            // With a single unique ID per line, the line's own key
                                            // is overwritten by each record found, so it ends with
                                            // the last one.
                                            if (dsInvoice.Transaction[0].SingleUniqueID)
                                            {
                                                dr["PKProdUniqueID"] = tempRow.PKProdUniqueID;
                                            }
                                            nr["PKProdUniqueID"] = tempRow.PKProdUniqueID;
                                            nr["UniqueID"] = tempRow.UniqueID;
                                            nr["FKProdID"] = tempRow.FKProdID;
                                            nr["NameToDisplay"] = dr["NameToDisplay"];
                                            nr["FKLocationID"] = tempRow.FKLocationID;
                                            nr["FKLotID"] = tempRow.FKLotID;
                                            nr["InTrnID"] = tempRow.InTrnID;
                                            nr["InTrnSrNo"] = tempRow.InTrnSrNo;
                                            nr["InTrnFKSeriesID"] = tempRow.InTrnFKSeriesID;
                                            nr["RefInTrnID"] = tempRow.RefInTrnID;
                                            nr["RefInTrnSrNo"] = tempRow.RefInTrnSrNo;
                                            nr["RefInTrnFKSeriesID"] = tempRow.RefInTrnFKSeriesID;
                                            nr["OutTrnID"] = dr["ID"];
                                            nr["OutTrnSrNo"] = dr["SrNo"];
                                            nr["OutTrnFKSeriesID"] = dr["FKSeriesID"];
                                            nr["Sold"] = true;
                                            nr["FKUserID"] = objSystemDef.UserID;
                                            nr["ModeForm"] = 0;
                                            nr["Remarks"] = tempRow.Remarks;
                                            dtUnique.Rows.Add(nr);                                        
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                dtUnique.AcceptChanges();
            }
        }

        /// <summary>
        /// Normalises every row of the named line table after a load. It flags linked rows, moves
        /// the DISC, PROM and INVTOPRINT segments out of Remarks into their own columns, and then
        /// sets stock flag, unit descriptions and computed values. Remarks are stripped before
        /// blCalculateExpression runs. Margin is set only for detail lines of SINV and SPSL with a
        /// product ID above zero.
        /// </summary>
        public void blSetDetails(System.Data.DataSet dsInvoice, string TableName, char TranType, bool IsReturn)
        {
            // The first three slots are placeholders that blSetUnitDesc overwrites per row with
            // that row's Unit1, Unit2 and CaseLot; slots 4 to 9 come from the system units.
            string[] UnitList ={ "Unit1", "Unit2", "0", objSystemDef.Unit4, objSystemDef.Unit5, objSystemDef.Unit6, objSystemDef.Unit7, objSystemDef.Unit8, objSystemDef.Unit9 };
            foreach (drDetail drinv in dsInvoice.Tables[TableName].Rows)
            {
                // A row with FKLinkedProdID -1 marks every row linked to its product with
                // CauseOfVirtual 1.
                if (drinv.FKLinkedProdID == -1)
                {
                    long FKProdID = (long)drinv["FKProdID"];
                    System.Data.DataRow[] drAdj = dsInvoice.Tables[TableName].Select("FKLinkedProdID = " + FKProdID.ToString());
                    foreach (System.Data.DataRow dr in drAdj)
                    {
                        dr["CauseOfVirtual"] = 1;
                    }
                }

                // The discount detail sits between the first "DISC" and the next "~DISC" after it:
                // for "abc~DISC5%~DISC", index is 4, EndIndex is 10 and DiscDtl becomes "5%". The
                // text from index through the closing marker is then removed from Remarks.
                if (((System.Data.DataRow)drinv)["Remarks"].ToString().Contains("~DISC"))
                {
                    int index = ((string)((System.Data.DataRow)drinv)["Remarks"]).IndexOf("DISC");
                    int EndIndex = ((string)((System.Data.DataRow)drinv)["Remarks"]).IndexOf("~DISC", index);
                    ((System.Data.DataRow)drinv)["DiscDtl"] = ((string)((System.Data.DataRow)drinv)["Remarks"]).Substring(index + 4, EndIndex - (index + 4));
                    ((System.Data.DataRow)drinv)["Remarks"] = ((string)((System.Data.DataRow)drinv)["Remarks"]).Remove(index, EndIndex + 5 - index);
                }

                //AR
                if (((System.Data.DataRow)drinv)["Remarks"].ToString().Contains("~PROM"))
                {
                    // Same extraction as the discount segment, using PROM markers and writing to
                    // PromoDtl.
                    int index = ((string)((System.Data.DataRow)drinv)["Remarks"]).IndexOf("PROM");
                    int EndIndex = ((string)((System.Data.DataRow)drinv)["Remarks"]).IndexOf("~PROM", index);
                    ((System.Data.DataRow)drinv)["PromoDtl"] = ((string)((System.Data.DataRow)drinv)["Remarks"]).Substring(index + 4, EndIndex - (index + 4));
                    ((System.Data.DataRow)drinv)["Remarks"] = ((string)((System.Data.DataRow)drinv)["Remarks"]).Remove(index, EndIndex + 5 - index);
                }

                //AR                
                if (((System.Data.DataRow)drinv)["Remarks"].ToString().Contains("~INVTOPRINT"))
                {
                    // Reads the text between the first "INVTOPRINT" and the first "~INVTOPRINT".
                    // The invoice number is the part before the separator character, and the part
                    // after it is parsed as a date with the shared format provider. The whole
                    // segment through the closing marker is then removed from Remarks.
                    string InvToPrint =     ((string)((System.Data.DataRow)drinv)["Remarks"]).Substring(((string)((System.Data.DataRow)drinv)["Remarks"]).IndexOf("INVTOPRINT")+10
                        , ((string)((System.Data.DataRow)drinv)["Remarks"]).IndexOf("~INVTOPRINT") - (((string)((System.Data.DataRow)drinv)["Remarks"]).IndexOf("INVTOPRINT") + 10));
                    //InvNo,InvDate
                    
                    int ChrIndex = InvToPrint.IndexOf('Ê');
                    ((System.Data.DataRow)drinv)["InvNoToPrint"] = InvToPrint.Substring(0, ChrIndex);
                    ((System.Data.DataRow)drinv)["InvDateToPrint"] = Convert.ToDateTime(InvToPrint.Substring(ChrIndex+1), SystemClass.General.objGl);

                    ((System.Data.DataRow)drinv)["Remarks"] = ((string)((System.Data.DataRow)drinv)["Remarks"]).Remove(((string)((System.Data.DataRow)drinv)["Remarks"]).IndexOf("INVTOPRINT"), ((string)((System.Data.DataRow)drinv)["Remarks"]).IndexOf("~INVTOPRINT") + 11-((string)((System.Data.DataRow)drinv)["Remarks"]).IndexOf("INVTOPRINT"));
                }
                SetStockFlag(drinv, IsReturn);
                blSetUnitDesc(UnitList, drinv);
                blCalculateExpression(drinv, TranType);

                if ((TranAlias == "SINV" || TranAlias == "SPSL") && TableName == "Detail" &&
                    GeneralClass.BrironexConvert.ToInt64(drinv["FKProdID"]) > 0)
                {
                    SetProdMargin(drinv);
                }
            }
        }

        /// <summary>
        /// Each unit code is a 1-based position in UnitList: a QtyUnit of 2 reads index 1 (the
        /// row's Unit2), and 3 reads the row's CaseLot. A code outside 1 to 9 makes GetValue throw.
        /// The array is shared across rows, so its first three slots always hold the current row's
        /// values.
        /// </summary>
        void blSetUnitDesc(string[] UnitList, drDetail drinv)
        {
            UnitList[0] = (string)drinv["Unit1"];
            UnitList[1] = (string)drinv["Unit2"];
            UnitList[2] = (string)drinv["CaseLot"];

            drinv["MRPUnitDesc"] = UnitList.GetValue(GeneralClass.BrironexConvert.ToInt32(drinv["MRPUnit"].ToString()) - 1).ToString();
            drinv["RateUnitDesc"] = UnitList.GetValue(GeneralClass.BrironexConvert.ToInt32(drinv["RateUnit"].ToString()) - 1).ToString();
            drinv["QtyUnitDesc"] = UnitList.GetValue(GeneralClass.BrironexConvert.ToInt32(drinv["QtyUnit"].ToString()) - 1).ToString();
            drinv["FreeQtyUnitDesc"] = UnitList.GetValue(GeneralClass.BrironexConvert.ToInt32(drinv["FreeQtyUnit"].ToString()) - 1).ToString();
            drinv["PurchaseRateUnitDesc"] = UnitList.GetValue(GeneralClass.BrironexConvert.ToInt32(drinv["PurchaseRateUnit"].ToString()) - 1).ToString();
        }

        /// <summary>
        /// Returns the rate multiplier as text. Unit 3 uses the row's case lot, units 4 to 9 use
        /// the matching system factor, and any other unit returns "1".
        /// </summary>
        string GetRateFactor(char RateUnit, string CaseLot)
        {
            string RateFactor = "1";

            if (RateUnit == '3')
            {
                RateFactor = CaseLot;
            }
            else if (RateUnit == '4')
            {
                RateFactor = GeneralClass.BrironexConvert.ToString(objSystemDef.Unit4RateFactor);
            }
            else if (RateUnit == '5')
            {
                RateFactor = GeneralClass.BrironexConvert.ToString(objSystemDef.Unit5RateFactor);
            }
            else if (RateUnit == '6')
            {
                RateFactor = GeneralClass.BrironexConvert.ToString(objSystemDef.Unit6RateFactor);
            }
            else if (RateUnit == '7')
            {
                RateFactor = GeneralClass.BrironexConvert.ToString(objSystemDef.Unit7RateFactor);
            }
            else if (RateUnit == '8')
            {
                RateFactor = GeneralClass.BrironexConvert.ToString(objSystemDef.Unit8RateFactor);
            }
            else if (RateUnit == '9')
            {
                RateFactor = GeneralClass.BrironexConvert.ToString(objSystemDef.Unit9RateFactor);
            }
            return RateFactor;
        }

        /// <summary>
        /// Asks uspGetLastEntryNo for the last entry of the series up to the given date in this
        /// transaction's table. It returns 0 and leaves NetAmt unchanged when no row comes back;
        /// otherwise NetAmt is set from that row.
        /// </summary>
        public long blGetLastEntryNo(long FKSeriesID, System.DateTime EntryDate, ref decimal NetAmt)
        {
            long EntryNo = 0;
            System.Data.DataTable dt = GlobalConnection.GetDataTable("uspGetLastEntryNo", new string[] { "FKSeriesID", "EntryDate", "TableName" }, new object[] { FKSeriesID, EntryDate, this.TranTableName }, ConnectionString);
            if (dt.Rows.Count > 0)
            {
                EntryNo = GeneralClass.BrironexConvert.ToInt64(dt.Rows[0]["EntryNo"]);
                NetAmt = GeneralClass.BrironexConvert.ToDecimal(dt.Rows[0]["NetAmt"]);
            }
            return EntryNo;
        }

        /// <summary>
        /// Delegates to the overload that takes a flag, passing true.
        /// </summary>
        public virtual dsMessage blValidData()
        {
            return blValidData(true);
        }
    }
}
