/*
 * Builds a read-only list of one student's medical visits. Properties are mapped from provider
 * columns by DALColumn and serialized under their DataContract names. MedicalVisitList logs a view
 * and loads the rows through the school's medical provider. It then decrypts each row's notes with
 * MedicalVisit.KEY and a salt built from the school, the student and the "MedicalVisit.Notes"
 * label. Ciphertext arrives in NotesEncrypted from the "notes" column, and only NotesDecrypted is
 * serialized, as "Notes".
 */
using quateBex;
using clEnum;
using quateBex.nBusObjInterfaces;
using System.Runtime.Serialization;
using System.Collections.Generic;
using quateBex.nDalInterfaces;
using System;
using sellaRel.nTools;

namespace sellaRel.nMedical
{
	[DataContract]
	public class MedicalVisitSummary
	{
		private int _id;
		private DateTime _date;
		private TimeSpan _timeIn;
		private TimeSpan _timeOut;
		private string _type;
		private string _outcome;
		private string _notesDecrypted;
		private string _notesEncrypted;



		[DALColumn("id"), DataMember]
		public int Id
			{ get { return _id; } set { _id = value; } }


		[DALColumn("date"), DataMember]
		public DateTime Date
			{ get { return _date; } set { _date = value; } }


		[DALColumn("time_in"), DataMember]
		public TimeSpan TimeIn
			{ get { return _timeIn; } set { _timeIn = value; } }


		[DALColumn("time_out"), DataMember]
		public TimeSpan TimeOut
			{ get { return _timeOut; } set { _timeOut = value; } }


		[DALColumn("visit_type"), DataMember(Name="Type")]
		public string MedicalVisitType
		{
			get { return _type; }
			set
			{
				// A blank or whitespace-only visit type is stored as null. Any other value is
				// trimmed, so " Check " is stored as "Check".
				_type = !string.IsNullOrWhiteSpace(value) ? value.Trim() : null;
			}
		}


		[DALColumn("outcome"), DataMember(Name="Outcome")]
		public string MedicalVisitOutcome
		{
			get { return _outcome; }
			set
			{
				_outcome = !string.IsNullOrWhiteSpace(value) ? value.Trim() : null;
			}
		}


		/// <summary>
		/// This property has no DALColumn. MedicalVisitList sets it from NotesEncrypted after the
		/// rows are loaded.
		/// </summary>
		[DataMember(Name="Notes")]
		public string NotesDecrypted
			{ get { return _notesDecrypted; } set { _notesDecrypted = value; } }


		[DALColumn("notes")]
		public string NotesEncrypted
			{ get { return _notesEncrypted; } set { _notesEncrypted = value; } }



		public static List<MedicalVisitSummary> MedicalVisitList(int schoolId, int studentId, int loggedInUserId)
		{
			quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalVisitSummary.MedicalVisitList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			List<MedicalVisitSummary> result = cCBO.FillList<MedicalVisitSummary>(data.MedicalVisitList(studentId));

			// If FillList returns null, that null is returned and no decryption is attempted.
			if(result != null)
			{
				// decrypt pertinent data fields
				byte[] key = MedicalVisit.KEY;
				// The salt is built once per call, because every row belongs to the same school
				// and student.
				byte[] salt = nTools.MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "MedicalVisit.Notes");
				foreach(MedicalVisitSummary r in result)
				{
					// Null or empty ciphertext gives null notes, and the decryptor is not called.
					if(!string.IsNullOrEmpty(r.NotesEncrypted))
						r.NotesDecrypted = nTools.cEncryption.DecryptRJ256(r.NotesEncrypted, key, salt);
					else
						r.NotesDecrypted = null;
				}
			}

			return result;
		}
	}
}
