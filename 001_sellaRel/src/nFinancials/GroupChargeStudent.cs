/*
 * Lists students by id and name from the school's database provider, each list mapped through
 * cCBO.FillList. The lists cover students on a payment plan or in a grade level for a school year.
 * They also cover students who already have a given billing item charge within a date window, and
 * those returned by the charge-modified query. ExistingChargeUserList first turns a relative date
 * choice into concrete from and to dates before it queries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using sellaRel.nFilterableView;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class GroupChargeStudent
    {
        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [DataMember]
        [DALColumn("firstname")]
        public string FirstName { get; set; }

        [DataMember]
        [DALColumn("lastname")]
        public string LastName { get; set; }

        public static List<GroupChargeStudent> PaymentPlanStudentList(int schoolId, int paymentPlanHeaderId, int schoolYearId, int loggedInUserId)
        {
            var results = DbProviderFactory.GetDbProvider(schoolId).PaymentPlanStudentList(paymentPlanHeaderId, schoolYearId);

            return cCBO.FillList<GroupChargeStudent>(results);
        }

        public static List<GroupChargeStudent> GradeLevelStudentsList(int schoolId, int gradeId, int schoolYearId, int loggedInUserId)
        {
            var results = DbProviderFactory.GetDbProvider(schoolId).GradeLevelStudentList(gradeId, schoolYearId);

            return cCBO.FillList<GroupChargeStudent>(results);
        }

        public static List<GroupChargeStudent> ExistingChargeUserList(int schoolId, int billingItemHeaderId, DateSearchTypes dateType, int numberOfDays, DateTime? fromDate, DateTime? toDate, int loggedInUserId)
        {
            // Only the three relative choices compute dates here. ThisPeriod, LastPeriod and Range
            // pass the caller's fromDate and toDate through unchanged, and the numeric dateType is
            // sent to the provider as well.
            switch (dateType)
            {
                case DateSearchTypes.ThisMonth:
                    fromDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    // Spans the 1st through the last day of the current month, for example the 1st
                    // to the 30th in a 30-day month; both values fall at midnight.
                    toDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month));
                    break;
                case DateSearchTypes.LastMonth:
                    var lastMonthYear = FilterableViewCommon.GetLastMonthYear(DateTime.Today);
                    var lastMonth = FilterableViewCommon.GetLastMonth(DateTime.Today);

                    fromDate = new DateTime(lastMonthYear, lastMonth, 1);
                    toDate = new DateTime(lastMonthYear, lastMonth, DateTime.DaysInMonth(lastMonthYear, lastMonth));
                    break;
                case DateSearchTypes.LastNumberOfDays:
                    // Today counts as one of the days: numberOfDays 7 gives six days ago through
                    // today, while numberOfDays 0 puts fromDate one day after toDate.
                    fromDate = DateTime.Today.AddDays(-numberOfDays + 1);
                    toDate = DateTime.Today;
                    break;
            }

            var results = DbProviderFactory.GetDbProvider(schoolId).ExistingChargeUserList(billingItemHeaderId, (Int32)dateType, fromDate, toDate);

            return cCBO.FillList<GroupChargeStudent>(results);
        }

        public static List<GroupChargeStudent> ChargeModifiedUsers(int schoolId, int loggedInUserId)
        {
            var results = DbProviderFactory.GetDbProvider(schoolId).ChargeModifiedUsers();

            return cCBO.FillList<GroupChargeStudent>(results);
        }

        public enum DateSearchTypes
        {
            LastNumberOfDays = 1,
            ThisMonth = 2,
            LastMonth = 3,
            ThisPeriod = 4,
            LastPeriod = 5,
            Range = 6
        }
    }
}
