/*
 * Loads the calendar filter categories for a user and preset from a per-school data provider, and
 * carries each category's data for data-contract serialization. CalendarFilterGet passes the
 * provider's reader to cCBO.FillList to build the list, and the DALColumn attributes name the
 * column behind each property.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    [DataContract(Namespace="")]
    public class CalendarFilter:BaseObj
    {
        #region Properties
        [DataMember, DALColumn("association")]
        public string Association { get; set; }
        [DataMember, DALColumn("association_id")]
        public int AssociationId { get; set; }
        [DataMember]
        public string CategoryId
        {
            // Joins AssociationId and Id with an underscore, so AssociationId 4 and Id 17 give
            // "4_17"; the empty setter discards any assigned value.
            get { return this.AssociationId + "_" + this.Id; }
            set { }
        }
        [DALColumn("pk"), DataMember]
        public int Id { get; set; }
        [DALColumn("group"),DataMember]
        public string GroupName { get; set; }
        [DALColumn("selected"), DataMember]
        public bool Selected { get; set; }
        [DALColumn("allow_filter"), DataMember]
        public bool AllowFilter { get; set; }
        [DALColumn("sort"), DataMember]
        public int Sort { get; set; }
        [DataMember, DALColumn("is_public_category")]
        public int IsPublicCategory { get; set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// The provider returned for schoolId is cast directly, so one that does not implement
        /// IDbDataProviderForCalendar throws InvalidCastException.
        /// </summary>
        public static List<CalendarFilter> CalendarFilterGet(int schoolId, int loggedInUserId,int presetId)
        {
            //Create the data provider
            IDbDataProviderForCalendar provider = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);

            //Execute the Parameters Get
            IDataReader reader = provider.CalendarFilterGet(loggedInUserId,presetId);

            //Return the List
            return cCBO.FillList<CalendarFilter>(reader);

        }
        #endregion Methods
    }
}
