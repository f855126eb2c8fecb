/*
 * Generic contract for loading one object of type t by id. Each call also takes the school, the
 * calling user, a permission type and the properties requested. One overload takes an int id and
 * the other takes an object id.
 */
using System.Collections.Generic;
using clEnum;

namespace quateBex.nBusObjInterfaces
{
    public interface IBaseFactory<t>
    {
        t getById(int SchoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties);

        t getById(int SchoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties);

    }

}
