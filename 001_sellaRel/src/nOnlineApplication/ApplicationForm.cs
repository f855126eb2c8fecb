/*
 * Extends the online form with contract, grade, fee-rule and deposit data, and implements the
 * fetch, create, update and copy paths for these forms. A fetch fills the base columns, parses the
 * payment options, loads fee rules for fee-supporting types, and loads deposits and notifications
 * according to the form type. Create saves the record first, so the new id exists before
 * notifications are stamped with it. Update also sends payment options, fee rules and deposits as
 * XML. Grades are held either as a list or as XML, and each is built lazily from the other.
 * Copying duplicates the record in the database and then copies every attachment file to its new
 * name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex;
using sellaRel.nDataConn.Providers;
using System.Data;
using sellaRel.nOnlineForm;
using clEnum;
using sellaRel.nEnrollmentContract;
using sellaRel.nNotification;
using sellaRel.nOnlineDataLoad;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class ApplicationForm : OnlineForm, IApplicationForm
    {
        #region Variables
        /// <summary>
        /// These fields cache one grade set in two forms. Setting either the list or the XML clears
        /// the other, and the matching getter rebuilds it on demand.
        /// </summary>
        private List<ApplicationFormGrade> _grades;
        private string _gradesList;
        private string _gradesXml;
        #endregion
        #region Object Properties
        [DALColumn("contracts_generated_ind")]
        [DataMember]
        public bool HasGeneratedContracts { get; set; }

        [DALColumn("contract_type_id")]
        [DataMember]
        public int? ContractTypeId { get; set; }

        [DALColumn("school_year_label")]
        [DataMember]
        public string SchoolYear { get; set; }

        [DataMember, DALColumn("contract_type_name")]
        public string ContractTypeName { get; set; }

        [DataMember]
        public string DisplayName
        {
            get
            {
                // Only contract forms fall back to a built name. For example, a contract with an
                // empty Name, type name Tuition and school year 2024-25 shows "Tuition 2024-25";
                // other types always show Name.
                return FormType == (int)cEnum.OnlineFormType.Contract ? (String.IsNullOrEmpty(Name) ? ContractTypeName + " " + SchoolYear : Name) : Name;
            }
        }

        [DALColumn("financial_aid_visible_ind")]
        [DataMember]
        public bool FinancialAidVisible { get; set; }

        [DALColumn("grades_list")]
        [DataMember]
        public string GradesList
        {
            get
            {
                // A value already set by the setter or read from the grades_list column wins. Only
                // an empty value is rebuilt from the grade XML, through the Grades getter.
                if (string.IsNullOrEmpty(_gradesList) && !string.IsNullOrEmpty(GradesXML))
                {
                    _gradesList = ApplicationFormGrade.GetGradeList(Grades);
                }
                return _gradesList;
            }

            set { _gradesList = value; }
        }

        [DataMember]
        public List<FeeRule> FeeRules { get; set; }

        [DataMember]
        public List<ContractDeposit> ContractDeposits { get; set; }

        [DataMember]
        public decimal? Percentage { get; set; }

        [DALColumn("percentage_type_id")]
        [DataMember]
        public int? PercentageTypeId { get; set; }

        [DataMember]
        [DALColumn("inquiry_admissions_ind")]
        public bool InquiryAdmissionsInd { get; set; }

        [DALColumn("migrate_status")]
        [DataMember]
        public int? InquiryMigrateStatus { get; set; }

        [DALColumn("migrated_form_ind")]
        [DataMember]
        public bool MigratedFormInd { get; set; }

        [DataMember]
        [DALColumn("notif_recipient_email_type_id")]
        public int? SendNotifEmailId { get; set; }

        [DALColumn("form_grades_xml")]
        public string GradesXML
        {
            get
            {
                // When no XML is held, it is generated from the grade list. With neither set, the
                // result is null.
                if (string.IsNullOrEmpty(_gradesXml) && _grades != null)
                {
                    _gradesXml = ApplicationFormGrade.GenerateGradesXml(_grades);
                }

                return _gradesXml;
            }
            set
            {
                // Clearing the list forces the next Grades read to parse this new XML instead of
                // returning stale entries.
                _gradesXml = value;
                _grades = null;
            }
        }

        [DataMember]
        public List<ApplicationFormGrade> Grades
        {
            get
            {
                // The list is parsed from the XML only on first use, and is then reused until
                // either setter runs.
                if (_grades == null && !string.IsNullOrEmpty(_gradesXml))
                {
                    _grades = ApplicationFormGrade.FillGrades(_gradesXml);
                }

                return _grades;
            }
            set
            {
                _grades = value;
                _gradesXml = null;
            }
        }
        #endregion
        #region Constructors
        public ApplicationForm()
        { }
        #endregion
        /// <summary>
        /// Get all application forms for school
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="activeApps"></param>        
        /// <param name="formType"></param>
        /// <returns></returns>
        public static List<ApplicationForm> ApplicationFormGet(int schoolId, int? loggedInUserId, bool activeApps, int formType, string searchText, bool? activeInd, int? prospectInstanceId)
        {
            List<ApplicationForm> forms;

            // A null form id asks the provider for every form that matches the filters.
            forms = cCBO.FillList<ApplicationForm>(DbProviderFactory.GetDbProvider(schoolId).ApplicationFormGet(null, loggedInUserId, activeApps, prospectInstanceId, formType, searchText, activeInd));

            foreach (ApplicationForm form in forms)
            {
                if (!string.IsNullOrEmpty(form.PaymentXML))
                {
                    form.FillPaymentOptions(form.PaymentXML);
                }

                // Fee rules, deposits and notifications are loaded only when a user id is given.
                // Without one, each form carries just its columns and payment options.
                if (loggedInUserId != null)
                {
                    if (form.SupportsFeeRules())
                    {
                        form.FeeRules = FeeRule.FormFeeRuleGet(schoolId, loggedInUserId.Value, form.ApplicationFormId.Value, true);
                    }

                    switch (form.FormType)
                    {
                        case (int)cEnum.OnlineFormType.Contract:
                            form.ContractDeposits = ContractDeposit.ContractDepositListGet(schoolId, loggedInUserId.Value, form.ApplicationFormId.Value, true);
                            form.NotificationsGet(schoolId, loggedInUserId.Value);
                            break;
                        case (int)cEnum.OnlineFormType.Inquiry:
                            form.NotificationsGet(schoolId, loggedInUserId ?? 0);
                            break;
                    }
                }
            }

            return forms;
        }

        /// <summary>
        /// Get Application Form      
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="applicationFormId"></param>
        /// <param name="prospectInstanceId"></param>
        /// <returns></returns>
        public static ApplicationForm ApplicationFormGet(int schoolId, int loggedInUserId, int? applicationFormId, int? prospectInstanceId)
        {
            // Loads one form with the same enrichment as the list version, but always includes fee
            // rules, deposits and notifications.
            ApplicationForm form = cCBO.FillType<ApplicationForm>(
                DbProviderFactory.GetDbProvider(schoolId).ApplicationFormGet(applicationFormId, loggedInUserId, false, prospectInstanceId, null, null, null));

            if (!string.IsNullOrEmpty(form.PaymentXML))
            {
                form.FillPaymentOptions(form.PaymentXML);
            }

            if (form.SupportsFeeRules())
            {
                form.FeeRules = FeeRule.FormFeeRuleGet(schoolId, loggedInUserId, form.ApplicationFormId.Value, true);
            }

            switch (form.FormType)
            {
                case (int)cEnum.OnlineFormType.Contract:
                    form.ContractDeposits = ContractDeposit.ContractDepositListGet(schoolId, loggedInUserId, form.ApplicationFormId.Value, true);
                    form.NotificationsGet(schoolId, loggedInUserId);
                    break;
                case (int)cEnum.OnlineFormType.Inquiry:
                    form.NotificationsGet(schoolId, loggedInUserId);
                    break;
            }

            return form;
        }

        public static List<int> ApplicationHasActiveForm(int schoolId, int userId)
        {
            List<int> activeApp = null;

            // Only the first row is examined, because every path through the loop body ends in a
            // break. A non-empty form user id gives [1, id], a checklist user id gives [2, id],
            // and an empty reader or a row with neither gives null.
            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).ApplicationHasActiveApp(userId))
            {
                while (reader.Read())
                {
                    // A DBNull column turns into an empty string through ToString, so a null
                    // column counts as empty here.
                    if (!string.IsNullOrEmpty(reader["form_user_id"].ToString()))
                    {
                        // application
                        activeApp = new List<int>() { 1, (int)reader["form_user_id"] };
                        break;
                    }
                    else if (!string.IsNullOrEmpty(reader["checklist_user_id"].ToString()))
                    {
                        // checklist
                        activeApp = new List<int>() { 2, (int)reader["checklist_user_id"] };
                        break;
                    }
                    else
                        activeApp = null;

                    break;
                }
            }

            return activeApp;
        }
                
        protected override void CommonValidation()
        {
            // Only admission forms require a name, and only a null one fails. An empty string
            // passes this check.
            if (this.Name == null && this.FormType == (int)cEnum.OnlineFormType.Application)
            {
                throw new nBlExceptions.cBLException("Name is required.", nBlExceptions.ExceptionCode.INCOMPLETE);
            }
        }

        // create application form
        protected override int CreateObject(int loggedInUserId)
        {
            // Both save paths replace a null gateway account with an empty one before the provider
            // reads it.
            if (this.GatewayAccount == null)
                this.GatewayAccount = new GatewayAccount();

            // Insert new record
            this.ApplicationFormId = DbProviderFactory.GetDbProvider(school_id.Value).ApplicationFormSave(this, "", null, null);

            // The id assigned by the insert must be in place before these calls, because
            // NotificationSave copies it into each template's context value.
            if (this.FormType == (int)cEnum.OnlineFormType.Inquiry)
            {
                // Confirmation and admin templates for information requests are both saved with
                // the SFISent action. Only the admin template gets the recipient list.
                this.NotificationSave(this.ConfirmNotification, null, (int)cEnum.NotificationType.SFISentMessage, (int)cEnum.NotificationAction.SFISent, (int)cEnum.ContextLabelEnum.OnBoardInquiryForm, loggedInUserId);
                this.NotificationSave(this.AdminNotification, this.AdminRecipients, (int)cEnum.NotificationType.SFIReceivedMessage, (int)cEnum.NotificationAction.SFISent, (int)cEnum.ContextLabelEnum.OnBoardInquiryForm, loggedInUserId);
            }
            else if (this.FormType == (int)cEnum.OnlineFormType.Contract)
            {
                // The reminder is saved first because NotificationQueueManage reads the ActionID
                // that NotificationSave sets. Only the queue entry depends on the reminder's
                // active flag and dates.
                this.NotificationSave(this.RemindNotification, null, (int)cEnum.NotificationType.ContractExpireReminder, (int)cEnum.NotificationAction.ContractDue, (int)cEnum.ContextLabelEnum.EnrollmentContractForm, loggedInUserId);
                if (this.RemindNotification != null)
                {
                    this.NotificationQueueManage(this.RemindNotification);
                }
            }

            return this.ApplicationFormId.Value;
        }
        
        protected override int UpdateObject(int loggedInUserId)
        {
            string feeRulesXml;
            string depositsXml;

            // Check attributes
            if (this.GatewayAccount == null)
                this.GatewayAccount = new GatewayAccount();

            // Fee-rule and deposit XML stay null unless the form type needs them. When the form is
            // created, the insert sends no payment, fee or deposit XML at all.
            feeRulesXml = null;
            depositsXml = null;

            if (this.SupportsFeeRules())
            {
                feeRulesXml = FeeRule.GenerateRulesXml(this.FeeRules);
            }

            // Deposits are sent only for contract forms whose deposit method postpones all
            // deposits.
            if (this.FormType == (int)cEnum.OnlineFormType.Contract
                && this.DepositMethodType == (int)cEnum.DepositMethodType.PostponeAll)
            {
                depositsXml = ContractDeposit.GenerateDepositsXml(this.ContractDeposits);
            }

            // Payment options come from GetPmtOptionsXML, which is null when PaymentOptions is
            // null. The provider's return value is not used, and the existing id is returned.
            DbProviderFactory.GetDbProvider(school_id.Value).ApplicationFormSave(this, this.GetPmtOptionsXML(), feeRulesXml, depositsXml);

            if (this.FormType == (int)cEnum.OnlineFormType.Inquiry)
            {
                this.NotificationSave(this.ConfirmNotification, null, (int)cEnum.NotificationType.SFISentMessage, (int)cEnum.NotificationAction.SFISent, (int)cEnum.ContextLabelEnum.OnBoardInquiryForm, loggedInUserId);
                this.NotificationSave(this.AdminNotification, this.AdminRecipients, (int)cEnum.NotificationType.SFIReceivedMessage, (int)cEnum.NotificationAction.SFISent, (int)cEnum.ContextLabelEnum.OnBoardInquiryForm, loggedInUserId);
            }
            else if (this.FormType == (int)cEnum.OnlineFormType.Contract)
            {
                this.NotificationSave(this.RemindNotification, null, (int)cEnum.NotificationType.ContractExpireReminder, (int)cEnum.NotificationAction.ContractDue, (int)cEnum.ContextLabelEnum.EnrollmentContractForm, loggedInUserId);
                if (this.RemindNotification != null)
                {
                    this.NotificationQueueManage(this.RemindNotification);
                }
            }

            return this.ApplicationFormId.Value;
        }

        public static int ApplicationFormCopy(int schoolId, int loggedInUserId, int applicationFormId, string applicationFormName)
        {
            ApplicationForm application;
            DataSet attachments;
            int newApplicationFormId;

            string oldAttachment, newAttachment;

            // The source form is loaded first because its FormType decides which attachment folder
            // the files are copied in.
            application = ApplicationFormGet(schoolId, loggedInUserId, applicationFormId, null);
            
            // Insert new record
            newApplicationFormId = DbProviderFactory.GetDbProvider(schoolId).ApplicationFormCopy(applicationFormId, applicationFormName, loggedInUserId);

            // get a list of attachments
            attachments = DbProviderFactory.GetDbProvider(schoolId).ApplicationAttachmentsGet(applicationFormId, newApplicationFormId);
            // Each row pairs a source form's attachment name with the name it takes under the new
            // form. A DBNull value in either column makes the string cast throw.
            foreach (DataRow row in attachments.Tables[0].Rows)
            {
                oldAttachment = (string)row["old_attachment"];
                newAttachment = (string)row["el_attachment"];
                ApplicationForm.CopyFile(oldAttachment, newAttachment, schoolId, applicationFormId, newApplicationFormId, application.FormType);
            }

            return newApplicationFormId;
        }
}
}
