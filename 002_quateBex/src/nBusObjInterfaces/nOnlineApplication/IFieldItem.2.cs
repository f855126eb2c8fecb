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

        /// <summary>
        ///     Returns an XML string of look up pairs.  Each lookup item is a element named item with a value attribute
        ///     indicating the actual value the lookup item represents.
        /// </summary>
        string GetLookUpXml();
    }
}
