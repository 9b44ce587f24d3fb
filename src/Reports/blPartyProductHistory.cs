/*
 * Builds a party and product transaction history report for either customers or vendors.
 * blViewData chooses a stored procedure from the first letter of the transaction alias. It then
 * hands parallel name and value arrays to the inherited blGetReportData. SetColumnList lays out
 * the grid columns from a combined flag of the form "<view>:RptType:<S or P>", and SetParamList
 * adds the Order, Invoice and Return checkboxes plus two "All" checkboxes for the combined views.
 * Both overrides call their base version first and then append columns or parameters in sequence.
 */
using SystemClass;
using System;
using System.Data;


namespace BL.Reports
{
    /// <summary>
    /// Serves both the sales side (customer history) and the purchase side (vendor history), so the
    /// procedure name and the column set are decided per call rather than fixed in the constructor.
    /// </summary>
    class blPartyProductHistory : blReports
    {
        /// <summary>
        /// GetDataSP starts empty because no procedure is known until blViewData sees the
        /// transaction alias.
        /// </summary>
        public blPartyProductHistory() : base()
        {
            GetDataSP = "";
        }
        public blPartyProductHistory(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            GetDataSP = "";
        }
        #region Functions
        /// <summary>
        /// Returns the report rows for one party and product, with the three flags choosing which
        /// document kinds are included. PartyText is forwarded only on the customer path.
        /// </summary>
        public DataSet blViewData(string TranAlias, Int64 PartyID, Int64 ProdID, bool InclOrder, bool InclInvoice, bool InclReturn, string PartyText = "")
        {
            DataSet _DS = new DataSet();
            // StartsWith here is case-sensitive, so an alias such as "s..." matches neither
            // branch. A null TranAlias throws before any query runs.
            if (TranAlias.StartsWith("S"))
            {
                // Names and values are paired by index, so both arrays must keep the same length
                // and order. The customer call has seven entries, and the party id goes out under
                // the name "CustomerID".
                string[] ParamName = { "CustomerID", "ProdID", "InclOrder", "InclInvoice", "InclReturn", "FKUserID", "PartyText" };
                // FKUserID comes from the session's objSystemDef, not from the caller.
                Object[] ParamValue = { PartyID, ProdID, InclOrder, InclInvoice, InclReturn, objSystemDef.UserID, PartyText };
                // GetDataSP is set just before the call, which receives only names and values, so
                // the procedure chosen here is the one in place when the call runs.
                GetDataSP = "uspCustomerHistory";
                _DS = blGetReportData(ParamName, ParamValue);
            }
            else if (TranAlias.StartsWith("P"))
            {
                // The vendor call has six entries with no PartyText, and the same party id is sent
                // as "VendorID".
                string[] ParamName = { "VendorID", "ProdID", "InclOrder", "InclInvoice", "InclReturn", "FKUserID" };
                Object[] ParamValue = { PartyID, ProdID, InclOrder, InclInvoice, InclReturn, objSystemDef.UserID };
                GetDataSP = "uspVendorHistory";
                _DS = blGetReportData(ParamName, ParamValue);
            }

            // When the alias starts with neither "S" nor "P", this is the empty DataSet created
            // above, with no tables.
            return _DS;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Expects a flag like "CH:RptType:S". The part before the marker picks which of
        /// Customer/Vendor and Product are shown, and the part after it picks the sales or purchase
        /// layout.
        /// </summary>
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            // ColSeq gives each column the next position. Every column that is added, hidden or
            // not, moves the later ones down by one.
            int ColSeq = 0;
            // If ":RptType:" is missing, IndexOf returns -1 and Substring(0, -1) throws
            // ArgumentOutOfRangeException.
            string str = ReportFlag.Substring(0, ReportFlag.IndexOf(":RptType:"));
            // Adding 9 skips the nine characters of ":RptType:". For "CPH:RptType:S", str becomes
            // "CPH" and Types becomes "S".
            string Types = ReportFlag.Substring(ReportFlag.IndexOf(":RptType:") + 9);
            // A type other than "S" or "P" adds no report columns, and only the two ID columns at
            // the end are added, at positions 0 and 1.
            if (Types == "S")
            {
                AddDateColumn("EntryDate", "EntryDate", 10, true, true, ColSeq++, DBNull.Value, false);
                AddStringColumn("Transaction", "Transaction", 12, true, true, ColSeq++, DBNull.Value, false);
                AddStringColumn("Entry No", "Entry No", 10, true, true, ColSeq++, DBNull.Value, false);
                // CH hides the customer and shows the product, CPH hides both, and PH shows the
                // customer and hides the product. Any other view adds neither column, so Batch
                // would take position 3 instead of 5.
                if (str == "CH")
                {
                    AddStringColumn("Customer Name", "Customer Name", 12, false, false, ColSeq++, DBNull.Value, false);
                    AddStringColumn("Product", "Product", 12, true, true, ColSeq++, DBNull.Value, false);
                }
                else if (str == "CPH")
                {
                    AddStringColumn("Customer Name", "Customer Name", 12, false, false, ColSeq++, DBNull.Value, false);
                    AddStringColumn("Product", "Product", 12, false, false, ColSeq++, DBNull.Value, false);
                }
                else if (str == "PH")
                {
                    AddStringColumn("Customer Name", "Customer Name", 12, true, true, ColSeq++, DBNull.Value, false);
                    AddStringColumn("Product", "Product", 12, false, false, ColSeq++, DBNull.Value, false);
                }
                AddStringColumn("Batch", "Batch", 8, true, true, ColSeq++, DBNull.Value, false);
                // Whether the expiry date is shown follows the system setting ProdExpiryDt, not
                // the view.
                AddDateColumn("ExpiryDate", "Expiry Date", 10, objSystemDef.ProdExpiryDt, objSystemDef.ProdExpiryDt, ColSeq++, DBNull.Value, false);
                AddStringColumn("Color", "Color", 8, true, true, ColSeq++, DBNull.Value, false);
                AddAmountColumn("MRP", "MRP", 8, true, true, ColSeq++, false, false, 'y', false);
                AddAmountColumn("Sale Rate", "Sale Rate", 10, true, true, ColSeq++, false, false, 'y', false);
                AddStringColumn("Unit", "Unit", 7, true, true, ColSeq++, DBNull.Value, false);
                AddQtyColumn("Qty", "Qty", 7, true, true, ColSeq++, false, false, 'y', false);
                AddStringColumn("Qty Unit", "Qty Unit", 8, true, true, ColSeq++, DBNull.Value, false);
                AddQtyColumn("FreeQty", "FreeQty", 8, true, true, ColSeq++, false, false, 'y', false);
                AddStringColumn("Free Qty Unit", "Free Qty Unit", 12, true, true, ColSeq++, DBNull.Value, false);
                AddQtyColumn("ReturnQty", "Return Qty", 12, true, true, ColSeq++, false, false, 'y', false);
                AddAmountColumn("Trade Disc.", "Trade Disc.", 10, true, true, ColSeq++, false, false, 'y', false);
                // In the CH view the scheme and lot discount columns are added with both flags
                // false. Every other view, including CPH and PH, sets them true.
                if (str == "CH")
                {
                    AddAmountColumn("Scheme Disc.", "Scheme Disc.", 12, false, false, ColSeq++, false, false, 'y', false);
                    AddAmountColumn("Lot Disc.", "Lot Disc.", 10, false, false, ColSeq++, false, false, 'y', false);
                }
                else
                {
                    AddAmountColumn("Scheme Disc.", "Scheme Disc.", 12, true, true, ColSeq++, false, false, 'y', false);
                    AddAmountColumn("Lot Disc.", "Lot Disc.", 10, true, true, ColSeq++, false, false, 'y', false);
                }
                // Excise Rate is always added with both flags false on the sales side.
                AddAmountColumn("Excise Rate", "Excise Rate", 10, false, false, ColSeq++, false, false, 'y', false);
                AddAmountColumn("Scheme Charged", "Scheme Charged", 16, true, true, ColSeq++, false, false, 'y', false);
                AddAmountColumn("Scheme Free", "Scheme Free", 12, true, true, ColSeq++, false, false, 'y', false);
                AddAmountColumn("Amount", "Amount", 10, true, true, ColSeq++, false, false, 'y', false);
                AddStringColumn("Tax Code", "Tax Code", 10, true, true, ColSeq++, DBNull.Value, false);
                AddStringColumn("Series", "Series", 8, true, true, ColSeq++, DBNull.Value, false);
                // EntryNo is added as a long column alongside the display column "Entry No". The
                // two names differ only by the space.
                AddColumn("EntryNo", "EntryNo", 8, false, false, DBNull.Value, typeof(long), ColSeq++, false, false, DBNull.Value, false);
                AddAmountColumn("DistributionRate", "DistributionRate", 10, false, false, ColSeq++, false, false, 'y', false);
                AddAmountColumn("TradeRate", "TradeRate", 10, false, false, ColSeq++, false, false, 'y', false);
            }
            else if (Types == "P")
            {
                // The purchase layout puts Entry No before Transaction (the sales layout has them
                // the other way round) and adds reference number and date.
                AddDateColumn("EntryDate", "EntryDate", 10, true, true, ColSeq++, DBNull.Value, false);
                AddStringColumn("Entry No", "Entry No", 10, true, true, ColSeq++, DBNull.Value, false);
                AddStringColumn("Transaction", "Transaction", 12, true, true, ColSeq++, DBNull.Value, false);
                AddStringColumn("Ref. No.", "Ref. No.", 8, true, true, ColSeq++, DBNull.Value, false);
                AddDateColumn("Ref. Date", "Ref. Date", 10, true, true, ColSeq++, DBNull.Value, false);
                // Mirrors the sales views: VH hides the vendor, VPH hides vendor and product, and
                // PH hides the product.
                if (str == "VH")
                {
                    AddStringColumn("Vendor Name", "Vendor Name", 12, false, false, ColSeq++, DBNull.Value, false);
                    AddStringColumn("Product", "Product", 15, true, true, ColSeq++, DBNull.Value, false);
                }
                else if (str == "VPH")
                {
                    AddStringColumn("Vendor Name", "Vendor Name", 12, false, false, ColSeq++, DBNull.Value, false);
                    AddStringColumn("Product", "Product", 15, false, false, ColSeq++, DBNull.Value, false);
                }
                else if (str == "PH")
                {
                    AddStringColumn("Vendor Name", "Vendor Name", 12, true, true, ColSeq++, DBNull.Value, false);
                    AddStringColumn("Product", "Product", 15, false, false, ColSeq++, DBNull.Value, false);
                }
                AddStringColumn("Batch", "Batch", 8, true, true, ColSeq++, DBNull.Value, false);
                AddDateColumn("ExpiryDate", "Expiry Date", 10, objSystemDef.ProdExpiryDt, objSystemDef.ProdExpiryDt, ColSeq++, DBNull.Value, false);
                AddStringColumn("Color", "Color", 8, true, true, ColSeq++, DBNull.Value, false);
                AddAmountColumn("MRP", "MRP", 8, true, true, ColSeq++, false, false, 'y', false);
                AddStringColumn("MRP Unit", "MRP Unit", 10, true, true, ColSeq++, DBNull.Value, false);
                AddAmountColumn("Purchase Rate", "Purchase Rate", 15, true, true, ColSeq++, false, false, 'y', false);
                AddStringColumn("Rate Unit", "Rate Unit", 10, true, true, ColSeq++, DBNull.Value, false);
                AddAmountColumn("Cost Rate", "Cost Rate", 10, true, true, ColSeq++, false, false, 'y', false);
                AddQtyColumn("Qty", "Qty", 7, true, true, ColSeq++, false, false, 'y', false);
                AddStringColumn("Qty Unit", "Qty Unit", 8, true, true, ColSeq++, DBNull.Value, false);
                AddQtyColumn("FreeQty", "FreeQty", 10, true, true, ColSeq++, false, false, 'y', false);
                AddStringColumn("Free Qty Unit", "Free Qty Unit", 12, true, true, ColSeq++, DBNull.Value, false);
                AddQtyColumn("ReturnQty", "Return Qty", 12, true, true, ColSeq++, false, false, 'y', false);
                // Only VH adds Scheme Disc. with both flags false.
                if (str == "VH")
                {
                    AddAmountColumn("Scheme Disc.", "Scheme Disc.", 12, false, false, ColSeq++, false, false, 'y', false);
                }
                else
                {
                    AddAmountColumn("Scheme Disc.", "Scheme Disc.", 12, true, true, ColSeq++, false, false, 'y', false);
                }
                AddAmountColumn("Trade Disc.", "Trade Disc.", 10, true, true, ColSeq++, false, false, 'y', false);
                
                // VH also sets Lot Disc. flags false. Excise Rate gets false flags in both
                // branches, so only Lot Disc. depends on the view here.
                if (str == "VH")
                {
                    AddAmountColumn("Lot Disc.", "Lot Disc.", 8, false, false, ColSeq++, false, false, 'y', false);
                    AddAmountColumn("Excise Rate", "Excise Rate", 10, false, false, ColSeq++, false, false, 'y', false);
                }
                else
                {
                    AddAmountColumn("Lot Disc.", "Lot Disc.", 8, true, true, ColSeq++, false, false, 'y', false);
                    AddAmountColumn("Excise Rate", "Excise Rate", 10, false, false, ColSeq++, false, false, 'y', false);
                }
                AddAmountColumn("Scheme Charged", "Scheme Charged", 16, true, true, ColSeq++, false, false, 'y', false);
                AddAmountColumn("Scheme Free", "Scheme Free", 12, true, true, ColSeq++, false, false, 'y', false);
                AddAmountColumn("Amount", "Amount", 10, true, true, ColSeq++, false, false, 'y', false);
                AddStringColumn("Tax Code", "Tax Code", 10, true, true, ColSeq++, DBNull.Value, false);
                // The two margin columns appear only in the purchase layout.
                AddAmountColumn("Margin(SaleRate Vs CostRate)", "Margin(SaleRate Vs CostRate)", 25, true, true, ColSeq++, false, false, 'y', false);
                AddAmountColumn("Margin(SaleRate Vs PurchaseRate)", "Margin(SaleRate Vs PurchaseRate)", 28, true, true, ColSeq++, false, false, 'y', false);
                AddStringColumn("Series", "Series", 8, true, true, ColSeq++, DBNull.Value, false);
                AddColumn("EntryNo", "EntryNo", 8, false, false, DBNull.Value, typeof(long), ColSeq++, false, false, DBNull.Value, false);
                AddAmountColumn("DistributionRate", "DistributionRate", 10, false, false, ColSeq++, false, false, 'y', false);
                AddAmountColumn("TradeRate", "TradeRate", 10, false, false, ColSeq++, false, false, 'y', false);
                AddAmountColumn("FutureScheme", "FutureScheme", 25, false, false, ColSeq++, false, false, 'y', false);
                AddAmountColumn("Sales Free Qualify Qty", "Sales Free Qualify Qty", 35, false, false, ColSeq++, false, false, 'y', false);
                AddAmountColumn("Sales Free Qty", "Sales Free Qty", 35, false, false, ColSeq++, false, false, 'y', false);
            }
            // FKSeriesID and ID are appended last in every case, after whichever layout ran, so
            // their positions depend on how many columns came before.
            AddIDColumn("FKSeriesID", "FKSeriesID", 10, false, false, ColSeq++, true);
            AddIDColumn("ID", "ID", 10, false, false, ColSeq++, true);
        }
        /// <summary>
        /// Unlike SetColumnList, this compares ReportFlag as a whole string. A value carrying the
        /// ":RptType:" suffix would match neither "CPH" nor "VPH" and would get only the three
        /// checkboxes.
        /// </summary>
        public override void SetParamList(string ReportFlag)
        {
            base.SetParamList(ReportFlag);
            // The three checkboxes sit in group rgb1 and match the InclOrder, InclInvoice and
            // InclReturn arguments of blViewData.
            AddParam("chkOrder", "CheckBox", typeof(bool), "rtabHome", "rgb1", 1, 3, "Order", 100, 20, true, null);
            AddParam("chkInvoice", "CheckBox", typeof(bool), "rtabHome", "rgb1", 2, 4, "Invoice", 100, 20, true, null);
            AddParam("chkReturn", "CheckBox", typeof(bool), "rtabHome", "rgb1", 3, 5, "Return", 100, 20, true, null);
            // Both combined views reuse the names chkProducts and chkCustomers. Only the caption
            // changes to "All Vendors" for VPH.
            if (ReportFlag == "CPH")
            {
                AddParam("chkProducts", "CheckBox", typeof(bool), "rtabHome", "rgb2", 4, 1, "All Products", 100, 20, true, null);
                AddParam("chkCustomers", "CheckBox", typeof(bool), "rtabHome", "rgb2", 5, 2, "All Customers", 100, 20, true, null);
            }
            else if (ReportFlag == "VPH")
            {
                AddParam("chkProducts", "CheckBox", typeof(bool), "rtabHome", "rgb2", 4, 1, "All Products", 100, 20, true, null);
                AddParam("chkCustomers", "CheckBox", typeof(bool), "rtabHome", "rgb2", 5, 2, "All Vendors", 100, 20, true, null);
            }
            // ParamCount is set to 6 whichever branch ran, whether three or five checkboxes were
            // added.
            ParamCount = 6;
        }
        #endregion
    }
}
