/*
 * Holds one affinity member: first, last and member name, bio, sort order, and its category id and
 * name.
 */

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IAffinity : IBaseObj
    {
        int Id { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string MemberName { get; set; }
        int SortOrder { get; set; }
        string Bio { get; set; }
        int CategoryId { get; set; }
        string CategoryName { get; set; }
    }
}
