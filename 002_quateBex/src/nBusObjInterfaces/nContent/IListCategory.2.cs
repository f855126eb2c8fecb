
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IListCategory : IBaseObj
    {
        int group_id { get; set; }

        string group_name { get; set; }

        bool LongDescriptionInd { get; set; }

        bool BriefDescriptionInd { get; set; }

        bool CaptionInd { get; set; }

        int? ImageMax { get; set; }

        int? StandardMaxHeight { get; set; }

        int? StandardMaxWidth { get; set; }

        bool ThumbInd { get; set; }

        int? ThumbMaxHeight { get; set; }

        int? ThumbMaxWidth { get; set; }

        bool ZoomInd { get; set; }

        int? ZoomMaxHeight { get; set; }

        int? ZoomMaxWidth { get; set; }

        string PreviewUrl { get; set; }

        int UsedIn { get; set; }

        bool PublicGroupInd { get; set; }

        short IsPublic { get; set; }

        string SecurityRolesXml { get; set; }

    }
}
