/*
 * Fetches the customer-wise sales transaction report and describes its grid columns and filter
 * controls. Both constructors fix the stored procedure name. blViewData sends twenty-seven name
 * and value pairs through blGetReportData, then runs SetBHCRAttrColumn on the returned set.
 * SetColumnList reads a layout code that may carry a ":GroupBy:" suffix naming a grouping field.
 * In order, it adds group columns, layout-specific detail, month or date columns, contact columns
 * and amount columns, all numbered from one running counter. SetParamList adds the filter controls
 * for a given tab and records the parameter count and the order-by position.
 */
using System;
using System.Data;

using SystemClass;
using GeneralClass;

namespace BL.Reports
{
    class blSalesTransaction : blReports
    {
        #region CRUDs
        /// <summary>
        /// Both constructors assign the same procedure, so blViewData fetches from it whichever
        /// constructor built the instance.
        /// </summary>
        public blSalesTransaction() : base()
        {
            GetDataSP = "uspCustomerWiseTrnSalesReport";
        }

        public blSalesTransaction(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "uspCustomerWiseTrnSalesReport";
        }

        /// <summary>
        /// Values pass through unchanged: RptType, Tran and OrderBy are not checked here, and
        /// ColSeriesInv defaults to false when omitted.
        /// </summary>
        public DataSet blViewData(DateTime fromDate, DateTime toDate, char RptType, string Tran, DataTable PartyFilter, bool DeductRtn, DataTable SalesPersonFilter, DataTable SeriesFilter, string OrderBy, DataTable InvAttrFilter, string ColumnString,
                                  Int64 FKRegionID, Int64 FKAreaID, Int64 FKLocalityID, Int64 FKPartyID, Int64 FKReferByZoneID, Int64 FKReferByRegionID, Int64 FKReferByAreaID, Int64 FKReferByLocalityID, Int64 FKSalesPersonID, Int64 FKReferByID, Int64 FKPostingID, Int64 FKCountryID, Int64 FKStateID, Int64 FKDistrictID, Int64 FKStationID, bool ColSeriesInv = false)
        {
            DataSet DS = new DataSet();

            // The two arrays pair by index, twenty-seven entries each. OrderBy goes out under the
            // name OrderByCol, and InvAttrFilter is the last pair even though it is tenth in the
            // method's signature. A new parameter must take the same index in both arrays.
            string[] strPara = { "FromDate", "ToDate", "RptType", "Tran", "PartyFilter", "DeductRtn", "SalesPersonFilter", "SeriesFilter", "OrderByCol", "ColumnString",
                "FKRegionID", "FKAreaID", "FKLocalityID",
                "FKPartyID", "FKReferByZoneID", "FKReferByRegionID", "FKReferByAreaID", "FKReferByLocalityID", "FKSalesPersonID", "FKReferByID", "FKPostingID", "FKCountryID", "FKStateID", "FKDistrictID", "FKStationID", "ColSeriesInv","InvAttrFilter"
            };
            object[] objValue = { fromDate, toDate, RptType, Tran, PartyFilter, DeductRtn, SalesPersonFilter, SeriesFilter, OrderBy, ColumnString,
                FKRegionID, FKAreaID, FKLocalityID, FKPartyID, FKReferByZoneID, FKReferByRegionID, FKReferByAreaID, FKReferByLocalityID, FKSalesPersonID, FKReferByID, FKPostingID, FKCountryID, FKStateID, FKDistrictID, FKStationID, ColSeriesInv, 
                InvAttrFilter
            };

            // SetBHCRAttrColumn runs on the fetched set before it is returned, so callers receive
            // the set after that step.
            DS = blGetReportData(strPara, objValue);
            SetBHCRAttrColumn(DS);

            return DS;
        }

        #endregion CRUDs

        // *************************  Methods for Setting Column List, Param List and Other Attribs  **********************

        #region Methods

        #region override methods

        public override void SetColumnList(string ReportFlag)
        {
            // i is the single running position counter for every branch below, so columns stay
            // numbered consecutively whichever groups are added.
            int i = 0;
            // The base receives the whole flag, before the ":GroupBy:" part is cut off below.
            base.SetColumnList(ReportFlag);

            string strReportFlag = "";
            // Splits a grouped flag at its nine-character marker. Example: in "LO:GroupBy:Area"
            // the marker starts at index 2, so strReportFlag becomes "Area" from index 11 and
            // ReportFlag becomes "LO".
            if (ReportFlag.Contains(":GroupBy:"))
            {
                strReportFlag = ReportFlag.Substring(ReportFlag.IndexOf(":GroupBy:") + 9);
                ReportFlag = ReportFlag.Substring(0, ReportFlag.IndexOf(":GroupBy:"));
            }

            // A grouped report leads with its grouping field. Most fields add an ID column and a
            // name column, month and date grouping add a single column, and a field not listed
            // here adds nothing.
            if (strReportFlag != "")
            {
                if (strReportFlag == "Region")
                {
                    AddIDColumn("FKRegionID", "FKRegion id", 10, true, false, i++, true);
                    AddStringColumn("Region", "Region", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "Area")
                {
                    AddIDColumn("FKAreaID", "FKArea id", 10, true, false, i++, true);
                    AddStringColumn("Area", "Area", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "CustomerCategory")
                {
                    AddIDColumn("FKCustCatgID", "FKCustCatg id", 10, true, false, i++, true);
                    AddStringColumn("CustomerCategory", "Customer Category", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "Locality")
                {
                    AddIDColumn("FKLocalityID", "FKLocality id", 10, true, false, i++, true);
                    AddStringColumn("Locality", "Locality", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "Customer")
                {
                    AddIDColumn("FKCustomerID", "FKCustomer id", 10, true, false, i++, true);
                    AddStringColumn("Customer", "Customer", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "Vendor")
                {
                    AddIDColumn("FKVendorID", "FKVendor id", 10, true, false, i++, true);
                    AddStringColumn("Vendor", "Vendor", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "Account")
                {
                    AddIDColumn("FKPostaccID", "FKPostacc id", 10, true, false, i++, true);
                    AddStringColumn("Account", "Account", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "ReferByZone")
                {
                    AddIDColumn("FKReferByZoneID", "FKReferByZone id", 10, true, false, i++, true);
                    AddStringColumn("ReferByZone", "ReferBy(Zone)", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "ReferByRegion")
                {
                    AddIDColumn("FKReferByRegionID", "FKReferByRegion id", 10, true, false, i++, true);
                    AddStringColumn("ReferByRegion", "ReferBy(Region)", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "ReferByArea")
                {
                    AddIDColumn("FKReferByAreaID", "FKReferByArea id", 10, true, false, i++, true);
                    AddStringColumn("ReferByArea", "ReferBy(Area)", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "ReferByLocality")
                {
                    AddIDColumn("FKReferByLocalityID", "FKReferByLocality id", 10, true, false, i++, true);
                    AddStringColumn("ReferByLocality", "ReferBy(Locality)", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "SalesPerson")
                {
                    AddIDColumn("FKSalesPerID", "FKSalesPerson id", 10, true, false, i++, true);
                    AddStringColumn("SalesPerson", "Sales Person", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "ReferBy")
                {
                    AddIDColumn("FKReferByID", "FKReferBy id", 10, true, false, i++, true);
                    AddStringColumn("ReferBy", "ReferBy", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "Station")
                {
                    AddIDColumn("FKStationID", "FKStation id", 10, true, false, i++, true);
                    AddStringColumn("Station", "Station", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "District")
                {
                    AddIDColumn("FKDistrictID", "FKDistrict id", 10, true, false, i++, true);
                    AddStringColumn("District", "District", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "State")
                {
                    AddIDColumn("FKStateID", "FKState id", 10, true, false, i++, true);
                    AddStringColumn("State", "State", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "Country")
                {
                    AddIDColumn("FKCountryID", "FKCountry id", 10, true, false, i++, true);
                    AddStringColumn("Country", "Country", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "EntryDateYearID,EntryDateMonthID")
                {
                    AddStringColumn("Month", "Month", 30, true, false, i++, 'x', true);
                }
                else if (strReportFlag == "EntryDate")
                {
                    AddDateColumn("EntryDate", "EntryDate", 18, true, false, i++, 'x', true);
                }
            }

            // The party, detail and contact columns belong only to ungrouped reports. A grouped
            // report moves straight from its group columns to the amount columns.
            if (strReportFlag == "")
            {
                AddStringColumn("Party", "Customer", 30, true, true, i++, System.DBNull.Value, false);
                // L and LO share the transaction-level detail columns in this block.
                if ((ReportFlag == "L") || (ReportFlag == "LO"))
                {
                    AddStringColumn("TranName", "TranName", 12, false, false, i++, System.DBNull.Value, false);
                    AddStringColumn("TranAlias", "TranAlias", 12, false, false, i++, System.DBNull.Value, true);
                    AddStringColumn("EntryNo", "EntryNo", 12, true, true, i++, 'x', false);
                    AddDateColumn("EntryDate", "EntryDate", 12, false, false, i++, System.DBNull.Value, false);
                    if (ReportFlag == "LO")
                    {
                        // Only the LO layout carries the receipt number and amount. They sit
                        // between EntryDate and EntryDay, which shifts the position of every later
                        // column by two.
                        AddStringColumn("AdvRcptNo", "Receipt No", 12, false, false, i++,'x', true);
                        AddAmountColumn("AdvRcptAmt", "Advance Receipt Amt", 20, false, true, i++, false, false, 'y', false);
                    }
                    AddStringColumn("EntryDay", "EntryDay", 12, true, true, i++, System.DBNull.Value, false);
                    AddStringColumn("Quarter", "Quarter", 12, false, false, i++, System.DBNull.Value, false);
                    AddStringColumn("EntryTime", "EntryTime", 12, false, false, i++, System.DBNull.Value, false);
                    AddStringColumn("Month", "Month", 12, false, false, i++, System.DBNull.Value, false);
                    // Year is declared through the general AddColumn with type int rather than a
                    // typed helper, as NoOfCases is below.
                    AddColumn("Year", "Year", 12, false, false, System.DBNull.Value, typeof(int), i++, false, false, System.DBNull.Value, false);
                    AddStringColumn("Week", "Week", 12, true, true, i++, System.DBNull.Value, false);
                    AddIDColumn("FKSalesPerID", "FKSalesPerID", 10, false, false, i++, false);


                    AddIDColumn("ID", "ID", 10, false, false, i++, true);
                    AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, i++, true);
                    AddStringColumn("Remarks", "Remarks", 15, false, false, i++, System.DBNull.Value, false);

                    AddStringColumn("GRNo", "GRNo", 12, true, true, i++, System.DBNull.Value, false);
                    AddDateColumn("GRDate", "GRDate", 12, true, true, i++, DBNull.Value, false);
                    AddStringColumn("LRNo", "LRNo", 12, true, true, i++, System.DBNull.Value, false);
                    AddDateColumn("LRDate", "LRDate", 12, true, true, i++, DBNull.Value, false);
                    AddStringColumn("UserName", "UserName", 12, true, true, i++, DBNull.Value, false);
                    AddStringColumn("CreatedBy", "Created By", 30, false, false, i++, DBNull.Value, false);
                    AddStringColumn("Carrier", "Carrier", 30, true, true, i++, System.DBNull.Value, false);
                    AddStringColumn("PermitNo", "PermitNo", 12, true, true, i++, System.DBNull.Value, false);
                    AddColumn("NoOfCases", "No. Of Cases", 12, false, false, System.DBNull.Value, typeof(int), i++, false, false, System.DBNull.Value, false);
                    AddStringColumn("Location", "Location", 12, true, true, i++, System.DBNull.Value, false);

                    AddStringColumn("Branch", "Branch", 12, false, false, i++, System.DBNull.Value, false);
                    AddStringColumn("BranchAlias", "BranchAlias", 10, false, false, i++, System.DBNull.Value, false);
                    AddAmountColumn("MRPValue", "MRPValue", 20, false, false, i++, false, false, 'y', false);
                    AddStringColumn("GSTNo", "GST No", 30, false, false, i++, System.DBNull.Value, false);
                    AddDateColumn("GSTDate", "GST Date", 12, false, false, i++, DBNull.Value, false);
                    AddStringColumn("GSTRefNo", "GSTRefNo", 30, false, false, i++, DBNull.Value, false);
                    AddDateColumn("DeliveryDate", "DeliveryDate", 12, false, false, i++, DBNull.Value, false);
                    AddStringColumn("ReferBy", "ReferBy", 30, false, false, i++, System.DBNull.Value, false);
                    AddIDColumn("FKSalesPerID", "FKSalesPerID", 10, false, false, i++, false);
                    AddStringColumn("CustomerReferBy", "CustomerReferBy", 30, false, false, i++, System.DBNull.Value, false);
                    AddStringColumn("ReferBy(Locality)", "ReferBy(Locality)", 30, false, false, i++, System.DBNull.Value, false);
                    AddStringColumn("ReferBy(Area)", "ReferBy(Area)", 30, false, false, i++, System.DBNull.Value, false);
                    AddStringColumn("ReferBy(Region)", "ReferBy(Region)", 30, false, false, i++, System.DBNull.Value, false);
                    AddStringColumn("ReferBy(Zone)", "ReferBy(Zone)", 30, false, false, i++, System.DBNull.Value, false);
                }
                // M and MO show month-level columns, keeping the numeric year and month IDs beside
                // the month name.
                if (ReportFlag == "M" || ReportFlag == "MO")
                {
                    AddColumn("EntryDateYearID", "EntryDateYearID", 15, false, false, DBNull.Value, typeof(int), i++, false, false, DBNull.Value, false);
                    AddColumn("EntryDateMonthID", "EntryDateMonthID", 15, false, false, DBNull.Value, typeof(int), i++, false, false, DBNull.Value, false);
                    AddStringColumn("Month", "Month", 12, true, true, i++, System.DBNull.Value, false);
                    AddStringColumn("Quarter", "Quarter", 12, false, false, i++, System.DBNull.Value, false);
                }

                // D and DO add day-level columns. A flag outside L, LO, M, MO, D and DO, such as S
                // or SO, gets none of these three blocks, only the party, contact and amount
                // columns.
                if ((ReportFlag == "D") || (ReportFlag == "DO"))
                {
                    AddDateColumn("EntryDate", "EntryDate", 18, true, true, i++, System.DBNull.Value, false);
                    AddStringColumn("EntryDay", "EntryDay", 30, true, true, i++, System.DBNull.Value, false);
                    AddStringColumn("Week", "Week", 30, true, true, i++, System.DBNull.Value, false);
                    AddStringColumn("Quarter", "Quarter", 30, false, false, i++, System.DBNull.Value, false);
                }

                // Contact, licence and location columns follow for every ungrouped layout,
                // whatever the flag.
                AddStringColumn("Alias", "Alias", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Address", "Address", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Phone", "Phone", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Mobile", "Mobile", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Fax", "Fax", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Email", "Email", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Website", "Website", 30, false, false, i++, DBNull.Value, false);
                AddDateColumn("DOB", "DOB", 18, false, false, i++, DBNull.Value, false);
                AddDateColumn("DOW", "DOW", 18, false, false, i++, DBNull.Value, false);
                AddStringColumn("TinNo", "TinNo", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Licence2", "Licence2", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Licence3", "Licence3", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Licence4", "Licence4", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Licence5", "Licence5", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("CustCarrier", "Carrier(Customer)", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Account", "Account", 30, false, false, i++, DBNull.Value, false);
                AddStringColumn("Station", "Station", 30, false, false, i++, 'x', false);
                AddStringColumn("Zone", "Zone", 30, false, false, i++, 'x', false);
                AddStringColumn("Region", "Region", 30, false, false, i++, 'x', false);
                AddStringColumn("Area", "Area", 30, false, false, i++, 'x', false);
                AddStringColumn("Locality", "Locality", 30, false, false, i++, 'x', false);
                AddStringColumn("Country", "Country", 30, false, false, i++, 'x', false);
                AddStringColumn("State", "State", 30, false, false, i++, 'x', false);
                AddStringColumn("District", "District", 30, false, false, i++, 'x', false);
                AddStringColumn("SalesPerson", "SalesPerson", 30, false, false, i++, 'x', false);
                AddIDColumn("FKCustomerID", "FKCustomerID", 10, false, false, i++, false);
            }
            // The amount columns are added for every layout, grouped or not. For a grouped report
            // ReportFlag is the part before the marker, so "LO:GroupBy:Area" still gets the LO
            // variants below.
            AddAmountColumn("Prod Value", "Prod Value", 18, false, false, i++, true, true, 'y', false);
            AddAmountColumn("Billing Head", "Billing Head", 18, false, false, i++, true, true, 'y', false);
            AddAmountColumn("Gross Amt", "Gross Amt", 18, false, false, i++, true, true, 'y', false);
            AddAmountColumn("Sch Disc", "Sch Disc", 18, false, false, i++, true, true, 'y', false);
            AddAmountColumn("TradeDisc", "TradeDisc", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("Lot Disc", "Lot Disc", 18, false, false, i++, true, true, 'y', false);
            AddAmountColumn("Tax Amt", "Tax Amt", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("Total Amt", "Total Amt", 18, false, false, i++, true, true, 'y', false);
            // There are three cases. The LO, DO and MO flags add four cash discount and adjustment
            // columns, SO adds none of them, and any other flag adds those four plus Other Adj and
            // Round Off. Example: "S" gets six columns here and "SO" gets none.
            if (ReportFlag == "LO" || ReportFlag == "DO"|| ReportFlag == "MO")
            {
                AddAmountColumn("Cash Disc", "Cash Disc Amt", 25, false, false, i++, false, false, 'y', false);
                AddAmountColumn("Adj Amt", "Adj Amt", 18, false, false, i++, false, false, 'y', false);
                AddAmountColumn("CashDisc", "CashDisc", 18, false, false, i++, false, false, 'y', false);
                AddStringColumn("CashDiscType", "CashDiscType", 20, false, false, i++, System.DBNull.Value, false);
            }
            else if (ReportFlag != "SO")
            {
                // In these layouts Cash Disc and Adj Amt pass true in all four boolean arguments,
                // where the LO, DO and MO versions above pass false.
                AddAmountColumn("Cash Disc", "Cash Disc Amt", 25, true, true, i++, true, true, 'y', false);
                AddAmountColumn("Adj Amt", "Adj Amt", 18, true, true, i++, true, true, 'y', false);
                AddAmountColumn("CashDisc", "CashDisc", 18, false, false, i++, false, false, 'y', false);
                AddStringColumn("CashDiscType", "CashDiscType", 20, false, false, i++, System.DBNull.Value, false);
                AddAmountColumn("Other Adj", "Other Adj", 18, false, false, i++, true, true, 'y', false);
                AddAmountColumn("Round Off", "Round Off", 18, false, false, i++, true, true, 'y', false);
            }
            // Freight and net amounts appear in every layout, after whichever cash discount
            // columns were added.
            AddAmountColumn("Freight Amt", "Freight Amt", 18, false, false, i++, true, true, 'y', false);

            AddAmountColumn("Net Amt", "Net Amt", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("Net Amt-Tax Amt", "Net Amt-Tax Amt", 18, true, true, i++, true, true, 'y', false);
            AddAmountColumn("Cash Amt", "Cash Amt", 18, false, false, i++, true, true, 'y', false);
            // Credit Amt is added in every layout. The LO, MO and DO flags pass false in the four
            // boolean arguments that the other layouts set to true.
            if ((ReportFlag == "LO") || (ReportFlag == "MO") || (ReportFlag == "DO"))
            {
                AddAmountColumn("Credit Amt", "Credit Amt", 18, false, false, i++, false, false, 'y', false);
            }
            else
            {
                AddAmountColumn("Credit Amt", "Credit Amt", 18, true, true, i++, true, true, 'y', false);
            }
            AddAmountColumn("Cheque Amt", "Cheque Amt", 18, false, false, i++, true, true, 'y', false);
            AddAmountColumn("Credit Card Amt", "Credit Card Amt", 18, false, false, i++, true, true, 'y', false);
            AddAmountColumn("Received Amt", "Received Amt", 18, false, false, i++, true, true, 'y', false);
            // The two AddMultiColumn entries close every layout, grouped or not.
            AddMultiColumn("CreditCardDetail", "Credit Card Detail", 25, false, false, i++, false, false, false);
            AddMultiColumn("BillingHeadDetail", "Billing Head Detail", 25, false, false, i++, false, false,false);


        }

        /// <summary>
        /// Here ReportFlag is passed as each parameter's tab argument and compared with tab names,
        /// so in this method it holds a tab name such as "rtabArea" rather than a layout code.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);

            // Every parameter here goes on the tab named by ReportFlag, after the base list has
            // been added.
            AddParam("DateRange", "DateRange", typeof(System.DateTime), ReportFlag, "", 1, 0, "", 0, 0, true, null, 0);
            AddParam("ReportType", "cboReportType", typeof(char), ReportFlag, "rgb1", 2, 2, "Report Type", 100, 100, true, "S", 1);
            AddParam("TranType", "cboTranTypeSales", typeof(string), ReportFlag, "rgb1", 3, 3, "Transaction", 100, 100, true, "SINV", 0);
            AddParam("Customer", "btnCustomerFilter", typeof(string), ReportFlag, "rgb2", 4, 4, "Customer", 100, 100, true, null, 2);
            AddParam("SalesPerson", "btnSalesPersonFilter", typeof(string), ReportFlag, "rgb2", 5, 6, "Sales Person", 100, 100, true, null, 0);
            AddParam("Series", "btnSeriesFilter", typeof(string), ReportFlag, "rgb2", 6, 7, "Series", 100, 100, true, null, 0);
            AddParam("btnInvProdAttribute", "btnInvProdAttribute", typeof(string), ReportFlag, "rgb3", 3, 9, "Invoice Attribute", 0, 100, true, null, 3);

            // Area and Station are each added only on their own tab and take the same numbers, 7
            // and 8, so at most one of them appears in a list.
            if (ReportFlag == "rtabArea")
            {
                AddParam("Area", "rgbAreaWp", typeof(string), ReportFlag, "", 7, 8, "Area", 100, 100, true, null, 4);
            }
            if (ReportFlag == "rtabStation")
            {
                AddParam("Station", "rgbStationWp", typeof(string), ReportFlag, "", 7, 8, "Station", 100, 100, true, null, 4);
            }

            // ParamCount is 10 whichever tab was given. OrderByStrPos 8 matches the zero-based
            // index of "OrderByCol" in blViewData's strPara array.
            ParamCount = 10;
            OrderByStrPos = 8;
        }
        #endregion override methods

        #endregion Methods
    }
}
