using System;
using System.Security.Cryptography;
using System.Text;
using zenroTia.Common.Utilities;

namespace zenroTia.Common.Config
{
    /// <summary>
    /// Reversible encryption of the values kept in script files and the registry (Encrypt/Decrypt),
    /// and the older ':'-joined byte codec used for credentials sent to the manager and for
    /// values captured while recording (EncryptOld/DecryptOld).
    /// </summary>
    public static class Crypt
    {
        private static readonly byte[] salt = Encoding.UTF8.GetBytes("zenroTia.Common.Config.Crypt");

        /// <summary>
        /// Encrypts a text with AES; the result is Base64. Null or empty text comes back as "".
        /// </summary>
        public static string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            using (Aes aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        /// <summary>
        /// Decrypts a text made by Encrypt. Null or empty text, or text that does not decrypt,
        /// gives "".
        /// </summary>
        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            try
            {
                using (Aes aes = CreateAes())
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] bytes = Convert.FromBase64String(text);
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
                }
            }
            catch (Exception ex)
            {
                Log.Error("Decrypt failed: " + ex.Message);
                return string.Empty;
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes("zenroTia.Data.Interface", salt, 1000))
            {
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);
            }
            return aes;
        }

        /// <summary>
        /// Encodes a text with 005's codec (Controller.Client.Utilities.Encode, compiled into this
        /// library): ':'-joined decimal bytes. Null or empty text comes back unchanged; null on failure.
        /// </summary>
        public static string EncryptOld(string text)
        {
            return Controller.Client.Utilities.Encode(text);
        }

        /// <summary>
        /// Decodes a text made by EncryptOld with 005's Controller.Client.Utilities.Decode; null when
        /// a part is not a number.
        /// </summary>
        public static string DecryptOld(string text)
        {
            return Controller.Client.Utilities.Decode(text);
        }
    }
}
