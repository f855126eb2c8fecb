/*
 * Holds one site menu's name, site, description and mobile sort and visibility settings, and reads
 * and writes it through the per-school page-engine data provider. The static getters log the
 * action, query the provider and map rows by DALColumn names. Create and update both go through
 * SiteMenuSave, and delete requires a menu id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data;

using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nPageEngine
{
    [DataContract]
    public class SiteMenu : BaseObj, quateBex.nBusObjInterfaces.nPageEngine.ISiteMenu
    {
        #region Properties
        /// <summary>
        /// Stored in the inherited _internal_id. Each setter in this class calls MakeDirty before
        /// assigning.
        /// </summary>
        [DALColumn("site_menu_id")]
        [DataMember]
        public int? MenuId { get { return _internal_id; } set { MakeDirty(); _internal_id = value; } }

        [DALColumn("site_menu_name")]
        [DataMember]
        public string MenuName { get { return _menuName; } set { MakeDirty(); _menuName = value; } }

        [DALColumn("site_id")]
        [DataMember]
        public int SiteId { get { return _siteId; } set { MakeDirty(); _siteId = value; } }
        
        [DataMember]
        [DALColumn("short_description")]
        public string SiteDescription { get { return _siteDesc; } set { MakeDirty(); _siteDesc = value; } }

        [DataMember]
        [DALColumn("mobile_sort")]
        public int MobileSort { get { return _mobileSort; } set { MakeDirty(); _mobileSort = value; } }

        [DALColumn("mobile_visible")]
        [DataMember]
        public bool MobileVisible { get { return _mobileVisible; } set { MakeDirty(); _mobileVisible = value; } }

        #endregion Properties

        #region Members
        private string _menuName;

        /// <summary>
        /// Field initializers set these defaults without going through the setters, so they do not
        /// mark a new menu dirty.
        /// </summary>
        private int _siteId = 0;

        private string _siteDesc;

        private int _mobileSort = 0;

        private bool _mobileVisible = false;
        #endregion Members

        #region Data Access
        /// <summary>
        /// Passes null as the menu id to the same SiteMenuGet call that GetMenu uses, then maps
        /// every returned row, with false passed through to FillList.
        /// </summary>
        public static List<SiteMenu> GetMenuList(int schoolId, int siteId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SiteMenu.GetMenuList", clEnum.cEnum.ActionType.Get);

            IDataReader reader = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteMenuGet(null, siteId);
            return cCBO.FillList<SiteMenu>(reader, false);
        }

        /// <summary>
        /// Maps a single SiteMenu from the reader; menuId may be null.
        /// </summary>
        public static SiteMenu GetMenu(int schoolId, int? menuId, int siteId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SiteMenu.GetMenu", clEnum.cEnum.ActionType.Get);

            IDataReader reader = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteMenuGet(menuId, siteId);
            return cCBO.FillType<SiteMenu>(reader);
        }


        /// <summary>
        /// The provider's result is returned as is and is not written back into MenuId, unlike
        /// SiteLayout.CreateObject.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteMenu.CreateObject", clEnum.cEnum.ActionType.Update);

            int rowsAffected = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteMenuSave(loggedInUserId, this);
            return rowsAffected;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteMenu.UpdateObject", clEnum.cEnum.ActionType.Update);

            int rowsAffected = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteMenuSave(loggedInUserId, this);
            return rowsAffected;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteMenu.DeleteObject", clEnum.cEnum.ActionType.Update);
            // The call is logged before this check, so a rejected delete still shows in the log.
            // Only a missing MenuId is rejected here; any value it holds goes to SiteMenuDelete
            // unchanged.
            if(!MenuId.HasValue)
            {
                throw new cBLException("Menu ID must be not null and greater than zero.",
                    ExceptionCode.RECORD_NOT_VALID);
            }
            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value)).SiteMenuDelete(loggedInUserId, MenuId.Value);
        }

        #endregion Data Access
    }
}
