/*
 * Declares the business object for stock lock detail rows on top of blMaster: SetDefaults points
 * it at the lock-detail procedures and clears the optional settings to empty strings. blValidData
 * checks that the first row names at least one filter and asks the database whether an identical
 * lock already exists. blGetLockDetail returns the current user's rows from the procedure that
 * lists locks for multiple delete.
 */
using System.Data;
using BrironexDataControls.DataSets;
using SystemClass;
using GeneralClass;
using BL.Main; 
using ErrorClass;  

namespace BL.Inventory
{
    class blLockMaster : blMaster
    {
        public dsLockDtl dsLockList = new dsLockDtl();
        public dsLockDtl dsLock;

        public blLockMaster() { SetDefaults(); }

        public blLockMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objRetTypes) : base(ConnectionString, objSystemDef, objRetTypes) { SetDefaults(); }

        void SetDefaults()
        {
            dsMasterList = dsLockList;
            dsMaster = dsLock = new dsLockDtl();
            dsLock.ExtendedProperties["Tag"] = (int)General.Master.InvLockStock;
            GetDataSP = "uspLockDtlGetAll";
            GetDataForListSP = "uspLockDtlGetAll";
            SaveDataSP = "uspLockDtlAddUpd";
            DeleteDataSP = "uspLockDtlDelete";
            TranTableName = "tblLockDtl";
            // PKID acts as the unique column. The second unique column, the reference-check
            // procedure and the duplicate-check procedure are set to empty strings instead of
            // being left unset.
            UniqueColumn = "PKID";
            UniqueColumn1 = "";
            PKIDColumn = "PKLockID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspLockDtlUniqueGet";
            CheckDuplicateSP= "";
            SetSPConnectionProperties();            
        }

        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            // A lock must set at least one criterion. The empty-record error is added only when
            // all nine foreign ids convert to 0, Product and Brand are both "" and MRP is 0. For
            // example, a row whose only value is FKProdID = 7 passes this check.
            if (BrironexConvert.ToInt64(dsLock.Lock_Dtl[0].FKCustomerID) == 0 && BrironexConvert.ToInt64(dsLock.Lock_Dtl[0].FKGenericID) == 0 &&
                BrironexConvert.ToInt64(dsLock.Lock_Dtl[0].FKLocationID) == 0 && BrironexConvert.ToInt64(dsLock.Lock_Dtl[0].FKLotID) == 0 &&
                BrironexConvert.ToInt64(dsLock.Lock_Dtl[0].FKMktCompanyID) == 0 && BrironexConvert.ToInt64(dsLock.Lock_Dtl[0].FKMktGroupID) == 0 &&
                BrironexConvert.ToInt64(dsLock.Lock_Dtl[0].FKProdCatgID) == 0 && BrironexConvert.ToInt64(dsLock.Lock_Dtl[0].FKProdID) == 0 &&
                BrironexConvert.ToInt64(dsLock.Lock_Dtl[0].FKReferByID) == 0 && BrironexConvert.ToString(dsLock.Lock_Dtl[0].Product) == "" &&
                BrironexConvert.ToString(dsLock.Lock_Dtl[0].Brand) == "" && BrironexConvert.ToDecimal(dsLock.Lock_Dtl[0].MRP) == 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.Empty,"Record"), "Lock Detail");
                }

            // The duplicate query runs even after an empty-record error, so both messages can be
            // returned. Names and values match by position, and PKLockID receives the row's PKID
            // so that the procedure gets the row's own key.
            string[] ParameterName = { "PKLockID","FKCustomerID","FKGenericID","FKLocationID","FKLotID","FKMktCompanyID",
                                       "FKMktGroupID","FKProdCatgID","FKProdID","FKReferByID","Product","Brand","MRP" };
            object[] ParameterValue = { dsLock.Lock_Dtl[0].PKID, dsLock.Lock_Dtl[0].FKCustomerID, dsLock.Lock_Dtl[0].FKGenericID, 
                                        dsLock.Lock_Dtl[0].FKLocationID, dsLock.Lock_Dtl[0].FKLotID, dsLock.Lock_Dtl[0].FKMktCompanyID,
                                        dsLock.Lock_Dtl[0].FKMktGroupID, dsLock.Lock_Dtl[0].FKProdCatgID, dsLock.Lock_Dtl[0].FKProdID,
                                        dsLock.Lock_Dtl[0].FKReferByID, dsLock.Lock_Dtl[0].Product, dsLock.Lock_Dtl[0].Brand,
                                        dsLock.Lock_Dtl[0].MRP};
            int nCount = BrironexConvert.ToInt32(GlobalConnection.GetScallerValue("uspCheckDupLock", ParameterName, ParameterValue, ConnectionString));
            // Any count above zero is reported as a duplicate lock.
            if(nCount > 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage(GlobalError.Error.ProbInDupChk), "Lock Detail");
            }

            return dsMessages;
        }

        public DataSet blGetLockDetail()
        {
            string[] ParameterName = { "FKUserID" };
            object[] ParameterValue = { objSystemDef.UserID };

            return GlobalConnection.GetDataSet("uspGetMultipleDeleteLock", ParameterName, ParameterValue, ConnectionString);
        }
    }
}
