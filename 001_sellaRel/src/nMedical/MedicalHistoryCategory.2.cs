/*
 * Supplies the medical history categories as id and description entries. The loader logs a view,
 * gets the medical data provider for the given school and maps its category rows into a list.
 */
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using System.Collections.Generic;

namespace sellaRel.nMedical
{
	[System.Runtime.Serialization.DataContract]
	public class MedicalHistoryCategory : BaseObj
	{
		[DALColumn("id"), System.Runtime.Serialization.DataMember]
		public int? Id
			{ get; set; }


		[DALColumn("description"), System.Runtime.Serialization.DataMember]
		public string Description
			{ get; set; }



		public static List<MedicalHistoryCategory> MedicalHistoryCategoryList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalHistoryCategory.MedicalHistoryCategoryList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			// The result is whatever FillList builds from the provider's rows. Nothing is filtered
			// or sorted here.
			return cCBO.FillList<MedicalHistoryCategory>(data.MedicalHistoryCategoryList());
		}
	}
}
