
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface ILinkCategory : IBaseObj
    {
        int group_id { get; set; }

        string group_name { get; set; }

        string LongDescription { get; set; }

        bool LongDescriptionInd { get; set; }

        int? ImageMin { get; set; }

        int? ImageMax { get; set; }

        int? StandardMaxHeight { get; set; }

        int? StandardMaxWidth { get; set; }

        bool Zoom { get; set; }

        int? ZoomMaxHeight { get; set; }

        int? ZoomMaxWidth { get; set; }

        bool Thumb { get; set; }

        int? ThumbMaxHeight { get; set; }

        int? ThumbMaxWidth { get; set; }

        string PreviewUrl { get; set; }

        int UsedIn { get; set; }

        bool? PublicGroupInd { get; set; }

        short IsPublic { get; set; }

        string SecurityRolesXml { get; set; }
    }
}
