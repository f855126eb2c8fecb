/*
 * Loads the rows for an athletics team select list and marks where option groups open and close,
 * so a page can render them without merging groups itself. Rows come from the school's data
 * provider through cCBO.FillList. The groupby code then picks how the rows are split: by season
 * ("T"), by gender ("G"), or not at all ("SO" and any other value). Only consecutive rows with
 * equal values share a group, because the rows are not sorted here.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nAthletics
{
    public class TeamPicker
    {
        [DataMember]
        [DALColumn("season")]
        public string Season { get; set; }

        [DataMember]
        [DALColumn("name")]
        public string Name { get; set; }

        [DALColumn("gender")]
        [DataMember]
        public string Gender { get; set; }

        [DALColumn("offering_id")]
        [DataMember]
        public int OfferingId { get; set; }

        [DALColumn("lead_section_id"), DataMember]
        public int LeadSectionId { get; set; }

        // because I can't merge optgroups in a select list without ajax...
        //   so, i use this ugly format instead
        public bool OptGroupStart { get; set; }
        public bool OptGroupEnd { get; set; }
        /// <summary>
        /// Label for the group that opens at this row; it is set only on rows where OptGroupStart
        /// is true.
        /// </summary>
        public string OptGroupName { get; set; }

	    /// <summary>
	    /// Logs the read, fills the list from the provider using the filter arguments, and then
	    /// sets the group flags in place on the returned objects.
	    /// </summary>
	    public static List<TeamPicker> AthleticTeamPickerGet(int schoolId, int loggedInUserId, string school_year_label, string groupby, int season_id, int level_num, string gender)
	    {
	        cLogger.LogBLAction(schoolId, loggedInUserId, "AthleticTeamPickerGet", clEnum.cEnum.ActionType.Read);
	        IDataReader dataReader = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticTeamPickerGet(school_year_label, groupby, season_id, level_num, gender);
	        var picker_list = cCBO.FillList<TeamPicker>(dataReader);
            // The guard keeps picker_list[Count - 1] from indexing -1 when no rows come back.
            if (picker_list.Count > 0)
            {
                switch(groupby)
                {
                    // "SO" leaves every flag false, so the list renders without groups.
                    case "SO":
                        break;
                    // Example: seasons Fall, Fall, Winter give row 0 Start "Fall", row 1 End, row
                    // 2 Start "Winter" and End.
                    case "T":
                        string season = "";
                        for (int i = 0; i < picker_list.Count; i++)
                        {
                            if (picker_list[i].Season != season)
                            {
                                picker_list[i].OptGroupName = picker_list[i].Season;
                                picker_list[i].OptGroupStart = true;
                                season = picker_list[i].Season;
                                // A new group starting closes the one before it, except at the
                                // first row, where there is nothing to close.
                                if (i > 0)
                                    picker_list[i - 1].OptGroupEnd = true;
                            }
                        }
                        // The last row always closes the final open group.
                        picker_list[picker_list.Count - 1].OptGroupEnd = true;
                        break;
                    case "G":
                        string gndr = "";
                        for (int i = 0; i < picker_list.Count; i++)
                        {
                            // The comparison uses the raw Gender value, while the label below is
                            // chosen from the trimmed value.
                            if (picker_list[i].Gender != gndr)
                            {
                                // F, M and C map to readable labels; any other code is grouped
                                // under "Unknown".
                                switch (picker_list[i].Gender.Trim())
                                {
                                    case "F":
                                        picker_list[i].OptGroupName = "Female";
                                        break;
                                    case "M":
                                        picker_list[i].OptGroupName = "Male";
                                        break;
                                    case "C":
                                        picker_list[i].OptGroupName = "Coed";
                                        break;
                                    default:
                                        picker_list[i].OptGroupName = "Unknown";
                                        break;
                                }
                                picker_list[i].OptGroupStart = true;
                                gndr = picker_list[i].Gender;
                                if (i > 0)
                                    picker_list[i - 1].OptGroupEnd = true;
                            }
                        }
                        picker_list[picker_list.Count - 1].OptGroupEnd = true;
                        break;
                }
            }
            return picker_list;
        }
    }
}
