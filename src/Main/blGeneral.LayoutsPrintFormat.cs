/*
 * Business-layer helpers for print formats, form and grid layouts, per-user recent-document
 * caches, walk-in account details, user role checks, virtual product lots and amount rounding.
 * Many methods put parameter names and values into two parallel arrays in matching order and pass
 * them to GlobalConnection with ConnectionString. They return the data set, table or scalar that
 * comes back, or write it into the shared objSystemDef or SystemClass.General.gbldsRecentDocument.
 * blRecentDocumentGet replaces gbldsRecentDocument with a new set, while blTranLastDiscTypeGet,
 * blTranLastSeriesGet and blDistinctRecentGet only add their tables to it when absent, so
 * blRecentDocumentGet has to run first. The print setup methods collect parameter rows and pass
 * them through the private SetParameters into their ref arguments.
 */
using System;
using System.Text;
using System.Data;
using GeneralClass;
using SystemClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;






namespace BL.Main
{
    internal partial class blGeneral : blBase
    {

        /// <summary>
        /// When objSystemDef.MultiColumnQtyEditor is set, splits each slash-separated ProdStrength
        /// of the Detail table into Batch1, Batch2 and so on; "S/M/L" gives Batch1 "S", Batch2 "M",
        /// Batch3 "L". For rows whose ModeForm is below 2, it then sums Qty and FreeQty from
        /// matching rows of table index 1 into the row's totals and per-batch columns. When the
        /// flag is off, or no row has a slash, nothing changes.
        /// </summary>
        public void GetMultiColumnQtyValues(DataSet dsInvoice)
        {
            //'Get 2nd or 3rd values for Multi Columns in One Go things.
            if (objSystemDef.MultiColumnQtyEditor)
            {
                // The Like filter keeps only rows with at least one slash, so rows with a single
                // strength are left untouched.
                DataRow[] dr = dsInvoice.Tables["Detail"].Select("ProdStrength Like '%/%'");
                if (dr.Length > 0)
                {
                    decimal dQty = 0;
                    decimal dFreeQty = 0;
                    decimal ldQty = 0;
                    decimal ldFreeQty = 0;
                    foreach (DataRow dr1 in dr)
                    {
                        // The totals are reset per Detail row so that one row's sums never carry
                        // into the next.
                        dQty = 0;
                        dFreeQty = 0;
                        ldQty = 0;
                        ldFreeQty = 0;
                        string strProdStrength = BrironexConvert.ToString(dr1["ProdStrength"]);
                        string strBatch = "";
                        int intSlashPos = 0;
                        // Batch columns are numbered from 1, so the counter starts at 1 and rises
                        // once per slash-separated piece.
                        int intCount = 1;
                        while (strProdStrength != "")
                        {
                            intSlashPos = strProdStrength.IndexOf('/');
                            // The test is > 0, not >= 0, so a slash at position 0 goes to the else
                            // branch and the rest, slash included, becomes one batch: "A//B" gives
                            // Batch1 "A" and Batch2 "/B". A trailing slash, as in "A/", leaves an
                            // empty remainder, so no empty batch is written.
                            if (intSlashPos > 0)
                            {
                                strBatch = strProdStrength.Substring(0, intSlashPos);
                                strProdStrength = strProdStrength.Substring(intSlashPos + 1);
                            }
                            else
                            {
                                strBatch = strProdStrength.Substring(0);
                                strProdStrength = "";
                            }
                            dr1["Batch" + intCount.ToString()] = strBatch;
                            intCount += 1;
                        }
                        // The ModeForm value is converted to a char and compared by its numeric
                        // code with 2, so only rows whose converted value has code 0 or 1 get
                        // their quantities collected.
                        if (BrironexConvert.ToChar(dr1["ModeForm"]) < 2)
                        {
                            // The filter re-reads ProdStrength from the row because the local copy
                            // has been emptied by the split loop. Single quotes are doubled so
                            // that strengths or colors containing an apostrophe still form a valid
                            // filter literal.
                            DataRow[] drGetQty = dsInvoice.Tables[1].Select("FKProdID=" + BrironexConvert.ToInt64(dr1["FKProdID"]).ToString() + " And ProdStrength ='" + BrironexConvert.ToString(dr1["ProdStrength"]).Replace("'", "''") + "' And Color ='" + BrironexConvert.ToString(dr1["Color"]).Replace("'", "''") + "'");
                            for (int i = 0; i < drGetQty.Length; i++)
                            {
                                ldQty = BrironexConvert.ToDecimal(drGetQty[i]["Qty"]);
                                ldFreeQty = BrironexConvert.ToDecimal(drGetQty[i]["FreeQty"]);
                                dQty += ldQty;
                                dFreeQty += ldFreeQty;
                                // Checks all 30 batch columns against the source row's Batch by
                                // string equality. If the same piece appears twice in
                                // ProdStrength, as in "A/A", one source row adds into both
                                // columns.
                                for (int j = 0; j < 30; j++)
                                {
                                    if (BrironexConvert.ToString(dr1["Batch" + (j + 1).ToString()]) == BrironexConvert.ToString(drGetQty[i]["Batch"]))
                                    {
                                        dr1["Batch" + (j + 1).ToString()] = drGetQty[i]["Batch"];
                                        // Quantities are added rather than set, so several rows
                                        // for the same batch accumulate into one column; the
                                        // column must hold a value BrironexConvert can read as a
                                        // number before the first add.
                                        dr1["Qty" + (j + 1).ToString()] = BrironexConvert.ToDecimal(dr1["Qty" + (j + 1).ToString()]) + BrironexConvert.ToDecimal(drGetQty[i]["Qty"]);
                                        dr1["FreeQty" + (j + 1).ToString()] = BrironexConvert.ToDecimal(dr1["FreeQty" + (j + 1).ToString()]) + BrironexConvert.ToDecimal(drGetQty[i]["FreeQty"]);
                                        // Only source rows after the first match have their
                                        // ModeForm raised by 5, once for each batch column they
                                        // match.
                                        if (i > 0)
                                            drGetQty[i]["ModeForm"] = BrironexConvert.ToInt32(drGetQty[i]["ModeForm"]) + 5;
                                    }
                                }
                            }
                            // The row totals include every matched source row, even one whose
                            // Batch matched no batch column.
                            dr1["Qty"] = dQty;
                            dr1["FreeQty"] = dFreeQty;
                        }
                    }
                    // Accepts changes on the whole set, so the new batch values, the quantities
                    // and the raised ModeForm values all count as unchanged from here on.
                    dsInvoice.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Returns the data set from uspGetFormatByTranName for the transaction alias, format name
        /// and prefix, passed in that order.
        /// </summary>
        public DataSet blGetFormatFileByTranAlias(string TranAlias, string FormatName, string Prefix)
        {
            string[] strParam = new string[] { "TranAlias", "FormatName", "Prefix" };
            object[] objValue = new object[] { TranAlias, FormatName, Prefix };
            return GlobalConnection.GetDataSet("uspGetFormatByTranName", strParam, objValue, ConnectionString);
        }

        /// <summary>
        /// For each row of the first table that has a pending NewFormatName, renames matching
        /// entries inside its Format XML and saves it through uspFormatNameUpdate. It then moves
        /// NewFormatName into FormatName and clears NewFormatName, so a repeated call finds nothing
        /// pending.
        /// </summary>
        public void blFormatNameUpdate(DataSet dsGridRptFormat)
        {
            string[] strParam;
            object[] objValue;
            if (dsGridRptFormat.Tables[0].Rows.Count > 0)
            {
                // Isnull turns a null NewFormatName into '', so rows with null or empty names are
                // both skipped.
                foreach (DataRow drRptChange in dsGridRptFormat.Tables[0].Select("Isnull(NewFormatName,'')<>''"))
                {
                    DataSet dsGridRptTemp = new DataSet();
                    string Format = BrironexConvert.ToString(drRptChange["Format"]);
                    string OldName = BrironexConvert.ToString(drRptChange["FormatName"]);
                    string NewName = BrironexConvert.ToString(drRptChange["NewFormatName"]);
                    if (Format != "")
                    {
                        // The Format string is encoded as UTF-16 bytes so that ReadXml can parse
                        // it from a stream.
                        System.IO.MemoryStream mstrm = new System.IO.MemoryStream(Encoding.Unicode.GetBytes(Format));
                        mstrm.Position = 0;
                        dsGridRptTemp.ReadXml(mstrm);
                        if (dsGridRptTemp.Tables.Count > 0 && dsGridRptTemp.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow drTemp in dsGridRptTemp.Tables[0].Rows)
                            {
                                // Replace swaps every occurrence of the old name anywhere inside
                                // Name, including inside longer names: with old "Inv" and new
                                // "Bill", "Inv_Total" becomes "Bill_Total".
                                drTemp["Name"] = BrironexConvert.ToString(drTemp["Name"]).Replace(OldName, NewName);
                            }
                            // The edited XML is written back to the Format column so that the
                            // stored procedure call below receives the renamed content. When
                            // Format is empty, the row's Format is sent unchanged.
                            drRptChange["Format"] = dsGridRptTemp.GetXml();
                            dsGridRptTemp.Tables[0].AcceptChanges();
                        }
                    }
                    strParam = new string[] { "PKFormatID", "NewName", "Format", "UserID " };
                    objValue = new object[] { drRptChange["PKFormatID"], drRptChange["NewFormatName"], drRptChange["Format"], SystemClass.General.objSystemDef.UserID };
                    GlobalConnection.ExecuteSP("uspFormatNameUpdate", strParam, objValue, ConnectionString);
                    // The row is updated only after ExecuteSP returns, so if that call throws, the
                    // row keeps its pending rename.
                    drRptChange["FormatName"] = drRptChange["NewFormatName"];
                    drRptChange["NewFormatName"] = "";
                }
                dsGridRptFormat.Tables[0].AcceptChanges();
            }
        }

        public DataSet blGetAllMasterToExp()
        {
            return GlobalConnection.GetDataSet("uspGetAllMasterToExp", ConnectionString);
        }

        /// <summary>
        /// Reads up to three result tables for the current user. The first is stored as
        /// LastDiscType in gbldsRecentDocument when that table is absent. The second and third give
        /// DiscCount and PromoCount, which set ApplyDiscounts and ApplyPromotion.
        /// </summary>
        public void blTranLastDiscTypeGet()
        {
            DataSet dsTemp = GlobalConnection.GetDataSet("uspTranLastDiscTypeGet", "FKUserID", objSystemDef.UserID, ConnectionString);
            DataTable dt = dsTemp.Tables[0];
            dt.TableName = "LastDiscType";
            if (!SystemClass.General.gbldsRecentDocument.Tables.Contains("LastDiscType"))
                SystemClass.General.gbldsRecentDocument.Tables.Add(dt.Copy());
            // The && chain stops before any indexing, so a missing table, an empty table or a
            // count of 0 leaves the flag false.
            objSystemDef.ApplyDiscounts = dsTemp.Tables.Count > 1 && dsTemp.Tables[1].Rows.Count > 0 && BrironexConvert.ToInt64(dsTemp.Tables[1].Rows[0]["DiscCount"]) > 0;
            objSystemDef.ApplyPromotion = dsTemp.Tables.Count > 2 && dsTemp.Tables[2].Rows.Count > 0 && BrironexConvert.ToInt64(dsTemp.Tables[2].Rows[0]["PromoCount"]) > 0;
        }

        /// <summary>
        /// Loads the user's LastSeries table keyed on Tag so that callers can find a row by tag. It
        /// is added only when gbldsRecentDocument has no LastSeries table yet.
        /// </summary>
        public void blTranLastSeriesGet()
        {
            DataTable dt = GlobalConnection.GetDataTable("uspTranLastSeriesGet", "FKUserID", objSystemDef.UserID, ConnectionString);
            dt.TableName = "LastSeries";
            // Setting a primary key on a table that holds duplicate Tag values throws, so each Tag
            // must be unique in the result.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["Tag"] };
            if (!SystemClass.General.gbldsRecentDocument.Tables.Contains("LastSeries"))
                SystemClass.General.gbldsRecentDocument.Tables.Add(dt);
        }

        /// <summary>
        /// Replaces gbldsRecentDocument with a new set that holds only Recents, discarding any
        /// tables the other recent loaders added earlier. The key on FKFormID, FKSeriesID and
        /// EntryNo lets one document be found per form, series and entry number.
        /// </summary>
        public void blRecentDocumentGet()
        {
            DataTable dt = GlobalConnection.GetDataTable("uspRecentDocumentGet", "FKUserID", objSystemDef.UserID, ConnectionString);
            dt.TableName = "Recents";
            dt.PrimaryKey = new DataColumn[] { dt.Columns["FKFormID"], dt.Columns["FKSeriesID"], dt.Columns["EntryNo"] };
            SystemClass.General.gbldsRecentDocument = new DataSet();
            SystemClass.General.gbldsRecentDocument.Tables.Add(dt);
        }

        /// <summary>
        /// Rounds Amount to a multiple of RoundFactor. A factor of 0 returns Amount unchanged, a
        /// factor of 1 rounds to the nearest whole number with halves away from zero (2.5 becomes
        /// 3), a factor below 1 rounds in steps of whole cents, and a factor above 1 rounds in
        /// whole-number steps.
        /// </summary>
        public decimal RoundAmount(decimal Amount, decimal RoundFactor)
        {
            if (RoundFactor == 0)
            {
                return Amount;
            }
            else
            {
                int intTemp = 0;
                int intRemain = 0;
                if (RoundFactor == 1)
                {
                    Amount = Math.Round(Amount, 0, MidpointRounding.AwayFromZero);
                }
                else if (RoundFactor < 1)
                {
                    // The cast truncates, so the factor must be at least 0.01; a smaller factor
                    // makes intRemain 0, and the modulus below then throws DivideByZeroException.
                    intRemain = (int)(RoundFactor * 100);
                    // For a factor below 1, works in hundredths: factor 0.05 gives step 5; amount
                    // 12.37 has 37 cents, 37 % 5 = 2, below half of 5, so 2 cents come off and the
                    // result is 12.35. Digits below a cent are kept in the remainder.
                    decimal decTemp = ((Amount - (int)Amount) * 100) % intRemain;
                    // The half-way threshold is exact, so for step 5 it is 2.5: a remainder of 2
                    // rounds down (12.32 becomes 12.30).
                    if (decTemp >= ((decimal)intRemain / 2))
                        decTemp = intRemain - decTemp;
                    else
                        decTemp = (-1 * decTemp);
                    // For negatives the remainder keeps the amount's sign. For -12.33 with step 5,
                    // -33 % 5 = -3, which is below 2.5, so 0.03 is added and the result is -12.30.
                    Amount += decTemp / 100;
                }
                else
                {
                    // The step is the factor's integer part, while the halfway test below uses the
                    // full factor, so a factor of 10.5 gives step 10 and threshold 5.25. The
                    // explicit (int) casts need Amount to fit in an int, or they throw
                    // OverflowException.
                    intRemain = (int)RoundFactor;
                    int.TryParse(((int)Amount % intRemain).ToString(), out intTemp);
                    // The fraction is added to the whole-number remainder before the test. For
                    // 126.2 with factor 10, 126 % 10 = 6, and 6 + 0.2 >= 5, so 4 is added and the
                    // result is 130. For 123.6, 3.6 is below 5, so 3 is taken off and the result
                    // is 120.
                    if ((intTemp + (Amount - (int)Amount)) >= (RoundFactor / 2))
                        intTemp = intRemain - intTemp;
                    else
                        intTemp = (-1 * intTemp);
                    // Rebuilds the result from the integer part, so a factor above 1 always
                    // returns a whole number.
                    Amount = (int)Amount + intTemp;
                }
                return Amount;
            }
        }

        /// <summary>
        /// Returns the uspGetDeleteRight result table for the series and entry date.
        /// </summary>
        public DataTable blGetDeleteRight(Int64 FKSeriesID, DateTime EntryDate)
        {

            string[] strParam = new string[] { "FKSeriesID", "EntryDate" };
            object[] objValue = new object[] { FKSeriesID, EntryDate };
            return GlobalConnection.GetDataTable("uspGetDeleteRight", strParam, objValue, ConnectionString);
        }

        /// <summary>
        /// Takes the role first and the user second; a user ID of 0 is replaced by the logged-in
        /// user. It returns true when the scalar from uspCheckUserByID converts to a number above
        /// 0.
        /// </summary>
        public bool blCheckUserByID(string RoleName, Int64 FKUserID)
        {
            if (FKUserID == 0)
            {
                FKUserID = SystemClass.General.objSystemDef.UserID;
            }
            bool result = false;

            string[] strParam = new string[] { "UserID", "RoleName" };
            object[] objValue = new object[] { FKUserID, RoleName };
            result = BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspCheckUserByID", strParam, objValue, ConnectionString)) > 0;
            return result;
        }

        /// <summary>
        /// Same check with the arguments in the other order and no replacement for 0, so a user ID
        /// of 0 is passed through as it is.
        /// </summary>
        public bool blCheckUserByID(Int64 UserID, string RoleName)
        {
            bool result = false;
            string[] strParam = new string[] { "UserID", "RoleName" };
            object[] objValue = new object[] { UserID, RoleName };
            result = BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspCheckUserByID", strParam, objValue, ConnectionString)) > 0;
            return result;
        }

        /// <summary>
        /// The empty set created first is replaced by the set from uspGetFinYears.
        /// </summary>
        public DataSet blGetFinancialYears()
        {
            DataSet dsFinantialYears = new DataSet();
            dsFinantialYears = GlobalConnection.GetDataSet("uspGetFinYears", ConnectionString);
            return dsFinantialYears;
        }

        /// <summary>
        /// Sends dsCloseSeries together with the date range and the all-users flag to
        /// uspUpdateSeriesLocked and returns the bool from SetAddDataXML.
        /// </summary>
        public bool blUpdateSeriesLocked(DataSet dsCloseSeries, DateTime DateFrom, DateTime DateUpto, bool ChngFinYrForAllUsers)
        {
            string[] strParam = new string[] { "DateFrom", "DateUpto", "ChngFinYrForAllUsers" };
            object[] objValue = new object[] { DateFrom, DateUpto, ChngFinYrForAllUsers };
            return GlobalConnection.SetAddDataXML("uspUpdateSeriesLocked", dsCloseSeries, strParam, objValue, ConnectionString);
        }

        public DataSet blGetSeriesLocked()
        {
            DataSet dsFinantialYears = new DataSet();
            dsFinantialYears = GlobalConnection.GetDataSet("uspGetSeriesLocked", ConnectionString);
            return dsFinantialYears;
        }

        /// <summary>
        /// True whenever uspSeriesDateRangeIsExist returns at least one row, whatever the row
        /// holds.
        /// </summary>
        public bool blSeriesDateRangeIsExist(Int64 FKSeriesID, DateTime EntryDate)
        {
            string[] strParam = new string[] { "FKSeriesID", "EntryDate" };
            object[] objValue = new object[] { FKSeriesID, EntryDate };
            DataTable dt = GlobalConnection.GetDataTable("uspSeriesDateRangeIsExist", strParam, objValue, ConnectionString);
            if (dt.Rows.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// TranName is sent under the parameter name TrnType, alongside the series, date, key
        /// column and table name.
        /// </summary>
        public DataSet blGetmaxTransaction(string TranName, Int64 SeriesID, DateTime Date, string PKColumn, string TableName)
        {
            DataSet ds = new DataSet();
            string[] strParam = new string[] { "TrnType", "SeriesID", "Date", "PKColumn", "TableName" };
            object[] objValue = new object[] { TranName, SeriesID, Date, PKColumn, TableName };

            ds = GlobalConnection.GetDataSet("uspGetMaxTrnForChangeSeries", strParam, objValue, ConnectionString);
            return ds;
        }

        /// <summary>
        /// The barcode counts as valid when the ID returned by uspDuplicateBarcodeChk converts to 0
        /// or less; a new object is passed as the fourth argument of ExecuteSPReturnId.
        /// </summary>
        public bool blIsValidBarcode(Int64 ProdID, Int64 Barcode)
        {
            bool bolValid = false;
            string[] strParam = new string[] { "ProdID", "Barcode" };
            object[] objValue = new object[] { ProdID, Barcode };
            object oFKID = new object();
            bolValid = BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturnId("uspDuplicateBarcodeChk", strParam, objValue, oFKID, ConnectionString)) <= 0;
            return bolValid;
        }

        /// <summary>
        /// Same rule as the barcode check, applied to the lot alias through
        /// uspDuplicateLotAliasChk.
        /// </summary>
        public bool blIsValidLotAlias(Int64 ProdID, string LotAlias)
        {
            bool bolValid = false;
            string[] strParam = new string[] { "ProdID", "LotAlias" };
            object[] objValue = new object[] { ProdID, LotAlias };
            object oFKID = new object();
            bolValid = BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturnId("uspDuplicateLotAliasChk", strParam, objValue, oFKID, ConnectionString)) <= 0;
            return bolValid;
        }

        /// <summary>
        /// Sends the current user and machine IDs and returns the scalar result converted to Int32.
        /// </summary>
        public Int32 blGetConnectedUsersCount()
        {
            string[] strParam = new string[] { "FKUserID", "MachineID" };
            object[] objValue = new object[] { objSystemDef.UserID, objSystemDef.MachineID };
            Object result = GlobalConnection.GetScallerValue("uspGetConnectedUsersCount", strParam, objValue, ConnectionString);
            return BrironexConvert.ToInt32(result);
        }

        public DataSet blGetColumnDetail(String TableName, String ColumnName)
        {
            String[] strParam = new String[] { "TableName", "ColumnName" };
            Object[] objValue = new Object[] { TableName, ColumnName };
            return GlobalConnection.GetDataSet("uspGetColumnDtl", strParam, objValue, ConnectionString);
        }

        /// <summary>
        /// FKSeriesID and nUID are sent as strings produced by BrironexConvert.ToString, and the
        /// returned scalar is converted to Int64.
        /// </summary>
        public Int64 blGetEntryNo(string tblName, string IDColumn, Int64 FKSeriesID, long nUID)
        {
            string[] strParam = new string[] { "tblName", "IDColumn", "FKSeriesID", "nUID" };
            object[] objValue = new object[] { tblName, IDColumn, BrironexConvert.ToString(FKSeriesID), BrironexConvert.ToString(nUID) };
            return BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspGetEntryNo", strParam, objValue, ConnectionString));
        }

        /// <summary>
        /// Walkin Account data getting from database this function is being called by reference.
        /// </summary>
        /// <param name="FKCustomerID"></param>
        /// <param name="FKPostAccID"></param>
        /// <param name="WalkInAccount"></param>
        public void blGetWalkInDetail(ref Int64 FKCustomerID, ref Int64 FKPostAccID, ref string WalkInAccount)
        {
            // Fills the three ref arguments from the first row of the first table.
            DataSet DS = GlobalConnection.GetDataSet("uspGetWalkInDetail", ConnectionString);
            // The two IDs are reset to 0 so that an empty result leaves them 0. WalkInAccount is
            // not reset, so it keeps the caller's value when no row comes back.
            FKCustomerID = 0;
            FKPostAccID = 0;
            if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
            {
                FKCustomerID = BrironexConvert.ToInt64(((DataTable)DS.Tables[0]).Rows[0]["PKCustomerID"]);
                FKPostAccID = BrironexConvert.ToInt64(((DataTable)DS.Tables[0]).Rows[0]["FKPostingID"]);
                WalkInAccount = BrironexConvert.ToString(((DataTable)DS.Tables[0]).Rows[0]["Account"]);
            }
        }

        /// <summary>
        /// Stores the walk-in customer, posting account, account and display name in objSystemDef;
        /// an empty result leaves the earlier values in place.
        /// </summary>
        public void blGetWalkInDetail()
        {
            DataSet DS = GlobalConnection.GetDataSet("uspGetWalkInDetail", ConnectionString);
            if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
            {
                objSystemDef.WalkInCustomer = BrironexConvert.ToInt64(((DataTable)DS.Tables[0]).Rows[0]["PKCustomerID"]);
                objSystemDef.WalkInPostinAc = BrironexConvert.ToInt64(((DataTable)DS.Tables[0]).Rows[0]["FKPostingID"]);
                objSystemDef.WalkInAccount = BrironexConvert.ToString(((DataTable)DS.Tables[0]).Rows[0]["Account"]);
                // Appends the alias in brackets only when it is non-empty: customer "Cash" with
                // alias "CS" gives "Cash (CS)", and with no alias just "Cash".
                objSystemDef.WalkInCustomerName = BrironexConvert.ToString(((DataTable)DS.Tables[0]).Rows[0]["Customer"]) + (BrironexConvert.ToString(((DataTable)DS.Tables[0]).Rows[0]["Alias"]) != "" ? " (" + BrironexConvert.ToString(((DataTable)DS.Tables[0]).Rows[0]["Alias"]) + ")" : "");
            }
        }

        /// <summary>
        /// Returns the uspGetVirtualProdLot scalar for the product, converted to Int64.
        /// </summary>
        public Int64 blGetVirtualProdLot(Int64 ProdID)
        {
            String[] strParams = new String[] { "ProdID" };
            Object[] objValues = new Object[] { ProdID };
            return BrironexConvert.ToInt64(GlobalConnection.GetScallerValue("uspGetVirtualProdLot", strParams, objValues, ConnectionString));
        }

        /// <summary>
        /// Gives each virtual Detail and Return row that has no lot yet (FKLotID at most 0), and
        /// that either has FKLinkedProdID -1 or CauseOfVirtual 1, the lot from blGetVirtualProdLot.
        /// This costs one database call per row.
        /// </summary>
        public void blSetVirtualProdLot(dsPurchase dsInvoice)
        {
            if (dsInvoice.Tables["Detail"] != null)
            {
                drDetail[] drcVirtualCheck = dsInvoice.Detail.GetSelectedRows("IsVirtual=1 And FKLotID<=0 And (FKLinkedProdID=-1 Or CauseOfVirtual=1)");
                foreach (drDetail dr in drcVirtualCheck)
                {
                    ((DataRow)dr)["FKLotID"] = blGetVirtualProdLot(BrironexConvert.ToInt64(((DataRow)dr)["FKProdID"]));
                }
                // The same filter is applied to the Return table, so return lines get lots by the
                // same rule as detail lines.
                drcVirtualCheck = dsInvoice.Return.GetSelectedRows("IsVirtual=1 And FKLotID<=0 And (FKLinkedProdID=-1 Or CauseOfVirtual=1)");
                foreach (drDetail dr in drcVirtualCheck)
                {
                    ((DataRow)dr)["FKLotID"] = blGetVirtualProdLot(BrironexConvert.ToInt64(((DataRow)dr)["FKProdID"]));
                }
            }
        }

        public void blFormPositionSet(DataSet dsFormPosition)
        {
            // Sends the whole dsFormatPosition set to uspFormPositionAddUpd.
            GlobalConnection.SetAddDataXML("uspFormPositionAddUpd", dsFormPosition, ConnectionString);
        }

        /// <summary>
        /// Fetches saved positions for the form and the current user. The first table is renamed
        /// FormPosition_Mas so that callers can reach it by that name.
        /// </summary>
        public DataSet blFormPositionGet(Int64 FKFormID)
        {
            string[] strParam = new string[] { "FKFormID", "FKUserID" };
            object[] objValue = new object[] { FKFormID, objSystemDef.UserID };
            DataSet ds = GlobalConnection.GetDataSet("uspFormPositionGet", strParam, objValue, ConnectionString);
            if (ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "FormPosition_Mas";
            }
            return ds;
        }

        /// <summary>
        /// Fetches form layouts for the current user and names the first table FormPosition_Mas, as
        /// blFormPositionGet does; a null or empty result is returned as it is.
        /// </summary>
        public DataSet blGetFormLayouts(Int64 FKFormID, string FormName, string PartyFlag)
        {
            string[] strParam = new string[] { "FKFormID", "FormName", "FKUserID", "PartyFlag" };
            object[] objValue = new object[] { FKFormID, FormName, objSystemDef.UserID, PartyFlag };
            DataSet ds = GlobalConnection.GetDataSet("uspGetFormLayouts", strParam, objValue, ConnectionString);
            if (ds != null && ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = "FormPosition_Mas";
            }
            return ds;
        }

        /// <summary>
        /// When objSystemDef.AllowBackDateAdj is on, AsOnDate is sent as null instead of the given
        /// date. The single result table is wrapped in a new DataSet.
        /// </summary>
        public DataSet blSalesAdjGet(Int64 nUID, Int64 FKSeriesID, Int64 intCustomerID, bool PostInAc, string TranAlias, DateTime AsOnDate)
        {
            DataSet dsSalesAdj = new DataSet();
            string[] strParam = new string[] { "MainID", "FKSeriesID", "CustID", "PostInAc", "TranAlias", "AsOnDate" };
            object[] objValue;
            if (objSystemDef.AllowBackDateAdj)
            {
                objValue = new object[] { nUID, FKSeriesID, intCustomerID, PostInAc, TranAlias, null };
            }
            else
            {
                objValue = new object[] { nUID, FKSeriesID, intCustomerID, PostInAc, TranAlias, AsOnDate };
            }
            dsSalesAdj.Tables.Add(GlobalConnection.GetDataTable("uspSalesAdjGet", strParam, objValue, ConnectionString));
            return dsSalesAdj;
        }

        /// <summary>
        /// Mirrors blSalesAdjGet for vendors, including the null AsOnDate when back-dated
        /// adjustment is allowed.
        /// </summary>
        public DataSet blPurchaseAdjGet(Int64 nUID, Int64 FKSeriesID, Int64 intVendorID, bool PostInAc, string TranAlias, DateTime AsOnDate)
        {
            DataSet dsPurchaseAdj = new DataSet();
            string[] strParam = new string[] { "MainID", "FKSeriesID", "VendorID", "PostInAc", "TranAlias", "AsOnDate" };
            object[] objValue;
            if (objSystemDef.AllowBackDateAdj)
            {
                objValue = new object[] { nUID, FKSeriesID, intVendorID, PostInAc, TranAlias, null };
            }
            else
            {
                objValue = new object[] { nUID, FKSeriesID, intVendorID, PostInAc, TranAlias, AsOnDate };
            }
            dsPurchaseAdj.Tables.Add(GlobalConnection.GetDataTable("uspPurchaseAdjGet", strParam, objValue, ConnectionString));
            return dsPurchaseAdj;
        }

        /// <summary>
        /// Adds an activity-log entry, with nUID sent as FKID and the single-character ActType.
        /// </summary>
        public void blSetActLog(Int64 UserID, Int64 FKSeriesID, Int64 nUID, Char ActType, String Remark)
        {
            string[] strParam = new string[] { "FKUserID", "FKSeriesID", "FKID", "ActType", "Remark" };
            object[] objValue = new object[] { UserID, FKSeriesID, nUID, ActType, Remark };
            GlobalConnection.ExecuteSPReturn("uspSetActLogAdd", strParam, objValue, ConnectionString);
        }

        public DataSet blGetAccountsSeriesList()
        {
            return GlobalConnection.GetDataSet("uspGetAccountsSeriesList", ConnectionString);
        }

        /// <summary>
        /// Loads the DistinctRecent table for the current user into gbldsRecentDocument, only when
        /// no table of that name is present.
        /// </summary>
        public void blDistinctRecentGet()
        {
            DataTable dt = GlobalConnection.GetDataTable("uspDistinctRecentGet", "FKUserID", objSystemDef.UserID, ConnectionString);
            dt.TableName = "DistinctRecent";
            if (!SystemClass.General.gbldsRecentDocument.Tables.Contains("DistinctRecent"))
                SystemClass.General.gbldsRecentDocument.Tables.Add(dt);
        }

        /// <summary>
        /// Saves grid layout XML under the form name, grid name and current user; the overload
        /// below also sends the Userwise flag.
        /// </summary>
        public void blSetRibbonLayout(string GridXML, string FormName, string GridName)
        {
            string[] strArr = new string[] { "XMLFile", "FormName", "GridName", "FKUserID" };
            object[] objArr = new object[] { GridXML, FormName, GridName, objSystemDef.UserID };
            GlobalConnection.ExecuteSPReturn("uspGridLayoutsAddUpd", strArr, objArr, 0, ConnectionString);
        }

        public void blSetRibbonLayout(string GridXML, string FormName, string GridName, bool Userwise)
        {
            string[] strArr = new string[] { "XMLFile", "FormName", "GridName", "FKUserID", "Userwise" };
            object[] objArr = new object[] { GridXML, FormName, GridName, objSystemDef.UserID, Userwise };
            GlobalConnection.ExecuteSPReturn("uspGridLayoutsAddUpd", strArr, objArr, 0, ConnectionString);
        }

        /// <summary>
        /// Returns the GridXMLFile value of the first row, or "" when there is none; a DBNull value
        /// also gives "" through ToString. The result must contain at least one table.
        /// </summary>
        public string blGetRibbonLayout(string FormName, string GridName)
        {
            DataSet ds = new DataSet();
            string[] strArr = new string[] { "FormName", "GridName", "FKUserID" };
            object[] objArr = new object[] { FormName, GridName, objSystemDef.UserID };
            ds = GlobalConnection.GetDataSet("uspGetGridLayouts", strArr, objArr, ConnectionString);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0]["GridXMLFile"].ToString();
            }
            else
            {
                return "";
            }
        }//blGetRibbonLayout

        /// <summary>
        /// Same lookup with the Userwise flag sent as an extra parameter.
        /// </summary>
        public string blGetRibbonLayout(string FormName, string GridName, bool Userwise)
        {
            DataSet ds = new DataSet();
            string[] strArr = new string[] { "FormName", "GridName", "FKUserID", "Userwise" };
            object[] objArr = new object[] { FormName, GridName, objSystemDef.UserID, Userwise };
            ds = GlobalConnection.GetDataSet("uspGetGridLayouts", strArr, objArr, ConnectionString);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0]["GridXMLFile"].ToString();
            }
            else
            {
                return "";
            }
        }//blGetRibbonLayout

        /// <summary>
        /// Expects up to three result tables: table 0 gives the format name, table 1 the parameter
        /// rows and table 2 the Format text. Format is left unchanged when table 2 is empty, and
        /// the ref arguments are left unchanged when no table comes back.
        /// </summary>
        public string SetPrintFormatFileName(string TranAlias, Int64 SeriesID, ref bool IsDotMatrix, ref short NoOfCopies, ref short PageLength, ref bool IsThermal, ref string Format, ref string PrinterName, ref bool Collate)
        {
            string strFormatFileName = "";
            string[] strPrms = new string[] { "SeriesID", "TranAlias", "UserID" };
            object[] objPrms = new object[] { SeriesID, TranAlias, objSystemDef.UserID };

            DataSet dsFormat = GlobalConnection.GetDataSet("uspGetFormatFileName", strPrms, objPrms, ConnectionString);
            if (dsFormat.Tables.Count > 0)
            {
                if (dsFormat.Tables[0].Rows.Count > 0)
                {
                    strFormatFileName = BrironexConvert.ToString(dsFormat.Tables[0].Rows[0]["FormatName"]);
                }
                // The name from table 0 is passed in first, and SetParameters fills
                // PrintFormatFileName only while it is empty, so the name from table 0 wins over a
                // PrintFormatFileName parameter row.
                SetParameters(ref IsDotMatrix, ref NoOfCopies, ref PageLength, ref strFormatFileName, ref IsThermal, ref PrinterName, dsFormat.Tables[1], ref Collate);
                if (dsFormat.Tables[2].Rows.Count > 0)
                {
                    Format = BrironexConvert.ToString(dsFormat.Tables[2].Rows[0]["Format"]);
                }
            }
            return strFormatFileName;
        }

        /// <summary>
        /// Keeps an encrypted local cache of the format result in a file named from the series and
        /// alias, for example series 12 with alias "SI" gives "12SIFormatFile.xml", resolved
        /// against the current directory. The cached modification dates are sent with the request.
        /// When the server returns Format rows, the cache is rewritten; otherwise Format comes from
        /// the cache.
        /// </summary>
        public string blSetPrintFormatFileName(string TranAlias, Int64 SeriesID, ref bool IsDotMatrix, ref short NoOfCopies, ref short PageLength, ref bool IsThermal, ref string Format, ref string PrinterName, Boolean IsSchedule, ref bool Collate)
        {
            string strFormatFileName = "";
            string strFormatFlePth = SeriesID.ToString() + TranAlias + "FormatFile.xml";
            DataSet dsFormatMem = null;
            Object dtFormatModDateMem = null;
            Object dtRptModDateMem = null;

            // Without a cache file both dates stay null, and dsFormatMem stays null for the
            // fallbacks below.
            if (System.IO.File.Exists(strFormatFlePth))
            {
                System.IO.FileStream fsmFormatFile = System.IO.File.Open(strFormatFlePth, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.StreamReader srFormatRead = new System.IO.StreamReader(fsmFormatFile);
                StringBuilder strbuilder = new StringBuilder();
                StringBuilder strbuilderNew = new StringBuilder();
                strbuilder.Append(srFormatRead.ReadToEnd());
                srFormatRead.Close();
                srFormatRead.Dispose();
                // Decrypt reads the file text from the first builder and writes the plain XML into
                // the second.
                SystemClass.General.Decrypt(strbuilder, strbuilderNew);
                System.IO.MemoryStream mstrm = new System.IO.MemoryStream(Encoding.Unicode.GetBytes(strbuilderNew.ToString()));
                dsFormatMem = new DataSet();
                dsFormatMem.ReadXml(mstrm, XmlReadMode.Auto);
                srFormatRead.Close();
                mstrm.Close();
                fsmFormatFile.Close();
                srFormatRead.Dispose();
                mstrm.Dispose();
                fsmFormatFile.Dispose();
                // The report date comes from the first row of table 0 when that table has a
                // DATE_MODIFIED column; that table must then hold at least one row.
                if (dsFormatMem.Tables.Count > 0 && dsFormatMem.Tables[0].Columns.Contains("DATE_MODIFIED"))
                {
                    dtRptModDateMem = BrironexConvert.ToDateTime(dsFormatMem.Tables[0].Rows[0]["DATE_MODIFIED"]);
                }
                // The format date is taken from table 2 when the cache holds three or more tables,
                // otherwise from table 1 when it has a Format column.
                if (dsFormatMem.Tables.Count > 2)
                {
                    dtFormatModDateMem = BrironexConvert.ToDateTime(dsFormatMem.Tables[2].Rows[0]["DATE_MODIFIED"]);
                }
                else if (dsFormatMem.Tables.Count > 1 && dsFormatMem.Tables[1].Columns.Contains("Format"))
                {
                    dtFormatModDateMem = BrironexConvert.ToDateTime(dsFormatMem.Tables[1].Rows[0]["DATE_MODIFIED"]);
                }
            }


            string[] strPrms = new string[] { "SeriesID", "TranAlias", "UserID", "DateModified", "DateModifiedRpt", "IsSchedule" };
            object[] objPrms = new object[] { SeriesID, TranAlias, objSystemDef.UserID, dtFormatModDateMem, dtRptModDateMem, IsSchedule };


            DataSet dsFormat = GlobalConnection.GetDataSet("uspGetFormatFileName", strPrms, objPrms, ConnectionString);
            if (dsFormat.Tables.Count > 0)
            {
                if (dsFormat.Tables[0].Rows.Count > 0)
                {
                    strFormatFileName = BrironexConvert.ToString(dsFormat.Tables[0].Rows[0]["FormatName"]);
                }
                // As in SetPrintFormatFileName, a name from table 0 takes precedence over a
                // PrintFormatFileName parameter row.
                SetParameters(ref IsDotMatrix, ref NoOfCopies, ref PageLength, ref strFormatFileName, ref IsThermal, ref PrinterName, dsFormat.Tables[1], ref Collate);
                if (dsFormat.Tables[2].Rows.Count > 0)
                {
                    StringBuilder strbuilder = new StringBuilder();
                    StringBuilder strbuilderNew = new StringBuilder();
                    // New Format rows from the server replace the value, and the whole returned
                    // set is then encrypted and written over the cache file.
                    Format = BrironexConvert.ToString(dsFormat.Tables[2].Rows[0]["Format"]);
                    strbuilder.Append(dsFormat.GetXml());
                    SystemClass.General.Encrypt(strbuilder, strbuilderNew);
                    // A StreamWriter opened on a path creates the file or overwrites it, so the
                    // old cache content is replaced entirely.
                    System.IO.StreamWriter swtrFormatFileNew = new System.IO.StreamWriter(strFormatFlePth);
                    swtrFormatFileNew.Write(strbuilderNew);
                    swtrFormatFileNew.Close();
                    swtrFormatFileNew.Dispose();
                }
                else if (dsFormatMem != null && dsFormatMem.Tables.Count > 2 && dsFormatMem.Tables[2].Rows.Count > 0)
                {
                    // With no Format rows from the server, the cached table 2 supplies Format.
                    Format = BrironexConvert.ToString(dsFormatMem.Tables[2].Rows[0]["Format"]);
                }
                else if (dsFormatMem != null && dsFormatMem.Tables.Count > 1 && dsFormatMem.Tables[1].Columns.Contains("Format") && dsFormatMem.Tables[1].Rows.Count > 0)
                {
                    // A cache whose Format sits in table 1 is the last source; if none applies,
                    // Format keeps the caller's value.
                    Format = BrironexConvert.ToString(dsFormatMem.Tables[1].Rows[0]["Format"]);
                }
            }
            return strFormatFileName;
        }

        /// <summary>
        /// Sets NoOfCopies to 1 and PageLength to 0 before applying the parameter rows, so a
        /// missing row leaves these defaults. IsDotMatrix, IsThermal, PrinterName and Collate keep
        /// the caller's values unless a row sets them.
        /// </summary>
        public void blSetParametrs(String TransactionName, ref bool IsDotMatrix, ref short NoOfCopies, ref short PageLength, ref string PrintFormatFileName, ref bool IsThermal, ref string PrinterName, ref bool Collate)
        {
            DataSet dsParam = GetRptParameter(TransactionName);
            NoOfCopies = 1;
            PageLength = 0;
            SetParameters(ref IsDotMatrix, ref NoOfCopies, ref PageLength, ref PrintFormatFileName, ref IsThermal, ref PrinterName, dsParam.Tables[0], ref Collate);
        }

        /// <summary>
        /// Same defaults as the overload above, but there is no Collate argument to fill.
        /// </summary>
        public void blSetParametrs(String TransactionName, ref bool IsDotMatrix, ref short NoOfCopies, ref short PageLength, ref string PrintFormatFileName, ref bool IsThermal, ref string PrinterName)
        {
            DataSet dsParam = GetRptParameter(TransactionName);
            NoOfCopies = 1;
            PageLength = 0;
            SetParameters(ref IsDotMatrix, ref NoOfCopies, ref PageLength, ref PrintFormatFileName, ref IsThermal, ref PrinterName, dsParam.Tables[0]);
        }

        /// <summary>
        /// Matches each row by exact, case-sensitive ParameterName and ignores any unknown name.
        /// For a repeated name the last row wins, except PrintFormatFileName, which is filled only
        /// while it is still empty, so the first non-empty value wins.
        /// </summary>
        private void SetParameters(ref bool IsDotMatrix, ref short NoOfCopies, ref short PageLength, ref string PrintFormatFileName, ref bool IsThermal, ref string PrinterName, DataTable dtParameter, ref bool Collate)
        {
            if (dtParameter.Rows.Count > 0)
            {
                foreach (DataRow dr in dtParameter.Rows)
                {
                    // Rows named UseDotMatrix and rows named IsDotMatrix both set the same flag,
                    // so whichever comes later in the table decides it.
                    if (BrironexConvert.ToString(dr["ParameterName"]) == "UseDotMatrix" || BrironexConvert.ToString(dr["ParameterName"]) == "IsDotMatrix")
                    {
                        IsDotMatrix = BrironexConvert.ToBoolean(dr["ParameterValue"]);
                    }
                    else if (PrintFormatFileName == "" && BrironexConvert.ToString(dr["ParameterName"]) == "PrintFormatFileName")
                    {
                        PrintFormatFileName = BrironexConvert.ToString(dr["ParameterValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["ParameterName"]) == "NoOfCopies")
                    {
                        NoOfCopies = BrironexConvert.ToInt16(dr["ParameterValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["ParameterName"]) == "PageLength")
                    {
                        PageLength = BrironexConvert.ToInt16(dr["ParameterValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["ParameterName"]) == "IsThermal")
                    {
                        IsThermal = BrironexConvert.ToBoolean(dr["ParameterValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["ParameterName"]) == "PrinterName")
                    {
                        PrinterName = BrironexConvert.ToString(dr["ParameterValue"]);
                    }
                    else if (BrironexConvert.ToString(dr["ParameterName"]) == "Collate")
                    {
                        Collate = BrironexConvert.ToBoolean(dr["ParameterValue"]);
                    }
                }
            }
        }
    }
}
