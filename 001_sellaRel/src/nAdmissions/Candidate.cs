/*
 * Creates admissions candidates and online application accounts through the school's admissions
 * data provider. CreateOnlineAppAccount makes the account under the fixed PublicApplyUser id and,
 * when it gets a positive application id back, queues a notification through QueueNotification.
 * ApplyCandidate adds a candidate for a logged-in user and returns the filled Candidate.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using clEnum;
using sellaRel.nBlExceptions;
using System.Text;
using System;
using System.Linq;
using System.Net.Mail;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;
using sellaRel.nNotification;

namespace sellaRel.nAdmissions
{
    [Serializable, DataContract]
	public class Candidate : BaseObj
	{
        #region Constants
        /// <summary>
        /// Passed to the provider as the acting user when an account is created from the public
        /// side.
        /// </summary>
        public const int PublicApplyUser = 100089;
        #endregion 


        #region Serialized Properties

        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int? ProspectInstanceId { get; set; }
        [DALColumn("user_id")]
        [DataMember]
        public int? UserId { get; set; }
        #endregion 


        #region Methods
        public static void CreateOnlineAppAccount(int schoolId, string candidateFirstName, string candidateLastName, string nickName, DateTime candidateDOB, string enteringYear, int enteringGradeId, string parentFirstName, string parentLastName, string parentemail, int relId, string username, bool agreeToTerms)
        {
            // Rejected before any database call when the terms are not accepted.
            if (!agreeToTerms)
            {
                throw new cBLException("Agree To Terms must be true.", ExceptionCode.InvalidParameter);
            }

            try
            {
                var applicationId = 0;
                applicationId = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).CreateOnlineAppAccount(candidateFirstName, candidateLastName, nickName, candidateDOB, enteringYear, enteringGradeId, parentFirstName, parentLastName, parentemail, relId, username, PublicApplyUser);

                // Only a positive id queues a notification; a result of 0 or below ends without
                // one.
                if(applicationId > 0)
                {
                    Candidate.QueueNotification(schoolId, applicationId);
                }
        }
            catch(Exception ex)
            {
                // Errors whose message contains the username text become a cBLException with
                // InvalidParameter. Any other error, including one from queuing the notification,
                // is rethrown with its stack intact.
                if(ex.Message.Contains("This User Name is currently unavailable"))
                {
                    throw new cBLException("This User Name is currently unavailable", ExceptionCode.InvalidParameter);
                }
                else
                {
                    throw;
                }
            }
        }

        
        public static Candidate ApplyCandidate(int schoolId, int loggedInUserId, string candidateFirstName, string candidateLastName, string nickName, DateTime candidateDOB, string enteringYear, int enteringGradeId, bool agreeToTerms, int? prospectUserId)
		{
			if(!agreeToTerms)
			{
				throw new cBLException("Agree To Terms must be true.", ExceptionCode.InvalidParameter);
			}

            // The loggedInUserId and a possibly null prospectUserId go straight to the provider,
            // and the returned reader is filled into a Candidate.
            return cCBO.FillType<Candidate>(((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ApplyNewCandidate(candidateFirstName, candidateLastName, nickName, candidateDOB, enteringYear, enteringGradeId, loggedInUserId, prospectUserId));
		}

	    public static void QueueNotification(int schoolId, int applicationId)
	    {
	        // Builds one notif_detail whose pk is the application id (for example 42 gives
	        // pk="42"), with fixed rmv and type attributes and today's date.
	        StringBuilder messageXml = new StringBuilder("<notif_details><notif_detail pk=\"");
	        messageXml.Append(applicationId);
	        messageXml.Append("\" rmv=\"0\" type=\"1\" date=\"");
	        // The invariant culture's short date is month/day/year, so the text does not depend on
	        // the server's locale.
	        messageXml.Append(DateTime.Now.ToString("d", System.Globalization.CultureInfo.InvariantCulture));
	        messageXml.Append("\"></notif_detail></notif_details>");

	        cNotificationMessage notificationMessage = new cNotificationMessage()
	        {
                school_id = schoolId,
	            ActionID = 59,
	            MessageXML = messageXml.ToString(),
	            ContextLabelID = 0,
	            ContextValue = 0
	        };

	        // Saves the message to the notification queue, with ActionID and the zero context
	        // values passed as fixed numbers.
	        notificationMessage.NotificationMessageQueueSave();
	    }
        #endregion 
	}
}
