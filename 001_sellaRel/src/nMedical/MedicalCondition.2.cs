/*
 * Loads the list of medical conditions, each an id and a description. MedicalConditionList records
 * a view action for the user and school, then maps every row from the school's medical provider
 * into the list.
 */
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using System.Collections.Generic;

namespace sellaRel.nMedical
{
	[System.Runtime.Serialization.DataContract]
	public class MedicalCondition : BaseObj
	{
		[System.Runtime.Serialization.DataMember, DALColumn("id")]
		public int? Id
			{ get; set; }


		[System.Runtime.Serialization.DataMember, DALColumn("description")]
		public string Description
			{ get; set; }



		public static List<MedicalCondition> MedicalConditionList(int schoolId, int loggedInUserId)
		{
			// The log call runs first, so the view is recorded even when the query below fails.
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalCondition.MedicalConditionList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalCondition>(data.MedicalConditionList());
		}
	}
}
