/*
 * Emails lockout notices for one school. SendNotification loads the message rows for the user set
 * through LockOutUserID, fills the [name], [date] and [time] placeholders in each subject and
 * body, queues every message and then sends the batch. LockOutUserID is write-only and stays 0
 * until set, so assign it before calling.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using clEmail.nEmail ; 
using clEmail.nComponent;
using clEnum;

namespace sellaRel.nSecurity
{
    public class cLockOutNotification
    {
        
        #region "Variables"

        private readonly int intSchoolID;
        private readonly cSendEmail SendEmail;
        private int _lockoutuserid;

        #endregion

        #region "Constructor"

        public cLockOutNotification(int SchoolID)
		{
			intSchoolID = SchoolID;
            SendEmail = new cSendEmail(intSchoolID, cSendEmail.SendEmailType.notification);
        }

        public int LockOutUserID
        {
            set
            {
                _lockoutuserid = value;
            }
        }

        #endregion

        #region "SendNotification"

        public void SendNotification()
        {
            cList<cEmailMessage> objNotification = cCBO.FillList<cEmailMessage>(((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(intSchoolID)).NotificationSigninGet(intSchoolID, 51, this._lockoutuserid));
            foreach (cEmailMessage em in objNotification)
            {
                // Each row's local_time fills [date] as a short date ("d") and [time] as a short
                // time ("t") in the current culture.
                em.body = em.body.Replace("[name]", em.name)
                .Replace("[date]", em.local_time.ToString("d"))
                .Replace("[time]", em.local_time.ToString("t"));
                
                em.subject = em.subject.Replace("[name]", em.name)
                .Replace("[date]", em.local_time.ToString("d"))
                .Replace("[time]", em.local_time.ToString("t"));

                //Queue the message
                SendEmail.AddMessage(em);
            }
            //Actually send the message
            SendEmail.SendMessages();
        }
        #endregion
    }
}
