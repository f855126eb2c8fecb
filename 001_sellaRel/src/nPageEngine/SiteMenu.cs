/*
 * Holds one navigation menu of a site, with its name, site description, and mobile sort and
 * visibility settings, and reads menus through the page engine provider. GetMenuList and GetMenu
 * share the SiteMenuGet call; they differ only in whether a menu id is passed. Saving and deleting
 * run through the BaseObj overrides, which read school_id.Value, so it must be set first.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nPageEngine
{
    #region Site Menu Stuff

    [DataContract]
    public class SiteMenu : BaseObj, ISiteMenu
    {
        /// <summary>
        /// Shares the base id field, so MenuId is the id the base save and delete logic works with.
        /// </summary>
        [DataMember]
        [DALColumn("site_menu_id")]
        public int? MenuId
        {
            get
            {
                return _internal_id;
            }
            set
            {
                base.MakeDirty();
                base._internal_id = value;
            }
        }

        private string _menuName;
        [DALColumn("site_menu_name")]
        [DataMember]
        public string MenuName
        {
            get
            {
                return _menuName;
            }
            set
            {
                base.MakeDirty();
                _menuName = value;
            }
        }

        private int _siteId;
        [DataMember]
        [DALColumn("site_id")]
        public int SiteId
        {
            get { return _siteId; }
            set
            {
                base.MakeDirty();
                _siteId = value;
            }
        }

        private string _siteDesc;
        [DataMember]
        [DALColumn("short_description")]
        public string SiteDescription
        {
            get { return _siteDesc; }
            set
            {
                base.MakeDirty();
                _siteDesc = value;
            }
        }

        private int _mobileSort;
        [DataMember]
        [DALColumn("mobile_sort")]
        public int MobileSort
        {
            get
            {
                return _mobileSort;
            }
            set
            {
                base.MakeDirty();
                _mobileSort = value;
            }
        }

        private bool _mobileVisible;
        [DALColumn("mobile_visible")]
        [DataMember]
        public bool MobileVisible
        {
            get
            {
                return _mobileVisible;
            }
            set
            {
                base.MakeDirty();
                _mobileVisible = value;
            }
        }

        /// <summary>
        /// Passing a null menu id asks for every menu of the site.
        /// </summary>
        public static List<SiteMenu> GetMenuList(int schoolId, int siteId, int loggedInUserId)
        {
            var dr = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteMenuGet(null, siteId);
            return cCBO.FillList<SiteMenu>(dr, false);
        }

        /// <summary>
        /// With a menu id, the same provider call narrows to that menu, and FillType builds a
        /// single object from the reader.
        /// </summary>
        public static SiteMenu GetMenu(int schoolId, int? menuId, int siteId, int loggedInUserId)
        {
            var dr = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteMenuGet(menuId, siteId);
            return cCBO.FillType<SiteMenu>(dr);
        }

        #region Overrides

        /// <summary>
        /// Create and update both go to SiteMenuSave with the whole object, and its result is
        /// handed back to the base class.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            var myreturn = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteMenuSave(loggedInUserId, this);
            return myreturn;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            var myreturn = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteMenuSave(loggedInUserId, this);
            return myreturn;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // A null id is rejected with BadParameter before the provider is reached. Only the id
            // value, not the object, goes to SiteMenuDelete.
            if (MenuId == null)
                throw new nBlExceptions.cBLException("Menu ID must be not null and greater than zero.", ExceptionCode.BadParameter);

            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteMenuDelete(loggedInUserId, MenuId.Value);
        }

        #endregion
    }

    #endregion
}
