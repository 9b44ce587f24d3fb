/*
 * Declares the business object for the inventory product attribute master on top of blMaster:
 * SetDefaults wires its procedures, table and columns. blValidData checks for a blank name and for
 * a duplicate, and when objSystemDef.UniqueAlias is set it also checks for a duplicate alias.
 * blGetInvProdAttrAll runs the list procedure with a name prefix and a row count and returns a new
 * DataSet.
 */
using SystemClass;
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;
using BL.Main;
using ErrorClass; 

namespace BL.Inventory
{
    class blInvProdAttr : blMaster
    {
        public dsInvProdAttribute dsInvProdAttrList;
        public dsInvProdAttribute dsInvProdAttr;
        public long nUID = 0;

        public blInvProdAttr() { SetDefaults(); }

        public blInvProdAttr(string ConnectionString, SystemDef objSystemDef, ReturnTypes objRetTypes) : base(ConnectionString, objSystemDef, objRetTypes) { SetDefaults(); }

        void SetDefaults()
        {
            dsMasterList = dsInvProdAttrList = new dsInvProdAttribute();
            dsMaster = dsInvProdAttr = new dsInvProdAttribute();
            dsInvProdAttr.ExtendedProperties["Tag"] = (int)General.Master.InvProdAttrMaster;
            GetDataSP = "uspInvProdAttrGetAll";
            GetDataForListSP = "uspInvProdAttrGetAll";
            SaveDataSP = "uspInvProdAttrAddUpd";
            DeleteDataSP = "uspInvProdAttrDelete";
            TranTableName = "tblInvProdAttr_Mas";
            UniqueColumn = "Name";
            PKIDColumn = "PKInvAttrID";
            CheckRefrencesSP = "uspInvProdAttrDeleteCheck";
            GetUniqueDataSP = "uspInvProdAttrUniqueGet";
            SetSPConnectionProperties();
        }
        /// <summary>
        /// This function is used for validating input data
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int nSuccess = 1;

            // The name is trimmed first, so a name of spaces only counts as empty and both later
            // checks are skipped.
            if (dsInvProdAttr.InvProdAttr_Mas[0].Name.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Empty, "Attribute Name"), "Attribute Name");
                nSuccess = 0;
            }

            if (nSuccess == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Unique, "Name"), dsInvProdAttr.InvProdAttr_Mas[0].Name);
                }
            }
            // nSuccess is not cleared when the name is a duplicate, so the alias check still runs
            // after a duplicate-name error and both messages can be added. nSuccess is passed by
            // ref, so CheckDuplicateAlias can change it.
            if (nSuccess == 1)
            {
                if (objSystemDef.UniqueAlias == true)
                {
                    CheckDuplicateAlias(dsMessages, ref nSuccess);
                }
            }

            return dsMessages;
        }

        public DataSet blGetInvProdAttrAll(string Prefix, long RecordCount)
        {
            DataSet lsInvProdAttr = new DataSet();
            string[] ParameterName = {"Prefix","RecordCount"};
            object[] ParameterValue = { Prefix, RecordCount };
            // The empty DataSet made above is replaced by the one the procedure returns.
            lsInvProdAttr = GlobalConnection.GetDataSet("uspInvProdAttrGetAll", ParameterName, ParameterValue, ConnectionString);
            return lsInvProdAttr;
        }
    }
}
