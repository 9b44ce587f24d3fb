/*
 * Builds accounting reports by calling stored procedures through SystemClass.GlobalConnection and
 * reshaping the returned DataTables in memory: ledgers with running balances, trial balances,
 * trading, profit-and-loss and balance-sheet statements, and stock, cost-centre and difference
 * queries. The statement reports share one path. Group rows carrying GroupLevel, MasterGrpID and
 * PKAccGrpID are rolled up from the deepest level and copied into parent-first tree order. They
 * are then split into two sides by sign, given their account rows, pruned of empty groups and
 * decorated with indented names and Cr/Dr columns. Instance fields carry results between calls:
 * blAccBalanceSheet calls blAccProfitAndLoss, which calls blAccTrading, and each reads figures the
 * previous one stored.
 */
using System;
using System.Data;
using BL.Custom_Controls;
using GeneralClass;

namespace BL.Account
{
    /// <summary>
    /// Amounts follow a Credit minus Debit sign throughout: positive figures are credit balances
    /// labelled Cr and negative ones debit balances labelled Dr. Zero is labelled Cr except in
    /// blAccTrialBalFrmToDt, which leaves it unlabelled. GroupLevel is 0 for top-level groups and
    /// grows with nesting, and it is -1 on account rows inserted beneath a group. A group's parent
    /// is the row whose PKAccGrpID equals its MasterGrpID, and the roll-ups assume a child sits one
    /// level deeper than its parent.
    /// </summary>
    internal class blAccReports : BL.Reports.blReports
    {
        #region variables

        /// <summary>
        /// Figures kept between calls on one instance. blAccTrading stores the gross result in
        /// GlobalGrossAmt/LastGlobalGrossAmt and the negated closing stock in the stock pair.
        /// blAccProfitAndLoss reads the gross pair and stores the net result in
        /// GlobalPLAmt/LastGlobalPLAmt. blAccBalanceSheet stores the closing stock positive and
        /// reads the net pair. The Last* fields hold the prior-year comparison figures. The stock
        /// pair is only rewritten when stock rows fall in the opening-stock group, so otherwise it
        /// keeps what an earlier call left.
        /// </summary>
        decimal GlobalGrossAmt = 0, GlobalPLAmt = 0, GlobalStockValue = 0, LastGlobalGrossAmt = 0, LastGlobalPLAmt = 0, LastGlobalStockValue = 0;
        /// <summary>
        /// Insertion cursor shared by the recursive SetChildGroupColumn: each copied group row goes
        /// in at this index and the cursor then moves one on, so rows come out parent first in
        /// visiting order. Callers set it to 0 before a build, and SetGroupColumn sets it back to 0
        /// when it finishes, so each tree starts at the top of an empty table.
        /// </summary>
        int intGlobalRowPos = 0;
        #endregion

        #region constructor

        public blAccReports()
        {
        }
        /// <summary>
        /// Every method below reads the inherited ConnectionString and objSystemDef; this overload
        /// hands the caller's values to the base report class.
        /// </summary>
        public blAccReports(string ConnectionString,SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            :base (ConnectionString, objSystemDef,objReturnTypes)
        {

        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Returns ledger data for the report kind in RptType. 'A' gives balances from
        /// uspAccLegder, 'V' gives the rows of uspAccLegderDisplay with a running balance filled
        /// in, and 'G' gives uspGeneralLedger rows between the dates. In each case a NameToPrint
        /// column is placed in front of the Account column of the first table before the DataSet is
        /// returned.
        /// </summary>
        public DataSet blAccLedgerDisplay(long PKAccountID, DateTime fromDate, DateTime toDate, DataTable AccoutFilter, bool BetweenDate, long FKLocationID, bool ShowZeroBalance, char RptType, long FKBranchID,Boolean IsConsolidated)
        {
            DataSet dsTrading = new DataSet();
            // Financial-year start, parsed from objSystemDef.CurrFRDate with the format provider
            // in SystemClass.General.objGl. 'A' sends it as FromDate and 'V' as FYSDate.
            DateTime FYSDate = Convert.ToDateTime(objSystemDef.CurrFRDate, SystemClass.General.objGl);
            if (RptType == 'A')
            { 
                // Only toDate is sent as the cut-off, with the financial-year start as FromDate,
                // so fromDate, BetweenDate, PKAccountID and FKBranchID play no part in an 'A'
                // report.
                object[] objParameter = { AccoutFilter, toDate, FKLocationID, ShowZeroBalance, FYSDate, objSystemDef.UserID,IsConsolidated };
                string[] strParameter = { "AccountFilter", "AsOnDate", "FKLocationID", "IsZeroBalance", "FromDate", "FKUserID", "IsConsolidated" };
                dsTrading = SystemClass.GlobalConnection.GetDataSet("uspAccLegder",strParameter, objParameter, ConnectionString);
            }
            else if (RptType == 'V')
            {
                Boolean IsOtherLocation = false;
                // An account id of -1 turns the report to other-location balances: the account
                // filter is dropped and IsOtherLocation is set for both the procedure and the
                // balance pass.
                if (PKAccountID == -1)
                {
                    IsOtherLocation = true;
                    AccoutFilter = null;
                }
                object[] objParameters = { AccoutFilter, fromDate, toDate, BetweenDate, FKLocationID,FYSDate,IsOtherLocation,FKBranchID, objSystemDef.UserID, IsConsolidated };
                string[] strParameters = { "AccountFilter", "FromDate", "ToDate", "BetweenDate", "FKLocationID", "FYSDate", "IsOtherLocation", "FKBranchID", "FKUserID" , "IsConsolidated" };
                dsTrading = SystemClass.GlobalConnection.GetDataSet("uspAccLegderDisplay",strParameters, objParameters, ConnectionString);
                // The running balance is filled only for 'V'. IsOtherLocation tells
                // blCalculateBalance whether to restart it for each account or run one balance
                // over all rows.
                blCalculateBalance(dsTrading, RptType,IsOtherLocation);

            }
            else if (RptType == 'G')
            {
                // 'G' sends neither the financial-year start, the user nor the consolidation flag,
                // only the filter, dates and location.
                object[] objParameters = { AccoutFilter, fromDate, toDate, BetweenDate, FKLocationID };
                string[] strParameters = { "AccountFilter", "FromDate", "ToDate", "BetweenDate", "FKLocationID" };
                dsTrading = SystemClass.GlobalConnection.GetDataSet("uspGeneralLedger", strParameters, objParameters, ConnectionString);
            }
            AddNameToPrintCol(dsTrading.Tables[0], "Account");
            return dsTrading;
        }
        /// <summary>
        /// Detail rows for the accounts in AccoutFilter between the dates, grouped as GroupBy asks.
        /// GroupBy is also handed to blCalculateBalance as its report type. 'V' restarts the
        /// running balance for each PKAccountID, and any other value runs a single balance down the
        /// whole table in row order.
        /// </summary>
        public DataSet blAccLedgerDisplayDetail(DateTime fromDate, DateTime toDate, DataTable AccoutFilter,char GroupBy, long FKLocationID)
        {
            object[] objParameters = { AccoutFilter, fromDate, toDate, GroupBy, FKLocationID };
            string[] strParameters = { "AccountFilter", "FromDate", "ToDate", "GroupBy", "FKLocationID" };
            DataSet dsTrading = SystemClass.GlobalConnection.GetDataSet("uspAccLegderDisplayDtl", strParameters, objParameters, ConnectionString);
            blCalculateBalance(dsTrading, GroupBy,false);
            return dsTrading;
        }

        /// <summary>
        /// Fills Balancetype and Bal on each non-deleted row of the first table with a running
        /// Credit minus Debit total. A negative total is written as its absolute value with 'Dr',
        /// and zero or positive as itself with 'Cr'. Rows whose Seq is '2' add nothing and simply
        /// repeat the balance reached so far. Example: Credit 100 gives 100 Cr, then a row with
        /// Debit 250 gives -150, written 150 Dr.
        /// </summary>
        public void blCalculateBalance(DataSet dsLedgerDisplay, char RptType,Boolean IsOtherLocation)
        {
            decimal dcmBalance = 0; long pkaccid = 0;
            if (RptType == 'V')
            {
                DataRow[] dr;
                // For one-location 'V' reports the rows are taken sorted by PKAccountID, so each
                // account's rows come together for the reset below. The sort only sets the
                // visiting order: balances are written back into the same row objects and the
                // table keeps its own order. For other locations the rows are visited in table
                // order with no reset.
                if (!IsOtherLocation)
                    dr = dsLedgerDisplay.Tables[0].Select("", "PKAccountID");
                else
                {
                    dr = new DataRow[dsLedgerDisplay.Tables[0].Rows.Count];
                    dsLedgerDisplay.Tables[0].Rows.CopyTo(dr, 0);
                }
                foreach (DataRow dtr in dr)
                {
                    // Needed for the copied list, which holds every row including deleted ones
                    // (the sorted Select returns current rows only). Reading a deleted row's
                    // fields would throw, so such rows neither change nor receive a balance.
                    if (dtr.RowState != DataRowState.Deleted)
                    {
                        if (!IsOtherLocation)
                        {
                            // The balance restarts at zero whenever the account id changes.
                            // Example: rows of account 7 ending at 40 Cr, followed by a row of
                            // account 9 with Debit 10, show 10 Dr for the new row, not 30 Cr.
                            if (pkaccid != BrironexConvert.ToInt64(dtr["PKAccountID"]))
                            {
                                dcmBalance = 0;
                                pkaccid = BrironexConvert.ToInt64(dtr["PKAccountID"]);
                            }
                        }
                        // Seq is compared as text. A '2' row carries the previous balance
                        // unchanged, so such a row placed first shows 0 Cr.
                        if (BrironexConvert.ToString(dtr["Seq"]) != "2")
                        {
                            dcmBalance = dcmBalance + BrironexConvert.ToDecimal(dtr["Credit"]) - BrironexConvert.ToDecimal(dtr["Debit"]);
                        }


                        if (dcmBalance < 0)
                        {
                            dtr["Balancetype"] = "Dr";
                            dtr["Bal"] = BrironexConvert.ToDecimal(-1 * dcmBalance);
                        }
                        else
                        {
                            dtr["Balancetype"] = "Cr";
                            dtr["Bal"] = BrironexConvert.ToDecimal(dcmBalance);
                        }
                    }
                }
            }
            else
            {
                // Any other report type runs one balance through the table in row order with no
                // per-account reset; the Seq and sign rules are the same as above.
                foreach (DataRow dtr in dsLedgerDisplay.Tables[0].Rows)
                {
                    if (dtr.RowState != DataRowState.Deleted)
                    {
                        if(BrironexConvert.ToString(dtr["Seq"]) != "2")
                        {

                            dcmBalance = dcmBalance + BrironexConvert.ToDecimal(dtr["Credit"]) - BrironexConvert.ToDecimal(dtr["Debit"]);
                        }
                        if (dcmBalance < 0)
                        {
                            dtr["Balancetype"] = "Dr";
                            dtr["Bal"] = BrironexConvert.ToDecimal(-1 * dcmBalance);
                        }
                        else
                        {
                            dtr["Balancetype"] = "Cr";
                            dtr["Bal"] = BrironexConvert.ToDecimal(dcmBalance);
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Builds a trial balance table for GroupID: group rows rolled up and put in tree order,
        /// other-location rows, then each group's account rows inserted directly under it with
        /// their Debit and Credit. GroupID 0 also adds the opening-balance difference and opening
        /// stock. Empty groups are then pruned, Debit/Credit totals rolled up and the display
        /// columns (GrpAccName, GrpAccFlag, Dr/Cr splits) added. The result is a DataSet holding
        /// that single table.
        /// </summary>
        public DataSet blAccGroup(long GroupID, object FromDate, DateTime AsOnDate, Char Type,DateTime FYSDate,long FKLocationID,bool IsConsolidated,Boolean InclNilTran)
        {
            DataTable dt = new DataTable();
            DataSet ds = new DataSet();
                        
            // The schema is built before the fill so balances and ids arrive in typed decimal and
            // long columns; the numeric comparisons and Sum calls in the Select and Compute
            // filters below depend on those types. The first three columns must keep this order,
            // because GetGroupPos is called with column index 2 to find PKAccGrpID.
            dt.Columns.Add("GroupLevel", typeof(long));
            dt.Columns.Add("MasterGrpID", typeof(long));
            dt.Columns.Add("PKAccGrpID", typeof(long));
            dt.Columns.Add("AccountGroup");
            dt.Columns.Add("AccGrpBalance", typeof(decimal));
            dt.Columns.Add("LastAccGrpBalance", typeof(decimal));
            dt.Columns.Add("SchNo", typeof(string));
            dt.Columns.Add("PKBranchID", typeof(long));
            dt.Columns.Add("PrintDtl", typeof(bool));
            dt.AcceptChanges();
            // BetweenDate is fixed to false and AccountGroupMaster to 0. FromDate may be DBNull;
            // the stock step below then uses FYSDate in its place.
            object[] objParameters = { GroupID, 0, Type , FromDate, AsOnDate, false, FYSDate, FKLocationID, objSystemDef.UserID, IsConsolidated };
            string[] strParameters = { "AccGrpId", "AccountGroupMaster", "Type", "FromDate", "AsOnDate", "BetweenDate", "FYSDate", "FKLocationID", "FKUserID", "IsConsolidated" };
            SystemClass.GlobalConnection.GetDataTable(dt, "uspGetAccGrpIdWithBal", strParameters, objParameters, ConnectionString);
            // The cursor must be 0 before SetGroupColumn, whose recursive copy inserts rows at it.
            intGlobalRowPos = 0;
            // Totals are rolled up before the reorder, so each parent already includes its
            // children when SetGroupColumn compares a child's sign with its parent's to decide on
            // a 'Less : ' label.
            dt = FillChildToalInTrial(dt);
            dt = SetGroupColumn(dt, false);

            DataTable dtOtherLoc;



            // Only GroupID 0 shows the opening-balance difference. The scalar is negated into
            // AccGrpBalance, so a difference of 120 appears as -120, a 120 Dr balance. PKAccGrpID
            // -1 marks the row so the account loop below passes over it.
            if (GroupID == 0)
            {
                object[] objOPSParameters = { FKLocationID, objSystemDef.UserID, IsConsolidated };
                string[] strOPSParameters = { "FKLocationID", "FKUserID", "IsConsolidated" };
                decimal dcmDiff = BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetOpBalDiff", strOPSParameters, objOPSParameters, ConnectionString));
                if (dcmDiff != 0)
                {
                    DataRow drow = dt.NewRow();
                    drow["GroupLevel"] = 0;
                    drow["MasterGrpID"] = 0;
                    drow["PKAccGrpID"] = -1;
                    drow["AccountGroup"] = "Difference in Opening Balance ";
                    drow["AccGrpBalance"] = -1 * dcmDiff;
                    drow["PKBranchID"] = 0;
                    dt.Rows.Add(drow);
                }


            }

            // Balances held at other locations come back one row per group and are appended as
            // separate top-level rows. Rows with a zero Balance are left out, and nothing is
            // appended when the main table came back empty.
            dtOtherLoc = GetOtherLocationBal(GroupID, 0, Type, FromDate, AsOnDate, FYSDate,FKLocationID,false,false, IsConsolidated);
            if (dtOtherLoc != null && dt.Rows.Count > 0)
            {
                foreach (DataRow drlg in dtOtherLoc.Rows)
                {
                    if (BrironexConvert.ToDecimal(drlg["Balance"]) != 0)
                    {
                        DataRow drow = dt.NewRow();
                        drow["GroupLevel"] = 0;
                        drow["MasterGrpID"] = 0;
                        drow["PKAccGrpID"] = drlg["PKAccGrpID"];
                        drow["AccountGroup"] = drlg["AccountGroup"];
                        drow["AccGrpBalance"] = BrironexConvert.ToDecimal(drlg["Balance"]);
                        drow["PKBranchID"] = drlg["PKBranchID"];
                        dt.Rows.Add(drow);
                    }
                }
            }

            // Account-level rows for the whole period in one query. OnlyCashInHand is true only
            // for consolidated reports when multi-location is switched on, and InclNilTran is
            // passed on as given. Each row is later matched to its group by PKAccGrpID.
            object[] objEmpParameters = { FromDate, AsOnDate, Type, true, false, FYSDate, FKLocationID, objSystemDef.UserID, IsConsolidated,
                objSystemDef.MultiLocation && IsConsolidated,InclNilTran};
            string[] strEmpParameters = { "FromDate", "AsOnDate", "Type", "CheckPrintDtl", "BetweenDate", "FYSDate", 
                                              "FKLocationID", "FKUserID","IsConsolidated","OnlyCashInHand", "InclNilTran" };
            DataTable dtacc = SystemClass.GlobalConnection.GetDataTable("uspAccGroupInfo", strEmpParameters, objEmpParameters, ConnectionString);



            // Account fields are added to the same table so account rows can be inserted between
            // the group rows. Group rows keep these fields blank, which DeleteTrialBalUnWantedCol
            // later uses to tell what follows a group.
            dt.Columns.Add("AccountID");
            dt.Columns.Add("Account");
            dt.Columns.Add("Alias");
            dt.Columns.Add("Debit", typeof(decimal));
            dt.Columns.Add("Credit", typeof(decimal));
            dt.AcceptChanges();
            
            // The loop walks a copy taken before any insert, limited to the starting row count, so
            // inserting account rows into dt neither shifts nor extends the list of groups being
            // walked.
            DataTable dtMain = dt.Copy();
            int RecordCount = dt.Rows.Count;
            int intRowPos = 0;
            decimal decBalance = 0.00M;
            string strLabel = "";
            string strPKAccGrpID = "";

            for (int Indexer = 0; Indexer < RecordCount; Indexer++)
            {
                int Seq = 1;
                decBalance = BrironexConvert.ToDecimal(dtMain.Rows[Indexer]["AccGrpBalance"]);
                strPKAccGrpID = dtMain.Rows[Indexer]["PKAccGrpID"].ToString();

                DataRow[] Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID);
                // Groups with no accounts, and the opening-difference row (id -1), get no account
                // rows.
                if (Rows.Length != 0 && strPKAccGrpID != "-1")
                {
                    // The group row's own Debit and Credit become the sums over all its accounts
                    // in dtacc, whatever their sign. SetTrialBalDrCRAmt later adds subgroup totals
                    // on top.
                    decimal dcmGrpDebit = BrironexConvert.ToDecimal(dtacc.Compute("Sum(Debit)", "PKAccGrpID = " + strPKAccGrpID));
                    decimal dcmGrpCredit = BrironexConvert.ToDecimal(dtacc.Compute("Sum(Credit)", "PKAccGrpID = " + strPKAccGrpID));

                    // Index 2 is PKAccGrpID. Account rows inserted earlier leave that column
                    // blank, so the match found is a group row rather than an account. The lookup
                    // is done on the live table because inserts for earlier groups have moved rows
                    // away from their snapshot index.
                    intRowPos = GetGroupPos(dt, 2, strPKAccGrpID);
                    dt.Rows[intRowPos]["Debit"] = dcmGrpDebit;
                    dt.Rows[intRowPos]["Credit"] = dcmGrpCredit;
                    dt.AcceptChanges();

                    // Two passes put the accounts whose balance has the group's own sign first and
                    // the opposite ones after them, prefixed 'Less : '. Example: a group at 500
                    // credit with accounts A (Credit 700) and B (Debit 200) lists A, then 'Less :
                    // B'. Zero group balances count as credit here.
                    for (int accChildIndexer = 0; accChildIndexer < 2; accChildIndexer++)
                    {
                        if (accChildIndexer == 0)
                        {
                            if (decBalance >= 0)
                            {
                                Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And (Credit - Debit) > 0");
                            }
                            else
                            {
                                Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And (Debit - Credit) > 0");
                            }
                        }
                        else
                        {

                            strLabel = "Less : ";
                            if (decBalance >= 0)
                            {
                                // With InclNilTran the second pass of a credit group also takes
                                // accounts whose Debit equals Credit. Such accounts still need a
                                // non-zero Debit plus Credit to be inserted below.
                                if (InclNilTran)
                                {
                                    Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And (Debit - Credit) >= 0");
                                }
                                else
                                {
                                    Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And (Debit - Credit) > 0");
                                }
                            }
                            else
                                Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And (Credit - Debit) > 0");
                        }

                        for (int InnerIndexer = 0; InnerIndexer < Rows.Length; InnerIndexer++)
                        {
                            DataRow drow = dtacc.NewRow();
                            drow.ItemArray = Rows[InnerIndexer].ItemArray;
                            decimal dcmDebit = BrironexConvert.ToDecimal(drow["Debit"]);
                            decimal dcmCredit = BrironexConvert.ToDecimal(drow["Credit"]);
                            // Accounts whose Debit plus Credit is zero are not inserted. Seq only
                            // advances on an insert, so the next account takes the freed slot.
                            if (dcmDebit + dcmCredit != BrironexConvert.ToDecimal(0))
                            {
                                DataRow drNEw = dt.NewRow();
                                drNEw["GroupLevel"] = -1;
                                drNEw["AccountID"] = drow["PKAccountID"];
                                drNEw["PKBranchID"] = drow["PKBranchID"];
                                drNEw["Account"] = strLabel + drow["Account"].ToString();
                                drNEw["Alias"] = drow["Alias"];
                                drNEw["Debit"] = 0.00d;
                                drNEw["Credit"] = 0.00d;
                                // A null Debit or Credit keeps the 0.00 set just above.
                                if (drow["Credit"].ToString() != "")
                                    drNEw["Credit"] = drow["Credit"];
                                if (drow["Debit"].ToString() != "")
                                    drNEw["Debit"] = drow["Debit"];

                                // Each account goes Seq rows below the group's current position,
                                // so accounts keep the order of the selected rows and sit directly
                                // under the group, before any subgroup rows.
                                intRowPos = GetGroupPos(dt, 2, strPKAccGrpID);
                                intRowPos = intRowPos + Seq;
                                dt.Rows.InsertAt(drNEw, intRowPos);

                                Seq++;
                            }
                            // After the first row of the second pass, the 'Less : ' prefix is
                            // swapped for blank padding, so only the first opposite-sign account
                            // carries the word. The swap happens even when that first row was
                            // skipped for being zero.
                            if (strLabel.Length > 0)
                                strLabel = "            ";
                        }
                        if (strLabel != "")
                            strLabel = "";
                    }
                }
            }
            // Opening stock is shown only when GroupID is 0. The summed OpStockVal of stock rows
            // in the opening-stock group is rounded by AmountRoundOfFactor. It either overwrites
            // an existing group row's balance or becomes a new 'Opening Stock Value' row at the
            // very top.
            if (GroupID == 0)
            {
                #region stock
                decimal dcmOPStkVal = 0.0M;
                // The stock query needs a start date, so a DBNull FromDate is replaced by the
                // financial-year start.
                DataTable dtOPStock = blGetOpClStockDtl((FromDate == DBNull.Value) ? FYSDate : FromDate, AsOnDate, FKLocationID, false, IsConsolidated).Tables[0];
                // Compute returns DBNull when no stock row belongs to the opening-stock group. The
                // text test then skips the rounding, the value stays 0, and no row is added or
                // changed.
                if (dtOPStock.Compute("Sum(OpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString()).ToString() != "")
                {
                    dcmOPStkVal = BrironexConvert.Round(BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(OpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString())), objSystemDef.AmountRoundOfFactor);
                }
                if (dtOPStock.Rows.Count > 0)
                {
                    if (dcmOPStkVal != 0)
                    {
                        DataRow[] Rows = dt.Select("PKAccGrpID=" + objSystemDef.OpeningStock.ToString());
                        DataRow drow = null;
                        if (Rows.Length == 0)
                        {
                            drow = dt.NewRow();
                            drow["GroupLevel"] = 0;
                            drow["MasterGrpID"] = 0;
                            drow["PKAccGrpID"] = objSystemDef.OpeningStock;
                            drow["AccountGroup"] = "Opening Stock Value";
                            drow["AccGrpBalance"] = dcmOPStkVal;
                            dt.Rows.InsertAt(drow, 0);
                        }
                        else
                        {
                            drow = Rows[0];
                            drow["AccGrpBalance"] = dcmOPStkVal;
                        }
                    }
                }
                #endregion
            }

            // Order matters. Pruning first removes empty groups, the Debit/Credit roll-up then
            // totals the groups that remain, and the display columns are added last so they read
            // those final totals.
            dt = DeleteTrialBalUnWantedCol(dt, dtacc, InclNilTran);
            dt = SetTrialBalDrCRAmt(dt);
            dt = SetTrialBalColumn(dt);
            ds.Tables.Add(dt);

            return ds;

        }

        /// <summary>
        /// Builds a transaction-summary trial balance between two dates, giving per group and
        /// account the opening balance, Debit, Credit and closing balance. Groups are rolled up,
        /// empty ones dropped and the rest put in tree order, then other-location and account rows
        /// are added. Cr/Dr labels, indented display names, fixed column positions and Cr/Dr split
        /// columns follow. FKAccGrpID 0 is the only case that adds opening stock.
        /// </summary>
        public DataSet blAccTrialBalFrmToDt(DateTime fromDate, DateTime toDate, long FKLocationID, Boolean IsConsolidated, long FKAccGrpID,Boolean InclNilTran)
        {
            DataTable dt = new DataTable();
            DataSet ds = new DataSet();
            DateTime FYSDate = Convert.ToDateTime(objSystemDef.CurrFRDate, SystemClass.General.objGl);
            // The financial-year start is moved back a whole year at a time until it is not after
            // toDate, so an earlier toDate is measured from its own year's start. Example: with
            // toDate 14 months before the current year start, two steps back are taken.
            while (FYSDate > BrironexConvert.ToDateTime(toDate))
            {
                FYSDate = BrironexConvert.ToDateTime(FYSDate).AddYears(-1);
            }
            dt.Columns.Add("GroupLevel", typeof(long));
            dt.Columns.Add("MasterGrpID", typeof(long));
            dt.Columns.Add("PKAccGrpID", typeof(long));
            dt.Columns.Add("AccountGroup");
            dt.Columns.Add("OpeningBal", typeof(decimal));
            dt.Columns.Add("Debit", typeof(decimal));
            dt.Columns.Add("Credit", typeof(decimal));
            dt.Columns.Add("ClosingBal", typeof(decimal));
            dt.Columns.Add("AccountID");
            dt.Columns.Add("Account");
            dt.Columns.Add("Alias");
            dt.Columns.Add("OpeningBalCrDr");
            dt.Columns.Add("ClosingBalCrdr");
            dt.Columns.Add("PKBranchID", typeof(long));
            dt.Columns.Add("SchNo", typeof(string));
            dt.AcceptChanges();
            // The DataSet holds the typed summary table plus an empty second table. The fill is
            // expected to put group rows in the first and account rows in the second, which is
            // read later as dtacc.
            ds.Tables.Add(dt);
            ds.Tables.Add();
            object[] objParameters = { FKAccGrpID, 0, ' ', fromDate, toDate, false, FYSDate, FKLocationID, objSystemDef.UserID, IsConsolidated, InclNilTran };
            string[] strParameters = { "AccGrpId", "AccountGroupMaster", "Type", "FromDate", "AsOnDate", "BetweenDate", "FYSDate", "FKLocationID", "FKUserID", "IsConsolidated","InclNilTran" };
            SystemClass.GlobalConnection.GetDataSet(ds, "uspGetAccGrpTranSummary", strParameters, objParameters, ConnectionString);

            // This table has no AccGrpBalance column, so the roll-up sums OpeningBal, Debit,
            // Credit and ClosingBal into each parent.
            dt = FillChildToalInTrial(dt);

            // Groups with zero Debit, Credit and opening balance are removed at once; ClosingBal
            // is not tested. AcceptChanges drops the deleted row from the collection, so the index
            // steps back to examine the row that slid into its place.
            for (int intChk = 0; intChk < dt.Rows.Count; intChk++)
            {
                if (BrironexConvert.ToDecimal(dt.Rows[intChk]["Debit"]) == 0 && BrironexConvert.ToDecimal(dt.Rows[intChk]["Credit"]) == 0
                    && BrironexConvert.ToDecimal(dt.Rows[intChk]["OpeningBal"]) == 0)
                {
                    dt.Rows[intChk].Delete();
                    dt.AcceptChanges();
                    intChk--;
                }
            }
            // The one-argument SetGroupColumn copies groups parent first with no 'Less : ' labels.
            // A group whose parent was deleted above cannot be reached from a top-level row and is
            // left out.
            dt = SetGroupColumn(dt);
            DataTable dtOtherLoc;
            // With IsTranSummary true the rows carry OpeningBal, Debit, Credit and ClosingBal per
            // group. A row is kept when opening plus Debit plus Credit is non-zero.
            dtOtherLoc = GetOtherLocationBal(FKAccGrpID, 0, ' ', fromDate, toDate, FYSDate, FKLocationID, true, false, IsConsolidated);
            if (dtOtherLoc != null && dt.Rows.Count > 0)
            {
                foreach (DataRow drlg in dtOtherLoc.Rows)
                {
                    if (BrironexConvert.ToDecimal(drlg["OpeningBal"]) + BrironexConvert.ToDecimal(drlg["Debit"]) + BrironexConvert.ToDecimal(drlg["Credit"]) != 0)
                    {
                        DataRow drow = dt.NewRow();
                        drow["GroupLevel"] = 0;
                        drow["MasterGrpID"] = 0;
                        drow["PKAccGrpID"] = drlg["PKAccGrpID"];
                        drow["AccountGroup"] = drlg["AccountGroup"];
                        drow["OpeningBal"] = BrironexConvert.ToDecimal(drlg["OpeningBal"]);
                        drow["Debit"] = BrironexConvert.ToDecimal(drlg["Debit"]);
                        drow["Credit"] = BrironexConvert.ToDecimal(drlg["Credit"]);
                        drow["ClosingBal"] = BrironexConvert.ToDecimal(drlg["ClosingBal"]);
                        drow["PKBranchID"] = drlg["PKBranchID"];
                        dt.Rows.Add(drow);
                    }
                }
            }
            intGlobalRowPos = 0;

            DataTable dtacc = ds.Tables[1];
            DataTable dtMain = dt.Copy();
            int RecordCount = dt.Rows.Count;
            int intRowPos = 0;

            string strPKAccGrpID = "";
            for (int Indexer = 0; Indexer < RecordCount; Indexer++)
            {
                int Seq = 1;
                strPKAccGrpID = dtMain.Rows[Indexer]["PKAccGrpID"].ToString();
                if (strPKAccGrpID != "-1")
                {
                    // The group's accounts, sorted by name. Every account of a group goes under it
                    // here, with no split by sign and no labels.
                    DataRow[] Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID,"Account");


                    for (int InnerIndexer = 0; InnerIndexer < Rows.Length; InnerIndexer++)
                    {
                        DataRow drow = dtacc.NewRow();
                        drow.ItemArray = Rows[InnerIndexer].ItemArray;

                        DataRow drNEw = dt.NewRow();
                        // Accounts with zero Debit, Credit and opening balance fall into the empty
                        // branch and are skipped, matching the group test above.
                        if (BrironexConvert.ToDecimal(drow["Debit"]) == BrironexConvert.ToDecimal(0) && BrironexConvert.ToDecimal(drow["Credit"]) == BrironexConvert.ToDecimal(0)
                            && BrironexConvert.ToDecimal(drow["OpeningBal"]) == BrironexConvert.ToDecimal(0))
                        {
                        }
                        else
                        {

                            drNEw["GroupLevel"] = -1;
                            drNEw["AccountID"] = drow["PKAccountID"];
                            drNEw["Account"] = drow["Account"];
                            drNEw["Alias"] = drow["Alias"];

                            drNEw["Credit"] = drow["Credit"];
                            drNEw["Debit"] = drow["Debit"];
                            drNEw["OpeningBal"] = drow["OpeningBal"];
                            drNEw["ClosingBal"] = drow["ClosingBal"];


                            // Each account goes Seq rows below the group's current position, so
                            // the name order from the Select is kept.
                            intRowPos = GetGroupPos(dt, 2, strPKAccGrpID);
                            intRowPos = intRowPos + Seq;
                            dt.Rows.InsertAt(drNEw, intRowPos);

                            Seq++;
                        }
                    }
                }
            }
            #region Stock
            // Opening stock is written to both OpeningBal and ClosingBal of the opening-stock
            // group row, creating the row at the top if the roll-up did not produce it. Debit and
            // Credit stay as they are.
            if (FKAccGrpID == 0)
            {
                DataTable dtOPCLStock = blGetOpClStockDtl(fromDate, toDate, FKLocationID, false, IsConsolidated).Tables[0];
                decimal dcmOPStkVal = 0.0M;
                if (dtOPCLStock.Compute("Sum(OpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString()).ToString() != "")
                {
                    dcmOPStkVal = BrironexConvert.Round(BrironexConvert.ToDecimal(dtOPCLStock.Compute("Sum(OpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString())), objSystemDef.AmountRoundOfFactor);
                }
                if (dtOPCLStock.Rows.Count > 0)
                {
                    if (dcmOPStkVal != 0)
                    {
                        DataRow[] Rows = dt.Select("PKAccGrpID=" + objSystemDef.OpeningStock.ToString());
                        DataRow drow = null;
                        if (Rows.Length == 0)
                        {
                            drow = dt.NewRow();
                            drow["GroupLevel"] = 0;
                            drow["MasterGrpID"] = 0;
                            drow["PKAccGrpID"] = objSystemDef.OpeningStock;
                            drow["AccountGroup"] = "Opening Stock Value";
                            drow["OpeningBal"] = dcmOPStkVal;
                            drow["ClosingBal"] = dcmOPStkVal;
                            dt.Rows.InsertAt(drow, 0);
                        }
                        else
                        {
                            drow = Rows[0];
                            drow["OpeningBal"] = dcmOPStkVal;
                            drow["ClosingBal"] = dcmOPStkVal;
                        }
                    }
                }
            }
            #endregion
            // Cr/Dr labels for the opening and closing balances; a zero or null balance gets no
            // label.
            for (int intIndx = 0; intIndx < dt.Rows.Count; intIndx++)
            {
                if (BrironexConvert.ToDecimal(dt.Rows[intIndx]["OpeningBal"]) > 0)
                {
                    dt.Rows[intIndx]["OpeningBalCrDr"] = "Cr";
                }
                else if (BrironexConvert.ToDecimal(dt.Rows[intIndx]["OpeningBal"]) < 0)
                {
                    dt.Rows[intIndx]["OpeningBalCrDr"] = "Dr";
                }
                if (BrironexConvert.ToDecimal(dt.Rows[intIndx]["ClosingBal"]) > 0)
                {
                    dt.Rows[intIndx]["ClosingBalCrDr"] = "Cr";
                }
                else if (BrironexConvert.ToDecimal(dt.Rows[intIndx]["ClosingBal"]) < 0)
                {
                    dt.Rows[intIndx]["ClosingBalCrDr"] = "Dr";
                }
            }
            dt.Columns.Add("GrpAccID", typeof(long));
            dt.Columns.Add("GrpAccName", typeof(string));

            dt.Columns.Add("GrpAccFlag", typeof(string));
            dt.AcceptChanges();

            // The deepest group level sets the account indent, so accounts sit one step below the
            // deepest group.
            DataRow[] drLevel = dt.Select("GroupLevel = max(GroupLevel)");
            int intMStrLevell = 0;
            if (drLevel.Length != 0)
            {
                intMStrLevell = BrironexConvert.ToInt32(drLevel[0]["GroupLevel"]);
            }
            for (int Indx = 0; Indx < dt.Rows.Count; Indx++)
            {
                int intLevel = BrironexConvert.ToInt32(dt.Rows[Indx]["GroupLevel"]);
                if (intLevel == -1)
                {
                    // The indent is three spaces per level. Example: with groups down to level 2,
                    // a level-1 group gets 3 spaces and every account 9, so accounts line up under
                    // the deepest groups.
                    dt.Rows[Indx]["GrpAccName"] = SpaceAdd(((intMStrLevell + 1) * 3)) + dt.Rows[Indx]["Account"].ToString();
                    dt.Rows[Indx]["GrpAccID"] = dt.Rows[Indx]["AccountID"];
                    dt.Rows[Indx]["GrpAccFlag"] = "Acc";
                }
                else
                {
                    dt.Rows[Indx]["GrpAccName"] = SpaceAdd((intLevel * 3)) + dt.Rows[Indx]["AccountGroup"].ToString();
                    dt.Rows[Indx]["GrpAccID"] = dt.Rows[Indx]["PKAccGrpID"];
                    dt.Rows[Indx]["GrpAccFlag"] = "Grp" + intLevel.ToString();
                }
            }
            dt.AcceptChanges();
            // Each SetOrdinal shifts the columns between the old and new index. These calls must
            // stay in this order for the final positions to hold: ids and names at 4 to 7, the
            // opening label at 9, the closing label next to last and GrpAccFlag last.
            dt.Columns["AccountID"].SetOrdinal(4);
            dt.Columns["Account"].SetOrdinal(5);
            dt.Columns["GrpAccID"].SetOrdinal(6);
            dt.Columns["GrpAccName"].SetOrdinal(7);
            dt.Columns["OpeningBalCrDr"].SetOrdinal(9);
            dt.Columns["ClosingBalCrDr"].SetOrdinal(dt.Columns.Count - 2);
            dt.Columns["GrpAccFlag"].SetOrdinal(dt.Columns.Count - 1);
            dt.AcceptChanges();

            dt.Columns.Add("OpBalCr", typeof(decimal));
            dt.Columns.Add("OpBalDr", typeof(decimal));
            dt.Columns.Add("ClBalCr", typeof(decimal));
            dt.Columns.Add("ClBalDr", typeof(decimal));
            // Expression columns split each balance into a credit part and a debit part, and the
            // debit part keeps its negative sign. Example: OpeningBal -250 gives OpBalCr 0 and
            // OpBalDr -250, while OpeningBal 400 gives 400 and 0.
            dt.Columns["OpBalCr"].Expression = " iif(OpeningBal>=0 ,OpeningBal , 0)";
            dt.Columns["OpBalDr"].Expression = " iif(OpeningBal<0 ,OpeningBal , 0)";
            dt.Columns["ClBalCr"].Expression = " iif(ClosingBal>=0 ,ClosingBal , 0)";
            dt.Columns["ClBalDr"].Expression = " iif(ClosingBal<0 ,ClosingBal , 0)";

            // dt is now the copy SetGroupColumn made, not the table first added. Both tables
            // filled by the procedure are removed and the finished copy becomes the only table.
            ds.Tables.RemoveAt(1);
            ds.Tables.RemoveAt(0);
            ds.Tables.Add(dt);

            return ds;
        }


        /// <summary>
        /// Account-level trial balance rows from uspAccGroupInfo with TrialBal set and no group
        /// tree. For FKAccGrpID 0 it adds the opening-balance difference and one opening-stock row
        /// per stock account and location. NameToPrint is then placed before Account.
        /// </summary>
        public DataSet blAccTrialBalDtl(object FromDate, DateTime AsOnDate, DateTime FYSDate, long FKLocationID, Boolean IsConsolidated, long FKAccGrpID,Boolean InclNilTran)
        {
            DataSet ds = new DataSet();
            object[] objParameters = { FromDate, AsOnDate, "", false, false, FYSDate, true, FKLocationID, objSystemDef.UserID, IsConsolidated, FKAccGrpID,InclNilTran };
            string[] strParameters = { "FromDate", "AsOnDate", "Type", "CheckPrintDtl", "BetweenDate", "FYSDate", "TrialBal", "FKLocationID", "FKUserID", "IsConsolidated", "FKAccGrpID", "InclNilTran" };
            ds = SystemClass.GlobalConnection.GetDataSet("uspAccGroupInfo", strParameters, objParameters, ConnectionString);
            if (FKAccGrpID == 0)
            {
                object[] OpObj = { FKLocationID, objSystemDef.UserID, IsConsolidated };
                string[] OpStr = { "FKLocationID", "FKUserID", "IsConsolidated" };
                decimal dcmDiff = BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetOpBalDiff", OpStr, OpObj, ConnectionString));
                if (dcmDiff != 0)
                {
                    DataRow drow = ds.Tables[0].NewRow();
                    drow["PKAccountID"] = -1;
                    drow["Account"] = "Difference in Opening Balance";
                    // The difference goes on the Debit side when positive and as a positive Credit
                    // when negative: 120 becomes Debit 120, and -80 becomes Credit 80. blAccGroup
                    // shows the same 120 as a -120 (Dr) group balance, so the two reports agree.
                    if (dcmDiff > 0)
                    {
                        drow["Debit"] = dcmDiff;
                    }
                    else
                    {
                        drow["Credit"] = System.Math.Abs(dcmDiff);
                    }
                    drow["GrpAccFlag"] = "Acc";
                    ds.Tables[0].Rows.Add(drow);
                }
                // Stock rows are fetched by the table name blGetOpClStockDtl assigns. A DBNull
                // FromDate falls back to the financial-year start.
                DataTable dtOPCLStock = blGetOpClStockDtl((FromDate == DBNull.Value) ? FYSDate : FromDate, AsOnDate, FKLocationID, false, IsConsolidated).Tables["dtClStock"];
                foreach (DataRow dr in dtOPCLStock.Rows)
                {
                    decimal dcmOPStkVal = BrironexConvert.ToDecimal(dr["OpStockVal"].ToString());
                    if (dcmOPStkVal != 0)
                    {
                        // A row matches when PKAccountID is the stock account and Alias holds the
                        // stock row's location id as text, e.g. Alias '5' for location 5. New
                        // stock rows store the location id in Alias the same way, so each
                        // account-and-location pair gets one row, and a match only has its Debit
                        // replaced.
                        DataRow[] Rows = ds.Tables[0].Select("PKAccountID = " + BrironexConvert.ToInt64(dr["PKAccountID"]).ToString() + " And Alias = '" + BrironexConvert.ToInt64(dr["FKLocationID"]).ToString() + "'");
                        DataRow drow = null;
                        if (Rows.Length == 0)
                        {
                            drow = ds.Tables[0].NewRow();
                            drow["PKAccountID"] = BrironexConvert.ToInt64(dr["PKAccountID"]);
                            drow["Account"] = dr["Account"].ToString() + " ( " + dr["StockLocation"].ToString() + " ) ";
                            drow["Alias"] = dr["FKLocationID"].ToString();
                            drow["Debit"] = System.Math.Abs(dcmOPStkVal);
                            drow["GrpAccFlag"] = "Acc";
                            // Branch is copied only for consolidated reports, where rows from
                            // several branches share the table.
                            if (IsConsolidated)
                            {
                                drow["Branch"] = dr["Branch"];
                            }
                            ds.Tables[0].Rows.Add(drow);
                        }
                        else
                        {
                            drow = Rows[0];
                            drow["Debit"] = System.Math.Abs(dcmOPStkVal);
                        }
                    }
                }
            }
            AddNameToPrintCol(ds.Tables[0], "Account");
            return ds;
        }

        /// <summary>
        /// Adds a dcNameToPrint column, configured from the system definition's address, station,
        /// pincode and phone print settings. It is moved to the index ColumnName currently has, so
        /// that column and the ones after it shift one place right. The column's expression is
        /// always set on Account; ColumnName only chooses where it sits.
        /// </summary>
        private void AddNameToPrintCol(DataTable dtAccGroupInfo, string ColumnName)
        {
            dcNameToPrint cNameToPrint = new dcNameToPrint();
            cNameToPrint.AddressToPrint = objSystemDef.AddressToPrint;
            cNameToPrint.StationToPrint = objSystemDef.StationToPrint;
            cNameToPrint.PincodeToPrint = objSystemDef.PincodeToPrint;
            cNameToPrint.Phone1ToPrint = objSystemDef.Phone1ToPrint;
            cNameToPrint.Phone2ToPrint = objSystemDef.Phone2ToPrint;
            cNameToPrint.SetExpression("Account");
            dtAccGroupInfo.Columns.Add(cNameToPrint);
            int intColumnsPos = dtAccGroupInfo.Columns.IndexOf(ColumnName);
            dtAccGroupInfo.Columns["NameToPrint"].SetOrdinal(intColumnsPos);
            dtAccGroupInfo.AcceptChanges();
        }

        /// <summary>
        /// Account-level transaction summary between two dates, with OnlyDetail set so no group
        /// rows are built. Each stock account's OpeningBal is replaced by its opening stock value,
        /// and NameToPrint is placed before Alias. The same Cr/Dr split columns as
        /// blAccTrialBalFrmToDt are added. The financial-year start is stepped back in the same way
        /// as there.
        /// </summary>
        public DataSet blAccTranSummaryDetail(DateTime fromDate, DateTime toDate, long FKLocationID, Boolean IsConsolidated, long FKAccGrpID,Boolean InclNilTran)
        {
            DataTable dt = new DataTable();
            DataSet ds = new DataSet();
            DateTime FYSDate = Convert.ToDateTime(objSystemDef.CurrFRDate, SystemClass.General.objGl);
            while (FYSDate > BrironexConvert.ToDateTime(toDate))
            {
                FYSDate = BrironexConvert.ToDateTime(FYSDate).AddYears(-1);
            }

            object[] objParameters = { FKAccGrpID,  0,  "" , fromDate, toDate, false, FYSDate, FKLocationID, objSystemDef.UserID, IsConsolidated, false, true,InclNilTran };
            string[] strParameters = { "AccGrpId", "AccountGroupMaster", "Type", "FromDate", "AsOnDate", "BetweenDate", "FYSDate", "FKLocationID", "FKUserID", "IsConsolidated", "CheckPrintDtl","OnlyDetail", "InclNilTran" };
            dt = SystemClass.GlobalConnection.GetDataTable("uspGetAccGrpTranSummary", strParameters, objParameters, ConnectionString);




            #region Stock



            DataTable dtOPCLStock = blGetOpClStockDtl(fromDate, toDate, FKLocationID, false, IsConsolidated).Tables[0];
            for (int i = 0; i < dtOPCLStock.Rows.Count; i++)
            {
                int intRowNo = 0;
                long lngPKAccountID = BrironexConvert.ToInt64(dtOPCLStock.Rows[i]["PKAccountID"].ToString());
                decimal dcmOPStkVal = BrironexConvert.ToDecimal(dtOPCLStock.Rows[i]["OpStockVal"].ToString());
                // Only the first summary row of the account is updated. A stock account with no
                // summary row is skipped rather than added, and an account listed for several
                // locations ends with the last location's value.
                DataRow[] Rows = dt.Select("PKAccountID = " + lngPKAccountID.ToString());
                if (Rows.Length != 0)
                {
                    intRowNo = dt.Rows.IndexOf(Rows[0]);
                    dt.Rows[intRowNo]["OpeningBal"] = dcmOPStkVal;
                }
            }
            AddNameToPrintCol(dt, "Alias");
            dt.Columns.Add("OpBalCr", typeof(decimal));
            dt.Columns.Add("OpBalDr", typeof(decimal));
            dt.Columns.Add("ClBalCr", typeof(decimal));
            dt.Columns.Add("ClBalDr", typeof(decimal));
            dt.Columns["OpBalCr"].Expression = " iif(OpeningBal>=0 ,OpeningBal , 0)";
            dt.Columns["OpBalDr"].Expression = " iif(OpeningBal<0 ,OpeningBal , 0)";
            dt.Columns["ClBalCr"].Expression = " iif(ClosingBal>=0 ,ClosingBal , 0)";
            dt.Columns["ClBalDr"].Expression = " iif(ClosingBal<0 ,ClosingBal , 0)";
            #endregion

            ds.Tables.Add(dt);
            return ds;
        }
        /// <summary>
        /// Rolls balances up the group tree in place, deepest level first, so each parent ends with
        /// its own figure plus its children's already-rolled totals. Tables with AccGrpBalance roll
        /// that and LastAccGrpBalance; others roll OpeningBal, Debit, Credit and ClosingBal.
        /// Level-0 rows are never treated as children, so top groups receive totals but pass
        /// nothing further.
        /// </summary>
        private DataTable FillChildToalInTrial(DataTable dtAccGroupInfo)
        {
            // With an empty table the level stays 0 and the single pass finds no rows.
            DataRow[] dMaxrow = dtAccGroupInfo.Select(" GroupLevel = max(GroupLevel)");
            int intMaxLevel = 0;
            if (dMaxrow.Length != 0)
                intMaxLevel = BrironexConvert.ToInt32(dMaxrow[0]["GroupLevel"]);
            decimal dcmTotalBalance = 0;
            decimal dcmLY = 0;
            decimal dcmTotalOpBalance = 0;
            decimal dcmTotalDebit = 0;
            decimal dcmTotalCredit = 0;
            decimal dcmTotalClBalance = 0;
            do
            {
                DataRow[] dr = dtAccGroupInfo.Select(" GroupLevel = " + intMaxLevel);
                int intChildIndx = 0;
                while (intChildIndx < dr.Length)
                {
                    int intSum = 0;
                    int PKAccGrpID = BrironexConvert.ToInt32(dr[intChildIndx]["MasterGrpID"]);
                    // Number of rows sharing this parent, the child itself included. It is
                    // therefore at least 1, and the walk below always advances.
                    DataRow[] drMasterGrp = dtAccGroupInfo.Select(" MasterGrpID = " + PKAccGrpID.ToString());
                    intSum = drMasterGrp.Length;
                    if (dtAccGroupInfo.Columns.Contains("AccGrpBalance"))
                    {
                        // The filter takes the parent's direct children and the parent row itself,
                        // so the sum is the parent's own figure plus each child's. Example: a
                        // parent at 10 with children at 100 and -40 becomes 70, and the next level
                        // up then sums that 70. LastAccGrpBalance is summed over the same rows.
                        dcmTotalBalance = BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(AccGrpBalance)", "MasterGrpID = " + PKAccGrpID.ToString() + "OR PKAccGrpID = " + PKAccGrpID.ToString() + "And AccGrpBalance Is Not null "));
                        dcmLY = BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(LastAccGrpBalance)", "MasterGrpID = " + PKAccGrpID.ToString() + "OR PKAccGrpID = " + PKAccGrpID.ToString() + "And AccGrpBalance Is Not null "));
                    }
                    else
                    {
                        dcmTotalOpBalance = BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(OpeningBal)", "MasterGrpID = " + PKAccGrpID.ToString() + "OR PKAccGrpID = " + PKAccGrpID.ToString() + "And OpeningBal Is Not null "));
                        dcmTotalDebit = BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(Debit)", "MasterGrpID = " + PKAccGrpID.ToString() + "OR PKAccGrpID = " + PKAccGrpID.ToString() + "And Debit Is Not null "));
                        dcmTotalCredit = BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(Credit)", "MasterGrpID = " + PKAccGrpID.ToString() + "OR PKAccGrpID = " + PKAccGrpID.ToString() + "And Credit Is Not null "));
                        dcmTotalClBalance = BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(ClosingBal)", "MasterGrpID = " + PKAccGrpID.ToString() + "OR PKAccGrpID = " + PKAccGrpID.ToString() + "And ClosingBal Is Not null "));
                    }
                    // If no row carries the parent's id, the sums are not written anywhere.
                    DataRow[] drNew = dtAccGroupInfo.Select(" PKAccGrpID = " + PKAccGrpID.ToString());


                    if (drNew.Length != 0)
                    {
                        if (dtAccGroupInfo.Columns.Contains("AccGrpBalance"))
                        {
                            drNew[0]["AccGrpBalance"] = dcmTotalBalance;
                            drNew[0]["LastAccGrpBalance"] = dcmLY;
                        }
                        else
                        {
                            drNew[0]["OpeningBal"] = dcmTotalOpBalance;
                            drNew[0]["Debit"] = dcmTotalDebit;
                            drNew[0]["Credit"] = dcmTotalCredit;
                            drNew[0]["ClosingBal"] = dcmTotalClBalance;
                        }
                    }
                    dtAccGroupInfo.AcceptChanges();
                    // Jumps past the whole sibling set so each parent is totalled once. This
                    // relies on Select returning siblings next to each other.
                    intChildIndx = intChildIndx + intSum;
                }
                intMaxLevel = intMaxLevel - 1;
            } while (intMaxLevel > 0);
            return dtAccGroupInfo;
        }
        /// <summary>
        /// Adds the trial-balance display columns to each row of blAccGroup's table. Top groups get
        /// an unindented name and their AccGrpBalance as a positive amount in GrpAccDebit or
        /// GrpAccCredit. Inner groups and accounts get indented names and their absolute balance in
        /// GrpAccDtlBal, plus the matching Dr or Cr column and label. Accounts use Credit minus
        /// Debit; groups use AccGrpBalance.
        /// </summary>
        private DataTable SetTrialBalColumn(DataTable dtBalance)
        {
            dtBalance.Columns.Add("GrpAccID", typeof(long));
            dtBalance.Columns.Add("GrpAccName", typeof(string));

            dtBalance.Columns.Add("GrpAccDtlBal", typeof(decimal));
            dtBalance.Columns.Add("GrpAccDtlBalDr", typeof(decimal));
            dtBalance.Columns.Add("GrpAccDtlBalCr", typeof(decimal));
            dtBalance.Columns.Add("GrpAccBalType", typeof(string));
            dtBalance.Columns.Add("GrpAccDebit", typeof(decimal));
            dtBalance.Columns.Add("GrpAccCredit", typeof(decimal));
            dtBalance.Columns.Add("GrpAccFlag", typeof(string));
            dtBalance.AcceptChanges();
            for (int Indx = 0; Indx < dtBalance.Rows.Count; Indx++)
            {
                int intLevel = BrironexConvert.ToInt32(dtBalance.Rows[Indx]["GroupLevel"]);
                if (intLevel == 0)
                {
                    dtBalance.Rows[Indx]["GrpAccName"] = SpaceAdd(0) + dtBalance.Rows[Indx]["AccountGroup"].ToString();
                    dtBalance.Rows[Indx]["GrpAccID"] = dtBalance.Rows[Indx]["PKAccGrpID"];
                    dtBalance.Rows[Indx]["GrpAccFlag"] = "Grp" + intLevel.ToString();
                    decimal dcmAmount = BrironexConvert.ToDecimal(dtBalance.Rows[Indx]["AccGrpBalance"]);
                    if (dcmAmount < 0)
                        dtBalance.Rows[Indx]["GrpAccDebit"] = System.Math.Abs(dcmAmount);
                    else
                        dtBalance.Rows[Indx]["GrpAccCredit"] = System.Math.Abs(dcmAmount);
                }
                else if (intLevel == -1)
                {
                    // The account indent is one step past the deepest level present, three spaces
                    // per step; the maximum is taken again for each account row.
                    DataRow[] dMaxrow = dtBalance.Select("GroupLevel = max(GroupLevel)");
                    int intMaxLevel = 0;
                    intMaxLevel = BrironexConvert.ToInt32(dMaxrow[0]["GroupLevel"]);
                    dtBalance.Rows[Indx]["GrpAccName"] = SpaceAdd(((intMaxLevel + 1) * 3)) + dtBalance.Rows[Indx]["Account"].ToString();
                    dtBalance.Rows[Indx]["GrpAccID"] = dtBalance.Rows[Indx]["AccountID"];
                    dtBalance.Rows[Indx]["GrpAccFlag"] = "Acc";
                    // Example: Credit 300 and Debit 450 give -150, so GrpAccDtlBal and
                    // GrpAccDtlBalDr are 150 and the type is Dr. A zero result goes to the Cr
                    // side.
                    decimal dec = BrironexConvert.ToDecimal(dtBalance.Rows[Indx]["Credit"]) - BrironexConvert.ToDecimal(dtBalance.Rows[Indx]["Debit"]);
                    if (dec < BrironexConvert.ToDecimal(0))
                    {
                        dtBalance.Rows[Indx]["GrpAccDtlBal"] = System.Math.Abs(dec);
                        dtBalance.Rows[Indx]["GrpAccDtlBalDr"] = dtBalance.Rows[Indx]["GrpAccDtlBal"];
                        dtBalance.Rows[Indx]["GrpAccBalType"] = "Dr";
                    }
                    else
                    {
                        dtBalance.Rows[Indx]["GrpAccDtlBal"] = System.Math.Abs(dec);
                        dtBalance.Rows[Indx]["GrpAccDtlBalCr"] = dtBalance.Rows[Indx]["GrpAccDtlBal"];
                        dtBalance.Rows[Indx]["GrpAccBalType"] = "Cr";
                    }
                }
                else
                {
                    dtBalance.Rows[Indx]["GrpAccName"] = SpaceAdd((intLevel * 3)) + dtBalance.Rows[Indx]["AccountGroup"].ToString();
                    dtBalance.Rows[Indx]["GrpAccID"] = dtBalance.Rows[Indx]["PKAccGrpID"];
                    dtBalance.Rows[Indx]["GrpAccFlag"] = "Grp" + intLevel.ToString();
                    decimal dec = BrironexConvert.ToDecimal(dtBalance.Rows[Indx]["AccGrpBalance"]);
                    if (dec < BrironexConvert.ToDecimal(0))
                    {
                        dtBalance.Rows[Indx]["GrpAccDtlBal"] = System.Math.Abs(dec);
                        dtBalance.Rows[Indx]["GrpAccDtlBalDr"] = dtBalance.Rows[Indx]["GrpAccDtlBal"];
                        dtBalance.Rows[Indx]["GrpAccBalType"] = "Dr";
                    }
                    else
                    {
                        dtBalance.Rows[Indx]["GrpAccDtlBal"] = System.Math.Abs(dec);
                        dtBalance.Rows[Indx]["GrpAccDtlBalCr"] = dtBalance.Rows[Indx]["GrpAccDtlBal"];
                        dtBalance.Rows[Indx]["GrpAccBalType"] = "Cr";
                    }
                }


            }

            return dtBalance;
        }
        /// <summary>
        /// Deletes group rows that show nothing: zero current and prior balance, no child groups
        /// and no account row straight after them. It works from the deepest level up to 0, so a
        /// parent whose only children were just deleted can go in the same call. With InclNilTran,
        /// only empty groups whose SchNo is above zero are removed. The table is changed in place.
        /// </summary>
        private DataTable DeleteTrialBalUnWantedCol(DataTable dtAccGroupInfo, DataTable dtTemp,Boolean InclNilTran)
        {
            DataTable dt = dtAccGroupInfo;
            string strAccID_Prev = "";
            long lngPKAccGrpID = 0;
            decimal dcmAccGrpBalanceAmt, lastAccGrpBalanceAmt;
            long SchNo = 0;
            //Delete Grid with zero amt to make small list

            DataRow[] MaxLevel = dt.Select(" GroupLevel = max(GroupLevel)");
            if (MaxLevel.Length != 0)
            {
                int intMaxLevel = BrironexConvert.ToInt32(MaxLevel[0]["GroupLevel"]);
                do
                {
                    DataRow[] dr = dt.Select(" GroupLevel = " + intMaxLevel);
                    for (int Indx = 0; Indx < dr.Length; Indx++)
                    {
                        dcmAccGrpBalanceAmt = BrironexConvert.ToDecimal(dr[Indx]["AccGrpBalance"]);
                        lastAccGrpBalanceAmt = BrironexConvert.ToDecimal(dr[Indx]["LastAccGrpBalance"]);
                        lngPKAccGrpID = BrironexConvert.ToInt64(dr[Indx]["PKAccGrpID"]);
                        SchNo = BrironexConvert.ToInt64(dr[Indx]["SchNo"]);
                        // Rows with PKAccGrpID 0 are never deleted.
                        if (lngPKAccGrpID != 0)
                        {
                            // To see whether accounts follow the group, it reads the AccountID of
                            // the row just after the group in the table: account rows carry one,
                            // group rows do not. The last row found at a level is not checked this
                            // way and counts as having no accounts after it.
                            if ((Indx + 1) != dr.Length)
                            {
                                DataRow[] drAccCID = dt.Select("PKAccGrpID = " + lngPKAccGrpID + " And MasterGrpID = " + BrironexConvert.ToInt64(dr[Indx]["MasterGrpID"]));
                                if (drAccCID.Length != 0)
                                {
                                    int intPos = dt.Rows.IndexOf(drAccCID[0]);
                                    if ((intPos + 1) != dt.Rows.Count)
                                    {
                                        strAccID_Prev = dt.Rows[intPos + 1]["AccountID"].ToString();
                                    }
                                    else
                                        strAccID_Prev = DBNull.Value.ToString();
                                }
                                else
                                    strAccID_Prev = DBNull.Value.ToString();
                            }
                            else
                                strAccID_Prev = DBNull.Value.ToString();

                            // Any row naming this group as its master is a child group, and its
                            // presence keeps the group.
                            DataRow[] drg = dt.Select("MasterGrpID = " + lngPKAccGrpID);
                            // Example: a level-2 group at zero this year and last, followed
                            // directly by another group row and with no children, is deleted. The
                            // same group followed by an account row stays.
                            if (dcmAccGrpBalanceAmt == 0 && lastAccGrpBalanceAmt == 0 && strAccID_Prev == DBNull.Value.ToString() && drg.Length == 0 && (SchNo > 0 || !InclNilTran))
                            {
                                // The row is found by PKAccGrpID (column 2), deleted and committed
                                // at once, so later lookups and position checks see the table
                                // without it.
                                int intRowPos = GetGroupPos(dt, 2, lngPKAccGrpID.ToString());
                                dt.Rows[intRowPos].Delete();
                                dt.AcceptChanges();
                                dr[Indx].Delete();
                            }
                        }
                    }
                    intMaxLevel = intMaxLevel - 1;
                } while (intMaxLevel >= 0);
            }
            return dt;
        }
        /// <summary>
        /// Adds each group's child-group Debit and Credit totals onto its own, deepest level first,
        /// so every group ends with its accounts' amounts (set in blAccGroup) plus all of its
        /// subgroups'. Account rows carry no MasterGrpID and so never count as children. Example: a
        /// parent with own Debit 50 and two subgroups at Debit 30 and 20 ends at Debit 100.
        /// </summary>
        private DataTable SetTrialBalDrCRAmt(DataTable dtAccGroupInfo)
        {
            DataRow[] MaxLevel = dtAccGroupInfo.Select(" GroupLevel = max(GroupLevel)");
            // An empty table is returned unchanged.
            if (MaxLevel.Length == 0)
                return dtAccGroupInfo;
            int intMaxLevel = BrironexConvert.ToInt32(MaxLevel[0]["GroupLevel"]);
            do
            {
                DataRow[] Dr = dtAccGroupInfo.Select(" GroupLevel = " + intMaxLevel);
                int ChildIndex = 0;
                while (ChildIndex < Dr.Length)
                {
                    int intSum = 0;
                    int intMasterGrpID = BrironexConvert.ToInt32(Dr[ChildIndex]["MasterGrpID"]);
                    DataRow[] drMasterGrp = dtAccGroupInfo.Select(" MasterGrpID = " + intMasterGrpID.ToString());
                    intSum = drMasterGrp.Length;
                    DataRow[] drNew = dtAccGroupInfo.Select(" PKAccGrpID = " + intMasterGrpID.ToString());
                    decimal dcmDebit = 0.00M,dcmCredit = 0;
                    if (drNew.Length != 0)
                    {
                        dcmDebit = BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(Debit)", "MasterGrpID = " + intMasterGrpID.ToString() + "And Debit Is Not null "))
                            + BrironexConvert.ToDecimal(drNew[0]["Debit"]);
                        dcmCredit = BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(Credit)", "MasterGrpID = " + intMasterGrpID.ToString() + "And Credit Is Not null "))
                            + BrironexConvert.ToDecimal(drNew[0]["Credit"]);
                    }

                    if (drNew.Length != 0)
                    {
                        drNew[0]["Debit"] = dcmDebit;
                        drNew[0]["Credit"] = dcmCredit;
                    }
                    dtAccGroupInfo.AcceptChanges();
                    // Steps past the sibling set as FillChildToalInTrial does; the loop likewise
                    // stops after level 1.
                    ChildIndex = ChildIndex + intSum;
                }
                intMaxLevel = intMaxLevel - 1;
            } while (intMaxLevel > 0);

            return dtAccGroupInfo;
        }
        /// <summary>
        /// Copies the table into tree order: each top-level group sorted by SchNo, followed depth
        /// first by its subtree. Children sharing the parent's sign come before those of opposite
        /// sign. Rows that cannot be reached from a level-0 row are left out. The result is a new
        /// table with the same columns.
        /// </summary>
        private DataTable SetGroupColumn(DataTable dtAccGroupInfo,Boolean PrintCrDrDtl)
        {
            // SchNo is a string column, so the order is textual: '10' sorts before '2'.
            DataRow[] Rows = dtAccGroupInfo.Select("GroupLevel = 0","SchNo");
            DataTable dtGrpCol = dtAccGroupInfo.Clone();
            for (int intIndx = 0; intIndx < Rows.Length; intIndx++)
            {
                // The two locals hold each other's value by name, but they are passed in swapped
                // positions. SetChildGroupColumn therefore receives this row's MasterGrpID as its
                // master id and this row's PKAccGrpID as the group to copy.
                long PKAccGrpID = BrironexConvert.ToInt64(Rows[intIndx]["MasterGrpID"]);
                long MasterGrpID = BrironexConvert.ToInt64(Rows[intIndx]["PKAccGrpID"]);

                decimal AccGrpBalance = BrironexConvert.ToDecimal(Rows[intIndx]["AccGrpBalance"]);
                decimal LastAccGrpBalance = BrironexConvert.ToDecimal(Rows[intIndx]["LastAccGrpBalance"]);

                SetChildGroupColumn(dtAccGroupInfo, dtGrpCol, PKAccGrpID, MasterGrpID, AccGrpBalance, LastAccGrpBalance,PrintCrDrDtl);
            }
            // Leaves the cursor at 0 for the next build.
            intGlobalRowPos = 0;
            return dtGrpCol;
        }
        /// <summary>
        /// Copies one group row into dtGroupCol at the cursor, then recurses into its children. A
        /// non-top group whose balance sign differs from its parent's gets a 'Less : ' prefix,
        /// unless PrintCrDrDtl is set, in which case the sides are shown in separate Cr/Dr columns
        /// instead. Children are visited in two passes, those with the group's sign first, each
        /// pass sorted by SchNo.
        /// </summary>
        private void SetChildGroupColumn(DataTable dtAccGroupInfo, DataTable dtGroupCol, long MasterGrpID, long PKAccGrpID, decimal AccGrpBalance, decimal LastAccGrpBalance,Boolean PrintCrDrDtl)
        {
            string Label = "";
            DataRow drow = dtGroupCol.NewRow();
            DataRow[] dr = dtAccGroupInfo.Select("PKAccGrpID = " + PKAccGrpID.ToString());
            // All of the row's values are copied; only AccountGroup is then rewritten with the
            // label.
            drow.ItemArray = dr[0].ItemArray;

            DataRow[] row;
            // Example: with a parent at 500, a child at -200 has a differing sign and reads 'Less
            // : ' plus its name, while a child at 300 is unlabelled. Zero counts with the positive
            // side.
            if (drow["GroupLevel"].ToString() == "0")
            {
                Label = "";
            }
            else
            {

                row = dtAccGroupInfo.Select("PKAccGrpID = " + MasterGrpID.ToString());
                if (((AccGrpBalance >= 0) && (BrironexConvert.ToDecimal(row[0]["AccGrpBalance"]) >= 0))
                    || (AccGrpBalance < 0 && BrironexConvert.ToDecimal(row[0]["AccGrpBalance"]) < 0))
                {
                    Label = "";
                }
                else
                {

                    Label = "Less : ";
                }
            }
    
            drow["AccountGroup"] = (PrintCrDrDtl ? "" : Label) +dr[0]["AccountGroup"].ToString();
            // Because the cursor starts at 0 and moves one place per insert, each row lands after
            // the one copied before it.
            dtGroupCol.Rows.InsertAt(drow, intGlobalRowPos);
            dtGroupCol.AcceptChanges();
            intGlobalRowPos++;
            MasterGrpID = PKAccGrpID;
            int AccChildIndx = 0;
            for (AccChildIndx = 0; AccChildIndx < 2; AccChildIndx++)
            {

                // First pass takes children whose balance has this group's sign, with zero counted
                // as positive; the second pass takes the rest.
                if (AccChildIndx == 0)
                {
                    if (AccGrpBalance >= 0)
                    {
                        row = dtAccGroupInfo.Select("MasterGrpID = " + MasterGrpID.ToString() + " And AccGrpBalance >= 0", "SchNo");
                    }
                    else
                    {
                        row = dtAccGroupInfo.Select("MasterGrpID = " + MasterGrpID.ToString() + " And AccGrpBalance  <  0", "SchNo");
                    }
                }
                else
                {

                    Label = "Less : ";
                    if (AccGrpBalance >= 0)
                       row = dtAccGroupInfo.Select("MasterGrpID = " + MasterGrpID.ToString() + " And AccGrpBalance  <  0", "SchNo");
                    else
                        row = dtAccGroupInfo.Select("MasterGrpID = " + MasterGrpID.ToString() + " And AccGrpBalance >= 0", "SchNo");
                }

                // Depth first: each child's whole subtree is copied before the next child.
                for (int Indx = 0; Indx < row.Length; Indx++)
                {
                    SetChildGroupColumn(dtAccGroupInfo, dtGroupCol, MasterGrpID
                        , BrironexConvert.ToInt64(row[Indx]["PKAccGrpID"])
                        , BrironexConvert.ToDecimal(row[Indx]["AccGrpBalance"])
                        , BrironexConvert.ToDecimal(row[Indx]["LastAccGrpBalance"]),PrintCrDrDtl);
                }
            }
        }
    
        /// <summary>
        /// Plain tree-order copy: each top-level group by SchNo, then its children and their
        /// subtrees depth first in table order, with no sign passes and no labels. It needs no
        /// AccGrpBalance column, which the transaction-summary table lacks.
        /// </summary>
        private DataTable SetGroupColumn(DataTable dtAccGroupInfo)
        {
            DataRow[] Rows = dtAccGroupInfo.Select("GroupLevel = 0", "SchNo");
            DataTable dtGrpCol = dtAccGroupInfo.Clone();
            foreach (DataRow drRow in Rows)
            {
                dtGrpCol.Rows.Add(drRow.ItemArray);
                DataRow[] drChild = dtAccGroupInfo.Select("MasterGrpID = " + drRow["PKAccGrpID"].ToString());
                foreach (DataRow dtchildrow in drChild)
                {
                    dtGrpCol.Rows.Add(dtchildrow.ItemArray);
                    SetChildGroupColumn(dtAccGroupInfo, dtGrpCol, BrironexConvert.ToInt64(dtchildrow["PKAccGrpID"]));
                }
            }
            return dtGrpCol;
        }
        /// <summary>
        /// Appends every row naming PKAccGrpID as its master, each followed at once by its own
        /// descendants.
        /// </summary>
        private void SetChildGroupColumn(DataTable dtAccGroupInfo, DataTable dtGroupCol, long PKAccGrpID)
        {
            DataRow[] dr = dtAccGroupInfo.Select("MasterGrpID = " + PKAccGrpID.ToString());
            foreach (DataRow drGroups in dr)
            {
                dtGroupCol.Rows.Add(drGroups.ItemArray);
                SetChildGroupColumn(dtAccGroupInfo, dtGroupCol, BrironexConvert.ToInt64(drGroups["PKAccGrpID"]));
            }
        }
        /// <summary>
        /// Trading statement: blAccGroupTPB type 'T' returns negative-balance groups in the first
        /// table and non-negative ones in the second. Opening stock (a heading plus one row per
        /// stock account and location) goes to the top of the first table, and closing stock goes,
        /// negated, to the second. The gross result is stored in the shared fields and added as
        /// 'Gross Profit:' to the first table or 'Gross Loss:' to the second, before the display
        /// columns.
        /// </summary>
        public DataSet blAccTrading(object FromDate, DateTime ToDate, char GrpType, DateTime FYSDate, long FKLocationID, Boolean LastYearComp, Boolean IsConsolidated)
        {
            decimal dcmOPStkVal = 0.0M;
            decimal dcmOPStkValLY = 0.0M;
            decimal dcmClosiingStkVal = 0.0M;
            decimal dcmClosiingStkVally = 0.0M;
            // CheckPrintDtl and BetweenDate are both true, so groups flagged not to print are
            // dropped from the listing after their amounts have been rolled into their parents.
            DataSet ds1 = blAccGroupTPB(0, FromDate, ToDate, 'T', true, true, FYSDate, FKLocationID, LastYearComp, IsConsolidated,false);

            // A DBNull FromDate falls back to the financial-year start for the stock query.
            DataTable dtOPStock = blGetOpClStockDtl((FromDate == DBNull.Value) ? FYSDate : FromDate, ToDate, FKLocationID, LastYearComp, IsConsolidated).Tables[0];
            if (dtOPStock.Compute("Sum(OpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString()).ToString() != "")
            {
                dcmOPStkVal = BrironexConvert.Round(BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(OpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString())), objSystemDef.AmountRoundOfFactor);
            }
            // OpBalTot sums OpStockVal over every stock row, not only the opening-stock group, and
            // decides whether the heading appears; the heading's amount is the group-only sum.
            // With LastYearComp, a non-zero prior-year total also brings the heading in.
            decimal OpBalTot = BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(OpStockVal)", "").ToString());
            if (dtOPStock.Compute("Sum(LastOpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString()).ToString() != "")
            {
                dcmOPStkValLY = BrironexConvert.Round(BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(LastOpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString())), objSystemDef.AmountRoundOfFactor);
            }
            decimal OpBalTotLY = BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(LastOpStockVal)", "").ToString());
            int intDrNo = 0;
            if (dtOPStock.Rows.Count >0)
            {
                if (OpBalTot != decimal.Zero || (LastYearComp && OpBalTotLY != decimal.Zero))
                {
                    DataRow drow = ds1.Tables[intDrNo].NewRow();
                    drow["GroupLevel"] = 0;
                    drow["PKAccGrpID"] = objSystemDef.OpeningStock;
                    drow["AccountGroup"] = "Opening Stock Value";
                    drow["AccGrpBalance"] = dcmOPStkVal;
                    drow["LastAccGrpBalance"] = dcmOPStkValLY;
                    ds1.Tables[intDrNo].Rows.InsertAt(drow, 0);
                }
            }

            // One row per stock account whose current value (or, with LastYearComp, prior-year
            // value) is non-zero. Each is marked level -1 under the opening-stock group and named
            // with its location in parentheses.
            for (int intIndx = 0; intIndx < dtOPStock.Rows.Count; intIndx++)
            {
                decimal dcmOPStkValNew = BrironexConvert.ToDecimal(dtOPStock.Rows[intIndx]["OpStockVal"].ToString());
                decimal dcmOPStkValNewLY = BrironexConvert.ToDecimal(dtOPStock.Rows[intIndx]["LastOpStockVal"].ToString());
                if (dcmOPStkValNew != decimal.Zero || (LastYearComp && dcmOPStkValNewLY != decimal.Zero))
                {
                    DataRow drNEw = ds1.Tables[intDrNo].NewRow();
                    drNEw["GroupLevel"] = -1;
                    drNEw["PKAccGrpID"] = objSystemDef.OpeningStock;
                    drNEw["AccountID"] = BrironexConvert.ToInt64(dtOPStock.Rows[intIndx]["PKAccountID"]);
                    drNEw["Account"] = dtOPStock.Rows[intIndx]["Account"].ToString() + " ( " + dtOPStock.Rows[intIndx]["StockLocation"].ToString() + " ) ";
                    drNEw["Alias"] = dtOPStock.Rows[intIndx]["Alias"];
                    drNEw["Balance"] = dcmOPStkValNew;
                    drNEw["LastBalance"] = dcmOPStkValNewLY;
                    // Inserted at the stock row's index plus one, counted from the top of the
                    // table, below the heading at row 0.
                    ds1.Tables[intDrNo].Rows.InsertAt(drNEw, intIndx + 1);
                }
            }
            // Closing stock is stored negated in GlobalStockValue. If no stock row belongs to the
            // opening-stock group, the field is not touched and keeps its earlier value, which the
            // heading test below then reads.
            if (dtOPStock.Compute("Sum(CLStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString()).ToString() != "")
            {
                this.GlobalStockValue = 0.00M;
                dcmClosiingStkVal = BrironexConvert.Round(BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(CLStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString())), objSystemDef.AmountRoundOfFactor) ;
                GlobalStockValue = -1 * dcmClosiingStkVal;
            }
            if (dtOPStock.Compute("Sum(LastCLStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString()).ToString() != "")
            {
                this.LastGlobalStockValue = 0.00M;
                dcmClosiingStkVally = BrironexConvert.Round(BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(LastCLStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString())), objSystemDef.AmountRoundOfFactor);
                LastGlobalStockValue = -1 * dcmClosiingStkVally;
            }
            // The closing heading and the per-account closing rows go to the second table with
            // negated amounts. Stock rows whose closing values are null in both years are passed
            // over.
            if (dtOPStock.Rows.Count >0)
            {
                if (GlobalStockValue != decimal.Zero || (LastYearComp && LastGlobalStockValue != decimal.Zero))
                {
                    DataRow drow = ds1.Tables[1].NewRow();
                    drow["GroupLevel"] = 0;
                    drow["PKAccGrpID"] = 15;
                    drow["AccountGroup"] = "Closing Stock Value";
                    drow["AccGrpBalance"] = GlobalStockValue;
                    drow["LastAccGrpBalance"] = LastGlobalStockValue;
                    ds1.Tables[1].Rows.Add(drow);
                }
            }
            for (int intIndx = 0; intIndx < dtOPStock.Rows.Count; intIndx++)
            {
                if (dtOPStock.Rows[intIndx]["ClStockVal"].ToString() != "" || dtOPStock.Rows[intIndx]["LastClStockVal"].ToString() != "")
                {
                    if (BrironexConvert.ToDecimal(dtOPStock.Rows[intIndx]["ClStockVal"]) != BrironexConvert.ToDecimal(0)
                        || BrironexConvert.ToDecimal(dtOPStock.Rows[intIndx]["LastClStockVal"]) != BrironexConvert.ToDecimal(0))
                    {
                        DataRow drNEw = ds1.Tables[1].NewRow();
                        drNEw["GroupLevel"] = -1;
                        drNEw["PKAccGrpID"] = 15;
                        drNEw["AccountID"] = BrironexConvert.ToInt64(dtOPStock.Rows[intIndx]["PKAccountID"]);
                        drNEw["Account"] = dtOPStock.Rows[intIndx]["Account"].ToString() + " ( " + dtOPStock.Rows[intIndx]["StockLocation"].ToString() + " ) ";
                        drNEw["Alias"] = dtOPStock.Rows[intIndx]["Alias"];
                        drNEw["Balance"] = -1 * BrironexConvert.ToDecimal(dtOPStock.Rows[intIndx]["ClStockVal"]);
                        drNEw["LastBalance"] = -1 * BrironexConvert.ToDecimal(dtOPStock.Rows[intIndx]["LastClStockVal"]);
                        ds1.Tables[1].Rows.Add(drNEw);
                    }
                }
            }
            // Gross result = |sum of top-level balances in the second table| - |the same sum in
            // the first|; account rows (level -1) are not counted. Example: first table -700 and
            // second 1,000 give 300, a gross profit, while first -700 and second 600 give -100, a
            // gross loss.
            decimal dcmTradingCr = System.Math.Abs(BrironexConvert.ToDecimal(ds1.Tables[0].Compute("Sum(AccGrpBalance)", "GroupLevel = 0")));
            decimal dcmTradingDr = System.Math.Abs(BrironexConvert.ToDecimal(ds1.Tables[1].Compute("Sum(AccGrpBalance)", "GroupLevel = 0")));
            decimal dcmTradingTst = dcmTradingDr - dcmTradingCr;

            decimal dcmTradingCrLY = System.Math.Abs(BrironexConvert.ToDecimal(ds1.Tables[0].Compute("Sum(LastAccGrpBalance)", "GroupLevel = 0")));
            decimal dcmTradingDrLY = System.Math.Abs(BrironexConvert.ToDecimal(ds1.Tables[1].Compute("Sum(LastAccGrpBalance)", "GroupLevel = 0")));
            decimal dcmTradingTstLY = dcmTradingDrLY - dcmTradingCrLY;

            this.GlobalGrossAmt = dcmTradingTst;
            this.LastGlobalGrossAmt = dcmTradingTstLY;
            // A loss goes to the second table as a positive amount (100 in the example). With
            // LastYearComp both rows can appear when the two years differ in sign, each showing 0
            // for the year it does not apply to.
            if (GlobalGrossAmt < 0 || (LastYearComp && LastGlobalGrossAmt < 0))
            {
                DataRow drRows1 = ds1.Tables[1].NewRow();
                drRows1["GroupLevel"] = 0;
                drRows1["PKAccGrpID"] = 28;
                drRows1["AccountGroup"] = "Gross Loss:";
                drRows1["AccGrpBalance"] = (GlobalGrossAmt < 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(-1 * GlobalGrossAmt), objSystemDef.AmountRoundOfFactor) : 0;
                drRows1["LastAccGrpBalance"] = (LastGlobalGrossAmt < 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(-1 * LastGlobalGrossAmt), objSystemDef.AmountRoundOfFactor) : 0;
                ds1.Tables[1].Rows.Add(drRows1);
            }
            // A profit goes to the first table as a positive amount; a result of exactly zero
            // counts as profit.
            if (GlobalGrossAmt >= 0 || (LastYearComp && LastGlobalGrossAmt >= 0))
            {
                DataRow drTrading = ds1.Tables[0].NewRow();
                drTrading["GroupLevel"] = 0;
                drTrading["PKAccGrpID"] = 28;
                drTrading["AccountGroup"] = "Gross Profit:";
                drTrading["AccGrpBalance"] = (GlobalGrossAmt >= 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(GlobalGrossAmt), objSystemDef.AmountRoundOfFactor) : 0;
                drTrading["LastAccGrpBalance"] = (LastGlobalGrossAmt >= 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(LastGlobalGrossAmt), objSystemDef.AmountRoundOfFactor) : 0;
                ds1.Tables[0].Rows.Add(drTrading);
            }
            ds1 = SetGrpAccColumn(ds1, LastYearComp, false);
            return ds1;
        }
        /// <summary>
        /// Profit and loss statement built from blAccGroupTPB with GrpType. It runs blAccTrading to
        /// refresh the gross pair of shared fields and puts the gross result at the top of the
        /// matching table. It then stores the net result in GlobalPLAmt/LastGlobalPLAmt and adds a
        /// 'Net Loss:' or 'Net Profit:' row before the display columns.
        /// </summary>
        public DataSet blAccProfitAndLoss(object FromDate, DateTime ToDate, char GrpType, DateTime FYSDate, long FKLocationID, Boolean LastYearComp, Boolean IsConsolidated)
        {
            DataSet ds = blAccGroupTPB(0, FromDate, ToDate, GrpType, true, true, FYSDate, FKLocationID, LastYearComp, IsConsolidated,false);
            // The trading DataSet is discarded. This call must come before the gross fields are
            // read below, because those fields are what it leaves behind.
            blAccTrading(FromDate,ToDate,'T',FYSDate, FKLocationID,LastYearComp,IsConsolidated);
            if (GlobalGrossAmt < 0 || (LastYearComp && LastGlobalGrossAmt < 0))
            {
                DataRow drTrading = ds.Tables[0].NewRow();
                drTrading["GroupLevel"] = 0;
                drTrading["PKAccGrpID"] = 28;
                drTrading["AccountGroup"] = "Gross Loss:";
                // A gross loss is inserted at row 0 of the first table with its negative sign
                // kept; a gross profit goes to row 0 of the second table as a positive amount.
                drTrading["AccGrpBalance"] = (GlobalGrossAmt < 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(GlobalGrossAmt), objSystemDef.AmountRoundOfFactor) : 0;
                drTrading["LastAccGrpBalance"] = (LastGlobalGrossAmt < 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(LastGlobalGrossAmt), objSystemDef.AmountRoundOfFactor) : 0;
                ds.Tables[0].Rows.InsertAt(drTrading, 0);
            }
            if (GlobalGrossAmt >= 0 || (LastYearComp && LastGlobalGrossAmt >= 0))
            {
                DataRow drTrading = ds.Tables[1].NewRow();
                drTrading["GroupLevel"] = 0;
                drTrading["PKAccGrpID"] = 28;
                drTrading["AccountGroup"] = "Gross Profit:";
                drTrading["AccGrpBalance"] = (GlobalGrossAmt >= 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(GlobalGrossAmt), objSystemDef.AmountRoundOfFactor) : 0;
                drTrading["LastAccGrpBalance"] = (LastGlobalGrossAmt >= 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(LastGlobalGrossAmt), objSystemDef.AmountRoundOfFactor) : 0;
                ds.Tables[1].Rows.InsertAt(drTrading, 0);
            }
            // Net result = |top-level sum of the second table| - |that of the first|, with the
            // gross row included. Example: second table 900 and first -650 give 250, while second
            // 600 and first -650 give -50.
            decimal dcmTradingCr = System.Math.Abs(BrironexConvert.ToDecimal(ds.Tables[0].Compute("Sum(AccGrpBalance)", "GroupLevel=0")));
            decimal dcmTradingDr = System.Math.Abs(BrironexConvert.ToDecimal(ds.Tables[1].Compute("Sum(AccGrpBalance)", "GroupLevel=0")));
            decimal dcmTradingTst = dcmTradingDr - dcmTradingCr;
            this.GlobalPLAmt = dcmTradingTst;

            decimal dcmTradingCrLY = System.Math.Abs(BrironexConvert.ToDecimal(ds.Tables[0].Compute("Sum(LastAccGrpBalance)", "GroupLevel=0")));
            decimal dcmTradingDrLY = System.Math.Abs(BrironexConvert.ToDecimal(ds.Tables[1].Compute("Sum(LastAccGrpBalance)", "GroupLevel=0")));
            decimal dcmTradingTstLY = dcmTradingDrLY - dcmTradingCrLY;
            this.LastGlobalPLAmt = dcmTradingTstLY;
            // A net loss goes to the second table as a positive amount: -50 is written as 50, so
            // both tables then total 650.
            if (GlobalPLAmt < 0 || (LastYearComp && LastGlobalPLAmt < 0))
            {
                DataRow drRows1 = ds.Tables[1].NewRow();
                drRows1["GroupLevel"] = 0;
                drRows1["PKAccGrpID"] = 28;
                drRows1["AccountGroup"] = "Net Loss:";
                drRows1["AccGrpBalance"] = (GlobalPLAmt < 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(-1 * GlobalPLAmt), objSystemDef.AmountRoundOfFactor) : 0;
                drRows1["LastAccGrpBalance"] = (LastGlobalPLAmt < 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(-1 * LastGlobalPLAmt), objSystemDef.AmountRoundOfFactor) : 0;
                ds.Tables[1].Rows.Add(drRows1);
            }
            if (GlobalPLAmt >= 0 || (LastYearComp && LastGlobalPLAmt >= 0))
            {
                DataRow drTrading = ds.Tables[0].NewRow();
                drTrading["GroupLevel"] = 0;
                drTrading["PKAccGrpID"] = 28;
                drTrading["AccountGroup"] = "Net Profit:";
                // A net profit is written negated into the first table: 250 becomes -250, bringing
                // that table's top-level sum to -900 against the second's 900.
                drTrading["AccGrpBalance"] = (GlobalPLAmt >= 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(-1*GlobalPLAmt), objSystemDef.AmountRoundOfFactor) : 0;
                drTrading["LastAccGrpBalance"] = (LastGlobalPLAmt >= 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(-1 * LastGlobalPLAmt), objSystemDef.AmountRoundOfFactor) : 0;
                ds.Tables[0].Rows.Add(drTrading);
            }
            ds = SetGrpAccColumn(ds, LastYearComp,false);
            return ds;
        }
        /// <summary>
        /// Balance sheet: blAccGroupTPB type 'B' gives non-negative balances in the first table and
        /// negative ones in the second. Closing stock (heading and per-account rows) is added to
        /// the second table, and with BetweenDate opening stock goes to the top of the first. It
        /// then runs blAccProfitAndLoss for the net result and adds 'P&amp;L Profit:' to the first
        /// table or 'P&amp;L Loss:' to the second before the display columns.
        /// </summary>
        public DataSet blAccBalanceSheet(object FromDate, DateTime AsOnDate, DateTime FYSDate, Boolean BetweenDate, long FKLocationID, Boolean LastYearComp, Boolean IsConsolidated)
        {
            decimal dcmOPStkVal=0;
            decimal dcmLYOPStkVal = 0;
            DataSet ds1 = blAccGroupTPB(0, FromDate, AsOnDate, 'B', true, BetweenDate, FYSDate, FKLocationID, LastYearComp, IsConsolidated,false);
            
            DataTable dtOPStock = blGetOpClStockDtl(FromDate, AsOnDate, FKLocationID, LastYearComp, IsConsolidated).Tables[0];
            // Here closing stock is stored positive in GlobalStockValue, whereas blAccTrading
            // writes the same field negated.
            if (dtOPStock.Compute("Sum(CLStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString()).ToString() != "")
            {
                this.GlobalStockValue = 0.00M;
                dcmOPStkVal = GeneralClass.BrironexConvert.Round(GeneralClass.BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(CLStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString())), objSystemDef.AmountRoundOfFactor);
                GlobalStockValue =dcmOPStkVal;
            }
            // The prior-year closing stock is refreshed only with LastYearComp, but the heading
            // test below reads LastGlobalStockValue either way. On an instance that ran an earlier
            // report, it therefore sees what that report left.
            if (LastYearComp && dtOPStock.Compute("Sum(LastCLStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString()).ToString() != "")
            {
                this.LastGlobalStockValue = 0.00M;
                dcmLYOPStkVal = GeneralClass.BrironexConvert.Round(GeneralClass.BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(LastCLStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString())), objSystemDef.AmountRoundOfFactor);
                LastGlobalStockValue = dcmLYOPStkVal;
            }

            if (dtOPStock.Rows.Count > 0)
            {
                if (GlobalStockValue != 0 || LastGlobalStockValue != 0)
                {
                    DataRow drCl = ds1.Tables[1].NewRow();
                    drCl["GroupLevel"] = 0;
                    drCl["PKAccGrpID"] = objSystemDef.OpeningStock;
                    drCl["AccountGroup"] = "Closing Stock Value";
                    drCl["AccGrpBalance"] = GlobalStockValue;
                    drCl["LastAccGrpBalance"] = LastGlobalStockValue;
                    ds1.Tables[1].Rows.Add(drCl);
                }
            }

            for (int intRows = 0; intRows < dtOPStock.Rows.Count; intRows++)
            {
                if (dtOPStock.Rows[intRows]["ClStockVal"].ToString() != "" || dtOPStock.Rows[intRows]["LastClStockVal"].ToString() != "")
                {
                    if (GeneralClass.BrironexConvert.ToDecimal(dtOPStock.Rows[intRows]["ClStockVal"]) != GeneralClass.BrironexConvert.ToDecimal(0)
                        || GeneralClass.BrironexConvert.ToDecimal(dtOPStock.Rows[intRows]["LastClStockVal"]) != GeneralClass.BrironexConvert.ToDecimal(0))
                    {
                        DataRow dr = ds1.Tables[1].NewRow();
                        dr["PKAccGrpID"] = objSystemDef.OpeningStock;
                        dr["GroupLevel"] = -1;
                        dr["AccountID"] = GeneralClass.BrironexConvert.ToInt64(dtOPStock.Rows[intRows]["PKAccountID"]);
                        dr["Account"] = dtOPStock.Rows[intRows]["Account"].ToString() + " ( " + dtOPStock.Rows[intRows]["StockLocation"].ToString() + " ) ";
                        dr["Balance"] = GeneralClass.BrironexConvert.ToDecimal(dtOPStock.Rows[intRows]["ClStockVal"]);
                        dr["LastBalance"] = GeneralClass.BrironexConvert.ToDecimal(dtOPStock.Rows[intRows]["LastClStockVal"]);
                        ds1.Tables[1].Rows.Add(dr);
                    }
                }
            }

            // With BetweenDate, the opening stock heading goes to row 0 of the first table, and
            // each stock account with a non-zero opening value goes right under it at its index
            // plus one.
            if (BetweenDate)
            {
                #region stock

                if (dtOPStock.Compute("Sum(OpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString()).ToString() != "")
                {
                    dcmOPStkVal = BrironexConvert.Round(BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(OpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString())), objSystemDef.AmountRoundOfFactor);
                }
                if (LastYearComp && dtOPStock.Compute("Sum(LastOpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString()).ToString() != "")
                {
                    dcmLYOPStkVal = BrironexConvert.Round(BrironexConvert.ToDecimal(dtOPStock.Compute("Sum(LastOpStockVal)", "FKAccGrpID=" + objSystemDef.OpeningStock.ToString())), objSystemDef.AmountRoundOfFactor);
                }
                if (dtOPStock.Rows.Count > 0)
                {
                    if(dcmOPStkVal !=0 || dcmLYOPStkVal !=0)
                    {
                        DataRow dr = ds1.Tables[0].NewRow();
                        dr["GroupLevel"] = 0;
                        dr["PKAccGrpID"] = objSystemDef.OpeningStock;
                        dr["AccountGroup"] = "Opening Stock Value";
                        dr["AccGrpBalance"] = dcmOPStkVal;
                        dr["LastAccGrpBalance"] = dcmLYOPStkVal;
                        ds1.Tables[0].Rows.InsertAt(dr, 0);
                    }
                }

                for (int intRows = 0; intRows < dtOPStock.Rows.Count; intRows++)
                {
                    if (BrironexConvert.ToDecimal(dtOPStock.Rows[intRows]["OpStockVal"]) != BrironexConvert.ToDecimal(0)
                        || BrironexConvert.ToDecimal(dtOPStock.Rows[intRows]["LastOpStockVal"]) != BrironexConvert.ToDecimal(0))
                    {
                        DataRow dr = ds1.Tables[0].NewRow();
                        dr["PKAccGrpID"] = objSystemDef.OpeningStock;
                        dr["GroupLevel"] = -1;
                        dr["AccountID"] = BrironexConvert.ToInt64(dtOPStock.Rows[intRows]["PKAccountID"]);
                        dr["Account"] = dtOPStock.Rows[intRows]["Account"].ToString() + " ( " + dtOPStock.Rows[intRows]["StockLocation"].ToString() + " ) ";
                        dr["Balance"] = BrironexConvert.ToDecimal(dtOPStock.Rows[intRows]["OpStockVal"]);
                        dr["LastBalance"] = BrironexConvert.ToDecimal(dtOPStock.Rows[intRows]["LastOpStockVal"]);
                        ds1.Tables[0].Rows.InsertAt(dr, intRows + 1);
                    }
                }
                #endregion
            }
            DataSet dsPL = new DataSet();
            // This runs after the stock figures above are read, because it goes through
            // blAccTrading, which overwrites GlobalStockValue with a negated value. It leaves the
            // net result in GlobalPLAmt/LastGlobalPLAmt for the rows below.
            dsPL = blAccProfitAndLoss(FromDate, AsOnDate, 'P', FYSDate, FKLocationID, LastYearComp, IsConsolidated);
            if (GlobalPLAmt < 0 || (LastYearComp && LastGlobalPLAmt < 0))
            {
                DataRow dr = ds1.Tables[1].NewRow();
                dr["GroupLevel"] = 0;
                dr["PKAccGrpID"] = 28;
                dr["AccountGroup"] = "P&L Loss:";
                // A loss keeps its negative sign in the second table; a profit, zero included, is
                // written positive into the first.
                dr["AccGrpBalance"] = (GlobalPLAmt < 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(GlobalPLAmt), objSystemDef.AmountRoundOfFactor) : 0;
                dr["LastAccGrpBalance"] = (LastGlobalPLAmt < 0) ? BrironexConvert.Round(BrironexConvert.ToDecimal(LastGlobalPLAmt), objSystemDef.AmountRoundOfFactor) : 0;
                ds1.Tables[1].Rows.Add(dr);
            }
            if (GlobalPLAmt >= 0 || (LastYearComp && LastGlobalPLAmt >= 0))
            {
                DataRow dr = ds1.Tables[0].NewRow();
                dr["GroupLevel"] = 0;
                dr["PKAccGrpID"] = 28;
                dr["AccountGroup"] = "P&L Profit:";
                dr["AccGrpBalance"] = (GlobalPLAmt >= 0) ? BrironexConvert.Round(System.Math.Abs(BrironexConvert.ToDecimal(GlobalPLAmt)), objSystemDef.AmountRoundOfFactor) : 0;
                dr["LastAccGrpBalance"] = (LastGlobalPLAmt >= 0) ? BrironexConvert.Round(System.Math.Abs(BrironexConvert.ToDecimal(LastGlobalPLAmt)), objSystemDef.AmountRoundOfFactor) : 0;
                ds1.Tables[0].Rows.Add(dr);
            }
            ds1 = SetGrpAccColumn(ds1, LastYearComp,false);
            return ds1;
        }
        /// <summary>
        /// Computes the gross result straight from the type 'T' group balances without building the
        /// trading tables. It takes positive top-level balances minus the absolute negative ones,
        /// for this year and last, and stores them in GlobalGrossAmt/LastGlobalGrossAmt. Example:
        /// top-level balances 500, -300 and 200 give 700 - 300 = 400.
        /// </summary>
        private void GetGrossAmt(object FromDate, DateTime AsOnDate, DateTime FYSDate, Boolean BetweenDate, long FKLocationID, Boolean LastYearComp, Boolean IsConsolidated)
        {

            object[] objParameters = { 0, 0, 'T', FromDate, AsOnDate, true, FYSDate, FKLocationID, LastYearComp, objSystemDef.UserID, IsConsolidated };
            string[] strParameters = { "AccGrpId", "AccountGroupMaster", "Type", "FromDate", "AsOnDate", "BetweenDate", "FYSDate", "FKLocationID", "LastYearComp", "FKUserID", "IsConsolidated" };
            DataTable dtAccGroupInfo = SystemClass.GlobalConnection.GetDataTable("uspGetAccGrpIdWithBal", strParameters, objParameters, ConnectionString);
            dtAccGroupInfo = FillChildToalInTrial(dtAccGroupInfo);

            decimal dcmDr = System.Math.Abs(BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(AccGrpBalance)", "GroupLevel = 0 And AccGrpBalance <  0")));
            decimal dcmCr = System.Math.Abs(BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(AccGrpBalance)", "GroupLevel = 0 And AccGrpBalance >= 0")));
            decimal dcmAmt = dcmCr - dcmDr;

            decimal dcmDrLY = System.Math.Abs(BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(LastAccGrpBalance)", "GroupLevel = 0 And LastAccGrpBalance <  0")));
            decimal dcmCrLY = System.Math.Abs(BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(LastAccGrpBalance)", "GroupLevel = 0 And LastAccGrpBalance >= 0")));
            decimal dcmAmtLY = dcmCrLY - dcmDrLY;
            this.GlobalGrossAmt = dcmAmt;
            this.LastGlobalGrossAmt = dcmAmtLY;
        }
        /// <summary>
        /// Computes the net result from the type 'P' group balances plus one extra top-level row
        /// carrying GlobalGrossAmt, so the gross figure must already be set, by GetGrossAmt or
        /// blAccTrading. The row's signed amount falls on the matching side of the split. Example:
        /// groups at 200 and -500 with a gross of 400 give (200 + 400) - 500 = 100, stored in
        /// GlobalPLAmt.
        /// </summary>
        private void GetNetAmt(object FromDate, DateTime AsOnDate, DateTime FYSDate, Boolean BetweenDate, long FKLocationID, Boolean LastYearComp, Boolean IsConsolidated)
        {
            object[] objParameters = { 0, 0, 'P', FromDate, AsOnDate, true, FYSDate, FKLocationID, LastYearComp, objSystemDef.UserID, IsConsolidated };
            string[] strParameters = { "AccGrpId", "AccountGroupMaster", "Type", "FromDate", "AsOnDate", "BetweenDate", "FYSDate", "FKLocationID", "LastYearComp", "FKUserID", "IsConsolidated" };
            DataTable dtAccGroupInfo = SystemClass.GlobalConnection.GetDataTable("uspGetAccGrpIdWithBal", strParameters, objParameters, ConnectionString);
            dtAccGroupInfo = FillChildToalInTrial(dtAccGroupInfo);


            DataRow drTrading = dtAccGroupInfo.NewRow();
            drTrading["GroupLevel"] = 0;
            drTrading["PKAccGrpID"] = 28;
            drTrading["AccountGroup"] = "Gross Loss:";
            drTrading["AccGrpBalance"] = this.GlobalGrossAmt;
            drTrading["LastAccGrpBalance"] = this.LastGlobalGrossAmt;
            dtAccGroupInfo.Rows.Add(drTrading);

            decimal dcmDr = System.Math.Abs(BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(AccGrpBalance)", "GroupLevel=0 And AccGrpBalance <  0")));
            decimal dcmCr = System.Math.Abs(BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(AccGrpBalance)", "GroupLevel=0 And AccGrpBalance >= 0")));
            decimal dcmAmt = dcmCr - dcmDr;

            decimal dcmDrLY = System.Math.Abs(BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(LastAccGrpBalance)", "GroupLevel=0 And LastAccGrpBalance <  0")));
            decimal dcmCrLY = System.Math.Abs(BrironexConvert.ToDecimal(dtAccGroupInfo.Compute("Sum(LastAccGrpBalance)", "GroupLevel=0 And LastAccGrpBalance >= 0")));
            decimal dcmAmtLY = dcmCrLY - dcmDrLY;

            this.GlobalPLAmt = dcmAmt;
            this.LastGlobalPLAmt = dcmAmtLY;

        }
        /// <summary>
        /// Group-information detail for one group: blAccGroupTPB with CheckPrintDtl and BetweenDate
        /// off, then the display columns. PrintCrDrDtl adds the separate Cr/Dr balance columns in
        /// place of 'Less : ' labels.
        /// </summary>
        public DataSet blAccGroupInfoDtl(long GroupID, object FromDate, DateTime AsOnDate, char Type, DateTime FYSDate, long FKLocationID, Boolean LastYearComp, Boolean IsConsolidated,Boolean PrintCrDrDtl)
        {
            DataSet dsAccGroupInfo = new DataSet();
            dsAccGroupInfo = blAccGroupTPB(GroupID, FromDate, AsOnDate, Type, false, false, FYSDate, FKLocationID, LastYearComp, IsConsolidated,PrintCrDrDtl);
            dsAccGroupInfo = SetGrpAccColumn(dsAccGroupInfo, LastYearComp,PrintCrDrDtl);
            return dsAccGroupInfo;
        }
        /// <summary>
        /// Main builder for the statement reports. It fills the typed group table from
        /// uspGetAccGrpIdWithBal, rolls totals up, optionally drops non-printing subgroups and
        /// copies the rest into tree order with 'Less : ' labels. For types other than 'P' and 'T'
        /// it appends other-location rows. It splits top-level trees into a non-negative and a
        /// negative table (type ' ' keeps one table), then inserts account rows and prunes empty
        /// groups in each.
        /// </summary>
        public DataSet blAccGroupTPB(long GroupID, object FromDate, DateTime AsOnDate, char Type, Boolean CheckPrintDtl, Boolean BetweenDate, DateTime FYSDate, long FKLocationID, Boolean LastYearComp, Boolean IsConsolidated,Boolean PrintCrDrDtl=false)
        {
            DataSet dsAccGroupInfo = new DataSet();
            DataTable dtAccGroupInfo = new DataTable();

            dtAccGroupInfo.Columns.Add("GroupLevel", typeof(long));
            dtAccGroupInfo.Columns.Add("MasterGrpID", typeof(long));
            dtAccGroupInfo.Columns.Add("PKAccGrpID", typeof(long));
            dtAccGroupInfo.Columns.Add("AccountGroup");
            dtAccGroupInfo.Columns.Add("AccGrpBalance", typeof(decimal));
            dtAccGroupInfo.Columns.Add("LastAccGrpBalance", typeof(decimal));
            dtAccGroupInfo.Columns.Add("SchNo", typeof(string));
            dtAccGroupInfo.Columns.Add("PKBranchID", typeof(long));
            dtAccGroupInfo.Columns.Add("PrintDtl", typeof(bool));
            // With PrintCrDrDtl, four extra columns hold credit and debit amounts separately; they
            // are filled for accounts in SetAccountColumn and for inner groups in SetGrpAccColumn.
            if (PrintCrDrDtl)
            {
                dtAccGroupInfo.Columns.Add("BalanceCr", typeof(decimal));
                dtAccGroupInfo.Columns.Add("LastBalanceCr", typeof(decimal));
                dtAccGroupInfo.Columns.Add("BalanceDr", typeof(decimal));
                dtAccGroupInfo.Columns.Add("LastBalanceDr", typeof(decimal));
            }
            dtAccGroupInfo.AcceptChanges();
            object[] objParameters = { GroupID, 0, Type, FromDate, AsOnDate, BetweenDate, FYSDate, FKLocationID, LastYearComp, objSystemDef.UserID, IsConsolidated };
            string[] strParameters = { "AccGrpId", "AccountGroupMaster", "Type", "FromDate", "AsOnDate", "BetweenDate", "FYSDate", "FKLocationID", "LastYearComp", "FKUserID", "IsConsolidated" };
            SystemClass.GlobalConnection.GetDataTable(dtAccGroupInfo, "uspGetAccGrpIdWithBal", strParameters, objParameters, ConnectionString);
            intGlobalRowPos = 0;
            dtAccGroupInfo = FillChildToalInTrial(dtAccGroupInfo);
            // Removal happens after the roll-up, so ancestors already include the removed groups'
            // amounts. Only rows above level 0 whose PrintDtl is false are removed; their
            // subgroups then have no reachable parent, and SetGroupColumn leaves them out too.
            if (CheckPrintDtl)
            {
                DataRow[] drrows6 = dtAccGroupInfo.Select("PrintDtl=0 And GroupLevel>0");
                if (drrows6.Length != 0)
                {
                    foreach (DataRow drow in drrows6)
                    {
                        dtAccGroupInfo.Rows.Remove(drow);
                    }
                }
            }
            // PrintDtl is removed even when CheckPrintDtl is false, so it never reaches the
            // returned tables.
            dtAccGroupInfo.Columns.Remove("PrintDtl");
            dtAccGroupInfo = SetGroupColumn(dtAccGroupInfo,PrintCrDrDtl);
            // Other-location balances are appended only for types other than 'P' and 'T', each as
            // its own top-level row with MasterGrpID 0, so the split below treats it as a block of
            // one.
            if (Type != 'P' && Type != 'T')
            {

                DataTable dtOtherLoc;
                dtOtherLoc = GetOtherLocationBal(GroupID, 0, Type, FromDate, AsOnDate, FYSDate, FKLocationID, false, LastYearComp, IsConsolidated);
                if (dtOtherLoc != null && dtOtherLoc.Rows.Count > 0)
                {
                    foreach (DataRow drlg in dtOtherLoc.Rows)
                    {
                        if (BrironexConvert.ToDecimal(drlg["Balance"]) != 0)
                        {
                            DataRow drow = dtAccGroupInfo.NewRow();
                            drow["GroupLevel"] = 0;
                            drow["MasterGrpID"] = 0;
                            drow["PKAccGrpID"] = drlg["PKAccGrpID"];
                            drow["AccountGroup"] = drlg["AccountGroup"];
                            drow["AccGrpBalance"] = BrironexConvert.ToDecimal(drlg["Balance"]);
                            drow["LastAccGrpBalance"] = BrironexConvert.ToDecimal(drlg["LYBalance"]);
                            drow["PKBranchID"] = drlg["PKBranchID"];
                            dtAccGroupInfo.Rows.Add(drow);
                        }
                    }
                }
            }

            #region--dataset filteration statement with zero balance accounts..

            // Splits the tree-ordered rows by the sign of each top-level group. A top-level row
            // and all following rows up to the next row with MasterGrpID 0 are copied as one
            // block, so the walk relies on that tree order. A top-level row with a null balance is
            // skipped, and its subtree rows are then passed one at a time.
            if (Type != ' ')
            {
                DataTable dtTypeP = dtAccGroupInfo.Clone();
                DataTable dtTypeB = dtAccGroupInfo.Clone();
                int intRowPos;
                for (int intIndexer = 0; intIndexer < dtAccGroupInfo.Rows.Count; )
                {
                    intRowPos = intIndexer;
                    if (dtAccGroupInfo.Rows[intIndexer]["GroupLevel"].ToString() == "0")
                    {
                        long lngPKAccGrpIDTemp = BrironexConvert.ToInt64(dtAccGroupInfo.Rows[intIndexer]["PKAccGrpID"]);
                        if (dtAccGroupInfo.Rows[intIndexer]["AccGrpBalance"].ToString() != "")
                        {
                            // A non-negative block goes to the first table, with any negative
                            // prior-year figure set to 0 row by row. With LastYearComp, a negative
                            // block whose prior year was positive is also copied here, with its
                            // negative current figures set to 0. Example: a group at 300 this year
                            // and -100 last appears here as 300 / 0.
                            if (BrironexConvert.ToDecimal(dtAccGroupInfo.Rows[intIndexer]["AccGrpBalance"]) >= 0)
                            {
                                do
                                {
                                    dtTypeP.Rows.Add(dtAccGroupInfo.Rows[intIndexer].ItemArray);
                                    if (BrironexConvert.ToDecimal(dtTypeP.Rows[dtTypeP.Rows.Count-1]["LastAccGrpBalance"]) < 0)
                                    {
                                        dtTypeP.Rows[dtTypeP.Rows.Count-1]["LastAccGrpBalance"] = 0;
                                    }
                                    dtTypeP.AcceptChanges();
                                    intIndexer = intIndexer + 1;
                                } while ((intIndexer != dtAccGroupInfo.Rows.Count && BrironexConvert.ToInt64(dtAccGroupInfo.Rows[intIndexer]["MasterGrpID"]) != 0));
                            }
                            else
                            {
                                if (LastYearComp && BrironexConvert.ToDecimal(dtAccGroupInfo.Rows[intIndexer]["LastAccGrpBalance"]) > 0)
                                {
                                    do
                                    {
                                        dtTypeP.Rows.Add(dtAccGroupInfo.Rows[intIndexer].ItemArray);
                                        if (BrironexConvert.ToDecimal(dtTypeP.Rows[dtTypeP.Rows.Count - 1]["AccGrpBalance"]) < 0)
                                        {
                                            dtTypeP.Rows[dtTypeP.Rows.Count - 1]["AccGrpBalance"] = 0;
                                        }
                                        dtTypeP.AcceptChanges();
                                        intIndexer = intIndexer + 1;
                                    } while ((intIndexer != dtAccGroupInfo.Rows.Count && BrironexConvert.ToInt64(dtAccGroupInfo.Rows[intIndexer]["MasterGrpID"]) != 0));
                                }
                                else
                                    intIndexer = intIndexer + 1;
                            }
                            // Back to the block's first row so the same block can also be copied
                            // to the negative table.
                            intIndexer = intRowPos;
                            // A negative block goes to the second table with positive prior-year
                            // figures set to 0. With LastYearComp, a non-negative block whose
                            // prior year was negative comes too, with its positive current figures
                            // set to 0. The example group at 300 / -100 also appears here as 0 /
                            // -100.
                            if (BrironexConvert.ToDecimal(dtAccGroupInfo.Rows[intIndexer]["AccGrpBalance"]) < 0)
                            {
                                do
                                {
                                    dtTypeB.Rows.Add(dtAccGroupInfo.Rows[intIndexer].ItemArray);
                                    if (BrironexConvert.ToDecimal(dtTypeB.Rows[dtTypeB.Rows.Count-1]["LastAccGrpBalance"]) > 0)
                                    {
                                        dtTypeB.Rows[dtTypeB.Rows.Count-1]["LastAccGrpBalance"] = 0;
                                    }
                                    dtTypeB.AcceptChanges();
                                    intIndexer = intIndexer + 1;
                                } while ((intIndexer != dtAccGroupInfo.Rows.Count && BrironexConvert.ToInt64(dtAccGroupInfo.Rows[intIndexer]["MasterGrpID"]) != 0));
                            }
                            else
                            {
                                if (LastYearComp && BrironexConvert.ToDecimal(dtAccGroupInfo.Rows[intIndexer]["LastAccGrpBalance"]) < 0)
                                {
                                    do
                                    {
                                        dtTypeB.Rows.Add(dtAccGroupInfo.Rows[intIndexer].ItemArray);
                                        if (BrironexConvert.ToDecimal(dtTypeB.Rows[dtTypeB.Rows.Count - 1]["AccGrpBalance"]) > 0)
                                        {
                                            dtTypeB.Rows[dtTypeB.Rows.Count - 1]["AccGrpBalance"] = 0;
                                        }
                                        dtTypeB.AcceptChanges();
                                        intIndexer = intIndexer + 1;
                                    } while ((intIndexer != dtAccGroupInfo.Rows.Count && BrironexConvert.ToInt64(dtAccGroupInfo.Rows[intIndexer]["MasterGrpID"]) != 0));
                                }
                                else
                                    intIndexer = intIndexer + 1;
                            }
                        }
                        else
                            intIndexer += 1;
                    }
                    else
                        intIndexer += 1;
                }
                // For trading and profit-and-loss ('T', 'P') the negative table comes first; for
                // every other type the non-negative one does. Callers index the tables by
                // position, so this order decides which side each statement's extra rows land on.
                if (Type == 'T')
                {
                    dsAccGroupInfo.Tables.Add(dtTypeB);
                    dsAccGroupInfo.Tables.Add(dtTypeP);
                }
                else if (Type == 'P')
                {
                    dsAccGroupInfo.Tables.Add(dtTypeB);
                    dsAccGroupInfo.Tables.Add(dtTypeP);
                }
                else
                {
                    dsAccGroupInfo.Tables.Add(dtTypeP);
                    dsAccGroupInfo.Tables.Add(dtTypeB);
                }
            }
            else
            {
                dsAccGroupInfo.Tables.Add(dtAccGroupInfo);
            }
            #endregion

            dsAccGroupInfo = SetAccountColumn(dsAccGroupInfo, FromDate, AsOnDate, Type, CheckPrintDtl, BetweenDate, FYSDate, FKLocationID, LastYearComp, IsConsolidated,PrintCrDrDtl);
            return dsAccGroupInfo;
        }

        #region Account Column
        /// <summary>
        /// For each table, inserts account rows under every group from uspAccGroupInfo in two
        /// passes per group: accounts leaning the group's way, then the opposite ones prefixed
        /// 'Less : ' (the prefix is omitted with PrintCrDrDtl). An account is selected when its
        /// current or prior-year Credit/Debit difference leans that way. Balances are Credit minus
        /// Debit. Afterwards DeleteTrialBalUnWantedCol prunes empty groups in place, with
        /// InclNilTran off.
        /// </summary>
        private DataSet SetAccountColumn(DataSet dsAccGroupInfo, object FromDate, DateTime AsOnDate, char Type, Boolean CheckPrintDtl, Boolean BetweenDate,
            DateTime FYSDate, long FKLocationID, Boolean LastYearComp, Boolean IsConsolidated,Boolean PrintCrDrDtl=false)
        {
            for (int i = 0; i < dsAccGroupInfo.Tables.Count; i++)
            {
                DataTable dtAccGroupInfo = dsAccGroupInfo.Tables[i];

                object[] objEmpParameters1 = 
                { FromDate, AsOnDate, Type, CheckPrintDtl, BetweenDate, FYSDate, FKLocationID,LastYearComp, objSystemDef.UserID,IsConsolidated,
                    objSystemDef.MultiLocation && IsConsolidated};
                string[] strEmpParameters1 = { "FromDate", "AsOnDate", "Type", "CheckPrintDtl", "BetweenDate", "FYSDate", 
                                              "FKLocationID", "LastYearComp", "FKUserID","IsConsolidated","OnlyCashInHand" };
                // The same query runs once per table, and its rows are matched to groups by
                // PKAccGrpID.
                DataTable dtacc = SystemClass.GlobalConnection.GetDataTable("uspAccGroupInfo", strEmpParameters1, objEmpParameters1, ConnectionString);
                dtAccGroupInfo.Columns.Add("AccountID");
                dtAccGroupInfo.Columns.Add("Account");
                dtAccGroupInfo.Columns.Add("Alias");
                dtAccGroupInfo.Columns.Add("Balance", typeof(decimal));
                dtAccGroupInfo.Columns.Add("LastBalance", typeof(decimal));
                dtAccGroupInfo.Columns.Add("FKAccGrpID", typeof(long));
                dtAccGroupInfo.AcceptChanges();

                DataRow drMaster;
                int RecordCount = dtAccGroupInfo.Rows.Count;
                int intRowPos = 0;

                // The loop walks a snapshot limited to the starting row count, since inserts into
                // the table would otherwise shift the walk.
                DataTable dtMain = dtAccGroupInfo.Copy();
                decimal decBalance = 0.00M, decLastBalance = 0.00M;
                string strLabel = "";
                string strPKAccGrpID = "";
                string strTkBalType = "";
                for (int Indexer = 0; Indexer < RecordCount; Indexer++)
                {
                    int Seq = 1;
                    decBalance = BrironexConvert.ToDecimal(dtMain.Rows[Indexer]["AccGrpBalance"]);
                    decLastBalance = BrironexConvert.ToDecimal(dtMain.Rows[Indexer]["LastAccGrpBalance"]);
                    strPKAccGrpID = dtMain.Rows[Indexer]["PKAccGrpID"].ToString();
                    if (strPKAccGrpID != "-1")
                    {
                        strLabel = "";
                        DataRow[] Rows;
                        for (int accChildIndexer = 0; accChildIndexer < 2; accChildIndexer++)
                        {
                            // The zero case differs by table: in the first table a zero-balance
                            // group leads with credit-leaning accounts, in the second with
                            // debit-leaning ones. strTkBalType records which Cr/Dr column the
                            // pass's accounts fill when PrintCrDrDtl is set.
                            if (i == 0)
                            {
                                if (accChildIndexer == 0)
                                {
                                    if (decBalance >= 0)
                                    {
                                        strTkBalType = "BalanceCr";
                                        Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And ((Credit - Debit) > 0 OR (LYCredit - LYDebit) > 0)","Account");
                                    }
                                    else
                                    {
                                        strTkBalType = "BalanceDr";
                                        Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And ((Debit - Credit) > 0 OR (LYDebit - LYCredit) > 0)", "Account");
                                    }
                                }
                                else
                                {

                                    strLabel = "Less : ";
                                    if (decBalance >= 0)
                                    {
                                        strTkBalType = "BalanceDr";
                                        Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And ((Debit - Credit) > 0 or (LYDebit - LYCredit) > 0)","Account");                                        
                                    }
                                    else
                                    {
                                        strTkBalType = "BalanceCr";
                                        Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And ((Credit - Debit) > 0 Or (LYCredit - LYDebit) > 0)","Account");
                                        
                                    }
                                }
                            }
                            else
                            {
                                if (accChildIndexer == 0)
                                {
                                    if (decBalance <= 0)
                                    {
                                        strTkBalType = "BalanceDr";
                                        Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And ((Debit - Credit) > 0 OR (LYDebit - LYCredit) > 0)","Account");
                                    }
                                    else
                                    {
                                        strTkBalType = "BalanceCr";
                                        Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And ((Credit - Debit) > 0 or (LYCredit - LYDebit) > 0)","Account");
                                    }
                                }
                                else
                                {
                                    strLabel = "Less : ";
                                    if (decBalance <= 0)
                                    {
                                        strTkBalType = "BalanceCr";
                                        Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And ((Credit - Debit) > 0 or (LYCredit - LYDebit) > 0)","Account");                                        
                                    }
                                    else
                                    {
                                        strTkBalType = "BalanceDr";
                                        Rows = dtacc.Select(" PKAccGrpID = " + strPKAccGrpID + " And ((Debit - Credit) > 0 or (LYDebit - LYCredit) > 0)","Account");
                                    }
                                }
                            }

                            for (int InnerIndexer = 0; InnerIndexer < Rows.Length; InnerIndexer++)
                            {
                                decimal dcmCurTotBal = 0.00M;
                                decimal dcmLYTotBal = 0.00M;
                                drMaster = dtacc.NewRow();
                                drMaster.ItemArray = Rows[InnerIndexer].ItemArray;
                                DataRow drNEw = dtAccGroupInfo.NewRow();
                                drNEw["GroupLevel"] = -1;
                                drNEw["AccountID"] = drMaster["PKAccountID"];
                                drNEw["Account"] = (PrintCrDrDtl? "" : strLabel )+ drMaster["Account"].ToString();
                                drNEw["Alias"] = drMaster["Alias"];
                                drNEw["Balance"] = 0.00d;
                                drNEw["LastBalance"] = 0.00d;
                                drNEw["FKAccGrpID"] = GeneralClass.BrironexConvert.ToInt64(strPKAccGrpID);
                                drNEw["PKBranchID"] = drMaster["PKBranchID"];
                                // Index 2 is PKAccGrpID. The group row is found so its balance can
                                // be checked. Account rows leave PKAccGrpID blank and keep the
                                // group id in FKAccGrpID, so they never match here.
                                intRowPos = GetGroupPos(dtAccGroupInfo, 2, strPKAccGrpID);
                                // A year's balance is taken only when both Debit and Credit are
                                // present and the group's figure for that year is non-zero.
                                // blAccGroupTPB sets to 0 the year that does not belong on a side,
                                // so the accounts under such a group show 0 for that year too.
                                if(drMaster["Debit"].ToString() != "" && drMaster["Credit"].ToString() != "" && BrironexConvert.ToDecimal(dtAccGroupInfo.Rows[intRowPos]["AccGrpBalance"]) != 0)
                                {
                                    dcmCurTotBal = BrironexConvert.ToDecimal(drMaster["Credit"]) - BrironexConvert.ToDecimal(drMaster["Debit"]);
                                    drNEw["Balance"] = dcmCurTotBal;
                                }
                                if (LastYearComp && drMaster["LYDebit"].ToString() != "" && drMaster["LYCredit"].ToString() != "" && BrironexConvert.ToDecimal(dtAccGroupInfo.Rows[intRowPos]["LastAccGrpBalance"]) != 0)
                                {
                                    dcmLYTotBal = BrironexConvert.ToDecimal(drMaster["LYCredit"]) - BrironexConvert.ToDecimal(drMaster["LYDebit"]);
                                    drNEw["LastBalance"] = dcmLYTotBal;
                                }
                                // With PrintCrDrDtl, the absolute balances also go into BalanceCr
                                // or BalanceDr and the matching Last column, chosen by the pass.
                                if (PrintCrDrDtl)
                                {
                                    drNEw[strTkBalType] = System.Math.Abs(dcmCurTotBal);
                                    drNEw["Last" + strTkBalType] = System.Math.Abs(dcmLYTotBal);
                                }
                                // Only accounts with a non-zero balance in either year are
                                // inserted. They go Seq rows below the group, so they keep the
                                // selected order by account name.
                                if(dcmCurTotBal != BrironexConvert.ToDecimal(0) || dcmLYTotBal != BrironexConvert.ToDecimal(0))
                                {
                                    intRowPos = GetGroupPos(dtAccGroupInfo, 2, strPKAccGrpID);
                                    intRowPos = intRowPos + Seq;
                                    dtAccGroupInfo.Rows.InsertAt(drNEw, intRowPos);
                                    Seq++;
                                }
                                // After the first account of the second pass the prefix turns into
                                // blank padding, so only that first row reads 'Less : '.
                                if (strLabel.Length > 0)
                                    strLabel = "            ";
                            }
                            if (strLabel != "")
                                strLabel = "";
                        }
                    }
                }
                // Pruning works on the table in place, so the DataSet sees the result even though
                // the return value only lands in the local.
                dtAccGroupInfo = DeleteTrialBalUnWantedCol(dtAccGroupInfo, dtacc, false);
            }
            return dsAccGroupInfo;
        }
        /// <summary>
        /// Returns the index of the first row whose column intColNo, as text, equals strGroupID, or
        /// -1 when none does. It scans the live rows, so positions reflect every insert and delete
        /// made so far.
        /// </summary>
        private int GetGroupPos(DataTable dtMain, int intColNo, string strGroupID)
        {
            for (int rwCnt = 0; rwCnt < dtMain.Rows.Count; rwCnt++)
            {
                if (dtMain.Rows[rwCnt][intColNo].ToString() == strGroupID)
                {
                    return rwCnt;
                }
            }
            return -1;
        }

        #endregion
        /// <summary>
        /// Adds display columns to every table. GrpAccName is indented three spaces per level, with
        /// accounts one level past the deepest group. GrpAccFlag is 'Grp' plus the level, or 'Acc'.
        /// Each balance is written as an absolute amount with its Dr/Cr type: top groups in
        /// GrpAccBalance, inner groups and accounts in GrpAccDtlBal. Prior-year columns are filled
        /// only with LastYearComp.
        /// </summary>
        private DataSet SetGrpAccColumn(DataSet dsGrpAcc, Boolean LastYearComp,Boolean PrintCrDrDtl=false)
        {
            for (int intDrNo = 0; intDrNo < dsGrpAcc.Tables.Count; intDrNo++)
            {
                DataTable dtGroupCol = dsGrpAcc.Tables[intDrNo];
                dtGroupCol.Columns.Add("GrpAccID", typeof(long));
                dtGroupCol.Columns.Add("GrpAccName", typeof(string));
                dtGroupCol.Columns.Add("GrpAccDtlBal", typeof(decimal));
                dtGroupCol.Columns.Add("GrpAccBalance", typeof(decimal));
                dtGroupCol.Columns.Add("GrpAccBalType", typeof(string));
                dtGroupCol.Columns.Add("LastGrpAccBalance", typeof(decimal));
                dtGroupCol.Columns.Add("LastGrpAccBalType", typeof(string));
                dtGroupCol.Columns.Add("LastGrpAccDtlBal", typeof(decimal));
                dtGroupCol.Columns.Add("GrpAccFlag", typeof(string));
                dtGroupCol.AcceptChanges();
                for (int Indx = 0; Indx < dtGroupCol.Rows.Count; Indx++)
                {
                    int intLevel = BrironexConvert.ToInt32(dtGroupCol.Rows[Indx]["GroupLevel"]);
                    // Example: a top group at -1,250 gets GrpAccBalance 1,250 and type Dr; at 0 it
                    // gets 0 and Cr.
                    if (intLevel == 0)
                    {
                        dtGroupCol.Rows[Indx]["GrpAccName"] = SpaceAdd(0) + dtGroupCol.Rows[Indx]["AccountGroup"].ToString();
                        dtGroupCol.Rows[Indx]["GrpAccID"] = dtGroupCol.Rows[Indx]["PKAccGrpID"];
                        dtGroupCol.Rows[Indx]["GrpAccFlag"] = "Grp" + intLevel.ToString();
                        decimal dcmAmount = BrironexConvert.ToDecimal(dtGroupCol.Rows[Indx]["AccGrpBalance"]);
                        if (dcmAmount < 0)
                        {
                            dtGroupCol.Rows[Indx]["GrpAccBalance"] = System.Math.Abs(dcmAmount);
                            dtGroupCol.Rows[Indx]["GrpAccBalType"] = "Dr";
                        }
                        else
                        {
                            dtGroupCol.Rows[Indx]["GrpAccBalance"] = System.Math.Abs(dcmAmount);
                            dtGroupCol.Rows[Indx]["GrpAccBalType"] = "Cr";
                        }
                        if (LastYearComp)
                        {
                            decimal dcmLastAmount = BrironexConvert.ToDecimal(dtGroupCol.Rows[Indx]["LastAccGrpBalance"]);
                            if (dcmLastAmount < 0)
                            {
                                dtGroupCol.Rows[Indx]["LastGrpAccBalance"] = System.Math.Abs(dcmLastAmount);
                                dtGroupCol.Rows[Indx]["LastGrpAccBalType"] = "Dr";
                            }
                            else
                            {
                                dtGroupCol.Rows[Indx]["LastGrpAccBalance"] = System.Math.Abs(dcmLastAmount);
                                dtGroupCol.Rows[Indx]["LastGrpAccBalType"] = "Cr";
                            }
                        }
                    }
                    else if (intLevel == -1)
                    {
                        // Accounts use the Balance and LastBalance that SetAccountColumn set, with
                        // the indent taken one step past the deepest level present.
                        DataRow[] dMaxrow = dtGroupCol.Select("GroupLevel = max(GroupLevel)");
                        int intMaxLevel = 0;
                        intMaxLevel = BrironexConvert.ToInt32(dMaxrow[0]["GroupLevel"]);
                        dtGroupCol.Rows[Indx]["GrpAccName"] = SpaceAdd(((intMaxLevel + 1) * 3)) + dtGroupCol.Rows[Indx]["Account"].ToString();
                        dtGroupCol.Rows[Indx]["GrpAccID"] = dtGroupCol.Rows[Indx]["AccountID"];
                        dtGroupCol.Rows[Indx]["GrpAccFlag"] = "Acc";

                        decimal dec = BrironexConvert.ToDecimal(dtGroupCol.Rows[Indx]["Balance"]);
                        if (dec < BrironexConvert.ToDecimal(0))
                        {
                            dtGroupCol.Rows[Indx]["GrpAccDtlBal"] = System.Math.Abs(dec);
                            dtGroupCol.Rows[Indx]["GrpAccBalType"] = "Dr";
                        }
                        else
                        {
                            dtGroupCol.Rows[Indx]["GrpAccDtlBal"] = System.Math.Abs(dec);
                            dtGroupCol.Rows[Indx]["GrpAccBalType"] = "Cr";
                        }
                        if (LastYearComp)
                        {
                            decimal dcmLastAmount = BrironexConvert.ToDecimal(dtGroupCol.Rows[Indx]["LastBalance"]);
                            if (dcmLastAmount < BrironexConvert.ToDecimal(0))
                            {
                                dtGroupCol.Rows[Indx]["LastGrpAccDtlBal"] = System.Math.Abs(dcmLastAmount);
                                dtGroupCol.Rows[Indx]["LastGrpAccBalType"] = "Dr";
                            }
                            else
                            {
                                dtGroupCol.Rows[Indx]["LastGrpAccDtlBal"] = System.Math.Abs(dcmLastAmount);
                                dtGroupCol.Rows[Indx]["LastGrpAccBalType"] = "Cr";
                            }
                        }
                    }
                    else

                    {
                        // With PrintCrDrDtl, inner groups also fill BalanceDr or BalanceCr, and
                        // the matching Last column, with the absolute amount, so the two sides
                        // read in separate columns.
                        dtGroupCol.Rows[Indx]["GrpAccName"] = SpaceAdd((intLevel * 3)) + dtGroupCol.Rows[Indx]["AccountGroup"].ToString();
                        dtGroupCol.Rows[Indx]["GrpAccID"] = dtGroupCol.Rows[Indx]["PKAccGrpID"];
                        dtGroupCol.Rows[Indx]["GrpAccFlag"] = "Grp" + intLevel.ToString();

                        decimal dcmAmount = BrironexConvert.ToDecimal(dtGroupCol.Rows[Indx]["AccGrpBalance"]);
                        if (dcmAmount < BrironexConvert.ToDecimal(0))
                        {
                            dtGroupCol.Rows[Indx]["GrpAccDtlBal"] = System.Math.Abs(dcmAmount);
                            dtGroupCol.Rows[Indx]["GrpAccBalType"] = "Dr";
                            if (PrintCrDrDtl)
                                dtGroupCol.Rows[Indx]["BalanceDr"] = System.Math.Abs(dcmAmount);
                        }
                        else
                        {
                            dtGroupCol.Rows[Indx]["GrpAccDtlBal"] = System.Math.Abs(dcmAmount);
                            dtGroupCol.Rows[Indx]["GrpAccBalType"] = "Cr";
                            if (PrintCrDrDtl)
                                dtGroupCol.Rows[Indx]["BalanceCr"] = System.Math.Abs(dcmAmount);
                        }
                        if (LastYearComp)
                        {
                            decimal dcmLastAmount = BrironexConvert.ToDecimal(dtGroupCol.Rows[Indx]["LastAccGrpBalance"]);
                            if (dcmLastAmount < BrironexConvert.ToDecimal(0))
                            {
                                dtGroupCol.Rows[Indx]["LastGrpAccDtlBal"] = System.Math.Abs(dcmLastAmount);
                                dtGroupCol.Rows[Indx]["LastGrpAccBalType"] = "Dr";
                                if (PrintCrDrDtl)

                                    dtGroupCol.Rows[Indx]["LastBalanceDr"] = System.Math.Abs(dcmLastAmount);
                            }
                            else
                            {
                                dtGroupCol.Rows[Indx]["LastGrpAccDtlBal"] = System.Math.Abs(dcmLastAmount);
                                dtGroupCol.Rows[Indx]["LastGrpAccBalType"] = "Cr";
                                if (PrintCrDrDtl)

                                    dtGroupCol.Rows[Indx]["LastBalanceCr"] = System.Math.Abs(dcmLastAmount);
                            }
                        }
                    }


                }
            }

            return dsGrpAcc;
        }

        /// <summary>
        /// Returns a string of count spaces, none when count is 0 or less.
        /// </summary>
        private string SpaceAdd(int count)
        {
            string strtext = "";
            for (int i = 0; i < count; i++ )
                strtext = strtext + " ";
            return strtext;
        }
        /// <summary>
        /// Returns the same groups' balances held at other locations, as one table from
        /// uspGetOtherLocBal. Callers read PKAccGrpID, AccountGroup and PKBranchID. Depending on
        /// IsTranSummary, they also read Balance/LYBalance or OpeningBal, Debit, Credit and
        /// ClosingBal.
        /// </summary>
        private DataTable GetOtherLocationBal(long AccGrpID, long PKAccGrpID, char Type, object FromDate, DateTime AsOnDate, DateTime FYSDate, long FKLocationID, Boolean IsTranSummary, Boolean LastYearComp, Boolean IsConsolidated)
        {
            DataTable dtAccGroupInfo = new DataTable();
            object[] objParameters = {AccGrpID,PKAccGrpID, FromDate, AsOnDate, FYSDate, FKLocationID,IsTranSummary, LastYearComp, Type, objSystemDef.UserID, IsConsolidated };
            string[] strParameters = { "AccGrpId","AccountGroupMaster", "FromDate", "AsOnDate", "FYSDate", "FKLocationID","IsTranSummary", "LastYearComp", "Type", "FKUserID","IsConsolidated" };
            dtAccGroupInfo = SystemClass.GlobalConnection.GetDataTable("uspGetOtherLocBal", strParameters, objParameters, ConnectionString);
            return dtAccGroupInfo;
        }
        #region Stock report
        /// <summary>
        /// Opening and closing stock per stock account and location, valued by the system's
        /// StockValCalcOn setting. The first table is renamed dtClStock so callers can also reach
        /// it by name. The statement methods read its OpStockVal, CLStockVal, their Last prior-year
        /// forms, FKAccGrpID, Account, StockLocation and Alias columns.
        /// </summary>
        public DataSet blGetOpClStockDtl(object FromDate, DateTime AsOnDate, long FKLocationID, Boolean LastYearComp, Boolean IsConsolidated)
        {
            DataSet ds = new DataSet();
            object[] objReportParameter = { FromDate, AsOnDate,FKLocationID, LastYearComp, objSystemDef.UserID, IsConsolidated , objSystemDef.StockValCalcOn};
            string[] strReportParameter = { "FromDate", "ToDate", "FKLocationID", "LastYearComp", "FKUserID", "IsConsolidated", "RateFlag" };
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetOpClStock_Dtl", strReportParameter, objReportParameter, ConnectionString);
            ds.Tables[0].TableName = "dtClStock";
            return ds;
        }
        /// <summary>
        /// Same query with the valuation rate chosen by the caller, always consolidated and with no
        /// LastYearComp argument.
        /// </summary>
        public DataSet blGetOpClStockDtl(object FromDate, DateTime AsOnDate, long FKLocationID, string ValuationRate)
        {
            DataSet ds = new DataSet();
            object[] objReportParameter = { FromDate, AsOnDate, FKLocationID, objSystemDef.UserID, true, ValuationRate };
            string[] strReportParameter = { "FromDate", "ToDate", "FKLocationID", "FKUserID", "IsConsolidated", "RateFlag" };
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetOpClStock_Dtl", strReportParameter, objReportParameter, ConnectionString);
            ds.Tables[0].TableName = "dtClStock";
            return ds;
        }
        /// <summary>
        /// Stock accounts, from a procedure that takes no parameters beyond the connection.
        /// </summary>
        public DataSet blGetStockAc()
        {
            DataSet ds = new DataSet();
            ds = SystemClass.GlobalConnection.GetDataSet("uspGetStockAc", ConnectionString);
            return ds;
        }
        /// <summary>
        /// Closing stock detail valued at ValuationRate for the locations in LocationFilter. The
        /// procedure's AsOnDate is the day after the caller's date.
        /// </summary>
        public DataSet blAccClosingStockValuedtl(DateTime AsOnDate, long FKLocationID, DataTable LocationFilter, string ValuationRate)
        {
            object[] objReportParameter = { AsOnDate.AddDays(1), ValuationRate,FKLocationID, LocationFilter};
            string[] strReportParameter = { "AsOnDate", "RateFlag","FKLocationID","LocationFilter" };
            return  SystemClass.GlobalConnection.GetDataSet("uspCloseingStockDtl", strReportParameter, objReportParameter, ConnectionString);
            
        }
        /// <summary>
        /// Same as blAccClosingStockValuedtl but from uspCloseingStockTaxWsDtl, again with the date
        /// moved one day on.
        /// </summary>
        public DataSet blAccClosingStockTaxWsValuedtl(DateTime AsOnDate, long FKLocationID, DataTable strFilterLocation, string ValuationRate)
        {
            object[] objReportParameter = { AsOnDate.AddDays(1), ValuationRate,FKLocationID, strFilterLocation};
            string[] strReportParameter = { "AsOnDate", "RateFlag","FKLocationID","LocationFilter" };
            return  SystemClass.GlobalConnection.GetDataSet("uspCloseingStockTaxWsDtl", strReportParameter, objReportParameter, ConnectionString);
            
        }
        /// <summary>
        /// Runs uspRegenClStock for the date range and location filter; its return value is not
        /// read here.
        /// </summary>
        public void blRegenClStock(DateTime FromDate, DateTime ToDate, DataTable LocationFilter)
        {
            object[] objReportParameter = { FromDate, ToDate, LocationFilter };
            string[] strReportParameter = { "FromDate", "ToDate", "LocationFilter" };
            SystemClass.GlobalConnection.ExecuteSPReturn("uspRegenClStock", strReportParameter, objReportParameter, ConnectionString);
        }
        #endregion
        #region Costcenter Report
        /// <summary>
        /// Cost-centre balances between the two dates, straight from uspGetCostCenterWithBal.
        /// </summary>
        public DataSet blCostCenterRpt(DateTime FromDate, DateTime ToDate)
        {
            object[] objReportParameter = { FromDate, ToDate };
            string[] strReportParameter = { "FromDate", "ToDate" };
            DataSet ds = SystemClass.GlobalConnection.GetDataSet("uspGetCostCenterWithBal", strReportParameter, objReportParameter, ConnectionString);
            return ds;
        }
        #endregion
        #region Trial Balance OP CL Diff
        /// <summary>
        /// Trial balance difference for the current user, converted to decimal from the procedure's
        /// scalar result.
        /// </summary>
        public decimal blGetTrialBalDiff()
        {
            object[] objParameters = { objSystemDef.UserID };
            string[] strParameters = { "FKUserID" };
            return BrironexConvert.ToDecimal(SystemClass.GlobalConnection.GetScallerValue("uspGetTrialBalDiff", strParameters, objParameters, ConnectionString));
        }
        #endregion
        #endregion
    }
}
