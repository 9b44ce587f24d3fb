/*
 * Builds the data set for a mail or SMS schedule out of three tables. One typed schedule table
 * holds the send options, dates, report choice and recurrence. A contact table lists parties, each
 * with a selection flag, and a report-detail table declares no columns. Each table is created,
 * added, then renamed before the next is added, and three protected fields keep references so the
 * public properties need no lookup by name. drMailSMSSchedule and drContact wrap their columns as
 * typed properties.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>Mail/SMS schedule with its contact list and report days.</summary>
    public class dsMailSMSSchedule : BrironexDataSet
    {
        /// <summary>
        /// Because the properties return these fields, they keep pointing at the same table objects
        /// even if a table is renamed later.
        /// </summary>
        protected dtMailSMSSchedule dtMailSMSSchedule_Mas;
        protected dtContact dtContact_Mas;
        protected dtMailRptDtl dttblMailRpt_Dtl;

        public dsMailSMSSchedule()
        {
            this.DataSetName = "NewDataSet";
            this.dtMailSMSSchedule_Mas = new dtMailSMSSchedule();
            this.Tables.Add(this.dtMailSMSSchedule_Mas);
            // Each table comes out of its parameterless constructor under the name looked up here.
            // The lookup finds the table just added only because the one before it was already
            // renamed, and DataTableCollection.Add throws on a second table with the same name.
            // Moving all renames after the three adds would fail on the second Add.
            this.Tables["BrironexDataTable"].TableName = "MailSMSSchedule_Mas";
            this.dtContact_Mas = new dtContact();
            this.Tables.Add(this.dtContact_Mas);
            this.Tables["BrironexDataTable"].TableName = "Contact_Mas";
            this.dttblMailRpt_Dtl = new dtMailRptDtl();
            this.Tables.Add(this.dttblMailRpt_Dtl);
            this.Tables["BrironexDataTable"].TableName = "tblMailRpt_Dtl";
        }

        public dtMailSMSSchedule MailSMSSchedule_Mas
        {
            get { return this.dtMailSMSSchedule_Mas; }
        }

        public dtContact Contact_Mas
        {
            get { return this.dtContact_Mas; }
        }

        /// <summary>
        /// The property is named tblMailRpt_Dtl, after the table name, while its field is
        /// dttblMailRpt_Dtl.
        /// </summary>
        public dtMailRptDtl tblMailRpt_Dtl
        {
            get { return this.dttblMailRpt_Dtl; }
        }
    }

    public class dtMailSMSSchedule : BrironexDataTable<drMailSMSSchedule>
    {
        public dtMailSMSSchedule()
        {
            AddColumn("PKID", typeof(System.Int64));
            AddColumn("FKFormID", typeof(System.Int64));
            // MailFlag, TranFlag and Report each hold one character, read back through Get<char>.
            AddColumn("MailFlag", typeof(System.Char));
            AddColumn("TranFlag", typeof(System.Char));
            AddColumn("SendToList", typeof(System.Boolean));
            AddColumn("ToGiveMailID", typeof(System.Boolean));
            AddColumn("EMailID", typeof(System.String));
            AddColumn("SendAttachment", typeof(System.Boolean));
            AddColumn("AttachmentType", typeof(System.String));
            // StartDate and StartTime are separate columns: the date as a DateTime and the time as
            // a string.
            AddColumn("StartDate", typeof(System.DateTime));
            AddColumn("StartTime", typeof(System.String));
            AddColumn("FromDate", typeof(System.DateTime));
            AddColumn("ToDate", typeof(System.DateTime));
            AddColumn("Report", typeof(System.Char));
            AddColumn("RepeatEvery", typeof(System.String));
            // RecurEveryDay is an Int32, while RepeatEvery is free text.
            AddColumn("RecurEveryDay", typeof(System.Int32));
            AddColumn("FKUserID", typeof(System.Int64));
            AddColumn("DATE_MODIFIED", typeof(System.DateTime));
        }
    }

    public class drMailSMSSchedule : BrironexDataRow
    {
        public drMailSMSSchedule(DataRowBuilder builder) : base(builder) { }

        public long PKID
        {
            get { return Get<long>("PKID"); }
            set { Set("PKID", value); }
        }

        public long FKFormID
        {
            get { return Get<long>("FKFormID"); }
            set { Set("FKFormID", value); }
        }

        public char MailFlag
        {
            get { return Get<char>("MailFlag"); }
            set { Set("MailFlag", value); }
        }

        public char TranFlag
        {
            get { return Get<char>("TranFlag"); }
            set { Set("TranFlag", value); }
        }

        public bool SendToList
        {
            get { return Get<bool>("SendToList"); }
            set { Set("SendToList", value); }
        }

        public bool ToGiveMailID
        {
            get { return Get<bool>("ToGiveMailID"); }
            set { Set("ToGiveMailID", value); }
        }

        public string EMailID
        {
            get { return Get<string>("EMailID"); }
            set { Set("EMailID", value); }
        }

        public bool SendAttachment
        {
            get { return Get<bool>("SendAttachment"); }
            set { Set("SendAttachment", value); }
        }

        public string AttachmentType
        {
            get { return Get<string>("AttachmentType"); }
            set { Set("AttachmentType", value); }
        }

        /// <summary>
        /// Read as DateTime?, unlike FromDate and ToDate, whose accessors use plain DateTime.
        /// </summary>
        public DateTime? StartDate
        {
            get { return Get<DateTime?>("StartDate"); }
            set { Set("StartDate", value); }
        }

        public string StartTime
        {
            get { return Get<string>("StartTime"); }
            set { Set("StartTime", value); }
        }

        public DateTime FromDate
        {
            get { return Get<DateTime>("FromDate"); }
            set { Set("FromDate", value); }
        }

        public DateTime ToDate
        {
            get { return Get<DateTime>("ToDate"); }
            set { Set("ToDate", value); }
        }

        public char Report
        {
            get { return Get<char>("Report"); }
            set { Set("Report", value); }
        }

        public string RepeatEvery
        {
            get { return Get<string>("RepeatEvery"); }
            set { Set("RepeatEvery", value); }
        }

        public int RecurEveryDay
        {
            get { return Get<int>("RecurEveryDay"); }
            set { Set("RecurEveryDay", value); }
        }
    }

    public class dtContact : BrironexDataTable<drContact>
    {
        public dtContact()
        {
            AddColumn("Party", typeof(System.String));
            // Selected is a boolean kept per party row, set and read through drContact.Selected.
            AddColumn("Selected", typeof(System.Boolean));
        }
    }

    public class drContact : BrironexDataRow
    {
        public drContact(DataRowBuilder builder) : base(builder) { }

        public string Party
        {
            get { return Get<string>("Party"); }
            set { Set("Party", value); }
        }

        public bool Selected
        {
            get { return Get<bool>("Selected"); }
            set { Set("Selected", value); }
        }
    }

    /// <summary>
    /// Passes no name and adds no columns, so it joins the data set under the name the
    /// dsMailSMSSchedule constructor then changes to tblMailRpt_Dtl.
    /// </summary>
    public class dtMailRptDtl : BrironexDataTable
    {
        public dtMailRptDtl()
        {
        }
    }
}
