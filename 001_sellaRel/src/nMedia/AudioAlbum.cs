/*
 * Loads a school's audio albums through that school's database provider, fills in each album's
 * audio items when asked, and saves an album by writing its groups and files as two XML strings.
 * The list overloads all pass their arguments to one overload, which queries MediaAlbumGet for
 * audio album content and maps the rows with cCBO.FillList. AudioAlbumListDetailPC then loads the
 * items of each album, with an optional cap on the total count. SaveAlbum needs school_id set and
 * AudioItems non-null, because BuildGroupsXML casts school_id for group lookups and BuildFileXml
 * enumerates every item. AttachedMediaGet sets school_id on the albums it returns so they can be
 * saved later.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using sellaRel.nSchoolInfo;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nCommon;
using quateBex.nBusObjInterfaces.nMedia;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nMedia
{
    public class AudioAlbum : Album
    {
        #region Properties

        /// <summary>
        /// Null until something assigns it, such as AudioAlbumListDetailPC. BuildFileXml enumerates
        /// it directly, so it must be set before SaveAlbum is called.
        /// </summary>
        private List<AudioItem> _audioItems;

        [DALSubInfo(typeof(AudioItem))]
        public List<AudioItem> AudioItems
        {
            get { return _audioItems; }
            set { _audioItems = value; }
        }

        #endregion

        #region AlbumGet

        /// <summary>
        /// AlbumGetList - Gets a list of all Audio albums accessible by the logged in user
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="includeGroupsXml"></param>
        /// <param name="viewBy"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static List<AudioAlbum> AudioAlbumGetList(int schoolId, int loggedInUserId, String includeGroupsXml, MediaPageSettings.ViewByOptions viewBy, Nullable<DateTime> startDate, Nullable<DateTime> endDate)
        {
            // The association stays the enum value cast from -1 unless no user is logged in (id
            // 0), in which case Individual is used.
            cEnum.AssociationEnum association = (cEnum.AssociationEnum) (-1);
            if (loggedInUserId == 0)
                association = cEnum.AssociationEnum.Individual;

            // Passes displayGroups 1, no category filter and onMessageInd false. The groups XML,
            // view option and date range come from the caller.
            return AudioAlbumGetList(schoolId, loggedInUserId, 1, association, null,
                                         includeGroupsXml, viewBy, startDate, endDate, false);

        }

        // Used for RSS feed
        public static List<AudioAlbum> AudioAlbumGetList(int schoolId, int loggedInUserId, cEnum.AssociationEnum association,
                                                            int categoryId, bool onMessageInd)
        {
            // Passes displayGroups 0, no groups XML, view All and no date range, so only the
            // category, association and message flag narrow the list.
            return AudioAlbumGetList(schoolId, loggedInUserId, 0, association, categoryId,
                                         null, MediaPageSettings.ViewByOptions.All, null, null, onMessageInd);
        }

        public static List<AudioAlbum> AudioAlbumGetList(int schoolId, int loggedInUserId, int displayGroups, cEnum.AssociationEnum association,
                                                int? categoryId, String includeGroupsXml, MediaPageSettings.ViewByOptions viewBy,
                                                  Nullable<DateTime> startDate, Nullable<DateTime> endDate, bool onMessageInd)
        {
            // Every overload ends here. The content type is fixed to AudioAlbum, and viewBy is
            // passed as its int value.
            IDataReader ds = DbProviderFactory.GetDbProvider(schoolId).MediaAlbumGet(loggedInUserId, displayGroups, association,
                                                                                    cEnum.ContentEnum.AudioAlbum, categoryId, includeGroupsXml, false, (int)viewBy, startDate, endDate, onMessageInd);
            return (cCBO.FillList<AudioAlbum>(ds));      
        }
        #endregion

        #region Detail

        /// <summary>
        /// Fills AudioItems on the albums already in albumList, changing them in place. The ref
        /// list itself is never reassigned.
        /// </summary>
        public static void AudioAlbumListDetailPC(int schoolId, int loggedInUserId, int categoryId, int? albumId, ref List<AudioAlbum> albumList, int? itemLimit = null)
        {
            int count = 0;

            foreach (AudioAlbum album in albumList)
            {
                // A null or non-positive albumId loads every album. A positive one loads only the
                // album with that id and skips the others without ending the loop.
                if (!(albumId != null && albumId >= 1 && album.album_id != albumId))
                {
                    // Load the Albums Audio Items
                    DataSet ds = DbProviderFactory.GetDbProvider(schoolId).MediaAlbumDetailGet(loggedInUserId, album.album_id, false);
                    // logView is always false for these loads, unlike AudioAlbumDetailGet, where
                    // the caller chooses it.
                    album.AudioItems = cCBO.FillList<AudioItem>(ds.CreateDataReader());

                    if (itemLimit.HasValue)
                    {
                        // count is a running total across albums, so the limit applies to the
                        // whole list, not to each album.
                        count += album.AudioItems.Count;
                        if (count > itemLimit.Value)
                        {
                            // Trims the album that crossed the limit. Example: limit 5, first
                            // album 3 items (count 3), second album 4 items (count 7), so extra is
                            // 2 and keep is 2, and RemoveRange(2, 2) leaves the first two items.
                            int extraItemsCount = count - itemLimit.Value;
                            int albumAudioItemCount = album.AudioItems.Count - extraItemsCount;

                            album.AudioItems.RemoveRange(albumAudioItemCount, extraItemsCount);

                        }
                        // Once the limit is reached or passed the loop stops, so later albums keep
                        // whatever AudioItems they already had. With itemLimit 0, the first album
                        // loaded is emptied and the loop ends.
                        if (count >= itemLimit.Value) // We have reached the requested limit, so just stop
                            break;
                    }
 
                }
            }
        }

        public static AudioAlbum AudioAlbumDetailGet(int schoolId, int loggedInUserId, int albumId, bool logView)
        {
            // The DataSet is read through one reader, and cCBO.FillType maps it to a single
            // AudioAlbum.
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).MediaAlbumDetailGet(loggedInUserId, albumId, logView);
            AudioAlbum audioAlbum = cCBO.FillType<AudioAlbum>(ds.CreateDataReader());
            return audioAlbum;
        }

        #endregion

        #region Exists
        public bool FileExists(int fileId)
        {
            bool returnValue = false;

            // Returns false when AudioItems has not been loaded, instead of throwing.
            if (AudioItems != null)
                returnValue = AudioItems.Any(audioItem => audioItem.Id == fileId);

            return returnValue;
        }
        #endregion

        #region Save

        public DataSet SaveAlbum(int loggedInUserId)
        {
            // Arguments are evaluated left to right, so BuildGroupsXML runs before BuildFileXml,
            // and either can throw before AlbumSave is reached.
            if (school_id != null)
                return DbProviderFactory.GetDbProvider((int)school_id).AlbumSave(loggedInUserId, this, BuildGroupsXML(), BuildFileXml());
            else
                throw new cBLException("CreateObject cannot be called on an object without a school id.", ExceptionCode.CO_COLUMN_INVALID);
        }

        /// <summary>
        /// Builds a Groups root with one Data element per GroupList entry and no XML declaration.
        /// Entries with a non-zero context label cast school_id for the group lookup, so school_id
        /// must be set.
        /// </summary>
        protected string BuildGroupsXML()
        {
            // Caches the group id for each context label, so each distinct label queries the
            // database once per call.
            Dictionary<int, int> _groupCodes = new Dictionary<int, int>();

            StringBuilder sb = new StringBuilder("");
            // A fixed en-US culture keeps the Date1 and Date2 short-date text in month/day/year
            // order whatever the server culture is.
            CultureInfo invC = new CultureInfo("en-us");

            XmlWriter xw = null;
            XmlWriterSettings settings = new XmlWriterSettings();

            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            xw = XmlWriter.Create(sb, settings);
            try
            {

                xw.WriteStartDocument();

                xw.WriteStartElement("Groups");

                foreach (GroupItem gi in GroupList)
                {

                    xw.WriteStartElement("Data");

                    // Label 0 uses the entry's own group_id. Any other label is resolved to the
                    // audio group id for that label through AudioGroupId.
                    if (gi.ContextLabel == 0)
                    {

                        xw.WriteAttributeString("GroupID", gi.group_id.ToString());

                    }
                    else
                    {

                        if (!_groupCodes.ContainsKey(gi.ContextLabel))
                            _groupCodes.Add(gi.ContextLabel, AudioGroupId((int)school_id, gi.ContextLabel));

                        xw.WriteAttributeString("GroupID", _groupCodes[gi.ContextLabel].ToString());
                    }

                    xw.WriteAttributeString("ContextLabelID", gi.ContextLabel.ToString());
                    xw.WriteAttributeString("ContextValue", gi.context_value.ToString());

                    if (gi.selected)
                        xw.WriteAttributeString("Selected", "1");
                    else
                        xw.WriteAttributeString("Selected", "0");

                    if (gi.primary_ind)
                        xw.WriteAttributeString("PrimaryInd", "1");
                    else
                        xw.WriteAttributeString("PrimaryInd", "0");

                    // DateTime.MinValue is treated as unset, so the attribute is left out instead
                    // of written.
                    if (gi.publish_date != DateTime.MinValue)
                        xw.WriteAttributeString("Date1", gi.publish_date.ToString("d", invC));

                    if (gi.expire_date != DateTime.MinValue)
                        xw.WriteAttributeString("Date2", gi.expire_date.ToString("d", invC));

                    xw.WriteAttributeString("Sort", gi.sort.ToString());
                    xw.WriteEndElement();

                }

                xw.WriteEndElement();

                xw.WriteEndDocument();
                // Close flushes buffered output into sb. Reading sb before this point could return
                // partial XML, and closing does not clear the StringBuilder's contents.
                xw.Close();

            }
            catch (Exception)
            {
                // Clears the partial XML, then rethrows the original exception unchanged.
                sb.Remove(0, sb.Length);
                throw;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds a Files root with one File element per audio item, and no XML declaration.
        /// </summary>
        private string BuildFileXml()
        {
            StringBuilder sb = new StringBuilder("");

            XmlWriter xw = null;
            XmlWriterSettings settings = new XmlWriterSettings();

            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            xw = XmlWriter.Create(sb, settings);

            xw.WriteStartDocument();

            xw.WriteStartElement("Files");

            foreach (AudioItem audioItem in AudioItems)
            {
                xw.WriteStartElement("File");

                xw.WriteAttributeString("pk", audioItem.pk.ToString());
                xw.WriteAttributeString("sort", audioItem.sort.ToString());

                xw.WriteAttributeString("ft", "2");   // For audio, ft needs to always = 2

                xw.WriteAttributeString("id", audioItem.Id.ToString());
                xw.WriteAttributeString("title", audioItem.Title);

                xw.WriteAttributeString("tags", string.Empty);

                xw.WriteAttributeString("s_filename", audioItem.Filename);

                // FileInfo only parses the path here. Extension keeps the leading dot, so
                // "clip.mp3" gives ".mp3". A null Filename makes the constructor throw.
                FileInfo fi = new FileInfo(audioItem.Filename);

                xw.WriteAttributeString("s_ext", fi.Extension);
                // The source file's changed flag and its dimensions are always sent as 0. Only a
                // new thumbnail reports its own size.
                xw.WriteAttributeString("s_changed", "0");
                xw.WriteAttributeString("s_width", "0");
                xw.WriteAttributeString("s_height", "0");

                // Thumbnail attributes are written only for a new thumbnail, marked with t_changed
                // 1. Otherwise no t_ attributes appear.
                if (audioItem.NewThumb)
                {
                    xw.WriteAttributeString("t_filename", audioItem.ThumbFilename);
                    fi = new FileInfo(audioItem.ThumbFilename);
                    xw.WriteAttributeString("t_ext", fi.Extension);
                    xw.WriteAttributeString("t_changed", "1");
                    xw.WriteAttributeString("t_width", audioItem.ThumbWidth.ToString());
                    xw.WriteAttributeString("t_height", audioItem.ThumbHeight.ToString());
                }


                if (audioItem.coverFile)
                    xw.WriteAttributeString("cover_ind", "1");
                else
                    xw.WriteAttributeString("cover_ind", "0");

                xw.WriteAttributeString("processing_status", audioItem.ProcessingStatus.ToString());

                if (audioItem.DeleteInd)
                    xw.WriteAttributeString("delete", "1");
                else
                    xw.WriteAttributeString("delete", "0");


                // delete_apl is sent as 1 for every item, whatever DeleteInd says.
                xw.WriteAttributeString("delete_apl", "1");

                // Caption and description are written as CDATA child elements, and only when they
                // are non-empty.
                if (!string.IsNullOrEmpty(audioItem.Caption))
                {
                    xw.WriteStartElement("caption");
                    xw.WriteCData(audioItem.Caption);
                    xw.WriteEndElement();
                }

                if (!string.IsNullOrEmpty(audioItem.LongDescription))
                {
                    xw.WriteStartElement("description");
                    xw.WriteCData(audioItem.LongDescription);
                    xw.WriteEndElement();
                }

                xw.WriteEndElement();
            }

            xw.WriteEndElement();

            xw.WriteEndDocument();

            xw.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Resolves a context label to a group id through TextGroupIDGet with the fixed code "AD".
        /// BuildGroupsXML caches the result for each label.
        /// </summary>
        public static int AudioGroupId(int schoolId, int contextLabelID)
        {
            return DbProviderFactory.GetDbProvider(schoolId).TextGroupIDGet( contextLabelID, "AD");
        }
        #endregion

        #region AttachedMedia Methods

        public static List<AudioAlbum> AttachedMediaGet(int schoolId, int loggedInUserId, int contentId, int contentPk)
        {
            // MediaAttachedGet returns the media attached to one content record, and the filter
            // below keeps only audio albums.
            List<AudioAlbum> returnValue = cCBO.FillList<AudioAlbum>(DbProviderFactory.GetDbProvider(schoolId).MediaAttachedGet(loggedInUserId, contentId, contentPk));
    
            // Have to make sure the content is an audio album
            returnValue = returnValue.Where(t => t.content_id == (int)cEnum.ContentEnum.AudioAlbum).ToList();
            // school_id is set on each album so that SaveAlbum and BuildGroupsXML, which both need
            // it, work on these results.
            foreach (Album album in returnValue)
            {
                album.school_id = schoolId;
            }

            return returnValue;
        }

        #endregion
    }
}
