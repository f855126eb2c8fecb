/*
 * Holds the data types and lookups behind the staff console: schools, demo accounts, users that
 * can be impersonated, their roles, and per-staff favourite and recent lists. Most lookups come in
 * pairs. The plain method calls the internal web service and maps its proxy types by hand. The
 * ApiOnly twin reads the database through a provider, filling the same types by their DALColumn
 * names. The WHUSERS provider holds the staff-level lists. A school's own provider is used to
 * search, build quick lists and validate its users. The container types (MetaData, DemoData,
 * UserData, RoleData, UserSearchData) each gather several lookups into one object, which is
 * returned to the page as JSON.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using quateBex;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;
using sellaRel.nUserManagement;

namespace sellaRel.nSite
{
    public class whConsole
    {
        public whConsole()
        {
        }

        /// <summary>
        /// Anything public in these classes will automatically be serialized by the JavaScript serializer
        /// </summary>
        public class MetaData
        {
            public bool AllowMini { get; set; }
            public bool AllowConsole { get; set; }
            public int DisplayMode { get; set; }
            public int SchoolId { get; set; }
            public string SchoolName { get; set; }
            public int MasterUserId { get; set; }
            public string MasterUserName { get; set; }
            public int UserId { get; set; }
            public string UserName { get; set; }
            public bool ImpersonateOn { get; set; }
            public string CurrentServer { get; set; }
            public string CurrentDatabase { get; set; }
            public List<School> Schools { get; set; }
            public string pdViewState { get; set; }
            public StringCollection LoadedControls { get; set; }
            public bool DisableTimeout { get; set; }
            public bool WebappMode { get; set; }
            public List<Task> Tasks { get; set; }
            public bool isLoggedIn { get; set; }
            public int ServerLevel { get; set; }
        }

        /// <summary>
        /// Groups the demo school and demo user lists so one request returns both.
        /// </summary>
        public class DemoData
        {
            public List<School> DemoSchools { get; set; }
            public List<User> DemoUsers { get; set; }

            /// <summary>
            /// Makes two separate service calls. Either list can be null, on its own, when its call
            /// returns no array.
            /// </summary>
            public static DemoData DemoDataGet()
            {
                DemoData data = new DemoData();
                data.DemoSchools = School.DemoSchoolsGet();
                data.DemoUsers = User.DemoUsersGet();
                return data;
            }
        }

        /// <summary>
        /// One load of a school's impersonation list, split into the favourite and recent views,
        /// plus an optional quick list.
        /// </summary>
        public class UserData
        {
            public int SchoolId { get; set; }
            public List<User> FavoriteUsers { get; set; }
            public List<User> RecentUsers { get; set; }
            public List<User> QuickUsers { get; set; }

            /// <summary>
            /// The favourite and recent lists are filtered from a single service call. A user
            /// flagged both ways appears in both lists. The quick list costs a second call and is
            /// made only when includeQuick is true; otherwise QuickUsers stays null.
            /// </summary>
            public static UserData UserDataGet(int schoolId, int masterUserId, bool includeQuick)
            {
                List<User> impersonateUsers = User.ImpersonateUsersGet(schoolId, masterUserId) ?? new List<User>();
                UserData data = new UserData();
                data.SchoolId = schoolId;
                data.FavoriteUsers = impersonateUsers.Where(user => user.Favorite).ToList();
                data.RecentUsers = impersonateUsers.Where(user => user.Recent).ToList();
                if (includeQuick)
                {
                    data.QuickUsers = User.ImpersonateUsersQuickList(schoolId, masterUserId);
                }

                return data;
            }
        }

        public class RoleData
        {
            public int SchoolId { get; set; }
            public int UserId { get; set; }
            public List<Role> Roles { get; set; }

            /// <summary>
            /// Uses the service-backed UserRolesGet, so Roles is null when the service returns no
            /// array and is otherwise sorted by description.
            /// </summary>
            public static RoleData RoleDataGet(int schoolId, int userId)
            {
                RoleData data = new RoleData();
                data.SchoolId = schoolId;
                data.UserId = userId;
                data.Roles = UserRolesGet(schoolId, userId);
                return data;
            }

            /// <summary>
            /// Reads roles through nUserManagement.Role, not the web service. No RoleComparer sort
            /// is applied here.
            /// </summary>
            public static List<nUserManagement.Role> UserRolesGetApiOnly(int schoolId, int userId)
            {
                return nUserManagement.Role.RoleListGetByUserId(schoolId, userId);
            }
            /// <summary>
            /// Each service role is reduced to its id and description. The list is then sorted by
            /// description, so the console shows roles alphabetically.
            /// </summary>
            public static List<Role> UserRolesGet(int schoolId, int userId)
            {
                List<Role> roles = null;
                using (calrelio.Service service = new calrelio.Service())
                {
                    calrelio.Role[] serviceRoles = service.WHImpersonateUserRolesGet(schoolId, userId);
                    if (serviceRoles != null)
                    {
                        roles = serviceRoles.Select(serviceRole => new Role()
                        {
                            role_id = serviceRole.role_id,
                            role_description = serviceRole.role_description
                        }).ToList();

                        roles.Sort(new RoleComparer());
                    }
                    return roles;
                }
            }

            /// <summary>
            /// Puts nulls first and then orders by description. A culture-aware CompareTo decides
            /// less-than, exact equality returns 0, and anything else returns 1. For example,
            /// "Admin" against "Teacher" gives -1.
            /// </summary>
            private class RoleComparer : IComparer<Role>
            {
                public int Compare(Role x, Role y)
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
                    else
                    {
                        if (x.role_description.CompareTo(y.role_description) < 0)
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

        public class UserSearchData
        {
            public int SchoolId { get; set; }
            public List<User> Users { get; set; }


            /// <summary>
            /// The filter text is passed to the service unchanged, and the search itself happens on
            /// the service side.
            /// </summary>
            public static UserSearchData UserSearchDataGet(int schoolId, int masterUserId, string filter)
            {
                UserSearchData data = new UserSearchData();
                data.SchoolId = schoolId;
                data.Users = User.ImpersonateUsersFind(schoolId, masterUserId, filter);
                return data;
            }
        }

        /// <summary>
        /// The DALColumn names let the ApiOnly loaders fill this type straight from database rows.
        /// The service loaders set the same properties by hand.
        /// </summary>
        public class School
        {
            [DALColumn("school_id")]
            public int Id { get; set; }
            [DALColumn("bb_site_id")]
            public int BBSiteId { get; set; }
            [DALColumn("school_name")]
            public string Name { get; set; }
            [DALColumn("school_image")]
            public string Image { get; set; }
            [DALColumn("live_url")]
            public string LiveUrl { get; set; }
            [DALColumn("dev_url")]
            public string DevUrl { get; set; }
            [DALColumn("site_url")]
            public string SiteUrl { get; set; }
            [DALColumn("qa_initial_url")]
            public string QaInitialUrl { get; set; }
            [DALColumn("qa_initial_site_url")]
            public string QaInitialSiteUrl { get; set; }
            [DALColumn("qa_final_url")]
            public string QaFinalUrl { get; set; }
            [DALColumn("qa_final_site_url")]
            public string QaFinalSiteUrl { get; set; }
            [DALColumn("mirror_site_url")]
            public string MirrorSiteUrl { get; set; }
            [DALColumn("mirror_url")]
            public string MirrorUrl { get; set; }
            [DALColumn("db_identifier")]
            public string Db { get; set; }
            [DALColumn("web_cluster")]
            public string Cluster { get; set; }
            [DALColumn("fav_ind")]
            public bool Favorite { get; set; }

            /// <summary>
            /// Reads the staff member's schools from WHUSERS. Unlike SchoolsGet, it does not move a
            /// leading "The" and does not sort.
            /// </summary>
            public static List<School> SchoolsGetApiOnly(int masterUserId)
            {
                return (List<School>)cCBO.FillList<School>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).SchoolsGet(masterUserId));
            }

            /// <summary>
            /// Get all schools for a masteruser
            /// </summary>
            public static List<School> SchoolsGet(int masterUserId)
            {
                List<School> schools = null;
                using (calrelio.Service service = new calrelio.Service())
                {
                    calrelio.School[] serviceSchools = service.WHSchoolsGet(masterUserId);
                    if (serviceSchools != null)
                    {
                        schools = serviceSchools.Select<calrelio.School, School>(serviceSchool => new School()
                        {
                            Id = Convert.ToInt32(serviceSchool.Id),
                            Name = serviceSchool.Name,
                            Image = serviceSchool.Image,
                            LiveUrl = serviceSchool.LiveUrl,
                            DevUrl = serviceSchool.DevUrl,
                            Db = serviceSchool.Db,
                            Cluster = serviceSchool.Cluster,
                            Favorite = serviceSchool.Favorite,

                            SiteUrl = serviceSchool.SiteUrl,
                            QaInitialUrl = serviceSchool.QaInitialUrl,
                            QaInitialSiteUrl = serviceSchool.QaInitialSiteUrl,
                            QaFinalUrl = serviceSchool.QaFinalUrl,
                            QaFinalSiteUrl = serviceSchool.QaFinalSiteUrl,
                            MirrorUrl = serviceSchool.MirrorUrl,
                            MirrorSiteUrl = serviceSchool.MirrorSiteUrl
                        }).ToList();

                        // Moves a leading "The " to the end so such schools sort under their main
                        // word: "The Oaks School" becomes "Oaks School , The". The check is
                        // case-sensitive, so "the Oaks" is left alone. It runs before the sort, so
                        // the sort sees the rewritten names.
                        foreach (School school in schools.Where(school => school.Name.StartsWith("The ")))
                        {
                            school.Name = school.Name.Substring("The ".Length) + " , The";
                        }


                        // Sorts by the rewritten Name through SchoolComparer.
                        schools.Sort(new SchoolComparer());
                    }
                    return schools;
                }
            }

            /// <summary>
            /// Reads demo schools from WHUSERS with no renaming or sorting.
            /// </summary>
            public static List<School> DemoSchoolsGetApiOnly()
            {
                return (List<School>)cCBO.FillList<School>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).DemoSchoolsGet());
            }

            /// <summary>
            /// Copies only the id, name, image, live and dev URLs, database, cluster and favourite
            /// flag. The site, QA and mirror URLs stay null, and the list is not renamed or sorted.
            /// </summary>
            public static List<School> DemoSchoolsGet()
            {
                List<School> schools = null;
                using (calrelio.Service service = new calrelio.Service())
                {
                    calrelio.School[] serviceSchools = service.WHDemoSchoolsGet();
                    if (serviceSchools != null)
                    {
                        schools = serviceSchools.Select<calrelio.School, School>(serviceSchool => new School()
                        {
                            Id = Convert.ToInt32(serviceSchool.Id),
                            Name = serviceSchool.Name,
                            Image = serviceSchool.Image,
                            LiveUrl = serviceSchool.LiveUrl,
                            DevUrl = serviceSchool.DevUrl,
                            Db = serviceSchool.Db,
                            Cluster = serviceSchool.Cluster,
                            Favorite = serviceSchool.Favorite
                        }).ToList();
                    }
                    return schools;
                }
            }

            /// <summary>
            /// A zero Id or masterUserId counts as missing and throws before any service call.
            /// Other values, including negatives, are passed on as they are.
            /// </summary>
            public void FavoriteAdd(int masterUserId)
            {
                if (Id == 0)
                {
                    throw new ArgumentException("Id is required");
                }
                else if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }
                using (calrelio.Service service = new calrelio.Service())
                {
                    service.WHSchoolFavoriteAdd(Id, masterUserId);
                }
            }

            /// <summary>
            /// Same checks as FavoriteAdd, but the favourite is written through the WHUSERS
            /// provider instead of the service.
            /// </summary>
            public void FavoriteAddApiOnly(int masterUserId)
            {
                if (Id == 0)
                {
                    throw new ArgumentException("Id is required");
                }
                else if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).SchoolFavoriteAdd(Id, masterUserId);
            }

            /// <summary>
            /// Mirrors FavoriteAdd: the same zero checks, then the service removes the school from
            /// the staff member's favourites.
            /// </summary>
            public void FavoriteRemove(int masterUserId)
            {
                if (Id == 0)
                {
                    throw new ArgumentException("Id is required");
                }
                else if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                using (calrelio.Service service = new calrelio.Service())
                {
                    service.WHSchoolFavoriteRemove(Id, masterUserId);
                }
            }

            /// <summary>
            /// Database twin of FavoriteRemove, written through WHUSERS.
            /// </summary>
            public void FavoriteRemoveApiOnly(int masterUserId)
            {
                if (Id == 0)
                {
                    throw new ArgumentException("Id is required");
                }
                else if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).SchoolFavoriteRemove(Id, masterUserId);
            }

            /// <summary>
            /// Puts nulls first and then orders by Name, using the same rule as RoleComparer. Names
            /// changed to end in " , The" sort under their main word.
            /// </summary>
            private class SchoolComparer : IComparer<School>
            {
                public int Compare(School x, School y)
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
                    else
                    {
                        if (x.Name.CompareTo(y.Name) < 0)
                        {
                            return -1;
                        }
                        else if (x.Name == y.Name)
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

        /// <summary>
        /// Id and Name each carry several DALColumn names, so one type is used for rows whose id or
        /// name column is spelled differently.
        /// </summary>
        public class User
        {
            [DALColumn("user_id")]
            [DALColumn("id")]
            [DALColumn("school_user_id")]
            public int Id { get; set; }
            [DALColumn("school_id")]
            public int SchoolId { get; set; }
            [DALColumn("full_name")]
            [DALColumn("name")]
            [DALColumn("user_name")]
            public string Name { get; set; }
            [DALColumn("user_description")]
            public string Description { get; set; }
            [DALColumn("user_image")]
            public string Image { get; set; }
            [DALColumn("fav_ind")]
            public bool Favorite { get; set; }
            [DALColumn("recent_ind")]
            public bool Recent { get; set; }

            /// <summary>
            /// Expects a non-null array; every caller checks for null first. Each proxy user
            /// becomes a new local User with the same seven values.
            /// </summary>
            public static List<User> ListFromApiArray(calrelio.User[] input)
            {
                return input.Select<calrelio.User, User>(serviceUser => new User()
                {
                    Id = Convert.ToInt32(serviceUser.Id),
                    SchoolId = serviceUser.SchoolId,
                    Name = serviceUser.Name,
                    Description = serviceUser.Description,
                    Image = serviceUser.Image,
                    Favorite = serviceUser.Favorite,
                    Recent = serviceUser.Recent
                }).ToList();
            }

            /// <summary>
            /// Reads demo users from WHUSERS with no validation.
            /// </summary>
            public static List<User> DemoUsersGetApiOnly()
            {
                return (List<User>)cCBO.FillList<User>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).DemoUsersGet());
            }

            public static List<User> DemoUsersGet()
            {
                List<User> users = null;
                using (calrelio.Service service = new calrelio.Service())
                {
                    calrelio.User[] serviceUsers = service.WHDemoUsersGet();
                    if (serviceUsers != null)
                    {
                        users = ListFromApiArray(serviceUsers);
                    }
                    return users;
                }
            }

            /// <summary>
            /// Reads the stored impersonation list from WHUSERS, then checks it against the
            /// school's own database. Users missing there are dropped, and names are replaced with
            /// the current ones.
            /// </summary>
            public static List<User> ImpersonateUsersGetApiOnly(int schoolId, int masterUserId)
            {
                List<User> users = (List<User>)cCBO.FillList<User>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).ImpersonateUsersGet(schoolId, masterUserId));
                users = ImpersonateUsersValidateApiOnly(schoolId, users);
                return users;
            }

            /// <summary>
            /// The service result is mapped with no local validation step. The result is null when
            /// the service returns no array.
            /// </summary>
            public static List<User> ImpersonateUsersGet(int schoolId, int masterUserId)
            {
                List<User> users = null;
                using (calrelio.Service service = new calrelio.Service())
                {
                    calrelio.User[] serviceUsers = service.WHImpersonateUsersGet(schoolId, masterUserId);
                    if (serviceUsers != null)
                    {
                        users = ListFromApiArray(serviceUsers);
                    }
                    return users;
                }
            }

            public static List<User> ImpersonateUsersFindApiOnly(int schoolId, int masterUserId, string filter)
            {
                // The search runs on the school's own provider, not on WHUSERS.
                return (List<User>)cCBO.FillList<User>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).ImpersonateUsersFind(schoolId, masterUserId, filter));
            }

            public static List<User> ImpersonateUsersFind(int schoolId, int masterUserId, string filter)
            {
                List<User> users = null;
                using (calrelio.Service service = new calrelio.Service())
                {
                    calrelio.User[] serviceUsers = service.WHImpersonateUsersFind(schoolId, masterUserId, filter);
                    if (serviceUsers != null)
                    {
                        users = ListFromApiArray(serviceUsers);
                    }
                    return users;
                }
            }

            public static List<User> ImpersonateUsersQuickListApiOnly(int schoolId, int masterUserId)
            {
                // Also runs on the school's own provider.
                return (List<User>)cCBO.FillList<User>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).ImpersonateUsersQuickList(schoolId, masterUserId));
            }

            public static List<User> ImpersonateUsersQuickList(int schoolId, int masterUserId)
            {
                List<User> users = null;
                using (calrelio.Service service = new calrelio.Service())
                {
                    calrelio.User[] serviceUsers = service.WHImpersonateUsersQuickList(schoolId, masterUserId);
                    if (serviceUsers != null)
                    {
                        users = ListFromApiArray(serviceUsers);
                    }
                    return users;
                }
            }

            /// <summary>
            /// Builds an XML list of the user ids and asks the school's database which of them are
            /// valid. For ids 12 and 40 the string is &lt;Users&gt;&lt;User user_id="12"
            /// /&gt;&lt;User user_id="40" /&gt;&lt;/Users&gt;. The list passed in is changed in
            /// place and also returned. A null or empty list is returned as it is, with no database
            /// call.
            /// </summary>
            public static List<User> ImpersonateUsersValidateApiOnly(int schoolId, List<User> users)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                // A writer backed by a StringBuilder would otherwise start with a UTF-16 XML
                // declaration, so it is turned off and the string holds only the Users element.
                settings.OmitXmlDeclaration = true;
                StringBuilder xmlStringBuilder = new StringBuilder(string.Empty);

                if (users != null && users.Count > 0)
                {
                    using (XmlWriter writer = XmlWriter.Create(xmlStringBuilder, settings))
                    {
                        writer.WriteStartElement("Users");
                        foreach (User user in users)
                        {
                            writer.WriteStartElement("User");
                            writer.WriteAttributeString("user_id", user.Id.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        writer.Close();
                    }

                    // The provider receives the whole id list in one call and returns the rows it
                    // accepts, with their current names.
                    cList<User> validUsers = (cList<User>)cCBO.FillList<User>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).ImpersonateUsersValidate(schoolId, xmlStringBuilder.ToString()));
                    if (validUsers != null && validUsers.Count > 0)
                    {
                        //Remove any users that are not in the valid user list
                        users.RemoveAll(x => !validUsers.Exists(v => v.Id == x.Id));

                        //Replace the name with what is in the db
                        foreach (User user in users)
                        {
                            User curentUser = user;
                            List<User> userList = validUsers.Where(x => curentUser.Id == x.Id).ToList();
                            if (userList.Count > 0)
                            {
                                // If the validator returns the same id more than once, the first
                                // row's name is used.
                                User validuser = userList[0];
                                user.Name = validuser.Name;
                            }
                        }

                    }
                    else
                    {
                        // An empty or null validator result means no user is valid, so the whole
                        // list is emptied instead of returned as it was.
                        users.Clear();
                    }
                }

                return users;
            }

            /// <summary>
            /// User favourites are kept per school, so both SchoolId and Id must be non-zero. A
            /// zero masterUserId also throws. The write goes through WHUSERS.
            /// </summary>
            public void FavoriteAddApiOnly(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                else if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).ImpersonateUserFavoriteAdd(SchoolId, masterUserId, Id);
            }

            /// <summary>
            /// Same checks as FavoriteAddApiOnly, sent through the web service.
            /// </summary>
            public void FavoriteAdd(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                else if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                using (calrelio.Service service = new calrelio.Service())
                {
                    service.WHImpersonateUserFavoriteAdd(SchoolId, masterUserId, Id);
                }
            }

            /// <summary>
            /// Database twin of FavoriteRemove, with the same three non-zero checks.
            /// </summary>
            public void FavoriteRemoveApiOnly(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                else if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).ImpersonateUserFavoriteRemove(SchoolId, masterUserId, Id);
            }

            /// <summary>
            /// Same checks, then the service removes the user from the staff member's favourites
            /// for that school.
            /// </summary>
            public void FavoriteRemove(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                else if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                using (calrelio.Service service = new calrelio.Service())
                {
                    service.WHImpersonateUserFavoriteRemove(SchoolId, masterUserId, Id);
                }
            }

            /// <summary>
            /// Records that the staff member impersonated this user, through WHUSERS. This is what
            /// sets the Recent flag that UserDataGet filters on.
            /// </summary>
            public void RecentAddApiOnly(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                else if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).ImpersonateUserRecentAdd(SchoolId, masterUserId, Id);
            }

            /// <summary>
            /// Service twin of RecentAddApiOnly, with the same non-zero checks.
            /// </summary>
            public void RecentAdd(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                else if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                using (calrelio.Service service = new calrelio.Service())
                {
                    service.WHImpersonateUserRecentAdd(SchoolId, masterUserId, Id);
                }
            }

            /// <summary>
            /// Same ordering as the other comparers: nulls first, then by Name with culture-aware
            /// less-than and exact equality.
            /// </summary>
            private class UserComparer : IComparer<User>
            {
                public int Compare(User x, User y)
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
                    else
                    {
                        if (x.Name.CompareTo(y.Name) < 0)
                        {
                            return -1;
                        }
                        else if (x.Name == y.Name)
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

        /// <summary>
        /// A name and URL pair, listed in MetaData.Tasks.
        /// </summary>
        public class Task
        {
            public string Name { get; set; }
            public string Url { get; set; }
        }

        /// <summary>
        /// Inside whConsole this name hides System.Exception. Code in these classes that means the
        /// framework type must write System.Exception in full.
        /// </summary>
        public class Exception
        {
            public string Message { get; set; }
            public string Id { get; set; }
            public int SchoolId { get; set; }
            public string StackTrace { get; set; }
            public string ExceptionDate { get; set; }
            public int Count { get; set; }
            public string Platform { get; set; }
            public string Browser { get; set; }
            public string WebServer { get; set; }
            public string IpAddress { get; set; }
            public string PodiumContext { get; set; }
            public string FormValues { get; set; }

            /// <summary>
            /// Removes every character outside printable ASCII (space to tilde) except newline and
            /// carriage return. So tabs and accented letters are dropped: "Café\tmenu" becomes
            /// "Cafmenu". IgnoreCase has no effect on this character range.
            /// </summary>
            public static string CleanHtml(string input)
            {
                Regex rgx = new Regex(@"[^\x20-\x7E\n\r]", RegexOptions.IgnoreCase);
                return rgx.Replace(input, "");
            }
        }
    }
}
