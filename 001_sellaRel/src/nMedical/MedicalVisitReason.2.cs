/*
 * Loads the reasons for a medical visit as id and description pairs. MedicalVisitReasonList logs
 * the view, then reads every row from the school's medical data provider into a list.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System.Collections.Generic;
using clEnum;

namespace sellaRel.nMedical
{
	[System.Runtime.Serialization.DataContract]
	public class MedicalVisitReason : BaseObj
	{
		[System.Runtime.Serialization.DataMember, DALColumn("id")]
		public int? Id
			{ get; set; }


		[System.Runtime.Serialization.DataMember, DALColumn("description")]
		public string Description
			{ get; set; }



		/// <summary>
		/// loggedInUserId is used only for the log entry. The query itself depends on the school
		/// alone.
		/// </summary>
		public static List<MedicalVisitReason> MedicalVisitReasonList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalVisitReason.MedicalVisitReasonList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalVisitReason>(data.MedicalVisitReasonList());
		}
	}
}
