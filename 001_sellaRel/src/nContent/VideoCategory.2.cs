/*
 * Maps a video category row to a serializable group item and sends its reads, saves and deletes
 * through the database provider for its school. The two static methods log a read, get a reader
 * from the provider and hand it to cCBO to build objects. CreateObject, UpdateObject and
 * DeleteObject override the base class hooks; each logs the action first and uses school_id.Value,
 * so school_id must be set before they run. Deleting also removes from disk the video and
 * thumbnail files named in the rows the delete returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using sellaRel.nCommon;
using sellaRel.nMembershipProvider;
using sellaRel.nResource;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nMembershipProvider;
using quateBex.nResource;
using clEnum.nCommon;
using clEnum.nContent;
using clEnum.nMembershipProvider;
using clEnum.nResource;

namespace sellaRel.nContent
{
    /// <summary>
    /// An empty DataContract namespace serializes members without a namespace, and the DataMember
    /// names on the overridden properties expose group_id and group_name as GroupId and GroupName.
    /// </summary>
    [DataContract(Namespace = "")]
    public class VideoCategory : GroupItem, IVideoCategory
    {
        #region Public Properties

        [DALColumn("id")]
        [DataMember(Name = "GroupId")]
        public override int group_id
        {
            get { return base.group_id; }

            set { base.group_id = value; }
        }

        /// <summary>
        /// Carries two DALColumn names, description and group_name, so the property can be matched
        /// under either column name.
        /// </summary>
        [DALColumn("description")]
        [DALColumn("group_name")]
        [DataMember(Name = "GroupName")]
        public override string group_name
        {
            get { return base.group_name; }

            set { base.group_name = value; }
        }

        private bool _longDescInd;

        [DALColumn("long_description_ind")]
        [DataMember]
        public Boolean LongDescriptionInd
        {
            get { return _longDescInd; }
            set { _longDescInd = value; }
        }

        private bool _publicGrpInd;

        [DALColumn("public_group_ind")]
        [DataMember]
        public bool PublicGroupInd
        {
            get { return _publicGrpInd; }
            set { _publicGrpInd = value; }
        }

        private int _isPublic;

        [DALColumn("is_public")]
        [DataMember]
        public int IsPublic
        {
            get { return _isPublic; }
            set { _isPublic = value; }
        }

        private int _usedIn;

        [DataMember]
        [DALColumn("used_in")]
        public int UsedIn
        {
            get { return _usedIn; }
            set { _usedIn = value; }
        }

        private string _previewUrl;

        [DataMember]
        [DALColumn("preview_url")]
        public string PreviewUrl
        {
            get { return _previewUrl; }
            set { _previewUrl = value; }
        }

        private bool _captionInd;

        [DataMember]
        [DALColumn("photo_caption_ind")]
        public Boolean CaptionInd
        {
            get { return _captionInd; }
            set { _captionInd = value; }
        }

        private bool _descriptionInd;

        [DataMember]
        [DALColumn("photo_description_ind")]
        public Boolean DescriptionInd
        {
            get { return _descriptionInd; }
            set { _descriptionInd = value; }
        }

        private bool _titleInd;

        [DALColumn("photo_title_ind")]
        [DataMember]
        public Boolean TitleInd
        {
            get { return _titleInd; }
            set { _titleInd = value; }
        }

        private string _securityRolesXml;

        [DALColumn("security_roles")]
        [DataMember]
        public string SecurityRolesXml
        {
            get { return _securityRolesXml; }
            set { _securityRolesXml = value; }
        }

        private int _maxPageNum;

        [DALColumn("max_page_num")]
        [DataMember]
        public int MaxPageNum
        {
            get { return _maxPageNum; }
            set { _maxPageNum = value; }
        }

        private int _totalrows;

        [DALColumn("total_rows")]
        [DataMember]
        public int TotalRows
        {
            get { return _totalrows; }
            set { _totalrows = value; }
        }
        #endregion

        /// <summary>
        /// Returns one page of categories filtered by search; null rowsPerPage and pageNumber are
        /// passed straight to the provider, which decides how they are treated.
        /// </summary>
        public static List<VideoCategory> VideoCategoryList(int schoolId, int loggedInUserId, string search, Int32? rowsPerPage, Int32? pageNumber)
        {
            // Log call
            cLogger.LogBLAction(schoolId, loggedInUserId, "VideoCategory.VideoCategoryList",
                                clEnum.cEnum.ActionType.Read);

            //Get records
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).VideoCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);

            List<VideoCategory> list = cCBO.FillList<VideoCategory>(reader);
            return list;
        }

        public static VideoCategory VideoCategoryDetail(int schoolId, int loggedInUserId, int categoryId)
        {
            // Log call
            cLogger.LogBLAction(schoolId, loggedInUserId, "VideoCategoryDetail",
                                clEnum.cEnum.ActionType.Read);
            // The id check follows the log call, so an invalid id is still logged as a read; zero
            // and negative ids throw before any database call.
            if (categoryId <= 0)
            {
                throw new nBlExceptions.cBLException("categoryId must be greater than zero.", nBlExceptions.ExceptionCode.InvalidId, null);
            }
            return cCBO.FillType<VideoCategory>(
                DbProviderFactory.GetDbProvider(schoolId).VideoCategoryDetail(loggedInUserId, categoryId));
        }

        #region Private Methods

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "VideoCategory.CreateObject", clEnum.cEnum.ActionType.Create);
            // Setting group_id to 0 first means the save always receives 0 on create, whatever id
            // the caller left on the object; the id the provider returns is then stored and
            // returned.
            group_id = 0;

            group_id = DbProviderFactory.GetDbProvider(school_id.Value).VideoCategorySave(loggedInUserId, group_id, this);

            return group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "VideoCategory.UpdateObject", clEnum.cEnum.ActionType.Update);

            // Uses the same VideoCategorySave call as CreateObject but passes the current
            // group_id, then overwrites group_id with the id the provider returns.
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).VideoCategorySave(loggedInUserId, group_id, this);

            return group_id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "VideoCategory.DeleteObject", clEnum.cEnum.ActionType.Delete);

            if (group_id < 1)
            {
                throw new nBlExceptions.cBLException("Video Category ID must be greater than zero and not null.", nBlExceptions.ExceptionCode.InvalidId);
            }
            // Delete the object

            using (IDataReader reader = DbProviderFactory.GetDbProvider(school_id.Value).VideoCategoryDelete(loggedInUserId, group_id))
            {
            // Concatenates the ftpimagesPhysicalPath setting, the school id and a video folder, so
            // the setting must end with a separator; for a setting of D:\ftp\ and school 12,
            // filename a.mp4 becomes D:\ftp\12\video\a.mp4.
            string ftpimagePhysPath = System.Configuration.ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + school_id.Value.ToString() + "\\video\\";
            // For each row the delete returns, both the video file and its thumbnail file are
            // removed.
            while (reader.Read())
            {
                if (reader["filename"] != null)
                    DeleteExistingFile(ftpimagePhysPath + reader["filename"]);
                if (reader["thumb_filename"] != null)
                    DeleteExistingFile(ftpimagePhysPath + reader["thumb_filename"]);

            }
            }
            return group_id;
        }

        /// <summary>
        /// Deletes the file only if it exists and ignores any exception from the delete, so a file
        /// that cannot be removed never stops DeleteObject from returning.
        /// </summary>
        private void DeleteExistingFile(string sourceName)
        {
            if (System.IO.File.Exists(sourceName))
            {
                try
                {
                    System.IO.File.Delete(sourceName);
                }
                catch
                {

                }
            }
        }

        #endregion
    }
}
