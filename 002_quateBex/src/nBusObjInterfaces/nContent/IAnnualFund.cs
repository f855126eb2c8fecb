/*
 * Holds an annual fund's goal, current and last-year amounts and participation, its dates, preview
 * URL and description.
 */
using System;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IAnnualFund : IBaseObj
    {
        string CategoryName { get; set; }
        /// <summary>
        /// Every amount, count and date is nullable, so any figure may be absent.
        /// </summary>
        decimal? GoalAmount { get; set; }
        decimal? CurrentAmount { get; set; }
        int? GoalParticipation { get; set; }
        int? CurrentParticipation { get; set; }
        DateTime? AsOfDate { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
        decimal? LastYearAmount { get; set; }
        int? LastYearParticipation { get; set; }
        string PreviewUrl { get; set; }
        string LongDescription { get; set; }
    }
}
