/*
 * Describes one action a user must deal with at sign-in, and reads, logs and saves those actions
 * through the school's security data provider. SignInActionsGet fills a list from the provider.
 * The overload with getUserInternet also copies the user's e-mail addresses and bad-address values
 * onto every action in the list. LogAction records an action against the user, and
 * SignInActionAuthEmailSave stores the addresses and edit flags passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
namespace sellaRel.nSecurity
{
    /// <summary>
    /// SignInAction class -
    /// 
    /// WAS supposed to implement the interface ISignInAction - 
    /// but doesn't seem to be compatible with the serialization interface properties
    /// 
    /// 
    /// </summary>
    [DataContract(Name = "SignInAction", Namespace = "")]
    [KnownType(typeof(SignInAction))]
    public class SignInAction 
    {
         /// <summary>
         /// The numbers match the integer action_type column read through ActionTypeInt, so
         /// renumbering them would change how stored rows are read.
         /// </summary>
         [DataContract(Namespace = "")]
        public enum ActionTypeEnum
        {
            Message = 0,
            BadEmail = 1,
            MissingEmail = 2,
            ProfileData = 3
        };

        private ActionTypeEnum _action_type;
        [DataMember]
        public ActionTypeEnum action_type
        {
            get { return _action_type; }
            set { _action_type = value; }
        }

        private int _action_id;
        [DataMember]
        public int action_id
        {
            get { return _action_id; }
            set { _action_id = value; }
        }

        private string _action_name;
        [DataMember]
        public string action_name
        {
            get { return _action_name; }
            set { _action_name = value; }
        }

        private string _action_text;
        [DataMember]
        public string action_text
        {
            get { return _action_text; }
            set { _action_text = value; }
        }

        private bool _edit_email;
        [DataMember]
        public bool edit_email
        {
            get { return _edit_email; }
            set { _edit_email = value; }
        }

        private bool _edit_cc_email;

        [DataMember]
        public bool edit_cc_email
        {
            get { return _edit_cc_email; }
            set { _edit_cc_email = value; }
        }


        // some nasty hack for the mobile to handle the msg/email needs
        [WebApiNotExposed]
        [DataMember]
        public string Email { get; set; }

        [WebApiNotExposed]
        [DataMember]
        public string CcEmail { get; set; }

        [DataMember][WebApiNotExposed]
        public string EmailBad { get; set; }

        [WebApiNotExposed]
        [DataMember]
        public string CcEmailBad { get; set; }


        private int _aciontTypeId;
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("action_type")]
        public int ActionTypeInt
        {
            get { return _aciontTypeId; }
            // The setter keeps the enum in step with the stored integer, but setting action_type
            // directly does not update this integer, so the two can differ after that.
            set { _aciontTypeId = value; _action_type = (ActionTypeEnum)value; }
        }


        public static List<SignInAction> SignInActionsGet(int SchoolID, int UserID)
        {
            // The log entry is recorded with user id 0 rather than UserID.
            cLogger.LogBLAction(SchoolID, 0, "SignInActionsGet", clEnum.cEnum.ActionType.DataRetrieve);

            IDataReader rdr = ((quateBex.nDalInterfaces.IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).SignInActionsGet(UserID);
            return cCBO.FillList<SignInAction>(rdr);
        }

        public static List<SignInAction> SignInActionsGet(int SchoolID, int UserID, bool getUserInternet)
        {
            cLogger.LogBLAction(SchoolID, 0, "SignInActionsGet", clEnum.cEnum.ActionType.DataRetrieve);
            IDataReader rdr = ((quateBex.nDalInterfaces.IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).SignInActionsGet(UserID);
            List<SignInAction> sia = cCBO.FillList<SignInAction>(rdr);
            // One user record is fetched and its values are copied onto every action, so all
            // actions in the list carry the same addresses.
            if (getUserInternet)
            {
                nUserManagement.User user = nUserManagement.User.UserInternetGet(SchoolID, UserID);
                foreach (SignInAction action in sia)
                {
                    action.Email = user.email;
                    action.CcEmail = user.cc_email;
                    // The bad-address values are lower-cased, so user.email_bad and
                    // user.cc_email_bad must be non-null strings or ToLower throws.
                    action.EmailBad = user.email_bad.ToLower();
                    action.CcEmailBad = user.cc_email_bad.ToLower();
                }
                user = null;
            }
            return sia;
        }

        public string ActionFriendlyName()
        {
            switch (this.action_type)
            {
                case ActionTypeEnum.Message:
                    return "Message";

                case ActionTypeEnum.BadEmail:
                    return "Bad E-mail";

                case ActionTypeEnum.MissingEmail:
                    return "Missing E-mail";

                case ActionTypeEnum.ProfileData:
                    return "Profile Data";

                default:
                    // An integer outside 0 to 3 still casts to the enum, and ToString then returns
                    // the number; e.g. ActionTypeInt = 7 gives "7".
                    return this.action_type.ToString();
            }
        }

        public static bool LogAction(int SchoolID, int UserID, ActionTypeEnum ActionType, int ActionID)
        {
            // The result is always true; a failure in the provider surfaces as an exception rather
            // than a false return.
            bool returnValue = true;

            ((quateBex.nDalInterfaces.IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).SignInActionLog(UserID, (int)ActionType, ActionID);

            return returnValue;
        }

        public static void SignInActionAuthEmailSave(int schoolId, int userId, string email, string ccEmail, bool editEmail, bool editCCemail)
        {
            ((quateBex.nDalInterfaces.IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(schoolId))
                .SignInActionAuthEmailSave(userId, email, ccEmail, editEmail, editCCemail);
        }
    }
}
