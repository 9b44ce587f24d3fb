/*
 * Moves data between the local business database and a remote SOAP service in both directions.
 * Outbound, it turns customers, products, stock, batch stock, scheme offers, outstanding bills,
 * salesmen, invoices, prices and order statuses into pipe-separated text, and inbound it turns
 * downloaded sales-order lines into saved sales-order documents. blExportData is the entry point.
 * It restores the saved settings into the instance fields, checks the stored password with
 * blCheckPassword, and only then runs the selected uploads or the import. Each upload sends its
 * rows in chunks, Base64-encoded through WSCall, keeps a local CSV copy under ExportPath, and
 * gathers failures into StrError, the caller's ErrorMessage and a per-type error file.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;
using BL.Main;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using BL.CommonUI;
using BL.Purchase;
using BL.Inventory;

namespace BL.Utilities
{
    /// <summary>
    /// Holds the saved settings for one branch in instance fields. Those fields are filled by
    /// blRestoreRegParameters and read by the upload and import methods, so blExportData has to run
    /// that restore first.
    /// </summary>
    class blSmartStockist : blBase
    {
        #region Property Members
        /// <summary>
        /// Key suffix that separates the saved settings of each branch. It is built once in
        /// SetDefaults.
        /// </summary>
        private string FirmCode;
        /// <summary>
        /// Shared helper used to save the parameter group. blRestoreRegParameters and
        /// blImportSalesOrder create their own local blGeneral instead of using this one.
        /// </summary>
        private BL.Main.blGeneral objGeneral;
        private DataTable dtFilterProduct = new DataTable();

        /// <summary>
        /// Replaced by a new WSCall before every remote call. blImportSalesOrder reads its ErrorStr
        /// afterwards, so the last call made through this field decides that method's alert text.
        /// </summary>
        private WSCall objwscall = new WSCall();
        /// <summary>
        /// Field delimiter for every outgoing row and header. The downloaded order file is split on
        /// the same character, which is written literally in blOrderToUser.
        /// </summary>
        private string Separator = "|";
        /// <summary>
        /// Endpoint for every upload call. Downloads and confirmations use their own addresses.
        /// </summary>
        private string DomainName = "http://smartstockist.in/Services/SmartUploads.asmx";
        /// <summary>
        /// SOAP action namespace set on every WSCall before Invoke.
        /// </summary>
        private string strAction = "http://smartproject.in/";

        /// <summary>
        /// UserId through SmartPassword start empty and stay empty until blRestoreRegParameters
        /// finds a saved value with the matching name.
        /// </summary>
        private string UserId = "";
        private string Password = "";
        private string SeriesSalesOrder = "";
        private string ExportPath = "";
        private string ImportPath = "";
        private string SmartPassword = "";
        /// <summary>
        /// Date range for blUploadOrderStatus. blExportData overwrites these fields on every
        /// export, before any upload runs.
        /// </summary>
        private DateTime FromDate = DateTime.Now;
        private DateTime ToDate = DateTime.Now;
        /// <summary>
        /// Validity date of the saved password. blCheckPassword compares it, plus a 30-day grace
        /// period, against the current business date.
        /// </summary>
        private DateTime ValidTill = DateTime.Now.Date;
        /// <summary>
        /// Collects error text across all the uploads of one export. blExportData clears it at the
        /// start and returns it when alerts are shown.
        /// </summary>
        private string StrError = "";

        #endregion

        #region Constructors
        /// <summary>
        /// Both constructors end in SetDefaults, so objGeneral and FirmCode are set before any
        /// other method can run.
        /// </summary>
        public blSmartStockist()
        {
            SetDefaults();
        }

        public blSmartStockist(string ConnectionString, SystemClass.SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion

        #region User Defined Functions
        /// <summary>
        /// Prepares the shared helper and the branch key from the current system definition.
        /// </summary>
        private void SetDefaults()
        {
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            // The registration serial is upper-cased and the branch number is left-padded to two
            // digits. For example, serial "ab12" with branch 7 gives "AB12/07". PadLeft never
            // truncates, so branch 123 gives "AB12/123".
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Returns true only when the password regenerated from the registration details matches
        /// the typed one. If the local check fails, it asks the web service for the current
        /// password and validity, and on a match it saves those values. Any exception in that
        /// remote path yields false.
        /// </summary>
        public bool blCheckPassword(string TypedPass, string UserId, DateTime ValidTill)
        {
            bool retValue = false;
            // Allows a 30-day grace period after ValidTill. Once the current business date passes
            // ValidTill plus 30 days, the typed password is blanked, so the local comparison below
            // cannot succeed.
            if (SystemClass.General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
                TypedPass = "";

            // Prefix that goes in front of the user id. For example, branch 3 with user "AB12"
            // becomes "S/03/AB12", and the PadRight below fills it with '0' characters to 16
            // characters: "S/03/AB120000000".
            string strBranchNo = "S" + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "/";
            string companyName = objSystemDef.RegTo;
            // Removes an "M/S" marker from the registered name so that the generated password does
            // not depend on it. For example, "ABC M/S TRADERS" has the marker at index 4 and
            // becomes "ABC" + " " + " TRADERS", which is "ABC  TRADERS". A marker at index 0
            // leaves only the text after it, with leading spaces.
            int locFirmType = companyName.IndexOf("M/S");
            if (!(locFirmType == -1))
            {
                if (locFirmType > 0)
                    companyName = companyName.Substring(0, locFirmType - 1) + " " + companyName.Substring(locFirmType + 3);
                else
                    companyName = "" + " " + companyName.Substring(locFirmType + 3);
            }

            // Each Replace pass turns every pair of spaces into one space, so three passes shrink
            // short runs of spaces. For example, "ABC  TRADERS" becomes "ABC TRADERS".
            companyName = companyName.Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");

            // First attempt: compare against the password passed in by the caller. It is skipped
            // when either the user id or the typed password is empty.
            if (!string.IsNullOrEmpty(UserId) && !string.IsNullOrEmpty(TypedPass))
            {
                // Both attempts build the password from the same arguments. The prefixed user id
                // and ValidTill are the only inputs that change between users and renewals.
                string strGeneratedPassword = SystemClass.Registration.GeneratePassword(
                    objSystemDef.RegSrNo, companyName, objSystemDef.RegAddress, objSystemDef.RegStation,
                    (strBranchNo + UserId).PadRight(16, '0'), "1", "SMRT1.1", "", ValidTill, "1", ValidTill, 
                    objSystemDef.RegBrand, "", "", false);
                if (!string.IsNullOrEmpty(strGeneratedPassword) && !string.IsNullOrEmpty(TypedPass))
                {
                    // Both sides are trimmed, so leading or trailing blanks in the stored or typed
                    // value do not cause a mismatch.
                    if (strGeneratedPassword.Trim() == TypedPass.Trim())
                        retValue = true;
                }
            }

            // Second attempt: runs only when the local check failed and a user id exists. The
            // ValidTill and TypedPass parameters are overwritten with the values the service
            // returns.
            if (!retValue && !string.IsNullOrEmpty(UserId))
            {
                try
                {
                    // The service client comes from the base class. A failure here falls into the
                    // catch below and the method returns false.
                    wsGeneral.IwsGeneralClient b1 = base.GetWebService();
                    string SmartPassInfo = b1.wsGetClientIntgPWD(objSystemDef.RegSrNo, "SMA", "SWIL", "SWIL");
                    if (SmartPassInfo != "")
                    {
                        // The reply is expected to be "password;date". A reply with fewer than two
                        // parts is ignored and the method returns false.
                        string[] strValues = SmartPassInfo.Split(new char[] { ';' });
                        if (strValues.Length > 1)
                        {
                            TypedPass = BrironexConvert.ToString(strValues[0]);
                            ValidTill = BrironexConvert.ToDateTime(strValues[1]);

                            // Applies the same 30-day grace rule to the validity date the service
                            // returned.
                            if (SystemClass.General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
                                TypedPass = "";

                            if (!string.IsNullOrEmpty(TypedPass))
                            {
                                string strGeneratedPassword = SystemClass.Registration.GeneratePassword(
                                    objSystemDef.RegSrNo, companyName, objSystemDef.RegAddress, objSystemDef.RegStation,
                                    (strBranchNo + UserId).PadRight(16, '0'), "1", "SMRT1.1", "", ValidTill, "1", ValidTill, 
                                    objSystemDef.RegBrand, "", "", false);
                                if (!string.IsNullOrEmpty(strGeneratedPassword) && !string.IsNullOrEmpty(TypedPass))
                                {
                                    if (strGeneratedPassword.Trim() == TypedPass.Trim())
                                    {
                                        // On a match, the fetched password and validity date are
                                        // saved, together with the current field values, so the
                                        // next local check can succeed without the service.
                                        blSaveRegParameters(UserId, TypedPass, SmartPassword, ValidTill, ExportPath, ImportPath, SeriesSalesOrder);
                                        retValue = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                { retValue = false; }
            }

            // False means the caller gets the literal "Password" from blExportData instead of
            // running any transfer.
            return retValue;
        }

        /// <summary>
        /// Saves the seven settings under the branch's parameter group. The names must match the
        /// case labels in blRestoreRegParameters, or the values will not be read back.
        /// </summary>
        public void blSaveRegParameters(string UserID, string Password, string SmartPassword, DateTime ValidTill, string ExportPath, string ImportPath, string SalesOrderSeries)
        {
            string[] aName = { "UserId", "Password", "SmartPassword", "ValidTill", "ExportPath", "ImportPath", "SalesOrderSeries" };
            object[] aValue = { UserID, Password, SmartPassword, ValidTill, ExportPath, ImportPath, SalesOrderSeries };
            objGeneral.blSetRptParameter(aName, aValue, "SmartStockist" + FirmCode, true);
        }

        /// <summary>
        /// Copies each saved setting into the matching ref argument, chosen by the parameter name
        /// in each row. Arguments that have no saved row keep the values they had on entry.
        /// </summary>
        public void blRestoreRegParameters(ref string UserID, ref string Password, ref string SmartPassword, ref DateTime ValidTill, ref string ExportPath, ref string ImportPath, ref string SalesOrderSeries)
        {
            // Uses a local blGeneral instead of the objGeneral field, so this method does not
            // depend on SetDefaults having run.
            blGeneral objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsParameters = new DataSet();

            dsParameters = objGeneral.GetRptParameter("SmartStockist" + FirmCode);
            // An empty parameter group leaves every ref argument unchanged. The row loop does
            // nothing in that case.
            if (dsParameters.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i <= dsParameters.Tables[0].Rows.Count - 1; i++)
                {
                    string strValue = BrironexConvert.ToString(dsParameters.Tables[0].Rows[i]["ParameterValue"]);
                    // Names not listed below are ignored, so extra saved parameters are harmless.
                    switch (BrironexConvert.ToString(dsParameters.Tables[0].Rows[i]["ParameterName"]))
                    {
                        case "UserId":
                            UserID = strValue;
                            break;
                        case "Password":
                            Password = strValue;
                            break;
                        case "SmartPassword":
                            SmartPassword = strValue;
                            break;

                        // Unlike the other cases, "FromDate" and "ToDate" write the instance
                        // fields and not a ref argument. blExportData then overwrites both fields
                        // with the requested range.
                        case "FromDate":
                            FromDate = BrironexConvert.ToDateTime(strValue);
                            break;
                        case "ToDate":
                            ToDate = BrironexConvert.ToDateTime(strValue);
                            break;
                        case "ValidTill":
                            ValidTill = BrironexConvert.ToDateTime(strValue);
                            break;
                        case "ExportPath":
                            ExportPath = strValue;
                            break;
                        case "ImportPath":
                            ImportPath = strValue;
                            break;
                        case "SalesOrderSeries":
                            SalesOrderSeries = strValue;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs one transfer cycle: it restores the settings, checks the password, and then either
        /// imports orders (FormType "I") or runs every selected upload. It returns the import text,
        /// the error text or a success message. When ShowAlert is false and the run is an export,
        /// it returns an empty string.
        /// </summary>
        public string blExportData(DateTime FromDate, DateTime ToDate, string FormType, int RecCount, bool ExportCustomers, bool ExportProducts, bool ExportStock, bool ExportStockBatchWise, bool ExportSchemeOffers, bool ExportOutstanding, bool ExportSalesmen, bool ExportInvoices, bool ExportPrices, bool ShowAlert, ref string ErrorMessage)
        {
            var retResult = "";
            // Passes the instance fields by reference, so the upload methods below read
            // ExportPath, SmartPassword and the other settings from these fields.
            blRestoreRegParameters(ref UserId, ref Password, ref SmartPassword, ref ValidTill, ref ExportPath, ref ImportPath, ref SeriesSalesOrder);
            // The saved SmartPassword is the value checked here. UserId and Password are the
            // credentials sent with every remote call.
            if (blCheckPassword(SmartPassword, UserId, ValidTill))
            {
                // Import mode skips all uploads. Any other FormType value runs the selected
                // uploads.
                if (FormType == "I")
                    retResult = blImportSalesOrder(objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);
                else
                {
                    // Clears errors from an earlier run, so the returned text covers only this
                    // export.
                    StrError = "";
                    // The order status upload reads the requested range from these fields.
                    this.FromDate = FromDate;
                    this.ToDate = ToDate;
                    // Uploads run one after another in a fixed order: customers, products, stock,
                    // batch stock, schemes, outstanding, salesmen, invoices, prices, then order
                    // status. A failed upload does not stop the later ones.
                    if (ExportCustomers)
                        blUploadCustomer(RecCount, objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);

                    if (ExportProducts)
                        blUploadProduct(RecCount, objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);

                    if (ExportStock)
                        blUploadStock(RecCount, objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);

                    if (ExportStockBatchWise)
                        blUploadStockBatchWise(RecCount, objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);

                    if (ExportSchemeOffers)
                        blUploadScheme(RecCount, objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);

                    if (ExportOutstanding)
                        blUploadOutstanding(RecCount, objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);

                    if (ExportSalesmen)
                        blUploadSalesMan(RecCount, objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);

                    if (ExportInvoices)
                        blUploadInvoices(RecCount, FromDate, ToDate, objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);

                    if (ExportPrices)
                        blUploadPrice(RecCount, objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);

                    // Order status is uploaded only for FormType "US". No flag argument controls
                    // it.
                    if (FormType == "US")
                        blUploadOrderStatus(RecCount, objSystemDef.AWACSDevID, UserId, Password, ShowAlert, ref ErrorMessage);

                    // Any text collected in StrError counts as failure, even if only one chunk of
                    // one upload failed.
                    if (ShowAlert)
                    {
                        if (StrError != "")
                            retResult = StrError;
                        else
                            retResult = "Data Exported Sucessfully";
                    }
                }
            }
            else
                retResult = "Password";

            // Returns the literal "Password" when the check fails, so the caller can tell that
            // case apart from an upload error.
            return retResult;
        }

        /// <summary>
        /// Uploads the customer master in chunks. The "No" column is split to fill the licence and
        /// PAN fields, and each chunk is appended to the local CSV before it is sent to the
        /// "Customers" operation.
        /// </summary>
        public void blUploadCustomer(long ProductCount, string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            // The CSV and error files sit under ExportPath, which comes from the restored
            // settings. If ExportPath is empty, the paths start with a backslash.
            string FileName = ExportPath + "\\SmartStockist_Customer.CSV";
            string ErrorFileName = ExportPath + "\\SmartStockist_Customer_Error.txt";
            // Both files are emptied first, so they hold only this run's chunks and errors.
            File.WriteAllText(FileName, "");
            File.WriteAllText(ErrorFileName, "");

            StringBuilder sb = new StringBuilder();
            // 24 columns. Each row below must produce exactly 24 pipe-separated fields, in this
            // order.
            string strHeader = "UserId" + Separator + "Code" + Separator + "Name" + Separator + "Address1" + Separator +
                "Address2" + Separator + "Address3" + Separator + "City" + Separator + "State" + Separator +
                "Area" + Separator + "Pincode" + Separator + "Keyperson" + Separator + "Cell" + Separator + 
                "Phone" + Separator + "Email" + Separator + "DrugLic1" + Separator + "DrugLic2" + Separator +
                "DrugLic3" + Separator + "DrugLic4" + Separator + "DrugLic5" +  Separator + "DrugLic6" + Separator +
                "GSTIN" + Separator + "SalesmenCode" + Separator + "PAN" + Separator + "IsLocked";
            sb.AppendLine(strHeader);
            DataTable dtPartyList = new DataTable();

            // blGetData("", 0) fills dsMasterList, and its first table is the customer list.
            CommonUI.blCustomer oPaymentAlertsDtl = new blCustomer(ConnectionString, objSystemDef, objReturnTypes);
            oPaymentAlertsDtl.blGetData("", 0);
            dtPartyList = oPaymentAlertsDtl.dsMasterList.Tables[0] as DataTable;
            // The counter starts at 1 and a chunk is sent when it reaches ProductCount. For
            // example, with 100 a full chunk holds the header plus 99 rows. With ProductCount of 1
            // or less the counter never matches, so every row goes in the single final upload.
            int iCounter = 1;
            var dsResult = dtPartyList;
            if (dsResult.Rows.Count > 0)
            {
                foreach (DataRow dr in dtPartyList.Rows)
                {
                    // "No" holds comma-separated "label:value" entries. For example, with a DL
                    // label of "DL", the value "DL:123,License 1:456" gives strDL1 "123" and
                    // strDL2 "456".
                    string[] strNoS = dr["No"].ToString().Split(',');
                    string strDL1 = "";
                    string strDL2 = "";
                    string strDL3 = "";
                    string strDL4 = "";
                    string strDL5 = "";
                    string strDL6 = "";
                    string strPAN = "";
                    for (int i = 0; i <= strNoS.Length - 1; i++)
                    {
                        // The PAN entry is looked for only when a PAN label is configured. The
                        // "label:" prefix is removed to leave the number.
                        if (objSystemDef.LicenseNoForPAN != "")
                        {
                            if (BrironexConvert.ToString(strNoS[i]).Length > 0 && strNoS[i].IndexOf(objSystemDef.LicenseNoForPAN) >= 0)
                            {
                                strPAN = strNoS[i].Replace(objSystemDef.LicenseNoForPAN + ":", "");
                            }
                        }


                        // If several entries match the same label, the last one wins, because each
                        // match overwrites the variable.
                        if (strNoS[i].IndexOf(objSystemDef.LicenseNoForDL) >= 0)
                        {
                            strDL1 = strNoS[i].Replace(objSystemDef.LicenseNoForDL + ":", "");
                        }
                        // "License 1" fills DrugLic2, and "License 3" to "License 5" fill DrugLic3
                        // to DrugLic5. No entry fills strDL6, so DrugLic6 is written empty.
                        if (strNoS[i].IndexOf("License 1") >= 0)
                        {
                            strDL2 = strNoS[i].Replace("License 1:", "");
                        }
                        if (strNoS[i].IndexOf("License 3") >= 0)
                        {
                            strDL3 = strNoS[i].Replace("License 3:", "");
                        }
                        if (strNoS[i].IndexOf("License 4") >= 0)
                        {
                            strDL4 = strNoS[i].Replace("License 4:", "");
                        }
                        if (strNoS[i].IndexOf("License 5") >= 0)
                        {
                            strDL5 = strNoS[i].Replace("License 5:", "");
                        }
                    }

                    // Newlines in the address are replaced with spaces, because each record must
                    // stay on one line. Address2, Address3, Cell, Phone and Email are written
                    // empty. Keyperson takes Contact, SalesmenCode takes ReferBy, and IsLocked is
                    // 1 only for defaulters.
                    string rowdata = UserID + Separator + dr["PKID"].ToString() + Separator +
                        FormatedStr(dr["Customer"], false) + Separator +
                        FormatedStr(BrironexConvert.ToString(dr["Address"]).Replace("\n", " "), false) + Separator + Separator + Separator +
                        FormatedStr(dr["Station"], false) + Separator + FormatedStr(dr["State"], false) + Separator +
                        FormatedStr(dr["Locality"], false) + Separator + dr["Pincode"].ToString() + Separator + 
                        dr["Contact"].ToString() + Separator + Separator + Separator + Separator + 
                        FormatedStr(strDL1, false) + Separator + FormatedStr(strDL2, false) + Separator + 
                        FormatedStr(strDL3, false) + Separator + FormatedStr(strDL4, false) + Separator + 
                        FormatedStr(strDL5, false) + Separator + FormatedStr(strDL6, false) + Separator + 
                        BrironexConvert.ToString(dr["GSTNo"]) + Separator + FormatedStr(dr["ReferBy"], false) + Separator + 
                        FormatedStr(strPAN, false) + Separator + (BrironexConvert.ToBoolean(dr["IsDefaulter"]) == false ? 0 : 1);

                    // AppendLine ends the row with Environment.NewLine.
                    sb.AppendLine(rowdata);
                    iCounter += 1;
                    // When the chunk is full, it is written to the local file and uploaded. The
                    // counter and buffer are then reset, and the header goes in again, so every
                    // payload starts with its own header.
                    if (iCounter == ProductCount)
                    {
                        FileWriteAppend(FileName, sb.ToString());
                        // The same text written to the file is encoded as UTF-8 and sent as Base64
                        // in the Content parameter.
                        byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                        // A fresh WSCall per chunk means the parameters of one call never carry
                        // over to the next.
                        objwscall = new WSCall(DomainName, "Customers");
                        objwscall.SoapAction = strAction;
                        objwscall.Param.Add("DeveloperID", DeveloperID);
                        objwscall.Param.Add("UserID", UserID);
                        objwscall.Param.Add("Password", Password);
                        objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                        objwscall.Invoke(true, IsShowAlert);
                        // The line added to StrError gets a timestamp and the API name. The whole
                        // accumulated StrError is then added to ErrorMessage and written to the
                        // error file.
                        if (objwscall.ErrorStr != "")
                        {
                            StrError += "\n" + DateTime.Now.ToString() + " : UploadCustomer-API: " + objwscall.ErrorStr;
                            ErrorMessage += StrError;
                            FileWriteAppend(ErrorFileName, StrError);
                        }
                        // Restarting the counter at 1 keeps the same 99-rows-per-100 chunk size
                        // for every later chunk.
                        iCounter = 1;
                        sb = new StringBuilder();
                        sb.AppendLine(strHeader);
                    }
                }

            }
            // Sends the rows left over after the last full chunk. The counter is still 1 when
            // nothing is pending, including when there are no customers, so no header-only payload
            // is sent.
            if (iCounter > 1)
            {
                FileWriteAppend(FileName, sb.ToString());
                byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                objwscall = new WSCall(DomainName, "Customers");
                objwscall.SoapAction = strAction;
                objwscall.Param.Add("DeveloperID", DeveloperID);
                objwscall.Param.Add("UserID", UserID);
                objwscall.Param.Add("Password", Password);
                objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                objwscall.Invoke(true, IsShowAlert);
                if (objwscall.ErrorStr != "")
                {
                    StrError += "\n" + DateTime.Now.ToString() + " : UploadCustomer-API: " + objwscall.ErrorStr;
                    ErrorMessage += StrError;
                    FileWriteAppend(ErrorFileName, StrError);
                }
            }

        }

        /// <summary>
        /// Uploads the product master in chunks to the "Products" operation, using the same
        /// counter, file and error handling as the customer upload.
        /// </summary>
        public void blUploadProduct(long ProductCount, string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            string FileName = ExportPath + "\\SmartStockist_Product.CSV";
            string ErrorFileName = ExportPath + "\\SmartStockist_Product_Error.txt";
            File.WriteAllText(FileName, "");
            File.WriteAllText(ErrorFileName, "");

            blProductMaster objProductMaster = new blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
            StringBuilder sb = new StringBuilder();
            // 15 columns. Box pack, case pack, division, category, content, UPC and PTS are sent
            // empty. The group name fills Company and SaleRate fills PTS.
            string strHeader = "UserId" + Separator + "Code" + Separator + "Name" + Separator + "Pack" + Separator + "BoxPack" + Separator + "CasePack" + Separator + "Company" + Separator + "Division" + Separator +
                "Category" + Separator + "Content" + Separator + "UPC" + Separator + "MRP" + Separator + "PTS" + Separator + "PTR" + Separator + "IsLocked";
            string rowdata = "";
            sb.AppendLine(strHeader);
            // Product rows come from blGetAllProductforiOrder, which blUploadPrice also reads. A
            // missing first table throws before any upload.
            DataSet dsResult = objProductMaster.blGetAllProductforiOrder(0, 0);
            int iCounter = 1;
            if (dsResult.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsResult.Tables[0].Rows)
                {
                    // Pack is ProdConv1 and Unit2 joined by a space, for example "10 TAB".
                    // IsLocked is "0" when Status is "C" and "1" otherwise.
                    rowdata = UserID + Separator + dr["PKID"].ToString() + Separator + FormatedStr(dr["NameToDisplay"], false)
                        + Separator + dr["ProdConv1"].ToString().Trim() + " " + dr["Unit2"].ToString() + Separator + Separator + Separator + FormatedStr(dr["GroupName"], false) + Separator + Separator + Separator + Separator + Separator + dr["MRP"].ToString()
                        + Separator + dr["SaleRate"].ToString() + Separator + dr["TradeRate"].ToString() + Separator + (BrironexConvert.ToString(dr["Status"]) == "C" ? "0" : "1");
                    sb.AppendLine(rowdata);

                    iCounter += 1;
                    // A full chunk holds ProductCount minus 1 product rows.
                    if (iCounter == ProductCount)
                    {
                        FileWriteAppend(FileName, sb.ToString());
                        byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                        objwscall = new WSCall(DomainName, "Products");
                        objwscall.SoapAction = strAction;
                        objwscall.Param.Add("DeveloperID", DeveloperID);
                        objwscall.Param.Add("UserID", UserID);
                        objwscall.Param.Add("Password", Password);
                        objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                        objwscall.Invoke(true, IsShowAlert);
                        if (objwscall.ErrorStr != "")
                        {
                            // Unlike the other uploads, a product error replaces ErrorMessage and
                            // StrError instead of adding to them. Only the latest product failure
                            // is kept, and earlier errors from this export are dropped from both.
                            ErrorMessage = StrError = DateTime.Now.ToString() + " : UploadProduct-API: " + objwscall.ErrorStr;                            
                            FileWriteAppend(ErrorFileName, StrError);
                        }
                        iCounter = 1;
                        sb = new StringBuilder();
                        sb.AppendLine(strHeader);
                    }
                }
            }
            // The final partial chunk is sent only if at least one row is pending.
            if (iCounter > 1)
            {
                FileWriteAppend(FileName, sb.ToString());
                byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                objwscall = new WSCall(DomainName, "Products");
                objwscall.SoapAction = strAction;
                objwscall.Param.Add("DeveloperID", DeveloperID);
                objwscall.Param.Add("UserID", UserID);
                objwscall.Param.Add("Password", Password);
                objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                objwscall.Invoke(true, IsShowAlert);
                if (objwscall.ErrorStr != "")
                {
                    ErrorMessage = StrError = DateTime.Now.ToString() + " : UploadProduct-API: " + objwscall.ErrorStr;
                    FileWriteAppend(ErrorFileName, StrError);
                }
            }

        }

        /// <summary>
        /// Uploads the current quantity for each row of the product list to the "Stock" operation,
        /// with the same chunking as the other uploads.
        /// </summary>
        public void blUploadStock(long ProductCount, string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            string FileName = ExportPath + "\\SmartStockist_Stock.CSV";
            string ErrorFileName = ExportPath + "\\SmartStockist_Stock_Error.txt";
            File.WriteAllText(FileName, "");
            File.WriteAllText(ErrorFileName, "");

            // Null godown and stock filters are passed straight to blGetProdList.
            string GodownId = null;
            string CheckStock = null;

            blProductMaster objProductMaster = new blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
            StringBuilder sb = new StringBuilder();
            string strHeader = "UserId" + Separator + "ProductCode" + Separator + "Closing";
            string rowdata = "";
            sb.AppendLine(strHeader);
            // The "%%" pattern and "A" argument are the same ones the batch-wise upload uses, so
            // both uploads read the same product list.
            BrironexDataControls.DataSets.dsListProduct dsProdList = objProductMaster.blGetProdList("%%", 0, 0, DBNull.Value, false, 0, 0, "", false, "", false, "", "", "A", true, GodownId, CheckStock, true);
            // A null result or a dataset with no tables skips the upload entirely. The CSV and
            // error files were still emptied.
            if (dsProdList != null)
            {
                if (dsProdList.Tables.Count > 0)
                {
                    int iCounter = 1;
                    foreach (DataRow dr in dsProdList.Tables[0].Rows)
                    {
                        // Three fields: user, product id and current quantity, matching the three
                        // header columns.
                        rowdata = UserID + Separator + dr["PKProdId"].ToString() + Separator + dr["CurrQty"].ToString();
                        sb.AppendLine(rowdata);
                        iCounter += 1;
                        // A full chunk holds ProductCount minus 1 rows.
                        if (iCounter == ProductCount)
                        {
                            FileWriteAppend(FileName, sb.ToString());
                            byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                            objwscall = new WSCall(DomainName, "Stock");
                            objwscall.SoapAction = strAction;
                            objwscall.Param.Add("DeveloperID", DeveloperID);
                            objwscall.Param.Add("UserID", UserID);
                            objwscall.Param.Add("Password", Password);
                            objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                            objwscall.Invoke(true, IsShowAlert);
                            if (objwscall.ErrorStr != "")
                            {
                                StrError += "\n" + DateTime.Now.ToString() + " : Stock-API: " + objwscall.ErrorStr;
                                ErrorMessage += StrError;
                                FileWriteAppend(ErrorFileName, StrError);
                            }
                            iCounter = 1;
                            sb = new StringBuilder();
                            sb.AppendLine(strHeader);
                        }
                    }
                    // The final flush sits inside the table check, so no upload happens when there
                    // is no table.
                    if (iCounter > 1)
                    {
                        FileWriteAppend(FileName, sb.ToString());
                        byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                        objwscall = new WSCall(DomainName, "Stock");
                        objwscall.SoapAction = strAction;
                        objwscall.Param.Add("DeveloperID", DeveloperID);
                        objwscall.Param.Add("UserID", UserID);
                        objwscall.Param.Add("Password", Password);
                        objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                        objwscall.Invoke(true, IsShowAlert);
                        if (objwscall.ErrorStr != "")
                        {
                            StrError += "\n" + DateTime.Now.ToString() + " : Stock-API: " + objwscall.ErrorStr;
                            ErrorMessage += StrError;
                            FileWriteAppend(ErrorFileName, StrError);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uploads quantity per product batch with expiry to the "StockBatchwise" operation. It
        /// reads the same product list call as blUploadStock.
        /// </summary>
        public void blUploadStockBatchWise(long ProductCount, string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            string FileName = ExportPath + "\\SmartStockist_StockBatchWise.CSV";
            string ErrorFileName = ExportPath + "\\SmartStockist_StockBatchWise_Error.txt";
            File.WriteAllText(FileName, "");
            File.WriteAllText(ErrorFileName, "");

            string GodownId = null;
            string CheckStock = null;

            blProductMaster objProductMaster = new blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
            StringBuilder sb = new StringBuilder();
            string strHeader = "UserId" + Separator + "ProductCode" + Separator + "Batch" + Separator + "Expiry" + Separator + "Closing";
            string rowdata = "";
            sb.AppendLine(strHeader);
            BrironexDataControls.DataSets.dsListProduct dsProdList = objProductMaster.blGetProdList("%%", 0, 0, DBNull.Value, false, 0, 0, "", false, "", false, "", "", "A", true, GodownId, CheckStock, true);
            // This method reads Tables[0] directly, without the null and table-count checks that
            // blUploadStock makes.
            if (dsProdList.Tables[0].Rows.Count > 0)
            {
                int iCounter = 1;
                string ExpiryDate = "";
                foreach (DataRow dr in dsProdList.Tables[0].Rows)
                {
                    ExpiryDate = "";
                    // Expiry is formatted as dd/MM/yyyy with the invariant culture, so the output
                    // does not depend on machine settings. An empty value stays an empty field.
                    if (BrironexConvert.ToString(dr["ExpiryDate"]) != "")
                        ExpiryDate = BrironexConvert.ToDateTime(dr["ExpiryDate"]).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                    // Five fields match the five header columns: user, product, batch, expiry and
                    // closing quantity.
                    rowdata = UserID + Separator + dr["PKProdId"].ToString() + Separator + dr["BatchNo"].ToString() + Separator + ExpiryDate + Separator + dr["CurrQty"].ToString();
                    sb.AppendLine(rowdata);
                    iCounter += 1;
                    // Uses the same threshold as the other uploads: a full chunk holds
                    // ProductCount minus 1 rows.
                    if (iCounter == ProductCount)
                    {
                        FileWriteAppend(FileName, sb.ToString());
                        byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                        objwscall = new WSCall(DomainName, "StockBatchwise");
                        objwscall.SoapAction = strAction;
                        objwscall.Param.Add("DeveloperID", DeveloperID);
                        objwscall.Param.Add("UserID", UserID);
                        objwscall.Param.Add("Password", Password);
                        objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                        objwscall.Invoke(true, IsShowAlert);
                        if (objwscall.ErrorStr != "")
                        {
                            StrError += "\n" + DateTime.Now.ToString() + " : StockList-API: " + objwscall.ErrorStr;
                            ErrorMessage += StrError;
                            FileWriteAppend(ErrorFileName, StrError);
                        }
                        iCounter = 1;
                        sb = new StringBuilder();
                        sb.AppendLine(strHeader);
                    }
                }
                // Sends the rows left after the last full chunk.
                if (iCounter > 1)
                {
                    FileWriteAppend(FileName, sb.ToString());
                    byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                    objwscall = new WSCall(DomainName, "StockBatchwise");
                    objwscall.SoapAction = strAction;
                    objwscall.Param.Add("DeveloperID", DeveloperID);
                    objwscall.Param.Add("UserID", UserID);
                    objwscall.Param.Add("Password", Password);
                    objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                    objwscall.Invoke(true, IsShowAlert);
                    if (objwscall.ErrorStr != "")
                    {
                        StrError += "\n" + DateTime.Now.ToString() + " : StockList-API: " + objwscall.ErrorStr;
                        ErrorMessage += StrError;
                        FileWriteAppend(ErrorFileName, StrError);
                    }
                }
            }
        }


        /// <summary>
        /// Uploads product-level promotions to the "SchemeOffers" operation. Only promotions
        /// applied to a single product ("PN") produce rows, and the row layout depends on the
        /// promotion type.
        /// </summary>
        public void blUploadScheme(long ProductCount, string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            string FileName = ExportPath + "\\SmartStockist_SchemeOffers.CSV";
            string ErrorFileName = ExportPath + "\\SmartStockist_SchemeOffers_Error.txt";
            File.WriteAllText(FileName, "");
            File.WriteAllText(ErrorFileName, "");
            StringBuilder sb = new StringBuilder();
            // 9 columns. Every row below ends with a separator, which leaves Remarks empty.
            string strHeader = "UserId" + Separator + "ProductCode" + Separator + "BaseQuantity" + Separator + "FreeQuantity" + Separator + "MinQuantity" + Separator + "SchemePercentage" + Separator + "SchemeFrom" + Separator + "SchemeUpto" + Separator + "Remarks";
            string rowdata = "";
            sb.AppendLine(strHeader);

            blProductMaster objProductMaster = new blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
            // The "S" argument is passed to the promotion helper as given. blGetList(null) fills
            // dsPromotionList.
            Sale.blSalesPromotion objPromotion = new Sale.blSalesPromotion("S", ConnectionString, objSystemDef, objReturnTypes);
            objPromotion.blGetList(null);
            if (objPromotion.dsPromotionList.Tables.Count > 0)
            {
                int iCounter = 1;
                foreach (DataRow drPromotion in objPromotion.dsPromotionList.Tables[0].Rows)
                {
                    // Promotions with any other PromotionApplyOn value are skipped, but they still
                    // advance the chunk counter below.
                    if (drPromotion["PromotionApplyOn"].ToString() == "PN")
                    {
                        string FromDate = "";
                        string ToDate = "";
                        // Scheme dates use two-digit years (dd/MM/yy), unlike the four-digit
                        // expiry in the batch upload. Empty dates stay empty.
                        if (BrironexConvert.ToString(drPromotion["PromotionFromDt"]) != "")
                            FromDate = BrironexConvert.ToDateTime(drPromotion["PromotionFromDt"]).ToString("dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);

                        if (BrironexConvert.ToString(drPromotion["PromotionToDt"]) != "")
                            ToDate = BrironexConvert.ToDateTime(drPromotion["PromotionToDt"]).ToString("dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture);

                        // Loads the promotion's product in view mode. The row taken from dsProduct
                        // is not used when the output row is built.
                        objProductMaster.blGetUniqueData(BrironexConvert.ToInt64(drPromotion["FKProdID"]), SystemClass.General.FormMode.View);
                        DataRow drProduct = objProductMaster.dsProduct.Product[0];

                        // Free-quantity scheme: PromotionApplyQty goes in BaseQuantity and
                        // PromotionQty in FreeQuantity. MinQuantity and SchemePercentage stay
                        // empty.
                        if (drPromotion["Promotion"].ToString() == "FQ")
                        {
                            rowdata = UserID + Separator + drPromotion["FKProdID"].ToString() + Separator +
                            drPromotion["PromotionApplyQty"].ToString() + Separator + drPromotion["PromotionQty"].ToString() + Separator + Separator + Separator + FromDate + Separator + ToDate + Separator;

                            sb.AppendLine(rowdata);
                        }
                        else if (drPromotion["Promotion"].ToString() == "SP")
                        {
                            // "SP" promotions put PromotionAmt in the FreeQuantity position. Any
                            // other promotion type adds no row.
                            rowdata = UserID + Separator + drPromotion["FKProdID"].ToString() + Separator +
                            drPromotion["PromotionApplyQty"].ToString() + Separator + drPromotion["PromotionAmt"].ToString() + Separator + Separator + Separator + FromDate + Separator + ToDate + Separator;
                            sb.AppendLine(rowdata);
                        }
                    }
                    // The counter counts promotion rows read, not rows written. A chunk can
                    // therefore hold fewer lines than ProductCount minus 1, or only the header.
                    iCounter += 1;
                    if (iCounter == ProductCount)
                    {
                        FileWriteAppend(FileName, sb.ToString());
                        byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                        objwscall = new WSCall(DomainName, "SchemeOffers");
                        objwscall.SoapAction = strAction;
                        objwscall.Param.Add("DeveloperID", DeveloperID);
                        objwscall.Param.Add("UserID", UserID);
                        objwscall.Param.Add("Password", Password);
                        objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                        objwscall.Invoke(true, IsShowAlert);
                        if (objwscall.ErrorStr != "")
                        {
                            StrError += "\n" + DateTime.Now.ToString() + " : SchemeOffers-API: " + objwscall.ErrorStr;
                            ErrorMessage += StrError;
                            FileWriteAppend(ErrorFileName, StrError);
                        }
                        iCounter = 1;
                        sb = new StringBuilder();
                        sb.AppendLine(strHeader);
                    }
                }
                // The final flush sends any rows left after the last full chunk.
                if (iCounter > 1)
                {
                    FileWriteAppend(FileName, sb.ToString());
                    byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                    objwscall = new WSCall(DomainName, "SchemeOffers");
                    objwscall.SoapAction = strAction;
                    objwscall.Param.Add("DeveloperID", DeveloperID);
                    objwscall.Param.Add("UserID", UserID);
                    objwscall.Param.Add("Password", Password);
                    objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                    objwscall.Invoke(true, IsShowAlert);
                    if (objwscall.ErrorStr != "")
                    {
                        StrError += "\n" + DateTime.Now.ToString() + " : SchemeOffers-API: " + objwscall.ErrorStr;
                        ErrorMessage += StrError;
                        FileWriteAppend(ErrorFileName, StrError);
                    }
                }
            }
        }


        /// <summary>
        /// Uploads open receivable bills to the "Outstanding" operation, one row per bill returned
        /// by the receivables report as of today.
        /// </summary>
        public void blUploadOutstanding(long ProductCount, string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            string FileName = ExportPath + "\\SmartStockist_Outstanding.CSV";
            string ErrorFileName = ExportPath + "\\SmartStockist_Outstanding_Error.txt";
            File.WriteAllText(FileName, "");
            File.WriteAllText(ErrorFileName, "");
            Reports.blReceivable objInvoiceSummary;
            StringBuilder sb = new StringBuilder();
            string strHeader = "UserId" + Separator + "Code" + Separator + "BillNumber" + Separator + "BillDate" + Separator + "Amount" + Separator + "PendingAmount" + Separator + "AdjustedAmount" + Separator + "DueDate";
            string rowdata = "";
            sb.AppendLine(strHeader);
            // This single empty PKID table is passed for every ID-filter argument of blViewData
            // below.
            DataTable PartyLedgerIDs = new DataTable();
            PartyLedgerIDs.Columns.Add("PKID", typeof(long));
            DataSet dsInvoiceSummary;
            objInvoiceSummary = new Reports.blReceivable(ConnectionString, objSystemDef, objReturnTypes);
            // The column list asks for the party, entry number and date, net and due amounts,
            // refer-by and reference number. Only the first five are written out.
            dsInvoiceSummary = objInvoiceSummary.blViewData(DateTime.Now.Date, PartyLedgerIDs, "L",
                ",FKPartyID,EntryNo,EntryDate,NetAmt,DueAmt,ReferBy,RefNo,",
                "EntryNo", true, true, 0, false, 'S', 0, PartyLedgerIDs, true, PartyLedgerIDs, PartyLedgerIDs, 0, 0, 0, 1, false, false, false, false, false, false, 0);
            if (dsInvoiceSummary.Tables.Count > 0)
            {
                int iCounter = 1;
                foreach (DataRow drSales in dsInvoiceSummary.Tables[0].Rows)
                {
                    // Eight fields. Each bill date is formatted as dd/MM/yy, and AdjustedAmount
                    // and DueDate are sent empty. A blank EntryDate is converted without a check,
                    // unlike the date handling in the scheme upload.
                    rowdata = UserID + Separator + drSales["FkPartyId"].ToString() + Separator +
                        drSales["EntryNo"].ToString() + Separator + BrironexConvert.ToDateTime(drSales["EntryDate"]).ToString("dd/MM/yy", System.Globalization.CultureInfo.InvariantCulture) + Separator + drSales["NetAmt"].ToString() + Separator +
                        drSales["DueAmt"].ToString() + Separator + Separator;
                    sb.AppendLine(rowdata);
                    iCounter += 1;
                    if (iCounter == ProductCount)
                    {
                        FileWriteAppend(FileName, sb.ToString());
                        byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                        objwscall = new WSCall(DomainName, "Outstanding");
                        objwscall.SoapAction = strAction;
                        objwscall.Param.Add("DeveloperID", DeveloperID);
                        objwscall.Param.Add("UserID", UserID);
                        objwscall.Param.Add("Password", Password);
                        objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                        objwscall.Invoke(true, IsShowAlert);
                        if (objwscall.ErrorStr != "")
                        {
                            StrError += "\n" + DateTime.Now.ToString() + " : Outstanding-API: " + objwscall.ErrorStr;
                            ErrorMessage += StrError;
                            FileWriteAppend(ErrorFileName, StrError);
                        }
                        iCounter = 1;
                        sb = new StringBuilder();
                        sb.AppendLine(strHeader);
                    }
                }
                // Sends the bills left after the last full chunk.
                if (iCounter > 1)
                {
                    FileWriteAppend(FileName, sb.ToString());
                    byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                    objwscall = new WSCall(DomainName, "Outstanding");
                    objwscall.SoapAction = strAction;
                    objwscall.Param.Add("DeveloperID", DeveloperID);
                    objwscall.Param.Add("UserID", UserID);
                    objwscall.Param.Add("Password", Password);
                    objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                    objwscall.Invoke(true, IsShowAlert);
                    if (objwscall.ErrorStr != "")
                    {
                        StrError += "\n" + DateTime.Now.ToString() + " : Outstanding-API: " + objwscall.ErrorStr;
                        ErrorMessage += StrError;
                        FileWriteAppend(ErrorFileName, StrError);
                    }
                }

            }
        }

        /// <summary>
        /// Uploads the refer-by list as salesmen to the "Salesmen" operation.
        /// </summary>
        public void blUploadSalesMan(long ProductCount, string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            string FileName = ExportPath + "\\SmartStockist_Salesmen.CSV";
            string ErrorFileName = ExportPath + "\\SmartStockist_Salesmen_Error.txt";
            File.WriteAllText(FileName, "");
            File.WriteAllText(ErrorFileName, "");
            StringBuilder sb = new StringBuilder();
            string strHeader = "UserId" + Separator + "UserCode" + Separator + "UserName" + Separator + "Mobile" + Separator + "Email" + Separator + "UserType" + Separator + "IsLocked";
            string rowdata = "";
            sb.AppendLine(strHeader);
            blReferBy objSalesman = new blReferBy(ConnectionString, objSystemDef, objReturnTypes);
            // The arguments filter the refer-by list. The result is read from dsRefferByList.
            objSalesman.blGetAllReferBy(true, "C", "%%", 0, null);
            if (objSalesman.dsRefferByList.Tables.Count > 0)
            {
                int iCounter = 1;
                foreach (DataRow drmain in objSalesman.dsRefferByList.Tables[0].Rows)
                {
                    // Seven fields. Mobile, Email and UserType are empty, and IsLocked is always
                    // the text "No", unlike the 0/1 flags in the customer and product uploads.
                    rowdata = UserID + Separator + drmain["PKID"].ToString() + Separator + FormatedStr(drmain["ReferBy"], false) + Separator + Separator + Separator + Separator + "No";
                    sb.AppendLine(rowdata);
                    iCounter += 1;
                    if (iCounter == ProductCount)
                    {
                        FileWriteAppend(FileName, sb.ToString());
                        byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                        objwscall = new WSCall(DomainName, "Salesmen");
                        objwscall.SoapAction = strAction;
                        objwscall.Param.Add("DeveloperID", DeveloperID);
                        objwscall.Param.Add("UserID", UserID);
                        objwscall.Param.Add("Password", Password);
                        objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                        objwscall.Invoke(true, IsShowAlert);
                        if (objwscall.ErrorStr != "")
                        {
                            StrError += "\n" + DateTime.Now.ToString() + " : SalesMan-API: " + objwscall.ErrorStr;
                            ErrorMessage += StrError;
                            FileWriteAppend(ErrorFileName, StrError);
                        }
                        iCounter = 1;
                        sb = new StringBuilder();
                        sb.AppendLine(strHeader);
                    }
                }
                // Sends the rows left after the last full chunk.
                if (iCounter > 1)
                {
                    FileWriteAppend(FileName, sb.ToString());
                    byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                    objwscall = new WSCall(DomainName, "Salesmen");
                    objwscall.SoapAction = strAction;
                    objwscall.Param.Add("DeveloperID", DeveloperID);
                    objwscall.Param.Add("UserID", UserID);
                    objwscall.Param.Add("Password", Password);
                    objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                    objwscall.Invoke(true, IsShowAlert);
                    if (objwscall.ErrorStr != "")
                    {
                        StrError += "\n" + DateTime.Now.ToString() + " : SalesMan-API: " + objwscall.ErrorStr;
                        ErrorMessage += StrError;
                        FileWriteAppend(ErrorFileName, StrError);
                    }
                }
            }
        }

        /// <summary>
        /// Uploads sales invoice lines for the given date range to the "Invoices" operation. All
        /// lines of one invoice stay together, and chunks are counted in invoices rather than
        /// lines.
        /// </summary>
        public void blUploadInvoices(long ProductCount, DateTime FromDate, DateTime ToDate, string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            string FileName = ExportPath + "\\SmartStockist_Invoices.CSV";
            string ErrorFileName = ExportPath + "\\SmartStockist_Invoices_Error.txt";
            File.WriteAllText(FileName, "");
            File.WriteAllText(ErrorFileName, "");

            Sale.blSales objSales = new Sale.blSales(ConnectionString, objSystemDef, objReturnTypes);
            Sale.blSalesInvoice objSalesInvoice = new Sale.blSalesInvoice(ConnectionString, objSystemDef, objReturnTypes);
            // The date range comes from the arguments, not from the FromDate and ToDate fields.
            DataSet dsSalesDtl = objSales.blSalesInvDtlGetAll(FromDate, ToDate, false);
            String InvoiceType = "";

            DataTable dtInvoices = new DataTable();
            // Sorting by EntryNo keeps each invoice's lines together. ToTable(true) removes rows
            // that are identical in every column.
            dsSalesDtl.Tables[0].DefaultView.Sort = "EntryNo";
            dtInvoices = dsSalesDtl.Tables[0].DefaultView.ToTable(true);

            // ExciseAmt stays 0 and is written in the IGST position.
            decimal ExciseAmt = 0;
            
            StringBuilder sb = new StringBuilder();
            // 39 columns. The row built below fills them in this exact order.
            string strHeader = "UserId" + Separator + "BillNumber" + Separator + "BillDate" + Separator + "ChallanNumber" + Separator + "ChallanDate" + Separator + "BuyerCode" + Separator + "Reason" + Separator + "Company Name" + Separator +
                "UPC" + Separator + "ProductCode" + Separator +  "MRP" + Separator +
                "Batch" + Separator + "Expiry" + Separator +  "Quantity" + Separator + "FreeQuantity" + Separator + "Rate" + Separator + "Amount" + Separator + "Discount" + Separator + "DiscountAmount" + Separator +
                "AddlScheme" + Separator + "AddlSchemeAmount" + Separator + "AddlDiscount" + Separator + "AddlDiscountAmount" + Separator + "DeductableBeforeDiscount" + Separator +
                "MRPInclusiveTax" + Separator + "VATApplication" + Separator + "VAT" + Separator + "AddlTax" + Separator + "CST" + Separator + "SGST" + Separator + "CGST" + Separator + "IGST" + Separator + "BaseSchemeQuantity" + Separator + 
                "BaseSchemeFreeQuantity" + Separator + "NetInvoiceAmount" + Separator + "PaymentDueDate" + Separator + "Remarks" + Separator + "OrderNumber" + Separator + "OrderDate" + Separator + "LastTransactionDate";

            string rowdata = "";
            sb.AppendLine(strHeader);
            if (dtInvoices != null && dtInvoices.Rows.Count > 0)
            {
                string BillDate = "";
                string PaymentDueDate = "";
                int iCounter = 1;
                string InvoiceNo = "";
                foreach (DataRow dr in dtInvoices.Rows)
                {
                    // Only the first row seen for each EntryNo does any work. It selects and
                    // writes all lines of that invoice, and the following rows with the same
                    // number are skipped.
                    if (InvoiceNo != BrironexConvert.ToString(dr["EntryNo"]))
                    {
                        InvoiceNo = BrironexConvert.ToString(dr["EntryNo"]);
                        BillDate = "";
                        PaymentDueDate = "";
                        if (BrironexConvert.ToString(dr["EntryDate"]) != "")
                            BillDate = BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        // The entry number is put inside quotes in the filter expression, so the
                        // match is a string comparison on EntryNo.
                        DataRow[] drSales = dtInvoices.Select("EntryNo='" + dr["EntryNo"].ToString() + "'");
                        foreach (DataRow drSalesDtl in drSales)
                        {
                            // ChallanNumber is empty and ChallanDate repeats the bill date. Reason
                            // is "S", and Quantity is Qty plus FreeQty, with FreeQuantity left
                            // empty. InvoiceType is still "", so MRPInclusiveTax is false.
                            // OrderNumber takes RefNo and OrderDate takes EntryDate.
                            rowdata = UserID + Separator + drSalesDtl["EntryNo"] + Separator + BillDate + Separator +
                            Separator + BillDate + Separator + drSalesDtl["FKCustomerID"] + Separator + "S" + Separator +
                            Separator + Separator + drSalesDtl["FKProdID"] + Separator + drSalesDtl["MRP"] + Separator +
                            drSalesDtl["Batch"] + Separator + drSalesDtl["ExpiryDate"] + Separator + (BrironexConvert.ToDecimal(drSalesDtl["Qty"]) + BrironexConvert.ToDecimal(drSalesDtl["FreeQty"])).ToString() + Separator +
                            Separator + drSalesDtl["Rate"] + Separator + drSalesDtl["Amount"] + Separator + Separator + Separator + "0" + Separator + "0" + Separator + "0" + Separator + "0" + Separator + "0" + Separator +
                            (InvoiceType == "S" ? objSystemDef.RateInclusiveTax : (InvoiceType == "T" ? objSystemDef.TRateInclusiveTax : (InvoiceType == "D" ? objSystemDef.DRateInclusiveTax : false))) + Separator + 
                            "Valuation" + Separator + "0" + Separator + "0" + Separator + "0" + Separator + drSalesDtl["SGST"] + Separator + drSalesDtl["CGST"] + Separator + ExciseAmt.ToString() + Separator + "0" + Separator + Separator + 
                            drSalesDtl["NetAmt"] + Separator + Separator + Separator + drSalesDtl["RefNo"] + Separator + drSalesDtl["EntryDate"] + Separator;

                            sb.AppendLine(rowdata);
                        }
                        // Counts invoices, not lines, so a chunk can hold many more lines than
                        // ProductCount.
                        iCounter += 1;
                        // Uses integer division. For example, RecCount 100 gives 50, so a chunk is
                        // sent after 49 invoices. RecCount 3 gives 1, which the counter never
                        // equals, so everything goes in the final upload.
                        if (iCounter == ProductCount / 2)
                        {
                            FileWriteAppend(FileName, sb.ToString());
                            byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                            objwscall = new WSCall(DomainName, "Invoices");
                            objwscall.SoapAction = strAction;
                            objwscall.Param.Add("DeveloperID", DeveloperID);
                            objwscall.Param.Add("UserID", UserID);
                            objwscall.Param.Add("Password", Password);
                            objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                            objwscall.Invoke(true, IsShowAlert);
                            if (objwscall.ErrorStr != "")
                            {
                                StrError += "\n" + DateTime.Now.ToString() + " : Invoices-API: " + objwscall.ErrorStr;
                                ErrorMessage += StrError;
                                FileWriteAppend(ErrorFileName, StrError);
                            }
                            iCounter = 1;
                            sb = new StringBuilder();
                            sb.AppendLine(strHeader);
                        }
                    }
                }
                // Sends the invoices left after the last full chunk.
                if (iCounter > 1)
                {
                    FileWriteAppend(FileName, sb.ToString());
                    byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                    objwscall = new WSCall(DomainName, "Invoices");
                    objwscall.SoapAction = strAction;
                    objwscall.Param.Add("DeveloperID", DeveloperID);
                    objwscall.Param.Add("UserID", UserID);
                    objwscall.Param.Add("Password", Password);
                    objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                    objwscall.Invoke(true, IsShowAlert);
                    if (objwscall.ErrorStr != "")
                    {
                        StrError += "\n" + DateTime.Now.ToString() + " : Invoices-API: " + objwscall.ErrorStr;
                        ErrorMessage += StrError;
                        FileWriteAppend(ErrorFileName, StrError);
                    }
                }
            }
        }

        /// <summary>
        /// Uploads one price per product to the "Prices" operation. The sale rate of the product's
        /// last purchase lot is used when one exists.
        /// </summary>
        public void blUploadPrice(long ProductCount, string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            string FileName = ExportPath + "\\SmartStockist_Prices.CSV";
            string ErrorFileName = ExportPath + "\\SmartStockist_Prices_Error.txt";
            File.WriteAllText(FileName, "");
            File.WriteAllText(ErrorFileName, "");

            // Reassigned for every product, so no value carries over from the previous product.
            decimal LandingCost = 0;
            
            blPurchaseInvoice objPurchase = new blPurchaseInvoice(ConnectionString, objSystemDef, objReturnTypes);
            blProductMaster objProductMaster = new blProductMaster(ConnectionString, objSystemDef, objReturnTypes);
            StringBuilder sb = new StringBuilder();
            string strHeader = "UserId" + Separator + "PriceCategoryCode" + Separator + "ProductCode" + Separator + "Price";
            string rowdata = "";
            sb.AppendLine(strHeader);
            DataSet dsResult = objProductMaster.blGetAllProductforiOrder(0, 0);
            if (dsResult.Tables[0].Rows.Count > 0)
            {
                int iCounter = 1;
                foreach (DataRow dr in dsResult.Tables[0].Rows)
                {
                    // One purchase lookup per product. Products with no lot row fall back to the
                    // SaleRate in the product list.
                    DataSet dsPurRate = objPurchase.blBatchLastLotDtlGet(BrironexConvert.ToInt64(dr["PKID"]), "", "", decimal.Zero);
                    if (dsPurRate.Tables.Count > 0 && dsPurRate.Tables[0].Rows.Count > 0 )
                    {
                        LandingCost = BrironexConvert.ToDecimal(dsPurRate.Tables[0].Rows[0]["SaleRate"]);
                    }
                    else
                    { 
                        LandingCost = BrironexConvert.ToDecimal(dr["SaleRate"]);
                    }

                    // PriceCategoryCode is sent empty. The decimal is written with the current
                    // culture's ToString.
                    rowdata = UserID + Separator + Separator + dr["PKID"].ToString() + Separator + LandingCost.ToString();
                    sb.AppendLine(rowdata);
                    iCounter += 1;
                    if (iCounter == ProductCount)
                    {
                        FileWriteAppend(FileName, sb.ToString());
                        byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                        objwscall = new WSCall(DomainName, "Prices");
                        objwscall.SoapAction = strAction;
                        objwscall.Param.Add("DeveloperID", DeveloperID);
                        objwscall.Param.Add("UserID", UserID);
                        objwscall.Param.Add("Password", Password);
                        objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                        objwscall.Invoke(true, IsShowAlert);
                        if (objwscall.ErrorStr != "")
                        {
                            // Replaces StrError instead of adding to it, so StrError keeps only
                            // the latest price error. ErrorMessage still collects every one.
                            StrError = "\n" + DateTime.Now.ToString() + " : Price-API: " + objwscall.ErrorStr;
                            ErrorMessage += StrError;
                            FileWriteAppend(ErrorFileName, StrError);
                        }
                        iCounter = 1;
                        sb = new StringBuilder();
                        sb.AppendLine(strHeader);
                    }
                }
                if (iCounter > 1)
                {
                    FileWriteAppend(FileName, sb.ToString());
                    byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                    objwscall = new WSCall(DomainName, "Prices");
                    objwscall.SoapAction = strAction;
                    objwscall.Param.Add("DeveloperID", DeveloperID);
                    objwscall.Param.Add("UserID", UserID);
                    objwscall.Param.Add("Password", Password);
                    objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                    objwscall.Invoke(true, IsShowAlert);
                    if (objwscall.ErrorStr != "")
                    {
                        StrError = "\n" + DateTime.Now.ToString() + " : Price-API: " + objwscall.ErrorStr;
                        ErrorMessage += StrError;
                        FileWriteAppend(ErrorFileName, StrError);
                    }
                }
            }
        }

        /// <summary>
        /// Downloads order lines and saves one sales order per run of lines that share an order
        /// number. Orders that fail validation are logged and left out of the confirmation. Every
        /// other batch id seen is confirmed.
        /// </summary>
        private string blImportSalesOrder(string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            var retResult = "";
            var strErr = "";
            string CurrOrder = "";
            DataRow drSO;
            blGeneral objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            Sale.blSalesOrder objSO = new Sale.blSalesOrder(ConnectionString, objSystemDef, objReturnTypes);
            CommonUI.blCustomer objCustomer = new CommonUI.blCustomer(ConnectionString, objSystemDef, objReturnTypes);

            // An empty dataset comes back when the download fails, so the block below is skipped
            // and the method returns "".
            DataSet dsResult = blOrderToUser(objSystemDef.AWACSDevID, UserID, Password, IsShowAlert, ref ErrorMessage);
            DataTable dtDone = new DataTable();
            // Holds the distinct batch ids to confirm once all orders are processed.
            dtDone.Columns.Add(new DataColumn("BatchID"));

            // The parsed order lines are at index 2, where blOrderToUser appends them after the
            // tables read from the response XML.
            if (dsResult.Tables.Count > 2 && dsResult.Tables[2].Rows.Count > 0)
            {
                // Series choice: the saved "SalesOrderSeries" parameter is used first. If that is
                // missing or 0, the first "SORD" series for the user's location is used.
                var SeriesID = Convert.ToInt64(0);
                DataSet dsParameters = objGeneral.GetRptParameter("SmartStockist" + FirmCode);
                if (dsParameters.Tables[0].Rows.Count > 0)
                {
                    DataRow[] rows = dsParameters.Tables[0].Select("ParameterName='SalesOrderSeries'");
                    if (rows != null && rows.Length > 0)
                        SeriesID = BrironexConvert.ToInt64(rows[0]["ParameterValue"]);
                }
                if (SeriesID == 0)
                {
                    DataSet dsSeriesList = objGeneral.blGetSeriesList("SORD", objSystemDef.UserLocationID, DBNull.Value, 0, 'O', "");
                    if (dsSeriesList.Tables.Count > 0 && dsSeriesList.Tables[0].Rows.Count > 0)
                    {
                        SeriesID = BrironexConvert.ToInt64(dsSeriesList.Tables[0].Rows[0]["PKSeriesID"]);
                    }
                }

                long LocID = 0;
                BrironexDataControls.DataSets.dsPurchase dsImport = objSO.dsInvoice;
                // A temporary BatchId column is added to the Transaction table so each order's
                // header row can carry the batch it came from.
                if (!dsImport.Transaction.Columns.Contains("BatchId"))
                    dsImport.Transaction.Columns.Add("BatchId", typeof(string));

                var strError = "iOrder_dsImport_Error";
                // Empties the import error file once per run. Each failed order then overwrites
                // it, so only the last failure remains.
                System.IO.File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + strError + ".txt", "");
                foreach (DataRow drFile in dsResult.Tables[2].Rows)
                {
                    // A change of order number closes the order being built. The lines are assumed
                    // to arrive grouped, so an order number that appears again later starts a
                    // separate order.
                    if (CurrOrder != BrironexConvert.ToString(drFile["OrderNumber"]))
                    {
                        if (dsImport.Tables[1].Rows.Count > 0)
                        {
                            // Calculation and totals run before validation. The order is saved
                            // only when blValidData returns no messages.
                            objSO.blCalculateExpression(dsImport, 'S');
                            objSO.blSetTotalForGrid();
                            BrironexDataControls.DataSets.dsMessage dsMsg = objSO.blValidData();
                            if (dsMsg.Messages.Count == 0)
                            {
                                // BatchId is removed just before the save, so blSaveData never
                                // sees the temporary column.
                                if (dsImport.Transaction.Columns.Contains("BatchId"))
                                    dsImport.Transaction.Columns.Remove("BatchId");

                                // Save errors are added to ErrorMessage, but that order's batch id
                                // stays in dtDone and is still confirmed.
                                objSO.blSaveData(true, ref strErr);
                                if (!string.IsNullOrEmpty(strErr))
                                    ErrorMessage += strErr + "\r\n";

                                // The column is added back so that the header row of the next
                                // order can hold its batch id.
                                if (!dsImport.Transaction.Columns.Contains("BatchId"))
                                    dsImport.Transaction.Columns.Add("BatchId", typeof(string));

                            }
                            else
                            {
                                // The failing order's batch id and the validation messages, as
                                // XML, are written to the error file. The batch is then removed
                                // from dtDone so it is not confirmed.
                                System.IO.File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + strError + ".txt", dsImport.Tables[0].Rows[0]["BatchId"].ToString() + System.Environment.NewLine + dsMsg.GetXml() + System.Environment.NewLine);
                                //Make not downlaod for this batch id
                                DataRow[] dr = dtDone.Select("BatchId='" + dsImport.Tables[0].Rows[0]["BatchId"].ToString() + "'");
                                if (dr.Length > 0)
                                {
                                    foreach (var nRow in dr)
                                        dtDone.Rows.Remove(nRow);
                                    dtDone.AcceptChanges();
                                }
                            }
                        }
                        // Clears the header and detail rows, so the next order starts empty.
                        dsImport.Clear();

                        CurrOrder = BrironexConvert.ToString(drFile["OrderNumber"]);
                        // The header row is added before its fields are set. blGetSetSeriesInfo
                        // then works on a row that is already in the dataset.
                        drSO = dsImport.Tables[0].NewRow();
                        dsImport.Tables[0].Rows.Add(drSO);
                        drSO["PKInvID"] = 0;
                        drSO["FKSeriesID"] = SeriesID;
                        // LocID is read just after this call, so the location comes from whatever
                        // the series setup leaves in the row.
                        objSO.blGetSetSeriesInfo(SeriesID);

                        LocID = BrironexConvert.ToInt64(drSO["FKLocationID"]);
                        drSO["EntryNo"] = 0;
                        drSO["EntryDate"] = System.DateTime.Now.Date;
                        // The buyer code from the file is used directly as the party id. The party
                        // details and refer-by are then loaded from it.
                        drSO["FKPartyID"] = BrironexConvert.ToString(drFile["BuyerCode"]);
                        objSO.blSetPartyDtl(objSO.dsParty, BrironexConvert.ToInt64(drSO["FKPartyID"]), LocID);
                        objSO.blSetPartyReferBy();
                        drSO["CustomerType"] = "R";
                        drSO["DraftMode"] = false;
                        drSO["FKUserID"] = SystemClass.General.objSystemDef.UserID;
                        drSO["PRINT_COUNT"] = 0;
                        drSO["DeliveryDate"] = System.DateTime.Now.Date;
                        // GRNo and GRDate keep the remote order number and date. The entry and
                        // delivery dates are today's date.
                        drSO["GRNo"] = CurrOrder;
                        drSO["GRDate"] = BrironexConvert.ToDateTime(drFile["OrderDate"]).Date;
                        drSO["BatchId"] = BrironexConvert.ToString(drFile["BatchId"]);

                    }

                    // Each file line becomes one detail row, linked to the current series and
                    // location.
                    BrironexDataControls.DataSets.drDetail drNew = dsImport.Detail.GetNewRow();
                    drNew["ID"] = 0;
                    drNew["FKSeriesID"] = SeriesID;
                    drNew["FKProdID"] = drFile["ProductCode"];
                    drNew["FKLocationID"] = LocID;
                    // The product details are loaded first, and the fields set after this call
                    // override whatever that lookup filled in.
                    objSO.blGetSetProductDetails(drNew, false, false, false, true, true, true);
                    drNew["ModeForm"] = 0;
                    drNew["ProdAlias"] = drFile["BuyerProductCode"];
                    drNew["NameToDisplay"] = drFile["ProductName"];
                    drNew["Qty"] = BrironexConvert.ToDecimal(drFile["Quantity"]);
                    drNew["QtyUnit"] = '1';
                    drNew["FreeQty"] = BrironexConvert.ToDecimal(drFile["FreeQuantity"]);
                    drNew["FreeQtyUnit"] = '1';
                    // MRP, rate and discounts are set to zero, so quantities are the only values
                    // taken from the downloaded line.
                    drNew["MRPToPrint"] = drNew["MRP"] = 0;
                    drNew["Rate"] = 0;
                    drNew["RateUnit"] = '1';
                    drNew["ExciseType"] = 'N';
                    drNew["TradeDisc"] = 0;
                    drNew["SchemeDisc"] = 0;
                    drNew["SchemeDiscType"] = 'P';
                    drNew["LotDisc"] = 0;

                    dsImport.Tables[1].Rows.Add(drNew);

                    // Adds each batch id once. A batch removed after a failed order is added again
                    // if a later line carries the same id.
                    DataRow[] dr1 = dtDone.Select("BatchId='" + BrironexConvert.ToString(drFile["BatchId"]) + "'");
                    if (dr1.Length == 0)
                    {
                        DataRow drBatchId = dtDone.NewRow();
                        drBatchId["BatchID"] = BrironexConvert.ToString(drFile["BatchId"]);
                        dtDone.Rows.Add(drBatchId);
                    }
                }

                // Handles the last order, which no later change of order number closes. It uses
                // the same validate, save or log path as above, without adding the column back.
                if (dsImport.Tables[1].Rows.Count > 0)
                {
                    objSO.blCalculateExpression(dsImport, 'S');
                    objSO.blSetTotalForGrid();
                    BrironexDataControls.DataSets.dsMessage dsMsg = objSO.blValidData();
                    if (dsMsg.Messages.Count == 0)
                    {
                        if (dsImport.Transaction.Columns.Contains("BatchId"))
                            dsImport.Transaction.Columns.Remove("BatchId");

                        objSO.blSaveData(true, ref strErr);
                        if (!string.IsNullOrEmpty(strErr))
                            ErrorMessage += strErr + "\r\n";
                    }
                    else
                    {
                        System.IO.File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\" + strError + ".txt", dsImport.Tables[0].Rows[0]["BatchId"].ToString() + System.Environment.NewLine + dsMsg.GetXml() + System.Environment.NewLine);
                        //Make not downlaod for this batch id
                        DataRow[] dr = dtDone.Select("BatchId='" + dsImport.Tables[0].Rows[0]["BatchId"].ToString() + "'");
                        if (dr.Length > 0)
                        {
                            foreach (var nRow in dr)
                                dtDone.Rows.Remove(nRow);
                            dtDone.AcceptChanges();
                        }
                    }
                }
                // Leaves the shared dataset empty once the import ends.
                dsImport.Clear();

                // Each surviving batch id is confirmed separately. Empty ids are skipped.
                foreach (DataRow drDone in dtDone.Rows)
                {
                    if (BrironexConvert.ToString(drDone["BatchID"]) != "")
                    {
                        blConfirmDownloadforOrders(BrironexConvert.ToString(drDone["BatchID"]), IsShowAlert, ref ErrorMessage);
                    }
                }

                // The alert text comes from objwscall, which at this point still holds the
                // download call, because confirmations use their own WSCall.
                if (IsShowAlert)
                {
                    if (objwscall.ErrorStr != "")
                        retResult = objwscall.ErrorStr;
                    else
                        retResult = "Order Downloaded Successfully!";
                }
            }
            return retResult;
        }

        /// <summary>
        /// Calls the "SalesOrders" download and returns a DataSet. The last table in it is built
        /// from the decoded pipe-separated reply, and its first line supplies the column names. On
        /// failure, it logs the error and returns an empty DataSet.
        /// </summary>
        public DataSet blOrderToUser(string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            DataSet dsResult = new DataSet();

            // Downloads use their own address instead of DomainName, and send only the
            // credentials, with no Content.
            objwscall = new WSCall(@"http://smartstockist.in/Services/SmartDownloads.asmx?op=SalesOrders", "SalesOrders");
            objwscall.SoapAction = strAction;
            objwscall.Param.Add("DeveloperID", DeveloperID);
            objwscall.Param.Add("UserID", UserID);
            objwscall.Param.Add("Password", Password);
            objwscall.Invoke(true, IsShowAlert);
            string result = objwscall.ResultString;
            // On error, ErrorMessage is replaced rather than added to, and the message is also
            // appended to an error file in the executable directory.
            if (objwscall.ErrorStr != "")
            {
                ErrorMessage = "\n" + DateTime.Now.ToString() + " : blOrderToUser: " + objwscall.ErrorStr;
                File.AppendAllText(SystemClass.General.gblstrExecutableDir + "\\SmartStockist_SalesOrders_Error.txt", ErrorMessage);
            }
            else
            {
                // The reply is parsed from SalesOrders_Response.txt in the executable directory,
                // with the schema inferred from that XML.
                dsResult.ReadXml(SystemClass.General.gblstrExecutableDir + "\\SalesOrders_Response.txt", XmlReadMode.InferSchema);
                // The Base64 payload is read from the SalesOrdersResult field of the first row of
                // the second inferred table.
                string ResBase64 = dsResult.Tables[1].Rows[0]["SalesOrdersResult"].ToString();
                byte[] data = Convert.FromBase64String(ResBase64);
                // Decoded as ASCII, so any byte above 127 turns into '?'.
                string DecodedString = Encoding.ASCII.GetString(data);
                
                // The decoded text is saved to a CSV next to the executable and then read back
                // line by line.
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + "\\SalesOrders_Response_Data.CSV", DecodedString);
                using StreamReader sr = new StreamReader(SystemClass.General.gblstrExecutableDir + "\\SalesOrders_Response_Data.CSV");

                // The first line must be the header. Its pipe-separated names become the column
                // names.
                string[] strHeader = sr.ReadLine().Split(new char[] { '|' });
                var dt = new DataTable();

                foreach (string str in strHeader)
                {
                    dt.Columns.Add(str);
                }
                while (!sr.EndOfStream)
                {
                    // Data lines are split on the pipe, carriage return and newline characters. A
                    // line with fewer fields than the header throws, and extra fields are ignored.
                    string[] rows = Regex.Split(sr.ReadLine(), "[|\r\n]");
                    DataRow dr = dt.NewRow();
                    // Fields are matched to columns by position, so the header order decides which
                    // value lands in which column.
                    for (int i = 0; i < strHeader.Length; i++)
                    {
                        dr[i] = rows[i];
                    }
                    dt.Rows.Add(dr);
                }
                // Appended after the XML tables. blImportSalesOrder reads it as Tables[2].
                dsResult.Tables.Add(dt);
            }
            return dsResult;

        }

        /// <summary>
        /// Tells the service that a batch was downloaded. It sends only the BatchID, with no
        /// credentials, and on failure it logs to a file named after the batch.
        /// </summary>
        public void blConfirmDownloadforOrders(string BatchID, bool IsShowAlert, ref string ErrorMessage)
        {
            WSCall objConfirmCall = new WSCall(@"http://smartstockist.in/Services/SmartDownloads.asmx", "ConfirmDownload");
            objConfirmCall.SoapAction = strAction;
            objConfirmCall.Param.Add("BatchID", BatchID);
            // Invoke is called without the arguments the other calls pass.
            objConfirmCall.Invoke();
            if (objConfirmCall.ErrorStr != "")
            {
                ErrorMessage = objConfirmCall.ErrorStr;
                // Characters not allowed in file names are replaced by "_". For example, "A/B"
                // becomes "A_B", and a null id becomes an empty suffix.
                string FileBatchID = string.Join("_", (BatchID ?? "").Split(Path.GetInvalidFileNameChars()));
                File.AppendAllText(SystemClass.General.gblstrExecutableDir + "\\SmartStockist_ConfirmDownload_Error" + FileBatchID + ".txt",
                    "\n" + DateTime.Now.ToString() + " : blConfirmDownloadforOrders: " + objConfirmCall.ErrorStr);
            }
        }

        /// <summary>
        /// Reports invoices made from downloaded orders as status "1" to the "Status" operation,
        /// using the FromDate and ToDate fields.
        /// </summary>
        public void blUploadOrderStatus(long ProductCount, string DeveloperID, string UserID, string Password, bool IsShowAlert, ref string ErrorMessage)
        {
            string FileName = ExportPath + "\\SmartStockist_OrderStatus.CSV";
            string ErrorFileName = ExportPath + "\\SmartStockist_OrderStatus_Error.txt";
            File.WriteAllText(FileName, "");
            File.WriteAllText(ErrorFileName, "");
            Sale.blSales objSales = new Sale.blSales(ConnectionString, objSystemDef, objReturnTypes);
            // Reads every sales invoice line in the range. The invoices are filtered below.
            DataSet dsSalesDtl = objSales.blSalesInvDtlGetAll(FromDate, ToDate, false);
            StringBuilder sb = new StringBuilder();
            string strHeader = "UserId" + Separator + "BillNo" + Separator + "OrderNo" + Separator + "Status";
            string rowdata = "";
            sb.AppendLine(strHeader);
            if (dsSalesDtl.Tables[0].Rows.Count > 0)
            {
                int iCounter = 1;
                // The emptiness check above covers the whole table, but only rows whose RefNo
                // starts with "AO" are sent.
                foreach (DataRow dr in dsSalesDtl.Tables[0].Select("RefNo Like 'AO%'"))
                {
                    // Four fields: user, invoice number, OrderSrNo and the constant status "1".
                    rowdata = UserID + Separator + dr["EntryNo"].ToString() + Separator +
                         dr["OrderSrNo"].ToString() + Separator + "1";
                    sb.AppendLine(rowdata);
                    iCounter += 1;
                    if (iCounter == ProductCount)
                    {
                        FileWriteAppend(FileName, sb.ToString());
                        byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                        objwscall = new WSCall(DomainName, "Status");
                        objwscall.SoapAction = strAction;
                        objwscall.Param.Add("DeveloperID", DeveloperID);
                        objwscall.Param.Add("UserID", UserID);
                        objwscall.Param.Add("Password", Password);
                        objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                        objwscall.Invoke(true, IsShowAlert);
                        if (objwscall.ErrorStr != "")
                        {
                            // Replaces ErrorMessage and StrError, so only the latest status error
                            // is kept.
                            ErrorMessage = StrError = "\n" + DateTime.Now.ToString() + " : Price-API: " + objwscall.ErrorStr;
                            FileWriteAppend(ErrorFileName, StrError);
                        }
                        iCounter = 1;
                        sb = new StringBuilder();
                        sb.AppendLine(strHeader);
                    }
                }
                if (iCounter > 1)
                {
                    FileWriteAppend(FileName, sb.ToString());
                    byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                    objwscall = new WSCall(DomainName, "Status");
                    objwscall.SoapAction = strAction;
                    objwscall.Param.Add("DeveloperID", DeveloperID);
                    objwscall.Param.Add("UserID", UserID);
                    objwscall.Param.Add("Password", Password);
                    objwscall.Param.Add("Content", System.Convert.ToBase64String(fileBytes));
                    objwscall.Invoke(true, IsShowAlert);
                    if (objwscall.ErrorStr != "")
                    {
                        ErrorMessage = StrError = "\n" + DateTime.Now.ToString() + " : Price-API: " + objwscall.ErrorStr;
                        FileWriteAppend(ErrorFileName, StrError);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the file in append mode for one write and closes it again. The file is created if
        /// it does not exist.
        /// </summary>
        public void FileWriteAppend(string FileName, string str)
        {
            TextWriter writer = new StreamWriter(FileName, true);
            // WriteLine adds a newline after text that already ends with one, so consecutive
            // chunks in the local CSV are separated by a blank line.
            writer.WriteLine(str);
            writer.Close();
        }

        #endregion
    }
}
