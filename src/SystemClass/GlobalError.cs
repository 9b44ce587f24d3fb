using System;
using System.Data;
using System.IO;

namespace SystemClass
{
    /// <summary>
    /// Message texts and error logging. The texts come from the message table (PKMsgKey, Message)
    /// that blLogin.blGetMsgDtl loads into gbldsMsgDtl, or from the built-in defaults when the
    /// database cannot be reached. A text shows its arguments where it has {0}, {1}, ...
    /// </summary>
    internal static class GlobalError
    {
        /// <summary>Keys of texts that callers ask for by name.</summary>
        internal enum MessageType
        {
            AlreadyExist, BseParameter, Empty, InValChar, NtLessThan, QualQty, QualUnit, RecurEveProp, RecurEveryGr0,
            SelAttchType, SelConLst, SelMonthDay, SelSchFor, SelSchedule, SelStartDt, SelStartTime, SelTrnRpt, SelWeekDay,
            SelectScheme, ToGiveMailID, Unique
        }

        internal enum Error { Empty, ProbInDupChk, Unique }

        public static DataSet gbldsMsgDtl;

        /// <summary>The error log, beside the program.</summary>
        public static string LogFile => Path.Combine(General.gblstrExecutableDir, "ErrorLog.txt");

        private static readonly string[,] Defaults =
        {
            { "LogOn", "Invalid login name or password." },
            { "MachineLoged", "User {0} is already logged in on machine {1}." },
            { "ShareLicNode", "The number of licensed users is exceeded." },
            { "BillLoc", "The number of licensed billing locations is exceeded." },
            { "BrLogin", "{0} user(s) of branch {1} are logged in; login is not allowed." },
            { "SecChkFail", "Security check failed." },
            { "PWDExpired", "The password has expired." },
            { "Empty", "{0} cannot be empty." },
            { "CanNtEmpty", "{0} cannot be empty." },
            { "Unique", "{0} already exists." },
            { "AlreadyExist", "{0} already exists." },
            { "NoUniq", "The value is not unique." },
            { "NtLessThan", "{0} cannot be less than {1}." },
            { "NtGrethen", "{0} cannot be greater than {1}." },
            { "AlreadyUpd", "Records already updated, please try again later." },
            { "NtSaveProper", "The record was not saved properly." },
            { "GettingData", "Error while getting data." },
            { "DelNtPoss", "Deletion is not possible." },
            { "ServerBusy", "Server busy, please try again." },
            { "SavedMainTran", "Successfully saved the main transaction." },
            { "ConvertedToDraft", "The transaction is saved as a draft." },
            { "Series", "Select a series." },
            { "SelAcc", "Select an account." },
            { "SelProd", "Select a product." },
            { "SelParty", "Select a party." },
            { "EntryDt", "The entry date is not valid." },
            { "ValGSTIN", "The GSTIN is not valid." },
            { "ZeroQty", "The quantity cannot be zero." },
            { "TxtBoxNotEmp", "{0} cannot be empty." },
            { "TxtBoxNot0", "{0} cannot be zero." },
            { "AmtNtValRow", "The amount is not valid in row {0}." },
            { "NtValRowNo", "{0} is not valid in row {1}." },
            { "ProbInDupChk", "Problem while checking for duplicates." },
            { "TDSDeducted", "TDS of {0} deducted at {1}% on {2}." },
            { "TCSAdded", "TCS of {0} added at {1}% on {2}." },
            { "MaxOthAdjAmt", "Other adjustment cannot exceed {0}." }
        };

        /// <summary>Puts the built-in texts into gbldsMsgDtl, keyed by PKMsgKey.</summary>
        public static void AddDefaultData()
        {
            gbldsMsgDtl = gbldsMsgDtl ?? new DataSet();
            if (gbldsMsgDtl.Tables.Count == 0)
                gbldsMsgDtl.Tables.Add("MsgDtl");
            DataTable dt = gbldsMsgDtl.Tables[0];
            if (!dt.Columns.Contains("PKMsgKey")) dt.Columns.Add("PKMsgKey", typeof(string));
            if (!dt.Columns.Contains("Message")) dt.Columns.Add("Message", typeof(string));
            dt.PrimaryKey = new[] { dt.Columns["PKMsgKey"] };
            for (int i = 0; i < Defaults.GetLength(0); i++)
            {
                if (dt.Rows.Find(Defaults[i, 0]) == null)
                    dt.Rows.Add(Defaults[i, 0], Defaults[i, 1]);
            }
        }

        /// <summary>
        /// The text of a message key with its arguments filled in. A key missing from the table is
        /// itself the text (callers also pass ready texts).
        /// </summary>
        public static string GetMessage(string MsgKey, params object[] Args)
        {
            string text = MsgKey ?? "";
            DataTable dt = gbldsMsgDtl != null && gbldsMsgDtl.Tables.Count > 0 ? gbldsMsgDtl.Tables[0] : null;
            if (dt != null && dt.Columns.Contains("PKMsgKey"))
            {
                DataRow[] dr = dt.Select("PKMsgKey = '" + text.Replace("'", "''") + "'");
                if (dr.Length > 0)
                    text = Convert.ToString(dt.Columns.Contains("Message") ? dr[0]["Message"] : dr[0][1]);
            }
            for (int i = 0; Args != null && i < Args.Length; i++)
                text = text.Replace("{" + i + "}", Convert.ToString(Args[i]));
            return text;
        }

        public static string GetMessage(MessageType MsgKey, params object[] Args) => GetMessage(MsgKey.ToString(), Args);

        public static string GetMessage(Error MsgKey, params object[] Args) => GetMessage(MsgKey.ToString(), Args);

        /// <summary>
        /// Writes one line to the error log: time, user, machine, where it happened, the message
        /// key's text, the message and the exception. With ShowMsg the text is also shown to the
        /// user (written to the console's error stream).
        /// </summary>
        public static void ErrorHandling(object MsgKey = null, Exception ex = null, bool ShowMsg = false, string strMessage = "",
            string strProcedureName = "", bool IsLog = false)
        {
            string key = Convert.ToString(MsgKey);
            string text = key == "" || key == "100" || key == "Exception" ? "" : GetMessage(key);
            string line = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "\t" + General.objSystemDef.UserName + "\t"
                + General.objSystemDef.MachineID + "\t" + strProcedureName + "\t" + text + "\t" + strMessage
                + (ex == null ? "" : "\t" + ex.GetType().Name + ": " + ex.Message);
            try
            {
                File.AppendAllText(LogFile, line.Replace("\r", " ").Replace("\n", " ") + Environment.NewLine);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            if (ShowMsg)
                Console.Error.WriteLine(text != "" ? text + " " + strMessage : strMessage);
        }
    }
}
