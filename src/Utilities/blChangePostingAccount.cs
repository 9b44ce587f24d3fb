/*
 * Reads and changes the posting account recorded for a customer or vendor. blGetCustVendAccID
 * fetches the account data for one party. blChangePostingAccUpd submits the new account together
 * with the acting user, a form ID chosen from the party kind and a transaction date.
 */
using System.Data;
using SystemClass;
using GeneralClass;

namespace BL.Utilities
{
    class blChangePostingAccount : blBase
    {
        #region Constructors

        public blChangePostingAccount()
        {
        }

        public blChangePostingAccount(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        #endregion

        #region Function

        public DataSet blGetCustVendAccID( char PartyName,long PartyNameID)
        {
            string[] ParamName = { "PartyName", "PartyNameID"};
            object[] ParamValue = new object[] { PartyName, PartyNameID};
            return GlobalConnection.GetDataSet("uspGetCustVendAccID", ParamName, ParamValue, ConnectionString);
        }

        public bool blChangePostingAccUpd(int ChkBoxFlag,char PartyName,long PartyNameID,long PostingAccID,object TranDate)
        {
            long FKFormID = 0;
            // 'V' maps to form 204 and 'C' maps to 205; any other party character sends 0.
            if (PartyName == 'V')
            {
                FKFormID = 204;
            }
            else if (PartyName == 'C')
            {
                FKFormID = 205;
            }
            string[] ParamName = { "ChkBoxFlag", "PartyName", "PartyNameID", "PostingAccID", "FKUserID", "FKFormID","TranDate" };
            // The user ID is read from the global SystemClass.General.objSystemDef.
            object[] ParamValue = new object[] { ChkBoxFlag,PartyName,PartyNameID,PostingAccID, SystemClass.General.objSystemDef.UserID, FKFormID,TranDate };
            // The procedure's result is converted to a number, and only a value above 0 counts as
            // success.
            return (BrironexConvert.ToInt64(GlobalConnection.ExecuteSPReturn("uspChangePostingAccUpd", ParamName, ParamValue, ConnectionString)) > 0);

        }

        #endregion
    }
}
