/*
 * Contract for an interest lookup entry. It holds a name, shown and active flags, a sort order and
 * the IInterestCategory it belongs to.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IInterest : IBaseObj
    {

        int InterestId { get; set; }
        string InterestName { get; set; }
        bool InterestShown { get; set; }
        int SortOrder { get; set; }
        bool Active { get; set; }
        IInterestCategory InterestCategory { get; set; }

    }

}
