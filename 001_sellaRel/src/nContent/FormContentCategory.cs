/*
 * Provides the business objects for content categories of forms, FAQs and downloads, for
 * subcategory groupings of links, downloads and business listings, and for faculty and staff
 * directory results. Every static loader asks DbProviderFactory for the school's provider, casts
 * it to the interface for that content area, and turns the returned reader into typed objects with
 * cCBO. The category classes inherit their save and delete flow from GroupItem and override
 * CreateObject, UpdateObject and DeleteObject, each of which needs school_id to be set.
 * ContentSubCategory<T> loads the subcategory rows, puts an Uncategorized bucket at the front,
 * then fetches the items once and hands them out to the buckets by subcategory id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Xml.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel;
using DDay.iCal;
using NLog;
using BaseObj = sellaRel.BaseObj;
using cCBO = sellaRel.cCBO;
using BBPayServicesProxy =Eltelix.AppFx.BBPay.ServiceProxy;

namespace sellaRel.nContent
{
    /// <summary>
    /// A form category exposed as a group item; the group id and name come from the form_id and
    /// short_description columns.
    /// </summary>
    [DataContract(Namespace = "")]
    public class FormContentCategory : sellaRel.nCommon.GroupItem, IFormContentCategory
    {
        /// <summary>
        /// The DataMember name makes the id serialize as GroupId, while the column mapping stays
        /// form_id.
        /// </summary>
        [DataMember(Name = "GroupId")]
        [DALColumn("form_id")]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        [DALColumn("short_description")]
        [DataMember(Name = "GroupName")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        [DALColumn("form_intro")]
        [DataMember]
        public string FormIntro { get; set; }

        [DALColumn("inquiryform_notification_type_id")]
        [DataMember]
        public int? InquiryFormNotificationTypeId { get; set; }

        [DataMember]
        [DALColumn("mult_sub_private")]
        public int MultSubPrivate { get; set; }

        [DataMember]
        [DALColumn("mult_sub_public")]
        public int MultSubPublic { get; set; }

        [DALColumn("preview_url")]
        [DataMember]
        public string PreviewUrl { get; set; }

        [DALColumn("used_in")]
        [DataMember]
        public int UsedIn { get; set; }

        [DataMember]
        [DALColumn("public_group_ind")]
        public bool PublicGroupInd { get; set; }

        [DALColumn("is_public")]
        [DataMember]
        public short IsPublic { get; set; }

        /// <summary>
        /// MaxPageNum and TotalRows are filled from each returned row, so every item of a paged
        /// list carries the same paging totals.
        /// </summary>
        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DALColumn("total_rows")]
        [DataMember]
        public int TotalRows { get; set; }

        /// <summary>
        /// Passes the search text and the optional page size and page number straight to the
        /// provider, then turns every row into a FormContentCategory; the list is empty when the
        /// query returns no rows.
        /// </summary>
        public static List<FormContentCategory> FormContentCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            IDataReader rdr = ((IDbDataProviderForFormContentType)DbProviderFactory.GetDbProvider(schoolId)).FormContentCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<FormContentCategory> itemList = cCBO.FillList<FormContentCategory>(rdr);
            return itemList;
        }

    }

    /// <summary>
    /// An FAQ category. Besides listing and detail it supports create, update and delete through
    /// the GroupItem overrides, all of which go through the FAQ provider for school_id.
    /// </summary>
    [DataContract(Namespace = "")]
    public class FaqCategory : sellaRel.nCommon.GroupItem, IFaqCategory
    {
        [DataMember(Name = "GroupId")]
        [DALColumn("id")]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        [DataMember(Name = "GroupName")]
        [DALColumn("description")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        [DALColumn("shared_ind")]
        [DataMember]
        public bool SharedInd { get; set; }

        [DataMember]
        [DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        [DALColumn("used_in")]
        [DataMember]
        public int UsedIn { get; set; }

        [DataMember]
        [DALColumn("public_group_ind")]
        public bool PublicGroupInd { get; set; }

        [DataMember]
        [DALColumn("is_public")]
        public int IsPublic { get; set; }

        /// <summary>
        /// Holds the security roles exactly as the column returns them, as an XML string; nothing
        /// here parses it.
        /// </summary>
        [DataMember]
        [DALColumn("security_roles")]
        public string SecurityRolesXml { get; set; }

        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DALColumn("total_rows")]
        [DataMember]
        public int TotalRows { get; set; }

        public static List<FaqCategory> FaqCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            IDataReader rdr = ((IDbDataProviderForFaq)DbProviderFactory.GetDbProvider(schoolId)).FaqCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<FaqCategory> itemList = cCBO.FillList<FaqCategory>(rdr);
            return itemList;
        }

        /// <summary>
        /// Rejects an id of zero or below before touching the database, so a bad id fails with
        /// InvalidArgument and never reaches the query.
        /// </summary>
        public static FaqCategory FaqCategoryDetail(int schoolId, int loggedInUserId, int categoryId)
        {

            if (categoryId <= 0)
                throw new sellaRel.nBlExceptions.cBLException("categoryId must be greater than zero.", sellaRel.nBlExceptions.ExceptionCode.InvalidArgument, null);

            // FillType builds a single FaqCategory from the detail reader for this user and
            // category.
            return cCBO.FillType<FaqCategory>(((IDbDataProviderForFaq)DbProviderFactory.GetDbProvider(schoolId)).FaqCategoryDetail(loggedInUserId, categoryId));
        }

        /// <summary>
        /// Resets group_id to zero before calling the shared save method, so the provider always
        /// gets zero as the existing id. The returned id then becomes the object's group_id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            group_id = 0;
            group_id = ((IDbDataProviderForFaq)DbProviderFactory.GetDbProvider(school_id.Value)).FaqCategorySave(loggedInUserId, group_id, this);
            return group_id;
        }

        /// <summary>
        /// Uses the same save call as CreateObject but keeps the current group_id, so the provider
        /// receives the existing id. The returned id is stored back.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            group_id = ((IDbDataProviderForFaq)DbProviderFactory.GetDbProvider(school_id.Value)).FaqCategorySave(loggedInUserId, group_id, this);
            return group_id;
        }

        /// <summary>
        /// Checks the id before deleting, so an unsaved category (id 0) throws InvalidArgument. On
        /// success it returns 0, not the deleted id.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            if (group_id <= 0)
                throw new sellaRel.nBlExceptions.cBLException("FAQ Category ID must be greater than zero and not null.", sellaRel.nBlExceptions.ExceptionCode.InvalidArgument);

            ((IDbDataProviderForFaq)DbProviderFactory.GetDbProvider(school_id.Value)).FaqCategoryDelete(loggedInUserId, group_id);
            return 0;
        }

    }

    /// <summary>
    /// Groups content items of type T under one subcategory. ItemData holds the items whose
    /// SubCategoryID matches this subcategory's id.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ContentSubCategory<T> : BaseObj, IContentSubCategory<T>
    {
        private List<T> _itemData;
        private string _subcategory;
        /// <summary>
        /// Sort position of the subcategory within its category; the Uncategorized bucket uses
        /// -999.
        /// </summary>
        private int _subcategorySort; //index
        private bool _uncategorized;
        private int _contentCategoryId;
        private cEnum.ContentEnum _contentId;

        [DataMember]
        public List<T> ItemData
        {
            get { return _itemData; }
            set { _itemData = value; }
        }

        /// <summary>
        /// The subcategory id lives in the inherited internal_id and reads as 0 while that is null.
        /// The Uncategorized bucket never sets it, so items with subcategory 0 match that bucket.
        /// </summary>
        [DataMember]
        [DALColumn("subcategory_id")]
        public int SubCategoryID
        {
            get { return internal_id ?? 0; }
            // Only SubCategoryID, SubCategory and SubCategorySort call MakeDirty. CategoryId,
            // ContentId and Uncategorized change state without marking the object dirty.
            set { MakeDirty(); internal_id = value; }
        }

        [DataMember]
        [DALColumn("short_Description")]
        public string SubCategory
        {
            get { return _subcategory; }
            set { MakeDirty(); _subcategory = value; }
        }

        [DataMember]
        [DALColumn("sort_order")]
        public int SubCategorySort
        {
            get { return _subcategorySort; }
            set { MakeDirty(); _subcategorySort = value; }
        }

        [DataMember]
        public int CategoryId
        {
            get { return _contentCategoryId; }
            set { _contentCategoryId = value; }
        }

        /// <summary>
        /// ContentId has no DataMember attribute, so data-contract serialization leaves it out.
        /// </summary>
        public cEnum.ContentEnum ContentId
        {
            get { return _contentId; }
            set { _contentId = value; }
        }

        [DataMember]
        public bool Uncategorized
        {
            get { return _uncategorized; }
            set { _uncategorized = value; }
        }

        /// <summary>
        /// Management view of subcategories. T picks the content type: LinkItem gives links and
        /// DownloadItem gives downloads. Any other T keeps contentId at None, so no items are
        /// fetched and ItemData stays unset.
        /// </summary>
        public static List<ContentSubCategory<T>> GetSubcatData(int schoolId, int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, bool active, bool future, bool expired)
        {
            cEnum.ContentEnum contentId = cEnum.ContentEnum.None;
            if (typeof(T) == typeof(LinkItem))
                contentId = cEnum.ContentEnum.LinkData;
            else if (typeof(T) == typeof(DownloadItem))
                contentId = cEnum.ContentEnum.DownloadData;

            int? contextLabelIdParam = null;
            int? contextValueParam = null;

            // A context label or value of zero or below is sent as null, so the provider does not
            // filter on it. For example, contextLabelId 0 with contextValue 12 sends (null, 12).
            if (contextLabelId > 0)
                contextLabelIdParam = contextLabelId;
            if (contextValue > 0)
                contextValueParam = contextValue;

            IDataReader rdr = ((IDbDataProviderForContent)DbProviderFactory.GetDbProvider(schoolId)).GetSubCategories(groupId, contentId, contextLabelIdParam, contextValueParam);
            List<ContentSubCategory<T>> subCatCol = cCBO.FillList<ContentSubCategory<T>>(rdr);

            //Insert uncategorized at the head of the collection.
            ContentSubCategory<T> uncat = new ContentSubCategory<T>();
            // The Uncategorized bucket does not come from the database. It is built here with sort
            // -999 and placed at index 0, so it comes before every real subcategory.
            uncat.CategoryId = 0;
            uncat.SubCategory = "Uncategorized";
            uncat.SubCategorySort = -999;
            uncat.Uncategorized = true;
            subCatCol.Insert(0, uncat);

            if (contentId == cEnum.ContentEnum.LinkData)
            {
                // The item loaders get the raw context ints, not the nulled versions, so they see
                // the original zero or negative values.
                List<LinkItem> lnkCol = LinkItem.LinkManageGet(schoolId, userId, accessLevel, groupId, contextLabelId, contextValue, active, future, expired);
                // The subcategory list is passed by ref, but the populate methods only fill each
                // bucket's ItemData; the list itself and its order stay as built above.
                PopulateSubCategoryLnkItemData(ref subCatCol, lnkCol, userId, accessLevel, contextLabelId, contextValue);
            }
            else if (contentId == cEnum.ContentEnum.DownloadData)
            {
                List<DownloadItem> dnldCol = DownloadItem.DownloadManageGet(schoolId, userId, accessLevel, groupId, contextLabelId, contextValue, active, future, expired);
                PopulateSubCategoryDnldItemData(ref subCatCol, dnldCol, userId, accessLevel, contextLabelId, contextValue);
            }
            return subCatCol;
        }

        /// <summary>
        /// Convenience overload that calls the full version with serverLevel 2.
        /// </summary>
        public static List<ContentSubCategory<T>> GetSubcatDataPC(int schoolId, int userId, int accessLevel, int groupId,
            cEnum.AssociationEnum assoc, bool onlyShowPublic, int itemCount, bool bySubCategory, int contextLabelId, int contextValue, bool onlyWithPhotos)
        {
            return GetSubcatDataPC(schoolId, userId, accessLevel, groupId, assoc, onlyShowPublic, itemCount, bySubCategory, contextLabelId, contextValue, onlyWithPhotos, 2);
        }

        /// <summary>
        /// Public-facing view of subcategories. It also supports BusinessIndexItem. When
        /// contextValue is positive, it drives both the subcategory filter and the group the items
        /// are loaded from.
        /// </summary>
        public static List<ContentSubCategory<T>> GetSubcatDataPC(int schoolId, int userId, int accessLevel, int groupId,
            cEnum.AssociationEnum assoc, bool onlyShowPublic, int itemCount, bool bySubCategory, int contextLabelId, int contextValue, bool onlyWithPhotos, int serverLevel)
        {
            cEnum.ContentEnum contentId = cEnum.ContentEnum.None;
            if (typeof(T) == typeof(LinkItem))
                contentId = cEnum.ContentEnum.LinkData;
            else if (typeof(T) == typeof(DownloadItem))
                contentId = cEnum.ContentEnum.DownloadData;
            else if (typeof(T) == typeof(BusinessIndexItem))
                contentId = cEnum.ContentEnum.BusinessIndex;

            IDataReader rdr;
            // With a positive contextValue, contextLabelId is passed on as is, even if it is zero
            // or below. Otherwise both context filters are sent as null.
            if (contextValue > 0)
                rdr = ((IDbDataProviderForContent)DbProviderFactory.GetDbProvider(schoolId)).GetSubCategories(groupId, contentId, contextLabelId, contextValue);
            else
                rdr = ((IDbDataProviderForContent)DbProviderFactory.GetDbProvider(schoolId)).GetSubCategories(groupId, contentId, null, null);


            List<ContentSubCategory<T>> subCatCol = cCBO.FillList<ContentSubCategory<T>>(rdr);

            //Insert uncategorized at the head of the collection.
            ContentSubCategory<T> uncat = new ContentSubCategory<T>();
            uncat.CategoryId = 0;
            uncat.SubCategory = "Uncategorized";
            uncat.SubCategorySort = -999;
            uncat.Uncategorized = true;
            subCatCol.Insert(0, uncat);

            // Items come from contextValue in place of groupId when contextValue is positive. For
            // example, groupId 5 and contextValue 40 read subcategories of group 5 filtered by 40,
            // but load links or downloads from group 40.
            int contentGroupId = groupId;
            if (contextValue > 0)
                contentGroupId = contextValue;

            if (contentId == cEnum.ContentEnum.LinkData)
            {
                List<LinkItem> lnkCol = LinkItem.LinkItemsViewPC(schoolId, userId, assoc, contentGroupId, onlyShowPublic, 0, bySubCategory, serverLevel);

                // The photo filter runs before the count cap. For example, with 10 links of which
                // 4 have an image URL and itemCount 3, the first 3 of those 4 are kept.
                if (onlyWithPhotos)
                    lnkCol = lnkCol.Where(t => t.LinkImageUrl.Length > 0).ToList();

                // itemCount caps the total across all subcategories, not each subcategory, because
                // Take runs before the items are split into buckets. Zero or below means no cap.
                if (itemCount > 0)
                    lnkCol = lnkCol.Take(itemCount).ToList();

                PopulateSubCategoryLnkItemData(ref subCatCol, lnkCol, userId, accessLevel, contextLabelId, contextValue);
            }
            else if (contentId == cEnum.ContentEnum.DownloadData)
            {
                // Downloads ignore onlyWithPhotos and serverLevel; only itemCount trims them.
                List<DownloadItem> dnldCol = DownloadItem.DownloadItemsViewPC(schoolId, userId, assoc, contentGroupId, onlyShowPublic, 0, bySubCategory);

                if (itemCount > 0)
                    dnldCol = dnldCol.Take(itemCount).ToList();

                PopulateSubCategoryDnldItemData(ref subCatCol, dnldCol, userId, accessLevel, contextLabelId, contextValue);

            }
            else if (contentId == cEnum.ContentEnum.BusinessIndex)
            {
                // Business listings are always loaded for groupId, ignore contextValue, itemCount,
                // onlyWithPhotos, the association and the public-only flag, and are never trimmed.
                List<BusinessIndexItem> busIndexCol = BusinessIndexItem.BusinessIndexItemsViewPC(schoolId, groupId, bySubCategory, 0);

                PopulateSubCategoryBusinessIndexItemData(ref subCatCol, busIndexCol, userId, accessLevel, contextLabelId, contextValue);
            }

            return subCatCol;
        }


        /// <summary>
        /// Generic form of the split into buckets. In each branch T is already the item type, so
        /// List&lt;T&gt; and List&lt;LinkItem&gt; (or List&lt;DownloadItem&gt;) are the same type.
        /// Convert.ChangeType then returns the same list object instead of converting it. For any
        /// other T no bucket gets ItemData.
        /// </summary>
        private static void PopulateSubCategoryItemData(ref List<ContentSubCategory<T>> scList, List<T> allData, int userid, int accessLevel, int contextLabelId, int contextValue)
        {
            foreach (ContentSubCategory<T> scItem in scList)
            {
                if (typeof(T) == typeof(LinkItem))
                {
                    List<LinkItem> castAllData = (List<LinkItem>)Convert.ChangeType(allData, typeof(List<LinkItem>));

                    List<LinkItem> filteredData = castAllData.FindAll(lnk => lnk.SubCategoryID == (scItem.SubCategoryID));

                    scItem._itemData = (List<T>)Convert.ChangeType(filteredData, typeof(List<T>));
                }
                else if (typeof(T) == typeof(DownloadItem))
                {
                    List<DownloadItem> castAllData = (List<DownloadItem>)Convert.ChangeType(allData, typeof(List<DownloadItem>));

                    List<DownloadItem> filteredData = castAllData.FindAll(dld => dld.SubCategoryID == (scItem.SubCategoryID));

                    scItem._itemData = (List<T>)Convert.ChangeType(filteredData, typeof(List<T>));
                }

            }
        }

        /// <summary>
        /// Gives every subcategory a new list of the links whose SubCategoryID equals its id. Links
        /// whose id matches no bucket appear in none, and a link can sit in only one bucket. The
        /// ChangeType cast only succeeds when T is LinkItem, which the callers ensure by checking
        /// typeof(T) first.
        /// </summary>
        private static void PopulateSubCategoryLnkItemData(ref List<ContentSubCategory<T>> scList, List<LinkItem> allData, int userid, int accessLevel, int contextLabelId, int contextValue)
        {
            foreach (ContentSubCategory<T> scItem in scList)
            {
                List<LinkItem> filteredData = allData.FindAll(lnk => lnk.SubCategoryID == (scItem.SubCategoryID));

                scItem._itemData = (List<T>)Convert.ChangeType(filteredData, typeof(List<T>));
            }
        }

        /// <summary>
        /// Same split for downloads; the cast to List&lt;T&gt; needs T to be DownloadItem,
        /// otherwise Convert.ChangeType throws InvalidCastException.
        /// </summary>
        private static void PopulateSubCategoryDnldItemData(ref List<ContentSubCategory<T>> scList, List<DownloadItem> allData, int userid, int accessLevel, int contextLabelId, int contextValue)
        {
            foreach (ContentSubCategory<T> scItem in scList)
            {
                List<DownloadItem> filteredData = allData.FindAll(dld => dld.SubCategoryID == (scItem.SubCategoryID));

                scItem._itemData = (List<T>)Convert.ChangeType(filteredData, typeof(List<T>));
            }
        }

        /// <summary>
        /// Same split for business listings, matched on their SubcategoryId property. An empty
        /// source gives every bucket an empty list.
        /// </summary>
        private static void PopulateSubCategoryBusinessIndexItemData(ref List<ContentSubCategory<T>> scList, List<BusinessIndexItem> allData, int userid, int accessLevel, int contextLabelId, int contextValue)
        {
            foreach (ContentSubCategory<T> scItem in scList)
            {
                List<BusinessIndexItem> filteredData = allData.FindAll(item => item.SubcategoryId == scItem.SubCategoryID);

                scItem._itemData = (List<T>)Convert.ChangeType(filteredData, typeof(List<T>));
            }
        }
    }

    /// <summary>
    /// A download category. Unlike the FAQ and form categories, its group_id serializes under its
    /// own name because the DataMember has no Name. Deleting it also removes the stored files
    /// listed by the delete call.
    /// </summary>
    [DataContract(Namespace = "")]
    public class DownloadCategory : sellaRel.nCommon.GroupItem, IDownloadCategory
    {
        [DataMember]
        [DALColumn("id")]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        [DALColumn("description")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }


        [DALColumn("long_description")]
        [DataMember]
        public string LongDescription { get; set; }

        [DataMember]
        [DALColumn("shared_ind")]
        public bool SharedInd { get; set; }

        [DALColumn("preview_url")]
        [DataMember]
        public string PreviewUrl { get; set; }

        [DALColumn("used_in")]
        [DataMember]
        public int UsedIn { get; set; }

        [DataMember]
        [DALColumn("public_group_ind")]
        public bool PublicGroupInd { get; set; }

        [DALColumn("is_public")]
        [DataMember]
        public short IsPublic { get; set; }

        [DataMember]
        [DALColumn("security_roles")]
        public string SecurityRolesXml { get; set; }

        [DataMember]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DALColumn("total_rows")]
        [DataMember]
        public int TotalRows { get; set; }

        public static List<DownloadCategory> DownloadCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            IDataReader rdr = ((IDbDataProviderForDownload)DbProviderFactory.GetDbProvider(schoolId)).DownloadCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<DownloadCategory> itemList = cCBO.FillList<DownloadCategory>(rdr);
            return itemList;
        }

        /// <summary>
        /// The detail query is given the group id and a fixed second argument of 3. The
        /// loggedInUserId parameter is not passed to the provider.
        /// </summary>
        public static DownloadCategory DownloadCategoryDetailView(int schoolId, int groupId, int loggedInUserId)
        {
            IDataReader rdr = ((IDbDataProviderForDownload)DbProviderFactory.GetDbProvider(schoolId)).DownloadCategoryDetailView(groupId
                , 3);
            DownloadCategory oDownloadCategory = cCBO.FillType<DownloadCategory>(rdr);
            return oDownloadCategory;
        }

        /// <summary>
        /// Clears group_id so the save starts from zero, then stores the id the provider returns.
        /// Unlike the FAQ save, the id is not passed separately; the provider reads it from this
        /// object.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            group_id = 0;

            //Create the record(s).
            group_id = ((IDbDataProviderForDownload)DbProviderFactory.GetDbProvider(school_id.Value)).DownloadCategorySave(loggedInUserId, this);
            return group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            //Save the record(s).
            group_id = ((IDbDataProviderForDownload)DbProviderFactory.GetDbProvider(school_id.Value)).DownloadCategorySave(loggedInUserId, this);
            return group_id;
        }

        /// <summary>
        /// Any id below 1 throws InvalidArgument before the delete runs. The reader returned by the
        /// delete then drives file removal, so the files are only removed after the database call
        /// returns.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            if (group_id < 1)
                throw new sellaRel.nBlExceptions.cBLException("Download Category ID must be not null and must be greater than zero.", sellaRel.nBlExceptions.ExceptionCode.InvalidArgument);

            using (IDataReader rdr = ((IDbDataProviderForDownload)DbProviderFactory.GetDbProvider(school_id.Value)).DownloadCategoryDelete(loggedInUserId, group_id))
            {
                RemoveDownloadFiles(rdr, loggedInUserId);
            }

            // Returns the deleted category's id, whereas FaqCategory.DeleteObject returns 0.
            return group_id;
        }

        /// <summary>
        /// Steps through every row of the delete result and removes the file named in its filename
        /// column from the download area of this school's storage. Rows with a null or DBNull
        /// filename are skipped, and an empty result removes nothing.
        /// </summary>
        private void RemoveDownloadFiles(IDataReader reader, int loggedInUserId)
        {

            clFileUtils.nLocal.cFile oFile = new clFileUtils.nLocal.cFile(school_id.Value, loggedInUserId);

            while (reader.Read())
            {
                if (reader["filename"] != null && reader["filename"] != DBNull.Value)
                    oFile.DeleteExistingImage((string)reader["filename"], "download");
            }
        }


    }

    /// <summary>
    /// One faculty or staff member in a directory search, extending User with department,
    /// appointment, education, job title, photos and phone.
    /// </summary>
    [DataContract(Namespace = "")]
    public class FacultyStaffDirectoryResults : sellaRel.nUserManagement.User
    {
        private string _gradYear;

        [DALColumn("grad_year")]
        [DataMember]
        public string GradYear
        {
            get { return _gradYear; }
            set { _gradYear = value; }
        }


        private string _department;

        [DataMember]
        [DALColumn("department")]
        public string Department
        {
            get { return _department; }
            set { _department = value; }
        }

        private DateTime _appointed;

        [DataMember]
        [DALColumn("appointed")]
        public DateTime Appointed
        {
            get { return _appointed; }
            set { _appointed = value; }
        }

        /// <summary>
        /// Derived from Appointed and read-only. An Appointed that was never set gives DateTime's
        /// default year 1.
        /// </summary>
        [DataMember]
        public int AppointedYear
        {
            get { return Appointed.Year; }
        }

        private string _education;

        [DataMember]
        [DALColumn("education")]
        public string Education
        {
            get { return _education; }
            set { _education = value; }
        }

        private string _jobTitle;

        [DataMember]
        [DALColumn("job_title")]
        public string JobTitle
        {
            get { return _jobTitle; }
            set { _jobTitle = value; }
        }

        /// <summary>
        /// SchoolUrl has no column or DataMember, so neither the reader nor serialization fills it.
        /// </summary>
        public string SchoolUrl { get; set; }

        private string _thumbFilename;

        [DataMember]
        [DALColumn("thumb_filename")]
        public string ThumbFilename
        {
            get { return _thumbFilename; }
            set { _thumbFilename = value; }
        }

        private string _largeFilename;

        [DataMember]
        [DALColumn("large_filename")]
        public string LargeFilename
        {
            get { return _largeFilename; }
            set { _largeFilename = value; }
        }


        /// <summary>
        /// Builds a site-relative photo path from school_id and the thumbnail file name. For
        /// example, school 12 and "a.jpg" give "/ftpimages/12/user/a.jpg", and a null or empty name
        /// gives an empty string. The empty setter lets the data-contract serializer assign the
        /// member while discarding the value.
        /// </summary>
        [DataMember]
        public string ThumbFilenameUrl
        {
            get { return !string.IsNullOrEmpty(ThumbFilename) ? "/ftpimages/" + school_id.ToString() + "/user/" + ThumbFilename : ""; }
            set { }
        }

        /// <summary>
        /// Same path rule as ThumbFilenameUrl, applied to the large image file name.
        /// </summary>
        [DataMember]
        public string LargeFilenameUrl
        {
            get { return !string.IsNullOrEmpty(LargeFilename) ? "/ftpimages/" + school_id + "/user/" + LargeFilename : ""; }
            set { }
        }

        private string _businessPhone;
        [DataMember]
        [DALColumn("business_phone")]
        public string BusinessPhone
        {
            get { return _businessPhone; }
            set { _businessPhone = value; }
        }


        private bool _chairInd;
        [DataMember]
        [DALColumn("char_ind")]
        public bool ChairInd
        {
            get { return _chairInd; }
            set { _chairInd = value; }
        }


        /// <summary>
        /// Runs the directory search with the display, grade, department, last-initial and level
        /// filters, passing them straight to the provider. It then stamps schoolId on every result,
        /// because the photo URL properties build their paths from school_id.
        /// </summary>
        public static List<FacultyStaffDirectoryResults> GetFacultyStaffDirResultsPC(int schoolId, bool dispDeptLevel
            , int? gradeId, int? deptId, string lastInit, string levels)
        {
            List<FacultyStaffDirectoryResults> oResults =
                cCBO.FillList<FacultyStaffDirectoryResults>(
                    ((IDbDataProviderForSchoolInfo) DbProviderFactory.GetDbProvider(schoolId)).GetFacultyStaffDirResultsPC(
                        dispDeptLevel, gradeId, deptId, lastInit, levels));

            // Guards against a null or empty result. Either one is returned unchanged.
            if (oResults != null && oResults.Count > 0)
            {
                foreach (FacultyStaffDirectoryResults result in oResults)
                {
                    result.school_id = schoolId;
                }
            }

            return oResults;

        }

    }
}
