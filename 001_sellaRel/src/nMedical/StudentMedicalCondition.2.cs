/*
 * Holds one medical condition for a student: start date, optional end date, and notes that are
 * stored encrypted. Plain notes are kept in NotesDecrypted, trimmed, with blank text stored as
 * null. NotesEncrypted encrypts or decrypts on every access, using KEY and a salt from school_id,
 * StudentId and the "StudentMedicalCondition.Notes" label, so both ids must be set before it is
 * used. Get loads one record through the school's medical provider. The Create, Update and Delete
 * overrides log an update action and pass the object to the provider.
 */
using sellaRel.nTools;
using quateBex;
using clEnum;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nDalInterfaces;
using System;
using System.Runtime.Serialization;

namespace sellaRel.nMedical
{
	[DataContract]
	public class StudentMedicalCondition : BaseObj, IStudentMedicalCondition
	{
		private string _notes;
		private int? _id;
		private int _studentId;
		private int _medicalConditionId;
		private DateTime _start;
		private DateTime? _end;



		[DataMember]
		public int? Id
			{ get { return _id; } set { _id = value; } }


		[DataMember]
		public int StudentId
			{ get { return _studentId; } set { _studentId = value; } }


		[DataMember]
		public int MedicalConditionId
			{ get { return _medicalConditionId; } set { _medicalConditionId = value; } }


		[DataMember]
		public DateTime Start
			{ get { return _start; } set { _start = value; } }


		[DataMember]
		public DateTime? End
			{ get { return _end; } set { _end = value; } }


		[DataMember(Name="Notes")]
		public string NotesDecrypted
		{
			get
			{
				return _notes;
			}
			set
			{
				// Blank or whitespace-only text becomes null. Other text is trimmed.
				_notes = !string.IsNullOrWhiteSpace(value) ? value.Trim() : null;
			}
		}


		public string NotesEncrypted
		{
			get
			{
				// The text is encrypted again on every read. The salt label matches the one in
				// StudentMedicalConditionSummary, so notes saved here can be decrypted there.
				string key = cEncryption.EncryptRJ256(NotesDecrypted, KEY, nTools.MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalCondition.Notes"));
				// An empty ciphertext is returned as null.
				return !string.IsNullOrEmpty(key) ? key : null;
			}
			set
			{
				// The setter assigns through NotesDecrypted, so decrypted text is trimmed and
				// blank text becomes null.
				NotesDecrypted = (!string.IsNullOrEmpty(value) ? cEncryption.DecryptRJ256(value, KEY, nTools.MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalCondition.Notes")) : null);
			}
		}


		// KEY *MUST* BE 256 BITS (32 bytes)
		internal readonly static byte[] KEY = new byte[32];



		public static StudentMedicalCondition Get(int schoolId, int noteId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StudentMedicalCondition.StudentMedicalConditionGet", clEnum.cEnum.ActionType.view);

			// school_id is set before the provider fills the object, because the note salt depends
			// on it.
			StudentMedicalCondition objResult = new StudentMedicalCondition{ school_id = schoolId };
			((IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).StudentMedicalConditionPrep(noteId, objResult);

			// If no row is found, Id stays null or non-positive and the method returns null. For
			// example, an Id of 0 returns null.
			return (objResult.Id.GetValueOrDefault() > 0) ? objResult : null;
		}


		protected override int CreateObject(int loggedInUserId)
		{
			// school_id must be set, because it selects both the log entry's school and the
			// provider.
			cLogger.LogBLAction(school_id.Value, loggedInUserId, "StudentMedicalCondition.CreateObject", clEnum.cEnum.ActionType.update);

			NotLoadedFromDb();
			// The value the provider returns becomes the new Id, and CreateObject returns it.
			Id = ((IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(school_id.Value)).StudentMedicalConditionSave(loggedInUserId, this);
			return Id.Value;
		}


		protected override int UpdateObject(int loggedInUserId)
		{
			cLogger.LogBLAction(school_id.Value, loggedInUserId, "StudentMedicalCondition.UpdateObject", clEnum.cEnum.ActionType.update);

			NotLoadedFromDb();
			((IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(school_id.Value)).StudentMedicalConditionSave(loggedInUserId, this);
			// Unlike CreateObject, this returns 0 and leaves Id unchanged.
			return 0;
		}


		protected override int DeleteObject(int loggedInUserId)
		{
			cLogger.LogBLAction(school_id.Value, loggedInUserId, "StudentMedicalCondition.DeleteObject", clEnum.cEnum.ActionType.update);

			NotLoadedFromDb();
			((IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(school_id.Value)).StudentMedicalConditionDelete(loggedInUserId, this);
			// Returns 0 after the provider deletes the record. Id is not cleared.
			return 0;
		}
	}
}
