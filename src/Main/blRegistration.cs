using System;
using System.Data;
using System.IO;
using System.Xml.Linq;
using GeneralClass;
using SystemClass;

namespace BL.Main
{
    /// <summary>
    /// The registration of this installation: who it is registered to, for how many users and
    /// billing locations, until when, and the registration password. It is kept in a file beside
    /// the program, named after the program file, and read into objSystemDef at login. With no
    /// file the installation is a demo, and blLogin applies its demo period. The registration
    /// password is checked by SystemClass.Registration, which refuses every password.
    /// </summary>
    class blRegistration : blBase
    {
        // Widths of the registered name, address and station in the name block (100 + 1 + 150 + 1 + 20 = 272).
        const int NameWidth = 100, AddressWidth = 150, StationWidth = 20;

        public blRegistration()
        {
        }

        public blRegistration(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>The registration file of the program file that the callers name, and the version tag.</summary>
        static string ClientInfoFile(string ExeName, string VerTag)
        {
            return Path.Combine(SystemClass.General.gblstrExecutableDir, Path.GetFileNameWithoutExtension(ExeName.TrimStart('\\', '/')) + VerTag + ".reg");
        }

        /// <summary>
        /// Reads the registration of the program file into objSystemDef. The name block is Length
        /// characters: registered name, address and station at fixed widths. Without a registration
        /// file every field is empty, which blLogin treats as a demo installation.
        /// </summary>
        public void ReadClientInfo(int Length, string ExeName, string VerTag, string ErrorMsg, bool IsMaster, long UserID)
        {
            string file = ClientInfoFile(ExeName, VerTag);
            XElement info = File.Exists(file) ? XElement.Load(file) : new XElement("ClientInfo");
            string Value(string name) => (string)info.Element(name) ?? "";

            string name = Value("RegName").PadRight(Length);
            objSystemDef.RegSrNo = Value("RegSrNo");
            objSystemDef.RegTo = name.Substring(0, NameWidth).Trim();
            objSystemDef.RegAddress = name.Substring(NameWidth + 1, AddressWidth).Trim();
            objSystemDef.RegStation = name.Substring(NameWidth + AddressWidth + 2, StationWidth).Trim();
            objSystemDef.RegKey = Value("Modules");
            objSystemDef.ExtraFlags = Value("ExtraFlags");
            objSystemDef.ValidTill = BrironexConvert.ToDateTime(Value("ValidTill"));
            objSystemDef.RegUsers = Value("NoOfUsers");
            objSystemDef.RegPassword = Value("Password");
            objSystemDef.RegLocations = Value("NoOfLocations");
            objSystemDef.RegBusinessType = Value("BusinessType");
            objSystemDef.AscDueDate = BrironexConvert.ToDateTime(Value("DueDate"));
            objSystemDef.RegBrand = Value("RegBrand");
            objSystemDef.MasterRegSrNo = Value("MasterRegSrNo");
            // A count that is not a number ("A") sets no limit.
            objSystemDef.NoOfRegUsers = BrironexConvert.ToInt32(objSystemDef.RegUsers);
            objSystemDef.NoOfRegLocations = BrironexConvert.ToInt32(objSystemDef.RegLocations);
        }

        /// <summary>
        /// Writes the registration of the program file. RegName is the name block: registered name,
        /// address and station padded to their widths and joined by spaces.
        /// </summary>
        public void WriteClientInfo(int Length, string VerTag, string RegSrNo, string RegName, string ExeName, string Modules, string ExtraFlags,
            DateTime ValidTill, string NoOfUsers, string Password, string NoOfLocations, string BusinessType, DateTime DueDate, string RegBrand, string MasterRegSrNo)
        {
            string name = RegName.Length > Length ? RegName.Substring(0, Length) : RegName;
            new XElement("ClientInfo",
                new XElement("VerTag", VerTag),
                new XElement("RegSrNo", RegSrNo),
                new XElement("RegName", name),
                new XElement("Modules", Modules),
                new XElement("ExtraFlags", ExtraFlags),
                new XElement("ValidTill", BrironexConvert.ToDateTimeString(ValidTill)),
                new XElement("NoOfUsers", NoOfUsers),
                new XElement("Password", Password),
                new XElement("NoOfLocations", NoOfLocations),
                new XElement("BusinessType", BusinessType),
                new XElement("DueDate", BrironexConvert.ToDateTimeString(DueDate)),
                new XElement("RegBrand", RegBrand),
                new XElement("MasterRegSrNo", MasterRegSrNo)).Save(ClientInfoFile(ExeName, VerTag));
        }

        /// <summary>The machines logged in now, one row each (LogMachineID, UserName), counted against the licence.</summary>
        public DataSet blUserCount()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspMachineIDGet", ConnectionString);
        }

        /// <summary>
        /// Whether a password unlocks the registration or an add-on for these registration details.
        /// The algorithm is the maker's: SystemClass.Registration refuses every password.
        /// </summary>
        public bool blCheckPassword(string Password, string RegSrNo, string RegTo, string RegAddress, string RegStation, string RegKey, string NoOfUsers,
            string Product, string ExtraFlags, object ValidTill, string NoOfLocations, object DueDate, string RegBrand, string MasterRegSrNo = "", string ProductName = "")
        {
            return SystemClass.Registration.CheckPassword(Password, RegSrNo, RegTo, RegAddress, RegStation, RegKey, NoOfUsers, Product, ExtraFlags,
                ValidTill, NoOfLocations, DueDate, RegBrand, MasterRegSrNo, ProductName, false);
        }

        /// <summary>The registrable numbers of users: Value is the code kept in the registration, DisplayValue its text.</summary>
        public DataSet blGetNoOfUsersTable()
        {
            return CountTable("User", "Users");
        }

        /// <summary>The registrable numbers of billing locations, as blGetNoOfUsersTable.</summary>
        public DataSet blGetNoOfLocTable()
        {
            return CountTable("Location", "Locations");
        }

        // Codes 1 to 9 are that many; "A" is no limit (ReadClientInfo reads it as 0).
        static DataSet CountTable(string One, string Many)
        {
            DataTable dt = new DataTable(Many);
            dt.Columns.Add("Value");
            dt.Columns.Add("DisplayValue");
            for (int i = 1; i <= 9; i++)
                dt.Rows.Add(i.ToString(), i + " " + (i == 1 ? One : Many));
            dt.Rows.Add("A", "Unlimited " + Many);
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            return ds;
        }
    }
}
