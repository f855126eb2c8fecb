/*
 * Reads a user's addresses, or a single address, along with each address's type, and maps the
 * provider's data reader rows into AddressExtended objects through cCBO. When the caller's
 * permission is None, PublishedFieldsHelper supplies a FieldAccess for the viewer and the address
 * owner, and the provider's reader is wrapped in PublishedFieldsEnforcer before mapping. Create
 * and update both log the action under the object's school and then call the base class's
 * UpdateObject. A nested Factory lets generic code fetch one address by integer id through
 * AddressPlusTypeGet.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nAuthorization;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nUserManagement
{
    public class AddressExtended : Address
    {
        #region <summary>Variables...</summary>

        /// <summary>
        /// Address type name carried on each row of the address-plus-type query and serialized as
        /// address_type.
        /// </summary>
        private string _address_type = null;
        private bool _shared_ind = false;

        #endregion <summary>Variables...</summary>

        #region <summary>Public Props...</summary>

        [DataMember(Name = "address_type")]
        public string address_type
        {
            get { return _address_type; }
            set { _address_type = value; }
        }

        [DALColumn("shared"), WebApiNotExposed]
        public bool shared_ind
        {
            get { return _shared_ind; }
            set { _shared_ind = value; }
        }
        #endregion <summary>Public Props...</summary>

        #region ctor...
        public AddressExtended()
        {
        }
        #endregion

        #region <summary>Protected & Public Methods...</summary>

        /// <summary>
        /// Logs a Create action, then calls the base UpdateObject with a null property list and
        /// returns address_id. school_id must have a value, because school_id.Value throws
        /// InvalidOperationException when it is null.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(Convert.ToInt32(school_id.Value), loggedInUserId, "AddressExtended.Save",
                cEnum.ActionType.Create);

            base.UpdateObject(loggedInUserId, null);

            return address_id;
        }

        /// <summary>
        /// Logs an Update action, then calls the base UpdateObject with a null property list and
        /// returns address_id. The same school_id.Value rule applies here.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate = null)
        {
            cLogger.LogBLAction(Convert.ToInt32(school_id.Value), loggedInUserId, "AddressExtended.Update",
                cEnum.ActionType.Update);

            base.UpdateObject(loggedInUserId, null);

            return address_id;

        }

        /// <summary>
        /// Returns the user's addresses with their types. Both loggedInUserId and userId must be at
        /// least 1, or a cBLException is thrown; the read has already been logged by then.
        /// </summary>
        public static cList<AddressExtended> AddressPlusTypeGetByUser(int schoolId, int loggedInUserId, int userId,
            cEnum.eTypeOfPermission ePermission)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AddressPlusTypeGetByUser", cEnum.ActionType.Read);

            if (loggedInUserId < 1)
                throw new cBLException("Not Logged in.", ExceptionCode.ApplicationError);
            if (userId < 1)
                throw new cBLException("User ID must be greater than zero.", ExceptionCode.ApplicationError);

            IDataReader rdrDetails;
            cList<AddressExtended> atlData;

            // With permission None, the FieldAccess computed for this viewer and target user is
            // handed to the enforcer that wraps the provider's reader. Any other permission value
            // maps the provider's rows without a wrapper.
            if (ePermission == cEnum.eTypeOfPermission.None)
            {
                var publishedFieldsHelper = new PublishedFieldsHelper(schoolId);
                FieldAccess objpermissions = publishedFieldsHelper.GetPublishedFields(loggedInUserId, userId);

                IDataReader unEnforcedReader = DbProviderFactory.GetDbProvider(schoolId).AddressPlusTypeGetByUser(userId, loggedInUserId);
                IDataReader enforcedReader = new AddressExtended.PublishedFieldsEnforcer(unEnforcedReader, objpermissions);

                atlData = cCBO.FillList<AddressExtended>(enforcedReader);
            }
            else
            {
                rdrDetails = DbProviderFactory.GetDbProvider(schoolId).AddressPlusTypeGetByUser(userId, loggedInUserId);
                atlData = cCBO.FillList<AddressExtended>(rdrDetails);
            }

            // Only a row whose address_id equals the row just before it is dropped. So ids 5, 5, 7
            // yield 5, 7, while 5, 7, 5 keep all three. Starting at -1 keeps the first row unless
            // its id is -1.
            int iLast = -1;
            cList<AddressExtended> atlReturn = new cList<AddressExtended>();

            foreach (var item in atlData)
            {
                if (item.address_id == iLast)
                    continue;
                // Each kept row is given the caller's schoolId and userId, overwriting whatever
                // the mapping set.
                item.school_id = schoolId;
                item.user_id = userId;
                atlReturn.Add(item);
                iLast = item.address_id;
            }

            return atlReturn;
        }

        /// <summary>
        /// Loads one address with its type; an AddressID below 1 throws. For permission None the
        /// address is read twice: first without a wrapper, only to learn its owner's user_id for
        /// the FieldAccess lookup, and then again through PublishedFieldsEnforcer. Only the second
        /// read is returned.
        /// </summary>
        public static AddressExtended AddressPlusTypeGet(int schoolId, int loggedInUserId, int AddressID, cEnum.eTypeOfPermission ePermission)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AddressGet", cEnum.ActionType.Read);

            if (AddressID < 1)
                throw new cBLException("Address ID must be not null and greater than zero.", ExceptionCode.ApplicationError);

            IDataReader rdrDetails;
            if (ePermission == cEnum.eTypeOfPermission.None)
            {
                IDataReader unEnforcedReader = DbProviderFactory.GetDbProvider(schoolId).AddressPlusTypeGet(AddressID);
                AddressExtended address = cCBO.FillType<AddressExtended>(unEnforcedReader);

                // The FieldAccess lookup needs the owner, so an address whose user_id is below 1
                // is rejected here with a cBLException.
                if (address.user_id <1)
                    throw new cBLException("Address has no owner", ExceptionCode.ApplicationError);

                int nUserId = address.user_id;

                var publishedFieldsHelper = new PublishedFieldsHelper(schoolId);
                FieldAccess objpermissions = publishedFieldsHelper.GetPublishedFields(loggedInUserId, nUserId);

                IDataReader enforcedReader = new AddressExtended.PublishedFieldsEnforcer((IDataReader)DbProviderFactory.GetDbProvider(schoolId).AddressPlusTypeGet(AddressID), objpermissions);

                rdrDetails = enforcedReader;
            }
            else
            {
                rdrDetails = DbProviderFactory.GetDbProvider(schoolId).AddressPlusTypeGet(AddressID);
            }

            return cCBO.FillType<AddressExtended>(rdrDetails);
        }

        /// <summary>
        /// Summary:
        ///     Class for use with DAL.
        /// </summary>
        public class Factory : IBaseFactory<IBaseObj>
        {
            /// <summary>
            /// Adapts AddressPlusTypeGet to IBaseFactory by passing the school, caller, id and
            /// permission straight through. requestedProperties is not used.
            /// </summary>
            public IBaseObj getById(int SchoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                return AddressPlusTypeGet(SchoolId, loggedInUserId, objId, ePermission);
            }

            public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                throw new NotImplementedException();
            }
        }
        #endregion <summary>Protected Methods...</summary>
    }
}
