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
        string AppendBlockName { get; set; }
        byte? Position { get; set; }
        byte? Locked { get; set; }
        bool? Valid { get; set; }
        string AdditionalBlockDesc { get; set; }
        IElementItem ElementItem { get; set; }
        IFieldBlockItem FieldBlockItem { get; set; }
    }
}
