using System.IO;

namespace SeleniumAutomation
{
    /// <summary>
    /// Plain stand-in for the program's browser automation of the e-invoice portal, a host these
    /// machines lack. Upload returns the path of the result archive the portal would give (none
    /// here, so ""); the reason goes back in lastFileName, which the caller writes to its error file.
    /// </summary>
    public static class EInvoice
    {
        public static string UplaodEInvoice(string UserID, string Password, string FilePath, ref string lastFileName)
        {
            lastFileName = NotSent(FilePath);
            return "";
        }

        public static void CancelEInvoice(string UserID, string Password, string FilePath, ref string lastFileName)
        {
            lastFileName = NotSent(FilePath);
        }

        private static string NotSent(string FilePath)
        {
            if (!File.Exists(FilePath))
                return "E-invoice file not found: " + FilePath;
            return "E-invoice portal not reachable from this machine; " + Path.GetFileName(FilePath) + " was not sent.";
        }
    }
}
