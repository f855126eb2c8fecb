/*
 * Models an athlete as a user with roster fields such as jersey number, position, size, team and
 * honours, and loads a team's roster. AthleteRosterGet reads rows from the school's athletics
 * provider, wraps the reader in AthletePublishedFieldsEnforcer, fills the list through
 * cCBO.FillList and stamps the school id on each athlete. The enforcer decides for each field
 * whether it is allowed: height and weight follow publish flags in each row, and every other field
 * goes to the user enforcer's rules.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Data;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using clEnum;
using sellaRel.nRegistration;
using sellaRel.nUserManagement;

namespace sellaRel.nAthletics
{
	[Serializable]
	[DataContract(Namespace = "")]
	public class AthleteUser : User
	{
		#region "PROPERTIES"

		#region User Fields

		private int _athleteId;
	    /// <summary>
	    /// Mapped from the id column but serialized as AthleteId.
	    /// </summary>
	    [DALColumn("id")]
		[DataMember(Name = "AthleteId")]
		public int athlete_id
		{
			get { return (this._athleteId); }
			set { this.MakeDirty(); this._athleteId = value; }
		}
		
		Nullable<int> _jerseyNum;
		[DataMember(Name="JerseyNum")]
		public  Nullable<int> jersey_num 
		{
			get { return (this._jerseyNum); }
			set { this.MakeDirty(); this._jerseyNum = value; }
		}

        private string _position; 
        [DataMember(Name = "Position")]
        public string position 
        {
            get { return (this._position); }
            set { this.MakeDirty(); this._position = value; }
        }

        private string _height; 
        [DataMember(Name = "Height")]
        public string height 
        {
            get { return (this._height); }
            set { this.MakeDirty(); this._height = value; }
        }

        private string _weight;
        [DataMember(Name = "Weight")]
        public string weight 
        {
            get { return (this._weight); }
            set { this.MakeDirty(); this._weight = value; }
        }
		
		private int _teamId;
		/// <summary>
		/// Filled from the section_id column and serialized as TeamId.
		/// </summary>
		[DALColumn("section_id")]
		[DataMember(Name="TeamId")]
		public int team_id
		{
			get { return (this._teamId); }
			set { this.MakeDirty(); this._teamId = value; }
		}

        private string _accolades;
        [DataMember]
        [DALColumn("accolades")]
        public string Accolades
        {
            get { return (this._accolades); }
            set { this._accolades = value; }
        }

        private bool _returningLetterInd;
        [DALColumn("returning_letter_ind")]
        [DataMember]
        public bool ReturningLetterInd
        {
            get { return (this._returningLetterInd); }
            set { this._returningLetterInd = value; }
        }

        private string _homeTown;
        [DataMember]
        [DALColumn("hometown")]
        public string HomeTown
        {
            get { return (this._homeTown); }
            set { this._homeTown = value; }
        }

        private bool _teamCaptainInd;
        [DALColumn("teamcaptain_ind")]
        [DataMember]
        public bool TeamCaptainInd
        {
            get { return (this._teamCaptainInd); }
            set { this._teamCaptainInd = value; }
        }
      
        #endregion
        #endregion
        
        #region "STATIC METHODS"
		public static List<AthleteUser> AthleteRosterGet(int schoolId, int loggedInUserId, int teamId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "AthleteRosterGet");

			// The school's provider is cast to the athletics interface, so it must implement
			// IDbDataProviderForAthletics or the cast throws InvalidCastException.
			IDataReader athleteDr = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleteRosterGet(loggedInUserId, teamId);

			AthletePublishedFieldsEnforcer athleteFe = new AthletePublishedFieldsEnforcer(athleteDr, schoolId);

			// FillList reads through the enforcer rather than the raw reader, so the enforcer's
			// field checks apply while the rows are filled.
			cList<AthleteUser> athleteList = cCBO.FillList<AthleteUser>(athleteFe);

			// add the school_id
			foreach (AthleteUser athlete in athleteList)
			{
				// Stamped after filling, so each returned athlete carries the requested schoolId.
				athlete.school_id = schoolId;
			}

			return athleteList;
		}
        #endregion

   
		#region "PrivacyFieldsEnforcer inner classes"
		
		
		/// <summary>
		/// Custom PrivacyFieldsEnforcer for AthleteUser, which has extra fields not found in User.
		/// It checks its own fields before deferring to the UserPrivacyFieldsEnforcer's IsFieldAllowed().
		/// </summary>
		public class AthletePublishedFieldsEnforcer : User.UserPrivacyFieldsEnforcer
		{
			public AthletePublishedFieldsEnforcer(IDataReader dataReader, int schoolId) : base (dataReader, schoolId) {}


			/// <summary>
			/// Answers for the reader's current row, so the publish flags are read per athlete: a
			/// row with publish_height 0 keeps height out, while the next row may allow it.
			/// </summary>
			protected override bool IsFieldAllowed(string name)
			{
				// With no open reader there is no row to read flags from, so every field is
				// allowed.
				if (!this._drIsReallyOpen)
				{
					return true;
				}

				// Field names are matched ignoring case, so Height and HEIGHT reach the same
				// check.
				if (string.Compare(name, "height", StringComparison.OrdinalIgnoreCase) == 0)
				{
					return Convert.ToBoolean(this._dr["publish_height"]);
				}

				if (string.Compare(name, "weight", StringComparison.OrdinalIgnoreCase) == 0)
				{
					return Convert.ToBoolean(this._dr["publish_weight"]);
				}

				// the current object did not handle this field, so defer to user class
				return base.IsFieldAllowed(name);
			}
		}		
		#endregion 
    }
}
