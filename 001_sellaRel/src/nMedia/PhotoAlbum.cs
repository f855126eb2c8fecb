/*
 * Lists, loads, trims and saves photo albums through the school's media data provider. The two
 * short listing overloads forward to the ten-argument PhotoAlbumGetList, which always asks for
 * Photo content and maps the reader rows into albums. PhotoAlbumListDetailPC and
 * PhotoAlbumDetailGet then load each album's photos and set the school id and "photo" subdirectory
 * on every photo. SaveAlbum needs school_id set and sends the album together with two XML strings:
 * one from GroupList, which resolves text groups through PhotoGroupId, and one describing each
 * photo's file versions.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;

using quateBex.nDalInterfaces;
using quateBex;
using clEnum.cEnum;

using sellaRel.nCommon;
using sellaRel.nBlExceptions;

namespace sellaRel.nMedia
{
	/// <summary>
	/// Serialized with an empty data-contract namespace. Photos is filled only by the detail
	/// loaders, not by the listing methods.
	/// </summary>
	[DataContract(Namespace = "")]
	public class PhotoAlbum : Album
	{
		#region Properties

		[DALSubInfo(typeof(PhotoItem))]
		[DataMember]
		public List<PhotoItem> Photos { get; set; }

        /// <summary>
        /// Mapped from the album_id and album columns and serialized as Album_Id and Album_Name;
        /// the detail loaders filter and query by the album_id member instead.
        /// </summary>
        [DALColumn("album_id")]
        [DataMember(Name = "Album_Id")]
        public int albumid { get; set; }

        [DALColumn("album")]
        [DataMember(Name = "Album_Name")]
        public string albumname { get; set; }

		#endregion

		#region Static Methods
		/// <summary>
		/// Overload for the media page: it passes displayGroups 1 and no category. It uses
		/// association GeneralCommunity for a signed-in user and Public when loggedInUserId is 0.
		/// </summary>
		public static List<PhotoAlbum> PhotoAlbumGetList(int schoolId, 
			int loggedInUserId, string includeGroupsXml, MediaPageSettings.ViewByOptions viewBy,
			DateTime? startDate, DateTime? endDate)
		{
            var associationId = AssociationEnum.GeneralCommunity;
            if (loggedInUserId == 0) associationId = AssociationEnum.Public;

            return PhotoAlbumGetList(schoolId, loggedInUserId, 1, 
                        associationId, null, includeGroupsXml, viewBy, 
                            startDate, endDate, false);
		}

		/// <summary>
		/// Overload for category listings: it passes displayGroups 0, no include XML, ViewBy All
		/// and no date range.
		/// </summary>
		public static List<PhotoAlbum> PhotoAlbumGetList(int schoolId, 
			int loggedInUserId, AssociationEnum association, int categoryId, 
            bool onMessageInd)
		{
            return PhotoAlbumGetList(schoolId, loggedInUserId, 0, association, categoryId, 
                    null, MediaPageSettings.ViewByOptions.All, null, null, onMessageInd);
        }

        public static List<PhotoAlbum> PhotoAlbumGetList
            (int schoolId, int loggedInUserId, int displayGroups, AssociationEnum association, 
            int? categoryId, string includeGroupsXml, MediaPageSettings.ViewByOptions viewBy, 
            DateTime? startDate, DateTime? endDate, bool onMessageInd)
        {
   			IDbDataProviderForMedia dbProvider =
			   (IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId);

			// The content type is always Photo, and viewBy is passed as its integer value.
			IDataReader resultsSet = dbProvider.MediaAlbumGet(loggedInUserId, displayGroups, 
				association, ContentEnum.Photo, categoryId, includeGroupsXml, 
                false, (int)viewBy, startDate, endDate, onMessageInd);
			return cCBO.FillList<PhotoAlbum>(resultsSet);
		}

		/// <summary>
		/// Loads Photos for each album in order, and only for albumId when that is 1 or more. When
		/// itemLimit is given, it stops once that many photos are loaded in total. The list is
		/// changed in place; albums after the stop point keep whatever Photos they already had.
		/// </summary>
		public static void PhotoAlbumListDetailPC(int schoolId, int loggedInUserId, 
            int categoryId, int? albumId, ref List<PhotoAlbum> albumList, int? itemLimit = null)
		{
            int count = 0;

			foreach (PhotoAlbum pa in albumList)
			{
                // A null albumId or one below 1 means every album is loaded.
                if (albumId.GetValueOrDefault() >= 1 && pa.album_id != albumId)
                {
                    continue;
                }

				// Each album costs one provider call.
				DataSet ds = ((IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId))
					.MediaAlbumDetailGet(loggedInUserId, pa.album_id, false);

				pa.Photos = cCBO.FillList<PhotoItem>(ds.CreateDataReader());
                foreach (var p in pa.Photos)
                {
                    p.FtpSubdir = "photo";
                    p.school_id = schoolId;
                }

                // For example, with a limit of 10, an album of 6 photos gives a count of 6. A next
                // album of 7 gives 13, so overcount is 3, removeAt is 4 and RemoveRange drops
                // indexes 4 to 6, leaving 10 in total, and the loop breaks. If the count lands
                // exactly on the limit, nothing is removed but the loop still stops.
                if (itemLimit.HasValue)
                {
                    count += pa.Photos.Count;
                    if (count > itemLimit.Value)
                    {
                        int overcount = count - itemLimit.Value;
                        int removeAt = pa.Photos.Count - overcount;
                        pa.Photos.RemoveRange(removeAt, overcount);
                    }
                    if (count >= itemLimit.Value)
                    {
                        break;
                    }
                }

			}

		}

		/// <summary>
		/// logView is passed through to the provider. The method returns null when the reader
		/// yields no album; otherwise each photo gets the same school id and subdirectory as in the
		/// list loader.
		/// </summary>
		public static PhotoAlbum PhotoAlbumDetailGet(int schoolId, int loggedInUserId, 
			int albumId, bool logView)
		{
			DataSet ds = ((IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId))
				.MediaAlbumDetailGet(loggedInUserId, albumId, logView);

			PhotoAlbum pa = cCBO.FillType<PhotoAlbum>(ds.CreateDataReader());
            if (pa != null)
            {
                foreach (var p in pa.Photos)
                {
                    p.FtpSubdir = "photo";
                    p.school_id = schoolId;
                }
            }
			return pa;
		}

        /// <summary>
        /// Returns false when Photos has not been loaded; otherwise it matches fileId against each
        /// photo_id.
        /// </summary>
        public bool FileExists(int fileId)
        {
            bool exists = false;

            if (Photos != null)
            {
                exists = Photos.Any(photoItem => photoItem.photo_id == fileId);
            }

            return exists;
        }

		#endregion

		#region Save Methods
		/// <summary>
		/// Both XML strings are built before the provider call, so an exception from either one
		/// stops the save. BuildFileXml walks Photos.
		/// </summary>
		public DataSet SaveAlbum(int loggedInUserId)
		{
			if (this.school_id != null)
			{
				IDbDataProviderForMedia dbProvider =
				   (IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(this.school_id.Value);

				return dbProvider.AlbumSave(loggedInUserId, this, BuildGroupsXML(), 
					BuildFileXml());
			}
			else
			{
				throw new cBLException("CreateObject cannot be called on an " +
					"object without a school id.", ExceptionCode.Blank);
			}
		}

		/// <summary>
		/// Each GroupList entry becomes one Data element. An entry with ContextLabel 0 uses its own
		/// group_id; any other label is turned into a group id through PhotoGroupId, once per
		/// label, and cached in textGroups. For example, three entries with label 7 cost only one
		/// lookup. Flags are written as "1" or "0", and Date1 and Date2 are written only when they
		/// are not DateTime.MinValue.
		/// </summary>
		protected string BuildGroupsXML()
		{
			Dictionary<int, int> textGroups = new Dictionary<int, int>();

			StringBuilder sb = new StringBuilder("");
			// Fixed en-US culture, so the "d" format always gives month/day/year whatever the
			// thread culture is.
			CultureInfo culture = new CultureInfo("en-us");
			XmlWriter xwriter = null;
			XmlWriterSettings xwSettings = new XmlWriterSettings();
			xwSettings.CheckCharacters = true;
			xwSettings.CloseOutput = true;
			xwSettings.OmitXmlDeclaration = true;

			xwriter = XmlWriter.Create(sb, xwSettings);
			try
			{
				xwriter.WriteStartDocument();
				xwriter.WriteStartElement("Groups");

				foreach (GroupItem gi in this.GroupList)
				{
					xwriter.WriteStartElement("Data");
					if (gi.ContextLabel == 0)
					{
						xwriter.WriteAttributeString("GroupID", gi.group_id.ToString());
					}
					else
					{
						if (!textGroups.ContainsKey(gi.ContextLabel))
						{
							textGroups.Add(gi.ContextLabel, 
                                PhotoGroupId(school_id.Value, gi.ContextLabel));
						}
						xwriter.WriteAttributeString("GroupID", 
                            textGroups[gi.ContextLabel].ToString());
					}
					xwriter.WriteAttributeString("ContextLabelID", 
                        gi.ContextLabel.ToString());
					xwriter.WriteAttributeString("ContextValue", 
                        gi.context_value.ToString());
					if (gi.selected)
					{
						xwriter.WriteAttributeString("Selected", "1");
					}
					else
					{
						xwriter.WriteAttributeString("Selected", "0");
					}
					if (gi.primary_ind)
					{
						xwriter.WriteAttributeString("PrimaryInd", "1");
					}
					else
					{
						xwriter.WriteAttributeString("PrimaryInd", "0");
					}

					if (gi.publish_date != DateTime.MinValue)
					{
						xwriter.WriteAttributeString("Date1", gi.publish_date.ToString("d",
							culture));
					}
					if (gi.expire_date != DateTime.MinValue)
					{
						xwriter.WriteAttributeString("Date2", gi.expire_date.ToString("d",
							culture));
					}
					xwriter.WriteAttributeString("Sort", gi.sort.ToString());
					xwriter.WriteEndElement();

				}

				xwriter.WriteEndElement();
				xwriter.WriteEndDocument();
				xwriter.Close();
			}
			catch (Exception)
			{
				// The partial output is cleared before the exception is rethrown, so no half-built
				// XML stays in the builder.
				sb.Remove(0, sb.Length);
				throw;
			}
			return sb.ToString();
		}

		private string BuildTopicGroupXML()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("<Groups><Data Type=\"0\" ");
			sb.Append("GroupID=\"");
			sb.Append(PhotoGroupId(this.school_id.Value, this.ContextLabelID).ToString());
			sb.Append("\" ContextLabelID=\"");
			sb.Append(this.ContextLabelID.ToString());
			sb.Append("\" ContextValue=\"");
			sb.Append(this.ContextValue.ToString());
			sb.Append("\" Sort=\"");
			sb.Append(this.SortOrder.ToString());
			sb.Append("\" Date1=\"");
			sb.Append(DateTime.Today.ToShortDateString());
			sb.Append("\" Selected=\"1\" PrimaryInd=\"1\" >");
			sb.Append("</Data></Groups>");

			return sb.ToString();
		}

		/// <summary>
		/// Writes one File element per photo. Zoom and thumbnail attributes are written only when
		/// their filename is non-empty, and both take their extension from large_extension. The
		/// tags are joined with commas. Caption and description become CDATA child elements only
		/// when they are non-empty.
		/// </summary>
		private string BuildFileXml()
		{
            StringBuilder sb = new StringBuilder("");
            XmlWriter xwriter = null;
            XmlWriterSettings xwSettings = new XmlWriterSettings();
            xwSettings.CheckCharacters = true;
            xwSettings.CloseOutput = true;
            xwSettings.OmitXmlDeclaration = true;

            xwriter = XmlWriter.Create(sb, xwSettings);
            xwriter.WriteStartDocument();
            xwriter.WriteStartElement("Files");

            foreach (PhotoItem pi in this.Photos)
            {
                xwriter.WriteStartElement("File");
                xwriter.WriteAttributeString("pk", pi.pk.ToString());
                xwriter.WriteAttributeString("sort", pi.sort.ToString());
                xwriter.WriteAttributeString("ft", "1");           // 1 = Image

                xwriter.WriteAttributeString("id", pi.photo_id.ToString());           // file_id
                xwriter.WriteAttributeString("title", pi.title);
                xwriter.WriteAttributeString("tags", string.Join(",", pi.tag_list));
                xwriter.WriteAttributeString("s_filename", pi.large_filename);      // s_filename
                xwriter.WriteAttributeString("s_ext", pi.large_extension);
                // The changed flags and processing_status are always sent as 0, and delete_apl
                // always as 1; only cover_ind and delete vary per photo.
                xwriter.WriteAttributeString("s_changed", "0");
                xwriter.WriteAttributeString("s_width", pi.large_width.ToString());
                xwriter.WriteAttributeString("s_height", pi.large_height.ToString());

                if (pi.zoom_filename.Length > 0)
                {
                    xwriter.WriteAttributeString("z_filename", pi.zoom_filename);
                    xwriter.WriteAttributeString("z_width", pi.zoom_width.ToString());
                    xwriter.WriteAttributeString("z_height", pi.zoom_height.ToString());
                    xwriter.WriteAttributeString("z_ext", pi.large_extension);
                    xwriter.WriteAttributeString("z_changed", "0");
                }

                if (pi.thumb_filename.Length > 0)
                {
                    xwriter.WriteAttributeString("t_filename", pi.thumb_filename);
                    xwriter.WriteAttributeString("t_width", pi.thumb_width.ToString());
                    xwriter.WriteAttributeString("t_height", pi.thumb_height.ToString());
                    xwriter.WriteAttributeString("t_ext", pi.large_extension);
                    xwriter.WriteAttributeString("t_changed", "0");
                }

                xwriter.WriteAttributeString("orig_filename", pi.original_filename);
                xwriter.WriteAttributeString("orig_ext", pi.original_extension);
                xwriter.WriteAttributeString("orig_width", pi.original_width.ToString());
                xwriter.WriteAttributeString("orig_height", pi.original_height.ToString());

                if (pi.ConverInd)
                {
                    xwriter.WriteAttributeString("cover_ind", "1");
                }
                else
                {
                    xwriter.WriteAttributeString("cover_ind", "0");
                }
                xwriter.WriteAttributeString("processing_status", "0");
                // DeleteInd turns into delete="1", which the provider receives along with the
                // other photos in the same save.
                if (pi.DeleteInd)
                {
                    xwriter.WriteAttributeString("delete", "1");
                }
                else
                {
                    xwriter.WriteAttributeString("delete", "0");
                }
                xwriter.WriteAttributeString("delete_apl", "1");

                if (!string.IsNullOrEmpty(pi.caption))
                {
                    xwriter.WriteStartElement("caption");
                    xwriter.WriteCData(pi.caption);
                    xwriter.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(pi.long_description))
                {
                    xwriter.WriteStartElement("description");
                    xwriter.WriteCData(pi.long_description);
                    xwriter.WriteEndElement();
                }
                xwriter.WriteEndElement();
            }

            xwriter.WriteEndElement();
            xwriter.WriteEndDocument();
            xwriter.Close();

            return sb.ToString();
        }

		/// <summary>
		/// The provider from the factory must also implement IDbDataProviderForText, or the cast
		/// throws InvalidCastException. The type code "P" asks for the photo group of the context
		/// label.
		/// </summary>
		public static int PhotoGroupId(int schoolId, int contextLabelID)
		{
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId))
           .TextGroupIDGet(contextLabelID, "P");
		}

        /// <summary>
        /// Keeps only attached rows whose content_id equals the Photo value, and sets school_id on
        /// each album that is kept so later calls that need it can use it.
        /// </summary>
        public static List<PhotoAlbum> AttachedMediaGet(int schoolId, int loggedInUserId, 
            int contentId, int contentPk)
		{
			List<PhotoAlbum> temp= cCBO.FillList<PhotoAlbum>(((IDbDataProviderForMedia)
				DbProviderFactory.GetDbProvider(schoolId))
				.MediaAttachedGet(loggedInUserId, contentId, contentPk));

            temp = temp.Where(t => t.content_id == (int)ContentEnum.Photo).ToList();
			foreach (Album a in temp)
			{
				a.school_id = schoolId;
			}

			return temp;
		}
		#endregion

	}
}
