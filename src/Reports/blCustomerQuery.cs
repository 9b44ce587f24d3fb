/*
 * Gathers the data for a customer query screen and several related drill-down lookups. Unlike the
 * other report classes shown, its constructors set no GetDataSP. Instead, each method calls
 * GlobalConnection.GetDataSet or GetDataTable directly, passing a procedure name, name and value
 * arrays matched by position, and ConnectionString. blViewData assembles one DataSet from four
 * procedure calls, the other data methods each return one procedure's DataSet, and SetColumnList
 * picks the grid columns by tab name.
 */
using System;
using System.Data;

using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    class blCustomerQuery : blReports
    {
        public blCustomerQuery()
        {
        }

        public blCustomerQuery(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        public DataSet blViewData(long CustID, DateTime FrmDate, DateTime ToDate, string CustName, DataTable ProductFilter, DataTable LocationFilter, long PostingAcID)
        {
            DataSet ds = new DataSet();
            // Single quotes are doubled before use, so O'Neil is sent as O''Neil. The doubled name
            // goes to the main, product and walk-in calls; the financial call takes no name.
            CustName = CustName.Replace("'", "''");
            string[] ParamName = {"CustID", "FrmDate", "ToDate", "CustName", "LocationFilter", "PostingAcID" };
            object[] ParamValue = {CustID, FrmDate, ToDate, CustName, LocationFilter, PostingAcID };
            // This first call provides the base DataSet. The three tables fetched afterwards are
            // added to it under the names ProdDtl, FinancialData and WalkinCustDetail.
            ds = GlobalConnection.GetDataSet("uspGetCustomerQryDtl", ParamName, ParamValue, ConnectionString);

            // Only this product call receives ProductFilter. It also gets FrmDate.Date and
            // ToDate.Date, so time of day is dropped here, while the other calls pass the dates as
            // given.
            string[] strParamNames = { "CustID", "FrmDate", "ToDate", "CustName", "ProductFilter", "LocationFilter", "PostingAcID" };
            object[] objParamValue = { CustID, FrmDate.Date, ToDate.Date, CustName, ProductFilter, LocationFilter, PostingAcID };
            DataTable dtProduct = GlobalConnection.GetDataTable("uspCustQryProdDtl", strParamNames, objParamValue, ConnectionString);
            dtProduct.TableName = "ProdDtl";
            // DataSet.Tables.Add rejects a table whose name already exists in the set. Each added
            // name must therefore differ from the others and from any table the first procedure
            // returned.
            ds.Tables.Add(dtProduct);


            // This procedure's parameters are named CustomerID and FromDate rather than CustID and
            // FrmDate, so its name array has its own spelling.
            string[] strParamName = { "CustomerID", "FromDate", "ToDate", "LocationFilter", "PostingAcID" };
            object[] objParamNameValue = { CustID, FrmDate, ToDate, LocationFilter, PostingAcID};
            DataTable dtFinancialData = GlobalConnection.GetDataTable("uspGetCustomerFinancialData", strParamName, objParamNameValue, ConnectionString);
            dtFinancialData.TableName = "FinancialData";
            ds.Tables.Add(dtFinancialData);

            string[] strCrit = { "CustID", "CustName", "PostingAcID" };
            object[] objValue = { CustID, CustName, PostingAcID };
            DataTable dtCustDetail = GlobalConnection.GetDataTable("uspGetWalkinCustDetail", strCrit, objValue, ConnectionString);
            dtCustDetail.TableName = "WalkinCustDetail";
            ds.Tables.Add(dtCustDetail);
            return ds;
        }

        /// <summary>
        /// Sends TranAlias, the customer, the date range and CustName to
        /// uspGetCustomerQryTrnDetail. Here the name is passed as given, without the quote doubling
        /// done in blViewData.
        /// </summary>
        public DataSet blGetCustomerQryTrnDtl(string TranAlias, long CustID, DateTime FrmDate, DateTime ToDate, string CustName)
        {
            DataSet ds = new DataSet();
            string[] ParamName = { "TranAlias", "CustID", "FrmDate",  "ToDate", "CustName" };
            object[] ParamValue = {TranAlias, CustID, FrmDate, ToDate, CustName};
            ds = GlobalConnection.GetDataSet("uspGetCustomerQryTrnDetail", ParamName, ParamValue, ConnectionString);
            return ds;
        }

        public DataSet blGetCustomerProdQryTrnDtl(string TranAlias, long CustID, DateTime FrmDate, DateTime ToDate, string ProdId, string CustName)
        {
            DataSet ds = new DataSet();
            string[] ParamName = { "TranAlias", "CustID", "FrmDate", "ToDate", "ProdId", "CustName" };
            // An empty ProdId is sent as null instead of an empty string; any other value,
            // whitespace included, goes through unchanged.
            object[] ParamValue = { TranAlias, CustID, FrmDate, ToDate, (ProdId == "" ? null : ProdId), CustName };
            ds = GlobalConnection.GetDataSet("uspGetCustomerQryProdTrnDetail", ParamName, ParamValue, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Calls uspGetAccQryDtl directly, the same procedure blAccountTransaction names in
        /// GetDataSP. Because names pair with values by position, the VoucherTID string is sent
        /// under the name FKSeriesID.
        /// </summary>
        public DataSet blGetAccQryDtl(long AccID, string NarFilter, string VoucherTID, string FrmVoucherNo, string ToVoucherNo, object FrmDate, object ToDate, decimal FrmDebitAmt, decimal ToDebitAmt, decimal FrmCreditAmt, decimal ToCreditAmt, string Narration, char OrderBy, long FKLocationID, string VoucherSeries)
        {
            DataSet ds = new DataSet();
            string[] ParamName = { "AccID", "NarFilter", "FKSeriesID", "FrmVoucherNo", "ToVoucherNo", "FrmDate", "ToDate", "FrmDebitAmt", "ToDebitAmt", "FrmCreditAmt", "ToCreditAmt", "Narration", "OrderBy", "FKLocationID", "VoucherSeries" };
            object[] ParamValue = { AccID, NarFilter, VoucherTID, FrmVoucherNo, ToVoucherNo, FrmDate, ToDate, FrmDebitAmt, ToDebitAmt, FrmCreditAmt, ToCreditAmt, Narration, OrderBy, FKLocationID, VoucherSeries };
            ds = GlobalConnection.GetDataSet("uspGetAccQryDtl", ParamName, ParamValue, ConnectionString);
            // Same running balance as blAccountTransaction.blViewData. On OrderBy 'A', each row
            // adds Cr minus Dr to a total that resets when FKAccountID changes, and the total is
            // shown as an absolute Balance marked Dr when negative and Cr otherwise. For example,
            // Cr 50 then Dr 80 on one account gives 50 Cr, then 30 Dr.
            if (OrderBy == 'A' & ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                ds.Tables[0].Columns.Add("Balance", typeof(decimal));
                ds.Tables[0].Columns.Add("BalanceType", typeof(string));
                decimal Bal = 0;
                long AccId = 0;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (BrironexConvert.ToInt64(dr["FKAccountID"]) != AccId)
                    {
                        Bal = 0;
                        AccId = BrironexConvert.ToInt64(dr["FKAccountID"]);
                    }
                    Bal = Bal + (-1 * BrironexConvert.ToDecimal(dr["Amount Dr"])) + BrironexConvert.ToDecimal(dr["Amount Cr"]);
                    if (Bal < 0)
                    {
                        // "Balancetype" resolves to the BalanceType column because DataTable name
                        // lookup falls back to a case-insensitive match.
                        dr["Balancetype"] = "Dr";
                        dr["Balance"] = -1 * Bal;
                    }
                    else
                    {
                        dr["BalanceType"] = "Cr";
                        dr["Balance"] = Bal;
                    }
                }
            }
            return ds;
        }

        /// <summary>
        /// Same procedure and the same 12 positional parameters as blAccountBal.blViewData, called
        /// without going through GetDataSP.
        /// </summary>
        public DataSet blGetAccBalDtl(DataTable AccID, string FrmFilter, string ToFilter, decimal FrmOpDebitAmt,
            decimal ToOpDebitAmt,
            decimal FrmOpCreditAmt,
            decimal ToOpCreditAmt,
            decimal FrmCurDebitAmt,
            decimal ToCurDebitAmt,
            decimal FrmCurCreditAmt,
            decimal ToCurCreditAmt,
            long FKLocationID)
        {
            DataSet ds = new DataSet();
            string[] ParamName = { "AccID", "FrmFilter", "ToFilter", "FrmOpDebitAmt", "ToOpDebitAmt", "FrmOpCreditAmt", "ToOpCreditAmt", "FrmCurDebitAmt", "ToCurDebitAmt", "FrmCurCreditAmt", "ToCurCreditAmt", "FKLocationID" };
            object[] ParamValue = { AccID, FrmFilter, ToFilter, FrmOpDebitAmt, ToOpDebitAmt, FrmOpCreditAmt, ToOpCreditAmt, FrmCurDebitAmt, ToCurDebitAmt, FrmCurCreditAmt, ToCurCreditAmt, FKLocationID };
            ds = GlobalConnection.GetDataSet("uspGetAccBalanceDtl", ParamName, ParamValue, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Runs the same walk-in procedure as the last step of blViewData. Here its result is
        /// returned as its own DataSet, with CustName passed as given.
        /// </summary>
        public DataSet blGetWalkCustomerDtl(long CustID, string CustName, long PostingAcID)
        {
            DataSet ds = new DataSet();
            string[] ParamName = { "CustID", "CustName", "PostingAcID" };
            object[] ParamValue = { CustID, CustName, PostingAcID };
            ds = GlobalConnection.GetDataSet("uspGetWalkinCustDetail", ParamName, ParamValue, ConnectionString);
            return ds;
        }

        public DataSet blGetMonthDateWiseDtl(long CustID, DateTime FromDate, DateTime ToDate, string FlagType, string strMonth)
        {
            DataSet ds = new DataSet();
            // An empty strMonth selects the month-wise procedure with four parameters. Any other
            // value, null included since null does not equal "", selects the date-wise procedure
            // and is sent as Strmonth.
            if(strMonth=="")
            {
                string[] strParamName = { "CustomerID", "FromDate", "ToDate", "FlagType" };
                object[] objParamValue = { CustID, FromDate, ToDate, FlagType };
                ds = GlobalConnection.GetDataSet("uspSaleCustMonthWise", strParamName, objParamValue, ConnectionString);
            }
            else
            {
                string[] strParamName = { "CustomerID", "FromDate", "ToDate", "FlagType", "Strmonth" };
                object[] objParamValue = { CustID, FromDate, ToDate, FlagType, strMonth };
                ds = GlobalConnection.GetDataSet("uspSaleCustDateWise", strParamName, objParamValue, ConnectionString);
            }
            
            return ds;
        }
        public DataSet blGetSaleCustomerDetailWise(long CustID, string FlagType, DateTime FromDate, DateTime ToDate)
        {
            DataSet ds = new DataSet();
            string[] strParamName = { "CustomerID", "FlagType", "FromDate", "ToDate" };
            object[] objParamValue = { CustID, FlagType, FromDate, ToDate };
            ds = GlobalConnection.GetDataSet("uspSaleCustomerDetailWise", strParamName, objParamValue, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Runs the one-argument base SetColumnList, then adds the column set for the tab named by
        /// TabName. Tab names are compared exactly, case included, so an unmatched name adds
        /// nothing beyond the base columns. At most one block matches, so each tab's layout counts
        /// positions from i = 0.
        /// </summary>
        public override void SetColumnList(string ReportFlag, string TabName)
        {
            base.SetColumnList(ReportFlag);
            int i = 0;
            if (TabName == "tcpTransactionDetail")
            {
                AddStringColumn("Transaction", "Transaction", 30, true, true, i++, DBNull.Value);//0
                AddStringColumn("TranAlias", "TranAlias", 18, true, true, i++, DBNull.Value);//1
                AddColumn("Freequency", "Frequency", 18, true, true,  DBNull.Value, typeof(long), 2);//2
                AddAmountColumn("Amount", "Amount", 18, true, true, i++, true, true, 'y');//3
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, i++, true, true, 'y');//4
                AddAmountColumn("AdjAmt", "AdjAmt", 18, true, true, i++, true, true, 'y');//5
                AddColumn("order", "order", 10, false, false, DBNull.Value, typeof(long), i++);
            }
            if (TabName == "tcpProductDetail")
            {
                AddColumn("Select", "Select", 10, true, true, DBNull.Value, typeof(bool), i++);
                // i is passed by ref, so AddProductColumns places its columns from the current
                // position. The quantity and amount columns below continue from wherever it leaves
                // i.
                AddProductColumns(ref i, true, false);
                // Each sales quantity column is followed by its amount, in the order invoice,
                // return, replacement and credit note.
                AddQtyColumn("SalesInvQty", "Invoice Qty", 10, true, true, i++, true, true, 'y');//7
                AddAmountColumn("SalesInvAmt", "Invoice Amt", 18, true, true, i++, true, true, 'y');//8
                AddQtyColumn("SalesRtnQty", "SalesRtnQty", 10, true, true, i++, true, true, 'y');//9
                AddAmountColumn("SalesRtnAmt", "Return Amt", 18, true, true, i++, true, true, 'y');//10
                AddQtyColumn("SalesReplQty", "Replacement Qty", 10, true, true, i++, true, true, 'y');//11
                AddAmountColumn("SalesReplAmt", "SalesReplAmt", 18, true, true, i++, true, true, 'y');//12
                AddQtyColumn("SalesCrNoteQty", "CrNote Qty", 10, true, true, i++, true, true, 'y');//13
                AddAmountColumn("SalesCrNoteAmt", "CrNote Amt", 18, true, true, i++, true, true, 'y');//14
                AddColumn("IsVirtual", "IsVirtual", 12, false, false, DBNull.Value, typeof(bool), i++);//15
            }
            // This tab name starts with tcb, unlike the tcp prefix of the other three. The Tran
            // column here has an empty caption.
            if (TabName == "tcbFinancialDetail")
            {
                AddStringColumn("Tran", "", 20, true, true, i++, DBNull.Value);//0
                AddAmountColumn("Debit", "Debit", 18, true, true, i++, true, true, 'y');//1
                AddAmountColumn("Credit", "Credit", 18, true, true, i++, true, true, 'y');//2
                AddColumn("Order", "Order", 10, false, false, DBNull.Value, typeof(int), i++);
            }
            if (TabName == "tcpCustomerDetail")
            {
                AddColumn("Select", "Select", 10, false, false, DBNull.Value, typeof(bool), i++);
                AddStringColumn("Customer", "Customer", 30, true, true, i++, 'x');//0
                AddStringColumn("Alias", "Alias", 15, true, true, i++, DBNull.Value);//1
                AddStringColumn("Address", "Address", 18, true, true, i++, DBNull.Value);//2
                AddStringColumn("Phone", "Phone", 18, true, true, i++, DBNull.Value);//3
                AddStringColumn("Mobile", "Mobile", 18, true, true, i++, DBNull.Value);//4
                AddStringColumn("Fax", "Fax", 18, true, true, i++, DBNull.Value);//5
                AddStringColumn("Email", "Email", 18, true, true, i++, DBNull.Value);//6
                AddStringColumn("Website", "Website", 18, true, true, i++, DBNull.Value);//7
                AddDateColumn("DOB", "DOB", 18, true, true, i++, DBNull.Value);//8
                AddDateColumn("DOW", "DOW", 18, true, true, i++, DBNull.Value);//9
                AddStringColumn("Station", "Station", 18, true, true, i++, 'x');//10
                AddStringColumn("Region", "Region", 18, true, true, i++, 'x');//11
                AddStringColumn("Area", "Area", 18, true, true, i++, 'x');//12
                AddStringColumn("Locality", "Locality", 18, true, true, i++, 'x');//13
            }
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // Four controls are declared, and ParamCount is set to 7, the number of arguments
            // blViewData takes. Customer and Account pass 0 as the seventh argument, where
            // DateRange and Product repeat their sequence numbers.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 1, "Date Range", 100, 100, true, null, 0);
            AddParam("Customer", "cboCustomer", typeof(long), "rtabHome", "rgb1", 2, 0, "Customer", 75, 250, true, null, 0);
            AddParam("Account", "cboAccount", typeof(long), "rtabHome", "rgb1", 3, 0, "Posting A/c", 75, 250, true, null, 0);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb3", 4, 4, "Product", 90, 90, true, null, 0);
            ParamCount = 7;
        }

    }
}
