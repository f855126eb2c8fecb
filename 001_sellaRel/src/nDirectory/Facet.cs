/*
 * Moves directory filter facets between the database and the directory search. Each static getter
 * makes one call on the school's cSqlDataProvider and turns the returned reader into a Facet list
 * with cCBO.FillList. The getter variants differ only in which filters they send: none, a facet
 * XML string, free-text search, or both. Each variant comes in a form narrowed to one facet index
 * and an All form without that argument. GetFacetXMLForDirectorySearch builds the facet XML from
 * "index_value" strings. SerializeXML and DeserializeXML turn a whole list into XmlSerializer text
 * and back.
 */
namespace sellaRel.nDirectory
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Xml;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml.Serialization;
    using System.Globalization;
    using quateBex;

	/// <summary>
	/// Facet object
	/// </summary>
	[Serializable]
    [DataContract]
    public class Facet : BaseObj
    {
        #region variables / properties
        [DataMember]
        [DALColumn("facet_index_id")]
        public int FacetIndexID { get; set; }
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }
        [DataMember]
        [DALColumn("pub_field_name")]
        public string FieldName { get; set; }
        [DataMember]
        [DALColumn("pub_field_id")]
        public int FieldID { get; set; }
        [DataMember]
        [DALColumn("category_id")]
        public int CategoryID { get; set; }
        [DataMember]
        [DALColumn("profile_category")]
        public string CategoryName { get; set; }
        [DataMember]
        [DALColumn("pub_field_value")]
        public string FacetValue { get; set; }
        /// <summary>
        /// Selected, like ShowMore, Collapsed and SearchAdd, has no DALColumn attribute, so nothing
        /// here ties it to a reader column. It still travels through the data contract and through
        /// SerializeXML, because it is a public read/write property.
        /// </summary>
        [DataMember]
        public bool Selected { get; set; }
        [DataMember]
        [DALColumn("facet_count")]
        public int Count { get; set; }
        [DataMember]
        public bool ShowMore { get; set; }
        [DataMember]
        public bool Collapsed { get; set; }
        [DataMember]
        [DALColumn("display_name")]
        public string DisplayName { get; set; }
        [DataMember]
        public bool SearchAdd { get; set; }
        [DataMember]
        [DALColumn("pub_type")]
        public string PubType { get; set; }
        [DataMember]
        [DALColumn("facet_display_order")]
        public int DisplayOrder { get; set; }
        #endregion

        /// <summary>
        /// Keyed only on the logged-in user, not on any directory.
        /// </summary>
        public static List<Facet> FacetsGetAll(int SchoolID, int loggedInUserId)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).FacetsGet(loggedInUserId);
            return cCBO.FillList<Facet>(dr);
        }

        /// <summary>
        /// The Initial pair sends neither search text nor facet XML. This one passes facetIndexID
        /// on to the provider, while DirectoryFacetsInitialGetAll has no index argument.
        /// </summary>
        public static List<Facet> DirectoryFacetsInitialGet(int SchoolID, int viewerID, int directoryID, int facetIndexID)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsInitialGet(viewerID, directoryID, facetIndexID);
            return cCBO.FillList<Facet>(dr);
        }

        public static List<Facet> DirectoryFacetsInitialGetAll(int SchoolID, int viewerID, int directoryID)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsInitialGetAll(viewerID, directoryID);
            return cCBO.FillList<Facet>(dr);
        }

        /// <summary>
        /// facetXML is passed through unchanged; GetFacetXMLForDirectorySearch in this class builds
        /// a string of that form, or String.Empty when no facet is left.
        /// </summary>
        public static List<Facet> DirectoryFacetsXMLGet(int SchoolID, int viewerID, int directoryID, string facetXML, int facetIndexID)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsXMLGet(viewerID, directoryID, facetXML, facetIndexID);
            return cCBO.FillList<Facet>(dr);
        }

        public static List<Facet> DirectoryFacetsXMLGetAll(int SchoolID, int viewerID, int directoryID, string facetXML)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsXMLGetAll(viewerID, directoryID, facetXML);
            return cCBO.FillList<Facet>(dr);
        }

        /// <summary>
        /// search and nameOnly go straight to the provider; this layer does no trimming or checking
        /// of the search text.
        /// </summary>
        public static List<Facet> DirectoryFacetsValueGet(int SchoolID, int viewerID, int directoryID, string search, int facetIndexID, bool nameOnly)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsValueGet(viewerID, directoryID, search, facetIndexID, nameOnly);
            return cCBO.FillList<Facet>(dr);
        }

        public static List<Facet> DirectoryFacetsValueGetAll(int SchoolID, int viewerID, int directoryID, string search, bool nameOnly)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsValueGetAll(viewerID, directoryID, search, nameOnly);
            return cCBO.FillList<Facet>(dr);
        }

        public static List<Facet> DirectoryFacetsValueAndXMLGet(int SchoolID, int viewerID, int directoryID, string search, string facetXML, int facetIndexID, bool nameOnly)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsValueAndXMLGet(viewerID, directoryID, search, facetXML, facetIndexID, nameOnly);
            return cCBO.FillList<Facet>(dr);
        }

        public static List<Facet> DirectoryFacetsValueAndXMLGetAll(int SchoolID, int viewerID, int directoryID, string search, string facetXML, bool nameOnly)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsValueAndXMLGetAll(viewerID, directoryID, search, facetXML, nameOnly);
            return cCBO.FillList<Facet>(dr);
        }

        /// <summary>
        /// A StringWriter reports UTF-16, so the text begins with an XML declaration naming utf-16.
        /// DeserializeXML reads that back from a string.
        /// </summary>
        public static string SerializeXML(List<Facet> facetList)
        {
            using (var writer = new StringWriter())
            {
                //create the serializer for a list of facets
                XmlSerializer serializer = new XmlSerializer(typeof(List<Facet>));
                //serialize it as the writer notes the changes
                serializer.Serialize(writer, facetList);
                return writer.ToString();
            }
        }

        /// <summary>
        /// An empty source yields an empty list instead of an exception. A null source throws
        /// NullReferenceException at the Length check, and malformed XML makes the serializer throw
        /// InvalidOperationException.
        /// </summary>
        public static List<Facet> DeserializeXML(string source)
        {
            var item = new List<Facet>();
            if (source.Length > 0)
            {
                var serializer = new XmlSerializer(typeof(List<Facet>));
                using (StringReader reader = new StringReader(source))
                {
                    item = (List<Facet>)serializer.Deserialize(reader);
                }
            }
                return item;

        }

        /// <summary>
        /// Builds the facet filter XML for the directory search calls from strings of the form
        /// "facetIndexId_value", leaving out every facet whose index equals excludeId. Example:
        /// excludeId 3 with {"3_Red", "5_Blue"} gives &lt;facets&gt;&lt;facet facet_index_id="5"
        /// facet_value="Blue" /&gt;&lt;/facets&gt;. If nothing survives, or the list is null or
        /// empty, the result is String.Empty rather than an empty &lt;facets /&gt; element.
        /// </summary>
        public static string GetFacetXMLForDirectorySearch(int excludeId, List<string> selectedFacets)
        {
            // Becomes true only once a facet element has been written; at the end it decides
            // between returning the XML and returning String.Empty.
            bool anyFacetsForSearch = false;
            
            // OmitXmlDeclaration makes the result start directly at <facets>, and CheckCharacters
            // makes the writer reject characters that XML does not allow.
            var settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            var result = new StringBuilder("");
            using (var writer = XmlWriter.Create(result, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("facets");

                if (selectedFacets != null && selectedFacets.Count > 0)
                {
                    //build Selected Facets XML
                    string[] selFacet = null;
                    foreach (string xs in selectedFacets)
                    {
                        // The underscore must be present and must not be the first character, so
                        // "Red" and "_Red" both reach the exception below. The whole call then
                        // fails, even when earlier entries were valid.
                        if (xs.IndexOf("_", StringComparison.Ordinal) > 0)
                        {
                            selFacet = xs.Split(new[] { '_' }, 2);
                            // This is an ordinal text compare against the invariant-culture form
                            // of excludeId, so "03_x" is not treated as index 3.
                            if (selFacet[0] != excludeId.ToString(CultureInfo.InvariantCulture))
                            {
                                anyFacetsForSearch = true;
                                writer.WriteStartElement("facet");
                                writer.WriteAttributeString("facet_index_id", selFacet[0]);
                                writer.WriteAttributeString("facet_value", selFacet[1]);
                                writer.WriteEndElement();
                            }
                        }
                        else
                        {
                            throw new nBlExceptions.cBLException("Invalid data format for facet string ([facet_index_id]_[value]).", nBlExceptions.ExceptionCode.DIRECTORY_FACET_INVALID_FORMAT);
                        }
                    }
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            if (anyFacetsForSearch)
                return result.ToString();
            else
                return String.Empty;
        }        
    }
}
