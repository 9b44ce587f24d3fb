/*
 * Looks up taxpayer registration details over HTTP and stores results through stored procedures.
 * blGetTaxPayer posts one GSTIN and deserializes a TaxPayer. blGetTaxPayerList turns the GSTIN
 * column of a party DataSet into a JSON array and gets a DataSet back. blUpdateGSTDetail and
 * blUpdateTaxPayerDtl write details to the database. Both HTTP methods share the WebURL base and
 * block until the whole response is read.
 */
using System;

using System.Data;
using GeneralClass;
using BrironexDataControls;
using System.Net;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BL.GST
{
    class blSearchTaxPayer : blGST
    {
        #region Constructor

        public blSearchTaxPayer() { }

        public blSearchTaxPayer(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }

        #endregion

        #region Variable
        /// <summary>
        /// Base address; each HTTP method appends its own endpoint name, Search or GetList.
        /// </summary>
        private string WebURL = "https://taxpayer.example/api/GSTDetails/";
        #endregion

        #region Methods

        /// <summary>
        /// Returns null when the reply contains INVALID in any letter case. A null GSTIN throws on
        /// ToUpper before any request is made.
        /// </summary>
        public TaxPayer blGetTaxPayer(string GSTIN)
        {
            TaxPayer Tp = null;
            GSTIN = GSTIN.ToUpper().Trim();
            // The body is a bare JSON string literal, so " ab12 " is sent as "AB12" with the
            // quotes included; no escaping is applied.
            string inputdata = "\"" + GSTIN + "\"";
            string serviceurl = WebURL + "Search";

            var request = (HttpWebRequest)WebRequest.Create(serviceurl);
            request.Method = "POST";
            request.ContentType = "application/json";

            //write json string into a stream
            var bytedata = System.Text.Encoding.ASCII.GetBytes(inputdata);
            // ASCII gives one byte per character, so ContentLength equals the character count; any
            // non-ASCII character is sent as '?'.
            request.ContentLength = bytedata.Length;
            var stream = request.GetRequestStream();
            stream.Write(bytedata, 0, bytedata.Length);

            //get response from httpwebrequest object
            var response = request.GetResponse();

            // Open the stream using a StreamReader for easy access.
            var reader = new StreamReader(response.GetResponseStream());
            // Read the content.
            var responseFromServer = reader.ReadToEnd();
            // Clean up the streams.
            reader.Close();
            stream.Close();

            // This is a substring match on the whole upper-cased body, so a reply that mentions
            // INVALID anywhere is treated as a rejection and leaves Tp null.
            if (responseFromServer.ToString().ToUpper().Contains("INVALID"))
            {
            }
            else
            {
                Tp = JsonConvert.DeserializeObject<TaxPayer>(responseFromServer);
            }
            return Tp;
        }

        /// <summary>
        /// Reads only the GSTIN column of the first table, and each row becomes {"GSTIN": value}
        /// through GSTDTL. An empty table posts an empty JSON array.
        /// </summary>
        public DataSet blGetTaxPayerList(DataSet dsPartyDtl)
        {
            List<GSTDTL> lstGSTDTL = new List<GSTDTL>();
            foreach (DataRow dr in dsPartyDtl.Tables[0].Rows)
            {
                GSTDTL objGSTDTL = new GSTDTL();
                objGSTDTL.GSTIN = BrironexConvert.ToString(dr["GSTIN"]);
                lstGSTDTL.Add(objGSTDTL);
            }
            var inputdata = Newtonsoft.Json.JsonConvert.SerializeObject(lstGSTDTL);
            var serviceurl = WebURL + "GetList";
            var request = (HttpWebRequest)WebRequest.Create(serviceurl);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Timeout = 600000; // 600000 milliseconds(MS) = 10 minutes

            //write json string into a stream
            var bytedata = System.Text.Encoding.ASCII.GetBytes(inputdata);
            request.ContentLength = bytedata.Length;
            var stream = request.GetRequestStream();
            stream.Write(bytedata, 0, bytedata.Length);

            //get response from httpwebrequest object
            var response = request.GetResponse();

            // Open the stream using a StreamReader for easy access.
            var reader = new StreamReader(response.GetResponseStream());
            // Read the content.

            var responseFromServer = reader.ReadToEnd();
            // Clean up the streams.
            reader.Close();
            stream.Close();
            // Newtonsoft maps a JSON object whose properties are arrays of row objects to a
            // DataSet with one table per property, so the reply must have that shape or
            // deserialization throws.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DataSet>(responseFromServer);
        }
        public DataSet blGetParty(string PartyType)
        {
            string[] strParam = { "PartyType" };
            Object[] objValues = { PartyType };
            return SystemClass.GlobalConnection.GetDataSet("uspGetPartyForGSTINUpd", strParam, objValues, ConnectionString);
        }

        /// <summary>
        /// Sends the whole DataSet to uspUpdateGSTDetail through SetAddDataXML. The user ID comes
        /// from the global SystemClass.General definition rather than from this instance's
        /// objSystemDef.
        /// </summary>
        public void blUpdateGSTDetail(DataSet dsDetail)
        {
            string[] strParam = { "FKUserID" };
            object[] strValue = { SystemClass.General.objSystemDef.UserID };
            SystemClass.GlobalConnection.SetAddDataXML("uspUpdateGSTDetail", dsDetail, strParam, strValue, ConnectionString);
        }

        /// <summary>
        /// Saves one taxpayer's details in a single procedure call. Names and values are paired by
        /// position, so both arrays must keep the same order.
        /// </summary>
        public void blUpdateTaxPayerDtl(string GSTIN, long FKStationID, string Pincode, string Address, DateTime IssueDate, bool IsComposition, string ContactPerson)
        {
            string[] strParam = { "GSTIN", "FKStationID", "Pincode", "Address", "IssueDate", "IsComposition", "ContactPerson", "FKUserID" };
            object[] strValue = { GSTIN, FKStationID, Pincode, Address, IssueDate, IsComposition, ContactPerson, SystemClass.General.objSystemDef.UserID };
            SystemClass.GlobalConnection.ExecuteSP("uspUpdateTaxPayerDtl", strParam, strValue, ConnectionString);
        }
        #endregion
    }

    public class GSTDTL
    {
        public string GSTIN { get; set; }
    }
}
