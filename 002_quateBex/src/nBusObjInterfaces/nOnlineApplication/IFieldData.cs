/*
 * One value entered on an application form, keyed by form, field and field element item ids plus
 * optional section, applicant, prospect, contract and key ids, with ordinal and sub-block
 * positions.
 */
namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    using nAdmissions;

    public interface IFieldData : IBaseObj
    {
        int? ApplicantDataId { get; set; }
        int? ApplicantProspectId { get; set; }
        int? ContractId { get; set; }
        int? KeyId { get; set; }
        int ApplicationFormId { get; set; }
        int? SectionItemId { get; set; }
        int FieldElementItemId { get; set; }
        int FieldId { get; set; }
        /// <summary>
        /// Typed as object, so value types stored here are boxed and callers must cast them back.
        /// </summary>
        object Data { get; set; }
        int? Ordinal { get; set; }
        int? SubBlock { get; set; }
        int? SubBlockOrdinal { get; set; }
        int? Interest { get; set; }
        /// <summary>
        /// Nullable, giving three states: true, false or unset.
        /// </summary>
        bool? IsDirty { get; set; }
        string XMLElement { get; set; }
        IAttachmentFile AttachmentFile { get; set; }
        string OtherDescription { get; set; }
        /// <summary>
        /// The contract's way to ask whether Data holds a value.
        /// </summary>
        bool HasDataValue();
    }
}
