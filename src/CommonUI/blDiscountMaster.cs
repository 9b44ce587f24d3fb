/*
 * Discount master business object built on blMaster. SetDefaults gives the base class the discount
 * stored procedures, the table and key column names, and the two typed datasets: one for the list
 * and one for the record being edited. The During and FKPartyID values given at construction do
 * two jobs. They filter the list loaded by blGetData, and During is written into the edited row
 * before validation. Validation gathers every error in one message set: no criteria at all, both
 * scheme discount forms filled in, and a clash found by the duplicate-check procedure. The public
 * ref overload gives back the ID of any clashing record.
 */
using System;
using System.ServiceModel;
using BrironexDataControls.DataSets;
using SystemClass;
using BL.Main;
using GeneralClass;
using ErrorClass;
using static SystemClass.MessageClass;

namespace BL.CommonUI
{
    class blDiscountMaster : blMaster
    {
        
        #region Fields

        /// <summary>
        /// Holds the discount row being validated and saved. It is also registered with the base
        /// class as dsMaster.
        /// </summary>
        public dsDiscountMas dsDiscountMas;
        /// <summary>
        /// Holds the list rows filled by blGetData. It is registered with the base class as
        /// dsMasterList.
        /// </summary>
        public dsDiscountMas dsDiscountMasList;
        /// <summary>
        /// Context code copied into the edited row during validation and sent as a filter when
        /// loading the list.
        /// </summary>
        public char During;
        /// <summary>
        /// Party filter sent to the list procedure. It is separate from the FKPartyID column of the
        /// edited row.
        /// </summary>
        public long FKPartyID;
        

        #endregion

        #region Constructor

        /// <summary>
        /// To Create Object/Instance
        /// </summary>
        /// <param name="During"></param>
        /// <param name="FKPartyID"></param>
        public blDiscountMaster(char During,long FKPartyID)
        {
            SetDefaults(During, FKPartyID);
        }

        /// <summary>
        /// Constructor for DLL
        /// </summary>
        /// <param name="During"></param>
        /// <param name="FKPartyID"></param>
        /// <param name="ConnectionString"></param>
        /// <param name="objSystemDef"></param>
        public blDiscountMaster(char During,long FKPartyID, String ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults(During, FKPartyID);
        }

        #endregion

        #region Functions

        /// <summary>
        /// To set the defaults and initial settings
        /// </summary>
        /// <param name="During"></param>
        /// <param name="FKPartyID"></param>
        private void SetDefaults(char During,long FKPartyID)
        {
            // Each typed dataset is stored both in its own field and in the base field, so the
            // generic base routines and the code here work on the same instance.
            dsDiscountMasList = new dsDiscountMas();
            dsMasterList = dsDiscountMasList;

            dsDiscountMas = new dsDiscountMas();
            dsMaster = dsDiscountMas;

            GetDataSP = "uspDiscountGetAll";
            GetDataForListSP = "uspDiscountGetAll";
            SaveDataSP = "uspDiscountAddUpd";
            DeleteDataSP = "uspDiscountDelete";
            TranTableName = "tblDiscount_Mas";
            // The product column is given to the base class as the unique column and the discount
            // master ID as the primary key column.
            UniqueColumn = "FKProdID";
            PKIDColumn = "PKDiscMasID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspDiscountUniqueGet";

            this.During = During;
            this.FKPartyID = FKPartyID;

            // Captions for the list columns, used wherever the list dataset's column captions are
            // shown.
            dsDiscountMasList.Discount_Mas.SchemeDiscColumn.Caption = "Scheme Disc(%)";
            dsDiscountMasList.Discount_Mas.SchemeDiscRsColumn.Caption = "Scheme Disc(Rs.)";
            dsDiscountMasList.Discount_Mas.TradeDiscColumn.Caption = "Trade Disc.";
            dsDiscountMasList.Discount_Mas.StockLocationColumn.Caption = "Stock Location/N";
            dsDiscountMasList.Discount_Mas.FKLotIDColumn.Caption = "Lot No./N";
        }

        /// <summary>
        /// Base-class entry point. It runs the full validation but throws away the ID of any
        /// duplicate it finds.
        /// </summary>
        public override dsMessage blValidData()
        {
            long PKID = 0;

            return blValidData(ref PKID);
        }

        /// <summary>
        /// Use this overload when the caller needs the ID of an existing record that clashes with
        /// the one being entered.
        /// </summary>
        public dsMessage blValidData(ref long PKID)
        {
            return ValidData(ref PKID);
        }

        /// <summary>
        /// To check valid data
        /// </summary>
        /// <returns></returns>
        private dsMessage ValidData(ref long PKID)
        {
            // A fresh message set is made on each call, so errors from an earlier validation never
            // carry over.
            dsMessages = new dsMessage();

            // Stamps the object's During value on the first row before anything reads it, so the
            // duplicate check runs with the current context.
            dsDiscountMas.Discount_Mas[0].During = During;
            drDiscountMas drMas = dsDiscountMas.Discount_Mas[0];
            // Raises an error only when all seven fields are zero. Any one nonzero party, product,
            // category, market group or discount value gets past this check.
            if (drMas.FKPartyID == 0 && drMas.FKProdID == 0 && drMas.FKProdCatgID == 0 && drMas.FKMktGroupID == 0 && drMas.TradeDisc == 0 && drMas.SchemeDisc == 0 && drMas.SchemeDiscRs == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("BseParameter"), "");
            }
            // The scheme discount may be given as a percentage or as an amount, not both. For
            // example, 5% with Rs. 20 is rejected, while 5% with 0 is accepted.
            if (drMas.SchemeDisc > 0 && drMas.SchemeDiscRs > 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("DiscPerOne", "Scheme Disc(Rs.)", "Scheme Disc(%)"), "");
            }

            String[] ParamName = { "FKPartyID", "FKProdID", "FKProdCatgID", "FKMktGroupID", "FromDate", "FromTime", "ToDate", "ToTime", "PKDiscID", "During","FKLocationID","FKMktCompanyID" };
            // Replaces unset values before the duplicate check. A FromDate of DateTime.MinValue
            // and a ToDate of DateTime.MaxValue both become today's date, and empty times become
            // "00:00". Dates are cut to their date part.
            Object[] ParamValue = { drMas.FKPartyID, drMas.FKProdID , drMas.FKProdCatgID , drMas.FKMktGroupID , drMas.FromDate == DateTime.MinValue ? DateTime.Now.Date : drMas.FromDate.Date, drMas.FromTime == "" ? "00:00" : drMas.FromTime, drMas.ToDate == DateTime.MaxValue ? DateTime.Now.Date : drMas.ToDate.Date, drMas.ToTime == "" ? "00:00" : drMas.ToTime, drMas.PKID, drMas.During , drMas.FKLocationID, drMas.FKMktCompanyID};
            // The scalar from the procedure is converted to a number. A positive value is taken as
            // the ID of a clashing discount record.
            long l_PKID = GeneralClass.BrironexConvert.ToInt32(GlobalConnection.GetScallerValue("uspDiscountMasDupCheck", ParamName, ParamValue, ConnectionString));
            if (l_PKID > 0)
            {
                // PKID is written only when a clash is found. Otherwise it keeps whatever value
                // the caller passed in.
                PKID = l_PKID;
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("ProbInDupChk"), "");
            }

            // Checks do not stop at the first failure, so the set can hold the no-criteria,
            // both-discounts and duplicate errors together.
            return dsMessages;
        } 

        /// <summary>
        /// To Get data in dataset
        /// </summary>
        public override void blGetData()
        {
            String[] ParamName = { "RecordCount", "During", "FKPartyID" };
            // The number of records comes from objSystemDef.ProductCount, and During and FKPartyID
            // are the values stored at construction.
            Object[] ParamValue = { objSystemDef.ProductCount, During, FKPartyID };
            // Fills the existing list dataset in place instead of returning a new one.
            GlobalConnection.GetDataSet(dsDiscountMasList, GetDataForListSP, ParamName, ParamValue, ConnectionString);
        }

        #endregion
    }
}
