
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface ITextCategory : IBaseObj
    {
        int group_id { get; set; }

        string group_name { get; set; }

        string PreviewUrl { get; set; }

        int UsedIn { get; set; }

        bool? PublicGroupInd { get; set; }

        short IsPublic { get; set; }

        string SecurityRolesXml { get; set; }

        int? ImageMax { get; set; }

        bool? CaptionInd { get; set; }

        int? StandardMaxHeight { get; set; }

        int? StandardMaxWidth { get; set; }

        int? ZoomMaxHeight { get; set; }

        int? ZoomMaxWidth { get; set; }

        int? ThumbMaxHeight { get; set; }

        int? ThumbMaxWidth { get; set; }

        bool? ThumbInd { get; set; }

        bool? ZoomInd { get; set; }
    }
}
