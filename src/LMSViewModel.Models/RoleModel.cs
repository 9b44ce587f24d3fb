using System.Collections.Generic;

namespace LMSViewModel.Models
{
    /// <summary>
    /// A user role and its rights on the forms, as the branch data sync sends and receives it.
    /// RoleID is the key here; a role received carries the sender's key in PKRoleID.
    /// </summary>
    public class RoleModel
    {
        public long PKRoleID { get; set; }
        public long RoleID { get; set; }
        public string RoleName { get; set; }
        public List<RoleRightModel> RoleRightDtl { get; set; }
    }
}
