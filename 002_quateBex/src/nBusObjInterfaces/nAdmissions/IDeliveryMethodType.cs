/*
 * Contract for a delivery method lookup entry, made up of an id and a name.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IDeliveryMethodType : IBaseObj
    {
        int Id { get; set; }
        string Name { get; set; }

    }

}
