/*
 * Finds, by requested type, the factory object that builds business objects by ID for a given
 * school, user and permission. A static constructor registers the known factories before first
 * use, and getObject looks up the factory for T and casts what it returns back to T.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Hosting;
using quateBex;
using quateBex.nBusObjInterfaces;
using sellaRel.nAthletics;
using sellaRel.nBlExceptions;
using sellaRel.nContent;
using sellaRel.nPayment;
using sellaRel.nUserManagement;
using clEnum;


namespace sellaRel
{
    public static class ObjectFactory
    {
        /// <summary>
        /// Keyed by the exact requested type, so a lookup for a subclass does not fall back to a
        /// factory registered for its base type.
        /// </summary>
        private static readonly Dictionary<Type, IBaseFactory<IBaseObj>> _map = new Dictionary<Type, IBaseFactory<IBaseObj>>();

        /// <summary>
        /// Runs once before the first use of ObjectFactory, so these five types can always be
        /// requested.
        /// </summary>
        static ObjectFactory()
        {
            addFactoryElement(typeof(User), new sellaRel.nUserManagement.User.Factory());
            addFactoryElement(typeof(UserExtended), new sellaRel.nUserManagement.UserExtended.Factory());
            addFactoryElement(typeof(NewsItem), new NewsItem.Factory());
            addFactoryElement(typeof(AthleticSchedule), new AthleticSchedule.Factory());
            addFactoryElement(typeof(AthleticTeam), new AthleticTeam.Factory());
        }
        #region retrieval

        /// <summary>
        /// The result is cast with as, so a factory that returns an object of another type yields
        /// null rather than an exception.
        /// </summary>
        public static T getObject<T>(int schoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission,
            List<string> requestedProperties) where T : class,IBaseObj
        {
            IBaseFactory<IBaseObj> factory = getFactory<T>();
            return factory.getById(schoolId, loggedInUserId, objId, ePermission, requestedProperties) as T;
        }

        public static T getObject<T>(int schoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission,
            List<string> requestedProperties) where T : class,IBaseObj
        {
            IBaseFactory<IBaseObj> factory = getFactory<T>();
            return factory.getById(schoolId, loggedInUserId, objId, ePermission, requestedProperties) as T;
        }

        private static IBaseFactory<IBaseObj> getFactory<T>() where T : IBaseObj
        {
            if (_map.ContainsKey(typeof (T)))
            {
                return _map[typeof(T)];
            }
            // Asking for a type with no registered factory fails with
            // FilteredDataSetObjectNotFound.
            throw new cBLException("No Factory found for: " + typeof (T).Name, ExceptionCode.FilteredDataSetObjectNotFound);

        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the type is already registered, including the
        /// five added by the static constructor.
        /// </summary>
        public static void addFactoryElement(Type actualType, IBaseFactory<IBaseObj> factory)
        {
            _map.Add(actualType, factory);
        }

        #endregion
    }
}
