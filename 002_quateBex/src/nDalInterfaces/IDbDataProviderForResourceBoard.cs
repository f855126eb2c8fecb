/*
 * Stores resource board containers: listing them by persona, date mask and level XML, then saving,
 * fetching, deleting and reordering them, plus a check on authenticated links.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForResourceBoard
    {
        IDataReader ResourceBoardContainersGet(int personaId, int dateMask, string levelXml);

        /// <summary>
        /// Thirteen positional arguments, several of the same type, so an ordering error still
        /// compiles. The photo is described by hasPhoto, photoStamp and photoExtension, while
        /// persona levels and layout travel as XML strings. Returns an int.
        /// </summary>
        int ResourceBoardContainerSave(int resourceBoardContainerId,
                                       string shortDescription,
                                       string LongDescription,
                                       string personaLevelXml,
                                       bool hasPhoto,
                                       string photoStamp,
                                       string photoExtension,
                                       int layoutId,
                                       string layoutXML,
                                       int lastModifyUserId,
                                       int containerType,
                                       int linkId,
                                       int linkGroupId);

        IDataReader ResourceBoardContainerGet(int resourceboardContainerId);

        void ResourceBoardContainerUpdatePending(int resourceboardContainerId, bool acceptPending);

        void ResourceBoardContainerDelete(int resourceboardContainerId);

        IDataReader ResourceBoardUserContainersGet(int personaId, int userId, string levelXml);

        /// <summary>
        /// Takes the caller's user ID and IP address along with the library resource ID, and
        /// returns rows.
        /// </summary>
        IDataReader AuthenicatedLinkCheck(int userId, string ipAddress, int libraryResourceId);

        void ResourceBoardSetPriorities(int personaId, string sortXML, int lastModifyUserId);

        /// <summary>
        /// Returns an int. Level and layout data travel as XML strings beside the container's own
        /// fields, and hasPhoto goes together with photoExtension.
        /// </summary>
        int ResourceBoardContainerSave(int resourceBoardContainerId,string shortDescription,
            string LongDescription, string personaLevelXml, bool hasPhoto, 
         string photoExtension, int layoutId, string layoutXML, int lastModifyUserId, 
         int containerType, int linkId, int linkGroupId);
    }
}
