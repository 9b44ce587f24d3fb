/*
 * Builds a margin report from sale-rate detail data. SetColumnList defines the grid columns,
 * SetParamList adds the date range and product inputs, and blViewData fetches rows through
 * blPurchase and reshapes them. blViewData checks the column list for a visible Attribute column,
 * and that one check decides both whether attribute data is requested and whether
 * SetBHCRAttrColumn runs. The result holds one table shaped like the second fetched table. It
 * keeps every row that is not a Purchase Challan, plus only those Purchase Challan rows that still
 * have due quantity, and it goes through blCalculateExpression before being returned.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace BL.Reports
{

    class blMargin : blReports
    {
        /// <summary>
        /// Purchase-side business object used for both fetching and expression calculation;
        /// blViewData replaces it with a new instance, built from this report's connection string
        /// and system objects, on every call.
        /// </summary>
        BL.Purchase.blPurchase objblPurchase;

        /// <summary>
        /// Parameterless constructor; leaves connection details to whatever the base's default
        /// constructor sets.
        /// </summary>
        public blMargin()
             : base()
         {
         }
         /// <summary>
         /// Hands the connection string and system objects to the base; blViewData reuses them when
         /// it builds blPurchase.
         /// </summary>
         public blMargin(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
             : base(ConnectionString, objSystemDef, objReturnTypes)
         {
         }
         /// <summary>
         /// The first table of the returned dataset has the column layout of the second table
         /// returned by blSaleRateUpdGetDtl. Rows are copied in two passes: every non-Purchase
         /// Challan row first, in original order, then Purchase Challan rows with DueQty above
         /// zero; challan rows with DueQty of zero or less are dropped. Example: Sales (A),
         /// Purchase Challan DueQty 0 (B), Purchase Challan DueQty 3 (C), Purchase Invoice (D)
         /// gives A, D, C.
         /// </summary>
         public DataSet blViewData(DateTime FromDate, DateTime ToDate, DataTable FilterProduct, DataTable FilterLocation)
         {
             objblPurchase = new Purchase.blPurchase(ConnectionString, objSystemDef, objReturnTypes);
             DataSet dsVw = new DataSet();
             DataSet dsVw1 = new DataSet();
             bool attrflag = false;
             SystemClass.General.ColumnStr ObjAttribute = null;
             // attrflag becomes true only when ColumnList holds a column whose FieldName is
             // Attribute and that column is Visible; if the column is missing or hidden, attrflag
             // stays false.
             ObjAttribute = ColumnList.Find(item => item.FieldName == "Attribute");
             if (ObjAttribute != null)
             {
                 if (ObjAttribute.Visible == true)
                 {
                     attrflag = true;
                 }
             }
             // The fetched dataset must contain at least two tables, since Tables[1] is read below
             // and Tables[0] is removed from the clone.
             dsVw = objblPurchase.blSaleRateUpdGetDtl(FromDate, ToDate, FilterProduct, FilterLocation, attrflag);
             if (attrflag == true)
             {
                 // Called before Clone so that dsVw1 takes its structure from dsVw as this call
                 // leaves it.
                 SetBHCRAttrColumn(dsVw, false, "Detail");
             }    
             // Clone copies every table's structure without rows; removing the clone's first table
             // leaves the copy of dsVw.Tables[1] at index 0, which is the table filled below.
             dsVw1 = dsVw.Clone();
             dsVw1.Tables.Remove(dsVw1.Tables[0]);
             // The pattern has no wildcards, so like compares against the whole TranName text;
             // this selects every row whose transaction is anything other than Purchase Challan.
             DataRow[] rows = dsVw.Tables[1].Select("TranName not like 'Purchase Challan'");
             if (rows.Length > 0)
             {
                 foreach (DataRow dr in rows)
                 {
                     DataRow newRow = dsVw1.Tables[0].NewRow();
                     // The row is copied by value through ItemArray because a DataRow already
                     // owned by dsVw.Tables[1] cannot be added to another table; this depends on
                     // both tables having the same columns in the same order, which the Clone
                     // provides.
                     newRow.ItemArray = dr.ItemArray;
                     dsVw1.Tables[0].Rows.Add(newRow);
                 }
             }
             // Second pass: only Purchase Challan rows with outstanding DueQty are appended, after
             // all rows kept by the first pass.
             var rows1 = dsVw.Tables[1].Select("TranName like 'Purchase Challan' And DueQty > 0");
             if (rows1.Length > 0)
             {
                 foreach (DataRow dr in rows1)
                 {
                     DataRow newRow = dsVw1.Tables[0].NewRow();
                     newRow.ItemArray = dr.ItemArray;
                     dsVw1.Tables[0].Rows.Add(newRow);
                 }
             }
             if (dsVw1.Tables.Count > 0)
             {                
                 // The expression calculation runs on the filtered copy rather than on dsVw, so it
                 // receives only the rows kept above.
                 objblPurchase.blCalculateExpression(dsVw1, "Detail", 'P');                
             }
             return dsVw1;
         }
         /// <summary>
         /// Calls the base first, then appends this report's columns. ind++ gives each column the
         /// next position starting at 0, so the call order here is the column order, and inserting
         /// a column shifts every later one by one.
         /// </summary>
         public override void SetColumnList(string ReportFlag)
         {
             base.SetColumnList(ReportFlag);

             int ind = 0;             
             AddColumn("SNo", "S.No.", 20, false, false, DBNull.Value, typeof(long), ind++, false, false, DBNull.Value, false);
             AddDateColumn("TranDate", "Invoice Date", 18, true, true, ind++);
             AddStringColumn("NameToDisplay", "Product", 30, true, true, ind++, 'x');
             AddStringColumn("ProdAlias", "Product Alias", 30, false, false, ind++, DBNull.Value);
             AddStringColumn("Batch", "Batch", 30, false, false, ind++);
             AddQtyColumn("Qty", "Qty", 10, true, true, ind++);
             AddQtyColumn("FreeQty", "Free Qty", 10, false, false, ind++);
             AddAmountColumn("SaleRate", "Sale Rate", 18, true, true, ind++);
             AddAmountColumn("NetSalesRate", "Net Sale Rate", 18, false, false, ind++);
             AddAmountColumn("MRP", "MRP", 18, true, true, ind++);
             AddAmountColumn("PurchaseRate", "Purchase Rate", 18, true, true, ind++);
             AddAmountColumn("CustomerMargin", "Customer Margin %", 18, true, true, ind++);
             AddAmountColumn("CostRate", "Cost Rate", 18, false, false, ind++);
             AddAmountColumn("SchemeDisc", "Scheme Disc.(Rs./Unit)", 18, true, true, ind++);
             AddAmountColumn("TradeDisc", "Trade Disc.(%)", 18, true, true, ind++);
             AddAmountColumn("LotDisc", "Lot Disc.", 18, true, true, ind++);
             AddStringColumn("TaxCode", "Tax Code", 30, false, false, ind++);
             AddAmountColumn("CashDisc", "Cash Disc", 18, false, false, ind++);
             AddColumn("SrNo", "SrNo", 20, false, false, DBNull.Value, typeof(long), ind++, false, false, DBNull.Value, false);
             AddAmountColumn("TaxRate", "Tax Rate", 18, true, true, ind++);
             AddAmountColumn("TotalAftDisc", "Total", 18, false, false, ind++);
             AddStringColumn("PartyDocNo", "Ref No.", 30, true, true, ind++);
             AddStringColumn("PartyName", "Vendor", 30, true, true, ind++);
             // TranName is the column blViewData filters on to separate Purchase Challan rows from
             // the others.
             AddStringColumn("TranName", "Transaction", 30, true, true, ind++, DBNull.Value, true);           
             AddColumn("Barcode", "Barcode", 20, false, false, DBNull.Value, typeof(long), ind++, false, false, DBNull.Value, false);                         
             AddStringColumn("Category", "Product Category", 30, false, false, ind++);           
             AddStringColumn("CategoryGroup", "Category Group", 30, false, false, ind++);                        
             AddStringColumn("GroupName", "Group Name", 30, false, false, ind++);
             AddStringColumn("GroupAlias", "Group Alias", 30, false, false, ind++);
             AddStringColumn("MfgGroupAlias", "Mfg.Group Alias", 30, false, false, ind++);
             AddStringColumn("MfgGroupName", "Mfg.Group Name", 30, false, false, ind++);
             AddStringColumn("Brand", "Brand", 30, false, false, ind++);
             AddStringColumn("ProdProduct", "ProdProduct", 30, false, false, ind++);
             AddStringColumn("Color", "Color", 30, false, false, ind++);
             AddDateColumn("ExpiryDate", "Expiry Date", 18, false, false, ind++);
             AddColumn("FKLotID", "Lot No.", 10, false, false, DBNull.Value, typeof(long), ind++, false, false, 'x');             
             AddStringColumn("RateUnitDesc", "Rate Unit", 30, false, false, ind++);
             AddStringColumn("QtyUnitDesc", "Qty Unit", 30, false, false, ind++);
             AddAmountColumn("ProdConv1", "Contains", 18, false, false, ind++);
             AddDateColumn("MfgDate", "Mfg. Date", 18, false, false, ind++);
             AddAmountColumn("GrossAmt", "Gross Amount", 18, false, false, ind++);
             AddStringColumn("SchemeDiscType", "Scheme Disc Type", 30, true, true, ind++);
             AddAmountColumn("TaxableAmt", "Taxable Amount", 18, false, false, ind++);
             AddAmountColumn("TaxAmt", "Tax Amount", 18, false, false, ind++);
             AddStringColumn("Remarks", "Remarks", 30, false, false, ind++);
             AddColumn("MinStock", "MinStock", 20, false, false, DBNull.Value, typeof(int), ind++, false, false, DBNull.Value, false);
             AddColumn("MaxStock", "MaxStock", 20, false, false, DBNull.Value, typeof(int), ind++, false, false, DBNull.Value, false);
             AddStringColumn("Unit1", "Unit1", 30, false, false, ind++);
             AddStringColumn("Unit2", "Unit2", 30, false, false, ind++);
             AddStringColumn("SaleRateCalcMethod", "SaleRateCalcMethod", 30, false, false, ind++);
             AddAmountColumn("TradeRate", "Trade Rate", 18, false, false, ind++);
             AddAmountColumn("DistributionRate", "Distribution Rate", 18, false, false, ind++);
             AddAmountColumn("SuggestedRate", "Suggested Rate", 18, false, false, ind++);
             AddAmountColumn("ProdSaleRate", "Prod.Sale Rate", 18, false, false, ind++);
             AddAmountColumn("ProdMRP", "Prod.MRP", 18, false, false, ind++);
             AddAmountColumn("ProdTradeRate", "Prod.Trade Rate", 18, false, false, ind++);                
             AddAmountColumn("ProdDistributionRate", "Prod.Distribution Rate", 18, false, false, ind++);
             AddAmountColumn("ProdPurchaseRate", "Prod.Purchase Rate", 18, false, false, ind++);
             AddAmountColumn("ProdSuggestedRate", "Prod.Suggested Rate", 18, false, false, ind++);
             AddAmountColumn("ProdCostRate", "Prod.Cost Rate", 18, false, false, ind++);
             AddColumn("ProdBarcode", "ProdBarcode", 20, false, false, DBNull.Value, typeof(long), ind++, false, false, DBNull.Value, false);
             AddStringColumn("ProdStrength", "Strength", 30, false, false, ind++);
             AddStringColumn("STaxCode", "Sale Tax/L", 30, false, false, ind++);
             AddAmountColumn("MarginPer", "ProdCatgMargin", 18, false, false, ind++);
             AddStringColumn("CaseLot", "CaseLot", 30, false, false, ind++);
             AddAmountColumn("FutureScheme", "Future Scheme", 18, false, false, ind++);
             AddAmountColumn("Deduction", "Deduction", 18, false, false, ind++);            
             AddStringColumn("ShelfID", "Shelf No.", 30, false, false, ind++);
             AddDateColumn("StockDate", "Stock Date", 18, false, false, ind++);                         
             AddStringColumn("UniqueID", "UniqueID", 30, false, false, ind++);
             AddAmountColumn("MRPMargin", "MRP Margin", 18, false, false, ind++);
             AddAmountColumn("VendorMargin", "Vendor Margin", 18, true, true, ind++);
             AddAmountColumn("SaleRateOnMRP", "SaleRateOnMRP", 18, false, false, ind++);
             AddAmountColumn("MarginAmt", "MarginAmt", 18, false, false, ind++);
             AddStringColumn("MarginOn", "MarginOn", 30, false, false, ind++);
             AddAmountColumn("DiscountPer", "DiscountPerc", 18, false, false, ind++);
             AddAmountColumn("DiscountAmt", "DiscountAmt", 18, false, false, ind++);
             AddStringColumn("DiscountOn", "DiscountOn", 30, false, false, ind++);
             AddAmountColumn("LessFreeProdAmt", "LessFreeProdAmt", 18, false, false, ind++);
             AddAmountColumn("GrossAmtOfFreeProd", "GrossAmtOfFreeProd", 18, false, false, ind++);
             AddAmountColumn("DiscountOnAmt", "DiscountOnAmt", 18, false, false, ind++);
             AddAmountColumn("MarginOnAmt", "MarginOnAmt", 18, false, false, ind++);
             AddColumn("MRPUnit", "Sale Rate Unit", 20, false, false, DBNull.Value, typeof(char), ind++, false, false, DBNull.Value, false);
             AddColumn("PurchaseRateUnit", "PurchaseRateUnit", 20, false, false, DBNull.Value, typeof(char), ind++, false, false, DBNull.Value, false);
             AddAmountColumn("Rate", "Rate", 18, false, false, ind++);
             AddAmountColumn("MRPToPrint", "MRP To Print", 18, false, false, ind++);
             AddStringColumn("BatchToPrint", "Batch To Print", 30, false, false, ind++);
             AddStringColumn("ColorToPrint", "Color To Print", 30, false, false, ind++);
             AddQtyColumn("ReturnQty", "ReturnQty", 10, false, false, ind++);
             AddQtyColumn("ActualQty", "Actual Qty", 10, false, false, ind++);
             AddColumn("ActualRateUnit", "ActualRateUnit", 20, false, false, DBNull.Value, typeof(char), ind++, false, false, DBNull.Value, false);
             AddAmountColumn("FreightAmt", "FreightAmt", 18, false, false, ind++);
             AddDateColumn("PartyDate", "PartyDate", 18, false, false, ind++);
             AddAmountColumn("InvoiceAmount", "InvoiceAmount", 18, false, false, ind++);
             AddStringColumn("TaxDesc", "TaxDesc", 30, false, false, ind++);
             AddColumn("EntryNo", "EntryNo", 20, false, false, DBNull.Value, typeof(long), ind++, false, false, DBNull.Value, false);             
             AddStringColumn("Scheme", "Scheme", 30, false, false, ind++);
             AddStringColumn("TranAlias", "TranAlias", 30, false, false, ind++);
             AddStringColumn("CreatedBy", "CreatedBy", 30, false, false, ind++);
             AddStringColumn("UserName", "UserName", 30, false, false, ind++);
             AddStringColumn("CheckedBy", "CheckedBy", 30, false, false, ind++);
             AddStringColumn("Unit3", "Unit3", 30, false, false, ind++);
             AddStringColumn("SKUDefinition", "SKUDefinition", 30, false, false, ind++);
             AddAmountColumn("SaleSchemeDisc", "Sales Scheme Disc.", 18, false, false, ind++);
             AddQtyColumn("SaleSchemeQty", "Sales Scheme Qualifying Qty", 10, false, false, ind++);
             AddAmountColumn("ProdConv2", "ProdConv2", 18, false, false, ind++);
             AddStringColumn("ProdUnitApply", "ProdUnitApply", 30, false, false, ind++);
             AddColumn("PromotionUnit", "PromotionUnit", 20, false, false, DBNull.Value, typeof(char), ind++, false, false, DBNull.Value, false);
             AddStringColumn("Location", "StockLocation", 30, false, false, ind++);
             // blViewData looks this column up by the name Attribute; when it is visible,
             // blViewData asks for attribute data and calls SetBHCRAttrColumn.
             AddStringColumn("Attribute", "Attribute", 18, false, false, ind++);
             AddStringColumn("LotAlias", "Lot Alias", 15, false, false, ind++);
             AddIDColumn("ID", "ID", 10, false, false, ind++, true);
             AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ind++, true);
             AddIDColumn("FKProdID", "FKProdID", 10, false, false, ind++, true);
          
         }
         /// <summary>
         /// After the base parameters, adds the Date Range input, defaulting to DateTime.Now, and
         /// the Product filter button on the home tab, then sets ParamCount to 4.
         /// </summary>
         public override void SetParamList(string ReportFlag)
         {
             base.SetParamList(ReportFlag);
             AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true, DateTime.Now);
             AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb1", 2, 2, "Product", 100, 100, true, null);
             ParamCount = 4;
         }
    }
}
