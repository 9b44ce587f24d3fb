/*
 * Admission business logic on top of the blTran transaction base. blSetBaseProperties tells the
 * base class which stored procedures, table and key column to use. blValidData checks the loaded
 * admission before saving, and the other methods cover ward transfer loading, the last admission
 * of a customer, discharge and combo lists. Every member works on dsInvoice cast to dsAdmission,
 * as set by both constructors, and most read Transaction[0], so a transaction row must exist
 * before they are called.
 */
using BL.Main;
using GeneralClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;
using System;
using System.Data;
using System.Security.Policy;
using BL.CommonUI;
using static Azure.Core.HttpHeader;

namespace BL.HMS
{
   internal class blAdmissionDtl : blTran
    {
        public blAdmissionDtl()
        {
            dsInvoice = new dsAdmission();
        }
        public blAdmissionDtl(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
        : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            dsInvoice = new dsAdmission();
        }

        /// <summary>
        /// Calls the base first so these values override its defaults. Footer, reference, margin,
        /// batch-colour and rate validation are turned off, while the entry date is still checked.
        /// </summary>
        public override void blSetBaseProperties()
        {
            base.blSetBaseProperties();
            GetDataSP = "uspAdmissionDtlUniqueGet";
            SaveDataSP = "uspAdmissionAddUpd";
            DeleteDataSP = "uspAdmissionDtlDelete";
            CancelDataSP = "uspAdmissionConvertToDraft";
            GetDataForListSP = "uspAdmissionDtlGetList";
            GetIDListSP = "uspAdmissionGetIDList";
            TranTableName = "tblAdmission_Trn";
            UniqueColumn = "PKID";
            ValidateFooter = false;
            ValidateRefrences = false;
            ValidateMargin = false;
            ValidateBatchColor = false;
            ValidateRates = false;

            CheckEntryDate = true;
        }

        /// <summary>
        /// Returns the filled dsMessages instead of throwing; an empty set means no errors. The
        /// series, date, name and ward checks always run together. The later checks run only when
        /// all four pass, so a missing series hides any ward-transfer or notes errors.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int ErrorFlag = 1;
            if (((dsAdmission)dsInvoice).Transaction[0].FKSeriesID == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("SeriesName"), "Series");
                ErrorFlag = 0;
            }
            if (((dsAdmission)dsInvoice).Transaction[0].EntryDate == null)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelDt"), "Date");
                ErrorFlag = 0;
            }
            if (((dsAdmission)dsInvoice).Transaction[0].FKPartyID == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelectName"), "Name");
                ErrorFlag = 0;
            }
            if (((dsAdmission)dsInvoice).Transaction[0].FKCarrierID == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("SelAccom"), "Ward");
                ErrorFlag = 0;
            }
            // Detail rows with no daily notes mean a ward transfer, which needs a RefDate; a null
            // RefDate reports a missing date.
            if ((ErrorFlag == 1) && (((dsAdmission)dsInvoice).Admission_Dtl.Rows.Count > 0) && (((dsAdmission)dsInvoice).DailyNotes.Rows.Count == 0)
                 && ((((dsAdmission)dsInvoice).Transaction[0].RefDate == null) == true))
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Dt"), "Date");
                ErrorFlag = 0;
            }
            // Only the first detail row is checked for a new ward; a zero FKAccomID means none was
            // chosen.
            if ((ErrorFlag == 1) && (((dsAdmission)dsInvoice).Admission_Dtl.Rows.Count > 0) && (((dsAdmission)dsInvoice).Admission_Dtl[0].FKAccomID == 0))
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("NewWard"), "New Ward");
                ErrorFlag = 0;
            }
            // Only the first daily-notes row is checked. Each of its three checks can add its own
            // message.
            if ((ErrorFlag == 1) && (((dsAdmission)dsInvoice).DailyNotes.Rows.Count > 0))
            {
                if (((dsAdmission)dsInvoice).DailyNotes[0].NotesDate == DBNull.Value)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Dt"), "Notes Date");
                }
                if ((((dsAdmission)dsInvoice).DailyNotes[0].Notes == ""))
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("EmtNote"), "Notes");
                }
                if ((((dsAdmission)dsInvoice).DailyNotes[0].FKAttendByID == 0))
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("ConsDr"), "Consulting Doctor");
                }
                ErrorFlag = 0;
            }
            return dsMessages;
        }

        /// <summary>
        /// Fills dsInvoice directly through GetDataSP, the procedure set in blSetBaseProperties,
        /// keyed by series and admission ID.
        /// </summary>
        public void blGetUniqueForWardTransfer(Int64 FKSeriesID, Int64 PKAdmissionID)
        {
            String[] ParaList = { "FKSeriesID", "PKID"};
            Object[] ParaValue = { FKSeriesID, PKAdmissionID};
            SystemClass.GlobalConnection.GetDataSet((DataSet)dsInvoice, GetDataSP, ParaList, ParaValue, ConnectionString);
        }

        /// <summary>
        /// Uses the party and entry date of the current transaction row, so both must be set before
        /// the call.
        /// </summary>
        public DataSet blGetCustomerLastAdmissionDtl()
        {
            string[] ParaList = { "FKCustomerID", "EntryDate" };
            object[] ParaValue = { ((dsAdmission)dsInvoice).Transaction[0].FKPartyID, ((dsAdmission)dsInvoice).Transaction[0].EntryDate };
            return SystemClass.GlobalConnection.GetDataSet("uspGetCustomerLastAdmissionDtl", ParaList, ParaValue, ConnectionString);
        }

        /// <summary>
        /// Writes the discharge first. Only when LeaveBed is true does it then set the
        /// accommodation in FKCarrierID to status 'V'. ToDate is an object so the caller chooses
        /// the value sent.
        /// </summary>
        public void blUpdateAdmissionDtlForDischarge( bool LeaveBed, object ToDate, string DischargeNote)
        {
            BL.CommonUI.blAccommodation blAccom = new BL.CommonUI.blAccommodation(ConnectionString, objSystemDef, objReturnTypes);
            string[] ParaList = { "PKAdmissionID", "FKSeriesID", "ToDate", "DischargeNote"};
            object[] ParaValue = { ((dsAdmission)dsInvoice).Transaction[0].PKInvID, ((dsAdmission)dsInvoice).Transaction[0].FKSeriesID, ToDate, DischargeNote};
            GlobalConnection.SetAddData("uspUpdateAdmissionDtlForDischarge", ParaList, ParaValue, ConnectionString);
            if (LeaveBed)
            {
                blAccom.blAccommodationStatusUpdate(((dsAdmission)dsInvoice).Transaction[0].FKCarrierID, 'V');
            }
        }

        /// <summary>
        /// Searches by prefix, limits the result count to objSystemDef.ProductCount, and always
        /// passes IsAll as true.
        /// </summary>
        public DataSet blGetDataForCombo(string Prefix)
        {
            string[] ParaList = { "Prefix", "RecordCount", "IsAll" };
            object[] ParaValue = { Prefix, objSystemDef.ProductCount, true };
            return GlobalConnection.GetDataSet("uspAdmissionDtlGetAll", ParaList, ParaValue, ConnectionString);
        }
    }
}
