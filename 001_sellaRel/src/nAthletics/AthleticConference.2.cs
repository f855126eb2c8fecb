/*
 * Holds an athletic conference's name and id, and turns a list of conferences into one XML string
 * for a single bulk call to the school's database provider. BuildBulkXml writes a conferences root
 * with one conference element per item, and any failure while writing clears the output and is
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;

using quateBex;
using quateBex.nBusObjInterfaces.nAthletics;
using sellaRel;
using sellaRel.nBlExceptions;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// This class handles the database item of Athletic conferences
    /// Summary description for AthleticConference
    /// </summary>
    public class AthleticConference : BaseObj
    {
        /// <summary>
        /// Id reads as this value whenever internal_id is unset.
        /// </summary>
        public const int NoConferenceId = 0;

        [DALColumn("conference_name")]
        public string Name { get; set; }


        [DALColumn("conference_id")]
        public int Id
        {
            get
            {
                if (this.internal_id.HasValue)
                {
                    return this.internal_id.Value;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                this.internal_id = value;
            }
        }


        public static void BulkUpdate(int schoolId, List<AthleticConference> items)
        {
            DbProviderFactory.GetDbProvider(schoolId).AthleticOpponentBulk(BuildBulkXml(items));
        }


        private static string BuildBulkXml(List<AthleticConference> items)
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter writer = null;
            XmlWriterSettings ws = new XmlWriterSettings();
            ws.CheckCharacters = true;
            ws.CloseOutput = true;
            ws.OmitXmlDeclaration = true;
            writer = XmlWriter.Create(sb, ws);
            try
            {
                // An empty list writes nothing, so the provider receives an empty string.
                if (items.Count > 0)
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("conferences");
                    foreach (AthleticConference thisItem in items)
                    {
                        writer.WriteStartElement("conference");
                        // Items with Id 0 or less get no conference_id attribute. Example: {Id 7,
                        // "North"} and {Id 0, "South"} give <conferences><conference
                        // conference_id="7" conference_description="North" /><conference
                        // conference_description="South" /></conferences>, without an XML
                        // declaration.
                        if (thisItem.Id > 0)
                        {
                            writer.WriteAttributeString("conference_id", thisItem.Id.ToString());
                        }
                        writer.WriteAttributeString("conference_description", thisItem.Name);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement(); // </conferences>          
                    writer.WriteEndDocument(); // End document.
                    writer.Close();
                }
            }
            catch (Exception)
            {
                // Partial output is cleared on failure, so the caller never gets half-written XML.
                sb.Remove(0, sb.Length);
                throw;
            }
            return sb.ToString();
        }
    }
}
