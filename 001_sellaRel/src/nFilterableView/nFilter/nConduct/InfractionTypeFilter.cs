/*
 * Fills a multi-select filter with the school's conduct infraction types, each keyed by infraction
 * id, labelled with its short name and checked from the start. The inherited MultiSelectFilter
 * query builder turns the checked ids into an IN or equality clause. The copy constructor carries
 * over Values, Column, FilterOn and FilterLabel from an existing filter.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using quateBex;
using clEnum;

namespace sellaRel.nFilterableView.nFilter.nConduct
{
    [DataContract]
    public class InfractionTypeFilter : MultiSelectFilter
    {
        #region Constructors
        public InfractionTypeFilter(): this(0,0)
        {
        }
        public InfractionTypeFilter(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId)
        {
            FilterType = cEnum.FilterableViewFilterTypes.MultiSelect;
        }
        public InfractionTypeFilter(Filter baseFilter)
        {
            this.Values = baseFilter.Values;
            this.Column = baseFilter.Column;
            this.FilterOn = baseFilter.FilterOn;
            this.FilterLabel = baseFilter.FilterLabel;
        }
        #endregion

        /// <summary>
        /// Populates the Values property
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        public override void PopulateValues(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            this.Values = new List<FilterValue>();
            // The lookup runs only when both ids are positive. Otherwise Values stays the empty
            // list set just above, and the query builder then produces no clause.
            if (schoolId > 0 && loggedInUserId > 0)
            {
                FilterValue oValue;

                // Get List
                List<sellaRel.nConduct.Infraction> infractions = sellaRel.nConduct.Infraction.ConductInfractionGet(schoolId, null, null, loggedInUserId);
                foreach (sellaRel.nConduct.Infraction p in infractions)
                {
                    oValue = new FilterValue();
                    oValue.Key = p.InfractionId;
                    oValue.Description = p.InfractionShort;
                    // Every infraction starts checked, so until the user unchecks some, the query
                    // lists all of the school's infraction ids.
                    oValue.Selected = true; 
                    Values.Add(oValue);
                }
            }
        }
    }
}
