/*
 * Supports a console in which a master user browses schools, marks favourite schools and users,
 * and finds, validates and records users to impersonate. Most calls take the school id and the
 * master user id, and demo schools and users are listed without arguments.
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
        /// <summary>
        /// filter is a free-text string narrowing the candidate list.
        /// </summary>
        IDataReader ImpersonateUsersFind(int schoolId, int masterUserId, string filter);
        IDataReader ImpersonateUsersQuickList(int schoolId, int masterUserId);
        /// <summary>
        /// Takes users as XML and, unlike its neighbours, no masterUserId.
        /// </summary>
        IDataReader ImpersonateUsersValidate(int schoolId, string userXml);
        void ImpersonateUserFavoriteAdd(int schoolId, int masterUserId, int userId);
        void ImpersonateUserFavoriteRemove(int schoolId, int masterUserId, int userId);
        /// <summary>
        /// Records a recent user. Unlike favourites, there is no matching remove call.
        /// </summary>
        void ImpersonateUserRecentAdd(int schoolId, int masterUserId, int userId);

        IDataReader DemoSchoolsGet();
        IDataReader DemoUsersGet();

    }
}
