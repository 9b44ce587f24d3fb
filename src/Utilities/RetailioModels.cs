/*
 * Plain data classes with no behavior, holding customers, products, order confirmations, orders
 * and invoice balances as public properties. CustomerList, ProductList, OrderConfirmList and
 * InvoiceList each wrap their items in a list named data, while OrderList and OrderListWithReferBy
 * carry a success flag beside a list named orders. Nested lists link the parts: an order holds
 * orderItems, a confirmation holds bouncedItems, and an invoice record holds currentOutstanding
 * and pendingCreditnotes entries. Property names keep their lowercase first letters, so any
 * mapping by name must match that exact spelling.
 */
using System;
using System.Collections.Generic;

namespace BL.Utilities
{
    public class CustomerList
    {
        /// <summary>
        /// Nothing here creates the list, so it stays null until assigned; callers must set it
        /// before adding items.
        /// </summary>
        public List<CustomerRT> data { get; set; }
    }

    public class CustomerRT
    {
        public string name { get; set; }
        public string email { get; set; }
        public string contactPerson { get; set; }
        /// <summary>
        /// Stored as a long, so a leading zero or plus sign in the number cannot be kept.
        /// </summary>
        public long contactPersonMobileNumber { get; set; }
        public string distributorRetailerCode { get; set; }
        public string city { get; set; }
        public string addressText { get; set; }
        public bool isRetailerBlocked { get; set; }
        /// <summary>
        /// A separate property from isRetailerBlocked; nothing here keeps the two consistent.
        /// </summary>
        public string isRetailerBlocked_reason { get; set; }
        public bool isActive { get; set; }
        public string drugLicense { get; set; }
        public string gstin { get; set; }
        public string gstinStateCode { get; set; }
        public string gstinStatus { get; set; }
        public string panNumber { get; set; }
        public string gstinEffectiveDate { get; set; }
        public string salesmanid { get; set; }
        public string salesmanName { get; set; }
    }
    public class ProductList
    {
        public List<ProductRT> data { get; set; }
    }

    public class ProductRT
    {
        public string name { get; set; }
        public string manufacturerName { get; set; }
        public string Description { get; set; }
        public string hsnCode { get; set; }
        public string brand { get; set; }
        public string packForm { get; set; }
        public string packQuantity { get; set; }
        public string distributorItemCode { get; set; }
        /// <summary>
        /// mrp and ptr are decimal, while the amounts in InvoiceData are strings.
        /// </summary>
        public decimal mrp { get; set; }
        public decimal ptr { get; set; }
        public long stock { get; set; }
        public string scheme { get; set; }
        public bool isActive { get; set; }
        public string pack { get; set; }
        /// <summary>
        /// Nothing ties minSaleQty to maxSaleQty, so whoever fills them must keep the bounds in
        /// order.
        /// </summary>
        public long minSaleQty { get; set; }
        public long maxSaleQty { get; set; }
        public string box { get; set; }
    }
    public class OrderConfirmList
    {
        public List<OrderConfirmRT> data { get; set; }
    }
    public class OrderConfirmRT
    {
        public long uniqueId { get; set; }
        public string erpReferenceId { get; set; }
        public string orderStatus { get; set; }
        public string invoiceNumber { get; set; }
        public string reason { get; set; }
        /// <summary>
        /// Each entry pairs a distributorItemCode, the same key that ProductRT and orderItems use,
        /// with a bouncedQuantity.
        /// </summary>
        public List<bouncedItems> bouncedItems { get; set; }
    }
    public class bouncedItems
    {
        public string distributorItemCode { get; set; }
        public long bouncedQuantity { get; set; }
    }

    public class OrderList
    {
        public bool success { get; set; }
        public List<orders> orders { get; set; }
    }
    public class OrderListWithReferBy
    {
        public bool success { get; set; }
        /// <summary>
        /// Each entry is the derived type, so it also carries salesmanCode, which OrderList's
        /// entries lack.
        /// </summary>
        public List<orderswithreferby> orders { get; set; }
    }
    public class orders
    {
        public long uniqueId { get; set; }
        /// <summary>
        /// A DateTime here, while the invoice classes keep invDate, dueDate and creditNoteDate as
        /// strings.
        /// </summary>
        public DateTime orderDate { get; set; }
        public string orderStatus { get; set; }
        public int orderPriority { get; set; }
        public string distributorRetailerCode { get; set; }
        public List<orderItems> orderItems { get; set; }
        public string orderRemark { get; set; }

    }
    /// <summary>
    /// Inherits every orders property and adds only salesmanCode.
    /// </summary>
    public class orderswithreferby : orders
    {
        public string salesmanCode { get; set; }
    }
    public class orderItems
    {
        public string name { get; set; }
        public string distributorItemCode { get; set; }
        public long orderedQuantity { get; set; }
        public string orderItemRemark { get; set; }
    }

    public class InvoiceList
    {
        public List<InvoiceData> data { get; set; }
    }
    public class InvoiceData
    {
        public string customerCode { get; set; }
        /// <summary>
        /// All amounts in this class are strings, so they must be parsed before any arithmetic.
        /// </summary>
        public string creditLimit { get; set; }
        public string totalPendingCreditnotes { get; set; }
        public string totalOutstandingBills { get; set; }
        public String totalOutstandingAmount { get; set; }
        public List<currentOutstanding> currentOutstanding { get; set; }
        public List<pendingCreditnotes> pendingCreditnotes { get; set; }
    }
    public class currentOutstanding
    {
        public string invPrefix { get; set; }
        public string invoiceNumber { get; set; }
        /// <summary>
        /// A long here, but a string in pendingCreditnotes.
        /// </summary>
        public long ordered { get; set; }
        public string erpRefId { get; set; }
        public string invDate { get; set; }
        public string dueDate { get; set; }
        public string invAmt { get; set; }
        public string balAmt { get; set; }
        public string days { get; set; }
    }
    public class pendingCreditnotes
    {
        public string crntPrefix { get; set; }
        public string CreditNoteNumber { get; set; }
        public string ordered { get; set; }
        public string erpRefId { get; set; }
        public string creditNoteDate { get; set; }
        public string CreditNoteAmt { get; set; }
        public string days { get; set; }
    }



}
