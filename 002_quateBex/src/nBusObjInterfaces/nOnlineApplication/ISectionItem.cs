/*
 * An item inside an application section holding an element and a field block, with instance count
 * and multiple-block settings, add-another and user-edit flags, position, lock state and validity.
 */
namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface ISectionItem : IBaseObj
    {
        int? ApplicationFormId { get; set; }
        int? ApplicationSectionId { get; set; }
        int? SectionItemId { get; set; }
        int? SectionBlockInstances { get; set; }
        int? MultipleBlockInd { get; set; }
        bool? AllowAddAnother { get; set; }
        bool? EnableUserEdit { get; set; }
        string AppendBlockName { get; set; }
        /// <summary>
        /// Position and Locked are bytes, so each ranges from 0 to 255, while MultipleBlockInd is
        /// an int rather than a bool.
        /// </summary>
        byte? Position { get; set; }
        byte? Locked { get; set; }
        bool? Valid { get; set; }
        string AdditionalBlockDesc { get; set; }
        IElementItem ElementItem { get; set; }
        IFieldBlockItem FieldBlockItem { get; set; }
    }
}
