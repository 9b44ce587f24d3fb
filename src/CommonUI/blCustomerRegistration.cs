/*
 * Wraps the customer registration stored procedures for loading, saving and deleting one
 * registration, and for lookups of sold unique IDs and invoice details. The nUID field and the
 * dsCustomerReg dataset hold the current record between calls. blGetUniqueCustomerRegistration
 * fills both of them, blCustomerRegistrationAdUpNew saves the dataset and updates nUID, and
 * blDeleteCustomerRegistration reads both. A record must therefore be loaded before it is deleted.
 * The list methods return fresh datasets and do not touch the current record.
 */
using BL.Main;
using GeneralClass;
using SystemClass;
using System;
using System.Data;
using System.Linq;
using System.ServiceModel;

namespace BL.CommonUI
{
    class blCustomerRegistration : blBase 
    {       

        /// <summary>
        /// ID of the current registration. Zero means a new record. It is set when a record is
        /// loaded and replaced by the ID that a save returns.
        /// </summary>
        public long nUID = 0;        
        /// <summary>
        /// Holds the single loaded record in a table named CustomerReg_Mas. The same instance is
        /// refilled on each load and is passed whole to the save procedure.
        /// </summary>
        DataSet dsCustomerReg = new DataSet();
        DataSet dsCustomerRegList = new DataSet();
        public blCustomerRegistration()
        {
        }
        public blCustomerRegistration(String ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// The nUID parameter hides the field of the same name, so the caller's value is the one
        /// sent, not the current record's ID.
        /// </summary>
        public DataSet blGetSoldUniqueIDByProdID(long FKProdID, long nUID) 
        {
            String[] ParamName = { "FKProdID", "nUID" };
            Object[] ParamValue = { FKProdID, nUID };
            return GlobalConnection.GetDataSet("uspGetSoldUniqueIDByProdID", ParamName, ParamValue, ConnectionString);
        }

        public DataSet blGetInvoiceDetailByUniqueID(string UniqueID, long FKProdID)
        {
            String[] ParamName = { "UniqueID", "FKProdID" };
            Object[] ParamValue = { UniqueID, FKProdID };
            return GlobalConnection.GetDataSet("uspGetInvoiceDetailByUniqueID", ParamName, ParamValue, ConnectionString);
        }
        public DataSet blGetAllCustomerRegistrationNew()
        {
            dsCustomerRegList = GlobalConnection.GetDataSet("uspCustomerRegGetAll", ConnectionString);
            // Renames the first result table so that callers can reach it as CustomerReg_Mas, the
            // same name the single-record dataset uses.
            dsCustomerRegList.Tables[0].TableName = "CustomerReg_Mas";

            return dsCustomerRegList;
        }

        public DataSet blGetUniqueCustomerRegistration(long CustomerRegistrationID)
        {
            nUID = CustomerRegistrationID;
            // The table is created only on the first load. Later loads refill that same table.
            if (!dsCustomerReg.Tables.Contains("CustomerReg_Mas"))
            {
                dsCustomerReg.Tables.Add("CustomerReg_Mas");
            }
            GlobalConnection.GetDataTable(dsCustomerReg.Tables["CustomerReg_Mas"], "uspCustomerRegUniqueGet", "MainID", CustomerRegistrationID, ConnectionString);
            return dsCustomerReg;
        }

        public long blCustomerRegistrationAdUpNew()
        {
            // The mode comes from the current ID. For example, nUID 0 gives 'A' (add) and nUID 15
            // gives 'E' (edit).
            char Mode = nUID > 0 ? 'E' : 'A';

            // The returned ID overwrites nUID, so a second save of the same object goes out in
            // edit mode.
            nUID = GlobalConnection.SetAddDataXML("uspCustomerRegAddUpd", dsCustomerReg, Mode, nUID, "tblCustomerReg_Mas", ConnectionString);
            return nUID;
        }

        public DataSet blGetAllCustomerRegistration()
        {
            return GlobalConnection.GetAllMappedData("uspCustomerRegGetAll", "tblCustomerReg_Mas", ConnectionString);
            
        }

        public bool blDeleteCustomerRegistration()
        {
            String[] ParamName = { "PKCustomerRegID", "PKProdUniqueID" };
            // Reads PKProdUniqueID from the first loaded row, so a record with at least one row
            // must be loaded first. Both IDs are sent so the procedure gets the registration and
            // its product unique ID.
            Object[] ParamValue = { nUID, GeneralClass.BrironexConvert.ToInt64(dsCustomerReg.Tables["CustomerReg_Mas"].Rows[0]["PKProdUniqueID"].ToString()) };
            return GlobalConnection.ExecuteSPReturn("uspCustomerRegDelete", ParamName, ParamValue, ConnectionString);
        }
    }
}
