/*
 * Two business-logic classes set up the shared master-record workflow of Main.blMaster, one for
 * input VAT credit entries and one for VAT payment entries. Each class sets the stored procedure
 * names, the transaction table and the key columns the base class works with, and supplies its own
 * blValidData. Validation reads only the first row of the record's main table. It runs every check
 * before returning the messages instead of stopping at the first failure. The payment class adds a
 * tax-period duplicate check that runs only after its field checks pass, plus two date-range
 * queries that return stored procedure results.
 */
using System;
using System.Data;
using GeneralClass;
using BrironexDataControls.DataSets;
using BrironexDataControls;
using BL;
using SystemClass;

namespace BL.VAT_Forms
{
    /// <summary>
    /// Business rules for an input VAT credit entry, held in the VATSum table of dsInputVAT and
    /// saved through the stored procedures named in SetDefaults.
    /// </summary>
    class blInputVATCredit : Main.blMaster
    {
        /// <summary>
        /// After SetDefaults this is the same instance as the inherited dsMasterList, so filling
        /// either one fills both; dsInputVAT below likewise shares its instance with dsMaster.
        /// </summary>
        public dsInputVAT dsInputVATList;
        public dsInputVAT dsInputVAT;


        public blInputVATCredit()
        {
            SetDefaults();
        }


        /// <summary>
        /// SetDefaults runs after the base constructor has finished, so its assignments replace
        /// whatever the base constructor left in those members.
        /// </summary>
        public blInputVATCredit(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }


        /// <summary>
        /// Both the single-record read and the list read use uspInputVATCreditGet, rows go to
        /// tblVATSum keyed by PKEntryNo, and EntryDate is the column used for uniqueness lookups
        /// through uspInputVATCreditUniqueGet.
        /// </summary>
        private void SetDefaults()
        {
            dsMasterList = dsInputVATList = new dsInputVAT();
            dsMaster = dsInputVAT = new dsInputVAT();

            GetDataSP = "uspInputVATCreditGet";
            GetDataForListSP = "uspInputVATCreditGet";
            SaveDataSP = "uspInputVATCreditAddUpd";
            DeleteDataSP = "uspInputVATCreditDelete";
            TranTableName = "tblVATSum";

            UniqueColumn = "EntryDate";
            PKIDColumn = "PKEntryNo";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspInputVATCreditUniqueGet";

        }
        /// <summary>
        /// Reads row 0 of VATSum, so the caller must have loaded at least one row. Each failed rule
        /// calls blSetErrorMessage with a GlobalError message and a field label.
        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {

            dsMessages = new dsMessage();

            //Check For Empty Entry Date
            if ((object)dsInputVAT.VATSum[0].EntryDate == null)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("EntryDt"), "Entry Date");
            }


            //Check For Empty Type
            if (dsInputVAT.VATSum[0].Type == "")
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("TypeEmp"), "Type");
            }
            //Check For Empty Description
            if (dsInputVAT.VATSum[0].Description == null)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Description"), "Description");
            }

            //Check For Total Amount
            if (dsInputVAT.VATSum[0].TotalAmt == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("TotAmt"), "Total Amount");
            }

            //Check For Empty Months 
            if (dsInputVAT.VATSum[0].Months == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("MonthEmp"), "Months");
            }

            //Check For Monthly Amt  
            if (dsInputVAT.VATSum[0].MonthlyAmt == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("MonthAmt"), "Monthly Amount");
            }
            //Check For DateFrom Empty  
            if ((object)dsInputVAT.VATSum[0].DateFrom == null)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("DtFrm"), "DateFrom");
            }
            //Check For DateUpto Empty  
            if ((object)dsInputVAT.VATSum[0].DateUpto == null)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("DtUpTo"), "DateUpto");
            }

            //Check For DateFrom Greater Than DateUpto
            if (BrironexConvert.ToDateTime(dsInputVAT.VATSum[0].DateFrom) > BrironexConvert.ToDateTime(dsInputVAT.VATSum[0].DateUpto))
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("DtFrmGrTo"), "Date Range");
            }
            return dsMessages;
        }
    }

    /// <summary>
    /// Business rules for a VAT payment entry, held in the VATPayment_Dtl table of dsVatPayment.
    /// </summary>
    class blVatPayments : Main.blMaster
    {
        public dsVatPayment dsVatPaymentList;
        public dsVatPayment dsVatPayment;


        public blVatPayments()
        {
            SetDefaults();
        }


        public blVatPayments(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }


        /// <summary>
        /// Unlike the credit form, uniqueness here spans two columns, TaxPeriodFromDate and
        /// TaxPeriodToDate, which blCheckDuplicate sends together.
        /// </summary>
        private void SetDefaults()
        {
            dsMasterList = dsVatPaymentList = new dsVatPayment();
            dsMaster = dsVatPayment = new dsVatPayment();

            GetDataSP = "uspVATPaymentGetAll";
            GetDataForListSP = "uspVATPaymentGetAll";
            SaveDataSP = "uspVATPaymentAddUpd";
            DeleteDataSP = "uspVATPaymentDelete";
            TranTableName = "tblVATPayment_Dtl";

            UniqueColumn = "TaxPeriodFromDate";
            UniqueColumn1 = "TaxPeriodToDate";
            PKIDColumn = "PKVATPaymentID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspVATPaymentUniqueGet";

        }

        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {

            dsMessages = new dsMessage();

            // Flag stays 1 only while every field check passes. Any failure sets it to 0, which
            // skips the database duplicate lookup for an incomplete record.
            int Flag = 1;
            //Check For Empty Challan No
            if (dsVatPayment.VATPayment_Dtl[0].ChallanNo == string.Empty)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("ChlnNo"), "Challan No");
                Flag = 0;
            }
            //Check For Empty Deposit Amt
            if (dsVatPayment.VATPayment_Dtl[0].DepositAmt == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("DepAmt"), "Deposit Amount");
                Flag = 0;
            }
            //Check For Empty TaxPeriodFromDate 
            if (BrironexConvert.ToString(dsVatPayment.VATPayment_Dtl[0].TaxPeriodFromDate) == string.Empty)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("TaxFrmDt"), "TaxPeriodFromDate");
                Flag = 0;
            }
            //Check For Empty TaxPeriodToDate 
            if (BrironexConvert.ToString(dsVatPayment.VATPayment_Dtl[0].TaxPeriodToDate) == string.Empty)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("TaxToDt"), "TaxPeriodToDate");
                Flag = 0;
            }

            //Check For Tax Due
            if (dsVatPayment.VATPayment_Dtl[0].TaxDue == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("TaxDue"), "Tax Due");
                Flag = 0;
            }

            //Check for a duplicate tax period
            if (Flag == 1)
            {
                if (blCheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("ChkTexDt"), "TaxPeriodDate");
                }
            }

            return dsMessages;
        }


        ///<summary>
        ///<para>Check for Duplicate record before save changes</para>
        ///</summary>
        public string blCheckDuplicate()
        {
            // Returns an empty string when no clash is found and a fixed message otherwise;
            // blValidData tests only the length.
            String ErrMessage = "";
            DataSet dsTemp = new DataSet();
            object[] objValues;
            // With UniqueColumn1 as SetDefaults leaves it, the two-date branch below is the one
            // taken.
            if (UniqueColumn1 == string.Empty)
            {
                objValues = new object[]{
                TranTableName, (UniqueColInTable==""?UniqueColumn:UniqueColInTable),BrironexConvert.ToDateTime(dsMaster.Tables[0].Rows[0][UniqueColumn]).Date, 
                PKIDColumn, BrironexConvert.ToDateTime(dsMaster.Tables[0].Rows[0]["PKID"])                };
            }
            else
            {
                // Fills the seven parameters in order: table, first column and date, second column
                // and date, key column and the record's PKID. The first column name comes from
                // UniqueColInTable when that is non-empty, otherwise from UniqueColumn. Both dates
                // keep only their date part, so time of day does not affect the match.
                objValues = new object[]{
                TranTableName, (UniqueColInTable==""?UniqueColumn:UniqueColInTable),BrironexConvert.ToDateTime(
                    dsMaster.Tables[0].Rows[0][UniqueColumn]).Date, 
                UniqueColumn1,BrironexConvert.ToDateTime(dsMaster.Tables[0].Rows[0][UniqueColumn1]).Date,
                PKIDColumn, BrironexConvert.ToString(dsMaster.Tables[0].Rows[0]["PKID"])                };
            }
            string[] ParamName = new string[] { "TableName", "ColumnName", "ColumnValue", "ColumnName1", "ColumnValue1", "MainID", "MainValue" };
            object[] objValues1 = new object[7];
            // The first date value is replaced by its string form with any single quote doubled
            // before it is sent.
            objValues[2] = BrironexConvert.ToString(objValues[2]).Replace("'", "''");
            objValues1 = objValues;
            dsTemp = GlobalConnection.GetDataSet("uspCheckDuplicateTaxPeriod", ParamName, objValues1, ConnectionString);
            // Any row at all in the first returned table counts as a clash with the given tax
            // period.
            if (dsTemp.Tables[0].Rows.Count != 0) ErrMessage = "Tax Period should be Unique.";

            return ErrMessage;
        }

        /// <summary>
        /// Passes FromDate and ToDate unchanged to uspGetVATPaymentData and returns its result;
        /// blGetITCAmt below follows the same pattern with uspGetITCAmt.
        /// </summary>
        public DataSet blGetVATPaymentData(DateTime FromDate, DateTime ToDate)
        {
            string[] ParamName = { "FromDate", "ToDate" };
            object[] objValues = { FromDate, ToDate };
            return GlobalConnection.GetDataSet("uspGetVATPaymentData", ParamName, objValues, ConnectionString);

        }

        public DataSet blGetITCAmt(DateTime FromDate, DateTime ToDate)
        {
            string[] ParamName = { "FromDate", "ToDate" };
            object[] objValues = { FromDate, ToDate };
            return GlobalConnection.GetDataSet("uspGetITCAmt", ParamName, objValues, ConnectionString);

        }
    }
}
