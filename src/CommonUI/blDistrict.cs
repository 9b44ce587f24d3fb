/*
 * District master business object built on blMaster. SetDefaults gives the base class the district
 * stored procedures and column names, tags the editing dataset, and then sets the procedure
 * connection properties. Validation needs a non-blank district name and a positive state ID. The
 * base duplicate check runs only when both of those pass, so a record is checked against existing
 * districts only once its own fields are complete.
 */
using System;
using System.ServiceModel;
using Microsoft.Data.SqlClient;
using BrironexDataControls.DataSets;
using BL.Main;
using SystemClass;
using GeneralClass;
using ErrorClass;
using static SystemClass.MessageClass;

namespace BL.CommonUI
{
    class blDistrict : blMaster
    {

        #region Fields

        /// <summary>
        /// List dataset, registered with the base class as dsMasterList.
        /// </summary>
        public dsDistrict dsDistrictList;
        /// <summary>
        /// Record being edited, registered with the base class as dsMaster.
        /// </summary>
        public dsDistrict dsDistrict;

        #endregion

        #region Constructor

        /// <summary>
        /// To create object/instance
        /// </summary>
        public blDistrict()
        {
            SetDefaults();
        }

        /// <summary>
        /// Constructor for DLL
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <param name="objSystemDef"></param>
        public blDistrict(String ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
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
            dsDistrictList = new dsDistrict();
            dsMasterList = dsDistrictList;

            dsDistrict = new dsDistrict();
            dsMaster = dsDistrict;
            // The Tag extended property marks this dataset as a district entry.
            dsDistrict.ExtendedProperties["Tag"] = TagEntry.District;

            GetDataSP = "uspDistrictGetAll";
            GetDataForListSP = "uspDistrictGetAll";
            SaveDataSP = "uspDistrictAddUpd";
            DeleteDataSP = "uspDistrictDelete";
            TranTableName = "tblDistrict_Mas";
            // The district name column is given to the base class as its unique column.
            UniqueColumn = "District";
            PKIDColumn = "PKDistrictID";
            CheckRefrencesSP = "uspDistrictDeleteChk";
            GetUniqueDataSP = "uspDistrictUniqueGet";
            // Called only after every procedure and column name above has been assigned.
            SetSPConnectionProperties();            
        }

      
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            // Set to 0 by either field error. For example, a blank name gives IsValid 0, so the
            // duplicate check is skipped and only the empty-field errors are returned.
            int IsValid = 1;

            // Trim makes a name made only of spaces count as empty.
            if(dsDistrict.District_Mas[0].District.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "District Name"), "District Name");                
                IsValid = 0;
            }

            // Zero and negative state IDs both count as no state selected.
            if (dsDistrict.District_Mas[0].FKStateID <= 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "State Name"), "State Name");
                IsValid = 0;
            }
            
            if (IsValid == 1)
            {
                // Any non-empty result from the base duplicate check adds the "already exists"
                // error, with the district name as the message's field text.
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("AlreadyExist", "District"), dsDistrict.District_Mas[0].District);
                }
            }

            return dsMessages;
        }

        #endregion
    }
}
