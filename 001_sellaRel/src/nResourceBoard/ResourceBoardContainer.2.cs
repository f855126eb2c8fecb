/*
 * Loads, saves, deletes and reorders resource board containers for a school, getting the data
 * provider for each call from DbProviderFactory by school id. The list readers turn a
 * comma-separated level string into a levels XML filter, fill containers with cCBO, then pass them
 * through AuthenticatedLinkCheck, which rewrites or drops library-resource links. Saving goes
 * through the CreateObject and UpdateObject overrides of BaseObj, which turn the persona levels
 * and the chosen layout into XML strings for a single save call. SetPriorities sends the order in
 * SortList as XML in the same way. Every XML builder writes through an XmlWriter over a
 * StringBuilder with no declaration, and closes the writer before reading the string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using clEnum;

using quateBex;
using quateBex.nDalInterfaces;

using sellaRel.nContent;

namespace sellaRel.nResourceBoard
{
	[Serializable]
    [DataContract(Namespace = "")]
    public class ResourceBoardContainer : BaseObj
	{
        /// <summary>
        /// createLayoutXML casts LayoutId straight to this enum, so the order of the members fixes
        /// the stored numbers: 0 is WideLeft and 5 is ThreeColumn. Reordering or inserting members
        /// changes the layout that existing stored ids produce.
        /// </summary>
        public enum LayoutType
        {
            WideLeft,
            WideRigth, 
            TwoRowLeft,
            TwoRowRight, 
            TwoColumn,
            ThreeColumn
        }

        /// <summary>
        /// Written by the UrlDisplay getter and setter, but the getter returns a value computed
        /// from Url rather than this field.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _UrlDisplay;

        #region Constructor

		public ResourceBoardContainer()
		{ }

		#endregion

		#region Properties

        [DataMember]
        [DALColumn("rbc_id")]
        public int ResourceBoardContainerId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [DataMember]
        [DALColumn("long_description")]
        public string LongDescription { get; set; }

        [DataMember]
        [DALColumn("thumb_filename")]
        public string ThumbFilename { get; set; }

        [DataMember]
        [DALColumn("thumb_height")]
        public int ThumbHeight { get; set; }

        [DataMember]
        [DALColumn("thumb_width")]
        public int ThumbWidth { get; set; }

        [DataMember]
        [DALColumn("publish_date")]
        public DateTime PublishDate { get; set; }

        [DataMember]
        [DALColumn("expire_date")]
        public DateTime ExpireDate { get; set; }

        [DataMember]
        [DALColumn("level_descriptions")]
        public string LevelDescriptions { get; set; }

        [DataMember]
        public bool HasPhoto { get; set; }

        [DataMember]
        public string PhotoExtension { get; set; }

        [DataMember]
        public List<PersonaLevel> PersonaLevels { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so DataContract serialization leaves it out.
        /// </summary>
        public string TempPhoto { get; set; }

        /// <summary>
        /// Has no DALColumn attribute. ResourceBoardContainerGet fills it by hand from the
        /// layout_id column.
        /// </summary>
        [DataMember]
        public int LayoutId { get; set; }

        [DataMember]
        [DALColumn("task_id")]
        public int TaskId { get; set; }

        [DataMember]
        [DALColumn("container_type")]
        public int ContainerType { get; set; }

        [DataMember]
        [DALColumn("content_item_id")]
        public int ContentItemId { get; set; }

        [DataMember]
        [DALColumn("content_index_id")]
        public int ContentIndexId { get; set; }

        [DataMember]
        [DALColumn("content_group_id")]
        public int ContentGroupId { get; set; }

        [DataMember]
        [DALColumn("url")]
        public string Url { get; set; }

        /// <summary>
        /// Computed from Url and LibraryResourceId on every read, so a value given to the setter
        /// does not survive the next read.
        /// </summary>
        [DataMember]
        public string UrlDisplay 
        {
            get
            {
                if (Url != null)
                {
                    // Absolute URLs, library resources and site paths are returned unchanged. The
                    // "/page" test is case-insensitive because of ToLower, so "/Page/x" is also
                    // kept as is. Library resources skip the prefix because AuthenticatedLinkCheck
                    // may have replaced their Url with a relative "/app/sso/..." path.
                    if (Url.Contains("://") || LibraryResourceId > 0 || Url.ToLower().StartsWith("/page"))
                    {
                        return _UrlDisplay = Url;
                    }
                    else
                    {
                        return _UrlDisplay = "http://" + Url;
                    }
                }
                else
                {
                    return String.Empty;
                }
            } 
            set
            {
                _UrlDisplay = value;
            }
        }

        [DataMember]
        [DALColumn("library_resource_id")]
        public int LibraryResourceId { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Not a data member. It is read only by SetPriorities, which sends the id and SortOrder of
        /// each entry.
        /// </summary>
        public List<ResourceBoardContainer> SortList { get; set; }

        [DataMember]
        [DALColumn("persona_id")]
        public int PersonaId { get; set; }

        [DataMember]
        public bool DeletePhoto { get; set; }
		#endregion

		#region Methods

        /// <summary>
        /// levels must not be null, because Length is read without a check. An empty string sends
        /// an empty filter instead of XML. Passing true to AuthenticatedLinkCheck keeps
        /// library-resource containers even when no authenticated link is found.
        /// </summary>
        public static List<ResourceBoardContainer> ResourceBoardContainersGet(int schoolId, int personaId, int dateMask, string levels, string ip, int UserId )
        {
            string xmlLevels = String.Empty;

            if (levels.Length > 0)
            {
                xmlLevels = BuildLevelXml(levels);
            }

            IDbDataProviderForResourceBoard db = DbProviderFactory.GetDbProvider(schoolId);

            var f = cCBO.FillList<ResourceBoardContainer>(db.ResourceBoardContainersGet(personaId, dateMask, xmlLevels));
            return AuthenticatedLinkCheck(f, schoolId, UserId, ip, true);
        }

        /// <summary>
        /// Same flow as ResourceBoardContainersGet, but selects by user. It passes false to
        /// AuthenticatedLinkCheck, so library-resource containers without an authenticated link are
        /// removed from the result.
        /// </summary>
        public static List<ResourceBoardContainer> ResourceBoardUserContainersGet(int schoolId, int personaId, int userId, string levels, string ip )
        {
            string xmlLevels = String.Empty;

            if (levels.Length > 0)
            {
                xmlLevels = BuildLevelXml(levels);
            }

            IDbDataProviderForResourceBoard db = DbProviderFactory.GetDbProvider(schoolId);

            var f = cCBO.FillList<ResourceBoardContainer>(db.ResourceBoardUserContainersGet(personaId, userId, xmlLevels));
            return AuthenticatedLinkCheck(f, schoolId, userId, ip, false);
        }

        /// <summary>
        /// Returns null when the reader is null or yields no rows.
        /// </summary>
        public static ResourceBoardContainer ResourceBoardContainerGet(int schoolId, int resourceboardContainerId)
        {
            ResourceBoardContainer resourceboardContainer = null;
            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).ResourceBoardContainerGet(resourceboardContainerId))
            {
                if (reader != null)
                {
                    // The query returns one row per persona level. The first row fills the
                    // container fields, and every row, including the first, adds one PersonaLevel.
                    // Fields such as Url, LibraryResourceId and the container-level dates are not
                    // read here.
                    while (reader.Read())
                    {
                        if (resourceboardContainer == null)
                        {
                            resourceboardContainer = new ResourceBoardContainer();

                            resourceboardContainer.ResourceBoardContainerId = resourceboardContainerId;

                            resourceboardContainer.PersonaLevels = new List<PersonaLevel>();
                        
                            resourceboardContainer.ShortDescription = cNull.CheckNull(reader["short_description"]);
                            resourceboardContainer.LongDescription = cNull.CheckNull(reader["long_description"]);

                            resourceboardContainer.ThumbFilename = cNull.CheckNull(reader["thumb_filename"]);
                            resourceboardContainer.ThumbWidth = cNull.CheckNullInteger(reader["thumb_width"]);
                            resourceboardContainer.ThumbHeight = cNull.CheckNullInteger(reader["thumb_height"]);

                            resourceboardContainer.LayoutId = cNull.CheckNullInteger(reader["layout_id"]);

                            resourceboardContainer.TaskId = cNull.CheckNullInteger(reader["task_id"]);

                            resourceboardContainer.ContainerType = cNull.CheckNullInteger(reader["container_type"]);
                            resourceboardContainer.ContentItemId = cNull.CheckNullInteger(reader["content_item_id"]);
                            resourceboardContainer.ContentIndexId = cNull.CheckNullInteger(reader["content_index_id"]);
                            resourceboardContainer.ContentGroupId = cNull.CheckNullInteger(reader["content_group_id"]);
                            
                        }
                       
                        PersonaLevel pl = new PersonaLevel();

                        pl.PublishDate = cNull.CheckNullDate(reader["publish_date"]);
                        // BuildPersonaLevelXml leaves out exp_date when ExpireDate is
                        // DateTime.MinValue, so a level read and saved back keeps having no expiry
                        // date.
                        pl.ExpireDate = cNull.CheckNullDateTimeMin(reader["expire_date"]);
                        pl.LevelId = cNull.CheckNullInteger(reader["level_num"]);
                        pl.PersonaId = cNull.CheckNullInteger(reader["persona_id"]);
                        pl.PersonaLevelDescription = cNull.CheckNull(reader["persona_level_desc"]);

                        resourceboardContainer.PersonaLevels.Add(pl);
                    }
                }
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
            return resourceboardContainer;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Container type 0 carries no content link, so both content ids are cleared to
            // cNull.NullInteger before the save, whatever the caller set.
            if(ContainerType == 0)
            {
                ContentGroupId = cNull.NullInteger;
                ContentItemId = cNull.NullInteger;
            }

            // The user recorded by the save comes from last_modify_user_id, not from
            // loggedInUserId. school_id and last_modify_user_id must hold values before this is
            // called.
            return DbProviderFactory.GetDbProvider(school_id.Value).ResourceBoardContainerSave(ResourceBoardContainerId, ShortDescription, LongDescription, BuildPersonaLevelXml(), HasPhoto, PhotoExtension,
                LayoutId, createLayoutXML(), last_modify_user_id.Value, ContainerType, ContentItemId, ContentGroupId);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // UpdateObject clears the ids and calls ResourceBoardContainerSave exactly as
            // CreateObject does. The provider receives ResourceBoardContainerId and can tell
            // create from update by it.
            if (ContainerType == 0)
            {
                ContentGroupId = cNull.NullInteger;
                ContentItemId = cNull.NullInteger;
            }

            return DbProviderFactory.GetDbProvider(school_id.Value).ResourceBoardContainerSave(ResourceBoardContainerId, ShortDescription, LongDescription, BuildPersonaLevelXml(), HasPhoto, PhotoExtension,
                LayoutId, createLayoutXML(), last_modify_user_id.Value, ContainerType, ContentItemId, ContentGroupId);
        }

        public static void DeleteContainer(int schoolId, int ResourceboardContainerId)
		{
			DbProviderFactory.GetDbProvider(schoolId).
				ResourceBoardContainerDelete(ResourceboardContainerId);
		}


		#region Business Support Methods

		/// <summary>
		/// "3,5" gives &lt;levels&gt;&lt;level level_id="3" /&gt;&lt;level level_id="5"
		/// /&gt;&lt;/levels&gt;. Entries are not trimmed or checked, so "3, 5" yields level_id " 5"
		/// and "3,,5" yields an empty level_id.
		/// </summary>
		private static string BuildLevelXml(string levels)
		{
			string xml = String.Empty;

			StringBuilder XmlString = new StringBuilder();
			XmlWriter w = null;
			XmlWriterSettings s;
            
            s = new XmlWriterSettings();

			s.CheckCharacters = true;

			s.CloseOutput = true;

			// With the declaration omitted, WriteStartDocument adds no <?xml ...?> header, so the
			// result starts at the root element.
			s.OmitXmlDeclaration = true;

			w = XmlWriter.Create(XmlString, s);

			w.WriteStartDocument();

            w.WriteStartElement("levels");

            string[] lvl = levels.Split(',');

            foreach (string l in lvl)
            {
                w.WriteStartElement("level");

                w.WriteAttributeString("level_id", l);

                w.WriteEndElement();
            }

			w.WriteEndElement();

			w.WriteEndDocument();

			// Closing the writer flushes the buffered output into XmlString. Reading the string
			// before this can return incomplete XML.
			w.Close();

			xml = XmlString.ToString();

			return xml;
		}

        /// <summary>
        /// Produces one option element per persona level inside pub_options, each marked
        /// selected="1". A null PersonaLevels list gives an empty pub_options element.
        /// </summary>
        private string BuildPersonaLevelXml()
		{
            // Dates use the fixed en-US short date pattern (month/day/year), so the text does not
            // depend on the server culture.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-us");

            string xml = String.Empty;

            StringBuilder XmlString = new StringBuilder();
            XmlWriter w = null;
            XmlWriterSettings s;

            s = new XmlWriterSettings();

            s.CheckCharacters = true;

            s.CloseOutput = true;

            s.OmitXmlDeclaration = true;

            w = XmlWriter.Create(XmlString, s);

            w.WriteStartDocument();

            w.WriteStartElement("pub_options");

            if (PersonaLevels != null)
            {
                foreach (PersonaLevel l in PersonaLevels)
                {
                    w.WriteStartElement("option");

                    w.WriteAttributeString("level_num", l.LevelId.ToString());

                    w.WriteAttributeString("persona_id", l.PersonaId.ToString());

                    w.WriteAttributeString("pub_date", l.PublishDate.ToString("d", ci));
                    if (l.ExpireDate != DateTime.MinValue)
                    {
                        w.WriteAttributeString("exp_date", l.ExpireDate.ToString("d", ci));
                    }

                    w.WriteAttributeString("selected", "1");
     
                    w.WriteEndElement();
                }
            }

            w.WriteEndElement();

            w.WriteEndDocument();

            w.Close();

            xml = XmlString.ToString();

			return xml;
		}

        /// <summary>
        /// Builds G &gt; S &gt; rows of C elements, and the C values in every row add up to 24. For
        /// example, LayoutId 3 (TwoRowRight) gives a row with 24, then a row with 6 and 18.
        /// LayoutId 5 gives one row of 8, 8, 8.
        /// </summary>
        private string createLayoutXML()
        {
            string xml = String.Empty;

            StringBuilder XmlString = new StringBuilder();
            XmlWriter w = null;
            XmlWriterSettings s;

            s = new XmlWriterSettings();

            s.CheckCharacters = true;

            s.CloseOutput = true;

            s.OmitXmlDeclaration = true;

            w = XmlWriter.Create(XmlString, s);

            w.WriteStartDocument();

            w.WriteStartElement("G");

            w.WriteStartElement("S");

            LayoutType l = (LayoutType)LayoutId;

            // Only the two-row layouts get an extra full-width first row, written before the split
            // row.
            if (l == LayoutType.TwoRowLeft || l == LayoutType.TwoRowRight)
            {
                w.WriteStartElement("R");

                w.WriteElementString("C", "24");

                w.WriteEndElement();
            }

            w.WriteStartElement("R");

            // A LayoutId outside 0 to 5 matches no case and leaves an empty R element.
            switch (l)
            {
                case LayoutType.WideLeft:
                case LayoutType.TwoRowLeft:
                    w.WriteElementString("C", "18");
                    w.WriteElementString("C", "6");
                    break;
                case LayoutType.WideRigth:
                case LayoutType.TwoRowRight:
                    w.WriteElementString("C", "6");
                    w.WriteElementString("C", "18");
                    break;
                case LayoutType.TwoColumn:
                    w.WriteElementString("C", "12");
                    w.WriteElementString("C", "12");
                    break;
                case LayoutType.ThreeColumn:
                    w.WriteElementString("C", "8");
                    w.WriteElementString("C", "8");
                    w.WriteElementString("C", "8");
                    break;
            }

            w.WriteEndElement();

            w.WriteEndElement();

            w.WriteEndElement();

            w.WriteEndDocument();

            w.Close();

            xml = XmlString.ToString();

            return xml;
        }

        public static void ResourceBoardContainerUpdatePending(int schoolId, int resourceboardContainerId, bool acceptPending)
        {
            DbProviderFactory.GetDbProvider(schoolId).ResourceBoardContainerUpdatePending(resourceboardContainerId, acceptPending);
        }

        /// <summary>
        /// Walks the list from the end so that RemoveAt does not shift items that have not been
        /// visited yet. The list passed in is changed and returned, and it must not be null.
        /// </summary>
        protected static List<ResourceBoardContainer> AuthenticatedLinkCheck(List<ResourceBoardContainer> containers, int schoolId, int userId, string ip, bool editMode)
        {
            for (int idx = containers.Count - 1; idx >= 0; idx--)
            {
                ResourceBoardContainer rbc = containers[idx];

                // Only type 1 containers that point to a library resource are checked. All other
                // containers pass through untouched.
                if (rbc.ContainerType == 1 && rbc.LibraryResourceId > 0)
                {
                    var a = AuthenticatedLink.AuthenticatedLinkGet(schoolId, userId, ip, rbc.LibraryResourceId);
                    if (a != null)
                    {
                        // The Url is replaced with a relative single sign-on path built from the
                        // four ids of the link. UrlDisplay then returns it unprefixed because
                        // LibraryResourceId is positive.
                        rbc.Url = "/app/sso/authres?itid=" + a.IntegrationTypeId.ToString() + "&rid=" + a.VirId.ToString() + "&atid=" + a.AutenticationTypeId.ToString() + "&vid=" + a.VendorId.ToString();
                    }
                    else
                    {
                        // In edit mode a container without a link is kept with its stored Url so
                        // that it can still be managed. Otherwise it is removed.
                        if (!editMode)
                        {
                            containers.RemoveAt(idx);
                        }
                    }
                }
            }

            return containers;
        }

        /// <summary>
        /// Sends &lt;container_sort&gt; with one sort element holding rbc_id and sort_order for
        /// each entry of SortList, together with PersonaId. A null SortList sends an empty
        /// container_sort. school_id and last_modify_user_id must be set on this instance.
        /// </summary>
        public void SetPriorities()
        {
            string xml = String.Empty;

            StringBuilder XmlString = new StringBuilder();
            XmlWriter w = null;
            XmlWriterSettings s;

            s = new XmlWriterSettings();

            s.CheckCharacters = true;

            s.CloseOutput = true;

            s.OmitXmlDeclaration = true;

            w = XmlWriter.Create(XmlString, s);

            w.WriteStartDocument();

            w.WriteStartElement("container_sort");

            if (SortList != null)
            {
                foreach (ResourceBoardContainer r in SortList)
                {
                    w.WriteStartElement("sort");

                    w.WriteAttributeString("rbc_id", r.ResourceBoardContainerId.ToString());

                    w.WriteAttributeString("sort_order", r.SortOrder.ToString());

                    w.WriteEndElement();
                }
            }

            w.WriteEndElement();

            w.WriteEndDocument();

            w.Close();

            xml = XmlString.ToString();

            DbProviderFactory.GetDbProvider(school_id.Value).ResourceBoardSetPriorities(PersonaId, xml, last_modify_user_id.Value);
        }

		#endregion

		#endregion
        /// <summary>
        /// One publish option of a container: a persona and level pair with its publish and
        /// optional expiry dates. ResourceBoardContainerGet fills it from the row data, and
        /// BuildPersonaLevelXml writes it back.
        /// </summary>
        public class PersonaLevel
        {
            public int PersonaId { get; set; }
            public int LevelId { get; set; }
            public DateTime PublishDate { get; set; }
            public DateTime ExpireDate { get; set; }
            public string PersonaLevelDescription { get; set; }
        }
	}
}
