namespace quateBex.nBusObjInterfaces.nPageEngine
{
    public interface ISiteRedirect : IBaseObj
    {
        int? Id { get; set; }
        string FromUrl { get; set; }
        int? ToSiteId { get; set; }
        int? ToPageTaskId { get; set; }
        string ToUrl { get; set; }
        bool Active { get; set; }
    }
}
