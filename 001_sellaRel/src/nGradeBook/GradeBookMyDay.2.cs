/*
 * Lists, for one user, the sections in their gradebooks with each course title and average
 * cumulative grade. GradeBookMyDayGradebooks uses schoolId only to pick the data provider; the
 * query itself receives just userId. AvgCumGradeDisplay turns the loaded average into percent
 * text.
 */
namespace sellaRel.nGradeBook
{
    using System;
    using System.Collections.Generic;
    using quateBex;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nGradeBook;
    using quateBex.nDalInterfaces;
    using quateBex.nDalInterfaces.nGradeBook;
    using sellaRel;

    public class GradeBookMyDay : BaseObj
    {
        private int _section_id;
        private string _course_title;
        private decimal _average_cum_grade;

        [DALColumn("section_id")]
        public int SectionId { get { return _section_id; } set { _section_id = value; } }

        [DALColumn("course_title")]
        public string CourseTitle { get { return _course_title; } set { _course_title = value; } }

        [DALColumn("average_cum_grade")]
        public decimal AvgCumGrade { get { return _average_cum_grade; } set { _average_cum_grade = value; } }

        /// <summary>
        /// Runs AvgCumGrade through cNull.CheckNullDisplay with an empty fallback and appends a
        /// percent sign to any non-empty result, so text such as 87.5 becomes 87.5%. The setter
        /// discards its value.
        /// </summary>
        public string AvgCumGradeDisplay
        {
            get
            {
                string nm = cNull.CheckNullDisplay(AvgCumGrade, "");
                if (!nm.Equals(""))
                    return string.Format("{0}%", nm);
                else
                    return nm;
            }
            set { }
        }

        public static List<GradeBookMyDay> GradeBookMyDayGradebooks(int schoolId, int userId)
        {
            return cCBO.FillList<GradeBookMyDay>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMyDayGradebooks(userId));
        }
    }
}
