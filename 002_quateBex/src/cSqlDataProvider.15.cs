/*
 * Runs SQL Server stored procedures that save, list and look up text albums and categories, and
 * that read and write athletics data, always for the school held in SchoolId. Each method asks the
 * shared _db object for a stored-procedure command and binds @school_id first, then its own
 * parameters. It then runs the command in one of three ways: ExecuteReader to stream rows,
 * ExecuteDataSet to buffer every result set, or ExecuteNonQuery for saves and deletes. Commands
 * are disposed when each method returns, but returned readers stay open and belong to the caller.
 * The methods share only _db and SchoolId, so none of them depends on another having run first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Messaging;

using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nBusObjInterfaces.nLearningProfile;
using quateBex.nBusObjInterfaces.nVenue;
using quateBex.nBusObjInterfaces.nMedia;
using quateBex.nBusObjInterfaces.nMobile;
using quateBex.nBusObjInterfaces.nNotification;
using quateBex.nBusObjInterfaces.nOfficialNote;
using quateBex.nBusObjInterfaces.nP3Engine;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nBusObjInterfaces.nPushpage;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nBusObjInterfaces.nSearch;
using quateBex.nBusObjInterfaces.nSecurity;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nBusObjInterfaces.nCustomFields;
using quateBex.nBusObjInterfaces.nLti;
using quateBex.nBusObjInterfaces.nConduct;
using quateBex.nBusObjInterfaces.nFilterableView;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using clEnum;
using More = global::quateBex.nUtility.More;

namespace quateBex
{
    public partial class cSqlDataProvider : cSqlDataProviderBase, quateBex.nDalInterfaces.IDbDataProvider,
        IDbDataProviderForAthletics, IDbDataProviderForAuthorization,
        IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation,
        IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation,
        IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole,
        IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser,
        IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto,
        IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll,
        IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage,
        IDbDataProviderForStyle, IDbDataProviderForUserFiles, IDbDataProviderForGroups,
        IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment,
        IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium,
        IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews,
        IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule,
        IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory,
        IDbDataProviderForAttendance, IDbDataProviderForLink, IDbDataProviderForDownload,
        IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine,
        IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV,
        IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect,
        IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations,
        IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast,
        IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine,
        IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader,
        IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication,
        IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer,
        IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity,
        IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool,
        IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField,
        IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM,
        IDbDataProviderForLearningProfile, IDbDataProviderForAssessment, IDbDataProviderForEnrollmentContract,
        IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker,
        IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard,
        IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry,
        IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess,
        IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests,
        IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile,
        IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue,
        IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool,
        IDbDataProviderForGoogleApi, IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister,
        IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices,
        IDbDataProviderForCustomFields, IDbDataProviderForLti, IDbDataProviderForConduct,
        IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE,
        IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings, IDbDataProviderForSmartTuition,
        IDbDataProviderForSsatb
    {
        #region Text

        /// <summary>
        /// Save Text Album
        /// </summary>
        /// <param name="loggedInUserId">Logged in user</param>
        /// <param name="textItem">The text item we want to save</param>
        /// <param name="groupXml">Group names xml</param>
        /// <param name="photoXml">Photo Xml</param>
        /// <param name="CategoryId">Category type</param>
        public DataSet TextAlbumSave(int loggedInUserId, IText textItem, string groupXml, string photoXml, int CategoryId)
        {
            // Saves an album through cm_album_save and returns every result set the procedure
            // produces as a DataSet. Because the DataSet is fully buffered, the connection is
            // already released when the caller reads it. The content type is always the Album
            // value of ContentObjectsEnum, whatever text item is passed in. The album id,
            // descriptions and XML all come straight from the arguments.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_album_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                // The enum member is cast to int because the parameter is declared Int32; changing
                // the enum's numeric value changes what the procedure receives.
                _db.AddInParameter(_cmd, "@content_id", DbType.Int32, (int)cEnum.ContentObjectsEnum.Album);
                _db.AddInParameter(_cmd, "@category_id", DbType.Int32, CategoryId);
                _db.AddInParameter(_cmd, "@album_id", DbType.Int32, textItem.AlbumID);
                // groupXml and photoXml are bound as DbType.Xml, so they reach the procedure as
                // XML values. Text that is not well-formed XML fails on the server, and the
                // element layout must match what cm_album_save reads.
                _db.AddInParameter(_cmd, "@select_groups_xml", DbType.Xml, groupXml);
                _db.AddInParameter(_cmd, "@brief_description", DbType.String, DBNull.Value); //unused
                // The item's Description feeds @short_description and its LongText feeds
                // @long_description.
                _db.AddInParameter(_cmd, "@short_description", DbType.String, textItem.Description);
                _db.AddInParameter(_cmd, "@long_description", DbType.String, textItem.LongText);
                _db.AddInParameter(_cmd, "@file_xml", DbType.Xml, photoXml);
                // The logged in user is written as the last modifier on every save.
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                
                // ExecuteDataSet opens the connection, reads all result sets and closes it again,
                // so nothing needs to be disposed beyond the command.
                return _db.ExecuteDataSet(_cmd);
            }
        }

        /// <summary>
        /// Delete Text Item
        /// </summary>
        public void TextItemDelete(int loggedInUserId, int textId, bool needApproval, int contentId)
        {
            // Deletes one text item by id through cm_text_delete and records the logged in user as
            // the editor. The return value of ExecuteNonQuery is not read, so the caller learns of
            // a failure only through a thrown database exception.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_text_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, textId);
                _db.AddInParameter(_cmd, "@edit_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(_cmd, "@need_approval", DbType.Boolean, needApproval);//CMP-114, for MB-70158:When there is associated assignments, need to use approval
                // The content id comes from the caller here, whereas the album save fixes it to
                // Album, so the same procedure serves whichever content type the caller names.
                _db.AddInParameter(_cmd, "@content_id", DbType.Int32, contentId);
                _db.ExecuteNonQuery(_cmd);
            }
        }

        // Lists text categories for the school and logged in user through pm_get_text, with the
        // search text and both paging values optional. Each optional value that is missing is left
        // out of the command entirely, so the procedure receives no value for it rather than a
        // null. For example, a null search with rowsPerPage 20 and a null pageNumber binds only
        // @school_id, @user_id and @rows_per_page.
        public IDataReader TextCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pm_get_text"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                // IsNullOrEmpty means both a null and an empty search skip @cat_name. A search
                // made only of spaces is still sent unchanged.
                if (!String.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(_cmd, "@cat_name", DbType.String, search);
                }
                // The test is for null, not for zero, so a rowsPerPage or pageNumber of 0 is sent
                // as it is.
                if (rowsPerPage != null)
                {
                    _db.AddInParameter(_cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber != null)
                {
                    _db.AddInParameter(_cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }

                // The reader outlives the using block: only the command is disposed here. The
                // caller owns the reader and must close it, which is what lets Enterprise Library
                // release the connection it opened for this call.
                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Look up single text category to edit
        /// </summary>
        /// <param name="loggedInUserId">The logged in user</param>
        /// <param name="Id">ContentCategoryGroup Id or Content Id. for post modal, passing in the Content Id</param>
        /// <param name="contentId">Content Id.For post modal, passing in 0</param>
        /// <returns>Data reader</returns>
        public IDataReader TextCategoryDetail(int loggedInUserId, int Id, int contentId)
        {
            // Reads one text category for editing through cm_text_group_view. Id and contentId are
            // sent unchanged with no branching here, so the procedure alone tells the two calling
            // forms in the summary apart.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_text_group_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@id", DbType.Int32, Id);
                _db.AddInParameter(_cmd, "@content_id", DbType.Int32, contentId);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Save the text category
        /// </summary>
        /// <param name="category">Text category to save</param>
        /// <returns>The ID of the text category</returns>
        public int TextCategorySave(int loggedInUserId, ITextCategory category)
        {
            // Holds the value read back from the output parameter so it can be returned after the
            // command has been disposed.
            int _returnId;

            // Saves a text category through cm_text_group_save and returns the id the procedure
            // writes to @return_id, not an id taken from the category object.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_text_group_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);

                // Only a positive group_id is bound as @id; for 0 or a negative value the
                // parameter is absent, so the call carries no existing id. Example: group_id 12
                // binds @id = 12, while group_id 0 binds nothing for @id.
                if (category.group_id > 0)
                {
                    _db.AddInParameter(_cmd, "@id", DbType.Int32, category.group_id);
                }
                _db.AddInParameter(_cmd, "@description", DbType.String, category.group_name);
                _db.AddInParameter(_cmd, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(_cmd, "@preview_url", DbType.String, category.PreviewUrl);
                _db.AddInParameter(_cmd, "@max_images", DbType.Int32, category.ImageMax);
                // CaptionInd, ThumbInd and ZoomInd are sent as Int32 indicator values, while
                // @long_captions is always sent as 0 whatever the category holds.
                _db.AddInParameter(_cmd, "@allow_captions", DbType.Int32, category.CaptionInd);
                _db.AddInParameter(_cmd, "@long_captions", DbType.Int32, 0);
                _db.AddInParameter(_cmd, "@include_thumb", DbType.Int32, category.ThumbInd);
                _db.AddInParameter(_cmd, "@include_zoom", DbType.Int32, category.ZoomInd);
                // The six size limits go in height and width pairs for the standard, zoom and
                // thumbnail images, each bound as Int32.
                _db.AddInParameter(_cmd, "@std_max_height", DbType.Int32, category.StandardMaxHeight);
                _db.AddInParameter(_cmd, "@std_max_width", DbType.Int32, category.StandardMaxWidth);
                _db.AddInParameter(_cmd, "@zoom_max_height", DbType.Int32, category.ZoomMaxHeight);
                _db.AddInParameter(_cmd, "@zoom_max_width", DbType.Int32, category.ZoomMaxWidth);
                _db.AddInParameter(_cmd, "@thumb_max_height", DbType.Int32, category.ThumbMaxHeight);
                _db.AddInParameter(_cmd, "@thumb_max_width", DbType.Int32, category.ThumbMaxWidth);
                // PublicGroupInd is read through .Value and bound as Boolean, while IsPublic goes
                // separately as Int16, so the two flags reach the procedure with different types.
                _db.AddInParameter(_cmd, "@public_group_ind", DbType.Boolean, category.PublicGroupInd.Value);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(_cmd, "@is_public", DbType.Int16, category.IsPublic);
                // The roles XML is bound as String, so it travels as plain text and any XML
                // parsing of it happens inside the procedure.
                _db.AddInParameter(_cmd, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                _db.AddInParameter(_cmd, "@content_id", DbType.Int32, (int)cEnum.ContentObjectsEnum.Photo); //MB-70057
                // The output parameter is declared Int32 with size 4, the byte width of an int.
                _db.AddOutParameter(_cmd, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(_cmd);

                // The output value is read only after ExecuteNonQuery, because output parameters
                // are filled in when the command completes. Convert.ToInt32 throws
                // InvalidCastException if the procedure leaves @return_id as NULL.
                _returnId = Convert.ToInt32(_db.GetParameterValue(_cmd, "@return_id"));
            }

            return _returnId;
        }
        #endregion Text

        /// <summary>
        /// This is to get the athletic setting activity id. 19 is the one for athletic prepage view
        /// Preset then use.
        /// </summary>
        public IDataReader AthleticViewGet(int loggedInUserId)
        {
            // Returns the calendar preset menu for the logged in user through
            // app_calendar_preset_menu_app. AthleticPresetsGet binds the same fixed preset type,
            // so the two calls agree only while both use the same value.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.app_calendar_preset_menu_app"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                //preset type id schoolcenter=3
                _db.AddInParameter(_cmd, "@preset_type_id", DbType.Int32, 3);
                return _db.ExecuteReader(_cmd);
            }
        }

        public IDataReader AthleticPresetsGet(int loggedInUserId, int presetId)
        {
            // Loads one calendar preset by presetId for the logged in user. The preset type must
            // stay equal to the one AthleticViewGet sends, so change both together.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.app_calendar_preset_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(_cmd, "@preset_id", DbType.Int32, presetId);
                //preset type id schoolcenter=3
                _db.AddInParameter(_cmd, "@preset_type_id", DbType.Int32, 3);

                return _db.ExecuteReader(_cmd);
            }
        }

        public IDataReader SportsGet()
        {
            // Lists sports as rows of pd_departments. The offering type and the academic flag are
            // both fixed, so the school is the only input that varies between calls.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pd_departments"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@offering_type", DbType.Int32, 9); //for athletics
                _db.AddInParameter(_cmd, "@academic_ind", DbType.Int32, 0);
                return _db.ExecuteReader(_cmd);
            }
        }

        public IDataReader OfferedSportsGet(int loggedInUserId, string schoolYearLabel, int levelNum)
        {
            // Runs no query of its own. It delegates to OfferedSectionsGet with the Group
            // association and the Athletics offering type, so any change to that method's
            // parameters or procedure applies here too.
            return OfferedSectionsGet(loggedInUserId, schoolYearLabel, levelNum,
                clEnum.cEnum.AssociationEnum.Group, clEnum.cEnum.OfferingTypeEnum.Athletics);
        }

        public IDataReader SportsPublicGet()
        {
            // Public sport list through ffp_athleticsports_get. Only the school id is bound, so
            // every caller for the same school gets the same rows.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.ffp_athleticsports_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(_cmd);
            }
        }

        public IDataReader SportSeasonsGet()
        {
            // Season list for the school through pd_ddlb_season_default_to_current, with no input
            // other than the school id.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pd_ddlb_season_default_to_current"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(_cmd);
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

        /// <summary>
        /// On athletic team page and select team from dropdown, this would be use to render group detail
        /// </summary>
        public IDataReader TeamsPublicGet(int loggedInUserId, string sportId)
        {
            // sportId is a string but is bound as DbType.Xml, so the caller passes XML text in the
            // shape ffp_sportteams_get reads, not a bare numeric id.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.ffp_sportteams_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@sport_id", DbType.Xml, sportId);
                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// On add/edit sport, this would be use to render team people roster
        /// </summary>
        public IDataReader AthleteRosterGet(int pLoggedInUserId, int pTeamId)
        {
            // The team id is bound to @section_id, so the roster procedure looks the team up as a
            // section, and the logged in user id is sent with it.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pl_atl_roster_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, pLoggedInUserId);
                _db.AddInParameter(_cmd, "@section_id", DbType.Int32, pTeamId);
                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// get the sport element of 'pd_department_prep'
        /// </summary>
        public IDataReader SportThumbnailGet(int pLoggedInUserId, int pSportId)
        {
            // SportsGet reads sports from pd_departments, and here a sport id is bound to
            // @department_id for the pd_department_prep procedure.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pd_department_prep"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@department_id", DbType.Int32, pSportId);
                return _db.ExecuteReader(_cmd);
            }
        }

        public DataSet AthleticsThumbnailsGet(int pLoggedInUserId)
        {
            // Team thumbnails for the whole school come back as a buffered DataSet, so the caller
            // can walk every result set after the connection has closed.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.intg_thumbnails_teams_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteDataSet(_cmd);
            }
        }

        public IDataReader OpponentLocationGet(int loggedInUserId, int locationId)
        {
            // Runs pb_atl_location_item_view with the same two parameters as AthleticLocationGet,
            // so both return the same rows for the same location id.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pb_atl_location_item_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@location_id", DbType.Int32, locationId);
                return _db.ExecuteReader(_cmd);
            }
        }
        /// <summary>
        /// apply to all group, to get the group element of 'pd_department_prep'
        /// </summary>
        /// <param name="pAssociation">up to 1 ( enum), like using one can get all sections, rosters, teammates</param>
        public IDataReader GroupThumbnailGet(int pLoggedInUserId, int pTeamId, int pAssociation, string pSchoolYearLabel)
        {
            // pTeamId is bound to the generic @pk and travels together with @association_id, so
            // the same call serves any group kind named by pAssociation. The user id and school
            // year label are sent alongside.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pd_group_access_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, pLoggedInUserId);
                _db.AddInParameter(_cmd, "@association_id", DbType.Int32, pAssociation);
                _db.AddInParameter(_cmd, "@pk", DbType.Int32, pTeamId);
                _db.AddInParameter(_cmd, "@school_year_label", DbType.String, pSchoolYearLabel);
                return _db.ExecuteReader(_cmd);
            }
        }


        public IDataReader ScoreBoardsGet(int loggedInUserId, int teamId, DateTime startDate, DateTime endDate,
            int dateFilterType, string schoolYearLabel, bool includePractice, bool appInd)
        {
            // Reads scoreboard rows through vScoreboard for a date range, with an optional team
            // and school year. teamId and schoolYearLabel pass through cNull.GetNull before
            // binding, while every other value is bound exactly as given.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.vScoreboard"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                // Binding as DbType.Date sends only the date part, so any time of day on startDate
                // or endDate is dropped before the procedure sees it.
                _db.AddInParameter(_cmd, "@sDate", DbType.Date, startDate);
                _db.AddInParameter(_cmd, "@eDate", DbType.Date, endDate);
                _db.AddInParameter(_cmd, "@team_id", DbType.Int32, cNull.GetNull(teamId));
                _db.AddInParameter(_cmd, "@dateFilterType", DbType.Int32, dateFilterType);
                _db.AddInParameter(_cmd, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                // includePractice and appInd are plain booleans sent unchanged; what they filter
                // is decided inside vScoreboard.
                _db.AddInParameter(_cmd, "@include_practice", DbType.Boolean, includePractice);
                _db.AddInParameter(_cmd, "@app_ind", DbType.Boolean, appInd);
                return _db.ExecuteReader(_cmd);
            }
        }

        public IDataReader ScheduleDetailGet(int scheduleId)
        {
            // Both this method and PracticeDetailGet take a schedule id but run different
            // procedures, so the caller must pick the one that matches the kind of schedule entry
            // it holds.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pb_atl_schedule_detail_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteReader(_cmd);
            }
        }

        public IDataReader PracticeDetailGet(int scheduleId)
        {
            // Same parameters as ScheduleDetailGet, but it reads through
            // pb_atl_practice_detail_view instead.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pb_atl_practice_detail_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@schedule_id", DbType.Int32, scheduleId);
                return _db.ExecuteReader(_cmd);
            }
        }


        /// <summary>
        /// Queries the database and returns the data to populate the athletics sumamry page
        /// </summary>
        /// <param name="loggedInUserId">Currently logged-in user ID</param>
        /// <param name="sportList">The list of sports</param>
        /// <param name="startDate">The start date</param>
        /// <param name="endDate">The end date</param>
        /// <param name="includePractice">System needs to SHOW practice in pf & mobile app</param>
        /// <returns>A DataReader containing items in the athletics group</returns>
        public IDataReader ScoreBoardsSportsPublicGet(int loggedInUserId, string sportList,
            DateTime startDate, DateTime endDate, bool includePractice)
        {
            // sportList is bound as DbType.Xml, like sportId in TeamsPublicGet, so the whole list
            // of sports travels as one XML value. Both dates go as date-only values and
            // includePractice as a boolean.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.ffp_scoreboard_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@sport_id", DbType.Xml, sportList);
                _db.AddInParameter(_cmd, "@sDate", DbType.Date, startDate);
                _db.AddInParameter(_cmd, "@eDate", DbType.Date, endDate);
                _db.AddInParameter(_cmd, "@include_practice", DbType.Boolean, includePractice);
                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// get the teams with athletics_event_ind in pd_department_period
        /// used in different types of paging
        /// 1. on the events(manage_events.aspx)-dropdown
        /// 2. on the opponent(manage_opponents.aspx) of teams
        /// 3. on the locations(manage_locations.aspx) of teams
        /// </summary>
        public IDataReader AthleticTeamsWithScheduleGet()
        {
            // Team list through ddlb_team_with_schedule, filtered only by school, with no user or
            // year input.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.ddlb_team_with_schedule"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(_cmd);
            }
        }

        public IDataReader AthleticOpponentGet(int opponentId)
        {
            // Reads one opponent by id, scoped to the current school.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pb_atl_opponent_item_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@opponent_id", DbType.Int32, opponentId);
                return _db.ExecuteReader(_cmd);
            }
        }

        public void AthleticOpponentDelete(int opponentId)
        {
            // Deletes one opponent by id within the current school. Nothing is returned, so a
            // failure surfaces only as an exception.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pb_atl_opponent_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@opponent_id", DbType.Int32, opponentId);
                _db.ExecuteNonQuery(_cmd);
            }
        }

        public int AthleticOpponentSave(IAthleticOpponent opp)

        {
            // Saves an opponent together with its address in a single call to
            // pb_atl_opponent_save. The method returns opp.Id as it was passed in; no output
            // parameter is declared and nothing is read back from the command.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pb_atl_opponent_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                // opp.Id is always bound, including when it is 0.
                _db.AddInParameter(_cmd, "@opponent_id", DbType.Int32, opp.Id);
                _db.AddInParameter(_cmd, "@name", DbType.String, opp.Name);
                _db.AddInParameter(_cmd, "@phone", DbType.String, opp.Phone1);
                _db.AddInParameter(_cmd, "@ad_first_name", DbType.String, opp.AdFirstName);
                _db.AddInParameter(_cmd, "@ad_last_name", DbType.String, opp.AdLastName);
                _db.AddInParameter(_cmd, "@ad_email", DbType.String, opp.AdEmail);
                _db.AddInParameter(_cmd, "@fax", DbType.String, opp.Fax);
                _db.AddInParameter(_cmd, "@phone_alt", DbType.String, opp.Phone2);
                _db.AddInParameter(_cmd, "@asst_ad_first_name", DbType.String, opp.AsstAdFirstName);
                _db.AddInParameter(_cmd, "@asst_ad_last_name", DbType.String, opp.AsstAdLastName);
                _db.AddInParameter(_cmd, "@asst_ad_email", DbType.String, opp.AsstAdEmail);
                // @address_id is bound only for a positive AddressId; the address fields below are
                // sent every time, with or without it.
                if (opp.AddressId > 0)
                    _db.AddInParameter(_cmd, "@address_id", DbType.Int32, opp.AddressId);
                _db.AddInParameter(_cmd, "@line_one", DbType.String, opp.AddressLine1);
                _db.AddInParameter(_cmd, "@line_two", DbType.String, opp.AddressLine2);
                _db.AddInParameter(_cmd, "@line_three", DbType.String, opp.AddressLine3);
                _db.AddInParameter(_cmd, "@city", DbType.String, opp.City);
                _db.AddInParameter(_cmd, "@state_short", DbType.String, opp.StateShort);
                _db.AddInParameter(_cmd, "@country", DbType.String, opp.Country);
                _db.AddInParameter(_cmd, "@province", DbType.String, opp.Province);
                _db.AddInParameter(_cmd, "@zip", DbType.String, opp.Zip);
                // ConferenceId passes through cNull.GetNull before binding, the same treatment
                // ScoreBoardsGet gives the team id and school year.
                _db.AddInParameter(_cmd, "@conference_id", DbType.Int32, cNull.GetNull(opp.ConferenceId));
                _db.ExecuteNonQuery(_cmd);

                return opp.Id;
            }
        }

        public void AthleticOpponentBulk(string xml)
        {
            // Sends the caller's XML to pb_atl_conference_save as @conference_xml, with
            // @short_description fixed to an empty string. The XML must follow the layout that
            // procedure reads.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pb_atl_conference_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@short_description", DbType.String, "");
                _db.AddInParameter(_cmd, "@conference_xml", DbType.Xml, xml);
                _db.ExecuteNonQuery(_cmd);
            }
        }

        public void AthleticTeamBulkOffer(string xml, int lastModifyUserId)
        {
            // Creates athletic team offerings in bulk from one XML value in a single
            // ExecuteNonQuery, and records lastModifyUserId as the modifier.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.athletic_team_offering_create"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                _db.AddInParameter(_cmd, "@offering_xml", DbType.Xml, xml);
                _db.ExecuteNonQuery(_cmd);
            }
        }

        public IDataReader AthleticLocationGet(int locationId)
        {
            // Runs the same procedure with the same parameters as OpponentLocationGet.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pb_atl_location_item_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@location_id", DbType.Int32, locationId);
                return _db.ExecuteReader(_cmd);
            }
        }

        public void AthleticLocationDelete(int locationId, int addressId)
        {
            // Deletes a location. @address_id is bound only when addressId is positive, the same
            // rule AthleticOpponentSave applies to its address id.
            using (DbCommand _cmd = _db.GetStoredProcCommand("pd_atl_location_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@location_id", DbType.Int32, locationId);
                if (addressId > 0)
                    _db.AddInParameter(_cmd, "@address_id", DbType.Int32, addressId);
                _db.ExecuteNonQuery(_cmd);
            }
        }
    }
}
