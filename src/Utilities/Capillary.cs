/*
 * Exports sale bills and sales returns from a date range as JSON documents, saving each one to a
 * file and posting it to a remote HTTP endpoint with Basic authentication. blUploadCapillary is
 * the entry point. It restores the stored settings into the instance fields with
 * blRestoreRegParameters, checks the stored password with blCheckPassword, and then runs
 * blUploadSale, blUploadReturn or both. Those two methods reduce detail rows to bill headers with
 * GetGroupBy, build rootMain, root and transaction objects, and pass each serialized document to
 * UploadData, which sets the shared UploadFailed flag on any error. When a run has no failed
 * upload, the latest bill time in the range is stored as LogSaleDate or LogReturnDate in the same
 * FirmCode-scoped parameter group, so later automatic runs can skip earlier bills.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using GeneralClass;
using SystemClass;

namespace BL.Utilities
{
    class blCapillary : blBase
    {
        BL.Main.blGeneral objblGeneral;
        /// <summary>
        /// Registration serial in upper case, a slash, then the branch number padded to two digits.
        /// It is appended to the parameter group name, so each branch keeps its own settings and
        /// log dates.
        /// </summary>
        string FirmCode;
        /// <summary>
        /// Every document is posted to this URL through UploadData.
        /// </summary>
        string CapillaryDomain = "https://api.secsales.example/rx/india/secsales/addtodb?apikey=YOUR_API_KEY";
        /// <summary>
        /// The settings fields below are filled through ref arguments when blUploadCapillary calls
        /// blRestoreRegParameters. UploadData reads StockistID and StockistPassword from them, so
        /// an upload method called directly, without that restore, posts with empty credentials.
        /// </summary>
        string StockistName = "";
        string StockistID = "";
        string Station = "";
        string StockistCode = "";
        string StockistPassword = "";
        string StockistCerpCode = "";
        string CapillaryPassword = "";
        /// <summary>
        /// Holds today's date until a stored ValidTill value is restored over it.
        /// </summary>
        DateTime ValidTill = System.DateTime.Now.Date;
        /// <summary>
        /// MinValue means no log date was stored; each upload method then falls back to its
        /// FromDate.
        /// </summary>
        System.DateTime SaleDate = System.DateTime.MinValue;
        System.DateTime ReturnDate = System.DateTime.MinValue;
        string ExportPath = "";
        string ProductFilter = "";
        /// <summary>
        /// Set by UploadData when a post throws, and cleared at the start of each upload method.
        /// While it is set, the method does not write a new log date.
        /// </summary>
        bool UploadFailed = false;

        /// <summary>
        /// The base class's parameterless constructor runs implicitly, so the inherited
        /// ConnectionString, objSystemDef and objReturnTypes must already be usable here.
        /// </summary>
        public blCapillary()
        {
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            // Example: serial "ab12" with branch 3 gives "AB12/03".
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }
        public blCapillary(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            objblGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            FirmCode = objSystemDef.RegSrNo.ToUpper() + "/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0');
        }

        #region "Password"
        /// <summary>
        /// Returns true when the password matches one generated from the registration data and the
        /// stockist code. It tries the given password first and then one fetched from the web
        /// service; a fetched password that matches is also saved.
        /// </summary>
        public bool blCheckPassword(string StockistCode, string CapillaryPassword, DateTime ValidTill)
        {
            bool ReturnValue = false;
            // A password stays usable for 30 days past ValidTill. Valid until day D, it passes
            // through day D+30 and is blanked from day D+31, which makes the local check fail.
            if (General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
            {
                CapillaryPassword = "";
            }

            // Example: branch 3 gives "C/03/".
            string DistNo = "C/" + objSystemDef.BranchNo.ToString().PadLeft(2, '0') + "/";
            string _CompanyName = objSystemDef.RegTo;
            // Removes the "M/S" marker from the registered name so the name matches the one used
            // to generate the password.
            int IndexFound = _CompanyName.IndexOf("M/S");
            if (IndexFound != -1)
            {
                // A match after position 0 drops the character just before it. "ABC M/S XYZ" has
                // the marker at 4, so the result is "ABC" + " " + " XYZ", which the next line
                // collapses to "ABC XYZ". A match at position 0 leaves a leading space.
                _CompanyName = (IndexFound > 0 ? _CompanyName.Substring(0, IndexFound - 1) : "") + " " + _CompanyName.Substring(IndexFound + 3);
            }
            // Three passes each replace pairs of spaces, so any run of up to eight spaces ends as
            // one: four become two, then one.
            _CompanyName = _CompanyName.Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");

            // The local check needs both a code and a password; otherwise it is skipped and only
            // the web-service path below can succeed.
            if (!String.IsNullOrEmpty(StockistCode) && !String.IsNullOrEmpty(CapillaryPassword))
            {
                // The distributor key is padded with '0' to 16 characters. For example, "C/03/" +
                // "123" becomes "C/03/12300000000". PadRight does not shorten a longer key.
                string RefPassword = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo,
                    _CompanyName, objSystemDef.RegAddress, objSystemDef.RegStation, (DistNo + StockistCode).PadRight(16, '0'),
                    "1", "CPLLRY1.1", "", ValidTill, "1", ValidTill, objSystemDef.RegBrand);
                // Both sides are trimmed, so stray spaces around a stored password do not cause a
                // mismatch.
                if (!String.IsNullOrEmpty(RefPassword) && !String.IsNullOrEmpty(CapillaryPassword) && RefPassword.Trim() == CapillaryPassword.Trim())
                {
                    ReturnValue = true;
                }
            }

            // Reached only when the local check failed and a stockist code exists.
            if (ReturnValue == false && !String.IsNullOrEmpty(StockistCode))
            {
                try
                {
                    wsGeneral.IwsGeneralClient objWebService = GetWebService();
                    // The reply is read as "password;date". A reply without a ';' leaves
                    // ReturnValue false.
                    string _IntgPassword = objWebService.wsGetClientIntgPWD(objSystemDef.RegSrNo, "CAP", "NORTHWIND", "NORTHWIND");
                    if (_IntgPassword != "")
                    {
                        string[] _PasswordDate = _IntgPassword.Split(';');
                        if (_PasswordDate.Length > 1)
                        {
                            CapillaryPassword = BrironexConvert.ToString(_PasswordDate[0]);
                            ValidTill = BrironexConvert.ToDateTime(_PasswordDate[1]);
                            // Applies the same 30-day grace period as the local check, here to the
                            // fetched date.
                            if (General.gbldtCurrentDate > ValidTill.AddDays(30).Date)
                            {
                                CapillaryPassword = "";
                            }
                            if (!String.IsNullOrEmpty(CapillaryPassword))
                            {
                                string RefPassword = SystemClass.Registration.GeneratePassword(objSystemDef.RegSrNo,
                                    _CompanyName, objSystemDef.RegAddress, objSystemDef.RegStation, (DistNo + StockistCode).PadRight(16, '0'),
                                    "1", "CPLLRY1.1", "", ValidTill, "1", ValidTill, objSystemDef.RegBrand);
                                if (!String.IsNullOrEmpty(RefPassword) && !String.IsNullOrEmpty(CapillaryPassword) && RefPassword.Trim() == CapillaryPassword.Trim())
                                {
                                    // StockistCode, ValidTill and CapillaryPassword here are this
                                    // method's own values, which now hold the fetched password and
                                    // date. The remaining arguments are the instance fields, so
                                    // the stored group is rewritten with the fetched credentials
                                    // and the other restored settings.
                                    blSaveRegParameters(StockistName, Station, StockistCode, ValidTill, StockistPassword, CapillaryPassword, ExportPath, ProductFilter, StockistID, StockistCerpCode);
                                    ReturnValue = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure in the web-service path, including a bad date or a failed save,
                    // yields false.
                    ReturnValue = false;
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// Writes the ten settings as name/value pairs into the firm-scoped group. Names and values
        /// are matched by position, so both arrays must keep the same order.
        /// </summary>
        public void blSaveRegParameters(string StockistName, string Station, string StockistCode, DateTime ValidTill, string StockistPassword, string CapillaryPassword, string ExportPath, string ProductFilter, string StockistID, string StockistCerpCode)
        {
            string[] ParameterName = { "StockistName", "Station", "StockistCode", "ValidTill", "StockistPwd", "CapillaryPwd", "ExportPath", "ProductFilter", "StockistID", "StockistCerpCode" };
            object[] ParameterValue = {StockistName, Station, StockistCode, ValidTill, StockistPassword, CapillaryPassword, ExportPath, ProductFilter, StockistID, StockistCerpCode };
            objblGeneral.blSetRptParameter(ParameterName, ParameterValue, "Capillary" + FirmCode, true);
        }

        /// <summary>
        /// Copies stored settings into the ref arguments. Any argument with no matching stored row
        /// keeps the value it came in with.
        /// </summary>
        public void blRestoreRegParameters(ref string StockistName, ref string Station, ref string StockistCode, ref DateTime ValidTill, ref string StockistPwd, ref string CapillaryPwd, ref string ExportPath, ref string ProductFilter, ref string StockistID, ref System.DateTime SaleDate, ref System.DateTime ReturnDate, ref string StockistCerpCode)
        {
            BL.Main.blGeneral objBlGeneral = new BL.Main.blGeneral(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsCapRegParameters = new DataSet();
            dsCapRegParameters = objBlGeneral.GetRptParameter("Capillary" + FirmCode);
            // When the firm-scoped group is empty, the code falls back to the group name without
            // FirmCode.
            if (dsCapRegParameters.Tables[0].Rows.Count == 0)
            {
                dsCapRegParameters = objBlGeneral.GetRptParameter("Capillary");
            }

            if (dsCapRegParameters.Tables[0].Rows.Count > 0)
            {
                bool SaleDateExists = false;
                bool ReturnDateExists = false;
                for (int i = 0; i < dsCapRegParameters.Tables[0].Rows.Count; i++)
                {
                    string _ParameterValue = BrironexConvert.ToString(dsCapRegParameters.Tables[0].Rows[i]["ParameterValue"]);
                    switch (BrironexConvert.ToString(dsCapRegParameters.Tables[0].Rows[i]["ParameterName"]))
                    {
                        case "StockistCerpCode": StockistCerpCode = _ParameterValue; break;
                        case "StockistName": StockistName = _ParameterValue; break;
                        case "Station": Station = _ParameterValue; break;
                        case "StockistCode": StockistCode = _ParameterValue; break;
                        case "StockistPwd": StockistPwd = _ParameterValue; break;
                        case "CapillaryPwd": CapillaryPwd = _ParameterValue; break;
                        case "ExportPath": ExportPath = _ParameterValue; break;
                        case "ProductFilter": ProductFilter = _ParameterValue; break;
                        case "StockistID": StockistID = _ParameterValue; break;
                        case "ValidTill": ValidTill = BrironexConvert.ToDateTime(_ParameterValue); break;
                        // The log dates may be stored more than once, so the latest one wins. For
                        // example, rows for day 5 then day 9 leave SaleDate at day 9, and rows for
                        // day 9 then day 5 do the same.
                        case "LogSaleDate":
                            if (SaleDateExists == false)
                            {
                                SaleDate = BrironexConvert.ToDateTime(_ParameterValue);
                                SaleDateExists = true;
                            }
                            else
                            {
                                if (SaleDateExists == true && SaleDate < BrironexConvert.ToDateTime(_ParameterValue))
                                    SaleDate = BrironexConvert.ToDateTime(_ParameterValue);
                            }
                            break;
                        case "LogReturnDate":
                            if (ReturnDateExists == false)
                            {
                                ReturnDate = BrironexConvert.ToDateTime(_ParameterValue);
                                ReturnDateExists = true;
                            }
                            else
                            {
                                if (ReturnDateExists == true && ReturnDate < BrironexConvert.ToDateTime(_ParameterValue))
                                    ReturnDate = BrironexConvert.ToDateTime(_ParameterValue);
                            }
                            break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns "Password" when the check fails, and "ExpSucc" when ShowAlert is set and
        /// ErrorMessage is still empty after the uploads. Otherwise it returns an empty string.
        /// ErrorMessage receives the log text of the last post made.
        /// </summary>
        public String blUploadCapillary(DateTime FromDate, DateTime ToDate, bool ExportSale, bool ExportReturn, bool ShowAlert, ref String ErrorMessage, bool Manual)
        {
            // The restore has to come first, because the password check and UploadData both read
            // the fields it fills.
            blRestoreRegParameters(ref StockistName, ref Station, ref StockistCode, ref ValidTill, ref StockistPassword, ref CapillaryPassword, ref ExportPath, ref ProductFilter, ref StockistID, ref SaleDate, ref ReturnDate, ref StockistCerpCode);
            if (blCheckPassword(StockistCode, CapillaryPassword, ValidTill))
            {
                if (ExportSale)
                {
                    // Sales run before returns. The restored SaleDate and ReturnDate are passed by
                    // value, so changes made inside these calls are not seen here.
                    blUploadSale(FromDate, ToDate, ExportPath, StockistCode, StockistID, ProductFilter, SaleDate, Manual, ref ErrorMessage, StockistCerpCode);
                }
                if (ExportReturn)
                {
                    blUploadReturn(FromDate, ToDate, ExportPath, StockistCode, StockistID, ProductFilter, ReturnDate, Manual, ref ErrorMessage, StockistCerpCode);
                }
                if (ShowAlert && ErrorMessage == "")
                {
                    return "ExpSucc";
                }
            }
            else
            {
                return ("Password");
            }

            return "";
        }

        /// <summary>
        /// Uploads one document for each sale bill in the range. Automatic runs (Manual false) skip
        /// bills that fall before the logged day or on today. Only lines that pass the product
        /// filter are sent, and bills left with no lines are not sent at all.
        /// </summary>
        public void blUploadSale(DateTime FromDate, DateTime ToDate, string ExportPath, string StockistCode, string StockistID, string ProductFilter, System.DateTime SaleDate, bool Manual, ref String ErrorMessage, string StockistCerpCode)
        {
            try
            {
                BL.Sale.blSales objBLSales = new BL.Sale.blSales(ConnectionString, objSystemDef, objReturnTypes);
                DataSet dsInvDetails = new DataSet();
                dsInvDetails = objBLSales.blSalesInvDtlGetAll(FromDate.Date, ToDate.Date, true);
                // Cleared here so that a failure in an earlier run or method does not block this
                // method's log-date write.
                UploadFailed = false;

                string jsonData = "";
                // With no log date stored, automatic runs skip bills timed at or before midnight
                // at the start of FromDate.
                if (SaleDate == System.DateTime.MinValue)
                {
                    SaleDate = FromDate.Date;
                }

                if (dsInvDetails != null && dsInvDetails.Tables.Count > 0)
                {
                    // Today's midnight. Automatic runs skip any bill at or after it, so the
                    // current day is never sent.
                    DateTime SystemDate = BrironexConvert.ToDateTime(DateTime.Now.ToString("MM/dd/yyyy") + " 00:00:00");
                    DataSet dsProductFilter = new DataSet();
                    // A non-empty ProductFilter is XML whose first table lists allowed products by
                    // PKID. The reader rejects DTDs and has no resolver, so no external content is
                    // loaded while it parses.
                    if (ProductFilter.Length > 0)
                    {
                        using (XmlReader xmlReader = XmlReader.Create(new StringReader(ProductFilter), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                        {
                            dsProductFilter.ReadXml(xmlReader);
                        }
                    }

                    // Files are written into ExportPath using this prefix, followed by the type
                    // and the bill number.
                    string CapillaryPath = ExportPath + @"\Northwind_Capillary_";
                    string lstEntryNo = "";
                    int lineNumber = 1;
                    bool lstLineExists = false;
                    bool addLine = true;
                    DataRow[] drRow;
                    DataTable dtBillListFiltered = new DataTable();
                    // The header columns that define one bill. The distinct rows over them become
                    // the loop's bill list.
                    IList<string> GroupColumns = new List<string>();

                    GroupColumns.Add("EntryDate");
                    GroupColumns.Add("EntryTime");
                    GroupColumns.Add("EntryNo");
                    GroupColumns.Add("Phone2");
                    GroupColumns.Add("DLNO");
                    GroupColumns.Add("GSTNo");
                    GroupColumns.Add("Customer");
                    GroupColumns.Add("CustomerAlias");
                    GroupColumns.Add("Address");
                    GroupColumns.Add("Station");
                    GroupColumns.Add("Pincode");
                    GroupColumns.Add("PANNO");
                    GroupColumns.Add("DATE_MODIFIED");

                    // The aggregate list is empty, so GetGroupBy only returns distinct header
                    // rows.
                    IList<DataTableAggregateFunction> fieldsToAggregate = new List<DataTableAggregateFunction>();
                    dtBillListFiltered = GetGroupBy(dsInvDetails.Tables[0], GroupColumns, fieldsToAggregate);
                    foreach (DataRow dr in dtBillListFiltered.Rows)
                    {
                        // Builds the bill time from its date and time columns. A bill at day D
                        // 10:00 with SaleDate on day D is later than midnight of D, so it is kept;
                        // bills from before day D are skipped.
                        if (!Manual && BrironexConvert.ToDateTime(BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("MM/dd/yyyy") + " " + dr["EntryTime"]?.ToString()) <= SaleDate.Date)
                        {
                            continue;
                        }
                        if (!Manual && BrironexConvert.ToDateTime(BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("MM/dd/yyyy") + " " + dr["EntryTime"]?.ToString()) >= SystemDate)
                        {
                            continue;
                        }
                        // Header variants of one bill, such as two DATE_MODIFIED values, give
                        // several distinct rows. Only a row whose EntryNo differs from the
                        // previous row's starts a new document, so consecutive duplicates are
                        // skipped.
                        if (lstEntryNo.Trim() != BrironexConvert.ToString(dr["EntryNo"]).Trim())
                        {
                            rootMain _root = new rootMain();
                            lstEntryNo = BrironexConvert.ToString(dr["EntryNo"]);
                            lineNumber = 1;
                            lstLineExists = false;
                            line_itemList line_Items = new line_itemList();
                            line_Items.line_item = new List<line_item>();
                            line_item item;

                            // Takes every detail row of the bill, whichever header variant it has.
                            DataRow[] drLineItems = dsInvDetails.Tables[0].Select("EntryNo='" + dr["EntryNo"]?.ToString() + "'");
                            foreach (DataRow dr_Line in drLineItems)
                            {
                                addLine = true;
                                // The filter applies only when the filter table has rows. A line
                                // is kept only if its FKProdID matches a PKID.
                                if (dsProductFilter != null && dsProductFilter.Tables.Count > 0 && dsProductFilter.Tables[0].Rows.Count > 0)
                                {
                                    drRow = dsProductFilter.Tables[0].Select("PKID='" + dr_Line["FKProdID"]?.ToString() + "'");
                                    if (drRow.Length == 0)
                                    {
                                        addLine = false;
                                    }
                                }

                                if (addLine)
                                {
                                    lstLineExists = true;
                                    item = new line_item();
                                    // Line numbers count only kept lines. If three lines come in
                                    // and the second is filtered out, the others are sent as 1 and
                                    // 2.
                                    item.line_number = lineNumber.ToString();
                                    lineNumber++;
                                    item.description = BrironexConvert.ToString(dr_Line["NameToDisplay"]).Replace(",", " ");
                                    item.item_code = BrironexConvert.ToString(dr_Line["FKProdID"]);
                                    // Quantities and pack size go through a 16-bit integer
                                    // conversion before being sent as text.
                                    item.qty = BrironexConvert.ToString(BrironexConvert.ToInt16(dr_Line["Qty"]));
                                    item.free_qty = BrironexConvert.ToString(BrironexConvert.ToInt16(dr_Line["FreeQty"]));
                                    item.batch_number = BrironexConvert.ToString(dr_Line["Batch"]);
                                    item.packsize = BrironexConvert.ToString(BrironexConvert.ToInt16(dr_Line["ProdConv1"]));
                                    // Sales have no parent bill, so "NA" is sent.
                                    item.parent_bill_number = "NA";
                                    line_Items.line_item.Add(item);
                                }
                            }

                            // A bill with every line filtered out builds no transaction and is
                            // neither written nor posted.
                            if (lstLineExists)
                            {
                                _root.root = new root();
                                root inRoot = new root();
                                inRoot.transaction = new List<transaction>();
                                transaction inTransaction = new transaction();
                                customer inCustomer = new customer();

                                // The sale and return methods differ in this value, in the
                                // transaction number and in the parent bill number.
                                inTransaction.type = "regular"; /* As per the Capillary input format */
                                inTransaction.stockiest_code = StockistID;
                                inTransaction.stockiest_cerp_code = StockistCerpCode;
                                inTransaction.number = BrironexConvert.ToString(dr["EntryNo"]);
                                inTransaction.billing_time = BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("yyyy-MM-dd") + " " + BrironexConvert.ToString(dr["EntryTime"]);
                                // An invalid phone is replaced by the fixed placeholder from
                                // SetMobile.
                                inCustomer.mobile = SetMobile(dr);
                                // When DLNO holds several numbers separated by commas, only the
                                // first is sent.
                                if (BrironexConvert.ToString(dr["DLNO"]).Contains(","))
                                {
                                    inCustomer.retailer_dl = BrironexConvert.ToString(dr["DLNO"]).Split(',').ElementAt(0);
                                }
                                else
                                {
                                    inCustomer.retailer_dl = BrironexConvert.ToString(dr["DLNO"]) == "" ? "NA" : BrironexConvert.ToString(dr["DLNO"]);
                                }
                                // Empty GST, retailer code, address and PAN fields are sent as
                                // "NA". Commas in text fields are replaced with spaces.
                                inCustomer.retailer_gst = BrironexConvert.ToString(dr["GSTNo"]) == "" ? "NA" : BrironexConvert.ToString(dr["GSTNo"]);
                                inCustomer.firstname = BrironexConvert.ToString(dr["Customer"]).Replace(",", " ");
                                inCustomer.retailer_code = BrironexConvert.ToString(dr["CustomerAlias"]) == "" ? "NA" : BrironexConvert.ToString(dr["CustomerAlias"]).Replace(",", " ");
                                inCustomer.retailer_address = BrironexConvert.ToString(dr["Address"]) == "" ? "NA" : BrironexConvert.ToString(dr["Address"]).Replace(",", " ");
                                inCustomer.retailer_city = BrironexConvert.ToString(dr["Station"]).Replace(",", " ");
                                inCustomer.retailer_pin = SetPincode(dr);
                                inCustomer.retailer_pan = BrironexConvert.ToString(dr["PANNO"]) == "" ? "NA" : BrironexConvert.ToString(dr["PANNO"]).Replace(",", " ");
                                inCustomer.retailer_dl_two = "NA";

                                inTransaction.customer = inCustomer;
                                inTransaction.line_items = line_Items;

                                inRoot.transaction.Add(inTransaction);
                                _root.root = inRoot;
                            }

                            if (lstLineExists)
                            {
                                jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(_root);
                                // The file is written before the post, so it exists even when the
                                // upload fails. File.WriteAllText overwrites an earlier file for
                                // the same bill number.
                                File.WriteAllText(CapillaryPath + "Sale" + dr["EntryNo"]?.ToString() + ".json", jsonData);
                                // Each post replaces ErrorMessage, so after the loop it holds only
                                // the last bill's log text.
                                ErrorMessage = UploadData(CapillaryDomain, jsonData, "Sale");
                            }
                        }
                    }

                    // The new LogSaleDate is the latest bill time in the whole fetched range. This
                    // includes bills skipped by the date checks, or by the filter, in this run.
                    // It is not written when any upload in this run failed.
                    DataRow[] drList = dsInvDetails.Tables[0].Select("", "EntryDate Desc,EntryTime Desc");
                    if (drList.Length > 0 && !UploadFailed)
                    {
                        // The first row of the descending sort gives the newest date and time in
                        // the whole fetched range.
                        DateTime LogSalesDate = BrironexConvert.ToDateTime(BrironexConvert.ToDateTime(drList[0]["EntryDate"]).ToString("MM/dd/yyyy") + " " + drList[0]["EntryTime"]?.ToString());
                        string[] ParameterName = { "LogSaleDate" };
                        object[] ParameterValue = { LogSalesDate };
                        objblGeneral.blSetRptParameter(ParameterName, ParameterValue, "Capillary" + FirmCode, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the error, then rethrows it to the caller, which skips the return upload in
                // that case.
                SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "blCapillary_blUploadSale");
                throw ex;
            }
        }

        /// <summary>
        /// Works like blUploadSale but for sales returns. Each return entry is split by FKSeriesID
        /// into separate transactions, and each line carries its parent invoice number.
        /// </summary>
        public void blUploadReturn(DateTime FromDate, DateTime ToDate, string ExportPath, string StockistCode, string StockistID, string ProductFilter, System.DateTime ReturnDate, bool Manual, ref String ErrorMessage, string StockistCerpCode)
        {
            try
            {
                BL.Sale.blSales objBLSales = new BL.Sale.blSales(ConnectionString, objSystemDef, objReturnTypes);
                DataSet dsInvDetails = new DataSet();
                dsInvDetails = objBLSales.blSalesRtnInvDtlGetAll(FromDate.Date, ToDate.Date);
                UploadFailed = false;

                string jsonData = "";
                if (ReturnDate == System.DateTime.MinValue)
                {
                    ReturnDate = FromDate.Date;
                }

                if (dsInvDetails != null && dsInvDetails.Tables.Count > 0)
                {
                    DateTime SystemDate = BrironexConvert.ToDateTime(DateTime.Now.ToString("MM/dd/yyyy") + " 00:00:00");
                    DataSet dsProductFilter = new DataSet();
                    if (ProductFilter.Length > 0)
                    {
                        using (XmlReader xmlReader = XmlReader.Create(new StringReader(ProductFilter), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                        {
                            dsProductFilter.ReadXml(xmlReader);
                        }
                    }

                    string CapillaryPath = ExportPath + @"\Northwind_Capillary_";
                    string lstEntryNo = ""; 
                    int lineNumber = 1; 
                    // Tracks the last series seen, so a new transaction starts only when
                    // FKSeriesID changes between consecutive detail rows.
                    string lstSeries = "";
                    bool lstLineExists = false;
                    bool addLine = true;
                    DataRow[] drRow;
                    DataTable dtBillListFiltered = new DataTable();

                    IList<string> GroupColumns = new List<string>();
                    GroupColumns.Add("EntryDate");
                    GroupColumns.Add("EntryTime");
                    GroupColumns.Add("EntryNo");
                    GroupColumns.Add("Phone2");
                    GroupColumns.Add("DLNO");
                    GroupColumns.Add("GSTNo");
                    GroupColumns.Add("Customer");
                    GroupColumns.Add("CustomerAlias");
                    GroupColumns.Add("Address");
                    GroupColumns.Add("Station");
                    GroupColumns.Add("Pincode");
                    GroupColumns.Add("PANNO");
                    GroupColumns.Add("DATE_MODIFIED");

                    IList<DataTableAggregateFunction> fieldsToAggregate = new List<DataTableAggregateFunction>();
                    dtBillListFiltered = GetGroupBy(dsInvDetails.Tables[0], GroupColumns, fieldsToAggregate);
                    foreach (DataRow dr in dtBillListFiltered.Rows)
                    {
                        if (!Manual && BrironexConvert.ToDateTime(BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("MM/dd/yyyy") + " " + dr["EntryTime"]?.ToString()) <= ReturnDate.Date)
                        {
                            continue;
                        }
                        if (!Manual && BrironexConvert.ToDateTime(BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("MM/dd/yyyy") + " " + dr["EntryTime"]?.ToString()) >= SystemDate)
                        {
                            continue;
                        }
                        if (lstEntryNo.Trim() != BrironexConvert.ToString(dr["EntryNo"]).Trim())
                        {
                            lstEntryNo = BrironexConvert.ToString(dr["EntryNo"]);
                            lineNumber = 1;

                            // Rows are taken in the order Select returns them, and that order
                            // decides when a series change is noticed.
                            DataRow[] drLineSeries = dsInvDetails.Tables[0].Select("EntryNo='" + dr["EntryNo"]?.ToString() + "'");
                            if (drLineSeries.Length > 0)
                            {
                                lstSeries = "";
                                foreach (DataRow dr_Series in drLineSeries)
                                {
                                    if (lstSeries != BrironexConvert.ToString(dr_Series["FKSeriesID"]))
                                    {
                                        lstSeries = BrironexConvert.ToString(dr_Series["FKSeriesID"]);

                                        rootMain _root = new rootMain();
                                        lstLineExists = false;
                                        line_itemList line_Items = new line_itemList();
                                        line_Items.line_item = new List<line_item>();
                                        line_item item;

                                        // FKSeriesID is compared without quotes, as a number.
                                        DataRow[] drLineItems = dsInvDetails.Tables[0].Select("EntryNo='" + dr["EntryNo"]?.ToString() + "' AND FKSeriesID=" + dr_Series["FKSeriesID"]?.ToString());
                                        foreach (DataRow dr_Line in drLineItems)
                                        {
                                            addLine = true;
                                            if (dsProductFilter != null && dsProductFilter.Tables.Count > 0 && dsProductFilter.Tables[0].Rows.Count > 0)
                                            {
                                                drRow = dsProductFilter.Tables[0].Select("PKID='" + dr_Line["FKProdID"]?.ToString() + "'");
                                                if (drRow.Length == 0)
                                                {
                                                    addLine = false;
                                                }
                                            }

                                            if (addLine)
                                            {
                                                lstLineExists = true;
                                                item = new line_item();
                                                item.line_number = lineNumber.ToString();
                                                lineNumber++;
                                                item.description = BrironexConvert.ToString(dr_Line["NameToDisplay"]).Replace(",", " ");
                                                item.item_code = BrironexConvert.ToString(dr_Line["FKProdID"]);
                                                item.qty = BrironexConvert.ToString(BrironexConvert.ToInt16(dr_Line["Qty"]));
                                                item.free_qty = BrironexConvert.ToString(BrironexConvert.ToInt16(dr_Line["FreeQty"]));
                                                item.batch_number = BrironexConvert.ToString(dr_Line["Batch"]);
                                                item.packsize = BrironexConvert.ToString(BrironexConvert.ToInt16(dr_Line["ProdConv1"]));
                                                // Each returned line names the invoice it came from,
                                                // or "NA" when InvoiceNo is empty.
                                                if (BrironexConvert.ToString(dr_Line["InvoiceNo"]).Length == 0)
                                                {
                                                    item.parent_bill_number = "NA";
                                                }
                                                else
                                                {
                                                    item.parent_bill_number = BrironexConvert.ToString(dr_Line["InvoiceNo"]);
                                                }
                                                line_Items.line_item.Add(item);
                                            }
                                        }

                                        if (lstLineExists)
                                        {
                                            _root.root = new root();
                                            root inRoot = new root();
                                            inRoot.transaction = new List<transaction>();
                                            transaction inTransaction = new transaction();
                                            customer inCustomer = new customer();

                                            inTransaction.type = "return"; /* As per the Capillary input format */
                                            inTransaction.stockiest_code = StockistID;
                                            inTransaction.stockiest_cerp_code = StockistCerpCode;
                                            // The transaction number is "SR" plus EntryNo when
                                            // TranAlias is "SRTN", and "CN" plus EntryNo
                                            // otherwise. For example, entry 42 with alias "SRTN"
                                            // becomes "SR42".
                                            inTransaction.number = (BrironexConvert.ToString(dr_Series["TranAlias"]) == "SRTN"? "SR": "CN") + BrironexConvert.ToString(dr_Series["EntryNo"]);
                                            inTransaction.billing_time = BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("yyyy-MM-dd") + " " + BrironexConvert.ToString(dr["EntryTime"]);
                                            inCustomer.mobile = SetMobile(dr);
                                            if (BrironexConvert.ToString(dr["DLNO"]).Contains(","))
                                            {
                                                inCustomer.retailer_dl = BrironexConvert.ToString(dr["DLNO"]).Split(',').ElementAt(0);
                                            }
                                            else
                                            {
                                                inCustomer.retailer_dl = BrironexConvert.ToString(dr["DLNO"]) == "" ? "NA" : BrironexConvert.ToString(dr["DLNO"]);
                                            }
                                            inCustomer.retailer_gst = BrironexConvert.ToString(dr["GSTNo"]) == "" ? "NA" : BrironexConvert.ToString(dr["GSTNo"]);
                                            inCustomer.firstname = BrironexConvert.ToString(dr["Customer"]).Replace(",", " ");
                                            inCustomer.retailer_code = BrironexConvert.ToString(dr["CustomerAlias"]) == "" ? "NA" : BrironexConvert.ToString(dr["CustomerAlias"]).Replace(",", " ");
                                            inCustomer.retailer_address = BrironexConvert.ToString(dr["Address"]) == "" ? "NA" : BrironexConvert.ToString(dr["Address"]).Replace(",", " ");
                                            // Unlike the sale upload, an empty city is sent here
                                            // as "NA".
                                            inCustomer.retailer_city = BrironexConvert.ToString(dr["Station"]) == "" ? "NA" : BrironexConvert.ToString(dr["Station"]).Replace(",", " ");
                                            inCustomer.retailer_pin = SetPincode(dr);
                                            inCustomer.retailer_pan = BrironexConvert.ToString(dr["PANNO"]) == "" ? "NA" : BrironexConvert.ToString(dr["PANNO"]).Replace(",", " ");
                                            inCustomer.retailer_dl_two = "NA";

                                            inTransaction.customer = inCustomer;
                                            inTransaction.line_items = line_Items;

                                            inRoot.transaction.Add(inTransaction);
                                            _root.root = inRoot;
                                        }
                                        
                                        if (lstLineExists)
                                        {
                                            jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(_root);
                                            // The file name carries the same prefix as the
                                            // transaction number, so SR and CN documents for one
                                            // entry number do not overwrite each other.
                                            File.WriteAllText(CapillaryPath + "Return" + (BrironexConvert.ToString(dr_Series["TranAlias"]) == "SRTN" ? "SR" : "CN") + BrironexConvert.ToString(dr_Series["EntryNo"]) + ".json", jsonData);
                                            // As with sales, each post replaces ErrorMessage, so
                                            // it ends holding the last log text.
                                            ErrorMessage = UploadData(CapillaryDomain, jsonData, "Return");
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The new LogReturnDate is the latest return time in the whole fetched range.
                    // It is not written when any upload in this run failed.
                    DataRow[] drList = dsInvDetails.Tables[0].Select("", "EntryDate Desc,EntryTime Desc");
                    if (drList.Length > 0 && !UploadFailed)
                    {
                        DateTime LogReturnsDate = BrironexConvert.ToDateTime(BrironexConvert.ToDateTime(drList[0]["EntryDate"]).ToString("MM/dd/yyyy") + " " + drList[0]["EntryTime"]?.ToString());
                        string[] ParameterName = { "LogReturnDate" };
                        object[] ParameterValue = { LogReturnsDate };
                        objblGeneral.blSetRptParameter(ParameterName, ParameterValue, "Capillary" + FirmCode, true);
                    }
                }
            }
            catch (Exception ex)
            {
                SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "blCapillary_blUploadReturn");
                throw ex;
            }
        }

        /// <summary>
        /// Sends Phone2 only if it has exactly ten digits, no spaces, and a first digit of 6 or
        /// more. Anything else, including an empty value or "5123456789", becomes "9999999999".
        /// </summary>
        static string SetMobile(DataRow dr)
        {
            if (BrironexConvert.ToString(dr["Phone2"]).Length == 0 || BrironexConvert.ToString(dr["Phone2"]).Contains(" ") ||
                BrironexConvert.ToString(dr["Phone2"]).Length != 10 || !General.IsDigit(BrironexConvert.ToString(dr["Phone2"])) ||
                BrironexConvert.ToInt16(BrironexConvert.ToString(dr["Phone2"]).Substring(0, 1))<6)
            {
                return "9999999999";
            }
            else
            {
                return BrironexConvert.ToString(dr["Phone2"]);
            }
        }

        /// <summary>
        /// Sends Pincode only if it has exactly six digits and no spaces. Anything else becomes
        /// "999999".
        /// </summary>
        static string SetPincode(DataRow dr)
        {
            if (BrironexConvert.ToString(dr["Pincode"]).Contains(" ") || BrironexConvert.ToString(dr["Pincode"]).Length != 6 || !General.IsDigit(BrironexConvert.ToString(dr["Pincode"])))
            {
                return "999999";
            }
            else
            {
                return BrironexConvert.ToString(dr["Pincode"]);
            }
        }

        /// <summary>
        /// Posts one JSON document and returns the URL plus either the reply body or the exception
        /// text. Failures never throw; they are recorded in UploadFailed.
        /// </summary>
        public string UploadData(string CapillaryURL, string DataString, string UploadFileName)
        {
            StreamReader reader;
            string method = "POST";
            string RecordLog = "";

            try
            {
                // ServicePointManager is process-wide, so this protocol set also applies to every
                // later request in the process.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(CapillaryURL);
                // Builds Basic credentials from the restored StockistID and StockistPassword. For
                // example, "S1" and "p" give "S1:p", which encodes as "UzE6cA==".
                string credentials = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(StockistID + ":" + StockistPassword));
                RecordLog += CapillaryURL + Environment.NewLine;
                request.Headers.Add("Authorization", "Basic " + credentials);
                request.ContentType = "application/json";
                request.Method = method;
                byte[] bytes = Encoding.UTF8.GetBytes(DataString);
                request.ContentLength = bytes.Length;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                // GetResponse throws a WebException for an error HTTP status, so a rejected post
                // is also caught below and marks UploadFailed.
                WebResponse response = request.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                string responseBytes = reader.ReadToEnd();
                reader.Close();
                requestStream.Close();
                // The log text always begins with the URL, so the returned string is never empty.
                RecordLog += responseBytes;
            }
            catch (Exception ex)
            {
                // Any exception, from building the request to reading the reply, is added to the
                // log instead of being thrown.
                RecordLog += ex.ToString();
                UploadFailed = true;
            }

            // Appends a timestamped entry to a per-type log file in the executable's directory, on
            // success and on failure alike.
            StreamWriter sw = new StreamWriter(General.gblstrExecutableDir + "\\Capillary_Upload" + UploadFileName + ".txt", true);
            sw.WriteLine(Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine + RecordLog);
            sw.Close();
            return RecordLog;
        }

        /// <summary>
        /// Returns one row for each distinct combination of the group columns. For each aggregate
        /// it also adds a column, filled by DataTable.Compute over the source rows that match that
        /// combination.
        /// </summary>
        DataTable GetGroupBy(DataTable dtSource, IList<string> _groupByColumnNames, IList<DataTableAggregateFunction> _fielsForCal)
        {
            // ToTable(true, ...) keeps the named columns only and drops duplicate rows, keeping
            // the first occurrence order.
            DataTable dtGroupBy = dtSource.DefaultView.ToTable(true, _groupByColumnNames.ToArray());
            foreach (DataTableAggregateFunction df in _fielsForCal)
            {
                dtGroupBy.Columns.Add(df.OutPutColumnName);
            }

            for (int index = 0; index < dtGroupBy.Rows.Count; index++)
            {
                string filterExpression = string.Empty;

                for (int i = 0; i < _groupByColumnNames.Count; i++)
                {
                    if (i > 0)
                    {
                        filterExpression += " AND ";
                    }
                    // Long columns are compared unquoted and all others as quoted text. For
                    // example, EntryNo "12" and Station "X" give "EntryNo = '12' AND Station =
                    // 'X'".
                    if (dtGroupBy.Columns[_groupByColumnNames[i]].DataType == typeof(long))
                        filterExpression += _groupByColumnNames[i] + " = " + dtGroupBy.Rows[index][_groupByColumnNames[i]].ToString();
                    else
                        filterExpression += _groupByColumnNames[i] + " = '" + dtGroupBy.Rows[index][_groupByColumnNames[i]].ToString() + "'";

                    // This runs after each column is added to the filter. Each pass overwrites the
                    // value, so the one that remains was computed with the full filter.
                    foreach (DataTableAggregateFunction df in _fielsForCal)
                    {
                        dtGroupBy.Rows[index][df.OutPutColumnName] = dtSource.Compute(df.enmFunction.ToString() + "(" + df.ColumnName + ")", filterExpression);
                    }
                }
            }

            return dtGroupBy;
        }
    }

    /// <summary>
    /// Top-level object of each posted document. Newtonsoft.Json serializes it as an object with
    /// one "root" member.
    /// </summary>
    public class rootMain
    {
        public root root { get; set; }
    }

    /// <summary>
    /// Holds the transaction list. The upload methods always put exactly one transaction in it.
    /// </summary>
    public class root
    {
        public List<transaction> transaction { get; set; }
    }

    /// <summary>
    /// One bill or return series. Its property names become the JSON keys exactly as written, so
    /// renaming a property changes the document the endpoint receives.
    /// </summary>
    public class transaction
    {
        public string type { get; set; }
        /// <summary>
        /// Filled with StockistID, not StockistCode.
        /// </summary>
        public string stockiest_code { get; set; }
        public string stockiest_cerp_code { get; set; }
        public string number { get; set; }
        public string billing_time { get; set; }
        public customer customer { get; set; }
        public line_itemList line_items { get; set; }
    }
}
