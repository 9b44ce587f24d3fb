/*
 * Wraps stored-procedure calls for settings, stock and balance recalculation, report parameters,
 * repair checks, existence checks and series changes. Each call goes through
 * SystemClass.GlobalConnection with this object's ConnectionString. Most methods pack matching
 * paramName/paramValue arrays, often adding shared objSystemDef settings such as user ID, lock
 * date or current period dates, and pass back the DataSet, DataTable, bool or ID the call returns.
 * A few hold their own logic: SetSysDefValues inserts or updates one key in an in-memory settings
 * table, blSetRptParameter builds a table of report parameters sent in one call, and
 * GetBillingRate picks a rate column by a one-letter code. blChangeRoundOff and blChangePostInAc
 * change a series setting and, when that succeeds, run a repost procedure chosen by transaction
 * alias.
 */
using System;
using GeneralClass;
using System.Data;
using SystemClass;
using BrironexDataControls.DataSets;
using BrironexDataControls.WinControls;
using BL.Purchase;
using BL.Sale;
using BL.Inventory;
using BL.Main;

namespace BL.Main
{
    partial class blGeneral : blBase
    {

        #region "Functions"

        /// <summary>
        /// Inserts or updates one key in dtSysDef, entirely in memory; nothing is written to the
        /// database here, so the caller must save the table for the change to last.
        /// </summary>
        void SetSysDefValues(string SysDefKey, string SysDefValue, DataTable dtSysDef)
        {
            // Select returns every row whose SysDefKey equals the given key; an empty result means
            // the key is new.
            DataRow[] dr = dtSysDef.Select("SysDefKey = '" + SysDefKey + "'");

            if (dr.Length.Equals(0))
            {
                // A new row gets 0 as its ID and takes the user ID from General.objSystemDef, not
                // from this instance's objSystemDef.
                DataRow drNew = dtSysDef.NewRow();

                drNew["PKSysDefID"] = 0;
                drNew["SysDefKey"] = SysDefKey;
                drNew["SysDefValue"] = SysDefValue;
                drNew["FKUserID"] = General.objSystemDef.UserID;

                dtSysDef.Rows.Add(drNew);
            }
            else
            {
                // When more than one row matches, only the first returned row is updated and any
                // others keep their old value.
                dr[0]["SysDefValue"] = SysDefValue;
            }
        }

        #region "Recalculate value"

        /// <summary>
        /// Recalculates stock for one product through the single name/value overload and returns
        /// whatever the procedure selects.
        /// </summary>
        public DataSet blReCalculateProductValue(long FKProdID)
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspUpdateProductStock", "FKProdID", FKProdID, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Runs the final stock update with the NegStock setting from objSystemDef as its only
        /// parameter.
        /// </summary>
        public DataSet blFinallyReCalculateProductValue()
        {
            string[] paramName = new string[] { "NegStock" };
            object[] paramValue = new object[] { objSystemDef.NegStock };
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspFinallyUpdateProductStock", paramName, paramValue, ConnectionString);
            return ds;
        }


        /// <summary>
        /// Runs the account balance recalculation, then updates the LastUpdate extended property on
        /// the account, customer and vendor tables in that order.
        /// </summary>
        public bool blReCalculateAccountValue()
        {
            try
            {
                // The bool from ExecuteSPReturn is not checked, so true from this method means
                // only that no call threw.
                SystemClass.GlobalConnection.ExecuteSPReturn("uspRecalAccBalance", null, null, ConnectionString);
                SystemClass.GlobalConnection.ExecuteSQLQuery("Exec uspUpdateExtendedProperty 'tblAccount_Mas','LastUpdate'", ConnectionString);
                SystemClass.GlobalConnection.ExecuteSQLQuery("Exec uspUpdateExtendedProperty 'tblCustomer_Mas','LastUpdate'", ConnectionString);
                SystemClass.GlobalConnection.ExecuteSQLQuery("Exec uspUpdateExtendedProperty 'tblVendor_Mas','LastUpdate'", ConnectionString);

                return true;
            }
            catch
            {
                // Any exception from any of the four calls lands here; calls that already ran are
                // not reversed by this method.
                return false;
            }
        }

        /// <summary>
        /// Recalculates customer current balances up to objSystemDef.LockDate; returns false only
        /// when a call throws, since the procedure's own bool result is ignored.
        /// </summary>
        public bool blReCalCustomerCurrBal()
        {
            try
            {
                string[] paramName = new string[] { "LockDate" };
                object[] paramValue = new object[] { objSystemDef.LockDate };

                SystemClass.GlobalConnection.ExecuteSPReturn("uspRecalCustomerCurrBal", paramName, paramValue, ConnectionString);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Does the same as blReCalCustomerCurrBal for vendors, with the same LockDate parameter
        /// and the same true/false rule.
        /// </summary>
        public bool blReCalVendorCurrBal()
        {
            try
            {

                string[] paramName = new string[] { "LockDate" };
                object[] paramValue = new object[] { objSystemDef.LockDate };

                SystemClass.GlobalConnection.ExecuteSPReturn("uspRecalVendorCurrBal", paramName, paramValue, ConnectionString);

                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion


        /// <summary>
        /// Returns the DataSet from uspGetVoucherAmtDifff unchanged; the procedure takes no
        /// parameters.
        /// </summary>
        public DataSet blGetVoucherAmtDiff()
        {
            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetVoucherAmtDifff", ConnectionString);

            return ds;
        }

        #region "Report Parameter"
        /// <summary>
        /// Fills the caller's typed dsParameter in place with the saved parameters for RptName and
        /// the current user from objSystemDef.
        /// </summary>
        public void blGetRptDefaultParameter(BrironexDataControls.DataSets.dsParameter ds, string RptName)
        {
            string[] paramName = new string[] { "RptName", "UserID" };
            object[] paramValue = new object[] { RptName, objSystemDef.UserID };

            SystemClass.GlobalConnection.GetDataSet(ds, "uspRptParameterGet", paramName, paramValue, ConnectionString);
        }

        /// <summary>
        /// Same as the overload above, but reads the parameters saved for the given UserID instead
        /// of the current user.
        /// </summary>
        public void blGetRptDefaultParameter(BrironexDataControls.DataSets.dsParameter ds, string RptName, long UserID)
        {
            string[] paramName = new string[] { "RptName", "UserID" };
            object[] paramValue = new object[] { RptName, UserID };

            SystemClass.GlobalConnection.GetDataSet(ds, "uspRptParameterGet", paramName, paramValue, ConnectionString);
        }

        /// <summary>
        /// Calls uspSetVisibleColumnDelete with the report name and user, and returns that call's
        /// bool.
        /// </summary>
        public bool blDeleteRptDefaultParameter(string RptName, long UserID)
        {
            string[] paramName = new string[] { "RptName", "UserID" };
            object[] paramValue = new object[] { RptName, UserID };

            return SystemClass.GlobalConnection.ExecuteSPReturn("uspSetVisibleColumnDelete", paramName, paramValue, ConnectionString);
        }

        /// <summary>
        /// Removes one named parameter of a report for a user; this procedure takes the key
        /// ReptName rather than RptName.
        /// </summary>
        public bool blRptParameterDelete(string ReptName, string ParameterName, long UserID)
        {
            string[] paramName = new string[] { "ReptName", "ParameterName", "UserID" };
            object[] paramValue = new object[] { ReptName, ParameterName, UserID };

            return SystemClass.GlobalConnection.ExecuteSPReturn("uspRptParameterDelete", paramName, paramValue, ConnectionString);
        }

        /// <summary>
        /// Builds a one-table DataSet with a row for each entry of paramName and sends it in a
        /// single uspRptParameterAddUpd call. Every row shares RptName, the current user and
        /// SetAsDefault. For example, names {"FromDate","ToDate"} give two rows that differ only in
        /// ParameterName and ParameterValue. Returns the ID from the call, or 0 when anything
        /// throws.
        /// </summary>
        public long blSetRptParameter(string[] paramName, object[] paramValue, string RptName, bool SetAsDefault)
        {
            long PKVisibleColView = 0;

            try
            {
                DataSet ds = new DataSet();

                ds.Tables.Add();
                ds.Tables[0].Columns.Add("ReptName", typeof(string));
                ds.Tables[0].Columns.Add("ParameterName", typeof(string));
                // ParameterValue and FKUserID are string columns, so DataTable converts each
                // assigned value to a string when it is stored.
                ds.Tables[0].Columns.Add("ParameterValue", typeof(string));
                ds.Tables[0].Columns.Add("FKUserID", typeof(string));
                ds.Tables[0].Columns.Add("SetAsDefault", typeof(Boolean));

                // paramValue is read by the same index, so it must hold at least as many entries
                // as paramName. A shorter array throws, the catch below swallows it and 0 is
                // returned. Extra values beyond paramName's length are ignored.
                for (int i = 0; i < paramName.Length; i++)
                {
                    DataRow dr = ds.Tables[0].NewRow();

                    dr["ReptName"] = RptName;
                    dr["ParameterName"] = paramName[i];
                    dr["ParameterValue"] = paramValue[i];
                    dr["FKUserID"] = objSystemDef.UserID;
                    dr["SetAsDefault"] = SetAsDefault;

                    ds.Tables[0].Rows.Add(dr);
                }

                // PKVisibleColView goes in as 0 and is replaced by the value SetAddDataXML
                // returns.
                PKVisibleColView = SystemClass.GlobalConnection.SetAddDataXML("uspRptParameterAddUpd", ds, PKVisibleColView, ConnectionString);
            }
            catch
            {
            }
            return PKVisibleColView;
        }

        /// <summary>
        /// Same as the overload above, but stamps every row with the given FKUserID instead of the
        /// current user.
        /// </summary>
        public long blSetRptParameter(string[] paramName, object[] paramValue, string RptName, long FKUserID, bool SetAsDefault)
        {
            long PKVisibleColView = 0;

            try
            {
                DataSet ds = new DataSet();

                ds.Tables.Add();
                ds.Tables[0].Columns.Add("ReptName", typeof(string));
                ds.Tables[0].Columns.Add("ParameterName", typeof(string));
                ds.Tables[0].Columns.Add("ParameterValue", typeof(string));
                ds.Tables[0].Columns.Add("FKUserID", typeof(string));
                ds.Tables[0].Columns.Add("SetAsDefault", typeof(Boolean));

                for (int i = 0; i < paramName.Length; i++)
                {
                    DataRow dr = ds.Tables[0].NewRow();

                    dr["ReptName"] = RptName;
                    dr["ParameterName"] = paramName[i];
                    dr["ParameterValue"] = paramValue[i];
                    dr["FKUserID"] = FKUserID;
                    dr["SetAsDefault"] = SetAsDefault;

                    ds.Tables[0].Rows.Add(dr);
                }

                PKVisibleColView = SystemClass.GlobalConnection.SetAddDataXML("uspRptParameterAddUpd", ds, PKVisibleColView, ConnectionString);
            }
            catch
            {
            }
            return PKVisibleColView;
        }

        /// <summary>
        /// Sends a DataSet the caller has already built, as it is. There is no catch here, so
        /// exceptions reach the caller, and the returned ID is discarded.
        /// </summary>
        public void blSetRptParameter(DataSet dsParameter)
        {
            SystemClass.GlobalConnection.SetAddDataXML("uspRptParameterAddUpd", dsParameter, 0, ConnectionString);
        }
        #endregion

        /// <summary>
        /// Records a print count for one document, identified by table, filter column, main ID and
        /// series, together with the current user; the procedure's result is ignored.
        /// </summary>
        public void blPrintCountSet(string TableName, string FilterColName, long MainID, long FKSeriesID, int NoOfCopies)
        {
            string[] paramName = new string[] { "TableName", "FilterColName", "MainID", "FKSeriesID", "NoOfCopies", "FKUserID" };
            object[] paramValue = new object[] { TableName, FilterColName, MainID, FKSeriesID, NoOfCopies, objSystemDef.UserID };
            SystemClass.GlobalConnection.ExecuteSPReturn("uspPrintCountSet", paramName, paramValue, ConnectionString);
        }

        /// <summary>
        /// Looks up purchase credit notes by the vendor's credit note number.
        /// </summary>
        public DataSet blGetPurCrNoteByVendCrNo(string VndCrNo)
        {
            string[] paramName = new string[] { "VendorCrNo" };
            object[] paramValue = new object[] { VndCrNo };
           return SystemClass.GlobalConnection.GetDataSet("uspPurCrNoteGetByVendCrNo", paramName, paramValue, ConnectionString);

        }

        /// <summary>
        /// Looks up voucher IDs for a transaction within a series.
        /// </summary>
        public DataSet blGetVoucherID(long FKSeriesID,long TranID)
        {
            string[] paramName = new string[] { "FKSeriesID", "TranID" };
            object[] paramValue = new object[] { FKSeriesID, TranID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetVoucherIDByTran", paramName, paramValue, ConnectionString);

        }

        /// <summary>
        /// Resolves the table and ID column for TranAlias through blGetTableNColByTranAlias, which
        /// fills tbl and Col by ref from their empty start. It then asks uspGetnUIDIfExist for a
        /// row matching the series, entry number and date, and returns the result converted to
        /// long.
        /// </summary>
        public long blGetIDIfExist(string TranAlias, object SeriesID, string EntryNo, DateTime EntryDate)
        {
            object retID = 0;
            string tbl = "", Col = "";
            blGetTableNColByTranAlias(TranAlias,ref tbl,ref Col);
            string[] paramName = new string[] { "tblName", "IDColumn", "SeriesID", "EntryNo", "EntryDate" };
            object[] paramValue = new object[] { tbl, Col, SeriesID,EntryNo,EntryDate };
            // retID starts at 0 and is passed into this ExecuteSPReturn overload; its result
            // replaces retID before the conversion.
            retID = SystemClass.GlobalConnection.ExecuteSPReturn("uspGetnUIDIfExist", paramName, paramValue,retID, ConnectionString);
            return BrironexConvert.ToInt64(retID);
        }

        /// <summary>
        /// Uses the same alias-to-table lookup as blGetIDIfExist, but sends SeriesID and ID as
        /// strings. It returns true only when the procedure's result converts to a number above 0.
        /// </summary>
        public bool blIsIDExist(string TranAlias,long SeriesID,long ID)
        {
            object retID = 0;
            string tbl = "", Col = "";
            blGetTableNColByTranAlias(TranAlias,ref tbl, ref Col);
            string[] paramName = new string[] { "tblName", "IDColumn", "SeriesID", "ID" };
            object[] paramValue = new object[] { tbl, Col, SeriesID.ToString(),ID.ToString() };
            retID = SystemClass.GlobalConnection.ExecuteSPReturn("uspIsIDExist", paramName, paramValue, retID, ConnectionString);
            return  (BrironexConvert.ToInt64(retID) > 0 ? true : false);
        }
        #region "Repair"
        /// <summary>
        /// Repair queries: the overloads without arguments pass no product filter, while the
        /// FKProdID overloads below run the same procedures for one product.
        /// </summary>
        public DataSet blGetDtlNotInTrn()
        {

            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetDtlNotInTrn",ConnectionString );

            return ds;
        }

        public DataSet blGetTrnNotInDtl()
        {
            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetTrnNotInDtl", ConnectionString);

            return ds;
        }

        /// <summary>
        /// Returns the rows that uspGetLotIDZeroRecord reports, with no product filter.
        /// </summary>
        public DataSet blGetLotIDZeroRecord()
        {
            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetLotIDZeroRecord", ConnectionString);


            return ds;
        }


        public DataSet blGetDtlNotInTrn(long FKProdID)
        {

            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetDtlNotInTrn", "FKProdID", FKProdID, ConnectionString);

            return ds;
        }

       public DataSet blGetTrnNotInDtl(long FKProdID)
        {
            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetTrnNotInDtl", "FKProdID", FKProdID, ConnectionString);


            return ds;
        }

        public DataSet blGetLotIDZeroRecord(long FKProdID)
        {
            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetLotIDZeroRecord", "FKProdID", FKProdID, ConnectionString);

            return ds;
        }

        /// <summary>
        /// Only a per-product form exists for the lot-not-in-stock check.
        /// </summary>
        public DataSet blGetLotNotInStock(long FKProdID)
        {
            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetLotNotInStock", "FKProdID", FKProdID, ConnectionString);

            return ds;
        }

        #endregion

        #region UniqueID

        /// <summary>
        /// Fills the caller's dtProdUnique in place with the unique-ID rows matching the name,
        /// product and location.
        /// </summary>
        public void blGetUniqueIDByName(BrironexDataControls.DataSets.dtProdUnique dtUnique, string UniqueIDName, long FKProdID, long FKLocationID)
        {
            string[] paramName = new string[] { "UniqueIDName", "FKProdID", "FKLocationID" };
            object[] paramValue = new object[] { UniqueIDName, FKProdID, FKLocationID };

            SystemClass.GlobalConnection.GetDataTable(dtUnique, "uspProdUniqueGetByName", paramName, paramValue, ConnectionString);
        }

        #endregion
        #region Transactions

        /// <summary>
        /// Sends AddExtraTran and OnlySp. The overload below sends AddExtraTran with
        /// objSystemDef.BranchHandling instead, so the two overloads pass different parameter sets
        /// to the same procedure.
        /// </summary>
        public DataSet blGetTransactions(bool AddExtraTran,bool OnlySp)
        {
            string[] paramName = new string[] { "AddExtraTran", "OnlySp" };
            object[] paramValue = new object[] { AddExtraTran,OnlySp };
            return SystemClass.GlobalConnection.GetDataSet("uspGetTransactions", paramName, paramValue, ConnectionString);

        }

        public DataSet blGetTransactions(bool AddExtraTran)
        {
            string[] paramName = new string[] { "AddExtraTran", "BranchHandling" };
            object[] paramValue = new object[] { AddExtraTran, objSystemDef.BranchHandling };
            return SystemClass.GlobalConnection.GetDataSet("uspGetTransactions", paramName, paramValue, ConnectionString);

        }
        #endregion

        #region Customer

        /// <summary>
        /// Returns the points recorded for one customer on a document, identified by series, ID and
        /// entry date.
        /// </summary>
        public DataSet blGetPoints(long FKID, long FKSeriesID, long FKCustomerID, DateTime EntryDate)
        {
            string[] paramName = new string[] { "FKSeriesID", "FKID", "FKCustomerID", "EntryDate" };
            object[] paramValue = new object[] { FKSeriesID, FKID, FKCustomerID, EntryDate };
            return SystemClass.GlobalConnection.GetDataSet("uspGetPointsOfID", paramName, paramValue, ConnectionString);
        }
        #endregion

        #region Conversion

        /// <summary>
        /// Calls a procedure with no parameters through ExecuteSPReturnId, starting from 0, and
        /// converts whatever comes back to long.
        /// </summary>
        public long blIsTranExist()
        {
            long retID = 0;
            retID = BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturnId("uspISTranExist",null, null, (object)retID, ConnectionString));
            return retID;
        }
        
        /// <summary>
        /// Works the same way as blIsTranExist, for products.
        /// </summary>
        public long blIsProdExist()
        {
            long retID = 0;
            retID = BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturnId("uspIsProdExist", null, null, (object)retID, ConnectionString));
            return retID;
        }
        #endregion

        #region Return

        /// <summary>
        /// Returns the return-type rows filtered by the expiry flag, the MRP-to-MRP flag and the
        /// return type code.
        /// </summary>
        public DataTable blFillReturnType(bool IsExpiry, bool IncludeMRPToMRP, string ReturnType)
        {
            string[] paramName = new string[] { "IsExpiry", "IncludeMRPToMRP", "ReturnType" };
            object[] paramValue = new object[] { IsExpiry, IncludeMRPToMRP, ReturnType };
            return SystemClass.GlobalConnection.GetDataTable("uspFillReturnType", paramName, paramValue, ConnectionString);

        }
        #endregion Return
        #region BillingRate
        /// <summary>
        /// Picks one rate from a row by a single-letter code: M, S, P, D, T or C. Any other code,
        /// including lower case, returns 0.
        /// </summary>
        public decimal GetBillingRate(DataRow dr, string BillingRate)
        {
            decimal Rt=0.0m;
            // With lot-wise rates on and FKLinkedProdID not -1, the lot columns are used;
            // otherwise the product columns are. When UseLotWiseRate is false, the &&
            // short-circuits, so FKLinkedProdID is not read and need not exist. Example: lot-wise
            // on, FKLinkedProdID 5, code "S" reads SaleRate; the same row with FKLinkedProdID -1
            // reads ProdSaleRate.
            if ( objSystemDef.UseLotWiseRate && BrironexConvert.ToInt64(dr["FKLinkedProdID"]) != -1)
            {
                // In the lot branch, "P" reads PurchaseRate only when the row's table has that
                // column; without it the rate stays 0.
                if (BillingRate == "M")
                    Rt = BrironexConvert.ToDecimal(dr["MRP"]);
                else if (BillingRate == "S")
                    Rt = BrironexConvert.ToDecimal(dr["SaleRate"]);
                else if (BillingRate == "P" && dr.Table.Columns.Contains("PurchaseRate"))
                    Rt = BrironexConvert.ToDecimal(dr["PurchaseRate"]);
                else if (BillingRate == "D")
                    Rt = BrironexConvert.ToDecimal(dr["DistributionRate"]);
                else if (BillingRate == "T")
                    Rt = BrironexConvert.ToDecimal(dr["TradeRate"]);
                else if (BillingRate == "C")
                    Rt = BrironexConvert.ToDecimal(dr["CostRate"]);
            }
            else
            {
                // In the product branch, both "P" and "C" read ProdPurchaseRate.
                if (BillingRate == "M")
                    Rt = BrironexConvert.ToDecimal(dr["ProdMRP"]);
                else if (BillingRate == "S")
                    Rt = BrironexConvert.ToDecimal(dr["ProdSaleRate"]);
                else if (BillingRate == "P")
                    Rt = BrironexConvert.ToDecimal(dr["ProdPurchaseRate"]);
                else if (BillingRate == "D")
                    Rt = BrironexConvert.ToDecimal(dr["ProdDistributionRate"]);
                else if (BillingRate == "T")
                    Rt = BrironexConvert.ToDecimal(dr["ProdTradeRate"]);
                else if (BillingRate == "C")
                    Rt = BrironexConvert.ToDecimal(dr["ProdPurchaseRate"]);
            }

            return Rt;
        }
        #endregion
        #region GetLastLotOfMRP
        /// <summary>
        /// StockDate is passed with its time part removed, so any time of day on the same date
        /// gives the same lookup.
        /// </summary>
        public DataSet blGetLastLotOfMRP(long ProdID, decimal MRP, char MRPUnit, DateTime StockDate)
        {
            string[] paramName = new string[] { "@ProdID", "MRP", "MRPUnit", "StockDate" };
            object[] paramValue = new object[] { ProdID, MRP, MRPUnit, StockDate.Date };
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetLastLotOfMRP", paramName, paramValue, ConnectionString);
            return ds;
        }
        #endregion
        #region Update Net Rates

        /// <summary>
        /// Updates net cost rates for the date range in purchase invoices, product conversions and
        /// sales returns, in that order. Each module gets a new business object that shares this
        /// one's connection, settings and return types. There is no catch, so a failure in one
        /// module stops the ones after it.
        /// </summary>
        public void blUpdateNetPurchaseRate(DateTime FromDate, DateTime ToDate)
        {

            blPurchaseInvoice BL = new blPurchaseInvoice(ConnectionString, objSystemDef, objReturnTypes);
            BL.blUpdateNetCostRate( FromDate, ToDate);

            blProductConversion blConv = new blProductConversion(ConnectionString, objSystemDef, objReturnTypes);
            blConv.blUpdateNetCostRate(FromDate, ToDate);

            blSalesReturn blSalRet = new blSalesReturn(ConnectionString, objSystemDef, objReturnTypes);
            blSalRet.blUpdateNetCostRate( FromDate, ToDate);
            
        }

        #endregion Update Net Rates

        #region Year Exchange

            /// <summary>
            /// Changes the round-off setting of a series, using the current user and LockDate as
            /// FYDate. When that succeeds, it reposts the matching transactions for the current
            /// period.
            /// </summary>
            public bool blChangeRoundOff(long FKSeriesID, string TranAlias, bool RoundOff)
            {
                bool retResult = false;
                string[] paramName = new string[] { "FKSeriesID", "TranAlias", "RoundOff", "FKUserID", "FYDate" };
                object[] paramValue = new object[] { FKSeriesID, TranAlias, RoundOff, General.objSystemDef.UserID, General.objSystemDef.LockDate };
                retResult = SystemClass.GlobalConnection.ExecuteSPReturn("uspChangeRoundOff", paramName, paramValue, ConnectionString);

                // Reposting runs only when the change succeeded. Its own result, IsRepost, is not
                // returned, so the return value reflects the change alone.
                if (retResult)
                {
                    bool IsRepost = false;
                    string[] paramNameRepost = new string[] { "FromDate", "ToDate", "TranAlias", "FKSeriesID" };
                    // These repost parameters include FKSeriesID and pass the period dates with
                    // their time parts kept, unlike blChangePostInAc.
                    object[] paramValueRepost = new object[] { objSystemDef.CurrFRDate, objSystemDef.CurrTODate, TranAlias, FKSeriesID };

                    // Each alias maps to one repost procedure, and the credit and debit note
                    // aliases share a procedure per side. Any alias not listed gets no repost, but
                    // the method still returns true.
                    if (TranAlias == "PINV")
                    {
                        IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostPurchaseInvoice", paramNameRepost, paramValueRepost, ConnectionString);
                    }
                    else if (TranAlias == "SINV")
                    {
                        IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostSalesInvoice", paramNameRepost, paramValueRepost, ConnectionString);
                    }
                    else if (TranAlias == "SCRN" || TranAlias == "SDRN")
                    {
                        IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostSalesCrDrNote", paramNameRepost, paramValueRepost, ConnectionString);
                    }
                    else if (TranAlias == "PCRN" || TranAlias == "PDRN")
                    {
                        IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostPurchaseCrDrNote", paramNameRepost, paramValueRepost, ConnectionString);
                    }
                    else if (TranAlias == "RCPT")
                    {
                        IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostReceipt", paramNameRepost, paramValueRepost, ConnectionString);
                    }
                    else if (TranAlias == "PYMT")
                    {
                        IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostPayment", paramNameRepost, paramValueRepost, ConnectionString);
                    }
                    else if (TranAlias == "CHDH")
                    {
                        IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostChqDishonoured", paramNameRepost, paramValueRepost, ConnectionString);
                    }
                    else if (TranAlias == "CHRT")
                    {
                        IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostChequeReturn", paramNameRepost, paramValueRepost, ConnectionString);
                    }
                    else if (TranAlias == "RCPH")
                    {
                        IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostReceiptHdr", paramNameRepost, paramValueRepost, ConnectionString);
                    }
                    else if (TranAlias == "PYMH")
                    {
                        IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostPayHdr", paramNameRepost, paramValueRepost, ConnectionString);
                    }
                }

                return retResult;
            }

            /// <summary>
            /// Changes whether a series posts to accounts, again with the current user and
            /// LockDate. Reposting happens only when the change succeeds and PostInAc is true, so
            /// turning posting off reposts nothing.
            /// </summary>
            public bool blChangePostInAc(long FKSeriesID, string TranAlias, bool PostInAc)
            {
                bool retResult = false;
                string[] paramName = new string[] { "FKSeriesID", "TranAlias", "PostInAc", "FKUserID", "FYDate" };
                object[] paramValue = new object[] { FKSeriesID, TranAlias, PostInAc, General.objSystemDef.UserID, General.objSystemDef.LockDate };
                retResult = SystemClass.GlobalConnection.ExecuteSPReturn("uspChangePostInAc", paramName, paramValue, ConnectionString);
                if (retResult)
                {
                    bool IsRepost = false;
                    string[] paramNameRepost = new string[] { "FromDate", "ToDate", "TranAlias" };
                    // Unlike blChangeRoundOff, the repost call gets no series ID, and the period
                    // dates are passed with their time parts removed.
                    object[] paramValueRepost = new object[] { objSystemDef.CurrFRDate.Date, objSystemDef.CurrTODate.Date, TranAlias };

                    if (PostInAc)
                    {
                        // Uses the same alias-to-procedure mapping as blChangeRoundOff, plus LTRN.
                        // An unlisted alias gets no repost, and IsRepost is never returned.
                        if (TranAlias == "PINV")
                        {
                            IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostPurchaseInvoice", paramNameRepost, paramValueRepost, ConnectionString);
                        }
                        else if (TranAlias == "SINV")
                        {
                            IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostSalesInvoice", paramNameRepost, paramValueRepost, ConnectionString);
                        }
                        else if (TranAlias == "SCRN" || TranAlias == "SDRN")
                        {
                            IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostSalesCrDrNote", paramNameRepost, paramValueRepost, ConnectionString);
                        }
                        else if (TranAlias == "PCRN" || TranAlias == "PDRN")
                        {
                            IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostPurchaseCrDrNote", paramNameRepost, paramValueRepost, ConnectionString);
                        }
                        else if (TranAlias == "RCPT")
                        {
                            IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostReceipt", paramNameRepost, paramValueRepost, ConnectionString);
                        }
                        else if (TranAlias == "PYMT")
                        {
                            IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostPayment", paramNameRepost, paramValueRepost, ConnectionString);
                        }
                        else if (TranAlias == "CHDH")
                        {
                            IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostChqDishonoured", paramNameRepost, paramValueRepost, ConnectionString);
                        }
                        else if (TranAlias == "CHRT")
                        {
                            IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostChequeReturn", paramNameRepost, paramValueRepost, ConnectionString);
                        }
                        else if (TranAlias == "RCPH")
                        {
                            IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostReceiptHdr", paramNameRepost, paramValueRepost, ConnectionString);
                        }
                        else if (TranAlias == "PYMH")
                        {
                            IsRepost = SystemClass.GlobalConnection.ExecuteSPReturn("uspRepostPayHdr", paramNameRepost, paramValueRepost, ConnectionString);
                        }
                        else if (TranAlias == "LTRN")
                        {
                            // LTRN goes through blStkTransfer instead of a direct procedure call.
                            // That object is built with its parameterless constructor, not with
                            // this object's connection and settings.
                            BL.Inventory.blStkTransfer stkTrn = new BL.Inventory.blStkTransfer();
                            IsRepost = stkTrn.blRepostStockTransfer(objSystemDef.CurrFRDate.Date, objSystemDef.CurrTODate.Date,true);
                        }
                    }
                }
                return retResult;
            }

        #endregion
    }
}
#endregion
