namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IBlock : IBaseObj
    {
        int? Id { get; set; }
        string Name { get; set; }
    }
}
