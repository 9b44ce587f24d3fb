using System.Collections.Generic;
using System.IO;

namespace SeleniumAutomation
{
    /// <summary>
    /// Plain stand-in for the program's browser automation of the e-way bill portal, a host these
    /// machines lack. It checks the upload file, uploads nothing and returns no document; the
    /// reason goes back in ErrorMessage, which the caller writes to its error file.
    /// </summary>
    public static class EWay
    {
        public static List<JSONObject> UplaodEWay(string UserID, string Password, string FilePath, ref string ErrorMessage)
        {
            if (!File.Exists(FilePath))
                ErrorMessage = "E-way bill file not found: " + FilePath;
            else
                ErrorMessage = "E-way bill portal not reachable from this machine; " + Path.GetFileName(FilePath) + " was not uploaded.";
            return new List<JSONObject>();
        }
    }
}
