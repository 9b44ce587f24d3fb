using System.Data;
using SystemClass;
using GeneralClass;
using BrironexDataControls.DataSets;
using BL.Main;

// Module      :  Common UI
// Menu        :  Master
// Form        :  Carrier Master
// Purpose     :  To add carrier. 
                 
namespace BL.CommonUI
{
    /// <summary>
    /// Carrier master: validation, carrier lookup for print formats, and row import.
    /// </summary>
    class blCarrierMaster : blMaster
    {
        #region Constructors
        public dsCarrier dsCarrierList;
        public dsCarrier dsCarrier;
        public long nUID = 0;

        public blCarrierMaster()
            : base()
        {
            SetDefaults();
        }

        public blCarrierMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion Constructors

        #region Methods

       private void SetDefaults()
       {
            dsMasterList = dsCarrierList = new dsCarrier();
            dsMaster = dsCarrier = new dsCarrier();
                        
            // Tag value passed along with the dataset through ExtendedProperties.
            dsCarrier.ExtendedProperties["Tag"] = 203;
          
            GetDataForListSP = "uspCarrierGetAll";  // Get all records from Table
            GetDataSP = "uspCarrierGetAll";         // Get records by ID from Table
            SaveDataSP = "uspCarrierAddUpd";        // Add/update records In Table
            DeleteDataSP = "uspCarrierDelete";      // Delete records 
            TranTableName = "tblCarrier_Mas";       // Transaction Table 
            UniqueColumn = "Carrier";               // Unique Column for Duplicates 
            PKIDColumn = "PKCarrierID";             // Primary Column
            CheckRefrencesSP = "uspCarrierDeleteChk"; // Check Refrence before delete
            GetUniqueDataSP = "uspCarrierUniqueGet";
            SetSPConnectionProperties();
        }

        /// <summary>
        /// to Validate data
        /// </summary>
        /// <returns>Message box</returns>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int nValid = 1;

            if (dsCarrier.Carrier_Mas[0].Carrier.Trim().Length == 0)
            {
                // to check empty carrier name
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Carrier Name"), "Carrier Name");
                nValid = 0;
            }
            // The duplicate lookup runs only when the carrier name is not blank.
            if (nValid == 1)
            {
                // To check duplicate records
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Carrier Name"),
                        dsCarrier.Carrier_Mas[0].Carrier);
                }
            }
            return dsMessages;
        }

        /// <summary>
        /// Get Carrier id for print format
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="CustVendID"></param>
        /// <returns></returns>
        public long blGetCarrierID(string TableName, long CustVendID)
        {
            long PKCarrierID = 0;
            string[] sParam = { "TableName", "CustVendID" };
            object[] oValue = { TableName, CustVendID };
            // Returns the carrier ID for a customer or vendor in the given table; the result is
            // converted with ToInt64.
            return BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturnId("uspGetCarrierID", sParam, oValue, PKCarrierID, ConnectionString));
        }


        /// <summary>
        /// Returns true only when the import call returns an ID above 0.
        /// </summary>
        public bool blCarrierImportRowNew(DataSet dsCarrier)
        {
            long RetVal = SystemClass.GlobalConnection.SetAddDataXML("uspCarrierImportRowNew", dsCarrier, 0, 'A', "tblCarrier_Mas", true, 203, "", "", ConnectionString);
           
            return RetVal > 0;
        }

        #endregion

    }

}
