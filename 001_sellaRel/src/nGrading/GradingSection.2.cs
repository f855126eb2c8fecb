/*
 * Loads the sections a user has under a grade plan from the school's grading data provider. Each
 * section comes with its course title and reviewed flag.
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
using quateBex.nBusObjInterfaces.nGrades;
using sellaRel.nGrades;



namespace sellaRel.nGrading
{
    public class GradingSection: BaseObj
    {
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DALColumn("course_title")]
        public string CourseTitle { get; set; }

        [DALColumn("reviewed")]
        public bool Reviewed { get; set; }

        /// <summary>
        /// Only userId and GradePlanId reach the query; schoolId chooses the provider.
        /// </summary>
        public static List<GradingSection> GradingSectionsByGradeplan(int schoolId, int userId, int GradePlanId)
        {
            return cCBO.FillList<GradingSection>(((IDbDataProviderForGrading)quateBex.DbProviderFactory.GetDbProvider(schoolId)).GradingSectionsByGradeplan(userId, GradePlanId));
        }
    }
}
