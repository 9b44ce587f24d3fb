/*
 * Sets up the shared master-record logic of Main.blMaster for coupons. SetDefaults, called by both
 * constructors, names the dataset, stored procedures, table and key columns. blValidData checks
 * the single edited row.
 */
using System;
using BrironexDataControls.DataSets;
using GeneralClass;

namespace BL.CommonUI
{
    class blCouponMaster : Main.blMaster
    {
        public dsCoupon dsCouponList;
        public dsCoupon dsCoupon;
        public blCouponMaster()
        {
            SetDefaults();
            
        }

        public blCouponMaster(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes
            )
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
           
        }

        /// <summary>
        /// The base dataset fields point to the typed coupon datasets. CheckRefrencesSP is left
        /// empty, so no reference-check procedure is named for coupons. SetSPConnectionProperties
        /// runs after all names are set.
        /// </summary>
        private void SetDefaults()
        {
            dsMasterList = dsCouponList = new dsCoupon();
            dsMaster = dsCoupon = new dsCoupon();
            dsCoupon.ExtendedProperties["Tag"] = 6781;
            GetDataSP = "uspCouponGetAll";
            GetDataForListSP = "uspCouponGetAll";
            SaveDataSP = "uspCouponAddUpd";
            DeleteDataSP = "uspCouponDelete";
            TranTableName = "tblCoupon_Mas";
            UniqueColumn = "Coupon";
            PKIDColumn = "PKCouponID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspCouponUniqueGet";
            SetSPConnectionProperties();
       }
        
        /// <summary>
        /// Only row 0 is validated. A blank or whitespace-only name reports Empty and skips the
        /// duplicate lookup; a non-empty CheckDuplicate result reports Unique. No messages means
        /// the row is valid.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();

            int IsValid = 1;
            if (dsCoupon.Coupon_Mas[0].Coupon.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Coupon Name"),
                                       "Coupon Name");
                IsValid = 0;
            }

            if (IsValid == 1)
            {
                if (CheckDuplicate().Length > 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Coupon Name"),
                                      dsCoupon.Coupon_Mas[0].Coupon);
                }
            }

            return dsMessages;
        }

    }
}
