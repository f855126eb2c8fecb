/*
 * A named contract type with an id and a sort order.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IContractType : IBaseObj
  {
    int ContractTypeId { get; set; }
    string ContractTypeName { get; set; }
    int SortOrder { get; set; }
  }
}
