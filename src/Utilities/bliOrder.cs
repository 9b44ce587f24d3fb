/*
 * Exchanges data between the local business database and a remote ordering service over HTTP,
 * using JSON. Upload methods read master or transaction data through other business-layer classes,
 * map each row into a service record, send the records in batches through UploadData, and log
 * every request and reply to text files beside the executable. Download methods fetch pending
 * orders or invoices through DownloadDataString, turn them into saved local sales orders or into
 * entries of an upload log, and then confirm the processed batches with ConfirmDownload. The two
 * blUploadiOrder overloads pick one of these routines from a form ID or a form-type code, using
 * settings stored under a key built from FirmCode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using SystemClass;
using GeneralClass;
using System.Text.RegularExpressions;
using Convertor = GeneralClass.BrironexConvert;

namespace BL.Utilities
{
    /// <summary>
    /// Holds the helpers and the firm key that SetDefaults builds. Every public routine depends on
    /// them, so an instance is expected to come from one of the constructors below.
    /// </summary>
    class bliOrder : blBase
    {
        private BL.CommonUI.blTaxMas objTax;
        private BL.Main.blGeneral objGeneral;
        /// <summary>
        /// Key suffix for this registration and branch. Settings are read under "iOrder" plus this
        /// value. For example, RegSrNo "ab1" with BranchNo 3 gives "AB1/03" and the key
        /// "iOrderAB1/03".
        /// </summary>
        private String FirmCode;
        private String Separator = "|";
        WSCall objwscall = new WSCall();
       
        /// <summary>
        /// Base address shared by every upload, download and confirm call. Each routine appends its
        /// own endpoint path to it.
        /// </summary>
        private String strAction = "http://api.edxhub.com";
        /// <summary>
        /// Starts as CSV. The form-ID overload of blUploadiOrder changes it to JSON only when the
        /// stored FileType setting is exactly JSON, and the other overload copies its argument
        /// here.
        /// </summary>
        private String FileType = "CSV";


        #region Constructor

        /// <summary>
        /// Both constructors end in SetDefaults, so the tax helper, the general helper and FirmCode
        /// are ready before any routine runs.
        /// </summary>
        public bliOrder()
        {
            SetDefaults();
        }

        public bliOrder(String ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// Builds the helpers from the connection data held by the base class. FirmCode pads the
        /// branch number to two digits, so branch 7 becomes "07" and branch 12 stays "12".
        /// </summary>
        private void SetDefaults()
        {
            objTax = new BL.CommonUI.blTaxMas(ConnectionString, objSystemDef, objReturnTypes);
            objGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }
        #endregion
        /// <summary>
        /// Entry point keyed by a screen form ID. It maps the ID to a form-type code and loads the
        /// user name, password, batch size and file type from the stored report parameters. It then
        /// hands off to the overload below with alerts turned off. Count and ErrorMessage are
        /// passed by reference so the order import can report the orders it saw and any save errors
        /// back to the caller.
        /// </summary>
        public string blUploadiOrder(Int64 ShFormID, ref string ErrorMessage, ref Int64 Count)
        {
            Int32 RecCount = 0;
            String UserID = "";
            String Password = "";
            String FormType = "";
            // An ID not listed here leaves FormType empty, which the dispatcher treats as a
            // product upload, the same as -13. No ID maps to "L", so the ledger upload can be
            // reached only by calling the other overload directly.
            switch (ShFormID)
            {
                case -13:
                    FormType = "";
                    break;
                case -15:
                    FormType = "UC";
                    break;
                case -18:
                    FormType = "S";
                    break;
                case -19:
                    FormType = "STK";
                    break;
                case -20:
                    FormType = "SM";
                    break;
                case -21:
                    FormType = "O";
                    break;
                case -22:
                    FormType = "I";
                    break;
                case -23:
                    FormType = "IU";
                    break;
                case -24:
                    FormType = "OR";
                    break;
                case -25:
                    FormType = "OU";
                    break;
                case -26:
                    FormType = "US";
                    break;
            }
           
            DataSet ds = new DataSet();
            // Parameters come back as name/value rows, and unknown names are ignored. A missing
            // ProductCount leaves RecCount at 0. Each upload routine's counter starts at 1 and
            // never falls to 0, so everything then goes out in one final batch.
            ds = objGeneral.GetRptParameter("iOrder" + FirmCode, 0);
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    if (ds.Tables[0].Rows[i]["ParameterName"].ToString() == "ProductCount")
                    {
                        RecCount = Convertor.ToInt32(ds.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (ds.Tables[0].Rows[i]["ParameterName"].ToString() == "UserName")
                    {
                        UserID = Convertor.ToString(ds.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (ds.Tables[0].Rows[i]["ParameterName"].ToString() == "Password")
                    {
                        Password = Convertor.ToString(ds.Tables[0].Rows[i]["ParameterValue"]);
                    }
                    else if (ds.Tables[0].Rows[i]["ParameterName"].ToString() == "FileType")
                    {
                        FileType = Convertor.ToString(ds.Tables[0].Rows[i]["ParameterValue"]);
                        // Any value other than exactly "JSON", including "json" or an empty
                        // string, is stored as CSV.
                        if (FileType != "JSON")
                        {
                            FileType = "CSV";
                        }
                    }
                }
            }
            // Alerts are off on this path, so every routine returns an empty string whatever
            // happens. Failures show up only in the per-routine log files and, for the order
            // import, in ErrorMessage. The developer ID comes from the system definition, not from
            // the stored parameters.
            return blUploadiOrder(RecCount, FormType, objSystemDef.AWACSDevID, UserID, Password, FileType, false, ref  ErrorMessage, ref Count);
        }

        /// <summary>
        /// Runs one sync routine chosen by form-type code and returns its message. With IsAlert
        /// true, the text is a success sentence, a failure message, or a short code such as
        /// "FilUserPass", "NoDataUpld" or "RecExst". With IsAlert false, every branch leaves the
        /// result empty.
        /// </summary>
        public string blUploadiOrder(Int32 RecCount, String FormType, String DeveloperID,String UserID, String Password, String FileType, Boolean IsAlert, ref string ErrorMessage, ref Int64 Count)
        {
            String ResultFormType = "";
            // Missing credentials stop the run before any file or network work, so nothing is
            // sent.
            if (UserID == "" || Password == "")
            {
                if (IsAlert == true)
                {
                    ResultFormType = "FilUserPass";
                }
            }
            else
            {
                this.FileType = FileType;
                switch (FormType)
                {


                    // The empty code selects the product master upload.
                    case "":
                        ResultFormType =
                        blJsonUploadProduct(RecCount, DeveloperID, UserID, Password, IsAlert);
                        break;
                    case "UC":
                        ResultFormType =
                        blJsonUploadCustomer(RecCount, DeveloperID, UserID, Password, IsAlert);
                        break;
                    case "S":
                        ResultFormType =
                        blJsonUploadSchemeList(RecCount, DeveloperID, UserID, Password, IsAlert);
                        break;
                    case "STK":
                        ResultFormType =
                        blJsonUploadStockList(RecCount, DeveloperID, UserID, Password, IsAlert);
                        break;
                    case "SM":
                        ResultFormType =
                        blJsonUploadSalesManList(RecCount, DeveloperID, UserID, Password, IsAlert);
                        break;
                    case "O":
                        ResultFormType =
                        blJsonCustomerOutstandingList(RecCount, DeveloperID, UserID, Password, IsAlert);
                        break;
                    case "L":
                        ResultFormType =
                        blJsonUploadLedger(RecCount, DeveloperID, UserID, Password, IsAlert);
                        break;
                    case "I":
                        ResultFormType =
                        blJsonUploadInvoices(RecCount, DeveloperID, UserID, Password, IsAlert);
                        break;
                    // IU and OU are downloads, so they take no batch size. OU also fills
                    // ErrorMessage and Count through the references passed in.
                    case "IU":
                        ResultFormType =
                        blJsonInvoicesToUser(DeveloperID, UserID, Password, IsAlert);
                        break;
                    case "OR":
                        ResultFormType =
                        blJsonUploadOrder(RecCount, DeveloperID, UserID, Password, IsAlert);
                        break;
                    case "OU":
                        ResultFormType =
                        blJsonImportSalesOrder(DeveloperID, UserID, Password, IsAlert, ref ErrorMessage, ref Count);
                        break;
                    case "US":
                        ResultFormType =
                        blJsonInvoiceDelivered(RecCount, DeveloperID, UserID, Password, IsAlert);
                        break;
                }
            }
            return ResultFormType;
        }

        #region Upload_Functions
        /// <summary>
        /// Sends products whose Status is "C", in batches. The JSON copy and the error log are both
        /// truncated first, so after a run they hold only this run's batches and replies.
        /// blGetAllProduct receives an empty table that has only a PKID column. With alerts off the
        /// method returns an empty string. With alerts on it returns the last failing batch's
        /// message, or a success sentence.
        /// </summary>
        public string blJsonUploadProduct(Int64 RecCount, String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            String ReturnValue = "";
            String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_Upload_Prod_Data.json";
            String UploadFileName = "iOrder_Upload_Prod_Error";
            // Truncation is needed here because JsonWrite and UploadData only append to these
            // files.
            File.WriteAllText(strFilePath, "");
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
            BL.Inventory.blProductMaster objProductMaster = new BL.Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
            String Result = "";
            DataSet dsImport = new DataSet();
            DataTable dtImport = new DataTable();
            dtImport.Columns.Add("PKID", typeof(Int64));
            dsImport.Tables.Add(dtImport);
            DateTime LastUploadDt = DateTime.Now;
            DateTime CurrentUploadDt = DateTime.Now;
            DataSet Ids = blGetiOrderDate();
            if (Ids.Tables.Count > 0 && Ids.Tables[0].Rows.Count > 0)
            {
                LastUploadDt = Convertor.ToDateTime(Ids.Tables[0].Rows[0]["LastUpload"]);

            }
            // The product list is read once, and its first table is iterated below. Rows whose
            // status is not C are still visited but add nothing.
            DataSet dsProduct = objProductMaster.blGetAllProduct(dsImport.Tables[0]);

            List<Product> lstProduct = new List<Product>();
            if (dsProduct.Tables[0].Rows.Count > 0)
            {
                // Count starts at 1 and rises after each added product, so a batch is sent once
                // RecCount - 1 products are pending. With RecCount 3, two products go in each
                // request.
                Int32 Count = 1;
                String dataString = "";
                foreach (DataRow dr in dsProduct.Tables[0].Rows)
                {
                    // Only status C rows are mapped. Other rows leave Count unchanged.
                    if (dr["Status"].ToString() == "C")
                    {
                        Product prod = new Product();
                        prod.ProductCode = Convertor.ToString(dr["PKID"]);
                        // ProductCode and FavCode both carry the local PKID.
                        prod.FavCode = Convertor.ToString(dr["PKID"]);
                        prod.ProductName = Convertor.ToString(dr["NameToDisplay"]);
                        // The pack text joins the conversion factor and the second unit with a
                        // space, so 10 and TAB give "10 TAB".
                        prod.ProductPack = Convertor.ToString(dr["ProdConv1"]) + " " + Convertor.ToString(dr["Unit2"]);
                        prod.BoxPack = Convertor.ToString(dr["Strength"]);
                        prod.CasePack = Convertor.ToString(dr["CaseLot"]);
                        prod.CompanyCode = Convertor.ToString(dr["FKMktCompanyID"]);
                        prod.DivisionCode = Convertor.ToString(dr["FKMktGroupID"]);
                        prod.CompanyName = Convertor.ToString(dr["CompanyName"]);
                        prod.DivisionName = Convertor.ToString(dr["GroupName"]);
                        prod.GenericName = Convertor.ToString(dr["Generic1"]);
                        prod.ProductCategory = Convertor.ToString(dr["Category"]);
                        // PTS takes the sale rate and PTR the trade rate. The minimum and maximum
                        // discounts are always sent as zero.
                        prod.PTS = Convertor.ToDouble(dr["SaleRate"]);
                        prod.PTR = Convertor.ToDouble(dr["TradeRate"]);
                        prod.MRP = Convertor.ToDouble(dr["MRP"]);
                        prod.HSN = Convertor.ToString(dr["HSNCODE"]);
                        prod.GST = Convertor.ToDouble(dr["SaleTaxRate"]);
                        prod.Closing = Convertor.ToDouble(dr["CurrQty"]);
                        prod.MinDiscount = 0;
                        prod.MaxDiscount = 0;
                        lstProduct.Add(prod);
                        Count++;
                    }
                    // This check sits outside the status test, so it runs for every source row.
                    // After a send, the counter returns to 1 and a new list is started.
                    if (Count == RecCount)
                    {
                        dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstProduct);
                        // Every batch is appended to the JSON copy, giving one line per request.
                        // The upload result is kept only when alerts are on, and a later failing
                        // batch overwrites an earlier failure message.
                        JsonWrite(strFilePath, dataString);
                        Result = UploadData(strAction + "/api/EdxUploads/Products", DeveloperID, UserID, Password, dataString, UploadFileName);
                        if (IsShowAlert == true && Result != "")
                        {
                            ReturnValue = Result;
                        }
                        Count = 1;
                        lstProduct = new List<Product>();
                    }
                }
                // Count above 1 means products were added since the last send, so the remainder
                // goes out in a final, smaller request. For example, 7 products with RecCount 4
                // are sent as 3, 3 and then 1.
                if (Count > 1)
                {
                    dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstProduct);
                    JsonWrite(strFilePath, dataString);
                    Result = UploadData(strAction + "/api/EdxUploads/Products", DeveloperID, UserID, Password, dataString, UploadFileName);
                    if (IsShowAlert == true && Result != "")
                    {
                        ReturnValue = Result;
                    }
                }
            }

            // A success sentence replaces the empty return only when alerts are on and no batch
            // reported a failure.
            if (IsShowAlert == true && ReturnValue == "")
            {
                ReturnValue = "Product Uploaded Successfully!";
            }
            return ReturnValue;
        }

        /// <summary>
        /// Sends each product's code and current quantity, with no status filter, using the same
        /// batching as the product upload. Rows come from blGetAllProductforiOrder with both
        /// arguments zero. The order import calls the same method with a product code in the second
        /// argument to look up one product.
        /// </summary>
        public String blJsonUploadStockList(Int64 RecCount, String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            String ReturnValue = "";
            String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_StockList.json";
            String UploadFileName = "iOrder_StockListUpload_Error";
            File.WriteAllText(strFilePath, "");
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");

            BL.Inventory.blProductMaster objProductMaster = new BL.Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
            String Result = "";
            List<Stock> lstStock = new List<Stock>();
            // Only the first table is read, and it must exist, because its row count is checked
            // before the loop.
            DataSet dsProduct = objProductMaster.blGetAllProductforiOrder(0, 0);
            if (dsProduct.Tables[0].Rows.Count > 0)
            {
                Int32 Count = 1;
                string dataString = "";

                foreach (DataRow dr in dsProduct.Tables[0].Rows)
                {
                    Stock stk = new Stock();
                    stk.ProductCode = Convertor.ToString(dr["PKID"]);
                    stk.Closing = Convertor.ToDouble(dr["CurrQty"]);
                    lstStock.Add(stk);
                    Count++;
                    // Count rises for every row here. With RecCount 0 or 1 no mid-loop send
                    // happens, because Count is at least 2 after the first increment, so all stock
                    // goes in the final request.
                    if (Count == RecCount)
                    {
                        dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstStock);
                        JsonWrite(strFilePath, dataString);
                        Result = UploadData(strAction + "/api/EdxUploads/Stocks", DeveloperID, UserID, Password, dataString, UploadFileName);
                        if (IsShowAlert == true && Result != "")
                        {
                            ReturnValue = Result;
                        }
                        Count = 1;
                        lstStock = new List<Stock>();
                    }
                }
                if (Count > 1)
                {
                    dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstStock);
                    JsonWrite(strFilePath, dataString);
                    Result = UploadData(strAction + "/api/EdxUploads/Stocks", DeveloperID, UserID, Password, dataString, UploadFileName);
                    if (IsShowAlert == true && Result != "")
                    {
                        ReturnValue = Result;
                    }
                }
            }

            if (IsShowAlert == true && ReturnValue == "")
            {
                ReturnValue = "Stock List Uploaded Successfully!";
            }
            return ReturnValue;
        }

        /// <summary>
        /// Sends customers whose Status is F as companion records. Licence numbers and long
        /// addresses are split into the service's separate fields. Batching follows the product
        /// upload: Count rises only for customers that are sent, and leftovers go in a final
        /// request.
        /// </summary>
        public String blJsonUploadCustomer(Int64 RecCount, String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            String ReturnValue = "";
            String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_Upload_Cus_Data.json";
            String UploadFileName = "iOrder_Upload_Customer_Error";
            File.WriteAllText(strFilePath, "");
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
            String Result = "";
            BL.CommonUI.blCustomer objCustWorks = new BL.CommonUI.blCustomer(ConnectionString, objSystemDef, objReturnTypes);
            DataSet ds = objCustWorks.blGetAllCustomer();
            List<Companion> lstCompanion = new List<Companion>();
            if (ds.Tables[0].Rows.Count > 0)
            {
                Int32 Count = 1;
                String dataString = "";
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["Status"].ToString() == "F")
                    {
                        // The No column holds comma-separated entries. An entry containing the
                        // configured licence label becomes the first drug licence, with "label:"
                        // removed. An entry containing "License 5" becomes the fifth. When several
                        // entries match, the last one wins, and the other licence slots stay
                        // empty.
                        var DL = Convertor.ToString(dr["No"]).Split(',');
                        String DL_18B = "";
                        String DL_18C = "";
                        String DL_20B = "";
                        String DL_20C = "";
                        String DL_5 = "";
                        String DL_5D = "";
                        for (int i = 0; i < DL.Length; i++)
                        {
                            if (DL[i].IndexOf(objSystemDef.LicenseNoForDL) >= 0)
                            {
                                DL_18B = DL[i].Replace(objSystemDef.LicenseNoForDL + ":", "");
                            }
                            if (DL[i].IndexOf("License 5") >= 0)
                            {
                                DL_5 = DL[i].Replace("License 5:", "");
                            }
                        }
                        // Newlines become spaces before the address is cut into 100-character
                        // lines. 250 characters give lines of 100, 100 and 50. Exactly 100
                        // characters fall into the middle branch and leave line two empty.
                        // Anything past the first 200 characters stays in line three.
                        var Address = Convertor.ToString(dr["Address"]).Replace("\n", " ").Trim();
                        String AddressLine1 = "";
                        String AddressLine2 = "";
                        String AddressLine3 = "";
                        if (Address.Length < 100)
                        {
                            AddressLine1 = Address;
                        }
                        else if (Address.Length < 200)
                        {
                            AddressLine1 = Address.Substring(0, 100);
                            AddressLine2 = Address.Substring(100, Address.Length - 100);
                        }
                        else
                        {
                            AddressLine1 = Address.Substring(0, 100);
                            AddressLine2 = Address.Substring(100, 100);
                            AddressLine3 = Address.Substring(200, Address.Length - 200);
                        }
                        Companion cmp = new Companion();
                        cmp.CompanionCode = Convertor.ToString(dr["PKID"]);
                        // CompanionId carries the service-side identifier stored locally in
                        // iOrderID, while CompanionCode carries the local PKID.
                        cmp.CompanionId =Convertor.ToString(dr["iOrderID"]);
                        cmp.CompanionName = Convertor.ToString(dr["Customer"]);
                        cmp.Address1 = AddressLine1;
                        cmp.Address2 = AddressLine2;
                        cmp.Address3 = AddressLine3;
                        cmp.State = Convertor.ToString(dr["State"]).Trim();
                        cmp.City = Convertor.ToString(dr["Station"]).Trim();
                        cmp.Area = Convertor.ToString(dr["Locality"]).Trim();
                        cmp.Pincode = Convertor.ToString(dr["Pincode"]).Trim();
                        cmp.Keyperson = Convertor.ToString(dr["Contact"]).Trim();
                        cmp.Cell = Convertor.ToString(dr["Phone2"]).Trim();
                        cmp.Phone = Convertor.ToString(dr["Phone1"]).Trim();
                        cmp.Email = Convertor.ToString(dr["Email"]).Trim();
                        cmp.DrugLic1 = DL_18B.Trim();
                        cmp.DrugLic2 = DL_18C.Trim();
                        cmp.DrugLic3 = DL_20B.Trim();
                        cmp.DrugLic4 = DL_20C.Trim();
                        cmp.DrugLic5 = DL_5.Trim();
                        cmp.DrugLic6 = DL_5D.Trim();
                        cmp.GSTIN = Convertor.ToString(dr["GSTNo"]).Trim();
                        // PAN is filled from the same value as the fifth drug licence.
                        cmp.PAN = DL_5.Trim();
                        cmp.MinimumOrderingAmount = 0;
                        // SalesmanCode is the local refer-by ID, which matches the UserCode sent
                        // by the salesman upload.
                        cmp.SalesmanCode = Convertor.ToString(dr["FKReferByID"]);
                        // Only status F rows reach this point, so IsLocked is always false here.
                        cmp.IsLocked = dr["Status"].ToString() == "F" ? false : true;
                        cmp.IsLockedBilling = false;
                        cmp.AllowDelivery = false;
                        cmp.FavCode = Convertor.ToString(dr["Alias"]).Trim();
                        lstCompanion.Add(cmp);
                        Count++;
                    }
                    if (Count == RecCount)
                    {
                        dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstCompanion);
                        JsonWrite(strFilePath, dataString);
                        Result = UploadData(strAction + "/api/EdxUploads/Companions", DeveloperID, UserID, Password, dataString, UploadFileName);
                        if (IsShowAlert == true && Result != "")
                        {
                            ReturnValue = Result;
                        }
                        Count = 1;
                        lstCompanion = new List<Companion>();
                    }
                }
                if (Count > 1)
                {
                    dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstCompanion);
                    JsonWrite(strFilePath, dataString);
                    Result = UploadData(strAction + "/api/EdxUploads/Companions", DeveloperID, UserID, Password, dataString, UploadFileName);
                    if (IsShowAlert == true && Result != "")
                    {
                        ReturnValue = Result;
                    }
                }
            }

            if (IsShowAlert == true && ReturnValue == "")
            {
                ReturnValue = "Customer Uploaded Successfully!";
            }
            return ReturnValue;
        }

        /// <summary>
        /// Sends product promotions of type FQ or SP as scheme offers, batched by source promotion
        /// row. Promotions of any other type are read but produce no offer. With alerts on, the
        /// return value is the last failure message or a success sentence.
        /// </summary>
        public String blJsonUploadSchemeList(Int64 RecCount, String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            String ReturnValue = "";
            String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_SchemeList.json";
            String UploadFileName = "iSchemeListUpload_Error";
            File.WriteAllText(strFilePath, "");
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
            String Result = "";

            BL.Inventory.blProductMaster objProductMaster = new BL.Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
            // The promotion helper fills dsPromotionList through blGetList, and the loop reads
            // that list afterwards, so the call must come first.
            BL.Sale.blSalesPromotion objSalesPromotion = new BL.Sale.blSalesPromotion("S", ConnectionString, objSystemDef, objReturnTypes);
            objSalesPromotion.blGetList(null);

            List<SchemeOffer> lstSchemeOffers = new List<SchemeOffer>();
            if (objSalesPromotion.dsPromotionList.Tables.Count > 0)
            {
                Int32 Count = 1;
                string dataString = "";

                foreach (System.Data.DataRow dr in objSalesPromotion.dsPromotionList.Tables[0].Rows)
                {
                    // Only promotions with apply-on code PN and non-zero current stock are
                    // considered, and only if they are tied to no vendor, customer, salesman or
                    // lot.
                    if (
                        dr["PromotionApplyOn"].ToString() == "PN" &&
                        (Convertor.ToDecimal(dr["CurStock"]) != 0) &&
                        Convertor.ToInt64(dr["FKVendorID"]) == 0 &&
                        Convertor.ToInt64(dr["FKCustomerID"]) == 0 &&
                        Convertor.ToInt64(dr["FKReferByID"]) == 0 &&
                        Convertor.ToString(dr["LotNo"]) == ""
                        )
                    {
                        // Missing promotion dates are sent as empty strings rather than a default
                        // date. Dates that are present are formatted as year-month-day, a literal
                        // T, then hours, minutes and seconds.
                        String StartDate = "";
                        String EndDate = "";
                        if (Convertor.ToString(dr["PromotionFromDt"]) != "")
                        {
                            StartDate = Convertor.ToDateTime(dr["PromotionFromDt"]).ToString("yyyy-MM-ddTHH:mm:ss");
                        }
                        if (Convertor.ToString(dr["PromotionToDt"]) != "")
                        {
                            EndDate = Convertor.ToDateTime(dr["PromotionToDt"]).ToString("yyyy-MM-ddTHH:mm:ss");
                        }
                        objProductMaster.blGetUniqueData(Convertor.ToInt64(dr["FKProdID"]), SystemClass.General.FormMode.Modify);
                        DataRow drprod = objProductMaster.dsProduct.Product[0];
                        // FQ rows map to a buy quantity plus a free quantity. SP rows map to a
                        // minimum quantity plus a percentage taken from PromotionAmt. Any other
                        // promotion type adds nothing.
                        if (dr["Promotion"].ToString() == "FQ")
                        {
                            SchemeOffer sch = new SchemeOffer();
                            sch.ProductCode = Convertor.ToString(dr["FKProdID"]);
                            sch.Quantity = Convertor.ToDouble(dr["PromotionApplyQty"]);
                            sch.FreeQuantity = Convertor.ToDouble(dr["PromotionQty"]);
                            sch.MinQuantity = 0;
                            sch.SchemePercentage = 0;
                            sch.SchemeStartDate = StartDate;
                            sch.SchemeExpiryDate = EndDate;
                            lstSchemeOffers.Add(sch);
                        }
                        else if (dr["Promotion"].ToString() == "SP")
                        {
                            SchemeOffer sch = new SchemeOffer();
                            sch.ProductCode = Convertor.ToString(dr["FKProdID"]);
                            sch.Quantity = 0;
                            sch.FreeQuantity = 0;
                            sch.MinQuantity = Convertor.ToDouble(dr["PromotionApplyQty"]);
                            sch.SchemePercentage = Convert.ToSingle(dr["PromotionAmt"]);
                            sch.SchemeStartDate = StartDate;
                            sch.SchemeExpiryDate = EndDate;
                            lstSchemeOffers.Add(sch);
                        }
                    }
                    // Count rises for every promotion row, matched or not, so a batch holds at
                    // most RecCount - 1 offers and can be empty. The final request is also sent
                    // whenever rows were read since the last send, even if none of them became
                    // offers.
                    Count++;
                    if (Count == RecCount)
                    {
                        dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstSchemeOffers);
                        JsonWrite(strFilePath, dataString);
                        Result = UploadData(strAction + "/api/EdxUploads/SchemeOffers", DeveloperID, UserID, Password, dataString, UploadFileName);
                        if (IsShowAlert == true && Result != "")
                        {
                            ReturnValue = Result;
                        }
                        Count = 1;
                        lstSchemeOffers = new List<SchemeOffer>();
                    }
                }
                if (Count > 1)
                {
                    dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstSchemeOffers);
                    JsonWrite(strFilePath, dataString);
                    Result = UploadData(strAction + "/api/EdxUploads/SchemeOffers", DeveloperID, UserID, Password, dataString, UploadFileName);
                    if (IsShowAlert == true && Result != "")
                    {
                        ReturnValue = Result;
                    }
                }
            }

            if (IsShowAlert == true && ReturnValue == "")
            {
                ReturnValue = "Scheme List Uploaded Successfully!";
            }
            return ReturnValue;
        }

        /// <summary>
        /// Sends every refer-by entry returned by blGetAllReferBy as an unlocked user of type
        /// Salesman. Batching follows the stock upload, with Count rising for every row.
        /// </summary>
        public String blJsonUploadSalesManList(Int64 RecCount, String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            String ReturnValue = "";
            String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_SalesManList.json";
            String UploadFileName = "iOrder_SalesManListUpload_Error";
            File.WriteAllText(strFilePath, "");
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
            String Result = "";
            List<Salesmen> lstSalesmen = new List<Salesmen>();
			DateTime LastUploadDt = DateTime.Now;
            DateTime CurrentUploadDt = DateTime.Now;
            DataSet Ids = blGetiOrderDate();
            if (Ids.Tables.Count > 0 && Ids.Tables[0].Rows.Count > 0)
            {
                LastUploadDt = Convertor.ToDateTime(Ids.Tables[0].Rows[0]["LastUpload"]);
            }

            BL.CommonUI.blReferBy objRBAllSalesman = new BL.CommonUI.blReferBy(ConnectionString, objSystemDef, objReturnTypes);
            // The result lands in dsRefferByList on the helper, which the next line reads.
            objRBAllSalesman.blGetAllReferBy(true, "C", "%%", 0, null);
            DataSet ds = objRBAllSalesman.dsRefferByList;

            // Only the table count is checked. An empty first table skips the loop, Count stays at
            // 1, and nothing is sent.
            if (ds.Tables.Count > 0)
            {
                Int32 Count = 1;
                String dataString = "";
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    Salesmen salesman = new Salesmen();
                    salesman.UserCode = Convertor.ToString(dr["PKID"]);
                    salesman.UserName = Convertor.ToString(dr["ReferBy"]);
                    salesman.Mobile = Convertor.ToString(dr["Phone2"]);
                    salesman.Email = Convertor.ToString(dr["Email"]);
                    salesman.UserType = "Salesman";
                    salesman.Locked = 0;
                    lstSalesmen.Add(salesman);
                    Count++;
                    if (Count == RecCount)
                    {
                        dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstSalesmen);
                        JsonWrite(strFilePath, dataString);
                        Result = UploadData(strAction + "/api/EdxUploads/Salesmen", DeveloperID, UserID, Password, dataString, UploadFileName);
                        if (IsShowAlert == true && Result != "")
                        {
                            ReturnValue = Result;
                        }
                        Count = 1;
                        lstSalesmen = new List<Salesmen>();
                    }
                }
                if (Count > 1)
                {
                    dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstSalesmen);
                    JsonWrite(strFilePath, dataString);
                    Result = UploadData(strAction + "/api/EdxUploads/Salesmen", DeveloperID, UserID, Password, dataString, UploadFileName);
                    if (IsShowAlert == true && Result != "")
                    {
                        ReturnValue = Result;
                    }
                }
            }

            if (IsShowAlert == true && ReturnValue == "")
            {
                ReturnValue = "SalesMan List Uploaded Successfully!";
            }
            return ReturnValue;
        }

        /// <summary>
        /// Sends open receivables as outstanding documents. Each document is tagged with the
        /// party's service identifier when one is stored. The receivable report runs as of today
        /// with the column list given, and the remaining arguments are passed through as shown.
        /// </summary>
        public String blJsonCustomerOutstandingList(Int64 RecCount, String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            String ReturnValue = "";
            String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_OutstandingList.json";
            String UploadFileName = "iOrder_OutstandingListUpload_Error";
            File.WriteAllText(strFilePath, "");
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
            String Result = "";
            DataTable dt = new DataTable();
            dt.Columns.Add("PKID", typeof(Int64));
            BL.Reports.blReceivable objReceivable = new BL.Reports.blReceivable(ConnectionString, objSystemDef, objReturnTypes);
            DataSet ds = objReceivable.blViewData(
                                                DateTime.Now.Date,
                                                dt,
                                                "L",
                                                ",FKPartyID,EntryNo,EntryDate,NetAmt,ReceiptAmt,DueDate,DueAmt,ReferBy,RefNo,",
                                                "EntryNo",
                                                true,
                                                true,
                                                0,
                                                false,
                                                'S',
                                                0,
                                                dt,
                                                true,
                                                dt, dt, 0, 0, 0, 1, false, false, false, false, false, false, 0);
            List<Outstanding> lstOutstanding = new List<Outstanding>();
            if (ds.Tables.Count > 0)
            {
                Int32 Count = 1;
                String dataString = "";
                // Type 'C' returns the code-to-UPC map for the parties used below. It is fetched
                // once before the loop rather than once per row.
                DataSet dsUPC = bliOrderGetAllIDs('C', 0, "");
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    Outstanding outst = new Outstanding();
                    outst.CompanionCode = Convertor.ToString(dr["FkPartyId"]);
                    outst.CompanionId = "";
                    if (Convertor.ToString(dr["FkPartyId"]).Length > 0)
                    {
                        // The filter compares Code without quotes, so it expects FkPartyId to be
                        // numeric. An empty ID is skipped by the length check before the filter is
                        // built.
                        var arrParty = dsUPC.Tables[0].Select("Code=" + Convertor.ToString(dr["FkPartyId"]));
                        if (arrParty.Length > 0)
                        {
                            outst.CompanionId = Convertor.ToString(arrParty[0]["UPC"]);
                        }
                    }
                    outst.DocumentNumber = Convertor.ToString(dr["EntryNo"]);
                    // Document dates use the year-first format with a T separator. The due date,
                    // by contrast, is sent as day/month/year with a two-digit day and month.
                    outst.DocumentDate = Convertor.ToDateTime(dr["EntryDate"]).ToString("yyyy-MM-ddTHH:mm:ss");
                    outst.Amount = Convertor.ToDouble(dr["NetAmt"]);
                    outst.AdjustedAmount = Convertor.ToDouble(dr["ReceiptAmt"]);
                    outst.PendingAmount = Convertor.ToDouble(dr["DueAmt"]);
                    outst.DueDate = Convertor.ToDateTime(dr["DueDate"]).ToString("dd/MM/yyyy");
                    outst.Remarks = "";

                    lstOutstanding.Add(outst);
                    Count++;
                    if (Count == RecCount)
                    {
                        dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstOutstanding);
                        JsonWrite(strFilePath, dataString);
                        Result = UploadData(strAction + "/api/EdxUploads/Outstanding", DeveloperID, UserID, Password, dataString, UploadFileName);
                        if (IsShowAlert == true && Result != "")
                        {
                            ReturnValue = Result;
                        }
                        Count = 1;
                        lstOutstanding = new List<Outstanding>();
                    }
                }
                if (Count > 1)
                {
                    dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstOutstanding);
                    JsonWrite(strFilePath, dataString);
                    Result = UploadData(strAction + "/api/EdxUploads/Outstanding", DeveloperID, UserID, Password, dataString, UploadFileName);
                    if (IsShowAlert == true && Result != "")
                    {
                        ReturnValue = Result;
                    }
                }
            }

            if (IsShowAlert == true && ReturnValue == "")
            {
                ReturnValue = "Outstanding List Uploaded Successfully!";
            }
            return ReturnValue;
        }

        /// <summary>
        /// Sends the last 45 days of ledger lines for every account flagged as a customer. Each
        /// line carries debit, credit, running balance and a short remark. Batching follows the
        /// stock upload, and each batch serializes its own JSON string.
        /// </summary>
        public String blJsonUploadLedger(Int64 RecCount, String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            String ReturnValue = "";
            String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_Ledger.json";
            String UploadFileName = "iOrder_LedgerUpload_Error";
            File.WriteAllText(strFilePath, "");
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
            String Result = "";

            DataTable dtCust = new DataTable();
            dtCust.Columns.Add("PKID", typeof(Int64));

            BL.Account.blLedgerAccount objLedgerAccount = new BL.Account.blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsAccCustVend = objLedgerAccount.blIsAccCustVend();
            // Accounts of type C are collected by posting ID into dtCust, which limits the ledger
            // report to customer accounts.
            foreach (DataRow dr in dsAccCustVend.Tables[0].Rows)
            {
                if (dr["Type"].ToString() == "C")
                {
                    DataRow dro = dtCust.NewRow();
                    dro["PKID"] = dr["FKPostingID"];
                    dtCust.Rows.Add(dro);
                }
            }


            // The window covers 45 days ending today. Run on the 50th day of a year, FromDate is
            // the 5th day.
            DateTime ToDate = DateTime.Now;
            ToDate = ToDate.Date;
            DateTime FromDate = ToDate.AddDays(-45);

            BL.Reports.blLedgerDisplayRpt objLedgerDisplayRpt = new BL.Reports.blLedgerDisplayRpt(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsCustLedger = objLedgerDisplayRpt.blViewData(0, FromDate.Date, DateTime.Now.Date, dtCust, true, 0, true, false, 'V', 0, false);

            DataTable dtLedger = dsCustLedger.Tables[0];
            // Sorting groups each account's lines by date, time, sequence and entry number.
            // ToTable(true) then drops rows that are identical in every column, so repeated report
            // rows are sent once.
            dtLedger.DefaultView.Sort = "Account,PKAccountID,LedgerDate,LedgerTime,Seq,[Entry No]";
            dtLedger = dtLedger.DefaultView.ToTable(true);

            List<Ledger> lstLedger = new List<Ledger>();
            if (dtLedger.Rows.Count > 0)
            {
                Int32 Count = 1;

                foreach (DataRow dr in dtLedger.Rows)
                {
                    Ledger led = new Ledger();
                    led.CompanionCode = Convertor.ToString(dr["PKAccountID"]);
                    led.CompanionId = "";
                    led.Date = Convertor.ToDateTime(dr["LedgerDate"]).ToString("yyyy-MM-dd");
                    led.DbAmount = Convertor.ToDouble(dr["Debit"]);
                    led.CRAmount = Convertor.ToDouble(dr["Credit"]);
                    led.Balance = Convertor.ToDouble(dr["Bal"]);
                    // A zero voucher ID marks the opening-balance line. Other lines are labelled
                    // with the transaction alias and entry number, so alias SINV with entry 42
                    // gives "SINV-42".
                    led.Remarks = Convertor.ToInt64(dr["PKVoucherID"]) == 0 ? "Opening Balance" : dr["TranAlias"].ToString() + "-" + dr["Entry No"].ToString();
                    lstLedger.Add(led);
                    Count++;
                    if (Count == RecCount)
                    {
                        String dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstLedger);
                        JsonWrite(strFilePath, dataString);
                        Result = UploadData(strAction + "/api/EdxUploads/Ledger", DeveloperID, UserID, Password, dataString, UploadFileName);
                        if (IsShowAlert == true && Result != "")
                        {
                            ReturnValue = Result;
                        }
                        Count = 1;
                        lstLedger = new List<Ledger>();
                    }
                }
                if (Count > 1)
                {
                    String dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstLedger);
                    JsonWrite(strFilePath, dataString);
                    Result = UploadData(strAction + "/api/EdxUploads/Ledger", DeveloperID, UserID, Password, dataString, UploadFileName);
                    if (IsShowAlert == true && Result != "")
                    {
                        ReturnValue = Result;
                    }
                }
            }

            if (IsShowAlert == true && ReturnValue == "")
            {
                ReturnValue = "Ledger Uploaded Successfully!";
            }
            return ReturnValue;
        }

        /// <summary>
        /// Uploads modified sales invoices line by line, resolving buyer and product service IDs
        /// from the stored UPC maps. It records the run time in the sync log under "SINV" only when
        /// every batch succeeds. With no modified invoices, the log is still written and, with
        /// alerts on, "NoDataUpld" is returned.
        /// </summary>
        public String blJsonUploadInvoices(Int64 RecCount, String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            String ReturnValue = "";
            String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_UploadInvoices.json";
            String UploadFileName = "iOrder_InvoiceUpload_Error";
            File.WriteAllText(strFilePath, "");
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
            // Captured before the modified list is read. This is the time passed to
            // iOrderLogAddupd after a successful or empty run.
            DateTime CurrDate = DateTime.Now;
            String Result = "";
            String dataString = "";
            String sPackCode = "";
            String FailedResult = "";

            BL.Sale.blSalesInvoice objSalesInvoice = new BL.Sale.blSalesInvoice(ConnectionString, objSystemDef, objReturnTypes);

            // The null and table checks mean a missing result is treated the same as an empty
            // list.
            DataSet dsInvoice = objSalesInvoice.blSalesInvGetModifiedList();
            if (dsInvoice != null && dsInvoice.Tables.Count > 0 && dsInvoice.Tables[0].Rows.Count > 0)
            {
                Int32 Count = 1;
                // The customer ('C') and product ('P') UPC maps are loaded once and searched per
                // line with DataTable.Select.
                DataSet dsUPC = bliOrderGetAllIDs('C', 0, "");
                DataSet dsUPCProd = bliOrderGetAllIDs('P', 0, "");
                List<Invoice> lstInvoice = new List<Invoice>();
                foreach (DataRow dr in dsInvoice.Tables[0].Rows)
                {
                    // blGetData loads one invoice, with its header in Transaction[0] and its lines
                    // in Detail. The fields below read both.
                    objSalesInvoice.blGetData(Convertor.ToInt64(dr["FKSeriesID"]), Convertor.ToInt64(dr["ID"]), SystemClass.General.FormMode.Modify, false);

                    if ((objSalesInvoice.dsInvoice.Detail.Count > 0))
                    {
                        sPackCode = objSalesInvoice.dsInvoice.Transaction[0].BillingRate;
                        foreach (BrironexDataControls.DataSets.drDetail InvRow in objSalesInvoice.dsInvoice.Detail.Rows)
                        {
                            // One Invoice record is sent per detail line, and header values such
                            // as bill date, buyer and net amount are repeated on each.
                            Invoice inv = new Invoice();
                            inv.BillNumber = Convertor.ToString(InvRow["EntryNo"]);
                            inv.BillDate = Convertor.ToDateTime(objSalesInvoice.dsInvoice.Transaction[0]["EntryDate"]).ToString("yyyy-MM-ddTHH:mm:ss");
                            inv.BuyerId = Convertor.ToString(objSalesInvoice.dsInvoice.Transaction[0].FKPartyID);
                            // BuyerId is set from the party ID and then cleared, so only a UPC
                            // match below gives it a value. The local party ID goes out in
                            // BuyerCode.
                            inv.BuyerId = "";
                            if (Convertor.ToString(objSalesInvoice.dsInvoice.Transaction[0].FKPartyID).Length > 0)
                            {
                                var arrParty = dsUPC.Tables[0].Select("Code=" + Convertor.ToString(objSalesInvoice.dsInvoice.Transaction[0].FKPartyID));
                                if (arrParty.Length > 0)
                                {
                                    inv.BuyerId = Convertor.ToString(arrParty[0]["UPC"]);
                                }
                            }
                            inv.BuyerCode = Convertor.ToString(objSalesInvoice.dsInvoice.Transaction[0].FKPartyID);
                            inv.BuyerGSTIN = Convertor.ToString(objSalesInvoice.dsInvoice.Transaction[0]["PartyGSTNo"]);
                            inv.BuyerProductCode = "";
                            if (Convertor.ToString(InvRow["FKProdID"]).Length > 0)
                            {
                                var arrProd = dsUPCProd.Tables[0].Select("Code=" + Convertor.ToString(InvRow["FKProdID"]));
                                if (arrProd.Length > 0)
                                {
                                    inv.BuyerProductCode = Convertor.ToString(arrProd[0]["UPC"]);
                                }
                            }
                            inv.SupplierProductCode = Convertor.ToString(InvRow["FKProdID"]);
                            inv.SupplierProductName = Convertor.ToString(InvRow["NameToDisplay"]);
                            // Each side of the pack text is converted separately, so a missing
                            // unit gives "10 " with a trailing space rather than an error.
                            inv.SupplierProductPack = Convertor.ToString(InvRow["ProdConv1"]?.ToString() + " "+ InvRow["Unit2"]?.ToString());
                            inv.CompanyName = Convertor.ToString(InvRow["GroupName"]);
                            inv.MRP = Convertor.ToDouble(InvRow["MRP"]);
                            inv.Batch = Convertor.ToString(InvRow["Batch"]);
                            inv.Expiry = Convertor.ToDateTime(InvRow["ExpiryDate"]).ToString("yyyy-MM-ddTHH:mm:ss");
                            inv.Quantity = Convertor.ToDouble(InvRow["Qty"]);
                            inv.FreeQuantity = Convertor.ToDouble(InvRow["FreeQty"]);
                            inv.Rate = Convertor.ToDouble(InvRow["Rate"]);
                            inv.Amount = Convertor.ToDouble(InvRow["TotalAftDisc"]);
                            inv.Discount = Convertor.ToDouble(InvRow["TradeDisc"]);
                            inv.DiscountAmount = Convertor.ToDouble(InvRow["TradeDiscAmt"]);
                            inv.AddlScheme = Convertor.ToDouble(InvRow["SchemeDisc"]);
                            inv.AddlSchemeAmount = Convertor.ToDouble(InvRow["SchemeDiscAmt"]);
                            inv.AddlDiscount = Convertor.ToDouble(0);
                            inv.AddlDiscountAmount = Convertor.ToDouble(InvRow["LotDisc"]);
                            inv.DeductableBeforeDiscount = Convertor.ToDouble(0);
                            DataRow tranrow = objSalesInvoice.FindTaxRow(Convertor.ToInt64(InvRow["FKTaxID"]));
                            // With InterState "I", the whole TaxRate goes to IGST, so taxable 1000
                            // at 12 gives 120. Otherwise TaxRate becomes SGST and SCRate becomes
                            // CGST, each applied to the taxable amount, so 1000 at 6 and 6 gives
                            // 60 and 60.
                            if (Convertor.ToString(tranrow["InterState"]) == "I")
                            {
                                inv.SGST = 0;
                                inv.SGSTAmount = 0;
                                inv.CGST = 0;
                                inv.CGSTAmount = 0;
                                inv.IGST = Convertor.ToDouble(InvRow["TaxRate"]);
                                inv.IGSTAmount = (Convertor.ToDouble(InvRow["TaxableAmt"])) * (Convertor.ToDouble(InvRow["TaxRate"]) / 100);
                            }
                            else
                            {
                                inv.SGST = Convertor.ToDouble(InvRow["TaxRate"]);
                                inv.SGSTAmount = (Convertor.ToDouble(InvRow["TaxableAmt"])) * (Convertor.ToDouble(InvRow["TaxRate"]) / 100);
                                inv.CGST = Convertor.ToDouble(InvRow["SCRate"]);
                                inv.CGSTAmount = (Convertor.ToDouble(InvRow["TaxableAmt"])) * (Convertor.ToDouble(InvRow["SCRate"]) / 100);
                                inv.IGST = 0;
                                inv.IGSTAmount = 0;
                            }
                            // Cess is computed the same way from AdSCRate on every line, whichever
                            // tax branch was taken.
                            inv.Cess = Convertor.ToDouble(InvRow["AdSCRate"]);
                            inv.CessAmount = (Convertor.ToDouble(InvRow["TaxableAmt"])) * (Convertor.ToDouble(InvRow["AdSCRate"]) / 100);
                            inv.TaxableAmount = Convertor.ToDouble(InvRow["TaxableAmt"]);
                            inv.HSN = Convertor.ToString(InvRow["HSNCODE"]);
                            inv.BaseSchemeQuantity = Convertor.ToDouble(InvRow["Charged"]);
                            inv.BaseSchemeFreeQuantity = Convertor.ToDouble(InvRow["Free"]);
                            inv.PaymentDueDate = Convertor.ToDateTime(objSalesInvoice.dsInvoice.Transaction[0]["CreditDate"]).ToString("yyyy-MM-ddTHH:mm:ss");
                            inv.OrderNumber = Convertor.ToString(InvRow["RefOrderNo"]);
                            inv.OrderDate = Convertor.ToDateTime(InvRow["OrderDate"]).ToString("yyyy-MM-ddTHH:mm:ss");
                            inv.BarCode = Convertor.ToString(InvRow["BarCode"]);
                            inv.Remarks = Convertor.ToString(objSalesInvoice.dsInvoice.Transaction[0]["Remarks"]);
                            inv.NetInvoiceAmount =  Convertor.ToDouble(objSalesInvoice.dsInvoice.Transaction[0]["NetAmt"]);

                            lstInvoice.Add(inv);
                        }
                    }

                    // Count rises per invoice, not per line, so a batch holds RecCount - 1
                    // invoices and any number of lines.
                    Count++;
                    if (Count == RecCount)
                    {
                        dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstInvoice);
                        JsonWrite(strFilePath, dataString);
                        Result = UploadData(strAction + "/api/EdxUploads/Invoices", DeveloperID, UserID, Password, dataString, UploadFileName);
                        if (IsShowAlert == true && Result != "")
                        {
                            ReturnValue = Result;
                        }
                        // FailedResult keeps the message of a failing mid-loop batch even when
                        // alerts are off, so the success check after the loop can see it.
                        if (Result != "")
                        {
                            FailedResult = Result;
                        }
                        Count = 1;
                        lstInvoice = new List<Invoice>();
                    }
                }
                if (Count > 1)
                {
                    dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstInvoice);
                    JsonWrite(strFilePath, dataString);
                    Result = UploadData(strAction + "/api/EdxUploads/Invoices", DeveloperID, UserID, Password, dataString, UploadFileName);
                    if (IsShowAlert == true && Result != "")
                    {
                        ReturnValue = Result;
                    }
                }

                // The final batch's Result wins if it failed. Otherwise any earlier failure is
                // restored. The run counts as successful, and is logged, only when both are empty.
                if (Result == "")
                {
                    Result = FailedResult;
                }
                if (IsShowAlert == true && Result == "")
                {
                    ReturnValue = "Sales Invoice Uploaded Successfully!";
                }
                if (Result == "")
                {
                    iOrderLogAddupd(CurrDate, "SINV");
                }
            }
            else
            {
                // An empty modified list still records this run's start time in the log.
                iOrderLogAddupd(CurrDate, "SINV");
                if (IsShowAlert == true)
                {
                    ReturnValue = "NoDataUpld";
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Uploads modified purchase orders line by line, with the vendor's and product's service
        /// IDs taken from the UPC maps. It uses the same batching and failure tracking as the
        /// invoice upload and writes a "PORD" log entry.
        /// </summary>
        public String blJsonUploadOrder(Int64 RecCount, String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            String ReturnValue = "";
            String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_UploadOrder.json";
            String UploadFileName = "iOrder_UploadOrders_Error";
            File.WriteAllText(strFilePath, "");
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
            DateTime CurrDate = DateTime.Now;
            String Result = "";
            String FailedResult = "";

            BL.Purchase.blPurchaseOrder objPurchaseOrder = new BL.Purchase.blPurchaseOrder(ConnectionString, objSystemDef, objReturnTypes);
            
            DataSet dsOrder = objPurchaseOrder.blPurOrdGetModifiedList();
            if (dsOrder != null && dsOrder.Tables.Count > 0 && dsOrder.Tables[0].Rows.Count > 0)
            {
                Int32 Count = 1;
                string dataString = "";
                // Type 'V' loads the map used for the order's party. Products use the 'P' map as
                // in the invoice upload.
                DataSet dsUPC = bliOrderGetAllIDs('V', 0, "");
                DataSet dsUPCProd = bliOrderGetAllIDs('P', 0, "");
                List<OrdersUpload> lstOrder = new List<OrdersUpload>();

                foreach (DataRow drOrder in dsOrder.Tables[0].Rows)
                {
                    objPurchaseOrder.blGetData(Convertor.ToInt64(drOrder["FKSeriesID"]), Convertor.ToInt64(drOrder["ID"]), SystemClass.General.FormMode.Modify, false);
                    if ((objPurchaseOrder.dsInvoice.Detail.Count > 0))
                    {
                        foreach (BrironexDataControls.DataSets.drDetail InvRow in objPurchaseOrder.dsInvoice.Detail.Rows)
                        {
                            OrdersUpload ordupl = new OrdersUpload();
                            ordupl.SupplierId = "";
                            // The party lookup runs only for lines with a product ID and uses the
                            // order header's party, so every such line of one order gets the same
                            // SupplierId.
                            if (Convertor.ToString(InvRow["FKProdID"]).Length > 0)
                            {
                                var arrParty = dsUPC.Tables[0].Select("Code=" + Convertor.ToString(objPurchaseOrder.dsInvoice.Transaction[0].FKPartyID));
                                if (arrParty.Length > 0)
                                {
                                    ordupl.SupplierId = Convertor.ToString(arrParty[0]["UPC"]);
                                }
                            }
                            ordupl.SupplierGSTIN = Convertor.ToString(objPurchaseOrder.dsInvoice.Transaction[0]["PartyGSTNo"]);
                            ordupl.OrderNumber = Convertor.ToString(InvRow["EntryNo"]);
                            ordupl.OrderDate = Convertor.ToDateTime(InvRow["EntryDate"]).ToString("yyyy-MM-ddTHH:mm:ss");
                            ordupl.SupplierProductCode = "";
                            if (Convertor.ToString(InvRow["FKProdID"]).Length > 0)
                            {
                                // Here SupplierProductCode takes the product's UPC and
                                // BuyerProductCode takes the local ID, the reverse of the sales
                                // invoice mapping.
                                var arrProd = dsUPCProd.Tables[0].Select("Code=" + Convertor.ToString(InvRow["FKProdID"]));
                                if (arrProd.Length > 0)
                                {
                                    ordupl.SupplierProductCode = Convertor.ToString(arrProd[0]["UPC"]);
                                }
                            }
                            ordupl.BuyerProductCode = Convertor.ToString(InvRow["FKProdID"]);
                            ordupl.BuyerProductName = Convertor.ToString(InvRow["NameToDisplay"]);
                            ordupl.BuyerProductPack = Convertor.ToString(InvRow["ProdConv1"]?.ToString() + " " + InvRow["Unit2"]?.ToString());
                            ordupl.Quantity = Convertor.ToDouble(InvRow["Qty"]);
                            ordupl.FreeQuantity = Convertor.ToDouble(InvRow["FreeQty"]);
                            ordupl.SchemePercentage = Convertor.ToDouble(InvRow["SchemeDisc"]);
                            ordupl.DiscountPercentage = Convertor.ToDouble(InvRow["TradeDisc"]);
                            ordupl.DeliveryMode = "";
                            ordupl.Remarks = Convertor.ToString(InvRow["Remarks"]);
                            lstOrder.Add(ordupl);
                        }
                    }
                    
                    // Count rises per purchase order, so one batch can hold many lines.
                    Count++;
                    if (Count == RecCount)
                    {
                        dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstOrder);
                        JsonWrite(strFilePath, dataString);
                        Result = UploadData(strAction + "/api/EdxUploads/Orders", DeveloperID, UserID, Password, dataString, UploadFileName);
                        if (IsShowAlert == true && Result != "")
                        {
                            ReturnValue = Result;
                        }
                        if (Result != "")
                        {
                            FailedResult = Result;
                        }
                        Count = 1;
                        lstOrder = new List<OrdersUpload>();
                    }
                }
                if (Count > 1)
                {
                    dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstOrder);
                    JsonWrite(strFilePath, dataString);
                    Result = UploadData(strAction + "/api/EdxUploads/Orders", DeveloperID, UserID, Password, dataString, UploadFileName);
                    if (IsShowAlert == true && Result != "")
                    {
                        ReturnValue = Result;
                    }
                }

                if (Result == "")
                {
                    Result = FailedResult;
                }
                if (IsShowAlert == true && Result == "")
                {
                    ReturnValue = "Orders Uploaded Successfully!";
                }
                if (Result == "")
                {
                    iOrderLogAddupd(CurrDate, "PORD");
                }
            }
            else
            {
                iOrderLogAddupd(CurrDate, "PORD");
                if (IsShowAlert == true)
                {
                    ReturnValue = "NoDataUpld";
                }
            }
            return ReturnValue;
        }
        #endregion
        #region Download_Fuction
        /// <summary>
        /// Uploads delivery sheets for the invoices that blDeliveryget returns for the current
        /// user, tagging each sheet with the customer's service ID. It logs the run under "INVD"
        /// when no batch failed or when there was nothing to send. Each invoice becomes one sheet
        /// of type "I/D".
        /// </summary>
        public string blJsonInvoiceDelivered(Int64 RecCount, String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            string result = "";
            DateTime CurrDate = DateTime.Now;
            String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_InvoiceDelivered.json";
            String UploadFileName = "iOrder_InvoiceDelivered_Error";
            File.WriteAllText(strFilePath, "");
            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
            BL.Inventory.blProductMaster objProductMaster = new BL.Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
            String Result = "";
            String FailedResult = "";
            List<EdxDeliverySheet> lstInvoice = new List<EdxDeliverySheet>();
            EdxDeliverySheet delivery;
            DataSet dsDelivery = blDeliveryget();
            if (dsDelivery.Tables[0].Rows.Count > 0)
            {
                // The 'C' UPC map is loaded once and searched per row by customer ID.
                DataSet ds = bliOrderGetAllIDs('C', 0, "");
                Int32 Count = 1;
                String dataString = "";
                String PayType = "";
                foreach (DataRow dr in dsDelivery.Tables[0].Rows)
                {
                    delivery = new EdxDeliverySheet();
                    delivery.Ref = Convertor.ToString(dr["RefNo"]);
                    // The delivery date and the bill date use the same year-first format with a T
                    // separator.
                    delivery.Date = Convertor.ToDateTime(dr["Date"]).ToString("yyyy-MM-ddTHH:mm:ss");
                    delivery.BillDate = Convertor.ToDateTime(dr["EntryDate"]).ToString("yyyy-MM-ddTHH:mm:ss");
                    delivery.BillNumber = Convertor.ToString(dr["EntryNo"]);
                    delivery.DeliverymanCode = Convertor.ToString(dr["FKReferID"]);
                    delivery.BillAmount = Convertor.ToDouble(dr["NetAmt"]);
                    delivery.CompanionId = "";
                    if (Convertor.ToString(dr["FKCustomerID"]).Length > 0)
                    {
                        var arrParty = ds.Tables[0].Select("Code=" + Convertor.ToString(dr["FKCustomerID"]));
                        if (arrParty.Length > 0)
                        {
                            delivery.CompanionId = Convertor.ToString(arrParty[0]["UPC"]);
                        }
                    }
                    delivery.CustomerCode = Convertor.ToString(dr["FKCustomerID"]);
                    delivery.Type = "I/D";
                    delivery.PaymentType = "";
                    PayType = Convertor.ToString(dr["PaymentType"]);
                    // The stored payment type has its last character removed, so a four-character
                    // value keeps its first three. An empty value stays empty.
                    if (PayType.Length > 0)
                    {
                        delivery.PaymentType = PayType.Remove(PayType.Length - 1, 1);
                    }
                    delivery.ItemCount = Convertor.ToInt64(dr["ItemCount"]);
                    lstInvoice.Add(delivery);
                    Count++;
                    if (Count == RecCount)
                    {
                        dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstInvoice);
                        JsonWrite(strFilePath, dataString);
                        Result = UploadData(strAction + "/api/EdxUploads/DeliverySheets", DeveloperID, UserID, Password, dataString, UploadFileName);
                        if (IsShowAlert == true && Result != "")
                        {
                            result = Result;
                        }
                        if (Result != "")
                        {
                            FailedResult = Result;
                        }
                        Count = 1;
                        lstInvoice = new List<EdxDeliverySheet>();
                    }
                }
                if (Count > 1)
                {
                    dataString = Newtonsoft.Json.JsonConvert.SerializeObject(lstInvoice);
                    JsonWrite(strFilePath, dataString);
                    Result = UploadData(strAction + "/api/EdxUploads/DeliverySheets", DeveloperID, UserID, Password, dataString, UploadFileName);
                    if (IsShowAlert == true && Result != "")
                    {
                        result = Result;
                    }
                }

                if (Result == "")
                {
                    Result = FailedResult;
                }
                if (IsShowAlert == true && Result == "")
                {
                    result = "Delivery Sheets Uploaded Successfully!";
                }
                if (Result == "")
                {
                    iOrderLogAddupd(CurrDate, "INVD");
                }
            }
            else
            {
                iOrderLogAddupd(CurrDate, "INVD");
                if (IsShowAlert == true)
                {
                    result = "NoDataUpld";
                }
            }
            return result;
        }

        /// <summary>
        /// Downloads pending orders and turns each order number into either a saved local sales
        /// order or an entry in the upload log. Rows are grouped by OrderNumber in arrival order,
        /// and each change of number flushes the previous order before starting the next. Orders
        /// from Retailer, Salesman or Distributor sources are saved through objSalesOrder, while
        /// others go through dtError to blSetXMLUploadLog. At the end, the batch IDs still listed
        /// are confirmed to the service. Batches whose order failed validation or saving were
        /// removed and stay unconfirmed.
        /// </summary>
        public string blJsonImportSalesOrder(String DeveloperID, String UserID, String Password, Boolean IsShowAlert, ref string ErrorMessage, ref Int64 Count)
        {
            string result = "";
            String ResultTrans = "";
            long PKSeriesID = 0;
            String OrderNumber = "";
            String strFilePath = "";
            DataRow dr;
            DataRow drMaster;
            long FKLocationID = 0;
            Boolean fillmaster = false;
            BL.Main.blGeneral objGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            BL.Sale.blSalesOrder objSalesOrder = new Sale.blSalesOrder(ConnectionString, objSystemDef, objReturnTypes);
            BL.CommonUI.blCustomer objCustomer = new CommonUI.blCustomer(ConnectionString, objSystemDef, objReturnTypes);

            DataSet dsCommon = new DataSet();
            // The file name passed here makes DownloadDataString write the reply to
            // iOrder_OrderToUser_Data.txt, which is the file read back next, so the two names must
            // stay in step.
            String downloadresult = DownloadDataString(strAction + "/api/EdxDownloads/Orders", objSystemDef.AWACSDevID, UserID, Password, "iOrder_OrderToUser");
            if (downloadresult == "")
            {
                strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_OrderToUser_Data.txt";
                StreamReader streamReader = new StreamReader(strFilePath);
                String text = streamReader.ReadToEnd();
                streamReader.Close();
                // An empty reply means there are no orders. With alerts on, this path returns
                // "RecExst".
                if (text.Length > 0)
                {
                    // The service returns a bare JSON array. Wrapping it as {"SaleO": ...} lets it
                    // deserialize into OrdersDownloadList, whose SaleO property receives the
                    // items.
                    text = "{\"SaleO\":" + text + "}";
                    OrdersDownloadList body = Newtonsoft.Json.JsonConvert.DeserializeObject<OrdersDownloadList>(text);
                    // Copying the orders into a DataTable lets the rest of the method use DataRow
                    // access and Select filters, such as GetRemarks filtering by BatchId.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Source", typeof(String));
                    dt.Columns.Add("BuyerId", typeof(String));
                    dt.Columns.Add("BuyerCode", typeof(String));
                    dt.Columns.Add("OrderSeq", typeof(long));
                    dt.Columns.Add("OrderNumber", typeof(String));
                    dt.Columns.Add("OrderDate", typeof(DateTime));
                    dt.Columns.Add("SupplierProductCode", typeof(String));
                    dt.Columns.Add("BuyerProductCode", typeof(String));
                    dt.Columns.Add("BuyerProductName", typeof(String));
                    dt.Columns.Add("BuyerProductPack", typeof(String));
                    dt.Columns.Add("Quantity", typeof(Double));
                    dt.Columns.Add("FreeQuantity", typeof(Double));
                    dt.Columns.Add("SchemePercentage", typeof(Double));
                    dt.Columns.Add("DiscountPercentage", typeof(Double));
                    dt.Columns.Add("IsHalfScheme", typeof(Boolean));
                    dt.Columns.Add("MRP", typeof(Double));
                    dt.Columns.Add("PTR", typeof(Double));
                    dt.Columns.Add("OrderBy", typeof(String));
                    dt.Columns.Add("ReceivedOn", typeof(DateTime));
                    dt.Columns.Add("BatchId", typeof(Guid));
                    dt.Columns.Add("Remarks", typeof(String));
                    // Each downloaded item becomes one row with its fields copied as they are.
                    // OrderSeq and ReceivedOn are stored but play no part in grouping.
                    foreach (OrdersDownload dr1 in body.SaleO)
                    {
                        DataRow dr11 = dt.NewRow();
                        dr11["Source"] = dr1.Source;
                        dr11["BuyerId"] = dr1.BuyerId;
                        dr11["BuyerCode"] = dr1.BuyerCode;
                        dr11["OrderSeq"] = dr1.OrderSeq;
                        dr11["OrderNumber"] = dr1.OrderNumber;
                        dr11["OrderDate"] = dr1.OrderDate;
                        dr11["SupplierProductCode"] = dr1.SupplierProductCode;
                        dr11["BuyerProductCode"] = dr1.BuyerProductCode;
                        dr11["BuyerProductName"] = dr1.BuyerProductName;
                        dr11["BuyerProductPack"] = dr1.BuyerProductPack;
                        dr11["Quantity"] = dr1.Quantity;
                        dr11["FreeQuantity"] = dr1.FreeQuantity;
                        dr11["SchemePercentage"] = dr1.SchemePercentage;
                        dr11["DiscountPercentage"] = dr1.DiscountPercentage;
                        dr11["IsHalfScheme"] = dr1.IsHalfScheme;
                        dr11["MRP"] = dr1.MRP;
                        dr11["PTR"] = dr1.PTR;
                        dr11["OrderBy"] = dr1.OrderBy;
                        dr11["ReceivedOn"] = dr1.ReceivedOn;
                        dr11["BatchId"] = dr1.BatchId;
                        // Null remarks become empty so that GetRemarks and the later Replace calls
                        // always have a string to work on.
                        dr11["Remarks"] = dr1.Remarks ==null? "": dr1.Remarks;
                        dt.Rows.Add(dr11);
                    }
                    dsCommon.Tables.Add(dt);

                    // Holds each distinct batch ID seen. IDs are removed when their order fails
                    // validation or saving, and whatever remains is confirmed at the end.
                    DataTable DtBatchIDs = new DataTable();
                    DtBatchIDs.Columns.Add(new DataColumn("BatchID"));

                    if (dsCommon.Tables.Count > 0 && dsCommon.Tables[0].Rows.Count > 0)
                    {
                        BL.Inventory.blProductMaster objProductMaster = new BL.Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
                        BL.CommonUI.blReferBy objRBAllSalesman = new CommonUI.blReferBy(ConnectionString, objSystemDef, objReturnTypes);
                        DataSet dsSalesman = objRBAllSalesman.blGetReferByAll();
                        DataRow[] drSalesman;
                        // The series comes from the stored SalesOrderSeries parameter. If that is
                        // missing or zero, the first SORD series for the user's location is used
                        // instead.
                        DataSet dsparam = objGeneral.GetRptParameter("iOrder" + FirmCode, 0);
                        if (dsparam.Tables[0].Rows.Count > 0)
                        {
                            DataRow[] dr2 = dsparam.Tables[0].Select("ParameterName='SalesOrderSeries'");
                            if (dr2 != null && dr2.Length > 0)
                            {
                                PKSeriesID = Convertor.ToInt64(dr2[0]["ParameterValue"]);
                            }
                        }
                        if (PKSeriesID == 0)
                        {
                            DataSet dsSrNo = objGeneral.blGetSeriesList("SORD", objSystemDef.UserLocationID, DBNull.Value, 0, 'O', "");
                            if (dsSrNo.Tables.Count > 0 && dsSrNo.Tables[0].Rows.Count > 0)
                            {
                                PKSeriesID = Convertor.ToInt64(dsSrNo.Tables[0].Rows[0]["PKSeriesID"]);
                            }
                        }
                        // dtError collects orders that are not saved as sales orders, in the
                        // upload-log layout. dsBill is the sales order helper's own dataset, so
                        // the rows added to it are what blSaveData saves.
                        BrironexDataControls.DataSets.dsCommon dtError = new BrironexDataControls.DataSets.dsCommon();
                        BrironexDataControls.DataSets.dsPurchase dsBill = objSalesOrder.dsInvoice;
                        // A BatchId column is added to the header table to remember which download
                        // batch the current order came from.
                        if (!dsBill.Transaction.Columns.Contains("BatchId"))
                            dsBill.Transaction.Columns.Add("BatchId", typeof(String));
                        dtError.DataSetName = "NewDataSet";
                        String UploadFileName = "iOrder_dsImport_Error";
                        File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", "");
                        String Remarks = "";
                        foreach (DataRow drOrder in dsCommon.Tables[0].Rows)
                        {
                            // A new OrderNumber closes the previous order. OrderNumber starts
                            // empty, so the first row always enters this block. With fillmaster
                            // still false, only the error log is checked, and its empty line table
                            // skips the flush.
                            if (OrderNumber != Convertor.ToString(drOrder["OrderNumber"]))
                            {
                                // Count is the caller's reference and grows by one per order
                                // number, including orders that later fail.
                                Count += 1;
                                // Header remarks are computed once per order from all rows of its
                                // batch, as described at GetRemarks.
                                Remarks = GetRemarks(dsCommon.Tables[0], Convertor.ToString(drOrder["BatchId"]));
                                if (fillmaster == true)
                                {
                                    // An order with no lines is dropped without saving. Otherwise
                                    // expressions and totals are recalculated before validation,
                                    // so blValidData sees the final amounts.
                                    if (dsBill.Tables[1].Rows.Count > 0)
                                    {
                                        objSalesOrder.blCalculateExpression(dsBill, 'S');
                                        objSalesOrder.blSetTotalForGrid();
                                        BrironexDataControls.DataSets.dsMessage dsMsg = objSalesOrder.blValidData();
                                        if (dsMsg.Messages.Count == 0)
                                        {
                                            // The batch ID is read before the column is removed,
                                            // because after removal the header row no longer holds
                                            // it.
                                            String SaveBatchId = dsBill.Tables[0].Rows[0]["BatchId"].ToString();
                                            // BatchId is taken off the header table before
                                            // blSaveData and added back afterwards. The save then
                                            // sees only the table's own columns, while the next
                                            // order can still record its batch.
                                            if (objSalesOrder.dsInvoice.Transaction.Columns.Contains("BatchId"))
                                            {
                                                objSalesOrder.dsInvoice.Transaction.Columns.Remove("BatchId");
                                            }

                                            ResultTrans = "";
                                            objSalesOrder.blSaveData(true, ref ResultTrans);
                                            // A non-empty ResultTrans is a save error. It is
                                            // appended to ErrorMessage on its own line, and the
                                            // batch is removed from DtBatchIDs so it is not
                                            // confirmed.
                                            if (!String.IsNullOrEmpty(ResultTrans))
                                            {
                                                ErrorMessage = ErrorMessage + ResultTrans + "\r\n";
                                                foreach (DataRow drSaveDel in DtBatchIDs.Select("BatchId='" + SaveBatchId + "'"))
                                                {
                                                    DtBatchIDs.Rows.Remove(drSaveDel);
                                                }
                                            }
                                            if (!objSalesOrder.dsInvoice.Transaction.Columns.Contains("BatchId"))
                                                objSalesOrder.dsInvoice.Transaction.Columns.Add("BatchId", typeof(String));
                                        }
                                        else
                                        {
                                            // Validation messages are written as XML after the
                                            // batch ID. WriteAllText overwrites the file, so only
                                            // the latest rejected order stays in it.
                                            String xml = "";
                                            xml = dsBill.Tables[0].Rows[0]["BatchId"].ToString() + System.Environment.NewLine + dsMsg.GetXml() + System.Environment.NewLine;
                                            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", xml);
                                            DataRow[] drRemove = DtBatchIDs.Select("BatchId='" + dsBill.Tables[0].Rows[0]["BatchId"].ToString() + "'");
                                            if (drRemove.Length > 0)
                                            {
                                                foreach (DataRow drDel in drRemove)
                                                {
                                                    DtBatchIDs.Rows.Remove(drDel);
                                                }
                                                DtBatchIDs.AcceptChanges();
                                            }
                                        }
                                    }
                                    // Clearing dsBill empties the header and the lines, so the
                                    // next order starts from a blank dataset.
                                    dsBill.Clear();
                                }
                                else
                                {
                                    // Orders that were not saved as sales orders are written to
                                    // the upload log with the SORD/O tag, and the log dataset is
                                    // then cleared.
                                    if (dtError.Tables[1].Rows.Count > 0)
                                    {
                                        objSalesOrder.blSetXMLUploadLog(dtError, true, objSystemDef.RegSrNo + "/" + Convertor.ToString(objSystemDef.BranchNo).PadLeft(2, '0'), "SORD/O", "W");
                                        dtError.Clear();
                                    }
                                }
                                OrderNumber = Convertor.ToString(drOrder["OrderNumber"]);
                                fillmaster = false;
                                // Only these three sources become sales orders. Any other value,
                                // including an empty one, takes the error-log path for the whole
                                // order.
                                if (Convertor.ToString(drOrder["Source"]) == "Retailer" || Convertor.ToString(drOrder["Source"]) == "Salesman" || Convertor.ToString(drOrder["Source"]) == "Distributor")
                                {
                                    fillmaster = true;
                                }

                                if (fillmaster == true)
                                {
                                    dr = dsBill.Tables[0].NewRow();
                                    dsBill.Tables[0].Rows.Add(dr);
                                    // New orders get PKInvID and EntryNo 0. FKLocationID is read
                                    // from the header after blGetSetSeriesInfo runs and is reused
                                    // for every line of the order.
                                    dr["PKInvID"] = 0;
                                    dr["FKSeriesID"] = PKSeriesID;
                                    objSalesOrder.blGetSetSeriesInfo(PKSeriesID);
                                    FKLocationID = Convertor.ToInt64(dr["FKLocationID"]);
                                    dr["EntryNo"] = 0;
                                    dr["EntryDate"] = DateTime.Now.Date;
                                    // BuyerCode is tried first as a local customer ID. If
                                    // blSetPartyDtl finds no party, BuyerID is looked up as a
                                    // customer UPC. Without a match, the order keeps party 0 and
                                    // stores BuyerID as its alias and BuyerCode as its name.
                                    if (Convertor.ToString(drOrder["BuyerCode"]) != "")
                                    {
                                        dr["FKPartyID"] = Convertor.ToString(drOrder["BuyerCode"]);
                                        objSalesOrder.blSetPartyDtl(objSalesOrder.dsParty, Convertor.ToInt64(dr["FKPartyID"]), FKLocationID);
                                        if (objSalesOrder.dsParty.Tables[0].Rows.Count > 0)
                                        { }
                                        else
                                        {
                                            DataSet dsUPCPart = objGeneral.blGetProdIDByUPCCode(Convertor.ToString(drOrder["BuyerID"]), 0, 'C');
                                            if (dsUPCPart.Tables.Count > 0 && dsUPCPart.Tables[0].Rows.Count > 0 && Convertor.ToInt64(dsUPCPart.Tables[0].Rows[0]["FKID"]) > 0)
                                            {
                                                dr["FKPartyID"] = Convertor.ToString(dsUPCPart.Tables[0].Rows[0]["FKID"]);
                                                objSalesOrder.blSetPartyDtl(objSalesOrder.dsParty, Convertor.ToInt64(dr["FKPartyID"]), FKLocationID);

                                            }
                                            else
                                            {
                                                dr["FKPartyID"] = 0;
                                                dr["PartyAlias"] = drOrder["BuyerID"];
                                                dr["Party"] = drOrder["BuyerCode"];
                                            }
                                        }
                                    }
                                    else if (Convertor.ToString(drOrder["BuyerID"]) != "")
                                    {
                                        DataSet dsUPCPart = objGeneral.blGetProdIDByUPCCode(Convertor.ToString(drOrder["BuyerID"]), 0, 'C');
                                        if (dsUPCPart.Tables.Count > 0 && dsUPCPart.Tables[0].Rows.Count > 0 && Convertor.ToInt64(dsUPCPart.Tables[0].Rows[0]["FKID"]) > 0)
                                        {
                                            dr["FKPartyID"] = Convertor.ToString(dsUPCPart.Tables[0].Rows[0]["FKID"]);
                                            objSalesOrder.blSetPartyDtl(objSalesOrder.dsParty, Convertor.ToInt64(dr["FKPartyID"]), FKLocationID);

                                        }
                                        else
                                        {
                                            dr["FKPartyID"] = 0;
                                            dr["PartyAlias"] = drOrder["BuyerID"];
                                            dr["Party"] = drOrder["BuyerCode"];
                                        }
                                    }

                                    // Party-linked salesman details are filled only when a party
                                    // was resolved.
                                    if (Convertor.ToInt64(dr["FKPartyID"]) > 0) { objSalesOrder.blSetPartyReferBy(); }

                                    // For salesman orders, the OrderBy name is matched against
                                    // refer-by names. Single quotes are doubled for the filter, so
                                    // a name like A'B is searched as A''B. A match sets the second
                                    // salesman fields.
                                    if (Convertor.ToString(drOrder["Source"]) == "Salesman")
                                    {
                                        if (drOrder["OrderBy"] != null && (Convertor.ToString(drOrder["OrderBy"]) != ""))
                                        {
                                            drSalesman = dsSalesman.Tables[0].Select("ReferBy='" + drOrder["OrderBy"]?.ToString().Replace("'", "''") + "'");
                                            if (drSalesman.Length > 0)
                                            {
                                                dr["FKReferByID2"] = drSalesman[0]["PKID"];
                                                dr["ReferBy2"] = drSalesman[0]["ReferBy"];
                                            }
                                        }
                                    }
                                    // Imported orders are saved as final, not draft, and dated
                                    // today with delivery today. GRNo holds "SP-" plus the service
                                    // order number, so order 1045 gives "SP-1045", and GRDate
                                    // keeps the original order date.
                                    dr["CustomerType"] = "R";
                                    dr["DraftMode"] = false;
                                    dr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                                    dr["PRINT_COUNT"] = 0;
                                    dr["DeliveryDate"] = DateTime.Now.Date;
                                    dr["GRNo"] = "SP-" + OrderNumber;
                                    dr["GRDate"] = Convertor.ToDateTime(drOrder["OrderDate"]).Date;
                                    dr["BatchId"] = Convertor.ToString(drOrder["BatchId"]);
                                    dr["Remarks"] = Remarks;
                                }
                                else
                                {
                                    // The error-log header uses -1 IDs and the registration/branch
                                    // key, built like FirmCode but without upper-casing RegSrNo.
                                    drMaster = dtError.Tables[0].NewRow();
                                    dtError.Tables[0].Rows.Add(drMaster);
                                    drMaster["ID"] = -1;
                                    drMaster["SeriesID"] = -1;
                                    drMaster["RGRegNo"] = objSystemDef.RegSrNo + "/" + Convertor.ToString(objSystemDef.BranchNo).PadLeft(2, '0');
                                    // Party resolution follows the same order as the sales order
                                    // path: BuyerCode first, then a customer UPC lookup on
                                    // BuyerID. Here SenderName is filled from the customer master
                                    // instead of party details.
                                    if (Convertor.ToString(drOrder["BuyerCode"]) != "")
                                    {
                                        drMaster["PartyID"] = Convertor.ToString(drOrder["BuyerCode"]);
                                        objCustomer.blGetUniqueData(Convertor.ToInt64(drMaster["PartyID"]), SystemClass.General.FormMode.Modify);
                                        if (objCustomer.dsParty.Transaction.Count > 0)
                                        {
                                            drMaster["SenderName"] = objCustomer.dsParty.Transaction[0].Party;
                                        }
                                        if (objSalesOrder.dsParty.Tables[0].Rows.Count > 0)
                                        { }
                                        else
                                        {
                                            DataSet dsUPCPart = objGeneral.blGetProdIDByUPCCode(Convertor.ToString(drOrder["BuyerID"]), 0, 'C');
                                            if (dsUPCPart.Tables.Count > 0 && dsUPCPart.Tables[0].Rows.Count > 0 && Convertor.ToInt64(dsUPCPart.Tables[0].Rows[0]["FKID"]) > 0)
                                            {
                                                drMaster["PartyID"] = Convertor.ToString(dsUPCPart.Tables[0].Rows[0]["FKID"]);
                                                objCustomer.blGetUniqueData(Convertor.ToInt64(drMaster["PartyID"]), SystemClass.General.FormMode.Modify);
                                                if (objCustomer.dsParty.Transaction.Count > 0)
                                                {
                                                    drMaster["SenderName"] = objCustomer.dsParty.Transaction[0].Party;
                                                }
                                            }
                                            else
                                            {
                                                drMaster["PartyID"] = 0;
                                                drMaster["PartyAlias"] = drOrder["BuyerID"];
                                                drMaster["SenderName"] = drOrder["BuyerCode"];
                                            }
                                        }
                                    }
                                    else if (Convertor.ToString(drOrder["BuyerID"]) != "")
                                    {
                                        DataSet dsUPCPart = objGeneral.blGetProdIDByUPCCode(Convertor.ToString(drOrder["BuyerID"]), 0, 'C');
                                        if (dsUPCPart.Tables.Count > 0 && dsUPCPart.Tables[0].Rows.Count > 0 && Convertor.ToInt64(dsUPCPart.Tables[0].Rows[0]["FKID"]) > 0)
                                        {
                                            drMaster["PartyID"] = Convertor.ToString(dsUPCPart.Tables[0].Rows[0]["FKID"]);
                                            objCustomer.blGetUniqueData(Convertor.ToInt64(drMaster["PartyID"]), SystemClass.General.FormMode.Modify);
                                            if (objCustomer.dsParty.Transaction.Count > 0)
                                            {
                                                drMaster["SenderName"] = objCustomer.dsParty.Transaction[0].Party;
                                            }

                                        }
                                        else
                                        {
                                            drMaster["PartyID"] = 0;
                                            drMaster["PartyAlias"] = drOrder["BuyerID"];
                                            drMaster["SenderName"] = drOrder["BuyerCode"];
                                        }
                                    }
                                    drMaster["EntryDate"] = Convertor.ToDateTime(drOrder["OrderDate"]).Date;
                                    drMaster["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                                    // The document number and the party document number both take
                                    // the service order number. EntryDate and PartyInvDate take
                                    // the order's date.
                                    drMaster["DocumentNo"] = drMaster["PartyDocumentNo"] = OrderNumber;
                                    drMaster["EntryDate"] = drMaster["PartyInvDate"] = Convertor.ToDateTime(drOrder["OrderDate"]).Date;
                                    drMaster["Remarks"] = Remarks;
                                }
                            }
                            // Each row of the current order adds one line to either the sales
                            // order or the error log, depending on the source chosen at the
                            // order's first row.
                            if (fillmaster == true)
                            {
                                BrironexDataControls.DataSets.drDetail dr2 = dsBill.Detail.GetNewRow();
                                dr2["ID"] = 0;
                                dr2["FKSeriesID"] = PKSeriesID;
                                dr2["FKLocationID"] = FKLocationID;
                                // A SupplierProductCode that converts to a positive number is
                                // tried as a local product ID. If the details call leaves
                                // NameToDisplay empty, the code is retried as a product UPC. If
                                // neither resolves, the line keeps product 0 with the code as
                                // alias and the buyer's product name.
                                if (Convertor.ToInt64(drOrder["SupplierProductCode"]) > 0)
                                {
                                    dr2["FKProdID"] = drOrder["SupplierProductCode"];
                                    objSalesOrder.blGetSetProductDetails(dr2, false, false, false, true, true, true);
                                    if (dr2["NameToDisplay"] == null || Convertor.ToString(dr2["NameToDisplay"]) == "")
                                    {
                                        DataSet dsUPCProd = objGeneral.blGetProdIDByUPCCode(Convertor.ToString(drOrder["SupplierProductCode"]), 0, 'P');
                                        if (dsUPCProd.Tables[0].Rows.Count > 0)
                                        {
                                            dr2["FKProdID"] = dsUPCProd.Tables[0].Rows[0]["FKID"];
                                            objSalesOrder.blGetSetProductDetails(dr2, false, false, false, true, true, true);
                                        }
                                        else
                                        {
                                            dr2["FKProdID"] = 0;
                                            dr2["Alias"] = drOrder["SupplierProductCode"];
                                            dr2["NameToDisplay"] = drOrder["BuyerProductName"];
                                        }
                                    }
                                }
                                else
                                {
                                    DataSet dsUPCProd = objGeneral.blGetProdIDByUPCCode(Convertor.ToString(drOrder["SupplierProductCode"]), 0, 'P');
                                    if (dsUPCProd.Tables[0].Rows.Count > 0)
                                    {
                                        dr2["FKProdID"] = dsUPCProd.Tables[0].Rows[0]["FKID"];
                                        objSalesOrder.blGetSetProductDetails(dr2, false, false, false, true, true, true);
                                    }
                                    else
                                    {
                                        dr2["FKProdID"] = 0;
                                        dr2["Alias"] = drOrder["SupplierProductCode"];
                                        dr2["NameToDisplay"] = drOrder["BuyerProductName"];
                                    }
                                }
                                dr2["Qty"] = Convertor.ToDecimal(drOrder["Quantity"]);
                                // Quantities use unit 1, and ModeForm is set to 0 for imported
                                // lines.
                                dr2["QtyUnit"] = '1';
                                dr2["FreeQty"] = Convertor.ToDecimal(drOrder["FreeQuantity"]);
                                dr2["FreeQtyUnit"] = '1';
                                dr2["ModeForm"] = 0;
                                // Line remarks drop CRLF and then drop the header remarks text.
                                // With a row remark of "Urgent\r\nCall first", the header gets
                                // "Call first" and the line keeps "Urgent".
                                drOrder["Remarks"] = Convertor.ToString(drOrder["Remarks"]).Replace("\r\n", "");
                                if (Remarks.Length > 0)
                                {
                                    drOrder["Remarks"] = Convertor.ToString(drOrder["Remarks"]).Replace(Remarks, "");
                                }
                                dr2["Remarks"] = drOrder["Remarks"];
                                dsBill.Tables[1].Rows.Add(dr2);
                            }
                            else
                            {
                                DataRow dr22 = dtError.Tables[1].NewRow();
                                dtError.Tables[1].Rows.Add(dr22);
                                dr22["ID"] = -1;
                                dr22["FKSeriesID"] = -1;
                                dr22["SrNo"] = dtError.Tables[1].Rows.IndexOf(dr22) + 1;
                                // When BuyerProductCode names an existing product, only the alias
                                // and name are copied. Otherwise a product UPC match supplies
                                // FKProdID, and no match sets it to 0. Rates and discounts for
                                // error-log lines are zero.
                                if (Convertor.ToInt64(drOrder["BuyerProductCode"]) > 0)
                                {
                                    DataSet dsPckCode = objProductMaster.blGetAllProductforiOrder(0, Convertor.ToInt64(drOrder["BuyerProductCode"]));
                                    if (dsPckCode.Tables.Count > 0 && dsPckCode.Tables[0].Rows.Count > 0)
                                    {
                                        dr22["Alias"] = drOrder["BuyerProductCode"];
                                        dr22["NameToDisplay"] = drOrder["BuyerProductName"];
                                    }
                                    else
                                    {
                                        DataSet dsLicron = objGeneral.blGetProdIDByUPCCode(Convertor.ToString(drOrder["BuyerProductCode"]), 0, 'P');
                                        if (dsLicron.Tables[0].Rows.Count > 0)
                                        {
                                            dr22["FKProdID"] = Convertor.ToInt64(dsLicron.Tables[0].Rows[0]["FKID"]);
                                            dr22["Alias"] = drOrder["BuyerProductCode"];
                                            dr22["NameToDisplay"] = drOrder["BuyerProductName"];
                                        }
                                        else
                                        {
                                            dr22["FKProdID"] = 0;
                                            dr22["Alias"] = drOrder["BuyerProductCode"];
                                            dr22["NameToDisplay"] = drOrder["BuyerProductName"];
                                        }
                                    }
                                }
                                else
                                {
                                    DataSet dsLicron = objGeneral.blGetProdIDByUPCCode(Convertor.ToString(drOrder["BuyerProductCode"]), 0, 'P');
                                    if (dsLicron.Tables[0].Rows.Count > 0)
                                    {
                                        dr22["FKProdID"] = Convertor.ToInt64(dsLicron.Tables[0].Rows[0]["FKID"]);
                                        dr22["Alias"] = drOrder["BuyerProductCode"];
                                        dr22["NameToDisplay"] = drOrder["BuyerProductName"];
                                    }
                                    else
                                    {
                                        dr22["FKProdID"] = 0;
                                        dr22["Alias"] = drOrder["BuyerProductCode"];
                                        dr22["NameToDisplay"] = drOrder["BuyerProductName"];
                                    }
                                }
                                dr22["Qty"] = Convertor.ToDecimal(drOrder["Quantity"]);
                                dr22["QtyUnit"] = '1';
                                dr22["FreeQty"] = Convertor.ToDecimal(drOrder["FreeQuantity"]);
                                dr22["FreeQtyUnit"] = '1';
                                dr22["MRP"] = dr22["MRPToPrint"] = 0;
                                dr22["Rate"] = 0;
                                dr22["RateUnit"] = '1';
                                dr22["ExciseType"] = 'N';
                                dr22["TradeDisc"] = 0;
                                dr22["SchemeDisc"] = 0;
                                dr22["SchemeDiscType"] = 'P';
                                dr22["LotDisc"] = 0;
                                drOrder["Remarks"] = Convertor.ToString(drOrder["Remarks"]).Replace("\r\n", "");
                                if (Remarks.Length > 0)
                                {
                                    drOrder["Remarks"] = Convertor.ToString(drOrder["Remarks"]).Replace(Remarks, "");
                                }
                                dr22["Remarks"] = drOrder["Remarks"];
                            }
                            // Each distinct batch ID is recorded once, on the first row that
                            // carries it.
                            DataRow[] dr1 = DtBatchIDs.Select("BatchId='" + Convertor.ToString(drOrder["BatchId"]) + "'");
                            if (dr1.Length == 0)
                            {
                                DataRow dr11 = DtBatchIDs.NewRow();
                                dr11["BatchID"] = Convertor.ToString(drOrder["BatchId"]);
                                DtBatchIDs.Rows.Add(dr11);
                            }

                        }
                        // The last order has no following number to trigger its flush, so the same
                        // save or log step runs once more after the loop.
                        if (fillmaster == true)
                        {
                            if (dsBill.Tables[1].Rows.Count > 0)
                            {
                                objSalesOrder.blCalculateExpression(dsBill, 'S');
                                objSalesOrder.blSetTotalForGrid();
                                BrironexDataControls.DataSets.dsMessage dsMsg = objSalesOrder.blValidData();
                                if (dsMsg.Messages.Count == 0)
                                {
                                    String SaveBatchId = dsBill.Tables[0].Rows[0]["BatchId"].ToString();
                                    if (objSalesOrder.dsInvoice.Transaction.Columns.Contains("BatchId"))
                                    {
                                        objSalesOrder.dsInvoice.Transaction.Columns.Remove("BatchId");
                                    }
                                    ResultTrans = "";
                                    objSalesOrder.blSaveData(true, ref ResultTrans);
                                    if (!String.IsNullOrEmpty(ResultTrans))
                                    {
                                        ErrorMessage = ErrorMessage + ResultTrans + "\r\n";
                                        foreach (DataRow drSaveDel in DtBatchIDs.Select("BatchId='" + SaveBatchId + "'"))
                                        {
                                            DtBatchIDs.Rows.Remove(drSaveDel);
                                        }
                                    }
                                }
                                else
                                {
                                    String xml = "";
                                    xml = dsBill.Tables[0].Rows[0]["BatchId"].ToString() + System.Environment.NewLine + dsMsg.GetXml() + System.Environment.NewLine;
                                    File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", xml);
                                    DataRow[] drRemove = DtBatchIDs.Select("BatchId='" + dsBill.Tables[0].Rows[0]["BatchId"].ToString() + "'");
                                    if (drRemove.Length > 0)
                                    {
                                        foreach (DataRow dr1 in drRemove)
                                        {
                                            DtBatchIDs.Rows.Remove(dr1);
                                        }
                                        DtBatchIDs.AcceptChanges();
                                    }
                                }
                            }
                            dsBill.Clear();
                        }
                        else
                        {
                            if (dtError.Tables[1].Rows.Count > 0)
                            {
                                objSalesOrder.blSetXMLUploadLog(dtError, true, objSystemDef.RegSrNo + "/" + Convertor.ToString(objSystemDef.BranchNo).PadLeft(2, '0'), "SORD/O", "W");
                                dtError.Clear();
                            }
                        }

                        // Every batch still listed is confirmed with one POST per batch. The
                        // confirm log file is rewritten on each call, so it keeps only the last
                        // one.
                        foreach (DataRow drBatch in DtBatchIDs.Rows)
                        {
                            if (Convertor.ToString(drBatch["BatchID"]) != "")
                            {
                                ConfirmDownload(strAction + "/api/EdxDownloads/ConfirmDownload", DeveloperID, UserID, Password, Convertor.ToString(drBatch["BatchID"]), "iOrder_ConfirmDownloadforOrders_Error");
                            }
                        }
                        // With alerts on, the success text is returned even if some orders failed.
                        // Those failures are reported through ErrorMessage.
                        if (IsShowAlert == true)
                        {
                            result = "Order Downloaded Successfully!";
                        }

                    }
                }
                else
                {
                    if (IsShowAlert == true)
                    {
                        result = "RecExst";
                    }
                }
            }
            else
            {
                if (IsShowAlert == true)
                {
                    result = downloadresult;
                }
            }
            return result;
        }

        /// <summary>
        /// Picks the header remarks for a batch from its rows. If the first row's remark contains
        /// CRLF, the text between the first CRLF and the next one is used. Otherwise the remark is
        /// kept only when every row of the batch has the same text, and it is cleared when any row
        /// differs. If no row matches, the result is an empty string.
        /// </summary>
        private String GetRemarks(DataTable dt, String BatchId)
        {
            String Remarks = "";
            var arrParty = dt.Select("BatchId='" + BatchId + "'");
            if (arrParty.Length > 0)
            {
                Remarks = Convertor.ToString(arrParty[0]["Remarks"]);
                String[] substr = Regex.Split(Remarks, "\r\n");
                if (Remarks.Contains("\r\n"))
                {
                    Remarks = substr[1];
                }
                else
                {
                    bool blRemarks = false;
                    foreach (DataRow dr1 in arrParty)
                    {
                        if (Remarks != Convertor.ToString(dr1["Remarks"]))
                        {
                            blRemarks = true;
                        }
                    }

                    if (blRemarks == true)
                    {
                        Remarks = "";
                    }
                }
            }
            return Remarks;
        }

        /// <summary>
        /// Downloads supplier invoices addressed to this user and records each bill in the purchase
        /// upload log rather than saving purchases directly. Rows are grouped by BillNumber in
        /// arrival order. Suppliers are matched by vendor UPC and products by product UPC. All
        /// batch IDs are confirmed after the final bill is logged.
        /// </summary>
        public string blJsonInvoicesToUser(String DeveloperID, String UserID, String Password, Boolean IsShowAlert)
        {
            string result = "";
            BL.Purchase.blPurchaseInvoice objPurchaseInvoice = new BL.Purchase.blPurchaseInvoice(ConnectionString, objSystemDef, objReturnTypes);
            BL.CommonUI.blVendorMaster objVendor = new CommonUI.blVendorMaster(ConnectionString, objSystemDef, objReturnTypes);

            DataSet dsCommon = new DataSet();
            string BillNumber="";
            DataRow[] drParams;
            Int64 Pkinvid = 0;
            DataSet dsInvoice;
            DataRow dr1, dr2;
            Int64 PID = 0;
            BrironexDataControls.DataSets.dsInvoiceList dsCommonInvoice = null;
            BrironexDataControls.DataSets.dsInvoiceList dsCommonInvoice2 = null;
            // The reply lands in iOrder_InvoicesToUser_Data.txt, which is the file opened next.
            String downloadresult = DownloadDataString(strAction + "/api/EdxDownloads/Invoices", objSystemDef.AWACSDevID, UserID, Password, "iOrder_InvoicesToUser");
            if (downloadresult == "")
            {
                String strFilePath = SystemClass.General.gblstrExecutableDir + "\\iOrder_InvoicesToUser_Data.txt";
                StreamReader streamReader = new StreamReader(strFilePath);
                String text = streamReader.ReadToEnd();
                streamReader.Close();
                if (text.Length > 0)
                {
                    // As in the order download, the bare array is wrapped as {"InvoiceO": ...} to
                    // fit InvoiceDownloadList.
                    text = "{\"InvoiceO\":" + text + "}";
                    InvoiceDownloadList body = Newtonsoft.Json.JsonConvert.DeserializeObject<InvoiceDownloadList>(text);
                    DataTable dt = new DataTable();
                    dt.Columns.Add("BillNumber", typeof(String));
                    dt.Columns.Add("BillDate", typeof(DateTime));
                    dt.Columns.Add("SupplierId", typeof(String));
                    dt.Columns.Add("BuyerProductCode", typeof(String));
                    dt.Columns.Add("SupplierProductCode", typeof(String));
                    dt.Columns.Add("SupplierProductName", typeof(String));
                    dt.Columns.Add("SupplierProductPack", typeof(String));
                    dt.Columns.Add("CompanyName", typeof(String));
                    dt.Columns.Add("MRP", typeof(Double));
                    dt.Columns.Add("Batch", typeof(String));
                    dt.Columns.Add("Expiry", typeof(DateTime));
                    dt.Columns.Add("Quantity", typeof(Double));
                    dt.Columns.Add("FreeQuantity", typeof(Double));
                    dt.Columns.Add("Rate", typeof(Double));
                    dt.Columns.Add("Amount", typeof(Double));
                    dt.Columns.Add("Discount", typeof(Double));
                    dt.Columns.Add("DiscountAmount", typeof(Double));
                    dt.Columns.Add("AddlScheme", typeof(Double));
                    dt.Columns.Add("AddlSchemeAmount", typeof(Double));
                    dt.Columns.Add("AddlDiscount", typeof(Double));
                    dt.Columns.Add("AddlDiscountAmount", typeof(Double));
                    dt.Columns.Add("DeductableBeforeDiscount", typeof(Double));
                    dt.Columns.Add("TaxableAmount", typeof(Double));
                    dt.Columns.Add("SGST", typeof(Double));
                    dt.Columns.Add("SGSTAmount", typeof(Double));
                    dt.Columns.Add("CGST", typeof(Double));
                    dt.Columns.Add("CGSTAmount", typeof(Double));
                    dt.Columns.Add("IGST", typeof(Double));
                    dt.Columns.Add("IGSTAmount", typeof(Double));
                    dt.Columns.Add("Cess", typeof(Double));
                    dt.Columns.Add("CessAmount", typeof(Double));
                    dt.Columns.Add("BaseSchemeQuantity", typeof(Double));
                    dt.Columns.Add("BaseSchemeFreeQuantity", typeof(Double));
                    dt.Columns.Add("PaymentDueDate", typeof(DateTime));
                    dt.Columns.Add("OrderNumber", typeof(String));
                    dt.Columns.Add("OrderSource", typeof(String));
                    dt.Columns.Add("BarCode", typeof(String));
                    dt.Columns.Add("Remarks", typeof(String));
                    dt.Columns.Add("NetInvoiceAmount", typeof(Double));
                    dt.Columns.Add("ReceivedOn", typeof(DateTime));
                    dt.Columns.Add("BatchId", typeof(Guid));
                    foreach (Invoices inv in body.InvoiceO)
                    {
                        DataRow dr11 = dt.NewRow();
                        dr11["BillNumber"] = inv.BillNumber;
                        dr11["BillDate"] = inv.BillDate;
                        dr11["SupplierId"] = inv.SupplierId;
                        dr11["BuyerProductCode"] = inv.BuyerProductCode;
                        dr11["SupplierProductCode"] = inv.SupplierProductCode;
                        dr11["SupplierProductName"] = inv.SupplierProductName;
                        dr11["SupplierProductPack"] = inv.SupplierProductPack;
                        dr11["CompanyName"] = inv.CompanyName;
                        dr11["MRP"] = inv.MRP;
                        dr11["Batch"] = inv.Batch;
                        dr11["Expiry"] = inv.Expiry;
                        dr11["Quantity"] = inv.Quantity;
                        dr11["FreeQuantity"] = inv.FreeQuantity;
                        dr11["Rate"] = inv.Rate;
                        dr11["Amount"] = inv.Amount;
                        dr11["Discount"] = inv.Discount;
                        dr11["DiscountAmount"] = inv.DiscountAmount;
                        dr11["AddlScheme"] = inv.AddlScheme;
                        dr11["AddlSchemeAmount"] = inv.AddlSchemeAmount;
                        dr11["AddlDiscount"] = inv.AddlDiscount;
                        dr11["AddlDiscountAmount"] = inv.AddlDiscountAmount;
                        dr11["DeductableBeforeDiscount"] = inv.DeductableBeforeDiscount;
                        dr11["TaxableAmount"] = inv.TaxableAmount;
                        dr11["SGST"] = inv.SGST;
                        dr11["SGSTAmount"] = inv.SGSTAmount;
                        dr11["CGST"] = inv.CGST;
                        dr11["CGSTAmount"] = inv.CGSTAmount;
                        dr11["IGST"] = inv.IGST;
                        dr11["IGSTAmount"] = inv.IGSTAmount;
                        dr11["Cess"] = inv.Cess;
                        dr11["CessAmount"] = inv.CessAmount;
                        dr11["BaseSchemeQuantity"] = inv.BaseSchemeQuantity;
                        dr11["BaseSchemeFreeQuantity"] = inv.BaseSchemeFreeQuantity;
                        dr11["PaymentDueDate"] = inv.PaymentDueDate;
                        dr11["OrderNumber"] = inv.OrderNumber;
                        dr11["OrderSource"] = inv.OrderSource;
                        dr11["BarCode"] = inv.BarCode;
                        dr11["Remarks"] = inv.Remarks;
                        dr11["NetInvoiceAmount"] = inv.NetInvoiceAmount;
                        dr11["ReceivedOn"] = inv.ReceivedOn;
                        dr11["BatchId"] = inv.BatchId;
                        dt.Rows.Add(dr11);
                    }
                    dsCommon.Tables.Add(dt);

                    DataTable DtBatchIDs = new DataTable();
                    DtBatchIDs.Columns.Add(new DataColumn("BatchID"));

                    if (dsCommon.Tables[0].Rows.Count > 0)
                    {
                        BrironexDataControls.DataSets.dsCommon dsConvert = new BrironexDataControls.DataSets.dsCommon();
                        dsConvert.DataSetName = "NewDataSet";
                        // A full copy of the downloaded rows is written as XML to a temp folder
                        // under the executable directory. WriteXml throws if that folder does not
                        // exist.
                        dsCommon.WriteXml(SystemClass.General.gblstrExecutableDir + "\\BrironexTemp\\XMLDownloadPurInvTran.xml");
                        foreach (DataRow drInvoice in dsCommon.Tables[0].Rows)
                        {
                            // A new bill number first logs the previous bill with the SINV/B tag,
                            // if it has lines, and clears dsConvert. It then starts a header row
                            // for the new bill.
                            if (BillNumber != Convertor.ToString(drInvoice["BillNumber"]))
                            {
                                if (dsConvert.Tables[1].Rows.Count > 0)
                                {
                                    objPurchaseInvoice.blSetXMLUploadLog(dsConvert, true, objSystemDef.RegSrNo + "/" + Convertor.ToString(objSystemDef.BranchNo).PadLeft(2, '0'), "SINV/B", "W");
                                    dsConvert.Clear();
                                }

                                BillNumber = Convertor.ToString(drInvoice["BillNumber"]);
                                dr1 = dsConvert.Tables[0].NewRow();
                                dsConvert.Tables[0].Rows.Add(dr1);
                                dr1["ID"] = -1;
                                dr1["SeriesID"] = -1;
                                dr1["RGRegNo"] = objSystemDef.RegSrNo + "/" + Convertor.ToString(objSystemDef.BranchNo).PadLeft(2, '0');

                                // SupplierID is read although the column is named SupplierId.
                                // DataTable column lookup ignores case when the name is
                                // unambiguous, so this finds it. A vendor UPC match supplies
                                // PartyID and the vendor master's name. Otherwise PartyID is 0 and
                                // the raw supplier ID becomes the sender name.
                                DataSet dsUPCPart = objGeneral.blGetProdIDByUPCCode(Convertor.ToString(drInvoice["SupplierID"]), 0, 'V');
                                if (dsUPCPart.Tables.Count > 0 && dsUPCPart.Tables[0].Rows.Count > 0 && Convertor.ToInt64(dsUPCPart.Tables[0].Rows[0]["FKID"]) > 0)
                                {
                                    dr1["PartyID"] = dsUPCPart.Tables[0].Rows[0]["FKID"];
                                    objVendor.blGetUniqueData(Convertor.ToInt64(dr1["PartyID"]), SystemClass.General.FormMode.Modify);
                                    if (objVendor.dsParty.Transaction.Count > 0)
                                    {
                                        dr1["SenderName"] = objVendor.dsParty.Transaction[0].Party;
                                    }
                                }
                                else
                                {
                                    dr1["PartyID"] = 0;
                                    dr1["SenderName"] = drInvoice["SupplierID"];
                                }

                                dr1["EntryDate"] = Convertor.ToDateTime(drInvoice["BillDate"]).Date;
                                dr1["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                                dr1["DocumentNo"] = dr1["PartyDocumentNo"] = BillNumber;
                                dr1["EntryDate"] = dr1["PartyInvDate"] = Convertor.ToDateTime(drInvoice["BillDate"]).Date;
                                // The net amount and credit date come from the row that opened the
                                // bill, so later rows of the same bill do not change them.
                                dr1["NetAmt"] = drInvoice["NetInvoiceAmount"];
                                dr1["CreditDate"] = drInvoice["PaymentDueDate"];
                            }

                            dr2 = dsConvert.Tables[1].NewRow();
                            dsConvert.Tables[1].Rows.Add(dr2);
                            dr2["ID"] = -1; dr2["FKSeriesID"] = -1;
                            dr2["SrNo"] = dsConvert.Tables[1].Rows.IndexOf(dr2) + 1;
                            // BuyerProductCode is resolved only as a product UPC. With no match,
                            // FKProdID is left unset, and only the supplier's code and name
                            // identify the line.
                            if (Convertor.ToString(drInvoice["BuyerProductCode"]) != "")
                            {
                                DataSet dsUPCProd = objGeneral.blGetProdIDByUPCCode(Convertor.ToString(drInvoice["BuyerProductCode"]), 0, 'P');
                                PID = 0;
                                if (dsUPCProd.Tables[0].Rows.Count > 0)
                                {
                                    PID = Convertor.ToInt64(dsUPCProd.Tables[0].Rows[0]["FKID"]); dr2["FKProdID"] = PID;
                                }
                            }
                            dr2["Alias"] = drInvoice["SupplierProductCode"];
                            dr2["NameToDisplay"] = drInvoice["SupplierProductName"];
                            dr2["Qty"] = Convertor.ToDecimal(drInvoice["Quantity"]);
                            dr2["QtyUnit"] = '1';
                            dr2["FreeQty"] = Convertor.ToDecimal(drInvoice["FreeQuantity"]);
                            dr2["FreeQtyUnit"] = '1';
                            // MRP and batch are stored both as values and as print values. Rate
                            // and discounts come straight from the service line, with
                            // AddlDiscountAmount used as the lot discount.
                            dr2["MRPToPrint"] = dr2["MRP"] =Convertor.ToDecimal( drInvoice["MRP"]);
                            dr2["BatchToPrint"] = dr2["Batch"] = Convertor.ToString(drInvoice["Batch"]);
                            dr2["ExpiryDate"] = drInvoice["Expiry"];
                            dr2["Rate"] = Convertor.ToDecimal(drInvoice["Rate"]);
                            dr2["RateUnit"] = '1';
                            dr2["ExciseType"] = 'N';
                            dr2["TradeDisc"] = Convertor.ToDecimal(drInvoice["Discount"]);
                            dr2["SchemeDisc"] = Convertor.ToDecimal(drInvoice["AddlScheme"]);
                            dr2["SchemeDiscType"] = 'P';
                            dr2["LotDisc"] = Convertor.ToDecimal(drInvoice["AddlDiscountAmount"]);
                            DataRow[] dr3 = DtBatchIDs.Select("BatchId='" + Convertor.ToString(drInvoice["BatchId"]) + "'");
                            if (dr3.Length == 0)
                            {
                                DataRow dr4 = DtBatchIDs.NewRow();
                                dr4["BatchID"] = Convertor.ToString(drInvoice["BatchId"]);
                                DtBatchIDs.Rows.Add(dr4);
                            }
                        }
                        // The last bill is logged here, and only then are batches confirmed. An
                        // exception before this point leaves every downloaded batch unconfirmed.
                        if (dsConvert.Tables[1].Rows.Count > 0)
                        {
                            objPurchaseInvoice.blSetXMLUploadLog(dsConvert, true, objSystemDef.RegSrNo + "/" + Convertor.ToString(objSystemDef.BranchNo).PadLeft(2, '0'), "SINV/B", "W");
                            foreach (DataRow drBatch in DtBatchIDs.Rows)
                            {
                                if (Convertor.ToString(drBatch["BatchID"]) != "")
                                {
                                    ConfirmDownload(strAction + "/api/EdxDownloads/ConfirmDownload", DeveloperID, UserID, Password, Convertor.ToString(drBatch["BatchID"]), "iOrder_Download_Confirm_Invoice_Error");
                                }
                            }
                        }
                    }
                    // With alerts on, the success text is returned whenever the reply was
                    // non-empty, even if it held no rows.
                    if (IsShowAlert == true) { result = "Invoice To User Updated Successfully!"; }
                }
                else
                {
                    if (IsShowAlert == true) { result = "RecExst"; }
                }
            }
            else
            {
                if (IsShowAlert == true) { result = downloadresult; }
            }
            return result;
        }

        /// <summary>
        /// Posts one JSON batch. It returns an empty string on success, the service's Message when
        /// Status is "Fail", or the exception text when the request or reply handling throws.
        /// Credentials are sent as escaped query parameters, so an ampersand in a password goes out
        /// as %26. Each call appends a time-stamped entry with the raw reply or the exception to
        /// UploadFileName.txt.
        /// </summary>
        public string UploadData(string IOrderURL, String DeveloperID, String UserID, String Password, String DataString, String UploadFileName)
        {
            StreamReader reader;
            string method = "POST";
            String strFT = "";
            String respResult = "";
            try
            {
                string paramStr = "?DeveloperID=" + Uri.EscapeDataString(DeveloperID ?? "") + "&UserID=" + Uri.EscapeDataString(UserID ?? "") + "&Password=" + Uri.EscapeDataString(Password ?? "");
                var req = (HttpWebRequest)WebRequest.Create(IOrderURL + paramStr);
                req.Accept = "application/json";
                req.ContentType = "application/json";
                req.Method = method;
                // The timeout is in milliseconds, so 1,000,000 is about 16.7 minutes.
                req.Timeout = 1000000;

                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(DataString);

                // ContentLength is the UTF-8 byte count, not the string length, so non-ASCII
                // characters are counted correctly.
                req.ContentLength = byteArray.Length;
                Stream stream = req.GetRequestStream();
                stream.Write(byteArray, 0, byteArray.Length);

                WebResponse resp = req.GetResponse();
                reader = new StreamReader(resp.GetResponseStream());
                String response = reader.ReadToEnd();
                reader.Close();
                stream.Close();
                // Any status other than "Fail" counts as success. A reply that does not
                // deserialize to an object makes the Status read throw, and the catch below
                // returns that as failure text.
                iOrderResponse respResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<iOrderResponse>(response);
                if (respResponse.Status == "Fail")
                {
                    respResult = respResponse.Message;
                }
                strFT = strFT + response;
            }
            catch (Exception ex)
            {
                respResult = ex.ToString();
                strFT = strFT + ex.ToString();
            }
            TextWriter tw;
            // The file is opened in append mode, so the truncation each caller does at the start
            // of a run decides how far back this log goes.
            tw = new StreamWriter(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", true);
            tw.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + strFT);
            tw.Close();
            return respResult;
        }

        /// <summary>
        /// Sends a GET to a download endpoint and writes the raw reply to
        /// DownloadFileName_Data.txt. It returns an empty string on success or the exception text
        /// on failure. The _Error.txt file is rewritten on every call with either the reply or the
        /// exception. On failure the data file is not touched, which is why callers read it only
        /// after an empty return.
        /// </summary>
        public string DownloadDataString(string IOrderURL, String DeveloperID, String UserID, String Password, String DownloadFileName)
        {
            String ReturnValue = "";
            String strFT = "";
            DataSet dsCommon = new DataSet();
            StreamReader streamReader;
            Response objResponse = new Response();
            string method = "GET";
            string FilePathData = "";
            string FilePathLog = "";
            String strFilePath;

            try
            {
                string paramStr = "?DeveloperID=" + Uri.EscapeDataString(DeveloperID ?? "") + "&UserID=" + Uri.EscapeDataString(UserID ?? "") + "&Password=" + Uri.EscapeDataString(Password ?? "");
                var req = (HttpWebRequest)WebRequest.Create(IOrderURL + paramStr);
                req.Accept = "application/json";
                req.ContentType = "application/json";
                req.Method = method;
                // 600,000 ms is ten minutes.
                req.Timeout = 600000;
                WebResponse resp = req.GetResponse();
                streamReader = new StreamReader(resp.GetResponseStream());
                String response = streamReader.ReadToEnd();
                streamReader.Close();
                strFilePath = SystemClass.General.gblstrExecutableDir + "\\" + DownloadFileName + "_Data.txt";
                // Overwrites any earlier download, so the data file always holds the latest
                // successful reply.
                File.WriteAllText(strFilePath, response);
                strFT = response;
            }
            catch (Exception ex)
            {
                ReturnValue = ex.ToString();
                strFT = strFT + ex.ToString();
            }

            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + DownloadFileName + "_Error.txt", strFT);
            return ReturnValue;
        }

        /// <summary>
        /// Tells the service one batch was processed by posting an empty body with only BatchID in
        /// the query, and no credentials. The URL, the reply or the exception is written to
        /// UploadFileName.txt, overwriting it. The same text is returned, so an empty string does
        /// not signal success here.
        /// </summary>
        public string ConfirmDownload(string IOrderURL, String DeveloperID, String UserID, String Password, String BatchID, String UploadFileName)
        {
            StreamReader reader;
            string method = "POST";
            String strFT = "";
            try
            {
                string paramStr = "?BatchID=" + Uri.EscapeDataString(BatchID ?? "");
                
                var req = (HttpWebRequest)WebRequest.Create(IOrderURL + paramStr);
                req.ContentType = "application/json";
                req.Method = method;
                req.ContentLength = 0;

                // The full request URL is logged before sending, so the log shows which batch was
                // attempted even when the call throws.
                strFT = strFT + Environment.NewLine + IOrderURL+paramStr + Environment.NewLine;

                WebResponse resp = req.GetResponse();
                reader = new StreamReader(resp.GetResponseStream());
                String response = reader.ReadToEnd();
                reader.Close();
                strFT = strFT + response;
            }
            catch (Exception ex)
            {
                strFT = strFT + ex.ToString();
            }

            File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + UploadFileName + ".txt", strFT);
            return strFT;
        }
        #endregion
        /// <summary>
        /// Runs uspInvToBeDeliveredGet for the current user. Column names and values are matched by
        /// position.
        /// </summary>
        public System.Data.DataSet blDeliveryget()
        {
            string[] ColName = new string[]{
                    "FKUserID"
                };
            object[] ColData = new object[] { objSystemDef.UserID };
            return GlobalConnection.GetDataSet("uspInvToBeDeliveredGet", ColName, ColData, this.ConnectionString);
        }

        #region iOrder Log
        /// <summary>
        /// Writes a sync log entry for a transaction alias with the time the run started. The
        /// upload routines use SINV, PORD or INVD and call it only after a fully successful run or
        /// when there was nothing to send.
        /// </summary>
        public System.Data.DataSet iOrderLogAddupd(DateTime FromDate, String TranAlias)
        {
            string[] ColName = new string[] {
                    "FromDate"
                    , "TranAlias"
        };
            object[] ColData = new object[] {
                    FromDate
                    , TranAlias
        };

            return GlobalConnection.GetDataSet("uspiOrderLogAddUpd", ColName, ColData, this.ConnectionString);
        }

        /// <summary>
        /// Returns the stored UPC map for one master type. The callers in this class pass 'C', 'P'
        /// or 'V' with FKID 0 and an empty UPC, then read the Code and UPC columns from the first
        /// table.
        /// </summary>
        public System.Data.DataSet bliOrderGetAllIDs(char Type, Int64 FKID, String UPC)
        {
            string[] ColName = new string[] {
                    "Type"
                    , "FKID"
                    , "UPC"
        };
            object[] ColData = new object[] {
                    Type
                    , FKID
                    , UPC
        };

            return GlobalConnection.GetDataSet("uspiOrderGetAllIDs", ColName, ColData, this.ConnectionString);
        }

        /// <summary>
        /// Sends the whole UPC list in a single call, as the dataset's XML together with the master
        /// type.
        /// </summary>
        public void blUPCAddUpd(char Type, DataSet dsUPCList)
        {
            string[] ColName = new string[] {
                    "AddData"
                    , "MasterType"
        };
            object[] ColData = new object[] {
                    dsUPCList.GetXml()
                    , Type
        };
            GlobalConnection.ExecuteSP("uspUPCAddUpd", ColName, ColData, this.ConnectionString);
        }

        /// <summary>
        /// Reads the last-upload row for the current user. Callers take its LastUpload column from
        /// the first row when one exists.
        /// </summary>
        public System.Data.DataSet blGetiOrderDate()
        {
            string[] ColName = new string[]{
			"FKUserID"
		};
            object[] ColData = new object[] { SystemClass.General.objSystemDef.UserID };
            return GlobalConnection.GetDataSet("uspGetiOrderDate", ColName, ColData, this.ConnectionString);
        }
        #endregion
        /// <summary>
        /// Appends the text plus a newline and creates the file if needed. Callers truncate the
        /// file at the start of each run, so it holds one line per batch sent in that run.
        /// </summary>
        public void JsonWrite(String FileName, String str) {

            TextWriter tw;
            tw = new StreamWriter(FileName, true);
            tw.WriteLine(str);
            tw.Close();
        }

    }
}
