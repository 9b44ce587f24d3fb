/*
 * Builds the refer-by sales report. blViewData packs the caller's dates, report type, basis,
 * filter tables and order string into parallel name and value arrays and hands them to the
 * inherited blGetReportData, while both constructors store the procedure name in GetDataSP.
 * SetColumnList describes the result columns for two families of report flags: a bill-level family
 * (S, M, L, D) and a product-level family (S2, L2, M2, D2). Columns are numbered from one counter,
 * so each optional block shifts the position of every column after it. SetParamList declares the
 * filter controls and records where the order string sits among the parameters.
 */
using SystemClass;
using System;
using System.Data;
using System.Data.SqlTypes;

namespace BL.Reports
{
    internal class blReferBySales : blReports
    {
        /// <summary>
        /// Parameterless construction still sets GetDataSP, so a report built this way names the
        /// same procedure as one built with a connection.
        /// </summary>
        public blReferBySales()
        {
            this.GetDataSP = "uspReferByRpt";
        }

        /// <summary>
        /// The base constructor runs before this body, so the GetDataSP assignment below takes
        /// effect after anything the base sets.
        /// </summary>
        public blReferBySales(String ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            this.GetDataSP = "uspReferByRpt";
        }

        /// <summary>
        /// Returns the DataSet that blGetReportData produces for these eleven named parameters; the
        /// filter tables are passed through unchanged.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, Char RptType, Char BasisOf, DataTable ProductFilter, DataTable LocationFilter, DataTable FilterReferBy, String OrderString, String ReportBasis, bool DeductReturn, DataTable SeriesFilter)
        {
            DataSet objDataSet = new DataSet();
            // Names and values are matched by position, so adding or moving a parameter means
            // changing both arrays at the same index; OrderString sits at index 7, the position
            // SetParamList records in OrderByStrPos.
            String[] ParameterName = { "FromDate", "ToDate", "RptType", "BasisOf", "FilterProduct", "FilterLocation", "FilterFKReferByID", "OrderString", "ReportBasis", "DeductRtn", "SeriesFilter" };
            // A BasisOf of char zero, the default for an unset char, is sent as 'A', the same
            // default SetParamList gives Generate Basis; any other character, such as 'S', passes
            // unchanged. A null OrderString becomes an empty string, but a null ReportBasis or
            // filter table is passed as null.
            Object[] ParameterValue = { FromDate, ToDate, RptType,BasisOf==0?'A':BasisOf, ProductFilter, LocationFilter, FilterReferBy, OrderString == null ? "" : OrderString, ReportBasis, DeductReturn, SeriesFilter };
            objDataSet = blGetReportData(ParameterName, ParameterValue);
            return objDataSet;
        }

        /// <summary>
        /// Builds the column list for one report flag; a flag outside both recognised groups adds
        /// no columns and does not call the base method either.
        /// </summary>
        public override void SetColumnList(String ReportFlag)
        {
            // Local position counter, so every call starts at 0; each Add call takes the next
            // number, which makes the order of calls below the column order.
            Int32 ColSNo = 0;

            // Bill-level flags. Example: with "S", Customer is column 2, after ReferBy 0 and Ref.
            // Alias 1; with "M" the Month caption column pushes it to 3, and with "L" the nine
            // transaction columns push it to 11.
            if (ReportFlag == "S" || ReportFlag == "M" || ReportFlag == "L"||ReportFlag=="D")
            {
                // The base method runs before any column of this report is added.
                base.SetColumnList(ReportFlag);
                base.AddStringColumn("ReferBy", "ReferBy", 30, true, true, ColSNo++);
                base.AddStringColumn("Ref. Alias", "Ref. Alias", 30, false, false, ColSNo++);
                if (ReportFlag == "L")
                {
                    // Only the "L" flag carries the ID, series and transaction columns; they sit
                    // between Ref. Alias and Customer.
                    base.AddIDColumn("ID", "ID", 10, false, false, ColSNo++, true);
                    base.AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColSNo++, true);
                    base.AddStringColumn("TranName", "TranName", 30, false, false, ColSNo++);
                    base.AddStringColumn("TranAlias", "Transaction", 30, true, true, ColSNo++);
                    base.AddDateColumn("EntryDate", "Date", 18, true, true, ColSNo++);
                    base.AddStringColumn("EntryNo", "EntryNo", 30, true, true, ColSNo++);
                    base.AddIDColumn("FKCustomerID", "FKCustomerID", 10, false, false, ColSNo++, false);
                    base.AddStringColumn("CreatedBy", "Created By", 30, false, false, ColSNo++);
                    base.AddStringColumn("UserName", "UserName", 30, false, false, ColSNo++);
                }
                if(ReportFlag=="M")
                {
                    // For "M" a Date column captioned Month is added here; the numeric Year and
                    // Month columns for the same flag come later, after FKReferByID.
                    base.AddStringColumn("Date", "Month", 30, true, true, ColSNo++);
                }
                if (ReportFlag == "D")
                {
                    // For "D" the EntryDate column, captioned Date, takes this position instead.
                    base.AddDateColumn("EntryDate", "Date", 18, true, true, ColSNo++);
                }
                base.AddStringColumn("Customer", "Customer", 30, true, true, ColSNo++);
                base.AddStringColumn("Alias", "Alias", 30, false, false, ColSNo++);
                base.AddStringColumn("Address", "Address", 30, false, false, ColSNo++);
                base.AddStringColumn("Phone", "Phone", 30, false, false, ColSNo++);
                base.AddStringColumn("Mobile", "Mobile", 30, false, false, ColSNo++);
                base.AddStringColumn("Fax", "Fax", 30, false, false, ColSNo++);
                base.AddStringColumn("Email", "Email", 30, false, false, ColSNo++);
                base.AddStringColumn("Website", "Website", 30, false, false, ColSNo++);
                base.AddDateColumn("DOB", "DOB", 18, false, false, ColSNo++);
                base.AddDateColumn("DOW", "DOW", 18, false, false, ColSNo++);
                base.AddStringColumn("Region", "Region", 30, false, false, ColSNo++);
                base.AddStringColumn("Area", "Area", 30, false, false, ColSNo++);
                base.AddStringColumn("Station", "Station", 30, false, false, ColSNo++);
                base.AddStringColumn("Locality", "Locality", 30, false, false, ColSNo++);
                base.AddAmountColumn("Product Value", "Product Value", 18, false, false, ColSNo++);
                base.AddAmountColumn("AddLess Amt", "AddLess Amt", 18, false, false, ColSNo++);
                base.AddAmountColumn("Gross Amt", "Gross Amt", 18, true, true, ColSNo++);
                base.AddAmountColumn("SchemeDisc", "SchemeDisc", 18, false, false, ColSNo++);
                base.AddAmountColumn("TradeDisc", "TradeDisc", 18, true, true, ColSNo++);
                base.AddAmountColumn("LotDisc", "LotDisc", 18, false, false, ColSNo++);
                base.AddAmountColumn("Total", "Total", 18, false, false, ColSNo++);
                base.AddAmountColumn("Tax", "Tax", 18, true, true, ColSNo++);
                base.AddAmountColumn("CashDisc", "CashDisc", 18, false, false, ColSNo++);
                base.AddAmountColumn("Adj", "Adj", 18, false, false, ColSNo++);
                base.AddAmountColumn("OtherAdj", "OtherAdj", 18, false, false, ColSNo++);
                base.AddAmountColumn("Freight", "Freight", 18, false, false, ColSNo++);
                base.AddAmountColumn("Net Amt", "Net Amt", 18, true, true, ColSNo++);
                base.AddAmountColumn("Cash Amt", "Cash Amt", 18, false, false, ColSNo++);
                base.AddAmountColumn("Credit Amt", "Credit Amt", 18, false, false, ColSNo++);
                base.AddAmountColumn("CreditCard Amt", "CreditCard Amt", 18, false, false, ColSNo++);
                base.AddAmountColumn("Cheque Amt", "Cheque Amt", 18, false, false, ColSNo++);
                base.AddAmountColumn("Received Amt", "Received Amt", 18, false, false, ColSNo++);
                base.AddIDColumn("FKReferByID", "FKReferByID", 10, false, false, ColSNo++);
                if (ReportFlag == "M")
                {
                    // Year and Month are Int32 columns with a DBNull default and exist only for
                    // "M", so they move Amount and the commission columns two places later.
                    base.AddColumn("Year", "Year", 20, false, false, DBNull.Value, typeof(Int32), ColSNo++, false);
                    base.AddColumn("Month", "Month", 20, false, false, DBNull.Value, typeof(Int32), ColSNo++, false);
                }
                base.AddAmountColumn("Amount", "Amount", 18, false, false, ColSNo++);
                base.AddAmountColumn("CommissionRate", "CommissionRate", 18, false, false, ColSNo++, false, false);
                base.AddAmountColumn("Commission", "Commission", 18, false, false, ColSNo++);
                base.AddAmountColumn("NoOfBills", "NoOfBills", 18, false, false, ColSNo++);
            }

            // Product-level flags. This block and the one above never both run, because no flag is
            // in both lists, so the counter here starts again at 0.
            if (ReportFlag == "S2" || ReportFlag == "L2" || ReportFlag == "M2"||ReportFlag=="D2")
            {
                base.SetColumnList(ReportFlag);
                base.AddStringColumn("ReferBy", "ReferBy", 30, true, true, ColSNo++);
                base.AddStringColumn("Ref. Alias", "Ref. Alias", 30, false, false, ColSNo++);
                if (ReportFlag == "M2")
                {
                    base.AddStringColumn("Date", "Month", 30, true, true, ColSNo++);
                }
                if (ReportFlag == "D2")
                {
                    base.AddDateColumn("EntryDate", "Date", 18, true, true, ColSNo++);
                }
                // The product name follows ReferBy and any date column. For example, it is column
                // 3 with "M2" or "D2" and column 2 with "S2" or "L2".
                base.AddStringColumn("NameToDisplay", "Product", 30, true, true, ColSNo++);
                // For "L2" the transaction columns follow the product name, whereas for "L" they
                // come before the customer columns.
                if (ReportFlag == "L2")
                {
                    base.AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColSNo++);
                    base.AddStringColumn("TranName", "TranName", 30, false, false, ColSNo++);
                    base.AddStringColumn("TranAlias", "Transaction", 30, true, true, ColSNo++);
                    base.AddDateColumn("EntryDate", "Date", 18, true, true, ColSNo++);
                    base.AddStringColumn("EntryNo", "EntryNo", 30, true, true, ColSNo++);
                    base.AddIDColumn("FKCustomerID", "FKCustomerID", 10, false, false, ColSNo++);
                    base.AddStringColumn("CreatedBy", "Created By", 30, false, false, ColSNo++);
                    base.AddStringColumn("UserName", "UserName", 30, false, false, ColSNo++);
                }
                base.AddStringColumn("ProdAlias", "ProdAlias", 30, false, false, ColSNo++);
                base.AddStringColumn("Product", "'Product'", 30, false, false, ColSNo++);
                base.AddStringColumn("Category", "Category", 30, false, false, ColSNo++);
                base.AddStringColumn("MarketingCo", "MarketingCo", 30, false, false, ColSNo++);
                base.AddStringColumn("GroupAlias", "MarketingCo Alias", 30, false, false, ColSNo++);
                base.AddStringColumn("ManufacturingCo", "ManufacturingCo", 30, false, false, ColSNo++);
                base.AddStringColumn("MfgAlias", "ManufacturingCo Alias", 30, false, false, ColSNo++);
                base.AddStringColumn("Brand", "Brand", 30, false, false, ColSNo++);
                base.AddStringColumn("Strength", "Strength", 30, false, false, ColSNo++);
                // Generic and Schedule depend on the system setting RegBusinessType being "M", not
                // on the report flag, so the positions of all later columns also vary with that
                // setting.
                if (objSystemDef.RegBusinessType == "M")
                {
                    base.AddStringColumn("Generic", "Generic", 50, false, false, ColSNo++);
                    base.AddStringColumn("GenericSchedule", "Schedule", 50, false, false, ColSNo++);
                }
                // Rate is added in every product layout, but with true for both flags in the
                // summary layouts and false for "L2".
                if (ReportFlag != "L2")
                {
                    base.AddAmountColumn("Rate", "Rate", 18, true, true, ColSNo++,false,false);
                }
                else
                {
                    base.AddAmountColumn("Rate", "Rate", 18, false, false, ColSNo++,false, false);
                }
                base.AddStringColumn("RateUnitDesc", "RateUnitDesc", 30, false, false, ColSNo++);
                base.AddAmountColumn("CostRate", "CostRate", 18, false, false, ColSNo++,false,false);
                base.AddStringColumn("Unit1", "Unit1", 30, false, false, ColSNo++);
                base.AddStringColumn("Unit2", "Unit2", 30, false, false, ColSNo++);
                base.AddStringColumn("QtyUnitDesc", "QtyUnitDesc", 30, false, false, ColSNo++);
                base.AddAmountColumn("LotDisc", "LotDisc", 18, false, false, ColSNo++, false, false);
                // Batch, Color, MRP and the Int64 LotNo column exist only for "L2", between
                // LotDisc and Qty.
                if (ReportFlag == "L2")
                {
                    base.AddStringColumn("Batch", "Batch", 30, false, false, ColSNo++);
                    base.AddStringColumn("Color", "Color", 30, false, false, ColSNo++);
                    base.AddAmountColumn("MRP", "MRP", 18, false, false, ColSNo++, false, false);
                    base.AddColumn("LotNo", "LotNo", 20, false, false, DBNull.Value, typeof(Int64), ColSNo++, false);
                }
                base.AddQtyColumn("Qty", "Qty", 10, true, true, ColSNo++);
                base.AddQtyColumn("QtyUnit1", "QtyUnit1", 10, false, false, ColSNo++,false,false);
                base.AddQtyColumn("QtyUnit2", "QtyUnit2", 10, false, false, ColSNo++, false, false);
                base.AddQtyColumn("FreeQty", "FreeQty", 10, false, false, ColSNo++, false, false);
                // TaxAmt and Amount are the only amount columns here that pass true in the last
                // two arguments.
                base.AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, ColSNo++, true, true);
                base.AddAmountColumn("Amount", "Amount", 18, true, true, ColSNo++, true, true);
                // SrNo and ID are added only for "L2", after Amount; they push FKReferByID and the
                // commission columns back by two.
                if (ReportFlag == "L2")
                {
                    base.AddColumn("SrNo", "SrNo", 20, false, false, DBNull.Value, typeof(Int64), ColSNo++, false);
                    base.AddIDColumn("ID", "ID", 10, false, false, ColSNo++);
                }
                base.AddIDColumn("FKReferByID", "FKReferByID", 10, false, false, ColSNo++);
                // "M2" adds only Year here; unlike "M", it has no separate numeric Month column.
                if (ReportFlag == "M2")
                {
                    base.AddColumn("Year", "Year", 20, false, false, DBNull.Value, typeof(Int32), ColSNo++, false);
                }
               
                // CommissionRate and Commission end every product layout, so their positions
                // depend on every optional block above.
                base.AddAmountColumn("CommissionRate", "CommissionRate", 18, false, false, ColSNo++, false, false);
                base.AddAmountColumn("Commission", "Commission", 18, false, false, ColSNo++);
            }
  
        }
        /// <summary>
        /// Declares the filter controls. The base call comes first; after it this method always
        /// adds six parameters and, only when ReportFlag is "rtabProduct", the product filter pair
        /// as well.
        /// </summary>
        public override void SetParamList(String ReportFlag)
        {
            base.SetParamList(ReportFlag);

            base.AddParam("DateRange", "DateRange", typeof(DateTime), ReportFlag, "", 1, 0, "", 0);
            // Report Type defaults to 'S' and Generate Basis to 'A'; the 'A' is also the value
            // blViewData sends when BasisOf is unset.
            base.AddParam("ReportType", "cboReportType", typeof(Char), ReportFlag, "rgb1", 2, 2, "Report Type", 100, 100, true, 'S', 1);
            base.AddParam("GenerateBasis", "cboGenerateBasis", typeof(Char), ReportFlag, "rgb1", 3, 3, "Generate Basis", 100, 100, true, 'A');
            base.AddParam("DeductReturn", "CheckBox", typeof(Boolean), ReportFlag, "rgb2", 4, 8, "Deduct Return", 100, 100, true, false, 2);
            base.AddParam("ReferBy", "btnReferBy", typeof(String), ReportFlag, "rgb2", 5, 6, "Refer By", 100, 100, true, null);
            base.AddParam("btnSeries", "btnSeriesFilter", typeof(String), ReportFlag, "rgb2", 6, 9, "Series", 100, 100, true, null);

            // The product button and product list are declared only for the "rtabProduct" flag;
            // every other flag gets no product filter control.
            if (ReportFlag == "rtabProduct")
            {
                base.AddParam("btnProduct", "btnProductFilter", typeof(String), ReportFlag, "rgb3", 7, 4, "Product", 100, 100, true, null, 3);
                base.AddParam("Product", "rgbProduct", typeof(String), ReportFlag, "", 8, 7, "Product", 100, 100, true, null, 4);
            }
            ParamCount = 10;
            // 7 is the zero-based index of "OrderString" in blViewData's ParameterName array,
            // counting FromDate as 0.
            OrderByStrPos = 7;
           
        }
    }
}
