/*
 * A named FinAid decision type with an id and a sort order.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IFinAidDecisionType : IBaseObj
  {
    int DecisionTypeId { get; set; }
    string DecisionTypeName { get; set; }
    int SortOrder { get; set; }
  }
}
