/*
 * Holds the rights of one role on one form as independent switches, keyed by the role and form
 * pair. Each right is a plain bool, so a right that is never set reads as not granted (false).
 */
namespace LMSViewModel.Models
{
    /// <summary>
    /// The rights a role has on one form.
    /// </summary>
    public class RoleRightModel
    {
        public long FKRoleID { get; set; }
        public long FKFormID { get; set; }
        public bool RightNoAccess { get; set; }
        public bool RightAdd { get; set; }
        public bool RightEdit { get; set; }
        public bool RightDelete { get; set; }
        public bool RightPrint { get; set; }
        public bool RightView { get; set; }
        public bool RightLockEdit { get; set; }
        public bool RightLockDelete { get; set; }
        public bool RightLockPrint { get; set; }
        public bool RightBrowse { get; set; }
        public bool RightCancel { get; set; }
        public bool RightDraft { get; set; }
    }
}
