/*
 * Business-layer wrapper around stored procedures for transaction, print, barcode and master logs,
 * and for exported and imported XML records. Each method builds parallel name and value arrays and
 * passes them to GlobalConnection with the inherited ConnectionString, and several add the session
 * user from objSystemDef. The import and export listings merge local rows with rows fetched from a
 * web service and stamp the remote rows with DataFlag 'C'. That flag is later passed to
 * blGetImportXML, blCancelExportedXML and blSetProcessed to choose between the local database and
 * the web service. Remote calls are skipped when RegSrNo equals any of three fixed codes, and
 * remote exceptions go to GlobalError instead of reaching the caller.
 */
#region Namespaces

using System;
using System.Data;
using System.Data.SqlTypes;
using GeneralClass;
using SystemClass;

#endregion

namespace BL.Utilities
{
    internal class blLog: blBase
    {
        #region Constructors

        public blLog() { }

        /// <summary>
        /// Hands the connection string and session objects to blBase; the methods below read them
        /// back as ConnectionString and objSystemDef.
        /// </summary>
        public blLog(string ConnectionString,
                      SystemClass.SystemDef  objSystemDef,
                      SystemClass.ReturnTypes  objReturnTypes)
                        : base(ConnectionString, objSystemDef, objReturnTypes) { }

        #endregion

        #region Methods

        /// <summary>
        /// Writes one transaction log entry, with IsTranDelete passed through as a flag. Key fields
        /// come from the first row of the first table, and the whole dataset goes along as XML.
        /// </summary>
        public void blSetTranLog(DataSet dsTranLog, bool IsTranDelete)
        {
            // A null dataset, one with no tables, or an empty first table writes nothing and
            // raises no error.
            if (dsTranLog != null && dsTranLog.Tables.Count > 0 && dsTranLog.Tables[0].Rows.Count > 0)
            {
                DataRow rTranLog = dsTranLog.Tables[0].Rows[0];
                long FKSeriesID, FKID, FKUserID;
                string EntryNo,XML;
                DateTime EntryDate, DATE_MODIFIED;
                FKSeriesID = BrironexConvert.ToInt64(rTranLog["FKSeriesID"]);
                // FKID is read by position from column 0, not by name, so the first column of the
                // table must hold the transaction key.
                FKID = BrironexConvert.ToInt64(rTranLog[0]);
                EntryNo = BrironexConvert.ToString(rTranLog["EntryNo"]);
                EntryDate = BrironexConvert.ToDateTime(rTranLog["EntryDate"]);
                // GetXml serializes every table and row in the dataset, not only the row read
                // above.
                XML = dsTranLog.GetXml();                
                FKUserID = BrironexConvert.ToInt64(rTranLog["FKUserID"]);
                DATE_MODIFIED = BrironexConvert.ToDateTime(rTranLog["DATE_MODIFIED"]);
                // Names and values are matched by index. The row's own user and modified date go
                // to pFKUserID and pDATE_MODIFIED, and FKUserID receives the logged-in session
                // user.
                String[] Param = { "AddData", "FKSeriesID", "FKID", "EntryNo", "EntryDate", "IsTranDelete", "pFKUserID", "pDATE_MODIFIED", "FKUserID" };
                Object[] ParamValue = { XML, FKSeriesID, FKID, EntryNo, EntryDate, IsTranDelete, FKUserID, DATE_MODIFIED, objSystemDef.UserID };
                GlobalConnection.ExecuteSPReturn("uspTranLogAddUpd", Param, ParamValue, ConnectionString);
            }
        }
        /// <summary>
        /// Sends the whole barcode-print dataset as XML, stamped with the session user. The guard
        /// skips null or empty input the same way blSetTranLog does.
        /// </summary>
        public void blSetPrintBarcodeLog(DataSet dsPrintBarcodeLog)
        {
            if (dsPrintBarcodeLog != null && dsPrintBarcodeLog.Tables.Count > 0 && dsPrintBarcodeLog.Tables[0].Rows.Count > 0)
            {
                             
                string XML;
                XML = dsPrintBarcodeLog.GetXml();
              
                String[] Param = { "AddData", "FKUserID" };
                Object[] ParamValue = { XML,  objSystemDef.UserID };
                GlobalConnection.ExecuteSPReturn("uspPrintBarcodeLogAddUpd", Param, ParamValue, ConnectionString);                
            }
        }

        /// <summary>
        /// Removes transaction log entries for the date range and returns the boolean that
        /// ExecuteSPReturn reports. The three delete methods below use the same two-parameter
        /// pattern against other procedures.
        /// </summary>
        public bool blDeleteTranLog(DateTime FromDate, DateTime ToDate)
        {
            string[] Param = { "FromDate", "ToDate" };
            object[] ParamValue = { FromDate, ToDate };

            return GlobalConnection.ExecuteSPReturn("uspTranLogDelete", Param, ParamValue, ConnectionString);
        }

        public bool blDeletePrintTranLog(DateTime FromDate, DateTime ToDate)
        {
            string[] Param = { "FromDate", "ToDate" };
            object[] ParamValue = { FromDate, ToDate };

            return GlobalConnection.ExecuteSPReturn("uspPrintTranLogDelete", Param, ParamValue, ConnectionString);
        }
        public bool blDeletePrintBarcodeLog(DateTime FromDate, DateTime ToDate)
        {
            string[] Param = { "FromDate", "ToDate" };
            object[] ParamValue = { FromDate, ToDate };

            return GlobalConnection.ExecuteSPReturn("uspPrintBarcodeLogDelete", Param, ParamValue, ConnectionString);
        }

        public bool blDeleteMasterLog(DateTime FromDate, DateTime ToDate)
        {
            string[] Param = { "FromDate", "ToDate" };
            object[] ParamValue = { FromDate, ToDate };

            return GlobalConnection.ExecuteSPReturn("uspMasterLogDelete", Param, ParamValue, ConnectionString);
        }

        /// <summary>
        /// pUserID and nUserID are sent as two separate user filters next to the date range and
        /// FilterSeries. The caller receives whatever tables the procedure returns.
        /// </summary>
        public DataSet blGetTranLog(DateTime DateFrom, DateTime DateUpTo, long pUserID, long nUserID, string FilterSeries)
        {
            DataSet dsTran = new DataSet();

            string[] Param = { "DateFrom", "DateUpTo", "pUserID", "nUserID", "FilterSeries" };
            object[] ParamValue = { DateFrom, DateUpTo, pUserID, nUserID, FilterSeries };

            // The DataSet created above is replaced by the one GetDataSet returns.
            dsTran = GlobalConnection.GetDataSet("uspTranLogGet", Param, ParamValue, ConnectionString);

            return dsTran;
        }

        public DataSet blGetPrintTranLog(DateTime DateFrom, DateTime DateUpTo, long UserID)
        {
            DataSet dsPrintTran = new DataSet();

            string[] Param = { "DateFrom", "DateUpTo", "UserID" };
            object[] ParamValue = { DateFrom, DateUpTo, UserID };

            dsPrintTran = GlobalConnection.GetDataSet("uspPrintTranLogGet", Param, ParamValue, ConnectionString);

            return dsPrintTran;
        }
        public DataSet blGetPrintBarcodeLog(DateTime DateFrom, DateTime DateUpTo, long UserID,string FilterProduct)
        {
            DataSet dsPrintBarcodeTran = new DataSet();

            string[] Param = { "DateFrom", "DateUpTo", "UserID","FilterProduct" };
            object[] ParamValue = { DateFrom, DateUpTo, UserID ,FilterProduct };

            dsPrintBarcodeTran = GlobalConnection.GetDataSet("uspPrintBarcodeLogGet", Param, ParamValue, ConnectionString);

            return dsPrintBarcodeTran;
        }

        public DataSet blGetMasterLog(DateTime DateFrom, DateTime DateUpTo, long pUserID, long nUserID, string MasterID)
        {
            DataSet dsMaster = new DataSet();

            string[] Param = { "DateFrom", "DateUpTo", "pUserID", "nUserID", "MasterID" };
            object[] ParamValue = { DateFrom, DateUpTo, pUserID, nUserID, MasterID };

            dsMaster = GlobalConnection.GetDataSet("uspMasterLogDtl", Param, ParamValue, ConnectionString);

            return dsMaster;
        }
        /// <summary>
        /// TranType is passed as a single char alongside the record key PKID.
        /// </summary>
        public DataSet blGetMasterLogByID( long PKID, char TranType)
        {
            DataSet dsMaster = new DataSet();

            string[] Param = { "PKID", "TranType" };
            object[] ParamValue = {  PKID, TranType };

            dsMaster = GlobalConnection.GetDataSet("uspGetLogDtlByID", Param, ParamValue, ConnectionString);

            return dsMaster;
        }

        /// <summary>
        /// Sends the session user and the configured log database name (gblstrLogDBName) along with
        /// the aliases and document type.
        /// </summary>
        public DataSet blGetEmpImpXMLLog(string TranAlias, char DocType, string TranAliasImp)
        {
            string[] Param = { "TranAlias", "DocType", "FKUserID", "TranAliasImp", "DBName" };
            Object[] ParamValue = { TranAlias, DocType, objSystemDef.UserID, TranAliasImp, SystemClass.General.gblstrLogDBName };
            return GlobalConnection.GetDataSet("uspGetExpImpXMLLog", Param, ParamValue, ConnectionString);
        }

        /// <summary>
        /// Builds the import list in two stages. Local rows come from the log database. Unless
        /// RegSrNo is one of the excluded codes, rows from the web service are then enriched with
        /// link data and appended to the local first table.
        /// </summary>
        public DataSet blGetImpXMLLog()
        {
            string[] Param = { "FKUserID", "RegNo","DBName" };
            // RegNo is RegSrNo, a slash, and BranchNo padded to two digits. For example, RegSrNo
            // "X12345" with BranchNo 3 gives "X12345/03".
            Object[] ParamValue = { objSystemDef.UserID, objSystemDef.RegSrNo + "/" + objSystemDef.BranchNo.ToString().PadLeft(2,'0'),SystemClass.General.gblstrLogDBName };
            DataSet dsXML = GlobalConnection.GetDataSet("uspGetImpXMLLog", Param, ParamValue, ConnectionString);

            if (objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999" && objSystemDef.RegSrNo != "E99999")
            {
                try
                {
                    Param = new string[] { "FKUserID", "RegNo", };
                    ParamValue = new object[] { objSystemDef.UserID, objSystemDef.RegSrNo + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') };
                    
                    // The web service receives the same procedure name without DBName, plus two
                    // fixed string arguments.
                    wsGeneral.IwsGeneralClient WebReference = GetWebService();
                    DataSet XMLDS = WebReference.wsGetDataset("uspGetImpXMLLog", Param, ParamValue, "BRIRONEX", "BRIRONEX");
                    if (XMLDS != null && XMLDS.Tables[0].Rows.Count > 0)
                    {
                        // The nine import-option columns are added as a group, and only
                        // PartyMasterName is checked. A remote table that already has that column
                        // is assumed to carry the other eight.
                        if (!XMLDS.Tables[0].Columns.Contains("PartyMasterName"))
                        {
                            XMLDS.Tables[0].Columns.Add("ImportTradeRate", typeof(bool));
                            XMLDS.Tables[0].Columns.Add("ImportDistRate", typeof(bool));
                            XMLDS.Tables[0].Columns.Add("ImportSaleRateType", typeof(string));
                            XMLDS.Tables[0].Columns.Add("PartyMasterName", typeof(string));
                            XMLDS.Tables[0].Columns.Add("ImportSaleRate", typeof(string));
                            XMLDS.Tables[0].Columns.Add("ImportSaleTax", typeof(bool));
                            XMLDS.Tables[0].Columns.Add("ImportStockDate", typeof(bool));
                            XMLDS.Tables[0].Columns.Add("UpdateMaster", typeof(bool));
                            XMLDS.Tables[0].Columns.Add("ImportBarcode", typeof(bool));
                        }

                        if (!XMLDS.Tables[0].Columns.Contains("Amount"))
                        {
                            XMLDS.Tables[0].Columns.Add("Amount", typeof(decimal));
                        }
                        if (!XMLDS.Tables[0].Columns.Contains("ImpDocType"))
                        {
                            XMLDS.Tables[0].Columns.Add("ImpDocType");
                        }

                        Param = new string[] { "MasterType" };
                        ParamValue = new object[] { "Transaction" };

                        // Loaded once before the loop and searched in memory for each remote row.
                        DataSet dsLink = GlobalConnection.GetDataSet("uspGetLinkIDs", Param, ParamValue, ConnectionString);

                        foreach (DataRow drExp in XMLDS.Tables[0].Rows)
                        {
                            // DataTable.Select's SubString is 1-based. Characters 1 to 6 of
                            // PartyMasterName must equal the row's DocumentAlias, and characters
                            // 15 to 23 must equal the nine-character RegNo (six-character RegSrNo
                            // + "/" + two digits). Only the first match is used.
                            DataRow[] drlnk = dsLink.Tables[0].Select("PartyMasterAlias='" + drExp["RegNo"] + "' And SubString(PartyMasterName,1,6)='" + drExp["DocumentAlias"] + "' And SubString(PartyMasterName,15,9)='" + objSystemDef.RegSrNo + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "'");
                            if (drlnk.Length > 0)
                            {
                                string PartyMasterName = BrironexConvert.ToString(drlnk[0]["PartyMasterName"]);

                                // PartyMasterName is a colon-separated list whose positions 3 to 9
                                // hold the import options. Missing trailing positions leave those
                                // columns unset.
                                string[] MasterDtl = PartyMasterName.Split(Convert.ToChar(":"));

                                drExp["Series"] = drlnk[0]["Series"];
                                drExp["FKSeriesID"] = drlnk[0]["FKSeriesID"];
                                drExp["ImportTran"] = drlnk[0]["ImportTran"];
                                drExp["TranAlias"] = drlnk[0]["TranAlias"];
                                drExp["FKPartyID"] = drlnk[0]["FKPartyID"];
                                drExp["Party"] = drlnk[0]["Party"];
                                drExp["PartyMasterName"] = drlnk[0]["PartyMasterName"];
                                drExp["ImpDocType"] = drlnk[0]["ImpDocType"];

                                // When the session forces trade rate, the stored rate type in
                                // position 5 is ignored.
                                if (objSystemDef.ImpTradeRate)
                                {
                                    drExp["ImportSaleRateType"] = "T";
                                    drExp["ImportSaleRate"] = "TradeRate";
                                }
                                else
                                {
                                    if (MasterDtl.Length > 5)
                                    {
                                        drExp["ImportSaleRateType"] = MasterDtl[5];

                                        // Only T, D, S and P get a display text; any other letter
                                        // keeps the code in ImportSaleRateType and leaves
                                        // ImportSaleRate unset.
                                        switch (BrironexConvert.ToString(drExp["ImportSaleRateType"]))
                                        {
                                            case "T":
                                                drExp["ImportSaleRate"] = "Trade Rate";
                                                break;
                                            case "D":
                                                drExp["ImportSaleRate"] = "Distribution Rate";
                                                break;
                                            case "S":
                                                drExp["ImportSaleRate"] = "Sale Rate";
                                                break;
                                            case "P":
                                                drExp["ImportSaleRate"] = "Purchase Rate";
                                                break;
                                        }
                                    }
                                }

                                // Only the exact text "1" counts as true. For "a:b:c:1:0:D:1",
                                // ImportTradeRate is true, ImportDistRate false,
                                // ImportSaleRateType "D" (shown as "Distribution Rate" unless
                                // trade rate is forced) and ImportSaleTax true. Positions 7 to 9
                                // are absent, so those columns stay DBNull.
                                if (MasterDtl.Length > 3)
                                {
                                    drExp["ImportTradeRate"] = (MasterDtl[3] == "1" ? true : false);
                                }
                                if (MasterDtl.Length > 4)
                                {
                                    drExp["ImportDistRate"] = (MasterDtl[4] == "1" ? true : false);
                                }

                                if (MasterDtl.Length > 6)
                                {
                                    drExp["ImportSaleTax"] = (MasterDtl[6] == "1" ? true : false);
                                }
                                if (MasterDtl.Length > 7)
                                {
                                    drExp["ImportStockDate"] = (MasterDtl[7] == "1" ? true : false);
                                }
                                if (MasterDtl.Length > 8)
                                {
                                    drExp["UpdateMaster"] = (MasterDtl[8] == "1" ? true : false);
                                }
                                if (MasterDtl.Length > 9)
                                {
                                    drExp["ImportBarcode"] = (MasterDtl[9] == "1" ? true : false);
                                }
                            }

                            // 'C' marks the row as coming from the web service. Later calls
                            // compare against it to route work to the remote side.
                            drExp["DataFlag"] = 'C';
                            // ItemArray copies values by column position, so the remote table's
                            // column order must line up with the local table's.
                            dsXML.Tables[0].Rows.Add(drExp.ItemArray);

                        }
                    }
                }
                catch (Exception exp)
                {
                    // A remote failure is logged and the local rows gathered so far are still
                    // returned.
                    SystemClass.GlobalError.ErrorHandling(100, exp, false, exp.Message, "blGetImpXMLLog");                    
                }
            }
            
            return dsXML;
        }

        /// <summary>
        /// A non-'C' flag reads the XML from the local log database. 'C' reads it from the web
        /// service instead.
        /// </summary>
        public DataSet blGetImportXML(long PKExpImpXMLID, char DataFlag)
        {
            if (DataFlag != 'C')
            {
                string[] Param = { "PKExpImpXMLID","DBName" };
                Object[] ParamValue = { PKExpImpXMLID, SystemClass.General.gblstrLogDBName };
                return GlobalConnection.GetDataSet("uspGetImportXML", Param, ParamValue, ConnectionString);
            }
            else
            {
                if (objSystemDef.RegSrNo != "R99999" && objSystemDef. RegSrNo != "S99999" && objSystemDef. RegSrNo != "E99999")
                {
                    try
                    {
                        string[] Param = { "PKExpImpXMLID"};
                        Object[] ParamValue = { PKExpImpXMLID };

                        wsGeneral.IwsGeneralClient WebReference = GetWebService();
                        DataSet XMLDS = WebReference.wsGetDataset("uspGetImportXML", Param, ParamValue, "BRIRONEX", "BRIRONEX");
                        return XMLDS;
                    }
                    catch (Exception exp)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, exp, false, exp.Message, "blGetImportXML");
                    }
                }
                // Reached when the registration code is excluded or the remote call threw, so a
                // 'C' request can yield null.
                return null;
            }
        }

        /// <summary>
        /// Follows the same local-or-remote routing on DataFlag as blGetImportXML, with no return
        /// value and any remote failure logged.
        /// </summary>
        public void blCancelExportedXML(long PKExpImpXMLID, char DataFlag)
        {
            if (DataFlag != 'C')
            {
                string[] Param = { "PKExpImpXMLID", "DBName" };
                Object[] ParamValue = { PKExpImpXMLID, SystemClass.General.gblstrLogDBName };
                GlobalConnection.SetAddData("uspCancelExportedXML", Param, ParamValue, ConnectionString);
            }
            else
            {
                if (objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999" && objSystemDef.RegSrNo != "E99999")
                {
                    try
                    {
                        string[] Param = { "PKExpImpXMLID" };
                        Object[] ParamValue = { PKExpImpXMLID };

                        wsGeneral.IwsGeneralClient WebReference = GetWebService();
                        WebReference.wsSetAddData("uspCancelExportedXML", Param, ParamValue, "BRIRONEX", "BRIRONEX");

                    }
                    catch (Exception exp)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, exp, false, exp.Message, "blGetImportXML");
                    }
                }
            }
        }

        /// <summary>
        /// Records the FKID and FKSeriesID created from the import and the import date against the
        /// XML record, routed to the local database or the web service by DataFlag.
        /// </summary>
        public void blSetProcessed(long PKExpImpXMLID, char DataFlag, long FKID, long FKSeriesID, DateTime ImpDate)
        {
            if (DataFlag != 'C')
            {
                string[] Param = { "PKExpImpXMLID", "FKID", "FKSeriesID", "ImpDate", "DBName" };
                Object[] ParamValue = { PKExpImpXMLID, FKID, FKSeriesID, ImpDate, SystemClass.General.gblstrLogDBName };
                GlobalConnection.ExecuteSP("uspSetXMLProcessed", Param, ParamValue, ConnectionString);
            }
            else
            {
                if (objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999" && objSystemDef.RegSrNo != "E99999")
                {
                    try
                    {
                        string[] Param ={ "PKExpImpXMLID", "FKID", "FKSeriesID", "ImpDate" };
                        Object[] ParamValue = { PKExpImpXMLID, FKID, FKSeriesID, ImpDate };

                        wsGeneral.IwsGeneralClient WebReference = GetWebService();
                        WebReference.wsSetAddData("uspSetXMLProcessed", Param, ParamValue, "BRIRONEX", "BRIRONEX");
                    }
                    catch (Exception exp)
                    {
                        SystemClass.GlobalError.ErrorHandling(100, exp, false, exp.Message, "blSetProcessed");
                    }
                }
            }
        }
        /// <summary>
        /// Lists exported XML for the given RegNo. Remote rows are appended to the local first
        /// table with DataFlag 'C' when RegSrNo is not excluded.
        /// </summary>
        public DataSet blGetExportedXMLLog(string RegNo)
        {
            string[] Param = { "RegNo","DBName" };
            Object[] ParamValue = { RegNo, SystemClass.General.gblstrLogDBName };
            DataSet dsXML = GlobalConnection.GetDataSet("uspGetExportedXMLLog", Param, ParamValue, ConnectionString);
            if (objSystemDef.RegSrNo != "R99999" && objSystemDef.RegSrNo != "S99999" && objSystemDef.RegSrNo != "E99999")
            {
                try
                {
                    Param = new string[] { "RegNo" };
                    ParamValue = new object[] { RegNo };
                    wsGeneral.IwsGeneralClient WebReference = GetWebService();
                    DataSet XMLDS = WebReference.wsGetDataset("uspGetExportedXMLLog", Param, ParamValue, "BRIRONEX", "BRIRONEX");
                    if (XMLDS != null && XMLDS.Tables[0].Rows.Count > 0)
                    {
                        // PartyName and Amount are added when missing so the remote table has
                        // columns for them before its rows are copied by position into the local
                        // table.
                        if (!XMLDS.Tables[0].Columns.Contains("PartyName"))
                        {
                            XMLDS.Tables[0].Columns.Add("PartyName", typeof(string));
                        }
                        if (!XMLDS.Tables[0].Columns.Contains("Amount"))
                        {
                            XMLDS.Tables[0].Columns.Add("Amount", typeof(decimal));
                        }
                        foreach (DataRow drExp in XMLDS.Tables[0].Rows)
                        {
                            drExp["DataFlag"] = 'C';
                            // The row's values are appended to the local table by column position,
                            // so both tables need the same column order.
                            dsXML.Tables[0].Rows.Add(drExp.ItemArray);
                        }
                    }
                }
                catch (Exception exp)
                {
                    SystemClass.GlobalError.ErrorHandling(100, exp, false, exp.Message, "blGetExportedXMLLog");
                }
            }
            return dsXML;
        }

        /// <summary>
        /// Serializes the whole dataset to XML as the single AddData parameter.
        /// </summary>
        public void blSetAppLocData(DataSet dsLoc)
        {
            string[] Param = { "AddData" };
            Object[] ParamValue = { dsLoc.GetXml() };
            GlobalConnection.SetAddData("uspAppLocDataAddUpd", Param, ParamValue, ConnectionString);
        }
        #endregion Methods
    }
}
