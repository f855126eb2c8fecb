/*
 * Declares the album contract, which extends IBaseObj. It holds the album's id, name and
 * description, cover image details, view and file counts, a feature window and publish and expiry
 * dates as nullable dates, and download and feed flags.
 */
namespace quateBex.nBusObjInterfaces.nMedia
{
    using System;

    public interface IAlbum : IBaseObj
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
        /// Feature and feature-expiry dates are nullable, so an album can carry no feature window
        /// at all.
        /// </summary>
        DateTime? feature_date { get; set; }
        DateTime? feature_expire_date { get; set; }
        int file_count { get; set; }
        bool allow_download { get; set; }
        DateTime? pri_publish_date { get; set; }
        DateTime? expire_date { get; set; }
        bool feed_ind { get; set; }
    }
}
