/*
 * Gives the store's logo screens static calls that fetch the forms-commerce data provider for a
 * schoolId, run one query and turn the returned rows into StoreLogo objects with cCBO.FillList.
 * One StoreLogo carries both category fields and logo fields, so the same type serves category
 * lists, product logo lists, saves and deletes. StoreLogosGet builds on StoreLogoCategoriesGet and
 * filters its result in memory. LogoUrl is computed from school_id, and among these calls only
 * the StoreLogoProductGet overloads assign school_id after filling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using clEnum;


namespace sellaRel.nFormsCommerce.nStore
{
    #region "Data Contract"
    [DataContract]
    public partial class StoreLogo : BaseObj
    {
        #region Properties
        [DataMember]
        [DALColumn("logo_category_id")]
        [WebApiNotExposed]
        public int LogoCategoryId { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("sort_order")]
        public int LogoCategorySort { get; set; }

        [DALColumn("category_name")]
        [DataMember]
        [DALColumn("short_description")]
        [WebApiNotExposed]
        public string LogoCategoryName { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("active")]
        public bool LogoCategoryActive { get; set; }

        [DataMember]
        [DALColumn("logo_id")]
        [WebApiNotExposed]
        public int LogoId { get; set; }

        [DataMember]
        [DALColumn("logo_name")]
        [WebApiNotExposed]
        public string LogoName { get; set; }

        [DataMember]
        [DALColumn("logo_filename")]
        [WebApiNotExposed]
        public string LogoFileName { get; set; }

        /// <summary>
        /// LogoUrl is built on each read from the inherited school_id and LogoFileName. It has no
        /// setter and no DALColumn tag. With school_id 12 and LogoFileName "crest.png" it yields
        /// "/ftpimages/12/store/crest.png". A null file name leaves the path ending in "store/".
        /// </summary>
        [DataMember]
        [WebApiNotExposed]
        public string LogoUrl
        {
            get { return String.Format("/ftpimages/{0}/store/{1}", school_id, LogoFileName); }
        }

        [DataMember]
        [DALColumn("can_delete_logo")]
        [WebApiNotExposed]
        public bool CanDeleteLogo{ get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("can_delete_category")]
        public bool CanDeleteCategory { get; set; }

        #endregion

        #region Methods
        #region StoreLogoCategoriesGet
        /// <summary>
        /// Gets the provider for schoolId and casts it to IDbDataProviderForFormsCommerce. It
        /// passes categoryId through unchanged and fills one StoreLogo per returned row. The cast
        /// throws InvalidCastException if the provider lacks that interface.
        /// </summary>
        public static List<StoreLogo> StoreLogoCategoriesGet(int schoolId, int categoryId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoCategoriesGet(categoryId);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);

            return l;
        }

        /// <summary>
        /// Issues the same categories query as the overload above and returns its rows as filled.
        /// </summary>
        public static List<StoreLogo> StoreLogoCategoriesGet(int schoolId, int categoryId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoCategoriesGet(categoryId);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);

            return l;
        }
        #endregion
        #region StoreLogoProductGet
        /// <summary>
        /// Fills the logos linked to productId, then writes schoolId onto every item so that
        /// LogoUrl builds its path under that school's folder.
        /// </summary>
        public static List<StoreLogo> StoreLogoProductGet(int schoolId, int productId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoProductGet(productId);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);

            // FillList's result is checked for null before the loop, so a null list is returned as
            // null instead of being iterated.
            if(l != null)
            {
                foreach(StoreLogo sl in l)
                {
                    sl.school_id = schoolId;
                }
            }

            return l;
        }

        /// <summary>
        /// Runs the overload above, so school_id is assigned here as well.
        /// </summary>
        public static List<StoreLogo> StoreLogoProductGet(int schoolId, int productId, int loggedInUserId)
        {
            return StoreLogoProductGet(schoolId, productId);
        }
        #endregion
        #region StoreLogoProductView
        /// <summary>
        /// Fills the rows of the provider's product view query for productId. school_id is not
        /// assigned here.
        /// </summary>
        public static List<StoreLogo> StoreLogoProductView(int schoolId, int productId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoProductView(productId);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);

            return l;
        }

        public static List<StoreLogo> StoreLogoProductView(int schoolId, int productId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoProductView(productId);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);

            return l;
        }
        #endregion
        #region StoreLogosGet
        /// <summary>
        /// Reuses the category query with categoryId 0 and keeps rows whose LogoId, after
        /// cNull.CheckNullInteger, is above zero. Of rows with LogoId 0, 5 and 9, the last two
        /// remain.
        /// </summary>
        public static List<StoreLogo> StoreLogosGet(int schoolId)
        {
            List<StoreLogo> l = StoreLogoCategoriesGet(schoolId, 0);
            return l.FindAll(i => cNull.CheckNullInteger(i.LogoId) > 0);
        }

        /// <summary>
        /// Runs the same category query and, like the overload above, filters on LogoId. A row
        /// with LogoCategoryId 3 and LogoId 0 is dropped here as well.
        /// </summary>
        public static List<StoreLogo> StoreLogosGet(int schoolId, int loggedInUserId)
        {
            List<StoreLogo> l = StoreLogoCategoriesGet(schoolId, 0, loggedInUserId);
            return l.FindAll(i => cNull.CheckNullInteger(i.LogoId) > 0);
        }
        #endregion
        #region StoreLogoCategoryItemSave
        /// <summary>
        /// Sends the category fields and the logo list, given as one XML string, in a single
        /// provider call. It then fills and returns whatever rows that call returns.
        /// </summary>
        public static List<StoreLogo> StoreLogoCategoryItemSave(int schoolId, int logo_catId, int logo_catSort, 
                                                                string catDesc, int last_modify_user_id, bool active, string logoXml)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoCategoryItemSave(logo_catId, logo_catSort, catDesc,
                                                                last_modify_user_id, active, logoXml);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);

            return l;
        }

        public static List<StoreLogo> StoreLogoCategoryItemSave(int schoolId, int logo_catId, int logo_catSort, 
                                                                string catDesc, int last_modify_user_id, bool active, string logoXml,
                                                                int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoCategoryItemSave(logo_catId, logo_catSort, catDesc,
                                                                last_modify_user_id, active, logoXml);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);
            
            return l;
        }
        #endregion
        #region StoreLogoCategoryItemDelete
        /// <summary>
        /// Deletes the category by categoryId, recording last_modify_user_id. It returns the rows
        /// the provider sends back as StoreLogo items.
        /// </summary>
        public static List<StoreLogo> StoreLogoCategoryItemDelete(int schoolId, int categoryId, int last_modify_user_id)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoCategoryItemDelete(categoryId, last_modify_user_id);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);

            return l;
        }

        public static List<StoreLogo> StoreLogoCategoryItemDelete(int schoolId, int categoryId, int last_modify_user_id, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoCategoryItemDelete(categoryId, last_modify_user_id);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);

            return l;
        }
        #endregion
        #region StoreLogoItemDelete
        /// <summary>
        /// Deletes one logo by logoId and returns the rows the provider sends back after the
        /// delete.
        /// </summary>
        public static List<StoreLogo> StoreLogoItemDelete(int schoolId, int logoId, int last_modify_user_id)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoItemDelete(logoId, last_modify_user_id);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);

            return l;
        }

        public static List<StoreLogo> StoreLogoItemDelete(int schoolId, int logoId, int last_modify_user_id, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreLogoItemDelete(logoId, last_modify_user_id);

            List<StoreLogo> l = cCBO.FillList<StoreLogo>(reader);

            return l;
        }
        #endregion
        #endregion
    }
    #endregion
}
