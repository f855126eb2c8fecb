/*
 * Builds a student's medication list from a single reader that returns three result sets in a
 * fixed order: medication rows, then allergy descriptions, then condition descriptions. The
 * allergy and condition rows are keyed by student_medication_id. Notes are decrypted with
 * StudentMedication.KEY and the same "StudentMedication.Notes" salt label that StudentMedication
 * uses, so the text matches what that class saved. The NextResult calls must follow the provider's
 * result order. The using block disposes the reader after all three sets are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using clEnum;
using quateBex.cBusObj;
using quateBex;
using sellaRel.nTools;

namespace sellaRel.nMedical
{
	public class StudentMedicationSummary
	{
		#region result classs
		/// <summary>
		/// This private row shape is reused for both the allergy and the condition result sets.
		/// </summary>
		private class AllergyConditionResult
		{
			[DALColumn("student_medication_id")]
			public int StudentMedicationId { get; set; }

			[DALColumn("description")]
			public string Description { get; set; }
		}
		#endregion

		#region properties

		[DALColumn("id")]
		public int Id { get; set; }

		[DALColumn("medication")]
		public string Medication { get; set; }

		private string _dosage;
		[DALColumn("dosage")]
		public string Dosage
		{
			get { return _dosage; }
			set { _dosage = !String.IsNullOrWhiteSpace(value) ? value.Trim() : null; }
		}

		[DALColumn("dosage_frequency_per_day")]
		public int? DosageFrequencyPerDay { get; set; }

		[DALColumn("dosage_frequency_code")]
		public int DosageFrequencyCode { get; set; }

		[DALColumn("dosage_monday")]
		public bool DosageMonday { get; set; }

		[DALColumn("dosage_tuesday")]
		public bool DosageTuesday { get; set; }

		[DALColumn("dosage_wednesday")]
		public bool DosageWednesday { get; set; }

		[DALColumn("dosage_thursday")]
		public bool DosageThursday { get; set; }

		[DALColumn("dosage_friday")]
		public bool DosageFriday { get; set; }

		[DALColumn("dosage_sunday")]
		public bool DosageSunday { get; set; }

		[DALColumn("dosage_saturday")]
		public bool DosageSaturday { get; set; }

		[DALColumn("start")]
		public DateTime Start { get; set; }

		[DALColumn("end")]
		public DateTime? End { get; set; }

		/// <summary>
		/// This has no column mapping and is filled only inside StudentMedicationList.
		/// </summary>
		public string NotesDecrypted { get; set; }

		[DALColumn("notes")]
		public string NotesEncrypted { get; set; }

		public List<string> Allergies { get; set; }

		public List<string> Conditions { get; set; }

		#endregion

		#region methods

		public static List<StudentMedicationSummary> StudentMedicationList(int schoolId, int studentId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StudentMedicationSummary.StudentMedicationList", cEnum.ActionType.Listing);
			using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).StudentMedicationList(studentId))
			{
				// first result is the list of student medication

				var list = cCBO.FillList<StudentMedicationSummary>(dr, false);

				// If no list comes back, the allergy and condition sets are never read and null is
				// returned.
				if (list != null)
				{
					// decrypt the notes for each item in the list

					var key = StudentMedication.KEY;
					// The salt depends only on school, student and label, so it is computed once
					// and shared by every row.
					var salt = MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedication.Notes");

					foreach (var item in list)
					{
						// Empty ciphertext gives null notes rather than a decryption attempt.
						if (!String.IsNullOrEmpty(item.NotesEncrypted))
							item.NotesDecrypted = cEncryption.DecryptRJ256(item.NotesEncrypted, key, salt);
						else
							item.NotesDecrypted = null;
					}

					// second result is allergies

					dr.NextResult();

					var allergyList = cCBO.FillList<AllergyConditionResult>(dr, false);

					// Each row is matched by a linear search over the list. A row whose id matches
					// no medication is dropped: with ids 3 and 5 in the list, an allergy row for 7
					// is ignored.
					foreach(var result in allergyList)
					{
						// find the specific medication

						var medication = list.FirstOrDefault(b => b.Id == result.StudentMedicationId);

						if(medication != null)
						{
							// The list is created only on the first match, so a medication with no
							// allergies keeps Allergies null.
							if (medication.Allergies == null) medication.Allergies = new List<string>();
							medication.Allergies.Add(result.Description);
						}
					}

					// third result is the conditions

					dr.NextResult();

					// The variable is reused for the condition rows, which have the same shape.
					allergyList = cCBO.FillList<AllergyConditionResult>(dr, false);

					foreach (var result in allergyList)
					{
						// find the specific medication

						var medication = list.FirstOrDefault(b => b.Id == result.StudentMedicationId);

						if (medication != null)
						{
							// As with allergies, Conditions stays null when a medication has no
							// matching condition row.
							if (medication.Conditions == null) medication.Conditions = new List<string>();
							medication.Conditions.Add(result.Description);
						}
					}
				}
				return list;
			}
		}
		#endregion

	}
}
