
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IPollCategory : IBaseObj
    {
        int group_id { get; set; }

        string group_name { get; set; }

        string PreviewUrl { get; set; }

        int UsedIn { get; set; }

        bool PublicGroupInd { get; set; }
    }
}
