/*
 * Records read and delete flags and a short log type for one message and user.
 */
namespace quateBex.nBusObjInterfaces.nMessage
{
    using nUserManagement;

    public interface IMessageLog : IBaseObj
    {
        int MessageId { get; set; }
        bool ReadInd { get; set; }
        bool DeleteInd { get; set; }
        short LogType { get; set; }
        IUser User { get; set; }
    }
}
