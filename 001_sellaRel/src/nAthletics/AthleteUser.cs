/*
 * Loads a team roster as users with athlete fields, and withholds height and weight for each
 * athlete unless that row's publish flags allow them. AthleteRosterGet wraps the provider's reader
 * in AthletePublishedFieldsEnforcer and fills the list through it, so each field passes
 * IsFieldAllowed before it is used. The reader and the enforcer are both disposed once the list is
 * built and stamped with the school ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

using quateBex;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;

namespace sellaRel.nAthletics
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class AthleteUser : sellaRel.nUserManagement.User
    {
        /// <summary>
        /// Privacy enforcer that adds per-athlete publish rules for height and weight on top of the
        /// user privacy rules of its base class.
        /// </summary>
        public class AthletePublishedFieldsEnforcer : UserPrivacyFieldsEnforcer
        {
            /// <summary>
            /// Creates a enforcer around a IDataReader.
            /// </summary>
            public AthletePublishedFieldsEnforcer(IDataReader dataReader, int schoolId)
                : base(dataReader, schoolId)
            {
            }

            /// <summary>
            /// A reader that is not really open means a new entity, so everything is allowed.
            /// Height and weight are matched without regard to case and decided by the current
            /// row's publish_height or publish_weight column; for example, a row whose
            /// publish_weight is false has its weight withheld. Every other name is left to the
            /// base rules.
            /// </summary>
            protected override bool IsFieldAllowed(string name)
            {
                //* If the reader is closed or there is no priv field, we are working with a new entity, so everything is allowed.
                if (!_drIsReallyOpen)
                    return true;

                //* Check to see if the field is height or weight. If so, return query table setting for those fields. If not, call base function.
                if (string.Compare(name, "height", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return Convert.ToBoolean(_dr["publish_height"]);
                }
                else if (string.Compare(name, "weight", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return Convert.ToBoolean(_dr["publish_weight"]);
                }

                return base.IsFieldAllowed(name);
            }
        }

        /// <summary>
        /// The athlete's own ID comes from the id column. This setter, like those of jersey_num,
        /// position, height, weight and team_id, calls MakeDirty before it stores the value.
        /// </summary>
        [DALColumn("id")]
        [DataMember(Name="AthleteId")]
        public int athlete_id
        {
            get { return _athleteId; }
            set
            {
                MakeDirty();
                _athleteId= value;
            }
        }
        private int _athleteId;

        /// <summary>
        /// Carries no DALColumn mapping, like position, height and weight.
        /// </summary>
        [DataMember(Name = "JerseyNum")]
        public int? jersey_num
        {
            get { return _jerseyNum; }
            set
            {
                MakeDirty();
                _jerseyNum = value;
            }
        }
        private int? _jerseyNum;

        [DataMember(Name="Position")]
        public string position
        {
            get { return _position; }
            set
            {
                MakeDirty();
                _position = value;
            }
        }
        private string _position;

        [DataMember(Name="Height")]
        public string height
        {
            get { return _height; }
            set
            {
                MakeDirty();
                _height = value;
            }
        }
        private string _height;

        [DataMember(Name="Weight")]
        public string weight
        {
            get { return _weight; }
            set
            {
                MakeDirty();
                _weight = value;
            }
        }
        private string _weight;

        /// <summary>
        /// Unlike the properties above, this setter and those of ReturningLetterInd, HomeTown and
        /// TeamCaptainInd do not call MakeDirty, so changing them alone does not mark the object
        /// dirty.
        /// </summary>
        [DALColumn("accolades")]
        [DataMember]
        public string Accolades
        {
            get { return _accolades; }
            set
            {
                _accolades = value;
            }
        }
        private string _accolades;

        [DALColumn("returning_letter_ind")]
        [DataMember]
        public bool ReturningLetterInd
        {
            get { return _returningLetterInd; }
            set
            {
                _returningLetterInd = value;
            }
        }
        private bool _returningLetterInd;

        [DALColumn("hometown")]
        [DataMember]
        public string HomeTown
        {
            get { return _homeTown; }
            set
            {
                _homeTown = value;
            }
        }
        private string _homeTown;

        [DALColumn("teamcaptain_ind")]
        [DataMember]
        public bool TeamCaptainInd
        {
            get { return _teamCaptainInd; }
            set
            {
                _teamCaptainInd = value;
            }
        }
        private bool _teamCaptainInd;

        /// <summary>
        /// The team ID is read from the section_id column and serialized as TeamId.
        /// </summary>
        [DALColumn("section_id")]
        [DataMember(Name="TeamId")]
        public int team_id
        {
            get { return _teamId; }
            set
            {
                MakeDirty();
                _teamId = value;
            }
        }
        private int _teamId;

        /// <summary>
        /// FillList reads through the enforcer rather than the raw reader, so IsFieldAllowed is
        /// consulted for each athlete's row. The whole list is built and stamped with schoolId
        /// before the using blocks dispose the enforcer and the reader.
        /// </summary>
        public static List<AthleteUser> AthleteRosterGet(int schoolId, int loggedInUserId, int teamId)
        {
            using (IDataReader dr = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleteRosterGet(loggedInUserId, teamId))
            {
                using (AthletePublishedFieldsEnforcer domain = new AthletePublishedFieldsEnforcer(dr, schoolId))
                {
                    cList<AthleteUser> athList = cCBO.FillList<AthleteUser>(domain);

                    foreach (AthleteUser ath in athList)
                    {
                        ath.school_id = schoolId;
                    }

                    return athList;
                }
            }
        }
    }
}
