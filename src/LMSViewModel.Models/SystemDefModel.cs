namespace LMSViewModel.Models
{
    /// <summary>
    /// One system setting (key and value) as the branch data sync sends it.
    /// </summary>
    public class SystemDefModel
    {
        public long PKID { get; set; }
        public string SysDefKey { get; set; }
        public string SysDefValue { get; set; }
        public long FKUserID { get; set; }
    }
}
