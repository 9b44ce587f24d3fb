/*
 * Turns one transaction held in a DataSet into a JSON string, and loads comma-separated text into
 * an existing DataSet. CreateJSONFromDataSet takes header fields from the first row of table 0 and
 * company details from the first row of blGetReportsHeader. It fetches party details through a
 * blTran object and builds one line item per row of table 1. It adds a charge entry per row of
 * "BillingHead_Dtl", keeping running tax, taxable and discount totals across both loops, and then
 * serializes the assembled Tran object with Newtonsoft.Json. CreateDataSetFromCSV reads a text
 * file line by line and routes each line to the table named by its first field, filling columns by
 * position.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrironexDataControls;
using SystemClass;
using GeneralClass;
using static SystemClass.Extensions;
using Newtonsoft.Json;
using BL.Utilities;

namespace BL.Main
{
    internal partial class blGeneral : blBase
    {

        /// <summary>
        /// Returns an empty string when dsData is null; otherwise it expects table 0 to hold at
        /// least one row and table 1 plus a "BillingHead_Dtl" table to exist. TranType 'S' selects
        /// the customer lookup and any other value selects the vendor lookup. IsAlreadyUpdate is
        /// copied unchanged into the reUpload field.
        /// </summary>
        public string CreateJSONFromDataSet(DataSet dsData, string TranAlias, char TranType, Boolean IsAlreadyUpdate)
        {
            string DataJson = "";
            if (dsData != null)
            {
                // This sales object is used only for its FindTaxRow lookups in the item and charge
                // loops below.
                BL.Sale.blSalesInvoice Jsn = new BL.Sale.blSalesInvoice(ConnectionString, objSystemDef, objReturnTypes);
                // Every header-level value below, including the closing totals and the key, comes
                // from this single first row of table 0.
                DataRow JSONDataRow = dsData.Tables[0].Rows[0];
                Tran JsonPurchase = new Tran();
                JsonPurchase.TransactionDetails = new BrironexUnifyTransactionDetails();
                JsonPurchase.TransactionDetails.ecommerceProviderGstin = BrironexConvert.ToString(JSONDataRow["GRNO"]);
                JsonPurchase.TransactionDetails.isIgstApplicableOnIntraState = true;
                JsonPurchase.TransactionDetails.isReverseChargeApplicable = true;
                // In a .NET custom format the "/" is the culture's date separator, so a culture
                // that uses "-" would give 2024-03-05 style output instead of slashes.
                JsonPurchase.TransactionDetails.transactionDate = BrironexConvert.ToDateTime(JSONDataRow["EntryDate"]).ToString("yyyy/MM/dd");
                JsonPurchase.TransactionDetails.supplyType = "B2B";

                // TranName 
                JsonPurchase.TransactionDetails.transactionType = General.GetTranName(TranAlias);
                JsonPurchase.TransactionDetails.taxCurrencyCode = "";
                JsonPurchase.TransactionDetails.transactionCurrencyCode = "";
                // The ID joins two header columns with a hyphen, e.g. Series "SI" and EntryNo 42
                // give "SI-42".
                JsonPurchase.TransactionDetails.transactionID = BrironexConvert.ToString(JSONDataRow["Series"]) + "-" + BrironexConvert.ToString(JSONDataRow["EntryNo"]);
                JsonPurchase.TransactionDetails.transactionNoPrefix = BrironexConvert.ToString(JSONDataRow["SeriesID"]);
                JsonPurchase.TransactionDetails.RatesInclTax = BrironexConvert.ToBoolean(JSONDataRow["RatesInclTax"]);

                DataSet dsReport;
                // The first row of this report header feeds both the dispatch block here and the
                // sender block further down.
                dsReport = blGetReportsHeader();
                JsonPurchase.dispatchDetails = new DispatchDetails();
                JsonPurchase.dispatchDetails.gstin = BrironexConvert.ToString(dsReport.Tables[0].Rows[0]["GSTNO"]);
                JsonPurchase.dispatchDetails.tradeName = BrironexConvert.ToString(dsReport.Tables[0].Rows[0]["CompanyName"]);
                JsonPurchase.dispatchDetails.legalName = BrironexConvert.ToString(dsReport.Tables[0].Rows[0]["CompanyName"]);
                JsonPurchase.dispatchDetails.address = new Addr();
                JsonPurchase.dispatchDetails.address.line1 = BrironexConvert.ToString(dsReport.Tables[0].Rows[0]["CompanyAdd"]).Trim();
                JsonPurchase.dispatchDetails.address.line2 = "";
                JsonPurchase.dispatchDetails.address.location = BrironexConvert.ToString(dsReport.Tables[0].Rows[0]["CompanyStation"]);
                JsonPurchase.dispatchDetails.address.pincode = BrironexConvert.ToString(dsReport.Tables[0].Rows[0]["CompanyPincode"]);
                JsonPurchase.dispatchDetails.address.state = BrironexConvert.ToString(dsReport.Tables[0].Rows[0]["CompanyState"]);
                JsonPurchase.dispatchDetails.address.stateCode = "";


                // TranAlias and GetPartyDetailSP must be set before blGetPartyDtl runs, because
                // that call uses them to fill objTran.dsParty.
                blTran objTran = new blTran(ConnectionString, objSystemDef, objReturnTypes);
                objTran.TranAlias = TranAlias;
                if (TranType == 'S')
                {
                    objTran.GetPartyDetailSP = "uspGetCustomerInfo";

                }
                else
                {
                    objTran.GetPartyDetailSP = "uspGetVendorInfo";
                }
                // The party is looked up by PartyID and FKLocationID as of the entry date, and the
                // result lands in objTran.dsParty, which is read straight after.
                objTran.blGetPartyDtl(objTran.dsParty, BrironexConvert.ToInt64(JSONDataRow["PartyID"]), BrironexConvert.ToInt64(JSONDataRow["FKLocationID"]), BrironexConvert.ToDateTime(JSONDataRow["EntryDate"]));
                // When no party row comes back, receiverDetails is never assigned and the receiver
                // block of the output stays unset.
                if (objTran.dsParty != null && objTran.dsParty.Tables[0].Rows.Count > 0)
                {
                    DataRow dsrow;
                    dsrow = objTran.dsParty.Tables[0].Rows[0];
                    JsonPurchase.receiverDetails = new RecieverDetails();
                    JsonPurchase.receiverDetails.name = BrironexConvert.ToString(dsrow["Party"]);
                    JsonPurchase.receiverDetails.tradeName = BrironexConvert.ToString(dsrow["Party"]);
                    JsonPurchase.receiverDetails.legalName = BrironexConvert.ToString(dsrow["Party"]);
                    JsonPurchase.receiverDetails.address = new Addr();
                    JsonPurchase.receiverDetails.address.line1 = BrironexConvert.ToString(dsrow["Address"]);
                    JsonPurchase.receiverDetails.address.line2 = "";
                    JsonPurchase.receiverDetails.address.location = BrironexConvert.ToString(dsrow["station"]);
                    JsonPurchase.receiverDetails.address.pincode = BrironexConvert.ToString(dsrow["pincode"]);
                    JsonPurchase.receiverDetails.address.state = BrironexConvert.ToString(dsrow["State"]).Trim();
                    JsonPurchase.receiverDetails.address.stateCode = BrironexConvert.ToString(dsrow["StateCode"]);

                    // A PAN is only looked for when the LicenseNoForPAN setting is non-empty; the
                    // receiver's PAN is the "No" of the first LicDetail row whose Description
                    // equals that setting.
                    if (BrironexConvert.ToString(General.objSystemDef.LicenseNoForPAN).Length > 0)
                    {
                        DataRow[] dr = objTran.dsParty.Tables["LicDetail"].Select("Description='" + BrironexConvert.ToString(General.objSystemDef.LicenseNoForPAN) + "'");
                        if (dr.Length > 0)
                        {
                            JsonPurchase.receiverDetails.pan = BrironexConvert.ToString(dr[0]["No"]);
                        }
                    }
                    JsonPurchase.receiverDetails.gstin = BrironexConvert.ToString(dsrow["GSTNo"]);
                    JsonPurchase.receiverDetails.phone = BrironexConvert.ToString(dsrow["Phone2"]);
                    JsonPurchase.receiverDetails.email = BrironexConvert.ToString(dsrow["Email"]);

                    // These five lines index LicDetail rows 0 to 4 directly, so the party lookup
                    // must return at least five license rows; indexing past the end of a
                    // DataRowCollection throws.
                    JsonPurchase.receiverDetails.License1 = objTran.dsParty.Tables["LicDetail"].Rows[0]["No"].ToString();
                    JsonPurchase.receiverDetails.License2 = objTran.dsParty.Tables["LicDetail"].Rows[1]["No"].ToString();
                    JsonPurchase.receiverDetails.License3 = objTran.dsParty.Tables["LicDetail"].Rows[2]["No"].ToString();
                    JsonPurchase.receiverDetails.License4 = objTran.dsParty.Tables["LicDetail"].Rows[3]["No"].ToString();
                    JsonPurchase.receiverDetails.License5 = objTran.dsParty.Tables["LicDetail"].Rows[4]["No"].ToString();

                }

                if (dsReport != null && dsReport.Tables[0].Rows.Count > 0)
                {
                    DataRow dsrowsender;
                    dsrowsender = dsReport.Tables[0].Rows[0];
                    JsonPurchase.senderDetails = new SenderDetails();
                    JsonPurchase.senderDetails.tradeName = BrironexConvert.ToString(dsrowsender["CompanyName"]);
                    JsonPurchase.senderDetails.legalName = BrironexConvert.ToString(dsrowsender["CompanyName"]);
                    JsonPurchase.senderDetails.address = new Addr();
                    JsonPurchase.senderDetails.address.line1 = BrironexConvert.ToString(dsrowsender["CompanyAdd"]).Trim();
                    JsonPurchase.senderDetails.address.line2 = "";
                    JsonPurchase.senderDetails.address.location = BrironexConvert.ToString(dsrowsender["CompanyStation"]);
                    JsonPurchase.senderDetails.address.pincode = BrironexConvert.ToString(dsrowsender["CompanyPincode"]);
                    JsonPurchase.senderDetails.address.state = BrironexConvert.ToString(dsrowsender["CompanyState"]).Trim();
                    if (BrironexConvert.ToString(General.objSystemDef.LicenseNoForPAN).Length > 0)
                    {
                        // The PAN column name is derived from the setting by replacing "License "
                        // with "Lic", e.g. "License 3" becomes "Lic3", matching the Lic1 to Lic5
                        // columns read below.
                        JsonPurchase.senderDetails.pan = BrironexConvert.ToString(dsrowsender[BrironexConvert.ToString(General.objSystemDef.LicenseNoForPAN).Replace("License ", "Lic")]);
                    }
                    JsonPurchase.senderDetails.gstin = BrironexConvert.ToString(dsrowsender["GSTNo"]);
                    JsonPurchase.senderDetails.phone = BrironexConvert.ToString(dsrowsender["Contact1"]);
                    JsonPurchase.senderDetails.email = BrironexConvert.ToString(dsrowsender["CompanyEmail"]);

                    JsonPurchase.senderDetails.License1 = BrironexConvert.ToString(dsrowsender["Lic1"]);
                    JsonPurchase.senderDetails.License2 = BrironexConvert.ToString(dsrowsender["Lic2"]);
                    JsonPurchase.senderDetails.License3 = BrironexConvert.ToString(dsrowsender["Lic3"]);
                    JsonPurchase.senderDetails.License4 = BrironexConvert.ToString(dsrowsender["Lic4"]);
                    JsonPurchase.senderDetails.License5 = BrironexConvert.ToString(dsrowsender["Lic5"]);

                }
                // The shipping block is always sent with every text field empty.
                JsonPurchase.shippingDetails = new ShippingDetails();
                JsonPurchase.shippingDetails.name = "";
                JsonPurchase.shippingDetails.tradeName = "";
                JsonPurchase.shippingDetails.legalName = "";
                JsonPurchase.shippingDetails.gstin = "";
                JsonPurchase.shippingDetails.pan = "";
                JsonPurchase.shippingDetails.address = new Addr();
                JsonPurchase.shippingDetails.address.line1 = "";
                JsonPurchase.shippingDetails.address.line2 = "";
                JsonPurchase.shippingDetails.address.location = "";
                JsonPurchase.shippingDetails.address.pincode = "";
                JsonPurchase.shippingDetails.address.state = "";
                JsonPurchase.shippingDetails.address.stateCode = "";
                JsonPurchase.lineItems = new List<LineItem>();
                JsonPurchase.valueDetails = new ValueDetails();
                JsonPurchase.otherCharges = new List<OtherCharges>();

                // These accumulators collect amounts from both item rows and charge rows;
                // stateCessTotalAmt is never added to, so its total stays 0.
                decimal sgstTotalAmt = 0;
                decimal cgstTotalAmt = 0;
                decimal igstTotalAmt = 0;
                decimal cessTotalAmt = 0;
                decimal stateCessTotalAmt = 0;
                decimal taxableTotalAmt = 0;
                decimal discountTotalAmt = 0;
                // Items are numbered from 1 in the order of table 1's rows, one increment per row.
                int serialNumber = 1;
                foreach (DataRow dsrow in dsData.Tables[1].Rows)
                {
                    LineItem objLineItem = new LineItem();
                    objLineItem.serialNumber = serialNumber;
                    objLineItem.productName = BrironexConvert.ToString(dsrow["NameToDisplay"]);
                    objLineItem.description = "";
                    objLineItem.isService = false;
                    objLineItem.hsnCode = BrironexConvert.ToString(dsrow["HSNCODE"]);
                    objLineItem.skuCode = "";
                    objLineItem.Barcode = BrironexConvert.ToString(dsrow["Barcode"]);
                    objLineItem.BatchNumber = BrironexConvert.ToString(dsrow["Batch"]);
                    // An empty ExpiryDate leaves the item's ExpiryDate unassigned rather than
                    // formatting a default date.
                    if (BrironexConvert.ToString(dsrow["ExpiryDate"]).Length > 0)
                        objLineItem.ExpiryDate = BrironexConvert.ToString(BrironexConvert.ToDateTime(dsrow["ExpiryDate"]).ToString("yyyy/MM/dd"));
                    objLineItem.IGSTPrec = 0.00M;
                    objLineItem.CGSTPrec = 0.00M;
                    objLineItem.SGSTPrec = 0.00M;
                    objLineItem.Remarks = "";
                    objLineItem.SchemeDiscType = BrironexConvert.ToString(dsrow["SchemeDiscType"]);
                    // Formatting with "0.00" and converting back rounds to two decimals, e.g.
                    // 12.346 becomes 12.35; the same pattern is used for most amounts in this
                    // method.
                    objLineItem.PTRDiscount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["TradeDisc"]).ToString("0.00"));
                    objLineItem.PTSDiscount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["SchemeDisc"]).ToString("0.00"));
                    objLineItem.LotDisc = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["LotDisc"]).ToString("0.00"));
                    // Product details are attached only when the DataSet carries a "Product"
                    // table. The matching row is found by PKID equal to the item's FKProdID, and
                    // drproduct[0] requires that such a row exists.
                    if(dsData.Tables.Contains("Product"))
                    {
                        DataRow[] drproduct = dsData.Tables["Product"].Select("PKID=" + dsrow["FKProdID"]);
                        objLineItem.ProductDetails = new ProductDetails();
                        objLineItem.ProductDetails.CompanyProductCode = "";
                        objLineItem.ProductDetails.CompanyCode = BrironexConvert.ToString(drproduct[0]["GroupAlias"]);
                        objLineItem.ProductDetails.CompanyName = BrironexConvert.ToString(drproduct[0]["GroupName"]);
                        objLineItem.ProductDetails.Alias = BrironexConvert.ToString(drproduct[0]["Alias"]);
                        objLineItem.ProductDetails.Category = BrironexConvert.ToString(drproduct[0]["Category"]);
                        // Marketing and CompanyName both take GroupName, while Manufacturer comes
                        // from MfgGroupName.
                        objLineItem.ProductDetails.Marketing = BrironexConvert.ToString(drproduct[0]["GroupName"]);
                        objLineItem.ProductDetails.Brand = BrironexConvert.ToString(drproduct[0]["Brand"]);
                        objLineItem.ProductDetails.Manufacturer = BrironexConvert.ToString(drproduct[0]["MfgGroupName"]);
                        objLineItem.ProductDetails.CountryofManufacturing = "";
                        objLineItem.ProductDetails.IMEIcode = "";
                        objLineItem.ProductDetails.ModelNo = "";
                        objLineItem.ProductDetails.PRDserialNo = BrironexConvert.ToString(dsrow["SRNO"]);
                        objLineItem.ProductDetails.Type = "";
                        objLineItem.ProductDetails.Size = "";
                        objLineItem.ProductDetails.Color = BrironexConvert.ToString(dsrow["Color"]);
                        objLineItem.ProductDetails.Strength = BrironexConvert.ToString(dsrow["Strength"]);
                        objLineItem.ProductDetails.Flavour = "";
                        objLineItem.ProductDetails.Salts = "";
                        objLineItem.ProductDetails.Scheduletype = "";
                        objLineItem.ProductDetails.Length = BrironexConvert.ToString(drproduct[0]["Length"]);
                        objLineItem.ProductDetails.Width = BrironexConvert.ToString(drproduct[0]["Width"]);
                        objLineItem.ProductDetails.Breadth = "0";
                        objLineItem.ProductDetails.ManufactureDate = "";
                        objLineItem.ProductDetails.BestBefore = BrironexConvert.ToString(drproduct[0]["BestBefore"]);
                        objLineItem.ProductDetails.DisplayName = BrironexConvert.ToString(drproduct[0]["NameToDisplay"]);
                        objLineItem.ProductDetails.GroupName = BrironexConvert.ToString(drproduct[0]["GroupName"]);
                        objLineItem.ProductDetails.UnitofMeasurement2 = "";
                        objLineItem.ProductDetails.UnitofMeasurement3 = "";
                        objLineItem.ProductDetails.UnitofMeasurement2Size = "";
                        objLineItem.ProductDetails.UnitofMeasurement3Size = "";
                        objLineItem.ProductDetails.Remarks = "";

                    }
                    objLineItem.PricetoRetailer = BrironexConvert.ToDecimal(dsrow["TradeRate"]);
                    objLineItem.PricetoSupplier = BrironexConvert.ToDecimal(dsrow["SaleRate"]);
                    objLineItem.pricePerUnit = BrironexConvert.ToDecimal(dsrow["Rate"]);
                    objLineItem.MRP = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["MRP"]).ToString("0.00"));
                    objLineItem.discountPerUnit = 0.00M;
                    objLineItem.taxableAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["TaxableAmt"]).ToString("0.00"));
                    // The rounded per-item taxable value is what is summed, so the total is a sum
                    // of two-decimal figures.
                    taxableTotalAmt += objLineItem.taxableAmount;
                    // This cessRate is overwritten with the rounded AdSCRate value in both tax
                    // branches below.
                    objLineItem.cessRate = BrironexConvert.ToDecimal(dsrow["AdScRate"]);
                    objLineItem.stateCessRate = 0.00M;
                    objLineItem.cessNonAdvolAmount = 0.00M;
                    objLineItem.stateCessNonAdvolAmount = 0.00M;

                    // The tax master row for the item's FKTaxID decides the split. A
                    // WithinInterState value of "I" puts the whole TaxAmt into IGST, and any other
                    // value goes to the CGST/SGST branch.
                    DataRow dr = Jsn.FindTaxRow(BrironexConvert.ToInt64(dsrow["FKTaxID"]));
                    if (BrironexConvert.ToString(dr["WithinInterState"]) == "I")
                    {
                        // For example, TaxAmt 18.00 here gives igstAmount 18.00 and zero CGST and
                        // SGST for this item.
                        objLineItem.igstAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["TaxAmt"]).ToString("0.00"));
                        igstTotalAmt = igstTotalAmt + objLineItem.igstAmount;
                        objLineItem.cgstAmount = 0.00M;
                        objLineItem.sgstAmount = 0.00M;
                        objLineItem.cessAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["AdScAmt"]).ToString("0.00"));
                        cessTotalAmt = cessTotalAmt + objLineItem.cessAmount;
                        objLineItem.cessRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["AdSCRate"]).ToString("0.00"));
                        objLineItem.IGSTPrec = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["TaxRate"]).ToString("0.00"));
                        objLineItem.CGSTPrec = 0.00M;
                        objLineItem.SGSTPrec = 0.00M;
                    }
                    else
                    {
                        // In this branch the CGST percentage comes from SCRate and the SGST
                        // percentage from TaxRate, while both amounts are read from ScAmt. An
                        // ScAmt of 4.50 therefore adds 4.50 to each of the CGST and SGST totals.
                        objLineItem.CGSTPrec = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["SCRate"]).ToString("0.00"));
                        objLineItem.cgstAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["ScAmt"]).ToString("0.00"));
                        cgstTotalAmt = cgstTotalAmt + objLineItem.cgstAmount;
                        objLineItem.SGSTPrec = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["TaxRate"]).ToString("0.00"));
                        objLineItem.sgstAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["ScAmt"]).ToString("0.00"));
                        sgstTotalAmt = sgstTotalAmt + objLineItem.sgstAmount;
                        objLineItem.cessRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["AdSCRate"]).ToString("0.00"));
                        objLineItem.cessAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["AdScAmt"]).ToString("0.00"));
                        cessTotalAmt = cessTotalAmt + objLineItem.cessAmount;
                        objLineItem.IGSTPrec = 0.00M;
                    }
                    objLineItem.stateCessAmount = 0.00M;
                    // grossAmount and totalItemValue are copied from the row's GrossAmt and
                    // TotalAftDisc, not recomputed from quantity and rate.
                    objLineItem.grossAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["GrossAmt"]).ToString("0.00"));
                    objLineItem.totalItemValue = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["TotalAftDisc"]).ToString("0.00"));
                    objLineItem.Quantity = BrironexConvert.ToDecimal(dsrow["Qty"]);
                    objLineItem.FreeQuantity = BrironexConvert.ToDecimal(dsrow["FreeQty"]);
                    objLineItem.Scheme = BrironexConvert.ToString(dsrow["Scheme"]);
                    // A QtyUnit of 1 maps to "Pack"; every other value, including 0, maps to
                    // "Loose".
                    objLineItem.unitOfMeasurement = BrironexConvert.ToInt32(dsrow["QtyUnit"]) == 1 ? "Pack" : "Loose";
                    objLineItem.otherCharge = 0.00M;
                    objLineItem.taxCategory = "";
                    // The item discount is the sum of TradeDiscAmt, LotDisc and SchemeDiscAmt,
                    // rounded once after adding. For example, 10.004 + 2 + 3.003 gives 15.01.
                    objLineItem.discount = BrironexConvert.ToDecimal((BrironexConvert.ToDecimal(dsrow["TradeDiscAmt"]) + BrironexConvert.ToDecimal(dsrow["LotDisc"]) + BrironexConvert.ToDecimal(dsrow["SchemeDiscAmt"])).ToString("0.00"));
                    discountTotalAmt += objLineItem.discount;
                    // A ReturnTypeID of 0 means no specific return type, so the configured
                    // Saleable label is used; otherwise the row's own ReturnType text is sent.
                    if (BrironexConvert.ToInt64(dsrow["ReturnTypeID"]) == 0)
                    {
                        objLineItem.returnType = objReturnTypes.Saleable;
                    }
                    else
                    {
                        objLineItem.returnType = BrironexConvert.ToString(dsrow["ReturnType"]);
                    }

                    objLineItem.TaxCalcMethod = BrironexConvert.ToString(dsrow["TaxCalcMethod"]);
                    JsonPurchase.lineItems.Add(objLineItem);
                    serialNumber = serialNumber + 1;


                }
                // Each billing head row becomes one charge entry, and its tax and taxable amounts
                // join the same running totals as the items.
                foreach (DataRow dsrow in dsData.Tables["BillingHead_Dtl"].Rows)
                {
                    OtherCharges objOtherCharges = new OtherCharges();
                    objOtherCharges.Description = BrironexConvert.ToString(dsrow["BillingHead"]);
                    // Charge amounts such as GrossAmt, TaxableAmt and FinalAmt are taken without
                    // the two-decimal rounding applied to the tax amounts.
                    objOtherCharges.Amount = BrironexConvert.ToDecimal(dsrow["GrossAmt"]);
                    // Charges with FKTaxID of 0 or less get no tax rate or amount fields set and
                    // add nothing to the tax totals, but their taxable amount is still counted
                    // below.
                    if (BrironexConvert.ToInt64(dsrow["FKTaxID"]) > 0)
                    {
                        DataRow dr = Jsn.FindTaxRow(BrironexConvert.ToInt64(dsrow["FKTaxID"]));
                        if (BrironexConvert.ToString(dr["WithinInterState"]) == "I")
                        {
                            // Unlike the item loop, charge tax rates are read from the tax master
                            // row dr, while the amounts come from the charge row itself.
                            objOtherCharges.IGSTRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                            objOtherCharges.IGSTAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["TaxAmt"]).ToString("0.00"));
                            igstTotalAmt += objOtherCharges.IGSTAmount;
                            objOtherCharges.CGSTRate = 0.00M;
                            objOtherCharges.CGSTAmount = 0.00M;
                            objOtherCharges.SGSTRate = 0.00M;
                            objOtherCharges.SGSTAmount = 0.00M;
                            objOtherCharges.CessRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["AdSCRate"]).ToString("0.00"));
                            objOtherCharges.CessAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["AdScAmt"]).ToString("0.00"));
                            cessTotalAmt += objOtherCharges.CessAmount;
                        }
                        else
                        {
                            objOtherCharges.IGSTRate = 0.00M;
                            objOtherCharges.IGSTAmount = 0.00M ;
                            // As in the item loop, CGST and SGST amounts here both come from
                            // ScAmt, and the rates come from SCRate and TaxRate.
                            objOtherCharges.CGSTRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["SCRate"]).ToString("0.00"));
                            objOtherCharges.CGSTAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["ScAmt"]).ToString("0.00"));
                            cgstTotalAmt += objOtherCharges.CGSTAmount;
                            objOtherCharges.SGSTRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["TaxRate"]).ToString("0.00"));
                            objOtherCharges.SGSTAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["ScAmt"]).ToString("0.00"));
                            sgstTotalAmt += objOtherCharges.SGSTAmount;
                            objOtherCharges.CessRate = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dr["AdSCRate"]).ToString("0.00"));
                            objOtherCharges.CessAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(dsrow["AdScAmt"]).ToString("0.00"));
                            cessTotalAmt += objOtherCharges.CessAmount;
                        }

                    }
                    objOtherCharges.TaxableAmount = BrironexConvert.ToDecimal(dsrow["TaxableAmt"]);
                    taxableTotalAmt += objOtherCharges.TaxableAmount;
                    objOtherCharges.NetAmount = BrironexConvert.ToDecimal(dsrow["FinalAmt"]);
                    objOtherCharges.AddLess = BrironexConvert.ToString(dsrow["AddLessDesc"]);
                    objOtherCharges.HSNCode = BrironexConvert.ToString(dsrow["HSNCODE"]);

                    JsonPurchase.otherCharges.Add(objOtherCharges);
                }


                // Every accumulated total is rounded to two decimals only here, after both loops
                // have finished adding into it.
                JsonPurchase.valueDetails.totalTaxableAmount = BrironexConvert.ToDecimal(taxableTotalAmt.ToString("0.00"));
                JsonPurchase.valueDetails.totalCgstAmount = BrironexConvert.ToDecimal(cgstTotalAmt.ToString("0.00"));
                JsonPurchase.valueDetails.totalIgstAmount = BrironexConvert.ToDecimal(igstTotalAmt.ToString("0.00"));
                JsonPurchase.valueDetails.totalSgstAmount = BrironexConvert.ToDecimal(sgstTotalAmt.ToString("0.00"));
                JsonPurchase.valueDetails.totalCessAmount = BrironexConvert.ToDecimal(cessTotalAmt.ToString("0.00"));
                JsonPurchase.valueDetails.totalStateCessAmount = BrironexConvert.ToDecimal(stateCessTotalAmt.ToString("0.00"));
                JsonPurchase.valueDetails.totalDiscountAmount = BrironexConvert.ToDecimal(discountTotalAmt.ToString("0.00"));
                // Additional charge, round-off, net, cash discount and freight totals are copied
                // from the header row rather than summed from items or charges.
                JsonPurchase.valueDetails.totalAdditionalChargeAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(JSONDataRow["OtherAdjAmt"]).ToString("0.00"));
                JsonPurchase.valueDetails.totalRoundOffAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(JSONDataRow["RoundOfDiff"]).ToString("0.00"));
                JsonPurchase.valueDetails.totalAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(JSONDataRow["NetAmt"]).ToString("0.00"));
                // Total tax is CGST + IGST + cess + SGST, e.g. 4.50 + 18.00 + 0.50 + 4.50 gives
                // 27.50; the state cess total is not included.
                JsonPurchase.valueDetails.totalTaxAmount = BrironexConvert.ToDecimal((cgstTotalAmt + igstTotalAmt + cessTotalAmt + sgstTotalAmt).ToString("0.00"));
                JsonPurchase.valueDetails.totalCashDiscountAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(JSONDataRow["CashDiscAmt"]).ToString("0.00"));
                JsonPurchase.valueDetails.totalFreightAmount = BrironexConvert.ToDecimal(BrironexConvert.ToDecimal(JSONDataRow["FreightAmt"]).ToString("0.00"));
                JsonPurchase.valueDetails.FreightType = BrironexConvert.ToString(JSONDataRow["FreightType"]);
                JsonPurchase.valueDetails.totalAmountInForeignCurrency = 0.00M;
                // The key encrypts RegSrNo, BranchNo, SeriesID and the header ID joined without
                // separators, with every "/" removed from the ID first, so an ID of "A/12"
                // contributes "A12".
                JsonPurchase.transaction_key = AESEncryption.Encrypt(objSystemDef.RegSrNo + objSystemDef.BranchNo.ToString() + BrironexConvert.ToString(JSONDataRow["SeriesID"]) + BrironexConvert.ToString(JSONDataRow["ID"]).Replace("/", ""));
                JsonPurchase.reUpload = IsAlreadyUpdate;
                // Serialization runs only after every block has been filled, so each value
                // assigned above is already in the object when it is written out.
                DataJson = JsonConvert.SerializeObject(JsonPurchase);
            }
            return DataJson;

        }

        /// <summary>
        /// Rows are appended to the tables of the dsCSV passed in, and the same DataSet object is
        /// returned. Lines whose first field names a table not in dsCSV are skipped entirely.
        /// </summary>
        public DataSet CreateDataSetFromCSV(String Path, DataSet dsCSV)
        {
            // The file is opened before the try block, so a failure to open it propagates without
            // the logging done in the catch.
            StreamReader objtextFile = File.OpenText(Path);
            try
            {
                String sValue = "";
                int intpos = 0;
                String sTablName = "";


                String toProcess = "";
                toProcess = objtextFile.ReadLine();

                while (toProcess != null)
                {
                    // The text before the first comma names the target table. A line with no comma
                    // gives IndexOf -1, and Substring(0, -1) throws, which sends control to the
                    // catch.
                    intpos = toProcess.IndexOf(',');
                    sTablName = toProcess.Substring(0, intpos);
                    toProcess = toProcess.Substring(intpos + 1);


                    int clsCounter = 0;
                    // Columns are filled by position, and any field whose position reaches this
                    // count is dropped, e.g. a 3-column table keeps only the first three fields.
                    int intColumn = dsCSV.Tables.Contains(sTablName) ? dsCSV.Tables[sTablName].Columns.Count : 0;

                    if (dsCSV.Tables.Contains(sTablName))
                    {
                        // The row is added to the table before any values are set, so a line with
                        // all fields empty still adds a row whose columns keep their defaults.
                        DataRow drow = dsCSV.Tables[sTablName].NewRow();
                        dsCSV.Tables[sTablName].Rows.Add(drow);

                        while (toProcess != "")
                        {

                            // Only text followed by a comma is stored; the part after the last
                            // comma is discarded by the else branch. "Items,A,,C,D" therefore
                            // stores A in column 0 and C in column 2, leaves column 1 empty and
                            // drops D.
                            intpos = toProcess.IndexOf(',');
                            if (intpos >= 0)
                            {

                                sValue = toProcess.Substring(0, intpos);

                                // An empty field leaves that column untouched, but clsCounter
                                // still advances so later fields keep their positions.
                                if (sValue != "" && clsCounter < intColumn)
                                {
                                    drow[clsCounter] = sValue;
                                }
                                toProcess = toProcess.Substring(intpos + 1);
                            }
                            else
                            {
                                toProcess = "";
                            }
                            clsCounter++;
                        }
                    }
                    // Reading stops when ReadLine returns null at the end of the file.
                    toProcess = objtextFile.ReadLine();
                }
                // The reader is closed here on success; the catch closes it on failure.
                objtextFile.Close();
            }
            catch (Exception er)
            {

                // Any failure inside the loop closes the reader, logs through GlobalError with
                // code 100 and the source "CreateCSV", and rethrows, so callers receive the
                // exception rather than a return value.
                if (objtextFile != null)
                {
                    objtextFile.Close();
                }
                SystemClass.GlobalError.ErrorHandling(100, er, true, er.Message, "CreateCSV");
                dsCSV = null;
                throw er;
            }

            return dsCSV;
        }
    }
}
