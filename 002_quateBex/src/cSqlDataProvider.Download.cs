/*
 * Builds and runs stored-procedure commands for downloadable files, web links, their categories,
 * file types, sub-category ordering and news listings, as one part of the partial SQL Server data
 * provider. Every method follows the same pattern: take a command from the shared _db database
 * object, add this.SchoolId as the school id, add the caller's values, then execute. Each returns
 * a reader, a data set, a scalar string, or an id read from an output parameter. Readers stay open
 * for the caller to close, while data sets are fully loaded before return. Apart from _db and
 * SchoolId no state is shared, so the methods need no particular call order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Data;
using clEnum;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nSecurity;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex
{
	/// <summary>
	/// This is the SQL Server specific implementation of our data provider. 
	/// </summary>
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
        IDbDataProviderForGradingRubric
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

        #region Download
        // Lists download items for the portal view of one association and key, filtered by the
        // user, the public-only flag and the sub-category flag. numberItemsToShow is handed to the
        // procedure unchanged, so any limit is applied there.
        public IDataReader DownloadItemsViewPC(int pUserId, cEnum.AssociationEnum association, int pk, bool onlyShowPublic, int numberItemsToShow, bool bySubCategory)
        {
            // The using block disposes only the command. The reader returned from inside it stays
            // open and holds its connection until the caller closes it.
            using (DbCommand commandWrapper = _db.GetStoredProcCommand("dbo.vDownloadPC"))
            {
                // Every procedure in this file gets the provider's SchoolId, so results and
                // changes are limited to the current school without the caller passing it.
                _db.AddInParameter(commandWrapper, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(commandWrapper, "@user_id", DbType.Int32, pUserId);
                // The association enum is sent as an Int32 under @association_id, so the procedure
                // sees the enum member's underlying number.
                _db.AddInParameter(commandWrapper, "@association_id", DbType.Int32, association);
                _db.AddInParameter(commandWrapper, "@pk", DbType.Int32, pk);
                _db.AddInParameter(commandWrapper, "onlyShowPublic", DbType.Boolean, onlyShowPublic);
                _db.AddInParameter(commandWrapper, "@by_subcategory", DbType.Boolean, bySubCategory);
                _db.AddInParameter(commandWrapper, "num_items", DbType.Int32, numberItemsToShow);
                return _db.ExecuteReader(commandWrapper);
            }
        }

        // Inserts or updates one download item together with its group memberships. It returns the
        // id from @return_id, which is the item the procedure saved.
        public int DownloadItemSave(int loggedInUserId, IDownload downloadItem, string groupXml)
        {
            using (DbCommand comm = _db.GetStoredProcCommand("dbo.cm_download_new_save"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@id", DbType.Int32, downloadItem.DownloadID);
                // The group selection goes over as a typed XML parameter, so the string must be
                // well-formed XML for SQL Server to accept it.
                _db.AddInParameter(comm, "@select_groups_xml", DbType.Xml, groupXml);
                _db.AddInParameter(comm, "@description", DbType.String, downloadItem.Description);
                _db.AddInParameter(comm, "@filename", DbType.String, downloadItem.FileName);
                _db.AddInParameter(comm, "@long_description", DbType.String, downloadItem.LongDescription);
                _db.AddInParameter(comm, "@file_type_id", DbType.Int32, downloadItem.FileTypeID);
                _db.AddInParameter(comm, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // A friendly file name is only sent when it is non-empty. For null or an empty
                // string the parameter is left off entirely, and the procedure's own default for
                // @friendly_filename applies.
                if (!string.IsNullOrEmpty(downloadItem.FriendlyFileName))
                {
                    _db.AddInParameter(comm, "@friendly_filename", DbType.String, downloadItem.FriendlyFileName);
                }

                // The output parameter is sized 4 bytes to hold an Int32, and it must be declared
                // before ExecuteNonQuery so the procedure can fill it.
                _db.AddOutParameter(comm, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(comm);


                // The id is read only after execution has finished. Convert.ToInt32 cannot convert
                // a DBNull, so the procedure has to set @return_id.
                return Convert.ToInt32(_db.GetParameterValue(comm, "@return_id"));
            }
        }

        // Deletes one download item from a group, recording the editing user, and returns nothing
        // to the caller. The option and context values are passed through for the procedure to
        // interpret.
        public void DownloadItemDelete(int loggedInUserId, int groupID, int id, int option, int contextValue)
        {
            using (DbCommand comm = _db.GetStoredProcCommand("dbo.cm_download_delete"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(comm, "@edit_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(comm, "@id", DbType.Int32, id);
                _db.AddInParameter(comm, "@option", DbType.Int32, option);
                // contextValue goes through cNull.GetNull before being sent, unlike groupID and
                // id, which are sent as given.
                _db.AddInParameter(comm, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                _db.ExecuteNonQuery(comm);
            }
        }

        // Returns the management view of download items for one user, access level, group and
        // context. ExecuteDataSet reads every result set into memory, so the connection is free
        // when this method returns, unlike the reader-returning methods.
        public DataSet DownloadManageGet(int userId, int accessLevel, int groupID, int contextLabelID, int contextValue)
        {
            using (DbCommand comm = _db.GetStoredProcCommand("dbo.cm_download_view"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(comm, "@access_level", DbType.Int32, accessLevel);
                _db.AddInParameter(comm, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(comm, "@context_label_id", DbType.Int32, contextLabelID);
                _db.AddInParameter(comm, "@context_value", DbType.Int32, contextValue);

                return _db.ExecuteDataSet(comm);
            }
        }

        // Lists download categories for the logged-in user, with an optional name filter and
        // optional paging.
        public IDataReader DownloadCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (var comm = _db.GetStoredProcCommand("dbo.pm_get_downloads"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@user_id", DbType.Int32, loggedInUserId);

                // A null or empty search sends no @cat_name at all, leaving the procedure's
                // default, rather than matching on an empty string.
                if (!string.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(comm, "@cat_name", DbType.String, search);
                }

                // Paging values are added only when present. For example, rowsPerPage 20 with
                // pageNumber null sends @rows_per_page = 20 and no @page_number.
                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(comm, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }

                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(comm, "@page_number", DbType.Int32, pageNumber.Value);
                }
                return _db.ExecuteReader(comm);
            }
        }

        // Reads the details of one download category. The content id is supplied by the caller
        // here rather than fixed to the download module.
        public IDataReader DownloadCategoryDetailView(int groupId, int contentId)
        {
            using (var comm = _db.GetStoredProcCommand("dbo.cm_download_group_view"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(comm, "@content_id", DbType.Int32, contentId);

                return _db.ExecuteReader(comm);
            }
        }

        // Saves a download category and returns its id from @return_id. That id is either the one
        // the caller passed or the one the procedure assigned.
        public int DownloadCategorySave(int loggedInUserId, IDownloadCategory category)
        {
            using (DbCommand comm = _db.GetStoredProcCommand("dbo.cm_download_group_save"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);

                // @group_id is only sent for a positive id. For example, group_id 0 omits it and
                // the procedure falls back on its default, while group_id 17 sends 17.
                if (category.group_id > 0)
                {
                    _db.AddInParameter(comm, "@group_id", DbType.Int32, category.group_id);
                }
                // The category's group_name is stored as the procedure's short description.
                _db.AddInParameter(comm, "@short_desc", DbType.String, category.group_name);

                _db.AddInParameter(comm, "@preview_url", DbType.String, category.PreviewUrl);
                _db.AddInParameter(comm, "@long_desc", DbType.String, category.LongDescription);
                // Sort order is always sent as a database null, so this save never sets an
                // ordering from the category object.
                _db.AddInParameter(comm, "@sort_order", DbType.Int32, DBNull.Value);
                _db.AddInParameter(comm, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(comm, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(comm, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // IsPublic is sent as a 16-bit integer, whereas PublicGroupInd above is sent as a
                // Boolean.
                _db.AddInParameter(comm, "@is_public", DbType.Int16, category.IsPublic);
                // The security roles XML is sent as a plain string here, not as the typed XML
                // parameter used for group selections.
                _db.AddInParameter(comm, "@security_roles_xml", DbType.String, category.SecurityRolesXml);

                // The content id is fixed to the Download module value, which ties this category
                // to downloads rather than to whatever the caller chooses.
                _db.AddInParameter(comm, "@content_id", DbType.Int32, Convert.ToInt32(cEnum.ContentEnum.Download));

                _db.AddOutParameter(comm, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(comm);

                return Convert.ToInt32(_db.GetParameterValue(comm, "@return_id"));
            }
        }

        // Deletes a download category for the download module. Unlike DownloadItemDelete it
        // returns a reader, so the caller must read and close whatever the procedure returns.
        public IDataReader DownloadCategoryDelete(int loggedInUserId, int groupId)
        {
            using (DbCommand comm = _db.GetStoredProcCommand("dbo.pm_download_group_delete"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(comm, "@content_id", DbType.Int32, Convert.ToInt32(cEnum.ContentEnum.Download));
                _db.AddInParameter(comm, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(comm);
            }
        }

        // Looks up the friendly name stored for a file name within the current school.
        public String DownloadFriendlyNameGet(string filename)
        {
            using(var comm = _db.GetStoredProcCommand("dbo.cm_download_friendlyname_get"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@filename", DbType.String, filename);
                // The first column of the first row is turned into a string with Convert.ToString.
                // A DBNull value or a missing row becomes an empty string rather than null.
                return Convert.ToString(_db.ExecuteScalar(comm)); 
            }
        }
        #endregion

        #region FileTypes
        // Returns the list of file types for the caller to read and close.
        public IDataReader FileTypesGet()
        {
            // This is the only procedure here that gets no school id, so its list is the same for
            // every school.
            using (var comm = _db.GetStoredProcCommand("dbo.cm_filetype_view"))
            {
                return _db.ExecuteReader(comm);
            }
        }
        #endregion

        #region linkItems

        // Reads link categories for page content in the current school.
        public IDataReader LinkCategoryPageContentList(int userId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ffp_linkpagecontentgroup_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);

                return _db.ExecuteReader(command);
            }
        }

        // Reads link items for page content for a set of categories given as XML, within a start
        // and end date.
        public IDataReader LinkItemPageContentList(int pUserId, string categoryXml, DateTime sDate, DateTime eDate)
        {
            using (var command = _db.GetStoredProcCommand("dbo.ffp_linkcategorypagecontent_get"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                // The category ids travel as one typed XML value under @category_id, not as a
                // single integer.
                _db.AddInParameter(command, "@category_id", DbType.Xml, categoryXml);
                // Both dates pass through cNull.GetNull before being sent, while the category XML
                // is sent as given.
                _db.AddInParameter(command, "@sDate", DbType.DateTime, cNull.GetNull(sDate));
                _db.AddInParameter(command, "@eDate", DbType.DateTime, cNull.GetNull(eDate));

                return _db.ExecuteReader(command);
            }
        }

        // for the Portal
        public IDataReader LinkItemsViewPC(int pUserId, cEnum.AssociationEnum association, int pk, bool onlyShowPublic, int numberItemsToShow, bool bySubCategory, int serverLevel)
        {
            // Portal listing of link items. It is like DownloadItemsViewPC, but also sends a
            // server level and uses "@"-prefixed names for every parameter.
            using (DbCommand commandWrapper = _db.GetStoredProcCommand("dbo.vLinkPC"))
            {
                _db.AddInParameter(commandWrapper, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(commandWrapper, "@user_id", DbType.Int32, pUserId);
                _db.AddInParameter(commandWrapper, "@association_id", DbType.Int32, association);
                _db.AddInParameter(commandWrapper, "@pk", DbType.Int32, pk);
                _db.AddInParameter(commandWrapper, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
                _db.AddInParameter(commandWrapper, "@num_items", DbType.Int32, numberItemsToShow);
                _db.AddInParameter(commandWrapper, "@by_subcategory", DbType.Boolean, bySubCategory);
                // serverLevel is forwarded unchanged. LinkManageGet sends it too, so both link
                // views are filtered by the same value.
                _db.AddInParameter(commandWrapper, "@server_level", DbType.Int32, serverLevel);
                return _db.ExecuteReader(commandWrapper);
            }
        }

        // Saves one link item with its groups and photos. Unlike DownloadItemSave it returns
        // whatever result sets the procedure produces as a DataSet, rather than an id read from an
        // output parameter.
        public DataSet LinkItemSave(int loggedInUserId, ILink linkItem, string photoXml, string groupXml)
        {
            using (DbCommand comm = _db.GetStoredProcCommand("dbo.cm_link_new_save"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@id", DbType.Int32, linkItem.LinkID);
                _db.AddInParameter(comm, "@select_groups_xml", DbType.Xml, groupXml);
                _db.AddInParameter(comm, "@short_description", DbType.String, linkItem.ShortDescription);
                _db.AddInParameter(comm, "@url", DbType.String, linkItem.Url);
                _db.AddInParameter(comm, "@description", DbType.String, linkItem.Description);
                // The photo XML passes through cNull.GetNull before being sent as a typed XML
                // parameter, while the group XML above is sent as given.
                _db.AddInParameter(comm, "@photos_xml", DbType.Xml, cNull.GetNull(photoXml));
                _db.AddInParameter(comm, "@new_browser", DbType.Boolean, linkItem.NewBrowser);
                _db.AddInParameter(comm, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                // These four values tell whether the link points to a library resource, another
                // site or a page task, and which kind of link item it is. They are sent as Int32
                // whatever the target.
                _db.AddInParameter(comm, "@lib_resource_id", DbType.Int32, linkItem.LibraryResourceId);
                _db.AddInParameter(comm, "@link_to_site_id", DbType.Int32, linkItem.LinkToSiteId);
                _db.AddInParameter(comm, "@link_to_page_task_id", DbType.Int32, linkItem.LinkToPageTaskId);
                _db.AddInParameter(comm, "@link_item_type", DbType.Int32, linkItem.LinkItemType);

                return _db.ExecuteDataSet(comm);
            }
        }

        // Deletes one link item from a group. It also sends the need-approval flag, which the
        // download delete lacks, and returns a reader that the caller must read and close.
        public IDataReader LinkItemDelete(int loggedInUserId, int groupID, int id, bool needApproval, int option, int contextValue)
        {
            using (DbCommand comm = _db.GetStoredProcCommand("dbo.cm_link_delete"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@group_id", DbType.Int32, groupID);
                _db.AddInParameter(comm, "@edit_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(comm, "@id", DbType.Int32, id);
                _db.AddInParameter(comm, "@need_approval", DbType.Boolean, needApproval);
                _db.AddInParameter(comm, "@option", DbType.Int32, option);
                // As with downloads, the context value goes through cNull.GetNull while the ids
                // are sent as given.
                _db.AddInParameter(comm, "@context_value", DbType.Int32, cNull.GetNull(contextValue));
                return _db.ExecuteReader(comm);
            }
        }

        // Returns the management view of link items as a fully loaded DataSet. It adds the
        // show-live flag and server level to the parameters that DownloadManageGet uses.
        public DataSet LinkManageGet(int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, bool showLive, int serverLevel)
        {
            using (DbCommand comm = _db.GetStoredProcCommand("dbo.cm_link_view"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(comm, "@access_level", DbType.Int32, accessLevel);

                _db.AddInParameter(comm, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(comm, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(comm, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(comm, "@show_live", DbType.Boolean, showLive);
                _db.AddInParameter(comm, "@server_level", DbType.Int32, serverLevel);

                return _db.ExecuteDataSet(comm);
            }
        }

        // Reads the details of one link category. The category id is sent under @group_id, so
        // categories and groups share an id space in this procedure.
        public IDataReader LinkCategoryDetailView(int categoryId, int contentId)
        {
            using (var command = _db.GetStoredProcCommand("dbo.cm_link_group_view"))
            {
                _db.AddInParameter(command, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(command, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(command, "@content_id", DbType.Int32, contentId);

                return _db.ExecuteReader(command);
            }
        }

        // Lists link categories with the same optional filtering and paging rules as
        // DownloadCategoryList. Each of search, rowsPerPage and pageNumber is only sent when it is
        // set.
        public IDataReader LinkCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (var comm = _db.GetStoredProcCommand("dbo.pm_get_links"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@user_id", DbType.Int32, loggedInUserId);

                if (!string.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(comm, "@cat_name", DbType.String, search);
                }

                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(comm, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }

                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(comm, "@page_number", DbType.Int32, pageNumber.Value);
                }
                return _db.ExecuteReader(comm);
            }
        }
        // Saves a link category, including image size limits, and returns its id from @return_id.
        public int LinkCategorySave(int loggedInUserId, ILinkCategory category)
        {
            using (DbCommand comm = _db.GetStoredProcCommand("dbo.cm_link_group_save"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);

                // The existing id is sent as @id here, not @group_id as in the download category
                // save. It is still omitted when group_id is zero or negative.
                if (category.group_id > 0)
                {
                    _db.AddInParameter(comm, "@id", DbType.Int32, category.group_id);
                }
                _db.AddInParameter(comm, "@used_in", DbType.Int32, category.UsedIn);

                _db.AddInParameter(comm, "@description", DbType.String, category.group_name);
                // Preview URL and sort order are always sent as database nulls, and captions are
                // always off. The category object cannot change these three through this method.
                _db.AddInParameter(comm, "@preview_url", DbType.String, DBNull.Value);
                _db.AddInParameter(comm, "@sort_order", DbType.Int32, DBNull.Value);
                _db.AddInParameter(comm, "@allow_captions", DbType.Boolean, false);
                _db.AddInParameter(comm, "@include_thumb", DbType.Boolean, category.Thumb);
                _db.AddInParameter(comm, "@include_zoom", DbType.Boolean, category.Zoom);

                // Each size limit is added only when it has a value. For example,
                // StandardMaxHeight 600 with StandardMaxWidth null sends @std_max_height = 600 and
                // leaves the width to the procedure's default.
                if (category.StandardMaxHeight.HasValue)
                {
                    _db.AddInParameter(comm, "@std_max_height", DbType.Int32, category.StandardMaxHeight.Value);
                }
                if (category.StandardMaxWidth.HasValue)
                {
                    _db.AddInParameter(comm, "@std_max_width", DbType.Int32, category.StandardMaxWidth.Value);
                }
                if (category.ZoomMaxHeight.HasValue)
                {
                    _db.AddInParameter(comm, "@zoom_max_height", DbType.Int32, category.ZoomMaxHeight.Value);
                }
                if (category.ZoomMaxWidth.HasValue)
                {
                    _db.AddInParameter(comm, "@zoom_max_width", DbType.Int32, category.ZoomMaxWidth.Value);
                }
                if (category.ThumbMaxHeight.HasValue)
                {
                    _db.AddInParameter(comm, "@thumb_max_height", DbType.Int32, category.ThumbMaxHeight.Value);
                }
                if (category.ThumbMaxWidth.HasValue)
                {
                    _db.AddInParameter(comm, "@thumb_max_width", DbType.Int32, category.ThumbMaxWidth.Value);
                }

                // PublicGroupInd is nullable and read through .Value, so the category must have it
                // set before this call, or an InvalidOperationException is thrown before anything
                // is executed.
                _db.AddInParameter(comm, "@public_group_ind", DbType.Boolean, category.PublicGroupInd.Value);
                _db.AddInParameter(comm, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(comm, "@long_description", DbType.String, category.LongDescription);
                _db.AddInParameter(comm, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(comm, "@security_roles_xml", DbType.String, category.SecurityRolesXml);

                // The content id is fixed to the Link module value, matching LinkCategoryDelete
                // below.
                _db.AddInParameter(comm, "@content_id", DbType.Int32, Convert.ToInt32(cEnum.ContentEnum.Link));

                _db.AddOutParameter(comm, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(comm);

                // Convert.ToInt32 cannot convert a DBNull, so the procedure must always set
                // @return_id.
                return Convert.ToInt32(_db.GetParameterValue(comm, "@return_id"));
            }
        }

        // Deletes a link category for the link module and returns a reader that the caller must
        // read and close.
        public IDataReader LinkCategoryDelete(int loggedInUserId, int categoryId)
        {
            using (DbCommand comm = _db.GetStoredProcCommand("dbo.pm_link_group_delete"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(comm, "@content_id", DbType.Int32, Convert.ToInt32(cEnum.ContentEnum.Link));
                _db.AddInParameter(comm, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(comm);
            }
        }


        #endregion

        #region Content

        // Adds existing items, listed in XML, to a piece of content given by contentId, and
        // returns the procedure's result sets as a DataSet.
        public DataSet AddExistingDownloadItem(int contentId, string xml, int lastModifyUserId)
        {
            using (var comm = _db.GetStoredProcCommand("cm_add_existing"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@content_id", DbType.Int32, contentId);
                // The XML is sent as a plain string here rather than as a typed XML parameter.
                _db.AddInParameter(comm, "@index_xml", DbType.String, xml);
                _db.AddInParameter(comm, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                return _db.ExecuteDataSet(comm);
            }
        }


        #endregion

        // Saves how the sub-categories of one group and content are organised, using the XML sent
        // under @organize_info. It returns nothing.
        public void ContentSubCategoryInfoSave(int loggedInUserId, int groupId, int contentId, string subCatInfoXml, string orgInfoXml, int? contextLabelId, int? contextValue)
        {
            using (var comm = _db.GetStoredProcCommand("dbo.pm_content_subcategory_organize"))
            {
                _db.AddInParameter(comm, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(comm, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(comm, "@content_id", DbType.Int32, contentId);

                // The context label and context value are each sent only when they have a value.
                // Null leaves the procedure's own default in place.
                if (contextLabelId.HasValue)
                {
                    _db.AddInParameter(comm, "@context_label_id", DbType.Int32, contextLabelId);
                }

                if (contextValue.HasValue)
                {
                    _db.AddInParameter(comm, "@context_value", DbType.Int32, contextValue);
                }
                // subCatInfoXml is the XML sent as @organize_info, as a typed XML parameter, so it
                // must be well-formed.
                _db.AddInParameter(comm, "@organize_info", DbType.Xml, subCatInfoXml);
                _db.AddInParameter(comm, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(comm);
            }
        }

        // Lists news items for the page content viewer by delegating to NewsItemsListCommon with
        // the dbo.vNewsPC procedure. The start and end item positions select the slice of results
        // to return.
        public IDataReader NewsItemsPageContentViewerList(int pLoggedInUserId, int? pSectionId, cEnum.AssociationEnum pAssociation, string pIncludeGroups, bool? pShowAllUserGroups, string pGroupTypes, bool? pOnlyShowPublic, int? pYear, int pStartAtItem, int pEndAtItem, bool? pOnlyWithPhotos, DateTime? startDate, DateTime? endDate)
        {
            // The arguments are forwarded in order. Two of NewsItemsListCommon's parameters, the
            // one after the year and the one after the end item, get null because this viewer has
            // no value for them.
            return NewsItemsListCommon("dbo.vNewsPC", pLoggedInUserId, pSectionId, pAssociation, pIncludeGroups, pShowAllUserGroups, pGroupTypes, pOnlyShowPublic, pYear, null, pStartAtItem, pEndAtItem, null, pOnlyWithPhotos, startDate, endDate);
        }

        // Returns featured events for userId, optionally limited to a range of items. Each bound
        // is added only when it has a value, so callers may pass none, one or both. For example,
        // startAt 1 with endAt null sends only @start_at_item, and the procedure's own default
        // decides the other bound.
        public IDataReader EventsFeaturedGet(int userId, int? startAt, int? endAt)
        {
            using (DbCommand command = _db.GetStoredProcCommand("dbo.featured_events_get"))
            {
                this._db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
                this._db.AddInParameter(command, "@user_id", DbType.Int32, userId);
                if (startAt.HasValue)
                    this._db.AddInParameter(command, "@start_at_item", DbType.Int32, startAt);
                if (endAt.HasValue)
                    this._db.AddInParameter(command, "@end_at_item", DbType.Int32, endAt);

                return _db.ExecuteReader(command);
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
    }
}
