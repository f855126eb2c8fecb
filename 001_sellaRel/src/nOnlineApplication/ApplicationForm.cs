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
using System.Data;
using sellaRel.nOnlineForm;
using clEnum.cEnum;
using sellaRel.nEnrollmentContract;
using sellaRel.nNotification;
using System.Configuration;
using System.Linq;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Globalization;
using sellaRel.nBlExceptions;
using clCCProcessing.nUtils;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using Newtonsoft.Json;
using clFileUtils;
using sellaRel.nCCProcessing;
using clCache;
using clCCProcessing;
using sellaRel.nUserManagement;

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
        public static ApplicationForm ApplicationFormGet(int schoolId, int loggedInUserId, int? applicationFormId, int? prospectInstanceId = null)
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

    // Members that only ApplicationForm.2.cs had (that copy stays out of the build).
        private decimal? _fee;
        private string _waiverCode;
        private string _paymentXML;
        private IGatewayAccount _gatewayAccount;
        private List<int> _paymentOptions;
        private int? _depositMethodType;
        [DataMember, DALColumn("fee_amt")]
        public decimal? Fee
        {
            get { return _fee; }
            set { _fee = value; }
        }
        [DataMember, DALColumn("app_waiver_code")]
        public string WaiverCode
        {
            get { return _waiverCode; }
            set { _waiverCode = value; }
        }
        [DALColumn("payment_xml"), DataMember]
        public string PaymentXML
        {
            get { return this._paymentXML; }
            set { this._paymentXML = value; }
        }
        [DataMember, DALSubInfo(typeof(GatewayAccount)), JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]  //#183532 keep the derived GatewayAccount type when serializing
        public IGatewayAccount GatewayAccount
        {
            get { return _gatewayAccount; }
            set { _gatewayAccount = value; }
        }
        [DataMember]
        public List<int> PaymentOptions
        {
            get { return this._paymentOptions; }
            set { this._paymentOptions = value; }
        }
        [DataMember, DALColumn("deposit_method_type")]
        public int? DepositMethodType
        {
            get { return _depositMethodType; }
            set { _depositMethodType = value; }
        }
        //<summary>Process given payment info.
        //Calls CheckWaiver to see if the user is even submitting any payments</summary>
        public static int SubmitPayment(int schoolId, int loggedInUserId, SectionItem data)
        {
            AppCategoryEnum appCategory;
            switch (data.FormTypeId)
            {
                case 1:  //Application Form
                    appCategory = AppCategoryEnum.FormOnlineApp;
                    break;
                case 2:  //ReEnrollment Contract Form
                    appCategory = AppCategoryEnum.FormVersion;
                    break;
                default:
                    throw new cBLException("Form Type is required.", ExceptionCode.ValidationError);
            }
            int transAppCategory = (int)appCategory;
            if (appCategory == AppCategoryEnum.FormOnlineApp && WaiverCheck(schoolId, loggedInUserId, data))
            {
                //notify applicant of app sumbittion
                ApplicationSection.QueueNotificationOnlineAppSubmit(schoolId, loggedInUserId, GetApplicationId(data));
                return 1;
            }

            CCPAccountInfo CCInfo = Payment.CCPAccountInfoGet(schoolId, transAppCategory, data.ApplicationFormId.Value);
            CCPProcessingInfo processingInfo = GetProcessingInfo(data, CCInfo, schoolId);

            if ((appCategory == AppCategoryEnum.FormVersion) && (processingInfo.ChargeAmount == 0))
            {
                SavePayment(schoolId, loggedInUserId, data, processingInfo, CCInfo);
            }
            else
            {
                //server side edit checks for the payment entry
                Payment.ValidatePayment(processingInfo);

                if (!cCCUtils.CheckPaymentInfo(processingInfo))
                {
                    throw new cBLException(cCCUtils.GetNoPaymentInfoMessage(appCategory), ExceptionCode.DataLengthError);
                }
                if (processingInfo.ChargeAmount > 0)
                {
                    if (processingInfo.IsEFT && CCInfo.Gateway == CCGatewayEnum.Cash)
                    {
                        throw new cBLException("Currently selected payment gateway does not support " +
                            "EFT transactions.", ExceptionCode.DataLengthError);
                    }

                    if (Payment.ProcessCreditCard(transAppCategory, ref CCInfo, ref processingInfo, schoolId))
                    {
                        SavePayment(schoolId, loggedInUserId, data, processingInfo, CCInfo);
                        Payment.TransactionLogSave(transAppCategory, schoolId, loggedInUserId, CCInfo, processingInfo, "");
                    }
                    else
                    {
                        Payment.FailureLogSave(transAppCategory, schoolId, loggedInUserId, CCInfo, processingInfo, "",
                            GeneratePaymentInfoXMLForFailure(data, processingInfo), null, null, null, null, null, processingInfo.TransPK);
                        return 0;
                    }
                }
            }
            //Part of RR-96
            if (appCategory == AppCategoryEnum.FormOnlineApp)
            {
                //notify applicant of app sumbittion
                ApplicationSection.QueueNotificationOnlineAppSubmit(schoolId, loggedInUserId, GetApplicationId(data));
            }

            return 1;
        }
        //<summary>Update the applicant-data with payment info</summary>
        public static void SavePayment(int schoolId, int loggedInUserId, SectionItem data, CCPProcessingInfo payment, CCPAccountInfo account)
        {
            int? applicantProspectId = 0;
            int? contractId = 0;
            int? applicantId = 0;

            foreach (FieldElementItem child in data.FieldElementItems)
            {
                if (child.FieldItem != null && child.FieldItem.FieldData != null
                    && child.FieldItem.FieldData.FieldId == 2)
                {
                    applicantProspectId = child.FieldItem.FieldData.ApplicantProspectId;
                    applicantId = child.FieldItem.FieldData.ApplicantDataId;
                    contractId = child.FieldItem.FieldData.ContractId;
                    break;
                }
            }

            if (account.CCPEnabled)
            {
                XElement payXML = XElement.Parse(payment.PaymentXML);
                XElement childElm = new XElement("fbi");
                childElm.SetAttributeValue("id", 215);
                childElm.SetAttributeValue("data", account.CCPTransID);
                payXML.Add(childElm); //add transaction number to xml

                childElm = new XElement("fbi");
                childElm.SetAttributeValue("id", 216);
                childElm.SetAttributeValue("data", account.CCPTransResult);
                payXML.Add(childElm); //add transaction result to xml

                //put back the xml string
                payment.PaymentXML = payXML.ToString();
            }

            FieldData form = new FieldData()
            {
                school_id = schoolId,
                ApplicantProspectId = applicantProspectId,
                ContractId = contractId,
                ApplicationFormId = data.ApplicationFormId.Value,
                last_modify_user_id = loggedInUserId,
                FieldElementItemId = 0,
                ApplicantDataId = applicantId, //The only way to update the applicant who's submitt this application
                Data = payment.PaymentXML,
                XMLElement = "Payment"
            };

            form.MakeDirty();
            form.UpdateApplication(loggedInUserId, null);
        }
        //<summary>Checks if the user has a valid waiver code with the form.
        //if true - deletes all the payment info</summary>
        public static bool WaiverCheck(int schoolId, int loggedInUserId, SectionItem data)
        {
            bool hasWaiver = false;

            ApplicationForm form = ApplicationFormGet(schoolId, loggedInUserId, data.ApplicationFormId.Value, null);

            if (!String.IsNullOrEmpty(form.WaiverCode))
            {
                IFieldData waiver = GetWaiverFromData(data);

                if (waiver != null)
                {
                    if (form.WaiverCode.Trim() == waiver.Data.ToString().Trim())
                    {
                        FieldData card = new FieldData();

                        XElement elmFields = new XElement("Payment"); //build the xml for the submission to replace the old paymentXML
                        foreach (FieldElementItem child in data.FieldElementItems)
                        {
                            if (child.FieldItem != null && child.FieldItem.FieldData != null
                                && (child.FieldItem.FieldData.FieldId == 200 || child.FieldItem.FieldData.FieldId == 201))
                            {
                                XElement childElm = new XElement("fbi");
                                childElm.SetAttributeValue("id", child.FieldItem.FieldData.FieldId.ToString(CultureInfo.InvariantCulture));
                                childElm.SetAttributeValue("data", child.FieldItem.FieldData.Data);
                                elmFields.Add(childElm);
                            }
                        }

                        card.school_id = schoolId;
                        card.ApplicationFormId = waiver.ApplicationFormId;
                        card.ApplicantProspectId = waiver.ApplicantProspectId;
                        card.last_modify_user_id = loggedInUserId;
                        card.FieldElementItemId = waiver.FieldElementItemId;
                        card.ApplicantDataId = waiver.ApplicantDataId;
                        card.Data = elmFields.ToString();
                        card.XMLElement = "Payment";

                        card.MakeDirty();
                        card.UpdateApplication(loggedInUserId, null);

                        hasWaiver = true;
                    }
                    else
                    {
                        throw new cBLException("Invalid Waiver Code.", ExceptionCode.DataLengthError);
                    }
                }
            }
            return hasWaiver;
        }
        public static CCPProcessingInfo GetProcessingInfo(SectionItem data, CCPAccountInfo account, int schoolId)
        {
            CCPProcessingInfo processingInfo = new CCPProcessingInfo();

            XElement elmFields = new XElement("Payment"); //build the xml for the submission to PC -- this is also the content for FieldData[1]
            foreach (FieldElementItem child in data.FieldElementItems)
            {
                if (child.FieldItem == null || child.FieldItem.FieldData == null || child.FieldItem.FieldData.Data == null)
                    continue; //no data for this item

                XElement childElm = new XElement("fbi");
                childElm.SetAttributeValue("id", child.FieldItem.FieldData.FieldId.ToString(CultureInfo.InvariantCulture));
                childElm.SetAttributeValue("data", (child.FieldItem.FieldData.FieldId == 206 || child.FieldItem.FieldData.FieldId == 313) ? String.Empty :
                    (child.FieldItem.FieldData.FieldId == 205 || child.FieldItem.FieldData.FieldId == 311 || child.FieldItem.FieldData.FieldId == 236 || child.FieldItem.FieldData.FieldId == 312) ?
                    cCCUtils.MaskCCNumber(child.FieldItem.FieldData.Data.ToString().Trim()) : child.FieldItem.FieldData.Data.ToString().Trim()); //PR-17 - need to mask the credit card number to make sure it is not stored in report table in clear text
                elmFields.Add(childElm);

                //record specific payment info
                if (child.FieldBlockId == 203 ||
                    child.FieldBlockId == 300)
                {
                    processingInfo.FirstName = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 204 ||
                    child.FieldBlockId == 301)
                {
                    processingInfo.LastName = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 228 ||
                    child.FieldBlockId == 302)
                {
                    processingInfo.Address = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 231 ||
                    child.FieldBlockId == 305)
                {
                    processingInfo.City = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 232 ||
                    child.FieldBlockId == 306)
                {
                    if (child.FieldItem.FieldData.Data != null && child.FieldItem.FieldData.Data.ToString().Length > 0)
                        processingInfo.State = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 235 ||
                    child.FieldBlockId == 320)
                {
                    if (child.FieldItem.FieldData.Data != null && child.FieldItem.FieldData.Data.ToString().Length > 0)
                        processingInfo.State = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 234 ||
                    child.FieldBlockId == 308)
                {
                    string countryText = child.FieldItem.FieldData.Data.ToString().Trim();
                    if (countryText != null && countryText.Length > 0 && countryText != "United States")
                    {
                        // lookup for the code
                        List<Country> countryList = Address.CountryGet(schoolId);
                        foreach (Country _country in countryList)
                        {
                            if (_country.country_name.Trim() == countryText.Trim())
                            {
                                processingInfo.Country = _country.country_code;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // default to US
                        processingInfo.Country = "US";
                    }
                }
                if (child.FieldBlockId == 233 ||
                    child.FieldBlockId == 307)
                {
                    processingInfo.PostalCode = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 205 ||
                    child.FieldBlockId == 311)
                {
                    processingInfo.CardNumber = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 206 ||
                    child.FieldBlockId == 313)
                {
                    processingInfo.CardCCV = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 207 ||
                    child.FieldBlockId == 314)
                {
                    processingInfo.CardExpiration = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 199 ||
                    child.FieldBlockId == 309)
                {
                    processingInfo.ChargeAmount = Convert.ToDouble(child.FieldItem.FieldData.Data);
                }
                if (child.FieldBlockId == 236 ||
                    child.FieldBlockId == 312)
                {
                    processingInfo.BankAccountNum = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 237 ||
                    child.FieldBlockId == 315)
                {
                    processingInfo.BankRoutingNum = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 238 ||
                    child.FieldBlockId == 316)
                {
                    processingInfo.BankAccountType = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 239 ||
                    child.FieldBlockId == 317)
                {
                    processingInfo.BankAccountHolderType = child.FieldItem.FieldData.Data.ToString().Trim();
                }
                if (child.FieldBlockId == 202 ||
                    child.FieldBlockId == 310)
                {
                    switch (Convert.ToInt32(child.FieldItem.FieldData.Data))
                    {
                        case 1:
                            processingInfo.PaymentType = "visa";
                            processingInfo.CardType = "visa";
                            break;
                        case 2:
                            processingInfo.PaymentType = "mastercard";
                            processingInfo.CardType = "mastercard";
                            break;
                        case 3:
                            processingInfo.PaymentType = "discover";
                            processingInfo.CardType = "discover";
                            break;
                        case 4:
                            processingInfo.PaymentType = "american express";
                            processingInfo.CardType = "american express";
                            break;
                        case 5:
                            processingInfo.PaymentType = "eft";
                            processingInfo.CardType = "eft";
                            break;
                    }

                    if (processingInfo.PaymentType.ToLower() == "eft")
                    {
                        processingInfo.IsEFT = true;
                    }
                    else
                    {
                        processingInfo.IsEFT = false;
                    }
                    processingInfo.TransPK = Convert.ToInt32(child.FieldItem.FieldData.ApplicantDataId);
                }
            }

            switch (data.FormTypeId)
            {
                case 1:  //Application Form
                    processingInfo.ChargeComment = "Online Application";
                    processingInfo.TransType = "OA";
                    break;
                case 2:  //ReEnrollment Contract Form
                    processingInfo.ChargeComment = "ReEnrollment Contract";
                    processingInfo.TransType = "RC";
                    break;
            }
            processingInfo.IsRecurrence = false; //RR-1420 -- recurrence is never derived from the charge comment
            processingInfo.PaymentXML = elmFields.ToString();

            return processingInfo;
        }
        //<summary>Get the information from the data block where it was marked as a waiver code</summary>
        public static IFieldData GetWaiverFromData(SectionItem data)
        {
            IFieldData waiver = null;

            foreach (FieldElementItem child in data.FieldElementItems)
            {
                if (child.FieldItem != null && child.FieldItem.FieldData != null && child.FieldItem.FieldData.Data != null)
                    if (child.FieldItem.FieldData.FieldId == 201)
                    {
                        if (child.FieldItem.FieldData.Data.ToString().Length > 0)
                        {
                            waiver = child.FieldItem.FieldData;
                        }
                    }
            }

            return waiver;
        }
        private static string GeneratePaymentInfoXMLForFailure(SectionItem data, CCPProcessingInfo paymentInfo)
        {
            int? prospectId = 0;
            int? contractId = 0;
            int? applicantId = 0;

            foreach (FieldElementItem child in data.FieldElementItems)
            {
                if (child.FieldItem != null && child.FieldItem.FieldData != null && child.FieldItem.FieldData.FieldId == 2)
                {
                    prospectId = child.FieldItem.FieldData.ApplicantProspectId;
                    applicantId = child.FieldItem.FieldData.ApplicantDataId;
                    contractId = child.FieldItem.FieldData.ContractId;
                    break;
                }
            }

            XElement parentNode = (data.FormTypeId == 1) ?
                new XElement("ONLINEAPP") : new XElement("REENROLLMENTCONTRACT");

            parentNode.SetAttributeValue("application_form_id", cNull.CheckNull(data.ApplicationFormId).ToString(CultureInfo.InvariantCulture));

            if (prospectId.HasValue)
                parentNode.SetAttributeValue("prospect_instance_id", prospectId.ToString());

            if (contractId.HasValue)
                parentNode.SetAttributeValue("contract_id", contractId.ToString());

            parentNode.SetAttributeValue("application_id", cNull.CheckNull(applicantId).ToString(CultureInfo.InvariantCulture));
            parentNode.SetAttributeValue("firstname", cNull.CheckNull(paymentInfo.FirstName).ToString(CultureInfo.InvariantCulture));
            parentNode.SetAttributeValue("lastname", cNull.CheckNull(paymentInfo.LastName).ToString(CultureInfo.InvariantCulture));
            parentNode.SetAttributeValue("payment_type", cNull.CheckNull(paymentInfo.PaymentType).ToString(CultureInfo.InvariantCulture));
            parentNode.SetAttributeValue("card_type", cNull.CheckNull(paymentInfo.CardType).ToString(CultureInfo.InvariantCulture));
            parentNode.SetAttributeValue("address", cNull.CheckNull(paymentInfo.Address).ToString(CultureInfo.InvariantCulture));
            parentNode.SetAttributeValue("city", cNull.CheckNull(paymentInfo.City).ToString(CultureInfo.InvariantCulture));
            parentNode.SetAttributeValue("state", cNull.CheckNull(paymentInfo.State).ToString(CultureInfo.InvariantCulture));
            parentNode.SetAttributeValue("zip", cNull.CheckNull(paymentInfo.PostalCode).ToString(CultureInfo.InvariantCulture));
            parentNode.SetAttributeValue("acctnum", cCCUtils.MaskCCNumber(paymentInfo.CardNumber.ToString().Trim()));
            parentNode.SetAttributeValue("ccv", String.Empty);
            parentNode.SetAttributeValue("exp", cNull.CheckNull(paymentInfo.CardExpiration).ToString(CultureInfo.InvariantCulture));
            return parentNode.ToString();
        }
        private static int GetApplicationId(SectionItem data)
        {
            int applicantId = 0;

            foreach (FieldElementItem child in data.FieldElementItems)
            {
                if (child.FieldItem != null && child.FieldItem.FieldData != null && child.FieldItem.FieldData.FieldId == 2)
                {
                    if (child.FieldItem.FieldData.ApplicantDataId.HasValue)
                        applicantId = child.FieldItem.FieldData.ApplicantDataId.Value;

                    break;
                }
            }

            return applicantId;
        }
        protected static void CopyFile(string source, string destination, int schoolId, int oldId, int newId)
        {
            string folderPath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + schoolId.ToString() + "\\admissions\\onlineapp\\";
            string sourcePath = folderPath + source;
            string destinationPath = folderPath + destination;

            if (Directory.Exists(folderPath))
            {
                if (File.Exists(sourcePath))
                {
                    File.Copy(sourcePath, destinationPath);
                }
            }
        }
        protected bool supportsFeeRules()
        {
            return (this.FormType == 1 || this.FormType == 2); //form type 1 (prospect) and type 2(Rentollment Contract) support fee rules hence Deposit Rules.

        }
}
}
