namespace quateBex.nBusObjInterfaces.nSchoolInfo {
    public interface INavSettings
    {
        //SHOW FEATURED CONTENT TRUE/FALSE
        int? ShowFeaturedContent { get; set; }
        //SHOW RECENT ACTIVITY TRUE/FALSE
        int? ShowRecentActivity { get; set; }
        //SHOW SCOREBOARD TRUE/FALSE
        int? ShowScoreboard { get; set; }
        //SHOW ARCHIVED CONTENT TRUE/FALSE
        int? ShowArchivedContent { get; set; }
        //PHOTO DEFAULT VIEW FREE/FALSE
        int? PhotoDefaultView { get; set; }
        //VIDEO DEFAULT VIEW FREE/FALSE
        int? VideoDefaultView { get; set; }
        //AUDIO DEFAULT VIEW FREE/FALSE
        int? AudioDefaultView { get; set; }
        //SHOW ATTENDANCE TRUE/FALSE
        int? ShowAttendance { get; set; }
    }
}
