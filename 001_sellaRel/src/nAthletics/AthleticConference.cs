/*
 * A conference is a name with an optional id. Id reads internal_id, or NoConferenceId when it is
 * unset. BulkUpdate turns a whole list into one XML string and hands it to the data layer in a
 * single call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

using quateBex;

namespace sellaRel.nAthletics
{
    [DataContract]
    public class AthleticConference : BaseObj
    {
        public const int NoConferenceId = 0;

        #region public methods & events
        /// <summary>
        /// The list becomes one XML string, which is passed to AthleticOpponentBulk.
        /// </summary>
        public static void BulkUpdate(int schoolId, List<AthleticConference> items)
        {
            DbProviderFactory.GetDbProvider(schoolId).AthleticOpponentBulk(BuildBulkXml(items));
        }
        #endregion

        #region private methods & events
        /// <summary>
        /// Produces &lt;conferences&gt;&lt;conference conference_id="3"
        /// conference_description="Name"/&gt;…&lt;/conferences&gt; without an XML declaration. An
        /// empty list gives an empty string. Any error while writing clears the builder and is
        /// rethrown, so the caller never gets partial XML.
        /// </summary>
        private static string BuildBulkXml(List<AthleticConference> items)
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriterSettings settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                try
                {
                    if (items.Count > 0)
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("conferences");

                        foreach (AthleticConference conf in items)
                        {
                            // create node 
                            writer.WriteStartElement("conference");
                            // A conference whose Id is NoConferenceId gets no conference_id
                            // attribute.
                            if (conf.Id > 0)
                                writer.WriteAttributeString("conference_id", conf.Id.ToString());
                            writer.WriteAttributeString("conference_description", conf.Name);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Close();
                    }
                }
                catch (Exception)
                {
                    sb.Remove(0, sb.Length);
                    throw;
                }
            }
            return sb.ToString();
        }
        #endregion

        #region properties
        [DALColumn("conference_name")]
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        [DALColumn("conference_id")]
        public new int Id
        {
             get { return (this.internal_id != null ? this.internal_id.Value : NoConferenceId);  }
             set { internal_id = value; }
        }
        #endregion
    }
}
