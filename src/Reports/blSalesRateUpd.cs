/*
 * Builds a purchase-rate report from purchase invoice detail lines. blViewData serializes the
 * optional product and location filters to XML and fills the Detail table of a typed purchase
 * DataSet from a stored procedure. It then hands that DataSet to a blPurchase helper, which sets
 * details and margins. Rows are then dropped and expression columns computed. SetColumnList lists
 * the vendor, rate, margin, quantity, discount and tax columns, and SetParamList declares a single
 * date range control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BrironexDataControls.TextBox;
using BrironexDataControls;
using GeneralClass;
using SystemClass;


namespace BL.Reports
{
    class blSalesRateUpd : blReports
    {
        public blSalesRateUpd()
        {

        }
        public blSalesRateUpd(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, DataTable FilterProduct, DataTable FilterLocation, bool IsAttrDtl)
        {
            // The typed DataSet supplies the Detail table that the procedure fills and that every
            // blPurchase call below works on.
            BrironexDataControls.DataSets.dsPurchase ds = new BrironexDataControls.DataSets.dsPurchase();
            BL.Purchase.blPurchase blPurchase = new BL.Purchase.blPurchase(ConnectionString, objSystemDef, objReturnTypes);
            DataSet dsProductFilter = new DataSet();
            DataSet dsLocationFilter = new DataSet();
            // Each filter table is copied into its own DataSet because a DataTable can belong to
            // only one DataSet; GetXml on that wrapper yields the XML passed to the procedure.
            if (FilterProduct != null)
            {
                dsProductFilter.Tables.Add(FilterProduct.Copy());
            }

            if (FilterLocation != null)
            {
                dsLocationFilter.Tables.Add(FilterLocation.Copy());
            }

            // A null filter is sent as null rather than as XML, and FKSeriesID and MainID are
            // passed as 0.
            GlobalConnection.GetDataTable(ds.Tables["Detail"], "uspPurInvDtlGet", new string[] { "FKSeriesID", "MainID", "FromDate", "ToDate", "ProductFilter", "LocationFilter", "IsAttrDtl" },
                 new Object[] { 0, 0, FromDate, ToDate, FilterProduct == null ? null : dsProductFilter.GetXml(), FilterLocation == null ? null : dsLocationFilter.GetXml(), IsAttrDtl }, ConnectionString);
             
            // Order matters here: details and margins are set before the row removal, and
            // expressions are calculated only on the rows that remain.
            if (ds.Tables.Count > 0)
            {
                blPurchase.blSetDetails(ds, "Detail",'P',false);
                blPurchase.blSetMargin(ds);
                // This selects rows whose TranAlias is 'PPSL' (like without wildcards compares the
                // whole value) and whose DueQty is zero or less. They are collected first and
                // removed afterwards, because removing rows while enumerating Rows would throw.
                DataRow[] drarr = ds.Tables["Detail"].Select("TranAlias like 'PPSL' And DueQty <= 0");
                if (drarr.Length != 0)
                {
                    foreach (DataRow dr in drarr)
                    {
                        ds.Tables["Detail"].Rows.Remove(dr);
                    }
                }
                blPurchase.blCalculateExpression(ds, "Detail",'P');
            }
            return ds;
        }
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int i = 0;
            // i gives each column its position, so the order of these calls is the column order.
            AddColumn("SrNo", "SrNo", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
            AddColumn("PartyDocNo", "VendorInvoiceNo.", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
            AddAmountColumn("FreightAmt", "Freight", 16, true, true, i++, true, true, 'y', false);
            AddAmountColumn("InvoiceAmount", "Amount", 16, true, true, i++, true, true, 'y', false);
            AddAmountColumn("PurchaseRate", "PurchaseRate", 16, true, true, i++, true, true, 'y', false);
            AddStringColumn("PartyName", "Vendor", 16, true, true, i++, DBNull.Value, false);
            AddStringColumn("TranName", "Transaction", 16, true, true, i++, DBNull.Value, false);
            AddDateColumn("TranDate", "InvoiceDate", 15, true, true, i++, DBNull.Value, false);
            AddStringColumn("NameToDisplay", "NameToDisplay", 16, true, true, i++, DBNull.Value, false);
            AddAmountColumn("MRP", "MRP", 16, true, true, i++, true, true, 'y', false);
            AddAmountColumn("SaleRate", "SaleRate", 16, true, true, i++, true, true, 'y', false);
            AddAmountColumn("NetSalesRate", "NetSalesRate", 16, true, true, i++, true, true, 'y', false);
            AddAmountColumn("CustomerMargin", "CustomerMargin", 16, true, true, i++, true, true, 'y', false);
            AddAmountColumn("VendorMargin", "VendorMargin", 16, true, true, i++, true, true, 'y', false);
            AddColumn("Qty", "Qty", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
            AddColumn("QtyUnitDesc", "QtyUnit", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
            AddColumn("FreeQty", "FreeQty", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
            AddColumn("FreeQtyUnitDesc", "FreeQtyUnit", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
            AddAmountColumn("SchemeDisc", "SchemeDisc", 16, true, true, i++, true, true, 'y', false);
            AddAmountColumn("LotDisc", "LotDisc", 16, true, true, i++, true, true, 'y', false);
            AddAmountColumn("CashDisc", "CashDisc", 16, true, true, i++, true, true, 'y', false);
            AddAmountColumn("TradeDisc", "TradeDisc", 16, true, true, i++, true, true, 'y', false);
            AddColumn("TaxCode", "TaxCode", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
            AddColumn("TaxRate", "TaxRate", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
        }
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The date range is the only control added here, with no default value.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "DateRange", 100, 100, true, null);
            ParamCount = 2;
        }
    }
}
