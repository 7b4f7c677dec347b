using System;
using System.IO;
using System.Text;
using System.Xml;

namespace zenroTia.Data.Interface
{
    /// <summary>
    /// Builds a script document that DataReader reads:
    /// &lt;Script&gt; holds &lt;Transaction Name="" IsEnabled=""&gt; elements, each holding
    /// &lt;Activity IsEnabled=""&gt; elements with Command, Target, TargetSelector and Value child
    /// elements, followed by the ActivityMaxWaitTime, ActivityWaitTime, BrowserDefaultUserProfile
    /// and IgnoreCertErrors setting elements.
    /// </summary>
    public class DataWriter
    {
        internal const string ScriptElement = "Script";
        private XmlDocument document;
        private XmlElement lastTransaction;

        /// <summary>
        /// Starts an empty script whose declaration names the given encoding, such as "UTF-8".
        /// </summary>
        public void CreateXmlFile(string encodingName)
        {
            document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", encodingName, null));
            document.AppendChild(document.CreateElement(ScriptElement));
            lastTransaction = null;
        }

        public void WriteTransaction(string name, bool isEnabled)
        {
            lastTransaction = document.CreateElement("Transaction");
            lastTransaction.SetAttribute("Name", name ?? string.Empty);
            lastTransaction.SetAttribute("IsEnabled", isEnabled.ToString());
            document.DocumentElement.AppendChild(lastTransaction);
        }

        /// <summary>
        /// Adds an activity to the transaction written last.
        /// </summary>
        public void WriteActivity(bool isEnabled, string command, string target, string targetSelector, string value)
        {
            if (lastTransaction == null)
                throw new InvalidOperationException("An activity must follow a transaction.");
            XmlElement activity = document.CreateElement("Activity");
            activity.SetAttribute("IsEnabled", isEnabled.ToString());
            AddText(activity, "Command", command);
            AddText(activity, "Target", target);
            AddText(activity, "TargetSelector", targetSelector);
            AddText(activity, "Value", value);
            lastTransaction.AppendChild(activity);
        }

        public void WriteActivityMaxWaitTime(string value)
        {
            WriteSetting("ActivityMaxWaitTime", value);
        }

        public void WriteActivityWaitTime(string value)
        {
            WriteSetting("ActivityWaitTime", value);
        }

        public void WriteBrowserDefaultUserProfile(string value)
        {
            WriteSetting("BrowserDefaultUserProfile", value);
        }

        public void WriteIgnoreCertErrors(string value)
        {
            WriteSetting("IgnoreCertErrors", value);
        }

        public bool SaveXMLFile(string path)
        {
            document.Save(path);
            return true;
        }

        /// <summary>
        /// The script as text in the given encoding.
        /// </summary>
        public string GetXMLString(Encoding encoding)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Encoding = encoding, Indent = true };
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                    document.Save(writer);
                byte[] bytes = stream.ToArray();
                int preamble = encoding.GetPreamble().Length;
                if (bytes.Length < preamble)
                    preamble = 0;
                return encoding.GetString(bytes, preamble, bytes.Length - preamble);
            }
        }

        private void WriteSetting(string name, string value)
        {
            XmlNode old = document.DocumentElement.SelectSingleNode(name);
            if (old != null)
                document.DocumentElement.RemoveChild(old);
            AddText(document.DocumentElement, name, value);
        }

        private void AddText(XmlElement parent, string name, string text)
        {
            XmlElement element = document.CreateElement(name);
            if (!string.IsNullOrEmpty(text))
                element.InnerText = text;
            parent.AppendChild(element);
        }
    }
}
