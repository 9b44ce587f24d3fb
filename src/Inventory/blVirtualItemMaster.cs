/*
 * Keeps and checks virtual items, each one a product made up of component product rows.
 * blValidData requires a chosen virtual product and at least one component that is not being
 * deleted. Each remaining component needs a positive quantity, whole for unit '2', and the value
 * ratios must total either 0 or 100.
 */
using System;
using BrironexDataControls.DataSets;
using BL.Main;
using GeneralClass;
using static SystemClass.General;

namespace BL.Inventory
{
    class blVirtualItemMaster : blMaster
    {
        public dsVirtualItem dsVirtualItemList;
        public dsVirtualItem dsVirtualItem;
        public blVirtualItemMaster()
        {
            SetDefaults();
        }
        public blVirtualItemMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }
        private void SetDefaults()
        {
            dsMasterList = dsVirtualItemList = new dsVirtualItem();
            dsMaster = dsVirtualItem = new dsVirtualItem();
            dsVirtualItem.ExtendedProperties["Tag"] = 146;

            GetDataSP = "uspVirtualItemGetAll";
            GetDataForListSP = "uspVirtualItemGetAll";
            SaveDataSP = "uspVirtualItemAddUpd";
            DeleteDataSP = "uspVirtualItemDelete";
            TranTableName = "tblVirtualItem_Mas";
            // Both names are empty, so this type has no unique-name column and no reference-check
            // procedure.
            UniqueColumn = "";
            PKIDColumn = "VFKProdID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspVirtualItemUniqueGet";

            SetSPConnectionProperties();
        }
        public override dsMessage blValidData()
        {
            decimal ntotRatio;
            ntotRatio = 0;
            this.dsMessages = new dsMessage();
            if (dsVirtualItem.VirtualItem_Mas[0].VFKProdID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("SelVirtItm"), "VirtualItem Master");
            }

            // Component rows with no product are marked Delete before the count below, so blank
            // rows do not count toward the one-product minimum.
            foreach (drVirtualItem dr in dsVirtualItem.VirtualItem_Mas.Rows)
            {
                if (dr.AFKProdID == 0)
                {
                    dr.ModeForm = Convert.ToInt32(FormMode.Delete);
                }
            }

            if (dsVirtualItem.VirtualItem_Mas.GetSelectedRows("ModeForm<>2").Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("AtOneProd"), "VirtualItem Master");
            }
            foreach (drVirtualItem dr in dsVirtualItem.VirtualItem_Mas.Rows)
            {
                if (dr.ModeForm != Convert.ToInt32(FormMode.Delete))
                {
                    if (dr.Qty <= 0)
                    {
                        blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("QtyNtZero"), "VirtualItem Master");
                    }
                    if (dr.QtyUnit == '2')
                    {
                        // For unit '2', any fractional part above 0.1 is rejected: 2.5 gives 0.5
                        // and fails, while 2.05 gives 0.05 and passes.
                        if (dr.Qty - (int)dr.Qty > 0.1m)
                        {
                            blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("DeciQtyVal"), "VirtualItem Master");
                        }
                    }
                }
            }
            // Sums ValueRatio over rows not being deleted; 60 + 30 = 90 fails, while 60 + 40 = 100
            // passes and so does an all-zero total.
            ntotRatio = ntotRatio + BrironexConvert.ToDecimal(dsVirtualItem.VirtualItem_Mas.ComputeSum("ValueRatio", "ModeForm <>2"));
            if (ntotRatio != 0 && ntotRatio != 100)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValueRatio"), "VirtualItem Master");
            }
            return dsMessages;
        }
    }
}
