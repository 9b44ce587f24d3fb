/*
 * Defines the data shapes for a transaction-sharing service's responses (transactions, senders,
 * receivers, download logs, company details) and a business-layer class that writes, reads and
 * deletes log records through named stored procedures. The stored-procedure calls pass a
 * parameter-name array and a value array that are paired by position, with the connection string
 * taken from the base class. For import/export XML logs, the class reads the local rows first and
 * then, unless the registration serial is one of three fixed values, fetches the same procedure
 * through a web service. It appends those remote rows tagged with DataFlag 'C'. Later calls that
 * receive a DataFlag use that tag to decide whether to act on the local database or the web
 * service.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;

namespace BL.Utilities
{
    /// <summary>
    /// Bundles report details, document details, a share-link ID, a sender and a receiver into one
    /// object.
    /// </summary>
    public class SwlUnifyRpt
    {
        public SwlUnifyReportDetails reportDetails { get; set; }
        public SwlUnifyDocumentDetails documentDetails { get; set; }
        public string ShareLinkID { get; set; }
        public SwlUnifySender sender { get; set; }
        public SwlUnifyReceiver receiver { get; set; }
    }

    public class SwlUnifySender
    {
        public string companyName { get; set; }
        public string pan { get; set; }
        public string gstin { get; set; }
        /// <summary>
        /// Unlike the string phone fields on ReceiverDetails and UserDetail, this is a long, so it
        /// can hold only digits and cannot keep leading zeros or a leading '+'.
        /// </summary>
        public long phone { get; set; }
        public string email { get; set; }
        public SwlUnifyAddress address { get; set; }
    }

    /// <summary>
    /// Minimal success/message pair, used where only a yes/no outcome with text is needed.
    /// </summary>
    public class SwlUnifyIsAlreadyUpload
    {
        public bool success { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Response holding a success flag, a message and a list of short transaction summaries.
    /// </summary>
    public class SummaryTransaction
    {
        public bool success { get; set; }
        public string message { get; set; }
        public System.Collections.Generic.List<UnifyTran> transactions { get; set; }
    }
    
    public class UnifyTran
    {
        public string _id { get; set; }
        public string transactionType { get; set; }
        public string transactionId { get; set; }
        public string transactionDate { get; set; }
        public string senderName { get; set; }
        public double totalAmount { get; set; }
        public string store_id { get; set; }
    }

    /// <summary>
    /// Here success is a string, not a bool as in the other responses, so callers must compare it
    /// as text.
    /// </summary>
    public class GetList
    {
        public string success { get; set; }
        public string message { get; set; }
        public System.Collections.Generic.List<BrironexUnifyTransaction> transactions { get; set; }
    }

    /// <summary>
    /// Full transaction record: header details, parties, dispatch and shipping, values, other
    /// charges, line items, download state and record keys.
    /// </summary>
    public class BrironexUnifyTransaction
    {
        public BrironexUnifyTransactionDetails TransactionDetails { get; set; }
        public BL.Main.SenderDetails senderDetails { get; set; }
        public ReceiverDetails receiverDetails { get; set; }
        public BL.Main.DispatchDetails dispatchDetails { get; set; }
        public BL.Main.ShippingDetails shippingDetails { get; set; }
        public BL.Main.ValueDetails valueDetails { get; set; }
        public System.Collections.Generic.List<BL.Main.OtherCharges> otherCharges { get; set; }
        public DownloadLog download_log { get; set; }
        public string _id { get; set; }
        public System.Collections.Generic.List<BL.Main.LineItem> lineItems { get; set; }
        public string transaction_key { get; set; }
        public string api_key { get; set; }
        public string store_id { get; set; }
        public string file_type { get; set; }
        public DateTime createdAt { get; set; }
        public DateTime updatedAt { get; set; }
        public int __v { get; set; }
    }
    
    public class BrironexUnifyTransactionDetails
    {
        public string transactionDate { get; set; }
        public string transactionType { get; set; }
        public string supplyType { get; set; }
        public string transactionID { get; set; }
        public string transactionNoPrefix { get; set; }
        public bool isReverseChargeApplicable { get; set; }
        public bool isIgstApplicableOnIntraState { get; set; }
        public string ecommerceProviderGstin { get; set; }
        public string transactionCurrencyCode { get; set; }
        public string taxCurrencyCode { get; set; }
        public string RefNo { get; set; }
        public string RefDate { get; set; }
        public bool RatesInclTax { get; set; }
    }
    

    public class DownloadLog
    {
        public string download_by { get; set; }
        public bool isDownloaded { get; set; }
        public DateTime createdAt { get; set; }
        public DateTime updatedAt { get; set; }
    }

    /// <summary>
    /// Receiver party with a nested address; phone is kept as a string here.
    /// </summary>
    public class ReceiverDetails
    {
        public SwlUnifyAddress address { get; set; }
        public string name { get; set; }
        public string tradeName { get; set; }
        public string legalName { get; set; }
        public string pan { get; set; }
        public string gstin { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
    }

    public class CompanyAddress
    {
        public string street_address { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
    }

    /// <summary>
    /// Response wrapping a success flag, message and the company/user details it returns.
    /// </summary>
    public class GetCompanyDtl
    {
        public bool success { get; set; }
        public string message { get; set; }
        public UserDetail userDetail { get; set; }
    }

    public class UserDetail
    {
        public string email { get; set; }
        public string phone_no { get; set; }
        public string companyName { get; set; }
        public string gstin { get; set; }
        public string pan { get; set; }
        public CompanyAddress address { get; set; }
    }

    /// <summary>
    /// Pairs a transaction key with the identity of whoever canceled it.
    /// </summary>
    public class CancelData
    {
        public string transKey { get; set; }
        public string canceledBy { get; set; }
    }

    /// <summary>
    /// Every method reads ConnectionString and objSystemDef, and the XML-log methods also call
    /// GetWebService, all supplied by blBase, so the class needs the three-argument constructor or
    /// equivalent base setup before use.
    /// </summary>
    class blBrironexUnifyLog : blBase
    {
        #region Constructors
        public blBrironexUnifyLog() { }

        public blBrironexUnifyLog(string ConnectionString, SystemDef objSystemDef,
            ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        #endregion Constructors
        
        /// <summary>
        /// Saves a transaction log entry: header fields come from the first row of the first table,
        /// and the whole DataSet is stored as XML. A null DataSet, no tables, or an empty first
        /// table makes the call do nothing, with no error.
        /// </summary>
        public void blSetTranLog(DataSet dsTranLog, Boolean IsTranDelete)
        {
            if (dsTranLog != null
                && dsTranLog.Tables.Count > 0
                && dsTranLog.Tables[0].Rows.Count > 0)
            {
                DataRow drm = dsTranLog.Tables[0].Rows[0];
                long FKSeriesID = BrironexConvert.ToInt64(drm["FKSeriesID"]);
                // FKID is read by position 0, not by name, so the first column of the table must
                // be the record's own ID.
                long FKID = BrironexConvert.ToInt64(drm[0]);
                string EntryNo = BrironexConvert.ToString(drm["EntryNo"]);
                DateTime EntryDate = BrironexConvert.ToDateTime(drm["EntryDate"]);
                // GetXml serializes every table and row in the DataSet, not only the first row
                // read above.
                string XMLLog = dsTranLog.GetXml();
                // pFKUserID and pDATE_MODIFIED come from the row being logged, while FKUserID
                // below is the currently signed-in user from objSystemDef.
                long pFKUserID = BrironexConvert.ToInt64(drm["FKUserID"]);
                DateTime pDATE_MODIFIED = BrironexConvert.ToDateTime(drm["DATE_MODIFIED"]);

                // Names and values are matched by index, so adding or reordering a parameter means
                // changing both arrays together.
                string[] strPara = { "AddData", "FKSeriesID", "FKID", "EntryNo","EntryDate", 
                    "IsTranDelete","pFKUserID",
                    "pDATE_MODIFIED", "FKUserID" };
                object[] objValues = { XMLLog, FKSeriesID, FKID, EntryNo, EntryDate, IsTranDelete,
                    pFKUserID, 
                    pDATE_MODIFIED, objSystemDef.UserID };
                SystemClass.GlobalConnection.ExecuteSPReturn("uspTranLogAddUpd", strPara, objValues, ConnectionString);
            }
        }
        
        /// <summary>
        /// Stores the whole barcode-print DataSet as XML under the current user; null or empty
        /// input is skipped silently.
        /// </summary>
        public void blSetPrintBarcodeLog(DataSet dsPrintBarcodeLog)
        {
            if(dsPrintBarcodeLog != null
                && dsPrintBarcodeLog.Tables.Count > 0
                && dsPrintBarcodeLog.Tables[0].Rows.Count > 0)
            {
                string XMLLog = dsPrintBarcodeLog.GetXml();

                string[] strPara = { "AddData", "FKUserID" };
                object[] objValues = { XMLLog, objSystemDef.UserID };
                GlobalConnection.ExecuteSPReturn("uspPrintBarcodeLogAddUpd", strPara, objValues, ConnectionString);
            }
        }
        
        /// <summary>
        /// Deletes transaction log entries between the two dates and returns the procedure call's
        /// boolean result; the date bounds are interpreted by the procedure.
        /// </summary>
        public Boolean blDeleteTranLog(DateTime FromDate, DateTime ToDate)
        {
            string[] strPara = { "FromDate", "ToDate" };
            object[] objValues = { FromDate, ToDate };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspTranLogDelete", strPara, objValues, 
                ConnectionString);
        }
        
        /// <summary>
        /// Same pattern as the transaction-log delete, applied to the print-transaction log.
        /// </summary>
        public Boolean blDeletePrintTranLog(DateTime FromDate, DateTime ToDate)
        {
            string[] strPara = { "FromDate", "ToDate" };
            object[] objValues = { FromDate, ToDate };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspPrintTranLogDelete", strPara, objValues, 
                ConnectionString);
        }
        
        /// <summary>
        /// Same pattern again, applied to the barcode-print log.
        /// </summary>
        public Boolean blDeletePrintBarcodeLog(DateTime FromDate, DateTime ToDate)
        {
            string[] strPara = { "FromDate", "ToDate" };
            object[] objValues = { FromDate, ToDate };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspPrintBarcodeLogDelete", strPara, objValues,
                ConnectionString);
        }
        
        /// <summary>
        /// Same pattern again, applied to the master-data log.
        /// </summary>
        public Boolean blDeleteMasterLog(DateTime FromDate, DateTime ToDate)
        {
            string[] strPara = { "FromDate", "ToDate" };
            object[] objValues = { FromDate, ToDate };
            return SystemClass.GlobalConnection.ExecuteSPReturn("uspMasterLogDelete", strPara, objValues, 
                ConnectionString);
        }

        /// <summary>
        /// Both pUserID and nUserID are forwarded unchanged; how the procedure combines them with
        /// FilterSeries decides which entries come back.
        /// </summary>
        public DataSet blGetTranLog(DateTime DateFrom, DateTime DateUpTo, long pUserID, long nUserID,
            string FilterSeries)
        {
            DataSet dsTranLog = new DataSet();
            string[] strPara = { "DateFrom", "DateUpTo", "pUserID", "nUserID", "FilterSeries" };
            object[] objValues = { DateFrom, DateUpTo, pUserID, nUserID, FilterSeries };
            dsTranLog = SystemClass.GlobalConnection.GetDataSet("uspTranLogGet", strPara, objValues, ConnectionString);
            return dsTranLog;
        }

        public DataSet blGetPrintTranLog(DateTime DateFrom, DateTime DateUpTo, long UserID)
        {
            DataSet dsTranLog = new DataSet();
            string[] strPara = { "DateFrom", "DateUpTo", "UserID" };
            object[] objValues = { DateFrom, DateUpTo, UserID };
            dsTranLog = SystemClass.GlobalConnection.GetDataSet("uspPrintTranLogGet", strPara, objValues, ConnectionString);
            return dsTranLog;
        }
        
        public DataSet blGetPrintBarcodeLog(DateTime DateFrom, DateTime DateUpTo, long UserID,
            string FilterProduct)
        {
            DataSet dsLog = new DataSet();
            string[] strPara = { "DateFrom", "DateUpTo", "UserID", "FilterProduct" };
            object[] objValues = { DateFrom, DateUpTo, UserID, FilterProduct };
            dsLog = SystemClass.GlobalConnection.GetDataSet("uspPrintBarcodeLogGet", strPara, objValues, ConnectionString);
            return dsLog;
        }

        public DataSet blGetMasterLog(DateTime DateFrom, DateTime DateUpTo, long pUserID, long nUserID, 
            string MasterID)
        {
            DataSet dsMasterLog = new DataSet();
            string[] strPara = { "DateFrom", "DateUpTo", "pUserID", "nUserID", "MasterID" };
            object[] objValues = { DateFrom, DateUpTo, pUserID, nUserID, MasterID };
            dsMasterLog = SystemClass.GlobalConnection.GetDataSet("uspMasterLogDtl", strPara, objValues, 
                ConnectionString);
            return dsMasterLog;
        }
        
        /// <summary>
        /// Fetches log detail for one record; TranType is passed as a single character.
        /// </summary>
        public DataSet blGetMasterLogByID(long PKID, char TranType)
        {
            DataSet dsMasterLog = new DataSet();
            string[] strPara = { "PKID", "TranType" };
            object[] objValues = { PKID, TranType };
            dsMasterLog = SystemClass.GlobalConnection.GetDataSet("uspGetLogDtlByID", strPara, objValues, 
                ConnectionString);
            return dsMasterLog;
        }
        
        /// <summary>
        /// Adds the current user's ID to the caller's aliases and document type before querying the
        /// export/import XML log.
        /// </summary>
        public DataSet blGetEmpImpXMLLog(string TranAlias, char DocType, string TranAliasImp)
        {
            string[] strPara = { "TranAlias", "DocType", "FKUserID", "TranAliasImp" };
            object[] objValues = { TranAlias, DocType, objSystemDef.UserID, TranAliasImp };
            DataSet dsTranLog = SystemClass.GlobalConnection.GetDataSet("uspGetExpImpXMLLog", strPara, objValues, 
                ConnectionString);
            return dsTranLog;
        }
        
        /// <summary>
        /// Builds the pending-import list: the local rows first, then remote rows, each enriched
        /// with this installation's link settings and tagged 'C'. If the remote part fails, the
        /// error is logged and the local rows, plus any remote rows already appended, are returned.
        /// </summary>
        public DataSet blGetImpXMLLog()
        {
            string[] strPara = { "FKUserID", "RegNo" };
            // RegNo is the registration serial, a slash and the branch number padded to two
            // digits; for example, serial "A12345" with branch 3 gives "A12345/03", which is 9
            // characters long.
            object[] objValues = { objSystemDef.UserID, (objSystemDef.RegSrNo + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0')) };
            
            DataSet dswsGetImpXMLLog = SystemClass.GlobalConnection.GetDataSet("uspGetImpXMLLog", strPara, objValues, ConnectionString);
            // The remote fetch runs only when the registration serial is none of these three fixed
            // values.
            if (objSystemDef.RegSrNo != "R99999"
                && objSystemDef.RegSrNo != "S99999"
                && objSystemDef.RegSrNo != "E99999")
            {
                try
                {
                    var objwsGeneral = GetWebService();
                    DataSet dswsGetImpXMLLogAll =
                        objwsGeneral.wsGetDataset("uspGetImpXMLLog", strPara, objValues, "BRIRONEX", "BRIRONEX");
                    // Only the DataSet itself is checked for null; the code then assumes it has at
                    // least one table.
                    if (dswsGetImpXMLLogAll != null
                        && dswsGetImpXMLLogAll.Tables[0].Rows.Count > 0)
                    {
                        // These four columns are added as a group when PartyMasterName is missing,
                        // so that the assignments further down do not fail on a remote table that
                        // lacks them.
                        if (!dswsGetImpXMLLogAll.Tables[0].Columns.Contains("PartyMasterName"))
                        {
                            dswsGetImpXMLLogAll.Tables[0].Columns.Add("ImportTradeRate", typeof(bool));
                            dswsGetImpXMLLogAll.Tables[0].Columns.Add("ImportSaleRateType", typeof(string));
                            dswsGetImpXMLLogAll.Tables[0].Columns.Add("PartyMasterName", typeof(string));
                            dswsGetImpXMLLogAll.Tables[0].Columns.Add("UpdateMaster", typeof(bool));
                        }
                        if (!dswsGetImpXMLLogAll.Tables[0].Columns.Contains("Amount"))
                        {
                            dswsGetImpXMLLogAll.Tables[0].Columns.Add("Amount", typeof(decimal));
                        }
                        if (!dswsGetImpXMLLogAll.Tables[0].Columns.Contains("ImpDocType"))
                        {
                            // Added without a type, so the column holds strings by default.
                            dswsGetImpXMLLogAll.Tables[0].Columns.Add("ImpDocType");
                        }
                        // The parameter arrays can be reused here because the remote call that
                        // needed the old values has already run.
                        strPara = new string[] { "MasterType" };
                        objValues = new object[] { "Transaction" };
                        // Link settings are loaded once and then searched per row, which avoids a
                        // database call for every remote row.
                        DataSet dsGetLinkIDs = SystemClass.GlobalConnection.GetDataSet("uspGetLinkIDs", strPara, objValues, ConnectionString);
                        foreach (DataRow dr in dswsGetImpXMLLogAll.Tables[0].Rows)
                        {
                            // A link row matches when its PartyMasterAlias equals the row's RegNo,
                            // its first 6 characters of PartyMasterName equal DocumentAlias, and
                            // characters 15 to 23 (1-based, 9 characters) equal this
                            // installation's RegNo string. Single quotes are doubled so the values
                            // stay inside the filter's string literals.
                            DataRow[] drLinkIDs = dsGetLinkIDs.Tables[0].Select(
                                "PartyMasterAlias='" + dr["RegNo"]?.ToString().Replace("'", "''") + "' And SubString(PartyMasterName,1,6)='" + dr["DocumentAlias"]?.ToString().Replace("'", "''") + "' And SubString(PartyMasterName,15,9)='" + objSystemDef.RegSrNo + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "'");
                            // With no match, the row keeps its remote values without link settings
                            // but is still tagged and appended below.
                            if (drLinkIDs.Length > 0)
                            {
                                string LogLnkID = BrironexConvert.ToString(drLinkIDs[0]["PartyMasterName"]);
                                // PartyMasterName is a colon-separated settings string. Index 3 is
                                // the trade-rate flag, 4 the distribution-rate flag, 5 the
                                // sale-rate letter, 6 sale tax, 7 stock date, 8 update master and
                                // 9 barcode. A field is read only if the string is long enough to
                                // contain it.
                                string[] arrLogLnkID = LogLnkID.Split(':');

                                dr["Series"] = drLinkIDs[0]["Series"];
                                dr["FKSeriesID"] = drLinkIDs[0]["FKSeriesID"];
                                dr["ImportTran"] = drLinkIDs[0]["ImportTran"];
                                dr["TranAlias"] = drLinkIDs[0]["TranAlias"];
                                dr["FKPartyID"] = drLinkIDs[0]["FKPartyID"];
                                dr["Party"] = drLinkIDs[0]["Party"];
                                dr["PartyMasterName"] = drLinkIDs[0]["PartyMasterName"];
                                dr["ImpDocType"] = drLinkIDs[0]["ImpDocType"];
                                // The installation-wide trade-rate setting takes precedence over
                                // the letter stored at index 5.
                                if (objSystemDef.ImpTradeRate == true)
                                {
                                    dr["ImportSaleRateType"] = "T";
                                    dr["ImportSaleRate"] = "TradeRate";
                                }
                                else
                                {
                                    if (arrLogLnkID.Length > 5)
                                    {
                                        dr["ImportSaleRateType"] = arrLogLnkID[5];
                                        // A letter other than T, D, S or P leaves
                                        // ImportSaleRateType set but ImportSaleRate unchanged.
                                        switch (BrironexConvert.ToString(dr["ImportSaleRateType"]))
                                        {
                                            case "T":
                                                dr["ImportSaleRate"] = "Trade Rate";
                                                break;
                                            case "D":
                                                dr["ImportSaleRate"] = "Distribution Rate";
                                                break;
                                            case "S":
                                                dr["ImportSaleRate"] = "Sale Rate";
                                                break;
                                            case "P":
                                                dr["ImportSaleRate"] = "Purchase Rate";
                                                break;
                                        }
                                    }
                                }
                                // Only the text "1" counts as true. For example, "a:b:c:1:0:D"
                                // splits into 6 parts, giving ImportTradeRate true, ImportDistRate
                                // false and "Distribution Rate"; indices 6 to 9 are absent, so
                                // those columns are left as they were.
                                if (arrLogLnkID.Length > 3)
                                {
                                    dr["ImportTradeRate"] = arrLogLnkID[3] == "1";
                                }
                                if (arrLogLnkID.Length > 4)
                                {
                                    dr["ImportDistRate"] = arrLogLnkID[4] == "1";
                                }
                                if (arrLogLnkID.Length > 6)
                                {
                                    dr["ImportSaleTax"] = arrLogLnkID[6] == "1";
                                }
                                if (arrLogLnkID.Length > 7)
                                {
                                    dr["ImportStockDate"] = arrLogLnkID[7] == "1";
                                }
                                if (arrLogLnkID.Length > 8)
                                {
                                    dr["UpdateMaster"] = arrLogLnkID[8] == "1";
                                }
                                if (arrLogLnkID.Length > 9)
                                {
                                    dr["ImportBarcode"] = arrLogLnkID[9] == "1";
                                }
                            }
                            // The 'C' tag is what blGetImportXML, blCancelExportedXML and
                            // blSetProcessed check to send their work to the web service instead
                            // of the local database.
                            dr["DataFlag"] = 'C';
                            // A DataRow cannot be added to a second table, so its values are
                            // copied through ItemArray. That copy is positional, so the remote
                            // table's columns must line up with the local table's columns in
                            // order.
                            dswsGetImpXMLLog.Tables[0].Rows.Add(dr.ItemArray);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is reported without stopping the method, so the caller still gets
                    // the local log.
                    SystemClass.GlobalError.ErrorHandling((long)100, ex, false, ex.Message, "blGetImpXMLLog");
                }
            }
            return dswsGetImpXMLLog;
        }
        
        /// <summary>
        /// Fetches the stored XML for one log entry: locally unless DataFlag is 'C', in which case
        /// it goes through the web service. It returns null for 'C' entries under the three fixed
        /// serials or when the remote call fails, so callers must handle null.
        /// </summary>
        public DataSet blGetImportXML(long PKExpImpXMLID, char DataFlag)
        {
            string[] strPara = { "PKExpImpXMLID" };
            object[] objValues = { PKExpImpXMLID };
            DataSet dswsGetImportXML;
            if (DataFlag != 'C')
            {
                dswsGetImportXML = SystemClass.GlobalConnection.GetDataSet("uspGetImportXML",
                    strPara, objValues, ConnectionString);
            }
            else
            {
                if (objSystemDef.RegSrNo != "R99999"
                    && objSystemDef.RegSrNo != "S99999"
                    && objSystemDef.RegSrNo != "E99999")
                {
                    try
                    {
                        var objwsGeneral = GetWebService();
                        dswsGetImportXML = objwsGeneral.wsGetDataset("uspGetImportXML", strPara,
                            objValues, "BRIRONEX", "BRIRONEX");
                    }
                    catch (Exception ex)
                    {
                        SystemClass.GlobalError.ErrorHandling((long)100, ex, false, ex.Message, "blGetImportXML");
                        dswsGetImportXML = null;
                    }
                }
                else
                {
                    dswsGetImportXML = null;
                }
            }
            return dswsGetImportXML;
        }
        
        /// <summary>
        /// Marks an exported XML entry as canceled in the store that DataFlag points to. A 'C'
        /// entry under the three fixed serials is left untouched, and remote failures are only
        /// logged.
        /// </summary>
        public void blCancelExportedXML(long PKExpImpXMLID, char DataFlag)
        {
            string[] strPara = { "PKExpImpXMLID" };
            object[] objValues = { PKExpImpXMLID };
            if (DataFlag != 'C')
            {
                SystemClass.GlobalConnection.SetAddData("uspCancelExportedXML", strPara, objValues, 
                    ConnectionString);
            }
            else
            {
                if (objSystemDef.RegSrNo != "R99999"
                    && objSystemDef.RegSrNo != "S99999"
                    && objSystemDef.RegSrNo != "E99999")
                {
                    try
                    {
                        var objwsGeneral = GetWebService();
                        objwsGeneral.wsSetAddData("uspCancelExportedXML", strPara,
                            objValues, "BRIRONEX", "BRIRONEX");
                    }
                    catch (Exception ex)
                    {
                        SystemClass.GlobalError.ErrorHandling((long)100, ex, false, ex.Message, "blGetImportXML");
                    }
                }
            }
        }
        
        /// <summary>
        /// Records that an XML entry was imported as the given FKID and series on ImpDate. It
        /// writes locally through ExecuteSP, or remotely through wsSetAddData for 'C' entries, with
        /// the same fixed-serial skip and logged remote failures.
        /// </summary>
        public void blSetProcessed(long PKExpImpXMLID, char DataFlag, 
            long FKID, long FKSeriesID, DateTime ImpDate)
        {
            string[] strPara = { "PKExpImpXMLID", "FKID", "FKSeriesID", "ImpDate" };
            object[] objValues = { PKExpImpXMLID, FKID, FKSeriesID, ImpDate };
            if (DataFlag != 'C')
            {
                SystemClass.GlobalConnection.ExecuteSP("uspSetXMLProcessed", strPara, objValues, 
                    ConnectionString);
            }
            else
            {
                if (objSystemDef.RegSrNo != "R99999"
                    && objSystemDef.RegSrNo != "S99999"
                    && objSystemDef.RegSrNo != "E99999")
                {
                    try
                    {
                        var objwsGeneral = GetWebService();
                        objwsGeneral.wsSetAddData("uspSetXMLProcessed", strPara,
                            objValues, "BRIRONEX", "BRIRONEX");
                    }
                    catch (Exception ex)
                    {
                        SystemClass.GlobalError.ErrorHandling((long)100, ex, false, ex.Message, "blSetProcessed");
                    }
                }
            }
        }
        /// <summary>
        /// Same local-then-remote merge as blGetImpXMLLog, but for exported entries filtered by the
        /// caller's RegNo. Remote rows get only the missing PartyName and Amount columns and the
        /// 'C' tag, with no link-setting lookup.
        /// </summary>
        public DataSet blGetExportedXMLLog(string RegNo)
        {
            string[] strPara = { "RegNo" };
            object[] objValues = { RegNo };
            DataSet dswsGetImpXMLLog = SystemClass.GlobalConnection.GetDataSet("uspGetExportedXMLLog", strPara, objValues, ConnectionString);
            if (objSystemDef.RegSrNo != "R99999"
                && objSystemDef.RegSrNo != "S99999"
                && objSystemDef.RegSrNo != "E99999")
            {
                try
                {
                    var objwsGeneral = GetWebService();
                    DataSet dswsGetExportedXMLLogAll = 
                        objwsGeneral.wsGetDataset("uspGetExportedXMLLog", strPara, objValues, "BRIRONEX", "BRIRONEX");
                    if (dswsGetExportedXMLLogAll != null
                        && dswsGetExportedXMLLogAll.Tables[0].Rows.Count > 0)
                    {
                        if (!dswsGetExportedXMLLogAll.Tables[0].Columns.Contains("PartyName"))
                        {
                            dswsGetExportedXMLLogAll.Tables[0].Columns.Add("PartyName", typeof(string));
                        }
                        if (!dswsGetExportedXMLLogAll.Tables[0].Columns.Contains("Amount"))
                        {
                            dswsGetExportedXMLLogAll.Tables[0].Columns.Add("Amount", typeof(decimal));
                        }
                        // Rows are copied by position into the local table, as in blGetImpXMLLog,
                        // so the two tables' column orders must agree.
                        foreach (DataRow dr in dswsGetExportedXMLLogAll.Tables[0].Rows)
                        {
                            dr["DataFlag"] = 'C';
                            dswsGetImpXMLLog.Tables[0].Rows.Add(dr.ItemArray);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SystemClass.GlobalError.ErrorHandling((long)100, ex, false, ex.Message, "blGetExportedXMLLog");
                }
            }
            return dswsGetImpXMLLog;
        }
        /// <summary>
        /// Stores the whole location DataSet as XML; dsLoc must not be null, because GetXml is
        /// called on it without a check.
        /// </summary>
        public void blSetAppLocData(DataSet dsLoc)
        {
            string[] strPara = { "AddData" };
            object[] objValues = { dsLoc.GetXml() };
            SystemClass.GlobalConnection.SetAddData("uspAppLocDataAddUpd", strPara, objValues, ConnectionString);
        }
    }
}
