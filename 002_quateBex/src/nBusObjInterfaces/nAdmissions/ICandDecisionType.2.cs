/*
 * A named candidate decision type with an id and a sort order.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface ICandDecisionType : IBaseObj
  {
    int CandDecisionTypeId { get; set; }
    string CandDecisionTypeName { get; set; }
    int SortOrder { get; set; }
  }
}
