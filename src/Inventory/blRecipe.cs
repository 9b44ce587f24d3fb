/*
 * Sets up blMaster for recipe records, which have a master row plus detail and return line tables.
 * SetDefaults wires the datasets and stored-procedure names and sets column captions in both line
 * tables. blValidData checks the recipe name and its uniqueness, then goes through each line
 * table. Lines without a product are marked ModeForm 2 and left out. Remaining lines with zero or
 * negative quantity are reported.
 */
using System;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using BL.Main;
using GeneralClass;
using SystemClass;

namespace BL.Inventory
{
	internal class blRecipe : blMaster
    {
        public dsRecipe dsRecipeList;
        public dsRecipe dsRecipe;

        public blRecipe() { SetDefaults(); }
        public blRecipe(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            dsMasterList = dsRecipeList = new dsRecipe();
            dsMaster = dsRecipe = new dsRecipe();
            dsRecipe.ExtendedProperties["Tag"] = 131;

            GetDataSP = "uspRecipeGetAll";
            GetDataForListSP = "uspRecipeGetAll";
            SaveDataSP = "uspRecipeAddUpd";
            DeleteDataSP = "uspRecipeDelete";
            TranTableName = "tblRecipe_Mas";
            UniqueColumn = "Recipe";
            PKIDColumn = "PKRecipeID";

            CheckRefrencesSP = "uspRecipeDeleteChk";
            GetUniqueDataSP = "uspRecipeUniqueGet";

            // The same two captions are set on the RecipeReturn and RecipeDtl tables.
            dsRecipe.RecipeReturn.CostRateColumn.Caption = "CostRate/N";
            dsRecipe.RecipeReturn.RateUnitDescColumn.Caption = "Rate Unit/N";
            dsRecipe.RecipeDtl.RateUnitDescColumn.Caption = "Rate Unit/N";
            dsRecipe.RecipeDtl.CostRateColumn.Caption = "CostRate/N";
            SetSPConnectionProperties();
        }

        /// <summary>
        /// Changes row state as well as reporting errors: the ModeForm marks it sets stay on the
        /// rows after the call.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            int FlagValid = 1;

            // Row 0 of Recipe_Mas must exist. If the name is empty or a duplicate, the line checks
            // below still run.
            if (this.dsRecipe.Recipe_Mas[0].Recipe.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Job Description"), "Recipe");
                FlagValid = 0;
            }
            if (FlagValid == 1 && CheckDuplicate().Length > 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Job Description"), dsRecipe.Recipe_Mas[0].Recipe);
            }

            // A line whose FKProdID is 0 gets ModeForm 2, so the "ModeForm<>2" filter below skips
            // it. A blank line with product 0 and quantity 0 therefore raises no ZeroQty error.
            foreach(BrironexDataRow sdr in dsRecipe.RecipeDtl)
            {
                drRecipeDtl dr = (drRecipeDtl)sdr;
                if (dr.FKProdID == 0)
                {
                    dr.ModeForm = 2;
                }
            }

            drRecipeDtl[] dr1 = this.dsRecipe.RecipeDtl.GetSelectedRows("ModeForm<>2");
            foreach (drRecipeDtl dr in dr1)
            {
                // Quantities 0 and -1 are both reported, each under the line's NameToDisplay.
                if (dr.Qty <= 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("ZeroQty"), dr.NameToDisplay);
                }
            }


            foreach (BrironexDataRow sdr in dsRecipe.RecipeReturn)
            {
                // RecipeReturn rows are cast to drRecipeDtl, so that table must hold the same row
                // type as RecipeDtl. Otherwise the cast throws InvalidCastException.
                drRecipeDtl dr = (drRecipeDtl)sdr;
                if (dr.FKProdID == 0)
                {
                    dr.ModeForm = 2;
                }
            }

            drRecipeDtl[] dr2 = this.dsRecipe.RecipeReturn.GetSelectedRows("ModeForm<>2");
            foreach (drRecipeDtl dr in dr2)
            {
                if (dr.Qty <= 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("ZeroQty"), dr.NameToDisplay);
                }
            }
            return dsMessages;
        }

        
    }
}
