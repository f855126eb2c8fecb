/*
 * Loads the list of allergies as id and description pairs that can be serialized as a
 * DataContract. MedicalAllergyList logs a view by the given user, then fills the list from the
 * school's medical data provider.
 */
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using System.Collections.Generic;

namespace sellaRel.nMedical
{
	[System.Runtime.Serialization.DataContract]
	public class MedicalAllergy : BaseObj
	{
		[DALColumn("id"), System.Runtime.Serialization.DataMember]
		public int? Id
			{ get; set; }


		[DALColumn("description"), System.Runtime.Serialization.DataMember]
		public string Description
			{ get; set; }



		public static List<MedicalAllergy> MedicalAllergyList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalAllergy.MedicalAllergyList", clEnum.cEnum.ActionType.view);

			// The provider is chosen by school id. If a school's provider does not implement
			// IDbDataProviderForMedical, this cast throws InvalidCastException.
			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalAllergy>(data.MedicalAllergyList());
		}
	}
}
