/*
 * Builds a comma-separated export from a transaction DataSet and opens such a file for reading
 * back into a DataSet. For each row of the "Transaction" table the writer emits an "H" header row,
 * then a "T" row for each matching "Detail" row, then an "F" footer row, with every row ending in
 * a trailing comma and CRLF. The ForGST flag selects one of two column layouts for detail and
 * footer rows and the tag written at the end of each header. The writer only fills and returns a
 * StringBuilder; the path-based reader opens the file, hands the stream to an overload that takes
 * a StreamReader, and logs any failure.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Text;
using GeneralClass;
using System.Security.Cryptography;
using BrironexDataControls;
using Microsoft.Win32;
using System.Management;
using C1.C1Zip;
using MySql.Data.MySqlClient;
using libxl;
using System.Text.RegularExpressions;
using System.Security.Principal;
using SystemClass;
using ErrorClass;

namespace BL.Main
{
    partial class blGeneral : blBase
    {
        /// <summary>
        /// Builds the whole export in memory and returns it without writing to disk. Reads the
        /// transaction alias from the DataSet's "TranAlias" extended property, and reads the branch
        /// alias, sort settings and return-type IDs from the shared objSystemDef and objReturnTypes
        /// members. Numeric fields use default ToString formatting, and text fields have commas and
        /// CRLF pairs replaced by spaces so they cannot split a column or a row.
        /// </summary>
        public StringBuilder CreateCSVFromDataSetA1(System.Data.DataSet dsCSV, bool ForGST = false)
        {
            // Single buffer for all rows of all transactions; Append returns the same instance, so
            // the reassignments below keep pointing at it.
            StringBuilder objSB = new StringBuilder();
            // ID of the transaction being written, used to filter the Detail table down to that
            // transaction's lines.
            long lngID = 0;
            // Reused for both the Transaction and Detail tables; see the note on the Detail
            // assignment for why this does not disturb the outer loop.
            System.Data.DataTable dtCSV = null;
            // Compared against the six return and note aliases below to decide whether detail rows
            // carry a reason suffix on their line type.
            string TranAlias = BrironexConvert.ToString(dsCSV.ExtendedProperties["TranAlias"]);
            // When the DataSet has no "Transaction" table the method returns an empty builder.
            if (dsCSV != null)
            {
                //Transaction
                if (dsCSV.Tables.Contains("Transaction"))
                {
                    // The foreach below reads dtCSV.Rows once when it starts, so pointing dtCSV at
                    // the Detail table later does not change which rows are iterated.
                    dtCSV = dsCSV.Tables["Transaction"];
                    // Each transaction row produces one header, its detail rows, and one footer,
                    // in that order.
                    foreach (System.Data.DataRow rowTran in dtCSV.Rows)
                    {
                        // Links this header to its detail rows through the "ID=" filter used in
                        // the Select calls.
                        lngID = BrironexConvert.ToInt64(rowTran["ID"]);
                        // "H" marks the header row; detail rows start with "T" and the footer with
                        // "F".
                        objSB = objSB.Append("H,");//Line Type
                        // The same "1.1" is written for both layouts; the trailing tag at the end
                        // of the row is what tells them apart.
                        objSB = objSB.Append("1.1,");//System Version
                        // Document number is written as stored.
                        objSB = objSB.Append(rowTran["DocumentNo"].ToString() + ",");//Bill No
                        // Date written as day, month and four-digit year with no separators; day 5
                        // of month 3 gives "0503" followed by the year, such as "0503" plus "2024"
                        // giving "05032024".
                        objSB = objSB.Append(BrironexConvert.ToDateTime(rowTran["EntryDate"]).Day.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(rowTran["EntryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(rowTran["EntryDate"]).Year.ToString().PadLeft(4, '0') + ",");//Date of Bill
                        // Empty placeholders keep the later header columns at fixed positions.
                        objSB = objSB.Append(",");//Veh No
                        // Left blank, like the vehicle number field, so the column count stays
                        // fixed.
                        objSB = objSB.Append(",");//Delivery Date
                        // "Bank" when IsThroughBank is true, otherwise "Direct".
                        objSB = objSB.Append((BrironexConvert.ToBoolean(rowTran["IsThroughBank"]) == true ? "Bank" : "Direct") + ",");//Cheque Status
                        // Writes "0" when an amount was received or a cheque number exists, and
                        // "1" only when RecvAmt is zero or less and ChequeNo is empty.
                        objSB = objSB.Append((BrironexConvert.ToDecimal(rowTran["RecvAmt"]) > 0M || rowTran["ChequeNo"].ToString() != "" ? "0" : "1") + ",");//Cheque Details
                        // Cheque number text is flattened so it stays inside one column of one
                        // row.
                        objSB = objSB.Append(rowTran["ChequeNo"].ToString().Replace(',', ' ').Replace("\r\n", " ") + ",");//Cheque No
                        // A credit date that is blank after trimming yields an empty field instead
                        // of being converted to a date.
                        if (BrironexConvert.ToString(rowTran["CreditDate"]).Trim().Length > 0)
                            objSB = objSB.Append(BrironexConvert.ToDateTime(rowTran["CreditDate"]).Day.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(rowTran["CreditDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(rowTran["CreditDate"]).Year.ToString().PadLeft(4, '0') + ",");//Cheque Date
                        else
                            objSB = objSB.Append(",");//Cheque Date
                                                      //Transport Info
                        objSB = objSB.Append(rowTran["Carrier"].ToString().Replace(',', ' ').Replace("\r\n", " ") + ",");//Transporter
                        // Lorry receipt number, flattened the same way as the other free-text
                        // fields.
                        objSB = objSB.Append(rowTran["LRNo"].ToString().Replace(',', ' ').Replace("\r\n", " ") + ",");//LRNo.
                        // Same blank check and ddMMyyyy layout as the cheque date.
                        if (BrironexConvert.ToString(rowTran["LRDate"]).Trim().Length > 0)
                            objSB = objSB.Append(BrironexConvert.ToDateTime(rowTran["LRDate"]).Day.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(rowTran["LRDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(rowTran["LRDate"]).Year.ToString().PadLeft(4, '0') + ",");//LRDate
                        else
                            objSB = objSB.Append(",");//LRDate
                        // Party station is converted through BrironexConvert before flattening,
                        // unlike the Carrier and LRNo fields, which call ToString on the column
                        // value directly.
                        objSB = objSB.Append(BrironexConvert.ToString(rowTran["PartyStation"]).Replace(',', ' ').Replace("\r\n", " ") + ",");//FPlace
                        // Remarks column is always left empty.
                        objSB = objSB.Append(",");//Remarks
                        // Sampling flag is the constant "0" in both layouts.
                        objSB = objSB.Append("0,");//SamplingFlag
                        // The tag in the last header column records which detail and footer layout
                        // follows, "BRIRONEX2.2" for GST and "BRIRONEX1.1" otherwise, so a reader
                        // knows how many columns to expect.
                        if (ForGST == true)
                            objSB = objSB.Append("BRIRONEX2.2,");//Any Value
                        else
                            objSB = objSB.Append("BRIRONEX1.1,");//Any Value
                        // Ends the header row; like every row here it keeps a trailing comma
                        // before the CRLF.
                        objSB = objSB.Append("\r\n");
                        //Detail
                        if (dsCSV.Tables.Contains("Detail"))
                        {
                            // Detail rows are fetched per transaction; when no "Detail" table
                            // exists the header is followed directly by the footer.
                            dtCSV = dsCSV.Tables["Detail"];
                            // Placeholder array; each branch below replaces it.
                            DataRow[] Rows = new DataRow[0];
                            // Orders this transaction's lines by product name for setting 'N', by
                            // group then name for 'G' when both columns exist, and otherwise keeps
                            // table order.
                            if (dsCSV.Tables["Detail"].Columns.Contains("NameToDisplay") && BrironexConvert.ToChar(objSystemDef.SortGridDetail) == 'N')//productname sorting in grid
                                Rows = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(lngID), "NameToDisplay");
                            else if (dsCSV.Tables["Detail"].Columns.Contains("NameToDisplay") && dsCSV.Tables["Detail"].Columns.Contains("GroupName") && BrironexConvert.ToChar(objSystemDef.SortGridDetail) == 'G')//product group and product name sorting in grid
                                Rows = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(lngID), "GroupName,NameToDisplay");
                            else
                                Rows = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(lngID)); //without sorting
                            // Repeats the selection using the purchase sort setting; every branch
                            // here assigns Rows, so this block decides the order the loop below
                            // receives.
                            if (dsCSV.Tables["Detail"].Columns.Contains("NameToDisplay") && BrironexConvert.ToChar(objSystemDef.SortPurchGridDetail) == 'N')//productname sorting in grid
                                Rows = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(lngID), "NameToDisplay");
                            else if (dsCSV.Tables["Detail"].Columns.Contains("NameToDisplay") && dsCSV.Tables["Detail"].Columns.Contains("GroupName") && BrironexConvert.ToChar(objSystemDef.SortPurchGridDetail) == 'G')//product group and product name sorting in grid
                                Rows = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(lngID), "GroupName,NameToDisplay");
                            else
                                Rows = dsCSV.Tables["Detail"].Select("ID=" + BrironexConvert.ToInt64(lngID)); //without sorting
                            // Each detail row becomes one "T" row: branch, group, product code
                            // (the alias, or FKProdID when the alias is empty), name, strength,
                            // batch and expiry, then the layout-specific rate, quantity and tax
                            // columns, then HSN and barcode. Quantities with unit '1' are written
                            // as stored, otherwise divided by ProdConv1, so Qty 24 with ProdConv1
                            // 12 writes 2; rates with unit '1' are written as stored, otherwise
                            // multiplied, so Rate 2.50 with ProdConv1 10 writes 25.00. A zero
                            // ProdConv1 on the divide path throws DivideByZeroException out of
                            // this method.
                            foreach (System.Data.DataRow rowDet in Rows)
                            {
                                //Line Type
                                if (TranAlias == "SRTN" || TranAlias == "SCRN" || TranAlias == "SDRN" || TranAlias == "PRTN" || TranAlias == "PCRN" || TranAlias == "PDRN")
                                {
                                    // Only the six return, credit-note and debit-note aliases
                                    // tested above read ReturnTypeID, so other transaction types
                                    // need no such column.
                                    Int64 lngReturnTypeID = BrironexConvert.ToInt64(rowDet["ReturnTypeID"]);
                                    // A zero or negative return type falls through to the plain
                                    // "T" line type.
                                    if (lngReturnTypeID > 0)
                                    {
                                        // A space means no reason code matched; any positive ID
                                        // outside the five checked types still writes plain "T".
                                        char chrLineType = ' ';
                                        // Expiry and shelf-expiry both map to 'E', saleable to
                                        // 'S', damaged to 'D', received-short to 'H' and price
                                        // difference to 'P'; a damaged return therefore starts its
                                        // row with "T-D".
                                        if (lngReturnTypeID == objReturnTypes.ExpiryID || lngReturnTypeID == objReturnTypes.ShelfExpiryID)
                                            chrLineType = 'E';
                                        else if (lngReturnTypeID == objReturnTypes.SaleableID)
                                            chrLineType = 'S';
                                        else if (lngReturnTypeID == objReturnTypes.DamagedID)
                                            chrLineType = 'D';
                                        else if (lngReturnTypeID == objReturnTypes.RecdShortID)
                                            chrLineType = 'H';
                                        else if (lngReturnTypeID == objReturnTypes.PriceDiffID)
                                            chrLineType = 'P';
                                        //Writing reason code while returning in the CSV
                                        if (chrLineType != ' ')//Short,Excess,Saleable,Damaged,PriceDifference
                                            objSB = objSB.Append("T-" + chrLineType.ToString() + ",");
                                        else
                                            objSB = objSB.Append("T,");//Line Type
                                    }
                                    else
                                        objSB = objSB.Append("T,");//Line Type
                                }
                                else
                                    objSB = objSB.Append("T,");//Line Type
                                                               //Branch Code-- Included Alias.
                                objSB = objSB.Append(BrironexConvert.ToString(objSystemDef.BranchAlias).Replace(',', ' ').Replace("\r\n", " ") + ",");
                                //Company Code-- renamed as GroupCode and updated with Group name
                                objSB = objSB.Append(BrironexConvert.ToString(rowDet["GroupName"]).Replace(',', ' ').Replace("\r\n", " ") + ",");
                                //Product Code
                                objSB = objSB.Append((BrironexConvert.ToString(rowDet["Alias"]) == "" ? BrironexConvert.ToString(rowDet["FKProdID"])
                                  : BrironexConvert.ToString(rowDet["Alias"]).Replace(',', ' ').Replace("\r\n", " ")) + ",");
                                //Packing
                                objSB = objSB.Append(",");
                                //Product Name
                                objSB = objSB.Append(BrironexConvert.ToString(rowDet["NameToDisplay"]).Replace(',', ' ').Replace("\r\n", " ") + ",");
                                //Formulation
                                objSB = objSB.Append(BrironexConvert.ToString(rowDet["Strength"]).Replace(',', ' ').Replace("\r\n", " ") + ",");
                                //Generic Name
                                objSB = objSB.Append(",");
                                //Batch
                                objSB = objSB.Append(BrironexConvert.ToString(rowDet["BatchToPrint"]).Replace(',', ' ').Replace("\r\n", " ") + ",");
                                //ExpDate
                                if (BrironexConvert.ToString(rowDet["ExpiryDate"]).Trim().Length > 0)
                                    objSB = objSB.Append(BrironexConvert.ToDateTime(rowDet["ExpiryDate"]).Day.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(rowDet["ExpiryDate"]).Month.ToString().PadLeft(2, '0') + BrironexConvert.ToDateTime(rowDet["ExpiryDate"]).Year.ToString().PadLeft(4, '0') + ",");//Expiry Date
                                else
                                    objSB = objSB.Append(",");//Expiry Date
                                // The GST and pre-GST layouts differ in both column count and
                                // column order, so every reader of this file must know which
                                // layout was written. The header tag "BRIRONEX2.2" or
                                // "BRIRONEX1.1" records the choice.
                                if (ForGST == true)
                                {
                                    //Pack Qty
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["TradeRate"]) + ",");
                                    //Pack Rate
                                    objSB = objSB.Append(BrironexConvert.ToString(BrironexConvert.ToChar(rowDet["RateUnit"]) == '1' ? rowDet["Rate"] : (BrironexConvert.ToDecimal(rowDet["Rate"]) * BrironexConvert.ToDecimal(rowDet["ProdConv1"]))) + ",");
                                    //MRP
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["MRPToPrint"]) + ",");
                                    //Free with Batch Flag
                                    objSB = objSB.Append((BrironexConvert.ToBoolean(rowDet["AddLT"]) == true ? "1" : "0") + ",");
                                    //Expiry Discount Percent
                                    objSB = objSB.Append(",");
                                    //Qty
                                    objSB = objSB.Append((BrironexConvert.ToChar(rowDet["QtyUnit"]) == '1' ? BrironexConvert.ToString(rowDet["Qty"]) : BrironexConvert.ToString(BrironexConvert.ToDecimal(rowDet["Qty"]) / BrironexConvert.ToDecimal(rowDet["ProdConv1"]))) + ",");
                                    //Free Qty
                                    objSB = objSB.Append((BrironexConvert.ToChar(rowDet["FreeQtyUnit"]) == '1' ? BrironexConvert.ToString(rowDet["FreeQty"]) : BrironexConvert.ToString(BrironexConvert.ToDecimal(rowDet["FreeQty"]) / BrironexConvert.ToDecimal(rowDet["ProdConv1"]))) + ",");
                                    //Trade Discount
                                    objSB = objSB.Append(Math.Round(BrironexConvert.ToDecimal(rowDet["TradeDisc"]), 2).ToString() + ",");
                                    //Special Discount
                                    objSB = objSB.Append("0,");
                                    //Scheme Discount
                                    objSB = objSB.Append(Math.Round(BrironexConvert.ToDecimal(rowDet["SchemeDisc"]), 2).ToString() + ",");
                                    //Cash Discount
                                    objSB = objSB.Append("0,");
                                    //Taxable Amt
                                    objSB = objSB.Append(Math.Round(BrironexConvert.ToDecimal(rowDet["TaxableAmt"]), 2).ToString() + ",");
                                    //SC Rate
                                    objSB = objSB.Append(Math.Round(BrironexConvert.ToDecimal(rowDet["SCRate"]), 2).ToString() + ",");
                                    //SC Amt
                                    objSB = objSB.Append("0,");
                                    //TIN No
                                    objSB = objSB.Append("0,");
                                    //MRP Value
                                    objSB = objSB.Append("0,");
                                    //GST Rate
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["TaxRate"]) + ",");
                                    //GST Amt
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["TaxAmt"]) + ",");
                                    //CESS Rate
                                    objSB = objSB.Append("0,");
                                    //CESS Amt
                                    objSB = objSB.Append("0,");
                                }
                                else
                                {
                                    //Pack Qty
                                    objSB = objSB.Append("1,");
                                    //Subpack Qty.
                                    objSB = objSB.Append("1,");
                                    //Tax
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["TaxRate"]) + ",");
                                    //Trade Rate
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["TradeRate"]) + ",");
                                    //Pack Rate
                                    objSB = objSB.Append(BrironexConvert.ToString(BrironexConvert.ToChar(rowDet["RateUnit"]) == '1' ? rowDet["Rate"] : (BrironexConvert.ToDecimal(rowDet["Rate"]) * BrironexConvert.ToDecimal(rowDet["ProdConv1"]))) + ",");
                                    //SalePack Rate
                                    objSB = objSB.Append(",");
                                    //MRP
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["MRPToPrint"]) + ",");
                                    //Free with Batch Flag
                                    objSB = objSB.Append((BrironexConvert.ToBoolean(rowDet["AddLT"]) == true ? "1" : "0") + ",");
                                    //Excise
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["ExciseRate"]) + ",");
                                    //VAT Rate
                                    objSB = objSB.Append(",");
                                    //Qty
                                    objSB = objSB.Append((BrironexConvert.ToChar(rowDet["QtyUnit"]) == '1' ? BrironexConvert.ToString(rowDet["Qty"]) : BrironexConvert.ToString(BrironexConvert.ToDecimal(rowDet["Qty"]) / BrironexConvert.ToDecimal(rowDet["ProdConv1"]))) + ",");
                                    //Free Qty
                                    objSB = objSB.Append((BrironexConvert.ToChar(rowDet["FreeQtyUnit"]) == '1' ? BrironexConvert.ToString(rowDet["FreeQty"]) : BrironexConvert.ToString(BrironexConvert.ToDecimal(rowDet["FreeQty"]) / BrironexConvert.ToDecimal(rowDet["ProdConv1"]))) + ",");
                                    //Trade Discount
                                    objSB = objSB.Append(Math.Round(BrironexConvert.ToDecimal(rowDet["TradeDisc"]), 2).ToString() + ",");
                                    //Special Discount
                                    objSB = objSB.Append("0,");
                                    //Scheme Discount
                                    objSB = objSB.Append(Math.Round(BrironexConvert.ToDecimal(rowDet["SchemeDisc"]), 2).ToString() + ",");
                                    //Cash Discount
                                    objSB = objSB.Append("0,");
                                }
                                //HSN Code
                                objSB = objSB.Append(BrironexConvert.ToString(rowDet["HSNCode"]) + ",");
                                //Barcode
                                objSB = objSB.Append(BrironexConvert.ToInt64((rowDet["BarCode"])).ToString() + ",");
                                // The GST layout ends the row with only the lot discount, while
                                // the pre-GST layout writes color, lot alias and lot discount, so
                                // the two differ in column count here as well.
                                if (ForGST == true)
                                {
                                    //Lot Disc
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["LotDisc"]) + ",");
                                }
                                else
                                {
                                    //Color
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["ColorToPrint"]).Replace(',', ' ').Replace("\r\n", " ") + ",");
                                    //Lot Alias
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["LotAlias"]) + ",");
                                    //Lot Disc
                                    objSB = objSB.Append(BrironexConvert.ToString(rowDet["LotDisc"]) + ",");
                                }

                                // Closes the detail row with CRLF after its trailing comma.
                                objSB = objSB.Append("\r\n");

                            }
                        }
                        //Footer
                        objSB = objSB.Append("F,");//Line Type
                        // Footer amounts are written without rounding, unlike the detail
                        // discounts, which are rounded to two places.
                        objSB = objSB.Append(BrironexConvert.ToDecimal(rowTran["GrossAmt"]).ToString() + ",");//Gross Amt
                        // Total trade discount for the document.
                        objSB = objSB.Append(BrironexConvert.ToDecimal(rowTran["TradeDiscAmt"]).ToString() + ",");//Trade Discount
                        // Total scheme discount for the document.
                        objSB = objSB.Append(BrironexConvert.ToDecimal(rowTran["SchemeDiscAmt"]).ToString() + ",");//Scheme Discount
                        // The GST footer writes zero for excise and blanks or zeros for the older
                        // tax columns, while the pre-GST footer carries the real excise amount.
                        if (ForGST == true)
                        {
                            // Excise is always zero in the GST footer.
                            objSB = objSB.Append(("0") + ",");//Excise
                                                              //Footer
                            objSB = objSB.Append(("0") + ",");//TN V A T1
                            // Legacy tax columns are kept only as fillers so the adjustment and
                            // totals stay at their expected positions.
                            objSB = objSB.Append(("0") + ",");//CST 1
                            // Filler zero for the local sales tax column.
                            objSB = objSB.Append(("0") + ",");//Local Sales Tax 1
                            // Filler zero.
                            objSB = objSB.Append(("0") + ",");//CS-T1 SC
                            // Filler zero for surcharge.
                            objSB = objSB.Append(("0") + ",");//Surcharge
                            // This GST column is empty rather than "0".
                            objSB = objSB.Append(",");//T N C S T1
                            // Filler zero.
                            objSB = objSB.Append(("0") + ",");//CST 2
                            // Empty in the GST layout.
                            objSB = objSB.Append(",");//TN V A T2
                            // Filler zero for TCS.
                            objSB = objSB.Append(("0") + ",");//TCS
                            // Empty in the GST layout.
                            objSB = objSB.Append(",");//Local Sales Tax 2
                            // Filler zero.
                            objSB = objSB.Append(("0") + ",");//CST 2 SCITCS2
                            // Freight is left empty in the GST layout.
                            objSB = objSB.Append(",");//Freight
                            // Last of the fourteen GST tax and filler columns before the shared
                            // adjustment field.
                            objSB = objSB.Append(("0") + ",");//Adjustment 2
                        }
                        else
                        {
                            // Pre-GST footer starts its tax block with the document's excise
                            // amount.
                            objSB = objSB.Append(BrironexConvert.ToDecimal(rowTran["ExciseAmt"]).ToString() + ",");//Excise
                                                                                                               //Footer
                            objSB = objSB.Append(("0") + ",");//TN V A T1
                            // The remaining pre-GST tax columns are all written as "0".
                            objSB = objSB.Append(("0") + ",");//CST 1
                            // Filler zero.
                            objSB = objSB.Append(("0") + ",");//Local Sales Tax 1
                            // Filler zero.
                            objSB = objSB.Append(("0") + ",");//CS-T1 SC
                            // Filler zero for surcharge.
                            objSB = objSB.Append(("0") + ",");//Surcharge
                            // Written as "0" here where the GST layout leaves it empty.
                            objSB = objSB.Append(("0") + ",");//T N C S T1
                            // Filler zero.
                            objSB = objSB.Append(("0") + ",");//CST 2
                            // Filler zero.
                            objSB = objSB.Append(("0") + ",");//TN V A T2
                            // Filler zero for TCS.
                            objSB = objSB.Append(("0") + ",");//TCS
                            // Filler zero.
                            objSB = objSB.Append(("0") + ",");//Local Sales Tax 2
                            // Filler zero.
                            objSB = objSB.Append(("0") + ",");//CST 2 SCITCS2
                            // Freight is zero in this layout.
                            objSB = objSB.Append(("0") + ",");//Freight
                            // Filler zero.
                            objSB = objSB.Append(("0") + ",");//Adjustment 2
                            // Unlabelled extra zero, making the pre-GST tax block fifteen columns
                            // against fourteen in the GST layout.
                            objSB = objSB.Append(("0") + ",");
                        }
                        // Both layouts share the closing columns from the adjustment amount
                        // onward.
                        objSB = objSB.Append(BrironexConvert.ToDecimal(rowTran["OtherAdjAmt"]).ToString() + ",");//Adjustment
                        // Cash discount value as stored on the transaction.
                        objSB = objSB.Append(BrironexConvert.ToDecimal(rowTran["CashDisc"]).ToString() + ",");//Cash Disco % 
                        // Cash discount amount deducted from the bill.
                        objSB = objSB.Append(BrironexConvert.ToDecimal(rowTran["CashDiscAmt"]).ToString() + ",");//Cash Laess Disc Amt
                        // Round-off difference applied to reach the net amount.
                        objSB = objSB.Append(BrironexConvert.ToDecimal(rowTran["RoundOfDiff"]).ToString() + ",");//Rounded Off
                        // Net payable is the last footer field.
                        objSB = objSB.Append(BrironexConvert.ToDecimal(rowTran["NetAmt"]).ToString() + ",");//Net Payable
                        // Ends the footer, after which the next transaction's header follows
                        // directly.
                        objSB = objSB.Append("\r\n");

                    }

                }
            }

            // Returns the same builder created at the start, holding every transaction in row
            // order.
            return objSB;
        }
        /// <summary>
        /// Opens the file at Path and delegates parsing to the overload that takes a StreamReader,
        /// passing ForGST, true, VersionNo, SchemeDiscType and the ErrorLog reference.
        /// </summary>
        public DataSet CreateDataSetFromCSVA1(string Path, DataSet dsCSV,string VersionNo,char SchemeDiscType, ref string ErrorLog, bool ForGST = false)
        {
            // Declared outside the try so the finally block can close it.
            System.IO.StreamReader objReader;
            // File.OpenText is called before the try, so a missing or locked file raises its
            // exception to the caller without going through the handler or log below.
            objReader = System.IO.File.OpenText(Path);
            // Errors raised while parsing are logged and turned into a null result.
            try
            {
                // The overload's return value is ignored; on success this method returns the dsCSV
                // reference it was given.
                CreateDataSetFromCSVA1(objReader, dsCSV, ForGST, true, VersionNo, SchemeDiscType, ref ErrorLog);
            }
            catch (Exception exc)
            {
                // Passes the exception and its message to the shared error handler, tagged
                // "CreateCSVA1".
                SystemClass.GlobalError.ErrorHandling(100, exc, true, exc.Message, "CreateCSVA1");
                // A null result tells the caller the import failed; ErrorLog keeps whatever the
                // overload wrote into it before the failure.
                dsCSV=null;
            }
            finally
            {
                // Closing in finally releases the file handle whether or not parsing failed.
                objReader.Close();
            }
            // Either the dsCSV reference passed in, or null when an exception was caught.
            return dsCSV;
        }
    }
}
