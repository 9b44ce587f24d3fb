/*
 * Synchronises local customer, product, receivable and sales-order data with the Retailio
 * distributor-store web service. blUploadRetailio is the entry point: it loads the stored settings
 * into the class fields, checks the licence password, then runs either the order import, the
 * order-status upload or the chosen export steps. Each export method turns DataSet rows into JSON,
 * writes a copy under ExportPath, and sends it in batches sized by DefaultRowCount through
 * UploadData or OutstandingUploadData. Those upload helpers use the bearer Token held in a field,
 * so blRestoreRegParameters must run before any network call. Every web call also overwrites a
 * plain-text log beside the executable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Data;
using Newtonsoft.Json;
using C1.C1Zip;
using SystemClass;


namespace BL.Utilities
{
    /// <summary>
    /// Holds the integration settings as instance fields; the sync methods read these fields rather
    /// than taking them as arguments.
    /// </summary>
    class blRetailio : blBase
    {
        /// <summary>
        /// Shared helper used to read and write the stored parameter rows and to look up voucher
        /// series.
        /// </summary>
        BL.Main.blGeneral objblGeneral;
        /// <summary>
        /// Firm key built from the registration serial and a two-digit branch, e.g. serial "ab12"
        /// and branch 3 give "AB12/03"; it is appended to "Retailio" to name the stored parameter
        /// set.
        /// </summary>
        string FirmCode;


        /// <summary>
        /// Base address that every endpoint path in this class is appended to.
        /// </summary>
        const string RetailioDomain = "https://distributor-store.svc.retailio.in";
        string ClientId = "";
        /// <summary>
        /// Folder for the JSON and zip copies of each upload; set by blRestoreRegParameters, so it
        /// is empty until settings are restored.
        /// </summary>
        string ExportPath = "";
        /// <summary>
        /// Folder where downloaded order data is written and then read back; also set during
        /// restore.
        /// </summary>
        string ImportPath = "";
        /// <summary>
        /// XML text of a DataSet listing products to export; null means no filter, and restore
        /// turns a stored empty string into null.
        /// </summary>
        string ProductFilter = null;
        /// <summary>
        /// Not assigned anywhere in this class, so blGetProdList always receives null for it.
        /// </summary>
        string LocationFilter = null;

        /// <summary>
        /// Batch threshold for every upload loop and also the switch between POST and PUT in
        /// UploadData; restore sets it to 100000 for "All" or a blank count, otherwise it stays
        /// 10000 unless a count is stored.
        /// </summary>
        int DefaultRowCount = 10000;

        /// <summary>
        /// Sales-order series used for imported orders; the import method reads its own copy from
        /// the stored parameters instead of this field.
        /// </summary>
        long OrderSeriesID = 0;

        /// <summary>
        /// These fields are filled by reference in blUploadRetailio and are then reused when
        /// blCheckPassword saves refreshed credentials.
        /// </summary>
        string StockistName = "";
        string Station = "";
        string StockistCode = "";
        DateTime ValidTill = DateTime.Now.Date;
        string RetailioPassword = "";
        string ProductCount = "";
        /// <summary>
        /// Bearer token sent with every request; it stays empty, and requests go out
        /// unauthenticated, unless settings were restored first.
        /// </summary>
        string Token = "";

        /// <summary>
        /// Relies on the connection string and system definition already held by the base class
        /// when it is built without arguments.
        /// </summary>
        public blRetailio()
        {
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
        }
        /// <summary>
        /// Passes the connection details to the base class, then derives FirmCode and the helper
        /// from the same system definition.
        /// </summary>
        public blRetailio(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
                        : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
        }

        #region Password

        /// <summary>
        /// Returns true when the typed password equals one regenerated from the registration
        /// details, stockist code and validity date. If that fails, it asks the registration web
        /// service for a current password and date, checks that pair the same way, and saves it on
        /// success.
        /// </summary>
        public bool blCheckPassword(string TypedPass, string StockistCode, DateTime ValidTill)
        {
            bool IsSuccess = false;
            int TotalMonth = 1;
            string LicFor = "RETALO1.1";
            string StationCode = "1";

            // Grace period: once today is more than 30 days past ValidTill the typed password is
            // cleared, so the local check cannot succeed and only the online refresh can.
            if (General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
            {
                //if after valid date 
                TypedPass = "";
            }

            // Form number prefix with a two-digit branch, e.g. branch 3 gives "R/03/".
            string FormNo = "R/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "/";
            string CustomerName = objSystemDef.RegTo;
            // Removes "M/S" from the registered name, e.g. "ABC M/S XYZ" has pos 4 and becomes
            // "ABC" + " " + " XYZ" = "ABC  XYZ"; when the name starts with "M/S" only the tail is
            // kept, with a leading space.
            int pos = CustomerName.IndexOf("M/S");
            if (pos != -1)
            {
                CustomerName = (pos > 0 ? CustomerName.Substring(0, pos - 1) : "") + " " + CustomerName.Substring(pos + 3);
            }
            // Each Replace halves runs of double spaces, so three passes collapse runs of up to
            // eight spaces into one; the name must match the registration data exactly for the
            // generated password to match.
            CustomerName = CustomerName.Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");


            // With no stockist code or no typed password the local check is skipped and IsSuccess
            // stays false.
            if (!string.IsNullOrEmpty(StockistCode) && !string.IsNullOrEmpty(TypedPass))
            {
                // The licence key is the form number plus stockist code padded to 16 characters
                // with '0', e.g. "R/03/AB12" becomes "R/03/AB120000000"; ValidTill is passed both
                // as the start and as the end date.
                string Password = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, CustomerName, objSystemDef.RegAddress,
                    objSystemDef.RegStation, (FormNo + StockistCode).PadRight(16, '0'), StationCode, LicFor,
                    "", ValidTill, TotalMonth.ToString(), ValidTill, objSystemDef.RegBrand, "", "", false);
                // Both sides are trimmed, so surrounding spaces in the typed password do not cause
                // a mismatch.
                if (!string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(TypedPass) && Password.Trim() == TypedPass.Trim())
                {
                    IsSuccess = true;
                }
            }
            
            #region Auto Refresh

            //Password Expired, so check with BRIRONEX server
            if (IsSuccess == false && !string.IsNullOrEmpty(StockistCode))
            {
                // Any failure here, such as no network, is swallowed and leaves the result false,
                // so a password check never throws.
                try  //occurs if internet not available
                {
                    //it will return password if type password is correct
                    var objWebService = GetWebService();
                    // The service reply is read as "password;validTill"; an empty reply or one
                    // without a ';' leaves the result false.
                    string strValue = objWebService.wsGetClientIntgPWD(objSystemDef.RegSrNo, "RET", "BRIRONEX", "BRIRONEX");
                    if (strValue != "")
                    {
                        string[] intgPass = strValue.Split(';');
                        if (intgPass.Length > 1)
                        {
                            // From here TypedPass and ValidTill hold the server values and no
                            // longer the caller's.
                            TypedPass = GeneralClass.BrironexConvert.ToString(intgPass[0]);
                            ValidTill = GeneralClass.BrironexConvert.ToDateTime(intgPass[1]);

                            // The same 30-day grace rule is applied to the server's date, so an
                            // expired server password is rejected too.
                            if (General.gbldtCurrentDate > ValidTill.AddDays(30).Date) //UpdateSaftyDays
                            {
                                //if after valid date 
                                TypedPass = "";
                            }

                            if (!string.IsNullOrEmpty(TypedPass))
                            {
                                // Regenerated with the server's ValidTill, so a renewed date
                                // produces a new expected password.
                                string Password = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo, CustomerName, objSystemDef.RegAddress,
                                    objSystemDef.RegStation, (FormNo + StockistCode).PadRight(16, '0'), StationCode, LicFor,
                                    "", ValidTill, TotalMonth.ToString(), ValidTill, objSystemDef.RegBrand, "", "", false);
                                if (!string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(TypedPass) && Password.Trim() == TypedPass.Trim())
                                {
                                    //save new data
                                    DateTime FromDate = DateTime.Now.Date;
                                    DateTime UpToDate = DateTime.Now.Date;

                                    // Saves the refreshed password and date together with the
                                    // field values for name, station, token, paths, filter and
                                    // series, so those fields must already hold restored settings
                                    // or they are saved empty.
                                    blSaveRegParameters(StockistName, Station, StockistCode, ValidTill, Token,
                                                    TypedPass, ExportPath, ImportPath, ProductFilter, FromDate, UpToDate, OrderSeriesID);

                                    IsSuccess = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) { IsSuccess = false; }
            }
            #endregion
            // False means neither the stored password nor the server's password matched.
            return IsSuccess;
        }

        #endregion
        #region GetandSave
        /// <summary>
        /// Writes all settings as name/value pairs under "Retailio" plus FirmCode; the two arrays
        /// are matched by position, so a name and its value must be added at the same index.
        /// </summary>
        public void blSaveRegParameters(string StockistName, string Station, string StockistCode, DateTime ValidTill,
                                       string Token, string RetailioPassword, string ExportPath, string ImportPath,
                                       string ProductFilter, DateTime FromDate, DateTime UpToDate, long OrderSeriesID)
        {

            string[] ParameterNames = new string[] { "StockistName", "Station", "StockistCode", "ValidTill", "Token",
                                                "RetailioPassword", "ExportPath", "ImportPath","ProductFilter","FromDate","UpToDate", "OrderSeriesID" };
            object[] ParameterValues = new object[] { StockistName, Station, StockistCode, ValidTill, Token,
                                                RetailioPassword, ExportPath, ImportPath, ProductFilter, FromDate, UpToDate, OrderSeriesID};

            // FromDate and UpToDate are stored along with the rest, but restore ignores them
            // because it has no case for those names.
            objblGeneral.blSetRptParameter(ParameterNames, ParameterValues, "Retailio" + FirmCode, true);
        }

        /// <summary>
        /// Reads the stored settings back into the ref arguments, trying the firm-specific set
        /// first and the plain "Retailio" set when that set has no rows.
        /// </summary>
        public void blRestoreRegParameters(ref string StockistName, ref string Station, ref string StockistCode, ref DateTime ValidTill,
                                 ref string Token, ref string RetailioPassword, ref string ExportPath, ref string ImportPath,
                                 ref string ProductFilter, ref string ProductCount, ref long OrderSeriesID, ref string ExportSaleRateAs)
        {
            // A local helper that shadows the field of the same name.
            BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);

            DataSet ds = new DataSet();
            // Fallback order matters: a firm-specific set, even a partial one, fully hides the
            // plain set.
            ds = objblGeneral.GetRptParameter("Retailio" + FirmCode, 0);
            if (ds.Tables[0].Rows.Count == 0)
                ds = objblGeneral.GetRptParameter("Retailio", 0);

            if (ds.Tables[0].Rows.Count > 0)
            {
                // Each row holds one name/value pair; names without a case here are ignored and
                // leave their ref argument unchanged.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string ParameterValue = GeneralClass.BrironexConvert.ToString(ds.Tables[0].Rows[i]["ParameterValue"]);
                    switch (GeneralClass.BrironexConvert.ToString(ds.Tables[0].Rows[i]["ParameterName"]))
                    {
                        case "StockistName":
                            StockistName = ParameterValue;
                            break;
                        case "Station":
                            Station = ParameterValue;
                            break;
                        case "StockistCode":
                            StockistCode = ParameterValue;
                            break;
                        case "Token":
                            Token = ParameterValue;
                            break;
                        case "RetailioPassword":
                            RetailioPassword = ParameterValue;
                            break;
                        case "ExportPath":
                            // Also written straight to the field so the export methods see the
                            // path even when the caller passes its own variables.
                            ExportPath = this.ExportPath = ParameterValue;
                            break;
                        case "ImportPath":
                            ImportPath = this.ImportPath = ParameterValue;
                            break;
                        case "ProductFilter":
                            ProductFilter = ParameterValue;
                            // An empty stored filter becomes null, which sends blProdcutSync down
                            // its no-filter branch.
                            if (ProductFilter == "")
                            {
                                ProductFilter = null;
                            }
                            break;
                        case "OrderSeriesID":
                            OrderSeriesID = GeneralClass.BrironexConvert.ToInt64(ParameterValue);
                            break;
                        // Besides returning the text, this case sets the class's batch size;
                        // Convert.ToInt16 only accepts whole numbers up to 32767, and a count of
                        // 100000 also makes UploadData use POST for products and customers.
                        case "ProductCount":
                            ProductCount = ParameterValue;
                            if (ProductCount == null || ProductCount == "" || ProductCount == "All")
                                DefaultRowCount = 100000;
                            else
                                DefaultRowCount = Convert.ToInt16(ProductCount);
                            break;
                        case "ValidTill":
                            ValidTill = GeneralClass.BrironexConvert.ToDateTime(ParameterValue);
                            break;
                        case "ExportSaleRateAs":
                            ExportSaleRateAs = GeneralClass.BrironexConvert.ToString(ParameterValue);
                            break;


                    }

                }
            }
        }
        #endregion
        /// <summary>
        /// Single entry point for a sync run; it returns a status code such as "Password",
        /// "ImpComp", "UpdOrdSts" or "ExpSucc", or the text of the last error seen, while
        /// ErrorMessage carries detailed error text.
        /// </summary>
        public string blUploadRetailio(DateTime FromDate, DateTime UpToDate, bool ExportProduct, bool ExportCustomer, bool ExportOutstanding, bool ImportSaleOrder, bool UploadOrderStatus, bool UploadOrderDelivered, bool ShowAlert, ref string ErrorMessage, ref long Count, string ExportSaleRateAs)
        {
            string strErrMsg = "";
            // Passing the fields by reference fills them, so Token, the paths and the batch size
            // are set before any web call below.
            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref ValidTill, ref Token,
             ref RetailioPassword, ref ExportPath, ref ImportPath, ref ProductFilter, ref ProductCount, ref OrderSeriesID, ref ExportSaleRateAs);

            // The password and its date come from the just-restored settings, and a server refresh
            // may save new ones.
            if (blCheckPassword(RetailioPassword, StockistCode, ValidTill))
            {

                // The three modes exclude each other: import wins over the order-status upload,
                // which wins over the export steps.
                if (ImportSaleOrder)
                {
                    strErrMsg = blImportSalesOrderWithReferBy(ShowAlert, ref ErrorMessage, ref Count);
                    if (ShowAlert && ErrorMessage == "" && strErrMsg == "")
                    {
                        strErrMsg = "ImpComp"; //ImportCompleted
                    }
                }
                else if (UploadOrderStatus)
                {
                    strErrMsg = blUploadOrderStatus(FromDate, UpToDate, ShowAlert, ref ErrorMessage);
                    if (ShowAlert && ErrorMessage == "" && strErrMsg == "")
                    {
                        strErrMsg = "UpdOrdSts"; //Sale orders status updated.
                    }

                }
                else //Export
                {
                    // Export steps run in this order and each overwrites strErrMsg and
                    // ErrorMessage, so the result reflects the last step that ran.
                    if (ExportProduct == true)
                    { strErrMsg = blProdcutSync(FromDate, UpToDate, ProductFilter, ProductCount, ShowAlert, ref ErrorMessage, ExportSaleRateAs); }

                    if (ExportCustomer == true)
                    { strErrMsg = blCustomerSync(FromDate, UpToDate, ShowAlert, ref ErrorMessage); }

                    if (ExportOutstanding == true)
                    { strErrMsg = blPushInvoiceOutstanding(ShowAlert, ref ErrorMessage); }

                    if (UploadOrderDelivered == true)
                    { strErrMsg = blUploadOrderDelivered(FromDate, UpToDate, ShowAlert, ref ErrorMessage); }

                    // The success code is returned only for alert-mode runs with no error text
                    // from any step that ran last.
                    if (ShowAlert && ErrorMessage == "" && strErrMsg == "")
                    {
                        strErrMsg = "ExpSucc"; //Data Exported successfully to Retailio.
                    }
                }

            }
            else { strErrMsg = "Password"; }

            return strErrMsg;
        }
        /// <summary>
        /// Sends every customer to the retailer endpoint in batches, building each record from the
        /// customer row and its licence rows; FromDate and ToDate are not used for selection.
        /// </summary>
        public string blCustomerSync(DateTime FromDate, DateTime ToDate, bool ShowAlert, ref string ErrorMessage)
        {
            string strErrMsg = "";
            try
            {
                string ReturnedData = "";
                BL.CommonUI.blCustomer objblCustomer = new BL.CommonUI.blCustomer(ConnectionString, objSystemDef, objReturnTypes);
                // The returned set holds the customers in table 0 and their licence entries in a
                // table named "LicDetail".
                DataSet dsCustomer = objblCustomer.blGetAllCustomer();

                CustomerList customerList = new CustomerList();
                customerList.data = new List<CustomerRT>();
                CustomerRT customer;
                string jsonText = "";

                if (dsCustomer.Tables[0].Rows.Count > 0)
                {
                    // Each batch overwrites this JSON file, so after the run it holds only the
                    // last batch sent.
                    string jsonFile = ExportPath + "\\Brironex_Retailio_Customer";
                    int rowCount = 1;
                    string DLNo = "";
                    string DLValidTill = "";
                    string PANNo = "";
                    DataRow[] dr;
                    foreach (DataRow row in dsCustomer.Tables[0].Rows)
                    {
                        // Reset for each customer so licence values do not carry over from the
                        // previous row.
                        DLNo = DLValidTill = "";
                        PANNo = "";
                        //License Info
                        dr = dsCustomer.Tables["LicDetail"].Select("FKCustomerID=" + row["PKID"].ToString() + " AND Description='" + objSystemDef.LicenseNoForDL + "'");
                        if (dr.Length > 0)
                        {
                            DLNo = dr[0]["No"].ToString();
                            DLValidTill = dr[0]["ValidTill"].ToString();
                        }
                        dr = dsCustomer.Tables["LicDetail"].Select("FKCustomerID=" + row["PKID"].ToString() + " AND Description='" + objSystemDef.LicenseNoForPAN + "'");
                        if (dr.Length > 0)
                        {
                            PANNo = dr[0]["No"].ToString();
                        }

                        customer = new CustomerRT();
                        customer.name = row["Customer"].ToString().Trim();
                        customer.email = "";
                        customer.contactPerson = row["Contact"].ToString().Trim();
                        customer.contactPersonMobileNumber = 0;
                        customer.distributorRetailerCode = row["PKID"].ToString().Trim();
                        customer.city = row["Station"].ToString().Trim();
                        customer.addressText = row["Address"].ToString().Trim();
                        // Status "F" marks an active retailer; any other status is sent as blocked
                        // and inactive.
                        customer.isRetailerBlocked = (row["Status"].ToString() == "F" ? false : true);
                        customer.isRetailerBlocked_reason = "";
                        customer.isActive = (row["Status"].ToString() == "F" ? true : false);

                        customer.drugLicense = DLNo;
                        customer.panNumber = PANNo;
                        customer.gstin = row["GSTNo"].ToString();
                        // The state code is the first two characters of the GST number, e.g.
                        // "27ABCDE1234F1Z5" gives "27".
                        customer.gstinStateCode = !string.IsNullOrWhiteSpace(row["GSTNo"].ToString()) ? row["GSTNo"].ToString().Substring(0, 2) : "";
                        // Dates are sent as yyyy-MM-dd, and a blank GST date is sent as an empty
                        // string.
                        customer.gstinEffectiveDate = !string.IsNullOrWhiteSpace(row["GSTDate"].ToString()) ? GeneralClass.BrironexConvert.ToDateTime(row["GSTDate"]).ToString("yyyy-MM-dd") : "";
                        customer.salesmanid = GeneralClass.BrironexConvert.ToString(row["FKReferByID"]);
                        customer.salesmanName = GeneralClass.BrironexConvert.ToString(row["ReferBy"]);
#region gstStatus
                        // Registered when there is a GST number, no composition flag, and the GST
                        // date is blank or not in the future; a composition dealer is registered
                        // only while today falls between CompIDate and CompVDate, a blank bound
                        // counting as open; all others are unregistered.
                        if (!string.IsNullOrWhiteSpace(row["GSTNo"].ToString()) && !GeneralClass.BrironexConvert.ToBoolean(row["Composition"]) &&
                            (string.IsNullOrWhiteSpace(row["GSTDate"].ToString()) || DateTime.Now.Date >= GeneralClass.BrironexConvert.ToDateTime(row["GSTDate"])))
                        {
                            customer.gstinStatus = "Registered";
                        }
                        else if (!string.IsNullOrWhiteSpace(row["GSTNo"].ToString()) && GeneralClass.BrironexConvert.ToBoolean(row["Composition"])
                                    && (string.IsNullOrWhiteSpace(row["CompIDate"].ToString()) || DateTime.Now.Date >= GeneralClass.BrironexConvert.ToDateTime(row["CompIDate"]))
                                    && (string.IsNullOrWhiteSpace(row["CompVDate"].ToString()) || DateTime.Now.Date <= GeneralClass.BrironexConvert.ToDateTime(row["CompVDate"])))
                        {
                            customer.gstinStatus = "Registered";
                        }
                        else
                        {
                            customer.gstinStatus = "Unregistered";
                        }
#endregion
                        customerList.data.Add(customer);
                        rowCount += 1;

                        // rowCount starts at 1 and grows after each add, so a full batch holds
                        // DefaultRowCount-1 records, e.g. 9999 for the default 10000.
                        if (rowCount == DefaultRowCount)
                        {
                            jsonText = JsonConvert.SerializeObject(customerList);
                            JsonWrite(jsonFile, jsonText);
                            // ErrorMessage is overwritten by each batch, so it reports only the
                            // most recent upload's exception text.
                            ErrorMessage = ReturnedData = UploadData(RetailioDomain + "/distributorStoreRetailers/myRetailers", jsonText, "Customer");
                            if (ShowAlert && ReturnedData != "")
                            {
                                strErrMsg = ReturnedData;
                            }
                            rowCount = 1;
                            customerList = new CustomerList();
                            customerList.data = new List<CustomerRT>();
                        }
                    }
                    // Sends the remaining partial batch; rowCount 1 means nothing is waiting.
                    if (rowCount > 1)
                    {
                        jsonText = JsonConvert.SerializeObject(customerList);
                        JsonWrite(jsonFile, jsonText);
                        ErrorMessage = ReturnedData = UploadData(RetailioDomain + "/distributorStoreRetailers/myRetailers", jsonText, "Customer");
                        if (ShowAlert && ReturnedData != "")
                        {
                            strErrMsg = ReturnedData;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining batches; the stack trace goes to ErrorMessage
                // while the returned text stays as it was.
                ErrorMessage = DateTime.Now.ToString() + " : UploadCustomer-API: " + ex.ToString();
            }

            return strErrMsg;
        }
        /// <summary>
        /// Sends every product, or only those in the XML filter, with price, stock and current
        /// scheme text, batched like the customer export; the dates are not used.
        /// </summary>
        public string blProdcutSync(DateTime FromDate, DateTime ToDate, string ProductFilter, string ProductCount, bool ShowAlert, ref string ErrorMessage, string ExportSaleRateAs = "")
        {
            string strErrMsg = "";
            try
            {
                string ReturnedData = "";

                DataSet dsProdFilter = new DataSet();
                // The filter is parsed as a serialized DataSet and its first table is passed as
                // the product list.
                if (ProductFilter != null && ProductFilter.Length > 0)
                {
                    dsProdFilter.ReadXml(new StringReader(ProductFilter));
                }
                else
                {
                    // With no filter an empty PKID table is passed instead.
                    DataTable fltTable = new DataTable();
                    fltTable.Columns.Add("PKID", typeof(Int64));

                    dsProdFilter.Tables.Add(fltTable);
                }

                BL.Purchase.blPurchaseInvoice objblPurchase = new BL.Purchase.blPurchaseInvoice(ConnectionString, objSystemDef, objReturnTypes);
                BL.Inventory.blProductMaster objblProduct = new BL.Inventory.blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
                // Product master rows to be exported; the lot list below supplies current price
                // and stock where available.
                DataSet dsProduct = objblProduct.blGetAllProduct(dsProdFilter.Tables[0]);

                // The same product filter goes to the lot query so both lists cover the same
                // products.
                BrironexDataControls.DataSets.dsListProduct dsProdLot = objblProduct.blGetProdList("%%", 0, 0, DBNull.Value, false, 0, 0, "", false, "", false, "", "", "A", true, ProductFilter, LocationFilter, true);
                
                BL.Sale.blSalesPromotion objblPromotion = new BL.Sale.blSalesPromotion("S", ConnectionString, objSystemDef, objReturnTypes);
                DataSet dsPromotion = objblPromotion.blGetAllDetail();

                ProductList productList = new ProductList();
                productList.data = new List<ProductRT>();
                ProductRT product;

                string jsonText = "";
                if (dsProduct != null && dsProduct.Tables.Count > 0 && dsProduct.Tables[0].Rows.Count > 0)
                {
                    string jsonFile = ExportPath + "\\Brironex_Retailio_Product";
                    int rowCount = 1;
                    foreach (DataRow row in dsProduct.Tables[0].Rows)
                    {
                        product = new ProductRT();
                        product.name = row["NameToDisplay"].ToString();
                        product.manufacturerName = row["MfgGroupName"].ToString();
                        product.Description = row["Description"].ToString();
                        product.hsnCode = row["hsnCode"].ToString();
                        product.brand = row["Brand"].ToString();
                        product.packForm = row["Unit1"].ToString();
                        product.packQuantity = row["ProdConv1"].ToString();

                        product.distributorItemCode = row["PKID"].ToString();
                        product.box = row["CaseLot"].ToString();

                        // The first lot found for the product supplies MRP, rate and stock; with
                        // no lot the master row's own values are used.
                        DataRow[] ProdLotRow = dsProdLot.Tables[0].Select("PkProdId=" + row["PKID"].ToString());
                        if (ProdLotRow.Length > 0)
                        {
                            product.mrp = GeneralClass.BrironexConvert.ToDecimal(ProdLotRow[0]["LotMRP"]);
                            // ExportSaleRateAs selects which lot rate column is sent as the ptr.
                            product.ptr = GeneralClass.BrironexConvert.ToDecimal(this.SetLotSaleRateAs(ExportSaleRateAs, ProdLotRow[0]));
                            product.stock = GeneralClass.BrironexConvert.ToInt64(ProdLotRow[0]["CurrQty"]);
                        }
                        else
                        {
                            product.mrp = GeneralClass.BrironexConvert.ToDecimal(row["MRP"]);
                            product.ptr = GeneralClass.BrironexConvert.ToDecimal(this.SetSaleRateAs(ExportSaleRateAs, row));
                            product.stock = GeneralClass.BrironexConvert.ToInt64(row["CurrQty"]);
                        }

                        // Keeps promotions for this product that apply in sales on the product,
                        // are of type TP, FQ, SR or SP, have stock above zero, and whose date
                        // window includes today; a missing from or to date leaves that side open.
                        DataRow[] drPromotions = dsPromotion.Tables[0].Select("CurStock>0 AND PromotionDuring='S' AND PromotionApplyOn='PN' AND Promotion IN ('TP','FQ','SR','SP') AND ((PromotionFromDt IS NULL AND PromotionToDt IS NULL) OR ('#" + DateTime.Now.Date + "#'>=PromotionFromDt AND '#" + DateTime.Now.Date + "#'<=PromotionToDt) OR (PromotionFromDt<='#" + DateTime.Now.Date + "#' AND PromotionToDt IS NULL) OR (PromotionFromDt IS NULL AND PromotionToDt>='#" + DateTime.Now.Date + "#')) AND ValueId=" + row["PKID"].ToString());
                        if (drPromotions.Length > 0)
                        {
                            string strPromo = "";
                            foreach (DataRow drPromo in drPromotions)
                            {
                                // SP and TP add "qty+amount%", SR adds "qty+amount" and FQ adds
                                // "qty+free qty", each followed by ", ".
                                if (GeneralClass.BrironexConvert.ToString(drPromo["Promotion"]) == "SP" || GeneralClass.BrironexConvert.ToString(drPromo["Promotion"]) == "TP")
                                {
                                    strPromo += GeneralClass.BrironexConvert.ToInt64(drPromo["PromotionApplyQty"]).ToString() + "+" + GeneralClass.BrironexConvert.ToInt64(drPromo["PromotionAmt"]).ToString() + "%, ";
                                }
                                if (GeneralClass.BrironexConvert.ToString(drPromo["Promotion"]) == "SR")
                                {
                                    strPromo += GeneralClass.BrironexConvert.ToInt64(drPromo["PromotionApplyQty"]).ToString() + "+" + GeneralClass.BrironexConvert.ToInt64(drPromo["PromotionAmt"]).ToString() + ", ";
                                }
                                if (GeneralClass.BrironexConvert.ToString(drPromo["Promotion"]) == "FQ")
                                {
                                    strPromo += GeneralClass.BrironexConvert.ToInt64(drPromo["PromotionApplyQty"]).ToString() + "+" + GeneralClass.BrironexConvert.ToInt64(drPromo["PromotionQty"]).ToString() + ", ";
                                }
                            }

                            if (strPromo.Length > 0)
                            {
                                // Strips the final ", ", e.g. "10+5%, 10+1, " becomes "10+5%,
                                // 10+1".
                                strPromo = strPromo.Remove(strPromo.Length - 2, 2);
                            }
                            product.scheme = strPromo;
                        }
                        else
                        {
                            product.scheme = "";
                        }
                        // Status "C" is sent as active; any other status is sent as inactive.
                        product.isActive = (row["Status"].ToString() == "C" ? true : false);
                        product.pack = row["Strength"].ToString();
                        product.minSaleQty = 0;
                        // MaxStock is sent as the maximum sale quantity, and the minimum is always
                        // 0.
                        product.maxSaleQty = GeneralClass.BrironexConvert.ToInt64(row["MaxStock"]);
                        productList.data.Add(product);
                        rowCount += 1;

                        // Same batching rule as customers: DefaultRowCount-1 products per request,
                        // then a fresh list.
                        if (rowCount == DefaultRowCount)
                        {
                            jsonText = JsonConvert.SerializeObject(productList);
                            JsonWrite(jsonFile, jsonText);
                            ErrorMessage = ReturnedData = UploadData(RetailioDomain + "/distributorStoreProducts/myProducts", jsonText, "Product");
                            if (ShowAlert && ReturnedData != "")
                            {
                                strErrMsg = ReturnedData;
                            }
                            rowCount = 1;
                            productList = new ProductList();
                            productList.data = new List<ProductRT>();
                        }
                    }
                    if (rowCount > 1)
                    {
                        jsonText = JsonConvert.SerializeObject(productList);
                        JsonWrite(jsonFile, jsonText);
                        ErrorMessage = ReturnedData = UploadData(RetailioDomain + "/distributorStoreProducts/myProducts", jsonText, "Product");
                        if (ShowAlert && ReturnedData != "")
                        {
                            strErrMsg = ReturnedData;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // On an exception the remaining batches are skipped and the trace is put in
                // ErrorMessage.
                ErrorMessage = DateTime.Now.ToString() + " : UploadProduct-API: " + ex.ToString();
            }

            return strErrMsg;
        }
        /// <summary>
        /// Picks the lot column matching the rate code (T, M, P, D or C); any other code, including
        /// empty, falls through to the lot sale rate.
        /// </summary>
        private Object SetLotSaleRateAs(string SaleRateAs, DataRow dr)
        {
            //(M =MRP/T =TradeRate/P=PurchaseRate/D=DistributionRate/C=CostRate/S=SaleRate)
            if (SaleRateAs == "T") //"Trade Rate"
            {
                // Trade rate is read from "TradeRate" in the lot row as well, without the "Lot"
                // prefix the other columns use.
                return dr["TradeRate"];
            }
            else if (SaleRateAs == "M") //"MRP"
            {
                return dr["LotMRP"];
            }
            else if (SaleRateAs == "P") //"Purchase Rate    
            {
                return dr["LotPurchaseRate"];
            }
            else if (SaleRateAs == "D") //"Distribution Rate"
            {
                return dr["LotDistributionRate"];

            }
            else if (SaleRateAs == "C") //"Cost Rate"
            {
                return dr["LotCostRate"];
            }
            else //sale Rate
            {
                return dr["LotSaleRate"];
            }
        }
        /// <summary>
        /// Same code mapping as the lot version, but reads the product master columns; any unknown
        /// code gives SaleRate.
        /// </summary>
        private Object SetSaleRateAs(string SaleRateAs, DataRow dr)
        {
            //(M =MRP/T =TradeRate/P=PurchaseRate/D=DistributionRate/C=CostRate/S=SaleRate)
            if (SaleRateAs == "T") //"Trade Rate"
            {
                return dr["TradeRate"];
            }
            else if (SaleRateAs == "M") //"MRP"
            {
                return dr["MRP"];
            }
            else if (SaleRateAs == "P") //"Purchase Rate    
            {
                return dr["PurchaseRate"];
            }
            else if (SaleRateAs == "D") //"Distribution Rate"
            {
                return dr["DistributionRate"];

            }
            else if (SaleRateAs == "C") //"Cost Rate"
            {
                return dr["CostRate"];
            }
            else //sale Rate
            {
                return dr["SaleRate"];
            }
        }
        /// <summary>
        /// Builds one record per party holding its open sales invoices and credit notes as of
        /// today, and uploads them as zipped files in batches.
        /// </summary>
        public string blPushInvoiceOutstanding(bool ShowAlert, ref string ErrorMessage)
        {


            string strErrMsg = "";
            try
            {
                string ReturnedData = "";
                DataTable dtEmpty = new DataTable();
                dtEmpty.Columns.Add("PKID", typeof(long));
                BL.Reports.blReceivable objblReceivable = new BL.Reports.blReceivable(ConnectionString, objSystemDef, objReturnTypes);
                // Receivable view as of today, asking for the listed columns; the empty PKID table
                // is passed in each list-filter slot.
                DataSet dsOutstanding = objblReceivable.blViewData(DateTime.Now.Date, dtEmpty, "L", ",FKPartyID,EntryNo,DueDate,EntryDate,NetAmt,DueAmt,NoOfDays,TranAlias,ReferBy,RefNo,", "EntryNo", false, true, 0, true, 'S', 0, dtEmpty, true, dtEmpty, dtEmpty, 0, 0, 0, 1, false, false, false, false, false, false,0);

                DataTable dt = new DataTable();
                dt = dsOutstanding.Tables[0];

                // Sorting by party keeps each party's rows together, which the change check below
                // relies on to build one record per party.
                dt.DefaultView.Sort = "FKPartyID,EntryDate,EntryNo";
                // ToTable(true) also drops fully duplicate rows from the sorted copy.
                dt = dt.DefaultView.ToTable(true);

                string jsonText = "";
                if (dsOutstanding != null && dsOutstanding.Tables.Count > 0)
                {
                    InvoiceList invoiceList = new InvoiceList();
                    invoiceList.data = new List<InvoiceData>();
                    InvoiceData inVoice;
                    string jsonFile = ExportPath + "\\Brironex_Retailio_InvoiceOutstanding";
                    int rowCount = 1;
                    string CustomerCode = "";

                    DataRow[] findRow;
                    foreach (DataRow row in dt.Rows)
                    {
                        // Rows with no party id are skipped, but the batch check below still runs
                        // for them.
                        if (GeneralClass.BrironexConvert.ToString(row["FKPartyID"]).Length > 0)
                        {
                            // A new record is started only when the party changes; later rows of
                            // the same party are covered by the Select calls below.
                            if (CustomerCode != GeneralClass.BrironexConvert.ToString(row["FKPartyID"]))
                            {
                                CustomerCode = GeneralClass.BrironexConvert.ToString(row["FKPartyID"]);
                                inVoice = new InvoiceData();
                                inVoice.customerCode = GeneralClass.BrironexConvert.ToString(row["FKPartyID"]);
                                inVoice.creditLimit = "0";
                                inVoice.totalPendingCreditnotes = "0";
                                inVoice.totalOutstandingBills = "0";
                                inVoice.totalOutstandingAmount = "0";

                                // Every SINV row of the party becomes an outstanding-invoice
                                // entry, whatever its date.
                                findRow = dt.Select("FKPartyID=" + GeneralClass.BrironexConvert.ToString(row["FKPartyID"]) + " AND TranAlias='SINV'");
                                if (findRow.Length > 0)
                                {
                                    inVoice.currentOutstanding = new List<currentOutstanding>();
                                    currentOutstanding outstanding;
                                    foreach (DataRow innerRow in findRow)
                                    {
                                        outstanding = new currentOutstanding();
                                        outstanding.invPrefix = "1l";
                                        outstanding.invoiceNumber = GeneralClass.BrironexConvert.ToString(innerRow["EntryNo"]);
                                        // The order id is RefNo with its "RIO-" prefix removed,
                                        // e.g. "RIO-12345" gives 12345.
                                        outstanding.ordered = GeneralClass.BrironexConvert.ToInt64(innerRow["RefNo"].ToString().Replace("RIO-", ""));
                                        outstanding.erpRefId = "";

                                        outstanding.invDate = GeneralClass.BrironexConvert.ToDateTime(innerRow["EntryDate"]).ToString("yyyy-MM-dd");
                                        outstanding.dueDate = GeneralClass.BrironexConvert.ToDateTime(innerRow["DueDate"]).ToString("yyyy-MM-dd");

                                        outstanding.invAmt = GeneralClass.BrironexConvert.ToString(innerRow["NetAmt"]);
                                        outstanding.balAmt = GeneralClass.BrironexConvert.ToString(innerRow["DueAmt"]);
                                        outstanding.days = GeneralClass.BrironexConvert.ToString(innerRow["NoOfDays"]);
                                        inVoice.currentOutstanding.Add(outstanding);
                                    }
                                }
                                // SCRN rows of the party are listed as pending credit notes in the
                                // same way.
                                findRow = dt.Select("FKPartyID=" + GeneralClass.BrironexConvert.ToString(row["FKPartyID"]) + " AND TranAlias='SCRN'");
                                if (findRow.Length > 0)
                                {
                                    inVoice.pendingCreditnotes = new List<pendingCreditnotes>();
                                    pendingCreditnotes creditNotes;
                                    foreach (DataRow innerRow in findRow)
                                    {
                                        creditNotes = new pendingCreditnotes();
                                        creditNotes.crntPrefix = "1C";
                                        creditNotes.CreditNoteNumber = GeneralClass.BrironexConvert.ToString(innerRow["EntryNo"]);
                                        creditNotes.ordered = GeneralClass.BrironexConvert.ToString(innerRow["RefNo"].ToString().Replace("RIO-", ""));
                                        creditNotes.erpRefId = "";
                                        creditNotes.creditNoteDate = GeneralClass.BrironexConvert.ToDateTime(innerRow["EntryDate"]).ToString("yyyy-MM-dd");
                                        creditNotes.CreditNoteAmt = GeneralClass.BrironexConvert.ToString(innerRow["NetAmt"]);
                                        creditNotes.days = GeneralClass.BrironexConvert.ToString(innerRow["NoOfDays"]);
                                        inVoice.pendingCreditnotes.Add(creditNotes);
                                    }
                                }

                                // The counts and the total below include only entries dated before
                                // today, unlike the lists above.
                                findRow = dt.Select("FKPartyID=" + GeneralClass.BrironexConvert.ToString(row["FKPartyID"]) + " AND EntryDate<'#" + DateTime.Now.Date + "#' AND TranAlias='SCRN'");
                                if (findRow.Length > 0)
                                {
                                    inVoice.totalPendingCreditnotes = findRow.Length.ToString();
                                }

                                findRow = dt.Select("FKPartyID=" + GeneralClass.BrironexConvert.ToString(row["FKPartyID"]) + " AND EntryDate<'#" + DateTime.Now.Date + "#' AND TranAlias='SINV'");
                                if (findRow.Length > 0)
                                {
                                    inVoice.totalOutstandingBills = findRow.Length.ToString();
                                }

                                // Sum of due amounts of the party's invoices dated before today,
                                // sent as text.
                                inVoice.totalOutstandingAmount = GeneralClass.BrironexConvert.ToDecimal(dt.Compute("SUM([DueAmt])", "FKPartyID=" + GeneralClass.BrironexConvert.ToString(row["FKPartyID"]) + " AND EntryDate<'#" + DateTime.Now.Date + "#' AND TranAlias='SINV'")).ToString();
                                invoiceList.data.Add(inVoice);
                                rowCount += 1;
                            }
                        }

                        // rowCount changes only when a party is added, so each zipped batch holds
                        // DefaultRowCount-1 parties.
                        if (rowCount == DefaultRowCount)
                        {
                            jsonText = JsonConvert.SerializeObject(invoiceList);
                            // The JSON goes up as a zip archive holding a .txt entry, not as a
                            // request body.
                            string ZipFile = ZipJsonWrite(jsonText, jsonFile);
                            ErrorMessage = ReturnedData = OutstandingUploadData(RetailioDomain + "/distributorStoreInvoices/myInvoices/usingFile?fileZipped=true", ZipFile, "InvoiceOutstanding");
                            if (ShowAlert && ReturnedData != "")
                            {
                                strErrMsg = ReturnedData;
                            }
                            rowCount = 1;
                            invoiceList = new InvoiceList();
                            invoiceList.data = new List<InvoiceData>();
                        }
                    }
                    // Sends whatever remains once the loop ends.
                    if (rowCount > 0)
                    {
                        jsonText = JsonConvert.SerializeObject(invoiceList);
                        string ZipFile = ZipJsonWrite(jsonText, jsonFile);
                        ErrorMessage = ReturnedData = OutstandingUploadData(RetailioDomain + "/distributorStoreInvoices/myInvoices/usingFile?fileZipped=true", ZipFile, "InvoiceOutstanding");
                        if (ShowAlert && ReturnedData != "")
                        {
                            strErrMsg = ReturnedData;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = DateTime.Now.ToString() + " : UploadInvoiceOutstanding-API: " + ex.ToString();
            }

            return strErrMsg;
        }
        /// <summary>
        /// Writes the JSON to FileName.txt, overwriting it, adds that file as an entry of the
        /// archive at FileName.ZIP and returns the archive path for upload.
        /// </summary>
        private static string ZipJsonWrite(string str, string FileName)
        {
            //Zip Json file
            string ZipFile = FileName + ".ZIP";
            var zipfile = new C1ZipFile(ZipFile);
            TextWriter tw = new StreamWriter(FileName + ".txt", false);
            tw.WriteLine(str);
            tw.Close();
            zipfile.Entries.Add(FileName + ".txt");
            return ZipFile;
        }
        /// <summary>
        /// Downloads up to 50 pending orders, saves each as a sales order in the configured series,
        /// then reports the saved orders as processed; Count is raised by one per downloaded order.
        /// </summary>
        public string blImportSalesOrderWithReferBy(bool ShowAlert, ref string ErrorMessage, ref long Count)
        {
            string strErrMsg = "";
            // dt collects the "RIO-<id>" reference of each order started; orders that fail
            // validation are removed so only the rest are confirmed.
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("RefNo"));
            // The date range starts at today and widens to the earliest and latest order dates
            // seen, for the verification query later.
            DateTime minDate = new DateTime();
            minDate = DateTime.Now.Date;
            DateTime maxDate = new DateTime();
            maxDate = DateTime.Now.Date;
            try
            {
                string ReturnedData = "";
                long OrderSeriesID = 0;

                // The series is read from the stored parameters, with the same firm-then-plain
                // fallback as restore.
                DataSet dsDetail = objblGeneral.GetRptParameter("Retailio" + FirmCode, 0);
                if (dsDetail.Tables[0].Rows.Count == 0)
                    dsDetail = objblGeneral.GetRptParameter("Retailio", 0);

                if (dsDetail.Tables[0].Rows.Count > 0)
                {
                    DataRow[] drFind = dsDetail.Tables[0].Select("ParameterName='OrderSeriesID'");
                    if (drFind != null && drFind.Length > 0)
                    {
                        OrderSeriesID = GeneralClass.BrironexConvert.ToInt64(drFind[0]["ParameterValue"]);
                    }
                }

                // With no stored series the first sales-order series for the user's location is
                // used; if none is found it stays 0.
                if (OrderSeriesID == 0)
                {
                    DataSet dsSeries = objblGeneral.blGetSeriesList("SORD", objSystemDef.UserLocationID, DBNull.Value, 0, 'O', "");
                    if (dsSeries.Tables.Count > 0 && dsSeries.Tables[0].Rows.Count > 0)
                    {
                        OrderSeriesID = GeneralClass.BrironexConvert.ToInt64(dsSeries.Tables[0].Rows[0]["PKSeriesID"]);
                    }
                }

                string DownloadFileName = "Retailio_GetOrders_Data";
                // Fetches only the first page: status Pending, limit 50, offset 0.
                ReturnedData = DownloadDataString(RetailioDomain + "/distributorStoreOrders/fetchSynchroniserOrders?status=Pending&limit=50&offset=0&version=1.0.1", DownloadFileName);

                string OrderData = "";
                if (ReturnedData == "")
                {
                    // An empty return means the download succeeded and its body was written to
                    // this file, so it is read back from here.
                    string jsonFile = ImportPath + "\\" + DownloadFileName + ".txt";
                    StreamReader srjsonFile = new StreamReader(jsonFile);

                    OrderData = srjsonFile.ReadToEnd();
                    srjsonFile.Close();
                }
                if (OrderData.Length > 0)
                {
                    // Orders are flattened into one row per ordered item so the save loop below
                    // can group by order.
                    OrderListWithReferBy ol = JsonConvert.DeserializeObject<OrderListWithReferBy>(OrderData);

                    DataTable dtOrders = new DataTable();
                    dtOrders.Columns.Add("success", typeof(bool));
                    dtOrders.Columns.Add("uniqueId", typeof(Int64));
                    dtOrders.Columns.Add("orderDate", typeof(DateTime));
                    dtOrders.Columns.Add("orderStatus", typeof(string));
                    dtOrders.Columns.Add("orderPriority", typeof(int));
                    dtOrders.Columns.Add("distributorRetailerCode", typeof(string));
                    dtOrders.Columns.Add("name", typeof(string));
                    dtOrders.Columns.Add("distributorItemCode", typeof(string));
                    dtOrders.Columns.Add("orderedQuantity", typeof(Int64));
                    dtOrders.Columns.Add("FKReferByID", typeof(Int64));
                    dtOrders.Columns.Add("orderItemRemark", typeof(string));
                    dtOrders.Columns.Add("orderRemark", typeof(string));


                    DataSet ds = new DataSet();
                    ds.Tables.Add(dtOrders);


                    // All items of an order are added together, so rows of the same order are next
                    // to each other.
                    foreach (var order in ol.orders)
                    {
                        Count += 1;
                        foreach (var items in order.orderItems)
                        {
                            DataRow row = dtOrders.NewRow();

                            row["uniqueId"] = order.uniqueId;
                            row["orderDate"] = order.orderDate;
                            row["orderStatus"] = order.orderStatus;
                            row["orderPriority"] = order.orderPriority;
                            row["distributorRetailerCode"] = order.distributorRetailerCode;
                            row["name"] = items.name;
                            row["distributorItemCode"] = items.distributorItemCode;
                            row["orderedQuantity"] = items.orderedQuantity;
                            row["orderItemRemark"] = items.orderItemRemark;
                            // A missing salesman code, or the text "null", becomes 0, which skips
                            // the refer-by lookup later.
                            if (order.salesmanCode == null || order.salesmanCode == "null" || order.salesmanCode == "")
                            {
                                row["FKReferByID"] = 0;
                            }
                            else
                            {
                                row["FKReferByID"] = order.salesmanCode;
                            }

                            row["orderRemark"] = order.orderRemark;

                            dtOrders.Rows.Add(row);
                        }
                    }

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        BL.Main.blGeneral objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
                        BL.Sale.blSalesOrder obj = new BL.Sale.blSalesOrder(ConnectionString, objSystemDef, objReturnTypes);
                        BL.CommonUI.blCustomer objblCustomer = new BL.CommonUI.blCustomer(ConnectionString, objSystemDef, objReturnTypes);
                        BL.CommonUI.blReferBy objblReferBy = new BL.CommonUI.blReferBy(ConnectionString, objSystemDef, objReturnTypes);

                        long FKLocationID = 0;
                        string uniqueId = "";
                        // A uniqueId column is kept on the transaction table during building and
                        // is removed before each save.
                        BrironexDataControls.DataSets.dsPurchase objds = obj.dsInvoice;
                        if (!objds.Transaction.Columns.Contains("uniqueId"))
                        {
                            objds.Transaction.Columns.Add("uniqueId", typeof(string));
                        }
                        int Sno = 0;
                        string strFile = "Retailio_dsImport";
                        // Clears the validation log; each failed order then overwrites it, so it
                        // holds the last failure only.
                        File.WriteAllText(General.gblstrExecutableDir + "\\" + strFile + ".txt", "");
                        foreach (DataRow row1 in ds.Tables[0].Rows)
                        {
                            // A changed order id means the previous order is complete, so it is
                            // validated and saved before the next header is started.
                            if (uniqueId != GeneralClass.BrironexConvert.ToString(row1["uniqueId"]))
                            {
                                if (objds.Detail.Rows.Count > 0)
                                {
                                    // Totals must be worked out before validation, since
                                    // blValidData checks the calculated set.
                                    obj.blCalculateExpression((DataSet)objds, 'S');
                                    obj.blSetTotalForGrid();
                                    
                                    BrironexDataControls.DataSets.dsMessage objmesg = obj.blValidData();
                                    if (objmesg.Messages.Count == 0)
                                    {
                                        if (((System.Data.DataTable)objds.Transaction).Columns.Contains("uniqueId"))
                                        {
                                            objds.Transaction.Columns.Remove("uniqueId");
                                        }
                                        // The save reports errors through strErrMsg, which are
                                        // gathered line by line in ErrorMessage.
                                        obj.blSaveData(true, ref strErrMsg);

                                        if (!string.IsNullOrEmpty(strErrMsg))
                                        {
                                            ErrorMessage += strErrMsg + "\r\n";
                                        }

                                        // The column is put back so the next order is built with
                                        // the same table layout.
                                        if (!((System.Data.DataTable)objds.Transaction).Columns.Contains("uniqueId"))
                                        {
                                            objds.Transaction.Columns.Add("uniqueId", typeof(string));
                                        }
                                    }
                                    else
                                    {
                                        // On validation failure the order id and the messages XML
                                        // replace the log contents, and the order is not saved.
                                        File.WriteAllText(General.gblstrExecutableDir + "\\" + strFile + ".txt", objds.Transaction.Rows[0]["uniqueId"]?.ToString() + Environment.NewLine + objmesg.GetXml() + Environment.NewLine);
                                        // The failed order's reference is removed from dt so it is
                                        // not reported as processed.
                                        DataRow[] drFindRow = dt.Select("RefNo='RIO-" + objds.Transaction.Rows[0]["uniqueId"]?.ToString() + "'");
                                        if (drFindRow.Length > 0)
                                        {
                                            foreach (DataRow drRemove in drFindRow)
                                            {
                                                dt.Rows.Remove(drRemove);
                                            }
                                            dt.AcceptChanges();
                                        }
                                    }
                                }
                                // Clearing the set resets header and detail rows before the next
                                // order.
                                objds.Clear();


                                uniqueId = GeneralClass.BrironexConvert.ToString(row1["uniqueId"]);
                                DataRow drMstr = objds.Transaction.NewRow();
                                objds.Transaction.Rows.Add(drMstr);

                                drMstr["PKInvID"] = 0;
                                drMstr["FKSeriesID"] = OrderSeriesID;
                                // Loading the series info fills series-specific header fields,
                                // including FKLocationID, which is read right after and used for
                                // each detail row.
                                obj.blGetSetSeriesInfo(OrderSeriesID);
                                FKLocationID = GeneralClass.BrironexConvert.ToInt64(drMstr["FKLocationID"]);

                                drMstr["EntryNo"] = 0;
                                drMstr["EntryDate"] = GeneralClass.BrironexConvert.ToString(row1["orderDate"]);
                                // The retailer code sent back by the service is the customer PKID
                                // sent by blCustomerSync, so it is used directly as the party id.
                                drMstr["FKPartyID"] = GeneralClass.BrironexConvert.ToInt64(row1["distributorRetailerCode"]);
                                obj.blSetPartyDtl(obj.dsParty, GeneralClass.BrironexConvert.ToInt64(drMstr["FKPartyID"]), FKLocationID);
                                obj.blSetPartyReferBy();
                                drMstr["CustomerType"] = "R";
                                drMstr["DraftMode"] = false;
                                drMstr["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                                drMstr["PRINT_COUNT"] = 0;
                                drMstr["DeliveryDate"] = DateTime.Now.Date;
                                // The "RIO-" plus order id reference in GRNo is what later status
                                // uploads strip to recover the order id.
                                drMstr["GRNo"] = "RIO-" + uniqueId;
                                drMstr["GRDate"] = GeneralClass.BrironexConvert.ToDateTime(row1["orderDate"]).Date;
                                drMstr["Remarks"] = row1["orderRemark"];

                                DataRow dr = dt.NewRow();
                                dr["RefNo"] = GeneralClass.BrironexConvert.ToString(drMstr["GRNo"]);
                                // The salesman is set as second refer-by only when an id was given
                                // and a refer-by record with it exists.
                                if (GeneralClass.BrironexConvert.ToInt64(row1["FKReferByID"]) > 0)
                                {
                                    objblReferBy.blGetData(GeneralClass.BrironexConvert.ToInt64(row1["FKReferByID"]));
                                    if (objblReferBy.dsRefferBy.Transaction.Count > 0)
                                    {
                                        drMstr["FKReferByID2"] = GeneralClass.BrironexConvert.ToInt64(row1["FKReferByID"]);
                                    }
                                }

                                dt.Rows.Add(dr);
                                if (minDate > GeneralClass.BrironexConvert.ToDateTime(row1["orderDate"]).Date)
                                    minDate = GeneralClass.BrironexConvert.ToDateTime(row1["orderDate"]).Date;
                                if (maxDate < GeneralClass.BrironexConvert.ToDateTime(row1["orderDate"]).Date)
                                    maxDate = GeneralClass.BrironexConvert.ToDateTime(row1["orderDate"]).Date;
                                Sno = 0;
                            }

                            // Each ordered item becomes one detail row; SrNo restarts at 0 for
                            // every order.
                            BrironexDataControls.DataSets.drDetail drDetail = objds.Detail.GetNewRow();

                            drDetail["ID"] = 0;
                            drDetail["FKSeriesID"] = OrderSeriesID;
                            drDetail["SrNo"] = Sno;
                            drDetail["ProdAlias"] = "";
                            drDetail["NameToDisplay"] = GeneralClass.BrironexConvert.ToString(row1["name"]);
                            drDetail["FKProdID"] = GeneralClass.BrironexConvert.ToInt64(row1["distributorItemCode"]);
                            drDetail["FKLocationID"] = FKLocationID;

                            // Product details are filled from the product id first; the quantity
                            // and rate fields set after this call override what it filled.
                            obj.blGetSetProductDetails(drDetail, false, false, false, true, true, true);


                            drDetail["Qty"] = GeneralClass.BrironexConvert.ToDecimal(row1["orderedQuantity"]);
                            drDetail["QtyUnit"] = '1';
                            drDetail["FreeQty"] = 0;
                            drDetail["FreeQtyUnit"] = '1';
                            drDetail["ModeForm"] = 0;
                            // MRP and rate are set to 0 on the imported line.
                            drDetail["MRPToPrint"] = drDetail["MRP"] = 0;
                            drDetail["Rate"] = 0;
                            drDetail["RateUnit"] = '1';
                            drDetail["ExciseType"] = 'N';
                            drDetail["TradeDisc"] = 0;
                            drDetail["SchemeDisc"] = 0;
                            drDetail["SchemeDiscType"] = 'P';
                            drDetail["LotDisc"] = 0;
                            drDetail["Remarks"] = row1["orderItemRemark"];

                            objds.Detail.Rows.Add(drDetail);
                            Sno += 1;
                        }
                        // The last order in the loop has no following id change, so it is
                        // validated and saved here.
                        if (objds.Detail.Rows.Count > 0)
                        {
                            obj.blCalculateExpression((DataSet)objds, 'S');
                            obj.blSetTotalForGrid();
                            BrironexDataControls.DataSets.dsMessage objmesg = obj.blValidData();
                            if (objmesg.Messages.Count == 0)
                            {
                                if (((System.Data.DataTable)objds.Transaction).Columns.Contains("uniqueId"))
                                {
                                    objds.Transaction.Columns.Remove("uniqueId");
                                }

                                obj.blSaveData(true, ref strErrMsg);

                                if (!string.IsNullOrEmpty(strErrMsg))
                                {
                                    ErrorMessage += strErrMsg + "\r\n";
                                }
                            }
                            else
                            {
                                File.WriteAllText(General.gblstrExecutableDir + "\\" + strFile + ".txt", objds.Transaction.Rows[0]["uniqueId"]?.ToString() + Environment.NewLine + objmesg.GetXml() + Environment.NewLine);
                                DataRow[] drFindRow = dt.Select("RefNo='RIO-" + objds.Transaction.Rows[0]["uniqueId"]?.ToString() + "'");
                                if (drFindRow.Length > 0)
                                {
                                    foreach (DataRow dr in drFindRow)
                                    {
                                        dt.Rows.Remove(dr);
                                    }
                                    dt.AcceptChanges();
                                }
                            }
                        }
                        // Clearing the set resets the shared sales-order object once all orders
                        // are handled.
                        objds.Clear();

                        BL.Reports.blOrderVerification objOrderVerification = new BL.Reports.blOrderVerification(ConnectionString, objSystemDef, objReturnTypes);
                        DataSet dsOrderVerification = new DataSet();
                        // Order verification over the widened date range gives the entry number
                        // each saved order received.
                        dsOrderVerification = objOrderVerification.blViewData(minDate, maxDate, null, null, null, null, false, false, false, false, true);

                        if (dsOrderVerification.Tables.Count > 0 && dsOrderVerification.Tables[0].Rows.Count > 0)
                        {
                            string jsonFile1 = ExportPath + "\\Brironex_Retailio_OrderStatusProcessed";
                            int rowCount1 = 1;
                            string jsonText = "";
                            DataRow[] drFind;
                            OrderConfirmList orderConfirm = new OrderConfirmList();
                            orderConfirm.data = new List<OrderConfirmRT>();
                            OrderConfirmRT confirm;
                            foreach (DataRow row in dt.Rows)
                            {
                                if (GeneralClass.BrironexConvert.ToString(row["RefNo"]) != "")
                                {
                                    // Only orders found in verification by their "RIO-" reference
                                    // are confirmed, with the local entry number as the ERP
                                    // reference.
                                    drFind = dsOrderVerification.Tables[0].Select("RefNo='" + row["RefNo"]?.ToString() + "'");
                                    if (drFind.Length > 0)
                                    {
                                        confirm = new OrderConfirmRT();
                                        confirm.uniqueId = GeneralClass.BrironexConvert.ToInt64(row["RefNo"].ToString().Replace("RIO-", ""));
                                        confirm.erpReferenceId = GeneralClass.BrironexConvert.ToString(drFind[0]["EntryNo"]);
                                        confirm.orderStatus = "Processed";
                                        orderConfirm.data.Add(confirm);
                                        rowCount1 += 1;
                                    }
                                }
                                // Confirmations are batched like the exports; here upload errors
                                // are appended to ErrorMessage rather than replacing it.
                                if (rowCount1 == DefaultRowCount)
                                {
                                    jsonText = JsonConvert.SerializeObject(orderConfirm);
                                    JsonWrite(jsonFile1, jsonText);
                                    ReturnedData = UploadData(RetailioDomain + "/distributorStoreOrders/myOrders", jsonText, "OrderStatus");
                                    if (ReturnedData != "")
                                    {
                                        ErrorMessage += ReturnedData;
                                    }
                                    if (ShowAlert && ReturnedData != "")
                                    {
                                        strErrMsg = ReturnedData;
                                    }
                                    rowCount1 = 1;
                                    orderConfirm = new OrderConfirmList();
                                    orderConfirm.data = new List<OrderConfirmRT>();
                                }
                            }
                            if (rowCount1 > 1)
                            {
                                jsonText = JsonConvert.SerializeObject(orderConfirm);
                                JsonWrite(jsonFile1, jsonText);
                                ReturnedData = UploadData(RetailioDomain + "/distributorStoreOrders/myOrders", jsonText, "OrderStatus");
                                if (ReturnedData != "")
                                {
                                    ErrorMessage += ReturnedData;
                                }
                                if (ShowAlert && ReturnedData != "")
                                {
                                    strErrMsg = ReturnedData;
                                }
                            }

                        }
                    }
                }
                else if (ShowAlert)
                {
                    // With nothing downloaded, alert mode returns "RecExst" when the download
                    // worked, otherwise the download error text.
                    strErrMsg = (ReturnedData == "" ? "RecExst" : ReturnedData); //Record Not Exist.
                }
            }
            catch (Exception ex)
            {
                // Alert runs return the exception text; silent runs only set ErrorMessage to the
                // message.
                if (ShowAlert)
                {
                    strErrMsg = DateTime.Now.ToString() + " : DownloadedOrders-API: " + ex.ToString();
                }
                else
                {
                    ErrorMessage = ex.Message;
                }
            }

            return strErrMsg;
        }
        /// <summary>
        /// Reports invoiced orders, with bounced quantities, for invoices in the date range, then
        /// reports cancelled orders as failed.
        /// </summary>
        public string blUploadOrderStatus(DateTime FromDate, DateTime ToDate, bool ShowAlert, ref string ErrorMessage)
        {
            string strErrMsg = "";
            string ReturnedData = "";

            OrderConfirmList orderConfirm = new OrderConfirmList();
            orderConfirm.data = new List<OrderConfirmRT>();

            OrderConfirmRT confirm;
            bouncedItems items;

            string jsonFile = ExportPath + "\\Brironex_Retailio_OrderStatusInvoiced";
            string jsonText = "";
            int rowCount = 1;
            string EntryNo = "";
            string OrderEntryNo = "";

            BL.Sale.blSales objblSale = new BL.Sale.blSales(ConnectionString, objSystemDef, objReturnTypes);
            // Invoice detail rows in the range that refer to orders with the "RIO" reference.
            DataSet dsInvoice = objblSale.blSalesInvDtlGetAll(FromDate.Date, ToDate.Date, "RIO");

            BL.Reports.blOrderVerification objOrderVerification = new BL.Reports.blOrderVerification(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsOrder = new DataSet();
            // Order verification rows supply the ordered and received quantities used to work out
            // bounced items.
            dsOrder = objOrderVerification.blViewData(FromDate, ToDate, null, null, null, null, false, false, true, true, true);

            BL.Sale.blSalesOrder objblOrderCancel = new BL.Sale.blSalesOrder(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsOrderCancel = new DataSet();
            // Cancelled orders in the same range with the "RIO" reference.
            dsOrderCancel = objblOrderCancel.blSalesOrderCancel(FromDate.Date, ToDate.Date, "RIO");

            if (dsInvoice.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dsInvoice.Tables[0].Rows)
                {
                    // Each invoice is handled once when its EntryNo first appears; its rows are
                    // then fetched together.
                    if (EntryNo != GeneralClass.BrironexConvert.ToString(row["EntryNo"]))
                    {
                        EntryNo = GeneralClass.BrironexConvert.ToString(row["EntryNo"]);
                        DataRow[] drFind = dsInvoice.Tables[0].Select("EntryNo='" + GeneralClass.BrironexConvert.ToString(row["EntryNo"]) + "'");
                        foreach (DataRow row1 in drFind)
                        {
                            // A confirmation is created each time the order number differs from
                            // the previous row's, so one invoice can confirm several orders.
                            if (OrderEntryNo != GeneralClass.BrironexConvert.ToString(row1["OrderEntryNo"]))
                            {
                                OrderEntryNo = GeneralClass.BrironexConvert.ToString(row1["OrderEntryNo"]);
                                confirm = new OrderConfirmRT();
                                confirm.uniqueId = GeneralClass.BrironexConvert.ToInt64(row1["OrderRefNo"].ToString().Replace("RIO-", ""));
                                confirm.erpReferenceId = GeneralClass.BrironexConvert.ToString(row1["OrderEntryNo"]);
                                confirm.invoiceNumber = GeneralClass.BrironexConvert.ToString(row1["EntryNo"]);
                                confirm.orderStatus = "Invoiced";
                                confirm.bouncedItems = new List<bouncedItems>();

                                // Only order lines with ordered quantity above received quantity
                                // count as bounced.
                                DataRow[] drFind1 = dsOrder.Tables[0].Select("EntryNo='" + GeneralClass.BrironexConvert.ToString(row1["OrderEntryNo"]) + "' AND (OrderQty1-RecievedQty1)>0");
                                foreach (DataRow row2 in drFind1)
                                {
                                    items = new bouncedItems();
                                    items.distributorItemCode = GeneralClass.BrironexConvert.ToString(row2["FKProdID"]);
                                    // Bounced quantity is ordered minus received, e.g. 10 ordered
                                    // and 7 received give 3.
                                    items.bouncedQuantity = GeneralClass.BrironexConvert.ToInt64(row2["OrderQty1"]) - GeneralClass.BrironexConvert.ToInt64(row2["RecievedQty1"]);
                                    confirm.bouncedItems.Add(items);
                                }

                                orderConfirm.data.Add(confirm);
                            }
                        }
                        // rowCount counts invoices, not confirmations, so a batch holds
                        // DefaultRowCount-1 invoices and may carry more order entries.
                        rowCount += 1;
                    }
                    if (rowCount == DefaultRowCount)
                    {
                        jsonText = JsonConvert.SerializeObject(orderConfirm);
                        JsonWrite(jsonFile, jsonText);
                        ErrorMessage = ReturnedData = UploadData(RetailioDomain + "/distributorStoreOrders/myOrders", jsonText, "OrderStatus");
                        if (ShowAlert && ReturnedData != "")
                        {
                            strErrMsg = ReturnedData;
                        }
                        rowCount = 1;
                        orderConfirm = new OrderConfirmList();
                        orderConfirm.data = new List<OrderConfirmRT>();
                    }
                }
                // Each cancelled order is sent as "Failed" with no ERP reference; these are added
                // after the invoice batches and go out in the final upload.
                foreach (DataRow row in dsOrderCancel.Tables[0].Rows)
                {
                    confirm = new OrderConfirmRT();
                    confirm.uniqueId = GeneralClass.BrironexConvert.ToInt64(row["RefNo"].ToString().Replace("RIO-", ""));
                    confirm.erpReferenceId = null;
                    confirm.orderStatus = "Failed";
                    orderConfirm.data.Add(confirm);

                    rowCount += 1;
                }

                // Final upload of what remains, including all the failed orders.
                if (rowCount > 1)
                {
                    jsonText = JsonConvert.SerializeObject(orderConfirm);
                    JsonWrite(jsonFile, jsonText);
                    ErrorMessage = ReturnedData = UploadData(RetailioDomain + "/distributorStoreOrders/myOrders", jsonText, "OrderStatus");
                    if (ShowAlert && ReturnedData != "")
                    {
                        strErrMsg = ReturnedData;
                    }
                }
            }

            return strErrMsg;
        }
        /// <summary>
        /// Reports orders whose invoices were delivered in the date range, one entry per order and
        /// invoice, batched by invoice.
        /// </summary>
        public string blUploadOrderDelivered(DateTime FromDate, DateTime ToDate, bool ShowAlert, ref string ErrorMessage)
        {
            string strErrMsg = "";
            string ReturnedData = "";

            OrderConfirmList orderConfirm = new OrderConfirmList();
            orderConfirm.data = new List<OrderConfirmRT>();
            OrderConfirmRT confirm;
            bouncedItems items;

            string jsonFile = ExportPath + "\\Brironex_Retailio_OrderStatusDelivered";
            string jsonText = "";
            int rowCount = 1;
            string EntryNo = "";
            string OrderEntryNo = "";

            BL.Sale.blSales objblSale = new BL.Sale.blSales(ConnectionString, objSystemDef, objReturnTypes);
            // Delivered invoice rows that refer to orders with the "RIO" reference.
            DataSet dsInvoiceDelivered = objblSale.blSalesInvDelivered(FromDate.Date, ToDate.Date, "RIO");

            if (dsInvoiceDelivered.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dsInvoiceDelivered.Tables[0].Rows)
                {
                    if (EntryNo != GeneralClass.BrironexConvert.ToString(row["EntryNo"]))
                    {
                        EntryNo = GeneralClass.BrironexConvert.ToString(row["EntryNo"]);
                        DataRow[] drFind1 = dsInvoiceDelivered.Tables[0].Select("EntryNo='" + GeneralClass.BrironexConvert.ToString(row["EntryNo"]) + "'");
                        foreach (DataRow row1 in drFind1)
                        {
                            if (OrderEntryNo != GeneralClass.BrironexConvert.ToString(row1["OrderEntryNo"]))
                            {
                                OrderEntryNo = GeneralClass.BrironexConvert.ToString(row1["OrderEntryNo"]);
                                confirm = new OrderConfirmRT();
                                confirm.uniqueId = GeneralClass.BrironexConvert.ToInt64(row1["OrderRefNo"].ToString().Replace("RIO-", ""));
                                confirm.erpReferenceId = GeneralClass.BrironexConvert.ToString(row1["OrderEntryNo"]);
                                confirm.invoiceNumber = GeneralClass.BrironexConvert.ToString(row1["EntryNo"]);
                                // Delivered entries carry the invoice number but no bounced items.
                                confirm.orderStatus = "Delivered";
                                orderConfirm.data.Add(confirm);
                            }
                        }
                        rowCount += 1;
                    }
                    if (rowCount == DefaultRowCount)
                    {
                        jsonText = JsonConvert.SerializeObject(orderConfirm);
                        JsonWrite(jsonFile, jsonText);
                        // The "OrderDelivered" name keeps a separate log file and, unlike
                        // "OrderStatus", lets UploadData choose POST when DefaultRowCount is
                        // 100000.
                        ErrorMessage = ReturnedData = UploadData(RetailioDomain + "/distributorStoreOrders/myOrders", jsonText, "OrderDelivered");
                        if (ShowAlert && ReturnedData != "")
                        {
                            strErrMsg = ReturnedData;
                        }
                        rowCount = 1;
                        orderConfirm = new OrderConfirmList();
                        orderConfirm.data = new List<OrderConfirmRT>();
                    }
                }
                if (rowCount > 1)
                {
                    jsonText = JsonConvert.SerializeObject(orderConfirm);
                    JsonWrite(jsonFile, jsonText);
                    ErrorMessage = ReturnedData = UploadData(RetailioDomain + "/distributorStoreOrders/myOrders", jsonText, "OrderDelivered");
                    if (ShowAlert && ReturnedData != "")
                    {
                        strErrMsg = ReturnedData;
                    }
                }
            }
            else
            {
            }

            return strErrMsg;
        }

      
        #region Uplode & Downloade Functions    
        /// <summary>
        /// Sends a JSON body with the stored token and returns only exception text; an empty return
        /// means no exception, and the server reply is only written to the log.
        /// </summary>
        public string UploadData(string RetailioURL, string DataString, string UploadFileName)
        {
            StreamReader sr;
            string method = "POST";//New Api to post 
            // PUT is used for order status and whenever the batch size is below 100000, so the
            // default 10000 uses PUT and an "All" product count uses POST for other uploads.
            if (UploadFileName == "OrderStatus" || DefaultRowCount < 100000)
            {
                method = "PUT"; // New API to sync batch wise
            }
            string ReturnedData = "";
            string strstatus = "";
            string WebErrMesg = "";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(RetailioURL);
            //set headers here
            try
            {
                // The token is taken from the field, so settings must be restored before this
                // call.
                request.Headers.Add("Authorization", "Bearer " + Token);
                request.Headers.Add("source", "api-client");
                request.Headers.Add("version", "1.0.0");
                request.ContentType = "application/json";
                request.Method = method;
                // Timeout is in milliseconds, so 1000000 allows about 16.7 minutes per request.
                request.Timeout = 1000000;
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(DataString);
                request.ContentLength = bytes.Length;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                WebResponse response = request.GetResponse();
                sr = new StreamReader(response.GetResponseStream());
                string strseason = sr.ReadToEnd();
                sr.Close();
                requestStream.Close();
                ReturnedData += strseason;
            }
            catch (Exception ex)
            {
                WebErrMesg = ex.ToString();
                ReturnedData += ex.ToString();
            }
            // Each call overwrites the log named after UploadFileName, so only the last batch's
            // reply or exception is kept.
            TextWriter tw = new StreamWriter(General.gblstrExecutableDir + "\\Retailio_Upload" + UploadFileName + ".txt", false);
            tw.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + ReturnedData);
            tw.Close();
            return WebErrMesg;
        }
        /// <summary>
        /// Uploads a zip file as a multipart field named "file"; a non-OK HTTP status returns the
        /// response body as the error, and an exception returns its text.
        /// </summary>
        public string OutstandingUploadData(string RetailioURL, string StrZip, string UploadFileName)
        {
            string WebErrMesg = "";
            string ReturnedData = "";
            try
            {
                var client = new RestSharp.RestClient(RetailioURL);
                client.Timeout = -1;
                var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.AddHeader("Authorization", "Bearer " + Token);
                request.AddHeader("version", "1.0.0");
                request.AddHeader("source", "api-client");
                request.AddFile("file", StrZip);
                var response = client.Execute(request);
                ReturnedData += response.Content;
                // A reply with any status other than 200 counts as an error even if the body
                // describes success.
                if (!(response.StatusCode == System.Net.HttpStatusCode.OK))
                    WebErrMesg = ReturnedData;

            }
            catch (Exception ex)
            {
                WebErrMesg = ex.ToString();
                ReturnedData += ex.ToString();
            }

            // The reply or exception is logged the same way as in UploadData.
            TextWriter tw = new StreamWriter(General.gblstrExecutableDir + "\\Retailio_Upload" + UploadFileName + ".txt", false);
            tw.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + ReturnedData);
            tw.Close();
            return WebErrMesg;
        }
        /// <summary>
        /// Downloads with GET and the bearer token, saves the body to ImportPath under
        /// DownloadFileName with .txt, and returns the exception text or empty on success.
        /// </summary>
        public string DownloadDataString(string RetailioURL, string DownloadFileName)
        {
            string WebErrMesg = "";
            string strResp = "";
            DataSet ds = new DataSet();
            StreamReader sr;
            string method = "GET";
            Response resp = new Response();
            string ReturnedData = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(RetailioURL);
                request.Headers.Add("Authorization", "Bearer " + Token);
                request.Headers.Add("source", "api-client");
                request.Headers.Add("version", "1.0.0");
                request.ContentType = "application/json";
                request.Method = method;
                WebResponse response = request.GetResponse();
                sr = new StreamReader(response.GetResponseStream());
                strResp = sr.ReadToEnd();
                sr.Close();
                //Add to File
                File.WriteAllText(ImportPath + "\\" + DownloadFileName + ".txt", strResp);
                // The body is kept only for the log; callers read the saved file instead.
                ReturnedData = strResp;
            }
            catch (Exception ex)
            {
                WebErrMesg = ex.ToString();
                ReturnedData += ex.ToString();
            }
            // One shared download log, overwritten on every call.
            TextWriter tw = new StreamWriter(General.gblstrExecutableDir + "\\Retailio_Download.txt", false);
            tw.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + ReturnedData);
            tw.Close();
            return WebErrMesg;
        }
        /// <summary>
        /// Adds ".json" to the name and overwrites any existing file with the text.
        /// </summary>
        public void JsonWrite(string FileName, string str)
        {
            FileName += ".json";
            TextWriter tw = new StreamWriter(FileName, false);
            tw.WriteLine(str);
            tw.Close();
        }
        #endregion
    }

}
