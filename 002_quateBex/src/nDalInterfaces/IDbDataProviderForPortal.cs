/*
 * Declares portal reads, save and delete, and channel calls that list the channels available for a
 * portal and user, add or remove one, and save channel placement as location XML. Every write
 * except PortalSave takes the modifying user id as a separate parameter.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nPortal;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPortal
    {
        IDataReader PortalGet(int TaskID);

        IDataReader PortalsGet(int TaskUserID);

        int PortalSave(IPortal Portal);

        void PortalDelete(IPortal Portal, int LastModifyUserId);

        IDataReader PortalAvailableChannelsGet(int TaskID, int TaskUserID);

        void PortalChannelAdd(int TaskID, IPortalChannel PortalChannel, int LastModifyUserID);

        void PortalChannelRemove(int TaskID, IPortalChannel PortalChannel, int LastModifyUserId);

        void PortalChannelLocationSave(int TaskID, string ChannelLocationXml, int LastModifyUserId);
    }
}
