using System.Runtime.Serialization;
using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nDalInterfaces;
using clEmail.nComponent;
using clEmail.nEmail;
using clEnum;

namespace sellaRel.nSecurity
{
    [DataContract]
    public class AuthenticationRequest
    {
        #region Public enums

        public enum RequestTypeEnum
        {
            Username = 1,
            Password = 2
        }

        #endregion

        #region Constructors

        public AuthenticationRequest()
        {
        }

        public AuthenticationRequest(int SchoolID)
        {
            school_id = SchoolID;
        }

        #endregion

        #region Public properties

        public int user_id { get; set; }

        [DataMember]
        public int message_type { get; set; }
        [DataMember]
        public string firstname { get; set; }
        [DataMember]
        public string lastname { get; set; }
        [DataMember]
        public string email { get; set; }
        public string user_name { get; set; }
        public int school_id { get; set; }
        public string client_ip { get; set; }
        public string pword_key { get; set; }


        #endregion

        #region Public methods

        public static AuthenticationRequest AuthenticationRequestGet(int SchoolID, string FirstName, string LastName,
            string Email, string ClientIPAddress)
        {
            var ar =
                cCBO.FillType<AuthenticationRequest>(
                    DbProviderFactory.GetDbProvider(SchoolID).AuthenticateRequestGet(FirstName, LastName, Email,
                        ClientIPAddress));

            if (ar != null)
            {
                ar.school_id = SchoolID;
                ar.client_ip = ClientIPAddress;
                ar.pword_key = UserPassword.GenerateRandom(10, 12);
            }

            return ar;
        }

        public bool SendUserNameEmail(string SchoolName)
        {
            if (string.IsNullOrEmpty(user_name))
            {
                return false;
            }

            var message = AuthenticationRequestMessageGet(school_id, (int) NotificationMessageEnum.Username);

            if (message == null)
            {
                return false;
            }

            message.body = message.body.Replace("[name]", firstname + " " + lastname)
                .Replace("[schoolname]", SchoolName)
                .Replace("[username]", user_name);

            message.subject = message.subject.Replace("[name]", firstname + " " + lastname)
                .Replace("[schoolname]", SchoolName)
                .Replace("[username]", user_name);

            return SendEmail(message, true);
        }

        /// <summary>
        /// Sends the password reset email deciding whether to use a key or a url. If choosing url loginFrom can be added to the reset url which will be loaded after successful reset of password.
        /// </summary>
        /// <param name="messageUrlActiveInd">Defaults to checking settings in cNotificationMessage.NotificationMessageActiveInd</param>
        /// <param name="loginFrom">The user will be redirected to this screen after successfully resetting the password</param>
        public bool SendPasswordEmail(string schoolName, bool? messageUrlActiveInd, string loginFrom)
        {
            //Default this to the message active ind if it's not passed in
            if (!messageUrlActiveInd.HasValue)
            {
                messageUrlActiveInd =
                    sellaRel.nNotification.cNotificationMessage.NotificationMessageActiveInd(school_id,
                        (int) NotificationMessageEnum.PasswordReset);
            }

            if (messageUrlActiveInd == true)
            {
                return SendPasswordEmailUrl(schoolName, loginFrom);
            }
            else
            {
                return SendPasswordEmailKey(schoolName);
            }
        }

        public bool SendPasswordEmail(string schoolName, bool? messageUrlActiveInd)
        {
            return SendPasswordEmail(schoolName, messageUrlActiveInd, null);
        }

       

        public bool SendPasswordEmailUrl(string schoolName, string loginFrom)
        {
            PasswordConfirmationKeySave(school_id, user_id, pword_key, client_ip);

            var message = AuthenticationRequestMessageGet(school_id, (int) NotificationMessageEnum.PasswordReset);

            if (message == null)
            {
                return false;
            }

            var url = "";

            var school = SchoolUrl.SchoolUrlGet(school_id, 0);

            var serverlvl = 0;

            int.TryParse(System.Configuration.ConfigurationManager.AppSettings["server_level"], out serverlvl);

            if (serverlvl == (int) cEnum.ServerLevel.Staging)
            {
                url = school.live_url.Replace("http://", "https://");
            }
            else if (serverlvl == (int) cEnum.ServerLevel.Dev)
            {
                url = school.dev_url;
            }
            else
            {
                #if RELEASE
                    url = school.live_url;
                #else
                    url = "http://localhost";
                #endif
            }

            var loginFromStr = string.IsNullOrEmpty(loginFrom) ? string.Empty : "/" + loginFrom;

            var route = "#login/reset" + loginFromStr;

            var resetLink = System.Net.WebUtility.HtmlEncode(url + "/app/?pk=" + pword_key + route);

            var passwordReset = "<a href=\"" + resetLink + "\">" + resetLink + "</a>";

            message.body = message.body.Replace("[name]", firstname + " " + lastname)
                .Replace("[schoolname]", schoolName)
                .Replace("[passwordreseturl]", passwordReset)
                .Replace("\r\n", "<br>")
                .Replace("\n", "<br>");

            message.subject = message.subject.Replace("[name]", firstname + " " + lastname)
                .Replace("[schoolname]", schoolName)
                .Replace("[passwordreseturl]", passwordReset);

            return SendEmail(message, true);
        }

        public bool SendPasswordEmailKey(string schoolName)
        {
            var message = AuthenticationRequestMessageGet(school_id, (int) NotificationMessageEnum.PasswordKey);

            if (message == null)
            {
                return false;
            }

            message.body = message.body.Replace("[name]", firstname + " " + lastname)
                .Replace("[schoolname]", schoolName)
                .Replace("[confirmationkey]", pword_key);

            message.subject = message.subject.Replace("[name]", firstname + " " + lastname)
                .Replace("[schoolname]", schoolName)
                .Replace("[confirmationkey]", pword_key);

            return SendEmail(message, true);
        }

        public bool LogRequest(RequestTypeEnum RequestType)
        {
            DbProviderFactory.GetDbProvider(school_id)
                .AuthenticateRequestLog(user_id, (int) RequestType, email, client_ip);
            return true;
        }

        #endregion

        #region Protected methods

        protected virtual bool SendEmail(cEmailMessage message, bool htmlInd)
        {
            var success = false;

            if (!string.IsNullOrEmpty(email))
            {
                var smail = new cSendEmail(school_id, cSendEmail.EmailTypes.Support);

                if (htmlInd)
                {
                    smail.EmailFormat = cSendEmail.EmailFormats.Html;
                }

                message.AddRecipient(new cUserEmail
                {
                    firstname = firstname,
                    lastname = lastname,
                    email = email
                });

                smail.AddMessage(message);

                success = System.Convert.ToBoolean(smail.SendMessages());
            }

            return success;
        }

        #endregion

        #region Private methods

        public cEmailMessage AuthenticationRequestMessageGet(int SchoolID, int MessageID)
        {
            return
                cCBO.FillType<cEmailMessage>(
                    DbProviderFactory.GetDbProvider(SchoolID).AuthenticateRequestMessageGet(MessageID));
        }

        #endregion

        #region Other

        public static int PasswordConfirmationKeySave(int schoolId, int userId, string confirmationKey,
            string clientIp)
        {
            return DbProviderFactory.GetDbProvider(schoolId).PasswordConfirmationKeySave(userId, confirmationKey, clientIp);
        }
        
        public static int PasswordConfirmationKeyDelete(int schoolId, int userId, string confirmationKey)
        {
            return DbProviderFactory.GetDbProvider(schoolId).PasswordConfirmationKeyDelete(userId, confirmationKey);
        }

        public static int PasswordConfirmationKeyUserIdGet(int schoolId, string confirmationKey)
        {
            return
                DbProviderFactory.GetDbProvider(schoolId).PasswordConfirmationKeyUserIdGet(confirmationKey);
        }

        /// <summary>
        ///     gets the school's mailbox
        /// </summary>
        public static string SchoolEmail(int SchoolID)
        {
            return cSendEmail.GetMailbox(SchoolID, cSendEmail.EmailTypes.Support);
        }
    
        public static bool NotificationMessageActiveInd(int schoolId, int messageId)
        {
            return DbProviderFactory.GetDbProvider(schoolId).NotificationMessageActiveInd(messageId);
        }

        #endregion
    }
}
