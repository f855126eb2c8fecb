/*
 * Serves as the data object and service gateway for shared user files and their folders. Each
 * static method gets the database provider for one school through
 * DbProviderFactory.GetDbProvider(schoolID), then either runs a command or turns the rows it
 * returns into UserFile objects with cCBO. The same class holds folder rows, file rows, per-user
 * detail rows and channel rows, and each property names the column or columns it maps from. The
 * instance methods build a download URL from FolderID, FileID, Description and ActualUserFile, so
 * those must be filled first. UserFileGet is the one query that also stores that URL in
 * DownloadLink.
 */
namespace sellaRel.nUserFile;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml.Serialization;
using Newtonsoft.Json;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using sellaRel.nTools;
using Microsoft.VisualBasic;
using System.Web;
using System.Web.Configuration;
	[Serializable()]
	public class UserFile : BaseObj
	{


		#region attributes

		private int _FileID;
		private int _FolderID;
		private string _FolderDescription;
		private int _SortOrder;
		private string _Description;
		private int _FileSize;
		private int _UserCount;
		private int _FolderSort;
		private System.Boolean _Active;
		private string _FileDetail;
		private int _JobID;
		private System.DateTime _UploadDate;
		private string _UploadedFile;
		private int _RoleID;
		private string _RoleDescription;
		private System.DateTime _PublishDate;
		private System.DateTime _ExpireDate;
		private string _ActualUserFile;
		private int _ViewableUserID;
		private string _ViewableUserFirstName;
		private string _ViewableUserLastName;
		private string _CreatedBy;
		/// <summary>
		/// Has no DALColumn, so it is only set in code: UserFileGet stores the built URL here.
		/// </summary>
		private string _downloadLink;

		#endregion

		#region properties

		[DALColumn("user_file_id")]
		public int FileID {
			get { return _FileID; }
			set { _FileID = value; }
		}

		[DALColumn("user_folder_id")]
		public int FolderID {
			get { return _FolderID; }
			set { _FolderID = value; }
		}
		/// <summary>
		/// Maps from two column names, which lets folder queries that return either a name or a
		/// description column fill the same property.
		/// </summary>
		[DALColumn("user_folder_name"), DALColumn("user_folder_description")]
		public string FolderDescription {
			get { return _FolderDescription; }
			set { _FolderDescription = value; }
		}

		[DALColumn("user_file_sort_order"), DALColumn("sort_order")]
		public int SortOrder {
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		[DALColumn("user_file_name"), DALColumn("dup_file_name")]
		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}

		[DALColumn("user_file_total_size"), DALColumn("actual_user_filesize")]
		public int FileSize {
			get { return _FileSize; }
			set { _FileSize = value; }
		}

		[DALColumn("number_of_users"), DALColumn("user_file_number_of_users")]
		public int UserCount {
			get { return _UserCount; }
			set { _UserCount = value; }
		}

		[DALColumn("user_folder_sort_order")]
		public int FolderSort {
			get { return _FolderSort; }
			set { _FolderSort = value; }
		}

		[DALColumn("user_folder_is_active")]
		public System.Boolean Active {
			get { return _Active; }
			set { _Active = value; }
		}

		[DALColumn("additional_detail")]

		public string FileDetail {
			get { return _FileDetail; }
			set { _FileDetail = value; }
		}

		[DALColumn("upload_job_id")]

		public int JobID {
			get { return _JobID; }
			set { _JobID = value; }
		}

		[DALColumn("upload_date")]

		public System.DateTime UploadDate {
			get { return _UploadDate; }
			set { _UploadDate = value; }
		}

		/// <summary>
		/// UploadedFile and ActualUserFile both map from actual_user_filename; ActualUserFile can
		/// also map from actual_user_file.
		/// </summary>
		[DALColumn("actual_user_filename")]
		public string UploadedFile {
			get { return _UploadedFile; }
			set { _UploadedFile = value; }
		}

		[DALColumn("role_id")]
		public int RoleID {
			get { return _RoleID; }
			set { _RoleID = value; }
		}


		[DALColumn("access_group")]
		public string RoleDescription {
			get { return _RoleDescription; }
			set { _RoleDescription = value; }
		}


		[DALColumn("publish_date")]
		public System.DateTime PublishDate {
			get { return _PublishDate; }
			set { _PublishDate = value; }
		}


		[DALColumn("expire_date")]
		public System.DateTime ExpireDate {
			get { return _ExpireDate; }
			set { _ExpireDate = value; }
		}

		/// <summary>
		/// GetDownloadLinkHref encrypts this value into the "a" query parameter.
		/// </summary>
		[DALColumn("actual_user_filename"), DALColumn("actual_user_file")]
		public string ActualUserFile {
			get { return _ActualUserFile; }
			set { _ActualUserFile = value; }
		}

		[DALColumn("viewable_user_id")]
		public int ViewableUserID {
			get { return _ViewableUserID; }
			set { _ViewableUserID = value; }
		}


		[DALColumn("viewable_user_firstname")]
		public string ViewableUserFirstName {
			get { return _ViewableUserFirstName; }
			set { _ViewableUserFirstName = value; }
		}


		[DALColumn("viewable_user_lastname")]
		public string ViewableUserLastName {
			get { return _ViewableUserLastName; }
			set { _ViewableUserLastName = value; }
		}


		[DALColumn("created_by_user")]
		public string CreatedBy {
			get { return _CreatedBy; }
			set { _CreatedBy = value; }
		}

		public string DownloadLink {
			get { return _downloadLink; }
			set { _downloadLink = value; }
		}
		#endregion

		#region business logic
		//*******************************************\\
		//*     FOLDERS                             *\\
		//*******************************************\\
		public static bool ValidateFolderName(int schoolID, int folderID, string folderName)
		{
			// The provider gets the folder name first and the folder id second, the reverse of
			// this method's parameter order.
			return DbProviderFactory.GetDbProvider(schoolID).UserFileFolderNameValidate(folderName, folderID);
		}


		//*******************************************\\
		//*     FILES                               *\\
		//*******************************************\\
		public static List<UserFile> ValidateFileNames(int schoolID, int folderID, string fileNames)
		{
			// fileNames is passed on as one string, and the provider's result rows are mapped into
			// UserFile objects, one per row.
			return cCBO.FillList<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFileFileNameValidate(folderID, fileNames));
		}

		//*******************************************\\
		//*	FOLDERS					                *\\
		//*******************************************\\

		/// <summary>
		/// Saves a Folder
		/// </summary>
		public static void SaveFolder(int schoolID, int lastModifyUser, int folderID, int sortOrder, string description, System.Boolean active, string fileXml)
		{
			// fileXml is passed through unchanged, so the provider alone decides what it must
			// contain.
			DbProviderFactory.GetDbProvider(schoolID).UserFileSaveFolder(lastModifyUser, folderID, sortOrder, description, active, fileXml);
		}

		public static List<UserFile> GetAllFolders(int schoolID, int viewerID)
		{
			return cCBO.FillList<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFileGetAllFolders(viewerID));
		}

		public static List<UserFile> GetFilesForFolder(int schoolID, int viewerID, int folderID)
		{
			// The provider takes the folder id before the viewer id, the reverse of this method's
			// parameters; keep that order if the signature changes.
			return cCBO.FillList<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFileGetFilesForFolder(folderID, viewerID));

		}

		public static void DeleteFile(int schoolID, int lastModifyUser, int fileID)
		{
			// The provider takes the file id first and the modifying user second.
			DbProviderFactory.GetDbProvider(schoolID).UserFileDeleteFile(fileID, lastModifyUser);
		}

		public static void DeleteFolder(int schoolID, int lastModifyUser, int folderID)
		{
			DbProviderFactory.GetDbProvider(schoolID).UserFileDeleteFolder(folderID, lastModifyUser);
		}
		/// <summary>
		/// Retrieves details for a specific file
		/// </summary>
		public static List<UserFile> GetFile(int schoolID, int viewerID, int fileID)
		{
			// Returns a list even though one file is asked for, because FillList maps every row
			// the provider returns.
			return cCBO.FillList<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFileGetFile(fileID, viewerID));
		}

		/// <summary>
		/// Saves a file
		/// </summary>
		public static void SaveFile(int schoolID, int lastModifyUser, int fileID, int sortOrder, string fileName, string description, string accessXml, int folderID)
		{
			// accessXml and folderID go through unchanged, with lastModifyUser moved to the front
			// for the provider.
			DbProviderFactory.GetDbProvider(schoolID).UserFileSaveFile(lastModifyUser, fileID, sortOrder, fileName, description, accessXml, folderID);
		}

		public static void UpdateSortOrders(int schoolID, int lastModifyUser, string sortXML)
		{
			// All sort changes arrive as one XML string, so several rows can be reordered in a
			// single provider call.
			DbProviderFactory.GetDbProvider(schoolID).UserFileUpdateSortOrders(lastModifyUser, sortXML);
		}

		//*******************************************\\
		//*	FOLDERS					                *\\
		//*******************************************\\
		public static List<UserFile> GetFolderDDLB(int schoolID, int userID)
		{
			// Rows for a folder drop-down list for the given user, mapped with the same column
			// rules as full folder rows.
			return cCBO.FillList<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFileGetFolderDDLB(userID));
		}

		//*******************************************\\
		//*	FILES					                *\\
		//*******************************************\\
		public static List<UserFile> GetFileDDLB(int schoolID, int folderID, int userID)
		{
			return cCBO.FillList<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFileGetFileDDLB(folderID, userID));
		}

		//*******************************************\\
		//*	USER FILES					                *\\
		//*******************************************\\
		public static DataSet UploadValidateUsers(int schoolID, string fileXML, byte matchOn)
		{
			// Returns the provider's DataSet as is, without mapping it into UserFile objects.
			// matchOn is a byte here but an int in UploadJobAdd.
			return DbProviderFactory.GetDbProvider(schoolID).UserFileUploadValidateUsers(fileXML, matchOn);
		}

		public static int UploadJobAdd(int schoolID, int lastModifyUser, int fileID, string dataFileName, int matchOn, string fileXML)
		{
			// Returns the provider's integer result unchanged.
			return DbProviderFactory.GetDbProvider(schoolID).UserFileUploadJobAdd(lastModifyUser, fileID, dataFileName, matchOn, fileXML);
		}

		//*******************************************\\
		//*	USER PROFILE					                *\\
		//*******************************************\\

		public static List<UserFile> ProfileChannelGet(int schoolID, System.Boolean viewAll, int userID, int viewerID)
		{
			// Calls the same provider method as UserFileGet, but leaves DownloadLink unset.
			return cCBO.FillList<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFileProfileChannelGet(viewAll, userID, viewerID));
		}

		//*******************************************\\
		//*	CHANNELS					                *\\
		//*******************************************\\
		public static List<UserFile> PortalChannelGet(int schoolID, string folderList, int numberOfItems, System.Boolean viewAll, int viewerID)
		{
			return cCBO.FillList<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFilePortalChannelGet(folderList, numberOfItems, viewAll, viewerID));
		}

		//*******************************************\\
		//*	USER FILES FOR USER				                *\\
		//*******************************************\\
		public static List<UserFile> GetFilesForUser(int schoolID, int viewerID, int userID)
		{
			return cCBO.FillList<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFileGetFilesForUser(userID, viewerID));
		}

		//*******************************************\\
		//*	USER FILES DETAILS FOR USER			    *\\
		//*******************************************\\
		public static void DeleteFileDetail(int schoolID, int fileID, int userId, int lastModifyID)
		{
			DbProviderFactory.GetDbProvider(schoolID).UserFileDeleteFileDetail(fileID, userId, lastModifyID);
		}
		public static UserFile GetFileDetail(int schoolID, int fileID, int userID, int viewerID)
		{
			// Uses FillType rather than FillList, so the result is a single UserFile instead of a
			// list.
			return cCBO.FillType<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFileGetFileDetail(fileID, userID, viewerID));
		}	

		//*******************************************\\
		//*	USER FILES MYPODIUM				                *\\
		//*******************************************\\
		public static List<UserFile> UserFileGet(int schoolID, System.Boolean viewAll, int userID, int viewerID)
		{
			List<UserFile> userfiles;
			// Same query as ProfileChannelGet. The extra step below fills DownloadLink on each
			// row.
			userfiles = cCBO.FillList<UserFile>(DbProviderFactory.GetDbProvider(schoolID).UserFileProfileChannelGet(viewAll, userID, viewerID));
			userfiles.ForEach(x =>
                {
                    // The link is built with userID as showUserID, so it carries the profile owner
                    // rather than the viewer. An empty list leaves nothing to fill.
                    x.DownloadLink = x.GetDownloadLinkHref(schoolID, userID);
                });
			return userfiles;
		}

		/// <summary>
		/// Turns a byte count into text with binary units. For example, 1536 bytes gives 1536 /
		/// 1024 = 1.5, and Math.Round rounds that to even, so the result is "2 KB", while 2560
		/// gives 2.5 and becomes "2 KB". MB and GB values keep one decimal: 1572864 gives "1.5 MB".
		/// Counts from 1 to 1023 give, for example, "500 Bytes". Zero or a negative count matches
		/// no branch and returns an empty string.
		/// </summary>
		public static string FormatKilobytes(long totalBytes)
		{
			string size = string.Empty;

			if (totalBytes >= 1073741824)
			{
				// The double is turned into text with the current culture, so the decimal
				// separator follows the thread's culture.
				size = System.Math.Round(Convert.ToDouble(totalBytes) / 1073741824, 1) + " GB";
			}
			else if (totalBytes >= 1048576) 
			{
				size = System.Math.Round(Convert.ToDouble(totalBytes) / 1048576, 1) + " MB";
			}
			else if (totalBytes >= 1024) 
			{
				// KB values are rounded to a whole number, unlike MB and GB.
				size = System.Math.Round(Convert.ToDouble(totalBytes) / 1024) + " KB";
			}
			else if (totalBytes < 1024 && totalBytes > 0) 
			{
				size = totalBytes + " Bytes";
			}

			return size;
		}
		/// <summary>
		/// Wraps GetDownloadLinkHref in an anchor tag. The text is either the fixed word "View" or
		/// the file's Description.
		/// </summary>
		public string GetDownloadLink(HttpContext context, int schoolID, string linkClass, bool viewLink, int showUserID)
		{
			string txt;

			if (viewLink)
			{
				txt = "View";
			}
			else
			{
				// Description is HTML-encoded because it becomes the visible link text in the
				// markup.
				txt = HttpUtility.HtmlEncode(this.Description);
			}

			string href = "<a href=\"" + this.GetDownloadLinkHref(schoolID, showUserID) + "\" class=\"" + linkClass + "\">" + txt + "</a>";

			return href;

		}

		/// <summary>
		/// Builds a relative Download.aspx URL with six query values: school, folder, file, file
		/// name, actual file and user. Each is encrypted with cEncryption.EncryptTripleDES and then
		/// URL-encoded, so the encrypted text can be sent as a query value. The ids go in through
		/// ToString; Description and ActualUserFile go in as stored.
		/// </summary>
		public string GetDownloadLinkHref(int schoolID, int showUserID)
		{
			System.Text.StringBuilder href = new System.Text.StringBuilder("/podium/UserFiles/Download.aspx?s=");
			href.Append(HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(schoolID.ToString())));
			href.Append("&fo=");
			href.Append(HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(this.FolderID.ToString())));
			href.Append("&f=");
			href.Append(HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(this.FileID.ToString())));
			href.Append("&fn=");
			href.Append(HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(this.Description)));
			href.Append("&a=");
			href.Append(HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(this.ActualUserFile)));
			href.Append("&uid=");
			href.Append(HttpUtility.UrlEncode(cEncryption.EncryptTripleDES(showUserID.ToString())));

			return href.ToString();
		}
		#endregion
	}
