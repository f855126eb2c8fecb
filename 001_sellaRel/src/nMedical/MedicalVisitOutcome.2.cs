/*
 * Loads the possible outcomes of a medical visit as id and description entries. The loader logs a
 * view for the user and school, then fills the list from the medical provider.
 */
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using System.Collections.Generic;

namespace sellaRel.nMedical
{
	[System.Runtime.Serialization.DataContract]
	public class MedicalVisitOutcome : BaseObj
	{
		[DALColumn("id"), System.Runtime.Serialization.DataMember]
		public int? Id
			{ get; set; }


		[System.Runtime.Serialization.DataMember, DALColumn("description")]
		public string Description
			{ get; set; }



		public static List<MedicalVisitOutcome> MedicalVisitOutcomeList(int schoolId, int loggedInUserId)
		{
			// Logging comes before the provider lookup, so a failed lookup still leaves a view
			// entry.
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalVisitOutcome.MedicalVisitOutcomeList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalVisitOutcome>(data.MedicalVisitOutcomeList());
		}
	}
}
