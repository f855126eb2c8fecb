/*
 * Loads the screening options for a medical visit, each an id and a description. The static loader
 * logs a view, then maps the school's medical provider rows into a list.
 */
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System.Collections.Generic;

namespace sellaRel.nMedical
{
	[System.Runtime.Serialization.DataContract]
	public class MedicalVisitScreening : BaseObj
	{
		[System.Runtime.Serialization.DataMember, DALColumn("id")]
		public int? Id
			{ get; set; }


		[System.Runtime.Serialization.DataMember, DALColumn("description")]
		public string Description
			{ get; set; }



		public static List<MedicalVisitScreening> MedicalVisitScreeningList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalVisitScreening.MedicalVisitScreeningList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			// FillList maps the provider's rows to objects. Whatever it returns is handed back
			// unchanged.
			return cCBO.FillList<MedicalVisitScreening>(data.MedicalVisitScreeningList());
		}
	}
}
