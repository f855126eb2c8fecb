/*
 * Internal contract for a compact person row (id, name variants, grad year, thumbnail file name),
 * visible only inside this assembly.
 */

namespace quateBex.nBusObjInterfaces.nUserManagement
{
    internal interface IUserSearch : IBaseObj
    {
        int UserId { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string NickName { get; set; }
        string MaidenName { get; set; }
        string GradYear { get; set; }        
        string ThumbFilename { get; set; }
    }
}
