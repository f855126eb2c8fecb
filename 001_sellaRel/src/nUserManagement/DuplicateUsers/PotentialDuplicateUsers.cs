/*
 * Fetches a school's possible duplicate user accounts from that school's data provider. Each row
 * becomes one object carrying the row's id, dup_group and matched_on values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement.DuplicateUsers {
    [DataContract]
    public class PotentialDuplicateUsers : BaseObj {
        #region Properties
        [DataMember]
        [DALColumn("id")]
        public int UserId {get;set;}

        [DataMember]
        public string Name {get;set;}

        [DataMember]
        [DALColumn("dup_group")]
        public int DupGroup {get;set;}

        [DataMember]
        [DALColumn("matched_on")]
        public string MatchOn { get; set; }

        #endregion

        #region Public
        public static List<PotentialDuplicateUsers> DuplicateUsersGet(int schoolId, int loggedInUserId)
        {
			IDbDataProviderForDuplicateUsers _providerDuplicateUsers = (IDbDataProviderForDuplicateUsers)DbProviderFactory.GetDbProvider(schoolId);
		    // The school is chosen only through the provider lookup; the query itself takes no
		    // filter arguments.
		    List<PotentialDuplicateUsers> list = cCBO.FillList<PotentialDuplicateUsers>(_providerDuplicateUsers.DuplicateUsersGet());
			return list;
        }

		#endregion
    }
}
