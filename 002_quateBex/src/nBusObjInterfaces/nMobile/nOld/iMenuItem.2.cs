namespace quateBex.nBusObjInterfaces.nMobile.nOld
{
    public interface iMenuItem : IBaseObj
    {
        int MenuId { get; set; }
        int MenuTypeId { get; set; }
        string MenuDescription { get; set; }
        int Sortorder { get; set; }
        int ContentPk { get; set; }
        string TextDescription { get; set; }
        string DirOptions { get; set; }
    }
}
