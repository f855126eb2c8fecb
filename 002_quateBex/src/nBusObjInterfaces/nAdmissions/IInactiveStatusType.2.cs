/*
 * An inactive status type whose id and sort order are both nullable.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IInactiveStatusType : IBaseObj
  {
    int? InactiveStatusTypeId { get; set; }
    string InactiveStatusTypeName { get; set; }
    int? SortOrder { get; set; }
  }
}
