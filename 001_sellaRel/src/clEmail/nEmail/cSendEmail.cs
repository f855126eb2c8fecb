/*
 * Sends a school's e-mail messages through System.Net.Mail to the SMTP host that the
 * system.net/mailSettings section of the configuration names. The sender is the mailbox of the
 * kind of mail being sent: the setting mailbox_<kind>_<school id>, else mailbox_<kind>, else the
 * "from" address of mailSettings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Configuration;
using System.Net.Mail;
using clEmail.nComponent;

namespace clEmail.nEmail
{
    public class cSendEmail
    {
        public enum EmailTypes
        {
            Other,
            Support,
            SchoolDefault,
            Bulk,
            EmailMessage,
            PortalSecurity
        }

        public enum SendEmailType
        {
            SYSTEM,
            HelpLink,
            BulkMail,
            Email,
            notification,
            DeviceActivation
        }

        public enum EmailFormats
        {
            Text,
            Html
        }

        public enum SendType
        {
            Text,
            HTML,
            /// <summary>Plain text, with a copy of each message to the sending mailbox.</summary>
            SendThenXferToCC
        }

        private readonly string _mailbox;
        private readonly List<cEmailMessage> _messages = new List<cEmailMessage>();

        public cSendEmail(int schoolId, EmailTypes emailType)
        {
            _mailbox = GetMailbox(schoolId, emailType);
        }

        public cSendEmail(int schoolId, SendEmailType emailType)
        {
            _mailbox = GetMailbox(schoolId, emailType);
        }

        public EmailFormats EmailFormat { get; set; }

        public SendType SendAs { get; set; }

        public void AddMessage(cEmailMessage message)
        {
            _messages.Add(message);
        }

        /// <summary>
        /// Sends every added message and forgets them. True when all went out; false when any
        /// could not be sent (no sender, no recipient or a refusal of the SMTP host).
        /// </summary>
        public bool SendMessages()
        {
            bool allSent = true;
            bool html = EmailFormat == EmailFormats.Html || SendAs == SendType.HTML;
            using (var client = new SmtpClient())
            {
                foreach (cEmailMessage message in _messages)
                {
                    var to = message.Recipients.Select(r => r.email).Where(a => !string.IsNullOrWhiteSpace(a)).ToList();
                    if (to.Count == 0 && !string.IsNullOrWhiteSpace(message.email))
                        to.Add(message.email);
                    if (string.IsNullOrWhiteSpace(_mailbox) || to.Count == 0)
                    {
                        allSent = false;
                        continue;
                    }
                    try
                    {
                        using (var mail = new MailMessage())
                        {
                            mail.From = new MailAddress(_mailbox);
                            foreach (string address in to)
                                mail.To.Add(address);
                            if (SendAs == SendType.SendThenXferToCC)
                                mail.CC.Add(_mailbox);
                            mail.Subject = message.subject ?? string.Empty;
                            mail.Body = message.body ?? string.Empty;
                            mail.IsBodyHtml = html;
                            client.Send(mail);
                        }
                    }
                    catch (Exception ex) when (ex is SmtpException || ex is FormatException || ex is InvalidOperationException)
                    {
                        allSent = false;
                    }
                }
            }
            _messages.Clear();
            return allSent;
        }

        public static string GetMailbox(int schoolId, EmailTypes emailType)
        {
            return Mailbox(schoolId, emailType.ToString());
        }

        public static string GetMailbox(int schoolId, SendEmailType emailType)
        {
            return Mailbox(schoolId, emailType.ToString());
        }

        private static string Mailbox(int schoolId, string kind)
        {
            string mailbox = ConfigurationManager.AppSettings["mailbox_" + kind + "_" + schoolId]
                ?? ConfigurationManager.AppSettings["mailbox_" + kind];
            if (!string.IsNullOrEmpty(mailbox))
                return mailbox;
            var smtp = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
            return smtp == null || smtp.From == null ? string.Empty : smtp.From;
        }
    }
}
