/*
 * Contract that maps a sending school's grade to an equivalent grade, with an optional sort order.
 */
namespace quateBex.nBusObjInterfaces.nInquiry
{
  public interface ICurrentGrade : IBaseObj
  {
	int? SendingGradeId { get; set; }
	string SendingGradeLabel { get; set; }
	int? EquivGradeId { get; set; }
	string EquivGradeLabel { get; set; }
	int? SortOrder { get; set; }
  }
}
