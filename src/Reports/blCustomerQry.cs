/*
 * Fetches customer, account and balance query data for reports. It calls stored procedures on the
 * global connection, passing parallel arrays of parameter names and values. Some methods build one
 * DataSet from more than one procedure by adding tables to the set the first call returns, so
 * table positions in the result follow call order. blGetAccQryDtl also changes the fetched data:
 * when results are ordered with 'A', it adds a running balance per account.
 */
namespace BL.Reports {
    using System;
    using System.Data;
    using GeneralClass;
    
    
    internal class blCustomerQry : blBase {
        
        /// <summary>
        /// Returns the Dataset for Loading the Customer Query
        /// </summary>
        /// <param name="CustID"></param>
        /// <param name="FrmDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public System.Data.DataSet blGetCustomerQryDtl(long CustID, System.DateTime FrmDate, System.DateTime ToDate, string CustName, System.Data.DataTable ProductFilter, System.Data.DataTable LocationFilter) {
            DataSet dsReturn = new DataSet();
            // This first call supplies the base DataSet, and its tables come before the two added
            // below. ProductFilter is not passed here; only the product detail call receives it.
            dsReturn = SystemClass.GlobalConnection.GetDataSet("uspGetCustomerQryDtl", new string[] {
                        "CustID",
                        "FrmDate",
                        "ToDate",
                        "CustName",
                        "LocationFilter"}, new object[] {
                        CustID,
                        FrmDate,
                        ToDate,
                        CustName,
                        LocationFilter});
            // This table is appended after the first call's tables. Only this call truncates the
            // dates with .Date, so a FrmDate at 10:30 on a day is sent as midnight of that day.
            // The other two calls send the full date and time.
            dsReturn.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspCustQryProdDtl", new string[] {
                            "CustID",
                            "FrmDate",
                            "ToDate",
                            "CustName",
                            "ProductFilter",
                            "LocationFilter"}, new object[] {
                            CustID,
                            FrmDate.Date,
                            ToDate.Date,
                            CustName,
                            ProductFilter,
                            LocationFilter}));
            // Financial data goes last. Its procedure uses the names CustomerID and FromDate for
            // the same values sent above as CustID and FrmDate.
            dsReturn.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspGetCustomerFinancialData", new string[] {
                            "CustomerID",
                            "FromDate",
                            "ToDate",
                            "LocationFilter"}, new object[] {
                            CustID,
                            FrmDate,
                            ToDate,
                            LocationFilter}));
            return dsReturn;
        }
        
        /// <summary>
        /// Returns the Dataset for Loading Transaction Detail
        /// </summary>
        /// <param name="CustID"></param>
        /// <param name="FrmDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public System.Data.DataSet blGetCustomerQryTrnDtl(string TranAlias, long CustID, System.DateTime FrmDate, System.DateTime ToDate, string CustName) {
            DataSet dsReturn = new DataSet();
            // A single procedure call. TranAlias is passed through unchanged along with the
            // customer and the date range.
            dsReturn = SystemClass.GlobalConnection.GetDataSet("uspGetCustomerQryTrnDetail", new string[] {
                        "TranAlias",
                        "CustID",
                        "FrmDate",
                        "ToDate",
                        "CustName"}, new object[] {
                        TranAlias,
                        CustID,
                        FrmDate,
                        ToDate,
                        CustName});
            return dsReturn;
        }
        
        /// <summary>
        /// Returns the Dataset for Loading Product Transaction Detail
        /// </summary>
        /// <param name="CustID"></param>
        /// <param name="FrmDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public System.Data.DataSet blGetCustomerProdQryTrnDtl(string TranAlias, long CustID, System.DateTime FrmDate, System.DateTime ToDate, string ProdId, string CustName) {
            DataSet dsReturn = new DataSet();
            // An empty ProdId is sent as null rather than as an empty string, and a null ProdId
            // also stays null.
            dsReturn = SystemClass.GlobalConnection.GetDataSet("uspGetCustomerQryProdTrnDetail", new string[] {
                        "TranAlias",
                        "CustID",
                        "FrmDate",
                        "ToDate",
                        "ProdId",
                        "CustName"}, new object[] {
                        TranAlias,
                        CustID,
                        FrmDate,
                        ToDate,
                        ((ProdId == "") ? null : ProdId),
                        CustName});
            return dsReturn;
        }
        
        /// <summary>
        /// Returns the Dataset for Loading the Account Query
        /// </summary>
        /// <param name="AccID">i.e., 0</param>
        /// <param name="FrmDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public System.Data.DataSet blGetAccQryDtl(long AccID, string NarFilter, System.Data.DataTable VoucherTID, string FrmVoucherNo, string ToVoucherNo, object FrmDate, object ToDate, decimal FrmDebitAmt, decimal ToDebitAmt, decimal FrmCreditAmt, decimal ToCreditAmt, string Narration, char OrderBy, long FKLocationID, string VoucherSeries) {

            DataSet dsReturn = new DataSet();
            // The VoucherTID table is sent under the parameter name FKSeriesID. FrmDate and ToDate
            // are plain objects, so the caller decides exactly what value reaches the procedure.
            dsReturn = SystemClass.GlobalConnection.GetDataSet("uspGetAccQryDtl",
                                                                new string[] { "AccID", "NarFilter", "FKSeriesID", "FrmVoucherNo", 
                                                                "ToVoucherNo", "FrmDate", "ToDate","FrmDebitAmt",
                                                                "ToDebitAmt","FrmCreditAmt","ToCreditAmt","Narration","OrderBy","FKLocationID","VoucherSeries"},
                                                                new object[] { AccID, NarFilter, VoucherTID, FrmVoucherNo,
                                                                ToVoucherNo, FrmDate, ToDate,FrmDebitAmt,
                                                                ToDebitAmt,FrmCreditAmt,ToCreditAmt,Narration,OrderBy,FKLocationID,VoucherSeries});
            // Running balances are added only when OrderBy is 'A' and the first table has rows.
            // With any other order, or an empty result, the set is returned as fetched.
            if(OrderBy=='A' & dsReturn.Tables.Count>0 &&  dsReturn.Tables[0].Rows.Count>0)
            {
                dsReturn.Tables[0].Columns.Add("Balance",typeof(decimal));
                dsReturn.Tables[0].Columns.Add("BalanceType", typeof(string));
                // Both values start at zero, so the first row begins a fresh balance.
                decimal dcmlVal = 0;
                long lngAccID = 0;
                foreach(DataRow drBalance in dsReturn.Tables[0].Rows)
                {
                    // The balance restarts whenever the account ID differs from the previous
                    // row's. It is therefore a per-account balance only if the procedure returns
                    // each account's rows together.
                    if(BrironexConvert.ToInt64(drBalance["FKAccountID"])!=lngAccID)
                    {
                        dcmlVal=0;
                        lngAccID = BrironexConvert.ToInt64(drBalance["FKAccountID"]);
                    }
                    // Credits add and debits subtract. Example: an account's rows Dr 100 and then
                    // Cr 30 give a running value of -100 and then -70.
                    dcmlVal= dcmlVal + (-1) * BrironexConvert.ToDecimal(drBalance["Amount Dr"]) + BrironexConvert.ToDecimal(drBalance["Amount Cr"]);
                    // A negative running value is stored as its absolute amount marked Dr; zero or
                    // positive is marked Cr. Continuing the example, -100 becomes 100 Dr and -70
                    // becomes 70 Dr.
                    if (dcmlVal < 0)
                    {
                        drBalance["Balancetype"] = "Dr";
                        drBalance["Balance"] =(-1) *dcmlVal;
                    }
                    else
                    {
                        drBalance["BalanceType"] = "Cr";
                        drBalance["Balance"] = dcmlVal;
                    }


                }
            }

            return dsReturn;
        }
        
        /// <summary>
        /// Returns the Dataset for Loading the Account Query
        /// </summary>
        /// <param name="AccID">i.e., 0</param>
        /// <returns></returns>
        public DataSet blGetAccBalDtl(DataTable AccID, string FrmFilter, string ToFilter, decimal FrmOpDebitAmt, decimal ToOpDebitAmt, decimal FrmOpCreditAmt, decimal ToOpCreditAmt, decimal FrmCurDebitAmt, decimal ToCurDebitAmt, decimal FrmCurCreditAmt, decimal ToCurCreditAmt, long FKLocationID) {
            
            DataSet dsReturn = new DataSet();
            // AccID here is a table of account IDs, passed whole to the procedure. It goes with
            // the opening and current debit and credit amount ranges and the location, and the
            // result is returned as fetched.
            dsReturn = SystemClass.GlobalConnection.GetDataSet("uspGetAccBalanceDtl",
                                                                new string[] { "AccID", "FrmFilter", "ToFilter", 
                                                                "FrmOpDebitAmt", "ToOpDebitAmt","FrmOpCreditAmt","ToOpCreditAmt" ,
                                                                "FrmCurDebitAmt","ToCurDebitAmt","FrmCurCreditAmt","ToCurCreditAmt","FKLocationID"},
                                                                new object[] { AccID, FrmFilter, ToFilter, 
                                                                FrmOpDebitAmt,ToOpDebitAmt, FrmOpCreditAmt,ToOpCreditAmt,
                                                                FrmCurDebitAmt,ToCurDebitAmt,FrmCurCreditAmt,ToCurCreditAmt,FKLocationID});
            return dsReturn;
        }
        
        /// <summary>
        /// Returns the Dataset for Loading the Customer Query
        /// </summary>
        /// <param name="CustID"></param>
        /// <returns></returns>
        public System.Data.DataSet blGetWalkCustomerDtl(long CustID, string CustName) {
            DataSet dsReturn = new DataSet();
            // Fetches walk-in customer detail by ID and name in one call.
            dsReturn = SystemClass.GlobalConnection.GetDataSet("uspGetWalkinCustDetail", new string[] {
                        "CustID",
                        "CustName"}, new object[] {
                        CustID,
                        CustName});
            return dsReturn;
        }

        public DataSet blGetMonthDateWiseDtl(long CustID, DateTime FromDate, DateTime ToDate, string FlagType, string strMonth)
        {
            DataSet dsGet = new DataSet();
            // An empty strMonth selects the month-wise procedure. Any other value, null included,
            // selects the date-wise procedure and is passed on as Strmonth.
            if (strMonth == "")
            {
                dsGet = SystemClass.GlobalConnection.GetDataSet("uspSaleCustMonthWise", new string[] {"CustomerID","FromDate","ToDate", "FlagType"}, new object[] { CustID,FromDate,ToDate, FlagType });
            }
            else
            {
                dsGet = SystemClass.GlobalConnection.GetDataSet("uspSaleCustDateWise", new string[] {"CustomerID","FromDate","ToDate", "FlagType", "Strmonth"}, new object[] { CustID, FromDate, ToDate, FlagType, strMonth });
            }
            return dsGet;
        }
        
        public DataSet blGetSaleCustomerDetailWise(long CustID, string FlagType, DateTime FromDate, DateTime ToDate)
        {
            DataSet dsGet = new DataSet();            
            // The parameter order differs from blGetMonthDateWiseDtl: FlagType comes before the
            // dates here.
            dsGet = SystemClass.GlobalConnection.GetDataSet("uspSaleCustomerDetailWise", new string[] { "CustomerID", "FlagType", "FromDate", "ToDate" }, new object[] { CustID, FlagType, FromDate, ToDate });                        
            return dsGet;
        }
    }
}
