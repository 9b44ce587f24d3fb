/*
 * Runs customer and vendor transaction-detail queries against stored procedures and defines the
 * grid columns for their results. Each query method builds a parameter-name array and a value
 * array that match position by position. It passes both, with the inherited ConnectionString,
 * straight to GlobalConnection.GetDataSet, so unlike the other report classes it sets no
 * GetDataSP. SetColumnList splits one combined flag string into a net-value switch and a layout
 * key. It then registers one of three column layouts after base.SetColumnList has run.
 */
using System;
using SystemClass;
using GeneralClass;
using System.Data;

namespace BL.Reports
{
    class blCustomerQueryDbl:blReports
    {
        #region Declaration
        #endregion

        #region Constructor
        /// <summary>
        /// Sets nothing itself; the query methods below use the inherited ConnectionString, which
        /// this constructor does not supply.
        /// </summary>
        public blCustomerQueryDbl()
        {
        }
        public blCustomerQueryDbl(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            :base(ConnectionString, objSystemDef, objReturnTypes) 
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the DataSet produced by uspGetCustomerQryTrnDetail for one customer and date
        /// range. TranAlias and CustName go into ValueList as given, with none of the empty-to-null
        /// conversion applied to ProdId below.
        /// </summary>
        public DataSet blGetCustomerQryTrnDtl(string TranAlias,long CustID, DateTime FrmDate, DateTime ToDate, string CustName)
        {
            DataSet DS = new DataSet();
            // Names and values are paired by index, so adding a parameter means inserting it at
            // the same position in both arrays.
            string[] ParaList = { "TranAlias", "CustID", "FrmDate", "ToDate", "CustName" };
            object[] ValueList = {TranAlias,CustID, FrmDate, ToDate, CustName };

            DS = GlobalConnection.GetDataSet("uspGetCustomerQryTrnDetail", ParaList, ValueList, ConnectionString);
            return DS;
        }

        public DataSet blGetCustomerProdQryTrnDtl(string TranAlias, long CustID, DateTime FrmDate, DateTime ToDate, string ProdId, string CustName)
        {
            DataSet DS = new DataSet();
            string[] ParaList = { "TranAlias", "CustID", "FrmDate", "ToDate", "ProdId","CustName"};
            // An empty ProdId is sent as null rather than an empty string, and a null ProdId stays
            // null; CustName gets no such conversion.
            object[] ValueList = { TranAlias, CustID, FrmDate, ToDate, ProdId == "" ? null : ProdId, CustName };

            DS = GlobalConnection.GetDataSet("uspGetCustomerQryProdTrnDetail", ParaList, ValueList, ConnectionString);
            return DS;
        }

        public DataSet blGetSaleCustomerDetailWise(long CustID, string FlagType, DateTime FrmDate, DateTime ToDate)
        {
            DataSet DS = new DataSet();
            // The procedure receives the names CustomerID and FromDate, not CustID and FrmDate;
            // only the ParaList strings reach the call, not the C# argument names.
            string[] ParaList = { "CustomerID", "FlagType", "FromDate", "ToDate"};
            object[] ValueList = { CustID, FlagType, FrmDate, ToDate  };

            DS = GlobalConnection.GetDataSet("uspSaleCustomerDetailWise", ParaList, ValueList, ConnectionString);
            return DS;
        }

        public DataSet blGetPurchaseVendorDetailWise(long VendorID, string FlagType, DateTime FromDate, DateTime ToDate)
        {           
            string[] ParaList = { "VendorID", "FlagType", "FromDate", "ToDate"};
            object[] ValueList = { VendorID, FlagType, FromDate, ToDate };
            return GlobalConnection.GetDataSet("uspPurVendorDetailWise", ParaList, ValueList, ConnectionString);
                      
        }

        /// <summary>
        /// The vendor version of the transaction query has no name argument, unlike the customer
        /// version, so only these four values are sent.
        /// </summary>
        public DataSet blGetVendorQryTrnDtl(string TranName,long VendorID, DateTime FrmDate, DateTime ToDate)
        {
            
            string[] ParaList = { "TranName", "VendorID", "FrmDate", "ToDate" };
            object[] ValueList = { TranName,VendorID, FrmDate, ToDate };
            return GlobalConnection.GetDataSet("uspGetVendorQryTrnDetail", ParaList, ValueList, ConnectionString);           
        }

        public DataSet blGetVendorProdQryTrnDtl(string TranName, long VendorID, DateTime FrmDate, DateTime ToDate, string ProdId)
        {
            string[] ParaList = { "TranAlias", "VendorID", "FrmDate", "ToDate", "ProdId" };
            // As in the customer product query, an empty ProdId is sent as null.
            object[] ValueList = { TranName, VendorID, FrmDate, ToDate, ProdId == ""?null:ProdId };
            return GlobalConnection.GetDataSet("uspGetVendorQryProdTrnDetail", ParaList, ValueList, ConnectionString);           
        }
       
        #endregion


        /// <summary>
        /// Expects ReportFlag in the form "&lt;net flag&gt;:RptType:&lt;layout key&gt;". Columns
        /// take their index from iColIndex++ in call order, so a column skipped by a condition
        /// moves every later column down by one index.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            int iColIndex = 0;

            // Everything before the marker is the net-value flag and everything after it is the
            // layout key; 9 is the marker's length. For "True:RptType:Trn", IndexOf gives 4, so
            // this yields "True" and "Trn". Without the marker IndexOf returns -1, and
            // Substring(0, -1) throws ArgumentOutOfRangeException.
            string NetValueFlag = ReportFlag.Substring(0, ReportFlag.IndexOf(":RptType:"));
            string TrnFlag = ReportFlag.Substring(ReportFlag.IndexOf(":RptType:") + 9);


            // Transaction layout. When NetValueFlag is exactly "True" (case-sensitive), GrossAmt,
            // TradeDiscAmt and ReceivedAmt are left out; TaxAmt then takes index 8 instead of 9
            // because GrossAmt used no index.
            if (TrnFlag == "Trn" )
            {



                // The ID columns come first, so their indexes 0 to 2 stay fixed whatever
                // NetValueFlag holds.
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, iColIndex++, false);
                AddIDColumn("ID", "ID", 10, false, false, iColIndex++, false);
                AddIDColumn("SeriesID", "SeriesID", 10, false, false, iColIndex++, false);
                AddStringColumn("TranName", "TranName", 30, true, true, iColIndex++, false);
                AddStringColumn("Transaction", "Transaction", 30, true, true, iColIndex++, false);
                AddDateColumn("EntryDate", "Date", 18, true, true, iColIndex++, false);
                AddStringColumn("Refer By", "Refer By", 30, true, true, iColIndex++, false);
                AddAmountColumn("Amount", "Amount", 18, true, true, iColIndex++, false, false);
                if (NetValueFlag != "True")
                {
                    AddAmountColumn("GrossAmt", "GrossAmt", 18, true, true, iColIndex++, false, false);

                }
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, iColIndex++, false, false);
                if (NetValueFlag != "True")
                {
                    AddAmountColumn("TradeDiscAmt", "TradeDiscAmt", 18, true, true, iColIndex++, false, false);

                }
                // AdjAmt is the only column in this layout given true for the last two
                // AddAmountColumn flags; every other amount column, Amount included, passes false.
                AddAmountColumn("AdjAmt", "AdjAmt", 18, true, true, iColIndex++, true, true);
                AddAmountColumn("CashAmt", "CashAmt", 18, true, true, iColIndex++, false, false);
                AddAmountColumn("CreditCardAmt", "CreditCardAmt", 18, true, true, iColIndex++, false, false);
                AddAmountColumn("ChequeAmt", "ChequeAmt", 18, true, true, iColIndex++, false, false);
                AddAmountColumn("CreditAmt", "CreditAmt", 18, true, true, iColIndex++, false, false);
                AddAmountColumn("FreightAmt", "FreightAmt", 18, true, true, iColIndex++, false, false);
                AddAmountColumn("ExciseAmt", "ExciseAmt", 18, true, true, iColIndex++, false, false);
                AddAmountColumn("OtherAdjAmt", "OtherAdjAmt", 18, true, true, iColIndex++, false, false);
                AddAmountColumn("CashDiscAmt", "CashDiscAmt", 18, true, true, iColIndex++, false, false);
                if (NetValueFlag != "True")
                {
                    AddAmountColumn("ReceivedAmt", "ReceivedAmt", 18, true, true, iColIndex++, false, false);

                }
                AddAmountColumn("TotalAmt", "TotalAmt", 18, true, true, iColIndex++, false, false);
                AddAmountColumn("SchemeDiscAmt", "SchemeDiscAmt", 18, true, true, iColIndex++, false, false);
            }

            // Product layout, independent of NetValueFlag. SrNo is inserted between ID and
            // SeriesID, so SeriesID sits at index 3 here but at 2 in the transaction layout.
            // Amount is the only column given true for the last two flags.
            if (TrnFlag == "Prd")
            {
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, iColIndex++, false);
                AddIDColumn("ID", "ID", 10, false, false, iColIndex++, false);
                AddColumn("SrNo", "SrNo", 20, false, false, DBNull.Value, typeof(long), iColIndex++, false, false);
                AddIDColumn("SeriesID", "SeriesID", 10, false, false, iColIndex++, false);
                AddStringColumn("TranName", "TranName", 20, true, true, iColIndex++, false);
                AddStringColumn("Transaction", "Transaction", 20, true, true, iColIndex++, false);
                AddDateColumn("EntryDate", "EntryDate", 12, true, true, iColIndex++, false);
                AddStringColumn("NameToDisplay", "NameToDisplay", 20, true, true, iColIndex++, false);

                AddStringColumn("Batch", "Batch", 12, true, true, iColIndex++, false);
               

                AddStringColumn("Color", "Color", 12, true, true, iColIndex++, false);
                AddAmountColumn("MRP", "MRP", 12, true, true, iColIndex++, false, false);

                AddStringColumn("Scheme", "Scheme", 12, true, true, iColIndex++, false);
                AddAmountColumn("TradeDisc", "TradeDisc", 12, true, true, iColIndex++, false, false);
                
                // CostRate and PurchaseRate are added only for an admin or an inventory manager.
                // For other users Qty and every later column shift two indexes earlier, so code
                // must not address these columns by fixed position.
                if (objSystemDef.IsAdmin || objSystemDef.IsInventoryManager)
                {
                    AddAmountColumn("CostRate", "CostRate", 12, true, true, iColIndex++, false, false);
                    AddAmountColumn("PurchaseRate", "PurchaseRate", 12, true, true, iColIndex++, false, false);
                    
                }
                AddQtyColumn("Qty", "Qty", 10, true, true, iColIndex++, false, false);
                AddQtyColumn("FreeQty", "FreeQty", 10, true, true, iColIndex++, false, false);
                AddAmountColumn("Rate", "Rate", 10, true, true, iColIndex++, false, false);
                AddAmountColumn("Amount", "Amount", 12, true, true, iColIndex++, true, true);
                AddColumn("Lot", "Lot", 15, true, true, DBNull.Value, typeof(long), iColIndex++, false, false);
                AddIDColumn("FKProdID", "FKProdID", 10, false, false, iColIndex++, false);

                

                AddColumn("IsUniqueIDApplied", "IsUniqueIDApplied", 15, false, false, DBNull.Value, typeof(bool), iColIndex++, false, false);
                AddStringColumn("UniqueID", "UniqueID", 15, false, false, iColIndex++, false);
            }

            // Both financial keys share this layout, and "Fin1" adds only Adjusted Amount at index
            // 6. Indexes are literals instead of iColIndex, which lines up only because the keys
            // are exclusive, so no earlier branch has added columns. A key matching none of the
            // branches leaves only the base columns.
            if (TrnFlag == "Fin" || TrnFlag == "Fin1")
            {
                AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, 0, false);
                AddIDColumn("ID", "ID", 10, false, false, 1, false);
                AddStringColumn("Transaction", "Transaction", 30, true, true, 2, false);
                AddDateColumn("Date", "Date", 18, true, true, 3, false);
                AddStringColumn("Entry No", "Entry No", 30, true, true, 4, false);
                AddAmountColumn("Amount", "Amount", 18, true, true, 5, true, true);

                if (TrnFlag == "Fin1")
                {
                    AddAmountColumn("Adjusted Amount", "Adjusted Amount", 18, true, true, 6, false, false);
                }
            }

        }
    }
}
