/*
 * Keeps the school's medical condition lookup list in the same shape as the medication list. A
 * static method reads all entries, and the BaseObj create, update and delete overrides pass this
 * object as IMedicalCondition to the provider chosen by school_id. Create and update both go
 * through Save, which maps a database error naming UX_medical_condition_description to
 * ERR_MEDICAL_CONDITION_DESCRIPTION_UNIQUE.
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
	/// Represents Medical Condition.
	/// </summary>
	[DataContract]
	public class MedicalCondition : BaseObj, IMedicalCondition
	{
		[DataMember, DALColumn("id")]
		public int? Id { get; set; }
		[DataMember, DALColumn("active")]
		public bool Active { get; set; }
		[DataMember, DALColumn("description")]
		public string Description { get; set; }
		[DataMember, DALColumn("in_use")]
		public bool InUse { get; set; }

		public static List<MedicalCondition> MedicalConditionList(int schoolId)
		{
			return cCBO.FillList<MedicalCondition>(DbProviderFactory.GetDbProvider(schoolId).MedicalConditionList());
		}

		protected override int CreateObject(int loggedInUserId)
		{
			NotLoadedFromDb();

			Id = Save(loggedInUserId);
			
			return (int)Id;
		}

		/// <summary>
		/// The id that Save returns is ignored and 0 is returned; Id keeps the value it already
		/// had.
		/// </summary>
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
				id = DbProviderFactory.GetDbProvider((int)school_id).MedicalConditionSave
				(
					loggedInUserId,
					(IMedicalCondition)this
				);
			}
			catch (Exception ex)
			{
				if (ex.Message.IndexOf("UX_medical_condition_description", StringComparison.OrdinalIgnoreCase) > -1)
				{
					throw new cBLException("ERR_MEDICAL_CONDITION_DESCRIPTION_UNIQUE", ExceptionCode.ValueAlreadyTakenByOtherObject);
				}
				else
				{
					// A bare throw keeps the provider's original exception and stack trace for
					// every non-duplicate error.
					throw;
				}
			}

			return id;
		}

		protected override int DeleteObject(int loggedInUserId)
		{
			NotLoadedFromDb();

			DbProviderFactory.GetDbProvider((int)school_id).MedicalConditionDelete
			(
				loggedInUserId,
				(IMedicalCondition)this
			);

			return 0;
		}

	    // Members that only MedicalCondition.2.cs had (that copy stays out of the build).
		public static List<MedicalCondition> MedicalConditionList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalCondition.MedicalConditionList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalCondition>(data.MedicalConditionList());
		}
	}
}
