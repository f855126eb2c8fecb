/*
 * Wraps a user search for one school together with the school id it was run for.
 */
using System.Collections.Generic;

namespace sellaRel.nSite
{
    public partial class whConsole
    {
        public class UserSearchData
        {
            private int _SchoolId;
            public int SchoolId { get { return _SchoolId; } set { _SchoolId = value; } }

            private List<User> _Users;
            public List<User> Users { get { return _Users; } set { _Users = value; } }

            /// <summary>
            /// The filter goes to the service unchanged, and Users is null when the service returns
            /// no array.
            /// </summary>
            public static UserSearchData UserSearchDataGet(int schoolId, int masterUserId, string filter)
            {
                return new UserSearchData()
                {
                    SchoolId = schoolId,
                    Users = User.ImpersonateUsersFind(schoolId, masterUserId, filter)
                };
            }
        }
    }
}
