/*
 * Produces a list of customer, vendor and ledger account records whose GSTNo value fails a format
 * check. SetColumnList declares five string columns whose field names match the columns blViewData
 * builds into its result table, so the grid and the data line up by name. blViewData loads the
 * three record sets through their own business classes and runs the same three-step check on each
 * non-blank GSTNo. It appends one row per failing record, with a message naming the record's
 * source.
 */
using System;
using System.Data;

namespace BL.Reports
{
    /// <summary>
    /// Sets no procedure name; blViewData builds its result in memory instead of calling
    /// blGetReportData.
    /// </summary>
    class blValidateGSTIN : blReports
    {

        public blValidateGSTIN()
        {
        }

        public blValidateGSTIN(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// Field names here match the DataTable columns created in blViewData; GSTNo and Type are
        /// shown to the user as GSTIN and Error Message.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            int i = 0;
            base.SetColumnList(ReportFlag);

            AddStringColumn("Party", "Party", 50, true, true, i++, 'x', false);
            AddStringColumn("Alias", "Alias", 50, true, true, i++, 'x', false);
            AddStringColumn("Station", "Station", 50, true, true, i++, 'x', false);
            AddStringColumn("GSTNo", "GSTIN", 50, true, true, i++, 'x', false);
            AddStringColumn("Type", "Error Message", 50, true, true, i++, 'x', false);
        }

        /// <summary>
        /// Returns a DataSet with one table. A record with a blank or whitespace-only GSTNo never
        /// appears, and any record appears at most once, because only its first failing check is
        /// reported.
        /// </summary>
        public DataSet blViewData()
        {
            DataSet ds = new DataSet();
            DataTable dtb = new DataTable();
            string str = "";
            // All three helpers share this report's connection string, system definition and
            // return types.
            BL.CommonUI.blCustomer obj1 = new BL.CommonUI.blCustomer(ConnectionString, objSystemDef, objReturnTypes);
            BL.CommonUI.blVendorMaster obj2 = new BL.CommonUI.blVendorMaster(ConnectionString, objSystemDef, objReturnTypes);
            BL.Account.blLedgerAccount obj3 = new BL.Account.blLedgerAccount(ConnectionString, objSystemDef, objReturnTypes);
            // Only the first table of each result is read below, so each call must return at least
            // one table for the loops to run.
            DataSet dsC = obj1.blGetAllCustomer();
            DataSet dsV = obj2.blGetAllVendor();
            DataSet dsAcc = obj3.blGetAllLedger();
            // The columns are created without a type and therefore default to string.
            dtb.Columns.AddRange(new DataColumn[] {
                new DataColumn("Party"),
                new DataColumn("Alias"),
                new DataColumn("Station"),
                new DataColumn("GSTNo"),
                new DataColumn("Type")
            });
            foreach (DataRow dr in dsC.Tables[0].Rows)
            {
                // The check works on the trimmed value, but the output row copies the untrimmed
                // GSTNo.
                string GST = GeneralClass.BrironexConvert.ToString(dr["GSTNo"]).Trim();
                bool Valid = true;
                if (!string.IsNullOrWhiteSpace(GST))
                {
                    // The checks run in order and stop at the first failure. For example, "AB1234"
                    // fails here on its letters before its length of 6 is looked at, while "27AB"
                    // passes this test and then fails on length. A value of two characters or
                    // fewer skips this test and always fails the length check. ValidateGSTIN is
                    // reached only for 15-character values with a digit prefix.
                    if (GST.Length > 2 && !SystemClass.General.IsDigit(GST.Substring(0, 2)))
                    {
                        Valid = false;
                        str = "Invalid GSTIN/UIN of Customer, First two characters must be state code " ;
                    }
                    else if(GST.Length != 15) {
                        Valid = false;
                        str = "Invalid GSTIN/UIN of Customer, Length must be 15 characters " ;
                    }
                    else if (!SystemClass.General.ValidateGSTIN(GST, objSystemDef))
                    {
                        Valid = false;
                        str = "Invalid GSTIN/UIN of Customer";
                    }
                    // str is shared across all three loops, but it is overwritten in whichever
                    // branch cleared Valid, so a row never carries an earlier record's message.
                    if (Valid == false)
                    {
                        DataRow r = dtb.NewRow();
                        r["Party"] = GeneralClass.BrironexConvert.ToString(dr["Party"]);
                        r["Alias"] = GeneralClass.BrironexConvert.ToString(dr["Alias"]);
                        r["Station"] = GeneralClass.BrironexConvert.ToString(dr["Station"]);
                        r["GSTNo"] = GeneralClass.BrironexConvert.ToString(dr["GSTNo"]);
                        r["Type"] = str;
                        dtb.Rows.Add(r);
                    }
                }
            }
            // Vendors go through the same checks, with "Vendor" in the messages.
            foreach (DataRow dr in dsV.Tables[0].Rows)
            {
                string GST = GeneralClass.BrironexConvert.ToString(dr["GSTNo"]).Trim();
                bool Valid = true;
                if (!string.IsNullOrWhiteSpace(GST))
                {
                    if (GST.Length > 2 && !SystemClass.General.IsDigit(GST.Substring(0, 2)))
                    {
                        Valid = false;
                        str = "Invalid GSTIN/UIN of Vendor, First two characters must be state code ";
                    }
                    else if (GST.Length != 15)
                    {
                        Valid = false;
                        str = "Invalid GSTIN/UIN of Vendor, Length must be 15 characters ";
                    }
                    else if (!SystemClass.General.ValidateGSTIN(GST, objSystemDef))
                    {
                        Valid = false;
                        str = "Invalid GSTIN/UIN of Vendor";
                    }
                    if (Valid == false)
                    {
                        DataRow r = dtb.NewRow();
                        r["Party"] = GeneralClass.BrironexConvert.ToString(dr["Party"]);
                        r["Alias"] = GeneralClass.BrironexConvert.ToString(dr["Alias"]);
                        r["Station"] = GeneralClass.BrironexConvert.ToString(dr["Station"]);
                        r["GSTNo"] = GeneralClass.BrironexConvert.ToString(dr["GSTNo"]);
                        r["Type"] = str;
                        dtb.Rows.Add(r);
                    }
                }
            }
            // Ledger accounts are checked last, with the same three steps and "Account" in the
            // messages.
            foreach (DataRow dr in dsAcc.Tables[0].Rows)
            {
                string GST = GeneralClass.BrironexConvert.ToString(dr["GSTNo"]).Trim();
                bool Valid = true;
                if (!string.IsNullOrWhiteSpace(GST))
                {
                    if (GST.Length > 2 && !SystemClass.General.IsDigit(GST.Substring(0, 2)))
                    {
                        Valid = false;
                        str = "Invalid GSTIN/UIN of Account, First two characters must be state code ";
                    }
                    else if (GST.Length != 15)
                    {
                        Valid = false;
                        str = "Invalid GSTIN/UIN of Account, Length must be 15 characters ";
                    }
                    else if (!SystemClass.General.ValidateGSTIN(GST, objSystemDef))
                    {
                        Valid = false;
                        str = "Invalid GSTIN/UIN of Account";
                    }
                    if (Valid == false)
                    {
                        DataRow r = dtb.NewRow();
                        // Ledger rows hold their name in an Account column, which is copied into
                        // Party so all three sources share one layout.
                        r["Party"] = GeneralClass.BrironexConvert.ToString(dr["Account"]);
                        r["Alias"] = GeneralClass.BrironexConvert.ToString(dr["Alias"]);
                        r["Station"] = GeneralClass.BrironexConvert.ToString(dr["Station"]);
                        r["GSTNo"] = GeneralClass.BrironexConvert.ToString(dr["GSTNo"]);
                        r["Type"] = str;
                        dtb.Rows.Add(r);
                    }
                }
            }
            // Rows appear in source order: customers, then vendors, then accounts, each in the
            // order its data set returned them.
            ds.Tables.Add(dtb);
            return ds;
        }

    }
}
