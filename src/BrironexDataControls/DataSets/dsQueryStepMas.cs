/*
 * Declares a one-table dataset, QueryStep_Mas, whose rows hold a step name, its query text and two
 * connection strings, Connection and EncConnection. All of these are stored as string columns and
 * read and written by name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsQueryStepMas : BrironexDataSet
    {
        public dsQueryStepMas()
        {
            this.DataSetName = "dsQueryStepMas";
            this.Tables.Add(new dtQueryStepMas());
        }

        public dtQueryStepMas QueryStep_Mas => (dtQueryStepMas)this.Tables["QueryStep_Mas"];
    }

    public class dtQueryStepMas : BrironexDataTable<drQueryStepMas>
    {
        /// <summary>
        /// The default name QueryStep_Mas must match the string used by the dataset property.
        /// </summary>
        public dtQueryStepMas() : this("QueryStep_Mas") { }

        public dtQueryStepMas(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("Connection", typeof(string));
            AddColumn("EncConnection", typeof(string));
            AddColumn("QueryStepName", typeof(string));
            AddColumn("QueryString", typeof(string));
        }
    }

    public class drQueryStepMas : BrironexDataRow
    {
        public drQueryStepMas(DataRowBuilder builder) : base(builder) { }

        /// <summary>
        /// Connection and EncConnection are independent columns; these properties do not derive one
        /// from the other.
        /// </summary>
        public string Connection { get => Get<string>("Connection"); set => Set("Connection", value); }

        public string EncConnection { get => Get<string>("EncConnection"); set => Set("EncConnection", value); }

        public string QueryStepName { get => Get<string>("QueryStepName"); set => Set("QueryStepName", value); }

        public string QueryString { get => Get<string>("QueryString"); set => Set("QueryString", value); }
    }
}
