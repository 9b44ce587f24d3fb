/*
 * Plain data holders with no logic: customer, product, sales-transaction and price records, a
 * two-part sales-and-stock document, and token and output responses. Every property except the two
 * lists in SalesAndStock is a string with no default, so dates, quantities, prices and tax rates
 * go in and out unparsed and unvalidated, and any conversion happens outside these types.
 * SalesAndStock joins SalesAndStockList header rows with SalesAndStockTransaction rows. Several
 * records carry the same code properties, such as STK_CODE, CUST_CODE and PROD_CODE.
 */
using System.Collections.Generic;

namespace BL.Utilities
{
    /// <summary>
    /// The stock code property is spelled STK_Code here, while the other classes use STK_CODE, and
    /// C# member names are case-sensitive.
    /// </summary>
    public class CustomerMaster
    {
        public string STK_Code { get; set; }

        public string CUST_CODE { get; set; }

        public string CUST_NAME { get; set; }

        public string CUST_ADD { get; set; }

        public string CUST_ADD1 { get; set; }

        public string CUST_ADD2 { get; set; }

        public string CITY { get; set; }

        public string STATE { get; set; }

        public string ZIP { get; set; }

        public string TEL { get; set; }
        public string DL_NUMBER { get; set; }
        public string GSTIN { get; set; }
    }

    /// <summary>
    /// PTS, PTR and MRP are held as text, so comparing or summing them needs parsing first;
    /// compared as strings, "100" sorts before "90".
    /// </summary>
    public class ProductMaster
    {
        public string STK_CODE { get; set; }

        public string COMP_CODE { get; set; }

        public string COMP_NAME { get; set; }

        public string PROD_CODE { get; set; }

        public string PROD_NAME { get; set; }

        public string PACK_NAME { get; set; }

        public string PTS { get; set; }

        public string PTR { get; set; }

        public string MRP { get; set; }

        public string HSNCODE { get; set; }
        public string GST { get; set; }
        public string IMS_IUC { get; set; }
    }
   
    /// <summary>
    /// TRAN_DATE and EXP_DATE are free-form strings with no format enforced here, so every caller
    /// that parses them must agree on one.
    /// </summary>
    public class SalesTransaction
    {
        public string STK_CODE { get; set; }

        public string CUST_CODE { get; set; }

        public string PROD_CODE { get; set; }

        public string TRAN_DATE { get; set; }

        public string INV_NUM { get; set; }

        public string BATCH_NUM { get; set; }

        public string EXP_DATE { get; set; }

        public string QTY { get; set; }

        public string FREE_UNITS { get; set; }

        public string DISCOUNTS { get; set; }

        public string SALE_PRICE { get; set; }

        public string GST { get; set; }

        public string TRAN_TYPE { get; set; }
    }
    public class PriceData
    {
        public string STK_CODE { get; set; }
        public string Inv_Date { get; set; }

        public string Prod_Code { get; set; }

        public string Prod_Name { get; set; }
        public string Pack_Size { get; set; }

        public string Comp_Name { get; set; }
        public string Comp_Code { get; set; }
        public string BatchNum { get; set; }

        public string Exp_Date { get; set; }

        public string PTS { get; set; }
        public string PTR { get; set; }

        public string MRP { get; set; }

        public string GST { get; set; }
    }
    public class SalesAndStock
    {
        /// <summary>
        /// Both lists start as null because the auto-properties have no initializer, so code that
        /// adds rows must create the lists first.
        /// </summary>
        public List<SalesAndStockList> header { get; set; }
        public List<SalesAndStockTransaction> transaction { get; set; }

    }
    public class SalesAndStockList
    {
        public string RECORD_TYPE { get; set; }

        public string DOCUMENT_VERSION { get; set; }

        public string SUPPLIER_CODE  { get; set; }

        public string SS_GEN_DATE { get; set; }

        public string PERIOD_START_DATE { get; set; }

        public string PERIOD_END_DATE { get; set; }
        public string SOURCE_ID { get; set; }
        public string CREATED_DATE { get; set; }

        public string CREATED_TIME { get; set; }
    }
    public class SalesAndStockTransaction
    {
        public string RECORD_TYPE { get; set; }
        public string prod_code { get; set; }

        public string Product_IUC { get; set; }

        public string IMS_COMPANY_CODE { get; set; }

        public string PRODUCT_NAME { get; set; }

        public string BATCH_NUMBER { get; set; }

        public string EXPIRY_DATE { get; set; }

        /// <summary>
        /// The stock columns are strings, so any arithmetic across opening stock, movements and
        /// closing stock must parse each value first.
        /// </summary>
        public string OPENING_STOCK { get; set; }

        public string GOODS_RECEIVED { get; set; }
        public string GOODS_RECEIVED_FREE { get; set; }

        public string PURCHASE_RETURN { get; set; }
        public string PURCHASE_RETURN_FREE { get; set; }

        public string SECONDARY_SALES { get; set; }

        public string SECONDARY_SALES_FREE { get; set; }

        public string SALES_RETURN { get; set; }

        public string SALES_RETURN_FREE { get; set; }
        public string ADJUSTMENTS { get; set; }

        public string CLOSING_STOCK { get; set; }
    }
    public class LoginResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        /// <summary>
        /// expires_in is a string, so a numeric lifetime must be parsed before it can be added to a
        /// time.
        /// </summary>
        public string expires_in { get; set; }
    }
    public class Response
    {
        public string Output { get; set; }
    }
}
