/*
 * Describes one grading column of a grade plan for a section, with its display, requirement,
 * ordering, translation and review settings taken from the DALColumn-named columns.
 * GradingRecordStandardGrade asks the grading provider for one grade plan and section, and
 * cCBO.FillList builds one object per returned row.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nGrading
{
    /// <summary>
    /// Properties are read-only in use here: nothing in this class writes them, they are filled
    /// from the provider's rows.
    /// </summary>
    [DataContract]
    public class GradingGrade : BaseObj
    {
        [DataMember]
        [DALColumn("column_id")]
        public int ColumnId { get; set; }

        [DataMember]
        [DALColumn("column_name")]
        public string ColumnName { get; set; }

        [DALColumn("column_ident")]
        [DataMember]
        public string ColumnIdent { get; set; }

        [DALColumn("required")]
        [DataMember]
        public bool Required { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }

        [DataMember]
        [DALColumn("editor")]
        public int Editor { get; set; }

        [DALColumn("translate_id")]
        [DataMember]
        public int TranslateId { get; set; }

        [DataMember]
        [DALColumn("input_translate_score")]
        public bool InputTranslateScore { get; set; }

        [DALColumn("use_review")]
        [DataMember]
        public bool UseReview { get; set; }

        [DataMember]
        [DALColumn("duration_id")]
        public int DurationId { get; set; }

        [DALColumn("grade_plan_group_id")]
        [DataMember]
        public int GradePlanGroupId { get; set; }

        [DALColumn("course_type")]
        [DataMember]
        public int CourseType { get; set; }

        [DataMember]
        [DALColumn("lead_section_id")]
        public int LeadSectionId { get; set; }

        /// <summary>
        /// GradePlanId and SectionId go straight to the provider unchecked. schoolId only selects
        /// which provider answers.
        /// </summary>
        public static List<GradingGrade> GradingRecordStandardGrade(int schoolId, int GradePlanId, int SectionId)
        {
            return cCBO.FillList<GradingGrade>(((IDbDataProviderForGrading)DbProviderFactory.GetDbProvider(schoolId)).GradingRecordStandardGrade(GradePlanId, SectionId));
        }
    }
}
