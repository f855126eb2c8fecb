/*
 * Contract for a personnel type per offering type and role, with an in-use flag.
 */
namespace quateBex.nBusObjInterfaces.nGroups
{
  public interface IPersonnelTypes : IBaseObj
  {
	int OfferingType { get; set; }
	int Role { get; set; }
	string PersonnelDescription { get; set; }
	string Type { get; set; }
	bool InUse { get; set; }
  }
}
