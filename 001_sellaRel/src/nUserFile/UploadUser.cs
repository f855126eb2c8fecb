/*
 * Holds one row of a bulk upload job: the user a file was matched to, the file name as given and
 * as stored, and counts of users, files and errors with a status. The two static getters look up
 * the school's data provider through DbProviderFactory and cast it to IDbDataProviderForUserFiles.
 * They then turn the returned rows into UploadUser objects with the inherited FillList. Nothing is
 * cached, so every call goes back to the provider.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Web;
using System.Collections.Generic;
using quateBex;
using System.Text.RegularExpressions;
using sellaRel.nTools;
using sellaRel.nUserManagement;
using quateBex.nDalInterfaces;
using Regex = System.Text.RegularExpressions.Regex;
using sellaRel.nSecurity;

namespace sellaRel.nUserFile
{
    /// <summary>
    /// With both DataContract and Serializable, only the DataMember properties take part in
    /// data-contract serialization, while the Serializable attribute lets field-based serializers
    /// use the class as well.
    /// </summary>
    [DataContract, Serializable]
    public class UploadUser : BaseObj
    {
        /// <summary>
        /// Key of the job detail row this object was read from.
        /// </summary>
        private int _UploadJobDetailID;
        [DALColumn("upload_job_detail_id"), DataMember]
        public int UploadJobDetailID
        {
            get { return this._UploadJobDetailID; }
            set { this._UploadJobDetailID = value; }
        }

        private int _UserCount;
        [DALColumn("number_of_users_in_file"), DataMember]
        public int UserCount
        {
            get { return this._UserCount; }
            set { this._UserCount = value; }
        }

        /// <summary>
        /// Status, FirstName and LastName carry no DALColumn name, unlike the counts and file names
        /// around them. The backing field for Status is declared further down.
        /// </summary>
        [DataMember]
        public UploadJob.JobStatuses Status
        {
            get { return this._Status; }
            set { this._Status = value; }
        }

        private int _FileCount;
        [DALColumn("number_of_files_uploaded"), DataMember]
        public int FileCount
        {
            get { return this._FileCount; }
            set { this._FileCount = value; }
        }

        private int _ErrorCount;
        [DataMember, DALColumn("errors")]
        public int ErrorCount
        {
            get { return this._ErrorCount; }
            set { this._ErrorCount = value; }
        }

        private int _UserID;
        [DataMember, DALColumn("user_id")]
        public int UserID
        {
            get { return this._UserID; }
            set { this._UserID = value; }
        }

        private string _FirstName;
        [DataMember]
        public string FirstName
        {
            get { return this._FirstName; }
            set { this._FirstName = value; }
        }

        private string _LastName;
        [DataMember]
        public string LastName
        {
            get { return this._LastName; }
            set { this._LastName = value; }
        }

        /// <summary>
        /// UserFileNameP and TempFileName are kept apart from ActualFilename, so the name from the
        /// upload, the temporary name and the name in use can all differ.
        /// </summary>
        private string _UserFileNameP;
        [DataMember, DALColumn("user_filename_p")]
        public string UserFileNameP
        {
            get { return this._UserFileNameP; }
            set { this._UserFileNameP = value; }
        }

        private string _TempFileName;
        [DataMember, DALColumn("temp_filename")]
        public string TempFileName
        {
            get { return this._TempFileName; }
            set { this._TempFileName = value; }
        }

        private UploadJob.JobStatuses _Status;

        private string _StatusText;
        [DALColumn("status_text"), DataMember]
        public string StatusText
        {
            get { return this._StatusText; }
            set { this._StatusText = value; }
        }

        private string _ActualFilename;

        /// <summary>
        /// if this is not the actual file name that is being used, it could be renamed because it is a dup
        /// then this is the actual name
        /// </summary>
        [DALColumn("actual_filename"), DataMember]
        public string ActualFilename
        {
            get { return this._ActualFilename; }
            set { this._ActualFilename = value; }
        }

        /// <summary>
        /// fileXML goes to UserFileUploadJobGet unchanged, together with the job and viewer ids. No
        /// parsing or checking happens here.
        /// </summary>
        public static List<UploadUser> GetJob(int schoolID, int jobID, string fileXML, int viewerID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UploadUser>(provider.UserFileUploadJobGet(jobID, fileXML, viewerID));
        }

        /// <summary>
        /// Takes the same provider route as GetJob but sends no file XML.
        /// UserFileUploadJobUsersWithoutFileGet decides which users of the job have no file.
        /// </summary>
        public static List<UploadUser> UsersWithoutFileGet(int schoolID, int jobID, int viewerID)
        {
            IDbDataProviderForUserFiles provider = (IDbDataProviderForUserFiles)DbProviderFactory.GetDbProvider(schoolID);
            return FillList<UploadUser>(provider.UserFileUploadJobUsersWithoutFileGet(jobID, viewerID));
        }
    }
}
