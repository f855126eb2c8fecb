/*
 * Looks up third-party vendor records in a school's database and answers questions about them. The
 * key and id lookups pass every returned row through CombineEnabledIntegrationTypesIntoList, which
 * returns the first enabled row with integration_type_list holding the type of each enabled row;
 * HasIntegrationType and integration_type_for_api read that list. Other static methods read a
 * vendor's match statuses, object types and link actions as enums and save its settings, with
 * object field data turned into XML by GetObjectDataAsXmlString. Each database call gets the
 * school's provider from DbProviderFactory and casts it to a narrower interface. The #define keeps
 * SuppressMessage attributes, which are conditional on CODE_ANALYSIS.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

using System.Security.Cryptography;
using System.Xml;
using System.Data;
using System.Diagnostics;
using clEnum;
using sellaRel.nVendor;

using IntgIntegrationType = clEnum.cEnum.IntgIntegrationType;
using IntgVendor = clEnum.cEnum.IntgVendor;
using IntgMatchStatus = clEnum.cEnum.IntgMatchStatus;
using IntgLinkActions = clEnum.cEnum.IntgLinkActions;
using eType = clEnum.cEnum.eType;

namespace sellaRel.nAuthorization
{
    /// <summary>
    /// The debugger shows the name, the enabled flag, a single row's integration type id and the
    /// category id, not the merged type list.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("'{vendor_name}'; enabled: {_enabled_ind}; i_type: {_integration_type_id}; v_cat: {_vendor_category_id}")]
    public class Vendor: BaseObj
    {
        /// <summary>
        /// Reads the merged integration_type_list, which VendorByKeyGet, VendorGet and
        /// IntgVenderInfoSchoolGet fill, so a Vendor built any other way needs that list set before
        /// this is called.
        /// </summary>
        public bool HasIntegrationType(IntgIntegrationType intgType)
        {
            return this.integration_type_list.Contains(intgType);
        }

        #region Public Methods
        /// <summary>
        /// Public method to make sure that a vendor exists and is installed
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="vendorId"></param>
        /// <param name="vendorAppId"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "category")]
        public static bool isInstalledandEnabled(int schoolId, int vendorId, int vendorAppId)
        {
            // Every app category for the school is loaded and only those whose CategoryId equals
            // vendorAppId are kept, so a vendorAppId with no category returns false without
            // looking at the vendor.
            List<nP3Engine.AppCategory> categoryList = nP3Engine.AppCategory.AppCategoryGet(schoolId);

            // The category itself is not read; the first matching category decides the result.
            foreach (var category in categoryList.Where(cat => { return cat.CategoryId == vendorAppId; }))
            {
                try
                {
                    // VendorGet throws when there are no rows or no enabled row and otherwise
                    // returns an enabled row, so the catch is where every missing or disabled
                    // vendor turns into false.
                    Vendor vendor = VendorGet(schoolId, vendorId);
                    if (vendor.enabled_ind)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    // Any exception from the lookup, database errors included, becomes false
                    // instead of propagating to the caller.
                    return false;
                }
            }
            // Reached when no category matches vendorAppId.
            return false;
        }

        /// <summary>
        /// Provided a vendor key, looks up the vendor in the database.
        /// </summary>
        /// <param name="schoolName">District whose database should be checked.</param>
        /// <param name="vendorKey">The provided name and key a third-party vendor would like to authenticate with the server; also, a unique identifier of a third-party vendor with a district.</param>
        /// <returns>{DistrictName}.Vendor object</returns>
        public static Vendor VendorByKeyGet(string schoolName, string vendorKey)
        {
            // Logs with school and user id 0, then resolves the provider by school name and hands
            // off to the private overload.
            quateBex.cLogger.LogBLAction(0, 0, "Vendor.VendorByKeyGet(string,string)", clEnum.cEnum.ActionType.cRead);

            return VendorByKeyGet(DbProviderFactory.GetDbProviderForSchoolName(schoolName), vendorKey);
        }

        /// <summary>
        /// Provided a vendor key, looks up the vendor in the database.
        /// </summary>
        /// <param name="schoolId">District whose database should be checked.</param>
        /// <param name="vendorKey">The provided name and key a third-party vendor would like to authenticate with the server; also, a unique identifier of a third-party vendor with a district.</param>
        /// <returns>{DistrictName}.Vendor object</returns>
        public static Vendor VendorByKeyGet(int schoolId, string vendorKey)
        {
            // Same as the name overload except the provider is resolved by school id; the log
            // entry still records school id 0.
            quateBex.cLogger.LogBLAction(0, 0, "Vendor.VendorByKeyGet(int,string)", clEnum.cEnum.ActionType.cRead);

            return VendorByKeyGet(DbProviderFactory.GetDbProvider(schoolId), vendorKey);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Private method to enable multiple entry points for location/situation based providers
        /// </summary>
        /// <param name="db">Interface to provide location/situation based calls</param>
        /// <param name="vendorKey">The provided name and key a third-party vendor would like to authenticate with the server; also, a unique identifier of a third-party vendor with a district.</param>
        /// <returns>{DistrictName}.Vendor object</returns>
        private static Vendor VendorByKeyGet(quateBex.nDalInterfaces.IDbDataProvider db, string vendorKey)
        {
            // VendorInfoGet receives the key both as given and as encrypted by
            // cEncryption.EncryptTripleDES.
            string encrypted_key = sellaRel.nTools.cEncryption.EncryptTripleDES(vendorKey);

            // A vendor id of 0 goes with the keys here, the mirror of VendorGet, which sends an id
            // with null keys.
            int vendorId = 0;

            // Each returned row becomes one Vendor; several rows for the same key are merged by
            // the combine step below.
            quateBex.cList<Vendor> vendors = cCBO.FillList<Vendor>(((quateBex.nDalInterfaces.IDbDataProviderForSecurity)db).VendorInfoGet(vendorId, vendorKey, encrypted_key));

            // An unknown key gets SEC_INVALID_API_KEY, the same code as a key whose rows are all
            // disabled, so callers can tell the two apart only by the message text.
            if (vendors.Count == 0)
            {
                throw new nBlExceptions.cBLException("Vendor Key check failed.", nBlExceptions.ExceptionCode.SEC_INVALID_API_KEY);
            }

            return CombineEnabledIntegrationTypesIntoList(vendors);
        }

        /// <summary>
        /// Merges rows for one vendor: the first enabled row is returned with its
        /// integration_type_list rebuilt from every enabled row in list order. Example: rows (API,
        /// disabled), (BUNDLE, enabled), (API, enabled) return the second row with the list
        /// [BUNDLE, API]; two enabled rows of the same type add that type twice.
        /// </summary>
        private static Vendor CombineEnabledIntegrationTypesIntoList(List<Vendor> vendors)
        {
            Vendor v = null;

            foreach (Vendor vendor in vendors)
            {
                if (vendor.enabled_ind)
                {
                    v = vendor;
                    break;
                }
            }

            // No enabled row, including an empty list, throws, so a caller never gets back a
            // disabled vendor.
            if (v == null)
            {
                throw new nBlExceptions.cBLException("Vendor disabled.", nBlExceptions.ExceptionCode.SEC_INVALID_API_KEY);
            }

            // A fresh list replaces whatever the row carried, so types from disabled rows never
            // appear in it.
            v.integration_type_list = new List<IntgIntegrationType>();

            foreach (Vendor temp in vendors)
            {
                if (temp.enabled_ind)
                {
                    v.integration_type_list.Add((IntgIntegrationType)temp.integration_type_id);
                }
            }
            return v;
        }

        /// <summary>
        /// Looks up by vendor id with null keys. A null or empty result throws a cBLException with
        /// the default UNEXPECTED_ERROR code, and a vendor whose rows are all disabled throws
        /// SEC_INVALID_API_KEY in the combine step.
        /// </summary>
        public static Vendor VendorGet(int schoolId, int VendorId)
        {
            quateBex.cLogger.LogBLAction(schoolId, 0, "Vendor.VendorGet", clEnum.cEnum.ActionType.cRead);

            quateBex.cList<Vendor> vendors = cCBO.FillList<Vendor>(((quateBex.nDalInterfaces.IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(schoolId)).VendorInfoGet(VendorId, null, null));

            if (vendors == null || vendors.Count == 0)
            {
                throw new nBlExceptions.cBLException("No such Vendor: " + VendorId + " (Is the integration Enabled?)");
            }

            return CombineEnabledIntegrationTypesIntoList(vendors);
        }

        #endregion

        #region General Properties

        private int _vendor_id;
        private string _vendor_name;
        private string _encryption_key;
        private string _vendor_key;
        private string _param_vendor_key;
        /// <summary>
        /// Type id of one database row; integration_type_list holds the types merged across all
        /// enabled rows.
        /// </summary>
        private int _integration_type_id;
        private List<IntgIntegrationType> _integration_type_list;
        private int _vendor_category_id;

        private bool _enabled_ind;
        private int _vitx_id;

        [quateBex.WebApiNotExposed()]
        public int vendor_id
        {
            get { return _vendor_id; }
            set { _vendor_id = value; }
        }

        [quateBex.WebApiNotExposed()]
        public string vendor_name
        {
            get { return _vendor_name; }
            set { _vendor_name = value; }
        }

        [quateBex.WebApiNotExposed()]
        public string encryption_key
        {
            get { return _encryption_key; }
            set { _encryption_key = value; }
        }

        [quateBex.WebApiNotExposed()]
        public string vendor_key
        {
            get { return _vendor_key; }
            set { _vendor_key = value; }
        }

        [quateBex.WebApiNotExposed()]
        public string param_vendor_key
        {
            get { return _param_vendor_key; }
            set { _param_vendor_key = value; }
        }

        [quateBex.WebApiNotExposed()]
        public int integration_type_id
        {
            get { return _integration_type_id; }
            set { _integration_type_id = value; }
        }

        [quateBex.WebApiNotExposed()]
        public List<IntgIntegrationType> integration_type_list
        {
            get { return _integration_type_list; }
            set { _integration_type_list = value; }
        }

        /// <summary>
        /// A single-entry list is returned whatever its type. Otherwise the first entry in list
        /// order that is BUNDLE_CDL, BUNDLE or API wins, so [API, BUNDLE] yields API, not BUNDLE.
        /// An empty list, or one with none of the three, throws SYS_INVALID_CONFIGURATION.
        /// </summary>
        [quateBex.WebApiNotExposed()]
        public IntgIntegrationType integration_type_for_api
        {
            get
            {
                if (this.integration_type_list.Count == 1)
                {
                    return this.integration_type_list[0];
                }

                foreach (IntgIntegrationType i in this.integration_type_list)
                {
                    if (i == IntgIntegrationType.BUNDLE_CDL)
                    {
                        return i;
                    }
                    if (i == IntgIntegrationType.BUNDLE)
                    {
                        return i;
                    }
                    if (i == IntgIntegrationType.API)
                    {
                        return i;
                    }
                }

                throw new nBlExceptions.cBLException("Vendor doesn't have proper integration type", nBlExceptions.ExceptionCode.SYS_INVALID_CONFIGURATION);
            }
        }

        [quateBex.WebApiNotExposed()]
        public int vendor_category_id
        {
            get { return _vendor_category_id; }
            set { _vendor_category_id = value; }
        }

        /// <summary>
        /// Unlike the other properties, this one is also a DataMember.
        /// </summary>
        [quateBex.WebApiNotExposed()]
        [System.Runtime.Serialization.DataMember]
        public bool enabled_ind
        {
            get { return _enabled_ind; }
            set { _enabled_ind = value; }
        }

        /// <summary>
        /// The one property here without WebApiNotExposed.
        /// </summary>
        public int vitx_id
        {
            get { return _vitx_id; }
            set { _vitx_id = value; }
        }

        #endregion

        /// <summary>
        /// Parses each match_status_name row into IntgMatchStatus and keeps the statuses in
        /// first-seen order.
        /// </summary>
        public static List<IntgMatchStatus> IntgVendorMatchStatusGet(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType intgType)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "Vendor.IntgVendorMatchStatusGet", clEnum.cEnum.ActionType.cRead);

            quateBex.cList<IntgMatchStatus> statusList = new quateBex.cList<IntgMatchStatus>();

            quateBex.nDalInterfaces.IDbDataProviderForVendor db = (quateBex.nDalInterfaces.IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId);

            using (IDataReader rdr = db.IntgVendorMatchStatusGet(vendorId, intgType))
            {
                while (rdr.Read())
                {
                    // A DBNull in this column makes the string cast throw InvalidCastException.
                    string ItemName = (string)rdr["match_status_name"];
                    IntgMatchStatus matchStatus = quateBex.EnumHandler.StringToEnum<IntgMatchStatus>(ItemName);

                    // Repeated names in the result set are dropped here, while IntgVendorActionGet
                    // keeps repeats.
                    if (!statusList.Contains(matchStatus))
                    {
                        statusList.Add(matchStatus);
                    }
                }
            }
            return statusList;
        }

        /// <summary>
        /// Builds one VendorObjectItem per object_name row, with only intg_obj_type set from the
        /// parsed eType; repeated names are not removed.
        /// </summary>
        public static List<VendorObjectItem> IntgVendorObjectGet(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType intgType)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "Vendor.IntgVendorObjectGet", clEnum.cEnum.ActionType.cRead);

            List<VendorObjectItem> objectList = new List<VendorObjectItem>();

            quateBex.nDalInterfaces.IDbDataProviderForVendor db = (quateBex.nDalInterfaces.IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId);

            using (IDataReader rdr = db.IntgVendorObjectGet(vendorId, intgType))
            {
                while (rdr.Read())
                {
                    string ItemName = (string)rdr["object_name"];

                    VendorObjectItem vendorObject = new VendorObjectItem();

                    vendorObject.intg_obj_type = quateBex.EnumHandler.StringToEnum<cEnum.eType>(ItemName);

                    objectList.Add(vendorObject);
                }
            }
            return objectList;
        }

        /// <summary>
        /// Returns the link actions configured for the given object type and match status, parsed
        /// from link_action_name in reader order, with repeats kept.
        /// </summary>
        public static List<IntgLinkActions> IntgVendorActionGet(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType intgType, eType objectType, IntgMatchStatus matchStatus)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "Vendor.IntgVendorActionGet", clEnum.cEnum.ActionType.cRead);

            quateBex.cList<IntgLinkActions> actionList = new quateBex.cList<IntgLinkActions>();

            quateBex.nDalInterfaces.IDbDataProviderForVendor db = (quateBex.nDalInterfaces.IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId);

            using (IDataReader rdr = db.IntgVendorActionGet(vendorId, intgType, objectType, matchStatus))
            {
                while (rdr.Read())
                {
                    string ItemName = (string)rdr["link_action_name"];

                    IntgLinkActions action = quateBex.EnumHandler.StringToEnum<IntgLinkActions>(ItemName);

                    actionList.Add(action);
                }
            }
            return actionList;
        }

        /// <summary>
        /// Sends all settings to the provider in one call. objectFieldData is serialized by
        /// GetObjectDataAsXmlString first, so a null or empty list is stored as an empty
        /// object_data element.
        /// </summary>
        public static void IntgVendorSettingsSave(int schoolId, int loggedInUser, IntgVendor vendorId, IntgIntegrationType intgType, bool enabled, string paramXML, string resourceXml, string rolesXML, string authXML, List<VendorObjectSettings> objectFieldData, bool forceRefresh = false)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUser, "Vendor.IntgVendorSettingsSave", clEnum.cEnum.ActionType.cRead);

            quateBex.nDalInterfaces.IDbDataProviderForVendor db = (quateBex.nDalInterfaces.IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId);
            db.IntgVendorSettingsSave(loggedInUser, (int)vendorId, intgType, enabled, paramXML, resourceXml, rolesXML, authXML, GetObjectDataAsXmlString(objectFieldData), forceRefresh);
        }

        /// <summary>
        /// Saves only the parameter XML of a vendor's settings, leaving the rest as stored.
        /// </summary>
        public static void IntgVendorSettingsUpdate(int schoolId, int loggedInUser, IntgVendor vendorId, IntgIntegrationType intgType, string paramXML)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUser, "Vendor.IntgVendorSettingsUpdate", clEnum.cEnum.ActionType.Update);

            quateBex.nDalInterfaces.IDbDataProviderForVendor db = (quateBex.nDalInterfaces.IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId);
            // Unlike the full save, no enabled flag, resource, role, auth or object data is sent.
            db.IntgVendorSettingsUpdate(loggedInUser, (int)vendorId, intgType, paramXML);
        }

        /// <summary>
        /// Serializes the selected settings as object_data &gt; object(object_id) &gt; fields &gt;
        /// field(field_id) &gt; data &gt; d(id, description). Example: selected items (ObjectId 3,
        /// FieldId 7, Id 1) and (3, 7, 2) give one object element, one field element and two d
        /// elements.
        /// </summary>
        public static string GetObjectDataAsXmlString(List<VendorObjectSettings> objectData)
        {
            // Null input, empty input and input where nothing is selected all produce an empty
            // object_data element.
            if (objectData == null || objectData.Count == 0)
            {
                return "<object_data />";
            }

            // have to assemble the object data from the individual VendorObjectSettings objects...       
            Dictionary<int, Dictionary<int, Dictionary<int, string>>> dataObjects = new Dictionary<int, Dictionary<int, Dictionary<int, string>>>();

            foreach (VendorObjectSettings i in objectData)
            {
                // Unselected items are left out entirely.
                if (!i.Selected) { continue; }

                // ObjectId is cast to int for the outer key, so object ids are written out as
                // numbers.
                int O = (int)i.ObjectId;
                if (!dataObjects.ContainsKey(O))
                {
                    dataObjects.Add(O, new Dictionary<int, Dictionary<int, string>>());
                }
                if (!dataObjects[O].ContainsKey(i.FieldId))
                {
                    dataObjects[O].Add(i.FieldId, new Dictionary<int, string>());
                }
                // Add throws ArgumentException when the same Id repeats under one object and
                // field, so ids must be unique within each field.
                dataObjects[O][i.FieldId].Add(i.Id, i.Description);
            }

            XmlWriterSettings xmlWriterSettings1 = new XmlWriterSettings();
            // With CheckCharacters on, the writer throws on characters that XML does not allow,
            // for example inside a description.
            xmlWriterSettings1.CheckCharacters = true;
            xmlWriterSettings1.CloseOutput = true;
            // No XML declaration is written, so the string starts directly with the object_data
            // element.
            xmlWriterSettings1.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder();

            // The writer buffers its output into sb, and the content is complete only after the
            // Close below.
            XmlWriter writer1 = XmlWriter.Create(sb, xmlWriterSettings1);

            writer1.WriteStartElement("object_data");

            foreach (int objectId in dataObjects.Keys)
            {
                writer1.WriteStartElement("object");
                writer1.WriteAttributeString("object_id", objectId.ToString());

                writer1.WriteStartElement("fields");

                foreach (int fieldId in dataObjects[objectId].Keys)
                {
                    writer1.WriteStartElement("field");
                    writer1.WriteAttributeString("field_id", fieldId.ToString());

                    writer1.WriteStartElement("data");

                    foreach (int id in dataObjects[objectId][fieldId].Keys)
                    {
                        writer1.WriteStartElement("d");
                        writer1.WriteAttributeString("id", id.ToString());
                        writer1.WriteAttributeString("description", dataObjects[objectId][fieldId][id]);
                        writer1.WriteEndElement();
                    }

                    // Closes data, then field.
                    writer1.WriteEndElement();

                    writer1.WriteEndElement();
                }

                // Closes fields, then object.
                writer1.WriteEndElement();

                writer1.WriteEndElement();
            }

            writer1.WriteEndElement();

            // Close flushes the buffered output into sb; reading sb before this call can give
            // incomplete XML.
            writer1.Close();

            return sb.ToString();

        }

        /// <summary>
        /// Resolves a key to its IntgVendor through the authorization provider; the integer from
        /// GetVendorId is cast to the enum as it is.
        /// </summary>
        public static IntgVendor GetVendorIdFromKey(int schoolId, string vendorKey)
        {
            quateBex.nDalInterfaces.IDbDataProviderForAuthorization db = (quateBex.nDalInterfaces.IDbDataProviderForAuthorization)DbProviderFactory.GetDbProvider(schoolId);
            return (IntgVendor)db.GetVendorId(vendorKey);
        }


        /// <summary>
        /// Fills one Vendor for the school, vendor and type. When found, its integration_type_list
        /// holds only the requested type; a null result is returned unchanged.
        /// </summary>
        public static Vendor IntgVenderInfoSchoolGet(int schoolId, IntgVendor vendorId, IntgIntegrationType integrationType)
        {
            Vendor v = cCBO.FillType<Vendor>(((quateBex.nDalInterfaces.IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgVenderInfoSchoolGet(vendorId, integrationType));
            if (v != null)
            {
                v.integration_type_list = new List<IntgIntegrationType>();
                v.integration_type_list.Add(integrationType);
            }
            return v;
        }
    }
}
