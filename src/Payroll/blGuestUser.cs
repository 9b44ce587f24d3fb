/*
 * Holds the guest-user master record for payroll and checks it before saving. The constructors
 * fill in the stored-procedure names and the table, unique and key columns on the inherited
 * master. blValidData checks the first guest-user row and returns a message set with one entry per
 * rule that fails.
 */
using GeneralClass;
using BrironexDataControls.DataSets;
using System;

namespace BL.Payroll
{
    class blGuestUser:BL.Main.blMaster
    {
        /// <summary>
        /// The list and single-record datasets are separate instances, so loading a list doesn't
        /// overwrite the record being edited.
        /// </summary>
        public dsGuestUser dsGuestUserList;
        public dsGuestUser dsGuestUser;

        public blGuestUser()
        {
            SetDefaults();
        }

        public blGuestUser(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        void SetDefaults()
        {
            // The inherited dsMasterList and dsMaster are pointed at the same objects as the typed
            // fields, so changes made through either name reach one dataset.
            dsMasterList = dsGuestUserList = new dsGuestUser();
            dsMaster = dsGuestUser = new dsGuestUser();
            ((System.Data.DataSet)dsGuestUser).ExtendedProperties["Tag"] = (int)SystemClass.SystemDef.PermissionOptions.PayrollPermissions.TrnGuestUserReg;
            GetDataSP = "uspGuestUserGetAll";
            GetDataForListSP = "uspGuestUserGetAll";
            SaveDataSP = "uspGuestUserAddUpd";
            DeleteDataSP = Convert.ToString("uspGuestUserDelete");
            TranTableName = "tblGuestUser_Mas";
            UniqueColumn = Convert.ToString("GuestUser");
            PKIDColumn = "PKGuestUserId";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspGuestUserUniqueGet";
            // This runs only after every procedure name and column above has been assigned.
            SetSPConnectionProperties();
        }
        /// <summary>
        /// Only row 0 of GuestUser_Mas is read, so that row must exist. Every rule runs, so several
        /// messages can come back together, and a new message set is built on each call.
        /// </summary>
        public override BrironexDataControls.DataSets.dsMessage blValidData()
        {
            dsMessages = new BrironexDataControls.DataSets.dsMessage();
            // Prefix and first name are trimmed first, so values made only of spaces fail as
            // empty.
            if (((BrironexDataControls.DataSets.drGuestUser)dsGuestUser.GuestUser_Mas[0]).Prifix.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Prefix Name"), "Prefix Name");
            }
            if(((BrironexDataControls.DataSets.drGuestUser)dsGuestUser.GuestUser_Mas[0]).FName.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "First Name"), "First Name");
            }
            // A company id of zero or below means no company was chosen.
            if (((BrironexDataControls.DataSets.drGuestUser)dsGuestUser.GuestUser_Mas[0]).FKCompanyID <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Company Name"), "Company Name");
            }
            if (((BrironexDataControls.DataSets.drGuestUser)dsGuestUser.GuestUser_Mas[0]).DOJ.ToString() == string.Empty)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Joining Date"), "Joining Date");
            }
            // The address is checked only when both address and station are non-empty. It fails
            // when it holds the station text as a case-sensitive substring, e.g. station "North"
            // inside "12 North Road".
            if (((BrironexDataControls.DataSets.drGuestUser)(object)dsGuestUser.GuestUser_Mas[0]).Address.Length > 0 && ((BrironexDataControls.DataSets.drGuestUser)(object)dsGuestUser.GuestUser_Mas[0]).Station.Length > 0)
            {
                if (((BrironexDataControls.DataSets.drGuestUser)(object)dsGuestUser.GuestUser_Mas[0]).Address.Contains(((BrironexDataControls.DataSets.drGuestUser)(object)dsGuestUser.GuestUser_Mas[0]).Station))
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("StationInAddPart"), "Address");
                }
            }
            return dsMessages;
        }

    }
}
