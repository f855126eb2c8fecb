namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IFieldElementItem : IBaseObj
    {
        int? ApplicationFormId { get; set; }
        int? SectionItemId { get; set; }
        int? FieldBlockId { get; set; }
        int? Position { get; set; }
        int? FieldElementItemId { get; set; }
        IFieldItem FieldItem { get; set; }
        IElementItem ElementItem { get; set; }
    }
}
