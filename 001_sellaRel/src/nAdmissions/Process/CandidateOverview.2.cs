/*
 * Holds the summary of one candidate: photo, name, address, phones, email, entering grade, birth
 * date, user id and attachment. The static CandidateOverviewGet is the only place this file builds
 * one. It takes the database provider for the given school, asks it for the overview of one
 * application, and turns that result into an instance through cCBO.FillType.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using Microsoft.VisualBasic;

namespace sellaRel.nAdmissions.Process
{
    public class CandidateOverview : BaseObj
    {
        string _Photo;
        string _Name;
        string _Address;
        string _HomePhone;
        string _CellPhone;
        string _EMail;
        string _EnteringGrade;
        /// <summary>
        /// _EnteringGrade and _entering_grade are separate fields, and nothing in this class copies
        /// one into the other.
        /// </summary>
        string _entering_grade;
        DateTime? _DOB;
        int _UserId;
        string _Attachment;

        [DataMember]
        [DALColumn("photo")]
        public string Photo
        {
            get { return _Photo; }
            set { _Photo = value; }
        }

        [DataMember]
        [DALColumn("name")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [DataMember]
        [DALColumn("address")]
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        [DataMember]
        [DALColumn("home_phone")]
        public string HomePhone
        {
            get { return _HomePhone; }
            set { _HomePhone = value; }
        }

        [DataMember]
        [DALColumn("cell_phone")]
        public string CellPhone
        {
            get { return _CellPhone; }
            set { _CellPhone = value; }
        }

        [DataMember]
        [DALColumn("email")]
        public string EMail
        {
            get { return _EMail; }
            set { _EMail = value; }
        }

        [DataMember]
        [DALColumn("entering_grade")]
        public string entering_grade
        {
            get { return _entering_grade; }
            set { _entering_grade = value; }
        }

        /// <summary>
        /// Unlike entering_grade above, this property has neither a DALColumn nor a DataMember
        /// attribute, and it reads and writes only its own field.
        /// </summary>
        public string EnteringGrade
        {
            get { return _EnteringGrade; }
            set { _EnteringGrade = value; }
        }
        
        /// <summary>
        /// DOB is marked DataMember but has no DALColumn tag.
        /// </summary>
        [DataMember]
        public DateTime? DOB
        {
            get { return _DOB; }
            set { _DOB = value; }
        }

        [DataMember]
        [DALColumn("user_id")]
        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        [DataMember]
        [DALColumn("attachment")]
        public string Attachment
        {
            get { return _Attachment; }
            set { _Attachment = value; }
        }

        /// <summary>
        /// schoolId only chooses the provider, and applicationId is the one value the provider
        /// query receives.
        /// </summary>
        public static CandidateOverview CandidateOverviewGet(int schoolId, int loggedInUserId, int applicationId)
        {
            CandidateOverview pc = cCBO.FillType<CandidateOverview>(DbProviderFactory.GetDbProvider(schoolId).CandidateOverviewGet(applicationId));

            return pc;
        }
    }
}
