/*
 * Sets up a blMaster-based business object for issue forms by pointing the base class at a
 * dsDeclare dataset, its save, delete and unique-lookup stored procedures, its table, and its key
 * and unique columns. Before a save, blValidData checks the first header row of Declare_Mas and
 * collects every failed rule into a new message set rather than stopping at the first.
 * blGetInvoiceDtl refills Declare_Dtl from the header's date range, type and party, and
 * blGetFormNoList returns form numbers for a date range and form type.
 */
using System;
using System.Data;
using GeneralClass;
using BL.Main;
using BrironexDataControls.DataSets;

namespace BL.Utilities
{
    class blIssueForm : blMaster
    {
        public dsDeclare dsIssueForm;

        #region Constructors

        public blIssueForm()
            : base()
        {
            SetDefaults();
        }

        public blIssueForm(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // The chained assignment makes dsMaster and dsIssueForm the same instance, so
            // base-class save and load work on the rows validated and filled here.
            dsMaster = dsIssueForm = new dsDeclare();
            SaveDataSP = "uspIssueFormAddUpd";
            DeleteDataSP = "uspIssueFormDelete";
            TranTableName = "tblDeclare_Mas";
            UniqueColumn = "FormType";
            UniqueColumn1 = "FormNo";
            PKIDColumn = "PKDecFormID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspIssueFormUniqueGet";
        }
        #endregion

        #region Overrided Methods

        /// <summary>
        /// Every check reads Declare_Mas[0], so at least one header row must exist; with none, the
        /// indexing throws.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            if (dsIssueForm.Declare_Mas[0].ReceiptDate == System.DBNull.Value)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("EmpRecDt"), "Receive Date");
            }

            if (dsIssueForm.Declare_Mas[0].IssueDate == System.DBNull.Value)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("EmpIssueDt"), "Issue Date");
            }

            if (dsIssueForm.Declare_Mas[0].Status == ' ')
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empstatus"), "Status");
            }

            if (dsIssueForm.Declare_Mas[0].FromDate != System.DBNull.Value && dsIssueForm.Declare_Mas[0].ToDate != System.DBNull.Value)
            {
                if (BrironexConvert.ToDateTime(dsIssueForm.Declare_Mas[0].FromDate) > BrironexConvert.ToDateTime(dsIssueForm.Declare_Mas[0].ToDate))
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NtLessThan", "Bils Upto Date", "Bills From Date"), "Date Range");
                }
            }

            // Status B or W needs a Type. Once Type is set, S requires a non-zero FKCustomerID and
            // P a non-zero FKVendorID, while any other Type passes unchecked. Example: Status W,
            // Type P and FKVendorID 0 add the party error.
            if ((dsIssueForm.Declare_Mas[0].Status == 'B' || dsIssueForm.Declare_Mas[0].Status == 'W') && dsIssueForm.Declare_Mas[0].Type == "")
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("TrnType"), "Transaction Type");
            }

            if ((dsIssueForm.Declare_Mas[0].Status == 'B' || dsIssueForm.Declare_Mas[0].Status == 'W') && dsIssueForm.Declare_Mas[0].Type != "")
            {
                if (((dsIssueForm.Declare_Mas[0].Type == "S") && (dsIssueForm.Declare_Mas[0].FKCustomerID == 0))
                    || ((dsIssueForm.Declare_Mas[0].Type == "P") && (dsIssueForm.Declare_Mas[0].FKVendorID == 0))
                    )
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelParty"), "Party");
                }
            }

            // Only status B demands at least one detail row with Checked true; W does not.
            if (dsIssueForm.Declare_Mas[0].Status == 'B')
            {
                DataRow[] oRows = dsIssueForm.Declare_Dtl.Select("Checked=True");
                if (oRows.Length == 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelBillInBillWise"), "Bills");
                }
            }

            return dsMessages;
        }

        #endregion

        #region Methods

        public void blGetInvoiceDtl()
        {
            drDeclareMas drDM = dsIssueForm.Declare_Mas[0];
            // Clearing first means the reload replaces earlier rows and their Checked marks
            // instead of appending to them.
            dsIssueForm.Declare_Dtl.Clear();

            string[] strcol = { "ID", "FromDate", "ToDate", "TrnType", "PartyID", "FKUserID" };
            // Values pair with strcol by position, so the two arrays must keep the same order.
            // Empty dates fall back to objSystemDef.CurrFRDate and the current time. PartyID takes
            // the customer only for Type S and the vendor for every other Type.
            object[] Parameter = { drDM.PKID,
                                   drDM.FromDate == DBNull.Value ? objSystemDef.CurrFRDate : drDM.FromDate,
                                   drDM.ToDate == DBNull.Value ? DateTime.Now : drDM.ToDate,
                                   drDM.Type,
                                   drDM.Type == "S" ? drDM.FKCustomerID : drDM.FKVendorID,
                                   objSystemDef.UserID };

            SystemClass.GlobalConnection.GetDataTable(dsIssueForm.Declare_Dtl, "uspGetPurSalesInvoiceDtl", strcol, Parameter, this.ConnectionString);
        }

        public DataSet blGetFormNoList(DateTime FromDate, DateTime ToDate, char FormType)
        {
            string[] strcol = { "FromDate", "ToDate", "FormType" };
            object[] Parameter = { FromDate, ToDate, FormType };  
            return SystemClass.GlobalConnection.GetDataSet("uspGetFormNoList", strcol, Parameter, this.ConnectionString);
        }
        
        #endregion
    }

}
