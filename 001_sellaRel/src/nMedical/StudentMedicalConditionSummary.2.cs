/*
 * Builds the list view of a student's medical conditions from one data reader with two result
 * sets. The condition rows come first, then the medication rows, which are linked to conditions by
 * condition id. Notes are decrypted with StudentMedicalCondition.KEY and the same salt label that
 * StudentMedicalCondition uses, so both classes read the same stored text. Medications stays null
 * on any condition that has no matching medication rows.
 */
using sellaRel.nTools;
using quateBex;
using clEnum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace sellaRel.nMedical
{
	public class StudentMedicalConditionSummary
	{
		/// <summary>
		/// A row from the second result set. StudentMedicalConditionId links it to the Id of a
		/// condition row.
		/// </summary>
		public class Medication
		{
			private int _studentMedicalConditionId;
			private string _description;
			private string _location;



			[DALColumn("student_medical_condition_id")]
			public int StudentMedicalConditionId
				{ get { return _studentMedicalConditionId; } set { _studentMedicalConditionId = value; } }


			[DALColumn("description")]
			public string Description
				{ get { return _description; } set { _description = value; } }


			[quateBex.DALColumn("location")]
			public string Location
				{ get { return _location; } set { _location = value; } }
		}
		private int _id;
		private string _medicalCondition;
		private DateTime _start;
		private DateTime? _end;
		private string _notesDecrypted;
		private string _notesEncrypted;
		private bool _hasDetails;
		private List<StudentMedicalConditionSummary.Medication> _medications;



		[DALColumn("id")]
		public int Id
			{ get { return _id; } set { _id = value; } }


		[DALColumn("medical_condition")]
		public string MedicalCondition
			{ get { return _medicalCondition; } set { _medicalCondition = value; } }


		[DALColumn("start")]
		public DateTime Start
			{ get { return _start; } set { _start = value; } }


		[DALColumn("end")]
		public DateTime? End
			{ get { return _end; } set { _end = value; } }


		public string NotesDecrypted
			{ get { return _notesDecrypted; } set { _notesDecrypted = value; } }


		[DALColumn("notes")]
		public string NotesEncrypted
			{ get { return _notesEncrypted; } set { _notesEncrypted = value; } }


		[DALColumn("hasdetails")]
		public bool HasDetails
			{ get { return _hasDetails; } set { _hasDetails = value; } }


		/// <summary>
		/// This property has no DALColumn. It is filled only by StudentMedicalConditionList while
		/// it attaches the second result set.
		/// </summary>
		public List<StudentMedicalConditionSummary.Medication> Medications
			{ get { return _medications; } set { _medications = value; } }



		public static List<StudentMedicalConditionSummary> StudentMedicalConditionList(int schoolId, int studentId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StudentMedicalCondition.StudentMedicalConditionList", clEnum.cEnum.ActionType.view);

			// The using block disposes the reader when the method returns, after both result sets
			// have been read.
			using(IDataReader data = ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalConditionList(studentId))
			{
				// get conditions
				List<StudentMedicalConditionSummary> result = cCBO.FillList<StudentMedicalConditionSummary>(data, false);

				// If FillList returns null, the medication result set is never read and null is
				// returned.
				if(result != null)
				{
					// decrypt notes data fields
					byte[] key = StudentMedicalCondition.KEY;
					// One salt is enough for the whole call, because every row belongs to the same
					// school and student.
					byte[] salt = nTools.MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalCondition.Notes");
					foreach(StudentMedicalConditionSummary r in result)
					{
						if(!string.IsNullOrEmpty(r.NotesEncrypted))
							r.NotesDecrypted = nTools.cEncryption.DecryptRJ256(r.NotesEncrypted, key, salt);
						else
							r.NotesDecrypted = null;
					}

					// get medication (if any)
					data.NextResult();
					// These rows come from the second result set, which the NextResult call above
					// moves to.
					List<StudentMedicalConditionSummary.Medication> colMedications = cCBO.FillList<StudentMedicalConditionSummary.Medication>(data, false);
					foreach(StudentMedicalConditionSummary.Medication result3 in colMedications)
					{
						// Each medication is matched by a linear search. With condition Ids 3 and
						// 7, a medication for condition 7 is attached to the row with Id 7. One
						// for condition 9 is dropped. If two rows share an Id, the first one is
						// used.
						StudentMedicalConditionSummary result2 = result.FirstOrDefault(b => b.Id == result3.StudentMedicalConditionId);
						if(result2 != null)
						{
							// The list is created only on first use, so conditions without
							// medications keep a null list rather than an empty one.
							if(result2.Medications == null)
								result2.Medications = new List<StudentMedicalConditionSummary.Medication>();

							result2.Medications.Add(result3);
						}
					}
				}

				return result;
			}
		}
	}
}
