/*
 * Retrieves party transaction history, sales return history and a product's monthly history. The
 * three blGetHistory overloads choose the customer or vendor history procedure from a flag or
 * transaction alias, and add its result as the only table of a new DataSet. An unmatched flag or
 * alias returns an empty DataSet. blGetProductHistory derives a date window from the entry date
 * and converts the returned figures to decimals.
 */
using System;
using GeneralClass;
using System.Data;
using System.Transactions;
using BL.Main;

namespace BL.History
{
    class blHistory : blBase 
    {
        public blHistory() { }
        public blHistory(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        #region Customer Purchase History

        public DataSet blGetHistory(Int64 PartyID, Int64 ProdID, string SrFlag, bool InclOrder, bool InclInvoice, bool InclReturn)
        {
            DataSet dsData = new DataSet();
            string[] paramName = new string[5];
            // Values are positional and pair with the names chosen below; the sixth value,
            // objSystemDef.UserLocationID, goes out as StrFilterProductLocation.
            object[] paramData = new object[] { PartyID, ProdID, InclOrder, InclInvoice, InclReturn, objSystemDef.UserLocationID };
            // SI, SO and SR select the customer procedure, and PI, PO and PR select the vendor
            // one. Any other flag, such as "SX", adds no table.
            if (SrFlag == "SI" || SrFlag == "SO" || SrFlag=="SR")
            {
                paramName = new string[] { "CustomerID", "ProdID", "InclOrder", "InclInvoice", "InclReturn", "StrFilterProductLocation" };
                dsData.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspCustomerHistory", paramName, paramData, ConnectionString));
            }
            else if (SrFlag == "PI" || SrFlag == "PO" || SrFlag=="PR")
            {
                paramName = new string[] { "VendorID", "ProdID", "InclOrder", "InclInvoice", "InclReturn", "StrFilterProductLocation" };
                dsData.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspVendorHistory", paramName, paramData, ConnectionString));
            }
            return dsData;
        }
        public DataSet blGetHistory(string TranAlias, Int64 PartyID, Int64 ProdID, bool InclOrder, bool InclInvoice, bool InclReturn)
        {
            DataSet dsData = new DataSet();
            string[] paramName = new string[5];
            object[] paramData = new object[] { PartyID, ProdID, InclOrder, InclInvoice, InclReturn, objSystemDef.UserID };
            // Only the first letter of the alias matters, so any alias starting with S goes to the
            // customer procedure. This overload sends the user ID as FKUserID.
            if (TranAlias.StartsWith("S"))
            {
                paramName = new string[] { "CustomerID", "ProdID", "InclOrder", "InclInvoice", "InclReturn", "FKUserID" };
                dsData.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspCustomerHistory", paramName, paramData, ConnectionString));
            }
            else if (TranAlias.StartsWith("P"))
            {
                paramName = new string[] { "VendorID", "ProdID", "InclOrder", "InclInvoice", "InclReturn", "FKUserID" };
                dsData.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspVendorHistory", paramName, paramData, ConnectionString));
            }
            return dsData;
        }
        public DataSet blGetHistory(string TranAlias, Int64 PartyID, Int64 ProdID, string Batch, string Color, bool InclOrder, bool InclInvoice, bool InclReturn, bool IsAuto)
        {
            DataSet dsData = new DataSet();
            string[] paramName = new string[5];
            // Adds IsAuto, Batch and Color after the user ID; the value order must stay in step
            // with the name arrays below.
            object[] paramData = new object[] { PartyID, ProdID, InclOrder, InclInvoice, InclReturn, objSystemDef.UserID, IsAuto, Batch, Color };
            if (TranAlias.StartsWith("S"))
            {
                paramName = new string[] { "CustomerID", "ProdID", "InclOrder", "InclInvoice", "InclReturn", "FKUserID", "IsAuto", "Batch", "Color" };
                dsData.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspCustomerHistory", paramName, paramData, ConnectionString));
            }
            else if (TranAlias.StartsWith("P"))
            {
                paramName = new string[] { "VendorID", "ProdID", "InclOrder", "InclInvoice", "InclReturn", "FKUserID", "IsAuto", "Batch", "Color" };
                dsData.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspVendorHistory", paramName, paramData, ConnectionString));
            }
            return dsData;
        }

        public DataSet blGetSalesRtnHistory(Int64 FKProdID, Int64 Barcode, Int64 FKLocationID, decimal SKUStock)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetSalesRtnHistory", new string[] { "FKProdID", "Barcode", "FKLocationID", "SKUStock" }, new object[] { FKProdID, Barcode, FKLocationID, SKUStock }, ConnectionString);
        }
        #endregion

        public DataSet blGetProductHistory(Int64 FKProdID, DateTime EntryDate)
        {
            DataSet dsData = new DataSet();
            // The window ends on the last day of the month before EntryDate and starts on the
            // first day of that same month one year earlier. An entry in March gives the start of
            // February last year to the end of February this year, thirteen months.
            DateTime dtSetDate = new DateTime(EntryDate.Year, EntryDate.Month, 1);
            DateTime FromDate = dtSetDate.AddYears(-1).AddMonths(-1);
            DateTime ToDate = dtSetDate.AddDays(-1);
            dsData = SystemClass.GlobalConnection.GetDataSet("uspProductHistory", new string[] { "ProdID", "FromDate", "ToDate" }, new object[] { FKProdID, FromDate, ToDate }, ConnectionString);
            // Walks the columns from last to second, skipping column 0, and rewrites rows 0 and 1
            // as decimals, so the result must hold at least two rows.
            for (int i = dsData.Tables[0].Columns.Count - 1; i > 0; i--)
            {
                dsData.Tables[0].Rows[0][i] = BrironexConvert.ToDecimal(dsData.Tables[0].Rows[0][i]);
                dsData.Tables[0].Rows[1][i] = BrironexConvert.ToDecimal(dsData.Tables[0].Rows[1][i]);
            }
            return dsData;
        }
    }
}
