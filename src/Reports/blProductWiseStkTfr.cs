/*
 * Produces a product and location stock transfer report from one fixed stored procedure, passing a
 * date range, a lot-wise switch and product, location and party filter tables. After the data
 * returns, blViewData turns the Rate column into a computed column built from Amount and the
 * issued sell-loose quantity, so the field names set up in SetColumnList have to match that
 * expression. SetParamList defines the date range, report type and filter controls.
 */
using System;
using System.Data;

namespace BL.Reports
{
    class blProductWiseStkTfr : blReports
    {
        public blProductWiseStkTfr()
        {
            // Both constructors set the same procedure name, and blViewData never changes it.
            GetDataSP = "uspProdLocWsStkTransferRpt";
        }

        public blProductWiseStkTfr(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) :
            base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspProdLocWsStkTransferRpt";
        }

        public DataSet blViewData(DateTime FromDate, DateTime ToDate, char IsLotWise,
                                  DataTable ProductFilter, DataTable LocationFilter, DataTable PartyFilter)
        {
            DataSet dsBluePrint = new DataSet();
           
                string[] paramsNames = {"fromDate",
                                        "toDate",
                                        "IsLotWise",
                                        "ProductFilter",
                                        "LocationFilter",
                                        "PartyFilter"};
                // IsLotWise is sent as a boolean that is true only for the character 'L'; any
                // other value, such as 'S', sends false.
                object[] args = { FromDate,
                              ToDate,
                              IsLotWise == 'L',
                              ProductFilter,
                              LocationFilter,
                              PartyFilter  };

                dsBluePrint = blGetReportData(paramsNames, args);

            // Rate becomes Amount divided by the issued sell-loose quantity, with 1 as the divisor
            // when that quantity is 0 so the expression never divides by zero: Amount 500 with
            // quantity 4 gives 125, and Amount 500 with quantity 0 gives 500. Tables[0] must
            // contain a Rate column, otherwise the indexer returns null and setting Expression
            // throws.
            dsBluePrint.Tables[0].Columns["Rate"].Expression = "(([Amount])/IIF([Issued Qty(SellLoose)] = 0 , 1 , [Issued Qty(SellLoose)]))";
            return dsBluePrint;
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int colIndex = 0;

            AddProductColumns(ref colIndex, true, false);
            AddEntryDtlColumns(ref colIndex, true);

            SystemClass.General.ColumnStr objCol = null;
            // NameToDisplay is marked mandatory only if a column of that name is already in
            // ColumnList at this point; otherwise nothing changes.
            objCol = ColumnList.Find(x => x.FieldName == "NameToDisplay");
            if (objCol != null)
            {
                objCol.IsMandatory = true;
            }

            // Lot columns appear only when ReportFlag is not "S", and because colIndex is shared
            // they sit between the entry columns and the issued location.
            if (ReportFlag != "S")
            {
                AddLotColumns(ref colIndex, false, false);
            }

            AddStringColumn("Issued Location", "Issued Location", 20, true, true, colIndex++, IsMandatory: true);
            // Issued Qty(SellLoose), together with Amount and Rate below, are the field names used
            // by the Rate expression in blViewData, so renaming any of them breaks that
            // expression.
            AddQtyColumn("Issued Qty(SellLoose)", "Issued Qty", 10, true, true, colIndex++, false, false, 'y', IsMandatory: true);
            AddStringColumn("Issued Unit(SellLoose)", "Issued Unit", 10, true, true, colIndex++, IsMandatory: true);
            AddQtyColumn("Issued Qty(Unit1)", "Issued Qty(Unit1)", 10, false, false, colIndex++, false, false, 'y');
            AddStringColumn("Issued Unit1", "Issued Unit1", 18, false, false, colIndex++);
            AddQtyColumn("Issued Qty(Unit2)", "Issued Qty(Unit2)", 10, false, false, colIndex++, false, false, 'y');
            AddStringColumn("Issued Unit2", "Issued Unit2", 10, false, false, colIndex++);

            AddStringColumn("Received Location", "Received Location", 18, true, true, colIndex++, IsMandatory: true);
            AddQtyColumn("Received Qty(SellLoose)", "Received Qty", 10, true, true, colIndex++, false, false, 'y', IsMandatory: true);
            AddStringColumn("Received Unit(SellLoose)", "Received Unit", 10, true, true, colIndex++, IsMandatory: true);
            AddQtyColumn("Received Qty(Unit1)", "Received Qty(Unit1)", 10, false, false, colIndex++, false, false, 'y');
            AddStringColumn("Received Unit1", "Received Unit1", 10, false, false, colIndex++);
            AddQtyColumn("Received Qty(Unit2)", "Received Qty(Unit2)", 10, false, false, colIndex++, false, false, 'y');
            AddStringColumn("Received Unit2", "Received Unit2", 10, false, false, colIndex++);

            AddRateColumn("Rate", "Rate", 18, true, true, colIndex++, false, false, 'y', IsMandatory: true);
            AddAmountColumn("Amount", "Amount", 18, true, true, colIndex++, true, true, 'y');
            AddIDColumn("UniqueID", "UniqueID", 10, false, false, colIndex++);
            AddStringColumn("Remark", "Remark", 50, false, false, colIndex++);
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range",100,100, true, DateTime.Now);
            AddParam("ReportType", "cboSumDtl", typeof(char), "rtabHome", "rgb1", 2, 2, "Report Type",100,100, true, "S");
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb2", 3, 3, "Product", 100, 100, true);
            AddParam("Manufacturer", "btnVendorFilter", typeof(string), "rtabHome", "rgb2", 4, 5, "Manufacturer", 100, 100, true);
            ParamCount = 6;
        }
    }
}
