/*
 * MAC address master business object built on blMaster. Records are identified by the pair of MAC
 * address and application name rather than by a numeric ID. For that reason this class replaces
 * the base save, unique-load and delete logic with versions that send those two values.
 * blGetUniqueData stores the form mode and either clears or loads the editing dataset. The save
 * and the parameterless delete then read their values from the first row of that dataset, so a
 * record must be loaded or entered before either is called. Validation checks only that both key
 * fields are filled in.
 */
using System;
using System.ServiceModel;
using BrironexDataControls.DataSets;
using BL.Main;
using SystemClass;
using GeneralClass;
using ErrorClass;
using static SystemClass.MessageClass;

namespace BL.CommonUI
{
    class blMacMaster : blMaster
    {

        #region Fields

        /// <summary>
        /// Record being edited, registered with the base class as dsMaster. The overridden methods
        /// read from it through dsMaster.
        /// </summary>
        public dsMac dsMac;
        /// <summary>
        /// List dataset, registered with the base class as dsMasterList.
        /// </summary>
        public dsMac dsMacList;

        #endregion

        #region Constructor

        /// <summary>
        /// To create object/instance
        /// </summary>
        public blMacMaster()
        {
            SetDefaults();
        }

        public blMacMaster(String ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        #endregion

        #region Functions

        /// <summary>
        /// To set the defaults and initial settings
        /// </summary>
        private void SetDefaults()
        {
            dsMacList = new dsMac();
            dsMasterList = dsMacList;

            dsMac = new dsMac();
            dsMaster = dsMac;
            // The Tag extended property marks this dataset as a MAC master entry.
            dsMac.ExtendedProperties["Tag"] =TagEntry.Mac_Master;

            GetDataSP = "uspMacGetAll";
            GetDataForListSP = "uspMacGetAll";
            SaveDataSP = "uspMacAddUpd";
            DeleteDataSP = "uspMacDelete";
            TranTableName = "tblMac_Mas";
            // The MAC address and the application name are given to the base class as the two
            // unique columns that identify a record.
            UniqueColumn = "MacAddress";
            UniqueColumn1 = "AppName";            
            GetUniqueDataSP = "uspMacUniqueGet";
            SetSPConnectionProperties();            
        }

      
        /// <summary>
        /// Only blank-field checks run here, with no duplicate check. Both checks always run, so
        /// both errors can be returned together.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            // Trim makes a value made only of spaces count as empty.
            if (dsMac.Mac_Mas[0].MacAddress.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "MAC Address"), "MAC Address");                
            }
            if (dsMac.Mac_Mas[0].AppName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "AppName"), "AppName");                
            }          

            return dsMessages;
        }

        /// <summary>
        /// Save new or Modified data to database
        /// </summary>
        /// <returns></returns>
        public override long blSaveData(Boolean IsImport, ref String ErrorMessage)
        {
            // All save values come from the first row of the first table in dsMaster, so that row
            // must exist before saving.
            string MacAddress=GeneralClass.BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["MacAddress"]);
            string AppName=GeneralClass.BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["AppName"]);
            string MacStatus=GeneralClass.BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["MacStatus"]);
            // The user ID is converted to Int64, and the other columns are read as strings.
            Int64 FKUserID=GeneralClass.BrironexConvert.ToInt64(dsMaster.Tables[0].Rows[0]["FKUserID"]);
            string LogStatus=GeneralClass.BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["LogStatus"]);
          
            char Mode = GeneralClass.BrironexConvert.ToInt32(dsMaster.ExtendedProperties["ModeForm"]) == (int)SystemClass.General.FormMode.Add ? 'A' : 'E';
                
            // The five values are sent by name: user ID, MAC address, status, application name and
            // log status.
            string[] ParamName = { "FKUserId","MacAddress","MacStatus","AppName" ,"LogStatus"};
            Object[] ParamValue = { FKUserID,MacAddress,MacStatus,AppName,LogStatus };
            // The procedure's result is converted to long and returned as the saved record's ID.
            long NUID = BrironexConvert.ToInt64(GlobalConnection.SetAddData(SaveDataSP, ParamName, ParamValue, ConnectionString));
            return NUID;
        }

        /// <summary>
        /// get data on the basis of Unique columns
        /// </summary>
        /// <param name="nUID"></param>
        /// <param name="Macaddress"></param>
        /// <param name="Appname"></param>
        /// <param name="ModeForm"></param>
        public virtual void blGetUniqueData(long nUID, string Macaddress, string Appname, SystemClass.General.FormMode ModeForm)
        {
            // Stores the form mode on the dataset so that later calls can read it back from the
            // ModeForm extended property.
            dsMaster.ExtendedProperties["ModeForm"] = (int)ModeForm;
            // nUID only switches between the two branches. For example, 0 clears dsMaster for a
            // new entry, while any other value, such as 7, loads the record by MAC address and
            // application name.
            if (nUID == 0)
            {
                dsMaster.Clear();
            }
            else
            {
                String[] ParamName = { "MacAddress", "AppName" };
                Object[] ParamValue = { Macaddress,Appname };
                GlobalConnection.GetDataSet(dsMaster, GetUniqueDataSP, ParamName, ParamValue, ConnectionString);
            }
        }

        /// <summary>
        /// Delete current Object's record
        /// </summary>
        /// <returns></returns>
        public override bool blDeleteData()
        {
            // Takes the key pair from the first row of the loaded record, so a record must already
            // be present in dsMaster.
            string MacAddress = GeneralClass.BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["MacAddress"]);
            string AppName = GeneralClass.BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["AppName"]);
            return blDeleteData(MacAddress,AppName);
        }

        /// <summary>
        /// delete current Object's record
        /// </summary>
        /// <returns>true/false</returns>
        public virtual bool blDeleteData(string Macaddress, string Appname)
        {           
            // The delete procedure gets the key pair rather than a numeric ID and returns the
            // result of ExecuteSPReturn.
            string[] ParamName = { "MacAddress","AppName" };
            Object[] ParamValue ={ Macaddress,Appname};
            return GlobalConnection.ExecuteSPReturn(DeleteDataSP, ParamName, ParamValue, ConnectionString);
        }
        #endregion

    }
}
