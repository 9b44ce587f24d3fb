/*
 * Defines the in-memory schema for editing a product master: one dataset that registers six tables
 * when it is built, plus typed table and row classes for three of those tables. Each table class
 * creates its columns in its constructor. Each row class reads and writes cells by column name
 * through Get and Set, so a name used in a row property must match a name passed to AddColumn. The
 * dataset's table properties find tables by the names registered in its constructor, so they hold
 * no references of their own.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsProductMaster : BrironexDataSet
    {
        public dsProductMaster()
        {
            this.DataSetName = "dsProductMaster";
            // The order of these Add calls only sets each table's index in Tables, because the
            // properties below look tables up by name.
            this.Tables.Add(new dtProduct());
            this.Tables.Add(new dtProdAttribute());
            // dtProdUnique and dtLot are given explicit names here, and the ProductUnique and
            // ProductLot properties look up those same strings, so a rename must be made on both
            // sides.
            this.Tables.Add(new dtProdUnique("ProductUnique"));
            this.Tables.Add(new dtLot("ProductLot"));
            this.Tables.Add(new dtProdLocLnk());
            this.Tables.Add(new dtProductStock());
        }

        /// <summary>
        /// Each read does a lookup by name and then a cast. If no table has that name, the
        /// DataTableCollection indexer returns null and the cast passes the null through. If a
        /// table of another class has that name, the cast throws InvalidCastException.
        /// </summary>
        public dtProduct Product => (dtProduct)this.Tables["Product"];

        public dtProdAttribute ProductAttribute => (dtProdAttribute)this.Tables["ProductAttribute"];

        public dtProdUnique ProductUnique => (dtProdUnique)this.Tables["ProductUnique"];

        public dtLot ProductLot => (dtLot)this.Tables["ProductLot"];

        public dtProdLocLnk ProductLoc => (dtProdLocLnk)this.Tables["ProductLoc"];

        public dtProductStock ProductStock => (dtProductStock)this.Tables["ProductStock"];
    }

    public class dtProdAttribute : BrironexDataTable<drProdAttribute>
    {
        /// <summary>
        /// Chains to the named constructor so both paths share one column setup; ProductAttribute
        /// is the name the dataset property looks up.
        /// </summary>
        public dtProdAttribute() : this("ProductAttribute") { }

        public dtProdAttribute(string tableName) : base(tableName)
        {
            AddColumn("UserName", typeof(string));
            AddColumn("DATE_MODIFIED", typeof(DateTime));
            AddColumn("PKID", typeof(long));
            // Setting DefaultValue makes rows created by NewRow start at 0 instead of DBNull.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }

        public BrironexDataColumn DATE_MODIFIEDColumn => Column("DATE_MODIFIED");

        public BrironexDataColumn PKIDColumn => Column("PKID");

        public BrironexDataColumn UserNameColumn => Column("UserName");
    }

    public class drProdAttribute : BrironexDataRow
    {
        public drProdAttribute(DataRowBuilder builder) : base(builder) { }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }

        /// <summary>
        /// The row exposes only ModeForm and PKID; the UserName and DATE_MODIFIED cells are reached
        /// through the column properties above or by name.
        /// </summary>
        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }
    }

    public class dtProdLocLnk : BrironexDataTable<drProdLoc_Lnk>
    {
        /// <summary>
        /// ProductLoc must stay equal to the string in the dataset's ProductLoc property.
        /// </summary>
        public dtProdLocLnk() : this("ProductLoc") { }

        public dtProdLocLnk(string tableName) : base(tableName)
        {
            AddColumn("NameToDisplay", typeof(string));
            AddColumn("StockLocation", typeof(string));
            AddColumn("FKLocationID", typeof(long));
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
            AddColumn("FKProdID", typeof(long));
        }

        public BrironexDataColumn NameToDisplayColumn => Column("NameToDisplay");

        public BrironexDataColumn StockLocationColumn => Column("StockLocation");
    }

    public class drProdLoc_Lnk : BrironexDataRow
    {
        public drProdLoc_Lnk(DataRowBuilder builder) : base(builder) { }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public long FKProdID { get => Get<long>("FKProdID"); set => Set("FKProdID", value); }

        public int ModeForm { get => Get<int>("ModeForm"); set => Set("ModeForm", value); }
    }

    public class dtProductStock : BrironexDataTable<drProductStock>
    {
        public dtProductStock() : this("ProductStock") { }

        public dtProductStock(string tableName) : base(tableName)
        {
            // ModeForm is a decimal column here, unlike the int ModeForm in the other tables. Its
            // default is written as 0m to match, and drProductStock.ModeForm reads it as decimal.
            AddColumn("ModeForm", typeof(decimal)).DefaultValue = 0m;
            AddColumn("FKLocationID", typeof(long));
            AddColumn("LocOpQty", typeof(decimal));
            AddColumn("SrNo", typeof(long));
            AddColumn("LocCurQty", typeof(decimal));
            AddColumn("FKLotID", typeof(long));
        }
    }

    public class drProductStock : BrironexDataRow
    {
        public drProductStock(DataRowBuilder builder) : base(builder) { }

        public long FKLocationID { get => Get<long>("FKLocationID"); set => Set("FKLocationID", value); }

        public long FKLotID { get => Get<long>("FKLotID"); set => Set("FKLotID", value); }

        /// <summary>
        /// LocCurQty and LocOpQty are separate stored decimals; neither property derives one from
        /// the other.
        /// </summary>
        public decimal LocCurQty { get => Get<decimal>("LocCurQty"); set => Set("LocCurQty", value); }

        public decimal LocOpQty { get => Get<decimal>("LocOpQty"); set => Set("LocOpQty", value); }

        public decimal ModeForm { get => Get<decimal>("ModeForm"); set => Set("ModeForm", value); }

        public long SrNo { get => Get<long>("SrNo"); set => Set("SrNo", value); }
    }
}
