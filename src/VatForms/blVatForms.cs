/*
 * Provides the data calls behind the VAT return forms. Most methods pack their arguments into
 * parallel name and value arrays, run one stored procedure through GlobalConnection, and return
 * its DataSet; blGetVATSumAmt instead returns a scalar converted to decimal. Most calls also send
 * the current user's ID from objSystemDef as FKUserID, along with a location ID and a
 * LocationFilter table. blGetVatDetails is the one method that composes a result. It flattens
 * several result tables into one row, adds period dates, balances and computed tax totals, and
 * totals deposits and credits from blGet_VatPayment and blGet_ItcDetail. Last, it merges report
 * header columns fetched through blGeneral.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;
using BL.Main;
using BL.Reports;
using BL;
using libxl;

namespace BL.VatForms
{
    partial class blVatForms : blBase
    {
        /// <summary>
        /// Adds no setup of its own; the methods below need ConnectionString and objSystemDef,
        /// which this constructor does not supply.
        /// </summary>
        public blVatForms()
        {
        }

        /// <summary>
        /// Hands the connection string, system definition and return types to blBase; every method
        /// below reads ConnectionString, and most read objSystemDef.UserID.
        /// </summary>
        public blVatForms(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #region ----Get for Vat Forms---
        public DataSet GetTaxTypeWiseTurnover(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long FKLocationID, DataTable LocationFilter)
        {
            // ParameterName and ParameterValue are matched by position, so a name added or moved
            // here needs its value at the same index in the next array. FKUserID is not a caller
            // argument; it comes from objSystemDef.UserID.
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, FKLocationID, objSystemDef.UserID, LocationFilter };
            // All four GetTaxTypeWiseTurnover overloads run uspGetTaxTypeWiseTurnover and differ
            // only in which optional names they include. GroupByRate, TinFlag and InclCrDrData are
            // sent only by the overloads that list them.
            return GlobalConnection.GetDataSet("uspGetTaxTypeWiseTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Adds GroupByRate right after DateUpto in both arrays.
        /// </summary>
        public DataSet GetTaxTypeWiseTurnover(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, bool GroupByRate, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "GroupByRate", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, GroupByRate, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetTaxTypeWiseTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Adds TinFlag as a char, following GroupByRate.
        /// </summary>
        public DataSet GetTaxTypeWiseTurnover(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, bool GroupByRate, char TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "GroupByRate", "TinFlag", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, GroupByRate, TinFlag, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetTaxTypeWiseTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// InclCrDrData sits after FKUserID, not at the end, in both arrays, so the two orders stay
        /// in step.
        /// </summary>
        public DataSet GetTaxTypeWiseTurnover(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, bool GroupByRate, char TinFlag, long FKLocationID, bool InclCrDrData, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "GroupByRate", "TinFlag", "FKLocationID", "FKUserID", "InclCrDrData", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, GroupByRate, TinFlag, FKLocationID, objSystemDef.UserID, InclCrDrData, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetTaxTypeWiseTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Takes the same arguments as the first GetTaxTypeWiseTurnover overload but runs
        /// uspGetNetTaxTypeWiseTurnover.
        /// </summary>
        public DataSet GetNetTaxTypeWiseTurnover(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetNetTaxTypeWiseTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// This overload and the next both take seven arguments; the compiler picks between them by
        /// whether the fifth argument is a char (TinFlag) or a bool (GroupByRate).
        /// </summary>
        public DataSet GetNetTaxTypeWiseTurnover(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, char TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "TinFlag", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, TinFlag, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetNetTaxTypeWiseTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        public DataSet GetNetTaxTypeWiseTurnover(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, bool GroupByRate, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "GroupByRate", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, GroupByRate, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetNetTaxTypeWiseTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Sends both GroupByRate and TinFlag; no Net overload sends InclCrDrData.
        /// </summary>
        public DataSet GetNetTaxTypeWiseTurnover(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, bool GroupByRate, char TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "GroupByRate", "TinFlag", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, GroupByRate, TinFlag, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetNetTaxTypeWiseTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Passes PriceDiffID right after the date range to uspGetTaxTypeWiseTurnoverPD.
        /// </summary>
        public DataSet blGetTaxTypeWiseTurnoverPD(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long PriceDiffID, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "PriceDiffID", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, PriceDiffID, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetTaxTypeWiseTurnoverPD", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Same as the previous overload, with GroupByRate placed after PriceDiffID.
        /// </summary>
        public DataSet blGetTaxTypeWiseTurnoverPD(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long PriceDiffID, bool GroupByRate, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "PriceDiffID", "GroupByRate", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, PriceDiffID, GroupByRate, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetTaxTypeWiseTurnoverPD", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// GetBillDetails puts the date range before TaxTypeStr and also sends DateFormat as given.
        /// Its five overloads differ only in TinFlag, PartyID, DIXFlag and InclCrDrData.
        /// </summary>
        public DataSet GetBillDetails(string TrnType, DateTime DateFrom, DateTime DateUpto, string DateFormat, string TaxTypeStr, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "DateFrom", "DateUpto", "DateFormat", "TaxTypeStr", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, DateFrom, DateUpto, DateFormat, TaxTypeStr, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetBillDetails", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// This overload and the PartyID one below both take eight arguments; they are told apart
        /// by whether the sixth argument is a char or a long.
        /// </summary>
        public DataSet GetBillDetails(string TrnType, DateTime DateFrom, DateTime DateUpto, string DateFormat, string TaxTypeStr, char TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "DateFrom", "DateUpto", "DateFormat", "TaxTypeStr", "TinFlag", "FKLocationID", "FKUserID", "LocationFilter"};
            object[] ParameterValue = { TrnType, DateFrom, DateUpto, DateFormat, TaxTypeStr, TinFlag, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetBillDetails", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Adds InclCrDrData after FKUserID in both arrays.
        /// </summary>
        public DataSet GetBillDetails(string TrnType, DateTime DateFrom, DateTime DateUpto, string DateFormat, string TaxTypeStr, char TinFlag, long FKLocationID, bool InclCrDrData, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "DateFrom", "DateUpto", "DateFormat", "TaxTypeStr", "TinFlag", "FKLocationID", "FKUserID", "InclCrDrData", "LocationFilter" };
            object[] ParameterValue = { TrnType, DateFrom, DateUpto, DateFormat, TaxTypeStr, TinFlag, FKLocationID, objSystemDef.UserID, InclCrDrData, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetBillDetails", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Limits the query to one PartyID and sends no TinFlag.
        /// </summary>
        public DataSet GetBillDetails(string TrnType, DateTime DateFrom, DateTime DateUpto, string DateFormat, string TaxTypeStr, long PartyID, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "DateFrom", "DateUpto", "DateFormat", "TaxTypeStr", "PartyID", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, DateFrom, DateUpto, DateFormat, TaxTypeStr, PartyID, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetBillDetails", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Adds DIXFlag right after PartyID.
        /// </summary>
        public DataSet GetBillDetails(string TrnType, DateTime DateFrom, DateTime DateUpto, string DateFormat, string TaxTypeStr, long PartyID, bool DIXFlag, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "DateFrom", "DateUpto", "DateFormat", "TaxTypeStr", "PartyID", "DIXFlag", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, DateFrom, DateUpto, DateFormat, TaxTypeStr, PartyID, DIXFlag, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetBillDetails", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// In the GetSuppWiseDetail family, LocationFilter comes before TinFlag and TinFlag is
        /// last, both in the signature and in the arrays. This is the reverse of the turnover
        /// methods, so positional callers must follow this order.
        /// </summary>
        public DataSet GetSuppWiseDetail(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long FKLocationID, DataTable LocationFilter, char TinFlag)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "LocationFilter", "TinFlag" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, FKLocationID, objSystemDef.UserID, LocationFilter, TinFlag };
            return GlobalConnection.GetDataSet("uspGetSuppWiseDetail", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Adds InclCrDrData between FKUserID and LocationFilter.
        /// </summary>
        public DataSet GetSuppWiseDetail(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long FKLocationID, bool InclCrDrData, DataTable LocationFilter, char TinFlag)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "InclCrDrData", "LocationFilter", "TinFlag" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, FKLocationID, objSystemDef.UserID, InclCrDrData, LocationFilter, TinFlag };
            return GlobalConnection.GetDataSet("uspGetSuppWiseDetail", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Combines GroupByRate and InclCrDrData with the supplier-wise query.
        /// </summary>
        public DataSet GetSuppWiseDetail(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, bool GroupByRate, long FKLocationID, bool InclCrDrData, DataTable LocationFilter, char TinFlag)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "GroupByRate", "FKLocationID", "FKUserID", "InclCrDrData", "LocationFilter", "TinFlag" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, GroupByRate, FKLocationID, objSystemDef.UserID, InclCrDrData, LocationFilter, TinFlag };
            return GlobalConnection.GetDataSet("uspGetSuppWiseDetail", ParameterName, ParameterValue, ConnectionString);
        }


        public DataSet GetSuppWiseDetail(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, bool GroupByRate, long FKLocationID, DataTable LocationFilter, char TinFlag)
        {
            // Unlike the other overloads, which leave PartyID and DIXFlag out, this one lists both
            // names with null values. The two nulls keep GroupByRate and the values after it
            // aligned with their names.
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "PartyID", "DIXFlag", "GroupByRate", "FKLocationID", "FKUserID", "LocationFilter", "TinFlag" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, null, null, GroupByRate, FKLocationID, objSystemDef.UserID, LocationFilter, TinFlag };
            return GlobalConnection.GetDataSet("uspGetSuppWiseDetail", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Restricts to one PartyID without DIXFlag.
        /// </summary>
        public DataSet GetSuppWiseDetail(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long PartyID, long FKLocationID, DataTable LocationFilter, char TinFlag)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "PartyID", "FKLocationID", "FKUserID", "LocationFilter", "TinFlag" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, PartyID, FKLocationID, objSystemDef.UserID, LocationFilter, TinFlag };
            return GlobalConnection.GetDataSet("uspGetSuppWiseDetail", ParameterName, ParameterValue, ConnectionString);
        }
        /// <summary>
        /// Sends PartyID together with DIXFlag.
        /// </summary>
        public DataSet GetSuppWiseDetail(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long PartyID, bool DIXFlag, long FKLocationID, DataTable LocationFilter, char TinFlag)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "PartyID", "DIXFlag", "FKLocationID", "FKUserID", "LocationFilter", "TinFlag" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, PartyID, DIXFlag, FKLocationID, objSystemDef.UserID, LocationFilter, TinFlag };
            return GlobalConnection.GetDataSet("uspGetSuppWiseDetail", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Same arguments as the first GetSuppWiseDetail overload, run against
        /// uspGetSuppCategoryWiseDetail.
        /// </summary>
        public DataSet GetSuppCategoryWiseDetail(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long FKLocationID, DataTable LocationFilter, char TinFlag)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "LocationFilter", "TinFlag" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, FKLocationID, objSystemDef.UserID, LocationFilter, TinFlag };
            return GlobalConnection.GetDataSet("uspGetSuppCategoryWiseDetail", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Adds InclCrDrData between FKUserID and LocationFilter.
        /// </summary>
        public DataSet GetSuppCategoryWiseDetail(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long FKLocationID, bool InclCrDrData, DataTable LocationFilter, char TinFlag)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "InclCrDrData", "LocationFilter", "TinFlag" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, FKLocationID, objSystemDef.UserID, InclCrDrData, LocationFilter, TinFlag };
            return GlobalConnection.GetDataSet("uspGetSuppCategoryWiseDetail", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// DateFrom and DateUpto are strings here, not DateTime, so the caller controls their text
        /// form. Category is sent between TrnType and TaxTypeStr.
        /// </summary>
        public DataSet blGetCategoryTaxWiseTurnover(string TrnType, string Category, string TaxTypeStr, string DateFrom, string DateUpto,long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "Category", "TaxTypeStr", "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, Category, TaxTypeStr, DateFrom, DateUpto, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetCategoryTaxWiseTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Same argument shape as the first Net turnover overload, run against
        /// uspGetNetTaxCategoryWiseTurnover.
        /// </summary>
        public DataSet blGetNetTaxCategoryWiseTurnover(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType", "TaxTypeStr", "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType, TaxTypeStr, DateFrom, DateUpto, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetNetTaxCategoryWiseTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Takes six separate transaction type strings, each sent under its own numbered name ahead
        /// of the date range.
        /// </summary>
        public DataSet blGetMonthWiseDetail(string TrnType1, string TrnType2, string TrnType3, string TrnType4, string TrnType5,string TrnType6, DateTime DateFrom, DateTime DateUpto,  long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "TrnType1", "TrnType2", "TrnType3", "TrnType4", "TrnType5","TrnType6", "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { TrnType1, TrnType2, TrnType3, TrnType4, TrnType5, TrnType6,DateFrom, DateUpto, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetMonthWiseDetail", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// This returns the scalar result as a decimal converted by BrironexConvert. The local Amt only
        /// holds the returned value.
        /// </summary>
        public decimal blGetVATSumAmt(string Type, string DateStr, long FKLocationID, DataTable LocationFilter)
        {
            decimal Amt;
            // Type and DateStr are both strings; no DateTime is sent to this procedure.
            string[] ParameterName = { "Type", "DateStr", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { Type, DateStr, FKLocationID, objSystemDef.UserID, LocationFilter };
            return Amt = BrironexConvert.ToDecimal(GlobalConnection.GetScallerValue("uspGetVATSumAmt", ParameterName, ParameterValue, ConnectionString));
        }

        /// <summary>
        /// Takes no parameters: both arrays are null, so neither a user ID nor a location is sent.
        /// </summary>
        public DataSet blGetTaxElements()
        {
            return GlobalConnection.GetDataSet("uspGetTaxElements", null, null, ConnectionString);
        }

        /// <summary>
        /// The input and output methods, monthly and yearly, share one argument list and differ
        /// only in the procedure they run.
        /// </summary>
        public DataSet blGetVATInputTaxMonthly(DateTime DateFrom, DateTime DateUpto, string TaxTypeStr, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "DateFrom", "DateUpto", "TaxTypeStr", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { DateFrom, DateUpto, TaxTypeStr, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetVATInputTaxMonthly", ParameterName, ParameterValue, ConnectionString);
        }
        
        public DataSet blGetVATInputTaxYearly(DateTime DateFrom, DateTime DateUpto, string TaxTypeStr, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "DateFrom", "DateUpto", "TaxTypeStr", "FKLocationID", "FKUserID", "LocationFilter"};
            object[] ParameterValue = { DateFrom, DateUpto, TaxTypeStr, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetVATInputTaxYearly", ParameterName, ParameterValue, ConnectionString);
        }

        public DataSet blGetVATOutputTaxMonthly(DateTime DateFrom, DateTime DateUpto, string TaxTypeStr, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "DateFrom", "DateUpto", "TaxTypeStr", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { DateFrom, DateUpto, TaxTypeStr, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetVATOutputTaxMonthly", ParameterName, ParameterValue, ConnectionString);
        }
        public DataSet blGetVATOutputTaxYearly(DateTime DateFrom, DateTime DateUpto, string TaxTypeStr, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "DateFrom", "DateUpto", "TaxTypeStr", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { DateFrom, DateUpto, TaxTypeStr, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetVATOutputTaxYearly", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Sends only the date range and location, with no TrnType or TaxTypeStr.
        /// </summary>
        public DataSet blGetTaxAndTurnover(DateTime DateFrom, DateTime DateUpto, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "DateFrom", "DateUpto", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { DateFrom, DateUpto, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetTaxAndTurnover", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Takes TinFlag as a char, whereas blGetVatDetails takes it as a string.
        /// </summary>
        public DataSet blGetTaxAndTurnover(DateTime DateFrom, DateTime DateUpto, char TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            string[] ParameterName = { "DateFrom", "DateUpto", "TinFlag", "FKLocationID", "FKUserID", "LocationFilter" };
            object[] ParameterValue = { DateFrom, DateUpto, TinFlag, FKLocationID, objSystemDef.UserID, LocationFilter };
            return GlobalConnection.GetDataSet("uspGetTaxAndTurnover", ParameterName, ParameterValue, ConnectionString);
        }
        #endregion

        #region -- Get for Vat Forms ---
        /// <summary>
        /// Returns a DataSet whose table 0 holds every form figure in its first row. The merged
        /// result columns, computed totals and header fields all end up in that row.
        /// </summary>
        public DataSet blGetVatDetails(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, bool TinFlagWise)
        {

            string[] ParameterName = { "DateFrom", "DateUpto", "TinFlag", "FKLocationID", "FKUserID", "LocationFilter", "TinFlagWise" };
            // An empty TinFlag string is sent as null rather than as an empty string; TinFlagWise
            // is passed through unchanged.
            object[] ParameterValue = { DateFrom, DateUpto, (TinFlag == "" ? null : TinFlag), FKLocationID, objSystemDef.UserID, LocationFilter, TinFlagWise };
            DataSet dsRet = GlobalConnection.GetDataSet("uspGetVatDetails", ParameterName, ParameterValue, ConnectionString);
            // Every later step writes into Rows[0], so an empty first table gets one blank row;
            // without it, each Rows[0] access would throw IndexOutOfRangeException.
            if (dsRet.Tables[0].Rows.Count == 0)
            {
                DataRow drAdd = dsRet.Tables[0].NewRow();
                dsRet.Tables[0].Rows.Add(drAdd);
            }

            // From index 1 on, each further result table is folded into table 0 as extra columns,
            // taking values from its first row only; later rows are dropped. For example, if table
            // 1 has columns A and B with first row 5 and 7, table 0 gains A = 5 and B = 7.
            for (int i = 1; i < dsRet.Tables.Count; i++)
            {
                // SrNo is removed before copying. Columns.Add throws DuplicateNameException for a
                // name table 0 already holds, so every other column name must be unique across the
                // result tables.
                if (dsRet.Tables[i].Columns.Contains("SrNo"))
                {
                    dsRet.Tables[i].Columns.Remove("SrNo");
                }                
                foreach (DataColumn dc in dsRet.Tables[i].Columns)
                {
                    dsRet.Tables[0].Columns.Add(dc.ColumnName, dc.DataType);
                    // A table with no rows still adds its columns, which stay DBNull in the merged
                    // row.
                    if (dsRet.Tables[i].Rows.Count > 0)
                    {
                        dsRet.Tables[0].Rows[0][dc.ColumnName] = dsRet.Tables[i].Rows[0][dc.ColumnName];
                    }                    
                }
            }

            // These columns are added after the merge, so none of the procedure's result tables
            // may already carry these names.
            dsRet.Tables[0].Columns.Add("FromDate", typeof(DateTime));            
            dsRet.Tables[0].Columns.Add("ToDate", typeof(DateTime));            
            dsRet.Tables[0].Columns.Add("Quarter", typeof(int));
            // The column names contain the literal text objSystemDef.CurrFRDate and
            // objSystemDef.CurrTODate, dot included, so any report field bound to them must use
            // that exact string.
            dsRet.Tables[0].Columns.Add("objSystemDef.CurrFRDate", typeof(DateTime));
            dsRet.Tables[0].Columns.Add("objSystemDef.CurrTODate", typeof(DateTime));

            // These three hold the balances that GetVATSumAmt returns through its ref arguments.
            dsRet.Tables[0].Columns.Add("IVATBF", typeof(decimal));
            dsRet.Tables[0].Columns.Add("IVATOS", typeof(decimal));
            dsRet.Tables[0].Columns.Add("IVATCG", typeof(decimal));

            // ItcAmt and VatPayAmt stay DBNull when their lookups return no rows; InTaxCF and
            // CstPayable are always set below.
            dsRet.Tables[0].Columns.Add("ItcAmt", typeof(decimal));
            dsRet.Tables[0].Columns.Add("VatPayAmt", typeof(decimal));
            dsRet.Tables[0].Columns.Add("NetPayableTax", typeof(decimal));
            dsRet.Tables[0].Columns.Add("InTaxCF", typeof(decimal));
            dsRet.Tables[0].Columns.Add("CstPayable", typeof(decimal));
            
            dsRet.Tables[0].Rows[0]["FromDate"] = DateFrom;
            dsRet.Tables[0].Rows[0]["ToDate"] = DateUpto;
            dsRet.Tables[0].Rows[0]["Quarter"] = GetQuarters(DateFrom);
            dsRet.Tables[0].Rows[0]["objSystemDef.CurrFRDate"] = objSystemDef.CurrFRDate;
            dsRet.Tables[0].Rows[0]["objSystemDef.CurrTODate"] = objSystemDef.CurrTODate;

            // All three balances start at zero and are passed by ref to GetVATSumAmt for the
            // period and LocationFilter; whatever it leaves in them is copied into the row.
            decimal Ivatbf = 0.00M, Ivatos = 0.00M, Ivatcg = 0.00M;

            GetVATSumAmt(DateFrom, DateUpto, ref Ivatbf, ref Ivatos, ref Ivatcg, LocationFilter);
            dsRet.Tables[0].Rows[0]["IVATBF"] = Ivatbf;
            dsRet.Tables[0].Rows[0]["IVATOS"] = Ivatos;
            dsRet.Tables[0].Rows[0]["IVATCG"] = Ivatcg;

            decimal CurMonthPurRetro = 0, CurMonthSalRetro = 0, CurMonthGrRetro = 0, CurMonthIrGr = 0, CurMonthIrRp = 0,
                    CurMonthIrSr = 0, cForwordChange = 0, OutputTax = 0, InputTax = 0, CurMonthIrIs = 0;

            // OutputTax reads the merged column PRPURCH_VAT_TAX. InputTax adds the IVATBF and
            // IVATOS balances to PURCH_VAT_TAX. These columns must exist in table 0 after the
            // merge, or the name indexer throws ArgumentException.
            OutputTax = BrironexConvert.ToDecimal(dsRet.Tables[0].Rows[0]["PRPURCH_VAT_TAX"]) + CurMonthPurRetro + CurMonthGrRetro;
            InputTax = Ivatbf + BrironexConvert.ToDecimal(dsRet.Tables[0].Rows[0]["PURCH_VAT_TAX"]) + CurMonthSalRetro
                         + CurMonthIrRp + Ivatos + CurMonthIrSr;

            // cForwordChange builds on OutputTax; the NetPayableTax line below subtracts InputTax
            // from it and adds CstPayable.
            cForwordChange = CurMonthIrGr + CurMonthIrIs + OutputTax - CurMonthIrSr;
            // CstPayable is SIC_IS_TAX plus SIW_IS_TAX, less SRSIC_IS_TAX plus SRSIW_IS_TAX. For
            // values 100, 50, 10 and 5 this gives 150 - 15 = 135.
            dsRet.Tables[0].Rows[0]["CstPayable"] = BrironexConvert.ToDecimal(dsRet.Tables[0].Rows[0]["SIC_IS_TAX"])
                                                  + BrironexConvert.ToDecimal(dsRet.Tables[0].Rows[0]["SIW_IS_TAX"])
                                                  - (BrironexConvert.ToDecimal(dsRet.Tables[0].Rows[0]["SRSIC_IS_TAX"])
                                                  + BrironexConvert.ToDecimal(dsRet.Tables[0].Rows[0]["SRSIW_IS_TAX"]));
            // Reads CstPayable back from the row, so it must run after the assignment above.
            dsRet.Tables[0].Rows[0]["NetPayableTax"] = cForwordChange - InputTax + BrironexConvert.ToDecimal(dsRet.Tables[0].Rows[0]["CstPayable"]);

            // Deposits for the same period are totalled with DataTable.Compute. The Tables.Count
            // and Rows.Count guard skips the sum when nothing came back, leaving VatPayAmt as
            // DBNull.
            DataSet dsVatPayment = blGet_VatPayment(DateFrom, DateUpto, TinFlag, FKLocationID, LocationFilter);
            if (dsVatPayment.Tables.Count > 0 && dsVatPayment.Tables[0].Rows.Count > 0)
            {
                // DataTable.Compute returns DBNull when every DepositAmt value is null, so
                // BrironexConvert.ToDecimal does the conversion.
                dsRet.Tables[0].Rows[0]["VatPayAmt"] = BrironexConvert.ToDecimal( dsVatPayment.Tables[0].Compute("Sum(DepositAmt)",""));
            }

            // Follows the same pattern, summing TaxToPay from the ITC lookup into ItcAmt.
            DataSet dsItcDetail = blGet_ItcDetail(DateFrom, DateUpto, TinFlag, FKLocationID, LocationFilter);
            if (dsItcDetail.Tables.Count > 0 && dsItcDetail.Tables[0].Rows.Count > 0)
            {
                dsRet.Tables[0].Rows[0]["ItcAmt"] = BrironexConvert.ToDecimal(dsItcDetail.Tables[0].Compute("Sum(TaxToPay)", ""));
            }

            // Carried-forward input tax is the amount by which payments plus credits exceed
            // NetPayableTax. With NetPayableTax 200, VatPayAmt 150 and ItcAmt 80, the result is
            // 200 - 230 = -30, so InTaxCF becomes 30. With NetPayableTax 300, the result is
            // positive and InTaxCF is 0.
            decimal payableTax = BrironexConvert.ToDecimal(dsRet.Tables[0].Rows[0]["NetPayableTax"]) - (BrironexConvert.ToDecimal(dsRet.Tables[0].Rows[0]["VatPayAmt"]) + BrironexConvert.ToDecimal(dsRet.Tables[0].Rows[0]["ItcAmt"]));
            if (payableTax < 0)
            {
                dsRet.Tables[0].Rows[0]["InTaxCF"] = Math.Abs(payableTax);
            }
            else
            {
                dsRet.Tables[0].Rows[0]["InTaxCF"] = 0;
            }

            // Builds a blGeneral from this object's connection string, system definition and
            // return types, only to fetch the report header for the location.
            BL.Main.blGeneral objGeneral = new BL.Main.blGeneral(ConnectionString,objSystemDef,objReturnTypes);
            
            DataSet dsHeader = objGeneral.blGetReportsHeader(FKLocationID);
            // A header column is added only when table 0 lacks that name, so a merged or computed
            // value with the same name wins. Each added value comes from the header's first row,
            // which must exist whenever a column is added.
            foreach(DataColumn dc in dsHeader.Tables[0].Columns)
            {
                if(dsRet.Tables[0].Columns.Contains( dc.ColumnName) == false)
                {
                    dsRet.Tables[0].Columns.Add(dc.ColumnName, dc.DataType);
                    dsRet.Tables[0].Rows[0][dc.ColumnName] = dsHeader.Tables[0].Rows[0][dc.ColumnName];
                }
            }
            
            return dsRet;
        }
        #endregion

        #region -----Utils----
        /// <summary>
        /// Sends the date range under the names FromDate and ToDate, not DateFrom and DateUpto.
        /// blGetVatDetails sums the DepositAmt column of the first result table.
        /// </summary>
        public DataSet blGet_VatPayment(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {

            string[] ParameterName = { "FromDate", "ToDate" };
            object[] ParameterValue = { DateFrom, DateUpto};
            
            return GlobalConnection.GetDataSet("uspGetVATPaymentData", ParameterName, ParameterValue, ConnectionString);
        }

        /// <summary>
        /// Sends only FromDate and ToDate. blGetVatDetails sums the TaxToPay column of the first
        /// result table.
        /// </summary>
        public DataSet blGet_ItcDetail(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {

            string[] ParameterName = { "FromDate", "ToDate" };
            object[] ParameterValue = { DateFrom, DateUpto };

            return GlobalConnection.GetDataSet("uspGetITCAmt", ParameterName, ParameterValue, ConnectionString);
        }
        #endregion
    }
}
