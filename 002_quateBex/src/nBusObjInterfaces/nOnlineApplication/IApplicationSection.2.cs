namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IApplicationSection : IBaseObj
    {
        int? ApplicationFormId { get; set; }
        int? ApplicationSectionId { get; set; }
        string Name { get; set; }
        byte? Position { get; set; }
        bool? Valid { get; set; }
    }
}
