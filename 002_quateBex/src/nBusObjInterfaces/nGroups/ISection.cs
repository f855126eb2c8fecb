/*
 * Contract for a section tied to an association and an offering, with parent and lead section Ids,
 * names, an owner, a description and an IDuration.
 */
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nSchoolInfo;

namespace quateBex.nBusObjInterfaces.nGroups
{
  public interface ISection
  {
	AssociationEnum Association { get; set; }
	int AssociationId { get; set; }
	int? Id { get; set; }
	int ParentSectionId { get; set; }
	int OfferingId { get; set; }
	int LeadSectionId { get; set; }
	string GroupName { get; set; }
	string Name { get; set; }
	IDuration Duration { get; set; }
	int Owner { get; set; }
	string SectionDescription { get; set; }
  }
}
