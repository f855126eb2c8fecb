/*
 * Lists the sections of a grade plan for a user, each with its course title and whether it has
 * been reviewed, as loaded from the grading provider.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nGrading
{
    [DataContract]
    public class GradingSection : BaseObj
    {
        [DALColumn("section_id")]
        [DataMember]
        public int SectionId { get; set; }

        [DataMember]
        [DALColumn("course_title")]
        public string CourseTitle { get; set; }

        [DALColumn("reviewed")]
        [DataMember]
        public bool Reviewed { get; set; }

        /// <summary>
        /// Provider rows become one GradingSection each through cCBO.FillList; schoolId only picks
        /// the provider.
        /// </summary>
        public static List<GradingSection> GradingSectionsByGradeplan(int schoolId, int userId, int GradePlanId)
        {
            return cCBO.FillList<GradingSection>(((IDbDataProviderForGrading)DbProviderFactory.GetDbProvider(schoolId)).GradingSectionsByGradeplan(userId, GradePlanId));
        }
    }
}
