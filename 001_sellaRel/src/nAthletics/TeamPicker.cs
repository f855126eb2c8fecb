/*
 * Loads the teams for a picker and marks option-group boundaries on them. Rows come from the data
 * provider as one list. Depending on groupby, a single pass sets OptGroupStart and OptGroupName on
 * the first team of each run of equal Season or Gender and OptGroupEnd on the last, so a UI can
 * open and close groups while iterating.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nAthletics
{
    [DataContract]
    public class TeamPicker
    {
        [DataMember][DALColumn("season")] public string Season { get; set; }
        [DataMember][DALColumn("name")] public string Name { get; set; }
        [DataMember][DALColumn("gender")] public string Gender { get; set; }
        [DataMember][DALColumn("offering_id")] public int OfferingId { get; set; }
        [DataMember]
        [DALColumn("lead_section_id")]
        public int LeadSectionId { get; set; }
        /// <summary>
        /// Set only by AthleticTeamPickerGet, never read from the database.
        /// </summary>
        [DataMember] public bool OptGroupStart { get; set; }
        [DataMember] public bool OptGroupEnd { get; set; }
        [DataMember] public string OptGroupName { get; set; }

        public static System.Collections.Generic.List<TeamPicker> AthleticTeamPickerGet(int schoolId, int loggedInUserId, string school_year_label, string groupby, int season_id, int level_num, string gender)
        {
            
            IDataReader dr = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticTeamPickerGet(school_year_label, groupby, season_id, level_num, gender);
            var teams = cCBO.FillList<TeamPicker>(dr);
            // This guard keeps teams[teams.Count - 1] from failing on an empty list.
            if (teams.Count > 0)
            {
                string lastSeason;
                int seasonCount;
                string lastGender;
                int genderCount;
                // Any groupby other than "T" or "G" returns the teams with all group flags false.
                switch (groupby)
                {
                    case "T":
                        lastSeason = "";
                        // Grouping depends on the provider returning rows sorted by the group key;
                        // a key that reappears later starts a second group. Example: seasons Fall,
                        // Fall, Winter mark team 0 as a start named Fall, team 1 as an end, and
                        // team 2 as both start and end.
                        for (seasonCount = 0; seasonCount < teams.Count; seasonCount++)
                        {
                            if (teams[seasonCount].Season != lastSeason)
                            {
                                teams[seasonCount].OptGroupName = teams[seasonCount].Season;
                                teams[seasonCount].OptGroupStart = true;
                                lastSeason = teams[seasonCount].Season;
                                if (seasonCount > 0)
                                {
                                    teams[seasonCount - 1].OptGroupEnd = true;
                                }
                            }
                        }
                        // Closes the final group, which no later change of key would close.
                        teams[teams.Count - 1].OptGroupEnd = true;
                        break;
                    case "G":
                        lastGender = "";
                        for (genderCount = 0; genderCount < teams.Count; genderCount++)
                        {
                            if (teams[genderCount].Gender != lastGender)
                            {
                                // Gender is trimmed only for the label, so it must be non-null
                                // here; codes other than F, M and C are labeled Unknown.
                                switch (teams[genderCount].Gender.Trim())
                                {
                                    case "F":
                                        teams[genderCount].OptGroupName = "Female";
                                        break;
                                    case "M":
                                        teams[genderCount].OptGroupName = "Male";
                                        break;
                                    case "C":
                                        teams[genderCount].OptGroupName = "Coed";
                                        break;
                                    default:
                                        teams[genderCount].OptGroupName = "Unknown";
                                        break;
                                }
                                teams[genderCount].OptGroupStart = true;
                                lastGender = teams[genderCount].Gender;
                                if (genderCount > 0)
                                {
                                    teams[genderCount - 1].OptGroupEnd = true;
                                }
                            }
                        }
                        teams[teams.Count - 1].OptGroupEnd = true;
                        break;
                }
            }

            return teams;
        }
    }
}
