/*
 * Sets up the shared master-record logic of Main.blMaster for countries. SetDefaults, run by both
 * constructors, names the dataset, stored procedures, table and key columns that the base class
 * works with. blValidData checks the edited row before saving.
 */
using System;
using BrironexDataControls.DataSets;
using GeneralClass;

namespace BL.CommonUI
{
    class blCountry : Main.blMaster
    {
        public dsCountry dsCountryList;
        public dsCountry dsCountry;
        public blCountry()
        {
            SetDefaults();
            
        }

        public blCountry(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes
            )
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
           
        }

        /// <summary>
        /// dsMasterList and dsMaster point to the same objects as the typed fields, so base class
        /// loads and saves fill what callers read here. SetSPConnectionProperties is called after
        /// every name is set.
        /// </summary>
        private void SetDefaults()
        {
            dsMasterList = dsCountryList = new dsCountry();
            dsMaster = dsCountry = new dsCountry();
            dsCountry.ExtendedProperties["Tag"] = 102;
            GetDataSP = "uspCountryGetAll";
            GetDataForListSP = "uspCountryGetAll";
            SaveDataSP = "uspCountryAddUpd";
            DeleteDataSP = "uspCountryDelete";
            TranTableName = "tblCountry_Mas";
            UniqueColumn = "Country";
            PKIDColumn = "PKCountryID";
            CheckRefrencesSP = "uspCountryDeleteChk";
            GetUniqueDataSP = "uspCountryUniqueGet";
            SetSPConnectionProperties();
       }
        
        /// <summary>
        /// Only row 0 is checked. An empty name skips the duplicate lookup, and a non-empty
        /// CheckDuplicate result means the name is already in use. An empty dsMessages means the
        /// row is valid.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            int IsValid = 1;
            // Trim makes a whitespace-only name count as empty.
            if (dsCountry.Country_Mas[0].Country.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Country Name"),
                                       "Country Name");
                IsValid = 0;
            }

            if (IsValid == 1)
            {
                if (CheckDuplicate().Length > 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Country Name"),
                                      dsCountry.Country_Mas[0].Country);
                }
            }

            return dsMessages;
        }

    }
}
