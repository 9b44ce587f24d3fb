using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Microsoft.Data.SqlClient;

namespace SystemClass
{
    /// <summary>
    /// The globals of the running program (database settings, the session's SystemDef and
    /// ReturnTypes, cached lookup sets), the form modes and tags, the tax-code lists of the VAT
    /// forms and the small helpers every BL class uses.
    /// </summary>
    internal static class General
    {
        #region Enums

        /// <summary>
        /// Mode of a form, and of a detail row in a DataSet's ModeForm column. A new form is 1
        /// (the save sends 'A'); a row marked 2 is left out of totals and removed on save, which is
        /// what Delete/Remove mark and what Modify marks on rows that are rebuilt.
        /// </summary>
        internal enum FormMode
        {
            Add = 1, ADD = 1, AddNew = 1, New = 1, NewForm = 1, FrmAdd = 1, Insert = 1,
            Modify = 2, Edit = 2, EditMode = 2, Editing = 2, Update = 2, UPDATE = 2, UpdateMode = 2,
            Delete = 2, Remove = 2, SaveDelete = 2, ForDeletion = 2,
            View = 3, ViewMode = 3, ReadOnly = 3, Show = 3, Open = 3, Find = 3, ID = 3, Input = 3,
            Print = 4,
            Export = 5
        }

        /// <summary>Activity-log options (blSetActLog).</summary>
        internal enum Options { speWinERP = 1, ProductMaster = 2, Cat_ExcelImport = 3 }

        internal enum FreightType { Inclusive, Exclusive }

        /// <summary>Form IDs (FKFormID) of masters, set as the DataSet's "Tag".</summary>
        internal enum Master
        {
            InvGenericMaster = 131, InvScheduleMaster = 132, InvProdAttrMaster = 133, InvLockStock = 134,
            RcmHSNMaster = 151, RcmMktCompanyMaster = 152, RcmMktGroupMaster = 153, RcmProdAttrMaster = 154,
            ReferByMaster = 160
        }

        internal enum MainsTagId { Tax = 141 }

        internal enum FormNameTag { Customer = 120 }

        #endregion

        #region Tax-code lists of the VAT forms

        // A tax code is three letters: S/P (sales/purchase), the kind (V VAT, M MRP, C composition,
        // R remission, T tax-free, F exempt, E export) and the rate (1 = 1%, 4 = 4%, 5 = 12.5%,
        // O = other). Inter-state codes start with I (sales) or J (purchase); the second letter is
        // the form (A, B, C, E, F, T, W or 0..4) and the third the kind. A list is the codes joined,
        // and a code belongs to a list when the list contains it (GetTurnOver, GetVATTaxArray).
        public const string _SALES_V1 = "SV1", _SALES_V4 = "SV4", _SALES_V125 = "SV5", _SALES_VOTH = "SVO";
        public const string _SALES_M1 = "SM1", _SALES_M4 = "SM4", _SALES_M125 = "SM5", _SALES_MOTH = "SMO";
        public const string _SALES_C1 = "SC1", _SALES_C4 = "SC4", _SALES_C125 = "SC5", _SALES_COTH = "SCO";
        public const string _SALES_R1 = "SR1", _SALES_R4 = "SR4", _SALES_R125 = "SR5", _SALES_ROTH = "SRO";
        public const string _SALES_T1 = "ST1", _SALES_T4 = "ST4", _SALES_T125 = "ST5", _SALES_TOTH = "STO";
        public const string _SALES_VAT = _SALES_V1 + _SALES_V4 + _SALES_V125 + _SALES_VOTH;
        public const string _SALES_MRP = _SALES_M1 + _SALES_M4 + _SALES_M125 + _SALES_MOTH;
        public const string _SALES_COM = _SALES_C1 + _SALES_C4 + _SALES_C125 + _SALES_COTH;
        public const string _SALES_REM = _SALES_R1 + _SALES_R4 + _SALES_R125 + _SALES_ROTH;
        public const string _SALES_TR = _SALES_T1 + _SALES_T4 + _SALES_T125 + _SALES_TOTH;
        public const string _SALES_FEX = "SF0";
        public const string _EXSALES_VAT = "SEV", _EXSALES_MRP = "SEM", _EXSALES_COM = "SEC", _EXSALES_REM = "SER", _EXSALES_TR = "SET";

        public const string _PURCH_V1 = "PV1", _PURCH_V4 = "PV4", _PURCH_V125 = "PV5", _PURCH_VOTH = "PVO";
        public const string _PURCH_M1 = "PM1", _PURCH_M4 = "PM4", _PURCH_M125 = "PM5", _PURCH_MOTH = "PMO";
        public const string _PURCH_C1 = "PC1", _PURCH_C4 = "PC4", _PURCH_C125 = "PC5", _PURCH_COTH = "PCO";
        public const string _PURCH_R1 = "PR1", _PURCH_R4 = "PR4", _PURCH_R125 = "PR5", _PURCH_ROTH = "PRO";
        public const string _PURCH_T1 = "PT1", _PURCH_T4 = "PT4", _PURCH_T125 = "PT5", _PURCH_TOTH = "PTO";
        public const string _PURCH_VAT = _PURCH_V1 + _PURCH_V4 + _PURCH_V125 + _PURCH_VOTH;
        public const string _PURCH_MRP = _PURCH_M1 + _PURCH_M4 + _PURCH_M125 + _PURCH_MOTH;
        public const string _PURCH_COM = _PURCH_C1 + _PURCH_C4 + _PURCH_C125 + _PURCH_COTH;
        public const string _PURCH_REM = _PURCH_R1 + _PURCH_R4 + _PURCH_R125 + _PURCH_ROTH;
        public const string _PURCH_TR = _PURCH_T1 + _PURCH_T4 + _PURCH_T125 + _PURCH_TOTH;
        public const string _PURCH_FEX = "PF0";
        public const string _EXPURCH_VAT = "PEV", _EXPURCH_MRP = "PEM", _EXPURCH_COM = "PEC", _EXPURCH_REM = "PER", _EXPURCH_TR = "PET";

        // Inter-state sales (I..) and purchases (J..) by form; _IS_V1 etc. by VAT rate.
        public const string _SIA_IS = "IAV", _SIB_IS = "IBV", _SIC_IS = "ICV", _SIE_IS = "IEV", _SIF_IS = "IFV", _SIT_IS = "ITV", _SIW_IS = "IWV";
        public const string _SIA_IS_EX = "IAX", _SIB_IS_EX = "IBX", _SIC_IS_EX = "ICX", _SIE_IS_EX = "IEX", _SIF_IS_EX = "IFX", _SIT_IS_EX = "ITX", _SIW_IS_EX = "IWX";
        public const string _SIA_IS_V1 = "IA1", _SIB_IS_V1 = "IB1", _SIC_IS_V1 = "IC1", _SIE_IS_V1 = "IE1", _SIF_IS_V1 = "IF1", _SIT_IS_V1 = "IT1", _SIW_IS_V1 = "IW1";
        public const string _SIA_IS_V4 = "IA4", _SIB_IS_V4 = "IB4", _SIC_IS_V4 = "IC4", _SIE_IS_V4 = "IE4", _SIF_IS_V4 = "IF4", _SIT_IS_V4 = "IT4", _SIW_IS_V4 = "IW4";
        public const string _SIA_IS_V125 = "IA5", _SIB_IS_V125 = "IB5", _SIC_IS_V125 = "IC5", _SIE_IS_V125 = "IE5", _SIF_IS_V125 = "IF5", _SIT_IS_V125 = "IT5", _SIW_IS_V125 = "IW5";
        public const string _SIA_IS_VOTH = "IAO", _SIB_IS_VOTH = "IBO", _SIC_IS_VOTH = "ICO", _SIE_IS_VOTH = "IEO", _SIF_IS_VOTH = "IFO", _SIT_IS_VOTH = "ITO", _SIW_IS_VOTH = "IWO";
        public const string _SI0_IS = "I0V", _SI1_IS = "I1V", _SI2_IS = "I2V", _SI3_IS = "I3V", _SI4_IS = "I4V";
        public const string _SALES_IS_V1 = _SIA_IS_V1 + _SIB_IS_V1 + _SIC_IS_V1 + _SIE_IS_V1 + _SIF_IS_V1 + _SIT_IS_V1 + _SIW_IS_V1;
        public const string _SALES_IS_V4 = _SIA_IS_V4 + _SIB_IS_V4 + _SIC_IS_V4 + _SIE_IS_V4 + _SIF_IS_V4 + _SIT_IS_V4 + _SIW_IS_V4;
        public const string _SALES_IS_V125 = _SIA_IS_V125 + _SIB_IS_V125 + _SIC_IS_V125 + _SIE_IS_V125 + _SIF_IS_V125 + _SIT_IS_V125 + _SIW_IS_V125;
        public const string _SALES_IS_VOTH = _SIA_IS_VOTH + _SIB_IS_VOTH + _SIC_IS_VOTH + _SIE_IS_VOTH + _SIF_IS_VOTH + _SIT_IS_VOTH + _SIW_IS_VOTH;
        public const string _SALES_IS_EX = _SIA_IS_EX + _SIB_IS_EX + _SIC_IS_EX + _SIE_IS_EX + _SIF_IS_EX + _SIT_IS_EX + _SIW_IS_EX;
        public const string _SALES_IS_VAT = _SALES_IS_V1 + _SALES_IS_V4 + _SALES_IS_V125 + _SALES_IS_VOTH;
        public const string _SALES_IS = _SIA_IS + _SIB_IS + _SIC_IS + _SIE_IS + _SIF_IS + _SIT_IS + _SIW_IS + _SI0_IS + _SI1_IS + _SI2_IS + _SI3_IS + _SI4_IS;

        public const string _PIA_IS = "JAV", _PIB_IS = "JBV", _PIC_IS = "JCV", _PIE_IS = "JEV", _PIF_IS = "JFV", _PIT_IS = "JTV", _PIW_IS = "JWV";
        public const string _PIA_IS_EX = "JAX", _PIB_IS_EX = "JBX", _PIC_IS_EX = "JCX", _PIE_IS_EX = "JEX", _PIF_IS_EX = "JFX", _PIT_IS_EX = "JTX", _PIW_IS_EX = "JWX";
        public const string _PIA_IS_V1 = "JA1", _PIB_IS_V1 = "JB1", _PIC_IS_V1 = "JC1", _PIE_IS_V1 = "JE1", _PIF_IS_V1 = "JF1", _PIT_IS_V1 = "JT1", _PIW_IS_V1 = "JW1";
        public const string _PIA_IS_V4 = "JA4", _PIB_IS_V4 = "JB4", _PIC_IS_V4 = "JC4", _PIE_IS_V4 = "JE4", _PIF_IS_V4 = "JF4", _PIT_IS_V4 = "JT4", _PIW_IS_V4 = "JW4";
        public const string _PIA_IS_V125 = "JA5", _PIB_IS_V125 = "JB5", _PIC_IS_V125 = "JC5", _PIE_IS_V125 = "JE5", _PIF_IS_V125 = "JF5", _PIT_IS_V125 = "JT5", _PIW_IS_V125 = "JW5";
        public const string _PIA_IS_VOTH = "JAO", _PIB_IS_VOTH = "JBO", _PIC_IS_VOTH = "JCO", _PIE_IS_VOTH = "JEO", _PIF_IS_VOTH = "JFO", _PIT_IS_VOTH = "JTO", _PIW_IS_VOTH = "JWO";
        public const string _PI0_IS = "J0V", _PI1_IS = "J1V", _PI2_IS = "J2V", _PI3_IS = "J3V", _PI4_IS = "J4V";
        public const string _PURCH_IS_V1 = _PIA_IS_V1 + _PIB_IS_V1 + _PIC_IS_V1 + _PIE_IS_V1 + _PIF_IS_V1 + _PIT_IS_V1 + _PIW_IS_V1;
        public const string _PURCH_IS_V4 = _PIA_IS_V4 + _PIB_IS_V4 + _PIC_IS_V4 + _PIE_IS_V4 + _PIF_IS_V4 + _PIT_IS_V4 + _PIW_IS_V4;
        public const string _PURCH_IS_V125 = _PIA_IS_V125 + _PIB_IS_V125 + _PIC_IS_V125 + _PIE_IS_V125 + _PIF_IS_V125 + _PIT_IS_V125 + _PIW_IS_V125;
        public const string _PURCH_IS_VOTH = _PIA_IS_VOTH + _PIB_IS_VOTH + _PIC_IS_VOTH + _PIE_IS_VOTH + _PIF_IS_VOTH + _PIT_IS_VOTH + _PIW_IS_VOTH;
        public const string _PURCH_IS_EX = _PIA_IS_EX + _PIB_IS_EX + _PIC_IS_EX + _PIE_IS_EX + _PIF_IS_EX + _PIT_IS_EX + _PIW_IS_EX;
        public const string _PURCH_IS_VAT = _PURCH_IS_V1 + _PURCH_IS_V4 + _PURCH_IS_V125 + _PURCH_IS_VOTH;
        public const string _PURCH_IS = _PIA_IS + _PIB_IS + _PIC_IS + _PIE_IS + _PIF_IS + _PIT_IS + _PIW_IS + _PI0_IS + _PI1_IS + _PI2_IS + _PI3_IS + _PI4_IS;

        public const string _GROSS_SALES = _SALES_VAT + _SALES_MRP + _SALES_COM + _SALES_REM + _SALES_TR + _SALES_FEX + _SALES_IS;
        public const string _GROSS_PURCH = _PURCH_VAT + _PURCH_MRP + _PURCH_COM + _PURCH_REM + _PURCH_TR + _PURCH_FEX + _PURCH_IS;

        #endregion

        #region Globals

        /// <summary>Name of the settings file beside the program.</summary>
        public const string SettingsFile = "DatabaseSettings.xml";

        public static string ConnectionString = "";
        public static string gblstrServerName = "";
        public static string gblstrDBName = "";
        public static string gblstrUID = "";
        public static string gblstrPassword = "";
        public static string gblstrLogDBName = "";
        public static string gblstrImageDBName = "";
        public static int gblintConnectTimeout = 15;
        public static string gblstrExecutableDir = AppContext.BaseDirectory.TrimEnd('\\', '/');
        public static string gblstrVersionNo = "";
        public static string gblstrVerTag = "";
        public static DateTime gbldtVersionDate = DateTime.MinValue;
        public static DateTime gbldtCurrentDate = DateTime.Today;
        public static string gblstrRGProd = "";
        public static string gblstrRGProductName = "";
        public static string gblstrWebFTPUserName = "";
        public static string gblstrWebFTPUserPwd = "";
        public static string gblstrWebFolderName = "";
        public static bool gblboolFirstTime;
        public static bool gblboolIsWebConfig;
        public static bool gblboolNepalGST;

        // Data exchange with other companies: whether each kind runs, and its connection string.
        public static bool gblboolUploadOnline, gblboolUploadOffline, gblboolUploadAllVouchers, gblboolUploadMvouchers;
        public static bool gblboolDownloadOffline, gblboolDownloadMasters, gblboolDownloadAllVouchers, gblboolDownloadMVouchers;
        public static string gblstrUploadOnlineConn = "", gblstrUploadOfflineConn = "", gblstrUploadAllVouchersConn = "", gblstrUploadMvouchersConn = "";
        public static string gblstrDownloadOfflineConn = "", gblstrDownloadMastersConn = "", gblstrDownloadAllVouchersConn = "", gblstrDownloadMVouchersConn = "";

        // Lookup sets cached for the session; blLogin clears them at every login.
        public static DataSet gbldsCaptions, gbldsRights, gbldsRecentDocument, gbldsSalesTax, gbldsPurchaseTax, gbldsTax,
            gbldsWordList, gbldsUserLocation, gbldsBSDate, gbldsCounterBal;
        public static DataSet gbldsFilterProduct, gbldsFilterLocation, gbldsFilterSeries, gbldsFilterVendor, gbldsFilterCustomer,
            gbldsFilterTransaction, gbldsFilterSalesPerson, gbldsFilterAccount;
        public static DataSet gbldsFilterProdAttribute = new DataSet(), gbldsFilterPartyAttribute = new DataSet(),
            gbldsFilterAccAttribute = new DataSet(), gbldsFilterVendorAttribute = new DataSet();

        /// <summary>The session's settings and return types, shared with the BL classes.</summary>
        public static SystemDef objSystemDef = new SystemDef();
        public static ReturnTypes objReturnTypes = new ReturnTypes();

        /// <summary>Format for dates written as text: day/month/year.</summary>
        public static readonly CultureInfo objGl = DayMonthYear();

        private static CultureInfo DayMonthYear()
        {
            CultureInfo ci = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            ci.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
            ci.DateTimeFormat.LongTimePattern = "HH:mm:ss";
            return ci;
        }

        #endregion

        #region Report columns

        /// <summary>One column of a report (blReports.ColumnList).</summary>
        internal class ColumnStr
        {
            public string FieldName;
            public string Caption;
            public int ColumnWidth;
            public bool Visible;
            public bool Print;
            public object ColumnType;
            public string DataType;
            public int ColumnSeq;
            public bool ShowTotal;
            public bool ShowGrandTotal;
            public object AxisForGraph;
            public bool IsMandatory;
            public string GroupName;
            public long GroupID;
        }

        #endregion

        #region Settings

        /// <summary>
        /// Reads the database settings from DatabaseSettings.xml beside the program (Server,
        /// Database, UserID, Password, LogDatabase, ImageDatabase, ConnectTimeout) into the
        /// globals and builds ConnectionString. An empty UserID logs in with the Windows account.
        /// Returns false when the file is missing.
        /// </summary>
        public static bool GetDatabaseInfo()
        {
            string path = Path.Combine(AppContext.BaseDirectory, SettingsFile);
            if (!File.Exists(path))
                return false;
            XElement settings = XElement.Load(path);
            string Value(string name, string def) => ((string)settings.Element(name) ?? def).Trim();

            gblstrServerName = Value("Server", "localhost");
            gblstrDBName = Value("Database", "");
            gblstrUID = Value("UserID", "");
            gblstrPassword = Value("Password", "");
            gblstrLogDBName = Value("LogDatabase", "");
            gblstrImageDBName = Value("ImageDatabase", "");
            gblintConnectTimeout = int.TryParse(Value("ConnectTimeout", "15"), out int t) ? t : 15;
            ConnectionString = BuildConnectionString(gblstrServerName, gblstrUID, gblstrPassword, gblstrDBName);
            // The partner and portal requests (some to fixed addresses in the code) go through this
            // proxy, which the shipped settings point at this machine.
            string proxy = Value("WebProxy", "");
            if (proxy != "")
                System.Net.WebRequest.DefaultWebProxy = System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy(proxy);
            return true;
        }

        /// <summary>Connection string for a server and database with the settings' timeout.</summary>
        public static string BuildConnectionString(string ServerName, string UserID, string Password, string DatabaseName)
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder
            {
                DataSource = ServerName,
                InitialCatalog = DatabaseName ?? "",
                TrustServerCertificate = true,
                ConnectTimeout = gblintConnectTimeout
            };
            if (string.IsNullOrEmpty(UserID))
                csb.IntegratedSecurity = true;
            else
            {
                csb.UserID = UserID;
                csb.Password = Password ?? "";
            }
            return csb.ConnectionString;
        }

        // Stored keys whose names differ from the SystemDef members (blSetSystemDefault and the
        // user rights of blUserMaster write them under these names).
        private static readonly Dictionary<string, string> SysDefKeyNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "CashBankGroup", "CashGroup" }, { "BranchNo", "AccBranchNo" }, { "SmallImageWidth", "ImageWidth" },
            { "SmallImageHeight", "ImageHeight" }, { "SellLooseYN", "DefSellLoose" }, { "BatchYN", "DefBatch" },
            { "ColorYN", "DefColor" }, { "ExpDateYN", "DefExpDate" }, { "MfgDateYN", "DefMfgDate" },
            { "UniqueIDYN", "DefUniqueID" }, { "Barcode", "ProdBarcode" }, { "ImportPRAsSR", "ConfirmImportPRAsSR" },
            { "RoundOffSInv", "RoundOfInv" }, { "UseLic5OfCustomerAsCardDtl", "UseLic5OfCustAsCardDtl" },
            { "RoundoffPostAcc", "RoundOfAccId" }, { "AddFutureSchemeInPurRate", "AddFutureSchemePurRate" },
            { "AllowExpiredBatch", "AllowExpired" }, { "NoofPromt", "NoOfPrompt" }, { "Promt1", "Prompt1" },
            { "Promt2", "Prompt2" }, { "Promt3", "Prompt3" }, { "widthPromt1", "WidthPrompt1" },
            { "widthPromt2", "WidthPrompt2" }, { "widthPromt3", "WidthPrompt3" }, { "UseColourForProdCatg", "UseColForProdCatg" },
            { "ProductCatgWiseProductList", "ProdCatgWiseProdList" }, { "BrandWiseProductList", "BrandWiseProdList" },
            { "ProductWiseProductList", "ProductWiseProdList" }, { "StockTransferValuationRate", "StockTrnValuationRate" },
            { "NoOfDaysNearExpiry", "NoOfDaysNearExp" }, { "SalesCalcRoundofactor", "RoundOffFactorForSales" },
            { "QtyNumberFormat", "NumberFormat" }, { "ExciseType", "PExciseType" }, { "AliasInProdList", "IsAliasInProdList" },
            { "CalcDueDateFromLRDate", "LRDate" }, { "CalcDeductionFromLRDate", "DeductionByLRDate" },
            { "CalcFromInvoiceDate", "DeductionByInvoiceDate" },
            { "CalcDueDateFromInvoiceDate", "InvoiceDate" }, { "CustomerSelectionInReceipt", "CustSelectInRcpt" },
            { "ReferBySingleSelection", "ReferBySingle" }, { "EditableColor", "EditableColour" }
        };

        /// <summary>
        /// Copies the settings rows (first table: SysDefKey, SysDefValue, FKUserID) into
        /// objSystemDef: the company-wide rows (FKUserID 0) first, then the user's own rows over
        /// them. Each value is converted to the member's type; keys with no member are skipped.
        /// </summary>
        public static void SetSysDefToGeneral(DataSet dsSysDef, long UserID, SystemDef objSystemDef)
        {
            if (dsSysDef == null || dsSysDef.Tables.Count == 0 || objSystemDef == null)
                return;
            DataTable dt = dsSysDef.Tables[0];
            bool hasUser = dt.Columns.Contains("FKUserID");
            foreach (bool userRows in new[] { false, true })
            {
                foreach (DataRow dr in dt.Rows)
                {
                    long rowUser = hasUser ? (long)SysDefValue(dr["FKUserID"], typeof(long)) : 0;
                    if (userRows ? rowUser != UserID || rowUser == 0 : rowUser != 0)
                        continue;
                    string key = (string)SysDefValue(dr["SysDefKey"], typeof(string));
                    if (SysDefKeyNames.TryGetValue(key, out string member))
                        key = member;
                    PropertyInfo pi = typeof(SystemDef).GetProperty(key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (pi != null)
                        pi.SetValue(objSystemDef, SysDefValue(dr["SysDefValue"], pi.PropertyType));
                }
            }
        }

        /// <summary>
        /// A stored setting as the member's type: an empty value gives the type's default; a
        /// switch is on for "True", "1" or "Y"; numbers are read in the invariant culture, then in
        /// the machine's; dates as BrironexConvert reads them (day first).
        /// </summary>
        private static object SysDefValue(object value, Type type)
        {
            string text = value == null || value == DBNull.Value ? "" : Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            if (type == typeof(string)) return text;
            if (text == "") return type == typeof(char) ? ' ' : Activator.CreateInstance(type);
            if (type == typeof(bool)) return text == "1" || text.Equals("True", StringComparison.OrdinalIgnoreCase) || text.Equals("Y", StringComparison.OrdinalIgnoreCase);
            if (type == typeof(char)) return text[0];
            // Dates are saved day first (blSetSystemDefault writes them with ToDateTimeString).
            if (type == typeof(DateTime)) return GeneralClass.BrironexConvert.ToDateTime(text);
            return decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal n) || decimal.TryParse(text, out n)
                ? Convert.ChangeType(Math.Round(n, type == typeof(decimal) ? 6 : 0), type) : Activator.CreateInstance(type);
        }

        #endregion

        #region Helpers

        /// <summary>Copies the values of the columns both rows have, by name.</summary>
        public static void CopyItemArray(DataRow drFrom, DataRow drTo)
        {
            foreach (DataColumn dc in drFrom.Table.Columns)
            {
                if (drTo.Table.Columns.Contains(dc.ColumnName) && !drTo.Table.Columns[dc.ColumnName].ReadOnly)
                    drTo[dc.ColumnName] = drFrom[dc];
            }
        }

        /// <summary>Removes a trailing comma (after trailing spaces) from the text.</summary>
        public static void RemoveLastComma(ref string Text)
        {
            if (Text == null) return;
            Text = Text.TrimEnd();
            if (Text.EndsWith(","))
                Text = Text.Substring(0, Text.Length - 1);
        }

        /// <summary>True when the text is not empty and holds digits only.</summary>
        public static bool IsDigit(string Text)
        {
            return !string.IsNullOrEmpty(Text) && Text.All(char.IsDigit);
        }

        /// <summary>The number in a document or cheque number: its digits, e.g. "CH-000123" gives 123.</summary>
        public static long GetNumber(string Text)
        {
            string digits = new string((Text ?? "").Where(char.IsDigit).ToArray());
            return digits.Length == 0 ? 0 : long.Parse(digits.Length > 18 ? digits.Substring(digits.Length - 18) : digits);
        }

        public static ulong GetNumberUInt(string Text)
        {
            string digits = new string((Text ?? "").Where(char.IsDigit).ToArray());
            return digits.Length == 0 ? 0 : ulong.Parse(digits.Length > 19 ? digits.Substring(digits.Length - 19) : digits);
        }

        /// <summary>Days of a month; a month past 12 falls in the following year.</summary>
        public static int NoOfDays(int Month, int Year)
        {
            Year += (Month - 1) / 12;
            Month = (Month - 1) % 12 + 1;
            return DateTime.DaysInMonth(Year, Month);
        }

        public static DateTime LastDayofMonth(DateTime Date)
        {
            return new DateTime(Date.Year, Date.Month, DateTime.DaysInMonth(Date.Year, Date.Month));
        }

        /// <summary>English month name, or its first three letters when Short.</summary>
        public static string MonthName(int Month, bool Short)
        {
            return Short ? CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedMonthName(Month)
                         : CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(Month);
        }

        /// <summary>A date as day/month/year text.</summary>
        public static string SetDate(DateTime Date)
        {
            return Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A date read from text written day first (dd/MM/yyyy, dd-MM-yyyy, ddMMyyyy, with or
        /// without time) or as yyyy-MM-dd; DateTime.MinValue when it is no date.
        /// </summary>
        public static DateTime GetDate(string Text)
        {
            string[] formats = { "dd/MM/yyyy", "d/M/yyyy", "dd-MM-yyyy", "d-M-yyyy", "dd.MM.yyyy", "ddMMyyyy", "yyyy-MM-dd",
                                 "dd/MM/yyyy HH:mm:ss", "dd-MM-yyyy HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "dd-MMM-yyyy", "dd/MM/yy" };
            return DateTime.TryParseExact((Text ?? "").Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d)
                ? d : DateTime.MinValue;
        }

        /// <summary>Name of a transaction from its alias, as sent to the portals.</summary>
        public static string GetTranName(string TranAlias)
        {
            switch (TranAlias)
            {
                case "SINV": return "Sales Invoice";
                case "SCRN": return "Sales Credit Note";
                case "SDRN": return "Sales Debit Note";
                case "SRTN": return "Sales Return";
                case "SPSL": return "Sales Challan";
                case "SORD": return "Sales Order";
                case "PINV": return "Purchase Invoice";
                case "PCRN": return "Purchase Credit Note";
                case "PDRN": return "Purchase Debit Note";
                case "PRTN": return "Purchase Return";
                case "PPSL": return "Purchase Challan";
                case "PORD": return "Purchase Order";
                case "RCPT": return "Receipt";
                case "PYMT": return "Payment";
                default: return TranAlias;
            }
        }

        /// <summary>First IPv4 address of this machine, or "" when it has none.</summary>
        public static string GetIP4address()
        {
            foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                    return ip.ToString();
            }
            return "";
        }

        // The program's own cipher for stored passwords and cached files (AES, key fixed here).
        private static string Crypt(string Text, bool Encrypting)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes("SystemClass.General"));
                aes.IV = MD5.HashData(aes.Key);
                byte[] data = Encrypting ? Encoding.UTF8.GetBytes(Text ?? "") : Convert.FromBase64String(Text ?? "");
                using (ICryptoTransform t = Encrypting ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    byte[] result = t.TransformFinalBlock(data, 0, data.Length);
                    return Encrypting ? Convert.ToBase64String(result) : Encoding.UTF8.GetString(result);
                }
            }
        }

        public static string Encrypt(string Text) => Crypt(Text, true);

        public static void Encrypt(StringBuilder Text, StringBuilder Result) => Result.Append(Crypt(Text.ToString(), true));

        public static void Decrypt(StringBuilder Text, StringBuilder Result) => Result.Append(Crypt(Text.ToString(), false));

        /// <summary>
        /// Checks a GSTIN (case and outer blanks ignored): 15 characters, a state code 01-38 or
        /// 97/99, ten letters or digits (the PAN or other ID), an entity character, a letter
        /// (usually Z) and the check character computed over the first 14. An empty GSTIN (a party
        /// without GST registration) is valid.
        /// </summary>
        public static bool ValidateGSTIN(string GSTIN, SystemDef objSystemDef)
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string g = (GSTIN ?? "").Trim().ToUpperInvariant();
            if (g.Length != 15 || !System.Text.RegularExpressions.Regex.IsMatch(g, "^[0-9]{2}[A-Z0-9]{10}[0-9A-Z][A-Z][0-9A-Z]$"))
                return g.Length == 0;
            int state = int.Parse(g.Substring(0, 2));
            if ((state < 1 || state > 38) && state != 97 && state != 99)
                return false;
            int sum = 0;
            for (int i = 0; i < 14; i++)
            {
                int p = chars.IndexOf(g[i]) * (i % 2 == 0 ? 1 : 2);
                sum += p / 36 + p % 36;
            }
            return chars[(36 - sum % 36) % 36] == g[14];
        }

        #endregion
    }
}
