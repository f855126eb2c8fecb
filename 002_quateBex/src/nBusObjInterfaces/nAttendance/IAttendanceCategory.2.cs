namespace quateBex.nBusObjInterfaces.nAttendance
{
    public interface IAttendanceCategory : IBaseObj
    {
        int CategoryId { get; set; }
        string CategoryDescription { get; set; }
        int CategorySort { get; set; }
        bool CategoryInactive { get; set; }
        string ExcuseXml { get; set; }
    }
}
