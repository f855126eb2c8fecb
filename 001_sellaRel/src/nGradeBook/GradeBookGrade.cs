/*
 * Returns computed cumulative grades per student for a section and formats each student's name for
 * display. It offers a marking-period variant and a year variant keyed by the current marking
 * period. Both methods turn a comma-separated list of student user ids into a pipe-wrapped list
 * before calling the provider, and map each result row to a GradeBookGrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using System.Xml.Serialization;
using System.Xml.XPath;
using sellaRel.nTools;

namespace sellaRel.nGradeBook
{
    [DataContract()]
    public class GradeBookGrade : BaseObj
    {
        [DALColumn("assignment_id")]
        [DataMember()]
        public int AssignmentId { get; set; }
        [DALColumn("student_user_id")]
        [DataMember()]
        public int StudentUserId { get; set; }
        [DALColumn("section_grade")]
        [DataMember()]
        public decimal SectionGrade { get; set; }
        [DALColumn("firstname")]
        [DataMember()]
        public string Firstname { get; set; }
        [DALColumn("lastname")]
        [DataMember()]
        public string Lastname { get; set; }
        [DALColumn("grad_year")]
        [DataMember()]
        public string GradYear { get; set; }
        [DALColumn("nickname")]
        [DataMember()]
        public string Nickname { get; set; }
        /// <summary>
        /// Builds "Last, First", then adds " (Nickname)" and " 'YY" (the last two characters of
        /// GradYear) when those fields are present. For example, Doe, Jane, nickname JJ and a
        /// GradYear ending in 27 give "Doe, Jane (JJ) '27". The result is empty only when both
        /// names are null or empty; if just one is present, the other shows as empty, as in ",
        /// Jane".
        /// </summary>
        [DataMember()]
        public string StudentDisplay
        {
            get
            {
                if( (string.IsNullOrEmpty(this.Firstname)) && (string.IsNullOrEmpty(this.Lastname)) )
                    return string.Empty;
                if( (string.IsNullOrEmpty(this.Nickname)) && (string.IsNullOrEmpty(this.GradYear)) )
                    return this.Lastname + ", " + this.Firstname;
                if( (!string.IsNullOrEmpty(this.Nickname)) && (string.IsNullOrEmpty(this.GradYear)) )
                    return this.Lastname + ", " + this.Firstname + " (" + this.Nickname + ")";
                if( (string.IsNullOrEmpty(this.Nickname)) && (!string.IsNullOrEmpty(this.GradYear)) )
                    return this.Lastname + ", " + this.Firstname + " '" + this.GradYear.Substring(this.GradYear.Length - 2, 2);
                if( (!string.IsNullOrEmpty(this.Nickname)) && (!string.IsNullOrEmpty(this.GradYear)) )
                    return this.Lastname + ", " + this.Firstname + " (" + this.Nickname + ")" + " '" + this.GradYear.Substring(this.GradYear.Length - 2, 2);
                
                return string.Empty;
            }
        }


        /// <summary>
        /// A studentUserList of "12,34" becomes "|12|34|", so every id is wrapped in pipes on both
        /// sides. A null or empty list passes an empty string.
        /// </summary>
        public static List<GradeBookGrade> GradeBookCalculateCumGrade(int schoolId, int sectionId, int markingPeriodId, 
            string studentUserList, int orderBy)
        {
            StringBuilder sb = new StringBuilder();
            // Only commas are replaced, so spaces after commas stay inside the ids: "12, 34"
            // becomes "|12| 34|".
            if (!string.IsNullOrEmpty(studentUserList))
                sb.Append("|").Append(studentUserList.Replace(",", "|")).Append("|");


            List<GradeBookGrade> lsGradeBookStudents = cCBO.FillList<GradeBookGrade>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookCalculateCumGrade(sectionId, markingPeriodId, sb.ToString(), orderBy));
            
            return lsGradeBookStudents;
        }
        
        /// <summary>
        /// Uses the same list handling as GradeBookCalculateCumGrade. It differs only in the
        /// provider method called and in passing markingPeriodIdCurrent as the marking period.
        /// </summary>
        public static List<GradeBookGrade> GradeBookCalculateCumGradeYear(int schoolId, int sectionId, int markingPeriodIdCurrent,
            string studentUserList, int orderBy)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(studentUserList))
                sb.Append("|").Append(studentUserList.Replace(",", "|")).Append("|");


            List<GradeBookGrade> lsGradeBookStudents = cCBO.FillList<GradeBookGrade>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookCalculateCumGradeYear(sectionId, markingPeriodIdCurrent, sb.ToString(), orderBy));

            return lsGradeBookStudents;
        }
    }
}
