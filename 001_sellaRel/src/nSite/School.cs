/*
 * Describes a school with its site addresses and favorite flag, and loads or updates schools by
 * two routes. Methods ending in ApiOnly go to the WHUSERS database provider and let cCBO.FillList
 * fill School objects from the named result columns. The others call the calrelio web service and
 * copy the fields across by hand. Only SchoolsGet moves a leading "The " in names and sorts its
 * result, and every favorite method checks both ids before making any call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nSite
{
    public partial class whConsole
    {
        /// <summary>
        /// Each DALColumn attribute names the result column that its property pairs with when
        /// FillList builds the list.
        /// </summary>
        public class School
        {
            private int _Id;
            [DALColumn("school_id")]
            public int Id { get { return _Id; } set { _Id = value; } }

            private string _Name;
            [DALColumn("school_name")]
            public string Name { get { return _Name; } set { _Name = value; } }

            private string _Image;
            [DALColumn("school_image")]
            public string Image { get { return _Image; } set { _Image = value; } }

            private string _LiveUrl;
            [DALColumn("live_url")]
            public string LiveUrl { get { return _LiveUrl; } set { _LiveUrl = value; } }

            private string _DevUrl;
            [DALColumn("dev_url")]
            public string DevUrl { get { return _DevUrl; } set { _DevUrl = value; } }

            private string _SiteUrl;
            [DALColumn("site_url")]
            public string SiteUrl { get { return _SiteUrl; } set { _SiteUrl = value; } }

            private string _QaInitialUrl;
            [DALColumn("qa_initial_url")]
            public string QaInitialUrl { get { return _QaInitialUrl; } set { _QaInitialUrl = value; } }

            private string _QaInitialSiteUrl;
            [DALColumn("qa_initial_site_url")]
            public string QaInitialSiteUrl { get { return _QaInitialSiteUrl; } set { _QaInitialSiteUrl = value; } }

            private string _QaFinalUrl;
            [DALColumn("qa_final_url")]
            public string QaFinalUrl { get { return _QaFinalUrl; } set { _QaFinalUrl = value; } }

            private string _QaFinalSiteUrl;
            [DALColumn("qa_final_site_url")]
            public string QaFinalSiteUrl { get { return _QaFinalSiteUrl; } set { _QaFinalSiteUrl = value; } }

            private string _MirrorSiteUrl;
            [DALColumn("mirror_site_url")]
            public string MirrorSiteUrl { get { return _MirrorSiteUrl; } set { _MirrorSiteUrl = value; } }

            private string _MirrorUrl;
            [DALColumn("mirror_url")]
            public string MirrorUrl { get { return _MirrorUrl; } set { _MirrorUrl = value; } }

            private string _Db;
            [DALColumn("db_identifier")]
            public string Db { get { return _Db; } set { _Db = value; } }

            private string _Cluster;
            [DALColumn("web_cluster")]
            public string Cluster { get { return _Cluster; } set { _Cluster = value; } }

            private bool _Favorite;
            [DALColumn("fav_ind")]
            public bool Favorite { get { return _Favorite; } set { _Favorite = value; } }

            /// <summary>
            /// Unlike SchoolsGet, this returns names as stored, with no "The " rewrite and no sort.
            /// </summary>
            public static List<School> SchoolsGetApiOnly(int masterUserId)
            {
                // The provider is cast explicitly, so an InvalidCastException is thrown if WHUSERS
                // resolves to a type that does not implement IDbDataProviderForWhConsole.
                return cCBO.FillList<School>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).SchoolsGet(masterUserId));
            }

            /// <summary>
            /// Fetches the master user's schools from the service, copies every field, moves a
            /// leading "The " to the end of the name, then sorts by name. Returns null when the
            /// service returns no array.
            /// </summary>
            public static List<School> SchoolsGet(int masterUserId)
            {
                List<School> schools = null;

                // A new service proxy is created on each call; no proxy is shared between methods
                // here.
                calrelio.Service serviceProxy = new calrelio.Service();
                calrelio.School[] serviceSchools = serviceProxy.WHSchoolsGet(masterUserId);
                if (serviceSchools != null)
                {
                    // The service Id goes through Convert.ToInt32, and every other value is copied
                    // unchanged.
                    schools = serviceSchools.Select(serviceSchool => new School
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

                    // The match is case-sensitive, so "the School" is left alone, and a null Name
                    // throws here. For example, "The Oaks" becomes "Oaks , The", with the space
                    // before the comma exactly as written.
                    foreach (School school in schools.Where(school => school.Name.StartsWith("The ")))
                    {
                        school.Name = school.Name.Substring("The ".Length) + " , The";
                    }
                    // Sorting runs after the rename, so "Oaks , The" files under O rather than T.
                    schools.Sort(new SchoolComparer());
                }
                // This is the same list instance as schools, or null.
                List<School> result = schools;
                return result;
            }


            /// <summary>
            /// Loads demo schools straight from the WHUSERS provider, mapped by column name.
            /// </summary>
            public static List<School> DemoSchoolsGetApiOnly()
            {
                return cCBO.FillList<School>(((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).DemoSchoolsGet());
            }

            /// <summary>
            /// Copies only eight fields, so SiteUrl and the QA and mirror URLs stay null, and there
            /// is no rename or sort. Returns null when the service returns no array.
            /// </summary>
            public static List<School> DemoSchoolsGet()
            {
                List<School> schools = null;

                calrelio.Service serviceProxy = new calrelio.Service();
                calrelio.School[] serviceSchools = serviceProxy.WHDemoSchoolsGet();
                if (serviceSchools != null)
                {
                    schools = serviceSchools.Select(serviceSchool => new School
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

            /// <summary>
            /// Id is checked before masterUserId, so when both are 0 the message names Id. Only 0
            /// is rejected; negative ids pass through to the service.
            /// </summary>
            public void FavoriteAdd(int masterUserId)
            {
                if (Id == 0)
                {
                    throw new ArgumentException("Id is required");
                }
                if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                calrelio.Service serviceProxy = new calrelio.Service();
                serviceProxy.WHSchoolFavoriteAdd(Id, masterUserId);
            }

            /// <summary>
            /// Makes the same checks as FavoriteAdd, but writes through the WHUSERS provider
            /// instead of the service.
            /// </summary>
            public void FavoriteAddApiOnly(int masterUserId)
            {
                if (Id == 0)
                {
                    throw new ArgumentException("Id is required");
                }
                if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).SchoolFavoriteAdd(Id, masterUserId);
            }

            /// <summary>
            /// Mirrors FavoriteAdd: the same checks in the same order, then the service removal
            /// call.
            /// </summary>
            public void FavoriteRemove(int masterUserId)
            {
                if (Id == 0)
                {
                    throw new ArgumentException("Id is required");
                }
                if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                calrelio.Service serviceProxy = new calrelio.Service();
                serviceProxy.WHSchoolFavoriteRemove(Id, masterUserId);
            }

            /// <summary>
            /// Makes the same checks, then removes through the WHUSERS provider.
            /// </summary>
            public void FavoriteRemoveApiOnly(int masterUserId)
            {
                if (Id == 0)
                {
                    throw new ArgumentException("Id is required");
                }
                if (masterUserId == 0)
                {
                    throw new ArgumentException("masterUserId is required");
                }

                ((IDbDataProviderForWhConsole)DbProviderFactory.GetDbProvider("WHUSERS")).SchoolFavoriteRemove(Id, masterUserId);
            }

            /// <summary>
            /// Comparison logic is used to sort schools.
            /// </summary>
            private class SchoolComparer : System.Collections.Generic.IComparer<School>
            {
                /// <summary>
                /// Null schools sort first, then the rest sort by Name through culture-sensitive
                /// string.CompareTo, and a non-null x needs a non-null Name. For example, "Alder"
                /// against "Birch" returns -1, and equal names return 0.
                /// </summary>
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
        }
    }
}
