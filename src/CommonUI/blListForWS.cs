/*
 * Service-side provider of customer, product, SKU and colour lists. During construction
 * SetDefaults reads the caller's details from the headers of the current service operation. It
 * tries a string-array header first and falls back to XML-node headers, and takes the user ID from
 * whichever form is found. It then loads that user's system defaults into objSystemDef. The list
 * methods depend on this order, because they send objSystemDef.UserLocationID, which is only set
 * once the defaults are loaded. Each list method maps its arguments onto a stored procedure and
 * returns the dataset it produces.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.Xml;
using BL.Main;
using GeneralClass;
using BrironexDataControls.DataSets;
using System.Xml.Serialization;
using System.Data.OleDb;
using SystemClass;
using ErrorClass;

namespace BL.CommonUI
{
    class blListForWS : blBase
    {
        public blListForWS()
        {
            SetDefaults();
        }
        public blListForWS(String ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            String SConnn = "";
            String SServerName = "";

            String[] LocalConnection = null;
            try
            {
                // The first attempt reads the ConnectionString header as a string array. Any
                // failure, such as a missing header or no current operation context, is swallowed
                // and leaves the value null.
                LocalConnection = OperationContext.Current.IncomingMessageHeaders.GetHeader<String[]>("ConnectionString", "http://services.example");
            }
            catch { };

            XmlNode[] LocalConnectionXML = null;
            try
            {
                // The second attempt reads the same header as XML nodes, again leaving null on any
                // failure.
                LocalConnectionXML = OperationContext.Current.IncomingMessageHeaders.GetHeader<XmlNode[]>("ConnectionString", "http://services.example");
            }
            catch { };

            // The string-array form wins when both reads succeed. If neither succeeds,
            // objSystemDef.UserID keeps its existing value.
            if (LocalConnection != null)
            {
                SConnn = LocalConnection[0];
                SServerName = LocalConnection[1];
                // The array is expected to hold at least five elements. Element 4 carries the user
                // ID.
                objSystemDef.UserID = BrironexConvert.ToInt64(LocalConnection[4]);
            }
            else if (LocalConnectionXML != null)
            {
                // With XML headers, each value is taken from the OuterXml of the first node.
                SConnn = LocalConnectionXML[0].OuterXml;
                // These two extra header reads are not wrapped in try blocks, so any failure here
                // escapes from the constructor.
                XmlNode[] LocalServerName = OperationContext.Current.IncomingMessageHeaders.GetHeader<XmlNode[]>("UserName", "http://services.example");
                SServerName = LocalServerName[0].OuterXml;
                XmlNode[] FKUserID = OperationContext.Current.IncomingMessageHeaders.GetHeader<XmlNode[]>("FKUserID", "http://services.example");
                objSystemDef.UserID = BrironexConvert.ToInt64(FKUserID[0].OuterXml);
            }

            DataSet dsSysDef = new DataSet();
            String[] ParamName = { "FKUserID" };
            Object[] ParamValue = { objSystemDef.UserID };
            // Loads the defaults for the user ID found above, using the base connection string.
            GlobalConnection.GetDataSet(dsSysDef, "uspSysDefaultGet", ParamName, ParamValue, ConnectionString);
            // Copies the loaded defaults into objSystemDef, which the list methods below read,
            // including UserLocationID.
            General.SetSysDefToGeneral(dsSysDef, objSystemDef.UserID, objSystemDef);
           
            dsSysDef = null;
        }

        public DataSet blGetCustomerList(Object TranDate)
        {
            string[] ParamName = { "TranDate", "UserLocation" };
            // If TranDate converts to DateTime.MinValue or earlier, for example when it is unset,
            // null is sent instead of the raw value. Any other value is sent as the caller gave
            // it.
            Object[] ParamValue = { BrironexConvert.ToDateTime(TranDate) <= DateTime.MinValue ? null : TranDate, objSystemDef.UserLocationID };
            return GlobalConnection.GetDataSet("uspGetCustomerListWS", ParamName, ParamValue, ConnectionString);
        }

        /// <summary>
        /// The category ID is taken as a string and sent unchanged, alongside the user's location
        /// from the loaded defaults.
        /// </summary>
        public DataSet blGetProductList(string FKProdCatgID, Object TranDate, long FKMktGroupID,long FKSeriesID)
        {
            string[] ParamName = { "FKProdCatgID", "TrnDate", "UserLocation","FKMktGroupID","FKSeriesID" };
            Object[] ParamValue = { FKProdCatgID, BrironexConvert.ToDateTime(TranDate) <= DateTime.MinValue ? null : TranDate, objSystemDef.UserLocationID,FKMktGroupID,FKSeriesID };
            return GlobalConnection.GetDataSet("uspGetProductListWS", ParamName, ParamValue, ConnectionString);
        }

        /// <summary>
        /// Unlike the other list methods, this one sends TrnDate without the MinValue check and
        /// sends no user location. The location comes only from FKLocationID.
        /// </summary>
        public DataSet blGetSKUList(long FKProdCatgID, long FKMktGroupID, object TrnDate,long FKSeriesID,long FKLocationID,long FKProdID, bool ZeroQty)
        {
            string[] ParamName = { "FKProdCatgID", "FKMktGroupID", "TrnDate","FKSeriesID","FKLocationID","FKProdID", "ZeroQty" };
            Object[] ParamValue = { FKProdCatgID, FKMktGroupID, TrnDate,FKSeriesID,FKLocationID,FKProdID, ZeroQty };
            return GlobalConnection.GetDataSet("uspGetSKUList", ParamName, ParamValue, ConnectionString);
        }

        /// <summary>
        /// Same parameters and date handling as blGetProductList, but it calls the colour list
        /// procedure.
        /// </summary>
        public DataSet blGetProdColorList(string FKProdCatgID, Object TranDate, long FKMktGroupID, long FKSeriesID)
        {
            string[] ParamName = { "FKProdCatgID", "TrnDate", "UserLocation", "FKMktGroupID", "FKSeriesID" };
            Object[] ParamValue = { FKProdCatgID, BrironexConvert.ToDateTime(TranDate) <= DateTime.MinValue ? null : TranDate, objSystemDef.UserLocationID, FKMktGroupID, FKSeriesID };
            return GlobalConnection.GetDataSet("uspGetProdColorList", ParamName, ParamValue, ConnectionString);
        }
    }
}
