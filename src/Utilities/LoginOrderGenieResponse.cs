/*
 * Plain data classes with only auto-properties and no behaviour, shaped as request and response
 * payloads. They cover login, customers, products with stock batches, stock lists, invoices,
 * outstanding invoices, deliveries, payments, salesmen, order confirmations and orders with detail
 * lines. Wrapper classes such as CustomerMasterList, ProductMasterList, StockList, DeliveryList,
 * Payment and OrderOGList each hold one list of the matching record class, so a payload is read or
 * built by filling that list. Many dates, quantities and amounts are plain strings, so any parsing
 * or formatting is left to the code that fills or reads them.
 */
using System;
using System.Collections.Generic;

namespace BL.Utilities
{
    /// <summary>
    /// Login request body that carries only an email and a password as strings.
    /// </summary>
    public class LoginOrderGenie
    {
        public string email { get; set; }
        public string password { get; set; }

    }
    /// <summary>
    /// Login result that holds a token and a ClientID, both as strings. Other classes here carry
    /// client IDs as long, so this ClientID needs converting before it can be compared with them.
    /// </summary>
    public class LoginResposeOG
    {
        public string token { get; set; }
        public string ClientID { get; set; }

    }
    public class CustomerMasterList
    {
        /// <summary>
        /// Like every list property in this file, this one is null until it is assigned, so readers
        /// must check it before enumerating.
        /// </summary>
        public List<CustomerMasterOG> ERPChemists { get; set; }
    }

    /// <summary>
    /// One customer record, with identity, address, licence, GST and credit data.
    /// </summary>
    public class CustomerMasterOG
    {
        public long StockistID { get; set; }

        public string Chemist_Name { get; set; }

        public string Chemist_Legal_Name { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ChemistCode { get; set; }

        public string MobileNo { get; set; }

        public string DLNumber { get; set; }

        public string Pincode { get; set; }

        public string Tel_No { get; set; }

        public string email { get; set; }

        /// <summary>
        /// The expiry is kept as text, so its date format is whatever the filling code supplies.
        /// </summary>
        public string DLExpiry { get; set; }

        /// <summary>
        /// creditDays is a count of days, while allowCredit below is an Int32 flag rather than a
        /// bool.
        /// </summary>
        public Int32 creditDays { get; set; }
        public decimal creditLimit { get; set; }
        public Int32 allowCredit { get; set; }

        public string GSTNumber { get; set; }
        /// <summary>
        /// outstandingBal is a decimal amount, and isBlocked is an Int32 flag like allowCredit.
        /// </summary>
        public decimal outstandingBal { get; set; }
        public Int32 isBlocked { get; set; }
    }

    public class ProductMasterList
    {
        public List<ProductMasterOG> ERP_Products { get; set; }
    }
    /// <summary>
    /// One product record, with PTS, PTR and MRP prices as decimals and Active as a bool.
    /// </summary>
    public class ProductMasterOG
    {
        public long Stockist_Client_ID { get; set; }

        public string Stk_Prod_code { get; set; }

        public string Stk_Prod_desc { get; set; }

        public string Manufacturer { get; set; }

        public string Packsize { get; set; }

        public decimal PTS { get; set; }

        public decimal PTR { get; set; }

        public decimal MRP { get; set; }

        public string Narco_Product_limit { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// stock is a single StockMasterList object, not a collection, despite the type name, so a
        /// product carries at most one batch.
        /// </summary>
        public StockMasterList stock { get; set; } 
    }
    /// <summary>
    /// One stock batch, with quantity, expiry and prices. The scheme fields are free text, and
    /// MinQty and MaxQty are decimals.
    /// </summary>
    public class StockMasterList
    {
        public string Batch_No { get; set; }

        public decimal Qty { get; set; }

        public string Expiry_Date { get; set; }

        public decimal Rate { get; set; }

        public decimal CP { get; set; }

        public decimal PTR { get; set; }

        public long Client_ID { get; set; }

        public decimal MRP { get; set; }
        public string Scheme { get; set; }
        public string PercentScheme { get; set; }
        public string HalfScheme { get; set; }
        public decimal MinQty { get; set; }
        public decimal MaxQty { get; set; }
    }
    public class StockList
    {
        public List<StockOG> Stockist_Stock_Temp { get; set; }
    }
    /// <summary>
    /// One stock row. Here Active is an int, unlike the bool in ProductMasterOG, and the created
    /// and modified dates are strings.
    /// </summary>
    public class StockOG
    {
        public string Product_Code { get; set; }

        public string Batch_No { get; set; }

        public long Client_ID { get; set; }

        public decimal Qty { get; set; }

        public string MFG_Date { get; set; }

        public string Expiry_Date { get; set; }

        public decimal Rate { get; set; }

        public decimal CP { get; set; }

        public decimal PTR { get; set; }

        public decimal MRP { get; set; }

        public long CreatedBy { get; set; }
        public string Createdon { get; set; }
        public long ModifiedBy { get; set; }
        public string Modifiedon { get; set; }
        public string Packsize { get; set; }
        public string Vendor_Batch_No { get; set; }
        public string Batch_ID { get; set; }
        public int Active { get; set; }
    }

    /// <summary>
    /// Invoice payload made of three separate lists. Headers and item lines both carry InvoiceNo,
    /// which is the only field they share, so it is what relates an item to its header.
    /// </summary>
    public class InvoiceDetailsList
    {
        public List<InvoiceDetailsOG> InvoiceDetails { get; set; }

        public List<InvoiceItemDetailsOG> InvoiceItemDetails { get; set; }

        public List<InvoiceItemPricingTermsOG> InvoiceItemPricingTerms { get; set; }
    }

    public class InvoiceDetailsOG
    {
        public string InvoiceNo { get; set; }

        public long StockistID { get; set; }

        public string ERPChemistID { get; set; }
        public int isOgInvoice { get; set; }

        public string InvoiceDate { get; set; }

        public string OrderID { get; set; }

        public int Status { get; set; }

        public string CreatedOn { get; set; }

        public long CreatedBy { get; set; }

        public string Remark { get; set; }

        public decimal TotalAmount { get; set; }

        public decimal TotalDiscount { get; set; }

        public decimal NetAmount { get; set; }
    }

    public class InvoiceItemDetailsOG
    {
        public string InvoiceNo { get; set; }

        public string Invoice_ItemNo { get; set; }

        public string Doc_item_No { get; set; }

        public string Stk_Prod_code { get; set; }

        public decimal Price { get; set; }

        public decimal MRP { get; set; }
        public decimal PTR { get; set; }

        public string Packsize { get; set; }

        public decimal Tax { get; set; }

        public decimal Qty { get; set; }

        public string Remark { get; set; }

        public string BatchNo { get; set; }

        public string ExpiryDate { get; set; }
        public string Vendor_Batch_no { get; set; }
        public string CreatedOn { get; set; }

        public long CreatedBy { get; set; }

    }
    /// <summary>
    /// Has no properties, so each entry in InvoiceItemPricingTerms carries no data.
    /// </summary>
    public class InvoiceItemPricingTermsOG
    {
    }
    /// <summary>
    /// Outstanding invoices for one stockist, identified by ERP name, stockist ID and user name.
    /// </summary>
    public class InvoiceOutstanding
    {
        public string ERPName { get; set; }
        public long StockistID { get; set; }
        public string Username { get; set; }
        public List<InvoiceDetailsIO> InvoiceDetails { get; set; }
    }

    public class InvoiceDetailsIO
    {
        public long Id { get; set; }
        public string UserId { get; set; }
        public string CustomerCode { get; set; }
        public String DocumentNumber { get; set; }
        public String DocumentDate { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// AdjustedAmount is a string, while Amount and PendingAmount are decimals, so arithmetic
        /// across them needs a conversion first.
        /// </summary>
        public string AdjustedAmount { get; set; }
        public decimal PendingAmount { get; set; }
        public String DueDate { get; set; }
        public String Remarks { get; set; }
        public string LastUpdated { get; set; }
        public string Hash { get; set; }
        public string WorkspaceId { get; set; }
    }

    public class DeliveryList
    {
        public List<DeliveryOG> Delivery { get; set; }
    }

    /// <summary>
    /// One delivery document. It links a stockist, chemist, salesman and invoice number, and holds
    /// a package count and a status text.
    /// </summary>
    public class DeliveryOG
    {
        public long StockistID { get; set; }
        public string Delivery_doc_no { get; set; }
        public long ErpchemistID { get; set; }
        public Int32 Package_count { get; set; }
        public string DeliveryStatus { get; set; }
        public long ErpsalesmanID { get; set; }
        public String Delivery_date { get; set; }
        public String Invoice_no { get; set; }
    }

    public class Payment
    {
        public List<PaymentHeader> PaymentHeader { get; set; }

    }
    /// <summary>
    /// One payment with its mode, cheque and bank details. PaymentByInvoie lists the invoices it is
    /// applied to.
    /// </summary>
    public class PaymentHeader
    {
        public long Stockist_Client_ID { get; set; }
        public long ERP_Chemist_ID { get; set; }
        public long EPR_PaymentID { get; set; }
        public string Narration { get; set; }

        public long PaymodeId { get; set; }
        public string PaymodeDesc { get; set; }
        public string Chq_No { get; set; }
        public string Chq_Date { get; set; }
        public decimal Amount { get; set; }

        public string BankName { get; set; }
        public string BankAddress { get; set; }

    public List<PaymentByInvoice> PaymentByInvoie { get; set; }
    }
    /// <summary>
    /// One invoice allocation of a payment. It repeats Stockist_Client_ID and EPR_PaymentID from
    /// its header and has no amount field.
    /// </summary>
    public class PaymentByInvoice
    {
        public long Stockist_Client_ID { get; set; }
        public long EPR_PaymentID { get; set; }
        public string Invoice_No { get; set; }
        public string Doc_No { get; set; }
        public string Doc_Date { get; set; }



    }
    /// <summary>
    /// Despite the name, a single salesman or user record. ClientID is a long while UserID and
    /// ERPSalesmanID are strings, and Active is an Int32 flag.
    /// </summary>
    public class SalesmanList
    {
        public string Login_Name { get; set; }
        public string UserName { get; set; }
        public string password { get; set; }
        public string Full_Name { get; set; }
        public string Mobile_No { get; set; }
        public string email { get; set; }
        public string ERPSalesmanID { get; set; }

        public decimal Latitude { get; set; }

        public decimal Longitude { get; set; }
        public Int32 Active { get; set; }
        public string ProfileImage { get; set; }

        public string role { get; set; }

        public string Role_ID { get; set; }

        public string UserTasks { get; set; }
        public string UserID { get; set; }
        public string ClientName { get; set; }
        public long ClientID { get; set; }

    }
    /// <summary>
    /// Order status update, keyed by Transaction_No and Stockist_Client_id.
    /// </summary>
    public class OrderConfirm
    {
        public long Transaction_No { get; set; }
        public long Stockist_Client_id { get; set; }
        public Int32 Status { get; set; }
    }
    public class OrderOGList
    {
        public List<OrderOG> SaleO { get; set; }        
    }
    /// <summary>
    /// Order header. Items and Amount are strings, while Status, IsDownloaded and notification_flag
    /// are Int32 values.
    /// </summary>
    public class OrderOG
    {
        public long Transaction_No { get; set; }
        public string Doc_Date { get; set; }

        public string DOC_NO { get; set; }

        public long Client_ID { get; set; }

        public long Stockist_Client_id { get; set; }        

        public string Remarks { get; set; }

        public string CreatedBy { get; set; }
        public string Createdon { get; set; }
        public string ModifiedBy { get; set; }
        public string Modifiedon { get; set; }
        public string Invoice_no { get; set; }
        public string Invoice_Date { get; set; }
        public string Items { get; set; }
        public string Amount { get; set; }
        public Int32 Status { get; set; }
        public Int32 IsDownloaded { get; set; }
        public string Description { get; set; }
        public string Comments { get; set; }
        public string Deliveryoption { get; set; }
        
        public Int32 notification_flag { get; set; }
        public string subStkID { get; set; }
        public string warehouseID { get; set; }
        public string supStkID { get; set; }
        public string OGOrderDate { get; set; }
        public string RefOrderID { get; set; }
        public string ERPChemistID { get; set; }

        /// <summary>
        /// Detail lines of the order. Each line repeats Transaction_No, which ties it back to this
        /// header.
        /// </summary>
        public List<OrderDetails> OrderDetails { get; set; }

    }
    /// <summary>
    /// One order line. Quantity, rate, price and cost fields are strings, CretedBy is a long and
    /// ModifiedBy is a string.
    /// </summary>
    public class OrderDetails
    {
        public long Transaction_No { get; set; }

        public string Doc_item_No { get; set; }

        public long Product_ID { get; set; }

        public string Qty { get; set; }

        public string UOM { get; set; }

        public string Rate { get; set; }

        public string Price { get; set; }

        public string LandedCost { get; set; }

        public string CP { get; set; }

        public string MRP { get; set; }

        public long CretedBy { get; set; }
        public string Createdon { get; set; }
        public string ModifiedBy { get; set; }
        public string Modifiedon { get; set; }
        public string RCVD_QTY { get; set; }
        public string Delivery_Ind { get; set; }
        public string Invoice_no { get; set; }
        public string Invoice_Date { get; set; }
        public string Remarks { get; set; }
        public string OrderStatus { get; set; }

        public string Packsize { get; set; }

        public string Scheme { get; set; }    
        public string NotInvoiceNotify { get; set; }
        public string salesman { get; set; }
        public string LoginName { get; set; }
        public string Stk_Prod_code { get; set; }
        public string Stk_Prod_desc { get; set; }
    }
}
