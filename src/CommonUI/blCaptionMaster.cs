/*
 * Edits the alternate names of system captions through blMaster. SetDefaults, run by both
 * constructors, points the shared datasets at a dsCaptionMaster pair. It also names the get,
 * unique-get and update procedures, the caption table and the key columns. blValidData then checks
 * the first Caption_Mas row for an English name and, only if that is present, for an alternate
 * name.
 */
using SystemClass;
using BrironexDataControls.DataSets;
using BL.Main;

// Module      : Common UI
// Menu        : Setup
// Form        : Caption Master
// Purpose     : To Update, Delete Captions Data.
// Description : Program to Update, Delete Caption Data.
                 
namespace BL.CommonUI
{
    class blCaptionMaster : blMaster
    {
        public dsCaptionMaster dsCaptionMasterList;
        public dsCaptionMaster dsCaptionMaster;
        
       
        #region Constructors

        public blCaptionMaster()
            : base()
        {
            SetDefaults();
        }
        public blCaptionMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        #endregion Constructors
        
        #region Methods

        private void SetDefaults()
        {
            dsMasterList = dsCaptionMasterList = new dsCaptionMaster();
            dsMaster = dsCaptionMaster = new dsCaptionMaster();

            GetDataSP = "uspSysCaptionGetAll";
            GetUniqueDataSP = "uspSysCaptionUniqueGet";
            GetDataForListSP = "uspSysCaptionGetAll";
            SaveDataSP = "uspCaptionUpdate";
            TranTableName = "tblSysCaptions";
            
            // UniqueColumn1 adds FKRegionID as a second key column beside AlternateName for
            // duplicate checks.
            UniqueColumn = "AlternateName";
            UniqueColumn1 = "FKRegionID";
            PKIDColumn = "PKCaptionID";
            
        }

        /// <summary>
        /// to Validate data
        /// </summary>
        /// <returns>Message box</returns>
        public override dsMessage blValidData()
        {
            // Clearing the Message 
            dsMessages = new dsMessage();
            // This is an exact comparison with string.Empty, so a name made only of spaces is not
            // reported as empty.
            if (dsCaptionMaster.Caption_Mas[0].EnglishName == string.Empty)
            {
                // Message if English name is empty
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "English Name"), "CaptionMaster");
            }
            else
            {
                // Checked only when the English name is present, so at most one message is ever
                // returned.
                if (dsCaptionMaster.Caption_Mas[0].AlternateName == string.Empty)
                {
                    // Message if alternate name is empty
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Alternate Name"), "CaptionMaster");
                }
            }

            return dsMessages;
        }

        #endregion Methods

    }
}
