/*
 * Lists, reads, saves and deletes store reservation periods, each with begin and end dates, a fee
 * and its fee type, through the school's forms-commerce provider. Reads turn provider rows into
 * StoreReservationPeriod or nested ResDuration objects with cCBO.FillList. Save takes a whole
 * StoreReservationPeriod and spreads its properties into one provider call. That includes
 * SchoolYearLabel and DurationXml, which have no column tag, so a caller sets them before saving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System.Web.Script.Serialization;

namespace sellaRel.nFormsCommerce.nStore
{
    #region "Data Contract"
    [DataContract]
    public partial class StoreReservationPeriod : BaseObj
    {
        #region Properties
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("reservation_id")]
        public int ReservationId { get; set; }
        [WebApiNotExposed]
        
        [DataMember]
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("reservation_begin_date")]
        public DateTime ReservationBeginDate { get; set; }
    
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("reservation_end_date")]
        public DateTime ReservationEndDate { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("in_use")]
        public bool InUse { get; set; }

        /// <summary>
        /// Tagged to the fee_type column as cEnum.StoreResFeeTypeEnum. StoreReservationPeriodSave
        /// sends it back as its numeric value cast to short.
        /// </summary>
        [DataMember]
        [DALColumn("fee_type")]
        [WebApiNotExposed]
        public cEnum.StoreResFeeTypeEnum FeeType { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("fee")]
        public decimal Fee { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DALColumn("enrollment_year")]
        public string EnrollmentYear { get; set; }

        /// <summary>
        /// SchoolYearLabel and DurationXml carry DBNotExposed and no DALColumn. They serve as
        /// inputs to StoreReservationPeriodSave, which sends them as the school-year label and the
        /// duration XML.
        /// </summary>
        [WebApiNotExposed]
        [DataMember]
        [DBNotExposed]
        public string SchoolYearLabel { get; set; }

        [WebApiNotExposed]
        [DataMember]
        [DBNotExposed]
        public string DurationXml { get; set; }

        /// <summary>
        /// Holds one row from StoreReservationPeriodDurationsGet: an offering type, a level, a
        /// duration and a Checked flag. Only Checked carries a DALColumn tag, naming the checked
        /// column.
        /// </summary>
        [DataContract]
        public class ResDuration : BaseObj
        {
            [WebApiNotExposed]
            [DataMember]
            public int offering_type { get; set; }

            [WebApiNotExposed]
            [DataMember]
            public string offering_type_description { get; set; }

            [WebApiNotExposed]
            [DataMember]
            public int level_num { get; set; }

            [WebApiNotExposed]
            [DataMember]
            public string level_description { get; set; }

            [WebApiNotExposed]
            [DataMember]
            public int duration_id { get; set; }

            [WebApiNotExposed]
            [DataMember]
            public string duration { get; set; }

            [WebApiNotExposed]
            [DataMember]
            [DALColumn("checked")]
            public bool Checked { get; set; }
        }
        #endregion

        #region Methods
        #region StoreReservationPeriodsView
        /// <summary>
        /// Fills the periods the provider returns for schoolYearLabel, which is passed through
        /// unchanged.
        /// </summary>
        public static List<StoreReservationPeriod> StoreReservationPeriodsView(int schoolId, string schoolYearLabel)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreReservationPeriodsView(
                                    schoolYearLabel);

            List<StoreReservationPeriod> l = cCBO.FillList<StoreReservationPeriod>(reader);

            return l;
        }

        /// <summary>
        /// Passes cNull.NullString as the label instead of a caller value, so the query always
        /// receives that value and never a chosen year.
        /// </summary>
        public static List<StoreReservationPeriod> StoreReservationPeriodsView(int schoolId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreReservationPeriodsView(
                                    cNull.NullString);

            List<StoreReservationPeriod> l = cCBO.FillList<StoreReservationPeriod>(reader);

            return l;
        }
        #endregion
        #region StoreReservationPeriodGet
        /// <summary>
        /// Returns a list even though it is keyed by one reservation_id. The list holds whatever
        /// rows the provider returns, so callers take the period from it.
        /// </summary>
        public static List<StoreReservationPeriod> StoreReservationPeriodGet(int schoolId, int reservation_id)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreReservationPeriodGet(
                                    reservation_id);

            List<StoreReservationPeriod> l = cCBO.FillList<StoreReservationPeriod>(reader);

            return l;
        }

        public static List<StoreReservationPeriod> StoreReservationPeriodGet(int schoolId, int reservation_id, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreReservationPeriodGet(
                                    reservation_id);

            List<StoreReservationPeriod> l = cCBO.FillList<StoreReservationPeriod>(reader);

            return l;
        }
        #endregion
        #region StoreReservationPeriodDurationsGet
        /// <summary>
        /// Fills one ResDuration per row the provider returns for the given reservation_id and
        /// school_year_label.
        /// </summary>
        public static List<ResDuration> StoreReservationPeriodDurationsGet(int schoolId, int reservation_id, string school_year_label)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreReservationPeriodDurationsGet(
                                    reservation_id, school_year_label);

            List<ResDuration> l = cCBO.FillList<ResDuration>(reader);

            return l;
        }

        public static List<ResDuration> StoreReservationPeriodDurationsGet(int schoolId, int reservation_id, string school_year_label,
                                        int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreReservationPeriodDurationsGet(
                                    reservation_id, school_year_label);

            List<ResDuration> l = cCBO.FillList<ResDuration>(reader);

            return l;
        }
        #endregion
        #region StoreReservationPeriodSave
        /// <summary>
        /// Unpacks rp into the provider's save call in a fixed order. FeeType goes as a short, and
        /// SchoolYearLabel, not EnrollmentYear, is sent as the year. A null rp throws
        /// NullReferenceException when its properties are read, before the save call runs.
        /// </summary>
        public static void StoreReservationPeriodSave(int schoolId, StoreReservationPeriod rp, int last_modify_user_id)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreReservationPeriodSave(
                rp.ReservationId, rp.ShortDescription, rp.ReservationBeginDate, rp.ReservationEndDate, (short)rp.FeeType,
                rp.Fee, rp.SchoolYearLabel, rp.DurationXml, last_modify_user_id);
        }

        /// <summary>
        /// Performs the same save as the overload above, with the same argument order.
        /// </summary>
        public static void StoreReservationPeriodSave(int schoolId, StoreReservationPeriod rp, int last_modify_user_id, int loggedInUserId)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreReservationPeriodSave(
                rp.ReservationId, rp.ShortDescription, rp.ReservationBeginDate, rp.ReservationEndDate, (short)rp.FeeType,
                rp.Fee, rp.SchoolYearLabel, rp.DurationXml, last_modify_user_id);
        }
        #endregion
        #region Delete
        /// <summary>
        /// Deletes the period by reservation_id, passing last_modify_user_id, and returns nothing.
        /// </summary>
        public static void StoreReservationPeriodDelete(int schoolId, int reservation_id, int last_modify_user_id)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreReservationPeriodDelete(
                reservation_id, last_modify_user_id);
        }

        public static void StoreReservationPeriodDelete(int schoolId, int reservation_id, int last_modify_user_id, int loggedInUserId)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreReservationPeriodDelete(
                reservation_id, last_modify_user_id);
        }

        #endregion
        #endregion
    }
    #endregion
}
