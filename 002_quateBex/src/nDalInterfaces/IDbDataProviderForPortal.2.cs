using System.Data;
using quateBex.nBusObjInterfaces.nPortal;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPortal
    {
        /// <summary>
        /// Gets the portal
        /// </summary>
        /// <returns></returns>
        IDataReader PortalGet(int TaskID);

        /// <summary>
        /// Gets the portals by task user
        /// </summary>
        /// <returns></returns>
        IDataReader PortalsGet(int TaskUserID);

        /// <summary>
        /// Saves the portal.
        /// </summary>
        /// <param name="Portal">The Portal.</param>
        /// <returns></returns>
        int PortalSave(IPortal Portal);

        /// <summary>
        /// Deletes the portal.
        /// </summary>
        /// <param name="Portal">The Portal.</param>
        void PortalDelete(IPortal Portal, int LastModifyUserId);

        /// <summary>
        /// Gets the portal's available channels
        /// </summary>
        /// <returns>available channels</returns>
        IDataReader PortalAvailableChannelsGet(int TaskID, int TaskUserID);

        /// <summary>
        /// Adds the portal channel.
        /// </summary>
        /// <param name="PortalChannel">The Portal channel.</param>
        void PortalChannelAdd(int TaskID, IPortalChannel PortalChannel, int LastModifyUserID);

        /// <summary>
        /// Removes the portal channel.
        /// </summary>
        /// <param name="PortalChannel">The Portal channel.</param>
        void PortalChannelRemove(int TaskID, IPortalChannel PortalChannel, int LastModifyUserId);

        /// <summary>
        /// Portal Channel Location Save.
        /// </summary>
        /// <param name="TaskID">The Portal Task Id.</param>
        void PortalChannelLocationSave(int TaskID, string ChannelLocationXml, int LastModifyUserId);
       
    }
}
