/*
 * Holds the settings of an official note type and moves them to and from the school's
 * official-note data provider. Reads come back as a DataSet whose first table fills the type
 * itself and whose third and fourth tables fill its access groups and templates. Before any create
 * or update, the access-group and template lists are flattened into the AccessGroupXml and
 * TemplateXml strings, which travel with the object to the save call. Those strings are not data
 * members, so they hold content only after the Generate methods run. Delete sends the object
 * together with the acting user id.
 */
namespace sellaRel.nOfficialNote
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using quateBex;
    using quateBex.nDalInterfaces;

    /// <summary>
    /// OfficialNote type Object
    /// </summary>
    [DataContract]
    public class OfficialNoteType : BaseObj, quateBex.nBusObjInterfaces.nOfficialNote.IOfficialNoteType
    {
        /// <summary>
        /// Gets or sets the OfficialNote type identifier.
        /// OfficialNote type id.
        /// </summary>
        [DataMember]
        [DALColumn("comment_type_id")]
        public int? OfficialNoteTypeId { get; set; }
        

        /// <summary>
        /// Gets or sets the short description.
        /// The short description.
        /// </summary>
        [DALColumn("short_description")]
        [DataMember]
        public string ShortDescription { get; set; }

        /// <summary>
        /// Gets or sets the sort order.
        /// The sort order.
        /// </summary>
        [DALColumn("sort_order")]
        [DataMember]
        public int? SortOrder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether approval required.
        /// The approval required.
        /// </summary>
        [DALColumn("approval_required")]
        [DataMember]
        public bool ApprovalRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether email on create.
        /// The email on create.
        /// </summary>
        [DataMember]
        [DALColumn("email_on_create")]
        public bool EmailOnCreate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether current year only.
        /// The current year only.
        /// </summary>
        [DataMember]
        [DALColumn("current_year_only")]
        public bool CurrentYearOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether inactive.
        /// The inactive.
        /// </summary>
        [DataMember]
        [DALColumn("inactive")]
        public bool Inactive { get; set; }

        /// <summary>
        /// The category id
        /// </summary>
        [DALColumn("category_id")]
        [DataMember]
        public int CategoryId { get; set; }

        /// <summary>
        /// The grade level xml
        /// </summary>
        public string GradeLevelXml { get; set; }

        /// <summary>
        /// The access group xml
        /// </summary>
        public string AccessGroupXml { get; set; }

        /// <summary>
        /// Filled only by GenerateTemplateXml. Like AccessGroupXml it has no DataMember, so it is
        /// rebuilt from Templates rather than sent across the contract.
        /// </summary>
        public string TemplateXml { get; set; }

        /// <summary>
        /// Gets or sets the access group list.
        /// </summary>
        /// <value>
        /// The access group list.
        /// </value>
        [DataMember]
        public List<AccessGroupItem> AccessGroupList { get; set; }

        /// <summary>
        /// Gets or sets the templates.
        /// </summary>
        /// <value>
        /// The templates.
        /// </value>
        [DataMember]
        public List<TemplateItem> Templates { get; set; }

        /// <summary>
        /// Used to check if the note can be deleted.
        /// </summary>
        /// <value>
        ///    <c>true</c> if this instance can delete; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        [DALColumn("can_delete")]
        public bool CanDelete { get; set; }
        
        /// <summary>
        /// Generates the access group XML.
        /// </summary>
        public void GenerateAccessGroupXml()
        {
            // A null AccessGroupList leaves AccessGroupXml as an empty string, while an empty list
            // gives <groups />. Either way the previous value is overwritten.
            StringBuilder sb = new StringBuilder();
            if (this.AccessGroupList != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    // WriteStartDocument opens a full document, but OmitXmlDeclaration keeps the
                    // declaration out, so the string starts directly with the groups element.
                    writer.WriteStartDocument();
                    writer.WriteStartElement("groups");
                    foreach (AccessGroupItem item in this.AccessGroupList)
                    {
                        writer.WriteStartElement("group");
                        writer.WriteAttributeString("id", item.id.ToString());
                        // Flags are written with bool.ToString and so appear as True or False. A
                        // group with id 4 that is displayed and emailed but not required gives
                        // <group id="4" dsply="True" rqrd="False" email="True" lmtlvl="0" />.
                        writer.WriteAttributeString("dsply", item.display.ToString());
                        writer.WriteAttributeString("rqrd", item.required.ToString());
                        writer.WriteAttributeString("email", item.email.ToString());
                        // lmtlvl is always written as 0; no property of AccessGroupItem feeds it.
                        writer.WriteAttributeString("lmtlvl", "0");
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }

            this.AccessGroupXml = sb.ToString();
        }

        /// <summary>
        /// Mirrors GenerateAccessGroupXml for Templates but writes only each id, for example
        /// &lt;templates&gt;&lt;template id="2" /&gt;&lt;template id="9" /&gt;&lt;/templates&gt;. A
        /// null list stores an empty string.
        /// </summary>
        public void GenerateTemplateXml()
        {
            StringBuilder sb = new StringBuilder();
            if (this.Templates != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("templates");
                    foreach (TemplateItem item in this.Templates)
                    {
                        writer.WriteStartElement("template");
                        writer.WriteAttributeString("id", item.id.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }

            this.TemplateXml = sb.ToString();
        }

        /// <summary>
        /// OfficialNote Type List
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="status"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public static List<OfficialNoteType> OfficialNoteTypeList(int schoolId, int loggedInUserId, int? status, int categoryId)
        {
            // Only status and categoryId reach the provider. Each returned row fills one
            // OfficialNoteType through its DALColumn mappings.
            List<OfficialNoteType> OfficialNoteTypeList = cCBO.FillList<OfficialNoteType>(((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteTypeList(status, categoryId));
            return OfficialNoteTypeList;
        }

        /// <summary>
        /// Official Note Type Get.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="officialNoteTypeId"></param>
        /// <returns></returns>
        public static OfficialNoteType OfficialNoteTypeGet(int schoolId, int loggedInUserId, int officialNoteTypeId)
        {
            // The provider must return at least four tables: table 0 holds the type row, table 2
            // the access groups and table 3 the templates, while table 1 is not read here. A
            // missing table makes Tables[n] throw.
            DataSet ds = ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(schoolId)).OfficialNoteTypeGet(officialNoteTypeId);
            OfficialNoteType info = cCBO.FillType<OfficialNoteType>(ds.Tables[0].CreateDataReader());
            // cCBO.FillList builds the AccessGroupItem objects, and among their members only id
            // carries a DALColumn mapping.
            info.AccessGroupList = cCBO.FillList<AccessGroupItem>(ds.Tables[2].CreateDataReader());
            info.Templates = cCBO.FillList<TemplateItem>(ds.Tables[3].CreateDataReader());
            // The DataSet is disposed only after all three readers have been consumed into the
            // returned object.
            ds.Dispose();
            return info;
        }

        /// <summary>
        /// Create object.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int CreateObject(int loggedInUserId)
        {
            // Both XML strings are regenerated from the current lists just before saving, so
            // changes made to AccessGroupList or Templates since the last save are picked up.
            // school_id must be set or Value throws.
            this.GenerateAccessGroupXml();
            this.GenerateTemplateXml();
            return ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(this.school_id.Value)).OfficialNoteTypeSave(this);
        }

        /// <summary>
        /// Update object.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Update makes the same OfficialNoteTypeSave call as create and returns 0.
            this.GenerateAccessGroupXml();
            this.GenerateTemplateXml();
            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(this.school_id.Value)).OfficialNoteTypeSave(this);
            return 0;
        }

        /// <summary>
        /// Passes loggedInUserId and the whole object to OfficialNoteTypeDelete without
        /// regenerating the XML strings first.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForOfficialNote)DbProviderFactory.GetDbProvider(this.school_id.Value)).OfficialNoteTypeDelete(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Access group item
        /// </summary>
        [DataContract]
        public class AccessGroupItem
        {
            /// <summary>
            /// Gets or sets the identifier.
            /// The id.
            /// </summary>
            [DataMember]
            [DALColumn("access_group_id")]
            public int id { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether display.
            /// If is display.
            /// </summary>
            [DataMember]
            public bool display { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether required.
            /// If is required.
            /// </summary>
            [DataMember]
            public bool required { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether email.
            /// If email.
            /// </summary>
            [DataMember]
            public bool email { get; set; }
        }

        /// <summary>
        /// Template Item 
        /// </summary>
        [DataContract]
        public class TemplateItem
        {
            /// <summary>
            /// Gets or sets the identifier.
            /// The id.
            /// </summary>
            [DataMember]
            [DALColumn("template_id")]
            public int id { get; set; }
        }
    }
}
