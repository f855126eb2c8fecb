/*
 * Places a control in a portal by task control id, with an index reference and its sort value.
 */
namespace quateBex.nBusObjInterfaces.nPortal
{
    public interface IPortalChannel : IBaseObj
    {
        int TaskControlID { get; set; }
        int ControlID { get; set; }
        int IndexRef { get; set; }
        int IndexRefSort { get; set; }
    }
}
