/*
 * Builds the sales-and-stock statement report: two entry points pass about fifty filter and print
 * options to a stored procedure as parallel name and value arrays and return the resulting
 * DataSet, and two overrides describe the report's output columns and input parameters to the
 * blReports base. blViewData relies on the inherited blGetReportData, for which the constructors
 * set GetDataSP. blGetData calls GlobalConnection directly with its own procedure name and
 * ConnectionString. Both read two values from objSystemDef that the caller does not pass, so the
 * system definition must be set before either is called. SetColumnList adds columns in a fixed
 * order using a running position counter, and the report flag, an optional ":D" marker and the
 * registered business type decide which column groups are included.
 */
using System;
using SystemClass;

namespace BL.Reports
{
    /// <summary>
    /// Report class on top of blReports. It uses the inherited GetDataSP, objSystemDef and
    /// ConnectionString and overrides the column and parameter descriptions. Its data methods and
    /// its parameter description must agree on where OrderString and ColumnString sit in the
    /// parameter list.
    /// </summary>
    class blSalesAndStkStatement : blReports
    {
        /// <summary>
        /// Sets only the procedure name. The connection string and system definition are whatever
        /// the base class's parameterless constructor leaves, so blViewData and blGetData need
        /// objSystemDef to be assigned some other way before they run.
        /// </summary>
        public blSalesAndStkStatement()
        {
            GetDataSP = "uspSalesAndStkStatementRpt";
        }
        /// <summary>
        /// Passes the connection string, system definition and return types to the base class, then
        /// sets the same procedure name as the parameterless constructor, so both construction
        /// paths use one procedure.
        /// </summary>
        public blSalesAndStkStatement(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspSalesAndStkStatementRpt";
        }

        /// <summary>
        /// Runs the report through the inherited blGetReportData using the procedure set in
        /// GetDataSP. The trailing defaults let older callers leave out GenerateData (false),
        /// IsCurrentStock (true) and ScheduleID (0). When GenerateData is true the DataSet is
        /// returned without the SetBHCRAttrColumn step.
        /// </summary>
        public System.Data.DataSet blViewData(System.DateTime FromDate, System.DateTime ToDate, System.Data.DataTable ProductFilter, System.Data.DataTable LocationFilter, bool IsRateWise, bool IsSummary, bool IsIncludePendingChallan, char SalesrateFlag, char PurchaseRateFlag, bool IsDeductReturn, bool IsPrintPurchaseFreeQty, bool IsSalesFreeQty, bool PurchaseRtnFreeQty, bool IsSalesRtnFreeQty, bool IsPrintOpClFreeQty, bool IsPrintPurchaseFreeValue, bool IsSalesFreeValue, bool PurchaseRtnFreeValue, bool IsSalesRtnFreeValue, bool IsPrintOpClFreeValue, bool IsPrintReplacement, bool IsPrintReturn, bool IsPrintSurplus, bool IsPrintShortage, bool IsPrintStockTransfer, bool IsPrintProdConv, bool IsPrinNilTranProd, bool IsPrintPurchaseDetail, System.Data.DataTable PartyFilter, bool IsPrintFrQtySalesRepl, bool IsPrintFrQtyPurchaseRepl, bool IsIncludePendingReturn, bool IsPrintExpiry, bool IsMfgRequired, bool DispVirtual, bool LocationWise, string OrderString, string ColumnString, bool IsReorder, decimal ReorderFactor, bool IsNearExpiryItem, bool IsDumpDays, decimal DumpDays, string InvAttr, System.Data.DataTable dtInvAttrFilter, bool GenerateData = false, bool IsCurrentStock = true, long ScheduleID = 0)
        {
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            // Each name is paired by index with the entry at the same index in paramvalue, and
            // both arrays hold 50 entries. Adding, removing or moving a name without the matching
            // value shifts every later pairing, so each option after that point reaches the
            // procedure under the wrong name. Positions 37 and 38 are also fixed by SetParamList.
            string[] paramname = { "FromDate", "ToDate", "FilterProduct", "FilterLocation", "RateWise", "IsSummary", "RateFlag", "InclPendingChallan", "SalesRateFlag", "PurchaserateFlag", "LessReturn", "PrintPurchaseFreeQty", "PrintSalesFreeQty", "PrintPurchaseRtnFreeQty", "PrintSalesRtnFreeQty", "PrintOpClFreeQty", "PrintPurchaseFreeValue", "PrintSalesFreeValue", "PrintPurchaseRtnFreeValue", "PrintSalesRtnFreeValue", "PrintOpClFreeValue", "PrintReplacement", "PrintReturn", "PrintSurplus", "PrintShortage", "PrintStockTransfer", "PrintProdConv", "PrintNilTranProd", "PrintPurchaseDetail", "FilterVendor", "InclPendingReturn", "PrintPurchaseReplFreeQty", "PrintSalesReplFreeQty", "PrintExpiry", "IsMfgRequired", "DispVirtual", "LocationWise", "OrderString", "ColumnString", "IsReorder", "ReorderFactor", "IsNearExpiryItem", "IsDumpDays", "DumpDays", "NoOfDaysNearExpiry", "InvAttr", "InvAttrFilter", "GenerateData", "IsCurrentStock", "ScheduleID" };
            // The order here follows the name array, not the method signature. The signature lists
            // IsPrintFrQtySalesRepl before IsPrintFrQtyPurchaseRepl, but here the purchase flag
            // comes first so that it lines up with "PrintPurchaseReplFreeQty". PartyFilter fills
            // "FilterVendor". "RateFlag" takes objSystemDef.StockValCalcOn and
            // "NoOfDaysNearExpiry" takes objSystemDef.NoOfDaysNearExp, so these two come from
            // system settings rather than from the caller.
            object[] paramvalue = { FromDate, ToDate, ProductFilter, LocationFilter, IsRateWise, IsSummary, objSystemDef.StockValCalcOn, IsIncludePendingChallan, SalesrateFlag, PurchaseRateFlag, IsDeductReturn, IsPrintPurchaseFreeQty, IsSalesFreeQty, PurchaseRtnFreeQty, IsSalesRtnFreeQty, IsPrintOpClFreeQty, IsPrintPurchaseFreeValue, IsSalesFreeValue, PurchaseRtnFreeValue, IsSalesRtnFreeValue, IsPrintOpClFreeValue, IsPrintReplacement, IsPrintReturn, IsPrintSurplus, IsPrintShortage, IsPrintStockTransfer, IsPrintProdConv, IsPrinNilTranProd, IsPrintPurchaseDetail, PartyFilter, IsIncludePendingReturn, IsPrintFrQtyPurchaseRepl, IsPrintFrQtySalesRepl, IsPrintExpiry, IsMfgRequired, DispVirtual, LocationWise, OrderString, ColumnString, IsReorder, ReorderFactor, IsNearExpiryItem, IsDumpDays, DumpDays, objSystemDef.NoOfDaysNearExp, InvAttr, dtInvAttrFilter, GenerateData, IsCurrentStock, ScheduleID };
            // The result of this call replaces the empty DataSet created above. Which procedure
            // runs, and which connection is used, is up to the inherited method.
            objDataSet = blGetReportData(paramname, paramvalue);
            // Only the view path applies SetBHCRAttrColumn. When GenerateData is true the
            // procedure's output is returned as is, for example when the call is made to build
            // data rather than to show it.
            if (!GenerateData)
            {
                SetBHCRAttrColumn(objDataSet, true);
            }
            return objDataSet;
        }

        /// <summary>
        /// Same options as blViewData without GenerateData, and IsCurrentStock and ScheduleID have
        /// no defaults, so every caller must supply them. Instead of the inherited report call,
        /// this method names its own procedure and connection string, and it always applies
        /// SetBHCRAttrColumn.
        /// </summary>
        public System.Data.DataSet blGetData(System.DateTime FromDate, System.DateTime ToDate, System.Data.DataTable ProductFilter, System.Data.DataTable LocationFilter, bool IsRateWise, bool IsSummary, bool IsIncludePendingChallan, char SalesrateFlag, char PurchaseRateFlag, bool IsDeductReturn, bool IsPrintPurchaseFreeQty, bool IsSalesFreeQty, bool PurchaseRtnFreeQty, bool IsSalesRtnFreeQty, bool IsPrintOpClFreeQty, bool IsPrintPurchaseFreeValue, bool IsSalesFreeValue, bool PurchaseRtnFreeValue, bool IsSalesRtnFreeValue, bool IsPrintOpClFreeValue, bool IsPrintReplacement, bool IsPrintReturn, bool IsPrintSurplus, bool IsPrintShortage, bool IsPrintStockTransfer, bool IsPrintProdConv, bool IsPrinNilTranProd, bool IsPrintPurchaseDetail, System.Data.DataTable PartyFilter, bool IsPrintFrQtySalesRepl, bool IsPrintFrQtyPurchaseRepl, bool IsIncludePendingReturn, bool IsPrintExpiry, bool IsMfgRequired, bool DispVirtual, bool LocationWise, string OrderString, string ColumnString, bool IsReorder, decimal ReorderFactor, bool IsNearExpiryItem, bool IsDumpDays, decimal DumpDays, string InvAttr, System.Data.DataTable dtInvAttrFilter, bool IsCurrentStock, long ScheduleID)
        {
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            // This array holds 49 names: the blViewData list with "GenerateData" removed.
            // "IsCurrentStock" and "ScheduleID" therefore sit one index earlier than in
            // blViewData, while everything up to "InvAttrFilter", including OrderString at 37 and
            // ColumnString at 38, keeps the same index.
            string[] paramname = { "FromDate", "ToDate", "FilterProduct", "FilterLocation", "RateWise", "IsSummary", "RateFlag", "InclPendingChallan", "SalesRateFlag", "PurchaserateFlag", "LessReturn", "PrintPurchaseFreeQty", "PrintSalesFreeQty", "PrintPurchaseRtnFreeQty", "PrintSalesRtnFreeQty", "PrintOpClFreeQty", "PrintPurchaseFreeValue", "PrintSalesFreeValue", "PrintPurchaseRtnFreeValue", "PrintSalesRtnFreeValue", "PrintOpClFreeValue", "PrintReplacement", "PrintReturn", "PrintSurplus", "PrintShortage", "PrintStockTransfer", "PrintProdConv", "PrintNilTranProd", "PrintPurchaseDetail", "FilterVendor", "InclPendingReturn", "PrintPurchaseReplFreeQty", "PrintSalesReplFreeQty", "PrintExpiry", "IsMfgRequired", "DispVirtual", "LocationWise", "OrderString", "ColumnString", "IsReorder", "ReorderFactor", "IsNearExpiryItem", "IsDumpDays", "DumpDays", "NoOfDaysNearExpiry", "InvAttr", "InvAttrFilter", "IsCurrentStock", "ScheduleID" };
            // The pairing is the same as in blViewData, including the two objSystemDef values and
            // the purchase-before-sales order of the replacement free-quantity flags. It must stay
            // at 49 entries, aligned with the names above.
            object[] paramvalue = { FromDate, ToDate, ProductFilter, LocationFilter, IsRateWise, IsSummary, objSystemDef.StockValCalcOn, IsIncludePendingChallan, SalesrateFlag, PurchaseRateFlag, IsDeductReturn, IsPrintPurchaseFreeQty, IsSalesFreeQty, PurchaseRtnFreeQty, IsSalesRtnFreeQty, IsPrintOpClFreeQty, IsPrintPurchaseFreeValue, IsSalesFreeValue, PurchaseRtnFreeValue, IsSalesRtnFreeValue, IsPrintOpClFreeValue, IsPrintReplacement, IsPrintReturn, IsPrintSurplus, IsPrintShortage, IsPrintStockTransfer, IsPrintProdConv, IsPrinNilTranProd, IsPrintPurchaseDetail, PartyFilter, IsIncludePendingReturn, IsPrintFrQtyPurchaseRepl, IsPrintFrQtySalesRepl, IsPrintExpiry, IsMfgRequired, DispVirtual, LocationWise, OrderString, ColumnString, IsReorder, ReorderFactor, IsNearExpiryItem, IsDumpDays, DumpDays, objSystemDef.NoOfDaysNearExp, InvAttr, dtInvAttrFilter, IsCurrentStock, ScheduleID };
            // This call bypasses GetDataSP and the inherited blGetReportData. It names
            // "uspSalesAndStkGetData" directly and passes the inherited ConnectionString, so
            // changing the constructors' procedure name does not affect this path.
            objDataSet = GlobalConnection.GetDataSet("uspSalesAndStkGetData", paramname, paramvalue, ConnectionString);
            // Unlike blViewData, this step is unconditional because this method has no
            // GenerateData switch.
            SetBHCRAttrColumn(objDataSet, true);
            return objDataSet;
        }

        /// <summary>
        /// Declares the report's columns for a given flag. The values tested are "L1", "L2" and
        /// "S1", and an optional ":D" marker adds two stock-detail columns. Any other flag gets the
        /// columns that every report shares. Each column's place comes from a running counter, so a
        /// group included under one flag shifts the positions of every later column.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            // Set only when the marker is found. It decides whether IssueAttrQty and
            // IssueAttrValue are added after the out-stock group.
            bool isStockDetail = false;
            // Contains matches the marker anywhere in the flag, and Replace removes every
            // occurrence. For example, "L1:D" becomes "L1" with stock detail on, and "S1" stays
            // "S1" with stock detail off.
            if (ReportFlag.Contains(":D"))
            {
                ReportFlag = ReportFlag.Replace(":D", "");
                isStockDetail = true;
            }
            // The base class receives the flag without the marker, so it never sees ":D". The
            // equality tests below also depend on the stripped value, since "L1:D" would match
            // none of them.
            base.SetColumnList(ReportFlag);
            // Zero-based ordinal, taken and then incremented by every add call. The 26 columns
            // from FKProdID to StockLocation always take positions 0 to 25, so the first
            // conditional column starts at 26.
            int pos = 0;

            // FKProdID is added through AddIDColumn as the first column, at position 0, before all
            // the descriptive product columns.
            AddIDColumn("FKProdID", "FKProdID", 10, true, true, pos++);
            AddStringColumn("NameToDisplay", "NameToDisplay", 30, true, true, pos++, 'x', true);
            AddStringColumn("NameToPrint", "NameToPrint", 30, false, false, pos++, 'x');
            AddStringColumn("Description", "Description", 50, false, false, pos++, 'x');
            AddStringColumn("Product", "Product", 30, false, false, pos++);
            AddStringColumn("ProdAlias", "ProdAlias", 30, false, false, pos++);
            AddStringColumn("Unit1", "Unit1", 30, false, false, pos++);
            AddStringColumn("Unit2", "Unit2", 30, false, false, pos++);
            AddStringColumn("CategoryGroup", "Category Group", 30, false, false, pos++, 'x');
            AddStringColumn("Category", "Category", 30, false, false, pos++, 'x');
            AddStringColumn("MasterMktCo", "Marketing Company", 30, false, false, pos++, 'x');
            AddStringColumn("MarketingCo", "Marketing Group", 30, false, false, pos++, 'x');
            AddStringColumn("ManufacturingCo", "ManufacturingCo", 30, true, true, pos++, 'x');
            AddStringColumn("MfgStation", "Mfg.Station", 20, false, false, pos++, 'x');
            AddStringColumn("Brand", "Brand", 30, false, false, pos++, 'x');
            AddStringColumn("Attribute", "Attribute", 18, false, false, pos++);
            AddStringColumn("HSNCODE", "HSN/SAC", 10, true, true, pos++);
            AddStringColumn("SGSTRate", "SGST", 10, false, false, pos++);
            AddStringColumn("CGSTRate", "CGST", 10, false, false, pos++);
            AddStringColumn("SalesTaxCode", "SalesTax", 12, false, false, pos++);
            AddStringColumn("PurchaseTaxCode", "PurchaseTax", 12, false, false, pos++);
            AddStringColumn("Cess", "Cess", 10, false, false, pos++);
            AddStringColumn("IGSTRate", "IGST", 10, false, false, pos++);
            AddStringColumn("TaxRate", "TaxRate", 10, true, true, pos++);
            // CaseLot is the one column in this opening group added through the general AddColumn,
            // with an explicit decimal type and a DBNull default. All of its neighbours are string
            // columns.
            AddColumn("CaseLot", "Case Lot", 10, false, false, DBNull.Value, typeof(decimal), pos++);
            AddStringColumn("StockLocation", "StockLocation", 10, false, false, pos++);

            // Under "L2" the two date columns take positions 26 and 27, and no ProdProdConv1
            // column is added. Every other flag adds ProdProdConv1 at position 26 instead, so L2
            // reports have one more column before Strength.
            if (ReportFlag == "L2")
            {
                AddDateColumn("FromDate", "FromDate", 30, false, false, pos++, 'x');
                AddDateColumn("ToDate", "ToDate", 30, false, false, pos++, 'x');
            }
            else if (ReportFlag == "L1")
            {
                // The L1 branch and the fallback branch add the same column. They differ only in
                // the two flags after the width: true under "L1" and false otherwise.
                AddAmountColumn("ProdProdConv1", "ProdProdConv", 18, true, true, pos++, false, false, 'y');
            }
            else
            {
                AddAmountColumn("ProdProdConv1", "ProdProdConv", 18, false, false, pos++, false, false, 'y');
            }
            // These five product columns are always added. They land at 27 to 31 for every flag
            // except "L2", where they land at 28 to 32.
            AddStringColumn("Strength", "Strength", 30, false, false, pos++);
            AddStringColumn("ShelfID", "Shelf No.", 30, false, false, pos++);
            AddAmountColumn("ProdMRP", "ProdMRP", 18, true, true, pos++, false, false, 'y');
            AddAmountColumn("ProdSaleRate", "ProdSaleRate", 18, true, true, pos++, false, false, 'y');
            AddAmountColumn("ProdTradeRate", "ProdTradeRate", 18, true, true, pos++, false, false, 'y');

            // Adds 13 lot-level columns, only for "S1" and "L1". Worked positions for OpStock:
            // under "L1" or "S1" it lands at 26 + 1 + 5 + 13 = 45. Under "L2" it lands at 26 + 2 +
            // 5 = 33. Under any other flag it lands at 32.
            if (ReportFlag == "S1" || ReportFlag == "L1")
            {

                AddAmountColumn("DtlProdConv1", "ProdConv1", 18, false, false, pos++, false, false, 'y');
                AddStringColumn("Batch", "Batch", 30, true, true, pos++);
                AddDateColumn("ExpiryDate", "ExpiryDate", 18, true, true, pos++);
                AddDateColumn("LotMfgDate", "MfgDate", 18, true, true, pos++);
                AddStringColumn("Color", "Color", 30, true, true, pos++);
                AddAmountColumn("MRP", "MRP", 18, true, true, pos++, false, false, 'y');
                // Barcode is typed long through AddColumn with a DBNull default, not through a
                // string or amount helper.
                AddColumn("Barcode", "Barcode", 15, false, false, DBNull.Value, typeof(long), pos++);
                AddAmountColumn("SaleRate", "Sale Rate", 18, true, true, pos++, false, false, 'y');
                // Unlike the other columns, the two flags here come from system settings:
                // objSystemDef.TradeRate for this column and objSystemDef.DistributionRate for the
                // next. Both flags change with the setting.
                AddAmountColumn("TradeRate", "Trade Rate", 18, objSystemDef.TradeRate, objSystemDef.TradeRate, pos++, false, false, 'y');
                AddAmountColumn("DistributionRate", "Distribution Rate", 18, objSystemDef.DistributionRate, objSystemDef.DistributionRate, pos++, false, false, 'y');
                AddAmountColumn("PurchaseRate", "Purchase Rate", 18, true, true, pos++, false, false, 'y');
                AddStringColumn("LotRemarks", "Lot Remark", 30, false, false, pos++);
                AddStringColumn("LotAlias", "Lot Alias", 15, false, false, pos++);
            }

            // The opening-stock group of eight columns is always added. It follows the same layout
            // used by most movement groups below: base quantity, Unit1 and Unit2 quantities, rate,
            // value, then free quantity in the three units.
            AddQtyColumn("OpStock", "OpStock", 10, true, true, pos++);
            AddQtyColumn("OpStockUnit1", "OpStock(Unit1)", 10, false, false, pos++);
            AddQtyColumn("OpStockUnit2", "OpStock(Unit2)", 10, false, false, pos++);
            AddAmountColumn("OpRate", "OpRate", 18, true, true, pos++, false, false, 'y');
            // Value columns pass true, true after the position, while rate columns such as OpRate
            // on the line above pass false, false. This split between value and rate columns
            // repeats through the amount columns below, so a new group should keep it.
            AddAmountColumn("OpValue", "OpValue", 18, true, true, pos++, true, true, 'y');
            AddQtyColumn("OpFree", "OpFree", 10, false, false, pos++);
            AddQtyColumn("OpFreeUnit1", "OpFree(Unit1)", 10, false, false, pos++);
            AddQtyColumn("OpFreeUnit2", "OpFree(Unit2)", 10, false, false, pos++);

            // Receipt-side movement groups are added only under "L1" or "L2". "S1" and other flags
            // go straight from opening stock to location and in-stock columns, which is why
            // FKLocationID sits at position 53 under "S1".
            if (ReportFlag == "L1" || ReportFlag == "L2")
            {
                //PurchaseQty
                AddQtyColumn("PurchaseQty", "PurchaseQty", 10, true, true, pos++);
                AddQtyColumn("PurchaseQtyUnit1", "PurchaseQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseQtyUnit2", "PurchaseQty(Unit2)", 10, false, false, pos++);
                // The purchase rate in this group is named PurchaseRateStk, not PurchaseRate.
                // Under "L1" the lot block has already added a PurchaseRate column, so the two
                // names must stay different.
                AddAmountColumn("PurchaseRateStk", "PurchaseRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("PurchaseValue", "PurchaseValue", 18, true, true, pos++, true, true, 'y');
                AddQtyColumn("PurchaseFreeQty", "PurchaseFreeQty", 10, false, false, pos++);
                AddQtyColumn("PurchaseFreeQtyUnit1", "PurchaseFreeQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseFreeQtyUnit2", "PurchaseFreeQty(Unit2)", 10, false, false, pos++);
                //SampleIn
                AddAmountColumn("SampleIn", "SampleIn", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("SampleInUnit1", "SampleIn(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("SampleInUnit2", "SampleIn(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("SampleInRate", "SampleInRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("SampleInValue", "SampleInValue", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("SampleInFree", "SampleInFree", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("SampleInFreeUnit1", "SampleInFree(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("SampleInFreeUnit2", "SampleInFree(Unit2)", 18, false, false, pos++, true, true, 'y');
                //TransferIn
                AddAmountColumn("TransferIn", "TransferIn", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("TransferInUnit1", "TransferIn(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("TransferInUnit2", "TransferIn(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("TransferInRate", "TransferInRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("TransferInValue", "TransferInValue", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("TransferInFree", "TransferInFree", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("TransferInFreeUnit1", "TransferInFree(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("TransferInFreeUnit2", "TransferInFree(Unit2)", 18, false, false, pos++, true, true, 'y');
                //JWReceivedQty
                AddQtyColumn("JWReceivedQty", "JWReceivedQty", 10, true, true, pos++);
                AddQtyColumn("JWReceivedQtyUnit1", "JWReceivedQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("JWReceivedQtyUnit2", "JWReceivedQty(Unit2)", 10, false, false, pos++);
                // The rate column here is added through AddQtyColumn with two trailing false
                // flags. This group has no free-quantity columns, unlike the purchase and sample
                // groups above.
                AddQtyColumn("JWReceivedQtyRate", "JWReceivedQtyRate", 10, true, true, pos++, false, false);
                AddQtyColumn("JWReceivedQtyValue", "JWReceivedQtyValue", 10, true, true, pos++);
                //ProdConvOutQty
                AddQtyColumn("ProdConvOutQty", "ProdConvOutQty", 10, false, false, pos++);
                AddQtyColumn("ProdConvOutQtyUnit1", "ProdConvOutQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("ProdConvOutQtyUnit2", "ProdConvOutQty(Unit2)", 10, false, false, pos++);
                AddAmountColumn("ProdConvOutRate", "ProdConvOutRate", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("ProdConvOutValue", "ProdConvOutValue", 18, false, false, pos++, true, true, 'y');
                //SalesReturnQty
                AddQtyColumn("SalesReturnQty", "SalesReturnQty", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyUnit1", "SalesReturnQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyUnit2", "SalesReturnQty(Unit2)", 10, false, false, pos++);
                AddAmountColumn("SalesReturnRate", "SalesReturnRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("SalesReturnValue", "SalesReturnValue", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("SalesReturnFreeQty", "SalesReturnFreeQty", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtyUnit1", "SalesReturnFreeQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtyUnit2", "SalesReturnFreeQty(Unit2)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyExp", "SalesReturnQtyExp", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyExpUnit1", "SalesReturnQtyExp(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyExpUnit2", "SalesReturnQtyExp(Unit2)", 10, false, false, pos++);
                AddAmountColumn("SalesReturnRateExp", "SalesReturnRateExp", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("SalesReturnValueExp", "SalesReturnValueExp", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("SalesReturnFreeQtyExp", "SalesReturnFreeQtyExp", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtyExpUnit1", "SalesReturnFreeQtyExp(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtyExpUnit2", "SalesReturnFreeQtyExp(Unit2)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyTr", "SalesReturnQtyTr", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyTrUnit1", "SalesReturnQtyTr(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyTrUnit2", "SalesReturnQtyTr(Unit2)", 10, false, false, pos++);
                AddAmountColumn("SalesReturnRateTr", "SalesReturnRateTr", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("SalesReturnValueTr", "SalesReturnValueTr", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("SalesReturnFreeQtyTr", "SalesReturnFreeQtyTr", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtyTrUnit1", "SalesReturnFreeQtyTr(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtyTrUnit2", "SalesReturnFreeQtyTr(Unit2)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyExpTr", "SalesReturnQtyExpTr", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyExpTrUnit1", "SalesReturnQtyExpTr(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyExpTrUnit2", "SalesReturnQtyExpTr(Unit2)", 10, false, false, pos++);
                AddAmountColumn("SalesReturnRateExpTr", "SalesReturnRateExpTr", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("SalesReturnValueExpTr", "SalesReturnValueExpTr", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("SalesReturnFreeQtyExpTr", "SalesReturnFreeQtyExpTr", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtyExpTrUnit1", "SalesReturnFreeQtyExpTr(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtyExpTrUnit2", "SalesReturnFreeQtyExpTr(Unit2)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtySm", "SalesReturnQty(Sample)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtySmUnit1", "SalesReturnQtySm(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtySmUnit2", "SalesReturnQtySm(Unit2)", 10, false, false, pos++);
                AddAmountColumn("SalesReturnRateSm", "SalesReturnRateSm", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("SalesReturnValueSm", "SalesReturnValueSm", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("SalesReturnFreeQtySm", "SalesReturnFreeQtySm", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtySmUnit1", "SalesReturnFreeQtySm(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtySmUnit2", "SalesReturnFreeQtySm(Unit2)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyExpSm", "SalesReturnQtyExpSm", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyExpSmUnit1", "SalesReturnQtyExpSm(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnQtyExpSmUnit2", "SalesReturnQtyExpSm(Unit2)", 10, false, false, pos++);
                AddAmountColumn("SalesReturnRateExpSm", "SalesReturnRateExpSm", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("SalesReturnValueExpSm", "SalesReturnValueExpSm", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("SalesReturnFreeQtyExpSm", "SalesReturnFreeQtyExpSm", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtyExpSmUnit1", "SalesReturnFreeQtyExpSm(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReturnFreeQtyExpSmUnit2", "SalesReturnFreeQtyExpSm(Unit2)", 10, false, false, pos++);
                //PurchaseReplQty
                AddQtyColumn("PurchaseReplQty", "PurchaseReplQty", 10, false, false, pos++);
                AddQtyColumn("PurchaseReplQtyUnit1", "PurchaseReplQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReplQtyUnit2", "PurchaseReplQty(Unit2)", 10, false, false, pos++);
                AddAmountColumn("PurchaseReplRate", "PurchaseReplRate", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("PurchaseReplValue", "PurchaseReplValue", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("PurchaseReplFreeQty", "PurchaseReplFreeQty", 10, false, false, pos++);
                AddQtyColumn("PurchaseReplFreeQtyUnit1", "PurchaseReplFreeQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReplFreeQtyUnit2", "PurchaseReplFreeQty(Unit2)", 10, false, false, pos++);
                AddQtyColumn("SurplusStock", "SurplusStock", 10, false, false, pos++);
                AddQtyColumn("SurplusStockUnit1", "SurplusStock(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SurplusStockUnit2", "SurplusStock(Unit2)", 10, false, false, pos++);
                AddAmountColumn("SurplusStockRate", "SurplusStockRate", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("SurplusStockValue", "SurplusStockValue", 18, false, false, pos++, true, true, 'y');
                // The received-transfer and other-receipt groups use AddAmountColumn even for
                // their unit quantities. The column names keep the "Recieved" spelling, and the
                // data columns returned by the procedure must carry that exact name.
                AddAmountColumn("RecievedLocationTransfer", "RecievedLocationTransfer", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("RecievedLocationTransferUnit1", "RecievedLocationTransfer(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("RecievedLocationTransferUnit2", "RecievedLocationTransfer(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("RecievedLocationTransferRate", "RecievedLocationTransferRate", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("RecievedLocationTransferValue", "RecievedLocationTransferValue", 18, false, false, pos++, true, true, 'y');
                // Other receipts lists base, Unit1 and Unit2, then the free receipts in three
                // units, then rate and value. This order differs from the groups above, where rate
                // and value come before the free quantities.
                AddAmountColumn("OtherReceipts", "Other Receipts", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherReceiptsUnit1", "Other Receipts(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherReceiptsUnit2", "Other Receipts(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherFreeReceipts", "Other Free Receipts", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherFreeReceiptsUnit1", "Other Free Receipts(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherFreeReceiptsUnit2", "Other Free Receipts(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherReceiptsRate", "Other Receipts Rate", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("OtherReceiptsValue", "Other Receipts Value", 18, false, false, pos++, false, false, 'y');
            }

            // The location identity and in-stock group are always added, so they sit between the
            // receipt-side and issue-side blocks under "L1" and "L2".
            AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, pos++);
            AddStringColumn("Branch", "Branch", 12, false, false, pos++);
            AddStringColumn("BranchAlias", "BranchAlias", 10, false, false, pos++);
            AddQtyColumn("InStock", "In Stock", 10, true, true, pos++);
            AddQtyColumn("InStockUnit1", "In Stock(Unit1)", 10, false, false, pos++);
            AddQtyColumn("InStockUnit2", "In Stock(Unit2)", 10, false, false, pos++);
            AddAmountColumn("InStockRate", "In Stock Rate", 18, true, true, pos++, false, false, 'y');
            AddAmountColumn("InStockValue", "In Stock Value", 18, true, true, pos++, true, true, 'y');

            // Issue-side movement groups mirror the receipt block and are likewise added only for
            // "L1" and "L2". Sales, samples out, transfers out, job-work issues, purchase returns,
            // sales replacements, conversions in, shortages, location issues and other issues
            // appear in that order.
            if (ReportFlag == "L1" || ReportFlag == "L2")
            {
                AddQtyColumn("SalesQty", "SalesQty", 10, true, true, pos++);
                AddQtyColumn("SalesQtyUnit1", "SalesQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesQtyUnit2", "SalesQty(Unit2)", 10, false, false, pos++);
                AddAmountColumn("SalesRate", "SalesRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("SalesValue", "SalesValue", 18, true, true, pos++, true, true, 'y');
                AddQtyColumn("SalesFreeQty", "SalesFreeQty", 10, false, false, pos++);
                AddQtyColumn("SalesFreeQtyUnit1", "SalesFreeQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesFreeQtyUnit2", "SalesFreeQty(Unit2)", 10, false, false, pos++);
                AddAmountColumn("SampleOut", "SampleOut", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("SampleOutUnit1", "SampleOut(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("SampleOutUnit2", "SampleOut(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("SampleOutRate", "SampleOutRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("SampleOutValue", "SampleOutValue", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("SampleOutFree", "SampleOutFree", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("SampleOutFreeUnit1", "SampleOutFree(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("SampleOutFreeUnit2", "SampleOutFree(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("TransferOut", "TransferOut", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("TransferOutUnit1", "TransferOut(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("TransferOutUnit2", "TransferOut(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("TransferOutRate", "TransferOutRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("TransferOutValue", "TransferOutValue", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("TransferOutFree", "TransferOutFree", 18, true, true, pos++, true, true, 'y');
                AddAmountColumn("TransferOutFreeUnit1", "TransferOutFree(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("TransferOutFreeUnit2", "TransferOutFree(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("JWIssuedQty", "JWIssuedQty", 10, true, true, pos++);
                AddQtyColumn("JWIssuedQtyUnit1", "JWIssuedQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("JWIssuedQtyUnit2", "JWIssuedQty(Unit2)", 10, false, false, pos++);
                AddQtyColumn("JWIssuedQtyRate", "JWIssuedQtyRate", 10, true, true, pos++, false, false);
                AddQtyColumn("JWIssuedQtyValue", "JWIssuedQtyValue", 10, true, true, pos++);
                //PurchaseReturnQty
                AddQtyColumn("PurchaseReturnQty", "PurchaseReturnQty", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyUnit1", "PurchaseReturnQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyUnit2", "PurchaseReturnQty(Unit2)", 10, false, false, pos++);
                AddAmountColumn("PurchaseRtnRate", "PurchaseRtnRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("PurchaseRtnValue", "PurchaseRtnValue", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("PurchaseReturnFreeQty", "PurchaseReturnFreeQty", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtyUnit1", "PurchaseReturnFreeQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtyUnit2", "PurchaseReturnFreeQty(Unit2)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyExp", "PurchaseReturnQtyExp", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyExpUnit1", "PurchaseReturnQtyExp(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyExpUnit2", "PurchaseReturnQtyExp(Unit2)", 10, false, false, pos++);
                AddAmountColumn("PurchaseRtnRateExp", "PurchaseRtnRateExp", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("PurchaseRtnValueExp", "PurchaseRtnValueExp", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("PurchaseReturnFreeQtyExp", "PurchaseReturnFreeQtyExp", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtyExpUnit1", "PurchaseReturnFreeQtyExp(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtyExpUnit2", "PurchaseReturnFreeQtyExp(Unit2)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyTr", "PurchaseReturnQtyTr", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyTrUnit1", "PurchaseReturnQtyTr(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyTrUnit2", "PurchaseReturnQtyTr(Unit2)", 10, false, false, pos++);
                AddAmountColumn("PurchaseRtnRateTr", "PurchaseRtnRateTr", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("PurchaseRtnValueTr", "PurchaseRtnValueTr", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("PurchaseReturnFreeQtyTr", "PurchaseReturnFreeQtyTr", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtyTrUnit1", "PurchaseReturnFreeQtyTr(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtyTrUnit2", "PurchaseReturnFreeQtyTr(Unit2)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyExpTr", "PurchaseReturnQtyExpTr", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyExpTrUnit1", "PurchaseReturnQtyExpTr(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyExpTrUnit2", "PurchaseReturnQtyExpTr(Unit2)", 10, false, false, pos++);
                AddAmountColumn("PurchaseRtnRateExpTr", "PurchaseRtnRateExpTr", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("PurchaseRtnValueExpTr", "PurchaseRtnValueExpTr", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("PurchaseReturnFreeQtyExpTr", "PurchaseReturnFreeQtyExpTr", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtyExpTrUnit1", "PurchaseReturnFreeQtyExpTr(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtyExpTrUnit2", "PurchaseReturnFreeQtyExpTr(Unit2)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtySm", "PurchaseReturnQtySm", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtySmUnit1", "PurchaseReturnQtySm(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtySmUnit2", "PurchaseReturnQtySm(Unit2)", 10, false, false, pos++);
                AddAmountColumn("PurchaseRtnRateSm", "PurchaseRtnRateSm", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("PurchaseRtnValueSm", "PurchaseRtnValueSm", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("PurchaseReturnFreeQtySm", "PurchaseReturnFreeQtySm", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtySmUnit1", "PurchaseReturnFreeQtySm(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtySmUnit2", "PurchaseReturnFreeQtySm(Unit2)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyExpSm", "PurchaseReturnQtyExpSm", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyExpSmUnit1", "PurchaseReturnQtyExpSm(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnQtyExpSmUnit2", "PurchaseReturnQtyExpSm(Unit2)", 10, false, false, pos++);
                AddAmountColumn("PurchaseRtnRateExpSm", "PurchaseRtnRateExpSm", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("PurchaseRtnValueExpSm", "PurchaseRtnValueExpSm", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("PurchaseReturnFreeQtyExpSm", "PurchaseReturnFreeQtyExpSm", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtyExpSmUnit1", "PurchaseReturnFreeQtyExpSm(Unit1)", 10, false, false, pos++);
                AddQtyColumn("PurchaseReturnFreeQtyExpSmUnit2", "PurchaseReturnFreeQtyExpSm(Unit2)", 10, false, false, pos++);
                //SalesReplQty
                AddQtyColumn("SalesReplQty", "SalesReplQty", 10, false, false, pos++);
                AddQtyColumn("SalesReplQtyUnit1", "SalesReplQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReplQtyUnit2", "SalesReplQty(Unit2)", 10, false, false, pos++);
                AddAmountColumn("SalesReplRate", "SalesReplRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("SalesReplValue", "SalesReplValue", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("SalesReplFreeQty", "SalesReplFreeQty", 10, false, false, pos++);
                AddQtyColumn("SalesReplFreeQtyUnit1", "SalesReplFreeQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("SalesReplFreeQtyUnit2", "SalesReplFreeQty(Unit2)", 10, false, false, pos++);
                // ProdConvInQty appears on the issue side and ProdConvOutQty on the receipt side,
                // so the in and out naming here does not follow the side of the statement each
                // group is placed on.
                AddQtyColumn("ProdConvInQty", "ProdConvInQty", 10, false, false, pos++);
                AddQtyColumn("ProdConvInQtyUnit1", "ProdConvInQty(Unit1)", 10, false, false, pos++);
                AddQtyColumn("ProdConvInQtyUnit2", "ProdConvInQty(Unit2)", 10, false, false, pos++);
                AddAmountColumn("ProdConvInRate", "ProdConvInRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("ProdConvInValue", "ProdConvInValue", 18, false, false, pos++, true, true, 'y');
                AddQtyColumn("ShortageStock", "ShortageStock", 10, false, false, pos++);
                AddQtyColumn("ShortageStockUnit1", "ShortageStock(Unit1)", 10, false, false, pos++);
                AddQtyColumn("ShortageStockUnit2", "ShortageStock(Unit2)", 10, false, false, pos++);
                AddAmountColumn("ShortageStockRate", "ShortageStockRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("ShortageStockValue", "ShortageStockValue", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("IssueLocationTransfer", "IssueLocationTransfer", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("IssueLocationTransferUnit1", "IssueLocationTransfer(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("IssueLocationTransferUnit2", "IssueLocationTransfer(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("IssueLocationTransferRate", "IssueLocationTransferRate", 18, true, true, pos++, false, false, 'y');
                AddAmountColumn("IssueLocationTransferValue", "IssueLocationTransferValue", 18, false, false, pos++, true, true, 'y');
                // Other issues adds the base quantity, the free issues in three units, then the
                // base quantity's Unit1 and Unit2, then rate and value. This order differs from
                // the other receipts group.
                AddAmountColumn("OtherIssues", "Other Issues", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherFreeIssues", "Other Free Issues", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherFreeIssuesUnit1", "Other Free Issues(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherFreeIssuesUnit2", "Other Free Issues(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherIssuesUnit1", "Other Issues(Unit1)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherIssuesUnit2", "Other Issues(Unit2)", 18, false, false, pos++, true, true, 'y');
                AddAmountColumn("OtherIssuesRate", "Other Issues Rate", 18, false, false, pos++, false, false, 'y');
                AddAmountColumn("OtherIssuesValue", "Other Issues Value", 18, true, true, pos++, true, true, 'y');
            }

            // The out-stock group is always added. Under "S1" without ":D" it takes positions 61
            // to 65.
            AddQtyColumn("OutStock", "Out Stock", 10, true, true, pos++);
            AddQtyColumn("OutStockUnit1", "Out Stock(Unit1)", 10, false, false, pos++, false, false);
            AddQtyColumn("OutStockUnit2", "Out Stock(Unit2)", 10, false, false, pos++, false, false);
            AddAmountColumn("OutStockRate", "Out Stock Rate", 18, true, true, pos++, false, false, 'y');
            AddAmountColumn("OutStockValue", "Out Stock Value", 18, true, true, pos++, true, true, 'y');
            // Only when the original flag carried ":D" do these two columns come between out stock
            // and closing stock. Every later column shifts by two.
            if (isStockDetail)
            {
                // Unlike the columns around them, these two pass true then false for the two flags
                // after the width, rather than equal values.
                AddQtyColumn("IssueAttrQty", "Issue Other Qty", 18, true, false, pos++, true, true, 'y');
                AddAmountColumn("IssueAttrValue", "Issue Other Value", 18, true, false, pos++, true, true, 'y');
            }
            // "Cl.Stock As On" (ClosingStock) and "Cur.Stock" (ClStock) below are separate column
            // groups with separate rate and value columns, ClValue and ClStockValue. Their data
            // names differ only slightly, so keep them apart when editing.
            AddQtyColumn("ClosingStock", "Cl.Stock As On", 10, true, true, pos++);
            AddQtyColumn("ClosingStockUnit1", "Cl.Stock As On(Unit1)", 10, false, false, pos++, false, false);
            AddQtyColumn("ClosingStockUnit2", "Cl.Stock As On(Unit2)", 10, false, false, pos++, false, false);
            AddAmountColumn("ClosingStockRate", "Closing Stock Rate", 18, true, true, pos++, false, false, 'y');
            AddAmountColumn("ClValue", "Cl.Value", 18, true, true, pos++, true, true, 'y');

            AddQtyColumn("ClosingFree", "Cl.Free As On", 10, false, false, pos++);
            AddQtyColumn("ClosingFreeUnit1", "Cl.Free As On(Unit1)", 10, false, false, pos++, false, false);
            AddQtyColumn("ClosingFreeUnit2", "Cl.Free As On(Unit2)", 10, false, false, pos++, false, false);
            AddQtyColumn("ClStock", "Cur.Stock", 10, true, true, pos++);
            AddQtyColumn("ClStockUnit1", "Cur.Stock(Unit1)", 10, false, false, pos++, false, false);
            AddQtyColumn("ClStockUnit2", "Cur.Stock(Unit2)", 10, false, false, pos++, false, false);
            AddAmountColumn("ClRate", "Cur.Stock Rate", 18, true, true, pos++, false, false, 'y');
            AddAmountColumn("ClStockValue", "Cur.Stock Value", 18, true, true, pos++, true, true, 'y');

            // In-transit, net-closing and reorder columns are always added. Their two flags are
            // false, unlike the always-present closing and current stock columns above.
            AddAmountColumn("InTransit", "In Transit", 18, false, false, pos++, true, true, 'y');
            AddAmountColumn("InTransitUnit1", "In Transit(Unit1)", 18, false, false, pos++, false, false, 'y');
            AddAmountColumn("InTransitUnit2", "In Transit(Unit2)", 18, false, false, pos++, false, false, 'y');
            AddAmountColumn("InTransitValue", "In Transit Value", 18, false, false, pos++, true, true, 'y');

            AddQtyColumn("NetClosingStock", "Net Closing Stock", 10, false, false, pos++);
            AddQtyColumn("NetClosingStockUnit1", "Net Closing Stock(Unit1)", 10, false, false, pos++, false, false);
            AddQtyColumn("NetClosingStockUnit2", "Net Closing Stock(Unit2)", 10, false, false, pos++, false, false);
            AddAmountColumn("NetClValue", "Net Cl.Value", 18, false, false, pos++, true, true, 'y');

            AddQtyColumn("ReorderQty", "Reorder Qty", 18, false, false, pos++);
            AddAmountColumn("ReorderValue", "Reorder Value", 18, false, false, pos++, true, true, 'y');
            // Two more string columns are added only when the registered business type equals "M".
            // The comparison is an exact, case-sensitive string match.
            if (objSystemDef.RegBusinessType == "M")
            {
                AddStringColumn("Generic", "Generic", 50, false, false, pos++);
                AddStringColumn("GenericSchedule", "Schedule", 50, false, false, pos++);
            }
            // ImageID and Vendor are always added last. For "S1" without ":D" on a system whose
            // business type is not "M", this method adds 91 columns (positions 0 to 90). Adding
            // ":D" or business type "M" each adds two more.
            AddStringColumn("ImageID", "Product Image", 20, false, false, pos++);
            AddStringColumn("Vendor", "Vendor", 20, false, false, pos++);
        }

        /// <summary>
        /// Declares the report's input controls after the base class has declared its own. It also
        /// sets three counts that refer to the parameter arrays built by blViewData and blGetData.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            // The base call comes first, so anything the base class sets for this flag is in place
            // before the five parameters below are added.
            base.SetParamList(ReportFlag);

            // The first parameter has no group, and DateTime.Now is its default. Because it is
            // evaluated when this method runs, the default date is fixed at that moment and is not
            // updated later.
            AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, DateTime.Now);
            // The report-type combo is alone in group "rgb1" and defaults to "S".
            AddParam("ReportType", "cboSumDtl", typeof(char), ReportFlag, "rgb1", 2, 5, "Report Type", 100, 100, true, "S");
            // The product and manufacturer filter buttons share group "rgb2" and have null
            // defaults. The manufacturer filter is wired to the control named btnVendorFilter.
            AddParam("Product", "btnProductFilter", typeof(string), ReportFlag, "rgb2", 3, 2, "Product", 75, 75, true, null);
            AddParam("Manufacturer", "btnVendorFilter", typeof(string), ReportFlag, "rgb2", 4, 28, "Manufacturer", 75, 75, true, null);
            // The product-group parameter is declared sixth, after the fourth, and like DateRange
            // it has no group.
            AddParam("ProductGrp", "rgbProduct", typeof(string), ReportFlag, "", 6, 7, "Product", 100, 100, true, null);
            // 39 is the number of parameter entries from "FromDate" through "ColumnString". 37 and
            // 38 are the zero-based indexes of "OrderString" and "ColumnString" in both parameter
            // arrays above. Inserting or moving an entry before them in those arrays changes these
            // numbers.
            ParamCount = 39;
            OrderByStrPos = 37;
            ColumnStrPos = 38;
        }
    }
}
