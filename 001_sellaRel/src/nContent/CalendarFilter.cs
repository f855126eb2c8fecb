/*
 * Holds one calendar filter choice, a category tied to an association, with its selection, sort
 * and visibility flags. It also loads the choices for a preset and user from the school's data
 * provider.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using System.ComponentModel.DataAnnotations;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class CalendarFilter : BaseObj
    {
        #region Properties

        [DataMember, DALColumn("association")]
        public string Association { get; set; }
        [DataMember, DALColumn("association_id")]
        public int AssociationId { get; set; }
        /// <summary>
        /// Built on read from AssociationId and Id, so association 3 and category 15 give "3_15".
        /// The empty setter lets the member be deserialized, but any incoming value is dropped.
        /// </summary>
        [DataMember]
        public string CategoryId
        {
            set
            {
            }
            get
            {
                return this.AssociationId + "_" + this.Id;
            }
        }
        [DataMember, DALColumn("pk")]
        public int Id { get; set; }
        [DataMember, DALColumn("group")]
        public string GroupName { get; set; }

        [DataMember, DALColumn("selected")]
        public bool Selected { get; set; }
        [DataMember, DALColumn("allow_filter")]
        public bool AllowFilter { get; set; }
        [DataMember, DALColumn("sort")]
        public int Sort { get; set; }

        [DataMember, DALColumn("is_public_category")]
        public int IsPublicCategory { get; set; }
        #endregion

        #region Methods


        /// <summary>
        /// Each reader row becomes one filter, in the order the provider returns them.
        /// </summary>
        public static List<CalendarFilter> CalendarFilterGet(int schoolId, int loggedInUserId, int presetId)
        {
            IDbDataProviderForCalendar provider = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForCalendar;
            IDataReader reader = provider.CalendarFilterGet(loggedInUserId, presetId);
            cList<CalendarFilter> list = cCBO.FillList<CalendarFilter>(reader);
            return list;
        }
        #endregion
    }
}
