/*
 * Turns selected transaction rows into e-way bill JSON. The JSON is either written to disk or
 * posted to remote e-way bill services, and any e-way bill number that comes back is recorded
 * through uspUpdateEWayNo. blViewData loads the header rows the report grid shows. The generate
 * and cancel methods walk those rows, act only on rows whose Select column is true, and call
 * GetTransDetail once per row to fetch its item lines. The online flows run login, then validate,
 * then generate or cancel, and pass the token from login into each later request. Credentials come
 * from GST.blCMSLogin or objSystemDef, and raw responses and exceptions are written to text files
 * in the executable directory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using GeneralClass;
using ErrorClass;
using SystemClass;
using BrironexDataControls.DataSets;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using SeleniumAutomation;

namespace BL.Reports
{
    /// <summary>
    /// Report business class. Its constructor hands the connection string, objSystemDef and
    /// objReturnTypes to blReports, and the stored procedure calls and URL builders below read
    /// ConnectionString and objSystemDef from there.
    /// </summary>
    class blEWayBill : blReports
    {
        /// <summary>
        /// This constructor sets none of the base state, so the data and upload methods need an
        /// instance built with the three-argument constructor.
        /// </summary>
        public blEWayBill()
        {
        }

        public blEWayBill(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Loads the e-way bill header rows through uspGetEWayBillDtl. Names and values travel as
        /// two parallel arrays and are matched by position. SeriesFilter is passed as a whole
        /// DataTable, and the current user is added as FKUserID without being a method argument.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, Int64 PerDayLimit, string transType, string Transaction, Int64 FKPartyID, string Generate, Int64 FKID, Int64 FKSeriesID, DataTable SeriesFilter)
        {
            string[] SendParameters = new string[] { "FromDate", "ToDate", "PerDayLimit", "FKUserID", "transType", "Transaction", "FKPartyID", 
                                                     "Generate", "FKID", "FKSeriesID", "SeriesFilter" };
            // objSystemDef.UserID sits at index 3 to line up with FKUserID in SendParameters.
            // Inserting or removing a parameter in only one array shifts every later value onto
            // the wrong name.
            object[] SendValues = new object[] { FromDate, ToDate, PerDayLimit, objSystemDef.UserID, transType, Transaction, FKPartyID, Generate
                                                , FKID, FKSeriesID, SeriesFilter };
            return SystemClass.GlobalConnection.GetDataSet("uspGetEWayBillDtl", SendParameters, SendValues,
                     ConnectionString);
        }

        /// <summary>
        /// The base list is set up first, then the filter controls for this report are added on top
        /// of it. Most go on rtabHome, while DateRange and Series use the ReportFlag tab.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null, 0);
            AddParam("TranType", "ComboBox", typeof(string), "rtabHome", "rgbType2", 3, 3, "Transaction", 80, 105, true, "S", 0);
            // Customer and Vendor are separate controls (cboCustomer, cboVendor) with the same
            // Party caption, group and size, at consecutive positions 4 and 5.
            AddParam("Customer", "cboCustomer", typeof(string), "rtabHome", "rgbType2", 4, 4, "Party", 80, 210, true, DBNull.Value, 0);
            AddParam("Vendor", "cboVendor", typeof(string), "rtabHome", "rgbType2", 4, 5, "Party", 80, 210, true, DBNull.Value, 0);
            // Captioned "Bill Amount > " and typed as decimal, while blViewData has a PerDayLimit
            // argument of type Int64 that the caller supplies.
            AddParam("txtBillAmtLimit", "IntTextBox", typeof(decimal), "rtabHome", "rgb1", 5, 2, "Bill Amount > ", 80, 100, true, DBNull.Value, 0);
            AddParam("SaleType", "ComboBox", typeof(string), "rtabHome", "rgb1", 6, 6, "Trans Type", 80, 100, true, DBNull.Value, 0);
            AddParam("Generated", "CheckBox", typeof(bool), "rtabHome", "rgbType3", 7, 7, "Generated Bills", 120, 100, true, true, 0);
            AddParam("NonGenetrated", "CheckBox", typeof(bool), "rtabHome", "rgbType3", 8, 8, "Non - Generated Bills", 120, 100, true, true, 0);
            AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb4", 9, 9, "Series", 100, 100, true, null, 0);
            ParamCount = 10;
        }

        /// <summary>
        /// Defines the grid columns after the base columns. i++ hands out consecutive indexes
        /// starting at 0, so moving a line here also moves that column's position.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int i = 0;
            // Select is the boolean column that every generate and cancel method checks before
            // touching a row, so its name must stay "Select".
            AddColumn("Select", "Select", 08, true, true, DBNull.Value, typeof(bool), i++, false, false, DBNull.Value, false);
            AddStringColumn("EntryNoSNo", "EntryNo", 10, true, true, i++, DBNull.Value, false);
            AddDateColumn("EntryDate", "EntryDate", 12, true, true, i++, DBNull.Value, false);
            AddStringColumn("TranAlias", "TranAlias", 10, true, true, i++, DBNull.Value, false);
            AddDateColumn("EWayDate", "EWayDate", 12, true, true, i++, DBNull.Value, false);
            AddStringColumn("EWayNo", "EWayNo", 20, true, true, i++, DBNull.Value, false);
            AddAmountColumn("GrossAmt", "GrossAmt", 10, true, true, i++, true, true, "", false);
            AddAmountColumn("NetAmt", "NetAmt", 10, true, true, i++, true, true, "", false);
            AddStringColumn("Party", "Party", 20, true, true, i++, DBNull.Value, false);
            AddStringColumn("PartyAlias", "PartyAlias", 15, true, true, i++, DBNull.Value, false);
            AddStringColumn("Address", "Address", 20, true, true, i++, DBNull.Value, false);
            AddStringColumn("Station", "Station*", 15, true, true, i++, DBNull.Value, false);
            AddStringColumn("PartyState", "PartyState*", 10, true, true, i++, DBNull.Value, false);
            // Pincode and TransDistance are also among the fields that blValidateInvoice reports
            // when blank.
            AddStringColumn("Pincode", "Pincode*", 10, true, true, i++, DBNull.Value, false);
            AddStringColumn("TransDistance", "Distance*", 10, true, true, i++, DBNull.Value, false);
            AddStringColumn("GSTNo", "GSTIN*", 20, true, true, i++, DBNull.Value, false);
            AddStringColumn("TransportDoc", "TransportDoc", 20, true, true, i++, DBNull.Value, false);
            AddStringColumn("TransportID", "TransporterID", 20, false, true, i++, DBNull.Value, false);
            AddStringColumn("TransportName", "TransporterName", 50, false, true, i++, DBNull.Value, false);
            AddDateColumn("TransportDate", "TransportDate", 12, true, true, i++, DBNull.Value, false);
        }

        /// <summary>
        /// Gathers every problem found in one header row instead of stopping at the first. An empty
        /// return means no check failed. For example, a row with blank FromPin and blank
        /// TransDistance returns "\n From PinCode is not added\n Distance is blank".
        /// </summary>
        public string blValidateInvoice(DataRow dr)
        {
            String ErrMsg = "";
            // BranchGSTIN is read through the DataRow indexer's ToString, which yields an empty
            // string for DBNull, so a null GSTIN is reported the same as a blank one.
            if (dr["BranchGSTIN"].ToString().Trim() == "")
                ErrMsg = ErrMsg + "\n From GSTIN is not added";
            if (BrironexConvert.ToString(dr["FromPlace"]) == "")
                ErrMsg = ErrMsg + "\n From Station is not added";
            if (BrironexConvert.ToString(dr["FromPin"]) == "")
                ErrMsg = ErrMsg + "\n From PinCode is not added";
            if (BrironexConvert.ToString(dr["FromStateCode"]) == "")
                ErrMsg = ErrMsg + "\n From StateCode is not added";
            if (BrironexConvert.ToString(dr["Pincode"]) == "")
                ErrMsg = ErrMsg + "\n Party PinCode is blank";
            if (BrironexConvert.ToString(dr["PartyStateCode"]) == "")
                ErrMsg = ErrMsg + "\n Party StateCode is blank";
            if (BrironexConvert.ToString(dr["TransDistance"]) == "")
                ErrMsg = ErrMsg + "\n Distance is blank";
            // Any non-blank text in ProductHSNLenODD is copied into the message verbatim. Unlike
            // the other checks, this one is appended without a leading "\n".
            if (BrironexConvert.ToString(dr["ProductHSNLenODD"]).Trim().Length > 0)
                ErrMsg = ErrMsg + "Following HSN Length Not Valid:\r\n\r\n" + BrironexConvert.ToString(dr["ProductHSNLenODD"]).Trim() + "\r\n\r\nPlease Check HSN Code in Master.";
            return ErrMsg;
        }

        /// <summary>
        /// Fetches the item lines of one transaction through uspGetEWayBillItem. Every generator
        /// reads Tables[0] of the result and relies on columns such as HSNCODE, Qty, TaxableAmt,
        /// InterState and the per-tax amounts.
        /// </summary>
        private DataSet GetTransDetail(Int64 TrnPKID, Int64 FKSeriesID, string TranAlias)
        {
            string[] SendParameters = new string[] { "FKUserID", "TrnPKID", "FKSeriesID", "TranAlias" };
            object[] SendValues = new object[] { objSystemDef.UserID, TrnPKID, FKSeriesID, TranAlias };
            return SystemClass.GlobalConnection.GetDataSet("uspGetEWayBillItem", SendParameters, SendValues,
                     ConnectionString);
        }

        /// <summary>
        /// Offline export. It serializes the selected rows with GenerateData and writes the JSON to
        /// Path, replacing any existing file. It then overwrites EWayBills.json in the executable
        /// directory with a one-line note naming Path, not with the JSON itself.
        /// </summary>
        public void blGenerateJSon(String Path, DataSet dsEWayBill)
        {
            String Result = GenerateData(dsEWayBill);

            File.WriteAllText(Path, Result);

            String LogPath = SystemClass.General.gblstrExecutableDir + @"\EWayBills.json";
            File.WriteAllText(LogPath, "E-Way Bills Json File " + Path + " Generated");

        }

        /// <summary>
        /// Builds one EWayBillList per selected row and gathers them under billLists with a fixed
        /// version string, then serializes with Newtonsoft.Json default settings. With no selected
        /// rows the result still holds the version and an empty billLists array.
        /// </summary>
        private String GenerateData(DataSet dsEWayBill)
        {
            RootObject_EWayBill RootObj = new RootObject_EWayBill();
            RootObj.version = "1.0.0621";
            RootObj.billLists = new List<EWayBillList>();

            EWayBillList ewb;

            String Result = "";

            foreach (DataRow dr in dsEWayBill.Tables[0].Rows)
            {
                if (BrironexConvert.ToBoolean(dr["Select"]))
                {
                    ewb = new EWayBillList();

                    ewb.userGstin = dr["BranchGSTIN"].ToString().Trim();
                    ewb.supplyType = "O";
                    // subSupplyType is "8" for PRTN and PDRN rows and for rows whose branch GSTIN
                    // equals the party GSTIN; every other row gets "1". The GSTIN comparison here
                    // uses untrimmed text.
                    if (BrironexConvert.ToString(dr["TranAlias"]) == "PRTN" || BrironexConvert.ToString(dr["TranAlias"]) == "PDRN" || BrironexConvert.ToString(dr["BranchGSTIN"]) == BrironexConvert.ToString(dr["GSTNo"]))
                        ewb.subSupplyType = "8";
                    else
                        ewb.subSupplyType = "1";
                    // docType is decided in this order. Returns come first, so a PRTN row with a
                    // blank branch GSTIN still gets "OTH". Next, a blank branch GSTIN gives "BIL".
                    // Next, an equal GSTIN gives "OTH" with "Branch Transfer". Anything else gives
                    // "INV". subSupplyDesc stays unset for BIL and INV.
                    if (BrironexConvert.ToString(dr["TranAlias"]) == "PRTN" || BrironexConvert.ToString(dr["TranAlias"]) == "PDRN")
                    {
                        ewb.docType = "OTH";
                        ewb.subSupplyDesc = "Purchase Return";
                    }
                    else if (dr["BranchGSTIN"].ToString().Trim() == "")
                        ewb.docType = "BIL";
                    else if (BrironexConvert.ToString(dr["BranchGSTIN"]) == BrironexConvert.ToString(dr["GSTNo"]))
                    {
                        ewb.docType = "OTH";
                        ewb.subSupplyDesc = "Branch Transfer";
                    }
                    else
                        ewb.docType = "INV";

                    ewb.docNo = dr["EntryNoSNo"].ToString().Trim();
                    // Invariant culture keeps the slashes and the day-month-year order the same
                    // whatever the machine's regional settings are.
                    ewb.docDate = BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

                    ewb.transType = 1;

                    ewb.fromGstin = dr["BranchGSTIN"].ToString().Trim();
                    ewb.fromTrdName = dr["BranchName"].ToString().Trim();
                    string Add1 = "";
                    string Add2 = "";
                    // Addresses longer than 120 characters are split across fromAddr1 and
                    // fromAddr2 by SetAddress. Add1 and Add2 are reused for the party address
                    // further down.
                    SetAddress(dr["FromAddress"].ToString(), ref Add1, ref Add2);
                    ewb.fromAddr1 = Add1;
                    ewb.fromAddr2 = Add2;
                    ewb.fromPlace = dr["FromPlace"].ToString().Trim();
                    ewb.fromPincode = dr["FromPin"].ToString().Trim();
                    ewb.fromStateCode = dr["FromStateCode"].ToString().Trim();
                    ewb.actualFromStateCode = dr["FromStateCode"].ToString().Trim();

                    // A blank or whitespace-only party GSTIN is sent as "URP" rather than as an
                    // empty string.
                    if (string.IsNullOrWhiteSpace(dr["GSTNo"].ToString()))
                        ewb.toGstin = "URP";
                    else
                        ewb.toGstin = dr["GSTNo"].ToString().Trim();
                    ewb.toTrdName = dr["Party"].ToString().Trim();
                    Add1 = "";
                    Add2 = "";
                    SetAddress(dr["Address"].ToString(), ref Add1, ref Add2);
                    ewb.toAddr1 = Add1;
                    ewb.toAddr2 = Add2;
                    ewb.toPlace = dr["Station"].ToString().Trim();
                    ewb.toPincode = dr["Pincode"].ToString().Trim();
                    ewb.toStateCode = dr["PartyStateCode"].ToString().Trim();
                    ewb.actualToStateCode = dr["PartyStateCode"].ToString().Trim();

                    // transMode starts empty and is mapped case-insensitively from the TransMode
                    // text: road to "1", rail to "2", air to "3", ship to "4". Any other text,
                    // including blank, leaves it "".
                    ewb.transMode = "";
                    if (BrironexConvert.ToString(dr["TransMode"]).ToLower() == "road")
                        ewb.transMode = "1";
                    else if (BrironexConvert.ToString(dr["TransMode"]).ToLower() == "rail")
                        ewb.transMode = "2";
                    else if (BrironexConvert.ToString(dr["TransMode"]).ToLower() == "air")
                        ewb.transMode = "3";
                    else if (BrironexConvert.ToString(dr["TransMode"]).ToLower() == "ship")
                        ewb.transMode = "4";

                    ewb.transDistance = BrironexConvert.ToInt32(dr["TransDistance"]);
                    ewb.transporterId = dr["TransportID"].ToString().Trim();
                    ewb.transporterName = dr["TransportName"].ToString().Trim();
                    ewb.transDocNo = dr["TransportDoc"].ToString().Trim();
                    // transDocDate is filled only when the converted TransportDate text is
                    // non-empty. Otherwise the field keeps its default and no date is parsed.
                    if (BrironexConvert.ToString(dr["TransportDate"]).Length > 0)
                        ewb.transDocDate = BrironexConvert.ToDateTime(dr["TransportDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    ewb.vehicleNo = dr["VehicleNo"].ToString().Trim();
                    // vehicleType becomes "O" for odc and "R" for regular, compared
                    // case-insensitively. Anything else becomes an empty string.
                    if (dr["VehicleType"].ToString().ToLower() == "odc")
                        ewb.vehicleType = "O";
                    else if (dr["VehicleType"].ToString().ToLower() == "regular")
                        ewb.vehicleType = "R";
                    else
                        ewb.vehicleType = "";

                    DataTable dtDet = new DataTable();
                    // The empty DataTable created just above is replaced at once by the first
                    // table of the item query for this row's PKID, series and alias.
                    dtDet = GetTransDetail(BrironexConvert.ToInt64(dr["PKID"]), BrironexConvert.ToInt64(dr["FKSeriesID"]), BrironexConvert.ToString(dr["TranAlias"])).Tables[0];
                    ewb.itemList = new List<EWayBillItem>();
                    EWayBillItem itm;
                    decimal sgstamt = 0;
                    decimal cgstamt = 0;
                    decimal igstamt = 0;
                    decimal cessamt = 0;
                    decimal TotalTaxable = 0;
                    string mainhsncode = "";
                    // Items are numbered from 1 in the order the query returns them, and the
                    // number is sent as text.
                    int itemNo = 1;
                    foreach (DataRow drDet in dtDet.Rows)
                    {
                        itm = new EWayBillItem();
                        itm.itemNo = itemNo.ToString();
                        itm.productName = drDet["NameToDisplay"].ToString();
                        itm.productDesc = drDet["Description"].ToString();
                        itm.hsnCode = BrironexConvert.ToString(drDet["HSNCODE"]);
                        // Passing through ToString("0.00") and back rounds each quantity and
                        // amount to two decimals. For example, a Qty of 10.456 becomes "10.46" and
                        // then 10.46.
                        itm.quantity = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["Qty"]).ToString("0.00"));
                        itm.qtyUnit = drDet["Unit"].ToString();
                        itm.taxableAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["TaxableAmt"]).ToString("0.00"));

                        itm.sgstRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["sgst"]).ToString("0.00"));
                        itm.cgstRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["cgst"]).ToString("0.00"));
                        itm.igstRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["igst"]).ToString("0.00"));
                        itm.cessRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["cessrate"]).ToString("0.00"));

                        itm.cessNonAdvol = 0;
                        ewb.itemList.Add(itm);

                        // IGST adds TaxAmt only on rows marked "I", and SGST adds SGSTAmt only on
                        // rows marked "S", but CGST and cess add their columns on every row. For
                        // example, an "I" row with TaxAmt 18 plus an "S" row with SGSTAmt 9 and
                        // CGSTAmt 9 gives igst 18, sgst 9 and cgst 9, plus any CGSTAmt on the "I"
                        // row.
                        if (BrironexConvert.ToString(drDet["InterState"]) == "I")
                            igstamt = igstamt + BrironexConvert.ToDecimal(drDet["TaxAmt"]);
                        else if (BrironexConvert.ToString(drDet["InterState"]) == "S")
                            sgstamt = sgstamt + BrironexConvert.ToDecimal(drDet["SGSTAmt"]);
                        cgstamt = cgstamt + BrironexConvert.ToDecimal(drDet["CGSTAmt"]);
                        cessamt = cessamt + BrironexConvert.ToDecimal(drDet["CessAmt"]);
                        TotalTaxable = TotalTaxable + BrironexConvert.ToDecimal(drDet["TaxableAmt"]);
                        // mainhsncode is overwritten on each item, so the last item's HSN code is
                        // sent. It stays "" when the transaction has no items.
                        mainhsncode = BrironexConvert.ToString(drDet["HSNCODE"]);

                        itemNo++;
                    }
                    // Header totals are rounded once, after summing, from the unrounded column
                    // values rather than from the rounded item fields.
                    ewb.totalValue = BrironexConvert.ToDecimal(TotalTaxable.ToString("0.00"));
                    ewb.cgstValue = BrironexConvert.ToDecimal(cgstamt.ToString("0.00"));
                    ewb.sgstValue = BrironexConvert.ToDecimal(sgstamt.ToString("0.00"));
                    ewb.igstValue = BrironexConvert.ToDecimal(igstamt.ToString("0.00"));
                    ewb.cessValue = BrironexConvert.ToDecimal(cessamt.ToString("0.00"));
                    ewb.TotNonAdvolVal = 0;
                    ewb.OthValue = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["OtherAdjAmt"]).ToString("0.00"));
                    ewb.mainHsnCode = mainhsncode;
                    // The invoice total comes from the header's NetAmt, not from the item sums, so
                    // it can differ from totalValue plus the taxes.
                    ewb.totInvValue = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["NetAmt"]).ToString("0.00"));
                    RootObj.billLists.Add(ewb);

                }
            }
            Result = Newtonsoft.Json.JsonConvert.SerializeObject(RootObj);
            return Result;
        }

        /// <summary>
        /// Direct upload path. It writes the same JSON that GenerateData produces to a timestamped
        /// file under ExecPath and hands that file's path to EWay.UplaodEWay, using the e-way user
        /// and password from the login record.
        /// </summary>
        public void blGenerateBrironexJSon(DataSet dsEWayBill)
        {
            string LoginID = "";
            string LoginPassword = "";
            string ApiUser = "";
            string ApiPass = "";
            string Token = "";
            DateTime TranDate = DateTime.Now.Date;
            DateTime TokenExpireDate = DateTime.Now.Date;
            String EWayUserID = "";
            String EWayPassword = "";
            String ExecPath = "";
            bool GetTokenUsingAPI = true;
            GST.blCMSLogin oblLogin = new GST.blCMSLogin(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
            // GST.blCMSLogin fills all the ref variables for the "CMS" record. This method uses
            // only EWayUserID, EWayPassword and ExecPath.
            oblLogin.blGetLoginDetail("CMS", ref LoginID, ref LoginPassword, ref ApiUser, ref ApiPass, ref Token,
                 ref TranDate, ref TokenExpireDate, ref EWayUserID, ref EWayPassword, ref ExecPath, ref GetTokenUsingAPI);
            // The file name is twelve digits: day, month, the year with its first two digits
            // removed, then hour, minute and second, each padded to two digits, followed by
            // ".json" inside a BrironexEWayBills folder.
            string Path = ExecPath + "\\BrironexEWayBills\\" + BrironexConvert.ToString(DateTime.Today.Day).PadLeft(2, '0') + BrironexConvert.ToString(DateTime.Today.Month).PadLeft(2, '0') + BrironexConvert.ToString(DateTime.Today.Year).Remove(0,2).PadLeft(2, '0') +
                                    BrironexConvert.ToString(DateTime.Now.Hour).PadLeft(2, '0') + BrironexConvert.ToString(DateTime.Now.Minute).PadLeft(2, '0') + BrironexConvert.ToString(DateTime.Now.Second).PadLeft(2, '0') + ".json";
            String Result = GenerateData(dsEWayBill);
            File.WriteAllText(Path, Result);
            String ErrorMessage = "";
            // ErrorMessage is filled by reference. Only the first returned document is saved
            // through blSetEWayData, even when several rows were selected.
            List<JSONObject> Document = EWay.UplaodEWay(EWayUserID, EWayPassword, Path, ref ErrorMessage);
            if (Document != null && Document.Count > 0)
            {
                // DocDate goes through General.GetDate on its string form before conversion, while
                // EWBDate is converted directly.
                blSetEWayData(BrironexConvert.ToString(Document[0]["DocNo"]), BrironexConvert.ToDateTime(General.GetDate(((object)Document[0]["DocDate"]).ToString())),
                        BrironexConvert.ToString(Document[0]["EWBNo"]), BrironexConvert.ToDateTime(Document[0]["EWBDate"]));
            }
            if (ErrorMessage.Length > 0)
            {
                // Any error text overwrites ErrBrironexEWayBills in the executable directory.
                // Nothing is thrown or returned to the caller.
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\ErrBrironexEWayBills", ErrorMessage);
            }

        }

        /// <summary>
        /// Generates bills one row at a time. For each selected row it builds an EWayBillListCMS,
        /// writes it to Path, logs in, validates, uploads, and on success stores the returned
        /// number in the database and in the row. Failures go into dsMsg instead of being thrown,
        /// so the caller reads the outcome from the returned dataset.
        /// </summary>
        public dsMessage blGenerateJSonCMS(String Path, DataSet dsEWayBill)
        {
            dsMessage dsMsg = new dsMessage();
            string LoginID = "";
            string LoginPassword = "";
            string ApiUser = "";
            string ApiPass = "";
            string Token = "";
            DateTime TranDate = DateTime.Now.Date;
            DateTime TokenExpireDate = DateTime.Now.Date;
            String EWayUserID = "";
            String EWayPassword = "";
            String ExecPath = "";
            bool GetTokenUsingAPI = true;
            GST.blCMSLogin oblLogin = new GST.blCMSLogin(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
            oblLogin.blGetLoginDetail("CMS", ref LoginID, ref LoginPassword, ref ApiUser, ref ApiPass, ref Token,
                 ref TranDate, ref TokenExpireDate, ref EWayUserID, ref EWayPassword, ref ExecPath, ref GetTokenUsingAPI);
            // All four login values must be non-empty. Otherwise a single message is added and no
            // row is processed.
            if (LoginID != "" && LoginPassword != "" && ApiUser != "" && ApiPass != "")
            {
                // These three strings live outside the row loop, so the responses of all rows
                // accumulate in them before being written to files once at the end.
                String LoginKey = "";
                String ValidateKey = "";
                String LoginError = "";
                foreach (DataRow dr in dsEWayBill.Tables[0].Rows)
                {
                    if (BrironexConvert.ToBoolean(dr["Select"]))
                    {
                        // AuthKey is reset for each row, so each row logs in afresh and gets its
                        // own token.
                        string AuthKey = "";
                        EWayBillListCMS ewb = new EWayBillListCMS();
                        string Result = "";

                        ewb.userGstin = dr["BranchGSTIN"].ToString().Trim();
                        ewb.supplyType = "O";
                        if (BrironexConvert.ToString(dr["TranAlias"]) == "PRTN" || BrironexConvert.ToString(dr["TranAlias"]) == "PDRN" || BrironexConvert.ToString(dr["BranchGSTIN"]) == BrironexConvert.ToString(dr["GSTNo"]))
                            ewb.subSupplyType = "8";
                        else
                            ewb.subSupplyType = "1";
                        if (BrironexConvert.ToString(dr["TranAlias"]) == "PRTN" || BrironexConvert.ToString(dr["TranAlias"]) == "PDRN")
                        {
                            ewb.docType = "OTH";
                            ewb.subSupplyDesc = "Purchase Return";
                        }
                        else if (dr["BranchGSTIN"].ToString().Trim() == "")
                            ewb.docType = "BIL";
                        else if (BrironexConvert.ToString(dr["BranchGSTIN"]) == BrironexConvert.ToString(dr["GSTNo"]))
                        {
                            ewb.docType = "OTH";
                            ewb.subSupplyDesc = "Branch Transfer";
                        }
                        else
                            ewb.docType = "INV";

                        ewb.docNo = dr["EntryNoSNo"].ToString().Trim();
                        ewb.docDate = BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

                        // This class names the field transactionType, where EWayBillList names it
                        // transType. Both are set to 1.
                        ewb.transactionType = 1;

                        ewb.fromGstin = dr["BranchGSTIN"].ToString().Trim();
                        ewb.fromTrdName = dr["BranchName"].ToString().Trim();
                        string Add1 = "";
                        string Add2 = "";
                        SetAddress(dr["FromAddress"].ToString(), ref Add1, ref Add2);
                        ewb.fromAddr1 = Add1;
                        ewb.fromAddr2 = Add2;
                        ewb.fromPlace = dr["FromPlace"].ToString().Trim();
                        ewb.fromPincode = dr["FromPin"].ToString().Trim();
                        ewb.fromStateCode = dr["FromStateCode"].ToString().Trim();
                        ewb.actFromStateCode = dr["FromStateCode"].ToString().Trim();

                        if (string.IsNullOrWhiteSpace(dr["GSTNo"].ToString()))
                            ewb.toGstin = "URP";
                        else
                            ewb.toGstin = dr["GSTNo"].ToString().Trim();
                        ewb.toTrdName = dr["Party"].ToString().Trim();
                        Add1 = "";
                        Add2 = "";
                        SetAddress(dr["Address"].ToString(), ref Add1, ref Add2);
                        ewb.toAddr1 = Add1;
                        ewb.toAddr2 = Add2;
                        ewb.toPlace = dr["Station"].ToString().Trim();
                        ewb.toPincode = dr["Pincode"].ToString().Trim();
                        ewb.toStateCode = dr["PartyStateCode"].ToString().Trim();
                        ewb.actToStateCode = dr["PartyStateCode"].ToString().Trim();

                        ewb.transMode = "";
                        if (dr["TransMode"].ToString().ToLower() == "road")
                            ewb.transMode = "1";
                        else if (dr["TransMode"].ToString().ToLower() == "rail")
                            ewb.transMode = "2";
                        else if (dr["TransMode"].ToString().ToLower() == "air")
                            ewb.transMode = "3";
                        else if (dr["TransMode"].ToString().ToLower() == "ship")
                            ewb.transMode = "4";

                        ewb.transDistance = BrironexConvert.ToInt32(dr["TransDistance"]);
                        ewb.transporterId = dr["TransportID"].ToString().Trim();
                        ewb.transporterName = dr["TransportName"].ToString().Trim();
                        ewb.transDocNo = dr["TransportDoc"].ToString().Trim();
                        if (BrironexConvert.ToString(dr["TransportDate"]).Length > 0)
                            ewb.transDocDate = BrironexConvert.ToDateTime(dr["TransportDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                        ewb.vehicleNo = dr["VehicleNo"].ToString().Trim();
                        // Unlike GenerateData, an empty vehicle number clears transMode here.
                        if (ewb.vehicleNo == string.Empty)
                            ewb.transMode = "";
                        if (dr["VehicleType"].ToString().ToLower() == "odc")
                            ewb.vehicleType = "O";
                        else if (dr["VehicleType"].ToString().ToLower() == "regular")
                            ewb.vehicleType = "R";
                        else
                            ewb.vehicleType = "";

                        ewb.cessNonAdvolValue = 0;
                        ewb.otherValue = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["OtherAdjAmt"]).ToString("0.00"));

                        DataTable dtDet = new DataTable();
                        dtDet = GetTransDetail(BrironexConvert.ToInt64(dr["PKID"]), BrironexConvert.ToInt64(dr["FKSeriesID"]), BrironexConvert.ToString(dr["TranAlias"])).Tables[0];
                        ewb.itemList = new List<EWayBillItemCMS>();
                        EWayBillItemCMS itm;
                        decimal sgstamt = 0;
                        decimal cgstamt = 0;
                        decimal igstamt = 0;
                        decimal cessamt = 0;
                        decimal TotalTaxable = 0;
                        string mainhsncode = "";
                        int itemNo = 1;
                        foreach (DataRow drDet in dtDet.Rows)
                        {
                            itm = new EWayBillItemCMS();
                            itm.itemNo = itemNo.ToString();
                            itm.productName = drDet["NameToDisplay"].ToString();
                            itm.productDesc = drDet["Description"].ToString();
                            itm.hsnCode = BrironexConvert.ToString(drDet["HSNCODE"]);
                            itm.quantity = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["Qty"]).ToString("0.00"));
                            itm.qtyUnit = drDet["Unit"].ToString();
                            itm.taxableAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["TaxableAmt"]).ToString("0.00"));

                            itm.sgstRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["sgst"]).ToString("0.00"));
                            itm.cgstRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["cgst"]).ToString("0.00"));
                            itm.igstRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["igst"]).ToString("0.00"));
                            itm.cessRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["cessrate"]).ToString("0.00"));

                            ewb.itemList.Add(itm);

                            if (BrironexConvert.ToString(drDet["InterState"]) == "I")
                                igstamt = igstamt + BrironexConvert.ToDecimal(drDet["TaxAmt"]);
                            else if (BrironexConvert.ToString(drDet["InterState"]) == "S")
                                sgstamt = sgstamt + BrironexConvert.ToDecimal(drDet["SGSTAmt"]);
                            cgstamt = cgstamt + BrironexConvert.ToDecimal(drDet["CGSTAmt"]);
                            cessamt = cessamt + BrironexConvert.ToDecimal(drDet["CessAmt"]);
                            TotalTaxable = TotalTaxable + BrironexConvert.ToDecimal(drDet["TaxableAmt"]);
                            mainhsncode = BrironexConvert.ToString(drDet["HSNCODE"]);

                            itemNo++;
                        }
                        ewb.totalValue = BrironexConvert.ToDecimal(TotalTaxable.ToString("0.00"));
                        ewb.cgstValue = BrironexConvert.ToDecimal(cgstamt.ToString("0.00"));
                        ewb.sgstValue = BrironexConvert.ToDecimal(sgstamt.ToString("0.00"));
                        ewb.igstValue = BrironexConvert.ToDecimal(igstamt.ToString("0.00"));
                        ewb.cessValue = BrironexConvert.ToDecimal(cessamt.ToString("0.00"));
                        ewb.mainHsnCode = mainhsncode;
                        // totInvValue is recomputed here as the taxable total plus all four tax
                        // totals, instead of using NetAmt. For example, taxable 100 with cgst 9
                        // and sgst 9 gives 118.00.
                        ewb.totInvValue = BrironexConvert.ToDecimal((sgstamt + cgstamt + cessamt + igstamt + TotalTaxable).ToString("0.00"));

                        Result = Newtonsoft.Json.JsonConvert.SerializeObject(ewb);
                        // Path is overwritten for each row, so after the loop it holds only the
                        // last selected row's JSON. The upload sends the in-memory Result string.
                        File.WriteAllText(Path, Result);

                        // Each entry gets its own note file named after its EntryNoSNo, so notes
                        // from different rows do not replace one another.
                        String LogPath = SystemClass.General.gblstrExecutableDir + @"\EWayBills_" + BrironexConvert.ToString(dr["EntryNoSNo"]).ToString().Trim() + ".json";
                        File.WriteAllText(LogPath, "E-Way Bills Json File " + Path + " Generated");

                        try
                        {
                            String LoginStatus = "";
                            // The "demoaccount" login skips the login request and uses a fixed
                            // token. The validate and upload requests are still made.
                            if (LoginID != "demoaccount")
                                LoginStatus = LoginCompuTax(LoginID, LoginPassword, ApiUser, ApiPass, ref AuthKey, ref LoginError);
                            else
                            {
                                LoginStatus = "validated";
                                AuthKey = "DEMO_AUTH_TOKEN_PLACEHOLDER";
                            }
                            // LoginCompuTax returns exception text as the status when the request
                            // fails, so such failures fall to the Login API message here together
                            // with LoginError.
                            if (LoginStatus.ToLower() == "validated" && AuthKey != "")
                            {
                                CompuTaxResponse CMSValidateResp = ValidateCompuTax(LoginID, LoginPassword, ApiUser, ApiPass, AuthKey, ref ValidateKey);
                                // A missing status counts as a validation failure. A null error
                                // text is replaced with a readable message before it is reported.
                                if (CMSValidateResp.status != null && CMSValidateResp.status.ToLower() == "validated")
                                {
                                    CompuTaxUploadResponse CMSUploadResp = UploadDataToCompuTax(Result, LoginID, LoginPassword, ApiUser, ApiPass, AuthKey, ref LoginKey);
                                    // Success is judged only by an empty or null error field. The
                                    // number and date returned are then stored without further
                                    // checks.
                                    if (BrironexConvert.ToString(CMSUploadResp.error) == "")
                                    {
                                        String DocNo = dr["EntryNoSNo"].ToString();
                                        DateTime DocDate = BrironexConvert.ToDateTime(dr["EntryDate"]);
                                        String Ewayno = CMSUploadResp.ewayBillNo;
                                        DateTime EwayExpiry = BrironexConvert.ToDateTime(CMSUploadResp.ewayBillDate);

                                        // The stored procedure's EWDDate parameter receives the
                                        // ewayBillDate returned by the upload.
                                        string[] Parameters = new string[] { "DocNo", "DocDate", "EWBNo", "EWDDate" };
                                        object[] Values = new object[] { DocNo, DocDate, Ewayno, EwayExpiry };
                                        SystemClass.GlobalConnection.ExecuteSP("uspUpdateEWayNo", Parameters, Values, this.ConnectionString);
                                        // Writing into the row lets the grid show the new number
                                        // without reloading. AcceptChanges after the try block
                                        // then clears the row states, so these edits are not left
                                        // pending.
                                        dr["EwayNo"] = Ewayno;
                                        dr["EwayDate"] = EwayExpiry;
                                    }
                                    else
                                    {
                                        this.blSetErrorMessage(dsMsg, CMSUploadResp.error + " : " + CMSUploadResp.error_cd, "Generate API Error");
                                    }
                                }
                                else
                                {
                                    if (CMSValidateResp.error == null)
                                        CMSValidateResp.error = "No Response from API";
                                    this.blSetErrorMessage(dsMsg, CMSValidateResp.error, "Validate API");
                                }
                            }
                            else
                            {
                                this.blSetErrorMessage(dsMsg, LoginError, "Login API");
                            }
                            dsEWayBill.AcceptChanges();
                        }
                        catch (Exception exTran)
                        {
                            // The exception is appended to EWayError.txt and also added to dsMsg.
                            // The loop then moves on to the next selected row.
                            File.AppendAllText(General.gblstrExecutableDir + "\\EWayError.txt", exTran.ToString());
                            this.blSetErrorMessage(dsMsg, exTran.ToString(), "API Error");
                        }

                    }
                }
                // These files are overwritten once per call with everything gathered across all
                // rows, including "\n"-prefixed raw responses.
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\LoginCMS.txt", LoginError);
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\ValidateCMS.txt", ValidateKey);
                File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\GenerateCMS.txt", LoginKey);
            }
            else
            {
                this.blSetErrorMessage(dsMsg, "API login credentials are not defined", "EWay Bills");
            }
            dsMsg.AcceptChanges();
            return dsMsg;
        }

        /// <summary>
        /// Cancels already generated bills. Credentials are taken from objSystemDef rather than
        /// from GST.blCMSLogin. For each selected row it posts a cancel request for the row's
        /// EwayNo and, on success, clears the number in the database and in the row.
        /// </summary>
        public dsMessage blCancelJSONCMS(String Path, DataSet dsEWayBill)
        {
            String CMSUserID = objSystemDef.CMSUserID;
            String CMSpassword = objSystemDef.CMSpassword;
            String EwayUserID = objSystemDef.EwayUserID;
            String EwayPassword = objSystemDef.EwayPassword;
            dsMessage dsMsg = new dsMessage();
            if (CMSUserID != "" && CMSpassword != "" && EwayUserID != "" && EwayPassword != "")
            {
                foreach (DataRow dr in dsEWayBill.Tables[0].Rows)
                {
                    if (BrironexConvert.ToBoolean(dr["Select"]))
                    {
                        String LoginStatus = "";
                        String LoginError = "";
                        String ValidateError = "";
                        String CancelError = "";
                        String CancelPath = "";
                        String Token = "";

                        CancelPostData CancelObj = new CancelPostData();
                        CancelObj.ewbNo = BrironexConvert.ToString(dr["EwayNo"]);
                        CancelObj.cancelRsnCode = "3";
                        //1	Duplicate
                        //2	Order Cancelled
                        //3	Data Entry Mistake
                        //4	Others
                        CancelPath = BrironexConvert.ToString(Newtonsoft.Json.JsonConvert.SerializeObject(CancelObj));
                        // The cancel JSON overwrites Path for each row. The request body is the
                        // CancelPath string itself, not the file.
                        File.WriteAllText(Path, CancelPath);

                        String LogPath = SystemClass.General.gblstrExecutableDir + @"\CancelEWayBills_" + BrironexConvert.ToString(dr["EntryNoSNo"]).ToString().Trim() + ".json";
                        File.WriteAllText(LogPath, "E-Way Bills Json File " + Path + " Generated");
                        // As in generation, "demoaccount" skips the login request and uses a fixed
                        // token, while validate and cancel are still called.
                        if (CMSUserID != "demoaccount")
                        {
                            Token = "";
                            LoginStatus = LoginCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, ref Token, ref LoginError);
                        }
                        else
                        {
                            LoginStatus = "validated";
                            Token = "DEMO_AUTH_TOKEN_PLACEHOLDER";
                        }
                        if (LoginStatus.ToLower() == "validated" && Token != "")
                        {
                            CompuTaxResponse CMSValidateResp = ValidateCompuTax(CMSUserID, CMSpassword, EwayUserID, EwayPassword, Token, ref ValidateError);
                            if (CMSValidateResp.status != null && CMSValidateResp.status.ToLower() == "validated")
                            {
                                CompuTaxCancelResponse CompuTaxResponseObj = CancelComputax(CancelPath, CMSUserID, CMSpassword, EwayUserID, EwayPassword, Token, ref CancelError);
                                // A null or empty error counts as success. uspUpdateEWayNo then
                                // receives an empty EWBNo and no date parameter, and the row's
                                // number and date are blanked.
                                if (BrironexConvert.ToString(CompuTaxResponseObj.error) == "")
                                {
                                    String DocNo = dr["EntryNoSNo"].ToString();
                                    DateTime DocDate = BrironexConvert.ToDateTime(dr["EntryDate"]);
                                    string[] Parameters = new string[] { "DocNo", "DocDate", "EWBNo" };
                                    object[] Values = new object[] { DocNo, DocDate, "" };
                                    SystemClass.GlobalConnection.ExecuteSP("uspUpdateEWayNo", Parameters, Values, this.ConnectionString);
                                    dr["EwayNo"] = "";
                                    dr["EwayDate"] = DBNull.Value;
                                    // Successful cancels are also recorded in dsMsg, with the
                                    // caption "Canceled Successfully", so the returned dataset
                                    // lists both outcomes.
                                    this.blSetErrorMessage(dsMsg, "Entry No: " + DocNo + ", Eway No: " + CancelObj.ewbNo, "Canceled Successfully");
                                }
                                else
                                {
                                    if (CompuTaxResponseObj.error == null)
                                        CompuTaxResponseObj.error = "API Error";
                                    this.blSetErrorMessage(dsMsg, CompuTaxResponseObj.error + " : " + CompuTaxResponseObj.error_cd, "Cancel API Error");
                                }
                            }
                            else
                            {
                                if (CMSValidateResp.error == null)
                                    CMSValidateResp.error = "No Response from API";
                                this.blSetErrorMessage(dsMsg, CMSValidateResp.error, "Validate API");
                            }
                        }
                        else
                        {
                            // LoginStatus itself is reported, which is the status text sent back
                            // by the service or the exception text when the request failed.
                            this.blSetErrorMessage(dsMsg, LoginStatus, "Login API Error");
                        }


                        // These three files are rewritten for each selected row, so after the loop
                        // they hold only the last row's responses.
                        File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\CacelAPI_LoginCMS.txt", LoginError);
                        File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\CancelAPI_ValidateCMS.txt", ValidateError);
                        File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\CancelCMS.txt", CancelError);
                        dsEWayBill.AcceptChanges();


                    }
                }
            }
            else
            {
                this.blSetErrorMessage(dsMsg, "API login credentials are not defined", "EWay Bills");
            }
            return dsMsg;
        }

        /// <summary>
        /// Logs in with a GET request whose query carries the user id and password. The password
        /// has &amp; and # replaced by their percent codes so they do not break the query string.
        /// The token is returned through the ref argument and the status as the result, and the raw
        /// response is appended to strLoginError. On any exception the token is cleared and the
        /// exception text becomes the status.
        /// </summary>
        public String LoginCompuTax(String CMSUserID, String CMSpassword, String EwayUserID, String EwayPassword, ref string token, ref string strLoginError)
        {
            String authStatus = "";
            String url = "";
            String loginUrl = @"https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?action=login&userid=" + CMSUserID + "&password=" + CMSpassword.Replace("&", "%26").Replace("#", "%23") + "&prod=1";
            String Method = "GET";
            try
            {
                String LogPath = SystemClass.General.gblstrExecutableDir + @"\LoginAPI_URL.txt";
                File.AppendAllText(LogPath, url);
                //create request
                String contentType = "application/json";
                String clientType = "brironex";
                string baseURL = loginUrl;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(baseURL);
                httpWebRequest.Accept = contentType;
                // Every request to this service carries a "client" header with the same fixed
                // value.
                httpWebRequest.Headers.Add("client", clientType);
                httpWebRequest.Method = Method;

                WebResponse systemResponse = httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(systemResponse.GetResponseStream());
                string systemResponseContent = streamReader.ReadToEnd();
                CompuTaxResponse objresponse = JsonConvert.DeserializeObject<CompuTaxResponse>(systemResponseContent);
                token = objresponse.token;
                authStatus = objresponse.status;
                strLoginError = strLoginError + "\n" + systemResponseContent;
            }
            catch (Exception exc)
            {
                File.AppendAllText(General.gblstrExecutableDir + "\\EWayError.txt", exc.ToString());
                token = "";
                authStatus = exc.ToString();
            }
            return authStatus;
        }

        /// <summary>
        /// Validates the e-way credentials against the branch GSTIN from objSystemDef, not a GSTIN
        /// from the row. Of the two escaped passwords, only EwayPassword goes into the URL. On an
        /// exception an empty response object is returned, so the caller sees a null status and
        /// reports "No Response from API".
        /// </summary>
        public CompuTaxResponse ValidateCompuTax(String CMSUserID, String CMSpassword, String EwayUserID, String EwayPassword, string token, ref string strValidError)
        {
            CMSpassword = CMSpassword.Replace("&", "%26");
            EwayPassword = EwayPassword.Replace("&", "%26");
            CMSpassword = CMSpassword.Replace("#", "%23");
            EwayPassword = EwayPassword.Replace("#", "%23");
            CompuTaxResponse CompuTaxResponseObj = new CompuTaxResponse();

            String url = @"https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?action=validateuser&userid=" + CMSUserID + "&gstin=" + objSystemDef.BranchGSTIN.Trim() + "&uid=" + EwayUserID + "&password=" + EwayPassword + "&token=" + token + "&prod=1";


            String Method = "GET";

            try
            {
                String contentType = "application/json";
                String clientType = "brironex";
                string baseURL = url;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(baseURL);
                httpWebRequest.Accept = contentType;
                httpWebRequest.Headers.Add("client", clientType);
                httpWebRequest.Method = Method;

                WebResponse systemResponse = httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(systemResponse.GetResponseStream());
                string systemResponseContent = streamReader.ReadToEnd();
                CompuTaxResponseObj = JsonConvert.DeserializeObject<CompuTaxResponse>(systemResponseContent);
                strValidError = strValidError + "\n" + systemResponseContent;
            }
            catch (Exception exc)
            {
                File.AppendAllText(General.gblstrExecutableDir + "\\EWayError.txt", exc.ToString());
                strValidError = strValidError + "\n" + exc.ToString();
            }
            return CompuTaxResponseObj;
        }

        /// <summary>
        /// Posts the bill JSON as a UTF-8 body. The user id, branch GSTIN and token go in the query
        /// string. On an exception the error field is set to the exception text, so the caller
        /// reports it as a Generate API Error instead of a success.
        /// </summary>
        public CompuTaxUploadResponse UploadDataToCompuTax(String DataSting, String CMSUserID, String CMSpassword, String EwayUserID, String EwayPassword, String token, ref String strGenerateError)
        {
            CMSpassword = CMSpassword.Replace("&", "%26");
            EwayPassword = EwayPassword.Replace("&", "%26");
            CompuTaxUploadResponse CompuTaxResponseObj = new CompuTaxUploadResponse();
            String url = "";

            url = @"https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?prod=1&action=ewb_post&action2=GENEWAYBILL&userid=" + CMSUserID + "&gstin=" + objSystemDef.BranchGSTIN.Trim() + "&token=" + token;

            String Method = "POST";
            try
            {
                //create request
                String contentType = "application/json";
                String clientType = "brironex";
                String postContentType = "application/json";
                String PostString;

                string baseURL = url;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(baseURL);
                httpWebRequest.Accept = contentType;
                httpWebRequest.ContentType = postContentType;
                httpWebRequest.Headers.Add("client", clientType);
                httpWebRequest.Method = Method;

                Stream requestStream = httpWebRequest.GetRequestStream();
                PostString = DataSting;
                byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(PostString);
                requestStream.Write(postBytes, 0, postBytes.Length);
                WebResponse systemResponse = httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(systemResponse.GetResponseStream());
                string systemResponseContent = streamReader.ReadToEnd();
                CompuTaxResponseObj = JsonConvert.DeserializeObject<CompuTaxUploadResponse>(systemResponseContent);
                strGenerateError = strGenerateError + "\n" + systemResponseContent;
            }
            catch (Exception exc)
            {
                File.AppendAllText(General.gblstrExecutableDir + "\\EWayError.txt", exc.ToString());
                strGenerateError = strGenerateError + "\n" + exc.ToString();
                CompuTaxResponseObj.error = exc.ToString();
            }
            return CompuTaxResponseObj;
        }

        /// <summary>
        /// Same request shape as UploadDataToCompuTax but with the cancel action, and the response
        /// is read as CompuTaxCancelResponse. A failure builds a fresh response object whose error
        /// holds the exception text.
        /// </summary>
        public CompuTaxCancelResponse CancelComputax(String DataSting, String CMSUserID, String CMSpassword, String EwayUserID, String EwayPassword, string token, ref String strCancelError)
        {
            CMSpassword = CMSpassword.Replace("&", "%26");
            EwayPassword = EwayPassword.Replace("&", "%26");
            CompuTaxCancelResponse CompuTaxResponseObj = new CompuTaxCancelResponse();
            String url = "";

            url = @"https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?prod=1&action=ewb_post&action2=CANEWB&userid=" + CMSUserID + "&gstin=" + objSystemDef.BranchGSTIN.Trim() + "&token=" + token;

            String Method = "POST";
            try
            {
                //create request
                String contentType = "application/json";
                String clientType = "brironex";
                String postContentType = "application/json";
                String PostString;

                string baseURL = url;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(baseURL);
                httpWebRequest.Accept = contentType;
                httpWebRequest.ContentType = postContentType;
                httpWebRequest.Headers.Add("client", clientType);
                httpWebRequest.Method = Method;

                Stream requestStream = httpWebRequest.GetRequestStream();
                PostString = DataSting;
                byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(PostString);
                requestStream.Write(postBytes, 0, postBytes.Length);
                WebResponse systemResponse = httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(systemResponse.GetResponseStream());
                string systemResponseContent = streamReader.ReadToEnd();
                CompuTaxResponseObj = JsonConvert.DeserializeObject<CompuTaxCancelResponse>(systemResponseContent);
                strCancelError = strCancelError + "\n" + systemResponseContent;
            }
            catch (Exception exc)
            {
                File.AppendAllText(General.gblstrExecutableDir + "\\EWayError.txt", exc.ToString());
                strCancelError = strCancelError + "\n" + exc.ToString();

                CompuTaxResponseObj = new CompuTaxCancelResponse();
                CompuTaxResponseObj.error = exc.ToString();
            }
            return CompuTaxResponseObj;
        }

        /// <summary>
        /// Queries the account balance with a GET request. It returns the balance and builds
        /// Message from the status, balance and validity. Message is left unchanged when the status
        /// text or the validity text comes out empty. Exceptions are logged to EWayError.txt,
        /// passed to GlobalError.ErrorHandling and then thrown again to the caller.
        /// </summary>
        public int blCheckBalance(String CMSUserID, String CMSPassword, ref string Message)
        {
            CMSPassword = CMSPassword.Replace("&", "%26");
            CMSPassword = CMSPassword.Replace("#", "%23");
            String status = "";
            int Balance = 0;
            DateTime ValidityDate;
            try
            {
                String url = @"https://compuewaybill.azurewebsites.net/ewbreqproc.aspx?action=checkaccountbalance&userid=" + CMSUserID + "&password=" + CMSPassword + "&prod=1";

                String Method = "GET";

                //create request
                String contentType = "application/json";
                String clientType = "brironex";
                string baseURL = url;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(baseURL);
                httpWebRequest.Accept = contentType;
                httpWebRequest.Headers.Add("client", clientType);
                httpWebRequest.Method = Method;

                WebResponse systemResponse = httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(systemResponse.GetResponseStream());
                string systemResponseContent = streamReader.ReadToEnd();
                CompuTaxCheckBalResponse objresponse = JsonConvert.DeserializeObject<CompuTaxCheckBalResponse>(systemResponseContent);
                if (objresponse.status != null && objresponse.balance != null && objresponse.validity != null)
                {
                    status = objresponse.status;
                    Balance = objresponse.balance;
                    ValidityDate = objresponse.validity;
                    if (status != "" && BrironexConvert.ToString(ValidityDate) != "")
                    {
                        Message = "Status:" + status + "\nBalance:" + Balance.ToString() + "\nValidity:" + ValidityDate.ToString();
                    }
                }
                else
                {
                    Message = "No Response From API";
                }

            }
            catch (Exception exc)
            {
                File.AppendAllText(General.gblstrExecutableDir + "\\EWayError.txt", exc.ToString());
                GlobalError.ErrorHandling(100, exc, true, exc.Message, "blEWayBill_blCheckBalance");
                throw exc;
            }
            return Balance;
        }

        /// <summary>
        /// Stores a document's e-way bill number and date through uspUpdateEWayNo. The procedure's
        /// return value is converted to bool through BrironexConvert.ToBoolean.
        /// </summary>
        public bool blSetEWayData(String DocNo, DateTime DocDate, String EWBNo, DateTime EWDDate)
        {
            string[] Parameters = new string[] { "DocNo", "DocDate", "EWBNo", "EWDDate" };
            object[] Values = new object[] { DocNo, DocDate, EWBNo, EWDDate };
            return BrironexConvert.ToBoolean(SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateEWayNo", Parameters, Values, this.ConnectionString));
        }

        /// <summary>
        /// Builds a second JSON layout, a flat list of EWayBillSuperTax, from the selected rows and
        /// writes it to Path, overwriting EWayBills.json with a note. It then posts each bill on
        /// its own. ErrorMessage is set by reference only when an upload reports failure, so after
        /// several failures it holds the last one. The returned transaction ids are not kept.
        /// </summary>
        public void blGenerateJSonSuperTax(String Path, DataSet dsEWayBill, ref string ErrorMessage)
        {
            List<EWayBillSuperTax> bills = new List<EWayBillSuperTax>();
            EWayBillSuperTax ewb;
            string Result = "";

            foreach (DataRow dr in dsEWayBill.Tables[0].Rows)
            {
                if (BrironexConvert.ToBoolean(dr["Select"]))
                {
                    ewb = new EWayBillSuperTax();
                    // The bill is added to the list before its fields are filled. The list holds
                    // the same object, so the assignments below still show up when the list is
                    // serialized.
                    bills.Add(ewb);
                    ewb.gstin = dr["BranchGSTIN"].ToString().Trim();
                    ewb.company_name = dr["BranchName"].ToString().Trim();

                    ewb.supply_type = "O";
                    ewb.supply_subtype = "1";
                    // This layout always uses supply_subtype "1" and only "BIL" or "INV" as
                    // doc_type, with no return or branch-transfer cases.
                    if (dr["BranchGSTIN"].ToString().Trim() == "")
                        ewb.doc_type = "BIL";
                    else
                        ewb.doc_type = "INV";
                    ewb.inum = dr["EntryNoSNo"].ToString().Trim();
                    ewb.idt = BrironexConvert.ToDateTime(dr["EntryDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    ewb.val = 0;
                    ewb.vcode = "";

                    // PDRN and PRTN rows fill the v_ fields from the branch, and SINV rows fill
                    // the c_ fields from the party. Any other TranAlias fills neither set.
                    if (BrironexConvert.ToString(dr["TranAlias"]) == "PDRN" || BrironexConvert.ToString(dr["TranAlias"]) == "PRTN")
                    {
                        ewb.vname = "";
                        ewb.vtin = dr["BranchGSTIN"].ToString().Trim();
                        ewb.v_act_state = dr["FromStateCode"].ToString().Trim();
                        string Add1 = "";
                        string Add2 = "";
                        SetAddress(dr["FromAddress"].ToString(), ref Add1, ref Add2);
                        ewb.v_address_1 = Add1;
                        ewb.v_address_2 = Add2;
                        ewb.v_place = dr["FromPlace"].ToString().Trim();
                        ewb.v_pin_code = dr["FromPin"].ToString().Trim();
                        ewb.v_state = dr["FromStateCode"].ToString().Trim();
                    }
                    else if (BrironexConvert.ToString(dr["TranAlias"]) == "SINV")
                    {
                        ewb.ccode = "";
                        ewb.cname = dr["Party"].ToString().Trim();
                        if (string.IsNullOrWhiteSpace(dr["GSTNo"].ToString()))
                            ewb.ctin = "URP";
                        else
                            ewb.ctin = dr["GSTNo"].ToString().Trim();
                        ewb.c_act_state = dr["PartyStateCode"].ToString().Trim();
                        string Add1 = "";
                        string Add2 = "";
                        SetAddress(dr["Address"].ToString(), ref Add1, ref Add2);
                        ewb.v_address_1 = Add1;
                        ewb.v_address_2 = Add2;
                        ewb.c_place = dr["Station"].ToString().Trim();
                        ewb.c_pin_code = dr["Pincode"].ToString().Trim();
                        ewb.c_state = dr["PartyStateCode"].ToString().Trim();
                    }

                    DataTable dtDet = new DataTable();
                    dtDet = GetTransDetail(BrironexConvert.ToInt64(dr["PKID"]), BrironexConvert.ToInt64(dr["FKSeriesID"]), BrironexConvert.ToString(dr["TranAlias"])).Tables[0];
                    ewb.items = new List<EWayBillItem2>();
                    EWayBillItem2 itm;
                    decimal sgstamt = 0;
                    decimal cgstamt = 0;
                    decimal igstamt = 0;
                    decimal cessamt = 0;
                    decimal TotalTaxable = 0;
                    string mainhsncode = "";
                    int itemNo = 1;
                    foreach (DataRow drDet in dtDet.Rows)
                    {
                        itm = new EWayBillItem2();
                        itm.product_code = itemNo.ToString();
                        itm.product_name = drDet["Product"].ToString();
                        itm.desc = drDet["Description"].ToString();
                        // HSNCODE is converted to an integer here, while the other layouts send it
                        // as text.
                        itm.hsn_sac = BrironexConvert.ToInt32(drDet["HSNCODE"]);
                        itm.uqc = drDet["Unit"].ToString();
                        itm.qty = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["Qty"]).ToString("0.00"));
                        itm.txval = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["TaxableAmt"]).ToString("0.00"));
                        itm.rt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["sgst"]).ToString("0.00"));
                        itm.iamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["cgst"]).ToString("0.00"));
                        itm.camt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["sgst"]).ToString("0.00"));
                        itm.samt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["igst"]).ToString("0.00"));
                        itm.csamt = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(drDet["cessrate"]).ToString("0.00"));
                        itm.rt = BrironexConvert.ToDecimal((itm.iamt + itm.camt + itm.csamt + itm.csamt));
                        if (BrironexConvert.ToString(drDet["InterState"]) == "I")
                            igstamt = igstamt + BrironexConvert.ToDecimal(drDet["TaxAmt"]);
                        else if (BrironexConvert.ToString(drDet["InterState"]) == "S")
                            sgstamt = sgstamt + BrironexConvert.ToDecimal(drDet["SGSTAmt"]);
                        cgstamt = cgstamt + BrironexConvert.ToDecimal(drDet["CGSTAmt"]);
                        cessamt = cessamt + BrironexConvert.ToDecimal(drDet["CessAmt"]);
                        TotalTaxable = TotalTaxable + BrironexConvert.ToDecimal(drDet["TaxableAmt"]);
                        mainhsncode = BrironexConvert.ToString(drDet["HSNCODE"]);
                        // The transport fields are copied from the header row onto every item, so
                        // all items of a bill carry the same mode, distance, transporter and
                        // vehicle.
                        itm.tmode = "";
                        if (dr["TransMode"].ToString().ToLower() == "road")
                            itm.tmode = "1";
                        else if (dr["TransMode"].ToString().ToLower() == "rail")
                            itm.tmode = "2";
                        else if (dr["TransMode"].ToString().ToLower() == "air")
                            itm.tmode = "3";
                        else if (dr["TransMode"].ToString().ToLower() == "ship")
                            itm.tmode = "4";

                        itm.tdistance = BrironexConvert.ToInt32(dr["TransDistance"]);
                        itm.tcode = dr["TransportID"].ToString().Trim();
                        itm.ttin = dr["TransportID"].ToString().Trim();
                        itm.tname = dr["TransportName"].ToString().Trim();
                        itm.tinum = dr["TransportDoc"].ToString().Trim();
                        if (BrironexConvert.ToString(dr["TransportDate"]).Length > 0)
                            itm.tdate = BrironexConvert.ToDateTime(dr["TransportDate"]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                        itm.tvnum = dr["VehicleNo"].ToString().Trim();

                        ewb.items.Add(itm);

                        itemNo++;
                    }
                }
            }
            Result = Newtonsoft.Json.JsonConvert.SerializeObject(bills);
            File.WriteAllText(Path, Result);

            String LogPath = SystemClass.General.gblstrExecutableDir + @"\EWayBills.json";
            File.WriteAllText(LogPath, "E-Way Bills Json File " + Path + " Generated");
            String MyServerURL = "http://staging.superbill.in";
            String myServicesURL = "https://stagging.superbill.in/api/invoices";
            String myMethod = "POST";
            String MySuperBillEmailID = "billing.user@company.example";
            String MySuperBillPassword = "SUPERBILL_PASSWORD_PLACEHOLDER";
            String MySuperBillAPIkey = "SUPERBILL_API_KEY_PLACEHOLDER";
            // Each bill is serialized and posted separately with the same fixed account values. An
            // exception from an upload stops the remaining bills.
            foreach (EWayBillSuperTax bill in bills)
            {
                String response = UploadDataToSuperTax(Newtonsoft.Json.JsonConvert.SerializeObject(bill), MyServerURL, myServicesURL, myMethod, MySuperBillEmailID, MySuperBillPassword, MySuperBillAPIkey, ref ErrorMessage);
            }

        }

        /// <summary>
        /// Posts one bill with the account values in request headers. The payload is first written
        /// to SuperTaxUpload.txt, replacing its previous content. It returns the transaction id
        /// from the response. ErrorMessage is set when the id is null or status_cd is "0".
        /// Exceptions are rethrown unchanged to the caller.
        /// </summary>
        public String UploadDataToSuperTax(String DataSting, String Login, String URL, String Method, String email, String password, String key, ref string ErrorMessage)
        {
            String transid = "";
            try
            {
                String contentType = "application/json";
                String clientId = "SUPERBILL_CLIENT_ID_PLACEHOLDER";
                String clientSecret = "SUPERBILL_CLIENT_SECRET_PLACEHOLDER";
                String paramContentType = "application/json";
                String billType = "Magic";

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                httpWebRequest.Accept = contentType;
                httpWebRequest.ContentType = paramContentType;
                httpWebRequest.Headers.Add("clientid", clientId);
                httpWebRequest.Headers.Add("clientsecret", clientSecret);
                httpWebRequest.Headers.Add("emailid", email);
                httpWebRequest.Headers.Add("password", password);
                httpWebRequest.Headers.Add("type", billType);
                httpWebRequest.Method = Method;


                File.WriteAllText(SystemClass.General.gblstrExecutableDir + @"\SuperTaxUpload.txt", DataSting);

                Stream requestStream = httpWebRequest.GetRequestStream();
                var PostString = DataSting;
                byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(PostString);
                requestStream.Write(postBytes, 0, postBytes.Length);
                WebResponse systemResponse = httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(systemResponse.GetResponseStream());
                string systemResponseContent = streamReader.ReadToEnd();
                SuperTaxResponse objresponse = JsonConvert.DeserializeObject<SuperTaxResponse>(systemResponseContent);
                transid = objresponse.transid;
                if (transid == null || objresponse.status_cd == "0")
                {
                    ErrorMessage = objresponse.error_cd + " " + objresponse.message;
                }

            }
            catch
            {
                throw;
            }

            return transid;
        }

        /// <summary>
        /// Splits an address into two lines of at most 120 characters for the first line, after
        /// trimming. For example, a 150-character address gives a 120-character Add1 and a
        /// 30-character Add2, while a 90-character address gives the whole text in Add1 and "" in
        /// Add2. Add2 has no length limit. Callers pass DataRow values through ToString, so Address
        /// is never null there.
        /// </summary>
        public void SetAddress(String Address, ref string Add1, ref string Add2)
        {
            if (Address.Trim().Length > 120)
            {
                Add1 = Address.Trim().Substring(0, 120);
                Add2 = Address.Trim().Substring(120, Address.Trim().Length - 120);
            }
            else
            {
                Add1 = Address.Trim();
                Add2 = "";
            }
        }
    }
}
