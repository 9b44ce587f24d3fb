/*
 * Declares a single-table dataset, Qualification_Mas, whose typed rows carry a qualification text,
 * a long PKID and a long FKUserID.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsQualification : BrironexDataSet
    {
        public dsQualification()
        {
            this.DataSetName = "dsQualification";
            this.Tables.Add(new dtQualificationMas());
        }

        public dtQualificationMas Qualification_Mas => (dtQualificationMas)this.Tables["Qualification_Mas"];
    }

    public class dtQualificationMas : BrironexDataTable<drQualification>
    {
        /// <summary>
        /// Chains to the named constructor. Qualification_Mas is the string the dataset property
        /// looks up, so the two must match.
        /// </summary>
        public dtQualificationMas() : this("Qualification_Mas") { }

        public dtQualificationMas(string tableName) : base(tableName)
        {
            AddColumn("Qualification", typeof(string));
            AddColumn("PKID", typeof(long));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drQualification : BrironexDataRow
    {
        public drQualification(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// Read as long to match the column's type.
        /// </summary>
        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string Qualification { get => Get<string>("Qualification"); set => Set("Qualification", value); }
    }
}
