/*
 * Runs the stored procedures for official note types and templates, content widgets, and site
 * menus, pages and links. Every method builds one DbCommand through _db and passes values only as
 * input parameters, except WidgetSave, which also declares an output parameter. Almost every call
 * also passes the provider's SchoolId. Lists come back as an open IDataReader, single records as a
 * disconnected DataSet, and saves as the int from the first column of the first row. Optional
 * values are left off the command when they are null or empty, so the procedure's own parameter
 * defaults apply. The only state shared between methods is _db and SchoolId.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nDalInterfaces;
using clEnum.nContent;
using clEnum.nGallery;
using clEnum.nApp;
using clEnum.nOfficialNote;
using clEnum.nPageEngine;
using clEnum.nPollTrivia;
using clEnum.nVendor;
using clEnum.nWidget;
using clEnum.nProcessLog;
using clEnum.nSchedMaker;
using clEnum.nBulletinBoard;
using clEnum.nHRProject;
using clEnum.nBusObjInterfaces.nBulletinBoard;
using clEnum.nDiscussionForum;
using clEnum.nList;
using clEnum.nLearningProfile;
using System.Xml.Serialization;
using System.Web.UI;
using clEnum.nBusObjInterfaces.nSchMaker;
using clEnum.nWorkHabitsGBSettings;

using clEnum.nBusObjInterfaces.nAssessmnet;
using clEnum.nBusObjInterfaces.nAssessment;
using clEnum.nContentManagement;
using clEnum.nBusObjInterfaces.nJSON;
using clEnum.nDMS;
using clEnum.nBusObjInterfaces.nContentManagement;
using clEnum.nODS;

namespace quateBex
{
	public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
	{
        #region Official Notes
        // Lists note types for the current school and the given category. The caller owns the
        // returned reader and must close it so that its connection is released; disposing the
        // command at the end of the using block does not close the reader.
        public IDataReader OfficialNoteTypeList(int? status, int categoryId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_comment_types_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // A null status means the @status parameter is never added, so the procedure runs
                // with its declared default for it rather than with a database NULL.
                if (status != null)
                {
                    _db.AddInParameter(cmd, "@status", DbType.Int32, status);
                }
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Loads one note type into a DataSet. ExecuteDataSet fills every result set the procedure
        // returns and closes its connection before returning, so the caller has nothing to close.
        public DataSet OfficialNoteTypeGet(int officialNoteTypeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_comment_type_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@comment_type_id", DbType.Int32, officialNoteTypeId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        // Inserts or updates a note type in a single call. Both the key and the user id are read
        // from the note type object itself.
        public int OfficialNoteTypeSave(quateBex.nBusObjInterfaces.nOfficialNote.IOfficialNoteType officialNoteType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_comment_type_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@comment_type_id", DbType.Int32, (int)officialNoteType.OfficialNoteTypeId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, (string)officialNoteType.ShortDescription);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, (int)officialNoteType.SortOrder);
                _db.AddInParameter(cmd, "@approval_required", DbType.Boolean, (bool)officialNoteType.ApprovalRequired);
                _db.AddInParameter(cmd, "@email_on_create", DbType.Boolean, (bool)officialNoteType.EmailOnCreate);
                _db.AddInParameter(cmd, "@inactive", DbType.Boolean, (bool)officialNoteType.Inactive);
                _db.AddInParameter(cmd, "@current_year_only", DbType.Boolean, (bool)officialNoteType.CurrentYearOnly);
                // The grade levels, access groups and templates travel as XML strings typed
                // DbType.Xml, so the server must be able to parse each one as XML or the call
                // fails before the procedure body runs.
                _db.AddInParameter(cmd, "@grade_level", DbType.Xml, officialNoteType.GradeLevelXml);
                _db.AddInParameter(cmd, "@access_group", DbType.Xml, officialNoteType.AccessGroupXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, (int)officialNoteType.last_modify_user_id);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, (int)officialNoteType.CategoryId);
                _db.AddInParameter(cmd, "@template_id_list", DbType.Xml, officialNoteType.TemplateXml);
                // The result is the first column of the first row. For example, a procedure that
                // selects 57 yields 57. With no rows at all, ExecuteScalar gives null and
                // Convert.ToInt32 turns it into 0. A DBNull value makes Convert.ToInt32 throw
                // InvalidCastException.
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        // Deletes a note type by its id within the current school. The user id sent is
        // loggedInUser.
        public int OfficialNoteTypeDelete(int loggedInUser, quateBex.nBusObjInterfaces.nOfficialNote.IOfficialNoteType officialNoteType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_comment_type_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@comment_type_id", DbType.Int32, (int)officialNoteType.OfficialNoteTypeId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);
                // The return value is always 0. It carries no result from the delete, so callers
                // learn of a failure only through an exception.
                return 0;
            }
        }

        // Saves a message template. Unlike OfficialNoteTypeSave, the modifying user comes from
        // loggedInUser rather than from the object being saved.
        public int OfficialNoteTemplateSave(int loggedInUser, quateBex.nBusObjInterfaces.nOfficialNote.IOfficialNoteTemplate notetemp)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.comm_temp_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@template_id", DbType.Int32, (int)notetemp.TemplateId);
                _db.AddInParameter(cmd, "@description", DbType.String, (string)notetemp.Description);
                _db.AddInParameter(cmd, "@template_type", DbType.Int32, (int)notetemp.TemplateType);
                _db.AddInParameter(cmd, "@template_style", DbType.Int32, (int)notetemp.TemplateStyle);
                _db.AddInParameter(cmd, "@status", DbType.Int32, (int)notetemp.Status);
                _db.AddInParameter(cmd, "@body", DbType.String, (string)notetemp.Body);
                _db.AddInParameter(cmd, "@school_logo", DbType.Boolean, (bool)notetemp.SchoolLogo);
                _db.AddInParameter(cmd, "@school_watermark", DbType.Boolean, (bool)notetemp.SchoolWatermark);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd, "@app_category_id", DbType.Int32, (int)notetemp.AppCategoryId);
                _db.AddInParameter(cmd, "@placeholder_xml", DbType.String, (string)notetemp.PlaceHolderXml);
                _db.AddInParameter(cmd, "@template_mode", DbType.Int32, (int)notetemp.TemplateMode);
                _db.AddInParameter(cmd, "@new_template_id", DbType.Int32, (int)notetemp.NewTemplateId);
                _db.AddInParameter(cmd, "@subject_line", DbType.String, (string)notetemp.SubjectLine);
                // ExecuteReader runs the procedure and the reader is closed at once. Any rows it
                // returns are dropped, and closing the reader releases the connection that
                // ExecuteReader opened.
                _db.ExecuteReader(cmd).Close();
                // The return value is always 0 whatever the procedure produced, so a new template
                // id cannot be read from this call.
                return 0;
            }
        }

        // Lists the templates visible to a user. The caller must close the returned reader.
        public IDataReader OfficialNoteTemplateGet(int loggedInUser, int? commentTypeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.comm_temp_user_temp_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUser);
                // The app category and template mode are always fixed to the official-note enum
                // values, so this method can never list templates of any other category or mode.
                _db.AddInParameter(cmd, "@app_category_id", DbType.Int32, (int)cEnum.AppCategoryEnum.OfficialNote);
                _db.AddInParameter(cmd, "@template_mode", DbType.Int32, (int)nTemplateMode.OfficialNote);
                // Without a note type id the @comment_type_id parameter is left off entirely, so
                // the filter falls to the procedure's default for that parameter.
                if (commentTypeId != null)
                {
                    _db.AddInParameter(cmd, "@comment_type_id", DbType.Int32, commentTypeId);
                }
                return _db.ExecuteReader(cmd);
            }
        }

        // Deletes a template by TemplateId within the current school and always returns 0.
        public int OfficialNoteTemplateDelete(int loggedInUser, quateBex.nBusObjInterfaces.nOfficialNote.IOfficialNoteTemplate notetemp)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.comm_temp_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@template_id", DbType.Int32, (int)notetemp.TemplateId);
                _db.ExecuteNonQuery(cmd);
                return 0;
            }
        }

        // Loads one template's detail as a DataSet by its id within the current school.
        public DataSet OfficialNoteTemplateDetailGet(int id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.comm_temp_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@template_id", DbType.Int32, id);
                return _db.ExecuteDataSet(cmd);
            }
        }
        #endregion

        #region Widgets
        // Creates or updates a widget together with its group assignments, which are passed as an
        // XML string. The return value is the first column of the first row, converted as in
        // OfficialNoteTypeSave, and not the @return_id output parameter, which this method never
        // reads.
        public int WidgetSave(int loggedInUserId, string groupXml, quateBex.nBusObjInterfaces.nContent.IWidget widgetObj)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_widget_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@widget_id", DbType.Int32, widgetObj.WidgetId);
                _db.AddInParameter(cmd, "@widget_name", DbType.String, widgetObj.ShortDescription);
                _db.AddInParameter(cmd, "@widget_description", DbType.String, cNull.GetNull(widgetObj.LongDescription));
                _db.AddInParameter(cmd, "@groups_xml", DbType.String, groupXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                return Convert.ToInt32(_db.ExecuteScalar(cmd));

            }
        }

        // Deletes a widget for the given groups. The needApproval and option arguments are
        // forwarded to the procedure as they are.
        public void WidgetDelete(int loggedInUserId, string groupXml, int needApproval, int option, quateBex.nBusObjInterfaces.nContent.IWidget widgetObj)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_widget_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@widget_id", DbType.Int32, widgetObj.WidgetId);
                _db.AddInParameter(cmd, "@groups_xml", DbType.String, groupXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@need_approval", DbType.Boolean, needApproval);
                _db.AddInParameter(cmd, "@option", DbType.Int32, option);
                _db.ExecuteNonQuery(cmd);

            }
        }
        #endregion

        #region Page Engine

        // Lists the navigation for the current school. The caller must close the returned reader.
        public IDataReader PodiumPagesGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_school_nav"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Loads a task's controls for a pair of users. The task is always looked up in the current
        // school, because @task_school_id repeats SchoolId and @task_user_id is always 0.
        public IDataReader PodiumPageControlsGet(int masterUserId, int userId, int taskId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_task_load"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@master_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@task_id", DbType.Int32, taskId);
                _db.AddInParameter(cmd, "@task_school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@task_user_id", DbType.Int32, 0);
                return _db.ExecuteReader(cmd);
            }
        }

        // Lists the school's sites. The flag selects between emergency-bulletin sites and the
        // other sites; the caller must close the reader.
        public IDataReader SitesGet(bool emergencyBulletinSites)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_get_sites"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@emergency_bulletin_ind", DbType.Boolean, emergencyBulletinSites);
                return _db.ExecuteReader(cmd);
            }
        }

        // Lists the menus of one site. When MenuId is null, @site_menu_id is omitted, so the
        // result depends on the procedure's default for it; when it is set, MenuId.Value is sent.
        public IDataReader SiteMenuGet(int? MenuId, int siteId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_get_menus"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                if (MenuId != null)
                {
                    _db.AddInParameter(cmd, "@site_menu_id", DbType.Int32, MenuId.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }

        // Inserts or updates a menu. A null MenuId omits @site_menu_id altogether. The return
        // value is the first column of the first row, converted as in OfficialNoteTypeSave.
        public int SiteMenuSave(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.ISiteMenu siteMenu)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_menu_save"))
            {
                if (siteMenu.MenuId != null)
                {
                    _db.AddInParameter(cmd, "@site_menu_id", DbType.Int32, siteMenu.MenuId.Value);
                }

                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_menu_name", DbType.String, siteMenu.MenuName);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteMenu.SiteId);

                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        // Deletes a menu and returns the same menuId it was given. The value comes from the
        // argument, not from the database, so it does not show whether a row existed.
        public int SiteMenuDelete(int loggedInUser, int menuId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_menu_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_menu_id", DbType.Int32, menuId);
                _db.ExecuteNonQuery(cmd);
                return menuId;
            }
        }

        // Lists the items of one menu. The caller must close the returned reader.
        public IDataReader PagesGet(int menuId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_get_menu_items"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_menu_id", DbType.Int32, menuId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Lists the pages of one site at the given server level through dbo.site_menu_get.
        // AllPagesGet calls the same procedure with only the school id.
        public IDataReader SitePagesGet(int siteId, int serverLevel)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_menu_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, siteId);
                _db.AddInParameter(cmd, "@server_level", DbType.Int32, serverLevel);
                return _db.ExecuteReader(cmd);
            }
        }

        // Calls the same procedure as SitePagesGet but omits @site_id and @server_level, so both
        // fall to the procedure's defaults.
        public IDataReader AllPagesGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_menu_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Loads a page's detail as a DataSet, with the pending flag passed through. This call
        // sends no school id. A null menuItemId omits @menu_item_id.
        public DataSet PageDetailGet(int pageTaskId, int? menuItemId, bool pending)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_page_detail"))
            {
                _db.AddInParameter(cmd, "@page_task_id", DbType.Int32, pageTaskId);
                if (menuItemId != null)
                {
                    _db.AddInParameter(cmd, "@menu_item_id", DbType.Int32, menuItemId);
                }
                _db.AddInParameter(cmd, "@pending_ind", DbType.Boolean, pending);
                return _db.ExecuteDataSet(cmd);
            }
        }

        // Loads a link item's detail by its menu item id. Like PageDetailGet, it sends no school
        // id.
        public DataSet LinkDetailGet(int menuItemId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_link_detail"))
            {
                _db.AddInParameter(cmd, "@menu_item_id", DbType.Int32, menuItemId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        // Inserts or updates a menu item, which is either a page or a link. Null or empty optional
        // values leave their parameters off the command. The return value comes from
        // ExecuteScalar, converted as in OfficialNoteTypeSave.
        public int PageSave(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_menu_item_save"))
            {
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, page.SiteId);
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

                if (page.Id != null)
                {
                    _db.AddInParameter(cmd, "@site_menu_item_id", DbType.Int32, page.Id.Value);
                }

                _db.AddInParameter(cmd, "@site_menu_id", DbType.Int32, page.MenuId);

                // An empty or null Name sends no label at all. Otherwise SiteLayoutId decides the
                // target: with a layout the name goes to @short_description, and without one to
                // @site_link_label. For example, Name "Home" with SiteLayoutId 3 sends only
                // @short_description = "Home".
                if (!string.IsNullOrEmpty(page.Name))
                {
                    if (page.SiteLayoutId != null)
                    {
                        _db.AddInParameter(cmd, "@short_description", DbType.String, page.Name);
                    }
                    else
                    {
                        _db.AddInParameter(cmd, "@site_link_label", DbType.String, page.Name);
                    }
                }
                if (page.SiteLayoutId == null) //is a link, not a page
                {
                    _db.AddInParameter(cmd, "@link_url", DbType.String, page.LinkUrl);
                    _db.AddInParameter(cmd, "@link_url_new_window", DbType.Boolean, page.LinkNewWindow);
                }

                // A null PageTaskId omits @task_id. Id and PageTaskId are sent as separate
                // parameters.
                if (page.PageTaskId != null)
                {
                    _db.AddInParameter(cmd, "@task_id", DbType.Int32, page.PageTaskId.Value);
                }

                //where, need only 1
                if (page.ParentId != null)
                {
                    // Only one placement parameter is ever sent, chosen in the order ParentId,
                    // then InsertBeforeItemId, then InsertAfterItemId. For example, ParentId 12
                    // with InsertAfterItemId 40 sends only @parent_item_id = 12. With all three
                    // null, no placement parameter is sent.
                    _db.AddInParameter(cmd, "@parent_item_id", DbType.Int32, page.ParentId.Value);
                }
                else if (page.InsertBeforeItemId != null)
                {
                    _db.AddInParameter(cmd, "@insert_before_item_id", DbType.Int32, page.InsertBeforeItemId.Value);
                }
                else if (page.InsertAfterItemId != null)
                {
                    _db.AddInParameter(cmd, "@insert_after_item_id", DbType.Int32, page.InsertAfterItemId.Value);
                }

                //Optional stuff
                if (!string.IsNullOrEmpty(page.CustomTitle))
                {
                    // Title, keywords and description are sent only when they are non-empty, so an
                    // empty string is treated the same as null and the parameter is left off.
                    _db.AddInParameter(cmd, "@custom_title", DbType.String, page.CustomTitle);
                }
                if (!string.IsNullOrEmpty(page.MetaKeywords))
                {
                    _db.AddInParameter(cmd, "@meta_keywords", DbType.String, page.MetaKeywords);
                }
                if (!string.IsNullOrEmpty(page.MetaDescription))
                {
                    _db.AddInParameter(cmd, "@meta_description", DbType.String, page.MetaDescription);
                }
                // A null SSLLevel leaves @ssl_level off; otherwise the nullable value is passed as
                // it is.
                if (page.SSLLevel != null)
                {
                    _db.AddInParameter(cmd, "@ssl_level", DbType.Int32, page.SSLLevel);
                }

                //page or link
                if (page.SiteLayoutId != null)
                {
                    // This is the same test that chose the label parameter above. A value here
                    // marks the item as a page and adds its layout, while a null value was already
                    // handled as a link with a URL and a new-window flag.
                    _db.AddInParameter(cmd, "@site_layout_id", DbType.Int32, page.SiteLayoutId);
                }

                //publish
                if (page.PublishInd != null)
                    _db.AddInParameter(cmd, "@publish_ind", DbType.Int32, page.PublishInd);

                // The action switch and the menu item type are always sent, converted from their
                // enum types to int, unlike the optional values above.
                _db.AddInParameter(cmd, "@switch", DbType.Int32, (int)page.ActionSwitch);
                _db.AddInParameter(cmd, "@menu_item_type", DbType.Int32, (int)page.MenuItemType);
                // Both link targets are optional, and each is added only when it is set.
                if (page.LinkToSiteId != null)
                {
                    _db.AddInParameter(cmd, "@link_to_site_id", DbType.Int32, (int)page.LinkToSiteId);
                }
                if (page.LinkToPageTaskId != null)
                {
                    _db.AddInParameter(cmd, "@link_to_page_task_id", DbType.Int32, (int)page.LinkToPageTaskId);
                }

                // The page function type and the default-page flag are always sent. The task
                // settings JSON is sent only when it is non-empty.
                _db.AddInParameter(cmd, "@page_function_type", DbType.Int32, (int)page.PageFunctionType);
                _db.AddInParameter(cmd, "@default_page_ind", DbType.Int32, page.DefaultPageInd);
                if (!string.IsNullOrEmpty(page.OptionsJson))
                {
                    _db.AddInParameter(cmd, "@task_settings", DbType.String, page.OptionsJson);
                }
                // This is the one place in PageSave where loggedInUser is passed, as @user_id.
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUser);

                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        // Saves a page's content against its task and site, with the pending flag passed through.
        // The return value is the first column of the first row, converted as in
        // OfficialNoteTypeSave.
        public int PageContentSave(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_page_content_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@pending_ind", DbType.Boolean, page.PendingInd);
                _db.AddInParameter(cmd, "@page_task_id", DbType.Int32, page.PageTaskId);
                _db.AddInParameter(cmd, "@site_id", DbType.Int32, page.SiteId);
                _db.AddInParameter(cmd, "@site_layout_id", DbType.Int32, page.SiteLayoutId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                // The region XML is sent only when SaveStructure is true and the XML is non-empty.
                // For example, SaveStructure false with XML present sends no @pca_block_xml
                // parameter.
                if (page.SaveStructure)
                {
                    if (!string.IsNullOrEmpty(page.PageRegionXml))
                    {
                        _db.AddInParameter(cmd, "@pca_block_xml", DbType.Xml, page.PageRegionXml);
                    }
                }
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        // Deletes either a menu item or a whole page, depending on whether MenuId is set, and
        // returns page.Id. Id must be non-null, because Id.Value throws InvalidOperationException
        // otherwise.
        public int PageDelete(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page)
        {
            if (page.MenuId != null)
            {
                using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_menu_item_delete"))
                {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                    // With a MenuId present, page.Id is treated as the menu item id.
                    _db.AddInParameter(cmd, "@site_menu_item_id", DbType.Int32, page.Id.Value);
                    _db.ExecuteNonQuery(cmd);
                    return page.Id.Value;
                }
            }
            else
            {
                // With no MenuId, page.Id is sent as the task id, and SiteId is required as well,
                // because SiteId.Value throws when it is null.
                using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_page_delete"))
                {
                    _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(cmd, "@task_id", DbType.Int32, page.Id.Value);
                    _db.AddInParameter(cmd, "@site_id", DbType.Int32, page.SiteId.Value);
                    _db.ExecuteNonQuery(cmd);
                    return page.Id.Value;
                }
            }

        }

        // Sends the page task id and the action code to dbo.site_page_activate_delete_pending,
        // then returns the task id. PageTaskId must be non-null, because .Value throws otherwise.
        public int PageUpdatePending(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page, int action)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_page_activate_delete_pending"))
            {
                _db.AddInParameter(cmd, "@page_task_id", DbType.Int32, page.PageTaskId.Value);
                _db.AddInParameter(cmd, "@pending_action", DbType.Int32, action);
                _db.ExecuteNonQuery(cmd);
                return page.PageTaskId.Value;
            }
        }

        // Moves a page to another layout and returns its task id. PageTaskId must be set, and the
        // page's own PendingInd is passed along as @pending_ind.
        public int PageChangeLayout(int loggedInUser, quateBex.nBusObjInterfaces.nPageEngine.IPage page, int newLayoutId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.site_page_change_layout"))
            {
                _db.AddInParameter(cmd, "@page_task_id", DbType.Int32, page.PageTaskId.Value);
                _db.AddInParameter(cmd, "@new_site_layout_id", DbType.Int32, newLayoutId);
                _db.AddInParameter(cmd, "@pending_ind", DbType.Boolean, page.PendingInd);
                _db.ExecuteNonQuery(cmd);
                return page.PageTaskId.Value;
            }
        }

        #endregion
	}
}
