/*
 * Holds notification history rows mapped from database columns and loads them in three shapes
 * (summary, graph and detail) from the school's provider, using the same date range, category,
 * type and viewer filters. HistoryComparer sorts these rows by a chosen column and direction. It
 * finds the property to compare by turning the SortColumns value into its name and reading that
 * property by reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;

namespace sellaRel.nNotification
{
    public class cNotificationHistory : BaseObj
    {
        private int _CategoryID;
        private int _TypeID;
        private string _Category;
        private int _ActionID;
        private string _Action;
        private string _Type;
        private int _TotalMessages;
        private int _TextMessages;
        private int _EmailMessages;
        private DateTime _LogDate;
        private DateTime _CalendarDate;
        private string _FirstName;
        private string _LastName;
        private string _Address;

        public enum NotificationTypes
        {
            Administration = 1,
            Confirmation = 2,
            DataPush = 3,
            Email = 4,
            MyNotifications = 5
        }

       
        /// <summary>
        /// Each name must match a property of this class exactly, because HistoryComparer looks the
        /// property up with column.ToString(); renaming either side breaks sorting on that column.
        /// </summary>
        public enum SortColumns { Action = 1, Category = 2, Type = 3, TextMessages = 4, EmailMessages = 5, TotalMessages = 6, }
        public enum SortType { ASC, DESC };

        [DALColumn("category_id")]
        public int CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }
        [DALColumn("notif_type_id")]
        public int TypeID
        {
            get { return _TypeID; }
            set { _TypeID = value; }
        }

        [DALColumn("category_name")]
        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }
        [DALColumn("action_id")]
        public int ActionID
        {
            get { return _ActionID; }
            set { _ActionID = value; }
        }
        [DALColumn("notif_action")]
        public string Action
        {
            get { return _Action; }
            set { _Action = value; }
        }
        [DALColumn("notif_type")]
        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        /// <summary>
        /// Mapped under two column names, total_msg_count and message_count, so the same property
        /// is declared for result sets that name the count either way.
        /// </summary>
        [DALColumn("total_msg_count")]
        [DALColumn("message_count")]
        public int TotalMessages
        {
            get { return _TotalMessages; }
            set { _TotalMessages = value; }
        }
        [DALColumn("text_msg_count")]
        public int TextMessages
        {
            get { return _TextMessages; }
            set { _TextMessages = value; }
        }
        [DALColumn("email_msg_count")]
        public int EmailMessages
        {
            get { return _EmailMessages; }
            set { _EmailMessages = value; }
        }
        [DALColumn("send_date")]
        public DateTime LogDate
        {
            get { return _LogDate; }
            set { _LogDate = value; }
        }
        [DALColumn("calendar_date")]
        public DateTime CalendarDate
        {
            get { return _CalendarDate; }
            set { _CalendarDate = value; }
        }
        /// <summary>
        /// FirstName and LastName carry no DALColumn, so the row mapping shown here does not fill
        /// them.
        /// </summary>
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }
        [DALColumn("to_address")]
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        /// <summary>
        /// SchoolID only selects the provider; the dates, category, type and viewer are passed
        /// through unchanged.
        /// </summary>
        public static List<cNotificationHistory> NotificationHistoryGet(int SchoolID, DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int viewer)
        {

            List<cNotificationHistory> hist = cCBO.FillList<cNotificationHistory>(DbProviderFactory.GetDbProvider(SchoolID).NotificationHistoryGet(StartDate, EndDate, CategoryID, TypeID, viewer));
            return hist;
        }

        /// <summary>
        /// Same filters as NotificationHistoryGet, but the provider's graph query is called
        /// instead.
        /// </summary>
        public static List<cNotificationHistory> NotificationHistoryGraphGet(int SchoolID, DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int viewer)
        {
            List<cNotificationHistory> hist = cCBO.FillList<cNotificationHistory>(DbProviderFactory.GetDbProvider(SchoolID).NotificationHistoryGraphGet(StartDate, EndDate, CategoryID, TypeID, viewer));
            return hist;
        }

        /// <summary>
        /// Adds MessageTypeID and ActionID to the common filters to narrow the results to detail
        /// rows.
        /// </summary>
        public static List<cNotificationHistory> NotificationHistoryDetailGet(int SchoolID, DateTime StartDate, DateTime EndDate, int CategoryID, int TypeID, int MessageTypeID, int ActionID, int viewer)
        {
            List<cNotificationHistory> hist = cCBO.FillList<cNotificationHistory>(
                DbProviderFactory.GetDbProvider(SchoolID).NotificationHistoryDetailsGet(
                StartDate, EndDate, CategoryID, TypeID, MessageTypeID, ActionID, viewer));
            return hist;
        }

        /// <summary>
        /// Stores a column and a direction at construction so it can be passed to a List sort as an
        /// IComparer.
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
            /// The three message counts are compared as integers. Every other column is compared as
            /// a string, so numeric values in text columns sort as text.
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
                        // GetProperty returns null when no property has that name, and the
                        // GetValue call then throws; Convert.ToString turns a null value into an
                        // empty string.
                        string xProp = Convert.ToString(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                        string yProp = Convert.ToString(y.GetType().GetProperty(column.ToString()).GetValue(y, null));

                        // Example: Action "Add" against "Send" gives CompareTo below zero, so ASC
                        // returns -1 and DESC returns 1; equal strings return 0 in either
                        // direction.
                        if (xProp == yProp)
                            return 0;
                        else if (xProp.CompareTo(yProp) < 0)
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
                        // Reached only when sort is neither ASC nor DESC.
                        return 0;
                }
            }

            /// <summary>
            /// Compares with &lt; and == rather than subtracting, so large counts cannot overflow;
            /// TextMessages 3 against 5 returns -1 for ASC and 1 for DESC.
            /// </summary>
            private int CompareInteger(cNotificationHistory x, cNotificationHistory y, SortColumns column, SortType sort)
            {
                int xProp = Convert.ToInt32(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                int yProp = Convert.ToInt32(y.GetType().GetProperty(column.ToString()).GetValue(y, null));

                if (xProp == yProp)
                    return 0;
                else if (xProp < yProp)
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
                // As in the string case, only a direction outside ASC and DESC reaches this
                // return.
                return 0;
            }



        }
    }
}
