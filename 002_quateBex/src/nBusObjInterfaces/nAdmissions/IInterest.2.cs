using quateBex.nBusObjInterfaces;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  /// <summary>
  /// Interest
  /// </summary>
  public interface IInterest : IBaseObj
  {
    int InterestId { get; set; }
    string InterestName { get; set; }
    bool InterestShown { get; set; }
    /// <summary>
    /// Display order of the interest
    /// </summary>
    int SortOrder { get; set; }
    /// <summary>
    /// Displayed or not.
    /// </summary>
    bool Active { get; set; }
    /// <summary>
    /// Category the interest belongs to.
    /// </summary>
    IInterestCategory InterestCategory { get; set; }
  }
}
