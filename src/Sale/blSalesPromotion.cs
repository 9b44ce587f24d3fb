/*
 * Maintains promotion master records on top of blMaster. SetDefaults points dsMaster and
 * dsMasterList at new dsPromotions instances, also exposed as dsPromotion and dsPromotionList. It
 * names the stored procedures and unique columns and then calls SetSPConnectionProperties.
 * blValidData checks the first Promotion_Mas row field by field, adding every failure to a fresh
 * dsMessage. It ends with blCheckDuplicate, which asks the database for clashing promotions and
 * builds the message text.
 */
using BL.Main;
using GeneralClass;
using SystemClass;
using System.Data;
using BrironexDataControls.DataSets;
using BrironexDataControls;
using ErrorClass;
using System;

namespace BL.Sale
{
    class blSalesPromotion : blMaster
    {
        public dsPromotions dsPromotion;
        public dsPromotions dsPromotionList;
        /// <summary>
        /// Set once from the constructor argument and sent as a parameter by blGetData and
        /// blGetList.
        /// </summary>
        private string PromotionDuring;

        public blSalesPromotion(string PromotionDuring)
        {
            SetDefaults(PromotionDuring);
        }

        public blSalesPromotion(string PromotionDuring, string ConnectionString, SystemDef objSystemDef,ReturnTypes objReturnTypes) 
            : base(ConnectionString,objSystemDef,objReturnTypes)
        {
            SetDefaults(PromotionDuring);
        }
        private void SetDefaults(string PromotionDuring)
        {
            // Chained assignment: dsMasterList and dsPromotionList refer to one dataset, as do
            // dsMaster and dsPromotion, so anything filled through the master fields is seen
            // through the promotion fields too.
            dsMasterList = dsPromotionList = new dsPromotions();
            dsMaster = dsPromotion = new dsPromotions();
            dsPromotion.ExtendedProperties["Tag"] = 207;
            GetDataSP = "uspPromotionGetAll";
            GetDataForListSP = "uspPromotionGetAll";
            SaveDataSP = "uspPromotionAddUpd";
            DeleteDataSP = "uspPromotionDelete";
            TranTableName = "tblPromotion_Mas";

            UniqueColumn = "FKProdID";
            UniqueColumn1 = "FKLotID";
            UniqueColumn2 = "Promotion";
            PKIDColumn = "PKPromotionID";
            CheckRefrencesSP = "";
            GetUniqueDataSP = "uspPromotionGetById";
            this.PromotionDuring = PromotionDuring;
            // Runs after every procedure name and PromotionDuring have been assigned.
            SetSPConnectionProperties();
        }
        /// <summary>
        /// Asks for three times objSystemDef.ProductCount records, for example 600 for a count of
        /// 200, and fills dsMasterList in place.
        /// </summary>
        public override void blGetData()
        {
            string[] ParamArray = { "RecordCount", "PromotionDuring", "FKUserID" }; 
            object[] ValueArray = { objSystemDef.ProductCount * 3 , PromotionDuring, objSystemDef.UserID };
            SystemClass.GlobalConnection.GetDataSet(dsMasterList, GetDataSP, ParamArray, ValueArray, ConnectionString);
        }
        /// <summary>
        /// Every check runs and adds its own message, so one call reports all problems. Only row 0
        /// of Promotion_Mas is examined.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            // The date order is checked only when either end is set; an unset end is compared
            // after BrironexConvert converts it.
            if (dsPromotion.Promotion_Mas[0].PromotionFromDt.ToString() != string.Empty || dsPromotion.Promotion_Mas[0].PromotionToDt.ToString() != string.Empty)
            {
                if (BrironexConvert.ToDateTime(dsPromotion.Promotion_Mas[0].PromotionFromDt)  > BrironexConvert.ToDateTime(dsPromotion.Promotion_Mas[0].PromotionToDt) )
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NtGrethen", "From Date", "To Date"), "Promotion Master");

                }
            }
            // The times follow the same rule as the dates above.
            if (dsPromotion.Promotion_Mas[0].PromotionFromTime.ToString() != string.Empty || dsPromotion.Promotion_Mas[0].PromotionToTime.ToString() != string.Empty)
            {
                if (BrironexConvert.ToDateTime(dsPromotion.Promotion_Mas[0].PromotionFromTime) > BrironexConvert.ToDateTime(dsPromotion.Promotion_Mas[0].PromotionToTime))
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("NtGrethen", "From Time", "To Time"), "Promotion Master");
                }
            }
            // Promotion is trimmed directly, without BrironexConvert, unlike PromotionApplyOn
            // below.
            if (dsPromotion.Promotion_Mas[0].Promotion.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Promo"), "Promotion Master");
            }
            if (BrironexConvert.ToString(dsPromotion.Promotion_Mas[0].PromotionApplyOn).Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Promopply"), "Promotion Apply On");
            }
            //Free Qty
            if (dsPromotion.Promotion_Mas[0].Promotion == "FQ")
            {
                // FQ needs the qualifying and free quantities to add up to a whole number. For
                // example, 2.5 plus 1 gives 3.5, whose fraction 0.5 is reported.
                decimal sum = (BrironexConvert.ToDecimal(dsPromotion.Promotion_Mas[0].PromotionApplyQty) + BrironexConvert.ToDecimal(dsPromotion.Promotion_Mas[0].PromotionQty));
                if (sum - (int)sum > 0)
                {
                    blSetErrorMessage(dsMessages, " Decimal Qty not allowed ", "Free Qty");
                }
            }
            else
            {
                // Other types report an error only when the qualifying quantity exceeds its
                // BrironexConvert.ToInt64 value by more than 0.1.
                if (dsPromotion.Promotion_Mas[0].PromotionApplyQty -
                        BrironexConvert.ToInt64(dsPromotion.Promotion_Mas[0].PromotionApplyQty) > 0.1m)
                {
                    blSetErrorMessage(dsMessages, " Decimal Qty not allowed ", "Qualifying Qty");
                }
            }
            // Apply-on codes other than IV and IT need at least one row in the second table with
            // ModeForm not 2 and a non-empty Value.
            if (dsPromotion.Promotion_Mas[0].PromotionApplyOn != "IV" 
                && dsPromotion.Promotion_Mas[0].PromotionApplyOn != "IT" )
                {
                if (((DataTable)dsPromotion.Tables[1]).Select("ModeForm<>2 And IsNull(Value,'')<>''").Length == 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("Applst"), "Promotion Master");
                }
            }
            // These six codes need a positive PromotionAmt. FQ and PI need a positive
            // PromotionQty, and any other code needs at least one of the two to be positive.
            if (dsPromotion.Promotion_Mas[0].Promotion == "TP" ||
                dsPromotion.Promotion_Mas[0].Promotion == "LP" ||
                dsPromotion.Promotion_Mas[0].Promotion == "SP" ||
                dsPromotion.Promotion_Mas[0].Promotion == "LR" ||
                dsPromotion.Promotion_Mas[0].Promotion == "SR" ||
                dsPromotion.Promotion_Mas[0].Promotion == "BH")
            {
                if (BrironexConvert.ToDecimal(dsPromotion.Promotion_Mas[0].PromotionAmt) <= 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("PromoValu"), "Discount");
                }
            } 
            else if (dsPromotion.Promotion_Mas[0].Promotion == "FQ")
            {
                if (BrironexConvert.ToDecimal(dsPromotion.Promotion_Mas[0].PromotionQty) <= 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("PromoQty"), "Free Qty");
                }
            }
            else if (dsPromotion.Promotion_Mas[0].Promotion == "PI")
            {
                if (BrironexConvert.ToDecimal(dsPromotion.Promotion_Mas[0].PromotionQty) <= 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("PromoQty"), "Free Qty");
                }
            }
            else
            {
                if (BrironexConvert.ToDecimal(dsPromotion.Promotion_Mas[0].PromotionAmt) <= 0 && BrironexConvert.ToDecimal(dsPromotion.Promotion_Mas[0].PromotionQty) <= 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("VOrQty"), "Promotion");
                }
            }

            // Whatever the type, a qualifying amount or quantity above zero is required.
            if (BrironexConvert.ToDecimal(dsPromotion.Promotion_Mas[0].PromotionApplyAmt) <= 0 && BrironexConvert.ToDecimal(dsPromotion.Promotion_Mas[0].PromotionApplyQty) <= 0)
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("VOrQty"), "Promotion");
            }

            // Each positive quantity must carry a nonzero unit: the qualifying unit here, and the
            // promotion unit in the next check.
            if (dsPromotion.Promotion_Mas[0].PromotionApplyQty > 0)
            {
                if (dsPromotion.Promotion_Mas[0].PromotionApplyUnit == 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("UnitPromo"), "Promotion Master");
                }
            }

            if (dsPromotion.Promotion_Mas[0].PromotionQty > 0)
            {
                if (dsPromotion.Promotion_Mas[0].PromotionUnit == 0)
                {
                    blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("UnitApply"), "Promotion Master");
                }
            }

            // FP also needs a promotion product ID above zero.
            if (dsPromotion.Promotion_Mas[0].Promotion == "FP" && !(dsPromotion.Promotion_Mas[0].FKPromotionProdID > 0))
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage("PromoProd"), "Promotion Master");
            }
            // The database duplicate check runs last, even when earlier checks failed. A non-empty
            // result adds one message naming the apply-on text, lot and promotion.
            string PromotionFound = blCheckDuplicate();
            if (PromotionFound != "")
            {
                blSetErrorMessage(dsMessages, SystemClass.GlobalError.GetMessage(PromotionFound), dsPromotion.Promotion_Mas[0].PromotionApplyOnToDisplay + "- LotNo:" +
                    dsPromotion.Promotion_Mas[0].FKLotID.ToString() + " - " + dsPromotion.Promotion_Mas[0].PromotionToDisplay);
            }
            return dsMessages;
        }

        /// <summary>
        /// Sends the whole dsPromotion as XML to uspCheckDuplicatePromotion. It returns an empty
        /// string when no rows come back, and otherwise a sentence describing the clash.
        /// </summary>
        public string blCheckDuplicate()
        {
            String Message = "";
            DataSet DSRes = new DataSet();
            string[] ParamArray1 = { "AddData" };
            object[] ValueArray1 = { dsPromotion.GetXml() };
            DSRes = SystemClass.GlobalConnection.GetDataSet("uspCheckDuplicatePromotion", ParamArray1, ValueArray1, ConnectionString);
            if (DSRes.Tables[0].Rows.Count != 0)
            {
                string str = "";
                string PromoName = "";
                string Type = "";
                // Maps the apply-on code to a label for the message. PP and any unlisted code both
                // give the quoted 'Product'.
                switch (dsPromotion.Promotion_Mas[0].PromotionApplyOn)
                {
                    case "MG":
                        Type = "Marketing Group";
                        break;
                    case "PP":
                        Type = "'Product'";
                        break;
                    case "PM":
                        Type = "Product(Multiple)";
                        break;
                    case "PN":
                        Type = "Product";
                        break;
                    case "PC":
                        Type = "Product Category";
                        break;
                    default:
                        Type = "'Product'";
                        break;
                }
                // Only the first result row's PromotionName is used, prefixed with a colon when
                // present.
                if (BrironexConvert.ToString(DSRes.Tables[0].Rows[0]["PromotionName"]).Length > 0)
                {
                    PromoName = ":" + BrironexConvert.ToString(DSRes.Tables[0].Rows[0]["PromotionName"]) + " ";
                }


                // Names are joined with commas and the trailing comma is cut off, so rows A and B
                // give "A,B". A null name adds an empty entry.
                foreach (DataRow dr in DSRes.Tables[0].Rows)
                {
                    str += dr["NametoDisplay"]?.ToString() + ",";
                }
                str = str.Substring(0, str.Length - 1);
                Message = string.Format("This Promotion {0} for Same {1}:{2} and Same Lot Already Exist.",PromoName, Type, str);
            }
            return Message;
        }
        /// <summary>
        /// Uses GetDataSP with PromotionDuring and the invoice date, not the record count and user
        /// that blGetData sends, and fills dsPromotionList in place.
        /// </summary>
        public void blGetList(object InvDate)
        {
            string[] ParamArray = { "PromotionDuring", "InvDate" };
            object[] ValueArray = { PromotionDuring, InvDate };

            SystemClass.GlobalConnection.GetDataSet(dsPromotionList, GetDataSP, ParamArray, ValueArray, ConnectionString);
        }

        public DataSet blGetAllDetail()
        {
            return SystemClass.GlobalConnection.GetDataSet("uspPromotionGetAllDetail", ConnectionString);
        }

        /// <summary>
        /// Passes the caller's DataSet and parameter arrays to uspImportPromotion and returns its
        /// result.
        /// </summary>
        public DataSet blSaveData(DataSet ds, string[] ParamArray, object[] ValueArray)
        {
            return SystemClass.GlobalConnection.GetDataSet("uspImportPromotion", ds, ParamArray, ValueArray, ConnectionString);
        }
    }
}
