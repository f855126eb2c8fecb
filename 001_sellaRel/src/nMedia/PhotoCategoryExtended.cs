/*
 * Builds the photo gallery categories a user may see or edit, each filled with its albums.
 * PhotoCategoryList reads the user's media page settings and categories, then filters them by
 * gallery content (view) or by gallery roles (edit). GetIncludeGroupsXml turns the kept categories
 * into an XML list that is passed to MediaAlbumGet. Each album row is handed to CallbackHandler,
 * which files it under the category with the same group_id. In edit mode, categories left without
 * albums are dropped before returning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using clEnum;

namespace sellaRel.nMedia
{
    [DataContract]
    public class PhotoCategoryExtended : PhotoCategory
    {
        [DataMember]
        public List<Album> album_list
        {
            get { return _album_list; }
            set { _album_list = value; }
        }

        public static List<PhotoCategoryExtended> PhotoCategoryExtended_ML_List(int schoolId, int loggedInUserId,
                                                    cEnum.eTypeOfPermission ePermission)
        {
            var albumCatList = PhotoCategoryList<PhotoCategoryExtended>(schoolId, loggedInUserId, ePermission);

            // One Item element per kept category, so the album query only covers groups that
            // survived the filtering above.
            string includeGroupsXml = GetIncludeGroupsXml(albumCatList, cEnum.ContentEnum.ML_PHOTOGALLERY);

            // Edit asks for direct album permissions only, while view passes false.
            var isDirectOnly = Convert.ToBoolean(ePermission == cEnum.eTypeOfPermission.Edit);

            var idr = DbProviderFactory.GetDbProvider(schoolId).MediaAlbumGet(loggedInUserId,
                                                                              1 /*getUserPermissions*/,
                                                                              cEnum.AssociationEnum.USER,
                                                                              cEnum.ContentEnum.ML_PHOTOGALLERY,
                                                                              null /*media_album_id*/,
                                                                              includeGroupsXml, isDirectOnly,
                                                                              0 /*use_default_date_range*/,
                                                                              null,
                                                                              null, false);

            var handler = new PhotoCategoryExtended.CallbackHandler(schoolId, albumCatList);

            // Each album read is passed to the handler's Callback together with its row, which is
            // how album_list gets filled on the categories built above.
            FillListViaCallback<Album>(idr, handler.Callback);

            // Only edit mode prunes categories, so a view result can contain categories with an
            // empty album_list.
            if (ePermission == cEnum.eTypeOfPermission.Edit)
            {
                // Removing empty category
                var acList = new List<PhotoCategoryExtended>();
                foreach (var category in albumCatList)
                {
                    if (category.album_list.Count > 0)
                    {
                        acList.Add(category);
                    }
                } 
                
                return acList;
            }

            return albumCatList;
        }

        /// <summary>
        /// Photo Gallery only.
        /// </summary>
        private static List<T> PhotoCategoryList<T>(int schoolId, int loggedInUserId,
                                                    cEnum.eTypeOfPermission ePermission) where T : PhotoCategoryExtended
        {
            var aList = new List<T>();
            DataSet dataSet = DbProviderFactory.GetDbProvider(schoolId).MediaPageSettingsViewGet(loggedInUserId);

            DataTable dtSettings = dataSet.Tables[0];

            // The user association id always leads the list, and any group types from the settings
            // are appended after it, e.g. "3,5" gives "<user id>,3,5".
            string contentTypes = Convert.ToInt32(cEnum.AssociationEnum.USER).ToString();
            // With no settings row, or with inc_user_content false, only user content types are
            // requested.
            if (dtSettings.Rows.Count > 0)
            {
                DataRow drSettings = dtSettings.Rows[0];

                if (Convert.ToBoolean(drSettings["inc_user_content"]))
                {
                    string userGrpTypes = drSettings["inc_user_grouptypes"].ToString();
                    if (!string.IsNullOrEmpty(userGrpTypes))
                    {
                        contentTypes += "," + userGrpTypes;
                    }
                }
            }

            IDataReader idr = DbProviderFactory.GetDbProvider(schoolId).MediaCategoriesViewGet(loggedInUserId,
                                                                                               contentTypes);
            var albumCatList = FillList<T>(idr);
            // Edit keeps a category when its group_id is the pk of a role row (second table of the
            // same DataSet) for photo gallery content, and no content_id check is made on the
            // category itself.
            if (ePermission == cEnum.eTypeOfPermission.Edit)
            {
                DataTable dtRoles = dataSet.Tables[1];
                var roles = new List<int>();
                foreach (DataRow row in dtRoles.Rows)
                {
                    if (Convert.ToInt32(row["content_id"]) == (int)cEnum.ContentEnum.ML_PHOTOGALLERY)
                    {
                        roles.Add(Convert.ToInt32(row["pk"]));
                    }
                }

                foreach (T category in albumCatList)
                {
                    if (roles.Contains(category.group_id))
                    {
                        aList.Add(category);
                    }
                } 

                return aList;
            }

            // View keeps only categories whose content is the photo gallery.
            foreach (T category in albumCatList)
            {
                if (category.content_id == cEnum.ContentEnum.ML_PHOTOGALLERY)
                {
                    aList.Add(category);
                }
            }

            return aList;
        }

        /// <summary>
        /// An empty list still yields "&lt;Items&gt;&lt;/Items&gt;".
        /// </summary>
        private static string GetIncludeGroupsXml(List<PhotoCategoryExtended> albumCatList, cEnum.ContentEnum content)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("<Items>");

            foreach (PhotoCategoryExtended item in albumCatList)
            {
                string assocId = Convert.ToInt32(item.association_id).ToString();
                string groupId = item.group_id.ToString();
                // AID is the association id as a number, and CID is the content id as a number.
                sb.Append("<Item AID=\"" + assocId + "\" CID=\"" + Convert.ToInt32(content) + "\" PK=\"" + groupId + "\"></Item>");
            }
            sb.Append("</Items>");

            return sb.ToString();
        }

        /// <summary>
        /// Starts as an empty list so the callback can Add and the edit filter can read Count
        /// without creating it first.
        /// </summary>
        private List<Album> _album_list = new List<Album>();

        public class CallbackHandler
        {
            readonly int _schoolId;
            readonly List<PhotoCategoryExtended> _albumCatList;

            public CallbackHandler(int schoolId, List<PhotoCategoryExtended> albumCatList)
            {
                _schoolId = schoolId;
                _albumCatList = albumCatList;
            }

            /// <summary>
            /// An album whose group_id matches no category is silently left out, and only the first
            /// matching category receives it.
            /// </summary>
            public void Callback(Album alb, IDataReader dr)
            {
                alb.school_id = _schoolId;
                // A null group_id cannot be matched to a category, so it stops the whole load with
                // a type-mismatch error naming the album.
                if (Convert.IsDBNull(dr["group_id"]))
                {
                    throw new nBlExceptions.cBLException("Album has no group id, album id: " + alb.album_id,
                                               nBlExceptions.ExceptionCode.TYPE_MISMATCH_DB);
                }
                foreach (PhotoCategoryExtended item in _albumCatList)
                {
                    if (item.group_id == Convert.ToInt32(dr["group_id"]))
                    {
                        item.album_list.Add(alb);
                        return;
                    }
                }
            }
        }
    }
}
