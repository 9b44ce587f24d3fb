/*
 * Lists challan lines for a party. blViewData sends the party ID, a purchased-only flag, the
 * current user ID, an entry date and an accommodation ID to uspSalesInvGetChallan and returns the
 * DataSet. SetColumnList lays out seven columns, from challan number to taxable amount. No
 * parameter list is defined in this class, and only the parameterless constructor sets GetDataSP.
 */
using System;
using System.Data;

using SystemClass;

namespace BL.Reports
{
    class blProductShowDetails : blReports
    {
        #region Constructor
        public blProductShowDetails()
        {
            GetDataSP = clsProductShowDetails.spGetProShowDtl;
        }

        /// <summary>
        /// Used to create server object for Getting Data by Web Methods
        /// </summary>
        public blProductShowDetails(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }
        #endregion

        #region  Called From Presentation Layer


        public DataSet blViewData(Int64 FKPartyID, bool OnlyAlreadyPurchased, DateTime EntryDate, Int64 FKAccommodationID)
        {
            DataSet ds = new DataSet();
            // FKUserID comes from objSystemDef rather than from the caller and sits third in both
            // arrays, which pair by index.
            string[] ParamNames = { "FKPartyID", "OnlyAlreadyPurchased", "FKUserID", "EntryDate", "FKAccommodationID" };
            object[] ParamValues = { FKPartyID, OnlyAlreadyPurchased, objSystemDef.UserID, EntryDate, FKAccommodationID };
            ds = SystemClass.GlobalConnection.GetDataSet("uspSalesInvGetChallan", ParamNames, ParamValues, ConnectionString);
            return ds;
        }
        #endregion

        #region Overrides
        public override void SetColumnList(string ReportFlag)
        {
            base.SetColumnList(ReportFlag);
            // Indexes run 0 to 6. NameToDisplay is shown under the caption Product, and TaxableAmt
            // under Amount.
            int ColNo = 0;
            AddStringColumn("ChallanNo", "Challan No", 10, true, true, ColNo++, 'y', false);
            AddStringColumn("NameToDisplay", "Product", 50, true, true, ColNo++, 'y', false);
            AddAmountColumn("MRP", "MRP", 10, true, true, ColNo++, false, false, 'y', false);
            AddRateColumn("Rate", "Rate", 10, true, true, ColNo++, false, false, 'y', false);
            AddQtyColumn("Qty", "Qty", 10, true, true, ColNo++, false, false, 'y', false);
            AddStringColumn("QtyUnitDesc", "Qty Unit", 10, true, true, ColNo++, 'y', false);
            AddAmountColumn("TaxableAmt", "Amount", 10, true, true, ColNo++, false, false, 'y', false);
        }
        #endregion
    }
}
