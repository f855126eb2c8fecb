/*
 * Maps calendar event category rows from the data layer onto objects, builds the Groups XML that
 * lists a set of categories, and saves or deletes one category through the events data provider.
 * The static getters fill lists or single objects from a data reader. Only some of them stamp
 * school_id on each item, and IconUrl, the lazy group_id lookup and the save and delete paths all
 * read it. Saving runs through setIcon, which picks the stored icon name from uploadedIcon,
 * DeletedIcon or the current icon, so those must be set before the save. group_id is looked up
 * lazily from context_label_id while it is still 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using clEnum.cEnum;
namespace sellaRel.nContent
{
    [DataContractAttribute(Namespace = "")]
    public class EventCategory : GroupItem, IEventCategory, IBaseObj
    {
        #region Fields
        /// <summary>
        /// Backing field for selected; WriteOneGroup writes it as the Selected attribute, 1 or 0.
        /// </summary>
        private bool _selected;
        /// <summary>
        /// Shared by both primary_ind and primary, so setting either one changes what the other
        /// returns.
        /// </summary>
        private bool _primary;
        private bool _allow_filter;
        private string _icon;
        private Nullable<Int32> _sort_order;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _IconUrl;
        #endregion

        #region Construction/Conversion
        // Common constructor -- mostly useful in derived classes
        public EventCategory()
            : base()
        {
        }
        // Copy Constructor
        public EventCategory(EventCategory cat)
            : base(cat)
        {
            _selected = cat._selected;
            _primary = cat._primary;
            _allow_filter = cat._allow_filter;
            _icon = cat._icon;
            _sort_order = cat._sort_order;
        }
        #endregion

        #region Properties
        #region Override Base Properties

        /// <summary>
        /// Reading this property can hit the database: while the stored id is 0, the getter asks
        /// GetContentGroupId for one and keeps the answer.
        /// </summary>
        [DALColumn("events_group_id")]
        [DALColumn("pk")]
        [DALColumn("id")]
        [WebApiNotExposed]
        public override Int32 group_id
        {
            get
            {
                // If Unset (0) then attempt retrieval.
                if (base.group_id == 0)
                {
                    // If the lookup itself returns 0, the stored id stays 0, so the next read runs
                    // the lookup again.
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
        /// Passes straight through to the base value and only adds the dd_id column mapping;
        /// EventCategoryRoleGet compares it against a marker value to drop one row.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("dd_id")]
        public override Int32 context_value
        {
            get
            {
                return base.context_value;
            }
            set
            {
                base.context_value = value;
            }
        }

        /// <summary>
        /// Alias for base.group_name, mapped from the listed group, name and description columns
        /// and serialized as Group.
        /// </summary>
        [DALColumn("group")]
        [DataMember(Name="Group")]
        [DALColumn("category_name")]
        [DALColumn("events_group_description")]
        [DALColumn("description")]
        [DALColumn("dd_description")]
        public string group
        {
            get
            {
                return base.group_name;
            }

            set
            {
                base.group_name = value;
            }
        }
        [DataMember(Name="Selected")]
        public bool selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }

        /// <summary>
        /// Reads and writes the same field as primary, so the base member and this class's primary
        /// flag always agree.
        /// </summary>
        [DataMember(Name="PrimaryInd")]
        public override bool primary_ind
        {
            get
            {
                return _primary;
            }
            set
            {
                _primary = value;
            }
        }

        /// <summary>
        /// GenerateGroupsXml writes this flag as the PrimaryInd attribute.
        /// </summary>
        [DataMember(Name="Primary")]
        [DALColumn("primary_ind")]
        [DALColumn("primary_group")]
        [DALColumn("primary")]
        public bool primary
        {
            get
            {
                return _primary;
            }
            set
            {
                _primary = value;
            }
        }

        [DALColumn("filter_ind")]
        [DALColumn("allow_filter")]
        [DataMember(Name="AllowFilter")]
        public bool allow_filter
        {
            get
            {
                return _allow_filter;
            }
            set
            {
                _allow_filter = value;
            }
        }
        [DataMember]
        [DALColumn("comm_cal_ind")]
        public bool CommCalInd
        {
            get;
            set;
        }

        [DataMember]
        [DALColumn("is_public")]
        public Int16 IsPublic { get; set; }
        [DALColumn("brief_descript_ind")]
        [DataMember]
        public bool BriefDescriptionInd { get; set; }
        [DALColumn("long_descript_ind")]
        [DataMember]
        public bool LongDescriptionInd { get; set; }
        [DataMember]
        [DALColumn("ical_ind")]
        public bool ICalInd { get; set; }
        [DataMember]
        [DALColumn("ical_import_url")]
        public string ICalImportURL { get; set; }
        [DALColumn("ical_import_ind")]
        [DataMember]
        public bool ICalImportInd { get; set; }
        [DALColumn("feed_refresh_status")]
        [DataMember]
        public string FeedRefreshStatus { get; set; }
        [DALColumn("feed_refresh_date")]
        [DataMember]
        public Nullable<DateTime> FeedRefreshDate { get; set; }
        [DALColumn("feed_refresh_in_progress")]
        [DataMember]
        public Nullable<Boolean> FeedRefreshInProgressInd { get; set; }
        [DALColumn("feed_refresh_name")]
        [DataMember]
        public string FeedRefreshName { get; set; }
        [DALColumn("security_roles")]
        [DataMember]
        public string SecurityRolesXml { get; set; }

        [DataMember]
        [DALColumn("prod_cal_ind")]
        public bool CustomCalendarInd { get; set; }
        [DataMember]
        [DALColumn("max_page_num")]
        public Int16 MaxPageNum { get; set; }
        [DALColumn("total_rows")]
        [DataMember]
        public Int16 TotalRows { get; set; }
        [DataMember]
        [DALColumn("used_ind")]
        public int UsedIn { get; set; }
        [DALColumn("events_count")]
        [DataMember]
        public Int32 EventsCount { get; set; }
        [DALColumn("preview_url")]
        [DataMember]
        public string PreviewUrl { get; set; }

        /// <summary>
        /// Name of a newly uploaded icon file; setIcon uses only its extension to build the stored
        /// icon name.
        /// </summary>
        [WebApiNotExposed]
        public String uploadedIcon { get; set; }

        /// <summary>
        /// When set and no upload is pending, setIcon clears the stored icon name on the next save.
        /// </summary>
        [WebApiNotExposed]
        public String DeletedIcon { get; set; }

        [DataMember]
        public string SampleImageUrl { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("image_icon")]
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
        /// Built on every read rather than taken from a field. Example: with no SampleImageUrl,
        /// school_id 7 and icon group_42.png, the result is /ftpimages/7/calendar/group_42.png, or
        /// that path prefixed by SchoolUrl when SchoolUrl is set.
        /// </summary>
        [DataMember]
        public string IconUrl
        {
            get
            {
                // A sample image URL wins over the stored icon and is returned unchanged.
                if (!string.IsNullOrEmpty(SampleImageUrl))
                {
                    return SampleImageUrl;
                }
                if (!string.IsNullOrEmpty(icon))
                {
                    string reltiveImgPath = "/ftpimages/" + school_id.ToString() + "/calendar/" + icon;

                    if (string.IsNullOrEmpty(SchoolUrl))
                    {
                        return reltiveImgPath;
                    }
                    else
                    {
                        return SchoolUrl + reltiveImgPath;
                    }
                }
                else
                {
                    // No sample image and no icon gives an empty string, never null.
                    return "";
                }
            }

            set
            {
                _IconUrl = value;
            }
        }

        /// <summary>
        /// IconUrl prepends this with no separator added, so the relative path's leading slash
        /// supplies it.
        /// </summary>
        [WebApiNotExposed]
        public string SchoolUrl { get; set; }

        [DALColumn("sort")]
        [DALColumn("filter_sort")]
        [DataMember]
        [WebApiNotExposed]
        public Nullable<Int32> sort_order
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

        #endregion

        #region Private
        /// <summary>
        /// Returns 0 without touching the database when no context label is set; otherwise asks the
        /// school's provider for the content group of that label. school_id must have a value,
        /// because Nullable.Value throws InvalidOperationException when it is null.
        /// </summary>
        private int GetContentGroupId()
        {
            if ((int)context_label_id <= 0)    // ContextLabelID is 0 or Invalid (-1)
            {
                return 0;
            }

            string reportType = "E";
            IDbDataProviderForCM sp = (IDbDataProviderForCM)(DbProviderFactory.GetDbProvider(school_id.Value));
            return sp.GetContentGroup((int)context_label_id, reportType);

        }
        #endregion
        #endregion

        #region Public
        /// <summary>
        /// Loads categories for a user and preset through the calendar provider and sets school_id
        /// on each item, which IconUrl and the save and delete paths need.
        /// </summary>
        public static List<EventCategory> EventCategoryGet(Int32 schoolId, Int32 loggedInUserId, Int32 presetId)
        {
            IDataReader reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).EventCategoryGet(loggedInUserId, presetId);
            cList<EventCategory> eventCategories = cCBO.FillList<EventCategory>(reader);
            foreach (EventCategory eventCategory in eventCategories)
            {
                eventCategory.school_id = schoolId;
            }
            return eventCategories;
        }

        /// <summary>
        /// Does not set school_id on the returned items, so a caller that needs IconUrl or a save
        /// must set it first.
        /// </summary>
        public static List<EventCategory> EventCategoryGetAll(Int32 schoolId, Int32 loggedInUserId, String categoryId, Int32? eventId, AssociationEnum? associationId)
        {
            IDataReader reader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventCategoryGetAll(loggedInUserId, categoryId, eventId,associationId);
            cList<EventCategory> eventCategories = cCBO.FillList<EventCategory>(reader);
            return eventCategories;
        }

        /// <summary>
        /// Loads the page content list of categories and sets school_id on each item.
        /// </summary>
        public static List<EventCategory> EventCategoryPageContentGet(Int32 schoolId, Int32 loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventCategoryPageContentListForFacebook(loggedInUserId);
            cList<EventCategory> eventCategories = cCBO.FillList<EventCategory>(reader);
            foreach (EventCategory eventCategory in eventCategories)
            {
                eventCategory.school_id = schoolId;
            }
            return eventCategories;
        }

        /// <summary>
        /// Loads role-based categories and tags each one as a role group, with association RoleID
        /// and context label Role, so the Type and ContextLabelID XML attributes and
        /// GetContentGroupId see role values.
        /// </summary>
        public static List<EventCategory> EventCategoryRoleGet(Int32 schoolId, Int32 loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventCategoryRoleList(loggedInUserId);
            cList<EventCategory> eventCategories = cCBO.FillList<EventCategory>(reader);
            foreach (EventCategory eventCategory in eventCategories)
            {
                eventCategory.school_id = schoolId;
                eventCategory.association_id = AssociationEnum.RoleID;
                eventCategory.context_label_id = ContextLabelEnum.Role;
            }
            
            // Have to remove "All Users" for now because our control needs it removed for picking rows
            foreach (EventCategory eventCategory in eventCategories)
            {
                // Only the first entry with this context value is removed; the break ends the loop
                // at once, so enumeration never continues over the list it just changed.
                if (eventCategory.context_value == -99)
                {
                    eventCategories.Remove(eventCategory);
                    break;
                }
            }

            return eventCategories;
        }

        /// <summary>
        /// Search, paging, sort and iCal filtering are all passed to the data provider; nothing is
        /// filtered here, and school_id is not set on the items.
        /// </summary>
        public static List<EventCategory> EventCategoryGetList(Int32 schoolId, Int32 loggedInUserId, String search, Int32? rowsPerPage, Int32? pageNumber, Boolean? icalOnly,string sortBy,Boolean? sortAsc)
        {
            IDataReader reader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventCategoryList(loggedInUserId, search, rowsPerPage, pageNumber, icalOnly, sortBy, sortAsc);
            List<EventCategory> eventCategories = cCBO.FillList<EventCategory>(reader);
            return eventCategories;
        }

        /// <summary>
        /// The id list string goes to the provider as is; school_id is not set on the items.
        /// </summary>
        public static List<EventCategory> EventCategoryGetSelected(Int32 schoolId, Int32 loggedInUserId, String groupIdList)
        {
            IDataReader reader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventCategoryGetSelected(groupIdList);
            cList<EventCategory> eventCategories = cCBO.FillList<EventCategory>(reader);
            return eventCategories;
        }

        /// <summary>
        /// Returns the categories the provider links to one event; school_id is not set on the
        /// items.
        /// </summary>
        public static List<EventCategory> EventCategoriesGet(Int32 schoolId, Int32 loggedInUserId, Int32 eventId)
        {
            IDataReader reader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventCategoriesGet(loggedInUserId, eventId);
            cList<EventCategory> eventCategories = cCBO.FillList<EventCategory>(reader);
            return eventCategories;
        }


        /// <summary>
        /// Produces one Groups element holding one Data element per category, in list order.
        /// Example: one category with Type 1, GroupID 42, ContextLabelID 3, ContextValue 10,
        /// selected and not primary gives &lt;Groups&gt;&lt;Data Type="1" GroupID="42"
        /// ContextLabelID="3" ContextValue="10" Selected="1" PrimaryInd="0" /&gt;&lt;/Groups&gt;.
        /// An empty list gives &lt;Groups /&gt;, and a null list throws in the loop.
        /// </summary>
        public static String GenerateGroupsXml(List<EventCategory> categoryList)
        {
            StringBuilder eventCategoryXml = new StringBuilder("");
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

            xmlWriterSettings.CheckCharacters = true;
            xmlWriterSettings.CloseOutput = true;
            // WriteStartDocument below still runs, but with this setting it emits no XML
            // declaration header.
            xmlWriterSettings.OmitXmlDeclaration = true;

            using (XmlWriter xmlWriter = XmlWriter.Create(eventCategoryXml, xmlWriterSettings))
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("Groups");

                foreach (EventCategory eventCategory in categoryList)
                {
                    WriteOneGroup(xmlWriter, eventCategory);
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndDocument();
                // Closing flushes all buffered output into the StringBuilder before ToString reads
                // it below.
                xmlWriter.Close();
            }

            return eventCategoryXml.ToString();
        }
        /// <summary>
        /// Writes one self-closing Data element: enum values as their integers, flags as 1 or 0.
        /// Reading group_id here can trigger its lazy database lookup when the category's id is 0.
        /// </summary>
        static private void WriteOneGroup(XmlWriter xmlWriter, EventCategory category)
        {
            xmlWriter.WriteStartElement("Data");

            xmlWriter.WriteAttributeString("Type", ((int)category.association_id).ToString("d"));
            xmlWriter.WriteAttributeString("GroupID", category.group_id.ToString());
            xmlWriter.WriteAttributeString("ContextLabelID", ((int)category.context_label_id).ToString("d"));
            xmlWriter.WriteAttributeString("ContextValue", category.context_value.ToString());
            xmlWriter.WriteAttributeString("Selected", category.selected ? "1" : "0");
            xmlWriter.WriteAttributeString("PrimaryInd", category.primary ? "1" : "0");

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Fills one category from the reader; school_id is not set on the result.
        /// </summary>
        public static EventCategory EventCategoryDetail(Int32 schoolId, Int32 loggedInUserId, Int32 Id)
        {
            Int32 facetType = 5;
            IDataReader reader = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(schoolId)).EventCategoryDetail(loggedInUserId, Id, facetType);
            EventCategory eventCategory = cCBO.FillType<EventCategory>(reader);
            return eventCategory;
        }
        #endregion

        #region IBaseObj Members
        /// <summary>
        /// Resets the id to 0 and computes the icon name before and after the save. Because
        /// group_id reads lazily, the first setIcon can already see a nonzero id when
        /// context_label_id is set. Example: with uploadedIcon crest.png and the id still 0, the
        /// icon sent with the save is .png; once the provider returns 42, the object's icon becomes
        /// group_42.png.
        /// </summary>
        protected override int CreateObject(Int32 loggedInUserId)
        {
            this.group_id = 0;

            icon = setIcon();
            this.group_id = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(school_id.Value)).EventCategorySave(loggedInUserId, this);
            
            // Recomputed after the save so the object's icon carries the new id; this second value
            // is not sent to the provider in this method.
            icon = setIcon();
            return group_id;
        }

        /// <summary>
        /// With an existing id, the icon name is built from it before the save; for example, id 12
        /// and upload logo.jpg give group_12.jpg.
        /// </summary>
        protected override int UpdateObject(Int32 loggedInUserId)
        {
            icon = setIcon();
            this.group_id = ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(school_id.Value)).EventCategorySave(loggedInUserId, this);

            return group_id;
        }

        /// <summary>
        /// Chooses the icon name in this order: a pending upload, then a pending deletion, then the
        /// current icon. Path.GetExtension keeps the leading dot and returns an empty string for a
        /// name without an extension, so an upload named logo gives group_12 for id 12.
        /// </summary>
        protected string setIcon()
        {
            string icon = string.Empty;
            if (uploadedIcon != null)
            {
                string extension = System.IO.Path.GetExtension(uploadedIcon);

                if (this.group_id == 0)
                {
                    icon = extension;
                }
                else
                {
                    icon = "group_" + group_id.ToString() + extension;
                }
            }
            else if (DeletedIcon != null)
            {
                icon = string.Empty;
            }
            else
            {
                // The local variable shadows the property, so this.icon is needed to keep the
                // current value.
                icon = this.icon;
            }
            return icon;
        }

        /// <summary>
        /// Ids below 1 are rejected with a PrimaryKeyViolation code before any database call;
        /// otherwise the provider deletes the category and the id is returned.
        /// </summary>
        protected override int DeleteObject(Int32 loggedInUserId)
        {
            if (this.group_id < 1)
            {
                throw new cBLException(
                    "Event Category ID must be not null and greater than zero.",
                    ExceptionCode.PrimaryKeyViolation);
            }
            ((IDbDataProviderForEvents)DbProviderFactory.GetDbProvider(school_id.Value)).EventCategoryDelete(loggedInUserId, this.group_id).Close();
            return this.group_id;
        }

        #endregion
    }
}
