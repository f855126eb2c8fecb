/*
 * Runs the portal's stored procedures for vendor integration, login tokens, mobile site settings
 * and menus, group page access and course offerings, all through the shared _db Database object
 * held by this partial class. Every method follows one pattern: it builds a stored-procedure
 * command, adds typed input parameters, and runs the command as a reader, a DataSet, a scalar or a
 * non-query. Most calls send the SchoolId member as @school_id to scope the work to the current
 * school, while a few take the school from the passed object or from an argument. The methods
 * share only _db and SchoolId and can be called in any order. Callers own any reader they get back
 * and must close it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Xml;
using quateBex.nBusObjInterfaces;
using clEnum;
using System.Xml.Serialization;
using System.Web;
using quateBex.nBusObjInterfaces.nMobile;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nLearningProfile;
using quateBex.nBusObjInterfaces.nAward;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nIntegration;

namespace quateBex
{
    public partial class cSqlDataProvider :
        IDbDataProvider,
        IDbDataProviderForAthletics,
        IDbDataProviderForAuthorization,
        IDbDataProviderForCalendar,
        IDbDataProviderForAddress,
        IDbDataProviderForEducation,
        IDbDataProviderForEmergencyContact,
        IDbDataProviderForMedia,
        IDbDataProviderForOccupation,
        IDbDataProviderForPhone,
        IDbDataProviderForRelationship,
        IDbDataProviderForRole,
        IDbDataProviderForSchoolInfo,
        IDbDataProviderForSecurity,
        IDbDataProviderForUser,
        IDbDataProviderForVendor,
        IDbDataProviderForCM,
        IDbDataProviderForCMPhoto,
        IDbDataProviderForAudio,
        IDbDataProviderForVideo,
        IDbDataProviderForPoll,
        IDbDataProviderForTrivia,
        IDbDataProviderForListManager,
        IDbDataProviderForPushpage,
        IDbDataProviderForStyle,
        IDbDataProviderForUserFiles,
        IDbDataProviderForGroups,
        IDbDataProviderForNotification,
        IDbDataProviderForSearch,
        IDbDataProviderForAssignment,
        IDbDataProviderForPortal,
        IDbDataProviderForPerformanceHistory,
        IDbDataProviderForMessagePodium,
        IDbDataProviderForMessage,
        IDbDataProviderForText,
        IDbDataProviderForNews,
        IDbDataProviderForEvents,
        IDbDataProviderForMobile,
        IDbDataProviderForSchedule,
        IDbDataProviderForAnnouncement,
        IDbDataProviderForFormsCommerce,
        IDbDataProviderForDirectory,
        IDbDataProviderForAttendance,
        IDbDataProviderForLink,
        IDbDataProviderForDownload,
        IDbDataProviderForImpersonate,
        IDbDataProviderForWhConsole,
        IDbDataProviderForP3Engine,
        IDbDataProviderForGradeBook,
        IDbDataProviderForReport,
        IDbDataProviderForDV,
        IDbDataProviderForAssignmentType,
        IDbDataProviderForGrading,
        IDbDataProviderForDataDirect,
        IDbDataProviderForSyllabus,
        IDbDataProviderForGradingRubric,
        IDbDataProviderForExpectations,
        IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast,
        IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine,
        IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader,
        IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup,
        IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq,
        IDbDataProviderForOffer, IDbDataProviderForContent,
        IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund,
        IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard,
        IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, 
        IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile,
        IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract,

        IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker,
        IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard,
        IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry,
        IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess,
        IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests,
        IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting,
        IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist,
        IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
    {
        #region Integration
        // Returns an open reader over the current school's vendor resources. vendorId and
        // resoureId pass through cNull.GetNull, while the integration type enum is handed over
        // directly as DbType.Int32. The using block disposes only the command, so the caller must
        // close or dispose the returned reader to release its connection.
        public IDataReader IntegrationTypeVendorResourceGet(int vendorId, int resoureId, clEnum.cEnum.IntgIntegrationType integrationTypeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.intg_vendor_resource_school_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, cNull.GetNull(vendorId));
                _db.AddInParameter(dbCommand, "@vir_id", DbType.Int32, cNull.GetNull(resoureId));
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, integrationTypeId);
                return _db.ExecuteReader(dbCommand);
            }
        }   
        // Sends no @school_id, so unlike the other reads here this one is not scoped by SchoolId.
        // The caller must close the reader.
        public IDataReader IntgJobSchedulerGetAll()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.intg_scheduler_jobs_all"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region Authentication Token
        // Sends the token, client IP, log-out flag, vendor, master user and token id to a single
        // save procedure and reads nothing back. AuthenticationTokenValidate is the only method
        // shown that looks a token up again, and it matches on school and token text.
        public void AuthenticationTokenSave(int userId, string token, string ipAddress, bool logOut, clEnum.cEnum.IntgVendor vendor, int masterUserId, int authenticationTokenId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.intg_authentication_token_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@token", DbType.String, token);
                _db.AddInParameter(dbCommand, "@client_ip", DbType.String, ipAddress);
                _db.AddInParameter(dbCommand, "@log_out", DbType.Boolean, logOut);
                // The (object) cast is needed because both branches of the conditional must share
                // a type, and DBNull.Value and a plain int have none in common. The na member
                // becomes a database NULL. Any other member is sent as its underlying integer, so
                // a vendor whose enum value is 3 is stored as 3.
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, vendor == cEnum.IntgVendor.na
                                                                            ? DBNull.Value
                                                                            : (object)(int)vendor);
                // masterUserId is sent as given, but the token id on the next line goes through
                // cNull.GetNull. Only the token id is therefore subject to that helper's mapping.
                _db.AddInParameter(dbCommand, "@master_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(dbCommand, "@authentication_token_id", DbType.Int32, cNull.GetNull(authenticationTokenId));
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // Sends @school_id together with the token, so the procedure gets the current school as
        // well as the token text. What the reader contains is decided by the procedure, and the
        // caller must close it.
        public IDataReader AuthenticationTokenValidate(string token)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.intg_authentication_token_validate"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@token", DbType.String, token);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region Mobile
        // Loads mobile tasks for the current school. loggedInUser goes through cNull.GetNull, so
        // the same helper mapping used for the other optional ids in this file also applies to it.
        public IDataReader MobileTasksGet(int loggedInUser)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_task_load"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(loggedInUser));
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Reads the current school's mobile properties through mb_properties_view. The caller must
        // close the reader.
        public IDataReader MobileSettingsGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_properties_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // This overload takes the nMobile iSettings and writes site properties (header, city,
        // footer, subdomain, redirect, homepage, new-mobile flag and sign-in display) to
        // mb_properties_save. The overload below takes the nOld iSettings and writes colours and
        // gradient files to a different procedure. The compiler picks between the two by the
        // argument's static type, so passing the wrong interface sends the data to the other
        // procedure.
        public void MobileSettingsSave(iSettings settings)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_properties_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The four text fields on these lines go through cNull.GetNull. MainHomepage is
                // sent as given, so the helper's mapping applies only to these four fields.
                _db.AddInParameter(dbCommand, "@header_text", DbType.String, cNull.GetNull(settings.HeaderText));
                _db.AddInParameter(dbCommand, "@city", DbType.String, cNull.GetNull(settings.City));
                _db.AddInParameter(dbCommand, "@footer_text", DbType.String, cNull.GetNull(settings.FooterText));
                _db.AddInParameter(dbCommand, "@subdomain_name", DbType.String, cNull.GetNull(settings.SubdomainName));
                _db.AddInParameter(dbCommand, "@redirect_ind", DbType.Boolean, settings.RedirectInd);
                _db.AddInParameter(dbCommand, "@main_homepage", DbType.String, settings.MainHomepage);
                _db.AddInParameter(dbCommand, "@new_mobile_ind", DbType.Int32, settings.NewMobileInd);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, settings.last_modify_user_id);
                _db.AddInParameter(dbCommand, "@display_signin", DbType.Boolean, settings.DisplaySignIn);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // Saves the older mobile colour scheme for the current school. The nine colour strings are
        // sent exactly as given, the three gradient file names go through cNull.GetNull, and every
        // save carries last_modify_user_id.
        public void MobileSettingsSave(global::quateBex.nBusObjInterfaces.nMobile.nOld.iSettings settings)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_style_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@headerbgcolor", DbType.String, settings.HeaderBgColor);
                _db.AddInParameter(dbCommand, "@headercolor", DbType.String, settings.HeaderColor);
                _db.AddInParameter(dbCommand, "@headlinkcolor", DbType.String, settings.HeadlinkColor);
                _db.AddInParameter(dbCommand, "@channelbgcolor", DbType.String, settings.ChannelBgColor);
                _db.AddInParameter(dbCommand, "@channelcolor", DbType.String, settings.ChannelColor);
                _db.AddInParameter(dbCommand, "@textcolor", DbType.String, settings.TextColor);
                _db.AddInParameter(dbCommand, "@navbarheaderbg", DbType.String, settings.NavbarHeaderBg);
                _db.AddInParameter(dbCommand, "@navbargotocolor", DbType.String, settings.NavbarGotoColor);
                _db.AddInParameter(dbCommand, "@navbarcolor", DbType.String, settings.NavbarColor);
                _db.AddInParameter(dbCommand, "@header_gradient_filename", DbType.String, cNull.GetNull(settings.HeaderGradient));
                _db.AddInParameter(dbCommand, "@channel_gradient_filename", DbType.String, cNull.GetNull(settings.ChannelGradient));
                _db.AddInParameter(dbCommand, "@navbar_gradient_filename", DbType.String, cNull.GetNull(settings.NavbarGradient));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, settings.last_modify_user_id);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // Reads the current school's menu through mb_menu_view. It belongs with the mb_ procedures
        // used by the nOld overloads below, not with the mobile_ procedures used by MobileMenuGet
        // and the iMenuItem overloads.
        public IDataReader MobileMenuOldGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Sends no school parameter, so no school filters the list of menu types. The caller must
        // close the reader.
        public IDataReader MobileMenuTypeGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_type_view"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Lists content for one menu type in the current school. MenuTypeId is sent as given, with
        // no null mapping.
        public IDataReader MobileMenuContentGet(int MenuTypeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_content_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@menu_type_id", DbType.Int32, MenuTypeId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Reads one older-style menu item by MenuId, scoped to the current school through SchoolId
        // rather than through an item's school_id field.
        public IDataReader MobileMenuItemGet(int MenuId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_item_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@menu_id", DbType.Int32, MenuId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Saves an older-style menu item. The school comes from MenuItem.school_id, not SchoolId,
        // so the caller must fill that field or the row is written under whatever school id the
        // object carries. ContentPk is sent as @content_context, and every value is passed as
        // given with no cNull mapping.
        public void MobileMenuItemSave(global::quateBex.nBusObjInterfaces.nMobile.nOld.iMenuItem MenuItem)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, MenuItem.school_id);
                _db.AddInParameter(
                    dbCommand,
                    "@menu_id",
                    DbType.Int32,
                    MenuItem.MenuId);
                _db.AddInParameter(
                    dbCommand,
                    "@menu_type_id",
                    DbType.Int32,
                    MenuItem.MenuTypeId);
                _db.AddInParameter(
                    dbCommand,
                    "@description",
                    DbType.String,
                    MenuItem.MenuDescription);
                _db.AddInParameter(
                    dbCommand,
                    "@sortorder",
                    DbType.Int32,
                    MenuItem.Sortorder);
                _db.AddInParameter(
                    dbCommand,
                    "@content_context",
                    DbType.Int32,
                    MenuItem.ContentPk);
                _db.AddInParameter(
                    dbCommand,
                    "@text_description",
                    DbType.String,
                    MenuItem.TextDescription);
                _db.AddInParameter(
                    dbCommand,
                    "@dir_options",
                    DbType.String,
                    MenuItem.DirOptions);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // Asks mb_menu_sortorder_validate whether SortOrder may be used for MenuId in the current
        // school, and returns the answer as a bool.
        public bool MobileMenuSortCheck(int MenuId, int SortOrder)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_sortorder_validate"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(
                    dbCommand,
                    "@menu_id",
                    DbType.Int32,
                    MenuId);
                _db.AddInParameter(
                    dbCommand,
                    "@sortorder",
                    DbType.Int32,
                    SortOrder);
                // Convert.ToBoolean turns a numeric 1 into true and 0 into false. A null scalar,
                // which is what no rows gives, becomes false. A DBNull in the first column throws
                // InvalidCastException instead.
                return Convert.ToBoolean(_db.ExecuteScalar(dbCommand));
            }
        }
        // Deletes an older-style menu item. Like the save above, it scopes by MenuItem.school_id,
        // so only that field and MenuId need to be set on the object.
        public void MobileMenuItemDelete(global::quateBex.nBusObjInterfaces.nMobile.nOld.iMenuItem MenuItem)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, MenuItem.school_id);
                _db.AddInParameter(
                    dbCommand,
                    "@menu_id",
                    DbType.Int32,
                    MenuItem.MenuId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // Returns a filled DataSet instead of a reader, so the connection is already released when
        // the method returns and the caller has nothing to close. Each result set the procedure
        // emits becomes its own table.
        public DataSet MobileMenuGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_menu_item_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }
        // Sends no school parameter, so page types are not filtered by school. The caller must
        // close the reader.
        public IDataReader MobilePageTypeGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_page_types"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Reads the current school's mobile master-page menu through mobile_menu_mp_get. The
        // caller must close the reader.
        public IDataReader MobileMenuMasterPageGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_menu_mp_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Reads the roles for one task in the current school. TaskId is sent as given, while
        // MobileMenuItemSave(iMenuItem) wraps its own TaskId in cNull.GetNull.
        public IDataReader MobileMenuMasterPageRolesGet(int TaskId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_master_page_roles_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@task_id", DbType.Int32, TaskId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Saves a newer-style menu item and returns whatever result sets mobile_menu_item_save
        // emits, as a DataSet. The school comes from MenuItem.school_id and the item is keyed by
        // MvcTaskId. The optional task id, label, sort order, icon, URL and HTML go through
        // cNull.GetNull, while the page type, SecurityRoles and the new-window flag are sent as
        // given.
        public DataSet MobileMenuItemSave(iMenuItem MenuItem)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_menu_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, MenuItem.school_id);
                _db.AddInParameter(
                    dbCommand,
                    "@mvc_task_id",
                    DbType.Int32,
                    MenuItem.MvcTaskId);
                _db.AddInParameter(
                    dbCommand,
                    "@page_type_id",
                    DbType.Int32,
                    MenuItem.PageTypeId);
                _db.AddInParameter(dbCommand,
                    "@task_id",
                    DbType.Int32,
                    cNull.GetNull(MenuItem.TaskId));
                _db.AddInParameter(
                    dbCommand,
                    "@label_description",
                    DbType.String,
                    cNull.GetNull(MenuItem.MenuLabel));
                _db.AddInParameter(
                    dbCommand,
                    "@sort_order",
                    DbType.Int32,
                    cNull.GetNull(MenuItem.SortOrder));
                // IconFilename is sent under the name @photo_xml, and SecurityRoles below under
                // @role_xml. Both use DbType.String rather than DbType.Xml, so whatever markup
                // they hold reaches the procedure as plain text.
                _db.AddInParameter(
                    dbCommand,
                    "@photo_xml",
                    DbType.String,
                    cNull.GetNull(MenuItem.IconFilename)
                    );
                _db.AddInParameter(
                    dbCommand,
                    "@role_xml",
                    DbType.String,
                    MenuItem.SecurityRoles);
                _db.AddInParameter(dbCommand,
                    "@url",
                    DbType.String,
                    cNull.GetNull(MenuItem.UrlDescription));
                _db.AddInParameter(
                    dbCommand,
                    "@html_text",
                    DbType.String,
                    cNull.GetNull(MenuItem.HtmlDescription));
                _db.AddInParameter(
                    dbCommand,
                    "@last_modify_user_id",
                    DbType.String,
                    MenuItem.last_modify_user_id);
                _db.AddInParameter(
                    dbCommand,
                    "@new_window",
                    DbType.Boolean,
                    MenuItem.UrlNewWindow);
                return _db.ExecuteDataSet(dbCommand);
            }
        }
        // Deletes the newer-style item identified by MvcTaskId within MenuItem.school_id and
        // records who made the change. The first column of the first row the procedure returns is
        // turned into a string by cNull.CheckNull. That string is the method's only result, so
        // callers must work out what happened from it.
        public string MobileMenuItemDelete(iMenuItem MenuItem)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_menu_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, MenuItem.school_id);
                _db.AddInParameter(
                    dbCommand,
                    "@mvc_task_id",
                    DbType.Int32,
                    MenuItem.MvcTaskId);
                _db.AddInParameter(
                    dbCommand,
                    "@last_modify_user_id",
                    DbType.Int32,
                    MenuItem.last_modify_user_id);
                return cNull.CheckNull(_db.ExecuteScalar(dbCommand));
            }
        }
        // Reads the current school's HTML pages through mobile_html_pages_get. The caller must
        // close the reader.
        public IDataReader MobileMenuHtmlPages()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_html_pages_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Returns the current school's mobile style as a DataSet, so no reader is left open for
        // the caller.
        public DataSet MobileStyleGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_2011_style_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }
        // Stores the current school's mobile style. styleXml goes as DbType.Xml, so SQL Server
        // parses it and rejects text that is not well-formed XML. fileTimeStamp is sent as
        // @style_filename, logo and favicon pass through cNull.GetNull, and navigationType is sent
        // as given.
        public void MobileStyleSave(string fileTimeStamp, string logo, string styleXml, int navigationType, string favicon)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_2011_style_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@style_xml", DbType.Xml, styleXml);
                _db.AddInParameter(dbCommand, "@style_filename", DbType.String, fileTimeStamp);
                _db.AddInParameter(dbCommand, "@mobile_logo", DbType.String, cNull.GetNull(logo));
                _db.AddInParameter(dbCommand, "@mobile_navigation", DbType.Int32, navigationType);
                _db.AddInParameter(dbCommand, "@favicon_image_name", DbType.String, cNull.GetNull(favicon));
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        // Reads the current school's rows from mobile_school_parameters. The caller must close the
        // reader.
        public IDataReader MobileLogsGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_school_parameters"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        #endregion

        #region Group Access
        // Reads access rows for one association record, identified by associationId and pk, as
        // seen by loggedInUser in the current school. The enum is sent with DbType.Int32, and the
        // school year label is optional, as the check below shows.
        public IDataReader GroupAccessGet(int loggedInUser, clEnum.cEnum.AssociationEnum associationId, int pk, string schoolYearLabel)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_access_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId);
                _db.AddInParameter(dbCommand, "@pk", DbType.Int32, pk);
                // The label is added only when cNull.CheckNull returns a string with Length
                // greater than 0. Otherwise @school_year_label is left off the command entirely,
                // and SQL Server uses the procedure's declared default for it or fails if there is
                // none. A nine-character label, for example, passes the test and is sent.
                if (cNull.CheckNull(schoolYearLabel).Length > 0)
                {
                    _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                }
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Returns the content access for one access group (agId), as seen by loggedInUser in the
        // current school. The result is a DataSet with one table per result set.
        public DataSet GroupContentAccessGet(int loggedInUser, int agId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_content_access_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(dbCommand, "@ag_id", DbType.Int32, agId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }
        // Takes the school as an argument: agSchoolId replaces SchoolId, so a group's layout can
        // be read for a school other than the current one. The caller is responsible for passing
        // the group's own school id.
        public DataSet GroupContentLayoutGet(int agSchoolId, int agId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_layout_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, agSchoolId);
                _db.AddInParameter(dbCommand, "@ag_id", DbType.Int32, agId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }
        // Checks one user's access to one section within an association, for the current school.
        // The user id passes through cNull.GetNull while the association and section ids are sent
        // as given. The answer is a reader the caller must close.
        public IDataReader GroupAccessCheckSingle(int loggedInUserId, int AssocId, int SectionId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_group_access_check"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId));
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, AssocId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, SectionId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads integration access for one association record. It uses the same optional
        // school-year handling as GroupAccessGet but sends no user id. GroupIntegrationAccessSave
        // below writes with the same three keys.
        public IDataReader GroupIntegrationAccessGet(clEnum.cEnum.AssociationEnum associationId, int pk, string schoolYearLabel)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_access_integration_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId);
                _db.AddInParameter(dbCommand, "@pk", DbType.Int32, pk);
                // The label is sent only when non-empty, the same rule GroupAccessGet and
                // GroupIntegrationAccessSave use.
                if (cNull.CheckNull(schoolYearLabel).Length > 0)
                {
                    _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                }
                return _db.ExecuteReader(dbCommand);
            }
        }

        // offeringType is always sent. The nullable level, grade, record type and status filters
        // and the title and code strings all go through cNull.GetNull. An unset filter is
        // therefore passed in whatever form that helper returns, and the procedure decides how to
        // treat it.
        public IDataReader OfferingsGet(clEnum.cEnum.OfferingTypeEnum offeringType, int? levelFilter, int? gradeFilter, int? recordType, int? status, string title, string code)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_school_offering_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
                _db.AddInParameter(dbCommand, "@lvl_filter", DbType.Int32, cNull.GetNull(levelFilter));
                _db.AddInParameter(dbCommand, "@gd_filter", DbType.Int32, cNull.GetNull(gradeFilter));
                _db.AddInParameter(dbCommand, "@rec_type", DbType.Int32, cNull.GetNull(recordType));
                _db.AddInParameter(dbCommand, "@status", DbType.Int32, cNull.GetNull(status));
                _db.AddInParameter(dbCommand, "@title", DbType.String, cNull.GetNull(title));
                _db.AddInParameter(dbCommand, "@code", DbType.String, cNull.GetNull(code));
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Writes integration access for one association record, keyed by the same association, pk
        // and optional school year label as GroupIntegrationAccessGet. xml is sent as DbType.Xml,
        // so SQL Server parses it and rejects malformed markup. lastModifyUserId is stored with
        // the change.
        public void GroupIntegrationAccessSave(clEnum.cEnum.AssociationEnum associationId, int pk, string schoolYearLabel, string xml, int lastModifyUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_access_integration_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId);
                _db.AddInParameter(dbCommand, "@pk", DbType.Int32, pk);
                // Because the label is added under the same rule as in GroupIntegrationAccessGet,
                // a save and a later read built with the same label send the same key parameters.
                if (cNull.CheckNull(schoolYearLabel).Length > 0)
                {
                    _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                }
                _db.AddInParameter(dbCommand, "@intg_xml", DbType.Xml, xml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion        
    }
}
