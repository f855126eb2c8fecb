/*
 * Declares the console calls for a master user. It covers listing schools and favorites, and
 * finding, validating and tracking users to impersonate per school. It also lists, creates,
 * refreshes, backs up and deletes demo sites, and every demo-site action returns a reader.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
	public interface IDbDataProviderForWhConsole
	{
        IDataReader SchoolsGet(int masterUserId);
        void SchoolFavoriteAdd(int schoolId, int masterUserId);
        void SchoolFavoriteRemove(int schoolId, int masterUserId);
        IDataReader ImpersonateUsersGet(int schoolId, int masterUserId);
        IDataReader ImpersonateUsersFind(int schoolId, int masterUserId, string filter);
        IDataReader ImpersonateUsersQuickList(int schoolId, int masterUserId);
        /// <summary>
        /// Validation takes a school and a user XML string but no master user id, unlike the other
        /// impersonate calls.
        /// </summary>
        IDataReader ImpersonateUsersValidate(int schoolId, string userXml);
        void ImpersonateUserFavoriteAdd(int schoolId, int masterUserId, int userId);
        void ImpersonateUserFavoriteRemove(int schoolId, int masterUserId, int userId);
        void ImpersonateUserRecentAdd(int schoolId, int masterUserId, int userId);
        IDataReader DemoSchoolsGet();
        IDataReader DemoUsersGet();
        /// <summary>
        /// dbVersion and freeTime are nullable, so a demo site can be created without them, and
        /// sandbox is a plain flag.
        /// </summary>
        IDataReader DemoSiteCreate(string whUserName, int whUser, bool sandbox, int? dbVersion,
            System.DateTime? freeTime, string purposeTag);
        IDataReader DemoSiteRefresh(string whUserName, int whUser);
        IDataReader DemoSiteBackup(string whUserName, int whUser);
        IDataReader DemoSiteDelete(string whUserName, int whUser);
        IDataReader DemoSiteMasterList();
	}
}
