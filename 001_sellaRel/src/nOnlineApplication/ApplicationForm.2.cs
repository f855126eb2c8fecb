/*
 * Loads, saves, copies and takes payment for one kind of online form record. The static
 * ApplicationFormGet overloads read rows through the school's data provider and then attach more
 * data by form type: payment options parsed from PaymentXML, fee rules, contract deposits and
 * notifications. CreateObject and UpdateObject write the object back through ApplicationFormSave
 * and then queue notifications by form type. SubmitPayment runs the payment path in this order:
 * WaiverCheck, GetProcessingInfo, Payment.ProcessCreditCard, then SavePayment or a failure log.
 * Grades are held both as a list and as XML, and each form is rebuilt lazily from the other.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;

using sellaRel.nBlExceptions;
using clCCProcessing.nUtils;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using Newtonsoft.Json; //#183532 Gateway Data Source object could not be serialized

using clEnum.nEmail.cEmail;
using clEnum.nEmail;

using clEnum.cEnum;
using clCCProcessing.nUtils;
using sellaRel.nCCProcessing;
using sellaRel.nEnrollmentContract;
using sellaRel.nRegistrationDataExtension;
using sellaRel.nUserManagement;

namespace sellaRel.nOnlineApplication
{
    /// <summary>
    /// Serialized with an empty data-contract namespace. KnownType(GatewayAccount) is needed
    /// because the GatewayAccount member is declared as the interface IGatewayAccount, and
    /// DataContractSerializer must be told which concrete type may appear there.
    /// </summary>
    [DataContract(Namespace = "")]   
    [KnownType(typeof(GatewayAccount))]
    public class ApplicationForm : sellaRel.nOnlineForm.OnlineForm, quateBex.nBusObjInterfaces.nOnlineApplication.IApplicationForm
    {

        /// <summary>
        /// _grades and _gradesXml hold the same grades in two forms. Each setter clears the other
        /// field, and each getter rebuilds its own field from the other when it is empty, so only
        /// one of them has to be current at a time.
        /// </summary>
        private List<ApplicationFormGrade> _grades;
        private string _gradesList;
        private string _gradesXml;
        private decimal? _fee;
        private string _waiverCode;
        private string _paymentXML;
        private bool _hasGeneratedContracts;
        private IGatewayAccount _gatewayAccount;
        /// <summary>
        /// Filled from PaymentXML by FillPaymentOptions when a form is loaded, and turned back into
        /// XML by GetPmtOptionsXML when UpdateObject saves.
        /// </summary>
        private List<int> _paymentOptions;
        private int? _contractTypeId;
        private string _schoolYear;
        private string _contractTypeName;
        private bool _bFinancialAidVisible = false;
        private List<FeeRule> _feerules;
        private List<ContractDeposit> _deposits;
        private int? _depositMethodType;
        private decimal? _percentage;
        private int? _percentageTypeId;
        private bool _inquiry_admissions_ind = false; //FormType 2 specific: Inquiry type (formerly admissions prospect) Online App
        private int? _inquiryMigrateStatus;
        private bool _migrated_form_ind = false;

        #region DataMembers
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

        [DALColumn("contracts_generated_ind"), DataMember]
        public bool HasGeneratedContracts
        {
            get { return this._hasGeneratedContracts; }
            set { this._hasGeneratedContracts = value; }
        }

        /// <summary>
        /// With TypeNameHandling.Objects, Json.NET writes a type name for this value and reads it
        /// back on deserialization. Without it, Json.NET could not create an instance for a member
        /// declared as an interface.
        /// </summary>
        [DataMember, DALSubInfo(typeof(GatewayAccount)), JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]  //#183532 keep the derived GatewayAccount type when serializing
        public IGatewayAccount GatewayAccount
        {
            get { return _gatewayAccount; }
            set { _gatewayAccount = value; }
        }

        /// <summary>
        /// Has no DALColumn of its own. It is read and written only through the payment_xml column,
        /// via FillPaymentOptions and GetPmtOptionsXML.
        /// </summary>
        [DataMember]
        public List<int> PaymentOptions
        {
            get { return this._paymentOptions; }
            set { this._paymentOptions = value; }
        }

        [DataMember, DALColumn("contract_type_id")]
        public int? ContractTypeId { get { return _contractTypeId; } set { _contractTypeId = value; } }

        [DataMember, DALColumn("school_year_label")]
        public string SchoolYear { get { return _schoolYear; } set { _schoolYear = value; } }

        [DataMember, DALColumn("contract_type_name")]
        public string ContractTypeName { get { return _contractTypeName; } set { _contractTypeName = value; } }

        [DataMember]
        public string DisplayName
        {
            get
            {
                // Computed and read-only. For form type 2 with a null or empty Name it joins
                // ContractTypeName and SchoolYear with a space. For example, "Standard" and "Y1"
                // give "Standard Y1". Every other form type returns Name as it is, even when it is
                // empty.
                return (this.FormType == 2) ? (String.IsNullOrEmpty(this.Name) ? this.ContractTypeName + ' ' + this.SchoolYear : this.Name) : this.Name;
            }
        }

        [DataMember, DALColumn("financial_aid_visible_ind")]
        public bool FinancialAidVisible
        {
            get { return _bFinancialAidVisible; }
            set { _bFinancialAidVisible = value; }
        }

        [DataMember, DALColumn("grades_list")]
        public string GradesList
        {
            get
            {
                // Built only when no list string is stored yet. Reading GradesXML here may first
                // generate the XML from _grades. Example: _gradesList is null and _grades holds
                // two grades, so GradesXML produces XML, the check passes, and GetGradeList builds
                // the string from those two grades. Once the string is set it is cached, and later
                // changes to Grades do not refresh it.
                if (String.IsNullOrEmpty(_gradesList) && !String.IsNullOrEmpty(this.GradesXML))
                {
                    _gradesList = ApplicationFormGrade.GetGradeList(this.Grades);
                }
                return _gradesList;
            }
            set
            {
                _gradesList = value;
            }
        }

        #region FormType 4 fields
        /// <summary>
        /// Loaded only when supportsFeeRules is true. UpdateObject turns it into XML with
        /// FeeRule.GenerateRulesXml.
        /// </summary>
        [DataMember]
        public List<FeeRule> FeeRules   //FR-IV-8519 -- added Fee Rules
        {
            get { return _feerules; }
            set { _feerules = value; }
        }
        #endregion //FormType 4 fields

        #region FormType 2 fields

        /// <summary>
        /// Loaded for form type 2 by both ApplicationFormGet overloads. UpdateObject writes it only
        /// when DepositMethodType is 2.
        /// </summary>
        [DataMember]
        public List<ContractDeposit> ContractDeposits
        {
            get { return _deposits; }
            set { _deposits = value; }
        }

        [DataMember, DALColumn("deposit_method_type")]
        public int? DepositMethodType
        {
            get { return _depositMethodType; }
            set { _depositMethodType = value; }
        }

        [DataMember]
        public decimal? Percentage
        {
            get { return _percentage; }
            set { _percentage = value; }
        }

        [DataMember, DALColumn("percentage_type_id")]
        public int? PercentageTypeId
        {
            get { return _percentageTypeId; }
            set { _percentageTypeId = value; }
        }

        [DALColumn("inquiry_admissions_ind"), DataMember]
        public bool InquiryAdmissionsInd
        {
            get { return this._inquiry_admissions_ind; }
            set { this._inquiry_admissions_ind = value; }
        }

        [DataMember, DALColumn("migrate_status")]
        public int? InquiryMigrateStatus
        {
            get { return _inquiryMigrateStatus; }
            set { _inquiryMigrateStatus = value; }
        }

        [DALColumn("migrated_form_ind"), DataMember]
        public bool MigratedFormInd
        {
            get { return this._migrated_form_ind; }
            set { this._migrated_form_ind = value; }
        }

        #endregion //FormType 2 fields   

        #region shared fields
        /// <summary>
        /// Carries no DataMember, so serialized copies exchange grades only through the Grades
        /// list. This property is the column-mapped form.
        /// </summary>
        [DALColumn("form_grades_xml")]
        public string GradesXML
        {
            get
            {
                // Rebuilds the XML from the list only when the XML is empty and a list exists.
                // Otherwise the stored value, which may be null, is returned.
                if (String.IsNullOrEmpty(_gradesXml) && this._grades != null)
                {
                    _gradesXml = ApplicationFormGrade.GenerateGradesXml(this._grades);
                }
                return _gradesXml;
            }
            set
            {
                // Assigning new XML clears the list, so the next read of Grades parses this value
                // again.
                _gradesXml = value;
                this._grades = null;
            }
        }

        [DataMember]
        public List<ApplicationFormGrade> Grades
        {
            get
            {
                // Parses the XML only when no list is cached. If both are empty, null is returned
                // rather than an empty list.
                if (_grades == null && !String.IsNullOrEmpty(_gradesXml))
                {
                    _grades = ApplicationFormGrade.FillGrades(_gradesXml);
                }
                return _grades;
            }
            set
            {
                // Clearing the XML makes GradesXML regenerate itself from the new list the next
                // time it is read.
                _grades = value;
                this._gradesXml = null;
            }
        }
        #endregion //shared fields
        #endregion //DataMembers

        //<summary>Get the applicaion FormJSON information</summary>
        #region ApplicationFormGet
        /// <param name="schoolId">school_id of the schoos db to use</param>
        /// <param name="loggedInUserId">Passing means it's being accessed from a management UI</param>
        /// <param name="activeApps">Can be ignored fr management</param>
        /// <param name="formType">1: prospect, 2: checklist, 3:prepayment (not used yet), 4: Event Registration Form</param>
        /// <param name="searchText">Used in a multi-search case and also single search</param>
        /// <param name="activeInd">to show on active or inactive or either</param>
        /// <param name="prospectInstanceId">can be null</param>
        public static List<ApplicationForm> ApplicationFormGet(int schoolId, int? loggedInUserId, bool activeApps, int formType, string searchText, bool? activeInd, int? prospectInstanceId)
        {
            // The provider is resolved from the school id on each call. Every other database call
            // in this file does the same.
            IDbDataProvider db = DbProviderFactory.GetDbProvider(schoolId);
            // Passing null as the form id asks the provider for every form that matches the
            // filters, instead of a single form.
            List<ApplicationForm> forms = cCBO.FillList<ApplicationForm>(
                db.ApplicationFormGet(null, loggedInUserId, activeApps, prospectInstanceId, formType, searchText, activeInd));          
            foreach (ApplicationForm form in forms)
            {
                // Payment options are parsed for every caller. Forms with no payment XML keep
                // PaymentOptions as null.
                if (string.IsNullOrEmpty(form.PaymentXML) == false)
                {
                    form.FillPaymentOptions(form.PaymentXML);
                }
                // Fee rules, deposits and notifications are attached only when a user id is given.
                // Without one, each form carries only its columns and payment options.
                if (loggedInUserId.HasValue)
                {
                    if (form.supportsFeeRules())
                    {
                        // Reads ApplicationFormId.Value, so each row returned must carry a form
                        // id.
                        form.FeeRules = FeeRule.FormFeeRuleGet(schoolId, loggedInUserId.Value, form.ApplicationFormId.Value, true);
                    }

                    // Only form types 2 and 4 get extra data here. Type 2 gets deposits plus
                    // notifications, and type 4 gets notifications only.
                    switch (form.FormType)
                    {
                        case 2:
                            form.ContractDeposits = ContractDeposit.ContractDepositListGet(schoolId, loggedInUserId.Value, form.ApplicationFormId.Value, true);
                            form.NotificationsGet(schoolId, loggedInUserId.Value);
                            break;
                        case 4:
                            form.NotificationsGet(schoolId, loggedInUserId ?? 0);  //FR-IV-9004 -- fetch for form_type 4 as well
                            break;
                    }
                }
            }
            return forms;
        }
        #endregion

        //<summary>Get the applicaion FormJSON information</summary>
        #region ApplicationFormGet

        public static ApplicationForm ApplicationFormGet(int schoolId, int loggedInUserId, int? applicationFormId, int? prospectInstanceId) //ONLINE-2379
{
            IDbDataProvider db = DbProviderFactory.GetDbProvider(schoolId);
            // Fetches one form by id. The form type, search text and active filters are passed as
            // null, and activeApps is false.
            ApplicationForm form = cCBO.FillType<ApplicationForm>(db.ApplicationFormGet(applicationFormId, loggedInUserId, false, prospectInstanceId, null, null, null));
            if (!String.IsNullOrEmpty(form.PaymentXML))
            {
                form.FillPaymentOptions(form.PaymentXML);
            }

            // This overload always returns a non-null GatewayAccount by giving the form an empty
            // GatewayAccount when none was loaded. The list overload does not do this.
            if (form.GatewayAccount == null)
            {
                GatewayAccount paymentGateway = new GatewayAccount();
                form.GatewayAccount = paymentGateway;
            }

            // Unlike the list overload, this one always has a user id, so fee rules, deposits and
            // notifications are loaded with no further check.
            if (form.supportsFeeRules())
            {
                form.FeeRules = FeeRule.FormFeeRuleGet(schoolId, loggedInUserId, form.ApplicationFormId.Value, true);
            }

            //RR-76
            switch (form.FormType)
            {
                case 2:
                    form.ContractDeposits = ContractDeposit.ContractDepositListGet(schoolId, loggedInUserId, form.ApplicationFormId.Value, true);
                    form.NotificationsGet(schoolId, loggedInUserId);
                    break;
                case 4:
                    form.NotificationsGet(schoolId, loggedInUserId);
                    break;
            }
            return form;
        }
        #endregion

        //<summary>If the user is in the middle of an application - this will return the application's id</summary>
        #region ApplicationHasActiveForm
        public static List<int> ApplicationHasActiveForm(int schoolId, int userId)
        {
            // Returns a two-item list: a kind code (1 or 2) followed by an id. It returns null
            // when the reader has no rows or when both columns are empty.
            List<int> activeForm = null;

            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).ApplicationHasActiveApp(userId))
                while (reader.Read())
                {
                    // DBNull.ToString() gives an empty string, so a NULL column counts as empty.
                    // Example: form_user_id NULL and checklist_user_id 17 give {2, 17}.
                    // form_user_id is checked first and wins when both are set.
                    if (!String.IsNullOrEmpty(reader["form_user_id"].ToString()))
                        activeForm = new List<int> { 1, (int)reader["form_user_id"] };
                    else if (!String.IsNullOrEmpty(reader["checklist_user_id"].ToString()))
                        activeForm = new List<int> { 2, (int)reader["checklist_user_id"] };
                    else
                        activeForm = null;
                    // Only the first row is used. The break ends the loop after it.
                    break;
                }

            return activeForm;
        }
        #endregion

        //<summary>Validates given data</summary>   
        #region CommonValidation
        protected override void CommonValidation()
        {
            // Only form type 1 needs a name, and only a null name is rejected. An empty string
            // still passes.
            if (this.Name == null && this.FormType == 1)
            {
                throw new cBLException("Name is required.", ExceptionCode.ValidationError);
            }
        }
        #endregion

        //<summary>Creates a new record</summary>
        #region CreateObject
        protected override int CreateObject(int loggedInUserId)
        {

            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "ApplicationForm.CreateObject", cEnum.ActionType.EventView);

            // Makes sure the provider always gets a non-null GatewayAccount to save with the form.
            if (this.GatewayAccount == null)
            {
                GatewayAccount paymentGateway = new GatewayAccount();
                this.GatewayAccount = paymentGateway;
            }

            // The first save passes an empty payment-options string and null fee-rule and deposit
            // XML. Those values are written only later, by UpdateObject. The new id returned is
            // stored on the object before the notifications run.
            this.ApplicationFormId = DbProviderFactory.GetDbProvider(this.school_id.Value).ApplicationFormSave(this, "", null, null);

            // Notifications are saved after the form save, so ApplicationFormId is already set
            // when they run. Only form types 4 and 2 queue anything here.
            switch (this.FormType)
            {
                case 4:
                    //create notification queue for confirmation email (using rule Id 30) for notification type Patron (2) and Email Format Id 64 Post on Form Submit
                    NotificationSave(this.ConfirmNotification, null, 2, 64, 30, loggedInUserId);

                    //create notification queue for admin notification (using rule Id 30) for notification type Administrator (1) and Email Format Id 64 Post on Form Submit
                    NotificationSave(this.AdminNotification, this.AdminRecipients, 1, 64, 30, loggedInUserId);
                    break;
                case 2:
                    //create notification queue for the reminder email (using rule Id 33) for notification type 4 and Email Format Id 66
                    NotificationSave(this.RemindNotification, null, 4, 66, 33, loggedInUserId);

                    // NotificationSave is called even when RemindNotification is null, but
                    // NotificationQueueManage runs only when it is present.
                    if (this.RemindNotification != null)
                        NotificationQueueManage(this.RemindNotification);
                    break;
            }

            return this.ApplicationFormId.Value;
        }
        #endregion

        //<summary>Update fields in the temp applicant
        //This is used to update form status and completion date</summary>
        #region UpdateObject
        protected override int UpdateObject(int loggedInUserId)
        {
            // Follows the same steps as CreateObject, and also writes payment options, fee rules
            // and deposits in the same save call.
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "ApplicationForm.UpdateObject", cEnum.ActionType.EventView);

            if (this.GatewayAccount == null)
            {
                GatewayAccount paymentGateway = new GatewayAccount();
                this.GatewayAccount = paymentGateway;
            }

            // These stay null when they do not apply, so the provider receives null rather than an
            // empty XML document for them.
            string rulesXml = null;
            string depositsXml = null;

            if (supportsFeeRules())
            {
                rulesXml = FeeRule.GenerateRulesXml(this.FeeRules);
            }

            // Deposit XML is built only for form type 2 with DepositMethodType 2. Any other method
            // type sends null, even when ContractDeposits holds items.
            if (this.FormType == 2 && this.DepositMethodType == 2)
            {
                depositsXml = ContractDeposit.GenerateDepositsXml(this.ContractDeposits);
            }
            // GetPmtOptionsXML returns null when PaymentOptions is null and "<Payment />" when the
            // list is empty. The provider therefore sees these two cases as different values.
            DbProviderFactory.GetDbProvider(this.school_id.Value).ApplicationFormSave(this, GetPmtOptionsXML(), rulesXml, depositsXml);

            // Queues the same notifications, with the same arguments, as CreateObject does for
            // form types 4 and 2.
            switch (this.FormType)
            {
                case 4:
                    //create notification queue for confirmation email (using rule Id 30) for notification type Patron (2) and Email Format Id 64 Post on Form Submit
                    NotificationSave(this.ConfirmNotification, null, 2, 64, 30, loggedInUserId);

                    //create notification queue for admin notification (using rule Id 30) for notification type Administrator (1) and Email Format Id 64 Post on Form Submit
                    NotificationSave(this.AdminNotification, this.AdminRecipients, 1, 64, 30, loggedInUserId);
                    break;
                case 2:
                    //create notification queue for the reminder email (using rule Id 33) for notification type 4 and Email Format Id 66
                    NotificationSave(this.RemindNotification, null, 4, 66, 33, loggedInUserId);

                    if (this.RemindNotification != null)
                        NotificationQueueManage(this.RemindNotification);
                    break;
            }

            // Returns the id the object already has. The save call's return value is not used on
            // update.
            return this.ApplicationFormId.Value;
        }
        #endregion

        //<summary>Copy form function</summary>
        #region ApplicationFormCopy
        public static int ApplicationFormCopy(int schoolId, int loggedInUserId, int applicationFormId, string applicationFormName)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ApplicationForm.ApplicationFormCopy", cEnum.ActionType.EventView);

            // The provider copies the form under the new name. Its return value is the method's
            // result and also serves as the new id for reading attachments and copying files.
            int fieldElementItemId = DbProviderFactory.GetDbProvider(schoolId).ApplicationFormCopy(applicationFormId, applicationFormName);

            //GetAttachment for used by active applications section items
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).ApplicationAttachmentsGet(schoolId, applicationFormId, fieldElementItemId);

            // Each row pairs an existing file name with the name its copy should get. Both names
            // sit in the same school folder that CopyFile builds.
            foreach (DataRow attachment in ds.Tables[0].Rows)
            {
                string source = (string)attachment["old_attachment"];
                string destination = (string)attachment["el_attachment"];
                CopyFile(source, destination, schoolId, applicationFormId, fieldElementItemId);
            }

            return fieldElementItemId;
        }
        #endregion

        //<summary>put the info from xml string to a class object</summary>
        #region FillPaymentOptions
        private void FillPaymentOptions(string paymentXML)
        {
            // Reads the string as an element fragment, so the XML needs no declaration. With
            // XmlResolver set to null, no external resources are resolved while parsing.
            XmlTextReader reader = new XmlTextReader(paymentXML, XmlNodeType.Element, null);
            reader.XmlResolver = null;
            // Adds to any list already present, so calling this twice on one object repeats each
            // id.
            if (this.PaymentOptions == null)
            {
                this.PaymentOptions = new List<int>();
            }

            while (reader.Read())
            {
                // Only Options elements with an ID attribute add a value. Example:
                // "<Payment><Options ID=\"3\"/><Options ID=\"5\"/></Payment>" gives [3, 5].
                // Options elements with no attributes are skipped.
                if (reader.Name == "Options" && reader.NodeType == XmlNodeType.Element)
                {
                    //If has attributes
                    if (reader.AttributeCount > 0)
                    {
                        string pmtOption = reader.GetAttribute("ID");
                        // Convert.ToInt32 throws FormatException when an ID is not a whole number.
                        if (pmtOption != null) this.PaymentOptions.Add(Convert.ToInt32(pmtOption.ToString(CultureInfo.InvariantCulture)));
                    }
                }
            }
        }
        #endregion

        //<summary>put the info from a class object to a xml string</summary>
        #region GetPmtOptionsXML
        private string GetPmtOptionsXML()
        {
            // Reverse of FillPaymentOptions. [3, 5] becomes a Payment element with two Options
            // children whose ID attributes are 3 and 5, written in invariant culture.
            XElement elmFields = new XElement("Payment");

            if (this.PaymentOptions != null)
            {
                foreach (int optionId in this.PaymentOptions)
                {
                    XElement childElm = new XElement("Options");
                    childElm.SetAttributeValue("ID", optionId.ToString(CultureInfo.InvariantCulture));

                    elmFields.Add(childElm);
                }
                return elmFields.ToString();
            }
            else
                return null;
        }
        #endregion

        //<summary>Process given payment info.
        //Calls CheckWaiver to see if the user is even submitting any payments</summary>
        #region SubmitPayment
        public static int SubmitPayment(int schoolId, int loggedInUserId, SectionItem data)
        {
            AppCategoryEnum appCategory;
            // Only form types 1 and 2 are accepted. Any other type fails validation before any
            // payment work starts.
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
            // Waivers are checked only for form type 1. WaiverCheck throws on a wrong code. A
            // matching code skips charging entirely, queues the submit notification and returns 1.
            if (appCategory == AppCategoryEnum.FormOnlineApp && WaiverCheck(schoolId, loggedInUserId, data))
            {
                //notify applicant of app sumbittion
                ApplicationSection.QueueNotificationOnlineAppSubmit(schoolId, loggedInUserId, GetApplicationId(data));
                return 1;
            }

            // Account settings are looked up by the transaction category and the form id. The
            // gateway in these settings decides the EFT check below.
            CCPAccountInfo CCInfo = Payment.CCPAccountInfoGet(schoolId, transAppCategory, data.ApplicationFormId.Value);
            CCPProcessingInfo processingInfo = GetProcessingInfo(data, CCInfo, schoolId);

            // A form type 2 submission with a zero charge is saved straight away, with no
            // validation and no processing.
            if ((appCategory == AppCategoryEnum.FormVersion) && (processingInfo.ChargeAmount == 0))
            {
                SavePayment(schoolId, loggedInUserId, data, processingInfo, CCInfo);
            }
            else
            {
                //server side edit checks for the payment entry
                Payment.ValidatePayment(processingInfo);

                // Even after ValidatePayment, a submission that CheckPaymentInfo rejects throws,
                // using a message chosen by category.
                if (!cCCUtils.CheckPaymentInfo(processingInfo))
                {
                    throw new cBLException(cCCUtils.GetNoPaymentInfoMessage(appCategory), ExceptionCode.DataLengthError);
                }
                // A form type 1 submission with a zero charge passes validation but is neither
                // charged nor saved here. It still reaches the submit notification below.
                if (processingInfo.ChargeAmount > 0)
                {
                    // EFT is refused for the Cash gateway before any charge is attempted.
                    if (processingInfo.IsEFT && CCInfo.Gateway == CCGatewayEnum.Cash)
                    {
                        throw new cBLException("Currently selected payment gateway does not support " +
                            "EFT transactions.", ExceptionCode.DataLengthError);
                    }

                    // Both the account and the processing info are passed by reference and may be
                    // replaced, so SavePayment and the transaction log see the values the
                    // processor returned, such as the transaction id.
                    if (Payment.ProcessCreditCard(transAppCategory, ref CCInfo, ref processingInfo, schoolId))
                    {
                        SavePayment(schoolId, loggedInUserId, data, processingInfo, CCInfo);
                        Payment.TransactionLogSave(transAppCategory, schoolId, loggedInUserId, CCInfo, processingInfo, "");
                    }
                    else
                    {
                        // On a failed charge the attempt is logged with a masked summary, and the
                        // method returns 0 without saving or sending a notification.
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

            // 1 means the payment was handled, or was not needed.
            return 1;
        }
        #endregion

        //<summary>Update the applicant-data with payment info</summary>
        #region SavePayment
        public static void SavePayment(int schoolId, int loggedInUserId, SectionItem data, CCPProcessingInfo payment, CCPAccountInfo account)
        {
            // These ids stay 0 when no item carries FieldId 2, and are then saved as 0.
            int? applicantProspectId = 0;
            int? contractId = 0;
            int? applicantId = 0;

            // The first item with FieldId 2 supplies all three ids. Later items are not checked.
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

            // Only when CCPEnabled is set are the gateway's transaction id and result appended as
            // fbi elements with ids 215 and 216.
            if (account.CCPEnabled)
            {
                // Expects the well-formed Payment XML that GetProcessingInfo builds.
                // XElement.Parse throws on anything else.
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

            // The payment is stored as applicant data under the "Payment" element, with
            // FieldElementItemId 0. It is not tied to a specific field item.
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
        #endregion

        //<summary>Checks if the user has a valid waiver code with the form.
        //if true - deletes all the payment info</summary>
        #region WaiverCheck
        public static bool WaiverCheck(int schoolId, int loggedInUserId, SectionItem data)
        {
            bool hasWaiver = false;

            // Loads the full form, including fee rules and any type-based extras, only to read
            // WaiverCode.
            ApplicationForm form = ApplicationFormGet(schoolId, loggedInUserId, data.ApplicationFormId.Value, null);

            // When the form has no waiver code, the result is false even if the applicant entered
            // one.
            if (!String.IsNullOrEmpty(form.WaiverCode))
            {
                IFieldData waiver = GetWaiverFromData(data);

                if (waiver != null)
                {
                    // Trims both sides and compares them case-sensitively. A form code "ABC"
                    // matches an entry of " ABC " but not "abc", which throws below.
                    if (form.WaiverCode.Trim() == waiver.Data.ToString().Trim())
                    {
                        FieldData card = new FieldData();

                        // The stored payment XML is replaced with only the fields whose FieldId is
                        // 200 or 201, so card and bank fields are not kept for a waived
                        // submission.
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
                        // The ids come from the waiver item's own FieldData. SavePayment, by
                        // contrast, takes them from the FieldId 2 item.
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
                        // A mismatch throws instead of returning false, which ends SubmitPayment
                        // before any charge.
                        throw new cBLException("Invalid Waiver Code.", ExceptionCode.DataLengthError);
                    }
                }
            }
            return hasWaiver;
        }
        #endregion

        #region GetProcessingInfo
        /// <summary>
        /// Makes a single pass over the items and builds two things at once: the Payment XML that
        /// will be stored, and the processing info used for the charge. FieldId decides how each
        /// value appears in the XML, and FieldBlockId decides which property it fills. Each
        /// property accepts either of two block ids.
        /// </summary>
        public static CCPProcessingInfo GetProcessingInfo(SectionItem data, CCPAccountInfo account, int schoolId)
        {
            CCPProcessingInfo processingInfo = new CCPProcessingInfo();

            XElement elmFields = new XElement("Payment"); //build the xml for the submission to PC -- this is also the content for FieldData[1]
            foreach (FieldElementItem child in data.FieldElementItems)
            {
                // Items with no data are left out of both the XML and the processing info.
                if (child.FieldItem == null || child.FieldItem.FieldData == null || child.FieldItem.FieldData.Data == null)
                    continue; //no data for this item

                XElement childElm = new XElement("fbi");
                childElm.SetAttributeValue("id", child.FieldItem.FieldData.FieldId.ToString(CultureInfo.InvariantCulture));
                // In the stored XML, ids 206 and 313 become empty, and ids 205, 311, 236 and 312
                // go through cCCUtils.MaskCCNumber. Every other value is stored trimmed. The
                // processing info below still receives the unmasked values.
                childElm.SetAttributeValue("data", (child.FieldItem.FieldData.FieldId == 206 || child.FieldItem.FieldData.FieldId == 313) ? String.Empty :
                    (child.FieldItem.FieldData.FieldId == 205 || child.FieldItem.FieldData.FieldId == 311 || child.FieldItem.FieldData.FieldId == 236 || child.FieldItem.FieldData.FieldId == 312) ?
                    cCCUtils.MaskCCNumber(child.FieldItem.FieldData.Data.ToString().Trim()) : child.FieldItem.FieldData.Data.ToString().Trim()); //PR-17 - need to mask the credit card number to make sure it is not stored in report table in clear text
                elmFields.Add(childElm);

                //record specific payment info
                if (child.FieldBlockId == 203 ||
                    child.FieldBlockId == 300)
                {
                    // When two items match the same property, the later item in FieldElementItems
                    // wins.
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
                    // An empty value or "United States" sets "US". Any other name is matched
                    // exactly, after trimming, against the school's country list. Example:
                    // "Canada" takes the code of the row named "Canada". With no match, Country
                    // stays unset.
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
                    // Codes 1 to 5 map to visa, mastercard, discover, american express and eft.
                    // Payment type and card type are given the same text.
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

                    // IsEFT is set only when the payment-type text is "eft", compared without
                    // regard to case.
                    if (processingInfo.PaymentType.ToLower() == "eft")
                    {
                        processingInfo.IsEFT = true;
                    }
                    else
                    {
                        processingInfo.IsEFT = false;
                    }
                    // Convert.ToInt32 turns a null ApplicantDataId into 0.
                    processingInfo.TransPK = Convert.ToInt32(child.FieldItem.FieldData.ApplicantDataId);
                }
            }

            // Form types other than 1 and 2 leave ChargeComment and TransType unset.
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
            // The stored XML holds the masked values built above, not the clear card values kept
            // on the processing info.
            processingInfo.PaymentXML = elmFields.ToString();

            return processingInfo;
        }
        #endregion

        //<summary>Get the information from the data block where it was marked as a waiver code</summary>
        #region GetWaiverFromData
        public static IFieldData GetWaiverFromData(SectionItem data)
        {
            IFieldData waiver = null;

            // Returns the last item with FieldId 201 and non-empty data, or null when there is
            // none.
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
        #endregion

        #region GeneratePaymentInfoXMLForFailure Original
        private static string GeneratePaymentInfoXMLForFailure(SectionItem data, CCPProcessingInfo paymentInfo)
        {
            // These ids default to 0. If a FieldId 2 item is found, its values replace them and
            // may be null, in which case the matching attribute is left out below.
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

            // The root name depends on the form type: ONLINEAPP for type 1 and
            // REENROLLMENTCONTRACT for anything else.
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
            // Only a masked account number goes into the failure log, and ccv is always written
            // empty.
            parentNode.SetAttributeValue("acctnum", cCCUtils.MaskCCNumber(paymentInfo.CardNumber.ToString().Trim()));
            parentNode.SetAttributeValue("ccv", String.Empty);
            parentNode.SetAttributeValue("exp", cNull.CheckNull(paymentInfo.CardExpiration).ToString(CultureInfo.InvariantCulture));
            return parentNode.ToString();
        }
        #endregion

        #region GetApplicationId
        private static int GetApplicationId(SectionItem data)
        {
            // Stays 0 when no FieldId 2 item exists or when its ApplicantDataId is null.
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
        #endregion

        #region CopyFile
        protected static void CopyFile(string source, string destination, int schoolId, int oldId, int newId)
        {
            // Joins the configured root path, the school id and a fixed subfolder with no
            // separator of its own, so the setting must end with a backslash. Example: "X:\img\"
            // and school 12 give "X:\img\12\admissions\onlineapp\".
            string folderPath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + schoolId.ToString() + "\\admissions\\onlineapp\\";
            string sourcePath = folderPath + source;
            string destinationPath = folderPath + destination;

            // When the folder or the source file is missing, nothing is copied and no error is
            // raised.
            if (Directory.Exists(folderPath))
            {
                if (File.Exists(sourcePath))
                {
                    // File.Copy without the overwrite flag throws IOException when the destination
                    // file already exists.
                    File.Copy(sourcePath, destinationPath);
                }
            }
        }
        #endregion

        #region supportsFeeRules
        protected bool supportsFeeRules()
        {
            // Only form types 1 and 2 support fee rules. This check decides fee-rule loading in
            // both ApplicationFormGet overloads and fee-rule XML in UpdateObject.
            return (this.FormType == 1 || this.FormType == 2); //form type 1 (prospect) and type 2(Rentollment Contract) support fee rules hence Deposit Rules.

        }
        #endregion
    }
}
