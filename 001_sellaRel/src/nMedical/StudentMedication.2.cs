/*
 * Represents one medication record for a student and loads, creates, updates and deletes it
 * through the per-school database provider, logging each action first. Notes are kept as trimmed
 * plaintext. NotesEncrypted encrypts the notes when read and decrypts when assigned, using KEY and
 * a salt built from school_id, StudentId and the label "StudentMedication.Notes". Both school_id
 * and StudentId must therefore be set before NotesEncrypted is read or assigned, otherwise the
 * salt will not match the one used at save time. The overrides of BaseObj's create, update and
 * delete hooks differ only in the provider call and the value they return.
 */
using System;
using System.Collections.Generic;
using quateBex;
using clEnum;
using quateBex.cBusObj;
using System.Runtime.Serialization;
using sellaRel.nTools;
using quateBex.nBusObjInterfaces.nMedical;

namespace sellaRel.nMedical
{
	[DataContract]
	public class StudentMedication : BaseObj, IStudentMedication
	{
		#region properties

		[DataMember]
		public int? Id { get; set; }
		[DataMember]
		public int StudentId { get; set; }
		[DataMember]
		public int MedicationId { get; set; }
		[DataMember]
		public int MedicationLocationId { get; set; }

		private string _dosage;
		[DataMember]
		public string Dosage
		{
			get { return _dosage; }
			// Blank input becomes null and other input is trimmed, so "  5 mg " is stored as "5
			// mg".
			set { _dosage = !String.IsNullOrWhiteSpace(value) ? value.Trim() : null; }
		}

		[DataMember]
		public int? DosageFrequencyPerDay { get; set; }
		[DataMember]
		public int DosageFrequencyCode { get; set; }
		[DataMember]
		public bool DosageMonday { get; set; }
		[DataMember]
		public bool DosageTuesday { get; set; }
		[DataMember]
		public bool DosageWednesday { get; set; }
		[DataMember]
		public bool DosageThursday { get; set; }
		[DataMember]
		public bool DosageFriday { get; set; }
		[DataMember]
		public bool DosageSaturday { get; set; }
		[DataMember]
		public bool DosageSunday { get; set; }
		[DataMember]
		public DateTime Start { get; set; }
		[DataMember]
		public DateTime? End { get; set; }

		/// <summary>
		/// NotesDecrypted uses the same rule as Dosage: whitespace-only notes become null.
		/// </summary>
		private string _notes;
		[DataMember(Name = "Notes")]
		public string NotesDecrypted
		{
			get { return _notes; }
			set { _notes = !String.IsNullOrWhiteSpace(value) ? value.Trim() : null; }
		}

		public string NotesEncrypted
		{
			get
			{
				var encryptedNotes = cEncryption.EncryptRJ256(NotesDecrypted, 
															KEY,
															MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedication.Notes"));

				// An empty encryption result is reported as null rather than as an empty string.
				return !String.IsNullOrWhiteSpace(encryptedNotes) ? encryptedNotes : null;
			}
			set
			{
				// Blank ciphertext gives null notes without calling decryption.
				NotesDecrypted = !String.IsNullOrWhiteSpace(value) 
					             ? cEncryption.DecryptRJ256(value, KEY, MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedication.Notes"))
								 : null;
			}
		}

		[DataMember]
		public List<int> Allergies { get; set; }
		[DataMember]
		public List<int> Conditions { get; set; }
		#endregion

		#region methods

		public static StudentMedication Get(int schoolId, int medicationId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StudentMedication.StudentMedicationGet", cEnum.ActionType.Listing);

			// school_id is set before the provider fills the object because the NotesEncrypted
			// setter needs it to build the salt.
			StudentMedication studentMedication = new StudentMedication { school_id = schoolId };
			DbProviderFactory.GetDbProvider(schoolId).StudentMedicationPrep(medicationId, studentMedication);

			// A null Id compares false here, so a record that was not found, or one with Id 0 or
			// less, makes Get return null.
			if (studentMedication.Id > 0) return studentMedication;

			return null;
		}

		protected override int CreateObject(int loggedInUserId)
		{
			cLogger.LogBLAction(school_id.Value, loggedInUserId, "StudentMedication.CreateObject", cEnum.ActionType.Update);
			NotLoadedFromDb();

			// The id returned by the save call becomes this object's Id and is the hook's result.
			Id = DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicationSave(loggedInUserId, this);
			return Id.Value;
		}

		protected override int UpdateObject(int loggedInUserId)
		{
			cLogger.LogBLAction(school_id.Value, loggedInUserId, "StudentMedication.UpdateObject", cEnum.ActionType.Update);
			NotLoadedFromDb();

			DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicationSave(loggedInUserId, this);
			// The provider's return value is ignored on update, and 0 is returned.
			return 0;
		}

		protected override int DeleteObject(int loggedInUserId)
		{
			cLogger.LogBLAction(school_id.Value, loggedInUserId, "StudentMedication.DeleteObject", cEnum.ActionType.Update);
			NotLoadedFromDb();

			DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicationDelete(loggedInUserId, this);
			return 0;
		}
		#endregion

		#region fields

		/// <summary>
		/// This key is internal so that StudentMedicationSummary can decrypt notes with the same
		/// key used here.
		/// </summary>
		internal static readonly byte[] KEY = new byte[32];
		#endregion
	}
}
