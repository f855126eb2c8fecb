/*
 * Extends IBaseObj with a fund category group: its id and name, long description, goal and
 * progress figures, dates, a preview URL, a UsedIn number and a public flag.
 */
using System;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IAnnualFundCategory : IBaseObj
    {
        int group_id { get; set; }
        string group_name { get; set; }

        string LongDescription { get; set; }

        /// <summary>
        /// Every value from here through LastYearParticipation is nullable, so each can be left
        /// unset.
        /// </summary>
        Double? GoalAmt { get; set; }
        Double? CurrentAmt { get; set; }
        int? ParticipationGoal { get; set; }
        int? ParticipationCurrent { get; set; }
        DateTime? AsOfDate { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
        Double? LastYearAmt { get; set; }
        int? LastYearParticipation { get; set; }
        string PreviewUrl { get; set; }
        int UsedIn { get; set; }
        bool PublicGroupInd { get; set; }

     
    }
}
