/*
 * An element with display text, two setting strings and a reference to an attachment file from
 * nAdmissions.
 */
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
