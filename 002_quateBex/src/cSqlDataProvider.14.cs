/*
 * Runs the school portal's stored procedures for form submissions, FAQ categories and items,
 * class-note messages and editable text blocks with photos, and hands the results back to the
 * caller. Every method builds a stored-procedure command on the shared _db database object and
 * always sends the provider's SchoolId as @school_id first, so each call is limited to the current
 * school. Reads return a live IDataReader, or a DataSet for TextItemSave. Saves run
 * ExecuteNonQuery and read the new or updated key back from an output parameter. Optional inputs
 * are left off the command when they have no value, rather than being sent as nulls.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nSecurity;
using clEnum.nAuthorization;
using clEnum.nCm;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using quateBex.nProvider;
using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nCalendar;
using clEnum.nSecurity;
using clEnum.nAthletics;
using clEnum.nUser;
using quateBex.nBusObjInterfaces.nAthletics;

namespace quateBex
{
    public partial class cSqlDataProvider : cSqlDataProviderBase,
        IDbDataProvider, IDbDataProviderForAthletics,
        IDbDataProviderForAuthorization, IDbDataProviderForCalendar, IDbDataProviderForAddress,
        IDbDataProviderForEducation, IDbDataProviderForEmergencyContact, IDbDataProviderForMedia,
        IDbDataProviderForOccupation, IDbDataProviderForPhone,
        IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor,
        IDbDataProviderForCM, IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll,
        IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles,
        IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch, IDbDataProviderForAssignment, IDbDataProviderForPortal,
        IDbDataProviderForPerformanceHistory, IDbDataProviderForMessagePodium, IDbDataProviderForMessage,
        IDbDataProviderForText, IDbDataProviderForNews, IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule,
        IDbDataProviderForAnnouncement, IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory,
        IDbDataProviderForAttendance, IDbDataProviderForLink,
        IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport,
        IDbDataProviderForDV,
        IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric,
        IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast, IDbDataProviderForOfficialNote,
        IDbDataProviderForWidget,IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication,
        IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType,
        IDbDataProviderForAffinity, IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin,
        IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile,IDbDataProviderForAssessment,IDbDataProviderForEnrollmentContract, IDbDataProviderForAward,
        IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard,
        IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess,
        IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting,IDbDataProviderForAdmProcessFile,
        IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool, IDbDataProviderForGoogleApi,
        IDbDataProviderForPersonnelTypes, IDbDataProviderForRegister, IDbDataProviderForDorm, IDbDataProviderForFinancials, IDbDataProviderForPaymentServices, IDbDataProviderForCustomFields, IDbDataProviderForLti,
        IDbDataProviderForConduct, IDbDataProviderForFilterableViews, IDbDataProviderForAdvisory, IDbDataProviderForConnectRE, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmProfileSettings,
        IDbDataProviderForSmartTuition, IDbDataProviderForSsatb
    {
	// Stores one submitted form for the current school as an XML string and returns the row id
	// that cm_form_data_save puts in @return_id. The output parameter can only be read after
	// ExecuteNonQuery has finished. Convert.ToInt32 throws if the procedure leaves @return_id as
	// DBNull, so a save that fails to set the id shows up here as an exception, not as 0.
	public int FormDataSavePC(int userId, int formId, string xmlData)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_form_data_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@form_id", DbType.Int32, formId);
                _db.AddInParameter(cmd, "@form_xml_data", DbType.String, xmlData);
                _db.AddInParameter(cmd, "@entered_user_id", DbType.Int32, userId);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }
	// Lists form categories for one user, with an optional name filter and paging. The filter is
	// sent only when search is non-empty, so both null and "" mean no filter. Paging values are
	// sent only when they have a value, so either one can be left to the procedure on its own. The
	// caller owns the returned reader and must close it to free its connection; disposing the
	// command at the end of the using block does not close the reader.
	public IDataReader FormContentCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pm_get_forms"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                if (!string.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }
                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }
	// Reads the FAQ items in one category, optionally narrowed to a single item through @list_id
	// and to public items only. categoryId is always sent as @group_id.
	public IDataReader FaqItemsViewPC(int categoryId, int? faqId, bool? onlyShowPublic, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vFaq"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                if (faqId.HasValue)
                {
                    _db.AddInParameter(cmd, "@list_id", DbType.Int32, faqId.Value);
                }
                if (onlyShowPublic.HasValue)
                {
                    _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Boolean, onlyShowPublic.Value);
                }
                // A viewer is sent only for a positive user id. A call with 0 or a negative id,
                // for example from a visitor who is not logged in, sends no @viewer_id at all.
                if (loggedInUserId > 0)
                {
                    _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, loggedInUserId);
                }
                return _db.ExecuteReader(cmd);

            }
        }
	// Has the same shape as FormContentCategoryList but runs pm_get_faqs. An empty search adds no
	// @cat_name, and missing paging values add no paging parameters. The caller must close the
	// returned reader.
	public IDataReader FaqCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pm_get_faqs"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                if (!string.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@cat_name", DbType.String, search);
                }
                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }
	// Loads one FAQ category by its group id. Only the school, the fixed content id 7 and
	// categoryId reach the procedure, so loggedInUserId plays no part in the result.
	public IDataReader FaqCategoryDetail(int loggedInUserId, int categoryId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_faq_group_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // FaqCategoryDetail, FaqCategorySave and FaqCategoryDelete all send the same
                // literal 7 as @content_id, so the three calls address the same kind of content.
                // If the value changes in one of them, change it in the other two.
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 7);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);                
                return _db.ExecuteReader(cmd);
            }
        }
	// Inserts or updates an FAQ category through cm_faq_group_save and returns the id that the
	// procedure writes to @return_id. categoryId picks the row to update, and the name goes in as
	// @description.
	public int FaqCategorySave(int loggedInUserId, int categoryId, nBusObjInterfaces.nContent.IFaqCategory category)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_faq_group_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@description", DbType.String, category.group_name);
                _db.AddInParameter(cmd, "@used_in", DbType.Int32, category.UsedIn);
                // No preview URL is ever stored from this method; the parameter is always DBNull.
                _db.AddInParameter(cmd, "@preview_url", DbType.String, DBNull.Value);
                // @public_group_ind is sent as a Boolean, while IsPublic below is sent as Int16.
                // The two flags reach the procedure with different types, so they must not be
                // swapped.
                _db.AddInParameter(cmd, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@is_public", DbType.Int16, category.IsPublic);
                // Role access for the category travels as one XML string built by the caller. This
                // method passes it through as it stands.
                _db.AddInParameter(cmd, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 7);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }
	// Deletes an FAQ category. @faq_xml is always sent as DBNull, so this call never passes a list
	// of items along with the delete. The user id is recorded as @last_modify_user_id.
	public void FaqCategoryDelete(int loggedInUserId, int categoryId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_faq_group_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@faq_xml", DbType.String, DBNull.Value);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 7);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }
	// Returns the FAQ management list for one group. dateFilter is passed through as an int, and
	// @sort_style is always 0, so callers cannot pick the sort style from here. The caller must
	// close the returned reader.
	public IDataReader FaqManageGet(int groupId, int dateFilter)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_faq_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@date_filter", DbType.Int32, dateFilter);
                _db.AddInParameter(cmd, "@sort_style", DbType.Int32, 0);
                return _db.ExecuteReader(cmd);
            }
        }
	// Saves one FAQ question and answer and returns the id from @return_id. faqItem.Id picks the
	// row; groupXml lists the categories the item belongs to and goes in as @select_groups_xml, so
	// one call can attach the item to several groups at once.
	public int FaqItemSave(int loggedInUserId, nBusObjInterfaces.nContent.IFaq faqItem, string groupXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_faq_new_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, faqItem.Id);
                _db.AddInParameter(cmd, "@select_groups_xml", DbType.String, groupXml);
                _db.AddInParameter(cmd, "@Q", DbType.String, faqItem.Question);
                _db.AddInParameter(cmd, "@A", DbType.String, faqItem.Answer);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }
	// Removes an FAQ item by id within a group. option is passed through as it stands and shapes
	// the delete inside cm_faq_delete. This call records the user as @edit_user_id, while the
	// other deletes here use @last_modify_user_id.
	public void FaqItemDelete(int loggedInUserId, int id, int groupId, int option)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_faq_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@option", DbType.Int32, option);
                _db.AddInParameter(cmd, "@edit_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }
	// Stores a new item order for one FAQ group. faqXml carries the items and their positions, and
	// the procedure applies them for groupId. This method does not read or check the order.
	public void SaveFaqSortOrder(int loggedInUserId, int groupId, string faqXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_faq_sort_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@faq_xml", DbType.String, faqXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }        	
	// Lists the photo tags defined for the current school. Only @school_id is sent, so
	// loggedInUserId does not change the result. The caller must close the reader.
	public IDataReader ContentTagGetList(int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ws_photo_tag_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }
        // Reads the subcategories under one category for a content kind. The ContentEnum value is
        // sent as an Int32. The context label and value are each added only when present, so a
        // call can give a label without a value or leave both out.
        public IDataReader GetSubCategories(int categoryId, cEnum.ContentEnum contentId, int? contextLabelId, int? contextValue)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_subcategory_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                if (contextLabelId.HasValue)
                {
                    _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelId.Value);
                }
                if (contextValue.HasValue)
                {
                    _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue.Value);
                }                
                return _db.ExecuteReader(cmd); 
            }
        }
	// Copies existing content into sections in one procedure call. Both payloads are typed
	// DbType.Xml, so malformed XML is rejected when the command runs, not here. No id is returned.
	public void ImportExistingContent(string sectionXml, string contentXml, int lastModifiedUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_group_content_copy_save "))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@section_xml", DbType.Xml, sectionXml);
                _db.AddInParameter(cmd, "@content_xml", DbType.Xml, contentXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifiedUserId);
                _db.ExecuteNonQuery(cmd);                
            }
        }
        // Lists class-note messages for a context. Unlike the other methods, the nullable
        // contextValue, numRows and year are passed straight to AddInParameter without a HasValue
        // check, so these parameters are always on the command even when they hold no value. The
        // caller must close the reader.
        public IDataReader MessagePodiumList(int loggedInUserId, int contextLabelId, int? contextValue, int messageType, int? numRows, int? year)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vClassNotes"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
                _db.AddInParameter(cmd, "@message_type", DbType.Int32, messageType);
                _db.AddInParameter(cmd, "@num_rows", DbType.Int32, numRows);
                _db.AddInParameter(cmd, "@year", DbType.Int32, year);
                return _db.ExecuteReader(cmd);
            }
        }
        // Reads one message by id for the current school. No user id is sent, so loggedInUserId
        // does not change what comes back.
        public IDataReader MessagePodiumDetail(int loggedInUserId, int messageId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_message_view_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, messageId);
                return _db.ExecuteReader(cmd);
            }
        }
	// Inserts or updates a class-note message and returns the id from @return_id. The author and
	// type are always sent.
	public int MessagePodiumSave(int loggedInUser, nBusObjInterfaces.nContent.IMessagePodium message)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_message_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd, "@message_type", DbType.Int32, message.Type);
                
                // A message id is sent only when it is positive. For example, Id = 0 leaves
                // @message_id off, so the procedure treats the call as a new message; Id = 42
                // updates message 42.
                if (message.Id > 0)
                {
                    _db.AddInParameter(cmd, "@message_id", DbType.Int32, message.Id);    
                }
                // The parent id follows the same rule: it is sent only when positive, which makes
                // the message a reply. A parent id of 0 leaves it a top-level message.
                if (message.ParentMessageId > 0)
                {
                    _db.AddInParameter(cmd, "@parent_message_id", DbType.Int32, message.ParentMessageId);
                }

                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, message.ContextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, message.ContextValue);
                // The text and insert date are passed through cNull.GetNull and not sent raw, so a
                // missing text or date goes through that helper before it reaches the procedure.
                _db.AddInParameter(cmd, "@message_text", DbType.String, cNull.GetNull((object)message.Text));
                _db.AddInParameter(cmd, "@insert_date", DbType.DateTime, cNull.GetNull(message.insert_date));
                // Each of the three flags is added only when true and is sent with DbType.Int32. A
                // false flag is never sent, so the procedure's handling of a missing parameter
                // decides the stored value, and an update cannot pass an explicit false through
                // this method.
                if (message.ApprovalInd) 
	                {
		                _db.AddInParameter(cmd, "@approval_ind", DbType.Int32, message.ApprovalInd);
	                }

                if (message.PublishInd) 
	                {
		                _db.AddInParameter(cmd, "@publish_ind", DbType.Int32, message.PublishInd);
	                }

                if (message.EmailInd) 
	                {
		                _db.AddInParameter(cmd, "@email_ind", DbType.Int32, message.EmailInd);
	                }
                // Photos attached to the message travel as one XML string, passed through
                // cNull.GetNull like the text.
                _db.AddInParameter(cmd, "@photos_xml", DbType.String, cNull.GetNull((object)message.PhotoXml));

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.String, loggedInUser);

                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }
	// Deletes a message by its Id. The context label and value are sent with it, so the procedure
	// gets the message's context along with its id. Only those three members of message are read.
	public void MessagePodiumDelete(int loggedInUser, nBusObjInterfaces.nContent.IMessagePodium message)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_message_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd, "@message_id", DbType.Int32, message.Id);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, message.ContextLabelId);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, message.ContextValue);                
                _db.ExecuteNonQuery(cmd);

            }
        }
        // Returns the sources of message recipients for a user in one school year. The year is
        // sent as its text label, not as a number.
        public IDataReader MessageRecipSource(int loggedInUserId, string schoolYearLabel)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.message_recip_source"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                
                return _db.ExecuteReader(cmd);
            }
        }
	// Reads one text item by id for a user. The public-only filter is added only when
	// onlyShowPublic has a value; a null leaves the parameter off the command. The caller must
	// close the reader.
	public IDataReader TextItemGet(int loggedInUserId, int textId, bool? onlyShowPublic) 
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.vText"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, textId);
                if (onlyShowPublic.HasValue)
                {
                    _db.AddInParameter(cmd, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
                }
                return _db.ExecuteReader(cmd);                 
            }
        }
	// Reads the text items of one category through the album category procedure, using contentID
	// to pick the kind of content. All four ids are always sent, so there is no optional filtering
	// here.
	public IDataReader GroupTextGet(int contentID, int categoryID, int contextLabelID, int contextValue)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_album_category_manage"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentID);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryID);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelID);
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, contextValue);
                return _db.ExecuteReader(cmd); 
            }
        }
	// Looks up the group id for a context label and a content-type string. The answer comes back
	// through the output parameter @group_id, not a result set, so the command runs with
	// ExecuteNonQuery and the value is read afterward. If the procedure leaves it as DBNull,
	// Convert.ToInt32 throws.
	public int TextGroupIDGet(int contextLabelID, string contentType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_get_context_group"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, contextLabelID);
                _db.AddInParameter(cmd, "@content_type", DbType.String, contentType);
                _db.AddOutParameter(cmd, "@group_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);  
                return Convert.ToInt32( _db.GetParameterValue(cmd, "@group_id"));
            }
        }
	// Reads the detail row of one editable text block for a user. Its photos are not included;
	// EditableTextPhotosGet reads them with the same id, so showing a block in full takes both
	// calls.
	public IDataReader EditableTextGet(int loggedInUserID, int editableTextId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_text_detail"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserID);
                _db.AddInParameter(cmd, "@id", DbType.Int32, editableTextId);
                return _db.ExecuteReader(cmd); 
            }
        }
	// Reads the photos linked to one editable text block. No user id is sent, so every caller gets
	// the same list.
	public IDataReader EditableTextPhotosGet(int editableTextId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_text_photo_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@editable_text_id", DbType.Int32, editableTextId);
                return _db.ExecuteReader(cmd); 
            }
        }
	// Saves an editable text block and its photos. It returns the procedure's result sets as a
	// DataSet, not an id. ExecuteDataSet loads every row before returning, so unlike the reader
	// methods there is nothing left open for the caller to close.
	public DataSet TextItemSave(int loggedInUserId, nBusObjInterfaces.nContent.IText textItem, string photoXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_text_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // The block's key comes from textItem.AlbumID and is sent as @id.
                _db.AddInParameter(cmd, "@id", DbType.Int32, textItem.AlbumID);
                _db.AddInParameter(cmd, "@description", DbType.String, textItem.Description);
                _db.AddInParameter(cmd, "@long_text", DbType.String, textItem.LongText);
                // The context, sort order and photo XML are passed through cNull.GetNull, so unset
                // values go through that helper before the save; description, long text and the
                // user id are sent as they stand.
                _db.AddInParameter(cmd, "@photos_xml", DbType.String, cNull.GetNull((object)photoXml));
                _db.AddInParameter(cmd, "@context_label_id", DbType.Int32, cNull.GetNull(textItem.ContextLabelID));
                _db.AddInParameter(cmd, "@context_value", DbType.Int32, cNull.GetNull(textItem.ContextValue));
                _db.AddInParameter(cmd, "@sort_order", DbType.Int32, cNull.GetNull(textItem.SortOrder));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteDataSet(cmd);
            }
        }        
    }
}
