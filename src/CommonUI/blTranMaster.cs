/*
 * Thin wrappers around the transaction master stored procedures: fetch one entry by alias, fetch
 * all entries, add or update from a DataSet, delete by id, and read the alias for an id. Each call
 * is independent and uses the connection string held by blBase. No state is kept between calls.
 */
using System.Data;
using GeneralClass;
using BL.Main;
using SystemClass;
using BrironexDataControls;
using BrironexDataControls.DataSets;

namespace BL.CommonUI
{
    class blTranMaster : blBase
    {
        public blTranMaster()
        {
        }

        public blTranMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes) : base(ConnectionString, objSystemDef, objReturnTypes)
        {

        }

        public DataSet blGetUniqueTranMas(string TranAlias)
        {
            DataSet dsResult = new DataSet();
            string[] arrayParamName = { "TranAlias", };
            object[] arrayParamValue = { TranAlias };
            dsResult = GlobalConnection.GetDataSet("uspTranMasUniqueGet", arrayParamName, arrayParamValue, ConnectionString);
            return dsResult;
        }

        public DataSet blGetAllTranMas()
        {
            DataSet dsTranMasAll = new DataSet();
            dsTranMasAll = GlobalConnection.GetDataSet("uspTranMasGetAll", ConnectionString);
            return dsTranMasAll;
        }

        /// <summary>
        /// Passes 0 as the id argument and returns the id that SetAddDataXML gives back, so the
        /// caller learns the key of the added or updated entry from the result.
        /// </summary>
        public long blTranMasAddUpd(DataSet dsTranMas)
        {
            long lTranId = 0;
            lTranId = GlobalConnection.SetAddDataXML("uspTranMasAddUpd", dsTranMas, lTranId, ConnectionString);
            return lTranId;
        }

        /// <summary>
        /// Returns ExecuteSPReturn's result unchanged, so false means the delete procedure call did
        /// not succeed.
        /// </summary>
        public bool blDeleteTranMas(long PKTranId)
        {
            bool blRetVal = false;
            string[] arrayParamName = { "PKTranId", };
            object[] arrayParamValue = { PKTranId };
            blRetVal = GlobalConnection.ExecuteSPReturn("uspTranMasDelete", arrayParamName, arrayParamValue, ConnectionString);
            return blRetVal;
        }

        /// <summary>
        /// Reads the alias from the "OutParam" output parameter; a null result becomes a string
        /// through BrironexConvert.
        /// </summary>
        public string blGetTranAlias(long TranID)
        {
            string sActualName = "";
            string[] arrayParamName = { "TranID" };
            object[] arrayParamValue = { TranID };
            sActualName = GlobalConnection.ExecuteSPReturnString("uspGetTranAlias", arrayParamName, arrayParamValue, "OutParam", ConnectionString);
            return BrironexConvert.ToString(sActualName);
        }
    }
}
