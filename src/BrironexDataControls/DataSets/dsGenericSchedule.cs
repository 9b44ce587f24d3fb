using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Generic schedule master.</summary>
    public class dsGenericSchedule : BrironexDataSet
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dsGenericSchedule()
        {
            this.DataSetName = "NewDataSet";
            this.Generic_Mas = new dtGenericSchedule();
            this.Generic_Mas.TableName = "Generic_Mas";
            this.Tables.Add(this.Generic_Mas);
        }

        public dtGenericSchedule Generic_Mas { get; set; }
    }

    /// <summary>Typed table whose rows are <see cref="drGenericSchedule"/>.</summary>
    public class dtGenericSchedule : BrironexDataTable<drGenericSchedule>
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        public dtGenericSchedule()
        {
            this.AddColumn("PKID", typeof(System.Int64));
            this.AddColumn("PKScheduleID", typeof(System.Int64));
            this.AddColumn("Schedule", typeof(System.String));
            this.AddColumn("ScheduleColor", typeof(System.String));
            this.AddColumn("Description", typeof(System.String));
            this.AddColumn("FKUserID", typeof(System.Int64));
        }
    }

    public class drGenericSchedule : BrironexDataRow
    {
        public drGenericSchedule(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => this.Get<long>("PKID"); set => this.Set("PKID", value); }

        public string Schedule { get => this.Get<string>("Schedule"); set => this.Set("Schedule", value); }

        public string ScheduleColor { get => this.Get<string>("ScheduleColor"); set => this.Set("ScheduleColor", value); }

        public string Description { get => this.Get<string>("Description"); set => this.Set("Description", value); }

        public long FKUserID { get => this.Get<long>("FKUserID"); set => this.Set("FKUserID", value); }
    }
}
