/*
 * Runs a set of stored procedures over a date range, one for each purchase and sales document kind
 * (challan, order and return). Every public method builds the same pair of FromDate/ToDate name
 * and value arrays and calls GlobalConnection.ExecuteSPReturn with the connection string inherited
 * from blBase. Each method then turns that call's result into its own bool. The methods share no
 * state beyond that connection string, and nothing here requires them to run in a particular
 * order, so a caller may run any subset.
 */
using System;
using SystemClass;
using BL.Main;

namespace BL.CommonUI
{
    class BlTranIntegiety : blBase
    {
        public BlTranIntegiety()
        {
        }

        /// <summary>
        /// Hands the connection string, system definition and return types to blBase, which
        /// supplies the ConnectionString that every method below uses.
        /// </summary>
        public BlTranIntegiety(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        /// <summary>
        /// Starts at true and becomes false only when ExecuteSPReturn returns false, so the result
        /// mirrors that call. The dates are passed as given, with no check that fromDate is not
        /// after toDate.
        /// </summary>
        public bool blRePostPurchaseChallan(DateTime fromDate, DateTime toDate)
        {
            bool blReturn = true;
            // The names must match the stored procedure's parameter names, and each value lines up
            // with its name by position; the same pairing is repeated in the five methods below.
            string[] arrayParamName = { "FromDate", "ToDate" };
            object[] arrayParamValue = { fromDate, toDate };
            if (!GlobalConnection.ExecuteSPReturn("uspUpdatePurChallnDueQty", arrayParamName, arrayParamValue, this.ConnectionString))
            {
                blReturn = false;
            }
            return blReturn;
        }

        public bool blRePostPurchaseOrder(DateTime fromDate, DateTime toDate)
        {
            bool blReturn = true;
            string[] arrayParamName = { "FromDate", "ToDate" };
            object[] arrayParamValue = { fromDate, toDate };
            if (!GlobalConnection.ExecuteSPReturn("uspUpdatePurOrderDueQty", arrayParamName, arrayParamValue, this.ConnectionString))
            {
                blReturn = false;
            }
            return blReturn;
        }

        public bool blRePostPurchaseReturn(DateTime fromDate, DateTime toDate)
        {
            bool blReturn = true;
            string[] arrayParamName = { "FromDate", "ToDate" };
            object[] arrayParamValue = { fromDate, toDate };
            if (!GlobalConnection.ExecuteSPReturn("uspUpdatePurReturnDueQty", arrayParamName, arrayParamValue, this.ConnectionString))
            {
                blReturn = false;
            }
            return blReturn;
        }

        public bool blRePostSalesChallan(DateTime fromDate, DateTime toDate)
        {
            bool blReturn = true;
            string[] arrayParamName = { "FromDate", "ToDate" };
            object[] arrayParamValue = { fromDate, toDate };
            if (!GlobalConnection.ExecuteSPReturn("uspUpdateSalesChallnDueQty", arrayParamName, arrayParamValue, this.ConnectionString))
            {
                blReturn = false;
            }
            return blReturn;
        }

        public bool blRePostSalesOrder(DateTime fromDate, DateTime toDate)
        {
            bool blReturn = true;
            string[] arrayParamName = { "FromDate", "ToDate" };
            object[] arrayParamValue = { fromDate, toDate };
            if (!GlobalConnection.ExecuteSPReturn("uspUpdateSalesOrderDueQty", arrayParamName, arrayParamValue, this.ConnectionString))
            {
                blReturn = false;
            }
            return blReturn;
        }

        /// <summary>
        /// Last of the six methods, all built the same way; only the procedure name differs between
        /// them.
        /// </summary>
        public bool blRePostSalesReturn(DateTime fromDate, DateTime toDate)
        {
            bool blReturn = true;
            string[] arrayParamName = { "FromDate", "ToDate" };
            object[] arrayParamValue = { fromDate, toDate };
            if (!GlobalConnection.ExecuteSPReturn("uspUpdateSalesReturnDueQty", arrayParamName, arrayParamValue, this.ConnectionString))
            {
                blReturn = false;
            }
            return blReturn;
        }
    }
}
