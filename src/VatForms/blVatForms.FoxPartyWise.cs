/*
 * Each report request is mapped onto one of four shared query helpers of the partial blVatForms
 * class: GetBillDetails, GetTaxTypeWiseTurnover, GetSuppCategoryWiseDetail and GetSuppWiseDetail.
 * Each method is a single return statement. It fixes a transaction code ("PI", "PR", "SI", "SR" or
 * a slash-joined pair such as "SI/SR"), picks or concatenates a tax-type filter from
 * SystemClass.General or forwards the caller's TaxTypeStr, and hands the helper's DataSet straight
 * back. Nothing here writes shared state; the only shared value read is objSystemDef.DateFormat,
 * which every GetBillDetails call forwards. In every call shown, the trailing boolean is true
 * exactly when the code is a slash-joined pair and false when it is a single code.
 */
using GeneralClass;
using SystemClass;
using System;
using BrironexDataControls;
using System.Data;

namespace BL.VatForms
{
    partial class blVatForms : blBase
    {
        /// <summary>
        /// The detail methods from here through blGetPURCH_FEXDTLFox all use code "PI" with a false
        /// final flag, and differ only in the tax-type string handed to GetBillDetails. Where two
        /// constants are joined with +, the helper receives one concatenated string, so here the
        /// filter is _PURCH_MRP immediately followed by _EXPURCH_MRP. In each concatenation in this
        /// file, the EX constant is the second part.
        /// </summary>
        public DataSet blGetPURCH_MRPDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            // objSystemDef.DateFormat is read at the moment of the call, so GetBillDetails
            // receives whatever format is set then. It sits fourth, between the date range and the
            // tax-type string, an order that every GetBillDetails call here follows.
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PURCH_MRP + SystemClass.General._EXPURCH_MRP, pComp,TinFlag,false);
        }

        /// <summary>
        /// This has the same shape as the MRP variant, with the REM pair joined as _PURCH_REM +
        /// _EXPURCH_REM.
        /// </summary>
        public DataSet blGetPURCH_REMDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PURCH_REM + SystemClass.General._EXPURCH_REM, pComp,TinFlag,false);
        }

        /// <summary>
        /// The COM pair is joined the same way, _PURCH_COM first and _EXPURCH_COM second.
        /// </summary>
        public DataSet blGetPURCH_COMDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PURCH_COM + SystemClass.General._EXPURCH_COM, pComp,TinFlag,false);
        }

        /// <summary>
        /// Unlike the MRP, REM and COM methods, the TR filter is one constant with nothing
        /// appended, so only _PURCH_TR reaches GetBillDetails.
        /// </summary>
        public DataSet blGetPURCH_TRDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PURCH_TR, pComp,TinFlag,false);
        }

        /// <summary>
        /// The _IS detail methods from here to blGetPIT_ISDTLFox each pass one SystemClass.General
        /// constant unchanged, with the same "PI" code and false flag. Adding another variant means
        /// copying this shape with a new constant.
        /// </summary>
        public DataSet blGetPIC_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PIC_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPIW_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PIW_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPIE_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PIE_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPIA_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PIA_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPIB_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PIB_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPIF_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PIF_IS, pComp,TinFlag,false);
        }


        /// <summary>
        /// This is the last of the single-constant IS variants under "PI"; its filter is _PIT_IS
        /// alone.
        /// </summary>
        public DataSet blGetPIT_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._PIT_IS, pComp,TinFlag,false);
        }

        /// <summary>
        /// Like TR and the IS variants, the FEX filter is a single constant rather than a
        /// concatenated pair.
        /// </summary>
        public DataSet blGetPURCH_FEXDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PURCH_FEX, pComp,TinFlag,false);
        }

        /// <summary>
        /// The net turnover methods from here through blGetNetInterPurchaseFox call
        /// GetTaxTypeWiseTurnover with a slash-joined code and true. That helper's argument order
        /// differs from GetBillDetails: the tax type comes second, right after the code, and no
        /// date format is passed.
        /// </summary>
        public DataSet blGetNetGrossSalesFox (DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            // The gross variant passes an empty string where the other net methods pass a
            // SystemClass.General constant; what that selects is decided inside
            // GetTaxTypeWiseTurnover. Trace: blGetNetGrossSalesFox(d1, d2, t, ...) becomes
            // GetTaxTypeWiseTurnover("SI/SR", "", d1, d2, pComp, t, true).
            return this.GetTaxTypeWiseTurnover ( "SI/SR","", DateFrom, DateUpto, pComp, TinFlag, true);
        }

        public DataSet blGetNetVatSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            // Net VAT sales filter on _SALES_VAT alone. The "SR" bill-detail VAT method instead
            // concatenates it with _EXSALES_VAT, so the two calls receive different tax-type
            // strings.
            return this.GetTaxTypeWiseTurnover ( "SI/SR", SystemClass.General._SALES_VAT, DateFrom, DateUpto, pComp, TinFlag, true);
        }

        public DataSet blGetNetMrpSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ("SI/SR", SystemClass.General._SALES_MRP , DateFrom, DateUpto, pComp, TinFlag, true);
        }

        public DataSet blGetNetRemSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ("SI/SR", SystemClass.General._SALES_REM, DateFrom, DateUpto, pComp, TinFlag, true);
        }

        /// <summary>
        /// Net inter sales use _SALES_IS, the same constant blGetSRSALES_ISDTLFox passes to
        /// GetBillDetails, so turnover and bill detail share one filter.
        /// </summary>
        public DataSet blGetNetInterSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "SI/SR", SystemClass.General._SALES_IS, DateFrom, DateUpto, pComp, TinFlag, true);
        }

        /// <summary>
        /// This is the purchase-side counterpart of blGetNetGrossSalesFox: code "PI/PR", an empty
        /// tax-type string and true.
        /// </summary>
        public DataSet blGetNetGrossPurchaseFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ("PI/PR", "", DateFrom, DateUpto, pComp, TinFlag, true);
        }

        /// <summary>
        /// The purchase net methods through blGetNetInterPurchaseFox use the _PURCH_ constants in
        /// the same order as the sales block: VAT, MRP, REM, then IS.
        /// </summary>
        public DataSet blGetNetVatPurchaseFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "PI/PR", SystemClass.General._PURCH_VAT, DateFrom, DateUpto, pComp, TinFlag, true);
        }
        public DataSet blGetNetMrpPurchaseFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "PI/PR", SystemClass.General._PURCH_MRP, DateFrom, DateUpto, pComp, TinFlag, true);
        }

        public DataSet blGetNetRemPurchaseFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "PI/PR", SystemClass.General._PURCH_REM, DateFrom, DateUpto, pComp, TinFlag, true);
        }

        public DataSet blGetNetInterPurchaseFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "PI/PR", SystemClass.General._PURCH_IS, DateFrom, DateUpto, pComp, TinFlag, true);
        }

        /// <summary>
        /// The return-only turnover methods from here through blGetInterPurchaseReturnFox use a
        /// single code, "SR" or "PR", so they pass false. Their constants match the net methods
        /// above. For example, blGetVatSalesReturnFox and blGetNetVatSalesFox both filter on
        /// _SALES_VAT and differ only in the code and the flag.
        /// </summary>
        public DataSet blGetVatSalesReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "SR", SystemClass.General._SALES_VAT, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetMrpSalesReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ("SR", SystemClass.General._SALES_MRP , DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetRemSalesReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "SR", SystemClass.General._SALES_REM, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetInterSalesReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "SR", SystemClass.General._SALES_IS, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        /// <summary>
        /// The purchase-return side switches the code to "PR" and the constants to the _PURCH_
        /// family, keeping the VAT, MRP, REM and IS order.
        /// </summary>
        public DataSet blGetVatPurchaseReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "PR", SystemClass.General._PURCH_VAT, DateFrom, DateUpto, pComp, TinFlag, false);
        }
        public DataSet blGetMrpPurchaseReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "PR", SystemClass.General._PURCH_MRP, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetRemPurchaseReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "PR", SystemClass.General._PURCH_REM, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetInterPurchaseReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover ( "PR", SystemClass.General._PURCH_IS, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        /// <summary>
        /// The bill-detail methods for "SR" mirror the "PI" block. VAT, MRP, REM and COM join a
        /// _SALES_ constant with its _EXSALES_ counterpart, while TR, IS, the SIx_IS variants and
        /// FEX pass one constant.
        /// </summary>
        public DataSet blGetSRSALES_VATDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto , objSystemDef.DateFormat, SystemClass.General._SALES_VAT + SystemClass.General._EXSALES_VAT, pComp,TinFlag,false);
        }

        public DataSet blGetSRSALES_MRPDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SALES_MRP + SystemClass.General._EXSALES_MRP, pComp,TinFlag,false);
        }

        public DataSet blGetSRSALES_REMDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SALES_REM + SystemClass.General._EXSALES_REM, pComp,TinFlag,false);
        }

        public DataSet blGetSRSALES_COMDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat,SystemClass.General._SALES_COM + SystemClass.General._EXSALES_COM, pComp,TinFlag,false);
        }

        public DataSet blGetSRSALES_TRDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SALES_TR, pComp,TinFlag,false);
        }

        /// <summary>
        /// This _SALES_IS filter is also used by blGetNetInterSalesFox and
        /// blGetInterSalesReturnFox, so the bill list here lines up with those turnover figures.
        /// </summary>
        public DataSet blGetSRSALES_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SALES_IS, pComp,TinFlag,false);
        }

        /// <summary>
        /// The SIx_IS variants from here to blGetSRSIT_ISDTLFox each narrow the "SR" bills to one
        /// constant; none is concatenated.
        /// </summary>
        public DataSet blGetSRSIC_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SIC_IS, pComp,TinFlag,false);
        }

        public DataSet blGetSRSIW_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SIW_IS, pComp,TinFlag,false);
        }

        public DataSet blGetSRSIE_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SIE_IS, pComp,TinFlag,false);
        }

        public DataSet blGetSRSIA_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SIA_IS, pComp,TinFlag,false);
        }

        public DataSet blGetSRSIB_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SIB_IS, pComp,TinFlag,false);
        }

        public DataSet blGetSRSIF_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SIF_IS, pComp,TinFlag,false);
        }

        public DataSet blGetSRSIT_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SIT_IS, pComp,TinFlag,false);
        }

        /// <summary>
        /// This is the last "SR" detail method; _SALES_FEX is passed alone, as _PURCH_FEX is under
        /// "PI".
        /// </summary>
        public DataSet blGetSRSALES_FEXDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._SALES_FEX, pComp,TinFlag,false);
        }

        /// <summary>
        /// The bill-detail methods for "PR" reuse the "PI" block's constants and change only the
        /// code. This block also opens with a VAT pair, _PURCH_VAT + _EXPURCH_VAT.
        /// </summary>
        public DataSet blGetPRPURCH_VATDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PURCH_VAT + SystemClass.General._EXPURCH_VAT, pComp,TinFlag,false);
        }

        public DataSet blGetPRPURCH_MRPDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PURCH_MRP + SystemClass.General._EXPURCH_MRP,  pComp, TinFlag, false);
        }

        public DataSet blGetPRPURCH_REMDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PURCH_REM + SystemClass.General._EXPURCH_REM, pComp,TinFlag,false);
        }

        public DataSet blGetPRPURCH_COMDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PURCH_COM + SystemClass.General._EXPURCH_COM, pComp,TinFlag,false);
        }

        public DataSet blGetPRPURCH_TRDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PURCH_TR, pComp,TinFlag,false);
        }

        /// <summary>
        /// The PR variants of the PIx_IS filters share their constants with the "PI" methods, so a
        /// change to one of these SystemClass.General values alters both blocks together.
        /// </summary>
        public DataSet blGetPRPIC_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PIC_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPRPIW_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PIW_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPRPIE_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PIE_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPRPIA_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PIA_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPRPIB_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PIB_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPRPIF_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PIF_IS, pComp,TinFlag,false);
        }

        public DataSet blGetPRPIT_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PIT_IS, pComp,TinFlag,false);
        }

        /// <summary>
        /// This closes the "PR" detail block, with _PURCH_FEX passed on its own and a false flag.
        /// </summary>
        public DataSet blGetPRPURCH_FEXDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, SystemClass.General._PURCH_FEX, pComp,TinFlag,false);
        }

        /// <summary>
        /// Category-wise detail forwards FKLocationID and LocationFilter but not pComp, unlike the
        /// turnover and bill methods. TinFlag is converted to a char with BrironexConvert.ToChar,
        /// while the other calls take it as a string. The caller supplies TaxTypeStr as the
        /// tax-type filter.
        /// </summary>
        public DataSet blGetPartyCatgWisePurchFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            // The single-code category methods use this seven-argument overload: code, TaxTypeStr,
            // the two dates, FKLocationID, LocationFilter, and then the converted TinFlag last,
            // with no boolean.
            return this.GetSuppCategoryWiseDetail("PI", TaxTypeStr, DateFrom, DateUpto, FKLocationID, LocationFilter, GeneralClass.BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyCatgWisePurchReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetSuppCategoryWiseDetail("PR", TaxTypeStr, DateFrom, DateUpto, FKLocationID, LocationFilter, GeneralClass.BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyCatgWiseNetPurchFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            // The net form uses a different overload of GetSuppCategoryWiseDetail, with an extra
            // true inserted between FKLocationID and LocationFilter. This matches the pattern that
            // slash-joined codes carry true.
            return this.GetSuppCategoryWiseDetail("PI/PR", TaxTypeStr, DateFrom, DateUpto, FKLocationID, true, LocationFilter, GeneralClass.BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyCatgWiseSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            // The sales category methods keep the seven-argument form, varying only the code ("SI"
            // here, "SR" next).
            return this.GetSuppCategoryWiseDetail("SI", TaxTypeStr, DateFrom, DateUpto, FKLocationID, LocationFilter, GeneralClass.BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyCatgWiseSalesReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetSuppCategoryWiseDetail("SR", TaxTypeStr, DateFrom, DateUpto, FKLocationID, LocationFilter, GeneralClass.BrironexConvert.ToChar(TinFlag));
        }

        public DataSet blGetPartyCatgWiseNetSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            // This uses the same eight-argument overload as blGetPartyCatgWiseNetPurchFox, with
            // code "SI/SR".
            return this.GetSuppCategoryWiseDetail("SI/SR", TaxTypeStr, DateFrom, DateUpto, FKLocationID, true, LocationFilter, GeneralClass.BrironexConvert.ToChar(TinFlag));
        }

        /// <summary>
        /// The party-wise methods from here through blGetPartyWiseNetSalesFox call
        /// GetSuppWiseDetail in the same order as GetTaxTypeWiseTurnover (code, tax type, dates,
        /// pComp, TinFlag, flag). They forward TaxTypeStr unchanged, and TinFlag stays a string
        /// here, unlike in the category-wise calls.
        /// </summary>
        public DataSet blGetPartyWisePurchFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetSuppWiseDetail("PI", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetPartyWisePurchReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetSuppWiseDetail("PR", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        /// <summary>
        /// Net purchases combine "PI/PR" with true, the party-wise counterpart of
        /// blGetTaxTypeWiseNetPurchFox.
        /// </summary>
        public DataSet blGetPartyWiseNetPurchFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetSuppWiseDetail("PI/PR", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, true);
        }

        public DataSet blGetPartyWiseSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetSuppWiseDetail("SI", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetPartyWiseSalesReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetSuppWiseDetail("SR", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, false);
        }
        /// <summary>
        /// Net sales pair "SI/SR" with true, the last party-wise variant.
        /// </summary>
        public DataSet blGetPartyWiseNetSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetSuppWiseDetail("SI/SR", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, true);
        }

        /// <summary>
        /// The tax-type-wise methods from here through blGetTaxTypeWiseNetPurchFox call the same
        /// helper as the fixed-constant turnover methods above, but take the filter from
        /// TaxTypeStr.
        /// </summary>
        public DataSet blGetTaxTypeWiseSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover("SI", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetTaxTypeWiseSalesReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            // Called with TaxTypeStr equal to _SALES_VAT, this makes exactly the call
            // blGetVatSalesReturnFox makes: GetTaxTypeWiseTurnover("SR", _SALES_VAT, dates, pComp,
            // TinFlag, false).
            return this.GetTaxTypeWiseTurnover("SR", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        /// <summary>
        /// Given _SALES_VAT as TaxTypeStr, this makes the same call as blGetNetVatSalesFox, since
        /// both pass "SI/SR" and true.
        /// </summary>
        public DataSet blGetTaxTypeWiseNetSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover("SI/SR", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, true);
        }

        /// <summary>
        /// The purchase side repeats the pattern with "PI", "PR" and "PI/PR"; only the net form
        /// passes true.
        /// </summary>
        public DataSet blGetTaxTypeWisePurchFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover("PI", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetTaxTypeWisePurchReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover("PR", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetTaxTypeWiseNetPurchFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetTaxTypeWiseTurnover("PI/PR", TaxTypeStr, DateFrom, DateUpto, pComp, TinFlag, true);
        }

        /// <summary>
        /// The bill-wise methods from here to the end call GetBillDetails with the caller's
        /// TaxTypeStr in place of a fixed or concatenated constant, still forwarding
        /// objSystemDef.DateFormat.
        /// </summary>
        public DataSet blGetBillWiseSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, false);
        }

        /// <summary>
        /// Passing _SALES_VAT + _EXSALES_VAT as TaxTypeStr makes the same call as
        /// blGetSRSALES_VATDTLFox, so a caller can build any of the fixed filters itself.
        /// </summary>
        public DataSet blGetBillWiseSalesReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, false);
        }

        /// <summary>
        /// The net bill-wise sales call passes "SI/SR" with true, the only sales bill-detail call
        /// here with a true flag.
        /// </summary>
        public DataSet blGetBillWiseNetSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("SI/SR", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, true);
        }

        /// <summary>
        /// With TaxTypeStr equal to _PURCH_MRP + _EXPURCH_MRP, this reproduces blGetPURCH_MRPDTLFox
        /// argument for argument.
        /// </summary>
        public DataSet blGetBillWisePurchFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, false);
        }

        public DataSet blGetBillWisePurchReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, false);
        }

        /// <summary>
        /// The final net form pairs "PI/PR" with true, like the other slash-joined calls in this
        /// file.
        /// </summary>
        public DataSet blGetBillWiseNetPurchFox(DateTime DateFrom, DateTime DateUpto, string TinFlag, long FKLocationID, string TaxTypeStr, DataTable LocationFilter, string pComp)
        {
            return this.GetBillDetails("PI/PR", DateFrom, DateUpto, objSystemDef.DateFormat, TaxTypeStr, pComp, TinFlag, true);
        }
    }
}
