/*
 * Sets up blMaster for packing records through its stored procedure names, table name and primary
 * key column, and checks a packing row before it is saved. As in the other master classes, the
 * base dsMaster and dsMasterList refer to the same typed dsPacking instances that this class
 * exposes.
 */
using System;
using BrironexDataControls.DataSets;
using SystemClass;
using BL.Main;

namespace BL.CommonUI
{
    class blPackingMaster : blMaster
    {
        #region Class Members

        public dsPacking dsPackingList;
        public dsPacking dsPacking;

        #endregion Class Members

        #region Constructors

        public blPackingMaster()
        {
            SetDefaults();
        }

        public blPackingMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            dsMasterList = dsPackingList = new dsPacking();
            dsMaster = dsPacking = new dsPacking();

            dsPacking.ExtendedProperties["Tag"] = 216;

            //SP Names
            GetDataSP = "uspPackingGet";
            GetDataForListSP = "uspPackingGet";
            SaveDataSP = "uspPackingAddUpd";
            DeleteDataSP = "uspPackingDelete";
            TranTableName = "tblPacking_Mas";
            UniqueColumn = "";
            PKIDColumn = "PKPackingID";
            GetUniqueDataSP = "uspPackingGetUnique";
            CheckRefrencesSP = "";

            // Called only after every name above has been assigned.
            SetSPConnectionProperties();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Validates the All Controls Data
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            // Both checks run independently on row 0 of Packing_Mas, so a row that fails both gets
            // two messages.
            if (dsPacking.Packing_Mas[0].Product.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Product Name"), "Product Name");
            }
            // FKProdID must be positive. A value of 0 or below is reported as a missing packing
            // product.
            if (!(dsPacking.Packing_Mas[0].FKProdID>0))
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Packing Product Name"), "Packing Product Name");
            }

            return dsMessages;
        }

        #endregion Methods
    }
}
