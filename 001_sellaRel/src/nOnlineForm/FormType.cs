/*
 * Maps online form type rows to objects through DALColumn attributes and loads them for a school.
 * Each static loader gets the school's provider from DbProviderFactory and casts it to
 * IDbDataProviderForSchoolForm. It then hands the reader from an OnlineFormTypeGet overload to
 * cCBO, which fills either one object or a list. Two computed properties read the stored ids as
 * enum values without checking that those values are defined.
 */
using System.Collections.Generic;
using clEnum.cEnum;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nOnlineForm
{
    public class FormType
    {
        [DALColumn("oa_form_type_id")]
        public int FormTypeId { get; set; }

        [DALColumn("form_type_name")]
        public string FormTypeName { get; set; }

        [DALColumn("template_form_id")]
        public int? TemplateFormId { get; set; }

        [DALColumn("template_visible_ind")]
        public bool TemplateVisible { get; set; }

        [DALColumn("category_id")]
        public int AppCategoryId { get; set; }

        [DALColumn("save_type_id")]
        public int SaveTypeId { get; set; }

        [DALColumn("save_type")]
        public string SaveType { get; set; }

        [DALColumn("allow_public_ind")]
        public bool AllowPublic { get; set; }

        [DALColumn("school_form_ind")]
        public bool SchoolForm { get; set; }

        [DALColumn("submit_notif_action_id")]
        public int? SubmitNotifActionId { get; set; }

        [DALColumn("process_notif_action_id")]
        public int? ProcessNotifActionId { get; set; }

        [DALColumn("confirm_notif_type_id")]
        public int? ConfirmNotifActionId { get; set; }

        [DALColumn("remind_notif_action_id")]
        public int? RemindNotifActionId { get; set; }

        [DALColumn("payment_ind")]
        public bool SupportsPayment { get; set; }

        [DALColumn("charge_comment")]
        public string ChargeComment { get; set; }

        [DALColumn("trans_type")]
        public string TransType { get; set; }

        [DALColumn("fee_rules_ind")]
        public bool FeeRules { get; set; }

        [DALColumn("payment_block_id")]
        public int? PaymentBlockId { get; set; }

        [DALColumn("payment_xml_element")]
        public string PaymentXmlElement { get; set; }

        /// <summary>
        /// Casts the raw id straight to OnlineFormType, so an id with no matching member still
        /// yields an enum value, just not a named one. Callers that switch on it need a default
        /// branch.
        /// </summary>
        public OnlineFormType FormTypeEnum
        {
            get { return (OnlineFormType) FormTypeId; }
        }

        /// <summary>
        /// Same unchecked cast as FormTypeEnum, applied to the value read from category_id.
        /// </summary>
        public AppCategoryEnum AppCategory
        {
            get { return (AppCategoryEnum) AppCategoryId; }
        }

        /// <summary>
        /// Get list of all form types
        /// </summary>
        /// <param name="schoolId">School</param>
        /// <returns></returns>
        public static List<FormType> ListGet(int schoolId)
        {
            // The cast assumes the school's provider implements the form interface; if it does
            // not, an InvalidCastException is thrown.
            var db = (IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<FormType>(db.OnlineFormTypeGet());
        }

        /// <summary>
        /// Get single form type by id
        /// </summary>
        /// <param name="schoolId">School</param>
        /// <param name="formTypeId">Form type id</param>
        /// <returns></returns>
        public static FormType DetailGet(int schoolId, int formTypeId)
        {
            var db = (IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId);
            // FillType maps the returned rows to a single FormType.
            return cCBO.FillType<FormType>(db.OnlineFormTypeGet(formTypeId));
        }

        /// <summary>
        /// Get single form type by online form id
        /// </summary>
        /// <param name="schoolId">School</param>
        /// <param name="onlineFormId">Online form id</param>
        /// <returns></returns>
        public static FormType OnlineFormDetailGet(int schoolId, int onlineFormId)
        {
            var db = (IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId);
            // Leaves the form type id argument null and passes the online form id as the second
            // argument of the same provider method.
            return cCBO.FillType<FormType>(db.OnlineFormTypeGet(null, onlineFormId));
        }
    }
}
