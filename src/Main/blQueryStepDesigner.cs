/*
 * Business logic for the query master and its step detail rows. SetDefaults points blMaster at the
 * designer procedures and the typed dataset, and blValidData checks the name and each detail row's
 * StepID.
 */
using System;
using System.Data;
using SystemClass;
using GeneralClass;
namespace BL.Main
{
    class blQueryStepDesigner : blMaster
    {
        public BrironexDataControls.DataSets.dsQueryMas dsQueryList;
        public BrironexDataControls.DataSets.dsQueryMas dsQuery;
        public DataSet dsQueryDesigner= new DataSet();
        
        public long nUID = 0;
        public blQueryStepDesigner()
        {
            SetDefaults();
        }
        public blQueryStepDesigner(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            // The chained assignment makes the base list and master datasets the same objects as
            // the typed fields.
            this.dsMasterList = dsQueryList = new BrironexDataControls.DataSets.dsQueryMas();
            this.dsMaster = dsQuery = new BrironexDataControls.DataSets.dsQueryMas();

            GetDataSP = "uspQueryDesignerGetAll";
            GetDataForListSP = "uspQueryDesignerGetAll";
            SaveDataSP = "uspQueryDesignerAddUpd";
            DeleteDataSP = "uspQueryDesignerDelete";
            TranTableName = "tblQuery_Mas";
            // TranTableName ends as the detail table name, because this assignment replaces the
            // one just before it.
            TranTableName = "tblQuery_Dtl";
            UniqueColumn = "QueryName";
            PKIDColumn = "QueryID";
            GetUniqueDataSP = "uspQueryDesignerUniqueGet";
        }

        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            dsMessages = new BrironexDataControls.DataSets.dsMessage();
            // Reads the first master row, so Query_Mas must hold a row. Each error is added to
            // dsMessages and checking goes on.
            if (this.dsQuery.Query_Mas[0].QueryName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Qry"), "Query");
            }
            foreach (BrironexDataControls.DataSets.drQueryDtl oRow in this.dsQuery.Query_Dtl.Rows)
            {
                // Step numbers must be positive, because the steps are looked up and run by
                // StepID. A step deleted in the designer is skipped, since its fields can no
                // longer be read.
                if (oRow.RowState != DataRowState.Deleted && oRow.StepID <= 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "StepID"), "Query");
                }
            }
            return dsMessages;
        }

    }
}
