/*
 * Defines the column layout and filter parameters for a transaction check list report built on
 * blReports. SetColumnList first calls the base class, then adds five leading columns common to
 * every tab, then a block chosen by the TabName code, then two trailing status columns. Each
 * column receives the next value of a running counter, so the place of a call fixes its index.
 * SetParamList likewise calls the base first and then registers a date range, the transaction and
 * series filters and two sort direction buttons. Both overrides add to what the base call has
 * already set up, so that call comes before any additions.
 */
using SystemClass;

namespace BL.Reports
{
    class blCheckList: blReports
    {
        public blCheckList()
        { }
        /// <summary>
        /// Passes the connection string, system definition and return types straight to the
        /// blReports constructor and adds nothing of its own.
        /// </summary>
        public blCheckList(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        { }

        /// <summary>
        /// Builds the grid columns for one tab of the check list. TabName is compared by exact,
        /// case-sensitive string equality, so a code in a different case or with spaces matches no
        /// branch and falls through to the common columns only.
        /// </summary>
        public override void SetColumnList(string ReportFlag,string TabName) 
        {
            base.SetColumnList(ReportFlag, TabName);
            // Toggle is passed post-incremented to every Add call, so columns are numbered 0, 1, 2
            // and so on in the order the calls run; moving a call shifts its number and the number
            // of every column after it.
            int Toggle = 0;
            // The two key columns take positions 0 and 1 and pass true as their final argument, as
            // TrnStatus and DraftMode do at the end.
            AddIDColumn("PKID", "PKID", 10, false, false, Toggle++, true);
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, Toggle++, true);
            // Series, entry number and entry date follow at positions 2 to 4 for every tab, with
            // the two booleans after the width set to true, where the key columns pass false.
            AddStringColumn("Series", "Series", 8, true, true, Toggle++, System.DBNull.Value, false);
            AddStringColumn("EntryNo", "No", 10, true, true, Toggle++, "x", false);
            AddDateColumn("EntryDate", "Date", 15, true, true, Toggle++, "x", false);

            // For SINV the customer block carries the full split into cash, credit, cheque and
            // card amounts before net and tax; with the five common columns this puts TrnStatus at
            // 13 and DraftMode at 14.
            if (TabName == "SINV")
            {
                AddStringColumn("Customer", "Customer", 40, true, true, Toggle++, System.DBNull.Value, false);
                // Alias is added with both booleans after the width false in every branch where it
                // appears, unlike the customer or vendor name beside it.
                AddStringColumn("Alias", "Aias", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("CashAmt", "Received Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("CreditAmt", "Credit Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("ChequeAmt", "Cheque Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("CreditCardAmt", "Credit Card Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("TaxAmt", "TaxAmt", 12, true, true, Toggle++, true, true, "y", false);
            }
            else if (TabName == "SGRN" || TabName == "SPSL")
            {
                AddStringColumn("Customer", "Customer", 40, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Alias", "Aias", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("CashAmt", "Received Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("TaxAmt", "TaxAmt", 12, true, true, Toggle++, true, true, "y", false);
            }
            else if (TabName == "SORD" || TabName == "SCRN" || TabName == "SDRN" || TabName == "SRTN")
            {
                AddStringColumn("Customer", "Customer", 40, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Alias", "Aias", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("TaxAmt", "TaxAmt", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("CashAmt", "Received Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("CreditAmt", "Credit Amount", 12, true, true, Toggle++, true, true, "y", false);
            }
            else if (TabName == "PINV")
            {
                AddStringColumn("GRNo", "Ref No", 10, true, true, Toggle++, "x", false);
                AddDateColumn("GRDate", "Ref Date", 15, true, true, Toggle++, "x", false);
                AddAmountColumn("VendorInvAmt", "Bill Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddStringColumn("Vendor", "Vendor", 40, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Alias", "Aias", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("CashAmt", "Received Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("CreditAmt", "Credit Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("ChequeAmt", "Cheque Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("CreditCardAmt", "Credit Card Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("TaxAmt", "TaxAmt", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("Balance", "Balance", 12, true, true, Toggle++, true, true, "y", false);
            }
            else if (TabName == "PPSL" || TabName == "PGRN")
            {
                AddStringColumn("VendorInvNo", "Ref No", 10, true, true, Toggle++, "x", false);
                AddDateColumn("VendorInvDate", "Ref Date", 15, true, true, Toggle++, "x", false);
                AddAmountColumn("VendorInvAmt", "Bill Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddStringColumn("Vendor", "Vendor", 40, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Alias", "Aias", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("CashAmt", "Received Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("TaxAmt", "TaxAmt", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("Balance", "Balance", 12, true, true, Toggle++, true, true, "y", false);
            }
            else if (TabName == "PORD")
            {
                AddStringColumn("Vendor", "Vendor", 40, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Alias", "Aias", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Station", "Station", 30, true, true, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("TaxAmt", "TaxAmt", 12, true, true, Toggle++, true, true, "y", false);
            }
            else if (TabName == "PYMT")
            {
                AddStringColumn("VendorRcptNo", "Ref No", 10, true, true, Toggle++, "x", false);
                AddDateColumn("VendorRcptDate", "Ref Date", 15, true, true, Toggle++, "x", false);
                AddStringColumn("Vendor", "Vendor", 50, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Alias", "Aias", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("CashAmt", "Received Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("ChequeAmt", "Cheque Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddStringColumn("ChequeNo", "Cheque No", 15, true, true, Toggle++, System.DBNull.Value, false);
                AddDateColumn("ChequeDate", "Cheque Date", 15, true, true, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("CreditCardAmt", "Credit Card Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddStringColumn("CreditCardNo", "Card No", 15, true, true, Toggle++, System.DBNull.Value, false);
                AddDateColumn("CreditCardDate", "Card Date", 15, true, true, Toggle++, System.DBNull.Value, false);
                // Station here passes false then true for the two booleans after the width, where
                // most columns pass true twice.
                AddStringColumn("Station", "Station", 15, false, true, Toggle++, System.DBNull.Value, false);
            }
            else if (TabName == "PCRN" || TabName == "PDRN" || TabName == "PRTN")
            {
                AddStringColumn("RefNo", "Ref No", 10, true, true, Toggle++, "x", false);
                AddDateColumn("RefDate", "Ref Date", 15, true, true, Toggle++, "x", false);
                AddAmountColumn("VendorInvAmt", "Bill Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddStringColumn("Vendor", "Vendor", 40, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Alias", "Aias", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("NetAmt", "NetAmt", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("TaxAmt", "TaxAmt", 12, true, true, Toggle++, true, true, "y", false);
            }
            else if (TabName == "RCPT")
            {
                AddStringColumn("Customer", "Customer", 50, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Alias", "Aias", 20, false, false, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("CashAmt", "Received Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("ChequeAmt", "Cheque Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddStringColumn("Bank", "Bank", 50, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("ChequeNo", "Cheque No", 10, true, true, Toggle++, System.DBNull.Value, false);
                AddDateColumn("ChequeDate", "Cheque Date", 15, true, true, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("CreditCardAmt", "Credit Card Amount", 12, true, true, Toggle++, true, true, "y", false);
                AddStringColumn("CreditCardNo", "Card No", 15, true, true, Toggle++, System.DBNull.Value, false);
                AddDateColumn("CreditCardDate", "Card Date", 15, true, true, Toggle++, System.DBNull.Value, false);
                AddAmountColumn("Rebate", "Rebate", 12, true, true, Toggle++, true, true, "y", false);
                AddAmountColumn("Interest", "Interest", 12, true, true, Toggle++, true, true, "y", false);
                AddStringColumn("Station", "Station", 15, false, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("RefNo", "Ref No", 10, false, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("RefDate", "Ref Date", 10, false, true, Toggle++, System.DBNull.Value, false);
            }
            else if (TabName == "RCPH")
            {
                AddStringColumn("CustSelectionBy", "Customer Selection By", 50, true, true, Toggle++, System.DBNull.Value, false); 
            }
            else if (TabName == "CHDP")
            {
                AddStringColumn("GRNo", "Ref No", 10, true, true, Toggle++, "x", false);
                AddDateColumn("GRDate", "Ref Date", 15, true, true, Toggle++, "x", false);
                AddStringColumn("PostingAccount", "Posting Account", 50, true, true, Toggle++, System.DBNull.Value, false);
                AddDateColumn("ChequeDate", "Cheque Date", 15, true, true, Toggle++, System.DBNull.Value, false); 
            }
            else if (TabName == "PJ_I" || TabName == "PJ_R")
            {
                AddStringColumn("GRNo", "Ref No", 10, true, true, Toggle++, "x", false);
                AddDateColumn("GRDate", "Ref Date", 15, true, true, Toggle++, "x", false);
                AddStringColumn("Vendor", "Vendor", 40, true, true, Toggle++, System.DBNull.Value, false);
                AddStringColumn("Alias", "Aias", 20, false, false, Toggle++, System.DBNull.Value, false);
            }
            else if (TabName == "V_JR" || TabName == "V_CT" || TabName == "V_PY" || TabName == "V_RC")
            {
                AddAmountColumn("VoucherAmt", "Voucher Amount", 12, true, true, Toggle++, true, true, "y", false);
            }
            // These two columns are added after whichever branch ran; when TabName matches none
            // they take positions 5 and 6, straight after the common columns.
            AddStringColumn("TrnStatus", "TrnStatus", 10, false, false, Toggle++, "x", true);
            AddStringColumn("DraftMode", "DraftMode", 10, false, false, Toggle++, "x", true);
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList( ReportFlag);
            // The date range is given an empty group name, while Transaction and Series share rgb1
            // and the two sort buttons share rgb2.
            AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1, 1, "Date Range", 0, 0, true,null,0);
            AddParam("Transaction", "btnTransactionFilter", typeof(string), "rtabHome", "rgb1", 2, 4, "Transaction",100,100, true,null,0);
            AddParam("Series", "btnSeriesFilter", typeof(string), "rtabHome", "rgb1", 3, 0, "Series",100,100,true,null,0);
            // Descending and Ascending are both bool parameters with the RadioButton control in
            // the same group, rgb2.
            AddParam("Descending", "RadioButton", typeof(bool), "rtabHome", "rgb2", 4, 5, "Descending", 100, 100, true, null, 0);
            AddParam("Ascending", "RadioButton", typeof(bool), "rtabHome", "rgb2", 5, 6, "Ascending", 100, 100, true, null, 0);
            
            // ParamCount is assigned a literal here and is not computed from the AddParam calls
            // above.
            ParamCount = 7;
        }
    }
}
