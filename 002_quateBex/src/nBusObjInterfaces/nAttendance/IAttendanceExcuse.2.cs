namespace quateBex.nBusObjInterfaces.nAttendance
{
    public interface IAttendanceExcuse : IBaseObj
    {
        int ExcuseTypeId { get; set; }
        int CategoryId { get; set; }
        int SortOrder { get; set; }
        string ExcuseDescription { get; set; }
        bool InactiveExcuse { get; set; }
        bool PublicInd { get; set; }
        int Excused { get; set; }
    }
}
