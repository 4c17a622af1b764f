/*
 * Keeps settings as name and string-value pairs in memory, filled once from an XML file when the
 * type is first used. Each child element of the root becomes one entry, keyed by its local name.
 * Setters change only memory; SaveToFile writes every entry back as a child of a QuotePixSettings
 * root, recreating the folder if needed, so unsaved changes last only for the session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The user's settings, kept as named values in config.xml (QuotePixFileNames.ConfigFileName) in the user's
    /// application-data folder and read back at start.
    /// </summary>
    internal sealed partial class UserSettings
    {
        /// <summary>
        /// Built when the type is first touched; the file sits in a QuotePix folder under the
        /// roaming application-data folder, and a missing file yields empty settings.
        /// </summary>
        internal static UserSettings Current = Load(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuotePix"), QuotePixFileNames.ConfigFileName));

        private readonly string m_fileName;
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        private UserSettings(string fileName)
        {
            m_fileName = fileName;
        }

        /// <summary>
        /// The settings of a file; none when it does not exist yet.
        /// </summary>
        internal static UserSettings Load(string fileName)
        {
            UserSettings settings = new UserSettings(fileName);
            if (File.Exists(fileName))
            {
                // A repeated element name keeps the last value; attributes are ignored, and a
                // malformed file makes XDocument.Load throw.
                foreach (XElement element in XDocument.Load(fileName).Root.Elements()) { settings.m_values[element.Name.LocalName] = element.Value; }
            }
            return settings;
        }

        internal string UIVersion { get { return GetValue("UIVersion"); } set { SetValue("UIVersion", value); } }

        internal void SaveToFile()
        {
            XElement root = new XElement("QuotePixSettings");
            // A null value is written as an empty element and reads back as an empty string, not
            // null.
            foreach (KeyValuePair<string, string> pair in m_values) { root.Add(new XElement(pair.Key, pair.Value)); }
            // Creates the QuotePix folder on the first save; it does nothing when the folder
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(m_fileName));
            new XDocument(root).Save(m_fileName);
        }

        private string GetValue(string name)
        {
            string value;
            // An unknown name gives null, which GetFlag turns into false.
            return m_values.TryGetValue(name, out value) ? value : null;
        }

        private void SetValue(string name, string value)
        {
            m_values[name] = value;
        }
    }
}
