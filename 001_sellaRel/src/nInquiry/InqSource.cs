/*
 * Represents an admissions inquiry source and moves lists of them to and from the school's inquiry
 * provider. InqSourceGet loads every source. ListUpdate turns a client-edited list into one
 * SOURCES XML string through GenerateSourceXml and hands it to the provider, with the user id, for
 * a bulk update in which DeleteInd marks rows to remove.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nInquiry
{
    /// <summary>
    /// Inquiry Sources
    /// </summary>    
    [DataContract]
    public class InqSource : BaseObj, IInqSource
    {
        #region Properties

        /// <summary>
        /// Nullable; a null id leaves the SID attribute out of the update XML.
        /// </summary>
        [DataMember]
        [DALColumn("pk")]
        public int? InqSourceId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string InqSourceLabel { get; set; }

        /// <summary>
        /// Nullable; the update XML writes null as 0.
        /// </summary>
        [DataMember]
        [DALColumn("web_ind")]
        public bool? WebInd { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        /// <summary>
        /// Read from the database only; it is not part of the update XML.
        /// </summary>
        [DataMember]
        [DALColumn("lock_ind")]
        public int LockInd { get; set; }

        //(giving this a pascal on client and datacontract just makes it easier to handle in the javascript so that we can more easily test what status its in (rather than having to test against empty strings
        //as long as delete is populated with both deletese and updates - any time it is populated we know we have deleted something so we can reduce xml size
        [DataMember]
        public bool DeleteInd { get; set; }

        #endregion


        #region Methods

        /// <summary>
        /// Get list of inquiry sources
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<InqSource> InqSourceGet(int schoolId, int loggedInUserId)
        {
            List<InqSource> ret = cCBO.FillList<InqSource>(((IDbDataProviderForInquiry)DbProviderFactory.GetDbProvider(schoolId)).InqSourceGet(null));
            return ret;
        }

        /// <summary>
        /// Update list of inquiry sources
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="sources"></param>
        public static void ListUpdate(int schoolId, int loggedInUserId, List<InqSource> sources)
        {
            // An empty list skips the provider call, so no XML is sent.
            if (sources.Count > 0)
            {
                ((IDbDataProviderForInquiry)DbProviderFactory.GetDbProvider(schoolId)).InqSourceListUpdate(GenerateSourceXml(sources), loggedInUserId);
            }
        }

        /// <summary>
        /// Take a collection of InqSources and flatten it into an xml structure.
        /// Xml will be used in ListUpdate to do a bulk update (including controlled deletes) on inqsources
        /// </summary>
        /// <param name="sources"></param>
        /// <returns></returns>
        private static string GenerateSourceXml(List<InqSource> sources)
        {
            XElement section = new XElement("SOURCES");
            foreach (InqSource source in sources)
            {
                XElement row = new XElement("SOURCE");
                // Rows without an id get no SID attribute, which sets them apart from rows that
                // carry an existing id.
                if (source.InqSourceId != null) row.SetAttributeValue("SID", source.InqSourceId);
                // XElement.SetAttributeValue removes the attribute when the value is null, so a
                // null label leaves SName out.
                row.SetAttributeValue("SName", source.InqSourceLabel);
                // Convert.ToInt32 maps true to 1 and false or null to 0, so WebInd null writes
                // Web="0". SortOrder is not sent.
                row.SetAttributeValue("Web", Convert.ToInt32(source.WebInd));
                row.SetAttributeValue("Delete", Convert.ToInt32(source.DeleteInd));
                section.Add(row);
            }
            // Example: a source with id 4, label Open House, WebInd true and DeleteInd false
            // becomes a SOURCE element with SID="4" SName="Open House" Web="1" Delete="0" inside
            // SOURCES. ToString formats the result with indentation.
            return section.ToString();
        }




        #endregion
    }
}
