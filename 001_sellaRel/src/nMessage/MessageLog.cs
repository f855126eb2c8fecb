/*
 * Carries a message's read and deleted flags, log type and attached user for a school. UpdateLog
 * first logs a Modify action, then rejects a fromUserId below one with cBLException. Otherwise it
 * asks the school's message provider to save the log for the logged-in user and returns fromUserId
 * unchanged.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nBusObjInterfaces.nMessage;
using clEnum;

using System.Runtime.Serialization;
namespace sellaRel.nMessage
{
    /// <summary>
    /// KnownType lets DataContractSerializer handle the IUser-typed User property when it holds a
    /// nUserManagement.User.
    /// </summary>
    [KnownType(typeof(nUserManagement.User))]
    public class MessageLog : BaseObj, IMessageLog
    {
        protected IUser _user;

        [DataMember]
        [DALColumn("message_id")]
        public int MessageId { get; set; }

        [DALColumn("read_ind")]
        [DataMember]
        public bool ReadInd { get; set; }
       
        [DataMember]
        [DALColumn("is_deleted")]
        public bool DeleteInd { get; set; }

 

        [DataMember]
        [DALColumn("LogType")]
        public short LogType { get; set; }


        [DataMember]
        [DALSubInfo(typeof(nUserManagement.User))]
        public IUser User { get { return _user; } set { MakeDirty();_user = value; } }

        public static int UpdateLog(int schoolId, int loggedInUserId, int fromUserId)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "MessageLog.UpdateObject", cEnum.ActionType.Modify);

            // This check runs after the action has been logged, so rejected calls still appear in
            // the log.
            if (fromUserId < 1)
                throw new sellaRel.nBlExceptions.cBLException("Message ID must be greater than zero." , nBlExceptions.ExceptionCode.UserNameUndefined);

            quateBex.nDalInterfaces.IDbDataProviderForMessage dpMessage = DbProviderFactory.GetDbProvider(schoolId) as quateBex.nDalInterfaces.IDbDataProviderForMessage;
            dpMessage.MessageLogSave(loggedInUserId, fromUserId);
            return fromUserId;
        }
    }
}
