/*
 * Maintains address book entries through the blMaster base, adding a blank licence row when a new
 * record is opened. blValidData checks the GSTIN, licence dates and name, then the uniqueness of
 * the name and, when objSystemDef.UniqueAlias is set, of the alias. It also warns when the station
 * text appears inside the address. All errors collect in dsMessages, which is returned.
 */
using System;
using GeneralClass;
using BL.Main;
using BrironexDataControls.DataSets;

namespace BL.CommonUI
{
    class blAddressBook : blMaster
    {
        public dsAddressBook dsAddressBookList;
        public dsAddressBook dsAddressBook;

        public blAddressBook()
        {
            SetDefaults();
        }

        public blAddressBook(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        // Assign default values
        private void SetDefaults()
        {
            dsMasterList = dsAddressBookList = new dsAddressBook();
            dsMaster = dsAddressBook = new dsAddressBook();
            dsAddressBook.ExtendedProperties["Tag"] = 222;
            GetDataSP = "uspAddressBookGetAll";
            GetDataForListSP = "uspAddressBookGetAll";
            SaveDataSP = "uspAddressBookAddUpd";
            DeleteDataSP = "uspAddressbookDelete";
            TranTableName = "tblAddressBook_Mas";
            UniqueColumn = "Name";
            UniqueColumn1 = "Alias";
            CheckRefrencesSP = "uspAddressBookDeleteChk";
            PKIDColumn = "PKAddressID";
            GetUniqueDataSP = "uspAddressBookGetSingle";
            SetSPConnectionProperties();
        }

        public override void blGetUniqueData(long nUID, SystemClass.General.FormMode ModeForm)
        {
            // The base loads the record first. Key 0 means a new record, which then gets an empty
            // licence row linked through FKPartyID.
            base.blGetUniqueData(nUID, ModeForm);
            if (nUID == 0)//To Add New Row
            {
                CreateNewLicRow("FKPartyID");
            }
        }

        public override dsMessage blValidData()
        {
            string strLicNo = "";
            dsMessages = new dsMessage();
            int Valid = 1;
            // The GSTIN is read from the No column of the third row in the second table, reached
            // through the BrironexDataSet cast.
            if (!SystemClass.General.ValidateGSTIN(((BrironexDataControls.BrironexDataSet)dsAddressBook).Tables[1].Rows[2]["No"].ToString(), objSystemDef))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Invalid GSTIN/UIN Format"), "GSTIN");
                Valid = 0;
            }
            // A non-empty return marks a licence date problem, and strLicNo carries the licence
            // numbers shown in the message.
            if (CheckLicenceValidDate(ref strLicNo) != string.Empty)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("ValLicence"), "Licence No(s): " + strLicNo);
                Valid = 0;
            }
            if (dsAddressBook.tblAddressBook_Mas[0].Name.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Empty", "Name"), "Name");
                Valid = 0;
            }
            // Any earlier failure leaves Valid at 0, which skips both duplicate checks.
            // CheckDuplicateAlias receives Valid by ref and can change it.
            if (Valid == 1 && CheckDuplicate().Length != 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Unique", "Name"), dsAddressBook.tblAddressBook_Mas[0].Name);
            }
            if (Valid == 1 && objSystemDef.UniqueAlias)
            {
                CheckDuplicateAlias(dsMessages, ref Valid);
            }

            // Runs whatever Valid holds: station "North" inside address "North Gate" adds the
            // StationInAddPart message.
            if (dsAddressBook.tblAddressBook_Mas[0].Address.Length > 0 && dsAddressBook.tblAddressBook_Mas[0].Station.Length > 0)
            {
                if (dsAddressBook.tblAddressBook_Mas[0].Address.Contains(dsAddressBook.tblAddressBook_Mas[0].Station))
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("StationInAddPart"), "Address");
                }
            }


            return dsMessages;
        }

        public void blGetDataByID(Int64 nUID)
        {
            string[] objParam = new string[] { "MainID" };
            object[] objValue = new object[] { nUID };
            // Fills dsMaster in place with the unique-data procedure, passing the key as MainID,
            // and returns nothing.
            SystemClass.GlobalConnection.GetDataSet(dsMaster, GetUniqueDataSP, objParam, objValue, ConnectionString);
        }
    }
}
