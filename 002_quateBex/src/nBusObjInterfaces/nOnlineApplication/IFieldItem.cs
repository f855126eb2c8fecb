/*
 * A form field's display rules: required, visible, display-only and other-option flags as nullable
 * bools, display and UI type strings, two settings, and the entered IFieldData.
 */
namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IFieldItem
    {
        bool? Required { get; set; }
        bool? Visible { get; set; }
        string DisplayAs { get; set; }
        string Setting1 { get; set; }
        string Setting2 { get; set; }
        bool? DisplayOnly { get; set; }
        bool AllowDdlbSelection { get; set; }
        IFieldData FieldData { get; set; }
        string UIType { get; set; }
        bool? OtherInd { get; set; }
        string GetLookUpXml();
        /// <summary>
        /// Returns nothing, so its effect has to be read back through AllowDdlbSelection.
        /// </summary>
        void SetAllowDdlbSelection();
    }
}
