/*
 * Data-access methods of the partial cSqlDataProvider class, covering user publish settings,
 * recent views, album and media listings, album save and delete, featured media, staff enrollment,
 * departments, terms and durations. Every method follows one pattern: it builds a stored-procedure
 * command from the shared _db object, binds typed input parameters, and then either executes it
 * with no result, returns a live IDataReader, or returns a fully loaded DataSet. Most methods
 * scope the call to the instance's SchoolId. Several take an explicit schoolId argument instead,
 * so the caller decides the school there. No state is kept between calls beyond _db and SchoolId,
 * so the methods can be called in any order.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nMedia;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForMedia
    {
        /// <summary>
        /// Writes one user's privacy and publish values for the provider's current school. The user
        /// id comes from the publishParam object, not from a separate argument, so publishParam
        /// must be non-null. Any database error from the procedure reaches the caller.
        /// </summary>
        public void PublishParamsSave(quateBex.nBusObjInterfaces.nUserManagement.IPublishParam publishParam)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_publish_user_params_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, publishParam.UserId);
                _db.AddInParameter(cmd, "@privacy", DbType.Int32, publishParam.Privacy);
                _db.AddInParameter(cmd, "@publish", DbType.Int32, publishParam.Publish);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads back what PublishParamsSave stores for the user. The caller owns the returned
        /// reader and must close it to release the underlying connection, because the reader still
        /// depends on it after this method returns.
        /// </summary>
        public IDataReader PublishParamsGet(int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_publish_user_params"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Uses the schoolId argument rather than the SchoolId property. The persona parameter is
        /// always added, even when newPersonaId is null. In UserViewedSave, by contrast, null
        /// optionals are left off the command.
        /// </summary>
        public void SaveDefaultPersonaId(int schoolId, int userId, int? newPersonaId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_default_persona_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, newPersonaId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Records that viewerId looked at the row identified by pk. Each nullable argument is
        /// bound only when it has a value, so a missing value is left off the command entirely
        /// rather than sent as null. The method returns 1 whenever ExecuteNonQuery completes
        /// without throwing. That 1 does not come from the database; a failure surfaces as an
        /// exception instead.
        /// </summary>
        public int UserViewedSave(int schoolId, int viewerId, int pk, int? viewType, int? pfTaskId, int? pfRoleGroupId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_recent_views_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                // Example: with viewType 3 and both pf ids null, the command carries @school_id,
                // @viewer_id, @pk and @view_type only.
                if (viewType.HasValue)
                {
                    _db.AddInParameter(cmd, "@view_type", DbType.Int32, viewType);
                }
                if (pfTaskId.HasValue)
                {
                    _db.AddInParameter(cmd, "@pf_task_id", DbType.Int32, pfTaskId);
                }
                if (pfRoleGroupId.HasValue)
                {
                    _db.AddInParameter(cmd, "@pf_role_group_id", DbType.Int32, pfRoleGroupId);
                }
                _db.ExecuteNonQuery(cmd);
                return 1;
            }
        }
        
        /// <summary>
        /// Takes both schoolId and userId from its arguments and returns nothing. Whatever group
        /// upkeep the procedure performs for that user is entirely server-side.
        /// </summary>
        public void UserMaintainGroups(int schoolId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_groups_data_user_maintain"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #region IDbDataProviderForMedia Members

        #region Media Page
        /// <GetMediaPageSettings>
        /// Returns information about the settings for the basic media page.
        /// </GetMediaPageSettings>
        public DataSet MediaPageSettingsViewGet(int loggedInUserId)
        {
            // Only the school id is sent. The loggedInUserId argument is not passed to the
            // procedure, so the settings returned depend on the school alone.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.media_page_settings_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Sends both the school and the logged-in user, so the rows can differ per user, unlike
        /// MediaPageSettingsViewGet.
        /// </summary>
        public IDataReader MediaPageCategoriesGet(int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_user_media_groups_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <GetMediaPageCategories>
        /// This procedure returns the categories for the given basic media page which are used to populate the different tabs
        /// </GetMediaPageCategories>
        public IDataReader MediaCategoriesViewGet(int loggedInUserId, string associationIdCsv)
        {
            // associationIdCsv is passed through as a single string parameter. This method does
            // not parse or check its format.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.media_categories_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@association_ids", DbType.String, associationIdCsv);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <GetMediaAlbum>
        /// This proceudre will return all the relevant albums for the given basic media page.
        /// </GetMediaAlbum>
        public IDataReader MediaAlbumGet(int loggedInUserId, int display_groups, clEnum.cEnum.AssociationEnum associationId, clEnum.cEnum.ContentEnum contentId, int? categoryId, string includeGroupsXml, bool onlyShowPublic, int viewBy, DateTime? sDate, DateTime? eDate, bool onMessageInd)
        {
            // The same vMedia procedure also serves SectionMediaGet. This overload drops filters
            // whose arguments hold sentinel values, so the procedure sees them as absent.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vMedia"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@display_groups", DbType.Int32, display_groups);

                // The enum's none member, and None for ContentEnum below, marks "no filter". Any
                // other member is sent as its underlying integer value.
                if (associationId != cEnum.AssociationEnum.none)
                    _db.AddInParameter(cmd, "@association_id", DbType.Int32, Convert.ToInt32(associationId));

                if (contentId != cEnum.ContentEnum.None)
                    _db.AddInParameter(cmd, "@content_id", DbType.Int32, Convert.ToInt32(contentId));

                // categoryId is bound to the procedure's @pk parameter, not to a category-named
                // parameter. A null categoryId omits it.
                if (categoryId != null)
                    _db.AddInParameter(cmd, "@pk", DbType.Int32, categoryId);

                // Here the groups XML is bound as DbType.String, while PhotoSetAlbumList binds the
                // same kind of argument as DbType.Xml. A null or empty string skips it.
                if (!string.IsNullOrEmpty(includeGroupsXml))
                    _db.AddInParameter(cmd, "@include_groups_xml", DbType.String, includeGroupsXml);

                _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
                // viewBy is an int but is bound as DbType.Byte, so it must fit the 0 to 255 range
                // of that type. SectionMediaGet binds the same procedure parameter as Int32.
                _db.AddInParameter(cmd, "@view_by", DbType.Byte, viewBy);
                // The date bounds are always bound, even when null, unlike the conditional filters
                // above.
                _db.AddInParameter(cmd, "@sDate", DbType.DateTime, sDate);
                _db.AddInParameter(cmd, "@eDate", DbType.DateTime, eDate);

                _db.AddInParameter(cmd, "@onMessageInd", DbType.Boolean, onMessageInd);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region AlbumSave Methods
        /// <Add/Edit>
        /// If it is an add, the PK will come back with a new id as we are only making albums in this case.
        /// This procedure will add or edit simple information about albums.
        /// </Add/Edit>
        public DataSet AlbumSave(int loggedInUserId, IAlbum album, string groupXml, string fileXml)
        {
            // The returned DataSet is whatever result sets cm_album_save produces, taken as-is.
            // The album object must be non-null, since most of its members are read directly.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, album.content_id);
                // album_id is always sent. The procedure itself decides between insert and update
                // from the values it receives.
                _db.AddInParameter(cmd, "@album_id", DbType.Int32, album.album_id);
                _db.AddInParameter(cmd, "@select_groups_xml", DbType.Xml, groupXml);
                // @brief_description is always sent as DBNull. The album's name goes to
                // @short_description and its description goes to @long_description.
                _db.AddInParameter(cmd, "@brief_description", DbType.String, System.DBNull.Value);
                _db.AddInParameter(cmd, "@short_description", DbType.String, album.album_name);
                _db.AddInParameter(cmd, "@long_description", DbType.String, album.album_description);
                _db.AddInParameter(cmd, "@file_xml", DbType.Xml, fileXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@featured_ind", DbType.Boolean, album.featured_ind);
                // Each feature date is bound only when it is set. A null date leaves the parameter
                // off the command rather than sending null.
                if (album.feature_date != null)
                    _db.AddInParameter(cmd, "@feature_date", DbType.DateTime, album.feature_date);
                if (album.feature_expire_date != null)
                    _db.AddInParameter(cmd, "@feature_expire_date", DbType.DateTime, album.feature_expire_date);
                _db.AddInParameter(cmd, "@allow_download", DbType.Boolean, album.allow_download);
                return _db.ExecuteDataSet(cmd);
            }

        }

        public void MediaAlbumDelete(int loggedInUserId, int contentId, int albumID, int categoryId, int contextLabelId, int contextValue, int option)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@album_id", DbType.Int32, albumID);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                // The two context values pass through cNull.GetNull before binding.
                // SectionMediaManage binds the same two parameter names with raw ints.
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelId));
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                _db.AddInParameter(cmd, "@option", DbType.Int32, option);//0 do not delete assoc files, 1 delete just the pk level and assoc files, 2 delete all
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// This method returns a list of the files that are on a given album get.
        /// </summary>
        public IDataReader MediaAlbumFilesGet(int albumId, int fileId, bool processedOnly)
        {
            // fileId goes through cNull.GetNull, as the context values do in MediaAlbumDelete.
            // processedOnly is passed straight through as @processed_files.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_file_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@album_id", DbType.Int32, albumId);
                _db.AddInParameter(cmd, "@file_id", DbType.Int32, cNull.GetNull(fileId));
                _db.AddInParameter(cmd, "@processed_files", DbType.Boolean, processedOnly);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Thin pass-through to PhotoSetAlbumList with identical arguments, so both names return
        /// the same reader for the same input.
        /// </summary>
        public IDataReader PhotoItem_MLAlbumList(int loggedInUserId, int albumId, string searchString, string includeGroupsXml, bool logView)
        {

            return PhotoSetAlbumList(loggedInUserId, albumId, searchString, includeGroupsXml, logView);
        }


        /// <summary>
        /// This procedure will return all the files and associated details for a given album
        /// </summary>
        public DataSet MediaAlbumDetailGet(int loggedInUserId, int albumId, bool logView)
        {
            // Unlike MediaAlbumView, this call sends the user id but has no processed-files flag.
            // logView is forwarded so the procedure can record the view.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vMediaAlbumFiles"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@album_id", DbType.Int32, albumId);
                _db.AddInParameter(cmd, "@log_view", DbType.Boolean, logView);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// This method returns all the pages and files on a given album.
        /// </summary>
        public DataSet MediaAlbumView(int loggedInUserId, int albumId, bool logView, bool processedOnly)
        {
            // loggedInUserId is accepted here but not sent, so the result depends only on the
            // school, album and the two flags.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@album_id", DbType.Int32, albumId);
                _db.AddInParameter(cmd, "@log_view", DbType.Boolean, logView);
                _db.AddInParameter(cmd, "@processed_files", DbType.Boolean, processedOnly);
                return _db.ExecuteDataSet(cmd);
            }
        }
        #endregion

        /// <summary>
        /// This method will return all the attached media on any entity that deserves media.
        /// </summary>
        public IDataReader MediaAttachedGet(int loggedInUserId, int contentId, int pk)
        {
            // Attached media is looked up by the contentId and pk pair. loggedInUserId is not sent
            // to the procedure.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.media_attach_content_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader SectionMediaGet(int loggedInUserId, int displayGroups, int association, int contentId, int pk, bool onlyShowPublic, int viewBy)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vMedia"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@display_groups", DbType.Int32, displayGroups);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, association);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
                _db.AddInParameter(cmd, "@view_by", DbType.Int32, viewBy);
                return _db.ExecuteReader(cmd);
            }
        }

        public DataSet SectionMediaManage(int contentId, int categoryId, int contextLabelId, int contextValue)
        {
            // Binds the context label and value as plain ints, with no null conversion. It returns
            // the procedure's result sets as a DataSet.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_category_manage"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
                return _db.ExecuteDataSet(cmd);
            }
        }

        public IDataReader BrightcoveSettingsGet()
        {
            // The vendor and integration type are fixed enum members bound as Int32. Each call
            // therefore requests the same vendor settings row set for the current school.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_vendor_params_school_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, cEnum.IntgVendor.brightcove);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, cEnum.IntgIntegrationType.MediaGallery);

                return _db.ExecuteReader(cmd);
            }
        }

        #region new photo MiscLib 

        /// <summary>
        ///  Get list of all photos, or of a specific album, with metadata (no binaries!)
        /// </summary>
        public IDataReader PhotoSetAlbumList(int loggedInUserId, int albumId, string searchString, string includeGroupsXml, bool logView)
        {

            // Filters are added only when meaningful. An albumId of zero or less omits @album_id,
            // and a null or empty search or groups XML omits those parameters too.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vMediaFiles"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // Example: albumId 0 with an empty search and no XML sends only @school_id,
                // @user_id and @log_view. That matches the summary's "list of all photos" case.
                if (albumId > 0)
                    _db.AddInParameter(cmd, "@album_id", DbType.Int32, albumId);
                if (!string.IsNullOrEmpty(searchString))
                    _db.AddInParameter(cmd, "@search", DbType.String, searchString);
                if (!string.IsNullOrEmpty(includeGroupsXml))
                    _db.AddInParameter(cmd, "@include_groups_xml", DbType.Xml, includeGroupsXml);
                _db.AddInParameter(cmd, "@log_view", DbType.Boolean, logView);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        ///  Get photo secton photos, by user, with metadata (no binaries!)
        /// </summary>
        public IDataReader PhotoItem_MLGetByUser(int userId)
        {
            // Thin alias that forwards to PhotoSetGetByUser unchanged.
            return PhotoSetGetByUser(userId);
        }

        /// <summary>
        ///  Get photo files
        /// </summary>
        public IDataReader PhotoSetGetByUser(int userId)
        {
            // Uses SchoolId from the instance and the userId argument. The returned reader must be
            // closed by the caller.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_r_user_photo"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Return the featured media this user is able to see on the school home page - a paged list.
        /// </summary>
        public IDataReader MediaFeaturedGet(int loggedInUserId, int schoolid, int? startAt, int? endAt)
        {
            // Takes the school from the schoolid argument, not the SchoolId property. startAt and
            // endAt are optional paging bounds, and each is bound only when it has a value.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_media_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolid);
                // Example: startAt 1 with endAt null sends only @start_at_item. The end of the
                // page is then left to the procedure.
                if (startAt.HasValue)
                {
                    _db.AddInParameter(cmd, "@start_at_item", DbType.Int32, startAt);
                }
                if (endAt.HasValue)
                {
                    _db.AddInParameter(cmd, "@end_at_item", DbType.Int32, endAt);
                }
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        #endregion

        #region IDbDataProviderForAssignment Members
        /// <summary>
        /// Sends a fixed "change now, no withdraw" request. The change flags are true, the withdraw
        /// flags are false, and both effective dates come from cNull.GetNull(cNull.NullDate). Only
        /// change_xml and the modifying user vary between calls.
        /// </summary>
        public void EnrollTeacherInSchoolYear(int schoolId, int userId, string change_xml, int last_modify_user_id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_employee_change_pre_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@change", DbType.Boolean, true);
                _db.AddInParameter(cmd, "@change_effective_immediately", DbType.Boolean, true);
                _db.AddInParameter(cmd, "@change_effective_date", DbType.DateTime, cNull.GetNull(cNull.NullDate));
                _db.AddInParameter(cmd, "@change_xml", DbType.String, change_xml);
                _db.AddInParameter(cmd, "@withdraw", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@withdraw_effective_immediately", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@withdraw_effective_date", DbType.DateTime, cNull.GetNull(cNull.NullDate));
                // The withdraw XML is a fixed literal passed through cNull.GetNull, so no caller
                // input reaches this parameter.
                _db.AddInParameter(cmd, "@withdraw_xml", DbType.String, cNull.GetNull("<employeechange />"));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddInParameter(cmd, "@modified_by", DbType.String, "");
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Uses the schoolId argument instead of SchoolId. The caller owns the returned reader.
        /// </summary>
        public IDataReader EnrollmentsGetById(int schoolId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_registration_student_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region IDbDataProviderForCalendar
        /// <summary>
        /// loggedInUserId is not sent. The offering type and academic indicator are fixed at 1, so
        /// every call asks the procedure for the same department list.
        /// </summary>
        public IDataReader DepartmentGetList(int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_departments"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, 1);
                _db.AddInParameter(cmd, "@academic_ind", DbType.Int32, 1);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// levNumCsv is forwarded as a single string without parsing. deptType is sent as given.
        /// </summary>
        public IDataReader DepartmentGetListFsdPC(int deptType, string levNumCsv) 
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_staff_faculty_depts_ddl")) 
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@dept_type", DbType.Int32, deptType);
                _db.AddInParameter(cmd, "@level_num", DbType.String, levNumCsv);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Only the school id is bound. The user argument is not sent to the procedure.
        /// </summary>
        public IDataReader SchoolLevelGetList(int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_school_level"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region IDbDataProviderForSchedule
        /// <summary>
        /// get the terms for either the current or the next school year
        /// </summary>
        public IDataReader TermsGet(string schoolYear)
        {
            // schoolYear is passed as a string, exactly as supplied. Choosing the current or next
            // year is left to the caller's value.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_school_year_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year", DbType.String, schoolYear);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region IDbDataProviderForSchoolForm
        /// <summary>
        /// Removes the duration by id within the current school. DurationPrep reads against the
        /// same key pair.
        /// </summary>
        public void DurationDelete(int durationId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_duration_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Uses the same school and duration keys as DurationDelete, but returns a reader for the
        /// caller to close.
        /// </summary>
        public IDataReader DurationPrep(int durationId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_duration_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
        
        #region IDbDataProviderForTransferSchool
        /// <summary>
        /// context:  transfer between schools...  the user list manager.
        /// </summary>
        public IDataReader DepartmentUserGetList(int loggedInUserId, int userId)
        {
            // Binds userId, not loggedInUserId, as @user_id. The departments returned therefore
            // belong to the user being listed, not to the user making the request.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_fac_dept_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion
    }
}
