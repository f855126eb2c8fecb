/*
 * Models a user file together with the folder that holds it, and wraps every folder and file
 * operation of the user-files area: name checks, saving and deleting, sort orders, drop-down
 * lists, upload validation and jobs, channel lists and per-user file details. Each static method
 * looks up the school's provider with DbProviderFactory.GetDbProvider and casts it to
 * IDbDataProviderForUserFiles. It either returns the provider's result directly or maps rows to
 * UserFile objects through the inherited FillList or FillType. Several properties list two
 * DALColumn names, so one class serves the rows of queries whose column names differ. UserFileGet
 * gives each file a DownloadLink through GetDownloadLinkHref, which encrypts and URL-encodes every
 * query value; GetDownloadLink wraps that href in an anchor tag.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Web;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using quateBex;
using sellaRel.nTools;
using sellaRel.nUserManagement;
using quateBex.nDalInterfaces;
using sellaRel.nSecurity;

namespace sellaRel.nUserFile
{
    [DataContract, Serializable]
    public class UserFile : BaseObj
    {
        private int _FileID;
        [DataMember, DALColumn("user_file_id")]
        public int FileID
        {
            get { return this._FileID; }
            set { this._FileID = value; }
        }

        private int _FolderID;
        [DataMember, DALColumn("user_folder_id")]
        public int FolderID
        {
            get { return this._FolderID; }
            set { this._FolderID = value; }
        }

        private string _FolderDescription;
        /// <summary>
        /// Lists two column names, so folder queries that return user_folder_name and those that
        /// return user_folder_description both fill this property.
        /// </summary>
        [DataMember, DALColumn("user_folder_description"), DALColumn("user_folder_name")]
        public string FolderDescription
        {
            get { return this._FolderDescription; }
            set { this._FolderDescription = value; }
        }

        private int _SortOrder;
        [DataMember, DALColumn("sort_order"), DALColumn("user_file_sort_order")]
        public int SortOrder
        {
            get { return this._SortOrder; }
            set { this._SortOrder = value; }
        }

        private string _Description;
        /// <summary>
        /// Maps dup_file_name or user_file_name. GetDownloadLink shows this value as link text, and
        /// GetDownloadLinkHref sends it encrypted as the fn parameter.
        /// </summary>
        [DataMember, DALColumn("dup_file_name"), DALColumn("user_file_name")]
        public string Description
        {
            get { return this._Description; }
            set { this._Description = value; }
        }

        private int _FileSize;
        [DataMember, DALColumn("user_file_total_size"), DALColumn("actual_user_filesize")]
        public int FileSize
        {
            get { return this._FileSize; }
            set { this._FileSize = value; }
        }

        private int _UserCount;
        [DataMember, DALColumn("user_file_number_of_users"), DALColumn("number_of_users")]
        public int UserCount
        {
            get { return this._UserCount; }
            set { this._UserCount = value; }
        }

        private int _FolderSort;
        [DataMember, DALColumn("user_folder_sort_order")]
        public int FolderSort
        {
            get { return this._FolderSort; }
            set { this._FolderSort = value; }
        }

        private bool _Active;
        [DataMember, DALColumn("user_folder_is_active")]
        public bool Active
        {
            get { return this._Active; }
            set { this._Active = value; }
        }

        private string _FileDetail;
        [DataMember, DALColumn("additional_detail")]
        public string FileDetail
        {
            get { return this._FileDetail; }
            set { this._FileDetail = value; }
        }

        private int _JobID;
        [DataMember, DALColumn("upload_job_id")]
        public int JobID
        {
            get { return this._JobID; }
            set { this._JobID = value; }
        }

        private DateTime _UploadDate;
        [DataMember, DALColumn("upload_date")]
        public DateTime UploadDate
        {
            get { return this._UploadDate; }
            set { this._UploadDate = value; }
        }

        private string _UploadedFile;
        /// <summary>
        /// Names the same column, actual_user_filename, that ActualUserFile also lists.
        /// </summary>
        [DataMember, DALColumn("actual_user_filename")]
        public string UploadedFile
        {
            get { return this._UploadedFile; }
            set { this._UploadedFile = value; }
        }

        private int _RoleID;
        [DataMember, DALColumn("role_id")]
        public int RoleID
        {
            get { return this._RoleID; }
            set { this._RoleID = value; }
        }

        private string _RoleDescription;
        [DataMember, DALColumn("access_group")]
        public string RoleDescription
        {
            get { return this._RoleDescription; }
            set { this._RoleDescription = value; }
        }

        private DateTime _PublishDate;
        [DataMember, DALColumn("publish_date")]
        public DateTime PublishDate
        {
            get { return this._PublishDate; }
            set { this._PublishDate = value; }
        }

        private DateTime _ExpireDate;
        [DataMember, DALColumn("expire_date")]
        public DateTime ExpireDate
        {
            get { return this._ExpireDate; }
            set { this._ExpireDate = value; }
        }

        private string _ActualUserFile;
        /// <summary>
        /// Can come from actual_user_file or actual_user_filename. GetDownloadLinkHref sends it
        /// encrypted as the a parameter.
        /// </summary>
        [DataMember, DALColumn("actual_user_file"), DALColumn("actual_user_filename")]
        public string ActualUserFile
        {
            get { return this._ActualUserFile; }
            set { this._ActualUserFile = value; }
        }

        private int _ViewableUserID;
        [DataMember, DALColumn("viewable_user_id")]
        public int ViewableUserID
        {
            get { return this._ViewableUserID; }
            set { this._ViewableUserID = value; }
        }

        private string _ViewableUserFirstName;
        [DataMember, DALColumn("viewable_user_firstname")]
        public string ViewableUserFirstName
        {
            get { return this._ViewableUserFirstName; }
            set { this._ViewableUserFirstName = value; }
        }

        private string _ViewableUserLastName;
        [DataMember, DALColumn("viewable_user_lastname")]
        public string ViewableUserLastName
        {
            get { return this._ViewableUserLastName; }
            set { this._ViewableUserLastName = value; }
        }

        private string _CreatedBy;
        [DataMember, DALColumn("created_by_user")]
        public string CreatedBy
        {
            get { return this._CreatedBy; }
            set { this._CreatedBy = value; }
        }

        #region DataMembers
        /// <summary>
        /// Has no DALColumn. UserFileGet fills it only after the rows have been loaded.
        /// </summary>
        [DataMember]
        public string DownloadLink { get; set; }
        #endregion

        #region STATIC

        /// <summary>
        /// Returns the provider's answer for folderName within folderID. Note that the provider
        /// takes the name first and the id second.
        /// </summary>
        public static bool ValidateFolderName(int schoolID, int folderID, string folderName)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return provider.UserFileFolderNameValidate(folderName, folderID);
        }

        /// <summary>
        /// fileNames goes to the provider as one string. The result is read from the UserFile
        /// objects built from the returned rows, not from a bool.
        /// </summary>
        public static List<UserFile> ValidateFileNames(int schoolID, int folderID, string fileNames)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UserFile>(provider.UserFileFileNameValidate(folderID, fileNames));
        }

        /// <summary>
        /// fileXml travels with the folder fields in a single call. This provider call takes
        /// lastModifyUser first, while the delete calls below take it last.
        /// </summary>
        public static void SaveFolder(int schoolID, int lastModifyUser, int folderID, int sortOrder, string description, bool active, string fileXml)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            provider.UserFileSaveFolder(lastModifyUser, folderID, sortOrder, description, active, fileXml);
        }

        public static List<UserFile> GetAllFolders(int schoolID, int viewerID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UserFile>(provider.UserFileGetAllFolders(viewerID));
        }

        /// <summary>
        /// The parameters arrive as viewerID, folderID, but the provider expects folderID,
        /// viewerID. Keep that order when editing.
        /// </summary>
        public static List<UserFile> GetFilesForFolder(int schoolID, int viewerID, int folderID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UserFile>(provider.UserFileGetFilesForFolder(folderID, viewerID));
        }

        /// <summary>
        /// The provider takes fileID and then lastModifyUser, the reverse of this method's own
        /// parameter order.
        /// </summary>
        public static void DeleteFile(int schoolID, int lastModifyUser, int fileID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            provider.UserFileDeleteFile(fileID, lastModifyUser);
        }

        public static void DeleteFolder(int schoolID, int lastModifyUser, int folderID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            provider.UserFileDeleteFolder(folderID, lastModifyUser);
        }

        public static List<UserFile> GetFile(int schoolID, int viewerID, int fileID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UserFile>(provider.UserFileGetFile(fileID, viewerID));
        }

        /// <summary>
        /// accessXml goes to the provider in the same call as the name, description, sort order and
        /// folder, so one call saves everything about the file.
        /// </summary>
        public static void SaveFile(int schoolID, int lastModifyUser, int fileID, int sortOrder, string fileName, string description, string accessXml, int folderID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            provider.UserFileSaveFile(lastModifyUser, fileID, sortOrder, fileName, description, accessXml, folderID);
        }

        /// <summary>
        /// All new sort orders travel together in sortXML as one batch.
        /// </summary>
        public static void UpdateSortOrders(int schoolID, int lastModifyUser, string sortXML)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            provider.UserFileUpdateSortOrders(lastModifyUser, sortXML);
        }

        public static List<UserFile> GetFolderDDLB(int schoolID, int userID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UserFile>(provider.UserFileGetFolderDDLB(userID));
        }

        public static List<UserFile> GetFileDDLB(int schoolID, int folderID, int userID )
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UserFile>(provider.UserFileGetFileDDLB(folderID, userID));
        }

        /// <summary>
        /// Returns the provider's DataSet as it is, without mapping it to objects. matchOn is a
        /// byte here but an int in UploadJobAdd.
        /// </summary>
        public static DataSet UploadValidateUsers(int schoolID, string fileXML, byte matchOn)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return provider.UserFileUploadValidateUsers(fileXML, matchOn);
        }

        /// <summary>
        /// Returns the int the provider gives back, unchanged.
        /// </summary>
        public static int UploadJobAdd(int schoolID, int lastModifyUser, int fileID, string dataFileName, int matchOn, string fileXML)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return provider.UserFileUploadJobAdd(lastModifyUser, fileID, dataFileName, matchOn, fileXML);
        }

        /// <summary>
        /// Makes the same provider call as UserFileGet but builds no download links.
        /// </summary>
        public static List<UserFile> ProfileChannelGet(int schoolID, bool viewAll, int userID, int viewerID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UserFile>(provider.UserFileProfileChannelGet(viewAll, userID, viewerID));
        }

        public static List<UserFile> PortalChannelGet(int schoolID, string folderList, int numberOfItems, bool viewAll, int viewerID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UserFile>(provider.UserFilePortalChannelGet(folderList, numberOfItems, viewAll, viewerID));
        }

        public static List<UserFile> GetFilesForUser(int schoolID, int viewerID, int userID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UserFile>(provider.UserFileGetFilesForUser(userID, viewerID));
        }

        public static void DeleteFileDetail(int schoolID, int fileID, int userId, int lastModifyID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            provider.UserFileDeleteFileDetail(fileID, userId, lastModifyID);
        }

        /// <summary>
        /// FillType maps a single row to one UserFile, where the other getters use FillList to
        /// build a list.
        /// </summary>
        public static UserFile GetFileDetail(int schoolID, int fileID, int userID, int viewerID)
        {
            return FillType<UserFile>(((IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID))
                .UserFileGetFileDetail(fileID, userID, viewerID));
        }
        #endregion
        #region USER FILES

        /// <param name="userID">The user who owns the files</param>
        public static List<UserFile> UserFileGet(int schoolID, bool viewAll, int userID, int viewerID)
        {
            // Loads the owner's files through UserFileProfileChannelGet, so viewAll and viewerID
            // decide which files come back.
            List<UserFile> files =
                FillList<UserFile>(((IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID)).UserFileProfileChannelGet(viewAll, userID, viewerID));
            // Every link is built with userID, the owner, as showUserID. The uid parameter
            // therefore names the file's owner, not the viewer.
            files.ForEach(item => item.DownloadLink = item.GetDownloadLinkHref(schoolID, userID));
             
            return files;
        }

        /// <summary>
        /// Takes a byte count and picks the largest unit of 1024 that fits: GB and MB are rounded
        /// to one decimal, KB to a whole number, and smaller positive counts stay in bytes. Zero
        /// and negative counts fall through every branch and return an empty string.
        /// </summary>
        public static string FormatKilobytes(long totalBytes)
        {
            string formatValue = string.Empty;
            if (totalBytes >= Math.Pow(2, 30))
            {
                // Example: 1,610,612,736 bytes divided by 2^30 is 1.5, which gives "1.5 GB". The
                // double becomes text in the current culture, so the decimal separator can vary.
                double d = Math.Round(Convert.ToDouble(totalBytes / Math.Pow(2, 30)), 1);
                formatValue = d + " GB";
            }
            else if (totalBytes >= Math.Pow(2, 20))
            {
                double d = Math.Round(Convert.ToDouble(totalBytes / Math.Pow(2, 20)), 1);
                formatValue = d + " MB";
            }
            else if (totalBytes >= Math.Pow(2, 10))
            {
                // Example: 1536 bytes gives 1.5, and Math.Round rounds halves to even by default,
                // so the result is "2 KB". 2560 bytes gives 2.5, which also shows as "2 KB".
                double d = Convert.ToDouble(totalBytes / Math.Pow(2, 10));
                formatValue = Math.Round(d) + " KB";
            }
            else if (totalBytes < 1024 && totalBytes > 0)
            {
                // Reached for 1 to 1023 bytes; for example, 500 gives "500 Bytes".
                formatValue = totalBytes + " Bytes";
            }
            return formatValue;

        }

        /// <summary>
        /// When viewLink is true the link text is the fixed word View; otherwise it is the file's
        /// Description, HTML-encoded. linkClass goes into the class attribute as given.
        /// </summary>
        public string GetDownloadLink(
            HttpContext context, 
            int schoolID,
            string linkClass,
            bool viewLink,
            int showUserID)
        {
            string theText;
            if (viewLink)
                theText = "View";
            else
                theText = HttpUtility.HtmlEncode(this.Description);

            // The href comes from GetDownloadLinkHref, so this anchor and the DownloadLink set in
            // UserFileGet always point to the same target for a given file and user.
            string retval = "<a href=\"" +
                this.GetDownloadLinkHref(schoolID, showUserID) + "\" class=\"" + linkClass + "\">" +
                theText +
                "</a>";

            return retval;
        }

        /// <summary>
        /// Builds a root-relative URL to the download page with six query values, s, fo, f, fn, a
        /// and uid, for the school, folder, file, description, stored file name and user. Each
        /// value is turned into a string, encrypted with cEncryption.EncryptTripleDES and then
        /// URL-encoded. The receiving page therefore has to decrypt each value it reads from the
        /// query string.
        /// </summary>
        public string GetDownloadLinkHref(int schoolID, int showUserID)
        {
            StringBuilder retval = new StringBuilder("/podium/UserFiles/Download.aspx?s=");
            retval.Append(
                HttpUtility.UrlEncode(
                cEncryption.EncryptTripleDES(schoolID.ToString())));

            retval.Append("&fo=");
            retval.Append(
                HttpUtility.UrlEncode(
                cEncryption.EncryptTripleDES(this.FolderID.ToString())));

            retval.Append("&f=");
            retval.Append(
                HttpUtility.UrlEncode(
                cEncryption.EncryptTripleDES(this.FileID.ToString())));

            retval.Append("&fn=");
            retval.Append(
                HttpUtility.UrlEncode(
                cEncryption.EncryptTripleDES(this.Description)));

            retval.Append("&a=");
            retval.Append(
                HttpUtility.UrlEncode(
                cEncryption.EncryptTripleDES(this.ActualUserFile)));

            retval.Append("&uid=");
            // showUserID is chosen by the caller; UserFileGet passes the file owner's id.
            retval.Append(
                HttpUtility.UrlEncode(
                cEncryption.EncryptTripleDES(showUserID.ToString())));

            return retval.ToString();
        }
        #endregion
    }
}
