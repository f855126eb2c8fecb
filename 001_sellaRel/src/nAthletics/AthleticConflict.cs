/*
 * Holds one conflict found by schedule validation: its type, time, description and the team
 * involved, read from the same columns that AthleticPractice reads when it groups flat rows.
 */
using System;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nAthletics
{
    [DataContract]
    public class AthleticConflict : BaseObj
    {
        #region properties
        [DALColumn("conflict_type")]
        [DataMember]
        public int ConflictType { get; set; }
        [DataMember]
        [DALColumn("conflict_time")]
        public TimeSpan ConflictTime { get; set; }
        [DataMember]
        [DALColumn("conflict_description")]
        public string ConflictDescription { get; set; }
        [DataMember]
        [DALColumn("conflict_team")]
        public string ConflictTeam { get; set; }
        #endregion
    }
}
