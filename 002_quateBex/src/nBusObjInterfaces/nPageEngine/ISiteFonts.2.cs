namespace quateBex.nBusObjInterfaces.nPageEngine
{
    using System.Collections.Generic;

    public interface ISiteFonts : IBaseObj
    {
        int SiteId { get; set; }
        int FontId { get; set; }
        string FontName { get; set; }
        int FontCategory { get; set; }
        string FontCategoryName { get; set; }
        bool Selected { get; set; }
        List<FontListItem> Fonts { get; set; }
        string FontListXml { get; set; }
    }
}
