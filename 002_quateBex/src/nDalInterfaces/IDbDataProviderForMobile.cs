/*
 * Declares the data calls for mobile app settings, menus, page types, styles and logs. Two
 * settings types are in use, iSettings and nOld.iSettings, and the overloads built on them choose
 * which save runs by the static type of the argument.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nMobile;
using nOld = quateBex.nBusObjInterfaces.nMobile.nOld;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForMobile {
        IDataReader MobileTasksGet(int loggedInUserId);
        IDataReader MobileSettingsGet();
        void MobileSettingsSave(iSettings settings);
        void MobileSettingsSave(nOld.iSettings settings);
        IDataReader MobileMenuOldGet();
        IDataReader MobileMenuTypeGet();
        IDataReader MobileMenuContentGet(int MenuTypeId);
        IDataReader MobileMenuItemGet(int MenuId);
        void MobileMenuItemSave(nOld.iMenuItem menuitem);
        bool MobileMenuSortCheck(int MenuId, int SortOrder);
        void MobileMenuItemDelete(nOld.iMenuItem menuitem);

        DataSet MobileMenuGet();
        IDataReader MobilePageTypeGet();
        IDataReader MobileMenuMasterPageGet();
        IDataReader MobileMenuMasterPageRolesGet(int TaskId);
        /// <summary>
        /// Shares its name with the nOld.iMenuItem save above but returns a DataSet instead of
        /// void; likewise, the iMenuItem delete below returns a string where the older one returns
        /// void.
        /// </summary>
        DataSet MobileMenuItemSave(iMenuItem menuitem);

        string MobileMenuItemDelete(iMenuItem menuitem);

        IDataReader MobileMenuHtmlPages();

        DataSet MobileStyleGet();
        void MobileStyleSave(string fileTimeStamp, string logo, string styleXml, int navigationType, string favicon);

        IDataReader MobileLogsGet();
    }
}
