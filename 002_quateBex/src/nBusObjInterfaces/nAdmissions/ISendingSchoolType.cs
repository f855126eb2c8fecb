/*
 * Lookup entry naming a kind of sending school, keyed by a nullable id.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface ISendingSchoolType : IBaseObj
	{
		int? SchoolTypeId { get; set; }
		string Name { get; set; }
	}
}
