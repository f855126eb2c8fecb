/*
 * Lists the address types a school defines, each with an id, a name and a primary flag, read
 * through the school's data provider and mapped by cCBO.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nAuthorization;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace sellaRel.nUserManagement
{
    [DataContract(Namespace = "")]
    public class AddressType : BaseObj, IAddressType
    {
        #region <summary>Variables...</summary>

        string _address_type = null;
        bool _primary_ind = false;

        #endregion <summary>Variables...</summary>

        #region <summary>Public Props...</summary>

        [DataMember(Name = "TypeId")]
        public int address_type_id
        {
            // The id is stored in the base class's internal_id. An unset id reads as 0, not null.
            get { return internal_id ?? 0; }
            set { internal_id = value; }
        }

        [DataMember(Name = "Type"), DBNotExposed]
        public string address_type
        {
            get { return _address_type; }
            set { _address_type = value; }
        }
        
        /// <summary>
        /// Get/Set AddressType.primary_ind
        /// </summary>
        [DataMember(Name = "IsPrimary")]
        public bool primary_ind
        {
            get { return _primary_ind; }
            set { _primary_ind = value; }
        }

        #endregion <summary>Public Props...</summary>

        #region ctor...
        public AddressType()
        {
        }
        #endregion

        /// <summary>
        /// Logs a read for the caller, then maps every row from the provider's parameterless
        /// AddressTypeGet into a new list. Each call queries the provider again.
        /// </summary>
        public static List<AddressType> GetTypes(int schoolId, int loggedInUserId)
        {
            //misc...
            cLogger.LogBLAction(schoolId, loggedInUserId, "AddressTypeGet", cEnum.ActionType.Read);

            //data...
            return cCBO.FillList<AddressType>(DbProviderFactory.GetDbProvider(schoolId).AddressTypeGet());
        }
    }
}
