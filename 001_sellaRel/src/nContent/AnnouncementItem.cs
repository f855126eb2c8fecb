/*
 * Represents one announcement and the groups it is published to, with static queries that load
 * lists or single items from the school's data provider. Most results are filled by cCBO, and some
 * list queries stamp each item with the school id so later saves and deletes can find the
 * provider. AnnouncementManageGet instead reads a DataSet and narrows it with a DataView filter
 * built from the active, future and expired flags, compared against the current time shifted by
 * the school's hour offset. Create and update both send the object, with the XML from
 * BuildGroupsXML, to AnnouncementSave, and delete needs a positive announcement_id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using quateBex.nBusObjInterfaces.nContent;
using sellaRel.nBlExceptions;
using sellaRel.nSchoolInfo;
using sellaRel.nTools;
using sellaRel.nCommon;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class AnnouncementItem : BaseObj, IAnnouncement
    {
    #region Private Properties
        
        private string _headline;
        
        private string _author;
        
        private DateTime? _publish_date;
        
        private string _description;
        
        private int _association_id;
        
        private string _groupname;
        
        private int _primary_key;
        
        private String _assn_user_name;
        
        private Boolean _allow_edit;
        
        private Boolean _publish_group_to_user;
      
       [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private String _publish_date_display;
       
       private int _groupID;
       
       private DateTime? _expire_date;
       
       [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private String _expire_date_display;

       private bool _expired;
        
       /// <summary>
       /// deleteOption and contextValue are used here only as arguments to AnnouncementDelete,
       /// together with primary_key and announcement_id.
       /// </summary>
       private int _deleteOption;

       private int _contextValue;

       /// <summary>
       /// Publish targets that BuildGroupsXML turns into the Groups XML on every create or update.
       /// </summary>
       private List<ContentGroup> _groups;
        #endregion

    #region Public Properties
        [DataMember(Name = "Name")]
        public String headline
        {
            get { return this._headline; }
            set
            {
                MakeDirty();
                this._headline = value;
            }
        }
        [DataMember(Name = "Author")]
        public String author
        {
            get { return this._author; }
            set
            {
                MakeDirty();
                this._author = value;
            }
        }
        [DataMember(Name = "PublishDate")]
        public DateTime? publish_date
        {
            get { return this._publish_date; }
            set
            {
                MakeDirty();
                this._publish_date = value;
            }
        }
        [DataMember(Name = "ExpireDate")]
        public DateTime? expire_date
        {
            get { return this._expire_date; }
            set
            {
                MakeDirty();
                this._expire_date = value;
            }
        }
        [DataMember(Name = "Description")]
        public String description
        {
            get { return this._description; }
            set
            {
                MakeDirty();
                this._description = value;
            }
        }
        [DALColumn("announcement_id")]
        [DataMember(Name="Id")]
        [DALColumn("id")]
        public int announcement_id
        {
            // Backed by the base internal_id; an unset id reads as 0, which DeleteObject rejects.
            get { return this.internal_id ?? 0; }
            set
            {
            	MakeDirty();
            	this.internal_id = value;
            }
        }
        [WebApiNotExposed]
        public int association_id
        {
            get { return this._association_id; }
            set
            {
                MakeDirty();
                this._association_id = value;
            }
        }
        [DataMember(Name="GroupName")]
        [WebApiNotExposed]
        [DALColumn("groupname")]
        [DALColumn("announcement_group_description")]
        public String groupname
        {
            get { return this._groupname; }
            set
            {
                MakeDirty();
                this._groupname = value;
            }
        }
        [WebApiNotExposed]
        public int primary_key
        {
            get { return _primary_key; }
            set
            {
                MakeDirty();
                _primary_key = value;
            }
        }
        [WebApiNotExposed]
        public String assn_user_name
        {
            get { return this._assn_user_name; }
            set
            {
                MakeDirty();
                this._assn_user_name = value;
            }
        }
        [WebApiNotExposed]
        public Boolean allow_edit
        {
            get { return this._allow_edit; }
            set
            {
                MakeDirty();
                this._allow_edit = value;
            }
        }
        [WebApiNotExposed]
        public Boolean publish_group_to_user
        {
            get { return this._publish_group_to_user; }
            set
            {
                MakeDirty();
                this._publish_group_to_user = value;
            }
        }
        [DataMember(Name="PublishDateDisplay")]
        public String PublishDateDisplay
        {
            // Returns an empty string for a missing or DateTime.MinValue date. Otherwise it
            // formats the date in the server's current culture and also stores it in the field, so
            // a value written through the setter is never what the getter returns.
            get
            {
                //If the publish date is null, then we just want to pass back an empty string.
                if ((!this._publish_date.HasValue) ||
                    (this._publish_date.Value == DateTime.MinValue))
                {
                    return "";
                }
                else
                {
                    return this._publish_date_display = this._publish_date.Value.ToShortDateString();
                }
            }
            set { this._publish_date_display = value; }
        }
        [DataMember(Name="ExpireDateDisplay")]
        public string ExpireDateDisplay
        {
            get
            {
                // Same rule as PublishDateDisplay: a null or MinValue date gives an empty string.
                if (!this._expire_date.HasValue || (this._expire_date.Value == DateTime.MinValue))
                {
                    return "";
                }
                else
                {
                    return this._expire_date_display = this._expire_date.Value.ToShortDateString();
                }
            }
            set { this._expire_date_display = value; }
        }
        /// <summary>
        /// Filled from primary_key or announcement_group_id; like Expired and contextValue, its
        /// setter does not mark the object dirty.
        /// </summary>
        [DALColumn("primary_key")]
        [DALColumn("announcement_group_id")]
        [DataMember(Name="GroupId")]
        public int GroupId
        {
            get { return _groupID; }
            set { _groupID = value; }
        }
        /// <summary>
        /// Has no column mapping; AnnouncementManageGet sets it when a row's expire_date is earlier
        /// than the school-adjusted current time.
        /// </summary>
        [DataMember]
        public bool Expired
        {
            get { return _expired; }
            set { _expired = value; }
        }
        [WebApiNotExposed]
        public int deleteOption
        {
            get { return _deleteOption; }            
            set
            {
                MakeDirty();
                _deleteOption = value;
            }
        }
        [WebApiNotExposed]
        public int contextValue
        {
            get { return _contextValue; }
            set { _contextValue = value; }
        }
        [DataMember]
        public List<ContentGroup> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        [WebApiNotExposed]
        public bool send_notification { get; set; }
        #endregion
        #region Public Static DAL Functions
        /// <summary>
        /// isPageContent only chooses between AnnouncementItemListPC and AnnouncementItemList. Both
        /// get the same arguments, with cNull.NullInteger in the slot where
        /// AnnouncementSectionItemList passes a section id.
        /// </summary>
        public static List<AnnouncementItem> AnnouncementItemList(int schoolId, int loggedInUserId, bool isPageContent, cEnum.AssociationEnum associationId, string includeGroups, Boolean? showAllUserGroups, string groupTypes, bool? onlyShowPublic, int itemCount)
        {
            IDataReader reader;
            if (isPageContent)
            {
                reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId))
                    .AnnouncementItemListPC(loggedInUserId, associationId, includeGroups,
                        showAllUserGroups, cNull.NullInteger, groupTypes, onlyShowPublic, itemCount);
            }
            else
            {
                reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId))
                    .AnnouncementItemList(loggedInUserId, associationId, includeGroups,
                        showAllUserGroups, cNull.NullInteger, groupTypes, onlyShowPublic, itemCount);
            }

            cList<AnnouncementItem> anouns = cCBO.FillList<AnnouncementItem>(reader);
            // Each item gets the school id here, so CreateObject, UpdateObject and DeleteObject
            // can cast school_id to pick the provider for the returned objects.
            foreach(AnnouncementItem item in anouns)
            {
                item.school_id = schoolId;
            }
            return anouns;
        }

        public static List<AnnouncementItem> AnnouncementItemListAll(int schoolId, int loggedInUserId, string groupId, DateTime stateDate, DateTime endDate)
        {
            IDataReader reader = ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId))
                .AnnouncementItemListAll(loggedInUserId, groupId, stateDate, endDate);
            List<AnnouncementItem> anouns = cCBO.FillList<AnnouncementItem>(reader);

            return anouns;
        }
        public static List<AnnouncementItem> AnnouncementItemPageContentList(int schoolId, int loggedInUserId, List<String> categoryList, DateTime startDate, DateTime endDate)
        {
            // The category names are packed into one XML string by
            // StringUtility.ConvertCategoryListToFfpXml before the call, so the provider receives
            // a single argument for the whole list.
            IDataReader reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId))
                .AnnouncementItemPageContentList(loggedInUserId, StringUtility.ConvertCategoryListToFfpXml(categoryList), startDate, endDate);
            List<AnnouncementItem> anouns = cCBO.FillList<AnnouncementItem>(reader);
            foreach (AnnouncementItem item in anouns)
            {
                item.school_id = schoolId;
            }
            return anouns;
        }

        public static AnnouncementItem AnnouncementItemGet(int schoolId, int loggedInUserId, int announcementId)
        {
            return cCBO.FillType<AnnouncementItem>(((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId))
                .AnnouncementGet(loggedInUserId, announcementId));
        }
        public static List<AnnouncementItem> AnnouncementSectionItemList(int schoolId, int loggedInUserId, cEnum.AssociationEnum associationId, int sectionID, bool onlyShowPublic, int itemCount)
        {
            // Uses the page-content query with empty includeGroups and groupTypes,
            // showAllUserGroups set to false, and the given sectionID in place of the null integer
            // that the general list passes.
            IDataReader reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId))
                .AnnouncementItemListPC(loggedInUserId, associationId, String.Empty,
                    false,sectionID, String.Empty, onlyShowPublic, itemCount);
            cList<AnnouncementItem> contentItems = cCBO.FillList<AnnouncementItem>(reader);
            return contentItems;
        }

        public static int SectionAnnouncementGroupIDGet(int schoolId, int contextLabelID)
        {
            // Asks the text provider for the group id tied to a context label, passing the fixed
            // type code "A". BuildGroupsXML and AnnouncementManageGet both use it to turn a
            // section into its announcement group.
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelID, "A");
        }

        /// <summary>
        /// Loads the manage view as a DataSet and builds AnnouncementItem objects by hand from the
        /// rows that pass a date filter. Only author, description, GroupId, announcement_id,
        /// headline, publish_date, expire_date and Expired are filled.
        /// </summary>
        public static List<AnnouncementItem> AnnouncementManageGet(int schoolId, int loggedInUserId, int accessLevel,
            int groupId, int contextLabelId, int contextValue, bool active, bool future, bool expired)
        {
            List<AnnouncementItem> aList = new List<AnnouncementItem>();

            DataSet dataSet = null;
            try
            {
                //Retrieve the data, make it into a list and return the list.
                if (contextLabelId > 0)
                {
                    // For a section, the caller's groupId is discarded and replaced by the
                    // section's announcement group, and the label and value are forwarded; the
                    // else branch sends 0 for both.
                    groupId = SectionAnnouncementGroupIDGet(schoolId, contextLabelId);
                    dataSet = ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId))
                        .AnnouncementManageGet(loggedInUserId, accessLevel, groupId, contextLabelId, contextValue);
                }
                else
                {
                    dataSet = ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId))
                        .AnnouncementManageGet(loggedInUserId, accessLevel, groupId, 0, 0);
                }
                // Only the first table is read; when it has no rows, the method returns an empty
                // list without loading the school settings.
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    using (DataView dv = new DataView(dataSet.Tables[0]))
                    {
                        // The filter starts with a clause that is always present, so every date
                        // clause below can simply be appended after " And ".
                        StringBuilder filter = new StringBuilder("id is not null");
                        SchoolParams sp = SchoolParams.SchoolParamsGet(schoolId, loggedInUserId);
                        // The server clock is shifted by the school's HoursFromServer, so active,
                        // future and expired are judged in school time; for example, a server time
                        // of 10:00 with an offset of -3 compares rows against 07:00.
                        DateTime adjustedTime = DateTime.Now.AddHours(sp.HoursFromServer);
                        // When all three flags are true, no date clause is added and every row
                        // with an id is kept.
                        if (!active || !future || !expired)
                        {
                            // A fixed en-US culture makes the # date literals in the filter use
                            // month/day order, whatever the server's culture is.
                            CultureInfo ci = new CultureInfo("en-US");
                            filter.Append(" And ");
                            // Two-flag cases join the matching clauses with or; for example,
                            // active true, future false and expired true reach the second branch
                            // and keep rows that are either active or expired.
                            if (active && (future == true))
                            {
                                filter.Append("((");
                                filter.Append(AnnouncementItem.GetActiveCompare(adjustedTime, ci));
                                filter.Append(") or (");
                                filter.Append(AnnouncementItem.GetFutureCompare(adjustedTime, ci));
                                filter.Append("))");
                            }
                            else if (active && (expired == true))
                            {
                                filter.Append("((");
                                filter.Append(AnnouncementItem.GetActiveCompare(adjustedTime, ci));
                                filter.Append(") or (");
                                filter.Append(AnnouncementItem.GetExpiredCompare(adjustedTime, ci));
                                filter.Append("))");
                            }
                            else if ((future == true) && (expired == true))
                            {
                                filter.Append("((");
                                filter.Append(AnnouncementItem.GetFutureCompare(adjustedTime, ci));
                                filter.Append(") or (");
                                filter.Append(AnnouncementItem.GetExpiredCompare(adjustedTime, ci));
                                filter.Append("))");
                            }
                            else if (active)
                            {
                                filter.Append(AnnouncementItem.GetActiveCompare(adjustedTime, ci));
                            }
                            else if (future)
                            {
                                filter.Append(AnnouncementItem.GetFutureCompare(adjustedTime, ci));
                            }
                            else if (expired)
                            {
                                // Reached with expired alone.
                                filter.Append(AnnouncementItem.GetExpiredCompare(adjustedTime, ci));
                            }
                            else
                            {
                                // All three flags are false, so no row is kept.
                                filter.Append("id is null");
                            }
                        }
                        dv.RowFilter = filter.ToString();

                        if (dv.Count > 0)
                        {
                            AnnouncementItem a = null;
                            // Each row is mapped field by field rather than through cCBO, so
                            // columns not listed here stay at their defaults.
                            foreach (DataRowView dr in dv)
                            {
                                a = new AnnouncementItem();
                                aList.Add(a);
                                a.author = cNull.CheckNull(dr["author"]);
                                a.description = cNull.CheckNull(dr["description"]);
                                a.GroupId = cNull.CheckNullInteger(dr["announcement_group_id"]);
                                a.announcement_id = cNull.CheckNullInteger(dr["id"]);
                                a.headline = cNull.CheckNull(dr["headline"]);
                                a.publish_date = cNull.CheckNullDate(dr["publish_date"]);
                                // Expired is set only when expire_date is present, so rows without
                                // an expiry always keep Expired false.
                                if (!Convert.IsDBNull(dr["expire_date"]))
                                {
                                    a.expire_date = cNull.CheckNullDate(dr["expire_date"]);
                                    if (a.expire_date < adjustedTime) a.Expired = true;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The DataSet is disposed even when the provider call or the filtering throws.
                if (dataSet != null)
                    dataSet.Dispose();
            }
            return aList;
        }

        /// <summary>
        /// Active means published at or before the adjusted time and not yet expired. ISNULL swaps
        /// a missing expire_date for the adjusted time itself, which compares equal, so rows
        /// without an expiry count as active once published.
        /// </summary>
        private static string GetActiveCompare(DateTime adjustedTime, CultureInfo ci)
        {
            return "ISNULL(expire_date,#" + adjustedTime.ToString(ci) + "#) >= #" + adjustedTime.ToString(ci)
                + "# and publish_date <= #" + adjustedTime.ToString(ci) + "#";
        }

        private static string GetFutureCompare(DateTime adjustedTime, CultureInfo ci)
        {
            // Strictly later than the adjusted time; a row published exactly at that time counts
            // as active, not future.
            return "publish_date > #" + adjustedTime.ToString(ci) + "#";
        }
        private static string GetExpiredCompare(DateTime adjustedTime, CultureInfo ci)
        {
            // A null expire_date never satisfies this comparison, so announcements without an
            // expiry are never treated as expired.
            return "expire_date < #" + adjustedTime.ToString(ci) + "#";
        }
        #endregion 
        #region Public Methods
        public int DeleteAnnouncement()
        {
            // Uses last_modify_user_id as the acting user; the cast to int needs it to be set.
            return DeleteObject((int)last_modify_user_id);
        }
        #endregion
        #region Object Helper Functions
        protected override int DeleteObject(int loggedInUserId)
        {
            // Zero or negative ids throw before the provider is fetched; on success the method
            // always returns 0, not the deleted id.
            if (announcement_id <= 0)
                throw new cBLException("Announcement ID is Required for Delete: " + GetType().Name, ExceptionCode.NullID);
            ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider((int)school_id))
            .AnnouncementDelete(loggedInUserId, primary_key, announcement_id, deleteOption, contextValue);
            
            return 0;
        }

        public static AnnouncementItem AnnouncementEditGet(int schoolId, int loggedInUserId, int groupId,
            int accessLevel, int contextLabelId, int contextValue, int announcmentId)
        {
            return cCBO.FillType<AnnouncementItem>(((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId))
                .AnnouncementEditGet(loggedInUserId, accessLevel, groupId, contextLabelId, contextValue, announcmentId));
        }

        /// <summary>
        /// Refuses to run without school_id because it selects the provider; the object and its
        /// groups XML go to AnnouncementSave, and the method returns 0 rather than a new id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            if (school_id != null)
            {
                ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider((int)school_id))
                     .AnnouncementSave(loggedInUserId, BuildGroupsXML(), this);
                return 0;
            }
            else
            {
                throw new cBLException("CreateObject cannot be called on an object without a school id.",
                    ExceptionCode.NullID);
            }
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Identical to CreateObject: the same AnnouncementSave call handles both cases.
            if (school_id != null)
            {
                ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider((int)school_id))
                .AnnouncementSave(loggedInUserId, BuildGroupsXML(), this);
                return 0;
            }
            else
            {
                throw new cBLException("UpdateObject cannot be called on an object without a school id.",
                    ExceptionCode.NullID);
            }
        }

        /// <summary>
        /// Writes one Data element per entry in Groups inside a Groups root element, with no XML
        /// declaration, and returns the result as a string. Any exception while writing, including
        /// a null Groups list or a character that CheckCharacters rejects, is passed on.
        /// </summary>
        protected string BuildGroupsXML()
        {
            // Caches the announcement group id for each context label, so several groups on the
            // same section cost one provider lookup; for labels 5, 5 and 8, only two lookups run.
            Dictionary<int, int> dictSectionAnType = new Dictionary<int, int>();
            
            StringBuilder strXml = new StringBuilder("");
            CultureInfo ci = new CultureInfo("en-us");
            //Create the settings for the XML 
            XmlWriterSettings settings = new XmlWriterSettings();
            //The xml is checked for invalid characters
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            //Omitting an XML declaration
            settings.OmitXmlDeclaration = true;

            using (XmlWriter w = XmlWriter.Create(strXml, settings))
            {
                try
                {
                    w.WriteStartDocument();
                    w.WriteStartElement("Groups");

                    foreach (ContentGroup cGroup in Groups)
                    {
                        w.WriteStartElement("Data");
                        w.WriteAttributeString("Type", cGroup.Type.ToString());

                        // A context label of 0 means the entry's GroupId is written as given;
                        // otherwise the group id comes from the section lookup and the entry's
                        // GroupId is ignored.
                        if (cGroup.ContextLabelId == 0)
                            w.WriteAttributeString("GroupID", cGroup.GroupId.ToString());
                        else
                        {
                            if (!dictSectionAnType.ContainsKey(cGroup.ContextLabelId))
                                dictSectionAnType.Add(cGroup.ContextLabelId,
                                    AnnouncementItem.SectionAnnouncementGroupIDGet((int)school_id, cGroup.ContextLabelId));
                            w.WriteAttributeString("GroupID", dictSectionAnType[cGroup.ContextLabelId].ToString());
                        }
                        w.WriteAttributeString("ContextLabelID", cGroup.ContextLabelId.ToString());
                        w.WriteAttributeString("ContextValue", cGroup.ContextValue.ToString());
                        // Booleans are written as "1" or "0" rather than true or false.
                        if (cGroup.Selected)
                        {
                            w.WriteAttributeString("Selected", "1");
                        }
                        else
                        {
                            w.WriteAttributeString("Selected", "0");
                        }
                        if (cGroup.PrimaryInd)
                        {
                            w.WriteAttributeString("PrimaryInd", "1");
                        }
                        else
                        {
                            w.WriteAttributeString("PrimaryInd", "0");
                        }

                        // Dates use the "d" format under en-us, giving month/day/year order
                        // whatever the server culture is; Date1 is always written, even for a
                        // default PublishDate.
                        w.WriteAttributeString("Date1", cGroup.PublishDate.ToString("d", ci));
                        // Time1 is added only when PublishTime has a positive tick count.
                        if (cGroup.PublishTime.Ticks > 0)
                            w.WriteAttributeString("Time1", cGroup.PublishTime.ToString());
                        // Date2 and Time2 are both skipped when ExpireDate is DateTime.MinValue,
                        // so Time2 never appears without Date2.
                        if (cGroup.ExpireDate != DateTime.MinValue)
                        {
                            w.WriteAttributeString("Date2", cGroup.ExpireDate.ToString("d", ci));
                            if (cGroup.ExpireTime.Ticks > 0)
                                w.WriteAttributeString("Time2", cGroup.ExpireTime.ToString());
                        }
                        // Every entry gets the same Sort value of 1.
                        w.WriteAttributeString("Sort", "1");

                        w.WriteEndElement();
                    }

                    w.WriteEndElement();
                    w.WriteEndDocument();
                    // Closing here flushes the writer into strXml before ToString reads it below;
                    // without it the builder could still be missing buffered output.
                    w.Close();
                }
                catch (Exception)
                {
                    // Clears whatever was partly written and passes the error on, so
                    // AnnouncementSave is not called with incomplete groups.
                    strXml.Remove(0, strXml.Length);
                    throw;
                }
                return strXml.ToString();
            }
        }
        #endregion

        // Members that only AnnouncementItem.2.cs had (that copy stays out of the build).
        //Need to have a constructor that takes no params so the list created below can be created correctly
        public AnnouncementItem() { }
    }
}
