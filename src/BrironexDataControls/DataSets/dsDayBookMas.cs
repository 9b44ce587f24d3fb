/*
 * Holds a day book definition in two tables. DayBook_Trn carries its name, a one-character TYPE
 * and a SeriesID. DayBook_Dtl lists the columns shown, each tied by ColumnType to an account, an
 * account group or a query. The set's properties find both tables by the names their parameterless
 * constructors give them.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsDayBookMas : BrironexDataSet
    {
        public dsDayBookMas()
        {
            this.DataSetName = "dsDayBookMas";
            this.Tables.Add(new dtDayBookTrn());
            this.Tables.Add(new dtDayBookDtl());
        }

        public dtDayBookTrn DayBook_Trn => (dtDayBookTrn)this.Tables["DayBook_Trn"];

        public dtDayBookDtl DayBook_Dtl => (dtDayBookDtl)this.Tables["DayBook_Dtl"];
    }

    public class dtDayBookTrn : BrironexDataTable<drDayBookTrn>
    {
        public dtDayBookTrn() : this("DayBook_Trn") { }

        public dtDayBookTrn(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("DayBook", typeof(string));
            // Stored as char, and drDayBookTrn.TYPE returns it as char.
            AddColumn("TYPE", typeof(char));
            AddColumn("SeriesID", typeof(string));
        }
    }

    public class drDayBookTrn : BrironexDataRow
    {
        public drDayBookTrn(DataRowBuilder builder) : base(builder) { }

        public string DayBook { get => Get<string>("DayBook"); set => Set("DayBook", value); }

        public char TYPE { get => Get<char>("TYPE"); set => Set("TYPE", value); }

        public string SeriesID { get => Get<string>("SeriesID"); set => Set("SeriesID", value); }
    }

    /// <summary>The day book's columns: an account ('A'), an account group ('G') or a query ('Q').</summary>
    public class dtDayBookDtl : BrironexDataTable
    {
        /// <summary>
        /// This table derives from the non-generic BrironexDataTable, unlike the others here, so
        /// its rows have no typed row class.
        /// </summary>
        public dtDayBookDtl() : this("DayBook_Dtl") { }

        public dtDayBookDtl(string tableName) : base(tableName)
        {
            // ColumnType is a string although the codes are single letters. Comparisons must use
            // strings such as "A", not char values.
            AddColumn("ColumnType", typeof(string));
            AddColumn("FKAccountID", typeof(long));
            AddColumn("FKAccGrpID", typeof(long));
            AddColumn("Query", typeof(string));
            AddColumn("ColumnHeading", typeof(string));
            // ModeForm defaults to 0 on each new row.
            AddColumn("ModeForm", typeof(int)).DefaultValue = 0;
        }
    }
}
