/*
 * Edits and validates an employee's salary structure: a basic salary in the Transaction table plus
 * a list of salary heads in the Salehead table of dsSalStructure. SetDefaults binds the typed
 * datasets to the blMaster fields and names the stored procedures and key columns the base class
 * works with. blValidData is the entry point: it resets dsMessages, runs ValidData, then checks
 * the employee, a duplicate structure and the basic salary. ValidData runs IsCheckCriteria, then
 * ValidValue, then the head-name checks, each later step only while the shared Valid field is
 * still true. IsCheckCriteria can switch failing rows to ModeForm 2, and the other checks skip
 * rows in that mode.
 */
using System;
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using GeneralClass;
using BL.Main;

namespace BL.Payroll
{
    class blSalStructure : BL.Main.blMaster
    {
        #region Salary Structure
        public dsSalStructure dsSalStructureList;
        public dsSalStructure dsSalStructure;
        #endregion
        /// <summary>
        /// Salary-head business object that IsCheckCriteria reads master heads and their criteria
        /// from.
        /// </summary>
        blSalaryHead objblsalhead;
        /// <summary>
        /// Shared result flag. ValidData sets it to true, and IsCheckCriteria, ValidValue and
        /// ValidData each clear it on a failure. IsCheckCriteria and ValidValue return it, so a
        /// false set by one step carries into the next.
        /// </summary>
        bool Valid;

        public blSalStructure()
        {
            SetDefaults();
        }
        public blSalStructure(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {            
            SetDefaults();
        }

        private void SetDefaults()
        {
            objblsalhead = new blSalaryHead(ConnectionString, objSystemDef, objReturnTypes);
            
            // The chained assignments make the blMaster fields and the typed fields refer to the
            // same dataset objects, as long as neither field is later reassigned.
            dsMasterList = dsSalStructureList = new dsSalStructure();
            dsMaster = dsSalStructure = new dsSalStructure();
            dsSalStructure.ExtendedProperties["Tag"] = 1002;

            this.GetDataSP = "uspPRSalSturGetEmpName";
            this.GetDataForListSP = "uspPRSalSturGetEmpName";
            this.SaveDataSP = "uspPRSalSturAddUpd";
            this.DeleteDataSP = "uspPRSalSturDelete";
            this.TranTableName = "tblPRSalStur_Mas";
            // The unique column is the employee key, and blValidData reports a CheckDuplicate hit
            // under the employee's name.
            this.UniqueColumn = "FKEmpID";
            this.PKIDColumn = "PKSalSturID";
            this.CheckRefrencesSP = "uspSalSturDeleteChk";
            this.GetUniqueDataSP = "uspPRSalSturMasGetById";
        }
        public override dsMessage blValidData()
        {
            // A fresh message set is created before ValidData runs because IsCheckCriteria and
            // ValidValue write their errors straight into dsMessages.
            dsMessages = new dsMessage();
            // Valid data validation rules:
            int isOk = 1;

            dsMessages = ValidData();
            // Only the first Transaction row is read. A missing or non-positive FKEmpID stops the
            // duplicate check below but not the basic-salary check.
            if (!(dsSalStructure.Transaction[0].FKEmpID > 0))
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Employee Name"), "Employee Name");
                isOk = 0;
            }            

            if (isOk == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Name"),dsSalStructure.Transaction[0].Employee);

                }
            }
            // This check runs regardless of the earlier results, so a zero basic salary is
            // reported alongside any other errors.
            if(dsSalStructure.Transaction[0].SalBasic==0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Basic Salary"), "Basic Salary");
            }
           
            return dsMessages;
        }

        /// <summary>
        /// Fills the Salehead table of dsSalStructureList, not of dsSalStructure, with the detail
        /// rows of the given structure id.
        /// </summary>
        public void blGetAllSalaryHead(long PKSalSturID)
        {
            GlobalConnection.GetDataTable(dsSalStructureList.Salehead, "uspPRSalSturDtlsGetByID", "PKSalSturID", PKSalSturID, ConnectionString);
        }



        /// <summary>
        /// Collects head-level errors and returns dsMessages. The duplicate-name and blank-name
        /// messages are added at the end, and only when Valid has ended up false.
        /// </summary>
        public dsMessage ValidData()
        {
            string strMsg = "";
            string strsalary = "";

            string strMsgType = "";
            string strMsgTypeSalary = "";
            Valid = true;

            if (IsCheckCriteria())
            {
                if (ValidValue())            
                {
                    if (dsSalStructure.Salehead.Rows.Count > 0)
                    {

                             // Each row with ModeForm 0 is compared against all rows of the same
                             // name that are not in mode 2. Single quotes are doubled so the name
                             // can sit inside the filter string. Example: two kept rows both named
                             // HRA give two matches, so "HRA, " is appended to strsalary.
                             BrironexDataControls.DataSets.drSalStructureDtl[] dr = dsSalStructure.Salehead.GetSelectedRows("ModeForm=0");
                        foreach (BrironexDataControls.DataSets.drSalStructureDtl li in dr)
                        {
                            DataRow[] clDRs;
                            DataRow[] dr1 = dsSalStructure.Salehead.GetSelectedRows("SalHeadName = '" + BrironexConvert.ToString(li.SalHeadName).Replace("'", "''") + "'And ModeForm <> 2");
                            clDRs = dr1;
                            if (clDRs.Length > 1)
                            {
                                // Commas are stripped before the Contains test, so a name already
                                // listed is not appended again when its twin row is visited.
                                if (!(strsalary.Replace(",", "").Contains(BrironexConvert.ToString(li.SalHeadName))))
                                {
                                    strsalary = strsalary + li.SalHeadName + ", ";
                                }
                            }
                           
                        }
                        // This loop visits every row, not only ModeForm 0 rows. Each blank-named
                        // row not in mode 2 clears Valid and adds one more sentence to strMsgType.
                        foreach (BrironexDataControls.DataSets.drSalStructureDtl li in dsSalStructure.Salehead.Rows)
                        {
                          
                            if (BrironexConvert.ToString(li.SalHeadName) == "" && !(BrironexConvert.ToInt32(li.ModeForm) == 2))
                            {
                                Valid = false;
                                strMsgType = strMsgType + "  Not A Valid Salary Head.";
                                strMsgTypeSalary = "Salary Head";
                            }

                        }
                       if(strsalary.Length > 0)
                        {
                            Valid = false;
                            strMsg = strMsg + "  Please Select Unique Salary Head.";
                        }
                    }

                }
            }
            // strMsg and strMsgType each start with two spaces, which Substring(2) drops. The
            // duplicate message is keyed to the list of names in strsalary, and the blank-name
            // message to Salary Head.
            if (!Valid)
            {
                if (strMsg.Length > 0 || strMsgType.Length > 0)
                {
                    if (strMsg.Length > 0)
                    {
                        BrironexDataControls.DataSets.drMessage drmsg = dsMessages.Messages.GetNewRow();
                        drmsg.MessageCenter = strsalary;
                        drmsg.Message = strMsg.Substring(2);
                        dsMessages.Messages.AddRow(drmsg);
                    }
                    if (strMsgType.Length > 0)
                    {
                        BrironexDataControls.DataSets.drMessage drmsg = dsMessages.Messages.GetNewRow();
                        drmsg.MessageCenter = strMsgTypeSalary;
                        drmsg.Message = strMsgType.Substring(2);
                        dsMessages.Messages.AddRow(drmsg);
                    }
                }
            }
            return dsMessages;
        }
        
        /// <summary>
        /// Rejects percentage heads above 100. Each row not in mode 2 whose formula description
        /// contains "% of" and whose value is, for example, 120 adds one error naming that head.
        /// The loop continues, so every offending row is reported. The method only ever clears
        /// Valid and returns the flag's current value.
        /// </summary>
        public bool ValidValue()
        {
            for (int i = 0; i < dsSalStructure.Salehead.Rows.Count; i++)
            {
                if (!(dsSalStructure.Salehead[i].ModeForm == 2))
                {
                if (BrironexConvert.ToString(dsSalStructure.Salehead[i].SalHeadFormulaDef).Contains("% of") && BrironexConvert.ToDecimal(dsSalStructure.Salehead[i].SalHeadValue) > 100)
                {
                    blSetErrorMessage(dsMessages, "Value Is Not Greater Than 100, Your Value Is " + dsSalStructure.Salehead[i].SalHeadValue +",  At  "+ dsSalStructure.Salehead[i].SalHeadName, "Salary Head");
                    Valid = false;
                }
                }
            }
            return Valid;
        }
       
        /// <summary>
        /// Checks chosen heads against criteria stored on the salary-head master. It first totals
        /// the addition heads (SalHeadType 1): formula 0 adds that percentage of the basic salary,
        /// and formula 1 adds the value itself. decCriteria is that total plus the basic. Example:
        /// a basic of 10000, one 40 percent head and one fixed 1500 head give 4000 + 1500, so
        /// decCriteria is 15500.
        /// </summary>
        public bool IsCheckCriteria()
        {
            decimal decValue = 0;

            decimal decMasterBalc = 0;
            decimal decCriteria = 0;
            dsSalaryHead dsSalaryHead = new dsSalaryHead();
            dsSalaryHead = objblsalhead.dsSalaryHeadList;
            objblsalhead.blGetData();
        
            foreach (BrironexDataControls.DataSets.drSalStructureDtl li in dsSalStructure.Salehead.Rows)
            {
                if (li.SalHeadFormula == 0 && li.SalHeadType == 1 && !(li.ModeForm == 2))
                {
                    decValue = BrironexConvert.ToDecimal(li.SalHeadValue);
                    decMasterBalc = decMasterBalc + (((decValue * (BrironexConvert.ToDecimal(dsSalStructure.Transaction[0].SalBasic))) / 100));
                    decValue = 0;
                }
                else if (li.SalHeadFormula == 1 && li.SalHeadType == 1 && !(li.ModeForm == 2))
                {
                    decValue = BrironexConvert.ToDecimal(li.SalHeadValue);
                    decMasterBalc = decMasterBalc + decValue;
                    decValue = 0;
                }
            }
            decCriteria = (BrironexConvert.ToDecimal(dsSalStructure.Transaction[0].SalBasic) + (decMasterBalc));
            // Each master head is matched by exact SalHeadName to structure rows not in mode 2,
            // and only a non-null CriteriaType of 0 or 2 is tested. Criteria 0 to 5 require
            // decCriteria to be <, >, <=, >=, == or != CriteriaValue. Example: Criteria 0 with
            // CriteriaValue 15000 fails for decCriteria 15500.
            for (int i = 0; i < dsSalaryHead.SalaryHead.Rows.Count; i++)
            {
                for (int j = 0; j < dsSalStructure.Salehead.Rows.Count; j++)
                {
                    if (!(BrironexConvert.ToInt32(dsSalStructure.Salehead[j].ModeForm) == 2))
                    {
                        if (dsSalStructure.Salehead[j].SalHeadName.ToString() == dsSalaryHead.SalaryHead[i].SalHeadName)
                        {
                            if (!(dsSalaryHead.Tables[0].Rows[i]["CriteriaType"] == DBNull.Value))
                            {
                                if (BrironexConvert.ToInt16(dsSalaryHead.SalaryHead[i].CriteriaType) == 2 || BrironexConvert.ToInt16(dsSalaryHead.SalaryHead[i].CriteriaType) == 0)
                                {
                                    if (BrironexConvert.ToInt16(dsSalaryHead.SalaryHead[i].Criteria) == 0)
                                    {
                                        if (!(decCriteria < dsSalaryHead.SalaryHead[i].CriteriaValue))
                                        {
                                            // A failing row is switched to ModeForm 2 in the
                                            // dataset, so the rest of this loop ignores it. The
                                            // error is recorded and Valid is cleared.
                                            dsSalStructure.Salehead[j].ModeForm = 2;
                                            blSetErrorMessage(dsMessages, "Invalid Head  According To Criteria '" + dsSalaryHead.SalaryHead[i].CriteriaTypeDesc + "' <: '" + dsSalaryHead.SalaryHead[i].CriteriaValue + "'for '" + dsSalaryHead.SalaryHead[i].SalHeadName + "'", "Salary Head");
                                            Valid = false;
                                        }
                                    }
                                    if (BrironexConvert.ToInt16(dsSalaryHead.SalaryHead[i].Criteria) == 1)
                                    {
                                        if (!(decCriteria > dsSalaryHead.SalaryHead[i].CriteriaValue))
                                        {
                                            dsSalStructure.Salehead[j].ModeForm = 2;
                                            blSetErrorMessage(dsMessages, "Invalid Head According To Criteria '" + dsSalaryHead.SalaryHead[i].CriteriaTypeDesc + "' >: '" + dsSalaryHead.SalaryHead[i].CriteriaValue + "'for '" + dsSalaryHead.SalaryHead[i].SalHeadName + "'", "Salary Head");
                                            Valid = false;
                                        }
                                    }
                                    if (BrironexConvert.ToInt16(dsSalaryHead.SalaryHead[i].Criteria) == 2)
                                    {
                                        if (!(decCriteria <= dsSalaryHead.SalaryHead[i].CriteriaValue))
                                        {
                                            dsSalStructure.Salehead[j].ModeForm = 2;
                                            blSetErrorMessage(dsMessages, "Invalid Head According To Criteria '" + dsSalaryHead.SalaryHead[i].CriteriaTypeDesc + "' <=: '" + dsSalaryHead.SalaryHead[i].CriteriaValue + "'for '" + dsSalaryHead.SalaryHead[i].SalHeadName + "'", "Salary Head");
                                            Valid = false;
                                        }
                                    }
                                    if (BrironexConvert.ToInt16(dsSalaryHead.SalaryHead[i].Criteria) == 3)
                                    {
                                        if (!(decCriteria >= dsSalaryHead.SalaryHead[i].CriteriaValue))
                                        {
                                            dsSalStructure.Salehead[j].ModeForm = 2;
                                            blSetErrorMessage(dsMessages , "Invalid Head According To Criteria '" + dsSalaryHead.SalaryHead[i].CriteriaTypeDesc + "' >=: '" + dsSalaryHead.SalaryHead[i].CriteriaValue + "'for '" + dsSalaryHead.SalaryHead[i].SalHeadName + "'", "Salary Head");
                                            Valid = false;
                                        }
                                    }
                                    if (BrironexConvert.ToInt16(dsSalaryHead.SalaryHead[i].Criteria) == 4)
                                    {
                                        if (!(decCriteria == dsSalaryHead.SalaryHead[i].CriteriaValue))
                                        {
                                            dsSalStructure.Salehead[j].ModeForm = 2;
                                            blSetErrorMessage(dsMessages, "Invalid Head  According To Criteria '" + dsSalaryHead.SalaryHead[i].CriteriaTypeDesc + "' ==: '" + dsSalaryHead.SalaryHead[i].CriteriaValue + "'for '" + dsSalaryHead.SalaryHead[i].SalHeadName + "'", "Salary Head");
                                            Valid = false;
                                        }
                                    }
                                    if (BrironexConvert.ToInt16(dsSalaryHead.SalaryHead[i].Criteria) == 5)
                                    {
                                        if (!(decCriteria != dsSalaryHead.SalaryHead[i].CriteriaValue))
                                        {
                                            dsSalStructure.Salehead[j].ModeForm = 2;
                                            blSetErrorMessage(dsMessages , "Invalid Head  According To Criteria '" + dsSalaryHead.SalaryHead[i].CriteriaTypeDesc + "' !=: '" + dsSalaryHead.SalaryHead[i].CriteriaValue + "'for '" + dsSalaryHead.SalaryHead[i].SalHeadName + "'", "Salary Head");
                                            Valid = false;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return Valid;
        }

        

    }
}
