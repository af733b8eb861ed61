/*
 * Wraps one XmlDocument that LoadXml replaces and the Query methods read. Each query returns a
 * plain value instead of nodes, so callers need no null checks.
 */
namespace InstallerBuildTool
{
    using System;
    using System.Xml;

    /// <summary>
    /// Reads the tool's settings XML (Settings.xml) with XPath queries. A missing or unreadable file
    /// leaves an empty document, so every query then answers empty, 0 or false.
    /// </summary>
    public class XMLDataParameters
    {
        private XmlDocument xmlDocument = new XmlDocument();

        public void LoadXml(string xmlFilePath)
        {
            // A fresh document is made before loading, so a failed load leaves nothing behind from
            // an earlier file.
            xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.Load(xmlFilePath);
            }
            catch (Exception ex)
            {
                CLogger.ReportToLogFile("Settings XML not loaded: " + ex.Message);
            }
        }

        public string QueryString(string xpath)
        {
            XmlNode node = xmlDocument.SelectSingleNode(xpath);
            return node == null ? string.Empty : node.InnerText;
        }

        public bool QueryExists(string xpath)
        {
            return xmlDocument.SelectSingleNode(xpath) != null;
        }

        public int QueryCount(string xpath)
        {
            return xmlDocument.SelectNodes(xpath).Count;
        }

        public bool QueryBool(string xpath)
        {
            bool value;
            // Only text that bool.TryParse accepts as true, such as "true" or "True" with
            // surrounding spaces, gives true; "1" or "yes" give false.
            return bool.TryParse(QueryString(xpath).Trim(), out value) && value;
        }

        public string[] QueryStringAttribute(string xpath, string[] attributeNames)
        {
            string[] values = new string[attributeNames.Length];
            XmlNode node = xmlDocument.SelectSingleNode(xpath);
            for (int i = 0; i < attributeNames.Length; i++)
            {
                // A missing node or attribute gives an empty string at that position. For names
                // {"a", "b"} and a node with only a="x", the result is {"x", ""}.
                XmlAttribute attribute = node == null ? null : node.Attributes[attributeNames[i]];
                values[i] = attribute == null ? string.Empty : attribute.Value;
            }
            return values;
        }
    }
}
