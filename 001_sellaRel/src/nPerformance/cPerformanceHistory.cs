/*
 * Holds performance history rows (task, range, view count, calendar date and hour) loaded from the
 * data provider chosen by school id, and sorts them with a nested comparer. Each static getter
 * passes its filters to one provider query and maps the returned reader into a list through
 * cCBO.FillList and the DALColumn attributes. HistoryComparer reads the chosen property by
 * reflection, using the SortColumns member name, so enum names and property names must stay
 * identical. Integer and date columns fall back to a secondary column on ties, while the string
 * columns TaskName and Range just return 0.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace sellaRel.nPerformance
{
    using quateBex;
    using sellaRel.nBlExceptions;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using quateBex.nDalInterfaces;

    [DataContract]
    public class cPerformanceHistory : BaseObj
    {
        /// <summary>
        /// Each member name is also the name of a property that HistoryComparer reads by
        /// reflection; the comparer never uses the numeric values.
        /// </summary>
        public enum SortColumns
        {
            TaskName = 1,
            CalendarDate = 2,
            ViewCount = 3,
            CalendarHour = 4,
            Range = 5
        }

        /// <summary>
        /// The comparer branches handle only ASC and DESC; any other value falls through to a
        /// result of 0, so the pair counts as equal.
        /// </summary>
        public enum SortType
        {
            ASC = 0,
            DESC = 1
        }

        /// <summary>
        /// Orders history rows by one primary column in the given direction. Ties on an integer or
        /// date column are broken by a secondary column sorted in that same direction. Pass an
        /// instance to List.Sort or another IComparer consumer.
        /// </summary>
        public class HistoryComparer : IComparer<cPerformanceHistory>
        {
            /// <summary>
            /// The only constructor always overwrites all three defaults.
            /// </summary>
            cPerformanceHistory.SortType lSort = cPerformanceHistory.SortType.ASC;
            cPerformanceHistory.SortColumns lProperty = cPerformanceHistory.SortColumns.TaskName;
            cPerformanceHistory.SortColumns lSecondarySort = cPerformanceHistory.SortColumns.TaskName;

            public HistoryComparer(cPerformanceHistory.SortColumns sortColumn, cPerformanceHistory.SortType sort, SortColumns secondarySort)
            {
                this.lSort = sort;
                this.lProperty = sortColumn;
                this.lSecondarySort = secondarySort;
            }

            public int Compare(cPerformanceHistory x, cPerformanceHistory y)
            {
                // The public entry point always starts from the primary column and direction given
                // to the constructor.
                return Compare(x, y, this.lProperty, this.lSort);
            }

            private int Compare(cPerformanceHistory x, cPerformanceHistory y, cPerformanceHistory.SortColumns column, cPerformanceHistory.SortType sort)
            {
                string xValue;
                string yValue;

                // ViewCount and CalendarHour take the integer path and CalendarDate the date path;
                // TaskName and Range fall to the string default.
                switch (column)
                {
                    case SortColumns.ViewCount:
                    case SortColumns.CalendarHour:
                        return this.CompareInteger(x, y, column, sort);

                    case SortColumns.CalendarDate:
                        return this.CompareDate(x, y, column, sort);

                    default:
                        // For TaskName or Range the property is fetched by its enum name and
                        // compared as text: exact equality first, then the culture-sensitive
                        // String.CompareTo.
                        xValue = x.GetType().GetProperty(column.ToString()).GetValue(x, null).ToString();
                        yValue = y.GetType().GetProperty(column.ToString()).GetValue(y, null).ToString();

                        //--------------------------------
                        // Return if the same.
                        //--------------------------------
                        if (xValue == yValue)
                        {
                            // Equal strings stop here with 0; unlike the integer and date paths,
                            // no secondary column is tried.
                            return 0;
                        }

                        //--------------------------------
                        // Return based on requested sort order
                        // being ascending or descending
                        //--------------------------------
                        if (xValue.CompareTo(yValue) < 0)
                        {
                            // Example: TaskName "Alpha" vs "Beta" gives CompareTo < 0, so ASC
                            // returns -1 (Alpha first) and DESC returns 1 (Beta first).
                            if (sort == cPerformanceHistory.SortType.ASC)
                            {
                                // ascending
                                return -1;
                            }
                            else if (sort == cPerformanceHistory.SortType.DESC)
                            {
                                // descending
                                return 1;
                            }
                        }
                        else
                        {
                            if (sort == cPerformanceHistory.SortType.ASC)
                            {
                                // ascending
                                return 1;
                            }
                            else if (sort == cPerformanceHistory.SortType.DESC)
                            {
                                // descending
                                return -1;
                            }
                        }

                        return 0;
                }
            }

            // comparer for when the property is an int.
            private int CompareInteger(cPerformanceHistory x, cPerformanceHistory y, cPerformanceHistory.SortColumns column, cPerformanceHistory.SortType sort)
            {
                int xValue;
                int yValue;

                // Convert.ToInt32 works on the boxed property value, so the column must name an
                // integer-convertible property, as ViewCount and CalendarHour are.
                xValue = Convert.ToInt32(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                yValue = Convert.ToInt32(y.GetType().GetProperty(column.ToString()).GetValue(y, null));

                //--------------------------------
                // Compare with the second sort column
                //--------------------------------
                if (xValue == yValue)
                {
                    // On a tie the secondary column decides, in the same direction. The guard
                    // returns 0 when the secondary column is the one just compared, which ends the
                    // recursion. Example: ViewCount 5 vs 5 with secondary TaskName and DESC
                    // compares the names and puts "Beta" before "Alpha".
                    return column == this.lSecondarySort ? 0 : this.Compare(x, y, this.lSecondarySort, sort);
                }

                //--------------------------------
                // Return based on requested sort
                // order being ascending or desending
                //--------------------------------
                if (xValue < yValue)
                {
                    if (sort == cPerformanceHistory.SortType.ASC)
                    {
                        // ascending
                        return -1;
                    }
                    else if (sort == cPerformanceHistory.SortType.DESC)
                    {
                        // descending
                        return 1;
                    }
                }
                else
                {
                    if (sort == cPerformanceHistory.SortType.ASC)
                    {
                        return 1;
                    }
                    else if (sort == cPerformanceHistory.SortType.DESC)
                    {
                        return -1;
                    }
                }

                // This is reached only when sort is neither ASC nor DESC.
                return 0;
            }

            // comparer for when the property is a date.
            private int CompareDate(cPerformanceHistory x, cPerformanceHistory y, cPerformanceHistory.SortColumns column, cPerformanceHistory.SortType sort)
            {
                DateTime xValue;
                DateTime yValue;

                // DateTime comparison includes the time of day, so two rows on the same day at
                // different times are not a tie.
                xValue = Convert.ToDateTime(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                yValue = Convert.ToDateTime(y.GetType().GetProperty(column.ToString()).GetValue(y, null));

                //--------------------------------
                // Compare with the second sort column
                //--------------------------------
                if (xValue == yValue)
                {
                    // Same tie rule as CompareInteger: the secondary column decides, unless it is
                    // CalendarDate itself.
                    return column == this.lSecondarySort ? 0 : this.Compare(x, y, this.lSecondarySort, sort);
                }

                //--------------------------------
                // Return based on requested sort
                // order being ascending or desending
                //--------------------------------
                if (xValue < yValue)
                {
                    if (sort == cPerformanceHistory.SortType.ASC)
                    {
                        // ascending
                        return -1;
                    }
                    else if (sort == cPerformanceHistory.SortType.DESC)
                    {
                        // descending
                        return 1;
                    }
                }
                else
                {
                    if (sort == cPerformanceHistory.SortType.ASC)
                    {
                        return 1;
                    }
                    else if (sort == cPerformanceHistory.SortType.DESC)
                    {
                        return -1;
                    }
                }

                return 0;
            }
        }

        #region Properties

        /// <summary>Gets/Sets value for the TaskID field in the database. Allows nulls.</summary>
        [DALColumn("task_id")]
        [DataMember]
        public int TaskID { get; set; }

        /// <summary>Gets/Sets value for the TaskName field in the database. Allows nulls.</summary>
        /// <returns>String</returns>
        [DALColumn("task_name")]
        [DALColumn("short_description")]
        [DataMember]
        public String TaskName { get; set; }

        /// <summary>
        /// SortColumns has no RangeID member, so HistoryComparer cannot sort on it.
        /// </summary>
        [DataMember]
        [DALColumn("perf_category_id")]
        public int RangeID { get; set; }

        /// <summary>
        /// Range and TaskName are the string columns that HistoryComparer reads by name, so
        /// renaming either property breaks sorting on it at run time.
        /// </summary>
        [DALColumn("perf_category_desc")]
        [DALColumn("greater_then_description")]
        [DALColumn("short_description")]
        [DataMember]
        public String Range { get; set; }

        /// <summary>Gets/Sets value for the ViewCount field in the database. Allows nulls.</summary>
        /// <returns>Int</returns>
        [DALColumn("task_count")]
        [DALColumn("greater_than_count")]
        [DataMember]
        public Int32 ViewCount { get; set; }

        /// <summary>Gets/Sets value for the Hours field in the database. Allows nulls.</summary>
        /// <returns>Int</returns>
        [DALColumn("calendar_hour")]
        [DataMember]
        public Int32 CalendarHour { get; set; }

        /// <summary>Gets/Sets value for the Date field in the database. Allows nulls.</summary>
        /// <returns>Date</returns>
        [DALColumn("calendar_date")]
        [DataMember]
        public DateTime CalendarDate { get; set; }
        #endregion

        #region Methods
        #region BL static methods
        public static List<cPerformanceHistory> PerformanceHistoryGet(Int32 SchoolID, DateTime StartDate, DateTime EndDate, Int32 TaskID, int RangeID, Int32 viewer)
        {
            // The provider takes TaskID and RangeID before the dates, the reverse of this method's
            // parameter order, so keep the mapping aligned when editing.
            return cCBO.FillList<cPerformanceHistory>(DbProviderFactory.GetDbProvider(SchoolID).PerformanceHistoryGet(TaskID, RangeID, StartDate, EndDate, viewer));
        }

        public static List<cPerformanceHistory> TasksGet(Int32 SchoolID, DateTime StartDate, DateTime EndDate, Int32 viewer)
        {
            // Only the two dates reach the provider query; SchoolID just selects the provider.
            return cCBO.FillList<cPerformanceHistory>(DbProviderFactory.GetDbProvider(SchoolID).PerformanceHistoryTasksGet(StartDate, EndDate));
        }

        public static List<cPerformanceHistory> RangesGet(Int32 SchoolID, DateTime StartDate, DateTime EndDate, Int32 TaskID, Int32 viewer)
        {
            // Passes TaskID and then the dates to the provider query; SchoolID selects which
            // provider is used.
            return cCBO.FillList<cPerformanceHistory>(DbProviderFactory.GetDbProvider(SchoolID).PerformanceHistoryRangesGet(TaskID, StartDate, EndDate));
        }

        public static List<cPerformanceHistory> PerformanceTimeHistoryGet(Int32 SchoolID, DateTime StartDate, DateTime EndDate, Int32 TaskID, Int32 viewer)
        {
            // Same argument mapping as PerformanceHistoryGet without RangeID: TaskID first, then
            // the dates, then viewer.
            return cCBO.FillList<cPerformanceHistory>(DbProviderFactory.GetDbProvider(SchoolID).PerformanceTimeHistoryGet(TaskID, StartDate, EndDate, viewer));
        }
        #endregion

        #endregion
    }
}
