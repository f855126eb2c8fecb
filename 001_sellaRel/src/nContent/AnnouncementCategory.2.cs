/*
 * Holds one announcement category as a serializable business object built on GroupItem. Its
 * properties map database columns onto the inherited group fields and onto its own category
 * settings. The static methods log the action and get the school's data provider, cast to the
 * announcement or calendar interface. They run one query and fill a list or a single category from
 * the reader. The protected create, update and delete overrides pass the object itself to the
 * provider and read school_id.Value, so school_id must be set before they run.
 */
#region

using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;


#endregion

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class AnnouncementCategory: sellaRel.nCommon.GroupItem, IAnnouncementCategory, IBaseObj
    {
        #region Properties

        /// <summary>
        /// The three DALColumn names let a reader that returns the id as announcement_group_id, id
        /// or pk fill the same inherited group_id; the override only forwards to the base property.
        /// </summary>
        [DALColumn("announcement_group_id")]
        [DALColumn("id")]
        [DALColumn("pk")]
        [WebApiNotExposed]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        /// <summary>
        /// Either the description or the announcement_group_description column fills the inherited
        /// group_name.
        /// </summary>
        [DALColumn("description")]
        [DALColumn("announcement_group_description")]
        [WebApiNotExposed]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        /// <summary>
        /// The group_type_id column is read into the inherited association_id.
        /// </summary>
        [DALColumn("group_type_id")]
        [WebApiNotExposed]
        public override cEnum.AssociationEnum association_id
        {
            get { return base.association_id; }
            set { base.association_id = value; }
        }

        private int _usedIn;
        [DataMember]
        [DALColumn("used_in")]
        [WebApiNotExposed]
        public int UsedIn
        {
            get { return _usedIn; }
            set
            {
                // Each tracked setter marks the object dirty before it stores the value, even when
                // the new value equals the old one.
                MakeDirty();
                _usedIn = value;
            }
        }

        private string _previewUrl;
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

        private bool? _pushInd;
        [DataMember]
        [DALColumn("push_ind")]
        [WebApiNotExposed]
        public bool? PushInd
        {
            get { return _pushInd; }
            set
            {
                MakeDirty();
                _pushInd = value;
            }
        }

        private bool? _publicGroupInd;
        [DataMember]
        [DALColumn("public_group_ind")]
        [WebApiNotExposed]
        public bool? PublicGroupInd
        {
            get { return _publicGroupInd; }
            set
            {
                MakeDirty();
                _publicGroupInd = value;
            }
        }

        private short _isPublic;
        [DataMember]
        [DALColumn("is_public")]
        [WebApiNotExposed]
        public short IsPublic
        {
            get { return _isPublic; }
            set
            {
                MakeDirty();
                _isPublic = value;
            }
        }

        private string _securityRolesXml;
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

        private bool? _rssInd;
        [DataMember]
        [DALColumn("rss_ind")]
        [WebApiNotExposed]
        public bool? RssInd
        {
            get { return _rssInd; }
            set
            {
                MakeDirty();
                _rssInd = value;
            }
        }

        /// <summary>
        /// DBNotExposed keeps this flag out of reader filling, so it only comes in through the
        /// serialized contract; DeleteObject passes it on to the provider.
        /// </summary>
        private bool _fromApp = false;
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

        /// <summary>
        /// MaxPageNum and TotalRows do not call MakeDirty, so reading paging totals from a list
        /// query never marks a category as changed.
        /// </summary>
        private int _maxPageNum = 0;
        [DataMember]
        [DALColumn("max_page_num")]
        [WebApiNotExposed]
        public int MaxPageNum
        {
            get { return _maxPageNum; }
            set
            {
                _maxPageNum = value;
            }
        }

        private int _totalRows = 0;
        [DataMember]
        [DALColumn("total_rows")]
        [WebApiNotExposed]
        public int TotalRows
        {
            get { return _totalRows; }
            set
            {
                _totalRows = value;
            }
        }

        #endregion

        #region Methods

        #region Static

        //Need to have a constructor that takes no params so the list created below can be created correctly
        public AnnouncementCategory() { }

        /// <summary>
        /// rowsPerPage and pageNumber are nullable and are passed through unchanged, as is the
        /// search text; loggedInUserId goes both to the log and to the query.
        /// </summary>
        public static List<AnnouncementCategory> AnnouncementCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AnnouncementCategoryList", cEnum.ActionType.Retrieve);
            IDbDataProviderForAnnouncement dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId);

            var rdr = dp.AnnouncementCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<AnnouncementCategory> result = cCBO.FillList<AnnouncementCategory>(rdr);
            return result;
        }

        public static List<AnnouncementCategory> AnnouncementCategoryPageContentList(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AnnouncementCategoryPageContentList", cEnum.ActionType.Retrieve);
            // The same provider object is cast to the calendar interface here, because the
            // page-content group query is declared on that interface.
            IDbDataProviderForCalendar dp = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);

            var rdr = dp.AnnouncementCategoryPageContentGroupList(loggedInUserId);
            List<AnnouncementCategory> result = cCBO.FillList<AnnouncementCategory>(rdr);

            return result;
        }

        public static List<AnnouncementCategory> AnnouncementCategoryListAll(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AnnouncementCategoryListAll", cEnum.ActionType.Retrieve);
            IDbDataProviderForAnnouncement dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(schoolId);

            var rdr = dp.AnnouncementCategoryListAll(loggedInUserId);
            List<AnnouncementCategory> result = cCBO.FillList<AnnouncementCategory>(rdr);
            return result;
        }

        /// <summary>
        /// loggedInUserId is only logged; the query gets categoryId and the fixed value 10, and
        /// FillType builds one category from the reader.
        /// </summary>
        public static AnnouncementCategory AnnouncementCategoryDetailView(int schoolId, int categoryId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AnnouncementCategoryDetailView", cEnum.ActionType.Retrieve);
            IDbDataProviderForAnnouncement dp = (IDbDataProviderForAnnouncement) DbProviderFactory.GetDbProvider(schoolId);

            var rdr = dp.AnnouncementCategoryDetailView(categoryId, 10);
            AnnouncementCategory result = cCBO.FillType<AnnouncementCategory>(rdr);
            return result;
        }

        #endregion

        #region Non-Static


        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AnnouncementCategory.CreateObject",
                                cEnum.ActionType.Add);

            // Create and update call the same save routine, and this reset to 0 is the only
            // difference between them; the id returned by the save becomes the category's
            // group_id.
            group_id = 0;

            var dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(school_id.Value);

            group_id = dp.AnnouncementCategorySave(loggedInUserId, this);

            return group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AnnouncementCategory.UpdateObject",
                                cEnum.ActionType.Update);

            var dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(school_id.Value);

            // The current group_id goes to the save, and whatever id the provider returns replaces
            // it.
            group_id = dp.AnnouncementCategorySave(loggedInUserId, this);

            return group_id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AnnouncementCatergory.DeleteObject",
                                cEnum.ActionType.Delete);

            // The action is logged before this check, so a rejected delete still leaves a log
            // entry; a category that was never saved has group_id 0 and is rejected here.
            if (group_id < 1)
                throw new cBLException("Announement Category ID must be not null and greater than zero.",
                                       ExceptionCode.AnnouncementCategoryIdMissing);

            var dp = (IDbDataProviderForAnnouncement)DbProviderFactory.GetDbProvider(school_id.Value);
            // The third argument is passed as null, and FromApp is sent with the delete.
            dp.AnnouncementCategoryDelete(loggedInUserId, group_id, null, FromApp);

            return group_id;
        }

        #endregion

        #endregion

    }
}
