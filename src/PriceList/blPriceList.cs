/*
 * Loads, saves and deletes one price list per instance. blGetPriceList remembers the id in nUID
 * and keeps the loaded rows in dsPriceList. blSetPriceList and blPriceListDelete act on that same
 * id and DataSet, so a load is expected before either. The two lookup methods find price list ids
 * for a customer or vendor product and leave the stored state untouched.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;


namespace BL.PriceList
{
    internal class blPriceList : blBase
    {
        /// <summary>
        /// Holds the id of the price list last loaded or saved. It is zero on a new instance, which
        /// makes blSetPriceList choose 'A'.
        /// </summary>
        long nUID;
        /// <summary>
        /// Shared by blGetPriceList and blSetPriceList. The caller edits the returned reference,
        /// and those edits are what gets saved.
        /// </summary>
        DataSet dsPriceList = new DataSet();

        public blPriceList()
        {
        }
        public blPriceList(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        public DataSet blGetPriceList(long PriceListID)
        {
            nUID = PriceListID;
            if (!dsPriceList.Tables.Contains("Transaction"))
                dsPriceList.Tables.Add("Transaction");
            GlobalConnection.GetDataTable(dsPriceList.Tables["Transaction"], "uspPriceListTrnGet", "MainID", nUID, ConnectionString);
            dsPriceList.Tables[0].TableName = "Transaction";
            // New rows added to the Transaction table get FKUserId 1 unless it is set otherwise.
            dsPriceList.Tables[0].Columns["FKUserId"].DefaultValue = 1;
            return dsPriceList;
        }
        public long blSetPriceList()
        {
            char cStatus;
            if (nUID > 0)
                cStatus = 'E';
            else
                cStatus = 'A';
            // The returned id replaces nUID, so a later save or delete on this instance targets
            // the saved list.
            nUID = GlobalConnection.SetAddDataXML("uspPriceListAddUpd", dsPriceList, cStatus, nUID, "tblPriceList_Mas", ConnectionString);
            return nUID;
        }
        public bool blPriceListDelete()
        {
            string[] prm = new string[1];
            object[] values = new object[1];

            prm[0] = "PriceListId";
            values[0] = nUID;
            return GlobalConnection.ExecuteSPReturn("uspPriceListDelete", prm, values, ConnectionString);
        }
        public DataSet blGetPriceListID(long CustomerID, long ProdID, string Batch, string Color, decimal MRP, DateTime TranDate)
        {
            DataSet ds = new DataSet();

            string[] prm = { "CustomerID", "ProdID", "Batch", "Color", "MRP", "TranDate" };
            object[] values = {CustomerID, ProdID, Batch, Color, MRP,TranDate };
            // The single table from GetDataTable is wrapped in a new DataSet, whereas the vendor
            // variant returns GetDataSet's result directly.
            ds.Tables.Add(GlobalConnection.GetDataTable("uspPriceListIDGet", prm, values, ConnectionString));
            return ds;
        }
        public DataSet blGetVendorPriceListID(long VendorID, long ProdID, string Batch, string Color, decimal MRP, DateTime TranDate)
        {
            string[] prm = { "VendorID", "ProdID", "Batch", "Color", "MRP", "TranDate" };
            object[] values = { VendorID, ProdID, Batch, Color, MRP, TranDate };
            return GlobalConnection.GetDataSet("uspVendorPriceListIDGet", prm, values, ConnectionString);            
        }
    }
}
