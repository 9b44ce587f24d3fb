/*
 * Turns imported price-list and CSV data into table rows and writes table rows back out as
 * comma-separated text. AddDataToArray copies one source row into an output array. A mapping table
 * gives it the source position, target position and column format of each field. Along the way it
 * rewrites date columns into an eight-character day, month and year string, and flag columns into
 * "True" or "False". GetShortDate, GetLongDate and GetMonthNo are the date helpers it shares. The
 * two price-list readers fill the "PriceList" table from a text stream or from an already loaded
 * DataSet, and CreateCSVFromDataSet writes every table of a DataSet back to lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Linq.Expressions;
using System.IO;
using GeneralClass;
using SystemClass;
using System.Data.OleDb;
using System.Transactions;
using System.Net.Mail;
using System.Text.RegularExpressions;
using BrironexDataControls;
using System.Globalization;

namespace BL.Main
{
    internal partial class blGeneral:blBase
    {
        #region Update CSVF1
        /// <summary>
        /// Fills DataRowArray for one record of type LineType. Each mapping row in
        /// dsCSVFormat.Tables[1] with that LineID gives a source index (MapFieldID) into
        /// DataRowArrayFormat and a target index (SwilFieldID) into DataRowArray. Converted values
        /// are written back into DataRowArrayFormat before being copied, so the caller's source
        /// array is changed as well. The drLineDef argument is replaced at once, so whatever the
        /// caller passes is never read.
        /// </summary>
        private void AddDataToArray(DataSet dsCSVFormat, string[] DataRowArrayFormat, ref string[] DataRowArray, char LineType, DataRow[] drLineDef)
        {
            // Slot 0 always carries the record type. Mapping rows named "Type Of Record" are
            // skipped below, so the source row never supplies that field.
            DataRowArray[0] = BrironexConvert.ToString(LineType);
            // LineType is compared as a quoted string. When no mapping row has this LineID, only
            // slot 0 is set.
            drLineDef = dsCSVFormat.Tables[1].Select("LineID='" + LineType + "'");
            if (drLineDef.Length > 0)
            {
                // For each mapping row a second Select on LineID and SwilFieldID is run, and only
                // its first match is used. If two mapping rows share a SwilFieldID, both passes
                // therefore apply the first row's settings.
                foreach (DataRow dr in drLineDef)
                {
                    DataRow[] drCSVColumnData = dsCSVFormat.Tables[1].Select("LineID='" + LineType + "'And SwilFieldID=" + dr["SwilFieldID"]);
                    if (drCSVColumnData.Length > 0)
                    {
                        // Both positions are used directly as array indexes. A position outside
                        // either array throws IndexOutOfRangeException, which is not caught here
                        // and reaches the caller.
                        int SwilColumnPosition = BrironexConvert.ToInt16(drCSVColumnData[0]["SwilFieldID"]);
                        int MapColumnPosition = BrironexConvert.ToInt16(drCSVColumnData[0]["MapFieldID"]);
                        string SwilColumnFormat = BrironexConvert.ToString(drCSVColumnData[0]["ColFormat"]);
                        string SwilColumnName = BrironexConvert.ToString(drCSVColumnData[0]["SwilField"]);
                        // "UNUSED" is matched in any letter case, but "Type Of Record" only in
                        // exactly this case.
                        if (SwilColumnName.ToUpper() != "UNUSED" && SwilColumnName != "Type Of Record")
                        {
                            // The source element must not be null, because Trim is called on it.
                            // The trimmed copy is used only for conversion, so a field that is not
                            // converted is copied untrimmed at the end.
                            string DataToFormat = DataRowArrayFormat[MapColumnPosition].Trim();

                            // A field with no ColFormat, or a blank value, skips all conversion
                            // and is copied as read.
                            if (SwilColumnFormat.Length > 0 && !String.IsNullOrWhiteSpace(DataToFormat))
                            {
                                //Date will come in DataColumn like 2013/12/30 12:00:00 AM.here need to remove the time part
                                if (DataToFormat.Contains(":"))
                                {
                                    // Only the exact text " 12:00:00 AM" is removed, so
                                    // "2013/12/30 12:00:00 AM" becomes "2013/12/30". Any other
                                    // time of day stays in the value.
                                    DataToFormat = DataToFormat.Replace(" 12:00:00 AM", "");
                                }

                                //checked the different column format
                                if ((SwilColumnFormat.Contains("DD") || SwilColumnFormat.Contains("MM") || SwilColumnFormat.Contains("YY")) && DataToFormat.Length < SwilColumnFormat.Trim().Length
                                    && !(DataToFormat.Split('/', '-', '.').Length == 3 && (SwilColumnFormat == "DD/MMM/YYYY" || SwilColumnFormat == "DD/MM/YYYY" || SwilColumnFormat == "MM-DD-YYYY" || SwilColumnFormat == "DD-MM-YYYY" || (SwilColumnFormat == "M/DD/YYYY" && DataToFormat.Split('/').Length == 3))))
                                {
                                    // A date value shorter than its format pattern is blanked,
                                    // unless it has three separated parts under a format that
                                    // splits on separators, such as "1/2/2013" under "DD/MM/YYYY".
                                    // A blanked value is not converted, and the raw source value
                                    // is copied to the output unchanged.
                                    DataToFormat = "";
                                }
                                // A value blanked by the check above skips conversion, so its raw
                                // source text reaches the output.
                                if (!String.IsNullOrWhiteSpace(DataToFormat))
                                {
                                    // Formats are matched case-sensitively. "Date" columns named
                                    // Expiry Date or Mfg. Date go through GetShortDate, which also
                                    // accepts month-and-year values and fills in day 01.
                                    if (SwilColumnFormat == "Date" && (SwilColumnName.ToUpper() == "EXPIRY DATE" || SwilColumnName.ToUpper() == "MFG. DATE"))
                                    {
                                        DataRowArrayFormat[MapColumnPosition] = GetShortDate(DataToFormat);
                                    }
                                    else if (SwilColumnFormat == "Date")
                                    {
                                        // Every other "Date" column must hold a full day, month
                                        // and year, and is handled by GetLongDate.
                                        DataRowArrayFormat[MapColumnPosition] = GetLongDate(DataToFormat);
                                    }
                                    else if (SwilColumnFormat == "MMDDYYYY")
                                    {
                                        // Values shorter than eight characters were blanked
                                        // earlier, so these substrings stay in range. For example,
                                        // "12302013" becomes "30122013".
                                        string day = DataToFormat.Substring(2, 2); //Cut two DD from Field
                                        string month = DataToFormat.Substring(0, 2); //Cut two MM from Field
                                        string year1 = DataToFormat.Substring(4, 4); //Cut four YYYY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "DDMMYY")
                                    {
                                        // For example, "301213" becomes "30122013". The century is
                                        // always taken as 20.
                                        string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                        string month = DataToFormat.Substring(2, 2); //Cut two MM from Field
                                        string year1 = "20" + DataToFormat.Substring(4, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "MMDDYY")
                                    {
                                        // For example, "123013" gives day "30", month "12" and
                                        // year "2013", so the result is "30122013".
                                        string day = DataToFormat.Substring(2, 2); //Cut two DD from Field
                                        string month = DataToFormat.Substring(0, 2); //Cut two MM from Field
                                        string year1 = "20" + DataToFormat.Substring(4, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "MMYYYY")
                                    {
                                        // For example, "122013" becomes "01122013".
                                        string day = "01"; //First day of month
                                        string month = DataToFormat.Substring(0, 2); //Cut two MM from Field
                                        string year1 = DataToFormat.Substring(2, 4); //Cut four YYYY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "DDMMMYYYY")
                                    {
                                        // For example, "30DEC2013" becomes "30122013". An unknown
                                        // month abbreviation is turned into "01" by GetMonthNo.
                                        string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                        string month = GetMonthNo(DataToFormat.Substring(2, 3)); //Cut three MMM from Field
                                        string year1 = DataToFormat.Substring(5, 4); //Cut four YYYY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "DDMMMYY")
                                    {
                                        // For example, "30Dec13" becomes "30122013".
                                        string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                        string month = GetMonthNo(DataToFormat.Substring(2, 3)); //Cut three MMM from Field
                                        string year1 = "20" + DataToFormat.Substring(5, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "DD/MMM/YYYY")
                                    {
                                        // The separator is tried in the order '/', '-', '.'. Short
                                        // values such as "1-Dec-13" escape the blanking rule
                                        // because they have three parts. They give day "01", month
                                        // "12" and year "2013", so the result is "01122013".
                                        string[] dd = DataToFormat.Split('/');
                                        if (dd.Length < 3)
                                        {
                                            dd = DataToFormat.Split('-');
                                        }
                                        if (dd.Length < 3)
                                        {
                                            dd = DataToFormat.Split('.');
                                        }

                                        if (dd.Length == 3)
                                        {
                                            string day = dd[0];
                                            string mon = dd[1];
                                            string year = dd[2];
                                            if (day.Length == 1)
                                            {
                                                day = "0" + day;
                                            }

                                            if (year.Length == 2)
                                            {
                                                year = "20" + year;
                                            }

                                            mon = GetMonthNo(mon);
                                            DataRowArrayFormat[MapColumnPosition] = day + mon + year;
                                        }
                                        else
                                        {
                                            // Values without three parts are read at fixed
                                            // positions with one separator character between the
                                            // parts. For example, "30 Dec 2013" becomes
                                            // "30122013", and a value of nine characters or fewer
                                            // takes a two-digit year with the prefix 20.
                                            string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                            string month = GetMonthNo(DataToFormat.Substring(3, 3)); //Cut three MMM from Field
                                            string yrr;
                                            if (DataToFormat.Length > 9)
                                            {
                                                yrr = DataToFormat.Substring(7, 4);
                                            }
                                            else
                                            {
                                                yrr = "20" + DataToFormat.Substring(7, 2);
                                            }
                                            DataRowArrayFormat[MapColumnPosition] = day + month + yrr;
                                        }
                                    }
                                    else if (SwilColumnFormat == "DD/MMM/YY")
                                    {
                                        // For example, "30/Dec/13" becomes "30122013". The format
                                        // is nine characters long, so shorter values never reach
                                        // this code.
                                        string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                        string month = GetMonthNo(DataToFormat.Substring(3, 3)); //Cut three MMM from Field
                                        string year1 = "20" + DataToFormat.Substring(7, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "DD.MMM.YY")
                                    {
                                        // The same fixed positions as the "DD/MMM/YY" case, for
                                        // dot-separated values such as "30.Dec.13".
                                        string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                        string month = GetMonthNo(DataToFormat.Substring(3, 3)); //Cut three MMM from Field
                                        string year1 = "20" + DataToFormat.Substring(7, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "DD/MM/YYYY")
                                    {
                                        // Separators are tried in the same order as above. For
                                        // example, "1/2/13" pads both parts and widens the year,
                                        // giving "01022013".
                                        string[] dd = DataToFormat.Split('/');
                                        if (dd.Length < 3)
                                        {
                                            dd = DataToFormat.Split('-');
                                        }
                                        if (dd.Length < 3)
                                        {
                                            dd = DataToFormat.Split('.');
                                        }

                                        if (dd.Length == 3)
                                        {
                                            string day = dd[0];
                                            string mon = dd[1];
                                            string year = dd[2];
                                            if (day.Length == 1)
                                            {
                                                day = "0" + day;
                                            }
                                            if (mon.Length == 1)
                                            {
                                                mon = "0" + mon;
                                            }
                                            if (year.Length == 2)
                                            {
                                                year = "20" + year;
                                            }
                                            DataRowArrayFormat[MapColumnPosition] = day + mon + year;
                                        }
                                        else
                                        {
                                            // Values with no recognised separator are cut at fixed
                                            // positions. For example, "30 12 2013" becomes
                                            // "30122013".
                                            string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                            string month = DataToFormat.Substring(3, 2); //Cut two MM from Field
                                            string year1;
                                            if (DataToFormat.Length > 8)
                                            {
                                                year1 = DataToFormat.Substring(6, 4);
                                            }
                                            else
                                            {
                                                year1 = "20" + DataToFormat.Substring(6, 2);
                                            }

                                            DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                        }
                                    }
                                    else if (SwilColumnFormat == "MM-DD-YYYY")
                                    {
                                        // The first part holds the month and the second the day,
                                        // although they are stored in the variables named day and
                                        // mon. Output order mon + day therefore puts the real day
                                        // first. For example, "12-30-2013" becomes "30122013", and
                                        // "1-5-13" becomes "05012013".
                                        string[] dd = DataToFormat.Split('/');
                                        if (dd.Length < 3)
                                        {
                                            dd = DataToFormat.Split('-');
                                        }
                                        if (dd.Length < 3)
                                        {
                                            dd = DataToFormat.Split('.');
                                        }
                                        if (dd.Length == 3)
                                        {
                                            string day = dd[0];
                                            string mon = dd[1];
                                            string year = dd[2];
                                            if (mon.Length == 1)
                                            {
                                                mon = "0" + mon;
                                            }
                                            if (day.Length == 1)
                                            {
                                                day = "0" + day;
                                            }
                                            if (year.Length == 2)
                                            {
                                                year = "20" + year;
                                            }
                                            DataRowArrayFormat[MapColumnPosition] = mon + day + year;
                                        }
                                        else
                                        {
                                            // For example, "12 30 2013" becomes "30122013".
                                            string day = DataToFormat.Substring(3, 2); //Cut two DD from Field
                                            string month = DataToFormat.Substring(0, 2); //Cut two MM from Field
                                            string year1 = DataToFormat.Substring(6, 4); //Cut four YYYY from Field
                                            DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                        }
                                    }
                                    else if (SwilColumnFormat == "DD-MM-YYYY")
                                    {
                                        // For example, "5-1-13" becomes "05012013".
                                        string[] dd = DataToFormat.Split('/');
                                        if (dd.Length < 3)
                                        {
                                            dd = DataToFormat.Split('-');
                                        }
                                        if (dd.Length < 3)
                                        {
                                            dd = DataToFormat.Split('.');
                                        }
                                        if (dd.Length == 3)
                                        {
                                            string day = dd[0];
                                            string mon = dd[1];
                                            string year = dd[2];

                                            if (day.Length == 1)
                                            {
                                                day = "0" + day;
                                            }
                                            if (mon.Length == 1)
                                            {
                                                mon = "0" + mon;
                                            }
                                            if (year.Length == 2)
                                            {
                                                year = "20" + year;
                                            }
                                            DataRowArrayFormat[MapColumnPosition] = day + mon + year;
                                        }
                                        else
                                        {
                                            string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                            string month = DataToFormat.Substring(3, 2); //Cut two MM from Field
                                            string year1 = DataToFormat.Substring(6, 4); //Cut four YYYY from Field
                                            DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                        }
                                    }
                                    else if (SwilColumnFormat == "MM/YYYY")
                                    {
                                        // For example, "12/2013" becomes "01122013".
                                        string day = "01"; //First day of month
                                        string month = DataToFormat.Substring(0, 2); //Cut two MM from Field
                                        string year1 = DataToFormat.Substring(3, 4); //Cut four YYYY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "YY-MON")
                                    {
                                        // For example, "13-Dec" becomes "01122013".
                                        string day = "01"; //First day of month
                                        string month = GetMonthNo(DataToFormat.Substring(3, 3)); //Cut three MMM from Field
                                        string year1 = "20" + DataToFormat.Substring(0, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "MM/YY")
                                    {
                                        // For example, "12/13" becomes "01122013".
                                        string day = "01"; //First day of month
                                        string month = DataToFormat.Substring(0, 2); //Cut two MM from Field
                                        string year1 = "20" + DataToFormat.Substring(3, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "MON-YY")
                                    {
                                        // For example, "Dec-13" becomes "01122013".
                                        string day = "01"; //First day of month
                                        string month = GetMonthNo(DataToFormat.Substring(0, 3)); //Cut three MMM from Field
                                        string year1 = "20" + DataToFormat.Substring(4, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "DD-MON-YYYY")
                                    {
                                        // For example, "30-Dec-2013" becomes "30122013".
                                        string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                        string month = GetMonthNo(DataToFormat.Substring(3, 3)); //Cut three MMM from Field
                                        string year1 = DataToFormat.Substring(7, 4); //Cut four YYYY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "YYYYMMDD")
                                    {
                                        // For example, "20131230" becomes "30122013".
                                        string day = DataToFormat.Substring(6, 2); //Cut two DD from Field
                                        string month = DataToFormat.Substring(4, 2); //Cut two MM from Field
                                        string year1 = DataToFormat.Substring(0, 4); //Cut four YYYY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "DD-MON-YY")
                                    {
                                        // For example, "30-Dec-13" becomes "30122013".
                                        string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                        string month = GetMonthNo(DataToFormat.Substring(3, 3)); //Cut three MMM from Field
                                        string year1 = "20" + DataToFormat.Substring(7, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "DD/MM/YY")
                                    {
                                        // For example, "30/12/13" becomes "30122013".
                                        string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                        string month = DataToFormat.Substring(3, 2); //Cut two MM from Field
                                        string year1 = "20" + DataToFormat.Substring(6, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "DD.MM.YY")
                                    {
                                        // For example, "30.12.13" becomes "30122013".
                                        string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                        string month = DataToFormat.Substring(3, 2); //Cut two MM from Field
                                        string year1 = "20" + DataToFormat.Substring(6, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "YYYY/MM/DD")
                                    {
                                        // The separator character is not checked, only skipped by
                                        // position. For example, "2013/12/30" becomes "30122013".
                                        string day = DataToFormat.Substring(8, 2); //Cut two DD from Field
                                        string month = DataToFormat.Substring(5, 2); //Cut two MM from Field
                                        string year1 = DataToFormat.Substring(0, 4); //Cut four YYYY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "YYYY.MM.DD")
                                    {
                                        // Same positions as the slash form, for example
                                        // "2013.12.30".
                                        string day = DataToFormat.Substring(8, 2); //Cut two DD from Field
                                        string month = DataToFormat.Substring(5, 2); //Cut two MM from Field
                                        string year1 = DataToFormat.Substring(0, 4); //Cut four YYYY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "YYYY-MM-DD")
                                    {
                                        // Same positions as the slash form, for example
                                        // "2013-12-30".
                                        string day = DataToFormat.Substring(8, 2); //Cut two DD from Field
                                        string month = DataToFormat.Substring(5, 2); //Cut two MM from Field
                                        string year1 = DataToFormat.Substring(0, 4); //Cut four YYYY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "M/DD/YYYY" || SwilColumnFormat == "M/D/YYYY")
                                    {
                                        // The value is split on '/' only. A value with fewer than
                                        // three parts throws IndexOutOfRangeException here. The
                                        // first part holds the month, so output order month + day
                                        // puts the day first. For example, "1/30/2013" becomes
                                        // "30012013". The year is never widened.
                                        string[] dd = DataToFormat.Split('/');
                                        string day = dd[0];
                                        string month = dd[1];
                                        string year = dd[2];
                                        if (day.Length == 1)
                                        {
                                            day = "0" + day;
                                        }
                                        if (month.Length == 1)
                                        {
                                            month = "0" + month;
                                        }
                                        DataRowArrayFormat[MapColumnPosition] = month + day + year;
                                    }

                                    else if (SwilColumnFormat == "DMMYYYY")
                                    {
                                        // Only seven-character values are converted. Any other
                                        // length is passed through unchanged.
                                        if (DataToFormat.Length == 7)
                                        {
                                            // For example, "5122013" gets a leading zero on the
                                            // day and becomes "05122013".
                                            string day = '0' + DataToFormat.Substring(0, 1);
                                            string mon = DataToFormat.Substring(1, 2);
                                            string year1 = DataToFormat.Substring(3, 4);

                                            DataRowArrayFormat[MapColumnPosition] = day + mon + year1;
                                        }
                                    }

                                    else if (SwilColumnFormat == "MMYY")
                                    {
                                        // For example, "1213" becomes "01122013".
                                        string day = "01"; //First day of month
                                        string month = DataToFormat.Substring(0, 2); //Cut two MM from Field
                                        string year1 = "20" + DataToFormat.Substring(2, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "YYYY-MON")
                                    {
                                        // The variable named month receives the four-digit year
                                        // and year1 receives the month number. The result is still
                                        // day, month, year: "2013-Dec" becomes "01122013".
                                        string day = "01"; //First day of month
                                        string month = DataToFormat.Substring(0, 4); //Cut four YYYY from Field
                                        string year1 = GetMonthNo(DataToFormat.Substring(5, 3));
                                        DataRowArrayFormat[MapColumnPosition] = day + year1 + month;
                                    }
                                    else if (SwilColumnFormat == "DD-MM-YY")
                                    {
                                        // For example, "30-12-13" becomes "30122013".
                                        string day = DataToFormat.Substring(0, 2); //Cut two DD from Field
                                        string month = DataToFormat.Substring(3, 2); //Cut two MM from Field
                                        string year1 = "20" + DataToFormat.Substring(6, 2); //Cut two YY from Field
                                        DataRowArrayFormat[MapColumnPosition] = day + month + year1;
                                    }
                                    else if (SwilColumnFormat == "0/1")
                                    {
                                        // Only the exact value "1" gives "True". Any other
                                        // non-blank text, such as "0" or "Y", gives "False".
                                        if (DataToFormat.ToUpper() == "1")
                                        {
                                            DataRowArrayFormat[MapColumnPosition] = "True";
                                        }
                                        else
                                        {
                                            DataRowArrayFormat[MapColumnPosition] = "False";
                                        }
                                    }
                                    else if (SwilColumnFormat == "Yes/No")
                                    {
                                        // "YES" is matched in any letter case. Every other
                                        // non-blank value gives "False".
                                        if (DataToFormat.ToUpper() == "YES")
                                        {
                                            DataRowArrayFormat[MapColumnPosition] = "True";
                                        }
                                        else
                                        {
                                            DataRowArrayFormat[MapColumnPosition] = "False";
                                        }
                                    }
                                }
                            }
                            // The value copied is whatever DataRowArrayFormat now holds at the
                            // source index: the converted text, or the original text when no rule
                            // applied.
                            DataRowArray[SwilColumnPosition] = BrironexConvert.ToString(DataRowArrayFormat[MapColumnPosition]);
                        }
                    }
                }
            }
        }

        #endregion

        #region Common
        /// <summary>
        /// Reads the stream one line at a time and adds one "PriceList" row per line. Reading stops
        /// at the first blank or whitespace-only line, or at the end of the stream, where ReadLine
        /// returns null. A line whose fields a column rejects is removed again and noted in
        /// ErrorLog. Any other failure is logged and rethrown.
        /// </summary>
        public void CreateDataSetFromPriceList(StreamReader sr, DataSet dsCSV, ref string ErrorLog)
        {
            try
            {
                string HeaderDescLine = "";
                DataRow drAddData = null;
                HeaderDescLine = sr.ReadLine();
                // Lines whose first field starts with "T" are padded to this many fields, so every
                // index read below exists. Other lines are not padded; if they have fewer than
                // eight fields, the indexing throws and the row-level handler removes the row.
                int ItemLength = 32;

                string tmpStr = "";

                // Regular expression for quoted values
                Regex r = new Regex("\\\"(.*?)\\\"");

                // A 1-based count of the lines handled, quoted in error messages as the row
                // number. It advances only while the "PriceList" table exists.
                int j = 1;
                while (!String.IsNullOrWhiteSpace(HeaderDescLine))
                {
                    //split the string with , regex
                    HeaderDescLine = r.Replace(HeaderDescLine, m => m.Value.Replace(',', 'Ê'));
                    var split = HeaderDescLine.Split(',');
                    split = split.Select(x => x.Replace('Ê', ',')).ToArray();
                    split = split.Select(x => x.Replace("\"", "")).ToArray();

                    // An empty first field is not treated as an item tag.
                    if (split.Length >= 1 && split[0].Trim().StartsWith("T")) //if tag is item then
                    {
                        // Array.Resize fills the new slots with null. The next step turns them
                        // into empty strings, so the length checks below see "".
                        int cnt = split.Length;
                        if (cnt < ItemLength)
                        {
                            Array.Resize(ref split, ItemLength);
                            //Replace Null with empty string in Array
                            split = split.Select(x => (object)x == null ? "" : x).ToArray();
                        }
                    }
                    string suffix = "PriceList";
                    // When dsCSV has no "PriceList" table, the line is read and dropped without
                    // any message.
                    if (dsCSV.Tables.Contains(suffix))
                    {
                        // The row is added to the table before its fields are set, so on failure
                        // the handler must take it out again.
                        drAddData = dsCSV.Tables[suffix].NewRow();
                        dsCSV.Tables[suffix].Rows.Add(drAddData);
                        // This loop runs once per line, because HeaderDescLine is set to "" at its
                        // end.
                        while (HeaderDescLine != "")
                        {
                            try
                            {
                                drAddData["NameToDisplay"] = split[0];
                                drAddData["Batch"] = split[1];
                                drAddData["Color"] = split[2];
                                drAddData["MRP"] = split[3];
                                // Fields 5 to 7 are assigned only when non-empty. A missing value
                                // leaves whatever the column holds by default in a new row.
                                if (split[4] != null) drAddData["Rate"] = split[4];
                                if (BrironexConvert.ToString(split[5]).Length > 0) drAddData["AppliedOn"] = split[5];
                    
                                if (BrironexConvert.ToString(split[6]).Length > 0) drAddData["FromDate"] = split[6];
                                if (BrironexConvert.ToString(split[7]).Length > 0) drAddData["ToDate"] = split[7];                             
                            }

                            catch (Exception er)
                            {
                                // The "Product Not Import:" heading is added only while ErrorLog
                                // does not yet contain it. Each rejected line then adds, for
                                // example, "Widget at Row No.3" and a newline.
                                GlobalError.ErrorHandling(100, er, false, er.Message, "CreateCSVA1");
                                if (!ErrorLog.Contains("Product Not Import"))
                                {
                                    tmpStr = "Product Not Import:\n";
                                }
                                if (BrironexConvert.ToString(drAddData["NameToDisplay"]).Length > 0)
                                {
                                    tmpStr = tmpStr + BrironexConvert.ToString(drAddData["NameToDisplay"]);
                                }
                                tmpStr = tmpStr + " at Row No." + j.ToString() + "\n";
                                // Removes the partly filled row added above, so rejected lines
                                // leave nothing in the table.
                                drAddData.Table.Rows.Remove(drAddData);
                                ErrorLog += tmpStr;
                                tmpStr = "";
                            }
                            // Clearing the line ends the single-pass inner loop. The outer loop
                            // reads the next line itself.
                            HeaderDescLine = "";
                            j = j + 1;
                        }
                    }
                    HeaderDescLine = sr.ReadLine();
                }
            }
            catch (Exception er)
            {
                // Rows added before the failure stay in dsCSV's table, and the exception is
                // rethrown to the caller.
                GlobalError.ErrorHandling(100, er, true, er.Message, "CreateCSVA1");
                dsCSV = null;
                throw er;
            }
        }

        /// <summary>
        /// Copies the first eight columns of each row in dsImport's first table into "PriceList".
        /// The date columns go through GetDate. A row that a column rejects is removed again and
        /// its message appended to ErrorLog; the later rows are still read.
        /// </summary>
        public void CreateDataSetFromPriceListExcel(DataSet dsImport, DataSet dsCSV, ref string ErrorLog)
        {
            try
            {
                string suffix = "PriceList";
                if (dsCSV.Tables.Contains("PriceList"))
                {
                    // Each source row is read by column index, so the first table needs at least
                    // eight columns. With fewer, every row throws, is removed and adds its message
                    // to ErrorLog.
                    for (int i = 0; i < dsImport.Tables[0].Rows.Count; i++)
                    {
                        DataRow drAddData = dsCSV.Tables[suffix].NewRow();
                        dsCSV.Tables[suffix].Rows.Add(drAddData);
                        try
                        {
                            drAddData["NameToDisplay"] = dsImport.Tables[0].Rows[i][0];
                            drAddData["Batch"] = dsImport.Tables[0].Rows[i][1];
                            drAddData["Color"] = dsImport.Tables[0].Rows[i][2];
                            drAddData["MRP"] = dsImport.Tables[0].Rows[i][3];
                            if (dsImport.Tables[0].Rows[i][4] != null) drAddData["Rate"] = dsImport.Tables[0].Rows[i][4];
                            if (BrironexConvert.ToString(dsImport.Tables[0].Rows[i][5]).Length > 0) drAddData["AppliedOn"] = dsImport.Tables[0].Rows[i][5];
                            // The date columns are passed through SystemClass.General.GetDate
                            // before being stored. The other columns are stored exactly as read.
                            if (BrironexConvert.ToString(dsImport.Tables[0].Rows[i][6]).Length > 0) drAddData["FromDate"] = SystemClass.General.GetDate(BrironexConvert.ToString(dsImport.Tables[0].Rows[i][6]));
                            if (BrironexConvert.ToString(dsImport.Tables[0].Rows[i][7]).Length > 0) drAddData["ToDate"] = SystemClass.General.GetDate(BrironexConvert.ToString(dsImport.Tables[0].Rows[i][7]));
                        }
                        catch (Exception er)
                        {
                            GlobalError.ErrorHandling(100, er, false, er.Message, "CreateCSVA1");
                            // The rejected row is taken out again and the next row is read.
                            drAddData.Table.Rows.Remove(drAddData);
                            // Only the exception message is appended, with no row number or
                            // separator, so messages for several rows run together.
                            ErrorLog = ErrorLog + er.Message.ToString();
                        }
                    }
                }
            }
            catch (Exception er)
            {
                // Unlike the stream reader, a failure outside the row loop is only logged and
                // added to ErrorLog. It is not rethrown, so the caller continues.
                GlobalError.ErrorHandling(100, er, false, er.Message, "CreateCSVA1");                
                ErrorLog = ErrorLog + er.Message.ToString();
            }
        }

       /// <summary>
        /// Will Convert the Column from data given from CSV or EXCEL to a Date on the first day of the month
        /// </summary>
        private string GetShortDate(string ColumnData)
        {
            // Picks the shape of a month-and-year value by its length and characters and returns
            // "01" + month + four-digit year. For example, "1213" and "12/13" both give
            // "01122013", and "122013" does too when SystemClass.General.IsDigit accepts it. A
            // value that fits no shape is passed to GetLongDate.
            if (ColumnData.Length == 4 && !ColumnData.Contains("/"))
            {
                ColumnData = "01" + ColumnData.Substring(0, 2) + "20" + ColumnData.Substring(2, 2);
            }
            else if (ColumnData.Length == 5 && ColumnData.Contains("/"))
            {
                ColumnData = "01" + ColumnData.Substring(0, 2) + "20" + ColumnData.Substring(3, 2);
            }
            else if (ColumnData.Length == 6 && SystemClass.General.IsDigit(ColumnData))
            {
                ColumnData = "01" + ColumnData.Substring(0, 2) + ColumnData.Substring(2, 4);
            }
            else if (ColumnData.Length == 6 && IsAlphaNumeicWithSymbol(ColumnData, "-"))
            {
                // Six-character hyphenated values are read year-first when the first two
                // characters pass IsDigit. For example, "13-Dec" and "Dec-13" both become
                // "01122013".
                if (SystemClass.General.IsDigit(ColumnData.Substring(0, 2)))
                {
                    ColumnData = "01" + GetMonthNo(ColumnData.Substring(3, 3)) + "20" + ColumnData.Substring(0, 2);
                }
                else
                {
                    ColumnData = "01" + GetMonthNo(ColumnData.Substring(0, 3)) + "20" + ColumnData.Substring(4, 2);
                }
            }
            else if (ColumnData.Length == 7 && SystemClass.General.IsDigit(ColumnData))
            {
                // The first character is dropped rather than read. For example, "1122013" gives
                // month "12" and year "2013", so the result is "01122013".
                ColumnData = "01" + ColumnData.Substring(1, 2) + ColumnData.Substring(3, 4);
            }
            else if (ColumnData.Length == 7 && ColumnData.Contains("/"))
            {
                var split = ColumnData.Split('/');
                string d1 = "";
                string d2 = "";
                // Whichever part has four characters is taken as the year. For example, "12/2013"
                // and "2013/12" both become "01122013".
                if (split[0].Length == 4)
                {
                    d1 = split[0];
                    d2 = split[1];
                }
                else
                {
                    d1 = split[1];
                    d2 = split[0];
                }
                ColumnData = "01" + d2 + d1;
            }
            else if (ColumnData.Length == 7 && ColumnData.Contains("-"))
            {
                var split = ColumnData.Split('-');
                string d1 = "";
                string d2 = "";
                // The same rule as the slash form, for hyphens. For example, "12-2013" becomes
                // "01122013".
                if (split[0].Length == 4)
                {
                    d1 = split[0];
                    d2 = split[1];
                }
                else
                {
                    d1 = split[1];
                    d2 = split[0];
                }
                ColumnData = "01" + d2 + d1;
            }
            else if (ColumnData.Length == 8 && IsAlphaNumeicWithSymbol(ColumnData, "-"))
            {
                // For example, "2013-Dec" and "Dec-2013" both become "01122013".
                if (SystemClass.General.IsDigit(ColumnData.Substring(0, 4)))
                {
                    ColumnData = "01" + GetMonthNo(ColumnData.Substring(5, 3)) + ColumnData.Substring(0, 4);
                }
                else
                {
                    ColumnData = "01" + GetMonthNo(ColumnData.Substring(0, 3)) + ColumnData.Substring(4, 4);
                }
            }
            else
            {
                ColumnData = GetLongDate(ColumnData);
            }
            return ColumnData;
        }

        /// <summary>
        /// Will Convert the COLUMN from data given from CSV or EXCEL to 8 Digit Date
        /// </summary>
        private string GetLongDate(string ColumnData)
        {
            // Five characters are read as one day digit, two month digits and two year digits. For
            // example, "51213" becomes "05122013".
            if (ColumnData.Length == 5)
            {
                string day = '0' + ColumnData.Substring(0, 1);
                string mon = ColumnData.Substring(1, 2);
                string year1 = "20" + ColumnData.Substring(3, 2);

                ColumnData = day + mon + year1;
                return ColumnData;
            }
            else if (ColumnData.Length == 7)
            {
                //Pad Zero in Front of 8 Digit
                ColumnData = ColumnData.PadLeft(8, '0');
                // For example, "5122013" becomes "05122013". The digits are not checked.
                return ColumnData;
            }            
            else
            {
                string[] formats = { "ddMMMyyyy", "ddMMMyyyy", "dd-MM-yyyy", "dd-MM-yy", "dd-MM-yy", "dd-M-yyyy", "dd.MM.yyyy",
                   "dd.M.yyyy", "dd/MM/yyyy", "MMddyyyy", "ddMMyy", "MMddyy", "MM-dd-yyyy",
                    "MM/dd/yyyy", "MM.dd.yyyy", "ddMMyyyy", "ddMMMyy", "dd/MMM/yyyy", "dd/MMM/yy",
                    "dd-MMM-yyyy", "yyyyMMdd", "dd-MMM-yy", "yyyy/MM/dd", "dd/MM/yy", "dd/M/yy",
                    "ddMMMyyyy", "MMddyy", "M/dd/yyyy", "dd/M/yyyy", "M/d/yyyy","dd.MM.yy",                    
                     "yyyy-MM-dd", "yyyy.MM.dd", "dd.MMM.yy",  "d/M/yy", "M/d/yy" , "dd.MMM.yyyy"};

                DateTime stdate;
                // The return value of TryParseExact is ignored. When no format matches, stdate
                // keeps DateTime.MinValue, so the method returns "01010001". A match such as
                // "30/12/2013" returns "30122013".
                DateTime.TryParseExact(ColumnData, formats, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out stdate);
                return stdate.ToString("ddMMyyyy");
            }
        }

        /// <summary>
        /// Turns a three-letter English month abbreviation, in any letter case, into its two-digit
        /// number. Any other text, including full month names or an empty string, returns "01".
        /// </summary>
        private string GetMonthNo(string MonthName)
        {
            switch (MonthName.ToUpper())
            {
                case "JAN":
                    return "01";
                case "FEB":
                    return "02";
                case "MAR":
                    return "03";
                case "APR":
                    return "04";
                case "MAY":
                    return "05";
                case "JUN":
                    return "06";
                case "JUL":
                    return "07";
                case "AUG":
                    return "08";
                case "SEP":
                    return "09";
                case "OCT":
                    return "10";
                case "NOV":
                    return "11";
                case "DEC":
                    return "12";
                default:
                    return "01";
            }
        }

        /// <summary>
        /// This function will create .CSV string from Dataset DataColumns
        /// </summary>
        /// <param name="dsCSV"></param>
        /// <returns>Return StringBuilder object</returns>
        public StringBuilder CreateCSVFromDataSet(DataSet dsCSV)
        {
            // Writes one line per row of every table, in table order. Each line starts with the
            // table name, and every value is followed by a comma, so each line ends with ",\r\n".
            // A null DataSet gives an empty builder.
            StringBuilder sbCSVLines = new StringBuilder();
            string tempString = "";
            if (dsCSV != null)
            {
                foreach (DataTable DataTableCSV in dsCSV.Tables)
                {
                    foreach (DataRow DataValues in DataTableCSV.Rows)
                    {
                        sbCSVLines = sbCSVLines.Append(DataTableCSV.TableName.ToString() + ",");
                        for (int colnumber = 0; colnumber < DataValues.ItemArray.Length; colnumber++)
                        {
                            tempString = DataValues[colnumber].ToString();   //remove , and new line
                            // Commas become spaces so values cannot add columns, and "\r\n" pairs
                            // become a space so they cannot add lines; a lone '\r' or '\n' is left
                            // in place. For example, a "PriceList" row of Widget and 1,200 is
                            // written as "PriceList,Widget,1 200,".
                            tempString = tempString.Replace(',', ' ').Replace("\r\n", " ");  //remove , and new line
                            sbCSVLines = sbCSVLines.Append(tempString + ",");
                        }
                        sbCSVLines = sbCSVLines.Append("\r\n");
                    }
                }
            }
            return sbCSVLines;
        }
        #endregion
    }
}
