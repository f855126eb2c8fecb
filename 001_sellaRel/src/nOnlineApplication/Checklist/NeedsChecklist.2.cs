using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nAdmissions.Process;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nOnlineApplication.Checklist {
	public class NeedsChecklist : BaseObj {
		private int _userId;
		private int _prospectInstanceId;
		private string _enteringYear;
		private string _enteringGrade;
		private string _applicantName;
		private DateTime _candidateRoleDate;
		private DateTime _dob;

		[DALColumn("user_id")]
		[DataMember]
		public int UserId
		{
			get { return this._userId; }
			set { this._userId = value; }
		}

		[DataMember]
		[DALColumn("prospect_instance_id")]
		public int ProspectInstanceId
		{
			get { return this._prospectInstanceId; }
			set { this._prospectInstanceId = value; }
		}

		[DataMember]
		[DALColumn("entering_year")]
		public string EnteringYear
		{
			get { return this._enteringYear; }
			set { this._enteringYear = value; }
		}

		[DataMember]
		[DALColumn("entering_grade")]
		public string EnteringGrade
		{
			get { return this._enteringGrade; }
			set { this._enteringGrade = value; }
		}

		[DataMember]
		[DALColumn("applicant_name")]
		public string ApplicantName
		{
			get { return this._applicantName; }
			set { this._applicantName = value; }
		}

		[DALColumn("candidate_role_date")]
		[DataMember]
		public DateTime CandidateRoleDate
		{
			get
			{
				return _candidateRoleDate;
			}
			set
			{
				_candidateRoleDate = value;
			}
		}

		[DALColumn("dob")]
        [DataMember]
		public DateTime DOB
		{
			get
			{
				return _dob;
			}
			set
			{
				_dob = value;
			}
		}

		/// <summary>
		/// Gets List of Needs for Checklist Screen
		/// </summary>
		/// <param name="schoolId">int; School Identifier</param>
		/// <param name="loggedInUserId">int; The logged in User Id</param>
		/// <param name="id">The Id of the Checklist Needs</param>
		public static List<NeedsChecklist> MissingChecklistGet(int schoolId, int loggedInUserId, int? id)
		{
			IDbDataProviderForAdmNeedsChecklist db = (IDbDataProviderForAdmNeedsChecklist)DbProviderFactory.GetDbProvider(schoolId);
			List<NeedsChecklist> lst = cCBO.FillList<NeedsChecklist>(db.NeedsChecklistGet(id));

			return lst;
		}

		/// <summary>
		/// Gets Candidate Needs Information
		/// </summary>
		/// <param name="schoolId">int; School Identifier</param>
		/// <param name="loggedInUserId">int; The logged in User Id</param>
		/// <param name="userId">int; The Candidate's User Id</param>
		/// <returns>FormProcess holding the Candidate's parsed relationships</returns>
		public static FormProcess ChecklistCandidateGet(int schoolId, int loggedInUserId, int userId)
		{
			FormProcess fp = new FormProcess();
			List<CandidateRelationships> lst = CandidateRelationships.CandidateRelationshipsGet(schoolId, loggedInUserId, userId);
			CandidateRelationships.ParseRelationships(lst, fp.Applicant, fp.NewUsers, fp.DupUsers);
			return fp;
		}
	}
}
