/*
 * Builds GST report tables for six report flags. blViewData fetches rows for the given flag,
 * either through blGetReportData or straight from a stored procedure. It reshapes those rows into
 * one DataTable and returns it inside a DataSet. SetColumnList declares display columns under the
 * same names that blViewData gives its DataTable columns, and SetParamList adds a date-range
 * parameter for GST Query only. GST Detail sums filtered rows into tax-rate buckets, GST
 * Transaction does the same per bill through the private GetGroupBy helper, and GSTR3B Detail runs
 * a set-off calculation over summary totals. The GetDataSP field is shared state: both
 * constructors set it and the GST Query path overwrites it.
 */
namespace BL.Reports
{
  using System;
  using GeneralClass;
  using System.Data;
  using System.Collections.Generic;
  using System.Linq;
  using SystemClass;

  /// <summary>
  /// Procedures call sequence: 
  /// 	1. Query and others : SetColumnList, SetParamList()/SetParamValues(), all methods.
  /// Following rule should be follow for spelling upper and lower to column name.
  /// Word Separation: One space
  /// First Letter: Upper
  /// Abbreviation: Upper [JV, SP, WY, CT]. 
  /// Mid words: Starts: Upper, others Lower (Except Abbreviation).
  /// </summary>
  internal class blGSTQuery : blReports
  {
    #region Constructors

    /// <summary>
    /// Parameterless constructor; the only setup it does in this class is to set GetDataSP to the
    /// bill-details procedure name.
    /// </summary>
    public blGSTQuery()
    {
      this.GetDataSP = "uspGetBillDetails";
    }

    /// <summary>
    /// Used to create instance to call non static members
    /// </summary>
    /// <param name="ConnectionString"></param>
    /// <param name="objSystemDef"></param>
    /// <param name="objReturnTypes"></param>
    /// <remarks></remarks>
    public blGSTQuery(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
    {
      // Same GetDataSP default as the parameterless constructor; connection string, system
      // definition and return types are handed to the base class.
      this.GetDataSP = "uspGetBillDetails";
    }

    #endregion

    #region Methods
    #region public

    /// <summary>
    /// Builds the report for ReportFlag between FromDate and ToDate. StrQuery is a DataTable filter
    /// expression, and only the GST Detail and GST Transaction paths use it. Each recognised flag
    /// adds exactly one table to the returned DataSet, except GST Query, which returns whatever
    /// blGetReportData gives back.
    /// </summary>
    public System.Data.DataSet blViewData(System.DateTime FromDate, System.DateTime ToDate, string ReportFlag, string StrQuery)
    {
      // Starts empty, so an unrecognised ReportFlag returns a DataSet with no tables rather than
      // null.
      DataSet dsSet = new DataSet();
      // Flags are compared with exact, case-sensitive string equality, so "gst query" falls
      // through to the empty result.
      if (ReportFlag == "GST Query")
      {
        // Overwrites the instance field and never restores it, so any later call on the same
        // object keeps the summary procedure name instead of the constructor's value.
        GetDataSP = "uspGetBillDtlSummary";

        // Slash-separated list of transaction types passed as a single parameter value; the same
        // list is used by the Detail and Transaction path.
        string TrnTypes = "SalesInvoice/SalesDrNote/PurchaseTaxInvoice/SalesCrNote/PurchaseInvoice/PurchaseCrNote/SalesTaxInvoice/PurchaseDrNote";
        string DateFormat = "dd/MM/yyyy";
        string[] ItemNames = new string[] { "TrnType", "DateFrom", "DateUpto", "DateFormat", "FKLocationID", "FKUserID", "LocationFilter" };
        // Values are matched to ItemNames by position, so both arrays must stay the same length
        // and order. Here FKLocationID is 0 and LocationFilter is null.
        object[] ValueArray = new object[] { TrnTypes, FromDate, ToDate, DateFormat, 0, objSystemDef.UserID, null };
        dsSet = blGetReportData(ItemNames, ValueArray);
      }
      else if (ReportFlag == "GST Detail" || ReportFlag == "GST Transaction")
      {
        string TrnTypes = "SalesInvoice/SalesDrNote/PurchaseTaxInvoice/SalesCrNote/PurchaseInvoice/PurchaseCrNote/SalesTaxInvoice/PurchaseDrNote";
        string DateFormat = "dd/MM/yyyy";
        string[] ItemNames = new string[] { "TrnType", "DateFrom", "DateUpto", "DateFormat", "TaxTypeStr", "FKLocationID", "FKUserID", "LocationFilter", "InclCrDrData" };
        // The upper date is moved to midnight of the following day; a ToDate of 10 Jan 15:30
        // becomes 11 Jan 00:00. The other flags pass ToDate unchanged.
        object[] ValueArray = new object[] { TrnTypes, FromDate, ToDate.AddDays(1).Date, DateFormat, "", 0, objSystemDef.UserID, null, true };
        DataSet dsReport = blGetReportData(ItemNames, ValueArray);
        DataRow[] Drs;
        DataRow dr;
        // Result schema shared by Detail and Transaction. The names line up with the columns
        // declared in SetColumnList for these flags.
        DataTable dt = new DataTable();
        dt.Columns.Add("Particulars", typeof(string));
        dt.Columns.Add("SGST", typeof(decimal));
        dt.Columns.Add("CGST", typeof(decimal));
        dt.Columns.Add("IGST", typeof(decimal));
        dt.Columns.Add("Cess", typeof(decimal));
        dt.Columns.Add("GST0", typeof(decimal));
        dt.Columns.Add("GST5", typeof(decimal));
        dt.Columns.Add("GST12", typeof(decimal));
        dt.Columns.Add("GST18", typeof(decimal));
        dt.Columns.Add("GST28", typeof(decimal));
        dt.Columns.Add("Other", typeof(decimal));
        dt.Columns.Add("Query", typeof(string));
        // Transaction rows carry extra key columns that later become the GetGroupBy grouping
        // fields.
        if (ReportFlag == "GST Transaction")
        {
          dt.Columns.Add("EntryDate", typeof(DateTime));
          dt.Columns.Add("TranAlias", typeof(string));
          dt.Columns.Add("FKSeriesID", typeof(string));
          dt.Columns.Add("ID", typeof(string));
        }
        if (ReportFlag == "GST Detail")
        {
          // StrQuery is applied as a DataTable.Select filter, so it must be valid filter syntax
          // against the columns of the first returned table, or Select throws.
          Drs = dsReport.Tables[0].Select(StrQuery);
          // CopyToDataTable throws on an empty row collection. This guard means a filter with no
          // matches yields the schema-only table with no rows.
          if (Drs.Length != 0)
          {
            DataTable drTbl = new DataTable();
            drTbl = Drs.CopyToDataTable();
            // The branch is picked by searching StrQuery's text, checking SINV first. A query
            // mentioning both SINV and PINV is therefore treated as a sales query.
            if (StrQuery.Contains("SINV"))
            {
              dr = dt.Rows.Add();
              dr["Particulars"] = "Sales Invoice";
              // Each total is the absolute value of the sum, so a net negative sum such as −250 is
              // shown as 250.
              dr["SGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(SGSTAmt)", "TranAlias='SINV'")));
              dr["CGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(CGSTAmt)", "TranAlias='SINV'")));
              dr["IGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(IGSTAmt)", "TranAlias='SINV'")));
              dr["Cess"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(CessAmt)", "TranAlias='SINV'")));
              // Buckets key on TaxRate+SCRate. A line with TaxRate 12 and SCRate 6 sums to 18 and
              // lands in GST18, not GST12.
              dr["GST0"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SINV' AND TaxRate+SCRate=0")));
              dr["GST5"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SINV' AND TaxRate+SCRate=5")));
              dr["GST12"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SINV' AND TaxRate+SCRate=12")));
              dr["GST18"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SINV' AND TaxRate+SCRate=18")));
              dr["GST28"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SINV' AND TaxRate+SCRate=28")));
              // Catches every combined rate outside the five buckets. A 3 + 0 line goes here, so
              // the six buckets together cover each selected row of this alias exactly once.
              dr["Other"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SINV' AND TaxRate+SCRate<>0 AND TaxRate+SCRate<>5 AND TaxRate+SCRate<>12 AND TaxRate+SCRate<>18 AND TaxRate+SCRate<>28")));
              // Stores the filter that reproduces this row's source lines: the alias condition
              // joined by AND to the caller's expression.
              dr["Query"] = "TranAlias='SINV' AND " + StrQuery;

              // Second sales row, built from the same StrQuery selection. It only gets non-zero
              // values if that filter admitted SDRN lines.
              dr = dt.Rows.Add();
              dr["Particulars"] = "Sales DrNote";
              dr["SGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(SGSTAmt)", "TranAlias='SDRN'")));
              dr["CGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(CGSTAmt)", "TranAlias='SDRN'")));
              dr["IGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(IGSTAmt)", "TranAlias='SDRN'")));
              dr["Cess"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(CessAmt)", "TranAlias='SDRN'")));
              dr["GST0"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SDRN' AND TaxRate+SCRate=0")));
              dr["GST5"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SDRN' AND TaxRate+SCRate=5")));
              dr["GST12"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SDRN' AND TaxRate+SCRate=12")));
              dr["GST18"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SDRN' AND TaxRate+SCRate=18")));
              dr["GST28"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SDRN' AND TaxRate+SCRate=28")));
              dr["Other"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='SDRN' AND TaxRate+SCRate<>0 AND TaxRate+SCRate<>5 AND TaxRate+SCRate<>12 AND TaxRate+SCRate<>18 AND TaxRate+SCRate<>28")));
              dr["Query"] = "TranAlias='SDRN' AND " + StrQuery;
            }
            else if (StrQuery.Contains("PINV"))
            {
              // Purchase-side pair mirrors the sales pair, using the PINV and PCRN aliases.
              dr = dt.Rows.Add();
              dr["Particulars"] = "Purchase Inv.";
              dr["SGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(SGSTAmt)", "TranAlias='PINV'")));
              dr["CGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(CGSTAmt)", "TranAlias='PINV'")));
              dr["IGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(IGSTAmt)", "TranAlias='PINV'")));
              dr["Cess"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(CessAmt)", "TranAlias='PINV'")));
              dr["GST0"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PINV' AND TaxRate+SCRate=0")));
              dr["GST5"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PINV' AND TaxRate+SCRate=5")));
              dr["GST12"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PINV' AND TaxRate+SCRate=12")));
              dr["GST18"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PINV' AND TaxRate+SCRate=18")));
              dr["GST28"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PINV' AND TaxRate+SCRate=28")));
              dr["Other"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PINV' AND TaxRate+SCRate<>0 AND TaxRate+SCRate<>5 AND TaxRate+SCRate<>12 AND TaxRate+SCRate<>18 AND TaxRate+SCRate<>28")));
              dr["Query"] = "TranAlias='PINV' AND " + StrQuery;

              // The PCRN row is read from the same filtered set as PINV, so its totals depend on
              // the caller's filter letting PCRN lines through.
              dr = dt.Rows.Add();
              dr["Particulars"] = "Purchase CrNote";
              dr["SGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(SGSTAmt)", "TranAlias='PCRN'")));
              dr["CGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(CGSTAmt)", "TranAlias='PCRN'")));
              dr["IGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(IGSTAmt)", "TranAlias='PCRN'")));
              dr["Cess"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(CessAmt)", "TranAlias='PCRN'")));
              dr["GST0"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PCRN' AND TaxRate+SCRate=0")));
              dr["GST5"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PCRN' AND TaxRate+SCRate=5")));
              dr["GST12"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PCRN' AND TaxRate+SCRate=12")));
              dr["GST18"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PCRN' AND TaxRate+SCRate=18")));
              dr["GST28"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PCRN' AND TaxRate+SCRate=28")));
              dr["Other"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TranAlias='PCRN' AND TaxRate+SCRate<>0 AND TaxRate+SCRate<>5 AND TaxRate+SCRate<>12 AND TaxRate+SCRate<>18 AND TaxRate+SCRate<>28")));
              dr["Query"] = "TranAlias='PCRN' AND " + StrQuery;
            }
            else
            {
              // Fallback when the query names neither SINV nor PINV. It writes one row that sums
              // every selected line with no alias condition, labelled by whether PDRN appears in
              // the query text.
              dr = dt.Rows.Add();
              if (StrQuery.Contains("PDRN"))
                dr["Particulars"] = "Purchase DrNote";
              else dr["Particulars"] = "Sales CrNote";
              // An empty filter makes Compute aggregate over all rows of drTbl.
              dr["SGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(SGSTAmt)", "")));
              dr["CGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(CGSTAmt)", "")));
              dr["IGST"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(IGSTAmt)", "")));
              dr["Cess"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(CessAmt)", "")));
              dr["GST0"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TaxRate+SCRate=0")));
              dr["GST5"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TaxRate+SCRate=5")));
              dr["GST12"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TaxRate+SCRate=12")));
              dr["GST18"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TaxRate+SCRate=18")));
              dr["GST28"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TaxRate+SCRate=28")));
              dr["Other"] = Math.Abs(BrironexConvert.ToDecimal(drTbl.Compute(@"SUM(TaxableAmt)", "TaxRate+SCRate<>0 AND TaxRate+SCRate<>5 AND TaxRate+SCRate<>12 AND TaxRate+SCRate<>18 AND TaxRate+SCRate<>28")));
              // The caller's filter alone reproduces this row, since no alias condition was
              // applied.
              dr["Query"] = StrQuery;
            }
          }
        }
        else if (ReportFlag == "GST Transaction")
        {
          // Same StrQuery selection as the Detail path, but each source line becomes its own row
          // before grouping.
          Drs = dsReport.Tables[0].Select(StrQuery);
          if (Drs.Length != 0)
          {
            // Each line goes to one row. Its tax amounts are copied without Math.Abs here;
            // absolute values are taken only after grouping.
            foreach (DataRow dra in Drs)
            {
              dr = dt.Rows.Add();
              dr["Particulars"] = BrironexConvert.ToString(dra["BillNo"]);
              dr["EntryDate"] = dra["EntryDate"];
              dr["SGST"] = BrironexConvert.ToDecimal(dra["SGSTAmt"]);
              dr["CGST"] = BrironexConvert.ToDecimal(dra["CGSTAmt"]);
              dr["IGST"] = BrironexConvert.ToDecimal(dra["IGSTAmt"]);
              dr["Cess"] = BrironexConvert.ToDecimal(dra["CessAmt"]);
              dr["TranAlias"] = BrironexConvert.ToString(dra["TranAlias"]);
              dr["FKSeriesID"] = BrironexConvert.ToString(dra["FKSeriesID"]);
              dr["ID"] = BrironexConvert.ToString(dra["ID"]);
              // All six buckets are zeroed first so that, after the chain below, exactly one of
              // them holds the line's taxable amount.
              dr["GST0"] = 0;
              dr["GST5"] = 0;
              dr["GST12"] = 0;
              dr["GST18"] = 0;
              dr["GST28"] = 0;
              dr["Other"] = 0;
              // Same bucket rule as the Detail path, tested in order 0, 5, 12, 18, 28 and then
              // Other.
              if (BrironexConvert.ToDecimal(dra["TaxRate"]) + BrironexConvert.ToDecimal(dra["SCRate"]) == 0)
                dr["GST0"] = BrironexConvert.ToDecimal(dra["TaxableAmt"]);
              else if (BrironexConvert.ToDecimal(dra["TaxRate"]) + BrironexConvert.ToDecimal(dra["SCRate"]) == 5)
                dr["GST5"] = BrironexConvert.ToDecimal(dra["TaxableAmt"]);
              else if (BrironexConvert.ToDecimal(dra["TaxRate"]) + BrironexConvert.ToDecimal(dra["SCRate"]) == 12)
                dr["GST12"] = BrironexConvert.ToDecimal(dra["TaxableAmt"]);
              else if (BrironexConvert.ToDecimal(dra["TaxRate"]) + BrironexConvert.ToDecimal(dra["SCRate"]) == 18)
                dr["GST18"] = BrironexConvert.ToDecimal(dra["TaxableAmt"]);
              else if (BrironexConvert.ToDecimal(dra["TaxRate"]) + BrironexConvert.ToDecimal(dra["SCRate"]) == 28)
                dr["GST28"] = BrironexConvert.ToDecimal(dra["TaxableAmt"]);
              else
                dr["Other"] = BrironexConvert.ToDecimal(dra["TaxableAmt"]);
            }
            // Grouping key. Lines of the same bill share Particulars, EntryDate, TranAlias,
            // FKSeriesID and ID, so they collapse into one row.
            var field = new List<string>();
            field.Add("Particulars");
            field.Add("EntryDate");
            field.Add("TranAlias");
            field.Add("FKSeriesID");
            field.Add("ID");

            // One sum per amount column, keeping the same output name so the grouped table uses
            // the column names of dt.
            var calField = new List<DataTableAggregateFunction>();
            calField.Add(new DataTableAggregateFunction() { enmFunction = AggregateFunction.sum, ColumnName = "SGST", OutPutColumnName = "SGST" });
            calField.Add(new DataTableAggregateFunction() { enmFunction = AggregateFunction.sum, ColumnName = "CGST", OutPutColumnName = "CGST" });
            calField.Add(new DataTableAggregateFunction() { enmFunction = AggregateFunction.sum, ColumnName = "IGST", OutPutColumnName = "IGST" });
            calField.Add(new DataTableAggregateFunction() { enmFunction = AggregateFunction.sum, ColumnName = "Cess", OutPutColumnName = "Cess" });
            calField.Add(new DataTableAggregateFunction() { enmFunction = AggregateFunction.sum, ColumnName = "GST0", OutPutColumnName = "GST0" });
            calField.Add(new DataTableAggregateFunction() { enmFunction = AggregateFunction.sum, ColumnName = "GST5", OutPutColumnName = "GST5" });
            calField.Add(new DataTableAggregateFunction() { enmFunction = AggregateFunction.sum, ColumnName = "GST12", OutPutColumnName = "GST12" });
            calField.Add(new DataTableAggregateFunction() { enmFunction = AggregateFunction.sum, ColumnName = "GST18", OutPutColumnName = "GST18" });
            calField.Add(new DataTableAggregateFunction() { enmFunction = AggregateFunction.sum, ColumnName = "GST28", OutPutColumnName = "GST28" });
            calField.Add(new DataTableAggregateFunction() { enmFunction = AggregateFunction.sum, ColumnName = "Other", OutPutColumnName = "Other" });


            // dt is replaced by the grouped table, which holds only the five key columns and the
            // ten sums. Two lines of one bill, 100 at 5% and 200 at 18%, become one row with GST5
            // 100 and GST18 200.
            dt = GetGroupBy(dt, field, calField);
            // Absolute values are taken from the net sum per bill. Lines of −100 and +40 give 60,
            // not 140.
            foreach (DataRow drNew in dt.Rows)
            {
              drNew["SGST"] = Math.Abs(BrironexConvert.ToDecimal(drNew["SGST"]));
              drNew["CGST"] = Math.Abs(BrironexConvert.ToDecimal(drNew["CGST"]));
              drNew["IGST"] = Math.Abs(BrironexConvert.ToDecimal(drNew["IGST"]));
              drNew["Cess"] = Math.Abs(BrironexConvert.ToDecimal(drNew["Cess"]));
              drNew["GST0"] = Math.Abs(BrironexConvert.ToDecimal(drNew["GST0"]));
              drNew["GST5"] = Math.Abs(BrironexConvert.ToDecimal(drNew["GST5"]));
              drNew["GST12"] = Math.Abs(BrironexConvert.ToDecimal(drNew["GST12"]));
              drNew["GST18"] = Math.Abs(BrironexConvert.ToDecimal(drNew["GST18"]));
              drNew["GST28"] = Math.Abs(BrironexConvert.ToDecimal(drNew["GST28"]));
              drNew["Other"] = Math.Abs(BrironexConvert.ToDecimal(drNew["Other"]));
            }
          }
        }
        // Reached even when no rows matched, so Detail and Transaction always return their schema
        // table.
        dsSet.Tables.Add(dt);
      }
      else if (ReportFlag == "HSN Detail")
      {
        DataRow dr;
        // The HSN path calls GlobalConnection directly with IsConsolidated 0, bypassing
        // blGetReportData and GetDataSP.
        string[] ItemNames = new string[] { "DateFrom", "DateUpto", "FKUserID", "IsConsolidated" };
        object[] ValueArray = new object[] { FromDate, ToDate, objSystemDef.UserID, 0 };
        DataSet Ds = SystemClass.GlobalConnection.GetDataSet("uspGetGSTR9", ItemNames, ValueArray, ConnectionString);

        // Every column is typed string. This lets the heading rows hold empty strings, and numeric
        // values written later are stored in their string form.
        DataTable dt = new DataTable();
        dt.Columns.Add("HSN", typeof(string));
        dt.Columns.Add("TaxRate", typeof(string));
        dt.Columns.Add("TotalQuantity", typeof(string));
        dt.Columns.Add("TotalValue", typeof(string));
        dt.Columns.Add("TaxableValue", typeof(string));
        dt.Columns.Add("IntegratedTaxAmount", typeof(string));
        dt.Columns.Add("CentralTaxAmount", typeof(string));
        dt.Columns.Add("StateTaxAmount", typeof(string));
        dt.Columns.Add("CessAmount", typeof(string));
        dt.Columns.Add("Description", typeof(string));

        // Heading row with blank cells, placed before the rows of table 14.
        dr = dt.Rows.Add();
        dr["HSN"] = "Purchase Detail";
        dr["TaxRate"] = "";
        dr["TotalQuantity"] = "";
        dr["TotalValue"] = "";
        dr["TaxableValue"] = "";
        dr["IntegratedTaxAmount"] = "";
        dr["CentralTaxAmount"] = "";
        dr["StateTaxAmount"] = "";
        dr["CessAmount"] = "";
        dr["Description"] = "";

        // Table 14 must exist in the result or this index throws. Each of its rows becomes one
        // output line.
        foreach (DataRow drLoopPur in Ds.Tables[14].Rows)
        {
          dr = dt.Rows.Add();
          dr["HSN"] = BrironexConvert.ToString(drLoopPur["HSNCODE"]);
          dr["TaxRate"] = BrironexConvert.ToDecimal(drLoopPur["TaxRate"]);
          dr["TotalQuantity"] = BrironexConvert.ToInt64(drLoopPur["TotalQty"]);
          // Total value is taxable amount plus all four taxes. For example, 1000 taxable + 0 IGST
          // + 90 CGST + 90 SGST + 0 Cess gives 1180.
          dr["TotalValue"] = BrironexConvert.ToDecimal(drLoopPur["TaxableAmt"]) + BrironexConvert.ToDecimal(drLoopPur["IGSTAmt"]) + BrironexConvert.ToDecimal(drLoopPur["CGSTAmt"]) + BrironexConvert.ToDecimal(drLoopPur["SGSTAmt"]) + BrironexConvert.ToDecimal(drLoopPur["CessAmt"]);
          dr["TaxableValue"] = BrironexConvert.ToDecimal(drLoopPur["TaxableAmt"]);
          dr["IntegratedTaxAmount"] = BrironexConvert.ToDecimal(drLoopPur["IGSTAmt"]);
          dr["CentralTaxAmount"] = BrironexConvert.ToDecimal(drLoopPur["CGSTAmt"]);
          dr["StateTaxAmount"] = BrironexConvert.ToDecimal(drLoopPur["SGSTAmt"]);
          dr["CessAmount"] = BrironexConvert.ToDecimal(drLoopPur["CessAmt"]);
          dr["Description"] = BrironexConvert.ToString(drLoopPur["Description"]);
        }

        // Second heading, so the output reads: purchase heading, table 14 rows, sales heading,
        // table 13 rows.
        dr = dt.Rows.Add();
        dr["HSN"] = "Sales Detail";
        dr["TaxRate"] = "";
        dr["TotalQuantity"] = "";
        dr["TotalValue"] = "";
        dr["TaxableValue"] = "";
        dr["IntegratedTaxAmount"] = "";
        dr["CentralTaxAmount"] = "";
        dr["StateTaxAmount"] = "";
        dr["CessAmount"] = "";
        dr["Description"] = "";

        // Table 13 supplies the rows listed under the Sales Detail heading, in the same column
        // layout as the purchase rows.
        foreach (DataRow drLoopSales in Ds.Tables[13].Rows)
        {
          dr = dt.Rows.Add();
          dr["HSN"] = BrironexConvert.ToString(drLoopSales["HSNCODE"]);
          dr["TaxRate"] = BrironexConvert.ToDecimal(drLoopSales["TaxRate"]);
          dr["TotalQuantity"] = BrironexConvert.ToInt64(drLoopSales["TotalQty"]);
          dr["TotalValue"] = BrironexConvert.ToDecimal(drLoopSales["TaxableAmt"]) + BrironexConvert.ToDecimal(drLoopSales["IGSTAmt"]) + BrironexConvert.ToDecimal(drLoopSales["CGSTAmt"]) + BrironexConvert.ToDecimal(drLoopSales["SGSTAmt"]) + BrironexConvert.ToDecimal(drLoopSales["CessAmt"]);
          dr["TaxableValue"] = BrironexConvert.ToDecimal(drLoopSales["TaxableAmt"]);
          dr["IntegratedTaxAmount"] = BrironexConvert.ToDecimal(drLoopSales["IGSTAmt"]);
          dr["CentralTaxAmount"] = BrironexConvert.ToDecimal(drLoopSales["CGSTAmt"]);
          dr["StateTaxAmount"] = BrironexConvert.ToDecimal(drLoopSales["SGSTAmt"]);
          dr["CessAmount"] = BrironexConvert.ToDecimal(drLoopSales["CessAmt"]);
          dr["Description"] = BrironexConvert.ToString(drLoopSales["Description"]);
        }
        dsSet.Tables.Add(dt);
      }
      else if (ReportFlag == "Check List")
      {
        DataRow dr;
        // ExportType is sent as "XLS" here; the GSTR3B path sends "Excel" to its own procedure.
        string[] ItemNames = new string[] { "DateFrom", "DateUpto", "FKUserID", "IsConsolidated", "ExportType" };
        object[] ValueArray = new object[] { FromDate, ToDate, objSystemDef.UserID, 0, "XLS" };
        DataSet Ds = SystemClass.GlobalConnection.GetDataSet("uspGetGSTR1", ItemNames, ValueArray, ConnectionString);

        DataTable dt = new DataTable();
        dt.Columns.Add("EntryDate", typeof(string));
        dt.Columns.Add("ErrorMessage", typeof(string));

        // Only table 19 of the procedure's result is read; its EntryDate and ErrorMessage are
        // copied as text, one output row per source row.
        foreach (DataRow drLoopPur in Ds.Tables[19].Rows)
        {
          dr = dt.Rows.Add();
          dr["EntryDate"] = BrironexConvert.ToString(drLoopPur["EntryDate"]);
          dr["ErrorMessage"] = BrironexConvert.ToString(drLoopPur["ErrorMessage"]);
        }
        dsSet.Tables.Add(dt);
      }
      else if (ReportFlag == "GSTR3B Detail")
      {
        DataRow Dr;
        string[] ItemNames = new string[] { "DateFrom", "DateUpto", "FKUserID", "IsConsolidated", "ExportType" };
        object[] ValueArray = new object[] { FromDate, ToDate, objSystemDef.UserID, 0, "Excel" };
        // Set-off inputs come from one call. Row 0 of tables 0, 1, 2, 4, 5 and 6 is read
        // unconditionally, so each of those tables must have at least one row or the indexer
        // throws.
        DataSet Ds = SystemClass.GlobalConnection.GetDataSet("uspGetGSTR3B", ItemNames, ValueArray, ConnectionString);

        // Accumulators all start at zero and each receives one value from row 0 of its table.
        decimal TaxableAmt = 0, IGSTAmt = 0, CGSTAmt = 0, SGSTAmt = 0, CESSAmt = 0;
        decimal ZTaxableAmt = 0, ZIGSTAmt = 0, ZCGSTAmt = 0, ZSGSTAmt = 0, ZCESSAmt = 0;
        decimal NTaxableAmt = 0, NIGSTAmt = 0, NCGSTAmt = 0, NSGSTAmt = 0, NCESSAmt = 0;
        decimal RTaxableAmt = 0, RIGSTAmt = 0, RCGSTAmt = 0, RSGSTAmt = 0, RCESSAmt = 0;
        decimal IRTaxableAmt = 0, IRIGSTAmt = 0, IRCGSTAmt = 0, IRSGSTAmt = 0, IRCESSAmt = 0;
        decimal IMPIGSTAmt = 0, IMPCGSTAmt = 0, IMPSGSTAmt = 0, IMPCESSAmt = 0;
        decimal CGTaxable = 0, PGTaxable = 0;
        decimal SPIGSTAmt = 0, SPSGSTAmt = 0, SPCESSAmt = 0, SPCGSTAmt = 0;
        decimal RevIGSTAmt = 0, RevCGSTAmt = 0, RevSGSTAmt = 0, RevCESSAmt = 0;
        decimal OthRevIGSTAmt = 0, OthRevCGSTAmt = 0, OthRevSGSTAmt = 0, OthRevCESSAmt = 0;

        TaxableAmt = TaxableAmt + BrironexConvert.ToDecimal(Ds.Tables[0].Rows[0]["TaxableAmt"]);
        IGSTAmt = IGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[0].Rows[0]["IGSTAmt"]);
        CGSTAmt = CGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[0].Rows[0]["CGSTAmt"]);
        SGSTAmt = SGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[0].Rows[0]["SGSTAmt"]);
        CESSAmt = CESSAmt + BrironexConvert.ToDecimal(Ds.Tables[0].Rows[0]["CessAmt"]);

        ZTaxableAmt = ZTaxableAmt + BrironexConvert.ToDecimal(Ds.Tables[1].Rows[0]["TaxableAmt"]);
        ZIGSTAmt = ZIGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[1].Rows[0]["IGSTAmt"]);
        ZCGSTAmt = ZCGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[1].Rows[0]["CGSTAmt"]);
        ZSGSTAmt = ZSGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[1].Rows[0]["SGSTAmt"]);
        ZCESSAmt = ZCESSAmt + BrironexConvert.ToDecimal(Ds.Tables[1].Rows[0]["CessAmt"]);

        NTaxableAmt = NTaxableAmt + BrironexConvert.ToDecimal(Ds.Tables[2].Rows[0]["TaxableAmt"]);
        NIGSTAmt = NIGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[2].Rows[0]["IGSTAmt"]);
        NCGSTAmt = NCGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[2].Rows[0]["CGSTAmt"]);
        NSGSTAmt = NSGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[2].Rows[0]["SGSTAmt"]);
        NCESSAmt = NCESSAmt + BrironexConvert.ToDecimal(Ds.Tables[2].Rows[0]["CessAmt"]);

        SPIGSTAmt = SPIGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[4].Rows[0]["IGSTAmt"]);
        SPCGSTAmt = SPCGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[4].Rows[0]["CGSTAmt"]);
        SPSGSTAmt = SPSGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[4].Rows[0]["SGSTAmt"]);
        SPCESSAmt = SPCESSAmt + BrironexConvert.ToDecimal(Ds.Tables[4].Rows[0]["CessAmt"]);

        // Table 5 row 0 supplies three groups of columns, prefixed IR, IMP and R.
        IRTaxableAmt = IRTaxableAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["IRTaxableAmt"]);
        IRIGSTAmt = IRIGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["IRIGSTAmt"]);
        IRCGSTAmt = IRCGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["IRCGSTAmt"]);
        IRSGSTAmt = IRSGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["IRSGSTAmt"]);
        IRCESSAmt = IRCESSAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["IRCessAmt"]);

        IMPIGSTAmt = IMPIGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["IMPIGSTAmt"]);
        IMPCGSTAmt = IMPCGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["IMPCGSTAmt"]);
        IMPSGSTAmt = IMPSGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["IMPSGSTAmt"]);
        IMPCESSAmt = IMPCESSAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["IMPCessAmt"]);
        IRCESSAmt = IRCESSAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["IRCessAmt"]);

        RTaxableAmt = RTaxableAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["RTaxableAmt"]);
        RIGSTAmt = RIGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["RIGSTAmt"]);
        RCGSTAmt = RCGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["RCGSTAmt"]);
        RSGSTAmt = RSGSTAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["RSGSTAmt"]);
        RCESSAmt = RCESSAmt + BrironexConvert.ToDecimal(Ds.Tables[5].Rows[0]["RCessAmt"]);

        CGTaxable = CGTaxable + BrironexConvert.ToDecimal(Ds.Tables[6].Rows[0]["CGTaxable"]);
        PGTaxable = PGTaxable + BrironexConvert.ToDecimal(Ds.Tables[6].Rows[0]["PGTaxable"]);

        // Tables 7 and 8 are optional; when empty, the Rev and OthRev amounts stay zero and so do
        // not reduce the credit.
        if (Ds.Tables[7].Rows.Count > 0)
        {
          RevIGSTAmt = BrironexConvert.ToDecimal(Ds.Tables[7].Rows[0]["IGSTAmt"]);
          RevCGSTAmt = BrironexConvert.ToDecimal(Ds.Tables[7].Rows[0]["CGSTAmt"]);
          RevSGSTAmt = BrironexConvert.ToDecimal(Ds.Tables[7].Rows[0]["SGSTAmt"]);
          RevCESSAmt = BrironexConvert.ToDecimal(Ds.Tables[7].Rows[0]["CessAmt"]);
        }
        if (Ds.Tables[8].Rows.Count > 0)
        {
          OthRevIGSTAmt = BrironexConvert.ToDecimal(Ds.Tables[8].Rows[0]["IGSTAmt"]);
          OthRevCGSTAmt = BrironexConvert.ToDecimal(Ds.Tables[8].Rows[0]["CGSTAmt"]);
          OthRevSGSTAmt = BrironexConvert.ToDecimal(Ds.Tables[8].Rows[0]["SGSTAmt"]);
          OthRevCESSAmt = BrironexConvert.ToDecimal(Ds.Tables[8].Rows[0]["CessAmt"]);
        }
        // Output tax per head is the sum of the plain, N-prefixed and R-prefixed amounts. The R
        // amounts are also added to the credit totals further down.
        decimal TOutIGST = IGSTAmt + NIGSTAmt + RIGSTAmt;
        decimal TOutCGST = CGSTAmt + NCGSTAmt + RCGSTAmt;
        decimal TOutSGST = SGSTAmt + NSGSTAmt + RSGSTAmt;
        decimal TOutCESS = CESSAmt + NCESSAmt + RCESSAmt;

        // Cess credit is limited to the cess output. With credit 70 and output 50 the adjustment
        // is capped at 50 and 0 remains to deposit.
        decimal TAdjbyCESS = SPCESSAmt + RCESSAmt - RevCESSAmt;
        if (TAdjbyCESS > TOutCESS)
        {
          TAdjbyCESS = TOutCESS;
        }
        decimal TTODEPOSITCESS = TOutCESS - TAdjbyCESS;

        // Copied before the negative-credit additions below. When a head's own credit is not
        // positive, its OTOut stays at this earlier value for the cross set-off.
        decimal OTOutIGST = TOutIGST;
        decimal OTOutCGST = TOutCGST;
        decimal OTOutSGST = TOutSGST;

        // A negative SP amount is added to output as its absolute value. An SPIGSTAmt of −20
        // raises TOutIGST by 20 while still lowering the credit total by 20.
        if (SPIGSTAmt < 0)
        {
          TOutIGST = TOutIGST + Math.Abs(SPIGSTAmt);
        }
        if (SPCGSTAmt < 0)
        {
          TOutCGST = TOutCGST + Math.Abs(SPCGSTAmt);
        }
        if (SPSGSTAmt < 0)
        {
          TOutSGST = TOutSGST + Math.Abs(SPSGSTAmt);
        }

        // Same treatment for negative IMP amounts, which raise the output of their own head.
        if (IMPIGSTAmt < 0)
        {
          TOutIGST = TOutIGST + Math.Abs(IMPIGSTAmt);
        }
        if (IMPCGSTAmt < 0)
        {
          TOutCGST = TOutCGST + Math.Abs(IMPCGSTAmt);
        }
        if (IMPSGSTAmt < 0)
        {
          TOutSGST = TOutSGST + Math.Abs(IMPSGSTAmt);
        }


        // Net credit per head. These variables are used up by the set-off steps, which is why the
        // report rows recompute the same expression for Input.
        decimal TIGST = SPIGSTAmt + IMPIGSTAmt + RIGSTAmt - (RevIGSTAmt + OthRevIGSTAmt);
        decimal TCGST = SPCGSTAmt + IMPCGSTAmt + RCGSTAmt - (RevCGSTAmt + OthRevCGSTAmt);
        decimal TSGST = SPSGSTAmt + IMPSGSTAmt + RSGSTAmt - (RevSGSTAmt + OthRevSGSTAmt);

        // Amounts of a head's output cleared by its own credit; the six variables below record
        // cross-head adjustments.
        decimal TAdjbyIGST = 0;
        decimal TAdjbyCGST = 0;
        decimal TAdjbySGST = 0;

        decimal TIGSTAdjCGST = 0;
        decimal TIGSTAdjSGST = 0;
        decimal TCGSTAdjIGST = 0;
        decimal TCGSTAdjSGST = 0;
        decimal TSGSTAdjIGST = 0;
        decimal TSGSTAdjCGST = 0;

        // Own-head set-off first. With IGST credit 100 and IGST output 60, the adjustment is 60,
        // credit falls to 40 and the remaining IGST output becomes 0.
        if (TIGST > 0)
        {
          TAdjbyIGST = TIGST;
          if (TAdjbyIGST > TOutIGST)
          {
            TAdjbyIGST = TOutIGST;
          }
          TIGST = TIGST - TAdjbyIGST;
          OTOutIGST = TOutIGST - TAdjbyIGST;
        }
        // CGST credit is set against CGST output only if positive; a zero or negative credit
        // leaves OTOutCGST at its earlier copy.
        if (TCGST > 0)
        {
          TAdjbyCGST = TCGST;
          if (TAdjbyCGST > TOutCGST)
          {
            TAdjbyCGST = TOutCGST;
          }
          TCGST = TCGST - TAdjbyCGST;
          OTOutCGST = TOutCGST - TAdjbyCGST;
        }

        // SGST own-head step, same capping rule as IGST and CGST.
        if (TSGST > 0)
        {
          TAdjbySGST = TSGST;
          if (TAdjbySGST > TOutSGST)
          {
            TAdjbySGST = TOutSGST;
          }
          TSGST = TSGST - TAdjbySGST;
          OTOutSGST = TOutSGST - TAdjbySGST;
        }

        // Leftover IGST credit goes to CGST before SGST. Continuing the example, 40 left against
        // CGST output 30 clears 30, and the remaining 10 then goes against SGST. Reordering these
        // blocks changes how credit is spread.
        if (TIGST > 0 && OTOutCGST > 0)
        {
          TIGSTAdjCGST = TIGST;
          if (TIGSTAdjCGST > OTOutCGST)
          {
            TIGSTAdjCGST = OTOutCGST;
          }
          TIGST = TIGST - TIGSTAdjCGST;
          OTOutCGST = OTOutCGST - TIGSTAdjCGST;
        }
        if (TIGST > 0 && OTOutSGST > 0)
        {
          TIGSTAdjSGST = TIGST;
          if (TIGSTAdjSGST > OTOutSGST)
          {
            TIGSTAdjSGST = OTOutSGST;
          }
          TIGST = TIGST - TIGSTAdjSGST;
          OTOutSGST = OTOutSGST - TIGSTAdjSGST;
        }
        // Leftover CGST credit is set against IGST output first, then SGST. Each step is capped by
        // the remaining output, and the remaining output is reduced by the same amount.
        if (TCGST > 0 && OTOutIGST > 0)
        {
          TCGSTAdjIGST = TCGST;
          if (TCGSTAdjIGST > OTOutIGST)
          {
            TCGSTAdjIGST = OTOutIGST;
          }
          TCGST = TCGST - TCGSTAdjIGST;
          OTOutIGST = OTOutIGST - TCGSTAdjIGST;
        }
        if (TCGST > 0 && OTOutSGST > 0)
        {
          TCGSTAdjSGST = TCGST;
          if (TCGSTAdjSGST > OTOutSGST)
          {
            TCGSTAdjSGST = OTOutSGST;
          }
          TCGST = TCGST - TCGSTAdjSGST;
          OTOutSGST = OTOutSGST - TCGSTAdjSGST;
        }
        // Leftover SGST credit is set against IGST, then CGST. This is the last step, so any
        // credit still left is not carried into later steps.
        if (TSGST > 0 && OTOutIGST > 0)
        {
          TSGSTAdjIGST = TSGST;
          if (TSGSTAdjIGST > OTOutIGST)
          {
            TSGSTAdjIGST = OTOutIGST;
          }
          TSGST = TSGST - TSGSTAdjIGST;
          OTOutIGST = OTOutIGST - TSGSTAdjIGST;
        }
        if (TSGST > 0 && OTOutCGST > 0)
        {
          TSGSTAdjCGST = TSGST;
          if (TSGSTAdjCGST > OTOutCGST)
          {
            TSGSTAdjCGST = OTOutCGST;
          }
          TSGST = TSGST - TSGSTAdjCGST;
          OTOutCGST = OTOutCGST - TSGSTAdjCGST;
        }

        // One row per head (IGST, CGST, SGST, CESS); the column names match those declared for
        // GSTR3B Detail in SetColumnList.
        DataTable dt = new DataTable();
        dt.Columns.Add("Description", typeof(string));
        dt.Columns.Add("Input", typeof(decimal));
        dt.Columns.Add("Output", typeof(decimal));
        dt.Columns.Add("AdjByIGST", typeof(decimal));
        dt.Columns.Add("AdjByCGST", typeof(decimal));
        dt.Columns.Add("AdjBySGST", typeof(decimal));
        dt.Columns.Add("AdjByCESS", typeof(decimal));
        dt.Columns.Add("ToDeposit", typeof(decimal));
        dt.Columns.Add("C/F", typeof(decimal));

        Dr = dt.Rows.Add();
        Dr["Description"] = "IGST";
        // Input shows the credit before set-off, recomputed because TIGST has been reduced by the
        // adjustments.
        Dr["Input"] = BrironexConvert.ToDouble(SPIGSTAmt + IMPIGSTAmt + RIGSTAmt - (RevIGSTAmt + OthRevIGSTAmt));
        Dr["Output"] = BrironexConvert.ToDouble(TOutIGST);
        Dr["AdjByIGST"] = BrironexConvert.ToDouble(TAdjbyIGST);
        Dr["AdjByCGST"] = BrironexConvert.ToDouble(TCGSTAdjIGST);
        Dr["AdjBySGST"] = BrironexConvert.ToDouble(TSGSTAdjIGST);
        Dr["AdjByCESS"] = 0.00M;
        // Amount to pay is output less all adjustments credited to this head. With output 60 fully
        // cleared by 60 of its own credit, ToDeposit is 0.
        Dr["ToDeposit"] = BrironexConvert.ToDouble(TOutIGST - (TAdjbyIGST + TCGSTAdjIGST + TSGSTAdjIGST));
        Dr["C/F"] = 0.00M;
        // C/F is Input minus Output whenever Input is larger. With Input 100 and Output 60 the row
        // shows 40.
        if (BrironexConvert.ToDouble(Dr["Input"]) > BrironexConvert.ToDouble(Dr["Output"]))
        {
          Dr["C/F"] = BrironexConvert.ToDouble(Dr["Input"]) - BrironexConvert.ToDouble(Dr["Output"]);
        }

        Dr = dt.Rows.Add();
        Dr["Description"] = "CGST";
        // The CGST row follows the IGST pattern, taking its adjustments from IGST, its own credit
        // and SGST.
        Dr["Input"] = BrironexConvert.ToString(SPCGSTAmt + IMPCGSTAmt + RCGSTAmt - (RevCGSTAmt + OthRevCGSTAmt));
        Dr["Output"] = BrironexConvert.ToDouble(TOutCGST);
        Dr["AdjByIGST"] = BrironexConvert.ToDouble(TIGSTAdjCGST);
        Dr["AdjByCGST"] = BrironexConvert.ToDouble(TAdjbyCGST);
        Dr["AdjBySGST"] = BrironexConvert.ToDouble(TSGSTAdjCGST);
        Dr["AdjByCESS"] = 0.00M;
        Dr["ToDeposit"] = BrironexConvert.ToDouble(TOutCGST - (TIGSTAdjCGST + TAdjbyCGST + TSGSTAdjCGST));
        Dr["C/F"] = 0.00M;
        if (BrironexConvert.ToDouble(Dr["Input"]) > BrironexConvert.ToDouble(Dr["Output"]))
        {
          Dr["C/F"] = BrironexConvert.ToDouble(Dr["Input"]) - BrironexConvert.ToDouble(Dr["Output"]);
        }

        Dr = dt.Rows.Add();
        Dr["Description"] = "SGST";
        Dr["Input"] = BrironexConvert.ToString(SPSGSTAmt + IMPSGSTAmt + RSGSTAmt - (RevSGSTAmt + OthRevSGSTAmt));
        Dr["Output"] = BrironexConvert.ToDouble(TOutSGST);
        Dr["AdjByIGST"] = BrironexConvert.ToDouble(TIGSTAdjSGST);
        Dr["AdjByCGST"] = BrironexConvert.ToDouble(TCGSTAdjSGST);
        Dr["AdjBySGST"] = BrironexConvert.ToDouble(TAdjbySGST);
        Dr["AdjByCESS"] = 0.00M;
        Dr["ToDeposit"] = BrironexConvert.ToDouble(TOutSGST - (TIGSTAdjSGST + TCGSTAdjSGST + TAdjbySGST));
        Dr["C/F"] = 0.00M;
        if (BrironexConvert.ToDouble(Dr["Input"]) > BrironexConvert.ToDouble(Dr["Output"]))
        {
          Dr["C/F"] = BrironexConvert.ToDouble(Dr["Input"]) - BrironexConvert.ToDouble(Dr["Output"]);
        }

        Dr = dt.Rows.Add();
        // Cess takes part only in its own set-off; cross-head columns are fixed at zero and the
        // deposit comes from the cess step computed earlier.
        Dr["Description"] = "CESS";
        Dr["Input"] = BrironexConvert.ToString(SPCESSAmt + IMPCESSAmt + RCESSAmt - (RevCESSAmt + OthRevCESSAmt));
        Dr["Output"] = BrironexConvert.ToDouble(TOutCESS);
        Dr["AdjByIGST"] = 0.00M;
        Dr["AdjByCGST"] = 0.00M;
        Dr["AdjBySGST"] = 0.00M;
        Dr["AdjByCESS"] = BrironexConvert.ToDouble(TAdjbyCESS);
        Dr["ToDeposit"] = BrironexConvert.ToDouble(TTODEPOSITCESS);
        Dr["C/F"] = 0.00M;
        if (BrironexConvert.ToDouble(Dr["Input"]) > BrironexConvert.ToDouble(Dr["Output"]))
        {
          Dr["C/F"] = BrironexConvert.ToDouble(Dr["Input"]) - BrironexConvert.ToDouble(Dr["Output"]);
        }

        dsSet.Tables.Add(dt);
      }
      // Holds at most one table; its shape depends on which flag branch ran.
      return dsSet;
    }

    #endregion

    #region Protected Methods
    /// <summary>
    /// Initial set of columns and its default property. Should be override for changes.
    /// </summary>
    /// <param name="ReportFlag"></param>
    /// <remarks></remarks>
    public override void SetColumnList(string ReportFlag)
    {
      // Base columns are set up first and this flag's columns are added after them.
      base.SetColumnList(ReportFlag);

      if (ReportFlag == "GST Query")
      {
        // Each Add call takes the next position (0, 1, 2, …), so the call order is the on-screen
        // column order.
        int iCol = 0;
        AddStringColumn("Particulars", "Particulars", 35, true, true, iCol++, System.DBNull.Value);
        AddColumn("InvoiceCount", "Invoice Count", 13, true, true, null, typeof(long), iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("InvoiceValue", "Invoice Value", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("TaxableAmount", "Taxable Amount", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("SGST", "SGST", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("CGST", "CGST", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("IGST", "IGST", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("Cess", "Cess", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("GST0", "0%", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("GST5", "5%", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("GST12", "12%", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("GST18", "18%", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("GST28", "28%", 13, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("Other", "Other", 13, true, true, iCol++, false, false, System.DBNull.Value);
        // The Query column is declared with its two display flags false; blViewData's Detail rows
        // use it to carry their drill-down filter.
        AddStringColumn("Query", "Query", 30, false, false, iCol++, System.DBNull.Value);
      }
      else if (ReportFlag == "GST Detail" || ReportFlag == "GST Transaction")
      {
        int iCol = 0;
        AddStringColumn("Particulars", "Particulars", 30, true, true, iCol++, System.DBNull.Value);
        // For Transaction, Entry Date takes position 1, so every later column moves one place to
        // the right compared with Detail.
        if (ReportFlag == "GST Transaction")
        {
          AddDateColumn("EntryDate", "Entry Date", 12, true, true, iCol++, System.DBNull.Value);
        }
        AddAmountColumn("SGST", "SGST", 13, true, true, iCol++, true, true, System.DBNull.Value);
        AddAmountColumn("CGST", "CGST", 13, true, true, iCol++, true, true, System.DBNull.Value);
        AddAmountColumn("IGST", "IGST", 13, true, true, iCol++, true, true, System.DBNull.Value);
        AddAmountColumn("Cess", "Cess", 13, true, true, iCol++, true, true, System.DBNull.Value);
        AddAmountColumn("GST0", "0%", 13, true, true, iCol++, true, true, System.DBNull.Value);
        AddAmountColumn("GST5", "5%", 13, true, true, iCol++, true, true, System.DBNull.Value);
        AddAmountColumn("GST12", "12%", 13, true, true, iCol++, true, true, System.DBNull.Value);
        AddAmountColumn("GST18", "18%", 13, true, true, iCol++, true, true, System.DBNull.Value);
        AddAmountColumn("GST28", "28%", 13, true, true, iCol++, true, true, System.DBNull.Value);
        AddAmountColumn("Other", "Other", 13, true, true, iCol++, true, true, System.DBNull.Value);
        AddStringColumn("Query", "Query", 30, false, false, iCol++, System.DBNull.Value);
        // Transaction's key columns are added after Query with the same false flags as Query.
        if (ReportFlag == "GST Transaction")
        {
          AddStringColumn("TranAlias", "TranAlias", 30, false, false, iCol++, System.DBNull.Value);
          AddStringColumn("FKSeriesID", "FKSeriesID", 30, false, false, iCol++, System.DBNull.Value);
          AddStringColumn("ID", "ID", 30, false, false, iCol++, System.DBNull.Value);
        }
      }
      else if (ReportFlag == "HSN Detail")
      {
        // The types here are amount and long columns, while blViewData builds all HSN columns as
        // strings.
        int iCol = 0;
        AddStringColumn("HSN", "HSN", 30, true, true, iCol++, System.DBNull.Value);
        AddAmountColumn("TaxRate", "Tax Rate", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddColumn("TotalQuantity", "Total Quantity", 15, true, true, null, typeof(long), iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("TotalValue", "Total Value", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("TaxableValue", "Taxable Value", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("IntegratedTaxAmount", "Integrated Tax Amount", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("CentralTaxAmount", "Central Tax Amount", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("StateTaxAmount", "State Tax Amount", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("CessAmount", "Cess Amount", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddStringColumn("Description", "Description", 40, true, true, iCol++, System.DBNull.Value);
      }
      else if (ReportFlag == "Check List")
      {
        int iCol = 0;
        // Both Check List columns are strings, matching the table built from table 19.
        AddStringColumn("EntryDate", "Date", 20, true, true, iCol++, System.DBNull.Value);
        AddStringColumn("ErrorMessage", "Remark", 150, true, true, iCol++, System.DBNull.Value);
      }
      else if (ReportFlag == "GSTR3B Detail")
      {
        int iCol = 0;
        // The nine columns follow the order in which blViewData fills each GSTR3B row.
        AddStringColumn("Description", "Description", 20, true, true, iCol++, System.DBNull.Value);
        AddAmountColumn("Input", "Input", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("Output", "Output", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("AdjByIGST", "AdjByIGST", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("AdjByCGST", "AdjByCGST", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("AdjBySGST", "AdjBySGST", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("AdjByCESS", "AdjByCESS", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("ToDeposit", "ToDeposit", 15, true, true, iCol++, false, false, System.DBNull.Value);
        AddAmountColumn("C/F", "C/F", 15, true, true, iCol++, false, false, System.DBNull.Value);
      }
    }

    /// <summary>
    /// Initial set of Parameters and its default property. Should be override for changes.
    /// </summary>
    /// <param name="ReportFlag"></param>
    /// <remarks></remarks>
    public override void SetParamList(string ReportFlag)
    {
      // Only GST Query gets parameters. For any other flag neither the base method nor AddParam is
      // called, and ParamCount is left unchanged.
      if (ReportFlag == "GST Query")
      {
        base.SetParamList(ReportFlag);
        AddParam("DateRange", "DateRange", typeof(System.DateTime), "rtabHome", "", 1, 0, "Date Range", 100, 100, true);
        // ParamCount is set to 2 after one AddParam call, on top of whatever the base method
        // added.
        this.ParamCount = 2;
      }

    }
    /// <summary>
    /// Groups dtSource by the named key columns and computes each aggregate per group. The result
    /// has one row per distinct key combination.
    /// </summary>
    private DataTable GetGroupBy(DataTable dtSource, IList<string> _groupByColumnNames, IList<DataTableAggregateFunction> _fielsForCal)
    {
      DataTable dtGroupBy = new DataTable();
      // ToTable with distinct set to true keeps one row per unique combination of the key columns,
      // in first-seen order.
      dtGroupBy = dtSource.DefaultView.ToTable(true, _groupByColumnNames.ToArray());

      foreach (DataTableAggregateFunction agf in _fielsForCal)
      {
        // Aggregate columns are added without a type, so they are created as strings. Callers
        // convert them back with BrironexConvert.ToDecimal before using them as numbers.
        dtGroupBy.Columns.Add(agf.OutPutColumnName);
      }

      // Each group re-scans the whole source through Compute, so cost grows with groups ×
      // aggregates × source rows.
      foreach (DataRow drGroupBy in dtGroupBy.Rows)
      {
        int count = 0;
        string filter = string.Empty;
        foreach (string colName in _groupByColumnNames)
        {
          if (count > 0)
          {
            filter += " AND ";
          }

          // Checks the key column's type in the distinct table; long keys are written unquoted and
          // all others as quoted text.
          if (dtGroupBy.Columns[colName].DataType == typeof(long))
          {
            filter += colName + " = " + drGroupBy[colName].ToString();
          }
          else
          {
            // Single quotes in key values are doubled so that a value like A'1 becomes 'A''1' and
            // does not break the filter.
            filter += colName + " = '" + drGroupBy[colName].ToString().Replace("'", "''") + "'";
          }
          count++;
        }
        foreach (DataTableAggregateFunction agf in _fielsForCal)
        {
          // The enum member name supplies the aggregate function, so AggregateFunction.sum on SGST
          // gives the expression sum(SGST), restricted to the group's filter.
          drGroupBy[agf.OutPutColumnName] = dtSource.Compute(agf.enmFunction.ToString() + "(" + agf.ColumnName + ")", filter);
        }

      }
      // Returns a new table; the caller's source table keeps its rows and schema.
      return dtGroupBy;
    }
    #endregion


    #endregion
  }
}
