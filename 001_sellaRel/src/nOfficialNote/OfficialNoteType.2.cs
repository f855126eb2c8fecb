/*
 * Reads, lists, saves and deletes official note types through the data provider that
 * DbProviderFactory picks for the school id. Column-mapped properties are filled from reader rows
 * by cCBO, and OfficialNoteTypeGet also fills the nested access group and template lists from
 * further tables of the same DataSet. Before a create or update, the two Generate methods flatten
 * AccessGroupList and Templates into the AccessGroupXml and TemplateXml strings. That way the
 * object handed to OfficialNoteTypeSave carries XML that matches its current lists.
 */
using System.Collections.Generic;
using System.Text;
using quateBex;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using clEnum;
using System.Data;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nOfficialNote;

namespace sellaRel.nOfficialNote
{
    public class OfficialNoteType : BaseObj,IOfficialNoteType
    {
        #region Properties

        [DALColumn("comment_type_id")]
        [System.Runtime.Serialization.DataMember]
        public int? OfficialNoteTypeId { get; set; }

        [DALColumn("short_description")]
        [System.Runtime.Serialization.DataMember]
        public string ShortDescription { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        [DALColumn("approval_required")]
        [System.Runtime.Serialization.DataMember]
        public bool ApprovalRequired { get; set; }

        [DALColumn("email_on_create")]
        [System.Runtime.Serialization.DataMember]
        public bool EmailOnCreate { get; set; }

        [DALColumn("current_year_only")]
        [System.Runtime.Serialization.DataMember]
        public bool CurrentYearOnly { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("inactive")]
        public bool Inactive { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("category_id")]
        public int CategoryId { get; set; }

        public string GradeLevelXml { get; set; }

        /// <summary>
        /// Filled only by GenerateAccessGroupXml; it holds an empty string when AccessGroupList is
        /// null.
        /// </summary>
        public string AccessGroupXml { get; set; }

        public string TemplateXml { get; set; }

		[System.Runtime.Serialization.DataMember]
		public List<AccessGroupItem> AccessGroupList { get; set; }

		[System.Runtime.Serialization.DataMember]
		public List<TemplateItem> Templates { get; set; }

        [DALColumn("can_delete")]
        [System.Runtime.Serialization.DataMember]
        public bool CanDelete { get; set; }

        /// <summary>
        /// One access group's settings for a note type. Only id is column-mapped (access_group_id);
        /// the three flags become the dsply, rqrd and email attributes in the generated XML.
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        public class AccessGroupItem
        {
            [DALColumn("access_group_id")]
            [System.Runtime.Serialization.DataMember]
            public int id { get; set; }

            [System.Runtime.Serialization.DataMember]
            public bool display { get; set; }

            [System.Runtime.Serialization.DataMember]
            public bool required { get; set; }

            [System.Runtime.Serialization.DataMember]
            public bool email { get; set; }
        }

        [System.Runtime.Serialization.DataContract]
        public class TemplateItem
        {
            [DALColumn("template_id")]
            [System.Runtime.Serialization.DataMember]
            public int id { get; set; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Builds a groups element with one group child per list entry, in list order. Booleans are
        /// written with bool.ToString, so id 5, display true, required false and email true gives
        /// group id="5" dsply="True" rqrd="False" email="True" lmtlvl="0". A null list gives an
        /// empty string, while an empty list gives just an empty groups element.
        /// </summary>
        public void GenerateAccessGroupXml()
        {
            var sb = new StringBuilder();

            if (AccessGroupList != null)
            {

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                // WriteStartDocument below would otherwise emit an XML declaration, so the result
                // is a bare fragment.
                settings.OmitXmlDeclaration = true;

                // The writer buffers into sb; the Close call after the loop flushes it, and
                // reading sb before that could miss the tail of the XML.
                XmlWriter writer = XmlWriter.Create(sb, settings);

                writer.WriteStartDocument();
                writer.WriteStartElement("groups");

                foreach (AccessGroupItem objGrpAccess in AccessGroupList)
                {
                    writer.WriteStartElement("group");
                    writer.WriteAttributeString("id", objGrpAccess.id.ToString());
                    writer.WriteAttributeString("dsply", objGrpAccess.display.ToString());
                    writer.WriteAttributeString("rqrd", objGrpAccess.required.ToString());
                    writer.WriteAttributeString("email", objGrpAccess.email.ToString());
                    // Every group gets the same fixed lmtlvl of 0; no item property feeds it.
                    writer.WriteAttributeString("lmtlvl", "0");
                    writer.WriteEndElement();

                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            // Assigned on every call, so a null list also overwrites any earlier XML with an empty
            // string.
            AccessGroupXml = sb.ToString();

        }

        /// <summary>
        /// Same pattern as GenerateAccessGroupXml: a templates element with one template child
        /// carrying each id, or an empty string when Templates is null.
        /// </summary>
        public void GenerateTemplateXml()
        {
            var sb = new StringBuilder();

            if (Templates != null)
            {

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                XmlWriter writer = XmlWriter.Create(sb, settings);

                writer.WriteStartDocument();
                writer.WriteStartElement("templates");

                foreach (TemplateItem objTemplateItem in Templates)
                {
                    writer.WriteStartElement("template");
                    writer.WriteAttributeString("id", objTemplateItem.id.ToString());
                    writer.WriteEndElement();

                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            TemplateXml = sb.ToString();

        }

        /// <summary>
        /// This function is used to get the list of official note types for a particular school using the Status and Category Id as search parameters.
        /// </summary>
        /// <param name="schoolId">The ID of the school in which we need to check.</param>
        /// <param name="loggedInUserId">The Id of the user for which we need to search.</param>
        /// <param name="status">Contains the status value which will be used as a search parameter.</param>
        /// <param name="categoryId">Contains the category Id of the note type which will be used in the search criteria</param>
        /// <returns>A list of OfficialNoteType</returns>
        public static List<OfficialNoteType> OfficialNoteTypeList(int schoolId, int loggedInUserId, int? status, int categoryId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "OfficialNoteType.OfficialNoteTypeList");

            // Each returned row becomes one OfficialNoteType through its DALColumn mappings; a
            // null status is passed to the provider as is.
            return cCBO.FillList<OfficialNoteType>(((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteTypeList(status,
                categoryId));
        }

        /// <summary>
        /// This function is used to get the official note type against an Id.
        /// </summary>
        /// <param name="schoolId">The ID of the school in which we need to check.</param>
        /// <param name="loggedInUserId">The Id of the user for which we need to check if he/she has permissions to view the data.</param>
        /// <param name="officialNoteTypeId">The ID of the note type for which we need to get the data.</param>
        /// <returns>A list of OfficialNoteType</returns>
        public static OfficialNoteType OfficialNoteTypeGet(int schoolId, int loggedInUserId, int officialNoteTypeId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "OfficialNoteType.OfficialNoteTypeGet");

            // The DataSet is read by fixed table position: table 0 holds the type row, table 2 its
            // access groups and table 3 its templates. Table 1 is not read here, so the provider's
            // table order must stay as it is.
            DataSet dsOfficialNoteType = ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteTypeGet(officialNoteTypeId);

            OfficialNoteType returnObj = cCBO.FillType<OfficialNoteType>(dsOfficialNoteType.Tables[0].CreateDataReader());
            returnObj.AccessGroupList = cCBO.FillList<AccessGroupItem>(dsOfficialNoteType.Tables[2].CreateDataReader());
            returnObj.Templates = cCBO.FillList<TemplateItem>(dsOfficialNoteType.Tables[3].CreateDataReader());


            // Disposed only after all three readers have been consumed; the returned object keeps
            // plain lists and no link to the DataSet.
            dsOfficialNoteType.Dispose();
            return returnObj;
        }

        #endregion

        #region Parent overridden methods

        /// <summary>
        /// Regenerates both XML strings from the current lists right before saving, so edits made
        /// to the lists after the last generation are included. Returns 0 whatever the save does.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "OfficialNoteType.CreateObject", cEnum.ActionType.Insert);

            GenerateAccessGroupXml();
            GenerateTemplateXml();

            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(school_id.Value)).OfficialNoteTypeSave(this);

            return 0;
        }

        /// <summary>
        /// Calls the same OfficialNoteTypeSave as CreateObject, so create and update differ here
        /// only in the logged label.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "OfficialNoteType.UpdateObject", cEnum.ActionType.Insert);

            GenerateAccessGroupXml();
            GenerateTemplateXml();

            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(school_id.Value)).OfficialNoteTypeSave(this);

            return 0;
        }

        /// <summary>
        /// Passes the whole object and the user id to the provider; no XML is regenerated, since
        /// the lists play no part in this call.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "OfficialNoteType.DeleteObject", cEnum.ActionType.Delete);

            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(school_id.Value)).OfficialNoteTypeDelete(loggedInUserId, this);

            return 0;
        }
        #endregion
    }
}
