/*
 * Reads invoice delivery details for a date range, narrowed by party and referrer tables passed as
 * parameters. It also saves delivery entries as XML, stamped with the user ID from the global
 * system definition and the given referrer ID, and returns the result of the save.
 */
using System;
using System.Data;
using SystemClass;
using BrironexDataControls.DataSets;

namespace BL.Sale
{
    class blDeliveryProcess : blSales
    {
        public blDeliveryProcess()
        {

        }

        public blDeliveryProcess(string ConnectionString,
                      SystemDef objSystemDef,
                      ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        public DataSet blGetInvDeliveredDtlGet(DateTime FromDate, DateTime ToDate, DataTable PartyFilter, DataTable ReferByFilter)
        {
            string[] PName;
            object[] PValue;


            PName = new string[4] { "FromDate", "ToDate", "PartyFilter", "ReferByFilter" };
            PValue = new object[4] { FromDate, ToDate, PartyFilter, ReferByFilter };

            return SystemClass.GlobalConnection.GetDataSet("uspInvDeliveredDtlGet", PName, PValue, ConnectionString);

        }

        public bool blInvDeliveredAddUpd(DataSet dsInv, long FKReferID)
        {

            string[] PName = new string[2] { "FKUserID", "FKReferID" };
            object[] PValue = new object[2] { SystemClass.General.objSystemDef.UserID, FKReferID };

            return SystemClass.GlobalConnection.SetAddDataXML("uspInvDeliveredAddUpd", dsInv, PName, PValue, ConnectionString);


        }
    }
}
