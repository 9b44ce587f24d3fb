/*
 * Loads and saves non-client entries together with their feature definitions, schedule rows and
 * dynamic field values, and deletes entries and their dynamic values. Read methods build a new
 * DataSet of named tables and fill each table through GlobalConnection.GetDataTable.
 * blGetNonClientEntry and blGetDynamicFeatures build the same Feature and Dynamic tables, keyed by
 * form ID and transaction ID. Save methods choose add or edit mode from the primary key, so a
 * record whose key is zero or negative is sent as an add.
 */
using System;
using GeneralClass;
using System.Data;
using System.Transactions;
using BL.Main;

namespace BL.CRM
{
    class blNonClientEntry : blBase
    {
        /// <summary>
        /// Built in the constructor with the same connection string and system settings as this
        /// object.
        /// </summary>
        private blGeneral objGeneral;


        public blNonClientEntry(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            objGeneral = new blGeneral(ConnectionString, objSystemDef, objReturnTypes);
        }

        public DataSet blGetNonClientEntry(Int64 FKFormId, Int64 PKNonClientEntryID)
        {
            // The DataSet starts empty, so every Contains check passes and each table is added and
            // filled once, under the name callers look it up by.
            DataSet ds = new DataSet();
            // NonClientEntry Details
            if (!ds.Tables.Contains("Client_Transaction"))
            {
                ds.Tables.Add("Client_Transaction");
                SystemClass.GlobalConnection.GetDataTable(ds.Tables["Client_Transaction"], "uspNonClientEntryGet", "PKNonClientEntryID", (PKNonClientEntryID), ConnectionString);
            }
            if (!ds.Tables.Contains("Feature"))
            {
                ds.Tables.Add("Feature");
                SystemClass.GlobalConnection.GetDataTable(ds.Tables["Feature"], "uspGetNonClientFeatureDataSet", "FKFormId", (FKFormId), ConnectionString);
            }
            // Get Schedule Data
            if (!ds.Tables.Contains("Schedule"))
            {
                ds.Tables.Add("Schedule");
                // The schedule and dynamic lookups pass the IDs as strings, while the entry and
                // feature lookups pass the Int64 values.
                string[] paraArray = new string[] { "FKTransactionID" }; object[] valueArray = new object[] { PKNonClientEntryID.ToString() };
                SystemClass.GlobalConnection.GetDataTable(ds.Tables["Schedule"], "uspScheduleGet", paraArray, valueArray, ConnectionString);

            }

            // Get Dynamic Entry Data
            if (!ds.Tables.Contains("Dynamic"))
            {
                ds.Tables.Add("Dynamic");
                // The non-client entry ID goes out as FKTransactionID, the same key name the
                // schedule lookup uses.
                string[] paraArray = new string[] { "FKFormID", "FKTransactionID" }; object[] valueArray = new object[] { FKFormId.ToString(), PKNonClientEntryID.ToString() };
                SystemClass.GlobalConnection.GetDataTable(ds.Tables["Dynamic"], "uspGetDynamicValues", paraArray, valueArray, ConnectionString);
            }
            return ds;

        }

        public Int64 blSetNonClientEntry(DataSet dsNonClientEntry, Int64 FormId)
        {
            // Reads the key from the first row of Client_Transaction. A key above zero selects
            // edit mode 'E', otherwise add mode 'A'; key 0 gives 'A' and key 42 gives 'E'.
            Int64 PKNonClientEntryID = BrironexConvert.ToInt64(dsNonClientEntry.Tables["Client_Transaction"].Rows[0]["PKNonClientEntryID"]);
            char flg = PKNonClientEntryID > 0 ? 'E' : 'A';
            // Sends the whole DataSet with the mode and key, and hands back the Int64 that
            // SetAddDataXML returns.
            return SystemClass.GlobalConnection.SetAddDataXML("uspNonClientEntryAddUpd", dsNonClientEntry, flg, PKNonClientEntryID, "", ConnectionString);

        }

        public DataSet blNonClientGetAll()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspNonClientGetAll", ConnectionString);
        }
        public DataSet blNonClientCallsHistory(Int64 PKNonClientEntryID)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add("CallsHistory");
            string[] paraArray = new string[] { "FKTransactionID" }; object[] valueArray = new object[] { PKNonClientEntryID.ToString() };
            SystemClass.GlobalConnection.GetDataTable(ds.Tables["CallsHistory"], "uspNonClientCallsHistory", paraArray, valueArray, ConnectionString);
            return ds;
        }

        public bool blNonClientEntryDelete(Int64 FKFormId, Int64 PKNonClientEntryID)
        {
            bool result;
            // The procedure runs when at least one of the two IDs is non-zero; with both zero the
            // method returns false without touching the database.
            if (FKFormId != 0 || PKNonClientEntryID != 0)
                result = SystemClass.GlobalConnection.ExecuteSPReturn("uspNonClientEntryDelete", new string[] { "FKFormID", "PKNonClientEntryID" }, new object[] { FKFormId, PKNonClientEntryID }, ConnectionString);
            else
                result = false;

            return result;

        }
        public bool blDynamicEntryDelete(Int64 FKFormId, Int64 PKTransactionID)
        {
            bool result;
            // Same guard as blNonClientEntryDelete, but this procedure takes the IDs under the
            // names FormId and TransactionId.
            if (FKFormId != 0 || PKTransactionID != 0)
                result = SystemClass.GlobalConnection.ExecuteSPReturn("uspDynamicFeaturesDelete", new string[] { "FormId", "TransactionId" }, new object[] { FKFormId, PKTransactionID }, ConnectionString);
            else
                result = false;

            return result;

        }
        public DataSet blGetDynamicFeatures(Int64 FKFormId, Int64 FKTransactionID)
        {
            // Returns the Feature and Dynamic tables in the same shape blGetNonClientEntry builds,
            // without the entry and schedule tables.
            DataSet ds = new DataSet();
            if (!ds.Tables.Contains("Feature"))
            {
                ds.Tables.Add("Feature");
                SystemClass.GlobalConnection.GetDataTable(ds.Tables["Feature"], "uspGetNonClientFeatureDataSet", "FKFormId", (FKFormId), ConnectionString);
            }
            // Get Dynamic Entry Data
            if (!ds.Tables.Contains("Dynamic"))
            {
                ds.Tables.Add("Dynamic");
                string[] paraArray = new string[] { "FKFormID", "FKTransactionID" }; object[] valueArray = new object[] { FKFormId.ToString(), FKTransactionID.ToString() };
                SystemClass.GlobalConnection.GetDataTable(ds.Tables["Dynamic"], "uspGetDynamicValues", paraArray, valueArray, ConnectionString);
            }
            return ds;

        }

        public bool blSetDynamicEntry(DataSet dsDynamicEntry, Int64 FKFormId, Int64 PKTransactionID)
        {
            bool result;
            // Same mode rule as blSetNonClientEntry, but here the mode, form ID and transaction ID
            // go as named parameters next to the XML.
            char flg = PKTransactionID > 0 ? 'E' : 'A';
            result = SystemClass.GlobalConnection.SetAddDataXML("uspDynamicFeatureAddUpd", dsDynamicEntry, new string[] { "ModeForm", "FKFormID", "PKTransactionID" }, new object[] { flg, FKFormId, PKTransactionID }, ConnectionString);
            return result;
        }

        public bool blUpdateSchedule(string FromDate, string ToDate, Int64 FKTransactionID)
        {
            bool result;
            DataSet ds = new DataSet();
            // The dates are forwarded as the strings the caller gives, with no parsing or checking
            // here.
            result = SystemClass.GlobalConnection.ExecuteSPReturn("uspUpdateSchedule", new string[] { "FromDate", "ToDate", "FKTransactionID" }, new object[] { FromDate.ToString(), ToDate.ToString(), FKTransactionID.ToString() }, ConnectionString);
            return result;
        }

    }
}
