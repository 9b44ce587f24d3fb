/*
 * Maintains the salary-head master, where each head has a name, alias, formula kind and value.
 * SetDefaults binds the typed datasets to the blMaster fields and names the procedures and key
 * columns. blValidData checks the single edited row, including duplicate checks. The remaining
 * methods return lookup datasets for head types and drop-downs.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;

namespace BL.Payroll
{
    class blSalaryHead : BL.Main.blMaster
    {
        /// <summary>How a head's value is applied (SalHeadFormula): 0 and 2 are percentages.</summary>
        public enum EnumSalHeadFormula { BasicPercentage = 0, BasicFixed = 1, CTCPercentage = 2, GSalPercentage = 3 }

        /// <summary>Whether a head adds to pay or is deducted from it (SalHeadType).</summary>
        public enum EnumSalaryHead { Addition = 1, Deduction = 2 }

        #region Salary Head
        public dsSalaryHead dsSalaryHeadList;
        public dsSalaryHead dsSalaryHead;
        #endregion
        public blSalaryHead()
        {
            SetDefaults();
        }
        public blSalaryHead(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // The chained assignments make dsMasterList and dsMaster refer to the same objects as
            // the typed fields.
            dsMasterList = dsSalaryHeadList = new dsSalaryHead();
            dsMaster = dsSalaryHead = new dsSalaryHead();
            this.dsSalaryHead.ExtendedProperties["Tag"] = 1001;
             GetDataSP = "uspPRSalHeadGet";
            GetDataForListSP = "uspPRSalHeadGet";
            SaveDataSP = "uspPRSalHeadAddUpd";
            DeleteDataSP = "uspPRSalHeadDelete";
            TranTableName = "tblPRSalHead_Mas";
            // Both SalHeadName and Alias are set as unique columns, and blValidData later
            // overwrites UniqueColumn1.
            UniqueColumn = "SalHeadName";
            UniqueColumn1 = "Alias";
            PKIDColumn = "PKSalHeadID";
            CheckRefrencesSP = "uspPRSalHeadDeleteChk";
            AliasColName = "Alias";
            GetUniqueDataSP = "uspPRSalHeadUniqueGet";
            SetSPConnectionProperties();
        }
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            // Valid data validation rules:
            int isOk = 1;
            

            // Only row 0 of SalaryHead is checked. An empty or all-space name stops the
            // name-and-alias duplicate check further down.
            if (this.dsSalaryHead.SalaryHead[0].SalHeadName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Head Name"), "Salary Head");
                isOk = 0;
            }
            if ((this.dsSalaryHead.SalaryHead[0].SalHeadFormula == 0 || this.dsSalaryHead.SalaryHead[0].SalHeadFormula == 2))
            {
                // For percentage formulas, a value of 0, or one whose text is empty or "0.00", is
                // rejected.
                if ((this.dsSalaryHead.SalaryHead[0].SalHeadValue == 0 || GeneralClass.BrironexConvert.ToString(this.dsSalaryHead.SalaryHead[0].SalHeadValue).Trim() == "") || GeneralClass.BrironexConvert.ToString(this.dsSalaryHead.SalaryHead[0].SalHeadValue).Trim() == "0.00")
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("FillHeadVal"), "Salary Head Value");
                    isOk = 0;
                }
            }
            // Any head whose formula description contains "% of" is capped at 100: a value of 100
            // passes and 100.5 fails.
            if (this.dsSalaryHead.SalaryHead[0].SalHeadFormulaDesc.Contains("% of") && this.dsSalaryHead.SalaryHead[0].SalHeadValue > 100)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("NtGreat100"), "Salary Head Value");
                isOk = 0;
            }
            


            // The name-and-alias combination is checked for duplicates only when every check above
            // passed.
            if (isOk == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("NmAliasCombi"), this.dsSalaryHead.SalaryHead[0].SalHeadName + "-" + this.dsSalaryHead.SalaryHead[0].Alias);
                }
            }
            if ((this.dsSalaryHead.SalaryHead[0].SalHeadName) != "")
            {
                // UniqueColumn1 is switched to SalHeadName before a second CheckDuplicate and is
                // not restored, so it stays that way until SetDefaults runs again. This check runs
                // even when earlier checks failed.
                UniqueColumn1 = "SalHeadName";

                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("AlreadyExist", "Salary head name"), this.dsSalaryHead.SalaryHead[0].SalHeadName);
                }

            }
            return dsMessages;
        }

        public DataSet blgetSalHeadType()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspPRSalHeadType", this.ConnectionString);
        }

        public DataSet blGetSalHeadDd()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspPRSalHeadDd", this.ConnectionString);
        }

        /// <summary>
        /// Calls the same procedure as GetDataSP, with IsForList as its only named parameter.
        /// </summary>
        public DataSet blGetSalHeadForDropdown(bool IsForList)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspPRSalHeadGet", new string[] { "IsForList" }, new object[] { IsForList }, this.ConnectionString);
        }
    }
}
