/*
 * Holds store reservation periods and their per-offering durations, and moves them between callers
 * and the school's data provider. StoreReservationPeriod carries the period row, and its nested
 * ResDuration carries one duration entry with a Checked flag. Reads go through
 * DbProviderFactory.GetDbProvider(schoolId) and FillList. The save takes a whole
 * StoreReservationPeriod and unpacks chosen properties into the provider call. Overloads that take
 * loggedInUserId record the action with cLogger.LogBLAction before doing the work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using clEnum;

namespace sellaRel.nFormsCommerce.nStore
{
    public class StoreReservationPeriod : BaseObj
    {
        #region private variables

        private int _reservationId;
        private string _shortDescription;
        private DateTime _reservation_begin_date;
        private DateTime _reservation_end_date;
        private bool _inUse;
        /// <summary>
        /// Converted to short when StoreReservationPeriodSave sends it, so the provider receives
        /// the enum's numeric value as a short.
        /// </summary>
        private cEnum.StoreResFeeTypeEnum _feeType;
        private decimal _fee;
        /// <summary>
        /// Backs SchoolYearLabel, which has no DALColumn mapping; whatever the caller puts here is
        /// the label StoreReservationPeriodSave sends.
        /// </summary>
        private string _schoolYearLabel;
        private string _enrollmentYear;
        /// <summary>
        /// Backs DurationXml, which also has no DALColumn mapping and is read only by
        /// StoreReservationPeriodSave.
        /// </summary>
        private string _durationXml;

        #endregion

        /// <summary>
        /// One duration row for a reservation period, filled by StoreReservationPeriodDurationsGet.
        /// Checked is its only property with an explicit DALColumn name; the others carry just
        /// WebApiNotExposed.
        /// </summary>
        public class ResDuration : BaseObj
        {
            #region private variables

            private int _offering_type;
            private string _offering_type_description;
            private int _level_num;
            private string _level_description;
            private int _duration_id;
            private string _duration;
            private bool _checked;
            #endregion

            #region data members

            [WebApiNotExposed]
            public int offering_type
            {
                get
                {
                    return _offering_type;
                }
                set
                {
                    _offering_type = value;
                }
            }

            [WebApiNotExposed]
            public string offering_type_description
            {
                get
                {
                    return _offering_type_description;
                }
                set
                {
                    _offering_type_description = value;
                }
            }

            [WebApiNotExposed]
            public int level_num
            {
                get
                {
                    return _level_num;
                }
                set
                {
                    _level_num = value;
                }
            }

            [WebApiNotExposed]
            public string level_description
            {
                get
                {
                    return _level_description;
                }
                set
                {
                    _level_description = value;
                }
            }

            [WebApiNotExposed]
            public int duration_id
            {
                get
                {
                    return _duration_id;
                }
                set
                {
                    _duration_id = value;
                }
            }

            [WebApiNotExposed]
            public string duration
            {
                get
                {
                    return _duration;
                }
                set
                {
                    _duration = value;
                }
            }

            [DALColumn("checked"), WebApiNotExposed]
            public bool Checked
            {
                get
                {
                    return _checked;
                }
                set
                {
                    _checked = value;
                }
            }
            #endregion
        }

        #region data members

        /// <summary>
        /// Sent first in the save call, so the provider receives the id together with the new
        /// values.
        /// </summary>
        [DALColumn("reservation_id"), WebApiNotExposed]
        public int ReservationId
        {
            get
            {
                return _reservationId;
            }
            set
            {
                _reservationId = value;
            }
        }

        [DALColumn("short_description"), WebApiNotExposed]
        public string ShortDescription
        {
            get
            {
                return _shortDescription;
            }
            set
            {
                _shortDescription = value;
            }
        }

        [DALColumn("reservation_begin_date"), WebApiNotExposed]
        public DateTime ReservationBeginDate
        {
            get
            {
                return _reservation_begin_date;
            }
            set
            {
                _reservation_begin_date = value;
            }
        }

        [DALColumn("reservation_end_date"), WebApiNotExposed]
        public DateTime ReservationEndDate
        {
            get
            {
                return _reservation_end_date;
            }
            set
            {
                _reservation_end_date = value;
            }
        }

        /// <summary>
        /// Filled from the in_use column but not passed by StoreReservationPeriodSave, so changing
        /// it on an object does not reach the provider through the save; EnrollmentYear is treated
        /// the same way.
        /// </summary>
        [DALColumn("in_use"), WebApiNotExposed]
        public bool InUse
        {
            get
            {
                return _inUse;
            }
            set
            {
                _inUse = value;
            }
        }

        [DALColumn("fee_type"), WebApiNotExposed]
        public cEnum.StoreResFeeTypeEnum FeeType
        {
            get
            {
                return _feeType;
            }
            set
            {
                _feeType = value;
            }
        }

        [DALColumn("fee"), WebApiNotExposed]
        public decimal Fee
        {
            get
            {
                return _fee;
            }
            set
            {
                _fee = value;
            }
        }


        [DALColumn("enrollment_year"), WebApiNotExposed]
        public string EnrollmentYear
        {
            get
            {
                return _enrollmentYear;
            }
            set
            {
                _enrollmentYear = value;
            }
        }

        /// <summary>
        /// Marked DBNotExposed and given no DALColumn, unlike the mapped properties above, yet
        /// StoreReservationPeriodSave still sends it to the provider as the school year label.
        /// </summary>
        [WebApiNotExposed, DBNotExposed]
        public string SchoolYearLabel
        {
            get
            {
                return _schoolYearLabel;
            }
            set
            {
                _schoolYearLabel = value;
            }
        }
        
        /// <summary>
        /// Also without a DALColumn; holds XML text that StoreReservationPeriodSave forwards
        /// unparsed.
        /// </summary>
        [WebApiNotExposed, DBNotExposed]
        public string DurationXml
        {
            get
            {
                return _durationXml;
            }
            set
            {
                _durationXml = value;
            }
        }
        #endregion

        #region overloaded StoreReservationPeriodsView
        /// <summary>
        /// Passes schoolYearLabel to the provider as given and turns the returned reader into a
        /// list with FillList.
        /// </summary>
        public static List<StoreReservationPeriod> StoreReservationPeriodsView(int schoolId, string schoolYearLabel)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StoreReservationPeriodsView(schoolYearLabel);

            List<StoreReservationPeriod> list = FillList<StoreReservationPeriod>(reader);

            return list;
        }
        /// <summary>
        /// Takes no label. It logs a Read, then passes cNull.NullString as the label, so unlike the
        /// other overload the caller cannot choose a school year here.
        /// </summary>
        public static List<StoreReservationPeriod> StoreReservationPeriodsView(int schoolId, int loggedInUserId)
        {
        	cLogger.LogBLAction(schoolId, loggedInUserId, "StoreReservationPeriodsView", cEnum.ActionType.Read);

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StoreReservationPeriodsView(cNull.NullString);

            List<StoreReservationPeriod> list = FillList<StoreReservationPeriod>(reader);

            return list;
        }
        #endregion
        
        #region overloaded StoreReservationPeriodGet
        /// <summary>
        /// Looks up one reservation_id but returns a list rather than a single object.
        /// </summary>
        public static List<StoreReservationPeriod> StoreReservationPeriodGet(int schoolId, int reservation_id)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StoreReservationPeriodGet(reservation_id);

            List<StoreReservationPeriod> list = FillList<StoreReservationPeriod>(reader);

            return list;
        }
		/// <summary>
		/// Logs a Read, then delegates to the unlogged overload.
		/// </summary>
		public static List<StoreReservationPeriod> StoreReservationPeriodGet(int schoolId, int reservation_id, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StoreReservationPeriodGet", cEnum.ActionType.Read);
			return StoreReservationPeriodGet(schoolId, reservation_id);
		}
		#endregion
		
		#region overloaded StoreReservationPeriodDurationsGet
		/// <summary>
		/// Passes reservation_id and school_year_label through, and FillList maps each returned row
		/// to a ResDuration.
		/// </summary>
		public static List<StoreReservationPeriod.ResDuration> StoreReservationPeriodDurationsGet(int schoolId, int reservation_id, string school_year_label)
        {
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StoreReservationPeriodDurationsGet(reservation_id, school_year_label);

            List<StoreReservationPeriod.ResDuration> list = FillList<StoreReservationPeriod.ResDuration>(reader);

            return list;
        }
		/// <summary>
		/// Logs a Read, then repeats the provider call and FillList itself instead of delegating.
		/// </summary>
		public static List<StoreReservationPeriod.ResDuration> StoreReservationPeriodDurationsGet(int schoolId, int reservation_id, string school_year_label, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StoreReservationPeriodDurationsGet", cEnum.ActionType.Read);
			IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StoreReservationPeriodDurationsGet(reservation_id, school_year_label);

            List<StoreReservationPeriod.ResDuration> list = FillList<StoreReservationPeriod.ResDuration>(reader);

            return list;
		}
		#endregion
		#region overloaded StoreReservationPeriodSave
		/// <summary>
		/// Unpacks rp into nine provider arguments in a fixed order: id, description, begin and end
		/// dates, FeeType cast to short, fee, school year label, duration XML and the modifying
		/// user. rp has to be non-null, because its properties are read directly.
		/// </summary>
		public static void StoreReservationPeriodSave(int schoolId, StoreReservationPeriod rp, int last_modify_user_id)
        {
            DbProviderFactory.GetDbProvider(schoolId).StoreReservationPeriodSave(rp.ReservationId, rp.ShortDescription, rp.ReservationBeginDate,
                rp.ReservationEndDate, (short)rp.FeeType, rp.Fee, rp.SchoolYearLabel, rp.DurationXml, last_modify_user_id);
        }
		/// <summary>
		/// Logs a Write, then delegates to the unlogged save with the same period object.
		/// </summary>
		public static void StoreReservationPeriodSave(int schoolId, StoreReservationPeriod rp, int last_modify_user_id, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StoreReservationPeriodSave", cEnum.ActionType.Write);
			StoreReservationPeriodSave(schoolId, rp, last_modify_user_id);
		}
		#endregion
		
		#region overloaded StoreReservationPeriodDelete
		/// <summary>
		/// Hands reservation_id and the modifying user to the provider; nothing is checked here
		/// first.
		/// </summary>
		public static void StoreReservationPeriodDelete(int schoolId, int reservation_id, int last_modify_user_id)
        {
            DbProviderFactory.GetDbProvider(schoolId).StoreReservationPeriodDelete(reservation_id, last_modify_user_id);
        }
		/// <summary>
		/// Logs a Write, then delegates to the unlogged delete.
		/// </summary>
		public static void StoreReservationPeriodDelete(int schoolId, int reservation_id, int last_modify_user_id, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StoreReservationPeriodDelete", cEnum.ActionType.Write);
			StoreReservationPeriodDelete(schoolId, reservation_id, last_modify_user_id);
		}
		#endregion				
    }
}
