/*
 * Sets up the shared master-record logic of Main.blMaster for currencies. SetDefaults, called by
 * both constructors, names the dataset, procedures, table and key columns the base class uses.
 * blValidData checks the edited row before it is saved.
 */
using System;
using BrironexDataControls.DataSets;
using GeneralClass;

namespace BL.CommonUI
{
    class blCurrency : Main.blMaster
    {
        public dsCurrency dsCurrencyList;
        public dsCurrency dsCurrency;
        public blCurrency()
        {
            SetDefaults();
            
        }

        public blCurrency(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes
            )
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
           
        }

        /// <summary>
        /// dsMasterList and dsMaster point to the same objects as the typed fields, so base class
        /// loads and saves land in them. SetSPConnectionProperties is called last, after every name
        /// is set.
        /// </summary>
        private void SetDefaults()
        {
            dsMasterList = dsCurrencyList = new dsCurrency();
            dsMaster = dsCurrency = new dsCurrency();
            dsCurrency.ExtendedProperties["Tag"] = 215;
            GetDataSP = "uspCurrencyGetAll";
            GetDataForListSP = "uspCurrencyGetAll";
            SaveDataSP = "uspCurrencyAddUpd";
            DeleteDataSP = "uspCurrencyDelete";
            TranTableName = "tblCurrency_Mas";
            UniqueColumn = "Currency";
            PKIDColumn = "PKCurrencyID";
            CheckRefrencesSP = "uspCurrencyDeleteChk";
            GetUniqueDataSP = "uspCurrencyUniqueGet";
            SetSPConnectionProperties();
       }
        
        /// <summary>
        /// Only row 0 is checked. A blank or whitespace-only currency name adds an Empty message
        /// and skips CheckDuplicate; a non-empty duplicate result adds Unique. An empty dsMessages
        /// means valid.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            int IsValid = 1;
            if (dsCurrency.Currency_Mas[0].Currency.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Currency Name"),
                                       "Currency Name");
                IsValid = 0;
            }

            if (IsValid == 1)
            {
                if (CheckDuplicate().Length > 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Currency Name"),
                                      dsCurrency.Currency_Mas[0].Currency);
                }
            }

            return dsMessages;
        }

    }
}
