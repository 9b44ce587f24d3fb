/*
 * Defines a data set holding a role table and a rights table, each added under its default name so
 * the two typed properties can find it by that name. Role rows are typed drRoleMas objects; rights
 * rows are untyped.
 */
using System;
using System.Data;

namespace BrironexDataControls.DataSets
{
    /// <summary>A user role (Role_Mas) and its rights on the forms (RoleRight_Dtl).</summary>
    public class dsRole : BrironexDataSet
    {
        public dsRole()
        {
            this.DataSetName = "dsRole";
            this.Tables.Add(new dtRoleMas());
            this.Tables.Add(new dtRoleRightDtl());
        }

        /// <summary>
        /// Casts the table found by name. If that table were renamed, the lookup gives null and so
        /// does this property.
        /// </summary>
        public dtRoleMas Role_Mas => (dtRoleMas)this.Tables["Role_Mas"];

        public dtRoleRightDtl RoleRight_Dtl => (dtRoleRightDtl)this.Tables["RoleRight_Dtl"];
    }

    public class dtRoleMas : BrironexDataTable<drRoleMas>
    {
        public dtRoleMas() : this("Role_Mas") { }

        public dtRoleMas(string tableName) : base(tableName)
        {
            AddColumn("PKID", typeof(long));
            AddColumn("RoleName", typeof(string));
            AddColumn("FKUserID", typeof(long));
        }
    }

    public class drRoleMas : BrironexDataRow
    {
        public drRoleMas(DataRowBuilder builder) : base(builder) { }

        public long PKID { get => Get<long>("PKID"); set => Set("PKID", value); }

        public string RoleName { get => Get<string>("RoleName"); set => Set("RoleName", value); }

        public long FKUserID { get => Get<long>("FKUserID"); set => Set("FKUserID", value); }
    }

    /// <summary>
    /// Derives from the non-generic base, so its rows have no typed accessors and their columns are
    /// read by name.
    /// </summary>
    public class dtRoleRightDtl : BrironexDataTable
    {
        public dtRoleRightDtl() : this("RoleRight_Dtl") { }

        public dtRoleRightDtl(string tableName) : base(tableName)
        {
            AddColumn("FKRoleID", typeof(long));
            AddColumn("FKFormID", typeof(long));
            // Adds twelve boolean right columns in array order, after FKRoleID and FKFormID, which
            // gives the table fourteen columns in all.
            foreach (string right in new[] { "RightNoAccess", "RightAdd", "RightEdit", "RightDelete", "RightPrint", "RightView", "RightLockEdit",
                "RightLockDelete", "RightLockPrint", "RightBrowse", "RightCancel", "RightDraft" })
                AddColumn(right, typeof(bool));
        }
    }
}
