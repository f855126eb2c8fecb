/*
 * Navigation display settings, each a nullable int so null stands apart from any set value;
 * IBaseObj is not inherited.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo
{
    public interface INavSettings
    {
        int? ShowFeaturedContent { get; set; }
        int? ShowRecentActivity { get; set; }
        int? ShowScoreboard { get; set; }
        int? ShowArchivedContent { get; set; }
        int? PhotoDefaultView { get; set; }
        int? VideoDefaultView { get; set; }
        int? AudioDefaultView { get; set; }
        int? ShowAttendance { get; set; }
    }
}
