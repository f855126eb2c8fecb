/*
 * Covers resource board containers: listing them by persona, date mask and level XML, then saving,
 * fetching, settling pending changes, deleting and reordering them. It also checks a link for a
 * user and IP address.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForResourceBoard Interface
    /// </summary>
    public interface IDbDataProviderForResourceBoard
    {
        IDataReader ResourceBoardContainersGet(int personaId,int dateMask, string levelXml);
        /// <summary>
        /// Returns an int. Level and layout data travel as XML strings beside the container's own
        /// fields, and hasPhoto goes together with photoExtension.
        /// </summary>
        int ResourceBoardContainerSave(int resourceBoardContainerId,string shortDescription,
            string LongDescription, string personaLevelXml, bool hasPhoto, 
         string photoExtension, int layoutId, string layoutXML, int lastModifyUserId, 
         int containerType, int linkId, int linkGroupId);
        IDataReader ResourceBoardContainerGet(int resourceboardContainerId);
        /// <summary>
        /// acceptPending is a bool, so one call covers both outcomes for a pending container.
        /// </summary>
        void ResourceBoardContainerUpdatePending(int resourceboardContainerId, bool acceptPending);
        void ResourceBoardContainerDelete(int resourceboardContainerId);
        IDataReader ResourceBoardUserContainersGet(int personaId, int userId, string levelXml);
        IDataReader AuthenicatedLinkCheck(int userId, string ipAddress, int libraryResourceId);

        /// <summary>
        /// The new order for a persona travels as one XML string, so the whole sort is saved in one
        /// call.
        /// </summary>
        void ResourceBoardSetPriorities(int personaId, string sortXML, int lastModifyUserId);
    }
}
