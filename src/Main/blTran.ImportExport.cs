/*
 * Builds and saves transaction data for import and export. An Excel import turns each source row
 * into a new invoice detail row, finds its product, copies the optional columns, and recalculates
 * the totals once at the end. The ImportExport region maps an exported transaction's master
 * references to local IDs through dsImportIDs (SetID), and then copies unique product IDs and
 * billing-head lines into the import DataSet. The other methods are thin wrappers: each packs
 * positional key and value arrays for one stored procedure on ConnectionString.
 */
using System;
using System.Linq;
using System.Data.Common;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;
using BL.CommonUI;
using BL.Inventory;

namespace BL.Main
{
    partial class blTran : blBase
    {
        #region Common Procedures
        /// <summary>
        /// Fills dsInvoice.Detail from the first table of dsImport and returns the messages from
        /// every change handler, joined with no separator. Each column is used only if the sheet
        /// has it. The product lookup runs before the other columns, so their handlers see the
        /// chosen product. Totals are calculated once, after the loop.
        /// </summary>
        public virtual string blImportFromExcel(DataSet dsImport, bool IsReturn)
        {
           
            string Msg = "";
            blGetAllTaxForList();
            // The detail row is added before the Product check, so a source row whose Product is
            // blank still leaves an empty row in dsInvoice.Detail.
            foreach (DataRow dr in dsImport.Tables[0].Rows)
            {
                drDetail drInvoice = dsInvoice.Detail.GetNewRow();
                dsInvoice.Detail.AddRow(drInvoice);
                if (BrironexConvert.ToString(dr["Product"]) != "")
                {
                    drInvoice["NameToDisplay"] = BrironexConvert.ToString(dr["Product"]);
                    // ReturnTypeID is set and its handler runs before the product lookup, because
                    // SetProductFromExcel reads the row's ReturnTypeID when it decides whether a
                    // location is needed.
                    if (dsImport.Tables[0].Columns.Contains("ReturnType"))
                    {
                        drInvoice["ReturnTypeID"] = BrironexConvert.ToInt64(dr["ReturnType"]);
                        Msg = Msg + blDetailColumnChanged(drInvoice, "ReturnTypeID", drInvoice["ReturnTypeID"], true, IsReturn, false);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Barcode"))
                    {
                        // The barcode is looked up as text. The barcode, not the
                        // name, is then used to find the product whenever the column exists.
                        drInvoice["Barcode"] = BrironexConvert.ToInt64(dr["Barcode"]);
                        Msg = Msg + this.SetProductFromExcel(IsReturn, drInvoice, "Barcode", BrironexConvert.ToString(dr["Barcode"]));
                    }
                    else
                    {
                        // Without a Barcode column, the text of the Product cell is the lookup
                        // key.
                        Msg = Msg + this.SetProductFromExcel(IsReturn, drInvoice, "NameToDisplay", drInvoice["NameToDisplay"]);
                    }
                    // Batch, Color, MRP and Expiry Date each call blDetailColumnChanged after they
                    // are assigned. Batch To Print and Mfg. Date are only stored.
                    if (dsImport.Tables[0].Columns.Contains("Batch"))
                    {
                        drInvoice["Batch"] = dr["Batch"];
                        Msg = Msg + blDetailColumnChanged(drInvoice, "Batch", drInvoice["Batch"].ToString(), true, IsReturn, false);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Batch To Print"))
                    {
                        drInvoice["BatchToPrint"] = dr["Batch To Print"];
                    }
                    if (dsImport.Tables[0].Columns.Contains("Color"))
                    {
                        
                        drInvoice["Color"] = dr["Color"];
                        Msg = Msg + blDetailColumnChanged(drInvoice, "Color", drInvoice["Color"].ToString(), true, IsReturn, false);
                    }
                    if (dsImport.Tables[0].Columns.Contains("MRP"))
                    {
                        
                        drInvoice["MRP"] = BrironexConvert.ToDecimal(dr["MRP"]); 
                        Msg = Msg + blDetailColumnChanged(drInvoice, "MRP", drInvoice["MRP"], true, IsReturn, false);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Expiry Date") && BrironexConvert.ToString(dr["Expiry Date"]) != "")
                    {
                        // A five-character text date is taken as three characters of month part
                        // plus two of year. For example, "MM/YY" becomes "20YY/MM/01" before
                        // conversion, so the day is always the first. Other values, including real
                        // DateTime cells, are copied unchanged.
                        if (dr["Expiry Date"].GetType() == typeof(string) && BrironexConvert.ToString(dr["Expiry Date"]).Length == 5)
                        {
                            drInvoice["ExpiryDate"] = BrironexConvert.ToDateTime("20"+dr["Expiry Date"].ToString().Substring(3,2)+ "/"+ dr["Expiry Date"].ToString().Substring(0, 3) + "01");
                        }
                        else
                        {
                            drInvoice["ExpiryDate"] = dr["Expiry Date"];
                        }
                        
                        
                        Msg = Msg + blDetailColumnChanged(drInvoice, "ExpiryDate", drInvoice["ExpiryDate"], true, IsReturn, false);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Mfg. Date") && BrironexConvert.ToString(dr["Mfg. Date"]) != "")
                    {
                        if (dr["Mfg. Date"].GetType() == typeof(string) && BrironexConvert.ToString(dr["Mfg. Date"]).Length == 5)
                        {
                            drInvoice["MfgDate"] = BrironexConvert.ToDateTime("20" + dr["Mfg. Date"].ToString().Substring(3, 2) + "/" + dr["Mfg. Date"].ToString().Substring(0, 3) + "01");
                        }
                        else
                        {
                            drInvoice["MfgDate"] = dr["Mfg. Date"];
                        }
                    }
                    // When the transaction's StockFlag is 'A', the Qty column goes to ActualStock
                    // and fires its handler. Otherwise it fills Qty with no handler call.
                    if (dsImport.Tables[0].Columns.Contains("Qty"))
                    {
                        if (StockFlag == 'A')
                        {
                            drInvoice["ActualStock"] = BrironexConvert.ToDecimal(dr["Qty"]);
                            Msg = Msg + blDetailColumnChanged(drInvoice, "ActualStock", (decimal)drInvoice["ActualStock"], true, IsReturn, false);
                        }
                        else
                        {
                            drInvoice["Qty"] = BrironexConvert.ToDecimal(dr["Qty"]);    
                        }
                    }

                    // If the sheet also has an ActualStock column, it runs after Qty and
                    // overwrites any value that Qty put there.
                    if (dsImport.Tables[0].Columns.Contains("ActualStock") && StockFlag == 'A')
                    {
                        drInvoice["ActualStock"] = BrironexConvert.ToDecimal(dr["ActualStock"]);
                        Msg = Msg + blDetailColumnChanged(drInvoice, "ActualStock", (decimal)drInvoice["ActualStock"], true, IsReturn, false);
                    }
                    // The unit text is compared, ignoring case, with whatever Unit1 holds after
                    // the product lookup above. A match gives unit '1'. Any other text, including
                    // a blank, gives '2'.
                    if (dsImport.Tables[0].Columns.Contains("Qty Unit"))
                    {

                        drInvoice["QtyUnitDesc"] = BrironexConvert.ToString(dr["Qty Unit"]);
                        if (drInvoice["QtyUnitDesc"].ToString().ToUpper() == drInvoice["Unit1"].ToString().ToUpper())
                            drInvoice["QtyUnit"] = '1';
                        else drInvoice["QtyUnit"] = '2';
                    }
                    if (dsImport.Tables[0].Columns.Contains("Free Qty"))
                    {
                        drInvoice["FreeQty"] = BrironexConvert.ToDecimal(dr["Free Qty"]);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Free Qty Unit"))
                    {
                        drInvoice["FreeQtyUnitDesc"] = BrironexConvert.ToString(dr["Free Qty Unit"]);

                        if (drInvoice["FreeQtyUnitDesc"].ToString().ToUpper() == drInvoice["Unit1"].ToString().ToUpper())
                            drInvoice["FreeQtyUnit"] = '1';
                        else drInvoice["FreeQtyUnit"] = '2';
                    }
                    if (dsImport.Tables[0].Columns.Contains("Rate"))
                    {
                        drInvoice["Rate"] =BrironexConvert.ToDecimal(dr["Rate"]);
                    }
                    // The tax is found in the global tax table by Code and by AppliedOn equal to
                    // TranType, and the first match wins. Quotes are doubled for the filter
                    // expression. If nothing matches, TaxCode and FKTaxID are left as they are.
                    if (dsImport.Tables[0].Columns.Contains("Tax"))
                    {
                        DataRow[] drTax = SystemClass.General.gbldsTax.Tables[0].Select("Code='" + BrironexConvert.ToString(dr["Tax"]).Replace("'", "''") + "'" + " And AppliedOn='" + TranType + "'");
                        if (drTax.Length > 0)
                        {
                            drInvoice["TaxCode"] = BrironexConvert.ToString(dr["Tax"]);
                            drInvoice["FKTaxID"] = BrironexConvert.ToInt64(drTax[0]["PKTaxID"]);
                        }
                       
                    }
                    // A Tax Code column is handled like Tax, and it runs second, so when both
                    // columns match it overwrites the values that Tax set.
                    if (dsImport.Tables[0].Columns.Contains("Tax Code"))
                    {
                        DataRow[] drTax = SystemClass.General.gbldsTax.Tables[0].Select("Code='" + BrironexConvert.ToString(dr["Tax Code"]).Replace("'", "''") + "'" + " And AppliedOn='" + TranType + "'");
                        if (drTax.Length > 0)
                        {
                            drInvoice["TaxCode"] = BrironexConvert.ToString(dr["Tax Code"]);
                            drInvoice["FKTaxID"] = BrironexConvert.ToInt64(drTax[0]["PKTaxID"]);
                        }
                    }
                    if (dsImport.Tables[0].Columns.Contains("Scheme Disc."))
                    {
                        drInvoice["SchemeDisc"] = BrironexConvert.ToDecimal(dr["Scheme Disc."]);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Scheme Disc Type"))
                    {
                        // The scheme discount types are fetched again for each row. The text in
                        // the sheet is matched to SchemeDiscTypeDesc, and the stored value is its
                        // SchemeDiscType code.
                        DataTable dtSchemeDisc = objblGeneral.blGetSchemeDiscType();
                        DataRow[] drSchemeDisc = dtSchemeDisc.Select("SchemeDiscTypeDesc='" + BrironexConvert.ToString(dr["Scheme Disc Type"]).Replace("'", "''") + "'");
                        if (drSchemeDisc.Length > 0)
                            drInvoice["SchemeDiscType"] = BrironexConvert.ToString(drSchemeDisc[0]["SchemeDiscType"]);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Trade Disc."))
                    {
                        drInvoice["TradeDisc"] = BrironexConvert.ToDecimal(dr["Trade Disc."]);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Lot Disc."))
                    {
                        drInvoice["LotDisc"] = BrironexConvert.ToDecimal(dr["Lot Disc."]);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Excise Rate"))
                    {
                        drInvoice["ExciseRate"] = BrironexConvert.ToDecimal(dr["Excise Rate"]);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Scheme"))
                    {
                        drInvoice["Scheme"] = BrironexConvert.ToString(dr["Scheme"]);
                        Msg = Msg + blDetailColumnChanged(drInvoice, "Scheme", drInvoice["Scheme"], true, IsReturn, false);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Charged"))
                    {
                        drInvoice["Charged"] = BrironexConvert.ToDecimal(dr["Charged"]);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Free"))
                    {
                        drInvoice["Free"] = BrironexConvert.ToDecimal(dr["Free"]);
                    }
                    if (dsImport.Tables[0].Columns.Contains("Remarks"))
                    {
                        drInvoice["Remarks"] = BrironexConvert.ToString(dr["Remarks"]);
                    }
                    if (dsImport.Tables[0].Columns.Contains("SaleRate"))
                    {
                       drInvoice["SaleRate"] = BrironexConvert.ToString(dr["SaleRate"]);
                    }

                    if (dsImport.Tables[0].Columns.Contains("Tax Calc. Method"))
                    {
                        drInvoice["TaxCalcMethod"] = BrironexConvert.ToChar(dr["Tax Calc. Method"]);
                    }
                }
            }
            // One pass over the whole Detail table, after all rows are in, recalculates the
            // expressions and the grid totals.
            blCalculateExpression(dsInvoice, "Detail", TranType);
            blSetTotalForGrid();
            
            return Msg;
        }

        /// <summary>
        /// Returns the string that the AWAC procedure chosen by TranAlias gives for one entry,
        /// found by series and PKID. Only PORD and PRTN select a procedure. Any other alias leaves
        /// strAWACProcedureName null.
        /// </summary>
        public string blGetSupplierID(Int64 FKSeriesID, Int64 nUID, string TranAlias)
        {
            string strRetValue;
            string  strAWACProcedureName = null;
            if (TranAlias == "PORD")
            {
                strAWACProcedureName = "uspPurOrdSupplierAWACSGet";
            }
            else if (TranAlias == "PRTN")
            {
                strAWACProcedureName = "uspPurRtnSupplierAWACSGet";
            }

            string[] Key = new string[] { "FKSeriesID", "PKID" };
            object[] ObjValue = new object[] { FKSeriesID, nUID };
            strRetValue = SystemClass.GlobalConnection.ExecuteSPReturnString(strAWACProcedureName, Key, ObjValue, null, ConnectionString);
            return strRetValue;
        }

        /// <summary>
        /// Runs the product lookup for one imported detail row and returns the lookup messages
        /// followed by those from SetProductAfterUpdate. ColumnValue is passed to
        /// blSetProductByBarcode as a string whether it holds a barcode or a display name. The
        /// row's StockFlag, ReturnTypeID and FKLocationID must hold non-null values of the cast
        /// types, or the casts throw.
        /// </summary>
        private string SetProductFromExcel(bool IsReturn, drDetail drInvoice, string ColumnName, object ColumnValue)
        {
            string strMsg = "";
            dtDetail dtbl = drInvoice.dtDetail;
            Boolean blnIsLotManage = false;
            Boolean blnIslotManagedChanged = false;

            if (IsReturn)
            {
                // For returns, the row's StockFlag is set first, because the location rule just
                // below reads it.
                SetStockFlag(drInvoice, IsReturn);
            }
            // A location is required when the row's StockFlag is neither 'O' nor 'A', or when the
            // transaction's StockFlag is 'A' and ExtraFlag is not 'H'. For example, a row with
            // flag 'O' in a transaction whose flag is not 'A' starts as false.
            Boolean blnRequireLocation = (!((char)drInvoice["StockFlag"] == 'O' || (char)drInvoice["StockFlag"] == 'A') || (StockFlag == 'A' && ExtraFlag != 'H'));
            // Two cases then force it to true: a purchase return or note whose row flag is 'O' and
            // whose return type is price difference, or a negative FKLocationID. The location test
            // is reached only when the price-difference test fails.
            if ((char)drInvoice["StockFlag"] == 'O' && (TranAlias == "PRTN" || TranAlias == "PDRN" || TranAlias == "PCRN") && (Int64)drInvoice["ReturnTypeID"] == objReturnTypes.PriceDiffID)
            {
                blnRequireLocation = true;
            }
            else if ((Int64)drInvoice["FKLocationID"] < 0)
            {
                blnRequireLocation = true;
            }
            strMsg += blSetProductByBarcode(dsProduct, dsInvoice, drInvoice, BrironexConvert.ToString(ColumnValue), 0, ref blnIsLotManage, TranType, blnRequireLocation, dtbl, false, ref blnIslotManagedChanged, 0, false);
            return strMsg + SetProductAfterUpdate(drInvoice, IsReturn, ColumnName, ColumnValue, false, true);
        }

        /// <summary>
        /// Saves the lot from the transaction's XML through uspPurLotUpdate, which returns the new
        /// lot ID. Stock rows are generated for that lot only when the ID is positive. Otherwise
        /// the method returns null.
        /// </summary>
        public DataTable blGenerateNewLotNStock(DataSet dsTransaction, Int64 FKProdID, Int64 FKLocationID, DateTime EntryDate)
        {
            Int64 FKLotID = 0;
            DataTable dtTbl = null;
            string[] strKeys = { "StockDate" };
            object[] objValues = { EntryDate };
            FKLotID = SystemClass.GlobalConnection.SetAddDataXML("uspPurLotUpdate", dsTransaction, FKLotID, strKeys, objValues, ConnectionString);
            if (FKLotID > 0)
            {
                strKeys = (new string[] { "FKProdID", "FKLocationID", "FKLotID", "EntryDate" });
                objValues = (new object[] { FKProdID, FKLocationID, FKLotID, EntryDate });
                dtTbl = SystemClass.GlobalConnection.GetDataTable("uspGenerateNewStock", strKeys, objValues, ConnectionString);


            }
            return dtTbl;
        }

        /// <summary>
        /// Re-derives the tax on each detail row that has a product, using the data of the current
        /// party, and then recalculates. A row with a lot is updated from that lot's batch record,
        /// and only while the header's FKTaxID is 0. A row without a lot is updated from the
        /// product master whatever the header tax is.
        /// </summary>
        public void blUpdateDtlAfterPartyChange()
        {

            foreach (drDetail dr in dsInvoice.Detail)
            {
                if ((Int64)dr["FKProdID"] > 0)
                {
                    DataSet dsProdLot = new DataSet();
                    // A new blProductMaster is assigned to the shared objblProd field for each
                    // row, so after the loop the field holds the one made for the last row that
                    // has a product.
                    objblProd = new blProductMaster();
                    if (BrironexConvert.ToInt64(dr["FKLotID"]) > 0)
                    {
                        dsProdLot = objblProd.blGetProductBatch((Int64)dr["FKProdID"], 1, (Int64)dr["FKLocationID"], BrironexConvert.ToInt64(dr["FKLotID"]), false, false, dsInvoice.Transaction[0].EntryDate);
                        if (dsProdLot.Tables[0].Rows.Count > 0)
                        {
                            // The batch query can return several lots, so the row for this
                            // detail's own lot is picked out by PKLotID.
                            DataRow[] drow = dsProdLot.Tables[0].Select("PKLotID=" + BrironexConvert.ToInt64(dr["FKLotID"]));
                            if (drow.Length > 0 && dsInvoice.Transaction[0].FKTaxID == 0)
                                SetTaxID(dr, TranType, dsInvoice, TranAlias, drow[0]);
                        }
                    }
                    else
                    {
                    objblProd.blGetUniqueData((Int64)dr["FKProdID"], SystemClass.General.FormMode.FrmAdd);
                    drProduct drProd = objblProd.dsProduct.Product[0];
                      
                        
                            SetTaxID(dr, TranType, dsInvoice, TranAlias, drProd);
                    }
                  
                }
            }
            // With no detail rows, the expressions and the totals are left untouched.
            if (dsInvoice.Detail.Count > 0)
            {

                blCalculateExpression(dsInvoice, TranType);
                blSetTotalForGrid();

            }
        }

        /// <summary>
        /// Returns an empty DataSet here. Because the method is virtual, a subclass can return real
        /// data instead.
        /// </summary>
        public virtual DataSet blGetAlreadyPurchase()
        {
            return new DataSet();
        }
        #endregion

        #region HDSales
        public DataSet blGetInvoicesForHomeDelivery(string SalesPerson)
        {
            string[] Keys = new string[] { "SalesPerson" };
            object[] ObjValues = new object[] { SalesPerson };
            return SystemClass.GlobalConnection.GetDataSet("uspGetInvoicesForHomeDelivery", Keys, ObjValues, ConnectionString);
        }

        /// <summary>
        /// Saves the home-delivery details of one sales invoice. The key and value arrays pair up
        /// by position, so EntryNo is sent as SeriesNo and the short Pkid as PKID. Any change must
        /// keep both arrays in the same order.
        /// </summary>
        public bool blSalesInvHomeDelivery(long SeriesId, long FkUserId, long FKFormId, string Remarks, char ModeForm,
            DataTable ImageDtl, short Pkid, string series, string EntryNo, string Customer)
        {
            string[] strKeys = { "FKSeriesID", "FKUserId", "FKFormID", "Remarks", "ModeForm",
                "ImageDtl","PKID","Series","SeriesNo","Customer"};
            object[] objValues = { SeriesId, FkUserId,FKFormId,Remarks,ModeForm,
                ImageDtl,Pkid,series,EntryNo,Customer};
            return (SystemClass.GlobalConnection.ExecuteSPReturn("uspSalesInvAddUpdHomeDeilvery", strKeys, objValues, ConnectionString));
        }
        #endregion

    


        /// <summary>
        /// Writes the transport, e-way and payment fields of one entry through uspEditLRNo. The
        /// arrays pair up by position: nUID goes as ID and RoadPermit as PermitNo.
        /// </summary>
        public void blSetLRData(Int64 nUID, Int64 FKSeriesID, string LRNo, DateTime LRdate, int NoOfCases, Int64 CarrierID,
            string RoadPermit, DateTime Deliverydate, DateTime CreditDate, string EwayNo, DateTime EwayDate, string VehicleNo,
            string TransDocNo, DateTime TransDocDate, string TransMode, string SupplyType, decimal Distance, string VehicleType, 
            string PaymentMode, int PaymentDays, string FKBankThroughBankID)
        {
           
            string[] strKeys = { "ID", "FKSeriesID", "LRNO", "LRDate", "NoOfCases", "CarrierID", "PermitNo", "Deliverydate", "CreditDate", "EwayNo", 
                "EwayDate", "VehicleNo","TransDocNo","TransDocDate","TransMode","SupplyType","Distance","VehicleType", 
                "PaymentMode","PaymentDays","FKBankThroughBankID"};
            object[] objValues = { nUID, FKSeriesID, LRNo, LRdate, NoOfCases, CarrierID, RoadPermit, Deliverydate, CreditDate, EwayNo, 
                EwayDate, VehicleNo, TransDocNo, TransDocDate, TransMode, SupplyType, Distance, VehicleType, PaymentMode, PaymentDays, FKBankThroughBankID};
            SystemClass.GlobalConnection.ExecuteSP("uspEditLRNo", strKeys, objValues, ConnectionString);
        }


       
        /// <summary>
        /// Sends the whole invoice DataSet as XML in AddData, with ReturnTable true, so the
        /// procedure's result comes back as a DataSet rather than a scalar.
        /// </summary>
        public DataSet blCheckDuplicateBarcode(DataSet dsInvoice,Int64 FKSeriesID, Int64 FKVendorID)
        {



            string[] Keys = new string[] { "FKSeriesID","FKVendorID","ReturnTable","AddData"};
            object[] ObjValues = new object[] { FKSeriesID, FKVendorID, true, dsInvoice.GetXml() };
            return SystemClass.GlobalConnection.GetDataSet("uspCheckDupBarcode", Keys, ObjValues, ConnectionString);
        }

        /// <summary>
        /// ExpiryDate and MfgDate are typed as object, so callers can pass values other than a
        /// DateTime. Every argument goes to uspUpdateSKUDefInLot in the order of the Keys array.
        /// </summary>
        public void blUpdateSKUDefInLot(Int64 FKProdID,Int64 PKLotID, string Batch,string Color,decimal MRP,object ExpiryDate,object MfgDate,
            Int64 FKMfgGroupID,decimal SaleRate,decimal TradeRate, decimal DistributionRate)
        {


            string[] Keys = new string[] { "FKProdID", "PKLotID", "Batch", "Color", "MRP", "ExpiryDate", "MfgDate", "FKMfgGroupID", "SaleRate", "TradeRate", "DistributionRate" };
            object[] ObjValues = new object[] { FKProdID, PKLotID, Batch, Color, MRP, ExpiryDate, MfgDate, FKMfgGroupID, SaleRate, TradeRate, DistributionRate };
         
            SystemClass.GlobalConnection.ExecuteSP("uspUpdateSKUDefInLot", Keys, ObjValues, ConnectionString);
        }

        public System.Data.DataSet blGetAdjInvDtl(Int64 FKSeriesID, Int64 FKID, String TranAlias, Int64 FKProdID)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            string[] Keys = new string[] { "FKSeriesID", "FKID", "TranAlias", "FKProdID" };
            object[] ObjValues = new object[] { FKSeriesID, FKID, TranAlias, FKProdID };

            return SystemClass.GlobalConnection.GetDataSet("uspGetAdjInvDtl", Keys, ObjValues, ConnectionString);
        }

        public DataSet blGetTDSDrNote(Int64 FKSeriesID, Int64 FKID)
        {
            string[] Keys = new string[] { "FKSeriesID","FKID" };
            object[] ObjValues = new object[] { FKSeriesID,FKID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetTDSDrNote", Keys, ObjValues, ConnectionString);
        }

        #region Act Log
        /// <summary>
        /// Writes one activity-log entry described from the first Transaction row, so a header row
        /// must be loaded. For example, Series "S", EntryNo 5 and Party "P" give "Entry No: S 5 For
        /// Party (P) ". With an empty Party, the text ends after the entry number.
        /// </summary>
        protected void SaveDataInActLog(char ActType, Int64 FKSeriesID, Int64 FKID)
        {
            string Series = dsInvoice.Transaction[0].Series;
            string EntryNo = dsInvoice.Transaction[0].EntryNo.ToString();
            string Party = dsInvoice.Transaction[0].Party;
            string ActDesc = "Entry No: " + Series + " " + EntryNo + ((Party != "") ? " For Party (" + Party + ") " : "");
            objblGeneral.blSetActLog(objSystemDef.UserID, FKSeriesID, FKID, ActType, ActDesc);
        }
        #endregion


        #region Import/Export

        /// <summary>
        /// Maps an exported master reference to the linked local ID through the first table of
        /// dsImportIDs. Rows are filtered by MasterType, and the key is tried in this order: the ID
        /// when XML is set and the ID is positive, then a non-blank Alias, then a non-blank Name
        /// matched first as an alias and then as a master name. The first match's FKLinkedID is
        /// returned when it is positive. Otherwise, and for an empty mapping set, the result is 0.
        /// </summary>
        public Int64 SetID(DataSet dsImportIDs, string MasterType, Int64 ID, string Alias,bool XML, string Name="")
        {
            if (dsImportIDs.Tables.Count > 0)
            {
                DataRow[] row = new DataRow[0];
                if (XML && ID > 0)
                {
                    row = dsImportIDs.Tables[0].Select("MasterType='" + MasterType + "' And Isnull(PartyMasterID,0)=" + ID);
                }
                else if (Alias != "")
                {
                    // Quotes in the alias are doubled for the filter expression, so A'B is matched
                    // as 'A''B'. MasterType is inserted as it is.
                    row = dsImportIDs.Tables[0].Select("MasterType='" + MasterType + "' And Isnull(PartyMasterAlias,'')='" + Alias.Replace("'", "''") + "'");
                }
                else if (Name != "")
                {
                    // Name is first tried against PartyMasterAlias and only then against
                    // PartyMasterName. For example, with XML false and an empty Alias, Name "Box"
                    // matches either an alias or a name of "Box".
                    row = dsImportIDs.Tables[0].Select("MasterType='" + MasterType + "' And Isnull(PartyMasterAlias,'')='" + Name.Replace("'", "''") + "'");
                    if (row.Length == 0)
                    {

                        row = dsImportIDs.Tables[0].Select("MasterType='" + MasterType + "' And Isnull(PartyMasterName,'')='" + Name.Replace("'", "''") + "'");
                    }
                }
                if (row.Length > 0 && GeneralClass.BrironexConvert.ToInt64(row[0]["FKLinkedID"]) > 0)
                {
                    ID = GeneralClass.BrironexConvert.ToInt64(row[0]["FKLinkedID"]);
                }
                else
                {
                    ID = 0;
                }
            }
            else
            {
                ID = 0;
            }
            return ID;

        }

        /// <summary>
        /// Looks up a linked name by master name alone. It returns LinkedName only when the first
        /// row whose name matches has a positive FKLinkedID. A blank Name, no match or an empty
        /// mapping set gives "".
        /// </summary>
        public string SetID(DataSet dsImportIDs, string MasterType,  string Name)
        {
            if (dsImportIDs.Tables.Count > 0)
            {
                DataRow[] row = new DataRow[0];
             
                if (Name != "")
                {

                    row = dsImportIDs.Tables[0].Select("MasterType='" + MasterType + "' And Isnull(PartyMasterName,'')='" + Name.Replace("'", "''") + "'");
                }
                if (row.Length > 0 && GeneralClass.BrironexConvert.ToInt64(row[0]["FKLinkedID"]) > 0)
                {
                    Name = GeneralClass.BrironexConvert.ToString(row[0]["LinkedName"]);
                }
                else
                {
                    Name = "";
                }
            }
            else
            {
                Name = "";
            }
            return Name;

        }

        /// <summary>
        /// Copies the excise rate and then chooses the excise type: from the export row for XML,
        /// from ExciseType when it is non-empty and any of the three CSV formats is set, and 'N'
        /// otherwise. ExciseType must not be null when XML is false, because its Length is read.
        /// </summary>
        public void SetExcise(System.Data.DataRow drExpDtl, System.Data.DataRow drImpDtl, bool XML, bool CSVDocA1, bool CSVA1GST, bool CSVDocS1,string ExciseType)
        {
            drImpDtl["ExciseRate"] = drExpDtl["ExciseRate"];
            if (XML)
            {
                drImpDtl["ExciseType"] = drExpDtl["ExciseType"];
            }
            else if (ExciseType.Length > 0 && (CSVDocA1 | CSVA1GST | CSVDocS1))
            {
                drImpDtl["ExciseType"] = ExciseType;
            }
            else
            {
                drImpDtl["ExciseType"] = 'N';
            }
        }
      
        

        /// <summary>
        /// Copies the unique product IDs linked to one exported detail line into the import's
        /// ProdUniqueMas table. The source rows come from ProdUnique_Mas in the export.
        /// </summary>
        public void ImportUniqueID(System.Data.DataSet dsImport,System.Data.DataSet dsExport,System.Data.DataSet dsImportIDs,
            System.Data.DataRow drImpDtl,System.Data.DataRow drExpTrn,System.Data.DataRow drExpDtl,bool XML,bool IsSameTransaction)
        {
            DataRow[] dr = new DataRow[0];
            // For the same transaction, the IDs are the ones that came in on that line (InTrn
            // fields). Otherwise they are the ones that went out on it (OutTrn fields). In both
            // cases the match is on the export header ID, the line SrNo and the series.
            if (IsSameTransaction)
            {
                dr = dsExport.Tables["ProdUnique_Mas"].Select("InTrnID = " + BrironexConvert.ToInt64(drExpTrn["ID"]) + " And InTrnSrNo = " + BrironexConvert.ToInt64(drExpDtl["SrNo"])
                    + " And InTrnFKSeriesID = " + BrironexConvert.ToInt64(drExpDtl["FKSeriesID"]));
            }
            else
            {
                dr = dsExport.Tables["ProdUnique_Mas"].Select("OutTrnID = " + BrironexConvert.ToInt64(drExpTrn["ID"]) + " And OutTrnSrNo = " + BrironexConvert.ToInt64(drExpDtl["SrNo"])
                   + " And OutTrnFKSeriesID = " + BrironexConvert.ToInt64(drExpDtl["FKSeriesID"]));
            }
           
            
            foreach (DataRow drItem in dr)
            {
                // Each copy starts as a new record: the key is 0, the inward and outward links are
                // 0, and the copy is tied only to the import line's SrNo. The product ID is
                // remapped by ID alone. The lot and the image are copied from the export row.
                DataRow drR = dsImport.Tables["ProdUniqueMas"].NewRow();
                drR["PKProdUniqueID"] = 0;
                drR["FKProdID"] = SetID(dsImportIDs, "Product", BrironexConvert.ToInt64(drItem["FKProdID"]),"",XML);
                drR["UniqueID"] = drItem["UniqueID"];
                drR["FKLotID"] = drItem["FKLotID"];
                drR["InTrnSrNo"] = drImpDtl["SrNo"];
                drR["Image"] = drItem["Image"];
                drR["InTrnID"] = 0;
                drR["OutTrnSrNo"] = 0;
                drR["OutTrnID"] = 0;
                // The location comes from the import detail line for the same transaction, and
                // otherwise from the import header's first row.
                if (IsSameTransaction)
                {
                    drR["FKLocationID"] = drImpDtl["FKLocationID"];
                }
                else
                {
                    drR["FKLocationID"] = dsImport.Tables["Transaction"].Rows[0]["FKLocationID"];
                }
                drR["Sold"] = "True"; 
                drR["ModeForm"] = 0;
                dsImport.Tables["ProdUniqueMas"].Rows.Add(drR);
            }
        }
       
      
        /// <summary>
        /// Checks new unique IDs for duplicates before a save. A row is checked only when its
        /// InTrnID is 0, its ModeForm is not "2", and its detail line, found by SrNo in table index
        /// 1, has no challan. It returns false with the formatted message when any ID clashes, and
        /// true otherwise.
        /// </summary>
        public bool ChkDuplicateUniqueID(DataSet dsPurInv, ref string ErrorMessage)
        {
            
            blProductMaster blProd = new blProductMaster(ConnectionString, objSystemDef,objReturnTypes);
            string sUniqueID = "";
            for (int idx = 0; idx < dsPurInv.Tables["ProdUniqueMas"].Rows.Count; idx++)
            {
                if (BrironexConvert.ToInt64(dsPurInv.Tables["ProdUniqueMas"].Rows[idx]["InTrnID"]) == 0 && dsPurInv.Tables["ProdUniqueMas"].Rows[idx]["ModeForm"].ToString() != "2")
                {
                    DataRow[] row = dsPurInv.Tables[1].Select("SrNo = " + BrironexConvert.ToInt64(dsPurInv.Tables["ProdUniqueMas"].Rows[idx]["InTrnSrNo"]));
                    if (row.Length > 0)
                    {
                        if (BrironexConvert.ToInt64(row[0]["FKChallanID"]) == 0)
                        {
                            Int64 PKProdUniqueID = 0;
                            Int64 FKProdID = BrironexConvert.ToInt64(dsPurInv.Tables["ProdUniqueMas"].Rows[idx]["FKProdID"]);
                            string UniqueID = dsPurInv.Tables["ProdUniqueMas"].Rows[idx]["UniqueID"].ToString();
                            // A blank PKProdUniqueID is treated as 0, so the duplicate check looks
                            // at all records rather than leaving this record out.
                            if (dsPurInv.Tables["ProdUniqueMas"].Rows[idx]["PKProdUniqueID"].ToString() != "") PKProdUniqueID = BrironexConvert.ToInt64(dsPurInv.Tables["ProdUniqueMas"].Rows[idx]["PKProdUniqueID"]);
                            Int64 FKRetVal = blProd.blProdUniqueCheckDuplicate(PKProdUniqueID, FKProdID, UniqueID);
                            if (FKRetVal >= 1)
                            {
                                sUniqueID = sUniqueID + ", " + UniqueID;
                            }
                        }
                    }
                }
            }
            if (sUniqueID != "")
            {
                // The list is built as ", A, B", so removing the first two characters leaves "A,
                // B" for the message.
                sUniqueID = sUniqueID.Substring(2);
                ErrorMessage = SystemClass.GlobalError.GetMessage("FailDueUniqID", sUniqueID);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Copies the billing-head lines of one exported invoice into the import and returns how
        /// many were added. Heads that have no local link are listed in Remark. This runs only when
        /// the import has a BillingHead_Dtl table with an FKBillingHeadID column.
        /// </summary>
        public int SetBillingHeadDetail(DataSet dsExport, DataSet dsImport, DataSet dsImportIDs, Int64 ID, Int64 FKSeriesID, Int64 TranFKSeriesID,bool XML, ref string Remark)
        {
            int x = 0;
            blBillingHeadMaster blBillingHead = new blBillingHeadMaster(ConnectionString, objSystemDef, objReturnTypes);
            if (dsImport.Tables.Contains("BillingHead_Dtl") && dsImport.Tables["BillingHead_Dtl"].Columns.Contains("FKBillingHeadID"))
            {
                string RetVal = "";
		        DataRow[] row = dsExport.Tables["BillingHead_Dtl"].Select("FKInvID= " + ID +" And FKSeriesID= "+ FKSeriesID);
                foreach(DataRow dr in row)
		        {
				
                    // The remapped ID is written back into the export row, with a fallback to the
                    // head's name, so dsExport itself is changed by this call.
                    dr["FKBillingHeadID"] = SetID(dsImportIDs, "BillingHead", BrironexConvert.ToInt64(dr["FKBillingHeadID"]),"",XML, BrironexConvert.ToString(dr["BillingHead"]));
                    if (BrironexConvert.ToInt64(dr["FKBillingHeadID"]) > 0)
                    {
                 
                        DataRow drR = dsImport.Tables["BillingHead_Dtl"].NewRow();
                        drR["FKBillingHeadID"] = dr["FKBillingHeadID"];
                        drR["FKSeriesID"] = TranFKSeriesID;
                        drR["FKID"] = 0;
                        // SrNo is the row's position in the whole export table, not in the
                        // selection. For example, matching rows at positions 3 and 4 get SrNo 3
                        // and 4.
                        drR["SrNo"] = dr.Table.Rows.IndexOf(dr);
                        drR["GrossAmt"] = dr["GrossAmt"];
                        drR["Amount"] = dr["Amount"];
                        
                        // The account, tax, calculation method and add/less setting come from the
                        // local billing-head master. If that master has no row, these fields stay
                        // unset, while the amounts are still copied from the export.
                        blBillingHead.blGetUniqueData(BrironexConvert.ToInt64(dr["FKBillingHeadID"]), SystemClass.General.FormMode.FrmAdd);
                        DataSet ds = blBillingHead.dsBillingHead;
                        if (ds.Tables[0].Rows.Count > 0)
                        {

                            drR["FKAccountID"] = ds.Tables[0].Rows[0]["FKAccountID"];
                            drR["FKTaxID"] = ds.Tables[0].Rows[0]["FKTaxID"];
                            drR["TaxCode"] = ds.Tables[0].Rows[0]["TaxCode"];
                            drR["TaxCalcMethod"] = ds.Tables[0].Rows[0]["TaxCalcMethod"];
                            drR["AddLess"] = ds.Tables[0].Rows[0]["AddLess"];
                           
                        }
                        drR["TotalAftDisc"] = dr["TotalAftDisc"];
                        drR["ICRate"] = dr["ICRate"];
                        drR["ICAmt"] = dr["ICAmt"];
                        drR["TaxableAmt"] = dr["TaxableAmt"];
                        drR["TaxAmt"] = dr["TaxAmt"];
                        drR["FinalAmt"] = dr["FinalAmt"];

                        drR["Remarks"] = dr["EntryRemark"];
                        
                        dsImport.Tables["BillingHead_Dtl"].Rows.Add(drR);

                        x += 1;
                    }
                    else
                    {
                        // The heading is added once, before the first unmapped head. For example,
                        // one unmapped head "H" adds "BillingHead Not Imported:H\r\n" to Remark,
                        // and that head does not count toward the returned number.
                        if (RetVal.Length == 0) RetVal="BillingHead Not Imported:";
                        RetVal = RetVal + BrironexConvert.ToString(dr["BillingHead"]) + "\r\n";
                    }
		        }
                Remark = Remark + RetVal;
            }
            return x;
        }
        
        #endregion
    }
}
