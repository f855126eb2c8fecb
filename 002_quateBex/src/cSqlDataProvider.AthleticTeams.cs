/*
 * Reads and saves content text items, photo albums, text categories and athletics data by calling
 * stored procedures. Every method follows the same path: it builds a stored-procedure command from
 * _db inside a using block, adds @school_id from SchoolId so the call stays scoped to the current
 * school, adds the caller's values, then executes. Reads return either an open IDataReader, which
 * the caller must consume and close, or a buffered DataSet. Saves and deletes run as non-queries,
 * and only TextCategorySave reads a value back through an output parameter. No method needs
 * another to have been called first, and none keeps state between calls.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nBusObjInterfaces.nSecurity;
using quateBex.nDalInterfaces;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider,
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
        IDbDataProviderForNewsComment,
        IDbDataProviderForTopic,
        IDbDataProviderForBroadcast,
        IDbDataProviderForOfficialNote,
        IDbDataProviderForWidget,
        IDbDataProviderForPageEngine,
        IDbDataProviderForDiscussion,
        IDbDataProviderForAdmissions,
        IDbDataProviderForRssReader,
        IDbDataProviderForGuidedTour,
        IDbDataProviderForOnlineSignup,
        IDbDataProviderForOnlineApplication,
        IDbDataProviderForList,
        IDbDataProviderForFaq,
        IDbDataProviderForOffer,
        IDbDataProviderForContent,
        IDbDataProviderForFormContentType,
        IDbDataProviderForAffinity,
        IDbDataProviderForAnnualFund,
        IDbDataProviderForBusinessIndex,
        IDbDataProviderForSchool,
        IDbDataProviderForResourceBoard,
        IDbDataProviderForEmergencyBulletin,
        IDbDataProviderForPlayingField,
        IDbDataProviderForMonitorTeam,
        IDbDataProviderForEnrollment,
        IDbDataProviderForIntermediateLM,
        IDbDataProviderForLearningProfile,
        IDbDataProviderForAssessnent,
        IDbDataProviderForEnrollmentContract,
        IDbDataProviderForAward,
        IDbDataProviderForAdmissionsTest,
        IDbDataProviderForScheduleMaker,
        IDbDataProviderForDuplicateUsers,
        IDbDataProviderForLogging,
        IDbDataProviderForBulletinBoard,
        IDbDataProviderForAppTester,
        IDbDataProviderForAdmChecklist,
        IDbDataProviderForInquiry,
        IDbDataProviderForPeopleFinder,
        IDbDataProviderForAssignmentCenter,
        IDbDataProviderForGroupPageAccess,
        IDbDataProviderForScoreboardSettings,
        IDbDataProviderForTestScores,
        IDbDataProviderForInterests,
        IDbDataProviderForProspectChecklist,
        IDbDataProviderPreferenceSetting,
        IDbDataProviderForAdmProcessFile,
        IDbDataProviderForEEConnect,
        IDbDataProviderForAdmNeedsChecklist,
        IDbDataProviderForVenue,
        IDbDataProviderForSchoolForm,
        IDbDataProviderForMedical,
        IDbDataProviderForTransferSchool
    {
        // Read
        public IDataReader EditableTextPhotosGet(int editableTextId)
        {
            // Returns the photos linked to one editable text item. The command object is disposed
            // when the using block exits, but the reader it produced stays open, so the caller
            // owns the IDataReader and must close it to release the connection.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_text_photo_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@editable_text_id", DbType.Int32, editableTextId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Save
        public DataSet TextItemSave(int loggedInUserId, IText textItem, string photoXml)
        {
            // Saves a text item with its photo XML and returns every result set the procedure
            // produces as a DataSet. The caller gets the saved rows back without holding an open
            // connection.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_text_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The procedure finds the item by @id, which is filled from textItem.AlbumID, so
                // the caller must put the text item's key in that property.
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, textItem.AlbumID);
                _db.AddInParameter(dbCommand, "@description", DbType.String, textItem.Description);
                _db.AddInParameter(dbCommand, "@long_text", DbType.String, textItem.LongText);
                // The optional values from here down go through cNull.GetNull before they are
                // bound, while Description and LongText above are bound as given.
                _db.AddInParameter(dbCommand, "@photos_xml", DbType.String, cNull.GetNull(photoXml));
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, cNull.GetNull(textItem.ContextLabelID));
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, cNull.GetNull(textItem.ContextValue));
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, cNull.GetNull(textItem.SortOrder));
                // The signed-in user is recorded as the last modifier, and this is the only place
                // loggedInUserId is used.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Save
        public DataSet TextAlbumSave(int loggedInUserId, IText textItem, string groupXml, string photoXml, int CategoryId)
        {
            // Saves a text album through the album procedure, not the text-item one. The group
            // selections and the files travel as two XML-typed parameters in one call, so both
            // lists are saved together.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_album_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // @content_id is fixed at 250 for every album saved here, while the category comes
                // from the caller.
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, 250);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, CategoryId);
                _db.AddInParameter(dbCommand, "@album_id", DbType.Int32, textItem.AlbumID);
                _db.AddInParameter(dbCommand, "@select_groups_xml", DbType.Xml, groupXml);
                // @brief_description is always sent as a database null, so this method never sets
                // that field; only the short and long descriptions come from textItem.
                _db.AddInParameter(dbCommand, "@brief_description", DbType.String, DBNull.Value);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, textItem.Description);
                _db.AddInParameter(dbCommand, "@long_description", DbType.String, textItem.LongText);
                // Unlike in TextItemSave, the photo XML is bound directly, with no cNull.GetNull
                // step.
                _db.AddInParameter(dbCommand, "@file_xml", DbType.Xml, photoXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Delete
        public void TextItemDelete(int loggedInUserId, int textId, bool needApproval, int contentId)
        {
            // Deletes one text item, passing the content id and approval flag straight to the
            // procedure. Nothing is returned, so a failure shows only as an exception from
            // ExecuteNonQuery.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_text_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, textId);
                _db.AddInParameter(dbCommand, "@edit_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@need_approval", DbType.Boolean, needApproval);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Read.
        public IDataReader TextCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            // Lists text categories for a user, with an optional name search and optional paging.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pm_get_text"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);

                // Each optional filter is added only when it is present, so a missing value is
                // left out of the call rather than sent as null. For example, with search empty,
                // rowsPerPage 20 and pageNumber null, only @school_id, @user_id and @rows_per_page
                // are sent.
                if (!String.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(dbCommand, "@cat_name", DbType.String, search);
                }

                // The two paging values are checked separately, so either one can be sent without
                // the other.
                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }

                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@page_number", DbType.Int32, pageNumber.Value);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Read
        public IDataReader TextCategoryDetail(int loggedInUserId, int Id, int contentId)
        {
            // Reads one text category by its id within the given content id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_text_group_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, Id);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Save
        public int TextCategorySave(int loggedInUserId, ITextCategory category)
        {
            // Inserts or updates a text category and returns the id that the procedure reports in
            // @return_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_text_group_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // @id is added only when group_id is above zero. For a category with group_id 0 or
                // below, no @id parameter is sent at all.
                if (category.group_id > 0)
                {
                    _db.AddInParameter(dbCommand, "@id", DbType.Int32, category.group_id);
                }

                _db.AddInParameter(dbCommand, "@description", DbType.String, category.group_name);
                _db.AddInParameter(dbCommand, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(dbCommand, "@preview_url", DbType.String, category.PreviewUrl);
                _db.AddInParameter(dbCommand, "@max_images", DbType.Int32, category.ImageMax);
                // The caption, thumbnail and zoom indicators are bound as Int32 values, while
                // @public_group_ind below is bound as a Boolean.
                _db.AddInParameter(dbCommand, "@allow_captions", DbType.Int32, category.CaptionInd);
                _db.AddInParameter(dbCommand, "@long_captions", DbType.Int32, 0); // not being used
                _db.AddInParameter(dbCommand, "@include_thumb", DbType.Int32, category.ThumbInd);
                _db.AddInParameter(dbCommand, "@include_zoom", DbType.Int32, category.ZoomInd);
                _db.AddInParameter(dbCommand, "@std_max_height", DbType.Int32, category.StandardMaxHeight);
                _db.AddInParameter(dbCommand, "@std_max_width", DbType.Int32, category.StandardMaxWidth);
                _db.AddInParameter(dbCommand, "@zoom_max_height", DbType.Int32, category.ZoomMaxHeight);
                _db.AddInParameter(dbCommand, "@zoom_max_width", DbType.Int32, category.ZoomMaxWidth);
                _db.AddInParameter(dbCommand, "@thumb_max_height", DbType.Int32, category.ThumbMaxHeight);
                _db.AddInParameter(dbCommand, "@thumb_max_width", DbType.Int32, category.ThumbMaxWidth);
                // PublicGroupInd is read through .Value, so it must hold a value before this call.
                // If it is null, reading Value throws InvalidOperationException before the
                // procedure runs.
                _db.AddInParameter(dbCommand, "@public_group_ind", DbType.Boolean, category.PublicGroupInd.Value);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(dbCommand, "@security_roles_xml", DbType.String, category.SecurityRolesXml);

                // @content_id is fixed at 1 for every category saved here.
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, 1);
                // The output parameter is declared with size 4, the byte width of an Int32.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                // The id is read only after ExecuteNonQuery has run. If the procedure leaves
                // @return_id null, Convert.ToInt32 on DBNull throws InvalidCastException instead
                // of returning 0.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }


        // Reads the athletics preset menu for the user from the shared calendar preset procedure.
        public IDataReader AthleticViewGet(int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_calendar_preset_menu"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // The preset type is fixed at 3 here and also in AthleticPresetsGet, so the menu
                // and the preset details it leads to are read under the same preset type.
                _db.AddInParameter(cmd, "@preset_type_id", DbType.Int32, 3);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads one preset's details by presetId, under the same preset type as the menu.
        public IDataReader AthleticPresetsGet(int loggedInUserId, int presetId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_calendar_preset_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@preset_id", DbType.Int32, presetId);
                _db.AddInParameter(dbCommand, "@preset_type_id", DbType.Int32, 3);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads sports from the general departments procedure, with the offering type fixed at 9
        // and academic_ind sent as 0.
        public IDataReader SportsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_departments"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, (int)clEnum.cEnum.OfferingTypeEnum.Athletic);
                _db.AddInParameter(cmd, "@academic_ind", DbType.Int32, 0);
                return _db.ExecuteReader(cmd);
            }
        }
        // Delegates to OfferedSectionsGet with the athletics association and offering type, so
        // offered sports are read the same way as other offered sections and only the two enum
        // values differ.
        public IDataReader OfferedSportsGet(int loggedInUserId, string schoolYearLabel, int levelNum)
        {
            return OfferedSectionsGet(loggedInUserId, schoolYearLabel, levelNum, cEnum.AssociationEnum.Athletics, cEnum.OfferingTypeEnum.Athletics);
        }

        // Only the school id is sent, with no user, so the result does not depend on who is signed
        // in.
        public IDataReader SportsPublicGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ffp_athleticsports_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Returns the season list for the school; only @school_id is sent.
        public IDataReader SportSeasonsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_ddlb_season_default_to_current"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads teams and their sports for one school year, which is matched by its label string.
        public IDataReader TeamsGet(int loggedInUserId, string schoolYearLabel)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_teams_and_sports"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the public team list for the given sports.
        public IDataReader TeamsPublicGet(int loggedInUserId, string sportId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ffp_sportteams_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // sportId is a string bound as an XML-typed parameter, so its text is carried as
                // XML and must parse as XML for the call to succeed. ScoreBoardsSportsPublicGet
                // binds its sport list the same way.
                _db.AddInParameter(cmd, "@sport_id", DbType.Xml, sportId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads a team's roster. The team is addressed by its section id, which matches
        // OfferedSportsGet, since that method reads teams through the offered-sections path.
        public IDataReader AthleteRosterGet(int pLoggedInUserId, int pTeamId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pl_atl_roster_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, pLoggedInUserId);
                _db.AddInParameter(cmd, "@section_id", DbType.Int32, pTeamId);
                return _db.ExecuteReader(cmd);
            }
        }

        // The sport id is sent as @department_id, which matches SportsGet, since that method reads
        // sports from the departments procedure.
        public IDataReader SportThumbnailGet(int pLoggedInUserId, int pSportId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_department_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@department_id", DbType.Int32, pSportId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Returns all team thumbnails as a buffered DataSet, so every result set is loaded at once
        // and no reader is left open.
        public DataSet AthleticsThumbnailsGet(int pLoggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_thumbnails_teams_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        // Calls the same location procedure with the same parameters as AthleticLocationGet, so
        // both return the same rows for a given location id.
        public IDataReader OpponentLocationGet(int loggedInUserId, int locationId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_location_item_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@location_id", DbType.Int32, locationId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads group access data for one team. The team id goes in as the generic @pk key,
        // qualified by the association id and the school year label.
        public IDataReader GroupThumbnailGet(int pLoggedInUserId, int pTeamId, int pAssociation, string pSchoolYearLabel)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_group_access_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, pLoggedInUserId);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, pAssociation);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pTeamId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, pSchoolYearLabel);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads scoreboard rows for a date range, optionally narrowed to one team and school year.
        public IDataReader ScoreBoardsGet(int loggedInUserId
            , int teamId
            , DateTime startDate
            , DateTime endDate
            , int dateFilterType
            , string schoolYearLabel
            , bool includePractice
            , bool appInd)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vScoreboard"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Both dates are bound as DbType.Date, so any time of day is dropped: a start at
                // any hour is sent as just that day.
                _db.AddInParameter(dbCommand, "@sDate", DbType.Date, startDate);
                _db.AddInParameter(dbCommand, "@eDate", DbType.Date, endDate);
                // teamId and schoolYearLabel go through cNull.GetNull, while the dates and flags
                // are bound as given.
                _db.AddInParameter(dbCommand, "@team_id", DbType.Int32, cNull.GetNull(teamId));
                _db.AddInParameter(dbCommand, "@dateFilterType", DbType.Int32, dateFilterType);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                // includePractice and appInd are passed straight through as booleans; the
                // procedure applies whatever filtering they cause.
                _db.AddInParameter(dbCommand, "@include_practice", DbType.Boolean, includePractice);
                _db.AddInParameter(dbCommand, "@app_ind", DbType.Boolean, appInd);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the details of one scheduled entry by its schedule id.
        public IDataReader ScheduleDetailGet(int scheduleId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_schedule_detail_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteReader(dbCommand);
            }
        }
        // Uses the same schedule id key as ScheduleDetailGet but a separate practice procedure, so
        // the caller chooses which kind of detail to read for a given id.
        public IDataReader PracticeDetailGet(int scheduleId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_practice_detail_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the public scoreboard for a set of sports. Unlike ScoreBoardsGet, it sends no user
        // id and offers no team or school year filter.
        public IDataReader ScoreBoardsSportsPublicGet(int loggedInUserId
            , string sportList
            , DateTime startDate
            , DateTime endDate
            , bool includePractice)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ffp_scoreboard_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@sport_id", DbType.Xml, sportList);
                _db.AddInParameter(dbCommand, "@sDate", DbType.Date, startDate);
                _db.AddInParameter(dbCommand, "@eDate", DbType.Date, endDate);
                _db.AddInParameter(dbCommand, "@include_practice", DbType.Boolean, includePractice);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Lists teams that have schedules; only @school_id is sent.
        public IDataReader AthleticTeamsWithScheduleGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_team_with_schedule"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        // READ
        public IDataReader AthleticOpponentGet(int opponentId)
        {
            // Reads one opponent by id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_opponent_item_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@opponent_id", DbType.Int32, opponentId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Delete
        public void AthleticOpponentDelete(int opponentId)
        {
            // Deletes one opponent and returns nothing.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_opponent_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@opponent_id", DbType.Int32, opponentId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Save
        public int AthleticOpponentSave(IAthleticOpponent opp)
        {
            // Inserts or updates an opponent, with its contacts and address, in a single procedure
            // call.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_opponent_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@opponent_id", DbType.Int32, opp.Id);
                _db.AddInParameter(dbCommand, "@name", DbType.String, opp.Name);
                _db.AddInParameter(dbCommand, "@phone", DbType.String, opp.Phone1);
                _db.AddInParameter(dbCommand, "@ad_first_name", DbType.String, opp.AdFirstName);
                _db.AddInParameter(dbCommand, "@ad_last_name", DbType.String, opp.AdLastName);
                _db.AddInParameter(dbCommand, "@ad_email", DbType.String, opp.AdEmail);
                _db.AddInParameter(dbCommand, "@fax", DbType.String, opp.Fax);
                _db.AddInParameter(dbCommand, "@phone_alt", DbType.String, opp.Phone2);
                _db.AddInParameter(dbCommand, "@asst_ad_first_name", DbType.String, opp.AsstAdFirstName);
                _db.AddInParameter(dbCommand, "@asst_ad_last_name", DbType.String, opp.AsstAdLastName);
                _db.AddInParameter(dbCommand, "@asst_ad_email", DbType.String, opp.AsstAdEmail);

                // @address_id is added only when AddressId is above zero. Otherwise it is left
                // out, and the address lines below are still sent.
                if (opp.AddressId > 0)
                {
                    _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, opp.AddressId);
                }

                _db.AddInParameter(dbCommand, "@line_one", DbType.String, opp.AddressLine1);
                _db.AddInParameter(dbCommand, "@line_two", DbType.String, opp.AddressLine2);
                _db.AddInParameter(dbCommand, "@line_three", DbType.String, opp.AddressLine3);
                _db.AddInParameter(dbCommand, "@city", DbType.String, opp.City);
                _db.AddInParameter(dbCommand, "@state_short", DbType.String, opp.StateShort);
                _db.AddInParameter(dbCommand, "@country", DbType.String, opp.Country);
                _db.AddInParameter(dbCommand, "@province", DbType.String, opp.Province);
                _db.AddInParameter(dbCommand, "@zip", DbType.String, opp.Zip);
                // Only the conference id goes through cNull.GetNull; the other fields are bound as
                // given.
                _db.AddInParameter(dbCommand, "@conference_id", DbType.Int32, cNull.GetNull(opp.ConferenceId));

                _db.ExecuteNonQuery(dbCommand);

                // The returned value is opp.Id exactly as it was passed in, since nothing is read
                // back from the procedure.
                return opp.Id;
            }
        }

        // Sends the XML to the conference save procedure with an empty short description, so one
        // call carries every row in the XML.
        public void AthleticOpponentBulk(string xml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pb_atl_conference_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, "");
                _db.AddInParameter(cmd, "@conference_xml", DbType.Xml, xml);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Creates team offerings in bulk from the XML and records the given user as the last
        // modifier.
        public void AthleticTeamBulkOffer(string xml, int lastModifyUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.athletic_team_offering_create"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddInParameter(cmd, "@offering_xml", DbType.Xml, xml);
                _db.ExecuteNonQuery(cmd);
            }
        }

        // Athletic Venues
        // Read
        public IDataReader AthleticLocationGet(int locationId)
        {
            // Reads one venue by its location id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pb_atl_location_item_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@location_id", DbType.Int32, locationId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Delete
        public void AthleticLocationDelete(int locationId, int addressId)
        {
            // The procedure name has no dbo. prefix, unlike the other calls here, so SQL Server
            // resolves it through the connection user's default schema.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("pd_atl_location_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@location_id", DbType.Int32, locationId);

                // @address_id is sent only when it is above zero, so a venue with no address id is
                // deleted without one.
                if (addressId > 0){
                    _db.AddInParameter(dbCommand, "@address_id", DbType.Int32, addressId);
                }

                _db.ExecuteNonQuery(dbCommand);
            }
        }


        /// <summary>
        /// On add/edit sport, this would be use to render teams to that sport
        /// </summary>
        public IDataReader TeamsGet(int loggedInUserId, string schoolYearLabel, int ignorePublish)
        {
            // Teams together with their sports for one school year through ws_teams_and_sports.
            // ignorePublish is bound as Int32, so the caller passes a numeric flag rather than a
            // bool.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.ws_teams_and_sports"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(_cmd, "@ignore_publish", DbType.Int32, ignorePublish);
                return _db.ExecuteReader(_cmd);
            }
        }
    }
}
