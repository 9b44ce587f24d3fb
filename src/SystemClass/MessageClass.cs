using System;

namespace SystemClass
{
    /// <summary>Error messages for the screens' own code paths; the log is GlobalError's.</summary>
    internal static class MessageClass
    {
        public static void ErrorHandling(object MsgKey, Exception ex, bool ShowMsg, string strMessage, string strProcedureName)
            => GlobalError.ErrorHandling(MsgKey, ex, ShowMsg, strMessage, strProcedureName);
    }
}
