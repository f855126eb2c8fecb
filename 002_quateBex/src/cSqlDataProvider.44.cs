/*
 * Maps data-access calls for card payments, gifts, resource board containers, authenticated links,
 * courses and emergency bulletins onto SQL Server stored procedures. Every method follows the same
 * pattern: it builds a stored-procedure command from the shared _db object, binds named
 * parameters, and then either executes it and returns a row count or output value, or returns an
 * open data reader. Nearly every call adds the SchoolId value this class can read, so the caller
 * never passes the school. Nullable or optional arguments go through the cNull helpers, and lists
 * are sent as XML parameters. No method keeps state between calls, so the methods can be called in
 * any order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;

using quateBex.nProvider;
using quateBex.nBusObjInterfaces;

using quateBex.nBusObjInterfaces.nCCProcessing;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;

using quateBex.nDalInterfaces;

namespace quateBex
{
    /// <summary>
    /// Specifies data operations related to an SQL server.
    /// </summary>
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
        IDbDataProviderForSsatb
    {
        #region IDbDataProviderForCCProcessing Members

        //-----------------------------------------------------------------------------------------------------
        // IDbDataProviderForCCProcessing
        //-------------------------------

        public int SecurePaymentoMTransactionResponseUpdate(int loggedInUser, ISecurePaymentTransactionResponse tr)
		{
			// Records the result of a secure card payment by binding the transaction response
			// fields to dbo.ps_secureresponse_update. Each write is tied to the provider's
			// SchoolId and to the acting user, and the method returns whatever row count the
			// server reports.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.ps_secureresponse_update"))
			{
				// SchoolId is added to nearly every procedure call in this class, so each read and
				// write is limited to the current school rather than taking the school from the
				// caller.
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@app_id", DbType.Int32, tr.AppId);
				_db.AddInParameter(command, "@trans_pk", DbType.Int32, tr.TransPk);
				_db.AddInParameter(command, "@trans_id", DbType.String, tr.TransId);
				_db.AddInParameter(command, "@payment_amount", DbType.Decimal, tr.Amount);
				_db.AddInParameter(command, "@ps_recurring_payment_id", DbType.Int32, tr.PsRecurringPaymentId);
				_db.AddInParameter(command, "@creditCardHolder", DbType.String, tr.CreditCardHolder);
				_db.AddInParameter(command, "@creditCardLast4", DbType.String, tr.CreditCardLast4);
				// CardIdentifier is sent as a Guid token. Apart from it, the card is described
				// only by holder name, last four digits, expiry and IIN.
				_db.AddInParameter(command, "@creditCardToken", DbType.Guid, tr.CardIdentifier);
				_db.AddInParameter(command, "@creditCardExpiry", DbType.String, tr.CreditCardExpiry);
				_db.AddInParameter(command, "@creditCardIIN", DbType.Int32, tr.CreditCardIIN);
				_db.AddInParameter(command, "@IINCode", DbType.String, tr.IINCode);
				// The acting user comes from the loggedInUser argument, not from the response
				// object, so the caller decides whom the transaction is attributed to.
				_db.AddInParameter(command, "@trans_user_id", DbType.Int32, loggedInUser);
				_db.AddInParameter(command, "@BillingAddress", DbType.String, tr.BillingAddress);
				_db.AddInParameter(command, "@BillingCity", DbType.String, tr.BillingCity);
				_db.AddInParameter(command, "@BillingState", DbType.String, tr.BillingState);
				_db.AddInParameter(command, "@BillingPostCode", DbType.String, tr.BillingPostCode);
				_db.AddInParameter(command, "@BillingCountry", DbType.String, tr.BillingCountry);
				_db.AddInParameter(command, "@BillingPhone", DbType.String, tr.BillingPhone);
				_db.AddInParameter(command, "@BillingEmail", DbType.String, tr.BillingEmail);
				// The cart number is a Guid that links this response to a cart. Parameters bind by
				// name, so their order here need not match the order in the procedure's
				// declaration.
				_db.AddInParameter(command, "@cart_number", DbType.Guid, tr.CartNumber);
				
				// ExecuteNonQuery yields the rows affected as reported by SQL Server. If the
				// procedure suppresses row counts, the result is -1, so a non-positive value alone
				// does not show whether the update took effect.
				return _db.ExecuteNonQuery(command);
			}
		}

        /// <summary>
        /// Write the transaction response to the DB
        /// 
        /// IDbDataProviderForCCProcessing
        /// </summary>
        /// <param name="loggedInUser"></param>
        /// <param name="tr"></param>
        /// <returns>The rows updated</returns>
        public int SecurePaymentoBTransactionResponseUpdate(int loggedInUser, ISecurePaymentTransactionResponse tr)
        {
			// Saves a payment response to a different procedure with a smaller, differently named
			// set of parameters. The app id, recurring payment id, card token, IIN code, billing
			// phone and email, and cart number are not sent here.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.ps_secure_online_form_payment_save"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@trans_pk", DbType.Int32, tr.TransPk);
				_db.AddInParameter(command, "@trans_id", DbType.String, tr.TransId);
				_db.AddInParameter(command, "@payment_amount", DbType.Decimal, tr.Amount);
				_db.AddInParameter(command, "@cc_name_on_card", DbType.String, tr.CreditCardHolder);
				_db.AddInParameter(command, "@cc_last_4", DbType.String, tr.CreditCardLast4);
				_db.AddInParameter(command, "@creditCardExpiry", DbType.String, tr.CreditCardExpiry);
				_db.AddInParameter(command, "@cc_payment_type_id", DbType.Int32, tr.CreditCardIIN);
				// As in the other payment update, the acting user is the loggedInUser argument
				// rather than a field of the response.
				_db.AddInParameter(command, "@trans_user_id", DbType.Int32, loggedInUser);
				_db.AddInParameter(command, "@cc_billing_address", DbType.String, tr.BillingAddress);
				_db.AddInParameter(command, "@cc_billing_city", DbType.String, tr.BillingCity);
				_db.AddInParameter(command, "@cc_billing_state", DbType.String, tr.BillingState);
				_db.AddInParameter(command, "@cc_billing_zip", DbType.String, tr.BillingPostCode);
				_db.AddInParameter(command, "@cc_billing_country", DbType.String, tr.BillingCountry);

				// Returns the server's affected-row count, with the same -1 caveat as the other
				// payment update when row counts are suppressed.
				return _db.ExecuteNonQuery(command);
			}
		}

        /// <summary>
        /// IDbDataProviderForGift
        /// </summary>
        /// <param name="transPK"></param>
        /// <returns></returns>
        public IDataReader GetSingleGift(int transPK)
	    {
	        // Looks up one gift by its transaction key within the current school and hands the
	        // open reader back to the caller.
	        using (DbCommand command = _db.GetStoredProcCommand("dbo.gv_gift_get"))
	        {
	            _db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
	            _db.AddInParameter(command, "@trans_pk", DbType.Int32, transPK);

	            // Enterprise Library's ExecuteReader opens the connection and ties its lifetime to
	            // the returned reader. Disposing the command at the end of this using block
	            // therefore leaves the reader usable, and the caller must close or dispose it to
	            // release the connection. The same rule holds for every reader-returning method in
	            // this class.
	            return _db.ExecuteReader(command);
	        }
	    }

        #endregion

        #region IDbDataProviderForContainer Members

        /// <summary>
        /// IDbDataProviderForContainer
        /// </summary>
        /// <param name="personaId"></param>
        /// <param name="dateMask"></param>
        /// <param name="levelXml"></param>
        /// <returns></returns>
        public IDataReader ResourceBoardContainersGet(int personaId, int dateMask, string levelXml)
		{
			// Fetches resource board containers for a persona, filtered by a date mask and an
			// optional XML list of levels.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.resource_board_containers_get"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@persona_id", DbType.Int32, personaId);
				_db.AddInParameter(command, "@date_mask", DbType.Int32, dateMask);
				// levelXml is the only argument here routed through cNull.GetNull before binding,
				// which decides how a missing level list reaches the procedure. The persona id and
				// date mask are sent unchanged.
				_db.AddInParameter(command, "@level_xml", DbType.Xml, cNull.GetNull(levelXml));

				return _db.ExecuteReader(command);
			}
		}

		// Writes a resource board container through dbo.resource_board_container_save and returns
		// the id the procedure writes to @return_id, so the caller learns the id of the row it
		// saved.
		public int ResourceBoardContainerSave(int resourceBoardContainerId, string shortDescription, string LongDescription, string personaLevelXml, bool hasPhoto, string photoStamp, string photoExtension, int layoutId, string layoutXML, int lastModifyUserId, int containerType, int contentItemId, int contentGroupId)
		{
			using (DbCommand command = _db.GetStoredProcCommand("dbo.resource_board_container_save"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@rbc_id", DbType.Int32, resourceBoardContainerId);
				_db.AddInParameter(command, "@short_description", DbType.String, shortDescription);
				_db.AddInParameter(command, "@long_description", DbType.String, LongDescription);
				_db.AddInParameter(command, "@layout_id", DbType.Int32, layoutId);
				// Layout XML and persona level XML are both bound raw as Xml, unlike the level
				// list in the read methods. The caller must supply XML that SQL Server can parse,
				// or the call fails at the server.
				_db.AddInParameter(command, "@layout_xml", DbType.Xml, layoutXML);
				_db.AddInParameter(command, "@persona_level_xml", DbType.Xml, personaLevelXml);
				_db.AddInParameter(command, "@has_photo", DbType.Boolean, hasPhoto);
				_db.AddInParameter(command, "@container_type", DbType.Int32, containerType);
				_db.AddInParameter(command, "@photo_stamp", DbType.String, photoStamp);
				_db.AddInParameter(command, "@photo_extension", DbType.String, photoExtension);
				_db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
				// Content item and group ids go through cNull.GetNull, so that helper decides how
				// they are represented when they have no value. The other int arguments, such as
				// layoutId and containerType, are sent unchanged.
				_db.AddInParameter(command, "@content_item_id", DbType.Int32, cNull.GetNull(contentItemId));
				_db.AddInParameter(command, "@content_group_id", DbType.Int32, cNull.GetNull(contentGroupId));
				// The output parameter has size 4, the byte width of an Int32. It must be added
				// before execution so the procedure has a slot to fill.
				_db.AddOutParameter(command, "@return_id", DbType.Int32, 4);
				_db.ExecuteNonQuery(command);

				// Output values can be read only after ExecuteNonQuery completes. If the procedure
				// leaves @return_id unset, the value is DBNull and Convert.ToInt32 throws
				// InvalidCastException rather than returning 0.
				return Convert.ToInt32(_db.GetParameterValue(command, "@return_id"));
			}
		}

		// Loads a single resource board container by id within the current school and returns the
		// open reader.
		public IDataReader ResourceBoardContainerGet(int resourceBoardContainerId)
		{
			using (DbCommand command = _db.GetStoredProcCommand("dbo.resource_board_container_get"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@rbc_id", DbType.Int32, resourceBoardContainerId);

				return _db.ExecuteReader(command);
			}
		}

		// Applies an accept or reject decision to a container's pending layout. It does this
		// through the general content container layout procedure, not a resource-board-specific
		// one.
		public void ResourceBoardContainerUpdatePending(int resourceboardContainerId, bool acceptPending)
		{
			using (DbCommand command = _db.GetStoredProcCommand("dbo.content_container_layout_decision"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@container_id", DbType.Int32, resourceboardContainerId);
				// The container type is fixed at 0 rather than taken from the caller, so every
				// call sends that type along with the given container id.
				_db.AddInParameter(command, "@container_type", DbType.Int32, 0);
				_db.AddInParameter(command, "@accept_pending", DbType.Boolean, acceptPending);
				_db.ExecuteNonQuery(command);
			}
		}

		// Deletes a resource board container by id. The row count is discarded, so the caller
		// learns nothing of how many rows were removed; only a database error surfaces, as an
		// exception.
		public void ResourceBoardContainerDelete(int resourceboardContainerId)
		{
			using (DbCommand command = _db.GetStoredProcCommand("dbo.resource_board_container_delete"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@rbc_id", DbType.Int32, resourceboardContainerId);
				_db.ExecuteNonQuery(command);
			}
		}

		/// <summary>
		/// IDbDataProviderForContainer
		/// </summary>
		/// <param name="personaId"></param>
		/// <param name="userId"></param>
		/// <param name="levelXml"></param>
		/// <returns></returns>
		public IDataReader ResourceBoardUserContainersGet(int personaId, int userId, string levelXml)
		{
			// Works like the persona-wide container read, but is scoped to one user instead of a
			// date mask, with the same handling of the optional level XML.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.resource_board_user_containers_get"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@persona_id", DbType.Int32, personaId);
				_db.AddInParameter(command, "@user_id", DbType.Int32, userId);
				_db.AddInParameter(command, "@level_xml", DbType.Xml, cNull.GetNull(levelXml));

				return _db.ExecuteReader(command);
			}
		}

		/// <summary>
		/// IDbDataProviderForContainer
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="ipAddress"></param>
		/// <param name="libraryResourceId"></param>
		/// <returns></returns>
		public IDataReader AuthenicatedLinkCheck(int userId, string ipAddress, int libraryResourceId)
		{
			// Asks the database about a user's access, from the given IP address, to a library
			// resource. The answer comes back as a reader, and reading it is left to the caller.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.authenticated_link_check"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@user_id", DbType.Int32, userId);
				// The IP address is sent as a plain string, so it reaches the procedure in
				// whatever format the caller produced.
				_db.AddInParameter(command, "@ip_address", DbType.String, ipAddress);
				_db.AddInParameter(command, "@library_resource_id", DbType.Int32, libraryResourceId);

				return _db.ExecuteReader(command);
			}
		}

        /// <summary>
        /// IDbDataProviderForContainer
        /// </summary>
        /// <param name="personaId"></param>
        /// <param name="sortXML"></param>
        /// <param name="lastModifyUserId"></param>
        public void ResourceBoardSetPriorities(int personaId, string sortXML, int lastModifyUserId)
		{
			// Saves the display order of a persona's containers in one call, with the whole
			// ordering carried in sortXML.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.resource_board_container_sort_save"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@persona_id", DbType.Int32, personaId);
				// sortXML is bound raw as Xml, so an empty or malformed ordering is not checked
				// here and reaches the server as given.
				_db.AddInParameter(command, "@container_sort", DbType.Xml, sortXML);
				_db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
				_db.ExecuteNonQuery(command);
			}
		}

		#endregion
		
		#region IDbDataProviderForCourse Members

		/// <summary>
		/// IDbDataProviderForCourse
		/// </summary>
		/// <param name="offeringId"></param>
		/// <returns></returns>
		public IDataReader CourseGet(int offeringId)
		{
			// Reads one course by offering id within the current school.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.course_get"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@offering_id", DbType.Int32, offeringId);

				return _db.ExecuteReader(command);
			}
		}

		/// <summary>
		/// IDbDataProviderForCourse
		/// </summary>
		/// <param name="loggedInUser"></param>
		/// <param name="course"></param>
		/// <returns></returns>
		public int CourseSave(int loggedInUser, ICourse course)
		{
		    // Saves a course through dbo.course_save and returns the offering id the procedure
		    // leaves in its in-out parameter.
		    using (DbCommand command = _db.GetStoredProcCommand("dbo.course_save"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				// @offering_id is in-out: the course's current id goes in, and after execution the
				// value the procedure wrote back is read as the result. This gives the caller the
				// id of the course that was saved.
				_db.AddInOutParameter(command, "@offering_id", DbType.Int32, course.OfferingId);
				// The offering type is fixed at 1 for every save made through this method, not
				// taken from the course object.
				_db.AddInParameter(command, "@offering_type", DbType.Byte, 1);  
				_db.AddInParameter(command, "@course_title", DbType.String, course.CourseTitle);
				_db.AddInParameter(command, "@course_length", DbType.Single, course.CourseLength);
				_db.AddInParameter(command, "@level_num", DbType.Int32, course.LevelNum);
				// Optional text fields such as code, description, abbreviation and standard code
				// go through cNull.GetNull, while CourseTitle is passed unchanged.
				_db.AddInParameter(command, "@course_code", DbType.String, cNull.GetNull(course.CourseCode));
				_db.AddInParameter(command, "@publish_ind", DbType.Boolean, course.PublishInd);
				_db.AddInParameter(command, "@inactive", DbType.Boolean, course.Inactive);
				_db.AddInParameter(command, "@course_description", DbType.String, cNull.GetNull(course.CourseDescription));

				// The department list is bound raw as Xml, unlike the prerequisite and block lists
				// further down, which go through cNull.GetNull first.
				_db.AddInParameter(command, "@department_id_list", DbType.Xml, course.DepartmentListXml);

				_db.AddInParameter(command, "@course_abbreviation", DbType.String, cNull.GetNull(course.CourseAbbreviation));
				_db.AddInParameter(command, "@standard_code", DbType.String, cNull.GetNull(course.StandardCode));
				// Credit and type fields use cNull.GetNull_Obsolete, while the GPA fields use the
				// typed CheckNullSingle and CheckNullDecimal helpers. Each value the procedure
				// receives therefore depends on which cNull helper it passes through, and
				// switching helpers can change what arrives.
				_db.AddInParameter(command, "@compulsory_credits", DbType.Single, cNull.GetNull_Obsolete(course.CompulsoryCredits));
				_db.AddInParameter(command, "@course_type", DbType.Byte, cNull.GetNull_Obsolete(course.CourseType));
				_db.AddInParameter(command, "@credits_attempted", DbType.Single, cNull.GetNull_Obsolete(course.CreditsAttempted));
				_db.AddInParameter(command, "@specify_credit_per_term", DbType.Boolean, course.SpecifyCreditPerTerm);
				_db.AddInParameter(command, "@gpa_weight", DbType.Single, cNull.CheckNullSingle(course.GpaWeight));
				_db.AddInParameter(command, "@alt_gpa_weight", DbType.Single, cNull.CheckNullSingle(course.AltGpaWeight));
				_db.AddInParameter(command, "@gpa_point", DbType.Decimal, cNull.CheckNullDecimal(course.GpaPoint));
				_db.AddInParameter(command, "@transcript_category", DbType.Int32, cNull.GetNull(course.TranscriptCategory));
				_db.AddInParameter(command, "@standard_grade_plan_group_id", DbType.Int32, cNull.GetNull(course.StandardGradePlanGroupId));
				_db.AddInParameter(command, "@assessment_grade_plan_group_id", DbType.Int32, cNull.GetNull(course.AssessmentGradePlanGroupId));
				_db.AddInParameter(command, "@attendance_required", DbType.Boolean, course.AttendanceRequired);
				_db.AddInParameter(command, "@num_requests_max", DbType.Int32, cNull.GetNull(course.NumRequestsMax));
				_db.AddInParameter(command, "@num_enrollment_max", DbType.Int32, cNull.GetNull(course.NumEnrollmentMax));

				_db.AddInParameter(command, "@pre_req_offering_list", DbType.Xml, cNull.GetNull(course.PrerequisiteListXml));

				_db.AddInParameter(command, "@and_ind", DbType.Boolean, course.AndInd);
				// The loggedInUser argument, not a field of the course, is recorded as the last
				// modifying user.
				_db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUser);
				_db.AddInParameter(command, "@num_enrollment_min", DbType.Int32, cNull.GetNull(course.NumEnrollmentMin));
				_db.AddInParameter(command, "@block_type_id", DbType.Int32, cNull.GetNull(course.BlockTypeId));
				_db.AddInParameter(command, "@room_type_id", DbType.Int32, cNull.GetNull(course.RoomTypeId));
				_db.AddInParameter(command, "@building_id", DbType.Int32, cNull.GetNull(course.BuildingId));
				_db.AddInParameter(command, "@room_id", DbType.Int32, cNull.GetNull(course.RoomId));
				_db.AddInParameter(command, "@block_id_list", DbType.Xml, cNull.GetNull(course.BlockListXml));
				_db.AddInParameter(command, "@sort_order", DbType.Int32, cNull.GetNull(course.SortOrder));
				_db.AddInParameter(command, "@elective_ind", DbType.Boolean, course.ElectiveInd);
				// LinkNextOfferingId is sent as @link_course_id with no cNull conversion. The same
				// holds for the tied course list and for the section and enrollment numbers that
				// follow.
				_db.AddInParameter(command, "@link_course_id", DbType.Int32, course.LinkNextOfferingId);
				_db.AddInParameter(command, "@tied_course_list", DbType.Xml, course.TiedCourseListXml);
				_db.AddInParameter(command, "@num_section_min", DbType.Int32, course.NumSectionMin);
				_db.AddInParameter(command, "@num_section_target", DbType.Int32, course.NumSectionTarget);
				_db.AddInParameter(command, "@num_section_max", DbType.Int32, course.NumSectionMax);
				_db.AddInParameter(command, "@num_enrollment_target", DbType.Int32, course.NumEnrollmentTarget);

				_db.ExecuteNonQuery(command);

				// The id is read only after ExecuteNonQuery, because the procedure sets the in-out
				// value during execution. The helper's generic argument makes the result an int.
				return _db.GetParameterValueOrDefault<int>(command, "@offering_id");
			}
		}

		/// <summary>
		/// IDbDataProviderForCourse
		/// </summary>
		/// <param name="loggedInUser"></param>
		/// <param name="course"></param>
		public void CourseDelete(int loggedInUser, ICourse course)
		{
			// Deletes a course through the offering delete procedure, identified only by the
			// course's OfferingId, with the acting user passed as @last_modify_user_id.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_offering_delete"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@offering_id", DbType.Int32, course.OfferingId);
				_db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUser);
				_db.ExecuteNonQuery(command);
			}
		}

		/// <summary>
		/// IDbDataProviderForCourse
		/// </summary>
		/// <param name="loggedInUser"></param>
		/// <param name="course"></param>
		public void CourseStatusSave(int loggedInUser, ICourse course)
		{
			// Sends only the offering id, the inactive flag and the acting user, so it changes a
			// course's status without resending the fields that CourseSave writes.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.course_status_save"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@offering_id", DbType.Int32, course.OfferingId);
				_db.AddInParameter(command, "@inactive", DbType.Boolean, course.Inactive);
				_db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUser);
				_db.ExecuteNonQuery(command);
			}
		}

		/// <summary>
		/// IDbDataProviderForCourse
		/// </summary>
		/// <param name="offeringId"></param>
		/// <param name="blockTypeId"></param>
		/// <param name="blockList"></param>
		/// <returns></returns>
		public IDataReader CourseLinkOption(int offeringId, int blockTypeId, string blockList)
		{
			// Reads the link options for a course, given a block type and an optional XML block
			// list. The block list goes through cNull.GetNull, as it does in CourseSave.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.course_link_option_get"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@offering_id", DbType.Int32, offeringId);
				_db.AddInParameter(command, "@block_type_id", DbType.Int32, blockTypeId);
				_db.AddInParameter(command, "@block_id_list", DbType.Xml, cNull.GetNull(blockList));

				return _db.ExecuteReader(command);
			}
		}

		/// <summary>
		/// IDbDataProviderForCourse
		/// </summary>
		/// <param name="offeringId"></param>
		/// <returns></returns>
		public IDataReader CoursePrerequisiteGet(int offeringId)
		{
			// Reads the prerequisites of an offering. Unlike the other calls in this class, it
			// sends the offering id alone, with no @school_id parameter.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.pd_offering_prerequisite_get"))
			{
				_db.AddInParameter(command, "@offering_id", DbType.Int32, offeringId);
				return _db.ExecuteReader(command);
			}
		}

		#endregion

		#region IDbDataProviderForEmergencyBulletin Members

		/// <summary>
		/// IDbDataProviderForEmergencyBulletin
		/// </summary>
		/// <returns></returns>
		public IDataReader EmergencyBulletinGet()
		{
			// Reads the current school's emergency bulletin; the procedure takes only the school
			// id.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.emergency_bulletin_get"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);

				return _db.ExecuteReader(command);
			}
		}

		/// <summary>
		/// IDbDataProviderForEmergencyBulletin
		/// </summary>
		/// <param name="loggedInUser"></param>
		/// <param name="emergencyBulletin"></param>
		/// <returns></returns>
		public int EmergencyBulletinSave(int loggedInUser, IEmergencyBulletin emergencyBulletin)
		{
			// Saves an emergency bulletin with its title, message, link, display window, display
			// modes, and the sites and roles it is aimed at.
			using (DbCommand command = _db.GetStoredProcCommand("dbo.emergency_bulletin_save"))
			{
				_db.AddInParameter(command, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(command, "@broadcast_id", DbType.Int32, emergencyBulletin.BroadcastId);
				_db.AddInParameter(command, "@title", DbType.String, emergencyBulletin.Title);
				_db.AddInParameter(command, "@message", DbType.String, emergencyBulletin.Message);
				_db.AddInParameter(command, "@url", DbType.String, emergencyBulletin.Url);
				// Begin and end times go through cNull.GetNull, so that helper decides how a
				// missing date is sent. The text fields and display flags are sent unchanged.
				_db.AddInParameter(command, "@begin_date", DbType.DateTime, cNull.GetNull(emergencyBulletin.BeginDateTime));
				_db.AddInParameter(command, "@end_date", DbType.DateTime, cNull.GetNull(emergencyBulletin.EndDateTime));
				_db.AddInParameter(command, "@display_as_lightbox", DbType.Boolean, emergencyBulletin.DisplayAsLightbox);
				_db.AddInParameter(command, "@display_as_banner", DbType.Boolean, emergencyBulletin.DisplayAsBanner);
				// Site and role lists are bound raw as Xml, so both must be XML the procedure can
				// parse.
				_db.AddInParameter(command, "@site_id_list", DbType.Xml, emergencyBulletin.SitesListXml);
				_db.AddInParameter(command, "@role_id_list", DbType.Xml, emergencyBulletin.RolesListXml);
				_db.AddInParameter(command, "@last_modify_user_id", DbType.Int32, loggedInUser);
				// The procedure runs as a non-query, and its row count is discarded.
				_db.ExecuteNonQuery(command);

				return 0;
			}
		}

		#endregion
	}
}
