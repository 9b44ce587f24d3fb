/*
 * Sets up the shared blMaster workflow for narration records by naming its stored procedures,
 * table and key columns. It adds narration-specific validation and a fetch of a single record.
 * SetDefaults points the base dsMaster and dsMasterList at the same typed dsNarration objects this
 * class exposes, so changes made through either reference appear in both. Both constructors run
 * SetDefaults, so every instance starts with this configuration.
 */
using System;
using System.Data;
using System.Linq;
using BrironexDataControls.DataSets;
using SystemClass;
using BL.Main;

namespace BL.CommonUI
{
    class blNarration : blMaster
    {
        #region Class Members

        public dsNarration dsNarrationList;
        public dsNarration dsNarration;
        /// <summary>
        /// Set by blGetUniqueNarration to the ID it last fetched.
        /// </summary>
        public long nUID =0;

        #endregion Class Members

        #region Constructors

        public blNarration()
        {
            SetDefaults();
        }

        public blNarration(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // The chained assignment gives the base field and the typed field one shared instance,
            // not two copies.
            dsMasterList = dsNarrationList = new dsNarration();
            dsMaster = dsNarration = new dsNarration();

            dsNarration.ExtendedProperties["Tag"] = 213;

            //SP Names
            GetDataSP = "uspNarrationGetAll";
            GetDataForListSP = "uspNarrationGetAll";
            SaveDataSP = "uspNarrationAddUpd";
            DeleteDataSP = "uspNarrationDelete";
            TranTableName = "tblNarration_Mas";
            UniqueColumn = "Description";
            RefColumn = "Description";
            PKIDColumn = "PKNarrationID";
            CheckRefrencesSP = "uspNarrationDeleteChk";
            GetUniqueDataSP = "uspNarrationUniqueGet";

            // Called only after every name above has been assigned.
            SetSPConnectionProperties();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Validates the All Controls Data
        /// </summary>
        public override dsMessage blValidData()
        {
            // Each call creates a fresh dsMessage, so messages from an earlier validation do not
            // carry over.
            dsMessages = new dsMessage();
            int i = 1;
            // Reads row 0 of Narration_Mas, so the table must hold a row before validation. A
            // description of only spaces counts as empty.
            if (dsNarration.Narration_Mas[0].Description.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Narration Name"), "Narration");
                i = 0;
            }

            // i stays 1 only when the description is non-empty. The duplicate check is skipped for
            // a blank name, so a blank entry produces exactly one message.
            if (i == 1)
            {
                // A non-empty CheckDuplicate result adds a uniqueness message tagged with the
                // entered description.
                if (this.CheckDuplicate().Length > 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Name"), dsNarration.Narration_Mas[0].Description);
                }
            }
            return dsMessages;
        }

        public DataSet blGetUniqueNarration(long PKNarrationId)
        {
            nUID = PKNarrationId;
            nUID = PKNarrationId;
            // Creates an empty Narration_Mas table when it is missing, so the fill below has a
            // target.
            if (!dsNarration.Tables.Contains("Narration_Mas"))
            {
                dsNarration.Tables.Add("Narration_Mas");
            }
            GlobalConnection.GetDataTable(dsNarration.Tables["Narration_Mas"],
                                                      "uspNarrationUniqueGet", "MainID", PKNarrationId, ConnectionString);
            return dsNarration;
        }

        #endregion Methods
    }
}
