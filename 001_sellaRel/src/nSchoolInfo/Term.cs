/*
 * Describes an academic term as read from the school database and lists the terms of one school
 * year. The text properties pass every assigned value through StringUtility.ScrubText, so reading
 * one back gives the scrubbed form of what was set. The generic lister fills whatever Term subtype
 * the caller names from the same reader.
 */
using nTools = sellaRel.nTools;

using System;
using System.Collections.Generic;
using quateBex;
using sellaRel.nBlExceptions;
using System.Web;
using System.Data;
using clEnum;
using System.Security.Cryptography;
using timeZ = System.TimeZoneInfo;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;
namespace sellaRel.nSchoolInfo
{
    [DataContract(Namespace = "")]
    public class Term : BaseObj
    {
        #region members
        private string _levelDescription;
        private string _schoolYear;
        private string _termDescription;

        [DALColumn("level_description")]
        [DataMember(Name = "LevelDescription")]
        public string LevelDescription
        {
            get { return _levelDescription; }
            set { _levelDescription = nTools.StringUtility.ScrubText(value); }
        }

        [DataMember(Name = "LevelNum")]
        [DALColumn("level_num")]
        public int LevelNum { get; set; }

        [DataMember(Name = "OfferingType")]
        [DALColumn("offering_type")]
        public cEnum.OfferingTypeEnum OfferingType { get; set; }

        [DataMember(Name = "SchoolYear")]
        [DALColumn("school_year_label")]
        public string SchoolYear
        {
            get { return _schoolYear; }
            set { _schoolYear = nTools.StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// This is filled from the this_duration column and serialized as Description, so the
        /// column, the property and the contract all use different names.
        /// </summary>
        [DALColumn("this_duration")]
        [DataMember(Name = "Description")]
        public string TermDescription
        {
            get { return _termDescription; }
            set { _termDescription = nTools.StringUtility.ScrubText(value); }
        }

        [DataMember(Name = "DurationId")]
        [DALColumn("duration_id")]
        public int DurationId { get; set; }

        [DALColumn("begin_date")]
        [DataMember(Name = "BeginDate")]
        public DateTime BeginDate { get; set; }

        [DataMember(Name = "EndDate")]
        [DALColumn("end_date")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// The value comes from the num_days_default column but is serialized as DaysBeyondTerm.
        /// </summary>
        [DataMember(Name = "DaysBeyondTerm")]
        [DALColumn("num_days_default")]
        public Int32 DaysBeyondTerm { get; set; }

        #endregion

        #region Static

        /// <summary>
        /// The T : Term constraint lets a derived class reuse this query and its column mapping.
        /// Only schoolYearLabel reaches the provider.
        /// </summary>
        public static List<T> TermsGet<T>(int schoolId, int loggedInUserId, string schoolYearLabel) where T : Term
        {
            IDataReader reader = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).TermsGet(schoolYearLabel);
            return cCBO.FillList<T>(reader);
        }

        /// <summary>
        /// This fixes T to Term and returns the list typed as IEnumerable&lt;Term&gt;.
        /// </summary>
        public static IEnumerable<Term> TermsGet(int schoolId, int loggedInUserId, string schoolYearLabel)
        {
            return TermsGet<Term>(schoolId, loggedInUserId, schoolYearLabel);
        }

        #endregion
    }
}
