/*
 * Passes mail merge, admissions processing and online application work to SQL Server stored
 * procedures through the Enterprise Library Database object held in _db. Every method follows the
 * same path: get a stored procedure command, add one parameter per value, then execute it. Most
 * methods add the provider's SchoolId as @school_id, so rows are read and written for the current
 * school. Reads return either an open IDataReader or a filled DataSet. Saves run ExecuteNonQuery
 * and read any new ids from output parameters after the command has run. Across calls the methods
 * share only _db and SchoolId.
 */
using System;
using System.Collections.Generic;
using quateBex.nDalInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using clEnum;
using System.Data;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider
    {
        #region Additional Provider Methods
        /**********************************
         * 
         * Additional Provider Methods
         * 
         ********************************/

        #region Needs App
        public int MailMergeJobSave(int userId, string mergeDescription, int templateId, int applicationCategoryId, int? savedListId, string userIdList, string userIdListDelim, int commType)
        {
            // Saves a mail merge job for one template and returns the log id that the procedure
            // writes to @new_log_id. The recipients are described both by savedListId and by a
            // user id list string with its delimiter, and each value is sent as received.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.comm_temp_job_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@merge_description", DbType.String, mergeDescription);
                _db.AddInParameter(dbCommand, "@template_id", DbType.Int32, templateId);
                _db.AddInParameter(dbCommand, "@app_category_id", DbType.Int32, applicationCategoryId);
                _db.AddInParameter(dbCommand, "@saved_list_id", DbType.Int32, savedListId);
                _db.AddInParameter(dbCommand, "@user_id_list", DbType.String, cNull.GetNull(userIdList));
                _db.AddInParameter(dbCommand, "@user_id_list_delim", DbType.String, cNull.GetNull(userIdListDelim));
                _db.AddInParameter(dbCommand, "@comm_type", DbType.Int32, commType);
                // An output parameter must be declared before execution so the procedure can write
                // into it; 4 is the byte width of an Int32.
                _db.AddOutParameter(dbCommand, "@new_log_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);
                // Output values can only be read after ExecuteNonQuery has finished. If the
                // procedure leaves @new_log_id NULL, Convert.ToInt32 on DBNull.Value throws
                // InvalidCastException.
                return (System.Convert.ToInt32(_db.GetParameterValue(dbCommand, "@new_log_id")));
            }
        }

        public System.Data.IDataReader MailMergeTemplateUserGet(int applicationCategoryId, int userId,
            int templateType, int templateStyle, int status)
        {
            // Returns the templates that match the category, user, type, style and status. The
            // reader outlives this using block, because disposing the command does not close it,
            // so the caller owns the reader and must close it to release its connection.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.comm_temp_user_temp_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@app_category_id", DbType.Int32, applicationCategoryId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@template_type", DbType.Int32, templateType);
                _db.AddInParameter(dbCommand, "@template_style", DbType.Int32, templateStyle);
                _db.AddInParameter(dbCommand, "@status", DbType.Int32, status);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public System.Data.IDataReader MailMergeEmailRecipGet(int applicationCategoryId, int userIdXml,
            Int16 toEmail, int templateStyle, int status)
        {
            // Calls the same procedure as MailMergeTemplateUserGet, but sends the @to_email and
            // @user_id_xml parameters instead of the template filters. The caller must close the
            // returned reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.comm_temp_user_temp_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@to_email", DbType.Int16, toEmail);
                _db.AddInParameter(dbCommand, "@user_id_xml", DbType.String, userIdXml);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public System.Data.IDataReader MailMergeTemplateManageGet(int applicationCategoryId, int userId)
        {
            // Lists the templates that the user can manage within the category. Ownership of the
            // reader passes to the caller.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.comm_temp_manage_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(dbCommand, "@app_category_id", DbType.Int32, applicationCategoryId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        //opening app extended
        public IDataReader SubmittedApplicationsGet(int? appFormId, int? formType)
        {
            // A parameter whose argument is null is never added, so the procedure uses its own
            // default for it. For example, SubmittedApplicationsGet(5, null) sends only @school_id
            // and @oa_application_form_id = 5.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_oa_submitted_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                if (appFormId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, appFormId.Value);
                }

                if (formType.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@oa_form_type_id", DbType.Int32, formType.Value);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader SubmittedFormsGet(int? formId, int? formTypeId)
        {
            // Sends exactly the same parameters to the same procedure as SubmittedApplicationsGet,
            // so the two methods return the same rows for the same arguments.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_oa_submitted_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                if (formId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, formId.Value);
                }

                if (formTypeId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@oa_form_type_id", DbType.Int32, formTypeId.Value);
                }

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader CandidateOverviewGet(int applicationId)
        {
            // The application id goes to the generic @id parameter. The results are read through
            // the returned reader, which the caller must close.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_oa_candidate_overview_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, applicationId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader CandidateRelationshipsGet(int? userId, int appFormId, int appId, int loggedInUserId)
        {
            // userId is optional and passes through cNull.GetNull. The viewer, form and
            // application ids are always sent as given.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_process_candidate_relationships_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, cNull.GetNull(userId));
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, appFormId);
                _db.AddInParameter(dbCommand, "@oa_application_id", DbType.Int32, appId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader ProcessAnomalyGet(int? prospectInstanceId, int? existingUserId, int appId)
        {
            // The prospect instance id and the existing user id may each be absent and pass
            // through cNull.GetNull. The application id is always required.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_process_anomaly_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@prospect_instance_id", DbType.Int32, cNull.GetNull(prospectInstanceId));
                _db.AddInParameter(dbCommand, "@existing_user_id", DbType.Int32, cNull.GetNull(existingUserId));
                _db.AddInParameter(dbCommand, "@oa_application_id", DbType.Int32, appId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public List<object> ApplicationProcessSave(string RelXML, string AnomXML, int lastModifyUserId, int appId)
        {
            // Saves the processing of an application from two XML documents sent as DbType.Xml,
            // then collects four output values once the call completes.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_process_application_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_id", DbType.Int32, appId);
                _db.AddInParameter(dbCommand, "@xml_relationship", DbType.Xml, RelXML);
                _db.AddInParameter(dbCommand, "@xml_anomaly", DbType.Xml, AnomXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);
                // String outputs need a declared size, so 100 caps the length of the file names
                // the procedure can hand back. The Int32 outputs use 4 bytes.
                _db.AddOutParameter(dbCommand, "@user_id", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@photo_file_name", DbType.String, 100);
                _db.AddOutParameter(dbCommand, "@prospect_instance_id", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@familyphoto_file_name", DbType.String, 100);

                _db.ExecuteNonQuery(dbCommand);

                // Callers read the results by position: index 0 is the user id, 1 the photo file
                // name, 2 the prospect instance id and 3 the family photo file name. These are raw
                // parameter objects, so any of them may be DBNull.Value.
                var returnValues = new List<object>
                {
                    _db.GetParameterValue(dbCommand, "@user_id"),
                    _db.GetParameterValue(dbCommand, "@photo_file_name"),
                    _db.GetParameterValue(dbCommand, "@prospect_instance_id"),
                    _db.GetParameterValue(dbCommand, "@familyphoto_file_name")
                };

                return returnValues;
            }
        }

        public List<object> InquiryProcessSave(quateBex.nBusObjInterfaces.nAdmissions.Process.IFormProcess formProcess)
        {
            // Saves an inquiry from the IFormProcess object. Here formProcess.AppId fills
            // @oa_application_id, while NeedsChecklistSave sends the same property as
            // @prospect_instance_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_process_inquiry_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@oa_application_id", DbType.Int32, formProcess.AppId);
                _db.AddInParameter(dbCommand, "@xml_applicant", DbType.Xml, formProcess.ApplicantXml);

                //relationship xml
                _db.AddInParameter(dbCommand, "@xml_relationship", DbType.Xml, formProcess.RelationshipXml);

                //anomaly xml
                _db.AddInParameter(dbCommand, "@xml_anomaly", DbType.Xml, formProcess.AnomalyXml);

                _db.AddInParameter(dbCommand, "@checklist_id", DbType.Int32, formProcess.ChecklistId);
                _db.AddInParameter(dbCommand, "@adm_officer_id", DbType.Int32, formProcess.AdmOfficerId);
                // last_modify_user_id is read through .Value, so it must be set before this call.
                // ChecklistId and AdmOfficerId are passed exactly as they are.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, formProcess.last_modify_user_id.Value);
                _db.AddOutParameter(dbCommand, "@user_id", DbType.Int32, 4);
                _db.AddOutParameter(dbCommand, "@photo_file_name", DbType.String, 100);

                _db.ExecuteNonQuery(dbCommand);

                // Results come back by position: index 0 is the user id and index 1 the photo file
                // name. Either may be DBNull.Value if the procedure leaves it unset.
                List<object> returnValues = new List<object>();

                returnValues.Add(_db.GetParameterValue(dbCommand, "@user_id"));
                returnValues.Add(_db.GetParameterValue(dbCommand, "@photo_file_name"));

                return returnValues;
            }
        }


        //contract
        public System.Data.IDataReader ContractDetailGet(int contractId)
        {
            // Reads the details of one contract within the current school. The caller must close
            // the reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.em_contract_detail_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@contract_id", DbType.Int32, contractId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void ProcessContract(int schoolId, int contractId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_process_contract_save"))
            {
                // Unlike the other methods, this one takes its school scope from the schoolId
                // argument rather than the provider's SchoolId property. The caller must therefore
                // pass the school the contract belongs to.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@contract_id", DbType.Int32, contractId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        //needs checklist
        public System.Data.IDataReader NeedsChecklistGet(int? id)
        {
            // id is sent as the prospect instance id. A null id goes through cNull.GetNull instead
            // of being dropped, so the parameter is always present on the command.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_needs_checklist_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@prospect_instance_id", DbType.Int32, cNull.GetNull(id));

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader ChecklistCandidateGet(int prospectInstanceId, int loggedInUserId)
        {
            // Reads duplicate candidates for the prospect instance as seen by loggedInUserId. The
            // caller must close the reader.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_process_checklist_candidate_duplicates_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@prospect_instance_id", DbType.Int32, cNull.GetNull(prospectInstanceId));
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
                
                return _db.ExecuteReader(dbCommand);
            }
        }

        public void NeedsChecklistSave(quateBex.nBusObjInterfaces.nAdmissions.Process.IFormProcess formProcess)
        {
            // Saves needs checklist data without returning anything. AppId is sent as the prospect
            // instance id and ApplicantXml as XML, while the checklist, officer and modifying user
            // ids go through cNull.GetNull. last_modify_user_id is read through .Value, so it must
            // be set.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_process_needs_checklist_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@prospect_instance_id", DbType.Int32, formProcess.AppId);
                _db.AddInParameter(dbCommand, "@xml_applicant", DbType.Xml, formProcess.ApplicantXml);
                _db.AddInParameter(dbCommand, "@checklist_id", DbType.Int32, cNull.GetNull(formProcess.ChecklistId));
                _db.AddInParameter(dbCommand, "@adm_officer_id", DbType.Int32, cNull.GetNull(formProcess.AdmOfficerId));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(formProcess.last_modify_user_id.Value));

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #endregion

        #region Online Application

        #region Application Form

        public IDataReader ApplicationFormGet(int? applicationFormId, int? loggedInUserId, bool activeApps,
            int? prospectInstanceId, int? formType = 1, string searchText = null, bool? activeInd = default(bool?))
        {
            // Reads application forms filtered by form, user, active state, prospect instance,
            // form type, search text and active flag.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_oa_application_form_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId);
                // loggedInUserId, formType and activeInd are only added when they hold a value.
                // Leaving one off lets the procedure's default for that filter apply.
                if (loggedInUserId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@logged_in_user_id", DbType.Int32, loggedInUserId);
                }
                _db.AddInParameter(dbCommand, "@active_apps", DbType.Boolean, activeApps);
                _db.AddInParameter(dbCommand, "@prospect_instance_id", DbType.Int32, prospectInstanceId);

                // formType defaults to 1, so a call that omits it filters on form type 1. A caller
                // must pass null explicitly to send no form type at all.
                if (formType.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@oa_form_type_id", DbType.Int32, formType.Value);
                }

                _db.AddInParameter(dbCommand, "@search_text", DbType.String, searchText);
                if (activeInd.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@active_ind", DbType.Int32, activeInd.Value);
                }

                // Ownership of the reader passes to the caller, who must close it to free the
                // connection.
                return _db.ExecuteReader(dbCommand);
            }
        }

        public int ApplicationFormSave(quateBex.nBusObjInterfaces.nOnlineApplication.IApplicationForm form, string PaymentXML, string feeRulesXML, string depositsXML)
        {

            // Saves an application form from the IApplicationForm values plus three XML strings
            // for payments, fee rules and deposits. It returns the form id that the procedure
            // writes to @return_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_oa_application_form_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, form.ApplicationFormId);

                _db.AddInParameter(dbCommand, "@effdate", DbType.DateTime, cNull.GetNull(form.EffectiveDate));
                _db.AddInParameter(dbCommand, "@enddate", DbType.DateTime, cNull.GetNull(form.EndDate));
                _db.AddInParameter(dbCommand, "@due_date", DbType.DateTime, cNull.GetNull(form.DueDate));
                _db.AddInParameter(dbCommand, "@description", DbType.String, cNull.GetNull(form.Name));
                _db.AddInParameter(dbCommand, "@active_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(form.ActiveInd));

                // form.GatewayAccount is dereferenced here, so it must not be null even when the
                // form has no gateway account id.
                _db.AddInParameter(dbCommand, "@gateway_id", DbType.Int32, cNull.GetNull(form.GatewayAccount.AccountId));
                _db.AddInParameter(dbCommand, "@fee_amt", DbType.Double, cNull.GetNull_Obsolete<decimal>(form.Fee));

                _db.AddInParameter(dbCommand, "@app_waiver_code", DbType.String, cNull.GetNull(form.WaiverCode));

                _db.AddInParameter(dbCommand, "@payment_xml", DbType.Xml, cNull.GetNull(PaymentXML));

                // FormType is sent as it is, without cNull.GetNull, so the form must always carry
                // a form type.
                _db.AddInParameter(dbCommand, "@oa_form_type_id", DbType.Int32, form.FormType);

                _db.AddInParameter(dbCommand, "@contract_type_id", DbType.Int32, cNull.GetNull(form.ContractTypeId));
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(form.SchoolYear));

                _db.AddInParameter(dbCommand, "@financial_aid_visible_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(form.FinancialAidVisible));

                _db.AddInParameter(dbCommand, "@fee_rules_xml", DbType.Xml, cNull.GetNull(feeRulesXML));

                //deposit
                _db.AddInParameter(dbCommand, "@deposits_xml", DbType.Xml, cNull.GetNull(depositsXML));

                _db.AddInParameter(dbCommand, "@eSig_nbr_required", DbType.Int32, cNull.GetNull(form.ESigNbr));

                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(form.last_modify_user_id));

                // InquiryAdmissionsInd is sent directly, while the grade list travels as XML in
                // @grades_xml.
                _db.AddInParameter(dbCommand, "@inquiry_admissions_ind", DbType.Boolean, form.InquiryAdmissionsInd);

                _db.AddInParameter(dbCommand, "@grades_xml", DbType.Xml, cNull.GetNull(form.GradesXML));

                _db.AddInParameter(dbCommand, "@deposit_method_type", DbType.Int32, cNull.GetNull(form.DepositMethodType));
                _db.AddInParameter(dbCommand, "@percentage", DbType.Double, cNull.GetNull_Obsolete<decimal>(form.Percentage));
                _db.AddInParameter(dbCommand, "@percentage_type_id", DbType.Int32, cNull.GetNull(form.PercentageTypeId));

                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                // If @return_id comes back NULL, Convert.ToInt32 throws InvalidCastException, so
                // the procedure must always set it.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }
        #endregion

        #region Application Field Data

        public int ApplicationFieldDataSave(quateBex.nBusObjInterfaces.nOnlineApplication.IFieldData field,
            int? sectionId)
        {
            // Saves one field value of an application and returns the id that the procedure writes
            // to @new_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_application_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                // The target is the applicant prospect id when it is present, and otherwise the
                // contract id. For example, with ApplicantProspectId null and ContractId 42, the
                // command sends 42. If both are null, ContractId.Value throws, so one of them must
                // be set.
                _db.AddInParameter(dbCommand, "@form_target_id", DbType.Int32,
                    field.ApplicantProspectId.HasValue ? field.ApplicantProspectId.Value : field.ContractId.Value);

                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, field.ApplicationFormId);
                // The element item, section and section item ids, the ordinal, the interest and
                // the dirty flag are optional and pass through cNull.GetNull. Data and XMLElement
                // are sent as plain strings.
                _db.AddInParameter(dbCommand, "@fbi", DbType.Int32, cNull.GetNull(field.FieldElementItemId));
                _db.AddInParameter(dbCommand, "@as", DbType.Int32, cNull.GetNull(sectionId));
                _db.AddInParameter(dbCommand, "@si", DbType.Int32, cNull.GetNull(field.SectionItemId));
                _db.AddInParameter(dbCommand, "@data", DbType.String, field.Data);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, field.last_modify_user_id);
                _db.AddInParameter(dbCommand, "@oa_application_id", DbType.Int32, cNull.GetNull(field.ApplicantDataId));
                _db.AddInParameter(dbCommand, "@ordinal", DbType.Int32, cNull.GetNull(field.Ordinal));
                _db.AddInParameter(dbCommand, "@interest", DbType.Int32, cNull.GetNull(field.Interest));
                _db.AddInParameter(dbCommand, "@isDirty", DbType.Boolean, cNull.GetNull(field.IsDirty));
                _db.AddInParameter(dbCommand, "@xml_element", DbType.String, field.XMLElement);
                _db.AddOutParameter(dbCommand, "@new_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@new_id"));
            }
        }

        public int ApplicationFormCopy(int applicationFormId, string applicationFormName)
        {
            // Copies a form under a new description and returns the new form id from
            // @new_application_form_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_application_form_copy"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId);
                _db.AddInParameter(dbCommand, "@description", DbType.String, applicationFormName);
                _db.AddOutParameter(dbCommand, "@new_application_form_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@new_application_form_id"));
            }
        }

        public DataSet ApplicationAttachmentsGet(int schoolId, int applicationFormId, int newId)
        {
            // Reads attachments for a pair of forms: newId goes to @oa_application_form_id and
            // applicationFormId to @old_form_id. A caller holding the id returned by
            // ApplicationFormCopy passes it as newId. ExecuteDataSet loads every row before
            // returning, so unlike the reader methods nothing is left open.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_attachments_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, schoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, newId);
                _db.AddInParameter(dbCommand, "@old_form_id", DbType.Int32, applicationFormId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        public void ApplicationFormDelete(int applicationFormId)
        {
            // Deletes the form within the current school and returns nothing.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_oa_application_form_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, applicationFormId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        #region Application Data

        public void ApplicationDataSubmit(int? loggedInUserId, int formId, string formXml, int? source)
        {
            // Submits a filled-in form as XML text. The text is sent as a String parameter rather
            // than as DbType.Xml.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_application_submit"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@form_id", DbType.Int32, formId);
                _db.AddInParameter(dbCommand, "@form_xml", DbType.String, formXml);
                // The inquiry source id is optional and passes through cNull.GetNull_Obsolete with
                // int as its type argument.
                _db.AddInParameter(dbCommand, "@inquiry_source_id", DbType.Int32, cNull.GetNull_Obsolete<int>(source));

                // With no logged-in user, @last_modify_user_id is left off the command, so the
                // procedure's default applies. This is how submissions without a signed-in user
                // are carried.
                if (loggedInUserId.HasValue)
                {
                    _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId.Value);
                }

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion

        public IDataReader ApplicationHasActiveApp(int userId)
        {
            // Reads whether the user has started an application in the current school. The answer
            // comes back as rows in the reader, which the caller must close.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_oa_has_application_started"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion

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
    }
}
