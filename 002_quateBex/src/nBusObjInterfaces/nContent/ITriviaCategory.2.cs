
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface ITriviaCategory : IBaseObj
    {
        int GroupId { get; set; }

        int group_id { get; set; }

        string group_name { get; set; }

        string PreviewUrl { get; set; }

        int UsedIn { get; set; }

        bool PublicGroupInd { get; set; }
    }
}
