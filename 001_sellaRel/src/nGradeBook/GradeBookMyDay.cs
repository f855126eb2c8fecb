/*
 * Supplies a user's dashboard with gradebook summaries. One call lists the user's sections with
 * their average cumulative grade. The other sends a set of durations and their lead sections as
 * XML and gets marking period rows back. The nested Duration and LeadSection types only carry that
 * input, and AvgCumGradeDisplay formats the average for display.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data.SqlClient;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Runtime.Serialization.Json;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nGradeBook
{
    [DataContract()]
    public class GradeBookMyDay : BaseObj
    {
        [DALColumn("section_id")]
        [DataMember()]
        public int SectionId { get; set; }
        [DALColumn("course_title")]
        [DataMember()]
        public string CourseTitle { get; set; }
        [DALColumn("average_cum_grade")]
        [DataMember()]
        public decimal AvgCumGrade { get; set; }
        [DALColumn("marking_period_id")]
        [DataMember()]
        public int MarkingPeriodId { get; set; }
        [DALColumn("marking_period_description")]
        [DataMember()]
        public string MarkingPeriodDescription { get; set; }
        [DALColumn("current_marking_period")]
        [DataMember()]
        public bool CurrentMarkingPeriod { get; set; }
        /// <summary>
        /// Appends a percent sign to the text that cNull.CheckNullDisplay returns for AvgCumGrade;
        /// if that text is "87.5", the display is "87.5%", and an empty result stays empty. The
        /// empty setter keeps the property a serializable DataMember while any incoming value is
        /// discarded.
        /// </summary>
        [DataMember()]
        public string AvgCumGradeDisplay
        {
            get 
            {
                string acg = cNull.CheckNullDisplay(this.AvgCumGrade, "");
                if( !string.IsNullOrEmpty(acg) )
                    return string.Format("{0}%",acg);
                else
                    return acg;
            }
            set
            {
                
            }
        }


        /// <summary>
        /// Input only: a duration id with the lead section ids under it, read by
        /// GradeBookMyDayMarkingPeriods when it builds its XML.
        /// </summary>
        [DataContract()]
        public class Duration
        {
            [DataMember()]
            public int DurationId { get; set; }
            [DataMember()]
            public List<LeadSection> LeadSectionList{ get; set; }

            [DataContract()]
            public class LeadSection
            {
                [DataMember()]
                public int LeadSectionId{ get; set; }
            }
        }

        public static List<GradeBookMyDay> GradeBookMyDayGradebooks(int schoolId, int userId)
        {
            return cCBO.FillList<GradeBookMyDay>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMyDayGradebooks(userId));
        }

        /// <summary>
        /// Builds &lt;duration_lead_sections&gt;&lt;durations&gt;&lt;duration
        /// id=".."&gt;&lt;lead_sections&gt;&lt;lead_section id=".."/&gt;… for the provider.
        /// durationSectionList and every LeadSectionList must be non-null, because both are
        /// iterated directly. An empty list still sends the two outer elements.
        /// </summary>
        public static List<GradeBookMyDay> GradeBookMyDayMarkingPeriods(int schoolId, List<Duration> durationSectionList, int userId, int viewerId, int personaId)
        {
            XElement el_parent = new XElement("duration_lead_sections");
            XElement el_durations = new XElement("durations");
            XElement el_duration;
            XElement el_leadsections;
            XElement el_leadsection;

            foreach (Duration d in durationSectionList)
            {
                el_duration = new XElement("duration");
                el_duration.SetAttributeValue("id", d.DurationId);
                el_leadsections = new XElement("lead_sections");

                foreach (Duration.LeadSection ls in d.LeadSectionList)
                {
                    el_leadsection = new XElement("lead_section");
                    el_leadsection.SetAttributeValue("id", ls.LeadSectionId);
                    el_leadsections.Add(el_leadsection);
                }
                el_duration.Add(el_leadsections);

                el_durations.Add(el_duration);
            }

            el_parent.Add(el_durations);

            // userId is passed in two argument positions, followed by viewerId and personaId
            // unchanged.
            return cCBO.FillList<GradeBookMyDay>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMyDayMarkingPeriods(userId, el_parent.ToString(), userId, viewerId, personaId));
        }

    }
}
