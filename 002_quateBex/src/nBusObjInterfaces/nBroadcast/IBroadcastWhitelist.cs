/*
 * Holds a whitelist entry that ties a user, and optionally an Ec user with name and relationship,
 * to a destination address or number.
 */

namespace quateBex.nBusObjInterfaces.nBroadcast
{
    public interface IBroadcastWhitelist : IBaseObj
    {
        int? WhitelistId { get; set; }
        int UserId { get; set; }
        string UserName { get; set; }
        int? EcUserId { get; set; }
        string EcName { get; set; }
        string EcRelationship { get; set; }
        string ToName { get; set; }
        string ToAddressOrNumber { get; set; }
    }
}
