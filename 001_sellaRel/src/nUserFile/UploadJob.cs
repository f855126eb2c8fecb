/*
 * Represents a bulk upload job for a user file, and reads, saves and deletes jobs through the
 * school's user-file data provider. Reads map rows onto UploadJob by the DALColumn names, either
 * as a list per file or as a single job via FillType. Writes pass the job id, an XML payload, an
 * integer status and the acting user id. GetProcessedJob hands the raw reader to the caller.
 */
using System;
using System.Collections.Generic;

using quateBex;
using System.Data.SqlClient;
using System.Data;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserFile
{
	[Serializable]
	public class UploadJob : BaseObj
	{
		/// <summary>
		/// Unnumbered members take 0, 1 and 2 in order, matching job_status; SaveJob and
		/// JobStatusSave take the int, e.g. (int)JobStatuses.Processed is 2.
		/// </summary>
		public enum JobStatuses { In_Progress, Awaiting_Processing, Processed };

		#region Member Variables
		int _JobID;
		int _FileID;
		int _FolderID;
		int _UserCount;
		JobStatuses _JobStatus;
		DateTime _UploadDate;
		int _FileCount;
		string _FileDescription;
		string _FolderDescription;
		int _ErrorCount;
		string _UploadUserName;
		#endregion

		#region Public Properties
		[DALColumn("upload_job_id")]
		public int JobID
		{
			get { return _JobID; }
			set { _JobID = value; }
		}

		[DALColumn("user_file_id")]
		public int FileID
		{
			get { return _FileID; }
			set { _FileID = value; }
		}

		[DALColumn("user_folder_id")]
		public int FolderID
		{
			get { return _FolderID; }
			set { _FolderID = value; }
		}

		/// <summary>
		/// Either column name fills this property, so result sets that report processed counts and
		/// those that report counts in the file both load into UserCount; FileCount below works the
		/// same way.
		/// </summary>
		[DALColumn("processed_num_of_users")]
		[DALColumn("number_of_users_in_file")]
		public int UserCount
		{
			get { return _UserCount; }
			set { _UserCount = value; }
		}

		[DALColumn("job_status")]
		public JobStatuses JobStatus
		{
			get { return _JobStatus; }
			set { _JobStatus = value; }
		}

		[DALColumn("upload_date")]
		public DateTime UploadDate
		{
			get { return _UploadDate; }
			set { _UploadDate = value; }
		}

		[DALColumn("number_of_files_uploaded")]
		[DALColumn("processed_num_of_files")]
		public int FileCount
		{
			get { return _FileCount; }
			set { _FileCount = value; }
		}

		[DALColumn("user_file_name")]
		public string FileDescription
		{
			get { return _FileDescription; }
			set { _FileDescription = value; }
		}

		[DALColumn("user_folder_description")]
		public string FolderDescription
		{
			get { return _FolderDescription; }
			set { _FolderDescription = value; }
		}

		[DALColumn("errors")]
		public int ErrorCount
		{
			get { return _ErrorCount; }
			set { _ErrorCount = value; }
		}

		[DALColumn("upload_user_name")]
		public string UploadUserName
		{
			get { return _UploadUserName; }
			set { _UploadUserName = value; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The int parameters are ordered differently across these methods: viewerID before fileID
		/// here, jobID before viewerID in GetJobDetails, and user id before jobID in DeleteJob.
		/// Since all are int, a swapped argument still compiles.
		/// </summary>
		public static List<UploadJob> GetJobsForFile(int schoolID, int viewerID, int fileID)
		{
		    return cCBO.FillList<UploadJob>(
		        ((IDbDataProviderForUserFiles) DbProviderFactory.GetDbProvider(schoolID))
		            .UserFileGetJobsForFile(fileID, viewerID));
		}

		public static UploadJob GetJobDetails(int schoolID, int jobID, int viewerID)
		{
			return cCBO.FillType<UploadJob>(
			    ((IDbDataProviderForUserFiles) DbProviderFactory.GetDbProvider(schoolID))
			        .UserFileUploadJobDetailGet(jobID, viewerID));
		}

		public static void SaveJob(int schoolID, int jobID, string fileXML, int jobStatus, int viewerID)
		{
			((IDbDataProviderForUserFiles) DbProviderFactory.GetDbProvider(schoolID))
				.UserFileUploadJobSave(jobID, fileXML, jobStatus, viewerID);
		}

		public static void DeleteJob(int schoolID, int lastModifyUserID, int jobID)
		{
			((IDbDataProviderForUserFiles) DbProviderFactory.GetDbProvider(schoolID)).UserFileUploadJobDelete(jobID, lastModifyUserID);
		}

        /// <summary>
        /// The caller owns the returned reader and must close or dispose it.
        /// </summary>
        public static IDataReader GetProcessedJob(int schoolID, int jobID, int fileID, int viewerID)
		{
			return ((IDbDataProviderForUserFiles) DbProviderFactory.GetDbProvider(schoolID))
				.UserFileUploadGetProcessedJob(jobID, fileID, viewerID);
		}

		public static void JobStatusSave(int schoolID, int jobID, string fileXML, int status, int lastModifyID)
		{
			((IDbDataProviderForUserFiles) DbProviderFactory.GetDbProvider(schoolID))
				.UserFileUploadJobStatusSave(jobID, fileXML, status, lastModifyID);
		}
		#endregion
	}
}
