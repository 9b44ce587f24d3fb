/*
 * Business-layer logic for the product master. The constructor hands the base master class the
 * product table, its key and unique columns and the stored procedure names. Loading, validating
 * and saving then work on a typed dataset whose header row is Product[0], with detail tables for
 * lots, stock by location, unique IDs, attributes and locations. blValidData is the main path: it
 * collects header errors into dsMessages and, only if the header passes, runs the detail
 * validators, which also mark rows for deletion before a save. Most other methods pack parameter
 * and value arrays for one stored procedure each, and a few build display names, print names and
 * aliases as plain strings.
 */
using System;
using System.Data;
using System.Linq;
using BrironexDataControls.DataSets;

namespace BL.Inventory
{
    /// <summary>
    /// Uses base-class members such as dsMaster, dsMasterList, dsMessages, objSystemDef and
    /// ConnectionString, which SetDefaults fills or reads.
    /// </summary>
    class blProductMaster:BL.Main.blMaster
    {
        /// <summary>
        /// Helper built in SetDefaults with the same connection and settings; ValidateLotTable
        /// calls it for the per-lot barcode and lot alias checks.
        /// </summary>
        BL.Main.blGeneral objGeneral;

        /// <summary>
        /// Same instance as the base dsMasterList (see SetDefaults), so list loads done through the
        /// base fields show up here.
        /// </summary>
        public dsProductMaster dsProductList;
        /// <summary>
        /// Same instance as the base dsMaster, so rows loaded by blGetUniqueData and read by
        /// blValidData are one set of tables under either name.
        /// </summary>
        public dsProductMaster dsProduct;

        /// <summary>
        /// SetDefaults reads objSystemDef members, so this constructor depends on the base
        /// parameterless constructor leaving usable settings in place.
        /// </summary>
        public blProductMaster()
        {
            SetDefaults();
        }

        /// <summary>
        /// The base constructor runs first, so ConnectionString, objSystemDef and objReturnTypes
        /// are already set when SetDefaults reads them.
        /// </summary>
        public blProductMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// Shared setup for both constructors: it creates the datasets, names the table, columns
        /// and procedures for the base class, seeds column defaults from the system settings and
        /// sets extra save parameters.
        /// </summary>
        private void SetDefaults()
        {
            // Built from the base fields, so it uses the same connection string and settings
            // objects as this instance.
            objGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes); 

            // The chained assignment gives the base field and the local field a single shared
            // dataset rather than two copies.
            dsMasterList = dsProductList = new dsProductMaster();
            dsMaster = dsProduct = new dsProductMaster();
            // blGetUniqueData reads this value back from dsMaster for the remark lookup; the same
            // literal 127 is passed as the form id in the save, remark and update calls further
            // down.
            dsProduct.ExtendedProperties["Tag"] = 127;

            // Table, unique column and key column names handed to the base class for its generic
            // duplicate and save handling.
            TranTableName = "tblProd_Mas";
            UniqueColumn = "NameToDisplay";
            PKIDColumn = "PKProdID";

            // The full load and the list load use the same procedure; the two blGetData overloads
            // differ only in the parameters they send.
            GetDataSP = "uspProductGetAll";
            GetDataForListSP = "uspProductGetAll";
            GetUniqueDataSP = "uspProductUniqueGet";
            SaveDataSP = "uspProductAddUpd";
            CheckRefrencesSP = "uspProductDeleteChk";
            DeleteDataSP = "uspProductDelete";

            // Called only after every procedure name above has been assigned.
            SetSPConnectionProperties();

            // DefaultValue applies to rows added later, so a new product row starts with the
            // configured units, conversion factors and feature flags instead of nulls.
            dsProduct.Product.Unit1Column.DefaultValue = objSystemDef.Unit1;
            dsProduct.Product.Unit2Column.DefaultValue = objSystemDef.Unit2;
            dsProduct.Product.Unit3Column.DefaultValue = objSystemDef.Unit3;
            // The conversion settings go through ToDecimal before they become defaults for the
            // decimal columns.
            dsProduct.Product.ProdConv1Column.DefaultValue = GeneralClass.BrironexConvert.ToDecimal(objSystemDef.ProdConv1);
            dsProduct.Product.IsBatchAppliedColumn.DefaultValue = objSystemDef.DefBatch;

            dsProduct.Product.IsColorAppliedColumn.DefaultValue = objSystemDef.DefColor;
            dsProduct.Product.IsExpiryAppliedColumn.DefaultValue = objSystemDef.DefExpDate;
            dsProduct.Product.IsMfgDateAppliedColumn.DefaultValue = objSystemDef.DefMfgDate;
            dsProduct.Product.IsUniqueIDAppliedColumn.DefaultValue = objSystemDef.DefUniqueID;
            dsProduct.Product.ProdConv2Column.DefaultValue = GeneralClass.BrironexConvert.ToDecimal(objSystemDef.ProdConv2);
            dsProduct.Product.SellLooseColumn.DefaultValue = objSystemDef.DefSellLoose;
            dsProduct.Product.IsBarCodeAppliedColumn.DefaultValue = objSystemDef.ProdBarcode;
            // New unique-ID rows are stamped with the current user's id by default.
            dsProduct.ProductUnique.FKUserIDColumn.DefaultValue = objSystemDef.UserID;

            // Captions are set on selected columns of the lot, attribute and location tables;
            // StockLocation gets a plain caption while the others carry the /N suffix.
            dsProduct.ProductLot.ExpiryDateColumn.Caption = "ExpiryDate/N";
            dsProduct.ProductAttribute.UserNameColumn.Caption = "UserName/N";
            dsProduct.ProductAttribute.DATE_MODIFIEDColumn.Caption = "DATE_MODIFIED/N";
            dsProduct.ProductAttribute.PKIDColumn.Caption = "PKID/N";
            dsProduct.ProductLoc.NameToDisplayColumn.Caption = "NameToDisplay/N";
            dsProduct.ProductLoc.StockLocationColumn.Caption = "StockLocation";

            // Stored for the base class: CheckUpdate is switched on, and every base call that uses
            // the extra arrays also sends DBName set to the same image database name that
            // blGetUniqueData and blGetProdImage pass.
            CheckUpdate = true;
            ExtraParramArray = new string[] { "DBName" };
            ExtraValueArray = new object[] { SystemClass.General.gblstrImageDBName };
        }

        /// <summary>
        /// Fills the shared list dataset with up to three times the configured product count; with
        /// ProductCount 50 the procedure receives RecordCount 150.
        /// </summary>
        public override void blGetData()
        {
            string[] paramArray = new string[] { "RecordCount", "FKUserID" };
            object[] valueArray = new object[] { objSystemDef.ProductCount * 3, objSystemDef.UserID };
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataSP, paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Prefix search into the same list dataset, with the caller choosing the row limit; the
        /// user id is always sent.
        /// </summary>
        public override void blGetData(string Prefix, int RecordCount)
        {
            string[] paramArray = new string[] { "Prefix", "RecordCount", "FKUserID" };
            object[] valueArray = new object[] { Prefix, RecordCount, objSystemDef.UserID };
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataForListSP, paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Records the form mode on the dataset before anything else, because ValidateUniqueIDTable
        /// later reads it to tell Add from edit.
        /// </summary>
        public override void blGetUniqueData(long nUID, SystemClass.General.FormMode ModeForm)
        {
            dsMaster.ExtendedProperties["ModeForm"] = (int)ModeForm;
            // An id of 0 means a new product: all tables are emptied and nothing is read from the
            // database.
            if (nUID == 0)
            {
                dsMaster.Clear();
            }
            else
            {
                // The image database name is sent with the id, as in the extra save parameters.
                string[] paramArray = new string[] { "MainID", "DBName" };
                object[] valueArray = new object[] { nUID, SystemClass.General.gblstrImageDBName };
                SystemClass.GlobalConnection.GetDataSet(dsMaster, GetUniqueDataSP, paramArray, valueArray, ConnectionString);

                // The remark is merged only when the header row was found; an empty result leaves
                // the dataset as returned.
                if (dsMaster.Tables[0].Rows.Count > 0)
                {
                    // The column is added when the procedure did not return it, so
                    // blSetProductData later sees a Remarks column and saves the remark.
                    if (!dsMaster.Tables[0].Columns.Contains("Remarks"))
                    {
                        dsMaster.Tables[0].Columns.Add("Remarks");
                    }
                    // The Tag stored in SetDefaults is read back and passed as both the first and
                    // the third argument of the remark lookup.
                    DataSet dsGetRemark = blGetRemark(GeneralClass.BrironexConvert.ToInt32(this.dsMaster.ExtendedProperties["Tag"]), nUID, GeneralClass.BrironexConvert.ToInt32(this.dsMaster.ExtendedProperties["Tag"]));
                    // Only the first cell of the first returned row is used; when no remark comes
                    // back the new column stays null.
                    if (dsGetRemark.Tables.Count > 0 && dsGetRemark.Tables[0].Rows.Count > 0)
                    {
                        dsMaster.Tables[0].Rows[0]["Remarks"] = GeneralClass.BrironexConvert.ToString(dsGetRemark.Tables[0].Rows[0][0]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh dsMessages on every call. Header checks do not stop at the first failure,
        /// so every header problem is reported at once; nFlag goes to 0 on any header error and
        /// then gates the alias check and the detail validators.
        /// </summary>
        public override dsMessage blValidData()
        {
            int nFlag = 1;
            dsMessages = new dsMessage();
            // Assumes a header row exists at Product[0]; id fields at or below zero are treated as
            // not chosen.
            if (dsProduct.Product[0].FKProdCatgID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Category"), "Category");
                nFlag = 0;
            }
            if (dsProduct.Product[0].FKSaleTaxID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Sales Tax"), "Sales Tax");
                nFlag = 0;
            }
            if (dsProduct.Product[0].FKPurchaseTaxID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Purchase Tax"), "Purchase Tax");
                nFlag = 0;
            }
            if (dsProduct.Product[0].Product == string.Empty)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Product"), "Product");
                nFlag = 0;
            }
            // Name to display duplication check
            if (CheckDuplicate() != string.Empty)
            {
                // The base CheckDuplicate returns a non-empty string when another product already
                // uses this name.
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Name"), "Duplicate Name");
                nFlag = 0;
            }
            // The alias uniqueness check runs only when the UniqueAlias setting is on and every
            // check above has passed; CheckDuplicateAlias can clear nFlag through the ref
            // argument.
            if ((nFlag == 1) && (objSystemDef.UniqueAlias))
            {
                CheckDuplicateAlias(dsMessages, ref nFlag);
            }
            // The first conversion factor must be strictly positive, because zero or less cannot
            // describe how many units a billing unit contains.
            if (dsProduct.Product[0].ProdConv1 <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValNtZero"), "Billing Unit (Contains)");
                nFlag = 0;
            }

            if (dsProduct.Product[0].Unit1 == string.Empty)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("CanNtEmpty", "Unit1"), "Billing Unit (Unit1)");
                nFlag = 0;
            }
            // Unit2 and ProdConv2 matter only for products sold loose; ProdConv2 may be zero but
            // not negative.
            if (dsProduct.Product[0].SellLoose)
            {
                if (dsProduct.Product[0].Unit2 == string.Empty)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("CanNtEmpty", "Unit2"), "Billing Unit (Unit2)");
                    nFlag = 0;
                }
                if (dsProduct.Product[0].ProdConv2 < 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValNtZero"), "Billing Unit (Contains)");
                    nFlag = 0;
                }
            }
            // A marketing group must be chosen; ids at or below zero count as empty.
            if (dsProduct.Product[0].FKMktGroupID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("CanNtEmpty","Marketing Group"), "Marketing");
                nFlag = 0;
            }
            // The comparison runs only when both limits are positive, since zero means no limit.
            // Max 10 with Min 20 fails; Max 0 with Min 20 is not checked.
            if (dsProduct.Product[0].MaxStock > 0 && dsProduct.Product[0].MinStock > 0)
            {
                if (dsProduct.Product[0].MaxStock < GeneralClass.BrironexConvert.ToInt32(dsProduct.Product[0].MinStock))
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NtLessThan","Max Stock"," Min Stock"), "Min. Stock - Max.Stock");
                    nFlag = 0;
                }
            }

            // A single space in this char column means no rate unit was picked.
            if (dsProduct.Product[0].MRPSaleRateUnit == ' ')
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("CanNtEmpty", "MRP/SaleRate Unit"), "MRP/SaleRate");
                nFlag = 0;
            }
            if (dsProduct.Product[0].PurchaseRateUnit == ' ')
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("CanNtEmpty", "Purchase Rate Unit"), "Purchase Rate Unit");
                nFlag = 0;
            }
            // Any status other than "C" needs a discontinue date.
            if (dsProduct.Product[0].Status != "C")
            {
                if (GeneralClass.BrironexConvert.ToString(dsProduct.Product[0].DiscDate) == string.Empty)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("CanNtEmpty", "Discontinue Date"), "Status (DiscDate)");
                    nFlag = 0;
                }
            }
            // A barcode of 0 means the product has none, so the existence and checksum checks are
            // skipped.
            if (dsProduct.Product[0].Barcode != 0)
            {
                if (GeneralClass.BrironexConvert.ToString(dsProduct.Product[0].Barcode) != string.Empty)
                {
                    // Asks the database whether another product already holds this barcode.
                    if (IsBarcodeExist())
                    {
                        blSetErrorMessage(dsMessages
                        , SystemClass.GlobalError.GetMessage("UniqBarcode"), "Barcode");
                        nFlag = 0;
                    }

                    // The EAN-13 check digit is tested only for 13-digit codes that do not start
                    // with 999, and not for codes starting with 1 when weight-embedded barcodes
                    // are enabled. For example, 8901234567890 is tested and 9991234567890 is not.
                    if (!((dsProduct.Product[0].Barcode.ToString().Length != 13) || (dsProduct.Product[0].Barcode.ToString().Substring(0, 3) == "999")
                        || (objSystemDef.AddWeightWithBarcode && dsProduct.Product[0].Barcode.ToString().Substring(0, 1) == "1")))
                    {
                        int BarcodeCheckSum;
                        BarcodeCheckSum = GeneralClass.EAN13Checksum.Checksum(dsProduct.Product[0].Barcode.ToString());
                        // The computed check digit is compared with the last digit of the barcode
                        // text.
                        if (BarcodeCheckSum != GeneralClass.BrironexConvert.ToInt16(dsProduct.Product[0].Barcode.ToString().Substring(dsProduct.Product[0].Barcode.ToString().Length - 1, 1)))
                        {
                            // A checksum mismatch is only a warning: nFlag is left as it is, so
                            // the product can still pass validation.
                            blSetwrnMess(dsMessages
                            , SystemClass.GlobalError.GetMessage("InvalidChecksum"), "Product Barcode");
                        }
                    }
                }
            }
            
            // The detail validators add errors to dsMessages without touching nFlag, so callers
            // have to inspect the messages. ValidateUniqueIDTable must run before
            // ValidateChkDuplicateUniqueID, because it builds the UniqueID strings that the
            // database check sends.
            if (nFlag == 1)
            {
                ValidateLocationAttributeTable();
                ValidateLotTable();
                ValidateLotLocationTable();
                ValidateUniqueIDTable();
                ValidateChkDuplicateUniqueID();
            }
            return dsMessages;
        }

        /// <summary>
        /// Sends the header barcode together with the product's own PKID and reports true when the
        /// first cell of the first result row is above zero; it expects the procedure to return at
        /// least one row.
        /// </summary>
        public bool IsBarcodeExist()
        {
            string[] paramArray = new string[] { "Barcode", "ProdId" };
            object[] valueArray = new object[] { dsProduct.Product[0].Barcode, dsProduct.Product[0].PKID };
            DataSet dsresult = SystemClass.GlobalConnection.GetDataSet("uspIsBarcodeExist", paramArray, valueArray, ConnectionString);
            if (Convert.ToInt64(dsresult.Tables[0].Rows[0][0]) > 0) return true;
            else return false;
        }

        /// <summary>
        /// Adds no messages: location rows without a location and attribute rows without an id are
        /// only marked for deletion, so they are dropped at save time instead of blocking it.
        /// </summary>
        private void ValidateLocationAttributeTable()
        {
            foreach (drProdLoc_Lnk aRow in dsProduct.ProductLoc.Rows)
            {
                if (GeneralClass.BrironexConvert.ToInt64(aRow.FKLocationID) <= 0)
                {
                    aRow.ModeForm = (int)SystemClass.General.FormMode.Delete;
                }
            }
            foreach (drProdAttribute aRow in dsProduct.ProductAttribute.Rows)
            {
                if (GeneralClass.BrironexConvert.ToInt64(aRow.PKID) <= 0)
                {
                    aRow.ModeForm = (int)SystemClass.General.FormMode.Delete;
                }
            }
        }

        /// <summary>
        /// Checks each lot row that is not marked for deletion. RowIndex counts only those rows, so
        /// the numbers in the messages match the lots the user still sees.
        /// </summary>
        private void ValidateLotTable()
        {
            int RowIndex = 0;
            foreach (drLot aRow in dsProduct.ProductLot.Rows)
            {
                if (aRow.ModeForm != (int)SystemClass.General.FormMode.Delete)
                {
                    RowIndex++;
                    // Empty unit descriptions are filled from the unit code before the checks
                    // below, so the empty-description errors fire only when the code itself
                    // converts to an empty string.
                    if (aRow.MRPSaleRateUnitDesc == "") aRow.MRPSaleRateUnitDesc = GeneralClass.BrironexConvert.ToString(aRow.MRPSaleRateUnit);
                    if (aRow.PurRateUnitDesc == "") aRow.PurRateUnitDesc = GeneralClass.BrironexConvert.ToString(aRow.PurchaseRateUnit);

                    // Batch and colour are required per lot only when the header turns those
                    // features on.
                    if (dsProduct.Product[0].IsBatchApplied)
                    {
                        if (aRow.Batch == string.Empty)
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValBatchNo", GeneralClass.BrironexConvert.ToString(RowIndex)), "LotDetail");
                        }
                    }
                    if (dsProduct.Product[0].IsColorApplied)
                    {
                        if (aRow.Color == string.Empty)
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValColor", GeneralClass.BrironexConvert.ToString(RowIndex)), "LotDetail");
                        }
                    }
                    // The date order is checked only when both date features are on and both dates
                    // are present; a lot made after its expiry date is an error.
                    if (dsProduct.Product[0].IsMfgDateApplied && dsProduct.Product[0].IsExpiryApplied)
                    {
                        if ((GeneralClass.BrironexConvert.ToString(aRow.MfgDate) != "")
                            && (GeneralClass.BrironexConvert.ToString(aRow.ExpiryDate) != ""))
                        {
                            if ((GeneralClass.BrironexConvert.ToDateTime(aRow.MfgDate) > GeneralClass.BrironexConvert.ToDateTime(aRow.ExpiryDate)))
                            {
                                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValMfgDt", GeneralClass.BrironexConvert.ToString(RowIndex)), "LotDetail");
                            }
                        }
                    }

                    if (aRow.MRPSaleRateUnitDesc == "")
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValSaeRate", GeneralClass.BrironexConvert.ToString(RowIndex)), "LotDetail");
                    }
                    if (aRow.PurRateUnitDesc == "")
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValPurRate", GeneralClass.BrironexConvert.ToString(RowIndex)), "LotDetail");
                    }
                    // Lot barcodes follow the header rules: zero means none, uniqueness is checked
                    // through objGeneral against this product's PKID, and an EAN-13 checksum
                    // mismatch is only a warning that names the lot number.
                    if (GeneralClass.BrironexConvert.ToString(aRow.Barcode) != "" && aRow.Barcode != 0)
                    {
                        if (!(objGeneral.blIsValidBarcode(dsProduct.Product[0].PKID, aRow.Barcode)))
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValBarcode", GeneralClass.BrironexConvert.ToString(RowIndex)), "LotDetail");
                        }

                        if (!((aRow.Barcode.ToString().Length != 13) || (aRow.Barcode.ToString().Substring(0, 3) == "999")
                            || (objSystemDef.AddWeightWithBarcode && aRow.Barcode.ToString().Substring(0, 1) == "1")))
                        {
                            int BarcodeCheckSum;
                            BarcodeCheckSum = GeneralClass.EAN13Checksum.Checksum(aRow.Barcode.ToString());
                            if (BarcodeCheckSum != GeneralClass.BrironexConvert.ToInt16(aRow.Barcode.ToString().Substring(aRow.Barcode.ToString().Length - 1, 1)))
                            {
                                blSetwrnMess(dsMessages
                                , SystemClass.GlobalError.GetMessage("InvalidChecksum"), "Lot Detail "+GeneralClass.BrironexConvert.ToString(RowIndex));
                            }
                        }
                    }

                    // Checked for every remaining lot, including lots with an empty alias;
                    // objGeneral decides what counts as valid.
                    if (!(objGeneral.blIsValidLotAlias(dsProduct.Product[0].PKID, aRow.LotAlias)))
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValLotAlias", GeneralClass.BrironexConvert.ToString(RowIndex)), "LotDetail");
                    }
                }
            }            
        }

        /// <summary>
        /// Checks stock-by-location rows. Most failures break out of the outer loop, so at most one
        /// of those errors is reported and later rows go unchecked.
        /// </summary>
        private void ValidateLotLocationTable()
        {
            int RowIndex = 0;
            foreach (drProductStock aRow in dsProduct.ProductStock.Rows)
            {
                if (aRow.ModeForm != (decimal)SystemClass.General.FormMode.Delete)
                {
                    RowIndex++;
                    // A row with no location but a positive opening quantity is an error; with no
                    // location and zero or less it is marked for deletion, but the checks below
                    // still run for it in this pass.
                    if (aRow.FKLocationID == 0 && aRow.LocOpQty > 0)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("LocNtSel"), "Product Stock Location Detail");
                        break;
                    }
                    else if (aRow.FKLocationID == 0 && aRow.LocOpQty <= 0)
                    {
                        aRow.ModeForm = (decimal)SystemClass.General.FormMode.Delete;
                    }
                    // Any exception raised while counting unique IDs is reported as the same "too
                    // many unique IDs" error instead of escaping.
                    try
                    {
                        if (dsProduct.Product[0].IsUniqueIDApplied)
                        {
                            if (aRow.LocOpQty >= 0)
                            {
                                // The empty branch is the passing case: there may be no more
                                // unique-ID rows than the opening quantity. With quantity 3 and
                                // four rows at that location and lot, the check fails.
                                if (LocCount(aRow.FKLocationID, aRow.SrNo) <= aRow.LocOpQty)
                                {
                                }
                                else
                                {
                                    blSetErrorMessage(dsMessages,
                                    SystemClass.GlobalError.GetMessage("UniqidMore"), "UniqueID Detail");
                                    break;
                                }

                            }
                            else
                            {
                                // A negative opening quantity is rejected when unique IDs are in
                                // use.
                                blSetErrorMessage(dsMessages,
                                SystemClass.GlobalError.GetMessage("NegOpQty"), "Product Stock Location Detail");
                                break;
                            }
                        }
                    }
                    catch
                    {
                        blSetErrorMessage(dsMessages,
                        SystemClass.GlobalError.GetMessage("UniqidMore"), "UniqueID Detail");
                        break;
                    }
                    // A negative current quantity at a real location is allowed only when the
                    // negative-stock setting is on.
                    if (aRow.LocCurQty < 0 && aRow.FKLocationID > 0
                        && !objSystemDef.NegStock)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NegQtyAllow"), "Product Stock Location Detail");
                        break;
                    }
                    // Compares each row with every other row, using the row position to skip
                    // itself. It flags another non-deleted row at the same location whose FKLotID
                    // equals this row's SrNo; the inner break ends only the inner scan.
                    foreach (drProductStock aRow2 in dsProduct.ProductStock.Rows)
                    {
                        if (aRow.Table.Rows.IndexOf(aRow) != aRow2.Table.Rows.IndexOf(aRow2))
                        {
                            if ((aRow2.FKLocationID == aRow.FKLocationID && aRow2.FKLotID == aRow.SrNo && aRow2.ModeForm != (int)SystemClass.General.FormMode.Delete))
                            {
                                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DupLoc"), "Product Stock Location Detail");
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts non-deleted unique-ID rows at a real location that match both the location and
        /// the lot. Rows with location 0 are never counted.
        /// </summary>
        private int LocCount(Int64 LocID, Int64 nLotID)
        {
            int Result = 0;
            foreach (drProdUnique aRow in dsProduct.ProductUnique.Rows)
            {
                if (aRow.ModeForm != (int)SystemClass.General.FormMode.Delete)
                    if (aRow.FKLocationID > 0)
                        if (aRow.FKLocationID == LocID && aRow.FKLotID == nLotID)
                            Result += 1;
            }
            return Result;
        }

        /// <summary>
        /// Only when unique IDs apply does it build the ID strings, match their count to the
        /// opening quantities, drop orphan rows and check for duplicates within the dataset;
        /// otherwise it may discard all unique rows.
        /// </summary>
        private void ValidateUniqueIDTable()
        {
            if (dsProduct.Product[0].IsUniqueIDApplied)
            {
                // Rebuilds UniqueID for every unique row, deleted or not, as Prompt:value pairs
                // joined by semicolons, with each value right-padded to its width. With Prompt1
                // IMEI, width 6 and value 123 the result is "IMEI:123   ". Counts other than 1, 2
                // or 3 leave UniqueID unchanged.
                if (dsProduct.Product[0].NoOfPrompt > 0)
                {
                    foreach (drProdUnique aRow in dsProduct.ProductUnique.Rows)
                    {
                        if (dsProduct.Product[0].NoOfPrompt == 3)
                        {
                            aRow.UniqueID = GeneralClass.BrironexConvert.ToString(dsProduct.Product[0].Prompt1 + ":" + aRow.PromptVal1.PadRight(dsProduct.Product[0].WidthPrompt1, ' ')
                            + ";" + dsProduct.Product[0].Prompt2 + ":" + aRow.PromptVal2.PadRight(dsProduct.Product[0].WidthPrompt2, ' ')
                            + ";" + dsProduct.Product[0].Prompt3 + ":" + aRow.PromptVal3.PadRight(dsProduct.Product[0].WidthPrompt3, ' '));
                        }
                        else if (dsProduct.Product[0].NoOfPrompt == 2)
                        {
                            aRow.UniqueID = GeneralClass.BrironexConvert.ToString(dsProduct.Product[0].Prompt1 + ":" + aRow.PromptVal1.PadRight(dsProduct.Product[0].WidthPrompt1, ' ')
                            + ";" + dsProduct.Product[0].Prompt2 + ":" + aRow.PromptVal2.PadRight(dsProduct.Product[0].WidthPrompt2, ' '));
                        }
                        else if (dsProduct.Product[0].NoOfPrompt == 1)
                        {
                            aRow.UniqueID = GeneralClass.BrironexConvert.ToString(dsProduct.Product[0].Prompt1 + ":" + aRow.PromptVal1.PadRight(dsProduct.Product[0].WidthPrompt1, ' '));
                        }
                    }
                }

                // Each non-deleted stock row needs exactly as many unique-ID rows (ModeForm other
                // than 2) at its location and SrNo as its opening quantity; quantity 2 with one
                // row fails. Only the first mismatch is reported.
                foreach (drProductStock aRow in dsProduct.ProductStock.Rows)
                {
                    if (aRow.ModeForm != (int)SystemClass.General.FormMode.Delete)
                    {
                        drProdUnique[] rowArray = dsProduct.ProductUnique.GetSelectedRows("FKLocationID = " + aRow.FKLocationID + " And SrNo = " + aRow.SrNo + " And ModeForm <> 2");
                        if (aRow.LocOpQty != rowArray.Length)
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("FillAlUniqID"), "Lot's-UniqueID's");
                            break;
                        }
                    }
                }


                // Unique rows with no matching stock row, or with location 0, are marked for
                // deletion before the checks below, so they are skipped.
                foreach (drProdUnique aRow in dsProduct.ProductUnique.Rows)
                {
                    DataRow[] dr = ((DataTable) dsProduct.ProductStock).Select("FKLocationID=" + aRow.FKLocationID + " And SrNo=" + aRow.SrNo);
                    if (dr.Length == 0) 
                    {
                        aRow.ModeForm = (decimal)SystemClass.General.FormMode.Delete;
                    }
                    else if (GeneralClass.BrironexConvert.ToInt64(aRow.FKLocationID) == 0)
                    {
                        aRow.ModeForm = (decimal)SystemClass.General.FormMode.Delete;
                    }
                    if (aRow.ModeForm != (decimal)SystemClass.General.FormMode.Delete)
                    {
                        // A remaining row with an empty UniqueID stops the loop with one error.
                        if (aRow.UniqueID == "")
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NtValUniqid"), "UniqueID(s)");
                            break;
                        }
                    }
                    if ((aRow.ModeForm != (decimal)SystemClass.General.FormMode.Delete))
                    {
                        // Quotes are doubled to fit DataTable filter syntax. The row matches
                        // itself, so more than one match means a duplicate within this dataset.
                        drProdUnique[] rowArray = dsProduct.ProductUnique.GetSelectedRows("ModeForm <> 2 And Isnull(FKLocationID,0) <> 0 And UniqueID = '" + aRow.UniqueID.Replace("'", "''") + "'");
                        if (rowArray.Length > 1)
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DupUniqID"), "UniqueID(s)");
                            break;
                        }
                    }
                }
            }
            else
            {
                // When unique IDs do not apply, a new product discards all its unique rows; in
                // edit mode the rows are left unchanged.
                char nDevMode = GeneralClass.BrironexConvert.ToInt32(dsMaster.ExtendedProperties["ModeForm"]) == (int)SystemClass.General.FormMode.Add ? 'A' : 'E';
                if (nDevMode == 'A')
                {
                    foreach (drProdUnique aRow in dsProduct.ProductUnique.Rows)
                    {
                        aRow.ModeForm = (decimal)SystemClass.General.FormMode.Delete;
                    }
                }
            }
        }

        /// <summary>
        /// Checks each row whose ModeForm is not 2 against the database, one call per row, and
        /// gathers the duplicate IDs into a single message.
        /// </summary>
        public void ValidateChkDuplicateUniqueID()
        {
            string strDuplicateIds = "";
            drProdUnique[] rows = dsProduct.ProductUnique.GetSelectedRows("ModeForm <> 2");
            foreach (drProdUnique aRow in rows)
            {
                if ((ProdUniqueCheckDuplicate(aRow.PKProdUniqueID, aRow.UniqueID)) >= 1)
                {
                    strDuplicateIds = strDuplicateIds + ", " + aRow.UniqueID;
                }
            }
            if (strDuplicateIds != "")
            {
                // Removes the leading separator: IDs A1 and B2 give ", A1, B2", which becomes "A1,
                // B2".
                strDuplicateIds = strDuplicateIds.Substring(2);
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DupUniqIDs"), strDuplicateIds);
            }
        }

        /// <summary>
        /// Returns the number of rows the procedure returns, not a value read from them, so any
        /// returned row counts as a duplicate. The current product's PKID is always sent.
        /// </summary>
        public Int64 ProdUniqueCheckDuplicate(Int64 PKUniqueID, string UniqueID)
        {
            DataSet ds = new DataSet();
            string[] paramArray = new string[] { "PKUniqueID", "ProdID", "UniqueID" };
            object[] valueArray = new object[] { PKUniqueID, dsProduct.Product[0].PKID, UniqueID };
            ds = SystemClass.GlobalConnection.GetDataSet("uspProdUniqueCheckDuplicate", paramArray, valueArray,ConnectionString);

            return GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows.Count);
        }

        // Import Product
        public DataSet blValidateProductImport(DataSet dsProd, bool ImportLot)
        {
            // True when the file has a NameToDisplay column, or when it has none of the Brand,
            // Strength and Product columns from which a name could be built; a file with only
            // Prod.Product gives false.
            bool IsNameToDisplayColExist = dsProd.Tables[0].Columns.Contains("Prod.NameToDisplay") ||
                (!dsProd.Tables[0].Columns.Contains("Prod.Brand") && !dsProd.Tables[0].Columns.Contains("Prod.Strength") && !dsProd.Tables[0].Columns.Contains("Prod.Product"));

            string[] paramArray = new string[] { "ImportLot", "FKUserID", "IsNameToDisplayColExist" };
            object[] valueArray = new object[] { ImportLot, objSystemDef.UserID, IsNameToDisplayColExist };
            // The whole import dataset is sent along with the parameters, and the procedure's
            // validation result is returned unchanged.
            DataSet dsData = SystemClass.GlobalConnection.GetDataSet("uspValidatImportProd", dsProd, paramArray, valueArray, ConnectionString);

            return dsData;
        }

        /// <summary>
        /// Sends the import dataset to the import procedure, with the product-master form id taken
        /// from the global options and the caller's location filter.
        /// </summary>
        public void blProductImport(DataSet dsProd, bool ImportLot, string LocationFilter)
        {
            string[] paramArray = new string[] { "ImportLot", "FKUserID", "LocationFilter", "FKFormID" };
            object[] valueArray = new object[] { ImportLot, objSystemDef.UserID, LocationFilter, SystemClass.General.Options.ProductMaster };
            SystemClass.GlobalConnection.SetAddDataXML("uspImportProduct", dsProd, paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Same as IsBarcodeExist, but the barcode and product id come from the caller instead of
        /// the loaded header row.
        /// </summary>
        public bool blIsBarcodeExist(Int64 Barcode, Int64 ProdId)
        {
            string[] paramArray = new string[] { "Barcode", "ProdId" };
            object[] valueArray = new object[] { Barcode, ProdId };
            DataSet dsresult = SystemClass.GlobalConnection.GetDataSet("uspIsBarcodeExist", paramArray, valueArray, ConnectionString);
            if (Convert.ToInt64(dsresult.Tables[0].Rows[0][0]) > 0) return true;
            else return false;
            
        }

        /// <summary>
        /// Same as ProdUniqueCheckDuplicate, but with an explicit product id, so it can be used
        /// when no product is loaded.
        /// </summary>
        public Int64 blProdUniqueCheckDuplicate(Int64 PKUniqueID, Int64 ProdId, string UniqueID)
        {
            DataSet ds = new DataSet();
            string[] paramArray = new string[] { "PKUniqueID", "ProdID", "UniqueID" };
            object[] valueArray = new object[] { PKUniqueID, ProdId, UniqueID };
            ds = SystemClass.GlobalConnection.GetDataSet("uspProdUniqueCheckDuplicate", paramArray, valueArray,ConnectionString);

            return GeneralClass.BrironexConvert.ToInt64(ds.Tables[0].Rows.Count);
        }

        /// <summary>
        /// Asks about each lot first and stops at the first non-empty answer; the base reference
        /// check runs only when every lot returned empty. With no lots the base check runs
        /// directly.
        /// </summary>
        public override string blCheckReferences()
        {
            string strDeletable = "";

            foreach (drLot dr in dsProduct.ProductLot.Rows)
            {
                strDeletable = blIsProdLotDeletable(dr.PKLotID);
                if (strDeletable != "")
                {
                    break;
                }
            }
            if (strDeletable == "")
            {
                strDeletable = base.blCheckReferences();
            }
            return strDeletable;
        }

        /// <summary>
        /// Returns the procedure's output string for one lot of the loaded product, sent with the
        /// fixed form code "PM"; blCheckReferences treats an empty string as deletable.
        /// </summary>
        public string blIsProdLotDeletable(Int64 lotId)
        {
            string strDeletable;
            string[] paramArray = new string[] { "ProdId", "LotId", "trnForm" };
            object[] valueArray = new object[] { dsProduct.Product[0].PKID, lotId, "PM" };
            strDeletable = SystemClass.GlobalConnection.ExecuteSPReturnString("uspLotDelete", paramArray, valueArray, "outParam", ConnectionString);

            return strDeletable;


        }

        /// <summary>
        /// Adds five empty named tables to a new dataset, then fills it with a single procedure
        /// call that sends Column set to "Brand".
        /// </summary>
        public BrironexDataControls.BrironexDataSet blGetAllProdProperties()
        {
            BrironexDataControls.BrironexDataSet ds = new BrironexDataControls.BrironexDataSet();
            BrironexDataControls.BrironexDataTable dtBrand = new BrironexDataControls.BrironexDataTable();
            BrironexDataControls.BrironexDataTable dtUnit = new BrironexDataControls.BrironexDataTable();
            BrironexDataControls.BrironexDataTable dtProduct = new BrironexDataControls.BrironexDataTable();
            BrironexDataControls.BrironexDataTable dtStrength = new BrironexDataControls.BrironexDataTable();
            BrironexDataControls.BrironexDataTable dtShelfID = new BrironexDataControls.BrironexDataTable();

            dtBrand.TableName = "Brand";
            dtUnit.TableName = "Unit";
            dtProduct.TableName = "Product";
            dtStrength.TableName = "Strength";
            dtShelfID.TableName = "ShelfID";

            ds.Tables.Add(dtBrand);
            ds.Tables.Add(dtUnit);
            ds.Tables.Add(dtProduct);
            ds.Tables.Add(dtStrength);
            ds.Tables.Add(dtShelfID);

            string[] paramArray = new string[] { "Column" };
            object[] valueArray = new object[] { "Brand" };
            SystemClass.GlobalConnection.GetDataSet(ds, "uspGetAllBrand", paramArray, valueArray, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Returns the procedure's dataset for one marketing group; this parameter name carries the
        /// @ prefix, unlike most others in this class.
        /// </summary>
        public DataSet blGetLastProdOfMkt(long FKMktGroupID)
        {
            DataSet ds = new DataSet();
            string[] paramArray = new string[] { "@FKMktGroupID" };
            object[] valueArray = new object[] { FKMktGroupID };
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetLastProdOfMkt", paramArray, valueArray, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Returns one more than the value the handler procedure gives back; a returned 5000 gives
        /// 5001.
        /// </summary>
        public Int64 blGetProdBarcode()
        {
            Int64 Barcode = 0;
            Barcode = GeneralClass.BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturnId("uspProdBarCode_Handler", null, null, Barcode, ConnectionString));

            return Barcode += 1;
        }

        /// <summary>
        /// Lot details filtered by product and location filter strings for the current user,
        /// grouped by the given field.
        /// </summary>
        public DataTable blGetAllProdLotDtl(string GrpByField, string strFilterProduct, string strFilterLocation, bool NilStockLots)
        {
            string[] paramArray = new string[] { "GrpByField", "strLocationFilter", "strProductFilter", "FKUserID", "NilStockLots" };
            object[] valueArray = new object[] { GrpByField, strFilterLocation, strFilterProduct, objSystemDef.UserID, NilStockLots };
            return SystemClass.GlobalConnection.GetDataTable("uspGetAllProdLotDtl", paramArray, valueArray,ConnectionString);

        }

        /// <summary>
        /// Same as above, but limited to one product id.
        /// </summary>
        public DataTable blGetAllProdLotDtl(string GrpByField, string strFilterProduct, string strFilterLocation, bool NilStockLots,long FKProdID)
        {
            string[] paramArray = new string[] { "GrpByField", "strLocationFilter", "strProductFilter", "FKUserID", "NilStockLots","FKPRodID" };
            object[] valueArray = new object[] { GrpByField, strFilterLocation, strFilterProduct, objSystemDef.UserID, NilStockLots, FKProdID };
            return SystemClass.GlobalConnection.GetDataTable("uspGetAllProdLotDtl", paramArray, valueArray, ConnectionString);

        }

        /// <summary>
        /// Wraps the single result table in a new DataSet; FKLotID defaults to 0 when omitted.
        /// </summary>
        public DataSet blGetProdLotDtl(long prodId, long LocationId, bool IsChangeLot, long FKLotID = 0)
        {
            DataSet ds = new DataSet();
            string[] paramArray = new string[] { "MainID", "LocationId", "IsChangeLot", "FKLotID" };
            object[] valueArray = new object[] { prodId, LocationId, IsChangeLot, FKLotID };
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspProdLotGetDtl", paramArray, valueArray, ConnectionString));

            return ds;
        }

        /// <summary>
        /// Calls the procedure with no parameters and returns its dataset.
        /// </summary>
        public DataSet blGetVirtaulProductList()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetVirtualProductList", ConnectionString);

        }

        /// <summary>
        /// Uses the user id from the global settings object, not this instance's objSystemDef, and
        /// the same literal form id 127.
        /// </summary>
        public bool blSetNameToPrint(string strFilterProduct, string NameToPrint)
        {
            string[] paramArray = new string[] { "@ProductFilter", "@NameToPrint", "FKUserID", "FKFormID" };
            object[] valueArray = new object[] { strFilterProduct, NameToPrint, SystemClass.General.objSystemDef.UserID, 127L };

            return SystemClass.GlobalConnection.ExecuteSPReturn("uspProductSetNameToPrint", paramArray, valueArray, ConnectionString);

        }


        /// <summary>
        /// Sets one product's barcode through the procedure, with the global user id and form id
        /// 127; returns the procedure's success flag.
        /// </summary>
        public bool blSetProdBarcode(long ProdId, long Barcode)
        {
            DataSet ds = new DataSet();
            string[] paramArray = new string[] { "ProdId", "Barcode", "FKUserID", "FKFormID" };
            object[] valueArray = new object[] { ProdId, Barcode, SystemClass.General.objSystemDef.UserID, 127L };            

            return SystemClass.GlobalConnection.ExecuteSPReturn("uspProductSetBarcode", paramArray, valueArray,ConnectionString);

        }

        /// <summary>
        /// Same parameters as blSetProdBarcode, sent to a different procedure.
        /// </summary>
        public bool blSetProdBarcodeAtProd(long ProdId, long Barcode)
        {
            string[] paramArray = new string[] { "ProdId", "Barcode", "FKUserID", "FKFormID" };
            object[] valueArray = new object[] { ProdId, Barcode, SystemClass.General.objSystemDef.UserID, 127L };

            return SystemClass.GlobalConnection.ExecuteSPReturn("uspProductSetBarcodeAtProd", paramArray, valueArray,ConnectionString);

        }

        /// <summary>
        /// The in-memory name format changes before the database call and stays changed whatever
        /// the call returns, so later blGetNameToDisplay calls use it at once.
        /// </summary>
        public bool blUpdateProdName(string ProdNameFormat)
        {
            objSystemDef.ChangeProdName = ProdNameFormat;
            string[] paramArray = new string[] { "FKUserID", "FKFormID", "ProdNameStr" };
            object[] valueArray = new object[] { SystemClass.General.objSystemDef.UserID, 127L, ProdNameFormat };

            return SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateProdName", paramArray, valueArray,ConnectionString);

        }

        /// <summary>
        /// Returns the unique IDs for a product, narrowed by the caller's lot string.
        /// </summary>
        public DataSet blGetAllUniqueID(long MainID, string StrLot)
        {
            DataSet ds = new DataSet();
            string[] paramArray = new string[] { "FKProdID", "StrLot" };
            object[] valueArray = new object[] { MainID, StrLot };
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetAllUniqueID", paramArray, valueArray,ConnectionString);

            return ds;
        }

        /// <summary>
        /// Passes the invoice date through to the shared batch loader.
        /// </summary>
        public DataSet blGetProductBatch(long ProdId, int InfoSr, long LocationID, long FKLotID, bool ISLTCal, bool ZeroQty, DateTime InvoiceDate)
        {
            return GetProductBatch(ProdId, InfoSr, LocationID, FKLotID, ISLTCal, ZeroQty, InvoiceDate);
        }

        /// <summary>
        /// Passes null in place of the invoice date.
        /// </summary>
        public DataSet blGetProductBatch(long ProdId, int InfoSr, long LocationID, long FKLotID, bool ISLTCal, bool ZeroQty)
        {
            return GetProductBatch(ProdId, InfoSr, LocationID, FKLotID, ISLTCal, ZeroQty, null);
        }

        /// <summary>
        /// Loads batches for a product, location and lot, and sends the negative-stock setting too.
        /// When ISLTCal is set, every row flagged AddLT has its Rate raised in place by its
        /// LT_Extra percentage.
        /// </summary>
        private DataSet GetProductBatch(long ProdId, int InfoSr, long LocationID, long FKLotID, bool ISLTCal, bool ZeroQty, object InvoiceDate)
        {
            DataSet ds = new DataSet();
            string[] paramArray = new string[] { "MainID", "LocationID", "LotID", "ZeroQty", "InvoiceDate", "NegStock" };
            object[] valueArray = new object[] { ProdId, LocationID, FKLotID, ZeroQty, InvoiceDate, objSystemDef.NegStock };
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspProductBatchGet", paramArray, valueArray, ConnectionString));

            if (ISLTCal)
            {
                for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                {
                    if (GeneralClass.BrironexConvert.ToBoolean(ds.Tables[0].Rows[i]["AddLT"]))
                    {
                        decimal ProdRate = GeneralClass.BrironexConvert.ToDecimal( ds.Tables[0].Rows[i]["Rate"]);
                        decimal ProdLT_Extra = GeneralClass.BrironexConvert.ToDecimal(ds.Tables[0].Rows[i]["LT_Extra"]);
                        // Rate 200 with LT_Extra 5 becomes 200 + 200 × 5 / 100 = 210.
                        ds.Tables[0].Rows[i]["Rate"] = GeneralClass.BrironexConvert.ToDecimal(ProdRate + (ProdRate * (ProdLT_Extra / 100)));
                    }
                }
            }
            return ds;

        }

        /// <summary>
        /// Returns the procedure's single value as a string, found by product, category and name,
        /// and read from the image database.
        /// </summary>
        public string blGetProdImage(long ProdId, long FKProdCatgID, string Product)
        {
            string[] paramArray = new string[] { "MainID", "FKProdCatgID", "Product", "DBName" };
            object[] valueArray = new object[] { ProdId, FKProdCatgID, Product, SystemClass.General.gblstrImageDBName };
            return GeneralClass.BrironexConvert.ToString(SystemClass.GlobalConnection.GetScallerValue("uspProductGetImage", paramArray, valueArray,ConnectionString));
        }

        /// <summary>
        /// Also narrows the image lookup by unique-ID row.
        /// </summary>
        public string blGetProdImage(long ProdId, long FKProdCatgID, string Product,long PKProdUniqueID)
        {
            string[] paramArray = new string[] { "MainID", "FKProdCatgID", "Product", "PKProdUniqueID", "DBName" };
            object[] valueArray = new object[] { ProdId, FKProdCatgID, Product, PKProdUniqueID, SystemClass.General.gblstrImageDBName };
            return GeneralClass.BrironexConvert.ToString(SystemClass.GlobalConnection.GetScallerValue("uspProductGetImage", paramArray, valueArray,ConnectionString));
        }

        /// <summary>
        /// Also narrows the image lookup by lot.
        /// </summary>
        public string blGetProdImage(long ProdId, long FKProdCatgID, string Product, long PKProdUniqueID, long FKLotID)
        {
            string[] paramArray = new string[] { "MainID", "FKProdCatgID", "Product", "PKProdUniqueID", "DBName", "FKLotID" };
            object[] valueArray = new object[] { ProdId, FKProdCatgID, Product, PKProdUniqueID, SystemClass.General.gblstrImageDBName, FKLotID };
            return GeneralClass.BrironexConvert.ToString(SystemClass.GlobalConnection.GetScallerValue("uspProductGetImage", paramArray, valueArray,ConnectionString));
        }
        /// <summary>
        /// Returns two tables for barcode printing, named Prod_Mas and ProdLot_Dtl, both loaded
        /// with the same id and location strings.
        /// </summary>
        public DataSet blGetProduct(string ProdIds, string LocationIDs)
        {
            DataSet ds = new DataSet();
            string[] paramArray = new string[] { "MainIDs", "LocationIds" };
            object[] valueArray = new object[] { ProdIds, LocationIDs };
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspPrintBarcodeProductGet", paramArray, valueArray,ConnectionString));
            ds.Tables[0].TableName = "Prod_Mas";
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspPrintBarcodeProductLotGet", paramArray, valueArray,ConnectionString));
            ds.Tables[1].TableName = "ProdLot_Dtl";
            return ds;
        }

        /// <summary>
        /// Sends an empty location string as null, and passes the barcode only to the lot query.
        /// </summary>
        public DataSet blGetProduct(string ProdIds, string LocationIDs, long Barcode)
        {
            DataSet ds = new DataSet();
            string[] paramArray = new string[] { "MainIDs", "LocationIds" };
            object[] valueArray = new object[] { ProdIds, LocationIDs == "" ? null : LocationIDs };
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspPrintBarcodeProductGet", paramArray, valueArray,ConnectionString));
            ds.Tables[0].TableName = "Prod_Mas";
            string[] paramArray1 = new string[] { "MainIDs", "LocationIds", "Barcode" };
            object[] valueArray1 = new object[] { ProdIds, LocationIDs == "" ? null : LocationIDs, Barcode };
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspPrintBarcodeProductLotGet", paramArray1, valueArray1,ConnectionString));
            ds.Tables[1].TableName = "ProdLot_Dtl";
            return ds;
        }

        /// <summary>
        /// Renames the caller's first table to "Transaction", a change the caller's dataset keeps,
        /// before sending the dataset as data with the update flags.
        /// </summary>
        public bool blProdPriceListUpdate(DataSet dsPriceList, bool IsLotUpdate, long FKUserID, long FKFormID)
        {
            dsPriceList.Tables[0].TableName = "Transaction";
            string[] paramArray = new string[] { "IsLotUpdate", "FKUserID", "FKFormID" };
            object[] valueArray = new object[] { IsLotUpdate, FKUserID, FKFormID };
            return SystemClass.GlobalConnection.SetAddDataXML("uspProdPriceListUpdate", dsPriceList, paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// The parameter hides the dsProduct field, so this saves whatever dataset is passed in.
        /// The id comes from the first row's PKID, and the mode is 'A' for Add or 'E' for anything
        /// else.
        /// </summary>
        public Int64 blSetProductData(DataSet dsProduct, int nDevMode, bool IsImport)
        {
            Int64 nProdID = GeneralClass.BrironexConvert.ToInt64(dsProduct.Tables[0].Rows[0]["PKID"]);

            char cPKID = nDevMode == (int)SystemClass.General.FormMode.Add ? 'A' : 'E';
            string RowIDsAlreadyUpd = "";
            nProdID = SystemClass.GlobalConnection.SetAddDataXML("uspProductAddUpd", dsProduct, nProdID, cPKID, "tblProd_Mas",IsImport,127,"","", ref RowIDsAlreadyUpd,ConnectionString);
            // When the procedure reports "AlreadyUpd", the result becomes -1, so no remark is
            // saved and the caller gets a negative id.
            if (RowIDsAlreadyUpd != "" && RowIDsAlreadyUpd == "AlreadyUpd"){ nProdID = -1;}
            if (nProdID > 0)
            {
                // The remark is saved under the new id only after a successful save and only when
                // the dataset has a Remarks column.
                if (dsProduct.Tables[0].Columns.Contains("Remarks"))
                {
                    blInsertRemark(127, nProdID, 127, GeneralClass.BrironexConvert.ToString(dsProduct.Tables[0].Rows[0]["Remarks"]));
                }
            }
            return nProdID;
        }

        /// <summary>
        /// Always uses Add mode with a starting id of 0; returns 1 when the procedure gives back a
        /// positive id and 0 otherwise, saving the remark on success as blSetProductData does.
        /// </summary>
        public Int32 blImportProductDataRow(DataSet dsProduct)
        {
            Int64 nProdID = 0;
            nProdID = SystemClass.GlobalConnection.SetAddDataXML("uspProductImport", dsProduct, nProdID, 'A', "tblProd_Mas",true,127,"","",ConnectionString);
            if (nProdID > 0)
            {
                if (dsProduct.Tables[0].Columns.Contains("Remarks"))
                {
                    blInsertRemark(127, nProdID, 127, GeneralClass.BrironexConvert.ToString(dsProduct.Tables[0].Rows[0]["Remarks"]));
                }
            }
            return (nProdID > 0) ? 1 : 0;
        }

        /// <summary>
        /// Maps one CSV row to procedure parameters. Product, NameToDisplay, GroupName, HSNCODE,
        /// SalesTaxRate, Strength, the four flag columns, Category, Brand and Alias must be
        /// present, while Attribute1 to Attribute6 default to empty strings when missing.
        /// </summary>
        public Int64 blImportProductDataFromCSV(DataRow drMaster)
        {
            Int64 ProdID = 0;
            string[] paramArray = new string[] { "Product", "NameToDisplay", "GroupName", "HSNCODE", "SaleTaxRate", "Strength", 
                                                    "IsBatchApplied","IsColorApplied","IsExpiryApplied","IsMFGDateApplied",
                                                    "Attribute1","Attribute2","Attribute3","Attribute4","Attribute5","Attribute6",
                                                    "FKUserID","Category","Brand","ProductAlias"                                                 
                                                };
            // The SaleTaxRate parameter is read from the SalesTaxRate column, and the alias is
            // sent empty when it equals the product name.
            object[] valueArray = new object[] { drMaster["Product"].ToString(), drMaster["NameToDisplay"].ToString(), drMaster["GroupName"].ToString(), drMaster["HSNCODE"].ToString(),
                                                GeneralClass.BrironexConvert.ToDecimal(drMaster["SalesTaxRate"]), GeneralClass.BrironexConvert.ToString(drMaster["Strength"]),
                                                GeneralClass.BrironexConvert.ToBoolean(drMaster["IsBatchApplied"]),GeneralClass.BrironexConvert.ToBoolean(drMaster["IsColorApplied"]),GeneralClass.BrironexConvert.ToBoolean(drMaster["IsExpiryApplied"]),GeneralClass.BrironexConvert.ToBoolean(drMaster["IsMFGDateApplied"]),
                                                    drMaster.Table.Columns.Contains("Attribute1") ?  drMaster["Attribute1"].ToString() : "",
                                                    drMaster.Table.Columns.Contains("Attribute2") ? drMaster["Attribute2"].ToString() : "",
                                                    drMaster.Table.Columns.Contains("Attribute3") ? drMaster["Attribute3"].ToString() : "",
                                                    drMaster.Table.Columns.Contains("Attribute4") ? drMaster["Attribute4"].ToString() : "",
                                                    drMaster.Table.Columns.Contains("Attribute5") ? drMaster["Attribute5"].ToString() : "",
                                                    drMaster.Table.Columns.Contains("Attribute6") ? drMaster["Attribute6"].ToString() : "",
             objSystemDef.UserID,drMaster["Category"].ToString(),drMaster["Brand"].ToString(),
                                                drMaster["Product"].ToString().Equals(drMaster["Alias"].ToString()) ? "" : drMaster["Alias"].ToString() };
            // The procedure's returned id is converted to Int64 and returned as it is.
            ProdID = GeneralClass.BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturnId("uspProductImportCSV", paramArray, valueArray, ProdID,ConnectionString));
            return ProdID;
        }

        /// <summary>
        /// Builds a display name from brand, product, strength and an optional unit string, in one
        /// of two orders; an all-empty result becomes "New Product".
        /// </summary>
        public string blGetNameToDisplay(string Product, string Brand, string Strength,
            decimal ProdConv1, decimal ProdConv2, string Unit1, string Unit2, string Unit3)
        {
            string NameToDisplay = "";
            string UnitStr = "";
            if (objSystemDef.UnitInProdName)
            {
                // A unit suffix is added only when UnitInProdName is on and ProdConv1 is not 0 or
                // 1. ProdConv1 10 with Unit2 Tab gives "(10 Tab)", and with ProdConv2 5 and Unit3
                // Strip it gives "(10 Tab * 5 Strip)".
                if (!(ProdConv1 == 0 || ProdConv1 == 1))
                {
                    UnitStr = "(" + GeneralClass.BrironexConvert.ToString(ProdConv1).Trim() + " " + Unit2.Trim() + ")";
                    if (ProdConv2 > 0 && Unit3.Trim() != "")
                    {
                        UnitStr = "(" + GeneralClass.BrironexConvert.ToString(ProdConv1).Trim() + " " + Unit2.Trim()
                                + " * " + GeneralClass.BrironexConvert.ToString(ProdConv2).Trim() + " " + Unit3.Trim() + ")";
                    }
                }
            }

            if (objSystemDef.ChangeProdName != "")
            {
                // The first five characters pick the order, so the setting needs at least five
                // characters; "Brand" puts the brand first and anything else puts the product
                // first.
                string NameStyle = objSystemDef.ChangeProdName.Substring(0, 5);

                // Strength and unit are included only when the format string names them.
                string Strngth = objSystemDef.ChangeProdName.Contains("Strength") ? Strength : "";
                string Unt = objSystemDef.ChangeProdName.Contains("Unit") ? UnitStr : "";

                if (Brand.Length > 0) NameToDisplay = Brand.Trim() + " ";
                if (NameStyle == "Brand")
                {
                    NameToDisplay = NameToDisplay + Product.Trim() + " " + Strngth + Unt;
                }
                else
                {
                    NameToDisplay = Product.Trim() + " " + NameToDisplay + Strngth + Unt;
                }

            }
            else
            {
                // With no format set: brand, product, then strength and units. Brand Acme, product
                // Paracetamol, strength 500mg and the unit string above give "Acme Paracetamol
                // 500mg(10 Tab)".
                if (Brand.Trim().Length > 0) NameToDisplay = Brand.Trim() + " ";
                // Strengths that contain "/" are left out entirely.
                NameToDisplay = NameToDisplay + Product.Trim() + " " + (Strength.Contains("/") ? "" : Strength.Trim()) + UnitStr; //Added condition for Lot3 type strength

            }
            // Returns "New Product" when nothing else produced text.
            if (NameToDisplay.Trim() == "") NameToDisplay = "New Product";
            return NameToDisplay.Trim();

        }

        // Gets the product name to print in purchase invoice
        public string blGetNameToPrint(string DisplayName, string Product, string Brand, string Strength,
           decimal ProdConv1, decimal ProdConv2, string Unit1, string Unit2, string Unit3)
        {
            // Builds the name from up to four '+'-separated tokens of ProdNameStyle, and falls
            // back to DisplayName when the style is empty.
            string NameToPrint = "";
            char[] splitter = { '+' };
            string UnitStr = "";
            // Empty entries are dropped, so "Brand++Product" yields two tokens.
            string[] chk = (objSystemDef.ProdNameStyle.ToString()).Split(splitter, StringSplitOptions.RemoveEmptyEntries);
            if (chk.Length == 0 || chk[0].Trim() == "")
            {
                NameToPrint = DisplayName;
            }
            else
            {

                // The first token sets the start of the name; for example, "Brand+Product" gives
                // "Acme" and then "Acme Paracetamol".
                if (chk.Length > 0)
                {
                    if (chk[0].Trim() == "Brand") NameToPrint = Brand.Trim();
                    if (chk[0].Trim() == "Product") NameToPrint = Product.Trim();
                    if (chk[0].Trim() == "Strength") NameToPrint = Strength.Contains("/") ? "" : Strength.Trim(); //Added condition for Lot3 type strength
                    if (chk[0].Trim() == "Unit") NameToPrint = UnitStr;
                }
                // Tokens after the first are appended, with a space only where the current name is
                // not empty for product and strength; brand always gets a leading space, which the
                // final Trim removes when it comes first.
                if (chk.Length > 1)
                {
                    if (chk[1].Trim() == "Brand") NameToPrint = NameToPrint + " " + Brand.Trim();
                    if (chk[1].Trim() == "Product") NameToPrint += NameToPrint == "" ? Product.Trim() : " " + Product.Trim();
                    if (chk[1].Trim() == "Strength") NameToPrint += NameToPrint == "" ? Product.Trim() : " " + (Strength.Contains("/") ? "" : Strength.Trim()); ; //Added condition for Lot3 type strength
                    if (chk[1].Trim() == "Unit") NameToPrint += UnitStr;
                }

                if (chk.Length > 2)
                {
                    if (chk[2].Trim() == "Brand") NameToPrint = NameToPrint + " " + Brand.Trim();
                    if (chk[2].Trim() == "Product") NameToPrint += NameToPrint == "" ? Product.Trim() : " " + Product.Trim();
                    if (chk[2].Trim() == "Strength") NameToPrint += NameToPrint == "" ? Product.Trim() : " " + (Strength.Contains("/") ? "" : Strength.Trim());  //Added condition for Lot3 type strength
                    if (chk[2].Trim() == "Unit") NameToPrint += UnitStr;
                }

                if (chk.Length > 3)
                {
                    if (chk[3].Trim() == "Brand") NameToPrint = NameToPrint + " " + Brand.Trim();
                    if (chk[3].Trim() == "Product") NameToPrint += NameToPrint == "" ? Product.Trim() : " " + Product.Trim();
                    if (chk[3].Trim() == "Strength") NameToPrint += NameToPrint == "" ? Product.Trim() : " " + (Strength.Contains("/") ? "" : Strength.Trim());  //Added condition for Lot3 type strength
                    if (chk[3].Trim() == "Unit") NameToPrint += UnitStr;
                }

            }
            return NameToPrint.Trim();
        }


        /// <summary>
        /// Returns SKU rows for the given category, marketing group, series, location and product
        /// at a date, with zero-quantity rows included or not as asked.
        /// </summary>
        public DataSet blGetSKUList(long FKProdCatgID,long FKMktGroupID,object TrnDate,long FKSeriesID,long FKLocationID,long FKProdID,bool ZeroQty)
        {
            string[] paramArray = new string[] { "FKProdCatgID", "FKMktGroupID", "TrnDate", "FKSeriesID", "FKLocationID", "FKProdID", "ZeroQty" };
            object[] valueArray = new object[] { FKProdCatgID, FKMktGroupID, TrnDate, FKSeriesID, FKLocationID, FKProdID, ZeroQty };
            return SystemClass.GlobalConnection.GetDataSet("uspGetSKUList", paramArray, valueArray, ConnectionString);
        }
        /// <summary>
        /// Calls the procedure with no parameters and returns its single value as a string.
        /// </summary>
        public string blGetLastUniqueID()
        {
            return GeneralClass.BrironexConvert.ToString(SystemClass.GlobalConnection.GetScallerValue("uspGetLastUniqueID", null, null,ConnectionString));
        }
        /// <summary>
        /// Sets the scheme text for one lot of a product; the procedure's result is discarded.
        /// </summary>
        public void blUpdateProdLotSchemeDesc(long FKProdID, long FKLotID, string LotScheme)
        {
            string[] paramArray = new string[] { "FKProdID", "FKLotID", "LotScheme" };
            object[] valueArray = new object[] { FKProdID, FKLotID, LotScheme };
            SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateProdLotSchemeDesc", paramArray, valueArray, ConnectionString);
        }
        /// <summary>
        /// Looks up tax details for one HSN record through the single-parameter overload, which
        /// sends PKID.
        /// </summary>
        public DataSet blGetHSNTax(long FKHSNID)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetHSNTax", "PKID", FKHSNID, ConnectionString);
        }

        /// <summary>
        /// Sends the product filter as a table value along with the user id to the shared product
        /// procedure.
        /// </summary>
        public DataSet blGetAllProduct(DataTable strFilterProduct)
        {
            string[] paramArray = new string[] { "FilterProduct", "FKUserID" };
            object[] valueArray = new object[] { strFilterProduct, objSystemDef.UserID };

            return SystemClass.GlobalConnection.GetDataSet("uspProductGetAll", paramArray, valueArray, ConnectionString);

        }

        /// <summary>
        /// Same procedure, limited by a record count and a PKID, and without a user id.
        /// </summary>
        public DataSet blGetAllProductforiOrder(long ProductCount,long PKID)
        {
            string[] paramArray = new string[] { "RecordCount", "PKID" };
            object[] valueArray = new object[] { ProductCount,PKID};

            return SystemClass.GlobalConnection.GetDataSet("uspProductGetAll", paramArray, valueArray, ConnectionString);

        }

        /// <summary>
        /// Same procedure, narrowed to a creation date range, with the IsModify flag passed
        /// through.
        /// </summary>
        public DataSet blGetAllProductDateRange(DataTable strFilterProduct, long ProductCount, long PKID, DateTime FromDate, DateTime ToDate, bool IsModify)
        {
            string[] paramArray = new string[] { "FilterProduct", "RecordCount", "PKID", "CreationDate", "CreationDateTo", "IsModify" };
            object[] valueArray = new object[] { strFilterProduct, ProductCount, PKID, FromDate, ToDate, IsModify };

            return SystemClass.GlobalConnection.GetDataSet("uspProductGetAll", paramArray, valueArray, ConnectionString);

        }

        /// <summary>
        /// contextKey is sent as DataTextField and prefixText as PrefixText; count is not sent.
        /// </summary>
        public DataSet blGetAutoCompleteProduct(string prefixText, int count, string contextKey)
        {
            string[] paramArray = new string[] { "FKUserID", "DataTextField", "PrefixText" };
            object[] valueArray = new object[] { objSystemDef.UserID, contextKey, prefixText };

            return SystemClass.GlobalConnection.GetDataSet("uspProductGetForAutoComplete", paramArray, valueArray, ConnectionString);


        }

        /// <summary>
        /// Calls the procedure with no parameters and returns its dataset.
        /// </summary>
        public DataSet blGetAllProductForWeb()
        {
            DataSet ds = new DataSet();

            ds = SystemClass.GlobalConnection.GetDataSet("uspProductGetAllForWeb", ConnectionString);

            return ds;
        }

        /// <summary>
        /// Fills a new list dataset through uspGetProductList with 19 positional values, whose
        /// order must match paramArray exactly.
        /// </summary>
        public BrironexDataControls.DataSets.dsListProduct blGetProdList(string Prefix, long FKProdCatgID,
                    long FKLocationID, object TrnDate, bool ExcludeVirtualProd, long FKVendorID, int ProductCount,
                    string Brand, bool OnlyUniqueIDProducts, string ProdCatgFilter,
                    bool gblboolIsAliasInProdList, string Product, string TranAlias,string TaxType,bool LastLotRates=false,
                    string ProductFilter = null, string LocationFilter = null, bool CheckBranchLoc = true)
        {
            BrironexDataControls.DataSets.dsListProduct ds = new BrironexDataControls.DataSets.dsListProduct();
            string[] paramArray = new string[] { "Prefix", "FKProdCatgID", "FKLocationID", "TrnDate", "ExcludeVirtual", "FKVendorID", 
                    "ProductCount","IncludeAlias", "Brand", "OnlyUniqueIDProducts", "ProdCatgFilter", "FKUserID", "Product", "ShowDiscItem", "LastLotRates","ProdFilter","LocationFilter",
                "CheckBranchLoc","TaxType"};
            object[] valueArray = new object[19];
            valueArray[0] = Prefix;
            valueArray[1] = FKProdCatgID;
            valueArray[2] = FKLocationID;
            // Both null and DBNull become DBNull; any other date is cut to its date part so the
            // time of day does not affect the lookup.
            if (TrnDate == DBNull.Value || TrnDate == null)
            {
                valueArray[3] = DBNull.Value;
            }
            else
            {
                valueArray[3] = GeneralClass.BrironexConvert.ToDateTime(TrnDate).Date;
            }
            valueArray[4] = ExcludeVirtualProd;
            valueArray[5] = FKVendorID;
            valueArray[6] = ProductCount;
            valueArray[7] = gblboolIsAliasInProdList;
            valueArray[8] = Brand;
            valueArray[9] = OnlyUniqueIDProducts;
            valueArray[10] = ProdCatgFilter;
            valueArray[11] = objSystemDef.UserID;
            valueArray[12] = Product;
            // ShowDiscItem is true only when the DiscItemTillStock setting is on and the
            // transaction alias is one of the four listed; otherwise false.
            if (objSystemDef.DiscItemTillStock && (TranAlias == "SINV" || TranAlias == "SPSL" || TranAlias == "SGRN" || TranAlias == "SORD"))
            { valueArray[13] = true; } else { valueArray[13] = false; }
            valueArray[14] = LastLotRates;
            valueArray[15] = ProductFilter;
            valueArray[16] = LocationFilter;
            valueArray[17] = CheckBranchLoc;
            valueArray[18] = TaxType;

            SystemClass.GlobalConnection.GetDataSet(ds, "uspGetProductList", paramArray, valueArray,ConnectionString);
            return ds;
        }

        /// <summary>
        /// Fills the caller's dataset instead of a new one, with 17 values and no CheckBranchLoc or
        /// TaxType; only DBNull, not null, is treated as a missing date.
        /// </summary>
        public BrironexDataControls.DataSets.dsListProduct blGetProdList(BrironexDataControls.DataSets.dsListProduct dsProduct, string Prefix, long FKProdCatgID,
                    long FKLocationID, object TrnDate, bool ExcludeVirtualProd, long FKVendorID, int ProductCount,
                    string Brand, bool OnlyUniqueIDProducts, string ProdCatgFilter,
                    bool gblboolIsAliasInProdList, string Product, string TranAlias, bool LastLotRates = false,
                    string ProductFilter = null, string LocationFilter = null)
        {
            string[] paramArray = new string[] { "Prefix", "FKProdCatgID", "FKLocationID", "TrnDate", "ExcludeVirtual", "FKVendorID", 
                    "ProductCount","IncludeAlias", "Brand", "OnlyUniqueIDProducts", "ProdCatgFilter", "FKUserID", "Product", "ShowDiscItem", "LastLotRates","ProdFilter","LocationFilter"};
            object[] valueArray = new object[17];
            valueArray[0] = Prefix;
            valueArray[1] = FKProdCatgID;
            valueArray[2] = FKLocationID;
            if (TrnDate == DBNull.Value)
            {
                valueArray[3] = DBNull.Value;
            }
            else
            {
                valueArray[3] = GeneralClass.BrironexConvert.ToDateTime(TrnDate).Date;
            }
            valueArray[4] = ExcludeVirtualProd;
            valueArray[5] = FKVendorID;
            valueArray[6] = ProductCount;
            valueArray[7] = gblboolIsAliasInProdList;
            valueArray[8] = Brand;
            valueArray[9] = OnlyUniqueIDProducts;
            valueArray[10] = ProdCatgFilter;
            valueArray[11] = objSystemDef.UserID;
            valueArray[12] = Product;
            if (objSystemDef.DiscItemTillStock && (TranAlias == "SINV" || TranAlias == "SPSL" || TranAlias == "SGRN" || TranAlias == "SORD"))
            { valueArray[13] = true; } else { valueArray[13] = false; }
            valueArray[14] = LastLotRates;
            valueArray[15] = ProductFilter;
            valueArray[16] = LocationFilter;
	
            SystemClass.GlobalConnection.GetDataSet(dsProduct, "uspGetProductList", paramArray, valueArray, ConnectionString);

            return dsProduct;
        }

        /// <summary>
        /// Loads one product into a new list dataset by PKID alone.
        /// </summary>
        public BrironexDataControls.DataSets.dsListProduct blGetProdList(Int64 PKID)
        {
            BrironexDataControls.DataSets.dsListProduct ds = new BrironexDataControls.DataSets.dsListProduct();

            string[] paramArray = new string[] { "PKID"};
            object[] valueArray = new object[] { PKID };
            SystemClass.GlobalConnection.GetDataSet(ds, "uspGetProductList", paramArray, valueArray,ConnectionString);

            return ds;
        }

        /// <summary>
        /// Always returns the product export table and the lot, location or attribute table, and
        /// adds a third table only when tableName is "Attribute".
        /// </summary>
        public DataSet blGetProductForExport(string columnList, string colList, string tableName)
        {
            DataSet ds = new DataSet();

            string[] paramArray = new string[] { "mystr" };
            object[] valueArray = new object[] { columnList };
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspProductGetAllForExport", paramArray, valueArray,ConnectionString));

            string[] paramArray1 = new string[] {"myStr", "table" };
            object[] valueArray1 = new object[] { colList, tableName };
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("UspLotLocAttForExport", paramArray1, valueArray1,ConnectionString));

            // The third table lists attribute ids and names taken from the attribute master
            // through the generic list procedure.
            if (tableName == "Attribute")
            {
                string[] paramArray2 = new string[] { "TableName", "ValueMemberName", "DisplayMemberName" };
                object[] valueArray2 = new object[] { "tblProdAttr_Mas", "PKProdAttrID", "Attribute" };
                ds.Tables.Add(SystemClass.GlobalConnection.GetDataSet("uspGetList", paramArray2, valueArray2,ConnectionString).Tables[0]);
            }
            return ds;
        }

        public DataTable blGetAllProdLotDtl(string GrpByField, DataTable strFilterProduct, DataTable strFilterLocation, bool NilStockLots)
        {
            string[] paramArray = new string[] { "GrpByField", "LocationFilter", "ProductFilter", "FKUserID", "NilStockLots" };
            object[] valueArray = new object[] { GrpByField, strFilterLocation, strFilterProduct, objSystemDef.UserID, NilStockLots };

            return SystemClass.GlobalConnection.GetDataTable("uspGetAllProdLotDtl", paramArray, valueArray,ConnectionString);

        }

        /// <summary>
        /// Calls the procedure with no parameters and returns its dataset.
        /// </summary>
        public DataSet blGetAllProdBatchDtlForWeb()
        {
            DataSet ds = new DataSet();

            ds = SystemClass.GlobalConnection.GetDataSet("uspGetAllProdBatchDtlForWeb", ConnectionString);

            return ds;
        }

        /// <summary>
        /// Builds a product code from the '+'-separated parts of ProductCodeString. Each part adds
        /// a prefix cut to its configured length, and the code ends with the highest existing alias
        /// for those parts plus one, left-padded with zeros to ProductCodeLength.
        /// </summary>
        public string blGetProductAlias(string ProdName, string ProdBrand,
            long CategoryID, long MarketingID, long ManufacturingID,
            string Category, string Marketing, string Manufacturing)
        {
            string sAlias = "";
            // One parameter slot is made for each part; a part that matches none of the five names
            // leaves its slot empty.
            string[] Str = objSystemDef.ProductCodeString.Split('+');
            string[] ParamArray = new string[(Str.Length)];
            Object[] ValueArray = new Object[(Str.Length)];

            int idx = 0;
            //Declare a Parameter array and a Value Array the length of which will be equal to the no of columns in the Alias
            foreach (string S in Str)
            {

                if (S.Trim().Contains("Marketing"))
                {
                    ParamArray[idx] = "MarketingID";
                    ValueArray[idx] = MarketingID;
                }
                else if (S.Trim().Contains("Category"))
                {
                    ParamArray[idx] = "CategoryID";
                    ValueArray[idx] = CategoryID;
                }
                else if (S.Trim().Contains("Product"))
                {
                    ParamArray[idx] = "ProdName";
                    ValueArray[idx] = ProdName;
                }
                else if (S.Trim().Contains("Manufacturing"))
                {
                    ParamArray[idx] = "ManufacturingID";
                    ValueArray[idx] = ManufacturingID;
                }
                else if (S.Trim().Contains("Brand"))
                {
                    ParamArray[idx] = "ProdBrand";
                    ValueArray[idx] = ProdBrand;
                }

                idx++;
            }
            //Get Previous Highest Alias
            long lAlias = GeneralClass.BrironexConvert.ToInt64(SystemClass.GlobalConnection.GetScallerValue("uspGetPrevHighestAlias", ParamArray, ValueArray, ConnectionString));

            //Increment Previous Alias by 1
            lAlias += 1;


            //To create the Actual product Alias
            if (Str.Length > 0)
            {
                // Example: parts Category+Product, lengths 2 and 3, Category Tablets and product
                // Paracetamol give "TaPar"; a previous highest of 41 becomes 42.
                for (int i = 0; i < Str.Length; i++)
                {
                    if (Str[i].Trim().Contains("Marketing"))
                    {
                        // Math.Min keeps Substring within short names, so a two-letter name
                        // contributes both letters.
                        if (Marketing.Trim() != "") sAlias += Marketing.Substring(0, Math.Min(objSystemDef.ProductCodeMarketing, Marketing.Length));
                    }
                    else if (Str[i].Trim().Contains("Category"))
                    {
                        if (Category.Trim() != "") sAlias += Category.Substring(0, Math.Min(objSystemDef.ProductCodeCategory, Category.Length));
                    }
                    else if (Str[i].Trim().Contains("Product"))
                    {
                        if (ProdName.Trim() != "") sAlias += ProdName.Substring(0, Math.Min(objSystemDef.ProductCodeProduct, ProdName.Length));
                    }
                    else if (Str[i].Trim().Contains("Manufacturing"))
                    {
                        if (Manufacturing.Trim() != "") sAlias += Manufacturing.Substring(0, Math.Min(objSystemDef.ProductCodeManufacturing, Manufacturing.Length));
                    }
                    else if (Str[i].Trim().Contains("Brand"))
                    {
                        if (ProdBrand.Trim() != "") sAlias += ProdBrand.Substring(0, Math.Min(objSystemDef.ProductCodeBrand, ProdBrand.Length));
                    }
                }

                //Add leading zeroes if required
                int iLen = sAlias.Length;
                // Pads the number to fill what the prefix leaves of ProductCodeLength: with length
                // 8 and "TaPar", 42 becomes "042" and the code is "TaPar042". The configured
                // length must not be smaller than the prefix length.
                sAlias += lAlias.ToString().PadLeft(objSystemDef.ProductCodeLength - iLen, '0');
            }
            return sAlias;
        }

        /// <summary>
        /// Updates a product's conversion factor and loose-sale flag, optionally in its lots and
        /// with a stock recalculation, and sends the negative-stock setting; returns the
        /// procedure's success flag.
        /// </summary>
        public bool blUpdateConvFactor(long FKProdID, Decimal ConvFactor, bool SellLoose, bool UpdateInLot, bool RecalStock)
        {
            string[] paramArray = new string[] { "FKProdID", "ConvFactor", "SellLoose", "UpdateInLot", "RecalStock", "NegStock" };
            object[] valueArray = new object[] { FKProdID, ConvFactor, SellLoose, UpdateInLot, RecalStock, objSystemDef.NegStock };

            return SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateConvFactor", paramArray, valueArray,ConnectionString);
        }
    }
}
