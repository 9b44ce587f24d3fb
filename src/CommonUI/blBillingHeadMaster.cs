/*
 * Maintains billing heads, each linked to an account, through the shared master-record base class.
 * SetDefaults wires the typed datasets and procedure names into the base. blValidData requires a
 * name and an account before checking the name for duplicates, and blGetDataForList fills the list
 * dataset for a lookup filtered by prefix.
 */
using System;
using SystemClass;
using BrironexDataControls.DataSets;

namespace BL.CommonUI
{
    class blBillingHeadMaster : BL.Main.blMaster
    {
        public dsBillingHead dsBillingHeadList;
        public dsBillingHead dsBillingHead;

        public blBillingHeadMaster()
        {
            SetDefaults();
        }
        public blBillingHeadMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }


        private void SetDefaults()
        {
            dsBillingHeadList = new dsBillingHead();
            dsMasterList = dsBillingHeadList;

            dsBillingHead = new dsBillingHead();
            dsMaster = dsBillingHead;

            base.dsMaster.ExtendedProperties["Tag"] = 217;

            GetDataSP = "uspBillingHeadGetAll";
            GetDataForListSP = "uspBillingHeadGetAll";
            SaveDataSP = "uspBillingHeadAddUpd";
            DeleteDataSP = "uspBillingHeadDelete";
            TranTableName = "tblBillingHead_Mas";
            UniqueColumn = "BillingHead";
            PKIDColumn = "PKBillingHeadID";
            CheckRefrencesSP = "uspBillingHeadDeleteChk";
            GetUniqueDataSP = "uspBillingHeadUniqueGet";

            SetSPConnectionProperties();
        }

        /// <summary>
        /// The name must be non-blank after Trim and FKAccountID must be positive. Only when both
        /// hold does the duplicate check run, so a blank form gives two messages but never a
        /// duplicate message.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int Flag = 1;

            if (dsBillingHead.BillingHead_Mas[0].BillingHead.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "BillingHead Name"), "Billing Head");
                Flag = 0;
            }

            if (dsBillingHead.BillingHead_Mas[0].FKAccountID <= 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Account Name"), "Account");
                Flag = 0;
            }

            if (Flag == 1)
            {
                if (CheckDuplicate().Length > 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "BillingHead Name"), dsBillingHead.BillingHead_Mas[0].BillingHead);
                }
            }
            return dsMessages;
        }

        /// <summary>
        /// Calls uspBillingHeadGetAll with the prefix, objSystemDef.ProductCount as the record
        /// count, TransactionType as AppliedOn and the ForIntDrNote switch. It fills
        /// dsBillingHeadList in place and returns nothing, so callers read the results from that
        /// field.
        /// </summary>
        public void blGetDataForList(string Prefix, string TransactionType, bool ForIntDrNote)
        {
            string[] ParaNames = { "Prefix", "RecordCount", "AppliedOn", "ForIntDrNote" };
            object[] ParaValues = { Prefix, objSystemDef.ProductCount, TransactionType, ForIntDrNote };
            SystemClass.GlobalConnection.GetDataSet(dsBillingHeadList, "uspBillingHeadGetAll", ParaNames, ParaValues, ConnectionString);
        }
    }
}
