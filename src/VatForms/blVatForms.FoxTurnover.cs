/*
 * Builds the VAT and GST report data for this partial class. Callers pass a date range, a
 * transaction type and a tax-code filter, which go to stored procedures or to an inline aggregate
 * query over VATHDR and VATDtl. Other helpers work on rows already in memory: one groups tax rows
 * by rate, one totals turnover, and one sums monthly VATSUM amounts across a range. The public
 * methods ending in Fox fix a transaction type (SI, SR, PI or PR) and a tax-code list taken from
 * SystemClass.General constants, then hand off to GetTaxTypeWiseTurnover or GetBillDetails.
 * GetVatSumAmt depends on NoOfDays to split its range into periods and on BRIRONEXDate to build a
 * date literal for its query.
 */
using System;
using System.Data;
using BL.GST;
using GeneralClass;
using BrironexDataControls;
using SystemClass;
using static SystemClass.ErrorMsg;
namespace BL.VatForms
{
    // Inherits blBase
    internal partial class blVatForms:blBase
    {


        #region Get Sales/Purchase WiseTax Turnover

        /// <summary>
        /// Returns turnover grouped by tax type from uspGetTaxTypeWiseTurnover. An empty TaxTypeStr
        /// is passed through unchanged, and the Fox wrappers below use that for gross totals.
        /// </summary>
        public DataSet GetTaxTypeWiseTurnover(string TrnType, string TaxTypeStr, DateTime DateFrom,
            DateTime DateUpto, string pComp, string TinFlag,
            bool InclCrDrData = false)
        {
            DataSet ds = new DataSet();

            // PName and PValue are paired by index, so a name added to one array must be added at
            // the same position in the other.
            string[] PName = { "TaxTypeStr", "FromDate", "ToDate", "TrnType", "TinFlag", "InclCrDrData" };
            object[] PValue = { TaxTypeStr, DateFrom, DateUpto, TrnType, TinFlag, InclCrDrData };

            // GetDataSet fills ds in place, so the DataSet returned holds whatever tables the
            // procedure produces.
            GlobalConnection.GetDataSet(ds, "uspGetTaxTypeWiseTurnover", PName, PValue, ConnectionString);

            return ds;
        }

        /// <summary>
        /// Get Supplier wise Turn Over For Dealer and End User
        /// </summary>
        /// <param name="TrnType">SI/SR/PI/PR</param>
        /// <param name="TaxTypeStr">'1LST', '5LST' </param>
        public DataSet GetSuppWiseDetail(string TrnType, string TaxTypeStr, DateTime DateFrom, DateTime DateUpto, string pComp, string TinFlag, bool InclCrDrData = false)
        {
            DataSet ds = new DataSet();

            string[] PName = { "TaxTypeStr", "FromDate", "ToDate", "TrnType", "TinFlag", "InclCrDrData" };
            object[] PValue = { TaxTypeStr, DateFrom, DateUpto, TrnType, TinFlag, InclCrDrData };

            GlobalConnection.GetDataSet(ds, "uspGetSuppWiseDetail", PName, PValue, ConnectionString);


            return ds;
        }

        /// <summary>
        /// Collapses tax rows into one row per tax rate, or per rate and Desc2 when mComditywise is
        /// set. Rows whose TaxCode has 'M' as its second character are kept in a separate table
        /// from all other rows. Both tables are joined at the end, so the 'M' group follows the
        /// rest.
        /// </summary>
        private DataTable GetVATTaxArray(DataTable TxAmtArray, string cTxSeqNoList, bool lAddTotal, bool mComditywise,
            bool mInclFrValue, string mDesc)
        {
            string mTaxCode;
            string mRate;
            string mDesc1 = "";
            string mCatgDesc = "";
            string mSchedNo = "";
            decimal mTaxAmt = 0;
            decimal mVoucherAmt = 0;
            decimal mTaxableAmt = 0;
            decimal mTaxRate = 0;
            bool mCForm = false;

            // DtTaxDtl collects the rows whose TaxCode has 'M' as its second character, and
            // FdTaxDtl collects every other row. Both tables need the same columns so that the
            // Merge at the end lines them up.
            DataTable DtTaxDtl;
            DtTaxDtl = new DataTable();
            DtTaxDtl.Columns.Add("VoucherAmt", typeof(decimal));
            DtTaxDtl.Columns.Add("TaxAmt", typeof(decimal));
            DtTaxDtl.Columns.Add("TaxableAmt", typeof(decimal));
            DtTaxDtl.Columns.Add("TaxRate", typeof(decimal));
            DtTaxDtl.Columns.Add("CategoryDesc", typeof(string));
            DtTaxDtl.Columns.Add("TaxCode", typeof(string));
            DtTaxDtl.Columns.Add("ScheduleNo", typeof(string));
            DtTaxDtl.Columns.Add("Desc2", typeof(string));

            DataTable FdTaxDtl;
            FdTaxDtl = new DataTable();
            FdTaxDtl.Columns.Add("VoucherAmt", typeof(decimal));
            FdTaxDtl.Columns.Add("TaxAmt", typeof(decimal));
            FdTaxDtl.Columns.Add("TaxableAmt", typeof(decimal));
            FdTaxDtl.Columns.Add("TaxRate", typeof(decimal));
            FdTaxDtl.Columns.Add("CategoryDesc", typeof(string));
            FdTaxDtl.Columns.Add("TaxCode", typeof(string));
            FdTaxDtl.Columns.Add("ScheduleNo", typeof(string));
            FdTaxDtl.Columns.Add("Desc2", typeof(string));

            DataRow dr, dr1;
            DataRow[] dr3;
            foreach (DataRow dr2 in TxAmtArray.Rows)
            {

                // TaxCode must be at least three characters long. Substring(1, 1) below and
                // Substring(0, 3) in the filter throw ArgumentOutOfRangeException on shorter
                // codes.
                mTaxCode = dr2["TaxCode"].ToString().Trim();
                if ((dr2["TaxCode"].ToString().Trim()).Substring(1, 1) == "M")
                {
                    mCForm = true;
                }
                else
                {
                    mCForm = false;
                }

                // When mInclFrValue is true, the output VoucherAmt column is filled from
                // TaxableAmt. Then VoucherAmt and TaxableAmt carry the same totals.
                if (mInclFrValue)
                {
                    // Values are converted through ToString, so a DBNull in any of these columns
                    // gives an empty string, and Convert.ToDecimal then throws.
                    mVoucherAmt = Convert.ToDecimal(dr2["TaxableAmt"].ToString());
                }
                else
                {
                    mVoucherAmt = Convert.ToDecimal(dr2["VoucherAmt"].ToString());
                }
                mTaxAmt = Convert.ToDecimal(dr2["TaxAmt"].ToString());
                mTaxableAmt = Convert.ToDecimal(dr2["TaxableAmt"].ToString());
                mTaxRate = Convert.ToDecimal(dr2["TaxRate"].ToString());

                // An empty cTxSeqNoList lets every row through. Otherwise the first three
                // characters of the code are searched as a substring anywhere in the list string.
                if (cTxSeqNoList == "" || (cTxSeqNoList.IndexOf((mTaxCode.ToString()).Substring(0, 3), 0) >= 0))
                {
                    // mRate is built here, but only mTaxRate is used in the filters and stored
                    // rows that follow.
                    mRate = mTaxRate.ToString() + "%";
                    if (mDesc1 != "")
                        mDesc = mDesc1;


                    if (mCForm)
                    {
                        if (mComditywise)
                        {
                            // The filter matches on rate alone, or on rate and mDesc when grouping
                            // by commodity. This lookup decides whether a new group row is started
                            // or an existing one is added to.
                            dr3 = DtTaxDtl.Select("TaxRate=" + mTaxRate.ToString() + " AND Desc2='" + mDesc + "'");
                        }
                        else
                        {
                            dr3 = DtTaxDtl.Select("TaxRate=" + mTaxRate.ToString());
                        }

                        // No group exists yet for this rate, so a new row is added. CategoryDesc
                        // and ScheduleNo stay as the empty strings they were set to at the start.
                        if (dr3.Length == 0)
                        {
                            dr1 = DtTaxDtl.NewRow();
                            dr1["VoucherAmt"] = mVoucherAmt;
                            dr1["TaxAmt"] = mTaxAmt;
                            dr1["TaxableAmt"] = mTaxableAmt;
                            dr1["TaxRate"] = mTaxRate;
                            dr1["CategoryDesc"] = mCatgDesc;
                            dr1["TaxCode"] = mTaxCode;
                            dr1["ScheduleNo"] = mSchedNo;
                            dr1["Desc2"] = mDesc;
                            DtTaxDtl.Rows.Add(dr1);
                        }
                        else
                        {
                            if (mComditywise)
                            {
                                dr3 = DtTaxDtl.Select("TaxRate=" + mTaxRate.ToString() + " AND Desc2='" + mDesc + "'");
                            }
                            else
                            {
                                dr3 = DtTaxDtl.Select("TaxRate=" + mTaxRate.ToString());
                            }
                            // Adds this row's amounts to the first match. Example: two non-'M'
                            // rows at rate 5 with VoucherAmt 100 and 200 become one row with
                            // VoucherAmt 300. TaxRate and TaxCode keep the values from the first
                            // row of the group.
                            dr3[0]["VoucherAmt"] = Convert.ToDecimal(dr3[0]["VoucherAmt"].ToString()) + mVoucherAmt;
                            dr3[0]["TaxAmt"] = Convert.ToDecimal(dr3[0]["TaxAmt"].ToString()) + mTaxAmt;
                            dr3[0]["TaxableAmt"] = Convert.ToDecimal(dr3[0]["TaxableAmt"].ToString()) + mTaxableAmt;
                        }
                    }
                    else
                    {
                        if (mComditywise)
                        {
                            dr3 = FdTaxDtl.Select("TaxRate=" + mTaxRate.ToString() + " AND Desc2='" + mDesc + "'");
                        }
                        else
                        {
                            dr3 = FdTaxDtl.Select("TaxRate=" + mTaxRate.ToString());
                        }
                        // Same grouping as the 'M' branch above, but applied to FdTaxDtl.
                        if (dr3.Length == 0)
                        {
                            dr = FdTaxDtl.NewRow();
                            dr["VoucherAmt"] = mVoucherAmt;
                            dr["TaxAmt"] = mTaxAmt;
                            dr["TaxableAmt"] = mTaxableAmt;
                            dr["TaxRate"] = mTaxRate;
                            dr["CategoryDesc"] = mCatgDesc;
                            dr["TaxCode"] = mTaxCode;
                            dr["ScheduleNo"] = mSchedNo;
                            dr["Desc2"] = mDesc;
                            FdTaxDtl.Rows.Add(dr);
                        }
                        else
                        {
                            if (mComditywise)
                            {
                                dr3 = FdTaxDtl.Select("TaxRate=" + mTaxRate.ToString() + " AND Desc2='" + mDesc + "'");
                            }
                            else
                            {
                                dr3 = FdTaxDtl.Select("TaxRate=" + mTaxRate.ToString());
                            }
                            dr3[0]["VoucherAmt"] = Convert.ToDecimal(dr3[0]["VoucherAmt"].ToString()) + mVoucherAmt;
                            dr3[0]["TaxAmt"] = Convert.ToDecimal(dr3[0]["TaxAmt"].ToString()) + mTaxAmt;
                            dr3[0]["TaxableAmt"] = Convert.ToDecimal(dr3[0]["TaxableAmt"].ToString()) + mTaxableAmt;
                        }
                    }
                }
            }

            // Neither table has a primary key, so Merge appends the DtTaxDtl rows to the end of
            // FdTaxDtl rather than combining rows that share a rate. The same rate can therefore
            // appear once in each group.
            FdTaxDtl.Merge(DtTaxDtl, true);
            return FdTaxDtl;


        }

        #endregion
        #region  VAT CHEKING
        /// <summary>
        /// Adds up turnover for rows whose three-character tax prefix appears in cTxList, or for
        /// all rows when cTxList is empty. The taxable total and tax total are returned through the
        /// ref parameters.
        /// </summary>
        private decimal GetTurnOver(DataTable DtTaxDetail, string cTxList, bool InclTax,
            bool InclFrTax, ref decimal TotTaxable, ref decimal TotTaxAmt)
        {
            decimal mTurnOver = 0;
            decimal mVoucherAmt = 0;
            decimal mTaxAmt = 0;
            decimal mTaxableAmt = 0;

            // Both ref totals start from zero, so whatever value the caller passed in is
            // discarded, not added to.
            TotTaxable = 0;
            TotTaxAmt = 0;
            string cVatCode;
            foreach (DataRow mRow in DtTaxDetail.Rows)
            {
                cVatCode = (mRow["TaxCode"].ToString()).Substring(0, 3);
                // With InclFrTax set, turnover is built from TaxableAmt; otherwise it is built
                // from VoucherAmt.
                if (InclFrTax)
                    mVoucherAmt = Convert.ToDecimal(mRow["TaxableAmt"].ToString());
                else
                    mVoucherAmt = Convert.ToDecimal(mRow["VoucherAmt"].ToString());
                mTaxAmt = Convert.ToDecimal(mRow["TaxAmt"].ToString());
                mTaxableAmt = Convert.ToDecimal(mRow["TaxableAmt"].ToString());


                if (cTxList == "" || (cTxList.IndexOf(cVatCode, 0) >= 0))
                {
                    TotTaxable += mTaxableAmt;

                    mTurnOver += mVoucherAmt;
                    TotTaxAmt += mTaxAmt;
                }
            }
            // Example: two matching rows with VoucherAmt 100 and 50 and TaxAmt 5 and 2.5 give a
            // turnover of 150. With InclTax set, the result is 157.5, while TotTaxAmt is 7.5
            // either way.
            if (InclTax == true)
            {
                mTurnOver += TotTaxAmt;
            }
            return mTurnOver;
        }

        /// <summary>
        /// Returns a new empty DataSet whatever the arguments are.
        /// </summary>
        private DataSet GetCompany(string mCompPath, string DataDir)
        {
            DataSet dsComp = new DataSet();
            return dsComp;
        }

        /// <summary>
        /// Sends seven parameters to uspGetBillDetails, including pComp. DateFormat is accepted
        /// here but is not in the parameter list sent.
        /// </summary>
        private DataSet GetBillDetails(string TrnType, DateTime DateFrom, DateTime DateUpto,
            string DateFormat, string TaxTypeStr, string pComp, string TinFlag, bool InclCrDrData = false)
        {

            DataSet ds = new DataSet();

            string[] PName = { "TaxTypeStr", "FromDate", "ToDate", "TrnType", "TinFlag", "InclCrDrData", "pComp" };
            object[] PValue = { TaxTypeStr, DateFrom, DateUpto, TrnType, TinFlag, InclCrDrData, pComp };

            GlobalConnection.GetDataSet(ds, "uspGetBillDetails", PName, PValue, ConnectionString);
            return ds;
        }

        /// <summary>
        /// Runs an inline Visual FoxPro query that returns one row for each voucher and tax line
        /// (series, number, tax sequence, rate and HSN code). The amount columns are summed within
        /// each group.
        /// </summary>
        public DataSet GetGSTBillDetails(string TrnType, DateTime DateFrom, DateTime DateUpto,
            string DateFormat, string TaxTypeStr, string pComp, string TinFlag, bool InclCrDrData = false)
        {

            DataSet dslocal = new DataSet();
            // dtos returns YYYYMMDD. Taking the right two characters, then the two at position 5,
            // then the left four, rearranges it into DD/MM/YYYY.
            string cSql = "Select VH.GLVHNO as InvNo,(Right(dtos(Vh.Gldate),2)+'/'+Substr(dtos(Vh.GlDate),5,2)+'/'+left(dtos(Vh.Gldate),4)) as EntryDate ,";
            cSql += "0 as PartyID,VH.GLACNAME+iif(VH.GLACISNO#'','('+VH.GLACISNO+')','') as Party,VH.GLACNAME as PartyWithoutAlias,VH.GLACADD1+' '+VH.GLACADD2+' '+VH.GLACADD3 as Address,";
            cSql += "VH.GLTinNo as Tin,VH.GLGSTNO as GST,VH.GLSTATION as Station,VH.GLACPIN as PinCode, ";
            cSql += "VH.GLAMOUNT as BillAmt,VH.GLVTSERIES as Series, VH.GLPERMITNO as PermitNo,VH.GLVHNO BillNo, VH.GLREFNO as RefNo,VD.GLDREFNO,";
            cSql += "VH.GLTRNTYPE as TranName,'' as RefReturnNo,(Right(dtos(Vh.GlRefDt),2)+'/'+Substr(dtos(Vh.GlRefdt),5,2)+'/'+left(dtos(Vh.GLRefDt),4)) as RefDate,";
            cSql += "(Right(dtos(VD.GlDRefDt),2)+'/'+Substr(dtos(VD.GlDRefdt),5,2)+'/'+left(dtos(VD.GLDRefDt),4)) as RefDDate,'' as TrnStatus,";
            // Amounts are multiplied by -1 only when InclCrDrData is true and the transaction is
            // SR or PR. Returns then reduce the sums instead of adding to them.
            cSql += "0 as FKSeriesID, 0 as ID,Sum(iif(@InclCrDrData=.T. .and. (VH.GLTRNTYPE='SR' .or. VH.GLTRNTYPE='PR'),-1,1)*(VD.GLTAXABLE)) As TaxableAmt,";
            cSql += "Sum(iif(@InclCrDrData=.T. .and. (VH.GLTRNTYPE='SR' .or. VH.GLTRNTYPE='PR'),-1,1)*(VD.GLTAXAMT))  As TaxAmt,";
            cSql += "Sum(iif(@InclCrDrData=.T. .and. (VH.GLTRNTYPE='SR' .or. VH.GLTRNTYPE='PR'),-1,1)*(VD.GLCGSTAMT))  As CGSTAmt,";
            cSql += "Sum(iif(@InclCrDrData=.T. .and. (VH.GLTRNTYPE='SR' .or. VH.GLTRNTYPE='PR'),-1,1)*(VD.GLIGSTAMT))  As IGSTAmt,";
            cSql += "Sum(iif(@InclCrDrData=.T. .and. (VH.GLTRNTYPE='SR' .or. VH.GLTRNTYPE='PR'),-1,1)*(VD.GLPOSTAMT)) As VoucherAmt,";
            cSql += "Sum(iif(@InclCrDrData=.T. .and. (VH.GLTRNTYPE='SR' .or. VH.GLTRNTYPE='PR'),-1,1)*(VD.GLTOTQTY)) As Qty,0.00 as SCAmt,";
            // The constant zero and empty-string columns have no data source in these tables. They
            // are included only so the result always has these column names.
            cSql += "0.00 as AdSCAmt,0.00 as AdSCAmt1,0.00 as AdSCAmt2,0.00 as AdSCAmt3,VH.GLSNSTCD as StateCode,VH.GLSNSTATE as StateName,";
            cSql += "VD.GLHSNCODE as HSNCODE,'' as ScheduleNo, Left(VD.GLTXSEQNO,3) as TaxCode,'' as  RefInvNo,'' as RefInvDate,0.00 as  RefAmt,";
            cSql += "0.00 as  RefTaxAmt,VD.GLTAXRATE as TaxRate,VD.GLCGSTRATE as CGSTRate,VD.GLIGSTRATE as IGSTRate,0.00 as SCRate,0.00 as AdSCRate,'' as ReturnType,";
            cSql += "Sum(VD.GLFREEVAL) as FrSaleValue,0.00 as FreeTaxAmt,0.00 as TaxableAmtWithoutFree,0.00 as TaxAmtWithoutFree,'' as District,";
            cSql += "'' as State,'' as LRNo,'' as LRDate,'' as Carrier,VH.GLTRNTYPE as TranDesc, VH.GLREVCHARG As ReverseCharge from VATHDR as VH ";
            // Header and detail rows are joined on series and voucher number joined together, so
            // both parts must match for the rows to pair.
            cSql += "Inner join VATDtl as VD on VH.GlVtSeries+VH.GlVhNo=VD.GLVTseries+VD.GLVHNo ";
            // With an empty TaxTypeStr every tax code passes. Otherwise the first three characters
            // of GLTXSEQNO must occur within it. When TrnType is SR, SC vouchers with a negative
            // taxable amount are also included.
            cSql += "Where  (@TaxTypeStr='' Or Occurs(Left(VD.GLTXSEQNO,3),@TaxTypeStr)>0) And (Occurs(VH.GLTRNTYPE ,@TrnType)>0  or (VD.GLTAXABLE < 0 and VH.GLTRNTYPE='SC' And @TrnType='SR')) ";
            cSql += "And VH.GLDATE>=@FromDate And VH.GLDATE<=@ToDate ";
            // A TinFlag of 'R' keeps only parties that have a GST number, and 'U' keeps only
            // parties without one. Any other value keeps all parties.
            cSql += "And iif(@TinFlag='R',iif(VH.GLGSTNO#'',.T.,.F.),iif(@TinFlag='U',iif(VH.GLGSTNO='',.T.,.F.),.T.)) ";
            cSql += "Group By VH.GLVTSERIES,VH.GLVHNO ,VH.GLDATE ,VH.GLACNAME,VH.GLACISNO,VH.GLACAdd1,VH.GLACAdd2,VH.GLACAdd3,VH.GLTinNo ,VH.GLGSTNO,";
            cSql += "VH.GLSTATION ,VH.GLACPIN,VH.GLAMOUNT ,VH.GLPERMITNO,VH.GLINVNO,VH.GLREFNO,VD.GLDREFNO,VH.GLTRNTYPE,VH.GLREFDT,VD.GLDREFDT,";
            cSql += "VD.GLTXSEQNO,VD.GLTAXRATE,VD.GLCGSTRATE,VD.GLIGSTRATE,Statecode,statename,HsnCode,VH.GLREVCHARG ";
            cSql += "Order by VH.GLDATE, VH.GLVTSERIES, VH.GLVHNO, VD.GLTAXRATE";

            string[] PName = { "TaxTypeStr", "FromDate", "ToDate", "TrnType", "TinFlag", "InclCrDrData", "pComp" };
            object[] PValue = { TaxTypeStr, DateFrom, DateUpto, TrnType, TinFlag, InclCrDrData, pComp };

            // The names in PName are bound to the @ placeholders in cSql. This overload takes the
            // parameter arrays before the SQL text.
            GlobalConnection.GetDataSet(dslocal, PName, PValue, cSql, ConnectionString);


            return dslocal;
        }

        /// <summary>
        /// Splits DateFrom to DateUpTo into month-long periods. For each period that lies wholly
        /// inside a VATSUM record, that record's VSMONTHAMT is added to iVatOS for 'OS' records and
        /// to iVatCG for 'CG' records. iVatBF is read from the 'IC' record that starts on DateFrom.
        /// </summary>
        private void GetVatSumAmt(DateTime DateFrom, DateTime DateUpTo, ref decimal iVatBF, ref decimal iVatOS,
            ref decimal iVatCG, bool lUpdateVSIC)
        {


            // All three outputs are reset first, so values passed in by the caller are
            // overwritten.
            iVatBF = 0;
            iVatOS = 0;
            iVatCG = 0;

            DateTime iDate = DateFrom;
            // The first period runs from DateFrom for as many days as DateFrom's month has, and is
            // cut short at DateUpTo. If DateFrom is not the first of a month, the period reaches
            // into the next month.
            double mNoOfDays = this.NoOfDays(iDate.Month, iDate.Year);
            DateTime lDate_TO = iDate.AddDays(mNoOfDays - 1);
            // Math.Min over Ticks picks the earlier of the two dates. If DateUpTo is before
            // DateFrom, the single period ends before it starts.
            DateTime lDate = new DateTime(Math.Min(DateUpTo.Ticks, lDate_TO.Ticks));

            DataTable dtDate = new DataTable();
            dtDate.Columns.Add("iDate", typeof(DateTime));
            dtDate.Columns.Add("lDate", typeof(DateTime));

            double mDays;
            DateTime dt, dt1;

            DataRow dr = dtDate.NewRow();
            dr["iDate"] = iDate;
            dr["lDate"] = lDate;
            dtDate.Rows.Add(dr);

            // Each new period starts the day after the previous one ended. Example: a range that
            // starts on the first of a 31-day month and ends on the last day of the third month
            // gives three rows, one for each month.
            while (lDate < DateUpTo)
            {
                iDate = lDate.AddDays(1);
                mDays = this.NoOfDays(iDate.Month, iDate.Year);
                dt = iDate.AddDays(mDays - 1);
                dt1 = new DateTime(Math.Min(DateUpTo.Ticks, dt.Ticks));
                lDate = dt1;
                dr = dtDate.NewRow();
                dr["iDate"] = iDate;
                dr["lDate"] = lDate;
                dtDate.Rows.Add(dr);
            }

            string cSql = "";
            // Loads every 'OS' record rather than only those in the range. The date check below
            // decides which records count.
            cSql = "Select * from VATSUM where VSTYPE = 'OS'";
            DataSet dsVatSum = GlobalConnection.GetDataSet("", null, null, cSql, ConnectionString);

            DateTime mDateFrom;
            DateTime mDateUpto;
            decimal mRate;

            foreach (DataRow DR3 in dsVatSum.Tables[0].Rows)
            {
                mDateFrom = Convert.ToDateTime(DR3["VSDATEFROM"].ToString());
                mDateUpto = Convert.ToDateTime(DR3["VSDATEUPTO"].ToString());
                mRate = Convert.ToDecimal(DR3["VSMONTHAMT"].ToString());
                foreach (DataRow DR4 in dtDate.Rows)
                {
                    iDate = Convert.ToDateTime(DR4["iDate"].ToString());
                    lDate = Convert.ToDateTime(DR4["lDate"].ToString());
                    // A record counts only for periods lying entirely within its VSDATEFROM to
                    // VSDATEUPTO span, and it adds once per such period. So a record covering all
                    // three periods in the example above adds its monthly amount three times.
                    if (mDateFrom <= iDate && mDateUpto >= lDate)
                    {
                        iVatOS = iVatOS + mRate;
                    }
                }
            }

            cSql = "";
            // Repeats the 'OS' pass for 'CG' records, using the same period table and the same
            // containment rule.
            cSql = "Select * from VATSUM where VSTYPE = 'CG'";
            dsVatSum = GlobalConnection.GetDataSet("", null, null, cSql, ConnectionString);

            foreach (DataRow DR3 in dsVatSum.Tables[0].Rows)
            {
                mDateFrom = Convert.ToDateTime(DR3["VSDATEFROM"].ToString());
                mDateUpto = Convert.ToDateTime(DR3["VSDATEUPTO"].ToString());
                mRate = Convert.ToDecimal(DR3["VSMONTHAMT"].ToString());
                foreach (DataRow DR4 in dtDate.Rows)
                {
                    iDate = Convert.ToDateTime(DR4["iDate"].ToString());
                    lDate = Convert.ToDateTime(DR4["lDate"].ToString());
                    if (mDateFrom <= iDate && mDateUpto >= lDate)
                    {
                        iVatCG = iVatCG + mRate;
                    }
                }
            }

            cSql = "";
            // The braces make a FoxPro date literal. The date is written by BRIRONEXDate, so it
            // matches only a record whose VSDATEFROM is exactly DateFrom.
            cSql = "Select * from VATSUM where VSTYPE = 'IC' and VSDATEFROM = {" +
                BRIRONEXDate(DateFrom) + "}";
            dsVatSum = GlobalConnection.GetDataSet("", null, null, cSql, ConnectionString);
            // When several records match, only the first row's VSMONTHAMT is used. When none
            // match, iVatBF stays zero.
            if (dsVatSum.Tables[0].Rows.Count > 0)
            {
                iVatBF = Convert.ToDecimal(dsVatSum.Tables[0].Rows[0]["VSMONTHAMT"].ToString());
            }
        }

        /// <summary>
        /// Formats a date as M/D/YY with no leading zeros, for example month 3 and day 5 give
        /// "3/5/" followed by the last two digits of the year. The year must have four digits, or
        /// Substring(2, 2) throws.
        /// </summary>
        private string BRIRONEXDate(DateTime mDate)
        {
            string val;
            string mm = mDate.Month.ToString();
            string dd = mDate.Day.ToString();
            string yy = mDate.Year.ToString().Substring(2, 2);
            val = mm + "/" + dd + "/" + yy;
            return val;
        }

        /// <summary>
        /// Returns the number of days in a month as a double so it can be passed straight to
        /// AddDays. February gets 29 when the year divides evenly by 4 and 28 otherwise, and any
        /// month number outside 1 to 12 falls through to 30.
        /// </summary>
        private double NoOfDays(int mnth, int yr)
        {
            double NoOfdays = 0;
            if ((mnth == 1) || (mnth == 3) || (mnth == 5) || (mnth == 7) || (mnth == 8) || (mnth == 10) || (mnth == 12))
            {
                NoOfdays = 31;
            }
            else if ((mnth == 2))
            {
                if ((yr % 4 == 0))
                    NoOfdays = 29;
                else
                    NoOfdays = 28;
            }
            else
            {
                NoOfdays = 30;
            }
            return NoOfdays;
        }

        #endregion


        #region Vat Forms
        /// <summary>
        /// Calls blGet_VatPayment with the same dates, TIN flag and location arguments. pComp is
        /// not passed on.
        /// </summary>
        public DataSet blGet_VatPaymentFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return blGet_VatPayment(DateFrom, DateUpto, TinFlag, FKLocationID, LocationFilter);
        }

        /// <summary>
        /// Calls blGet_ItcDetail the same way, again without pComp.
        /// </summary>
        public DataSet blGet_ItcDetailFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return blGet_ItcDetail(DateFrom, DateUpto, TinFlag, FKLocationID, LocationFilter);
        }

        /// <summary>
        /// SI with an empty tax list returns turnover for all sales tax codes. The wrappers below
        /// narrow this to one code group each.
        /// </summary>
        public DataSet blGetGrossSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetTaxTypeWiseTurnover("SI", "", DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetVatSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetTaxTypeWiseTurnover("SI", SystemClass.General._SALES_VAT, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetMrpSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetTaxTypeWiseTurnover("SI", SystemClass.General._SALES_MRP, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetRemSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetTaxTypeWiseTurnover("SI", SystemClass.General._SALES_REM, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetInterSalesFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetTaxTypeWiseTurnover("SI", SystemClass.General._SALES_IS, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetSalesReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetTaxTypeWiseTurnover("SR", "", DateFrom, DateUpto, pComp, TinFlag, false);
        }
        #region Purchase

        public DataSet blGetGrossPurchaseFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetTaxTypeWiseTurnover("PI", "", DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetVatPurchaseFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetTaxTypeWiseTurnover("PI", SystemClass.General._PURCH_VAT, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetMrpPurchaseFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            // Unlike the other wrappers, this one calls a GetTaxTypeWiseTurnover overload that
            // takes a bool, TinFlag converted to a char, FKLocationID and LocationFilter, instead
            // of pComp and the string flag.
            return GetTaxTypeWiseTurnover("PI", SystemClass.General._PURCH_MRP, DateFrom, DateUpto, true, GeneralClass.BrironexConvert.ToChar(TinFlag), FKLocationID, LocationFilter);
        }

        public DataSet blGetRemPurchaseFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetTaxTypeWiseTurnover("PI", SystemClass.General._PURCH_REM, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetInterPurchaseFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetTaxTypeWiseTurnover("PI", SystemClass.General._PURCH_IS, DateFrom, DateUpto, pComp, TinFlag, false);
        }

        public DataSet blGetPurchaseReturnFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            // PR with an empty tax list covers purchase returns for every tax code.
            return GetTaxTypeWiseTurnover("PR", "", DateFrom, DateUpto, pComp, TinFlag, false);
        }

        #endregion Purchase

        #region Bill Details - VAT Forms

        /// <summary>
        /// Gets SI bill details for all tax codes. InclCrDrData is always false here, so
        /// GetBillDetails sends false to uspGetBillDetails.
        /// </summary>
        public DataSet blGetSIVatDtlFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat, "", pComp, TinFlag, false);

        }

        public DataSet blGetPIVatDtlFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("PI", DateFrom, DateUpto, objSystemDef.DateFormat, "", pComp, TinFlag, false);
        }

        public DataSet blGetSRVatDtlFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, "", pComp, TinFlag, false);
        }

        public DataSet blGetPRVatDtlFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, "", pComp, TinFlag, false);
        }

        /// <summary>
        /// Passes "SR" to GetBillDetails, the same arguments that blGetSRVatDtlFox uses.
        /// </summary>
        public DataSet blGetSCVatDtlFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SR", DateFrom, DateUpto, objSystemDef.DateFormat, "", pComp, TinFlag, false);


        }

        /// <summary>
        /// Passes "PR" to GetBillDetails, the same arguments that blGetPRVatDtlFox uses.
        /// </summary>
        public DataSet blGetPCVatDtlFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {

            return GetBillDetails("PR", DateFrom, DateUpto, objSystemDef.DateFormat, "", pComp, TinFlag, false);

        }
        #endregion

        #region Sales Tax Wise

        public DataSet blGetSALES_VATDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            // Joins the regular and EX variants of the VAT code lists into one string, so codes
            // from both groups match within the single TaxTypeStr value.
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SALES_VAT + SystemClass.General._EXSALES_VAT, pComp, TinFlag, false);
        }

        public DataSet blGetSALES_MRPDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SALES_MRP + SystemClass.General._EXSALES_MRP, pComp, TinFlag, false);
        }

        public DataSet blGetSALES_REMDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SALES_REM + SystemClass.General._EXSALES_REM, pComp, TinFlag, false);
        }

        public DataSet blGetSALES_COMDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SALES_COM + SystemClass.General._EXSALES_COM, pComp, TinFlag, false);

        }

        /// <summary>
        /// Uses a single constant with no EX variant added, so only that code group is requested.
        /// </summary>
        public DataSet blGetSALES_TRDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SALES_TR, pComp, TinFlag, false);
        }

        public DataSet blGetSALES_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SALES_IS, pComp, TinFlag, false);
        }

        /// <summary>
        /// This and the next several wrappers differ only in the General constant passed as
        /// TaxTypeStr. Each returns SI bill details for that one code group.
        /// </summary>
        public DataSet blGetSIC_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SIC_IS, pComp, TinFlag, false);
        }

        public DataSet blGetSIW_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SIW_IS, pComp, TinFlag, false);
        }

        public DataSet blGetSIE_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SIE_IS, pComp, TinFlag, false);
        }

        public DataSet blGetSIA_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SIA_IS, pComp, TinFlag, false);
        }

        public DataSet blGetSIB_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SIB_IS, pComp, TinFlag, false);
        }

        public DataSet blGetSIF_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SIF_IS, pComp, TinFlag, false);
        }

        public DataSet blGetSIT_ISDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SIT_IS, pComp, TinFlag, false);
        }

        /// <summary>
        /// Same pattern as the wrappers above, using the _SALES_FEX code list.
        /// </summary>
        public DataSet blGetSALES_FEXDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
             , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("SI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._SALES_FEX, pComp, TinFlag, false);
        }

        #endregion Sales Tax Wise


        #region  Purchase Tax Wise

        /// <summary>
        /// The purchase counterpart of blGetSALES_VATDTLFox. It requests PI bills filtered by the
        /// regular and EX purchase VAT code lists joined together.
        /// </summary>
        public DataSet blGetPURCH_VATDTLFox(DateTime DateFrom, DateTime DateUpto, string TinFlag
            , long FKLocationID, DataTable LocationFilter, string pComp)
        {
            return GetBillDetails("PI", DateFrom, DateUpto, objSystemDef.DateFormat,
               SystemClass.General._PURCH_VAT + SystemClass.General._EXPURCH_VAT, pComp, TinFlag, false);
        }

        #endregion
        #endregion Vat Forms

    }
}
