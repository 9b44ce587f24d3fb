/*
 * Builds the column and filter-control definitions that drive report grids, and runs the stored
 * procedures and stored query steps that supply report data. Derived report classes call the
 * virtual SetColumnList and SetParamList to empty ColumnList and ParamList. They then refill the
 * lists with the grouped Add*Columns helpers and AddParam, each helper taking a shared ColumnSeq
 * counter by reference so that positions keep running across groups. Data comes back through
 * blGetReportData or the other bl* calls, after which SetBHCRAttrColumn can append columns found
 * in the returned table. The blGetQuery overloads fetch a connection and SQL text for each query
 * step, optionally prefix it with Declare/Set lines from SetQueryStatement, and tag each result
 * with a StepID column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GeneralClass;
using SystemClass;
using static SystemClass.General;


namespace BL.Reports
{
    /// <summary>
    /// Works on its own two lists together with objSystemDef, ConnectionString, GetDataSP and
    /// ExtraSP, which it reads but does not declare. The lists belong to the instance, so each
    /// SetColumnList or SetParamList call starts that instance's layout over.
    /// </summary>
    class blReports : blBase
    {
        #region "Variable Declaration"

        /// <summary>
        /// Ordered column definitions for the report grid. Every Add*Column method appends here,
        /// and AddDateColumn appends a second entry when gblboolNepalGST is set, so the list can
        /// hold more entries than the ColumnSeq values handed out. SetBHCRAttrColumn both searches
        /// it, for marker entries and existing field names, and appends to it.
        /// </summary>
        public List<ColumnStr> ColumnList;

        /// <summary>
        /// Filter-control definitions, appended in call order by AddParam and emptied by
        /// SetParamList.
        /// </summary>
        public List<ParamStr> ParamList;

        public int ColumnStrPos = -1;

        public int ParamCount;

        public int OrderByStrPos;
        #endregion

        /// <summary>
        /// Creates both lists up front because every Add* helper and every ColumnList.Find call
        /// uses them without a null check.
        /// </summary>
        public blReports()
        {
            ColumnList = new List<ColumnStr>();
            ParamList = new List<ParamStr>();

        }

        /// <summary>
        /// Hands the connection string, system settings and return types to blBase; the data calls
        /// and the objSystemDef checks in the column helpers depend on them. Creates the same two
        /// empty lists.
        /// </summary>
        public blReports(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            ColumnList = new List<ColumnStr>();
            ParamList = new List<ParamStr>();
        }

        /// <summary>
        /// At this level the method only empties ColumnList and ignores ReportFlag. An override
        /// that calls the base first therefore starts from an empty list before adding its own
        /// columns.
        /// </summary>
        public virtual void SetColumnList(string ReportFlag)
        {
            this.ColumnList.Clear();
        }

        /// <summary>
        /// Behaves like the one-argument overload: ReportFlag and TabName are not used here, and
        /// the list is only cleared.
        /// </summary>
        public virtual void SetColumnList(string ReportFlag, string TabName)
        {
            this.ColumnList.Clear();
        }

        /// <summary>
        /// Empties ParamList so that the AddParam calls that follow build the filter controls from
        /// scratch instead of appending to an earlier set.
        /// </summary>
        public virtual void SetParamList(string ReportFlag)
        {
            this.ParamList.Clear();
        }

        /// <summary>
        /// Appends one filter-control definition per call, so ParamList order is call order.
        /// TabIndex and ValueSeq are stored as given and are not checked for duplicates. The Type
        /// is stored in string form through BrironexConvert.ToString, the same conversion the
        /// column helpers use. Omitted optional arguments give ControlWidth 0, Visible true,
        /// DefaultValue null and GroupSeqNo 0.
        /// </summary>
        public void AddParam(string ControlName, string ControlType, System.Type DataType, string RibbonTab, string RibbonGroup, int TabIndex, int ValueSeq, string Label, int LabelWidth, int ControlWidth = 0, bool Visible = true, object DefaultValue = null, int GroupSeqNo = 0)
        {
            ParamStr objDrControls = new ParamStr();
            objDrControls.ControlName = ControlName;
            objDrControls.ControlType = ControlType;
            objDrControls.DataType = BrironexConvert.ToString(DataType);
            objDrControls.RibbonTab = RibbonTab;
            objDrControls.RibbonGroup = RibbonGroup;
            objDrControls.TabIndex = TabIndex;
            objDrControls.ValueSeq = ValueSeq;
            objDrControls.Label = Label;
            objDrControls.LabelWidth = LabelWidth;
            objDrControls.ControlWidth = ControlWidth;
            objDrControls.Visible = Visible;
            objDrControls.DefaultValue = DefaultValue;
            objDrControls.GroupSeqNo = GroupSeqNo;

            this.ParamList.Add(objDrControls);
        }

        /// <summary>
        /// ParamArray and ValueArray are paired by position. When ExtraSP is empty, the GetDataSP
        /// result is returned unchanged. Otherwise ExtraSP runs with the same parameters, and
        /// SetBHCRAttrColumn is called on the first table with IsAddExtraColumn true. That appends
        /// every result column that is not already defined, has none of the three marker suffixes
        /// and does not end in ID, as a visible, totalled amount column.
        /// </summary>
        public DataSet blGetReportData(string[] ParamArray, object[] ValueArray)
        {
            if (this.ExtraSP == "")
            {
                return GlobalConnection.GetDataSet(this.GetDataSP, ParamArray, ValueArray, ConnectionString);
            }
            else
            {
                DataSet oDS = GlobalConnection.GetDataSet(this.ExtraSP, ParamArray, ValueArray, ConnectionString);
                SetBHCRAttrColumn(oDS, true);

                return oDS;
            }

        }

        #region "Column Functions"

        #region "Type Specific Columns"

        /// <summary>
        /// Appends the product master columns, starting at the caller's ColumnSeq and leaving the
        /// counter past the last value used, so the next group helper continues the numbering. Only
        /// NameToDisplay follows DefVisible alone, and ProdAlias follows it only when
        /// objSystemDef.IsAliasInProdList is also set. FKProdID goes in through AddIDColumn with
        /// Visible and Print false, and every other column starts hidden and unprinted.
        /// </summary>
        protected void AddProductColumns(ref int ColumnSeq, bool DefVisible = true, bool DefRateVisible = false)
        {

            AddIDColumn("FKProdID", "FKProdID", 15, false, false, ColumnSeq++);
            AddStringColumn("NameToDisplay", "Name To Display", 50, DefVisible, DefVisible, ColumnSeq++, 'x');
            AddStringColumn("ProdAlias", "Product Alias", 30, DefVisible && objSystemDef.IsAliasInProdList, DefVisible && objSystemDef.IsAliasInProdList, ColumnSeq++, DBNull.Value);
            AddStringColumn("NameToPrint", "Name To Print", 50, false, false, ColumnSeq++, 'x');
            AddStringColumn("Brand", "Brand", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("Product", "Product", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("Strength", "Strength", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Unit1", "Unit 1", 20, false, false, ColumnSeq++, DBNull.Value);
            AddColumn("ProdProdConv1", "Unit1 Contains", 10, false, false, DBNull.Value, typeof(decimal), ColumnSeq++, false, false, DBNull.Value);
            AddStringColumn("Unit2", "Unit 2", 20, false, false, ColumnSeq++, DBNull.Value);
            AddColumn("ProdProdConv2", "Unit2 Contains", 10, false, false, DBNull.Value, typeof(decimal), ColumnSeq++, false, false, DBNull.Value);
            AddStringColumn("Unit3", "Unit 3", 20, false, false, ColumnSeq++, DBNull.Value);
            AddColumn("CaseLot", "CaseLot", 10, false, false, DBNull.Value, typeof(decimal), ColumnSeq++, false, false, DBNull.Value);
            AddStringColumn("CategoryGroup", "Category Group", 50, false, false, ColumnSeq++, 'x');
            AddStringColumn("Category", "Category", 50, false, false, ColumnSeq++, 'x');
            AddStringColumn("MasterMktCo", "Marketing Company", 50, false, false, ColumnSeq++, 'x');
            AddStringColumn("MarketingCo", "Marketing Group", 50, false, false, ColumnSeq++, 'x');
            AddStringColumn("ProdManufacturingCo", "Prod.Manufacturing Co.", 50, false, false, ColumnSeq++, 'x');
            AddStringColumn("LocShelfID", "Shelf No.", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Description", "Description", 50, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Attribute", "Attribute", 18, false, false, ColumnSeq++, DBNull.Value);
            AddQtyColumn("MinStock", "Min. Stock", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddQtyColumn("MaxStock", "Max. Stock", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("ProdMRP", "Product MRP", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("ProdSaleRate", "Product Sale Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("ProdTradeRate", "Product Trade Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("ProdDistributionRate", "Product Distribution Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("ProdSuggestedRate", "Product Suggested Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddStringColumn("ProdMRPSaleRateUnit", "Prod.Sale Rate Unit", 20, false, false, ColumnSeq++, DBNull.Value);

            // Purchase rate, cost rate and purchase unit columns are added to ColumnList only when
            // DefRateVisible is passed or the user is admin or inventory manager. Even then they
            // start hidden. ColumnSeq advances by three only in that case.
            if (DefRateVisible || objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
            {
                AddRateColumn("ProdPurchaseRate", "Product Purchase Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
                AddRateColumn("ProdCostRate", "Product Cost Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
                AddStringColumn("ProdPurchaseRateUnit", "Prod.Purchase Rate Unit", 20, false, false, ColumnSeq++, DBNull.Value);
            }
            AddColumn("ProdBarcode", "Product Barcode", 15, false, false, DBNull.Value, typeof(long), ColumnSeq, false, false, DBNull.Value);
            AddStringColumn("ImageID", "Product Image", 20, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("HSNCODE", "HSN(SAC)", 10, false, false, ColumnSeq++, DBNull.Value);
            // Generic and schedule columns are appended only when objSystemDef.RegBusinessType is
            // "M". For other business types the counter is not advanced for them.
            if (objSystemDef.RegBusinessType == "M")
            {
                AddStringColumn("Generic", "Generic", 50, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("GenericSchedule", "Schedule", 50, false, false, ColumnSeq++, DBNull.Value);
            }
        }

        /// <summary>
        /// Appends lot-level columns. With the rate block ColumnSeq advances by 25, otherwise by
        /// 21; for example, 30 becomes 55 or 51. Batch, Color and ExpiryDate are visible only when
        /// both DefVisible and the matching objSystemDef setting (ProdBatch, ProdColor,
        /// ProdExpiryDt) are true. FKLotID and MRP follow DefVisible alone.
        /// </summary>
        protected void AddLotColumns(ref int ColumnSeq, bool DefVisible = true, bool DefRateVisible = false)
        {
            AddColumn("FKLotID", "Lot No.", 15, DefVisible, DefVisible, DBNull.Value, typeof(long), ColumnSeq++, false, false, DBNull.Value);
            AddColumn("Barcode", "Barcode", 15, false, false, DBNull.Value, typeof(long), ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("MRP", "MRP", 12, DefVisible, DefVisible, ColumnSeq++, false, false, DBNull.Value);
            AddStringColumn("Batch", "Batch", 15, DefVisible && objSystemDef.ProdBatch, DefVisible && objSystemDef.ProdBatch, ColumnSeq++, DBNull.Value);
            AddStringColumn("Color", "Color", 15, DefVisible && objSystemDef.ProdColor, DefVisible && objSystemDef.ProdColor, ColumnSeq++, DBNull.Value);
            AddDateColumn("MfgDate", "Mfg.Date", 10, false, false, ColumnSeq++, DBNull.Value);
            AddDateColumn("ExpiryDate", "Expiry Date", 10, DefVisible && objSystemDef.ProdExpiryDt, DefVisible && objSystemDef.ProdExpiryDt, ColumnSeq++, DBNull.Value);
            AddColumn("ProdConv1", "Contains", 10, false, false, DBNull.Value, typeof(decimal), ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("SaleRate", "Sale Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("TradeRate", "Trade Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("DistributionRate", "Distribution Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("SuggestedRate", "Suggested Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddStringColumn("MRPSaleRateUnitDesc", "Sale Rate Unit", 20, false, false, ColumnSeq++, DBNull.Value);

            // Uses the same role test as AddProductColumns. Here it also governs ManufacturingCo,
            // so for other users that column is absent from ColumnList, not just hidden.
            if (DefRateVisible || objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
            {
                AddRateColumn("PurchaseRate", "Purchase Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
                AddRateColumn("CostRate", "Cost Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
                AddStringColumn("PurchaseRateUnitDesc", "Purchase Rate Unit", 20, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ManufacturingCo", "Manufacturing Co.", 50, false, false, ColumnSeq++, DBNull.Value);
            }


            AddDateColumn("LotStockDate", "Lot Stock Date", 10, false, false, ColumnSeq++, DBNull.Value);
            AddRateColumn("ExciseRate", "Excise Rate", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddStringColumn("SalesTax", "Sales Tax", 7, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("PurchaseTax", "Purchase Tax", 7, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("SalesTaxCode", "Sales TaxCode", 7, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("PurchaseTaxCode", "Purchase TaxCode", 7, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("LotRemarks", "Lot Remarks", 50, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("LotAlias", "Lot Alias", 15, false, false, ColumnSeq++, DBNull.Value);
        }

        /// <summary>
        /// Adds four current-stock columns, plus three location columns when LocationWise is true,
        /// so a ColumnSeq of 10 ends at 14 or 17. Only CurStockUnit1 and StockLocation follow
        /// DefVisible. The stock quantities are added without totals.
        /// </summary>
        protected void AddStockColumns(ref int ColumnSeq, bool LocationWise, bool DefVisible = true)
        {
            AddQtyColumn("CurStockSellLoose", "Current Stock(SellLoose)", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddQtyColumn("CurStockUnit1", "Current Stock(Unit1)", 12, DefVisible, DefVisible, ColumnSeq++, false, false, DBNull.Value);
            AddQtyColumn("CurStockUnit2", "Current Stock(Unit2)", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddStringColumn("CurStockUnit", "Current Stock Unit", 15, false, false, ColumnSeq++, DBNull.Value);
            if (LocationWise)
            {
                AddStringColumn("StockLocation", "Stock Location", 20, DefVisible, DefVisible, ColumnSeq++, DBNull.Value);
                AddColumn("StockAge", "Stock Age", 7, false, false, DBNull.Value, typeof(int), ColumnSeq++, false, false, DBNull.Value);
                AddDateColumn("StockDate", "Stock Date", 10, false, false, ColumnSeq++, DBNull.Value);
            }
        }
        /// <summary>
        /// Adds twelve hidden tax columns in a fixed order, so a ColumnSeq of 0 leaves at 12.
        /// TaxCode is the only string column; the rest are rate columns without totals.
        /// </summary>
        protected void AddTaxColumns(ref int ColumnSeq)
        {
            AddStringColumn("TaxCode", "TaxCode", 18, false, false, ColumnSeq++, DBNull.Value);
            AddRateColumn("TaxRate", "TaxRate", 10, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("ICRate", "ICRate", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("SCRate", "SCRate", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("AdSCRate", "AdSCRate", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("AdSCRate1", "AdSCRate1", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("AdSCRate2", "AdSCRate2", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("AdSCRate3", "AdSCRate3", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("IGSTRate", "IGSTRate", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("SGSTRate", "SGSTRate", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("CGSTRate", "CGSTRate", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("Cess", "Cess", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
        }

        /// <summary>
        /// Adds line quantity and value columns. The split quantities (SellLoose, Unit1, Unit2 and
        /// their free-quantity counterparts) and most amount columns carry both ShowTotal and
        /// ShowGrandTotal. Plain Qty, FreeQty, Charged, Free, Rate, SchemeDisc, TradeDisc and
        /// MRPRateValue carry no totals. Only the two Unit1 quantities follow DefVisible, while
        /// Amount is visible and printed whatever DefVisible says.
        /// </summary>
        protected void AddQtyNAmtColumns(ref int ColumnSeq, bool DefVisible = true, bool DefRateVisible = false)
        {

            AddQtyColumn("Qty", "Qty", 10, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddQtyColumn("QtySellLoose", "Qty(SellLoose)", 10, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddQtyColumn("QtyUnit1", "Qty(Unit1)", 10, DefVisible, DefVisible, ColumnSeq++, true, true, DBNull.Value);
            AddQtyColumn("QtyUnit2", "Qty(Unit2)", 10, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddStringColumn("QtyUnitDesc", "Qty Unit", 20, false, false, ColumnSeq++, DBNull.Value);
            AddQtyColumn("FreeQty", "Free Qty", 10, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddQtyColumn("FreeQtySellLoose", "Free Qty(SellLoose)", 10, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddQtyColumn("FreeQtyUnit1", "Free Qty(Unit1)", 10, DefVisible, DefVisible, ColumnSeq++, true, true, DBNull.Value);
            AddQtyColumn("FreeQtyUnit2", "Free Qty(Unit2)", 10, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddStringColumn("FreeQtyUnitDesc", "Free Qty Unit", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("UnitSellLoose", "Unit(SellLoose)", 20, false, false, ColumnSeq++, DBNull.Value);
            AddQtyColumn("Charged", "Charged", 10, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddQtyColumn("Free", "Free", 10, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddRateColumn("Rate", "Rate", 18, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddStringColumn("RateUnitDesc", "Rate Unit", 20, false, false, ColumnSeq++, DBNull.Value);
            // SchemeDisc and TradeDisc pass DBNull as AxisForGraph, which stores an empty string,
            // whereas their ...Amt columns and the other amount columns pass 'y'.
            AddAmountColumn("SchemeDisc", "Scheme Disc.", 5, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddAmountColumn("SchemeDiscAmt", "Scheme Disc.Amt.", 12, false, false, ColumnSeq++, true, true, 'y');
            AddStringColumn("SchemeDiscType", "Scheme Disc.Type", 10, false, false, ColumnSeq++, DBNull.Value);
            AddAmountColumn("TradeDisc", "Trade Disc.", 5, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddAmountColumn("TradeDiscAmt", "Trade Disc.Amt.", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("LotDisc", "Lot Disc", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("GrossAmt", "Gross Amount", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("Amount", "Amount", 12, true, true, ColumnSeq++, true, true, 'y');
            AddAmountColumn("TaxAmt", "Tax Amount", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("NetAmt", "Net Amount", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("ValRateAmount", "Val.Rate Amount", 18, false, false, ColumnSeq++, true, true, 'y');

            AddAmountColumn("MRPRateValue", "MRP Value", 18, false, false, ColumnSeq++, false, false, 'y');

            AddAmountColumn("SaleRateValue", "Sale Rate Value", 18, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("DistributionRateValue", "Distribution Rate Value", 18, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("TradeRateValue", "Trade Rate Value", 18, false, false, ColumnSeq++, true, true, 'y');
            AddStringColumn("MRPSaleRateUnitDesc", "MRP/Sale Rate Unit", 18, false, false, ColumnSeq++, DBNull.Value);

            // Cost and purchase value columns are added only under the same DefRateVisible, admin
            // or inventory-manager test used by the product and lot helpers.
            if (DefRateVisible || objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
            {
                AddAmountColumn("CostRateValue", "Cost Rate Value", 18, false, false, ColumnSeq++, true, true, 'y');
                AddAmountColumn("PurchaseRateValue", "Purchase Rate Value", 18, false, false, ColumnSeq++, true, true, 'y');
                AddStringColumn("PurchaseRateUnitDesc", "Purchase Rate Unit", 18, false, false, ColumnSeq++, DBNull.Value);
            }

            AddStringColumn("UniqueID", "UniqueID", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Remarks", "Remarks", 10, false, false, ColumnSeq++, DBNull.Value);
            AddAmountColumn("IGSTAmt", "IGST Amount", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("SGSTAmt", "SGST Amount", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("CGSTAmt", "CGST Amount", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("CessAmt", "Cess Amount", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("FreeQtySaleRateValue", "Sale Rate Value (Free Qty)", 18, false, false, ColumnSeq++, true, true, 'y');
        }
        /// <summary>
        /// Adds only the amount and rate-value part of AddQtyNAmtColumns, with the same field
        /// names, widths, totals and AxisForGraph values; only the LotDisc caption gains a full
        /// stop. It adds no quantity, rate, remark or tax-split amount columns.
        /// </summary>
        protected void AddDtlAmtColumns(ref int ColumnSeq, bool DefRateVisible = false)
        {
            AddAmountColumn("SchemeDiscAmt", "Scheme Disc.Amt.", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("TradeDiscAmt", "Trade Disc.Amt.", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("LotDisc", "Lot Disc.", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("GrossAmt", "Gross Amount", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("Amount", "Amount", 12, true, true, ColumnSeq++, true, true, 'y');
            AddAmountColumn("TaxAmt", "Tax Amount", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("NetAmt", "Net Amount", 12, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("ValRateAmount", "Val.Rate Amount", 18, false, false, ColumnSeq++, true, true, 'y');

            AddAmountColumn("MRPRateValue", "MRP Value", 18, false, false, ColumnSeq++, false, false, 'y');

            AddAmountColumn("SaleRateValue", "Sale Rate Value", 18, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("DistributionRateValue", "Distribution Rate Value", 18, false, false, ColumnSeq++, true, true, 'y');
            AddAmountColumn("TradeRateValue", "Trade Rate Value", 18, false, false, ColumnSeq++, true, true, 'y');
            AddStringColumn("MRPSaleRateUnitDesc", "MRP/Sale Rate Unit", 18, false, false, ColumnSeq++, DBNull.Value);

            if (DefRateVisible || objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
            {
                AddAmountColumn("CostRateValue", "Cost Rate Value", 18, false, false, ColumnSeq++, true, true, 'y');
                AddAmountColumn("PurchaseRateValue", "Purchase Rate Value", 18, false, false, ColumnSeq++, true, true, 'y');
                AddStringColumn("PurchaseRateUnitDesc", "Purchase Rate Unit", 18, false, false, ColumnSeq++, DBNull.Value);
            }
        }
        /// <summary>
        /// Adds sixteen document-level amount columns, advancing ColumnSeq by 16. TotalAmt, TaxAmt
        /// and NetAmt are visible and printed by default. SchemeDisc and TradeDisc carry no totals,
        /// and every other column carries both. Each passes DBNull as AxisForGraph, so each stores
        /// an empty string there.
        /// </summary>
        protected void AddAmountColumns(ref int ColumnSeq)
        {
            AddAmountColumn("SchemeDisc", "Scheme Disc.", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddAmountColumn("TradeDisc", "Trade Disc.", 12, false, false, ColumnSeq++, false, false, DBNull.Value);
            AddAmountColumn("LotDisc", "Lot Disc.", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("CashDiscAmt", "Cash Disc.", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("GrossAmt", "Gross Amount", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("TotalAmt", "Total Amount", 12, true, true, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("TaxAmt", "Tax Amount", 12, true, true, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("NetAmt", "Net Amount", 12, true, true, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("AdjAmt", "Adjustment", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("OtherAdjAmt", "Other Adj.", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("ExciseAmt", "Excise", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("ICAmt", "IC", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("FreightAmt", "Freight", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("CashAmt", "Cash", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("ChequeAmt", "Cheque", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
            AddAmountColumn("CreditAmt", "Credit", 12, false, false, ColumnSeq++, true, true, DBNull.Value);
        }

        /// <summary>
        /// Adds document header columns. ID, FKSeriesID and TranAlias are flagged IsMandatory while
        /// staying hidden, and EntryNo and EntryDate follow DefVisible. Under gblboolNepalGST,
        /// EntryDate, RefDate and LRDate each gain a twin entry, so ColumnList then grows by more
        /// than ColumnSeq does.
        /// </summary>
        protected void AddEntryDtlColumns(ref int ColumnSeq, bool DefVisible = true)
        {
            AddIDColumn("ID", "ID", 10, false, false, ColumnSeq++, true);
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColumnSeq++, true);

            AddStringColumn("EntryNo", "Entry No.", 10, DefVisible, DefVisible, ColumnSeq++, DBNull.Value);

            AddDateColumn("EntryDate", "Entry Date", 15, DefVisible, DefVisible, ColumnSeq++, DBNull.Value);
            AddStringColumn("EntryTime", "Entry Time", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("EntryDay", "Entry Day", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Week", "Week", 12, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Month", "Month", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Quarter", "Quarter", 10, false, false, ColumnSeq++, DBNull.Value);

            AddStringColumn("TranAlias", "Tran Alias", 10, false, false, ColumnSeq++, DBNull.Value, true);
            AddStringColumn("TranName", "Tran Name", 20, false, false, ColumnSeq++, DBNull.Value);

            AddStringColumn("RefNo", "Ref. No.", 20, false, false, ColumnSeq++, DBNull.Value);
            AddDateColumn("RefDate", "Ref. Date", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("LRNo", "LR No.", 10, false, false, ColumnSeq++, DBNull.Value);
            AddDateColumn("LRDate", "LR Date", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Carrier", "Carrier", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("PermitNo", "Road Permit No.", 20, false, false, ColumnSeq++, DBNull.Value);

            AddStringColumn("ReferBy", "Refer By", 20, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("ReferBy1", "Price/Disc. ReferBy", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("SalesPerson", "Sales Person", 20, false, false, ColumnSeq++, DBNull.Value);

            AddColumn("EntryDateMonthID", "EntryDateMonthID", 10, false, false, DBNull.Value, typeof(int), ColumnSeq++, false, false, DBNull.Value);
            AddColumn("EntryDateYearID", "EntryDateYearID", 10, false, false, DBNull.Value, typeof(int), ColumnSeq++, false, false, DBNull.Value);

            AddStringColumn("Branch", "Branch", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("BranchAlias", "Branch Alias", 10, false, false, ColumnSeq++, 'x');

            AddStringColumn("SeriesLocation", "Billing Location", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("CreatedBy", "Created By", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("UserName", "UserName", 30, false, false, ColumnSeq++, DBNull.Value);
        }

        /// <summary>
        /// Adds customer columns under the field names FKPartyID, Party and PartyAlias, the same
        /// names AddVendorColumns uses, but with customer captions. Only Party follows DefVisible.
        /// Most name and geography columns pass 'x' as AxisForGraph, while contact, licence and
        /// date columns pass DBNull and so store an empty string.
        /// </summary>
        protected void AddCustomerColumns(ref int ColumnSeq, bool DefVisible = true, bool AddReferByCols = true, bool AddProdReferByCols = false)
        {

            AddIDColumn("FKPartyID", "FKCustomerID", 15, false, false, ColumnSeq++);
            AddStringColumn("Party", "Customer", 50, DefVisible, DefVisible, ColumnSeq++, 'x');
            AddStringColumn("PartyAlias", "Cust.Alias", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("CustAddress", "Address", 50, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Station", "Station", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("District", "District", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("State", "State", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("Capital", "Capital", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("Country", "Country", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("Locality", "Locality", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("Area", "Area", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("Region", "Region", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("Zone", "Zone", 30, false, false, ColumnSeq++, 'x');
            AddStringColumn("CustCarrier", "Carrier(customer)", 50, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Pincode", "Pincode", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Phone", "Phone", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Mobile", "Mobile", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Fax", "Fax", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("ContactPerson", "Contact Person", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("TinNo", "TinNo", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("License2", "License2", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("License3", "License3", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("License4", "License4", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("License5", "License5", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("PostingAccount", "Posting Account", 50, false, false, ColumnSeq++, 'x');
            AddStringColumn("Email", "Email", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Website", "Website", 20, false, false, ColumnSeq++, DBNull.Value);
            AddDateColumn("DOB", "DOB", 10, false, false, ColumnSeq++, DBNull.Value);
            AddDateColumn("DOW", "DOW", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("GSTNo", "GST No", 30, false, false, ColumnSeq++, DBNull.Value);
            AddDateColumn("GSTDate", "GST Date", 12, false, false, ColumnSeq++, DBNull.Value);

            // AddReferByCols takes precedence: the product refer-by columns are added only when
            // AddReferByCols is false and AddProdReferByCols is true. Passing both as false adds
            // neither block. Both blocks end with the same PartyReferBy field.
            if (AddReferByCols)
            {
                AddStringColumn("LocalityManager", "Locality Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("AreaManager", "Area Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("RegionManager", "Region Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ZoneManager", "Zone Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("PartyReferBy", "Party ReferBy", 30, false, false, ColumnSeq++, 'x');
            }
            else if (AddProdReferByCols)
            {
                AddStringColumn("ProdLocalityManager", "Locality Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ProdAreaManager", "Area Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ProdRegionManager", "Region Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ProdZoneManager", "Zone Manager", 30, false, false, ColumnSeq++, DBNull.Value);

                AddStringColumn("ProdReferBy(Locality)", "ReferBy(Locality)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ProdReferBy(Area)", "ReferBy(Area)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ProdReferBy(Region)", "ReferBy(Region)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ProdReferBy(Zone)", "ReferBy(Zone)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("PartyReferBy", "Party ReferBy", 30, false, false, ColumnSeq++, 'x');
            }
        }

        /// <summary>
        /// Mirrors AddCustomerColumns field for field, with vendor captions, except for Address in
        /// place of CustAddress and VendCarrier in place of CustCarrier. Unlike the customer
        /// version, the alias, geography and posting-account columns pass DBNull as AxisForGraph.
        /// As a result, only Party and the refer-by columns keep 'x'.
        /// </summary>
        protected void AddVendorColumns(ref int ColumnSeq, bool DefVisible = true, bool AddReferByCols = true, bool AddProdReferByCols = false)
        {

            AddIDColumn("FKPartyID", "FKVendorID", 15, false, false, ColumnSeq++);
            AddStringColumn("Party", "Vendor", 50, DefVisible, DefVisible, ColumnSeq++, 'x');
            AddStringColumn("PartyAlias", "Vendor Alias", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Address", "Address", 50, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Station", "Station", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("District", "District", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("State", "State", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Capital", "Capital", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Country", "Country", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Locality", "Locality", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Area", "Area", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Region", "Region", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Zone", "Zone", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("VendCarrier", "Carrier(Vendor)", 50, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Pincode", "Pincode", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Phone", "Phone", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Mobile", "Mobile", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Fax", "Fax", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("ContactPerson", "Contact Person", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("TinNo", "TinNo", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("License2", "License2", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("License3", "License3", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("License4", "License4", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("License5", "License5", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("PostingAccount", "Posting Account", 50, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Email", "Email", 30, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("Website", "Website", 20, false, false, ColumnSeq++, DBNull.Value);
            AddDateColumn("DOB", "DOB", 10, false, false, ColumnSeq++, DBNull.Value);
            AddDateColumn("DOW", "DOW", 10, false, false, ColumnSeq++, DBNull.Value);
            AddStringColumn("GSTNo", "GST No", 30, false, false, ColumnSeq++, DBNull.Value);
            AddDateColumn("GSTDate", "GST Date", 12, false, false, ColumnSeq++, DBNull.Value);

            // Same precedence as in AddCustomerColumns: AddProdReferByCols is consulted only when
            // AddReferByCols is false.
            if (AddReferByCols)
            {
                AddStringColumn("LocalityManager", "Locality Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("AreaManager", "Area Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("RegionManager", "Region Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ZoneManager", "Zone Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("PartyReferBy", "Party ReferBy", 30, false, false, ColumnSeq++, 'x');
            }
            else if (AddProdReferByCols)
            {
                AddStringColumn("ProdLocalityManager", "Locality Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ProdAreaManager", "Area Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ProdRegionManager", "Region Manager", 30, false, false, ColumnSeq++, DBNull.Value);
                AddStringColumn("ProdZoneManager", "Zone Manager", 30, false, false, ColumnSeq++, DBNull.Value);

                AddStringColumn("ProdReferBy(Locality)", "ReferBy(Locality)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ProdReferBy(Area)", "ReferBy(Area)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ProdReferBy(Region)", "ReferBy(Region)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("ProdReferBy(Zone)", "ReferBy(Zone)", 30, false, false, ColumnSeq++, 'x');
                AddStringColumn("PartyReferBy", "Party ReferBy", 30, false, false, ColumnSeq++, 'x');
            }
        }

        #endregion

        #region "Generic Columns"

        /// <summary>
        /// The general form behind the typed helpers, where the caller supplies both ColumnType and
        /// DataType. DBNull.Value for ColumnType or AxisForGraph is stored as an empty string. Any
        /// other value, including the default null for AxisForGraph, is stored unchanged, so
        /// omitting AxisForGraph gives null rather than "". DataType is stored in its string form.
        /// </summary>
        public void AddColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, object ColumnType, System.Type DataType, int ColumnSeq, bool ShowTotal = false, bool ShowGrandTotal = false, object AxisForGraph = null, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();

            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.ColumnType = (ColumnType == DBNull.Value) ? "" : ColumnType;
            objCol.DataType = BrironexConvert.ToString(DataType);
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = ShowTotal;
            objCol.ShowGrandTotal = ShowGrandTotal;
            objCol.AxisForGraph = (AxisForGraph == DBNull.Value) ? "" : AxisForGraph;
            objCol.IsMandatory = IsMandatory;

            this.ColumnList.Add(objCol);

        }

        /// <summary>
        /// String column with an empty ColumnType and both totals forced off. AxisForGraph follows
        /// the same DBNull-to-empty rule as AddColumn.
        /// </summary>
        public void AddStringColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, int ColumnSeq, object AxisForGraph = null, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();

            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.ColumnType = "";
            objCol.DataType = BrironexConvert.ToString(typeof(string));
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = false;
            objCol.ShowGrandTotal = false;
            objCol.AxisForGraph = (AxisForGraph == DBNull.Value) ? "" : AxisForGraph;
            objCol.IsMandatory = IsMandatory;

            this.ColumnList.Add(objCol);
        }

        /// <summary>
        /// Same shape as AddStringColumn, with a bool DataType; totals are forced off.
        /// </summary>
        public void AddBoolColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, int ColumnSeq, object AxisForGraph = null, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();

            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.ColumnType = "";
            objCol.DataType = BrironexConvert.ToString(typeof(bool));
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = false;
            objCol.ShowGrandTotal = false;
            objCol.AxisForGraph = (AxisForGraph == DBNull.Value) ? "" : AxisForGraph;
            objCol.IsMandatory = IsMandatory;


            this.ColumnList.Add(objCol);
        }

        /// <summary>
        /// Appends a DateTime column with totals off. When gblboolNepalGST is set, it marks that
        /// first entry IsMandatory and appends a twin whose FieldName gets the suffix _Nepal and
        /// whose Caption gets (Nepal). For example, EntryDate / Entry Date yields EntryDate_Nepal /
        /// Entry Date(Nepal). The twin reuses the same ColumnSeq and keeps the caller's
        /// IsMandatory.
        /// </summary>
        public void AddDateColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, int ColumnSeq, object AxisForGraph = null, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();

            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.ColumnType = "";
            objCol.DataType = BrironexConvert.ToString(typeof(DateTime));
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = false;
            objCol.ShowGrandTotal = false;
            objCol.AxisForGraph = (AxisForGraph == DBNull.Value) ? "" : AxisForGraph;
            objCol.IsMandatory = IsMandatory;


            this.ColumnList.Add(objCol);

            if (gblboolNepalGST)
            {

                // ColumnStr is a reference type, since objCol can be set to null and compared with
                // null. This change therefore reaches the entry already added to ColumnList.
                objCol.IsMandatory = true;

                objCol = new ColumnStr();

                objCol.FieldName = FieldName + "_Nepal";
                objCol.Caption = Caption + "(Nepal)";
                objCol.ColumnWidth = ColumnWidth;
                objCol.Visible = Visible;
                objCol.Print = Print;
                objCol.ColumnType = "";
                objCol.DataType = BrironexConvert.ToString(typeof(DateTime));
                objCol.ColumnSeq = ColumnSeq;
                objCol.ShowTotal = false;
                objCol.ShowGrandTotal = false;
                objCol.AxisForGraph = (AxisForGraph == DBNull.Value) ? "" : AxisForGraph;
                objCol.IsMandatory = IsMandatory;


                this.ColumnList.Add(objCol);
            }
        }

        /// <summary>
        /// Quantity column: decimal DataType with ColumnType 'Q'; totals stay off unless requested.
        /// </summary>
        public void AddQtyColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, int ColumnSeq, bool ShowTotal = false, bool ShowGrandTotal = false, object AxisForGraph = null, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();

            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.DataType = BrironexConvert.ToString(typeof(decimal));
            objCol.ColumnType = 'Q';
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = ShowTotal;
            objCol.ShowGrandTotal = ShowGrandTotal;
            objCol.AxisForGraph = (AxisForGraph == DBNull.Value) ? "" : AxisForGraph;
            objCol.IsMandatory = IsMandatory;

            this.ColumnList.Add(objCol);

        }

        /// <summary>
        /// Grouped overload that also stores GroupID and GroupName. Here ShowTotal, ShowGrandTotal
        /// and AxisForGraph must be passed explicitly.
        /// </summary>
        public void AddQtyColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, int ColumnSeq, bool ShowTotal, bool ShowGrandTotal, object AxisForGraph, int GroupID, string GroupName, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();

            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.DataType = BrironexConvert.ToString(typeof(decimal));
            objCol.ColumnType = 'Q';
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = ShowTotal;
            objCol.ShowGrandTotal = ShowGrandTotal;
            objCol.AxisForGraph = (AxisForGraph == DBNull.Value) ? "" : AxisForGraph;
            objCol.IsMandatory = IsMandatory;
            objCol.GroupID = GroupID;
            objCol.GroupName = GroupName;

            this.ColumnList.Add(objCol);

        }

        /// <summary>
        /// Amount column: decimal DataType with ColumnType 'A'; totals stay off unless requested.
        /// </summary>
        public void AddAmountColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, int ColumnSeq, bool ShowTotal = false, bool ShowGrandTotal = false, object AxisForGraph = null, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();

            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.DataType = BrironexConvert.ToString(typeof(decimal));
            objCol.ColumnType = 'A';
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = ShowTotal;
            objCol.ShowGrandTotal = ShowGrandTotal;
            objCol.AxisForGraph = (AxisForGraph == DBNull.Value) ? "" : AxisForGraph;
            objCol.IsMandatory = IsMandatory;

            this.ColumnList.Add(objCol);

        }
        /// <summary>
        /// Grouped overload of AddAmountColumn that also stores GroupID and GroupName, with
        /// ShowTotal, ShowGrandTotal and AxisForGraph required.
        /// </summary>
        public void AddAmountColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, int ColumnSeq, bool ShowTotal, bool ShowGrandTotal, object AxisForGraph, int GroupID, string GroupName, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();

            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.DataType = BrironexConvert.ToString(typeof(decimal));
            objCol.ColumnType = 'A';
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = ShowTotal;
            objCol.ShowGrandTotal = ShowGrandTotal;
            objCol.AxisForGraph = (AxisForGraph == DBNull.Value) ? "" : AxisForGraph;
            objCol.IsMandatory = IsMandatory;
            objCol.GroupID = GroupID;
            objCol.GroupName = GroupName;

            this.ColumnList.Add(objCol);

        }

        /// <summary>
        /// Builds exactly the same entry as AddAmountColumn, with ColumnType 'A' and decimal
        /// DataType, so rate and amount columns cannot be told apart by ColumnType.
        /// </summary>
        public void AddRateColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, int ColumnSeq, bool ShowTotal = false, bool ShowGrandTotal = false, object AxisForGraph = null, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();

            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.DataType = BrironexConvert.ToString(typeof(decimal));
            objCol.ColumnType = 'A';
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = ShowTotal;
            objCol.ShowGrandTotal = ShowGrandTotal;
            objCol.AxisForGraph = (AxisForGraph == DBNull.Value) ? "" : AxisForGraph;
            objCol.IsMandatory = IsMandatory;

            this.ColumnList.Add(objCol);

        }

        /// <summary>
        /// ID column: long DataType and ColumnType 'I'. AxisForGraph is fixed to an empty string
        /// and totals are off, whatever the caller wants.
        /// </summary>
        public void AddIDColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, int ColumnSeq, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();
            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.DataType = BrironexConvert.ToString(typeof(long));
            objCol.ColumnType = 'I';
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = false;
            objCol.ShowGrandTotal = false;
            objCol.AxisForGraph = "";
            objCol.IsMandatory = IsMandatory;

            this.ColumnList.Add(objCol);

        }

        /// <summary>
        /// String column with ColumnType 'M'. Unlike AddStringColumn, it lets the caller turn
        /// totals on, and its AxisForGraph is always an empty string.
        /// </summary>
        public void AddMultiColumn(string FieldName, string Caption, int ColumnWidth, bool Visible, bool Print, int ColumnSeq, bool ShowTotal = false, bool ShowGrandTotal = false, bool IsMandatory = false)
        {
            ColumnStr objCol = new ColumnStr();

            objCol.FieldName = FieldName;
            objCol.Caption = Caption;
            objCol.ColumnWidth = ColumnWidth;
            objCol.Visible = Visible;
            objCol.Print = Print;
            objCol.DataType = BrironexConvert.ToString(typeof(string));
            objCol.ColumnType = 'M';
            objCol.ColumnSeq = ColumnSeq;
            objCol.ShowTotal = ShowTotal;
            objCol.ShowGrandTotal = ShowGrandTotal;
            objCol.AxisForGraph = "";
            objCol.IsMandatory = IsMandatory;

            this.ColumnList.Add(objCol);

        }

        #endregion

        /// <summary>
        /// Targets the first table and adds no extra columns. A null dataset, or one with no
        /// tables, is ignored.
        /// </summary>
        public void SetBHCRAttrColumn(DataSet dsReport)
        {
            if (dsReport != null && dsReport.Tables.Count > 0)
                SetBHCRAttrColumn(dsReport, dsReport.Tables[0].TableName);
        }

        /// <summary>
        /// Named table, no extra columns. There is no null check at this level, so the dataset and
        /// table must exist whenever a marker column is visible.
        /// </summary>
        public void SetBHCRAttrColumn(DataSet dsReport, string TableName)
        {
            SetBHCRAttrColumn(dsReport, false, TableName);
        }

        /// <summary>
        /// First table with the caller's IsAddExtraColumn; a null or table-less dataset is ignored.
        /// </summary>
        public void SetBHCRAttrColumn(DataSet dsReport, bool IsAddExtraColumn)
        {
            if (dsReport != null && dsReport.Tables.Count > 0)
                SetBHCRAttrColumn(dsReport, IsAddExtraColumn, dsReport.Tables[0].TableName);
        }

        /// <summary>
        /// Appends columns found in the returned table. Three marker entries already in ColumnList
        /// (FieldName CreditCardDetail, BillingHeadDetail, Attribute) enable scanning only when
        /// visible; an absent or hidden marker counts as off. New columns are numbered from
        /// ColumnList.Count + 1, so with 40 entries they get 41, 42 and so on. If no marker is
        /// visible and IsAddExtraColumn is false, the table is never read.
        /// </summary>
        public void SetBHCRAttrColumn(DataSet dsReport, bool IsAddExtraColumn, string TableName)
        {
            bool boolCreditCardDetail = false;
            bool boolBillingHeadDetail = false;
            bool boolAttribute = false;

            ColumnStr objCol = null;

            objCol = ColumnList.Find(x => x.FieldName == "CreditCardDetail");
            if (objCol != null)
            {
                boolCreditCardDetail = objCol.Visible;
            }

            objCol = ColumnList.Find(x => x.FieldName == "BillingHeadDetail");
            if (objCol != null)
            {
                boolBillingHeadDetail = objCol.Visible;
            }

            objCol = ColumnList.Find(x => x.FieldName == "Attribute");
            if (objCol != null)
            {
                boolAttribute = objCol.Visible;
            }

            int COLUMNSEQ = ColumnList.Count + 1;

            if (boolCreditCardDetail || boolBillingHeadDetail || boolAttribute || IsAddExtraColumn)
            {
                // Every result column is tested against each enabled rule in turn. A name carrying
                // two suffixes, such as both _CR and _BH, is therefore added once per matching
                // rule.
                for (int i = 0; i < dsReport.Tables[TableName].Columns.Count; i++)
                {
                    string FieldName = "";
                    string Caption = "";
                    string ColName = dsReport.Tables[TableName].Columns[i].ColumnName;

                    if (boolCreditCardDetail)
                    {
                        // Example: a result column named Card1_CR becomes a visible, printed
                        // amount column with both totals, field Card1_CR and caption Card1.
                        // Contains matches the suffix anywhere in the name and is case-sensitive.
                        if (ColName.Contains("_CR"))
                        {
                            FieldName = dsReport.Tables[TableName].Columns[i].ColumnName;
                            Caption = dsReport.Tables[TableName].Columns[i].ColumnName.Replace("_CR", "");
                            AddAmountColumn(FieldName, Caption, 15, true, true, COLUMNSEQ, true, true, DBNull.Value);
                            COLUMNSEQ++;
                        }
                    }

                    if (boolBillingHeadDetail)
                    {
                        // _BH columns follow the same pattern as _CR ones: width 15, visible,
                        // printed, both totals, with the suffix removed from the caption.
                        if (ColName.Contains("_BH"))
                        {
                            FieldName = dsReport.Tables[TableName].Columns[i].ColumnName;
                            Caption = dsReport.Tables[TableName].Columns[i].ColumnName.Replace("_BH", "");
                            AddAmountColumn(FieldName, Caption, 15, true, true, COLUMNSEQ, true, true, DBNull.Value);
                            COLUMNSEQ++;
                        }
                    }

                    if (boolAttribute)
                    {
                        // Attribute category columns are added as strings, so they get no totals.
                        // Replace removes every occurrence of _AttrCatg; for example,
                        // Size_AttrCatg gives the caption Size.
                        if (ColName.Contains("_AttrCatg"))
                        {
                            FieldName = dsReport.Tables[TableName].Columns[i].ColumnName;
                            Caption = dsReport.Tables[TableName].Columns[i].ColumnName.Replace("_AttrCatg", "");
                            AddStringColumn(FieldName, Caption, 15, true, true, COLUMNSEQ, DBNull.Value);
                            COLUMNSEQ++;
                        }
                    }

                    if (IsAddExtraColumn)
                    {
                        // This rule skips the three suffix families and any name ending in ID, a
                        // check that is case-sensitive. It also skips any name already present as
                        // a FieldName, so columns defined by the report are not added again. What
                        // remains becomes a visible, totalled amount column of width 18, captioned
                        // with its raw name.
                        if (!ColName.Contains("_AttrCatg") && !ColName.Contains("_BH") && !ColName.Contains("_CR") && !ColName.EndsWith("ID"))
                        {
                            objCol = ColumnList.Find(x => x.FieldName == ColName);
                            if (objCol == null)
                            {
                                AddAmountColumn(ColName, ColName, 18, true, true, COLUMNSEQ, true, true, DBNull.Value);
                                COLUMNSEQ++;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region "Combo Functions"

        /// <summary>
        /// Every series lookup goes through uspGetSeries. The overloads differ only in which named
        /// parameters they send, and each appends FKUserID from objSystemDef.UserID. Names and
        /// values are paired by position, so a new parameter must be inserted at the same index in
        /// both arrays.
        /// </summary>
        public DataSet blGetAllSeries(string strFilterLoc, string TranAlias, string RestrictedSeries)
        {
            DataSet dsSeries = new DataSet();
            string[] paramArray = { "Transaction", "LocationFilter", "RestrictedSeries", "FKUserID" };
            object[] valueArray = { TranAlias, strFilterLoc, RestrictedSeries, objSystemDef.UserID };
            dsSeries = GlobalConnection.GetDataSet("uspGetSeries", paramArray, valueArray, ConnectionString);
            return dsSeries;
        }
        /// <summary>
        /// Sends IsPostInAcc, DocType, CheckFY and TaxType on top of the basic filters. CheckFY
        /// takes its value from ChcekFY.
        /// </summary>
        public DataSet blGetAllSeries(string strFilterLoc, string TranAlias, bool IsPostInAcc, string RestrictedSeries, string DocType, bool IsForMultiTran, bool ChcekFY, string TaxType)
        {
            DataSet dsSeries = new DataSet();
            string[] paramArray = { "Transaction", "LocationFilter", "IsPostInAcc", "RestrictedSeries", "DocType", "FKUserID", "CheckFY", "TaxType" };
            object[] valueArray = { TranAlias, strFilterLoc, IsPostInAcc, RestrictedSeries, DocType, objSystemDef.UserID, ChcekFY, TaxType };
            dsSeries = GlobalConnection.GetDataSet("uspGetSeries", paramArray, valueArray, ConnectionString);
            return dsSeries;
        }

        /// <summary>
        /// Same as the previous overload, but sends InclOpSeries where that one sends TaxType. The
        /// compiler tells the two apart by the type of the last argument, bool here and string
        /// there.
        /// </summary>
        public DataSet blGetAllSeries(string strFilterLoc, string TranAlias, bool IsPostInAcc, string RestrictedSeries, string DocType, bool IsForMultiTran, bool ChcekFY, bool InclOpSeries)
        {
            DataSet dsSeries = new DataSet();
            string[] paramArray = { "Transaction", "LocationFilter", "IsPostInAcc", "RestrictedSeries", "DocType", "FKUserID", "CheckFY", "InclOpSeries" };
            object[] valueArray = { TranAlias, strFilterLoc, IsPostInAcc, RestrictedSeries, DocType, objSystemDef.UserID, ChcekFY, InclOpSeries };
            dsSeries = GlobalConnection.GetDataSet("uspGetSeries", paramArray, valueArray, ConnectionString);
            return dsSeries;
        }
        /// <summary>
        /// char DocType with no RestrictedSeries, sending four parameters.
        /// </summary>
        public DataSet blGetAllSeries(string strFilterLoc, string TranAlias, char DocType)
        {
            DataSet dsSeries = new DataSet();
            string[] paramArray = { "Transaction", "LocationFilter", "DocType", "FKUserID" };
            object[] valueArray = { TranAlias, strFilterLoc, DocType, objSystemDef.UserID };
            dsSeries = GlobalConnection.GetDataSet("uspGetSeries", paramArray, valueArray, ConnectionString);
            return dsSeries;
        }
        /// <summary>
        /// The third argument is DocType here, whereas in the three-string overload above it is
        /// RestrictedSeries. Callers must match the overload to the argument order.
        /// </summary>
        public DataSet blGetAllSeries(string strFilterLoc, string TranAlias, string DocType, string RestrictedSeries)
        {
            DataSet dsSeries = new DataSet();
            string[] paramArray = { "Transaction", "LocationFilter", "DocType", "RestrictedSeries", "FKUserID" };
            object[] valueArray = { TranAlias, strFilterLoc, DocType, RestrictedSeries, objSystemDef.UserID };
            dsSeries = GlobalConnection.GetDataSet("uspGetSeries", paramArray, valueArray, ConnectionString);
            return dsSeries;
        }
        /// <summary>
        /// char counterpart of the overload above, sending the same five parameters.
        /// </summary>
        public DataSet blGetAllSeries(string strFilterLoc, string TranAlias, char DocType, string RestrictedSeries)
        {
            DataSet dsSeries = new DataSet();
            string[] paramArray = { "Transaction", "LocationFilter", "DocType", "RestrictedSeries", "FKUserID" };
            object[] valueArray = { TranAlias, strFilterLoc, DocType, RestrictedSeries, objSystemDef.UserID };
            dsSeries = GlobalConnection.GetDataSet("uspGetSeries", paramArray, valueArray, ConnectionString);
            return dsSeries;
        }

        #endregion

        #region "Filter Query"
        /// <summary>
        /// Product picker data from uspFilterProduct. The filters go through as strings, with
        /// FKUserID placed before InclDisct, and both arrays must keep that order.
        /// </summary>
        public DataSet blGetFilterProduct(string Product, string Attribute, string Brand, string Category, string Location, string Manufacturer, string Marketing, string Size, string Description, string CategoryGroup, string MarketingCo, string Generic, string Schedule, bool InclDisct)
        {
            string[] paramArray = { "Product", "Attribute", "Brand", "Category", "Location", "Manufacturer", "Marketing", "Size", "Description", "CategoryGroup", "MarketingCo", "Generic", "Schedule", "FKUserID", "InclDisct" };
            object[] valueArray = { Product, Attribute, Brand, Category, Location, Manufacturer, Marketing, Size, Description, CategoryGroup, MarketingCo, Generic, Schedule, objSystemDef.UserID, InclDisct };
            return GlobalConnection.GetDataSet("uspFilterProduct", paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Customer picker data from uspFilterCustomer, with FKUserID inserted before AllowDiscCust
        /// and AccGroup.
        /// </summary>
        public DataSet blGetFilterCustomer(string Region, string Area, string Station, string Account, string Locality, string ReferBy, string ReferByRegion, string ReferByArea, string ReferByLocality, bool AllowDiscCust, string AccGroup)
        {
            string[] paramArray = { "Region", "Area", "Station", "Account", "Locality", "ReferBy", "ReferByRegion", "ReferByArea", "ReferByLocality", "FKUserID", "AllowDiscCust", "AccGroup" };
            object[] valueArray = { Region, Area, Station, Account, Locality, ReferBy, ReferByRegion, ReferByArea, ReferByLocality, objSystemDef.UserID, AllowDiscCust, AccGroup };
            return GlobalConnection.GetDataSet("uspFilterCustomer", paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Vendor picker data from uspFilterVendor. It has the same layout as the customer filter,
        /// with AllowDiscVen in place of AllowDiscCust.
        /// </summary>
        public DataSet blGetFilterVendor(string Region, string Area, string Station, string Account, string Locality, string ReferBy, string ReferByRegion, string ReferByArea, string ReferByLocality, bool AllowDiscVen, string AccGroup)
        {
            string[] paramArray = { "Region", "Area", "Station", "Account", "Locality", "ReferBy", "ReferByRegion", "ReferByArea", "ReferByLocality", "FKUserID", "AllowDiscVen", "AccGroup" };
            object[] valueArray = { Region, Area, Station, Account, Locality, ReferBy, ReferByRegion, ReferByArea, ReferByLocality, objSystemDef.UserID, AllowDiscVen, AccGroup };
            return GlobalConnection.GetDataSet("uspFilterVendor", paramArray, valueArray, ConnectionString);
        }
        /// <summary>
        /// Adds FilterVendor between AllowDiscVen and AccGroup. The compiler picks this overload by
        /// argument count, 12 against 11.
        /// </summary>
        public DataSet blGetFilterVendor(string Region, string Area, string Station, string Account, string Locality, string ReferBy, string ReferByRegion, string ReferByArea, string ReferByLocality, bool AllowDiscVen, string FilterVendor, string AccGroup)
        {
            string[] paramArray = { "Region", "Area", "Station", "Account", "Locality", "ReferBy", "ReferByRegion", "ReferByArea", "ReferByLocality", "FKUserID", "AllowDiscVen", "FilterVendor", "AccGroup" };
            object[] valueArray = { Region, Area, Station, Account, Locality, ReferBy, ReferByRegion, ReferByArea, ReferByLocality, objSystemDef.UserID, AllowDiscVen, FilterVendor, AccGroup };
            return GlobalConnection.GetDataSet("uspFilterVendor", paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Account picker data from uspFilterAccount, filtered by geography and account group plus
        /// the current user.
        /// </summary>
        public DataSet blGetFilterAccount(string Region, string Area, string Station, string AccGrp, string Locality)
        {
            string[] paramArray = { "Region", "Area", "Station", "AccGrp", "Locality", "FKUserID" };
            object[] valueArray = { Region, Area, Station, AccGrp, Locality, objSystemDef.UserID };
            return GlobalConnection.GetDataSet("uspFilterAccount", paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Refer-by picker data. ReferByFor is sent after FKUserID, so its position in both arrays
        /// is last.
        /// </summary>
        public DataSet blGetFilterReferby(string Region, string Area, string Station, string Category, string Locality, string ReferByFor)
        {
            string[] paramArray = { "Region", "Area", "Station", "Category", "Locality", "FKUserID", "ReferByFor" };
            object[] valueArray = { Region, Area, Station, Category, Locality, objSystemDef.UserID, ReferByFor };
            return GlobalConnection.GetDataSet("uspFilterReferby", paramArray, valueArray, ConnectionString);
        }
        /// <summary>
        /// Sends only the char flag as ReferByFor; unlike the filter calls, it passes no user id.
        /// </summary>
        public DataSet blGetAllreferByManager(char flag)
        {
            string[] paramArray = { "ReferByFor" };
            object[] valueArray = { flag };
            return GlobalConnection.GetDataSet("uspGetAllreferByManager", paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// This and the next three lists call a procedure with no parameters at all, not even the
        /// user id.
        /// </summary>
        public DataSet blGetCustPostAccList()
        {
            return GlobalConnection.GetDataSet("uspGetCustomerPostAccList", ConnectionString);
        }

        public DataSet blGetVendorPostAccList()
        {
            return GlobalConnection.GetDataSet("uspGetVendorPostAccList", ConnectionString);
        }

        public DataSet blGetCustAccGrpList()
        {
            return GlobalConnection.GetDataSet("uspGetCustomerAccGroupList", ConnectionString);
        }

        public DataSet blGetVendorAccGroupList()
        {
            return GlobalConnection.GetDataSet("uspGetVendorAccGroupList", ConnectionString);
        }
        #endregion

        #region "Query"

        /// <summary>
        /// Runs one stored query step with the date range and filter strings. GetQueryConnection
        /// supplies both the target connection and the SQL text, and empty text means no step is
        /// configured, so an empty DataSet comes back. With a target connection, the parameters
        /// become Declare/Set lines prepended to the text. Without one, the named parameters are
        /// passed as they are, with nulls replaced by DBNull.Value.
        /// </summary>
        public DataSet blGetQuery(long QueryID, int StepID, DateTime DateFrom, DateTime DateUpto, string ID, string ProductFilter, string CustomerFilter, string VendorFilter, string AccountFilter, string Filter1, string Filter2,DataSet dsPrevDataset)
        {
            DataSet dsQuery = new DataSet();
            object AddData = null;
            string SPText = "";
            string Locquery = "";
            string Connection = GetQueryConnection(QueryID, StepID, ref SPText);

            if (SPText != "")
            {
                string[] paramArray = { "FromDate", "ToDate", "ID", "FilterProduct", "FilterCustomer", "FilterVendor", "FilterAccount", "Filter1", "Filter2", "AddData", "RetailGraphUserID", "FKLocationID" };
                // Slot 9 is AddData. AddData is still null at this point, so the slot holds
                // BrironexConvert.ToString(null) unless the previous step's data replaces it
                // below.
                object[] valueArray = { DateFrom, DateUpto, ID, ProductFilter, CustomerFilter, VendorFilter, AccountFilter, Filter1, Filter2, BrironexConvert.ToString(AddData), objSystemDef.UserID, objSystemDef.UserDefLocationID };

                if (Connection != string.Empty)
                {
                    // The previous step's dataset is passed on as XML in the AddData slot, so a
                    // step can read the rows produced before it. On the no-connection path this
                    // hand-over does not take place.
                    if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0)
                    {
                        AddData = dsPrevDataset.GetXml();
                        valueArray[9] = AddData.ToString();
                    }              

                    Locquery = SetQueryStatement(paramArray, valueArray);
                    SPText = Locquery + SPText;

                    // Once their values are written into SPText as Declare/Set lines, both arrays
                    // are cleared; from here on only SPText carries them.
                    paramArray = null;
                    valueArray = null;
                }
                else
                {
                    // Only named slots are touched: a named slot holding null is sent as
                    // DBNull.Value.
                    for (int i = 0; i < paramArray.Length; i++)
                    {
                        if (paramArray[i] != null && valueArray[i] == null)
                        {
                            valueArray[i] = DBNull.Value;
                        }
                    }

                }
                // The return value is not kept, and dsQuery is read afterwards, so this call must
                // fill the DataSet passed in.
                GlobalConnection.GetDataSetFromOtherDB(dsQuery, Connection, paramArray, valueArray, SPText, ConnectionString);


                // StepID is an expression column with a constant value, so every row of the first
                // table reports the step; StepID 3 gives 3 on each row. SetOrdinal(0) moves the
                // column to the front.
                dsQuery.Tables[0].Columns.Add("StepID", typeof(int));
                dsQuery.Tables[0].Columns["StepID"].Expression = StepID.ToString();
                dsQuery.Tables[0].Columns["StepID"].SetOrdinal(0);


                return dsQuery;
            }
            else
            {
                return dsQuery;
            }
        }

        public DataSet blGetQuery(string[] paramArray, object[] valueArray, int i, long QueryID, int StepID,DataSet dsPrevDataset)
        {
            DataSet dsQuery = new DataSet();
            object AddData = null;
            string SPText = "";
            string Locquery = "";
            string Connection = GetQueryConnection(QueryID, StepID, ref SPText);

            if (SPText != "")
            {
                paramArray[i] = "@AddData";

                if (Connection != string.Empty)
                {
                    if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0)
                    {
                        AddData = dsPrevDataset.GetXml();
                        valueArray[i] = AddData.ToString();
                    }
                   
                    Locquery = SetQueryStatement(paramArray, valueArray);
                    SPText = Locquery + SPText;

                    paramArray = null;
                    valueArray = null;
                }
                else
                {
                    // Without a target connection, AddData is still null here, so the slot gets
                    // BrironexConvert.ToString of null rather than any previous data.
                    valueArray[i] = BrironexConvert.ToString(AddData);
                }
                // paramArray is null after the connection path, so the DBNull substitution runs
                // only when values still travel as separate parameters.
                if (paramArray != null)
                {
                    for (int j = 0; j < paramArray.Length; j++)
                    {
                        if (paramArray[j] != null && valueArray[j] == null)
                        {
                            valueArray[j] = DBNull.Value;
                        }
                    }
                }
               
                dsQuery = GlobalConnection.GetDataSetFromOtherDB(dsQuery, Connection, paramArray, valueArray, SPText, ConnectionString);
                if (dsQuery != null && dsQuery.Tables.Count > 0)
                {
                    dsQuery.Tables[0].Columns.Add("StepID", typeof(int));
                    dsQuery.Tables[0].Columns["StepID"].Expression = BrironexConvert.ToString(StepID);
                    dsQuery.Tables[0].Columns["StepID"].SetOrdinal(0);
                }


                return dsQuery;
            }
            else
            {
                return dsQuery;
            }
        }

        /// <summary>
        /// Extends the previous overload with a per-row fan-out. If the previous step's first table
        /// has a Continue column whose first row is true, this step runs once per row, with the
        /// row's ID written into slots IDIndex and IDIndex + 1 (IDIndex + 1 must therefore be
        /// inside both arrays). For each row, up to two following steps (StepID + 1 and StepID + 2,
        /// found in dsQueryList.Tables[1]) are chained. Otherwise the step runs once, as in the
        /// other overloads.
        /// </summary>
        public DataSet blGetQuery(string[] paramArray, object[] valueArray, int i, long QueryID, int StepID, DataSet dsPrevDataset, DataSet dsQueryList, int IDIndex)
        {
            DataSet dsQuery = new DataSet();
            object AddData = null;
            string SPText = "";
            string Locquery = "";
            string Connection = GetQueryConnection(QueryID, StepID, ref SPText);

            // These copies are taken before slot i is renamed to @AddData, so they hold the
            // caller's original name and value at that slot. Each row of the fan-out starts again
            // from them.
            string[] paramArray1 = new string[paramArray.Length];
            object[] valueArray1 = new object[valueArray.Length];
            string strPSTxt = "";

            paramArray.CopyTo(paramArray1, 0);
            valueArray.CopyTo(valueArray1, 0);
            // strPSTxt keeps the step's raw SQL, so each row's Declare/Set prefix is added to the
            // original text rather than on top of the previous row's prefix.
            strPSTxt = SPText;

            if (SPText != "")
            {
                bool Continue = true;
                // Continue is true only when the previous first table has rows and a Continue
                // column whose first-row value converts to true; any missing piece gives false.
                // Because true needs at least one row, the loop below always runs at least once
                // when Continue is true.
                if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0 && dsPrevDataset.Tables[0].Columns.Contains("Continue") && dsPrevDataset.Tables[0].Rows.Count > 0)
                {
                    Continue = BrironexConvert.ToBoolean(dsPrevDataset.Tables[0].Rows[0]["Continue"]);
                }
                else
                {
                    Continue = false;
                }
                
                paramArray[i] = "@AddData";

                if (Connection != string.Empty)
                {
                    if (dsPrevDataset != null && dsPrevDataset.Tables.Count > 0)
                    {
                        AddData = dsPrevDataset.GetXml();
                        valueArray[i] = AddData.ToString();
                    }                    
                    
                    Locquery = SetQueryStatement(paramArray, valueArray);
                    SPText = Locquery + SPText;

                    paramArray = null;
                    valueArray = null;
                }
                else
                {
                    valueArray[i] = BrironexConvert.ToString(AddData);
                }
                if (paramArray != null)
                {
                    for (int j = 0; j < paramArray.Length; j++)
                    {
                        if (paramArray[j] != null && valueArray[j] == null)
                        {
                            valueArray[j] = DBNull.Value;
                        }
                    }
                }

                if (Continue)
                {
                    string SPText2 = "";
                    string Connection2 = "";
                    string Locquery2 = "";

                    string SPText3 = "";
                    string Connection3 = "";
                    string Locquery3 = "";

                    string ID = "";                                      

                    // Example: with QueryID 12 and StepID 3, this filter reads "FKQueryID = 12 And
                    // StepID = 4", and the next one looks for StepID 5. A matching row with
                    // QueryStepID above 0 joins that step to the chain. Its connection and SQL are
                    // fetched once, before the row loop.
                    DataRow[] dr = dsQueryList.Tables[1].Select("FKQueryID = " + QueryID.ToString() + " And StepID = " + (StepID + 1).ToString());
                    if (dr.Length > 0 && BrironexConvert.ToInt64(dr[0]["QueryStepID"]) > 0)
                    {
                        Connection2 = GetQueryConnection(QueryID, StepID + 1, ref SPText2);
                        Locquery2 = SPText2;
                    }

                    DataRow[] dr2 = dsQueryList.Tables[1].Select("FKQueryID = " + QueryID.ToString() + " And StepID = " + (StepID + 2).ToString());
                    if (dr2.Length > 0 && BrironexConvert.ToInt64(dr2[0]["QueryStepID"]) > 0)
                    {
                        Connection3 = GetQueryConnection(QueryID, StepID + 2, ref SPText3);
                        Locquery3 = SPText3;
                    }

                    // For each row of the previous result, the parameter set is rebuilt, this step
                    // runs, and its result is fed to the chained steps.
                    foreach (DataRow dr1 in dsPrevDataset.Tables[0].Rows)
                    {
                        if (Connection != string.Empty)
                        {
                            // On the connection path the arrays were nulled above. Fresh copies of
                            // the caller's originals are made for every row and cleared again once
                            // they are turned into SQL text.
                            paramArray = new string[paramArray1.Length];
                            valueArray = new object[valueArray1.Length];

                            paramArray1.CopyTo(paramArray, 0);
                            valueArray1.CopyTo(valueArray, 0);

                            // When the previous result has an ID column, both ID slots get its
                            // value. Otherwise the first and second columns of the row are used,
                            // so such a result needs at least two columns.
                            if (dsPrevDataset.Tables[0].Columns.Contains("ID"))
                            {
                                ID = dr1["ID"].ToString();
                                valueArray[IDIndex] = dr1["ID"].ToString();
                                valueArray[IDIndex + 1] = dr1["ID"].ToString();
                            }
                            else
                            {
                                ID = dr1[0].ToString();
                                valueArray[IDIndex] = dr1[0].ToString();
                                valueArray[IDIndex + 1] = dr1[1].ToString();
                            }

                            Locquery = SetQueryStatement(paramArray, valueArray);
                            SPText = Locquery + strPSTxt;

                            paramArray = null;
                            valueArray = null;
                        }
                        else
                        {
                            // Without a target connection, the same arrays are edited in place row
                            // after row. Only the two ID slots change, and each row overwrites
                            // them.
                            if (dsPrevDataset.Tables[0].Columns.Contains("ID"))
                            {
                                ID = dr1["ID"].ToString();
                                valueArray[IDIndex] = dr1["ID"].ToString();
                                valueArray[IDIndex + 1] = dr1["ID"].ToString();
                            }
                            else
                            {
                                ID = dr1[0].ToString();
                                valueArray[IDIndex] = dr1[0].ToString();
                                valueArray[IDIndex + 1] = dr1[1].ToString();
                            }
                        }


                        // dsQuery is replaced on each row, so the method returns the result for
                        // the last row of the previous dataset.
                        dsQuery = new DataSet();
                        dsQuery = GlobalConnection.GetDataSetFromOtherDB(dsQuery, Connection, paramArray, valueArray, SPText, ConnectionString);
                        if (dsQuery != null && dsQuery.Tables.Count > 0)
                        {
                            dsQuery.Tables[0].Columns.Add("StepID", typeof(int));
                            dsQuery.Tables[0].Columns["StepID"].Expression = BrironexConvert.ToString(StepID);
                            dsQuery.Tables[0].Columns["StepID"].SetOrdinal(0);
                        }

                        // The next step receives this row's result as XML in @AddData together
                        // with the row's ID. As above, a non-empty connection moves both into the
                        // SQL text and clears the arrays.
                        if (dr.Length > 0 && BrironexConvert.ToInt64(dr[0]["QueryStepID"]) > 0)
                        {
                            string[] paramArray3 = { "@AddData", "@ID" };
                            object[] valueArray3 = { dsQuery.GetXml(), ID };

                            if (Connection2 != string.Empty)
                            {
                                Locquery = SetQueryStatement(paramArray3, valueArray3);
                                // Locquery2 holds the untouched text of step StepID + 1, so each
                                // row's prefix is applied to the original and not to the previous
                                // row's SPText2.
                                SPText2 = Locquery + Locquery2;

                                paramArray3 = null;
                                valueArray3 = null;
                            }

                            DataSet dsData2 = new DataSet();
                            dsData2 = GlobalConnection.GetDataSetFromOtherDB(dsData2, Connection2, paramArray3, valueArray3, SPText2, ConnectionString);

                            // The step after that is chained the same way from dsData2. dsData2
                            // and dsData3 stay local to this row and are not merged into the
                            // returned dataset.
                            if (dr2.Length > 0 && BrironexConvert.ToInt64(dr2[0]["QueryStepID"]) > 0)
                            {
                                string[] paramArray4 = { "@AddData", "@ID" };
                                object[] valueArray4 = { dsData2.GetXml(), ID };
                                if (Connection3 != string.Empty)
                                {
                                    Locquery = SetQueryStatement(paramArray4, valueArray4);
                                    SPText3 = Locquery + Locquery3;

                                    paramArray4 = null;
                                    valueArray4 = null;
                                }

                                DataSet dsData3 = new DataSet();
                                dsData3 = GlobalConnection.GetDataSetFromOtherDB(dsData3, Connection3, paramArray4, valueArray4, SPText3, ConnectionString);
                            }
                        }
                    }

                    return dsQuery;
                }
                else
                {
                    // Single run when Continue is false, matching the shorter overload, including
                    // the StepID tagging when a table comes back.
                    dsQuery = GlobalConnection.GetDataSetFromOtherDB(dsQuery, Connection, paramArray, valueArray, SPText, ConnectionString);
                    if (dsQuery != null && dsQuery.Tables.Count > 0)
                    {
                        dsQuery.Tables[0].Columns.Add("StepID", typeof(int));
                        dsQuery.Tables[0].Columns["StepID"].Expression = BrironexConvert.ToString(StepID);
                        dsQuery.Tables[0].Columns["StepID"].SetOrdinal(0);
                    }

                    return dsQuery;
                }
            }
            else
            {
                return dsQuery;
            }
        }

        /// <summary>
        /// Turns parallel name and value arrays into Declare and Set lines, so that parameters
        /// reach a query that is run as plain text. Null names are skipped, and names without @ get
        /// one. The declared type follows the value: AddData is always XML; a null value is
        /// declared XML=null and gets no Set line; DateTime stays DateTime; int and long become
        /// Bigint; decimal becomes Decimal(18,4); anything else, such as bool, char or a DataTable,
        /// becomes Varchar(Max).
        /// </summary>
        public string SetQueryStatement(string[] paramArray, object[] valueArray)
        {
            string Locquery = "";

            for (int i = 0; i < paramArray.Length; i++)
            {

                if (paramArray[i] != null)
                {
                    Locquery += "Declare " + (paramArray[i].StartsWith("@") ? paramArray[i] : "@" + paramArray[i]);

                    // The AddData test comes first, so that value is declared XML and then, being
                    // a string, is assigned through the quoted branch below.
                    if (paramArray[i] == "@AddData" || paramArray[i] == "AddData")
                    { Locquery += " XML \r\n"; }
                    else if (valueArray[i] == null)
                    { Locquery += " XML=null \r\n"; }
                    else if (valueArray[i].GetType() == typeof(DateTime))
                    { Locquery += " DateTime \r\n"; }
                    else if (valueArray[i].GetType() == typeof(int) || valueArray[i].GetType() == typeof(long))
                    { Locquery += " Bigint \r\n"; }
                    else if (valueArray[i].GetType() == typeof(decimal))
                    { Locquery += " Decimal(18,4) \r\n"; }
                    else
                        Locquery += " Varchar(Max) \r\n";

                    if (valueArray[i] != null)
                    {
                        // Dates are written as Year/Month/Day without zero padding, for example
                        // Year/3/7, and without the time of day, so any time part of the value is
                        // dropped.
                        if (valueArray[i].GetType() == typeof(DateTime))
                        {
                            Locquery += "Set " + (paramArray[i].StartsWith("@") ? paramArray[i] : "@" + paramArray[i]) +
                                        "='" + BrironexConvert.ToDateTime(valueArray[i]).Year.ToString() + "/" +
                                        BrironexConvert.ToDateTime(valueArray[i]).Month + "/" +
                                        BrironexConvert.ToDateTime(valueArray[i]).Day + "'" + "\r\n";
                        }
                        else if (valueArray[i].GetType() == typeof(int) || valueArray[i].GetType() == typeof(long) || valueArray[i].GetType() == typeof(decimal))
                        {
                            // int, long and decimal values are written unquoted, using their
                            // default string conversion.
                            Locquery += "Set " +
                                        (paramArray[i].StartsWith("@") ? paramArray[i] : "@" + paramArray[i]) +
                                        "=" + valueArray[i] + "\r\n";
                        }
                        else
                        {
                            // Everything else is quoted after doubling its single quotes, so a'b
                            // is written as 'a''b'. A bool becomes 'True' or 'False', and a
                            // DataTable becomes its ToString text.
                            Locquery += "Set " + (paramArray[i].StartsWith("@") ? paramArray[i] : "@" + paramArray[i]) +
                                        "='" + valueArray[i].ToString().Replace("'", "''") + "'" + "\r\n";
                        }
                    }
                }
            }

            return Locquery;
        }

        /// <summary>
        /// Reads the connection and SQL text for one query step from uspGetQueryConnection, using
        /// only the first row. The stored connection is decrypted with AESEncryption before it is
        /// returned. With no row, the result is an empty string and strQuery keeps whatever the
        /// caller passed in. Callers therefore start SPText at "" and treat it as no step.
        /// </summary>
        public string GetQueryConnection(long QueryID, int StepID, ref string strQuery)
        {
            string Connection = "";

            DataTable dt = new DataTable();

            string[] paramArray = { "QueryID", "StepID" };
            object[] valueArray = { QueryID, StepID };

            dt = GlobalConnection.GetDataTable("uspGetQueryConnection", paramArray, valueArray, ConnectionString);

            if (dt.Rows.Count > 0)
            {
                Connection = AESEncryption.Decrypt(BrironexConvert.ToString(dt.Rows[0]["Connection"]));
                strQuery = BrironexConvert.ToString(dt.Rows[0]["QueryString"]);
            }

            return Connection;
        }

        /// <summary>
        /// Runs QueryName as a procedure on the main connection with DateFrom and DateUpto; an
        /// empty name returns an empty DataSet. The first table is tagged with StepID 1 in front
        /// position, the same way the step queries tag theirs.
        /// </summary>
        public DataSet blGetQuery(string QueryName, DateTime DateFrom, DateTime DateUpto)
        {
            DataSet dsQuery = new DataSet();

            if (QueryName != "")
            {
                string[] paramArray = { "DateFrom", "DateUpto" };
                object[] valueArray = { DateFrom, DateUpto };

                dsQuery = GlobalConnection.GetDataSet(dsQuery, QueryName, paramArray, valueArray, ConnectionString);

                dsQuery.Tables[0].Columns.Add("StepID", typeof(int));
                dsQuery.Tables[0].Columns["StepID"].Expression = "1";
                dsQuery.Tables[0].Columns["StepID"].SetOrdinal(0);

                return dsQuery;
            }
            else
            {
                return dsQuery;
            }
        }
        #endregion

        #region "Reports"

        /// <summary>
        /// Calls the resequencing procedure for one transaction table and column, passing
        /// DeleteCancelEntry, the current user and a fixed FKFormID. It returns whatever
        /// ExecuteSPReturn reports.
        /// </summary>
        public bool blReSequence(string TranName, string TableName, string ColoumnName, bool DeleteCancelEntry)
        {
            string[] paramArray = { "TranName", "TableName", "ColoumnName", "DelCancelEntry", "UserID", "FKFormID" };
            object[] valueArray = { TranName, TableName, ColoumnName, DeleteCancelEntry, objSystemDef.UserID, 300L };

           return GlobalConnection.ExecuteSPReturn("uspReSequenceTrasaction", paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Fetches invoices for the series filter and date range from uspInvoiceSeries. Location,
        /// LR number, sales person and refer-by filters are passed through as strings.
        /// </summary>
        public DataSet blGetAllInvoice(string TranSeries, DateTime fromDate, DateTime toDate, string LocationFilter, string LRNoFilter, string SalesPersonFilter, string ReferByFilter)
        {
            DataSet dsPurchaseSeries = new DataSet();
            string[] paramArray = { "SeriesFilter", "FromDate", "ToDate", "LocationFilter", "LRNoFilter", "SalesPersonFilter", "ReferByFilter" };
            object[] valueArray = { TranSeries, fromDate, toDate, LocationFilter, LRNoFilter, SalesPersonFilter, ReferByFilter };
            dsPurchaseSeries = GlobalConnection.GetDataSet("uspInvoiceSeries", paramArray, valueArray, ConnectionString);

            return dsPurchaseSeries;

        }

        /// <summary>
        /// Sales data from uspGetSalesData. The product, location, party, sales person and series
        /// filters arrive as DataTables and are sent as values; the report type is a char. All
        /// eighteen names and values are paired by position.
        /// </summary>
        public DataSet blSalesReports(DateTime FrmDate, DateTime ToDate, string TranAlias, DataTable strFilterProduct, DataTable strFilterLocation, DataTable strFilterParty, DataTable strFilterSalesPerson, bool IsDeductRtn, bool IncPendingChallan, DataTable SeriesFilter, char ReportType, bool PrevYearComp, bool OnlyPending, string ChlnTranAlias,string ColumnString,string OrderByString,int Noofrecord,bool OnlyCrNote)
        {
            string[] paramArray = { "FromDate", "ToDate", "TranAlias", "ProductFilter", "LocationFilter", "PartyFilter", "SalesPersonFilter", "SeriesFilter", "DeductRtn", "IncPendingChallan", "RptType", "IsPrevYearComp", "OnlyPending", "ChlnTranAlias", "ColumnString", "OrderByString", "Noofrecord", "OnlyCrNote" };
            object[] valueArray = { FrmDate, ToDate, TranAlias, strFilterProduct, strFilterLocation, strFilterParty, strFilterSalesPerson, SeriesFilter, IsDeductRtn, IncPendingChallan, ReportType, PrevYearComp, OnlyPending, ChlnTranAlias, ColumnString, OrderByString, Noofrecord, OnlyCrNote };
            return GlobalConnection.GetDataSet("uspGetSalesData", paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// Schedule report from uspScheduleRpt. Five DataTable filters and the sent, pending and
        /// cancel flags go through unchanged, and RptFor is a char.
        /// </summary>
        public DataSet blScheduleRpt(DateTime FromDate, DateTime ToDate, DataTable FilterCustomer, DataTable FilterVendor, DataTable FilterReferBy, DataTable FilterAccount, DataTable FilterAddressBook, bool IsSent, bool IsPending, bool IsCancel, char RptFor)
        {
            string[] paramArray = { "FromDate", "ToDate", "FilterCustomer", "FilterVendor", "FilterReferBy", "FilterAccount", "FilterAddressBook", "IsSent", "IsPending", "IsCancel", "RptFor" };
            object[] valueArray = { FromDate, ToDate, FilterCustomer, FilterVendor, FilterReferBy, FilterAccount, FilterAddressBook, IsSent, IsPending, IsCancel, RptFor };
            return GlobalConnection.GetDataSet("uspScheduleRpt", paramArray, valueArray, ConnectionString);

        }

        /// <summary>
        /// Sends 23 values. Several parameter names differ from the argument names: UserID becomes
        /// pUserID, CompWiseSale becomes CompWiseSPS, MktCompWiseSale becomes MktCompWiseSPS, and
        /// SchDiffFlag becomes SchDiff. Positions must match between the two arrays.
        /// </summary>
        public DataSet blSalePurReport(DateTime fromDate, DateTime toDate, DataTable LocationFilter, long UserID, decimal RcptAmount, decimal PayAmount, long FKLocationID, DataTable SeriesFilter, bool CompWiseSale, char StockValueOn, DataTable CashPaidFilter, DataTable CashRcvdFilter, DataTable BankDPFilter, DataTable BankWDFilter, DataTable CashAcFilter, DataTable BankAcFilter, decimal DiscPer, bool MktCompWiseSale, DataTable MktCompFilter, string SchDiffFlag, bool NotinMaster, decimal DiffAmt, bool ShelfExpired)
        {
            string[] paramArray = { "fromdate", "Todate", "LocationFilter", "pUserID", "RcptAmount", "PayAmount", "FKLocationID", "SeriesFilter", "CompWiseSPS", "StockValueOn", "CashPaidFilter", "CashRcvdFilter", "BankDPFilter", "BankWDFilter", "CashAcFilter", "BankAcFilter", "DiscPer", "MktCompWiseSPS", "MktCompFilter", "SchDiff", "NotinMaster", "DiffAmt", "ShelfExpired" };
            object[] valueArray = { fromDate, toDate, LocationFilter, UserID, RcptAmount, PayAmount, FKLocationID, SeriesFilter, CompWiseSale, StockValueOn, CashPaidFilter, CashRcvdFilter, BankDPFilter, BankWDFilter, CashAcFilter, BankAcFilter, DiscPer, MktCompWiseSale, MktCompFilter, SchDiffFlag, NotinMaster, DiffAmt, ShelfExpired };
            return GlobalConnection.GetDataSet("uspGetSalesPurchaseDetailRpt", paramArray, valueArray, ConnectionString);
        }
        /// <summary>
        /// Sets the procedure that blGetReportData runs instead of GetDataSP, which also turns on
        /// the extra-column pass there. Passing an empty string switches back to GetDataSP.
        /// </summary>
        public void blSetExtraSPName(string SPName)
        {
            this.ExtraSP = SPName;
        }

        /// <summary>
        /// Looks up a menu tag by PKID through uspGetMenuTag. It then runs the SQL text stored in
        /// the first row's Query column with FromDate, ToDate and ID. An unknown tag, or a null
        /// table, returns a new empty DataSet.
        /// </summary>
        public DataSet blExecMenuTag(long FKTagID, object FromDate, object ToDate, object ID)
        {
            DataTable dt = GlobalConnection.GetDataTable("uspGetMenuTag", "PKID", FKTagID, ConnectionString);

            if (dt != null && dt.Rows.Count > 0)
            {
                string[] paramArray = { "FromDate", "ToDate", "ID" };
                object[] valueArray = { FromDate, ToDate, ID };

                return GlobalConnection.ExecuteQuery(dt.Rows[0]["Query"].ToString(), paramArray, valueArray, 'A', 0, false, ConnectionString);
            }
            else
                return new DataSet();
        }

        /// <summary>
        /// Flag "P", "C" or "V" picks the product, customer or vendor search procedure. Any other
        /// flag leaves the procedure name empty, and that empty name is still passed to GetDataSet.
        /// SearchText and the current user go with every search.
        /// </summary>
        public DataSet blDetailSearch(string SearchText, string Flag)
        {
            string[] paramArray = { "SearchText", "FKUserID" };
            object[] valueArray = { SearchText, objSystemDef.UserID };
            string sp = "";

            if (Flag == "P")
            {
                sp = "uspProductSearch";
            }
            else if (Flag == "C")
            {
                sp = "uspCustomerSearch";
            }
            else if (Flag == "V")
            {
                sp = "uspVendorSearch";
            }

            return GlobalConnection.GetDataSet(sp, paramArray, valueArray, ConnectionString);
        }

        /// <summary>
        /// TrnType lists transaction types separated by slashes. IncCrDrNote adds SalesCrNote to
        /// that list and is also sent as InclCrDrData, so one flag drives both parameters.
        /// </summary>
        public DataSet blGSTCertificateReport(DateTime fromDate, DateTime toDate, DataTable CustomerFilter,long FKCustomerID,bool IncCrDrNote)
      {
            string TrnType = "SalesInvoice/SalesDrNote";

            if (IncCrDrNote)
            {
                TrnType = "SalesInvoice/SalesDrNote/SalesCrNote";
            }

            string[] paramArray = { "fromdate", "Todate", "CustomerFilter", "FKCustomerID","InclCrDrData","TrnType" };
            object[] valueArray = { fromDate, toDate, CustomerFilter,FKCustomerID, IncCrDrNote, TrnType };
            return GlobalConnection.GetDataSet("uspGetGSTCertificateReport", paramArray, valueArray, ConnectionString);
        }
        #endregion       
    }
}
