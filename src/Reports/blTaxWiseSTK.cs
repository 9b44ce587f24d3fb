/*
 * Produces a tax-wise stock valuation report in summary or detail form, choosing the data source
 * at call time. blViewData sets GetDataSP from its ReportType argument, then calls blGetReportData
 * with an entry number range, a series and the current period dates from objSystemDef.
 * SetColumnList builds one of two column layouts depending on whether ReportFlag is "S", and
 * SetParamList defines the report type, series and entry range inputs. GetDataSP is instance
 * state, so each blViewData call overwrites the value the previous call left.
 */
using System;
using System.Data;

namespace BL.Reports
{   
    internal class blTaxWiseSTK : blReports
    {
        /// <summary>
        /// GetDataSP starts as an empty string here. blViewData assigns a real value before it
        /// calls blGetReportData.
        /// </summary>
        public blTaxWiseSTK()
        {
            GetDataSP = "";
        }
        /// <summary>
        /// This constructor does not assign GetDataSP. The value in force when data is fetched
        /// always comes from blViewData, whichever constructor ran.
        /// </summary>
        public blTaxWiseSTK(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
           : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        public DataSet blViewData(Int64 EntryNoFrom, Int64 EntryNoUpTo, Int64 SeriesID, char ReportType)
        {
            // FromDate and ToDate come from objSystemDef.CurrFRDate and CurrTODate rather than
            // from arguments, so the date bounds follow the system's current period. Fields and
            // Value stay index-aligned at five entries each.
            String[] Fields = { "EntryNoFrom", "EntryNoUpTo", "SeriesID", "FromDate", "ToDate" };
            Object[] Value = { EntryNoFrom, EntryNoUpTo, SeriesID, objSystemDef.CurrFRDate, objSystemDef.CurrTODate };
            // Only an uppercase 'S' selects the summary procedure. Any other char, including 's'
            // or '\0', selects the detail one.
            if (ReportType == 'S')
            {
                this.GetDataSP = "uspStockValuationTaxWiseSummary";
            }
            else
            {
                this.GetDataSP = "uspStockValuationTaxWiseDetail";
            }
            return blGetReportData(Fields, Value);
        }
        /// <summary>
        /// Both layouts start with the same seven columns, FKStockValID through TaxRate, at
        /// positions 0 to 6. The summary layout then adds quantity and amounts and ends with the
        /// location columns. The detail layout places location, product and lot columns before the
        /// amounts, so StockLocation sits at 13 in summary but at 8 in detail.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            Int32 PosH1 = 0;
            // ReportFlag is compared as the string "S", while blViewData tests the char 'S'. Any
            // other string, including "s" or null, gets the detail layout.
            if (ReportFlag == "S")
            {
                base.SetColumnList(ReportFlag);
                AddIDColumn("FKStockValID", "FKStockValID", 10, false, false, PosH1++, false);
                AddStringColumn("EntryNo", "EntryNo", 15, true, true, PosH1++, (char)120, false);
                AddDateColumn("EntryDate", "EntryDate", 10, false, false, PosH1++, System.DBNull.Value, false);            
                AddIDColumn("FKTaxID", "FKTaxID", 10, false, false, PosH1++, false);
                AddStringColumn("Code", "Code", 10, false, false, PosH1++, System.DBNull.Value, false);
                AddStringColumn("Description", "Description", 20, true, true, PosH1++, System.DBNull.Value, false);
                AddStringColumn("TaxRate", "Tax Rate", 10, true, false, PosH1++, System.DBNull.Value, false);
                AddQtyColumn("Qty", "Qty", 10, true, true, PosH1++, false, false, 'y', false);
                AddAmountColumn("NetRate", "NetRate", 18, true, true, PosH1++, false, false, 'y', false);
                AddAmountColumn("GrossAmt", "GrossAmt", 18, true, true, PosH1++, true, true, 'y', false);
                AddAmountColumn("TaxAmt", "Tax Amount", 18, true, true, PosH1++, true, true, 'y', false);
                AddAmountColumn("NetAmt", "Net Amount", 18, true, true, PosH1++, true, true, 'y', false);
                AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, PosH1++, false);
                AddStringColumn("StockLocation", "StockLocation", 15, false, false, PosH1++, System.DBNull.Value, false);
            }
            else
            {
                base.SetColumnList(ReportFlag);
                AddIDColumn("FKStockValID", "FKStockValID", 10, false, false, PosH1++, false);
                AddStringColumn("EntryNo", "EntryNo", 15, true, true, PosH1++, (char)120, false);
                AddDateColumn("EntryDate", "EntryDate", 10, false, false, PosH1++, System.DBNull.Value, false);
                AddIDColumn("FKTaxID", "FKTaxID", 10, false, false, PosH1++, false);
                AddStringColumn("Code", "Code", 10, false, false, PosH1++, System.DBNull.Value, false);
                AddStringColumn("Description", "Description", 20, true, true, PosH1++, System.DBNull.Value, false);
                AddStringColumn("TaxRate", "Tax Rate", 10, true, false, PosH1++, System.DBNull.Value, false);
                AddIDColumn("FKLocationID", "FKLocationID", 10, false, false, PosH1++, false);
                AddStringColumn("StockLocation", "StockLocation", 15, true, true, PosH1++, System.DBNull.Value, false);
                AddIDColumn("FKProdID", "FKProdID", 10, false, false, PosH1++, false);
                AddStringColumn("NameToDisplay", "NameToDisplay", 50, true, true, PosH1++, (char)120, false);
                AddStringColumn("Alias", "Alias", 10, false, false, PosH1++, System.DBNull.Value, false);
                AddStringColumn("NameToPrint", "NameToPrint", 50, false, false, PosH1++, (char)120, false);
                AddStringColumn("Brand", "Brand", 10, false, false, PosH1++, (char)120, false);
                AddStringColumn("Product", "Product", 15, true, true, PosH1++, (char)120, false);
                AddStringColumn("Strength", "Strength", 10, false, false, PosH1++, System.DBNull.Value, false);
                AddStringColumn("Prod. Catg", "Prod. Catg", 15, true, true, PosH1++, System.DBNull.Value, false);
                AddStringColumn("Marketing Co.", "Marketing Co.", 15, true, true, PosH1++, (char)120, false);
                AddStringColumn("HSNCODE", "HSN(SAC)", 50, true, true, PosH1++, (char)120, false);
                AddStringColumn("FKLotID", "Lot No.", 10, true, true, PosH1++, System.DBNull.Value, false);
                AddAmountColumn("MRP", "MRP", 12, true, true, PosH1++, false, false, 'y', false);
                AddQtyColumn("Qty", "Qty", 10, true, true, PosH1++, false, false, 'y', false);
                AddAmountColumn("NetRate", "Net Rate", 12, true, true, PosH1++, false, false, 'y', false);
                AddAmountColumn("GrossAmt", "Gross Amount", 18, true, true, PosH1++, true, true, 'y', false);
                AddAmountColumn("TaxAmt", "Tax Amount", 15, true, true, PosH1++, true, true, 'y', false);
                AddStringColumn("LotAlias", "Lot Alias", 15, false, false, PosH1++, System.DBNull.Value, false);
                AddAmountColumn("NetAmt", "Net Amount", 18, true, true, PosH1++, true, true, 'y', false);
            }
        }
        /// <summary>
        /// Four AddParam calls are made and ParamCount is set to 4. ReportType is given "S" as its
        /// starting value, and the series and entry range inputs pass null there.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 1, 3, "Report Type", 100, 100, true, "S", 0);
            AddParam("SeriesID", "cboSeries", typeof(Int64), "rtabHome", "rgb2", 2, 2, "Entry No.", 100, 100, true, null, 0);
            AddParam("EntryNoFrom", "intTextBox", typeof(Int64), "rtabHome", "rgb2", 3, 0, "From", 100, 100, true, null, 0);
            AddParam("EntryNoUpTo", "intTextBox", typeof(Int64), "rtabHome", "rgb2", 4, 1, "To", 100, 100, true, null, 0);
            ParamCount = (SByte)4;
        }
     }
}
