namespace quateBex.nBusObjInterfaces.nPushpage {
    public interface IEmailSetting:IBaseObj
    {
        //SEND AS HTML
        bool SendAsHTML { get; set; }
        //ALTERNATIVE TEXT
        string AlternativeText { get; set; }
        //ALTERNATIVE LINK
        string AlternativeLink { get; set; }
        //SEND AS LINK TEXT
        string SendAsLinkText { get; set; }
    }
}
