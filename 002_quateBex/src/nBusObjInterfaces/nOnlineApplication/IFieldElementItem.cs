/*
 * Links a field item and an element item to a position on a form, with optional section item and
 * field block ids.
 */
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
