/*
 * Sends lock-out notification emails for a school. The provider returns prepared messages for the
 * user set through LockOutUserID, each message's placeholders are filled in, and all of them are
 * queued on one cSendEmail and sent together. LockOutUserID must be set before SendNotification,
 * or the id passed is 0.
 */
using quateBex;
using clEmail.nComponent;
using clEmail.nEmail;
using System;

namespace sellaRel.nSecurity
{
    public class cLockOutNotification
    {
        readonly int intSchoolID;
        readonly cSendEmail SendEmail;

        #region Session


        int _lockoutuserid;
        #endregion

        public cLockOutNotification(int SchoolID) 
        {
            intSchoolID = SchoolID;
            SendEmail = new cSendEmail(intSchoolID, cSendEmail.EmailTypes.PortalSecurity);
        }

        #region Properties

        public int LockOutUserID { set { _lockoutuserid = value; } }
        #endregion

        public void SendNotification() {
            cList<cEmailMessage> emails = cCBO.FillList<cEmailMessage>(DbProviderFactory.GetDbProvider(intSchoolID).NotificationSigninGet(51, _lockoutuserid));

            foreach (cEmailMessage email in emails)
            {
                // [date] and [time] become local_time in short date and short time format for the
                // current culture; the subject gets the same substitutions.
                email.body = email.body.Replace("[name]", email.name).Replace("[date]", email.local_time.ToString("d")).Replace("[time]", email.local_time.ToString("t"));
                email.subject = email.subject.Replace("[name]", email.name).Replace("[date]", email.local_time.ToString("d")).Replace("[time]", email.local_time.ToString("t"));
                SendEmail.AddMessage(email);
            }

            // Sends once, after every message has been queued.
            SendEmail.SendMessages();
        }
    }
}
