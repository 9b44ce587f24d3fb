namespace LMSViewModel.Models
{
    /// <summary>
    /// Conversions between the message (SMS) and WhatsApp API settings as the masters store them
    /// and as the models carry them; both keep the setting text as it is.
    /// </summary>
    public class BaseModel
    {
        public static string GetMsgAPI(string MsgAPI) => MsgAPI ?? "";
        public static string GetMsgAPIString(string MsgAPI) => MsgAPI ?? "";
        public static string GetWhatsAppAPI(string WhatsAppAPI) => WhatsAppAPI ?? "";
        public static string GetWhatsAppAPIString(string WhatsAppAPI) => WhatsAppAPI ?? "";
    }
}
