/*
 * Wraps database stored procedures for mail merge, admissions processing and online application
 * forms, as one part of a partial data-provider class that implements many provider interfaces.
 * Every method follows the same path: it builds a command for a named procedure through the shared
 * _db, always sends the inherited SchoolId as @school_id so the call is limited to one school,
 * adds its own arguments, then either returns an open IDataReader or executes the procedure and
 * reads back output parameters. The methods share no state beyond _db and SchoolId and need no
 * call order among themselves. Ids returned by the save and copy methods are what later loads and
 * saves take as input.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex.nBusObjInterfaces.nAdmissions.Process;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nDalInterfaces;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace quateBex
{
    public partial class cSqlDataProvider : nProvider.cSqlDataProviderBase
        , IDbDataProvider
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
        , IDbDataProviderForAssessment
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
        , IDbDataProviderForGoogleApi
        , IDbDataProviderForPersonnelTypes
        , IDbDataProviderForRegister
        , IDbDataProviderForDorm
        , IDbDataProviderForFinancials
        , IDbDataProviderForPaymentServices
        , IDbDataProviderForCustomFields
        , IDbDataProviderForLti
        , IDbDataProviderForConduct
        , IDbDataProviderForFilterableViews
        , IDbDataProviderForAdvisory
        , IDbDataProviderForConnectRE
        , IDbDataProviderForBackgroundJobs
        , IDbDataProviderForAdmProfileSettings
        , IDbDataProviderForSmartTuition
        , IDbDataProviderForSsatb
    {
        #region IdbDataProviderForEmail
        // Creates a mail merge job and returns the id that the procedure writes to @new_log_id.
        // The caller can pick recipients through savedListId or through a delimited userIdList
        // with its delimiter; both are always sent.
        public int MailMergeJobSave(int userId, string mergeDescription, int templateId, int applicationCategoryId
            , int? savedListId, string userIdList, string userIdListDelim, int commType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.comm_temp_job_save"))
            {
                // @school_id comes from the inherited SchoolId rather than from an argument, so a
                // job is always saved under the provider's current school.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@merge_description", DbType.String, mergeDescription);
                _db.AddInParameter(cmd, "@template_id", DbType.Int32, templateId);
                _db.AddInParameter(cmd, "@app_category_id", DbType.Int32, applicationCategoryId);
                _db.AddInParameter(cmd, "@saved_list_id", DbType.Int32, savedListId);
                // The id list and its delimiter pass through cNull.GetNull, while savedListId is
                // sent as the nullable value itself.
                _db.AddInParameter(cmd, "@user_id_list", DbType.String, cNull.GetNull(userIdList));
                _db.AddInParameter(cmd, "@user_id_list_delim", DbType.String, cNull.GetNull(userIdListDelim));
                _db.AddInParameter(cmd, "@comm_type", DbType.Int32, commType);
                // Size 4 is the byte width of an Int32 output parameter.
                _db.AddOutParameter(cmd, "@new_log_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);
                // The output value is only filled in after ExecuteNonQuery has run. If the
                // procedure leaves @new_log_id unset, the value is DBNull and Convert.ToInt32
                // throws InvalidCastException instead of returning 0.
                return System.Convert.ToInt32(_db.GetParameterValue(cmd, "@new_log_id"));
            }
        }

        // Loads mail merge templates for one user, filtered by application category, template
        // type, style and status. All five filters are always sent.
        public IDataReader MailMergeTemplateUserGet(int applicationCategoryId, int userId, int templateType, int templateStyle, int status)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.comm_temp_user_temp_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@app_category_id", DbType.Int32, applicationCategoryId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@template_type", DbType.Int32, templateType);
                _db.AddInParameter(cmd, "@template_style", DbType.Int32, templateStyle);
                _db.AddInParameter(cmd, "@status", DbType.Int32, status);

                // The using block disposes only the command. The returned reader stays open and
                // belongs to the caller, who must close it to release the connection the library
                // opened for it.
                return _db.ExecuteReader(cmd);
            }
        }

        // Calls the same procedure as MailMergeTemplateUserGet but sends only @school_id,
        // @to_email and @user_id_xml, so the procedure sees a recipient lookup instead of the
        // template filters. The caller must close the returned reader.
        public IDataReader MailMergeEmailRecipGet(int applicationCategoryId, int userIdXml, short toEmail
            , int templateStyle, int status)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.comm_temp_user_temp_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@to_email", DbType.Int16, toEmail);
                // userIdXml is an int but is sent with DbType.String, so the provider converts it
                // to text.
                _db.AddInParameter(cmd, "@user_id_xml", DbType.String, userIdXml);

                return _db.ExecuteReader(cmd);
            }
        }

        // Loads the templates shown for managing mail merge for one user and application category.
        // The caller owns the returned reader.
        public IDataReader MailMergeTemplateManageGet(int applicationCategoryId, int userId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.comm_temp_manage_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@app_category_id", DbType.Int32, applicationCategoryId);

                return _db.ExecuteReader(cmd);
            }
        }
        #endregion

        #region IDbDataProviderForAdmissions

        // Loads submitted online applications for the current school, optionally narrowed to one
        // form and one form type.
        public IDataReader SubmittedApplicationsGet(int? appFormId, int? formType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_oa_submitted_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Each filter is added only when it has a value. An omitted parameter lets the
                // procedure use its own declared default instead of receiving NULL. For example,
                // appFormId = null and formType = 2 sends only @school_id and @oa_form_type_id =
                // 2.
                if (appFormId != null)
                {
                    _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, appFormId.Value);
                }
                if (formType != null)
                {
                    _db.AddInParameter(cmd, "@oa_form_type_id", DbType.Int32, formType.Value);
                }

                return _db.ExecuteReader(cmd);
            }
        }

        // Runs the same procedure as SubmittedApplicationsGet with the same optional filters, so
        // for equal arguments both methods return the same rows.
        public IDataReader SubmittedFormsGet(int? formId, int? formTypeId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_oa_submitted_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                if (formId != null)
                {
                    _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, formId.Value);
                }
                if (formTypeId != null)
                {
                    _db.AddInParameter(cmd, "@oa_form_type_id", DbType.Int32, formTypeId.Value);
                }

                return _db.ExecuteReader(cmd);
            }
        }

        // The application id is sent under the procedure's parameter name @id. The caller must
        // close the returned reader.
        public IDataReader CandidateOverviewGet(int applicationId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_oa_candidate_overview_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, applicationId);

                return _db.ExecuteReader(cmd);
            }
        }

        // Loads a candidate's relationships as seen by the logged-in user, who is sent as
        // @viewer_id. The candidate is identified by an application id, a prospect instance id, or
        // both.
        public IDataReader CandidateRelationshipsGet(int? appId, int? prospectInstanceId, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_process_candidate_relationships_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, loggedInUserId);
                // As in the other optional filters, a parameter is added only when its id is
                // non-null. For example, appId = null and prospectInstanceId = 12 sends
                // @school_id, @viewer_id and @prospect_instance_id = 12 only. If both are null,
                // the procedure gets neither id.
                if (appId != null)
                {
                    _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, appId);
                }
                if (prospectInstanceId != null)
                {
                    _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                }

                return _db.ExecuteReader(cmd);
            }
        }

        // Loads anomalies found while processing an application, optionally compared against an
        // existing user.
        public IDataReader ProcessAnomalyGet(int? existingUserId, int appId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_process_anomaly_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Unlike the optional filters above, @existing_user_id is always sent, with a null
                // id routed through cNull.GetNull.
                _db.AddInParameter(cmd, "@existing_user_id", DbType.Int32, cNull.GetNull(existingUserId));
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, appId);

                return _db.ExecuteReader(cmd);
            }
        }

        // Processes an online application by passing the relationship and anomaly XML to one save
        // procedure. It returns four output values as raw objects, and the caller reads them by
        // position.
        public List<object> ApplicationProcessSave(string RelXML, string AnomXML, int lastModifyUserId, int appId, int? overrideMask)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_process_application_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, appId);
                _db.AddInParameter(cmd, "@xml_relationship", DbType.Xml, RelXML);
                _db.AddInParameter(cmd, "@xml_anomaly", DbType.Xml, AnomXML);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                // The string outputs are sized to 100 characters, so the procedure can return file
                // names up to that length through these parameters.
                _db.AddOutParameter(cmd, "@user_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@photo_file_name", DbType.String, 100);
                _db.AddOutParameter(cmd, "@prospect_instance_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@familyphoto_file_name", DbType.String, 100);
                // @override_mask is added only when a value is given, so the procedure keeps its
                // own default when overrideMask is null.
                if(overrideMask != null)
                {
                    _db.AddInParameter(cmd, "@override_mask", DbType.Int32, overrideMask);
                }
                // All output values are read only after execution, because before that they hold
                // nothing from the procedure.
                _db.ExecuteNonQuery(cmd); 
                // The positions are fixed: 0 is @user_id, 1 is @photo_file_name, 2 is
                // @prospect_instance_id and 3 is @familyphoto_file_name. Reordering these lines
                // would silently swap what callers read. Values are left unconverted, so an unset
                // output arrives as DBNull rather than as a number or string.
                var list = new List<object>
                {
                    _db.GetParameterValue(cmd, "@user_id"),
                    _db.GetParameterValue(cmd, "@photo_file_name"),
                    _db.GetParameterValue(cmd, "@prospect_instance_id"),
                    _db.GetParameterValue(cmd, "@familyphoto_file_name")
                };
                return list;
            }
        }

        // Processes an inquiry form: applicant, relationship and anomaly XML, checklist and
        // admissions officer all come from formProcess. It returns a two-item list: index 0 is
        // @user_id and index 1 is @photo_file_name.
        public List<object> InquiryProcessSave(IFormProcess formProcess)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_process_inquiry_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, formProcess.AppId);
                _db.AddInParameter(cmd, "@xml_applicant", DbType.Xml, formProcess.ApplicantXml);
                _db.AddInParameter(cmd, "@xml_relationship", DbType.Xml, formProcess.RelationshipXml);
                _db.AddInParameter(cmd, "@xml_anomaly", DbType.Xml, formProcess.AnomalyXml);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, formProcess.ChecklistId);
                _db.AddInParameter(cmd, "@adm_officer_id", DbType.Int32, formProcess.AdmOfficerId);
                // formProcess.last_modify_user_id must have a value. Reading .Value on an empty
                // nullable throws InvalidOperationException before the procedure is called.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, formProcess.last_modify_user_id.Value);
                _db.AddOutParameter(cmd, "@user_id", DbType.Int32, 4);
                _db.AddOutParameter(cmd, "@photo_file_name", DbType.String, 100);
                _db.ExecuteNonQuery(cmd);
                var list = new List<object>
                {
                    _db.GetParameterValue(cmd, "@user_id"),
                    _db.GetParameterValue(cmd, "@photo_file_name")
                };
                return list;
            }
        }

        // Loads one enrollment contract's detail within the current school. The caller must close
        // the returned reader.
        public IDataReader ContractDetailGet(int contractId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.em_contract_detail_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@contract_id", DbType.Int32, contractId);

                return _db.ExecuteReader(cmd);
            }
        }
        
        // Runs admissions processing for one contract and returns nothing. Any failure reaches the
        // caller only as an exception from ExecuteNonQuery.
        public void ProcessContract(int contractId, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_process_contract_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@contract_id", DbType.Int32, contractId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(cmd);
            }
        }

        // A null id is passed through cNull.GetNull as @prospect_instance_id rather than omitted.
        // This method therefore always sends the parameter, unlike the optional filters that skip
        // nulls.
        public IDataReader NeedsChecklistGet(int? id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_needs_checklist_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, cNull.GetNull(id));

                return _db.ExecuteReader(cmd);
            }
        }

        // Loads possible duplicate candidates for a checklist prospect as seen by the logged-in
        // user. The caller owns the returned reader.
        public IDataReader ChecklistCandidateGet(int prospectInstanceId, int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_process_checklist_candidate_duplicates_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, cNull.GetNull(prospectInstanceId));
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(cmd);
            }
        }


        // Saves a needs checklist for a prospect through the same IFormProcess shape that
        // InquiryProcessSave uses. It reads no output values.
        public void NeedsChecklistSave(IFormProcess formProcess)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_adm_process_needs_checklist_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Here formProcess.AppId is sent as @prospect_instance_id, so callers must put the
                // prospect instance id in AppId, not an application id.
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, formProcess.AppId);
                _db.AddInParameter(cmd, "@xml_applicant", DbType.Xml, formProcess.ApplicantXml);
                _db.AddInParameter(cmd, "@checklist_id", DbType.Int32, cNull.GetNull(formProcess.ChecklistId));
                _db.AddInParameter(cmd, "@adm_officer_id", DbType.Int32, cNull.GetNull(formProcess.AdmOfficerId));
                // .Value is read before cNull.GetNull sees the value, so an empty
                // last_modify_user_id throws InvalidOperationException instead of being sent as
                // null.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(formProcess.last_modify_user_id.Value));
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion

        #region IDbDataProviderForOnlineApplication

        // Loads application forms for the current school with several optional filters. formType
        // defaults to 1, so a call that leaves it out is limited to form type 1. Passing null
        // explicitly removes that filter.
        public IDataReader ApplicationFormGet(int? applicationFormId, int? loggedInUserId, bool activeApps, int? prospectInstanceId, int? formType = 1, string searchText=null, bool? activeInd=null)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_oa_application_form_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // applicationFormId, prospectInstanceId and searchText are always added, even when
                // null. loggedInUserId, formType and activeInd are added only when they have
                // values.
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                
                if(loggedInUserId != null)
                    _db.AddInParameter(cmd, "@logged_in_user_id", DbType.Int32, loggedInUserId);

                // @active_apps is always sent as a plain bool, so every call states whether only
                // active applications are wanted.
                _db.AddInParameter(cmd, "@active_apps", DbType.Boolean, activeApps);
                _db.AddInParameter(cmd, "@prospect_instance_id", DbType.Int32, prospectInstanceId);
                if (formType != null)
                {
                    _db.AddInParameter(cmd, "@oa_form_type_id", DbType.Int32, formType.Value);
                }
                _db.AddInParameter(cmd, "@search_text", DbType.String, searchText);   
                // activeInd is a bool but is sent with DbType.Int32, so true and false reach the
                // procedure in numeric form.
                if (activeInd != null)
                {
                    _db.AddInParameter(cmd, "@active_ind", DbType.Int32, activeInd.Value);
                }
                return _db.ExecuteReader(cmd);
            }
        }

        // Inserts or updates an online application form and returns the id the procedure writes to
        // @return_id. The payment, fee-rule and deposit XML arrive as separate strings, while
        // grade XML comes from the form itself.
        public int ApplicationFormSave(IApplicationForm form, string PaymentXML, string feeRulesXML, string depositsXML)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.si_oa_application_form_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, form.ApplicationFormId);
                _db.AddInParameter(cmd, "@effdate", DbType.DateTime, cNull.GetNull(form.EffectiveDate));
                _db.AddInParameter(cmd, "@enddate", DbType.DateTime, cNull.GetNull(form.EndDate));
                _db.AddInParameter(cmd, "@due_date", DbType.DateTime, cNull.GetNull(form.DueDate));
                _db.AddInParameter(cmd, "@description", DbType.String, cNull.GetNull(form.Name));
                // Nullable bool and decimal values go through cNull.GetNull_Obsolete<T>, and most
                // other optional values go through cNull.GetNull.
                _db.AddInParameter(cmd, "@active_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(form.ActiveInd));
                _db.AddInParameter(cmd, "@payment_support_ind", DbType.Boolean, form.PaymentSectionVisible);
                // form.GatewayAccount must not be null, because its AccountId is read before any
                // null handling and would throw NullReferenceException.
                _db.AddInParameter(cmd, "@gateway_id", DbType.Int32, cNull.GetNull(form.GatewayAccount.AccountId));
                // The decimal fee is sent as DbType.Double, so the value is converted to a
                // floating-point type for the database. The same happens to Percentage below.
                _db.AddInParameter(cmd, "@fee_amt", DbType.Double, cNull.GetNull_Obsolete<decimal>(form.Fee));
                _db.AddInParameter(cmd, "@app_waiver_code", DbType.String, cNull.GetNull(form.WaiverCode));
                _db.AddInParameter(cmd, "@payment_xml", DbType.Xml, cNull.GetNull(PaymentXML));
                _db.AddInParameter(cmd, "@oa_form_type_id", DbType.Int32, form.FormType);
                _db.AddInParameter(cmd, "@contract_type_id", DbType.Int32, cNull.GetNull(form.ContractTypeId));
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, cNull.GetNull(form.SchoolYear));
                // FinancialAidVisible is a plain bool, so it is wrapped in a new bool? to match
                // the GetNull_Obsolete<bool> call.
                _db.AddInParameter(cmd, "@financial_aid_visible_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(new bool?(form.FinancialAidVisible)));
                _db.AddInParameter(cmd, "@fee_rules_xml", DbType.Xml, cNull.GetNull(feeRulesXML));
                _db.AddInParameter(cmd, "@deposits_xml", DbType.Xml, cNull.GetNull(depositsXML));
                _db.AddInParameter(cmd, "@eSig_nbr_required", DbType.Int32, cNull.GetNull(form.ESigNbr));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(form.last_modify_user_id));
                _db.AddInParameter(cmd, "@inquiry_admissions_ind", DbType.Boolean, form.InquiryAdmissionsInd);
                _db.AddInParameter(cmd, "@grades_xml", DbType.Xml, cNull.GetNull(form.GradesXML));
                _db.AddInParameter(cmd, "@deposit_method_type", DbType.Int32, cNull.GetNull(form.DepositMethodType));
                _db.AddInParameter(cmd, "@percentage", DbType.Double, cNull.GetNull_Obsolete<decimal>(form.Percentage));
                _db.AddInParameter(cmd, "@percentage_type_id", DbType.Int32, cNull.GetNull(form.PercentageTypeId));
                _db.AddInParameter(cmd, "@notif_recipient_email_type_id", DbType.Int32, cNull.GetNull(form.SendNotifEmailId));
                // The id is read after execution. An unset @return_id makes Convert.ToInt32 throw
                // rather than return 0.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }

        // Saves one field value of an application and returns the id the procedure writes to
        // @new_id. sectionId is passed separately from the field's own values.
        public int ApplicationFieldDataSave(IFieldData field, int? sectionId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_application_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@form_target_id", DbType.Int32, field.KeyId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, field.ApplicationFormId);
                // The parameter names are short: @fbi takes FieldElementItemId, @as takes the
                // sectionId argument, and @si takes SectionItemId. Each passes through
                // cNull.GetNull.
                _db.AddInParameter(cmd, "@fbi", DbType.Int32, cNull.GetNull(field.FieldElementItemId));
                _db.AddInParameter(cmd, "@as", DbType.Int32, cNull.GetNull(sectionId));
                _db.AddInParameter(cmd, "@si", DbType.Int32, cNull.GetNull(field.SectionItemId));
                // Data, XMLElement and OtherDescription are sent as given, without cNull.GetNull.
                // In contrast, the ordinal, sub-block, interest and isDirty values go through it.
                _db.AddInParameter(cmd, "@data", DbType.String, field.Data);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, field.last_modify_user_id);
                _db.AddInParameter(cmd, "@master_user_id", DbType.Int32, field.master_user_id);
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, cNull.GetNull(field.ApplicantDataId));
                _db.AddInParameter(cmd, "@ordinal", DbType.Int32, cNull.GetNull(field.Ordinal));
                _db.AddInParameter(cmd, "@sub_block", DbType.Int32, cNull.GetNull(field.SubBlock));
                _db.AddInParameter(cmd, "@sub_block_ordinal", DbType.Int32, cNull.GetNull(field.SubBlockOrdinal));
                _db.AddInParameter(cmd, "@interest", DbType.Int32, cNull.GetNull(field.Interest));
                _db.AddInParameter(cmd, "@isDirty", DbType.Boolean, cNull.GetNull(field.IsDirty));
                _db.AddInParameter(cmd, "@xml_element", DbType.String, field.XMLElement);
                _db.AddInParameter(cmd, "@other_desc", DbType.String, field.OtherDescription);
                // The new id is read only after ExecuteNonQuery. An unset @new_id makes
                // Convert.ToInt32 throw.
                _db.AddOutParameter(cmd, "@new_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@new_id"));
            }
        }

        // Copies an existing application form under a new description, recording loggedInUserId as
        // the last modifier, and returns the new form's id from @new_application_form_id.
        public int ApplicationFormCopy(int applicationFormId, string applicationFormName, int loggedInUserId)
        {
            using(DbCommand cmd = _db.GetStoredProcCommand("dbo.oa_application_form_copy"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(cmd, "@description", DbType.String, applicationFormName);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(cmd, "@new_application_form_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);
                // The returned id belongs to the copy, not to applicationFormId, so later saves to
                // the copied form should use it.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@new_application_form_id"));
            }
        }
        #endregion
    }
}
