/*
 * Holds one student's payment plan standing for a school year and loads it through the school's
 * database provider. The single-record getter has the provider fill a new instance in place. It
 * treats a missing or non-positive Id as not found. The list method turns the provider's rows into
 * instances through cCBO.FillList. The remaining balance is not stored; it is computed on each
 * read from the plan amount and the amount paid.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum.cEnum;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nFinancials;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class StudentPaymentPlanSummary : IStudentPaymentPlanSummary
    {
        #region Views/Procs
        //dbo.proc_financials_student_payment_plan_summary_get
        #endregion

        // --> STUDENT PAYMENT PLAN SUMMARY
        [DataMember]
        [DALColumn("id")]
        public int? Id { get; set; }
        [DataMember]
        public int? UserId { get; set; }
        private string _user_name;
        [DataMember]
        public string UserName
        {
            get { return _user_name; }
            set { this._user_name = nTools.StringUtility.ScrubText(value); }
        }
        [DataMember]
        [DALColumn("school_year_id")]
        public int? SchoolYearId { get; set; }
        private string _school_year;
        [DALColumn("school_year")]
        [DataMember]
        public string SchoolYear
        {
            get { return _school_year; }
            set { this._school_year = nTools.StringUtility.ScrubText(value); }
        }
        private string _payment_plan;
        [DataMember]
        [DALColumn("payment_plan")]
        public string PaymentPlan
        {
            get { return _payment_plan; }
            set { this._payment_plan = nTools.StringUtility.ScrubText(value); }
        }
        [DataMember]
        public decimal? PlanAmount { get; set; }
        [DataMember]
        public decimal? AmountPaid { get; set; }
        [DataMember]
        public decimal? PlanBalance { get { return PlanAmount == null || AmountPaid == null ? null : (decimal?)PlanAmount.Value - AmountPaid.Value; } private set { } }
        [DataMember]
        public decimal? NextPaymentAmount { get; set; }
        [DataMember]
        public DateTime? NextPaymentDate { get; set; }
        [DataMember]
        public int? DaysPastDue { get; set; }
        // STUDENT PAYMENT PLAN SUMMARY <--

        public static StudentPaymentPlanSummary StudentPaymentPlanSummaryGet(int schoolId, int id, int loggedInUserId)
        {
            var result = new StudentPaymentPlanSummary();
            var cnnDB = DbProviderFactory.GetDbProvider(schoolId);
            cnnDB.StudentPaymentPlanSummaryGet(loggedInUserId, id, result);
            // The provider writes into result rather than returning a new object. An Id that is
            // still null, or zero or below, means no row was loaded, so the method returns null
            // rather than an empty summary.
            return result.Id == null || result.Id <= 0 ? null : result;
        }

        public static List<StudentPaymentPlanSummary> StudentPaymentPlanList(int schoolId, int studentId, int loggedInUserId)
        {
            var cnnDB = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<StudentPaymentPlanSummary>(cnnDB.StudentPaymentPlanList(loggedInUserId, studentId));
        }
    }
}
