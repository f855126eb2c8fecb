/*
 * Represents an audio category: a group item whose settings, security roles and paging totals are
 * filled from the school's data provider. It also carries out the category's list, detail, save
 * and delete operations. The static methods read rows through the provider and map them by
 * DALColumn name, while protected overrides supply the base class's create, update and delete
 * steps for the logged-in user. Deleting also removes the category's audio files: the provider
 * returns their names, and each file and thumbnail is then removed from the school's audio folder
 * on disk.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Xml.Serialization;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public class AudioCategory : GroupItem, IAudioCategory
    {
        #region Properties

        [DALColumn("id")]
        [DataMember(Name = "GroupId")]
        public override int group_id
        {
            get { return base.group_id; }
            set { base.group_id = value; }
        }

        /// <summary>
        /// Carries mappings to both the description and group_name columns, and reads and writes
        /// the base class's value as group_id does above.
        /// </summary>
        [DALColumn("description")]
        [DataMember(Name = "GroupName")]
        [DALColumn("group_name")]
        public override string group_name
        {
            get { return base.group_name; }
            set { base.group_name = value; }
        }

        [DALColumn("long_description_ind"), DataMember]
        public bool LongDescriptionInd { get; set; }

        [DALColumn("public_group_ind"), DataMember]
        public bool PublicGroupInd { get; set; }

        [DALColumn("is_public"), DataMember]
        public int IsPublic { get; set; }

        [DataMember, DALColumn("used_in")]
        public int UsedIn { get; set; }

        [DataMember, DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        [DALColumn("photo_caption_ind"), DataMember]
        public bool CaptionInd { get; set; }

        [DALColumn("photo_description_ind"), DataMember]
        public bool DescriptionInd { get; set; }

        [DALColumn("photo_title_ind"), DataMember]
        public bool TitleInd { get; set; }

        [DALColumn("security_roles"), DataMember]
        public string SecurityRolesXml { get; set; }

        [DALColumn("max_page_num"), DataMember]
        public int MaxPageNum { get; set; }

        [DALColumn("total_rows"), DataMember]
        public int TotalRows { get; set; }

        [DataMember, DALColumn("feed_ind")]
        public bool FeedInd { get; set; }





        #endregion

        #region methods
        /// <summary>
        /// Returns one page of categories for the logged-in user, filtered by the search text.
        /// rowsPerPage and pageNumber pass through to the provider as given, null included.
        /// </summary>
        public static List<AudioCategory> AudioCategoryList(int schoolId, int loggedInUserId, string search
            , int? rowsPerPage, int? pageNumber)
        {
            IDbDataProviderForAudio provider = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForAudio;
            IDataReader reader = provider.AudioCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<AudioCategory> list = cCBO.FillList<AudioCategory>(reader);
            return list;

        }

        /// <summary>
        /// Fetches the provider before validating, then rejects any id of zero or below, such as 0
        /// or -3, with a DATAERROR exception before any query runs.
        /// </summary>
        public static AudioCategory AudioCategoryDetail(int schoolId, int loggedInUserId, int categoryId)
        {
            IDbDataProviderForAudio provider = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForAudio;
            
            // Throw an error if they passed an incorrect value for categoryId.
            if (categoryId <= 0)
            {
                throw new cBLException("categoryId must be greater than zero.", nBlExceptions.ExceptionCode.DATAERROR, null);
            }

            return cCBO.FillType<AudioCategory>(provider.AudioCategoryDetail(loggedInUserId, categoryId));
            

        }


        #region CUD
        protected override int CreateObject(int loggedInUserId)
        {
            // Zeroing the id first means the save always receives 0 for a new category, whatever
            // group_id held before. The id the provider returns then replaces it.
            this.group_id = 0;
            group_id = (DbProviderFactory.GetDbProvider((int)school_id) as IDbDataProviderForAudio).AudioCategorySave(loggedInUserId, group_id, this);
            return group_id;

        }
        protected override int UpdateObject(int loggedInUserId)
        {
            // Update differs from create only in passing the current group_id to the same save
            // call.
            group_id = (DbProviderFactory.GetDbProvider((int)school_id) as IDbDataProviderForAudio).AudioCategorySave(loggedInUserId, group_id, this);
            return group_id;
        }
        protected override int DeleteObject(int loggedInUserId)
        {
            if (this.group_id < 1)
            {
                throw new cBLException("Audio Category ID must be greater than zero and not null.", nBlExceptions.ExceptionCode.DATAERROR);
            }


            // get the files of the category being deleted
            using (IDataReader reader = (DbProviderFactory.GetDbProvider((int)school_id) as IDbDataProviderForAudio).AudioCategoryDelete(loggedInUserId, group_id))
            {

            // For example, a configured path of D:\ftp\ and school 12 give D:\ftp\12\audio\. Each
            // file name from the reader is appended to it as is.
            string imageDir = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + ((int)school_id).ToString() + "\\audio\\";

            // loop through the returned files and remove them from the directory
            while (reader.Read())
            {
                // Each returned row may name a main file, a thumbnail or both, and the two columns
                // are checked and deleted separately.
                if (reader["filename"] != null)
                {
                    this.DeleteExistingFile(imageDir + reader["filename"]);
                }

                if (reader["thumb_filename"] != null)
                {
                    this.DeleteExistingFile(imageDir + reader["thumb_filename"]);
                }


            }
            }



            // Returns the id of the deleted category, which the object still holds.
            return this.group_id;

        }


        /// ------------------------------------------------------------------------
        /// <summary>
        /// Deletes the current file.
        /// </summary>
        /// <param name="sourceName">Name of the source file.</param>
        /// ------------------------------------------------------------------------
        private void DeleteExistingFile(string sourceName)
        {
            // Check if the old file is still there.
            if (File.Exists(sourceName))
            {
                // if so, delete it.  If not, do nothing.
                try
                {
                    // Any failure to delete, such as a locked file, is caught and ignored, so one
                    // bad file does not stop the loop over the remaining rows.
                    File.Delete(sourceName);
                }
                catch
                {
                    // do nothing
                }
            }
        }
        #endregion


        #endregion

    }
}
