/*
 * Carries message and bulletin counters, schedule counters and validity flags for a user session.
 * cCBO.FillType fills it from the result that the school's P3 engine data provider returns for a
 * token.
 */
using quateBex;
using System;
using System.Runtime.Serialization;
using clEnum;
using System.Collections.Generic;
using System.Threading.Tasks;
using sellaRel.nUserManagement;
using sellaRel.nContent;
using sellaRel.nGroups;
using clCache;
using sellaRel.nDirectory;
using sellaRel.nAlumni;

namespace sellaRel.nP3Engine
{
    [DataContract(Namespace = "")]
    public class UserStatus
    {
        [DataMember]
        [DALColumn("unread_message_count")]
        public int UnreadMessageCount { get; set; }

        [DataMember]
        [DALColumn("token_is_valid")]
        public bool TokenValid { get; set; }

        [DataMember]
        [DALColumn("emergency_bulletin_count")]
        public int EmergencyBulletinCount { get; set; }

        [DataMember]
        [DALColumn("schedule_processed_count")]
        public int ScheduleProcessedCount { get; set; }

        [DataMember]
        public bool DeviceValid { get; set; }

        /// <summary>
        /// The provider is resolved and cast inline, the same way the other P3 engine loaders do
        /// it, and the token is the only query input.
        /// </summary>
        public static UserStatus UserStatusGet(int schoolId, String token)
        {
            return (UserStatus)cCBO.FillType<UserStatus>(((quateBex.nDalInterfaces.IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId)).P3UserStatus(token));
        }

        // Members that only objUserContext.cs had (that copy stays out of the build).
        
        [DataMember]
        [quateBex.DALColumn("schedule_failed_count")]
        public int ScheduleFailedCount { get; set; }
    }
}
