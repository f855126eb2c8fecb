/*
 * Describes a school term (a duration) together with its dates, ordering, offering and level, and
 * the school year it belongs to. Rows come from the school's provider. DurationsGet returns the
 * terms of a school year, optionally narrowed to one offering type, and DurationPrep loads one
 * term. Saving goes through the CreateObject and UpdateObject overrides, which both call
 * DurationSave with the same fields. CreateObject copies the returned key into DurationId, while
 * UpdateObject reports 0. Both read school_id.Value, so the school must be set before saving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;

using sellaRel.nTools;
using clEnum;

using System.Collections;
using sellaRel.nContacts;

using quateBex;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using sellaRel.nAgenda;
using sellaRel.nFSD;
using System.Linq;
using System.Runtime.Serialization;




namespace sellaRel.nSchoolInfo
{
    // Duration is used for all terms.
    // Marking Periods, Semesters, Trimesters, Quarters, Year, PreK, Summer

    // DurationPrep gets a single duration.

    [DataContractAttribute(Namespace = "")]
    public class Duration : BaseObj, IDuration
    {
        #region Constructors, Class Variables, and Properties

        /// <summary>
        /// Kept apart from Id: Id is filled from the duration_id or Id columns into internal_id,
        /// while DurationId is the key passed to and returned by DurationSave.
        /// </summary>
        private int _DurationId;
        [DataMemberAttribute]
        public int DurationId
        {
            get { return _DurationId; }
            set { _DurationId = value; }
        }

        private string _DurationDescription;
        [DataMemberAttribute]
        public string DurationDescription
        {
            get { return _DurationDescription; }
            set { _DurationDescription = value; }
        }

        private string _DurationName;
        [DataMemberAttribute]
        public string DurationName
        {
            get { return _DurationName; }
            set { _DurationName = value; }
        }

        /// <summary>
        /// Accepts any of three column names. The "this_duration" column also maps to ThisDuration,
        /// so a row containing it can fill both properties.
        /// </summary>
        private string _Name;
        [DataMemberAttribute]
        [DALColumn("duration")]
        [DALColumn("Name")]
        [DALColumn("this_duration")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private Int32 _SortOrder;
        [DataMemberAttribute]
        public int SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }

        /// <summary>
        /// The nullable values are passed to DurationSave as they are, so a null reaches the
        /// provider unchanged.
        /// </summary>
        private Int32? _NumDaysDefault;
        [DataMemberAttribute]
        public Int32? NumDaysDefault
        {
            get { return _NumDaysDefault; }
            set { _NumDaysDefault = value; }
        }

        private Int32? _PrevYearEquivalent;
        [DataMemberAttribute]
        public Int32? PrevYearEquivalent
        {
            get { return _PrevYearEquivalent; }
            set { _PrevYearEquivalent = value; }
        }

        private Int32? _SeasonId;
        [DataMemberAttribute]
        public Int32? SeasonId
        {
            get { return _SeasonId; }
            set { _SeasonId = value; }
        }

        private Int32 _Offering;
        [DataMemberAttribute]
        public int Offering
        {
            get { return _Offering; }
            set { _Offering = value; }
        }

        private Int32 _LevelNum;
        [DataMemberAttribute]
        public int LevelNum
        {
            get { return _LevelNum; }
            set { _LevelNum = value; }
        }

        private string _SchoolYear;
        [DataMemberAttribute]
        public string SchoolYear
        {
            get { return _SchoolYear; }
            set { _SchoolYear = value; }
        }

        private string _SchoolYearLabel;
        [DataMemberAttribute]
        [DALColumn("school_year_label")]
        [DALColumn("SchoolYearLabel")]
        public string SchoolYearLabel
        {
            get { return _SchoolYearLabel; }
            set { _SchoolYearLabel = value; }
        }

        /// <summary>
        /// Backed by internal_id, and null reads as 0. DurationsGet's filter on Id &gt; 0 relies on
        /// this to drop rows without an id.
        /// </summary>
        [DataMemberAttribute]
        [DALColumn("duration_id")]
        [DALColumn("Id")]
        public int Id
        { get { if (internal_id.HasValue) { return internal_id.Value; } else { return 0; } } set { internal_id = value; } }

        private cEnum.OfferingTypeEnum _OfferingType;
        [DataMemberAttribute]
        public cEnum.OfferingTypeEnum OfferingType
        {
            get { return _OfferingType; }
            set { _OfferingType = value; }
        }

        private DateTime _BeginDate;
        [DataMemberAttribute]
        public DateTime BeginDate
        {
            get { return _BeginDate; }
            set { _BeginDate = value; }
        }

        private DateTime _EndDate;
        [DataMemberAttribute]
        public DateTime EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }

        private Int32 _DaysBeyondTerm;
        [DataMemberAttribute]
        public int DaysBeyondTerm
        {
            get { return _DaysBeyondTerm; }
            set { _DaysBeyondTerm = value; }
        }

        /// <summary>
        /// This property and the two below have no DataMember attribute, so they are filled from
        /// columns but left out of data-contract serialization.
        /// </summary>
        private bool _InUse;
        [DALColumn("in_use")]
        public bool InUse
        {
            get { return _InUse; }
            set { _InUse = value; }
        }

        private string _ThisDuration;
        [DALColumn("this_duration")]
        public string ThisDuration
        {
            get { return _ThisDuration; }
            set { _ThisDuration = value; }
        }

        private string _ShortDescription;
        [DALColumn("short_description")]
        public string ShortDescription
        {
            get { return _ShortDescription; }
            set { _ShortDescription = value; }
        }

        #endregion Construction, Class Variables, and Properties
        #region Methods

        //Gets a list of Durations.
        public static List<T> DurationsGet<T>(int schoolId, int loggedInUserId, string schoolYearLabel) where T : Duration
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "DurationsGet", cEnum.ActionType.Read);
            IDataReader result = DbProviderFactory.GetDbProvider(schoolId).TermsGet(schoolYearLabel);
            return cCBO.FillList<T>(result);
        }

        /// <summary>
        /// The list is loaded once, but the LINQ query is deferred. Filtering by OfferingType and
        /// Id &gt; 0 runs each time the result is enumerated, over that same loaded list.
        /// </summary>
        public static IEnumerable<Duration> DurationsGet(int schoolId, int loggedInUserId, string schoolYearLabel, cEnum.OfferingTypeEnum OfferingType)
        {
            List<Duration> durations;

            durations = DurationsGet<Duration>(schoolId, loggedInUserId, schoolYearLabel);
            var durationRange =
                  from d in durations
                  where d.OfferingType == OfferingType && d.Id > 0
                  select d;
            return durationRange;
        }

        /// <summary>
        /// Deletes by id through the provider. Unlike the read and save methods, it logs no action.
        /// </summary>
        public static void DurationDelete(int schoolId, Int32 durationId)
        {
            DbProviderFactory.GetDbProvider(schoolId).DurationDelete(durationId);
        }


        /// <summary>
        /// Loads one term from the provider's DurationPrep reader into a single Duration.
        /// </summary>
        public static Duration DurationPrep(int schoolId, Int32 durationId)
        {
            return cCBO.FillType<Duration>(DbProviderFactory.GetDbProvider(schoolId).DurationPrep(durationId));
        }


        #endregion

        #region saveing methods

        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "Duration.CreateObject", cEnum.ActionType.Write);
            // The value returned by DurationSave is assigned to DurationId and also returned, so
            // after a create the object holds its new key.
            return DurationId = DbProviderFactory.GetDbProvider(school_id.Value).DurationSave(DurationId,
                      BeginDate, EndDate, DurationDescription,
                      DurationName, SortOrder, NumDaysDefault,
                      PrevYearEquivalent, SeasonId,
                      Offering, LevelNum, SchoolYear,
                      loggedInUserId);

        }

        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "Duration.UpdateObject", cEnum.ActionType.Write);
            // Sends the same fields as CreateObject, but any value DurationSave returns is
            // discarded, DurationId is left unchanged, and 0 is returned.
            DbProviderFactory.GetDbProvider(school_id.Value).DurationSave(DurationId,
                      BeginDate, EndDate, DurationDescription,
                      DurationName, SortOrder, NumDaysDefault,
                      PrevYearEquivalent, SeasonId,
                      Offering, LevelNum, SchoolYear,
                      loggedInUserId);
            return 0;

        }

        #endregion saveing methods
    }
}
