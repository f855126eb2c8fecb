/*
 * Holds rows of performance history (a task, a range, a view count, a calendar date and an hour)
 * and loads lists of them through the school's data provider. Four static getters each run a
 * different provider query over a date span and fill the same class. Some properties carry more
 * than one DALColumn tag, so the class can take rows from queries that name their columns
 * differently. The nested HistoryComparer sorts these rows by one column in a chosen direction. It
 * reads property values by reflection and, when integer or date values tie, breaks the tie with a
 * second column.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using sellaRel.nBlExceptions;
using quateBex;
using System.Web.Security;
using System.Web;
using System.Xml.Serialization;
using clEnum.nParameters;
using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nPerformance
{
    public class cPerformanceHistory : BaseObj
    {
        #region Common Class Properties
        /// <summary>
        /// Unset numbers start at 0; CalendarDate below starts at DateTime.MinValue, since new
        /// DateTime() equals it.
        /// </summary>
        int _TaskID = 0, _RangeID = 0, _CalendarHour = 0, _ViewCount = 0;
        string _TaskName, _Range;
        DateTime _CalendarDate = new DateTime();
        #endregion Common Class Properties

        #region Class Properties
        [DALColumn("task_id")]
        public int TaskID 
        {
            get { return _TaskID; }
            set { _TaskID = value; }
        }
        /// <summary>
        /// Two tags let the task name come from either column. short_description is also tagged on
        /// Range below.
        /// </summary>
        [DALColumn("task_name")]
        [DALColumn("short_description")]
        public string TaskName 
        {
            get { return _TaskName; }
            set { _TaskName = value; }
        }
        [DALColumn("perf_category_id")]
        public int RangeID 
        {
            get { return _RangeID; }
            set { _RangeID = value; }
        }
        /// <summary>
        /// Three column names can feed Range, depending on which query produced the row.
        /// </summary>
        [DALColumn("perf_category_desc")]
        [DALColumn("greater_then_description")]
        [DALColumn("short_description")]
        public string Range 
        {
            get { return _Range; }
            set { _Range = value; }
        }
        /// <summary>
        /// task_count and greater_than_count both map to the count.
        /// </summary>
        [DALColumn("task_count")]
        [DALColumn("greater_than_count")]
        public int ViewCount 
        {
            get { return _ViewCount; }
            set { _ViewCount = value; }
        }
        [DALColumn("calendar_hour")]
        public int CalendarHour 
        {
            get { return _CalendarHour; }
            set { _CalendarHour = value; }
        }
        [DALColumn("calendar_date")]
        public DateTime CalendarDate 
        {
            get { return _CalendarDate; }
            set { _CalendarDate = value; }
        }
        #endregion Class Properties

        #region Custom Code
        /// <summary>
        /// Gets the History object from the database.
        /// </summary>
        /// <returns>PerformanceHistory</returns>
        public static List<cPerformanceHistory> PerformanceHistoryGet(int SchoolID, DateTime StartDate, DateTime EndDate, int TaskID, int RangeID, int viewer)
        {
            List<cPerformanceHistory> HistoryList = new List<cPerformanceHistory>();
            // Filters by task, range, date span and viewer; the other getters pass fewer of these
            // to the provider.
            HistoryList = cCBO.FillList<cPerformanceHistory>(DbProviderFactory.GetDbProvider(SchoolID).PerformanceHistoryGet(TaskID, RangeID, StartDate, EndDate, viewer));
            return HistoryList;
        }

        /// <summary>
        /// Gets the History object from the database.
        /// </summary>
        /// <returns>PerformanceHistory</returns>
        public static List<cPerformanceHistory> TasksGet(int SchoolID, DateTime StartDate, DateTime EndDate, int viewer)
        {
            List<cPerformanceHistory> HistoryList = new List<cPerformanceHistory>();
            HistoryList = cCBO.FillList<cPerformanceHistory>(DbProviderFactory.GetDbProvider(SchoolID).PerformanceHistoryTasksGet(StartDate, EndDate));
            return HistoryList;
        }

        /// <summary>
        /// Gets the History object from the database.
        /// </summary>
        /// <returns>PerformanceHistory</returns>
        public static List<cPerformanceHistory> RangesGet(int SchoolID, DateTime StartDate, DateTime EndDate, int TaskID, int viewer)
        {
            List<cPerformanceHistory> HistoryList = new List<cPerformanceHistory>();
            // Returns the ranges seen for one task in the date span.
            HistoryList = cCBO.FillList<cPerformanceHistory>(DbProviderFactory.GetDbProvider(SchoolID).PerformanceHistoryRangesGet(TaskID, StartDate, EndDate));
            return HistoryList;
        }


        /// <summary>
        /// Gets the Performance Time History Form Subincludes object from the database.
        /// </summary>
        /// <returns>PerformanceTimeHistory</returns>
        public static List<cPerformanceHistory> PerformanceTimeHistoryGet(int SchoolID, DateTime StartDate, DateTime EndDate, int TaskID, int viewer)
        {
            List<cPerformanceHistory> HistoryList = new List<cPerformanceHistory>();
            // Time-of-day history for one task; rows carry CalendarHour for hourly grouping.
            HistoryList = cCBO.FillList<cPerformanceHistory>(DbProviderFactory.GetDbProvider(SchoolID).PerformanceTimeHistoryGet(TaskID, StartDate, EndDate, viewer));
            return HistoryList;
        }
        #endregion Custom Code

        #region Comparer Properties
        /// <summary>
        /// Each member name must equal a property name exactly, because the comparer calls
        /// GetProperty with column.ToString(). A renamed property or member makes GetProperty
        /// return null, and the next call throws.
        /// </summary>
        public enum SortColumns
        {
            TaskName = 1,
            CalendarDate = 2,
            ViewCount = 3,
            CalendarHour = 4,
            Range = 5
        }
        public enum SortType
        {
            ASC = 0,
            DESC
        }
        /// <summary>
        /// Sorts history rows by a primary column and direction, using the secondary column only to
        /// break ties in integer or date columns.
        /// </summary>
        public class HistoryComparer : IComparer<cPerformanceHistory>
        {

            #region Class Data Members
            SortType lSort;
            SortColumns lProperty, lSecondarySort;
            #endregion Class Data Members

            #region Class Constructors
            public HistoryComparer(SortColumns sortColumn, SortType sort, SortColumns secondarySort)
            {
                lSort = sort;
                lProperty = sortColumn;
                lSecondarySort = secondarySort;
            }
            #endregion Class Constructors

            #region Public Methods
            public int Compare(cPerformanceHistory x, cPerformanceHistory y)
            {
                // The public entry always starts from the primary column and direction given to
                // the constructor.
                return Compare(x, y, lProperty, lSort);
            }

            private int Compare(cPerformanceHistory x, cPerformanceHistory y, SortColumns column, SortType sort)
            {
                // CalendarHour and ViewCount compare as integers and CalendarDate as DateTime.
                // TaskName and Range fall to the default string branch.
                switch (column)
                {
                    case SortColumns.CalendarHour:
                    case SortColumns.ViewCount:
                        return CompareInteger(x, y, column, sort);

                    case SortColumns.CalendarDate:
                        return CompareDate(x, y, column, sort);

                    default:
                        // ToString on a null TaskName or Range throws NullReferenceException, so
                        // rows sorted by these columns need non-null text.
                        string xProp = x.GetType().GetProperty(column.ToString()).GetValue(x, null).ToString();
                        string yProp = y.GetType().GetProperty(column.ToString()).GetValue(y, null).ToString();

                        // Equal strings return 0 at once. The secondary column is not consulted
                        // for string columns, so the recursion from CompareInteger and CompareDate
                        // always stops here or at their own equality check.
                        if (xProp == yProp) return 0;

                        if ((xProp).CompareTo(yProp) < 0)
                        {
                            if (sort == SortType.ASC)
                                return -1;
                            else if (sort == SortType.DESC)
                                return 1;
                        }
                        else
                        {
                            if (sort == SortType.ASC)
                                return 1;
                            else if (sort == SortType.DESC)
                                return -1;
                        }
                        // Reached only when sort holds a value other than ASC or DESC.
                        return 0;
                }

            }

            private int CompareInteger(cPerformanceHistory x, cPerformanceHistory y, SortColumns column, SortType sort)
            {
                int xProp = Convert.ToInt32(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                int yProp = Convert.ToInt32(y.GetType().GetProperty(column.ToString()).GetValue(y, null));

                // A tie moves on to the secondary column in the same direction, unless this column
                // already is the secondary one. Example: primary ViewCount DESC with secondary
                // TaskName, counts 5 and 5, names "A" and "B". The tie goes to the string branch,
                // "A" is less than "B", DESC returns 1, and "B" sorts first.
                if (xProp == yProp) return column == lSecondarySort ? 0 : Compare(x, y, lSecondarySort, sort);

                if (xProp < yProp)
                {
                    if (sort == SortType.ASC)
                        return -1;
                    else if (sort == SortType.DESC)
                        return 1;
                }
                else
                {
                    if (sort == SortType.ASC)
                        return 1;
                    else if (sort == SortType.DESC)
                        return -1;
                }
                return 0;
            }

            /// <summary>
            /// Follows the same steps as CompareInteger; DateTime equality compares ticks, so the
            /// time of day counts as well as the date.
            /// </summary>
            private int CompareDate(cPerformanceHistory x, cPerformanceHistory y, SortColumns column, SortType sort)
            {
                DateTime xProp = Convert.ToDateTime(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                DateTime yProp = Convert.ToDateTime(y.GetType().GetProperty(column.ToString()).GetValue(y, null));

                // The tie-break works as in CompareInteger.
                if (xProp == yProp) return column == lSecondarySort ? 0 : Compare(x, y, lSecondarySort, sort);

                if (xProp < yProp)
                {
                    if (sort == SortType.ASC)
                        return -1;
                    else if (sort == SortType.DESC)
                        return 1;
                }
                else
                {
                    if (sort == SortType.ASC)
                        return 1;
                    else if (sort == SortType.DESC)
                        return -1;
                }
                return 0;
            }
            #endregion Public Methods
        }
        #endregion Comparer Properties
    }
}
