/*
 * Maintains accommodation types through the blMaster base, and generates the numbered
 * accommodation rows that belong to a type. SetDefaults points the base's master DataSets at typed
 * dsAccomType instances and names the procedures and columns the base uses. blValidData rebuilds
 * the accommodation rows from the type's range, then checks the description, type uniqueness,
 * accommodation names in the database and duplicate products in the charge details. All errors are
 * gathered in dsMessages.
 */
using System;
using GeneralClass;
using System.Data;
using BrironexDataControls.DataSets;
using BL.Main;

namespace BL.CommonUI
{
    class blAccomType : blMaster
    {
        public dsAccomType dsAccomTypeList;
        public dsAccomType dsAccomType;

        public blAccomType()
        {
            SetDefaults();
        }

        public blAccomType(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        // Assign default values
        private void SetDefaults()
        {
            // The typed fields and the base's dsMasterList and dsMaster refer to the same objects,
            // so data the base loads is visible through dsAccomTypeList and dsAccomType.
            dsMasterList = dsAccomTypeList = new dsAccomType();
            dsMaster = dsAccomType = new dsAccomType();
            dsAccomType.ExtendedProperties["Tag"] = 6819;
            GetDataSP = "uspAccomTypeGetAll";
            GetDataForListSP = "uspAccomTypeGetAll";
            SaveDataSP = "uspAccomTypeAddUpd";
            DeleteDataSP = "uspAccomTypeDelete";
            TranTableName = "tblAccomType_Mas";
            UniqueColumn = "Description";
            PKIDColumn = "PKAccomTypeID";
            CheckRefrencesSP = "uspAccomTypeDeleteChk";
            GetUniqueDataSP = "uspAccomTypeUniqueGet";
            // Called after all procedure and column names are assigned.
            SetSPConnectionProperties();

        }
        public override dsMessage blValidData()
        {
            // Runs first so that the duplicate-accommodation check below sees rows for the current
            // From to TO range.
            blGenerateAccommodation();
            dsMessages = new dsMessage();

            Int32 Valid = 1;
            if (dsAccomType.AccomType_Mas[0].Description.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Description"), "Accommodation Type");
                // An empty description clears Valid and skips the remaining checks. A duplicate
                // type name adds an error but leaves Valid at 1, so the accommodation and charge
                // checks still run.
                Valid = 0;
            }
            if (Valid == 1 && CheckDuplicate().Length != 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Accommodation Type"), dsAccomType.AccomType_Mas[0].Description);
            }

            if (Valid == 1)
            {
                ValidateChkDuplicateAccommodation();//Checking Duplicate of Accommodation in Accommodation Type Add Screen
            }

            if (Valid == 1)
            {
                ValidateAccomChargeDtl();//Checking Duplicate of Product in Accommodation Charge Details
            }
            return dsMessages;
        }
        private void ValidateAccomChargeDtl()
        {
            if (dsAccomType.AccomCharge_Dtl.Rows.Count > 0)
            {
                bool Valid = true;
                foreach (drAccomChargeDtl dr in dsAccomType.AccomCharge_Dtl.Rows)
                {
                    // Rows with no product are marked ModeForm 2, which the count below excludes,
                    // so blank lines are not reported as duplicates.
                    if (dr.FKProdID == 0 && dr.ModeForm != 2)
                    {
                        dr.ModeForm = 2;
                    }
                    // Counts the non-excluded rows that share this product. Two rows for product
                    // 5, each with ModeForm 1, return two matches and fail the check; only one
                    // message is added however many duplicates exist.
                    System.Data.DataRow[] dr1 = dsAccomType.AccomCharge_Dtl.Select("FKProdID=" + dr.FKProdID + " And ModeForm<>2");
                    if (dr1.Length > 1)
                    {
                        Valid = false;
                    }

                }
                if (!Valid)
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AccomProdUnique"), "Accommodation Type");
            }
        }
        public void ValidateChkDuplicateAccommodation()
        {
            string strMessage = "";
            drAccommodation[] dr = dsAccomType.Accommodation.GetSelectedRows("ModeForm <> 2");
            foreach (drAccommodation row in dr)
            {
                if (AccomUniqueCheckDuplicate(row.FKAccomTypeID, row.Description) >= 1)
                {
                    // Each hit appends a name prefixed with ", ", and Substring(2) drops the
                    // leading separator: hits A1 and A2 give ", A1, A2", then "A1, A2".
                    strMessage = strMessage + ", " + row.Description;
                }
            }
            if (strMessage != "")
            {
                strMessage = strMessage.Substring(2);
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DupAccommodation"), strMessage);
            }
        }



        public Int64 AccomUniqueCheckDuplicate(long FKAccomTypeID, string Description)
        {
            string[] paramArray = new string[] { "FKAccomTypeID", "Description" };
            object[] valueArray = new object[] { FKAccomTypeID, Description };
            DataSet dsCheckDuplicate = SystemClass.GlobalConnection.GetDataSet("uspAccommodationCheckDuplicate", paramArray, valueArray, ConnectionString);
            // Returns the row count of the procedure's first table; the caller above treats one or
            // more as a duplicate.
            return BrironexConvert.ToInt64(dsCheckDuplicate.Tables[0].Rows.Count);
        }

        public void blGenerateAccommodation()
        {
            dsAccomType.Accommodation.Clear();
            drAccomType dr = dsAccomType.AccomType_Mas[0];
            // With TO at zero no rows are generated and the table stays cleared. Otherwise the
            // range From to TO is inclusive, so prefix R with 101 to 103 gives R101, R102 and
            // R103.
            if (dr.TO != 0)
            {
                for (int i = dr.From; i <= dr.TO; i++)
                {
                    drAccommodation newdr = dsAccomType.Accommodation.GetNewRow();
                    newdr.FKAccomTypeID = dr.PKID;
                    newdr.Alias = "";
                    newdr.Description = dr.Prifix + i.ToString();
                    newdr.Status = 'V';
                    newdr.FKUserID = objSystemDef.UserID;
                    dsAccomType.Accommodation.Rows.Add(newdr);
                }
            }
        }
        public void blUpdSalesChallanQty(DataSet dsData)
        {
            string[] ParaArray = new string[] { "AddData" };
            object[] ValueArray = new object[] { dsData.GetXml() };
            DataSet dsReturn = SystemClass.GlobalConnection.GetDataSet("uspSalesChallanQtyUpd", ParaArray, ValueArray, ConnectionString);
        }

    }
}
