namespace BrironexDataControls.DataSets
{
    /// <summary>Contacts offered for a mail/SMS schedule (its table is the one in dsMailSMSSchedule).</summary>
    public class dsContact : BrironexDataSet
    {
        protected dtContact dtContact_Mas;

        public dsContact()
        {
            this.DataSetName = "NewDataSet";
            this.dtContact_Mas = new dtContact();
            this.Tables.Add(this.dtContact_Mas);
            this.Tables["BrironexDataTable"].TableName = "Contact_Mas";
        }
    }
}
