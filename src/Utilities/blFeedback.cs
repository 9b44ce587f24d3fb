/*
 * Configures the generic master-record workflow of BL.Main.blMaster for feedback entries.
 * SetDefaults runs from both constructors. It points the base dataset fields at typed feedback
 * datasets and names the stored procedures, table and key column that the base uses to load, save
 * and delete. blValidData checks the first feedback row before a save, and blGetFeedBackList reads
 * the list straight from the database.
 */
using System;
using BrironexDataControls.DataSets;
using SystemClass;
using System.Data;

namespace BL.Utilities
{
    class blFeedback : BL.Main.blMaster
    {
        public dsFeedback dsFeedback;
        public dsFeedback dsFeedbackList;

        public blFeedback()
        {
            SetDefaults();
        }

        public blFeedback(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        
        private void SetDefaults()
        {
            // dsMaster and dsFeedback are one instance, and so are the two list fields, so rows
            // loaded or saved through the base are the rows blValidData checks.
            dsMaster = dsFeedback = new dsFeedback();
            dsMasterList = dsFeedbackList = new dsFeedback();

            // The single-record load and the list load name the same procedure.
            GetDataSP = "uspGetAllFeedBack";
            GetDataForListSP = "uspGetAllFeedBack";
            SaveDataSP = "uspFeedBackInsert";
            DeleteDataSP = "uspFeedbackDelete";
            TranTableName = "tblFeedbackInsert";
            UniqueColumn = "";
            PKIDColumn = "PKFeedbackID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspGetFeedback";

        }

        /// <summary>
        /// Only row 0 of the Feedback table is read, so at least one row must exist. Both checks
        /// always run, so a blank name and blank text give two messages. Values made only of spaces
        /// count as blank.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            if (dsFeedback.Feedback[0].SenderName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Name"), "Empty Name");
            }

            if (dsFeedback.Feedback[0].UserFeedback.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("FeedPlace"), "Empty FeedBack");
            }

            return dsMessages;
        }

        public DataSet blGetFeedBackList()
        {
            // Runs the same procedure as GetDataForListSP but returns a new untyped DataSet
            // instead of filling dsFeedbackList.
            return GlobalConnection.GetDataSet("uspGetAllFeedBack", ConnectionString);
        }
    }
}
