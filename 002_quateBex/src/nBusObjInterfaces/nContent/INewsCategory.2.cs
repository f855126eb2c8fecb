
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface INewsCategory : IBaseObj
    {
        int group_id { get; set; }

        string group_name { get; set; }

        bool DescriptionInd { get; set; }

        bool BriefInd { get; set; }

        bool RssInd { get; set; }

        short? CommentType { get; set; }

        int? CommentApprovalInd { get; set; }

        bool CaptionInd { get; set; }

        bool PhotoLongInd { get; set; }

        int? ImageMax { get; set; }

        int? ImageMin { get; set; }

        int? StandardMaxHeight { get; set; }

        int? StandardMaxWidth { get; set; }

        bool ZoomInd { get; set; }

        int? ZoomMaxHeight { get; set; }

        int? ZoomMaxWidth { get; set; }

        bool ThumbInd { get; set; }

        int? ThumbMaxHeight { get; set; }

        int? ThumbMaxWidth { get; set; }

        string PreviewUrl { get; set; }

        int UsedIn { get; set; }

        bool PublicGroupInd { get; set; }

        short IsPublic { get; set; }

        string SecurityRolesXml { get; set; }

        short FbConnectInd { get; set; }

        bool DispFbProfPhoto { get; set; }

        int FacebookAppId { get; set; }
    }
}
