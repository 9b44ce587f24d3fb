namespace LMSViewModel.Models
{
    /// <summary>
    /// A saved grid layout of a form, for a role, as the branch data sync sends it.
    /// </summary>
    public class GridLayoutModel
    {
        public string FormName { get; set; }
        public string GridName { get; set; }
        public string GridXMLFile { get; set; }
        public string GridJSON { get; set; }
        public long FKRoleID { get; set; }
    }
}
