/*
 * Maintains bank records through the shared master-record base class and can pre-fill a bank from
 * its IFSC code. SetDefaults wires the typed datasets and procedure names into the base.
 * blValidData checks the bank name and then its uniqueness. blGetBankDtlByIFSC queries an IFSC
 * lookup service over HTTP, deserializes the JSON into BankDtl and copies four of its values into
 * a new edit row.
 */
using GeneralClass;
using Newtonsoft.Json;
using BrironexDataControls.DataSets;
using SystemClass;
using System.Net.Http;

namespace BL.CommonUI
{
    class blBankMaster : BL.Main.blMaster
    {
        public dsBank dsBankList;
        public dsBank dsBank;
        /// <summary>
        /// The IFSC code is appended straight onto this base address, so the address must end with
        /// a slash.
        /// </summary>
        string URL = "https://ifsc.razorpay.com/";

        public blBankMaster()
        {
            SetDefaults();
        }
        public blBankMaster(string ConnectionString, SystemDef objSystemDef, ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
            SetDefaults();
        }


        private void SetDefaults()
        {
            dsBankList = new dsBank();
            dsMasterList = dsBankList;

            dsBank = new dsBank();
            dsMaster = dsBank;

            base.dsMaster.ExtendedProperties["Tag"] = 201;

            GetDataSP = "uspBankGetAll";
            GetDataForListSP = "uspBankGetAll";
            SaveDataSP = "uspBankAddUpd";
            DeleteDataSP = "uspBankDelete";
            TranTableName = "tblBank_Mas";
            UniqueColumn = "Bank";
            PKIDColumn = "PKBankID";
            CheckRefrencesSP = "uspBankDeleteChk";
            GetUniqueDataSP = "uspBankUniqueGet";

            SetSPConnectionProperties();
        }

        /// <summary>
        /// Uniqueness is checked only when the name is not blank, and the duplicate message carries
        /// the entered name.
        /// </summary>
        public override dsMessage blValidData()
        {
            dsMessages = new dsMessage();
            int Flag = 1;

            if (dsBank.Bank_Mas[0].Bank.Trim().Length == 0)
            {
                blSetErrorMessage(dsMessages, GlobalError.GetMessage("Empty", "Bank Name"), "Bank");
                Flag = 0;
            }

            if (Flag == 1)
            {
                if (CheckDuplicate().Length > 0)
                {
                    blSetErrorMessage(dsMessages, GlobalError.GetMessage("Unique", "Name"), dsBank.Bank_Mas[0].Bank);
                }
            }
            return dsMessages;
        }

        /// <summary>
        /// Replaces dsBank with a fresh dataset and waits on the HTTP calls through Result. It
        /// returns either an empty dataset or one holding a single filled row.
        /// </summary>
        public dsBank blGetBankDtlByIFSC(string IFSCCode)
        {
            dsBank = new dsBank();
            // The code is upper-cased and trimmed first, so " abcd0123456 " is requested as
            // ABCD0123456.
            IFSCCode = IFSCCode.ToUpper().Trim();
            var client = new HttpClient();

            var request = new HttpRequestMessage(HttpMethod.Get, URL + IFSCCode);
            var response = client.SendAsync(request).Result;
            string result = response.Content.ReadAsStringAsync().Result;
            // A response body containing "Not Found" is treated as an unknown code and returns the
            // dataset with no rows.
            if (result.Contains("Not Found"))
            {
                return dsBank;
            }
            else
            {
                // Rows.Add() with no values appends a row of defaults, and that row is filled by
                // index 0, which works because the dataset was just created empty. CITY goes into
                // Station and CONTACT into Phone1.
                BankDtl Dtl = JsonConvert.DeserializeObject<BankDtl>(result);
                dsBank.Tables[0].Rows.Add();
                dsBank.Tables[0].Rows[0]["Bank"] = Dtl.BANK;
                dsBank.Tables[0].Rows[0]["Address"] = Dtl.ADDRESS;
                dsBank.Tables[0].Rows[0]["Station"] = Dtl.CITY;
                dsBank.Tables[0].Rows[0]["Phone1"] = Dtl.CONTACT;
            }
            return dsBank;
        }
    }
    /// <summary>
    /// Target type for JsonConvert. Json.NET binds the response keys to these properties
    /// case-insensitively by default and ignores any keys that have no matching property.
    /// </summary>
    public class BankDtl
    {
        public string BRANCH { get; set; }
        public string CENTRE { get; set; }
        public string DISTRICT { get; set; }
        public string STATE { get; set; }
        public string ADDRESS { get; set; }
        public string CONTACT { get; set; }
        public bool IMPS { get; set; }
        public string CITY { get; set; }
        public bool UPI { get; set; }
        public string MICR { get; set; }
        public bool RTGS { get; set; }
        public bool NEFT { get; set; }
        public string SWIFT { get; set; }
        public string ISO3166 { get; set; }
        public string BANK { get; set; }
        public string BANKCODE { get; set; }
        public string IFSC { get; set; }
    }
}
