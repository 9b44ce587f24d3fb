/*
 * Declares the business object for the marketing company master on top of blMaster: SetDefaults
 * sets the procedures, table, columns and dataset tag. blValidData rejects a blank company name
 * and then, when the name is present, checks for a duplicate name and, if objSystemDef.UniqueAlias
 * is set, for a duplicate alias.
 */
using System;
using SystemClass;
using GeneralClass;
using BrironexDataControls.DataSets;
using BL.Main;
using ErrorClass;

namespace BL.Inventory
{
    class blMktCompany : blMaster
    {
        public dsMktCompany  dsMktCompanyList;
        public dsMktCompany  dsMktCompany;
        public long nUID = 0;

        public blMktCompany() { SetDefaults(); }

        public blMktCompany(string ConnectionString, SystemDef objSystemDef, ReturnTypes objRetTypes) : base(ConnectionString, objSystemDef, objRetTypes) { SetDefaults(); }

        void SetDefaults()
        {
            // The list and edit datasets are shared with blMaster through dsMasterList and
            // dsMaster, so base loads and saves use these same instances.
            dsMasterList = dsMktCompanyList = new dsMktCompany();
            dsMaster = dsMktCompany = new dsMktCompany();
            dsMktCompany.ExtendedProperties["Tag"] = (int)General.Master.RcmMktCompanyMaster; 

            GetDataSP = "uspMktCompanyGetAll";
            GetDataForListSP = "uspMktCompanyGetAll";
            SaveDataSP = "uspMktCompanyAddUpD";
            DeleteDataSP = "uspMktCompanyDelete";
            TranTableName = "tblMktCompany_Mas";
            UniqueColumn = "CompanyName";
            PKIDColumn = "PKMktCompanyID";
            CheckRefrencesSP = "uspMktCompanyDeleteCheck";
            GetUniqueDataSP = "uspMktCompanyUniqueGet";
            SetSPConnectionProperties();
        }
        /// <summary>
        /// This function is used for validating input data
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int nSuccess = 1;

            // A name of spaces only is rejected after trimming, and both later checks are then
            // skipped.
            if (dsMktCompany.MktCompany_Mas[0].CompanyName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Empty,"Company Name"), "Company Name");
                nSuccess = 0;
            }

            if (nSuccess == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Unique,"Name"), dsMktCompany.MktCompany_Mas[0].CompanyName);
                }
            }
            // A duplicate name does not clear nSuccess, so the alias check still runs and can add
            // a second message.
            if (nSuccess == 1)
            {
                if (objSystemDef.UniqueAlias == true)
                {
                    CheckDuplicateAlias(dsMessages, ref nSuccess);
                }
            }
            return dsMessages;
        }
    }
}
