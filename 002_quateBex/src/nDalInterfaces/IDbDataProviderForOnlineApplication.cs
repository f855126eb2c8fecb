/*
 * Declares the data calls behind online application forms: forms, sections, section items and
 * field blocks are each read, saved and deleted, and submitted application data is stored as form
 * XML. Validation reads run per application, with an optional submit flag. Fee rules exist both by
 * form type and per form, and form styles hold style properties. Saves of structural pieces return
 * ints, and detail reads that need several result sets return DataSet.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nOnlineApplication.CreateAccount;
using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForOnlineApplication
    {
        IDataReader ApplicationFormGet(int? applicationFormId, int? loggedInUserId, bool activeApps, int? prospectInstanceId
            , int? formType, string searchText, bool? activeInd);

        /// <summary>
        /// paymentXML, feeRulesXML and depositsXML let one call save the form together with its
        /// payment, fee rule and deposit sets.
        /// </summary>
        int ApplicationFormSave(IApplicationForm form,string paymentXML,string feeRulesXML,string depositsXML);
       
        void ApplicationFormDelete(int applicationFormId);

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

        IDataReader ContractSectionValidate(int applicationId, bool? submit, int loggedInUserId);

		int ApplicationSectionSave(IApplicationSection section);
      
		void ApplicationSectionDelete(int applicationFormId, int applicationSectionId, bool deleteSectionItems);

        int ApplicationFieldDataSave(IFieldData field, int? sectionId);

        IDataReader ApplicationFormFieldElementGet(int? applicationFormId, int formType);

        IDataReader ApplicationFormElementGet(int formType);
      
		/// <summary>
		/// Takes tableName alongside the position XML, so the same call serves more than one table.
		/// </summary>
		void ApplicationFormPositionSave(int applicationFormId, string postionXml, string tableName);
     
		/// <summary>
		/// The first overload is keyed by form, section, item, field element and key ids, mostly
		/// nullable; the second is keyed by formDataId and an optional blockId and requires both
		/// user ids.
		/// </summary>
		DataSet ApplicationSectionItemGet(int applicationFormId, int? sectionId, int? sectionItemId
            , int? fieldElementItemId, int? keyId, int? loggedInUserId, int? masterUserId);

        DataSet ApplicationSectionItemGet(int formDataId, int? blockId, int loggedInUserId, int masterUserId);

		int ApplicationSectionItemSave(ISectionItem data);

		void ApplicationSectionItemDelete(int sectionItemId);

		IDataReader ApplicationFieldBlockGet(int SectionItemId, int? FieldElementItemId);

		int ApplicationFieldBlockItemSave(IFieldElementItem fieldBlockItem);

		void ApplicationFieldBlockItemDelete(int FieldElementItemId);
       
        IDataReader ApplicationHasActiveApp(int userId);

        IDataReader ApplicationGet(int? applicationDataId, int loggedInUserId
            , int? reconcileFormType, int? reconcileType, int? paymentStatus);

        int ApplicationSave(int applicationDataId, int handledInd);

        DataSet CreateAcctSettingsGet();

        int CreateAcctSettingsSave(ICreateAcctSettings createAcctSettings, string schoolYearXML);

        IDataReader FeeRuleGet(int formTypeId);

        /// <summary>
        /// Rules by form type are saved from rulesXml alone, while the per-form save and delete
        /// also take the form id; the per-form delete takes a nullable feeRuleId.
        /// </summary>
        void FeeRuleSave(string rulesXml, int loggedInUserId);

        IDataReader FormFeeRuleGet(int applicationFormId, bool? includeEligible);

        void FormFeeRuleSave(int applicationFormId, string rulesXml, int loggedInUserId);

        void FormFeeRuleDelete(int applicationFormId, int? feeRuleId);

        DataSet FormStyleGet(int? formId, bool defaultInd);

        int FormStylePropertySave(IFormStyleProperty formStyleProperty);

        /// <summary>
        /// Unlike FormStylePropertySave, which returns an int, the delete returns an IDataReader.
        /// </summary>
        IDataReader FormStylePropertyDelete(IFormStyleProperty formStyleProperty);
    }
}
