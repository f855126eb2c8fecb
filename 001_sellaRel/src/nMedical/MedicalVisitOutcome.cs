/*
 * Keeps the school's visit outcome lookup list. A static method reads all entries, and the BaseObj
 * create, update and delete overrides pass this object as IMedicalVisitOutcome to the provider for
 * school_id. Create and update share Save, so both report a description already taken by another
 * outcome with ERR_MEDICAL_VISIT_OUTCOME_DESCRIPTION_UNIQUE.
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
	/// Represents Medical Visit Outcome.
	/// </summary>
	[DataContract]
	public class MedicalVisitOutcome : BaseObj, IMedicalVisitOutcome
	{
		[DataMember, DALColumn("id")]
		public int? Id { get; set; }
		[DataMember, DALColumn("active")]
		public bool Active { get; set; }
		[DataMember, DALColumn("description")]
		public string Description { get; set; }
		[DataMember, DALColumn("in_use")]
		public bool InUse { get; set; }

		public static List<MedicalVisitOutcome> MedicalVisitOutcomeList(int schoolId)
		{
			return cCBO.FillList<MedicalVisitOutcome>(DbProviderFactory.GetDbProvider(schoolId).MedicalVisitOutcomeList());
		}

		protected override int CreateObject(int loggedInUserId)
		{
			NotLoadedFromDb();

			// Create returns the new id and also leaves it in Id, so later calls on this object
			// carry it.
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
				id = DbProviderFactory.GetDbProvider((int)school_id).MedicalVisitOutcomeSave
				(
					loggedInUserId,
					(IMedicalVisitOutcome)this
				);
			}
			catch (Exception ex)
			{
				// For example, a database error whose message mentions
				// ux_medical_visit_outcome_description, in any letter case, becomes the business
				// error, while a connection failure passes through unchanged.
				if (ex.Message.IndexOf("UX_medical_visit_outcome_description", StringComparison.OrdinalIgnoreCase) > -1)
				{
					throw new cBLException("ERR_MEDICAL_VISIT_OUTCOME_DESCRIPTION_UNIQUE", ExceptionCode.ValueAlreadyTakenByOtherObject);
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

			DbProviderFactory.GetDbProvider((int)school_id).MedicalVisitOutcomeDelete
			(
				loggedInUserId,
				(IMedicalVisitOutcome)this
			);

			return 0;
		}

	    // Members that only MedicalVisitOutcome.2.cs had (that copy stays out of the build).
		public static List<MedicalVisitOutcome> MedicalVisitOutcomeList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalVisitOutcome.MedicalVisitOutcomeList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalVisitOutcome>(data.MedicalVisitOutcomeList());
		}
	}
}
