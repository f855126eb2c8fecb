#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using sellaRel.nBlExceptions;
using quateBex;

#endregion

namespace sellaRel.nDirectory
{
	/// <summary>
	/// Facet
	/// </summary>
	[Serializable]
	public class Facet : BaseObj
	{
		#region Local Variables

		private int _FacetIndexID;
		private int _FieldID;
		private string _FieldName;
		private int _SortOrder;
		private int _CategoryID;
		private string _CategoryName;
		private bool _Selected;
		private string _FacetValue;
		private int _Count;
		private bool _Collapsed;
		private bool _ShowMore;
		private string _DisplayName;
		private bool _SearchAdd;
		private string _PubType;
		private int _DisplayOrder;

		#endregion

		#region Public Properties
		[DALColumn("facet_index_id")]
		public int FacetIndexID
		{
			get { return _FacetIndexID; }
			set { _FacetIndexID = value; }
		}
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }

        [DALColumn("pub_field_name")]
        public string FieldName
		{
            get { return _FieldName; }
            set { _FieldName = value; }
		}
		[DALColumn("pub_field_id")]
		public int FieldID
		{
			get { return _FieldID; }
			set { _FieldID = value; }
		}

		[DALColumn("category_id")]
		public int CategoryID
		{
			get { return _CategoryID; }
			set { _CategoryID = value; }
		}

        [DALColumn("profile_category")]
        public string CategoryName
		{
            get { return _CategoryName; }
            set { _CategoryName = value; }
		}

        [DALColumn("pub_field_value")]
        public string FacetValue
		{
            get { return _FacetValue; }
            set { _FacetValue = value; }
		}

		public bool Selected
		{
			get { return _Selected; }
			set { _Selected = value; }
		}

		[DALColumn("facet_count")]
		public int Count
		{
			get { return _Count; }
			set { _Count = value; }
		}

		public bool ShowMore
		{
			get { return _ShowMore; }
			set { _ShowMore = value; }
		}

		public bool Collapsed
		{
			get { return _Collapsed; }
			set { _Collapsed = value; }
		}

		[DALColumn("display_name")]
		public string DisplayName
		{
			get { return _DisplayName; }
			set { _DisplayName = value; }
		}

		public bool SearchAdd
		{
			get { return _SearchAdd; }
			set { _SearchAdd = value; }
		}

		[DALColumn("pub_type")]
		public string PubType
		{
			get { return _PubType; }
			set { _PubType = value; }
		}

		[DALColumn("facet_display_order")]
		public int DisplayOrder
		{
			get { return _DisplayOrder; }
			set { _DisplayOrder = value; }
		}
		#endregion

		#region Public Static Methods

		/// <summary>
		/// Gets the Facet List for SearchFaceting
		/// </summary>
		/// <param name="SchoolID">SchoolID</param>
		/// <param name="loggedInUserId">The logged in user id.</param>
		/// <returns>List Facet</returns>
		public static List<Facet> FacetsGetAll(int SchoolID, int loggedInUserId)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).FacetsGet(loggedInUserId);
			return (cCBO.FillList<Facet>(idr));
		}

		public static List<Facet> DirectoryFacetsInitialGet(int SchoolID, int viewerID, int directoryID, int facetIndexID)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsInitialGet(viewerID, directoryID, facetIndexID);
			return (cCBO.FillList<Facet>(idr));
		}

		/// <summary>
		/// Gets the directories initial all.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="viewerID">The viewer ID.</param>
		/// <param name="directoryID">The directory ID.</param>
		/// <returns>List Facet</returns>
		public static List<Facet> DirectoryFacetsInitialGetAll(int SchoolID, int viewerID, int directoryID)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsInitialGetAll(viewerID, directoryID);
			return (cCBO.FillList<Facet>(idr));
		}

		public static List<Facet> DirectoryFacetsXMLGet(int SchoolID, int viewerID, int directoryID, string facetXML, int facetIndexID)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsXMLGet(viewerID, directoryID, facetXML, facetIndexID);
			return (cCBO.FillList<Facet>(idr));
		}

		/// <summary>
		/// Directories the facets XM l_ get all.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="viewerID">The viewer ID.</param>
		/// <param name="directoryID">The directory ID.</param>
		/// <param name="facetXML">The facet XML.</param>
		/// <returns>List Facet</returns>
		public static List<Facet> DirectoryFacetsXMLGetAll(int SchoolID, int viewerID, int directoryID, string facetXML)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsXMLGetAll(viewerID, directoryID, facetXML);
			return (cCBO.FillList<Facet>(idr));
		}

		public static List<Facet> DirectoryFacetsValueGet(int SchoolID, int viewerID, int directoryID, string search, int facetIndexID, bool nameOnly)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsValueGet(viewerID, directoryID, search, facetIndexID, nameOnly);
			return (cCBO.FillList<Facet>(idr));
		}

		/// <summary>
		/// Directories the facets value get all.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="viewerID">The viewer ID.</param>
		/// <param name="directoryID">The directory ID.</param>
		/// <param name="search">The search.</param>
		/// <param name="nameOnly">if set to <c>true</c> [name only].</param>
		/// <returns>List Facet</returns>
		public static List<Facet> DirectoryFacetsValueGetAll(int SchoolID, int viewerID, int directoryID, string search, bool nameOnly)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsValueGetAll(viewerID, directoryID, search, nameOnly);
			return (cCBO.FillList<Facet>(idr));
		}

		public static List<Facet> DirectoryFacetsValueAndXMLGet(int SchoolID, int viewerID, int directoryID, string search, string facetXML, int facetIndexID, bool nameOnly)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsValueAndXMLGet(viewerID, directoryID, search, facetXML, facetIndexID, nameOnly);
			return (cCBO.FillList<Facet>(idr));
		}

		/// <summary>
		/// Directories the facets value and XM l_ get all.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="viewerID">The viewer ID.</param>
		/// <param name="directoryID">The directory ID.</param>
		/// <param name="search">The search.</param>
		/// <param name="facetXML">The facet XML.</param>
		/// <param name="nameOnly">if set to <c>true</c> [name only].</param>
		/// <returns>List Facet</returns>
		public static List<Facet> DirectoryFacetsValueAndXMLGetAll(int SchoolID, int viewerID, int directoryID, string search, string facetXML, bool nameOnly)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsValueAndXMLGetAll(viewerID, directoryID, search, facetXML, nameOnly);
			return (cCBO.FillList<Facet>(idr));
		}
		#endregion

        #region Public Static XML Methods

        /// <summary>
        /// Serializes the XML.
        /// </summary>
        /// <param name="facetList">The facet list.</param>
        /// <returns>XML</returns>
        public static string SerializeXML(List<Facet> facetList)
        {
            StringWriter sw = new StringWriter();
            XmlSerializer ser = new XmlSerializer(typeof(List<Facet>));
            ser.Serialize(sw, facetList);

            return sw.ToString();
        }


        /// <summary>
        /// Deserializes the XML.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>Facet List</returns>
        public static List<Facet> DeserializeXML(string source)
        {
            List<Facet> result = new List<Facet>();

            if (source.Length > 0)
            {
                XmlSerializer ser = new XmlSerializer(typeof(List<Facet>));
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(new StringReader(source), readerSettings))
                {
                    result = (List<Facet>)ser.Deserialize(reader);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds specific XML based on FACETS for the Search GET
        /// </summary>
        /// <param name="excludeId">Exclude ID - This is the ID the user is currently updating. Note we dont pass in the value (id_value)</param>
        /// <param name="selectedFacets">The selected facets.</param>
        /// <returns>The facet XML, or an empty string when no facet was written</returns>
        public static string GetFacetXMLForDirectorySearch(int excludeId, List<string> selectedFacets)
        {
            bool isValid = false;
            XmlWriterSettings settings;
            XmlWriter writer = null;
            StringBuilder sb = null;

            settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            sb = new StringBuilder("");
            writer = XmlWriter.Create(sb, settings); // create our XMLWriter
            writer.WriteStartDocument();
            writer.WriteStartElement("facets");
            if (selectedFacets != null && selectedFacets.Count > 0)
            {
                //we selected some facets but will only write out a selected few
                char[] seperator = { '_' };
                string[] indexID_Value = null;
                foreach (var facet in selectedFacets)
                {
                    // looks like 12_value
                    if(facet.IndexOf("_", StringComparison.Ordinal) > 0)
					{
						indexID_Value = facet.Split(seperator, 2);

						//we need to exclude the one the user is updating (exluding the value)
						// tie search by passing in the facet index id (path is relative)
						if (indexID_Value[0] != excludeId.ToString(System.Globalization.CultureInfo.InvariantCulture))
						{
							isValid = true;
							writer.WriteStartElement("facet");
							writer.WriteAttributeString("facet_index_id", indexID_Value[0]);
							writer.WriteAttributeString("facet_value", indexID_Value[1]);
							writer.WriteEndElement();//element
						}
                    }
                    else
                    {
                        Exception ex = new cBLException("Invalid data format for facet string ([facet_index_id]_[value]).", ExceptionCode.IntegrityError);
                        throw ex;
                    }
                }//foreach
            }//if
            writer.WriteEndElement(); //end the </facets> node
            writer.WriteEndDocument();//just ending for sanity sake
            writer.Close();

            if (isValid)
            {
                return sb.ToString();
            }
            return string.Empty;
        }

		#endregion

	} // end Facet class
}
