/*
 * Merges a pair of user records flagged as possible duplicates. The school's data provider is
 * asked to remove one user and keep the other with the details passed in, and the logged-in user
 * is recorded as the actor. A provider error whose message mentions an integration is rewrapped as
 * a business-layer exception with a custom code. Every other error is rethrown unchanged.
 */
#region using ...

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;

using quateBex;
using Newtonsoft.Json;
using sellaRel.nBlExceptions;

#endregion


namespace sellaRel.nUserManagement.DuplicateUsers
{
    [DataContract]
    public class PotentialDuplicateUserManage : BaseObj
    {

        [DataMember][JsonProperty][DALSubInfo(typeof(PotentialDuplicateUserDetail))]
        public List<PotentialDuplicateUserDetail> DupUsers { get; set; }

        public static void DuplicateUserManage(
            int schoolId,
	        int loggedInUserId,
	        int removeUserId,
            PotentialDuplicateUserDetail keepUser)
        {
            try
            {
                ((IDbDataProviderForDuplicateUsers)DbProviderFactory.GetDbProvider(schoolId)).DuplicateUserManage(
                    loggedInUserId,
                    removeUserId,
                    (IPotentialDuplicateUserDetail)keepUser);
            }
            catch (Exception eServerException)
            {
                // The match is a case-sensitive substring test, so a provider message worded any
                // other way falls through to the plain rethrow.
                if (eServerException.Message.Contains("Due to an integration with"))
                {
                    throw new cBLException(eServerException.Message, ExceptionCode.CustomCode);
                }
                else
                {
                    // A bare throw keeps the original exception and its stack trace.
                    throw;
                }
            }
        }



        // Members that only PotentialDuplicateUsers.3.cs had (that copy stays out of the build).
	public static void DuplicateUserManage(int schoolId, int loggedInUserId, int userId1, int userId2)
	{
		cLogger.LogBLAction(schoolId, loggedInUserId, "DuplicateUserManage", cEnum.ActionType.EditInsert);
		DbProviderFactory.GetDbProvider(schoolId).DuplicateUserManage(loggedInUserId, userId1, userId2);
	}
    } // end of class

}
