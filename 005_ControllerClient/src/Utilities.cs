/*
 * Stateless helpers: a reversible byte-shifting text encoding with its inverse, an HTTP probe for
 * a 401 response, and formatting of computer names, timestamps and elapsed time. The encoding,
 * probe and timestamp helpers catch their own exceptions and return a fallback instead of
 * throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Net.Http;

namespace Controller.Client
{
    internal static class Utilities
    {
        /// <summary>
        /// To encode a string
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        internal static string Encode(string text)
        {
            try
            {
                byte[] bytes = null;

                try
                {
                    bytes = System.Text.Encoding.UTF8.GetBytes(text);
                }
                catch
                {
                }

                // Null input makes GetBytes throw, which is caught, so both null and empty strings
                // come back unchanged.
                if (bytes == null || bytes.Length == 0)
                    return text;

                var builder = new System.Text.StringBuilder(bytes.Length);

                int seed = 124;

                for (var index = 0; index < bytes.Length; index++)
                {
                    // Each byte becomes 124 minus the byte plus three times its index, and the
                    // byte cast keeps only the low eight bits in the default unchecked context.
                    var value = seed - bytes[index] +
                                index * 3;

                    bytes[index] = (byte)value;
                }

                // Bytes are written in reverse order as decimal numbers joined by colons; "AB"
                // (65, 66) shifts to 59 and 61 and gives "61:59".
                for (var position = bytes.Length - 1; position >= 0; position--)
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
        /// To decode a string encoded with Utilities.Encode
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        internal static string Decode(string text)
        {
            try
            {
                var seed = 124;
                var parts = text.Split(':');
                var length = parts.Length;
                var count = length;
                var bytes = new byte[length];
                // Parts arrive in reverse order, so offset starts at the last original index and
                // counts down. For "61:59", 124-61+3=66 goes to index 1 and 124-59=65 to index 0,
                // restoring "AB".
                var offset = length - 1;

                for (int index = 0; index < count; index++)
                {
                    var number = Int32.Parse(parts[index]);
                    var value = seed - number +
                                 offset * 3;

                    offset--;
                    bytes[--length] = (byte)value;
                }

                return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                return null;
            }
        }


        internal static bool IsAuthenticationRequired(string url)
        {
            try
            {
                using HttpClient client = new HttpClient();

                client.Timeout = new TimeSpan(0, 0, 0, 30);

                // Blocks on the request. A timeout, bad URL or network failure throws and yields
                // false, so false means either no 401 or no answer.
                using var response = client.GetAsync(url).Result;

                if (response != null && response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Full computer name from computer name and domain name
        /// </summary>
        /// <param name="computerName"></param>
        /// <param name="domainName"></param>
        /// <param name="hostName"></param>
        /// <returns></returns>
        internal static string GetFullComputerName(string computerName, string domainName, string hostName)
        {
            // The host name is used only when computerName is empty, and the domain is then
            // ignored; "pc" with domain "dom" gives "dom\pc".
            string result = hostName;

            if (!string.IsNullOrEmpty(computerName))
            {
                if (!string.IsNullOrEmpty(domainName))
                    result = domainName + "\\" + computerName;
                else
                    result = computerName;
            }
            return result;
        }

        /// <summary>
        /// To return ODATA compatible date value
        /// </summary>
        /// <returns></returns>
        internal static string FormatTimestamp(object value, string defaultValue)
        {
            try
            {
                // A boxed DateTimeOffset throws InvalidCastException and falls through to the
                // second cast. A null value reaches the last catch, so defaultValue is returned.
                DateTime date = (DateTime)value;
                // Quoted separators stay fixed regardless of culture, giving 24-hour time with
                // milliseconds and no zone or offset.
                return date.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff");
            }
            catch (InvalidCastException)
            {
                try
                {
                    var dateOffset = (DateTimeOffset)value;
                    return dateOffset.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff");
                }
                catch
                {
                    //Do nothing
                }
            }
            catch
            {
                //Do nothing
            }

            return defaultValue;
        }

        /// <summary>
        /// To return time taken to compute
        /// </summary>
        /// <param name="endTime"></param>
        /// <param name="startTime"></param>
        /// <returns></returns>
        internal static string FormatElapsed(DateTime endTime, DateTime startTime)
        {
            // TotalSeconds is a fractional double in the current culture's format, and it is
            // negative when endTime precedes startTime; 1.5 seconds gives "1.5 sec(s)".
            return string.Format("{0} sec(s)", (endTime - startTime).TotalSeconds);
        }
    }
}
