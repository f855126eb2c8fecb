/*
 * Holds one consequence row and loads, saves and deletes such rows through the school's conduct
 * data provider. The static list methods pick the provider by the given school id and map the
 * returned reader to Consequence objects with cCBO.FillList. The create, update and delete
 * overrides pick it by the object's own school_id.Value, so that has to be set first. The same
 * type serves both the plain consequence list and the list tied to an infraction or reported
 * infraction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using nBusObjInterfaces = quateBex.nBusObjInterfaces;
using nDalInterfaces = quateBex.nDalInterfaces;

namespace sellaRel.nConduct
{
    [DataContractAttribute()]
    public class Consequence : BaseObj, nBusObjInterfaces.nConduct.IConsequence
    {
        [DataMember()]
        [DALColumn("consequence_id")]
        public Nullable<Int32> ConsequenceId { get; set; }
        /// <summary>
        /// Carries two DALColumn names, consequence and description, against one property.
        /// </summary>
        [DALColumn("consequence")]
        [DALColumn("description")]
        [DataMember()]
        public String Description { get; set; }
        [DataMember()]
        [DALColumn("sort_order")]
        public Int32 SortOrder { get; set; }
        [DataMember()]
        [DALColumn("inactive")]
        public Boolean Inactive { get; set; }
        [DALColumn("can_delete")]
        [DataMember()]
        public Boolean CanDelete { get; set; }
        [DataMember()]
        [DALColumn("selected")]
        public Boolean Selected { get; set; }
        /// <summary>
        /// Amount and Timeframe are nullable; when Infraction.BuildConsequenceXml serializes this
        /// object, a null value leaves the matching amount or timeframe attribute out.
        /// </summary>
        [DataMember()]
        [DALColumn("amount")]
        public Int32? Amount { get; set; }
        [DataMember()]
        [DALColumn("timeframe")]
        public Int32? Timeframe { get; set; }
        [DataMember()]
        [DALColumn("scheduled_datetime")]
        public DateTime? ScheduledDatetime { get; set; }
        [DALColumn("scheduled_end_datetime")]
        [DataMember()]
        public DateTime? ScheduledEndDatetime { get; set; }
        [DataMember()]
        [DALColumn("scheduled_date")]
        public System.Nullable<DateTime> ScheduledDate { get; set; }
        [DALColumn("scheduled_end_date")]
        [DataMember()]
        public System.Nullable<DateTime> ScheduledEndDate { get; set; }
        [DALColumn("reported_infraction_consequence_id")]
        [DataMember()]
        public Int32 ReportedInfractionConsequenceId { get; set; }


        /// <summary>
        /// Returns the rows the provider's ConsequenceList gives for the school, with no filter
        /// applied here.
        /// </summary>
        public static List<Consequence> ConsequenceList(int schoolId, int loggedInUserId) {
            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(schoolId) as nDalInterfaces.IDbDataProviderForConduct;
            return sellaRel.cCBO.FillList<Consequence>(dp.ConsequenceList());
        }

        /// <summary>
        /// Create and update both send this object to ConsequenceSave and return its result
        /// unchanged; neither method tells an insert from an update itself.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(this.school_id.Value) as nDalInterfaces.IDbDataProviderForConduct;
            return dp.ConsequenceSave(this);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(this.school_id.Value) as nDalInterfaces.IDbDataProviderForConduct;
            return dp.ConsequenceSave(this);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(this.school_id.Value) as nDalInterfaces.IDbDataProviderForConduct;
            return dp.ConsequenceDelete(this);
        }

        /// <summary>
        /// Either id may be null; both are passed to the provider unchanged, and the provider
        /// decides which rows come back for each combination.
        /// </summary>
        public static List<Consequence> ConsequenceInfractionList(int schoolId, int loggedInUserId, int? infractionId, int? reportedInfractionId)
        {
            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(schoolId) as nDalInterfaces.IDbDataProviderForConduct;
            return sellaRel.cCBO.FillList<Consequence>(dp.ConsequenceInfractionList(infractionId, reportedInfractionId));
        }

    }
}
