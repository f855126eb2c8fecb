/*
 * Packs the demo school list and the demo user list into one object, and each list is filled by
 * its own web service call.
 */
using System.Collections.Generic;

namespace sellaRel.nSite
{
    public partial class whConsole
    {
        public class DemoData
        {
            private List<School> _DemoSchools;
            public List<School> DemoSchools { get { return _DemoSchools; } set { _DemoSchools = value; } }

            private List<User> _DemoUsers;
            public List<User> DemoUsers { get { return _DemoUsers; } set { _DemoUsers = value; } }

            /// <summary>
            /// Calls the school service before the user service; either list stays null if its call
            /// returns no array.
            /// </summary>
            public static DemoData DemoDataGet()
            {
                return new DemoData()
                {
                    DemoSchools = School.DemoSchoolsGet(),
                    DemoUsers = User.DemoUsersGet() 
                };
            }
        }
    }
}
