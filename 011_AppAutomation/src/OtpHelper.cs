/*
 * Creates and checks Base32 TOTP secrets and computes time-based codes, with OtpNet doing the
 * encoding and code arithmetic. IsValidSecret accepts a secret only after checking its character
 * set, its decoded length and a round-trip encoding, with the rules depending on the requested
 * format. ComputeCode turns a secret and a moment into a code and returns empty on any failure.
 * GetServerTime supplies that moment from the target server's HTTP Date header. It asks first
 * through the Selenium browser session, then by a direct request, and falls back to the local UTC
 * clock when neither answers.
 */
using OpenQA.Selenium.Support.UI;
using OtpNet;
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using WFICALib;

namespace AppAutomation
{
    /// <summary>
    /// IsValidSecret accepts only Standard, Extended and Lowercase; passing Padded or Unpadded
    /// always makes it return false.
    /// </summary>
    [Flags]
    internal enum KeyFormat
    {
        Standard=0,
        Extended=1,
        Lowercase=2,
        Padded=3,
        Unpadded=4,
    }

    internal class OtpHelper
    {

        #region GenerateSecretKey
        internal static string GenerateSecretKey()
        {
            // Draws a random key of OtpNet's default length for SHA-1 and returns it as Base32
            // text.
            return Base32Encoding.ToString(KeyGeneration.GenerateRandomKey(OtpHashMode.Sha1));
        }
        #endregion

        #region IsValidSecret
        /// <summary>
        /// A secret must pass three checks in turn: uppercase Base32 characters for Standard and
        /// Extended, or lowercase for Lowercase; a minimum decoded length; and a non-empty
        /// re-encoding whose length is a multiple of 8. Any other outcome, any exception or any
        /// other format returns false.
        /// </summary>
        internal static bool IsValidSecret(string secret, KeyFormat format)
        {
            try
            {
                // Ensure a non-empty secret key
                if (!string.IsNullOrEmpty(secret))
                {
                    // Build the Regex expressions
                    Regex upperCaseRegex = new Regex("^[A-Z2-7]*$");
                    // Both patterns allow only the Base32 alphabet with no '=' character, so a
                    // padded secret fails before any decoding is tried.
                    Regex lowerCaseRegex = new Regex("^[a-z2-7]*$");

                    // Ensure a Base32-encoded secret key
                    if ((format == KeyFormat.Standard && upperCaseRegex.IsMatch(secret)) || 
                        (format == KeyFormat.Extended && upperCaseRegex.IsMatch(secret)) || 
                        (format == KeyFormat.Lowercase && lowerCaseRegex.IsMatch(secret)))
                    {
                        // Test decoding a valid sequence of bytes
                        int byteCount = 0;
                        try
                        {
                            // Decoding yields five bits per character rounded down to whole bytes:
                            // 16 characters give 80 bits, the 10-byte minimum, and 26 characters
                            // give 130 bits, or 16 bytes, the Extended minimum. A decoding
                            // exception leaves byteCount at 0, which fails every length test.
                            byteCount = Base32Encoding.ToBytes(secret).Length;
                        }
                        catch { }

                        // Decoded to at least 10 bytes (16 bytes for the extended format)
                        if ((format == KeyFormat.Standard && byteCount >= 10) || 
                            (format == KeyFormat.Extended && byteCount >= 16) || 
                            (format == KeyFormat.Lowercase && byteCount >= 10))
                        {
                            // Test encoding a valid sequence of bytes
                            int encodedLength = 0;
                            try
                            {
                                // Converts the decoded bytes back to text; an exception or a null
                                // result leaves encodedLength at 0, which the next test rejects.
                                encodedLength = Base32Encoding.ToString(Base32Encoding.ToBytes(secret))?.Length ?? 0;
                            }
                            catch { }

                            // Re-encoded and a multiple of 8 characters
                            if (encodedLength != 0 && encodedLength % 8 == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch { }
            return false;
        }
        #endregion

        #region ComputeCode
        internal static string ComputeCode(string secret, DateTime time)
        {
            try
            {
                // Decodes the secret on every call and uses OtpNet's default Totp settings. An
                // undecodable secret ends in the catch and yields an empty string, which callers
                // must treat as no code.
                return new Totp(Base32Encoding.ToBytes(secret)).ComputeTotp(time);
            }
            catch { }
            return string.Empty;
        }
        #endregion

        #region GetServerTime
        internal static DateTime GetServerTime(OpenQA.Selenium.IWebDriver driver, string url)
        {
            DateTime serverTime;

            // Synchronize time with selenium browser session
            string dateHeader = GetDateFromBrowser(driver);

            // Fall back to a direct HTTP request
            if (string.IsNullOrEmpty(dateHeader))
            {
                dateHeader = GetDateFromHttp(url);
            }

            // Convert to time only if date is provided
            if (!string.IsNullOrEmpty(dateHeader))
            {
                // The pattern expects the RFC 1123 form that HTTP servers send in the Date header,
                // and AssumeUniversal with ToUniversalTime yields a UTC value. A header in any
                // other shape makes ParseExact throw out of this method, since the call is outside
                // any try.
                serverTime = DateTime.ParseExact(dateHeader, "ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToUniversalTime();
                Logger.Info("Time in hosted server is " + serverTime.ToString("MM'/'dd'/'yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " UTC", false);
            }
            else
            {
                // Neither source returned a header, so the local clock is used; codes then match
                // the server's only as far as the two clocks agree.
                serverTime = DateTime.UtcNow;
                Logger.Info("Time in local server is " + serverTime.ToString("MM'/'dd'/'yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " UTC", false);
            }

            // Return value
            return serverTime;
        }
        #endregion

        #region GetDateFromBrowser
        /// <summary>
        /// Runs a synchronous XMLHttpRequest against the page the browser has loaded and returns
        /// that response's Date header. A driver that cannot run script throws a cast error, which
        /// is caught, and a null script result becomes empty through Convert.ToString.
        /// </summary>
        private static string GetDateFromBrowser(OpenQA.Selenium.IWebDriver driver)
        {
            string result = string.Empty;
            try
            {
                // Build the Javascript code
                string script = "var xhr = new XMLHttpRequest(); xhr.open('GET', window.location.href, false); xhr.send(null); return xhr.getResponseHeader('date');";

                // Execute the Javascript code
                result = Convert.ToString(((OpenQA.Selenium.IJavaScriptExecutor)driver)
                    .ExecuteScript(script));
            }
            catch { }
            return result;
        }
        #endregion

        #region GetDateFromHttp
        /// <summary>
        /// Makes its own GET to url after adding TLS 1.0, 1.1 and 1.2 to the process-wide protocol
        /// setting. It blocks until the headers arrive, with a 30-second timeout, and returns the
        /// Date header only for a success status; the status is logged whenever a response comes
        /// back.
        /// </summary>
        private static string GetDateFromHttp(string url)
        {
            string result = string.Empty;
            // Every failure ends in the catch and leaves the result empty. This covers a timeout
            // or network error from the blocked task, and GetValues throwing when the response has
            // no Date header, which also skips the status log.
            try
            {
                // Enable TLS
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // Create the HTTP client
                using (HttpClient client = new HttpClient())
                {
                    // Set default properties
                    client.Timeout = new TimeSpan(0, 0, 0, 30, 0);

                    // GET response message
                    HttpResponseMessage response = client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).Result;

                    // Validate underlying instance
                    if (response != null)
                    {
                        // Build log entry
                        string logEntry = "Response status is '" + response.StatusCode + "'";

                        // Evaluate HTTP results
                        if (response.IsSuccessStatusCode)
                        {
                            // Get corresponding date header
                            result = response.Headers.GetValues("Date").FirstOrDefault();
                        }

                        // Log response status
                        Logger.Info(logEntry, false);
                    }
                }
            }
            catch { }
            return result;
        }
        #endregion
    }
}
