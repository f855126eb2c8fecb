/*
 * Extends SectionBase with a section's gradebook settings: attendance requirement, teacher name,
 * auto-save and a default-current-assignment flag. GradeBookMainSectionGet picks the data provider
 * from schoolId and fills a list from the rows returned for the section and faculty user. It
 * returns a list even though a single sectionId is given.
 */
using sellaRel;
using sellaRel.nGroups;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nDalInterfaces.nGradeBook;
using System.Collections.Generic;

namespace sellaRel.nGradeBook
{
    public class GradeBookSection : SectionBase
    {
        #region Instance Variables

        private bool _attendance_required;
        private string _teacher_name;
        private bool _auto_save;
        private bool _default_curent_assign;

        #endregion Instance Variables

        #region Properties

        [DALColumn("attendance_required")]
        public bool AttendanceRequired { get { return _attendance_required; } set { _attendance_required = value; } }

        [DALColumn("teacher_name")]
        public string TeacherName { get { return _teacher_name; } set { _teacher_name = value; } }

        [DALColumn("auto_save")]
        public bool AutoSave { get { return _auto_save; } set { _auto_save = value; } }

        /// <summary>
        /// The column name comes from the DALColumn tag, default_current_assign, not from the
        /// spelling of the backing field.
        /// </summary>
        [DALColumn("default_current_assign")]
        public bool DefaultCurrentAssign { get { return _default_curent_assign; } set { _default_curent_assign = value; } }


        #endregion

        #region Public Methods

        public static List<GradeBookSection> GradeBookMainSectionGet(int schoolId, int sectionId, int facultyUserId)
        {
            return cCBO.FillList<GradeBookSection>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMainSectionGet(schoolId, sectionId, facultyUserId));
        }

        #endregion
    }
}
