/*
 * Carries the summary of one admissions candidate for an application, read from the school's
 * admissions data provider. CandidateOverviewGet resolves the provider for the school, casts it to
 * IDbDataProviderForAdmissions, asks it for the application's overview and fills a single object
 * from the result with FillType. loggedInUserId is accepted but not passed on. Most properties are
 * filled through their DALColumn names.
 */
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using nBusObjInterfaces = quateBex.nBusObjInterfaces.nAdmissions;
using nProcessInterfaces = quateBex.nBusObjInterfaces.nAdmissions.Process;

namespace sellaRel.nAdmissions.Process
{
    [DataContract]
    public class CandidateOverview : BaseObj
    {
        #region Properties
        [DALColumn("photo")]
        [DataMember]
        public string Photo { get; set; }

        [DALColumn("name")]
        [DataMember]
        public string Name { get; set; }

        [DALColumn("address")]
        [DataMember]
        public string Address { get; set; }

        [DALColumn("home_phone")]
        [DataMember]
        public string HomePhone { get; set; }

        [DALColumn("cell_phone")]
        [DataMember]
        public string CellPhone { get; set; }

        [DALColumn("email")]
        [DataMember]
        public string EMail { get; set; }

        [DALColumn("entering_grade")]
        [DataMember]
        public string EnteringGrade { get; set; }

        /// <summary>
        /// Unlike the other properties here, DOB names no DALColumn.
        /// </summary>
        [DataMember]
        public DateTime? DOB { get; set; }

        [DALColumn("user_id")]
        [DataMember]
        public int UserId { get; set; }

        [DALColumn("attachment")]
        [DataMember]
        public string Attachment { get; set; }
        #endregion

        #region Public Methods
        public static CandidateOverview CandidateOverviewGet(int schoolId, int loggedInUserId, int applicationId)
        {
            var dbCandidateOverview = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            var candidateOverview = dbCandidateOverview.CandidateOverviewGet(applicationId).FillType<CandidateOverview>();
            return candidateOverview;
        }
        #endregion

        // Members that only CandidateOverview.2.cs had (that copy stays out of the build).
        string _entering_grade;
        /// <summary>
        /// Maps the same entering_grade column as EnteringGrade, so both properties describe one
        /// value; this one keeps an explicit backing field.
        /// </summary>
        [DataMember]
        [DALColumn("entering_grade")]
        public string entering_grade
        {
            get { return _entering_grade; }
            set { _entering_grade = value; }
        }
    }
}
