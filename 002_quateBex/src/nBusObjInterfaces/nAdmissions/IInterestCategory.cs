/*
 * Contract for an interest category: id, name, sort order and an active flag.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IInterestCategory : IBaseObj
    {

        int CategoryId { get; set; }
        string CategoryName { get; set; }
        int SortOrder { get; set; }
        bool Active { get; set; }

    }

}
