/*
 * Supplies a reconciliation report that sets GSTN-side figures beside the company's own, column by
 * column, for a month. SetParamList and SetColumnList configure the report through the blReports
 * base. Three blViewData overloads drill down from a month summary to the bills of one GSTIN, and
 * then to one invoice's details. Two update methods pass a GSTR2 row key to their procedures, and
 * each returns whatever its procedure yields.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls;
using BL.Reports;

namespace BL.GST
{
    class blReconcileGSTR2 : blReports
    {
        #region Constructor

        public blReconcileGSTR2() { }

        public blReconcileGSTR2(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
                                : base(ConnectionString, objSystemDef, objReturnTypes)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a single month-year combo box on top of the base parameters. ParamCount must match
        /// the one parameter added here.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            AddParam("Month", "cboMonth", typeof(long), "rtabHome", "rgb1", (int)ParamType.MonthYear, (int)UIParamType.ComboBox, "Month", 100, 100, true, DBNull.Value, 0);
            ParamCount = 1;   // Params and dataTables count.
        }


        /// <summary>
        /// Top level of the drill-down: all parties for the month and year, with the current user
        /// ID appended.
        /// </summary>
        public DataSet blViewData(short Month, short Year)
        {
            DataSet dsResult = null;
            string[] strParam = new string[] { "Month", "Year", "FKUserID" };
            object[] strValues = { Month, Year, objSystemDef.UserID };
            return dsResult = SystemClass.GlobalConnection.GetDataSet("uspReconcileGSTR2", strParam, strValues, ConnectionString);
        }

        /// <summary>
        /// Second level: the bills for one GSTIN in the same period.
        /// </summary>
        public DataSet blViewData(short Month, short Year, string GSTIN)
        {
            DataSet dsResult = null;
            string[] strParam = new string[] { "GSTIN", "Month", "Year", "FKUserID" };
            object[] strValues = { GSTIN, Month, Year, objSystemDef.UserID };
            return dsResult = SystemClass.GlobalConnection.GetDataSet("uspReconcileGSTR2GetBills", strParam, strValues, ConnectionString);
        }

        /// <summary>
        /// Third level: the details of one invoice, identified by GSTIN, period and InvNo together.
        /// </summary>
        public DataSet blViewData(short Month, short Year, string GSTIN, string InvNo)
        {
            DataSet dsResult = null;
            string[] strParam = new string[] { "GSTIN", "Month", "Year", "InvNo", "FKUserID" };
            object[] strValues = { GSTIN, Month, Year, InvNo, objSystemDef.UserID };
            return dsResult = SystemClass.GlobalConnection.GetDataSet("uspReconcileGSTR2GetBillDtls", strParam, strValues, ConnectionString);
        }

        /// <summary>
        /// Fetches the invoices recorded against one party GST number for the period. The DataSet
        /// created first is replaced by the procedure's result.
        /// </summary>
        public DataSet blGetInvoiceListDtl(string GSTNO, int Month, short Year)
        {
            DataSet ds = new DataSet();
            string[] strParam = { "GSTNO", "Month", "Year", "FKUserId" };
            object[] objValues = { GSTNO, Month, Year, objSystemDef.UserID };
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetInvoicebyPartyGSTNo", strParam, objValues, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Passes the GSTR2 row key, together with a purchase key and a series key, to
        /// uspUpdateInvNoInGSTR2 and returns its result set.
        /// </summary>
        public DataSet blUpdateInvNoInGSTR2(long FKPurchaseID, long FKSeriesID, long PKGstR2ID)
        {
            DataSet ds = new DataSet();
            string[] param = { "FKPurchaseID", "FKSeriesID", "PKGstR2ID" };
            object[] values = { FKPurchaseID, FKSeriesID, PKGstR2ID };
            ds = SystemClass.GlobalConnection.GetDataSet("uspUpdateInvNoInGSTR2", param, values, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Status is passed through as given; no check on its value happens here.
        /// </summary>
        public DataSet blUpdateInvStatusInGSTR2(long PKGstR2ID, string Status)
        {
            DataSet ds = new DataSet();
            string[] param = { "PKGstR2ID", "Status" };
            object[] values = { PKGstR2ID, Status };
            ds = SystemClass.GlobalConnection.GetDataSet("uspUpdateInvStatusInGSTR2", param, values, ConnectionString);
            return ds;
        }
        /// <summary>
        /// Column sets depend on ReportFlag. GSTIN and IMP share one layout, INV and TAX each have
        /// their own, and any other flag adds nothing beyond the base columns.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            // i numbers the columns in call order and is incremented once per column, so inserting
            // a call shifts the index of every later column.
            int i = 0;
            if (ReportFlag == "GSTIN" || ReportFlag == "IMP")
            {
                // Each GSTN figure sits beside its own counterpart: GSTN Count by Count, GSTN
                // Amount by Amount, and GSTN Tax Amount by Tax Amount.
                AddStringColumn("GSTIN", "GSTIN", 20, true, true, i++);
                AddStringColumn("FiledGSTR1", "Filed GSTR1", 16, true, true, i++);
                AddStringColumn("Party", "Party", 16, true, true, i++);
                AddColumn("GSTNCount", "GSTN Count", 15, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
                AddColumn("InvCount", "Count", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
                AddAmountColumn("GSTNAmount", "GSTN Amount", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("Amount", "Amount", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("GSTNTaxAmount", "GSTN Tax Amount", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("TaxAmount", "Tax Amount", 16, true, true, i++, true, true, 'y');
            }
            if (ReportFlag == "INV")
            {
                // Each INV row pairs the GSTN invoice (InvNo, InvDate, InvValue, InvTax) with the
                // own invoice (Grno, GRDate, NetAmt, TaxAmt). Further GSTN-side fields follow
                // these columns.
                AddStringColumn("Status", "Status", 20, true, true, i++);
                AddStringColumn("InvNo", "GSTN Invoice No", 16, true, true, i++);
                AddDateColumn("InvDate", "GSTN Date", 15, true, true, i++);
                AddAmountColumn("InvValue", "GSTN Value", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("InvTax", "GSTN Tax Amount", 16, true, true, i++, true, true, 'y');
                AddColumn("Grno", "Invoice No", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
                AddDateColumn("GRDate", "Invoice Date", 15, true, true, i++);
                AddAmountColumn("NetAmt", "Value", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("TaxAmt", "TaxAmount", 16, true, true, i++, true, true, 'y');
                AddStringColumn("InvType", "GSTN InvoiceType", 16, true, true, i++);
                AddStringColumn("Flag", "GSTN Flag", 16, true, true, i++);
                AddColumn("Pos", "GSTNPos", 9, true, true, DBNull.Value, typeof(Int16), i++, false, false, DBNull.Value, false);
                AddStringColumn("UpdBy", "GSTN UploadedBy", 16, true, true, i++);
                AddStringColumn("Rchrg", "GSTN ReverseCharge", 16, true, true, i++);
                AddStringColumn("CFlag", "GSTN Cflag", 16, true, true, i++);
                AddStringColumn("CheckSum", "GSTN Checksum", 16, true, true, i++);
            }
            // After TaxRate, each GSTN amount has a counterpart with a P prefix, such as Taxable
            // and PTaxable or IGST and PIGST. The four ITC columns have no counterpart.
            if(ReportFlag == "TAX")
            {
                AddAmountColumn("TaxRate", "Tax Rate", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("Taxable", "GSTN Taxable Amount", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("TaxAmt", "GSTN Tax Amount", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("PTaxable", "Taxable Amt", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("PTaxAmt", "Tax Amt", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("IGST", "GSTN IGST", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("PIGST", "IGST", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("SGST", "GSTN SGST", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("PSGST", "SGST", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("CGST", "GSTN CGST", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("PCGST", "CGST", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("CESS", "GSTN CESS", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("PCESS", "CESS", 16, true, true, i++, true, true, 'y');
                AddStringColumn("Eligible", "Eligible", 16, true, true, i++);
                AddAmountColumn("ITCIGST", "GSTN ITC IGST", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("ITCSGST", "GSTN ITC SGST", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("ITCCGST", "GSTN ITC CGST", 16, true, true, i++, true, true, 'y');
                AddAmountColumn("ITCCESS", "GSTN ITC CESS", 16, true, true, i++, true, true, 'y');

            }
           
        }

        #endregion
    }
}
