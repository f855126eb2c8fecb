
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IDownloadCategory : IBaseObj
    {
        int group_id { get; set; }

        string group_name { get; set; }

        string LongDescription { get; set; }

        bool SharedInd { get; set; }

        string PreviewUrl { get; set; }

        int UsedIn { get; set; }

        bool PublicGroupInd { get; set; }

        short IsPublic { get; set; }

        string SecurityRolesXml { get; set; }
    }
}
