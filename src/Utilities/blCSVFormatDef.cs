using System;
using System.Collections.Generic;

using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Utilities
{
    class blCSVFormatDef : blBase
    {
        #region Constructors

        /// <summary>
        /// Constructor with out parameter
        /// </summary>
        public blCSVFormatDef()
        {
        }

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="ConnectionString">Parameter to for connection</param>
        public blCSVFormatDef(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #endregion
        #region CSV format definition

        /// <summary>
        /// Save the Detail of CSV format definition in the database
        /// </summary>
        /// <param name="dsSaveData">DataSet Value Oblect That Contain Definition Detail</param>
        /// <returns>Returns the status true or false</returns>
        public bool blSaveCSVFormatDef(DataSet dsSaveData)
        {
            // Mode is 'E' when the header already has a positive PKCSVFormatDefID, otherwise 'A';
            // both table 0 and table 1 need at least one row.
            long Test = GlobalConnection.SetAddDataXML("uspCSVFormatDefAddUpdate", dsSaveData, (BrironexConvert.ToInt64(dsSaveData.Tables[0].Rows[0]["PKCSVFormatDefID"]) > 0 ? 'E' : 'A'),
                      BrironexConvert.ToInt64(dsSaveData.Tables[1].Rows[0]["FKCSVFormatDefID"]), "tblCSVFormatDef_Mas", ConnectionString);
            return (Test > 0);
        }

        /// <summary>
        /// Validate The Detail
        /// </summary>
        /// <param name="dsSaveData">DataSet Value Oblect That Contain Definition Detail</param>
        /// <returns></returns>
        public string blValiData(DataSet dsSaveData)
        {
            // Rows with no field, no line and no map are marked ModeForm 2 and skipped by the
            // final check; the rest are linked to the header ID.
            foreach (DataRow dr in dsSaveData.Tables[1].Rows)
            {
                // This loop reads header row 0 before the empty-detail check below, so a missing
                // header row throws here.
                if (BrironexConvert.ToString(dr["BrironexField"]).Length == 0 && BrironexConvert.ToString(dr["LineID"]).Length == 0 && dr["MapFieldID"] == DBNull.Value)
                {                    
                    dr["ModeForm"] = 2;
                    continue;
                }
                else
                {
                    dr["FKCSVFormatDefID"] = dsSaveData.Tables[0].Rows[0]["PKCSVFormatDefID"];
                }
            }
            if (BrironexConvert.ToString(dsSaveData.Tables[0].Rows[0]["Format"]).Trim().Length == 0)
            {
                return ("FormatName Empty");
            }
            if (dsSaveData.Tables[1].Rows.Count == 0)
            {
                return ("Detail Not Exist");
            }
            // Any kept detail row lacking BrironexFieldID or MapFieldID makes the data invalid.
            if (dsSaveData.Tables[1].Select("(Isnull(BrironexFieldID,-1)=-1 Or Isnull(MapFieldID,-1)=-1) And IsNull(ModeForm,0)<>2").Length !=0)
            {
                return ("Detail Not Proper");
            }
            
            // An empty string means the data passed validation; any other value is the reason it
            // failed.
            return "";
        }

        /// <summary>
        /// Delete the detail of CSV format from the database
        /// </summary>
        /// <param name="PKCSVFormatDefID">Auto Generated ID of the CSV format </param>
        public void blDeleteCSVFormatDef(long PKCSVFormatDefID)
        {
            string[] ParamName = { "PKCSVFormatDefID" };
            object[] ParamValue = new object[] { PKCSVFormatDefID };
            GlobalConnection.ExecuteSPReturn("uspCSVFormatDefDelete", ParamName, ParamValue, ConnectionString);
        }

        /// <summary>
        /// Get The CSV format Detail From database by Auto generated ID
        /// </summary>
        /// <param name="PKCSVFormatDefID">Auto Generated ID of the CSV format </param>
        /// <returns>DataSet Value Oblect That </returns>
        public DataSet blGetCSVFormatDef(long PKCSVFormatDefID)
        {
            string DbName =  SystemClass.General.gblstrDBName;
            DataSet ds = new DataSet();
            string[] ParamName = { "PKCSVFormatDefID" };
            object[] ParamValue = new object[] {PKCSVFormatDefID};
            ds = GlobalConnection.GetDataSet("uspCSVFormatDefGet", ParamName, ParamValue, ConnectionString);
            ds.Tables[0].TableName = "Transaction";
            ds.Tables[1].TableName = "Detail";          
            return ds;

        }

        #endregion



        #region Price List Definition

        /// <summary>
        /// Save the Detail of CSV format definition in the database
        /// </summary>
        /// <param name="dsSaveData">DataSet Value Oblect That Contain Definition Detail</param>
        /// <returns>Returns the status true or false</returns>
        public bool blSavePriceListDef(DataSet dsSaveData)
        {
            // Price lists use the same procedure and master table as CSV formats.
            long Test = GlobalConnection.SetAddDataXML("uspCSVFormatDefAddUpdate", dsSaveData, (BrironexConvert.ToInt64(dsSaveData.Tables[0].Rows[0]["PKCSVFormatDefID"]) > 0 ? 'E' : 'A'),
                      BrironexConvert.ToInt64(dsSaveData.Tables[1].Rows[0]["FKCSVFormatDefID"]), "tblCSVFormatDef_Mas", ConnectionString);
            return (Test > 0);
        }

        /// <summary>
        /// Validate The Detail
        /// </summary>
        /// <param name="dsSaveData">DataSet Value Oblect That Contain Definition Detail</param>
        /// <returns></returns>
        public string blPriceListValiData(DataSet dsSaveData)
        {
            foreach (DataRow dr in dsSaveData.Tables[1].Rows)
            {
                if (BrironexConvert.ToString(dr["BrironexField"]).Length == 0 && BrironexConvert.ToString(dr["LineID"]).Length == 0 && dr["MapFieldID"] == DBNull.Value)
                {
                    dr["ModeForm"] = 2;
                    continue;
                }
                else
                {
                    dr["FKCSVFormatDefID"] = dsSaveData.Tables[0].Rows[0]["PKCSVFormatDefID"];
                }
            }
            if (BrironexConvert.ToString(dsSaveData.Tables[0].Rows[0]["Format"]).Trim().Length == 0)
            {
                return ("FormatName Empty");
            }
            if (dsSaveData.Tables[1].Rows.Count == 0)
            {
                return ("Detail Not Exist");
            }
            if (dsSaveData.Tables[1].Select("(Isnull(BrironexFieldID,-1)=-1 Or Isnull(MapFieldID,-1)=-1) And IsNull(ModeForm,0)<>2").Length != 0)
            {
                return ("Detail Not Proper");
            }

            return "";
        }

        /// <summary>
        /// Delete the detail of CSV format from the database
        /// </summary>
        /// <param name="PKPriceListDefID">Auto Generated ID of the CSV format </param>
        public void blDeletePriceListDef(long PKPriceListDefID)
        {
            string[] ParamName = { "PKCSVFormatDefID" };
            object[] ParamValue = new object[] { PKPriceListDefID};
            GlobalConnection.ExecuteSPReturn("uspCSVFormatDefDelete", ParamName, ParamValue, ConnectionString);
        }

        /// <summary>
        /// Get The CSV format Detail From database by Auto generated ID
        /// </summary>
        /// <param name="PKPriceListDefID">Auto Generated ID of the CSV format </param>
        /// <returns>DataSet Value Oblect That </returns>
        public DataSet blGetPriceListDef(long PKPriceListDefID)
        {
            string DbName = SystemClass.General.gblstrDBName;
            DataSet ds = new DataSet();
            string[] ParamName = { "PKCSVFormatDefID" };
            object[] ParamValue = new object[] { PKPriceListDefID };
            // Calls the same procedure as blGetCSVFormatDef, only with different letter case in
            // the name.
            ds = GlobalConnection.GetDataSet("uspCSVFormatdefGet", ParamName, ParamValue, ConnectionString);
            ds.Tables[0].TableName = "Transaction";
            ds.Tables[1].TableName = "Detail";
            return ds;

        }

        #endregion
    }
}
