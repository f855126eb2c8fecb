/*
 * Lists the advisors for a school year. The provider, picked by schoolId, is queried with the user
 * id and year label, and each row fills an Advisor with its id and scrubbed name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nTools;
using quateBex;

namespace sellaRel.nAdvisory
{
    [DataContract()]
    public class Advisor
    {
        private string _name;

        [DALColumn("id")]
        [DataMember]
        public int AdvisorId { get; set; }

        [DALColumn("name")]
        [DataMember]
        public string Name 
        {
            get { return _name; }
            // Stored in scrubbed form, so the value read back may differ from the one assigned.
            set { _name = StringUtility.ScrubText(value); }
        }
      
        public static List<Advisor> AdvisorList(int schoolId, string schoolYearLabel, int loggedInUserId)
        {
            var reader = DbProviderFactory.GetDbProvider(schoolId).AdvisorList(loggedInUserId, schoolYearLabel);

            cList<Advisor> advisors = cCBO.FillList<Advisor>(reader);
            return advisors;
        }
    }
}
