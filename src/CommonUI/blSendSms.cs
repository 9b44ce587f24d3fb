/*
 * Mail/SMS schedules are driven on the blMaster base. SetDefaults points the base load, save and
 * delete calls at the schedule procedures and binds dsMailSMSSchedule as the master data set.
 * blValidData first tidies the contact list and e-mail fields, then checks the row according to
 * its TranFlag, and blSaveData runs the base save before an optional settings export. The other
 * methods are single stored procedure calls with parallel name and value arrays matched by
 * position. Reminder text comes from loading rows with blGetReminderScheduleData and passing that
 * DataSet to blSetReminderMessage, which also advances each due reminder.
 */
using System;
using System.Data;
using BrironexDataControls;
using BrironexDataControls.DataSets;
using SystemClass;

namespace BL.CommonUI
{
    class blSendSms : BL.Main.blMaster
    {
        /// <summary>
        /// Also assigned to dsMaster in SetDefaults, so inherited load and save work on this same
        /// instance. blValidData reads and edits its first MailSMSSchedule_Mas row and its
        /// Contact_Mas and tblMailRpt_Dtl tables.
        /// </summary>
        public dsMailSMSSchedule dsMailSMSSchedule;
        /// <summary>
        /// Kept apart from the master data set. blGetContacts fills it, and nothing in this class
        /// saves it.
        /// </summary>
        public dsContact dsContact;
        public blSendSms()
        {
            SetDefaults();
        }
        public blSendSms(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        /// <summary>
        /// The single-record and unique lookups both use the by-ID procedure, while the list loads
        /// from uspScheduleGetList.
        /// </summary>
        private void SetDefaults()
        {
            dsMaster = dsMailSMSSchedule = new dsMailSMSSchedule();
            dsContact = new dsContact();
            TranTableName = "tblMailSMSSchedule_Mas";
            PKIDColumn = "PKID";

            GetDataSP = "uspMailSMSScheduleGetByID";
            GetDataForListSP = "uspScheduleGetList";
            GetUniqueDataSP = "uspMailSMSScheduleGetByID";
            SaveDataSP = "uspMailSMSScheduleAddUpd";
            CheckRefrencesSP = "";
            DeleteDataSP = "uspMailSMSScheduleDelete";
        }

        /// <summary>
        /// Returns the base save result unchanged. Only when that result is positive does it read
        /// FKFormID from the first row of the first table. If the ID is one of the listed negative
        /// values, it creates a blPharmaRack with this object's connection and settings and calls
        /// blExportSettings. A save returning 0 or less skips the export entirely.
        /// </summary>
        public override Int64 blSaveData(ref string ErrorMessage)
        {
            Int64 nResult = base.blSaveData(ref ErrorMessage);
            if (nResult > 0)
            {
                Int64 FormID = GeneralClass.BrironexConvert.ToInt64(this.dsMailSMSSchedule.Tables[0].Rows[0]["FKFormID"]);
                if (FormID == -1 || FormID == -2 || FormID == -3 || FormID == -4 || FormID == -5 || FormID == -6 ||
                    FormID == -7 || FormID == -8 || FormID == -9 || FormID == -64 || FormID == -65 || FormID == -66 ||
                    FormID == -67 || FormID == -68 || FormID == -69 || FormID == -70 || FormID == -71 || FormID == -72 ||
                    FormID == -73 || FormID == -75 || FormID == -76 || FormID == -77)
                {
                    BL.Utilities.blPharmaRack blUtil = new BL.Utilities.blPharmaRack(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
                    blUtil.blExportSettings();
                }
            }
            return nResult;
        }
        /// <summary>
        /// Fills dsContact from uspGetcontacts. The values array puts InclCustomer before
        /// InclVendor to line up with the names array, although the signature lists them the other
        /// way round. So a caller passing true for InclVendor still sets the Vendor parameter.
        /// </summary>
        public void blGetContacts(char MailFlag, char TranFlag, bool InclAccount, bool InclVendor, bool InclCustomer, bool InclReferBy, bool InclAddBook, bool IsAll)
        {
            string[] strParam = { "MailFlag", "TranFlag", "Account", "Customer", "Vendor", "ReferBy", "AddressBook", "IsAll" };
            object[] objValue = { MailFlag, TranFlag, InclAccount, InclCustomer, InclVendor, InclReferBy, InclAddBook, IsAll };

            SystemClass.GlobalConnection.GetDataSet(this.dsContact, "uspGetcontacts", strParam, objValue, this.ConnectionString);
        }
        public bool blSaveSchedule(dsMailSMSSchedule dsMailSMSSchedule)
        {
            // Saves the passed data set, not the class field of the same name, using flag 'A', ID
            // 0 and the name of its first table. Returns true only when the returned value is
            // above 0.
            Int64 i = SystemClass.GlobalConnection.SetAddDataXML("uspMailSMSScheduleAddUpd", dsMailSMSSchedule, 'A', 0, dsMailSMSSchedule.Tables[0].TableName, ConnectionString);

            return (i > 0);
        }

        public DataSet blSMSDtlGetAll(string MachineName)
        {
            string[] strParam = { "FKUserID", "MachineID" };
            // Takes the user ID from the global SystemClass.General.objSystemDef, not this
            // instance's objSystemDef, together with the caller's machine name.
            object[] objValue = { SystemClass.General.objSystemDef.UserID, MachineName };

            return SystemClass.GlobalConnection.GetDataSet("uspSMSDtlGetAll", strParam, objValue, this.ConnectionString);
        }

        public void blUpdateStatus(Int64 PKID)
        {
            string[] strParam = { "PKID" };
            // Only PKID is sent to uspMsgDtlAddUpd; no status value is passed from here.
            object[] objValue = { PKID };

            SystemClass.GlobalConnection.SetAddData("uspMsgDtlAddUpd", strParam, objValue, this.ConnectionString);
        }

        public bool blGetISTranScheduled(char TranFlag, long fkFormID)
        {
            string[] strParam = { "TranFlag", "FKFormID" };
            object[] objValue = { TranFlag, fkFormID };
            // The scalar result is converted with BrironexConvert.ToInt64, and the method returns
            // true only when that value is above 0.
            object obj = SystemClass.GlobalConnection.GetScallerValue("uspMailSMSScheduleGetAll", strParam, objValue, this.ConnectionString);
            return (GeneralClass.BrironexConvert.ToInt64(obj) > 0);
        }

        /// <summary>
        /// Calls the same procedure as blGetISTranScheduled, adding PartyFlag, and returns the
        /// whole result set instead of a single value.
        /// </summary>
        public DataSet blGetMailSMSScheduleDetails(char TranFlag, Int64 FKFormID, string PartyFlag)
        {
            string[] strParam = { "TranFlag", "FKFormID", "PartyFlag" };
            object[] objValue = { TranFlag, FKFormID, PartyFlag };

            return SystemClass.GlobalConnection.GetDataSet("uspMailSMSScheduleGetAll", strParam, objValue, ConnectionString);
        }
        /// <summary>
        /// Loads one schedule through the same procedure SetDefaults uses for GetDataSP, returning
        /// a new DataSet rather than filling dsMailSMSSchedule.
        /// </summary>
        public DataSet blGetMailSMSSchedule(Int64 nUID)
        {
            string[] strParam = { "PKID" };
            object[] objValue = { nUID };
            return SystemClass.GlobalConnection.GetDataSet("uspMailSMSScheduleGetByID", strParam, objValue, ConnectionString);
        }
        public void blSMSDtlScheduleTran(Int64 ScheduleID, string MobileNo, string MessageDtl, Int64 FKPartyID,
                                        char PartyFlag, char Sent, string MachineName, string FileName)
        {
            string[] strParam = { "ScheduleID", "MobileNo", "MessageDetail", "FKUserID", "FKPartyID", "PartyFlag", "Sent", "MachineID", "FileName" };
            // The user ID comes from the global objSystemDef and sits fourth in the values array,
            // matching FKUserID in the names array.
            object[] objValue = { ScheduleID, MobileNo, MessageDtl, SystemClass.General.objSystemDef.UserID, FKPartyID, PartyFlag, Sent, MachineName, FileName };
            SystemClass.GlobalConnection.SetAddData("uspSMSDtlScheduleTran", strParam, objValue, ConnectionString);
        }
        public DataSet blGetScheduleList(long FormID)
        {
            string[] strParam = { "FormID" };
            object[] objValue = { FormID };

            return SystemClass.GlobalConnection.GetDataSet("uspScheduleGetList", ConnectionString);
        }
        public DataSet blGetReminderScheduleData(bool IsFirstTime)
        {
            // Wraps the single table returned for the current global user in a new DataSet, so
            // blSetReminderMessage can read it as Tables[0].
            DataSet ds = new DataSet();
            string[] strParam = { "IsFirstTime", "FKUserID" };
            object[] objValue = { IsFirstTime, SystemClass.General.objSystemDef.UserID };
            ds.Tables.Add(SystemClass.GlobalConnection.GetDataTable("uspGetReminderScheduleData", strParam, objValue, ConnectionString));
            return ds;
        }
        /// <summary>
        /// Builds one text block from reminder rows. Birthday ('B') and anniversary ('A') rows are
        /// gathered only when IsFirstTime is true, and 'M' rows whenever their StartTime is not
        /// later than now. Each heading is added only if its section has text, so input with no
        /// matching rows returns an empty string.
        /// </summary>
        public string blSetReminderMessage(DataSet dsRemind, bool IsFirstTime)
        {
            // A blMail helper sharing this object's connection and settings moves each due
            // reminder to its next date.
            BL.CommonUI.blMail blMail = new blMail(this.ConnectionString, this.objSystemDef, this.objReturnTypes);
            string Message = "";
            string BirthDayStr = "";
            string AnniversaryStr = "";
            string ReminderStr = "";
            foreach (DataRow dr in dsRemind.Tables[0].Rows)
            {
                if (IsFirstTime)
                {
                    if (GeneralClass.BrironexConvert.ToChar(dr["TranFlag"]) == 'B')
                    {
                        // Each entry starts with a blank line, so two birthday rows give two
                        // blocks, each opening with \r\n\r\n, that later follow the BirthDay
                        // heading.
                        BirthDayStr = BirthDayStr + "\r\n\r\n" + dr["Party"]?.ToString() + ",    Mobile No :- " + dr["MobileNo"]?.ToString() + ",\r\n       EmailID :- " + dr["Email"]?.ToString();
                    }
                    else if (GeneralClass.BrironexConvert.ToChar(dr["TranFlag"]) == 'A')
                    {
                        AnniversaryStr = AnniversaryStr + "\r\n\r\n" + dr["Party"]?.ToString() + ",    Mobile No :- " + dr["MobileNo"]?.ToString() + " ,\r\n       EmailID - " + dr["Email"]?.ToString();
                    }
                }

                // A due 'M' row adds its Message text and asks blMail to advance its schedule from
                // StartDate. Its in-memory StartTime is then pushed one day ahead, so calling this
                // again with the same DataSet within the next day does not repeat it.
                if ((GeneralClass.BrironexConvert.ToChar(dr["TranFlag"]) == 'M') && GeneralClass.BrironexConvert.ToDateTime(dr["StartTime"]) <= DateTime.Now)
                {
                    ReminderStr = ReminderStr + "\r\n\r\n" + dr["Message"]?.ToString();
                    blMail.blUpdateNextScheduleDate(GeneralClass.BrironexConvert.ToInt64(dr["PKMailSMSScheduleID"]), GeneralClass.BrironexConvert.ToDateTime(dr["StartDate"]));
                    dr["StartTime"] = DateTime.Now.AddDays(1);
                }
            }
            // Sections always come in the order BirthDay, Anniversary, Reminder. For one birthday
            // row and one due reminder, the result is \r\n\r\nBirthDay and that row's block,
            // followed by \r\n\r\nReminder and the message block.
            if (BirthDayStr.Length > 0)
            {
                Message = Message + "\r\n\r\nBirthDay" + BirthDayStr;
            }
            if (AnniversaryStr.Length > 0)
            {
                Message = Message + "\r\n\r\nAnniversary" + AnniversaryStr;
            }
            if (ReminderStr.Length > 0)
            {
                Message = Message + "\r\n\r\nReminder" + ReminderStr;
            }
            return Message;
        }

        public override dsMessage blValidData()
        {
            // Resets dsMessages before calling base.blValidData; the set returned at the end is
            // dsMessages.
            dsMessages = new dsMessage();
            base.blValidData();

            // These three steps change the data rather than check it, and they run before the
            // checks, so the later checks see the tidied values. Without ToGiveMailID, EMailID
            // becomes empty; without SendToList, Contact_Mas is emptied.
            if (!dsMailSMSSchedule.MailSMSSchedule_Mas[0].SendToList && !dsMailSMSSchedule.MailSMSSchedule_Mas[0].ToGiveMailID)
            {
                dsMailSMSSchedule.Contact_Mas.Clear();
                dsMailSMSSchedule.MailSMSSchedule_Mas[0].EMailID = "";
            }
            if (!dsMailSMSSchedule.MailSMSSchedule_Mas[0].ToGiveMailID && dsMailSMSSchedule.MailSMSSchedule_Mas[0].EMailID != "")
            {
                dsMailSMSSchedule.MailSMSSchedule_Mas[0].EMailID = "";
            }
            if (!dsMailSMSSchedule.MailSMSSchedule_Mas[0].SendToList && dsMailSMSSchedule.Contact_Mas.Rows.Count > 0)
            {
                dsMailSMSSchedule.Contact_Mas.Clear();
            }
            if (dsMailSMSSchedule.MailSMSSchedule_Mas[0].ToGiveMailID && dsMailSMSSchedule.MailSMSSchedule_Mas[0].EMailID == "")
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.ToGiveMailID), "Mail/SMS Schedule");
            }
            // When editing a saved schedule that sends to a list and whose first contact has an
            // empty Party, every contact is marked Selected. This also lets the selected-contact
            // check below pass.
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].PKID > 0) && dsMailSMSSchedule.MailSMSSchedule_Mas[0].SendToList
                && (dsMailSMSSchedule.Contact_Mas.Rows.Count > 0) && (dsMailSMSSchedule.Contact_Mas[0].Party == ""))
            {
                foreach (drContact dr in dsMailSMSSchedule.Contact_Mas.Rows)
                {
                    dr.Selected = true;
                }
            }
            // Schedules with TranFlag 'T', 'R' or 'F' must carry a non-zero FKFormID.
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'T' || dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'R' ||
                dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'F') && dsMailSMSSchedule.MailSMSSchedule_Mas[0].FKFormID == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.SelTrnRpt), "Mail/SMS Schedule");
            }
            // Counts contacts whose Selected column equals 1; list schedules other than 'F' and
            // 'M' need at least one.
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].SendToList) && (dsMailSMSSchedule.Contact_Mas.Select("Selected=1").Length == 0)
                && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag != 'F') && dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag != 'M')
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.SelConLst), "Mail/SMS Schedule");
            if (dsMailSMSSchedule.MailSMSSchedule_Mas[0].MailFlag == ' ')
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.SelSchedule), "Mail/SMS Schedule");
            }
            if (dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == ' ')
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.SelSchFor), "Mail/SMS Schedule");
            }
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'T') && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].SendAttachment) && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].AttachmentType == ""))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.SelAttchType), "Mail/SMS Schedule");
            }
            // 'R' and 'M' schedules share the start date, start time and recurrence checks. A
            // StartTime of exactly "00:00" counts as unset.
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'R' || dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'M')
                && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].StartDate == null))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.SelStartDt), "Mail/SMS Schedule");
            }
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'R' || dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'M') && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].StartTime == "00:00"))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.SelStartTime), "Mail/SMS Schedule");
            }
            // The date order is checked only when FromDate is not DBNull, and it compares dates
            // only, so the same day with different times passes.
            if (dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'R' && dsMailSMSSchedule.MailSMSSchedule_Mas[0]["FromDate"] != DBNull.Value)
            {
                if (dsMailSMSSchedule.MailSMSSchedule_Mas[0].FromDate.Date > dsMailSMSSchedule.MailSMSSchedule_Mas[0].ToDate.Date)
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.NtLessThan, "ToDate", "From Date"), "Mail/SMS Schedule");
            }
            // With Report 'W' or 'M', at least one tblMailRpt_Dtl row must exist. Both cases use
            // the same table; only the message type differs.
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'R' || dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'M') && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].Report == 'W') && (dsMailSMSSchedule.tblMailRpt_Dtl.Rows.Count <= 0))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.SelWeekDay), "Mail/SMS Schedule");
            }
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'R' || dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'M') && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].Report == 'M') && (dsMailSMSSchedule.tblMailRpt_Dtl.Rows.Count <= 0))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.SelMonthDay), "Mail/SMS Schedule");
            }
            // For 'F' schedules with MailFlag 'U' and RepeatEvery "M", RecurEveryDay must be at
            // least 15: 14 gives an error and 15 passes.
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'F') && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].MailFlag == 'U') && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].RepeatEvery == "M") && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].RecurEveryDay < 15))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.RecurEveProp), "Mail/SMS Schedule");
            }
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'R' || dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'M') &&
                (dsMailSMSSchedule.MailSMSSchedule_Mas[0].Report == 'E') && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].RecurEveryDay == 0))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.RecurEveryGr0), "Mail/SMS Schedule");
            }
            // An EMailID containing ';' is an error for list schedules unless TranFlag is 'M'. By
            // this point EMailID is already empty when ToGiveMailID is off.
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag != 'M') && (dsMailSMSSchedule.MailSMSSchedule_Mas[0].SendToList) && dsMailSMSSchedule.MailSMSSchedule_Mas[0].EMailID.Contains(";"))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(GlobalError.MessageType.InValChar), "Mail/SMS Schedule");
            }
            // Applies only to a new 'I' schedule with PKID 0. It loads the full schedule list and
            // adds a warning, through blSetwrnMess rather than an error, if any row has the same
            // FKFormID and TrnStatus 'Active'. FormID is a long, so the filter reads like
            // FKFormID='12' And TrnStatus='Active'.
            if ((dsMailSMSSchedule.MailSMSSchedule_Mas[0].TranFlag == 'I') && (GeneralClass.BrironexConvert.ToInt64(dsMailSMSSchedule.MailSMSSchedule_Mas[0].PKID) == 0))
            {
                DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspScheduleGetList", ConnectionString);
                long FormID = dsMailSMSSchedule.MailSMSSchedule_Mas[0].FKFormID;
                DataRow[] objRows = ds.Tables[0].Select("FKFormID='" + FormID.ToString() + "'" + " And TrnStatus='Active'");
                if (objRows.Length != 0)
                {
                    blSetwrnMess(dsMessages, "Duplicate Schedule", "Mail/SMS Schedule");
                }
            }
            return dsMessages;
        }
        /// <summary>
        /// The values follow the same order as the parameter names. The result is always 0,
        /// whatever the procedure returns.
        /// </summary>
        public Int64 blAddUpdateBulletinBoardPos(string FKFormID, int X, int Y, int Height, int Width, Int64 FKUserID)
        {
            string[] strParam = { "FKFormID", "X", "Y", "Height", "Width", "FKUserID" };
            object[] objValue = { FKFormID, X, Y, Height, Width, FKUserID };
            Object Outpara = new Object();
            Outpara = SystemClass.GlobalConnection.ExecuteSPReturnId("uspBulletainBoardPosAddUpd", strParam, objValue, Outpara, this.ConnectionString);

            return 0;
        }
        /// <summary>
        /// The char goes in as the Type parameter. As with the position method, the procedure's
        /// value is stored in Outpara and 0 is returned.
        /// </summary>
        public Int64 blAddUpdateBulletinBoard(int FKFormID, string Title, char Ch, Int64 FKUserID)
        {
            string[] strParam = { "FKFormID", "Title", "Type", "FKUserID" };
            object[] objValue = { FKFormID, Title, Ch, FKUserID };
            Object Outpara = new Object();
            Outpara = SystemClass.GlobalConnection.ExecuteSPReturnId("uspBulletainBoardAddUpd", strParam, objValue, Outpara, this.ConnectionString);

            return 0;
        }
        /// <summary>
        /// Calls uspBulletainBoardDelete with the form and user IDs and likewise returns 0.
        /// </summary>
        public Int64 blDeleteBulletinBoard(int FKFormID, Int64 FKUserID)
        {
            string[] strParam = { "FKFormID", "FKUserID" };
            object[] objValue = { FKFormID, FKUserID };
            Object Outpara = new Object();
            Outpara = SystemClass.GlobalConnection.ExecuteSPReturnId("uspBulletainBoardDelete", strParam, objValue, Outpara, this.ConnectionString);

            return 0;
        }
        public DataSet blGetBulletinBoard(Int64 FKUserID)
        {
            string[] strParam = { "FKUserID" };
            object[] objValue = { FKUserID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetBulletainBoard", strParam, objValue, ConnectionString);
        }
        /// <summary>
        /// Reads the position data for one form and user, the same pair of keys that
        /// blAddUpdateBulletinBoardPos sends.
        /// </summary>
        public DataSet blGetBulletinBoardPos(Int64 FKFormID, Int64 FKUserID)
        {
            string[] strParam = { "FKFormID", "FKUserID" };
            object[] objValue = { FKFormID, FKUserID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetBulletainBoardPos", strParam, objValue, ConnectionString);
        }
        public DataSet blGetUserMsgAP(bool IsWhatSApp, Int64 FKUserID)
        {
            string[] strParam = { "IsWhatsApp", "FKUserID" };
            object[] objValue = { IsWhatSApp, FKUserID };
            return SystemClass.GlobalConnection.GetDataSet("uspGetUserMsgAPIDetail", strParam, objValue, ConnectionString);
        }
        /// <summary>
        /// Unlike the blSMSDtl methods, this method and blInsertGlobalDtl take the user ID from
        /// this instance's objSystemDef.
        /// </summary>
        public DataSet blGetScheduleByID(Int64 PKID)
        {
            string[] strParam = { "PKID", "FKUserID" };
            object[] objValue = { PKID, objSystemDef.UserID };

            return SystemClass.GlobalConnection.GetDataSet("uspGetScheduleByID", strParam, objValue, ConnectionString);
        }

        /// <summary>
        /// Returns the DataSet produced by uspInsertGlobalDtl for PKID and this instance's user.
        /// </summary>
        public DataSet blInsertGlobalDtl(Int64 PKID)
        {
            string[] strParam = { "PKID", "FKUserID" };
            object[] objValue = { PKID, objSystemDef.UserID };

            return SystemClass.GlobalConnection.GetDataSet("uspInsertGlobalDtl", strParam, objValue, ConnectionString);
        }
    }
}
