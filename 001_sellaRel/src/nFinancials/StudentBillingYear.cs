/*
 * Holds one school year's calendar and billing dates, plus the student's grade for that year,
 * filled from provider rows by DALColumn name. StudentBillingYearList returns one entry per row
 * for the given student.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class StudentBillingYear
    {
        private string _gradeLevel;

        [DataMember]
        [DALColumn("school_year_id")]
        public int SchoolYearId { get; set; }

        [DataMember]
        [DALColumn("school_year_label")]
        public string SchoolYear { get; set; }

        [DataMember]
        [DALColumn("begin_school_year")]
        public DateTime BeginSchoolYear { get; set; }

        [DataMember]
        [DALColumn("end_school_year")]
        public DateTime EndSchoolYear { get; set; }

        [DataMember]
        [DALColumn("begin_billing_year")]
        public DateTime? BeginBillingYear { get; set; }
        /// <summary>
        /// Serializers that follow the ShouldSerialize naming pattern omit the billing begin and
        /// end dates when they have no value.
        /// </summary>
        public bool ShouldSerializeBeginBillingYear()
        {
            return BeginBillingYear.HasValue;
        }

        [DataMember]
        [DALColumn("end_billing_year")]
        public DateTime? EndBillingYear { get; set; }
        public bool ShouldSerializeEndBillingYear()
        {
            return EndBillingYear.HasValue;
        }

        [DataMember]
        [DALColumn("grade_id")]
        public int? GradeId { get; set; }

        [DataMember]
        [DALColumn("grade_level")]
        public string GradeLevel
        {
            get
            {
                return _gradeLevel;
            }
            set
            {
                // The value is scrubbed on every assignment, so the getter always returns the
                // ScrubText result rather than the raw text.
                _gradeLevel = sellaRel.nTools.StringUtility.ScrubText(value);
            }
        }

        public static List<StudentBillingYear> StudentBillingYearList(int schoolId, int studentId, int loggedInUserId)
        {
            return cCBO.FillList<StudentBillingYear>(((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).StudentBillingYearList(loggedInUserId, studentId));
        }
    }
}
