/*
 * Extends a group section with a sport level id and accolades text.
 */
namespace quateBex.nBusObjInterfaces.nAthletics
{
  public interface IAthleticTeam : quateBex.nBusObjInterfaces.nGroups.ISection 
  {
    int SportLevelId { get; set; }
    string Accolades { get; set; }
  }
}
