/*
 * Contract for a course offering, with a title, description, length, level, building, status flags
 * and optional grade plan groups. It does not extend IBaseObj.
 */
namespace quateBex.nBusObjInterfaces.nGroups
{
  public interface IOffering
  {
	string CourseTitle { get; set; }
	int? BuildingId { get; set; }
	int OfferingId { get; set; }
	int CourseLength { get; set; }
	int LevelNum { get; set; }
	bool Inactive { get; set; }
	bool AttendanceRequired { get; set; }
	string CourseDescription { get; set; }
	int? StandardGradePlanGroupId { get; set; }
	int? AssessmentGradePlanGroupId { get; set; }
  }
}
