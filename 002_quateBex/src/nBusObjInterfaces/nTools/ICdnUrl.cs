/*
 * Contract for a content delivery address of one kind of file path: its description, the base
 * address stored for it and the scheme-relative url built from that base.
 */
namespace quateBex.nBusObjInterfaces.nTools
{
    public interface ICdnUrl : IBaseObj
    {
        int FilePathTypeId { get; set; }
        string Description { get; set; }
        string Url { get; }
        string BaseUrl { get; set; }
    }
}
