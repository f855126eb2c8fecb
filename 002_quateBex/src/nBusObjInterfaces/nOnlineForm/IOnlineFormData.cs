/*
 * Adds only a nullable ApplicationDataId to IBaseObj.
 */
namespace quateBex.nBusObjInterfaces.nOnlineForm
{
    public interface IOnlineFormData : IBaseObj
    {
        int? ApplicationDataId { get; set; }
    }
}
