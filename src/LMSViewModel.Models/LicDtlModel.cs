using System;

namespace LMSViewModel.Models
{
    /// <summary>
    /// The five licence slots of a branch in their fixed order: TIN, CST, then licences 3 to 5,
    /// each with its number, issue date and validity date.
    /// </summary>
    public class LicDtlModel
    {
        public string TINno { get; set; }
        public DateTime? TINIssueDate { get; set; }
        public DateTime? TINValidDate { get; set; }
        public string CSTno { get; set; }
        public DateTime? CSTIssueDate { get; set; }
        public DateTime? CSTValidDate { get; set; }
        public string License3 { get; set; }
        public DateTime? License3IssueDate { get; set; }
        public DateTime? License3ValidDate { get; set; }
        public string License4 { get; set; }
        public DateTime? License4IssueDate { get; set; }
        public DateTime? License4ValidDate { get; set; }
        public string License5 { get; set; }
        public DateTime? License5IssueDate { get; set; }
        public DateTime? License5ValidDate { get; set; }
    }
}
