/*
 * Account-creation settings for online applications: an enable flag and the texts for login,
 * create-account and forgot-login prompts.
 */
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
