/*
 * Saves roles received from another installation. DownloadData takes the list one role at a time:
 * blSetData rebuilds the shared dsRole from that role's header and its form-rights rows, then
 * uspRoleAddUpd saves it, editing when RoleID is positive and adding otherwise. An exception from
 * one save is caught and kept as that role's Message, so later roles still run. Each role yields
 * one UpdateModel that pairs the sender's PKRoleID with the ID returned here, or with 0 when the
 * save threw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BrironexDataControls.DataSets;
using LMSViewModel.Models;
using SystemClass;

namespace BL.Main
{
    /// <summary>
    /// User roles and their rights on the forms. DownloadData saves the roles another installation
    /// sent (through the branch data sync) and tells, for each, the key it was saved under here.
    /// </summary>
    internal class blRoleMaster : blBase
    {
        /// <summary>
        /// Shared by every call: blSetData clears and refills it, so it holds only the last role
        /// set, and that role must be saved before the next one is set.
        /// </summary>
        public dsRole dsRole = new dsRole();

        public blRoleMaster() { }

        public blRoleMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes) { }

        /// <summary>Fills dsRole with one role: the role here when RoleID is positive, a new one otherwise.</summary>
        public void blSetData(RoleModel Role)
        {
            // Clearing first keeps the previous role's rows out of the next save.
            dsRole.Clear();
            drRoleMas drRole = dsRole.Role_Mas.GetNewRow();
            drRole.PKID = Role.RoleID;
            drRole.RoleName = Role.RoleName;
            drRole.FKUserID = objSystemDef.UserID;
            dsRole.Role_Mas.AddRow(drRole);
            // A role whose RoleRightDtl is null adds only the header row.
            foreach (RoleRightModel right in Role.RoleRightDtl ?? new List<RoleRightModel>())
            {
                DataRow dr = dsRole.RoleRight_Dtl.NewRow();
                // Every rights row carries the role's RoleID, which is 0 or less for a new role.
                dr["FKRoleID"] = Role.RoleID;
                dr["FKFormID"] = right.FKFormID;
                dr["RightNoAccess"] = right.RightNoAccess;
                dr["RightAdd"] = right.RightAdd;
                dr["RightEdit"] = right.RightEdit;
                dr["RightDelete"] = right.RightDelete;
                dr["RightPrint"] = right.RightPrint;
                dr["RightView"] = right.RightView;
                dr["RightLockEdit"] = right.RightLockEdit;
                dr["RightLockDelete"] = right.RightLockDelete;
                dr["RightLockPrint"] = right.RightLockPrint;
                dr["RightBrowse"] = right.RightBrowse;
                dr["RightCancel"] = right.RightCancel;
                dr["RightDraft"] = right.RightDraft;
                dsRole.RoleRight_Dtl.Rows.Add(dr);
            }
        }

        public List<UpdateModel> DownloadData(List<RoleModel> Data)
        {
            List<UpdateModel> lstData = new List<UpdateModel>();
            foreach (RoleModel objData in Data ?? new List<RoleModel>())
            {
                blSetData(objData);
                string Message = "";
                // ID stays 0 and Message stays empty unless the save returns a key or throws.
                long ID = 0;
                try
                {
                    ID = GlobalConnection.SetAddDataXML("uspRoleAddUpd", dsRole, objData.RoleID > 0 ? 'E' : 'A', objData.RoleID, "tblRole_Mas", ConnectionString);
                }
                catch (Exception ex)
                {
                    Message = ex.Message;
                }
                lstData.Add(new UpdateModel { PKID = objData.PKRoleID, ID = ID, Message = Message });
            }
            return lstData;
        }
    }
}
