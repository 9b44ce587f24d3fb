/*
 * Builds a stock valuation report by product. blViewData picks a summary or detail stored
 * procedure from ReportType and runs it through blGetReportData with the entry-number range, the
 * series, the product ordering string and the current period dates held in objSystemDef.
 * SetColumnList and SetParamList describe the grid columns and the input controls, and both branch
 * on the same "S" flag that blViewData tests.
 */
using System;
using System.Data;

namespace BL.Reports
{
    class blProductWiseSTK : blReports
    {
        /// <summary>
        /// GetDataSP starts empty here; blViewData assigns it on every call before fetching.
        /// </summary>
        public blProductWiseSTK()
        {
            GetDataSP = "";
        }

        public blProductWiseSTK(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) :
            base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        public DataSet blViewData(long EntryNoFrom, long EntryNoUpTo, long SeriesID, char ReportType, string OrderString)
        {
            // Names and values are paired by position, so both arrays must keep the same order and
            // length; FromDate and ToDate come from objSystemDef rather than the caller, and a
            // null OrderString is sent as an empty string.
            string[] paramsNames = {"EntryNoFrom",
                                    "EntryNoUpTo",
                                    "SeriesID",
                                    "OrderString",
                                    "FromDate",
                                    "ToDate"
            };
            object[] args = { EntryNoFrom,
                              EntryNoUpTo,
                              SeriesID,
                              OrderString == null ? "" : OrderString,
                              objSystemDef.CurrFRDate,
                              objSystemDef.CurrTODate
            };

            // Only 'S' selects the summary procedure; any other character, including lowercase
            // 's', runs the detail one.
            if (ReportType == 'S')
            {
                GetDataSP = "uspStkValuationProductWiseSummary";
            }               
            else
            {
                GetDataSP = "uspStkValuationProductWiseDetail";
            }           

            return blGetReportData(paramsNames, args);
        }

        public override void SetColumnList(string ReportFlag)
        {
            // colIndex is post-incremented for each column, so columns take positions 0, 1, 2 in
            // call order; the helpers receive it by ref so they can advance it and later columns
            // continue from there.
            int colIndex = 0;

            base.SetColumnList(ReportFlag);

            AddIDColumn("FKStockValID", "FKStockValID", 100, false, false, colIndex++);

            AddStringColumn("EntryNo", "EntryNo", 100, true, true, colIndex++, 'x', IsMandatory: true);
            SystemClass.General.ColumnStr objCol = null;
            objCol = ColumnList.Find(x => x.FieldName == "EntryNo");
            if (objCol != null)
            {
                objCol.IsMandatory = true;
            }

            AddProductColumns(ref colIndex, true, false);

            AddIDColumn("FKLocationID", "FKLocationID", 100, false, false, colIndex++);
            // For flag "S" no lot columns are added and StockLocation gets both boolean flags
            // false without IsMandatory; any other flag adds lot columns and a mandatory
            // StockLocation with both flags true.
            if (ReportFlag != "S")
            {
                AddLotColumns(ref colIndex, true, false);
            }
            if (ReportFlag == "S")
            {
                AddStringColumn("StockLocation", "StockLocation", 20, false, false, colIndex++);
                
            }
            else
            {
                AddStringColumn("StockLocation", "StockLocation", 20, true, true, colIndex++, IsMandatory: true);
            }

            AddQtyColumn("Qty", "Qty", 10, true, true, colIndex++, true, true, 'y');
            AddAmountColumn("NetRate", "NetRate", 18, true, true, colIndex++, true, true, 'y');
            AddAmountColumn("GrossAmt", "GrossAmt", 18, true, true, colIndex++, true, true, 'y');


        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 1, 3, "Report Type", 100, 150, true, "S");
            AddParam("SeriesID", "cboSeries", typeof(Int64), "rtabHome", "rgb2", 2, 2, "Entry No.", 70, 150, true);
            AddParam("EntryNoFrom", "intTextBox", typeof(Int64), "rtabHome", "rgb2", 3, 0, "From", 70, 150, true);
            AddParam("EntryNoUpTo", "intTextBox", typeof(Int64), "rtabHome", "rgb2", 4, 1, "To", 70, 150, true);
            AddParam("OrderString", "rgbProduct", typeof(string), "rtabHome", "", 5, 4, "Product", 100, 100, true);
            // OrderByStrPos is 4, the same value passed as the seventh argument of the OrderString
            // parameter above.
            ParamCount = 5;
            OrderByStrPos = 4;
        }
    }
}
