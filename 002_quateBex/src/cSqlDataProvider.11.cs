/*
 * Wraps the school platform's stored procedures for link items, link categories, subcategory
 * organisation and news listings, one public method per procedure. Each method builds a
 * stored-procedure command on the shared _db database object, binds @school_id from the inherited
 * SchoolId so every call is scoped to the current school, adds the caller's values, and runs the
 * command. Results come back as an IDataReader or DataSet, as an output id, or not at all.
 * Optional inputs are only bound when they hold a value, so omitted ones are left to the
 * procedure. The four news list methods differ only in procedure name and arguments, and all
 * funnel into the private NewsItemsListCommon, which holds the shared binding rules.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex {
    public partial class cSqlDataProvider : cSqlDataProviderBase,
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
        IDbDataProviderForAssessment,
        IDbDataProviderForEnrollmentContract,
        IDbDataProviderForAward,
        IDbDataProviderForAdmissionsTest,
        IDbDataProviderForScheduleMaker,
        IDbDataProviderForDuplicateUsers,
        IDbDataProviderForLogging,
        IDbDataProviderForBulletinBoard,
        IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist,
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
        IDbDataProviderForTransferSchool,
        IDbDataProviderForGoogleApi,
        IDbDataProviderForPersonnelTypes,
        IDbDataProviderForRegister,
        IDbDataProviderForDorm,
        IDbDataProviderForFinancials,
        IDbDataProviderForPaymentServices,
        IDbDataProviderForCustomFields,
        IDbDataProviderForLti,
        IDbDataProviderForConduct,
        IDbDataProviderForFilterableViews,
        IDbDataProviderForAdvisory,
        IDbDataProviderForConnectRE,
        IDbDataProviderForBackgroundJobs,
        IDbDataProviderForAdmProfileSettings,
        IDbDataProviderForSmartTuition,
        IDbDataProviderForSsatb {

        #region LinkContents

        // Runs ffp_linkcategorypagecontent_get for the categories named in categoryXml, bound as
        // an XML parameter, between sDate and eDate. Both dates are passed through cNull.GetNull
        // before binding. The caller owns the returned reader and must dispose it; the using block
        // only disposes the command, not the reader.
        public IDataReader LinkItemPageContentList(int pUserId, string categoryXml, DateTime sDate, DateTime eDate) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ffp_linkcategorypagecontent_get")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Xml, categoryXml);
                _db.AddInParameter(cmd, "@sDate", DbType.DateTime, cNull.GetNull(sDate));
                _db.AddInParameter(cmd, "@eDate", DbType.DateTime, cNull.GetNull(eDate));

                return _db.ExecuteReader(cmd);
            }
        }

        // Runs vLinkPC to list link items for a page. The association enum is bound as its Int32
        // value, and pk identifies the record of that association. numberItemsToShow caps the list
        // and bySubCategory switches grouping, both passed straight through. Every parameter is
        // always bound, so the procedure receives the full set on each call.
        public IDataReader LinkItemsViewPC(int pUserId, cEnum.AssociationEnum association, int pk, bool onlyShowPublic, int numberItemsToShow, bool bySubCategory, int serverLevel) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vLinkPC")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, pUserId);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, association);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
                _db.AddInParameter(cmd, "@num_items", DbType.Int32, numberItemsToShow);
                _db.AddInParameter(cmd, "@by_subcategory", DbType.Boolean, bySubCategory);
                _db.AddInParameter(cmd, "@server_level", DbType.Int32, serverLevel);

                return _db.ExecuteReader(cmd);
            }
        }

        // Inserts or updates a link item through cm_link_new_save, taking the id, text fields and
        // link targets from linkItem. Group selections and photos arrive as XML strings. Only
        // photoXml goes through cNull.GetNull; groupXml is bound as given. ExecuteDataSet loads
        // every result set the procedure returns into the DataSet's tables, so the caller reads
        // the outcome from those tables rather than from an output parameter.
        public DataSet LinkItemSave(int loggedInUserId, ILink linkItem, string photoXml, string groupXml) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_link_new_save")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, linkItem.LinkID);
                _db.AddInParameter(cmd, "@select_groups_xml", DbType.Xml, groupXml);
                _db.AddInParameter(cmd, "@short_description", DbType.String, linkItem.ShortDescription);
                _db.AddInParameter(cmd, "@url", DbType.String, linkItem.Url);
                _db.AddInParameter(cmd, "@description", DbType.String, linkItem.Description);
                _db.AddInParameter(cmd, "@photos_xml", DbType.Xml, cNull.GetNull(photoXml));
                _db.AddInParameter(cmd, "@new_browser", DbType.Boolean, linkItem.NewBrowser);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@lib_resource_id", DbType.Int32, linkItem.LibraryResourceId);
                _db.AddInParameter(cmd, "@link_to_site_id", DbType.Int32, linkItem.LinkToSiteId);
                _db.AddInParameter(cmd, "@link_to_page_task_id", DbType.Int32, linkItem.LinkToPageTaskId);
                _db.AddInParameter(cmd, "@link_item_type", DbType.Int32, linkItem.LinkItemType);

                return _db.ExecuteDataSet(cmd);
            }
        }

        // Runs cm_link_delete for link item id within category groupID, recording loggedInUserId
        // as the editing user. needApproval and option are passed straight through to the
        // procedure. contextValue alone goes through cNull.GetNull before binding. The reader is
        // returned for the caller to consume and dispose.
        public IDataReader LinkItemDelete(int loggedInUserId, int groupID, int id, bool needApproval, int option, int contextValue) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_link_delete")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(cmd, "@edit_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(cmd, "@need_approval", DbType.Boolean, needApproval);
                _db.AddInParameter(cmd, "@option", DbType.Int32, option);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, cNull.GetNull(contextValue));

                return _db.ExecuteReader(cmd);
            }
        }

        // Loads the link management view from cm_link_view as a DataSet. It is scoped by the
        // user's access level, the group and a context label/value pair. showLive and serverLevel
        // are passed unchanged. All eight parameters are always bound; nothing here is optional.
        public DataSet LinkManageGet(int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, bool showLive, int serverLevel) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_link_view")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@access_level", DbType.Int32, accessLevel);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(cmd, "@show_live", DbType.Boolean, showLive);
                _db.AddInParameter(cmd, "@server_level", DbType.Int32, serverLevel);
                return _db.ExecuteDataSet(cmd);
            }
        }

        // Reads one link category through cm_link_group_view. categoryId is bound as @group_id,
        // and contentId as @content_id.
        public IDataReader LinkCategoryDetailView(int categoryId, int contentId) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_link_group_view")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Lists the link categories visible to loggedInUserId, with an optional name filter and
        // paging. A null or empty search string omits @cat_name altogether, so an empty string is
        // treated like no filter rather than a match on blank names.
        public IDataReader LinkCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pm_get_links")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                if (!String.IsNullOrEmpty(search)) {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }
                // Paging values are bound only when supplied. For example, rowsPerPage 20 with a
                // null pageNumber sends @rows_per_page = 20 and no @page_number, leaving that one
                // to the procedure.
                if (rowsPerPage.HasValue) {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber.HasValue) {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }

        // Saves a link category through cm_link_group_save and returns the id the procedure writes
        // to @return_id. One method serves both insert and update: the existing id is sent only
        // when present.
        public int LinkCategorySave(int loggedInUserId, ILinkCategory category) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_link_group_save")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // @id is bound only for a positive group_id. A category with group_id 0 therefore
                // reaches the procedure without @id, while group_id 15 sends @id = 15.
                if (category.group_id > 0) {
                    _db.AddInParameter(cmd, "@id", DbType.Int32, category.group_id);
                }
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(cmd, "@description", DbType.String, category.group_name);
                // Preview URL, sort order and captions are not taken from the category. They are
                // always sent as null, null and false.
                _db.AddInParameter(cmd, "@preview_url", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, DBNull.Value);
                _db.AddInParameter(cmd, "@allow_captions", DbType.Boolean, false);
                _db.AddInParameter(cmd, "@include_thumb", DbType.Boolean, category.Thumb);
                _db.AddInParameter(cmd, "@include_zoom", DbType.Boolean, category.Zoom);

                // Each of the six image size limits is bound only when it has a value. A category
                // with StandardMaxHeight 300 and no StandardMaxWidth sends @std_max_height = 300
                // and omits @std_max_width.
                if (category.StandardMaxHeight != null)
                _db.AddInParameter(cmd, "@std_max_height", DbType.Int32, category.StandardMaxHeight.Value);
                if (category.StandardMaxWidth != null)
                    _db.AddInParameter(cmd, "@std_max_width", DbType.Int32, category.StandardMaxWidth.Value);
                if (category.ZoomMaxHeight != null)
                    _db.AddInParameter(cmd, "@zoom_max_height", DbType.Int32, category.ZoomMaxHeight.Value);
                if (category.ZoomMaxWidth != null)
                    _db.AddInParameter(cmd, "@zoom_max_width", DbType.Int32, category.ZoomMaxWidth.Value);
                if (category.ThumbMaxHeight != null)
                    _db.AddInParameter(cmd, "@thumb_max_height", DbType.Int32, category.ThumbMaxHeight.Value);
                if (category.ThumbMaxWidth != null)
                    _db.AddInParameter(cmd, "@thumb_max_width", DbType.Int32, category.ThumbMaxWidth.Value);

                // Precondition: PublicGroupInd must hold a value. Unlike the size limits, it is
                // read through .Value without a null check, and .Value on an empty Nullable throws
                // InvalidOperationException.
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, category.PublicGroupInd.Value);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@long_description", DbType.String, category.LongDescription);
                _db.AddInParameter(cmd, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(cmd, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                // The content id is fixed at 2 here; LinkCategoryDelete passes the same value.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 2);
                // The output parameter is declared with size 4, the byte width of an Int32. It has
                // to be added before ExecuteNonQuery so the procedure can fill it.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                // The value can only be read after ExecuteNonQuery has run. If the procedure
                // leaves @return_id unset, the value is DBNull and Convert.ToInt32 throws
                // InvalidCastException.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        // Deletes link category categoryId through pm_link_group_delete. It uses the same fixed
        // content id of 2 as LinkCategorySave and records loggedInUserId as the last modifier. The
        // procedure's rows come back as a reader for the caller to dispose.
        public IDataReader LinkCategoryDelete(int loggedInUserId, int categoryId) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pm_link_group_delete")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 2);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Runs cm_add_existing with the caller's contentId and the item list in xml. The procedure
        // name carries no dbo schema prefix, unlike the other calls here. The XML is bound as a
        // String parameter, not as DbType.Xml, and the results come back as a DataSet.
        public DataSet AddExistingDownloadItem(int contentId, string xml, int lastModifyUserId) {
            using (DbCommand cmd = _db.GetStoredProcCommand("cm_add_existing")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@index_xml", DbType.String, xml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                return _db.ExecuteDataSet(cmd);
            }
        }


        // Saves the subcategory organisation for group groupId and content type contentId through
        // pm_content_subcategory_organize. The layout comes from subCatInfoXml, bound as
        // @organize_info. Nothing is returned, so any outcome has to be seen through the database
        // or an exception.
        public void ContentSubCategoryInfoSave(int loggedInUserId, int groupId, int contentId, string subCatInfoXml, string orgInfoXml, int? contextLabelId, int? contextValue) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pm_content_subcategory_organize")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                // The context label and value are optional and bound independently. Passing only
                // contextValue sends @context_value and omits @context_label_id.
                if (contextLabelId.HasValue) {
                    _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelId);
                }
                if (contextValue.HasValue) {
                    _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
                }
                _db.AddInParameter(cmd, "@organize_info", DbType.Xml, subCatInfoXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion LinkContents

        #region NewsContents

        // Lists news for page-content viewers through vNewsPC with no month filter. It forwards to
        // NewsItemsListCommon with a null month and a null search string.
        public IDataReader NewsItemsPageContentViewerList(int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation, string pIncludeGroups, Boolean? pShowAllUserGroups, string pGroupTypes, Boolean? pOnlyShowPublic, int? pYear, int pStartAtItem, int pEndAtItem, Boolean? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate) {
            return NewsItemsListCommon("dbo.vNewsPC", pLoggedInUserId, pSectionId, pAssociation, pIncludeGroups, pShowAllUserGroups, pGroupTypes, pOnlyShowPublic, pYear, null, pStartAtItem, pEndAtItem, null, pOnlyWithPhotos, startDate, endDate);
        }
        // Overload of the page-content list that adds pMonth. A value such as 3 is bound as
        // @month; null leaves it out, which makes this behave like the overload above.
        public IDataReader NewsItemsPageContentViewerList(int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation, string pIncludeGroups, Boolean? pShowAllUserGroups, string pGroupTypes, Boolean? pOnlyShowPublic, int? pYear, int? pMonth, int pStartAtItem, int pEndAtItem, Boolean? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate) {
            return NewsItemsListCommon("dbo.vNewsPC", pLoggedInUserId, pSectionId, pAssociation, pIncludeGroups, pShowAllUserGroups, pGroupTypes, pOnlyShowPublic, pYear, pMonth, pStartAtItem, pEndAtItem, null, pOnlyWithPhotos, startDate, endDate);
        }
        // Searches news for page-content viewers through vNewsPCSearch. pSearchString is passed on
        // and becomes @search only when it is non-empty; no month is ever sent.
        public IDataReader NewsItemsPageContentViewerListSearch(int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation, string pIncludeGroups, Boolean? pShowAllUserGroups, string pGroupTypes, Boolean? pOnlyShowPublic, int? pYear, string pSearchString, int pStartAtItem, int pEndAtItem, Boolean? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate) {
            return NewsItemsListCommon("dbo.vNewsPCSearch", pLoggedInUserId, pSectionId, pAssociation, pIncludeGroups, pShowAllUserGroups, pGroupTypes, pOnlyShowPublic, pYear, null, pStartAtItem, pEndAtItem, pSearchString, pOnlyWithPhotos, startDate, endDate);
        }

        // Lists news through vNews rather than vNewsPC. It takes the same arguments as the first
        // page-content overload, with no month and no search.
        public IDataReader NewsItemsViewerList(int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation, string pIncludeGroups, Boolean? pShowAllUserGroups, string pGroupTypes, Boolean? pOnlyShowPublic, int? pYear, int pStartAtItem, int pEndAtItem, Boolean? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate) {
            return NewsItemsListCommon("dbo.vNews", pLoggedInUserId, pSectionId, pAssociation, pIncludeGroups, pShowAllUserGroups, pGroupTypes, pOnlyShowPublic, pYear, null, pStartAtItem, pEndAtItem, null, pOnlyWithPhotos, startDate, endDate);
        }

        // Binds the shared news list parameters onto pSpName and returns the reader. School, user,
        // association and the item range are always sent. Every other filter is sent only when it
        // carries a meaningful value, and otherwise left to the procedure.
        private IDataReader NewsItemsListCommon(string pSpName, int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation, string pIncludeGroups, Boolean? pShowAllUserGroups, string pGroupTypes, Boolean? pOnlyShowPublic, int? pYear, int? pMonth, int pStartAtItem, int pEndAtItem, string pSearchString, Boolean? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate) {
            using (DbCommand cmd = _db.GetStoredProcCommand(pSpName)) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, pLoggedInUserId);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, pAssociation);
                // A section id of 0 or less counts as absent. With pSectionId 0, no @pk is sent;
                // with 12, @pk = 12.
                if (pSectionId.HasValue && pSectionId.Value > 0) {
                    _db.AddInParameter(cmd, "@pk", DbType.Int32, pSectionId);
                }
                // Empty strings count as absent for the group lists, just like null.
                if (!string.IsNullOrEmpty(pIncludeGroups)) {
                    _db.AddInParameter(cmd, "@include_groups", DbType.String, pIncludeGroups);
                }
                if (pShowAllUserGroups.HasValue) {
                    _db.AddInParameter(cmd, "@all_users_groups", DbType.Boolean, pShowAllUserGroups);
                }
                if (!string.IsNullOrEmpty(pGroupTypes)) {
                    _db.AddInParameter(cmd, "@group_types", DbType.String, pGroupTypes);
                }
                if (pOnlyShowPublic.HasValue) {
                    _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Boolean, pOnlyShowPublic);
                }
                if (pYear.HasValue) {
                    _db.AddInParameter(cmd, "@year", DbType.Int32, pYear);
                }
                if (pMonth.HasValue) {
                    _db.AddInParameter(cmd, "@month", DbType.Int32, pMonth);
                }
                if (!string.IsNullOrEmpty(pSearchString)) {
                    _db.AddInParameter(cmd, "@search", DbType.String, pSearchString);
                }
                // The item range is always bound. pStartAtItem 1 with pEndAtItem 10 asks for items
                // 1 through 10 of the procedure's ordering.
                _db.AddInParameter(cmd, "@start_at_item", DbType.Int32, pStartAtItem);
                _db.AddInParameter(cmd, "@end_at_item", DbType.Int32, pEndAtItem);
                if (pOnlyWithPhotos.HasValue) {
                    _db.AddInParameter(cmd, "@only_with_photos", DbType.Boolean, pOnlyWithPhotos);
                }
                // The end date is bound only inside the start-date check. A call with only endDate
                // set therefore sends neither date, and a call with only startDate sends
                // @start_date alone.
                if (startDate.HasValue) {
                    _db.AddInParameter(cmd, "@start_date", DbType.DateTime, (DateTime) startDate);
                    if (endDate.HasValue) {
                        _db.AddInParameter(cmd, "@end_date", DbType.DateTime, (DateTime) endDate);
                    }
                }
                return _db.ExecuteReader(cmd);
            }
        }

        // Fetches the school's news preset views from app_news_preset_view. Only @school_id is
        // bound, so the result depends on the school alone.
        public IDataReader NewsPresetViewsGet(int pLoggedInUserId) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_news_preset_view")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Fetches featured news for loggedInUserId from featured_news_get. Either end of the item
        // range may be null, and a null end is simply not bound. For example, startAt 1 with endAt
        // null sends only @start_at_item = 1.
        public IDataReader NewsFeaturedGet(int loggedInUserId, int? startAt, int? endAt) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_news_get")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                if (startAt != null) {
                    _db.AddInParameter(cmd, "@start_at_item", DbType.Int32, startAt);
                }
                if (endAt != null) {
                    _db.AddInParameter(cmd, "@end_at_item", DbType.Int32, endAt);
                }
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Lists the news categories available to loggedInUserId through ddlb_content_news_groups,
        // bound by school and user only.
        public IDataReader ContentNewsGroupsGet(int loggedInUserId) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_content_news_groups")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Reads the news categories of loggedInUserId through cm_user_news_groups_get, with the
        // same school and user binding as ContentNewsGroupsGet but through a different procedure.
        public IDataReader NewsCategoriesViewGet(int loggedInUserId) {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_user_news_groups_get")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion NewsContents
    }

}
