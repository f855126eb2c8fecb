/*
 * Holds an annual fund category by group_id and group_name with goals, current figures, dates and
 * publication flags.
 */
using System;
using quateBex.nBusObjInterfaces.nCommon;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IAnnualFundCategory : IBaseObj
    {
        int group_id { get; set; }
        string group_name { get; set; }
        string LongDescription { get; set; }
        /// <summary>
        /// Amounts are double? here, while IAnnualFund holds them as decimal?.
        /// </summary>
        double? GoalAmt { get; set; }
        double? CurrentAmt { get; set; }
        int? ParticipationGoal { get; set; }
        int? ParticipationCurrent { get; set; }
        DateTime? AsOfDate { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
        double? LastYearAmt { get; set; }
        int? LastYearParticipation { get; set; }
        string PreviewUrl { get; set; }
        int UsedIn { get; set; }
        bool PublicGroupInd { get; set; }
    }
}
