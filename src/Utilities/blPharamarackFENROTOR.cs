/*
 * Sends sale invoices to a remote HTTP endpoint as JSON, gated by a licence password check.
 * blUploadPharamarackFENROTOR first restores saved settings into instance fields, then validates
 * the password, then calls blUploadSale. blUploadSale groups invoice rows by invoice number,
 * builds one transaction with line items per invoice, optionally filtered by a product list,
 * writes the JSON to a dated file and posts it through UploadData. UploadData appends every
 * response or error text to a log file and returns it as the result message. blCheckPassword may
 * fall back to a web service and re-save the settings from the restored instance fields, so the
 * restore must run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SystemClass;
using GeneralClass;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace BL.Utilities
{
    /// <summary>
    /// Uses ConnectionString, objSystemDef and objReturnTypes inherited from blBase to build
    /// helpers and read registration data.
    /// </summary>
    class blPharamarackFENROTOR : blBase
    {

        BL.Main.blGeneral objblGeneral;

        /// <summary>
        /// Registration serial in upper case plus a two-digit branch, for example "AB12" and branch
        /// 3 give "AB12/03". It is appended to the settings key so each firm and branch keeps its
        /// own saved values.
        /// </summary>
        String FirmCode;
        String PharamarackFENROTORDomain = "http://companyapi.pharmarack.com/Invoice/SendInvoiceDetails";
        int DefaultRowCount = 500;

        /// <summary>
        /// These fields are filled by blRestoreRegParameters and are later read by blCheckPassword
        /// when it re-saves the settings.
        /// </summary>
        String StockistName = "";
        String StockistID = "";
        String Station = "";

        String StockistCode = "";
        String StockistPassword = "";
        String PharamarackFENROTORPassword = "";
        DateTime ValidTill = DateTime.Now.Date;

        String ExportPath = "";

        String ProductFilter = "";


        public blPharamarackFENROTOR()
        {
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            // PadLeft(2, '0') turns branch 3 into "03" but leaves a branch of three or more digits
            // unchanged.
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }

        public blPharamarackFENROTOR(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }


        /// <summary>
        /// The parameters shadow the instance fields of the same names, so clearing the password or
        /// replacing ValidTill below changes only these locals. Returns true when either the given
        /// password or one fetched from the web service matches the generated one.
        /// </summary>
        public bool blCheckPassword(String StockistCode, String PharamarackFENROTORPassword, DateTime ValidTill)
        {
            bool blnFound = false;
            //No password for last 30 days
            if (SystemClass.General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
            {
                PharamarackFENROTORPassword = "";
            }
            // For branch 3 this is "K/03/", the prefix of the client code fed to the generator.
            String ClientCode = "K/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "/";
            String ClientName = objSystemDef.RegTo;

            // Removes "M/S" from the registered name. When it is not at the start, the single
            // character before it is dropped too. "M/S Sharma Traders" becomes "" + " " + " Sharma
            // Traders", that is two leading spaces.
            int indx = ClientName.IndexOf("M/S");
            if (indx != -1)
            {
                ClientName = ((indx > 0 ? ClientName.Substring(0, indx - 1) : "")
                                    + " " + ClientName.Substring(indx + 3));
            }
            // Each pass roughly halves runs of spaces, so runs of up to eight spaces (8→4→2→1) end
            // as one. Leading and trailing spaces are not trimmed.
            ClientName = ClientName.Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");

            if (!string.IsNullOrEmpty(StockistCode) && !string.IsNullOrEmpty(PharamarackFENROTORPassword))
            {
                //Check Password
                String CheckPassword = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, ClientName, objSystemDef.RegAddress, objSystemDef.RegStation,
                                    (ClientCode + StockistCode).PadRight(16, '0'),
                                    "1", "PGS1.1", "", ValidTill, "1", ValidTill, objSystemDef.RegBrand);

                if (!string.IsNullOrEmpty(CheckPassword) && !string.IsNullOrEmpty(PharamarackFENROTORPassword) &&
                    CheckPassword.Trim() == PharamarackFENROTORPassword.Trim())
                {
                    blnFound = true;
                }
            }

            // Fallback used only when the local check failed and a stockist code exists. It asks
            // the web service for a current password and expiry date for this registration.
            if (!blnFound && !string.IsNullOrEmpty(StockistCode))
            {
                try
                {
                    wsGeneral.IwsGeneralClient objWSGeneral = GetWebService();
                    string strRes = objWSGeneral.wsGetClientIntgPWD(objSystemDef.RegSrNo, "PGS", "SERVICE_USER", "SERVICE_PASSWORD");
                    if (strRes != "")
                    {
                        // The reply is expected as password;date. A reply with no ';' yields a
                        // single part and is ignored, leaving blnFound false.
                        string[] PasswordArr = strRes.Split(';');
                        if (PasswordArr.Length > 1)
                        {
                            PharamarackFENROTORPassword = BrironexConvert.ToString(PasswordArr[0]);
                            ValidTill = BrironexConvert.ToDateTime(PasswordArr[1]);
                            //No password for last 30 days
                            if (SystemClass.General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
                            {
                                PharamarackFENROTORPassword = "";
                            }

                            if (!string.IsNullOrEmpty(PharamarackFENROTORPassword))
                            {
                                //Check Password
                                String CheckPassword = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, ClientName, objSystemDef.RegAddress, objSystemDef.RegStation,
                                                    (ClientCode + StockistCode).PadRight(16, '0'),
                                                    "1", "PGS1.1", "", ValidTill, "1", ValidTill, objSystemDef.RegBrand);

                                if (!string.IsNullOrEmpty(CheckPassword) && !string.IsNullOrEmpty(PharamarackFENROTORPassword) &&
                                    CheckPassword.Trim() == PharamarackFENROTORPassword.Trim())
                                {
                                    // This saves the fetched password and date over the stored
                                    // ones. The other fields come from instance state, which
                                    // blUploadPharamarackFENROTOR has just restored.
                                    blSaveRegParameters(StockistName, Station, StockistCode, ValidTill, PharamarackFENROTORPassword, ExportPath, ProductFilter, StockistID);
                                    blnFound = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure while calling the service, converting the date or saving the
                    // settings counts as a failed check rather than an error.
                    blnFound = false;
                }
            }
            return blnFound;
        }

        public void blSaveRegParameters(String StockistName, String Station, String StockistCode, DateTime ValidTill,
                                    String PharamarackFENROTORPassword, String ExportPath, String ProductFilter, string StockistID)
        {
            // Names and values are paired by position, so both arrays must stay in the same order.
            // The password is stored under "PharamarackFENROTORPwd", which is the name the restore
            // switch reads.
            String[] Parameters = { "StockistName", "Station", "StockistCode", "ValidTill", "PharamarackFENROTORPwd", "ExportPath", "ProductFilter", "StockistID" };
            object[] Values = { StockistName, Station, StockistCode, ValidTill, PharamarackFENROTORPassword, ExportPath, ProductFilter, StockistID };
            objblGeneral.blSetRptParameter(Parameters, Values, "PharamarackFENROTOR" + FirmCode, true);
        }
        public void blRestoreRegParameters(ref String StockistName, ref String Station, ref String StockistCode, ref DateTime ValidTill,
                                ref String PharamarackFENROTORPwd, ref String ExportPath, ref String ProductFilter, ref string StockistID)
        {
            BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsVar = new DataSet();
            // Tries the key for this firm and branch first, then falls back to the bare
            // "PharamarackFENROTOR" key.
            dsVar = objblGeneral.GetRptParameter("PharamarackFENROTOR" + FirmCode, 0);
            if (dsVar.Tables[0].Rows.Count == 0)
            {
                dsVar = objblGeneral.GetRptParameter("PharamarackFENROTOR", 0);
            }
            // Only parameters found in the rows overwrite the ref arguments; any name missing from
            // storage keeps the caller's current value.
            if (dsVar.Tables[0].Rows.Count > 0)
            {
                for (int Cnt = 0; Cnt < dsVar.Tables[0].Rows.Count; Cnt++)
                {
                    String ParamValue = BrironexConvert.ToString(dsVar.Tables[0].Rows[Cnt]["ParameterValue"]);
                    switch (BrironexConvert.ToString(dsVar.Tables[0].Rows[Cnt]["ParameterName"]))
                    {
                        case "StockistName":
                            StockistName = ParamValue;
                            break;
                        case "Station":
                            Station = ParamValue;
                            break;
                        case "StockistCode":
                            StockistCode = ParamValue;
                            break;
                        case "PharamarackFENROTORPwd":
                            PharamarackFENROTORPwd = ParamValue;
                            break;
                        case "ExportPath":
                            ExportPath = ParamValue;
                            break;
                        case "ProductFilter":
                            ProductFilter = ParamValue;
                            break;
                        case "StockistID":
                            StockistID = ParamValue;
                            break;
                        case "ValidTill":
                            ValidTill = BrironexConvert.ToDateTime(ParamValue);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns "Password" when the check fails. Returns "ExpSucc" when ShowAlert is set and
        /// ErrorMessage is empty or contains "success" in any case. Returns "" otherwise, including
        /// when ShowAlert is false.
        /// </summary>
        public String blUploadPharamarackFENROTOR(DateTime FromDate, DateTime ToDate, bool ExportSale, bool ShowAlert, ref String ErrorMessage, bool Manual)
        {
            String blnSuccess = "";
            // Must precede the check: it loads the saved settings into the fields that
            // blCheckPassword reads and may save back.
            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref ValidTill, ref PharamarackFENROTORPassword, ref ExportPath, ref ProductFilter, ref StockistID);
            if (blCheckPassword(StockistCode, PharamarackFENROTORPassword, ValidTill))
            {
                if (ExportSale)
                {
                    blUploadSale(FromDate, ToDate, ExportPath, StockistCode, StockistName, StockistID, ProductFilter, Manual, ref ErrorMessage);
                }
                // With ExportSale false, ErrorMessage is still the caller's text, so an empty
                // string passed in reports success.
                if (ShowAlert && (ErrorMessage.ToUpper().Contains("SUCCESS") || ErrorMessage.Length == 0))
                {
                    blnSuccess = "ExpSucc";
                }
            }
            else
            {
                blnSuccess = "Password";
            }
            return blnSuccess;
        }

        public void blUploadSale(DateTime FromDate, DateTime ToDate, String ExportPath, String StockistCode, String StockistName, string StockistID, String ProductFilter, bool Manual, ref String ErrorMessage)
        {
            try
            {
                BL.Sale.blSales objblSales = new BL.Sale.blSales(ConnectionString, objSystemDef, objReturnTypes);

                DataSet dsSale = objblSales.blSalesInvDtlGetAll(FromDate.Date, ToDate.Date, false);
               
                String SendData="";

                if (dsSale!=null && dsSale.Tables.Count>0)
                {
                    DateTime dtInvoiceDate = DateTime.Now;
                    DataSet dsProd = new DataSet();

                    // ProductFilter holds XML text. When present, its first table supplies the
                    // PKID values allowed in the upload.
                    if (ProductFilter.Length > 0)
                    {
                        dsProd.ReadXml(new StringReader(ProductFilter));
                    }

                    String ID = "";
                    String strPath = ExportPath + "\\" + "Export_PharamarackFENROTOR_";
                    String strOldInvoice = "";

                    Boolean blnInvoice = false;
                    Boolean blnFound = true;

                    //GrpBy
                    DataTable dtGroupBy = new DataTable();
                    // Distinct header rows over these columns. Including values such as EntryTime
                    // or DATE_MODIFIED can give one invoice number several group rows.
                    IList<string> _groupByColumnNames = new List<string>();
                    _groupByColumnNames.Add("EntryDate");
                    _groupByColumnNames.Add("EntryTime");
                    _groupByColumnNames.Add("EntryNo");
                    _groupByColumnNames.Add("DLNO");
                    _groupByColumnNames.Add("GSTNo");
                    _groupByColumnNames.Add("PKID");
                    _groupByColumnNames.Add("Customer");
                    _groupByColumnNames.Add("Address");
                    _groupByColumnNames.Add("Pincode");
                    _groupByColumnNames.Add("Station");
                    _groupByColumnNames.Add("State");
                    _groupByColumnNames.Add("DATE_MODIFIED");
                    // The aggregate list is empty, so GetGroupBy returns only the distinct header
                    // rows.
                    IList<DataTableAggregateFunction> _fielsForCal = new List<DataTableAggregateFunction>();
                    dtGroupBy = GetGroupBy(dsSale.Tables[0], _groupByColumnNames, _fielsForCal);

                    GSKroot objgskroot = new GSKroot(); 
                    objgskroot.transactions = new List<GSKtransactions>();

                    foreach (DataRow drInv in dtGroupBy.Rows)
                    {
                        // Skips a group row whose EntryNo matches the previous one, so adjacent
                        // header variants of one invoice produce a single transaction.
                        if (strOldInvoice.Trim() != BrironexConvert.ToString(drInv["EntryNo"]).Trim())
                        {
                            GSKtransactions objtransactions = new GSKtransactions();                           
                            
                            strOldInvoice = BrironexConvert.ToString(drInv["EntryNo"]);
                            blnInvoice = false;

                            //Details
                            objtransactions.lineItems = new List<GSKline_item>();
                            
                            // Fetches every detail row of this invoice from the ungrouped table.
                            DataRow[] drArr = dsSale.Tables[0].Select("EntryNo='" + drInv["EntryNo"] + "'");

                         
                            GSKline_item objline_item;
                            foreach (DataRow dr5 in drArr)
                            {
                                // When the filter table has rows, a line is kept only if its
                                // FKProdID matches a PKID there. With no filter, every line is
                                // kept.
                                if (dsProd != null && dsProd.Tables.Count > 0 && dsProd.Tables[0].Rows.Count > 0)
                                {
                                    blnFound = false;
                                    DataRow[] drArr1 = dsProd.Tables[0].Select("PKID='" + dr5["FKProdID"] + "'");
                                    if (drArr1.Length > 0)
                                    {
                                        blnFound = true;
                                    }
                                }
                                else
                                {
                                    blnFound = true;
                                }
                                if (blnFound)
                                {
                                    // Marks the invoice as worth sending; an invoice whose lines
                                    // are all filtered out adds no transaction.
                                    blnInvoice = true;
                                    objline_item = new GSKline_item();

                                    //ProductName
                                    objline_item.productName = BrironexConvert.ToString(dr5["NameToDisplay"]).Replace(",", " ");

                                    //ProductCode
                                    objline_item.productCode =  BrironexConvert.ToString(dr5["FKProdID"]);                                   

                                    //MRP
                                    objline_item.mrp = 0;

                                    //PTR
                                    objline_item.ptr = 0;

                                    //Qty
                                    objline_item.qty = BrironexConvert.ToString(BrironexConvert.ToInt64(dr5["Qty"]) + BrironexConvert.ToInt64(dr5["FreeQty"]));

                                    //Free 
                                    objline_item.free = 0;

                                    //Packing
                                    objline_item.packing = BrironexConvert.ToString(dr5["Strength"]);

                                    //BrandName
                                    objline_item.companyname = BrironexConvert.ToString(dr5["GroupName"]);

                                    objtransactions.lineItems.Add(objline_item);
                                }
                            }

                            //Invoice
                            if (blnInvoice)
                            {
                                // Accumulates text such as "Sale101Sale102". Only its length is
                                // used later, to tell whether any invoice was added.
                                ID = ID + "Sale" + drInv["EntryNo"];

                                objtransactions.stockistName = StockistName.Trim();
                                objtransactions.invoiceNo = BrironexConvert.ToString(drInv["EntryNo"]);
                                dtInvoiceDate = BrironexConvert.ToDateTime(drInv["EntryDate"]);
                                // The date is formatted as MM/dd/yyyy, then split and rebuilt as
                                // day/month/year. For example, 03/07/2024 becomes 07/03/2024. The
                                // "/" separator is fixed by the invariant culture.
                                string strInvoiceDate = dtInvoiceDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                string strMonth = strInvoiceDate.Substring(0, strInvoiceDate.IndexOf('/'));
                                strInvoiceDate = strInvoiceDate.Substring(strInvoiceDate.IndexOf('/') + 1);
                                string strDay = strInvoiceDate.Substring(0, strInvoiceDate.IndexOf('/'));
                                string strYear = strInvoiceDate.Substring(strInvoiceDate.IndexOf('/') + 1);
                                objtransactions.invoiceDate = strDay + "/" + strMonth + "/" + strYear;
                                objtransactions.retailerCode = BrironexConvert.ToString(drInv["PKID"]).Replace(","," ");
                                objtransactions.retailerName = BrironexConvert.ToString(drInv["Customer"]).Replace(",", " ");
                                objtransactions.retailerGSTNO = BrironexConvert.ToString(drInv["GSTNo"]);

                                // Keeps only the first of several comma-separated licence numbers,
                                // so "20B-123,21B-456" sends "20B-123".
                                if(BrironexConvert.ToString(drInv["DLNO"]).Contains(","))
                                    objtransactions.retailerDLNO = BrironexConvert.ToString(drInv["DLNO"]).Split(',').ElementAt(0);
                                else
                                    objtransactions.retailerDLNO = BrironexConvert.ToString(drInv["DLNO"]);

                                objtransactions.retailerAddress1 = BrironexConvert.ToString(drInv["Address"]).Replace(",", " ");
                                objtransactions.retailerAddress2 = "";
                                objtransactions.retailerCity = BrironexConvert.ToString(drInv["Station"]).Replace(",", " ");
                                objtransactions.retailerArea = "";
                                objtransactions.retailerState = BrironexConvert.ToString(drInv["State"]).Replace(",", " ");
                                objtransactions.retailerPincode = BrironexConvert.ToString(drInv["Pincode"]).Replace(",", " ");
                                objtransactions.retailerMobileNo = "";                                


                                objgskroot.transactions.Add(objtransactions);                             
                            }
                        }
                    }

                    // Nothing is written or posted when no invoice passed the filter.
                    if (ID.Length > 0)
                    {
                        SendData = JsonConvert.SerializeObject(objgskroot);

                        // WriteAllText replaces any file of the same name, so one file is kept per
                        // day. The "/" in the format is the current culture's date separator;
                        // where that separator is "/", 7 March 2024 gives
                        // Export_PharamarackFENROTOR_03072024.json.
                        File.WriteAllText(strPath + DateTime.Now.Date.ToString("MM/dd/yyyy").Replace("/","") + ".json", SendData);

                        //Send Data
                        ErrorMessage= UploadData(PharamarackFENROTORDomain, SendData, "Sale", StockistCode);
                        
                    }                             
                }
            }
            catch (Exception Ex)
            {
                // Any failure while reading, grouping, serializing or writing ends the upload, and
                // the message records the time and exception.
                ErrorMessage = DateTime.Now.ToString() + " : " + "UploadSale-API: " + Ex.ToString();
            }
        }

        /// <summary>
        /// Posts the JSON body to the given URL with the key and stockist code headers, reads the
        /// whole reply, logs it and returns it. A non-success HTTP status makes GetResponse throw a
        /// WebException, so the exception text is returned instead.
        /// </summary>
        public string UploadData(string PharamarackGSKURL, string DataString, string UploadFileName, String StockistCode)
        {
            StreamReader reader;
            string method = "POST";
            string strRespo = "";

            String strResult = "";

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(PharamarackGSKURL);

                request.Headers.Add("BILLINGSOFTWAREAPIKEY", "YOUR_BILLING_SOFTWARE_API_KEY");
                request.Headers.Add("StoreApiCode", StockistCode);
                request.ContentType = "application/json";
                request.Method = method;
                var data = Encoding.UTF8.GetBytes(DataString);
                // ContentLength is the UTF-8 byte count, not the character count, because
                // non-ASCII characters take more than one byte.
                request.ContentLength = data.Length;
                Stream webpageRequeststream = request.GetRequestStream();
                webpageRequeststream.Write(data, 0, data.Length);
                WebResponse response = request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                string err = reader.ReadToEnd();
                reader.Close();
                webpageRequeststream.Close();


                strResult = strRespo + err;

            }
            catch (Exception Ex)
            {
                strResult = strRespo + Ex.ToString();
            }
            // Appends to a log named after UploadFileName in the executable folder, for example
            // PharamarackFENROTOR_UploadSale.txt, with a timestamp before each result.
            StreamWriter wLog = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\PharamarackFENROTOR_Upload" + UploadFileName + ".txt", true);
            wLog.WriteLine(System.Environment.NewLine + DateTime.Now.ToString() + System.Environment.NewLine + strResult);
            wLog.Close();


            return strResult;
        }

        /// <summary>
        /// Builds distinct rows over the given columns, then for each row builds a filter matching
        /// those values and fills each aggregate column with dtSource.Compute over the matching
        /// source rows.
        /// </summary>
        private DataTable GetGroupBy(DataTable dtSource, IList<string> _groupByColumnNames, IList<DataTableAggregateFunction> _fielsForCal)
        {
            DataTable dtGroup = dtSource.DefaultView.ToTable(true, _groupByColumnNames.ToArray());

            //add aggregation columns for group table
            foreach (DataTableAggregateFunction aggrFunction in _fielsForCal)
            {
                dtGroup.Columns.Add(aggrFunction.OutPutColumnName);
            }

            //calculate
            for (Int32 rowCount = 0; rowCount < dtGroup.Rows.Count; rowCount++)
            {
                //Create Where Clause
                string strFilterCondition = string.Empty;
                // The filter grows one column at a time, so EntryNo 101 and Customer X give
                // "EntryNo = 101 AND Customer = 'X'" when EntryNo is Int64.
                for (int colCount = 0; colCount < _groupByColumnNames.Count; colCount++)
                {
                    //Append filter string with AND Operator
                    if (colCount > 0)
                        strFilterCondition += " AND ";

                    //If DataType is Long Then pass row data without Pathes
                    // This is because we don't have property to find data type while creating column
                    // we are sending property dynamicaly

                    if (dtGroup.Columns[_groupByColumnNames[colCount]].DataType == typeof(Int64))
                    {
                        strFilterCondition += _groupByColumnNames[colCount] + " = " + dtGroup.Rows[rowCount][_groupByColumnNames[colCount]].ToString();
                    }
                    else
                    {
                        //else use Pathes between Rows Data
                        strFilterCondition += _groupByColumnNames[colCount] + " = '" + dtGroup.Rows[rowCount][_groupByColumnNames[colCount]].ToString() + "'";
                    }

                    //Calculation for Aggre columns
                    foreach (DataTableAggregateFunction aggrFunction in _fielsForCal)
                    {
                        // This runs inside the column loop, so each aggregate is recomputed for
                        // every partial filter. The final pass, using the full condition, sets the
                        // value that is kept.
                        dtGroup.Rows[rowCount][aggrFunction.OutPutColumnName] = dtSource.Compute(aggrFunction.enmFunction
                            + "(" + aggrFunction.ColumnName + ")", strFilterCondition);

                    }

                }
            }
            return dtGroup;

        }
    }
    /// <summary>
    /// Root object handed to JsonConvert; its single list is serialized under the property name
    /// "transactions".
    /// </summary>
    public class GSKroot
    {
        public List<GSKtransactions> transactions { get; set; }
    }
}
