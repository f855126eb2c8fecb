/*
 * Keeps the school's visit reason lookup list. Unlike the other lookups, each reason also carries
 * a MedicalVisitType, and that type is part of the object passed to the provider as
 * IMedicalVisitReason. The static list method reads every entry for a school, and the BaseObj
 * create, update and delete overrides send this object to the provider for its school_id. Save,
 * shared by create and update, turns an error naming UX_medical_visit_reason_description into
 * ERR_MEDICAL_VISIT_REASON_DESCRIPTION_UNIQUE with ExceptionCode.ValueAlreadyTakenByOtherObject.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nMedical;
using sellaRel.nBlExceptions;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nMedical
{
	/// <summary>
	/// Represents Medical Visit Reason.
	/// </summary>
	[DataContract]
	public class MedicalVisitReason : BaseObj, IMedicalVisitReason
	{
		[DataMember, DALColumn("id")]
		public int? Id { get; set; }
		[DataMember, DALColumn("active")]
		public bool Active { get; set; }
		[DataMember, DALColumn("description")]
		public string Description { get; set; }
		[DataMember, DALColumn("medical_visit_type_id")]
		public MedicalVisitType MedicalVisitTypeId { get; set; }
		[DataMember, DALColumn("in_use")]
		public bool InUse { get; set; }

		public static List<MedicalVisitReason> MedicalVisitReasonList(int schoolId)
		{
			return cCBO.FillList<MedicalVisitReason>(DbProviderFactory.GetDbProvider(schoolId).MedicalVisitReasonList());
		}

		protected override int CreateObject(int loggedInUserId)
		{
			// NotLoadedFromDb is called first in every create, update and delete path of this
			// class, before the provider is reached.
			NotLoadedFromDb();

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
				id = DbProviderFactory.GetDbProvider((int)school_id).MedicalVisitReasonSave
				(
					loggedInUserId,
					(IMedicalVisitReason)this
				);
			}
			catch (Exception ex)
			{
				if (ex.Message.IndexOf("UX_medical_visit_reason_description", StringComparison.OrdinalIgnoreCase) > -1)
				{
					throw new cBLException("ERR_MEDICAL_VISIT_REASON_DESCRIPTION_UNIQUE", ExceptionCode.ValueAlreadyTakenByOtherObject);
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

			// Delete returns 0 whatever the provider returns, so a failure shows up only as an
			// exception.
			DbProviderFactory.GetDbProvider((int)school_id).MedicalVisitReasonDelete
			(
				loggedInUserId,
				(IMedicalVisitReason)this
			);

			return 0;
		}

	    // Members that only MedicalVisitReason.2.cs had (that copy stays out of the build).
		public static List<MedicalVisitReason> MedicalVisitReasonList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalVisitReason.MedicalVisitReasonList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalVisitReason>(data.MedicalVisitReasonList());
		}
	}
}
