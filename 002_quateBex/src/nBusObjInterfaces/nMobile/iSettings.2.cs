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
        int NewMobileInd { get; set; }
        bool DisplaySignIn { get; set; }
    }
}
