/*
 * Configures and runs the account balance report. blViewData passes account and amount-range
 * filters through the inherited blGetReportData to the procedure named in GetDataSP. SetColumnList
 * lays out the grid columns in a fixed order, and SetParamList declares the filter controls. Both
 * constructors set the same procedure name, so the data call sees the same name whichever
 * constructor built the object. ParamCount is set to 12, the number of arguments blViewData takes.
 */
using System;
using System.Data;
using GeneralClass;
using SystemClass;

namespace BL.Reports
{
    class blAccountBal : blReports
    {
        public blAccountBal()
        {
            // blCustomerQuery.blGetAccBalDtl calls this same procedure name directly with an
            // identical parameter list, so a change to the procedure's parameters affects both
            // places.
            GetDataSP = "uspGetAccBalanceDtl";
        }
        public blAccountBal(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspGetAccBalanceDtl";
        }
        public DataSet blViewData(DataTable AccID, string FrmFilter, string ToFilter, decimal FrmOpDebitAmt,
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
            // Names and values are matched by position: ParamValue[k] is sent under ParamName[k].
            // Both arrays must therefore keep the same length (12) and order. AccID travels as a
            // whole DataTable, not a scalar.
            string[] ParamName = { "AccID", "FrmFilter", "ToFilter", "FrmOpDebitAmt", "ToOpDebitAmt", "FrmOpCreditAmt", "ToOpCreditAmt", "FrmCurDebitAmt", "ToCurDebitAmt", "FrmCurCreditAmt", "ToCurCreditAmt", "FKLocationID" };
            object[] ParamValue = { AccID, FrmFilter, ToFilter, FrmOpDebitAmt, ToOpDebitAmt, FrmOpCreditAmt, ToOpCreditAmt, FrmCurDebitAmt, ToCurDebitAmt, FrmCurCreditAmt, ToCurCreditAmt, FKLocationID };
            ds = blGetReportData(ParamName, ParamValue);
            return ds;
        }
        public override void SetColumnList(string ReportFlag)
        {
            // Each Add call takes i and then increments it, so the columns get positions 0 to 16
            // in the order written. Inserting or removing a line shifts every later position and
            // makes the trailing index comments stale.
            int i = 0;
            base.SetColumnList(ReportFlag);
            AddIDColumn("PKAccountID", "PKAccountID", 10, false, false, i++);//0            
            AddStringColumn("Account", "Account", 30, true, true, i++, DBNull.Value);//1                  
            AddStringColumn("Alias", "Alias", 30, true, true, i++, DBNull.Value);//2                  
            AddStringColumn("AccountGroup", "AccountGroup", 30, true, true, i++, DBNull.Value);//3
            AddStringColumn("Address", "Address", 30, false, false, i++, DBNull.Value);//4
            AddStringColumn("Station", "Station", 30, true, true, i++, 'x');//5
            AddStringColumn("Region", "Region", 30, true, true, i++, 'x');//6
            AddStringColumn("Area", "Area", 30, true, true, i++, 'x');//7
            AddStringColumn("Pincode", "Pincode", 30, false, false, i++, DBNull.Value);//8
            AddStringColumn("Phone1", "Phone1", 30, false, false, i++, DBNull.Value);//9
            AddStringColumn("Phone2", "Phone2", 30, false, false, i++, DBNull.Value);//10
            AddIDColumn("FKStationID", "FKStationID", 10, false, false, i++);//11
            AddIDColumn("FKAccGrpID", "FKAccGrpID", 10, false, false, i++);//12
            // The four balance columns are the only ones here added through AddAmountColumn, each
            // with the 'y' argument. Their captions differ from the field names, for example
            // CrOpBal shows as Opening Balance Cr.
            AddAmountColumn("CrOpBal", "Opening Balance Cr", 18, true, true, i++, false, false, 'y');//13
            AddAmountColumn("DrOpBal", "Opening Balance Dr", 18, true, true, i++, false, false, 'y');//14
            AddAmountColumn("CrCurrBal", "Current Balance Cr", 18, true, true, i++, false, false, 'y');//15
            AddAmountColumn("DrCurrBal", "Current Balance Dr", 18, true, true, i++, false, false, 'y');//16
        }

        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // Each control gets a sequence number, the sixth argument, running 1 to 12 in the
            // order added. The two comparison boxes carry the operators ">=" and "<=" where every
            // other entry passes null.
            AddParam("CompareFrom", "cboComparisionFrom", typeof(string), "rtabHome", "rgb1", 1, 1, "From", 50, 50, true, ">=", 0);
            AddParam("CompareTo", "cboComparisionTo", typeof(string), "rtabHome", "rgb1", 2, 2, "To", 50, 50, true, "<=", 0);
            // The eight amount boxes come in From/To pairs: opening debit and credit in group
            // rgb2, current debit and credit in rgb3. This mirrors the Frm/To amount arguments of
            // blViewData.
            AddParam("FromOpDebitAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 3, 3, " ", 0, 50, true, null, 0);
            AddParam("ToOpDebitAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 4, 4, " ", 0, 50, true, null, 0);
            AddParam("FromOpCreditAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 5, 5, " ", 0, 50, true, null, 0);
            AddParam("ToOpCreditAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb2", 6, 6, " ", 0, 50, true, null, 0);
            AddParam("FromCurDebitAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb3", 7, 7, " ", 0, 50, true, null, 0);
            AddParam("ToCurDebitAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb3", 8, 8, " ", 0, 50, true, null, 0);
            AddParam("FromCurCreditAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb3", 9, 9, " ", 0, 50, true, null, 0);
            AddParam("ToCurCreditAmt", "AmountBox", typeof(decimal), "rtabHome", "rgb3", 10, 10, " ", 0, 50, true, null, 0);
            AddParam("Location", "cboLocation", typeof(long), "rtabHome", "rgb4", 11, 11, "Location", 100, 100, true, null, 0);
            AddParam("Account", "btnAccountFilter", typeof(string), "rtabHome", "rgb5", 12, 0, "Account", 100, 100, true, null, 0);

            ParamCount = 12;
        }
    }
}
