using System;
using System.Collections.Generic;
using System.Xml;
using zenroTia.Common.Config;
using zenroTia.Common.Utilities;

namespace zenroTia.Data.Interface
{
    /// <summary>
    /// Reads a script written by DataWriter. A setting missing from the script gives its default.
    /// </summary>
    public class DataReader
    {
        private XmlElement script;

        public bool LoadXmlFile(string path)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(path);
                return LoadXmlFile(document);
            }
            catch (Exception ex)
            {
                Log.Error("LoadXmlFile failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Takes an already loaded script, such as one downloaded from the manager. False when
        /// the document is not a script.
        /// </summary>
        public bool LoadXmlFile(XmlDocument document)
        {
            XmlElement root = document?.DocumentElement;
            script = root != null && root.Name == DataWriter.ScriptElement ? root : null;
            return script != null;
        }

        public List<Transaction> GetAllTransactions()
        {
            List<Transaction> transactions = new List<Transaction>();
            foreach (XmlElement transactionElement in script.SelectNodes("Transaction"))
            {
                Transaction transaction = new Transaction
                {
                    Name = transactionElement.GetAttribute("Name"),
                    IsEnabled = ReadBool(transactionElement.GetAttribute("IsEnabled"), true)
                };
                foreach (XmlElement activityElement in transactionElement.SelectNodes("Activity"))
                {
                    transaction.Activities.Add(new Activity
                    {
                        IsEnabled = ReadBool(activityElement.GetAttribute("IsEnabled"), true),
                        Command = ReadText(activityElement, "Command"),
                        Target = ReadText(activityElement, "Target"),
                        TargetSelector = ReadText(activityElement, "TargetSelector"),
                        Value = ReadText(activityElement, "Value")
                    });
                }
                transactions.Add(transaction);
            }
            return transactions;
        }

        public int GetActivityMaxWaitTime()
        {
            int value;
            return int.TryParse(ReadText(script, "ActivityMaxWaitTime"), out value) ? value : AppSettings.DefaultActivityMaxWaitTime;
        }

        public int GetActivityWaitTime()
        {
            int value;
            return int.TryParse(ReadText(script, "ActivityWaitTime"), out value) ? value : AppSettings.DefaultActivityWaitTime;
        }

        public bool GetBrowserDefaultUserProfile()
        {
            return ReadBool(ReadText(script, "BrowserDefaultUserProfile"), AppSettings.DefaultBrowserUserProfile);
        }

        public bool GetIgnoreCertErrors()
        {
            return ReadBool(ReadText(script, "IgnoreCertErrors"), AppSettings.DefaultIgnoreCertErrors);
        }

        private static string ReadText(XmlElement parent, string name)
        {
            return parent.SelectSingleNode(name)?.InnerText ?? string.Empty;
        }

        private static bool ReadBool(string text, bool defaultValue)
        {
            bool value;
            return bool.TryParse(text, out value) ? value : defaultValue;
        }
    }
}
