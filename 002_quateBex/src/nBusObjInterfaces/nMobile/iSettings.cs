/*
 * Mobile site settings: header and footer text, city, a redirect flag, subdomain, main homepage
 * and whether sign-in is shown.
 */
namespace quateBex.nBusObjInterfaces.nMobile
{
    public interface iSettings : IBaseObj
    {
        string HeaderText { get; set; }
        string FooterText { get; set; }
        string City { get; set; }
        bool RedirectInd { get; set; }
        string SubdomainName { get; set; }
        string MainHomepage { get; set; }
        /// <summary>
        /// An int rather than a bool like the other flags here, so values other than 0 and 1 can be
        /// stored.
        /// </summary>
        int NewMobileInd { get; set; }
        bool DisplaySignIn { get; set; }
    }
}
