/*
 * Defines one excuse type within a category, with a sort order, inactive and public flags, an int
 * Excused value and an attendance type id.
 */
namespace quateBex.nBusObjInterfaces.nAttendance
{
  public interface IAttendanceExcuse : IBaseObj
  {
    int ExcuseTypeId { get; set; }
    int CategoryId { get; set; }
    int SortOrder { get; set; }
    string ExcuseDescription { get; set; }
    bool InactiveExcuse { get; set; }
    bool PublicInd { get; set; }
    int Excused { get; set; }
    int AttTypeId { get; set; }
  }
}
