/*
 * Holds one menu form's definition as a plain data model with no behaviour: where it sits in the
 * menu, which procedures and assembly run it, its shortcuts, help links and switches.
 */
namespace LMSViewModel.Models
{
    /// <summary>
    /// A menu form as the branch data sync sends it to the LMS service.
    /// </summary>
    public class FormModel
    {
        public long FormID { get; set; }
        public string FormDesc { get; set; }
        public long FKMasterFormID { get; set; }
        public int SeqNo { get; set; }
        public string FormName { get; set; }
        public string Parameters { get; set; }
        public string Connection { get; set; }
        public string SPName { get; set; }
        public string PostSPName { get; set; }
        public string ValidateSPName { get; set; }
        public string PreValidateSPName { get; set; }
        public string ShortName { get; set; }
        public string ShortCut { get; set; }
        public string ToolTip { get; set; }
        public string Image { get; set; }
        public string RptParam { get; set; }
        public string MenuKey { get; set; }
        public string FormType { get; set; }
        public string AssemblyName { get; set; }
        public string WebURL { get; set; }
        public string FormatName { get; set; }
        /// <summary>
        /// A non-nullable bool, so a form received without this member reads as inactive (false).
        /// </summary>
        public bool IsActive { get; set; }
        public long ActualFormID { get; set; }
        public string FormPWD { get; set; }
        /// <summary>
        /// Like IsActive, this defaults to false when the sender leaves it out.
        /// </summary>
        public bool RunNewThread { get; set; }
        public string HelpURL { get; set; }
        public string YouTubeURL { get; set; }
        public string HelpURLERP { get; set; }
        public string YouTubeURLERP { get; set; }
    }
}
