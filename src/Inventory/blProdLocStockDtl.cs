/*
 * Business layer for stock detail rows, one per product and location, built on the master base.
 * SetDefaults points the base at the stock detail table and its procedures. It names three unique
 * columns: product, location and batch. blValidData checks the first ProdLocStock_Dtl row before a
 * save and collects errors into a message dataset.
 */
using System;

using BrironexDataControls;
using BrironexDataControls.DataSets;

using GeneralClass;

namespace BL.Inventory
{
    class blProdLocStockDtl : Main.blMaster
    {
        public BrironexDataControls.DataSets.dsProdLocStock dsProdLocStockList;
        public BrironexDataControls.DataSets.dsProdLocStock dsProdLocStock;
        
        public blProdLocStockDtl()
        {
            SetDefaults();
        }

        public blProdLocStockDtl(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // As in the other masters, the chained assignments make the base's list and edit
            // datasets the same instances as the typed fields.
            dsMasterList = dsProdLocStockList = new BrironexDataControls.DataSets.dsProdLocStock();
            dsMaster = dsProdLocStock = new BrironexDataControls.DataSets.dsProdLocStock();
            dsProdLocStock.ExtendedProperties["Tag"] = 128;

            GetDataSP = "uspProdLocStockGetAll";
            GetDataForListSP = "uspProdLocStockGetAll";
            SaveDataSP = "uspProdLocStockAddUpd";
            DeleteDataSP = "uspProdLocStockDelete";
            TranTableName = "tblProdLocStock_Dtl";
            // Uniqueness spans three columns, so a row is a duplicate only when product, location
            // and batch all match an existing row.
            UniqueColumn = "FKProdID"; 
            UniqueColumn1 = "FKLocationID"; 
            UniqueColumn2 =  "Batch";
            PKIDColumn = "PKProdLocStockID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspProdLocStockDtlUniqueGet";

            SetSPConnectionProperties();

        }

        /// <summary>
        /// Product and location must both be chosen, meaning ids above zero. Batch is not validated
        /// here.
        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            dsMessages = new BrironexDataControls.DataSets.dsMessage();
            Int32 retValue = 1;

            if (dsProdLocStock.ProdLocStock_Dtl[0].FKProdID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Product Name"), "Product");
                retValue = 0;
            }
            if (dsProdLocStock.ProdLocStock_Dtl[0].FKLocationID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Location Name"), "Location");
                retValue = 0;
            }
            
            // The combination lookup runs only when both ids are valid. Its message names the
            // product and location text joined by " - ".
            if (retValue == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AlreadyExist", "This Combination"), dsProdLocStock.ProdLocStock_Dtl[0].Product + " - " + dsProdLocStock.ProdLocStock_Dtl[0].StockLocation);

                }

            }
            return dsMessages;
        }

    }
}
