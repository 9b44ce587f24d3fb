/*
 * Reads, saves and deletes problem entries with their actions, and runs the customer problem and
 * pending sales order reports. blGetProblemEntry returns the entry and its actions as two named
 * tables fetched with the same ID. blSetProblemEntry sends such a DataSet back as XML, in add or
 * edit mode chosen by the key in its ProblemEntry table. The delete methods treat a zero key as a
 * no-op and return false without a database call.
 */
using System;
using GeneralClass;
using System.Data;
using System.Transactions;
using BL.Main;

namespace BL.CRM
{
    class blProblemEntry : blBase
    {
        /// <summary>
        /// Built in the constructor with this object's connection settings.
        /// </summary>
        private blGeneral objGenreal;
        public blProblemEntry(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes) {
            objGenreal = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
        }

        public DataSet blGetProblemEntry(Int64 PKProblemEntryID)
        {
            DataSet ds = new DataSet();
            // tblProblemEntry Details
            if (!ds.Tables.Contains("ProblemEntry"))
            {
                ds.Tables.Add("ProblemEntry");
                // The entry table is filtered by PKProblemEntryID and the actions table by
                // FKProblemEntryID, and both receive the same value.
                SystemClass.GlobalConnection.GetDataTable(ds.Tables["ProblemEntry"], "uspProblemEntryGet", "PKProblemEntryID", (PKProblemEntryID), ConnectionString);
            }
            // tblProblemActions
            if (!ds.Tables.Contains("ProblemActions"))
            {
                ds.Tables.Add("ProblemActions");
                SystemClass.GlobalConnection.GetDataTable(ds.Tables["ProblemActions"], "uspProblemActionsGet", "FKProblemEntryID", (PKProblemEntryID), ConnectionString);
            }
            return ds;
        }

        public DataSet blGetProblemActionsSingle(Int64 PKActionID, Int64 FKProblemEntryID)
        {
            DataSet ds = new DataSet();
            // tblProblemActions
            if (!ds.Tables.Contains("ProblemActions"))
            {
                // Both the action ID and its parent entry ID are sent, and the result lands in a
                // table named ProblemActions, like the one blGetProblemEntry builds.
                string[] paramArray = new string[] { "PKActionID", "FKProblemEntryID" }; object[] valueArray = new object[] { PKActionID, FKProblemEntryID };
                ds.Tables.Add("ProblemActions");
                SystemClass.GlobalConnection.GetDataTable(ds.Tables["ProblemActions"], "uspProblemActionsGetSingle", paramArray, valueArray, ConnectionString);
            }
            return ds;
        }

        // This function will get list of ProblemEntry
        //------------------------------------------------------
        public DataSet blProblemEntryGetAll(Int64 CustomerID, bool Flag, string ProbStatus)
        {
            // The same two parameters go to either procedure: Flag true picks the walk-in customer
            // procedure, false picks the report procedure.
            string[] strArry = new string[] { "CustomerID", "ProbStatus" }; object[] objValue = new object[] { CustomerID, ProbStatus };
            return SystemClass.GlobalConnection.GetDataSet(Flag ? "uspProblemEntryByWalkinCust" : "uspProblemEntryReport", strArry, objValue, ConnectionString);
        }


        public Int64 blSetProblemEntry(DataSet dsProblemEntry)
        {
            // The key comes from the first row of the ProblemEntry table. Above zero means edit
            // 'E'; zero or below means add 'A'.
            Int64 PKProblemEntryID = BrironexConvert.ToInt64(dsProblemEntry.Tables["ProblemEntry"].Rows[0]["PKProblemEntryID"]);
            char flg = PKProblemEntryID > 0 ? 'E' : 'A';
            return SystemClass.GlobalConnection.SetAddDataXML("uspProblemEntryAddUpd", dsProblemEntry, flg, PKProblemEntryID, "", ConnectionString);
        }
        public bool blProblemEntryDelete(Int64 PKProblemEntryID)
        {
            bool result;
            // A zero key returns false without calling the procedure; any other value, negative
            // included, is passed through.
            if (PKProblemEntryID != 0)
                result = SystemClass.GlobalConnection.ExecuteSPReturn("uspProblemEntryDelete", new string[] { "PKProblemEntryID" }, new object[] { PKProblemEntryID }, ConnectionString);
            else
                result = false;

            return result;

        }

        // Gets CustomerWise Problem Report
        //------------------------------------------------------
        public DataSet blGetProblemEntryByCustomer(DateTime FromDate, DateTime ToDate, Int64 CustomerID, string Status, bool IsWalkinCustomer)
        {
            string[] strArry = new string[] { "FromDate", "ToDate", "CustomerID", "Status", "IsWalkinCustomer" };
            // IsWalkinCustomer is sent as the integer 1 or 0 rather than a bool, in the position
            // matching its name above.
            object[] objValue = new object[] { FromDate, ToDate, CustomerID, Status, IsWalkinCustomer?1:0 };
            return SystemClass.GlobalConnection.GetDataSet("uspCustomerWiseProblemReport", strArry, objValue, ConnectionString);
        }

        // This function will get list of Pending SalesOrder
        //------------------------------------------------------
        public DataSet blGetPendingSalesOrd(DateTime FromDate, DateTime ToDate, Int64 CustomerID, Int64 ProdID)
        {
            string[] strArry = new string[] { "FromDate", "ToDate", "CustomerID", "ProdID" };
            // Names and values are positional, so reordering one array without the other sends a
            // value under the wrong name.
            object[] objValue = new object[] { FromDate, ToDate, CustomerID, ProdID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetPendingSalesOrd", strArry, objValue, ConnectionString);
        }

        public DataSet blGetProblemCustomer(Int64 PKProblemEntryID)
        {
            string[] strArry = new string[] { "PKProblemEntryID" };
            object[] objValue = new object[] { PKProblemEntryID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetCustomerForProblem", strArry, objValue, ConnectionString);
        }
        public bool blActionDelete(Int64 PKActionID)
        {
            bool result;
            // Same zero-key guard as blProblemEntryDelete.
            if (PKActionID != 0)
                result = SystemClass.GlobalConnection.ExecuteSPReturn("uspActionDelete", new string[] { "PKActionID" }, new object[] { PKActionID }, ConnectionString);
            else
                result = false;

            return result;

        }
    }
}
