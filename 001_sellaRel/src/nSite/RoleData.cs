/*
 * Builds a school user's role list in two ways. One path goes directly through
 * nUserManagement.Role. The other calls the web service, copies each role's id and description,
 * and sorts the list by description. RoleDataGet packages the service path's result together with
 * the school and user ids it was asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace sellaRel.nSite
{
    public partial class whConsole
    {
        public class RoleData
        {
            private int _SchoolId;
            public int SchoolId { get { return _SchoolId; } set { _SchoolId = value; } }

            private int _UserId;
            public int UserId { get { return _UserId; } set { _UserId = value; } }

            private List<nUserManagement.Role> _Roles;
            public List<nUserManagement.Role> Roles { get { return _Roles; } set { _Roles = value; } }


            /// <summary>
            /// Roles comes from the service path, so it is sorted and may be null.
            /// </summary>
            public static RoleData RoleDataGet(int schoolId, int userId)
            {
                return new RoleData()
                {
                    SchoolId = schoolId,
                    UserId = userId,
                    Roles = UserRolesGet(schoolId, userId)
                };
            }

            /// <summary>
            /// Returns the list exactly as RoleListGetByUserId builds it, with no sort.
            /// </summary>
            public static List<nUserManagement.Role> UserRolesGetApiOnly(int schoolId, int userId)
            {
                return nUserManagement.Role.RoleListGetByUserId(schoolId, userId);
            }

            /// <summary>
            /// Returns null when the service gives no array and an empty list for an empty array.
            /// Only role_id and role_description are copied into each new Role.
            /// </summary>
            public static List<nUserManagement.Role> UserRolesGet(int schoolId, int userId)
            {
                List<nUserManagement.Role> roles = null;

                calrelio.Service serviceProxy = new calrelio.Service();
                calrelio.Role[] serviceRoles = serviceProxy.WHImpersonateUserRolesGet(schoolId, userId);
                if (serviceRoles != null)
                {
                    roles = serviceRoles.Select(serviceRole => new nUserManagement.Role
                        {
                            role_id = serviceRole.role_id,
                            role_description = serviceRole.role_description
                        }).ToList();
                    roles.Sort(new RoleComparer());
                }
                return roles;
            }

            /// <summary>
            /// Comparison logic is used to sort roles.
            /// </summary>
            private class RoleComparer : System.Collections.Generic.IComparer<nUserManagement.Role>
            {
                /// <summary>
                /// Null roles sort first. Otherwise the order follows string.CompareTo, which is
                /// culture-sensitive; for example, "Admin" against "Teacher" gives -1. A non-null x
                /// must have a non-null role_description, or the call throws
                /// NullReferenceException.
                /// </summary>
                public int Compare(nUserManagement.Role x, nUserManagement.Role y)
                {
                    if (x == null && y == null)
                    {
                        return 0;
                    }
                    else if (x == null)
                    {
                        return -1;
                    }
                    else if (y == null)
                    {
                        return 1;
                    }
                    else if (x.role_description.CompareTo(y.role_description) < 0)
                    {
                        return -1;
                    }
                    else if (x.role_description == y.role_description)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }
    }
}
