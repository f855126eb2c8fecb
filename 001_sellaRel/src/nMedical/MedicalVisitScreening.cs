/*
 * Lists a school's screening lookup entries: the school's database provider returns the rows, and
 * cCBO.FillList maps them by their DALColumn names onto Id and Description, with no filtering or
 * sorting here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using sellaRel.nTools;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nMedical
{
	/// <summary>
	/// Represents a screening as it would be found in the Medical Visits screen.
	/// </summary>
	[DataContract]
	public class MedicalVisitScreening
	{
		[DataMember, DALColumn("id")]
		public int? Id { get; set; }
		[DataMember, DALColumn("description")]
		public string Description { get; set; }

		public static List<MedicalVisitScreening> MedicalVisitScreeningList(int schoolId)
		{
			List<MedicalVisitScreening> list = cCBO.FillList<MedicalVisitScreening>(DbProviderFactory.GetDbProvider(schoolId).MedicalVisitScreeningList());
			return list;
		}

	    // Members that only MedicalVisitScreening.2.cs had (that copy stays out of the build).
		public static List<MedicalVisitScreening> MedicalVisitScreeningList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalVisitScreening.MedicalVisitScreeningList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalVisitScreening>(data.MedicalVisitScreeningList());
		}
	}
}
