/*
 * Builds and runs stored-procedure calls for news and announcements through the shared _db object.
 * Each call is scoped to the provider's SchoolId, except where a method takes its own school id.
 * The three public news-list methods differ only in the procedure name and in whether they forward
 * a month or a search string. All three funnel into NewsItemsListCommon, which adds each optional
 * filter only when it carries a value. The category, item and delete methods map a business object
 * or a few ids onto a fixed parameter set. Each command lives in a using block, and a method
 * returns an open data reader, an output id, or nothing; callers must close returned readers.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace quateBex
{
    public partial class cSqlDataProvider
        : nDalInterfaces.IDbDataProvider
        , nDalInterfaces.IDbDataProviderForAthletics
        , nDalInterfaces.IDbDataProviderForAuthorization
        , nDalInterfaces.IDbDataProviderForCalendar
        , nDalInterfaces.IDbDataProviderForAddress
        , nDalInterfaces.IDbDataProviderForEducation
        , nDalInterfaces.IDbDataProviderForEmergencyContact
        , nDalInterfaces.IDbDataProviderForMedia
        , nDalInterfaces.IDbDataProviderForOccupation
        , nDalInterfaces.IDbDataProviderForPhone
        , nDalInterfaces.IDbDataProviderForRelationship
        , nDalInterfaces.IDbDataProviderForRole
        , nDalInterfaces.IDbDataProviderForSchoolInfo
        , nDalInterfaces.IDbDataProviderForSecurity
        , nDalInterfaces.IDbDataProviderForUser
        , nDalInterfaces.IDbDataProviderForVendor
        , nDalInterfaces.IDbDataProviderForCM
        , nDalInterfaces.IDbDataProviderForCMPhoto
        , nDalInterfaces.IDbDataProviderForAudio
        , nDalInterfaces.IDbDataProviderForVideo
        , nDalInterfaces.IDbDataProviderForPoll
        , nDalInterfaces.IDbDataProviderForTrivia
        , nDalInterfaces.IDbDataProviderForListManager
        , nDalInterfaces.IDbDataProviderForPushpage
        , nDalInterfaces.IDbDataProviderForStyle
        , nDalInterfaces.IDbDataProviderForUserFiles
        , nDalInterfaces.IDbDataProviderForGroups
        , nDalInterfaces.IDbDataProviderForNotification
        , nDalInterfaces.IDbDataProviderForSearch
        , nDalInterfaces.IDbDataProviderForAssignment
        , nDalInterfaces.IDbDataProviderForPortal
        , nDalInterfaces.IDbDataProviderForPerformanceHistory
        , nDalInterfaces.IDbDataProviderForMessagePodium
        , nDalInterfaces.IDbDataProviderForMessage
        , nDalInterfaces.IDbDataProviderForText
        , nDalInterfaces.IDbDataProviderForNews
        , nDalInterfaces.IDbDataProviderForEvents
        , nDalInterfaces.IDbDataProviderForMobile
        , nDalInterfaces.IDbDataProviderForSchedule
        , nDalInterfaces.IDbDataProviderForAnnouncement
        , nDalInterfaces.IDbDataProviderForFormsCommerce
        , nDalInterfaces.IDbDataProviderForDirectory
        , nDalInterfaces.IDbDataProviderForAttendance
        , nDalInterfaces.IDbDataProviderForLink
        , nDalInterfaces.IDbDataProviderForDownload
        , nDalInterfaces.IDbDataProviderForImpersonate
        , nDalInterfaces.IDbDataProviderForWhConsole
        , nDalInterfaces.IDbDataProviderForP3Engine
        , nDalInterfaces.IDbDataProviderForGradeBook
        , nDalInterfaces.IDbDataProviderForReport
        , nDalInterfaces.IDbDataProviderForDV
        , nDalInterfaces.IDbDataProviderForAssignmentType
        , nDalInterfaces.IDbDataProviderForGrading
        , nDalInterfaces.IDbDataProviderForDataDirect
        , nDalInterfaces.IDbDataProviderForSyllabus
        , nDalInterfaces.IDbDataProviderForGradingRubric
        , nDalInterfaces.IDbDataProviderForExpectations
        , nDalInterfaces.IDbDataProviderForNewsComment
        , nDalInterfaces.IDbDataProviderForTopic
        , nDalInterfaces.IDbDataProviderForBroadcast
        , nDalInterfaces.IDbDataProviderForOfficialNote
        , nDalInterfaces.IDbDataProviderForWidget
        , nDalInterfaces.IDbDataProviderForPageEngine
        , nDalInterfaces.IDbDataProviderForDiscussion
        , nDalInterfaces.IDbDataProviderForAdmissions
        , nDalInterfaces.IDbDataProviderForRssReader
        , nDalInterfaces.IDbDataProviderForGuidedTour
        , nDalInterfaces.IDbDataProviderForOnlineSignup
        , nDalInterfaces.IDbDataProviderForOnlineApplication
        , nDalInterfaces.IDbDataProviderForList
        , nDalInterfaces.IDbDataProviderForFaq
        , nDalInterfaces.IDbDataProviderForOffer
        , nDalInterfaces.IDbDataProviderForContent
        , nDalInterfaces.IDbDataProviderForFormContentType
        , nDalInterfaces.IDbDataProviderForAffinity
        , nDalInterfaces.IDbDataProviderForAnnualFund
        , nDalInterfaces.IDbDataProviderForBusinessIndex
        , nDalInterfaces.IDbDataProviderForSchool
        , nDalInterfaces.IDbDataProviderForResourceBoard
        , nDalInterfaces.IDbDataProviderForEmergencyBulletin
        , nDalInterfaces.IDbDataProviderForPlayingField
        , nDalInterfaces.IDbDataProviderForMonitorTeam
        , nDalInterfaces.IDbDataProviderForEnrollment
        , nDalInterfaces.IDbDataProviderForIntermediateLM
        , nDalInterfaces.IDbDataProviderForLearningProfile
        , nDalInterfaces.IDbDataProviderForAssessnent
        , nDalInterfaces.IDbDataProviderForEnrollmentContract
        , nDalInterfaces.IDbDataProviderForAward
        , nDalInterfaces.IDbDataProviderForAdmissionsTest
        , nDalInterfaces.IDbDataProviderForScheduleMaker
        , nDalInterfaces.IDbDataProviderForDuplicateUsers
        , nDalInterfaces.IDbDataProviderForLogging
        , nDalInterfaces.IDbDataProviderForBulletinBoard
        , nDalInterfaces.IDbDataProviderForAppTester
        , nDalInterfaces.IDbDataProviderForAdmChecklist
        , nDalInterfaces.IDbDataProviderForInquiry
        , nDalInterfaces.IDbDataProviderForPeopleFinder
        , nDalInterfaces.IDbDataProviderForAssignmentCenter
        , nDalInterfaces.IDbDataProviderForGroupPageAccess
        , nDalInterfaces.IDbDataProviderForScoreboardSettings
        , nDalInterfaces.IDbDataProviderForTestScores
        , nDalInterfaces.IDbDataProviderForInterests
        , nDalInterfaces.IDbDataProviderForProspectChecklist
        , nDalInterfaces.IDbDataProviderPreferenceSetting
        , nDalInterfaces.IDbDataProviderForAdmProcessFile
        , nDalInterfaces.IDbDataProviderForEEConnect
        , nDalInterfaces.IDbDataProviderForAdmNeedsChecklist
        , nDalInterfaces.IDbDataProviderForVenue
        , nDalInterfaces.IDbDataProviderForSchoolForm
        , nDalInterfaces.IDbDataProviderForMedical
        ,  nDalInterfaces.IDbDataProviderForTransferSchool
    {
        #region v2 Stored Procedures


            /// <summary>
            /// Return lists of news items for the Viewer using the append pagination logic.
            /// </summary>
            /// <param name="pLoggedInUserId"></param>
            /// <returns>An IDataReader with news items in a flat recordset.</returns>

            public IDataReader NewsItemsPageContentViewerList(
                int pLoggedInUserId,
                Nullable<int> pSectionId,
                clEnum.cEnum.AssociationEnum pAssociation,
                string pIncludeGroups,
                Nullable<bool> pShowAllUserGroups,
                string pGroupTypes,
                Nullable<bool> pOnlyShowPublic,
                Nullable<int> pYear,
                Nullable<int> pMonth,
                int pStartAtItem,
                int pEndAtItem,
                Nullable<bool> pOnlyWithPhotos,
                Nullable<DateTime> startDate,
                Nullable<DateTime> endDate
                )
            {

                // Sends the month filter but no search string to dbo.vNewsPC; the null in the
                // search slot keeps @search off the command.
                return NewsItemsListCommon(
                    "dbo.vNewsPC",
                    pLoggedInUserId,
                    pSectionId,
                    pAssociation,
                    pIncludeGroups,
                    pShowAllUserGroups,
                    pGroupTypes,
                    pOnlyShowPublic,
                    pYear,
                    pMonth,
                    pStartAtItem,
                    pEndAtItem, null,
                    pOnlyWithPhotos,
                    startDate,
                    endDate
                );
            }


            /// <summary>
            /// Return lists of news items for the Viewer using the append pagination logic.
            /// </summary>
            /// <param name="pLoggedInUserId"></param>
            /// <returns>An IDataReader with news items in a flat recordset.</returns>

            public IDataReader NewsItemsPageContentViewerListSearch(
                int pLoggedInUserId,
                Nullable<int> pSectionId,
                clEnum.cEnum.AssociationEnum pAssociation,
                string pIncludeGroups,
                Nullable<bool> pShowAllUserGroups,
                string pGroupTypes,
                Nullable<bool> pOnlyShowPublic,
                Nullable<int> pYear,
                string pSearchString,
                int pStartAtItem,
                int pEndAtItem,
                Nullable<bool> pOnlyWithPhotos,
                Nullable<DateTime> startDate,
                Nullable<DateTime> endDate
                )
            {

                // Routes to dbo.vNewsPCSearch with the month slot forced to null, so a search
                // never filters by month; pSearchString reaches @search only when it is non-empty.
                return NewsItemsListCommon(
                    "dbo.vNewsPCSearch",
                    pLoggedInUserId,
                    pSectionId,
                    pAssociation,
                    pIncludeGroups,
                    pShowAllUserGroups,
                    pGroupTypes,
                    pOnlyShowPublic,
                    pYear,
                    null,
                    pStartAtItem,
                    pEndAtItem,
                    pSearchString,
                    pOnlyWithPhotos,
                    startDate,
                    endDate
                );
            }



            /// <summary>
            /// Return lists of news items for the Viewer Widget using the append pagination logic.
            /// </summary>
            /// <param name="pLoggedInUserId"></param>
            /// <returns>An IDataReader with news items in a flat recordset.</returns>

            public IDataReader NewsItemsViewerList(
                int pLoggedInUserId,
                Nullable<int> pSectionId,
                clEnum.cEnum.AssociationEnum pAssociation,
                string pIncludeGroups,
                Nullable<bool> pShowAllUserGroups,
                string pGroupTypes,
                Nullable<bool> pOnlyShowPublic,
                Nullable<int> pYear,
                int pStartAtItem,
                int pEndAtItem,
                Nullable<bool> pOnlyWithPhotos,
                Nullable<DateTime> startDate,
                Nullable<DateTime> endDate
                )
            {
                // Uses dbo.vNews and passes null for both month and search, so this list can be
                // narrowed by year and date range but never by month or text.
                return NewsItemsListCommon(
                    "dbo.vNews",
                    pLoggedInUserId,
                    pSectionId,
                    pAssociation,
                    pIncludeGroups,
                    pShowAllUserGroups,
                    pGroupTypes,
                    pOnlyShowPublic,
                    pYear,
                    null,
                    pStartAtItem,
                    pEndAtItem, 
                    null,
                    pOnlyWithPhotos,
                    startDate,
                    endDate
                );
            }


            // Shared by the three news-list methods: pSpName picks the procedure, and each
            // nullable or string argument becomes a parameter only when it carries a value.
            // Callers therefore switch a filter off by passing null or an empty string. All three
            // procedures receive the same parameter names, so those names must match what each
            // procedure declares.
            private IDataReader NewsItemsListCommon(
               string pSpName,
               int pLoggedInUserId,
               Nullable<int> pSectionId,
               clEnum.cEnum.AssociationEnum pAssociation,
               string pIncludeGroups,
               Nullable<bool> pShowAllUserGroups,
               string pGroupTypes,
               Nullable<bool> pOnlyShowPublic,
               Nullable<int> pYear,
               Nullable<int> pMonth,
               int pStartAtItem,
               int pEndAtItem,
               string pSearchString,
               Nullable<bool> pOnlyWithPhotos,
               Nullable<DateTime> startDate,
               Nullable<DateTime> endDate
               )
            {
                using (DbCommand _cmd = _db.GetStoredProcCommand(pSpName))
                {
                    // School, user and association are always sent, and the school comes from the
                    // provider's SchoolId rather than from the caller.
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@user_id", DbType.Int32, pLoggedInUserId);
                    // The enum value is sent as an Int32, so the procedure receives the
                    // association's underlying number.
                    _db.AddInParameter(_cmd, "@association_id", DbType.Int32, pAssociation);
                    // A section id that is null, zero or negative counts as no section and leaves
                    // @pk off; for example 0 sends nothing, while 12 sends @pk = 12.
                    if (pSectionId.HasValue && pSectionId.Value > 0)
                    {
                        _db.AddInParameter(_cmd, "@pk", DbType.Int32, pSectionId);
                    }
                    // Null and empty strings are handled alike here, so an empty include list
                    // cannot be sent to mean an explicit empty set.
                    if (!string.IsNullOrEmpty(pIncludeGroups))
                    {
                        _db.AddInParameter(_cmd, "@include_groups", DbType.String, pIncludeGroups);
                    }
                    // False is still sent when given, and only null leaves @all_users_groups off,
                    // so no preference and an explicit false reach the procedure differently.
                    if (pShowAllUserGroups.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@all_users_groups", DbType.Boolean, pShowAllUserGroups);
                    }
                    if (!string.IsNullOrEmpty(pGroupTypes))
                    {
                        _db.AddInParameter(_cmd, "@group_types", DbType.String, pGroupTypes);
                    }
                    if (pOnlyShowPublic.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@onlyShowPublic", DbType.Boolean, pOnlyShowPublic);
                    }
                    // Year and month are checked independently, so a month without a year is still
                    // sent; only a call from NewsItemsPageContentViewerList can supply a non-null
                    // month.
                    if (pYear.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@year", DbType.Int32, pYear);
                    }
                    if (pMonth.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@month", DbType.Int32, pMonth);
                    }
                    // Only the search variant supplies this string; the other two list methods
                    // pass null, so @search is never added for them.
                    if (!string.IsNullOrEmpty(pSearchString))
                    {
                        _db.AddInParameter(_cmd, "@search", DbType.String, pSearchString);
                    }

                    // Both paging bounds are always sent, unlike the optional filters, so every
                    // caller must supply a start and an end item.
                    _db.AddInParameter(_cmd, "@start_at_item", DbType.Int32, pStartAtItem);
                    _db.AddInParameter(_cmd, "@end_at_item", DbType.Int32, pEndAtItem);
                    if (pOnlyWithPhotos.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@only_with_photos", DbType.Boolean, pOnlyWithPhotos);
                    }

                    // The end date is checked only inside the start-date check. An end date
                    // without a start date is dropped: startDate null with endDate set sends
                    // neither, while both set sends both.
                    if (startDate.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@start_date", DbType.DateTime, startDate.Value);
                        if (endDate.HasValue)
                        {
                            _db.AddInParameter(_cmd, "@end_date", DbType.DateTime, endDate.Value);
                        }
                    }
                    // Disposing the command at the end of the using block does not close the
                    // returned reader. The caller owns the reader and must close it to release the
                    // connection.
                    return _db.ExecuteReader(_cmd);
                }
            }



            /// <summary>
            /// Return the Preset Views for the News Viewer
            /// </summary>
            /// <param name="pLoggedInUserId"></param>
            /// <returns>An IDataReader with the preset views in a flat recordset.</returns>

            public IDataReader NewsPresetViewsGet(
                int pLoggedInUserId)
            {

                // Only the school id is sent, so the preset views returned depend on the
                // configured school alone.
                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.app_news_preset_view"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, this.SchoolId);

                    return _db.ExecuteReader(_cmd);
                }
            }
        #endregion



            // Takes the school id as an argument instead of using SchoolId, so the caller decides
            // which school's featured news is read; the user id is always sent.
            public IDataReader NewsFeaturedGet(int loggedInUserId, int schoolid, Nullable<int> startAt, Nullable<int> endAt)
            {
                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.featured_news_get"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, schoolid);
                    // Each paging bound is added only when given, so passing null for both sends
                    // no window at all.
                    if (startAt.HasValue) _db.AddInParameter(_cmd, "@start_at_item", DbType.Int32, startAt);
                    if(endAt.HasValue) _db.AddInParameter(_cmd, "@end_at_item", DbType.Int32, endAt);
                    _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                    return _db.ExecuteReader(_cmd);
                }
            }

            // Sends school and user to dbo.ddlb_content_news_groups and returns its rows unchanged
            // as a reader.
            public IDataReader ContentNewsGroupsGet(int loggedInUserId)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.ddlb_content_news_groups"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                    return _db.ExecuteReader(_cmd);

                }
            }

            // Has the same school-and-user parameter shape as ContentNewsGroupsGet, but runs
            // against dbo.cm_user_news_groups_get.
            public IDataReader NewsCategoriesViewGet(int loggedInUserId)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_user_news_groups_get"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Pages and filters news categories. The name filter and both paging values are each
            // optional: null paging values send no page window, and an empty search sends no
            // @cat_name.
            public IDataReader PMNewsCategoriesGet(int loggedInUserId, string search, Nullable<int> rowsPerPage, Nullable<int> pageNumber)
            {
                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pm_news_categories_get"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@user_id", DbType.Int32, loggedInUserId);

                    // An empty search string is handled the same as null and adds no name filter.
                    if (!string.IsNullOrEmpty(search))
                        _db.AddInParameter(_cmd, "@cat_name", DbType.String, search);
                             
                    if (rowsPerPage.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                    }
                    if (pageNumber.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@page_number", DbType.Int32, pageNumber.Value);
                    }
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Looks up one category by its group id together with a content id; both are always
            // sent, even when zero.
            public IDataReader NewsCategoryDetailView(int categoryId, int contentId)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_news_group_view"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@group_id", DbType.Int32, categoryId);
                    _db.AddInParameter(_cmd, "@content_id", DbType.Int32, contentId);
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Saves a news category and returns the id the procedure writes to @return_id. A
            // group_id of zero or less leaves @group_id off the command, while group_id 15 sends
            // @group_id = 15.
            public int NewsCategorySave(int loggedInUserId, nBusObjInterfaces.nContent.INewsCategory category)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_news_group_save"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);

                    if (category.group_id > 0)
                    {
                        _db.AddInParameter(_cmd, "@group_id", DbType.Int32, category.group_id);
                    }

                    _db.AddInParameter(_cmd, "@used_in", DbType.Int32, category.UsedIn);
                    // The category's group_name is sent under @description, and DescriptionInd
                    // goes separately as @Description_Ind.
                    _db.AddInParameter(_cmd, "@description", DbType.String, category.group_name);
                    _db.AddInParameter(_cmd, "@preview_url", DbType.String, category.PreviewUrl);
                    _db.AddInParameter(_cmd, "@brief_ind", DbType.Boolean, category.BriefInd);
                    _db.AddInParameter(_cmd, "@Description_Ind", DbType.Boolean, category.DescriptionInd);

                    // ImageMax is omitted when null, whereas the size limits below send an
                    // explicit DBNull. An omitted parameter and a parameter set to NULL reach the
                    // procedure differently, so the two patterns are not interchangeable.
                    if (category.ImageMax.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@image_max", DbType.Int32, category.ImageMax.Value);
                    }

                    _db.AddInParameter(_cmd, "@caption_ind", DbType.Boolean, category.CaptionInd);
                    _db.AddInParameter(_cmd, "@photo_long_ind", DbType.Boolean, category.PhotoLongInd);

                    // Each of the six height and width limits is always on the command, carrying a
                    // value when set or DBNull otherwise, so the procedure always receives all
                    // six.
                    if (category.StandardMaxHeight.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@Standard_Max_Height", DbType.Int32, category.StandardMaxHeight.Value);
                    }
                    else
                    {
                        _db.AddInParameter(_cmd, "@Standard_Max_Height", DbType.Int32, DBNull.Value);
                    }

                    if (category.StandardMaxWidth.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@Standard_Max_Width", DbType.Int32, category.StandardMaxWidth.Value);
                    }
                    else
                    {
                        _db.AddInParameter(_cmd, "@Standard_Max_Width", DbType.Int32, DBNull.Value);
                    }

                    // The thumbnail and zoom switches are plain booleans that are always sent,
                    // whether or not their size limits are set.
                    _db.AddInParameter(_cmd, "@thumb", DbType.Boolean, category.ThumbInd);

                    if (category.ThumbMaxHeight.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@Thumb_Max_Height", DbType.Int32, category.ThumbMaxHeight.Value);
                    }
                    else
                    {
                        _db.AddInParameter(_cmd, "@Thumb_Max_Height", DbType.Int32, DBNull.Value);
                    }

                    if (category.ThumbMaxWidth.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@Thumb_Max_Width", DbType.Int32, category.ThumbMaxWidth.Value);
                    }
                    else
                    {
                        _db.AddInParameter(_cmd, "@Thumb_Max_Width", DbType.Int32, DBNull.Value);
                    }

                    _db.AddInParameter(_cmd, "@zoom_ind", DbType.Boolean, category.ZoomInd);

                    if (category.ZoomMaxHeight.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@Zoom_Max_Height", DbType.Int32, category.ZoomMaxHeight.Value);
                    }
                    else
                    {
                        _db.AddInParameter(_cmd, "@Zoom_Max_Height", DbType.Int32, DBNull.Value);

                    }

                    if (category.ZoomMaxWidth.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@Zoom_Max_Width", DbType.Int32, category.ZoomMaxWidth.Value);
                    }
                    else
                    {
                        _db.AddInParameter(_cmd, "@Zoom_Max_Width", DbType.Int32, DBNull.Value);

                    }

                    _db.AddInParameter(_cmd, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                    _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                    // Comment type and approval flag are sent only when set; the type goes as
                    // Int16 and the approval flag as Int32.
                    if (category.CommentType.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@comment_type", DbType.Int16, category.CommentType.Value);
                    }

                    if (category.CommentApprovalInd.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@comment_approval_ind", DbType.Int32, category.CommentApprovalInd.Value);
                    }

                    _db.AddInParameter(_cmd, "@rss_ind", DbType.Boolean, category.RssInd);
                    // The Facebook settings are always sent, with the connect flag going as Int16
                    // rather than Boolean.
                    _db.AddInParameter(_cmd, "@fb_connect_ind", DbType.Int16, category.FbConnectInd);
                    _db.AddInParameter(_cmd, "@display_fb_profile_photo", DbType.Boolean, category.DispFbProfPhoto);
                    _db.AddInParameter(_cmd, "@facebook_app_id", DbType.Int32, category.FacebookAppId);

                    // IsPublic is sent as Int16, while PublicGroupInd above goes as a Boolean.
                    _db.AddInParameter(_cmd, "@is_public", DbType.Int16, category.IsPublic);
                    // Security roles travel as an XML string in a String parameter, not as
                    // DbType.Xml.
                    _db.AddInParameter(_cmd, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                    // Sends the fixed content id 6, the same value NewsCategoryDelete passes.
                    _db.AddInParameter(_cmd, "@content_id", DbType.Int32, 6);
                    // A 4-byte output parameter that receives the saved category's id.
                    _db.AddOutParameter(_cmd, "@return_id", DbType.Int32, 4);
                    // ExecuteNonQuery is enough here because the result comes back through the
                    // output parameter, not as rows.
                    _db.ExecuteNonQuery(_cmd);
                    // The output value can only be read after execution, so this line must stay
                    // after ExecuteNonQuery.
                    return (Convert.ToInt32(_db.GetParameterValue(_cmd, "@return_id")));

                }

            }

            // Deletes a category for the school, passing the fixed content id 6 and the acting
            // user. Whatever rows the procedure produces come back as a reader the caller must
            // close.
            public IDataReader NewsCategoryDelete(int loggedInUserId, int categoryId)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pm_news_category_delete"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@group_id", DbType.Int32, categoryId);
                    _db.AddInParameter(_cmd, "@content_id", DbType.Int32, 6);
                    _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Only the school id reaches dbo.ffp_newspagecontentgroup_get.
            public IDataReader NewsContentGroupGetForFacebook(int loggedInUserId)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.ffp_newspagecontentgroup_get"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Fetches news for the categories listed in categoryXml between startDate and endDate;
            // all four values are always sent.
            public IDataReader NewsItemListForFacebook(int loggedInUserId, string categoryXml, DateTime startDate, DateTime endDate)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.ffp_newscategorypagecontent_get"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    // The categories travel as one XML value rather than one parameter per id, so
                    // the caller must build the XML list before calling.
                    _db.AddInParameter(_cmd, "@category_id", DbType.Xml, categoryXml);
                    // DbType.Date sends only the calendar date, so any time of day in startDate or
                    // endDate is dropped before it reaches the procedure.
                    _db.AddInParameter(_cmd, "@sdate", DbType.Date, startDate);
                    _db.AddInParameter(_cmd, "@edate", DbType.Date, endDate);
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Fetches one news item by id for the configured school; only the school and the news
            // id are sent.
            public IDataReader NewsItemGet(int loggedInUserId, int objId)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_news_detail_view"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@news_id", DbType.Int32, objId);
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Lists news for a group value and a date range, with @podium fixed to true; both
            // dates are sent as dates only.
            public IDataReader NewsItemListAll(int loggedInUserId, string categoryId, DateTime startDate, DateTime endDate)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.ws_newsget"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@podium", DbType.Boolean, true);
                    // categoryId is sent as text under @group_id, unlike the integer group ids
                    // used by the other methods.
                    _db.AddInParameter(_cmd, "@group_id", DbType.String, categoryId);
                    _db.AddInParameter(_cmd, "@sdate", DbType.Date, startDate);
                    _db.AddInParameter(_cmd, "@edate", DbType.Date, endDate);
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Lists the school's news categories, with @podium fixed to true.
            public IDataReader NewsCategoryListAll(int loggedInUserId)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.ws_newsgroupget"))
                {
                    // This procedure names its school parameter @schoolid without an underscore,
                    // and the name must match the procedure exactly.
                    _db.AddInParameter(_cmd, "@schoolid", DbType.Int32, this.SchoolId);
                    _db.AddInParameter(_cmd, "@podium", DbType.Boolean, true);
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Loads news for management by group, context label, context value and a date filter
            // code; all four are always sent, even when zero.
            public IDataReader NewsManageGet(int groupId, int ContextLabelId, int contextValue, int dateFilter)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_news_view"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@group_id", DbType.Int32, groupId);
                    _db.AddInParameter(_cmd, "@context_label_id", DbType.Int32, ContextLabelId);
                    _db.AddInParameter(_cmd, "@context_value", DbType.Int32, contextValue);
                    _db.AddInParameter(_cmd, "@dateFilter", DbType.Int32, dateFilter);
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Saves a news item along with its group, photo and media XML, and returns the
            // procedure's result rows as an open reader.
            public IDataReader NewsSave(int loggedInUserId, nBusObjInterfaces.nContent.INews news, string groupsXML, string fileXML, string mediaXML)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_news_new_save"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    // news_id is always sent, including zero.
                    _db.AddInParameter(_cmd, "@id", DbType.Int32, news.news_id);
                    // brief_description, description and fileXML pass through cNull.GetNull, while
                    // headline and author are passed as they are.
                    _db.AddInParameter(_cmd, "@brief_description", DbType.String, cNull.GetNull(news.brief_description));
                    _db.AddInParameter(_cmd, "@headline", DbType.String, news.headline);
                    _db.AddInParameter(_cmd, "@author", DbType.String, news.author);
                    _db.AddInParameter(_cmd, "@description", DbType.String, cNull.GetNull(news.description));
                    _db.AddInParameter(_cmd, "@photos_xml", DbType.String, cNull.GetNull(fileXML));
                    // comment_type is sent as a String here, while NewsCategorySave sends its
                    // comment type as Int16.
                    _db.AddInParameter(_cmd, "@comment_type", DbType.String, news.comment_type);
                    // groupsXML is always sent as given, unlike mediaXML, which is added only when
                    // non-empty.
                    _db.AddInParameter(_cmd, "@select_groups_xml", DbType.String, groupsXML);
                    _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                    _db.AddInParameter(_cmd, "@send_notif", DbType.Boolean, news.send_notification);

                    // A ScheduleId of zero or less sends no @schedule_id.
                    if (news.ScheduleId > 0)
                    {
                        _db.AddInParameter(_cmd, "@schedule_id", DbType.Int32, news.ScheduleId);
                    }

                    if (!string.IsNullOrEmpty(mediaXML))
                    {
                        _db.AddInParameter(_cmd, "@attached_media_xml", DbType.String, mediaXML);
                    }

                    // Each feature date is checked separately, so an item can be sent with a
                    // feature date but no expiry, or the reverse.
                    if (news.feature_date.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@feature_date", DbType.DateTime, news.feature_date);
                    }

                    if (news.feature_expire_date.HasValue)
                    {
                        _db.AddInParameter(_cmd, "@feature_expire_date", DbType.DateTime, news.feature_expire_date);
                    }

                    // Returns a reader rather than an id; the caller reads the save result from it
                    // and must close it.
                    return _db.ExecuteReader(_cmd);

                }

            }

            // Lists the photos attached to one news item in the configured school.
            public IDataReader NewsPhotosGet(int newsId)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_news_photo_view"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@news_id", DbType.Int32, newsId);
                    return _db.ExecuteReader(_cmd);

                }

            }


            // Removes a news item for the given group and returns nothing. Any error raised by the
            // procedure surfaces as an exception from ExecuteNonQuery.
            public void NewsDelete(int loggedInUserId, int groupId, int newsId, int contextValue)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_news_delete"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@group_id", DbType.Int32, groupId);
                    _db.AddInParameter(_cmd, "@news_id", DbType.Int32, newsId);

                    // A context value of zero or less is treated as absent and leaves
                    // @context_value off.
                    if (contextValue > 0)
                    {
                        _db.AddInParameter(_cmd, "@context_value", DbType.Int32, contextValue);
                    }
                    _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                    _db.ExecuteNonQuery(_cmd);

                }
            }
            // Runs the security check for one news item and returns its rows as a reader. The
            // nullable userId passes through cNull.GetNull before being sent.
            public IDataReader NewsItemSecurityCheck(int? userId, int newsId, int bypassHighlights)
            {

                using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.cm_news_security_check"))
                {
                    _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                    _db.AddInParameter(_cmd, "@user_id", DbType.Int32, cNull.GetNull(userId));
                    _db.AddInParameter(_cmd, "@content_item_id", DbType.Int32, newsId);
                    // bypassHighlights is an int rather than a bool, and it is always sent.
                    _db.AddInParameter(_cmd, "@bypass_highlights", DbType.Int32, bypassHighlights);
                    return _db.ExecuteReader(_cmd);
                }

            }

        #region AnnouncementPage
            // Lists announcements for the page-content viewer; the caller supplies filters and an
            // item count instead of a start and end window.
            public IDataReader AnnouncementItemListPC(
           int loggedInUserId,
           clEnum.cEnum.AssociationEnum associationId,
           string includeGroups,
           Nullable<bool> showAllUserGroups,
           int primaryKey,
           string groupTypes,
           Nullable<bool> onlyShowPublic,
           int itemCount
           )
            {
                // Hands every argument to InternalAnnouncementItemList unchanged and adds the
                // procedure name dbo.vAnnouncementPC as the last argument.
                return InternalAnnouncementItemList(
                       loggedInUserId,
                       associationId,
                       includeGroups,
                       showAllUserGroups,
                       primaryKey,
                       groupTypes,
                       onlyShowPublic,
                       itemCount, "dbo.vAnnouncementPC");
            }
        #endregion
    }
}
