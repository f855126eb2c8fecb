namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    using nAdmissions;

    public interface IElementItem : IElement
    {
        string DisplayAs { get; set; }
        string Setting1 { get; set; }
        string Setting2 { get; set; }
        IAttachmentFile AttachmentFile { get; set; }
    }
}
