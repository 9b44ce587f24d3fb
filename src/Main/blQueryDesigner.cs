/*
 * Loads, saves and runs queries built from numbered steps, using stored procedures on the main
 * connection. Each step keeps its own SQL text and an encrypted connection string: blGetUniqueData
 * and GetQueryConnection decrypt it, and the save overloads encrypt it into EncConnection. To run
 * a step, GetQueryConnection returns the connection and the SQL. When there is a connection,
 * SetQueryStatement turns the parameters into Declare/Set lines placed before the SQL, and the
 * parameter arrays are then dropped; with no connection, the values are passed as arguments and
 * nulls become DBNull. The loaders and savers set the shared nUID, and blDelete and blQueryDelete
 * read it, so a query must be loaded or saved before it is deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using GeneralClass;
using SystemClass;
using ErrorClass;
namespace BL.Main
{
    /// <summary>
    /// Step records go through blMaster using the procedure and column names set in SetDefaults;
    /// the query master/detail set and the step runs use the methods below.
    /// </summary>
    class blQueryDesigner : blMaster
    {
        /// <summary>
        /// Holds the Query_Mas and Query_Dtl tables. blGetQuery(long) and blGetQueryMas fill it,
        /// and blSetAddUpd and blSetAddUpdMas send it to the database.
        /// </summary>
        public BrironexDataControls.DataSets.dsQueryMas dsQueryDesigner;
        /// <summary>
        /// The same object as the base dsMasterList (see SetDefaults), so base list loads fill it.
        /// </summary>
        public BrironexDataControls.DataSets.dsQueryStepMas dsQueryList;
        /// <summary>
        /// The same object as the base dsMaster, so the base load and save, and the encryption
        /// steps around them, work on the same QueryStep_Mas rows.
        /// </summary>
        public BrironexDataControls.DataSets.dsQueryStepMas dsQuery;
        
        /// <summary>
        /// Current query id. It is set by blGetQuery(long), blGetQueryMas and the add/update
        /// methods, and read by blDelete and blQueryDelete. The parameter of blGetUniqueData has
        /// the same name and hides this field there.
        /// </summary>
        public long nUID = 0;
        /// <summary>
        /// Both constructors call SetDefaults, so the datasets and procedure names are ready
        /// whichever one is used.
        /// </summary>
        public blQueryDesigner()
        {
            SetDefaults();
        }
        public blQueryDesigner(string ConnectionString, SystemDef objSystemDef,ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef,objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // The chained assignment makes the base field and the typed field refer to one dataset
            // instead of two separate ones.
            this.dsMasterList = dsQueryList = new BrironexDataControls.DataSets.dsQueryStepMas();
            this.dsMaster = dsQuery = new BrironexDataControls.DataSets.dsQueryStepMas();
            this.dsQueryDesigner = new BrironexDataControls.DataSets.dsQueryMas();

            // The list load and the single-record load use the same procedure; single records come
            // from GetUniqueDataSP.
            GetDataSP = "uspGetAllQuery";
            GetDataForListSP = "uspGetAllQuery";
            SaveDataSP = "uspQueryAddUpd";
            DeleteDataSP = "uspQueryDelete";
            TranTableName = "tblQueryStep_Mas";
            UniqueColumn = "QueryStepName";
            PKIDColumn = "QueryStepID";
            CheckRefrencesSP = "uspQueryDeleteChk";
            GetUniqueDataSP = "uspQueryGet";
        }

        /// <summary>
        /// After the base load, decrypts the first step row's Connection in place, so the editor
        /// sees plain text. A save encrypts it again into EncConnection. If nothing was loaded,
        /// nothing is decrypted.
        /// </summary>
        public override void blGetUniqueData(long nUID, SystemClass.General.FormMode ModeForm)
        {
            base.blGetUniqueData(nUID, ModeForm);
            if (dsQuery.QueryStep_Mas.Count > 0)
            {
                dsQuery.QueryStep_Mas[0].Connection = AESEncryption.Decrypt(dsQuery.QueryStep_Mas[0].Connection);
            }
        }

        /// <summary>
        /// The export load skips the decrypt step, so Connection keeps the value as it was loaded.
        /// </summary>
        public void blGetUniqueDataToExport(long nUID)
        {
            base.blGetUniqueData(nUID, SystemClass.General.FormMode.Export);
        }

        /// <summary>
        /// Encrypts only the first step row's Connection into EncConnection, then lets the base
        /// save the set. Connection itself is left as plain text in the dataset.
        /// </summary>
        public override  long blSaveData(ref string ErrorMessage)
        {
            if (dsQuery.QueryStep_Mas.Count > 0)
            {
                dsQuery.QueryStep_Mas[0].EncConnection = AESEncryption.Encrypt(dsQuery.QueryStep_Mas[0].Connection);
            }
            return base.blSaveData(ref ErrorMessage);
        }       

        /// <summary>
        /// The import save takes the same encryption step as the plain save before calling the base
        /// overload.
        /// </summary>
        public override long blSaveData(bool IsImport,ref string ErrorMessage)
        {
            if (dsQuery.QueryStep_Mas.Count > 0)
            {
                dsQuery.QueryStep_Mas[0].EncConnection = AESEncryption.Encrypt(dsQuery.QueryStep_Mas[0].Connection);
            }
            return base.blSaveData(IsImport, ref ErrorMessage);
        }
        /// <summary>
        /// Fills dsQueryDesigner for one query and sets nUID. The procedure must return at least
        /// two result sets, master then detail, because they are renamed by position.
        /// </summary>
        public DataSet blGetQuery(long MainID)
        {
            nUID = MainID;
            string[] strParameters = { "MainID" };
            object[] Values = { nUID };
            
            SystemClass.GlobalConnection.GetDataSet(dsQueryDesigner, "uspQueryDesignerUniqueGet", strParameters, Values, ConnectionString);

            dsQueryDesigner.Tables[0].TableName = "Query_Mas";
            dsQueryDesigner.Tables[1].TableName = "Query_Dtl";
            // With PKID defaulting to 0, a new master row is saved as an add, because the save
            // methods choose 'A' when PKID is not greater than 0.
            dsQueryDesigner.Tables["Query_Mas"].Columns["PKID"].DefaultValue = 0;
            dsQueryDesigner.Tables["Query_Dtl"].Columns["ModeForm"].DefaultValue = 0;

            // Makes SrNo auto-number one past the highest loaded value. For example, loaded SrNo
            // values 1, 2 and 5 give a seed of 6, and an empty detail table gives 1. The Select
            // uses an aggregate filter to find the row with the maximum.
            dsQueryDesigner.Tables["Query_Dtl"].Columns["SrNo"].AutoIncrement = true;
            DataRow []dr=dsQueryDesigner.Tables["Query_Dtl"].Select("SrNo=Max(SrNo)");
            if (dr.Length > 0)  dsQueryDesigner.Tables["Query_Dtl"].Columns["SrNo"].AutoIncrementSeed = BrironexConvert.ToInt64(dr[0]["SrNo"]) + 1;
            else dsQueryDesigner.Tables["Query_Dtl"].Columns["SrNo"].AutoIncrementSeed = 1;

            return dsQueryDesigner;
        }

        public DataSet blGetQueryDesignerAll()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspQueryDesignerGetAll", ConnectionString);
        }
        /// <summary>
        /// Saves dsQueryDesigner through uspQueryDesignerAddUpd. A first-row PKID of 7 saves in
        /// mode 'E' with id 7, and 0 saves in mode 'A'. The returned id becomes nUID. With no
        /// master row, nothing is saved and the current nUID is returned.
        /// </summary>
        public long blSetAddUpd()
        {
            if (dsQueryDesigner.Tables[0].Rows.Count > 0)
            {
                nUID = BrironexConvert.ToInt64(dsQueryDesigner.Tables[0].Rows[0]["PKID"]);
                char tMode = nUID > 0 ? 'E' : 'A';
                nUID = SystemClass.GlobalConnection.SetAddDataXML("uspQueryDesignerAddUpd", dsQueryDesigner, tMode, nUID, "tblQuery_Mas", ConnectionString);
            }
            return nUID;
        }

        /// <summary>
        /// Same add/edit choice as blSetAddUpd, but it sends the same dataset through
        /// uspQueryAddUpd.
        /// </summary>
        public long blSetAddUpdMas()
        {
            if (dsQueryDesigner.Tables[0].Rows.Count > 0)
            {
                nUID = BrironexConvert.ToInt64(dsQueryDesigner.Tables[0].Rows[0]["PKID"]);
                char tMode = nUID > 0 ? 'E' : 'A';
                nUID = SystemClass.GlobalConnection.SetAddDataXML("uspQueryAddUpd", dsQueryDesigner, tMode, nUID, "tblQuery_Mas", ConnectionString);
            }
            return nUID;
        }

      

        /// <summary>
        /// Deletes the query whose id is in nUID, so that field must already hold the intended id.
        /// </summary>
        public bool blDelete()
        {
            string[] strParameters = { "QueryID" };
            object[] Values = { nUID };

            return SystemClass.GlobalConnection.ExecuteSPReturn("uspQueryDesignerDelete", strParameters, Values, ConnectionString);
        }

        public DataSet blGetAllUserTables()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetAllUserTables", ConnectionString);
        }

        /// <summary>
        /// Returns the columns and their types for the given table name.
        /// </summary>
        public DataSet blGetAllRelatedColumnsAndTypes(string TableName)
        {
            string[] strParameters = { "TableName" };
            object[] Values = { TableName };
            return SystemClass.GlobalConnection.GetDataSet("uspGetAllColumnsAndType", strParameters, Values, ConnectionString);
        }

        /// <summary>
        /// Runs the query text through uspGetQueryResult on the database named by strConnection.
        /// The name and value arrays are matched by position, so CustomerID sits in the CustID slot
        /// and VendorID in the VendID slot.
        /// </summary>
        public DataSet blGetQueryResult(string Query, string ProductID, string VendorID, string CustomerID, string AccountID, string Value1, string Value2, string ID, DateTime FromDate, DateTime ToDate, string strConnection)
        {
            DataSet ds = new DataSet();
            string[] strParameters = { "Query","DateFrom","UpToDate","MainID", "ProductID", "CustID", "VendID", "AccID", "Val1", "Val2" };
            object[] Values = { Query,FromDate,ToDate, ID, ProductID, CustomerID, VendorID, AccountID, Value1, Value2 };
            ds = SystemClass.GlobalConnection.GetDataSetFromOtherDB(ds, "uspGetQueryResult", strConnection, strParameters, Values, ConnectionString);
            return ds;
        }

        public DataSet blGetAllStoredProcedure()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetAllStoredProcedure", ConnectionString);
        }

        /// <summary>
        /// The step's result set is renamed Query_Mas, so the procedure must return at least one
        /// table.
        /// </summary>
        public DataSet blGetUniqueQuery(long QueryID)
        {
            DataSet ds = new DataSet();
            string[] strParameters = { "QueryStepID" };
            object[] Values = { QueryID };
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetUniqueQuery", strParameters, Values, ConnectionString);
            ds.Tables[0].TableName = "Query_Mas";
            return ds;
        }
        public DataSet blGetAllQueryName()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetAllQuery", ConnectionString);
        }

        public DataSet blGetAllQueryDetail()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetAllQueryDetailList", ConnectionString);
        }

        public DataSet blGetAllRelatedFieldesAndTypes(string SPName)
        {
            string[] strParameters = { "SPName" };
            object[] Values = { SPName };
            return SystemClass.GlobalConnection.GetDataSet("uspGetAllFieldesAndType", strParameters, Values, ConnectionString);
        }

        /// <summary>
        /// Adds the Query_Mas table if it is missing, so GetDataTable has a table to fill. The
        /// result lands in the shared dsQueryDesigner, and nUID is set.
        /// </summary>
        public DataSet blGetQueryMas(long MainID)
        {
            nUID = MainID;
            if (!dsQueryDesigner.Tables.Contains("Query_Mas"))
            {
                dsQueryDesigner.Tables.Add("Query_Mas");
            }
            SystemClass.GlobalConnection.GetDataTable(dsQueryDesigner.Tables["Query_Mas"], "uspQueryGet", "MainID", nUID, ConnectionString);
            return dsQueryDesigner;
        }

        public DataSet blGetAllQueryMas()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetAllQuery", ConnectionString);
        }

        public bool blQueryDelete()
        {
            string[] strParameters = { "QueryID" };
            object[] Values = { nUID };

            return SystemClass.GlobalConnection.ExecuteSPReturn("uspQueryDelete", strParameters, Values, ConnectionString);
        }

        /// <summary>
        /// Add/update for a dataset the caller supplies. PKID in its first table's first row picks
        /// 'E' or 'A', and the returned id is stored in nUID.
        /// </summary>
        public long blQueryAddUpd(DataSet dsQuery)
        {
            if (dsQuery.Tables[0].Rows.Count > 0)
            {
                nUID = BrironexConvert.ToInt64(dsQuery.Tables[0].Rows[0]["PKID"]);
                char tMode = nUID > 0 ? 'E' : 'A';
                nUID = SystemClass.GlobalConnection.SetAddDataXML("uspQueryAddUpd", dsQuery, tMode, nUID, "tblQueryStepName_Mas", ConnectionString);
            }
            return nUID;
        }

        /// <summary>
        /// Looks up a query id by name. nID starts at 0 and is passed with the call; the returned
        /// value is converted to long.
        /// </summary>
        public long blGetQueryIDbyName(string QueryStepName)
        {
            object nID = 0;
            string[] strParameters = { "QueryName" };
            object[] Values = { QueryStepName };

            return  BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturnId("uspGetQueryIDbyName", strParameters, Values, nID, ConnectionString));                 
        }

        /// <summary>
        /// Same lookup as blGetQueryIDbyName, through the detail procedure.
        /// </summary>
        public long blGetQueryDtlIDbyName(string QueryName)
        {
            object nID = 0;
            string[] strParameters = { "QueryName" };
            object[] Values = { QueryName };

            return BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturnId("uspGetQueryDtlIDbyName", strParameters, Values, nID, ConnectionString));
        }

        /// <summary>
        /// Checks the first step row, so dsQuery must hold at least one QueryStep_Mas row. All
        /// errors are collected rather than stopping at the first one.
        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            dsMessages = new BrironexDataControls.DataSets.dsMessage();
            // i stays 1 only when both the name and the query text are non-blank. The duplicate
            // check runs only in that case, so blank values are reported without a duplicate
            // lookup.
            int i = 1;

            if (dsQuery.QueryStep_Mas[0].QueryStepName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Qry"), "Query");
                i = 0;
            }

            if (dsQuery.QueryStep_Mas[0].QueryString.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", " Query"), "Query");
                i = 0;
            }

            if (i==1 && CheckDuplicate().Length > 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("AlreadyExist", "This combination"), dsQuery.QueryStep_Mas[0].QueryStepName);

            }
            return dsMessages;
        }

        /// <summary>
        /// Runs one step with the standard filter parameters and returns its first table tagged
        /// with StepID. If the step has no SQL text, it returns an empty DataSet.
        /// </summary>
        public DataSet blGetQuery(long QueryID, int StepID, DateTime DateFrom, DateTime DateUpto, string ID, string ProductFilter, string CustomerFilter, string VendorFilter, string AccountFilter, string Filter1, string Filter2, DataSet dsPrevDataset)
        {
            DataSet ds = new DataSet();
            object newdataset = null;
            string QueryString = ("");
            string FullQueryString = "";
            string connectionstr = GetQueryConnection(QueryID, StepID,ref QueryString);
            if (QueryString != "")
            {
                // The names and values are matched by position. Index 9 is AddData, which starts
                // as the string form of a null object and is replaced by the previous step's XML
                // when there is one.
                string[] paramArray = { "FromDate", "ToDate", "ID", "FilterProduct", "FilterCustomer", "FilterVendor", "FilterAccount", "Filter1", "Filter2","AddData","RetailGraphUserID", "FKLocationID" };
                object[] valueArray = { DateFrom, DateUpto, ID, ProductFilter, CustomerFilter, VendorFilter, AccountFilter, Filter1, Filter2,BrironexConvert.ToString(newdataset), objSystemDef.UserID,objSystemDef.UserDefLocationID };
                // With a connection, the values are written into the SQL as Declare/Set lines. The
                // arrays are then set to null, so no separate parameters are passed.
                if (connectionstr != string.Empty)
                {
                    if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0)
                    {
                        newdataset = dsPrevDataset.GetXml();
                        valueArray[9] = newdataset.ToString();
                    }
                    FullQueryString = SetQueryStatement(paramArray, valueArray);
                    QueryString = FullQueryString + QueryString;
                    paramArray = null;
                    valueArray = null;
                }
                else
                {
                    // With no connection, the values are passed as parameters instead, and any
                    // null value is sent as DBNull.Value.
                    if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0)
                        valueArray[9] = dsPrevDataset.GetXml();
                    for (int I = 0; I < paramArray.Length; I++)
                    {
                        if (paramArray[I] != null && valueArray[I] == null)
                        {
                            valueArray[I] = DBNull.Value;
                        }
                    }
                }
            
                    // The StepID column is a constant expression, so every row shows this step's
                    // number; SetOrdinal(0) moves it to the first position. At least one result
                    // table is expected.
                    SystemClass.GlobalConnection.GetDataSetFromOtherDB(ds, connectionstr, paramArray, valueArray, QueryString, ConnectionString);
                    ds.Tables[0].Columns.Add("StepID", typeof(int));
                    ds.Tables[0].Columns["StepID"].Expression = StepID.ToString();
                    ds.Tables[0].Columns["StepID"].SetOrdinal(0);
                    return ds;
               
            }
            else
            {
                return ds;
            }
        }

        public DataSet blGetQuery(string[] paramArray, object[] valueArray, int i, long QueryID, int StepID, DataSet dsPrevDataset)
        {
            
            DataSet ds = new DataSet();
            object newdataset = null;
            string QueryString = ("");
            string Query = "";
            string connectionstr = GetQueryConnection(QueryID, StepID, ref QueryString);

            if (QueryString != "")
            {
                // Slot i is taken over for the previous step's data whatever name it held before.
                paramArray[i] = "@AddData";
                if (connectionstr != string.Empty)
                {
                    if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0)
                    {
                        newdataset = dsPrevDataset.GetXml();
                        valueArray[i] = newdataset.ToString();
                    }
                    Query = SetQueryStatement(paramArray, valueArray);
                    QueryString = Query + QueryString;
                    paramArray = null;
                    valueArray = null;
                }
                else
                {
                    // With no connection string, AddData is passed as an argument: the previous
                    // step's XML, or the string form of null when that dataset has no tables.
                    if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0)
                        newdataset = dsPrevDataset.GetXml();
                    valueArray[i] = BrironexConvert.ToString(newdataset);
                }
                // This guard is needed because the connection branch sets both arrays to null.
                if (paramArray != null)
                {
                    for (int I = 0; I < paramArray.Length; I++)
                    {
                        if (paramArray[I] != null && valueArray[I] == null)
                        {
                            valueArray[I] = DBNull.Value;
                        }
                    }
                }

                    ds = SystemClass.GlobalConnection.GetDataSetFromOtherDB(ds, connectionstr, paramArray, valueArray, QueryString, ConnectionString);
                    // StepID is added only when a table came back, so a null or empty result is
                    // returned as it is.
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        ds.Tables[0].Columns.Add("StepID", typeof(int));
                        ds.Tables[0].Columns["StepID"].Expression = BrironexConvert.ToString(StepID);
                        ds.Tables[0].Columns["StepID"].SetOrdinal(0);
                    }
                    return ds;
              
            }
            else
            {
                return ds;
            }
        }

        /// <summary>
        /// Runs one step and can drive the next two steps for each row of the previous result. The
        /// copies keep the caller's arrays and the raw SQL as they were before slot i is changed,
        /// so each row can build a fresh header from them.
        /// </summary>
        public DataSet blGetQuery(string[] paramArray, object[] valueArray, int i, long QueryID, int StepID, DataSet dsPrevDataset,DataSet dsQueryList,int IDIndex)
        {

            DataSet ds = new DataSet();
            object newdataset = null;
            string QueryString = ("");
            string Query = "";
            string connectionstr = GetQueryConnection(QueryID, StepID, ref QueryString);
            string[] paramArray1 = new string[paramArray.Length];
            object[] valueArray1 = new object[valueArray.Length];
            string QueryString1 = "";
            paramArray.CopyTo(paramArray1, 0);
            valueArray.CopyTo(valueArray1, 0);
            QueryString1 = QueryString;
            if (QueryString != "")
            {
                bool bContinue = true;
                // Row-by-row mode is on only when the previous result has a first row whose
                // Continue column converts to true. Otherwise there is one plain run, as in the
                // other overload.
                if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0 && dsPrevDataset.Tables[0].Columns.Contains("Continue") && dsPrevDataset.Tables[0].Rows.Count > 0)
                {
                    bContinue = BrironexConvert.ToBoolean(dsPrevDataset.Tables[0].Rows[0]["Continue"]);
                }
                else
                {
                    bContinue = false;
                }
                paramArray[i] = "@AddData";
                if (connectionstr != string.Empty)
                {
                    if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0)
                    {
                        newdataset = dsPrevDataset.GetXml();
                        valueArray[i] = newdataset.ToString();
                    }
                    Query = SetQueryStatement(paramArray, valueArray);
                    QueryString = Query + QueryString;
                    paramArray = null;
                    valueArray = null;
                }
                else
                {
                    if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0)
                        newdataset = dsPrevDataset.GetXml();
                    valueArray[i] = BrironexConvert.ToString(newdataset);
                }
                if (paramArray != null)
                {
                    for (int I = 0; I < paramArray.Length; I++)
                    {
                        if (paramArray[I] != null && valueArray[I] == null)
                        {
                            valueArray[I] = DBNull.Value;
                        }
                    }
                }
                
                // The Continue check needs at least one previous row, so the loop below runs at
                // least once.
                if (bContinue == true)
                {
                    DataRow[] dr;
                    DataRow[] drNext;
                    string newconnectionstr1 = "";
                    string newqueryString1 = "";
                    string connectionstr1 = "";

                    string newconnectionstr2 = "";
                    string newqueryString2 = "";
                    string connectionstr2 = "";
                    string ID = "";

                    // Step rows come from Tables[1] of the dsQueryList parameter, which hides the
                    // field of the same name. They are matched on this query and on StepID+1 and
                    // StepID+2.
                    dr = dsQueryList.Tables[1].Select("FKQueryID = " + QueryID.ToString() + " And StepID = " + (StepID + 1).ToString());
                    if (dr.Length > 0 && BrironexConvert.ToInt64(dr[0]["QueryStepID"]) > 0)
                    {
                        // GetQueryConnection writes the next step's SQL into newconnectionstr1.
                        // newqueryString1 keeps that raw SQL so each row can put a fresh header in
                        // front of it.
                        connectionstr1 = GetQueryConnection(QueryID, StepID + 1, ref newconnectionstr1);
                        newqueryString1 = newconnectionstr1;
                    }

                    drNext = dsQueryList.Tables[1].Select("FKQueryID = " + QueryID.ToString() + " And StepID = " + (StepID + 2).ToString());
                    if (drNext.Length > 0 && BrironexConvert.ToInt64(drNext[0]["QueryStepID"]) > 0)
                    {
                        connectionstr2 = GetQueryConnection(QueryID, StepID + 2, ref newconnectionstr2);
                        newqueryString2 = newconnectionstr2;
                    }
                    // Each previous row supplies IDIndex and IDIndex+1. With an ID column, both
                    // get its value. Without one, they get the first and second columns: a row
                    // (17, 42) gives "17" and "42", and ID is "17".
                    foreach (DataRow item in dsPrevDataset.Tables[0].Rows)
                    {
                        if (connectionstr != string.Empty)
                        {
                            // Fresh copies are needed because the previous pass set the arrays to
                            // null after building the SQL header.
                            paramArray = new string[paramArray1.Length];
                            valueArray = new object[valueArray1.Length];
                            paramArray1.CopyTo(paramArray, 0);
                            valueArray1.CopyTo(valueArray, 0);
                            if (dsPrevDataset.Tables[0].Columns.Contains("ID"))
                            { 
                                ID = item["ID"].ToString();
                                valueArray[IDIndex] = item["ID"].ToString();
                                valueArray[IDIndex+1] = item["ID"].ToString();
                            }
                            else
                            {
                                ID = item[0].ToString();
                                 valueArray[IDIndex] = item[0].ToString();
                                 valueArray[IDIndex + 1] = item[1].ToString();
                            }
                            
                            Query = SetQueryStatement(paramArray, valueArray);
                            QueryString = Query + QueryString1;
                            paramArray = null;
                            valueArray = null;
                        }
                        else
                        {
                            // The no-connection path writes into the same valueArray on every
                            // pass, so each row overwrites the values from the one before.
                            if (dsPrevDataset.Tables[0].Columns.Contains("ID"))
                            {
                                ID = item["ID"].ToString();
                                valueArray[IDIndex] = item["ID"].ToString();
                                valueArray[IDIndex + 1] = item["ID"].ToString();
                            }
                            else
                            {
                                ID = item[0].ToString();
                                valueArray[IDIndex] = item[0].ToString();
                                valueArray[IDIndex + 1] = item[1].ToString();
                            }
                        }
                        // ds is replaced for each row, so the method returns only the result of
                        // the last previous row.
                        ds = new DataSet();
                        ds = SystemClass.GlobalConnection.GetDataSetFromOtherDB(ds, connectionstr, paramArray, valueArray, QueryString, ConnectionString);
                        if (ds != null && ds.Tables.Count > 0)
                        {
                            ds.Tables[0].Columns.Add("StepID", typeof(int));
                            ds.Tables[0].Columns["StepID"].Expression = BrironexConvert.ToString(StepID);
                            ds.Tables[0].Columns["StepID"].SetOrdinal(0);
                        }
                        // The next step receives this row's result as @AddData XML and the row's
                        // ID as @ID. With a connection, they become a Declare/Set header;
                        // otherwise they are passed as parameters.
                        if (dr.Length> 0 && BrironexConvert.ToInt64(dr[0]["QueryStepID"]) > 0)
                        {
                            string[] stepParamArray = new string[2] {"@AddData", "@ID" };
                            object[] stepValueArray = new object[2] { ds.GetXml(), ID };
                            if (connectionstr1 != string.Empty)
                            {
                                Query = SetQueryStatement(stepParamArray, stepValueArray);
                                newconnectionstr1 = Query + newqueryString1;
                                stepParamArray = null;
                                stepValueArray = null;
                            }

                            DataSet dsbrand = new DataSet();
                            dsbrand = SystemClass.GlobalConnection.GetDataSetFromOtherDB(dsbrand, connectionstr1, stepParamArray, stepValueArray, newconnectionstr1, ConnectionString);

                            // The step after that receives the StepID+1 result XML and the same
                            // ID, in the same way.
                            if (drNext.Length > 0 && BrironexConvert.ToInt64(drNext[0]["QueryStepID"]) > 0)
                            {
                                stepParamArray = new string[2] {"@AddData", "@ID" };
                                stepValueArray = new object[2] { dsbrand.GetXml(), ID };
                                if (connectionstr2 != string.Empty)
                                {
                                    Query = SetQueryStatement(stepParamArray, stepValueArray);
                                    newconnectionstr2 = Query + newqueryString2;
                                    stepParamArray = null;
                                    stepValueArray = null;
                                }

                                DataSet dscategory = new DataSet();
                                dscategory = SystemClass.GlobalConnection.GetDataSetFromOtherDB(dscategory, connectionstr2, stepParamArray, stepValueArray, newconnectionstr2, ConnectionString);
                            }
                            
                        }       
                        
                    }
                    return ds;
                }
                else
                {     
                    // Without row-by-row mode, the step runs once with the prepared parameters or
                    // SQL header.
                    ds = SystemClass.GlobalConnection.GetDataSetFromOtherDB(ds, connectionstr, paramArray, valueArray, QueryString, ConnectionString);
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        ds.Tables[0].Columns.Add("StepID", typeof(int));
                        ds.Tables[0].Columns["StepID"].Expression = BrironexConvert.ToString(StepID);
                        ds.Tables[0].Columns["StepID"].SetOrdinal(0);
                    }
                    return ds;
                }
 
            }
            else
            {
                return ds;
            }
        }

        /// <summary>
        /// Runs the named stored procedure on the main connection with the two dates, and tags
        /// every row with StepID 1. An empty name gives an empty DataSet.
        /// </summary>
        public DataSet blGetQuery(string QueryName, DateTime DateFrom, DateTime DateUpto)
        {
            DataSet ds = new DataSet();
            if (QueryName != "")
            {
                string[] paramArray = { "DateFrom", "DateUpto" };
                object[] valueArray = { DateFrom, DateUpto };
                ds = SystemClass.GlobalConnection.GetDataSet(ds, QueryName, paramArray, valueArray, ConnectionString);
                ds.Tables[0].Columns.Add("StepID", typeof(int));
                ds.Tables[0].Columns["StepID"].Expression = "1";
                ds.Tables[0].Columns["StepID"].SetOrdinal(0);
                return ds;
            }
            else
            {
                return ds;
            }
        }
        public string SetQueryStatement(string[] paramArray, object[] valueArray)
        {
            string query = "";
            for (int i = 0; i < paramArray.Length; i++)
            {
                if (paramArray[i] != null)
                {

                    query = query + "Declare " + (paramArray[i].StartsWith("@") ? paramArray[i] : "@" + paramArray[i]);
                    // AddData is always declared as XML. Its string value then goes through the
                    // quoted-string branch below, so it is assigned as a quoted literal.
                    if (paramArray[i] == "@AddData" || paramArray[i] == "AddData")
                    {
                        query = query + " XML \r\n";
                    }
                    else if (valueArray[i] == null)
                    {
                        // A null value is declared as XML=null, and no Set line follows, so the
                        // variable stays null.
                        query = query + " XML=null \r\n";
                    }
                    else if (valueArray[i].GetType() == typeof(DateTime))
                    {
                        query = query + " DateTime \r\n";
                    }
                    else if (valueArray[i].GetType() == typeof(Int32) || valueArray[i].GetType() == typeof(Int64))
                    {
                        query = query + " Bigint \r\n";
                    }
                    else if (valueArray[i].GetType() == typeof(Decimal))
                    {
                        query = query + " Decimal(18,4) \r\n";
                    }
                    else
                    {
                        query = query + " Varchar(Max) \r\n";
                    }
                    if ( valueArray[i]!=null)
                    {
                    if (valueArray[i].GetType() == typeof(DateTime))
                    {
                        // Only year, month and day are written, without zero padding, as 'y/m/d';
                        // the time of day is dropped.
                        query = query +
                         "Set " + (paramArray[i].StartsWith("@") ? paramArray[i] : "@" + paramArray[i]) + "='" + BrironexConvert.ToDateTime(valueArray[i]).Year.ToString() + "/" + BrironexConvert.ToDateTime(valueArray[i]).Month.ToString() + "/" + BrironexConvert.ToDateTime(valueArray[i]).Day.ToString() + "'\r\n";
                    }
                    else if (valueArray[i].GetType() == typeof(Int32) || valueArray[i].GetType() == typeof(Int64) || valueArray[i].GetType() == typeof(Decimal))
                    {
                        query = query +
                         "Set " + (paramArray[i].StartsWith("@") ? paramArray[i] : "@" + paramArray[i]) + "=" + valueArray[i] + "\r\n";
                    }
                    else
                    {

                        // Other values are quoted, with each single quote doubled: "a'b" becomes
                        // 'a''b'.
                        query = query +
                         "Set " + (paramArray[i].StartsWith("@") ? paramArray[i] : "@" + paramArray[i]) + "='" + valueArray[i].ToString().Replace("'", "''") + "'\r\n";
                    }
                    }
                }
            }
            return query;
        }

        /// <summary>
        /// Returns the step's decrypted connection string and writes its SQL text to strQuery, both
        /// taken from the first row found. With no row, it returns "" and leaves strQuery as it
        /// was. Callers start strQuery at "", so they then skip the step.
        /// </summary>
        public string GetQueryConnection(long QueryID, int StepID,ref string strQuery)
        {
            string connectionstr = "";
            DataTable dt = new DataTable();
            string[] paramArray = { "QueryID", "StepID"};
            object[] valueArray = { QueryID, StepID};
            dt = SystemClass.GlobalConnection.GetDataTable("uspGetQueryConnection", paramArray, valueArray, ConnectionString);
            if (dt.Rows.Count > 0)
            {
                connectionstr = AESEncryption.Decrypt(BrironexConvert.ToString(dt.Rows[0]["Connection"])); 
                strQuery = BrironexConvert.ToString(dt.Rows[0]["QueryString"]);
            }
            return connectionstr;
        }
    }
}
