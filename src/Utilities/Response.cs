/*
 * Holds plain data shapes with no logic for service responses and requests: session start and
 * stop, login, search results, pairing, errors, plus a database configuration. Most response types
 * pair a status string with a nested data object. Data is used by SuccessRes and
 * StartStopSuccessRes, Search by StartSessionRes, a list of SearchData by SearchResult, LoginData
 * by LoginRes, Error by ErrorRes, and MySQLConfig by ConfigData. Every property is an
 * auto-property left null until set. Property names are spelled exactly as they stand, mixing
 * session_id and sessionId.
 */
using System.Collections.Generic;

namespace BL.Utilities
{
    /// <summary>
    /// Carries only a session id, spelled session_id. SearchSuccRst uses the same spelling and adds
    /// module_type.
    /// </summary>
    public class StartStopSessionRes
    {
        #region Constructor
        public StartStopSessionRes()
        {
        }
        #endregion
        #region public properties
        public string session_id { get; set; }
        #endregion
    }

    public class Data
    {
        #region Constructor
        public Data()
        {
        }
        #endregion
        #region public properties
        public string userId { get; set; }
        public string userName { get; set; }
        #endregion
    }

    public class StartStopSuccessRes
    {
        #region Constructor
        public StartStopSuccessRes()
        {
        }
        #endregion
        #region public properties
        public string status { get; set; }
        /// <summary>
        /// Despite its name, this property is typed Data, so it holds userId and userName, not a
        /// StartStopSessionRes.
        /// </summary>
        public Data StartStopSessionRes { get; set; }
        #endregion
    }

    public class SuccessRes
    {
        #region Constructor
        public SuccessRes()
        {
        }
        #endregion
        #region public properties
        public string status { get; set; }
        /// <summary>
        /// Holds the same user Data shape as StartStopSuccessRes, but under the name data.
        /// </summary>
        public Data data { get; set; }
        #endregion
    }

    public class Error
    {
        #region Constructor
        public Error()
        {
        }
        #endregion
        #region public properties
        public string code { get; set; }
        public string description { get; set; }
        #endregion
    }

    public class ErrorRes
    {
        #region Constructor
        public ErrorRes()
        {
        }
        #endregion
        #region public properties
        /// <summary>
        /// Holds the code and description that sit beside the status string.
        /// </summary>
        public Error error { get; set; }
        public string status { get; set; }
        #endregion
    }

    public class SearchSuccRst
    {
        #region Constructor
        public SearchSuccRst()
        {
        }
        #endregion
        #region public properties
        public string session_id { get; set; }
        public string module_type { get; set; }
        #endregion
    }

    public class StartSessionRes
    {
        #region Constructor
        public StartSessionRes()
        {
        }
        #endregion
        #region public properties
        public string status { get; set; }
        /// <summary>
        /// Typed Search, so this session id is read from sessionId, not session_id.
        /// </summary>
        public Search data { get; set; }
        #endregion
    }

    /// <summary>
    /// Uses sessionId, while SearchSuccRst spells the same idea session_id.
    /// </summary>
    public class SearchInput
    {
        #region Constructor
        public SearchInput()
        {
        }
        #endregion
        #region public properties
        public string sessionId { get; set; }
        public string module_type { get; set; }
        #endregion

    }

    public class Search
    {
        #region Constructor
        public Search()
        {
        }
        #endregion
        #region public properties
        public string sessionId { get; set; }
        #endregion
    }
    /// <summary>
    /// Every field is a string, including expiry, mfg and mrp, so any date or number parsing is
    /// left to the caller.
    /// </summary>
    public class SearchData
    {
        #region public properties
        public string batch { get; set; }

        public string expiry { get; set; }

        public string id { get; set; }

        public string itemCode { get; set; }

        public string mfg { get; set; }

        public string mrp { get; set; }

        public string requestId { get; set; }

        public string scanResult { get; set; }

        public string scannedImage { get; set; }

        public string searchType { get; set; }

        public string session_id { get; set; }

        public string status { get; set; }

        public string title { get; set; }
        public string obatch { get; set; }
        public string barcode1 { get; set; }
        public string barcode2 { get; set; }
        #endregion
    }

    public class SearchResult
    {
        #region public properties
        public string status { get; set; }
        /// <summary>
        /// Stays null rather than empty when no list has been assigned.
        /// </summary>
        public List<SearchData> data { get; set; }
        
        #endregion
    }
    
    public class PairRes
    {
        #region Constructor
        public PairRes()
        {
        }
        #endregion
        #region public properties
        public string status { get; set; }
        /// <summary>
        /// Unlike the other response types, data here is a plain string, not a nested object.
        /// </summary>
        public string data { get; set; }
        #endregion
    }

    public class LoginRes
    {
        #region Constructor
        public LoginRes()
        {
        }
        #endregion
        #region public properties
        public string status { get; set; }
        public LoginData data { get; set; }
        #endregion
    }

    public class LoginData
    {
        #region Constructor
        public LoginData()
        {
        }
        #endregion
        #region public properties
        /// <summary>
        /// Returned together with the user's id and name in a single login payload.
        /// </summary>
        public string token { get; set; }
        public string userId { get; set; }
        public string userName { get; set; }
        #endregion
    }

    public class ConfigData
    {
        #region Constructor
        public ConfigData()
        {
        }
        #endregion
        #region public properties
        public string dbType { get; set; }
        /// <summary>
        /// Stays null unless assigned, and dbType is a separate string beside it.
        /// </summary>
        public MySQLConfig mysql { get; set; }
        #endregion
    }

    public class MySQLConfig
    {
        #region Constructor
        public MySQLConfig()
        {
        }
        #endregion
        #region public properties
        public string username { get; set; }
        public string password { get; set; }
        public string database { get; set; }
        /// <summary>
        /// Kept as a string, so converting it to a number is left to whoever builds the connection.
        /// </summary>
        public string port { get; set; }
        public string host { get; set; }
        #endregion
    }
}
