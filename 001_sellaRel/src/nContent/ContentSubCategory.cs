#region "Usings"
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using quateBex;
using clEnum;
#endregion

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class ContentSubCategory<T> : BaseObj, IContentSubCategory<T>
    {
        #region "Private Members"
        private List<T> _itemData;
        private string _subcategory;
        private int _subcategorySort;
        private bool _uncategorized;
        private int _contentCategoryId;
        private cEnum.ContentEnum _contentId;
        #endregion

        #region "Public Properties"

        [DataMember]
        public List<T> ItemData
        {
            get { return _itemData; }
            set { _itemData = value; }
        }

        [DataMember]
        [DALColumn("subcategory_id")]
        public int SubCategoryID
        {
            get { return internal_id.HasValue ? internal_id.GetValueOrDefault() : 0; }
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

        #endregion

        #region "Methods"
        /// <summary>
        /// Gets a list of C# Subcategory Objects for the given JS Type Id (content) from the database, and puts each one inside
        /// a Content object ("Links", "Downloads", etc.). The SubCategories Object exists and contains data only when there 
        /// are Links or Downloads contained in a Subcategory.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="accessLevel"></param>
        /// <param name="contextLabelId"></param>
        /// <param name="contextValue"></param>
        /// <param name="groupId"></param>
        /// <param name="active"></param>
        /// <param name="future"></param>
        /// <param name="expired"></param>
        /// <returns></returns>
        public static List<ContentSubCategory<T>> GetSubcatData(int schoolId, int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, bool active, bool future, bool expired)
        {
            cEnum.ContentEnum contentId = cEnum.ContentEnum.Event;
            if (typeof(T) == typeof(LinkItem))
            {
                contentId = cEnum.ContentEnum.Link;
            }
            else if (typeof(T) == typeof(DownloadItem))
            {
                contentId = cEnum.ContentEnum.Download;
            }
            int? iContextLabelId = null;
            int? iContextValue = null;
            if (contextLabelId > 0)
                iContextLabelId = contextLabelId;
            if (contextValue > 0)
                iContextValue = contextValue;
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).GetSubCategories(groupId, contentId, iContextLabelId, iContextValue);
            var subCatList = cCBO.FillList<ContentSubCategory<T>>(dr);
            ContentSubCategory<T> uncatItem = new ContentSubCategory<T>();
            uncatItem.CategoryId = 0;
            uncatItem.SubCategory = "Uncategorized";
            uncatItem.SubCategorySort = -999;
            uncatItem.Uncategorized = true;
            subCatList.Insert(0, uncatItem);
            if (contentId == cEnum.ContentEnum.Link)
            {
                List<LinkItem> allData = LinkItem.LinkManageGet(schoolId, userId, accessLevel, groupId, contextLabelId, contextValue, active, future, expired);
                PopulateSubCategoryLnkItemData(ref subCatList, allData, userId, accessLevel, contextLabelId, contextValue);
            }
            else if (contentId == cEnum.ContentEnum.Download)
            {
                List<DownloadItem> allData = DownloadItem.DownloadManageGet(schoolId, userId, accessLevel, groupId, contextLabelId, contextValue, active, future, expired);
                PopulateSubCategoryDnldItemData(ref subCatList, allData, userId, accessLevel, contextLabelId, contextValue);
            }
            return subCatList;
        }

        /// <summary>
        /// This function is used by both Portal Landing and Quick Launch to populate the subcategories and items when the 
        /// display mode type is for subcategories.  Since there is no context involved it passes nulls for the social media
        /// type variables.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="accessLevel"></param>
        /// <param name="groupId"></param>
        /// <param name="itemCount"></param>
        /// <param name="bySubCategory"></param>
        /// <returns></returns>
        public static List<ContentSubCategory<T>> GetSubcatDataPC(int schoolId, int userId, int accessLevel, int groupId, cEnum.AssociationEnum assoc, bool onlyShowPublic, int itemCount, bool bySubCategory, int contextLabelId, int contextValue, bool onlyWithPhotos)
        {
            return GetSubcatDataPC(schoolId, userId, accessLevel, groupId, assoc, onlyShowPublic, itemCount, bySubCategory, contextLabelId, contextValue, onlyWithPhotos, 2);
        }
        /// <summary>
        /// This function is used by both Portal Landing and Quick Launch to populate the subcategories and items when the 
        /// display mode type is for subcategories.  Since there is no context involved it passes nulls for the social media
        /// type variables.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="accessLevel"></param>
        /// <param name="groupId"></param>
        /// <param name="itemCount"></param>
        /// <param name="bySubCategory"></param>
        /// <returns></returns>
        public static List<ContentSubCategory<T>> GetSubcatDataPC(int schoolId, int userId, int accessLevel, int groupId, cEnum.AssociationEnum assoc, bool onlyShowPublic, int itemCount, bool bySubCategory, int contextLabelId, int contextValue, bool onlyWithPhotos, int serverLevel)
        {
            cEnum.ContentEnum contentId = cEnum.ContentEnum.Event;
            if (typeof(T) == typeof(LinkItem))
            {
                contentId = cEnum.ContentEnum.Link;
            }
            else if (typeof(T) == typeof(DownloadItem))
            {
                contentId = cEnum.ContentEnum.Download;
            }
            else if (typeof(T) == typeof(BusinessIndexItem))
            {
                contentId = cEnum.ContentEnum.BusinessIndexItem;
            }
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).GetSubCategories(groupId, contentId, null, null); ;
            List<ContentSubCategory<T>> subCatList = cCBO.FillList<ContentSubCategory<T>>(dr);
            ContentSubCategory<T> uncatItem = new ContentSubCategory<T>();
            uncatItem.CategoryId = 0;
            uncatItem.SubCategory = "Uncategorized";
            uncatItem.SubCategorySort = -999;
            uncatItem.Uncategorized = true;
            subCatList.Insert(0, uncatItem);
            if (contentId == cEnum.ContentEnum.Link)
            {
                var allData = LinkItem.LinkItemsViewPC(schoolId, userId, assoc, groupId, onlyShowPublic, 0, bySubCategory, serverLevel);
                if (onlyWithPhotos)
                {
                    allData = allData.Where(t => t.LinkImageUrl.Length > 0).ToList();
                }
                if (itemCount > 0)
                {
                    allData = allData.Take(itemCount).ToList();
                }
                PopulateSubCategoryLnkItemData(ref subCatList, allData, userId, accessLevel, contextLabelId, contextValue);
            }
            else if (contentId == cEnum.ContentEnum.Download)
            {
                var allData = DownloadItem.DownloadItemsViewPC(schoolId, userId, assoc, groupId, onlyShowPublic, 0, bySubCategory);
                if (itemCount > 0)
                {
                    allData = allData.Take(itemCount).ToList();
                }
                PopulateSubCategoryDnldItemData(ref subCatList, allData, userId, accessLevel, contextLabelId, contextValue);
            }
            else if (contentId == cEnum.ContentEnum.BusinessIndexItem)
            {
                var allData = BusinessIndexItem.BusinessIndexItemsViewPC(schoolId, groupId, bySubCategory, 0);
                PopulateSubCategoryBusinessIndexItemData(ref subCatList, allData, userId, accessLevel, contextLabelId, contextValue);
            }

            return subCatList;
        }

        /// <summary>
        /// Iterates through all the Content types populating the corresponding SubCategory items ("Links", 
        /// "Downloads", etc.) each time associating data only when there are linkes and/or downloads
        /// present in a Subcategory.
        /// The allData parameter - Contains subset of Subcategories with links/downloads/events (allData)
        /// </summary>
        /// <param name="scList"></param>
        /// <param name="allData"></param>
        /// <param name="userid"></param>
        /// <param name="accessLevel"></param>
        /// <param name="contextLabelId"></param>
        /// <param name="contextValue"></param>
        /// <returns></returns>
        private static void PopulateSubCategoryItemData(ref List<ContentSubCategory<T>> scList, List<T> allData, int userid, int accessLevel, int contextLabelId, int contextValue)
        {
            foreach (ContentSubCategory<T> scItem in scList)
            {
                if (typeof(T) == typeof(LinkItem))
                {
                    List<LinkItem> tempList = (List<LinkItem>)Convert.ChangeType(allData, typeof(List<LinkItem>));
                    List<LinkItem> subData = tempList.FindAll(lnk => lnk.SubCategoryID == scItem.SubCategoryID);
                    scItem._itemData = (List<T>)Convert.ChangeType(subData, typeof(List<T>));
                }
                else if (typeof(T) == typeof(DownloadItem))
                {
                    List<DownloadItem> tempList = (List<DownloadItem>)Convert.ChangeType(allData, typeof(List<DownloadItem>));
                    List<DownloadItem> subData = tempList.FindAll(dld => dld.SubcategoryID == scItem.SubCategoryID);
                    scItem._itemData = (List<T>)Convert.ChangeType(subData, typeof(List<T>));
                }
            }
        }


        /// <summary>
        /// Populates all "Links" within each Subcategory with Link items
        /// </summary>
        /// <param name="scList"></param>
        /// <param name="allData"></param>
        /// <param name="userid"></param>
        /// <param name="accessLevel"></param>
        /// <param name="contextLabelId"></param>
        /// <param name="contextValue"></param>
        /// <returns></returns>
        private static void PopulateSubCategoryLnkItemData(ref List<ContentSubCategory<T>> scList, List<LinkItem> allData, int userid, int accessLevel, int contextLabelId, int contextValue)
        {
            foreach (ContentSubCategory<T> scItem in scList)
            {
                List<LinkItem> subData = allData.FindAll(lnk => lnk.SubCategoryID == scItem.SubCategoryID);
                scItem._itemData = (List<T>)Convert.ChangeType(subData, typeof(List<T>));
            }
        }
        /// <summary>
        /// Populates all "Downloads" within each Subcategory with Download items
        /// </summary>
        /// <param name="scList"></param>
        /// <param name="allData"></param>
        /// <param name="userid"></param>
        /// <param name="accessLevel"></param>
        /// <param name="contextLabelId"></param>
        /// <param name="contextValue"></param>
        /// <returns></returns>
        private static void PopulateSubCategoryDnldItemData(ref List<ContentSubCategory<T>> scList, List<DownloadItem> allData, int userid, int accessLevel, int contextLabelId, int contextValue)
        {
            foreach (ContentSubCategory<T> scItem in scList)
            {
                List<DownloadItem> subData = allData.FindAll(dld => dld.SubcategoryID == scItem.SubCategoryID);
                scItem._itemData = (List<T>)Convert.ChangeType(subData, typeof(List<T>));
            }
        }
        /// <summary>
        /// Populates all "BusinessIndexItem" within each Subcategory with BusinessIndexItem items
        /// </summary>
        private static void PopulateSubCategoryBusinessIndexItemData(ref List<ContentSubCategory<T>> scList, List<BusinessIndexItem> allData, int userid, int accessLevel, int contextLabelId, int contextValue)
        {
            foreach (ContentSubCategory<T> scItem in scList)
            {
                List<BusinessIndexItem> subData = allData.FindAll(item => item.SubcategoryId == scItem.SubCategoryID);
                scItem._itemData = (List<T>)Convert.ChangeType(subData, typeof(List<T>));
            }
        }
        #endregion
    }
}
