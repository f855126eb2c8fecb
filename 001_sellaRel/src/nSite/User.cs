/*
 * Describes a user who can be impersonated within a school and loads such users by two routes.
 * Methods ending in ApiOnly read through a database provider and let cCBO.FillList fill User
 * objects by column name. The others call the calrelio web service and convert its arrays through
 * ListFromApiArray. ImpersonateUsersGetApiOnly adds a check step that sends the found ids back to
 * the school's provider as XML and keeps only the users it returns. The remaining methods record a
 * favorite or recent user for a master user after checking that all three ids are non-zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nSite
{
    public partial class whConsole
    {
        public class User
        {
            /// <summary>
            /// Three DALColumn names map to Id, so a result that calls the id user_id, id or
            /// school_user_id fills it; Name likewise accepts user_name, name or full_name.
            /// </summary>
            private int _Id;
            [DALColumn("user_id")]
            [DALColumn("id")]
            [DALColumn("school_user_id")]
            public int Id { get { return _Id; } set { _Id = value; } }

            private int _SchoolId;
            [DALColumn("school_id")]
            public int SchoolId { get { return _SchoolId; } set { _SchoolId = value; } }

            private string _Name;
            [DALColumn("user_name")]
            [DALColumn("name")]
            [DALColumn("full_name")]
            public string Name { get { return _Name; } set { _Name = value; } }

            private string _Description;
            [DALColumn("user_description")]
            public string Description { get { return _Description; } set { _Description = value; } }

            private string _Image;
            [DALColumn("user_image")]
            public string Image { get { return _Image; } set { _Image = value; } }

            private bool _Favorite;
            [DALColumn("fav_ind")]
            public bool Favorite { get { return _Favorite; } set { _Favorite = value; } }

            /// <summary>
            /// recent_ind is read as a bool, and UserData uses this flag and Favorite to split
            /// users into recent and favorite lists.
            /// </summary>
            private bool _Recent;
            [DALColumn("recent_ind")]
            public bool Recent { get { return _Recent; } set { _Recent = value; } }


            /// <summary>
            /// Every service method here shares this mapping: Id passes through Convert.ToInt32 and
            /// the other six values are copied. A null input makes Select throw
            /// ArgumentNullException, so each caller shown checks for null first, and an empty
            /// array gives an empty list.
            /// </summary>
            public static List<User> ListFromApiArray(calrelio.User[] input)
            {
                List<User> users = input.Select(serviceUser => new User()
                {
                    Id = Convert.ToInt32(serviceUser.Id),
                    SchoolId = serviceUser.SchoolId,
                    Name = serviceUser.Name,
                    Description = serviceUser.Description,
                    Image = serviceUser.Image,
                    Favorite = serviceUser.Favorite,
                    Recent = serviceUser.Recent
                }).ToList();
                return users;
            }

            /// <summary>
            /// Loads demo users from the WHUSERS provider, with no validation step.
            /// </summary>
            public static List<User> DemoUsersGetApiOnly()
            {
                return cCBO.FillList<User>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).DemoUsersGet());
            }

            /// <summary>
            /// Returns null when the service returns no array.
            /// </summary>
            public static List<User> DemoUsersGet()
            {
                List<User> users = null;

                calrelio.Service serviceProxy = new calrelio.Service();
                calrelio.User[] serviceUsers = serviceProxy.WHDemoUsersGet();
                if (serviceUsers != null)
                {
                    users = ListFromApiArray(serviceUsers);
                }
                return users;
            }

            /// <summary>
            /// Loads from the WHUSERS provider, then passes the list through
            /// ImpersonateUsersValidateApiOnly, which may drop users, replace names or empty the
            /// list.
            /// </summary>
            public static List<User> ImpersonateUsersGetApiOnly(int schoolId, int masterUserId)
            {
                List<User> users = cCBO.FillList<User>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).ImpersonateUsersGet(schoolId, masterUserId));
                users = ImpersonateUsersValidateApiOnly(schoolId, users);
                return users;
            }
            
            /// <summary>
            /// This service route has no validation step; the list is returned as converted.
            /// </summary>
            public static List<User> ImpersonateUsersGet(int schoolId, int masterUserId)
            {
                List<User> users = null;

                calrelio.Service serviceProxy = new calrelio.Service();
                calrelio.User[] serviceUsers = serviceProxy.WHImpersonateUsersGet(schoolId, masterUserId);
                if (serviceUsers != null)
                {
                    users = ListFromApiArray(serviceUsers);
                }
                return users;
            }

            /// <summary>
            /// Unlike most provider calls here, this one picks its provider by schoolId rather than
            /// WHUSERS, and the filter is passed on unchanged.
            /// </summary>
            public static List<User> ImpersonateUsersFindApiOnly(int schoolId, int masterUserId, string filter)
            {
                return cCBO.FillList<User>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).ImpersonateUsersFind(schoolId, masterUserId, filter));
            }

            /// <summary>
            /// Returns null when the service returns no array, and the filter is passed on
            /// unchanged.
            /// </summary>
            public static List<User> ImpersonateUsersFind(int schoolId, int masterUserId, string filter)
            {
                List<User> users = null;

                calrelio.Service serviceProxy = new calrelio.Service();
                calrelio.User[] serviceUsers = serviceProxy.WHImpersonateUsersFind(schoolId, masterUserId, filter);
                if (serviceUsers != null)
                {
                    users = ListFromApiArray(serviceUsers);
                }
                return users;
            }


            /// <summary>
            /// Also picks its provider by schoolId.
            /// </summary>
            public static List<User> ImpersonateUsersQuickListApiOnly(int schoolId, int masterUserId)
            {
                return cCBO.FillList<User>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).ImpersonateUsersQuickList(schoolId, masterUserId));
            }

            public static List<User> ImpersonateUsersQuickList(int schoolId, int masterUserId)
            {
                List<User> users = null;

                calrelio.Service serviceProxy = new calrelio.Service();
                calrelio.User[] serviceUsers = serviceProxy.WHImpersonateUsersQuickList(schoolId, masterUserId);
                if (serviceUsers != null)
                {
                    users = ListFromApiArray(serviceUsers);
                }
                return users;
            }


            /// <summary>
            /// Checks the given users against the school's provider and edits the list in place,
            /// returning the same reference. A null or empty list is returned untouched, with no
            /// database call. Otherwise only users whose Id comes back are kept, each taking the
            /// returned Name, and an empty or null reply clears the list.
            /// </summary>
            public static List<User> ImpersonateUsersValidateApiOnly(int schoolId, List<User> users)
            {
                // CheckCharacters makes the writer throw on characters that are invalid in XML,
                // and OmitXmlDeclaration leaves off the declaration, so the text starts at the
                // Users element.
                XmlWriterSettings settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
                StringBuilder xmlBuilder = new StringBuilder(String.Empty);

                if (users != null && users.Count > 0)
                {
                    var writer = XmlWriter.Create(xmlBuilder, settings);
                    // For ids 5 and 9, the text is one Users element holding two empty User
                    // elements whose user_id attributes are 5 and 9.
                    writer.WriteStartElement("Users");
                    foreach (var user in users)
                    {
                        writer.WriteStartElement("User");
                        writer.WriteAttributeString("user_id", user.Id.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    // Close flushes the writer into xmlBuilder; reading the builder before this
                    // could miss buffered output.
                    writer.Close();

                    // Validation goes to the provider for schoolId, not to WHUSERS.
                    var validUsers = cCBO.FillList<User>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider(schoolId)).ImpersonateUsersValidate(schoolId, xmlBuilder.ToString()));
                    if (validUsers != null && validUsers.Count > 0)
                    {
                        // For example, users 5, 9 and 12 with valid rows for 5 and 12 leave users
                        // 5 and 12, in their original order.
                        users.RemoveAll(x => !validUsers.Exists(v => v.Id == x.Id));
                        foreach (var currentUser in users)
                        {
                            // If the reply holds the same id twice, the first row's Name is used.
                            var validUserAux = validUsers.Where(x => currentUser.Id == x.Id).ToList();
                            if (validUserAux.Count > 0)
                            {
                                var validUser = validUserAux[0];
                                currentUser.Name = validUser.Name;
                            }
                        }
                    }
                    else 
                    {
                        // With no valid rows no user passes, so the caller gets an empty list
                        // rather than null.
                        users.Clear();
                    }
                }
                
                return users;
            }


            /// <summary>
            /// Comparison logic is used to sort users.
            /// </summary>
            private class UserComparer : System.Collections.Generic.IComparer<User>
            {
                /// <summary>
                /// Null users sort first, then the rest sort by Name through culture-sensitive
                /// string.CompareTo, and a non-null x needs a non-null Name.
                /// </summary>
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
                    else if (x.Name.CompareTo(y.Name) < 0)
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

            /// <summary>
            /// Rejects a zero Id or SchoolId before a zero masterUserId, then records the favorite
            /// through WHUSERS with the arguments in the order SchoolId, masterUserId, Id.
            /// </summary>
            public void FavoriteAddApiOnly(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).ImpersonateUserFavoriteAdd(SchoolId, masterUserId, Id);
            }

            /// <summary>
            /// Makes the same checks, then calls the service with the same argument order.
            /// </summary>
            public void FavoriteAdd(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                calrelio.Service serviceProxy = new calrelio.Service();
                serviceProxy.WHImpersonateUserFavoriteAdd(SchoolId, masterUserId, Id);
            }

            /// <summary>
            /// Makes the same checks, then removes through WHUSERS.
            /// </summary>
            public void FavoriteRemoveApiOnly(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).ImpersonateUserFavoriteRemove(SchoolId, masterUserId, Id);
            }

            /// <summary>
            /// Makes the same checks, then removes through the service.
            /// </summary>
            public void FavoriteRemove(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                calrelio.Service serviceProxy = new calrelio.Service();
                serviceProxy.WHImpersonateUserFavoriteRemove(SchoolId, masterUserId, Id);
            }

            /// <summary>
            /// Makes the same checks, then marks the user as recent through WHUSERS.
            /// </summary>
            public void RecentAddApiOnly(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).ImpersonateUserRecentAdd(SchoolId, masterUserId, Id);
            }

            /// <summary>
            /// Makes the same checks, then makes the service's recent call.
            /// </summary>
            public void RecentAdd(int masterUserId)
            {
                if (Id == 0 || SchoolId == 0)
                {
                    throw new ArgumentException("SchoolId and Id are required");
                }
                if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                calrelio.Service serviceProxy = new calrelio.Service();
                serviceProxy.WHImpersonateUserRecentAdd(SchoolId, masterUserId, Id);
            }

        }
    }
}
