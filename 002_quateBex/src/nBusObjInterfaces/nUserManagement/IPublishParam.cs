/*
 * Per-user publishing options: allow-hide, privacy and publish flags.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IPublishParam
    {
        int UserId { get; set; }
        bool AllowHide { get; set; }
        bool Privacy { get; set; }
        bool Publish { get; set; }
    }
}
