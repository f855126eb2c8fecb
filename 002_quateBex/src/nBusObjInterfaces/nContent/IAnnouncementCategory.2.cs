namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IAnnouncementCategory : IBaseObj
    {
        int group_id { get; set; }
        string group_name { get; set; }
        bool? PushInd { get; set; }
        string PreviewUrl { get; set; }
        int UsedIn { get; set; }
        bool? PublicGroupInd { get; set; }
        short IsPublic { get; set; }

        string SecurityRolesXml { get; set; }
        bool? RssInd { get; set; }

    }
}
