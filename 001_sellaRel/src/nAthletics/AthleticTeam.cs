#region CHANGE LOG
// 10/21/08 VRK banner conversion: Added new 'AthleticTeam' class
// 01/29/10 VRK Updated 'AppointmentCode' to 'AvailabilityCode'
// 03/12/10 PBI CPS Updates - Updated to use ITransaction.
// 03/29/10 DJL Replaced "Team Name" with "Description" as that is how it was used in xml40p5.SP_ATHLETIC_TEAM_OFFER_2 and CreateOfferingXML...; see other changes.
// 03/29/10 DJL Changed code to set assocation_id to value defined in cEnum.
// 04/01/10 DJL Renamed "Team Name" to "Description" here and in AthleticModuleInterfaces (not the "_description" variable, but the Property in 
// order to get assignment by reference to ensure that no orphan storage at runtime later will need to be swept. Also, CreateOfferingXml moved!
// 05/06/10 DJL Moved the destination of CreateOfferingXML methods from CourseSection to SectionBase, in order to be consistent with the management of the SectionName property.
// 05/07/10 DJL AT-4493 No "Name" field in "AthleticInformationUserControl" screen, so removing DataMember("Name") attribute for now.
// 06/04/10 VRK AT-4870(PBI) Updated Bulk Tool to support teams 
// 02/02/10 PBI SY Update - Updated the BulkTeamOfferContainer to carry school year information
// 03/03/10 PBI Updated AthleticTeamBulkOffer
#endregion

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using sellaRel.nGroups;
using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nGroups;
using System.Data;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nDalInterfaces;
using clEnum;
using System.Text;

using System.Xml;
using sellaRel.nAthletics;
using ActionType = clEnum.cEnum.ActionType;
using OfferingTypeEnum = clEnum.cEnum.OfferingTypeEnum;

namespace sellaRel.nAthletics
{
	/// <summary>
	/// This is a team (Section).
	/// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(Duration))]
    public class AthleticTeam : SectionBase, IAthleticTeam
	{
		#region Properties

        private string _accolades;
        [DataMember]
        [DALColumn("accolades")]
        public string Accolades
        {
            get { return _accolades; }
            set
            {
                MakeDirty();
                _accolades = value;
            }
        }

        private string _season;
        [DataMember]
        [DALColumn("season")]
        public string Season
        {
            get { return _season; }
            set
            {
                MakeDirty();
                _season = value;
            }
        }

        /// <summary>
        /// Adds team-specific column names on top of the base mapping, while storage stays in
        /// SectionBase.Id.
        /// </summary>
        [DALColumn("athletic_team_id")]
        [DALColumn("team_id", DALColumn.Primary.Yes)]
        [DALColumn("primary_key")]
        [DALColumn("dd_id")]
        [DataMember]
        public override int? Id
        {
            get
            {
                return base.Id;
            }
            set
            {
                base.Id = value;
            }
        }

        [DALColumn("dd_description")]
        [DALColumn("team_name")]
        [DataMember]
        [DALColumn("ac_section_description")]
        [DALColumn("groupname")]
        public override string Name
        {
            // Name is a second view of SectionDescription: reading or writing it uses the shared
            // _description field and leaves the base _sectionName untouched.
            get
            {
                return base.SectionDescription;
            }
            set
            {                base.SectionDescription = value;
            }
        }

        /// <summary>
        /// DeleteTeam passes this value, not OfferingId, as the offering key to
        /// OfferedSectionDelete. CreateObject, by contrast, offers through OfferingId.
        /// </summary>
        [DataMember]
        [DALColumn("level_id")]
        /// <summary>
        /// AH-1850
        /// </summary>
        public int SportLevelId { get; set; }

        private AthleticSport _sport;
        [DALSubInfo(typeof(AthleticSport))]
        [DataMember]
        public AthleticSport AthleticSport
        {
            get { return _sport; }
            set { _sport = value; }
        }

        [DataMember]
        [DALColumn("course_description")]
        public string CourseDescription { get; set; }

        /// <summary>
        /// Overridden only to add DataMember, so GroupName is serialized for teams; the value is
        /// still stored in SectionBase.
        /// </summary>
        [DataMember]
        public override string GroupName
        {
            get
            {
                return base.GroupName;
            }
            set
            {
                base.GroupName = value;
            }
        }

        [DataMember]
        public bool Selected { get; set; }

		#endregion

		#region Static Methods

        /// 11/30/05 vt Stopped exposing GetPage as this one is being used.
		public static AthleticTeam AthleticTeamGet(int schoolId, int loggedInUserId, int teamId)
		{
			IDataReader rdr;
			//Get the appropriate DbProvider instance using the school ID and used that reference to execute the call.            
			IDbDataProviderForAthletics dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);
			rdr = dp.AthleticTeamGet(loggedInUserId, teamId);
			
			// When the query returns no team the result is null, and it is passed back to the
			// caller unchanged.
			var team = cCBO.FillType<AthleticTeam>(rdr, true);
            
			// school_id is set here because CreateObject, DeleteObject and UpdateObject all read
			// school_id.Value.
			if (team != null)
				team.school_id = schoolId;

			return team;
		}

        /// <summary>
        /// 04/02/07 VRK Made this method virtual
        /// </summary>
		protected override int DeleteObject(int loggedInUserId)
		{
			// A non-positive Id throws before any database call.
			if (Id <= 0)
			{
				throw new cBLException("Team ID is Required for Update: " + this.GetType().Name, ExceptionCode.FlatFileDataError);
			}
            // Reloads Id and ParentSectionId from the database before deleting, because DeleteTeam
            // passes both keys to the provider.
            GetCurrentParentSection();
            
            // Set first because DeleteTeam reads last_modify_user_id.Value.
            last_modify_user_id = loggedInUserId;

            DeleteTeam(this);

			// Returns 0 after the delete rather than a key.
			return 0;
		}

        private void DeleteTeam(AthleticTeam team)
        {
            // The section row is deleted first, by team Id. The offering link is then removed,
            // using SportLevelId as the offering key together with the team's duration and parent
            // section, typed as AthleticTeam.
            IDbDataProviderForGroups dp = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(school_id.Value);

            //Delete Section
            dp.SectionDelete(team.Id.Value, team.last_modify_user_id.Value);

            //Delete Offering
            dp.OfferedSectionDelete(team.SportLevelId, team.Duration.Id, team.ParentSectionId, cEnum.OfferingTypeEnum.AthleticTeam, null, this.last_modify_user_id.Value);
        }

        /// <summary>
        /// 06/22/07 VRK Made this method virtual
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
		{
			// OfferingId must be at least 1; zero or a negative value throws before any XML is
			// built.
			if (cNull.CheckNullInteger(_offeringId) == 0 || _offeringId < 1)
			{
				throw new cBLException("SportLevelId is Required for Create: " + this.GetType().Name, ExceptionCode.FlatFileDataError);
			}

			// Duration must be set and its Id must be at least 1.
			if (cNull.CheckNullInteger(Duration.Id) == 0 || Duration.Id < 1)
			{
                throw new cBLException("DurationId is Required for Create: " + this.GetType().Name, ExceptionCode.FlatFileDataError);
			}

            // The XML comes from the shared SectionBase builder, but it is offered as an
            // AthleticTeam rather than as a Course.
            var xmlString = CreateOfferingXml();
            int schoolId = school_id.Value;

            IDbDataProviderForGroups dp = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);
            dp.OfferingOffer(loggedInUserId, xmlString, cEnum.OfferingTypeEnum.AthleticTeam);

            // Reads back the section that the offer created, so Id and ParentSectionId now hold
            // its keys. Id.Value below throws InvalidOperationException if no row came back and Id
            // was still null.
            GetCurrentParentSection();

			return Id.Value;
		}

        /// <summary>
        /// Updates the list DBExecutionMode.
        /// 06/22/07 VRK Made this method virtual
        /// </summary>
		protected override int UpdateObject(int loggedInUserId)
		{
			IDataReader rdr;
        	AthleticTeam team;

			// A non-positive Id throws before any database call.
			if (Id <= 0)
			{
				throw new cBLException("Team ID is Required for Update: " + this.GetType().Name, ExceptionCode.FlatFileDataError);
			}

            int schoolId1 = school_id.Value;
            IDbDataProviderForAthletics dp1 = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId1);
            //Get the row to update
            rdr = dp1.AthleticTeamGet(loggedInUserId, Id.Value);
            // The stored team is reloaded and its Id is copied onto this object; if no row comes
            // back, the current Id is kept.
            team = cCBO.FillType<AthleticTeam>(rdr, true);

            if (team != null) this.Id = team.Id;

            //Get the appropriate DbProvider instance using the school ID and used that reference to execute the call.
            int schoolId = school_id.Value;
            IDbDataProviderForAthletics dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);
            // The whole object is sent to AthleticTeamUpdate, and the row count it returns becomes
            // the result.
            int rowsAffected = dp.AthleticTeamUpdate(this);

			return rowsAffected;
		}

        /// <summary>
        /// Looks up this team's section through the provider and copies section_id and
        /// parent_section_id onto the object. A null row, or a row with no columns, leaves both
        /// unchanged.
        /// </summary>
        private void GetCurrentParentSection()
        {
            int schoolId = this.school_id.Value;
            IDbDataProviderForAthletics dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);

            var row = dp.AthleticTeamGetSection(this);

            if (row == null)
                return;

            if (row.ItemArray.Length > 0)
            {
                Id = cNull.CheckNullInteger(row["section_id"]);
                ParentSectionId = cNull.CheckNullInteger(row["parent_section_id"]);
            }
        }

		/// 03/24/10 VRK CPS Update - PBI 18779 - Use CS_ATHLETIC_TEAM_GET_ALL which includes published team.
        //VRK 02/02/10 CC SY Update (Including school year)
        /// <summary>
        /// A list of Teams.
        /// </summary>
        /// <param name="schoolId">The school id, we need this to get the right data provider.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <param name="schoolYearLabel">The school year label</param>
        /// <returns>a list of teams.</returns>
        /// <exception cref="arg:BBLDataException"></exception>
        /// <notes></notes>
        public static List<T> TeamList<T>(int schoolId, int loggedInUserId, string schoolYearLabel, int ignorePublish) where T : AthleticTeam
		{
			List<T> teamList;
            IDataReader rdr;

            //Get the appropriate DbProvider instance using the school ID and used that reference to execute the call.
            IDbDataProviderForAthletics dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);
            rdr = dp.TeamsGet(loggedInUserId, schoolYearLabel, ignorePublish);
			// Every team is stamped with the requested school id, so that the save methods can
			// later read school_id.Value. schoolYearLabel and ignorePublish go straight to the
			// provider.
			teamList = cCBO.FillList<T>(rdr);
             
	        foreach (var t in teamList)
		        t.school_id = schoolId;

            return teamList;
        }

		/// <summary>
        ///  Task : Bulk Tool - AT-5351, Get Athletic teams without schedules
		/// </summary>
		/// <param name="schoolId"></param>
		/// <returns></returns>
		public static List<AthleticTeam> AthleticTeamsWithScheduleGet(int schoolId)
		{
			var dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);

			var teams = dp.AthleticTeamsWithScheduleGet();

			// Unlike TeamList, this does not set school_id, so it must be assigned before any of
			// these teams is saved.
			var athleticTeamList = cCBO.FillList<AthleticTeam>(teams);
			return athleticTeamList;
		}

        public static void AthleticTeamBulkOffer(List<BulkTeamOfferContainer> offerings, int schoolId, int lastModifyUserId)
        {
            // All containers go into one XML document and one provider call. An empty list, or a
            // failure while writing, produces an empty string, and that string is still passed to
            // AthleticTeamBulkOffer.
            var xmlData = BuildBulkOfferingXml(offerings);

            var dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);
            dp.AthleticTeamBulkOffer(xmlData, lastModifyUserId);
        }

        private static string BuildBulkOfferingXml(List<BulkTeamOfferContainer> offerings)
        {
            StringBuilder xmlStr = new StringBuilder("");

            XmlWriterSettings settings = new XmlWriterSettings();
            // With CheckCharacters on, a character not allowed in XML makes the writer throw,
            // which lands in the catch below and empties the result.
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (XmlWriter xmlConst = XmlWriter.Create(xmlStr, settings))
            {
                try
                {
                    // An empty list writes nothing, so the result is an empty string.
                    if (offerings.Count > 0)
                    {
                        xmlConst.WriteStartDocument();
                        xmlConst.WriteStartElement("Offering");

                        // For containers (7, SY1) and (9, SY1) the output is <Offering><Data
                        // offering_id="7" school_year_label="SY1" /><Data offering_id="9"
                        // school_year_label="SY1" /></Offering>. OmitXmlDeclaration stops
                        // WriteStartDocument from emitting a declaration.
                        foreach (BulkTeamOfferContainer so in offerings)
                        {
                            xmlConst.WriteStartElement("Data");
                            xmlConst.WriteAttributeString("offering_id", so.OfferingId.ToString());
                            xmlConst.WriteAttributeString("school_year_label", so.SchoolYearLabel);

                            xmlConst.WriteEndElement();
                        }

                        xmlConst.WriteEndElement();
                        xmlConst.WriteEndDocument();

                        // Flushes the written elements into the StringBuilder before it is read.
                        xmlConst.Close();
                    }
                }
                catch (Exception)
                {
                    // Any exception, including a null list failing on Count, clears the partial
                    // output, so callers get an empty string rather than a truncated document.
                    xmlStr.Remove(0, xmlStr.Length);
                }
            }
            return xmlStr.ToString();
        }

        #endregion

        #region Nested Types

        public class Factory : IBaseFactory<IBaseObj>
        {
            IBaseObj IBaseFactory<IBaseObj>.getById(int schoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // Ignores the permission and requested-property arguments and simply loads the
                // team with AthleticTeamGet.
                return AthleticTeam.AthleticTeamGet(schoolId, loggedInUserId, objId);
            }

            IBaseObj IBaseFactory<IBaseObj>.getById(int schoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // Only integer ids are supported; the object-id lookup always throws
                // NotSupportedException.
                throw new NotSupportedException();
            }
        }

		#endregion

        /// <summary>
        /// Each container becomes one Data element in BuildBulkOfferingXml, with OfferingId and
        /// SchoolYearLabel as its two attributes.
        /// </summary>
        public class BulkTeamOfferContainer
        {
            [DataMember]
            public int OfferingId;

            [DataMember]
            public string SchoolYearLabel;
        }


	    // Members that only AthleticTeam.2.cs had (that copy stays out of the build).
        /// <summary>
        /// Gets the teams of a school year
        /// </summary>
        public static List<T> TeamList<T>(int schoolId, int loggedInUserId, string schoolYearLabel) where T : AthleticTeam
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Team_List", ActionType.Read);

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).TeamsGet(loggedInUserId, schoolYearLabel);
            cList<T> teams = cCBO.FillList<T>(reader);

            foreach (T team in teams)
            {
                team.school_id = schoolId;
            }

            return teams;
        }
	}

}
