/*
 * Gives a grade label at a sending school and maps it to a non-nullable equivalent grade id.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface ISendingGrade : IBaseObj
	{
		int? SendingGradeId { get; set; }
		string SendingGradeLabel { get; set; }
		int EquivalentGradeId { get; set; }
	}
}
