/*
 * Extends the current mobile settings with colour and gradient strings for the header, channel,
 * head links, nav bar and text.
 */
namespace quateBex.nBusObjInterfaces.nMobile.nOld
{
    /// <summary>
    /// The base is written in full because inside nOld the bare name iSettings binds to this
    /// interface, and an interface cannot inherit itself; IBaseObj already comes through that base.
    /// </summary>
    public interface iSettings : quateBex.nBusObjInterfaces.nMobile.iSettings, IBaseObj
    {
        string HeaderBgColor { get; set; }
        string HeaderColor { get; set; }
        string ChannelBgColor { get; set; }
        string ChannelColor { get; set; }
        string HeadlinkColor { get; set; }
        string NavbarHeaderBg { get; set; }
        string NavbarColor { get; set; }
        string NavbarGotoColor { get; set; }
        string TextColor { get; set; }
        string HeaderGradient { get; set; }
        string ChannelGradient { get; set; }
        string NavbarGradient { get; set; }
    }
}
