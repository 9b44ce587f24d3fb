/*
 * Locality master business object built on blMaster. SetDefaults gives the base class the locality
 * stored procedures, names both the locality name and the area ID as unique columns, and tags the
 * editing dataset. Validation needs a non-blank name and a positive area ID before the base
 * duplicate check runs, so the check sees a complete name-and-area pair. blGetLocalityData reuses
 * the list procedure with prefix, count and area filters and fills the list dataset in place.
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
    class blLocality : blMaster
    {

        #region Fields

        /// <summary>
        /// List dataset, registered with the base class as dsMasterList and filled by
        /// blGetLocalityData.
        /// </summary>
        public dsLocality dsLocalityList;
        /// <summary>
        /// Record being edited, registered with the base class as dsMaster.
        /// </summary>
        public dsLocality dsLocality;

        #endregion

        #region Constructor

        /// <summary>
        /// To create object/instance
        /// </summary>
        public blLocality()
        {
            SetDefaults();
        }

        /// <summary>
        /// Constructor for DLL
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <param name="objSystemDef"></param>
        public blLocality(String ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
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
            dsLocalityList = new dsLocality();
            dsMasterList = dsLocalityList;

            dsLocality = new dsLocality();
            dsMaster = dsLocality;
            // The Tag extended property marks this dataset as a locality entry.
            dsLocality.ExtendedProperties["Tag"] = TagEntry.Locality;

            GetDataSP = "uspLocalityGetAll";
            GetDataForListSP = "uspLocalityGetAll";
            SaveDataSP = "uspLocalityAddUpd";
            DeleteDataSP = "uspLocalityDelete";
            TranTableName = "tblLocality_Mas";
            // Two unique columns are given to the base class, so the same locality name can be
            // used under different areas.
            UniqueColumn = "Locality";
            UniqueColumn1 = "FKAreaID";
            PKIDColumn = "PKLocalityID";
            CheckRefrencesSP = "uspLocalityDeleteChk";
            GetUniqueDataSP = "uspLocalityUniqueGet";
            SetSPConnectionProperties();            
        }

      
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            // Set to 0 by either field error. The duplicate check runs only while it stays 1.
            int IsValid = 1;

            // Trim makes a name made only of spaces count as empty.
            if(dsLocality.Locality_Mas[0].Locality.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Locality Name"), "Locality Name");                
                IsValid = 0;
            }

            // Zero and negative area IDs both count as no area selected.
            if (dsLocality.Locality_Mas[0].FKAreaID <= 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Area Name"), "Area Name");
                IsValid = 0;
            }
            
            if (IsValid == 1)
            {
                // Runs only when both the name and the area are present.
                if (CheckDuplicate().Length != 0)
                {
                    // The message names the pair, not the locality alone. A clash shows as
                    // "LocalityName - AreaName", built from the row's Locality and Area values.
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("AlreadyExist", "This combination"), dsLocality.Locality_Mas[0].Locality + " - " + dsLocality.Locality_Mas[0].Area);
                }
            }

            return dsMessages;
        }

        /// <summary>
        /// Calls the same procedure as the plain list load, adding a name prefix, a record limit
        /// and an area filter.
        /// </summary>
        public void blGetLocalityData(string Prefix, int RecordCount,long FKAreaID)
        {
            string[] ParamName = { "Prefix","RecordCount","FKAreaID" };
            object[] ParamValue = { Prefix,RecordCount,FKAreaID };
            // Fills dsMasterList, the same instance as dsLocalityList, instead of returning a new
            // dataset.
            GlobalConnection.GetDataSet(dsMasterList, GetDataForListSP, ParamName, ParamValue, ConnectionString);
        }

        #endregion
    }
}
