/*
 * Plain data classes that describe one transaction: the dispatch, receiver, sender and shipping
 * parties with their addresses, the line items with product detail, the document totals and extra
 * charges, plus a key and a re-upload flag. None of the types holds logic or validation. Every
 * member is an auto-property, so references and lists start as null, numbers as zero and booleans
 * as false until a caller fills them. The root type ties the others together, and the four party
 * types share one address shape.
 */
using BL.Utilities;
using System;
using System.Collections.Generic;

namespace BL.Main
{
    /// <summary>
    /// Root of the object graph. Callers must create each nested object and both lists themselves,
    /// since nothing here does so.
    /// </summary>
    public class Tran
    {
        public BrironexUnifyTransactionDetails TransactionDetails { get; set; }

        public DispatchDetails dispatchDetails { get; set; }

        public RecieverDetails receiverDetails { get; set; }

        public SenderDetails senderDetails { get; set; }

        public ShippingDetails shippingDetails { get; set; }

        /// <summary>
        /// Null until assigned, not an empty list, so create it before adding items. The order in
        /// the list is independent of each item's serial number.
        /// </summary>
        public List<LineItem> lineItems { get; set; }

        public ValueDetails valueDetails { get; set; }

        /// <summary>
        /// Also starts null, so code that reads it sees an absent list and an empty list as
        /// different states.
        /// </summary>
        public List<OtherCharges> otherCharges { get; set; }

        /// <summary>
        /// Free-form text with no format or uniqueness rule enforced here.
        /// </summary>
        public string transaction_key { get; set; }

        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public Boolean reUpload { get; set; }
    }

    public class DispatchDetails
    {
        public string gstin { get; set; }

        public string tradeName { get; set; }

        public string legalName { get; set; }

        /// <summary>
        /// Uses the same address type as the other party classes, so a change to that type affects
        /// all four.
        /// </summary>
        public Addr address { get; set; }
    }
    public class RecieverDetails
    {
        public string name { get; set; }

        public string tradeName { get; set; }

        public string legalName { get; set; }

        public Addr address { get; set; }

        public string pan { get; set; }

        public string gstin { get; set; }

        public string phone { get; set; }

        public string email { get; set; }
        /// <summary>
        /// Five fixed slots rather than a collection, so a sixth value has nowhere to go without
        /// adding a property.
        /// </summary>
        public string License1 { get; set; }
        public string License2 { get; set; }
        public string License3 { get; set; }
        public string License4 { get; set; }
        public string License5 { get; set; }
    }

    public class SenderDetails
    {
        public string tradeName { get; set; }

        public string legalName { get; set; }

        public Addr address { get; set; }

        public string pan { get; set; }

        public string gstin { get; set; }

        public string phone { get; set; }

        public string email { get; set; }
        /// <summary>
        /// Same five-slot layout as the receiver type. Keep the two in step if one changes.
        /// </summary>
        public string License1 { get; set; }
        public string License2 { get; set; }
        public string License3 { get; set; }
        public string License4 { get; set; }
        public string License5 { get; set; }
    }

    public class ShippingDetails
    {
        public string name { get; set; }

        public string tradeName { get; set; }

        public string legalName { get; set; }

        public string gstin { get; set; }

        public string pan { get; set; }

        public Addr address { get; set; }
    }

    /// <summary>
    /// Every part is text, including pincode and state code, so leading zeros survive but no
    /// numeric or length check happens.
    /// </summary>
    public class Addr
    {
        public string line1 { get; set; }
        public string line2 { get; set; }

        public string location { get; set; }

        public string pincode { get; set; }

        public string state { get; set; }

        public string stateCode { get; set; }
    }

    /// <summary>
    /// Header totals stored as independent values. Nothing here sums them from the line items or
    /// other charges, so the caller keeps them consistent. Decimal keeps currency amounts exact in
    /// base ten.
    /// </summary>
    public class ValueDetails
    {
        public decimal totalTaxableAmount { get; set; }
        public decimal totalCgstAmount { get; set; }
        public decimal totalIgstAmount { get; set; }
        public decimal totalSgstAmount { get; set; }
        public decimal totalCessAmount { get; set; }
        public decimal totalStateCessAmount { get; set; }
        public decimal totalDiscountAmount { get; set; }
        public decimal totalAdditionalChargeAmount { get; set; }
        public decimal totalRoundOffAmount { get; set; }
        public decimal totalAmount { get; set; }
        public decimal totalTaxAmount { get; set; }
        public decimal totalAmountInForeignCurrency { get; set; }
        public decimal totalCashDiscountAmount { get; set; }
        public decimal totalFreightAmount { get; set; }
        /// <summary>
        /// The only text member among the totals, with no set of allowed values defined here.
        /// </summary>
        public string FreightType { get; set; }
    }

    /// <summary>
    /// Rates and the amounts derived from them sit side by side with no link, so changing a rate
    /// updates no amount.
    /// </summary>
    public class OtherCharges
    {
        public string Description { get; set; }
        public decimal Amount { get; set; }

        public decimal IGSTRate { get; set; }
        public decimal CGSTRate { get; set; }

        public decimal SGSTRate { get; set; }
        public decimal CessRate { get; set; }

        public decimal IGSTAmount { get; set; }
        public decimal CGSTAmount { get; set; }

        public decimal SGSTAmount { get; set; }
        public decimal CessAmount { get; set; }

        public decimal TaxableAmount { get; set; }
        public decimal NetAmount { get; set; }
        /// <summary>
        /// Text flag with no values defined in this type.
        /// </summary>
        public string AddLess { get; set; }
        public string HSNCode { get; set; }
    }

    /// <summary>
    /// One line of a transaction. As with the totals, its tax and amount fields are not computed
    /// from each other here.
    /// </summary>
    public class LineItem
    {
        public Int64 serialNumber { get; set; }

        public string productName { get; set; }

        public string description { get; set; }

        public bool isService { get; set; }

        public string hsnCode { get; set; }

        public string skuCode { get; set; }

        public string Barcode { get; set; }
        public string BatchNumber { get; set; }

        public decimal MRP { get; set; }
        /// <summary>
        /// Rates held next to the matching amount members further down. The caller must set both.
        /// </summary>
        public decimal IGSTPrec { get; set; }
        public decimal CGSTPrec { get; set; }
        public decimal SGSTPrec { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Dates in this type are strings, so their format is whatever the producer writes, and no
        /// parsing happens here.
        /// </summary>
        public string ExpiryDate { get; set; }
        public ProductDetails ProductDetails { get; set; }
        public decimal PricetoRetailer { get; set; }
        public decimal PricetoSupplier { get; set; }
        public decimal PTRDiscount { get; set; }
        public decimal PTSDiscount { get; set; }
        public string SchemeDiscType { get; set; }
        public decimal LotDisc { get; set; }
        public decimal pricePerUnit { get; set; }

        public decimal discountPerUnit { get; set; }

        public decimal taxableAmount { get; set; }

        public decimal cessRate { get; set; }

        public decimal stateCessRate { get; set; }

        public decimal cessNonAdvolAmount { get; set; }

        public decimal stateCessNonAdvolAmount { get; set; }

        /// <summary>
        /// Decimal, so fractional quantities are allowed. Free quantity is kept in its own member.
        /// </summary>
        public decimal Quantity { get; set; }

        public decimal FreeQuantity { get; set; }

        public string unitOfMeasurement { get; set; }

        public decimal otherCharge { get; set; }

        public string taxCategory { get; set; }

        public decimal discount { get; set; }

        public decimal igstAmount { get; set; }

        public decimal cgstAmount { get; set; }

        public decimal sgstAmount { get; set; }

        public decimal cessAmount { get; set; }

        public decimal stateCessAmount { get; set; }

        public decimal grossAmount { get; set; }

        public decimal totalItemValue { get; set; }

        public string returnType { get; set; }

        public string Scheme { get; set; }

        public string RefDocNo { get; set; }

        public string RefDocDate { get; set; }
        public string TaxCalcMethod { get; set; }
    }


    /// <summary>
    /// Descriptive product attributes, all strings, including dimensions and dates, so no unit or
    /// format is checked.
    /// </summary>
    public class ProductDetails
    {
        public string CompanyProductCode { get; set; }
        public string CompanyCode { get; set; }
        public string CompanyName { get; set; }
        public string Alias { get; set; }
        public string Category { get; set; }
        public string Marketing { get; set; }
        public string Brand { get; set; }
        public string Manufacturer { get; set; }
        public string CountryofManufacturing { get; set; }
        public string IMEIcode { get; set; }
        public string ModelNo { get; set; }
        public string PRDserialNo { get; set; }
        public string Type { get; set; }
        public string Size { get; set; }
        public string Color { get; set; }
        public string Strength { get; set; }
        public string Flavour { get; set; }
        public string Salts { get; set; }
        public string Scheduletype { get; set; }
        public string Length { get; set; }
        public string Width { get; set; }
        public string Breadth { get; set; }
        public string ManufactureDate { get; set; }
        public string BestBefore { get; set; }
        public string DisplayName { get; set; }
        public string GroupName { get; set; }

        public string UnitofMeasurement2 { get; set; }
        public string UnitofMeasurement3 { get; set; }
        public string UnitofMeasurement2Size { get; set; }
        public string UnitofMeasurement3Size { get; set; }
        public string Remarks { get; set; }
    }

}
