/*
 * Turns clinic visit rows for one student, or for today, into serializable summaries and decrypts
 * their protected text. Each list method asks the school's database provider for rows and fills
 * the objects through cCBO.FillList using the DALColumn names. It then decrypts each non-empty
 * encrypted column with the shared MedicalVisit.KEY and a salt built from the school id, a student
 * id and a field label. Encrypted properties carry only DALColumn and decrypted ones only
 * DataMember, so ciphertext is read from the database but never serialized, and plaintext is
 * serialized but never mapped to a column.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using sellaRel.nTools;
using clEnum.cEnum;
using clEnum;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;

namespace sellaRel.nMedical
{
	/// <summary>
	/// Represents a medical visit as it would be listed in the Clinic History screen.
	/// </summary>
	[DataContract]
	public class MedicalVisitSummary
	{
		[DataMember, DALColumn("id")]
		public int Id { get; set; }
		[DataMember, DALColumn("student_id")]
		public int StudentId { get; set; }
		[DataMember, DALColumn("name")]
		public string Name { get; set; }
		[DataMember, DALColumn("date")]
		public DateTime Date { get; set; }
		[DataMember, DALColumn("time_in")]
		public TimeSpan TimeIn { get; set; }
		[DataMember, DALColumn("time_out")]
		public TimeSpan? TimeOut { get; set; }
		[DataMember, DALColumn("medical_visit_type_id")]
		public MedicalVisitType MedicalVisitTypeId { get; set; }

		/// <summary>
		/// The setter passes every assigned value through StringUtility.ScrubText; the same pattern
		/// is used for outcome and added-by.
		/// </summary>
		private string _reasons;
		[DataMember(Name = "Reasons"), DALColumn("visit_reasons")]
		public string MedicalVisitReasons
		{
			get
			{
				return _reasons;
			}
			set
			{
				_reasons = StringUtility.ScrubText(value);
			}
		}

		private string _outcome;
		[DataMember(Name = "Outcome"), DALColumn("outcome")]
		public string MedicalVisitOutcome
		{
			get
			{
				return _outcome;
			}
			set
			{
				_outcome = StringUtility.ScrubText(value);
			}
		}

		/// <summary>
		/// Not mapped to a column; MedicalVisitListToday sets it from
		/// MedicalVisitAssessmentEncrypted, and otherwise it stays null.
		/// </summary>
		[DataMember(Name="Assessment")]
		public string MedicalVisitAssessmentDecrypted { get; set; }
		[DALColumn("assessment")]
		public string MedicalVisitAssessmentEncrypted { get; set; }
		[DataMember(Name="Intervention")]
		public string MedicalVisitInterventionDecrypted { get; set; }
		[DALColumn("intervention")]
		public string MedicalVisitInterventionEncrypted { get; set; }
		[DataMember(Name="Notes")]
		public string NotesDecrypted { get; set; }
		[DALColumn("notes")]
		public string NotesEncrypted { get; set; }
		private string _addedBy;
		[DataMember, DALColumn("added_by")]
		public string AddedBy
		{
			get
			{
				return _addedBy;
			}
			set
			{
				_addedBy = StringUtility.ScrubText(value);
			}
		}

		/// <summary>
		/// The salt is computed once from the studentId argument and reused for every row; a null
		/// or empty list is returned as is, without building key or salt.
		/// </summary>
		public static List<MedicalVisitSummary> MedicalVisitList(int schoolId, int studentId, int loggedInUserId)
		{
			List<MedicalVisitSummary> list = cCBO.FillList<MedicalVisitSummary>(DbProviderFactory.GetDbProvider(schoolId).MedicalVisitList(loggedInUserId, studentId));

			if (list != null && list.Count > 0)
			{
				byte[] encKey = MedicalVisit.KEY;
				byte[] saltedKey = MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "MedicalVisit.Notes");

				foreach (var obj in list)
				{
					// Null and empty ciphertext both give null plaintext, and no decryption is
					// attempted for them.
					if (!String.IsNullOrEmpty(obj.NotesEncrypted))
					{
						obj.NotesDecrypted = cEncryption.DecryptRJ256(obj.NotesEncrypted, encKey, saltedKey);
					}
					else
					{
						obj.NotesDecrypted = null;
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Each row's own StudentId feeds its salts, so salts are rebuilt per row and per field.
		/// For example, a row with StudentId 7 uses salts from (schoolId, 7, "MedicalVisit.Notes"),
		/// (schoolId, 7, "MedicalVisit.Assessment") and (schoolId, 7, "MedicalVisit.Intervention"),
		/// each paired with the same key.
		/// </summary>
		public static List<MedicalVisitSummary> MedicalVisitListToday(int schoolId, int loggedInUserId)
		{
			List<MedicalVisitSummary> list = cCBO.FillList<MedicalVisitSummary>(DbProviderFactory.GetDbProvider(schoolId).MedicalVisitListToday(loggedInUserId));

			if (list != null && list.Count > 0)
			{
				byte[] encKey = MedicalVisit.KEY;
				byte[] saltedKey;

				foreach (var obj in list)
				{
					if (!String.IsNullOrEmpty(obj.NotesEncrypted))
					{
						saltedKey = MedicalCommon.GenerateEncryptionSalt(schoolId, obj.StudentId, "MedicalVisit.Notes");
						obj.NotesDecrypted = cEncryption.DecryptRJ256(obj.NotesEncrypted, encKey, saltedKey);
					}
					else
					{
						obj.NotesDecrypted = null;
					}

					// Assessment and intervention use their own labels, so each field of the same
					// student gets a distinct salt.
					if (!String.IsNullOrEmpty(obj.MedicalVisitAssessmentEncrypted))
					{
						saltedKey = MedicalCommon.GenerateEncryptionSalt(schoolId, obj.StudentId, "MedicalVisit.Assessment");
						obj.MedicalVisitAssessmentDecrypted = cEncryption.DecryptRJ256(obj.MedicalVisitAssessmentEncrypted, encKey, saltedKey);
					}
					else
					{
						obj.MedicalVisitAssessmentDecrypted = null;
					}

					if (!String.IsNullOrEmpty(obj.MedicalVisitInterventionEncrypted))
					{
						saltedKey = MedicalCommon.GenerateEncryptionSalt(schoolId, obj.StudentId, "MedicalVisit.Intervention");
						obj.MedicalVisitInterventionDecrypted = cEncryption.DecryptRJ256(obj.MedicalVisitInterventionEncrypted, encKey, saltedKey);
					}
					else
					{
						obj.MedicalVisitInterventionDecrypted = null;
					}
				}
			}

			return list;
		}

	    // Members that only MedicalVisitSummary.2.cs had (that copy stays out of the build).
		private string _type;
		[DALColumn("visit_type"), DataMember(Name="Type")]
		public string MedicalVisitType
		{
			get { return _type; }
			set
			{
				_type = !string.IsNullOrWhiteSpace(value) ? value.Trim() : null;
			}
		}
	}
}
