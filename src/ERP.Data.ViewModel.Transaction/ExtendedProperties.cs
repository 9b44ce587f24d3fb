namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>
    /// The form settings of an entry: those carried as extended properties of its DataSet and the
    /// procedures and connection that the user's rights name (blTran.SetExtProperties, SetUserRights).
    /// </summary>
    public class ExtendedProperties
    {
        public string TranAlias { get; set; }
        public int FKFormID { get; set; }
        public string TranType { get; set; }
        public string StockFlag { get; set; }
        public bool PostInAc { get; set; }
        public string DocType { get; set; }
        public string TableName { get; set; }
        public string UniqueColumn { get; set; }
        public string SPName { get; set; }
        public string Connection { get; set; }
        public string ValidateSPName { get; set; }
        public string PostSPName { get; set; }
    }
}
