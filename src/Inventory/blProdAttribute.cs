/*
 * Declares the business object for the product attribute master on top of blMaster: SetDefaults
 * wires its procedures, table and columns. blValidData checks for a blank attribute and for a
 * duplicate. Other methods import a row, load the attributes of one product, refill the shared
 * list dataset for one attribute category, and return the category and category-wise attribute
 * lists.
 */
using System;
using SystemClass;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets; 
using BL.Main;
using ErrorClass;   

namespace BL.Inventory
{
    class blProdAttribute : blMaster
    {
        /// <summary>
        /// This field holds the id returned by the last import.
        /// </summary>
        private long nUID;

        public dsProdAttribute dsProdAttributeList;
        public dsProdAttribute dsProdAttribute;

        public blProdAttribute() { SetDefaults(); }

        public blProdAttribute(string ConnectionString, SystemDef objSystemDef, ReturnTypes objRetTypes) : base(ConnectionString, objSystemDef, objRetTypes) { SetDefaults(); }

        void SetDefaults()
        {
            dsMasterList = dsProdAttributeList = new dsProdAttribute();
            dsMaster = dsProdAttribute = new dsProdAttribute();
            dsProdAttribute.ExtendedProperties["Tag"] = (int)General.Master.RcmProdAttrMaster; 
            GetDataSP = "uspProdAttrGetAll";
            GetDataForListSP = "uspProdAttrGetAll";
            SaveDataSP = "uspProdAttrAddUpd";
            DeleteDataSP = "uspProdAttrDelete";
            TranTableName = "tblProdAttr_Mas";
            UniqueColumn = "Attribute"; 
            PKIDColumn = "PKProdAttrID";
            CheckRefrencesSP = "uspProdAttrDeleteChk";
            GetUniqueDataSP = "uspProdAttrUniqueGet";
            SetSPConnectionProperties();
        }
        /// <summary>
        /// This function is used for validating input data
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int nSuccess = 1; 
         
            // An attribute that trims to empty is rejected, and the duplicate check is then
            // skipped.
            if (dsProdAttribute.ProdAttribute_Mas[0].Attribute.Trim().Length == 0)            
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Empty,"Attribute"), "Attribute");
                nSuccess = 0;
            }

            if (nSuccess == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Unique, "Attribute Name"), dsProdAttribute.ProdAttribute_Mas[0].Attribute);
                    // Clearing nSuccess here affects nothing later in this method, because no
                    // alias check follows.
                    nSuccess = 0;
                }
            }
            return dsMessages;
        }

        public bool blProdAttrImportRowNew(DataSet dsProdAttr)
        {
            // The returned id is stored, and only a positive id is reported as a successful
            // import.
            nUID = GlobalConnection.SetAddDataXML("uspProdAttrImport", dsProdAttr, 0, 'A', "tblProdAttr_Mas", true, (int)General.Master.RcmProdAttrMaster, "", "", ConnectionString);
            return nUID > 0;
        }

        public DataSet blProdAttrDtlGet(long FKProdID)
        {
            // The product id is sent under the parameter name "MainID".
            return GlobalConnection.GetDataSet("uspProductAttrGet", "MainID", FKProdID, ConnectionString);
        }

        public void blProdAttrGetAll(string AttrCatg)
        {
            string[] ParameterName = { "AttrCatg" };
            object[] ParameterValue = { AttrCatg };
            // The results fill dsProdAttributeList, which is also blMaster's dsMasterList, through
            // the list procedure filtered by an attribute category.
            GlobalConnection.GetDataSet(dsProdAttributeList, "uspProdAttrGetAll", ParameterName, ParameterValue, ConnectionString);
        }

        public DataSet blAttrCategoryGetAll()
        {
            // Returns the procedure's rows with no parameters.
            return GlobalConnection.GetDataSet("uspGetAllAttrCategory", ConnectionString);
        }
        public DataSet blGetCatgWiseAttr() 
        {
            return GlobalConnection.GetDataSet("uspGetCatgWiseAttr", ConnectionString);
        }
    }
}
