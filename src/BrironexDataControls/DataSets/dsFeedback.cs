/*
 * Defines a one-table feedback set named Feedback. drFeedback gives typed access to SenderName and
 * UserFeedback, while PKID and FKUserID are reached by column name.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    public class dsFeedback : BrironexDataSet
    {
        public dsFeedback()
        {
            this.DataSetName = "dsFeedback";
            this.Tables.Add(new dtFeedback());
        }

        public dtFeedback Feedback => (dtFeedback)this.Tables["Feedback"];
    }

    public class dtFeedback : BrironexDataTable<drFeedback>
    {
        /// <summary>
        /// The default "Feedback" must stay equal to the name dsFeedback.Feedback looks up, or that
        /// property returns null.
        /// </summary>
        public dtFeedback() : this("Feedback") { }

        public dtFeedback(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("SenderName", typeof(string));
            AddColumn("UserFeedback", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drFeedback : BrironexDataRow
    {
        public drFeedback(DataRowBuilder builder) : base(builder) { }

        public string SenderName { get => Get<string>("SenderName"); set => Set("SenderName", value); }

        public string UserFeedback { get => Get<string>("UserFeedback"); set => Set("UserFeedback", value); }
    }
}
