/*
 * Business layer for product categories, built on the shared master base. It keeps two typed
 * datasets: one for list results and one for the record being edited. SetDefaults points the base
 * at the category table and its stored procedures. Each constructor runs SetDefaults, so the
 * datasets, the column defaults taken from system settings and the procedure names exist before
 * any inherited load, save or delete. blValidData checks the first ProdCatg_Mas row and collects
 * every problem into one message dataset. The other methods call category procedures directly
 * through the global connection.
 */
using System;
using System.Data;

using BrironexDataControls;
using BrironexDataControls.DataSets;
using GeneralClass;

namespace BL.Inventory
{
    /// <summary>
    /// Category master that configures its blMaster base through the fields assigned in SetDefaults
    /// and supplies its own validation.
    /// </summary>
    class blProdCategory : Main.blMaster
    {
        
        public BrironexDataControls.DataSets.dsProdCategory dsProdCategoryList;
        public BrironexDataControls.DataSets.dsProdCategory dsProdCategory;
        public Int64 nUID = 0;

        public blProdCategory()
        {
            SetDefaults();
        }

        public blProdCategory(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// Shared by both constructors; on the parameterized path the base initializer has already
        /// run, so objSystemDef here is whatever the base stored.
        /// </summary>
        private void SetDefaults()
        {
            // The chained assignment makes dsMasterList and dsProdCategoryList one and the same
            // instance, so a list the base fills is read through the typed field; the next line
            // does the same for dsMaster and dsProdCategory.
            dsMasterList = dsProdCategoryList = new BrironexDataControls.DataSets.dsProdCategory();
            dsMaster = dsProdCategory = new BrironexDataControls.DataSets.dsProdCategory();

            // Column defaults come from system settings, so each new category row starts with the
            // configured sales rounding, margins and discounts unless the caller overrides them.
            dsProdCategory.ProdCatg_Mas.SaleRateCalcRoundColumn.DefaultValue = objSystemDef.RoundOffFactorForSales;
            dsProdCategory.ProdCatg_Mas.MarginOnSalesRateColumn.DefaultValue = objSystemDef.MarginOnSellingRate;
            dsProdCategory.ProdCatg_Mas.MarginOnMRPColumn.DefaultValue = objSystemDef.MarginOnMRP;
            dsProdCategory.ProdCatg_Mas.MarginOnNetPurRateColumn.DefaultValue = objSystemDef.MarginOnNetPurRate;
            dsProdCategory.ProdCatg_Mas.DiscOnSaleColumn.DefaultValue = objSystemDef.DiscOnSalesRate;
            dsProdCategory.ProdCatg_Mas.DiscOnSalesDiscColumn.DefaultValue = objSystemDef.DiscOnSalesDisc;

            dsProdCategory.ExtendedProperties["Tag"] = 123;
            
            // Both the single-record and the list fetch use the same procedure; Category is named
            // as the unique column and PKProdCatgID as the key.
            GetDataSP = "uspProdCatgGetAll";
            GetDataForListSP = "uspProdCatgGetAll";
            SaveDataSP = "uspProdCatgAddUpd";
            DeleteDataSP = "uspProdCatgDelete";
            TranTableName = "tblProdCatg_Mas";
            UniqueColumn = "Category";
            PKIDColumn = "PKProdCatgID";
            CheckRefrencesSP = "uspProdCatgDeleteChk";
            GetUniqueDataSP = "uspProdCatgUniqueGet";

            // Comes after every name above is assigned, so whatever it reads from these fields
            // sees the category values.
            SetSPConnectionProperties();
        }

        /// <summary>
        /// Only row 0 of ProdCatg_Mas is checked, so the row to save must already be in the table.
        /// ret is cleared by each failed check, but later checks still run, so one call reports all
        /// field errors together. Example: NoOfPrompt 2 with Prompt2 empty and WidthPrompt1 0
        /// yields two messages, one tagged Prompt2 and one Prompt1.
        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            dsMessages = new BrironexDataControls.DataSets.dsMessage();
            Int32 ret = 1;

            // Prompt checks apply only when prompts are enabled. A count of n from 1 to 3 requires
            // the first n captions to be non-empty and the first n widths to be non-zero. A count
            // outside 1 to 3 skips every prompt check.
            if (dsProdCategory.ProdCatg_Mas[0].NoOfPrompt != 0)
            {
                if (dsProdCategory.ProdCatg_Mas[0].NoOfPrompt == 1)
                {
                    // Compared to "" without trimming, so a caption of spaces passes here, unlike
                    // the Category check further down.
                    if (dsProdCategory.ProdCatg_Mas[0].Prompt1 == "")
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNotEmp", "Prompt1"), "Prompt1");
                        ret = 0;
                    }
                    if (dsProdCategory.ProdCatg_Mas[0].WidthPrompt1 == 0)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNot0", "Prompt1 Width"), "Prompt1");
                        ret = 0;
                    }
                }
                if (dsProdCategory.ProdCatg_Mas[0].NoOfPrompt == 2)
                {
                    if (dsProdCategory.ProdCatg_Mas[0].Prompt1 == "")
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNotEmp", "Prompt1"), "Prompt1");
                        ret = 0;
                    }
                    if (dsProdCategory.ProdCatg_Mas[0].Prompt2 == "")
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNotEmp", "Prompt2"), "Prompt2");
                        ret = 0;
                    }
                    if (dsProdCategory.ProdCatg_Mas[0].WidthPrompt1 == 0)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNot0", "Prompt1 Width"), "Prompt1");
                        ret = 0;
                    }
                    if (dsProdCategory.ProdCatg_Mas[0].WidthPrompt2 == 0)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNot0", "Prompt2 Width"), "Prompt2");
                        ret = 0;
                    }
                }
                if (dsProdCategory.ProdCatg_Mas[0].NoOfPrompt == 3)
                {
                    if (dsProdCategory.ProdCatg_Mas[0].Prompt1 == "")
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNotEmp", "Prompt1"), "Prompt1");
                        ret = 0;
                    }
                    if (dsProdCategory.ProdCatg_Mas[0].Prompt2 == "")
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNotEmp", "Prompt2"), "Prompt2");
                        ret = 0;
                    }
                    if (dsProdCategory.ProdCatg_Mas[0].Prompt3 == "")
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNotEmp", "Prompt3"), "Prompt3");
                        ret = 0;
                    }
                    if (dsProdCategory.ProdCatg_Mas[0].WidthPrompt1 == 0)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNot0", "Prompt1 Width"), "Prompt1");
                        ret = 0;
                    }
                    if (dsProdCategory.ProdCatg_Mas[0].WidthPrompt2 == 0)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNot0", "Prompt2 Width"), "Prompt2");
                        ret = 0;
                    }
                    if (dsProdCategory.ProdCatg_Mas[0].WidthPrompt3 == 0)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TxtBoxNot0", "Prompt3 Width"), "Prompt3");
                        ret = 0;
                    }
                }
            }
            // Trim makes a name made only of spaces count as empty.
            if (dsProdCategory.ProdCatg_Mas[0].Category.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Category Name"), "Category Name");
                ret = 0;
            }
            // The duplicate lookup runs only when all the checks above passed. A hit adds a
            // message whose field tag is the category text itself, not a field label.
            if (ret == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Name"), dsProdCategory.ProdCatg_Mas[0].Category);
                }
            }
            // Alias uniqueness is checked only when the UniqueAlias setting is on; ret is passed
            // by reference, so the call may change it.
            if (ret == 1)
            {
                if (objSystemDef.UniqueAlias)
                {
                    CheckDuplicateAlias(dsMessages, ref ret);
                }
            }


            // These tax checks follow the duplicate checks and do not depend on ret, so a missing
            // tax is reported even when uniqueness was never checked. An id of zero or less means
            // no tax was chosen.
            if (dsProdCategory.ProdCatg_Mas[0].FKSaleTaxID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelSaleTax"), "Sales Tax");
                ret = 0;
            }
            if (dsProdCategory.ProdCatg_Mas[0].FKPurchaseTaxID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelPurTax"), "Purchase Tax");
                ret = 0;
            }

            return dsMessages;
        }

        /// <summary>
        /// Returns a new dataset of tax-type data for one category at one location, rather than
        /// filling a member dataset.
        /// </summary>
        public DataSet blGetProdCatgTaxType(Int64 catgID, Int64 LocationID)
        {
            string[] strParam = { "PkProdCatgID", "FKLocationID" };
            object[] objParamValue = { catgID, LocationID};

            return SystemClass.GlobalConnection.GetDataSet("uspProdCatgGetTaxType", strParam, objParamValue, ConnectionString);
        }

        /// <summary>
        /// Sends the whole dataset to the import procedure as an add ('A') against the category
        /// table, then runs uspUpdateExtendedProperty so the table's LastUpdate marker is refreshed
        /// after the import.
        /// </summary>
        public bool blProdCatgImportRow(DataSet dsProdCatg)
        {
            Int64 lSaveResult = 0;

            lSaveResult = SystemClass.GlobalConnection.SetAddDataXML("uspProdCatgImport", dsProdCatg, 0, 'A', "tblProdCatg_Mas", true, 123, "", "", ConnectionString);

            SystemClass.GlobalConnection.ExecuteSQLQuery("Exec uspUpdateExtendedProperty 'tblProdCatg_Mas','LastUpdate'", ConnectionString);

            return true;
        }

        /// <summary>
        /// Refills dsProdCategoryList, the same object as the base's dsMasterList, with the list
        /// procedure filtered by series.
        /// </summary>
        public void blGetProdCatg(Int64 FKSeriesID)
        {
            string[] strParam = { "FKSeriesID" };
            object[] objParamValue = { FKSeriesID };
            SystemClass.GlobalConnection.GetDataSet(dsProdCategoryList, "uspProdCatgGetAll", strParam, objParamValue, ConnectionString);
        }

    }
}
