namespace quateBex.nBusObjInterfaces.nPortal
{
    public interface IPortal : IBaseObj
    {
        int TaskID { get; set; }
        int TaskUserID { get; set; }
        string Name { get; set; }
        int SortOrder { get; set; }
        int? LayoutID { get; set; }
    }
}
