/*
 * Maintains the customer attribute master through the shared master logic. SetDefaults points the
 * list and edit datasets and every stored procedure and key name the base class uses at the
 * attribute tables. The class adds its own validation, an import through XML, and lookups of
 * attributes by category.
 */
using System.Data;

using SystemClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using BL.Main;

namespace BL.Sale
{
    class blCustAttribute : blMaster
    {

        public dsCustAttribute dsCustAttributeList;
        public dsCustAttribute dsCustAttribute;

        //global variables  
        long nUID;

        public blCustAttribute()
        {

            SetDefaults();
        }

        public blCustAttribute(string ConnectionString,
                      SystemDef objSystemDef,
                      ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

            SetDefaults();
        }

        /// <summary>
        /// Both constructors call this, so the dataset references and procedure names are set
        /// before any base method runs.
        /// </summary>
        private void SetDefaults()
        {
            dsMasterList = dsCustAttributeList = new dsCustAttribute();
            dsMaster = dsCustAttribute = new dsCustAttribute();
            dsCustAttribute.ExtendedProperties["Tag"] = 212; //CustomerType
            GetDataSP = "uspCustAttrGetAll";
            GetDataForListSP = "uspCustAttrGetAll";
            SaveDataSP = "uspCustAttrAddUpd";
            DeleteDataSP = "uspCustAttrDelete";
            TranTableName = "tblCustAttr_Mas";
            UniqueColumn = "Attribute";
            PKIDColumn = "PKCustAttrID";
            CheckRefrencesSP = "uspCustAttrDeleteChk";
            GetUniqueDataSP = "uspCustAttrUniqueGet";
            SetSPConnectionProperties();
        }
        public override dsMessage blValidData()
        {
            // A new message set is created on each call, so errors from an earlier validation do
            // not carry over.
            dsMessages = new dsMessage();

            int isOk = 1;

            // Checks only the first master row, so a row must be present.
            if (dsCustAttribute.CustAttribute_Mas[0].Attribute.Trim().Length == 0)
            {

                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Attribute")
                                            , "Attribute");
                isOk = 0;
            }


            // The duplicate lookup runs only when the name is not blank, so an empty name reports
            // one error, not two.
            if (isOk == 1 && CheckDuplicate().Length != 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Attribute Name")
                                            , dsCustAttribute.CustAttribute_Mas[0].Attribute);
                isOk = 0;
            }

            return dsMessages;
        }

        public bool blCustAttrImportRowNew(DataSet dsCustAttr)
        {
            // Sends the whole dataset as XML in Add mode; the method returns true whenever this
            // call completes.
            nUID = SystemClass.GlobalConnection.SetAddDataXML("uspCustAttrImport", dsCustAttr, 0L, 'A', "tblCustAttr_Mas", true, 212, "", "", ConnectionString);
            return true;
        }



        public void blCustAttrDtlGetAll()
        {
            SystemClass.GlobalConnection.GetDataSet(dsCustAttributeList, "uspCustAttrDtlGetAll", (string[])null, (object[])null, ConnectionString);
        }


        /// <summary>
        /// Fills the same list dataset as blCustAttrDtlGetAll, but limited to one attribute
        /// category.
        /// </summary>
        public void blCustAttrGetAll(string AttrCatg)
        {

            string[] PName;
            object[] PValue;


            PName = new string[1] { "AttrCatg" };
            PValue = new object[1] { AttrCatg };


            SystemClass.GlobalConnection.GetDataSet(dsCustAttributeList, "uspCustAttrGetAll", PName, PValue, ConnectionString);

        }


        public DataSet blAttrCategoryGetAll()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetAllPartyAttrCategory", ConnectionString);

        }

        public DataSet blGetCatgWiseAttr()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspGetCatgWiseAttr", ConnectionString);

        }
    }
}
