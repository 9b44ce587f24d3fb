/*
 * Serves VAT-form report queries on the partial blVatForms class by mapping each report category
 * onto one of two shared helpers: GetTaxTypeWiseTurnover for turnover figures or GetBillDetails
 * for bill-level detail. The caller's period, TIN flag, location ID and location filter go
 * straight into the chosen helper, and its DataSet comes back as is. Any filtering, grouping or
 * error handling therefore lives in those helpers and not here. Voucher types are given as
 * slash-separated strings: sales invoices go with sales debit notes, purchase invoices go with
 * purchase credit notes, and the Return wrappers query SalesCrNote or PurchaseDrNote alone. The
 * Net turnover wrappers pass all three voucher types of one side plus an extra true argument, and
 * the detail wrappers also pass objSystemDef.DateFormat, read from shared state at call time.
 */
using System;
using System.Data;
using SystemClass;

namespace BL.VatForms
{
    internal partial class blVatForms : blBase
    {
        /// <summary>
        /// Every method in this class is a thin wrapper that only fixes the voucher-type list and
        /// tax-type code. The caller's dates, TIN flag, location ID and location filter pass
        /// through unchanged. TinFlag arrives as a string and is reduced to a single char by
        /// GeneralClass.BrironexConvert.ToChar before it reaches the shared query, so only that
        /// char is used for filtering.
        /// </summary>
        public DataSet blGetGrossSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            // Gross sales joins sales invoices and sales debit notes in one voucher list and
            // passes an empty string where the other sales wrappers pass a General tax-type code.
            // The fifth argument is the literal true in every GetTaxTypeWiseTurnover call in this
            // class, so callers have no way to change it.
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote", "",
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Uses the same voucher list as blGetGrossSales; only the tax-type code changes, to
        /// General._SALES_VAT, so the category is chosen entirely by that constant.
        /// </summary>
        public DataSet blGetVatSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote", General._SALES_VAT,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Differs from blGetVatSales only in passing General._SALES_MRP, so the MRP figure depends
        /// on that constant alone.
        /// </summary>
        public DataSet blGetMrpSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote", General._SALES_MRP,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Same shape as the VAT and MRP sales wrappers, with General._SALES_REM as the category
        /// code.
        /// </summary>
        public DataSet blGetRemSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote", General._SALES_REM,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Inter-sales turnover uses General._SALES_IS over the same invoice and debit-note list;
        /// the _SIC_IS to _SIT_IS codes used by the detail wrappers further down are not used by
        /// any turnover wrapper here.
        /// </summary>
        public DataSet blGetInterSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote", General._SALES_IS,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Sales returns are read from SalesCrNote alone, so they stay apart from the invoice and
        /// debit-note totals above. The blGetNet* wrappers further down combine all three sales
        /// voucher types in one call instead.
        /// </summary>
        public DataSet blGetSalesReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesCrNote", "",
                                           DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// The purchase side reverses the sales pairing: purchase credit notes go with purchase
        /// invoices, and purchase debit notes are handled as returns by blGetPurchaseReturn.
        /// </summary>
        public DataSet blGetGrossPurchase(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote", "",
                                           DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Uses the same purchase voucher list as blGetGrossPurchase, narrowed by
        /// General._PURCH_VAT.
        /// </summary>
        public DataSet blGetVatPurchase(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote", General._PURCH_VAT,
                                           DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Differs from blGetVatPurchase only in the code, General._PURCH_MRP.
        /// </summary>
        public DataSet blGetMrpPurchase(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote", General._PURCH_MRP,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_REM over the invoice and credit-note list.
        /// </summary>
        public DataSet blGetRemPurchase(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote", General._PURCH_REM,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Inter-state purchase turnover uses General._PURCH_IS; as on the sales side, the
        /// per-variant _IS codes appear only in the detail wrappers.
        /// </summary>
        public DataSet blGetInterPurchase(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote", General._PURCH_IS,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Purchase returns come from PurchaseDrNote alone and pass an empty tax-type string,
        /// mirroring blGetSalesReturn.
        /// </summary>
        public DataSet blGetPurchaseReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseDrNote", "",
                                           DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// The detail wrappers switch to GetBillDetails, which takes its arguments in a different
        /// order: objSystemDef.DateFormat follows the two dates, the tax-type string follows that,
        /// and there is no literal true. The six wrappers from here to blGetPCVatDtl all pass an
        /// empty tax-type string, so they differ only in voucher type.
        /// </summary>
        public DataSet blGetSIVatDtl(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, "", GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Purchase bill detail over invoices and credit notes, matching the voucher list of
        /// blGetGrossPurchase.
        /// </summary>
        public DataSet blGetPIVatDtl(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, "", GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Sales-return bill detail reads SalesCrNote, the same voucher type blGetSalesReturn
        /// totals.
        /// </summary>
        public DataSet blGetSRVatDtl(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, "", GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Purchase-return bill detail reads PurchaseDrNote, the same voucher type
        /// blGetPurchaseReturn totals.
        /// </summary>
        public DataSet blGetPRVatDtl(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, "", GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Makes exactly the same GetBillDetails call as blGetSRVatDtl, so for equal inputs both
        /// pass identical arguments to the helper.
        /// </summary>
        public DataSet blGetSCVatDtl(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, "", GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Makes exactly the same GetBillDetails call as blGetPRVatDtl, so for equal inputs both
        /// pass identical arguments to the helper.
        /// </summary>
        public DataSet blGetPCVatDtl(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, "", GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        /// <summary>
        /// The category code here is General._SALES_VAT joined with General._EXSALES_VAT, so the
        /// helper receives both codes in one string argument. Changing either constant changes what
        /// this detail report selects, while the turnover wrapper blGetVatSales uses only
        /// _SALES_VAT.
        /// </summary>
        public DataSet blGetSALES_VATDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_VAT + General._EXSALES_VAT, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Follows the same pattern as the VAT detail wrapper: General._SALES_MRP joined with
        /// General._EXSALES_MRP over invoices and debit notes.
        /// </summary>
        public DataSet blGetSALES_MRPDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_MRP + General._EXSALES_MRP, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._SALES_REM joined with General._EXSALES_REM; this combined string is also
        /// reused by blGetSRSALES_REMDTL for credit notes.
        /// </summary>
        public DataSet blGetSALES_REMDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_REM + General._EXSALES_REM, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// The COM category has detail wrappers on both sides, but no turnover wrapper in this
        /// class uses _SALES_COM; here it is joined with General._EXSALES_COM.
        /// </summary>
        public DataSet blGetSALES_COMDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_COM + General._EXSALES_COM, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Unlike the VAT, MRP, REM and COM detail wrappers, the TR category passes its single code
        /// with no _EX counterpart joined to it.
        /// </summary>
        public DataSet blGetSALES_TRDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_TR, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Inter-sales detail passes General._SALES_IS by itself, the same code blGetInterSales
        /// uses for turnover.
        /// </summary>
        public DataSet blGetSALES_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// The wrappers from blGetSIC_ISDTL to blGetSIT_ISDTL each replace _SALES_IS with one
        /// narrower General code over the same sales voucher list; they differ from one another
        /// only in that constant.
        /// </summary>
        public DataSet blGetSIC_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIC_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._SIW_IS; nothing else changes from blGetSIC_ISDTL.
        /// </summary>
        public DataSet blGetSIW_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIW_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._SIE_IS over invoices and debit notes.
        /// </summary>
        public DataSet blGetSIE_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIE_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._SIA_IS.
        /// </summary>
        public DataSet blGetSIA_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIA_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._SIB_IS.
        /// </summary>
        public DataSet blGetSIB_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIB_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._SIF_IS.
        /// </summary>
        public DataSet blGetSIF_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIF_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._SIT_IS, the last of the per-variant sales _IS wrappers.
        /// </summary>
        public DataSet blGetSIT_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SIT_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        /// <summary>
        /// FEX sales detail passes one code, like TR and the _IS variants, with no _EX counterpart
        /// joined to it.
        /// </summary>
        public DataSet blGetSALES_FEXDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesInvoice/SalesDrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_FEX, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        /// <summary>
        /// Mirrors blGetSALES_VATDTL on the purchase side: General._PURCH_VAT joined with
        /// General._EXPURCH_VAT, over invoices and credit notes.
        /// </summary>
        public DataSet blGetPURCH_VATDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_VAT + General._EXPURCH_VAT, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_MRP joined with General._EXPURCH_MRP.
        /// </summary>
        public DataSet blGetPURCH_MRPDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_MRP + General._EXPURCH_MRP, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_REM joined with General._EXPURCH_REM.
        /// </summary>
        public DataSet blGetPURCH_REMDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_REM + General._EXPURCH_REM, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_COM joined with General._EXPURCH_COM; no purchase turnover wrapper
        /// uses the COM code.
        /// </summary>
        public DataSet blGetPURCH_COMDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_COM + General._EXPURCH_COM, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// TR on the purchase side also passes a single code with nothing joined to it.
        /// </summary>
        public DataSet blGetPURCH_TRDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_TR, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Inter-state purchase detail passes General._PURCH_IS alone, the same code
        /// blGetInterPurchase uses.
        /// </summary>
        public DataSet blGetPURCH_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// The wrappers from blGetPIC_ISDTL to blGetPIT_ISDTL each pass one General code in place
        /// of _PURCH_IS; only that constant differs between them.
        /// </summary>
        public DataSet blGetPIC_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIC_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._PIW_IS.
        /// </summary>
        public DataSet blGetPIW_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIW_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._PIE_IS.
        /// </summary>
        public DataSet blGetPIE_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIE_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._PIA_IS.
        /// </summary>
        public DataSet blGetPIA_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIA_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._PIB_IS.
        /// </summary>
        public DataSet blGetPIB_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIB_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._PIF_IS.
        /// </summary>
        public DataSet blGetPIF_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIF_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes the single code General._PIT_IS, the last of the per-variant purchase _IS
        /// wrappers.
        /// </summary>
        public DataSet blGetPIT_ISDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PIT_IS, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        /// <summary>
        /// FEX purchase detail passes General._PURCH_FEX alone.
        /// </summary>
        public DataSet blGetPURCH_FEXDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("PurchaseInvoice/PurchaseCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._PURCH_FEX, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        /// <summary>
        /// The Net wrappers call a nine-argument overload of GetTaxTypeWiseTurnover: the voucher
        /// list adds SalesCrNote to invoices and debit notes, and an extra true sits between
        /// FKLocationID and LocationFilter. Dropping that argument would make C# overload
        /// resolution pick the eight-argument form used by the gross wrappers, and credit notes
        /// would then be handled by that form instead.
        /// </summary>
        public DataSet blGetNetGrossSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote/SalesCrNote", "",
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }
        /// <summary>
        /// Net VAT sales uses the same code as blGetVatSales, General._SALES_VAT, over the
        /// three-type voucher list and the nine-argument overload.
        /// </summary>
        public DataSet blGetNetVatSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote/SalesCrNote", General._SALES_VAT,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }
        /// <summary>
        /// Passes General._SALES_MRP over the net sales voucher list.
        /// </summary>
        public DataSet blGetNetMrpSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote/SalesCrNote", General._SALES_MRP,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }
        /// <summary>
        /// Passes General._SALES_REM over the net sales voucher list.
        /// </summary>
        public DataSet blGetNetRemSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote/SalesCrNote", General._SALES_REM,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }
        /// <summary>
        /// Passes General._SALES_IS over the net sales voucher list.
        /// </summary>
        public DataSet blGetNetInterSales(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesInvoice/SalesDrNote/SalesCrNote", General._SALES_IS,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }
        /// <summary>
        /// The net purchase list adds PurchaseDrNote to the invoice and credit-note pair and also
        /// takes the extra true argument.
        /// </summary>
        public DataSet blGetNetGrossPurchase(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote/PurchaseDrNote", "",
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_VAT over the net purchase voucher list.
        /// </summary>
        public DataSet blGetNetVatPurchase(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote/PurchaseDrNote", General._PURCH_VAT,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_MRP over the net purchase voucher list.
        /// </summary>
        public DataSet blGetNetMrpPurchase(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote/PurchaseDrNote", General._PURCH_MRP,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_REM over the net purchase voucher list.
        /// </summary>
        public DataSet blGetNetRemPurchase(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote/PurchaseDrNote", General._PURCH_REM,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_IS over the net purchase voucher list.
        /// </summary>
        public DataSet blGetNetInterPurchase(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseInvoice/PurchaseCrNote/PurchaseDrNote", General._PURCH_IS,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, true, LocationFilter);
        }

        /// <summary>
        /// Category sales returns reuse the forward-sales code General._SALES_VAT on SalesCrNote,
        /// so return figures are selected by the same constants as sales and not by separate return
        /// codes.
        /// </summary>
        public DataSet blGetVatSalesReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesCrNote", General._SALES_VAT,
                                           DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._SALES_MRP on SalesCrNote through the eight-argument overload.
        /// </summary>
        public DataSet blGetMrpSalesReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesCrNote", General._SALES_MRP,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._SALES_REM on SalesCrNote.
        /// </summary>
        public DataSet blGetRemSalesReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesCrNote", General._SALES_REM,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._SALES_IS on SalesCrNote.
        /// </summary>
        public DataSet blGetInterSalesReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("SalesCrNote", General._SALES_IS,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        /// <summary>
        /// Purchase-return categories reuse the _PURCH_* codes on PurchaseDrNote, in the same way
        /// the sales-return wrappers reuse the _SALES_* codes.
        /// </summary>
        public DataSet blGetVatPurchaseReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseDrNote", General._PURCH_VAT,
                                           DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_MRP on PurchaseDrNote.
        /// </summary>
        public DataSet blGetMrpPurchaseReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseDrNote", General._PURCH_MRP,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_REM on PurchaseDrNote.
        /// </summary>
        public DataSet blGetRemPurchaseReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseDrNote", General._PURCH_REM,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._PURCH_IS on PurchaseDrNote.
        /// </summary>
        public DataSet blGetInterPurchaseReturn(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetTaxTypeWiseTurnover("PurchaseDrNote", General._PURCH_IS,
                                            DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        /// <summary>
        /// Sales-return detail reuses the combined string of blGetSALES_VATDTL, _SALES_VAT joined
        /// with _EXSALES_VAT, but on SalesCrNote. The four SR wrappers cover the VAT, MRP, REM and
        /// COM categories.
        /// </summary>
        public DataSet blGetSRSALES_VATDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_VAT + General._EXSALES_VAT, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._SALES_MRP joined with General._EXSALES_MRP on SalesCrNote.
        /// </summary>
        public DataSet blGetSRSALES_MRPDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_MRP + General._EXSALES_MRP, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._SALES_REM joined with General._EXSALES_REM on SalesCrNote.
        /// </summary>
        public DataSet blGetSRSALES_REMDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_REM + General._EXSALES_REM, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
        /// <summary>
        /// Passes General._SALES_COM joined with General._EXSALES_COM on SalesCrNote, the last of
        /// the four SR detail wrappers.
        /// </summary>
        public DataSet blGetSRSALES_COMDTL(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter)
        {
            return GetBillDetails("SalesCrNote", DateFrom, DateUpto, objSystemDef.DateFormat, General._SALES_COM + General._EXSALES_COM, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }
    }
}
