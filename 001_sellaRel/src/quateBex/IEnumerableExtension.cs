/*
 * Turns any sequence into an XML string with one parent element and one child element per item,
 * where a caller's delegate writes each child's attributes.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace quateBex
{
    public static class IEnumerableExtension
    {
        public delegate void DoWork<T>(XmlWriter writer, T item);

        /// <summary>
        /// Uses "item" as the child element name.
        /// </summary>
        public static string ToXml<T>(this IEnumerable<T> list, string parentNodeName, DoWork<T> doWork)
        {
            return ToXml<T>(list, parentNodeName, "item", doWork);
        }

        /// <summary>
        /// A null list gives an empty string, while an empty list gives a lone parent element.
        /// CheckCharacters makes characters that are not valid in XML throw.
        /// </summary>
        public static string ToXml<T>(this IEnumerable<T> list, string parentNodeName, string childNodeName, DoWork<T> doWork)
        {
            var sb = new StringBuilder(100);
            if (list != null)
            {
                var settings = new XmlWriterSettings()
                {
                    OmitXmlDeclaration = true,
                    CheckCharacters = true,
                    CloseOutput = true
                };
                using (var w = XmlWriter.Create(sb, settings))
                {
                    w.WriteStartDocument();
                    w.WriteStartElement(parentNodeName);
                    foreach (T item in list)
                    {
                        w.WriteStartElement(childNodeName);
                        // Runs right after the child start tag, so attributes the delegate writes
                        // land on that child.
                        doWork(w, item);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteEndDocument();
                }
            }
            // Read only after the using block has disposed the writer, which flushes all output
            // into the builder.
            return sb.ToString();
        }
    }
}
