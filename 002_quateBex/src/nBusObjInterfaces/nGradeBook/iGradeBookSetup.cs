/*
 * Contract for a section's gradebook options for auto-save and the default current assignment.
 */
namespace quateBex.nBusObjInterfaces.nGradeBook
{
  public interface iGradeBookSetup : IBaseObj
  {
	int SectionId { get; set; }
	bool AutoSave { get; set; }
	bool DefaultCurrentAssign { get; set; }
  }
}
