/*
 * A named admission decision type with an id and a sort order.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IAdmDecisionType : IBaseObj
  {
    int AdmDecisionTypeId { get; set; }
    string AdmDecisionTypeName { get; set; }
    int SortOrder { get; set; }
  }
}
