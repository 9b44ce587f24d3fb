/*
 * Configures a per-user report whose columns hold long counts of created, modified and printed
 * entries for each document type. Both constructors put the procedure name in GetDataSP.
 * blViewData packs the date range and a user filter table into parallel name and value arrays and
 * hands them to the inherited blGetReportData. SetColumnList lays out a user identity pair
 * followed by three count columns per document type, and SetParamList declares the date range and
 * user filter inputs. Both setup methods call their base version first and then append to the
 * inherited lists.
 */
using System;
using System.Data;

namespace BL.Reports
{
    /// <summary>
    /// Holds no fields of its own; it only configures the connection, column-list and
    /// parameter-list members it inherits from blReports.
    /// </summary>
    class blUserCheckList : blReports
    {

        /// <summary>
        /// The parameterless constructor still assigns GetDataSP, so an instance built this way
        /// names the same procedure as one built with a connection string.
        /// </summary>
        public blUserCheckList()
        {
            GetDataSP = "uspGetNoOfTranUserWise";
        }

        /// <summary>
        /// Passes the connection string, system definition and return types to blReports, then
        /// assigns the same procedure name as the parameterless constructor. The assignment runs
        /// after the base constructor, so this value is the one left in GetDataSP.
        /// </summary>
        public blUserCheckList(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetNoOfTranUserWise";
        }

        /// <summary>
        /// Builds the argument list for one report run and returns whatever blGetReportData returns
        /// for it. FilterUser is passed as the DataTable object itself, without being turned into a
        /// list of names or ids here.
        /// </summary>
        public DataSet blViewData(DateTime fromDate, DateTime toDate, DataTable FilterUser)
        {
            // Params and Values are matched by index: Params[0] pairs with fromDate, Params[1]
            // with toDate and Params[2] with FilterUser. Adding or reordering an entry in one
            // array needs the same change in the other.
            string[] Params = { "FromDate", "ToDate", "FilterUser" };
            object[] Values = { fromDate, toDate,FilterUser };

            // No checks are made on the dates here, so a range with fromDate after toDate is
            // passed on unchanged.
            return this.blGetReportData(Params, Values);
        }



        /// <summary>
        /// Rebuilds the report's column layout; ReportFlag is only forwarded to the base and is not
        /// inspected here.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            // i is the running display position: each Add call receives i and then increments it.
            // PKUserID gets 0, UserName gets 1 and the count columns get 2 upward.
            int i = 0;
            // Runs before the additions so the columns below are appended after whatever the base
            // prepares.
            base.SetColumnList(ReportFlag);
            // The key column is added with both flags false, while UserName uses true for both, so
            // the two identity columns are configured differently.
            AddIDColumn ("PKUserID", "PKUserID", 10, false, false, i++);
            AddStringColumn ("UserName", "UserName", 30, true, true, i++, DBNull.Value, false);
            // Looks the UserName entry up again by FieldName so IsMandatory can be set after it
            // was created.
            SystemClass.General.ColumnStr col = null;
            col = ColumnList.Find(x => x.FieldName == "UserName");
            // List Find returns null when no entry matches, and this check keeps that case from
            // throwing; the layout is then left without the mandatory flag.
            if (col != null)
            {
                col.IsMandatory= true;
            }

            // From here on, every column follows one pattern: field name and caption are the same
            // "Document.Metric" string, with width 20, both flags true, a DBNull default and type
            // long. Each of 26 document types gets Created, Modified and Print Count, in that
            // order. Purchase Invoice takes positions 2 to 4.
            AddColumn("Purchase Invoice.Created", "Purchase Invoice.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Invoice.Modified", "Purchase Invoice.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Invoice.Print Count", "Purchase Invoice.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            // Each group advances i by three, so Receipt occupies positions 5 to 7 and group k
            // starts at 2 + 3 × (k − 1).
            AddColumn("Receipt.Created", "Receipt.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Receipt.Modified", "Receipt.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Receipt.Print Count", "Receipt.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Receipt Entry.Created", "Receipt Entry.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Receipt Entry.Modified", "Receipt Entry.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Receipt Entry.Print Count", "Receipt Entry.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Make Payment.Created", "Make Payment.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Make Payment.Modified", "Make Payment.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Make Payment.Print Count", "Make Payment.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            // Journal Voucher is the fifth group, so by that formula its columns sit at 14, 15 and
            // 16.
            AddColumn("Journal Voucher.Created", "Journal Voucher.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Journal Voucher.Modified", "Journal Voucher.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Journal Voucher.Print Count", "Journal Voucher.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Receipt Voucher.Created", "Receipt Voucher.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Receipt Voucher.Modified", "Receipt Voucher.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Receipt Voucher.Print Count", "Receipt Voucher.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Payment Voucher.Created", "Payment Voucher.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Payment Voucher.Modified", "Payment Voucher.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Payment Voucher.Print Count", "Payment Voucher.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Sales Credit Note.Created", "Sales Credit Note.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Credit Note.Modified", "Sales Credit Note.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Credit Note.Print Count", "Sales Credit Note.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Sales Debit Note.Created", "Sales Debit Note.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Debit Note.Modified", "Sales Debit Note.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Debit Note.Print Count", "Sales Debit Note.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Purchase Return.Created", "Purchase Return.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Return.Modified", "Purchase Return.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Return.Print Count", "Purchase Return.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Purchase Credit Note.Created", "Purchase Credit Note.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Credit Note.Modified", "Purchase Credit Note.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Credit Note.Print Count", "Purchase Credit Note.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Purchase Debit Note.Created", "Purchase Debit Note.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Debit Note.Modified", "Purchase Debit Note.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Debit Note.Print Count", "Purchase Debit Note.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            // Product Conversion is the 13th group, so its three columns sit at positions 38, 39
            // and 40.
            AddColumn("Product Conversion.Created", "Product Conversion.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Product Conversion.Modified", "Product Conversion.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Product Conversion.Print Count", "Product Conversion.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Issue Indent.Created", "Issue Indent.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Issue Indent.Modified", "Issue Indent.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Issue Indent.Print Count", "Issue Indent.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Reconcile Current Stock.Created", "Reconcile Current Stock.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Reconcile Current Stock.Modified", "Reconcile Current Stock.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Reconcile Current Stock.Print Count", "Reconcile Current Stock.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Reconcile Opening Stock.Created", "Reconcile Opening Stock.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Reconcile Opening Stock.Modified", "Reconcile Opening Stock.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Reconcile Opening Stock.Print Count", "Reconcile Opening Stock.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Purchase Order.Created", "Purchase Order.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Order.Modified", "Purchase Order.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Order.Print Count", "Purchase Order.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Purchase Challan.Created", "Purchase Challan.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Challan.Modified", "Purchase Challan.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Purchase Challan.Print Count", "Purchase Challan.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Sales Order.Created", "Sales Order.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Order.Modified", "Sales Order.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Order.Print Count", "Sales Order.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            // Sales Invoice is the 20th group and starts at 2 + 57 = 59.
            AddColumn("Sales Invoice.Created", "Sales Invoice.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Invoice.Modified", "Sales Invoice.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Invoice.Print Count", "Sales Invoice.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Sales Challan.Created", "Sales Challan.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Challan.Modified", "Sales Challan.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Challan.Print Count", "Sales Challan.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Sales Return.Created", "Sales Return.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Return.Modified", "Sales Return.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Sales Return.Print Count", "Sales Return.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            // Cheques Deposit and Cheques Dishonour are groups 23 and 24, covering positions 68 to
            // 73.
            AddColumn("Cheques Deposit.Created", "Cheques Deposit.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Cheques Deposit.Modified", "Cheques Deposit.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Cheques Deposit.Print Count", "Cheques Deposit.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Cheques Dishonour.Created", "Cheques Dishonour.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Cheques Dishonour.Modified", "Cheques Dishonour.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Cheques Dishonour.Print Count", "Cheques Dishonour.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            AddColumn("Issue Material To Job Work.Created", "Issue Material To Job Work.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Issue Material To Job Work.Modified", "Issue Material To Job Work.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Issue Material To Job Work.Print Count", "Issue Material To Job Work.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);

            // The last group, Receive Material From Job Work, occupies positions 77 to 79, so this
            // method appends 80 columns in all after whatever the base added. Inserting a group
            // anywhere above shifts every later position by three.
            AddColumn("Receive Material From Job Work.Created", "Receive Material From Job Work.Created", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Receive Material From Job Work.Modified", "Receive Material From Job Work.Modified", 20, true, true, DBNull.Value, typeof(long), i++);
            AddColumn("Receive Material From Job Work.Print Count", "Receive Material From Job Work.Print Count", 20, true, true, DBNull.Value, typeof(long), i++);
        }

        /// <summary>
        /// Declares the report's two inputs after the base parameters, in the same base-first order
        /// as SetColumnList.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // DateRange is a DateTime input on rtabHome with an empty group string, unlike Users,
            // which is placed in rgb1.
            AddParam("DateRange", "DateRange", typeof(DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100);
            // The Users input is named after btnUserFilter rather than repeating its own name, and
            // it is declared as String.
            AddParam("Users", "btnUserFilter", typeof(String), "rtabHome", "rgb1", 2, 2, "Users", 80, 80);
            // ParamCount is set to a fixed 3 instead of being counted, so adding or removing a
            // parameter above needs this number changed to match.
            ParamCount = 3;
        }
    }
}
