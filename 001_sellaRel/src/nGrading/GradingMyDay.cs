/*
 * Lists the grade plans a user sees for a given day, with days remaining, format, school year
 * label, duration and section, as returned by the grading provider.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nGrading
{
    [DataContract]
    public class GradingMyDay : BaseObj
    {
        [DataMember]
        [DALColumn("grade_plan_id")]
        public int GradePlanId { get; set; }

        [DALColumn("grade_plan_description")]
        [DataMember]
        public string GradePlanDescription { get; set; }

        [DataMember]
        [DALColumn("days_remaining")]
        public decimal DaysRemaining { get; set; }

        [DALColumn("format_type")]
        [DataMember]
        public int FormatType { get; set; }

        [DataMember]
        [DALColumn("school_year_label")]
        public string SchoolYearLabel { get; set; }

        [DataMember]
        [DALColumn("duration_id")]
        public int DurationId { get; set; }

        [DALColumn("section_id")]
        [DataMember]
        public int SectionId { get; set; }

        /// <summary>
        /// mydayDate and sectionId are handed to the provider unchanged, null included. This method
        /// adds no default of its own.
        /// </summary>
        public static List<GradingMyDay> GradingMyDayGradeplans(int schoolId, int userId, DateTime? mydayDate, int? sectionId)
        {
            return cCBO.FillList<GradingMyDay>(((IDbDataProviderForGrading)DbProviderFactory.GetDbProvider(schoolId)).GradingMyDayGradeplans(userId, mydayDate, sectionId));
        }
    }
}
