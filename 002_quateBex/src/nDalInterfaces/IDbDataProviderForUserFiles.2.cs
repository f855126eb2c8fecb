/*
 * Manages folders of user files, the access groups on each file, and upload jobs that match
 * uploaded data to users. Jobs move from validation, to being added, to status saves, to being
 * read back as processed. Most reads take the viewer's id alongside the target id.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForUserFiles
    {
        /// <summary>
        /// Returns a bool rather than a reader. folderID is passed with the folder name.
        /// </summary>
        bool UserFileFolderNameValidate(string folderName, int folderID);
        /// <summary>
        /// File names to check arrive as XML and results come back per file through the reader.
        /// </summary>
        IDataReader UserFileFileNameValidate(int folderID, string fileXML);
        /// <summary>
        /// Folder save takes sort order, description, an active flag and file XML in one call.
        /// </summary>
        void UserFileSaveFolder(int lastModifyUser, int folderID, int sortOrder, string description, bool active, string fileXml);
        IDataReader UserFileGetAllFolders(int viewerID);
        IDataReader UserFileGetAllAccessGroups(int viewerID);
        IDataReader UserFileGetFilesForFolder(int folderID, int viewerID);
        void UserFileDeleteFile(int fileID, int lastModifyID);
        void UserFileDeleteFolder(int folderID, int lastModifyID);
        IDataReader UserFileGetAvailableAccessGroups(int fileID, int viewerID);
        IDataReader UserFileGetFile(int fileID, int viewerID);
        void UserFileSaveFile(int lastModifyUser, int fileID, int sortOrder, string fileName, string description, string accessXml, int folderID);
        void UserFileUpdateSortOrders(int lastModifyUser, string sortXML);
        IDataReader UserFileGetJobsForFile(int fileID, int viewerID);
        IDataReader UserFileGetFolderDDLB(int userID);
        IDataReader UserFileGetFileDDLB(int folderID, int userID);
        /// <summary>
        /// matchOn is a byte here but an int in UserFileUploadJobAdd. A value above 255 fits only
        /// the latter.
        /// </summary>
        DataSet UserFileUploadValidateUsers(string fileXML, byte matchOn);
        /// <summary>
        /// Returns an int that the job calls below take as jobID.
        /// </summary>
        int UserFileUploadJobAdd(int lastModifyUser, int fileID, string dataFileName, int matchOn, string fileXML);
        IDataReader UserFileUploadJobDetailGet(int jobID, int viewerID);
        IDataReader UserFileUploadJobGet(int jobID, string fileXML, int viewerID);
        IDataReader UserFileUploadJobUsersWithoutFileGet(int jobID, int viewerID);
        /// <summary>
        /// Takes both a status and file XML. UserFileUploadJobStatusSave has the same shape with
        /// the status named differently.
        /// </summary>
        void UserFileUploadJobSave(int jobID, string fileXML, int jobStatus, int lastModifyID);
        void UserFileUploadJobDelete(int jobID, int lastModifyID);
        IDataReader UserFileUploadGetProcessedJob(int jobID, int fileID, int viewerID);
        IDataReader UserFileProfileChannelGet(bool viewAll, int userID, int viewerID);
        /// <summary>
        /// Folders are passed as one string and the result count is capped by numberOfItems.
        /// viewAll widens the result.
        /// </summary>
        IDataReader UserFilePortalChannelGet(string folderList, int numberOfItems, bool viewAll, int viewerID);
        IDataReader UserFileGetFilesForUser(int userID, int viewerID);
        /// <summary>
        /// Unlike UserFileDeleteFile, this also takes a userId alongside the file.
        /// </summary>
        void UserFileDeleteFileDetail(int fileID, int userId, int lastModifyID);
        void UserFileUploadJobStatusSave(int jobID, string fileXML, int status, int lastModifyID);
        IDataReader UserFileGetFileDetail(int fileID, int userID, int viewerID);
    }
}
