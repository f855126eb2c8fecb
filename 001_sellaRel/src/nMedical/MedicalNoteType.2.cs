/*
 * Loads the medical note types as id and description pairs. MedicalNoteTypeList logs a view, then
 * fills a list from the school's medical data provider.
 */
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using System.Collections.Generic;

namespace sellaRel.nMedical
{
	[System.Runtime.Serialization.DataContract]
	public class MedicalNoteType : BaseObj
	{
		[System.Runtime.Serialization.DataMember, DALColumn("id")]
		public int? Id
			{ get; set; }


		[System.Runtime.Serialization.DataMember, DALColumn("description")]
		public string Description
			{ get; set; }



		public static List<MedicalNoteType> MedicalNoteTypeList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalNoteType.MedicalNoteTypeList", clEnum.cEnum.ActionType.view);

			// The cast to IDbDataProviderForMedical throws InvalidCastException if the school's
			// provider does not implement that interface.
			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalNoteType>(data.MedicalNoteTypeList());
		}
	}
}
