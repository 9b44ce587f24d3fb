/*
 * Data access for dynamically defined forms, queries, filters and dashboards: most methods pack
 * parameter names and values into parallel arrays and pass them, with the inherited
 * ConnectionString, to SystemClass.GlobalConnection procedure or query helpers.
 * blDynamicFrmGet(long) loads one form definition into the shared dsFrmDef field, which
 * GetDefForForm reads straight after each call. Export walks the form graph recursively through
 * GetDefForForm and ExportQuery, merging each linked form, query and query step into one export
 * DataSet before blExportDynamicForm sends it as XML to a web service. blCallWebAPI sends each
 * report row to an HTTP endpoint taken from query steps and passes each response to a callback
 * procedure. blUploadAndDecrypt posts a file and writes the reply back to disk through
 * HttpContentExtensions.ReadAsFile.
 */
using GeneralClass;

using System;
using System.Data;
using System.Net.Http;

namespace BL.Utilities
{
    /// <summary>
    /// ConnectionString, objSystemDef and objReturnTypes used throughout come from blBase; only the
    /// three-argument constructor passes them on.
    /// </summary>
    class blDynamic:blBase
    {
        /// <summary>
        /// Shared result buffer that blDynamicFrmGet(long) fills and GetDefForForm reads
        /// immediately afterwards, so each load must be merged or copied before a recursive call
        /// fills it again.
        /// </summary>
        public BrironexDataControls.DataSets.dsDynamicFrm dsFrmDef = new BrironexDataControls.DataSets.dsDynamicFrm();

        #region Contructor
        public blDynamic() { }
        public blDynamic(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }
        #endregion

        /// <summary>
        /// Returns nothing: callers read dsFrmDef afterwards. IsForWeb is always sent as false.
        /// </summary>
        public void blDynamicFrmGet(long formID)
        {
            bool IsForWeb = false;
            string[] parramArray = new string[2] { "formID", "IsForWeb"};
            object[] valueArray = new object[2] { formID, IsForWeb};
            SystemClass.GlobalConnection.GetDataSet(dsFrmDef, "uspDynamicFrmGet", parramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Sends the form ID with FKAttrID and FKUserID both set to 0 and returns a new DataSet
        /// filled by uspGetFormAttrUser_Rights.
        /// </summary>
        public DataSet blGetControlRights(long formID )
        {
            string[] parramArray = new string[3] { "FKFormID", "FKAttrID", "FKUserID" };
            object[] valueArray = new object[3] { formID, 0, 0};
            DataSet ds = new DataSet();
            SystemClass.GlobalConnection.GetDataSet(ds, "uspGetFormAttrUser_Rights", parramArray, valueArray, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Runs a caller-named procedure; callers build the name and value arrays in matching
        /// order, as every method here does.
        /// </summary>
        public void blExecuteSP(string spName, string[] ParramArray, object[] ValueArray)
        {
            bool returnValue = SystemClass.GlobalConnection.ExecuteSPReturn(spName, ParramArray, ValueArray, ConnectionString);
        }
        public object ExecuteClientQueryReturnObject(string Query, string[] ParramArray, object[] ValueArray)
        {
            return SystemClass.GlobalConnection.ExecuteClientQueryReturnObject(Query, ParramArray, ValueArray, ConnectionString);
        }

        /// <summary>
        /// Uses the same WTHBT helper that blSaveData uses when BeginTran is false, with a blank
        /// mode, form ID 0 and no return value requested.
        /// </summary>
        public DataSet GetDataSetByQuery(string Query,string[] ParramArray, object[] ValueArray)
        {
            char ModeForm = ' ';
            long FKFormID = 0;
            bool RetValReq = false;
            DataSet ds = SystemClass.GlobalConnection.ExecuteQueryWTHBT(Query, ParramArray, ValueArray,ModeForm, FKFormID,RetValReq, ConnectionString);
            return ds;
        }
        public DataSet AddDataSetByQuery(string Query, string[] ParramArray, object[] ValueArray)
        {
            DataSet ds = SystemClass.GlobalConnection.ExecuteQueryAddData (Query, ParramArray, ValueArray, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Overload for queries with no parameters.
        /// </summary>
        public DataSet GetDataSetByQuery(string Query)
        {
            DataSet ds = SystemClass.GlobalConnection.ExecuteQuery(Query, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Overload without a form ID: returns the menu list from uspDynamicFrmMenuGet in a new
        /// DataSet rather than filling dsFrmDef.
        /// </summary>
        public DataSet blDynamicFrmGet()
        {
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspDynamicFrmMenuGet", ConnectionString);
            return ds;
        }

        /// <summary>
        /// BeginTran chooses the helper: true calls ExecuteQuery and false calls ExecuteQueryWTHBT,
        /// both with the same arguments. Neither helper's result is read, so the method always
        /// returns true and a failure shows up only as an exception.
        /// </summary>
        public Boolean blSaveData(string Query, string[] ParramArray, object[] ValueArray,char ModeForm,long FKFormID, Boolean BeginTran ,Boolean RetValReq = false)
        {
            if (BeginTran)
            {
                SystemClass.GlobalConnection.ExecuteQuery(Query, ParramArray, ValueArray, ModeForm, FKFormID, RetValReq, ConnectionString);
            }
            else
            {
                SystemClass.GlobalConnection.ExecuteQueryWTHBT(Query, ParramArray, ValueArray, ModeForm, FKFormID, RetValReq, ConnectionString);
            }
            return true;
        }

        /// <summary>
        /// Sends the whole DataSet, with the current user's ID as FKUserID, to uspDynamicFormImport
        /// and returns the long that SetAddDataXML gives back; returnValue goes in as 0.
        /// </summary>
        public long blImportDynamicForm(DataSet dsDynamicFrm)
        {
            long returnValue = 0;
            string[] ParramArray = new string[1] { "FKUserID" };
            object[] ValueArray = new object[1] { objSystemDef.UserID };
            
            returnValue = SystemClass.GlobalConnection.SetAddDataXML("uspDynamicFormImport", dsDynamicFrm, returnValue, ParramArray, ValueArray, ConnectionString);
            return returnValue;
        }

        public DataSet blQueryGetMasterFilter(string FilterId)
        {
            string[] ParramArray = new string[1] { "FilterId" };
            object[] ValueArray = new object[1] { FilterId };
            return SystemClass.GlobalConnection.GetDataSet("uspQueryGetMasterFilter", ParramArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// The procedure name and both arrays come from the caller unchanged.
        /// </summary>
        public DataSet blGetChildFilter(string uspName, string[] parramArray, object[] valueArray)
        {
            return SystemClass.GlobalConnection.GetDataSet(uspName, parramArray, valueArray, ConnectionString);
        }

        public DataSet blQueryGetFilterNodes(string FilterNodeId, string FKFilterId)
        {
            string[] ParramArray = new string[2] { "FilterNodeId", "FKFilterId" };
            object[] ValueArray = new object[2] { FilterNodeId, FKFilterId };
            return SystemClass.GlobalConnection.GetDataSet("uspQueryGetFilterNodes", ParramArray, ValueArray, ConnectionString);
        }

        //For DashBoard
        public DataSet blDynamicDashBoardFrmGet()
        {
            // Unlike blGetDashBoard, this uses the inherited objSystemDef user rather than
            // SystemClass.General.objSystemDef.
            string[] parramArray = new string[] { "FKUserID" };
            object[] valueArray = new object[] { objSystemDef.UserID };
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspDynamicDashBoardGet", parramArray, valueArray, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Does nothing when RegSrNo is R99999 or S99999. Otherwise it looks up SaveMethod by name
        /// on the web service client through reflection and invokes it if found; an unknown name is
        /// skipped without error. Type.GetMethod(string) throws AmbiguousMatchException if the
        /// client has more than one public overload with that name.
        /// </summary>
        public void blSaveExtraData(DataSet dsData, string SaveMethod)
        {
            //Save data in live Server
            if (objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999")
            {
                string RegNo = objSystemDef.RegSrNo;
                wsGeneral.IwsGeneralClient client = GetWebService();
                if (client.GetType().GetMethod(SaveMethod) != null)
                {
                    // The argument order must match the target method's signature, or Invoke
                    // throws.
                    object[] oo = { RegNo, objSystemDef.BranchNo, dsData, "SERVICE_USER", "SERVICE_PASSWORD" };
                    client.GetType().GetMethod(SaveMethod).Invoke(client, oo);
                }
            }
        }

        /// <summary>
        /// Returns an empty DataSet when RegSrNo is excluded or the method is missing. The invoked
        /// method must return a DataSet or null, or the cast throws InvalidCastException.
        /// </summary>
        public DataSet blGetExtraData(string GetMethod)
        {
            DataSet ds = new DataSet();
            //Get data from live Server
            if (objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999")
            {
                string RegNo = objSystemDef.RegSrNo;
                wsGeneral.IwsGeneralClient client = GetWebService();
                if (client.GetType().GetMethod(GetMethod) != null)
                {
                    object[] oo = { RegNo, objSystemDef.BranchNo,"SERVICE_USER", "SERVICE_PASSWORD" };
                    ds = (DataSet)client.GetType().GetMethod(GetMethod).Invoke(client, oo);
                }
            }
            return ds;
        }

        /// <summary>
        /// Sends one HTTP request per row of dsReport.Tables[0]. dsQueryList.Tables[1] holds query
        /// steps: the step at StepID+1 supplies the WebAPI URL, and the step at StepID+2, if its
        /// QueryStepID is positive, supplies the callback procedure. For example, QueryID 10 with
        /// StepID 3 reads its URL from step 4 and its callback from step 5.
        /// </summary>
        public Boolean blCallWebAPI(DataSet dsReport,DataSet dsQueryList,int StepID,long QueryID,bool IsSchedule)
        {
            string AddDataSp = "";
            string ID = "";
            DataRow[] dr, drSteps;
            DataTable dtStep;
            string ResValue = "";
            try
            {
                 // With no report rows no request is made. If no step row matches, drSteps is
                 // empty and drSteps[0] in the loop throws IndexOutOfRangeException, which the
                 // general catch logs and rethrows.
                 drSteps = dsQueryList.Tables[1].Select("FKQueryID = " + QueryID.ToString() + " And StepID = " + (StepID + 1).ToString());
                dr = dsQueryList.Tables[1].Select("FKQueryID = " + QueryID.ToString() + " And StepID = " + (StepID + 2).ToString());
                if (dr.Length > 0 && BrironexConvert.ToInt64(dr[0]["QueryStepID"]) > 0 )
                {
                    //To Take Call Back Sp Name
                    AddDataSp = "";
                    string[] parramArray = new string[2] { "QueryID", "StepID" };
                    object[] valueArray = new object[2] { QueryID, (StepID + 2) };
                    // The callback name is the QueryString of the first row returned; with no rows
                    // AddDataSp stays empty and responses are not stored.
                    dtStep = SystemClass.GlobalConnection.GetDataTable("uspGetQueryConnection", parramArray, valueArray, ConnectionString);

                    if (dtStep.Rows.Count > 0)
                    {
                        AddDataSp = BrironexConvert.ToString(dtStep.Rows[0]["QueryString"]);
                    }
                }

                foreach (DataRow drReport in dsReport.Tables[0].Rows)
                {
                    SystemClass.GlobalError.ErrorHandling(100, null, false, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss:ff"), "API Start Time");
                    string uri = drSteps[0]["WebAPI"].ToString();
                    if(dsReport.Tables[0].Columns.Contains("RequestParam"))
                    {
                        uri += drReport["RequestParam"].ToString();
                    }

                    if (dsReport.Tables[0].Columns.Contains("RequestTLS"))
                    {
                        // ServicePointManager.SecurityProtocol is process-wide, so this mask also
                        // applies to every later request in the process.
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                    }
                    System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(uri);
                    if (dsReport.Tables[0].Columns.Contains("RequestMethod"))
                    {
                        // The method defaults to POST and the content type to
                        // application/x-www-form-urlencoded when those columns are absent.
                        httpWebRequest.Method = drReport["RequestMethod"].ToString();
                    }
                    else
                    {
                        httpWebRequest.Method = "POST";
                    }

                    if (dsReport.Tables[0].Columns.Contains("RequestContentType"))
                    {
                        httpWebRequest.ContentType = drReport["RequestContentType"].ToString();
                    }
                    else
                    {
                        httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                    }

                    if (dsReport.Tables[0].Columns.Contains("RequestAcceptType"))
                    {
                        httpWebRequest.Accept = drReport["RequestAcceptType"].ToString();
                    }

                    if (dsReport.Tables[0].Columns.Contains("RequestHeader"))
                    {
                        // RequestHeader holds pairs such as "A:1;B:2", split first on ';' and then
                        // on ':'. Only the first two parts are used, so a value containing ':' is
                        // cut at that point. An entry without ':', including the empty one left by
                        // a trailing ';', throws IndexOutOfRangeException.
                        string[] Headers = drReport["RequestHeader"].ToString().Split(';');
                        foreach(string strHeader in Headers)
                        {
                            string[] strHead = strHeader.Split(':');
                            httpWebRequest.Headers.Add(strHead[0], strHead[1]);
                        }
                    }

                    // The ID column is required; it is passed to the callback with the response.
                    ID = drReport["ID"].ToString();
                    System.IO.Stream newStream = null;
                    if (httpWebRequest.Method != "GET")
                    {
                        // APIData is encoded as ASCII, so any non-ASCII character becomes '?'.
                        // ContentLength has to be set before GetRequestStream is called.
                        byte[] bt = System.Text.Encoding.ASCII.GetBytes(drReport["APIData"].ToString());
                        httpWebRequest.ContentLength = bt.Length;
                        newStream = httpWebRequest.GetRequestStream();
                        newStream.Write(bt, 0, bt.Length);
                    }

                    //To Get the Response
                    System.Net.WebResponse response = httpWebRequest.GetResponse();
                    // Reads the whole response body as text; closing the reader also closes the
                    // response stream.
                    System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream());

                    ResValue = sr.ReadToEnd();
                    sr.Close();
                    // newStream is opened only for methods other than GET, so the same test guards
                    // closing it.
                    if (httpWebRequest.Method != "GET")
                    {
                        newStream.Close();
                    }

                    // Start and end times go through the same ErrorHandling call, with code 100,
                    // as the failures below, but with the third argument false.
                    SystemClass.GlobalError.ErrorHandling(100, null, false, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss:ff"), "API End Time");
                    //To Take Call Back Sp and Add Data
                    if (AddDataSp != "")
                    {
                        string[] parramArray = new string[2] { "AddData", "ID" };
                        // The callback receives the raw response text as AddData, together with
                        // the row's ID.
                        object[] valueArray = new object[2] { ResValue, ID };
                        DataSet ds = new DataSet();
                        ds = SystemClass.GlobalConnection.GetDataSet(ds, parramArray, valueArray, AddDataSp, ConnectionString);
                        SystemClass.GlobalError.ErrorHandling(100, null, false, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss:ff"), "Next Step End Time");
                    }

                    if (IsSchedule)
                    {
                        // Scheduled runs pause one second between rows.
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
            catch (System.Net.WebException webEx)
            {
                // GetResponse throws WebException for error statuses; when a response is attached,
                // its body is logged before rethrowing. A failure with no response, such as a
                // refused connection, is rethrown without logging.
                System.Net.WebResponse errResp = webEx.Response;
                if (errResp != null)
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(errResp.GetResponseStream()))
                    {
                        SystemClass.GlobalError.ErrorHandling(100, null, true, sr.ReadToEnd(), "blCallWebAPI_WebException");
                    }
                }
                throw webEx;
            }
            catch (Exception e)
            {
                // Any other failure is logged with its message and rethrown, so true is returned
                // only when every row completed.
                SystemClass.GlobalError.ErrorHandling(100, e, true, e.Message, "blCallWebAPI");
                throw e;
            }
            return true;
        }


        public DataSet blGetDashBoard()
        {
            string[] parramArray = new string[] { "FKUserID" };
            // Uses the global SystemClass.General.objSystemDef user, not the inherited
            // objSystemDef.
            object[] valueArray = new object[] { SystemClass.General.objSystemDef.UserID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetDashBoard", parramArray, valueArray, ConnectionString);
            }

        public void blSetSelectedDashBoard(long DashBoardID)
        {
            string[] parramArray = new string[] { "FKUserID", "DashBoardID" };
            object[] valueArray = new object[] { SystemClass.General.objSystemDef.UserID, DashBoardID };
            SystemClass.GlobalConnection.SetAddData("uspSetSelectedDashBoard", parramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Returns false without exporting when RegSrNo is R99999 or S99999, or when the form
        /// cannot be loaded. Otherwise it gathers the form and every form and query reachable from
        /// it into one dsDynamicFrmExport, adds an Objects table, and sends the XML with RegSrNo to
        /// uspExportDynamicForm through the web service. A service error is rethrown.
        /// </summary>
        public bool blExportDynamicForm(long FormID)
        {
            bool ok = false;
            if (objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999")
            {
                BrironexDataControls.DataSets.dsDynamicFrmExport ds = new BrironexDataControls.DataSets.dsDynamicFrmExport();
                // With constraints off, merging rows whose related parent rows are absent or
                // repeated does not throw ConstraintException.
                ds.EnforceConstraints = false;
                ok = GetDefForForm(ds, FormID, true);
                if (ok)
                {
                    DataTable dtObjects = new DataTable();
                    dtObjects.TableName = "Objects";
                    // Objects is queried only when ds.Tables[0] has rows, but the table is added
                    // to ds either way.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        SystemClass.GlobalConnection.GetDataTable(dtObjects, "uspDynamicFormObjGet", "FKFormID", FormID, ConnectionString);
                    }
                    ds.Tables.Add(dtObjects);

                    string[] pnames = new string[] { "AddData", "RegNo" };
                    object[] pvalues = new object[] { ds.GetXml(), objSystemDef.RegSrNo };                 
                    try
                    {
                        wsGeneral.IwsGeneralClient client = GetWebService();
                        client.wsSetAddData("uspExportDynamicForm", pnames, pvalues, "SERVICE_USER", "SERVICE_PASSWORD");
                    }
                    catch (Exception ex)
                    {
                        ok = false;
                        throw ex;
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Adds a form, and the forms it connects to, into dsExport. It returns false for FormID 0
        /// or below, for a form that is already in dsExport, or for a form with no definition rows.
        /// The already-present check ends cycles: if A links to B and B links back to A, the second
        /// visit to A finds A's row and stops.
        /// </summary>
        private bool GetDefForForm(BrironexDataControls.DataSets.dsDynamicFrmExport dsExport, long FormID, bool IsMainForm)
        {
            bool ok = false;
            if (FormID > 0)
            {
                DataRow[] rows = dsExport.DynamicFrmTrn.GetSelectedRows("PKFormID=" + FormID.ToString());
                if (rows.Length == 0)
                {
                    blDynamicFrmGet(FormID);
                    if (dsFrmDef.DynamicFrmTrn.Rows.Count > 0)
                    {
                        // Only the top-level call passes true; every recursive call passes false.
                        dsFrmDef.DynamicFrmTrn[0].IsMainForm = IsMainForm;
                        dsExport.Merge(dsFrmDef);
                        // Works on a copy because the recursive GetDefForForm and ExportQuery
                        // calls below reload dsFrmDef, which would otherwise change the rows being
                        // read.
                        BrironexDataControls.DataSets.dsDynamicFrm dsDef = (BrironexDataControls.DataSets.dsDynamicFrm)dsFrmDef.Copy();
                        // GridQuery holds a query number as text. A query is exported only when
                        // IsDigit accepts the trimmed text and it converts to more than 0; for
                        // example, " 42 " trims to "42".
                        string QueryNo = dsDef.DynamicFrmTrn[0].GridQuery.Trim();
                        if (dsDef.DynamicFrmTrn.Rows.Count > 0 && SystemClass.General.IsDigit(QueryNo) && BrironexConvert.ToInt64(QueryNo) > 0)
                        {
                            ExportQuery(dsDef.DynamicFrmTrn[0],dsExport);
                        }

                        // Only details with ConnectFormID above 10000 are followed, and a detail
                        // pointing back to the form itself is skipped.
                        BrironexDataControls.DataSets.drDynamicFrmDtl[] dr = dsDef.DynamicFrmDtl.GetSelectedRows("ConnectFormID > 10000");
                        foreach(BrironexDataControls.DataSets.drDynamicFrmDtl drDetail in dr)
                        {
                            if (drDetail.ConnectFormID == FormID)
                                continue;
                            if (!GetDefForForm(dsExport, drDetail.ConnectFormID, false))
                                drDetail.ConnectFormID = 0;
                        }
                        ok = true;
                    }
                }
            }
            return ok;
        }
        
        /// <summary>
        /// Loads the query through blQueryDesigner and merges it into dsExport. First it exports
        /// the form named by FormParamID, then each form referenced from the rows of the second
        /// table, skipping the current form in both cases. It expects at least one row in the first
        /// table; an empty table throws.
        /// </summary>
        private void ExportQuery(BrironexDataControls.DataSets.drDynamicFrmTrn drTrn, BrironexDataControls.DataSets.dsDynamicFrmExport dsExport)
        {
            DataSet ds;
            BL.Main.blQueryDesigner bQuery = new BL.Main.blQueryDesigner(ConnectionString, objSystemDef, objReturnTypes);
            ds = bQuery.blGetQuery(BrironexConvert.ToInt64(drTrn.GridQuery));
            if (BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FormParamID"]) > 0)
            {
                if (BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FormParamID"]) != drTrn.PKFormId)
                    GetDefForForm(dsExport, BrironexConvert.ToInt64(ds.Tables[0].Rows[0]["FormParamID"]), false);
            }
            foreach (DataRow dr in ds.Tables[1].Rows)
            {
                if (BrironexConvert.ToInt64(dr["FKFormID"]) > 0 && BrironexConvert.ToInt64(dr["FKFormID"]) != drTrn.PKFormId)
                {
                    GetDefForForm(dsExport, BrironexConvert.ToInt64(dr["FKFormID"]), false);
                }
                else if (BrironexConvert.ToInt64(dr["QueryStepID"]) > 0)
                {
                    // A step is pulled in only once, checked by PKID against the QueryStep_Mas
                    // rows already exported.
                    DataRow[] drStep = dsExport.QueryStep_Mas.Select("PKID=" + BrironexConvert.ToInt64(dr["QueryStepID"]).ToString());
                    if (drStep.Length == 0)
                    {
                        // blGetUniqueDataToExport fills bQuery.dsQuery, which is merged straight
                        // away before the next step reloads it.
                        bQuery.blGetUniqueDataToExport(BrironexConvert.ToInt64(dr["QueryStepID"]));
                        dsExport.Merge(bQuery.dsQuery);
                    }
                }
            }
            dsExport.Merge(ds);
        }

        /// <summary>
        /// Posts the file as multipart form data in the field "file" and waits synchronously for up
        /// to ten minutes. On success the reply is written to filename, with ".mbk" replaced by
        /// ".zip". Two failure statuses print a console message, any other failure status is
        /// ignored, and nothing is returned to the caller.
        /// </summary>
        public void blUploadAndDecrypt(string filename)
        {
            var address = "http://decrypt-service.example/api/Docs/Decrypt?Username=YOUR_USERNAME&Password=YOUR_PASSWORD";
            var uploadFile = new System.IO.FileInfo(filename);
            var fileStream = uploadFile.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
            var streamContent = new StreamContent(fileStream);
            streamContent.Headers.Add("Content-Type", "application/octet-stream");
            streamContent.Headers.Add(
                "Content-Disposition",
                "form-data; name=\"file\"; filename=\"" + System.IO.Path.GetFileName(filename) + "\"");
            var formData = new MultipartFormDataContent();
            formData.Add(streamContent, "file", System.IO.Path.GetFileName(filename));
            var httpClient = new HttpClient();
            httpClient.Timeout = TimeSpan.FromMinutes(10);
            HttpResponseMessage response;
            // .Result blocks until the post finishes; a timeout or transport failure surfaces as
            // an AggregateException.
            response = httpClient.PostAsync(address, formData).Result;
            if (response.IsSuccessStatusCode)
            {
                response.Content.ReadAsFile(filename, true);
            }

            else if (response.StatusCode == System.Net.HttpStatusCode.ExpectationFailed)
            {
                Console.WriteLine("Invalid backup file Or Password mis-match!");
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                Console.WriteLine("File attachment failed Or file not found!");
            }
        }

        /// <summary>
        /// Records one row through uspDecryptData with the given user, path, names, error text and
        /// system name.
        /// </summary>
        public void blDecryprData(long FKUserID, string Filepath, string ClientName, string ExecutiveName, string Error, string SystemName)
        {
            string[] parramArray = new string[6] { "FKUserID", "FilePath", "ClientName", "ExecutiveName", "Error", "SystemName" };
            object[] valueArray = new object[6] { FKUserID, Filepath, ClientName, ExecutiveName, Error, SystemName };
            SystemClass.GlobalConnection.ExecuteSP("uspDecryptData", parramArray, valueArray, ConnectionString);
        }
    }
    /// <summary>
    /// Helper that saves an HttpContent body to disk; used by blUploadAndDecrypt.
    /// </summary>
    public static class HttpContentExtensions
    {
        /// <summary>
        /// With no filename, it uses the Content-Disposition file name under the application base
        /// directory. Every ".mbk" in the path becomes ".zip", including in directory names, so
        /// C:\b\data.mbk becomes C:\b\data.zip. When overwrite is false, an existing file throws
        /// InvalidOperationException; otherwise FileMode.Create truncates it. It returns true on
        /// success, and failures propagate.
        /// </summary>
        public static bool ReadAsFile(this HttpContent content, string filename = "", bool overwrite = true)
        {
            if (string.IsNullOrEmpty(filename))
            {
                filename = content.Headers.ContentDisposition.FileName;
                filename = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, filename);
            }
            filename= filename.Replace(".mbk", ".zip");
            string pathname = System.IO.Path.GetFullPath(filename);
            if (!overwrite && System.IO.File.Exists(filename))
            {
                throw new InvalidOperationException($"File {pathname} already exists.");
            }

            System.IO.FileStream fileStream = null;
            try
            {
                using (fileStream = new System.IO.FileStream(pathname, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
                {
                    // .Wait() makes the copy synchronous; a failed copy surfaces as an
                    // AggregateException.
                    content.CopyToAsync(fileStream).Wait();
                    fileStream.Close();
                }
            }
            catch
            {
                if (fileStream != null)
                    fileStream.Close();
                throw;
            }
            return true;
        }
    }
}
