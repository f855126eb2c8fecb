/*
 * Maps data-access calls onto stored procedures. Each method gets a stored-procedure command from
 * _db, binds @school_id and its arguments as named parameters, and runs the command inside a using
 * block that disposes it. Each method then hands back one of the following: an open reader, a
 * DataSet, a scalar, an output id, a rows-affected count or a fixed number. Most methods scope the
 * call by the provider's SchoolId member, but several take the school as an argument or from the
 * object passed in. Optional values are bound only when present, so an absent value leaves that
 * parameter off the call rather than sending null. The calls cover archived and featured content,
 * navigation settings, departments, payment gateway settings, card failure and transaction logs,
 * and recurring payments with their service logs.
 */
#region NameSpaces
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nCCProcessing;

#endregion NameSpaces

namespace quateBex
{
	public partial class cSqlDataProvider :
		IDbDataProvider,
		IDbDataProviderForAthletics, IDbDataProviderForAuthorization, IDbDataProviderForCalendar,
		IDbDataProviderForAddress, IDbDataProviderForEducation, IDbDataProviderForEmergencyContact,
		IDbDataProviderForMedia, IDbDataProviderForOccupation, IDbDataProviderForPhone,
		IDbDataProviderForRelationship, IDbDataProviderForRole, IDbDataProviderForSchoolInfo,
		IDbDataProviderForSecurity, IDbDataProviderForUser, IDbDataProviderForVendor, IDbDataProviderForCM,
		IDbDataProviderForCMPhoto, IDbDataProviderForAudio, IDbDataProviderForVideo, IDbDataProviderForPoll,
		IDbDataProviderForTrivia, IDbDataProviderForListManager, IDbDataProviderForPushpage, IDbDataProviderForStyle,
		IDbDataProviderForUserFiles, IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch,
		IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
		IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews,
		IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement,
		IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance,
		IDbDataProviderForLink, IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole,
		IDbDataProviderForP3Engine, IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV,
		IDbDataProviderForAssignmentType, IDbDataProviderForGrading, IDbDataProviderForDataDirect,
		IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric, IDbDataProviderForExpectations,
		IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast,
		IDbDataProviderForOfficialNote,
		IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion, IDbDataProviderForAdmissions,
		IDbDataProviderForRssReader, IDbDataProviderForGuidedTour,
		IDbDataProviderForOnlineSignup, IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq,
		IDbDataProviderForOffer, IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity,
		IDbDataProviderForAnnualFund, IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, 
		IDbDataProviderForEmergencyBulletin, IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam,
		IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM, IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent,
		IDbDataProviderForEnrollmentContract, IDbDataProviderForAward, IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker,
		IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging, IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester,
		IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry, IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter,
		IDbDataProviderForGroupPageAccess, IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests,
		IDbDataProviderForProspectChecklist, IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect,
		IDbDataProviderForAdmNeedsChecklist, IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
	{
		#region Public Methods

		// Deletes through dbo.archived_content_delete for the current school. contentId and
		// associationId are always sent, and nothing is returned; a database error propagates from
		// ExecuteNonQuery.
		public void ArchivedContentDelete(int loggedInUserId, int contentId, int associationId, int? contentPk)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.archived_content_delete"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
				_db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId);

				// contentPk is bound only when it holds a value, so null leaves @content_pk off
				// the call while 0 is still sent as 0.
				if (contentPk.HasValue)
				{
					_db.AddInParameter(cmd, "@content_pk", DbType.Int32, contentPk.Value);
				}

				_db.ExecuteNonQuery(cmd);
			}
		}

		// Opens a reader over whatever dbo.nav_settings_get yields for the current school; only
		// the school is passed.
		public IDataReader NavSettingsGet()
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.nav_settings_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);

				return _db.ExecuteReader(cmd);
			}
		}

		// Sends eight values from ns, each bound as Int32, together with the current school; none
		// of them is optional, unlike the conditional parameters elsewhere in this class.
		public void NavSettingsSave(int loggedInUserId, quateBex.nBusObjInterfaces.nSchoolInfo.INavSettings ns)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.nav_settings_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@show_featured_content", DbType.Int32, ns.ShowFeaturedContent);
				_db.AddInParameter(cmd, "@show_recent_activity", DbType.Int32, ns.ShowRecentActivity);
				_db.AddInParameter(cmd, "@show_scoreboard", DbType.Int32, ns.ShowScoreboard);
				_db.AddInParameter(cmd, "@show_archived_content", DbType.Int32, ns.ShowArchivedContent);
				_db.AddInParameter(cmd, "@photo_default_view", DbType.Int32, ns.PhotoDefaultView);
				_db.AddInParameter(cmd, "@video_default_view", DbType.Int32, ns.VideoDefaultView);
				_db.AddInParameter(cmd, "@audio_default_view", DbType.Int32, ns.AudioDefaultView);
				// ShowAttendance goes into @oncampus_attendance_active, the one parameter here
				// whose name does not follow its property's name.
				_db.AddInParameter(cmd, "@oncampus_attendance_active", DbType.Int32, ns.ShowAttendance);

				_db.ExecuteNonQuery(cmd);
			}
		}

		// Returns the rows as a DataSet, so unlike the reader methods nothing stays open for the
		// caller to close. contentId and activeView are always sent, and search is sent only when
		// neither null nor empty, so "" and null behave alike. rowsPerPage and pageNumber are each
		// sent only when not null. For example, search "", rowsPerPage 20 and pageNumber null bind
		// @rows_per_page = 20 and leave @search and @page_number off.
		public DataSet FeaturedContentListGet(int contentId, string search, int? rowsPerPage, int? pageNumber, int activeView)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_view"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);

				if (!String.IsNullOrEmpty(search))
				{
					_db.AddInParameter(cmd, "@search", DbType.String, search);
				}

				if (rowsPerPage != null)
				{
					_db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
				}

				if (pageNumber != null)
				{
					_db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
				}

				_db.AddInParameter(cmd, "@active_view", DbType.Int32, activeView);

				return _db.ExecuteDataSet(cmd);
			}
		}

		// Returns the rows of dbo.featured_content_select_view as a DataSet. nbrDays, startDate
		// and endDate are each bound only when not null, so a call with all three null sends just
		// the school and contentId. How a day count combines with a date range when both are given
		// is left to the procedure.
		public DataSet FeaturedContentSelectListGet(int contentId, int? nbrDays, DateTime? startDate, DateTime? endDate)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_select_view"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);

				if (nbrDays != null)
				{
					_db.AddInParameter(cmd, "@nbr_days", DbType.Int32, nbrDays.Value);
				}

				if (startDate != null)
				{
					_db.AddInParameter(cmd, "@start_date", DbType.DateTime, startDate.Value);
				}

				if (endDate != null)
				{
					_db.AddInParameter(cmd, "@end_date", DbType.DateTime, endDate.Value);
				}

				return _db.ExecuteDataSet(cmd);
			}
		}

		// The xml text is bound with DbType.String, not DbType.Xml as DepartmentSave uses, so it
		// passes through as a plain string. The call returns nothing.
		public void FeaturedContentSaveSelected(int loggedInUserId, int contentId, string xml)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
				_db.AddInParameter(cmd, "@xml", DbType.String, xml);

				_db.ExecuteNonQuery(cmd);
			}
		}

		// Deletes the featured entry for contentId and contentPK in the current school. Unlike
		// ArchivedContentDelete, the pk here is required and always sent.
		public void FeaturedContentDelete(int loggedInUserId, int contentId, int contentPK)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_delete"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
				_db.AddInParameter(cmd, "@content_pk", DbType.Int32, contentPK);

				_db.ExecuteNonQuery(cmd);
			}
		}

		// The SchoolId parameter hides the class member of the same name, so @school_id takes the
		// caller's argument here, not the provider's own SchoolId. The sort order travels as an
		// xml string, as in FeaturedContentSaveSelected.
		public void SaveFeaturedContentSortOrder(int SchoolId, int contentId, string xml)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_sort_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
				_db.AddInParameter(cmd, "@xml", DbType.String, xml);

				_db.ExecuteNonQuery(cmd);
			}
		}

		// Returns the rows of dbo.pd_department_prep as a DataSet for the current school and
		// departmentId. Saving goes through a different procedure, dbo.department_save, keyed by
		// the same @department_id.
		public DataSet DepartmentGet(int departmentId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_department_prep"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@department_id", DbType.Int32, departmentId);

				return _db.ExecuteDataSet(cmd);
			}
		}

		// Returns 0 whenever the call completes; a database error surfaces as an exception
		// instead. The procedure is run with ExecuteReader and the reader is closed at once, so
		// any rows it yields are discarded. @offering_type is fixed to
		// OfferingTypeEnum.AcademicCourse cast to int, whatever department is passed, and
		// loggedInUser is recorded as @last_modify_user_id.
		public int DepartmentSave(int loggedInUser, quateBex.nBusObjInterfaces.nSchool.IDepartment department)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.department_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@department_id", DbType.Int32, department.DepartmentId);
				_db.AddInParameter(cmd, "@short_description", DbType.String, department.ShortDescription);
				_db.AddInParameter(cmd, "@academic_ind", DbType.Boolean, department.AcademicInd);
				_db.AddInParameter(cmd, "@greeting", DbType.String, department.Greeting);
				// SortOrder is bound only when not null, so a department without one leaves
				// @sort_order off the call.
				if (department.SortOrder != null) _db.AddInParameter(cmd, "@sort_order", DbType.Int32, department.SortOrder);
				_db.AddInParameter(cmd, "@inactive", DbType.Boolean, department.Inactive);
				_db.AddInParameter(cmd, "@publish_ind", DbType.Boolean, department.PublishInd);
				// LevelListXml is sent with DbType.Xml, unlike the featured-content xml, which
				// goes as DbType.String.
				_db.AddInParameter(cmd, "@level_num", DbType.Xml, department.LevelListXml);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
				_db.AddInParameter(cmd, "@offering_type", DbType.Int32, (int)clEnum.cEnum.OfferingTypeEnum.AcademicCourse);
				_db.AddInParameter(cmd, "@schedule_weight", DbType.Int32, department.ScheduleWeight);

				_db.ExecuteReader(cmd).Close();
				return 0;
			}
		}

		// Only DepartmentId is read from department. The method returns 0 whenever ExecuteNonQuery
		// completes, not the rows-affected count.
		public int DepartmentDelete(int loggedInUser, quateBex.nBusObjInterfaces.nSchool.IDepartment department)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_department_delete"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@department_id", DbType.Int32, department.DepartmentId);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

				_db.ExecuteNonQuery(cmd);
				return 0;
			}
		}

		// Like DepartmentSave, runs the procedure through a reader that is closed at once,
		// discarding any rows. employeeBlockList travels as one string and masterUserId is
		// recorded as @last_modify_user_id; every value is required.
		public void DepartmentEmployeeSave(int departmentId, int recType, int levelNum, int facultyUserIdChair,
			string employeeBlockList, int masterUserId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.department_employee_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@department_id", DbType.Int32, departmentId);
				_db.AddInParameter(cmd, "@rec_type", DbType.Int32, recType);
				_db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
				_db.AddInParameter(cmd, "@faculty_user_id_chair", DbType.Int32, facultyUserIdChair);
				_db.AddInParameter(cmd, "@employee_block_list", DbType.String, employeeBlockList);
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);

				_db.ExecuteReader(cmd).Close();
			}
		}

		// This method and the two-argument GatewayAccountGet take the same three parameters but
		// call different procedures, dbo.fc_gateway_generic_get and dbo.fc_ccpe_settings_view. The
		// one-argument GatewayAccountGet drops pk and calls dbo.ddlb_gateway_settings.
		public IDataReader GatewayAccountGenericGet(int categoryId, int pk)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_gateway_generic_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
				_db.AddInParameter(cmd, "@pk", DbType.Int32, pk);

				return _db.ExecuteReader(cmd);
			}
		}

		public IDataReader GatewayAccountGet(int categoryId, int pk)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_ccpe_settings_view"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
				_db.AddInParameter(cmd, "@pk", DbType.Int32, pk);

				return _db.ExecuteReader(cmd);
			}
		}

		public IDataReader GatewayAccountGet(int categoryId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_gateway_settings"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);

				return _db.ExecuteReader(cmd);
			}
		}

		// Returns 1 whenever ExecuteNonQuery completes, whatever the rows-affected count. The six
		// xml blocks, the reason and the client IP each pass through cNull.GetNull before binding,
		// while InstanceId and TransPK are bound as they are.
		public int CreditCardFailureLogSave(quateBex.nBusObjInterfaces.nCCProcessing.IFailureLog failureLog)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_ccpe_failure_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@instance_id", DbType.Int32, failureLog.InstanceId);
				_db.AddInParameter(cmd, "@xml_info1", DbType.String, cNull.GetNull(failureLog.XmlInfo1));
				_db.AddInParameter(cmd, "@xml_info2", DbType.String, cNull.GetNull(failureLog.XmlInfo2));
				_db.AddInParameter(cmd, "@xml_info3", DbType.String, cNull.GetNull(failureLog.XmlInfo3));
				_db.AddInParameter(cmd, "@xml_info4", DbType.String, cNull.GetNull(failureLog.XmlInfo4));
				_db.AddInParameter(cmd, "@xml_info5", DbType.String, cNull.GetNull(failureLog.XmlInfo5));
				_db.AddInParameter(cmd, "@xml_info6", DbType.String, cNull.GetNull(failureLog.XmlInfo6));
				_db.AddInParameter(cmd, "@reason_msg", DbType.String, cNull.GetNull(failureLog.ReasonMessage));
				_db.AddInParameter(cmd, "@client_ip_address", DbType.String, cNull.GetNull(failureLog.ClientIPAddress));
				_db.AddInParameter(cmd, "@pk", DbType.Int32, failureLog.TransPK);
				// PsLogId is sent only when not null. Its parameter name matches the @ps_log_id
				// output that SavePaymentServiceLog reads back.
				if (failureLog.PsLogId != null) _db.AddInParameter(cmd, "@ps_log_id", DbType.Int32, failureLog.PsLogId);

				_db.ExecuteNonQuery(cmd);
				return 1;
			}
		}

		// Returns 1 whenever the call completes. @trans_log_id is always sent as 0, and
		// TransactionId is the one text field bound without cNull.GetNull.
		public int CreditCardTransactionLogSave(quateBex.nBusObjInterfaces.nCCProcessing.ITransactionLog transactionLog)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_ccpe_trans_log_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@trans_log_id", DbType.Int32, 0);
				_db.AddInParameter(cmd, "@pk", DbType.Int32, transactionLog.TransactionPk);
				_db.AddInParameter(cmd, "@instance_id", DbType.Int32, transactionLog.InstanceId);
				_db.AddInParameter(cmd, "@firstname", DbType.String, cNull.GetNull(transactionLog.TransactionFirstName));
				_db.AddInParameter(cmd, "@lastname", DbType.String, cNull.GetNull(transactionLog.TransactionLastName));
				_db.AddInParameter(cmd, "@trans_date", DbType.DateTime, cNull.GetNull(transactionLog.TransactionDate));
				_db.AddInParameter(cmd, "@trans_id", DbType.String, transactionLog.TransactionId);
				_db.AddInParameter(cmd, "@trans_result", DbType.String, cNull.GetNull(transactionLog.TransactionResult));
				_db.AddInParameter(cmd, "@charge_amount", DbType.Double, cNull.GetNull(transactionLog.ChargeAmount));
				_db.AddInParameter(cmd, "@charge_comment", DbType.String, cNull.GetNull(transactionLog.ChargeComment));
				_db.AddInParameter(cmd, "@payment_handled_date", DbType.DateTime, cNull.GetNull(transactionLog.PaymentHandledDate));
				_db.AddInParameter(cmd, "@client_ip_address", DbType.String, cNull.GetNull(transactionLog.ClientIPAddress));
				// PsLogId and PsRecurringPaymentId are each sent only when not null. The second
				// uses the same @ps_recurring_payment_id name as the recurring-payment methods
				// below.
				if (transactionLog.PsLogId != null) _db.AddInParameter(cmd, "@ps_log_id", DbType.Int32, transactionLog.PsLogId);
				if (transactionLog.PsRecurringPaymentId != null) _db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, transactionLog.PsRecurringPaymentId);

				_db.ExecuteNonQuery(cmd);
				return 1;
			}
		}

		// The SchoolId parameter hides the class member, so this overload scopes the lookup to the
		// caller's school. The one-argument PaymentServicesGet calls the same dbo.bbps_user_detail
		// with the provider's own SchoolId.
		public IDataReader PaymentServicesGet(int SchoolId, int masterUserId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.bbps_user_detail"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, masterUserId);

				return _db.ExecuteReader(cmd);
			}
		}

		// Returns the rows-affected count from ExecuteNonQuery. As in the overload above, the
		// SchoolId argument hides the member. userName and password each pass through
		// cNull.GetNull, and masterUserId is recorded as @last_modify_user_id.
		public int PaymentServicesSave(int SchoolId, int masterUserId, string userName, string password)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.bbps_user_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@username", DbType.String, cNull.GetNull(userName));
				_db.AddInParameter(cmd, "@password", DbType.String, cNull.GetNull(password));
				_db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);

				return _db.ExecuteNonQuery(cmd);
			}
		}

		// This method and PendingRecurringPaymentGetList each send only the school and differ only
		// in the procedure they call. Any choice of which payments count as pending is made inside
		// dbo.ps_pending_recurring_payments_get.
		public IDataReader RecurringPaymentGetList()
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ps_recurring_payments_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				return _db.ExecuteReader(cmd);
			}
		}

		// The id goes in as @recurring_payment_id, while the advance, stop and update methods send
		// the same id as @ps_recurring_payment_id.
		public IDataReader RecurringPaymentGetDetail(int recurringPaymentId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ps_recurring_detail_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@recurring_payment_id", DbType.Int32, recurringPaymentId);
				return _db.ExecuteReader(cmd);
			}
		}

		public IDataReader PendingRecurringPaymentGetList()
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ps_pending_recurring_payments_get"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				return _db.ExecuteReader(cmd);
			}
		}

		// Returns the rows-affected count from dbo.ps_recurring_payment_advance_next_date
		// unchanged, so the caller interprets 0 or a negative value itself.
		public int RecurringPaymentAdvanceNextDate(int recurringPaymentId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ps_recurring_payment_advance_next_date"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, recurringPaymentId);

				return _db.ExecuteNonQuery(cmd);
			}
		}

		public bool RecurringPaymentStop(int recurringPaymentId, int userId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ps_recurring_payments_stop"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, recurringPaymentId);
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);

				// ExecuteNonQuery returns the rows-affected count, so 1 or more maps to true and 0
				// to false. A procedure that suppresses row counts makes ExecuteNonQuery return
				// -1, which also maps to false.
				if (_db.ExecuteNonQuery(cmd) > 0) return true;
				return false;
			}
		}

		// Sends the five address fields, each through cNull.GetNull, for the payment id carried
		// inside recurringPaymentAddress. userId is recorded, and the rows-affected count is
		// returned.
		public int RecurringPaymentUpdateAddress(quateBex.nBusObjInterfaces.nCCProcessing.IRecurringPaymentAddress recurringPaymentAddress,
			int userId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ps_recurring_payment_update_address"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, recurringPaymentAddress.RecurringPaymentId);
				_db.AddInParameter(cmd, "@street_address", DbType.String, cNull.GetNull(recurringPaymentAddress.StreetAddress));
				_db.AddInParameter(cmd, "@city", DbType.String, cNull.GetNull(recurringPaymentAddress.City));
				_db.AddInParameter(cmd, "@state", DbType.String, cNull.GetNull(recurringPaymentAddress.State));
				_db.AddInParameter(cmd, "@post_code", DbType.String, cNull.GetNull(recurringPaymentAddress.PostCode));
				_db.AddInParameter(cmd, "@country", DbType.String, cNull.GetNull(recurringPaymentAddress.Country));
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);

				return _db.ExecuteNonQuery(cmd);
			}
		}

		// Returns the rows-affected count. CardIdentifier is bound as a Guid without
		// cNull.GetNull, while the last four digits and both names pass through it.
		// PsPaymentTypeId uses the same parameter name as SaveRecurringPayment.
		public int RecurringPaymentUpdateCc(quateBex.nBusObjInterfaces.nCCProcessing.IRecurringPaymentCc recurringPaymentCc, int userId)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ps_recurring_payment_update_cc"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, recurringPaymentCc.RecurringPaymentId);
				_db.AddInParameter(cmd, "@ps_payment_type_id", DbType.Int32, recurringPaymentCc.PsPaymentTypeId);
				_db.AddInParameter(cmd, "@cc_identifier", DbType.Guid, recurringPaymentCc.CardIdentifier);
				_db.AddInParameter(cmd, "@cc_last_four", DbType.String, cNull.GetNull(recurringPaymentCc.LastFour));
				_db.AddInParameter(cmd, "@firstname", DbType.String, cNull.GetNull(recurringPaymentCc.FirstName));
				_db.AddInParameter(cmd, "@lastname", DbType.String, cNull.GetNull(recurringPaymentCc.LastName));
				_db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);

				return _db.ExecuteNonQuery(cmd);
			}
		}

		#endregion Public Methods

		// Returns the new log id from the @ps_log_id output. RecurringPaymentId, TransLogId,
		// NextPaymentDate and CCIdentifier are each sent only when not null. The amount, log type,
		// settings id and the three result fields are always sent.
		public int SavePaymentServiceLog(quateBex.nBusObjInterfaces.nCCProcessing.IPaymentServiceLog log)
		{
			using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ps_log_save"))
			{
				_db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
				if (log.RecurringPaymentId != null)
					_db.AddInParameter(cmd, "@ps_recurring_payment_id", DbType.Int32, log.RecurringPaymentId.Value);
				if (log.TransLogId != null) _db.AddInParameter(cmd, "@trans_log_id", DbType.Int32, log.TransLogId.Value);
				_db.AddInParameter(cmd, "@payment_amount", DbType.Decimal, log.PaymentAmount);
				// NextPaymentDate is bound with DbType.Date, where the other date values in this
				// class use DbType.DateTime.
				if (log.NextPaymentDate != null) _db.AddInParameter(cmd, "@next_payment_date", DbType.Date, log.NextPaymentDate.Value);
				if (log.CCIdentifier != null) _db.AddInParameter(cmd, "@cc_identifier", DbType.Guid, log.CCIdentifier.Value);
				_db.AddInParameter(cmd, "@ps_log_type_id", DbType.Int32, log.LogTypeId);
				_db.AddInParameter(cmd, "@fc_ccpe_settings_id", DbType.Int32, log.FcCcpeSettingId);
				_db.AddInParameter(cmd, "@result_transaction_id", DbType.Guid, log.ResultTransactionId);
				_db.AddInParameter(cmd, "@result_code", DbType.String, log.ResultCode);
				_db.AddInParameter(cmd, "@result_text", DbType.String, log.ResultText);
				// The output is read only after ExecuteNonQuery. If it comes back as DBNull,
				// Convert.ToInt32 throws InvalidCastException rather than returning 0.
				_db.AddOutParameter(cmd, "@ps_log_id", DbType.Int32, 4);

				_db.ExecuteNonQuery(cmd);

				return Convert.ToInt32(_db.GetParameterValue(cmd, "@ps_log_id"));
			}
		}

        // Returns the text form of the first column of the first row the procedure yields for one
        // gateway settings row of the current school; the caller receives that text unchanged.
        public string GetAllowedCardsForGateway(int settingsId) {
            // ExecuteScalar gives null when no row comes back, and Convert.ToString turns null or
            // DBNull into an empty string, so the caller gets "" rather than null in those cases.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_ccpe_get_accepted_cards")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@settings_id", DbType.Int32, settingsId);
                // ExecuteScalar reads only the first column of the first row, so any further rows
                // or columns the procedure returns are ignored.
                return Convert.ToString(_db.ExecuteScalar(cmd));
            }
        }

        // Writes the merchant account Guid onto the row with id pId and returns the rows-affected
        // count from ExecuteNonQuery. The school comes from pSchoolID rather than SchoolId, so the
        // caller chooses which school scopes the update.
        public int GatewayMerchantIdentifierUpdate(int pSchoolID, int pId, Guid pMerchantAcccountIdentifier) {
            using(DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_ccpe_merchant_account_identifier_update")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, pSchoolID);
                _db.AddInParameter(cmd, "@id", DbType.Int32, pId);
                _db.AddInParameter(cmd, "@merchant_account_identifier", DbType.Guid, pMerchantAcccountIdentifier);
                return _db.ExecuteNonQuery(cmd);
            }
        }

        // Opens a reader over the detail for masterUserId within the current school.
        public IDataReader PaymentServicesGet(int masterUserId)
        {
            // The command is disposed when the using block ends, but the reader returned from
            // ExecuteReader stays open and holds the connection. The caller must close or dispose
            // it, and the same applies to every reader method below.
            using (var cmd = _db.GetStoredProcCommand("dbo.bbps_user_detail")) {
                // Both overloads of PaymentServicesGet call dbo.bbps_user_detail; this one takes
                // its @school_id from the provider, not from an argument.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, masterUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        // Creates a recurring payment and returns its new id from the @ps_recurring_payment_id
        // output parameter, the same parameter name under which the advance, stop and update
        // methods send that id. The school comes from rp.school_id rather than SchoolId.
        public int SaveRecurringPayment(IRecurringPayments rp)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.ps_recurring_payment_save")) {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, rp.school_id);
                // Unlike the update methods, these fields are bound straight from rp without going
                // through cNull.GetNull.
                _db.AddInParameter(dbCommand, "@card_holder_name", DbType.String, rp.CardHolderName);
                // A UserId that is null, 0 or negative is treated alike and left off the call; for
                // example, UserId 0 binds nothing while 57 binds 57.
                if (rp.UserId.HasValue && rp.UserId.Value > 0) {
                    _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, rp.UserId.Value);
                }
                // StartDate and EndDate are always sent, bound as DateTime.
                _db.AddInParameter(dbCommand, "@start_date", DbType.DateTime, rp.StartDate);
                _db.AddInParameter(dbCommand, "@end_date", DbType.DateTime, rp.EndDate);
                // FrequencyId goes into @ps_frequency_id, and PsPaymentTypeId uses the same
                // parameter name as RecurringPaymentUpdateCc.
                _db.AddInParameter(dbCommand, "@ps_frequency_id", DbType.Int32, rp.FrequencyId);
                _db.AddInParameter(dbCommand, "@ps_payment_type_id", DbType.Int32, rp.PsPaymentTypeId);
                _db.AddInParameter(dbCommand, "@payment_amount", DbType.Decimal, rp.PaymentAmount);
                _db.AddInParameter(dbCommand, "@cc_identifier", DbType.Guid, rp.CardIdentifier);
                // GateWaySettingsId goes into @fc_ccpe_settings_id, the same name
                // SavePaymentServiceLog fills from FcCcpeSettingId.
                _db.AddInParameter(dbCommand, "@fc_ccpe_settings_id", DbType.Int32, rp.GateWaySettingsId);
                // LastFour is turned into a string with ToString() before binding, so it reaches
                // the procedure in its default text form.
                _db.AddInParameter(dbCommand, "@cc_last_four", DbType.String, rp.LastFour.ToString());
                _db.AddInParameter(dbCommand, "@street_address", DbType.String, rp.StreetAddress);
                _db.AddInParameter(dbCommand, "@city", DbType.String, rp.City);
                _db.AddInParameter(dbCommand, "@state", DbType.String, rp.State);
                _db.AddInParameter(dbCommand, "@post_code", DbType.String, rp.PostCode);
                _db.AddInParameter(dbCommand, "@country", DbType.String, rp.Country);
                // IINCode is always sent, bound as Int32.
                _db.AddInParameter(dbCommand, "@ps_iin_code", DbType.Int32, rp.IINCode);
                // AppId, TransPk and GatewayIndexId are each added only when they have a value;
                // unlike UserId, a value of 0 here is still sent.
                if (rp.AppId.HasValue) {
                    // The nullable itself is passed as the value. Because HasValue was checked
                    // first, the parameter receives the number it holds; the same holds for
                    // TransPk and GatewayIndexId below.
                    _db.AddInParameter(dbCommand, "@app_id", DbType.Int32, rp.AppId);
                }
                if (rp.TransPk.HasValue) {
                    _db.AddInParameter(dbCommand, "@trans_pk", DbType.Int32, rp.TransPk);
                }
                if (rp.GatewayIndexId.HasValue) {
                    _db.AddInParameter(dbCommand, "@gateway_index_id", DbType.Int32, rp.GatewayIndexId);
                }        
                // Billing email, billing phone and the yyyymm expiry are added only when not null
                // or empty; otherwise the parameter is left off.
                if (!string.IsNullOrEmpty(rp.BillingEmail)) {
                    _db.AddInParameter(dbCommand, "@billing_email", DbType.String, rp.BillingEmail);
                }
                if (!string.IsNullOrEmpty(rp.BillingPhone)) {
                    _db.AddInParameter(dbCommand, "@billing_phone", DbType.String, rp.BillingPhone);
                }
                if (!string.IsNullOrEmpty(rp.ExpirationYyyyMm)) {
                    _db.AddInParameter(dbCommand, "@expiration_yyyymm", DbType.String, rp.ExpirationYyyyMm);
                }
                // The output parameter is declared with size 4, the byte width of an Int32. Its
                // value exists only after ExecuteNonQuery has run, so it is read last.
                _db.AddOutParameter(dbCommand, "@ps_recurring_payment_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@ps_recurring_payment_id"));
            }
       }

        // Opens a reader over log rows for the current school. The Guid token, the string token
        // and typeId are all always sent, so which of the tokens is matched is decided inside the
        // procedure.
        public IDataReader PaymentServiceLogGetDetailByToken(Guid? bbspToken, string nmiTokenId, int typeId)
        {
            // bbspToken is a nullable Guid and nmiTokenId a string that may be null; both are
            // bound as given, without any check here.
            using (var cmd = _db.GetStoredProcCommand("dbo.ps_log_detail_by_token")) {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@bbsp_token", DbType.Guid, bbspToken);
                _db.AddInParameter(cmd, "@nmi_token_id", DbType.String, nmiTokenId);
                _db.AddInParameter(cmd, "@log_type_id", DbType.Int32, typeId);
                return _db.ExecuteReader(cmd);
            }
        }
	}
}
