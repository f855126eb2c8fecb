/*
 * Represents an announcement category as a dirty-tracked business object built on GroupItem, with
 * the group id, name and association mapped to the announcement column names. Static methods get
 * the school's data provider from its school id, cast it to the announcement or calendar
 * interface, and turn the returned reader into objects through cCBO. Saving and deleting run
 * through the base class, which calls the overridden CreateObject, UpdateObject or DeleteObject.
 * All three cast school_id to choose the provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using clEnum;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using sellaRel.nTools;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class AnnouncementCategory : GroupItem, quateBex.nBusObjInterfaces.nContent.IAnnouncementCategory
    {
        private int _usedIn;
        private string _previewUrl;
        private bool? _pushInd;
        private bool? _publicGroupInd;
        private short _isPublic;
        private string _securityRolesXml;
        private bool? _rssInd;
        private bool _fromApp;
        private int _maxPageNum;
        private int _totalRows;

        //We use the group id as the primary key for this bus object
        [DALColumn("pk")]
        [DALColumn("announcement_group_id")]
        [DALColumn("id")]
        [WebApiNotExposed]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        /// <summary>
        /// Passes straight through to the base; the attributes let the DAL fill it from either the
        /// description or the announcement_group_description column, whichever the query returns.
        /// </summary>
        [DALColumn("description")]
        [WebApiNotExposed]
        [DALColumn("announcement_group_description")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        /// <summary>
        /// Also a pass-through, filled from the group_type_id column.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("group_type_id")]
        public override cEnum.AssociationEnum association_id
        {
            get { return base.association_id; }
            set { base.association_id = value; }
        }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("used_in")]
        public int UsedIn
        {
            get { return _usedIn; }
            // MakeDirty runs before the assignment in every editable setter, so the object is
            // flagged dirty even when the new value equals the old one.
            set
            {
                MakeDirty();
                _usedIn = value;
            }
        }
        [DataMember]
        [DALColumn("preview_url")]
        [WebApiNotExposed]
        public string PreviewUrl
        {
            get { return _previewUrl; }
            set
            {
                MakeDirty();
                _previewUrl = value;
            }
        }
        [WebApiNotExposed]
        [DALColumn("push_ind")]
        [DataMember]
        public bool? PushInd
        {
            get { return _pushInd; }
            set
            {
                MakeDirty();
                _pushInd = value;
            }
        }
        [DALColumn("public_group_ind")]
        [WebApiNotExposed]
        [DataMember]
        public bool? PublicGroupInd
        {
            get { return _publicGroupInd; }
            set
            {
                MakeDirty();
                _publicGroupInd = value;
            }
        }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("is_public")]
        public short IsPublic
        {
            get { return _isPublic; }
            set
            {
                MakeDirty();
                _isPublic = value;
            }
        }
        [DataMember]
        [DALColumn("security_roles")]
        [WebApiNotExposed]
        public string SecurityRolesXml
        {
            get { return _securityRolesXml; }
            set
            {
                MakeDirty();
                _securityRolesXml = value;
            }
        }
        [DALColumn("rss_ind")]
        [WebApiNotExposed]
        [DataMember]
        public Nullable<bool> RssInd
        {
            get { return _rssInd; }
            set
            {
                MakeDirty();
                _rssInd = value;
            }
        }
        /// <summary>
        /// Marked DBNotExposed, so readers never fill it; the caller sets it, and it is handed to
        /// AnnouncementCategoryDelete as the last argument.
        /// </summary>
        [DataMember]
        [DBNotExposed]
        [WebApiNotExposed]
        public bool FromApp
        {
            get { return _fromApp; }
            set
            {
                MakeDirty();
                _fromApp = value;
            }
        }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum
        {
            get { return _maxPageNum; }
            // Unlike the other setters, this one and TotalRows skip MakeDirty, so filling paging
            // data from a list query leaves the object clean.
            set
            {
                _maxPageNum = value;
            }
        }
        [DALColumn("total_rows")]
        [WebApiNotExposed]
        [DataMember]
        public int TotalRows
        {
            get { return _totalRows; }
            set
            {
                _totalRows = value;
            }
        }
        #region Static DAL Functions
        /// <summary>
        /// Searches the categories visible to the user; rowsPerPage and pageNumber go to the
        /// provider unchanged, and any max_page_num and total_rows columns it returns fill
        /// MaxPageNum and TotalRows.
        /// </summary>
        public static List<AnnouncementCategory> AnnouncementCategoryList(int schoolId, int loggedInUserId,string search, int? rowsPerPage, int? pageNumber)
        {
            IDataReader reader = ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId)).AnnouncementCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<AnnouncementCategory> list = cCBO.FillList<AnnouncementCategory>(reader);
            return list;
        }

        public static List<AnnouncementCategory> AnnouncementCategoryPageContentList(int schoolId, int loggedInUserId)
        {
            // Casts the same provider to IDbDataProviderForCalendar, so the provider for this
            // school must implement that interface or the cast throws InvalidCastException.
            IDataReader reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).AnnouncementCategoryPageContentGroupList(loggedInUserId);
            List<AnnouncementCategory> list = cCBO.FillList<AnnouncementCategory>(reader);
            return list;
        }

        public static List<AnnouncementCategory> AnnouncementCategoryListAll(int schoolId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId)).AnnouncementCategoryListAll(loggedInUserId);
            List<AnnouncementCategory> list = cCBO.FillList<AnnouncementCategory>(reader);
            return list;
        }

        public static AnnouncementCategory AnnouncementCategoryDetailView(int schoolId, int categoryId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId)).AnnouncementCategoryDetailView(categoryId, 10);
            AnnouncementCategory cat = cCBO.FillType<AnnouncementCategory>(reader);
            return cat;
        }
        #endregion
        #region Object Helper Functions
        protected override int CreateObject(int loggedInUserId)
        {
            // Clearing group_id first means the object passed to AnnouncementCategorySave carries
            // an id of 0, which sets this call apart from UpdateObject; the id that the save
            // returns then becomes the object's group_id.
            group_id = 0;
            group_id = 
                ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider((int)school_id))
                    .AnnouncementCategorySave(loggedInUserId, this);
            return group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Same save call as CreateObject, but the existing group_id is left in place; the
            // returned value overwrites it.
            group_id = 
                ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider((int)school_id))
                    .AnnouncementCategorySave(loggedInUserId,this);
            return group_id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // Ids below 1 are rejected before any provider call, so a category that was never
            // saved (group_id 0) throws cBLException with ArgFatal instead of reaching the
            // database.
            if (group_id < 1)
                throw new cBLException("Announement Category ID must be not null and greater than zero.", ExceptionCode.ArgFatal);
            ((IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider((int) school_id))
            .AnnouncementCategoryDelete(loggedInUserId, group_id, null, FromApp);
            return group_id;
        }
        #endregion

        // Members that only AnnouncementCategory.2.cs had (that copy stays out of the build).
        //Need to have a constructor that takes no params so the list created below can be created correctly
        public AnnouncementCategory() { }
    }
}
