/*
 * Builds one school's favorite and recent user lists for a master user, plus a quick-pick list on
 * request, using one or two service calls.
 */
using System.Collections.Generic;
using System.Linq;

namespace sellaRel.nSite
{
    public partial class whConsole
    {
        public class UserData
        {
            private int _SchoolId;
            public int SchoolId { get { return _SchoolId; } set { _SchoolId = value; } }

            private List<User> _FavoriteUsers;
            public List<User> FavoriteUsers { get { return _FavoriteUsers; } set { _FavoriteUsers = value; } }

            private List<User> _RecentUsers;
            public List<User> RecentUsers { get { return _RecentUsers; } set { _RecentUsers = value; } }

            private List<User> _QuickUsers;
            public List<User> QuickUsers { get { return _QuickUsers; } set { _QuickUsers = value; } }

            public static UserData UserDataGet(int schoolId, int masterUserId, bool includeQuick)
            {
                // A null reply becomes an empty list, so both filters below yield empty lists; a
                // user flagged both favorite and recent appears in both.
                List<User> users = User.ImpersonateUsersGet(schoolId, masterUserId) ?? new List<User>();
                UserData result = new UserData()
                {
                    SchoolId = schoolId,
                    FavoriteUsers = users.Where(user => user.Favorite).ToList(),
                    RecentUsers = users.Where(user => user.Recent).ToList()
                };
                // QuickUsers stays null unless requested, and it can still be null when the
                // quick-list service returns no array.
                if (includeQuick)
                {
                    result.QuickUsers = User.ImpersonateUsersQuickList(schoolId, masterUserId);
                }
                return result;
            }
        }
    }
}
