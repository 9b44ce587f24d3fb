/*
 * Exports invoice, customer, product, price and stock-movement data, either as JSON files that are
 * also posted to a web API or as pipe-separated text files packed into a password-protected zip.
 * Settings are kept as named report parameters under the key "IMS" plus the firm code:
 * blSaveParameters writes them and blRestoreParameters reads them back into the instance fields.
 * blExportData is the main entry. It restores those fields, requires blCheckPassword to pass,
 * loads the invoice rows once and hands them to the generators for the chosen format. Every
 * generator reads shared instance state (APIID, ExportPath, the Export* flags, dtFilterProduct
 * and, for text output, m_Zip), so restore has to run before any of them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using GeneralClass;
using SystemClass;
using ErrorClass;
using static SystemClass.MessageClass;
using Newtonsoft.Json;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Http;

namespace BL.Utilities
{    
    /// <summary>
    /// Every stored parameter set and every output file name is scoped by the firm code and the API
    /// id held in this instance's fields.
    /// </summary>
    class blIMS: blBase
    {
        #region Constructors
        /// <summary>
        /// Both constructors end in SetDefaults, so FirmCode, the general helper and the filter
        /// table's column exist before any public method runs.
        /// </summary>
        public blIMS()
        {
            SetDefaults();
        }

        public blIMS(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion

        #region Variables
        
        /// <summary>
        /// Built once in SetDefaults from the registration serial and the two-digit branch number.
        /// For example, serial R123 and branch 3 give "R123/03", so the parameter key is
        /// "IMSR123/03".
        /// </summary>
        private string FirmCode;
        private string APIID = "";
        private string APIPassword = "";
        private string StockistCode = "";
        private string StockistPassword = "";
        /// <summary>
        /// Starts as today's date. blCheckPassword treats a password as expired once the current
        /// date is more than 30 days past this value.
        /// </summary>
        private DateTime ValidTill = DateTime.Now.Date;
        private bool ExportSalesRate = false;
        private bool ExportProdMRP = false;
        private bool ExportProdPTR = false;
        private bool ExportProdPTS = false;
        private bool ExportCustName = false;
        private bool ExportCustAddress = false;
        private bool ExportCustPhone = false;
        private bool ExportMRPData = false;
        private bool ExportSalesAndStk = false;
        /// <summary>
        /// Folder for every output file. blExportData adds a trailing backslash before file names
        /// are appended to it.
        /// </summary>
        private string ExportPath = "";
        /// <summary>
        /// Holds the product filter as XML text. blRestoreParameters loads it into dtFilterProduct.
        /// </summary>
        private string ProductFilter = "";
        /// <summary>
        /// Location filter as XML text. It is read only by the JSON sales-and-stock export; the
        /// text export uses the user's locations.
        /// </summary>
        private string LocationFilter = "";
        /// <summary>
        /// Created only in the text branch of blExportData. Every blExport* text method adds its
        /// file to it, so those methods need that branch to have run first.
        /// </summary>
        C1.C1Zip.C1ZipFile m_Zip;
        /// <summary>
        /// A single PKID column, filled from the ProductFilter XML and passed as the product filter
        /// to the stock report's blGetData.
        /// </summary>
        DataTable dtFilterProduct = new DataTable();
        BL.Main.blGeneral objblGeneral;
        /// <summary>
        /// Column separator for all text exports. Each row is built by plain concatenation, so a
        /// value containing this character adds a column.
        /// </summary>
        private string Separator = "|";
        #endregion

        #region Functions

        /// <summary>
        /// Must run before any other member, because every parameter key uses FirmCode and the XML
        /// product filter needs the PKID column to read into.
        /// </summary>
        void SetDefaults()
        {
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            // PadLeft only widens the number: branch 3 becomes "03", while branch 123 stays "123".
            FirmCode = objSystemDef.RegSrNo + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');            
            dtFilterProduct.Columns.Add("PKID", typeof(Int64));
        }

        /// <summary>
        /// Stores all seventeen settings in one call under "IMS" + FirmCode. The names in
        /// Parameters must stay identical to the case labels in blRestoreParameters, including the
        /// "StockiestCode" spelling, or a value is saved and never read back.
        /// </summary>
        public void blSaveParameters(string APIID, string APIPassword, string StockiestCode, string StockistPassword, DateTime ValidTill, Boolean ExportSalesRate,
            Boolean ExportProdMRP, Boolean ExportProdPTR, Boolean ExportProdPTS, Boolean ExportCustName, Boolean ExportCustAddress, Boolean ExportCustPhone,
            Boolean ExportMRPData, Boolean ExportSalesAndStk, string ExportPath, String ProductFilter, String LocationFilter)
        {
            string[] Parameters = new string[] { "APIID", "APIPassword", "StockiestCode", "StockistPassword", "ValidTill", "ExportSalesRate",
                "ExportProdMRP", "ExportProdPTR", "ExportProdPTS", "ExportCustName", "ExportCustAddress", "ExportCustPhone",
                "ExportMRPData", "ExportSalesAndStk", "ExportPath", "ProductFilter", "LocationFilter" };
            // Values must stay in the same order as Parameters, because the two arrays are paired
            // by position.
            object[] Values = new object[] { APIID, APIPassword, StockiestCode, StockistPassword, ValidTill, ExportSalesRate,
                ExportProdMRP, ExportProdPTR, ExportProdPTS, ExportCustName, ExportCustAddress, ExportCustPhone,
                ExportMRPData, ExportSalesAndStk, ExportPath, ProductFilter, LocationFilter };

            objblGeneral.blSetRptParameter(Parameters, Values, "IMS" + FirmCode, true);
        }

        /// <summary>
        /// Reads only the ExportPath setting. It returns the value of the first row named
        /// ExportPath, or an empty string when none is stored.
        /// </summary>
        public string blGetIMSExportPath()
        {
            string ExportPath = "";
            BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsRet = new DataSet();
            dsRet = objblGeneral.GetRptParameter("IMS" + FirmCode, 0);
            // When nothing is stored under this firm's key, the loop is skipped and the empty
            // default is returned.
            if (dsRet.Tables[0].Rows.Count > 0)
            {
                for (int ParaCnt = 0; ParaCnt < dsRet.Tables[0].Rows.Count; ParaCnt++)
                {
                    if (BrironexConvert.ToString(dsRet.Tables[0].Rows[ParaCnt]["ParameterName"]) == "ExportPath")
                    {
                        ExportPath = BrironexConvert.ToString(dsRet.Tables[0].Rows[ParaCnt]["ParameterValue"]);
                        break;
                    }
                }
            }
            return ExportPath;
        }

        /// <summary>
        /// Copies each stored parameter into the matching ref argument. A name missing from storage
        /// leaves the caller's value as it was. Unknown names fall through the switch. blExportData
        /// passes this instance's own fields, which is how the fields get loaded.
        /// </summary>
        public void blRestoreParameters(ref string APIID, ref string APIPassword, ref string StockiestCode, ref string StockistPassword, ref DateTime ValidTill, ref Boolean ExportSalesRate,
            ref Boolean ExportProdMRP, ref Boolean ExportProdPTR, ref Boolean ExportProdPTS, ref Boolean ExportCustName, ref Boolean ExportCustAddress, ref Boolean ExportCustPhone,
            ref Boolean ExportMRPData, ref Boolean ExportSalesAndStk, ref string ExportPath, ref String ProductFilter, ref String LocationFilter)
        {
            BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsRet = new DataSet();
            dsRet = objblGeneral.GetRptParameter("IMS" + FirmCode, 0);
            if (dsRet.Tables[0].Rows.Count > 0)
            {
                for (int ParaCnt = 0; ParaCnt < dsRet.Tables[0].Rows.Count; ParaCnt++)
                {
                    // Every value is stored as text. Booleans and the date are converted back in
                    // their case branches below.
                    String ParaValue = BrironexConvert.ToString(dsRet.Tables[0].Rows[ParaCnt]["ParameterValue"]);
                    switch (BrironexConvert.ToString(dsRet.Tables[0].Rows[ParaCnt]["ParameterName"]))
                    {
                        case "APIID":
                            APIID = ParaValue;
                            break;
                        case "APIPassword":
                            APIPassword = ParaValue;
                            break;
                        case "StockiestCode":
                            StockiestCode = ParaValue;
                            break;
                        case "StockistPassword":
                            StockistPassword = ParaValue;
                            break;
                        case "ValidTill":
                            // ValidTill is the only stored value converted to a date, so its
                            // stored text has to be readable by BrironexConvert.ToDateTime.
                            ValidTill = BrironexConvert.ToDateTime(ParaValue);
                            break;
                        case "ExportSalesRate":
                            ExportSalesRate = BrironexConvert.ToBoolean(ParaValue);
                            break;
                        case "ExportProdMRP":
                            ExportProdMRP = BrironexConvert.ToBoolean(ParaValue);
                            break;
                        case "ExportProdPTR":
                            ExportProdPTR = BrironexConvert.ToBoolean(ParaValue);
                            break;
                        case "ExportProdPTS":
                            ExportProdPTS = BrironexConvert.ToBoolean(ParaValue);
                            break;
                        case "ExportCustName":
                            ExportCustName = BrironexConvert.ToBoolean(ParaValue);
                            break;
                        case "ExportCustAddress":
                            ExportCustAddress = BrironexConvert.ToBoolean(ParaValue);
                            break;
                        case "ExportCustPhone":
                            ExportCustPhone = BrironexConvert.ToBoolean(ParaValue);
                            break;
                        case "ExportMRPData":
                            ExportMRPData = BrironexConvert.ToBoolean(ParaValue);
                            break;
                        case "ExportSalesAndStk":
                            ExportSalesAndStk = BrironexConvert.ToBoolean(ParaValue);
                            break;
                        case "ExportPath":
                            ExportPath = ParaValue;
                            break;
                        case "ProductFilter":
                            ProductFilter = ParaValue;
                            break;
                        case "LocationFilter":
                            LocationFilter = ParaValue;
                            break;
                    }
                }
                // dtFilterProduct is refilled only when a filter is stored. An empty filter leaves
                // any rows from an earlier restore on this instance in place.
                if (ProductFilter != "")
                {
                    // ReadXml matches XML row elements to the table by its name, so the name is
                    // set before reading.
                    dtFilterProduct.TableName = "Table1";
                    // Cleared first so repeated restores replace the rows rather than adding to
                    // them.
                    dtFilterProduct.Clear();
                    String strXMLData = "";
                    strXMLData = ProductFilter;
                    dtFilterProduct.ReadXml(new StringReader(strXMLData));
                }
            }
        }

        /// <summary>
        /// Overload that sets the five credential fields and then runs the same check. The other
        /// export flags and paths keep whatever this instance already holds.
        /// </summary>
        public Boolean blCheckPassword(string APIID, string APIPassword, string StockiestCode, string StockistPassword, DateTime ValidTill)
        {
            this.APIID = APIID;
            this.APIPassword = APIPassword;
            this.StockistCode = StockiestCode;
            this.StockistPassword = StockistPassword;
            this.ValidTill = ValidTill;
            // If the server retry succeeds, that check saves every field. Any field not restored
            // beforehand is saved with its default value.
            return blCheckPassword();
        }

        /// <summary>
        /// Returns true when StockistPassword matches a password generated from registration data
        /// and the stockist code. Failing that, it fetches a password and validity date from the
        /// web service, checks that pair the same way and, on a match, saves it. Fields
        /// StockistPassword and ValidTill are overwritten along the way.
        /// </summary>
        public Boolean blCheckPassword()
        {
            Boolean flag = false;

            //If ValidTill is past then remove password
            if (SystemClass.General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
            {
                // Clearing the password makes the local check below fail, so an expired licence
                // always goes on to the server retry. For example, with ValidTill at day 0, day 30
                // still passes and day 31 clears it.
                StockistPassword = "";
            }

            // Branch 3 gives "I/03/". Joined with a stockist code such as "AB", that becomes
            // "I/03/AB", padded with '0' to "I/03/AB000000000" (16 characters). PadRight does not
            // cut longer codes.
            string SFirmCode = "I/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "/";
            string Address = objSystemDef.RegTo;
            int index = Address.IndexOf("M/S");
            if (index != -1)
            {
                // Removes "M/S" and the character before it. For example, "ABC M/S XYZ" (index 4)
                // becomes "ABC" + " " + " XYZ". When "M/S" is at the start, the prefix is empty,
                // giving "  XYZ". Only the first occurrence is removed.
                Address = (index > 0 ? Address.Substring(0, index - 1) : "") + " " + Address.Substring(index + 3);
            }

            // Three passes of replacing double spaces shrink each run of up to eight spaces to one
            // (8→4→2→1), so the examples above become "ABC XYZ" and " XYZ".
            Address = Address.Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");
            if (!string.IsNullOrEmpty(StockistCode) && !string.IsNullOrEmpty(StockistPassword))
            {
                // The registration-field order and the literal arguments here must match the call
                // in the server retry below, or the two checks would generate different passwords
                // for the same data.
                String CheckPWD = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, Address, objSystemDef.RegAddress, objSystemDef.RegStation, (SFirmCode + StockistCode).PadRight(16, '0'), "1", "IMS1.1", "", ValidTill, "1", ValidTill, objSystemDef.RegBrand, "","", false);
                if (!string.IsNullOrEmpty(CheckPWD) && !string.IsNullOrEmpty(StockistPassword))
                {
                    // Both sides are trimmed, so surrounding whitespace in the stored password
                    // does not cause a mismatch.
                    if (CheckPWD.Trim() == StockistPassword.Trim())
                    {
                        flag = true;
                    }
                }
            }
            // ReTry from server
            if (!flag && !string.IsNullOrEmpty(StockistCode))
            {
                // Any failure in the call or in parsing leaves the method returning false rather
                // than throwing.
                try
                {
                    wsGeneral.IwsGeneralClient objWS = GetWebService();
                    string result = objWS.wsGetClientIntgPWD(objSystemDef.RegSrNo, "IMS", "BRIRONEX", "BRIRONEX");
                    if (result != "")
                    {
                        // The reply is read as "password;date". A reply without a semicolon is
                        // ignored, and anything after the second part is not used.
                        string[] ArrResult = result.Split(';');
                        if (ArrResult.Length > 1)
                        {
                            StockistPassword = BrironexConvert.ToString(ArrResult[0]);
                            ValidTill = BrironexConvert.ToDateTime(ArrResult[1]);
                            // The same 30-day rule as the local check is applied to the date from
                            // the server.
                            if (SystemClass.General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
                            {
                                StockistPassword = "";
                            }
                            if (!string.IsNullOrEmpty(StockistPassword))
                            {
                                String CheckPWD = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, Address, objSystemDef.RegAddress, objSystemDef.RegStation, (SFirmCode + StockistCode).PadRight(16, '0'), "1", "IMS1.1", "", ValidTill, "1", ValidTill, objSystemDef.RegBrand, "", "", false);
                                if (!string.IsNullOrEmpty(CheckPWD) && !string.IsNullOrEmpty(StockistPassword))
                                {
                                    if (CheckPWD.Trim() == StockistPassword.Trim())
                                    {
                                        // Persists the server's password and date together with
                                        // every other current field. The next restore then passes
                                        // the local check without contacting the server.
                                        blSaveParameters(APIID, APIPassword, StockistCode, StockistPassword, ValidTill, ExportSalesRate, ExportProdMRP, ExportProdPTR, ExportProdPTS,
                                                ExportCustName, ExportCustAddress, ExportCustPhone, ExportMRPData, ExportSalesAndStk, ExportPath, ProductFilter, LocationFilter);
                                        flag = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e2)
                {
                    flag = false;
                }
            }
            return flag;
        }


        /// <summary>
        /// Runs one export. It restores settings into the fields, verifies the password and loads
        /// invoices for SFromDate..SToDate. For JSON it uploads the selected data sets; otherwise
        /// it writes all five text files into a zip. The returned code is "ExpSucc" or "Password"
        /// only when ShowMsg is true, and otherwise empty. Upload errors come back through
        /// ErrorMessage, and a later failing upload overwrites an earlier one.
        /// </summary>
        public string blExportData(DateTime FromDate, DateTime ToDate, DateTime SFromDate, DateTime SToDate, string ExportType, Boolean Products, Boolean Customer, Boolean Sales, Boolean Price, Boolean SalesAndStock, ref string ErrorMessage, Boolean ShowMsg, long ScheduleID)
        {
            string MessageCode = "";
            // Loads the stored settings into this instance's own fields, which every generator
            // below reads.
            blRestoreParameters(ref APIID, ref APIPassword, ref StockistCode, ref StockistPassword, ref ValidTill, ref ExportSalesRate,
            ref ExportProdMRP, ref ExportProdPTR, ref ExportProdPTS, ref ExportCustName, ref ExportCustAddress, ref ExportCustPhone,
            ref ExportMRPData, ref ExportSalesAndStk, ref ExportPath, ref ProductFilter, ref LocationFilter);
            if (blCheckPassword())
            {
                // The file names below are appended directly to ExportPath, so a separator is
                // needed. An empty ExportPath becomes "\".
                if (!ExportPath.EndsWith(@"\"))
                {
                    ExportPath = ExportPath + @"\";
                }
                BL.Sale.blSales objblSales = new BL.Sale.blSales(ConnectionString, objSystemDef, objReturnTypes);
                // Invoices use the SFromDate..SToDate range, while the sales-and-stock exports use
                // FromDate..ToDate.
                DataSet dsInvoices = objblSales.blSalesInvDtlGetAll(SFromDate, SToDate,false);
                if (ExportType == "JSON")
                {
                    // One token serves all uploads. If login fails it is empty, and each upload
                    // still runs and reports its own error.
                    string Token = LoginAPI();
                    if (Customer)
                    {
                        blGenerateJsonCustomer(dsInvoices, Token, ShowMsg, ref ErrorMessage, ToDate);
                    }
                    if (Products)
                    {
                        blGenerateJsonProduct(dsInvoices, Token, ShowMsg, ref ErrorMessage, ToDate);
                    }
                    if (Sales)
                    {
                        blGenerateJsonSales(dsInvoices, Token, ShowMsg, ref ErrorMessage, ToDate);
                    }
                    if (Price)
                    {
                        blGenerateJsonPrice(dsInvoices, Token, ShowMsg, ref ErrorMessage, ToDate);
                    }
                    if (SalesAndStock)
                    {
                        blGenerateJsonSalesandstock(FromDate, ToDate, Token, ShowMsg, LocationFilter, ref ErrorMessage,ScheduleID);
                    }
                }
                else
                {
                    // APIID is zero-padded to five characters, so API id 42 gives "IMS00042"
                    // followed by ToDate as ddMMyy and ".ZIP".
                    String ZipFile = ExportPath + "IMS" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".ZIP";
                    m_Zip = new C1.C1Zip.C1ZipFile(ZipFile);
                    m_Zip.Password = "ImsData";
                    // The Boolean selectors apply only to the JSON branch. The text branch always
                    // writes all five files.
                    blExportCustomer(ToDate, dsInvoices);
                    blExportProducts(ToDate, dsInvoices);
                    blExportInvoices(ToDate, dsInvoices);
                    blExportPrice(ToDate, dsInvoices);
                    blExportSalesAndStock(FromDate, ToDate, ScheduleID);
                }
                if (ShowMsg)
                {
                    MessageCode = "ExpSucc";
                }
            }
            else
            {
                // Export Message
                if (ShowMsg)
                {
                    MessageCode = "Password";
                }
            }
            return MessageCode;
        }

        /// <summary>
        /// Builds one customer entry per distinct trimmed PKID, in the order first seen in the
        /// invoice rows, with name and address filled only when their flags are set. It writes the
        /// JSON to ExportPath and posts it. An upload error is copied to ErrorMessage only when
        /// ShowMsg is true.
        /// </summary>
        public void blGenerateJsonCustomer(DataSet dsInvoices, string Token, Boolean ShowMsg, ref string ErrorMessage, DateTime ToDate)
        {

            List<CustomerMaster> Customerlist = new List<CustomerMaster>();
            string jsonString = "";
            foreach (DataRow dr in dsInvoices.Tables[0].Rows)
            {
                // Linear search of the list for each invoice row keeps only the first row for each
                // customer. Later rows for the same PKID are skipped even when their details
                // differ.
                CustomerMaster tmpMast = Customerlist.Find(x => x.CUST_CODE == BrironexConvert.ToString(dr["PKID"]).Trim());
                if (tmpMast == null)
                {
                    tmpMast = new CustomerMaster();
                    tmpMast.STK_Code = BrironexConvert.ToString(APIID); ;
                    tmpMast.CUST_CODE = dr["PKID"].ToString().Trim();
                    if (ExportCustName)
                    {
                        tmpMast.CUST_NAME = FormatedStr(dr["Customer"].ToString(), false, 0).Trim();
                    }
                    else
                    {
                        tmpMast.CUST_NAME = "";
                    }
                    if (ExportCustAddress)
                    {
                        tmpMast.CUST_ADD = FormatedStr(dr["Address"].ToString(), false, 0).Trim();
                    }
                    else
                    {
                        tmpMast.CUST_ADD = "";
                    }
                    tmpMast.CUST_ADD1 = null;
                    tmpMast.CUST_ADD2 = null;
                    tmpMast.CITY = FormatedStr(dr["Station"].ToString(), false, 0).Trim();
                    tmpMast.STATE = FormatedStr(dr["State"].ToString(), false, 0).Trim();
                    tmpMast.ZIP = dr["PinCode"].ToString().Trim();
                    if (ExportCustPhone)
                    {
                        tmpMast.TEL = "";
                    }
                    else
                    {
                        tmpMast.TEL = "";
                    }
                    tmpMast.DL_NUMBER = dr["DLNO"].ToString().Trim();
                    tmpMast.GSTIN = dr["GSTNo"].ToString().Trim();
                    Customerlist.Add(tmpMast);
                }
            }

            // The JSON is written to a local file before uploading, so the file exists even when
            // the upload fails.
            jsonString = JsonConvert.SerializeObject(Customerlist);

            // The file name prefix is C here; the other generators use P, S, M and SAS, each
            // followed by the five-digit APIID and ToDate as ddMMyy.
            var strFile = "C" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".json";
            strFile = ExportPath + strFile;
            File.WriteAllText(strFile, jsonString);
            String ReturnStr = UploadData("https://uat-snabi.imshealth.com/IMSDCAPI/api/customermaster", Token, jsonString);
            if (ShowMsg)
            {
                if (ReturnStr != "")
                {
                    ErrorMessage = ReturnStr;
                }
            }
        }
        /// <summary>
        /// Builds one product entry per distinct PKProdID from the invoice rows. Rates are included
        /// only when their flags are set. The result is written and uploaded like the customer
        /// file.
        /// </summary>
        public void blGenerateJsonProduct(DataSet dsInvoices, string Token, Boolean ShowMsg, ref string ErrorMessage, DateTime ToDate)
        {
            List<ProductMaster> Productlist = new List<ProductMaster>();
            string jsonString = "";
            Int64 Prodcode = 0;
            // Sorting by PKProdID puts rows for the same product next to each other. The
            // comparison below then keeps only the first row of each run.
            DataRow[] dr1 = dsInvoices.Tables[0].Select("", "PKProdID");
            foreach (DataRow dr in dr1)
            {
                // Prodcode starts at 0, so a first product whose id is 0 matches the starting
                // value and gets no entry.
                if (Prodcode != BrironexConvert.ToInt64(dr["PKProdID"]))
                {
                    ProductMaster tmpMast = new ProductMaster();
                    tmpMast.STK_CODE = BrironexConvert.ToString(APIID);
                    tmpMast.COMP_CODE = FormatedStr(dr["GroupAlias"].ToString(), false, 0).Trim();
                    tmpMast.COMP_NAME = FormatedStr(dr["GroupName"].ToString(), false, 0).Trim();
                    tmpMast.PROD_CODE = FormatedStr(dr["PKProdID"].ToString(), false, 0).Trim();
                    tmpMast.PROD_NAME = FormatedStr(dr["NameToDisplay"].ToString(), false, 0).Trim();
                    tmpMast.PACK_NAME = FormatedStr(dr["Strength"].ToString(), false, 0).Trim();
                    if (ExportProdPTS)
                    {
                        tmpMast.PTS = dr["LotSaleRate"].ToString().Trim();
                    }
                    else
                    {
                        tmpMast.PTS = "";
                    }
                    if (ExportProdPTR)
                    {
                        tmpMast.PTR = dr["TradeRate"].ToString().Trim();
                    }
                    else
                    {
                        tmpMast.PTR = "";
                    }
                    if (ExportProdMRP)
                    {
                        tmpMast.MRP = dr["LotMRP"].ToString().Trim();
                    }
                    else
                    {
                        tmpMast.MRP = "";
                    }
                    tmpMast.HSNCODE = dr["HSNCODE"].ToString().Trim();
                    tmpMast.GST = dr["SaleTaxRate"].ToString().Trim();
                    tmpMast.IMS_IUC = "";
                    Productlist.Add(tmpMast);
                    Prodcode = BrironexConvert.ToInt64(dr["PKProdID"]);
                }
            }
            jsonString = JsonConvert.SerializeObject(Productlist);
            var strFile = "P" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".json";
            strFile = ExportPath + strFile;
            File.WriteAllText(strFile, jsonString);
            String ReturnStr = UploadData("https://uat-snabi.imshealth.com/IMSDCAPI/api/productmaster", Token, jsonString);
            if (ShowMsg)
            {
                if (ReturnStr != "")
                {
                    ErrorMessage = ReturnStr;
                }
            }
        }
        /// <summary>
        /// Writes one transaction per invoice row, with no de-duplication. Dates are formatted as
        /// dd/MM/yy, and the sale price is included only when ExportSalesRate is set.
        /// </summary>
        public void blGenerateJsonSales(DataSet dsInvoices, string Token, Boolean ShowMsg, ref string ErrorMessage, DateTime ToDate)
        {
            List<SalesTransaction> Saleslist = new List<SalesTransaction>();
            string jsonString = "";
            foreach (DataRow dr in dsInvoices.Tables[0].Rows)
            {
                SalesTransaction tmpMast = new SalesTransaction();
                tmpMast.STK_CODE = BrironexConvert.ToString(APIID);
                tmpMast.CUST_CODE = dr["PKID"].ToString().Trim();
                tmpMast.PROD_CODE = dr["FKProdID"].ToString().Trim();
                tmpMast.TRAN_DATE = BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("dd/MM/yy").Trim();
                tmpMast.INV_NUM = dr["EntryNo"].ToString().Trim();
                tmpMast.BATCH_NUM = dr["Batch"].ToString().Trim();
                tmpMast.EXP_DATE = BrironexConvert.ToDateTime(dr["ExpiryDate"]).ToString("dd/MM/yy").Trim();
                tmpMast.QTY = dr["Qty"].ToString().Trim();
                tmpMast.FREE_UNITS = dr["FreeQty"].ToString().Trim();
                tmpMast.DISCOUNTS = dr["DISCOUNTS"].ToString().Trim();
                if (ExportSalesRate)
                {
                    tmpMast.SALE_PRICE = dr["Rate"].ToString().Trim();
                }
                else
                {
                    tmpMast.SALE_PRICE = "";
                }
                tmpMast.GST = dr["SaleTaxRate"].ToString().Trim();
                // Every row is given the same fixed transaction type; the text export writes the
                // same value.
                tmpMast.TRAN_TYPE = "SO";
                Saleslist.Add(tmpMast);
            }
            jsonString = JsonConvert.SerializeObject(Saleslist);

            var strFile = "S" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".json";
            strFile = ExportPath + strFile;
            File.WriteAllText(strFile, jsonString);
            String ReturnStr = UploadData("https://uat-snabi.imshealth.com/IMSDCAPI/api/transactionmaster", Token, jsonString);
            if (ShowMsg)
            {
                if (ReturnStr != "")
                {
                    ErrorMessage = ReturnStr;
                }
            }
        }
        /// <summary>
        /// Writes one price entry per invoice row, keyed by product and batch. Unlike the product
        /// file, PTS, PTR and MRP are always filled, whatever the ExportProd* flags say.
        /// </summary>
        public void blGenerateJsonPrice(DataSet dsInvoices, string Token, Boolean ShowMsg, ref string ErrorMessage, DateTime ToDate)
        {
            List<PriceData> PriceDatalist = new List<PriceData>();
            string jsonString = "";
            foreach (DataRow dr in dsInvoices.Tables[0].Rows)
            {
                PriceData tmpMast = new PriceData();
                tmpMast.STK_CODE = BrironexConvert.ToString(APIID);
                // StockDate and ExpiryDate are converted without the empty checks that the text
                // price export applies.
                tmpMast.Inv_Date = BrironexConvert.ToDateTime(dr["StockDate"]).ToString("dd/MM/yy").Trim();
                tmpMast.Prod_Code = dr["PKProdID"].ToString().Trim();
                tmpMast.Prod_Name = FormatedStr(dr["NameToDisplay"].ToString(), false, 0).Trim();
                tmpMast.Pack_Size = FormatedStr(dr["Strength"].ToString(), false, 0).Trim();
                tmpMast.Comp_Name = FormatedStr(dr["GroupName"].ToString(), false, 0).Trim();
                tmpMast.Comp_Code = FormatedStr(dr["GroupAlias"].ToString(), false, 0).Trim();
                tmpMast.BatchNum = dr["Batch"].ToString().Trim();
                tmpMast.Exp_Date = BrironexConvert.ToDateTime(dr["ExpiryDate"]).ToString("dd/MM/yy").Trim();
                tmpMast.PTS = dr["LotSaleRate"].ToString().Trim();
                tmpMast.PTR = dr["TradeRate"].ToString().Trim();
                tmpMast.MRP = dr["LotMRP"].ToString().Trim();
                tmpMast.GST = dr["SaleTaxRate"].ToString().Trim();
                PriceDatalist.Add(tmpMast);
            }
            jsonString = JsonConvert.SerializeObject(PriceDatalist);

            var strFile = "M" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".json";
            strFile = ExportPath + strFile;
            File.WriteAllText(strFile, jsonString);
            String ReturnStr = UploadData("https://uat-snabi.imshealth.com/IMSDCAPI/api/pricedata", Token, jsonString);
            if (ShowMsg)
            {
                if (ReturnStr != "")
                {
                    ErrorMessage = ReturnStr;
                }
            }
        }

        /// <summary>
        /// Builds the stock-movement report for FromDate..ToDate and serialises a single header
        /// record plus one transaction per report row. It writes the JSON to ExportPath and posts
        /// it.
        /// </summary>
        public void blGenerateJsonSalesandstock(DateTime FromDate, DateTime ToDate, string Token, Boolean ShowMsg, String LocationFilter, ref string ErrorMessage, long ScheduleID)
        {
            BL.Reports.blSalesAndStkStatement objBLL = new BL.Reports.blSalesAndStkStatement(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsLocations = new DataSet();
            // Names the report columns used; the rows below read FKProdID, NameToDisplay, Batch,
            // ExpiryDate, the stock columns and the purchase and sales-return columns.
            string SSortCommand = "FKProdID,NameToDisplay,OpStock,ClStock,SalesReturnQty,SalesReturnFreeQty,PurchaseQty,PurchaseFreeQty,PurchaseReturnQty,PurchaseReturnFreeQty,PurchaseReturnQtyExp,PurchaseReturnFreeQtyExp,ShortageStock,Batch,ExpiryDate,";
            // The stored LocationFilter XML is read as a DataSet, and its first table is used as
            // the location filter. With no filter, an empty table with a PKID column is passed
            // instead.
            if (LocationFilter != null && LocationFilter.Length > 0)
            {
                dsLocations.ReadXml(new StringReader(LocationFilter));
            }
            else
            {
                DataTable dtLBl = new DataTable();
                dtLBl.Columns.Add("PKID", typeof(Int64));
                dsLocations.Tables.Add(dtLBl);
            }
            // blViewData and blGetData get the same arguments, position by position, except the
            // product filter (null here, dtFilterProduct below) and one extra true before
            // ScheduleID. Any change to one list should be matched in the other.
            objBLL.blViewData(BrironexConvert.ToDateTime(FromDate), BrironexConvert.ToDateTime(ToDate), null, dsLocations.Tables[0], true, false, true, BrironexConvert.ToChar(objSystemDef.SalesValuationRate), BrironexConvert.ToChar(objSystemDef.PurchaseValuationRate), false, true, true, true, true, false, false, false, false, false, false, false, true, true, true, false, false, false, false, null, false, false, true, true, false, false, false, "NameToDisplay", SSortCommand, false, 0, false, false, 0, "A", null, true, true, ScheduleID);
            DataSet dsSalesData = new DataSet();
            dsSalesData = objBLL.blGetData(BrironexConvert.ToDateTime(FromDate), BrironexConvert.ToDateTime(ToDate), dtFilterProduct, dsLocations.Tables[0], true, false, true, BrironexConvert.ToChar(objSystemDef.SalesValuationRate), BrironexConvert.ToChar(objSystemDef.PurchaseValuationRate), false, true, true, true, true, false, false, false, false, false, false, false, true, true, true, false, false, false, false, null, false, false, true, true, false, false, false, "NameToDisplay", SSortCommand, false, 0, false, false, 0, "A", null, true, ScheduleID);

            SalesAndStock objSas = new SalesAndStock();
            SalesAndStockList objSasHead = new SalesAndStockList();
            string jsonString = "";
            objSas.header = new List<SalesAndStockList>();
            objSasHead.RECORD_TYPE = "H";
            objSasHead.DOCUMENT_VERSION = "1.1";
            objSasHead.SUPPLIER_CODE = BrironexConvert.ToString(APIID);
            // The generation date is today, while CREATED_DATE below is taken from FromDate.
            objSasHead.SS_GEN_DATE = BrironexConvert.ToDateTime(DateTime.Now.Date).ToString("ddMMyy").Trim();
            objSasHead.PERIOD_START_DATE = BrironexConvert.ToDateTime(FromDate).ToString("ddMMyy").Trim();
            objSasHead.PERIOD_END_DATE = BrironexConvert.ToDateTime(ToDate).ToString("ddMMyy").Trim();
            objSasHead.SOURCE_ID = "";
            objSasHead.CREATED_DATE = BrironexConvert.ToDateTime(FromDate).ToString("ddMMyy");
            // "hh" is a 12-hour clock, so 14:05:09 is written 020509. The text export uses
            // "HHmmss" instead.
            objSasHead.CREATED_TIME = BrironexConvert.ToDateTime(DateTime.Now).ToString("hhmmss");
            objSas.header.Add(objSasHead);
            objSas.transaction = new List<SalesAndStockTransaction>();
            DataTable dt = new DataTable();
            dt = dsSalesData.Tables[0];
            SalesAndStockTransaction objSt;
            foreach (DataRow dtr in dt.Rows)
            {
                objSt = new SalesAndStockTransaction();
                objSt.RECORD_TYPE = "T";
                objSt.prod_code = dtr["FKProdID"].ToString().Trim();
                objSt.Product_IUC = "";
                // The company code is a fixed literal, the same as the one written in text
                // sales-and-stock rows.
                objSt.IMS_COMPANY_CODE = "45";
                objSt.PRODUCT_NAME = FormatedStr(dtr["NameToDisplay"].ToString(), false, 0).Trim();
                objSt.BATCH_NUMBER = FormatedStr(dtr["Batch"].ToString(), false, 0).Trim();
                objSt.EXPIRY_DATE = BrironexConvert.ToDateTime(dtr["ExpiryDate"]).ToString("dd/MM/yy");
                objSt.OPENING_STOCK = dtr["OpStock"].ToString().Trim();
                objSt.GOODS_RECEIVED = dtr["PurchaseQty"].ToString().Trim();
                objSt.GOODS_RECEIVED_FREE = dtr["PurchaseFreeQty"].ToString().Trim();
                objSt.PURCHASE_RETURN = dtr["PurchaseReturnQty"].ToString().Trim();
                objSt.PURCHASE_RETURN_FREE = dtr["PurchaseReturnFreeQty"].ToString().Trim();
                // Secondary sales and adjustments are sent as "0" here. The text export fills the
                // sales columns from SalesQty and SalesFreeQty.
                objSt.SECONDARY_SALES = "0";
                objSt.SECONDARY_SALES_FREE = "0";
                objSt.SALES_RETURN = dtr["SalesReturnQty"].ToString().Trim();
                objSt.SALES_RETURN_FREE = dtr["SalesReturnFreeQty"].ToString().Trim();
                objSt.ADJUSTMENTS = "0";
                objSt.CLOSING_STOCK = dtr["ClStock"].ToString().Trim();
                objSas.transaction.Add(objSt);
            }
            jsonString = JsonConvert.SerializeObject(objSas);

            var strFile = "SAS" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".json";
            strFile = ExportPath + strFile;
            File.WriteAllText(strFile, jsonString);
            String ReturnStr = UploadData("https://uat-snabi.imshealth.com/IMSDCAPI/api/stockandsale", Token, jsonString);
            if (ShowMsg)
            {
                if (ReturnStr != "")
                {
                    ErrorMessage = ReturnStr;
                }
            }
        }

        /// <summary>
        /// Writes a header line, then one pipe-separated line per distinct PKID. It adds the .txt
        /// file to the zip and deletes the loose copy. The two empty columns stand for
        /// CUST_ADD1/CUST_ADD2 and the empty one before DL_NUMBER for TEL.
        /// </summary>
        public void blExportCustomer(DateTime ToDate, DataSet dsInvoices)
        {
            StringBuilder sb = new StringBuilder();
            string strLine = "STK_CODE" + Separator + "CUST_CODE" + Separator + "CUST_NAME" + Separator + "CUST_ADD" + Separator + "CUST_ADD1" + Separator + "CUST_ADD2" + Separator + "CITY" + Separator + "STATE" + Separator + "ZIP" + Separator + "TEL" + Separator + "DL_NUMBER" + Separator + "GSTIN";
            sb.AppendLine(strLine);

            Int64 Custcode = 0;
            // Sorted by PKID so the consecutive-change check below yields one line per customer,
            // unlike the JSON version, which keeps first-seen order.
            DataRow[] dr1 = dsInvoices.Tables[0].Select("", "PKID");
            foreach (DataRow dr in dr1)
            {
                if (Custcode != BrironexConvert.ToInt64(dr["PKID"]))
                {
                    strLine = APIID + Separator + dr["PKID"] + Separator + FormatedStr(BrironexConvert.ToString(dr["Customer"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["Address"]), false, 0) + Separator + Separator + Separator + FormatedStr(BrironexConvert.ToString(dr["Station"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["State"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["Pincode"]), false, 0) + Separator + Separator + FormatedStr(BrironexConvert.ToString(dr["DLNO"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["GSTNo"]), false, 0);

                    sb.AppendLine(strLine);
                    Custcode = BrironexConvert.ToInt64(dr["PKID"]);
                }
            }
            var strFile = "C" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".txt";
            strFile = ExportPath + strFile;
            File.WriteAllText(strFile, sb.ToString());
            // The file has to be on disk when it is added to the zip, and it is deleted straight
            // after, so only the zip remains in ExportPath.
            m_Zip.Entries.Add(strFile);
            File.Delete(strFile);
        }
        /// <summary>
        /// Writes one line per distinct PKProdID, sorted the same way as the JSON product export.
        /// Rates are always written here, and the trailing separator leaves PRODUCT_IUC empty.
        /// </summary>
        public void blExportProducts(DateTime ToDate, DataSet dsInvoices)
        {
            StringBuilder sb = new StringBuilder();
            string strLine = "STK_CODE" + Separator + "COMP_CODE" + Separator + "COMP_NAME" + Separator + "PROD_CODE" + Separator + "PROD_NAME" + Separator + "PACK_NAME" + Separator + "PTS" +
                Separator + "PTR" + Separator + "MRP" + Separator + "HSNCODE" + Separator + "GST" + Separator + "PRODUCT_IUC";
            sb.AppendLine(strLine);

            Int64 Prodcode = 0;
            DataRow[] dr1 = dsInvoices.Tables[0].Select("", "PKProdID");
            foreach (DataRow dr in dr1)
            {
                if (Prodcode != BrironexConvert.ToInt64(dr["PKProdID"]))
                {
                    strLine = APIID + Separator + FormatedStr(BrironexConvert.ToString(dr["GroupAlias"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["GroupName"]), false, 0) + Separator + dr["PKProdID"] + Separator + FormatedStr(BrironexConvert.ToString(dr["NameToDisplay"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["Strength"]), false, 0) + Separator + dr["LotSaleRate"] + Separator + dr["TradeRate"] + Separator + dr["LotMRP"] + Separator + FormatedStr(BrironexConvert.ToString(dr["HSNCODE"]), false, 0) + Separator + dr["SaleTaxRate"] + Separator;
                    sb.AppendLine(strLine);
                    Prodcode = BrironexConvert.ToInt64(dr["PKProdID"]);
                }
            }
            var strFile = "P" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".txt";
            strFile = ExportPath + strFile;
            File.WriteAllText(strFile, sb.ToString());
            m_Zip.Entries.Add(strFile);
            File.Delete(strFile);
        }
        /// <summary>
        /// Writes one line per invoice row. The customer column comes from FKCustomerID, while the
        /// customer file and the JSON sales use PKID. Expiry is written as MM/yyyy, or left empty
        /// when the date is blank.
        /// </summary>
        public void blExportInvoices(DateTime ToDate, DataSet dsInvoices)
        {
            StringBuilder sb = new StringBuilder();
            string strLine = "STK_CODE" + Separator + "CUST_CODE" + Separator + "PROD_CODE" + Separator + "TRAN_DATE" + Separator + "INV_NUM" + Separator + "BATCH_NUM" + Separator + "EXP_DATE" + Separator +
                "QTY" + Separator + "FREE_UNITS" + Separator + "DISCOUNTS" + Separator + "SALE_PRICE" + Separator + "GST" + Separator + "TRAN_TYPE";
            sb.AppendLine(strLine);

            foreach (DataRow dr in dsInvoices.Tables[0].Rows)
            {
                String Expiry = "";
                if (BrironexConvert.ToString(dr["ExpiryDate"]) != "")
                {
                    Expiry = BrironexConvert.ToDateTime(dr["ExpiryDate"]).ToString("MM/yyyy");
                }
                strLine = APIID + Separator + dr["FKCustomerID"] + Separator + dr["FKProdID"] + Separator + BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("dd/MM/yyyy") + Separator + FormatedStr(BrironexConvert.ToString(dr["EntryNo"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["Batch"]), false, 0) + Separator + Expiry + Separator + dr["Qty"] + Separator + dr["FreeQty"] + Separator + dr["DISCOUNTS"] + Separator + dr["Rate"] + Separator + dr["SaleTaxRate"] + Separator + "SO";
                sb.AppendLine(strLine);
            }
            var strFile = "S" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".txt";
            strFile = ExportPath + strFile;
            File.WriteAllText(strFile, sb.ToString());
            m_Zip.Password = "ImsData";
            m_Zip.Entries.Add(strFile);
            File.Delete(strFile);
        }
        /// <summary>
        /// Writes one line per invoice row with stock date and expiry converted only when
        /// non-empty. The stock date is dd/MM/yyyy and the expiry MM/yyyy.
        /// </summary>
        public void blExportPrice(DateTime ToDate, DataSet dsInvoices)
        {
            StringBuilder sb = new StringBuilder();
            string strLine = "STK_CODE" + Separator + "INV_DATE" + Separator + "PROD_CODE" + Separator + "PROD_NAME" + Separator + "PACK_SIZE" + Separator + "COMP_NAME" + Separator + "COMP_CODE" + Separator +
                "BATCHNUM" + Separator + "EXP_DATE" + Separator + "PTS" + Separator + "PTR" + Separator + "MRP" + Separator + "HSNCODE" + Separator + "GST";
            sb.AppendLine(strLine);

            foreach (DataRow dr in dsInvoices.Tables[0].Rows)
            {
                String Expiry = "";
                String StockDate = "";
                if (BrironexConvert.ToString(dr["ExpiryDate"]) != "")
                {
                    Expiry = BrironexConvert.ToDateTime(dr["ExpiryDate"]).ToString("MM/yyyy");
                }
                if (BrironexConvert.ToString(dr["StockDate"]) != "")
                {
                    StockDate = BrironexConvert.ToDateTime(dr["StockDate"]).ToString("dd/MM/yyyy");
                }

                strLine = APIID + Separator + StockDate + Separator + dr["PKProdID"] + Separator + FormatedStr(BrironexConvert.ToString(dr["NameToDisplay"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["Strength"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["GroupName"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["GroupAlias"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["Batch"]), false, 0) + Separator + Expiry + Separator + dr["LotSaleRate"] + Separator + dr["TradeRate"] + Separator + dr["LotMRP"] + Separator + FormatedStr(BrironexConvert.ToString(dr["HSNCODE"]), false, 0) + Separator + dr["SaleTaxRate"];
                sb.AppendLine(strLine);
            }
            var strFile = "M" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".txt";
            strFile = ExportPath + strFile;
            File.WriteAllText(strFile, sb.ToString());
            m_Zip.Entries.Add(strFile);
            File.Delete(strFile);
        }

        /// <summary>
        /// Text version of the sales-and-stock export. Locations come from blGetUserLocation rather
        /// than LocationFilter, and rows are written only when the report returns at least one
        /// table. The header line is written even when there are no rows.
        /// </summary>
        public void blExportSalesAndStock(DateTime FromDate, DateTime ToDate, long ScheduleID)
        {
            BL.Reports.blSalesAndStkStatement objBLL = new BL.Reports.blSalesAndStkStatement(ConnectionString, objSystemDef, objReturnTypes);
            DataTable dtFilterLocation = objblGeneral.blGetUserLocation();
            StringBuilder sb = new StringBuilder();
            // Header fields in order: record type, version, APIID, today, FromDate, ToDate, a
            // fixed literal, today again and the 24-hour time, with dates as ddMMyyyy.
            string strLine = "H" + Separator + "1.1" + Separator + APIID + Separator + DateTime.Now.Date.ToString("ddMMyyyy") + Separator + BrironexConvert.ToDateTime(FromDate).ToString("ddMMyyyy") + Separator + BrironexConvert.ToDateTime(ToDate).ToString("ddMMyyyy") + Separator + "v2223" + Separator + DateTime.Now.Date.ToString("ddMMyyyy") + Separator + DateTime.Now.ToString("HHmmss");
            sb.AppendLine(strLine);

            string SSortCommand = "FKProdID,NameToDisplay,OpStock,ClosingStock,SalesQty,SalesFreeQty,SalesReturnQty,SalesReturnFreeQty,PurchaseQty,PurchaseFreeQty,PurchaseReturnQty,PurchaseReturnFreeQty,Batch,ExpiryDate,";
            // As in the JSON version, the two report calls take matching argument lists apart from
            // the product filter and one extra true. Keep them aligned.
            objBLL.blViewData(BrironexConvert.ToDateTime(FromDate), BrironexConvert.ToDateTime(ToDate), null, dtFilterLocation, true, false, true, BrironexConvert.ToChar(objSystemDef.SalesValuationRate), BrironexConvert.ToChar(objSystemDef.PurchaseValuationRate), false, true, true, true, true, false, false, false, false, false, false, false, true, true, true, false, false, false, false, null, false, false, true, true, false, false, false, "NameToDisplay", SSortCommand, false, 0, false, false, 0, "A", null, true, true, ScheduleID);
            DataSet dsSalesData = new DataSet();
            dsSalesData = objBLL.blGetData(BrironexConvert.ToDateTime(FromDate), BrironexConvert.ToDateTime(ToDate), dtFilterProduct, dtFilterLocation, true, false, true, BrironexConvert.ToChar(objSystemDef.SalesValuationRate), BrironexConvert.ToChar(objSystemDef.PurchaseValuationRate), false, true, true, true, true, false, false, false, false, false, false, false, true, true, true, false, false, false, false, null, false, false, true, true, false, false, false, "NameToDisplay", SSortCommand, false, 0, false, false, 0, "A", null, true, ScheduleID);


            if (dsSalesData != null && dsSalesData.Tables.Count > 0)
            {
                foreach (DataRow dr in dsSalesData.Tables[0].Rows)
                {
                    String Expiry = "";
                    if (BrironexConvert.ToString(dr["ExpiryDate"]) != "")
                    {
                        Expiry = BrironexConvert.ToDateTime(dr["ExpiryDate"]).ToString("MM/yyyy");
                    }

                    // The empty column after FKProdID is the product IUC. The "0" before
                    // ClosingStock is the adjustments column.
                    strLine = "T" + Separator + dr["FKProdID"] + Separator + Separator + "45" + Separator + FormatedStr(BrironexConvert.ToString(dr["NameToDisplay"]), false, 0) + Separator + FormatedStr(BrironexConvert.ToString(dr["Batch"]), false, 0) + Separator + Expiry + Separator + dr["OpStock"] + Separator + dr["PurchaseQty"] + Separator + dr["PurchaseFreeQty"] + Separator + dr["PurchaseReturnQty"] + Separator + dr["PurchaseReturnFreeQty"] + Separator + dr["SalesQty"] + Separator + dr["SalesFreeQty"] + Separator + dr["SalesReturnQty"] + Separator + dr["SalesReturnFreeQty"] + Separator + "0" + Separator + dr["ClosingStock"];
                    sb.AppendLine(strLine);
                }
            }
            var strFile = "SAS" + APIID.PadLeft(5, '0') + ToDate.ToString("ddMMyy") + ".txt";
            strFile = ExportPath + strFile;
            File.WriteAllText(strFile, sb.ToString());
            m_Zip.Entries.Add(strFile);
            File.Delete(strFile);
        }

        /// <summary>
        /// Posts APIID and APIPassword as a form body to the token endpoint and returns
        /// access_token from the JSON reply. Any failure, including a reply that does not
        /// deserialise, returns an empty token. Each call overwrites LoginAPI.txt in the executable
        /// folder with the outcome.
        /// </summary>
        public string LoginAPI()
        {
            StreamReader reader;
            string Token = "";
            string data = "";
            string URL = @"https://uat-snabi.imshealth.com/IMSDCAPI/token"; // URL for POST API call
            // Values are concatenated directly, so characters such as '&' or '=' in the id or
            // password would change the form fields.
            string DataString = "UserName=" + APIID + "&password=" + APIPassword + "&grant_type=password";// Body

            string methodType = "POST";
            try
            {
                string ContentType = "application/x-www-form-urlencoded";
                // Sets the process-wide TLS versions for all later ServicePointManager
                // connections, not just this request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // Create a POST request to the URL
                HttpWebRequest WebRequest = (HttpWebRequest)HttpWebRequest.Create(URL);
                WebRequest.ContentType = ContentType;
                WebRequest.Method = methodType;
                // ASCII encoding turns non-ASCII characters into '?', and the Content-Length must
                // be the byte count, not the string length.
                byte[] byteArray = Encoding.ASCII.GetBytes(DataString);
                WebRequest.ContentLength = byteArray.Length;

                Stream requestStream = WebRequest.GetRequestStream();

                requestStream.Write(byteArray, 0, byteArray.Length);
                WebResponse webResponse = WebRequest.GetResponse();
                reader = new StreamReader(webResponse.GetResponseStream());
                string readString = reader.ReadToEnd();
                reader.Close();
                requestStream.Close();
                LoginResponse LoginResponse = new LoginResponse();
                LoginResponse = JsonConvert.DeserializeObject<LoginResponse>(readString);
                data = data + "\n" + "Token received";
                Token = LoginResponse.access_token;

            }
            catch (Exception ex1)
            {
                data = data + "\n" + ex1.ToString();
            }
            // Written after both success and failure, so the log shows "New" followed by either
            // "Token received" or the exception text.
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\LoginAPI.txt", "New" + data);
            return Token;

        }
        /// <summary>
        /// Posts a JSON string with a bearer token. It returns an empty string on success and the
        /// exception text on any failure. Because HttpWebRequest throws on a non-success HTTP
        /// status, such replies come back as error text too.
        /// </summary>
        public string UploadData(string URL, string Token, string DataString)
        {
            StreamReader reader;
            Response post1Result;

            string methodType = "POST";
            string data = "";
            String ErrorMessage = "";
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // Create a POST request to the URL
                HttpWebRequest WebRequest = (HttpWebRequest)HttpWebRequest.Create(URL);
                WebRequest.Headers.Add("Authorization", "bearer " + Token);
                WebRequest.ContentType = "application/json";
                WebRequest.Method = methodType;
                // UTF-8 here, unlike the ASCII login body, so product and customer names keep
                // non-ASCII characters.
                byte[] byteArray = Encoding.UTF8.GetBytes(DataString);
                WebRequest.ContentLength = byteArray.Length;

                Stream requestStream = WebRequest.GetRequestStream();

                requestStream.Write(byteArray, 0, byteArray.Length);
                WebResponse webResponse = WebRequest.GetResponse();
                reader = new StreamReader(webResponse.GetResponseStream());
                string readString = reader.ReadToEnd();
                reader.Close();
                requestStream.Close();
                post1Result = JsonConvert.DeserializeObject<Response>(readString);

                data = data + "\n" + readString;
            }
            catch (Exception ex1)
            {
                ErrorMessage = ex1.ToString();
                data = data + "\n" + ex1.ToString();
            }
            // Every upload overwrites this one log file, so after a full JSON export it holds only
            // the last upload's reply or error.
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\CustomerUpload.txt", data);
            return ErrorMessage;
        }
        #endregion
    }
}
