/*
 * Turns delimited text into rows of a DataSet's "Transaction" and "Detail" tables.
 * CreateDataSetFromCSVA1 reads a stream of lines tagged H (invoice header), T (item line) and F
 * (invoice footer). It pads each line to a fixed width and fills blank fields with defaults.
 * Header and footer fields then go into one Transaction row and each T line into its own Detail
 * row, linked by a numeric ID taken from the header's document number. Bad lines are removed and
 * reported through the ErrorLog reference rather than stopping the import.
 * CreateDataSetFromSamarth reads a plainer comma-separated file, building one Transaction row from
 * its first data line and one Detail row per line.
 */
using GeneralClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BL.Main
{
    partial class blGeneral : blBase
    {
        #region General

        /// <summary>
        /// Reads lines until the stream returns a null, empty or whitespace-only line, so a blank
        /// line ends the import even if more lines follow. VersionNo is only the starting layout
        /// version: each header line replaces it, and the value in force picks the column layout
        /// for the T lines that follow. Lines whose target table is missing from dsCSV are skipped.
        /// </summary>
        public void CreateDataSetFromCSVA1(StreamReader sr, DataSet dsCSV, bool ForGST, bool UseLess, string VersionNo,
           char SchemeDiscType, ref string ErrorLog)
        {
            try
            {
                string FirstStr = "";
                string ReturnType = "";
                string TransactionType = "";
                long ReturnTypeID = 0;
                // dRow is the row the current line writes into. It lives across iterations so a T
                // line can stamp the previous row with the ID, and a footer can fall back to it.
                DataRow dRow = null;
                // ID holds the numeric ID of the most recent header and is copied into every
                // following detail row.
                Int64 ID = 0;

                FirstStr = sr.ReadLine();
                // intFooterRowCounter indexes surviving Transaction rows, intHeaderCounter counts
                // every H line and intFooterCounter every F line. FailedHeaders keeps the ordinal
                // of each header that failed so the footer with the same ordinal can be skipped.
                int intFooterRowCounter = 0;
                int intHeaderCounter = 0;
                int intFooterCounter = 0;
                HashSet<int> FailedHeaders = new HashSet<int>();
                // These are the minimum widths each line type is padded to: 16 for headers, 24 for
                // footers, and 32 for T lines (45 in GST mode). Padding lets the fixed-index reads
                // below work on short lines, with the added slots read as empty strings.
                int FieldCount = 16;
                int TransactionFieldCount = 32;
                int DetailFieldCount = 24;
                // GodownName is used only as a buffer for the item error message built in the
                // detail catch below.
                string GodownName = "";

                // Matches a double-quoted span lazily, so each quoted field is matched on its own
                // rather than from the first quote to the last.
                Regex RRR = new Regex("\\\"(.*?)\\\"");

                if (ForGST == true)
                    TransactionFieldCount = 45;

                int intRowCount = 1;
                while (!string.IsNullOrWhiteSpace(FirstStr))
                {
                    // Commas inside quotes are swapped for 'Ê' before splitting and swapped back
                    // afterwards, then all quote characters are dropped. Example: T,"A, B",5
                    // becomes T,"AÊ B",5, splits into three parts and ends as T | A, B | 5. Any Ê
                    // already in the line also comes out as a comma.
                    FirstStr = RRR.Replace(FirstStr, m => m.Value.Replace(',', 'Ê'));
                    string[] StrArray = FirstStr.Split(',');
                    StrArray = StrArray.Select(x => x.Replace('Ê', ',')).ToArray();
                    StrArray = StrArray.Select(x => x.Replace("\"", "")).ToArray();

                    // H and T are recognised by the first letter of the first field, so suffixed
                    // tags such as T-E still match; F must be the whole field.
                    if ((StrArray.Length > 0 && StrArray[0].Trim().Substring(0, 1) == "H"))
                    {
                        int Last = StrArray.Length;
                        if (Last < FieldCount)
                        {
                            // Array.Resize fills the new slots with null; the Select turns them
                            // into empty strings so the Trim calls below never meet null.
                            Array.Resize(ref StrArray, FieldCount);
                            StrArray = StrArray.Select(x => x == null ? "" : x).ToArray();
                        }
                        StrArray[0] = StrArray[0].Trim();
                        if (StrArray[1].Trim().Length == 0)
                            StrArray[1] = "0";
                        if (StrArray[2].Trim().Length == 0)
                            StrArray[2] = "0";
                        // A blank header date defaults to today's day, month and year joined with
                        // backslashes, which then passes the length check before GetDate below.
                        if (StrArray[3].Trim().Length == 0)
                            StrArray[3] = BrironexConvert.ToDateTime(DateTime.Today).Day.ToString() + "\\" + BrironexConvert.ToDateTime(DateTime.Today).Month.ToString() + "\\" + BrironexConvert.ToDateTime(DateTime.Today).Year.ToString();
                        // These defaults line up with the reads below: "false" in field 6 makes
                        // IsThroughBank false, and "true" in field 7 (anything other than "1")
                        // marks the invoice as cash.
                        if (StrArray[6].Trim().Length == 0)
                            StrArray[6] = "false";
                        if (StrArray[7].Trim().Length == 0)
                            StrArray[7] = "true";
                        if (StrArray[8].Trim().Length == 0)
                            StrArray[8] = "";
                        if (StrArray[9].Trim().Length == 0)
                            StrArray[9] = "";
                        if (StrArray[10].Length == 0)
                            StrArray[10] = "";
                        if (StrArray[11].Trim().Length == 0)
                            StrArray[11] = "0";
                        if (StrArray[12].Trim().Length == 0)
                            StrArray[12] = "";
                        if (StrArray[13].Trim().Length == 0)
                            StrArray[13] = "";
                    }
                    else if ((StrArray.Length > 0 && StrArray[0].Trim() == "F"))
                    {
                        int Last = StrArray.Length;
                        if (Last < DetailFieldCount)
                        {
                            Array.Resize(ref StrArray, DetailFieldCount);
                            StrArray = StrArray.Select(x => x == null ? "" : x).ToArray();
                        }
                        if (StrArray[1].Trim().Length == 0)
                            StrArray[1] = "0";
                        if (StrArray[2].Trim().Length == 0)
                            StrArray[2] = "0";
                        if (StrArray[3].Trim().Length == 0)
                            StrArray[3] = "0";
                        if (StrArray[4].Trim().Length == 0)
                            StrArray[4] = "0";
                        // GST and non-GST footers keep their amounts in different columns, so the
                        // defaulted slots differ. They match the columns the footer branch reads
                        // further down.
                        if (ForGST == true)
                        {
                            if (StrArray[5].Trim().Length == 0)
                                StrArray[5] = "0";
                            if (StrArray[6].Trim().Length == 0)
                                StrArray[6] = "0";
                            if (StrArray[7].Trim().Length == 0)
                                StrArray[7] = "0";
                            if (StrArray[8].Trim().Length == 0)
                                StrArray[8] = "0";
                            if (StrArray[17].Trim().Length == 0)
                                StrArray[17] = "0";
                            if (StrArray[18].Trim().Length == 0)
                                StrArray[18] = "0";
                            if (StrArray[19].Trim().Length == 0)
                                StrArray[19] = "0";
                            if (StrArray[20].Trim().Length == 0)
                                StrArray[20] = "0";
                            if (StrArray[21].Trim().Length == 0)
                                StrArray[21] = "0";
                        }
                        else
                        {
                            if (StrArray[19].Trim().Length == 0)
                                StrArray[19] = "0";
                            if (StrArray[20].Trim().Length == 0)
                                StrArray[20] = "0";
                            if (StrArray[21].Trim().Length == 0)
                                StrArray[21] = "0";
                            if (StrArray[22].Trim().Length == 0)
                                StrArray[22] = "0";
                            if (StrArray[23].Trim().Length == 0)
                                StrArray[23] = "0";
                        }
                    }
                    else if ((StrArray.Length > 0 && StrArray[0].Trim().Substring(0, 1) == "T"))
                    {
                        int Last = StrArray.Length;
                        if (Last < TransactionFieldCount)
                        {
                            Array.Resize(ref StrArray, TransactionFieldCount);
                            StrArray = StrArray.Select(x => x == null ? "" : x).ToArray();
                        }
                        if (StrArray[1].Trim().Length == 0)
                            StrArray[1] = "";
                        if (StrArray[2].Trim().Length == 0)
                            StrArray[2] = "";
                        if (StrArray[3].Trim().Length == 0)
                            StrArray[3] = "";
                        if (StrArray[5].Trim().Length == 0)
                            StrArray[5] = "";
                        if (StrArray[7].Trim().Length == 0)
                            StrArray[7] = "";
                        if (StrArray[8].Trim().Length == 0)
                            StrArray[8] = "";
                        if (StrArray[9].Trim().Length == 0)
                            StrArray[9] = "";
                        // Defaults follow each mode's column layout. The "false" default lands on
                        // the AddLT column (13 for GST, 17 otherwise) so the boolean conversion
                        // always gets a value.
                        if (ForGST == true)
                        {
                            if (StrArray[10].Trim().Length == 0)
                                StrArray[10] = "0";
                            if (StrArray[11].Trim().Length == 0)
                                StrArray[11] = "0";
                            if (StrArray[12].Trim().Length == 0)
                                StrArray[12] = "0";
                            if (StrArray[13].Trim().Length == 0)
                                StrArray[13] = "false";
                            if (StrArray[15].Trim().Length == 0)
                                StrArray[15] = "0";
                            if (StrArray[16].Trim().Length == 0)
                                StrArray[16] = "0";
                            if (StrArray[17].Trim().Length == 0)
                                StrArray[17] = "0";
                            if (StrArray[18].Trim().Length == 0)
                                StrArray[18] = "0";
                            if (StrArray[19].Trim().Length == 0)
                                StrArray[19] = "0";
                            if (StrArray[20].Trim().Length == 0)
                                StrArray[20] = "0";
                            if (StrArray[21].Trim().Length == 0)
                                StrArray[21] = "0";
                            if (StrArray[22].Trim().Length == 0)
                                StrArray[22] = "0";
                            if (StrArray[23].Trim().Length == 0)
                                StrArray[23] = "0";
                            if (StrArray[24].Trim().Length == 0)
                                StrArray[24] = "0";
                            if (StrArray[25].Trim().Length == 0)
                                StrArray[25] = "0";
                            if (StrArray[26].Trim().Length == 0)
                                StrArray[26] = "0";
                            if (StrArray[27].Trim().Length == 0)
                                StrArray[27] = "0";
                            if (StrArray[28].Trim().Length == 0)
                                StrArray[28] = "0";
                            if (StrArray[29].Trim().Length == 0)
                                StrArray[29] = "0";
                        }
                        else
                        {
                            if (StrArray[12].Trim().Length == 0)
                                StrArray[12] = "0";
                            if (StrArray[13].Trim().Length == 0)
                                StrArray[13] = "0";
                            if (StrArray[14].Trim().Length == 0)
                                StrArray[14] = "0";
                            if (StrArray[15].Trim().Length == 0)
                                StrArray[15] = "0";
                            if (StrArray[16].Trim().Length == 0)
                                StrArray[16] = "0";
                            if (StrArray[17].Trim().Length == 0)
                                StrArray[17] = "false";
                            if (StrArray[18].Trim().Length == 0)
                                StrArray[18] = "0";
                            if (StrArray[20].Trim().Length == 0)
                                StrArray[20] = "0";
                            if (StrArray[21].Trim().Length == 0)
                                StrArray[21] = "0";
                            if (StrArray[22].Trim().Length == 0)
                                StrArray[22] = "0";
                            if (StrArray[24].Trim().Length == 0)
                                StrArray[24] = "0";
                        }
                        // Before the new Detail row for this T line exists, the row used by the
                        // previous line is stamped with the current ID. That row may be a header,
                        // a footer or an earlier detail.
                        if (dRow != null)
                            dRow["ID"] = ID;
                    }
                    ReturnTypeID = 0;
                    // A one-character first field is the tag itself. A longer one is split at its
                    // first '-': the text before it is the tag, and the character after the first
                    // '-' in the whole line is the return-type letter. Example: T-E gives tag T
                    // and letter E, which maps to objReturnTypes.ExpiryID. A longer first field
                    // without '-' makes Substring throw, which ends the whole import through the
                    // outer catch.
                    if (StrArray[0].Trim().Length == 1)
                        TransactionType = StrArray[0].Trim();
                    else if (StrArray[0].Trim().Length > 1)
                    {
                        TransactionType = StrArray[0].Substring(0, StrArray[0].IndexOf('-')).Trim();
                        ReturnType = FirstStr.Substring(FirstStr.IndexOf('-') + 1, 1);
                        // ReturnTypeID is cleared for each line above, so it holds only this
                        // line's suffix. An unknown letter leaves it 0.
                        if (ReturnType.Trim().Length > 0)
                        {
                            if (ReturnType == "E" || ReturnType == "e")
                                ReturnTypeID = objReturnTypes.ExpiryID;
                            else if (ReturnType == "b" || ReturnType == "B" || ReturnType == "D")
                                ReturnTypeID = objReturnTypes.DamagedID;
                            else if (ReturnType == "S" || ReturnType == "R" || ReturnType == "r")
                                ReturnTypeID = objReturnTypes.SaleableID;
                            else if (ReturnType == "P" || ReturnType == "p")
                                ReturnTypeID = objReturnTypes.PriceDiffID;
                            else
                                ReturnTypeID = 0;
                        }

                    }
                    // Header and footer lines both go to Transaction, and T lines go to Detail.
                    // Any other tag leaves TableName empty, so Contains fails and the line is
                    // skipped without advancing intRowCount.
                    string TableName = "";
                    if (TransactionType == "H" || TransactionType == "F")
                        TableName = "Transaction";
                    else if (TransactionType == "T")
                        TableName = "Detail";

                    if (dsCSV.Tables.Contains(TableName))
                    {
                        if ((TransactionType == "H" || TransactionType == "T"))
                        {
                            // Headers and item lines each add a fresh row before its fields are
                            // filled, so a failure further down has to remove that row again.
                            dRow = dsCSV.Tables[TableName].NewRow();
                            dsCSV.Tables[TableName].Rows.Add(dRow);
                        }
                        else if (TransactionType == "F")
                        {
                            // Footers are paired with headers purely by order: the nth F line
                            // fills the nth Transaction row. The footer of a removed header is
                            // skipped. If there are no Transaction rows, dRow stays whatever row
                            // the previous line used.
                            if (FailedHeaders.Remove(++intFooterCounter))
                                TableName = "";
                            else if (dsCSV.Tables[TableName].Rows.Count > 0)
                            {
                                // Worked example: of headers 1, 2 and 3, only 2 fails and is
                                // removed, leaving rows [h1, h3]. Footer 1 takes Rows[0], footer 2
                                // finds 2 in FailedHeaders and is skipped, and footer 3 takes
                                // Rows[1]. This is why the counter advances only for footers that
                                // take a row.
                                dRow = dsCSV.Tables[TableName].Rows[intFooterRowCounter];
                                intFooterRowCounter++;
                            }
                        }

                        // The body runs exactly once per line, because FirstStr is non-blank on
                        // entry and set to empty at the end. Every line reaching here, including
                        // skipped footers, advances intRowCount, which the error messages report.
                        while (FirstStr != "")
                        {
                            if ((TableName == "Transaction" && TransactionType == "H"))
                            {
                                intHeaderCounter++;
                                try
                                {
                                    // ID is cleared first, so a header that fails before its ID is
                                    // computed leaves 0 for the details that follow.
                                    ID = 0;
                                    // The layout version comes from field 1, or from field 16 when
                                    // the line itself has a non-empty 17th field. Padding stops at
                                    // 16 fields, so index 16 exists only if the line supplied it.
                                    VersionNo = StrArray[1];
                                    if (StrArray.Length > 16)
                                        if (StrArray[16] != "")
                                            VersionNo = StrArray[16];

                                    dRow["DocumentNo"] = StrArray[2];
                                    // Date fields of four characters or fewer are treated as
                                    // absent and leave the column unset; the same rule applies to
                                    // CreditDate and LRDate below.
                                    if (StrArray[3].Length > 4)
                                        dRow["EntryDate"] = SystemClass.General.GetDate(StrArray[3]);
                                    dRow["IsThroughBank"] = StrArray[6] == "Bank" ? true : false;
                                    // Field 7 equal to "1" marks a credit invoice and anything
                                    // else a cash invoice. A non-empty cheque number in field 8
                                    // overrides both flags to false and sets IsCheque.
                                    dRow["IsCash"] = StrArray[7] == "1" ? false : true;
                                    dRow["IsCreditInv"] = StrArray[7] == "1" ? true : false;
                                    dRow["ChequeNo"] = StrArray[8];
                                    if (StrArray[8].Length == 0)
                                        dRow["IsCheque"] = false;
                                    else
                                    {
                                        dRow["IsCheque"] = true;
                                        dRow["IsCash"] = false;
                                        dRow["IsCreditInv"] = false;
                                    }
                                    if (StrArray[9].Length > 4)
                                        dRow["CreditDate"] = SystemClass.General.GetDate(StrArray[9]);
                                    dRow["Carrier"] = StrArray[10];
                                    dRow["LRNo"] = StrArray[11];
                                    if (StrArray[12].Length > 4)
                                        dRow["LRDate"] = SystemClass.General.GetDate(StrArray[12]);
                                    dRow["PartyStation"] = StrArray[13];
                                    // The ID is GetNumber applied to the document number with
                                    // spaces removed. It links this row to its detail rows and to
                                    // the Remarks lookup in the detail error handler.
                                    ID = SystemClass.General.GetNumber(GeneralClass.BrironexConvert.ToString(dRow["DocumentNo"]).Replace(" ", ""));
                                    dRow["ID"] = ID;
                                }
                                catch (Exception ex)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, ex, false, ex.Message, "CreateCSVA1");
                                    // A header that fails to import is removed. Later T lines
                                    // carry only the ID assigned before the failure, if any, and
                                    // its F line is skipped.
                                    dRow.Table.Rows.Remove(dRow);
                                    FailedHeaders.Add(intHeaderCounter);
                                    ErrorLog = ErrorLog + "Data Not Proper, Footer Row No:" + intRowCount + ":" + ex.Message + "\n";
                                }
                            }
                            else if ((TableName == "Transaction" && TransactionType == "F"))
                            {
                                try
                                {
                                    // TrimEnd('-') strips trailing minus signs, so an amount
                                    // written as 125.50- is stored as 125.50.
                                    dRow["GrossAmt"] = StrArray[1].TrimEnd('-');
                                    dRow["TradeDiscAmt"] = StrArray[2].TrimEnd('-');
                                    dRow["SchemeDiscAmt"] = StrArray[3].TrimEnd('-');
                                    // GST footers read the remaining amounts at 17 to 21 and carry
                                    // no excise. Non-GST footers read excise at 4 and the rest at
                                    // 19 to 23.
                                    if (ForGST == true)
                                    {
                                        dRow["OtherAdjAmt"] = StrArray[17].TrimEnd('-');
                                        dRow["CashDisc"] = StrArray[18].TrimEnd('-');
                                        dRow["CashDiscAmt"] = StrArray[19].TrimEnd('-');
                                        dRow["RoundOfDiff"] = StrArray[20].TrimEnd('-');
                                        dRow["NetAmt"] = StrArray[21].TrimEnd('-');
                                    }
                                    else
                                    {
                                        dRow["ExciseAmt"] = StrArray[4].TrimEnd('-');
                                        dRow["OtherAdjAmt"] = StrArray[19].TrimEnd('-');
                                        dRow["CashDisc"] = StrArray[20].TrimEnd('-');
                                        dRow["CashDiscAmt"] = StrArray[21].TrimEnd('-');
                                        dRow["RoundOfDiff"] = StrArray[22].TrimEnd('-');
                                        dRow["NetAmt"] = StrArray[23].TrimEnd('-');
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, ex, false, ex.Message, "CreateCSVA1");
                                    // A failed footer deletes the whole Transaction row it was
                                    // filling, header data included. Decrementing the counter
                                    // keeps later footers aligned, because the next header's row
                                    // now occupies the removed row's index.
                                    dRow.Table.Rows.Remove(dRow);
                                    intFooterRowCounter--;
                                    ErrorLog = ErrorLog + "Data Not Proper, Footer Row No:" + intRowCount + ":" + ex.Message + "\n";
                                }
                            }
                            else if ((TableName == "Detail" && TransactionType == "T"))
                            {
                                try
                                {
                                    // The return type is written only when the line carried a
                                    // known suffix letter; otherwise the column keeps its default.
                                    if (ReturnTypeID > 0)
                                        dRow["ReturnTypeID"] = ReturnTypeID;

                                    dRow["RateUnit"] = 1;
                                    dRow["QtyUnit"] = 1;
                                    dRow["FreeQtyUnit"] = 1;
                                    // SrNo is the row's position in the whole Detail table plus
                                    // one, so numbering runs on across invoices. Removed rows free
                                    // their positions: after five item lines where only the third
                                    // failed, the fifth gets SrNo 4.
                                    dRow["SrNo"] = dsCSV.Tables[TableName].Rows.IndexOf(dRow) + 1;
                                    dRow["GroupAlias"] = StrArray[1];
                                    dRow["GroupName"] = StrArray[2];
                                    dRow["Alias"] = StrArray[3];
                                    dRow["NameToDisplay"] = StrArray[5];
                                    dRow["Strength"] = StrArray[6];
                                    dRow["MfgGroupName"] = StrArray[7];
                                    dRow["Batch"] = StrArray[8];
                                    if (dRow.Table.Columns.Contains("BatchToPrint"))
                                        dRow["BatchToPrint"] = StrArray[8];
                                    if (StrArray[9].Length > 4)
                                        dRow["ExpiryDate"] = SystemClass.General.GetDate(StrArray[9]);
                                    // In the GST layout, rates sit at 10 to 12, AddLT at 13,
                                    // quantities at 15 and 16, and discounts at 17 and 19. The SC
                                    // rate is at 22 and the tax rate at 26. Fields from 30 on
                                    // depend on VersionNo.
                                    if (ForGST == true)
                                    {
                                        dRow["SCRate"] = StrArray[22].TrimEnd('-');
                                        dRow["TaxRate"] = StrArray[26].TrimEnd('-');
                                        dRow["TradeRate"] = StrArray[10].TrimEnd('-');
                                        dRow["Rate"] = StrArray[11].TrimEnd('-');
                                        dRow["MRP"] = StrArray[12].TrimEnd('-');
                                        if (dRow.Table.Columns.Contains("MRPToPrint"))
                                            dRow["MRPToPrint"] = dRow["MRP"];
                                        dRow["AddLT"] = BrironexConvert.ToBoolean(StrArray[13]);
                                        dRow["Qty"] = StrArray[15].TrimEnd('-');
                                        dRow["FreeQty"] = StrArray[16].TrimEnd('-');
                                        dRow["TradeDisc"] = StrArray[17].TrimEnd('-');
                                        dRow["SchemeDisc"] = StrArray[19].TrimEnd('-');

                                        // A SchemeDiscType argument of 0 falls back to the
                                        // system-wide setting; any other value is stored as
                                        // passed.
                                        dRow["SchemeDiscType"] = SchemeDiscType == 0 ? SystemClass.General.objSystemDef.SchemeDiscType : SchemeDiscType;

                                        if (StrArray.Length > 30)
                                        {
                                            // Field 30 means different things per version: BarCode
                                            // for SWIL1 and SWIL1.1, and HSN code for any version
                                            // other than 1.2 and SWIL2.2, which are read below.
                                            // Example: version "1.0" gets only HSNCODE from field
                                            // 30 and enters none of the version blocks that
                                            // follow.
                                            if (VersionNo != "SWIL2.2")
                                            {
                                                if (VersionNo == "SWIL1" || VersionNo == "SWIL1.1")
                                                    dRow["BarCode"] = StrArray[30].Length == 0 ? "0" : StrArray[30];
                                                else if (VersionNo != "1.2")
                                                    dRow["HSNCODE"] = StrArray[30].Length == 0 ? "" : StrArray[30];
                                            }
                                        }
                                        // Each version has its own tail. SWIL1 adds Color at 31,
                                        // and SWIL1.1 also adds HSN at 32, LotAlias at 33 and
                                        // LotDisc at 34. 1.2 has HSN at 31 and LotDisc at 32,
                                        // while SWIL2.2 runs from 30 to 34 and then 41 to 44.
                                        // Empty text fields become "", an empty BarCode becomes
                                        // "0" and an empty LotDisc becomes "0.00".
                                        if (VersionNo == "SWIL1" || VersionNo == "SWIL1.1")
                                        {
                                            dRow["Color"] = StrArray[31].Length == 0 ? "" : StrArray[31];
                                            if (VersionNo == "SWIL1.1")
                                            {
                                                dRow["HSNCODE"] = StrArray[32].Length == 0 ? "" : StrArray[32];

                                                if (dRow.Table.Columns.Contains("LotAlias"))
                                                    dRow["LotAlias"] = StrArray[33].Length == 0 ? "" : StrArray[33];

                                                dRow["LotDisc"] = StrArray[34].Length == 0 ? "0.00" : StrArray[34].TrimEnd('-');
                                            }
                                        }
                                        else if (VersionNo == "1.2")
                                        {
                                            dRow["HSNCODE"] = StrArray[31].Length == 0 ? "" : StrArray[31];
                                            dRow["LotDisc"] = StrArray[32].Length == 0 ? "0.00" : StrArray[32].TrimEnd('-');
                                        }
                                        else if (VersionNo == "SWIL2.2")
                                        {
                                            dRow["HSNCODE"] = StrArray[30].Length == 0 ? "" : StrArray[30];
                                            dRow["BarCode"] = StrArray[31].Length == 0 ? "0" : StrArray[31];
                                            dRow["LotDisc"] = StrArray[32].Length == 0 ? "0.00" : StrArray[32].TrimEnd('-');
                                            dRow["Color"] = StrArray[33].Length == 0 ? "" : StrArray[33];
                                            if (dRow.Table.Columns.Contains("LotAlias"))
                                                dRow["LotAlias"] = StrArray[34].Length == 0 ? "" : StrArray[34];
                                            // GST lines are padded to at least 45 fields, so
                                            // indices up to 44 always exist for these reads.
                                            dRow["Category"] = StrArray[41].Length == 0 ? "" : StrArray[41];
                                            dRow["Brand"] = StrArray[42].Length == 0 ? "" : StrArray[42];
                                            if (StrArray[43].Length > 0)
                                                dRow["MfgDate"] = SystemClass.General.GetDate(StrArray[43]);
                                            dRow["Remarks"] = StrArray[44].Length == 0 ? "" : StrArray[44];
                                        }
                                        // ColorToPrint copies whatever Color holds, which is the
                                        // column's default when this version supplies no colour.
                                        if (dRow.Table.Columns.Contains("ColorToPrint"))
                                            dRow["ColorToPrint"] = dRow["Color"];
                                    }
                                    else
                                    {
                                        // In the non-GST layout, tax, trade and sale rates sit at
                                        // 12 to 14, MRP at 16, AddLT at 17 and excise at 18.
                                        // Quantities are at 20 and 21, discounts at 22 and 24, and
                                        // BarCode at 26.
                                        dRow["TaxRate"] = StrArray[12].TrimEnd('-');
                                        dRow["TradeRate"] = StrArray[13].TrimEnd('-');
                                        dRow["Rate"] = StrArray[14].TrimEnd('-');
                                        dRow["MRP"] = StrArray[16].TrimEnd('-');
                                        if (dRow.Table.Columns.Contains("MRPToPrint"))
                                            dRow["MRPToPrint"] = StrArray[16].TrimEnd('-');
                                        dRow["AddLT"] = BrironexConvert.ToBoolean(StrArray[17]);
                                        dRow["ExciseRate"] = StrArray[18].TrimEnd('-');
                                        dRow["Qty"] = StrArray[20].TrimEnd('-');
                                        dRow["FreeQty"] = StrArray[21].TrimEnd('-');
                                        dRow["TradeDisc"] = StrArray[22].TrimEnd('-');
                                        dRow["SchemeDisc"] = StrArray[24].TrimEnd('-');
                                        dRow["SchemeDiscType"] = SchemeDiscType == 0 ? SystemClass.General.objSystemDef.SchemeDiscType : SchemeDiscType;
                                        if (StrArray.Length > 26)
                                            dRow["BarCode"] = StrArray[26].Length == 0 ? "0" : StrArray[26];
                                        // SWIL2.1 skips fields 30 to 35 and reads LotDisc and the
                                        // item extras from 36 to 40. Non-GST lines are padded only
                                        // to 32 fields, so these reads need the line to supply at
                                        // least 41 fields; a shorter line throws and the catch
                                        // below drops the row.
                                        if (VersionNo == "SWIL1" || VersionNo == "SWIL1.1" || VersionNo == "SWIL2.1")
                                        {
                                            dRow["Color"] = StrArray[27].Length == 0 ? "" : StrArray[27];
                                            if (VersionNo == "SWIL1.1" || VersionNo == "SWIL2.1")
                                            {
                                                dRow["HSNCODE"] = StrArray[28].Length == 0 ? "" : StrArray[28];
                                                if (dRow.Table.Columns.Contains("LotAlias"))
                                                    dRow["LotAlias"] = StrArray[29].Length == 0 ? "" : StrArray[29];
                                                if (VersionNo == "SWIL1.1")
                                                    dRow["LotDisc"] = StrArray[30].Length == 0 ? "0.00" : StrArray[30].TrimEnd('-');
                                                else
                                                {
                                                    dRow["LotDisc"] = StrArray[36].Length == 0 ? "0.00" : StrArray[36].TrimEnd('-');
                                                    dRow["Category"] = StrArray[37].Length == 0 ? "" : StrArray[37];
                                                    dRow["Brand"] = StrArray[38].Length == 0 ? "" : StrArray[38];
                                                    if (StrArray[39].Length > 0)
                                                        dRow["MfgDate"] = SystemClass.General.GetDate(StrArray[39]);
                                                    dRow["Remarks"] = StrArray[40].Length == 0 ? "" : StrArray[40];
                                                }
                                            }
                                        }
                                        else if (VersionNo == "1.1")
                                        {
                                            // Version 1.1 has no colour field; its HSN code and
                                            // LotDisc sit at 27 and 28.
                                            dRow["HSNCODE"] = StrArray[27].Length == 0 ? "" : StrArray[27];
                                            dRow["LotDisc"] = StrArray[28].Length == 0 ? "0.00" : StrArray[28].TrimEnd('-');
                                        }
                                        if (dRow.Table.Columns.Contains("ColorToPrint"))
                                            dRow["ColorToPrint"] = dRow["Color"];
                                    }
                                    // Every detail row gets the ID of the most recent header; after
                                    // a header that failed, the ID assigned before the failure, or 0.
                                    dRow["ID"] = ID;
                                }
                                catch (Exception ex)
                                {
                                    SystemClass.GlobalError.ErrorHandling(100, ex, false, ex.Message, "CreateCSVA1");

                                    // The "Product Not Import" heading is added only the first
                                    // time an item fails, because later failures find it already
                                    // in ErrorLog.
                                    if (!ErrorLog.Contains("Product Not Import"))
                                        GodownName = "Product Not Import:\n";
                                    if (BrironexConvert.ToString(dRow["NameToDisplay"]).Length > 0)
                                        GodownName = GodownName + BrironexConvert.ToString(dRow["NameToDisplay"]);
                                    GodownName = GodownName + " at Row No." + intRowCount + "\n";
                                    // The failing row is removed, and its message, including the
                                    // heading the first time, is appended to the Remarks of the
                                    // Transaction row whose ID matches the current ID. This
                                    // happens only when that table has Remarks and ID columns.
                                    dRow.Table.Rows.Remove(dRow);
                                    if (dsCSV.Tables.Contains("Transaction"))
                                        if (dsCSV.Tables["Transaction"].Columns.Contains("Remarks"))
                                            if (dsCSV.Tables["Transaction"].Columns.Contains("ID"))
                                                if (dsCSV.Tables["Transaction"].Select("ID=" + ID).Length != 0)
                                                    dsCSV.Tables["Transaction"].Select("ID=" + ID)[0]["Remarks"] = dsCSV.Tables["Transaction"].Select("ID=" + ID)[0]["Remarks"] + GodownName;
                                    ErrorLog = ErrorLog + GodownName;
                                    GodownName = "";
                                }
                            }
                            FirstStr = "";
                            intRowCount = intRowCount + 1;
                        }
                    }
                    // A null at end of stream, or a blank line, stops the outer loop.
                    FirstStr = sr.ReadLine();
                }
            }
            catch (Exception ex)
            {
                // This catch is reached by failures outside the per-line handlers, such as a read
                // error or an empty first field reaching Substring(0, 1). The error is logged and
                // rethrown; rows already added are not removed here.
                SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "CreateCSVA1");
                dsCSV = null;
                throw ex;
            }
        }

        /// <summary>
        /// Reads a comma-separated file, skipping its first line as a title row. Splitting is
        /// plain, so commas inside quotes are not protected. The DataSet is cleared first, so it
        /// ends up holding only this file's rows. It must already contain Transaction and Detail
        /// tables, and the same DataSet is returned.
        /// </summary>
        public DataSet CreateDataSetFromSamarth(string Path, DataSet dsCSV, char SchemeDiscType, ref string ErrorLog)
        {
            // The file is opened before the try, so an open failure propagates without being
            // logged and leaves nothing to close.
            StreamReader Stream = File.OpenText(Path);
            try
            {
                string StrInsertValues = "";
                dsCSV.Clear();
                StrInsertValues = Stream.ReadLine();
                StrInsertValues = Stream.ReadLine();
                int i = 1;
                while (StrInsertValues != null)
                {
                    string[] strArray = StrInsertValues.Split(',');
                    DataRow dRow;
                    // Only the first data line creates a Transaction row, so the whole file is
                    // read as one invoice. The document number is at 0, the invoice date at 1
                    // (used for both EntryDate and PartyInvDate) and the credit date at 23.
                    if (dsCSV.Tables["Transaction"].Rows.Count == 0)
                    {
                        dRow = dsCSV.Tables["Transaction"].NewRow();
                        dsCSV.Tables["Transaction"].Rows.Add(dRow);

                        dRow["DocumentNo"] = strArray[0];
                        dRow["ID"] = SystemClass.General.GetNumber(strArray[0].Replace(" ", ""));
                        string strPartyInvDate = strArray[1];
                        if (strPartyInvDate.Trim() != string.Empty)
                        {
                            dRow["EntryDate"] = SystemClass.General.GetDate(strPartyInvDate);
                            dRow["PartyInvDate"] = dRow["EntryDate"];
                        }
                        string strCreditDate = strArray[23];
                        if (strCreditDate.Trim() != string.Empty)
                        {
                            dRow["CreditDate"] = SystemClass.General.GetDate(strCreditDate);
                        }
                    }

                    dRow = dsCSV.Tables["Detail"].NewRow();
                    dsCSV.Tables["Detail"].Rows.Add(dRow);
                    // i counts data lines from 1 and becomes SrNo.
                    dRow["SrNo"] = i;
                    dRow["Alias"] = strArray[3];
                    dRow["NameToDisplay"] = strArray[4];
                    dRow["GroupAlias"] = strArray[6];
                    dRow["GroupName"] = strArray[7];
                    dRow["BatchToPrint"] = dRow["Batch"] = strArray[8];
                    // Expiry is read as a two-digit month, one separator character and a two-digit
                    // year, and set to the last day of that month. Example: 07/25 gives month 7,
                    // year 2000 + 25 = 2025 and day 31.
                    if (strArray[9].Trim().Length != 0)
                    {
                        string StrDate = strArray[9];
                        int month = BrironexConvert.ToInt16(StrDate.Substring(0, 2));
                        int year = 2000 + BrironexConvert.ToInt16(StrDate.Substring(3));
                        int day = DateTime.DaysInMonth(year, month);
                        DateTime DT = new DateTime(year, month, day);
                        dRow["ExpiryDate"] = BrironexConvert.ToDateTime(DT);
                    }
                    dRow["Rate"] = strArray[10];
                    dRow["MRPToPrint"] = dRow["MRP"] = strArray[11];
                    dRow["Qty"] = strArray[13];
                    dRow["FreeQty"] = strArray[14];
                    dRow["SchemeDisc"] = strArray[15];

                    dRow["SchemeDiscType"] = SchemeDiscType == 0 ? SystemClass.General.objSystemDef.SchemeDiscType : SchemeDiscType;

                    dRow["TradeDisc"] = strArray[17];
                    dRow["RateUnit"] = 1;
                    dRow["QtyUnit"] = 1;
                    dRow["FreeQtyUnit"] = 1;
                    // Each detail's ID comes from its own line's field 0, while only the first
                    // line's ID reaches the Transaction row. Lines carrying another document
                    // number therefore get IDs that no Transaction row holds.
                    dRow["ID"] = SystemClass.General.GetNumber(strArray[0].Replace(" ", ""));
                    StrInsertValues = Stream.ReadLine();

                    i++;
                }
                Stream.Close();
            }
            catch (Exception ex)
            {
                // The stream is closed before logging, so the file is released even though the
                // exception is rethrown.
                if (Stream != null)
                    Stream.Close();
                SystemClass.GlobalError.ErrorHandling(100, ex, true, ex.Message, "CreateCSVSamarth");
                dsCSV = null;
                throw ex;
            }
            return dsCSV;
        }

        #endregion
    }
}
