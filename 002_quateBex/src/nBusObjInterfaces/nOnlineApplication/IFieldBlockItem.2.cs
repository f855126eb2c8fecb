namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IFieldBlockItem : IBlock, IBaseObj
    {
        string FieldBlockSetting1 { get; set; }
        string FieldBlockSetting2 { get; set; }
    }
}
