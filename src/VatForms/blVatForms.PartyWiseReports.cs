/*
 * Builds VAT-form report data sets. Nearly every public method here shares one parameter shape: a
 * date range, a TinFlag string, a location id, an optional tax-type string and a location filter
 * table. Each forwards to GetBillDetails, GetSuppCategoryWiseDetail, GetSuppWiseDetail or
 * GetTaxTypeWiseTurnover, or to a differently sized overload of its own name. Each wrapper picks a
 * slash-separated list of voucher kinds: PurchaseInvoice/PurchaseCrNote for purchases,
 * PurchaseDrNote for purchase returns, SalesInvoice/SalesDrNote for sales and SalesCrNote for
 * sales returns; every Net variant joins both lists and passes an extra true. blGetTradingData
 * instead adds trading-account totals, fetched through blAccReports, to a DataSet the caller
 * supplies.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;
using BL.Account;
namespace BL.VatForms
{
    partial class blVatForms : blBase
    {
        #region Direct SR Sales

        /// <summary>
        /// Each method in this region passes the fixed voucher kind SalesCrNote, the same kind
        /// blGetBillWiseSalesReturn uses, and differs only in which General member it gives as the
        /// tax-type selector, here General._SALES_TR.
        /// </summary>
        public DataSet blGetSRSALES_TRDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            // GetBillDetails takes its arguments in this order: voucher list, start date, end
            // date, the date format from objSystemDef, tax-type selector, TinFlag converted to a
            // char, location id and filter table. A Net call inserts true between the location id
            // and the filter, as in blGetBillWiseNetSales.
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_TR, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        /// <summary>
        /// This is the same SalesCrNote query as above, with General._SALES_IS as the selector. The
        /// methods that follow, down to blGetSRSIT_ISDTL, repeat this shape with one other General
        /// member each.
        /// </summary>
        public DataSet blGetSRSALES_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetSRSIC_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIC_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetSRSIW_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIW_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetSRSIE_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIE_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetSRSIA_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIA_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetSRSIB_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIB_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }
        /// <summary>
        /// Like its neighbours, this method differs only in the General member it passes, here
        /// General._SIF_IS; a new selector for this group would follow the same one-line shape.
        /// </summary>
        public DataSet blGetSRSIF_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIF_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }
        public DataSet blGetSRSIT_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIT_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        /// <summary>
        /// This last SalesCrNote method selects by General._SALES_FEX alone.
        /// </summary>
        public DataSet blGetSRSALES_FEXDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_FEX, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }
        #endregion

        #region Direct PR Purchase

        /// <summary>
        /// Every method in this region passes the fixed voucher kind PurchaseDrNote, the same kind
        /// blGetBillWisePurchReturn uses. Here the tax-type argument is General._PURCH_VAT +
        /// General._EXPURCH_VAT, combined with + into one value, rather than a single member.
        /// </summary>
        public DataSet blGetPRPURCH_VATDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_VAT + General._EXPURCH_VAT, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        /// <summary>
        /// The MRP, REM and COM methods follow the same pairing, each combining a _PURCH_ member
        /// with its _EXPURCH_ counterpart.
        /// </summary>
        public DataSet blGetPRPURCH_MRPDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_MRP + General._EXPURCH_MRP, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetPRPURCH_REMDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_REM + General._EXPURCH_REM, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetPRPURCH_COMDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_COM + General._EXPURCH_COM, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        /// <summary>
        /// From here on, each PurchaseDrNote method passes a single General member, starting with
        /// General._PURCH_TR, with no _EXPURCH_ partner.
        /// </summary>
        public DataSet blGetPRPURCH_TRDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_TR, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetPRPIC_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIC_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetPRPIW_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIW_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }
        public DataSet blGetPRPIE_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIE_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }
        public DataSet blGetPRPIA_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIA_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }
        public DataSet blGetPRPIB_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIB_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }
        public DataSet blGetPRPIF_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIF_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }
        public DataSet blGetPRPIT_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIT_IS, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        /// <summary>
        /// This method ends the PurchaseDrNote group with General._PURCH_FEX alone, matching
        /// blGetSRSALES_FEXDTL on the sales side.
        /// </summary>
        public DataSet blGetPRPURCH_FEXDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_FEX, BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        #endregion

        /// <summary>
        /// GetSuppCategoryWiseDetail takes the voucher list, then TaxTypeStr, the dates, the
        /// location id, the filter table and the TinFlag char last. This order differs from
        /// GetBillDetails, and no date format is passed.
        /// </summary>
        public DataSet blGetPartyCatgWisePurch(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppCategoryWiseDetail("PurchaseInvoice/PurchaseCrNote", TaxTypeStr, DateFrom, DateUpto,
                                           FKLocationID,LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        /// <summary>
        /// This return variant lists only PurchaseDrNote, the one purchase kind left out of
        /// blGetPartyCatgWisePurch.
        /// </summary>
        public DataSet blGetPartyCatgWisePurchReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppCategoryWiseDetail("PurchaseDrNote", TaxTypeStr, DateFrom, DateUpto,
                                           FKLocationID,LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        /// <summary>
        /// In the Net variant, the list names all three purchase kinds, and true sits between
        /// FKLocationID and LocationFilter. That placement picks the helper overload that takes the
        /// flag; blGetPartyCatgWiseNetSales uses the same position.
        /// </summary>
        public DataSet blGetPartyCatgWiseNetPurch(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppCategoryWiseDetail("PurchaseInvoice/PurchaseCrNote/PurchaseDrNote", TaxTypeStr, DateFrom, DateUpto, FKLocationID, true,LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        /// <summary>
        /// The sales methods mirror the purchase ones: SalesInvoice/SalesDrNote is the forward list
        /// and SalesCrNote is the return list.
        /// </summary>
        public DataSet blGetPartyCatgWiseSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppCategoryWiseDetail("SalesInvoice/SalesDrNote", TaxTypeStr, DateFrom, DateUpto,
                                             FKLocationID, LocationFilter,BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyCatgWiseSalesReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppCategoryWiseDetail("SalesCrNote", TaxTypeStr, DateFrom, DateUpto,
                                          FKLocationID,LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyCatgWiseNetSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppCategoryWiseDetail("SalesInvoice/SalesDrNote/SalesCrNote", TaxTypeStr, DateFrom, DateUpto,
                                             FKLocationID, true, LocationFilter,BrironexConvert.ToChar(TinFlag));
        }

        /// <summary>
        /// Per-party grouping uses GetSuppWiseDetail with the same argument order as the category
        /// helper. The split into forward, return and net lists is the same as in the category
        /// methods above.
        /// </summary>
        public DataSet blGetPartyWisePurch(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("PurchaseInvoice/PurchaseCrNote", TaxTypeStr, DateFrom, DateUpto,
                                           FKLocationID, LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyWisePurchReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("PurchaseDrNote", TaxTypeStr, DateFrom, DateUpto,
                                           FKLocationID,LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        /// <summary>
        /// The true after FKLocationID marks the net form here, as it does in the category-wise net
        /// methods.
        /// </summary>
        public DataSet blGetPartyWiseNetPurch(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("PurchaseInvoice/PurchaseCrNote/PurchaseDrNote", TaxTypeStr, DateFrom, DateUpto, FKLocationID, true, LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyWiseSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("SalesInvoice/SalesDrNote", TaxTypeStr, DateFrom, DateUpto,
                                             FKLocationID,LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyWiseSalesReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("SalesCrNote", TaxTypeStr, DateFrom, DateUpto,
                                          FKLocationID,LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyWiseNetSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("SalesInvoice/SalesDrNote/SalesCrNote", TaxTypeStr, DateFrom, DateUpto,
                                             FKLocationID, true, LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        /// <summary>
        /// The tax-rate methods call GetSuppWiseDetail with an extra true right after DateUpto.
        /// That is their only difference from blGetPartyWisePurch, so the position of the flag
        /// decides which overload is called.
        /// </summary>
        public DataSet blGetPartyTaxRateWisePurch(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("PurchaseInvoice/PurchaseCrNote", TaxTypeStr, DateFrom, DateUpto, true,
                                           FKLocationID, LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyTaxRateWisePurchReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("PurchaseDrNote", TaxTypeStr, DateFrom, DateUpto, true,
                                           FKLocationID, LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        /// <summary>
        /// The net tax-rate form carries both flags: true after DateUpto, as in the other tax-rate
        /// methods, and true after FKLocationID, as in the net methods.
        /// </summary>
        public DataSet blGetPartyTaxRateWiseNetPurch(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("PurchaseInvoice/PurchaseCrNote/PurchaseDrNote", TaxTypeStr, DateFrom, DateUpto, true,
                                    FKLocationID, true,LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyTaxRateWiseSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("SalesInvoice/SalesDrNote", TaxTypeStr, DateFrom, DateUpto, true,
                                             FKLocationID,LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyTaxRateWiseSalesReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("SalesCrNote", TaxTypeStr, DateFrom, DateUpto, true,
                                          FKLocationID, LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyTaxRateWiseNetSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetSuppWiseDetail("SalesInvoice/SalesDrNote/SalesCrNote", TaxTypeStr, DateFrom, DateUpto, true,
                                             FKLocationID, true,LocationFilter, BrironexConvert.ToChar(TinFlag));
        }

        /// <summary>
        /// GetTaxTypeWiseTurnover takes the voucher list, TaxTypeStr, the dates and a true that
        /// every call in this group passes. After that come the TinFlag char, then FKLocationID,
        /// then the filter. Unlike the supplier helpers, TinFlag comes before the location id here.
        /// </summary>
        public DataSet blGetTaxTypeWiseSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote", TaxTypeStr, DateFrom, DateUpto, true, BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        public DataSet blGetTaxTypeWiseSalesReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesCrNote", TaxTypeStr, DateFrom, DateUpto, true, BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        /// <summary>
        /// The Net form adds a second true between FKLocationID and LocationFilter.
        /// </summary>
        public DataSet blGetTaxTypeWiseNetSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote/SalesCrNote", TaxTypeStr, DateFrom, DateUpto, true, BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }

        /// <summary>
        /// The purchase calls to the same helper use PurchaseInvoice/PurchaseCrNote for the forward
        /// list and PurchaseDrNote for returns.
        /// </summary>
        public DataSet blGetTaxTypeWisePurch(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote", TaxTypeStr, DateFrom, DateUpto, true, BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        public DataSet blGetTaxTypeWisePurchReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseDrNote", TaxTypeStr, DateFrom, DateUpto, true, BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        public DataSet blGetTaxTypeWiseNetPurch(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote/PurchaseDrNote", TaxTypeStr, DateFrom, DateUpto, true, BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }


        /// <summary>
        /// The bill-wise methods reuse GetBillDetails, like the SalesCrNote and PurchaseDrNote
        /// regions, but take the tax-type selector from the caller's TaxTypeStr instead of a fixed
        /// General member. They also pass the full forward voucher lists.
        /// </summary>
        public DataSet blGetBillWiseSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr,
                                  BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetBillWiseSalesReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr,
                                  BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        /// <summary>
        /// The net bill-wise list covers all three sales kinds, and true sits between FKLocationID
        /// and LocationFilter.
        /// </summary>
        public DataSet blGetBillWiseNetSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote/SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr,
                                  BrironexConvert.ToChar(TinFlag), FKLocationID,true, LocationFilter);
        }

        public DataSet blGetBillWisePurch(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr,
                                  BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        public DataSet blGetBillWisePurchReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr,
                                  BrironexConvert.ToChar(TinFlag), FKLocationID,LocationFilter);
        }

        /// <summary>
        /// This is the purchase counterpart of blGetBillWiseNetSales, with all three purchase kinds
        /// and the same true placement.
        /// </summary>
        public DataSet blGetBillWiseNetPurch(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote/PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr,
                                  BrironexConvert.ToChar(TinFlag), FKLocationID, true,LocationFilter);
        }

        /// <summary>
        /// This method delegates to the ten-argument blGetMonthWiseDetail overload. It passes the
        /// four forward voucher kinds SalesInvoice, SalesDrNote, PurchaseInvoice and PurchaseCrNote
        /// as separate arguments rather than a slash-separated list. The argument count binds the
        /// call to that overload, not to this method.
        /// </summary>
        public DataSet blGetMonthWiseDetail(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return blGetMonthWiseDetail("SalesInvoice", "SalesDrNote", "PurchaseInvoice", "PurchaseCrNote", "", "", DateFrom, DateUpto, FKLocationID,LocationFilter);
        }

        /// <summary>
        /// This method calls the parameterless blGetTaxElements overload and returns its DataSet as
        /// is. The empty argument list selects that overload, so this is not a recursive call.
        /// </summary>
        public DataSet blGetTaxElements(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            return blGetTaxElements();
        }

        /// <summary>
        /// This call binds to the five-parameter blGetVATInputTaxMonthly overload, passing the
        /// dates, TaxTypeStr, the location id and the filter in that order. The yearly and
        /// output-tax wrappers below use the same mapping.
        /// </summary>
        public DataSet blGetVATInputTaxMonthly(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return blGetVATInputTaxMonthly( DateFrom,  DateUpto, TaxTypeStr, FKLocationID,LocationFilter);
        }

        
        public DataSet blGetVATInputTaxYearly(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return blGetVATInputTaxYearly( DateFrom,  DateUpto, TaxTypeStr, FKLocationID,LocationFilter);
        }

        /// <summary>
        /// This is the output-tax counterpart, forwarding to the five-parameter
        /// blGetVATOutputTaxMonthly.
        /// </summary>
        public DataSet blGetVATOutputTaxMonthly(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return blGetVATOutputTaxMonthly(DateFrom, DateUpto, TaxTypeStr, FKLocationID, LocationFilter);
        }

        public DataSet blGetVATOutputTaxYearly(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, System.Data.DataTable LocationFilter)
        {
            return blGetVATOutputTaxYearly(DateFrom, DateUpto, TaxTypeStr, FKLocationID, LocationFilter);
        }

        /// <summary>
        /// Adds seven trading figures to the first row of dsReport.Tables[0]. That table must
        /// already have at least one row, because Rows[0] is indexed directly. It must not yet
        /// contain any of the new column names, because DataColumnCollection.Add throws
        /// DuplicateNameException on a repeated name. A second call on the same DataSet therefore
        /// fails.
        /// </summary>
        public void blGetTradingData(DataSet dsReport, DateTime DateFrom, DateTime DateUpto, long FKLocationID, System.Data.DataTable LocationFilter)
        {
            // A new blAccReports is built from this object's ConnectionString, objSystemDef and
            // objReturnTypes, so the trading query runs on the same connection and settings.
            blAccReports objAbs = new blAccReports(ConnectionString, objSystemDef, objReturnTypes);
            // Both Tables[0] and Tables[1] of the result are read below. Each needs AccGrpBalance,
            // PKAccGrpID and AccountGroup columns, or DataTable.Compute throws when evaluating the
            // filter.
            DataSet dsAcc = objAbs.blAccTrading((object)DateFrom, DateUpto, 'T', objSystemDef.CurrFRDate,
                FKLocationID, false, true);
            // Each figure is Sum(AccGrpBalance) over the rows that match a filter built by string
            // concatenation; for example, a PurchaseAccount of 12 gives "PKAccGrpID = 12".
            // Math.Round(x, 2) uses banker's rounding, so 1234.565 becomes 1234.56 and 1234.575
            // becomes 1234.58. Math.Abs then drops the sign, so a balance of -1234.565 is stored
            // as 1234.56. Purchases are read from Tables[0] only.
            decimal decPurchaseAmt = Math.Abs(Math.Round(BrironexConvert.ToDecimal(dsAcc.Tables[0].Compute("Sum(AccGrpBalance)", "PKAccGrpID = " + objSystemDef.PurchaseAccount)), 2));
            // Sales are read from Tables[1] only, under the group id in objSystemDef.SalesAccount.
            decimal decSalesAmt = Math.Abs(Math.Round(BrironexConvert.ToDecimal(dsAcc.Tables[1].Compute("Sum(AccGrpBalance)", "PKAccGrpID = " + objSystemDef.SalesAccount)), 2));

            decimal decOpStock = Math.Abs(Math.Round(BrironexConvert.ToDecimal(dsAcc.Tables[0].Compute("Sum(AccGrpBalance)", "PKAccGrpID = " + objSystemDef.OpeningStock)), 2));
            // When Tables[0] gives a rounded 0.00, the same lookup is repeated on Tables[1]. If
            // both give 0.00, the stored value is 0.00. Because the test comes after rounding, a
            // balance such as 0.004 also counts as zero and triggers the fallback.
            if (decOpStock == 0.00m)
            {
                decOpStock = Math.Abs(Math.Round(BrironexConvert.ToDecimal(dsAcc.Tables[1].Compute("Sum(AccGrpBalance)", "PKAccGrpID = " + objSystemDef.OpeningStock)), 2));
            }
            // Closing stock filters on the literal group id 15, not on an objSystemDef setting. It
            // falls back from Tables[0] to Tables[1] the same way opening stock does.
            decimal decClStock = Math.Abs(Math.Round(BrironexConvert.ToDecimal(dsAcc.Tables[0].Compute("Sum(AccGrpBalance)", "PKAccGrpID = 15")), 2));
            if (decClStock == 0.00m)
            {
                decClStock = Math.Abs(Math.Round(BrironexConvert.ToDecimal(dsAcc.Tables[1].Compute("Sum(AccGrpBalance)", "PKAccGrpID = 15")), 2));
            }

            // Expenses come from Tables[0] only, with no fallback.
            decimal decExpenseAmt = Math.Abs(Math.Round(BrironexConvert.ToDecimal(dsAcc.Tables[0].Compute("Sum(AccGrpBalance)", "PKAccGrpID = " + objSystemDef.ExpenseAccount)), 2));
            // Gross profit and gross loss are matched by AccountGroup text rather than by id. The
            // label must therefore equal 'Gross Profit:' or 'Gross Loss:', including the colon.
            // Profit is read from Tables[0] and loss from Tables[1].
            decimal decGrossProfit = Math.Abs(Math.Round(BrironexConvert.ToDecimal(dsAcc.Tables[0].Compute("Sum(AccGrpBalance)", "AccountGroup = 'Gross Profit:'")), 2));
            decimal decGrossLoss = Math.Abs(Math.Round(BrironexConvert.ToDecimal(dsAcc.Tables[1].Compute("Sum(AccGrpBalance)", "AccountGroup = 'Gross Loss:'")), 2));
            // All seven columns are added as decimal. PurchseAmt keeps that exact spelling, and
            // any reader of the column must use it.
            dsReport.Tables[0].Columns.Add("PurchseAmt", typeof(decimal));
            dsReport.Tables[0].Columns.Add("SaleAmt", typeof(decimal));
            dsReport.Tables[0].Columns.Add("OpeningStock", typeof(decimal));
            dsReport.Tables[0].Columns.Add("ClStock", typeof(decimal));
            dsReport.Tables[0].Columns.Add("ExpenseAmt", typeof(decimal));
            dsReport.Tables[0].Columns.Add("GrossProfit", typeof(decimal));
            dsReport.Tables[0].Columns.Add("GrossLoss", typeof(decimal));
            // The values are written to the first row only; every other row keeps DBNull in the
            // new columns.
            dsReport.Tables[0].Rows[0]["PurchseAmt"] = decPurchaseAmt;
            dsReport.Tables[0].Rows[0]["SaleAmt"] = decSalesAmt;
            dsReport.Tables[0].Rows[0]["OpeningStock"] = decOpStock;
            dsReport.Tables[0].Rows[0]["ClStock"] = decClStock;
            dsReport.Tables[0].Rows[0]["ExpenseAmt"] = decExpenseAmt;
            dsReport.Tables[0].Rows[0]["GrossProfit"] = decGrossProfit;
            dsReport.Tables[0].Rows[0]["GrossLoss"] = decGrossLoss;
        }
    }
}
