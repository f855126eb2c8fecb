using quateBex;
using System.Collections.Generic;
using System.Linq;

using clEnum;
namespace quateBex.nBusObjInterfaces.nSchool 
{
    /// <summary>
    /// Represents course table
    /// </summary>
    public interface ICourse:IBaseObj {
        /// <summary>
        /// Primary key int not null.
        /// </summary>
        int OfferingId { get; set; }
        /// <summary>
        /// tinyint
        /// </summary>
        byte OfferingType { get; set; }
        /// <summary>
        /// datatype: vc(50), nullable
        /// </summary>
        string CourseTitle { get; set; }
        /// <summary>
        /// datatype: float, nullable
        /// </summary>
        float CourseLength { get; set; }
        /// <summary>
        /// datatype: int, not null, default value: 0
        /// </summary>
        int LevelNum { get; set; }
        /// <summary>
        /// datatype: vc(50), not null, default value: ''
        /// </summary>
        string CourseCode { get; set; }
        /// <summary>
        /// datatype: bool, not null, default value: 0
        /// </summary>
        bool PublishInd { get; set; }
        /// <summary>
        /// datatype: bool, not null, default value: 0
        /// </summary>
        bool Inactive { get; set; }
        /// <summary>
        /// datatype: vc(255), not null, default value: ''
        /// </summary>
        string CourseDescription { get; set; }
        /// <summary>
        /// datatype: vc(5000), not null, default value: ',0,'
        /// </summary>
        string DepartmentList { get; set; }
        /// <summary>
        /// datatype: vc(50), not null, default value: '0'
        /// </summary>
        string GradeList { get; set; }
        /// <summary>
        /// A list of DepartmentsListItem that instances are created from the Department xml coming from user interface into business object.
        /// </summary>
        List<DepartmentsListItem> Departments { get; set; }
        /// <summary>
        /// A XML string representing a list of DepartmentsListItem that needs to be saved into Database. The XML is transfomed from business object.
        /// </summary>
        string DepartmentListXml { get; set; }
        /// <summary>
        /// datatype: vc(20), nullable
        /// </summary>
        string CourseAbbreviation { get; set; }
        /// <summary>
        /// datatype: vc(128), nullable
        /// </summary>
        string StandardCode { get; set; }
        /// <summary>
        /// datatype: float, nullable
        /// </summary>
        float? CompulsoryCredits { get; set; }
        /// <summary>
        /// datatype: tinyint, nullable
        /// </summary>
        byte? CourseType { get; set; }
        /// <summary>
        /// datatype: float, nullable
        /// </summary>
        float? CreditsAttempted { get; set; }
        /// <summary>
        /// datatype: bool, not null, default value: 0
        /// </summary>
        bool SpecifyCreditPerTerm { get; set; }
        /// <summary>
        /// datatype: float, nullable
        /// </summary>
        float? GpaWeight { get; set; }
        /// <summary>
        /// datatype: float, nullable
        /// </summary>
        float? AltGpaWeight { get; set; }
        /// <summary>
        /// datatype: float, nullable
        /// </summary>
        float? GpaPoint { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? TranscriptCategory { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? StandardGradePlanGroupId { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? AssessmentGradePlanGroupId { get; set; }
        /// <summary>
        /// datatype: bool, not null, default value: 0
        /// </summary>
        bool AttendanceRequired { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? NumRequestsMax { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? NumEnrollmentMax { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? PreReqOfferingId1 { get; set; }
        /// <summary>
        /// datatype: int, default value: 0
        /// </summary>
        int? PreReqOfferingId2 { get; set; }
        /// <summary>
        /// datatype: bool, not null, default value: 0
        /// </summary>
        bool AndInd { get; set; }
        /// <summary>
        /// datatype: bool, not null, default value: 0
        /// This is read only field
        /// </summary>
        bool SectionExist { get; set; }
        /// <summary>
        /// datatype: bool, not null, default value: 0
        /// This is read only field
        /// </summary>
        bool TransferExist { get; set; }
        /// <summary>
        /// datatype: bool, not null, default value: 0
        /// This is read only field
        /// </summary>
        bool TranscriptExist { get; set; }
        /// <summary>
        /// datatype: bool, not null, default value: 0
        /// This is read only field
        /// </summary>
        bool StandardGradeExist { get; set; }
        /// <summary>
        /// datatype: bool, not null, default value: 0
        /// This is read only field
        /// </summary>
        bool AssessmentGradeExist { get; set; }
        /// <summary>
        /// This is read only field. Automatically calculated based on the exitance of section/transfer course/transcript so that we know if this buiness object can be deleted or not.
        /// </summary>
        bool CanDelete { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? NumEnrollmentMin { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? BlockTypeId { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? RoomTypeId { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? BuildingId { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? RoomId { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? SortOrder { get; set; }
        /// <summary>
        /// datatype: bool, not null, default false
        /// </summary>
        bool ElectiveInd { get; set; }
        /// <summary>
        /// datatype: vc, not null
        /// </summary>
        string BlockList { get; set; }
        /// <summary>
        /// datatype: int, nullable
        /// </summary>
        int? LinkNextOfferingId { get; set; }
        /// <summary>
        /// Blocks instantiated from Block XML string
        /// </summary>
        List<BlocksListItem> Blocks { get; set; }
        /// <summary>
        /// Xml string to insert into database
        /// </summary>
        string BlockListXml { get; set; }
        /// <summary>
        /// An XML that describe tied course ids
        /// </summary>
        string TiedCourseListXml { get; set; }

		int? NumSectionMin { get; set; }

		int? NumSectionTarget { get; set; }

		int? NumSectionMax { get; set; }

		int? NumEnrollmentTarget { get; set; }

		string PrerequisiteListXml { get; }
    }
}
