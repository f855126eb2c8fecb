/*
 * Keeps a mapping between internal ids and vendor external ids for each school, vendor, object
 * type and integration type. The static reads fill RepositoryItem lists or DataTables through the
 * school's database provider and stamp the vendor and school on each filled item. BaseObj's
 * CreateObject, UpdateObject and DeleteObject route to the instance create, update and delete
 * methods. Each of those first loads the Vendor to get integration_type_for_api, then validates
 * the item and writes it. Create looks for an existing mapping before inserting.
 * RepositoryItemSaveAndDelete packs a whole list into one XML document and sends it in a single
 * provider call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Globalization;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nVendor
{
    [DataContract(Namespace = "")]
    [Serializable]
    public class RepositoryItem : BaseObj
    {
        public const int UserIdForExternalSystem = 100045;

        private cEnum.eType _typeName;
        /// <summary>
        /// Passed to repositoryInsert on create; the six-argument constructor is the only code here
        /// that sets it, so items built any other way carry false.
        /// </summary>
        private bool _entityCreatedByWh;
        private cEnum.IntgVendor _vendorId;
        /// <summary>
        /// Serialized as LastSyncDate and written as last_sync_date in the batch XML built by
        /// RepositoryItemSaveAndDelete.
        /// </summary>
        private DateTime? _lastSyncDate;

        public RepositoryItem() { }

        /// <summary>
        /// we'll use this when a new item is created. since we have no way of knowing which are new or old, we have to check this use this class on updates if it's not there
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="vendorId"></param>
        /// <param name="objectId"></param>
        /// <param name="internalId"></param>
        /// <param name="externalId"></param>
        /// <param name="entityCreatedByWh"></param>
        public RepositoryItem(int schoolId, cEnum.IntgVendor vendorId, cEnum.eType objectId, int internalId, string externalId, bool entityCreatedByWh)
        {
            this.NotLoadedFromDb();

            this._school_id = schoolId;
            this._vendorId = vendorId;
            this._entityCreatedByWh = entityCreatedByWh;

            this._typeName = objectId;
            this._internal_id = internalId;
            // Goes through the inherited vendor_external_id, which the external_id property also
            // wraps, so both names read and write the same value.
            this.vendor_external_id = externalId;
        }

        /// <summary>
        /// Mapped to column object_id and serialized as ObjectType; the create, update and delete
        /// paths reject values at or below zero.
        /// </summary>
        [DALColumn("object_id")]
        [DataMember(Name = "ObjectType")]
        public cEnum.eType type_name
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        /// <summary>
        /// Hides the base member only to add the InternalId DataMember name; the value is still
        /// stored in the base class.
        /// </summary>
        [DataMember(Name = "InternalId")]
        public new int? internal_id
        {
            get { return base.internal_id; }
            set { base.internal_id = value; }
        }

        [DataMember(Name = "ExternalId")]
        public string external_id
        {
            get { return this.vendor_external_id; }
            set { this.vendor_external_id = value; }
        }

        /// <summary>
        /// Carries no DataMember, so it is not serialized; RepositoryItemsGet sets it on each
        /// filled item, and the Vendor lookups in the instance methods depend on it being set.
        /// </summary>
        public cEnum.IntgVendor vendor_id
        {
            get { return this._vendorId; }
            set { this._vendorId = value; }
        }

        [DataMember(Name = "LastSyncDate")]
        public DateTime? LastSyncDate 
        {
            get { return _lastSyncDate; }
            set { _lastSyncDate = value; }
        }

        /// <summary>
        /// Builds a predicate that matches by internal id, by external id, or by both. Example:
        /// FilterByIDs(5, null) matches any item whose internal_id is 5, and FilterByIDs(null,
        /// "A7") matches an external_id equal to "A7" with case-sensitive Equals. A filter with
        /// neither value set matches no item, because of the third clause. The parameterless
        /// constructor creates exactly that filter.
        /// </summary>
        public class FilterByIDs
        {
            private int? _internalId;
            private string _external_id;
            public Predicate<RepositoryItem> MatchCorrectly;

            public FilterByIDs()
            {
                this.MatchCorrectly = _MatchCorrectly;
            }
            public FilterByIDs(int? internalId, string externalId)
            {
                this.MatchCorrectly = _MatchCorrectly;
                this._internalId = internalId;
                this._external_id = externalId;
            }
            /// <summary>
            /// When an internal id is set, item.internal_id.Value is read, so every item tested
            /// that way must have internal_id set or InvalidOperationException is thrown.
            /// </summary>
            private bool _MatchCorrectly(RepositoryItem item)
            {
                return (
                    ( (!this._internalId.HasValue) || this._internalId.Value == item.internal_id.Value )
                    &&
                    ( String.IsNullOrEmpty(this._external_id) || this._external_id.Equals(item.external_id) )
                    &&
                    ( _internalId.HasValue ||  !String.IsNullOrEmpty(this._external_id) )
                    );
            }
        }
        
        /// <summary>
        /// Passes loggedInUser 0 and enabledIntegrationsOnly false to the full overload.
        /// </summary>
        public static List<RepositoryItem> RepositoryItemsGet(int schoolID, cEnum.IntgVendor vendor_id, cEnum.IntgIntegrationType intgType, cEnum.eType object_id, int? internal_id, string external_id, string repository_xml)
        {
            return RepositoryItemsGet(schoolID, 0, vendor_id, intgType, object_id, internal_id, external_id, repository_xml, false);
        }

        public static List<RepositoryItem> RepositoryItemsGet(int schoolID, int loggedInUser, cEnum.IntgVendor vendor_id, cEnum.IntgIntegrationType intgType, cEnum.eType object_id, int? internal_id, string external_id, string repository_xml)
        {
            return RepositoryItemsGet(schoolID, loggedInUser, vendor_id, intgType, object_id, internal_id, external_id, repository_xml, false); 
        }


        /// <summary>
        /// Logs a read and then queries the provider; internal_id, external_id and repository_xml
        /// are passed through unchanged as filters. The filled items come back with vendor_id and
        /// school_id stamped from the arguments.
        /// </summary>
        public static List<RepositoryItem> RepositoryItemsGet(int schoolID, int loggedInUser, cEnum.IntgVendor vendor_id, cEnum.IntgIntegrationType intgType, cEnum.eType object_id, int? internal_id, string external_id, string repository_xml, bool enabledIntegrationsOnly)
        {
            cLogger.LogBLAction(schoolID, loggedInUser, "RepositoryItemsGet", cEnum.ActionType.READ);

            // The provider receives 1 when only enabled integrations are wanted and -1 otherwise;
            // 0 is never sent.
            int checkEnabledIntegrations = -1; //disable by default
            if (enabledIntegrationsOnly)
            {
                checkEnabledIntegrations = 1;
            }

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolID).repositoryGet((int)vendor_id, (int)object_id, internal_id, external_id, repository_xml, intgType, checkEnabledIntegrations);
            List<RepositoryItem> retList = cCBO.FillList<RepositoryItem>(reader);
            // Stamps vendor and school on every item so later instance calls such as
            // RepositoryUpdate can run Vendor.VendorGet and reach the right provider.
            foreach (RepositoryItem ri in retList)
            {
                ri.vendor_id = vendor_id;
                ri.school_id = schoolID;
            }
            return retList;
        }

        /// <summary>
        /// Returns an empty DataTable rather than null when nothing comes back, so callers can walk
        /// Rows directly; all external ids travel to the provider as one CSV string.
        /// </summary>
        public static DataTable GetLinkedUsers(int schoolId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, string externalIds_csv)
        {
            cLogger.LogBLAction(schoolId, 0, "GetLinkedUsers", cEnum.ActionType.READ);

            DataSet dset = DbProviderFactory.GetDbProvider(schoolId).repositoryGetLinkedUsers(schoolId, vendorId, externalIds_csv, intgType);
            if (dset != null && dset.Tables.Count > 0)
            {
                return dset.Tables[0];
            }
            else
            {
                return new DataTable();
            }
        }

        /// <summary>
        /// Same null-safe return as GetLinkedUsers, filtered by lastName instead of external ids.
        /// </summary>
        public static DataTable GetUsersNotInRepository(int schoolId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, string lastName)
        {
            cLogger.LogBLAction(schoolId, 0, "GetUsersNotInRepository", cEnum.ActionType.READ);

            DataSet dset = DbProviderFactory.GetDbProvider(schoolId).repositoryGetUnlinkedUsers(schoolId, vendorId, lastName, intgType);
            if (dset != null && dset.Tables.Count > 0)
            {
                return dset.Tables[0];
            }
            else
            {
                return new DataTable();
            }
        }

        /// <summary>
        /// school_id and vendor_id must be set, because both are read before any check. The method
        /// searches by type, internal id and external id. No match leads to the validated insert.
        /// One match returns that row's internal id and writes nothing. More than one match throws
        /// a cBLException.
        /// </summary>
        public int RepositoryCreate(int loggedInUserId)
        {
            Vendor integration = Vendor.VendorGet(school_id.Value, (int)vendor_id);
            List<RepositoryItem> dataListRepo = RepositoryItemsGet(school_id.Value, _vendorId, integration.integration_type_for_api, type_name, internal_id, external_id, null);
            if (dataListRepo != null && dataListRepo.Count > 1)
            {
                throw (new cBLException("Multiple repository matches found on insert."));
            }
            if (dataListRepo.Count == 1)
            {
                return dataListRepo[0].internal_id.Value;
            }

            return RepositoryCreate(loggedInUserId, integration.integration_type_for_api);
        }

        /// <summary>
        /// Each check throws Missing_Parameter before the provider call. The method returns the
        /// caller-supplied internal_id, not a key generated by the database.
        /// </summary>
        protected virtual int RepositoryCreate(int loggedInUserId, cEnum.IntgIntegrationType intgType)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "RepositoryCreate", cEnum.ActionType.SAVE);

            #region data validation
            // vendor_id is an enum, so this rejects any value at or below zero, including a
            // default-initialized one.
            if (vendor_id <= 0)
            {
                throw new cBLException("Vendor ID must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (type_name <= 0)
            {
                throw new cBLException("Object Type must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (!internal_id.HasValue || internal_id <= 0)
            {
                throw new cBLException("Internal ID must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (String.IsNullOrEmpty(external_id))
            {
                throw new cBLException("External ID must not be empty.", ExceptionCode.Missing_Parameter);
            }
            #endregion

            DbProviderFactory.GetDbProvider(school_id.Value).repositoryInsert((int)vendor_id, (int)type_name, Convert.ToInt32(internal_id.Value), external_id, _entityCreatedByWh, intgType);

            //Return success
            return internal_id.Value;

        }

        /// <summary>
        /// Looks up the Vendor only to get integration_type_for_api, then delegates to the overload
        /// below.
        /// </summary>
        public int RepositoryUpdate(int loggedInUserId)
        {
            Vendor integration = Vendor.VendorGet(school_id.Value, (int)vendor_id);

            return RepositoryUpdate(loggedInUserId, integration.integration_type_for_api);

        }

        /// <summary>
        /// Applies the same four checks as create, then passes the item's current external_id with
        /// vendor, type and internal id to repositoryUpdate.
        /// </summary>
        public int RepositoryUpdate(int loggedInUserId, cEnum.IntgIntegrationType intgType)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "RepositoryUpdate", cEnum.ActionType.SAVE);

            #region Data validation
            if (vendor_id <= 0)
            {
                throw new cBLException("Vendor ID must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (type_name <= 0)
            {
                throw new cBLException("Object Type must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (!internal_id.HasValue || internal_id <= 0)
            {
                throw new cBLException("Internal ID must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (String.IsNullOrEmpty(external_id))
            {
                throw new cBLException("External ID must not be empty.", ExceptionCode.Missing_Parameter);
            }
            #endregion

            DbProviderFactory.GetDbProvider(school_id.Value).repositoryUpdate((int)vendor_id, (int)type_name, Convert.ToInt32(internal_id.Value), external_id, intgType);

            return internal_id.Value;
        }

        public int RepositoryDelete(int loggedInUserId)
        {
            Vendor integration = Vendor.VendorGet(school_id.Value, (int)vendor_id);
            
            return RepositoryDelete(loggedInUserId, integration.integration_type_for_api);
        }
        /// <summary>
        /// Unlike create and update, this path does not require an external id, so it sends
        /// whatever external_id holds, null included.
        /// </summary>
        public int RepositoryDelete(int loggedInUserId, cEnum.IntgIntegrationType intgType)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "RepositoryDelete", cEnum.ActionType.SAVE);

            #region Data validation
            if (vendor_id <= 0)
            {
                throw new cBLException("Vendor ID must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (type_name <= 0)
            {
                throw new cBLException("Object Type must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (!internal_id.HasValue || internal_id <= 0)
            {
                throw new cBLException("Internal ID must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            #endregion

            DbProviderFactory.GetDbProvider(school_id.Value).repositoryDelete((int)vendor_id, (int)type_name, internal_id.Value, external_id, intgType);

            return internal_id.Value;
        }

        /// <summary>
        /// The three overrides route BaseObj's save paths to the one-argument public methods, and
        /// each of those performs the Vendor lookup.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            return this.RepositoryCreate(loggedInUserId);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return this.RepositoryUpdate(loggedInUserId);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            return this.RepositoryDelete(loggedInUserId);
        }




        /// <summary>
        /// Deletes a mapping without an instance or a Vendor lookup, so the caller must supply
        /// intgType. External id is sent as null. This path also rejects a schoolId at or below
        /// zero, which the instance methods do not check.
        /// </summary>
        public static void DeleteObject(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType, cEnum.eType objType, int internal_id)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "RepositoryItem.DeleteObject (by PK)", cEnum.ActionType.SAVE);

            #region Data validation
            if (schoolId <= 0)
            {
                throw new cBLException("School ID must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (vendorId <= 0)
            {
                throw new cBLException("Vendor ID must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (objType <= 0)
            {
                throw new cBLException("Object Type must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            if (internal_id <= 0)
            {
                throw new cBLException("Internal ID must be greater than zero.", ExceptionCode.Missing_Parameter);
            }
            #endregion

            DbProviderFactory.GetDbProvider(schoolId).repositoryDelete((int)vendorId, (int)objType, internal_id, null, intgType);

        }





        /// <summary>
        /// An empty list returns 0 without logging or a provider call; otherwise the method always
        /// returns 1 after the single provider call.
        /// </summary>
        public static int RepositoryItemSaveAndDelete(int schoolId, int loggedInUserId, List<RepositoryItem> repoList, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType)
        {
            if (repoList.Count < 1) //nothing to save.
            {
                return 0;
            }

            XElement xmlDocument = new XElement("Repos");

            foreach (var rep in repoList)
            {
                XElement xmlRec = new XElement("Repo");
                // Example: an item of type 3 with internal id 42, external id "X1" and no sync
                // date gives <Repo object_id="3" internal_id="42" external_id="X1"
                // last_sync_date="" />. A null internal_id becomes an empty string, and a null
                // external_id drops that attribute, because SetAttributeValue removes an attribute
                // when given null.
                xmlRec.SetAttributeValue("object_id", ((int)rep.type_name).ToString(CultureInfo.InvariantCulture));
                xmlRec.SetAttributeValue("internal_id", rep.internal_id.ToString());
                xmlRec.SetAttributeValue("external_id", rep.external_id);
                // The invariant culture keeps the date text independent of the server's culture; a
                // missing date is written as an empty attribute rather than left out.
                xmlRec.SetAttributeValue("last_sync_date", rep.LastSyncDate.HasValue ? rep.LastSyncDate.Value.ToString(CultureInfo.InvariantCulture) : "");

                xmlDocument.Add(xmlRec);
            }

            cLogger.LogBLAction(schoolId, loggedInUserId, "RepositoryItemsSave", cEnum.ActionType.SAVE);

            // The whole batch goes to the provider as one XML string of the form <Repos><Repo
            // .../>...</Repos>, after the log entry.
            DbProviderFactory.GetDbProvider(schoolId).RepositoryItemsSaveAndDelete(loggedInUserId, xmlDocument.ToString(), vendorId, intgType);

            return 1;
        }

    }
}
