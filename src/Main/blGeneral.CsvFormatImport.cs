/*
 * Converts an import file, described by a format-definition DataSet, into comma-joined
 * intermediate lines and passes them to the loaders that fill the target DataSet.
 * CreateDataSetFromCSVFormat reads delimited or fixed-width invoice files. When the format marks
 * header, footer or detail records as spanning several physical lines, SetData first merges each
 * group into one line in a StringBuilder, and that text then replaces the file as input. Each
 * parsed line is mapped by AddDataToArray into a fixed-size slot array and flattened by Join. The
 * price-list variants do the same for delimited text and for rows already loaded into a DataSet.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GeneralClass;
using SystemClass;
using System.Text;

namespace BL.Main
{
    internal partial class blGeneral : blBase
    {
        /// <summary>
        /// Expects table 0, row 0 of dsCSVFormat to hold the format settings and table 1 to hold
        /// the field map. Returns dsCSV as filled by CreateDataSetFromCSVA1, or null after an
        /// exception, with the message appended to ErrorLog.
        /// </summary>
        public System.Data.DataSet CreateDataSetFromCSVFormat(string Path, System.Data.DataSet dsCSV, System.Data.DataSet dsCSVFormat, string VersionNo, char SchemeDiscType, ref string ErrorLog)
        {
            // Declared outside the try so the catch block can still write out whatever
            // intermediate text was built before the failure.
            var CSVFormatData = "";
            bool IsGSTFormat = false;
            // Opened before the try, so a missing or unreadable file throws to the caller instead
            // of reaching the catch block.
            StreamReader file = File.OpenText(Path);

            try
            {
                string[] DataRowFormat = null;
                string[] DataRowArrayFormat = null;
                string LineType = "";
                int LineTypeID = -1;
                string tempType = "";
                string tempTypeA = "";
                string PrevInvoiceNo = "";
                DataRow[] drHeader = null;

                if (dsCSVFormat != null && dsCSVFormat.Tables.Count > 0 && dsCSVFormat.Tables[0].Rows.Count > 0)
                {
                    // ForGST picks the GST layout. It decides the version tag written into header
                    // rows and the flag passed to CreateDataSetFromCSVA1.
                    if (BrironexConvert.ToBoolean(dsCSVFormat.Tables[0].Rows[0]["ForGST"]) == true)
                    {
                        IsGSTFormat = true;
                    }
                }
                int LineCount = 0;
                // A separator of '\0' means fixed-width input: lines are then cut by the ColWidth
                // values in table 1 instead of being split.
                char SplitChar = BrironexConvert.ToChar(dsCSVFormat.Tables[0].Rows[0]["SepratedBy"]);

                #region Multi File
                DataRow drFormat = dsCSVFormat.Tables[0].Rows[0];
                bool IsColHeader = BrironexConvert.ToBoolean(drFormat["IsColumnHeading"]);
                bool IsFooterHeader = BrironexConvert.ToBoolean(drFormat["IsFooterHeading"]);
                bool IsDetailHeader = BrironexConvert.ToBoolean(drFormat["IsDetailHeading"]);

                // Blank record identifiers fall back to T, H and F. These are compared with each
                // line's record-type field, or with its first character in fixed-width mode.
                string DetailLineID = BrironexConvert.ToString(drFormat["DetailLineID"]) == "" ? "T" : drFormat["DetailLineID"].ToString();
                string HeaderLineID = BrironexConvert.ToString(drFormat["HeaderLineID"]) == "" ? "H" : drFormat["HeaderLineID"].ToString();
                string FooterLineID = BrironexConvert.ToString(drFormat["FooterLineID"]) == "" ? "F" : drFormat["FooterLineID"].ToString();

                // Lines whose type equals one of these IDs are skipped when the matching
                // IsColumnHeading, IsDetailHeading or IsFooterHeading flag is set.
                string DetailColLineID = BrironexConvert.ToString(drFormat["DetailColLineID"]);
                string HeaderColLineID = BrironexConvert.ToString(drFormat["HeaderColLineID"]);
                string FooterColLineID = BrironexConvert.ToString(drFormat["FooterColLineID"]);

                // The field mapped to 'Type Of Record' gives the column index holding each line's
                // record type. Without it, every line is treated as detail (tempType T) and
                // LineTypeID stays -1.
                DataRow[] drRecordType = dsCSVFormat.Tables[1].Select("SwilField='Type Of Record'");
                if (drRecordType.Length > 0)
                {
                    LineTypeID = BrironexConvert.ToInt16(drRecordType[0]["MapFieldID"]);
                }

                bool IsHeaderMulti = BrironexConvert.ToBoolean(drFormat["IsMultiHeader"]);
                bool IsFooterMulti = BrironexConvert.ToBoolean(drFormat["IsMultiFooter"]);
                bool IsDetailMulti = BrironexConvert.ToBoolean(drFormat["IsMultiDetail"]);

                // Matches each double-quoted span non-greedily, so separators inside quotes can be
                // masked: they are swapped for 'Ê' before Split and restored afterwards. Example
                // with ',': a,"b,c",d splits into a, "b,c" and d, not four fields.
                Regex re = new Regex(@"\""(.*?)\""");
                if (IsHeaderMulti == true || IsFooterMulti == true || IsDetailMulti == true)
                {
                    StringBuilder data = new StringBuilder();
                    string Line1 = null;

                    // ChkChar is how many leading characters of the type field must match for a
                    // following line to continue the same group. RepChar is how many leading
                    // characters are cut from the type field before the fields are merged.
                    short HeaderChkChar = BrironexConvert.ToInt16(drFormat["HeaderChkChar"]);
                    short FooterChkChar = BrironexConvert.ToInt16(drFormat["FooterChkChar"]);
                    short DetailChkChar = BrironexConvert.ToInt16(drFormat["DetailChkChar"]);

                    short HeaderRepChar = BrironexConvert.ToInt16(drFormat["HeaderRepChar"]);
                    short FooterRepChar = BrironexConvert.ToInt16(drFormat["FooterRepChar"]);
                    short DetailRepChar = BrironexConvert.ToInt16(drFormat["DetailRepChar"]);


                    // This pass reads the whole file. Only lines whose type is marked multi-line
                    // are written into data, one merged line per group; other lines are not
                    // carried over.
                    while (!file.EndOfStream)
                    {
                        Line1 = file.ReadLine();
                        string MultiInSingleLine = "";
                        if (Line1 != null && SplitChar != '\0')
                        {
                            Line1 = re.Replace(Line1, m => m.Value.Replace(SplitChar, 'Ê'));
                            DataRowArrayFormat = Line1.Split(SplitChar);
                            DataRowArrayFormat = DataRowArrayFormat.Select(x => x.Replace('Ê', SplitChar)).ToArray();
                            string ChLine = "";
                            if (drRecordType.Length > 0)
                            {
                                // Without a record-type mapping, LineType stays empty, so no line
                                // is merged.
                                LineType = DataRowArrayFormat[LineTypeID];
                            }
                            if (BrironexConvert.ToString(LineType).Length > 0)
                            {
                                ChLine = LineType.Substring(0, 1);
                                // SetData leaves the first line outside the group in Line1, with
                                // its type in ChLine. The loop runs again so that line can start
                                // its own group, and it stops when Line1 is null or the line's
                                // type is not multi-line.
                                do
                                {
                                    this.SetData(ref DataRowArrayFormat, ref LineType, LineTypeID, file, SplitChar, DetailLineID,
                                        HeaderLineID, FooterLineID, IsHeaderMulti, IsFooterMulti, IsDetailMulti, data, ref Line1, 
                                        HeaderChkChar, FooterChkChar, DetailChkChar, HeaderRepChar, FooterRepChar, DetailRepChar, 
                                        ref MultiInSingleLine, ref ChLine);
                                }
                                while (Line1 != null && ((IsHeaderMulti == true && ChLine == HeaderLineID) || (IsFooterMulti == true && ChLine == FooterLineID) || (IsDetailMulti == true && ChLine == DetailLineID)));
                            }
                        }
                    }

                    // The merged text replaces the file reader, so the main loop below parses
                    // merged lines. A copy is also written to tempMultiCsvFile.csv under SWILTemp,
                    // replacing any earlier copy.
                    var array = Encoding.UTF8.GetBytes(data.ToString());
                    var stream = new MemoryStream(array);
                    file.Close();
                    file = new StreamReader(stream);

                    string spath = SystemClass.General.gblstrExecutableDir + $"\\SWILTemp\\tempMultiCsvFile.csv";
                    if (File.Exists(spath))
                    {
                        File.Delete(spath);
                    }

                    var exportFile = File.CreateText(spath);
                    exportFile.WriteLine(data.ToString());
                    exportFile.Close();
                }
                #endregion

                // Only one leading blank or whitespace-only line is skipped.
                string line = file.ReadLine();
                if (string.IsNullOrWhiteSpace(line))
                {
                    line = file.ReadLine();
                }
                // Here tempType is fixed at T, and the per-line heading check below compares
                // DetailColLineID with that value. The heading line is therefore skipped
                // explicitly when only IsDetailHeading is set.
                if (drRecordType.Length == 0)
                {
                    tempType = "T";
                    if (IsDetailHeader == true && IsColHeader == false && IsFooterHeader == false)
                    {
                        line = file.ReadLine();
                    }
                }
                else
                {
                    LineTypeID = BrironexConvert.ToInt16(drRecordType[0]["MapFieldID"]);
                }
                while (line != null)
                {
                    DataRowFormat = null;
                    DataRowArrayFormat = null;
                    drHeader = null;
                    if (SplitChar != '\0')
                    {
                        line = re.Replace(line, m => m.Value.Replace(SplitChar, 'Ê'));
                        DataRowArrayFormat = line.Split(SplitChar);
                        DataRowArrayFormat = DataRowArrayFormat.Select(x => x.Replace('Ê', SplitChar)).ToArray();
                        if (drRecordType.Length > 0)
                        {
                            // The record type is the mapped column with its double quotes removed.
                            tempType = DataRowArrayFormat[LineTypeID].Replace("\"", "");
                        }
                    }
                    else
                    {
                        // Fixed-width mode: the first character is the record type, and the rows
                        // for that type in table 1 are cut one after another by ColWidth. Example:
                        // widths 1, 10 and 8 take characters [0,1), [1,11) and [11,19). A line
                        // shorter than the summed widths makes Substring throw, which sends
                        // control to the catch block.
                        int Start = 0;
                        int Length = 0;
                        int Count = 0;
                        tempType = line.Substring(0, 1);
                        drHeader = dsCSVFormat.Tables[1].Select("LineID='" + tempType + "'");
                        Count = drHeader.Length-1;
                        DataRowArrayFormat = new string[Count+1];
                        int i = 0;
                        foreach (DataRow dr in drHeader)
                        {
                            Length = BrironexConvert.ToInt16(dr["ColWidth"]);
                            DataRowArrayFormat[i] = line.Substring(Start, Length);
                            Start += Length;
                            i++;
                        }
                    }

                    #region SkipLine
                    // The empty branches skip column-heading lines whose type matches the
                    // configured heading ID.
                    if (IsColHeader == true && HeaderColLineID == tempType)
                    {
                    }
                    else if (IsDetailHeader == true && DetailColLineID == tempType)
                    {
                    }
                    else if (IsFooterHeader == true && FooterColLineID == tempType)
                    {
                    }
                    else
                    {
                        // Without a record-type column, header fields are carried on every line.
                        // When table 1 maps any H field, a header row is emitted each time the
                        // value of the H field with SwilFieldID 2 changes between lines. Example:
                        // values 101, 101, 102 produce header rows before the first and third
                        // lines. If that field is not mapped, PrevInvoiceNo is cleared and a
                        // header row precedes every line.
                        if (drRecordType.Length == 0)
                        {
                            DataRow[] drFormatHeader = dsCSVFormat.Tables[1].Select("LineID='H'");//It is Used for invoice Data only
                            if (drFormatHeader.Length > 0)
                            {
                                DataRow[] drHeaderInv = dsCSVFormat.Tables[1].Select("LineID='H' And SwilFieldID=2");
                                if (drHeaderInv.Length > 0)
                                {
                                    tempTypeA = BrironexConvert.ToString(DataRowArrayFormat[BrironexConvert.ToInt16(drHeaderInv[0]["MapFieldID"])]);
                                }
                                else
                                {
                                    PrevInvoiceNo = "";
                                }
                                if (PrevInvoiceNo == "" || PrevInvoiceNo != tempTypeA)
                                {
                                    PrevInvoiceNo = tempTypeA;
                                    // Header rows use 16 slots, footer rows 24 and detail rows 45.
                                    // Slot 1 carries the version tag chosen by IsGSTFormat.
                                    DataRowFormat = new string[16];
                                    if (IsGSTFormat)
                                    {
                                        DataRowFormat[1] = "SWIL2.2";
                                    }
                                    else
                                    {
                                        DataRowFormat[1] = "SWIL2.1";
                                    }
                                    AddDataToArray(dsCSVFormat, DataRowArrayFormat, ref DataRowFormat, 'H', drHeader);
                                    // Each emitted row becomes one comma-terminated line of
                                    // CSVFormatData followed by "\n".
                                    string col = Join(DataRowFormat);
                                    CSVFormatData = CSVFormatData + col + "\n";
                                }
                            }
                        }

                        if (tempType == HeaderLineID)
                        {
                            DataRowFormat = new string[16];
                            AddDataToArray(dsCSVFormat, DataRowArrayFormat, ref DataRowFormat, 'H', drHeader);
                            // Assigned after the mapping, so this tag is what slot 1 holds in the
                            // emitted header row.
                            if (IsGSTFormat)
                            {
                                DataRowFormat[1] = "SWIL2.2";
                            }
                            else
                            {
                                DataRowFormat[1] = "SWIL2.1";
                            }
                            string col = Join(DataRowFormat);
                            CSVFormatData = CSVFormatData + col + "\n";
                        }
                        if (tempType == FooterLineID)
                        {
                            // Footer lines are mapped with type 'F' into 24 slots. In fixed-width
                            // mode, drHeader passes the column rows matched for this line.
                            DataRowFormat = new string[24];
                            AddDataToArray(dsCSVFormat, DataRowArrayFormat, ref DataRowFormat, 'F', drHeader);
                            string col = Join(DataRowFormat);
                            CSVFormatData = CSVFormatData + col + "\n";
                        }
                        if (tempType == DetailLineID)
                        {
                            // Detail lines are mapped with type 'T' into 45 slots. These are also
                            // the lines emitted when no record-type column exists.
                            DataRowFormat = new string[45];
                            AddDataToArray(dsCSVFormat, DataRowArrayFormat, ref DataRowFormat, 'T', drHeader);
                            string col = Join(DataRowFormat);
                            CSVFormatData = CSVFormatData + col + "\n";
                        }
                    }
                    #endregion

                    line = file.ReadLine();
                    LineCount = LineCount + 1;
                }
                file.Close();

                // The intermediate text is re-read from memory as UTF-8 and handed to
                // CreateDataSetFromCSVA1. The two calls differ only in the GST flag.
                var array1 = Encoding.UTF8.GetBytes(CSVFormatData);
                var stream1 = new MemoryStream(array1);
                StreamReader sr = new StreamReader(stream1);

                if (IsGSTFormat)
                {
                    CreateDataSetFromCSVA1(sr, dsCSV, true, true, VersionNo, SchemeDiscType, ref ErrorLog);
                }
                else
                {
                    CreateDataSetFromCSVA1(sr, dsCSV, false, true, VersionNo, SchemeDiscType, ref ErrorLog);
                }
            }
            catch (Exception ex)
            {
                // On failure, the reader is closed and the message is appended to ErrorLog and
                // reported. The partial text is saved to tempCsvFile.csv, replacing any earlier
                // copy, and the method returns null.
                if (file != null)
                {
                    file.Close();
                }
                ErrorLog = ErrorLog + ex.Message;
                SystemClass.GlobalError.ErrorHandling(100, ex, false, ex.Message, "CreateCSVA1");
                string spath = SystemClass.General.gblstrExecutableDir + "\\SWILTemp\\tempCsvFile.csv";
                if (File.Exists(spath))
                {
                    File.Delete(spath);
                }

                var exportFile = File.CreateText(spath);
                exportFile.WriteLine(CSVFormatData);
                exportFile.Close();
                dsCSV = null;
            }

            return dsCSV;
        }
       
        /// <summary>
        /// Same flow for price lists: every line is treated as a 45-slot detail row, with no record
        /// types or heading IDs, and the result is passed to CreateDataSetFromPriceList. Returns
        /// null after an exception.
        /// </summary>
        public System.Data.DataSet CreateDataSetFromPriceListFormat(string Path, System.Data.DataSet dsCSV, System.Data.DataSet dsCSVFormat, ref string ErrorLog)
        {
            var CSVFormatData = "";
            Regex re = new Regex(@"\""(.*?)\""");
            StreamReader file = File.OpenText(Path);

            try
            {
                string[] DataRowFormat = null;
                string[] DataRowArrayFormat = null;
                DataRow[] drHeader = null;
                int ColNo = 0;

                char SplitChar = BrironexConvert.ToChar(dsCSVFormat.Tables[0].Rows[0]["SepratedBy"]);
                DataRow drFormat = dsCSVFormat.Tables[0].Rows[0];

                // The first line is always skipped. If it is blank, the next line is read and
                // discarded as well, so "\nHeading\nrow1" starts parsing at row1.
                string line = file.ReadLine();
                if (string.IsNullOrWhiteSpace(line))
                {
                    file.ReadLine();
                }
                line = file.ReadLine();
                while (line != null)
                {
                    DataRowFormat = null;
                    DataRowArrayFormat = null;
                    drHeader = null;

                    // A '\0' separator falls back to a comma. SplitChar is changed in place, so
                    // every later line also splits on the comma.
                    if (SplitChar != '\0')
                    {
                    }
                    else
                    {
                        SplitChar = ',';
                    }
                    // Separators inside double-quoted spans are masked with 'Ê' during Split and
                    // then restored, as in the invoice import.
                    line = re.Replace(line, m => m.Value.Replace(SplitChar, 'Ê'));
                    DataRowArrayFormat = line.Split(SplitChar);
                    DataRowArrayFormat = DataRowArrayFormat.Select(x => x.Replace('Ê', SplitChar)).ToArray();

                    DataRowFormat = new string[45];
                    AddDataToArray(dsCSVFormat, DataRowArrayFormat, ref DataRowFormat, 'T', drHeader);
                    string col = Join(DataRowFormat);
                    CSVFormatData = CSVFormatData + col + "\n";

                    line = file.ReadLine();
                    ColNo++;
                }
                // Closed here on success; on failure, the catch block closes it instead.
                file.Close();

                var array1 = Encoding.UTF8.GetBytes(CSVFormatData);
                var stream1 = new MemoryStream(array1);
                StreamReader sr = new StreamReader(stream1);

                CreateDataSetFromPriceList(sr, dsCSV, ref ErrorLog);
            }
            catch (Exception ex)
            {
                if (file != null)
                {
                    file.Close();
                }
                ErrorLog = ErrorLog + ex.Message;
                SystemClass.GlobalError.ErrorHandling(100, ex, false, ex.Message, "CreateCSVA1");
                string spath = SystemClass.General.gblstrExecutableDir + "\\SWILTemp\\tempCsvFile.csv";
                if (File.Exists(spath))
                {
                    File.Delete(spath);
                }

                var exportFile = File.CreateText(spath);
                exportFile.WriteLine(CSVFormatData);
                exportFile.Close();
                dsCSV = null;
            }

            return dsCSV;
        }

        /// <summary>
        /// Maps rows already loaded from a spreadsheet (table 0 of dsImportFormat) into a 10-column
        /// string table and passes that table to CreateDataSetFromPriceListExcel. Unlike the
        /// file-based methods, it returns dsCSV even after an exception.
        /// </summary>
        public System.Data.DataSet CreateDataSetFromPriceListExcelFormat(System.Data.DataSet dsImportFormat, System.Data.DataSet dsCSV, System.Data.DataSet dsCSVFormat, ref string ErrorLog)
        {
            try
            {
                string[] DataRowFormat = null;
                string[] DataRowArrayFormat = null;
                DataRow[] drHeader = null;

                DataSet dsTemp = new DataSet();
                DataTable dtG = new DataTable();
                dsTemp.Tables.Add(dtG);

                // The columns are named "0" to "9" to match the 10 slots filled for each row.
                for (int i = 0; i < 10; i++)
                {
                    dsTemp.Tables[0].Columns.Add(i.ToString(), typeof(string));
                }

                DataRow drFormat = dsCSVFormat.Tables["Detail"].Rows[0];

                for (int j = 0; j < dsImportFormat.Tables[0].Rows.Count; j++)
                {
                    // Cell values are taken one per position, so a comma inside a cell stays in
                    // that cell.
                    DataRowArrayFormat = dsImportFormat.Tables[0].Rows[j].ItemArray.Select(x => Convert.ToString(x)).ToArray();
                    // Rows whose cells are all empty are skipped, so they are not counted in the
                    // row comparison below.
                    if (IsEmptyRow(DataRowArrayFormat) == false)
                    {                        
                        DataRowFormat = new string[10];
                        AddDataToArray(dsCSVFormat, DataRowArrayFormat, ref DataRowFormat, 'T', drHeader);

                        DataRow dr = dsTemp.Tables[0].NewRow();
                        // ItemArray accepts at most as many values as there are columns;
                        // DataRowFormat is sized to exactly 10.
                        dr.ItemArray = DataRowFormat;
                        dsTemp.Tables[0].Rows.Add(dr);
                    }
                }

                CreateDataSetFromPriceListExcel(dsTemp, dsCSV, ref ErrorLog);
                // If the PriceList table ends up with a different row count from the rows built
                // here, ErrorLog is replaced, not appended, with the date-format message.
                if (dsTemp.Tables[0].Rows.Count != dsCSV.Tables["PriceList"].Rows.Count)
                {
                    ErrorLog = "Please Check Date Format in Definition.";
                }
            }
            catch (Exception ex)
            {
                ErrorLog = ErrorLog + ex.Message;
                SystemClass.GlobalError.ErrorHandling(100, ex, false, ex.Message, "CreateCSVA1");
            }

            return dsCSV;
        }

        /// <summary>
        /// Returns false at the first item that converts to a non-empty string. Returns true for an
        /// all-empty row, including an empty array.
        /// </summary>
        private bool IsEmptyRow(string[] DataRow)
        {
            bool IsEmpty = true;
            foreach (string item in DataRow)
            {
                if (BrironexConvert.ToString(item).Length > 0)
                {
                    return false;
                }
            }
            return IsEmpty;
        }

        /// <summary>
        /// Merges one group of physical lines into a single line appended to data. The group starts
        /// with the current line, already split into DataRowArrayFormat with its type in LineType.
        /// It continues while the following lines have the same first type character and the same
        /// first ChkChar characters. The merged line starts with the record ID and ';'. On return,
        /// Line holds the first line outside the group (or null), and DataRowArrayFormat, LineType
        /// and ChLine describe that line.
        /// </summary>
        private void SetData(ref string[] DataRowArrayFormat, ref string LineType, int LineTypeID, StreamReader sr, char SplitChar, 
            string DetailLineID, string HeaderLineID, string FooterLineID,
            bool IsMultiHeader, bool IsMultiFooter, bool IsMultiDetail, StringBuilder data, ref string Line,
            short HeaderChkChar, short FooterChkChar, short DetailChkChar, short HeaderRepChar, short FooterRepChar, short DetailRepChar,
            ref string MultiInSingleLine, ref string ChLine)
        {
            Regex re = new Regex(@"\""(.*?)\""");
            if (IsMultiHeader == true && ChLine == HeaderLineID)
            {
                // Example with HeaderChkChar 2 and HeaderRepChar 1: lines typed H1, H1, H2 merge
                // the first two, with their type fields cut to 1. H2 ends the group and is left in
                // Line.
                string TChk = LineType.Substring(0, HeaderChkChar);
                DataRowArrayFormat[LineTypeID] = BrironexConvert.ToString(DataRowArrayFormat[LineTypeID].Substring(HeaderRepChar));
                MultiInSingleLine = HeaderLineID + ";" + String.Join(SplitChar.ToString(), DataRowArrayFormat);
                // Reads ahead from the same reader the caller loops over, so the lines consumed
                // here are not seen again by the caller.
                Line = sr.ReadLine();

                // The loop ends through break or when ReadLine returns null at the end of the
                // stream.
                while (Line != null || !sr.EndOfStream)
                {
                    Line = re.Replace(Line, m => m.Value.Replace(SplitChar, 'Ê'));
                    DataRowArrayFormat = Line.Split(SplitChar);
                    DataRowArrayFormat = DataRowArrayFormat.Select(x => x.Replace('Ê', SplitChar)).ToArray();
                    LineType = DataRowArrayFormat[LineTypeID];
                    ChLine = LineType.Substring(0, 1);
                    if (ChLine == HeaderLineID && TChk == BrironexConvert.ToString(DataRowArrayFormat[LineTypeID]).Substring(0, HeaderChkChar))
                    {
                        DataRowArrayFormat[LineTypeID] = BrironexConvert.ToString(DataRowArrayFormat[LineTypeID].Substring(HeaderRepChar));
                        MultiInSingleLine = MultiInSingleLine + String.Join(SplitChar.ToString(), DataRowArrayFormat);
                        Line = sr.ReadLine();
                    }
                    else
                    {
                        // The first non-matching line is already in Line. It is handled below or
                        // handed back by the caller as the start of the next record. When it is not
                        // a multi-line type, it is dropped from the merged data.
                        data.AppendLine(MultiInSingleLine);
                        MultiInSingleLine = "";
                        break;
                    }
                }
                // When the stream ends inside the group, the else branch that normally writes the
                // merged line is never reached, so the line is written here.
                if (Line == null)
                {
                    data.AppendLine(MultiInSingleLine);
                    MultiInSingleLine = "";
                }
            }
            // Checked after the header block, so a footer line left in Line by that block is
            // merged in the same call.
            if (IsMultiFooter == true && ChLine == FooterLineID)
            {
                string TChk = LineType.Substring(0, FooterChkChar);
                DataRowArrayFormat[LineTypeID] = BrironexConvert.ToString(DataRowArrayFormat[LineTypeID].Substring(FooterRepChar));
                MultiInSingleLine = FooterLineID + ";" + String.Join(SplitChar.ToString(), DataRowArrayFormat);
                Line = sr.ReadLine();

                while (Line != null || !sr.EndOfStream)
                {
                    Line = re.Replace(Line, m => m.Value.Replace(SplitChar, 'Ê'));
                    DataRowArrayFormat = Line.Split(SplitChar);
                    DataRowArrayFormat = DataRowArrayFormat.Select(x => x.Replace('Ê', SplitChar)).ToArray();
                    LineType = DataRowArrayFormat[LineTypeID];
                    ChLine = LineType.Substring(0, 1);
                    if (ChLine == FooterLineID && TChk == BrironexConvert.ToString(DataRowArrayFormat[LineTypeID]).Substring(0, FooterChkChar))
                    {
                        DataRowArrayFormat[LineTypeID] = BrironexConvert.ToString(DataRowArrayFormat[LineTypeID].Substring(FooterRepChar));
                        MultiInSingleLine = MultiInSingleLine + String.Join(SplitChar.ToString(), DataRowArrayFormat);
                        Line = sr.ReadLine();
                    }
                    else
                    {
                        // Like headers, footer records are written as merged.
                        data.AppendLine(MultiInSingleLine);
                        MultiInSingleLine = "";
                        break;
                    }
                }
                if (Line == null)
                {
                    data.AppendLine(MultiInSingleLine);
                    MultiInSingleLine = "";
                }
            }
            // Also checked after the two blocks above, so a detail line left behind by either is
            // merged in the same call.
            if (IsMultiDetail == true && ChLine == DetailLineID)
            {
                string TChk = LineType.Substring(0, DetailChkChar);
                DataRowArrayFormat[LineTypeID] = BrironexConvert.ToString(DataRowArrayFormat[LineTypeID].Substring(DetailRepChar));
                MultiInSingleLine = DetailLineID + ";" + String.Join(SplitChar.ToString(), DataRowArrayFormat);
                // Each detail continuation is followed by ';'. FirstLineLength ensures the
                // trailing ';' is trimmed only when a continuation was added. Example: first line
                // "T;a,b" (5 characters) plus continuation fields c,d gives "T;a,bc,d;", written
                // as "T;a,bc,d".
                int FirstLineLength = MultiInSingleLine.Length;
                Line = sr.ReadLine();

                while (Line != null || !sr.EndOfStream)
                {
                    Line = re.Replace(Line, m => m.Value.Replace(SplitChar, 'Ê'));
                    DataRowArrayFormat = Line.Split(SplitChar);
                    DataRowArrayFormat = DataRowArrayFormat.Select(x => x.Replace('Ê', SplitChar)).ToArray();
                    LineType = DataRowArrayFormat[LineTypeID];
                    ChLine = LineType.Substring(0, 1);
                    if (ChLine == DetailLineID && TChk == BrironexConvert.ToString(DataRowArrayFormat[LineTypeID]).Substring(0, DetailChkChar))
                    {
                        DataRowArrayFormat[LineTypeID] = BrironexConvert.ToString(DataRowArrayFormat[LineTypeID].Substring(DetailRepChar));
                        MultiInSingleLine = MultiInSingleLine + String.Join(SplitChar.ToString(), DataRowArrayFormat) + ";";
                        Line = sr.ReadLine();
                    }
                    else
                    {
                        data.AppendLine(MultiInSingleLine.Length > FirstLineLength ? MultiInSingleLine.Substring(0, MultiInSingleLine.Length - 1) : MultiInSingleLine);
                        MultiInSingleLine = "";
                        break;
                    }
                }
                if (Line == null)
                {
                    data.AppendLine(MultiInSingleLine.Length > FirstLineLength ? MultiInSingleLine.Substring(0, MultiInSingleLine.Length - 1) : MultiInSingleLine);
                    MultiInSingleLine = "";
                }
            }
        }

        /// <summary>
        /// Returns true only when Data contains Symbol and, after every occurrence of Symbol is
        /// removed, holds nothing but ASCII letters and digits; an empty remainder also passes.
        /// Example: ("AB-12", "-") returns true, while ("AB 12", "-") returns false.
        /// </summary>
        private bool IsAlphaNumeicWithSymbol(string Data, string Symbol)
        {
            if (Data.Contains(Symbol))
            {
                Data = Data.Replace(Symbol, "");
                if (Regex.IsMatch(Data, @"^[a-zA-Z0-9]*$"))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Every element is followed by a comma, so the result always ends with one: {"a", null,
        /// "c"} gives "a,,c,". Slots left null become empty fields, so each row keeps as many
        /// comma-terminated fields as its slot array has.
        /// </summary>
        private string Join(string[] array)
        {
            string modDataString = "";
            foreach (string data in array)
            {
                modDataString = modDataString + data + ",";
            }
            return modDataString;
        }
    }
}
