/*
 * Stores tax collection and deduction settings as key/value rows in the per-user system defaults,
 * checks a mailing status through a stored procedure, reports an API usage summary to a remote
 * JSON service and returns a master-data set. The two settings methods share one pattern. Each
 * reads the current user's defaults, then for each key either copies the existing row with its new
 * value or builds a new row. Those rows go into a fresh typed dataset, which is handed to the
 * shared save routine. Both rely on the user ID held in the global system definition, so that must
 * be set before they run.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace BL.Main
{
    internal partial class blGeneral : blBase
    {
        /// <summary>
        /// Writes ten TCS settings for the current user. When a key matches in the loaded defaults,
        /// the first match is updated in place and all its values, including its existing primary
        /// key, are copied into the new dataset. With no match, a row is built with a primary key
        /// of 0 and the current user as owner.
        /// </summary>
        public void blSaveTCSReg(string Password, DateTime AppliedFrom, DateTime RevisedFrom, decimal CurRateWithPAN, decimal CurRateWithoutPAN, decimal RevRateWithPAN, decimal RevRateWithoutPAN, decimal SalesLimit, long BHTCSCollected, long BHTCSPaid)
        {

            // Empty typed dataset that collects only the rows to save. The loaded defaults
            // themselves are never passed to the save call.
            DataSet dstemp = new BrironexDataControls.DataSets.dsSysDefaults();
            // Loaded only to look up existing keys and their IDs.
            DataSet dsSysDef = blGetSystemDefault(SystemClass.General.objSystemDef.UserID);

            // Key names in these filters must match the stored keys exactly, including the 'Wth'
            // spelling used for the with-PAN rates below. A mismatch finds nothing and builds a
            // second row with key 0.
            DataRow[] foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TCSPWD' ");
            if (foundRows.Length > 0)
            {
                // The value is set before ItemArray is read, so the copy carries the new value.
                // Reversing these two lines would save the old one.
                foundRows[0]["SysDefValue"] = Password;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TCSPWD";
                dr["SysDefValue"] = Password;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TCSCurrentDate' ");
            if (foundRows.Length > 0)
            {
                // Dates are turned into text through the shared converter before storing. The
                // rate, limit and ID parameters below are assigned without that step.
                foundRows[0]["SysDefValue"] = GeneralClass.BrironexConvert.ToDateTimeString(AppliedFrom);
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TCSCurrentDate";
                dr["SysDefValue"] = GeneralClass.BrironexConvert.ToDateTimeString(AppliedFrom);
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TCSRevisedDate' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = GeneralClass.BrironexConvert.ToDateTimeString(RevisedFrom);
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TCSRevisedDate";
                dr["SysDefValue"] = GeneralClass.BrironexConvert.ToDateTimeString(RevisedFrom);
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TCSCurrentRateWthPAN' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = CurRateWithPAN;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TCSCurrentRateWthPAN";
                dr["SysDefValue"] = CurRateWithPAN;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TCSCurrentRateWithoutPAN' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = CurRateWithoutPAN;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TCSCurrentRateWithoutPAN";
                dr["SysDefValue"] = CurRateWithoutPAN;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TCSRevisedRateWthPAN' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = RevRateWithPAN;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TCSRevisedRateWthPAN";
                dr["SysDefValue"] = RevRateWithPAN;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TCSRevisedRateWithoutPAN' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = RevRateWithoutPAN;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TCSRevisedRateWithoutPAN";
                dr["SysDefValue"] = RevRateWithoutPAN;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TCSSalesLimit' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = SalesLimit;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TCSSalesLimit";
                dr["SysDefValue"] = SalesLimit;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'BHTCSCollected' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = BHTCSCollected;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "BHTCSCollected";
                dr["SysDefValue"] = BHTCSCollected;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'BHTCSPaid' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = BHTCSPaid;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "BHTCSPaid";
                dr["SysDefValue"] = BHTCSPaid;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }



            // Marks every collected row Unchanged, so copied rows and newly built rows both reach
            // the save call in that state rather than as Added.
            dstemp.AcceptChanges();
            // Saving happens only here, after all keys are gathered, so an exception in any
            // earlier lookup stores none of them.
            blSetOnlySysDefault(dstemp, false);

        }
       
        /// <summary>
        /// Runs uspIsEmailSent with the two IDs and converts the first column of the first row to a
        /// bool. An empty result yields false, and only the first row is read if several come back.
        /// </summary>
        public bool blIsEmailSent(long ID, long FKSeriesID)
        {
            bool IsEmailSent = false;
            DataSet dsTemp = new DataSet();
            string[] RefName = { "ID", "FKSeriesID" };
            object[] obj = { ID, FKSeriesID };
            // Parameter names and values are passed as parallel arrays, so keep their order
            // aligned.
            dsTemp = SystemClass.GlobalConnection.GetDataSet("uspIsEmailSent", RefName, obj, ConnectionString);
            if (dsTemp.Tables[0].Rows.Count > 0)
            {
                IsEmailSent = GeneralClass.BrironexConvert.ToBoolean(dsTemp.Tables[0].Rows[0][0]);
            }
            return IsEmailSent;
        }

        /// <summary>
        /// Same pattern as the TCS method, for eight TDS keys with no revised date or revised
        /// rates. The parameter named SalesLimit is stored under the key TDSLimit, and the rate
        /// keys here carry no 'Current' prefix.
        /// </summary>
        public void blSaveTDSReg(string Password, DateTime AppliedFrom, decimal CurRateWithPAN, decimal CurRateWithoutPAN, decimal SalesLimit, long BHTDSCollected, long BHTDSDrNote, long BHTDSDeducted)
        {

            DataSet dstemp = new BrironexDataControls.DataSets.dsSysDefaults();
            DataSet dsSysDef = blGetSystemDefault(SystemClass.General.objSystemDef.UserID);

            // Each block updates or builds its row independently, so adding a key means adding one
            // more block before AcceptChanges.
            DataRow[] foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TDSPWD' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = Password;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TDSPWD";
                dr["SysDefValue"] = Password;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TDSCurrentDate' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = GeneralClass.BrironexConvert.ToDateTimeString(AppliedFrom);
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TDSCurrentDate";
                dr["SysDefValue"] = GeneralClass.BrironexConvert.ToDateTimeString(AppliedFrom);
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TDSRateWthPAN' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = CurRateWithPAN;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TDSRateWthPAN";
                dr["SysDefValue"] = CurRateWithPAN;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TDSRateWithoutPAN' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = CurRateWithoutPAN;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TDSRateWithoutPAN";
                dr["SysDefValue"] = CurRateWithoutPAN;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'TDSLimit' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = SalesLimit;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "TDSLimit";
                dr["SysDefValue"] = SalesLimit;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'BHTDSCollected' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = BHTDSCollected;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "BHTDSCollected";
                dr["SysDefValue"] = BHTDSCollected;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'BHTDSDrNote' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = BHTDSDrNote;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "BHTDSDrNote";
                dr["SysDefValue"] = BHTDSDrNote;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            foundRows = dsSysDef.Tables[0].Select("SysDefKey = 'BHTDSDeducted' ");
            if (foundRows.Length > 0)
            {
                foundRows[0]["SysDefValue"] = BHTDSDeducted;
                dstemp.Tables[0].Rows.Add(foundRows[0].ItemArray);
            }
            else
            {
                DataRow dr = dstemp.Tables[0].NewRow();
                dr["PKSysDefID"] = 0;
                dr["SysDefKey"] = "BHTDSDeducted";
                dr["SysDefValue"] = BHTDSDeducted;
                dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                dstemp.Tables[0].Rows.Add(dr);
            }

            // As in the TCS method, rows are accepted and then saved in one call after every key
            // is gathered.
            dstemp.AcceptChanges();
            blSetOnlySysDefault(dstemp, false);

        }

        /// <summary>
        /// Sends a usage summary to a remote JSON endpoint as a blocking POST. The machine key
        /// comes from the registration serial number in the global system definition, and the
        /// service type is fixed to RG. The reply is read but neither returned nor inspected, so
        /// the caller learns only whether an exception was thrown.
        /// </summary>
        public void blUploadApiDetail(int TotalRecords, int TotalDetailRecords, decimal TotalValue, string ServiceName, string Remarks)
        {
            // Anonymous object whose property names become the JSON field names, so renaming one
            // changes what the service receives.
            var DataAPI = new
            {
                username = "<USERNAME>",
                Password = "<PASSWORD>",
                MachineKey = SystemClass.General.objSystemDef.RegSrNo,
                TotalRecords = TotalRecords,
                TotalDetailRecords = TotalDetailRecords,
                TotalValue = TotalValue,
                ServiceName = ServiceName,
                ServiceType = "RG",
                Remarks = Remarks
            };

            var UriAPI = "http://www.crmservice.example/crmgeneralservice/wsGeneral.svc/APICallDetail";
            var webRequestAPI = (HttpWebRequest)WebRequest.Create(UriAPI);

            webRequestAPI.Method = "POST";
            webRequestAPI.ContentType = "application/json";
            var jsonstring = Newtonsoft.Json.JsonConvert.SerializeObject(DataAPI);
            // ASCII encoding turns any character outside that range, such as one in Remarks, into
            // '?'. The byte count here is what the declared content length must match.
            Byte[] byteArrayAPI = Encoding.ASCII.GetBytes(jsonstring);
            // Set before the request stream is opened. Writing a different number of bytes than
            // declared makes the request fail.
            webRequestAPI.ContentLength = byteArrayAPI.Length;
            Stream newStreamAPI = webRequestAPI.GetRequestStream();
            newStreamAPI.Write(byteArrayAPI, 0, byteArrayAPI.Length);
            // Sends the request and waits for the reply. An error status surfaces as a
            // WebException and skips the reads below.
            WebResponse webResponseAPI = webRequestAPI.GetResponse();
            var readerAPI = new StreamReader(webResponseAPI.GetResponseStream());
            var replyAPI = readerAPI.ReadToEnd();
            readerAPI.Close();
            newStreamAPI.Close();
        }
        /// <summary>
        /// Runs uspGetTrialAllMAster with no parameters and returns its result unchanged. The table
        /// layout depends on that procedure.
        /// </summary>
        public DataSet blGetAllMaster()
        {
            DataSet dsTemp = new DataSet();
            dsTemp = SystemClass.GlobalConnection.GetDataSet("uspGetTrialAllMAster", ConnectionString);
            return dsTemp;
        }
    }    
}
