/*
 * Holds the coupon master in a one-table set. The constructor adds a dtCoupon and renames it to
 * Coupon_Mas, and a field keeps the table for the Coupon_Mas property. drCoupon gives typed access
 * only to the Coupon column.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Coupon master.</summary>
    public class dsCoupon : BrironexDataSet
    {
        protected dtCoupon dtCoupon_Mas;

        public dsCoupon()
        {
            this.DataSetName = "NewDataSet";
            this.dtCoupon_Mas = new dtCoupon();
            this.Tables.Add(this.dtCoupon_Mas);
            // Finds the table just added by the default name its parameterless constructor leaves
            // on it. The rename must come after Add, or the lookup returns null and reading
            // TableName throws.
            this.Tables["BrironexDataTable"].TableName = "Coupon_Mas";
        }

        public dtCoupon Coupon_Mas
        {
            get { return this.dtCoupon_Mas; }
        }
    }

    public class dtCoupon : BrironexDataTable<drCoupon>
    {
        public dtCoupon()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Coupon", typeof(System.String));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drCoupon : BrironexDataRow
    {
        public drCoupon(DataRowBuilder builder) : base(builder) { }

        public string Coupon
        {
            get { return Get<string>("Coupon"); }
            set { Set("Coupon", value); }
        }
    }
}
