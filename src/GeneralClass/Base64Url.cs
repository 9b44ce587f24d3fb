using System;

namespace GeneralClass
{
    /// <summary>Base64url (RFC 4648 §5), as the parts of a signed JWT are written.</summary>
    public static class Base64Url
    {
        /// <summary>'-' and '_' become '+' and '/', and the '=' padding is put back.</summary>
        public static byte[] Decode(string Text)
        {
            string s = Text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }
    }
}
