/*
 * Defines plain data holders for firms, parties, products, stock, schemes, salesmen, outstanding
 * balances, invoices, orders, returns, payments, deliveries and settings. Each class is made only
 * of public get/set auto-properties, with no constructors, logic or validation. Several classes
 * are wrappers whose one property is a list of another class here, forming trees such as
 * OrderLists to Orders to POrderDetails, or UpdateOrder to ProcessedOrder to
 * ProcessedOrderDetails. No class keeps shared state or needs calls in a set order. A new instance
 * starts with null strings and lists and zero numbers until a caller fills it in.
 */
using System;
using System.Collections.Generic;

namespace BL.Utilities
{
    /// <summary>
    /// Holds the identity of one firm as three strings. Nothing ties FirmId here to the FirmId
    /// fields of the other classes, so any matching between them is left to callers.
    /// </summary>
    public class Firms
    {
        public String FirmId { get; set; }
        public String FirmName { get; set; }
        public String FirmCode { get; set; }
    }

    /// <summary>
    /// Holds one customer record flat, with address, tax, licence, credit, delivery and salesman
    /// data side by side. Every property is a string, so numeric values such as CreditDays and
    /// CreditLimit must be parsed by whoever needs them as numbers.
    /// </summary>
    public class Party
    {
        public String FirmId { get; set; }
        public String PartyName { get; set; }
        public String PartyCode { get; set; }
        public String DisplayPartyCode { get; set; }
        public String Address1 { get; set; }
        public String Address2 { get; set; }
        public String Area { get; set; }
        public String City { get; set; }
        public String Pincode { get; set; }
        public String Telephone { get; set; }
        public String MobileNumber { get; set; }
        public String Email { get; set; }
        public String CSTNumber { get; set; }
        public String GSTNumber { get; set; }
        public String LicenseNumber { get; set; }
        public String Category { get; set; }
        public String Locked { get; set; }
        public String SalesmanName { get; set; }
        public String SalesmanCode { get; set; }
        public String Group { get; set; }
        /// <summary>
        /// The expiry date is kept as a string, so no date format is enforced here, and comparing
        /// two such values as text only orders them correctly if they share one fixed sortable
        /// layout.
        /// </summary>
        public String DrugLicenseExpiryDate { get; set; }
        public String ContactPerson { get; set; }
        public String CreditDays { get; set; }
        public String CreditLimit { get; set; }
        public String DeliveryDays { get; set; }
        public String DeliveryTime { get; set; }
        public String DeliveryPersonName { get; set; }
        public String DeliveryPersonCode { get; set; }
        public String RouteName { get; set; }
        /// <summary>
        /// C# member names are case-sensitive, so these lower-case names are the exact names every
        /// caller must use. Adding a State or Pan property would create a separate member rather
        /// than clash.
        /// </summary>
        public String state { get; set; }
        public String pan { get; set; }
        public String LimitLocked { get; set; }
    }

    /// <summary>
    /// Mixes Decimal price and quantity fields with String packing and code fields. Unset Decimal
    /// values read as 0, so a product with no MRP assigned cannot be told apart from one whose MRP
    /// is really zero.
    /// </summary>
    public class Products
    {
        public String FirmId { get; set; }
        public String ProductName { get; set; }
        public String ProductCode { get; set; }
        public String Packing { get; set; }
        public String BoxPacking { get; set; }
        public String CasePacking { get; set; }
        /// <summary>
        /// Decimal keeps decimal fractions exactly. For example, 0.1 plus 0.2 equals 0.3 here,
        /// which the double fields of the invoice classes do not guarantee.
        /// </summary>
        public Decimal MRP { get; set; }
        public Decimal PTR { get; set; }
        public Decimal GSTPercentage { get; set; }
        public Decimal VPTR { get; set; }
        public Decimal PTS { get; set; }
        public String ManufacturerName { get; set; }
        public String ManufacturerCode { get; set; }
        public String CompanyName { get; set; }
        public String CompanyCode { get; set; }
        public String Contents { get; set; }
        public String Category { get; set; }
        public String Locked { get; set; }
        public Decimal PTRA { get; set; }
        public Decimal PTRB { get; set; }
        public Decimal PTRC { get; set; }
        public Decimal PTRD { get; set; }
        /// <summary>
        /// Minimum and maximum order quantities both default to 0, and nothing here checks that the
        /// minimum is at most the maximum.
        /// </summary>
        public Decimal MinOrderQty { get; set; }
        public Decimal MaxOrderQty { get; set; }
        public String HSNCode { get; set; }
        public Decimal TotalStock { get; set; }
        public String UPCCode { get; set; }
        public Decimal GSTPTR { get; set; }
    }

    /// <summary>
    /// Carries only the key pair of firm and product code plus a stock figure, a smaller shape than
    /// the TotalStock already present on Products.
    /// </summary>
    public class Stocks
    {
        public String FirmId { get; set; }
        public String ProductCode { get; set; }
        public Decimal TotalStock { get; set; }
    }

    /// <summary>
    /// Scheme values and their validity window are all strings. Any check that a date falls between
    /// SchemeFrom and SchemeUpto has to parse these first.
    /// </summary>
    public class Schemes
    {
        public String FirmId { get; set; }
        public String ProductCode { get; set; }
        public String Scheme { get; set; }
        public String SchemeFrom { get; set; }
        public String SchemeUpto { get; set; }
        public String PercentageScheme { get; set; }
    }

    public class Salesmans
    {
        public String FirmId { get; set; }
        public String SalesmanName { get; set; }
        public String SalesmanCode { get; set; }
        public String ContactNumber { get; set; }
        public String Type { get; set; }
        public String AreaName { get; set; }
    }

    /// <summary>
    /// Amounts use mixed types: InvoiceAmount and CreditNoteAmount are strings, while
    /// ReceivedAmount and TotalBalance are Decimal. Arithmetic across them needs parsing first, for
    /// example decimal.Parse of InvoiceAmount before subtracting ReceivedAmount.
    /// </summary>
    public class Outstandings
    {
        public String FirmId { get; set; }
        public String PartyCode { get; set; }
        public String InvoiceNo { get; set; }
        public String InvoiceDate { get; set; }
        public String InvoiceType { get; set; }
        public String InvoiceAmount { get; set; }
        public String PharmarackOrderNo { get; set; }
        public String CreditNoteAmount { get; set; }
        /// <summary>
        /// On a fresh instance this reads 0 while InvoiceAmount reads null, so a record that was
        /// never filled in looks fully unpaid rather than empty.
        /// </summary>
        public Decimal ReceivedAmount { get; set; }
        public Decimal TotalBalance { get; set; }
        public String Salesman { get; set; }
        public String Ageing { get; set; }
        public String CreditDays { get; set; }
        public String DueDate { get; set; }
        public String SalesmanCode { get; set; }
        public String StatementNumber { get; set; }
        public String StatementDate { get; set; }
        public String DeliveryMan { get; set; }
        public String DeliveryManCode { get; set; }
        public String Dispatchdatetime { get; set; }
    }

    /// <summary>
    /// The firm key is spelled FirmdId in this class, unlike FirmId in Party or Products. Code that
    /// sets or reads it must use this exact member name, and renaming it changes the name every
    /// caller compiles against.
    /// </summary>
    public class BatchDetails
    {
        public String FirmdId { get; set; }
        public String ProductCode { get; set; }
        public String BatchNo { get; set; }
        public String Expiry { get; set; }
        /// <summary>
        /// Prices and stock for a batch are strings here, although Products holds the same kinds of
        /// value as Decimal. Moving data between the two needs an explicit conversion.
        /// </summary>
        public String MRP { get; set; }
        public String PTR { get; set; }
        public String PTS { get; set; }
        public String PurchaseDate { get; set; }
        public String Scheme { get; set; }
        public String TotalStock { get; set; }
    }

    public class CreditNoteDetails
    {
        public String FirmdId { get; set; }
        public String PartyCode { get; set; }
        public String ProductCode { get; set; }
        public String PharmarackCreditNoteNo { get; set; }
        public String CreditNoteNumber { get; set; }
        public String CreditNoteDate { get; set; }
        public String Quantity { get; set; }
        public String Batchnumber { get; set; }
        public String MRP { get; set; }
        public String Expiry { get; set; }
        public String TotalAmount { get; set; }
    }

    /// <summary>
    /// One invoice header. Its amount fields are a mix of double, decimal and string.
    /// </summary>
    public class SInvoices
    {
        public String FirmId { get; set; }
        public String PartyCode { get; set; }
        public String InvoiceNo { get; set; }
        public String InvoiceDate { get; set; }
        public String PharmarackOrderNumber { get; set; }
        public double OverallDiscountPercent { get; set; }
        public String OverallDiscountAmount { get; set; }
        public double CreditNoteAmount { get; set; }
        /// <summary>
        /// InvoiceAmount is double and ReceivedAmount is decimal. C# allows no implicit conversion
        /// between the two, so an expression such as InvoiceAmount minus ReceivedAmount only
        /// compiles with an explicit cast on one side.
        /// </summary>
        public double InvoiceAmount { get; set; }
        public decimal ReceivedAmount { get; set; }
        public String OtherAjustmentAmount { get; set; }
    }

    /// <summary>
    /// One invoice line per product and batch. It repeats the header keys (firm, party, invoice
    /// number and date) so that each line can be matched to its SInvoices record without a parent
    /// reference.
    /// </summary>
    public class InvoiceDetails
    {
        public String FirmId { get; set; }
        public String PartyCode { get; set; }
        public String InvoiceNo { get; set; }
        public String InvoiceDate { get; set; }
        public String PharmarackOrderNumber { get; set; }
        public String ProductCode { get; set; }
        /// <summary>
        /// Rate and MRP are double, so a value such as 10.1 is stored as the nearest binary
        /// fraction. Sums of many lines can differ in the last digits from a decimal total.
        /// </summary>
        public double Rate { get; set; }
        public double MRP { get; set; }
        /// <summary>
        /// Quantity is decimal while Free is double, so adding paid and free units together also
        /// needs an explicit cast.
        /// </summary>
        public decimal TotalQuantity { get; set; }
        public double Free { get; set; }
        public String BatchNo { get; set; }
        public String Expiry { get; set; }
        public double ProductDiscountPercent { get; set; }
        public String ProductDiscountAmount { get; set; }
        /// <summary>
        /// Tax percents and amounts are strings. A tax total must parse each of the SGST, CGST and
        /// IGST pairs, and a null one has to be handled as absent.
        /// </summary>
        public String SGSTPercent { get; set; }
        public String SGSTAmount { get; set; }
        public String CGSTPercent { get; set; }
        public String CGSTAmount { get; set; }
        public String IGSTPercent { get; set; }
        public String IGSTAmount { get; set; }
        public String TotalProductAmount { get; set; }
    }

    /// <summary>
    /// Carries a status change for one order, keyed by firm and order number, with the upload date
    /// as text.
    /// </summary>
    public class UpdateOrderStatus
    {
        public String FirmId { get; set; }
        public String OrderNo { get; set; }
        public String Status { get; set; }
        public String UploadDate { get; set; }
    }

    /// <summary>
    /// Wrapper holding a batch of orders. The list starts as null, so a foreach over Orders on a
    /// new instance throws NullReferenceException until a list is assigned.
    /// </summary>
    public class OrderLists
    {
        public List<Orders> Orders { get; set; }
    }

    /// <summary>
    /// One incoming order header. Its line items live in OrderDetails, and each line refers to
    /// items through Item and ItemDetailId rather than by a product object.
    /// </summary>
    public class Orders
    {
        public String FirmId { get; set; }
        public String OrderNo { get; set; }
        public String PartyCode { get; set; }
        public String Remarks { get; set; }
        public String SalesmanCode { get; set; }
        public String OrderDate { get; set; }
        /// <summary>
        /// The list starts as null, not empty, so code that adds lines must create the list first.
        /// </summary>
        public List<POrderDetails> OrderDetails { get; set; }
    }

    public class POrderDetails
    {
        public String Item { get; set; }
        public String ItemDetailId { get; set; }
        /// <summary>
        /// Ordered and free quantities are strings. Callers must parse them before any total, and a
        /// null value fails with decimal.Parse.
        /// </summary>
        public String Qty { get; set; }
        public String Free { get; set; }
        public String ItemWiseRemarks { get; set; }
    }

    /// <summary>
    /// Wrapper for reporting processed orders. Its list property is named OrderDetails but holds
    /// ProcessedOrder headers, each of which has its own OrderDetails list of lines.
    /// </summary>
    public class UpdateOrder
    {
        public List<ProcessedOrder> OrderDetails { get; set; }
    }
    
    /// <summary>
    /// Records the outcome of one order, with the resulting invoice number and date. Lines are held
    /// in ProcessedOrderDetails, which pair the ordered quantity with the processed quantity and
    /// price.
    /// </summary>
    public class ProcessedOrder
    {
        public String FirmId { get; set; }
        public String OrderNo { get; set; }
        public String PartyCode { get; set; }
        public String Status { get; set; }
        public String InvoiceNo { get; set; }
        public String InvoiceDate { get; set; }
        public String OrderDate { get; set; }
        public List<ProcessedOrderDetails> OrderDetails { get; set; }
    }

    public class ProcessedOrderDetails
    {
        public String Item { get; set; }
        public String ItemDetailId { get; set; }
        /// <summary>
        /// OrderedQty and ProcessedQty are separate strings, so a partial fill shows as, for
        /// example, 10 ordered and 6 processed, leaving any shortfall for callers to work out.
        /// </summary>
        public String OrderedQty { get; set; }
        public String ProcessedQty { get; set; }
        public String ProcessedPTR { get; set; }
        public String ProcessedMRP { get; set; }
    }

    /// <summary>
    /// One product row of a stock and sales statement over the FromDate to ToDate window. Every
    /// property is a string, including stock, movement quantities and prices, so totals across rows
    /// need parsing.
    /// </summary>
    public class PHSalesAndStock
    {
        public String ProductName { get; set; }
        public String ProductCode { get; set; }
        public String DisplayProductCode { get; set; }
        public String Packing { get; set; }
        public String OpeningStock { get; set; }
        public String ClosingStock { get; set; }
        public String PurchaseQty { get; set; }
        public String SalesQty { get; set; }
        public String Division { get; set; }
        public String Type { get; set; }
        public String FromDate { get; set; }
        public String ToDate { get; set; }
        public String DivisionNickname { get; set; }
        public String DivisionProductCode { get; set; }
        public String Qty4MonthOlder { get; set; }
        public String AdjustedQuantity { get; set; }
        public String CompanyCode { get; set; }
        public String CompanyName { get; set; }
        public String UPC { get; set; }
        public String PTS { get; set; }
        public String PTR { get; set; }
        public String MRP { get; set; }
        public String BonusQty { get; set; }
        public String SalesReturn { get; set; }
        public String ExpiryIn { get; set; }
        public String GST { get; set; }
        public String HSNCode { get; set; }
        public String Receipts { get; set; }
        public String PurchaseReturn { get; set; }
        public String ExpiryOut { get; set; }
        public String InstitutionalSales { get; set; }
    }

    /// <summary>
    /// One sales register row per invoice and product. Retailer details are repeated on each row
    /// instead of referring to a Party.
    /// </summary>
    public class SalesRegister
    {
        public String FirmId { get; set; }
        public String PartyCode { get; set; }
        public String InvoiceNumber { get; set; }
        public String BillType { get; set; }
        public String ReturnBill { get; set; }
        public String OriginalInvoiceNumber { get; set; }
        public String TransactionDate { get; set; }
        public String CompanyProductName { get; set; }
        public String ProductCode { get; set; }
        public String ProductPacking { get; set; }
        public String Quantity { get; set; }
        public String ProductRate { get; set; }
        public String CompanyName { get; set; }
        public String DivisionName { get; set; }
        public String RetailerCode { get; set; }
        public String RetailerGSTNumber { get; set; }
        public String RetailerDLNumber { get; set; }
        public String RetailerName { get; set; }
        public String PinCode { get; set; }
        public String Address { get; set; }
    }

    /// <summary>
    /// One sales return line keyed by party, product and batch. The firm key uses the FirmdId
    /// spelling, the same as BatchDetails and CreditNoteDetails.
    /// </summary>
    public class SalesRtn
    {
        public String FirmdId { get; set; }
        public String PartyCode { get; set; }
        public String ProductCode { get; set; }
        public String PharmarackSalesReturnNumber { get; set; }
        public String PharmarackSalesReturnDate { get; set; }
        public String InvoiceNo { get; set; }
        public String InvoiceDate { get; set; }
        public String Quantity { get; set; }
        public String Batchnumber { get; set; }
        public String MRP { get; set; }
        public String ExpiryDate { get; set; }
        public String Remarks { get; set; }
        public String CreditNoteType { get; set; }
    }

    /// <summary>
    /// Status update for a sales return, identified by party and product code only, with no batch
    /// or return number among its fields.
    /// </summary>
    public class UpdateSalesReturnStatus
    {
        public String FirmdId { get; set; }
        public String PartyCode { get; set; }
        public String ProductCode { get; set; }
        public String UploadDate { get; set; }
        public String Status { get; set; }
    }

    /// <summary>
    /// One payment record. It holds a single InvoiceNumber and InvoiceId as well as an InvoiceDtl
    /// list, so a payment can describe either one invoice or several.
    /// </summary>
    public class PHPayment
    {
        public String FirmId { get; set; }
        public String PartyCode { get; set; }
        public String InvoiceNumber { get; set; }
        public String PharmarackTransactionId { get; set; }
        public String PharmarackTransactionDate { get; set; }
        public String PaidAmount { get; set; }
        public String PaymentMode { get; set; }
        public String TransactionId { get; set; }
        public String PaymentDate { get; set; }
        public String Remarks { get; set; }
        public String CreatedBy { get; set; }
        public String Status { get; set; }
        public String InvoiceId { get; set; }
        /// <summary>
        /// Starts as null, so code that reads the per-invoice breakdown must handle a payment with
        /// no list assigned.
        /// </summary>
        public List<InvoiceDtl> InvoiceDtl { get; set; }
    }

    public class InvoiceDtl
    {
        public String InvoiceId { get; set; }
        public String InvoiceDate { get; set; }
        public String InvoiceAmt { get; set; }
    }

    /// <summary>
    /// Sales movement grouped by pin code and batch. TranType is a free string, with no set of
    /// allowed values defined here.
    /// </summary>
    public class PHPincodeSales
    {
        public String PINCODE { get; set; }
        public String ProductCode { get; set; }
        public String Quantity { get; set; }
        public String FreeQuantity { get; set; }
        public String Batch { get; set; }
        public String ExpiryDate { get; set; }
        public String GST { get; set; }
        public String TranType { get; set; }
    }

    /// <summary>
    /// Flattened delivery row. Each product line repeats the party, invoice and delivery-assignment
    /// fields, so one invoice with three products yields three rows that share those values.
    /// </summary>
    public class PHDeliveryDetail
    {
        public String FirmId { get; set; }
        public String PartyCode { get; set; }
        public String PartyName { get; set; }
        public String Area { get; set; }
        public String Address { get; set; }
        public String ContactNumber { get; set; }
        public String PharmarackOrderNo { get; set; }
        public String InvoiceNo { get; set; }
        public String InvoiceDate { get; set; }
        public String ProductCode { get; set; }
        public String Rate { get; set; }
        public String MRP { get; set; }
        public String TotalQuantity { get; set; }
        public String Free { get; set; }
        public String BatchNo { get; set; }
        public String Expiry { get; set; }
        public String TotalInvoiceAmountGross { get; set; }
        public String TotalInvoiceAmountNet { get; set; }
        public String SalesmanCode { get; set; }
        public String DeliveryMan { get; set; }
        public String DeliveryManCode { get; set; }
        public String DeliveryAssignedDate { get; set; }
        public String DeliveryAssignedTime { get; set; }
        public String DeliveredDateAndTime { get; set; }
        public String InvoiceBarcode { get; set; }
    }

    public class PHDeliveryStatus
    {
        public String Partycode { get; set; }
        public String PartyName { get; set; }
        public String Remarks { get; set; }
        public String DeliveryStatus { get; set; }
        public String Deliveredby { get; set; }
        public String Deliverydate { get; set; }
        public String Deliverytime { get; set; }
        public String DeliveryId { get; set; }
        public String InvoiceNumber { get; set; }
    }

    /// <summary>
    /// Acknowledges one delivery status, keyed by DeliveryId and Partycode with an upload date.
    /// </summary>
    public class PHUpdateDeliveryStatus
    {
        public String DeliveryId { get; set; }
        public String Partycode { get; set; }
        public String UploadDate { get; set; }
    }

    /// <summary>
    /// Wrapper for a list of Features entries. Each entry is a named key with a value, description,
    /// status and group name, all as strings.
    /// </summary>
    public class PHSettings
    {
        public List<Features> Features { get; set; }
    }

    public class Features
    {
        public String keyname { get; set; }
        public String KeyValue { get; set; }
        public String KeyDescription { get; set; }
        public String Status { get; set; }
        public String GroupSettingName { get; set; }
    }

    /// <summary>
    /// One purchase order header. The lower-case property names orderNo, orderDate and orderDetails
    /// are the exact member names callers must use.
    /// </summary>
    public class PurOrders
    {
        public String DistributorERPPONumber { get; set; }
        public String Distributorcode { get; set; }
        public String orderNo { get; set; }
        public String orderDate { get; set; }
        public String OrderStatus { get; set; }
        public String PrincipalCode { get; set; }
        public String PrincipalName { get; set; }
        public String BilltoAddress { get; set; }
        public String ShiptoAddress { get; set; }
        /// <summary>
        /// The ordered total is a separate string and is not computed from the detail lines, so
        /// nothing here keeps it in step with the sum of the lines.
        /// </summary>
        public String TotalQuantityOrdered { get; set; }
        public List<PurOrdersDetails> orderDetails { get; set; }
    }

    public class PurOrdersDetails
    {
        public String SKU { get; set; }
        public String Unitqty { get; set; }
        public String UOM { get; set; }
        public String packing { get; set; }
        public String BoxPacking { get; set; }
        public String MRP { get; set; }
        public String Content { get; set; }
        public String Category { get; set; }
        public String MinOrderQty { get; set; }
        public String MaxOrderQty { get; set; }
        /// <summary>
        /// Quantities are split into BoxQuantity and Loose strings alongside Unitqty, with no
        /// conversion between them defined here.
        /// </summary>
        public String BoxQuantity { get; set; }
        public String Loose { get; set; }
    }

    /// <summary>
    /// Wrapper holding a list of PurOrders; the list is null until assigned.
    /// </summary>
    public class PurchaseOrders
    {
        public List<PurOrders> orders { get; set; }
    }

    /// <summary>
    /// One return order header with amounts, credit note data and dates, all as strings. Its lines
    /// sit in ReturnOrderDetails.
    /// </summary>
    public class ReturnOrder
    {
        public String ReturnOrderCode { get; set; }
        public String ReturnOrderDate { get; set; }
        public String DistributorCode { get; set; }
        public String ReturnOrderedAmount { get; set; }
        public String PrincipalCode { get; set; }
        public String PrincipalName { get; set; }
        public String ReturnOrderstatus { get; set; }
        public String ApprovedAmount { get; set; }
        public String CreditNoteDate { get; set; }
        public String CreditNoteAmount { get; set; }
        public String ReturnOrdersubmissionDate { get; set; }
        public String InvoiceReferenceNumber { get; set; }
        public String TotalTax { get; set; }
        public String InvoiceDate { get; set; }
        public String CreditNotenumber { get; set; }
        public String ValidatedDate { get; set; }
        public String CFACode { get; set; }
        public String Remarks { get; set; }
        public List<ReturnOrderDetail> ReturnOrderDetails { get; set; }
    }

    public class ReturnOrderDetail
    {
        public String SKUCode { get; set; }
        public String SKUQuantity { get; set; }
        public String MRP { get; set; }
        public String SKUApprovedAmount { get; set; }
        public String UOMofReturn { get; set; }
        public String BatchNo { get; set; }
        public String ProductName { get; set; }
        public String Packsize { get; set; }
        public String ReturnType { get; set; }
        public String ExpiryDate { get; set; }
    }

    /// <summary>
    /// Wrapper holding a list of ReturnOrder headers; like the other wrappers, its list is null on
    /// a new instance.
    /// </summary>
    public class ReturnOrdrs
    {
        public List<ReturnOrder> ReturnOrders { get; set; }
    }
}
