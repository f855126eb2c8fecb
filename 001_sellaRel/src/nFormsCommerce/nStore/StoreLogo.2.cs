/*
 * Reads and changes store logo categories and logos for one school through the school's database
 * provider. Every static method gets the provider from DbProviderFactory, calls the provider
 * method of the same name and turns the returned reader into StoreLogo rows with cCBO.FillList.
 * Each overload that also takes loggedInUserId first records a business-layer action through
 * cLogger (READ for gets and views, UPDATE for saves and deletes) and then runs the same query. A
 * single StoreLogo row shape serves category rows, logo rows and delete-permission flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;

namespace sellaRel.nFormsCommerce.nStore
{
	/// <summary>
	/// One type carries category fields, logo fields and can-delete flags, so a given row may fill
	/// only some of them, depending on which query produced it. Every property is marked
	/// WebApiNotExposed.
	/// </summary>
	public class StoreLogo : BaseObj
    {
        private int _logoCategoryId;
        private int _logoCategorysort;
        private string _logoCategoryName;
        private bool _logoCategoryActive;
        private int _logoID;
        private string _logoName;
        private string _logoFileName;

        //Category mapping
        private bool _canDeleteLogo;
        private bool _canDeleteCategory;

        #region StoreCategory POCO

        [DALColumn("logo_category_id")]
        [WebApiNotExposed]
        public int LogoCategoryId
        {
            get { return _logoCategoryId; }
            set { _logoCategoryId = value; }
        }

        [WebApiNotExposed]
        [DALColumn("sort_order")]
        public int LogoCategorySort
        {
            get { return _logoCategorysort; }
            set { _logoCategorysort = value; }
        }

        /// <summary>
        /// Both category_name and short_description are listed as source columns, so result sets
        /// that use either name map onto this one property.
        /// </summary>
        [DALColumn("category_name")]
        [WebApiNotExposed]
        [DALColumn("short_description")]
        public string LogoCategoryName
        {
            get { return _logoCategoryName; }
            set { _logoCategoryName = value; }
        }

        [DALColumn("active")]
        [WebApiNotExposed]
        public bool LogoCategoryActive
        {
            get { return _logoCategoryActive; }
            set { _logoCategoryActive = value; }
        }

        #endregion

        #region StoreLogo POCO

        [DALColumn("logo_id")]
        [WebApiNotExposed]
        public int LogoId
        {
            get
            {
                return _logoID;
            }
            set
            {
                _logoID = value;
            }
        }

        [DALColumn("logo_name")]
        [WebApiNotExposed]
        public string LogoName
        {
            get
            {
                return _logoName;
            }
            set
            {
                _logoName = value;
            }
        }

        [DALColumn("logo_filename")]
        [WebApiNotExposed]
        public string LogoFileName
        {
            get
            {
                return _logoFileName;
            }
            set
            {
                _logoFileName = value;
            }
        }

        /// <summary>
        /// Read-only and computed, with no DALColumn. For school_id 12 and LogoFileName "crest.png"
        /// it gives "/ftpimages/12/store/crest.png". string.Format writes a null school_id as empty
        /// text, giving "/ftpimages//store/crest.png"; among these methods only the
        /// StoreLogoProductGet overloads set school_id on the rows they return.
        /// </summary>
        [WebApiNotExposed]
        public string LogoUrl
        {
            get {
                return string.Format("/ftpimages/{0}/store/{1}", school_id, LogoFileName);
            }
        }

        #region Category Mapping

        [DALColumn("can_delete_logo")]
        [WebApiNotExposed]
        public bool CanDeleteLogo
        {
            get { return _canDeleteLogo; }
            set { _canDeleteLogo = value; }
        }

        [WebApiNotExposed]
        [DALColumn("can_delete_category")]
        public bool CanDeleteCategory
        {
            get { return _canDeleteCategory; }
            set { _canDeleteCategory = value; }
        }

        #endregion

        #endregion
        
        /// <summary>
        /// Passes categoryId straight to the provider; StoreLogosGet calls this with 0.
        /// </summary>
        public static List<StoreLogo> StoreLogoCategoriesGet(int schoolId, int categoryId)
        {
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId)
                .StoreLogoCategoriesGet(categoryId);
            List<StoreLogo> storeLogoCategories = cCBO.FillList<StoreLogo>(r);
            return storeLogoCategories;
        }

        public static List<StoreLogo> StoreLogoCategoriesGet(int schoolId, int categoryId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreLogoCategoriesGet"
                , (clEnum.cEnum.ActionType)(byte)clEnum.cEnum.ActionType.READ);
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId).StoreLogoCategoriesGet(categoryId);
            List<StoreLogo> storeLogoCategories = cCBO.FillList<StoreLogo>(r);
            return storeLogoCategories;
        }

        public static List<StoreLogo> StoreLogoProductGet(int schoolId, int productId)
        {
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId).
                StoreLogoProductGet(productId);
            List<StoreLogo> storeLogoProduct = cCBO.FillList<StoreLogo>(r);
            // Guards the loop so that a null result from FillList is returned as null instead of
            // failing in the foreach.
            if (storeLogoProduct != null)
            {
                foreach (StoreLogo c in storeLogoProduct)
	            {
                    // Stamped on each row so that LogoUrl can build the school-specific path for
                    // the product's logos.
                    c.school_id = schoolId;
	            }
            }
            
            return storeLogoProduct;
        }

        public static List<StoreLogo> StoreLogoProductGet(int schoolId, int productId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreLogoProductGet"
                , (clEnum.cEnum.ActionType)(byte)clEnum.cEnum.ActionType.READ);
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId).
                StoreLogoProductGet(productId);
            List<StoreLogo> storeLogoProduct = cCBO.FillList<StoreLogo>(r);
            if (storeLogoProduct != null)
            {
                foreach (StoreLogo c in storeLogoProduct)
	            {
                    c.school_id = schoolId;
	            }
            }
            return storeLogoProduct;
        }

        /// <summary>
        /// Unlike StoreLogoProductGet, this does not set school_id on the rows it returns.
        /// </summary>
        public static List<StoreLogo> StoreLogoProductView(int schoolId, int productId)
        {
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId).StoreLogoProductView(productId);
            List<StoreLogo> storeLogoProductView = cCBO.FillList<StoreLogo>(r);
            return storeLogoProductView;
        }

        public static List<StoreLogo> StoreLogoProductView(int schoolId, int productId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreLogoProductView"
                , (clEnum.cEnum.ActionType)(byte)clEnum.cEnum.ActionType.READ);
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId).StoreLogoProductView(productId);
            List<StoreLogo> storeLogoProductView = cCBO.FillList<StoreLogo>(r);
            return storeLogoProductView;
        }

        /// <summary>
        /// Reuses the category query with categoryId 0 and keeps only rows whose LogoId, after
        /// cNull.CheckNullInteger, is above zero. For example, rows with LogoIds 0, 5 and 7 leave
        /// the rows for 5 and 7. FindAll returns a new list, so the list from the query is not
        /// changed.
        /// </summary>
        public static List<StoreLogo> StoreLogosGet(int schoolId)
        {
            List<StoreLogo> l = StoreLogoCategoriesGet(schoolId, 0);
            return l.FindAll(i => cNull.CheckNullInteger(i.LogoId) > 0);
        }

        public static List<StoreLogo> StoreLogosGet(int schoolId, int loggedInUserId)
        {
            List<StoreLogo> l = StoreLogoCategoriesGet(schoolId, 0, loggedInUserId);
            return l.FindAll(i => cNull.CheckNullInteger(i.LogoId) > 0);
        }
        #region Logo Category

        /// <summary>
        /// logoXml is handed to the provider unchanged. The caller gets whatever rows the save
        /// procedure's reader returns, filled as StoreLogo objects.
        /// </summary>
        public static List<StoreLogo> StoreLogoCategoryItemSave(int schoolId, int logo_catId, int logo_catSort, string catDesc, int last_modify_user_id, bool active, string logoXml)
        {
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId)
                .StoreLogoCategoryItemSave(logo_catId, logo_catSort, catDesc, last_modify_user_id, active, logoXml);
            List<StoreLogo> storeLogoCategory = cCBO.FillList<StoreLogo>(r);
            return storeLogoCategory;
        }

        /// <summary>
        /// The same save, preceded by an UPDATE action logged for loggedInUserId;
        /// last_modify_user_id is still what the provider receives.
        /// </summary>
        public static List<StoreLogo> StoreLogoCategoryItemSave(int schoolId, int logo_catId, int logo_catSort, string catDesc, int last_modify_user_id, bool active, string logoXml, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreLogoCategoryItemSave"
                , (clEnum.cEnum.ActionType)(byte)clEnum.cEnum.ActionType.UPDATE);
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId)
                .StoreLogoCategoryItemSave(logo_catId, logo_catSort, catDesc, last_modify_user_id, active, logoXml);
            List<StoreLogo> storeLogoCategory = cCBO.FillList<StoreLogo>(r);
            return storeLogoCategory;
        }

        /// <summary>
        /// Returns the rows the delete call's reader yields, mapped like the other results, instead
        /// of a count or status.
        /// </summary>
        public static List<StoreLogo> StoreLogoCategoryItemDelete(int schoolId, int categoryId, int last_modify_user_id)
        {
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId)
                .StoreLogoCategoryItemDelete(categoryId, last_modify_user_id);
            List<StoreLogo> storeLogoCategory = cCBO.FillList<StoreLogo>(r);
            return storeLogoCategory;
        }

        /// <summary>
        /// The delete is logged as an UPDATE action before the provider call runs.
        /// </summary>
        public static List<StoreLogo> StoreLogoCategoryItemDelete(int schoolId, int categoryId, int last_modify_user_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreLogoCategoryItemDelete"
                , (clEnum.cEnum.ActionType)(byte)clEnum.cEnum.ActionType.UPDATE);
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId)
                .StoreLogoCategoryItemDelete(categoryId, last_modify_user_id);
            List<StoreLogo> storeLogoCategory = cCBO.FillList<StoreLogo>(r);
            return storeLogoCategory;
        }
        #endregion Logo Category

        #region Single Logo

        /// <summary>
        /// Deletes a single logo by logoId and returns the rows the provider's reader yields,
        /// mapped to StoreLogo.
        /// </summary>
        public static List<StoreLogo> StoreLogoItemDelete(int schoolId, int logoId, int last_modify_user_id)
        {
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId)
                .StoreLogoItemDelete(logoId, last_modify_user_id);
            List<StoreLogo> storeLogo = cCBO.FillList<StoreLogo>(r);
            return storeLogo;
        }

        public static List<StoreLogo> StoreLogoItemDelete(int schoolId, int logoId, int last_modify_user_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreLogoItemDelete"
                , (clEnum.cEnum.ActionType)(byte)clEnum.cEnum.ActionType.UPDATE);
            IDataReader r = DbProviderFactory.GetDbProvider(schoolId)
                .StoreLogoItemDelete(logoId, last_modify_user_id);
            List<StoreLogo> storeLogo = cCBO.FillList<StoreLogo>(r);
            return storeLogo;
        }
        #endregion Single Logo
    }
}
