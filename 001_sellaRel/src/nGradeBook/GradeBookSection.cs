/*
 * Loads gradebook section rows for one section and faculty user through the school's data
 * provider. Each row adds attendance, teacher name, auto-save and default-assignment flags to the
 * fields inherited from SectionBase.
 */
using sellaRel.nGroups;
using quateBex;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
namespace sellaRel.nGradeBook
{
    [DataContract()]
    public class GradeBookSection : SectionBase
    {
        [DALColumn("attendance_required")]
        [DataMember()]
        public bool AttendanceRequired { get; set; }
        [DALColumn("teacher_name")]
        [DataMember()]
        public string TeacherName { get; set; }
        [DALColumn("auto_save")]
        [DataMember()]
        public bool AutoSave { get; set; }
        [DALColumn("default_current_assign")]
        [DataMember()]
        public bool DefaultCurrentAssign { get; set; }


        /// <summary>
        /// Returns a list even though a single section id is given, with each provider row mapped
        /// to one GradeBookSection.
        /// </summary>
        public static List<GradeBookSection> GradeBookMainSectionGet(int schoolId, int sectionId, int facultyUserId)
        {
            List<GradeBookSection> lsGradeBook = cCBO.FillList<GradeBookSection>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMainSectionGet(sectionId, facultyUserId));
            return lsGradeBook;
        }
    }
}
