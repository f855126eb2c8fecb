namespace quateBex.nBusObjInterfaces.nOnlineApplication.CreateAccount
{
    public interface ICreateAcctSettings : IBaseObj
    {
        bool EnableCreateAcct { get; set; }
        string LoginApplyText { get; set; }
        string CreateAcctText { get; set; }
        string ForgotLoginText { get; set; }
    }
}
