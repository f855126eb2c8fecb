/*
 * Lets generic object-loading code fetch a news article by integer id through NewsItemGet.
 */
using System;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces;
using clEnum;
using clEnum.cEnum;

namespace sellaRel.nContent
{
	partial class NewsItem
	{
        public class Factory: IBaseFactory<IBaseObj>{
            public IBaseObj getById(int SchoolId, int loggedInUserId, int objId, eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // Permission and requested properties are ignored, leaving access to NewsItemGet's
                // security check.
                return NewsItem.NewsItemGet(SchoolId, loggedInUserId, objId);
            }

            public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                throw new NotSupportedException();
            }
        }
    }
}
