/*
 * Holds read-only deposit views: a summary of one saved enrollment deposit with its responsibility
 * rows, and a school year's deposit settings with their amount rows. Each static getter creates an
 * empty object, passes it to the provider call, and reads the rows from the returned reader into a
 * list. Both getters return null unless the object ends up with a positive Id, which these methods
 * never set themselves.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum;
using clEnum.cEnum;
using sellaRel.nTools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nFinancials
{
    public class EnrollmentDepositSummary : IEnrollmentDepositSummary
    {
        public int Id { get; set; }
        public int StudentId { get; set; }
        public string StudentName { get; set; }
        public int PayerId { get; set; }
        public string PayerName { get; set; }
        public DateTime Date { get; set; }
        public PaymentPayType PayType { get; set; }
        public decimal Amount { get; set; }
        public TransactionPostStatus PostStatus { get; set; }
        public DateTime? PostDate { get; set; }
        public bool InUse { get; set; }
        public int? FinancialDepositId { get; set; }
        public int? FinancialDepositNumber { get; set; }

        public List<TransactionResponsibility> Responsibility { get; set; }

        public static EnrollmentDepositSummary EnrollmentDepositSummaryGet(int schoolId, int id, int loggedInUserId)
        {
            EnrollmentDepositSummary eds = new EnrollmentDepositSummary();
            // The summary object goes into the provider call along with the id. Only the
            // responsibility rows are read from the returned reader.
            eds.Responsibility = DbProviderFactory.GetDbProvider(schoolId).EnrollmentDepositSummaryGet(loggedInUserId, id, eds).FillList<TransactionResponsibility>();
            // A non-positive Id means no deposit matched, so the caller receives null.
            return (eds.Id > 0) ? eds : null;
        }
    }

    [DataContract]
    public class SchoolYearEnrollmentDepositSummary : ISchoolYearEnrollmentDepositSummary
    {
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public EnrollmentDepositAmountMethod AmountMethod { get; set; }

        [DataMember]
        public List<SchoolYearEnrollmentDepositSummaryAmount> Amounts = null;

        /// <summary>
        /// Multiplier holds the fraction and is not a data member, so only Percentage crosses the
        /// serialization boundary.
        /// </summary>
        public decimal? Multiplier { get; set; }
        [DataMember]
        public decimal? Percentage
        {
            get
            {
                // Percentage is Multiplier scaled by 100. A multiplier of 0.25 reads as 25, and a
                // null multiplier reads as null.
                Decimal? value = Multiplier != null ? Multiplier * 100 : (Decimal?)null;
                return value;
            }
            set
            {
                // Setting Percentage divides by 100 and stores the result in Multiplier, so 10 is
                // stored as 0.1 and null is stored as null.
                Decimal? convertedValue = value != null ? value / 100 : (Decimal?)null;
                Multiplier = convertedValue;
            }
        }

        [DataMember]
        public EnrollmentDepositFinancialAidMethod FinancialAidMethod { get; set; }

        [DataMember]
        public EnrollmentDepositFacultyMethod FacultyMethod { get; set; }
        
        public static SchoolYearEnrollmentDepositSummary SchoolYearEnrollmentDepositSummaryGet(int schoolId, int schoolYearId, int loggedInUserId)
        {
            SchoolYearEnrollmentDepositSummary syeds = new SchoolYearEnrollmentDepositSummary();

            // The settings object goes into the provider call. The rows the reader returns become
            // the Amounts list, which is assigned even when there are no rows.
            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).SchoolYearEnrollmentDepositSummaryGet(loggedInUserId, schoolYearId, syeds))
            {
                syeds.Amounts = reader.FillList<SchoolYearEnrollmentDepositSummaryAmount>();
            }

            // Id is nullable here, so both the null check and the positive check are needed before
            // the summary is returned.
            return (syeds.Id != null && syeds.Id > 0) ? syeds : null;
        }

        [DataContract]
        public class SchoolYearEnrollmentDepositSummaryAmount
        {
            [DataMember]
            [DALColumn("id")]
            public int? Id { get; set; }

            /// <summary>
            /// Setting Description passes the value through ScrubText, so the stored text can
            /// differ from the column value.
            /// </summary>
            private string _description;
            [DataMember]
            [DALColumn("description")]
            public string Description 
            {
                get { return this._description; }
                set { this._description = StringUtility.ScrubText(value); }
            }

            /// <summary>
            /// This field is filled from the student_status_code column but has no DataMember
            /// attribute, so it is not serialized with the row.
            /// </summary>
            [DALColumn("student_status_code")]
            public EnrollmentDepositStudentStatus? StudentStatus { get; set; }

            [DataMember]
            [DALColumn("start_date")]
            public DateTime? StartDate { get; set; }

            [DataMember]
            [DALColumn("end_date")]
            public DateTime? EndDate { get; set; }

            [DataMember]
            [DALColumn("amount")]
            public decimal? Amount { get; set; }

            [DataMember]
            [DALColumn("amount_when_aid_requested")]
            public decimal? AmountWhenAidRequested { get; set; }

            [DataMember]
            [DALColumn("amount_when_aid_awarded")]
            public decimal? AmountWhenAidAwarded { get; set; }

            [DataMember]
            [DALColumn("amount_when_faculty")]
            public decimal? AmountWhenFaculty { get; set; }
        }
    }
}
