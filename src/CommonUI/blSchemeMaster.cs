/*
 * Scheme master records are handled on the blMaster base, tied to a During value given at
 * construction. SetDefaults shares two dsDiscountMas instances with the base, names the scheme
 * procedures and sets display captions on the list columns. blValidData writes During into the
 * edited row and checks that row, and blGetData loads the list filtered by During.
 */
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;
namespace BL.CommonUI
{
    class blSchemeMaster : Main.blMaster
    {
        public dsDiscountMas dsSchemeMas;
        public dsDiscountMas dsSchemeMasList;
        /// <summary>
        /// Set once by either constructor. It is written into each validated row and sent as the
        /// During parameter when the list is loaded.
        /// </summary>
        public char During;

        public blSchemeMaster(char During)
        {
            SetDefaults(During);
        }
        public blSchemeMaster(char During, string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults(During);
        }
        private void SetDefaults(char During)
        {
            dsMasterList = dsSchemeMasList = new dsDiscountMas();
            dsMaster = dsSchemeMas = new dsDiscountMas();

            GetDataSP = "uspSchemeGetAll";
            GetDataForListSP = "uspSchemeGetAll";
            SaveDataSP = "uspSchemeAddUpd";
            DeleteDataSP = "uspSchemeDelete";
            TranTableName = "tblScheme_Mas";
            UniqueColumn = "FKProdID";
            PKIDColumn = "PKSchemeMasID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspSchemeUniqueGet";
            this.During = During;
            // Captions are set on the list data set's columns only, not on dsSchemeMas.
            dsSchemeMasList.Discount_Mas.FreeQtyColumn.Caption = "Free Qty";
            dsSchemeMasList.Discount_Mas.FreeValueColumn.Caption = "Free Value";
            dsSchemeMasList.Discount_Mas.FreeProductColumn.Caption = "Free Product";
            dsSchemeMasList.Discount_Mas.LowestFreeColumn.Caption = "Lowest Free";
            dsSchemeMasList.Discount_Mas.ApplyAmtColumn.Caption = "Apply Amt/N";

        }

        /// <summary>
        /// Unlike the other masters, each check here runs on its own and no duplicate lookup is
        /// made, so several messages can come back together. For example, ApplyQty 5 with
        /// ApplyQtyUnit ' ' adds a unit error even when every other check passes.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            dsSchemeMas.Discount_Mas[0].During = this.During;
            drDiscountMas dr = dsSchemeMas.Discount_Mas[0];

            // Fails only when every listed key and ApplyAmt are all 0; any one non-zero value
            // satisfies this check.
            if ((dr.FKLocationID == 0) && (dr.FKPartyID == 0) && (dr.FKReferByID == 0) && (dr.FKProdID == 0) && (dr.FKProdCatgID == 0) &&
                (dr.FKMktGroupID == 0) && dr.ApplyAmt == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.BseParameter), "");
            }
            if (dr.ApplyQty == 0 && dr.ApplyAmt == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.QualQty), "Qty");
            }
            if (dr.FKFreeProdID == 0 && dr.FreeQty == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.SelectScheme), "Scheme");
            }
            if (dr.ApplyQty > 0 && dr.ApplyQtyUnit == ' ')
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.QualUnit), "Unit");
            }

            return dsMessages;
        }
        public override void blGetData()
        {
            string[] strParam = { "RecordCount", "During" };
            // The list is filtered by this object's During value, with the row limit taken from
            // objSystemDef.ProductCount.
            object[] objValue = { this.objSystemDef.ProductCount, this.During };


            SystemClass.GlobalConnection.GetDataSet(dsSchemeMasList, GetDataForListSP, strParam, objValue, this.ConnectionString);
        }


    }
}
