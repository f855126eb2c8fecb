/*
 * Carries one student's grade in one grading column, together with the column's rules, the review
 * state and the student's most recent form, as rows loaded from the grading provider.
 * GradingRecordStandardStudent fetches all rows for a section and grade plan as seen by the
 * logged-in user. The form date is kept in a backing field so a second serialized property can
 * present it as text.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nGrading
{
    [DataContract]
    public class GradingStudentGrade : BaseObj
    {
        [DALColumn("student_user_id")]
        [DataMember]
        public int StudentUserId { get; set; }

        [DALColumn("student_name")]
        [DataMember]
        public string StudentName { get; set; }

        [DataMember]
        [DALColumn("grade_plan")]
        public string GradePlan { get; set; }

        [DataMember]
        [DALColumn("grade_id")]
        public int GradeId { get; set; }

        [DALColumn("column_name")]
        [DataMember]
        public string ColumnName { get; set; }

        [DataMember]
        [DALColumn("column_ident")]
        public string ColumnIdent { get; set; }

        [DataMember]
        [DALColumn("input_translate_score")]
        public bool InputTranslateScore { get; set; }

        [DataMember]
        [DALColumn("required")]
        public bool Required { get; set; }

        [DataMember]
        [DALColumn("translate_id")]
        public int TranslateId { get; set; }

        /// <summary>
        /// Score here is a string, unlike the decimal Score on GradingSave, so the text the
        /// provider returns is kept as is.
        /// </summary>
        [DataMember]
        [DALColumn("score")]
        public string Score { get; set; }

        [DataMember]
        [DALColumn("grade_label")]
        public string GradeLabel { get; set; }

        [DALColumn("grade")]
        [DataMember]
        public string Grade { get; set; }

        [DataMember]
        [DALColumn("incomplete")]
        public bool Incomplete { get; set; }

        [DataMember]
        [DALColumn("editor")]
        public int Editor { get; set; }

        [DataMember]
        [DALColumn("comment")]
        public string Comment { get; set; }

        [DataMember]
        [DALColumn("use_review")]
        public bool UseReview { get; set; }

        [DataMember]
        [DALColumn("review_status")]
        public int ReviewStatus { get; set; }

        [DataMember]
        [DALColumn("student_id_with_form")]
        public int StudentIdWithForm { get; set; }

        /// <summary>
        /// Uses an explicit backing field because MostRecentFormDateString reads that field
        /// directly.
        /// </summary>
        [DataMember]
        [DALColumn("most_recent_form_date")]
        public DateTime MostRecentFormDate
        {

            get { return _mostRecentFormDate; }
            set { _mostRecentFormDate = value; }
        }
        private DateTime _mostRecentFormDate;

        [DataMember]
        public string MostRecentFormDateString
        {
            // Each read reformats the date with ToShortDateString in the current culture and
            // stores the result, so a value given to the setter lasts only until the next read. An
            // unset date is DateTime.MinValue, which shows as 1/1/0001 under en-US.
            get { return _mostRecentFormstring = _mostRecentFormDate.ToShortDateString(); }
            set { _mostRecentFormstring = value; }
        }

        /// <summary>
        /// The field is only ever assigned, never read. The attribute silences the analyzer's
        /// unused-field warning.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _mostRecentFormstring;

        [DataMember]
        [DALColumn("num_forms")]
        public int NumForms { get; set; }

        [DALColumn("form_instance_id")]
        [DataMember]
        public int FormInstanceId { get; set; }

        [DALColumn("thumb_filename")]
        [DataMember]
        public string ThumbFilename { get; set; }

        [DataMember]
        [DALColumn("form_name")]
        public string FormName { get; set; }

        /// <summary>
        /// loggedInUserId is sent to the provider with the section and grade plan, and rows come
        /// back as one GradingStudentGrade each.
        /// </summary>
        public static List<GradingStudentGrade> GradingRecordStandardStudent(int schoolId, int sectionId, int gradePlanId, int loggedInUserId)
        {
            return cCBO.FillList<GradingStudentGrade>(((IDbDataProviderForGrading)DbProviderFactory.GetDbProvider(schoolId)).GradingRecordStandardStudent(sectionId, gradePlanId, loggedInUserId));
        }
    }
}
