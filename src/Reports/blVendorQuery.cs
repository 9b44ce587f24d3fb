/*
 * Gathers vendor data for a tabbed view. blViewData calls four stored procedures directly through
 * GlobalConnection and merges the results into one DataSet, naming the added tables ProdDtl,
 * FinancialData and VendorList. The other query methods fetch detail for a transaction, for a
 * product, month-wise or date-wise breakdowns, and detail-wise purchases. SetColumnList takes a
 * tab name alongside ReportFlag and builds only that tab's columns, so each tab needs its own
 * call. No constructor sets GetDataSP, and every query here names its procedure explicitly.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Reports
{
	class blVendorQuery : blReports
	{
		public blVendorQuery()
		{
		}

		public blVendorQuery(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
        : base(ConnectionString,  objSystemDef, objReturnTypes)
        {


        }

		/// <summary>
		/// The first result becomes the DataSet, and later tables are appended under fixed names;
		/// DataSet.Tables.Add throws if a table of the same name is already present. Only the
		/// product query receives strFilterProduct. Every query except the vendor list gets the
		/// date range and FilterLocation.
		/// </summary>
		public DataSet blViewData(Int64 VendorID, DateTime FrmDate, DateTime ToDate, bool IsVirtual,DataTable strFilterProduct,DataTable FilterLocation)
		{

			DataSet DS = new DataSet();

			string[] ParmName = { "VendorID", "FrmDate", "ToDate", "FilterLocation" };
			object[] param = { VendorID, FrmDate, ToDate, FilterLocation};
			DS = SystemClass.GlobalConnection.GetDataSet("uspGetVendorQryDtl", ParmName, param, ConnectionString);

            string[] ParmName1 = { "VendorID", "FrmDate", "ToDate", "ProductFilter", "FilterLocation" };
            object[] param1 = { VendorID, FrmDate, ToDate, strFilterProduct ,FilterLocation};
            DataTable dt2 = SystemClass.GlobalConnection.GetDataTable("uspVendorQryProdDtl", ParmName1, param1, ConnectionString);
            dt2.TableName = "ProdDtl";
            DS.Tables.Add(dt2);

            // This procedure takes the start date under the name FromDate rather than FrmDate, so
            // the name must stay as written.
            string[] ParmName2 = { "VendorID", "FromDate", "ToDate" ,"FilterLocation"};
            object[] param2 = { VendorID, FrmDate, ToDate,FilterLocation };
            DataTable dt3 = SystemClass.GlobalConnection.GetDataTable("uspGetVendorFinancialData", ParmName2, param2, ConnectionString);
            dt3.TableName = "FinancialData";
            DS.Tables.Add(dt3);

            // The vendor's own record is fetched by passing VendorID under the name PKID.
            string[] ParmName3 = { "PKID" };
            object[] param3 = { VendorID };
            DataTable dt4 = SystemClass.GlobalConnection.GetDataTable("uspGetVendorList", ParmName3, param3, ConnectionString);
            dt4.TableName = "VendorList";
            DS.Tables.Add(dt4);

			return DS;
		}


		public DataSet blGetVendorQryTrnDtl(string TranName, Int64 VendorID, DateTime FrmDate, DateTime ToDate)
		{

			string[] ParmName = { "TranName", "VendorID", "FrmDate", "ToDate" };
			object[] param = { TranName, VendorID, FrmDate, ToDate };
			return SystemClass.GlobalConnection.GetDataSet("uspGetVendorQryTrnDetail", ParmName, param, ConnectionString);
		}

		/// <summary>
		/// TranName is sent under the name TranAlias, and an empty ProdId becomes null rather than
		/// an empty string.
		/// </summary>
		public DataSet blGetVendorProdQryTrnDtl(string TranName, Int64 VendorID, DateTime FrmDate, DateTime ToDate,string ProdId)
		{

			string[] ParmName = { "TranAlias", "VendorID", "FrmDate", "ToDate","ProdId" };
            object[] param = { TranName, VendorID, FrmDate, ToDate, ProdId == "" ? null : ProdId };
            return SystemClass.GlobalConnection.GetDataSet("uspGetVendorQryProdTrnDetail", ParmName, param, ConnectionString);
		}

        /// <summary>
        /// An empty strMonth selects uspPurchaseVendMonthWise with four parameters. Any other value
        /// selects uspPurchaseVendDateWise and passes it as Strmonth; that includes null, since
        /// null does not equal "".
        /// </summary>
        public DataSet blGetMonthDateWiseDtl(Int64 VendorID, DateTime FromDate, DateTime ToDate, string FlagType, string strMonth)
        {
            if (strMonth == "")
            {
                string[] ParmName = { "VendorID", "FromDate", "ToDate", "FlagType" };
                object[] param = { VendorID, FromDate, ToDate, FlagType };
                return SystemClass.GlobalConnection.GetDataSet("uspPurchaseVendMonthWise", ParmName, param, ConnectionString);
            }
            else
            {
                string[] ParmName = { "VendorID", "FromDate", "ToDate", "FlagType","Strmonth" };
                object[] param = { VendorID, FromDate, ToDate, FlagType,strMonth };
                return SystemClass.GlobalConnection.GetDataSet("uspPurchaseVendDateWise", ParmName, param, ConnectionString);
            }
        }

        public DataSet blGetPurchaseVendorDetailWise(Int64 VendorID, String FlagType, DateTime FromDate, DateTime ToDate)
        {

            string[] ParmName = { "VendorID", "FlagType", "FromDate", "ToDate" };
            object[] param = { VendorID, FlagType, FromDate, ToDate };
            return SystemClass.GlobalConnection.GetDataSet("uspPurVendorDetailWise", ParmName, param, ConnectionString);
        }


        #region "Report Display"

		/// <summary>
		/// base.SetColumnList receives only ReportFlag, and TabName then picks one column set. The
		/// four checks are separate if statements, but the names differ, so at most one matches; an
		/// unknown tab adds nothing beyond the base columns. Ord restarts at 0 for each call.
		/// </summary>
		public override void SetColumnList(string ReportFlag,string TabName)
		{
			base.SetColumnList(ReportFlag);
            int Ord = 0;

            
            if (TabName == "tcpTransaction")
            {
                AddStringColumn("Transaction", "Transaction", 30, true, true, Ord++);
                AddColumn("Frequency", "Frequency", 18, true, true, System.DBNull.Value, typeof(Int64), Ord++, false, false, System.DBNull.Value, false);
                AddAmountColumn("Amount", "Amount", 18, true, true, Ord++);
                AddAmountColumn("TaxAmt", "TaxAmt", 18, true, true, Ord++);
                AddColumn("order", "order", 18, false, false, System.DBNull.Value, typeof(Int64), Ord++, false, false, System.DBNull.Value, false);
            }
            if (TabName == "tcpProductWise")
            {
                AddColumn("Select", "Select", 15, true, true, System.DBNull.Value, typeof(bool), Ord++, false, false, System.DBNull.Value, false);
                // Select takes position 0, AddProductColumns then uses as many positions as it
                // needs through the ref, and the four quantity and amount pairs follow.
                AddProductColumns(ref Ord,true,false);

                AddQtyColumn("PurchaseInvQty", "Invoice Qty", 10, true, true, Ord++);
                AddAmountColumn("PurchaseInvAmt", "Invoice Amt", 18, true, true, Ord++);

                AddQtyColumn("PurchaseRtnQty", "Return Qty", 10, true, true, Ord++);
                AddAmountColumn("PurchaseRtnAmt", "Return Amt", 18, true, true, Ord++);

                AddQtyColumn("PurchaseReplQty", "Replacement Qty", 10, true, true, Ord++);
                AddAmountColumn("PurchaseReplAmt", "Replacement Amt", 18, true, true, Ord++);
                
                AddQtyColumn("PurchaseDrNoteQty", "DrNote Qty", 10, true, true, Ord++);
                AddAmountColumn("PurchaseDrNoteAmt", "DrNote Amt", 18, true, true, Ord++);

                AddColumn("IsVirtual", "IsVirtual", 18, false, false, System.DBNull.Value, typeof(bool), Ord++, false, false, System.DBNull.Value, false);
            }
            if (TabName == "tcbFinancialData")
            {
                // The Tran column is added with an empty caption.
                AddStringColumn("Tran", "", 18, true, true, Ord++);
                AddAmountColumn("Credit", "Credit", 18, true, true, Ord++);
                AddAmountColumn("Debit", "Debit", 18, true, true, Ord++);
                AddColumn("Order", "Order", 18, false, false, System.DBNull.Value, typeof(int), Ord++, false, false, System.DBNull.Value, false);
                
            }

            if (TabName == "tcpVendorDetail")
            {
                AddStringColumn("Party", "Vendor", 18, true, true, Ord++);
                AddStringColumn("Alias", "Alias", 18, true, true, Ord++);
                AddStringColumn("Address", "Address", 18, true, true, Ord++);
                AddStringColumn("Station", "Station", 12, true, true, Ord++);
                AddStringColumn("State", "State", 12, true, true, Ord++);
                AddStringColumn("Pincode", "Pincode", 12, true, true, Ord++);
                AddStringColumn("Phone1", "Phone", 12, true, true, Ord++);
                AddStringColumn("Phone2",  "Mobile", 12, true, true, Ord++);
                AddStringColumn("Fax", "Fax", 12, true, true, Ord++);
                AddStringColumn("Email",  "Email", 12, true, true, Ord++);
                AddStringColumn("Website", "Website", 12, true, true, Ord++);
                AddStringColumn("DOB",  "DOB",  12, true, true, Ord++);
                AddStringColumn("DOW",  "DOW", 12, true, true, Ord++);
                AddStringColumn("Bank", "Bank", 12, true, true, Ord++);
                AddStringColumn("IFSCCode", "IFSC Code", 18, true, true, Ord++);
            }
        }


        /// <summary>
        /// ChkVirtual passes true as its final argument, in the position where other reports pass a
        /// default such as DateTime.Now or a transaction alias.
        /// </summary>
        public override void SetParamList(string ReportFlag)
		{
			base.SetParamList(ReportFlag);
			AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1,1, "Date Range", 100, 100, true);
			AddParam("ChkVirtual", "CheckBox", typeof(System.Boolean), "rtabHome", "rgb1", 2,3, "Virtual Product", 100, 20, true,true );
            AddParam("Vendor", "cboVendor", typeof(System.Int64), "rtabHome", "rgb1", 3, 0, "Vendor", 75, 250, true);
            AddParam("Product", "btnProductFilter", typeof(string), "rtabHome", "rgb3", 3, 4, "Product", 90, 90, true);


			ParamCount = 6;
		}

		#endregion

	}
}
