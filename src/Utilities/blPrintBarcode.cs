/*
 * Builds the label rows for barcode printing from product and lot data held in DataSets, and
 * changes the caller's DataSets in place. blSetProductData loads products and then runs
 * blSetBarCodeTable, blGetProductList and blSetProductGrid in turn: these enrich the lot rows,
 * copy them into dsBarDetail, build a product list with one row per product and compute label
 * counts. blSetBarcodeData and blSetBarcodeDataDotMatrix then add print columns and company header
 * defaults. They expand each selected row into one print row per label through SetPrintDataset and
 * log each detail row that prints. The dot matrix path also writes a print batch file and packs
 * the labels side by side.
 */
using GeneralClass;
using SystemClass;
using System;
using System.Data;
using System.IO;

namespace BL.Utilities
{
    /// <summary>
    /// Business layer class built on blBase. ConnectionString, objSystemDef and objReturnTypes are
    /// not declared here, and every business object this class creates receives all three.
    /// </summary>
    internal class blPrintBarcode : blBase
    {
        #region Constructors

        /// <summary>
        /// Parameterless Constructors
        /// </summary>
        public blPrintBarcode()
        {
        }

        /// <summary>
        /// Parameterised Constructors
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <param name="objSystemDef"></param>
        /// <param name="objReturnTypes"></param>
        public blPrintBarcode(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #endregion Constructors

        /// <summary>
        /// To set dsBarCodeDeatil for printing barcode dataset
        /// </summary>
        /// <param name="NoOfLabel"></param>
        /// <param name="dsBarDetail"></param>
        /// <param name="IsAllProduct"></param>
        /// <param name="BlankLabel"></param>
        /// <param name="dsProductList"></param>
        /// <param name="dsUniqueID"></param>
        /// <param name="dsPrintBarcodeLog"></param>
        /// <returns></returns>
        public DataSet blSetBarcodeData(int NoOfLabel, DataSet dsBarDetail, bool IsAllProduct, int BlankLabel, DataSet dsProductList, DataSet dsUniqueID, ref DataSet dsPrintBarcodeLog)
        {
            // The general business object is used only to read the company report header, whose
            // columns are merged into the print schema below.
            BL.Main.blGeneral ObjBLGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);

            DataSet dsPrintBarcode = new DataSet();
            // With a null or table-less dsBarDetail the method returns an empty DataSet with no
            // tables, and dsPrintBarcodeLog stays as the caller passed it.
            if (dsBarDetail != null && dsBarDetail.Tables.Count > 0)
            {
                // Both calls change the caller's dsBarDetail schema. They must run before the
                // Clone below so the print table inherits the UniqueID, display and AttributeN
                // columns that SetPrintDataset fills.
                AddExtraColumns(dsBarDetail);
                SetAttributColumns(dsBarDetail);

                // Clone copies only the schema, so the print table starts with no rows.
                DataTable dtTemp = dsBarDetail.Tables[0].Clone();

                // A header column is added only when its name is not already present. Each one
                // gets the first header row's value as its DefaultValue, so every row later made
                // with NewRow, blank labels included, carries the company details without copying
                // them row by row.
                DataSet dsCompanyHeder = ObjBLGeneral.blGetReportsHeader();
                if (dsCompanyHeder.Tables.Count > 0 && dsCompanyHeder.Tables[0].Rows.Count > 0)
                {
                    foreach (DataColumn dcComapny in dsCompanyHeder.Tables[0].Columns)
                    {
                        if (!dtTemp.Columns.Contains(dcComapny.ColumnName))
                        {
                            dtTemp.Columns.Add(dcComapny.ColumnName, dcComapny.DataType);
                            dtTemp.Columns[dcComapny.ColumnName].DefaultValue = dsCompanyHeder.Tables[0].Rows[0][dcComapny.ColumnName];
                        }
                    }
                }

                dsPrintBarcode.Tables.Add(dtTemp.Copy());
                // Constraint checking is switched off for the print DataSet, so label rows that
                // repeat the same detail values can be added without constraint checks on them.
                dsPrintBarcode.EnforceConstraints = false;

                // The log gets the same schema and no rows. Because the parameter is ref, the
                // caller's reference is replaced with this new DataSet.
                dsPrintBarcodeLog = dsPrintBarcode.Clone();

                // NoOfLabel only gates the expansion here; the count for each row comes from that
                // row's PrintNoOfLabel.
                if (NoOfLabel > 0)
                {
                    SetPrintDataset(IsAllProduct, BlankLabel, dsProductList, dsUniqueID, dsBarDetail, dsPrintBarcode, dsPrintBarcodeLog);
                }
            }
            // The returned DataSet holds the blank labels first, then one row per label for each
            // selected detail row.
            return dsPrintBarcode;
        }

        /// <summary>
        /// To Add Extra columns
        /// </summary>
        /// <param name="dsBarDetail"></param>
        private void AddExtraColumns(DataSet dsBarDetail)
        {
            // Each column is added as a string only when it is missing, so repeated calls add
            // nothing new and an existing column keeps its own type. SetPrintDataset fills the
            // UniqueID columns per label and copies Product, Strength, Manufacturer, Alias and
            // LotCurQty from their source columns.
            if (!dsBarDetail.Tables[0].Columns.Contains("UniqueID"))
            {
                dsBarDetail.Tables[0].Columns.Add("UniqueID", typeof(string));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("UniqueID1"))
            {
                dsBarDetail.Tables[0].Columns.Add("UniqueID1", typeof(string));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("UniqueID2"))
            {
                dsBarDetail.Tables[0].Columns.Add("UniqueID2", typeof(string));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("UniqueID3"))
            {
                dsBarDetail.Tables[0].Columns.Add("UniqueID3", typeof(string));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("Product"))
            {
                dsBarDetail.Tables[0].Columns.Add("Product", typeof(string));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("Strength"))
            {
                dsBarDetail.Tables[0].Columns.Add("Strength", typeof(string));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("Manufacturer"))
            {
                dsBarDetail.Tables[0].Columns.Add("Manufacturer", typeof(string));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("Alias"))
            {
                dsBarDetail.Tables[0].Columns.Add("Alias", typeof(string));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("MRPSaleRateUnit"))
            {
                dsBarDetail.Tables[0].Columns.Add("MRPSaleRateUnit", typeof(string));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("MRPSaleRateUnitDesc"))
            {
                dsBarDetail.Tables[0].Columns.Add("MRPSaleRateUnitDesc", typeof(string));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("LotCurQty"))
            {
                dsBarDetail.Tables[0].Columns.Add("LotCurQty", typeof(string));
            }
        }

        /// <summary>
        /// To Set Attribute Columns on Bardetail dataset
        /// </summary>
        /// <param name="dsBarDetail"></param>
        private void SetAttributColumns(DataSet dsBarDetail)
        {
            // The attribute object fetches a product's attribute rows. The product object supplies
            // the largest attribute count, which fixes how many AttributeN columns exist.
            BL.Inventory.blProdAttribute objBLAtt = new BL.Inventory.blProdAttribute(ConnectionString, objSystemDef, objReturnTypes);
            BL.Inventory.blProduct objBLProduct = new BL.Inventory.blProduct(ConnectionString, objSystemDef, objReturnTypes);

            long gblnMaxAttrID = objBLProduct.blGetMaxNoOfAttribute();

            if (gblnMaxAttrID > 0)
            {
                // Columns are numbered from 1, so a maximum of 3 yields Attribute1, Attribute2 and
                // Attribute3. With a maximum of zero or less, no column is added and no row is
                // touched.
                for (int i = 1; i <= gblnMaxAttrID; i++)
                {
                    if (!dsBarDetail.Tables[0].Columns.Contains("Attribute" + i))
                    {
                        dsBarDetail.Tables[0].Columns.Add("Attribute" + i, typeof(string));
                    }
                }

                // AcceptChanges commits the row states of the whole DataSet before the attribute
                // values are written.
                dsBarDetail.AcceptChanges();

                DataSet dsProdAttr = null;
                long lngLastFKProductID = 0;
                // Attributes are written only into selected rows, and the fetched set is cached by
                // product. A new fetch happens only when FKProdID differs from the previous
                // selected row's, so consecutive lots of one product share one lookup.
                foreach (DataRow drBarDetail in dsBarDetail.Tables[0].Rows)
                {
                    if (BrironexConvert.ToBoolean(drBarDetail["Selected"]))
                    {
                        if (lngLastFKProductID != BrironexConvert.ToInt64(drBarDetail["FKProdID"]))
                        {
                            lngLastFKProductID = BrironexConvert.ToInt64(drBarDetail["FKProdID"]);
                            dsProdAttr = objBLAtt.blProdAttrDtlGet(BrironexConvert.ToInt64(drBarDetail["FKProdID"]));
                        }

                        // A product with no attribute rows leaves its AttributeN cells as they
                        // were.
                        if (dsProdAttr != null && dsProdAttr.Tables.Count > 0 && dsProdAttr.Tables[0].Rows.Count > 0)
                        {
                            int i = 1;
                            foreach (DataRow drCurrent in dsProdAttr.Tables[0].Rows)
                            {
                                // The nth attribute row, in the order returned, goes into column
                                // Attribute n. For example, a product whose attribute rows are Red
                                // then Large gets Attribute1 Red and Attribute2 Large.
                                drBarDetail["Attribute" + i.ToString()] = drCurrent["Attribute"].ToString();
                                i++;
                            }
                        }
                    }
                }
                // A second AcceptChanges commits the attribute values, so the rows read as
                // unchanged afterwards.
                dsBarDetail.AcceptChanges();
            }
        }

        /// <summary>
        /// To Set barcode data
        /// </summary>
        /// <param name="IsAllProduct"></param>
        /// <param name="BlankLabel"></param>
        /// <param name="dsProductList"></param>
        /// <param name="dsUniqueID"></param>
        /// <param name="dsBarDetail"></param>
        /// <param name="dsPrintBarcode"></param>
        /// <param name="dsPrintBarcodeLog"></param>
        private void SetPrintDataset(bool IsAllProduct, int BlankLabel, DataSet dsProductList, DataSet dsUniqueID, DataSet dsBarDetail, DataSet dsPrintBarcode, DataSet dsPrintBarcodeLog)
        {
            // Blank rows go in first, so product labels start after them. Each blank row holds
            // only column defaults, such as the company header values. For example, BlankLabel 2
            // puts two empty labels at the top of the print table.
            decimal cntLabel = 0;
            for (int i = 0; i < BlankLabel; i++)
            {
                DataRow drNew = dsPrintBarcode.Tables[0].NewRow();
                dsPrintBarcode.Tables[0].Rows.Add(drNew);
            }

            // With IsAllProduct, the selection of each lot is overwritten from dsProductList. A
            // detail row becomes selected exactly when its product has a selected row there, so
            // all lots of a chosen product print together.
            if (IsAllProduct)
            {
                foreach (DataRow dr in dsBarDetail.Tables[0].Rows)
                {
                    if (dsProductList.Tables[0].Select("Selected=1 And FKProdID=" + dr["FKProdID"]).Length != 0)
                    {
                        dr["Selected"] = true;
                    }
                    else
                    {
                        dr["Selected"] = false;
                    }
                }
            }

            // Only selected rows produce labels. Select returns an array, so writing to these rows
            // below does not change which rows are visited.
            foreach (DataRow dr in dsBarDetail.Tables[0].Select("Selected=1"))
            {
                DataRow[] drUniqueID = new DataRow[0];
                // Each pair copies a source column into the display column added by
                // AddExtraColumns, but only when both columns exist, so rows from different
                // sources feed the same label layout.
                if (dsBarDetail.Tables[0].Columns.Contains("ProdProduct") && dsBarDetail.Tables[0].Columns.Contains("Product"))
                {
                    dr["Product"] = dr["ProdProduct"];
                }
                if (dsBarDetail.Tables[0].Columns.Contains("ProdStrength") && dsBarDetail.Tables[0].Columns.Contains("Strength"))
                {
                    dr["Strength"] = dr["ProdStrength"];
                }
                if (dsBarDetail.Tables[0].Columns.Contains("MfgGroupName") && dsBarDetail.Tables[0].Columns.Contains("Manufacturer"))
                {
                    dr["Manufacturer"] = dr["MfgGroupName"];
                }
                if (dsBarDetail.Tables[0].Columns.Contains("ProdAlias") && dsBarDetail.Tables[0].Columns.Contains("Alias"))
                {
                    dr["Alias"] = dr["ProdAlias"];
                }
                if (dsBarDetail.Tables[0].Columns.Contains("TotQty") && dsBarDetail.Tables[0].Columns.Contains("LotCurQty"))
                {
                    dr["LotCurQty"] = dr["TotQty"];
                }
                // This runs after the TotQty copy, so when both TotQty and CurrentStock exist,
                // LotCurQty ends up holding CurrentStock.
                if (dsBarDetail.Tables[0].Columns.Contains("CurrentStock") && dsBarDetail.Tables[0].Columns.Contains("LotCurQty"))
                {
                    dr["LotCurQty"] = dr["CurrentStock"];
                }

                // Both counts start from PrintNoOfLabel. cntLabel is the number of distinct labels
                // and NoOfLabel the number of copies of each; the unique ID branch below may
                // replace cntLabel.
                cntLabel = BrironexConvert.ToInt64(dr["PrintNoOfLabel"]);

                long NoOfLabel = BrironexConvert.ToInt64(dr["PrintNoOfLabel"]);

                // When the product has unique IDs and the print table holds no row yet for the
                // same product, lot and location, the label count becomes the number of unique IDs
                // for that combination. A later detail row for the same combination finds those
                // labels already added, keeps cntLabel at PrintNoOfLabel and prints without IDs.
                if (dsUniqueID != null && dsUniqueID.Tables.Count > 0 && dsUniqueID.Tables[0].Rows.Count > 0)
                {
                    if (dsUniqueID.Tables[0].Select("FKProdID=" + BrironexConvert.ToInt64(dr["FKProdID"])).Length != 0)
                    {
                        if (dsPrintBarcode.Tables[0].Select("FKProdID =" + BrironexConvert.ToInt64(dr["FKProdID"]) +
                                                            " And FKLotID =" + BrironexConvert.ToInt64(dr["FKLotID"]) +
                                                            " And FKLocationID =" + BrironexConvert.ToInt64(dr["FKLocationID"])).Length == 0)
                        {
                            drUniqueID = dsUniqueID.Tables[0].Select("FKProdID=" + BrironexConvert.ToInt64(dr["FKProdID"]) +
                                                             " And FKLotID =" + BrironexConvert.ToInt64(dr["FKLotID"]) +
                                                             " And FKLocationID =" + BrironexConvert.ToInt64(dr["FKLocationID"]));
                            cntLabel = drUniqueID.Length;
                        }
                    }
                }

                // Each detail row that yields at least one label is logged once, however many
                // labels it produces.
                if (cntLabel > 0)
                {
                    dsPrintBarcodeLog.Tables[0].Rows.Add(dr.ItemArray);
                }

                // Without unique IDs the inner loop breaks after its first pass, so the row prints
                // cntLabel labels; for example, PrintNoOfLabel 3 gives 3 rows. With unique IDs
                // each ID gets NoOfLabel copies, so 2 IDs and PrintNoOfLabel 3 give 6 rows, each
                // ID appearing three times.
                for (int i = 0; i < cntLabel; i++)
                {
                    for (int j = 0; j < NoOfLabel; j++)
                    {
                        DataRow drNew = dsPrintBarcode.Tables[0].NewRow();
                        if (drNew.Table.Columns.Contains("SrNo"))
                        {
                            drNew.ItemArray = dr.ItemArray;
                        }
                        else
                        {
                            drNew.ItemArray = dr.ItemArray;
                        }

                        // The outer index selects the unique ID, so every copy made in the inner
                        // loop carries the same ID. PromptVal1 to PromptVal3 are copied only when
                        // the unique ID table has those columns.
                        if (drUniqueID.Length != 0)
                        {
                            drNew["UniqueID"] = BrironexConvert.ToString(drUniqueID[i]["UniqueID"]);
                            if (drUniqueID[i].Table.Columns.Contains("PromptVal1")) drNew["UniqueID1"] = BrironexConvert.ToString(drUniqueID[i]["PromptVal1"]);
                            if (drUniqueID[i].Table.Columns.Contains("PromptVal2")) drNew["UniqueID2"] = BrironexConvert.ToString(drUniqueID[i]["PromptVal2"]);
                            if (drUniqueID[i].Table.Columns.Contains("PromptVal3")) drNew["UniqueID3"] = BrironexConvert.ToString(drUniqueID[i]["PromptVal3"]);
                        }
                        else
                        {
                            // Rows without unique IDs get empty strings in all four ID columns
                            // rather than nulls.
                            drNew["UniqueID"] = "";
                            drNew["UniqueID1"] = "";
                            drNew["UniqueID2"] = "";
                            drNew["UniqueID3"] = "";
                        }
                        dsPrintBarcode.Tables[0].Rows.Add(drNew);

                        if (drUniqueID.Length == 0 && j == 0)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To Set table to bardetail dataset
        /// </summary>
        /// <param name="ProductIds"></param>
        /// <param name="LocationIds"></param>
        /// <param name="dsBarDetail"></param>
        /// <param name="dsProductList"></param>
        /// <param name="dsProdPrintRatio"></param>
        /// <param name="dsUniqueID"></param>
        /// <param name="PrintForPack"></param>
        /// <param name="IsAllProduct"></param>
        public void blSetProductData(string ProductIds, string LocationIds, DataSet dsBarDetail, DataSet dsProductList, DataSet dsProdPrintRatio, DataSet dsUniqueID, bool PrintForPack, bool IsAllProduct)
        {
            // Products for the given ProductIds and LocationIds come back as two tables: Tables[0]
            // serves as the product lookup and Tables[1] as the rows to label.
            BL.Inventory.blProductMaster objBLProductMaster = new BL.Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsProduct = new DataSet();
            dsProduct = objBLProductMaster.blGetProduct(ProductIds, LocationIds);
            // The order matters. The label rows are enriched in place first, then copied into
            // dsBarDetail and dsProductList, and only then are label counts computed on
            // dsBarDetail. blGetProductList clears both DataSets, so their earlier contents are
            // lost.
            blSetBarCodeTable(dsProduct.Tables[1], dsProduct.Tables[0]);
            blGetProductList(dsProduct.Tables[1], dsBarDetail, dsProductList);
            blSetProductGrid(dsBarDetail, dsProdPrintRatio, dsUniqueID, PrintForPack, IsAllProduct);
        }

        /// <summary>
        /// To Set Table column for bardetail dataset from from table
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="FromTable"></param>
        public void blSetBarCodeTable(DataTable detail, DataTable FromTable)
        {
            // A missing Product column is taken to mean the whole product column set is missing,
            // so this block adds the columns together. When Product already exists, none of the
            // columns inside this block is checked or added.
            if (!detail.Columns.Contains("Product"))
            {
                detail.Columns.Add("Product", typeof(string));
                detail.Columns.Add("Brand", typeof(string));
                detail.Columns.Add("Strength", typeof(string));
                detail.Columns.Add("NameToDisplay", typeof(string));
                detail.Columns.Add("NameToPrint", typeof(string));
                detail.Columns.Add("Alias", typeof(string));
                detail.Columns.Add("Rate", typeof(decimal));
                detail.Columns.Add("TotQty", typeof(int));
                detail.Columns.Add("Category", typeof(string));
                detail.Columns.Add("SellLoose", typeof(bool));
                detail.Columns.Add("IsBarCodeApplied", typeof(bool));
                if (!detail.Columns.Contains("ShelfID"))
                {
                    detail.Columns.Add("ShelfID", typeof(string));
                }
                if (!detail.Columns.Contains("GroupName"))
                {
                    detail.Columns.Add("GroupName", typeof(string));
                }
                if (!detail.Columns.Contains("FKProdID"))
                {
                    detail.Columns.Add("FKProdID", typeof(int));
                }
                if (!detail.Columns.Contains("IsUniqueIDApplied"))
                {
                    detail.Columns.Add("IsUniqueIDApplied", typeof(int));
                }
                if (!detail.Columns.Contains("LotRemarks"))
                {
                    detail.Columns.Add("LotRemarks", typeof(string));
                    // Expression columns are computed by the DataTable and are read only.
                    // LotRemarks mirrors Remarks and FKLotID mirrors PKLotID, so each source
                    // column must exist when its expression is set.
                    detail.Columns["LotRemarks"].Expression = "Remarks";
                }
                if (!detail.Columns.Contains("CaseLot"))
                {
                    detail.Columns.Add("CaseLot", typeof(string));
                }
                if (!detail.Columns.Contains("ProdDesc"))
                {
                    detail.Columns.Add("ProdDesc", typeof(string));
                }
                if (!detail.Columns.Contains("SrNo"))
                {
                    detail.Columns.Add("SrNo", typeof(long));
                }
                if (!detail.Columns.Contains("RefNo"))
                {
                    detail.Columns.Add("RefNo", typeof(string));
                }
                if (!detail.Columns.Contains("EntryNo"))
                {
                    detail.Columns.Add("EntryNo", typeof(string));
                }
                if (!detail.Columns.Contains("EntryDate"))
                {
                    detail.Columns.Add("EntryDate", typeof(DateTime));
                }
                if (!detail.Columns.Contains("FKLotID"))
                {
                    detail.Columns.Add("FKLotID", typeof(long));
                    detail.Columns["FKLotID"].Expression = "PKLotID";
                }
                if (!detail.Columns.Contains("FKLocationID"))
                {
                    detail.Columns.Add("FKLocationID", typeof(long));
                    // FKLocationID is an expression holding the constant UserDefLocationID, so
                    // every row reports the same location; if that setting is 4, all rows show 4.
                    detail.Columns["FKLocationID"].Expression = objSystemDef.UserDefLocationID.ToString();
                }
            }
            // These three columns are checked outside the block above, so tables that already had
            // Product still get them. EntryDate is checked again for the same reason.
            if (!detail.Columns.Contains("BestBefore"))
            {
                detail.Columns.Add("BestBefore", typeof(long));
            }
            if (!detail.Columns.Contains("BestBeforeUnit"))
            {
                detail.Columns.Add("BestBeforeUnit", typeof(string));
            }
            if (!detail.Columns.Contains("EntryDate"))
            {
                detail.Columns.Add("EntryDate", typeof(DateTime));
            }
            // Once this flag is set, every later row goes to the fallback branch below.
            bool blnCheckAllRecords = false;
            foreach (DataRow dr in detail.Rows)
            {
                DataRow[] drTemp = new DataRow[0];
                // An InTrnID of -1 clears SrNo. Any other value copies PISRNO into SrNo when that
                // column exists.
                if (dr.Table.Columns.Contains("InTrnID"))
                {
                    if (BrironexConvert.ToInt64(dr["InTrnID"]) == -1)
                    {
                        dr["SrNo"] = DBNull.Value;
                    }
                    else if (dr.Table.Columns.Contains("PISRNO"))
                    {
                        dr["SrNo"] = dr["PISRNO"];
                    }
                }

                // StockDate fills EntryDate only when EntryDate is still null, so a date already
                // present is kept.
                if (dr.Table.Columns.Contains("StockDate") && dr["EntryDate"] == DBNull.Value)
                {
                    dr["EntryDate"] = dr["StockDate"];
                }

                // The product is looked up by PKProdID, or else by PKID, using the row's FKProdID.
                // A row whose FKProdID is 0, or a lookup table with neither key column, takes
                // every product row and sets the flag. That row and all later ones then copy from
                // the first product row.
                if (!blnCheckAllRecords && FromTable.Columns.Contains("PKProdID") && detail.Columns.Contains("FKProdID") && BrironexConvert.ToInt64(dr["FKProdID"]) != 0)
                {
                    drTemp = FromTable.Select("PKProdID=" + BrironexConvert.ToInt64(dr["FKProdID"]));
                }
                else if (!blnCheckAllRecords && FromTable.Columns.Contains("PKID") && detail.Columns.Contains("FKProdID") && BrironexConvert.ToInt64(dr["FKProdID"]) != 0)
                {
                    drTemp = FromTable.Select("PKID=" + BrironexConvert.ToInt64(dr["FKProdID"]));
                }
                else
                {
                    drTemp = FromTable.Select();
                    blnCheckAllRecords = true;
                }

                // Only the first matching product row is used; with no match, the detail row keeps
                // its own values.
                if (drTemp.Length != 0)
                {
                    dr["Product"] = BrironexConvert.ToString(drTemp[0]["Product"]);
                    dr["Brand"] = BrironexConvert.ToString(drTemp[0]["Brand"]);
                    dr["Strength"] = BrironexConvert.ToString(drTemp[0]["Strength"]);
                    dr["NameToDisplay"] = BrironexConvert.ToString(drTemp[0]["NameToDisplay"]);
                    dr["NameToPrint"] = BrironexConvert.ToString(drTemp[0]["NameToPrint"]);
                    dr["Alias"] = BrironexConvert.ToString(drTemp[0]["Alias"]);
                    dr["Category"] = BrironexConvert.ToString(drTemp[0]["Category"]);
                    dr["SellLoose"] = drTemp[0]["SellLoose"];
                    dr["ShelfID"] = drTemp[0]["ShelfID"];
                    dr["CaseLot"] = drTemp[0]["CaseLot"];
                    dr["ProdDesc"] = drTemp[0]["Description"];
                    // A GroupName already on the lot row wins; the product's GroupName fills it
                    // only when it is blank.
                    if (BrironexConvert.ToString(dr["GroupName"]).Trim().Length == 0) dr["GroupName"] = BrironexConvert.ToString(drTemp[0]["GroupName"]);
                    // TotQty is taken from the row's own LotCurQty, not from the product row, so
                    // the label rows must have that column.
                    dr["TotQty"] = dr["LotCurQty"];
                    dr["IsBarCodeApplied"] = BrironexConvert.ToBoolean(drTemp[0]["IsBarCodeApplied"]);
                    // FKProdID is rewritten from the matched product's key, which changes rows
                    // that fell back to the first product row.
                    if (FromTable.Columns.Contains("PKProdID") && detail.Columns.Contains("FKProdID"))
                    {
                        dr["FKProdID"] = BrironexConvert.ToInt64(drTemp[0]["PKProdID"]);
                    }
                    else if (FromTable.Columns.Contains("PKID") && detail.Columns.Contains("FKProdID"))
                    {
                        dr["FKProdID"] = BrironexConvert.ToInt64(drTemp[0]["PKID"]);
                    }
                    // IsUniqueIDApplied is copied only when both tables have the column.
                    // blSetProductGrid later uses it to decide whether unique IDs replace the
                    // label count.
                    if (FromTable.Columns.Contains("IsUniqueIDApplied") && detail.Columns.Contains("IsUniqueIDApplied"))
                    {
                        dr["IsUniqueIDApplied"] = BrironexConvert.ToInt64(drTemp[0]["IsUniqueIDApplied"]);
                    }
                }
            }
        }

        /// <summary>
        /// To Get Product Detail from bardetail dataset
        /// </summary>
        /// <param name="dtDirectPrintBarcode"></param>
        /// <param name="dsBarDetail"></param>
        /// <param name="dsProductList"></param>
        public void blGetProductList(DataTable dtDirectPrintBarcode, DataSet dsBarDetail, DataSet dsProductList)
        {
            // Both DataSets are emptied. dsBarDetail then gets a full copy of the rows, and
            // dsProductList gets only the schema.
            dsBarDetail.Tables.Clear();
            dsProductList.Tables.Clear();
            dsBarDetail.Tables.Add(dtDirectPrintBarcode.Copy());
            dsProductList.Tables.Add(dtDirectPrintBarcode.Clone());

            // The same three columns are added to both tables in the same order, with Selected
            // moved to position 0. The two schemas therefore stay positionally equal, so a detail
            // row's ItemArray can be added straight to the product list below.
            if (!dsProductList.Tables[0].Columns.Contains("Selected"))
            {
                dsProductList.Tables[0].Columns.Add("Selected", typeof(bool));
                dsProductList.Tables[0].Columns["Selected"].SetOrdinal(0);
            }
            if (!dsProductList.Tables[0].Columns.Contains("TotLable"))
            {
                dsProductList.Tables[0].Columns.Add("TotLable", typeof(decimal));
            }
            if (!dsProductList.Tables[0].Columns.Contains("PrintNoOfLabel"))
            {
                dsProductList.Tables[0].Columns.Add("PrintNoOfLabel", typeof(decimal));
            }

            if (!dsBarDetail.Tables[0].Columns.Contains("Selected"))
            {
                dsBarDetail.Tables[0].Columns.Add("Selected", typeof(bool));
                dsBarDetail.Tables[0].Columns["Selected"].SetOrdinal(0);
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("TotLable"))
            {
                dsBarDetail.Tables[0].Columns.Add("TotLable", typeof(decimal));
            }
            if (!dsBarDetail.Tables[0].Columns.Contains("PrintNoOfLabel"))
            {
                dsBarDetail.Tables[0].Columns.Add("PrintNoOfLabel", typeof(decimal));
            }

            // The product list keeps one row per FKProdID, from the first detail row seen for each
            // product. That row is preselected from IsBarcodeApplied, which is written to the
            // detail row before it is copied.
            foreach (DataRow dr in dsBarDetail.Tables[0].Rows)
            {
                DataRow[] drTemp = dsProductList.Tables[0].Select("FKProdID=" + dr["FKProdID"]);
                if (drTemp.Length == 0)
                {
                    dr["Selected"] = dr["IsBarcodeApplied"];
                    dsProductList.Tables[0].Rows.Add(dr.ItemArray);
                }
            }
        }

        /// <summary>
        /// To Set ProductGrid detail to bardetail ,productlist dataset
        /// </summary>
        /// <param name="dsBarDetail"></param>
        /// <param name="dsProdPrintRatio"></param>
        /// <param name="dsUniqueID"></param>
        /// <param name="PrintForPack"></param>
        /// <param name="IsAllProduct"></param>
        public void blSetProductGrid(DataSet dsBarDetail, DataSet dsProdPrintRatio, DataSet dsUniqueID, bool PrintForPack, bool IsAllProduct)
        {
            // The method does nothing for a null or table-less dsBarDetail.
            if (dsBarDetail != null && dsBarDetail.Tables.Count > 0)
            {
                // qtyMul scales quantity into label units and TotRatio scales the label count;
                // both are set afresh for each row. TotLable and cntLabel hold the counts for the
                // current row.
                decimal qtyMul = 1;
                decimal cntLabel = 0;
                decimal TotLable = 0;
                decimal TotRatio = 1;

                // Quantity conversion applies only when the table has a SellLoose column.
                bool isSellLoose = dsBarDetail.Tables[0].Columns.Contains("SellLoose");

                if (!dsBarDetail.Tables[0].Columns.Contains("Selected"))
                {
                    dsBarDetail.Tables[0].Columns.Add("Selected", typeof(bool));
                    dsBarDetail.Tables[0].Columns["Selected"].SetOrdinal(0);
                }
                if (!dsBarDetail.Tables[0].Columns.Contains("TotLable"))
                {
                    dsBarDetail.Tables[0].Columns.Add("TotLable", typeof(decimal));
                }
                if (!dsBarDetail.Tables[0].Columns.Contains("PrintNoOfLabel"))
                {
                    dsBarDetail.Tables[0].Columns.Add("PrintNoOfLabel", typeof(decimal));
                }
                // tempDsBarcode starts as an empty copy of the schema and receives each row after
                // it is processed. At any point it holds the earlier rows, which lets the unique
                // ID check detect a repeated product, lot and location.
                DataSet tempDsBarcode = new DataSet();
                tempDsBarcode.Tables.Add(dsBarDetail.Tables[0].Clone().Copy());
                tempDsBarcode.EnforceConstraints = false;

                foreach (DataRow drTemp in dsBarDetail.Tables[0].Rows)
                {
                    TotRatio = 1;
                    // Selection is reset from IsBarcodeApplied for every row, discarding any
                    // earlier choice.
                    drTemp["Selected"] = drTemp["IsBarcodeApplied"];
                    // Unless PrintForPack is set, loose-selling rows count labels per unit: qtyMul
                    // becomes ProdConv1, and when IsAllProduct is false, TotRatio takes the Ratio
                    // from the first matching row of dsProdPrintRatio. ProdConv1 passes through
                    // System.Convert.ToDecimal, which throws on DBNull, so loose products need a
                    // value there.
                    if (isSellLoose && !PrintForPack)
                    {
                        if (BrironexConvert.ToBoolean(drTemp["SellLoose"]))
                        {
                            if (!IsAllProduct)
                            {
                                DataRow[] drTempPrintRatio = dsProdPrintRatio.Tables[0].Select("FKProdID=" + drTemp["FKProdID"]);
                                if (drTempPrintRatio.Length != 0)
                                {
                                    TotRatio = BrironexConvert.ToDecimal(drTempPrintRatio[0]["Ratio"]);
                                }
                            }
                            qtyMul = System.Convert.ToDecimal(drTemp["ProdConv1"]);
                        }
                        else
                        {
                            qtyMul = 1;
                        }
                    }
                    else
                    {
                        qtyMul = 1;
                    }

                    // TotLable is (TotQty + TotFreeQty) times qtyMul, rounded up. TotQty 2,
                    // TotFreeQty 1 and ProdConv1 10 give 30, and TotQty 2.5 with qtyMul 1 gives 3.
                    if (dsBarDetail.Tables[0].Columns.Contains("TotQty"))
                    {
                        TotLable = BrironexConvert.ToDecimal(drTemp["TotQty"]) * qtyMul;
                    }
                    if (dsBarDetail.Tables[0].Columns.Contains("TotFreeQty"))
                    {
                        TotLable = TotLable + (BrironexConvert.ToDecimal(drTemp["TotFreeQty"]) * qtyMul);
                    }

                    TotLable = (int)Math.Ceiling(TotLable);
                    // cntLabel keeps this rounded quantity count, because TotLable may be replaced
                    // by a unique ID count next.
                    cntLabel = (int)Math.Ceiling(TotLable);
                    DataRow[] drUniqueID = new DataRow[0];

                    // For rows using unique IDs, the first row of a product, lot and location
                    // takes the number of matching unique IDs as TotLable; for example, 4 IDs give
                    // 4. Any later row for the same combination gets 0, so the IDs are not counted
                    // twice.
                    if (BrironexConvert.ToBoolean(drTemp["IsUniqueIDApplied"]) && dsUniqueID != null && dsUniqueID.Tables.Count > 0 && dsUniqueID.Tables[0].Rows.Count > 0)
                    {
                        if (tempDsBarcode.Tables[0].Select("FKProdID =" + BrironexConvert.ToInt64(drTemp["FKProdID"]) + " And FKLotID =" + BrironexConvert.ToInt64(drTemp["FKLotID"]) +
                            " And FKLocationID =" + BrironexConvert.ToInt64(drTemp["FKLocationID"])).Length == 0)
                        {
                            drUniqueID = dsUniqueID.Tables[0].Select("FKProdID=" + BrironexConvert.ToInt64(drTemp["FKProdID"])
                                             + " And FKLotID =" + BrironexConvert.ToInt64(drTemp["FKLotID"])
                                             + " And FKLocationID =" + BrironexConvert.ToInt64(drTemp["FKLocationID"]));
                            TotLable = (decimal)drUniqueID.Length;
                        }
                        else
                            TotLable = 0;
                    }

                    // The processed row is recorded in tempDsBarcode only after the check above,
                    // so a row never matches itself.
                    DataRow dr = tempDsBarcode.Tables[0].NewRow();
                    dr.ItemArray = drTemp.ItemArray;
                    tempDsBarcode.Tables[0].Rows.Add(dr);

                    drTemp["TotLable"] = TotLable;
                    // When any unique IDs are supplied, PrintNoOfLabel is 1, so SetPrintDataset
                    // prints each ID once. Otherwise it is the quantity count times TotRatio, with
                    // a ratio of 0 treated as 1 and the result truncated: 30 with ratio 0.5 gives
                    // 15, and 3 with ratio 1.5 gives 4.
                    if (dsUniqueID != null && dsUniqueID.Tables.Count > 0 && dsUniqueID.Tables[0].Rows.Count > 0)
                    {
                        drTemp["PrintNoOfLabel"] = 1;
                    }
                    else
                    {
                        drTemp["PrintNoOfLabel"] = (int)(cntLabel * (TotRatio == 0 ? 1 : TotRatio));
                    }
                }
            }
        }

        /// <summary>
        /// To Set Barcode DataTable for dotmatrix printing
        /// </summary>
        /// <param name="NoOfLabel"></param>
        /// <param name="BlankLabel"></param>
        /// <param name="IsAllProduct"></param>
        /// <param name="dsBarDetail"></param>
        /// <param name="dsProductList"></param>
        /// <param name="dsUniqueID"></param>
        /// <param name="dsPrintBarcodeLog"></param>
        /// <returns></returns>
        public DataTable blSetBarcodeDataDotMatrix(int NoOfLabel, int BlankLabel, bool IsAllProduct, DataSet dsBarDetail, DataSet dsProductList, DataSet dsUniqueID, DataSet dsPrintBarcodeLog)
        {
            // Builds a wide table for dot matrix printers in which each row holds NoOfLabel labels
            // side by side. A null dsBarDetail returns an empty table with no columns.
            DataTable dtPrintBarcode = new DataTable();
            DataSet dsPrintBarcode = new DataSet();
            DataTable dtTemp = new DataTable();
            if (dsBarDetail != null)
            {
                BL.Main.blGeneral ObjBLGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                AddExtraColumns(dsBarDetail);
                SetAttributColumns(dsBarDetail);
                dtTemp = dsBarDetail.Tables[0].Clone();
                // Header columns become columns of the print schema with defaults, as in
                // blSetBarcodeData.
                DataSet dsCompanyHeder = ObjBLGeneral.blGetReportsHeader();
                foreach (DataColumn dcComapny in dsCompanyHeder.Tables[0].Columns)
                {
                    if (!dtTemp.Columns.Contains(dcComapny.ColumnName))
                    {
                        dtTemp.Columns.Add(dcComapny.ColumnName, dcComapny.DataType);
                        dtTemp.Columns[dcComapny.ColumnName].DefaultValue = dsCompanyHeder.Tables[0].Rows[0][dcComapny.ColumnName];
                    }
                }

                DataRow[] CurrentRows = dsBarDetail.Tables[0].Select();
                dsPrintBarcode.Tables.Add(dtTemp.Copy());
                dsPrintBarcode.EnforceConstraints = false;
                // The log is rebuilt in place: its tables are cleared and replaced by an empty
                // clone of the print schema, so a DataSet passed in by the caller receives the
                // logged rows.
                if (dsPrintBarcodeLog == null) dsPrintBarcodeLog = new DataSet();
                dsPrintBarcodeLog.Tables.Clear();
                dsPrintBarcodeLog.DataSetName = dsPrintBarcode.DataSetName;
                dsPrintBarcodeLog.Tables.Add(dsPrintBarcode.Tables[0].Clone());
                dsPrintBarcodeLog.EnforceConstraints = false;

                // Print.Bat in the executable directory is overwritten on each call with a single
                // Type command that sends BarFormat.PRN to the barcode port, or to LPT1 when
                // objSystemDef.BarcodePort is empty. The file is written even when no labels are
                // built.
                StreamWriter sw = new StreamWriter(SystemClass.General.gblstrExecutableDir + @"\Print.Bat");
                sw.WriteLine("Type \"" + SystemClass.General.gblstrExecutableDir + @"\BarFormat.PRN"" >" + (objSystemDef.BarcodePort == "" ? "LPT1" : SystemClass.General.objSystemDef.BarcodePort));
                sw.Close();

                DataSet dstemp = new DataSet();
                if (NoOfLabel > 0)
                {
                    // This call resolves to the overload that takes BlankLabel first, which
                    // performs the same expansion.
                    SetPrintDataset(BlankLabel, IsAllProduct, dsBarDetail, dsProductList, dsUniqueID, dsPrintBarcode, dsPrintBarcodeLog);

                    // The wide table gets one column per print column and label slot, named with
                    // the slot number: with NoOfLabel 3, a Product column becomes Product1,
                    // Product2 and Product3. The log's columns serve because the log shares the
                    // print table's schema.
                    for (int rcnt = 0; rcnt < dsPrintBarcodeLog.Tables[0].Columns.Count; rcnt++)
                    {
                        for (int i = 1; i <= NoOfLabel; i++)
                        {
                            dtPrintBarcode.Columns.Add(dsPrintBarcodeLog.Tables[0].Columns[rcnt].ColumnName + i, dsPrintBarcodeLog.Tables[0].Columns[rcnt].DataType);
                        }
                    }

                    try
                    {
                        // cnt advances only inside the slot loop, so each wide row takes the next
                        // NoOfLabel print rows in order. The last row may be partly filled; for
                        // example, 7 print rows with NoOfLabel 3 give 3 rows, the last holding
                        // only slot 1.
                        for (int cnt = 0; cnt < dsPrintBarcode.Tables[0].Rows.Count;)
                        {
                            DataRow drBar = dtPrintBarcode.NewRow();
                            for (int i = 1; i <= NoOfLabel; i++)
                            {
                                if (cnt < dsPrintBarcode.Tables[0].Rows.Count)
                                {
                                    for (int j = 0; j < dsPrintBarcode.Tables[0].Columns.Count; j++)
                                    {
                                        drBar[dsPrintBarcode.Tables[0].Columns[j].ColumnName.ToString() + i]
                                            = dsPrintBarcode.Tables[0].Rows[cnt][j];
                                    }
                                    cnt = cnt + 1;
                                }
                            }
                            dtPrintBarcode.Rows.Add(drBar);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors during packing go to GlobalError.ErrorHandling, and the method
                        // still returns the rows built so far.
                        GlobalError.ErrorHandling(100, ex, false, ex.Message, "blPrintBarcode_blSetBarcodeDataDotMatrix");
                    }
                    // The logged rows are committed so they read as unchanged.
                    dsPrintBarcodeLog.AcceptChanges();
                }
            }
            return dtPrintBarcode;
        }

        /// <summary>
        /// To Set Print Dataset
        /// </summary>
        /// <param name="BlankLabel"></param>
        /// <param name="IsAllProduct"></param>
        /// <param name="dsBarDetail"></param>
        /// <param name="dsProductList"></param>
        /// <param name="dsUniqueID"></param>
        /// <param name="dsPrintBarcode"></param>
        /// <param name="dsPrintBarcodeLog"></param>
        private void SetPrintDataset(int BlankLabel, bool IsAllProduct, DataSet dsBarDetail, DataSet dsProductList, DataSet dsUniqueID, DataSet dsPrintBarcode, DataSet dsPrintBarcodeLog)
        {
            // The steps match the other SetPrintDataset overload: blank rows first, optional
            // reselection from dsProductList, then one print row per label, with unique IDs
            // applied per product, lot and location.
            decimal cntLabel = 0;
            for (int i = 0; i < BlankLabel; i++)
            {
                DataRow drNew = dsPrintBarcode.Tables[0].NewRow();
                dsPrintBarcode.Tables[0].Rows.Add(drNew);
            }

            if (IsAllProduct)
            {
                foreach (DataRow dr in dsBarDetail.Tables[0].Rows)
                {
                    if (dsProductList.Tables[0].Select("Selected=1 And FKProdID=" + dr["FKProdID"]).Length != 0)
                    {
                        dr["Selected"] = true;
                    }
                    else
                    {
                        dr["Selected"] = false;
                    }
                }
            }

            // Only selected rows are visited; Select returns a fixed array of them.
            foreach (DataRow dr in dsBarDetail.Tables[0].Select("Selected=1"))
            {
                DataRow[] drUniqueID = new DataRow[0];
                if (dsBarDetail.Tables[0].Columns.Contains("ProdProduct") && dsBarDetail.Tables[0].Columns.Contains("Product"))
                {
                    dr["Product"] = dr["ProdProduct"];
                }
                if (dsBarDetail.Tables[0].Columns.Contains("ProdStrength") && dsBarDetail.Tables[0].Columns.Contains("Strength"))
                {
                    dr["Strength"] = dr["ProdStrength"];
                }
                if (dsBarDetail.Tables[0].Columns.Contains("MfgGroupName") && dsBarDetail.Tables[0].Columns.Contains("Manufacturer"))
                {
                    dr["Manufacturer"] = dr["MfgGroupName"];
                }
                if (dsBarDetail.Tables[0].Columns.Contains("ProdAlias") && dsBarDetail.Tables[0].Columns.Contains("Alias"))
                {
                    dr["Alias"] = dr["ProdAlias"];
                }
                if (dsBarDetail.Tables[0].Columns.Contains("TotQty") && dsBarDetail.Tables[0].Columns.Contains("LotCurQty"))
                {
                    dr["LotCurQty"] = dr["TotQty"];
                }
                // CurrentStock is copied after TotQty, so it wins when both columns exist.
                if (dsBarDetail.Tables[0].Columns.Contains("CurrentStock") && dsBarDetail.Tables[0].Columns.Contains("LotCurQty"))
                {
                    dr["LotCurQty"] = dr["CurrentStock"];
                }

                cntLabel = BrironexConvert.ToInt64(dr["PrintNoOfLabel"]);

                long NoOfLabel = BrironexConvert.ToInt64(dr["PrintNoOfLabel"]);

                // The unique ID count replaces cntLabel only for the first detail row of a
                // product, lot and location; later rows for that combination print PrintNoOfLabel
                // labels without IDs.
                if (dsUniqueID != null && dsUniqueID.Tables.Count > 0 && dsUniqueID.Tables[0].Rows.Count > 0)
                {
                    if (dsUniqueID.Tables[0].Select("FKProdID=" + BrironexConvert.ToInt64(dr["FKProdID"])).Length != 0)
                    {
                        if (dsPrintBarcode.Tables[0].Select("FKProdID =" + BrironexConvert.ToInt64(dr["FKProdID"]) +
                                                            " And FKLotID =" + BrironexConvert.ToInt64(dr["FKLotID"]) +
                                                            " And FKLocationID =" + BrironexConvert.ToInt64(dr["FKLocationID"])).Length == 0)
                        {
                            drUniqueID = dsUniqueID.Tables[0].Select("FKProdID=" + BrironexConvert.ToInt64(dr["FKProdID"]) +
                                                             " And FKLotID =" + BrironexConvert.ToInt64(dr["FKLotID"]) +
                                                             " And FKLocationID =" + BrironexConvert.ToInt64(dr["FKLocationID"]));
                            cntLabel = drUniqueID.Length;
                        }
                    }
                }

                // One log row is added per detail row that yields labels, and the dot matrix
                // method later commits them.
                if (cntLabel > 0)
                {
                    dsPrintBarcodeLog.Tables[0].Rows.Add(dr.ItemArray);
                }

                // Without unique IDs the break after the first copy gives cntLabel rows; with
                // unique IDs each of the cntLabel IDs is repeated NoOfLabel times.
                for (int i = 0; i < cntLabel; i++)
                {
                    for (int j = 0; j < NoOfLabel; j++)
                    {
                        DataRow drNew = dsPrintBarcode.Tables[0].NewRow();
                        if (drNew.Table.Columns.Contains("SrNo"))
                        {
                            drNew.ItemArray = dr.ItemArray;
                        }
                        else
                        {
                            drNew.ItemArray = dr.ItemArray;
                        }

                        if (drUniqueID.Length != 0)
                        {
                            drNew["UniqueID"] = BrironexConvert.ToString(drUniqueID[i]["UniqueID"]);
                            if (drUniqueID[i].Table.Columns.Contains("PromptVal1")) drNew["UniqueID1"] = BrironexConvert.ToString(drUniqueID[i]["PromptVal1"]);
                            if (drUniqueID[i].Table.Columns.Contains("PromptVal2")) drNew["UniqueID2"] = BrironexConvert.ToString(drUniqueID[i]["PromptVal2"]);
                            if (drUniqueID[i].Table.Columns.Contains("PromptVal3")) drNew["UniqueID3"] = BrironexConvert.ToString(drUniqueID[i]["PromptVal3"]);
                        }
                        else
                        {
                            drNew["UniqueID"] = "";
                            drNew["UniqueID1"] = "";
                            drNew["UniqueID2"] = "";
                            drNew["UniqueID3"] = "";
                        }
                        dsPrintBarcode.Tables[0].Rows.Add(drNew);

                        if (drUniqueID.Length == 0 && j == 0)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// To Set Dataset to bardetail ,productlist dataset for preview screen
        /// </summary>
        /// <param name="dtTemp"></param>
        /// <returns></returns>
        public DataSet blSetDtBarDetail(DataTable dtTemp)
        {
            // Collapses the rows to one per FKProdID, keeping the first row's fields and summing
            // TotQty into it. Three rows of one product with TotQty 2, 3 and 4 give one row with
            // TotQty 9.
            DataSet ds = new DataSet();

            ds.Tables.Add(dtTemp.Clone());

            foreach (DataRow dr in dtTemp.Rows)
            {
                // The lookup searches only the rows merged so far, so the order of dtTemp decides
                // which row supplies the fields other than quantity.
                DataRow[] drProduct = ds.Tables[0].Select("FKProdID=" + dr["FKProdID"]);
                if (drProduct.Length != 0)
                {
                    drProduct[0]["TotQty"] = BrironexConvert.ToDecimal(drProduct[0]["TotQty"]) + BrironexConvert.ToDecimal(dr["TotQty"]);
                }
                else
                {
                    ds.Tables[0].Rows.Add(dr.ItemArray);
                }
            }
            return ds;
        }
    }
}
