/*
 * Business-layer operations on a partial class that share the objSystemDef settings and
 * ConnectionString. One part flattens a bill DataSet into CSV text. Most methods package parallel
 * parameter-name and value arrays for a named stored procedure and hand them to GlobalConnection.
 * Others call a web-service client from GetWebService, sending the registration fields held in
 * objSystemDef. Help download resolves an FTP folder through the service, then either extracts a
 * single zip into the executable's Help folder or copies the listing file by file, recursing into
 * subfolders.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Text;
using libxl;
using GeneralClass;
using SystemClass;
using C1.C1Zip;
using System.IO;
using System.Data;
using Microsoft.Data.SqlClient;
using wsGeneral;
using System.Data.SqlTypes;
using System.Data.OleDb;
using System.Security.Cryptography;

namespace BL
{
    namespace Main
    {
        partial class blGeneral : blBase
        {
            /// <summary>
            /// Returns an empty builder when dsCSV is null, and only the header line when the
            /// Transaction or Detail table is absent. Otherwise it writes one CSV line per Detail
            /// row whose ID matches a Transaction row's ID, grouped by transaction in
            /// Transaction-table order. The header has 36 names, and each data line writes 36
            /// fields with a comma after every field, including the last one.
            /// </summary>
            public StringBuilder CreateCSVFromDataSetDalmelia(DataSet dsCSV)
            {
                StringBuilder sb = new StringBuilder();
                DataTable dtMaster = null;
                if (dsCSV != null)
                {
                    // AppendLine ends the header with Environment.NewLine, while data lines end
                    // with an explicit "\r\n" further down.
                    sb = sb.AppendLine("BillNo,BillDate,SrNo,ItemCode,ItemDescription,Packing,Manf,CompanyName,BatchNo,ExpDt,Rate,MRP,ItemValue," +
                                        "Qnty,Free,Scheme,CD,Disc,CNNo,CNAmount,Add,NetAmt,UPC,DueDate,PTR,SGSTper,SGSTamt," +
                                        "CGSTper,CGSTamt,IGSTper,IGSTamt,Cessper,Cessamt,HSNCode,GSTIN,EWBNO"); // create headers
                    if (dsCSV.Tables.Contains("Transaction") && dsCSV.Tables.Contains("Detail"))
                    {
                        foreach (DataRow iRow in dsCSV.Tables["Transaction"].Rows)
                        {
                            // These bill-level values are read once per transaction and repeated
                            // on every detail line of that bill. BillDate and DueDate use a
                            // four-digit year (dd/MM/yyyy).
                            long iTransSrNo = BrironexConvert.ToInt64(iRow["ID"]);
                            string BillNo = iRow["DocumentNo"].ToString();
                            string BillDate = BrironexConvert.ToDateTime(iRow["EntryDate"]).ToString("dd/MM/yyyy");
                            decimal NetAmt = BrironexConvert.ToDecimal(iRow["NetAmt"]);
                            string DueDate = BrironexConvert.ToDateTime(iRow["CreditDate"]).ToString("dd/MM/yyyy");
                            // GSTIN comes from the branch settings, not from the transaction row,
                            // so every line in the file carries the same value.
                            string GSTIN = objSystemDef.BranchGSTIN;
                            string EWBNO = iRow["EWayNo"].ToString();
                            if (dsCSV.Tables.Contains("Detail"))
                            {
                                dtMaster = dsCSV.Tables["Detail"];
                                DataRow[] drArr = new DataRow[0];

                                // SortGridDetail picks the order: 'N' sorts by NameToDisplay, 'G'
                                // sorts by GroupName then NameToDisplay (only when both columns
                                // exist), and anything else keeps table order. The filter text is
                                // built from the ID, so ID 42 gives "ID=42".
                                if (dsCSV.Tables["Detail"].Columns.Contains("NameToDisplay") && BrironexConvert.ToChar(objSystemDef.SortGridDetail) == 'N')
                                {
                                    drArr = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(iTransSrNo), "NameToDisplay");
                                }
                                else if (dsCSV.Tables["Detail"].Columns.Contains("NameToDisplay") && dsCSV.Tables["Detail"].Columns.Contains("GroupName") && BrironexConvert.ToChar(objSystemDef.SortGridDetail) == 'G')
                                {
                                    drArr = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(iTransSrNo), "GroupName,NameToDisplay");
                                }
                                else
                                {
                                    drArr = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(iTransSrNo));
                                }

                                // Every branch here reassigns drArr, so the rows written are the
                                // ones chosen by SortPurchGridDetail, using the same 'N', 'G' and
                                // default rules as above.
                                if (dsCSV.Tables["Detail"].Columns.Contains("NameToDisplay") && BrironexConvert.ToChar(objSystemDef.SortPurchGridDetail) == 'N')
                                {
                                    drArr = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(iTransSrNo), "NameToDisplay");
                                }
                                else if (dsCSV.Tables["Detail"].Columns.Contains("NameToDisplay") && dsCSV.Tables["Detail"].Columns.Contains("GroupName") && BrironexConvert.ToChar(objSystemDef.SortPurchGridDetail) == 'G')
                                {
                                    drArr = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(iTransSrNo), "GroupName,NameToDisplay");
                                }
                                else
                                {
                                    drArr = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(iTransSrNo));
                                }
                                foreach (DataRow iRow1 in drArr)
                                {
                                    sb = sb.Append(BillNo + ",");//DocumentNo
                                    sb = sb.Append(BillDate + ",");//EntryDate
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["SrNo"]) + ",");//SrNo
                                    // ItemCode is Alias when Alias is non-empty and FKProdID
                                    // otherwise. Commas become spaces and CRLF pairs become spaces
                                    // so that a value cannot split a field or a line.
                                    sb = sb.Append((BrironexConvert.ToString(iRow1["Alias"]) == "" ? BrironexConvert.ToString(iRow1["FKProdID"]) : BrironexConvert.ToString(iRow1["Alias"].ToString()).Replace(',', ' ').Replace("\r\n", " ")) + ",");//ItemCode
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["NameToDisplay"]).Replace(',', ' ').Replace("\r\n", " ") + ",");
                                    // Packing joins ProdConv1 and Unit2 with a space; for example,
                                    // 10 and "TAB" give "10 TAB".
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["ProdConv1"]).Replace(',', ' ').Replace("\r\n", " ") + " " + BrironexConvert.ToString(iRow1["Unit2"]) + ",");
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["MfgGroupName"]).Replace(',', ' ').Replace("\r\n", " ") + ",");
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["GroupName"]).Replace(',', ' ').Replace("\r\n", " ") + ",");
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["BatchToPrint"]).Replace(',', ' ').Replace("\r\n", " ") + ",");//Batch No

                                    // A blank or whitespace-only expiry leaves the column empty.
                                    // Otherwise the date is written with a two-digit year
                                    // (dd/MM/yy), unlike the bill dates.
                                    if (BrironexConvert.ToString(iRow1["ExpiryDate"]).Trim().Length != 0)
                                    {
                                        sb = sb.Append(BrironexConvert.ToDateTime(iRow1["ExpiryDate"]).ToString("dd/MM/yy") + ",");//expiry date
                                    }
                                    else
                                    {
                                        sb = sb.Append(",");//expiry date
                                    }
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["Rate"]) + ","); //Rate
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["MRPToPrint"]) + ",");//mrp
                                    // Money values go through BrironexConvert.Round with
                                    // AmountRoundOfFactor, and quantities go through RoundQty with
                                    // NumberFormat, so the output precision follows system
                                    // settings.
                                    sb = sb.Append((BrironexConvert.Round(BrironexConvert.ToDecimal(iRow1["TotalAftDisc"]), objSystemDef.AmountRoundOfFactor)).ToString() + ",");//ItemValue
                                    sb = sb.Append(BrironexConvert.RoundQty(BrironexConvert.ToDecimal(iRow1["Qty"]), objSystemDef.NumberFormat).ToString() + ",");//Qty
                                    sb = sb.Append(BrironexConvert.RoundQty(BrironexConvert.ToDecimal(iRow1["FreeQty"]), objSystemDef.NumberFormat).ToString() + ",");//FreeQty
                                    sb = sb.Append((BrironexConvert.Round(BrironexConvert.ToDecimal(iRow1["SchemeDisc"]), objSystemDef.AmountRoundOfFactor)).ToString() + ",");//scheme
                                    // CD, CNNo, CNAmount, Add and UPC have no source column. They
                                    // are written empty so the later fields stay aligned with the
                                    // header.
                                    sb = sb.Append("" + ",");//cd
                                    sb = sb.Append((BrironexConvert.Round(BrironexConvert.ToDecimal(iRow1["TradeDisc"]), objSystemDef.AmountRoundOfFactor)).ToString() + ",");//DISC
                                    sb = sb.Append(",");//CNNO
                                    sb = sb.Append(",");//CNAmount
                                    sb = sb.Append(",");//Add
                                    // NetAmt is the bill total from the Transaction row, so it
                                    // repeats unchanged on each item line of the bill.
                                    sb = sb.Append((BrironexConvert.Round(NetAmt, objSystemDef.AmountRoundOfFactor)).ToString() + ",");//netamt
                                    sb = sb.Append(",");//UPC
                                    sb = sb.Append(DueDate + ","); //due date
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["TradeRate"]) + ",");//ptr
                                    // When SCRate is positive, the line is written as split tax:
                                    // SGST is SCRate and SCAmt, CGST rate is TaxRate, and CGST
                                    // amount is TaxAmt minus SCAmt and AdSCAmt. For example,
                                    // TaxAmt 23, SCAmt 9 and AdSCAmt 5 give a CGST amount of 9.
                                    if (BrironexConvert.ToDecimal(iRow1["SCRate"]) > 0)
                                    {
                                        sb = sb.Append(Math.Round(BrironexConvert.ToDecimal(iRow1["SCRate"]), 2).ToString() + ",");//sgst per
                                        sb = sb.Append((BrironexConvert.Round(BrironexConvert.ToDecimal(iRow1["SCAmt"]), objSystemDef.AmountRoundOfFactor)).ToString() + ",");//sgst amt
                                        sb = sb.Append(BrironexConvert.ToString(iRow1["TaxRate"]) + ",");//cgst per
                                        sb = sb.Append(BrironexConvert.ToString(BrironexConvert.ToDecimal(iRow1["TaxAmt"]) - (BrironexConvert.ToDecimal(iRow1["SCAmt"]) + BrironexConvert.ToDecimal(iRow1["AdSCAmt"]))) + ",");//cgst amt
                                    }
                                    else
                                    {
                                        sb = sb.Append("" + ",");//sgst per
                                        sb = sb.Append("" + ",");//sgst amt
                                        sb = sb.Append("" + ",");//cgst per
                                        sb = sb.Append("" + ",");//cgst amt
                                    }

                                    // When SCRate is zero, the combined rate goes to IGST (0 +
                                    // TaxRate) and the IGST amount is TaxAmt minus the cess
                                    // AdSCAmt. A negative SCRate fails both tests, so all six GST
                                    // columns are left empty.
                                    if (BrironexConvert.ToDecimal(iRow1["SCRate"]) == 0)
                                    {
                                        sb = sb.Append(Math.Round(BrironexConvert.ToDecimal(iRow1["SCRate"]) + BrironexConvert.ToDecimal(iRow1["TaxRate"]), 2).ToString() + ",");//igst per
                                        sb = sb.Append(BrironexConvert.ToString(BrironexConvert.ToDecimal(iRow1["TaxAmt"]) - BrironexConvert.ToDecimal(iRow1["AdSCAmt"])) + ",");//igst amt
                                    }
                                    else
                                    {
                                        sb = sb.Append("" + ",");//igst per
                                        sb = sb.Append("" + ",");//igst amt
                                    }

                                    // Cess rate and amount are written as stored, without the
                                    // rounding applied to the other amounts.
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["AdSCRate"]) + ",");//Cess per
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["AdSCAmt"]) + ",");//Cess amt
                                    sb = sb.Append(BrironexConvert.ToString(iRow1["HSNCode"]) + ",");//hsncode
                                    sb = sb.Append(GSTIN + ",");//GSTIN
                                    sb = sb.Append(EWBNO + ",");//EWBNO

                                    sb = sb.Append("\r\n");
                                }
                            }
                        }
                    }
                }
                return sb;
            }

            /// <summary>
            /// Sends the manufacturer name, alias, station and vendor to uspGetMfgIDByName, adding
            /// the current UserID as FKUserID. The 0 in objValue goes in as the value argument, and
            /// the returned object is converted to a long.
            /// </summary>
            public long blGetMfgIDByName(string Manufacturer, string Alias, long FKStationID, long FKVendorID)
            {
                object objValue = 0;
                String[] ParamName = { "Manufacturer", "Alias", "FKStationID", "FKVendorID", "FKUserID" };
                object[] ValueArray = { Manufacturer, Alias, FKStationID, FKVendorID, objSystemDef.UserID };

                return BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturnId("uspGetMfgIDByName", ParamName, ValueArray, objValue, ConnectionString));
            }
            /// <summary>
            /// Asks the update service for pending updates using the registration serial, name,
            /// address, station and branch. Any exception is swallowed, and the DataSet created
            /// above is returned, which has no tables, so callers must check Tables.Count.
            /// </summary>
            public DataSet blCheckUpdates()
            {
                DataSet ds = new DataSet();

                try
                {
                    IwsGeneralClient objClient = GetWebService();
                    //New Download Service
                    ds = objClient.wsCheckUpdates(objSystemDef.RegSrNo, false, "BRIRONEX", "BRIRONEX", objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.BranchNo);
                }
                catch
                {
                }
                return ds;
            }

            /// <summary>
            /// Uploads a form description and its ID together with the registration key and
            /// details, and returns the service's reply string. On failure it returns "" after
            /// passing the exception to GlobalError.ErrorHandling.
            /// </summary>
            public string blUpdateDynmPwd(string FormDesc, long FormID)
            {
                string Result = "";
                try
                {
                    IwsGeneralClient objClient = GetWebService();
                    Result = objClient.wsUploadFormData("BRIRONEX", "BRIRONEX", objSystemDef.RegSrNo, FormDesc, FormID.ToString(), objSystemDef.RegKey, objSystemDef.RegTo, objSystemDef.RegAddress, objSystemDef.RegStation, objSystemDef.BranchNo);
                }
                catch (Exception ex)
                {
                    SystemClass.GlobalError.ErrorHandling(100, ex, false, ex.Message, "blUpdateDynmPwd");
                }
                return Result;
            }

            /// <summary>
            /// Stores FormPWD against the form whose PKID is FormID through uspUpdateFormPWD.
            /// </summary>
            public void blUpdateFormPWD(long FormID, string FormPWD)
            {
                String[] ParamName = { "PKID", "FormPWD" };
                object[] ValueArray = { FormID, FormPWD };

                GlobalConnection.SetAddData("uspUpdateFormPWD", ParamName, ValueArray, ConnectionString);
            }

            /// <summary>
            /// Reports the update with this PKID as processed to the service. Errors are ignored,
            /// so the caller gets no sign of failure.
            /// </summary>
            public void blUpdateProcessed(long PKID)
            {
                try
                {
                    IwsGeneralClient objClient = GetWebService();
                    objClient.wsSetUpdateProcessed(PKID, "BRIRONEX", "BRIRONEX");
                }
                catch
                {
                }
            }

            public void blDownloadHelpFile()
            {
                // When uspGetVersion returns a third result table with a row, its SysDefValue
                // replaces WebServiceUri. This happens before the client is obtained below.
                DataSet ds1 = SystemClass.GlobalConnection.GetDataSet("uspGetVersion", ConnectionString);
                if (ds1.Tables.Count > 2)
                {
                    if (ds1.Tables[2].Rows.Count > 0)
                    {
                        objSystemDef.WebServiceUri = BrironexConvert.ToString(ds1.Tables[2].Rows[0]["SysDefValue"]);
                    }
                }

                IwsGeneralClient objClient = GetWebService();

                String[] ParamName = { "CurrentVersion" };
                object[] ValueArray = { SystemClass.General.gblstrVersionNo };

                // The service returns the help location for the running version. The first cell of
                // its first row is used as the FTP folder, and a missing table or row ends the
                // method without downloading.
                DataSet ds = objClient.wsGetDataset("uspGetHelpPath", ParamName, ValueArray, "BRIRONEX", "BRIRONEX");
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            String ftpHelpPath = BrironexConvert.ToString(ds.Tables[0].Rows[0][0]);
                            // A null listing also stops the method before the Help folder is
                            // created.
                            String[] filelist = SystemClass.GlobalConnection.GetFtpFileList(ftpHelpPath, "", "");
                            if (filelist != null)
                            {
                                if (Directory.Exists(SystemClass.General.gblstrExecutableDir + "\\Help") == false)
                                {
                                    Directory.CreateDirectory(SystemClass.General.gblstrExecutableDir + "\\Help");
                                }
                                // Zip extraction applies only when the listing has exactly one
                                // entry and it ends in .zip, compared case-insensitively. The zip
                                // is downloaded into Help, and each entry is extracted there.
                                if (filelist.Count() == 1 && filelist[0].ToLower().EndsWith(".zip"))
                                {
                                    string strFileName = filelist[0];
                                    DownloadFile(ftpHelpPath, strFileName, SystemClass.General.gblstrExecutableDir + "\\Help\\");
                                    C1ZipFile zipFile = new C1ZipFile(SystemClass.General.gblstrExecutableDir + "\\Help\\" + strFileName);
                                    // GetFullPath keeps the trailing backslash, so the prefix test
                                    // below cannot match a sibling folder whose name merely starts
                                    // with "Help".
                                    string helpDir = Path.GetFullPath(SystemClass.General.gblstrExecutableDir + "\\Help\\");
                                    foreach (C1ZipEntry entry1 in zipFile.Entries)
                                    {
                                        // An entry that resolves outside Help, such as one named
                                        // "..\x.txt", is skipped rather than extracted.
                                        string targetPath = Path.GetFullPath(Path.Combine(helpDir, entry1.FileName));
                                        if (!targetPath.StartsWith(helpDir, StringComparison.OrdinalIgnoreCase))
                                        {
                                            continue;
                                        }
                                        entry1.Extract(targetPath);
                                    }
                                    // The zip archive itself stays in the Help folder after
                                    // extraction.
                                    zipFile.Close();
                                }
                                else
                                {
                                    // For any other listing, each name is passed to DownloadFile,
                                    // which sorts files from folders.
                                    foreach (String strFileName in filelist)
                                    {
                                        DownloadFile(ftpHelpPath, strFileName, SystemClass.General.gblstrExecutableDir + "\\Help\\");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Treats a name containing a dot as a file and downloads it straight into
            /// DownloadPath. Any other non-empty name is treated as a folder: its remote listing is
            /// fetched and each child is handled by a recursive call one level deeper. An empty
            /// name is ignored.
            /// </summary>
            private void DownloadFile(String ftpPath, string FileName, String DownloadPath)
            {
                if (FileName != "")
                {
                    if (FileName.Contains("."))
                    {
                        SystemClass.GlobalConnection.DownloadFile(FileName, DownloadPath, "", "", ftpPath);
                    }
                    else
                    {
                        String[] fts = SystemClass.GlobalConnection.GetFtpFileList(ftpPath + FileName + "\\", "", "");
                        foreach (String file in fts)
                        {
                            // The local subfolder is created inside the loop, so a remote folder
                            // with no entries produces no local folder.
                            if (Directory.Exists(DownloadPath + "\\" + FileName) == false)
                            {
                                Directory.CreateDirectory(DownloadPath + "\\" + FileName);
                            }
                            DownloadFile(ftpPath + FileName + "\\", file, DownloadPath + "\\" + FileName + "\\");
                        }
                    }
                }
            }

            /// <summary>
            /// Builds a fixed four-row lookup table of scheme discount types with codes R, P, T and
            /// A. The R and T descriptions start with the home currency name, and none of it
            /// touches the database.
            /// </summary>
            public DataTable blGetSchemeDiscType()
            {
                DataTable dt = new DataTable();
                dt.TableName = "SchemeDiscType";
                dt.Columns.Add("SchemeDiscTypeDesc");
                dt.Columns.Add("SchemeDiscType");
                DataRow dr = dt.NewRow();
                dr = dt.NewRow();
                dr["SchemeDiscTypeDesc"] = objSystemDef.HomeCurrencyName + "/Unit Before Trade Disc.";
                dr["SchemeDiscType"] = "R";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["SchemeDiscTypeDesc"] = "% Before Trade Disc.";
                dr["SchemeDiscType"] = "P";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["SchemeDiscTypeDesc"] = objSystemDef.HomeCurrencyName + "/Unit After Trade Disc.";
                dr["SchemeDiscType"] = "T";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["SchemeDiscTypeDesc"] = "% After Trade Disc.";
                dr["SchemeDiscType"] = "A";

                dt.Rows.Add(dr);
                return dt;
            }

            public string blGetFormatFileName(long SeriesID)
            {
                String[] ParamName = { "SeriesID" };
                object[] ValueArray = { SeriesID };

                // Returns the scalar from uspGetFormatFileName as a string for the given series.
                return BrironexConvert.ToString(GlobalConnection.GetScallerValue("uspGetFormatFileName", ParamName, ValueArray, ConnectionString));
            }

            public DataSet blGetScheduledMsg()
            {
                // When a master log ID is set and a master connection string exists, the procedure
                // first runs with the master user, machine and log IDs, and that result is
                // discarded. Both calls pass ConnectionString.
                if (objSystemDef.PKLogIDMaster > 0 && !string.IsNullOrEmpty(SystemClass.GlobalConnection.GlobalConnectionStringMaster))
                {
                    String[] ParamArr = { "FKUserID", "MachineID", "PKLogID" };
                    object[] ValueArr = { SystemClass.General.objSystemDef.UserIDMaster, objSystemDef.MachineIDMaster, objSystemDef.PKLogIDMaster };
                    GlobalConnection.ExecuteSP("uspGetScheduledMsg", ParamArr, ValueArr, true, ConnectionString);
                }


                String[] ParamName = { "FKUserID", "MachineID", "PKLogID" };
                object[] ValueArray = { SystemClass.General.objSystemDef.UserID, objSystemDef.MachineID, objSystemDef.PKLogID };

                // The returned messages are those for the local UserID, MachineID and PKLogID.
                return GlobalConnection.GetDataSet("uspGetScheduledMsg", ParamName, ValueArray, ConnectionString);
            }

            public DataSet blUpdateChatMsgStatus(long PKID)
            {
                String[] ParamName = { "PKID", "FKUserID" };
                object[] ValueArray = { PKID, objSystemDef.UserID };

                // Runs uspUpdateChatMsgStatus for message PKID with the current UserID and returns
                // whatever DataSet the procedure produces.
                return GlobalConnection.GetDataSet("uspUpdateChatMsgStatus", ParamName, ValueArray, ConnectionString);
            }

            public void blChatMsgInsert(DataSet dsLoggedinUsers, long FKUSerID, String Message)
            {
                String[] ParamName = { "FKUserID", "Message" };
                object[] ValueArray = { FKUSerID, Message };

                // The DataSet goes to SetAddDataXML together with the sending user ID and the
                // message text.
                GlobalConnection.SetAddDataXML("uspChatMsgInsert", dsLoggedinUsers, ParamName, ValueArray, ConnectionString); //Added connection string for option of master connection.
            }

            public DataSet blGetImageList(long FKSeriesID, long FKID)
            {
                DataSet ds;
                String[] ParamName = { "FKSeriesID", "FKID" };
                object[] ValueArray = { FKSeriesID, FKID };

                ds = GlobalConnection.GetDataSet("uspGetImageList", ParamName, ValueArray, ConnectionString);
                // Assumes at least one result table; the first one is renamed ImageDtl for callers
                // that look it up by name.
                ds.Tables[0].TableName = "ImageDtl";
                return ds;
            }

            public DataTable blGetUserLocation()
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("PKID", typeof(Int64));
                // Each comma-separated piece becomes one Int64 row, so "3,7,12" gives rows 3, 7
                // and 12. An empty setting yields one empty piece, and a non-numeric piece cannot
                // be stored in the Int64 column, so the row assignment throws.
                string[] UserLocationArr = objSystemDef.UserLocationID.Split(',');
                for (int i = 0; i < UserLocationArr.Length; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["PKID"] = UserLocationArr[i];
                    dt.Rows.Add(dr);
                }
                return dt;
            }

            public DataSet blGetKeys(String KeyType)
            {
                String[] ParamName = { "KeyType" };
                object[] ValueArray = { KeyType };

                // Returns the key definitions that uspGetKeys yields for the given KeyType.
                return GlobalConnection.GetDataSet("uspGetKeys", ParamName, ValueArray, ConnectionString); ;
            }

            /// <summary>
            /// For type 'S', the key set is first checked with uspValidateUserKey. Any returned row
            /// sets ErrorMessage and nothing is saved; otherwise it is saved. Other types are saved
            /// without a check. ErrorMessage is not cleared on success, so the caller's initial
            /// value stays.
            /// </summary>
            public DataSet ValidateUserKey(DataSet dsChangeKey, char type, ref string ErrorMessage)
            {
                if (type == 'S')
                {
                    String[] ParamName = { "AddData" };
                    object[] ValueArray = { dsChangeKey.GetXml() };

                    DataSet ds = GlobalConnection.GetDataSet("uspValidateUserKey", ParamName, ValueArray, ConnectionString);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        ErrorMessage = "Key Already Exist";
                    }
                    else
                    {
                        blShortCutKey(dsChangeKey, type);

                    }
                }
                else
                {
                    blShortCutKey(dsChangeKey, type);

                }
                // The input DataSet comes back unchanged whether or not it was saved, so
                // ErrorMessage is the only outcome signal.
                return dsChangeKey;
            }


            /// <summary>
            /// Sends the key DataSet as XML with the type code to uspShortCutKeyAddUpd. The
            /// procedure's result set is discarded, and the same DataSet is returned.
            /// </summary>
            public DataSet blShortCutKey(DataSet dsChangeKey, char type)
            {
                String[] ParamName = { "AddData", "type" };
                object[] ValueArray = { dsChangeKey.GetXml(), type };

                GlobalConnection.GetDataSet("uspShortCutKeyAddUpd", ParamName, ValueArray, ConnectionString);

                return dsChangeKey;

            }
            public void blReportColAddUpd(String[] ParamArray, object[] ValueArray)
            {
                // Passes the caller's parameter arrays straight through to uspReportColAddUpd, so
                // both arrays must match in length and order.
                GlobalConnection.SetAddData("uspReportColAddUpd", ParamArray, ValueArray, ConnectionString);
            }

            public DataSet blGetCustomerDtlByAcc(long AccID, long CustID)
            {
                String[] ParamName = { "AccID", "CustID" };
                object[] ValueArray = { AccID, CustID };

                // Returns the email details that uspGetCustAccEmailDtl yields for the account and
                // customer IDs.
                return GlobalConnection.GetDataSet("uspGetCustAccEmailDtl", ParamName, ValueArray, ConnectionString);
            }
            public void blSetMailDetails(string MailID, string MailPWD, string MailServer, string MailSign)
            {
                String[] ParamName = { "MailID", "MailPWD", "MailServer", "FKUserID", "MailSign" };
                object[] ValueArray = { MailID, MailPWD, MailServer, objSystemDef.UserID, MailSign };

                // Saves the mail ID, password, server and signature together with the current
                // UserID through uspSetMailSysDef.
                GlobalConnection.ExecuteSP("uspSetMailSysDef", ParamName, ValueArray, ConnectionString);
            }

            public void blUpdateProductHSN(DataSet dsExport)
            {
                String[] ParamName = { "AddData", "FKUserID" };
                // The whole export DataSet is sent as one XML string, with the current UserID
                // recorded alongside it.
                object[] ValueArray = { dsExport.GetXml(), objSystemDef.UserID };

                GlobalConnection.ExecuteSP("uspUpdateProductHsn", ParamName, ValueArray, ConnectionString);
            }

            public string blIsOldParty(long partyId, string PartyFlag)
            {
                string oldPartyFlag = "";
                String[] ParamName = { "partyId", "PartyFlag" };
                object[] ValueArray = { partyId, PartyFlag };

                // The empty string in oldPartyFlag is passed in as the value argument, and the
                // procedure's returned string replaces it.
                oldPartyFlag = GlobalConnection.ExecuteSPReturnString("uspIsOldParty", ParamName, ValueArray, oldPartyFlag, ConnectionString);

                return oldPartyFlag;
            }

        }
    }
}
