/*
 * Represents one user row within an upload job: the user, the file names recorded for them, a
 * status text and per-user counts. Both static methods read rows from the school's user-file data
 * provider and map them by DALColumn names into a list.
 */
using System;
using System.Collections.Generic;

using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserFile
{
	[Serializable]
	public class UploadUser : BaseObj
	{
		#region Member Variables
		int _UploadJobDetailID;
		int _UserID;
		string _FirstName;
		string _LastName;
		string _UserFileNameP;
		string _TempFileName;
		UploadJob.JobStatuses _Status;
		string _StatusText;
		int _UserCount;
		int _FileCount;
		int _ErrorCount;
		#endregion

		#region Public Properties
        string _ActualFilename;
        [DALColumn("actual_filename")]
        public string ActualFilename
        {
            get { return _ActualFilename; }
            set { _ActualFilename = value; }
        }

		[DALColumn("upload_job_detail_id")]
		public int UploadJobDetailID
		{
			get { return _UploadJobDetailID; }
			set { _UploadJobDetailID = value; }
		}

		/// <summary>
		/// These count columns share their names with UploadJob's, so the same result-set columns
		/// fill either type.
		/// </summary>
		[DALColumn("number_of_users_in_file")]
		public int UserCount
		{
			get { return _UserCount; }
			set { _UserCount = value; }
		}

		/// <summary>
		/// Reuses UploadJob's three-state enum; unlike most properties here it has no DALColumn
		/// attribute, and neither do FirstName and LastName.
		/// </summary>
		public UploadJob.JobStatuses Status
		{
			get { return _Status; }
			set { _Status = value; }
		}

		[DALColumn("number_of_files_uploaded")]
		public int FileCount
		{
			get { return _FileCount; }
			set { _FileCount = value; }
		}

		[DALColumn("errors")]
		public int ErrorCount
		{
			get { return _ErrorCount; }
			set { _ErrorCount = value; }
		}

		[DALColumn("user_id")]
		public int UserID
		{
			get { return _UserID; }
			set { _UserID = value; }
		}

		public string FirstName
		{
			get { return _FirstName; }
			set { _FirstName = value; }
		}

		public string LastName
		{
			get { return _LastName; }
			set { _LastName = value; }
		}

		[DALColumn("user_filename_p")]
		public string UserFileNameP
		{
			get { return _UserFileNameP; }
			set { _UserFileNameP = value; }
		}

		[DALColumn("temp_filename")]
		public string TempFileName
		{
			get { return _TempFileName; }
			set { _TempFileName = value; }
		}

		[DALColumn("status_text")]
		public string StatusText
		{
			get { return _StatusText; }
			set { _StatusText = value; }
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// fileXML is passed to the provider together with the job id, and each returned row
		/// becomes one UploadUser.
		/// </summary>
		public static List<UploadUser> GetJob(int schoolID, int jobID, string fileXML, int viewerID)
		{
			return cCBO.FillList<UploadUser>(((IDbDataProviderForUserFiles) DbProviderFactory.GetDbProvider(schoolID))
                .UserFileUploadJobGet(jobID, fileXML, viewerID));
		}

		/// <summary>
		/// Takes no XML; only the job id and viewer id reach the provider.
		/// </summary>
		public static List<UploadUser> UsersWithoutFileGet(int schoolID, int jobID, int viewerID)
		{
			return cCBO.FillList<UploadUser>(((IDbDataProviderForUserFiles) DbProviderFactory.GetDbProvider(schoolID))
				.UserFileUploadJobUsersWithoutFileGet(jobID, viewerID));
		}
		#endregion
	}
}
