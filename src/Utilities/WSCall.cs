using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace BL.Utilities
{
    /// <summary>
    /// Calls one method of a SOAP web service: the parameters go in a SOAP 1.1 envelope posted to
    /// the service URL, the reply is kept beside the program as MethodName_Response.txt and the
    /// text of its MethodNameResult element is returned in ResultString. A failure leaves its
    /// message in ErrorStr.
    /// </summary>
    public class WSCall
    {
        private string Url = "";
        private string MethodName = "";
        /// <summary>The service namespace; the SOAPAction header is this followed by the method name.</summary>
        public string SoapAction = "";
        public Dictionary<string, string> Param = new Dictionary<string, string>();
        public string ResultString = "";
        public string ErrorStr = "";

        public WSCall() { }

        public WSCall(string Url, string MethodName)
        {
            this.Url = Url;
            this.MethodName = MethodName;
        }

        /// <summary>Builds the envelope; with Encode the parameter values are escaped as XML text.</summary>
        private string GetEnvelope(bool Encode)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb.Append("<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">");
            sb.Append("<soap:Body><" + MethodName + " xmlns=\"" + SoapAction + "\">");
            foreach (KeyValuePair<string, string> p in Param)
            {
                sb.Append("<" + p.Key + ">" + (Encode ? SecurityElement.Escape(p.Value) : p.Value) + "</" + p.Key + ">");
            }
            sb.Append("</" + MethodName + "></soap:Body></soap:Envelope>");
            return sb.ToString();
        }

        /// <summary>Posts the call. ShowAlert is the screen's choice to show ErrorStr; no message is shown here.</summary>
        public void Invoke(bool Encode = true, bool ShowAlert = false)
        {
            ErrorStr = "";
            ResultString = "";
            try
            {
                string action = SoapAction.EndsWith("/") ? SoapAction + MethodName : SoapAction + "/" + MethodName;
                byte[] body = Encoding.UTF8.GetBytes(GetEnvelope(Encode));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "POST";
                request.ContentType = "text/xml; charset=utf-8";
                request.Headers.Add("SOAPAction", "\"" + action + "\"");
                request.ContentLength = body.Length;
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(body, 0, body.Length);
                }
                string reply;
                using (WebResponse response = request.GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    reply = sr.ReadToEnd();
                }
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + MethodName + "_Response.txt", reply);
                ResultString = ReadResult(reply);
            }
            catch (Exception ex)
            {
                ErrorStr = ex.Message;
            }
        }

        /// <summary>The text of the MethodNameResult element of a reply, "" when it has none.</summary>
        private string ReadResult(string Reply)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Reply);
            XmlNode node = doc.SelectSingleNode("//*[local-name()='" + MethodName + "Result']");
            return node != null ? node.InnerText : "";
        }
    }
}
