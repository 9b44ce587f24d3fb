/*
 * Maintains individual accommodations through the blMaster base. SetDefaults binds the base's
 * master DataSets to typed dsAccommodation instances, names the procedures, and sets Description
 * and FKAccomTypeID as the unique columns. Two further methods update one accommodation's status
 * and list accommodations for advance booking.
 */
using System;
using GeneralClass;
using System.Data;
using BrironexDataControls.DataSets;
using BL.Main;


namespace BL.CommonUI
{
    class blAccommodation : blMaster
    {
        public dsAccommodation dsAccommodationList;
        public dsAccommodation dsAccommodation;

        public blAccommodation()
        {
            SetDefaults();
        }

        public blAccommodation(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        // Assign default values
        private void SetDefaults()
        {
            // The base's dsMasterList and dsMaster point at the same objects as the typed fields.
            dsMasterList = dsAccommodationList = new dsAccommodation();
            dsMaster = dsAccommodation = new dsAccommodation();
            dsAccommodation.ExtendedProperties["Tag"] = 6818;
            GetDataSP = "uspAccommodationGetAll";
            GetDataForListSP = "uspAccommodationGetAll";
            SaveDataSP = "uspAccommodationAddUpd";
            DeleteDataSP = "uspAccommodationDelete";
            TranTableName = "tblAccommodation_Mas";
            UniqueColumn = "Description";
            UniqueColumn1 = "FKAccomTypeID";
            PKIDColumn = "PKAccomID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspAccommodationUniqueGet";
            SetSPConnectionProperties();
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            Int32 Valid = 1;
            if (dsAccommodation.Accommodation_Mas[0].Description.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Description"), "Accommodation Type");
                // An empty description skips the duplicate check, so the caller gets at most one
                // of these two errors.
                Valid = 0;
            }
            if (Valid == 1 && CheckDuplicate().Length != 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Accommodation"), dsAccommodation.Accommodation_Mas[0].Description);
            }

            return dsMessages;
        }
        public void blAccommodationStatusUpdate(Int64 PKID, char Status)
        {
            string[] ParaArray = new string[] { "PKID", "Status" };
            object[] ValueArray = new object[] { PKID, Status };
            // Sends the key and the status character; the result of SetAddData is not passed back
            // to the caller.
            SystemClass.GlobalConnection.SetAddData("uspAccommodationStatusUpdate", ParaArray, ValueArray, ConnectionString);
        }

        public DataSet blGetDataForAdvBooking(string Prefix, Int64 FKAccomTypeID, bool IsVacant)
        {
            string[] paramArray = new string[] { "Prefix", "RecordCount", "FKAccomTypeID", "IsDiscontinued", "IsVacant" };
            // Reuses the list procedure with extra filters. The record limit comes from
            // objSystemDef.ProductCount, and IsDiscontinued is sent as true on every call.
            object[] valueArray = new object[] { Prefix, objSystemDef.ProductCount, FKAccomTypeID, true, IsVacant };
            return SystemClass.GlobalConnection.GetDataSet("uspAccommodationGetAll", paramArray, valueArray, ConnectionString);

        }
      
    }
}
