/*
 * Carries one row of search history, search statistics or content-type data, read through the
 * school's IDbDataProviderForSearch. A nested comparer sorts lists of these rows. The three static
 * getters map different provider result sets onto this one type. HistoryComparer sorts by a column
 * chosen from SortColumns: the six count columns numerically, the two text columns as lowercased
 * strings. Both kinds are read through reflection, using the enum member's name as the property
 * name.
 */
using System;
using System.Collections.Generic;

using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nSearch
{
    public class cHistoryItem : BaseObj
    {
        #region private properties
        private string _SearchString;
        private int _TotalSearches;
        private int _PublicSearches;
        private int _PrivateSearches;
        private int _TotalResults;
        private int _PublicResults;
        private int _PrivateResults;
        private DateTime _LogDate;
        private string _IPAddress;
        private string _FirstName;
        private string _LastName;
        private int _ContentID;
        private string _ContentDescription;
        private DateTime _CalendarDate;
        #endregion

        #region properties
        [DALColumn("search_string")]
        public string SearchString { get { return _SearchString; } set { _SearchString = value; } }
        [DALColumn("num_searches")]
        public int TotalSearches { get { return _TotalSearches; } set { _TotalSearches = value; } }
        [DALColumn("num_public")]
        public int PublicSearches { get { return _PublicSearches; } set { _PublicSearches = value; } }
        [DALColumn("num_private")]
        public int PrivateSearches { get { return _PrivateSearches; } set { _PrivateSearches = value; } }
        /// <summary>
        /// Has two DALColumn tags, impressions and search_results, just as ContentID below has
        /// value and search_content_id. The static getters read three different result sets into
        /// this type.
        /// </summary>
        [DALColumn("impressions")]
        [DALColumn("search_results")]
        public int TotalResults { get { return _TotalResults; } set { _TotalResults = value; } }
        [DALColumn("pub_impressions")]
        public int PublicResults { get { return _PublicResults; } set { _PublicResults = value; } }
        [DALColumn("prv_impressions")]
        public int PrivateResults { get { return _PrivateResults; } set { _PrivateResults = value; } }
        [DALColumn("log_date")]
        public DateTime LogDate { get { return _LogDate; } set { _LogDate = value; } }
        [DALColumn("ip_address")]
        public string IPAddress { get { return _IPAddress; } set { _IPAddress = value; } }
        /// <summary>
        /// FirstName and LastName have no DALColumn tag, unlike the properties around them.
        /// </summary>
        public string FirstName { get { return _FirstName; } set { _FirstName = value; } }
        public string LastName { get { return _LastName; } set { _LastName = value; } }
        [DALColumn("value")]
        [DALColumn("search_content_id")]
        public int ContentID { get { return _ContentID; } set { _ContentID = value; } }
        [DALColumn("description")]
        public string ContentDescription { get { return _ContentDescription; } set { _ContentDescription = value; } }
        [DALColumn("calendar_date")]
        public DateTime CalendarDate { get { return _CalendarDate; } set { _CalendarDate = value; } }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Every filter goes straight to the provider's SearchHistoryGet, and SchoolID only picks
        /// the provider. searchString and searchIndicator are not checked here.
        /// </summary>
        public static List<cHistoryItem> SearchHistoryGet(int SchoolID, DateTime StartDate, DateTime EndDate, int ContentID, string searchString, int searchIndicator)
        {
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(SchoolID);
            List<cHistoryItem> items = cCBO.FillList<cHistoryItem>(provider.SearchHistoryGet(StartDate, EndDate, ContentID, searchString, searchIndicator));
            return items;
        }

        /// <summary>
        /// Takes no filter beyond the school and returns the content-type rows as cHistoryItem
        /// objects, not as a separate type.
        /// </summary>
        public static List<cHistoryItem> SearchContentTypesGet(int SchoolID)
        {
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(SchoolID);
            List<cHistoryItem> items = cCBO.FillList<cHistoryItem>(provider.SearchContentTypesGet());
            return items;
        }

        /// <summary>
        /// Uses the same date and content filters as SearchHistoryGet, but without the search
        /// string or indicator.
        /// </summary>
        public static List<cHistoryItem> SearchHistoryGraphGet(int SchoolID, DateTime StartDate, DateTime EndDate, int ContentID)
        {
            IDbDataProviderForSearch provider = (IDbDataProviderForSearch)DbProviderFactory.GetDbProvider(SchoolID);
            List<cHistoryItem> items = cCBO.FillList<cHistoryItem>(provider.SearchHistoryGraphGet(StartDate, EndDate, ContentID));
            return items;
        }
        #endregion

        #region Comparer
        public class HistoryComparer : IComparer<cHistoryItem>
        {
            private SortType lSort;
            private SortColumns lProperty;

            public HistoryComparer(SortColumns sortColumn, SortType sort)
            {
                lSort = sort;
                lProperty = sortColumn;
            }

            public int Compare(cHistoryItem x, cHistoryItem y)
            {
                return Compare(x, y, lProperty, lSort);
            }

            /// <summary>
            /// Counts are compared as integers, so 10 sorts after 9; compared as text, "10" would
            /// come before "9".
            /// </summary>
            private int Compare(cHistoryItem x, cHistoryItem y, SortColumns column, SortType sort)
            {
                switch (column)
                {
                    case SortColumns.TotalSearches:
                    case SortColumns.TotalResults:
                    case SortColumns.PublicSearches:
                    case SortColumns.PublicResults:
                    case SortColumns.PrivateSearches:
                    case SortColumns.PrivateResults:
                        return CompareInteger(x, y, column, sort);
                }

                // SearchString and ContentDescription are compared as lowercased strings with
                // culture-sensitive CompareTo, and a null value throws on ToString.
                string xValue = x.GetType().GetProperty(column.ToString()).GetValue(x, null).ToString().ToLower();
                string yValue = y.GetType().GetProperty(column.ToString()).GetValue(y, null).ToString().ToLower();

                if (xValue == yValue)
                {
                    // Equal search strings are ordered by ContentDescription ascending, whatever
                    // direction was asked for; equal descriptions return 0.
                    if (column == SortColumns.SearchString)
                    {
                        return Compare(x, y, SortColumns.ContentDescription, SortType.ASC);
                    }
                    return 0;
                }
                if (xValue.CompareTo(yValue) < 0)
                {
                    if (sort == SortType.ASC) return -1;
                    if (sort == SortType.DESC) return 1;
                }
                else
                {
                    if (sort == SortType.ASC) return 1;
                    if (sort == SortType.DESC) return -1;
                }
                // Reached only when sort is neither ASC nor DESC.
                return 0;
            }

            private int CompareInteger(cHistoryItem x, cHistoryItem y, SortColumns column, SortType sort)
            {
                // Convert.ToInt32 reads the count property named after the enum member.
                int xValue = Convert.ToInt32(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                int yValue = Convert.ToInt32(y.GetType().GetProperty(column.ToString()).GetValue(y, null));

                if (xValue == yValue)
                {
                    return 0;
                }
                if (xValue < yValue)
                {
                    if (sort == SortType.ASC) return -1;
                    if (sort == SortType.DESC) return 1;
                }
                else
                {
                    if (sort == SortType.ASC) return 1;
                    if (sort == SortType.DESC) return -1;
                }
                return 0;
            }
        }
        #endregion

        #region enums
        /// <summary>
        /// Member names must match property names exactly, because the comparer looks each property
        /// up with column.ToString(). LogDate and CalendarDate have no member here, so this
        /// comparer cannot sort by them.
        /// </summary>
        public enum SortColumns
        {
            SearchString = 1,
            ContentDescription = 2,
            TotalSearches = 3,
            TotalResults = 4,
            PublicSearches = 5,
            PublicResults = 6,
            PrivateSearches = 7,
            PrivateResults = 8
        }

        public enum SortType
        {
            ASC = 0,
            DESC = 1
        }
        #endregion
    }
}
