/*
 * Fetches group-wise stock valuation for a range of entry numbers in one series. blViewData picks
 * a summary or a detail procedure by ReportType, and passes the entry range, the series and the
 * current period dates from objSystemDef. SetColumnList builds a ten-column summary layout for
 * ReportFlag "S" and a twenty-two-column detail layout for anything else. The summary choice is
 * tested as char 'S' in blViewData and as string "S" in SetColumnList, so both must be given the
 * same choice for the columns to fit the rows returned.
 */
using System.Data;
using GeneralClass;
using SystemClass;


namespace BL.Reports
{
    class blGroupWiseSTK : blReports
    {

        public blGroupWiseSTK()
        { GetDataSP = ""; }

        /// <summary>
        /// This constructor leaves GetDataSP as inherited, and the other one sets it empty. Either
        /// way, blViewData assigns the procedure before every fetch.
        /// </summary>
        public blGroupWiseSTK(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }
        public DataSet blViewData(long EntryNoFrom, long EntryNoUpTo, long SeriesID, char ReportType)
        {
            // FromDate and ToDate are not arguments; they come from objSystemDef.CurrFRDate and
            // CurrTODate, so the range follows the current period settings.
            string[] colName = {"EntryNoFrom", "EntryNoUpTo", "SeriesID","FromDate","ToDate"};
            object[] values = { EntryNoFrom, EntryNoUpTo, SeriesID, objSystemDef.CurrFRDate, objSystemDef.CurrTODate};
            // Only an uppercase 'S' selects the summary procedure; any other char, including 's',
            // selects the detail one.
            if (ReportType == 'S')
                GetDataSP = "uspStkValuationGroupWiseSummary";
            else
                GetDataSP = "uspStkValuationGroupWiseDetail";
            
            return blGetReportData(colName, values);
        }

        public override void SetColumnList(string ReportFlag)
        {
            int pColPos = 0;

            // Any flag other than "S", including null or empty, builds the detail layout, which
            // adds the product, lot, HSN and MRP columns.
            if (ReportFlag == "S")
            {
                base.SetColumnList(ReportFlag);
                AddIDColumn("FKStockValID", "FKStockValID", 15, false, false, pColPos++, false);
                AddStringColumn("EntryNo", "EntryNo", 15, true, false, pColPos++);
                AddDateColumn("EntryDate", "EntryDate", 15, false, false, pColPos++);
                AddIDColumn("PKMktGroupID", "PKMktGroupID", 15, false, false, pColPos++);
                AddStringColumn("Marketing Co.", "Marketing Co.", 20, true, true, pColPos++);
                AddIDColumn("FKLocationID", "FKLocationID", 15, false, false, pColPos++);
                AddStringColumn("StockLocation", "StockLocation", 15, true, true, pColPos++);
                AddQtyColumn("Qty", "Qty", 15,true,true,pColPos++,false,false,'y');
                AddAmountColumn("NetRate", "NetRate", 18, true, true, pColPos++,false,false,'y');
                AddAmountColumn("GrossAmt", "GrossAmt", 18, true, true, pColPos++, true, true, 'y');
            }
            else
            {
                base.SetColumnList(ReportFlag);
                AddIDColumn("FKStockValID", "FKStockValID", 15, false, false, pColPos++, false);
                AddStringColumn("EntryNo", "EntryNo", 15, true, false, pColPos++, 'x');
                AddDateColumn("EntryDate", "EntryDate", 15, false, false, pColPos++);
                AddIDColumn("PKMktGroupID", "PKMktGroupID", 15, false, false, pColPos++);
                AddStringColumn("Marketing Co.", "Marketing Co.", 20, true, true, pColPos++, 'x');
                AddIDColumn("FKLocationID", "FKLocationID", 15, false, false, pColPos++);
                AddStringColumn("StockLocation", "StockLocation", 20, true, true, pColPos++);
                AddIDColumn("FKProdID", "FKProdID", 15, false, false, pColPos++);
                AddStringColumn("NameToDisplay", "NameToDisplay", 30, true, true, pColPos++, 'x');
                AddStringColumn("Alias", "Alias", 12, false, false, pColPos++);
                AddStringColumn("NameToPrint", "NameToPrint", 30, false, false, pColPos++, 'x');
                AddStringColumn("Brand", "Brand", 12, false, false, pColPos++, 'x');
                AddStringColumn("Product", "Product", 15, true, true, pColPos++);
                AddStringColumn("Strength", "Strength", 15, false, false, pColPos++);
                AddStringColumn("Prod. Catg", "Prod. Catg", 15, true, true, pColPos++);
                AddStringColumn("HSNCODE", "HSN(SAC)", 50, false, false, pColPos++, 'x');
                // FKLotID is the field shown under the caption Lot No.
                AddStringColumn("FKLotID", "Lot No.", 18, true, true, pColPos++);
                AddAmountColumn("MRP", "MRP", 18, true, true, pColPos++, false, false, 'y');
                AddQtyColumn("Qty", "Qty", 15, true, true, pColPos++, false, false, 'y');
                AddAmountColumn("NetRate", "NetRate", 18, true, true, pColPos++, false, false, 'y');
                AddAmountColumn("GrossAmt", "GrossAmt", 18, true, true, pColPos++, true, true, 'y');
                AddStringColumn("LotAlias", "Lot Alias", 15, false, false, pColPos++);
            }


        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 1, 3, "Report Type", 100, 100, true, "S");
            AddParam("SeriesID", "cboSeries", typeof(long), "rtabHome", "rgb2", 2, 2, "Entry No.", 100, 100, true);
            AddParam("EntryNoFrom", "intTextBox", typeof(long), "rtabHome", "rgb2", 3, 0, "From", 100, 100, true);
            AddParam("EntryNoUpTo", "intTextBox", typeof(long), "rtabHome", "rgb2", 4, 1, "To", 100, 100, true);
            // ParamCount matches the four parameters registered above.
            ParamCount = 4;
        }
    } 


    
}
