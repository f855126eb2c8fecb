/*
 * Extends nMobile.iSettings with header, channel, navbar and text colours and three gradients, all
 * held as strings.
 */
namespace quateBex.nBusObjInterfaces.nMobile.nOld
{
    /// <summary>
    /// This interface shares its base's name, so the base is qualified by its namespace.
    /// </summary>
    public interface iSettings : nMobile.iSettings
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
