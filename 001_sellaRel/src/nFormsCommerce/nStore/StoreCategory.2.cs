/*
 * Lists, saves and deletes store categories for a school through that school's database provider.
 * Each operation has a pair of overloads: the one taking loggedInUserId first records a
 * business-layer action through cLogger, then makes the same provider call as its twin. Reads come
 * back as a data reader, which cCBO.FillList maps into StoreCategory objects through the DALColumn
 * attributes. Writes return nothing to the caller.
 */
namespace sellaRel.nFormsCommerce.nStore {
    using System.Collections.Generic;
    using quateBex;

    public class StoreCategory:BaseObj {
        /// <summary>
        /// Backing fields for the mapped properties below, whose setters store values as given.
        /// </summary>
        private int _prodCount;
        private int _catId;
        private int _sort;
        private string _name;
        private bool _publish;
        private bool _active;

        #region Constructors and destructors ---------------------------
        #endregion Constructors and destructors ------------------------
        #region DB mapped properties -----------------------------------
        /// <summary>
        /// The column used_with_product fills ProductCount, and the WebApiNotExposed flag is set on
        /// every mapped property in this class.
        /// </summary>
        [quateBex.WebApiNotExposed,
        quateBex.DALColumn("used_with_product")]
        public int ProductCount {
            get {return _prodCount;}
            set {
                
              _prodCount=value;                
            }
        }

        [quateBex.DALColumn("category_id"),
        quateBex.WebApiNotExposed]
        public int CategoryId {
            get {return _catId;}
            set {
                
              _catId=value;                
            }
        }

        [quateBex.DALColumn("order_number"),
        quateBex.WebApiNotExposed]
        public int SortOrder {
            get {return _sort;}
            set {
                
              _sort=value;                
            }
        }

        [quateBex.WebApiNotExposed,
        quateBex.DALColumn("friendly_name")]        
        public string Name {
            get {return _name;}
            set {
                
              _name=value;                
            }
        }

        [quateBex.DALColumn("publish"),
        quateBex.WebApiNotExposed]
        public bool Publish {
            get {return _publish;}
            set {
                
              _publish=value;                
            }
        }

        [quateBex.WebApiNotExposed,
        quateBex.DALColumn("active")]
        public bool Active {
            get {return _active;}
            set {
                
              _active=value;                
            }
        }

        #endregion DB mapped properties --------------------------------

        /// <summary>
        /// The showPublic flag is passed straight to the provider's query, and cCBO.FillList builds
        /// one StoreCategory per row the reader returns.
        /// </summary>
        public static List<StoreCategory> StoreCategoryList(int schoolId, bool showPublic) {
            System.Data.IDataReader nDR= 
                DbProviderFactory.GetDbProvider(schoolId).
                                  StoreCategoryList(showPublic);
            List<StoreCategory> nList = cCBO.FillList<StoreCategory>(nDR);

            return nList;
        }

        /// <summary>
        /// Same query as the two-argument overload, preceded by a View action logged for
        /// loggedInUserId under the name StoreCategoryList.
        /// </summary>
        public static List<StoreCategory> StoreCategoryList(int schoolId, 
                                                            bool showPublic,
                                                            int loggedInUserId) {
            
            // Logging comes before the query, so an exception from the logger stops the query from
            // running.
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCategoryList", clEnum.cEnum.ActionType.View);

            System.Data.IDataReader nDR= 
                DbProviderFactory.GetDbProvider(schoolId).
                                  StoreCategoryList(showPublic);
            List<StoreCategory> nList = cCBO.FillList<StoreCategory>(nDR);

            return nList;
        }

        /// <summary>
        /// Calls the provider's parameterless StoreCategoryList, so no showPublic value reaches the
        /// query.
        /// </summary>
        public static List<StoreCategory> StoreCategoryList(int schoolId) {
            System.Data.IDataReader nDR =
                DbProviderFactory.GetDbProvider(schoolId).
                                  StoreCategoryList();
            List<StoreCategory> nList = cCBO.FillList<StoreCategory>(nDR);

            return nList;
        }
        
        /// <summary>
        /// The category XML is handed to the provider unchanged and is not parsed or checked here,
        /// and last_modify_user_id is stored as the modifying user.
        /// </summary>
        public static void StoreCategoriesSave(int schoolId, 
                                               string catXml, 
                                               int last_modify_user_id) {
           
            DbProviderFactory.GetDbProvider(schoolId).StoreCategoriesSave(catXml, last_modify_user_id);
        }

        /// <summary>
        /// Identical save, preceded by logging. The action is recorded as Add even when the XML may
        /// update existing categories.
        /// </summary>
        public static void StoreCategoriesSave(int schoolId,
                                               string catXml,
                                               int last_modify_user_id,
                                               int loggedInUserId) {

            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCategoriesSave", clEnum.cEnum.ActionType.Add);

            DbProviderFactory.GetDbProvider(schoolId).StoreCategoriesSave(catXml, last_modify_user_id);
        }

        /// <summary>
        /// Deletes one category by id through the provider, recording last_modify_user_id as the
        /// user who made the change.
        /// </summary>
        public static void StoreCategoryDelete(int schoolId, 
                                               int category_id, 
                                               int last_modify_user_id) {
           
            DbProviderFactory.GetDbProvider(schoolId).StoreCategoryDelete(category_id, last_modify_user_id);
        }

        /// <summary>
        /// Same delete, with a Delete action logged for loggedInUserId before the provider call.
        /// </summary>
        public static void StoreCategoryDelete(int schoolId,
                                               int category_id,
                                               int last_modify_user_id,
                                               int loggedInUserId) {

            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCategoryDelete", clEnum.cEnum.ActionType.Delete);

            DbProviderFactory.GetDbProvider(schoolId).StoreCategoryDelete(category_id, last_modify_user_id);
        }
    }
}
