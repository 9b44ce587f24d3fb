/*
 * Fetches transaction history page by page from a payment service and returns it as a single-table
 * DataSet. blViewData formats the dates and maps the status text to the service's code. It then
 * calls HistoryTransaction repeatedly with the returned page offset until the exact all-returned
 * code arrives or a code without a success or all-returned marker appears. A response may carry a
 * new activation code, which is stored in objSystemDef and saved through blSetActivationCode
 * before the next request. blGetRefNo separately looks up a stored reference number for an
 * invoice.
 */
using GeneralClass;
using JioBillingPos.POCO;
using JioMoneyDLL;
using System;
using System.Data;


namespace BL.Reports
{
    class blJioMoneyNotification: blReports
    {
        public blJioMoneyNotification() 
        {
        }
        public blJioMoneyNotification(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }


        public DataSet blViewData(DateTime FromDate, DateTime ToDate, string TransStatus, string Refno)
        {
            
            
            // The offset starts empty for the first page, and each response supplies the next one.
            string Offset = "";
            string Msg = "";
            // Day and month are zero-padded into day/month/year: day 5 of month 3 gives "05/03/"
            // followed by the year.
            string JMFromDt = FromDate.Day.ToString().PadLeft(2, '0') + "/" + FromDate.Month.ToString().PadLeft(2, '0') + "/" + FromDate.Year.ToString();
            string JMToDt = ToDate.Day.ToString().PadLeft(2, '0') + "/" + ToDate.Month.ToString().PadLeft(2, '0') + "/" + ToDate.Year.ToString();
            TransactionManagement objTran = new TransactionManagement();
            TransactionResponse objTranRes= null;
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            // Select starts false on every row; all other columns are untyped string columns.
            dt.Columns.Add("Select", typeof(Boolean));
            dt.Columns.Add("CustomerName");
            dt.Columns.Add("CustId");
            dt.Columns.Add("AuthCode");
            dt.Columns.Add("TransactionAmount");
            dt.Columns.Add("TransClass");
            dt.Columns.Add("Status");
            dt.Columns.Add("InvoiceNumber");
            dt.Columns.Add("IssuerInstitution");
            dt.Columns.Add("Date");
            dt.Columns.Add("CardType");
            dt.Columns.Add("MasBatchId");
            dt.Columns.Add("Time");
            dt.Columns.Add("Rrefno");
            dt.Columns.Add("TransType");
            dt.Columns.Add("PrimaryKey");
            dt.Columns.Add("TransactionDisposition");
            dt.Columns.Add("Mid");
            dt.Columns.Add("Tid");
            dt.Columns.Add("Transid");
            dt.Columns.Add("CardNumber");
            dt.Columns.Add("MobileNumber");
            dt.Columns.Add("EmailID");
            // "Success" maps to "1", "Fail" to "2", and any other text, including null, to an
            // empty string.
            if(TransStatus=="Success") TransStatus = "1";
            else if(TransStatus == "Fail") TransStatus = "2";
            else TransStatus = "";
            try
            {
                while (Msg != "RPSL_NAVI_BUS_RETURNED_ALL_001")
                {
                    objTranRes = objTran.HistoryTransaction(objSystemDef.JMMerchantID, objSystemDef.JMTerminalID, objSystemDef.JMActivationCode, JMFromDt, JMToDt, Offset, Refno, "", "", TransStatus, "");
                    // The new code must be saved before the next pass, because the next request
                    // reads objSystemDef.JMActivationCode.
                    if (!string.IsNullOrWhiteSpace(objTranRes.NewActivationCode))
                    {
                        objSystemDef.JMActivationCode = objTranRes.NewActivationCode;
                        blSetActivationCode();
                    }
                    foreach (TransactionList dr in objTranRes.transactionList)
                    {
                        // The 23 values match the 23 columns by position; MobileNumber and EmailID
                        // are filled with empty strings.
                        dt.Rows.Add(false, dr.CustomerName, dr.CustId, dr.AuthCode, dr.TransactionAmount, dr.TransClass, dr.Status, dr.InvoiceNumber, dr.IssuerInstitution, dr.Date,
                                    dr.CardType, dr.MasBatchId, dr.Time, dr.RrefNo, dr.TransType, dr.PrimaryKey, dr.TransactionDisposition, dr.Mid, dr.Tid, dr.Transid, dr.CardNumber, "", "");
                    }
                    Offset = objTranRes.PageOffset;
                    Msg = objTranRes.MessageCode;
                    // Any code lacking both markers ends the loop and keeps the rows already
                    // gathered. A code containing the all-returned text that is not the exact _001
                    // code keeps the loop going.
                    if (!Msg.Contains("RPSL_NAVI_BUS_SUCCESS") && !Msg.Contains("RPSL_NAVI_BUS_RETURNED_ALL")) 
                    {
                        break;
                    }
                }

            }
            catch (Exception Ex)
            {
                // The error is logged with code 100 and a caption, then rethrown, so any rows
                // gathered so far are not returned.
                SystemClass.GlobalError.ErrorHandling(100, Ex, true, Ex.Message, "JioMoney History");
                throw Ex;
            }

            ds.Tables.Add(dt);
            return ds;
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "DateRange", 100, 100);
            // Only the date range control is added, and ParamCount is set to 2.
            ParamCount = 2;
        }
        public void blSetActivationCode()
        {
            // Saves the current activation code under the key "JMActivationCode" together with the
            // user ID, so a later session starts with the latest code.
            string[] parameterList = new string[] { "SysDefKey", "SysDefValue", "FKUserID" };
            object[] valueList = new object[] { "JMActivationCode",objSystemDef.JMActivationCode,objSystemDef.UserID };
            SystemClass.GlobalConnection.ExecuteSP("uspSetSysDefByKey", parameterList, valueList, ConnectionString);
        }
        /// <summary>
        /// Looks up the reference number for an invoice within a date range. If no value is found,
        /// it returns whatever BrironexConvert.ToString gives for that result.
        /// </summary>
        public string blGetRefNo(string InvoiceNo,DateTime FromDate, DateTime ToDate)
        {
            string[] parameterList = new string[] { "InvoiceNo","FromDate","ToDate" };
            object[] valueList = new object[] { InvoiceNo,FromDate,ToDate };
            return BrironexConvert.ToString(SystemClass.GlobalConnection.GetScallerValue("UspGetRefNoByInvoiceNo", parameterList, valueList, ConnectionString));
        }

    }
}
