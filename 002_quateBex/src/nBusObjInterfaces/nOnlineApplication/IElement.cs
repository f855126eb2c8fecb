/*
 * The id-and-name base that IElementItem extends; unlike IBlock it does not extend IBaseObj.
 */
namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IElement
    {
        int? Id { get; set; }
        string Name { get; set; }
    }
}
