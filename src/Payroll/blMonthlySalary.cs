/*
 * Loads, validates and computes an employee's monthly salary entry from the header and salary-head
 * rows held in dsInvoice. blGetData loads the entry through stored procedures. blCalcSalary turns
 * basic salary, working days and each head's formula into gross and net amounts. blValidData
 * checks the header, the month and year order, and the head rows before IsCheckCriteria tests
 * gross salary against each head's criteria. The object-returning blGetData loads, recalculates
 * and then maps the tables into a view model, and GrossSalary and NetSalary are shared between
 * blCalcSalary and its helper during one calculation.
 */
using GeneralClass;
using BrironexDataControls.DataSets;
using System;
using System.Collections.Generic;
using System.Data;
using static SystemClass.SystemDef;
using System.Linq;
using ERP.Data.ViewModel.Transaction;

namespace BL.Payroll
{
    class blMonthlySalary : BL.Main.blTran
    {
        /// <summary>
        /// This salary-head helper supplies the criteria settings that IsCheckCriteria matches
        /// against the entry's heads by name.
        /// </summary>
        blSalaryHead objSalHead;
        /// <summary>
        /// CTC and advance lookups fill this separate dataset, so they don't overwrite the entry
        /// held in dsInvoice.
        /// </summary>
        public dsMonthlySalary dsSalCTC;
        /// <summary>
        /// These are running totals for blCalcSalary. Each call resets both to the basic payable
        /// before adding heads, so nothing carries over from an earlier call.
        /// </summary>
        decimal GrossSalary = 0;
        decimal NetSalary = 0;
        public blMonthlySalary()
        {
            SetDefaults();
        }

        public blMonthlySalary(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        void SetDefaults()
        {
            // The helper is built with the same connection string and system settings as this
            // object.
            objSalHead = new blSalaryHead(ConnectionString, objSystemDef, objReturnTypes);
            dsInvoice = new dsMonthlySalary();
            dsSalCTC = new dsMonthlySalary();
            dsInvoice.ExtendedProperties["TranAlias"] = "PRLF";
            dsInvoice.ExtendedProperties["Tag"] = (int)PermissionOptions.PayrollPermissions.TrnSalFixation;
            blSetProperties();
        }
        /// <summary>
        /// The base version runs first, so the attendance procedure and table names assigned
        /// afterwards take precedence over anything it sets.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();
            GetDataSP = "uspPRAttendenceGet";
            SaveDataSP = "uspPRAttendenceAddUpd";
            DeleteDataSP = "uspPRAttendenceDelete";
            GetIDListSP = "uspPRAttendenceGetList";
            TranTableName = "tblPREmpAttn_Dtl";
            UniqueColumn = "PKEmpAttnID";
        }

        /// <summary>
        /// An id of zero clears the dataset for a new entry. Otherwise the entry is loaded by
        /// series and id, and that id becomes the default FKID of new SalHeadAttn rows, so heads
        /// added later link to the loaded entry.
        /// </summary>
        public override void blGetData(long FKSeriesID, long nUID, SystemClass.General.FormMode ModeForm, bool IncludeImage = false)
        {
            // The form mode is stored on the dataset before either branch, so new and existing
            // entries both carry it.
            dsInvoice.ExtendedProperties["ModeForm"] = (int)ModeForm;
            if (nUID == 0)
            {
                dsInvoice.Clear();
            }
            else
            {
                string[] ParName = { "FKSeriesID", "PKID" };
                object[] ParValue = { FKSeriesID, nUID };
                SystemClass.GlobalConnection.GetDataSet(dsInvoice, GetDataSP, ParName, ParValue, ConnectionString);
                dsInvoice.SalHeadAttn.FKIDColumn.DefaultValue = nUID;

            }
        }

        /// <summary>
        /// Header fields are checked first. The month, year and head-row checks run only if every
        /// header check passes, and the gross-salary criteria run only if nothing has failed by the
        /// end of the head rows. IsValidate is 1 while the entry is still valid.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            // Only the first Transaction row is checked. It is read both through the typed table
            // and cast as a salary-head row.
            BrironexDataControls.DataSets.drSalaryHeadTrn dr = (BrironexDataControls.DataSets.drSalaryHeadTrn)dsInvoice.Transaction[0];
            int IsValidate = 1;
            if (dsInvoice.Transaction[0].FKSalesPerID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Employee Name"), "Employee");
                IsValidate = 0;
            }
            if (dr.FKMonthID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Month Name"), "MonthName");
                IsValidate = 0;
            }
            if (dr.SalYear == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Sal Year"), "Sal Year");
                IsValidate = 0;
            }
            if (dr.SalCTC == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "CTC"), "CTC");
                IsValidate = 0;
            }
            if (dr.BasicSal == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Basic Salary"), "Basic");
                IsValidate = 0;
            }
            // More than 30 days of leave is refused, in line with the fixed 30-day month that
            // blCalcSalary divides by.
            if (dr.EmpLeaveTaken > 30)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValidDays"), "Leave Taken");
                IsValidate = 0;
            }
            if (IsValidate == 1)
            {
                // LastMonthID is the highest month already saved for this employee in the chosen
                // year. MonthYear is a year returned for the employee. Both come from stored
                // procedures.
                long LastMonthID = blGetMaxMonth(dsInvoice.Transaction[0].FKSalesPerID, dr.SalYear);
                long MonthYear =  blGetMonthYear(dsInvoice.Transaction[0].FKSalesPerID);
                // Example with month 5 already saved: month 4 fails, and a new entry (PKInvID 0)
                // for month 5 fails as a duplicate. Editing month 5, or entering month 6 or later,
                // moves on to the year check, which runs only when both month checks pass.
                if (dr.FKMonthID < LastMonthID)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValMonth"), "Invalid Month");
                    IsValidate = 0;
                }
                else if (dr.PKInvID == 0 && dr.FKMonthID == LastMonthID)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("MonthSalExist"), "Invalid Month");
                    IsValidate = 0;
                }

                else if (dr.SalYear < MonthYear)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValYear"), "Invalid Month");
                    IsValidate = 0;
                }

                // Rows in mode 2 are skipped here and in every later loop. At least one other head
                // row must exist, otherwise an empty-head message is added instead.
                if (dsInvoice.SalHeadAttn.Rows.Count > 0 && dsInvoice.SalHeadAttn.Select("ModeForm <>2").Length > 0)
                {
                    for (int i = 0; i < dsInvoice.SalHeadAttn.Rows.Count; i++)
                    {
                        if (dsInvoice.SalHeadAttn[i].ModeForm != 2)
                        {
                            if (dsInvoice.SalHeadAttn[i].FKSalHeadID == 0)
                            {
                                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Head Name"), "HeadName");
                                IsValidate = 0;
                            }
                            // The formula definition is checked only while no error has been found
                            // yet, including errors from earlier rows.
                            if (IsValidate == 1)
                            {
                                if (dsInvoice.SalHeadAttn[i].SalHeadFormulaDef == "")
                                {
                                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("InvalidVal", dsInvoice.SalHeadAttn[i].SalHeadName), "HeadName");
                                    IsValidate = 0;
                                }
                            }
                            // For formula types 0 and 2, a value above 100 is refused. Other
                            // formula types accept any value here.
                            if ((dsInvoice.SalHeadAttn[i].SalHeadFormula == 0 || dsInvoice.SalHeadAttn[i].SalHeadFormula == 2) && dsInvoice.SalHeadAttn[i].SalHeadValue > 100)
                            {
                                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("HeadGreater"), "SalHead Value");
                                IsValidate = 0;
                            }
                            // This compares the row's head id with every other row not in mode 2
                            // and reports each match.
                            if (IsValidate == 1)
                            {
                                for (int j = 0; j < dsInvoice.SalHeadAttn.Rows.Count; j++)
                                {
                                    if (dsInvoice.SalHeadAttn[j].ModeForm != 2)
                                    {
                                        if (i != j)
                                        {
                                            if (dsInvoice.SalHeadAttn[i].FKSalHeadID == dsInvoice.SalHeadAttn[j].FKSalHeadID)
                                            {
                                                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("HeadUnique", dsInvoice.SalHeadAttn[j].SalHeadName), "Unique HeadName");
                                                IsValidate = 0;
                                            }
                                        }
                                    }
                                }
                                // Scanning stops at the first row whose duplicate scan ends with
                                // an error. For heads A, B, A, the duplicate is reported once from
                                // the first row and the third row is never reached.
                                if (IsValidate == 0) break;
                            }
                        }
                    }
                    if (IsValidate == 1)
                    {
                        // Criteria failures reach the caller as messages added to dsMessages.
                        IsCheckCriteria();
                    }
                }
                else
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Head Name"), "HeadName");
                }
            }

            return dsMessages;
        }
        /// <summary>
        /// The procedure's result is converted to long and feeds the year check in blValidData.
        /// </summary>
        private long blGetMonthYear(long EmpID)
        {            
            long SalYear = 0;
            string[] ParName = { "EmpID" };
            object[] ParValue = { EmpID };
            return Convert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturnId("uspPRGetMonthYear", ParName, ParValue, SalYear, ConnectionString));
        }
      
        /// <summary>
        /// Gives the highest saved month for the employee and year, which blValidData uses to
        /// reject earlier or repeated months.
        /// </summary>
        private long blGetMaxMonth(long EmpID, long SalYear)
        {
            long PKMonthID = 0;
            string[] ParName = { "EmpID", "SalYear"};
            object[] ParValue = { EmpID, SalYear};
            return BrironexConvert.ToInt64(SystemClass.GlobalConnection.ExecuteSPReturnId("uspPRAttendenceGetMaxMonth", ParName, ParValue, PKMonthID, ConnectionString));
        }
        private decimal blGetGrossSalByEmp(long EmpID, long MonthID, long SalYear, decimal Leaveded)
        {
            decimal GrossSalary = 0;
            string[] ParName = { "EmpID", "MonthID", "Salyear", "Leaveded" };
            object[] ParValue = { EmpID, MonthID, SalYear, Leaveded };
            return BrironexConvert.ToDecimal(SystemClass.GlobalConnection.ExecuteSPReturn("uspPRGetGrossSalByEmp", ParName, ParValue, GrossSalary, ConnectionString));
        }
        /// <summary>
        /// Each head row not in mode 2 is matched to the salary-head list by name. For heads whose
        /// criteria type is Company or Common, the entry's gross salary is tested against
        /// CriteriaValue with the operator picked by Criteria: 0 &lt;, 1 &gt;, 2 &lt;=, 3 &gt;=, 4
        /// ==, 5 !=. At the first failure it puts that row in mode 2, adds a message and returns
        /// false. It returns true when the loops finish.
        /// </summary>
        private bool IsCheckCriteria()
        {
            dsSalaryHead dsSalHead = new dsSalaryHead();
            dsSalHead = objSalHead.dsSalaryHeadList;
            objSalHead.blGetData();
            long EmpID = dsInvoice.Transaction[0].FKSalesPerID;
            long SalYear = ((BrironexDataControls.DataSets.drSalaryHeadTrn)(object)dsInvoice.Transaction[0]).SalYear;
            long MonthID = ((BrironexDataControls.DataSets.drSalaryHeadTrn)(object)dsInvoice.Transaction[0]).FKMonthID;
            decimal Leaveded = ((BrironexDataControls.DataSets.drSalaryHeadTrn)(object)dsInvoice.Transaction[0]).EmpLeaveDedu;
            for (int j = 0; j < dsSalHead.Tables[0].Rows.Count; j++)
            {
                for (int i = 0; i < ((System.Data.DataTable)(object)dsInvoice.SalHeadAttn).Rows.Count; i++)
                {
                    if (dsInvoice.SalHeadAttn[i].ModeForm != 2)
                    {
                        if (dsInvoice.SalHeadAttn[i].SalHeadName == dsSalHead.SalaryHead[j].SalHeadName)
                        {

                            // CriteriaType is read from the raw row first, so heads with no
                            // criteria type in the database are skipped before the typed property
                            // is touched.
                            if (dsSalHead.Tables[0].Rows[j]["CriteriaType"] != System.DBNull.Value)
                            {
                                if (BrironexConvert.ToInt16(dsSalHead.SalaryHead[j].CriteriaType) == (int)GlobalEmployeeType.EmployeeType.Company ||
                                    BrironexConvert.ToInt16(dsSalHead.SalaryHead[j].CriteriaType) == (int)GlobalEmployeeType.EmployeeType.Common)
                                {
                                    if (BrironexConvert.ToInt16(dsSalHead.SalaryHead[j].Criteria) == 0)
                                    {
                                        // Example for Criteria 0 with CriteriaValue 15000: gross
                                        // 12000 passes. Gross 15000 or more fails, puts the head
                                        // in mode 2 so blCalcSalary leaves it out of the totals,
                                        // and ends the check.
                                        if (!(((BrironexDataControls.DataSets.drSalaryHeadTrn)(object)dsInvoice.Transaction[0]).GrossSalary < BrironexConvert.ToDecimal(dsSalHead.SalaryHead[j].CriteriaValue)))
                                        {
                                            dsInvoice.SalHeadAttn[i].ModeForm = 2;
                                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("InValCriGross", BrironexConvert.ToString(dsSalHead.SalaryHead[j].CriteriaValue)), " Criteria Gross Salary");
                                            return false;
                                        }
                                    }
                                    if (BrironexConvert.ToInt16(dsSalHead.SalaryHead[j].Criteria) == 1)
                                    {
                                        if (!(((BrironexDataControls.DataSets.drSalaryHeadTrn)(object)dsInvoice.Transaction[0]).GrossSalary > BrironexConvert.ToDecimal(dsSalHead.SalaryHead[j].CriteriaValue)))
                                        {
                                            dsInvoice.SalHeadAttn[i].ModeForm = 2;
                                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("InValCriGross", BrironexConvert.ToString(dsSalHead.SalaryHead[j].CriteriaValue)), "Criteria Gross Salary");
                                            return false;
                                        }
                                    }
                                    // Criteria 2 and 3 name the head in their message. The other
                                    // criteria show only the limit.
                                    if (BrironexConvert.ToInt16(dsSalHead.SalaryHead[j].Criteria) == 2)
                                    {
                                        if (!(((BrironexDataControls.DataSets.drSalaryHeadTrn)(object)dsInvoice.Transaction[0]).GrossSalary <= BrironexConvert.ToDecimal(dsSalHead.SalaryHead[j].CriteriaValue)))
                                        {
                                            dsInvoice.SalHeadAttn[i].ModeForm = 2;
                                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("HeadAccoCriSal", dsInvoice.SalHeadAttn[i].SalHeadName, BrironexConvert.ToString(dsSalHead.SalaryHead[j].CriteriaValue)), "CriteriaValue");
                                            return false;
                                        }
                                    }
                                    if (BrironexConvert.ToInt16(dsSalHead.SalaryHead[j].Criteria) == 3)
                                    {
                                        if (!(((BrironexDataControls.DataSets.drSalaryHeadTrn)(object)dsInvoice.Transaction[0]).GrossSalary >= BrironexConvert.ToDecimal(dsSalHead.SalaryHead[j].CriteriaValue)))
                                        {
                                            dsInvoice.SalHeadAttn[i].ModeForm = 2;
                                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("HeadAccoCriSal", dsInvoice.SalHeadAttn[i].SalHeadName, BrironexConvert.ToString(dsSalHead.SalaryHead[j].CriteriaValue)), "CriteriaValue");
                                            return false;
                                        }
                                    }
                                    if (BrironexConvert.ToInt16(dsSalHead.SalaryHead[j].Criteria) == 4)
                                    {
                                        if (!(((BrironexDataControls.DataSets.drSalaryHeadTrn)(object)dsInvoice.Transaction[0]).GrossSalary == BrironexConvert.ToDecimal(dsSalHead.SalaryHead[j].CriteriaValue)))
                                        {
                                            dsInvoice.SalHeadAttn[i].ModeForm = 2;
                                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("InValCriGross", BrironexConvert.ToString(dsSalHead.SalaryHead[j].CriteriaValue)), "CriteriaValue");
                                            return false;
                                        }
                                    }
                                    if (BrironexConvert.ToInt16(dsSalHead.SalaryHead[j].Criteria) == 5)
                                    {
                                        if (!(((BrironexDataControls.DataSets.drSalaryHeadTrn)(object)dsInvoice.Transaction[0]).GrossSalary != BrironexConvert.ToDecimal(dsSalHead.SalaryHead[j].CriteriaValue)))
                                        {
                                            dsInvoice.SalHeadAttn[i].ModeForm = 2;
                                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("InValCriGross", BrironexConvert.ToString(dsSalHead.SalaryHead[j].CriteriaValue)), "CriteriaValue");
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        public void blGetCTC(long EmpID)
        {
            string[] ParName = { "EmpID" };
            object[] ParValue = { EmpID };
            SystemClass.GlobalConnection.GetDataSet(dsSalCTC, "uspPRAttendenceGetCTC", ParName, ParValue, ConnectionString);
        }
        /// <summary>
        /// This overload fills a caller-supplied dataset instead of dsSalCTC. Its parameter hides
        /// the dsInvoice member inside this method.
        /// </summary>
        public void blGetCTC(long EmpID, dsPurchase dsInvoice)
        {
            string[] ParName = { "EmpID" };
            object[] ParValue = { EmpID };
            SystemClass.GlobalConnection.GetDataSet(dsInvoice, "uspPRAttendenceGetCTC", ParName, ParValue, ConnectionString);
        }

        public decimal blGetBalLeave(long EmpID)
        {
            decimal BalLeave = 0;
            string[] ParName = { "EmpID" };
            object[] ParValue = { EmpID };
            return BrironexConvert.ToDecimal(SystemClass.GlobalConnection.ExecuteSPReturn("uspPRAttendenceLeaveBalDtl", ParName, ParValue, BalLeave, ConnectionString));
        }

        /// <summary>
        /// Only the SalaryHeadTrn and EmpAdvanceDtl tables of dsSalCTC are passed as target tables,
        /// in that order.
        /// </summary>
        public void blGetEmpAdvance(DateTime EntryDate, long EmpID, long PKID)
        {
            DataTable[] dt = new DataTable[] { dsSalCTC.SalaryHeadTrn, dsSalCTC.EmpAdvanceDtl };
            string[] ParName = { "EntryDate", "EmpID", "PKID" };
            object[] ParValue = { EntryDate, EmpID, PKID };
            SystemClass.GlobalConnection.GetDataSet(dsSalCTC, "uspPRGetEmpAdvance", ParName, ParValue, dt, ConnectionString);
        }
        public System.Data.DataSet blAttendenceGetList()
        {
            System.Data.DataSet rs = new System.Data.DataSet();
            rs = SystemClass.GlobalConnection.GetDataSet("uspPRAttendenceGetList", ConnectionString);
            return rs;
        }

        /// <summary>
        /// Builds three tables in order. The first comes from a procedure filtered by employee,
        /// month and year. The Add and Sub procedures receive only month and year.
        /// </summary>
        public System.Data.DataSet blGetRep(long EmpId, long FKMonthID, long SalYear)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            string[] ParName = { "EmpID", "SalMonthID", "SalaryYear" };
            object[] ParValue = { EmpId, FKMonthID, SalYear };
            string[] ParName1 = { "FKMonthID", "SalYear" };
            object[] ParValue1 = { FKMonthID, SalYear };
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspPRSalSlipEmpAllMain", ParName, ParValue, ConnectionString));
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspPRSalSlipEmpAllAdd", ParName1, ParValue1, ConnectionString));
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspPRSalSlipEmpAllSub", ParName1, ParValue1, ConnectionString));
            return ds;
        }
        /// <summary>
        /// Works from row 0 of SalaryHeadTrn in three passes over the head rows. Basic-, fixed- and
        /// CTC-based heads come first and build GrossSalary. Gross-percentage heads come next,
        /// since they need that finished gross. A last pass adds or subtracts each head into
        /// NetSalary. Nothing happens when SalaryHeadTrn is empty.
        /// </summary>
        public void blCalcSalary(dsMonthlySalary dsMonthSal)
        {
            if (((System.Data.DataTable)dsMonthSal.SalaryHeadTrn).Rows.Count > 0)
            {
                BrironexDataControls.DataSets.drSalaryHeadTrn dr = (BrironexDataControls.DataSets.drSalaryHeadTrn)(object)dsMonthSal.SalaryHeadTrn[0];
                decimal SalCTC = dr.SalCTC;
                decimal WorkingDays = dr.WorkingDays;
                if (dr.OvertimeDays > 0)
                {
                    // Overtime days count as extra working days scaled by the factor, e.g. 26 days
                    // plus 2 overtime days at factor 1.5 gives 29.
                    WorkingDays = WorkingDays + (dr.OvertimeDays * dr.OvertimeFactor);
                }
                // Basic payable is basic salary over a fixed 30-day month times working days, and
                // it seeds both totals. For example, basic 30000 over 29 days gives 1000 × 29 =
                // 29000. It is rounded to a whole number, halves away from zero, only when
                // RoundBasicSalary is set.
                dr.BasicPayable = NetSalary = GrossSalary = objSystemDef.RoundBasicSalary
                    ? Math.Round(((dr.BasicSal / 30) * WorkingDays), 0, MidpointRounding.AwayFromZero)
                    : ((dr.BasicSal / 30) * WorkingDays);
                foreach (BrironexDataControls.DataSets.drSalStructureDtl dr1 in ((System.Data.DataTable)((BrironexDataControls.DataSets.dsPurchase)dsMonthSal).SalHeadAttn).Rows)
                {
                    long FormulaType = dr1.SalHeadFormula;
                    switch (FormulaType)
                    {
                        // This is a percentage of basic payable, e.g. value 40 on 29000 gives
                        // 11600 before the head's rounding factor is applied.
                        case (long)BL.Payroll.blSalaryHead.EnumSalHeadFormula.BasicPercentage:
                            dr1.SaleHeadAmount = objblGeneral.RoundAmount(((dr1.SalHeadValue * dr.BasicPayable) / 100), dr1.RoundOfFactor);
                            GetCalculatedGrossSalary(dr1);
                            break;
                        case (long)BL.Payroll.blSalaryHead.EnumSalHeadFormula.BasicFixed:
                            // Fixed heads of type 1 are prorated by working days and count towards
                            // gross. Other types keep the full fixed amount and are not added to
                            // gross.
                            if (dr1.SalHeadType == 1)
                            {
                                dr1.SaleHeadAmount = objblGeneral.RoundAmount((dr1.SalHeadValue / 30) * WorkingDays, dr1.RoundOfFactor);
                                GetCalculatedGrossSalary(dr1);
                            }
                            else
                                dr1.SaleHeadAmount = objblGeneral.RoundAmount(dr1.SalHeadValue, dr1.RoundOfFactor);
                            break;
                        case (long)BL.Payroll.blSalaryHead.EnumSalHeadFormula.CTCPercentage:
                            // This is a CTC percentage prorated over a 30-day month, e.g. value 10
                            // on CTC 60000 over 29 days gives 10 × 2000 × 29 / 100 = 5800.
                            dr1.SaleHeadAmount = (objblGeneral.RoundAmount(dr1.SalHeadValue * (SalCTC / 30) * WorkingDays / 100, dr1.RoundOfFactor));
                            GetCalculatedGrossSalary(dr1);
                            break;
                    }
                }
                // This loop runs after the first one, so GrossSalary already holds basic payable
                // plus the addition heads counted there. Gross-percentage heads are not added to
                // gross themselves, and their ceiling or floor flag is applied in the next loop.
                foreach (BrironexDataControls.DataSets.drSalStructureDtl drHead in ((System.Data.DataTable)((BrironexDataControls.DataSets.dsPurchase)dsMonthSal).SalHeadAttn).Rows)
                {
                    if (drHead.SalHeadFormula == (long)BL.Payroll.blSalaryHead.EnumSalHeadFormula.GSalPercentage)
                    {
                        drHead.SaleHeadAmount = objblGeneral.RoundAmount(((drHead.SalHeadValue * GrossSalary) / 100), drHead.RoundOfFactor);
                    }
                }
                // RoundSalary runs again on heads already rounded in the first loop, and ceiling
                // or floor leaves whole numbers unchanged. Heads in mode 2 keep their amount but
                // are left out of the net.
                foreach (BrironexDataControls.DataSets.drSalStructureDtl drHead in ((System.Data.DataTable)((BrironexDataControls.DataSets.dsPurchase)dsMonthSal).SalHeadAttn).Rows)
                {
                    RoundSalary(drHead);
                    if (drHead.SalHeadType == (long)BL.Payroll.blSalaryHead.EnumSalaryHead.Addition)
                    {
                        NetSalary += (drHead.ModeForm == 2) ? 0 : drHead.SaleHeadAmount;
                    }
                    else if (drHead.SalHeadType == (long)BL.Payroll.blSalaryHead.EnumSalaryHead.Deduction)
                    {
                        NetSalary -= (drHead.ModeForm == 2) ? 0 : drHead.SaleHeadAmount;
                    }
                }
                // The header's DeductAmount is subtracted after all heads. Net is rounded to a
                // whole number only when RoundNetSalary is set.
                dr.GrossSalary = GrossSalary;
                dr.NetSalary = objSystemDef.RoundNetSalary
                    ? Math.Round((NetSalary - dr.DeductAmount), 0, MidpointRounding.AwayFromZero)
                    : (NetSalary - dr.DeductAmount);

            }

        }
        /// <summary>
        /// Applies the head's ceiling or floor flag, then adds it to GrossSalary only when it is an
        /// addition head not in mode 2.
        /// </summary>
        void GetCalculatedGrossSalary(BrironexDataControls.DataSets.drSalStructureDtl dr)
        {
            RoundSalary(dr);
            if (dr.SalHeadType == (long)BL.Payroll.blSalaryHead.EnumSalaryHead.Addition && dr.ModeForm != 2) GrossSalary += dr.SaleHeadAmount;
        }
        /// <summary>
        /// RoundOfToNext takes precedence when both flags are set. With neither flag set, the
        /// amount stays as RoundAmount produced it.
        /// </summary>
        private static void RoundSalary(BrironexDataControls.DataSets.drSalStructureDtl dr)
        {
            if (dr.RoundOfToNext) dr.SaleHeadAmount = Math.Ceiling(dr.SaleHeadAmount);
            else if (dr.RoundOfToPrev) dr.SaleHeadAmount = Math.Floor(dr.SaleHeadAmount);
        }

        public System.Data.DataSet blGetAccomCharge()
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetEmpLstForAttendance", ConnectionString);
            return ds;
        }


        /// <summary>
        /// For an existing id, the entry is loaded, recalculated and mapped by table position:
        /// table 0 becomes the model header, table 1 TransDetail and table 2 EmpAdvanceDtl, and any
        /// further tables are ignored. A new entry gets creation details and today's date instead.
        /// Both paths then receive system settings, rights and the print format.
        /// </summary>
        public override object blGetData(long FKSeriesID, long PKID)
        {
            MonthlySalaryModel objtrans = new MonthlySalaryModel();
            if (PKID > 0)
            {
                // ModeForm 2 is set here, but a row from table 0 replaces the whole model, and the
                // value then comes from that row.
                objtrans.ModeForm = 2;
                blGetData(FKSeriesID, PKID, SystemClass.General.FormMode.Edit);
                // Recalculating before serializing means the mapped tables carry freshly computed
                // amounts.
                blCalcSalary((dsMonthlySalary)dsInvoice);
                int i = 0;
                foreach (System.Data.DataTable dt in dsInvoice.Tables)
                {
                    string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
                    if (!string.IsNullOrEmpty(json))
                    {
                        switch (i)
                        {
                            case 0:
                                // The header table serializes as a JSON array. Its first row
                                // becomes the model.
                                List<MonthlySalaryModel> headers = GeneralClass.BrironexJsonConvert.DeserializeObject<List<MonthlySalaryModel>>(json);
                                // If table 0 has no rows, the model built above is kept. PKID is
                                // copied from PKInvID either way.
                                objtrans = (headers != null && headers.Count > 0) ? headers[0] : objtrans;
                                objtrans.PKID = objtrans.PKInvID;
                                break;
                            case 1:
                                objtrans.TransDetail = GeneralClass.BrironexJsonConvert.DeserializeObject<List<MonthlySalaryDetailModel>>(json);
                                break;
                            case 2:
                                objtrans.EmpAdvanceDtl = GeneralClass.BrironexJsonConvert.DeserializeObject<List<EmpAdvanceDtl>>(json);
                                break;
                        }
                    }
                    // The index advances for every table, including those whose JSON is empty, so
                    // positions stay aligned with dsInvoice.Tables.
                    i++;
                }
            }
            else
            {
                objtrans.CreationDate = DateTime.Now;
                objtrans.CreatedByUser = objSystemDef.UserName;
                objtrans.FKUserID = objSystemDef.UserID;
                objtrans.ModeForm = 1;
                objtrans.EntryDate = DateTime.Now.Date;
            }
            objtrans.isDateEditable = objSystemDef.EditDate;
            objtrans.UploadImageHeight = objSystemDef.UploadImageHeight;
            objtrans.UploadImageWidth = objSystemDef.UploadImageWidth;
            objtrans.RestSeries = objSystemDef.RestrictedSeries;
            objtrans.DefSeries = objSystemDef.DefaultSeries;
            // Rights depend on ModeForm, status and id, so they are set only after the model is
            // final. FormCaption is passed by ref and written back as the heading.
            SetExtProperties(objtrans.ExtProperties);
            objtrans.EditDate = true;
            SetDefaultButtons(objtrans.EditRights, objtrans.ModeForm);
            string FormCaption = objtrans.FormHeading;
            SetUserRights(objtrans.ExtProperties, objtrans.EditRights, objtrans.ModeForm, objtrans.TrnStatus, objtrans.DraftMode, objtrans.PKID, ref FormCaption);
            objtrans.FormHeading = FormCaption;
            // The print format file is chosen from the entry's series.
            objtrans.PrintReportName = SetPrintFormatFileName(objtrans.FKSeriesID);
            return objtrans;

        }
    }
}
