/*
 * Binds the generic master-record logic to day books. SetDefaults wires the data sets, stored
 * procedure names and key columns. blValidData checks the header row and then the detail grid, and
 * blGetDayBookList loads the list for the current user. Validation gathers messages into
 * dsMessages instead of throwing, and the grid checks run only when the header passed.
 */
using System;
using BrironexDataControls.DataSets;
using BL.Main;
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Account
{
    internal class blDayBookMaster : blMaster
    {
        public dsDayBookMas dsDayBookMasList, dsDayBookMas;
  

        public blDayBookMaster():base()
        {
            SetDefaults();
        }
       public  blDayBookMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        void SetDefaults()
        {
            // The inherited and typed fields share each instance, so base-class loads fill the
            // same data set that is validated here.
            dsMasterList = dsDayBookMasList = new dsDayBookMas();
            dsMaster = dsDayBookMas = new dsDayBookMas();

            dsDayBookMas.ExtendedProperties["Tag"] = 145;
            GetDataSP = "uspDayBookList";
            GetDataForListSP = "uspDayBookList";
            
            SaveDataSP = "uspDayBookAddUpd";
            DeleteDataSP = "uspDayBookDelete";
            TranTableName = "tblDayBook_Mas";
            UniqueColumn = "DayBook";
            PKIDColumn = "PKDayBookID";
            CheckRefrencesSP ="";
            GetUniqueDataSP = "uspDayBookMasGet";
            SetSPConnectionProperties();
        }

        public override dsMessage blValidData()
        {
            int valid = 1;
            dsMessages = new dsMessage();
            if (dsDayBookMas.DayBook_Trn[0].DayBook == string.Empty)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Day Book Name"), "Day Book");
                valid = 0;
            }
            // Unlike the cost center class, this duplicate lookup runs even when the name check
            // has already failed.
            if ((CheckDuplicate().Length != 0))
            {

                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Day Book Name"), "Day Book");
                valid = 0;
            }
            // A series is required only for day books whose TYPE is 'R'.
            if (dsDayBookMas.DayBook_Trn[0].SeriesID == string.Empty && dsDayBookMas.DayBook_Trn[0].TYPE=='R')
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NoSeriesSel", dsDayBookMas.DayBook_Trn[0].DayBook), "Select Series");
                valid = 0;
            }

            if (valid == 1)
            {
                ValidateGrid();
            }
            return dsMessages;
        }
        void ValidateGrid()
        {
            // Rows are checked in turn, and the first failure adds one message and stops the loop,
            // so the grid produces at most one message. Rows with ModeForm 2 skip the
            // required-value and heading checks and are left out of every count.
            foreach (DataRow drRow in dsDayBookMas.DayBook_Dtl.Rows)
            {
                // The required field depends on ColumnType: an account id above 0 for A, a group
                // id above 0 for G, and a non-empty query for Q.
                if (BrironexConvert.ToString(drRow["ColumnType"]) == "A" && BrironexConvert.ToInt64(drRow["FKAccountID"]) <= 0
                    && BrironexConvert.ToInt64(drRow["ModeForm"])!=2) 
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AccInDtl"), "Empty Acount Detail");
                    break;
                }
                else if (BrironexConvert.ToString(drRow["ColumnType"]) == "G" && BrironexConvert.ToInt64(drRow["FKAccGrpID"]) <= 0
                    && BrironexConvert.ToInt64(drRow["ModeForm"]) != 2)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AccGrpInDtl"), "Empty AcountGroup Detail");
                    break;
                }
                else if (BrironexConvert.ToString(drRow["ColumnType"]) == "Q" && BrironexConvert.ToString(drRow["Query"]) == string.Empty
                    && BrironexConvert.ToInt64(drRow["ModeForm"]) != 2) 
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("QryInDtl"), "Empty Query Detail");
                    break;
                }
                // Each count includes the current row when it qualifies, so more than one match
                // means another active row uses the same account or group. Ids of 0 or null are
                // filtered out, so rows without an id never count.
                DataRow[] CheckExist = dsDayBookMas.DayBook_Dtl.Select("ModeForm<>2 And ColumnType='A' And IsNull(FKAccountID,0)<>0 And FKAccountID ='" + BrironexConvert.ToInt64(drRow["FKAccountID"]) + "'");
                DataRow[] CheckExist1 = dsDayBookMas.DayBook_Dtl.Select("ModeForm<>2 And ColumnType='G' And IsNull(FKAccGrpID,0)<>0 And FKAccGrpID ='" + BrironexConvert.ToInt64(drRow["FKAccGrpID"]) + "'");
                // When both the account and the group repeat, one combined message is reported
                // instead of two.
                if (CheckExist.Length > 1 && CheckExist1.Length>1)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("UniqAccAccGrp"), "Select Unique Data For Detail");
                    break;
                }
               else  if (CheckExist.Length > 1 )
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("UniqAcc"), "Select Unique Account For Detail");
                    break;
                }
                if (CheckExist1.Length > 1)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("UniqAccGrp"), "Select Unique AccountGroup For Detail");
                    break;
                }
                if (BrironexConvert.ToString(drRow["ColumnHeading"]) == string.Empty &&
                    BrironexConvert.ToInt64(drRow["ModeForm"]) != 2)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ColHeadEmpty"), "Empty column Heading");
                    break;
                }
                // Single quotes in the heading are doubled so the filter stays valid; for example,
                // two active rows both headed Cash give a count of 2 and the repeat message.
                DataRow[] ColHeadExist = dsDayBookMas.DayBook_Dtl.Select("ModeForm<>2 And ColumnHeading ='" + BrironexConvert.ToString(drRow["ColumnHeading"]).Replace("'", "''") + "'");
                if (ColHeadExist.Length > 1)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ColHeadRepeat"), "Select Unique Column Heading in Detail");
                    break;
                }
                 
            }
        }
        public void blGetDayBookList()
        {
            string[] paraname = { "FKUserID" };
            object[] Parameters = {objSystemDef.UserID };
            // Fills dsMasterList in place through GetDataForListSP, passing objSystemDef.UserID as
            // FKUserID.
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataForListSP, paraname, Parameters, ConnectionString);
        }
    }
}
