/*
 * Reads, adds and removes "ignore" entries for external records, keyed by vendor, object type,
 * external id and integration type. Every static method sends its call through the database
 * provider that DbProviderFactory returns for the school and casts the enum keys to int first. The
 * instance properties only hold values, and the static methods neither read nor set them.
 */
using System;
using System.Data;
using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using System.Data.Odbc;
using System.Data.SqlClient;
using sellaRel.nBlInterfaces;
using sellaRel.nBlExceptions;
using sellaRel.nPerformanceMonitor;

namespace sellaRel.nVendor
{
    public class EntityIgnoreItem : BaseObj
    {
        public int ignore_id
        {
            get { return _ignore_id; }
            set { _ignore_id = value; }
        }
        public int vendor_instance_id
        {
            get { return _vendor_instance_id; }
            set { _vendor_instance_id = value; }
        }

        public cEnum.eType object_id
        {
            get { return _object_id; }
            set { _object_id = value; }
        }

        public string external_id
        {
            get { return _external_id; }
            set { _external_id = value; }
        }

        private int _ignore_id;
        private int _vendor_instance_id;
        private cEnum.eType _object_id;
        private string _external_id;


        /// <summary>
        /// Returns the first table of the provider's DataSet, or null when the provider returns
        /// null or a DataSet with no tables, so callers must check for null. The lookups in
        /// RepositoryItem return an empty DataTable in the same case.
        /// </summary>
        public static DataTable EntityIgnoreGet(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.eType objectType, string externalId, cEnum.IntgIntegrationType integrationType)
        {
            DataSet dset = DbProviderFactory.GetDbProvider(schoolId).entityIgnoreGet((int)vendorId, (int)objectType, externalId, integrationType);
            if (dset != null && dset.Tables.Count > 0)
            {
                return dset.Tables[0];
            }
            else //if no records found
            {
                return null;
            }
        }

        /// <summary>
        /// A null or empty externalId throws Invalid_Parameter before any database call, so this
        /// path never inserts an entry with a blank external id.
        /// </summary>
        public static void IgnoreUser(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.eType objectType, string externalId, cEnum.IntgIntegrationType integrationType)
        {
            if (String.IsNullOrEmpty(externalId))
            {
                throw new cBLException("externalId must not be null or empty.", ExceptionCode.Invalid_Parameter);
            }
            DbProviderFactory.GetDbProvider(schoolId).entityIgnoreInsert((int)vendorId, (int) objectType, externalId, integrationType);
        }

        /// <summary>
        /// Uses the same guard as IgnoreUser, so a blank externalId fails before the provider's
        /// delete runs.
        /// </summary>
        public static void UnIgnoreUser(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.eType objectType, string externalId, cEnum.IntgIntegrationType integrationType)
        {
            if (String.IsNullOrEmpty(externalId))
            {
                throw new cBLException("externalId must not be null or empty.", ExceptionCode.Invalid_Parameter);
            }
            DbProviderFactory.GetDbProvider(schoolId).entityIgnoreDelete((int)vendorId, (int)objectType, externalId, integrationType);
        }
    }
}
