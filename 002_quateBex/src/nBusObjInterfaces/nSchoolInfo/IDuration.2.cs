using System;
namespace quateBex.nBusObjInterfaces.nSchoolInfo {
    /// <summary>
    /// Represent a duration
    /// </summary>
    public interface IDuration {
        /// <summary>
        /// datatype: int
        /// </summary>
        [DALColumn("season_id")] //duration is a season in db
        [DALColumn("duration_id")]
        [DALColumn("duration")]
        int Id { get;set;}
        /// <summary>
        /// datatype: ?
        /// </summary>
        [DALColumn("offering_type")]
        clEnum.cEnum.OfferingTypeEnum OfferingType { get;set;}
        /// <summary>
        /// datatype: vc(50)
        /// </summary>
        [DALColumn("this_duration")]
        [DALColumn("season_name")]
        string Name { get; set; }
        /// <summary>
        /// datetype: datetime, not null
        /// </summary>
        [DALColumn("begin_date")]
        DateTime BeginDate { get; set; }
        /// <summary>
        /// datetype: datetime, not null
        /// </summary>
        [DALColumn("end_date")]
        DateTime EndDate { get; set; }
        /// <summary>
        /// datetype: vc(255) , not null
        /// </summary>
        [DALColumn("school_year_label")]
        string SchoolYearLabel { get; set; }
        [DALColumn("num_days_default")]
        int DaysBeyondTerm { get; set; }
    }
}
