namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    using nAdmissions;

    public interface IFieldData : IBaseObj
    {
        int? ApplicantDataId { get; set; }
        int? ApplicantProspectId { get; set; }
        int? ContractId { get; set; }
        int ApplicationFormId { get; set; }
        int? SectionItemId { get; set; }
        int FieldElementItemId { get; set; }
        int FieldId { get; set; }
        object Data { get; set; }
        int? Ordinal { get; set; }
        int? Interest { get; set; }
        bool? IsDirty { get; set; }
        string XMLElement { get; set; }
        IAttachmentFile AttachmentFile { get; set; }
    }
}
