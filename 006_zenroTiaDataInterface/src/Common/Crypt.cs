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
        /// Encodes a text as its UTF-8 bytes, each turned into (124 - byte + index * 3) modulo
        /// 256, written last to first as decimal numbers joined by ':'. Null or empty text comes
        /// back unchanged; null on failure.
        /// </summary>
        public static string EncryptOld(string text)
        {
            try
            {
                byte[] bytes = null;
                try
                {
                    bytes = Encoding.UTF8.GetBytes(text);
                }
                catch
                {
                }
                if (bytes == null || bytes.Length == 0)
                    return text;

                StringBuilder builder = new StringBuilder(bytes.Length * 4);
                for (int index = 0; index < bytes.Length; index++)
                    bytes[index] = (byte)(124 - bytes[index] + index * 3);
                for (int position = bytes.Length - 1; position >= 0; position--)
                {
                    builder.Append(bytes[position]);
                    if (position != 0)
                        builder.Append(":");
                }
                return builder.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Decodes a text made by EncryptOld; null when a part is not a number.
        /// </summary>
        public static string DecryptOld(string text)
        {
            try
            {
                string[] parts = text.Split(':');
                int length = parts.Length;
                byte[] bytes = new byte[length];
                for (int index = 0; index < parts.Length; index++)
                {
                    // The first part is the last byte, whose index is length - 1 - index.
                    int offset = parts.Length - 1 - index;
                    bytes[--length] = (byte)(124 - Int32.Parse(parts[index]) + offset * 3);
                }
                return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
