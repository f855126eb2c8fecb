/*
 * Carries the grade columns set up for a grade plan and section, such as name, required flag, sort
 * order, editor, translation and review settings. These are loaded through the grading data
 * provider chosen for the school.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nGrading;
using System.Runtime.Serialization.Json;



namespace sellaRel.nGrading
{
    public class GradingGrade : BaseObj
    {
        [DALColumn("column_id")]
        public int ColumnId { get; set; }
        [DALColumn("column_name")]
        public string ColumnName { get; set; }
        [DALColumn("column_ident")]
        public string ColumnIdent { get; set; }
        [DALColumn("required")]
        public bool Required { get; set; }
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }
        [DALColumn("editor")]
        public int Editor { get; set; }
        [DALColumn("translate_id")]
        public int TranslateId { get; set; }
        [DALColumn("input_translate_score")]
        public bool InputTranslateScore { get; set; }
        [DALColumn("use_review")]
        public bool UseReview { get; set; }
        [DALColumn("duration_id")]
        public int DurationId { get; set; }
        [DALColumn("grade_plan_group_id")]
        public int GradePlanGroupId { get; set; }
        [DALColumn("course_type")]
        public int CourseType { get; set; }
        [DALColumn("lead_section_id")]
        public int LeadSectionId { get; set; }


        /// <summary>
        /// schoolId only selects the provider; just GradePlanId and SectionId are passed to the
        /// query. cCBO.FillList builds the returned list from the provider's result.
        /// </summary>
        public static List<GradingGrade> GradingRecordStandardGrade(int schoolId, int GradePlanId, int SectionId)
        {
            return cCBO.FillList<GradingGrade>(((IDbDataProviderForGrading)quateBex.DbProviderFactory.GetDbProvider(schoolId)).GradingRecordStandardGrade(GradePlanId, SectionId));
        }


    }
}
