/*
 * Base for business-logic classes. It holds a connection string, the system definition and
 * return-type objects, and a set of stored-procedure names and behaviour flags for one transaction
 * type. Its helpers pass ConnectionString to GlobalConnection, so every database call uses
 * whatever connection string the chosen constructor set. It also creates objects by class name
 * through reflection, builds a web-service client from objSystemDef.WebServiceUri, and strips pipe
 * and line-break characters from strings. Both constructors fill objSystemDef.MachineID when it is
 * null.
 */
using System;
using SystemClass;
using GeneralClass;
using BrironexDataControls;
using System.Reflection;
using System.ServiceModel;
using System.IO.Compression;
using wsGeneral;
namespace BL
{
    internal class blBase : IDisposable
    {
        /// <summary>
        /// Empty by default, and the parameterless constructor leaves it so; each database helper
        /// below passes it on unchanged.
        /// </summary>
        internal string ConnectionString = "";

        #region Variables

        public SystemClass.SystemDef objSystemDef;
        public SystemClass.ReturnTypes objReturnTypes;
        public string GetDataSP;
        public string GetDataForListSP;
        public string SaveDataSP;
        public string DeleteDataSP;
        public string CancelDataSP;
        public string GetPartyDetailSP;
        public string GetIDByRefNoSP;
        public string GetPriceListSP;
        public string GetOrderListSP;
        public string GetChallanListSP;
        public string GetReturnListSP;
        public string GetInvoiceListSP;
        public string GetAdvanceListSP;
        public string CheckRefrencesSP;
        public string GetUniqueDataSP;
        public string GetDueQtySP;
        public string GetReturnQtySP;
        /// <summary>
        /// Starts as an empty string, unlike the stored-procedure name fields above it, which are
        /// null until assigned.
        /// </summary>
        public string ExtraSP = "";
        /// <summary>
        /// Both character flags start as 'N'.
        /// </summary>
        public char TranType = 'N';
        public char StockFlag = 'N';
        public bool MergeLots = false;
        public string TranAlias;
        public bool PostInAc;
        public string TranTableName;
        public string UniqueColumn;
        public string UniqueColInTable = "";
        public string UniqueColumn1 = "";
        public string UniqueColumn2 = "";
        public string RefColumn = "";
        public string PKIDColumn;
        public bool ApplyPriceList;
        public bool ValidateFooter;
        public bool ValidateRefrences;
        public bool ValidateMargin;
        public bool ValidateBatchColor;
        public bool ValidateRates;
        public bool ValidateDate;
        public bool SetLotsForReturn;
        #endregion

        protected bool disposed = false;
        /// <summary>
        /// Only sets the disposed flag through Dispose(true); this class releases no resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        public virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        // Use C# destructor syntax for finalization code.
        ~blBase()
        {
            // Simply call Dispose(false).
            Dispose(false);
        }

        #region Constructor
        public blBase()
        {
            // Takes both objects from SystemClass.General rather than from arguments.
            objSystemDef = SystemClass.General.objSystemDef;
            objReturnTypes = SystemClass.General.objReturnTypes;
            if (objSystemDef.MachineID == null)
            {
                // Joins the machine name and the process session id padded to four digits. For
                // example, machine PC1 in session 3 gives PC10003.
                objSystemDef.MachineID = Environment.MachineName + System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString().PadLeft(4, '0');
            }
        }

        public blBase(String ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
        {
            this.ConnectionString = ConnectionString;
            this.objSystemDef = objSystemDef;
            this.objReturnTypes = objReturnTypes;
            if (objSystemDef.MachineID == null)
            {
                objSystemDef.MachineID = Environment.MachineName + System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString().PadLeft(4, '0');
            }
        }
        #endregion

        #region Common functions
        public void blSetErrorMessage(BrironexDataControls.DataSets.dsMessage dsMessages, string errMess, string MessageCenter)
        {
            if (dsMessages == null)
            {
                dsMessages = new BrironexDataControls.DataSets.dsMessage();
            }
            // The row goes into the Messages table, while blSetwrnMess below writes to Warnings.
            BrironexDataControls.DataSets.drMessage drMsg = dsMessages.Messages.GetNewRow();
            drMsg.MessageCenter = MessageCenter;
            drMsg.Message = errMess;
            dsMessages.Messages.AddRow(drMsg);
        }

        /// <summary>
        /// Expects a non-null dataset, since there is no null check here as there is in
        /// blSetErrorMessage.
        /// </summary>
        public void blSetwrnMess(BrironexDataControls.DataSets.dsMessage dsDispMessages, string wrnMess, string MessageCenter)
        {
            BrironexDataControls.DataSets.drMessage drWrn = dsDispMessages.Warnings.GetNewRow();
            drWrn.MessageCenter = MessageCenter;
            drWrn.Message = wrnMess;
            dsDispMessages.Warnings.AddRow(drWrn);
        }

        #region 1.28E-Update Cost Rate
        public bool blUpdateCostRate(long ProdId, long LotId, decimal CostRate)
        {
            string[] ParamArray = { "ProdId", "LotId", "CostRate" };
            object[] ValueArray = { ProdId, LotId, CostRate };
            return GlobalConnection.ExecuteSPReturn("uspUpdateCostRate", ParamArray, ValueArray, ConnectionString);
        }
        #endregion


        #region 2018-07-04 Remarks
        public bool blInsertRemark(long FKSeriesID, long FKID, long FormID, string Remarks)
        {
            string[] ParamArray = { "FKSeriesID", "FKID", "FKFormID", "Remarks" };
            object[] ValueArray = { FKSeriesID, FKID, FormID, Remarks };
            // This overload is given 0M as an extra argument, and its result is converted to
            // Int64; any value above zero counts as success.
            return BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturn("uspInsertRemarks", ParamArray, ValueArray, 0M, ConnectionString)) > 0;
        }

        public System.Data.DataSet blGetRemark(long FKSeriesID, long FKID, long FormID)
        {
            string[] ParamArray = { "FKSeriesID", "FKID", "FKFormID" };
            object[] ValueArray = { FKSeriesID, FKID, FormID };
            return GlobalConnection.GetDataSet("uspGetRemarks", ParamArray, ValueArray, ConnectionString);
        }

        public long blIsRemarkExist(long FKSeriesID, long FKID, long FormID)
        {
            string[] ParamArray = { "FKSeriesID", "FKID", "FormID" };
            object[] ValueArray = { FKSeriesID, FKID, FormID };
            // Returns the ExecuteSPReturnId result converted to Int64. The parameter is named
            // FormID here, while the other remark calls use FKFormID.
            return BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturnId("uspISRemarkExist", ParamArray, ValueArray, new object(), ConnectionString));
        }

        public bool blDeleteRemark(long FKSeriesID, long FKID, long FormID)
        {
            string[] ParamArray = { "FKSeriesID", "FKID", "FKFormID" };
            object[] ValueArray = { FKSeriesID, FKID, FormID };
            return GlobalConnection.ExecuteSPReturn("uspDeleteRemark", ParamArray, ValueArray, ConnectionString);
        }
        #endregion

        #endregion

        /// <summary>
        /// Creates an instance of ClassName from this assembly, matching the name
        /// case-insensitively and passing ClassArgs to the matching constructor. It then calls the
        /// public method MethodName with MethodArgs and returns its result. Any failure goes to
        /// GlobalError and yields null. This covers an unknown class (null instance), a missing
        /// method, or an overloaded name that GetMethod cannot resolve.
        /// </summary>
        public object blGetMethodData(string ClassName, string MethodName, object[] ClassArgs, object[] MethodArgs)
        {
            Object obj = null;
            Object objReturn = null;
            try
            {
                obj = Assembly.GetExecutingAssembly().CreateInstance(ClassName, true, BindingFlags.Default, null, ClassArgs, null, null);
                objReturn = obj.GetType().GetMethod(MethodName).Invoke(obj, MethodArgs);
            }
            catch (System.Exception ex)
            {
                GlobalError.ErrorHandling("Exception", ex, true, ex.Message, "Open Form");
            }
            return objReturn;
        }

        public System.Data.DataSet blGetDataSet(String SPName, String[] ParamArray, object[] ValueArray)
        {
            return GlobalConnection.GetDataSet(SPName, ParamArray, ValueArray, ConnectionString);
        }

        /// <summary>
        /// Static, so one value is shared by every instance in the process.
        /// </summary>
        static internal bool IsWSAllow = true;
        protected IwsGeneralClient GetWebService()
        {
            
            // Each call builds a new client, which the caller then owns.
            BasicHttpBinding myBinding = new BasicHttpBinding();
            EndpointAddress endPointAddress = new EndpointAddress(objSystemDef.WebServiceUri);

            // Both size limits are raised to 400,000,000 bytes, so large responses are accepted
            // instead of failing on the binding's much lower default.
            myBinding.MaxBufferSize = 400000000;
            myBinding.MaxReceivedMessageSize = 400000000;

            // All four timeouts are ten minutes.
            myBinding.OpenTimeout = new TimeSpan(0, 10, 0);
            myBinding.CloseTimeout = new TimeSpan(0, 10, 0);
            myBinding.SendTimeout = new TimeSpan(0, 10, 0);
            myBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);

            IwsGeneralClient objWS = new IwsGeneralClient(myBinding, endPointAddress);
            return objWS;
        }

        /// <summary>
        /// Forwards with ReplaceComma false; a call with an int second argument lands here rather
        /// than in the bool overload.
        /// </summary>
        protected string FormatedStr(object str, int length)
        {
            return FormatedStr(str, false, length);
        }

        protected string FormatedStr(object str, bool ReplaceComma=false, int length = 0)
        {
            var OutStr = BrironexConvert.ToString(str);
            // Pipes and line breaks are always stripped, commas only when asked. For example,
            // "A|B,\nC" with ReplaceComma true and length 2 becomes "AB,C", then "ABC", then "AB".
            OutStr = OutStr.Replace("|", "").Replace("\r", "").Replace("\n", "");
            if (ReplaceComma) OutStr = OutStr.Replace(",", "");
            // A length of zero or less means no truncation, and a string shorter than length is
            // kept whole.
            if (length > 0)
            {
                if (OutStr.Length >= length)
                {
                    OutStr = OutStr.Substring(0, length);
                }
            }
            return OutStr;
        }
    }
}
