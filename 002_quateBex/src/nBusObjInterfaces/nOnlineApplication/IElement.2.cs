namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IElement
    {
        int? Id { get; set; }
        string Name { get; set; }
    }
}
