using System;
using System.Security.Cryptography;
using System.Text;

namespace GeneralClass
{
    /// <summary>
    /// The program's AES cipher for what it stores or sends encrypted (login passwords, saved
    /// connections, the financial-year lock, settings tied to the registration). The same text
    /// always gives the same cipher text, so an encrypted value can be looked up or compared.
    /// </summary>
    public static class AESEncryption
    {
        // The key comes from a fixed phrase, or from the registration serial for EncryptByRegNo;
        // the IV from the key.
        private static string Crypt(string Text, string KeyPhrase, bool Encrypting)
        {
            if (string.IsNullOrEmpty(Text))
                return "";
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(KeyPhrase ?? ""));
                aes.IV = MD5.HashData(aes.Key);
                byte[] data = Encrypting ? Encoding.UTF8.GetBytes(Text) : Convert.FromBase64String(Text);
                using (ICryptoTransform t = Encrypting ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    byte[] result = t.TransformFinalBlock(data, 0, data.Length);
                    return Encrypting ? Convert.ToBase64String(result) : Encoding.UTF8.GetString(result);
                }
            }
        }

        private const string KeyPhrase = "GeneralClass.AESEncryption";

        public static string Encrypt(string Text) => Crypt(Text, KeyPhrase, true);

        public static string Decrypt(string Text) => Crypt(Text, KeyPhrase, false);

        /// <summary>Encrypts with a key made from the registration serial (RegSrNo).</summary>
        public static string EncryptByRegNo(string Text, string RegSrNo) => Crypt(Text, RegSrNo, true);

        /// <summary>The registration serial under the program's own key, sent beside data encrypted by it.</summary>
        public static string EncryptRegNo(string RegSrNo) => Encrypt(RegSrNo);
    }
}
