using System;
using System.Data;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nOnlineApplication.CreateAccount;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForOnlineApplication
    {
        #region Form

        /// <summary>
        /// Gets the application forms.
        /// </summary>
        /// <param name="applicationFormId">The application form id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="activeApps">if set to <c>true</c> [active apps].</param>
        /// <param name="prospectInstanceId">The prospect instance id.</param>
        /// <param name="formType">Type of the form.</param>
        /// <param name="searchText">The search text.</param>
        /// <param name="activeInd">The active ind.</param>
        /// <returns></returns>
        IDataReader ApplicationFormGet(int? applicationFormId, int? loggedInUserId, bool activeApps, 
                                       int? prospectInstanceId, int? formType, string searchText, bool? activeInd);

        /// <summary>
        /// Saves the application form.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="paymentXML">The payment XML.</param>
        /// <returns></returns>
        int ApplicationFormSave(IApplicationForm form, string paymentXML, string feeRulesXML, string depositsXML);

        /// <summary>
        /// Deletes the application form.
        /// </summary>
        /// <param name="applicationFormId">The application form id.</param>
        void ApplicationFormDelete(int applicationFormId);

        /// <summary>
        /// Copies the application form.
        /// </summary>
        /// <param name="applicationFormId">The application form id.</param>
        /// <param name="applicationFormName">Name of the application form.</param>
        /// <returns></returns>
        int ApplicationFormCopy(int applicationFormId, string applicationFormName);

        DataSet ApplicationAttachmentsGet(int schoolId, int applicationFormId, int newId);
        #endregion

        #region Form Data Submit
        /// <summary>
        /// Application Forms the data submit.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="formId">The form id.</param>
        void ApplicationDataSubmit(int? loggedInUserId, int formId, string formXml, int? source);
        #endregion

        #region FieldData
        /// <summary>
        /// Saves the application field data.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="sectionId">The section id.</param>
        /// <returns></returns>
        int ApplicationFieldDataSave(IFieldData field, int? sectionId);
        #endregion

        #region Sections

        /// <summary>
        /// Gets the application section.
        /// </summary>
        /// <param name="applicationFormId">The application form id.</param>
        /// <param name="applicationSectionId">The application section id.</param>
        /// <param name="keyId">The key id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns></returns>
        IDataReader ApplicationSectionGet(int applicationFormId, int? applicationSectionId, int? keyId, int? loggedInUserId);
        /// <summary>
        /// Validates the application section fields and posts errors to ApplicationFormSectionValidate table
        /// </summary>
        /// <param name="applicationId">The application id.</param>
        /// <param name="submit">The submit flag.</param>
        /// <returns></returns>
        IDataReader ApplicationSectionValidate(int applicationId, bool? submit, int loggedInUserId);

        IDataReader ContractSectionValidate(int applicationId, bool? submit, int loggedInUserId);

        /// <summary>
        /// Saves the application form section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <returns></returns>
        int ApplicationSectionSave(IApplicationSection section);

        /// <summary>
        /// Deletes the application form section.
        /// </summary>
        /// <param name="applicationSectionId">The application section id.</param>
        void ApplicationSectionDelete(int applicationFormId, int applicationSectionId, bool deleteSectionItems);
        #endregion

        #region Fields

        /// <summary>
        /// Gets the application form field element.
        /// </summary>
        /// <param name="applicationFormId">The application form id.</param>
        /// <param name="formType">Type of the form.</param>
        /// <returns></returns>
        IDataReader ApplicationFormFieldElementGet(int? applicationFormId, int formType);
        /// <summary>
        /// Gets the application form element.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <returns></returns>
        IDataReader ApplicationFormElementGet(int formType);

        /// <summary>
        /// Saves the application form position.
        /// </summary>
        /// <param name="applicationFormId">The application form id.</param>
        /// <param name="postionXml">The postion XML.</param>
        /// <returns></returns>
        void ApplicationFormPositionSave(int applicationFormId, string postionXml, string tableName);
        #endregion

        #region Sections items
        /// <summary>
        /// Gets the application section item.
        /// </summary>
        /// <param name="applicationFormId">The application form id.</param>
        /// <param name="sectionId">The section id.</param>
        /// <param name="sectionItemId">The section item id.</param>
        /// <param name="keyId">The key id.</param>
        /// <returns></returns>
        DataSet ApplicationSectionItemGet(int applicationFormId, int? sectionId, int? sectionItemId, int? keyId);
        /// <summary>
        /// Saves the application section item.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        int ApplicationSectionItemSave(ISectionItem data);
        /// <summary>
        /// Deletes the application form section item.
        /// </summary>
        /// <param name="sectionItemId">The section item id.</param>
        void ApplicationSectionItemDelete(int sectionItemId);
        #endregion

        #region Field block
        /// <summary>
        /// Application Field Block Get
        /// </summary>
        /// <param name="SectionItemId"></param>
        /// <param name="FieldElementItemId"></param>
        /// <returns></returns>       
        IDataReader ApplicationFieldBlockGet(int SectionItemId, int? FieldElementItemId);
       
        /// <summary>
        /// Saves the application field block item.
        /// </summary>
        /// <param name="fieldBlockItem">The fieldBlockItem.</param>
        /// <returns></returns>
        int ApplicationFieldBlockItemSave(IFieldElementItem fieldBlockItem);

        /// <summary>
        /// Deletes the application field block item.
        /// </summary>
        /// <param name="FieldElementItemId">The field element item id.</param>
        void ApplicationFieldBlockItemDelete(int FieldElementItemId);
        #endregion

        #region Apply
        /// <summary>
        /// Applications the has active app.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns></returns>
        IDataReader ApplicationHasActiveApp(int userId);
        #endregion

        #region Applications
        /// <summary>
        /// Gets the application.
        /// </summary>
        /// <param name="applicationDataId">The application data id.</param>
        /// <param name="handledInd">if set to <c>true</c> [handled ind].</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="reconcileType">1 to show "All Apps", 2 to show "Mine", 3 to show "Unassigned"</param>
        /// <returns></returns>
        IDataReader ApplicationGet(int? applicationDataId, bool? handledInd, int loggedInUserId, int? reconcileType);

        /// <summary>
        /// Saves the application.
        /// </summary>
        /// <param name="applicationDataId">The application data id.</param>
        /// <param name="handledInd">if set to <c>true</c> [handled ind].</param>
        /// <returns></returns>
        int ApplicationSave(int applicationDataId, bool handledInd);
        #endregion

        #region Create Account Settings
        /// <summary>
        /// Gets Create Account Settings.
        /// </summary>
        /// <returns></returns>
        DataSet CreateAcctSettingsGet();

        /// <summary>
        /// Saves the create account settings.
        /// </summary>
        /// <param name="createAcctSettings">The create account settings.</param>
        /// <param name="schoolYearXML">The school year XML.</param>
        /// <returns></returns>
        int CreateAcctSettingsSave(ICreateAcctSettings createAcctSettings, string schoolYearXML);
        #endregion

        #region New Fee
        /// <summary>
        /// Gets the fee rule.
        /// </summary>
        /// <param name="formTypeId">The form type id.</param>
        /// <returns></returns>
        IDataReader FeeRuleGet(int formTypeId);

        /// <summary>
        /// Saves the fee rules.
        /// </summary>
        /// <param name="rulesXml">The RulesXml.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        void FeeRuleSave(string rulesXml, int loggedInUserId);

        /// <summary>
        /// Gets the form fee rule.
        /// </summary>
        /// <param name="applicationFormId">The application form id.</param>
        /// <returns></returns>
        IDataReader FormFeeRuleGet(int applicationFormId, bool? includeEligible);

        /// <summary>
        /// Saves the form fee rule
        /// </summary>
        /// <param name="applicationFormId">The application form id.</param>
        /// <param name="rulesXml">The RulesXml.</param>
        /// <returns></returns>
        void FormFeeRuleSave(int applicationFormId, string rulesXml, int loggedInUserId);   

     /// <summary>
     /// deletes the form fee rule
     /// </summary>
     /// <param name="applicationFormId">The application form id.</param>
     /// <param name="feeRuleId">The fee rule Id</param>
        void FormFeeRuleDelete(int applicationFormId, int? feeRuleId);
        #endregion

        #region Styles
        DataSet FormStyleGet(int? formId, bool defaultInd);
        int FormStylePropertySave(IFormStyleProperty formStyleProperty);
        IDataReader FormStylePropertyDelete(IFormStyleProperty formStyleProperty);
        #endregion

        int ApplicationFormCopy(int applicationFormId, string applicationFormName, int loggedInUserId);

        DataSet ApplicationAttachmentsGet(int applicationFormId, int newId);

		/// <summary>
		/// formXml carries the whole submission as XML; loggedInUserId is nullable, so a submission
		/// can be made with no logged-in user.
		/// </summary>
		void ApplicationDataSubmit(int? loggedInUserId, int formId, string formXml, int? source, int? origin);

		IDataReader ApplicationSectionGet(int applicationFormId, int? applicationSectionId, int? keyId
            , int? loggedInUserId, int? masterUserId);

        IDataReader ApplicationSectionValidate(int applicationId, bool? submit, int loggedInUserId, int masterUserId);

		/// <summary>
		/// The first overload is keyed by form, section, item, field element and key ids, mostly
		/// nullable; the second is keyed by formDataId and an optional blockId and requires both
		/// user ids.
		/// </summary>
		DataSet ApplicationSectionItemGet(int applicationFormId, int? sectionId, int? sectionItemId
            , int? fieldElementItemId, int? keyId, int? loggedInUserId, int? masterUserId);

        DataSet ApplicationSectionItemGet(int formDataId, int? blockId, int loggedInUserId, int masterUserId);

        IDataReader ApplicationGet(int? applicationDataId, int loggedInUserId
            , int? reconcileFormType, int? reconcileType, int? paymentStatus);

        int ApplicationSave(int applicationDataId, int handledInd);
    }
}
