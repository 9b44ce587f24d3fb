/*
 * Sets up the shared master-record logic of Main.blMaster for credit card types. SetDefaults,
 * called by both constructors, names the dataset, procedures, table and key columns. blValidData
 * checks the edited row, and blGetAllCrCardType reads a filtered list straight from the database.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using GeneralClass;

namespace BL.CommonUI
{
    class blCrCardTypeMaster : Main.blMaster
    {
        public dsCreditCardType dsCreditCardTypeList;
        public dsCreditCardType dsCreditCardType;
        public blCrCardTypeMaster()
        {
            SetDefaults();
            
        }

        public blCrCardTypeMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes
            )
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
           
        }

        /// <summary>
        /// The base dataset fields point to the typed credit card datasets, so base class
        /// operations fill them. SetSPConnectionProperties is called after every procedure and
        /// column name is set.
        /// </summary>
        private void SetDefaults()
        {
            dsMasterList = dsCreditCardTypeList = new dsCreditCardType();
            dsMaster = dsCreditCardType = new dsCreditCardType();
            dsCreditCardType.ExtendedProperties["Tag"] = 202;
            GetDataSP = "uspCrCardTypeGetAll";
            GetDataForListSP = "uspCrCardTypeGetAll";
            SaveDataSP = "uspCrCardTypeAddUpd";
            DeleteDataSP = "uspCrCardTypeDelete";
            TranTableName = "tblCrCardType_Mas";
            UniqueColumn = "CreditCardType";
            PKIDColumn = "PKCrCardTypeID";
            CheckRefrencesSP = "uspCrCardDeleteChk";
            GetUniqueDataSP = "uspCrCardTypeUniqueGet";
            SetSPConnectionProperties();
       }
        
        /// <summary>
        /// Both field checks always run, so a row with a blank name and no posting account returns
        /// two messages together. The duplicate lookup runs only when both checks pass, and reports
        /// AlreadyExist rather than Unique.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            int IsValid = 1;
            if (dsCreditCardType.CreditCardType_Mas[0].CreditCardType.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Credit Card Name"),
                                       "Credit Card Name");
                IsValid = 0;
            }
            // A posting ID of zero or less counts as no account chosen.
            if (dsCreditCardType.CreditCardType_Mas[0].FKPostingID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Posting Account Name"),
                                       "Posting Account");
                IsValid = 0;
            }

            if (IsValid == 1)
            {
                if (CheckDuplicate().Length > 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AlreadyExist", "This Credit Card Name"),
                                      dsCreditCardType.CreditCardType_Mas[0].CreditCardType);
                }
            }

            return dsMessages;
        }
        /// <summary>
        /// Calls uspCrCardTypeGetAll directly, bypassing the configured base procedures. It passes
        /// the prefix, objSystemDef.ProductCount as RecordCount, and the IsNetBanking flag, and
        /// returns the resulting DataSet.
        /// </summary>
        public DataSet blGetAllCrCardType(string Prefix, int RecordCount,bool IsNetBanking)
        {
            string[] paramName = { "Prefix", "RecordCount","IsNetBanking" };
            Object[] paramValue = { Prefix, objSystemDef.ProductCount, IsNetBanking };
            return SystemClass.GlobalConnection.GetDataSet("uspCrCardTypeGetAll", paramName, paramValue, ConnectionString);

        }
    }
}
