/*
 * Maps signup exception rows from the school's data provider. One class carries both an exception
 * and an option for it, filled by column name through cCBO.FillList. Two static readers return the
 * configured exceptions and the options available for configuration, and a writer stores one
 * exception-option pairing.
 */
using System.Runtime.Serialization;
using System.Data;
using System.Collections.Generic;

using quateBex;

namespace sellaRel.nOnlineSignup
{
    [DataContractAttribute]
    public class OnlineSignupException: BaseObj
    {
        [DataMember]
        [DALColumn("request_exception_id")]
        public int RequestExceptionId { get; set; }

        #region "properties"
        [DALColumn("request_exception_description")]
        [DataMember]
        public string RequestExceptionDescription { get; set; }
        #endregion

        #region "properties"
        [DataMember]
        [DALColumn("request_exception_option_id")]
        public int RequestExceptionOptionId { get; set; }

        [DataMember]
        [DALColumn("request_exception_option_description")]
        public string RequestExceptionOptionDescription { get; set; }
        #endregion

        /// <summary>
        /// Method that returns list of OnlineSignup exceptions that have been defined for the configuration
        /// </summary>
        /// <param name="schoolId">Client school database identifier</param>
        /// <param name="loggedInUserId">Client logged in user identifier</param>
        /// <returns></returns>
        public static List<OnlineSignupException> OnlineSignupSetupExceptionGet(int schoolId, int loggedInUserId)
        {
            // The provider call takes no arguments, so the result depends only on which school
            // database schoolId selects.
            IDataReader infoDR = null;
            infoDR = DbProviderFactory.GetDbProvider(schoolId).OnlineSignupSetupExceptionGet();
            return cCBO.FillList<OnlineSignupException>(infoDR);
        }

        /// <summary>
        /// Method that returns list of OnlineSignup exceptions that are available for configuration
        /// </summary>
        /// <param name="schoolId">Client school database identifier</param>
        /// <param name="loggedInUserId">Client logged in user identifier</param>
        /// <returns></returns>
        public static List<OnlineSignupException> OnlineSignupExceptionOptions(int schoolId, int loggedInUserId)
        {
            // Uses the same row shape as the configured list, filled from the options query.
            IDataReader infoDR = null;
            infoDR = DbProviderFactory.GetDbProvider(schoolId).OnlineSignupExceptionOptions();
            return cCBO.FillList<OnlineSignupException>(infoDR);
        }

        /// <summary>
        /// Method that saves configured OnlineSignup exceptions
        /// </summary>
        /// <param name="schoolId">Client school database identifier</param>
        /// <param name="requestExceptionId">Request exception identifier</param>
        /// <param name="requestExceptionOptionId">Request exception option identifier</param>
        /// <param name="loggedInUserId">Client logged in user identifier</param>
        public static void OnlineSignupExceptionSave(int schoolId, int requestExceptionId, int requestExceptionOptionId, int loggedInUserId)
        {
            // Saves one pairing per call and passes the logged-in user id through with it.
            DbProviderFactory.GetDbProvider(schoolId).OnlineSignupExceptionSave(requestExceptionId, requestExceptionOptionId, loggedInUserId);
        }

    }
}
