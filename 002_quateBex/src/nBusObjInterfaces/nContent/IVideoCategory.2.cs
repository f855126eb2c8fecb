
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IVideoCategory : IBaseObj
    {
        int group_id { get; set; }

        string group_name { get; set; }

        string PreviewUrl { get; set; }

        int UsedIn { get; set; }

        bool PublicGroupInd { get; set; }

        int IsPublic { get; set; }

        bool LongDescriptionInd { get; set; }

        bool CaptionInd { get; set; }

        bool DescriptionInd { get; set; }

        bool TitleInd { get; set; }

        string SecurityRolesXml { get; set; }
    }
}
