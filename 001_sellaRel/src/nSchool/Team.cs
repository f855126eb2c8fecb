/*
 * Holds one team record as a serializable business object whose properties map to data-layer
 * columns, and reads, creates, updates and deletes that record through the school's data provider.
 * Each persistence path gets an IDbDataProviderForSchool for a school id from DbProviderFactory
 * and hands the whole Team object to the provider. All paths except TeamStatusSave first log the
 * action with cLogger. Setters of the editable fields call MakeDirty before storing, while the
 * existence and permission flags near the end of the property list do not. Create and update both
 * go through TeamSave and differ only in that create zeroes TeamId first.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSchool;
using ActionType = clEnum.cEnum.ActionType;

namespace sellaRel.nSchool
{
    /// <summary>
    /// DataContract with DataMember on each property puts the marked properties into contract
    /// serialization. DALColumn names the column each property maps to, and those names often
    /// differ from the property names: TeamId is offering_id, TeamName is course_title and SportId
    /// is department_id.
    /// </summary>
    [DataContract()]
	public class Team : BaseObj, ITeam
	{
		#region Property Declarations
		int lTeamId;
		string lTeamName;
		int lSportId;
		int lLevelOfPlayId;
		int lLevelNum;
		string lGender;
		string lTeamDescription;
		string lTeamCode;
		string lStandardCode;
		/// <summary>
		/// The credit, GPA, transcript and grade-plan fields are nullable, so a missing value stays
		/// distinct from zero.
		/// </summary>
		float? lCompulsoryCredits;
		float? lCreditsAttempted;
		bool lSpecifyCreditPerTerm;
		float? lGpaWeight;
		float? lAltGpaWeight;
		float? lGpaPoint;
		int? lTranscriptCategory;
		bool lPublishInd;
		bool lInactive;
		bool lSectionExist;
		bool lStandardGradeExist;
		bool lAssessmentGradeExist;
		bool lCanDelete;
		bool lAttendanceRequired;
		bool lDisplayAttendance;
		int? lStandardGradePlanGroupId;
		int? lAssessmentGradePlanGroupId;

		[DataMemberAttribute()]
		[DALColumn("offering_id")]
		public int TeamId
		{
			// MakeDirty runs before the store, so even assigning the current value again goes
			// through it; CreateObject's reset of TeamId also passes through this setter.
			set { MakeDirty(); lTeamId = value; }
			get { return lTeamId; }
		}
		
		[DataMemberAttribute()]
		[DALColumn("course_title")]
		public string TeamName
		{
			set { MakeDirty(); lTeamName = value; }
			get { return lTeamName; }
		}
		
		[DataMemberAttribute()]
		[DALColumn("department_id")]
		public int SportId
		{
			set { MakeDirty(); lSportId = value; }
			get { return lSportId; }
		}
		
		[DataMemberAttribute()]
		[DALColumn("levelofplay_id")]
		public int LevelofplayId
		{
			set { MakeDirty(); lLevelOfPlayId = value; }
			get { return lLevelOfPlayId; }
		}
		
		[DataMemberAttribute()]
		[DALColumn("level_num")]
		public int LevelNum
		{
			set { MakeDirty(); lLevelNum = value; }
			get { return lLevelNum; }
		}
		
		[DataMemberAttribute()]
		[DALColumn("gender")]
		public string Gender
		{
			set { MakeDirty(); lGender = value; }
			get { return lGender; }
		}

		[DataMemberAttribute()]
		[DALColumn("publish_ind")]
		public bool PublishInd
		{
			set { MakeDirty(); lPublishInd = value; }
			get { return lPublishInd; }
		}
		
		[DataMemberAttribute()]
		[DALColumn("inactive")]
		public bool Inactive
		{
			set { MakeDirty(); lInactive = value; }
			get { return lInactive; }
		}

		[DataMemberAttribute()]
		[DALColumn("course_description")]
		public string TeamDescription
		{
			set { MakeDirty(); lTeamDescription = value; }
			get { return lTeamDescription; }
		}

		[DataMemberAttribute()]
		[DALColumn("course_code")]
		public string TeamCode
		{
			set { MakeDirty(); lTeamCode = value; }
			get { return lTeamCode; }
		}

		[DataMemberAttribute()]
		[DALColumn("standard_code")]
		public string StandardCode
		{
			set { MakeDirty(); lStandardCode = value; }
			get { return lStandardCode; }
		}

		[DataMemberAttribute()]
		[DALColumn("compulsory_credits")]
		public float? CompulsoryCredits
		{
			set { MakeDirty(); lCompulsoryCredits = value; }
			get { return lCompulsoryCredits; }
		}

		[DataMemberAttribute()]
		[DALColumn("credits_attempted")]
		public float? CreditsAttempted
		{
			set { MakeDirty(); lCreditsAttempted = value; }
			get { return lCreditsAttempted; }
		}

		[DataMemberAttribute()]
		[DALColumn("specify_credit_per_term")]
		public bool SpecifyCreditPerTerm
		{
			set { MakeDirty(); lSpecifyCreditPerTerm = value; }
			get { return lSpecifyCreditPerTerm; }
		}

		[DataMemberAttribute()]
		[DALColumn("gpa_weight")]
		public float? GpaWeight
		{
			set { MakeDirty(); lGpaWeight = value; }
			get { return lGpaWeight; }
		}

		[DataMemberAttribute()]
		[DALColumn("alt_gpa_weight")]
		public float? AltGpaWeight
		{
			set { MakeDirty(); lAltGpaWeight = value; }
			get { return lAltGpaWeight; }
		}

		[DataMemberAttribute()]
		[DALColumn("gpa_point")]
		public float? GpaPoint
		{
			set { MakeDirty(); lGpaPoint = value; }
			get { return lGpaPoint; }
		}

		[DataMemberAttribute()]
		[DALColumn("transcript_category")]
		public int? TranscriptCategory
		{
			set { MakeDirty(); lTranscriptCategory = value; }
			get { return lTranscriptCategory; }
		}

		[DataMemberAttribute()]
		[DALColumn("standard_grade_plan_group_id")]
		public int? StandardGradePlanGroupId
		{
			set { MakeDirty(); lStandardGradePlanGroupId = value; }
			get { return lStandardGradePlanGroupId; }
		}

		[DataMemberAttribute()]
		[DALColumn("assessment_grade_plan_group_id")]
		public int? AssessmentGradePlanGroupId
		{
			set { MakeDirty(); lAssessmentGradePlanGroupId = value; }
			get { return lAssessmentGradePlanGroupId; }
		}

		/// <summary>
		/// This property and the five boolean properties after it set their field without
		/// MakeDirty. Filling them or changing them in code therefore never calls it.
		/// </summary>
		[DataMemberAttribute()]
		[DALColumn("section_exist")]
		public bool SectionExist
		{
			set { lSectionExist = value; }
			get { return lSectionExist; }
		}
		
		[DataMemberAttribute()]
		[DALColumn("standard_grade_exist")]
		public bool StandardGradeExist
		{
			set { lStandardGradeExist = value; }
			get { return lStandardGradeExist; }
		}
		
		[DataMemberAttribute()]
		[DALColumn("assessment_grade_exist")]
		public bool AssessmentGradeExist
		{
			set { lAssessmentGradeExist = value; }
			get { return lAssessmentGradeExist; }
		}
		
		[DataMemberAttribute()]
		[DALColumn("can_delete")]
		public bool CanDelete
		{
			set { lCanDelete = value; }
			get { return lCanDelete; }
		}

		[DataMemberAttribute()]
		[DALColumn("attendance_required")]
		public bool AttendanceRequired
		{
			set { lAttendanceRequired = value; }
			get { return lAttendanceRequired; }
		}

		[DataMemberAttribute()]
		[DALColumn("display_attendance")]
		public bool DisplayAttendance
		{
			set { lDisplayAttendance = value; }
			get { return lDisplayAttendance; }
		}

		#endregion 

        #region nSchool Methods

        #region Public Static Methods
        /// <summary>
        /// Logs a Reading action and gets the provider for schoolId. It then maps the provider's
        /// TeamGet result onto a new Team with cCBO.FillType. loggedInUserId is used only for the
        /// log entry.
        /// </summary>
        public static Team TeamGet(int schoolId, int teamId, int loggedInUserId)
        {
            Team team;
            cLogger.LogBLAction(schoolId, loggedInUserId, "Team.TeamGet", ActionType.Reading);
            IDbDataProviderForSchool provider = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId);
            team = cCBO.FillType<Team>(provider.TeamGet(teamId));
            return team;

        }
        #endregion 

        #region Protected Methods

        /// <summary>
        /// Zeroes TeamId before TeamSave, so the provider receives a zero id for a new team; that
        /// is the only difference from UpdateObject. school_id must have a value, because .Value on
        /// an empty nullable throws InvalidOperationException before anything is logged or saved.
        /// Returns 0 whenever nothing throws.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            TeamId = 0;

            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "TeamEdit.CreateObject", ActionType.Processing);
            IDbDataProviderForSchool provider = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value);
            provider.TeamSave(loggedInUserId, this);
            return 0;

        }

        /// <summary>
        /// Sends the object with its current TeamId to the same TeamSave call that CreateObject
        /// uses. As there, school_id must be set, and the return is 0 whenever nothing throws.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "TeamEdit.UpdateObject", ActionType.Processing);
            IDbDataProviderForSchool provider = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value);
            provider.TeamSave(loggedInUserId, this);
            return 0;

        }

        /// <summary>
        /// Passes the whole Team to TeamDelete, not just its id. school_id must be set, and the
        /// return is 0 whenever nothing throws.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "TeamEdit.DeleteObject", ActionType.Processing);
            IDbDataProviderForSchool provider = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value);
            provider.TeamDelete(loggedInUserId, this);
            return 0;

        }

        /// <summary>
        /// Static and unlogged, unlike the other write paths. The provider is chosen from the
        /// schoolId argument, not from the team's own school_id, so the two can differ, and the
        /// whole team is passed to TeamStatusSave.
        /// </summary>
        public static void TeamStatusSave(int schoolId, int loggedInUserId, Team team)
        {
            IDbDataProviderForSchool provider = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId);
            provider.TeamStatusSave(loggedInUserId, team);
        }

        #endregion


        #endregion
	}

}
