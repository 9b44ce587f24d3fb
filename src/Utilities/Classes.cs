/*
 * Defines plain data-carrying classes that have only auto-implemented properties and no behavior.
 * They fall into three regions: API download shapes (product, stock, scheme offer, outstanding
 * document, ledger row), API uploadable shapes (orders, invoices, delivery sheet, with list
 * wrappers for the order and invoice download forms) and an iOrder status/message response.
 * Nothing here validates or derives values, so unset numbers stay at zero, strings and lists at
 * null, DateTime at MinValue and Guid at Empty. The paired order and invoice classes differ in
 * field sets and in whether dates are strings or DateTime, so the two sides are not
 * interchangeable.
 */
#region Imports
using System;
using System.Collections.Generic;
using GeneralClass;
using BrironexDataControls.DataSets;
using BL.Main;
#endregion

namespace BL.Utilities
{
    #region API Download Classes

    /// <summary>
    /// Full product record: identity, pack sizes as text, company and division names, prices and
    /// tax rate as doubles, plus stock and a discount range. No rule ties MinDiscount to
    /// MaxDiscount, so callers must check their order themselves.
    /// </summary>
    public class Product
    {
        public string ProductCode { get; set; }
        public string FavCode { get; set; }
        public string ProductName { get; set; }
        public string ProductPack { get; set; }
        public string BoxPack { get; set; }
        public string CasePack { get; set; }
        public string CompanyCode { get; set; }
        public string DivisionCode { get; set; }
        public string CompanyName { get; set; }
        public string DivisionName { get; set; }
        public string GenericName { get; set; }
        public string ProductCategory { get; set; }
        public double PTS { get; set; }
        public double PTR { get; set; }
        public double MRP { get; set; }
        public string HSN { get; set; }
        public double GST { get; set; }
        public double Closing { get; set; }
        public double MinDiscount { get; set; }
        public double MaxDiscount { get; set; }
    }

    /// <summary>
    /// Holds just the product code and Closing, a subset of Product with matching names and types,
    /// so a closing value can be copied across by matching ProductCode.
    /// </summary>
    public class Stock
    {
        public string ProductCode { get; set; }
        public double Closing { get; set; }
    }

    /// <summary>
    /// Scheme dates are plain strings here, so their format is whatever the sender used; nothing
    /// parses SchemeStartDate or orders it against SchemeExpiryDate.
    /// </summary>
    public class SchemeOffer
    {
        public string ProductCode { get; set; }
        public double Quantity { get; set; }
        public double FreeQuantity { get; set; }
        public double MinQuantity { get; set; }
        public float SchemePercentage { get; set; }
        public string SchemeStartDate { get; set; }
        public string SchemeExpiryDate { get; set; }
    }

    /// <summary>
    /// Amount, AdjustedAmount and PendingAmount are stored separately, and nothing enforces
    /// PendingAmount = Amount - AdjustedAmount. For example, 1000 with 400 adjusted reads as 600
    /// pending only if the source sends 600.
    /// </summary>
    public class Outstanding
    {
        public string CompanionCode { get; set; }
        public string CompanionId { get; set; }
        public string DocumentNumber { get; set; }
        public string DocumentDate { get; set; }
        public double Amount { get; set; }
        public double AdjustedAmount { get; set; }
        public double PendingAmount { get; set; }
        public string DueDate { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Balance is a stored value, not derived here from DbAmount and CRAmount.
    /// </summary>
    public class Ledger
    {
        public string CompanionCode { get; set; }
        public string CompanionId { get; set; }
        public string Date { get; set; }
        public double DbAmount { get; set; }
        public double CRAmount { get; set; }
        public double Balance { get; set; }
        public string Remarks { get; set; }
    }

    #endregion

    #region API Uploadables

    /// <summary>
    /// Outgoing order line: OrderDate is a string and the supplier is identified by id and GSTIN,
    /// whereas OrdersDownload uses DateTime and buyer fields, so converting between them needs date
    /// formatting and field remapping.
    /// </summary>
    public class OrdersUpload
    {
        public string SupplierId { get; set; }
        public string SupplierGSTIN { get; set; }
        public string OrderNumber { get; set; }
        public string OrderDate { get; set; }
        public string SupplierProductCode { get; set; }
        public string BuyerProductCode { get; set; }
        public string BuyerProductName { get; set; }
        public string BuyerProductPack { get; set; }
        public double Quantity { get; set; }
        public double FreeQuantity { get; set; }
        public double SchemePercentage { get; set; }
        public double DiscountPercentage { get; set; }
        public string DeliveryMode { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Wrapper whose SaleO property holds the order lines; the empty constructor leaves SaleO null,
    /// so readers must null-check before iterating.
    /// </summary>
    public class OrdersDownloadList
    {
        public List<OrdersDownload> SaleO { get; set; }
        public OrdersDownloadList()
        {
        }
    }

    /// <summary>
    /// Received order line: it adds source, buyer identity, OrderSeq, IsHalfScheme, MRP/PTR and
    /// receipt tracking to the upload fields, with OrderDate and ReceivedOn as DateTime instead of
    /// strings.
    /// </summary>
    public class OrdersDownload
    {
        public string Source { get; set; }
        public string BuyerId { get; set; }
        public string BuyerCode { get; set; }
        public long OrderSeq { get; set; }
        public string OrderNumber { get; set; }
        public DateTime OrderDate { get; set; }
        public string SupplierProductCode { get; set; }
        public string BuyerProductCode { get; set; }
        public string BuyerProductName { get; set; }
        public string BuyerProductPack { get; set; }
        public double Quantity { get; set; }
        public double FreeQuantity { get; set; }
        public double SchemePercentage { get; set; }
        public double DiscountPercentage { get; set; }
        public bool IsHalfScheme { get; set; }
        public double MRP { get; set; }
        public double PTR { get; set; }
        public string OrderBy { get; set; }
        public DateTime ReceivedOn { get; set; }
        public Guid BatchId { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Invoice line with rate/amount pairs for discounts, schemes and each tax (SGST, CGST, IGST,
    /// Cess). The class stores both sides of each pair and recomputes none, so an amount can
    /// disagree with its rate unless the producer keeps them consistent.
    /// </summary>
    public class Invoice
    {
        public string BillNumber { get; set; }
        public string BillDate { get; set; }
        public string BuyerId { get; set; }
        public string BuyerCode { get; set; }
        public string BuyerGSTIN { get; set; }
        public string BuyerProductCode { get; set; }
        public string SupplierProductCode { get; set; }
        public string SupplierProductName { get; set; }
        public string SupplierProductPack { get; set; }
        public string CompanyName { get; set; }
        public double MRP { get; set; }
        public string Batch { get; set; }
        public string Expiry { get; set; }
        public double Quantity { get; set; }
        public double FreeQuantity { get; set; }
        public double Rate { get; set; }
        public double Amount { get; set; }
        public double Discount { get; set; }
        public double DiscountAmount { get; set; }
        public double AddlScheme { get; set; }
        public double AddlSchemeAmount { get; set; }
        public double AddlDiscount { get; set; }
        public double AddlDiscountAmount { get; set; }
        public double DeductableBeforeDiscount { get; set; }
        public double TaxableAmount { get; set; }
        public double SGST { get; set; }
        public double SGSTAmount { get; set; }
        public double CGST { get; set; }
        public double CGSTAmount { get; set; }
        public double IGST { get; set; }
        public double IGSTAmount { get; set; }
        public double Cess { get; set; }
        public double CessAmount { get; set; }
        public string HSN { get; set; }
        public double BaseSchemeQuantity { get; set; }
        public double BaseSchemeFreeQuantity { get; set; }
        public string PaymentDueDate { get; set; }
        public string OrderNumber { get; set; }
        public string OrderDate { get; set; }
        public string OrderSource { get; set; }
        public string BarCode { get; set; }
        public string Remarks { get; set; }
        public double NetInvoiceAmount { get; set; }
    }

    /// <summary>
    /// InvoiceO stays null until assigned, as nothing initializes it.
    /// </summary>
    public class InvoiceDownloadList
    {
        public List<Invoices> InvoiceO { get; set; }
    }

    /// <summary>
    /// Received-invoice counterpart of Invoice: it identifies the supplier by SupplierId instead of
    /// buyer fields, makes Expiry a DateTime, drops HSN and OrderDate, and adds ReceivedOn and
    /// BatchId.
    /// </summary>
    public class Invoices
    {
        public string BillNumber { get; set; }
        public string BillDate { get; set; }
        public string SupplierId { get; set; }
        public string BuyerProductCode { get; set; }
        public string SupplierProductCode { get; set; }
        public string SupplierProductName { get; set; }
        public string SupplierProductPack { get; set; }
        public string CompanyName { get; set; }
        public double MRP { get; set; }
        public string Batch { get; set; }
        public DateTime Expiry { get; set; }
        public double Quantity { get; set; }
        public double FreeQuantity { get; set; }
        public double Rate { get; set; }
        public double Amount { get; set; }
        public double Discount { get; set; }
        public double DiscountAmount { get; set; }
        public double AddlScheme { get; set; }
        public double AddlSchemeAmount { get; set; }
        public double AddlDiscount { get; set; }
        public double AddlDiscountAmount { get; set; }
        public double DeductableBeforeDiscount { get; set; }
        public double TaxableAmount { get; set; }
        public double SGST { get; set; }
        public double SGSTAmount { get; set; }
        public double CGST { get; set; }
        public double CGSTAmount { get; set; }
        public double IGST { get; set; }
        public double IGSTAmount { get; set; }
        public double Cess { get; set; }
        public double CessAmount { get; set; }
        public double BaseSchemeQuantity { get; set; }
        public double BaseSchemeFreeQuantity { get; set; }
        public string PaymentDueDate { get; set; }
        public string OrderNumber { get; set; }
        public string OrderSource { get; set; }
        public string BarCode { get; set; }
        public string Remarks { get; set; }
        public double NetInvoiceAmount { get; set; }
        public DateTime ReceivedOn { get; set; }
        public Guid BatchId { get; set; }
    }

    /// <summary>
    /// Delivery sheet line; Date and BillDate are strings while BillAmount is a double and
    /// ItemCount a long.
    /// </summary>
    public class EdxDeliverySheet
    {
        public string Ref { get; set; }
        public string Date { get; set; }
        public string BillDate { get; set; }
        public string BillNumber { get; set; }
        public string DeliverymanCode { get; set; }
        public double BillAmount { get; set; }
        public string CompanionId { get; set; }
        public string CustomerCode { get; set; }
        public string Type { get; set; }
        public string PaymentType { get; set; }
        public long ItemCount { get; set; }
    }

    #endregion

    #region iOrder
    /// <summary>
    /// Status and Message are both free strings; no set of status values is defined here.
    /// </summary>
    public class iOrderResponse
    {
        public string Status { get; set; }
        public string Message { get; set; }
    }

    #endregion

}
