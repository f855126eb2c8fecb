/*
 * Declares the user file calls. It covers validating folder and file names, saving, reading and
 * deleting folders and files with their access groups, sort orders, drop-down lists, profile and
 * portal channel reads, and upload jobs that match users from a file XML string. Reads return
 * IDataReader objects the caller must close.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
	public interface IDbDataProviderForUserFiles
	{
        bool UserFileFolderNameValidate(string folderName, int folderID);
        /// <summary>
        /// The folder name check returns bool, while this file name check returns a reader built
        /// from folderID and a file XML string.
        /// </summary>
        IDataReader UserFileFileNameValidate(int folderID, string fileXML);
        void UserFileSaveFolder(int lastModifyUser, int folderID, int sortOrder, string description, bool active, string fileXml);
        IDataReader UserFileGetAllFolders(int viewerID);
        IDataReader UserFileGetAllAccessGroups(int viewerID);
        IDataReader UserFileGetFilesForFolder(int folderID, int viewerID);
        void UserFileDeleteFile(int fileID, int lastModifyID);
        void UserFileDeleteFolder(int folderID, int lastModifyID);
        IDataReader UserFileGetAvailableAccessGroups(int fileID, int viewerID);
        IDataReader UserFileGetFile(int fileID, int viewerID);
        /// <summary>
        /// Access groups travel as one accessXml string alongside the file fields and folderID.
        /// </summary>
        void UserFileSaveFile(int lastModifyUser, int fileID, int sortOrder, string fileName,
            string description, string accessXml, int folderID);
        void UserFileUpdateSortOrders(int lastModifyUser, string sortXML);
        IDataReader UserFileGetJobsForFile(int fileID, int viewerID);
        IDataReader UserFileGetFolderDDLB(int userID);
        IDataReader UserFileGetFileDDLB(int folderID, int userID);
        /// <summary>
        /// matchOn is a byte here but an int in UserFileUploadJobAdd, so a caller passing the same
        /// value across both calls must convert it.
        /// </summary>
        DataSet UserFileUploadValidateUsers(string fileXML, byte matchOn);
        /// <summary>
        /// Adding a job returns an int, and the later job calls are all keyed by a jobID.
        /// </summary>
        int UserFileUploadJobAdd(int lastModifyUser, int fileID, string dataFileName, int matchOn, string fileXML);
        IDataReader UserFileUploadJobDetailGet(int jobID, int viewerID);
        IDataReader UserFileUploadJobGet(int jobID, string fileXML, int viewerID);
        IDataReader UserFileUploadJobUsersWithoutFileGet(int jobID, int viewerID);
        /// <summary>
        /// Both job saves take a jobID, a file XML string, a status int and the modifying user.
        /// </summary>
        void UserFileUploadJobSave(int jobID, string fileXML, int jobStatus, int lastModifyID);
        void UserFileUploadJobDelete(int jobID, int lastModifyID);
        IDataReader UserFileUploadGetProcessedJob(int jobID, int fileID, int viewerID);
        IDataReader UserFileProfileChannelGet(bool viewAll, int userID, int viewerID);
        /// <summary>
        /// folderList is a single string, numberOfItems an int, and viewAll a plain bool flag.
        /// </summary>
        IDataReader UserFilePortalChannelGet(string folderList, int numberOfItems, bool viewAll, int viewerID);
        IDataReader UserFileGetFilesForUser(int userID, int viewerID);
        void UserFileDeleteFileDetail(int fileID, int userId, int lastModifyID);
        void UserFileUploadJobStatusSave(int jobID, string fileXML, int status, int lastModifyID);
        IDataReader UserFileGetFileDetail(int fileID, int userID, int viewerID);
	}
}
