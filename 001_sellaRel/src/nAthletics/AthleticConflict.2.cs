using System;
using System.Runtime.Serialization;

using quateBex;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// A scheduling conflict found while validating athletic events
    /// </summary>
    public class AthleticConflict : BaseObj
    {
        #region Properties

        private int p_ConflictType;
        /// <summary>
        /// Gets or sets the conflict type
        /// </summary>
        [DataMember]
        [DALColumn("conflict_type")]
        public int ConflictType
        {
            get { return p_ConflictType; }
            set { p_ConflictType = value; }
        }

        private TimeSpan p_ConflictTime;
        /// <summary>
        /// Gets or sets the conflict time
        /// </summary>
        [DataMember]
        [DALColumn("conflict_time")]
        public TimeSpan ConflictTime
        {
            get { return p_ConflictTime; }
            set { p_ConflictTime = value; }
        }

        private string p_ConflictDescription;
        /// <summary>
        /// Gets or sets the conflict description
        /// </summary>
        [DataMember]
        [DALColumn("conflict_description")]
        public string ConflictDescription
        {
            get { return p_ConflictDescription; }
            set { p_ConflictDescription = value; }
        }

        private string p_ConflictTeam;
        /// <summary>
        /// Gets or sets the conflict team
        /// </summary>
        [DataMember]
        [DALColumn("conflict_team")]
        public string ConflictTeam
        {
            get { return p_ConflictTeam; }
            set { p_ConflictTeam = value; }
        }

        #endregion
    }
}
