/*
 * Defines JSON-shaped classes for e-way bill responses, plus a report class that turns a saved
 * error-report JSON file into a DataSet. blViewData reads the file, deserializes it into
 * RootObject and writes rows into a seven-column table built from the error report's b2b entries.
 * When the error report section is missing, it emits a single row that carries an improper-JSON
 * message instead. SetColumnList registers the display columns after the base list is set.
 */
using Azure;
using EInvSchemas;
using Newtonsoft.Json;
using QrInvoicing;
using SystemClass;
using System.Collections.Generic;
using System.Data;
using Microsoft.Win32;
using ErrorClass;
using GeneralClass;

namespace BL.Reports
{
    /// <summary>
    /// Property names are written like the JSON keys so Newtonsoft can bind them by name without
    /// attributes.
    /// </summary>
    public class EwayData
    {
        public NicResponseData nic_response_data { get; set; }
        public string qr_image_b64_encoded { get; set; }
        public string nic_gen_mode { get; set; }
        public string nic_response_created_date { get; set; }
        public NicRequestPayload nic_request_payload { get; set; }
        public string nic_document_status_created_date { get; set; }
        public string nic_response_status { get; set; }
        /// <summary>
        /// Typed as object, so Newtonsoft keeps whatever JSON appears here as a JToken rather than
        /// a fixed class.
        /// </summary>
        public object InfoDtls { get; set; }
        public string nic_status { get; set; }
        public NicResponsePlaintextJson nic_response_plaintext_json { get; set; }
    }

    #region RESPEWAY CLASSES

    public class RespEwayData
    {
        public string nic_document_status_created_date { get; set; }
        public string nic_response_status { get; set; }
        public RespEwayNicResponsePlaintextJson nic_response_plaintext_json { get; set; }
        public string nic_gen_mode { get; set; }
        public string nic_response_created_date { get; set; }
        public RespEwayNicRequestPayload nic_request_payload { get; set; }
    }

    public class RespEwayNicResponsePlaintextJson
    {
        public string EwbValidTill { get; set; }
        public long EwbNo { get; set; }
        public string EwbDt { get; set; }
    }
    /// <summary>
    /// Envelope of an e-way bill response: an error flag and message next to the status and the
    /// data payload.
    /// </summary>
    public class RespEway
    {
        public bool error { get; set; }
        public string message { get; set; }
        public string status { get; set; }
        public RespEwayData data { get; set; }
    }

    #endregion
    internal class blErrorData : blReports
    {
        public blErrorData()
        {
        }

        /// <summary>
        /// Passes the connection and system settings straight to blReports.
        /// </summary>
        public blErrorData(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        /// <summary>
        /// Builds the result table in memory from the JSON file alone; the database is not read.
        /// </summary>
        public DataSet blViewData(string FileName)
        {
            DataSet DS = new DataSet();
            DataTable Dt = new DataTable();
            Dt.Columns.Add("CTIN");
            Dt.Columns.Add("DATE");
            Dt.Columns.Add("ENTRYNO");
            Dt.Columns.Add("VALUE");
            Dt.Columns.Add("INV_TYPE");
            Dt.Columns.Add("ERROR_MESSAGE");
            Dt.Columns.Add("ERROR_CD");
            string Data = System.IO.File.ReadAllText(FileName);
            var data = JsonConvert.DeserializeObject<RootObject>(Data);

            // A null error_report makes the whole file count as improper, while a null b2b list
            // just leaves the table empty.
            if (data.error_report != null)
            {
                foreach (var b2 in data.error_report.b2b ?? new List<B2b>())
                {
                    DataRow dr = Dt.NewRow();
                    dr["CTIN"] = BrironexConvert.ToString(b2.ctin);
                    dr["ERROR_CD"] = BrironexConvert.ToString(b2.error_cd);
                    dr["ERROR_MESSAGE"] = BrironexConvert.ToString(b2.error_msg);
                    foreach (var inv in b2.inv)
                    {
                        dr["DATE"] = BrironexConvert.ToString(inv.idt);
                        // DataRow column lookup ignores case, so "EntryNo" resolves to the ENTRYNO
                        // column.
                        dr["EntryNo"] = BrironexConvert.ToString(inv.inum);
                        dr["VALUE"] = BrironexConvert.ToString(inv.val);
                        dr["INV_TYPE"] = BrironexConvert.ToString(inv.inv_typ);
                    }
                    Dt.Rows.Add(dr);
                }
            }
            else
            {
                DataRow dr = Dt.NewRow();
                // The message goes into ERROR_CD, and every other column of this single row stays
                // empty.
                dr["ERROR_CD"] = GlobalError.GetMessage("ImproperJson");
                Dt.Rows.Add(dr);
            }
            DS.Tables.Add(Dt);
            return DS;
        }

        /// <summary>
        /// The base list is set first; Ctr++ then gives CTIN position 0, DATE 1, ENTRYNO 2,
        /// ERROR_MESSAGE 3 and ERROR_CD 4, while VALUE and INV_TYPE are filled in blViewData but
        /// not listed here.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            int Ctr = 0;
            base.SetColumnList(ReportFlag);
            AddStringColumn("CTIN", "CTIN", 50, true, true, Ctr++, 'x', false);
            AddStringColumn("DATE", "DATE", 50, true, true, Ctr++, 'x', false);
            AddStringColumn("ENTRYNO", "EntryNo", 50, true, true, Ctr++, 'x', false);
            AddStringColumn("ERROR_MESSAGE", "ERROR_MESSAGE", 50, true, true, Ctr++, 'x', false);
            AddStringColumn("ERROR_CD", "ERROR_CD", 50, true, true, Ctr++, 'x', false);
        }
    }
}
