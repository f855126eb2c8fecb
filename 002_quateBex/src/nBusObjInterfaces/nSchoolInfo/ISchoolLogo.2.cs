namespace quateBex.nBusObjInterfaces.nSchoolInfo {
    public interface ISchoolLogo : IBaseObj
    {
        //SCHOOL LOGO ID
        int LogoId { get; set; }
        //SHORT DESCRIPTION 
        string ShortDescription { get; set; }
        //LOGO
        byte[] Logo { get; set; }
        //MIME TYPE
        string Type { get; set; }
        //SIZE
        long Size { get; set; }
        //FILE NAME
        string FileName { get; set; }
        //HEIGHT
        int Height { get; set; }
        //WIDTH
        int Width { get; set; }
        //DEFAULT LOGO CAN BE ONLI ONE
        bool DefaultLogo { get; set; }
        //DEFAULT SEAL
        bool DefaultSeal { get; set; }
        //BANNER IND
        /// <summary>
        /// only 0 ,1 or 2 
        /// </summary>
        int BannerInd { get; set; }
        //IOS_LOGO_IND
        int IosLogoInd { get; set; }
        //FAVICON_IND
        int FaviconInd { get; set; }
    }
}
