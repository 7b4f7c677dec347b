using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace zenroTia.Data.Interface
{
    /// <summary>
    /// Reads the manager's script list:
    /// &lt;ScriptList&gt;&lt;User Name=""&gt;&lt;Script&gt;name.xml&lt;/Script&gt;...&lt;/User&gt;...&lt;/ScriptList&gt;.
    /// </summary>
    public class ManagerDataReader
    {
        private XmlDocument document;

        public bool LoadXmlFile(XmlDocument xmlDocument)
        {
            document = xmlDocument;
            return document?.DocumentElement != null && document.DocumentElement.Name == "ScriptList";
        }

        /// <summary>
        /// The names of the user's scripts, without ".xml".
        /// </summary>
        public List<string> GetScriptFileNames(string userName)
        {
            List<string> names = new List<string>();
            foreach (XmlElement user in document.DocumentElement.SelectNodes("User"))
            {
                if (!string.Equals(user.GetAttribute("Name"), userName, StringComparison.OrdinalIgnoreCase))
                    continue;
                foreach (XmlElement script in user.SelectNodes("Script"))
                {
                    string name = script.InnerText.Trim();
                    names.Add(name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? Path.GetFileNameWithoutExtension(name) : name);
                }
            }
            return names;
        }
    }
}
