/*
 * Maps video categories onto the shared group item, with group_id and group_name filled from the
 * id and description columns, plus display, security and paging fields. Static methods load a
 * paged list or one category for a user. The base class's create, update and delete hooks save or
 * remove a category through the school's provider, opened from school_id.Value. Deleting also
 * removes the category's video and thumbnail files from the school's video folder, using the file
 * names the delete call returns.
 */
using sellaRel.nCommon;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using System.Collections.Generic;
using System.Configuration;
using sellaRel.nBlExceptions;
using System.Data;
using System.IO;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "")]
    public class VideoCategory : GroupItem, IVideoCategory
    {
        [DALColumn("id")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "GroupId")]
        public override int group_id { get => base.group_id; set => base.group_id = value; }

        /// <summary>
        /// group_name is mapped to both the group_name and description columns and serialized as
        /// GroupName.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "GroupName")]
        [DALColumn("group_name")]
        [DALColumn("description")]
        public override string group_name { get => base.group_name; set => base.group_name = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("long_description_ind")]
        public bool LongDescriptionInd { get; set; }

        [DALColumn("public_group_ind")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PublicGroupInd { get; set; }

        [DALColumn("is_public")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IsPublic { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("used_in")]
        public int UsedIn { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("photo_caption_ind")]
        public bool CaptionInd { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("photo_description_ind")]
        public bool DescriptionInd { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("photo_title_ind")]
        public bool TitleInd { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("security_roles")]
        public string SecurityRolesXml { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("max_page_num")]
        public int MaxPageNum { get; set; }

        [DALColumn("total_rows")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TotalRows { get; set; }

        /// <summary>
        /// Get the List of Categories Avaliable for the logged in user
        /// </summary>
        public static List<VideoCategory> VideoCategoryList(int schoolId, int loggedInUserId, 
            string search, int? rowsPerPage, int? pageNumber)
        {

            // Search text and paging values go to the provider as given, nulls included.
            IDataReader listReader = DbProviderFactory.GetDbProvider(schoolId).VideoCategoryList(loggedInUserId,
                search, rowsPerPage, pageNumber);
            List<VideoCategory> list = cCBO.FillList<VideoCategory>(listReader);
            return list;
        }

        /// <summary>
        /// Get a Videos Category
        /// </summary>
        public static VideoCategory VideoCategoryDetail(int schoolId, int loggedInUserId, int categoryId)
        {
            // A categoryId of zero or less throws ArgumentOutOfRange before any provider is
            // opened.
            if (categoryId <=0)
                throw new cBLException("categoryId must be greater than zero.", ExceptionCode.ArgumentOutOfRange);

            IDataReader st = DbProviderFactory.GetDbProvider(schoolId).VideoCategoryDetail(loggedInUserId,categoryId);
            return cCBO.FillType<VideoCategory>(st);
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // group_id is reset to 0 first so the save always receives 0 on create, even if the
            // object held an id; the returned id then replaces it.
            group_id = 0;
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).VideoCategorySave(loggedInUserId,
                group_id, this);

            return group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Update sends the current group_id and keeps whatever id the save returns.
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).VideoCategorySave(loggedInUserId,
                group_id, this);

            return group_id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // A group_id below 1 throws before anything is deleted.
            if (group_id < 1)
            {
                throw new cBLException("Video Category ID must be greater than zero and not null.", ExceptionCode.ArgumentOutOfRange);
            }

            IDataReader outputFileReader;
            // The delete call returns a reader whose rows carry filename and thumb_filename, which
            // are removed from disk only after this database call.
            outputFileReader = DbProviderFactory.GetDbProvider(school_id.Value).VideoCategoryDelete(loggedInUserId,group_id);

            // The folder is the ftpimagesPhysicalPath setting, then the school id, then a video
            // subfolder. No separator is added after the setting, so it must end with one.
            // Example: a setting ending in images\ and school 42 give images\42\video\.
            string serverPath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + school_id.Value.ToString() + "\\video\\";
            using (outputFileReader)
            while (outputFileReader.Read())
            {
                // A database null reads as DBNull rather than null and passes this check. Joined
                // to the folder it yields the folder path itself, which File.Exists reports false
                // for, so nothing is deleted.
                if (outputFileReader["filename"] != null)
                {
                    DeleteExistingFile(serverPath + outputFileReader["filename"]);
                }
                if (outputFileReader["thumb_filename"] != null)
                {
                    DeleteExistingFile(serverPath + outputFileReader["thumb_filename"]);
                }
            }
            return group_id;
        }

        /// <summary>
        /// Deletes the file only when it exists and swallows any failure, so a locked or vanished
        /// file never aborts the loop after the database delete has run.
        /// </summary>
        private void DeleteExistingFile(string sourceName)
        {
            if (File.Exists(sourceName))
            {
                try
                {
                    File.Delete(sourceName);
                }
                catch
                {

                }
            }
        }
    }
}
