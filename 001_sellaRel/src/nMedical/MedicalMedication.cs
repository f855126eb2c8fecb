/*
 * Keeps the school's medication lookup list. A static method reads all entries, and the BaseObj
 * create, update and delete overrides send this object, as IMedicalMedication, to the database
 * provider for its school_id. Create and update share Save. Save turns a violation of the
 * description unique index into a cBLException carrying ERR_MEDICATION_DESCRIPTION_UNIQUE.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nMedical;
using sellaRel.nBlExceptions;
using clEnum.cEnum;
using clEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nMedical
{
	/// <summary>
	/// Represents Medical Medication.
	/// </summary>
	[DataContract]
	public class MedicalMedication : BaseObj, IMedicalMedication
	{
		[DataMember, DALColumn("id")]
		public int? Id { get; set; }
		[DataMember, DALColumn("active")]
		public bool Active { get; set; }
		[DataMember, DALColumn("description")]
		public string Description { get; set; }
		[DataMember, DALColumn("in_use")]
		public bool InUse { get; set; }

		public static List<MedicalMedication> MedicalMedicationList(int schoolId)
		{
			return cCBO.FillList<MedicalMedication>(DbProviderFactory.GetDbProvider(schoolId).MedicalMedicationList());
		}

		protected override int CreateObject(int loggedInUserId)
		{
			NotLoadedFromDb();

			// The id from Save is stored in Id before it is returned, so the caller gets the new
			// key both ways.
			Id = Save(loggedInUserId);
			
			return (int)Id;
		}

		protected override int UpdateObject(int loggedInUserId)
		{
			NotLoadedFromDb();

			Save(loggedInUserId);

			return 0;
		}

		private int Save(int loggedInUserId)
		{
			int id;

			try
			{
				id = DbProviderFactory.GetDbProvider((int)school_id).MedicalMedicationSave
				(
					loggedInUserId,
					(IMedicalMedication)this
				);
			}
			catch (Exception ex)
			{
				// The duplicate is detected by the index name appearing anywhere in the message,
				// ignoring case. Any other failure is rethrown with its original stack trace.
				if (ex.Message.IndexOf("UX_medication_description", StringComparison.OrdinalIgnoreCase) > -1)
				{
					throw new cBLException("ERR_MEDICATION_DESCRIPTION_UNIQUE", ExceptionCode.ValueAlreadyTakenByOtherObject);
				}
				else
				{
					throw;
				}
			}

			return id;
		}

		protected override int DeleteObject(int loggedInUserId)
		{
			NotLoadedFromDb();

			DbProviderFactory.GetDbProvider((int)school_id).MedicalMedicationDelete
			(
				loggedInUserId,
				(IMedicalMedication)this
			);

			return 0;
		}

	    // Members that only MedicalMedication.2.cs had (that copy stays out of the build).
		public static List<MedicalMedication> MedicalMedicationList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalMedication.MedicalMedicationList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalMedication>(data.MedicalMedicationList());
		}
	}
}
