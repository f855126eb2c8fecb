/*
 * Adds two setting strings to IBlock for blocks that hold fields.
 */
namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IFieldBlockItem : IBlock, IBaseObj
    {
        string FieldBlockSetting1 { get; set; }
        string FieldBlockSetting2 { get; set; }
    }
}
