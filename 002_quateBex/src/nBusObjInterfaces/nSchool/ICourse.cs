/*
 * Describes a course offering as one flat contract: identity and publishing fields, department and
 * grade lists, credit and GPA settings, grade plan groups, prerequisites, flags reporting related
 * sections, transfers, transcripts and grades, and scheduling limits for enrollment and sections.
 */
using clEnum;

namespace quateBex.nBusObjInterfaces.nSchool {
	public interface ICourse : IBaseObj {
		int OfferingId { get; set; }
		cEnum.OfferingTypeEnum OfferingType { get; set; }

		//Basic Fields
		string CourseTitle { get; set; }
		/// <summary>
		/// Course length is a float, so fractional lengths can be held.
		/// </summary>
		float CourseLength { get; set; }
		int LevelNum { get; set; }

		string CourseCode { get; set; }

		bool PublishInd { get; set; }
		bool Inactive { get; set; }
		string CourseDescription { get; set; }

		//Lists
		string DepartmentList { get; set; }
		string GradeList { get; set; }

		/// <summary>
		/// The department list has a read-only XML form beside its settable string form.
		/// </summary>
		string DepartmentListXml { get; }

		//Course Details
		string CourseAbbreviation { get; set; }
		string StandardCode { get; set; }

		/// <summary>
		/// Credit and GPA values are nullable, so null means unset while zero stays a real value.
		/// </summary>
		float? CompulsoryCredits { get; set; }
		byte? CourseType { get; set; }
		float? CreditsAttempted { get; set; }
		bool SpecifyCreditPerTerm { get; set; }
		float? GpaWeight { get; set; }
		float? AltGpaWeight { get; set; }
		float? GpaPoint { get; set; }
		int? TranscriptCategory { get; set; }

		int? StandardGradePlanGroupId { get; set; }
		int? AssessmentGradePlanGroupId { get; set; }
		
		bool AttendanceRequired { get; set; }


		/// <summary>
		/// Null here means no value is set, which differs from a stored zero.
		/// </summary>
		int? NumRequestsMax { get; set; }


		int? NumEnrollmentMax { get; set; }

		//Prereqs
		int? PreReqOfferingId1 { get; set; }
		int? PreReqOfferingId2 { get; set; }
		bool AndInd { get; set; }

		//Detail Booleans
		bool SectionExist { get; set; }
		bool TransferExist { get; set; }
		bool TranscriptExist { get; set; }
		bool StandardGradeExist { get; set; }
		bool AssessmentGradeExist { get; set; }

		bool CanDelete { get; set; }

		/// <summary>
		/// Enrollment and section counts come in min, target and max sets, each nullable; nothing
		/// here requires min to be at most target or target at most max.
		/// </summary>
		int? NumEnrollmentMin { get; set; }
		int? BlockTypeId { get; set; }
		int? RoomTypeId { get; set; }
		int? BuildingId { get; set; }
		int? RoomId { get; set; }
		int? SortOrder { get; set; }
		bool ElectiveInd { get; set; }
		string BlockList { get; set; }

		int? LinkNextOfferingId { get; set; }
		int? NumSectionMin { get; set; }
		int? NumSectionTarget { get; set; }
		int? NumSectionMax { get; set; }

		int? NumEnrollmentTarget { get; set; }
		/// <summary>
		/// BlockList also has a read-only XML form, as do tied courses and prerequisites, which
		/// have no settable string form here.
		/// </summary>
		string BlockListXml { get; }

		string TiedCourseListXml { get; }
		string PrerequisiteListXml { get; }
	}
}
