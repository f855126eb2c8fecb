/*
 * An admissions delivery method with an integer id and a name.
 */
using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IDeliveryMethodType : IBaseObj
  {
    int Id { get; set; }
    string Name { get; set; }
  }
}
