/*
 * Defines a typed DataSet with one unit-definition table that holds a pair of unit names and two
 * decimal constants. Row properties read and write the columns through Get and Set by column name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Unit definitions and their conversion constants.</summary>
    public class dsUnitDef : BrironexDataSet
    {
        protected dtUnitDef dtUnitDef_Mas;

        public dsUnitDef()
        {
            this.DataSetName = "NewDataSet";
            this.dtUnitDef_Mas = new dtUnitDef();
            this.Tables.Add(this.dtUnitDef_Mas);
            // The unnamed table is looked up by its default name and renamed UnitDef_Mas. The
            // protected field and the UnitDef_Mas property still point at the same object, so both
            // see the new name.
            this.Tables["BrironexDataTable"].TableName = "UnitDef_Mas";
        }

        public dtUnitDef UnitDef_Mas
        {
            get { return this.dtUnitDef_Mas; }
        }
    }

    public class dtUnitDef : BrironexDataTable<drUnitDef>
    {
        public dtUnitDef()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("Unit", typeof(System.String));
            AddColumn("Unit1", typeof(System.String));
            AddColumn("Constant1", typeof(System.Decimal));
            AddColumn("Constant2", typeof(System.Decimal));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drUnitDef : BrironexDataRow
    {
        public drUnitDef(DataRowBuilder builder) : base(builder) { }

        public string Unit
        {
            get { return Get<string>("Unit"); }
            set { Set("Unit", value); }
        }

        public string Unit1
        {
            get { return Get<string>("Unit1"); }
            set { Set("Unit1", value); }
        }

        /// <summary>
        /// This is a decimal column, so values keep exact decimal digits rather than binary
        /// floating-point ones.
        /// </summary>
        public decimal Constant1
        {
            get { return Get<decimal>("Constant1"); }
            set { Set("Constant1", value); }
        }

        public decimal Constant2
        {
            get { return Get<decimal>("Constant2"); }
            set { Set("Constant2", value); }
        }
    }
}
