/*
 * Maps business object types to the factories that load them, and loads objects by id through
 * those factories. The static constructor registers five types before any member runs, and
 * addFactoryElement can register more. getObject finds the factory for T, asks it for the object
 * and casts the result back to T.
 */
using System;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces;
using sellaRel.nDocuments;
using sellaRel.nUserManagement;
using sellaRel.nContent;
using sellaRel.nAthletics;
using clEnum;

namespace sellaRel {
    //Factory class which gets populated with the real factories
    //e.g.  add(typeof(User), new User.Factory());
    public static class ObjectFactory {


        /// <summary>
        /// Keyed by exact type, so a subclass is found only if it is registered itself.
        /// </summary>
        private static readonly Dictionary<Type, IBaseFactory<IBaseObj>> _map = new Dictionary<Type, IBaseFactory<IBaseObj>>();

        static ObjectFactory() {
            // guarantee that the ObjectFactory has been populated
            _map.Add(typeof(User), new User.Factory());
            _map.Add(typeof(UserExtended), new UserExtended.Factory());
            _map.Add(typeof(NewsItem), new NewsItem.Factory());
            _map.Add(typeof(AthleticSchedule), new AthleticSchedule.Factory());
            _map.Add(typeof(AthleticTeam), new AthleticTeam.Factory());
        }


        public static T getObject<T>(int schoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties) where T : class, IBaseObj  {
            IBaseFactory<IBaseObj> factory = getFactory<T>();
            // The as cast yields null when the factory returns an object that is not a T.
            return factory.getById(schoolId, loggedInUserId, objId,ePermission, requestedProperties) as T;
        }



        public static T getObject<T>(int schoolId, int loggedInUserId, Object objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties) where T : class, IBaseObj {
            IBaseFactory<IBaseObj> factory = getFactory<T>();
            return factory.getById(schoolId, loggedInUserId, objId,ePermission, requestedProperties) as T;
        }

        /// <summary>
        /// Throws OBJECT_MAP_NOT_FOUND instead of returning null when T has no entry.
        /// </summary>
        private static IBaseFactory<IBaseObj> getFactory<T>() where T : IBaseObj {
            if (_map.ContainsKey(typeof(T))) {
                return _map[typeof(T)];
            } else {
                throw new nBlExceptions.cBLException("No Factory found for: " + typeof(T).Name, nBlExceptions.ExceptionCode.OBJECT_MAP_NOT_FOUND);
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a type that is already mapped, including the
        /// five added by the static constructor.
        /// </summary>
        public static void addFactoryElement(Type actualType, IBaseFactory<IBaseObj> factory) {
            _map.Add(actualType, factory);
        }
    }
}
