/*
 * A named block with a nullable id; IFieldBlockItem builds on it.
 */
namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IBlock : IBaseObj
    {
        int? Id { get; set; }
        string Name { get; set; }
    }
}
