/*
 * Validates and looks up advance bookings of accommodation on top of the shared master-record base
 * class. The constructors call SetDefaults, which creates two typed datasets and points the base
 * list and edit datasets at them, then sets the procedure, table and column names. blValidData
 * reads only the first row of the edit dataset. It collects required-field errors, then checks the
 * date order, then asks the database for an existing booking. blDataGet fills the list dataset for
 * a date range.
 */
using System;
using System.Data;
using SystemClass;
using BrironexDataControls.DataSets;
using GeneralClass;

namespace BL.CommonUI
{
    class blAdvanceBooking : BL.Main.blMaster
    {
        /// <summary>
        /// dsAdvBookingList holds list results and dsAdvBooking holds the record being edited; the
        /// base fields dsMasterList and dsMaster refer to these same objects.
        /// </summary>
        public dsAdvBooking dsAdvBookingList;
        public dsAdvBooking dsAdvBooking;
        public blAdvanceBooking()
        {
            SetDefaults();
        }
        public blAdvanceBooking(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            dsAdvBookingList = new dsAdvBooking();
            dsMasterList = dsAdvBookingList;

            dsAdvBooking = new dsAdvBooking();
            dsMaster = dsAdvBooking;

            base.dsMaster.ExtendedProperties["Tag"] = 6821;

            GetDataSP = "uspAdvanceBookingGetAll";
            GetDataForListSP = "uspAdvanceBookingGetAll";
            SaveDataSP = "uspAdvanceBookingAddUpd";
            DeleteDataSP = "uspAdvanceBookingDelete";
            TranTableName = "tblAdvBooking";
            UniqueColumn = "FKAccomTypeID";
            UniqueColumn1 = "FKAccomID";
            PKIDColumn = "PKAdvBookingID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspAdvanceBookingUniqueGet";
        }

        /// <summary>
        /// Returns the collected messages, and an empty dsMessage means the row passed. Any
        /// required-field failure drops Flag to 0, so the date-order and database checks only run
        /// on complete input.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int Flag = 1;

            // An unset date shows up here as DateTime.MinValue.
            if (dsAdvBooking.AdvBooking[0].BookingDate == DateTime.MinValue)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("BookingDt"), "Booking Date");
                Flag = 0;
            }

            // Either an accommodation type or a specific accommodation is enough; the error fires
            // only when both IDs are 0.
            if (dsAdvBooking.AdvBooking[0].FKAccomTypeID == 0 && dsAdvBooking.AdvBooking[0].FKAccomID == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("AccomTypeORAccom"), "Accom Type OR Accom");
                Flag = 0;
            }

            if (dsAdvBooking.AdvBooking[0].FromDate == DateTime.MinValue)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("FromDt"), "From Date");
                Flag = 0;
            }

            if (dsAdvBooking.AdvBooking[0].FromTime.Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("FromTime"), "From Time");
                Flag = 0;
            }

            if (dsAdvBooking.AdvBooking[0].Reference.Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("EmpRefName"), "Reference");
                Flag = 0;
            }

            if (Flag == 1)
            {
                // ToDate is optional, and an unset MinValue skips the order check. For example,
                // From 10th and To 8th gives the NtLessThan error, while a blank To Date passes.
                if (dsAdvBooking.AdvBooking[0].ToDate.Date != DateTime.MinValue)
                {
                    if (dsAdvBooking.AdvBooking[0].ToDate < dsAdvBooking.AdvBooking[0].FromDate)
                    {
                        blSetErrorMessage(dsMessages, GlobalError.GetMessage("NtLessThan", "To Date", "From Date"), "Advance Booking");
                        Flag = 0;
                    }
                }
            }

            // The database lookup runs only when a specific accommodation is chosen, not for a
            // booking by type alone. It is the last check, so it does not need to clear Flag.
            if (Flag == 1 && dsAdvBooking.AdvBooking[0].FKAccomID != 0)
            {
                if (blIsAccommodationExist())
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("AlreadyBooking"), "Advance Booking");
                }
            }
            return dsMessages;
        }

        /// <summary>
        /// Sends the accommodation, the dates and the current PKID to
        /// uspIsAdvanceBookingEntryExist; any row in the first returned table counts as an existing
        /// booking.
        /// </summary>
        private bool blIsAccommodationExist()
        {
            drAdvBooking dr = dsAdvBooking.AdvBooking[0];
            object ToDate = dr.ToDate;
            DataSet dsTemp = new DataSet();
            string[] ParaNames = { "AccomID", "FromDate", "ToDate", "PKID" };
            // An unset ToDate is sent as null rather than MinValue, so the procedure gets no end
            // date.
            object[] ParaValues = { dr.FKAccomID, dr.FromDate, GeneralClass.BrironexConvert.ToDateTime(dr.ToDate) <= DateTime.MinValue ? null : ToDate, dr.PKID };
            dsTemp = SystemClass.GlobalConnection.GetDataSet("uspIsAdvanceBookingEntryExist", ParaNames, ParaValues, ConnectionString);
            return (dsTemp.Tables[0].Rows.Count > 0);
        }

        /// <summary>
        /// Fills dsAdvBookingList, which is also the base dsMasterList, with bookings for the given
        /// dates and returns the DataSet from GetDataSet.
        /// </summary>
        public DataSet blDataGet(DateTime FromDate, DateTime ToDate)
        {
            string[] ParaNames = { "FromDate", "ToDate" };
            object[] ParaValues = { FromDate, ToDate };
            return SystemClass.GlobalConnection.GetDataSet(dsAdvBookingList, "uspAdvanceBookingGet", ParaNames, ParaValues, ConnectionString);
        }
    }
}
