/*
 * Defines two report classes that read rows from the stored procedure uspGetReferByQry, one built
 * around vendor columns and purchase controls and one around customer columns and sales controls.
 * Each class works in three steps. SetParamList registers the input controls. SetColumnList lays
 * out the grid columns in a fixed order. blViewData packs the chosen values into parallel name and
 * value arrays for blGetReportData in the base class. The two classes differ in the party columns
 * they add, the combos they bind, the default transaction and which ReportFlag values drop the
 * trailing settlement columns.
 */
using GeneralClass;
using System;
using System.Data;
using SystemClass;

namespace BL.Reports
{
    class blReferByPurchaseQuery : blReports
    {
        /// <summary>
        /// Both constructors set the same procedure name, so blGetReportData reads from
        /// uspGetReferByQry whichever constructor is used; the parameterless one passes nothing to
        /// the base class.
        /// </summary>
        public blReferByPurchaseQuery()
        {
            GetDataSP = "uspGetReferByQry";
        }
        public blReferByPurchaseQuery(string ConnectionString, SystemClass.SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetReferByQry";
        }
        /// <summary>
        /// Names and values are matched by position, so FromDate goes out as fromdate, ReferBy as
        /// FKReferByID, and so on; a new parameter must be added at the same index in both arrays.
        /// SeriesFilter is sent as a whole DataTable and BasisOf as a single char.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, Int64 ReferBy, string TranAlias,char BasisOf,DataTable SeriesFilter)
        {

            string[] ParmName = { "fromdate", "Todate", "FKReferByID", "TranAlias", "BasisOf", "SeriesFilter" };
            object[] param = { FromDate, ToDate, ReferBy, TranAlias, BasisOf, SeriesFilter };
            return blGetReportData(ParmName, param);
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);

            // Ord is read and then incremented on each call, so EntryDate gets position 0,
            // TransactionName 1, Transaction 2 and EntryNo 3. AddVendorColumns takes Ord by ref,
            // so it can use as many positions as it needs and hand back the next free one for ID.
            int Ord = 0;
            AddDateColumn("EntryDate", "EntryDate", 18, true, true, Ord++);
            AddStringColumn("TransactionName", "TransactionName", 10, false, false, Ord++);
            AddStringColumn("Transaction", "Transaction", 18, true, true, Ord++);
            AddStringColumn("EntryNo", "EntryNo", 18, true, true, Ord++,'x');
            AddVendorColumns(ref Ord, true, true,false);
            AddIDColumn("ID", "ID", 15, false, false, Ord++, true);
            AddIDColumn("FKSeriesID", "FKSeriesID", 15, false, false, Ord++, true);
            AddIDColumn("FKSalesPerID", "FKSalesPerID", 15, false, false, Ord++, false);
            AddAmountColumn("AddLess Amt", "AddLess Amt", 18, true, true, Ord++, true,true,'y');
            AddAmountColumn("GrossAmt", "Gross Amt", 18, true, true, Ord++,true,true,'y');
            AddAmountColumn("SchemeDisc", "Scheme Disc", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("TradeDisc", "TradeDisc", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("LotDisc", "Lot Disc", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("TaxAmt", "Tax Amt", 18, true, true, Ord++, true,true,'y');
            AddAmountColumn("TotalAmt", "Total Amt", 18, true, true, Ord++, true,true,'y');
            AddAmountColumn("NetAmt", "Net Amt", 18, true, true, Ord++, true,true,'y');
            AddAmountColumn("FreightAmt", "Freight Amt", 18, true, true, Ord++, true, true, 'y');
            AddIDColumn("PartyReferByID", "PartyReferByID", 15, false, false, Ord++, false);
            AddIDColumn("LocalityManagerID", "LocalityManagerID", 15, false, false, Ord++, false);
            // For a ReportFlag of exactly PORD, the eight settlement columns from AdjAmt to
            // ReceivedAmt are left out and the list ends at LocalityManagerID; any other flag,
            // null included, gets all eight. Of these, only ReceivedAmt is added with true for the
            // flags that the other seven set false.
            if (ReportFlag != "PORD")
            {
                AddAmountColumn("AdjAmt", "Adj Amt", 18, false,false,Ord++, false, false, 'y');
                AddAmountColumn("OtherAdj", "Other Adj", 18, false,false, Ord++, false, false, 'y');
                AddAmountColumn("CashDisc", "Cash Disc", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("CashAmt", "Cash Amt", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("CreditAmt", "Credit Amt", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("ChequeAmt", "Cheque Amt", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("CreditCardAmt", "Credit Card Amt", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("ReceivedAmt", "Received Amt", 18, true, true, Ord++, true, true, 'y');
            }
        }


        /// <summary>
        /// DateRange defaults to the current date and Transaction to PINV, while GenerateBasis gets
        /// no default here, unlike the sales class below, which passes "A".
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100,true, DateTime.Now);
            AddParam("ReferBy", "cboReferByVendor", typeof(Int64), "rtabHome", "rgb1", 2, 2, "Refer By", 100, 150,true);
            AddParam("Transaction", "cboTranTypePurchase", typeof(string), "rtabHome", "rgb1", 3, 3, "Transaction", 100, 150, true, "PINV");
            AddParam("GenerateBasis", "cboReferByForBasis", typeof(char), "rtabHome", "rgb1", 4, 4, "Generate Basis", 100, 150);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb2", 5, 5, "Series", 100, 100,true);
           
            ParamCount = 6;
        }
    }


    /// <summary>
    /// Uses the same procedure and the same six query parameters as the class above, but with
    /// customer columns, sales controls and its own exclusion flags.
    /// </summary>
    class blReferByQuery : blReports
    {
        public blReferByQuery()
        {
            GetDataSP = "uspGetReferByQry";
        }
        public blReferByQuery(string ConnectionString, SystemClass.SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetReferByQry";
        }
        /// <summary>
        /// Same shape as the purchase method, so the procedure receives the same six names; only
        /// the values picked in the sales controls differ.
        /// </summary>
        public DataSet blViewData(DateTime FromDate, DateTime ToDate, Int64 ReferBy, string TranAlias, char BasisOf,DataTable SeriesFilter)
        {

            string[] ParmName = { "fromdate", "Todate", "FKReferByID", "TranAlias", "BasisOf", "SeriesFilter"  };
            object[] param = { FromDate, ToDate, ReferBy, TranAlias , BasisOf, SeriesFilter };
            return blGetReportData(ParmName, param);
        }

        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);

            int Ord = 0;
            AddDateColumn("EntryDate", "EntryDate", 18, true, true, Ord++);
            AddStringColumn("TransactionName", "TransactionName", 10, false, false, Ord++);
            AddStringColumn("Transaction", "Transaction", 18, true, true, Ord++);
            AddStringColumn("EntryNo", "EntryNo", 18, true, true, Ord++, 'x');
            // Customer columns take the place of the vendor ones at this position; Ord is passed
            // by ref, so ID lands right after however many columns the helper added.
            AddCustomerColumns(ref Ord, true, true, false);
            AddIDColumn("ID", "ID", 15, false, false, Ord++, true);
            AddIDColumn("FKSeriesID", "FKSeriesID", 15, false, false, Ord++, true);
            AddIDColumn("FKSalesPerID", "FKSalesPerID", 15, false, false, Ord++, false);
            AddAmountColumn("AddLess Amt", "AddLess Amt", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("GrossAmt", "Gross Amt", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("SchemeDisc", "Scheme Disc", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("TradeDisc", "TradeDisc", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("LotDisc", "Lot Disc", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("TaxAmt", "Tax Amt", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("TotalAmt", "Total Amt", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("NetAmt", "Net Amt", 18, true, true, Ord++, true, true, 'y');
            AddAmountColumn("FreightAmt", "Freight Amt", 18, true, true, Ord++, true, true, 'y');
            AddIDColumn("PartyReferByID", "PartyReferByID", 15, false, false, Ord++, false);
            AddIDColumn("LocalityManagerID", "LocalityManagerID", 15, false, false, Ord++, false);
            // Two exclusions nest here. SORD drops all eight settlement columns. SRTN keeps the
            // seven from AdjAmt to CreditCardAmt but drops ReceivedAmt. Any other flag, such as
            // SINV, gets all eight, ending with ReceivedAmt.
            if (ReportFlag != "SORD")
            {
                AddAmountColumn("AdjAmt", "Adj Amt", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("OtherAdj", "Other Adj", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("CashDisc", "Cash Disc", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("CashAmt", "Cash Amt", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("CreditAmt", "Credit Amt", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("ChequeAmt", "Cheque Amt", 18, false, false, Ord++, false, false, 'y');
                AddAmountColumn("CreditCardAmt", "Credit Card Amt", 18, false, false, Ord++, false, false, 'y');
                if (ReportFlag != "SRTN")
                {
                    AddAmountColumn("ReceivedAmt", "Received Amt", 18, true, true, Ord++, true, true, 'y');
                }
            }
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true,DateTime.Now);
            AddParam("ReferBy", "cboReferByCustomer", typeof(Int64), "rtabHome", "rgb1", 2, 2, "Refer By", 100, 150, true);
            AddParam("Transaction", "cboTranTypeSales", typeof(string), "rtabHome", "rgb1", 3, 3, "Transaction", 100, 150, true, "SINV");
            // GenerateBasis defaults to "A" here; the other controls mirror the purchase class,
            // using the customer and sales-transaction combos, with SINV as the default
            // transaction.
            AddParam("GenerateBasis", "cboReferByForBasis", typeof(char), "rtabHome", "rgb1", 4, 4, "Generate Basis", 100, 150,true,"A");
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb2", 5, 5, "Series", 100, 100, true);
            
            ParamCount = 6;
        }


    }
}
