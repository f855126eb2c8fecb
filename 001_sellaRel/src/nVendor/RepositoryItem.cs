/*
 * Keeps the link table between a school's own records and IDs in outside vendor systems, with one
 * link row per object type, internal ID, external ID and vendor. Reads go through the
 * RepositoryItemsGet overloads down to the vendor data provider and stamp each result with the
 * vendor and school it was queried with. Single-row create, update and delete first load the
 * Vendor to learn its API integration type, validate the keys, then call the provider.
 * RepositoryItemSaveAndDelete sends a whole list as one XML batch. FilterByIDs supplies a
 * predicate for matching already-loaded items by either ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Xml.Linq;
using System.Runtime.Serialization;

using quateBex;
using clEnum;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;

namespace sellaRel.nVendor
{
    /// <summary>
    /// One vendor link row; serialized with an empty data contract namespace, so its element names
    /// carry no namespace prefix.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class RepositoryItem : BaseObj
    {
        public const int UserIdForExternalSystem = 100045;
        private cEnum.eType _typeName;
        private bool _entityCreatedByWh;
        /// <summary>
        /// Not mapped by DALColumn or DataMember; RepositoryItemsGet sets it from the vendor
        /// argument after filling.
        /// </summary>
        private cEnum.IntgVendor _vendorId;       // vendor seach key
        /// <summary>
        /// Only ever read when the item is written into the bulk XML in
        /// RepositoryItemSaveAndDelete.
        /// </summary>
        private DateTime? _lastSyncDate;        // vendor search key

        public RepositoryItem() { }

        /// <summary>
        /// Builds a link that has not come from the database, writing the inherited backing fields
        /// directly rather than through the properties; objectId is the object type and is stored
        /// in _typeName.
        /// </summary>
        public RepositoryItem(
            int schoolId
            , cEnum.IntgVendor vendorId
            , cEnum.eType objectId
            , int internalId
            , string externalId
            , bool entityCreatedByWh)
        {
            this.NotLoadedFromDb();

            this._school_id = schoolId;
            this._vendorId = vendorId;
            this._entityCreatedByWh = entityCreatedByWh;

            this._typeName = objectId;
            this._internal_id = internalId;
            this.vendor_external_id = externalId;
        }

        /// <summary>
        /// Read from the object_id column but serialized as ObjectType; the enum's integer value is
        /// what gets validated and sent to the provider.
        /// </summary>
        [DALColumn("object_id")]
        [DataMember(Name = "ObjectType")]
        public cEnum.eType type_name
        {
            get { return _typeName; }
            set
            {
                _typeName = value;
            }
        }

        /// <summary>
        /// Hides the inherited internal_id with new only so it can carry the InternalId data member
        /// name; get and set go straight to the base property.
        /// </summary>
        [DataMember(Name = "InternalId")]
        public new int? internal_id
        {
            get
            {
                return base.internal_id;
            }
            set
            {
                base.internal_id = value;
            }
        }

        /// <summary>
        /// Wraps the inherited vendor_external_id so it serializes as ExternalId; both names read
        /// and write the same value.
        /// </summary>
        [DataMember(Name = "ExternalId")]
        public string external_id
        {
            get
            {
                return vendor_external_id;
            }
            set
            {
                vendor_external_id = value;
            }
        }

        public cEnum.IntgVendor vendor_id
        {
            get { return _vendorId; }
            set { _vendorId = value; }
        }

        [DataMember(Name = "LastSyncDate")]
        public DateTime? LastSyncDate
        {
            get { return _lastSyncDate; }
            set
            {
                _lastSyncDate = value;
            }
        }

        /// <summary>
        /// Shortcut that queries with loggedInUser 0 and includes links for disabled integrations.
        /// </summary>
        public static List<RepositoryItem> RepositoryItemsGet(
            int schoolID
            , cEnum.IntgVendor vendor_id
            , cEnum.IntgIntegrationType intgType
            , cEnum.eType object_id
            , int? internal_id
            , string external_id
            , string repository_xml)
        {
            return RepositoryItemsGet(schoolID, 0, vendor_id, intgType, object_id, internal_id, external_id, repository_xml);
        }

        /// <summary>
        /// Shortcut that includes links for disabled integrations.
        /// </summary>
        public static List<RepositoryItem> RepositoryItemsGet(
            int schoolID
            , int loggedInUser
            , cEnum.IntgVendor vendor_id
            , cEnum.IntgIntegrationType intgType
            , cEnum.eType object_id
            , int? internal_id
            , string external_id
            , string repository_xml)
        {
            return RepositoryItemsGet(schoolID, loggedInUser, vendor_id, intgType, object_id, internal_id, external_id, repository_xml, false);
        }

        /// <summary>
        /// Main lookup; every other overload ends here, and RepositoryCreate uses it to check for
        /// an existing link before inserting.
        /// </summary>
        public static List<RepositoryItem> RepositoryItemsGet(
            int schoolID
            , int loggedInUser
            , cEnum.IntgVendor vendor_id
            , cEnum.IntgIntegrationType intgType
            , cEnum.eType object_id
            , int? internal_id
            , string external_id
            , string repository_xml
            , bool enabledIntegrationsOnly)
        {
            // If we are selecting items from the repository, only those that are for currently enabled integrations, then set that filter.
            // otherwise set that value to -1 to select all repository items.
            int enabledIntgFilter = -1;
            if (enabledIntegrationsOnly)
                enabledIntgFilter = 1;

            // The per-school provider is cast to the vendor interface, so the school's provider
            // factory must return an object that implements IDbDataProviderForVendor.
            IDataReader dr = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolID))
                .repositoryGet((int)vendor_id, (int)object_id, internal_id, external_id, repository_xml, intgType, enabledIntgFilter);

            List<RepositoryItem> repoList = cCBO.FillList<RepositoryItem>(dr);
            // Each filled item is stamped with the vendor and school it was queried with, so the
            // instance methods can later call Vendor.VendorGet and GetDbProvider on
            // school_id.Value.
            foreach (RepositoryItem repo in repoList)
            {
                repo.vendor_id = vendor_id;
                repo.school_id = schoolID;
            }

            return repoList;
        }

        /// <summary>
        /// Finds all users from the given vendor repository that match the given externalIds.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="vendorId"></param>
        /// <param name="intgType"></param>
        /// <param name="externalIds_csv">List of student numbers wrapped in single quotes, seperated by commas.</param>
        /// <returns></returns>
        public static DataTable GetLinkedUsers(int schoolId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, string externalIds_csv)
        {
            // Returns the first table of the result set, or an empty DataTable when the provider
            // returns null or no tables, so callers never get null.
            DataSet ds = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId))
                .repositoryGetLinkedUsers(vendorId, externalIds_csv, intgType);

            if (ds != null && ds.Tables.Count > 0)
                return ds.Tables[0];

            return new DataTable();
        }

        /// <summary>
        /// Finds all users NOT IN the given vendor repository that have lastname that matches the given lastname (when lastname is not null and is 3 chars or more)
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="vendorId"></param>
        /// <param name="intgType"></param>
        /// <param name="lastName"></param>
        /// <returns></returns>
        public static DataTable GetUsersNotInRepository(int schoolId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, string lastName)
        {
            // Same shape as GetLinkedUsers: first table, or an empty DataTable instead of null.
            DataSet ds = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId))
                .repositoryGetUnlinkedUsers(vendorId, lastName, intgType);

            if (ds != null && ds.Tables.Count > 0)
                return ds.Tables[0];

            return new DataTable();
        }

        /// <summary>
        /// This was REQUESTED to be the normal repository add (since 90% of the time we will not need the database commits/sproc results of "RepositoryCreate"
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public int RepositoryCreate(int loggedInUserId)
        {
            // get the integration type from the database for this vendor
            Vendor vend = Vendor.VendorGet(school_id.Value, (int)vendor_id);

            // first check to see if the vendor external id already exists in the repository.
            // If not, then insert it. If it does, return the existing internal id.
            List<RepositoryItem> repoList =
                RepositoryItemsGet(school_id.Value, _vendorId, vend.integration_type_for_api, type_name, internal_id, external_id, null);

            // More than one match for the same keys throws. Exactly one match returns that row's
            // internal ID and inserts nothing, so creating a link that already exists behaves like
            // a read; for example, an item with internal ID 42 that is already linked returns 42.
            if (repoList != null && repoList.Count > 1)
            {
                throw new cBLException("Multiple repository matches found on insert.");
            }
            else if (repoList.Count == 1)
            {
                return repoList[0].internal_id.Value;
            }

            // No match, so the insert runs with the integration type taken from the loaded Vendor.
            return RepositoryCreate(loggedInUserId, vend.integration_type_for_api);
        }


        /// <summary>
        /// Checks every key before touching the database, then inserts and passes along whether the
        /// entity was created by Wh. The return value is the item's own internal ID, not anything
        /// read back from the insert.
        /// </summary>
        protected virtual int RepositoryCreate(int loggedInUserId, cEnum.IntgIntegrationType intgType)
        {
            //rigorously validate entity before inserting into database
            if ((int)vendor_id <= 0)
                throw new cBLException("Vendor ID must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            if ((int)type_name <= 0)
                throw new cBLException("Object Type must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            if (internal_id == null || internal_id <= 0)
                throw new cBLException("Internal ID must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            if (string.IsNullOrEmpty(external_id))
                throw new cBLException("External ID must not be empty.", nBlExceptions.ExceptionCode.InvalidArgument);

            ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(school_id.Value)).repositoryInsert(
                (int)vendor_id, (int)type_name, Convert.ToInt32(internal_id.Value), external_id, _entityCreatedByWh, intgType);
            // The same internal ID the caller supplied, which lets CreateObject report it the same
            // way as the duplicate path in RepositoryCreate.
            return internal_id.Value;
        }

        /// <summary>
        /// Loads the Vendor only to get integration_type_for_api, then defers to the overload that
        /// takes the type.
        /// </summary>
        public int RepositoryUpdate(int loggedInUserId)
        {
            Vendor vend = Vendor.VendorGet(school_id.Value, (int)vendor_id);

            return RepositoryUpdate(loggedInUserId, vend.integration_type_for_api);
        }

        /// <summary>
        /// Same validation as create; the update is sent with vendor, object type, internal ID,
        /// external ID and integration type, and the internal ID is returned.
        /// </summary>
        public int RepositoryUpdate(int loggedInUserId, cEnum.IntgIntegrationType intgType)
        {
            //rigorously validate entity before inserting into database
            if ((int)vendor_id <= 0)
                throw new cBLException("Vendor ID must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            if ((int)type_name <= 0)
                throw new cBLException("Object Type must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            if (internal_id == null || internal_id <= 0)
                throw new cBLException("Internal ID must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            if (string.IsNullOrEmpty(external_id))
                throw new cBLException("External ID must not be empty.", nBlExceptions.ExceptionCode.InvalidArgument);

            ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(school_id.Value)).repositoryUpdate((int)vendor_id,
                (int)type_name, Convert.ToInt32(internal_id.Value), external_id, intgType);
            return internal_id.Value;
        }

        /// <summary>
        /// Loads the Vendor for its API integration type, then defers to the overload that takes
        /// it.
        /// </summary>
        public int RepositoryDelete(int loggedInUserId)
        {
            Vendor vend = Vendor.VendorGet(school_id.Value, (int)vendor_id);

            return RepositoryDelete(loggedInUserId, vend.integration_type_for_api);
        }

        /// <summary>
        /// Deletes a single row from the vendor repository
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="intgType"></param>
        /// <returns></returns>
        public int RepositoryDelete(int loggedInUserId, cEnum.IntgIntegrationType intgType)
        {
            //rigorously validate entity before inserting into database
            if ((int)vendor_id <= 0)
                throw new cBLException("Vendor ID must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            if ((int)type_name <= 0)
                throw new cBLException("Object Type must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            // Unlike create and update, external_id is not checked, so a link can be deleted by
            // vendor, type and internal ID alone; whatever external_id holds is still passed to
            // the provider.
            if (internal_id == null || internal_id <= 0)
                throw new cBLException("Internal ID must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);

            ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(school_id.Value)).repositoryDelete((int)vendor_id,
                (int)type_name, internal_id.Value, external_id, intgType);

            return internal_id.Value;
        }

        /// <summary>
        /// The BaseObj save and delete hooks route to the overloads that load the Vendor first, so
        /// these paths always make an extra vendor lookup.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            return RepositoryCreate(loggedInUserId);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return RepositoryUpdate(loggedInUserId);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            return RepositoryDelete(loggedInUserId);
        }
    

        /// <summary>
        /// (Static mirror of the instance-method that deletes a single row.)
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="vendorId"></param>
        /// <param name="intgType"></param>
        /// <param name="objType"></param>
        /// <param name="internal_id"></param>
        public static void DeleteObject(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objType, int internal_id)
        {
            //rigorously validate entity before inserting into database
            if (schoolId <= 0)
                throw new cBLException("School ID must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            // Because there is no instance state here, the school ID is checked too, and null is
            // passed as the external ID, so only vendor, type and internal ID identify the row.
            if ((int)vendorId <= 0)
                throw new cBLException("Vendor ID must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            if ((int)objType <= 0)
                throw new cBLException("Object Type must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);
            if (internal_id <= 0)
                throw new cBLException("Internal ID must be greater than zero.", nBlExceptions.ExceptionCode.InvalidArgument);

            ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).repositoryDelete((int)vendorId,
                (int)objType, internal_id, null, intgType);
        }

        /// <summary>
        /// Deletes one or many rows from the vendor repositories, then performs a bulk insert of records from a list.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="repoList"></param>
        /// <param name="vendorId"></param>
        /// <param name="intgType"></param>
        /// <returns></returns>
        public static int RepositoryItemSaveAndDelete(int schoolId, int loggedInUserId, List<RepositoryItem> repoList, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType)
        {
            // If there aren't any items in the incoming list, return the value to tell the calling method that that's not an error
            if (repoList.Count <= 0)
                return 0;

            // Builds one document for the whole list, for example <Repos><Repo object_id="3"
            // internal_id="42" external_id="A7" last_sync_date="" /></Repos>, and sends it to the
            // provider in a single call together with vendorId and intgType.
            XElement xml = new XElement("Repos");
            foreach (RepositoryItem repo in repoList)
            {
                XElement xRepo = new XElement("Repo");
                // The enum is written as its integer in the invariant culture, so the number text
                // does not depend on the server's culture.
                xRepo.SetAttributeValue("object_id", ((int)repo.type_name).ToString(CultureInfo.InvariantCulture));
                // internal_id is nullable, and ToString on an empty value gives an empty string
                // rather than throwing.
                xRepo.SetAttributeValue("internal_id", repo.internal_id.ToString());
                xRepo.SetAttributeValue("external_id", repo.external_id);
                // A missing sync date becomes an empty attribute. Otherwise the date uses the
                // invariant general format, so its text is the same under every server culture.
                xRepo.SetAttributeValue("last_sync_date", repo.LastSyncDate == null ? "" : repo.LastSyncDate.Value.ToString(CultureInfo.InvariantCulture));

                xml.Add(xRepo);
            }

            ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).RepositoryItemsSaveAndDelete(loggedInUserId, xml.ToString(), vendorId, intgType);
            // 1 means a batch was sent; an empty list returns 0 before any database call.
            return 1;
        }

        /// <summary>
        /// Holds an optional internal ID and an optional external ID and exposes a Predicate for
        /// filtering already-loaded RepositoryItem lists, for example with FindAll.
        /// </summary>
        public class FilterByIDs
        {
            int? _internalId;
            string _external_id;

            /// <summary>
            /// Public delegate field that both constructors point at _MatchCorrectly, so it can be
            /// passed wherever a Predicate&lt;RepositoryItem&gt; is expected.
            /// </summary>
            public Predicate<RepositoryItem> MatchCorrectly;

            /// <summary>
            /// Leaves both IDs unset, and with no ID supplied the predicate never matches.
            /// </summary>
            public FilterByIDs()
            {
                MatchCorrectly = _MatchCorrectly;
            }

            public FilterByIDs(int? internalId, string externalId)
            {
                MatchCorrectly = _MatchCorrectly;

                _internalId = internalId;
                _external_id = externalId;
            }

            /// <summary>
            /// Each ID that is given must match, and at least one must be given. With internal 42
            /// and no external ID, any item with internal_id 42 matches. With both 42 and "A7",
            /// both must match. With neither, nothing matches. External IDs are compared with
            /// string.Equals, so case matters.
            /// </summary>
            private bool _MatchCorrectly(RepositoryItem item)
            {
                // must have an entry in one of the two columns, and if there is a matching entry
                // in a column the entry in that column must also match
                if ((!_internalId.HasValue || _internalId.Value == item.internal_id.Value) && (string.IsNullOrEmpty(_external_id) || _external_id.Equals(item.external_id)) && ((_internalId.HasValue || !String.IsNullOrEmpty(_external_id))))
                {
                    return true;
                }

                return false;
            }
        }
    }
}
