/*
 * Checks on the XML batches of recipient delivery statuses that are handed to the database.
 */
using System.Xml;

namespace clEmail.BBCS
{
    public static class RecipientStatus
    {
        /// <summary>
        /// True when the text is blank, is not XML, or its root element holds no child element
        /// (so there is no recipient status to store).
        /// </summary>
        public static bool IsEmptyXml(string recipientXml)
        {
            if (string.IsNullOrWhiteSpace(recipientXml))
                return true;
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(recipientXml);
            }
            catch (XmlException)
            {
                return true;
            }
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                    return false;
            }
            return true;
        }
    }
}
