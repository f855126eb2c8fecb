using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nSchoolInfo;
using sellaRel.nAthletics;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nAthletics;
using clEnum;
using sellaRel.nGroups;
using System.Data;
using System.Text;
using System.Xml;
using ActionType = clEnum.cEnum.ActionType;
using OfferingTypeEnum = clEnum.cEnum.OfferingTypeEnum;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// Business layer object that represents the Athletic Team
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(Duration))]
    public class AthleticTeam : SectionBase, IAthleticTeam
    {
        #region dirty fields

        private string _accolades;
        private string _season;
        private AthleticSport _sport;

        #endregion

        #region Properties



        [DataMember]
        [DALColumn("accolades")]
        public string Accolades
        {
            get { return _accolades; }
            set { MakeDirty(); _accolades = value; }
        }

        [DataMember]
        [DALColumn("season")]
        public string Season
        {
            get { return _season; }
            set { MakeDirty(); _season = value; }
        }

        [DataMember]
        [DALColumn("level_id")]
        public int SportLevelId { get; set; }
        
        [DataMember]
        [DALColumn("course_description")]
        public string CourseDescription { get; set; }

        [DataMember]
        public bool Selected { get; set; } // for bulk offer

        [DataMember]
        [DALColumn("primary_key")] // from GetTeams by SchoolYear proc
        [DALColumn("dd_id")] // proc find sections
        [DALColumn("athletic_team_id")] // proc GetByOffering
        [DALColumn("team_id", DALColumn.Primary.Yes)] // proc only 2x2
        public override int? Id { get { return base.Id; } set { base.Id = value; } } // Section_id down in the section table

        [DataMember]
        [DALColumn("team_name")] // proc 2x2 (It's a helper column just in this query as a default when no description is available)
        [DALColumn("groupname")]
        [DALColumn("dd_description")] // proc find sections 
        [DALColumn("ac_section_description")]
        public override string Name 
        { 
            get { return base.SectionDescription; } 
            set { base.SectionDescription = value; } 
        }

        [DataMember]
        public override string GroupName { get { return base.GroupName; } set { base.GroupName = value; } }

        [DataMember]
        [DALSubInfo(typeof(AthleticSport))]
        public AthleticSport AthleticSport
        {
            get { return _sport; }
            set { _sport = value; }
        }

        #endregion

        #region GetMethods

        /// <summary>
        /// Gets a particular athletic team given its teamId
        /// </summary>
        /// <param name="schoolId">Temp School</param>
        /// <param name="loggedInUserId">Temp UserId</param>
        /// <param name="teamId">Athletic Team Id</param>
        /// <returns>sellaRel.nAthletics.AthleticTeam business object or null if not found</returns>
        public static AthleticTeam AthleticTeamGet(int schoolId, int loggedInUserId, int teamId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AthleticTeamGet", ActionType.Read);

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).AthleticTeamGet(loggedInUserId, teamId);
            sellaRel.nAthletics.AthleticTeam tempAthleticTeam = cCBO.FillType<AthleticTeam>(reader, true);

            if (tempAthleticTeam != null)
            {
                tempAthleticTeam.school_id = schoolId;
            }

            return tempAthleticTeam;
        }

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
        #endregion

        #region DeleteMethods


        protected override int DeleteObject(int loggedInUserId)
        {
            if (Id <= 0)
            {
                throw new cBLException("Team ID is Required for Update: " + GetType().Name, ExceptionCode.BizRuleException);
            }

            int schoolId = (int)this.school_id;
            cLogger.LogBLAction(schoolId, loggedInUserId, "AthleticTeamDelete", ActionType.Update);

            GetCurrentParentSection();
            this.last_modify_user_id = loggedInUserId;
            DeleteTeam(this);

            return 0;
        }

        private void DeleteTeam(AthleticTeam team)
        {
            DbProviderFactory.GetDbProvider((int)school_id).SectionDelete((int)team.Id, (int)team.last_modify_user_id);

            DbProviderFactory.GetDbProvider((int)school_id).OfferedSectionDelete(
                team.SportLevelId,
                team.Duration.Id, team.ParentSectionId,
                OfferingTypeEnum.AthleticsTeams, null, (int)last_modify_user_id);
        }


        #endregion

        #region CreateMethods
        /// <summary>
        /// FB1917 03/22/2012
        ///                         First it offers the team, meaning it will create a new section for
        ///                         the new team. Then it reads back the section id and the parent
        ///                         section id of the newly offered team.
        /// 
        /// </summary>
        /// <returns>The section id of the team</returns>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "AthleticTeam.CreateObject", ActionType.Update);

            if (quateBex.cNull.CheckNullInteger(_offeringId) == 0 || _offeringId < 1) // &&  level id?
            {
                throw new cBLException("SportLevelId is Required for Create: " + GetType().Name, ExceptionCode.BizRuleException);
            }
            if (quateBex.cNull.CheckNullInteger(Duration.Id) == 0 || Duration.Id < 1)
            {
                throw new cBLException("DurationId is Required for Create: " + GetType().Name, ExceptionCode.BizRuleException);

            }

            string xml = CreateOfferingXml(); //generating XML for athletic team object
            DbProviderFactory.GetDbProvider((int)school_id).OfferingOffer(loggedInUserId, xml, OfferingTypeEnum.AthleticsTeams);

            GetCurrentParentSection();

            return (int)Id;
        }

        #region Parent section lookup
        // 4/20/2015 This call is a workaround because since Offering Type 9 teams offer doesn't backreference as expected.
        private void GetCurrentParentSection()
        {
            DataRow teamData = DbProviderFactory.GetDbProvider((int)school_id).AthleticTeamGetSection(this);

            if (teamData == null) return; // team doesn't exist yet (normal delete model?)

            if (teamData.ItemArray.Length > 0)
            {
                Id = quateBex.cNull.CheckNullInteger(teamData["section_id"]);
                ParentSectionId = quateBex.cNull.CheckNullInteger(teamData["parent_section_id"]);
            }
            
        }

        #endregion

        #endregion

        #region UpdateMethods


        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "AthleticTeam.UpdateObject", ActionType.Update);
            if (Id <= 0 || Id == null)
            {
                throw new cBLException("Team ID is Required for Update: " + GetType().Name, ExceptionCode.BizRuleException);
            }

            IDataReader rdrTeam = DbProviderFactory.GetDbProvider((int)school_id).AthleticTeamGet(loggedInUserId, (int)Id);

            // 7/10/2013 - this just wipes all populated data when it re-reads. usually not wanted
            AthleticTeam aTeam = cCBO.FillType<AthleticTeam>(rdrTeam, true);

            if (aTeam != null) { // TeamBranch fails here for athletics without teams yet
                Id = aTeam.Id;
            }
            
            int result = DbProviderFactory.GetDbProvider((int)school_id).AthleticTeamUpdate(this);

            return result;
        }
        #endregion

        #region Static logic(s)

        /// <summary>
        /// Level Based:  usp_AthleticTeamsWithSchedule
        /// </summary>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        public static List<AthleticTeam> AthleticTeamsWithScheduleGet(int schoolId)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).AthleticTeamsWithScheduleGet();
            return cCBO.FillList<AthleticTeam>(reader);
        }

        // 5/31/2017 - copied verbatum from athletics distribution, just changed namespace
        public static void AthleticTeamBulkOffer(List<BulkTeamOfferContainer> offerings, int schoolId, int lastModifyUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).AthleticTeamBulkOffer(BuildBulkOfferingXml(offerings), lastModifyUserId);

        }
        private static string BuildBulkOfferingXml(List<BulkTeamOfferContainer> offerings)
        {
            StringBuilder sXML = new StringBuilder("");
            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings();

            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            writer = XmlWriter.Create(sXML, settings);

            try
            {
                if (offerings.Count > 0)
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Offering");

                    foreach (BulkTeamOfferContainer offer in offerings)
                    {
                        writer.WriteStartElement("Data");

                        writer.WriteAttributeString("offering_id", offer.OfferingId.ToString());
                        writer.WriteAttributeString("school_year_label", offer.SchoolYearLabel);


                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    writer.Close();
                }
            }
            catch (Exception)
            {
                // error creating schedule, so just send back blank string
                sXML.Remove(0, sXML.Length);
            }

            return sXML.ToString();
        }

        #endregion

        public class Factory : quateBex.nBusObjInterfaces.IBaseFactory<quateBex.nBusObjInterfaces.IBaseObj>
        {
            // 5/23/2017 - Haxxed out without the BaseFactory interface changing, so SectionGetBaseFactory can call an arbitrary overload via function pointer/reflection
            quateBex.nBusObjInterfaces.IBaseObj quateBex.nBusObjInterfaces.IBaseFactory<quateBex.nBusObjInterfaces.IBaseObj>.getById(int schoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                return AthleticTeam.AthleticTeamGet(schoolId, loggedInUserId, objId);
            }

            quateBex.nBusObjInterfaces.IBaseObj quateBex.nBusObjInterfaces.IBaseFactory<quateBex.nBusObjInterfaces.IBaseObj>.getById(int schoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                throw new NotSupportedException();
            }
        }

        #region nested classes

        // 5/31/2017 - copied from athletics distribution
        public class BulkTeamOfferContainer
        {
            [DataMember]
            public int OfferingId;

            [DataMember]
            public string SchoolYearLabel;
        }


        #endregion

    }
}
