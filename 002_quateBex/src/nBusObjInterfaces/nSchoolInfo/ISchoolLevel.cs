/*
 * Describes a school level: name and abbreviation, the offering types it uses, how it is
 * organised, sort order and final-grade recording.
 */
using System.Collections.Generic;
using clEnum;

namespace quateBex.nBusObjInterfaces.nSchoolInfo
{
    public interface ISchoolLevel : IBaseObj
    {
        int? ID { get; set; }
        string Name { get; set; }
        string Abbreviation { get; set; }

		/// <summary>
		/// A level can hold several offering types, so this is a list of enum values rather than
		/// one.
		/// </summary>
		List<cEnum.OfferingTypeEnum> OfferingTypes { get; set; }
        bool RecordFinalGrades { get; set; }
		cEnum.LevelOrganizeBy OrganizeBy { get; set; }
        int SortOrder { get; set; }

        //Permissions
        bool FacultyCanManageCourses { get; set; }
        bool ParentsCanManageCourses { get; set; }
        bool StudentsCanManageCourses { get; set; }
        bool FacultyCanManageRoster { get; set; }
        bool HasCourseNotInDept { get; set; }
        bool HasCourseNotInGrade { get; set; }
        bool FacultyCanEditSectionIdentifier { get; set; }
    }
}
