/*
 * Contract for one photo album: its name and description, a content id, cover image details, view
 * and file counts, feature and publish windows, and download and feed switches.
 */
using System;

namespace quateBex.nBusObjInterfaces.nMedia
{
    public interface IAlbum : quateBex.nBusObjInterfaces.IBaseObj
    {
        int album_id { get; set; }
        string album_name { get; set; }
        string album_description { get; set; }
        int content_id { get; set; }
        string cover_filename { get; set; }
        string cover_filename_URL { get; set; }
        string cover_caption { get; set; }
        string cover_title { get; set; }
        int cover_width { get; set; }
        int cover_height { get; set; }
        int num_views { get; set; }
        bool featured_ind { get; set; }
        /// <summary>
        /// Feature and publish dates are nullable, so an album may have no feature window or
        /// expiry.
        /// </summary>
        Nullable<DateTime> feature_date { get; set; }
        Nullable<DateTime> feature_expire_date { get; set; }
        int file_count { get; set; }
        bool allow_download { get; set; }
        Nullable<DateTime> pri_publish_date { get; set; }
        Nullable<DateTime> expire_date { get; set; }
        bool feed_ind { get; set; }
        
    }
}
