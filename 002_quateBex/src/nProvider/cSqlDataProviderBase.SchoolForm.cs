/*
 * Runs the stored procedures for schedule snapshots, online forms and their recipients, payment
 * setup, SSO settings, API call logs and buildings. Every public method follows one shape: build a
 * stored-procedure command, bind @school_id from SchoolId so the call is scoped to the current
 * school, bind the caller's values, then execute. Each method hands back a live IDataReader, an
 * in-memory DataSet, an id read from an output parameter, or nothing. The methods share no state
 * except SchoolId, so they can be called in any order. Ids are the one link between methods: an id
 * returned by one save is what later gets and saves take as input. BuildTypeList is the only
 * helper, and it only formats building types for BuildingAdd.
 */
using quateBex.nBusObjInterfaces.nAdmissions.SmartTuition;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nBusObjInterfaces.nOnlineForm;
using quateBex.nBusObjInterfaces.nSchedule;
using quateBex.nBusObjInterfaces.nSsatb;
using quateBex.nBusObjInterfaces.nVenue;
using quateBex.nDalInterfaces;
using quateBex.nProvider;
using clEnum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace quateBex.nProvider
{
    // SqlDataProviderBase DAL base class.
    // The methods in this class perform the actual data access.
    public abstract partial class cSqlDataProviderBase : IDbDataProviderForAdvisory, IDbDataProviderForAdmProfileSettings, IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmChecklist, IDbDataProviderForEnrollment, IDbDataProviderForEnrollmentContract, IDbDataProviderForIntermediateLM, IDbDataProviderForLti, IDbDataProviderForConnectRE, IDbDataProviderForMedical, IDbDataProviderForProspectChecklist, IDbDataProviderForSchedule, IDbDataProviderForSchoolForm, IDbDataProviderForPaymentServices, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb, IDbDataProviderForVenue, IDbDataProviderForFinancials
    {
        /// <summary>s the i_ schedule_ snapshot_ get.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="item">The item.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader ScheduleSnapshotGet(int loggedInUserId, int id, IScheduleSnapshot item)
        {
            // Loads one snapshot. Its header fields come back through output parameters, and the
            // row sets the procedure returns come back as the result.
            using (var cmd = _db.GetStoredProcCommand("dbo.si_schedule_snapshot_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddOutParameter(cmd, "@name", DbType.String, 100);
                _db.AddOutParameter(cmd, "@description", DbType.String, 4000);

                // ExecuteDataSet reads every result set to the end before it returns. ADO.NET
                // fills output parameters only after all results are consumed, so an ExecuteReader
                // call here would leave @name and @description unset when they are read below.
                DataSet reader = _db.ExecuteDataSet(cmd);

                // The item passed in is filled as a side effect, so it must not be null. Name and
                // Description come from the output parameters, and their declared sizes of 100 and
                // 4000 bound how many characters come back.
                item.Name = _db.GetParameterValueOrDefault<string>(cmd, "@name");
                item.Description = _db.GetParameterValueOrDefault<string>(cmd, "@description");
                // Id is copied from the argument, not read from the database, so the item carries
                // the requested id even when the procedure returns nothing for it.
                item.Id = id;

                // CreateDataReader gives a reader over the tables already loaded in memory. The
                // caller gets the rows in result-set order without holding a connection open.
                return reader.CreateDataReader();
            }
        }


        /// <summary>s the i_ schedule_ snapshot_ save.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="item">The item.</param>
        /// <returns>System.Int32.</returns>
        public int ScheduleSnapshotSave(int loggedInUserId, IScheduleSnapshot item)
        {
            // Saves a snapshot's name, description and terms, with the terms sent as an XML
            // string. loggedInUserId is recorded as the modifying user.
            using (var cmd = _db.GetStoredProcCommand("dbo.si_schedule_snapshot_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // @id is in-out: item.Id goes in, and whatever value the procedure leaves in it
                // comes back after execution.
                _db.AddInOutParameter(cmd, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(cmd, "@name", DbType.String, item.Name);
                _db.AddInParameter(cmd, "@description", DbType.String, item.Description);
                _db.AddInParameter(cmd, "@terms_xml", DbType.String, item.TermsXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);

                // The id is returned, not written back to item.Id, so a caller that saves a new
                // snapshot must take this return value to learn its id.
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }


        /// <summary>s the i_ schedule_ snapshot_ delete.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="item">The item.</param>
        public void ScheduleSnapshotDelete(int loggedInUserId, IScheduleSnapshot item)
        {
            // Only item.Id identifies the row; no other field of the item is sent.
            using (var cmd = _db.GetStoredProcCommand("dbo.si_schedule_snapshot_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, item.Id);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }


        /// <summary>s the i_ schedule_ snapshot_ summary_ list.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="schoolYearLabel">The school year label.</param>
        /// <param name="schoolLevelId">The school level identifier.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader ScheduleSnapshotSummaryList(int loggedInUserId, string schoolYearLabel, int schoolLevelId)
        {
            // Lists snapshots for one school year label and school level. Both filters are sent
            // exactly as given, with no handling of an empty label or a zero level id.
            using (var cmd = _db.GetStoredProcCommand("dbo.si_schedule_snapshot_summary_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@school_level_id", DbType.Int32, schoolLevelId);
                // ExecuteReader returns a reader that is still reading from the database. The
                // caller owns it and must close or dispose it; the same holds for every method
                // here that returns IDataReader.
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>s the i_ schedule_ snapshot_ restore.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="id">The identifier.</param>
        public void ScheduleSnapshotRestore(int loggedInUserId, int id)
        {
            // Applies the data stored in one snapshot, chosen by its id, and records
            // loggedInUserId as the modifying user.
            using (var cmd = _db.GetStoredProcCommand("dbo.si_schedule_snapshot_restore_data"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }


        /// <summary>s the t_ school_ form_ persona_ get.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="personaId">The persona identifier.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader SchoolFormPersonaGet(int loggedInUserId, int personaId)
        {
            // Calls the same procedure as SchoolFormGet but filters by @persona_id. The form-id
            // parameter is not added at all, and @viewer_id carries the logged-in user.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_school_form_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, personaId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>s the t_ school_ form_ get.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="onlineFormId">The online form identifier.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader SchoolFormGet(int loggedInUserId, int onlineFormId)
        {
            // Fetches one form by its id. The persona parameter is not added here, so the two
            // getters differ only in which key reaches the procedure.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_school_form_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, onlineFormId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }
  
        

        /// <summary>s the t_ school_ form_ save.</summary>
        /// <param name="form">The form.</param>
        /// <param name="PaymentXML">The payment XML.</param>
        /// <returns>System.Int32.</returns>
        public int SchoolFormSave(ISchoolForm form, string PaymentXML)
        {
            // Saves a form in one call: its dates and name, payment options, e-signature rules,
            // recipients and view roles. It returns the id the procedure reports in @return_id.
            using (var cmd = _db.GetStoredProcCommand("dbo.si_oa_application_form_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, form.ApplicationFormId);
                // Most scalar fields pass through cNull.GetNull or GetNull_Obsolete before
                // binding. PaymentSectionVisible, FormType, PersonaId, master_user_id and the two
                // XML strings are bound as they are.
                _db.AddInParameter(cmd, "@effdate", DbType.DateTime, cNull.GetNull(form.EffectiveDate));
                _db.AddInParameter(cmd, "@enddate", DbType.DateTime, cNull.GetNull(form.EndDate));
                _db.AddInParameter(cmd, "@due_date", DbType.DateTime, cNull.GetNull(form.DueDate));
                _db.AddInParameter(cmd, "@description", DbType.String, cNull.GetNull(form.Name));
                _db.AddInParameter(cmd, "@active_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(form.ActiveInd));
                _db.AddInParameter(cmd, "@payment_support_ind", DbType.Boolean, (form.PaymentSectionVisible));
                // GatewayAccount is dereferenced without a check. A form must always carry a
                // gateway account object, even when PaymentSectionVisible is false.
                _db.AddInParameter(cmd, "@gateway_id", DbType.Int32, cNull.GetNull(form.GatewayAccount.AccountId));
                _db.AddInParameter(cmd, "@fee_amt", DbType.Double, cNull.GetNull_Obsolete<decimal>(form.Fee));
                _db.AddInParameter(cmd, "@app_waiver_code", DbType.String, cNull.GetNull(form.WaiverCode));
                // The payment settings come from the separate PaymentXML argument rather than from
                // the form, and they are bound with DbType.Xml.
                _db.AddInParameter(cmd, "@payment_xml", DbType.Xml, cNull.GetNull(PaymentXML));
                _db.AddInParameter(cmd, "@deposit_method_type", DbType.Int32, cNull.GetNull(form.DepositMethodType));
                _db.AddInParameter(cmd, "@oa_form_type_id", DbType.Int32, form.FormType);
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, form.PersonaId);
                _db.AddInParameter(cmd, "@eSig_nbr_required", DbType.Int32, cNull.GetNull(form.ESigNbr));
                _db.AddInParameter(cmd, "@eSig_from", DbType.Int32, cNull.GetNull(form.ESigFrom));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, cNull.GetNull(form.last_modify_user_id));
                _db.AddInParameter(cmd, "@master_user_id", DbType.Int32, form.master_user_id);
                _db.AddInParameter(cmd, "@recipients_xml", DbType.String, form.RecipientsXml);
                _db.AddInParameter(cmd, "@notif_reminder_when_active", DbType.Boolean, cNull.GetNull_Obsolete<bool>(form.ReminderWhenActive));
                _db.AddInParameter(cmd, "@inline_edit_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(form.InlineEditInd));
                _db.AddInParameter(cmd, "@view_access_roles_xml", DbType.String, form.ViewAccessRoleXml);

                // The size of 4 is the byte width of an Int32.
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);

                // The value is read only after ExecuteNonQuery has finished. If the procedure
                // leaves @return_id null, Convert.ToInt32 throws InvalidCastException on
                // DBNull.Value.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }


        /// <summary>s the t_ online_ form_ notifications_ get.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="onlineFormId">The online form identifier.</param>
        /// <returns>DataSet.</returns>
        public DataSet OnlineFormNotificationsGet(int loggedInUserId, int onlineFormId)
        {
            // Returns the form's notification messages as a DataSet. Every result set is loaded
            // into memory before the method returns, so the caller does not need to close
            // anything.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_notif_messages_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, onlineFormId);

                DataSet reader = _db.ExecuteDataSet(cmd);

                return reader;
            }
        }


        /// <summary>s the t_ school_ form_ recipients_ get.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="onlineFormId">The online form identifier.</param>
        /// <param name="personaId">The persona identifier.</param>
        /// <param name="Selected">The selected.</param>
        /// <param name="Submitted">The submitted.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader SchoolFormRecipientsGet(int loggedInUserId, int? onlineFormId, int? personaId, bool? Selected, bool? Submitted)
        {
            // Lists the recipients of a form or persona. Every filter is nullable and passed on as
            // is, so callers narrow by any mix of form, persona, selected and submitted.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_form_recipient_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, onlineFormId);
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, personaId);
                _db.AddInParameter(cmd, "@selected_ind", DbType.Boolean, Selected);
                _db.AddInParameter(cmd, "@submitted_ind", DbType.Boolean, Submitted);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>s the t_ school_ form_ recipients_ finder.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="onlineFormId">The online form identifier.</param>
        /// <param name="formType">Type of the form.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="schoolYearLabel">The school year label.</param>
        /// <param name="gradeId">The grade identifier.</param>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="associationId">The association identifier.</param>
        /// <param name="searchText">The search text.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader SchoolFormRecipientsFinder(int loggedInUserId, int? onlineFormId, int? formType, int? roleId, string schoolYearLabel, int? gradeId, int? groupId, int? associationId, string searchText)
        {
            // Searches for candidate recipients. Each filter goes through unchanged, and the
            // nullable ones may be left null; the search text is a plain string parameter, not
            // built into SQL text here.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_form_recipient_finder"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@role_id", DbType.Int32, roleId);
                _db.AddInParameter(cmd, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(cmd, "@grade_id", DbType.Int32, gradeId);
                _db.AddInParameter(cmd, "@search_text", DbType.String, searchText);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, onlineFormId);
                _db.AddInParameter(cmd, "@oa_form_type_id", DbType.Int32, formType);
                return _db.ExecuteReader(cmd);
            }
        }


        //Forms
        /// <summary>s the o_ form_ unsubmit.</summary>
        /// <param name="formData">The form data.</param>
        public void OnlineFormUnsubmit(IOnlineFormData formData)
        {
            // Unsubmits one form entry, chosen by ApplicationDataId. The entry's own
            // last_modify_user_id is recorded as the modifier.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_form_unsubmit"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, formData.ApplicationDataId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, formData.last_modify_user_id);
                _db.ExecuteNonQuery(cmd);
            }
        }


        /// <summary>s the o_ form_ data_ delete.</summary>
        /// <param name="formData">The form data.</param>
        public void OnlineFormDataDelete(IOnlineFormData formData)
        {
            // Deletes one form entry. Unlike OnlineFormUnsubmit it also sends master_user_id, so
            // formData must carry both user ids.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_form_data_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, formData.ApplicationDataId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, formData.last_modify_user_id);
                _db.AddInParameter(cmd, "@master_user_id", DbType.Int32, formData.master_user_id);
                _db.ExecuteNonQuery(cmd);
            }
        }


        /// <summary>s the o_ form_ data_ export_ get.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="onlineFormId">The online form identifier.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader OnlineFormExportGet(int loggedInUserId, int onlineFormId)
        {
            // Returns all entry data for one form as a reader for export. Only the school id and
            // the form id are sent.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_form_data_export"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, onlineFormId);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>s the t_ school_ form_ emergency_ contact_ add.</summary>
        /// <param name="contact">The contact.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader SchoolFormEmergencyContactAdd(IFormEmergencyContactAdd contact)
        {
            // Adds an emergency contact to one form entry. FormDataId, SectionItemId, Ordinal and
            // BlockId place the contact, and the procedure's rows come back as a reader.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_form_emc_add"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, contact.last_modify_user_id);
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, contact.FormDataId);
                _db.AddInParameter(cmd, "@oa_section_item_id", DbType.Int32, contact.SectionItemId);
                _db.AddInParameter(cmd, "@ordinal", DbType.Int32, contact.Ordinal);
                _db.AddInParameter(cmd, "@oa_block_id", DbType.Int32, contact.BlockId);
                // The six contact, phone and relationship references pass through cNull.GetNull.
                // The four placement fields above are bound directly.
                _db.AddInParameter(cmd, "@ec_user_contact_id", DbType.Int32, cNull.GetNull(contact.UserContactId));
                _db.AddInParameter(cmd, "@phone_index_id", DbType.Int32, cNull.GetNull(contact.PhoneIndexId));
                _db.AddInParameter(cmd, "@relationship_user_id", DbType.Int32, cNull.GetNull(contact.RelationshipUserId));
                _db.AddInParameter(cmd, "@ec_contact_id", DbType.Int32, cNull.GetNull(contact.ContactId));
                _db.AddInParameter(cmd, "@ec_contact_phone_id", DbType.Int32, cNull.GetNull(contact.ContactPhoneId));
                _db.AddInParameter(cmd, "@ec_contact_email_id", DbType.Int32, cNull.GetNull(contact.ContactEmailId));
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>s the t_ form_ type_ get.</summary>
        /// <param name="formTypeId">The form type identifier.</param>
        /// <param name="onlineFormId">The online form identifier.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader OnlineFormTypeGet(int? formTypeId, int? onlineFormId)
        {
            // Looks up a form type by type id or by form id, with both passing through
            // cNull.GetNull. It is the only method here that sends no @school_id.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_form_type_get"))
            {
                _db.AddInParameter(cmd, "@oa_form_type_id", DbType.Int32, cNull.GetNull(formTypeId));
                _db.AddInParameter(cmd, "@oa_application_form_id", DbType.Int32, cNull.GetNull(onlineFormId));
                IDataReader result = _db.ExecuteReader(cmd);
                return result;
            }
        }


        /// <summary>s the o_ form_ type_ medical_ override.</summary>
        /// <param name="formData">The form data.</param>
        public void MedicalFormOverride(IOnlineFormData formData)
        {
            // Runs the medical override procedure for one form entry, chosen by ApplicationDataId.
            // The entry's last_modify_user_id is recorded as the modifier.
            using (var cmd = _db.GetStoredProcCommand("dbo.oa_form_medical_override"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@oa_application_id", DbType.Int32, formData.ApplicationDataId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, formData.last_modify_user_id);
                _db.ExecuteNonQuery(cmd);
            }
        }


        /// <summary>s the t_ payment_ template_ save.</summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="templateId">The template identifier.</param>
        public void BBSPTemplateSave(int loggedInUser, Guid templateId)
        {
            // Stores a payment template id for the current school, with loggedInUser recorded as
            // the modifier.
            using (var cmd = _db.GetStoredProcCommand("dbo.bbsp_template_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // DbType.Guid sends the value as a uniqueidentifier rather than as text.
                _db.AddInParameter(cmd, "@template_id", DbType.Guid, templateId);
                _db.ExecuteNonQuery(cmd);
            }
        }


        /// <summary>s the t_ payment_ services_ user_ save.</summary>
        /// <param name="masterUserId">The master user identifier.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <param name="currency">The currency.</param>
        /// <returns>System.Int32.</returns>
        public int PaymentServicesSave(int masterUserId, string userName, string password, string currency)
        {
            // Saves the school's payment service username, password and currency code, each passed
            // through cNull.GetNull. masterUserId is recorded as the modifier.
            using (var cmd = _db.GetStoredProcCommand("dbo.bbps_user_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@username", DbType.String, cNull.GetNull(userName));
                _db.AddInParameter(cmd, "@password", DbType.String, cNull.GetNull(password));
                _db.AddInParameter(cmd, "@currency_code", DbType.String, cNull.GetNull(currency));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);
                // The return value is ExecuteNonQuery's count of affected rows, not an id. It is
                // -1 when the procedure turns row counting off.
                return _db.ExecuteNonQuery(cmd);
            }
        }
        

        /// <summary>s the t_ payment_ gateway_ get.</summary>
        /// <param name="gatewaySettingsId">The gateway settings identifier.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader GatewayGet(int gatewaySettingsId)
        {

            // Gets one gateway's settings by settings id within the current school.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.payment_gateway_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@settings_id", DbType.Int32, gatewaySettingsId);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>s the t_ payment_ gateway_ list.</summary>
        /// <returns>IDataReader.</returns>
        public IDataReader GatewayList()
        {
            // Lists the current school's payment gateways; the school id is the only filter.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.payment_gateway_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>Smarts the sso settings get.</summary>
        /// <returns>DataSet.</returns>
        public DataSet SmartSsoSettingsGet()
        {
            // Loads the SSO settings into a DataSet. Every result set is in memory before the
            // method returns, so nothing stays open for the caller to close.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.smart_sso_settings_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                DataSet reader = _db.ExecuteDataSet(cmd);
                return reader;
            }
        }


        /// <summary>Smarts the sso settings save.</summary>
        /// <param name="smartSso">The smart sso.</param>
        public void SmartSsoSettingsSave(ISmartSso smartSso)
        {
            // Writes every SSO setting in one call: school code, API and secret keys, active flag
            // and role list as an XML string. The modifier is taken from the object itself.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.smart_sso_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@smart_school_code", DbType.String, smartSso.SmartSchoolCode);
                _db.AddInParameter(cmd, "@api_key", DbType.String, smartSso.ApiKey);
                _db.AddInParameter(cmd, "@secret_key", DbType.String, smartSso.SecretKey);
                _db.AddInParameter(cmd, "@active_ind", DbType.Boolean, smartSso.Active);
                _db.AddInParameter(cmd, "@roles_xml", DbType.String, smartSso.RolesXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, smartSso.last_modify_user_id);
                _db.ExecuteNonQuery(cmd);
            }
        }



        /// <summary>Smarts the sso export list get.</summary>
        /// <returns>IDataReader.</returns>
        public IDataReader SmartSsoExportListGet()
        {
            // Runs the SSO export list procedure for the current school and returns its rows.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.smart_sso_export_list_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>Smarts the sso export generate.</summary>
        /// <param name="loggedInUserId">The logged in user identifier.</param>
        /// <param name="roleId">The role identifier.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader SmartSsoExportGenerate(int loggedInUserId, int roleId)
        {
            // Generates an SSO export for one role and returns its rows. The user is sent as
            // @logged_in_user_id, not the @last_modify_user_id that the save methods use.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.smart_sso_export_generate"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@export_role_id", DbType.Int32, roleId);
                _db.AddInParameter(cmd, "@logged_in_user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }
        

        /// <summary>Ssatb_s the school_ request_ get.</summary>
        /// <param name="jobId">The job identifier.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader SsatbSchoolRequestGet(int jobId)
        {
            // Gets the stored request record for one job id within the current school.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ssatb_school_request_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@job_id", DbType.Int32, jobId);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>Ssatb_s the school_ request_ save.</summary>
        /// <param name="request">The request.</param>
        public void SsatbSchoolRequestSave(ISchoolRequest request)
        {
            // Saves a job's last request time, with LastRequest passed through cNull.GetNull.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ssatb_school_request_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@job_id", DbType.Int32, request.JobId);
                _db.AddInParameter(cmd, "@last_request_date", DbType.DateTime, cNull.GetNull(request.LastRequest));
                // Reading .Value throws InvalidOperationException when last_modify_user_id has no
                // value, so the request must carry a modifier before it is saved.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, request.last_modify_user_id.Value);
                _db.ExecuteNonQuery(cmd);
            }
        }


        /// <summary> Saves the ssatb api log.</summary>
        /// <param name="entry">The entry.</param>
        /// <returns>System.Int32.</returns>
        public int SsatbApiLogSave(IApiLogEntry entry)
        {
            // Logs one outbound API call for a job: its start and end times, request type, URL and
            // payload, retry flag, and response status and body.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ssatb_api_log_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@job_id", DbType.Int32, entry.JobId);
                // The two times and the status code pass through cNull.GetNull; the string fields
                // are bound as they are.
                _db.AddInParameter(cmd, "@request_begin", DbType.DateTime, cNull.GetNull(entry.RequestBegin));
                _db.AddInParameter(cmd, "@request_end", DbType.DateTime, cNull.GetNull(entry.RequestEnd));
                _db.AddInParameter(cmd, "@request_type", DbType.String, entry.RequestType);
                _db.AddInParameter(cmd, "@url", DbType.String, entry.Url);
                _db.AddInParameter(cmd, "@request_data", DbType.String, entry.RequestData);
                _db.AddInParameter(cmd, "@retry_ind", DbType.String, entry.Retry);
                _db.AddInParameter(cmd, "@response_status_code", DbType.Int32, cNull.GetNull(entry.ResponseStatusCode));
                _db.AddInParameter(cmd, "@response_status_desc", DbType.String, entry.ResponseStatusDesc);
                _db.AddInParameter(cmd, "@response_data", DbType.String, entry.ResponseData);

                // This is the new log row's id. SsatbLogFoliosGet and SsatbSaoLogSave take the
                // same id as @ssatb_api_log_id to tie their rows to this call.
                _db.AddOutParameter(cmd, "@ssatb_api_log_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);

                // As with the other output ids, Convert.ToInt32 throws if the procedure leaves the
                // value null.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@ssatb_api_log_id"));
            }
        }


        /// <summary>Gets the log folios from log.</summary>
        /// <param name="logId">The log identifier.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader SsatbLogFoliosGet(int logId)
        {
            // Reads the rows tied to one API log entry, keyed by the id that SsatbApiLogSave
            // returned.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ssatb_api_log_folios_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@ssatb_api_log_id", DbType.Int32, logId);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary> Saves the ssatb SAO log.</summary>
        /// <param name="entry">The student sao entry.</param>
        /// <returns>System.Int32.</returns>
        public int SsatbSaoLogSave(IStudentSao entry)
        {
            // Saves one student record against its API log entry and returns the procedure's
            // @return_id.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ssatb_sao_log_save"))
            {
                // SaoId passes through cNull.GetNull; LogId and the dates are bound as they are.
                _db.AddInParameter(cmd, "@ssatb_sao_id", DbType.Int32, cNull.GetNull(entry.SaoId));
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@ssatb_api_log_id", DbType.Int32, entry.LogId);
                // The three dates are read from entry.SchoolStudent, which must be non-null.
                _db.AddInParameter(cmd, "@ssatb_create_date", DbType.DateTime, entry.SchoolStudent.CreateDate);
                _db.AddInParameter(cmd, "@ssatb_completion_date", DbType.DateTime, entry.SchoolStudent.CompletionDate);
                _db.AddInParameter(cmd, "@ssatb_last_update", DbType.DateTime, entry.SchoolStudent.LastUpdateDate);

                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);

                return Convert.ToInt32(_db.GetParameterValue(cmd, "@return_id"));
            }
        }


        /// <summary>Gets the list.</summary>
        /// <returns>IDataReader.</returns>
        public IDataReader BuildingOfferingTypeList()
        {
            // Lists the building offering types for the current school.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.building_offering_type_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>s the t_ sp_ building_ get.</summary>
        /// <param name="buildingId">The building identifier.</param>
        /// <returns>IDataReader.</returns>
        public IDataReader BuildingGet(int buildingId)
        {
            // Returns the rows for one building id within the current school.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_building_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@building_id", DbType.Int32, buildingId);
                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>s the t_ sp_ building_ list.</summary>
        /// <returns>IDataReader.</returns>
        public IDataReader BuildingList()
        {
            // Returns the building and room rows for the current school in one reader.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.building_and_room_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }


        private static string BuildTypeList(IEnumerable<cEnum.BuildingType> list)
        {
            // Both a null list and an empty list give an empty string, because String.Join over no
            // items also returns one.
            if (list == null)
            {
                return "";
            }

            // Each enum member is cast to its int value before joining. Members whose values are 2
            // and 5 give "2,5", in the order the list yields them, with duplicates kept.
            return String.Join(",", list.Select(n => (int)n));
        }


        /// <summary>Buildings the add.</summary>
        /// <param name="loggedInUser">The logged in user.</param>
        /// <param name="building">The building.</param>
        /// <param name="dormOffering">The dorm offering.</param>
        /// <returns>System.Int32.</returns>
        public int BuildingAdd(int loggedInUser, IBuilding building, IOffering dormOffering)
        {
            // Adds a building and returns its id from @output_param. For a dormitory it also sends
            // the offering settings taken from dormOffering.
            using (var cmd = _db.GetStoredProcCommand("dbo.pd_building_add"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@building_name", DbType.String, building.BuildingName);
                // The types go as one comma-separated string built by BuildTypeList, which is
                // empty when BuildingTypes is null.
                _db.AddInParameter(cmd, "@building_type_list", DbType.String, BuildTypeList(building.BuildingTypes));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                // The dormitory parameters are added only when BuildingTypes contains Dormitory.
                // Otherwise dormOffering is never read and may be null, and the procedure gets no
                // such parameters at all rather than nulls.
                if (building.BuildingTypes != null && building.BuildingTypes.Any(buildingType => buildingType == cEnum.BuildingType.Dormitory))
                {
                    // CourseLength is bound as Decimal. The two grade plan group ids and the
                    // description pass through cNull.GetNull, while the flags and level number go
                    // as they are.
                    _db.AddInParameter(cmd, "@course_length", DbType.Decimal, dormOffering.CourseLength);
                    _db.AddInParameter(cmd, "@level_num", DbType.Int32, dormOffering.LevelNum);
                    _db.AddInParameter(cmd, "@inactive", DbType.Boolean, dormOffering.Inactive);
                    _db.AddInParameter(cmd, "@attendance_required", DbType.Boolean, dormOffering.AttendanceRequired);
                    _db.AddInParameter(cmd, "@standard_grade_plan_group_id", DbType.Int32, cNull.GetNull(dormOffering.StandardGradePlanGroupId));
                    _db.AddInParameter(cmd, "@assessment_grade_plan_group_id", DbType.Int32, cNull.GetNull(dormOffering.AssessmentGradePlanGroupId));
                    _db.AddInParameter(cmd, "@building_description", DbType.String, cNull.GetNull(dormOffering.CourseDescription));
                }

                // The output parameter comes after the optional dormitory parameters.
                // Stored-procedure parameters are matched by name, so their position does not
                // matter.
                _db.AddOutParameter(cmd, "@output_param", DbType.Int32, 4);
                _db.ExecuteNonQuery(cmd);

                // The value is read after execution; Convert.ToInt32 throws if the procedure
                // leaves it null.
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@output_param"));
            }
        }

        public int SchoolFormSave(ISchoolForm form)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_oa_application_form_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, form.ApplicationFormId);
                _db.AddInParameter(dbCommand, "@effdate", DbType.DateTime, cNull.GetNull(form.EffectiveDate));
                _db.AddInParameter(dbCommand, "@enddate", DbType.DateTime, cNull.GetNull(form.EndDate));
                _db.AddInParameter(dbCommand, "@due_date", DbType.DateTime, cNull.GetNull(form.DueDate));
                _db.AddInParameter(dbCommand, "@description", DbType.String, cNull.GetNull((object)form.Name));
                _db.AddInParameter(dbCommand, "@active_ind", DbType.Boolean, cNull.GetNull_Obsolete<bool>(form.ActiveInd));
                _db.AddInParameter(dbCommand, "@oa_form_type_id", DbType.Int32, form.FormType);
                _db.AddInParameter(dbCommand, "@persona_id", DbType.Int32, form.PersonaId);
                _db.AddInParameter(dbCommand, "@eSig_nbr_required", DbType.Int32, cNull.GetNull(form.ESigNbr));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, cNull.GetNull(form.last_modify_user_id));
                _db.AddInParameter(dbCommand, "@recipients_xml", DbType.String, form.RecipientsXml);
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);

                return (Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id")));
            }
        }

        public IDataReader SchoolFormRecipientsGet(int loggedInUserId, int? onlineFormId, int? personaId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_form_recipient_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, onlineFormId);
                _db.AddInParameter(dbCommand, "@persona_id", DbType.Int32, personaId);

                return (_db.ExecuteReader(dbCommand));
            }
        }

        public IDataReader SchoolFormRecipientsFinder(int loggedInUserId, int? onlineFormId,
            int? roleId, string schoolYearLabel, int? gradeId, int? groupId, int? associationId, string searchText)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.oa_form_recipient_finder"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, roleId);
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, schoolYearLabel);
                _db.AddInParameter(dbCommand, "@grade_id", DbType.Int32, gradeId);
                _db.AddInParameter(dbCommand, "@search_text", DbType.String, searchText);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId);
                _db.AddInParameter(dbCommand, "@oa_application_form_id", DbType.Int32, onlineFormId);

                return (_db.ExecuteReader(dbCommand));
            }
        }

        public int BuildingAdd(int loggedInUser, IBuilding building)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_building_add"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@building_name", DbType.String, building.BuildingName);
                _db.AddInParameter(cmd, "@building_type_list", DbType.String, BuildTypeList(building.BuildingTypes));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddOutParameter(cmd, "@output_param", DbType.Int32, 4);

                _db.ExecuteNonQuery(cmd);
                return Convert.ToInt32(_db.GetParameterValue(cmd, "@output_param"));
            }
        }

        public int BuildingSave(int loggedInUser, IBuilding building)
        {
            int returnValue;
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_building_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@building_id", DbType.Int32, building.BuildingId);
                _db.AddInParameter(cmd, "@building_name", DbType.String, building.BuildingName);
                _db.AddInParameter(cmd, "@building_type_list", DbType.String, BuildTypeList(building.BuildingTypes));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, building.OfferingType);
                _db.AddInParameter(cmd, "@rooms_xml", DbType.String, building.RoomListXml);

                _db.ExecuteNonQuery(cmd);
                returnValue = 0;
            }
            return returnValue;
        }
    }
}
