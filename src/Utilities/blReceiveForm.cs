/*
 * Business-layer handling for received declaration forms: the constructors wire the shared master
 * base to the receive-form stored procedures, the table, the unique columns and the key column.
 * Validation checks only the first Declare_Mas row. Saving a new entry expands that row into one
 * row per form number from FormNo to To. The whole dataset then goes to the add/update procedure
 * in one call.
 */
using System;

using BrironexDataControls;
using BrironexDataControls.DataSets;

using GeneralClass;
using ErrorClass;
using SystemClass;
using BL.Main;

namespace BL.Utilities
{
    class blReceiveForm : blMaster
    {
        long nUID = 0;

        public dsDeclare dsReceiveForm = null;
        public dsDeclare dsReceiveFormList = null;
        public blReceiveForm()
            : base()
        {
            SetDefaults();
        }

        public blReceiveForm(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }


        private void SetDefaults()
        {
            // Each pair shares one dataset instance, so base-class work on dsMaster or
            // dsMasterList acts on the receive-form data too.
            dsMasterList = dsReceiveFormList = new dsDeclare();
            dsMaster = dsReceiveForm = new dsDeclare();

            dsReceiveForm.ExtendedProperties["Tag"] = RoutineClass.enumMasters.ReceiveForm;
            GetDataSP = "uspReceiveFormGetAll";
            GetDataForListSP = "uspReceiveFormGetAll";
            SaveDataSP = "uspReceiveFormAddUpd";
            TranTableName = "tblDeclare_Mas";
            UniqueColumn = "FormType";
            UniqueColumn1 = "FormNo";
            PKIDColumn = "PKDecFormID";
            DeleteDataSP = "uspIssueFormDelete";
            CheckRefrencesSP = "";
            SetSPConnectionProperties();
        }

         public override dsMessage blValidData()
        {

            dsMessages = new dsMessage();
            // Drops to 0 when any required field is blank, which skips the duplicate lookup for an
            // incomplete key.
            int nValid = 1;

            if (dsReceiveForm.Declare_Mas[0].FormType == "")
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("EmpFrmType"), "Form Type");
                nValid = 0;
            }

            if (dsReceiveForm.Declare_Mas[0].FormNo == "")
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("EmpStrtNo"), "Form No");
                nValid = 0;
            }

            if (dsReceiveForm.Declare_Mas[0].ReceiptDate == DBNull.Value)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("EmpRecDt"), "Receive Date");
                nValid = 0;
            }

            // The duplicate check runs only for the entered FormType and FormNo, not for the rest
            // of a To range.
            if (nValid == 1 && CheckDuplicate().Length > 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("UniqFrmTypeNo"), dsReceiveForm.Declare_Mas[0].FormType + "-" + dsReceiveForm.Declare_Mas[0].FormNo);
            }

            return dsMessages;
          }


         public override long blSaveData(ref String ErrorMessage)
         {
            char cError = ' ';

            String FormType = "";
            String FormNo = "";
            char Status = ' ';
            DateTime ReceiptDate;
            
            drDeclareMas drwReceiveForm;

            drwReceiveForm = dsReceiveForm.Declare_Mas[0];
            FormType = BrironexConvert.ToString(drwReceiveForm.FormType);
            FormNo = BrironexConvert.ToString(drwReceiveForm.FormNo);
            Status = drwReceiveForm.Status;
            ReceiptDate = BrironexConvert.ToDateTime(drwReceiveForm.ReceiptDate);

            // A PKID of 0 marks a new entry, which may stand for a range of forms.
            if (dsReceiveForm.Declare_Mas[0].PKID == 0)
            {
                ulong nStartNo, nEndNo, nFormNo;

                nStartNo = General.GetNumberUInt(drwReceiveForm.FormNo);
                nEndNo = General.GetNumberUInt(drwReceiveForm.To);
                // If To is below the start number, only the single start form is created.
                if (nEndNo < nStartNo)
                    nEndNo = nStartNo;

                // Clearing removes the entered row as well, which is why its values were copied
                // into locals first.
                dsReceiveForm.Clear();
                
                // For example, FormNo 100 and To 103 give four rows: 100, 101, 102 and 103.
                for (nFormNo = nStartNo; nFormNo <= nEndNo; nFormNo++)
                {
                    drDeclareMas drwNewReceiveForm = dsReceiveForm.Declare_Mas.GetNewRow();
                    dsReceiveForm.Declare_Mas.AddRow(drwNewReceiveForm);

                    drwNewReceiveForm.FormType = FormType;
                    // The number is written back from the parsed numeric value, not from the typed
                    // text.
                    drwNewReceiveForm.FormNo = BrironexConvert.ToString(nFormNo);
                    drwNewReceiveForm.ReceiptDate = ReceiptDate;
                    drwNewReceiveForm.Status = Status;
                    drwNewReceiveForm.FKUserID = objSystemDef.UserID;
                }
            }

            // After a range expansion this reads the first generated row, so new entries are sent
            // as an add ('A') and existing ones as an edit ('E').
            cError = BrironexConvert.ToInt64(dsReceiveForm.Declare_Mas[0].PKID) > 0 ? 'E' : 'A';

            return GlobalConnection.SetAddDataXML("uspReceiveFormAddUpd", dsReceiveForm, cError, BrironexConvert.ToInt64(dsReceiveForm.Declare_Mas[0].PKID), "tblDeclare_Mas", ConnectionString);
        }
    }
}
