/*
 * Maps notification history rows for a school and date range and orders them in memory by a chosen
 * column. The three static getters each resolve the school's data provider, run one query and map
 * the rows with cCBO; they differ only in the query and its filters. HistoryComparer then sorts
 * such a list. It reads the property named by the SortColumns value through reflection and
 * compares the values as integers or as strings, depending on the column.
 */
using System;
using System.Collections.Generic;
using quateBex.nDalInterfaces;
using System.Data;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nNotification
{
    [DataContract]
    public class cNotificationHistory : BaseObj
    {
        [DataMember]
        [DALColumn("category_id")]
        public Int32 CategoryID { get; set; }
        [DataMember]
        [DALColumn("notif_type_id")]
        public Int32 TypeID { get; set; }
        [DataMember]
        [DALColumn("category_name")]
        public String Category { get; set; }
        [DataMember]
        [DALColumn("action_id")]
        public Int32 ActionID { get; set; }
        [DataMember]
        [DALColumn("notif_action")]
        public String Action { get; set; }
        [DataMember]
        [DALColumn("notif_type")]
        public String Type { get; set; }
        [DataMember]
        [DALColumn("message_count")]
        [DALColumn("total_msg_count")]
        public Int32 TotalMessages { get; set; }
        [DataMember]
        [DALColumn("text_msg_count")]
        public Int32 TextMessages { get; set; }
        [DataMember]
        [DALColumn("email_msg_count")]
        public Int32 EmailMessages { get; set; }
        [DataMember]
        [DALColumn("send_date")]
        public DateTime LogDate { get; set; }
        [DataMember]
        [DALColumn("calendar_date")]
        public DateTime CalendarDate { get; set; }
        [DataMember]
        public String FirstName { get; set; }
        [DataMember]
        public String LastName { get; set; }
        [DataMember]
        [DALColumn("to_address")]
        public String Address { get; set; }

        public enum NotificationTypes
        {
            Administration = 1,
            Confirmation = 2,
            DataPush = 3,
            Email = 4,
            MyNotifications = 5
        }

        /// <summary>
        /// Member names must match property names of this class exactly, because HistoryComparer
        /// looks properties up by column.ToString(). Action, Category and Type are string
        /// properties; the rest are integers.
        /// </summary>
        public enum SortColumns
        {
            Action = 1,
            Category = 2,
            Type = 3,
            TextMessages = 4,
            EmailMessages = 5,
            TotalMessages=6,
        }

        //ASC DESC Sorting type
        public enum SortType
        {
            ASC = 0,
            DESC = 1,
        }

        /// <summary>
        /// Implements IComparer so that a list of history rows can be sorted with it. The column
        /// and direction are fixed at construction, and the public Compare passes them to the
        /// private overload.
        /// </summary>
        public class HistoryComparer : IComparer<cNotificationHistory>
        {
            private SortType lSort;
            private SortColumns lProperty;
            
            public HistoryComparer(SortColumns sortColumn, SortType sort)
            {
                lSort = sort;
                lProperty = sortColumn;
            }
            public int Compare(cNotificationHistory x, cNotificationHistory y)
            {
                return Compare(x, y, lProperty, lSort);
            }
            /// <summary>
            /// Count columns go to CompareInteger, and every other column is compared as text
            /// through String.CompareTo, which follows the current culture. For example, Action
            /// "Email" against "Alert" compares greater, so ASC returns 1 and DESC returns -1,
            /// which puts Email first when descending.
            /// </summary>
            private int Compare(cNotificationHistory x, cNotificationHistory y, SortColumns column, SortType sort)
            {
            
                switch (column)
                {
                    case SortColumns.TextMessages:
                    case SortColumns.EmailMessages:
                    case SortColumns.TotalMessages:
                        return CompareInteger(x, y, column, sort);
                    default:
                            string xValue = Convert.ToString(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                            string yValue = Convert.ToString(y.GetType().GetProperty(column.ToString()).GetValue(y, null));
                        if (xValue == yValue)
                        {
                            return 0;
                        }
                        if (xValue.CompareTo(yValue) < 0)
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
                        break;
                }
                // Reached only when sort is neither ASC nor DESC, in which case every pair counts
                // as equal.
                return 0;
            }
            /// <summary>
            /// Counts are compared as numbers so that 10 sorts after 3; compared as text, "10"
            /// would come before "3". For example, TextMessages 3 against 10 with ASC returns -1.
            /// </summary>
            private int CompareInteger(cNotificationHistory x, cNotificationHistory y, SortColumns column, SortType sort)
            {
                Int32 xValue = Convert.ToInt32(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                Int32 yValue = Convert.ToInt32(y.GetType().GetProperty(column.ToString()).GetValue(y, null));
                    if (xValue == yValue)
                    {
                        return 0;
                    }
                    if (xValue < yValue)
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
                // Reached only for a sort value outside ASC and DESC.
                return 0;
            }



        }

        /// <summary>
        /// Returns the summary rows for the date range. The category, type and viewer filters go to
        /// the provider unchanged.
        /// </summary>
        public static List<cNotificationHistory> NotificationHistoryGet(Int32 SchoolID, DateTime StartDate, DateTime EndDate, Int32 CategoryID, Int32 TypeID, Int32 viewer)
        {
            IDbDataProviderForNotification db = (IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID);
            List<cNotificationHistory> list = cCBO.FillList<cNotificationHistory>(db.NotificationHistoryGet(StartDate, EndDate, CategoryID, TypeID, viewer));
            return list;
        }

        /// <summary>
        /// Uses the same filters as NotificationHistoryGet but calls the provider's graph query, so
        /// this class also holds the chart rows.
        /// </summary>
        public static List<cNotificationHistory> NotificationHistoryGraphGet(Int32 SchoolID, DateTime StartDate, DateTime EndDate, Int32 CategoryID, Int32 TypeID, Int32 viewer)
        {
            IDbDataProviderForNotification db = (IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID);
            List<cNotificationHistory> list = cCBO.FillList<cNotificationHistory>(db.NotificationHistoryGraphGet(StartDate, EndDate, CategoryID, TypeID, viewer));
            return list;
        }

        /// <summary>
        /// Adds MessageTypeID and ActionID to the filters of NotificationHistoryGet and passes all
        /// of them to the provider's details query.
        /// </summary>
        public static List<cNotificationHistory> NotificationHistoryDetailGet(Int32 SchoolID, DateTime StartDate, DateTime EndDate, Int32 CategoryID, Int32 TypeID, Int32 MessageTypeID, Int32 ActionID, Int32 viewer)
        {
            IDbDataProviderForNotification db = (IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID);
            List<cNotificationHistory> list = cCBO.FillList<cNotificationHistory>(db.NotificationHistoryDetailsGet(StartDate, EndDate, CategoryID, TypeID, MessageTypeID, ActionID, viewer));
            return list;
        }
    }
}
