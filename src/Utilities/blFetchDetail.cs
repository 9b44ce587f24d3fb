/*
 * Fetches and stores a client's registration detail through the web service client returned by
 * GetWebService. blGetDetails reads the detail row and adds readable descriptions for the user,
 * mobile-user and location counts by matching them against lookup tables from blRegistration. It
 * then reshapes the ExtraFeature string before returning the data. blSetData sends a DataSet back
 * under the current registration number. Both methods swallow every exception, so callers get no
 * error signal.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrironexDataControls.DataSets;
using GeneralClass;
using SystemClass;

namespace BL.Utilities
{
    class blFetchDetail : blBase
    {
        public blFetchDetail()
        {

        }
        public blFetchDetail(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        /// <summary>
        /// An empty RegSrNo means the current installation's number from objSystemDef.
        /// </summary>
        public DataSet blGetDetails(string RegSrNo = "")
        {
            DataSet dsOutput = new DataSet();
            try
            {
                wsGeneral.IwsGeneralClient objWSGeneral = GetWebService();

                if (RegSrNo == "")
                {
                    dsOutput = objWSGeneral.wsGetClientDetail(objSystemDef.RegSrNo, "<service-user>", "<service-password>");
                }
                else
                {
                    dsOutput = objWSGeneral.wsGetClientDetail(RegSrNo, "<service-user>", "<service-password>");
                }

                // The description columns are added only when a first row exists. When there is no
                // data, the result comes back without them.
                if (dsOutput != null && dsOutput.Tables.Count > 0 && dsOutput.Tables[0].Rows.Count > 0)
                {
                    dsOutput.Tables[0].Columns.Add("UsersDesc");
                    dsOutput.Tables[0].Columns.Add("MobileUsersDesc");
                    dsOutput.Tables[0].Columns.Add("LocationsDesc");

                    BL.Main.blRegistration objblRegistration = new Main.blRegistration();
                    DataSet dsNoOfUsers = objblRegistration.blGetNoOfUsersTable();
                    DataSet dsNoOfLocs = objblRegistration.blGetNoOfLocTable();

                    // Each count is matched in its text form against the Value column, and a count
                    // with no match leaves its description null. The mobile-user count is looked
                    // up in the same users table as the user count.
                    DataRow[] drSelect = dsNoOfUsers.Tables[0].Select("Value='" + dsOutput.Tables[0].Rows[0]["Users"]?.ToString() + "'");
                    if (drSelect.Length > 0)
                    {
                        dsOutput.Tables[0].Rows[0]["UsersDesc"] = drSelect[0]["DisplayValue"];
                    }
                    drSelect = dsNoOfUsers.Tables[0].Select("Value='" + dsOutput.Tables[0].Rows[0]["MobileUsers"]?.ToString() + "'");
                    if (drSelect.Length > 0)
                    {
                        dsOutput.Tables[0].Rows[0]["MobileUsersDesc"] = drSelect[0]["DisplayValue"];
                    }
                    DataRow[] drSelect1 = dsNoOfLocs.Tables[0].Select("Value='" + dsOutput.Tables[0].Rows[0]["Locations"]?.ToString() + "'");
                    if (drSelect1.Length > 0)
                    {
                        dsOutput.Tables[0].Rows[0]["LocationsDesc"] = drSelect1[0]["DisplayValue"];
                    }
                    string ExtraFeature = BrironexConvert.ToString(dsOutput.Tables[0].Rows[0]["ExtraFeature"]);
                    // Two characters are removed, at the one-based positions in UsersSeqNo and
                    // LocSeqNo, and two F characters are inserted at index 11, so the length stays
                    // the same. The second removal works on the already shortened string: with
                    // UsersSeqNo 3 and LocSeqNo 5, index 2 goes first and then index 4, which was
                    // index 5 in the original. If the string is too short, the call throws and the
                    // catch below keeps the descriptions already set but the original
                    // ExtraFeature.
                    ExtraFeature = ExtraFeature.Remove(BrironexConvert.ToInt16(dsOutput.Tables[0].Rows[0]["UsersSeqNo"]) - 1, 1);
                    ExtraFeature = ExtraFeature.Remove(BrironexConvert.ToInt16(dsOutput.Tables[0].Rows[0]["LocSeqNo"]) - 1, 1);
                    ExtraFeature = ExtraFeature.Insert(11, "FF");
                    dsOutput.Tables[0].Rows[0]["ExtraFeature"] = ExtraFeature;
                }
            }
            catch
            {

            }
            // Returns an empty DataSet when the service call itself failed.
            return dsOutput;
        }

        public void blSetData(DataSet ds)
        {
            try
            {
                wsGeneral.IwsGeneralClient objWSGeneral = GetWebService();

                // Result is never checked and failures are swallowed, so the caller cannot tell
                // whether the detail was stored.
                long Result = objWSGeneral.wsSetClientDetail(objSystemDef.RegSrNo, ds, "<service-user>", "<service-password>");
            }
            catch
            {

            }
        }
    }
}
