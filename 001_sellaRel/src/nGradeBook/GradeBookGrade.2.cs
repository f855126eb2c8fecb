/*
 * Returns per-student cumulative section grades together with the name fields used to label each
 * student. Both static methods first turn a comma-separated student list into a pipe-delimited
 * string. They then choose the data provider from schoolId and fill a list of GradeBookGrade from
 * the result. One calls the provider's marking-period query and the other its Year variant with
 * markingPeriodIdCurrent. StudentDisplay formats the loaded name fields into one label.
 */
using sellaRel;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nDalInterfaces.nGradeBook;
using System;
using System.Collections.Generic;
using System.Text;

namespace sellaRel.nGradeBook
{
    public class GradeBookGrade : BaseObj
    {
        #region Private Instance Variables

        private int _assignment_id;   
        private int _student_user_id; 
        private decimal _section_grade;
        private string _firstname;
        private string _lastname;
        private string _grad_year;
        private string _nickname;

        #endregion Private Instance Variables

        #region Properties

        [DALColumn("assignment_id")]
        public int AssignmentId { get { return _assignment_id; } set { _assignment_id = value; } }

        [DALColumn("student_user_id")]
        public int StudentUserId { get { return _student_user_id; } set { _student_user_id = value; } }

        [DALColumn("section_grade")]
        public decimal SectionGrade { get { return _section_grade; } set { _section_grade = value; } }

        [DALColumn("firstname")]
        public string Firstname { get { return _firstname; } set { _firstname = value; } }

        [DALColumn("lastname")]
        public string Lastname { get { return _lastname; } set { _lastname = value; } }

        [DALColumn("grad_year")]
        public string GradYear { get { return _grad_year; } set { _grad_year = value; } } 

        [DALColumn("nickname")]
        public string Nickname { get { return _nickname; } set { _nickname = value; } }

        /// <summary>
        /// Builds a read-only label. It is empty when both Firstname and Lastname are empty;
        /// otherwise it is "Lastname, Firstname". " (Nickname)" is added when a nickname is set,
        /// and a space, an apostrophe and the last two characters of GradYear are added when
        /// GradYear is set. If only one of Firstname and Lastname is empty, the comma form is still
        /// built, so an empty Lastname gives ", " followed by the first name.
        /// </summary>
        public string StudentDisplay
        {
            get 
            {
                // The non-short-circuit & evaluates both sides every time, which causes no error
                // because string.IsNullOrEmpty accepts null.
                if (string.IsNullOrEmpty(Firstname) & string.IsNullOrEmpty(Lastname))
                    return string.Empty;
                else if (string.IsNullOrEmpty(Nickname) & string.IsNullOrEmpty(GradYear))
                    return Lastname + ", " + Firstname;
                else if (!string.IsNullOrEmpty(Nickname) & string.IsNullOrEmpty(GradYear))
                    return Lastname + ", " + Firstname + " (" + Nickname + ")";
                else if (string.IsNullOrEmpty(Nickname) & !string.IsNullOrEmpty(GradYear))
                    return Lastname + ", " + Firstname + " " + "'" + GradYear.Substring(GradYear.Length - 2, 2);
                else if (!string.IsNullOrEmpty(Nickname) & !string.IsNullOrEmpty(GradYear))
                    return Lastname + ", " + Firstname + " (" + Nickname + ")" + " " + "'" + GradYear.Substring(GradYear.Length - 2, 2);
                else
                    return string.Empty;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// The list "12,34,56" becomes "|12|34|56|", with a pipe at both ends so every id sits
        /// between two pipes. Spaces after commas are kept, so "12, 34" gives "|12| 34|". A null or
        /// empty list sends an empty string.
        /// </summary>
        public static List<GradeBookGrade> GradeBookCalculateCumGrade(int schoolId, int sectionId, int markingPeriodId, string studentUserList, int orderBy)
        {
            StringBuilder sb = new StringBuilder();

            if (!string.IsNullOrEmpty(studentUserList))
            {
                sb.Append("|").Append(studentUserList.Replace(",", "|")).Append("|");
            }

            return cCBO.FillList<GradeBookGrade>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookCalculateCumGrade(schoolId, sectionId, markingPeriodId, sb.ToString(), orderBy));
        }

        /// <summary>
        /// Uses the same pipe conversion as GradeBookCalculateCumGrade but calls the provider's
        /// GradeBookCalculateCumGradeYear with markingPeriodIdCurrent.
        /// </summary>
        public static List<GradeBookGrade> GradeBookCalculateCumGradeYear(int schoolId, int sectionId, int markingPeriodIdCurrent, string studentUserList, int orderBy)
        {
            StringBuilder sb = new StringBuilder();

            if (!string.IsNullOrEmpty(studentUserList))
            {
                sb.Append("|").Append(studentUserList.Replace(",", "|")).Append("|");
            }

            return cCBO.FillList<GradeBookGrade>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookCalculateCumGradeYear(schoolId, sectionId, markingPeriodIdCurrent, sb.ToString(), orderBy));
        }

        #endregion Public Methods
    }
}
