/*
 * Maps event category rows into EventCategory objects and exposes them through DataContract
 * properties. The class offers static loaders for lists, pages, roles and single details, writes
 * selected categories as a Groups XML string, and saves and deletes through a per-school data
 * provider. When group_id is zero, reading it looks the id up from the context label, and the icon
 * file name is derived from that id when saving. Most loaders stamp school_id, which the provider
 * calls and IconUrl depend on. EventComparer treats two events as equal when their title, dates,
 * descriptions and location match.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using sellaRel.nUser;

namespace sellaRel.nContent
{
    /// <summary>
    /// Business logic for Event Category entity.
    /// </summary>
    [DataContract(Namespace = "")]
    public class EventCategory : GroupItem, IEventCategory
    {
        private bool _selected;
        /// <summary>
        /// _primary backs both primary_ind and primary, so setting either one changes both.
        /// </summary>
        private bool _primary;
        private bool _allow_filter;
        private string _icon;
        private int? _sort_order;

        public EventCategory()
            : base()
        {
        }

        /// <summary>
        /// Only these five backing fields are copied here; auto-implemented properties such as
        /// CommCalInd, IsPublic and the feed fields are not copied by this constructor.
        /// </summary>
        public EventCategory(EventCategory cat)
            : base(cat)
        {
            this._selected = cat._selected;
            this._primary = cat._primary;
            this._allow_filter = cat._allow_filter;
            this._icon = cat._icon;
            this._sort_order = cat._sort_order;
        }

        /// <summary>
        /// Each DALColumn attribute names an alternative source column for the same property. The
        /// getter does a lazy lookup: while the stored id is 0 it calls GetContentGroupId. A
        /// non-zero result is kept in the base, but a result of 0 means the lookup runs again on
        /// the next read.
        /// </summary>
        [DALColumn("pk")]
        [DALColumn("events_group_id")]
        [DALColumn("id")]
        [WebApiNotExposed]
        public override int group_id
        {
            get
            {
                if (base.group_id == 0)
                {
                    base.group_id = GetContentGroupId();
                }
                return base.group_id;
            }
            set
            {
                base.group_id = value;
            }
        }
        /// <summary>
        /// Overridden only to attach the WebApiNotExposed and dd_id column attributes; the value
        /// still lives in the base.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("dd_id")]
        public override int context_value
        {
            get { return base.context_value; }
            set { base.context_value = value; }
        }
        /// <summary>
        /// Exposes the base group_name under the serialized name "Group" and several column
        /// aliases.
        /// </summary>
        [DALColumn("description")]
        [DALColumn("group")]
        [DALColumn("category_name")]
        [DALColumn("dd_description")]
        [DataMember(Name = "Group")]
        [DALColumn("events_group_description")]
        public string group
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        [DataMember(Name = "Selected")]
        public bool selected { get { return _selected; } set { _selected = value; } }

        [DataMember(Name = "PrimaryInd")]
        public override bool primary_ind { get { return _primary; } set { _primary = value; } }

        /// <summary>
        /// This is the same flag as primary_ind, under different serialized and column names.
        /// </summary>
        [DALColumn("primary_ind")]
        [DALColumn("primary")]
        [DataMember(Name = "Primary")]
        [DALColumn("primary_group")]
        public bool primary { get { return _primary; } set { _primary = value; } }

        [DALColumn("filter_ind")]
        [DataMember(Name = "AllowFilter")]
        [DALColumn("allow_filter")]
        public bool allow_filter { get { return _allow_filter; } set { _allow_filter = value; } }

        [DALColumn("comm_cal_ind")]
        [DataMember]
        public bool CommCalInd { get; set; }

        [DataMember]
        [DALColumn("is_public")]
        public short IsPublic { get; set; }

        [DALColumn("brief_descript_ind")]
        [DataMember]
        public bool BriefDescriptionInd { get; set; }

        [DALColumn("long_descript_ind")]
        [DataMember]
        public bool LongDescriptionInd { get; set; }

        [DataMember]
        [DALColumn("ical_ind")]
        public bool ICalInd { get; set; }

        [DALColumn("ical_import_url")]
        [DataMember]
        public string ICalImportURL { get; set; }

        [DataMember]
        [DALColumn("ical_import_ind")]
        public bool ICalImportInd { get; set; }

        [DataMember]
        [DALColumn("feed_refresh_status")]
        public string FeedRefreshStatus { get; set; }

        [DataMember]
        [DALColumn("feed_refresh_date")]
        public DateTime? FeedRefreshDate { get; set; }

        [DALColumn("feed_refresh_in_progress")]
        [DataMember]
        public bool? FeedRefreshInProgressInd { get; set; }

        [DALColumn("feed_refresh_name")]
        [DataMember]
        public string FeedRefreshName { get; set; }

        [DataMember]
        [DALColumn("security_roles")]
        public string SecurityRolesXml { get; set; }

        [DataMember]
        [DALColumn("prod_cal_ind")]
        public bool CustomCalendarInd { get; set; }

        [DALColumn("max_page_num")]
        [DataMember]
        public short MaxPageNum { get; set; }

        [DALColumn("total_rows")]
        [DataMember]
        public short TotalRows { get; set; }

        [DataMember]
        [DALColumn("used_ind")]
        public int UsedIn { get; set; }

        [DALColumn("events_count")]
        [DataMember]
        public int EventsCount { get; set; }

        [DALColumn("preview_url")]
        [DataMember]
        public string PreviewUrl { get; set; }

        [WebApiNotExposed]
        public string uploadedIcon { get; set; }

        [WebApiNotExposed]
        public string DeletedIcon { get; set; }

        [DataMember]
        public string SampleImageUrl { get; set; }


        /// <summary>
        /// Holds only the stored file name; IconUrl turns it into a path, and setIcon decides its
        /// value before saves.
        /// </summary>
        [DataMember]
        [DALColumn("image_icon")]
        [WebApiNotExposed]
        public string icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
            }
        }

        /// <summary>
        /// SampleImageUrl takes precedence over the icon. Otherwise, for school_id 7 and icon
        /// "group_15.png", the result is "/ftpimages/7/calendar/group_15.png", with SchoolUrl
        /// prepended when SchoolUrl is set. With no icon, the result is an empty string.
        /// </summary>
        [DataMember]
        public string IconUrl
        {
            get
            {
                if (!string.IsNullOrEmpty(this.SampleImageUrl))
                {
                    return this.SampleImageUrl;
                }
                else
                {
                    if (!string.IsNullOrEmpty(this.icon))
                    {
                        string imgUrl = "/ftpimages/" + this.school_id.ToString() + "/calendar/" + this.icon;
                        if (string.IsNullOrEmpty(this.SchoolUrl))
                        {
                            return imgUrl;
                        }
                        else
                        {
                            return this.SchoolUrl + imgUrl;
                        }

                    }
                    else
                    {
                        return "";
                    }
                }
            }
            set
            {
                // The getter never reads _IconUrl, so a value set here does not affect what
                // IconUrl returns.
                this._IconUrl = value;
            }
        }

        /// <summary>
        /// Written only by the IconUrl setter.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _IconUrl;

        [WebApiNotExposed]
        public string SchoolUrl { get; set; }




        [DALColumn("sort")]
        [DALColumn("filter_sort")]
        [WebApiNotExposed]
        [DataMember]
        public int? sort_order
        {
            get
            {
                return _sort_order;
            }
            set
            {
                _sort_order = value;
            }
        }

        

        /// <summary>
        /// Returns 0 when there is no positive context label, and skips the database in that case.
        /// Otherwise it asks the provider for the content group using content type "E".
        /// </summary>
        private int GetContentGroupId()
        {
            int retVal = 0;

            if (this.context_label_id > 0)
            {
                string contentTypeIC = "E";

                retVal = DbProviderFactory.GetDbProvider(this.school_id.Value).GetContentGroup((int)context_label_id, contentTypeIC);
            }

            return retVal;
        }

        public static List<EventCategory> EventCategoryGet(int schoolId, int loggedInUserId, int presetId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventCategoryGet");

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).EventCategoryGet(loggedInUserId, presetId);

            cList<EventCategory> cats = cCBO.FillList<EventCategory>(reader);

            // school_id is stamped so that IconUrl and the instance methods can build paths and
            // providers.
            foreach (EventCategory cat in cats)
                cat.school_id = schoolId;

            return cats;
        }
        /// <summary>
        /// school_id is not set on these results, so IconUrl and the lazy group_id lookup see a
        /// null school id unless the caller sets it.
        /// </summary>
        public static List<EventCategory> EventCategoryGetAll(int schoolId, int loggedInUserId, string categoryId, int? eventId, cEnum.AssociationEnum? associationId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventCategoryGetAll");

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).EventCategoryGetAll(loggedInUserId, categoryId, eventId, associationId);

            cList<EventCategory> cats = cCBO.FillList<EventCategory>(reader);

            return cats;
        }

        public static List<EventCategory> EventCategoryPageContentGet(int schoolId, int loggedInUserId)
        {
            // The logged action name is taken by reflection from the current method, giving
            // "EventCategoryPageContentGet".
            cLogger.LogBLAction(schoolId, loggedInUserId, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).EventCategoryPageContentListForFacebook(loggedInUserId);

            cList<EventCategory> cats = cCBO.FillList<EventCategory>(reader);

            foreach (EventCategory cat in cats)
                cat.school_id = schoolId;

            return cats;
        }

        public static List<EventCategory> EventCategoryRoleGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).EventCategoryRoleList(loggedInUserId);

            cList<EventCategory> cats = cCBO.FillList<EventCategory>(reader);

            foreach (EventCategory cat in cats)
            {
                cat.school_id = schoolId;
                // Every returned category is marked as a role association, so WriteOneGroup will
                // emit the Role type and context label for it.
                cat.association_id = cEnum.AssociationEnum.Role;
                cat.context_label_id = cEnum.ContextLabelEnum.ROLE_ID;
            }
            // Only the first entry whose context_value is -99 is removed. The break ends the loop
            // right after Remove, so enumeration does not continue over the changed collection.
            foreach (EventCategory cat in cats)
            {
                if (cat.context_value == -99)
                {
                    cats.Remove(cat);
                    break;
                }
            }

            return cats;
        }

        public static List<EventCategory> EventCategoryGetList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber, bool? icalOnly, string sortBy, bool? sortAsc)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventCategoryList");

            // Search, paging and sorting arguments go to the provider unchanged, and null values
            // are passed as null.
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).EventCategoryList(loggedInUserId, search, rowsPerPage, pageNumber, icalOnly, sortBy, sortAsc);

            List<EventCategory> cats = cCBO.FillList<EventCategory>(reader);
            return cats;
        }

        public static List<EventCategory> EventCategoryGetSelected(int schoolId, int loggedInUserId, string groupIdList)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventCategoryGetSelected");
            // groupIdList goes to the provider as a single string; the user id is used only for
            // logging.
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).EventCategoryGetSelected(groupIdList);
            cList<EventCategory> cats = cCBO.FillList<EventCategory>(reader);
            return cats;
        }

        /// <summary>
        /// Nothing is logged here, and school_id is not set on the results.
        /// </summary>
        public static List<EventCategory> EventCategoriesGet(int schoolId, int loggedInUserId, int eventId)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).EventCategoriesGet(loggedInUserId, eventId);
            cList<EventCategory> events = cCBO.FillList<EventCategory>(reader);
            return events;
        }

        /// <summary>
        /// Writes a single Groups element containing one Data element per category. An empty list
        /// gives "&lt;Groups /&gt;". OmitXmlDeclaration suppresses the declaration even though
        /// WriteStartDocument is called. Close must run before sb.ToString so that the buffered
        /// output reaches the StringBuilder.
        /// </summary>
        public static string GenerateGroupsXml(List<EventCategory> categoryList)
        {
            StringBuilder sb = new StringBuilder("");

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            XmlWriter xmlWriter = XmlWriter.Create(sb, settings);

            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Groups");

            foreach (EventCategory category in categoryList)
            {
                WriteOneGroup(xmlWriter, category);
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();

            return sb.ToString();
        }

        /// <summary>
        /// For group_id 15, context_value 3, selected true and primary false, this writes
        /// GroupID="15" ContextValue="3" Selected="1" PrimaryInd="0". Type and ContextLabelID are
        /// the integer values of the enums. Reading group_id here can trigger the database lookup
        /// when it is 0.
        /// </summary>
        private static void WriteOneGroup(XmlWriter xmlWriter, EventCategory category)
        {
            xmlWriter.WriteStartElement("Data");
            xmlWriter.WriteAttributeString("Type", ((int)category.association_id).ToString("d"));
            xmlWriter.WriteAttributeString("GroupID", category.group_id.ToString());
            xmlWriter.WriteAttributeString("ContextLabelID", ((int)category.context_label_id).ToString("d"));
            xmlWriter.WriteAttributeString("ContextValue", category.context_value.ToString());
            xmlWriter.WriteAttributeString("Selected", (category.selected ? "1" : "0").ToString());
            xmlWriter.WriteAttributeString("PrimaryInd", (category.primary ? "1" : "0").ToString());
            xmlWriter.WriteEndElement();

        }

        public static EventCategory EventCategoryDetail(int schoolId, int loggedInUserId, int Id)
        {
            // The value passed under the name groupId is the integer of AssociationEnum.Event, not
            // a category id; Id selects the category.
            int groupId = (int)cEnum.AssociationEnum.Event;
            cLogger.LogBLAction(schoolId, loggedInUserId, "EventCategoryDetail");
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).EventCategoryDetail(loggedInUserId, Id, groupId);

            // school_id is not stamped on the returned object.
            EventCategory eventCategory = cCBO.FillType<EventCategory>(reader);

            return eventCategory;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)this.school_id, loggedInUserId, "EventCategory.CreateObject", cEnum.ActionType.Post);

            // group_id is cleared before the first setIcon, so an uploaded icon first gets only
            // its extension, unless the lazy getter finds a group through the context label. For
            // example, with uploadedIcon "bell.png", the save sends ".png". Once the save returns
            // id 42, the second setIcon sets "group_42.png" on the object.
            this.group_id = 0;
            this.icon = setIcon();

            this.group_id = DbProviderFactory.GetDbProvider(this.school_id.Value).EventCategorySave(loggedInUserId, this);
            this.icon = setIcon();

            return this.group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)this.school_id, loggedInUserId, "EventCategory.UpdateObject", cEnum.ActionType.Post);

            // An existing category already has a group_id, so an uploaded icon is named
            // "group_<id><extension>" before the save.
            this.icon = setIcon();

            this.group_id = DbProviderFactory.GetDbProvider(this.school_id.Value).EventCategorySave(loggedInUserId, this);

            return this.group_id;
        }

        /// <summary>
        /// With an upload, the name is the upload's extension, prefixed with "group_&lt;id&gt;"
        /// once an id exists; Path.GetExtension gives "" when the upload has no extension. Without
        /// an upload, the current icon is kept, and null becomes an empty string.
        /// </summary>
        protected string setIcon()
        {
            string newIconName = string.Empty;
            if (this.uploadedIcon != null)
            {
                string extesion = Path.GetExtension(this.uploadedIcon);

                if (this.group_id == 0)
                {
                    newIconName = extesion;
                }
                else
                {
                    newIconName = "group_" + this.group_id.ToString() + extesion;
                }
            }
            else
            {
                if (this.icon == null)
                {
                    newIconName = string.Empty;
                }
                else
                {
                    newIconName = this.icon;
                }
            }
            return newIconName;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)this.school_id, loggedInUserId, "EventCategory.DeleteObject", cEnum.ActionType.Post);

            // Rejects ids of 0 or less before any database call; reading group_id may itself run
            // the lookup first.
            if (this.group_id < 1)
            {
                throw new cBLException("Event Category ID must be not null and greater than zero.", ExceptionCode.AssignItem);
            }

            // The reader returned by the delete call is closed at once, since nothing is read from
            // it.
            DbProviderFactory.GetDbProvider(this.school_id.Value).EventCategoryDelete(loggedInUserId, this.group_id).Close();

            return this.group_id;
        }
    }

    /// <summary>
    /// Compares events by content rather than by reference: title, start and end dates,
    /// description, brief description and location.
    /// </summary>
    internal class EventComparer : IEqualityComparer<Event>
    {
        public bool Equals(Event x, Event y)
        {
            bool retVal = false;
            bool titleFlag = false;
            bool startDateFlag = false;
            bool endDateFlag = false;
            bool descrFlag = false;
            bool briefDescrFlag = false;
            bool locationFlag = false;

            // The same instance, or two nulls, count as equal; a single null never does.
            if (Object.ReferenceEquals(x, y)) return true;
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;

            titleFlag = x.Title == y.Title;
            startDateFlag = x.StartDate == y.StartDate;
            endDateFlag = x.EndDate == y.EndDate;
            // For the three text fields, null and empty count as equal; the title is compared
            // exactly.
            descrFlag = (String.IsNullOrEmpty(x.Description) && String.IsNullOrEmpty(y.Description)) || x.Description == y.Description;
            briefDescrFlag = (String.IsNullOrEmpty(x.BriefDescription) && String.IsNullOrEmpty(y.BriefDescription)) || x.BriefDescription == y.BriefDescription;
            locationFlag = (String.IsNullOrEmpty(x.Location) && String.IsNullOrEmpty(y.Location)) || x.Location == y.Location;

            retVal = titleFlag && startDateFlag && endDateFlag && descrFlag && briefDescrFlag && locationFlag ? true : false;

            return retVal;
        }

        public int GetHashCode(Event evt)
        {
            //Check whether the object is null 
            if (Object.ReferenceEquals(evt, null)) return 0;

            //Get hash code for the Title field if it is not null. 
            int hashName = evt.Title == null ? 0 : evt.Title.GetHashCode();

            //Get hash code for the StartDate field. 
            int hashCode = evt.StartDate.GetHashCode();

            //Get hash code for the EndDate field. 
            int hashEventDate = evt.EndDate.GetHashCode();

            // Null and empty strings both hash to 0, matching Equals, which treats them as equal.
            // Description is left out of the hash; events that are equal still get the same hash,
            // because the hash uses only fields that Equals also compares.
            int hashShortDescr = evt.BriefDescription == null || evt.BriefDescription == "" ? 0 : evt.BriefDescription.GetHashCode();
            int hashLocation = evt.Location == null || evt.Location == "" ? 0 : evt.Location.GetHashCode();

            //Calculate the hash code for the evt. 
            return hashName ^ hashCode ^ hashEventDate ^ hashShortDescr ^ hashLocation;
        }
    }
}
