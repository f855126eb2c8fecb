/*
 * Describes a term within a school year. Each property carries a DALColumn name for its database
 * column and a DataMember name for serialization. Every setter calls MakeDirty from BaseObj before
 * storing, with no comparison, so even assigning an unchanged value still calls it. DurationId
 * keeps its value in the inherited nullable internal_id rather than in a field of its own.
 * TermsGet logs the call, reads the terms for a school-year label from the school's provider, and
 * fills a list of the requested type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using clEnum.cEnum;
using quateBex;

namespace sellaRel.nSchoolInfo
{
    /// <summary>
    /// With an empty namespace, the DataContract serializer writes the members without any XML
    /// namespace.
    /// </summary>
    [DataContract(Namespace = "")]
    public class Term : BaseObj
    {
        #region Properties
        private string _levelDescription;

        [DALColumn("level_description")]
        [DataMember(Name = "LevelDescription")]
        public string LevelDescription
        {
            get { return _levelDescription; }
            set
            {
                MakeDirty();
                _levelDescription = value;
            }
        }


        private int _levelNum;

        [DALColumn("level_num")]
        [DataMember(Name = "LevelNum")]
        public int LevelNum
        {
            get { return _levelNum; }
            set
            {
                MakeDirty();
                _levelNum = value;
            }
        }

        private OfferingTypeEnum _offeringType;

        [DALColumn("offering_type")]
        [DataMember(Name = "OfferingType")]
        public OfferingTypeEnum OfferingType
        {
            get { return _offeringType; }
            set
            {
                MakeDirty();
                _offeringType = value;
            }
        }

        private string _schoolYear;

        [DALColumn("school_year_label")]
        [DataMember(Name = "SchoolYear")]
        public string SchoolYear
        {
            get { return _schoolYear; }
            set
            {
                MakeDirty();
                _schoolYear = value;
            }
        }

        private string _termDescription;

        /// <summary>
        /// This property has three different names: the column this_duration, the property
        /// TermDescription and the serialized name "Description".
        /// </summary>
        [DALColumn("this_duration")]
        [DataMember(Name = "Description")]
        public string TermDescription
        {
            get { return _termDescription; }
            set
            {
                MakeDirty();
                _termDescription = value;
            }
        }

        [DALColumn("duration_id")]
        [DataMember(Name = "DurationId")]
        public int DurationId
        {
            // internal_id is nullable, so an unset id reads as 0. A duration id of 0 and no id at
            // all therefore look the same to callers.
            get { return internal_id ?? 0; }
            set
            {
                MakeDirty();
                // Writing through DurationId sets BaseObj's internal_id, so this property and the
                // inherited id always hold the same value.
                internal_id = value;
            }
        }

        private DateTime _beginDate;

        [DALColumn("begin_date")]
        [DataMember(Name = "BeginDate")]
        public DateTime BeginDate
        {
            get { return _beginDate; }
            set
            {
                MakeDirty();
                _beginDate = value;
            }
        }

        private DateTime _endDate;

        [DALColumn("end_date")]
        [DataMember(Name = "EndDate")]
        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                MakeDirty();
                _endDate = value;
            }
        }

        private  int _daysBeyondTerm;
         /// <summary>
         /// DaysBeyondTerm is read from num_days_default, and its serialized name follows the
         /// property rather than the column.
         /// </summary>
         [DALColumn("num_days_default")]
        [DataMember(Name = "DaysBeyondTerm")]
        public int DaysBeyondTerm
        {
            get { return _daysBeyondTerm; }
            set
            {
                MakeDirty();
                _daysBeyondTerm = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets a list of terms in a school year
        /// </summary>
        /// <param name="schoolId">Schools ID</param>
        /// <param name="loggedInUserId">The ID of the user performing this operation</param>
        /// <param name="schoolYearLabel">the school year</param>
        public static List<T> TermsGet<T>(int schoolId, int loggedInUserId, string schoolYearLabel) where T : Term
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "TermsGet");
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).TermsGet(schoolYearLabel);
            // T is constrained to Term, so a type derived from Term can be filled from the same
            // reader without its own query.
            return cCBO.FillList<T>(rdr);
        }
        /// <summary>
        /// This non-generic overload fixes T to Term and returns the List typed as
        /// IEnumerable&lt;Term&gt;.
        /// </summary>
        public static IEnumerable<Term> TermsGet(int schoolId, int loggedInUserId, string schoolYearLabel)
        {
            // The explicit <Term> is required here. T cannot be inferred from the arguments, so
            // without it this call would bind to this same non-generic overload and recurse
            // without end.
            return TermsGet<Term>(schoolId, loggedInUserId, schoolYearLabel);
        }
        #endregion Methods
    }
}
