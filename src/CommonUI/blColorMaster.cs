using SystemClass;
using BrironexDataControls.DataSets;
using BL.Main;

namespace BL.CommonUI
{
    /// <summary>
    /// Color master: the standard master setup plus a reference column used before delete.
    /// </summary>
    class blColorMaster : blMaster
    {
        public dsColor dsColorList;
        public dsColor dsColor;

        #region Constructors

        public blColorMaster()
            : base()
        {
            SetDefaults();
        }

        public blColorMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion Constructors

        #region Methods
        private void SetDefaults()
        {
            dsMasterList = dsColorList = new dsColor();
            dsMaster = dsColor = new dsColor();

            dsColor.ExtendedProperties["Tag"] = 125;
            GetDataSP = "uspColorGetAll";  // Get all records from Table
            GetDataForListSP = "uspColorGetAll";  // Get all records for List from Table
            SaveDataSP = "uspColorAddUpd"; // Add/update records In Table
            DeleteDataSP = "uspColorDelete"; // Delete records 
            TranTableName = "tblColor_Mas"; // Transaction Table 
            UniqueColumn = "Color";// Unique Column for Duplicates 
            // Color is both the unique column and the reference column checked before delete.
            RefColumn = "Color"; // Column to validate reference (eg. with Product table).
            PKIDColumn = "PKColorID"; // Primary Column
            CheckRefrencesSP = "uspColorDeleteChk"; // Check Refrence before delete
            GetUniqueDataSP = "uspColorUniqueGet";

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

            if (dsColor.Color_Mas[0].Color.Trim().Length == 0)
            {
                // to check empty color name
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Color"), "Color");
                nValid = 0;
            }
            // The duplicate lookup runs only when the color name is not blank.
            if (nValid == 1)
            {
                // To check duplicate records
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Name"),
                        dsColor.Color_Mas[0].Color);
                }
            }
            return dsMessages;

        }

        #endregion Methods

    }
}
