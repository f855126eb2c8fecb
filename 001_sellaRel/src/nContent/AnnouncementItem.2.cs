/*
 * Holds one announcement as a serializable business object, with change-tracked fields, display
 * strings and the group placements it is published to. Static methods log the action, get the
 * school's provider and fill items from reader queries; most of the list queries also copy the
 * school id onto each item. AnnouncementManageGet differs: it loads a DataSet, filters it in
 * memory by active, future and expired state against the school's adjusted clock, and builds the
 * items by hand. Create and update send the item together with an XML list of its Groups from
 * BuildGroupsXML. That XML resolves section group ids through SectionAnnouncementGroupIDGet, so
 * school_id and Groups must be set before saving.
 */
#region

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Text;
using System.Xml;
using clEnum;
using sellaRel.nTools;

#endregion

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class AnnouncementItem : BaseObj, IAnnouncement, IBaseObj
    {
        #region Non-Table-Columns


        #region Private Members

        private string _headline;
        private string _author;
        private DateTime? _publish_date;
        private string _description;
        private int _association_id;
        private string _groupname;
        private int _primary_key;
        private string _assn_user_name;
        private bool _allow_edit;
        private bool _publish_group_to_user;
        /// <summary>
        /// This field is only written, as a copy of what PublishDateDisplay last returned; the
        /// getter always computes the value again from publish_date.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _publish_date_display;
        private int _groupID;
        private DateTime? _expire_date;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _expire_date_display;
        /// <summary>
        /// Expired defaults to false and is set to true only by AnnouncementManageGet.
        /// </summary>
        private bool _expired = false;
        private int _deleteOption = 0;
        private int _contextValue = 0;
        /// <summary>
        /// Groups holds the placements that BuildGroupsXML writes out; it stays null until it is
        /// assigned.
        /// </summary>
        private List<ContentGroup> _groups;
        #endregion
        #endregion

        #region Properties

        #region Columns

        [DataMember(Name = "Name")]
        public string headline
        {
            get { return _headline; }
            set
            {
                MakeDirty();
                _headline = value;
            }
        }

        [DataMember(Name = "Author")]
        public string author
        {
            get { return _author; }
            set
            {
                MakeDirty();
                _author = value;
            }
        }

        [DataMember(Name = "PublishDate")]
        public DateTime? publish_date
        {
            get { return _publish_date; }
            set
            {
                MakeDirty();
                _publish_date = value;
            }
        }

        [DataMember(Name = "ExpireDate")]
        public DateTime? expire_date
        {
            get { return _expire_date; }
            set
            {
                MakeDirty();
                _expire_date = value;
            }
        }


        [DataMember(Name = "Description")]
        public string description
        {
            get { return _description; }
            set
            {
                MakeDirty();
                _description = value;
            }
        }

        /// <summary>
        /// The id is kept in the inherited internal_id, and a null id reads as 0; DeleteObject
        /// rejects any value of 0 or less.
        /// </summary>
        [DataMember(Name = "Id")]
        [DALColumn("announcement_id")]
        [DALColumn("id")]
        public int announcement_id
        {
            get { return internal_id ?? 0; }
            set
            {
                MakeDirty();
                internal_id = value;
            }
        }

        [WebApiNotExposed]
        public int association_id
        {
            get { return _association_id; }
            set
            {
                MakeDirty();
                _association_id = value;
            }
        }

        [WebApiNotExposed]
        [DataMember(Name = "GroupName")]
        [DALColumn("groupname")]
        [DALColumn("announcement_group_description")]
        public string groupname
        {
            get { return _groupname; }
            set
            {
                MakeDirty();
                _groupname = value;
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
        public string assn_user_name
        {
            get { return _assn_user_name; }
            set
            {
                MakeDirty();
                _assn_user_name = value;
            }
        }

        [WebApiNotExposed]
        public bool allow_edit
        {
            get { return _allow_edit; }
            set
            {
                MakeDirty();
                _allow_edit = value;
            }
        }

        [WebApiNotExposed]
        public bool publish_group_to_user
        {
            get { return _publish_group_to_user; }
            set
            {
                MakeDirty();
                _publish_group_to_user = value;
            }
        }

        #endregion

        [DataMember(Name = "PublishDateDisplay")]
        public string PublishDateDisplay
        {
            get
            {
                // A missing date and DateTime.MinValue both give an empty string, so an unset date
                // never shows as the year 1; any other date is formatted as a short date in the
                // current culture.
                if (!this._publish_date.HasValue || this._publish_date.Value == DateTime.MinValue)
                    return "";

                return _publish_date_display = this._publish_date.Value.ToShortDateString();
            }
            // Values set here are stored but ignored by the getter, which always works from
            // _publish_date.
            set { _publish_date_display = value; }
        }

        [DataMember(Name = "ExpireDateDisplay")]
        public string ExpireDateDisplay
        {
            get
            {
                // Works like PublishDateDisplay, but on expire_date.
                if (!_expire_date.HasValue || _expire_date.Value == DateTime.MinValue)
                    return "";

                return _expire_date_display = _expire_date.Value.ToShortDateString();
            }
            set { _expire_date_display = value; }
        }

        /// <summary>
        /// The announcement_group_id or primary_key column fills GroupId; its setter does not call
        /// MakeDirty.
        /// </summary>
        [DataMember(Name = "GroupId")]
        [DALColumn("announcement_group_id")] 
        [DALColumn("primary_key")]
        public int GroupId
        {
            get { return _groupID; }
            set { _groupID = value; }
        }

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
            // contextValue is stored without marking the object dirty; DeleteObject passes it to
            // the provider.
            set { _contextValue = value; }
        }

        /// <summary>
        /// Both create and update enumerate this list when building the groups XML, so it must be
        /// assigned before saving.
        /// </summary>
        [DataMember]
        public List<ContentGroup> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        private bool _sendNotification;
        [WebApiNotExposed]
        public bool send_notification
        {
            get => _sendNotification;
            set => _sendNotification = value;
        }
        #endregion
        #region Methods

        #region Static

        //Need to have a constructor that takes no params so the list created below can be created correctly
        public AnnouncementItem() { }

        public static List<AnnouncementItem> AnnouncementItemList(int schoolId, int loggedInUserId, bool isPageContent,
            cEnum.AssociationEnum associationId, string includeGroups, bool? showAllUserGroups, string groupTypes,
            bool? onlyShowPublic, int itemCount)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AnnouncementList", cEnum.ActionType.Retrieve);

            // The provider is cast to the calendar interface, which declares both list queries
            // used below.
            var dp = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);

            System.Data.IDataReader rdr;

            // Both branches pass the same arguments, with cNull.NullInteger in the section slot;
            // only the provider method differs.
            if (isPageContent)
            {
                rdr = dp.AnnouncementItemListPC(loggedInUserId, associationId, includeGroups,
                    showAllUserGroups, cNull.NullInteger, groupTypes, onlyShowPublic, itemCount);
            }
            else
            {
                rdr = dp.AnnouncementItemList(loggedInUserId, associationId, includeGroups,
                    showAllUserGroups, cNull.NullInteger, groupTypes, onlyShowPublic, itemCount);
            }

            var result = cCBO.FillList<AnnouncementItem>(rdr);
            // The school id is copied onto each item so later instance calls that read
            // school_id.Value have it.
            foreach (var item in result)
                item.school_id = schoolId;
            return result;
        }

        public static List<AnnouncementItem> AnnouncementItemListAll(int schoolId, int loggedInUserId, string groupId, DateTime stateDate, DateTime endDate)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AnnouncementListAll", cEnum.ActionType.Retrieve);

            var dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId);

            var rdr = dp.AnnouncementItemListAll(loggedInUserId, groupId, stateDate, endDate);

            var result = cCBO.FillList<AnnouncementItem>(rdr);
            return result;
        }

        public static List<AnnouncementItem> AnnouncementItemPageContentList(int schoolId, int loggedInUserId, List<string> categoryList, DateTime startDate, DateTime endDate)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AnnouncementItemPageContentList", cEnum.ActionType.Retrieve);

            var dp = (IDbDataProviderForCalendar) DbProviderFactory.GetDbProvider(schoolId);

            // The category strings are turned into an XML string by StringUtility before they are
            // passed to the query.
            var rdr = dp.AnnouncementItemPageContentList(loggedInUserId, StringUtility.ConvertCategoryListToFfpXml(categoryList), startDate, endDate);
            var result = cCBO.FillList<AnnouncementItem>(rdr);
            foreach (var item in result)
                item.school_id = schoolId;

            return result;
        }

        public static AnnouncementItem AnnouncementItemGet(int schoolId, int loggedInUserId, int announcementId)
        {
            var dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId);
            // Unlike the other lookups, this one writes no log entry; FillType builds a single
            // item from the reader.
            var rdr = dp.AnnouncementGet(loggedInUserId, announcementId);
            var result = cCBO.FillType<AnnouncementItem>(rdr);
            return result;
        }

        public static List<AnnouncementItem> AnnouncementSectionItemList(int schoolId, int loggedInUserId, cEnum.AssociationEnum associationId, int sectionID, bool onlyShowPublic, int itemCount)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AnnouncementSectionItemList", cEnum.ActionType.Retrieve);

            var dp = (IDbDataProviderForCalendar) DbProviderFactory.GetDbProvider(schoolId);

            // This reuses the page-content query with no included groups or group types and
            // showAllUserGroups false, and puts sectionID in the slot that AnnouncementItemList
            // fills with cNull.NullInteger.
            var rdr = dp.AnnouncementItemListPC(loggedInUserId, associationId, string.Empty, false, sectionID, string.Empty, onlyShowPublic, itemCount);
            var result = cCBO.FillList<AnnouncementItem>(rdr);
            return result;

        }

        public static int SectionAnnouncementGroupIDGet(int schoolId, int contextLabelID)
        {
            //by convention the gid for section text is the same as the context label, additionally we may not have that text group yet so getter methods may not be the appropriate way to get this info
            var dp = (IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId);

            // The provider receives the context label id and the literal "A", and its return value
            // is used unchanged as the group id.
            var groupId = dp.TextGroupIDGet(contextLabelID, "A");
            return groupId;
        }

        /// <summary>
        /// Returns the announcements that the active, future and expired switches select; when all
        /// three are false, the result is always empty.
        /// </summary>
        public static List<AnnouncementItem> AnnouncementManageGet(int schoolId, int loggedInUserId, int accessLevel,
            int groupId, int contextLabelId, int contextValue, bool active, bool future, bool expired)
        {
            List<AnnouncementItem> result = new List<AnnouncementItem>();

            IDbDataProviderForAnnouncement dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId);

            DataSet connDs = new DataSet();
            if (contextLabelId > 0)
            {
                // When a context label is given, the groupId argument is replaced by the section's
                // group id looked up from that label.
                groupId = AnnouncementItem.SectionAnnouncementGroupIDGet(schoolId, contextLabelId);
                connDs = dp.AnnouncementManageGet(loggedInUserId, accessLevel, groupId, contextLabelId, contextValue);
            }
            else
            {
                connDs = dp.AnnouncementManageGet(loggedInUserId, accessLevel, groupId, 0, 0);
            }

            // Only the first table of the DataSet is read; if it has no rows, the method returns
            // an empty list without loading school settings.
            if (connDs.Tables[0].Rows.Count > 0)
            {
                DataView viewSort = new DataView(connDs.Tables[0]);

                // The filter starts with a clause that every stored row meets, so each clause
                // added later is joined with And.
                StringBuilder rowfilter = new StringBuilder("id is not null");

                SchoolParams schoolParams = SchoolParams.SchoolParamsGet(schoolId, loggedInUserId);
                // The comparison time is the server clock moved by the school's HoursFromServer;
                // for example, 10:00 on the server with HoursFromServer of -3 gives 07:00.
                DateTime adjustedTime = DateTime.Now.AddHours(schoolParams.HoursFromServer);
                // With all three switches true, no clause is added and every row is kept; two true
                // switches join their clauses with or, and one true switch adds only its own
                // clause.
                if ((!active) || (!future) || (!expired))
                {
                    // The en-US culture writes the date literals inside the # marks month first,
                    // whatever culture the server uses.
                    CultureInfo ci = new CultureInfo("en-US");
                    rowfilter.Append(" And ");
                    if ((active) && (future))
                    {
                        rowfilter.Append("((");
                        rowfilter.Append(GetActiveCompare(adjustedTime, ci));
                        rowfilter.Append(") or (");
                        rowfilter.Append(GetFutureCompare(adjustedTime, ci));
                        rowfilter.Append("))");
                    }
                    else
                    {
                        if ((active) && (expired))
                        {
                            rowfilter.Append("((");
                            rowfilter.Append(GetActiveCompare(adjustedTime, ci));
                            rowfilter.Append(") or (");
                            rowfilter.Append(GetExpiredCompare(adjustedTime, ci));
                            rowfilter.Append("))");
                        }
                        else
                        {
                            if ((future) && (expired))
                            {
                                rowfilter.Append("((");
                                rowfilter.Append(GetFutureCompare(adjustedTime, ci));
                                rowfilter.Append(") or (");
                                rowfilter.Append(GetExpiredCompare(adjustedTime, ci));
                                rowfilter.Append("))");
                            }
                            else
                            {
                                if (active)
                                {
                                    rowfilter.Append(GetActiveCompare(adjustedTime, ci));
                                }
                                else
                                {
                                    if (future)
                                    {
                                        rowfilter.Append(GetFutureCompare(adjustedTime, ci));
                                    }
                                    else if (expired)
                                    {
                                        rowfilter.Append(GetExpiredCompare(adjustedTime, ci));
                                    }
                                    else
                                    {
                                        // No switch is on, so "id is null" is added to "id is not
                                        // null" and the filter matches no row.
                                        rowfilter.Append("id is null");
                                    }
                                }
                            }
                        }
                    }
                }
                viewSort.RowFilter = rowfilter.ToString();

                if (viewSort.Count > 0)
                {
                    AnnouncementItem item = null;
                    foreach (DataRowView theRow in viewSort)
                    {
                        item = new AnnouncementItem();

                        result.Add(item);

                        // Each row is copied field by field through the cNull helpers instead of
                        // through cCBO.
                        item.author = cNull.CheckNull(theRow["author"]);
                        item.description = cNull.CheckNull(theRow["description"]);
                        item.GroupId = cNull.CheckNullInteger(theRow["announcement_group_id"]);
                        item.announcement_id = cNull.CheckNullInteger(theRow["id"]);
                        item.headline = cNull.CheckNull(theRow["headline"]);
                        item.publish_date = cNull.CheckNullDate(theRow["publish_date"]);
                        // An item is marked Expired only when it has an expire date earlier than
                        // the adjusted time; for example, an expiry of 06:00 against 07:00 sets
                        // Expired, while a null expiry leaves it false.
                        if (!Convert.IsDBNull(theRow["expire_date"]))
                        {
                            item.expire_date = cNull.CheckNullDate(theRow["expire_date"]);
                            if (item.expire_date < adjustedTime)
                            {
                                item.Expired = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A row is active when it has been published by now and has not yet expired; ISNULL puts
        /// the current time in for a missing expire date, so an announcement with no expiry counts
        /// as active.
        /// </summary>
        private static string GetActiveCompare(DateTime adjustedTime, CultureInfo ci)
        {
            return "ISNULL(expire_date,#" + adjustedTime.ToString(ci) + "#) >= #" + adjustedTime.ToString(ci) +
                "# and publish_date <= #" + adjustedTime.ToString(ci) + "#";
        }

        private static string GetFutureCompare(DateTime adjustedTime, CultureInfo ci)
        {
            // A row is future when its publish date is later than the adjusted time.
            return "publish_date > #" + adjustedTime.ToString(ci) + "#";
        }

        private static string GetExpiredCompare(DateTime adjustedTime, CultureInfo ci)
        {
            // A null expire_date never passes this comparison, so announcements without an expiry
            // never count as expired.
            return "expire_date < #" + adjustedTime.ToString(ci) + "#";
        }

        #endregion
        #region Non-Static

        public int DeleteAnnouncement()
        {
            // The id of the user who last modified the item is passed on as the deleting user.
            return DeleteObject((int)last_modify_user_id);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            //Check for required params
            if (announcement_id <= 0)
                throw new cBLException("Announcement ID is Required for Delete: " + this.GetType().Name,
                                       ExceptionCode.AnnouncementIdMissingNew);

            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AnnouncementDelete", cEnum.ActionType.Add);

            IDbDataProviderForAnnouncement dp =
                (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(school_id.Value);
            // Besides the id, the provider receives primary_key, deleteOption and contextValue,
            // all taken from this object's fields.
            dp.AnnouncementDelete(loggedInUserId, primary_key, announcement_id, deleteOption, contextValue);

           
            // The result is always 0, whatever the provider does.
            return 0;
        }

        public static AnnouncementItem AnnouncementEditGet(int schoolId, int loggedInUserId, int groupId,
            int accessLevel, int contextLabelId, int contextValue, int announcmentId)
        {
            IDbDataProviderForAnnouncement dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId);

            // The parameters are passed in a different order from this method's signature: access
            // level comes before group id.
            var rdr = dp.AnnouncementEditGet(loggedInUserId,
                accessLevel, groupId, contextLabelId, contextValue, announcmentId);

            var result = cCBO.FillType<AnnouncementItem>(rdr);
            return result;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Create and update both call AnnouncementSave with the current groups XML and return
            // 0; the only difference is the text of the exception they throw when school_id is
            // null.
            if (school_id != null)
            {
                var dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider((int)school_id.Value);

                dp.AnnouncementSave(loggedInUserId, BuildGroupsXML(), this);

                return 0;
            }
            else
            {
                throw new cBLException("CreateObject cannot be called on an object without a school id.",
                                       ExceptionCode.CannotCreateWithoutSchoolId);
            }
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            if (school_id != null)
            {
                var dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider((int)school_id.Value);

                dp.AnnouncementSave(loggedInUserId, BuildGroupsXML(), this);


                return 0;
            }
            else
            {
                throw new cBLException("UpdateObject cannot be called on an object without a school id.",
                                       ExceptionCode.CannotCreateWithoutSchoolId);
            }
        }

        protected string BuildGroupsXML()
        {
            // Section group ids are cached per context label, so placements that share a label
            // call the provider once; the cast of school_id assumes it is set, and the save
            // methods check this first.
            Dictionary<int, int> sectionGids = new Dictionary<int, int>();



            StringBuilder output = new StringBuilder("");
            // en-us with the "d" format writes Date1 and Date2 month first, e.g. 3/7/2024 for 7
            // March.
            CultureInfo ci = new CultureInfo("en-us");
            XmlWriter writer = null;
            // The XML declaration is left out, so the result starts at the Groups element.
            XmlWriterSettings xmlSettings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            writer = XmlWriter.Create(output, xmlSettings);
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Groups");

                // Each placement becomes one Data element; for example, GroupId 12, ContextLabelId
                // 0, ContextValue 0, selected and not primary gives GroupID="12"
                // ContextLabelID="0" ContextValue="0" Selected="1" PrimaryInd="0".
                foreach (var items in Groups)
                {
                    writer.WriteStartElement("Data");
                    writer.WriteAttributeString("Type", items.Type.ToString());

                    // A ContextLabelId of 0 means the placement's own GroupId is written; any
                    // other label writes the section group id found for that label.
                    if (items.ContextLabelId == 0)
                        writer.WriteAttributeString("GroupID", items.GroupId.ToString());
                    else
                    {
                        if (!sectionGids.ContainsKey(items.ContextLabelId))
                            sectionGids.Add(items.ContextLabelId,
                                SectionAnnouncementGroupIDGet((int)school_id, items.ContextLabelId));
                        writer.WriteAttributeString("GroupID", sectionGids[items.ContextLabelId].ToString());
                    }

                    writer.WriteAttributeString("ContextLabelID", items.ContextLabelId.ToString());
                    writer.WriteAttributeString("ContextValue", items.ContextValue.ToString());
                    if (items.Selected)
                        writer.WriteAttributeString("Selected", "1");
                    else
                        writer.WriteAttributeString("Selected", "0");
                    if (items.PrimaryInd)
                        writer.WriteAttributeString("PrimaryInd", "1");
                    else
                        writer.WriteAttributeString("PrimaryInd", "0");
                    writer.WriteAttributeString("Date1", items.PublishDate.ToString("d", ci));
                    // Time1 is written only when the publish time has positive ticks, so a zero
                    // time leaves it out.
                    if (items.PublishTime.Ticks > 0)
                        writer.WriteAttributeString("Time1", items.PublishTime.ToString());
                    // A MinValue expire date means there is no expiry, and then both Date2 and
                    // Time2 are left out.
                    if (items.ExpireDate != DateTime.MinValue)
                    {
                        writer.WriteAttributeString("Date2", items.ExpireDate.ToString("d", ci));
                        if (items.ExpireTime.Ticks > 0)
                            writer.WriteAttributeString("Time2", items.ExpireTime.ToString());
                    }
                    // Every placement gets the same Sort value, 1.
                    writer.WriteAttributeString("Sort", "1");

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Closing the writer flushes any buffered output into the StringBuilder, so it
                // must run before ToString.
                writer.Close();
            }
            catch (Exception)
            {
                // If writing fails, the partial output is cleared and the exception is thrown
                // again, so callers never receive half-built XML.
                output.Remove(0, output.Length);
                throw;
            }

            return output.ToString();
        }

        #endregion

        #endregion
    }
}
