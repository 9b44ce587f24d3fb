/*
 * Defines a one-table set whose table is also named Generic_Mas, as in dsGeneric, but with
 * schedule columns: Schedule, ScheduleColor, Description, FKUserID and PKID. Each column has a
 * typed property in drGenericSchedule.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsGenericSchedule : BrironexDataSet
    {
        public dsGenericSchedule()
        {
            this.DataSetName = "dsGenericSchedule";
            this.Tables.Add(new dtGenericSchedule());
        }

        /// <summary>
        /// This set and dsGeneric both store a table under Generic_Mas. XML written from either
        /// uses the same table element name, while the columns differ.
        /// </summary>
        public dtGenericSchedule Generic_Mas => (dtGenericSchedule)this.Tables["Generic_Mas"];
    }

    public class dtGenericSchedule : BrironexDataTable<drGenericSchedule>
    {
        public dtGenericSchedule() : this("Generic_Mas") { }

        public dtGenericSchedule(string tableName) : base(tableName)
        {
            // ScheduleColor is held in a string column, and nothing here checks its format.
            AddColumn("Schedule", typeof(string));
            AddColumn("ScheduleColor", typeof(string));
            AddColumn("Description", typeof(string));
            AddColumn("FKUserID", typeof(long));
            AddColumn("PKID", typeof(long));
        }
    }

    public class drGenericSchedule : BrironexDataRow
    {
        public drGenericSchedule(DataRowBuilder builder) : base(builder) { }

        public string Description { get => Get<string>("Description"); set => Set("Description", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string Schedule { get => Get<string>("Schedule"); set => Set("Schedule", value); }

        public string ScheduleColor { get => Get<string>("ScheduleColor"); set => Set("ScheduleColor", value); }
    }
}
