
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IFaqCategory : IBaseObj
    {
        int group_id { get; set; }

        string group_name { get; set; }

        bool SharedInd { get; set; }

        string PreviewUrl { get; set; }

        int UsedIn { get; set; }

        bool PublicGroupInd { get; set; }

        int IsPublic { get; set; }

        string SecurityRolesXml { get; set; }
    }
}
