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
/*
 * Represents a resource board container and moves it between the portal and the school database.
 * Static methods load containers by persona, level set or id, and instance methods save, reorder
 * or delete them. Loading turns a comma list of levels into XML and fills objects by DALColumn
 * names; AuthenticatedLinkCheck then rewrites or drops library resource links for the user. Saving
 * turns PersonaLevels into publication XML and LayoutId into grid XML before one provider call,
 * and SetPriorities sends SortList as sort XML. Every database call picks its provider from the
 * school id, so instances need school_id and last_modify_user_id set before saving.
 */
namespace sellaRel.nResourceBoard
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Diagnostics.CodeAnalysis;
    using quateBex;
    using sellaRel.nContent;

    /// <summary>
    /// A class to handle resourceboard containers.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class ResourceBoardContainer : BaseObj
    {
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

        /// <summary>
        /// HasPhoto, PhotoStamp and PhotoExtension have no DALColumn; create and update send them
        /// to the provider exactly as they stand on the object.
        /// </summary>
        [DataMember]
        public bool HasPhoto { get; set; }

        [DataMember]
        public string PhotoExtension { get; set; }

        [DataMember]
        public string PhotoStamp { get; set; }

        /// <summary>
        /// Holds one entry per persona and level pairing. ResourceBoardContainerGet adds one entry
        /// per reader row, and BuildPersonaLevelXml turns each entry into an option element for
        /// saving. Null is allowed and saves no options.
        /// </summary>
        [DataMember]
        public List<PersonaLevel> PersonaLevels { get; set; }

        public string TempPhoto { get; set; }

        /// <summary>
        /// Has no DALColumn. ResourceBoardContainerGet reads it from layout_id, and createLayoutXML
        /// casts it to LayoutType, so 0 through 5 select a layout and any other number gives an
        /// empty row.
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
        /// Computed for display from Url and LibraryResourceId and has no setter. Each read with a
        /// non-null Url recomputes the value and stores it in _UrlDisplay.
        /// </summary>
        [DataMember]
        public string UrlDisplay 
        {
            get
            {
                if (this.Url != null)
                {
                    if (this.Url.Contains("://") || this.LibraryResourceId > 0 || this.Url.ToLower().StartsWith("/page"))
                    {
                        this._UrlDisplay = this.Url;
                    }
                    else
                    {
                        this._UrlDisplay = "http://" + this.Url;
                    }
                }
                else
                {
                    // A null Url shows as an empty string and leaves _UrlDisplay untouched.
                    return String.Empty;
                }
                return this._UrlDisplay;
            }
        }

        [DataMember]
        [DALColumn("library_resource_id")]
        public int LibraryResourceId { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Not a data member; SetPriorities reads each entry's ResourceBoardContainerId and
        /// SortOrder from this list to build the new ordering.
        /// </summary>
        public List<ResourceBoardContainer> SortList { get; set; }

        [DataMember]
        [DALColumn("persona_id")]
        public int PersonaId { get; set; }

        [DataMember]
        public bool DeletePhoto { get; set; } 

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _UrlDisplay;

        /// <summary>
        /// One publication setting of a container: the persona and level it is shown to and the
        /// dates it is shown between.
        /// </summary>
        public class PersonaLevel
        {
            public int PersonaId { get; set; }
            public int LevelId { get; set; }
            public DateTime PublishDate { get; set; }
            public DateTime ExpireDate { get; set; }
            public string PersonaLevelDescription { get; set; }

        }

        /// <summary>
        /// Member order matters because LayoutId is cast to this enum, so 0 is WideLeft, 2 is
        /// TwoRowLeft and 5 is ThreeColumn.
        /// </summary>
        public enum LayoutType
        {
            WideLeft,
            WideRigth,
            TwoRowLeft,
            TwoRowRight,
            TwoColumn,
            ThreeColumn,
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// levels is a comma list of level ids and must not be null; an empty string sends an empty
        /// levelXml. editMode is passed as true, so a library link the user cannot authenticate
        /// stays in the list with its stored Url.
        /// </summary>
        public static List<ResourceBoardContainer> ResourceBoardContainersGet(int schoolId, int personaId, int dateMask, string levels, string ip, int UserId)
        {
            string levelXml = string.Empty;

            if (levels.Length > 0)
            {
                levelXml = BuildLevelXml(levels);
            }

            List<ResourceBoardContainer> containers = cCBO.FillList<ResourceBoardContainer>(DbProviderFactory.GetDbProvider(schoolId).ResourceBoardContainersGet(personaId, dateMask, levelXml));

            return AuthenticatedLinkCheck(containers, schoolId, UserId, ip, true);
        }

        /// <summary>
        /// Follows the same flow as ResourceBoardContainersGet but per user and with editMode
        /// false. Containers whose library link cannot be authenticated for this user and ip are
        /// removed from the result.
        /// </summary>
        public static List<ResourceBoardContainer> ResourceBoardUserContainersGet(int schoolId, int personaId, int userId, string levels, string ip)
        {
            string levelXml = string.Empty;

            if (levels.Length > 0)
            {
                levelXml = BuildLevelXml(levels);
            }

            List<ResourceBoardContainer> containers = cCBO.FillList<ResourceBoardContainer>(DbProviderFactory.GetDbProvider(schoolId).ResourceBoardUserContainersGet(personaId, userId, levelXml));

            return AuthenticatedLinkCheck(containers, schoolId, userId, ip, false);
        }

        /// <summary>
        /// This method returned a specific container based on the ID passed in.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="resourceboardContainerId"></param>
        /// <returns></returns>
        public static ResourceBoardContainer ResourceBoardContainerGet(int schoolId, int resourceboardContainerId)
        {
            // Stays null when the reader returns no rows, so the method returns null for an
            // unknown id.
            ResourceBoardContainer ResourceboardContainer = null;

            using (IDataReader dr = (IDataReader)DbProviderFactory.GetDbProvider(schoolId).ResourceBoardContainerGet(resourceboardContainerId))
            {
                if (dr != null)
                {
                    // The query returns one row per persona and level, and the container fields
                    // repeat on every row, so they are taken only from the first row.
                    while (dr.Read())
                    {
                        //on the first read create the object, add the rs_container_id
                        if (ResourceboardContainer == null)
                        {
                            ResourceboardContainer = new ResourceBoardContainer();

                            // The id comes from the argument, not from the reader.
                            ResourceboardContainer.ResourceBoardContainerId = resourceboardContainerId;

                            ResourceboardContainer.PersonaLevels = new List<ResourceBoardContainer.PersonaLevel>();
                            ResourceboardContainer.ShortDescription = cNull.CheckNull(dr["short_description"]);
                            ResourceboardContainer.LongDescription = cNull.CheckNull(dr["long_description"]);
                            ResourceboardContainer.ThumbFilename = cNull.CheckNull(dr["thumb_filename"]);
                            ResourceboardContainer.ThumbWidth = cNull.CheckNullInteger(dr["thumb_width"]);
                            ResourceboardContainer.ThumbHeight = cNull.CheckNullInteger(dr["thumb_height"]);
                            ResourceboardContainer.LayoutId = cNull.CheckNullInteger(dr["layout_id"]);
                            ResourceboardContainer.TaskId = cNull.CheckNullInteger(dr["task_id"]);
                            ResourceboardContainer.ContainerType = cNull.CheckNullInteger(dr["container_type"]);
                            ResourceboardContainer.ContentItemId = cNull.CheckNullInteger(dr["content_item_id"]);
                            ResourceboardContainer.ContentIndexId = cNull.CheckNullInteger(dr["content_index_id"]);
                            ResourceboardContainer.ContentGroupId = cNull.CheckNullInteger(dr["content_group_id"]);
                        }
                        //and each read add the date, level and persona id
                        ResourceBoardContainer.PersonaLevel pl = new ResourceBoardContainer.PersonaLevel();
                        pl.PublishDate = cNull.CheckNullDate(dr["publish_date"]);
                        pl.ExpireDate = cNull.CheckNullDateTimeMin(dr["expire_date"]);
                        pl.LevelId = cNull.CheckNullInteger(dr["level_num"]);
                        pl.PersonaId = cNull.CheckNullInteger(dr["persona_id"]);
                        pl.PersonaLevelDescription = cNull.CheckNull(dr["persona_level_desc"]);

                        ResourceboardContainer.PersonaLevels.Add(pl);
                    }
                }
                // Closes the reader explicitly before the using block disposes it.
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
            }
            return ResourceboardContainer;
        }

        /// <summary>
        /// This method handles the container creation.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int CreateObject(int loggedInUserId)
        {
            // Need to null out these value becase of constraint
            if (this.ContainerType == 0)
            {
                // ContainerType 0 means the container carries no content item or group. Both ids
                // are therefore reset to cNull.NullInteger before saving, even if the caller set
                // them.
                this.ContentGroupId = cNull.NullInteger;
                this.ContentItemId = cNull.NullInteger;
            }
            
            // Create and update send the same fields to ResourceBoardContainerSave, with
            // ResourceBoardContainerId telling the provider which container to write; the returned
            // int is the method's result. school_id and last_modify_user_id are read with .Value,
            // so both must be set or an InvalidOperationException is thrown.
            return DbProviderFactory.GetDbProvider(this.school_id.Value).ResourceBoardContainerSave(
                this.ResourceBoardContainerId, 
                this.ShortDescription, 
                this.LongDescription, 
                this.BuildPersonaLevelXml(), 
                this.HasPhoto, 
                this.PhotoStamp,
                this.PhotoExtension, 
                this.LayoutId, 
                this.createLayoutXML(),
                this.last_modify_user_id.Value, 
                this.ContainerType, 
                this.ContentItemId, 
                this.ContentGroupId);
        }

        /// <summary>
        /// This method handles the editing of the resourceboard containers.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Need to null out these value becase of constraint
            if (this.ContainerType == 0)
            {
                this.ContentGroupId = cNull.NullInteger;
                this.ContentItemId = cNull.NullInteger;
            }
            
            // Makes the same call as CreateObject, including the reset above, so any change to the
            // saved fields must be made in both methods.
            return DbProviderFactory.GetDbProvider(this.school_id.Value).ResourceBoardContainerSave(
                this.ResourceBoardContainerId, 
                this.ShortDescription, 
                this.LongDescription,
                this.BuildPersonaLevelXml(),
                this.HasPhoto,
                this.PhotoStamp,
                this.PhotoExtension,
                this.LayoutId,
                this.createLayoutXML(),
                this.last_modify_user_id.Value, 
                this.ContainerType, 
                this.ContentItemId, 
                this.ContentGroupId);
        }

        /// <summary>
        /// This method handles deleting the container. 
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="ResourceboardContainerId"></param>
        public static void DeleteContainer(int schoolId, int ResourceboardContainerId)
        {
            DbProviderFactory.GetDbProvider(schoolId).ResourceBoardContainerDelete(ResourceboardContainerId);
        }

        /// <summary>
        /// Wraps each comma-separated id in a level element without trimming or checking it. For
        /// example, "3,5" gives &lt;levels&gt;&lt;level level_id="3" /&gt;&lt;level level_id="5"
        /// /&gt;&lt;/levels&gt;, and "3, 5" would give a level_id of " 5". An empty string would
        /// still yield one level with an empty id; the callers only call this when levels is not
        /// empty.
        /// </summary>
        public static string BuildLevelXml(string levels)
        {
            string levelXml = string.Empty;
            StringBuilder ab = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.CloseOutput = true;
            // No declaration and no indentation, so the string holds only the element markup that
            // is sent to the database.
            settings.OmitXmlDeclaration = true;

            using (XmlWriter xw = XmlWriter.Create(ab, settings))
            {
                xw.WriteStartDocument();

                //Start of whole xmlDocument
                xw.WriteStartElement("levels");
                int levelCount = 0;
                foreach (string level in levels.Split(','))
                {
                    levelCount++;
                    xw.WriteStartElement("level");
                    xw.WriteAttributeString("level_id", level);
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
                xw.WriteEndDocument();
                xw.Close();
            }

            // Read after the using block so the writer has flushed everything into the
            // StringBuilder.
            levelXml = ab.ToString();
            return levelXml;
        }

        /// <summary>
        /// Method to build the xml string for Save of resourcebaord containers
        /// </summary>
        /// <returns></returns>
        public string BuildPersonaLevelXml()
        {
            string personaLevelXml = string.Empty;

            StringBuilder ab = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter xw = XmlWriter.Create(ab, settings))
            {
                xw.WriteStartDocument();

                xw.WriteStartElement("pub_options");

                // With no PersonaLevels the result is an empty pub_options element.
                if (this.PersonaLevels != null)
                {
                    foreach (PersonaLevel pl in this.PersonaLevels)
                    {
                        xw.WriteStartElement("option");
                        xw.WriteAttributeString("level_num", pl.LevelId.ToString());
                        xw.WriteAttributeString("persona_id", pl.PersonaId.ToString());
                        // The sortable "s" format writes the yyyy-MM-ddTHH:mm:ss pattern without a
                        // time zone.
                        xw.WriteAttributeString("pub_date", pl.PublishDate.ToString("s"));
                        // DateTime.MinValue stands for no expiry, so exp_date is left out for it.
                        if (pl.ExpireDate != DateTime.MinValue)
                        {
                            xw.WriteAttributeString("exp_date", pl.ExpireDate.ToString("s"));
                        }
                        // Every listed level is sent as selected; to remove a level, remove it
                        // from PersonaLevels.
                        xw.WriteAttributeString("selected", "1");
                        xw.WriteEndElement();
                    }
                }
                xw.WriteEndElement();

                xw.WriteEndDocument();
                xw.Close();
            }

            personaLevelXml = ab.ToString();
            return personaLevelXml;
        }

        //helper method to create xml string for the layout.
        public string createLayoutXML()
        {
            string layoutXml = string.Empty;

            StringBuilder ab = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter xw = XmlWriter.Create(ab, settings))
            {
                xw.WriteStartDocument();

                // Builds a 24-unit grid: G holds one S, which holds rows R of columns C whose
                // widths add up to 24.
                xw.WriteStartElement("G");
                xw.WriteStartElement("S");

                var layoutType = (LayoutType)this.LayoutId;

                // Two-row layouts first get a full-width row with one 24-wide column above the
                // split row.
                if (layoutType == LayoutType.TwoRowLeft || layoutType == LayoutType.TwoRowRight)
                {
                    xw.WriteStartElement("R");
                    xw.WriteElementString("C", "24");
                    xw.WriteEndElement();
                }

                // For example, LayoutId 2 (TwoRowLeft) gives
                // <G><S><R><C>24</C></R><R><C>18</C><C>6</C></R></S></G>, and LayoutId 5 gives one
                // row of three 8-wide columns.
                xw.WriteStartElement("R");                
                switch (layoutType)
                {
                    case LayoutType.WideLeft:
                    case LayoutType.TwoRowLeft:
                        xw.WriteElementString("C", "18");
                        xw.WriteElementString("C", "6");
                        break;
                    case LayoutType.WideRigth:
                    case LayoutType.TwoRowRight:
                        xw.WriteElementString("C", "6");
                        xw.WriteElementString("C", "18");
                        break;
                    case LayoutType.TwoColumn:
                        xw.WriteElementString("C", "12");
                        xw.WriteElementString("C", "12");
                        break;
                    case LayoutType.ThreeColumn:
                        xw.WriteElementString("C", "8");
                        xw.WriteElementString("C", "8");
                        xw.WriteElementString("C", "8");
                        break;                   
                    // A LayoutId outside 0 to 5 writes an empty R with no columns.
                    default:
                    break;
                }
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndDocument();
                xw.Close();
            }

            layoutXml = ab.ToString();
            return layoutXml;
        }

        /// <summary>
        /// Method to accept or reject pending posts to the resourceboard.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="resourceboardContainerId"></param>
        /// <param name="acceptPending"></param>
        public static void ResourceBoardContainerUpdatePending(int schoolId, int resourceboardContainerId, bool acceptPending)
        {
            DbProviderFactory.GetDbProvider(schoolId)
                            .ResourceBoardContainerUpdatePending(resourceboardContainerId, acceptPending);
        }

        /// <summary>
        /// Check for ShortTerm authenticated links on resourceboard containers and update their url to point to the user authenticator service.
        /// </summary>
        /// <param name="containers"></param>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        protected static List<ResourceBoardContainer> AuthenticatedLinkCheck(List<ResourceBoardContainer> containers, int schoolId, int userId, string ip, bool editMode)
        {
            // Walks backwards so RemoveAt does not shift the entries not yet visited. The same
            // list instance is changed in place and returned.
            for (int i = containers.Count - 1; i >= 0; i--)
            {
                ResourceBoardContainer container = containers[i];

                // Only ContainerType 1 containers linked to a library resource are checked; all
                // others pass through unchanged.
                if (container.ContainerType == 1 && container.LibraryResourceId > 0)
                {
                    AuthenticatedLink link = AuthenticatedLink.AuthenticatedLinkGet(schoolId, userId, ip, container.LibraryResourceId);
                    if (link != null)
                    {
                        // Replaces the stored Url with a path built from the link's integration
                        // type, resource, authentication type and vendor ids. The path has no
                        // scheme and does not start with /page, so UrlDisplay shows it unchanged
                        // only because LibraryResourceId is above zero.
                        container.Url = "/app/sso/authres?itid=" + link.IntegrationTypeId + "&rid=" + link.VirId + "&atid=" + link.AutenticationTypeId + "&vid=" + link.VendorId;
                    }
                    else
                    {
                        // With no link, edit views keep the container with its stored Url, while
                        // user views drop it.
                        if (!editMode)
                        {
                            containers.RemoveAt(i);
                        }
                    }
                }
            }
            return containers;
        }

        #endregion

        #region Object Public Methods

        /// <summary>
        /// Sends the order of every container in SortList for this.PersonaId. For two entries it
        /// writes &lt;container_sort&gt;&lt;sort rbc_id="10" sort_order="1" /&gt;&lt;sort
        /// rbc_id="11" sort_order="2" /&gt;&lt;/container_sort&gt;. SortOrder values are written as
        /// given, not renumbered, and a null SortList sends an empty container_sort.
        /// </summary>
        public void SetPriorities()
        {
            string containerXml = string.Empty;

            StringBuilder ab = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter xw = XmlWriter.Create(ab, settings))
            {
                xw.WriteStartDocument();

                xw.WriteStartElement("container_sort");

                if (this.SortList != null)
                {
                    foreach (ResourceBoardContainer rbc in this.SortList)
                    {
                        xw.WriteStartElement("sort");
                        xw.WriteAttributeString("rbc_id", rbc.ResourceBoardContainerId.ToString());
                        xw.WriteAttributeString("sort_order", rbc.SortOrder.ToString());
                        xw.WriteEndElement();
                    }
                }
                xw.WriteEndElement();
                
                xw.WriteEndDocument();
                xw.Close();
            }
            containerXml = ab.ToString();

            // Needs school_id and last_modify_user_id set on this instance; this container's own
            // id and SortOrder are not sent.
            DbProviderFactory.GetDbProvider(this.school_id.Value).ResourceBoardSetPriorities(this.PersonaId, containerXml, this.last_modify_user_id.Value);
        }

        #endregion

        // Members that only ResourceBoardContainer.2.cs had (that copy stays out of the build).
		public ResourceBoardContainer()
		{ }
    }
}
