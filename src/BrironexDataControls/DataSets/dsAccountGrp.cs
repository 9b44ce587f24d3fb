/*
 * Declares a one-table DataSet of account groups whose table names itself AccGrp_Mas. The DataSet
 * property finds it by that name, with no renaming.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsAccountGrp : BrironexDataSet
    {
        public dsAccountGrp()
        {
            this.DataSetName = "dsAccountGrp";
            this.Tables.Add(new dtAccGrpMas());
        }

        public dtAccGrpMas AccGrp_Mas => (dtAccGrpMas)this.Tables["AccGrp_Mas"];
    }

    public class dtAccGrpMas : BrironexDataTable<drAccGrpMas>
    {
        public dtAccGrpMas() : this("AccGrp_Mas") { }

        public dtAccGrpMas(string tableName) : base(tableName)
        {
            AddColumn("AccountGroup", typeof(string));
            // No is a String column here, unlike the Int64 No of the branch table.
            AddColumn("No", typeof(string));
            AddColumn("PKID", typeof(long));
            AddColumn("PrintDtl", typeof(int));
            AddColumn("AccountGroupMaster", typeof(string));
            AddColumn("Type", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    /// <summary>
    /// Only AccountGroup, No and PKID are typed. PrintDtl, AccountGroupMaster, Type and FKUserID
    /// are read by column name.
    /// </summary>
    public class drAccGrpMas : BrironexDataRow
    {
        public drAccGrpMas(DataRowBuilder builder) : base(builder) { }

        public string AccountGroup { get => Get<string>("AccountGroup"); set => Set("AccountGroup", value); }

        public string No { get => Get<string>("No"); set => Set("No", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }
    }
}
