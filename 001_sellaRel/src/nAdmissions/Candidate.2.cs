/*
 * Creates admissions candidates through the school's database provider. CreateOnlineAppAccount
 * builds a public application account under the fixed PublicApplyUser id, then queues a
 * new-candidate notification when the provider returns a positive id. ApplyCandidate inserts a
 * candidate as the logged-in user and fills a Candidate from the provider's result. Both methods
 * reject the call before touching the database unless agreeToTerms is true.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using quateBex;
using sellaRel.nTools;
using sellaRel.nBlExceptions;
using sellaRel.nNotification;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// Candidate object
    /// </summary>
    [Serializable()]
    public class Candidate : BaseObj
    {
        /// <summary>
        /// Passed to the provider as the acting user for accounts created through the public online
        /// application.
        /// </summary>
        public const int PublicApplyUser = 100089;

        #region Candidate Properties
        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int? ProspectInstanceId { get; set; }
        [DALColumn("user_id")]
        [DataMember]
        public int? UserId { get; set; }
        #endregion


        public static void CreateOnlineAppAccount(int schoolId, string candidateFirstName, string candidateLastName, string nickName, DateTime candidateDOB, string enteringYear, int enteringGradeId, string parentFirstName, string parentLastName, string parentemail, int relId, string username, bool agreeToTerms)
        {
            if (!agreeToTerms)
            {
                throw new cBLException("Agree To Terms must be true.", ExceptionCode.DATA_CONSTRAINT);
            }

            try
            {
                int id = 0;
                id = DbProviderFactory.GetDbProvider(schoolId).CreateOnlineAppAccount(candidateFirstName, candidateLastName, nickName, candidateDOB, enteringYear, enteringGradeId, parentFirstName, parentLastName, parentemail, relId, username, PublicApplyUser);

                // Only a positive id counts as a created record; zero or a negative value skips
                // the notification without an error.
                if (id > 0)
                {
                    QueueNotification(schoolId, id);
                }
            }
            catch (Exception e)
            {
                // The duplicate-username failure is recognised only by this message text and
                // rethrown as a data-constraint business error. Any other exception is rethrown
                // unchanged with its stack.
                if (e.Message.Contains("This User Name is currently unavailable"))
                {
                    throw new cBLException("This User Name is currently unavailable", ExceptionCode.DATA_CONSTRAINT);
                }
                else
                {
                    throw;
                }
            }
        }


        public static Candidate ApplyCandidate(int schoolId, int loggedInUserId, string candidateFirstName, string candidateLastName, string nickName, DateTime candidateDOB, string enteringYear, int enteringGradeId, bool agreeToTerms, int? prospectUserId)
        {
            if (!agreeToTerms)
            {
                throw new cBLException("Agree To Terms must be true.", ExceptionCode.DATA_CONSTRAINT);
            }


            // prospectUserId may be null and is handed to the provider as is; the result is mapped
            // onto a new Candidate by cCBO.FillType.
            Candidate c = cCBO.FillType<Candidate>(DbProviderFactory.GetDbProvider(schoolId).ApplyNewCandidate(candidateFirstName, candidateLastName, nickName, candidateDOB, enteringYear, enteringGradeId, loggedInUserId, prospectUserId));

            return c;
        }

        /// <summary>
        /// Queues the notification.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="applicationId">The application id.</param>
        protected static void QueueNotification(int schoolId, int applicationId)
        {
            // The body is a one-entry XML list. For example, application 512 gives pk="512", with
            // date set to today in the server's short date format.
            StringBuilder messageXML = new StringBuilder("<notif_details><notif_detail pk=\"");
            messageXML.Append(applicationId.ToString());
            messageXML.Append("\" rmv=\"0\" type=\"1\" date=\"");
            messageXML.Append(DateTime.Now.ToShortDateString());
            messageXML.Append("\"></notif_detail></notif_details>");

            cNotificationMessage objNotificationMessage = new cNotificationMessage();
            objNotificationMessage.school_id = schoolId;
            objNotificationMessage.ActionID = 59; //"New Admissions Candidate"
            objNotificationMessage.MessageXML = messageXML.ToString();
            objNotificationMessage.ContextLabelID = 0;
            objNotificationMessage.ContextValue = 0;

            objNotificationMessage.NotificationMessageQueueSave();
        }

    }
}
