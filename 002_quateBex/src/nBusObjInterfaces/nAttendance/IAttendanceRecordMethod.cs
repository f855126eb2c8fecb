/*
 * Sets how attendance is recorded for a school year and level, with method and offering types,
 * offerings and schedule sets as XML, and the viewer's ids.
 */
namespace quateBex.nBusObjInterfaces.nAttendance
{
	public interface IAttendanceRecordMethod : IBaseObj
	{
		int? RecordMethodId { get; set; }
		string SchoolYear { get; set; }
		int LevelNum { get; set; }
		int MethodType { get; set; }
		int? OfferingType { get; set; }
		int RecordBy { get; set; }
		string OfferingXML { get; set; }
		string ScheduleSetXML { get; set; }
		int ViewerId { get; set; }
		int ViewerPersonaId { get; set; }
	}
}
