/*
 * Defines an award type for a group type, with a title, description and in-use flag.
 */
namespace quateBex.nBusObjInterfaces.nAward
{
  public interface IAwardType : IBaseObj
  {
    int AwardTypeId { get; set; }
    int GroupTypeId { get; set; }
    string Title { get; set; }
    string Description { get; set; }
    bool InUse { get; set; }
  }
}
