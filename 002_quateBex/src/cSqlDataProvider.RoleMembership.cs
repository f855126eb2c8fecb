/*
 * Runs school-scoped stored procedures for roles, role audits, impersonation, emergency contacts,
 * publishing privacy, personas, recent views, group upkeep and media albums. Each method asks the
 * shared _db Database object for a stored-procedure command, adds SchoolId as @school_id plus its
 * own arguments, and runs it in one of three ways: as a reader, as a DataSet or with no result. No
 * state passes between calls except _db and SchoolId, so the methods can be called in any order. A
 * returned IDataReader comes back unread, and the caller must read and dispose it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using IO = System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;

namespace quateBex
{
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase, IDbDataProvider
    {
        /// <summary>
        /// Reads roles from dbo.ws_roleget, narrowed by whichever of role, user, parent role and
        /// role type are given; each nullable id is passed through cNull.GetNull before it is sent,
        /// while the three flags go in as given.
        /// </summary>
        public IDataReader RoleGet(int? RoleID, int? UserID, int? ParentRoleId, int? RoleTypeID, bool ActiveInd, bool IncludeSystemRoles, bool IncludePastRoles)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_roleget"))
            {
                _db.AddInParameter(cmd, "@role_id", DbType.Int32, cNull.GetNull(RoleID));
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // @podium is fixed to true here and in RoleListGetByUserId, so neither method can
                // request the other setting.
                _db.AddInParameter(cmd, "@podium", DbType.Boolean, true);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(UserID));
                _db.AddInParameter(cmd, "@parent_role_id", DbType.Int32, cNull.GetNull(ParentRoleId));
                _db.AddInParameter(cmd, "@role_type_id", DbType.Int32, cNull.GetNull(RoleTypeID));
                _db.AddInParameter(cmd, "@active_ind", DbType.Boolean, ActiveInd);
                _db.AddInParameter(cmd, "@include_system_roles", DbType.Boolean, IncludeSystemRoles);
                _db.AddInParameter(cmd, "@include_past_roles", DbType.Boolean, IncludePastRoles);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Uses the same procedure as RoleGet with fixed filters: role, parent role and role type
        /// are DBNull.Value, only active roles, system roles included, past roles excluded. For
        /// UserId 42 the flags and user id match a RoleGet call with (null, 42, null, null, true,
        /// true, false).
        /// </summary>
        public IDataReader RoleListGetByUserId(int UserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_roleget"))
            {
                _db.AddInParameter(cmd, "@role_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@podium", DbType.Boolean, true);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserId);
                _db.AddInParameter(cmd, "@parent_role_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@role_type_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@active_ind", DbType.Boolean, true);
                _db.AddInParameter(cmd, "@include_system_roles", DbType.Boolean, true);
                _db.AddInParameter(cmd, "@include_past_roles", DbType.Boolean, false);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Sends the members as one XML string to dbo.app_role_member_save_single and records
        /// ModifyUserID as the last modifier; nothing is returned, so success shows only as the
        /// absence of an exception.
        /// </summary>
        public void RoleMemberAdd(int RoleID, string memberXML, int ModifyUserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_role_member_save_single"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@role_id", DbType.Int32, cNull.GetNull(RoleID));
                // The XML text is passed unchanged as DbType.String, so its shape is checked only
                // by the procedure.
                _db.AddInParameter(cmd, "@member_xml", DbType.String, memberXML);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, ModifyUserID);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Removes one user from one role through dbo.app_role_member_remove, recording
        /// ModifyUserID as the last modifier; like RoleMemberAdd it returns nothing.
        /// </summary>
        public void RoleMemberRemove(int RoleID, int UserID, int ModifyUserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_role_member_remove"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@role_id", DbType.Int32, cNull.GetNull(RoleID));
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, ModifyUserID);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads role audit records from dbo.app_role_audit_records_get, filtered by the roles
        /// string and startDate.
        /// </summary>
        public IDataReader RoleAuditList(int loggedInUserId, string roles, DateTime startDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_role_audit_records_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // roles is sent as a string under @role_id, not as an Int32, so how its text is
                // read is up to the procedure.
                _db.AddInParameter(cmd, "@role_id", DbType.String, roles);
                // DbType.Date carries only the date part, so a startDate with a time of day is
                // sent as that day with the time dropped.
                _db.AddInParameter(cmd, "@start_date", DbType.Date, startDate);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Loads every result table of dbo.app_role_view2 into a DataSet, so the rows are fully
        /// read when the method returns, unlike the reader-returning methods.
        /// </summary>
        public DataSet RoleView()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_role_view2"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // DBNull.Value here means no single role is picked; the active-only flag and
                // @with_gradyears are fixed and cannot be changed by the caller.
                _db.AddInParameter(cmd, "@role_id", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@active_only_ind", DbType.Boolean, 1);
                _db.AddInParameter(cmd, "@with_gradyears", DbType.Int32, 0);

                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Reads the school's roles from dbo.ddlb_roles; the school is the only filter sent.
        /// </summary>
        public IDataReader RoleAll()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_roles"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads the personas and roles one user has access to, from
        /// dbo.user_access_personas_and_roles.
        /// </summary>
        public IDataReader PersonasRoles (int UserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_access_personas_and_roles"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserId);

                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader ImpersonateGetList(string searchType, string searchValue, int roleId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_impersonate_user_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@search_type", DbType.String, searchType);
                _db.AddInParameter(cmd, "@search_value", DbType.String, searchValue);
                _db.AddInParameter(cmd, "@role_id", DbType.Int32, roleId);

                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader ImpersonateGetListAllRole(string searchType, string searchValue)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_impersonate_user_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@search_type", DbType.String, searchType);
                _db.AddInParameter(cmd, "@search_value", DbType.String, searchValue);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Inserts a row pairing userid with impUserId through dbo.app_impersonate_insert; nothing
        /// is returned.
        /// </summary>
        public void LogImpersonate(int userid, int impUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_impersonate_insert"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userid);
                _db.AddInParameter(cmd, "@imp_user_id", DbType.Int32, impUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads the emergency contact phones of userId as seen by viewerId; both ids go through
        /// cNull.GetNull_Obsolete&lt;int&gt;.
        /// </summary>
        public IDataReader EmergencyContactPhoneGet(int userId, int viewerId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.emc_phone_manage_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull_Obsolete<int>(viewerId));

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Email counterpart of EmergencyContactPhoneGet, with the same parameters and the same
        /// handling of both ids.
        /// </summary>
        public IDataReader EmergencyContactEmailGet(int userId, int viewerId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.emc_email_manage_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull_Obsolete<int>(viewerId));

                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader EmergencyContactFormPhoneGet(int userId, int viewerId, int id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_form_emc_phone_manage_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull_Obsolete<int>(viewerId));
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, cNull.GetNull_Obsolete<int>(id));

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Email counterpart of EmergencyContactFormPhoneGet, sending the same three ids.
        /// </summary>
        public IDataReader EmergencyContactFormEmailGet(int userId, int viewerId, int id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_form_emc_email_manage_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, cNull.GetNull_Obsolete<int>(viewerId));
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, cNull.GetNull_Obsolete<int>(id));

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Saves a user's emergency phones as one XML string; phoneXml goes through cNull.GetNull
        /// and modifyUserId is recorded as last modifier. EmergencyContactPhoneGet reads from the
        /// same area for the same user id.
        /// </summary>
        public void EmergencyContactPhoneSave(int userId, int modifyUserId, string phoneXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.emc_phone_manage_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(cmd, "@phone_xml", DbType.String, cNull.GetNull(phoneXml));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(modifyUserId));

                _db.ExecuteNonQuery(cmd);
            }
        }

        public void EmergencyContactEmailSave(int userId, int modifyUserId, string emailXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.emc_email_manage_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(userId));
                _db.AddInParameter(cmd, "@email_xml", DbType.String, cNull.GetNull(emailXml));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull_Obsolete<int>(modifyUserId));

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Updates the school's publish settings with one XML document for
        /// dbo.pd_publish_settings_update.
        /// </summary>
        public void PublishSettingsUpdate(string settingsXml)
        {

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_publish_settings_update"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Typed as DbType.Xml, so SQL Server parses the text as xml, and malformed text
                // makes the call throw.
                _db.AddInParameter(cmd, "@xml_update", DbType.Xml, settingsXml);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Copies UserId, Privacy and Publish from publishParam into
        /// dbo.pd_publish_user_params_save; a null publishParam throws when its first property is
        /// read, before the command runs.
        /// </summary>
        public void PublishParamsSave(nBusObjInterfaces.nUserManagement.IPublishParam publishParam)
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
        /// Reads the publishing parameters for userId from dbo.pd_publish_user_params and returns
        /// the unread reader.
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
        /// Stores newPersonaId as the user's default persona through dbo.app_default_persona_save.
        /// </summary>
        public void SaveDefaultPersonaId(int userId, int? newPersonaId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_default_persona_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                // The nullable id is passed as given, without cNull.GetNull, unlike the nullable
                // ids in RoleGet.
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, newPersonaId);

                _db.ExecuteNonQuery(cmd);
            }

        }

        public int UserViewedSave(int viewerId, int pk, int? viewType, int? pfTaskId, int? pfRoleGroupId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.user_recent_views_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                if (viewType != null)
                    _db.AddInParameter(cmd, "@view_type", DbType.Int32, viewType);
                if (pfTaskId != null)
                    _db.AddInParameter(cmd, "@pf_task_id", DbType.Int32, pfTaskId);
                if (pfRoleGroupId != null)
                    _db.AddInParameter(cmd, "@pf_role_group_id", DbType.Int32, pfRoleGroupId);
                _db.ExecuteNonQuery(cmd);
                // The result is the constant 1 once ExecuteNonQuery completes; a database failure
                // shows up as an exception, not as a different return value.
                return 1;
            }

        }

        /// <summary>
        /// Runs dbo.pd_groups_data_user_maintain for one user; it has no result and no further
        /// parameters.
        /// </summary>
        public void UserMaintainGroups(int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_groups_data_user_maintain"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.ExecuteNonQuery(cmd);
            }

        }

        /// <summary>
        /// Reads the school's media page settings from dbo.media_page_settings_view into a DataSet.
        /// </summary>
        public DataSet MediaPageSettingsViewGet(int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.media_page_settings_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Reads the media groups visible to loggedInUserId from dbo.cm_user_media_groups_get.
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

        public IDataReader MediaCategoriesViewGet(int loggedInUserId, string associationIdCsv)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.media_categories_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@association_ids", DbType.String, associationIdCsv);
                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader MediaAlbumGet(int loggedInUserId, int display_groups, cEnum.AssociationEnum associationId, cEnum.ContentEnum contentId, int? categoryId,
            string includeGroupsXml, bool onlyShowPublic, int viewBy, DateTime? sDate, DateTime? eDate, bool onMessageInd)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vMedia"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@display_groups", DbType.Int32, display_groups);
                // Undefined means leave the parameter out so the procedure default applies; any
                // other member is sent as its underlying int through Convert.ToInt32.
                if (associationId != cEnum.AssociationEnum.Undefined)
                    _db.AddInParameter(cmd, "@association_id", DbType.Int32, Convert.ToInt32(associationId));
                if (contentId != cEnum.ContentEnum.Undefined)
                    _db.AddInParameter(cmd, "@content_id", DbType.Int32, Convert.ToInt32(contentId));
                // The category id is sent under the name @pk.
                if (categoryId.HasValue)
                    _db.AddInParameter(cmd, "@pk", DbType.Int32, categoryId);
                // A null group XML and an empty one are treated alike: the parameter is left out.
                if (!string.IsNullOrEmpty(includeGroupsXml))
                    _db.AddInParameter(cmd, "@include_groups_xml", DbType.String, includeGroupsXml);
                _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);

                // Sent as DbType.Byte, so viewBy has to fit in 0 to 255.
                _db.AddInParameter(cmd, "@view_by", DbType.Byte, viewBy);
                // sDate and eDate are always added, even when they have no value, unlike the
                // optional filters above.
                _db.AddInParameter(cmd, "@sDate", DbType.DateTime, sDate);
                _db.AddInParameter(cmd, "@eDate", DbType.DateTime, eDate);
                _db.AddInParameter(cmd, "@onMessageInd", DbType.Boolean, onMessageInd);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Saves an album through dbo.cm_album_save and returns whatever tables the procedure
        /// selects, as a DataSet; a null album throws when its first property is read.
        /// </summary>
        public DataSet AlbumSave(int loggedInUserId, nBusObjInterfaces.nMedia.IAlbum album, string groupXml, string fileXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, album.content_id);
                _db.AddInParameter(cmd, "@album_id", DbType.Int32, album.album_id);
                // groupXml and fileXml are typed DbType.Xml, so each must be well-formed XML text
                // for the call to succeed.
                _db.AddInParameter(cmd, "@select_groups_xml", DbType.Xml, groupXml);
                // The brief description is always sent as DBNull.Value; only the short and long
                // descriptions come from the album.
                _db.AddInParameter(cmd, "@brief_description", DbType.String, DBNull.Value);
                // album_name maps to @short_description and album_description to
                // @long_description.
                _db.AddInParameter(cmd, "@short_description", DbType.String, album.album_name);
                _db.AddInParameter(cmd, "@long_description", DbType.String, album.album_description);
                _db.AddInParameter(cmd, "@file_xml", DbType.Xml, fileXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.AddInParameter(cmd, "@featured_ind", DbType.Boolean, album.featured_ind);
                // Both feature dates are added only when set, so unset ones take the procedure's
                // defaults, while @featured_ind is always sent.
                if (album.feature_date != null)
                    _db.AddInParameter(cmd, "@feature_date", DbType.DateTime, album.feature_date);
                if (album.feature_expire_date.HasValue)
                    _db.AddInParameter(cmd, "@feature_expire_date", DbType.DateTime, album.feature_expire_date);
                _db.AddInParameter(cmd, "@allow_download", DbType.Boolean, album.allow_download);

                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Deletes an album identified by content, album and category ids through
        /// dbo.cm_album_delete. The context label and value go through cNull.GetNull, option goes
        /// as given, and loggedInUserId is recorded as last modifier.
        /// </summary>
        public void MediaAlbumDelete(int loggedInUserId, int contentId, int albumID, int categoryId, int contextLabelId, int contextValue, int option)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@album_id", DbType.Int32, albumID);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, cNull.GetNull(contextLabelId));
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                _db.AddInParameter(cmd, "@option", DbType.Int32, option);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }


        public int StudentRegister(int ModifyUserId, nBusObjInterfaces.nUserManagement.IUserExtended user)
        {

            return 0;
        }
    }
}
