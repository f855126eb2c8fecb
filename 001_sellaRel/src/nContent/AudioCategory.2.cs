/*
 * Manages audio categories. It reads a paged list or a single category, and saves or deletes one
 * through the CreateObject, UpdateObject and DeleteObject hooks it overrides from GroupItem. Each
 * operation logs through cLogger first, then gets the school's data provider from
 * DbProviderFactory. Reads are mapped back by cCBO using the DALColumn names, while the DataMember
 * names shape the serialized form. Deleting also removes audio files from the school's folder on
 * disk, using the file names that the provider's delete call returns.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum;
using System.Configuration;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class AudioCategory: sellaRel.nCommon.GroupItem, IAudioCategory
    {
        #region Instance Variables

        private bool _long_description_ind;
        private bool _public_group_ind;
        private int _is_public;
        private int _used_in;
        private string _preview_url;
        private bool _photo_caption_ind;
        private bool _photo_description_ind;
        private bool _photo_title_ind;
        private string _security_roles;
        private int _max_page_num;
        private int _total_rows;
        private bool _feed_ind;

        #endregion

        #region Data Members

        [DALColumn("id")]
        [DataMember(Name = "GroupId")]
        public override int group_id { get => base.group_id; set => base.group_id = value; }

        [DALColumn("description")]
        [DALColumn("group_name")]
        [DataMember(Name = "GroupName")]
        public override string group_name { get => base.group_name; set => base.group_name = value; }

        [DataMember]
        [DALColumn("long_description_ind")]
        public bool LongDescriptionInd { get { return _long_description_ind; } set { _long_description_ind = value; } }

        [DataMember]
        [DALColumn("public_group_ind")]
        public bool PublicGroupInd { get { return _public_group_ind; } set { _public_group_ind = value; } }

        [DataMember]
        [DALColumn("is_public")]
        public int IsPublic { get { return _is_public; } set { _is_public = value; } }

        [DataMember]
        [DALColumn("used_in")]
        public int UsedIn { get { return _used_in; } set { _used_in = value; } }

        [DALColumn("preview_url")]
        [DataMember]
        public string PreviewUrl { get { return _preview_url; } set { _preview_url = value; } }

        [DataMember]
        [DALColumn("photo_caption_ind")]
        public bool CaptionInd { get { return _photo_caption_ind; } set { _photo_caption_ind = value; } }

        [DataMember]
        [DALColumn("photo_description_ind")]
        public bool DescriptionInd { get { return _photo_description_ind; } set { _photo_description_ind = value; } }

        [DataMember]
        [DALColumn("photo_title_ind")]
        public bool TitleInd { get { return _photo_title_ind; } set { _photo_title_ind = value; } }

        [DataMember]
        [DALColumn("security_roles")]
        public string SecurityRolesXml { get { return _security_roles; } set { _security_roles = value; } }

        /// <summary>
        /// MaxPageNum and TotalRows are filled from the max_page_num and total_rows columns,
        /// alongside the category data, when the paged list query returns them.
        /// </summary>
        [DALColumn("max_page_num")]
        [DataMember]
        public int MaxPageNum { get { return _max_page_num; } set { _max_page_num = value; } }

        [DALColumn("total_rows")]
        [DataMember]
        public int TotalRows { get { return _total_rows; } set { _total_rows = value; } }

        [DataMember]
        [DALColumn("feed_ind")]
        public bool FeedInd { get { return _feed_ind; } set { _feed_ind = value; } }

        #endregion

        #region Methods

        /// <summary>
        /// Passes search and the optional rowsPerPage and pageNumber straight to the provider.
        /// Nulls are not replaced with defaults here, so their meaning is left to the provider.
        /// Each reader row becomes one AudioCategory.
        /// </summary>
        public static List<AudioCategory> AudioCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AudioCategory.AudioCategoryList", cEnum.ActionType.READ);
            IDataReader reader = null;
            IDbDataProviderForAudio prov = DbProviderFactory.GetDbProvider(schoolId);

            reader = prov.AudioCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<AudioCategory> obj = cCBO.FillList<AudioCategory>(reader);
            return obj;
        }

        public static AudioCategory AudioCategoryDetail(int schoolId, int loggedInUserId, int categoryId)
        {
            // Logging runs before the id check, so a call with a rejected categoryId is still
            // logged.
            cLogger.LogBLAction(schoolId, loggedInUserId, "AudioCategoryDetail", cEnum.ActionType.READ);

            // A zero or negative id fails at once with cBLException, before any database call is
            // made.
            if (categoryId <= 0)
                throw new sellaRel.nBlExceptions.cBLException("categoryId must be greater than zero.", ExceptionCode.DALInvalidParams, null);

            IDataReader reader = null;
            IDbDataProviderForAudio prov = DbProviderFactory.GetDbProvider(schoolId);

            reader = prov.AudioCategoryDetail(loggedInUserId, categoryId);

            AudioCategory obj = cCBO.FillType<AudioCategory>(reader);

            return obj;
        }

        /// <summary>
        /// school_id must be set, because its .Value is read both for logging and for choosing the
        /// provider.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AudioCategory.CreateObject", cEnum.ActionType.CREATE);
            // group_id is reset to zero before AudioCategorySave, so a create always sends 0 as
            // the id. The id the provider returns then replaces it and is handed back to the
            // caller.
            group_id = 0;
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).AudioCategorySave(loggedInUserId, group_id, this);
            return group_id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AudioCategory.UpdateObject", cEnum.ActionType.CREATE);
            // Unlike a create, this sends the current group_id. Whatever id the provider returns
            // is stored back on the object.
            group_id = DbProviderFactory.GetDbProvider(school_id.Value).AudioCategorySave(loggedInUserId, group_id, this);
            return group_id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AudioCategory.DeleteObject", cEnum.ActionType.CREATE);

            // Ids below 1 are rejected before the provider is called, so nothing is deleted and no
            // files are touched.
            if (group_id < 1)
                throw new cBLException("Audio Category ID must be greater than zero and not null.", ExceptionCode.DALInvalidParams);

            // The delete call returns a reader whose rows carry filename and thumb_filename. The
            // using block closes that reader once every row has been handled.
            using (IDataReader reader2 = DbProviderFactory.GetDbProvider(school_id.Value).AudioCategoryDelete(loggedInUserId, this.group_id))
            {
            // The folder is built by plain string concatenation: the ftpimagesPhysicalPath
            // setting, then the school id, then audio. The setting must therefore end with a path
            // separator. For example, a setting of D:\ftp\ with school 12 gives D:\ftp\12\audio\.
            string filepath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + school_id.Value.ToString() + "\\audio\\";
            // Each row can name both a main file and a thumbnail, and both are removed from that
            // same folder.
            while (reader2.Read())
            {
                if (reader2["filename"] != null)
                    DeleteExistingFile(filepath + reader2["filename"]);
                if (reader2["thumb_filename"] != null)
                    DeleteExistingFile(filepath + reader2["thumb_filename"]);
            }
            }

            return group_id;
        }

        /// <summary>
        /// Files that do not exist are skipped, and any exception from File.Delete is swallowed.
        /// This way, one file that cannot be removed does not stop the remaining deletions or make
        /// DeleteObject throw.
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

        #endregion
    }
}
