/*
 * Talks to a remote script server over HTTP form posts to upload, list and download XML script
 * files. Each public method builds a form body from the stored user and password passed through
 * Crypt.EncryptOld plus an action name, then sends it through SendXmlRequest to manager_url joined
 * with script_path. A reply whose text starts with FAILED: becomes an error message, and a reply
 * that is not XML becomes an error with its tags stripped. Failures come back as returned or out
 * strings, not as exceptions.
 */
using zenroTia.Common.Config;
using zenroTia.Common.Utilities;
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;

namespace zenroTia.Data.Interface
{
    public class XmlDataSource
    {
        /// <summary>
        /// Appended directly to manager_url with no handling of separators between the two.
        /// </summary>
        string script_path = "/final/servlet/com.eg.ScriptFileReceiver";
        /// <summary>
        /// Request timeout in milliseconds (60000 is one minute), set only on POST requests.
        /// </summary>
        int timeout = 60000;
        string manager_url = string.Empty;
        string user = string.Empty;
        string password = string.Empty;
		/// <summary>
		/// Sent as ScriptFileType on upload and appended as the extension to the name on download.
		/// </summary>
		string script_file_type = "xml"; //Making sure that the filetype is always XML. 

        /// <summary>
        /// Hidden so callers must use the constructor that supplies a server address and
        /// credentials.
        /// </summary>
        private XmlDataSource() { }
        public XmlDataSource(string managerURL, string userName, string password)
        {
            this.manager_url = managerURL;
            this.user = userName;
            this.password = password;
        }
        /// <summary>
        /// Returns an empty string on success and an error message otherwise; a reply whose whole
        /// text is SUCCESS, in any letter case, counts as success.
        /// </summary>
        public string ExportScriptFile(string fileName, string file, bool isProxyEnabled, bool isProxyUserAuthEnabled, string proxyIp,
                                        int proxyPort, string proxyUser, string proxyPwd, bool overrideFile)
        {
            try
            {
                // The script travels as a form field value, so characters such as & or = must be
                // encoded or they would split the body into extra fields.
                file = HttpUtility.UrlEncode(file);
                // overrideFile.ToString() sends True or False.
                string post_data = "User=" + Crypt.EncryptOld(user) + "&Pwd=" + Crypt.EncryptOld(password) + "&action=ScriptUpload&ScriptFileType=" + script_file_type + "&ScriptFileName=" + HttpUtility.UrlEncode(fileName) + "&OverrideFile=" + overrideFile.ToString() + "&WASScript=" + file;                
                string url = manager_url + script_path;
                string errorMessage = string.Empty;
                XmlDocument response = SendXmlRequest(url, isProxyEnabled, isProxyUserAuthEnabled, proxyIp, proxyPort, proxyUser, proxyPwd, post_data, out errorMessage);
                if (response != null)
                {
                    // InnerText joins all text in the reply, so a reply that is a single element
                    // holding SUCCESS or FAILED: text is read as that text.
                    string message = response.InnerText;
                    if (!string.IsNullOrEmpty(message))
                    {
                        if(message.ToUpper().Equals("SUCCESS"))
                            return string.Empty;
                    }
                    if (!string.IsNullOrEmpty(message))
                    {
                        // For a reply of "FAILED: bad name", splitting drops the empty piece
                        // before the marker and leaves " bad name", which Trim turns into "bad
                        // name".
                        if (message.ToUpper().StartsWith("FAILED:"))
					        return message.Split(new string[] { "FAILED:" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
                    }
                    // Reached when the reply text is empty or is neither SUCCESS nor FAILED:.
                    return "Unknown error occurred.";
                }
                else
                {
                    // Here errorMessage is either a connection error or the tag-stripped body of a
                    // reply that was not XML.
                    if (!string.IsNullOrEmpty(errorMessage))
                        return errorMessage;
                    else
                        return "Unknown error occurred.";
                }
            }
            catch (Exception ex)
            {
				return "ExportScriptFile: " + ex.Message;
			}
		}

		/// <summary>
		/// The listing document is returned even when it reports FAILED:, so callers must check
		/// errorMsg and not only a null result. The proxy parameters come in a different order than
		/// in ExportScriptFile.
		/// </summary>
		public XmlDocument GetScriptFiles(bool isProxyEnabled, string proxyIp, int proxyPort, bool isProxyUserAuthEnabled, string proxyUser, string proxyPwd, out string errorMsg)
		{
			XmlDocument scriptFiles = null;
			errorMsg = string.Empty;
			try
			{
				string post_data = "User=" + Crypt.EncryptOld(user) + "&Pwd=" + Crypt.EncryptOld(password) + "&action=ScriptList";
				string url = manager_url + script_path;
				string webErrorMsg = string.Empty;
				scriptFiles = SendXmlRequest(url, isProxyEnabled, isProxyUserAuthEnabled, proxyIp, proxyPort, proxyUser, proxyPwd, post_data, out webErrorMsg);
				if (scriptFiles != null)
				{
					string message = scriptFiles.InnerText;
					if (!string.IsNullOrEmpty(message))
					{
						if (message.ToUpper().StartsWith("FAILED:"))
							errorMsg = message.Split(new string[] { "FAILED:" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
					}
				}
				else
				{
					if (!string.IsNullOrEmpty(webErrorMsg))
						errorMsg = webErrorMsg;
					else
						errorMsg = "Unknown error occurred.";
				}
			}
			catch (Exception ex)
			{
				errorMsg = "GetScriptFiles: " + ex.Message;
			}
			return scriptFiles;
		}

        /// <summary>
        /// TrgtUser carries the same account as User, and the extension is added here so callers
        /// pass a bare name: "daily" is requested as "daily.xml".
        /// </summary>
        public XmlDocument ImportScriptFile(string scriptFile, bool isProxyEnabled, string proxyIp, int proxyPort, bool isProxyUserAuthEnabled, string proxyUser, string proxyPwd, out string errorMsg)
        {
            XmlDocument xmlDoc = null;
            errorMsg = string.Empty;
            try
            {
				string post_data = "User=" + Crypt.EncryptOld(user) + "&Pwd=" + Crypt.EncryptOld(password) + "&action=ScriptDownload&TrgtUser=" + Crypt.EncryptOld(user) + "&ScriptFileName=" + HttpUtility.UrlEncode(scriptFile + "." + script_file_type);
                string url = manager_url + script_path;
                string webErrorMsg = string.Empty;
                xmlDoc = SendXmlRequest(url, isProxyEnabled, isProxyUserAuthEnabled, proxyIp, proxyPort, proxyUser, proxyPwd, post_data, out webErrorMsg);
                if (xmlDoc != null)
                {
					string message = xmlDoc.InnerText;
					if (!string.IsNullOrEmpty(message))
					{
						if (message.ToUpper().StartsWith("FAILED:"))
							errorMsg = message.Split(new string[] { "FAILED:" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
					}
                }
                else
                {
                    if (!string.IsNullOrEmpty(webErrorMsg))
                        errorMsg = webErrorMsg;
                    else
                        errorMsg = "Unknown error occurred.";
                }
            }
            catch (Exception ex)
            {
                errorMsg = "ImportScriptFile: " + ex.Message;
            }
            return xmlDoc;
        }

        /// <summary>
        /// Returns a parsed document only when the reply's content type contains text/xml; in every
        /// other outcome it returns null and sets errorMsg.
        /// </summary>
        private XmlDocument SendXmlRequest(string url, bool isProxyEnabled, bool isProxyUserAuthEnabled, string proxyIp, int proxyPort,
                                            string proxyUser, string proxyPwd, string post_data, out string errorMsg)
        {
            XmlDocument xmlDoc = null;
            errorMsg = string.Empty;
            try
            {
				// The flags are OR-ed into the process-wide setting, so TLS 1.0 to 1.2 are allowed
				// without dropping protocols already enabled, and every later request in the
				// process is affected.
				ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
				// Sends the body at once instead of waiting for a 100 Continue reply.
				ServicePointManager.Expect100Continue = false;
				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
				// The public methods always pass a body, so they always take the POST branch.
				if (post_data != null)
				{
					if (isProxyEnabled)
					{
						WebProxy proxy = new WebProxy(proxyIp, proxyPort);
						if (isProxyUserAuthEnabled)
							proxy.Credentials = new NetworkCredential(proxyUser, proxyPwd);

						webRequest.Proxy = proxy;
					}

					webRequest.ContentType = "application/x-www-form-urlencoded";
					webRequest.KeepAlive = false;
					webRequest.Method = "POST";
					webRequest.Timeout = timeout;
					if (url.StartsWith("https://") || url.StartsWith(@"https:\\"))
					{
						// Adds ValidateCertificate to the process-wide callback on each secure
						// request; that method accepts a certificate only when there are no policy
						// errors.
						ServicePointManager.ServerCertificateValidationCallback = (ServicePointManager.ServerCertificateValidationCallback + ValidateCertificate);
					}
					byte[] byteArray = Encoding.UTF8.GetBytes(post_data);
					// ContentLength counts bytes, not characters, so multi-byte characters are
					// measured correctly.
					webRequest.ContentLength = byteArray.Length;
					// The body must be written and its stream closed before GetResponse is called.
					Stream dataStream = webRequest.GetRequestStream();
					dataStream.Write(byteArray, 0, byteArray.Length);
					dataStream.Close();
				}
				else
				{
					webRequest.Method = "GET";
				}

				using WebResponse webResponse = webRequest.GetResponse();
				using Stream responseStream = webResponse.GetResponseStream();
				string responseMediaType = webResponse.ContentType;
				// ToUpper makes the match case-insensitive, so "text/xml; charset=utf-8" also
				// matches.
				if (!string.IsNullOrEmpty(responseMediaType) && responseMediaType.ToUpper().Contains("TEXT/XML"))
				{
					xmlDoc = new XmlDocument();
					// With no resolver, external DTDs and entities are not fetched while the reply
					// loads.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(responseStream);
				}
				else
				{
					StreamReader reader = new StreamReader(responseStream, Encoding.UTF8);
					string response = reader.ReadToEnd();
					reader.Close();
					// For example "<html><body>Login failed</body></html>" becomes "Login failed".
					errorMsg = StripTagsRegex(response);
				}
				
                responseStream.Close();
                webResponse.Close();
            }
            catch (WebException ex)
            {
                xmlDoc = null;
                errorMsg = "Unable to connect the Orbitra Hub(" + manager_url + "). \n" + ex.Message;
                Log.Debug(ex);
            }
            catch (Exception ex)
            {
                xmlDoc = null;
                errorMsg = "Failed to send/receive data from Orbitra Hub. \n" + ex.Message;
                Log.Debug(ex);
            }
            return xmlDoc;
        }

        private static bool ValidateCertificate(object sender, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors error)
        {
            return error == System.Net.Security.SslPolicyErrors.None;
        }

        private static string StripTagsRegex(string source)
        {
            string convertedStr = source;
            try
            {
                // Removes everything from a < to the next >; a < with no closing > is kept.
                convertedStr = Regex.Replace(source, @"\<[^\>]*\>", string.Empty);
            }
            catch
            {
            }
            return convertedStr;
        }
    }
}
