/*
 * Declares the business object for the generic schedule master on top of blMaster: SetDefaults
 * sets its procedures, table and columns and tags the edit dataset. blValidData rejects a blank
 * schedule name or a duplicate one. blGetGenericSchedule loads a single schedule into a new
 * DataSet with a "Detail" table. blSetGenericSchedule saves a caller-supplied DataSet, choosing an
 * add or an edit from the key in its first row.
 */
using System;
using SystemClass;
using BrironexDataControls.DataSets;
using GeneralClass;
using System.Data;
using BL.Main;
using ErrorClass;

namespace BL.Inventory
{
    class blGenericScheduleMaster : blMaster
    {
        public dsGenericSchedule dsGenericSchedule;
        public dsGenericSchedule dsGenericScheduleList = new dsGenericSchedule();

        public blGenericScheduleMaster() { SetDefaults(); }

        public blGenericScheduleMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objRetTypes) : base(ConnectionString, objSystemDef, objRetTypes) { SetDefaults(); }

        void SetDefaults()
        {
            dsMasterList = dsGenericScheduleList;

            dsMaster = dsGenericSchedule = new dsGenericSchedule();
            dsGenericSchedule.ExtendedProperties["Tag"] = (int)General.Master.InvScheduleMaster;

            GetDataSP = "uspGenericScheduleGetAll";
            GetDataForListSP = "uspGenericScheduleGetAll";
            SaveDataSP = "uspGenericScheduleMasAddUpd";
            DeleteDataSP = "uspGenericScheduleDelete";
            TranTableName = "tblGenericSchedule_Mas";
            UniqueColumn = "Schedule";
            PKIDColumn = "PKScheduleID";
            GetUniqueDataSP = "uspGenericScheduleMasterUniqueGet";
        }
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage(); 
            int nSuccess = 1; 

            // The schedule name is read from the Generic_Mas table of this dataset type, and after
            // trimming it must not be empty.
            if (dsGenericSchedule.Generic_Mas[0].Schedule.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Empty, "Schedule Name"), "Schedule Name");
                nSuccess = 0;
            }
            if (nSuccess == 1)
            {
                if (CheckDuplicate().Length != 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Unique, "Name"), dsGenericSchedule.Generic_Mas[0].Schedule);
                }
            }
            return dsMessages;
        }

        public DataSet blGetGenericSchedule(long GenericScheduleId)
        {
            // A new DataSet is built on every call, so the "Detail" table is added each time and
            // callers never share the result.
            DataSet lsGenericSchedule = new DataSet();
            if (!lsGenericSchedule.Tables.Contains("Detail"))
            {
                lsGenericSchedule.Tables.Add("Detail");
            }
            // The procedure receives the schedule id under the parameter name "MainID".
            GlobalConnection.GetDataTable(lsGenericSchedule.Tables["Detail"], "uspGenericScheduleMasterUniqueGet", "MainID", GenericScheduleId, ConnectionString);
            return lsGenericSchedule;
        }

        public long blSetGenericSchedule(DataSet dsGenericSchedule,Int32 nDevMode, bool IsCalculateAmount, char DataFlag, char RateFlag)
        {
            long lPkId;
            char DetailFlag;
            // The first table must have at least one row with a PKScheduleID column. For example,
            // an id of 15 gives 'E', while 0 gives 'A'.
            lPkId = BrironexConvert.ToInt64(dsGenericSchedule.Tables[0].Rows[0]["PKScheduleID"]);
            DetailFlag = lPkId>0 ? 'E': 'A';
            
            // The tag is stored as the enum value, not as an int, and is read back with ToInt32 in
            // the save call below.
            dsGenericSchedule.ExtendedProperties["Tag"] = General.Master.InvScheduleMaster;            

            bool SkipDetail = false;
            string strEntryIDs =  "";

            // The id passed comes from the "PKID" column, not from PKScheduleID, so Tables[0]
            // needs both columns. The result is the procedure's returned id, and the string filled
            // through strEntryIDs is discarded.
            return GlobalConnection.SetAddDataXML(SaveDataSP, dsGenericSchedule, (DataTable[])null, BrironexConvert.ToInt64(dsGenericSchedule.Tables[0].Rows[0]["PKID"]), ref strEntryIDs, DetailFlag, TranTableName, SkipDetail, BrironexConvert.ToInt32(dsGenericSchedule.ExtendedProperties["Tag"]), "", "", ConnectionString);
        }
    }
}
