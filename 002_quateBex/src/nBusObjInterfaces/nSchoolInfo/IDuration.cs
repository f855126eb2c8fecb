/*
 * Maps a term, season or duration row onto one shape through DALColumn attributes.
 */
using System;
using clEnum;

namespace quateBex.nBusObjInterfaces.nSchoolInfo
{
    public interface IDuration
    {
		/// <summary>
		/// Id carries three column names, so whichever of season_id, duration_id or duration a
		/// result holds can fill it; Name likewise takes season_name or this_duration.
		/// </summary>
		[DALColumn("season_id")]
		[DALColumn("duration_id")]
		[DALColumn("duration")]
        int Id { get; set; }

		[DALColumn("offering_type")]
		cEnum.OfferingTypeEnum OfferingType { get; set; }

		[DALColumn("season_name")]
		[DALColumn("this_duration")]
        string Name { get; set; }

		[DALColumn("begin_date")]
        DateTime BeginDate { get; set; }

		[DALColumn("end_date")]
        DateTime EndDate { get; set; }

		[DALColumn("school_year_label")]
        string SchoolYearLabel { get; set; }

		[DALColumn("num_days_default")]
        int DaysBeyondTerm { get; set; }
    }
}
