/*
 * Loads one object by int or object id for a school and user, given a permission type and the
 * property names requested.
 */
using System.Collections.Generic;
namespace quateBex.nBusObjInterfaces
{
  public interface IBaseFactory<t>
  {
    t getById(int SchoolId, int loggedInUserId, int objId, clEnum.cEnum.eTypeOfPermission ePermission, List<string> requestedProperties);
    t getById(int SchoolId, int loggedInUserId, object objId, clEnum.cEnum.eTypeOfPermission ePermission, List<string> requestedProperties);
  }
}
