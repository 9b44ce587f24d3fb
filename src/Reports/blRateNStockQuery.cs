/*
 * Builds the data and grid layout for a report that shows one product's rates and stock.
 * blViewData runs stored procedures through GlobalConnection and returns five tables in a fixed
 * order. Before returning, it fills NetSaleRate on each rate-wise lot row, either copying SaleRate
 * or adding a per-unit tax amount from blTran. The stock table is lot-wise or location-wise
 * depending on the caller's flag. The four smaller methods call the stock, vendor and scheme
 * procedures on their own. SetColumnList and SetParamList describe the grid columns for each tab
 * and the report's input controls, building on what blReports sets first.
 */
using System;
using SystemClass;
using GeneralClass;
using System.Data;
using BrironexDataControls;
using BL.Inventory;
using BL.CommonUI;
using BL.Main;

namespace BL.Reports
{
    /// <summary>
    /// Report class on top of blReports. Its query methods use the ConnectionString, objSystemDef
    /// and objReturnTypes that the base class holds, and its two list methods extend the base
    /// class's column and parameter lists.
    /// </summary>
    internal class blRateNStockQuery : blReports
    {
        /// <summary>
        /// Leaves all setup to the base class's parameterless constructor. Nothing here sets
        /// ConnectionString or objSystemDef, which every query method and both list methods read.
        /// </summary>
        public blRateNStockQuery()
        {
        }
        /// <summary>
        /// Passes the connection string, system definition and return types to blReports. Every
        /// stored procedure call below uses that ConnectionString, and the role and tax flags come
        /// from objSystemDef.
        /// </summary>
        public blRateNStockQuery(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Returns a DataSet whose tables are, in order: rate-wise lots with NetSaleRate filled in,
        /// then lot-wise or location-wise closing stock, vendor info, vendor schemes, and last the
        /// product's own row. LocationID (a string) and LocationWise filter only the rate-wise
        /// query. The later queries take the dtFilterLocation table instead. ProdId must name a
        /// product that has a sale tax row, or the row lookups below throw.
        /// </summary>
        public DataSet blViewData(long ProdId, string LocationID, bool LocationWise, DataTable dtFilterLocation)
        {
            // The tax and category helpers are built with this report's own connection and system
            // definition, so their lookups hit the same database. blTran is built without
            // arguments and is used only for its tax calculation.
            blTaxMas objTax = new blTaxMas(ConnectionString, objSystemDef, objReturnTypes);
            blProdCategory objProdCategory = new blProdCategory(ConnectionString, objSystemDef, objReturnTypes);
            blTran objTran = new blTran();
            DataSet ds = new DataSet();
            DataRow dr;
            string[] fieldNames;
            object[] values;
            DataTable dt;
            // Each GlobalConnection call pairs fieldNames and values by position, so both arrays
            // are rebuilt together before each query to keep their counts and order matching.
            fieldNames = new string[] { "MainID", "LocationID" };
            // The product info query is always sent location 0, whatever LocationID the caller
            // passed. Only product-level columns are read from it below.
            values = new object[] { ProdId, 0 };
            dt = GlobalConnection.GetDataTable("uspProductGet", fieldNames, values, ConnectionString); //Product Info Query
            
            // The first product row supplies FKProdCatgID, FKSaleTaxID, MRPSaleRateUnit and
            // ProdConv1 for the rest of the method. If the procedure returns no rows, indexing
            // Rows[0] throws IndexOutOfRangeException before any other query runs.
            dr = dt.Rows[0];

            fieldNames = new string[] { "MainID", "LocationID", "LocationWise" };
            values = new object[] { ProdId, LocationID, LocationWise };
            // This table becomes ds.Tables[0], and the loop below writes into its NetSaleRate
            // column. So its result must carry SaleRate, MRP, AddLT and a writable NetSaleRate
            // column. LocationWise goes to the procedure here as a plain parameter.
            ds.Tables.Add(GlobalConnection.GetDataTable("uspRLStkRptRateDtlGet", fieldNames, values, ConnectionString));  //Rate Wise Lot Query

            // Loads the product's category by ID into objProdCategory, whose dsProdCategory holds
            // the result once the call returns.
            objProdCategory.blGetUniqueData(BrironexConvert.ToInt64(dr["FKProdCatgID"]), SystemClass.General.FormMode.ID);
            DataSet dsCatgTemp = objProdCategory.dsProdCategory;
            long salesTaxID = BrironexConvert.ToInt64(dr["FKSaleTaxID"]);
            // Loads the tax master for the product's sale tax ID. The next lines read TaxRate from
            // the first row of its first table, so a missing tax record throws there.
            objTax.blGetUniqueData(salesTaxID, SystemClass.General.FormMode.ID);
            DataSet dsSaleTax = objTax.dsMaster;
            decimal SaleTaxRate = BrironexConvert.ToDecimal(dsSaleTax.Tables[0].Rows[0]["TaxRate"]);
            // Buffers for the many ref outputs of blCalculateTaxAmt. They are declared once and
            // overwritten on every loop pass, so their values after the loop reflect only the last
            // row. Only the method's return value feeds NetSaleRate.
            decimal taxAmtFactRetVal = new decimal();
            decimal TaxAmtCalcOnNetRateRetVal = new decimal();
            decimal SalMinpRetVal = new decimal();
            decimal BillingMinpRetVal = new decimal();
            decimal OfferMinpRetVal = new decimal();
            decimal ProdRateSchMinRetVal = new decimal();
            decimal stdSaleRateRetVal = new decimal();
            decimal stdMrpRetVal = new decimal();
            decimal shiftRateRetVal = new decimal();
            decimal pktShiftRetVal = new decimal();
            decimal netStdSaleRateRetVal = new decimal();
            decimal shiftNetRateRetVal = new decimal();
            decimal TaxAmtCalcOnNetRateRetValPS = new decimal();
            decimal TaxAmt_PieceRateUnitToSaleRateUnitStd1RetVal = new decimal();
            decimal TaxAmt_PieceRateUnitToSaleRateUnitStd2RetVal = new decimal();
            decimal TaxAmt_PieceRateUnitToSaleRateUnitLot1RetVal = new decimal();
            decimal TaxAmt_PieceRateUnitToSaleRateUnitLot2RetVal = new decimal();
            decimal CalTaxOnAmtNetRateRetVal = new decimal();
            decimal CalTaxOnAmtNetRateRetValPS = new decimal();
            decimal TaxAmt_Current = new decimal();
            decimal TaxAmt_AfterLT = new decimal();
            bool excludeFromPriceList = false, IsExpiryApplied = false;
            string taxIDChildMap = "";
            string[] vendorFieldNames;
            object[] vendorValues;
            // Each rate-wise lot row gets its NetSaleRate set in place. An empty result leaves the
            // table empty and skips all tax calls.
            foreach (DataRow chkRow in ds.Tables[0].Rows)
            {
                // When the system treats rates as tax-inclusive, SaleRate already holds tax, so it
                // is copied unchanged. For example, SaleRate 100 gives NetSaleRate 100.
                if (objSystemDef.RateInclusiveTax)
                    chkRow["NetSaleRate"] = BrironexConvert.ToDecimal(chkRow["SaleRate"]);
                else
                {
                    // The tax is worked out per row. AddLT, MRP and SaleRate come from the lot
                    // row, while the rate unit and ProdConv1 come from the product row. Passing
                    // the same unit for every unit slot and a factoring quantity of 1 makes the
                    // return value the tax on one sale-rate unit rather than on a stock quantity.
                    taxAmtFactRetVal = objTran.blCalculateTaxAmt(salesTaxID
                        , ProdId
                        , BrironexConvert.ToBoolean(chkRow["AddLT"])
                        , BrironexConvert.ToDecimal(chkRow["MRP"])
                        , BrironexConvert.ToChar(dr["MRPSaleRateUnit"])
                        , BrironexConvert.ToDecimal(chkRow["SaleRate"])
                        , BrironexConvert.ToChar(dr["MRPSaleRateUnit"]) //QtyFactoringUnit = MRPSaleRateUnit
                        , 1 //QtyFactoring=1 (to calculate Tax on SaleRate given rather than complete quantity)
                        , BrironexConvert.ToChar(dr["MRPSaleRateUnit"])//RateBlockCalculatingUnit1
                        ,0 //RateBlockCalculatingUnitQty1
                        ,BrironexConvert.ToChar(dr["MRPSaleRateUnit"])//RateBlockCalculatingUnit2
                        , BrironexConvert.ToDecimal(dr["ProdConv1"])
                        , BrironexConvert.ToDecimal(chkRow["SaleRate"])//AdjustmentStd1
                        , BrironexConvert.ToDecimal(chkRow["SaleRate"])//AdjustmentStd2
                        , ref SalMinpRetVal
                        , ref BillingMinpRetVal
                        , ref OfferMinpRetVal
                        , ref ProdRateSchMinRetVal
                        , ref stdSaleRateRetVal
                        , ref stdMrpRetVal
                        , ref shiftRateRetVal
                        , ref excludeFromPriceList
                        , ref IsExpiryApplied
                        , ref taxIDChildMap
                        , 'S'
                        , ref pktShiftRetVal
                        , ref netStdSaleRateRetVal
                        , ref shiftNetRateRetVal
                        , ref TaxAmtCalcOnNetRateRetVal
                        , ref TaxAmtCalcOnNetRateRetValPS
                        , ref TaxAmt_PieceRateUnitToSaleRateUnitStd1RetVal
                        , ref TaxAmt_PieceRateUnitToSaleRateUnitStd2RetVal
                        , ref TaxAmt_PieceRateUnitToSaleRateUnitLot1RetVal
                        , ref TaxAmt_PieceRateUnitToSaleRateUnitLot2RetVal
                        , ref CalTaxOnAmtNetRateRetVal
                        , ref CalTaxOnAmtNetRateRetValPS
                        , ref TaxAmt_Current
                        , ref TaxAmt_AfterLT
                        );

                    // Net rate is the lot's SaleRate plus that per-unit tax. For example, SaleRate
                    // 100 with a returned tax of 12.5 gives NetSaleRate 112.5.
                    chkRow["NetSaleRate"] = BrironexConvert.ToDecimal(chkRow["SaleRate"]) + taxAmtFactRetVal;
                }
            }
            // The helper objects are not needed after the loop. Every later query goes straight
            // through GlobalConnection.
            objTax = null;
            objProdCategory = null;
            objTran = null;
            //Get Closing stock Rate Wise & Lot Wise
            fieldNames = new string[] { "ProdID", "LocationID" };
            // Unlike the rate-wise query, these values pass the dtFilterLocation table under
            // "LocationID". The same two arrays are reused unchanged by the scheme query further
            // down, so editing them here changes both calls.
            values = new object[] { ProdId, dtFilterLocation };
            // Exactly one of the two stock queries is added, so the closing-stock table always
            // sits at index 1 and the table count stays the same either way. LocationWise false
            // gives lot-wise stock, true gives stock per location.
            if (!LocationWise)
            {
                ds.Tables.Add(GlobalConnection.GetDataTable("uspRLStkRptLotDtlGet", fieldNames, values, ConnectionString));//Lot wise query
            }
            else
            {
                ds.Tables.Add(GlobalConnection.GetDataTable("uspRLStkRptLocDtlGet", fieldNames, values, ConnectionString));//Loc wise query
            }

            //Get Vendor Info for current Product
            vendorFieldNames = new string[] { "ProdId" };
            // The vendor query takes only the product ID. It is added at index 2, and the scheme
            // query that follows reuses the ProdID and location-table arrays from the stock
            // section and lands at index 3.
            vendorValues = new object[] { ProdId };
            ds.Tables.Add(GlobalConnection.GetDataTable("uspProductVendorInfoRpt", vendorFieldNames, vendorValues, ConnectionString));//Product Vendor Info


            //Get Schemes for current Product
            ds.Tables.Add(GlobalConnection.GetDataTable("uspProductVendorSchemeInfoRpt", fieldNames, values, ConnectionString));//ProductVendorScheme Info

            // The product row table fetched first is appended last, at index 4. Callers read
            // tables by position, so the order of these Add calls must be kept.
            ds.Tables.Add(dt); //save Current Produt Info Table

            return ds;
        }

        /// <summary>
        /// Runs the lot-wise stock procedure on its own and returns the DataSet that
        /// GlobalConnection builds. That DataSet replaces the empty one created first. The
        /// parameters match the ones blViewData sends for its lot-wise stock table.
        /// </summary>
        public DataSet blRateRptLotDtlGet1(long ProdId,DataTable LocationID)
        {
            DataSet ds = new DataSet();
            string[] fieldNames = new string[] { "ProdID", "LocationID" };
            Object[] values = new object[] { ProdId, LocationID };
            ds = GlobalConnection.GetDataSet("uspRLStkRptLotDtlGet", fieldNames, values, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Same as the lot-wise method but for the location-wise stock procedure. It returns
        /// GlobalConnection's DataSet in place of the empty one it starts with.
        /// </summary>
        public DataSet blRateRptLocDtlGet1(long ProdId, DataTable LocationID)
        {
           DataSet ds = new DataSet();
            string[] fieldNames = new string[] { "ProdID", "LocationID" };
            Object[] values = new object[] { ProdId, LocationID };
            ds = GlobalConnection.GetDataSet("uspRLStkRptLocDtlGet", fieldNames, values, ConnectionString);
            return ds;
        }
        

        /// <summary>
        /// Unlike the other standalone wrappers, this one fetches a single DataTable and wraps it
        /// in a new DataSet. The result always has exactly one table at index 0.
        /// </summary>
        public DataSet blProductVendorInfoRpt1(long ProdId)
        {
         DataSet ds = new DataSet();
         string[] fieldNames = new string[] { "ProdId" };
         Object[] values = new object[] { ProdId };
         ds.Tables.Add(GlobalConnection.GetDataTable("uspProductVendorInfoRpt", fieldNames, values, ConnectionString));
         return ds;   
        }

        /// <summary>
        /// Runs the vendor scheme procedure with the product ID and the location filter table,
        /// returning GlobalConnection's DataSet directly.
        /// </summary>
        public DataSet blProductVendorSchemeInfoRpt1(long ProdID, DataTable LocationID)
        {
            DataSet ds = new DataSet();
            string[] fieldNames = new string[] { "ProdID", "LocationID" };
            Object[] values = new object[] { ProdID, LocationID };
            ds = GlobalConnection.GetDataSet("uspProductVendorSchemeInfoRpt", fieldNames, values, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Adds column definitions for the grid named by TabName, after the base class sets up its
        /// list for ReportFlag. Each block below matches one tab name exactly. A name that matches
        /// none adds nothing beyond the base list. The numbers after the two flags run in sequence
        /// within each block, with role-gated columns filling reserved numbers.
        /// </summary>
        public override void SetColumnList(string ReportFlag, string TabName)
        {
            // The base call takes only ReportFlag, so TabName affects nothing but the blocks
            // below.
            base.SetColumnList(ReportFlag);
            // Product detail tab. Its columns follow the product row returned as the last table of
            // blViewData, such as FKSaleTaxID, MRPSaleRateUnit and ProdConv1.
            if (TabName == "Prd")
            {
                #region Coulmns Property
                AddIDColumn("PKID", "PKID", 10, false, false, 0, false);
                AddStringColumn("NameToDisplay", "NameToDisplay", 30, true, true, 1, DBNull.Value, false);
                AddStringColumn("Alias", "Alias", 30, true, true, 2, DBNull.Value, false);
                AddStringColumn("Product", "Product", 30, true, true, 3, DBNull.Value, false);
                AddStringColumn("Brand", "Brand", 30, true, true, 4, DBNull.Value, false);
                AddStringColumn("Strength", "Strength", 30, true, true, 5, DBNull.Value, false);
                AddStringColumn("Unit1", "Unit1", 30, true, true, 6, DBNull.Value, false);
                AddAmountColumn("ProdConv1", "ProdConv1", 18, true, true, 7, false, false, 'y', false);
                AddStringColumn("Unit2", "Unit2", 30, true, true, 8, DBNull.Value, false);
                AddColumn("SellLoose", "SellLoose", 20, true, true, DBNull.Value, typeof(bool), 9, false, false, DBNull.Value, false);
                AddAmountColumn("ProdConv2", "ProdConv2", 18, true, true, 10, false, false, 'y', false);
                AddStringColumn("Unit3", "Unit3", 30, true, true, 11, DBNull.Value, false);
                AddStringColumn("CaseLot", "CaseLot", 30, true, true, 12, DBNull.Value, false);
                AddColumn("IsExpiryApplied", "IsExpiryApplied", 20, true, true, DBNull.Value, typeof(bool), 13, false, false, DBNull.Value, false);
                AddColumn("IsMfgDateApplied", "IsMfgDateApplied", 20, true, true, DBNull.Value, typeof(bool), 14, false, false, DBNull.Value, false);
                AddColumn("IsUniqueIDApplied", "IsUniqueIDApplied", 20, true, true, DBNull.Value, typeof(bool), 15, false, false, DBNull.Value, false);
                AddColumn("IsColorApplied", "IsColorApplied", 20, true, true, DBNull.Value, typeof(bool), 16, false, false, DBNull.Value, false);
                AddColumn("IsBatchApplied", "IsBatchApplied", 20, true, true, DBNull.Value, typeof(bool), 17, false, false, DBNull.Value, false);
                AddStringColumn("Description", "Description", 30, true, true, 18, DBNull.Value, false);
                AddColumn("FKProdCatgId", "FKProdCatgId", 20, true, true, DBNull.Value, typeof(long), 19, false, false, DBNull.Value, false);
                AddStringColumn("Category", "Category", 30, true, true, 20, DBNull.Value, false);
                AddIDColumn("FKMktGroupID", "FKMktGroupID", 10, false, false, 21, false);
                AddIDColumn("FKMfgGroupID", "FKMfgGroupID", 10, false, false, 22, false);
                AddStringColumn("MfgGroupName", "MfgGroupName", 30, true, true, 23, DBNull.Value, false);
                AddStringColumn("GroupName", "GroupName", 30, true, true, 24, DBNull.Value, false);
                AddStringColumn("MfgGroupAlias", "MfgGroupAlias", 30, true, true, 25, DBNull.Value, false);
                AddStringColumn("GroupAlias", "GroupAlias", 30, true, true, 26, DBNull.Value, false);
                AddStringColumn("ShelfID", "ShelfID", 30, true, true, 27, DBNull.Value, false);
                AddColumn("MinStock", "MinStock", 20, true, true, DBNull.Value, typeof(int), 28, false, false, DBNull.Value, false);
                AddColumn("MaxStock", "MaxStock", 20, true, true, DBNull.Value, typeof(int), 29, false, false, DBNull.Value, false);
                AddAmountColumn("SaleRate", "SaleRate", 18, true, true, 30, false, false, 'y', false);
                // Purchase rate, cost rate and purchase rate unit are defined only for admins or
                // inventory managers. Other users get a gap at sequence numbers 31, 32 and 50, and
                // later columns keep their numbers either way.
                if (objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
                {
                    AddAmountColumn("PurchaseRate", "PurchaseRate", 18, true, true, 31, false, false, 'y', false);
                    AddAmountColumn("CostRate", "CostRate", 18, true, true, 32, false, false, 'y', false);
                    AddStringColumn("PurchaseRateUnit", "PurchaseRateUnit", 30, true, true, 50, DBNull.Value, false);
                }
                AddAmountColumn("MRP", "MRP", 18, true, true, 33, false, false, 'y', false);
                AddColumn("AddLT", "AddLT", 20, true, true, DBNull.Value, typeof(bool), 34, false, false, DBNull.Value, false);
                AddColumn("Barcode", "Barcode", 20, true, true, DBNull.Value, typeof(long), 35, false, false, DBNull.Value, false);
                AddAmountColumn("Weight", "Weight", 18, true, true, 36, false, false, 'y', false);
                AddAmountColumn("Height", "Height", 18, true, true, 37, false, false, 'y', false);
                AddAmountColumn("Width", "Width", 18, true, true, 38, false, false, 'y', false);
                AddAmountColumn("Length", "Length", 18, true, true, 39, false, false, 'y', false);
                AddColumn("IsBarCodeApplied", "IsBarCodeApplied", 20, true, true, DBNull.Value, typeof(bool), 40, false, false, DBNull.Value, false);
                AddStringColumn("Image", "Image", 30, true, true, 41, DBNull.Value, false);
                AddStringColumn("WeightUnit", "WeightUnit", 30, true, true, 42, DBNull.Value, false);
                AddStringColumn("HeightUnit", "HeightUnit", 30, true, true, 43, DBNull.Value, false);
                AddStringColumn("Status", "Status", 30, true, true, 44, DBNull.Value, false);
                AddDateColumn("DiscDate", "DiscDate", 18, true, true, 45, DBNull.Value, false);
                AddQtyColumn("CurrQty", "CurrQty", 10, true, true, 46, false, false, 'y', false);
                AddQtyColumn("Stock", "Stock", 10, true, true, 47, false, false, 'y', false);
                AddStringColumn("MRPSaleRateUnit", "MRPSaleRateUnit", 30, true, true, 48, DBNull.Value, false);
                AddStringColumn("MRPSaleRateUnitDesc", "MRPSaleRateUnitDesc", 30, true, true, 49, DBNull.Value, false);
                AddStringColumn("NameToPrint", "NameToPrint", 30, true, true, 51, DBNull.Value, false);
                AddIDColumn("FKUserID", "FKUserID", 10, false, false, 52, false);
                AddStringColumn("UserName", "UserName", 30, true, true, 53, DBNull.Value, false);
                AddDateColumn("DATE_MODIFIED", "DATE_MODIFIED", 18, true, true, 54, DBNull.Value, false);
                AddAmountColumn("TradeRate", "TradeRate", 18, true, true, 55, false, false, 'y', false);
                AddAmountColumn("DistributionRate", "DistributionRate", 18, true, true, 56, false, false, 'y', false);
                AddAmountColumn("SuggestedRate", "SuggestedRate", 18, true, true, 57, false, false, 'y', false);
                AddIDColumn("FKSaleTaxID", "FKSaleTaxID", 10, false, false, 58, false);
                AddColumn("FKSalesTaxIDWithCForm", "FKSalesTaxIDWithCForm", 20, true, true, DBNull.Value, typeof(long), 59, false, false, DBNull.Value, false);
                AddColumn("FKSalesTaxIDWithoutCForm", "FKSalesTaxIDWithoutCForm", 20, true, true, DBNull.Value, typeof(long), 60, false, false, DBNull.Value, false);
                AddIDColumn("FKPurchaseTaxID", "FKPurchaseTaxID", 10, false, false, 61, false);
                AddColumn("FKPurTaxIDWithCForm", "FKPurTaxIDWithCForm", 20, true, true, DBNull.Value, typeof(long), 62, false, false, DBNull.Value, false);
                AddColumn("FKPurTaxIDWithoutCForm", "FKPurTaxIDWithoutCForm", 20, true, true, DBNull.Value, typeof(long), 63, false, false, DBNull.Value, false);
                AddColumn("IsVirtual", "IsVirtual", 20, true, true, DBNull.Value, typeof(bool), 64, false, false, DBNull.Value, false);
                AddAmountColumn("IncreaseSaleRateBy", "IncreaseSaleRateBy", 18, false, false, 65, false, false, 'y', false);
                AddStringColumn("SaleRateCalcMethod", "SaleRateCalcMethod", 30, true, true, 66, DBNull.Value, false);
                AddAmountColumn("DiscountPer", "DiscountPer", 18, true, true, 67, false, false, 'y', false);
                AddStringColumn("DiscountOnRate", "DiscountOnRate", 30, true, true, 68, DBNull.Value, false);
                AddAmountColumn("MarginPer", "MarginPer", 18, true, true, 69, false, false, 'y', false);
                AddStringColumn("MarginOnRate", "MarginOnRate", 30, true, true, 70, DBNull.Value, false);
                AddAmountColumn("MRPCalcFactor", "MRPCalcFactor", 18, true, true, 71, false, false, 'y', false);
                AddAmountColumn("MRPCalcRound", "MRPCalcRound", 18, true, true, 72, false, false, 'y', false);
                AddAmountColumn("SaleRateCalcRound", "SaleRateCalcRound", 18, true, true, 73, false, false, 'y', false);
                AddAmountColumn("DistRateRoundOff", "DistRateRoundOff", 18, true, true, 74, false, false, 'y', false);
                AddAmountColumn("TradeRateRoundOff", "TradeRateRoundOff", 18, true, true, 75, false, false, 'y', false);
                AddAmountColumn("DistRateMargin", "DistRateMargin", 18, true, true, 76, false, false, 'y', false);
                AddAmountColumn("TradeRateMargin", "TradeRateMargin", 18, true, true, 77, false, false, 'y', false);
                AddStringColumn("DistRateOn", "DistRateOn", 30, true, true, 78, DBNull.Value, false);
                AddStringColumn("TradeRateOn", "TradeRateOn", 30, true, true, 79, DBNull.Value, false);
                AddStringColumn("MRPOn", "MRPOn", 30, true, true, 80, DBNull.Value, false);
                AddStringColumn("ProdCatgColor", "ProdCatgColor", 30, true, true, 81, DBNull.Value, false);
                AddColumn("NoOfPrompt", "NoOfPrompt", 20, true, true, DBNull.Value, typeof(long), 82, false, false, DBNull.Value, false);
                AddStringColumn("Prompt1", "Prompt1", 30, true, true, 83, DBNull.Value, false);
                AddStringColumn("Prompt2", "Prompt2", 30, true, true, 84, DBNull.Value, false);
                AddStringColumn("Prompt3", "Prompt3", 30, true, true, 85, DBNull.Value, false);
                AddColumn("WidthPrompt1", "WidthPrompt1", 20, true, true, DBNull.Value, typeof(long), 86, false, false, DBNull.Value, false);
                AddColumn("WidthPrompt2", "WidthPrompt2", 20, true, true, DBNull.Value, typeof(long), 87, false, false, DBNull.Value, false);
                AddColumn("WidthPrompt3", "WidthPrompt3", 20, true, true, DBNull.Value, typeof(long), 88, false, false, DBNull.Value, false);
                AddStringColumn("CategoryGroup", "CategoryGroup", 30, true, true, 89, DBNull.Value, false);
                AddAmountColumn("DeductionExpired", "DeductionExpired", 18, true, true, 90, false, false, 'y', false);
                AddAmountColumn("DeductionDamaged", "DeductionDamaged", 18, true, true, 91, false, false, 'y', false);
                AddColumn("DeductionDays", "DeductionDays", 20, true, true, DBNull.Value, typeof(int), 92, false, false, DBNull.Value, false);
                AddColumn("KeepStock", "KeepStock", 20, true, true, DBNull.Value, typeof(bool), 93, false, false, DBNull.Value, false);
                AddStringColumn("SalesTax", "SalesTax", 30, true, true, 94, DBNull.Value, false);
                AddStringColumn("SalesTaxWithCForm", "SalesTaxWithCForm", 30, true, true, 95, DBNull.Value, false);
                AddStringColumn("SalesTaxWithoutCForm", "SalesTaxWithoutCForm", 30, true, true, 96, DBNull.Value, false);
                AddStringColumn("PurchaseTax", "PurchaseTax", 30, true, true, 97, DBNull.Value, false);
                AddStringColumn("PurchaseTaxWithCForm", "PurchaseTaxWithCForm", 30, true, true, 98, DBNull.Value, false);
                AddStringColumn("PurchaseTaxWithoutCForm", "PurchaseTaxWithoutCForm", 30, true, true, 99, DBNull.Value, false);
                AddAmountColumn("SalesTaxRate", "SalesTaxRate", 18, true, true, 100, false, false, 'y', false);
                AddAmountColumn("PurchaseTaxRate", "PurchaseTaxRate", 18, true, true, 101, false, false, 'y', false);
                AddColumn("AllowDecimal", "AllowDecimal", 20, true, true, DBNull.Value, typeof(bool), 102, false, false, DBNull.Value, false);
                AddAmountColumn("MaxDiscount", "MaxDiscount", 18, true, true, 103, false, false, 'y', false);
                AddColumn("BestBefore", "BestBefore", 20, true, true, DBNull.Value, typeof(int), 104, false, false, DBNull.Value, false);
                AddStringColumn("BestBeforeUnit", "BestBeforeUnit", 30, true, true, 105, DBNull.Value, false);
                AddStringColumn("SKUDefinition", "SKUDefinition", 30, true, true, 106, DBNull.Value, false);
                AddStringColumn("CatgSKU", "CatgSKU", 30, true, true, 107, DBNull.Value, false);
                AddAmountColumn("TradeDisc", "TradeDisc", 18, true, true, 108, false, false, 'y', false);
                #endregion Coulmns Property
            }
            // Rate-wise stock tab, laid out for the first table of blViewData, including the
            // NetSaleRate that method computes per row.
            if (TabName == "dgRateWsStock")
            {
                #region Coulmns Property
                AddQtyColumn("CurStock", "CurStock", 10, true, true, 0, false, false, 'y', true);
                AddAmountColumn("MRP", "MRP", 18, true, true, 1, false, false, 'y', false);
                AddAmountColumn("SaleRate", "SaleRate", 18, true, true, 2, false, false, 'y', false);
                AddAmountColumn("NetSaleRate", "NetSaleRate", 18, true, true, 3, false, false, 'y', false);
                // PurchaseRate at number 4 is added only for admins or inventory managers. Other
                // users see AddLT still at 5, leaving 4 unused.
                if (objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
                {
                    AddAmountColumn("PurchaseRate", "PurchaseRate", 18, true, true, 4, false, false, 'y', false);
                }
                AddColumn("AddLT", "AddLT", 20, true, true, DBNull.Value, typeof(bool), 5, false, false, DBNull.Value, false);
                AddAmountColumn("LT_Extra", "LT_Extra", 10, true, true, 6, false, false, 'y', false);
                AddStringColumn("Batch", "Batch", 20, true, true, 7, DBNull.Value, true);
                AddStringColumn("Color", "Color", 10, true, true, 8, DBNull.Value, true);
                AddDateColumn("ExpiryDate", "ExpiryDate", 12, true, true, 9, DBNull.Value, true);
                AddDateColumn("MfgDate", "MfgDate", 12, true, true, 10, DBNull.Value, true);
                #endregion Coulmns Property
            }
            // Lot-wise stock tab, matching the lot-wise closing stock table. Two columns here have
            // a second argument that differs from the column name, giving a spaced label:
            // "Purchase Rate Unit" and "Sale Rate Unit".
            if (TabName == "dgLotWsStock")
            {
                #region Coulmns Property
                AddStringColumn("StockLocation", "StockLocation", 30, true, true, 0, DBNull.Value, false);
                AddIDColumn("FKLotID", "FKLotID", 10, false, false, 1, false);
                AddQtyColumn("CurrentStock", "CurrentStock", 10, true, true, 2, false, false, 'y', false);
                AddAmountColumn("SuggestedRate", "SuggestedRate", 18, true, true, 3, false, false, 'y', false);
                AddColumn("LotCurQty", "LotCurQty", 20, true, true, DBNull.Value, typeof(int), 4, false, false, DBNull.Value, false);
                AddStringColumn("Batch", "Batch", 30, true, true, 5, DBNull.Value, true);
                AddStringColumn("Color", "Color", 30, true, true, 6, DBNull.Value, true);
                AddDateColumn("ExpiryDate", "ExpiryDate", 18, true, true, 7, DBNull.Value, true);
                // Cost rate, purchase rate and both purchase unit columns are role-gated.
                // PurchaseRateUnit takes number 30, between ExciseRate at 29 and MRPSaleRateUnit
                // at 31, so non-privileged users have gaps at 8 to 10 and at 30.
                if (objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
                {
                    AddAmountColumn("CostRate", "CostRate", 18, true, true, 8, false, false, 'y', false);
                    AddAmountColumn("PurchaseRate", "PurchaseRate", 18, true, true, 9, false, false, 'y', false);
                    AddStringColumn("PurchaseRateUnitDesc", "Purchase Rate Unit", 30, true, true, 10, DBNull.Value, false);
                    AddStringColumn("PurchaseRateUnit", "PurchaseRateUnit", 30, true, true, 30, DBNull.Value, false);
                }
                AddAmountColumn("MRP", "MRP", 18, true, true, 11, false, false, 'y', false);
                AddAmountColumn("SaleRate", "SaleRate", 18, true, true, 12, false, false, 'y', false);
                AddAmountColumn("TradeRate", "TradeRate", 18, true, true, 13, false, false, 'y', false);
                AddAmountColumn("DistributionRate", "DistributionRate", 18, true, true, 14, false, false, 'y', false);
                AddStringColumn("MRPSaleRateUnitDesc", "Sale Rate Unit", 30, true, true, 15, DBNull.Value, false);
                AddColumn("AddLT", "AddLT", 20, true, true, DBNull.Value, typeof(bool), 16, false, false, DBNull.Value, false);
                AddAmountColumn("LT_Extra", "LT_Extra", 18, true, true, 17, false, false, 'y', false);
                AddColumn("Barcode", "Barcode", 20, true, true, DBNull.Value, typeof(long), 18, false, false, DBNull.Value, false);
                AddDateColumn("MfgDate", "MfgDate", 18, true, true, 19, DBNull.Value, true);
                AddDateColumn("StockDate", "StockDate", 18, true, true, 20, DBNull.Value, false);
                AddColumn("IsUniqueIDApplied", "IsUniqueIDApplied", 20, true, true, DBNull.Value, typeof(bool), 21, false, false, DBNull.Value, true);
                AddAmountColumn("ProdConv1", "ProdConv1", 18, true, true, 22, false, false, 'y', false);
                AddStringColumn("Manufacturer", "Manufacturer", 30, true, true, 23, DBNull.Value, false);
                AddStringColumn("MfgGroupAlias", "MfgGroupAlias", 30, true, true, 24, DBNull.Value, false);
                AddAmountColumn("ProdConv2", "ProdConv2", 18, true, true, 25, false, false, 'y', false);
                AddStringColumn("Unit1", "Unit1", 30, true, true, 26, DBNull.Value, false);
                AddStringColumn("Unit2", "Unit2", 30, true, true, 27, DBNull.Value, false);
                AddStringColumn("Unit3", "Unit3", 30, true, true, 28, DBNull.Value, false);
                AddAmountColumn("ExciseRate", "ExciseRate", 18, true, true, 29, false, false, 'y', false);
                AddStringColumn("MRPSaleRateUnit", "MRPSaleRateUnit", 30, true, true, 31, DBNull.Value, false);
                AddIDColumn("FKMfgGroupID", "FKMfgGroupID", 10, false, false, 32, false);
                AddStringColumn("LotRemarks", "LotRemarks", 30, true, true, 33, DBNull.Value, false);
                AddStringColumn("ProdDesc", "ProdDesc", 30, true, true, 34, DBNull.Value, false);
                AddStringColumn("CaseLot", "CaseLot", 30, true, true, 35, DBNull.Value, false);
                AddColumn("SrNo", "SrNo", 20, true, true, DBNull.Value, typeof(long), 36, false, false, DBNull.Value, false);
                AddStringColumn("RefNo", "RefNo", 30, true, true, 37, DBNull.Value, false);
                AddStringColumn("EntryNo", "EntryNo", 30, true, true, 38, DBNull.Value, false);
                AddDateColumn("EntryDate", "EntryDate", 18, true, true, 39, DBNull.Value, false);
                AddColumn("BestBefore", "BestBefore", 20, true, true, DBNull.Value, typeof(int), 40, false, false, DBNull.Value, false);
                AddStringColumn("BestBeforeUnit", "BestBeforeUnit", 30, true, true, 41, DBNull.Value, false);
                #endregion Coulmns Property
            }
            // Location-wise stock tab. It has only the location name, its stock, and the location
            // key, which is added with both flags false.
            if (TabName == "dgLocWsStock")
            {
                #region Coulmns Property
                AddStringColumn("StockLocation", "StockLocation", 50, true, true, 0, DBNull.Value, false);
                AddQtyColumn("CurrentStock", "CurrentStock", 18, true, true, 1, false, false, 'y', false);
                AddColumn("FKLocationId", "FKLocationId", 20, false, false, DBNull.Value, typeof(long), 2, false, false, DBNull.Value, false);
                #endregion Coulmns Property
            }
            // Scheme tab. The vendor contact columns are defined with both flags false here, while
            // the vendor tab below defines the same names with both flags true.
            if (TabName == "dgSchemeWsStock")
            {
                #region Coulmns Property
                AddStringColumn("Vendor", "Vendor", 15, true, true, 0, DBNull.Value, false);
                AddStringColumn("Alias", "Alias", 30, false, false, 1, DBNull.Value, false);
                AddStringColumn("Address", "Address", 30, false, false, 2, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 30, false, false, 3, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 30, false, false, 4, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 30, false, false, 5, DBNull.Value, false);
                AddStringColumn("Email", "Email", 30, false, false, 6, DBNull.Value, false);
                AddStringColumn("WebSite", "WebSite", 30, false, false, 7, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 18, false, false, 8, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 18, false, false, 9, DBNull.Value, false);
                AddStringColumn("Station", "Station", 30, false, false, 10, DBNull.Value, false);
                AddStringColumn("Region", "Region", 30, false, false, 11, DBNull.Value, false);
                AddStringColumn("Area", "Area", 30, false, false, 12, DBNull.Value, false);
                AddStringColumn("Locality", "Locality", 30, false, false, 13, DBNull.Value, false);
                AddIDColumn("PKPromotionID", "PKPromotionID", 10, false, false, 14, false);
                AddDateColumn("PromotionFromDt", "PromotionFromDt", 15, true, true, 15, DBNull.Value, false);
                AddDateColumn("PromotionToDt", "PromotionToDt", 15, true, true, 16, DBNull.Value, false);
                AddStringColumn("PromotionDuring", "PromotionDuring", 15, true, true, 17, DBNull.Value, false);
                AddIDColumn("FKVendorID", "FKVendorID", 10, false, false, 18, false);
                AddStringColumn("PromotionApplyOn", "PromotionApplyOn", 15, true, true, 19, DBNull.Value, false);
                AddIDColumn("FKProdID", "FKProdID", 10, false, false, 20, false);
                AddIDColumn("FKMktGroupID", "FKMktGroupID", 10, false, false, 21, false);
                AddQtyColumn("PromotionApplyQty", "PromotionApplyQty", 10, true, true, 22, false, false, 'y', false);
                AddAmountColumn("PromotionApplyAmt", "PromotionApplyAmt", 15, true, true, 23, false, false, 'y', false);
                AddStringColumn("Promotion", "Promotion", 15, true, true, 24, DBNull.Value, false);
                AddQtyColumn("PromotionQty", "PromotionQty", 10, true, true, 25, false, false, 'y', false);
                AddAmountColumn("PromotionAmt", "PromotionAmt", 18, true, true, 26, false, false, 'y', false);
                AddAmountColumn("PromotionCashPer", "PromotionCashPer", 18, true, true, 27, false, false, 'y', false);
                AddIDColumn("FKPromotionProdID", "FKPromotionProdID", 10, false, false, 28, false);
                AddStringColumn("Product", "Product", 15, true, true, 29, DBNull.Value, false);
                AddStringColumn("ProdUnitApply", "ProdUnitApply", 15, true, true, 30, DBNull.Value, false);
                AddStringColumn("PromotionUnit", "PromotionUnit", 15, true, true, 31, DBNull.Value, false);
                AddStringColumn("PromotionFromTime", "PromotionFromTime", 10, true, true, 32, DBNull.Value, false);
                AddStringColumn("PromotionToTime", "PromotionToTime", 10, true, true, 33, DBNull.Value, false);
                AddQtyColumn("FreeQtyValue", "FreeQtyValue", 10, true, true, 34, false, false, 'y', false);
                AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, 35, false);
                AddIDColumn("FKBillingHeadID", "FKBillingHeadID", 10, false, false, 36, false);
                #endregion Coulmns Property
            }
            // Vendor tab, matching the vendor info table at index 2 of blViewData. It adds the
            // vendor key, contact fields, product key and discount.
            if (TabName == "dgVendorWsStock")
            {
                #region Coulmns Property
                AddIDColumn("PKVendorID", "PKVendorID", 10, false, false, 0, false);
                AddStringColumn("Vendor", "Vendor", 30, true, true, 1, DBNull.Value, false);
                AddStringColumn("Alias", "Alias", 30, true, true, 2, DBNull.Value, false);
                AddStringColumn("Address", "Address", 30, true, true, 3, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 30, true, true, 4, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 30, true, true, 5, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 30, true, true, 6, DBNull.Value, false);
                AddStringColumn("Email", "Email", 30, true, true, 7, DBNull.Value, false);
                AddStringColumn("WebSite", "WebSite", 30, true, true, 8, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 18, true, true, 9, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 18, true, true, 10, DBNull.Value, false);
                AddStringColumn("Station", "Station", 30, true, true, 11, DBNull.Value, false);
                AddStringColumn("Region", "Region", 30, true, true, 12, DBNull.Value, false);
                AddStringColumn("Area", "Area", 30, true, true, 13, DBNull.Value, false);
                AddStringColumn("Locality", "Locality", 30, true, true, 14, DBNull.Value, false);
                AddIDColumn("FKProdID", "FKProdID", 10, false, false, 15, false);
                AddAmountColumn("Discount", "Discount", 18, true, true, 16, false, false, 'y', false);
                #endregion Coulmns Property
            }
        }
        /// <summary>
        /// Defines the report's input controls after the base class sets up its parameter list. The
        /// location combo is added only when ReportFlag is exactly the string "True". The
        /// comparison is case-sensitive, so "true" takes the else branch. Without the location
        /// combo, the checkbox and product combo move up from positions 2 and 3 to 1 and 2. All
        /// controls go in group rgb1 on rtabHome.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            if (ReportFlag == "True")
            {
                // The location combo comes first. It is typed as string, while the product combo
                // below is typed as long, matching the string LocationID and long ProdId that
                // blViewData takes.
                AddParam("Location", "cboLocation", typeof(string), "rtabHome", "rgb1", 1, 1, "Location", 80, 230, true, null, 0);
                AddParam("chkLotRateWise", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 2, "Location/Rate wise", 100, 20, true, true, 0);
                AddParam("Product", "cboProduct", typeof(long), "rtabHome", "rgb1", 3, 0, "Product", 80, 230, true, null, 0);
            }
            else
            {
                // In this branch, only the lot/rate toggle and the product combo are added,
                // numbered 1 and 2.
                AddParam("chkLotRateWise", "CheckBox", typeof(bool), "rtabHome", "rgb1", 1, 2, "Location/Rate wise", 100, 20, true, true, 0);
                AddParam("Product", "cboProduct", typeof(long), "rtabHome", "rgb1", 2, 0, "Product", 80, 230, true, null, 0);
            }
            ParamCount = 3;
        }
    }
}
