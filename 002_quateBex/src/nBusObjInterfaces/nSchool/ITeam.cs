/*
 * Describes a team for a sport and level of play, carrying the same credit, GPA, transcript and
 * grade-plan settings a course has, plus attendance options.
 */
namespace quateBex.nBusObjInterfaces.nSchool {
	public interface ITeam : IBaseObj {
		int TeamId { get; set; }
		string TeamName { get; set; }

		int SportId { get; set; }

		int LevelofplayId { get; set; }

		int LevelNum { get; set; }

		string Gender { get; set; }

		string TeamCode { get; set; }

		bool PublishInd { get; set; }

		bool Inactive { get; set; }

		string TeamDescription { get; set; }

		string StandardCode { get; set; }

		/// <summary>
		/// Nullable credit and GPA values: null means unset, so zero remains a real value.
		/// </summary>
		float? CompulsoryCredits { get; set; }
		float? CreditsAttempted { get; set; }
		bool SpecifyCreditPerTerm { get; set; }
		float? GpaWeight { get; set; }
		float? AltGpaWeight { get; set; }
		float? GpaPoint { get; set; }
		int? TranscriptCategory { get; set; }

		int? StandardGradePlanGroupId { get; set; }
		int? AssessmentGradePlanGroupId { get; set; }

		/// <summary>
		/// Flags for sections and grade records linked to the team, kept beside CanDelete.
		/// </summary>
		bool SectionExist { get; set; }
		bool StandardGradeExist { get; set; }
		bool AssessmentGradeExist { get; set; }

		bool CanDelete { get; set; }

		bool AttendanceRequired { get; set; }

		bool DisplayAttendance { get; set; }
	}
}
