using System.Text.RegularExpressions;
using OtpNet;

namespace zenroTia.Common.Utilities
{
    public static class TOTP
    {
        /// <summary>
        /// True for an upper-case Base32 secret of at least 10 bytes whose re-encoding is a
        /// multiple of 8 characters, the form authenticator apps hand out.
        /// </summary>
        public static bool IsTotpSecretKey(string secret)
        {
            try
            {
                if (string.IsNullOrEmpty(secret) || !Regex.IsMatch(secret, "^[A-Z2-7]*$"))
                    return false;
                byte[] bytes = Base32Encoding.ToBytes(secret);
                return bytes.Length >= 10 && Base32Encoding.ToString(bytes).Length % 8 == 0;
            }
            catch
            {
                return false;
            }
        }
    }
}
