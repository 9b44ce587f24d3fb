/*
 * Reads opening and closing stock figures through stored procedures and lays out the grid that
 * shows them. The two closing stock methods fetch a valuation DataSet and then append the table
 * from blGetOpClStockDtl, so a single DataSet carries both the valuation rows and the opening and
 * closing detail for the same location and rate flag. blGetStockAc and blGetLastClStock make one
 * call each and return its result unchanged. SetColumnList builds a product or tax code layout for
 * the fdgRpt tab and an account layout for any other tab.
 */
using System;
using SystemClass;
using System.Data;

namespace BL.Reports
{
    class blClosingStock: blReports
    {
        public blClosingStock()
        { }
        public blClosingStock(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }

        /// <summary>
        /// Besides the caller's arguments, sends the current user from objSystemDef.UserID and
        /// always passes true for IsConsolidated. FromDate is typed object, so it reaches the
        /// procedure as whatever the caller passed.
        /// </summary>
        public DataTable blGetOpClStockDtl(object FromDate, DateTime AsOnDate, long FKLocationID, string ValuationRate)
        {
            DataSet RsClStockValue = new DataSet();
            string[] QyrParam = { "FromDate", "ToDate", "FKLocationID", "FKUserID", "IsConsolidated", "RateFlag" };
            object[] Values = { FromDate, AsOnDate, FKLocationID, objSystemDef.UserID, true, ValuationRate };

            return GlobalConnection.GetDataTable("uspGetOpClStock_Dtl", QyrParam, Values, ConnectionString);
        }

        /// <summary>
        /// Calls uspGetStockAc with no parameters and returns the whole DataSet it produces.
        /// </summary>
        public DataSet blGetStockAc()
        {
            return GlobalConnection.GetDataSet("uspGetStockAc", ConnectionString);
        }

        /// <summary>
        /// Fetches closing stock from uspCloseingStockDtl for the rate flag, location and
        /// LocationFilter table, then appends the detail table from blGetOpClStockDtl to the same
        /// DataSet.
        /// </summary>
        public DataSet blAccClosingStockValuedtl(DateTime FromDate,DateTime AsOnDate, long FKLocationID,DataTable LocationFilter, string ValuationRate)
        {
                string[] QyrParam = {"AsOnDate", "RateFlag", "FKLocationID", "LocationFilter" };

                // AsOnDate goes to this procedure one day later than given, while
                // blGetOpClStockDtl below receives it unshifted, so the two queries get different
                // end dates for one report.
                object[] Values = { AsOnDate.AddDays(1), ValuationRate, FKLocationID,LocationFilter };

                DataSet dsResult = GlobalConnection.GetDataSet("uspCloseingStockDtl", QyrParam, Values, ConnectionString);

                // A FromDate after AsOnDate would give an inverted range, so the detail is then
                // requested for AsOnDate to AsOnDate, a single day.
                if (FromDate > AsOnDate)
                    dsResult.Tables.Add(blGetOpClStockDtl(AsOnDate,AsOnDate, FKLocationID, ValuationRate));
                else
                    dsResult.Tables.Add(blGetOpClStockDtl(FromDate,AsOnDate, FKLocationID, ValuationRate));

                return dsResult;
        }


        /// <summary>
        /// Follows the same steps as blAccClosingStockValuedtl but against
        /// uspCloseingStockTaxWsDtl; strFilterLocation is a DataTable passed as LocationFilter.
        /// </summary>
        public DataSet blAccClosingStockTaxWsValuedtl(DateTime FromDate, DateTime AsOnDate, long FKLocationID, DataTable strFilterLocation, string ValuationRate)
        {
            #region
            string[] QyrParam = {"AsOnDate", "RateFlag", "FKLocationID", "LocationFilter" };

            object[] Values = { AsOnDate.AddDays(1), ValuationRate, FKLocationID, strFilterLocation};

            DataSet dsResult = GlobalConnection.GetDataSet("uspCloseingStockTaxWsDtl", QyrParam, Values, ConnectionString);
            #endregion

            // Falls back to the single-day range when FromDate is after AsOnDate, as in
            // blAccClosingStockValuedtl.
            if (FromDate > AsOnDate)
                dsResult.Tables.Add(blGetOpClStockDtl(AsOnDate,AsOnDate, FKLocationID, ValuationRate));
            else
                dsResult.Tables.Add(blGetOpClStockDtl(FromDate,AsOnDate, FKLocationID, ValuationRate));

            return dsResult;
        }

        /// <summary>
        /// Returns the table from uspGetLastClStock for the location up to AsOnDate, with no date
        /// shift.
        /// </summary>
        public DataTable blGetLastClStock(DateTime AsOnDate, long FKLocationID)
        {
            DataSet RsClStockValue = new DataSet();
            string[] QyrParam = { "ToDate", "FKLocationID" };
            object[] Values = { AsOnDate, FKLocationID };

            return GlobalConnection.GetDataTable("uspGetLastClStock", QyrParam, Values, ConnectionString);
        }

        
        /// <summary>
        /// Calls the one-argument base SetColumnList, so TabName is used only here to pick the
        /// layout.
        /// </summary>
        public override void SetColumnList(string ReportFlag, string TabName)
        {
            int Toggle = 0;
            base.SetColumnList(ReportFlag);
            // On fdgRpt, ReportFlag "Product" keys rows by product ID and name, while any other
            // flag uses TaxCode alone; the product layout runs from PKProdID at 0 to Seq at 13,
            // the other from TaxCode at 0 to Seq at 11.
            if (TabName == "fdgRpt")
            {
                if (ReportFlag=="Product")
                {
                   AddIDColumn("PKProdID", "PKProdID", 10, false, false, Toggle++, false);
                   AddStringColumn("NameToDisplay", "Product Name", 50, true, true, Toggle++, 'x', false);
                }
                else
                {
                    AddStringColumn("TaxCode", "TaxCode", 10, true, true, Toggle++, 'x', false);
                }
                
                AddQtyColumn("CurStock", "CurStock", 12, true, true, Toggle++, false, false, System.DBNull.Value, false);
                AddQtyColumn("Stock As On", "Stock As On", 12, true, true, Toggle++, false, false, System.DBNull.Value, false);
                AddQtyColumn("Stock As On(Unit1)", "Stock As On(Unit1)", 12, false, false, Toggle++, false, false, System.DBNull.Value, false);
                AddQtyColumn("Stock As On(Unit2)", "Stock As On(Unit2)", 12, false, false, Toggle++, false, false, System.DBNull.Value, false);

                AddQtyColumn("CurStock(Unit1)", "CurStock(Unit1)", 12, false, false, Toggle++, false, false, System.DBNull.Value, false);
                AddQtyColumn("CurStock(Unit2)", "CurStock(Unit2)", 12, false, false, Toggle++, false, false, System.DBNull.Value, false);
                // Rate is added only for the product layout, which, together with its extra
                // leading column, moves Stock Value from position 7 to 9.
                if (ReportFlag == "Product")
                {
                    AddRateColumn("Rate", "Rate", 12, true, true, Toggle++, false, false, System.DBNull.Value, false);
                }
                // The two value columns pass true for the two booleans after the counter, where
                // the quantity and Rate columns pass false.
                AddRateColumn("Stock Value", "Stock Value", 12, true, true, Toggle++, true, true, System.DBNull.Value, false);
                AddRateColumn("CurStockValue", "CurStockValue", 12, false, false, Toggle++, true, true, System.DBNull.Value, false);
                AddStringColumn("Unit1", "Unit 1", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Unit2", "Unit 2", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddRateColumn("Seq", "Seq", 5, false, false, Toggle++, false, false, System.DBNull.Value, false);
            }
            else
            {
                // Any other tab gets an account layout in which opening, closing and last stock
                // values each follow a date column added with both booleans false; columns run
                // from PKAccountID at 0 to Branch at 13.
                AddIDColumn("PKAccountID", "PKAccountID", 10, false, false, Toggle++, false);

                AddStringColumn("Account", "Account Name", 40, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("StockLocation", "Stock Location", 20, true, true, Toggle++, System.DBNull.Value, false);
                    AddIDColumn("FkAccgrpid", "FkAccgrpid", 10, false, false, Toggle++, false);
                AddDateColumn("OpStockDate", "OpStockDate", 10, false, false, Toggle++, System.DBNull.Value, false);
                AddRateColumn("OpStockVal", "Closing Stock As ", 15, true, true, Toggle++, true, true, System.DBNull.Value, false);
                
                AddDateColumn("CLStockDate", "CLStockDate", 10, false, false, Toggle++, System.DBNull.Value, false);
                AddRateColumn("CLStockVal", "Closing Stock As On", 15, true, true, Toggle++,true,true,System.DBNull.Value, false);

                AddDateColumn("LastOpStockDate", "LastOpStockDate", 10, false, false, Toggle++, System.DBNull.Value, false);
                AddRateColumn("LastOpstockVal", "LastOpstockVal", 12, false, false, Toggle++,true,true, System.DBNull.Value, false);
                
                AddDateColumn("LastCLStockDate", "LastCLStockDate", 10, false, false, Toggle++, System.DBNull.Value, false);
                AddRateColumn("LastCLStockval", "LastCLStockval", 12, false, false, Toggle++, true, true, System.DBNull.Value, false);

                AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, Toggle++, false);
                AddStringColumn("Branch", "Branch", 40, true, true, Toggle++, System.DBNull.Value, false);
            }
            
        }
    }
}
