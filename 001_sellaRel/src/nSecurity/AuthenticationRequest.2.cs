/*
 * Handles forgotten-username and password-reset requests: it finds a user from name, email and
 * client IP, then sends emails built from per-school message templates. AuthenticationRequestGet
 * loads the user and fills in school_id, client_ip and a fresh random pword_key. The password
 * emails embed that key, so the object should come from that method before any Send call. A
 * password reset either emails the key itself or saves the key and emails a reset link, depending
 * on a notification message's active flag. All data access goes through the provider chosen by
 * school_id.
 */
using System;
using System.Configuration;
using System.Runtime.Serialization;
using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nDalInterfaces;
using clEmail.nComponent;
using clEmail.nEmail;
using clEnum;
using sellaRel.nNotification;

namespace sellaRel.nSecurity
{
    /// <summary>
    /// Only message_type, the names and email are data members, so the user id, username, school,
    /// IP and key are left out of DataContract serialization.
    /// </summary>
    [DataContract]
    public class AuthenticationRequest
    {
        private int _user_id;
        private int _message_type;
        private string _firstname;
        private string _lastname;
        private string _email;
        private string _user_name;
        private int _school_id;
        private string _client_ip;
        /// <summary>
        /// This is the random key set by AuthenticationRequestGet. The key path emails it directly,
        /// while the URL path saves it against user_id and client_ip and puts it in the link.
        /// </summary>
        private string _pword_key;

        public enum RequestTypeEnum
        {
            Username = 1,
            Password = 2
        }

        public int user_id 
        { 
            get { return _user_id; } 
            set { _user_id = value; }
        }
        
        [DataMember]
        public int message_type 
        { 
            get { return _message_type; }
            set { _message_type = value; }
        }

        [DataMember]
        public string firstname 
        { 
            get { return _firstname; }
            set { _firstname = value; }
        }

        [DataMember]
        public string lastname 
        { 
            get { return _lastname; }
            set { _lastname = value; }
        }

        [DataMember]
        public string email 
        {
            get { return _email; }
            set { _email = value; }
        }

        public string user_name 
        { 
            get { return _user_name; } 
            set { _user_name = value; }
        }
 
        public int school_id 
        { 
            get { return _school_id; } 
            set { _school_id = value; }
        }

        public string client_ip 
        { 
            get { return _client_ip; } 
            set { _client_ip = value; }
        }

        public string pword_key 
        { 
            get { return _pword_key; } 
            set { _pword_key = value; }
        }

        public AuthenticationRequest()
        {
        }

        public AuthenticationRequest(int SchoolID)
        {
            school_id = SchoolID;
        }

        /// <summary>
        /// Returns null when the provider finds no match; only a found request gets school, IP and
        /// key filled in.
        /// </summary>
        public static AuthenticationRequest AuthenticationRequestGet(int SchoolID, 
                        string FirstName, string LastName, string Email, string ClientIPAddress)
        {
            cLogger.LogBLAction(SchoolID, 0, "AuthenticationRequestGet", cEnum.ActionType.View);

            AuthenticationRequest dataAuth =  cCBO.FillType < AuthenticationRequest>(
                ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).
                 AuthenticateRequestGet(FirstName, LastName, Email, ClientIPAddress));

            if (dataAuth != null)
            {
                dataAuth.school_id = SchoolID;
                dataAuth.client_ip = ClientIPAddress;
                dataAuth.pword_key = UserPassword.GenerateRandom(10, 12, false);
            }
            
            return dataAuth;
        }

        /// <summary>
        /// Returns false without sending when user_name is empty or message 50 cannot be loaded.
        /// The [name], [schoolname] and [username] placeholders are replaced in both the subject
        /// and the body, and the email is sent without switching to HTML.
        /// </summary>
        public bool SendUserNameEmail(string SchoolName)
        {
            if (string.IsNullOrEmpty(user_name))
                return false;
           
            cEmailMessage message = this.AuthenticationRequestMessageGet(school_id, 50);
            if (message == null)
                return false;

            message.body = message.body.Replace("[name]", firstname + " " + lastname).
                                Replace("[schoolname]", SchoolName).
                                Replace("[username]", user_name);

            message.subject = message.subject.Replace("[name]", firstname + " " + lastname).
                                Replace("[schoolname]", SchoolName).
                                Replace("[username]", user_name);

            return SendEmail(message, false);
        }

        /// <summary>
        /// A null messageUrlActiveInd is resolved from the active flag of notification message 93,
        /// the same template the URL path sends. true sends a reset link; false or null sends the
        /// key itself.
        /// </summary>
        public bool SendPasswordEmail(string schoolName, bool? messageUrlActiveInd, string loginFrom)
        {
            if (messageUrlActiveInd == null)
                messageUrlActiveInd = cNotificationMessage.NotificationMessageActiveInd(school_id, 93);

            if (messageUrlActiveInd == true)
                return SendPasswordEmailUrl(schoolName, loginFrom);
            
            return SendPasswordEmailKey(schoolName);
        }

        public bool SendPasswordEmail(string schoolName, bool? messageUrlActiveInd)
        {
            return SendPasswordEmail(schoolName, messageUrlActiveInd, null);
        }

        /// <summary>
        /// The key is saved before the template is loaded, so it stays stored even when the
        /// template is missing and false is returned.
        /// </summary>
        public bool SendPasswordEmailUrl(string schoolName, string loginFrom)
        {
            PasswordConfirmationKeySave(school_id, user_id, pword_key, client_ip);

            cEmailMessage message = this.AuthenticationRequestMessageGet(school_id, 93);
            if (message == null)
                return false;

            string url;
            SchoolUrl schoolUrl = SchoolUrl.SchoolUrlGet(school_id, 0);
            int serverLevel = 0;
            Int32.TryParse(ConfigurationManager.AppSettings["server_level"], out serverLevel);
            if(serverLevel == 2)
            {
                url = schoolUrl.live_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? "https://" + schoolUrl.live_url.Substring(7) : schoolUrl.live_url;
            }
            else if(serverLevel == 1)
            {
                url = schoolUrl.dev_url;
            }
            else
            {
                url = "http://localhost";
            }

            // For key K and a null loginFrom, the link ends in /app/?pk=K#login/reset; with
            // loginFrom "m" it ends in #login/reset/m. The same text serves as both the link
            // target and its visible label.
            string urlPage = string.IsNullOrEmpty(loginFrom) ? "#login/reset" : "#login/reset/" + loginFrom;
            string href = "<a href=\"" + url + "/app/?pk=" + pword_key + urlPage + "\">" + url + "/app/?pk=" + pword_key + urlPage + "</a>";
           
            // Only the body has its line breaks turned into <br>, since this message is sent as
            // HTML. \r\n is replaced before \n so that each Windows line break yields one <br>
            // instead of leaving a stray \r.
            message.body = message.body.Replace("[name]", firstname + " " + lastname).
                                Replace("[schoolname]", schoolName).
                                Replace("[passwordreseturl]", href).
                                Replace("\r\n", "<br>").
                                Replace("\n", "<br>");

            message.subject = message.subject.Replace("[name]", firstname + " " + lastname).
                                Replace("[schoolname]", schoolName).
                                Replace("[passwordreseturl]", href);

            return SendEmail(message, true);
        }

        public bool SendPasswordEmailKey(string schoolName)
        {
            cEmailMessage message = this.AuthenticationRequestMessageGet(school_id, 49);
            if (message == null)
                return false;

            message.body = message.body.Replace("[name]", firstname + " " + lastname).
                                Replace("[schoolname]", schoolName).
                                Replace("[confirmationkey]", pword_key);

            message.subject = message.subject.Replace("[name]", firstname + " " + lastname).
                                Replace("[schoolname]", schoolName).
                                Replace("[confirmationkey]", pword_key);

            return SendEmail(message, false);
        }

        public bool LogRequest(RequestTypeEnum RequestType)
        {
            ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(school_id)).
                AuthenticateRequestLog(user_id, (int)RequestType, email, client_ip);
            
            return true;
        }

        /// <summary>
        /// Returns false without sending when email is empty. Otherwise it adds this user as a
        /// recipient, sends through the school's system mailbox type, and converts the SendMessages
        /// result to bool. Because the method is virtual, a subclass can override how mail is sent.
        /// </summary>
        protected virtual bool SendEmail(cEmailMessage message, bool htmlInd)
        {
            bool result = false;
            
            if (!string.IsNullOrEmpty(email))
            {
                cSendEmail emailSend = new cSendEmail(school_id, cSendEmail.SendEmailType.SYSTEM);
                if (htmlInd)
                {
                    emailSend.SendAs = cSendEmail.SendType.HTML;
                }
                message.AddRecipient(new cUserEmail { firstname = firstname, lastname = lastname, email = email });
                emailSend.AddMessage(message);
                result = Convert.ToBoolean(emailSend.SendMessages());
            }
            return result;
        }

        /// <summary>
        /// Loads the message template with this MessageID for the school; each caller treats a null
        /// result as a missing template and returns false.
        /// </summary>
        public cEmailMessage AuthenticationRequestMessageGet(int SchoolID, int MessageID)
        {
            return cCBO.FillType<cEmailMessage>(
                ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).
                 AuthenticateRequestMessageGet(MessageID));
        }

        /// <summary>
        /// These key helpers pass their arguments to the provider and return its integer result
        /// unchanged.
        /// </summary>
        public static int PasswordConfirmationKeySave(int schoolId, int userId, String confirmationKey, String clientIp)
        {
            return ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(schoolId)).
                PasswordConfirmationKeySave(userId, confirmationKey, clientIp);
        }

        public static int PasswordConfirmationKeyDelete(int schoolId, int userId, String confirmationKey)
        {
            return ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(schoolId)).
                PasswordConfirmationKeyDelete(userId, confirmationKey);
        }

        public static int PasswordConfirmationKeyUserIdGet(int schoolId, String confirmationKey)
        {
            return ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(schoolId)).
                PasswordConfirmationKeyUserIdGet(confirmationKey);
        }

        /// <summary>
        /// Returns the school's mailbox for the SYSTEM send type, the same type SendEmail uses.
        /// </summary>
        public static String SchoolEmail(int SchoolID)
        {
            return cSendEmail.GetMailbox(SchoolID, cSendEmail.SendEmailType.SYSTEM);
        }

        /// <summary>
        /// Reads the message's active flag from the notification provider of the given school.
        /// </summary>
        public static bool NotificationMessageActiveInd(int schoolId, int messageId)
        {
            return ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolId)).NotificationMessageActiveInd(messageId);
        }
    }
}
