/*
 * Models a school term and handles listing, preparing, deleting and saving terms through the
 * school's info data provider. DurationsGet reads all terms of a school year and keeps those of
 * one offering type that have a positive Id. DurationDropdownGet returns simple id-and-text
 * entries for pickers. CreateObject and UpdateObject send the same set of fields to DurationSave,
 * but only CreateObject keeps the id the provider returns. Two ids exist side by side: DurationId
 * is the one saved, while Id wraps the base internal_id and is the one the filter checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using System.Runtime.Serialization;
using sellaRel;
using quateBex;
using System.Data;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using System.Xml.Serialization;
using sellaRel.nTools;
using System.Web.UI;
using clEnum;
using System.Collections;

namespace sellaRel.nSchoolInfo
{
    [DataContract(Namespace = "")]
    public class Duration : BaseObj, IDuration
    {
        private string _name;
        private string _description;
        #region properties 
        /// <summary>
        /// Separate from Id; this is the value sent to DurationSave and set from its result on
        /// create.
        /// </summary>
        [DataMember]
        public int DurationId { get; set; }
        [DataMember]
        public string DurationDescription
        {
            get { return _description; }
            set { _description = StringUtility.ScrubText(value); }
        }
        [DataMember]
        public string DurationName
        {
            get { return _name; }
            set { _name = StringUtility.ScrubText(value); }
        }
        [DataMember]
        public int SortOrder { get; set; }
        [DataMember]
        public int? NumDaysDefault { get; set; }
        [DataMember]
        public int? PrevYearEquivalent { get; set; }
        [DataMember]
        public int? SeasonId { get; set; }
        [DataMember]
        public int Offering { get; set; }
        [DataMember]
        public int LevelNum { get; set; }
        [DataMember]
        public string SchoolYear { get; set; }
        /// <summary>
        /// Accepts either school_year_label or SchoolYearLabel as the column name.
        /// </summary>
        [DALColumn("school_year_label")]
        [DALColumn("SchoolYearLabel")]
        [DataMember]
        public string SchoolYearLabel { get; set; }
        /// <summary>
        /// Takes any of this_duration, Name or duration; this_duration is also listed on
        /// ThisDuration.
        /// </summary>
        [DALColumn("this_duration")]
        [DALColumn("Name")]
        [DataMember]
        [DALColumn("duration")]
        public string Name { get; set; }
        
        /// <summary>
        /// Reads as 0 while internal_id is unset, and DurationsGet uses that to leave such rows
        /// out.
        /// </summary>
        [DALColumn("duration_id")]
        [DALColumn("Id")]
        [DataMember]
        public int Id { get { return this.internal_id ?? 0; } set { this.internal_id = value; } }
        [DataMember]
        public OfferingTypeEnum OfferingType { get; set; }
        [DataMember]
        public DateTime BeginDate { get; set; }
        [DataMember]
        public DateTime EndDate { get; set; }
        [DataMember]
        public int DaysBeyondTerm { get; set; }
        /// <summary>
        /// InUse, ThisDuration and ShortDescription carry DALColumn but not DataMember, so they are
        /// not serialized.
        /// </summary>
        [DALColumn("in_use")]
        public bool InUse { get; set; }
        [DALColumn("this_duration")]
        public string ThisDuration { get; set; }
        [DALColumn("short_description")]
        public string ShortDescription { get; set; }
        

        #endregion


        /// <summary>
        /// Deletes by id through the school's provider and returns nothing, so the caller is not
        /// told whether a row existed.
        /// </summary>
        public static void DurationDelete(int schoolId, int durationId)
        {
            ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).DurationDelete(durationId);
        }



        public static Duration DurationPrep(int schoolId, int durationId)
        {
            IDataReader reader = ((IDbDataProviderForSchoolInfo)(DbProviderFactory.GetDbProvider(schoolId))).DurationPrep(durationId);
            Duration myDuration = cCBO.FillType<Duration>(reader);
            return myDuration;
        }

        /// <summary>
        /// The provider's list is loaded at once, but the filter is a lazy query that runs each
        /// time the result is enumerated. Example: terms with Ids 0, 5 and 7, all of the requested
        /// offering type, yield only 5 and 7, because Id 0 fails Id &gt; 0.
        /// </summary>
        public static IEnumerable<Duration> DurationsGet(int schoolId, int loggedInUserId, string schoolYearLabel, OfferingTypeEnum OfferingType)
        {
            List<Duration> durations = cCBO.FillList<Duration>((((IDbDataProviderForSchoolInfo)(DbProviderFactory.GetDbProvider(schoolId))).TermsGet(schoolYearLabel)));

            return from d in durations where ((d.OfferingType == OfferingType) && (d.Id > 0)) select d;
        }

        /// <summary>
        /// One entry for a term picker; CurrentDuration takes its value from the current_duration
        /// column.
        /// </summary>
        [DataContract]
        public class Dropdown
        {
            [DataMember]
            [DALColumn("dd_id")]
            public int DdId { get; set; }
            [DataMember]
            [DALColumn("dd_description")]
            public string DdDescription { get; set; }
            [DataMember]
            [DALColumn("current_duration")]
            public bool CurrentDuration { get; set; }

        }

        /// <summary>
        /// A null overrideSectionTerm is sent as 0, while null gradeId and sectionId are passed on
        /// as null.
        /// </summary>
        public static IEnumerable<Dropdown> DurationDropdownGet(int schoolId, int levelNum, string schoolYearLabel, int offeringType, int? gradeId, int? sectionId, int? overrideSectionTerm)
        {
            return cCBO.FillList<Dropdown>(((IDbDataProviderForSchoolInfo)(DbProviderFactory.GetDbProvider(schoolId))).DurationDropdownGet(levelNum, schoolYearLabel, offeringType, gradeId, sectionId, overrideSectionTerm ?? 0));

        }

        /// <summary>
        /// Casts school_id to int, so it must be set before saving. The id the provider returns
        /// replaces DurationId and is also the method's result.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.DurationId = ((IDbDataProviderForSchoolInfo)(DbProviderFactory.GetDbProvider((int)this.school_id))).DurationSave(

                this.DurationId,
                this.BeginDate,
                this.EndDate,
                this.DurationDescription,
                this.DurationName,
                this.SortOrder,
                this.NumDaysDefault,
                this.PrevYearEquivalent,
                this.SeasonId,
                this.Offering,
                this.LevelNum,
                this.SchoolYear,
                loggedInUserId);
                       
                return this.DurationId;
            }

        /// <summary>
        /// Sends the same fields as CreateObject with the existing DurationId as it is, ignores the
        /// provider's return value, and always returns 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForSchoolInfo)(DbProviderFactory.GetDbProvider((int)this.school_id))).DurationSave(

                this.DurationId,
                this.BeginDate,
                this.EndDate,
                this.DurationDescription,
                this.DurationName,
                this.SortOrder,
                this.NumDaysDefault,
                this.PrevYearEquivalent,
                this.SeasonId,
                this.Offering,
                this.LevelNum,
                this.SchoolYear,
                loggedInUserId
                );

            return 0;
        }

        // Members that only Duration.2.cs had (that copy stays out of the build).
        //Gets a list of Durations.
        public static List<T> DurationsGet<T>(int schoolId, int loggedInUserId, string schoolYearLabel) where T : Duration
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "DurationsGet", cEnum.ActionType.Read);
            IDataReader result = DbProviderFactory.GetDbProvider(schoolId).TermsGet(schoolYearLabel);
            return cCBO.FillList<T>(result);
        }
    }


}
