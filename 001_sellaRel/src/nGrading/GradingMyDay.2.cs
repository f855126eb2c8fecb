/*
 * Reads grade plan rows for a user, with an optional date and section, from the grading data
 * provider of the given school. Each row carries days remaining, format type, school year label,
 * duration and section.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nGrading;



namespace sellaRel.nGrading
{
    public class GradingMyDay: BaseObj
    {
        [DALColumn("grade_plan_id")]
        public int GradePlanId { get; set; }
        [DALColumn("grade_plan_description")]
        public string GradePlanDescription { get; set; }
        [DALColumn("days_remaining")]
        public decimal DaysRemaining { get; set; }
        [DALColumn("format_type")]
        public int FormatType { get; set; }
        [DALColumn("school_year_label")]
        public string SchoolYearLabel { get; set; }
        [DALColumn("duration_id")]
        public int DurationId { get; set; }
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        /// <summary>
        /// mydayDate and sectionId are nullable and are forwarded exactly as given; schoolId is
        /// used only to pick the provider.
        /// </summary>
        public static List<GradingMyDay> GradingMyDayGradeplans(int schoolId, int userId, DateTime? mydayDate, int? sectionId)
        {
            return cCBO.FillList<GradingMyDay>(((IDbDataProviderForGrading)quateBex.DbProviderFactory.GetDbProvider(schoolId)).GradingMyDayGradeplans(userId, mydayDate, sectionId));
        }
    }
}
