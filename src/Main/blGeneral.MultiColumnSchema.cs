/*
 * Adds a fixed set of 281 extra columns to one named DataTable inside a DataSet. The set is nine
 * numbered series of thirty (Qty, MRP, SaleRate, TradeRate, DistributionRate, Rate, FreeQty, Batch
 * and CurrQty, each numbered 1 to 30), followed by five Increase…By columns, one RateName column
 * and five MiddleSize…By columns. The method works only on the DataSet and table name passed in
 * and keeps no state of its own in the class. Whether Qty1 is present decides whether anything is
 * done at all, so calling it again on the same table changes nothing. Every column gets a caption
 * equal to its name plus "/N", and pending changes in the DataSet are accepted at the end.
 */
using GeneralClass;
using System;
using System.Data.OleDb;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Microsoft.Data.SqlClient;

namespace BL.Main
{
    partial class blGeneral : blBase
    {
        #region Multi Column Columns
        /// <summary>
        /// Changes the schema of the named table in place and returns nothing, so callers see the
        /// result through the same DataSet reference. The table must already exist. The
        /// DataTableCollection string indexer returns null for an unknown name, so the first
        /// .Columns access then throws NullReferenceException, as it also does when ds is null.
        /// Every statement fetches the table again by name instead of holding it in a local. Any
        /// edit to that expression in one statement must therefore be mirrored in its partner
        /// Caption statement, or the two would target different things.
        /// </summary>
        public void AddMultiColumnQtyColumn(DataSet ds, String TableName)
        {
            // Qty1 is the only column tested, and it stands for the whole block. If it exists,
            // none of the 281 columns are added, even when some others are absent. If it is
            // absent, all of them are added. A repeated call is therefore a no-op and also skips
            // AcceptChanges. If the table lacks Qty1 but already holds a later name such as MRP1
            // or RateName, Columns.Add throws DuplicateNameException at that column. The columns
            // added before it stay in place and the rest are never added.
            if (!ds.Tables[TableName].Columns.Contains("Qty1"))
            {
                // Columns.Add(name, type) appends at the end, so ordinals follow the order of
                // these statements. Worked example: a table with 10 columns (ordinals 0 to 9) gets
                // Qty1 at ordinal 10 and Qty30 at 39. No DefaultValue is set, so rows already in
                // the table hold DBNull in each new column. Readers must handle DBNull rather than
                // expect zero.
                ds.Tables[TableName].Columns.Add("Qty1", typeof(Decimal));
                // Caption is set as a separate step because this Add overload leaves Caption equal
                // to ColumnName. The column is fetched back by the same literal, and the string
                // indexer returns null for an absent name. A mismatch between the two literals
                // therefore fails here with NullReferenceException instead of labelling some other
                // column. The caption is always the name with "/N" appended: Qty1 is captioned
                // "Qty1/N".
                ds.Tables[TableName].Columns["Qty1"].Caption = "Qty1/N";

                // Qty2 through Qty30 repeat the same Add-then-Caption pair with only the number
                // changed. The numbers run from 1 to 30 without gaps, and each pair must keep its
                // name literal and caption literal in step.
                ds.Tables[TableName].Columns.Add("Qty2", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty2"].Caption = "Qty2/N";

                ds.Tables[TableName].Columns.Add("Qty3", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty3"].Caption = "Qty3/N";

                ds.Tables[TableName].Columns.Add("Qty4", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty4"].Caption = "Qty4/N";

                ds.Tables[TableName].Columns.Add("Qty5", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty5"].Caption = "Qty5/N";

                ds.Tables[TableName].Columns.Add("Qty6", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty6"].Caption = "Qty6/N";

                ds.Tables[TableName].Columns.Add("Qty7", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty7"].Caption = "Qty7/N";

                ds.Tables[TableName].Columns.Add("Qty8", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty8"].Caption = "Qty8/N";

                ds.Tables[TableName].Columns.Add("Qty9", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty9"].Caption = "Qty9/N";

                // Names are matched as whole strings, not by prefix, so Qty10 through Qty19 do not
                // clash with Qty1. For the same reason, a table holding only Qty10 does not
                // satisfy the guard on Qty1.
                ds.Tables[TableName].Columns.Add("Qty10", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty10"].Caption = "Qty10/N";

                ds.Tables[TableName].Columns.Add("Qty11", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty11"].Caption = "Qty11/N";

                ds.Tables[TableName].Columns.Add("Qty12", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty12"].Caption = "Qty12/N";

                ds.Tables[TableName].Columns.Add("Qty13", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty13"].Caption = "Qty13/N";

                ds.Tables[TableName].Columns.Add("Qty14", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty14"].Caption = "Qty14/N";

                ds.Tables[TableName].Columns.Add("Qty15", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty15"].Caption = "Qty15/N";

                ds.Tables[TableName].Columns.Add("Qty16", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty16"].Caption = "Qty16/N";

                ds.Tables[TableName].Columns.Add("Qty17", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty17"].Caption = "Qty17/N";

                ds.Tables[TableName].Columns.Add("Qty18", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty18"].Caption = "Qty18/N";

                ds.Tables[TableName].Columns.Add("Qty19", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty19"].Caption = "Qty19/N";

                // The ordinal of QtyN is the starting column count plus N minus 1; with the
                // 10-column example Qty20 lands at 10 + 19 = 29.
                ds.Tables[TableName].Columns.Add("Qty20", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty20"].Caption = "Qty20/N";

                ds.Tables[TableName].Columns.Add("Qty21", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty21"].Caption = "Qty21/N";

                ds.Tables[TableName].Columns.Add("Qty22", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty22"].Caption = "Qty22/N";

                ds.Tables[TableName].Columns.Add("Qty23", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty23"].Caption = "Qty23/N";

                ds.Tables[TableName].Columns.Add("Qty24", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty24"].Caption = "Qty24/N";

                ds.Tables[TableName].Columns.Add("Qty25", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty25"].Caption = "Qty25/N";

                ds.Tables[TableName].Columns.Add("Qty26", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty26"].Caption = "Qty26/N";

                ds.Tables[TableName].Columns.Add("Qty27", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty27"].Caption = "Qty27/N";

                ds.Tables[TableName].Columns.Add("Qty28", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty28"].Caption = "Qty28/N";

                ds.Tables[TableName].Columns.Add("Qty29", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty29"].Caption = "Qty29/N";

                // Qty30 closes the first series at thirty columns. The eight series that follow
                // use the same 1 to 30 range, so code that walks these columns with a loop counter
                // can use one bound for all nine.
                ds.Tables[TableName].Columns.Add("Qty30", typeof(Decimal));
                ds.Tables[TableName].Columns["Qty30"].Caption = "Qty30/N";

                // MRP starts directly after Qty30, at the starting count plus 30: with the
                // 10-column example MRP1 is ordinal 40 and MRP30 is 69. Like Qty, every MRP column
                // is typed Decimal, so its cells hold System.Decimal values or DBNull.
                ds.Tables[TableName].Columns.Add("MRP1", typeof(Decimal));
                // Row access by name uses ColumnName, not Caption. row["MRP1"] finds this column,
                // while the caption text "MRP1/N" is not a column name and finds nothing.
                ds.Tables[TableName].Columns["MRP1"].Caption = "MRP1/N";

                ds.Tables[TableName].Columns.Add("MRP2", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP2"].Caption = "MRP2/N";

                ds.Tables[TableName].Columns.Add("MRP3", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP3"].Caption = "MRP3/N";

                ds.Tables[TableName].Columns.Add("MRP4", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP4"].Caption = "MRP4/N";

                ds.Tables[TableName].Columns.Add("MRP5", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP5"].Caption = "MRP5/N";

                ds.Tables[TableName].Columns.Add("MRP6", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP6"].Caption = "MRP6/N";

                ds.Tables[TableName].Columns.Add("MRP7", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP7"].Caption = "MRP7/N";

                ds.Tables[TableName].Columns.Add("MRP8", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP8"].Caption = "MRP8/N";

                ds.Tables[TableName].Columns.Add("MRP9", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP9"].Caption = "MRP9/N";

                // From MRP10 on the suffix has two digits. Sorting columns by name would put MRP10
                // before MRP2, while ordinal order stays numeric because it follows the order of
                // the Add calls.
                ds.Tables[TableName].Columns.Add("MRP10", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP10"].Caption = "MRP10/N";

                ds.Tables[TableName].Columns.Add("MRP11", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP11"].Caption = "MRP11/N";

                ds.Tables[TableName].Columns.Add("MRP12", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP12"].Caption = "MRP12/N";

                ds.Tables[TableName].Columns.Add("MRP13", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP13"].Caption = "MRP13/N";

                ds.Tables[TableName].Columns.Add("MRP14", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP14"].Caption = "MRP14/N";

                ds.Tables[TableName].Columns.Add("MRP15", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP15"].Caption = "MRP15/N";

                ds.Tables[TableName].Columns.Add("MRP16", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP16"].Caption = "MRP16/N";

                ds.Tables[TableName].Columns.Add("MRP17", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP17"].Caption = "MRP17/N";

                ds.Tables[TableName].Columns.Add("MRP18", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP18"].Caption = "MRP18/N";

                ds.Tables[TableName].Columns.Add("MRP19", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP19"].Caption = "MRP19/N";

                ds.Tables[TableName].Columns.Add("MRP20", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP20"].Caption = "MRP20/N";

                ds.Tables[TableName].Columns.Add("MRP21", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP21"].Caption = "MRP21/N";

                ds.Tables[TableName].Columns.Add("MRP22", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP22"].Caption = "MRP22/N";

                ds.Tables[TableName].Columns.Add("MRP23", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP23"].Caption = "MRP23/N";

                ds.Tables[TableName].Columns.Add("MRP24", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP24"].Caption = "MRP24/N";

                ds.Tables[TableName].Columns.Add("MRP25", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP25"].Caption = "MRP25/N";

                ds.Tables[TableName].Columns.Add("MRP26", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP26"].Caption = "MRP26/N";

                ds.Tables[TableName].Columns.Add("MRP27", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP27"].Caption = "MRP27/N";

                ds.Tables[TableName].Columns.Add("MRP28", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP28"].Caption = "MRP28/N";

                ds.Tables[TableName].Columns.Add("MRP29", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP29"].Caption = "MRP29/N";

                // MRP30 is the sixtieth column added; with the example table it sits at ordinal
                // 69.
                ds.Tables[TableName].Columns.Add("MRP30", typeof(Decimal));
                ds.Tables[TableName].Columns["MRP30"].Caption = "MRP30/N";

                // SaleRate is the third block of thirty, at ordinals start+60 to start+89, which
                // is 70 to 99 in the 10-column example.
                ds.Tables[TableName].Columns.Add("SaleRate1", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate1"].Caption = "SaleRate1/N";

                ds.Tables[TableName].Columns.Add("SaleRate2", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate2"].Caption = "SaleRate2/N";

                ds.Tables[TableName].Columns.Add("SaleRate3", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate3"].Caption = "SaleRate3/N";

                ds.Tables[TableName].Columns.Add("SaleRate4", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate4"].Caption = "SaleRate4/N";

                ds.Tables[TableName].Columns.Add("SaleRate5", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate5"].Caption = "SaleRate5/N";

                ds.Tables[TableName].Columns.Add("SaleRate6", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate6"].Caption = "SaleRate6/N";

                ds.Tables[TableName].Columns.Add("SaleRate7", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate7"].Caption = "SaleRate7/N";

                ds.Tables[TableName].Columns.Add("SaleRate8", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate8"].Caption = "SaleRate8/N";

                ds.Tables[TableName].Columns.Add("SaleRate9", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate9"].Caption = "SaleRate9/N";

                // Ordinal formula for the numbered series: start + 30 × block + (N − 1), with Qty
                // as block 0. SaleRate is block 2, so SaleRate10 is 10 + 60 + 9 = 79 in the
                // example.
                ds.Tables[TableName].Columns.Add("SaleRate10", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate10"].Caption = "SaleRate10/N";

                ds.Tables[TableName].Columns.Add("SaleRate11", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate11"].Caption = "SaleRate11/N";

                ds.Tables[TableName].Columns.Add("SaleRate12", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate12"].Caption = "SaleRate12/N";

                ds.Tables[TableName].Columns.Add("SaleRate13", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate13"].Caption = "SaleRate13/N";

                ds.Tables[TableName].Columns.Add("SaleRate14", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate14"].Caption = "SaleRate14/N";

                ds.Tables[TableName].Columns.Add("SaleRate15", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate15"].Caption = "SaleRate15/N";

                ds.Tables[TableName].Columns.Add("SaleRate16", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate16"].Caption = "SaleRate16/N";

                ds.Tables[TableName].Columns.Add("SaleRate17", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate17"].Caption = "SaleRate17/N";

                ds.Tables[TableName].Columns.Add("SaleRate18", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate18"].Caption = "SaleRate18/N";

                ds.Tables[TableName].Columns.Add("SaleRate19", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate19"].Caption = "SaleRate19/N";

                ds.Tables[TableName].Columns.Add("SaleRate20", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate20"].Caption = "SaleRate20/N";

                ds.Tables[TableName].Columns.Add("SaleRate21", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate21"].Caption = "SaleRate21/N";

                ds.Tables[TableName].Columns.Add("SaleRate22", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate22"].Caption = "SaleRate22/N";

                ds.Tables[TableName].Columns.Add("SaleRate23", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate23"].Caption = "SaleRate23/N";

                ds.Tables[TableName].Columns.Add("SaleRate24", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate24"].Caption = "SaleRate24/N";

                ds.Tables[TableName].Columns.Add("SaleRate25", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate25"].Caption = "SaleRate25/N";

                ds.Tables[TableName].Columns.Add("SaleRate26", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate26"].Caption = "SaleRate26/N";

                ds.Tables[TableName].Columns.Add("SaleRate27", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate27"].Caption = "SaleRate27/N";

                ds.Tables[TableName].Columns.Add("SaleRate28", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate28"].Caption = "SaleRate28/N";

                ds.Tables[TableName].Columns.Add("SaleRate29", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate29"].Caption = "SaleRate29/N";

                // SaleRate30 is the ninetieth column added, ordinal 99 in the example.
                ds.Tables[TableName].Columns.Add("SaleRate30", typeof(Decimal));
                ds.Tables[TableName].Columns["SaleRate30"].Caption = "SaleRate30/N";

                // TradeRate is block 3, covering added columns 91 to 120 and ordinals 100 to 129
                // in the example. AllowDBNull is left at its default of true, so these cells, like
                // all the others here, accept null.
                ds.Tables[TableName].Columns.Add("TradeRate1", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate1"].Caption = "TradeRate1/N";

                ds.Tables[TableName].Columns.Add("TradeRate2", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate2"].Caption = "TradeRate2/N";

                ds.Tables[TableName].Columns.Add("TradeRate3", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate3"].Caption = "TradeRate3/N";

                ds.Tables[TableName].Columns.Add("TradeRate4", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate4"].Caption = "TradeRate4/N";

                ds.Tables[TableName].Columns.Add("TradeRate5", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate5"].Caption = "TradeRate5/N";

                ds.Tables[TableName].Columns.Add("TradeRate6", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate6"].Caption = "TradeRate6/N";

                ds.Tables[TableName].Columns.Add("TradeRate7", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate7"].Caption = "TradeRate7/N";

                ds.Tables[TableName].Columns.Add("TradeRate8", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate8"].Caption = "TradeRate8/N";

                ds.Tables[TableName].Columns.Add("TradeRate9", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate9"].Caption = "TradeRate9/N";

                ds.Tables[TableName].Columns.Add("TradeRate10", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate10"].Caption = "TradeRate10/N";

                ds.Tables[TableName].Columns.Add("TradeRate11", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate11"].Caption = "TradeRate11/N";

                ds.Tables[TableName].Columns.Add("TradeRate12", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate12"].Caption = "TradeRate12/N";

                ds.Tables[TableName].Columns.Add("TradeRate13", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate13"].Caption = "TradeRate13/N";

                ds.Tables[TableName].Columns.Add("TradeRate14", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate14"].Caption = "TradeRate14/N";

                ds.Tables[TableName].Columns.Add("TradeRate15", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate15"].Caption = "TradeRate15/N";

                ds.Tables[TableName].Columns.Add("TradeRate16", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate16"].Caption = "TradeRate16/N";

                ds.Tables[TableName].Columns.Add("TradeRate17", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate17"].Caption = "TradeRate17/N";

                ds.Tables[TableName].Columns.Add("TradeRate18", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate18"].Caption = "TradeRate18/N";

                ds.Tables[TableName].Columns.Add("TradeRate19", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate19"].Caption = "TradeRate19/N";

                // TradeRate20 by the formula: 10 + 90 + 19 = 119 in the example.
                ds.Tables[TableName].Columns.Add("TradeRate20", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate20"].Caption = "TradeRate20/N";

                ds.Tables[TableName].Columns.Add("TradeRate21", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate21"].Caption = "TradeRate21/N";

                ds.Tables[TableName].Columns.Add("TradeRate22", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate22"].Caption = "TradeRate22/N";

                ds.Tables[TableName].Columns.Add("TradeRate23", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate23"].Caption = "TradeRate23/N";

                ds.Tables[TableName].Columns.Add("TradeRate24", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate24"].Caption = "TradeRate24/N";

                ds.Tables[TableName].Columns.Add("TradeRate25", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate25"].Caption = "TradeRate25/N";

                ds.Tables[TableName].Columns.Add("TradeRate26", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate26"].Caption = "TradeRate26/N";

                ds.Tables[TableName].Columns.Add("TradeRate27", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate27"].Caption = "TradeRate27/N";

                ds.Tables[TableName].Columns.Add("TradeRate28", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate28"].Caption = "TradeRate28/N";

                ds.Tables[TableName].Columns.Add("TradeRate29", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate29"].Caption = "TradeRate29/N";

                ds.Tables[TableName].Columns.Add("TradeRate30", typeof(Decimal));
                ds.Tables[TableName].Columns["TradeRate30"].Caption = "TradeRate30/N";

                // DistributionRate is block 4, at ordinals 130 to 159 in the example. Its captions
                // are the longest of the numbered series, ending with "DistributionRate30/N".
                ds.Tables[TableName].Columns.Add("DistributionRate1", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate1"].Caption = "DistributionRate1/N";

                ds.Tables[TableName].Columns.Add("DistributionRate2", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate2"].Caption = "DistributionRate2/N";

                ds.Tables[TableName].Columns.Add("DistributionRate3", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate3"].Caption = "DistributionRate3/N";

                ds.Tables[TableName].Columns.Add("DistributionRate4", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate4"].Caption = "DistributionRate4/N";

                ds.Tables[TableName].Columns.Add("DistributionRate5", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate5"].Caption = "DistributionRate5/N";

                ds.Tables[TableName].Columns.Add("DistributionRate6", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate6"].Caption = "DistributionRate6/N";

                ds.Tables[TableName].Columns.Add("DistributionRate7", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate7"].Caption = "DistributionRate7/N";

                ds.Tables[TableName].Columns.Add("DistributionRate8", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate8"].Caption = "DistributionRate8/N";

                ds.Tables[TableName].Columns.Add("DistributionRate9", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate9"].Caption = "DistributionRate9/N";

                // DistributionRate10: 10 + 120 + 9 = 139 in the example.
                ds.Tables[TableName].Columns.Add("DistributionRate10", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate10"].Caption = "DistributionRate10/N";

                ds.Tables[TableName].Columns.Add("DistributionRate11", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate11"].Caption = "DistributionRate11/N";

                ds.Tables[TableName].Columns.Add("DistributionRate12", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate12"].Caption = "DistributionRate12/N";

                ds.Tables[TableName].Columns.Add("DistributionRate13", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate13"].Caption = "DistributionRate13/N";

                ds.Tables[TableName].Columns.Add("DistributionRate14", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate14"].Caption = "DistributionRate14/N";

                ds.Tables[TableName].Columns.Add("DistributionRate15", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate15"].Caption = "DistributionRate15/N";

                ds.Tables[TableName].Columns.Add("DistributionRate16", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate16"].Caption = "DistributionRate16/N";

                ds.Tables[TableName].Columns.Add("DistributionRate17", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate17"].Caption = "DistributionRate17/N";

                ds.Tables[TableName].Columns.Add("DistributionRate18", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate18"].Caption = "DistributionRate18/N";

                ds.Tables[TableName].Columns.Add("DistributionRate19", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate19"].Caption = "DistributionRate19/N";

                // DistributionRate20: 10 + 120 + 19 = 149 in the example, with ten more columns to
                // follow in this block.
                ds.Tables[TableName].Columns.Add("DistributionRate20", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate20"].Caption = "DistributionRate20/N";

                ds.Tables[TableName].Columns.Add("DistributionRate21", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate21"].Caption = "DistributionRate21/N";

                ds.Tables[TableName].Columns.Add("DistributionRate22", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate22"].Caption = "DistributionRate22/N";

                ds.Tables[TableName].Columns.Add("DistributionRate23", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate23"].Caption = "DistributionRate23/N";

                ds.Tables[TableName].Columns.Add("DistributionRate24", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate24"].Caption = "DistributionRate24/N";

                ds.Tables[TableName].Columns.Add("DistributionRate25", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate25"].Caption = "DistributionRate25/N";

                ds.Tables[TableName].Columns.Add("DistributionRate26", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate26"].Caption = "DistributionRate26/N";

                ds.Tables[TableName].Columns.Add("DistributionRate27", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate27"].Caption = "DistributionRate27/N";

                ds.Tables[TableName].Columns.Add("DistributionRate28", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate28"].Caption = "DistributionRate28/N";

                ds.Tables[TableName].Columns.Add("DistributionRate29", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate29"].Caption = "DistributionRate29/N";

                ds.Tables[TableName].Columns.Add("DistributionRate30", typeof(Decimal));
                ds.Tables[TableName].Columns["DistributionRate30"].Caption = "DistributionRate30/N";

                // The plain Rate series is block 5, at ordinals 160 to 189 in the example. Because
                // names match as whole strings, Rate1 coexists with SaleRate1, TradeRate1 and
                // DistributionRate1, and a lookup of "Rate1" never returns one of those.
                ds.Tables[TableName].Columns.Add("Rate1", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate1"].Caption = "Rate1/N";

                ds.Tables[TableName].Columns.Add("Rate2", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate2"].Caption = "Rate2/N";

                ds.Tables[TableName].Columns.Add("Rate3", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate3"].Caption = "Rate3/N";

                ds.Tables[TableName].Columns.Add("Rate4", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate4"].Caption = "Rate4/N";

                ds.Tables[TableName].Columns.Add("Rate5", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate5"].Caption = "Rate5/N";

                ds.Tables[TableName].Columns.Add("Rate6", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate6"].Caption = "Rate6/N";

                ds.Tables[TableName].Columns.Add("Rate7", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate7"].Caption = "Rate7/N";

                ds.Tables[TableName].Columns.Add("Rate8", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate8"].Caption = "Rate8/N";

                ds.Tables[TableName].Columns.Add("Rate9", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate9"].Caption = "Rate9/N";

                // Rate10: 10 + 150 + 9 = 169 in the example.
                ds.Tables[TableName].Columns.Add("Rate10", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate10"].Caption = "Rate10/N";

                ds.Tables[TableName].Columns.Add("Rate11", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate11"].Caption = "Rate11/N";

                ds.Tables[TableName].Columns.Add("Rate12", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate12"].Caption = "Rate12/N";

                ds.Tables[TableName].Columns.Add("Rate13", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate13"].Caption = "Rate13/N";

                ds.Tables[TableName].Columns.Add("Rate14", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate14"].Caption = "Rate14/N";

                ds.Tables[TableName].Columns.Add("Rate15", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate15"].Caption = "Rate15/N";

                ds.Tables[TableName].Columns.Add("Rate16", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate16"].Caption = "Rate16/N";

                ds.Tables[TableName].Columns.Add("Rate17", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate17"].Caption = "Rate17/N";

                ds.Tables[TableName].Columns.Add("Rate18", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate18"].Caption = "Rate18/N";

                ds.Tables[TableName].Columns.Add("Rate19", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate19"].Caption = "Rate19/N";

                // Rate20: 10 + 150 + 19 = 179 in the example.
                ds.Tables[TableName].Columns.Add("Rate20", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate20"].Caption = "Rate20/N";

                ds.Tables[TableName].Columns.Add("Rate21", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate21"].Caption = "Rate21/N";

                ds.Tables[TableName].Columns.Add("Rate22", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate22"].Caption = "Rate22/N";

                ds.Tables[TableName].Columns.Add("Rate23", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate23"].Caption = "Rate23/N";

                ds.Tables[TableName].Columns.Add("Rate24", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate24"].Caption = "Rate24/N";

                ds.Tables[TableName].Columns.Add("Rate25", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate25"].Caption = "Rate25/N";

                ds.Tables[TableName].Columns.Add("Rate26", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate26"].Caption = "Rate26/N";

                ds.Tables[TableName].Columns.Add("Rate27", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate27"].Caption = "Rate27/N";

                ds.Tables[TableName].Columns.Add("Rate28", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate28"].Caption = "Rate28/N";

                ds.Tables[TableName].Columns.Add("Rate29", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate29"].Caption = "Rate29/N";

                ds.Tables[TableName].Columns.Add("Rate30", typeof(Decimal));
                ds.Tables[TableName].Columns["Rate30"].Caption = "Rate30/N";

                // FreeQty is block 6 and the last Decimal series before the String one, at
                // ordinals 190 to 219 in the example. No Expression or constraint ties it to the
                // Qty or CurrQty columns, so each holds whatever value is written to it.
                ds.Tables[TableName].Columns.Add("FreeQty1", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty1"].Caption = "FreeQty1/N";

                ds.Tables[TableName].Columns.Add("FreeQty2", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty2"].Caption = "FreeQty2/N";

                ds.Tables[TableName].Columns.Add("FreeQty3", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty3"].Caption = "FreeQty3/N";

                ds.Tables[TableName].Columns.Add("FreeQty4", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty4"].Caption = "FreeQty4/N";

                ds.Tables[TableName].Columns.Add("FreeQty5", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty5"].Caption = "FreeQty5/N";

                ds.Tables[TableName].Columns.Add("FreeQty6", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty6"].Caption = "FreeQty6/N";

                ds.Tables[TableName].Columns.Add("FreeQty7", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty7"].Caption = "FreeQty7/N";

                ds.Tables[TableName].Columns.Add("FreeQty8", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty8"].Caption = "FreeQty8/N";

                ds.Tables[TableName].Columns.Add("FreeQty9", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty9"].Caption = "FreeQty9/N";

                // FreeQty10: 10 + 180 + 9 = 199 in the example.
                ds.Tables[TableName].Columns.Add("FreeQty10", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty10"].Caption = "FreeQty10/N";

                ds.Tables[TableName].Columns.Add("FreeQty11", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty11"].Caption = "FreeQty11/N";

                ds.Tables[TableName].Columns.Add("FreeQty12", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty12"].Caption = "FreeQty12/N";

                ds.Tables[TableName].Columns.Add("FreeQty13", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty13"].Caption = "FreeQty13/N";

                ds.Tables[TableName].Columns.Add("FreeQty14", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty14"].Caption = "FreeQty14/N";

                ds.Tables[TableName].Columns.Add("FreeQty15", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty15"].Caption = "FreeQty15/N";

                ds.Tables[TableName].Columns.Add("FreeQty16", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty16"].Caption = "FreeQty16/N";

                ds.Tables[TableName].Columns.Add("FreeQty17", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty17"].Caption = "FreeQty17/N";

                ds.Tables[TableName].Columns.Add("FreeQty18", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty18"].Caption = "FreeQty18/N";

                ds.Tables[TableName].Columns.Add("FreeQty19", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty19"].Caption = "FreeQty19/N";

                // FreeQty20: 10 + 180 + 19 = 209 in the example.
                ds.Tables[TableName].Columns.Add("FreeQty20", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty20"].Caption = "FreeQty20/N";

                ds.Tables[TableName].Columns.Add("FreeQty21", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty21"].Caption = "FreeQty21/N";

                ds.Tables[TableName].Columns.Add("FreeQty22", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty22"].Caption = "FreeQty22/N";

                ds.Tables[TableName].Columns.Add("FreeQty23", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty23"].Caption = "FreeQty23/N";

                ds.Tables[TableName].Columns.Add("FreeQty24", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty24"].Caption = "FreeQty24/N";

                ds.Tables[TableName].Columns.Add("FreeQty25", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty25"].Caption = "FreeQty25/N";

                ds.Tables[TableName].Columns.Add("FreeQty26", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty26"].Caption = "FreeQty26/N";

                ds.Tables[TableName].Columns.Add("FreeQty27", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty27"].Caption = "FreeQty27/N";

                ds.Tables[TableName].Columns.Add("FreeQty28", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty28"].Caption = "FreeQty28/N";

                ds.Tables[TableName].Columns.Add("FreeQty29", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty29"].Caption = "FreeQty29/N";

                ds.Tables[TableName].Columns.Add("FreeQty30", typeof(Decimal));
                ds.Tables[TableName].Columns["FreeQty30"].Caption = "FreeQty30/N";

                // Batch is the only numbered series typed String, block 7, at ordinals 220 to 249
                // in the example. New cells start as DBNull, not as an empty string, so code must
                // test for DBNull before calling string methods on them. MaxLength keeps its
                // default of -1, so no length limit is applied.
                ds.Tables[TableName].Columns.Add("Batch1", typeof(String));
                ds.Tables[TableName].Columns["Batch1"].Caption = "Batch1/N";

                ds.Tables[TableName].Columns.Add("Batch2", typeof(String));
                ds.Tables[TableName].Columns["Batch2"].Caption = "Batch2/N";

                ds.Tables[TableName].Columns.Add("Batch3", typeof(String));
                ds.Tables[TableName].Columns["Batch3"].Caption = "Batch3/N";

                ds.Tables[TableName].Columns.Add("Batch4", typeof(String));
                ds.Tables[TableName].Columns["Batch4"].Caption = "Batch4/N";

                ds.Tables[TableName].Columns.Add("Batch5", typeof(String));
                ds.Tables[TableName].Columns["Batch5"].Caption = "Batch5/N";

                ds.Tables[TableName].Columns.Add("Batch6", typeof(String));
                ds.Tables[TableName].Columns["Batch6"].Caption = "Batch6/N";

                ds.Tables[TableName].Columns.Add("Batch7", typeof(String));
                ds.Tables[TableName].Columns["Batch7"].Caption = "Batch7/N";

                ds.Tables[TableName].Columns.Add("Batch8", typeof(String));
                ds.Tables[TableName].Columns["Batch8"].Caption = "Batch8/N";

                ds.Tables[TableName].Columns.Add("Batch9", typeof(String));
                ds.Tables[TableName].Columns["Batch9"].Caption = "Batch9/N";

                // Batch10: 10 + 210 + 9 = 229 in the example.
                ds.Tables[TableName].Columns.Add("Batch10", typeof(String));
                ds.Tables[TableName].Columns["Batch10"].Caption = "Batch10/N";

                ds.Tables[TableName].Columns.Add("Batch11", typeof(String));
                ds.Tables[TableName].Columns["Batch11"].Caption = "Batch11/N";

                ds.Tables[TableName].Columns.Add("Batch12", typeof(String));
                ds.Tables[TableName].Columns["Batch12"].Caption = "Batch12/N";

                ds.Tables[TableName].Columns.Add("Batch13", typeof(String));
                ds.Tables[TableName].Columns["Batch13"].Caption = "Batch13/N";

                ds.Tables[TableName].Columns.Add("Batch14", typeof(String));
                ds.Tables[TableName].Columns["Batch14"].Caption = "Batch14/N";

                ds.Tables[TableName].Columns.Add("Batch15", typeof(String));
                ds.Tables[TableName].Columns["Batch15"].Caption = "Batch15/N";

                ds.Tables[TableName].Columns.Add("Batch16", typeof(String));
                ds.Tables[TableName].Columns["Batch16"].Caption = "Batch16/N";

                ds.Tables[TableName].Columns.Add("Batch17", typeof(String));
                ds.Tables[TableName].Columns["Batch17"].Caption = "Batch17/N";

                ds.Tables[TableName].Columns.Add("Batch18", typeof(String));
                ds.Tables[TableName].Columns["Batch18"].Caption = "Batch18/N";

                ds.Tables[TableName].Columns.Add("Batch19", typeof(String));
                ds.Tables[TableName].Columns["Batch19"].Caption = "Batch19/N";

                // Batch20: 10 + 210 + 19 = 239 in the example.
                ds.Tables[TableName].Columns.Add("Batch20", typeof(String));
                ds.Tables[TableName].Columns["Batch20"].Caption = "Batch20/N";

                ds.Tables[TableName].Columns.Add("Batch21", typeof(String));
                ds.Tables[TableName].Columns["Batch21"].Caption = "Batch21/N";

                ds.Tables[TableName].Columns.Add("Batch22", typeof(String));
                ds.Tables[TableName].Columns["Batch22"].Caption = "Batch22/N";

                ds.Tables[TableName].Columns.Add("Batch23", typeof(String));
                ds.Tables[TableName].Columns["Batch23"].Caption = "Batch23/N";

                ds.Tables[TableName].Columns.Add("Batch24", typeof(String));
                ds.Tables[TableName].Columns["Batch24"].Caption = "Batch24/N";

                ds.Tables[TableName].Columns.Add("Batch25", typeof(String));
                ds.Tables[TableName].Columns["Batch25"].Caption = "Batch25/N";

                ds.Tables[TableName].Columns.Add("Batch26", typeof(String));
                ds.Tables[TableName].Columns["Batch26"].Caption = "Batch26/N";

                ds.Tables[TableName].Columns.Add("Batch27", typeof(String));
                ds.Tables[TableName].Columns["Batch27"].Caption = "Batch27/N";

                ds.Tables[TableName].Columns.Add("Batch28", typeof(String));
                ds.Tables[TableName].Columns["Batch28"].Caption = "Batch28/N";

                ds.Tables[TableName].Columns.Add("Batch29", typeof(String));
                ds.Tables[TableName].Columns["Batch29"].Caption = "Batch29/N";

                // Batch30 ends the String series; the next series returns to Decimal.
                ds.Tables[TableName].Columns.Add("Batch30", typeof(String));
                ds.Tables[TableName].Columns["Batch30"].Caption = "Batch30/N";

                // CurrQty is block 8, the ninth and last numbered series, at ordinals 250 to 279
                // in the example.
                ds.Tables[TableName].Columns.Add("CurrQty1", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty1"].Caption = "CurrQty1/N";

                ds.Tables[TableName].Columns.Add("CurrQty2", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty2"].Caption = "CurrQty2/N";

                ds.Tables[TableName].Columns.Add("CurrQty3", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty3"].Caption = "CurrQty3/N";

                ds.Tables[TableName].Columns.Add("CurrQty4", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty4"].Caption = "CurrQty4/N";

                ds.Tables[TableName].Columns.Add("CurrQty5", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty5"].Caption = "CurrQty5/N";

                ds.Tables[TableName].Columns.Add("CurrQty6", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty6"].Caption = "CurrQty6/N";

                ds.Tables[TableName].Columns.Add("CurrQty7", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty7"].Caption = "CurrQty7/N";
                // From CurrQty8 on, the pairs sit on consecutive lines but follow the same rule:
                // one Decimal column added, then captioned with its name plus "/N".
                ds.Tables[TableName].Columns.Add("CurrQty8", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty8"].Caption = "CurrQty8/N";
                ds.Tables[TableName].Columns.Add("CurrQty9", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty9"].Caption = "CurrQty9/N";
                ds.Tables[TableName].Columns.Add("CurrQty10", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty10"].Caption = "CurrQty10/N";
                ds.Tables[TableName].Columns.Add("CurrQty11", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty11"].Caption = "CurrQty11/N";
                ds.Tables[TableName].Columns.Add("CurrQty12", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty12"].Caption = "CurrQty12/N";
                ds.Tables[TableName].Columns.Add("CurrQty13", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty13"].Caption = "CurrQty13/N";
                ds.Tables[TableName].Columns.Add("CurrQty14", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty14"].Caption = "CurrQty14/N";
                ds.Tables[TableName].Columns.Add("CurrQty15", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty15"].Caption = "CurrQty15/N";
                ds.Tables[TableName].Columns.Add("CurrQty16", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty16"].Caption = "CurrQty16/N";
                ds.Tables[TableName].Columns.Add("CurrQty17", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty17"].Caption = "CurrQty17/N";
                ds.Tables[TableName].Columns.Add("CurrQty18", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty18"].Caption = "CurrQty18/N";
                ds.Tables[TableName].Columns.Add("CurrQty19", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty19"].Caption = "CurrQty19/N";
                // CurrQty20: 10 + 240 + 19 = 269 in the example.
                ds.Tables[TableName].Columns.Add("CurrQty20", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty20"].Caption = "CurrQty20/N";
                ds.Tables[TableName].Columns.Add("CurrQty21", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty21"].Caption = "CurrQty21/N";
                ds.Tables[TableName].Columns.Add("CurrQty22", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty22"].Caption = "CurrQty22/N";
                ds.Tables[TableName].Columns.Add("CurrQty23", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty23"].Caption = "CurrQty23/N";
                ds.Tables[TableName].Columns.Add("CurrQty24", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty24"].Caption = "CurrQty24/N";
                ds.Tables[TableName].Columns.Add("CurrQty25", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty25"].Caption = "CurrQty25/N";
                ds.Tables[TableName].Columns.Add("CurrQty26", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty26"].Caption = "CurrQty26/N";
                ds.Tables[TableName].Columns.Add("CurrQty27", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty27"].Caption = "CurrQty27/N";
                ds.Tables[TableName].Columns.Add("CurrQty28", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty28"].Caption = "CurrQty28/N";
                ds.Tables[TableName].Columns.Add("CurrQty29", typeof(Decimal));
                ds.Tables[TableName].Columns["CurrQty29"].Caption = "CurrQty29/N";
                ds.Tables[TableName].Columns.Add("CurrQty30", typeof(Decimal));
                // CurrQty30 completes the numbered part. Nine series of thirty give 270 columns:
                // 240 Decimal and 30 String.
                ds.Tables[TableName].Columns["CurrQty30"].Caption = "CurrQty30/N";

                // Eleven unnumbered columns follow, each holding one value per row. The first
                // five, IncreaseSaleRateBy through IncreaseRateBy, are Decimal at ordinals
                // start+270 to start+274 (280 to 284 in the example). No Expression links them to
                // the numbered series, so any arithmetic with them happens outside this method.
                ds.Tables[TableName].Columns.Add("IncreaseSaleRateBy", typeof(Decimal));
                ds.Tables[TableName].Columns["IncreaseSaleRateBy"].Caption = "IncreaseSaleRateBy/N";

                // IncreaseMRPBy is the second of the five, ordinal 281 in the example.
                ds.Tables[TableName].Columns.Add("IncreaseMRPBy", typeof(Decimal));
                ds.Tables[TableName].Columns["IncreaseMRPBy"].Caption = "IncreaseMRPBy/N";

                ds.Tables[TableName].Columns.Add("IncreaseTradeRateBy", typeof(Decimal));
                ds.Tables[TableName].Columns["IncreaseTradeRateBy"].Caption = "IncreaseTradeRateBy/N";

                // This group spells its stem DistRate, not DistributionRate, so a name built by
                // prefixing the series name would not match this column.
                ds.Tables[TableName].Columns.Add("IncreaseDistRateBy", typeof(Decimal));
                ds.Tables[TableName].Columns["IncreaseDistRateBy"].Caption = "IncreaseDistRateBy/N";

                // IncreaseRateBy closes the group at ordinal 284 in the example. The stem order
                // here (SaleRate, MRP, TradeRate, DistRate, Rate) is repeated exactly by the
                // MiddleSize group below.
                ds.Tables[TableName].Columns.Add("IncreaseRateBy", typeof(Decimal));
                ds.Tables[TableName].Columns["IncreaseRateBy"].Caption = "IncreaseRateBy/N";

                // RateName is the second String column type in the whole set and the only String
                // column without a number. It sits at ordinal start+275 (285 in the example),
                // between the two groups of five Decimal columns.
                ds.Tables[TableName].Columns.Add("RateName", typeof(String));
                ds.Tables[TableName].Columns["RateName"].Caption = "RateName/N";

                // The MiddleSize group repeats the Increase group's five stems in the same order,
                // at ordinals start+276 to start+280 (286 to 290 in the example).
                ds.Tables[TableName].Columns.Add("MiddleSizeSaleRateBy", typeof(Decimal));
                ds.Tables[TableName].Columns["MiddleSizeSaleRateBy"].Caption = "MiddleSizeSaleRateBy/N";

                // MiddleSizeMRPBy is ordinal 287 in the example. Like its Increase counterpart it
                // is Decimal and starts as DBNull in existing rows.
                ds.Tables[TableName].Columns.Add("MiddleSizeMRPBy", typeof(Decimal));
                ds.Tables[TableName].Columns["MiddleSizeMRPBy"].Caption = "MiddleSizeMRPBy/N";

                ds.Tables[TableName].Columns.Add("MiddleSizeTradeRateBy", typeof(Decimal));
                ds.Tables[TableName].Columns["MiddleSizeTradeRateBy"].Caption = "MiddleSizeTradeRateBy/N";

                // Like IncreaseDistRateBy, this name uses the DistRate stem rather than
                // DistributionRate.
                ds.Tables[TableName].Columns.Add("MiddleSizeDistRateBy", typeof(Decimal));
                ds.Tables[TableName].Columns["MiddleSizeDistRateBy"].Caption = "MiddleSizeDistRateBy/N";

                // MiddleSizeRateBy is the 281st and last column added. A table that started with
                // 10 columns now has 291, the last at ordinal 290.
                ds.Tables[TableName].Columns.Add("MiddleSizeRateBy", typeof(Decimal));
                ds.Tables[TableName].Columns["MiddleSizeRateBy"].Caption = "MiddleSizeRateBy/N";

                // AcceptChanges is called on the whole DataSet, not just this table. Every table
                // in ds has its pending row changes committed: Added and Modified rows become
                // Unchanged and Deleted rows are removed. A DataAdapter Update run afterwards sees
                // no pending changes for rows edited before this call. This runs only when the
                // columns were just added, because it sits inside the guard.
                ds.AcceptChanges();
            }
        }
        #endregion
    }
}
