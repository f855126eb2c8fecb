/*
 * Builds and runs the school's SQL Server stored procedures for online course sign-up, lists and
 * list categories, course credit offers, logos and seals, start pages and archived content, as one
 * part of a partial provider class that implements many data interfaces. Every method follows the
 * same path: get a stored-procedure command from the shared _db Database, add @school_id from the
 * SchoolId property so the call is scoped to the current school, map its arguments to named
 * parameters, and run exactly one execute call. Results come back in four forms: a live
 * IDataReader the caller must read and close, a disconnected DataSet, an integer id taken from a
 * scalar or output parameter, or nothing. The methods keep no state between calls apart from _db
 * and SchoolId.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nDalInterfaces;
using clEnum;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Data.SqlTypes;
using System.Web.SessionState;
namespace quateBex
{
    public partial class cSqlDataProvider : nDalInterfaces.IDbDataProvider
        , IDbDataProviderForAthletics
        , IDbDataProviderForAuthorization
        , IDbDataProviderForCalendar
        , IDbDataProviderForAddress
        , IDbDataProviderForEducation
        , IDbDataProviderForEmergencyContact
        , IDbDataProviderForMedia
        , IDbDataProviderForOccupation
        , IDbDataProviderForPhone
        , IDbDataProviderForRelationship
        , IDbDataProviderForRole
        , IDbDataProviderForSchoolInfo
        , IDbDataProviderForSecurity
        , IDbDataProviderForUser
        , IDbDataProviderForVendor
        , IDbDataProviderForCM
        , IDbDataProviderForCMPhoto
        , IDbDataProviderForAudio
        , IDbDataProviderForVideo
        , IDbDataProviderForPoll
        , IDbDataProviderForTrivia
        , IDbDataProviderForListManager
        , IDbDataProviderForPushpage
        , IDbDataProviderForStyle
        , IDbDataProviderForUserFiles
        , IDbDataProviderForGroups
        , IDbDataProviderForNotification
        , IDbDataProviderForSearch
        , IDbDataProviderForAssignment
        , IDbDataProviderForPortal
        , IDbDataProviderForPerformanceHistory
        , IDbDataProviderForMessagePodium
        , IDbDataProviderForMessage
        , IDbDataProviderForText
        , IDbDataProviderForNews
        , IDbDataProviderForEvents
        , IDbDataProviderForMobile
        , IDbDataProviderForSchedule
        , IDbDataProviderForAnnouncement
        , IDbDataProviderForFormsCommerce
        , IDbDataProviderForDirectory
        , IDbDataProviderForAttendance
        , IDbDataProviderForLink
        , IDbDataProviderForDownload
        , IDbDataProviderForImpersonate
        , IDbDataProviderForWhConsole
        , IDbDataProviderForP3Engine
        , IDbDataProviderForGradeBook
        , IDbDataProviderForReport
        , IDbDataProviderForDV
        , IDbDataProviderForAssignmentType
        , IDbDataProviderForGrading
        , IDbDataProviderForDataDirect
        , IDbDataProviderForSyllabus
        , IDbDataProviderForGradingRubric
        , IDbDataProviderForExpectations
        , IDbDataProviderForNewsComment
        , IDbDataProviderForTopic
        , IDbDataProviderForBroadcast
        , IDbDataProviderForOfficialNote
        , IDbDataProviderForWidget
        , IDbDataProviderForPageEngine
        , IDbDataProviderForDiscussion
        , IDbDataProviderForAdmissions
        , IDbDataProviderForRssReader
        , IDbDataProviderForGuidedTour
        , IDbDataProviderForOnlineSignup
        , IDbDataProviderForOnlineApplication
        , IDbDataProviderForList
        , IDbDataProviderForFaq
        , IDbDataProviderForOffer
        , IDbDataProviderForContent
        , IDbDataProviderForFormContentType
        , IDbDataProviderForAffinity
        , IDbDataProviderForAnnualFund
        , IDbDataProviderForBusinessIndex
        , IDbDataProviderForSchool
        , IDbDataProviderForResourceBoard
        , IDbDataProviderForEmergencyBulletin
        , IDbDataProviderForPlayingField
        , IDbDataProviderForMonitorTeam
        , IDbDataProviderForEnrollment
        , IDbDataProviderForIntermediateLM
        , IDbDataProviderForLearningProfile
        , IDbDataProviderForAssessnent
        , IDbDataProviderForEnrollmentContract
        , IDbDataProviderForAward
        , IDbDataProviderForAdmissionsTest
        , IDbDataProviderForScheduleMaker
        , IDbDataProviderForDuplicateUsers
        , IDbDataProviderForLogging
        , IDbDataProviderForBulletinBoard
        , IDbDataProviderForAppTester
        , IDbDataProviderForAdmChecklist
        , IDbDataProviderForInquiry
        , IDbDataProviderForPeopleFinder
        , IDbDataProviderForAssignmentCenter
        , IDbDataProviderForGroupPageAccess
        , IDbDataProviderForScoreboardSettings
        , IDbDataProviderForTestScores
        , IDbDataProviderForInterests
        , IDbDataProviderForProspectChecklist
        , IDbDataProviderPreferenceSetting
        , IDbDataProviderForAdmProcessFile
        , IDbDataProviderForEEConnect
        , IDbDataProviderForAdmNeedsChecklist
        , IDbDataProviderForVenue
        , IDbDataProviderForSchoolForm
        , IDbDataProviderForMedical
        , IDbDataProviderForTransferSchool
    {
        #region IDbDataProviderForOnlineSignup Members

        // Saves a batch of sign-up selections for one student in a single procedure call. Student,
        // grade and section ids arrive as strings and are bound as text, so any parsing of them
        // happens inside the procedure, not here.
        public void OnlineSignupBulkSave
            (
                string studentUserId,
                string gradeId,
                string sectionId,
                string addSectionId,
                int loggedInUserId,
                int masterUserId,
                int? levelNum
            )
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_selection_bulk_save"))
            {

                // @school_id always comes from SchoolId rather than from the caller, so the school
                // scope is fixed by the provider, not by the arguments.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.String, studentUserId);
                _db.AddInParameter(dbCommand, "@grade_id", DbType.String, gradeId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.String, sectionId);
                _db.AddInParameter(dbCommand, "@add_section_id", DbType.String, addSectionId);

                // Two user ids are kept apart: loggedInUserId goes out as @viewer_id and
                // masterUserId as @last_modify_user_id.
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                // levelNum is the only optional value in this call and goes through cNull.GetNull
                // before binding; every other argument is bound as given.
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32, cNull.GetNull(levelNum));

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Stores the order of a student's alternate requests for one lead section. The whole order
        // travels as a single string in @alternate_request_order, so its format is agreed between
        // the caller and the procedure; the string is not checked or filtered here.
        public void OnlineSignupSelectionAlternateOrderSave
            (
                int studentUserId
                , int requestLeadSectionId
                , string alternateRequestOrder
                , int masterUserId
            )
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_selection_alternate_order_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentUserId);
                _db.AddInParameter(dbCommand, "@request_lead_section_id", DbType.Int32, requestLeadSectionId);
                _db.AddInParameter(dbCommand, "@alternate_request_order", DbType.String, alternateRequestOrder);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Saves one sign-up request for a lead section. Unlike the bulk save, the student and
        // section ids are plain integers, and the note, duration and request order travel with the
        // request.
        public void OnlineSignupSelectionSave(
            int studentUserId,
            int LeadSectionId,
            int ActionInd,
            string RequestNote,
            int durationId,
            int RequestOrder,
            int masterUserId,
            int loggedInUserId
            )
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_selection_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentUserId);
                _db.AddInParameter(dbCommand, "@lead_section_id", DbType.Int32, LeadSectionId);
                _db.AddInParameter(dbCommand, "@action_ind", DbType.String, ActionInd);
                _db.AddInParameter(dbCommand, "@request_note", DbType.String, RequestNote);
                // masterUserId is recorded as @last_modify_user_id while loggedInUserId is sent
                // separately as @viewer_id, so both ids reach the procedure.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@request_order", DbType.Int32, RequestOrder);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Links an alternate lead section to a requested lead section for one student.
        public void OnlineSignupSelectionAlternateSave
            (
                int studentUserId
                , int requestLeadSectionId
                , int alternateLeadSectionId
                , int? alternatePreferenceOrder
                , int masterUserId
            )
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_selection_alternate_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.Int32, studentUserId);
                _db.AddInParameter(dbCommand, "@request_lead_section_id", DbType.Int32, requestLeadSectionId);
                _db.AddInParameter(dbCommand, "@alternate_lead_section_id", DbType.Int32, alternateLeadSectionId);
                // alternatePreferenceOrder is bound directly rather than through cNull.GetNull; a
                // null int? boxes to a null reference, so no order value is given for that
                // alternate.
                _db.AddInParameter(dbCommand, "@alternate_preference_order", DbType.Int32, alternatePreferenceOrder);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        #region IDbDataProvider Implementation

        #region IDbDataProviderForList

        // Returns the list items of one category as a DataSet that is filled and disconnected
        // before the method returns. categoryId is sent as @group_id, the name the procedures in
        // this region use for a list category.
        public DataSet ListItemsViewPC(int categoryId, int? listId, bool? onlyShowPublic, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vlist"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, categoryId);
                // Each optional filter is added only when present. For example, listId null,
                // onlyShowPublic true and loggedInUserId 0 send only @school_id, @group_id and
                // @onlyShowPublic. SQL Server then needs a declared default for each omitted
                // parameter, or it rejects the call.
                if (listId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@list_id", DbType.Int32, listId.Value);
                }
                if (onlyShowPublic.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@onlyShowPublic", DbType.Boolean, onlyShowPublic.Value);
                }
                // A viewer id of zero or below counts as no viewer, so an anonymous request sends
                // no @viewer_id at all rather than a zero.
                if (loggedInUserId > 0)
                {
                    _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
                }
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Pages through the list categories a user can see. The returned reader keeps its
        // connection open until the caller closes or disposes it, so the caller owns it and should
        // consume it inside a using block.
        public IDataReader ListCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pm_get_lists"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                // string.IsNullOrEmpty treats null and "" alike, so an empty search box sends no
                // @cat_name instead of asking the procedure to match an empty name.
                if (!string.IsNullOrEmpty(search))
                    _db.AddInParameter(dbCommand, "@cat_name", DbType.String, search);
                // The two paging values are independent, so passing only one sends only that
                // parameter. For example, rowsPerPage 20 with pageNumber null gives @rows_per_page
                // 20 and leaves the page to the procedure's default.
                if (rowsPerPage.HasValue)
                    _db.AddInParameter(dbCommand, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                if (pageNumber.HasValue)
                    _db.AddInParameter(dbCommand, "@page_number", DbType.Int32, pageNumber.Value);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the management view of one list category in a given context. All four filters are
        // always sent, so zero is passed as a real value, not treated as absent the way null is
        // for the optional filters elsewhere.
        public IDataReader ListManageGet(int groupId, int contextLabelId, int contextValue, int dateFilter)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_list_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(dbCommand, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(dbCommand, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(dbCommand, "@date_filter", DbType.Int32, dateFilter);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads one category's detail; categoryId maps to @group_id and contentId is sent as
        // given.
        public IDataReader ListCategoryDetailView(int categoryId, int contentId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_list_group_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Returns one list item's detail as a filled DataSet, keyed by listItemId, which is sent
        // as @list_id.
        public System.Data.DataSet ListDetailGet(int loggedInUserId, int listItemId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_list_detail_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@list_id", DbType.Int32, listItemId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Saves the sort order of the items in one category. The new order travels as XML text
        // bound as DbType.String, so its structure is read by the procedure. ExecuteNonQuery is
        // used because no rows come back.
        public void SaveListSortOrder(int loggedInUserId, int groupId, string listXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_list_sort_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(dbCommand, "@list_xml", DbType.String, listXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Creates or updates a list category and returns its id from the @return_id output
        // parameter. A group_id above zero is sent; a group_id of zero or below is left out.
        public int ListCategorySave(int loggedInUserId, nBusObjInterfaces.nContent.IListCategory category)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_list_group_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // For example, a new category with group_id 0 sends no @group_id, and after
                // execution @return_id carries the id the procedure assigned.
                if (category.group_id > 0)
                    _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, category.group_id);
                _db.AddInParameter(dbCommand, "@description", DbType.String, category.group_name);
                _db.AddInParameter(dbCommand, "@BriefDescriptionInd", DbType.Boolean, category.BriefDescriptionInd);
                _db.AddInParameter(dbCommand, "@LongDescriptionInd", DbType.Boolean, category.LongDescriptionInd);
                _db.AddInParameter(dbCommand, "@ThumbInd", DbType.Boolean, category.ThumbInd);
                _db.AddInParameter(dbCommand, "@ZoomInd", DbType.Boolean, category.ZoomInd);
                _db.AddInParameter(dbCommand, "@CaptionInd", DbType.Boolean, category.CaptionInd);
                // ImageMax is left out entirely when it has no value, so the procedure's default
                // applies to it.
                if (category.ImageMax.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@MaxImage", DbType.Int32, category.ImageMax.Value);
                }

                // The six size limits, unlike ImageMax, are always sent, with DBNull.Value when
                // unset. The procedure therefore always receives these parameters and sees NULL
                // for an unset limit rather than falling back to its own default.
                if (category.StandardMaxHeight.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@Standard_Max_Height", DbType.Int32, category.StandardMaxHeight.Value);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@Standard_Max_Height", DbType.Int32, DBNull.Value);
                }
                if (category.StandardMaxWidth.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@Standard_Max_Width", DbType.Int32, category.StandardMaxWidth.Value);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@Standard_Max_Width", DbType.Int32, DBNull.Value);
                }
                if (category.ThumbMaxHeight.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@Thumb_Max_Height", DbType.Int32, category.ThumbMaxHeight.Value);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@Thumb_Max_Height", DbType.Int32, DBNull.Value);
                }
                if (category.ThumbMaxWidth.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@Thumb_Max_Width", DbType.Int32, category.ThumbMaxWidth.Value);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@Thumb_Max_Width", DbType.Int32, DBNull.Value);
                }
                if (category.ZoomMaxHeight.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@Zoom_Max_Height", DbType.Int32, category.ZoomMaxHeight.Value);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@Zoom_Max_Height", DbType.Int32, DBNull.Value);
                }
                if (category.ZoomMaxWidth.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@Zoom_Max_Width", DbType.Int32, category.ZoomMaxWidth.Value);
                }
                else
                {
                    _db.AddInParameter(dbCommand, "@Zoom_Max_Width", DbType.Int32, DBNull.Value);
                }
                _db.AddInParameter(dbCommand, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(dbCommand, "@preview_url", DbType.String, category.PreviewUrl);
                _db.AddInParameter(dbCommand, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // IsPublic is bound as Int16 while PublicGroupInd is bound as a Boolean; both are
                // sent on every save.
                _db.AddInParameter(dbCommand, "@is_public", DbType.Int16, category.IsPublic);
                // The security roles XML is bound with DbType.Xml, unlike the other XML arguments
                // in this region, which are sent as plain strings.
                _db.AddInParameter(dbCommand, "@security_roles_xml", DbType.Xml, category.SecurityRolesXml);
                // @content_id is the fixed value 24 here and in ListCategoryDelete, so both calls
                // send the same fixed id; keep the two in step when changing either.
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, (int)clEnum.cEnum.ContentEnum.List);
                // The output parameter is declared with a size of 4 bytes, the width of an Int32.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                // Output values are filled only after ExecuteNonQuery completes, so this read must
                // follow it. If the procedure leaves @return_id NULL, Convert.ToInt32 on DBNull
                // throws InvalidCastException.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        // Deletes a list category and returns whatever rows the procedure produces as an open
        // reader owned by the caller. @list_xml is sent as an explicit DBNull, so no item list
        // accompanies the delete.
        public IDataReader ListCategoryDelete(int loggedInUserId, int categoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_list_group_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(dbCommand, "@list_xml", DbType.Xml, DBNull.Value);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, (int)clEnum.cEnum.ContentEnum.List);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Creates or updates one list item together with its category memberships and photos, both
        // given as XML text. The item's own Id is always sent, whatever its value. An @return_id
        // output parameter is declared, but with a reader-returning call its value becomes
        // readable only after the caller closes the reader.
        public IDataReader ListItemSave(int loggedInUserId, nBusObjInterfaces.nContent.IList listItem, string groupXml, string photoXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_list_new_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, listItem.Id);
                _db.AddInParameter(dbCommand, "@select_groups_xml", DbType.String, groupXml);
                _db.AddInParameter(dbCommand, "@title", DbType.String, listItem.Title);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, listItem.ShortDescription);
                _db.AddInParameter(dbCommand, "@long_description", DbType.String, listItem.LongDescription);
                // photoXml and SortOrder pass through cNull.GetNull before binding, whereas
                // groupXml is bound as given.
                _db.AddInParameter(dbCommand, "@photos_xml", DbType.String, cNull.GetNull(photoXml));
                _db.AddInParameter(dbCommand, "@sort", DbType.Int32, cNull.GetNull(listItem.SortOrder));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Removes a list item from a category. option is passed straight through as @option, so
        // its meaning is decided by the procedure.
        public void ListItemDelete(int loggedInUserId, int id, int groupId, int option)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_list_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(dbCommand, "@option", DbType.Int32, option);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region IDbDataProviderForOffer
        // Saves course credit offers for the school from one XML string bound as text;
        // masterUserId is recorded as @last_modify_user_id.
        public void OfferCreditSave(string creditXml, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_offer_credit"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@credit_xml", DbType.String, creditXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

        #region IDbDataProviderForSchoolInfo


        // Inserts or updates a school logo or seal image and returns the id found in the first
        // column of the first result row. The image bytes are bound as DbType.Binary, and the
        // DefaultLogo and DefaultSeal flags are sent together on every save.
        public int SchoolLogoSave(quateBex.nBusObjInterfaces.nSchoolInfo.ISchoolLogo logo)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.school_logo_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@logo_id", DbType.Int32, logo.LogoId);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, logo.ShortDescription);
                _db.AddInParameter(dbCommand, "@logo", DbType.Binary, logo.Logo);
                _db.AddInParameter(dbCommand, "@type", DbType.String, logo.Type);
                _db.AddInParameter(dbCommand, "@size", DbType.Int32, logo.Size);
                _db.AddInParameter(dbCommand, "@filename", DbType.String, logo.FileName);
                _db.AddInParameter(dbCommand, "@height", DbType.Int32, logo.Height);
                _db.AddInParameter(dbCommand, "@width", DbType.Int32, logo.Width);
                _db.AddInParameter(dbCommand, "@default_logo", DbType.Boolean, logo.DefaultLogo);
                _db.AddInParameter(dbCommand, "@default_seal", DbType.Boolean, logo.DefaultSeal);

                // ExecuteScalar returns null when the procedure yields no rows, and
                // Convert.ToInt32(null) gives 0, so a result of 0 means no id came back. A DBNull
                // value in that cell would throw InvalidCastException instead.
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        // Lists the current school's logos; the caller owns the returned reader and the connection
        // it holds open.
        public IDataReader SchoolLogoListGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.school_logo_view"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Deletes one logo using only LogoId, ignoring the other fields of logo, and returns any
        // result sets as a filled DataSet.
        public DataSet SchoolLogoDelete(quateBex.nBusObjInterfaces.nSchoolInfo.ISchoolLogo logo)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.school_logo_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@logo_id", DbType.Int32, logo.LogoId);
                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Lists the current school's starting-page settings as an open reader.
        public IDataReader StartingPageListGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.starting_page_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves the starting page for one persona in the school and whether users may define their
        // own. AllowUserDefine is bound as Int32, and no user id is part of the call.
        public void StartingPageSave(int loggedInUserId, nBusObjInterfaces.nSchoolInfo.IStartingPage sp)
        {

            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.starting_page_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@persona_id", DbType.Int32, sp.PersonaId);
                _db.AddInParameter(dbCommand, "@starting_page_id", DbType.Int32, sp.StartingPageId);
                _db.AddInParameter(dbCommand, "@allow_user_define", DbType.Int32, sp.AllowUserDefine);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the persona options for the logged-in user, whose id is sent as @user_id.
        public IDataReader StartingPageUserListGet(int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.app_persona_options"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves a user's own starting page for one persona. The user is always loggedInUserId, so
        // this call cannot set the page of a different user.
        public void StartingPageUserSave(int loggedInUserId, nBusObjInterfaces.nSchoolInfo.IStartingPageUser sp)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.starting_page_user_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@persona_id", DbType.Int32, sp.PersonaId);
                _db.AddInParameter(dbCommand, "@starting_page_id", DbType.Int32, sp.StartingPageId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region IDbDataProviderForArchivedContent

        // Pages through archived content for one content id. manage and loggedInUserId are always
        // sent, while search and paging follow the same rule as the category list: a null or empty
        // search, or a null page value, is omitted.
        public IDataReader ArchivedContentListGet(bool manage, int loggedInUserId, int contentId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.archived_content_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentId);
                if (!string.IsNullOrEmpty(search))
                    _db.AddInParameter(dbCommand, "@search", DbType.String, search);
                if (rowsPerPage.HasValue)
                    _db.AddInParameter(dbCommand, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                // For example, search "", rowsPerPage 25 and pageNumber 2 send @rows_per_page 25
                // and @page_number 2, but no @search.
                if (pageNumber.HasValue)
                    _db.AddInParameter(dbCommand, "@page_number", DbType.Int32, pageNumber.Value);
                _db.AddInParameter(dbCommand, "@manage", DbType.Boolean, manage);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the archive selection choices for one content id as an open reader.
        public IDataReader ArchivedContentSelectListGet(int contentId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.archived_content_select_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, contentId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves which groups and categories are selected for archiving for one content id. Groups
        // and Cats are strings sent as given; an empty or null value sends no parameter at all, so
        // the procedure's default for that list applies instead of an empty list.
        public void ArchivedContentSaveSelected(int loggedInUserId, nBusObjInterfaces.nSchoolInfo.IArchivedContent ac)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.archived_content_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, ac.ContentId);
                if (!string.IsNullOrEmpty(ac.Groups))
                    _db.AddInParameter(dbCommand, "@group_list", DbType.String, ac.Groups);
                if (!string.IsNullOrEmpty(ac.Cats))
                    _db.AddInParameter(dbCommand, "@cat_list", DbType.String, ac.Cats);
                _db.ExecuteNonQuery(dbCommand);
            }

        }
        #endregion

        #endregion

        // Bulk version of the selection save. Student, grade, section and added-section lists all
        // arrive as strings for the procedure to expand, and a level number and school year label
        // narrow the work.
        public void OnlineSignupBulkSave(string studentUserId, string gradeId, string sectionId, string addSectionId, int loggedInUserId, int masterUserId,int? levelNum,string schoolYearLabel)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_selection_bulk_save"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@student_user_id", DbType.String, studentUserId);
                _db.AddInParameter(dbCommand, "@grade_id", DbType.String, gradeId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.String, sectionId);
                _db.AddInParameter(dbCommand, "@add_section_id", DbType.String, addSectionId);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.AddInParameter(dbCommand, "@level_num", DbType.Int32,cNull.GetNull(levelNum));
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String,schoolYearLabel);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Reads the exception setup rows for the current school. SchoolId is the only input, and
        // the open reader must be disposed by the caller.
        public IDataReader OnlineSignupSetupExceptionGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_setup_exception_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads the options that an exception setting can take, so a caller can pair each
        // exception row with a valid option id before calling OnlineSignupExceptionSave.
        public IDataReader OnlineSignupExceptionOptions()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_setup_exception_option_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Assigns one option id to one exception id for the current school and records
        // masterUserId as the last modifier.
        public void OnlineSignupExceptionSave(int requestExceptionId, int requestExceptionOptionId, int masterUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_setup_exception_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@request_exception_id", DbType.Int32, requestExceptionId);
                _db.AddInParameter(dbCommand, "@request_exception_option_id", DbType.Int32, requestExceptionOptionId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Lists the courses that can be recommended for a duration. The lead section id is
        // nullable and is bound as given, so a caller can make the call without choosing a
        // section.
        public IDataReader OnlineSignupRecommendCoursesList(int durationId, int? leadSectionId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_recommend_course_list"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@lead_section_id", DbType.Int32, leadSectionId);
                
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Loads the recommendations for one lead section and duration as seen by viewerId. The
        // DataSet keeps each result set the procedure returns as a separate table, in the same
        // order.
        public DataSet OnlineSignupTeacherRecommend(int durationId, int leadSectionId, int viewerId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_os_recommend_by_teacher_get "))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@duration_id", DbType.Int32, durationId);
                _db.AddInParameter(dbCommand, "@lead_section_id", DbType.Int32, leadSectionId);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerId);
                
                return _db.ExecuteDataSet(dbCommand); ;
            }
        }

        /// <summary>
        /// Stores a new display order for the featured items of one content type. The order travels
        /// in xml, so a whole reorder costs one round trip.
        /// </summary>
        public void SaveFeaturedContentSortOrder(int contentId, string xml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_sort_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@xml", DbType.String, xml);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Lists departments for a given level number and duration id through
        /// department_with_offered_course, returned as an open reader.
        /// </summary>
        public System.Data.IDataReader DepartmentWithOfferdCourse(int levelNum, int durationId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.department_with_offered_course"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                return _db.ExecuteReader(cmd);
            }
        }
    }
}
