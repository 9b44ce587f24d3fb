/*
 * Data access for mail and schedule records. Each method builds an array of parameter names and an
 * array of values, matched by position, and passes them to GlobalConnection with a stored
 * procedure name and the inherited ConnectionString. The methods cover queuing and reading mail,
 * mail status updates, schedule reads and date updates, and blGetDataToSchedule, which picks one
 * of the other fetchers by schedule type and may reshape the result. Some calls take the user ID
 * from the global General.objSystemDef and others from the inherited objSystemDef. The only state
 * kept between calls is nUID, which blMailAdd overwrites.
 */
using System;
using System.Data;
using SystemClass;
using BrironexDataControls.DataSets;

namespace BL.CommonUI
{
    class blMail : blBase
    {
        /// <summary>
        /// Holds the ID returned by the most recent blMailAdd call. It stays 0 until that method
        /// runs.
        /// </summary>
        public long nUID;
        public blMail()
        {
        }

        /// <summary>
        /// Supplies the ConnectionString and objSystemDef that the methods below read through
        /// blBase.
        /// </summary>
        public blMail(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        public long blMailAdd(DataSet dsMail)
        {
            // Sends the whole DataSet through the XML variant of the add call for uspMailAdd
            // against tblMailQueue. The returned ID is stored in nUID and also returned.
            nUID = GlobalConnection.SetAddDataXML("uspMailAdd", dsMail, 'A', 0, "tblMailQueue", ConnectionString);
            return nUID;
        }

        public DataSet blMailDtlGetAll(string MachineName)
        {
            // Names and values must stay in the same order. MachineName is sent under the
            // parameter name MachineID.
            string[] str = new[] { "FKUserID", "MachineID" };
            object[] val = new object[] { General.objSystemDef.UserID, MachineName };

            return GlobalConnection.GetDataSet("uspMailDtlGetAll", str, val, ConnectionString);
        }

        public object blGetMailAttachment(long PKMailID)
        {
            string[] str = new[] { "PKMailID" };
            object[] val = new object[] { PKMailID };

            // The single scalar from the procedure comes back as a plain object, and the caller
            // must convert it.
            return GlobalConnection.GetScallerValue("uspGetMailAttachment", str, val, ConnectionString);
        }

        public void blUpdateStatus(long PKID, string Status)
        {
            string[] str = new[] { "PKID", "Status" };
            object[] val = new object[] { PKID, Status };

            // The status is written through the add-or-update procedure, keyed only by PKID.
            // Nothing is returned to the caller.
            GlobalConnection.SetAddData("uspMailDtlAddUpd", str, val, ConnectionString);
        }

        public void blDeleteGlobalEmailRecord(long PKID)
        {
            string[] str = new[] { "PKID" };
            object[] val = new object[] { PKID };

            GlobalConnection.SetAddData("uspDeleteGlobalEmailRecord", str, val, ConnectionString);
        }

        public DataSet blGetEMailDetail(long FKUserID)
        {
            // Uses the single-parameter overload, which takes one name and one value instead of
            // arrays.
            return GlobalConnection.GetDataSet("uspGetUserEMailDetail", "FKUserID", FKUserID, ConnectionString);
        }

        public long blMailDtlScheduleTran(long ScheduleID, string Receiver, string MessageDatail, string Attachment, string Subject, string CCTo, string BCCTo, long FKPartyID, char PartyFlag, char Sent, string MachineName, byte[] AttachedContent, long NuID, long FKSeriesID)
        {
            // The name list does not follow the method signature: Subject comes before
            // MessageDetail, and FKUserID and Outparam are inserted. Any edit must keep both
            // arrays aligned index by index. The method returns whatever SetAddDataRtn returns.
            string[] str = new[] { "ScheduleID", "Receiver", "Subject", "MessageDetail", "Attachment", "FKUserID", "CCTo", "BCCTo", "FKPartyID", "PartyFlag", "Sent", "MachineID", "Outparam", "AttachedContent", "NuID", "FKSeriesID" };
            // MessageDatail feeds MessageDetail, MachineName feeds MachineID, Outparam is sent as
            // 0, and the user ID comes from the global General.objSystemDef.
            object[] val = new object[] { ScheduleID, Receiver, Subject, MessageDatail, Attachment, General.objSystemDef.UserID, CCTo, BCCTo, FKPartyID, PartyFlag, Sent, MachineName, 0, AttachedContent, NuID, FKSeriesID };

            return GlobalConnection.SetAddDataRtn("uspMailDtlScheduleTran", str, val, ConnectionString);
        }

        public DataSet blGetMailByID(long PKID)
        {
            string[] str = new[] { "PKID" };
            object[] val = new object[] { PKID };

            return GlobalConnection.GetDataSet("uspMailGetByID", str, val, ConnectionString);
        }

        public dsMailSMSSchedule blReportScheduleGetAll()
        {
            string[] str = new[] { "FKUserID" };
            // Fills a typed dsMailSMSSchedule in place rather than taking a new untyped DataSet,
            // so callers get its named tables.
            object[] val = new object[] { objSystemDef.UserID };

            dsMailSMSSchedule ds = new dsMailSMSSchedule();
            GlobalConnection.GetDataSet(ds, "uspReportScheduleGetAll", str, val, ConnectionString);
            return ds;
        }

        public dsMailSMSSchedule blUserDefScheduleGetAll()
        {
            dsMailSMSSchedule dsMailSMSSchedule = new dsMailSMSSchedule();

            string[] str = new[] { "FKUserID" };
            object[] val = new object[] { objSystemDef.UserID };

            GlobalConnection.GetDataSet(dsMailSMSSchedule, "uspUserDefScheduleGetAll", str, val, ConnectionString);
            return dsMailSMSSchedule;
        }

        public dsMailSMSSchedule blThirdPartyIntScheduleGetAll(bool OrderAppSchedule)
        {
            dsMailSMSSchedule dsMailSMSSchedule = new dsMailSMSSchedule();

            string[] str = new[] { "FKUserID", "OrderAppSchedule" };
            // OrderAppSchedule is passed through unchanged as a boolean parameter next to the user
            // ID.
            object[] val = new object[] { objSystemDef.UserID, OrderAppSchedule };

            GlobalConnection.GetDataSet(dsMailSMSSchedule, "uspThirdPartyIntScheduleGetAll", str, val, ConnectionString);
            return dsMailSMSSchedule;
        }

        public void blMailScheduleForRpt(string Attachment, long ScheduleID, string EMailID, string Message, DateTime StartDate, char MailFlag, long FKPartyID, char PartyFlag, string MachineName, byte[] AttachedContent, string Subject, string ReciverBCC, bool UpdateSchedule, long ScheduleUniqueID, string ScheduleEMailCC)
        {
            // Sixteen names match sixteen values by position. EMailCC receives ScheduleEMailCC and
            // MachineID receives MachineName.
            string[] strlist = new[] { "FKUserID", "Attachment", "ScheduleID", "EMailID", "Message", "StartDate", "MailFlag", "FKPartyID", "PartyFlag", "MachineID", "AttachedContent", "Subject", "ReciverBCC", "UpdateSchedule", "ScheduleUniqueID", "EMailCC" };
            // StartDate.Date drops the time of day, so a value at 14:30 is sent as 00:00 of the
            // same day.
            object[] strvalue = new object[] { General.objSystemDef.UserID, Attachment, ScheduleID, EMailID, Message, StartDate.Date, MailFlag, FKPartyID, PartyFlag, MachineName, AttachedContent, Subject, ReciverBCC, UpdateSchedule, ScheduleUniqueID, ScheduleEMailCC };

            // The boolean from ExecuteSPReturn is not passed back to the caller.
            GlobalConnection.ExecuteSPReturn("uspMailScheduleForRpt", strlist, strvalue, ConnectionString);
        }

        public void blUpdateScheduleForRpt(long ScheduleID, DateTime StartDate)
        {
            string[] strlist = new[] { "ScheduleID", "StartDate" };
            // As in blMailScheduleForRpt, only the date part of StartDate is sent.
            object[] strvalue = new object[] { ScheduleID, StartDate.Date };

            GlobalConnection.ExecuteSPReturn("uspUpdateMailSMSSchedule", strlist, strvalue, ConnectionString);
        }

        public DataSet blGetReportDataToSchedule(string Prefix, int RecordCount)
        {
            string[] str = new[] { "ScheduleType", "FKUserID", "Prefix", "RecordCount" };
            // ScheduleType is fixed to R here. blGetIntegrationDataToSchedule calls the same
            // procedure with a caller-chosen type, and blGetTranDataToSchedule calls it with T and
            // no Prefix or RecordCount.
            object[] val = new object[] { "R", SystemClass.General.objSystemDef.UserID, Prefix, RecordCount };

            return GlobalConnection.GetDataSet("uspGetDataToSchedule", str, val, ConnectionString);
        }

        public DataSet blGetIntegrationDataToSchedule(string ScheduleType, string Prefix, int RecordCount)
        {
            string[] str = new[] { "ScheduleType", "FKUserID", "Prefix", "RecordCount" };
            object[] val = new object[] { ScheduleType, SystemClass.General.objSystemDef.UserID, Prefix, RecordCount };

            return GlobalConnection.GetDataSet("uspGetDataToSchedule", str, val, ConnectionString);
        }

        public DataSet blGetTranDataToSchedule()
        {
            string[] str = new[] { "ScheduleType", "FKUserID" };
            object[] val = new object[] { "T", SystemClass.General.objSystemDef.UserID };

            return GlobalConnection.GetDataSet("uspGetDataToSchedule", str, val, ConnectionString);
        }

        public void blUpdateNextScheduleDate(long ScheduleID, DateTime StartDate)
        {
            string[] str = new[] { "ScheduleID", "StartDate" };
            // Unlike the report schedule methods, this sends StartDate with its time of day
            // intact.
            object[] val = new object[] { ScheduleID, StartDate };

            GlobalConnection.SetAddData("uspUpdateNextScheduleDate", str, val, ConnectionString);
        }

        /// <summary>
        /// NewStartDate is typed object, so the caller chooses what value goes to the procedure
        /// alongside ScheduleID and StartDate.
        /// </summary>
        public void blUpdateNextScheduleDate(long ScheduleID, DateTime StartDate, object NewStartDate)
        {
            string[] str = new[] { "ScheduleID", "StartDate", "NewStartDate" };
            object[] val = new object[] { ScheduleID, StartDate, NewStartDate };

            GlobalConnection.SetAddData("uspUpdateNextScheduleDate", str, val, ConnectionString);
        }

        public void blDeleteGlobalDtl(long ScheduleID)
        {
            string[] str = new[] { "ScheduleID" };
            object[] val = new object[] { ScheduleID };

            GlobalConnection.ExecuteSP("uspDeleteGlobalDtl", str, val, ConnectionString);
        }

        public void blCancelUpdateStatus(string StrMailSchedule, string StrSMSSchedule)
        {
            bool strchk = false;
            try
            {
                string[] str = new[] { "StrMailSchedule", "StrSMSSchedule" };
                object[] val = new object[] { StrMailSchedule, StrSMSSchedule };

                strchk = GlobalConnection.ExecuteSPReturn("uspMailCancelStatusUpdate", str, val, ConnectionString);
            }
            catch
            {
                strchk = false;
            }
        }

        public DataSet blGetEmailListForAll()
        {
            return GlobalConnection.GetDataSet("uspGetAllMailIds", ConnectionString);
        }

        public DataSet blGetDataToSchedule(char ScheduleRpt, char ScheduleFor, string Prefix, int RecordCount)
        {
            DataSet SchedDataset = null;
            // Created before the branches, although only the F branch uses it.
            BL.Main.blGeneral objGen = new BL.Main.blGeneral();

            if (ScheduleRpt == 'R')
            {
                SchedDataset = blGetReportDataToSchedule(Prefix, RecordCount);
            }
            else if (ScheduleRpt == 'F')
            {
                // Passes the table name, three column names and the filter
                // Isnull(FormType,'T')='T' to blList. Because of the Isnull, rows with a null
                // FormType count as T.
                SchedDataset = objGen.blList("tblDynamicForm_Mas", "PkFormID", "AttrFormName", "FormType", "Isnull(FormType,'T')='T'", false);
            }
            else if (ScheduleRpt == 'I')
            {
                // Builds this list locally with no database call. Columns added by name only
                // default to string, so an ID such as -1 is stored as the text "-1".
                SchedDataset = new DataSet();
                DataTable dt = new DataTable();
                dt.Columns.Add("PKFormID");
                dt.Columns.Add("FormDesc");
                dt.Columns.Add("Col1");
                // Rows are grouped by integration, not sorted by ID, and the IDs are not
                // contiguous (-9 is followed by -64). A new entry needs an ID that no row here
                // already uses.
                dt.Rows.Add(-1, "PHARMARACK (Export Firm)", "");
                dt.Rows.Add(-2, "PHARMARACK (Export Invoices)", "");
                dt.Rows.Add(-3, "PHARMARACK (Export Product)", "");
                dt.Rows.Add(-4, "PHARMARACK (Export Sales Man)", "");
                dt.Rows.Add(-5, "PHARMARACK (Export Scheme)", "");
                dt.Rows.Add(-6, "PHARMARACK (Export Stock)", "");
                dt.Rows.Add(-7, "PHARMARACK (Export Party)", "");
                dt.Rows.Add(-8, "PHARMARACK (Export Outstanding)", "");
                dt.Rows.Add(-9, "PHARMARACK (Import Order)", "");
                dt.Rows.Add(-64, "PHARMARACK (Update Order Status)", "");
                dt.Rows.Add(-65, "PHARMARACK (Stock And Sales Data)", "");
                dt.Rows.Add(-66, "PHARMARACK (Import Return)", "");
                dt.Rows.Add(-67, "PHARMARACK (Upload Credit Note)", "");
                dt.Rows.Add(-68, "PHARMARACK (Sales Register)", "");
                dt.Rows.Add(-69, "PHARMARACK (Pincode wise Sales)", "");
                dt.Rows.Add(-70, "PHARMARACK (Export Batch)", "");
                dt.Rows.Add(-71, "PHARMARACK (Export Delivery Details)", "");
                dt.Rows.Add(-72, "PHARMARACK (Update Delivery Status)", "");
                dt.Rows.Add(-74, "PHARMARACK (Upload Settings)", "");
                dt.Rows.Add(-75, "PHARMARACK (Export Purchase Order)", "");
                dt.Rows.Add(-76, "PHARMARACK (Update Upload Date)", "");
                dt.Rows.Add(-77, "PHARMARACK (Export Purchase Return)", "");

                dt.Rows.Add(-10, "IMS (Export Data CSV)", "");
                dt.Rows.Add(-11, "IMS (Export Product)-JSON", "");
                dt.Rows.Add(-58, "IMS (Export Customer)-JSON", "");
                dt.Rows.Add(-59, "IMS (Export Sales)-JSON", "");
                dt.Rows.Add(-60, "IMS (Export Price)-JSON", "");
                dt.Rows.Add(-61, "IMS (Export Sales & Stock)-JSON", "");

                dt.Rows.Add(-12, "AWACS DDP (Export Data)", "");

                dt.Rows.Add(-13, "iOrder (Upload Product For UPC)", "");
                dt.Rows.Add(-15, "iOrder (Upload Customer)", "");
                dt.Rows.Add(-18, "iOrder (Upload Scheme List)", "");
                dt.Rows.Add(-19, "iOrder (Upload Stock)", "");
                dt.Rows.Add(-20, "iOrder (Upload Referby)", "");
                dt.Rows.Add(-21, "iOrder (Upload Customer Outstanding)", "");
                dt.Rows.Add(-22, "iOrder (Upload Sales Invoice)", "");
                dt.Rows.Add(-23, "iOrder (Download Purchase Invoice)", "");
                dt.Rows.Add(-24, "iOrder (Upload Purchase Order)", "");
                dt.Rows.Add(-25, "iOrder (Download Sales Order)", "");
                dt.Rows.Add(-26, "iOrder (Upload Delivery Status)", "");

                dt.Rows.Add(-30, "SmartStockist (Upload Customer)", "");
                dt.Rows.Add(-31, "SmartStockist (Upload Products)", "");
                dt.Rows.Add(-32, "SmartStockist (Upload Stock)", "");
                dt.Rows.Add(-33, "SmartStockist (Upload Stock Batch Wise)", "");
                dt.Rows.Add(-34, "SmartStockist (Upload Scheme Offers)", "");
                dt.Rows.Add(-35, "SmartStockist (Upload Outstanding)", "");
                dt.Rows.Add(-36, "SmartStockist (Upload Salesmen)", "");
                dt.Rows.Add(-37, "SmartStockist (Upload Invoices)", "");
                dt.Rows.Add(-38, "SmartStockist (Upload Prices)", "");
                dt.Rows.Add(-39, "SmartStockist (Download Sales Order)", "");
                dt.Rows.Add(-40, "SmartStockist (Upload Order Status)", "");

                dt.Rows.Add(-41, "OrderGenie (Upload Customer)", "");
                dt.Rows.Add(-42, "OrderGenie (Upload Salesmen)", "");
                dt.Rows.Add(-43, "OrderGenie (Upload Products)", "");
                dt.Rows.Add(-44, "OrderGenie (Upload Stock)", "");
                dt.Rows.Add(-45, "OrderGenie (Upload Outstanding)", "");
                dt.Rows.Add(-46, "OrderGenie (Upload Invoices)", "");
                dt.Rows.Add(-47, "OrderGenie (Upload Delivery)", "");
                dt.Rows.Add(-48, "OrderGenie (Upload Payment)", "");
                dt.Rows.Add(-49, "OrderGenie (Download Sales Order)", "");
                dt.Rows.Add(-50, "OrderGenie (Upload Order Status)", "");

                dt.Rows.Add(-51, "Capillary (Upload Sale)", "");
                dt.Rows.Add(-52, "Capillary (Upload Return)", "");

                dt.Rows.Add(-53, "Retailio (Upload Products)", "");
                dt.Rows.Add(-54, "Retailio (Upload Customer)", "");
                dt.Rows.Add(-55, "Retailio (Upload Outstanding)", "");
                dt.Rows.Add(-56, "Retailio (Download Sales Order)", "");
                dt.Rows.Add(-57, "Retailio (Upload Order Status)", "");
                dt.Rows.Add(-62, "Retailio (Export Delivery Status)", "");

                dt.Rows.Add(-63, "Pharamarack-FENROTOR (Upload Sale)", "");

                // AcceptChanges marks every added row Unchanged, so later change tracking does not
                // treat these rows as new.
                dt.AcceptChanges();
                SchedDataset.Tables.Add(dt);

            }
            else
            {
                SchedDataset = blGetTranDataToSchedule();
                // Appends one row whose five values fill the first five columns by position.
                // Tables[0] must have at least five columns whose types accept these values. The
                // row stays in the Added state because AcceptChanges is not called on it.
                SchedDataset.Tables[0].Rows.Add(205, "Customer Master", "Trekker07.Sale.CustomerMaster", "", "M:");
            }


            // The outer test lets only R and the fallback branch through, and the inner test
            // narrows that to R with ScheduleFor S.
            if (ScheduleRpt != 'F' && ScheduleRpt != 'I')
            {
                if (ScheduleRpt == 'R' && ScheduleFor == 'S')
                {
                    // Refetches the report list with an empty Prefix and a RecordCount of 0,
                    // regardless of the values the caller passed.
                    DataSet ds = blGetReportDataToSchedule("", 0);
                    // Clone copies only the schema, giving an empty table with the same columns to
                    // receive the chosen rows.
                    DataTable dttable = ds.Tables[0].Clone();
                    // Select returns an empty array when no row matches, so dr1[0] throws
                    // IndexOutOfRangeException if 6803 is absent. The same applies to 6711 below.
                    var dr1 = ds.Tables[0].Select("PKFormID='6803'");
                    // ItemArray copies the values because a DataRow cannot belong to two tables.
                    dttable.Rows.Add(dr1[0].ItemArray);
                    var dr2 = ds.Tables[0].Select("PKFormID='6711'");
                    dttable.Rows.Add(dr2[0].ItemArray);
                    // The result fetched earlier is dropped, and the caller receives only these
                    // two rows, in the order 6803 then 6711.
                    SchedDataset = new DataSet();
                    SchedDataset.Tables.Add(dttable);
                }
            }

            return SchedDataset;
        }

    }
}
