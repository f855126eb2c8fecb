/*
 * Holds the phone business object with its creation, update, deletion, sharing and lookup rules,
 * the phone-type lookup, and list predicates. Creating or updating a phone goes validation, access
 * check, then a call to the school's database provider. PhonePlusTypeGetByUser loads flattened
 * rows (one per phone, type and shared user) into a DataTable and rebuilds them into one Phone per
 * phone id and type, each with a list of PhoneTypeLink children. The owner's link comes first in
 * that list, and the view and edit checks read the type name from that first link. PhoneGet and
 * CheckViewAccessSecurity then drop records the caller may not see.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using sellaRel.nAuthorization;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
using sellaRel.nTools;
using clEnum;

namespace sellaRel.nUserManagement 
{

   /// <summary>
   /// A phone row as exposed to callers; phone_type_links_to_create carries the owner's type link
   /// first and then any shared links, both for creation input and for read results.
   /// </summary>
   [DataContract(Namespace = "")]
    public class Phone : BaseObj, IPhone
    {
        /// <summary>
        /// Tagged with both the "id" and "phone_id" column names, and stores its value in the base
        /// class's internal_id rather than in a field of its own.
        /// </summary>
        [DALColumn("id")]
        [DALColumn("phone_id")]
        [DataMember(Name = "PhoneId")]
        public int? phone_id
        {
            get
            {
                return internal_id;
            }
            set
            {
                internal_id = value;
            }
        }

        private int? _user_id;
        [WebApiNotExposed]
        public int? user_id
        {
            get
            {
                return _user_id;
            }
            set
            {
                _user_id = value;
            }
        }

        private string _phone_number;
        [DataMember(Name = "PhoneNumber")]
        public string phone_number
        {
            get
            {
                return _phone_number;
            }
            set
            {
                // Marks the object dirty on every assignment, even when the value is unchanged,
                // and stores the scrubbed text rather than the raw input.
                MakeDirty();
                _phone_number = StringUtility.ScrubText(value);
            }
        }

        private string _phone_type;
        [DataMember(Name = "Type")]
        [DBNotExposed]
        public string phone_type
        {
            get
            {
                return _phone_type;
            }
            set
            {
                MakeDirty();
                _phone_type = value;
            }
        }

        /// <summary>
        /// Its setter does not call MakeDirty, unlike phone_type. UpdateObject uses it to find the
        /// phone index among the user's phones, and GetPhoneType falls back to it when no link
        /// names a type.
        /// </summary>
        int ph_type_id;
        [DataMember(Name = "TypeId")]
        [DBNotExposed]
        public int phone_type_id {
            get { return ph_type_id; }
            set { ph_type_id = value; }
        }

        private bool? _fax_ind;
        [WebApiNotExposed]
        public bool? fax_ind
        {
            get
            {
                return _fax_ind;
            }
            set
            {
                MakeDirty();
                _fax_ind = value;
            }
        }

        /// <summary>
        /// Its setter does not call MakeDirty, so changing it alone does not mark the object dirty.
        /// </summary>
        private bool _shared_ind;
        [WebApiNotExposed]
        [DBNotExposed]
        [DALColumn("shared")]
        public bool shared_ind
        {
            get
            {
                return _shared_ind;
            }
            set
            {
                _shared_ind = value;
            }
        }

        // -----------------
        [DataMember(Name = "InsertedBy")]
        [DBNotExposed]
        public override string insert_by
        {
            get
            {
                return base.insert_by;
            }
            set
            {
                // Scrubbed before it is handed to the base property; modified_by below follows the
                // same pattern.
                base.insert_by = StringUtility.ScrubText(value);
            }
        }

        // -----------------
        [DBNotExposed]
        [DataMember(Name = "ModifiedBy")]
        public override string modified_by
        {
            get
            {
                return base.modified_by;
            }
            set
            {
                base.modified_by = StringUtility.ScrubText(value);
            }
        }

        // -----------------
        [DataMember(Name = "LastModifyDate")]
        [DBNotExposed]
        public override DateTime? modified_date {
            get { return base.modified_date; }
            set { base.modified_date = value; }
        }

        // ---------------------------------------------------
        // Contructor
        public Phone() { }
        // ---------------------------------------------------
        private List<PhoneTypeLink> _phoneTypeLinksToCreate = new List<PhoneTypeLink>();
        /// <summary>
        /// Starts as an empty list. On create, GeneratePhoneIndexXml turns its valid entries into
        /// the index XML. On reads, PhonePlusTypeGetByUser appends the owner link first and shared
        /// links after it.
        /// </summary>
        [DBNotExposed(true)]
        [WebApiNotExposed]
        [DataMember(Name = "PhoneTypeLink")]
        public List<PhoneTypeLink> phone_type_links_to_create
        {
            get { return _phoneTypeLinksToCreate; }
            set
            {
                MakeDirty();
                _phoneTypeLinksToCreate = value;
            }
        }

        /// <summary>
        /// Filled from query rows; UpdateObject looks up its own copy from the user's phone list
        /// instead of reading this field.
        /// </summary>
        int ph_index_id;
        [WebApiNotExposed]
        [DataMember(Name = "PhoneIndexId")]
        public int phone_index_id {
            get { return ph_index_id; }
            set { ph_index_id = value;}
        }

        // ---------------------------------------------------
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            // User ID is required
            if (!user_id.HasValue || user_id.Value <= 0)
            {
                // User id is checked before the phone number, so a record missing both reports the
                // user id error.
                throw new cBLException("User ID is required and must be greater than zero.", ExceptionCode.DataRequired);
            }
            
            // Phone Number is required
            if (string.IsNullOrEmpty(phone_number))
            {
                throw new cBLException("Phone number must be specified.", ExceptionCode.DataRequired);
            }

            // Link validation runs only after the user id and number checks pass, and receives the
            // link list that CreateObject later turns into XML.
            PhoneTypeLink.NewPhoneTypeLinksValidation(schoolId, loggedInUserId, Convert.ToInt32(user_id.Value), this.phone_type_links_to_create);
        }

        // ---------------------------------------------------
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            // Update needs an existing phone id, and unlike new-record validation it does not
            // re-check the link list.
            if (!phone_id.HasValue || phone_id.Value < 1)
            {
                throw new cBLException("phone.phone_id must be greater than zero.", ExceptionCode.DataRequired);
            }

            if (!user_id.HasValue || user_id.Value < 1)
            {
                throw new cBLException("phone.user_id must be greater than zero.", ExceptionCode.DataRequired);
            }

            // Phone Number is required
            if (string.IsNullOrEmpty(phone_number))
            {
                throw new cBLException("Phone number must be specified.", ExceptionCode.DataRequired);
            }
        }

        // ---------------------------------------------------
        protected override int CreateObject(int loggedInUserId)
        {
            // Requires school_id to be set: reading .Value on a null school_id throws before
            // anything is logged or written.
            cLogger.LogBLAction(Convert.ToInt32(this.school_id.Value), loggedInUserId, "Phone.CreateObject", cEnum.ActionType.Add);
            // Example: links (user 5, type 2) and (user 0, type 3) give an index of one Data
            // element for user 5 and type 2; if no link is valid, the empty result stops the
            // insert.
            string phoneIndexXml = GeneratePhoneIndexXml();
            if (string.IsNullOrEmpty(phoneIndexXml))
            {
                throw new cBLException("Invalid Phone Type(s).", ExceptionCode.Other);
            }
            // The access check comes after the XML check but before the insert. It resolves the
            // type name from the first link when that link has one, and otherwise from
            // phone_type_id.
            CheckEditAccessSecurity(loggedInUserId, this.user_id.Value, this.school_id.Value);
            // The provider's returned id is stored on the object, so after creation phone_id
            // refers to the new row.
            phone_id = DbProviderFactory.GetDbProvider(Convert.ToInt32(this.school_id.Value)).PhoneAdd(loggedInUserId, this, phoneIndexXml);
            return phone_id.Value;
        }

        // ---------------------------------------------------
        protected override int UpdateObject(int loggedInUserId)
        {
            // Delegates to the overload with null for propertiesToUpdate.
            return UpdateObject(loggedInUserId, null);
        }
        // ---------------------------------------------------
        protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
        {
            cLogger.LogBLAction(Convert.ToInt32(this.school_id.Value), loggedInUserId, "Phone.UpdateObject", cEnum.ActionType.Add);
            List<Phone> userphones = Phone.PhonePlusTypeGetByUser(this.school_id.Value, loggedInUserId, this.user_id.Value, cEnum.eTypeOfPermission.Edit, null);// Phone index id is always zero here so edit access would not come.then same access is obtained using admin rights

            // Matches on phone_type_id alone and takes the first hit. Example: the user has type 1
            // at index 7 and type 2 at index 9, so updating a type 2 phone uses index 9.
            int phone_index_id = (from ph in userphones where ph.phone_type_id == this.phone_type_id select ph.phone_index_id).FirstOrDefault();
            // FirstOrDefault yields 0 when no phone of this type exists for the user, so this
            // throws before the access check or the provider call.
            if (phone_index_id == 0) throw new cBLException("no phone index available");

            CheckEditAccessSecurity(loggedInUserId, this.user_id.Value, this.school_id.Value);
            DbProviderFactory.GetDbProvider(Convert.ToInt32(this.school_id.Value)).PhoneUpdate(loggedInUserId, this, phone_index_id);
            return phone_id.Value;
        }

        // ---------------------------------------------------
        public static void PhoneDelete(int schoolId, int loggedInUserId, int userId, int phoneId, int phoneTypeId, cEnum.DeleteMode delMode)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Phone.PhoneDelete", cEnum.ActionType.Add);
            // Permission is checked against the owner's profile for this phone type before the
            // provider deletes; the delete mode reaches the provider as its integer value.
            CheckDeleteOrShareAccessSecurity(loggedInUserId, userId, schoolId, phoneTypeId, delMode);
            DbProviderFactory.GetDbProvider(schoolId).PhoneDelete(loggedInUserId, userId, phoneId, phoneTypeId, (int)delMode);
        }

        // ---------------------------------------------------
        public static void PhoneIndexAdd(int schoolId, int loggedInUserId, IPhoneTypeLink phoneLink)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "AddressIndexAdd", cEnum.ActionType.Add);

            // verify that we have valid data to create our link
            if (!phoneLink.user_id.HasValue || phoneLink.user_id.Value < 1)
            {
                throw new cBLException("phoneLink.user_id must be greater than zero.", ExceptionCode.DataRequired);
            }

            if (!phoneLink.phone_id.HasValue || phoneLink.phone_id.Value < 1)
            {
                throw new cBLException("phoneLink.phone_id must be greater than zero.", ExceptionCode.DataRequired);
            }

            if (!phoneLink.phone_type_id.HasValue || phoneLink.phone_type_id.Value < 1)
            {
                throw new cBLException("phoneLink.phone_type_id must be greater than zero.", ExceptionCode.DataRequired);
            }

            // Enforces one phone per type per user: any existing link of this type for this user
            // rejects the request, and the message names the first one found.
            List<PhoneTypeLink> phIndexes = PhoneTypeLink.PhoneTypeLinkGet(schoolId, phoneLink.user_id.Value, phoneLink.phone_type_id.Value, cNull.NullInteger);
            if (phIndexes.Count > 0)
            {
                throw new cBLException("phoneLink.phone_type_id.  User " + phoneLink.user_id.Value + " already has an phone number of type " + phIndexes[0].phone_type, ExceptionCode.Other);
            }

            // Check access to publishing this item
            CheckDeleteOrShareAccessSecurity(loggedInUserId, phoneLink.user_id.Value, schoolId, phoneLink.phone_type_id.Value, cEnum.DeleteMode.Unpublish);
            // Reached only after the access check, which runs in Unpublish mode, so permissions
            // are checked against the link's user rather than the logged-in user.
            DbProviderFactory.GetDbProvider(schoolId).PhoneIndexAdd(loggedInUserId, phoneLink);
        }

        // ---------------------------------------------------
        public static int PhoneCopyShare(int schoolId, int loggedInUserId, int userId, int phoneId, int phoneTypeId, int copyShare)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhoneCopyShare", cEnum.ActionType.Add);

            // All three ids are checked before the access check; copyShare itself is passed
            // through unchecked.
            if (userId < 1)
            {
                throw new cBLException("userId must be not null and greater than zero.", ExceptionCode.DataRequired);
            }

            if (phoneId < 1)
            {
                throw new cBLException("phoneId must be not null and greater than zero.", ExceptionCode.DataRequired);
            }

            if (phoneTypeId < 1)
            {
                throw new cBLException("phoneTypeId must be not null and greater than zero.", ExceptionCode.DataRequired);
            }

            // Copy mode makes the check use the logged-in user's own editable fields, because
            // CheckDeleteOrShareAccessSecurity replaces userId with loggedInUserId.
            CheckDeleteOrShareAccessSecurity(loggedInUserId, userId, schoolId, phoneTypeId, cEnum.DeleteMode.Copy);
            // The id returned by the provider is returned to the caller unchanged.
            int retPhoneId = DbProviderFactory.GetDbProvider(schoolId).PhoneCopyShare(loggedInUserId, userId, phoneId, phoneTypeId, copyShare);

            return retPhoneId;
        }

        // ---------------------------------------------------
        public static Phone PhoneGet(int schoolId, int loggedInUserId, int phoneId, cEnum.eTypeOfPermission ePermission)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhoneGet", cEnum.ActionType.View);

            if (phoneId < 1)
            {
                throw new cBLException("Phone ID must be not null and greater than zero.", ExceptionCode.InvalidData);
            }
            IDataReader dr;
            // View access reads the phone twice: once unfiltered to learn the owner, then again
            // through PublishedFieldsEnforcer so that only record types the owner publishes to
            // this caller pass.
            if (ePermission == cEnum.eTypeOfPermission.View)
            {
                //get the user id
                IDataReader dr2 = DbProviderFactory.GetDbProvider(schoolId).PhoneGet(phoneId);
                Phone phfields = cCBO.FillType<Phone>(dr2);
                // A phone with no owner cannot be checked for published fields, so it is rejected
                // as invalid data.
                if (phfields.user_id == null) throw new cBLException("Phone has no owner", ExceptionCode.InvalidData);
                int userId = Convert.ToInt32(phfields.user_id.Value);

                //get the published fields (which doesn't enforce profile permissions)
                PublishedFieldsHelper pubHelper = new PublishedFieldsHelper(schoolId);
                // The published field set for this caller and owner pair decides which phone types
                // the enforcer lets through.
                FieldAccess access = pubHelper.GetPublishedFields(loggedInUserId, userId);

                //get the data but with the enforcer
                IDataReader dr3 = DbProviderFactory.GetDbProvider(schoolId).PhoneGet(phoneId);
                dr = new PublishedFieldsEnforcer(dr3, access);
            } else {
                // Edit and other permissions read the row directly, with no published-field
                // filtering.
                dr = DbProviderFactory.GetDbProvider(schoolId).PhoneGet(phoneId);
            }

            return cCBO.FillType<Phone>(dr);
        }

        // ---------------------------------------------------
        public static List<Phone> PhonePlusTypeGetByUser(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission, int? phoneId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhonePlusTypeGetByUser", cEnum.ActionType.View);

            // Both ids are checked before any database access.
            if (loggedInUserId < 1)
            {
                throw new cBLException("Not Logged in.", ExceptionCode.InvalidData); // do not assert view
            }

            if (userId < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.InvalidData); // do not assert view
            }

            cList<Phone> ph = new cList<Phone>();
            DataTable dt = new DataTable();
            // The reader is copied into a DataTable so the rows can be scanned once per phone
            // below and read again through CreateDataReader.
            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).PhonePlusTypeGetByUser(userId, loggedInUserId, phoneId))
            {
                // A null reader leaves the table empty, so the method returns an empty list.
                if (dr != null) { dt.Load(dr); }
            }
            // FillList builds one Phone per row, so a phone with several shared users appears
            // several times until the de-duplication loop below.
            ph = cCBO.FillList<Phone>(dt.CreateDataReader(), false);

            // Now since the result were a flattened, we need to rebuild our object list and its children list
            int i = -1;
            int t = -1;
            int s = -1;
            PhoneTypeLink item = null;
            foreach (Phone phitem in ph)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Only rows for this phone's id and type contribute links.
                    if ((int)dr["id"] == phitem.phone_id && (int)dr["phone_type_id"] == phitem.phone_type_id)
                    {
                        // all phone types are in the first link, otherwise, add in rest of the links
                        if ((int)dr["id"] != i || (int)dr["phone_type_id"] != t)
                        {
                            item = new PhoneTypeLink();
                            item.user_id = userId;
                            item.phone_type_id = phitem.phone_type_id;
                            item.phone_type = dr["phone_type"].ToString();
                            phitem.phone_type_links_to_create.Add(item);
                        }

                        // A null shared_user_id turns into an empty string, so rows with no shared
                        // user, or shared back to the owner, add no shared link.
                        if (!string.IsNullOrEmpty(dr["shared_user_id"].ToString()) && userId != (int)dr["shared_user_id"])
                        {
                            // Continuing the example, rows with shared users 7 and 8 each add a
                            // shared link because s changes. A repeated row for the same shared
                            // user falls to the else branch.
                            if ((int)dr["phone_type_id"] != t || i != (int)dr["id"] || s != (int)dr["shared_user_id"])
                            {
                                item = new PhoneTypeLink();
                                item.user_id = (int)dr["shared_user_id"];
                                item.phone_type = dr["shared_phone_type"].ToString();
                                item.phone_type_id = (int)dr["phone_type_id"];
                                item.Shared = Convert.ToBoolean(dr["shared"]);
                                item.DisplayShared = Convert.ToBoolean(dr["display_shared"]);
                                item.SharedUser = dr["shared_user"].ToString();
                                item.SharedRelationShip = dr["shared_relationship"].ToString();
                                phitem.phone_type_links_to_create.Add(item);

                            }
                            else if (item != null && Convert.ToBoolean(dr["display_shared"]) == true) // only mark it in item collection if an admin
                            {
                                // Only the most recently created link is upgraded, so a repeat row
                                // can switch DisplayShared on but never off.
                                item.DisplayShared = true;
                            }
                        }
                    }
                    // Updated for every row, matching or not, so the comparisons above always see
                    // the row directly before.
                    i = (int)dr["id"];
                    t = (int)dr["phone_type_id"];
                    // A missing shared user is recorded as -1, a value a real shared_user_id
                    // greater than zero never equals.
                    s = dr["shared_user_id"] != DBNull.Value ? Convert.ToInt32(dr["shared_user_id"]) : -1;
                }
            }

            // Keeps a Phone only when its id and type differ from the previous kept one. This
            // relies on the query returning duplicates next to each other: (10,1),(10,1),(11,2)
            // become (10,1),(11,2).
            i = -1;
            t = -1;
            cList<Phone> phnx = new cList<Phone>();
            foreach (Phone phoneItem in ph)
            {
                if (phoneItem.phone_id != i || t != phoneItem.phone_type_id)
                {
                    // Kept phones get the school and owner ids that CreateObject, UpdateObject and
                    // the access checks read later.
                    phoneItem.school_id = schoolId;
                    phoneItem.user_id = userId;
                    phnx.Add(phoneItem);
                    // Reads phone_id.Value, so each row is expected to carry an id.
                    i = Convert.ToInt32(phoneItem.phone_id.Value);
                    t = Convert.ToInt32(phoneItem.phone_type_id);
                }
            }

            // Only View permission filters the list; the logged-in user is passed as the viewer
            // and userId as the owner whose profile is checked.
            if (ePermission == cEnum.eTypeOfPermission.View)
            {
                ph = CheckViewAccessSecurity(phnx, loggedInUserId, userId, schoolId);
            } else {
                ph = phnx;
            }
            return ph;
        }

        // ---------------------------------------------------
        [Obsolete("Use PhoneType.GetTypes")]
        public static List<PhoneType> PhoneTypeGetList(int schoolId)
        {
            // Logs with user id 0 and runs the same provider query as PhoneType.GetTypes.
            cLogger.LogBLAction(schoolId, 0, "PhoneTypeGetList", cEnum.ActionType.View);
            return cCBO.FillList<PhoneType>(DbProviderFactory.GetDbProvider(schoolId).PhoneTypeGet());
        }

        // ---------------------------------------------------
        public static List<Phone> PhoneGetUserId(int schoolId, int loggedInUserId, int userId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhoneGetUserId", cEnum.ActionType.View);
            // Returns one Phone per row straight from the provider, with no access check and no
            // link rebuilding.
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).PhoneGetUser(userId);
            List<Phone> phnx = cCBO.FillList<Phone>(dr);
            return phnx;
        }

        // ---------------------------------------------------

        // --------- PRIVATE ROUTINES BEGIN HERE -------------
        // ---------------------------------------------------
        private string GeneratePhoneIndexXml()
        {
            StringBuilder sbXml = new StringBuilder();
            // OmitXmlDeclaration means WriteStartDocument adds no declaration, so the result
            // starts directly at the Index element.
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings() { CheckCharacters = true , CloseOutput = true, OmitXmlDeclaration = true};
            XmlWriter xWriter = XmlWriter.Create(sbXml, xmlWriterSettings);
            xWriter.WriteStartDocument();
            xWriter.WriteStartElement("Index");
            // Only set when at least one link is written, so an index with no Data elements still
            // counts as empty.
            bool hasData = false;

            foreach (PhoneTypeLink pht in this.phone_type_links_to_create)
            {
                // Links with a missing or non-positive user or type are skipped silently instead
                // of raising an error.
                if (pht.user_id.HasValue && pht.user_id.Value > 0 && pht.phone_type_id.HasValue && pht.phone_type_id.Value > 0)
                {
                    hasData = true;
                    xWriter.WriteStartElement("Data");
                    xWriter.WriteAttributeString("user_id", pht.user_id.ToString());
                    xWriter.WriteAttributeString("phone_type_id", pht.phone_type_id.ToString());
                    xWriter.WriteEndElement();
                }
            }

            xWriter.WriteEndElement();
            xWriter.WriteEndDocument();
            // Closing flushes the writer, so the StringBuilder holds the complete XML before it is
            // read.
            xWriter.Close();
            // An empty string tells CreateObject that no valid link exists.
            return hasData ? sbXml.ToString() : string.Empty;
        }

        // ---------------------------------------------------
        public class PublishedFieldsEnforcer : PublishedFieldsDataReader
        {
            /// <summary>
            /// Filters records, not columns: a record passes only if its phone type is published to
            /// the viewer under the given FieldAccess.
            /// </summary>
            private readonly FieldAccess _access;

            public PublishedFieldsEnforcer(IDataReader dataReader, FieldAccess access) : base(dataReader)
            {
                _access = access;
            }

            protected override bool IsFieldAllowed(string name)
            {
                // Every column is allowed; filtering happens only in isRecordAllowed.
                return true;
            }

            protected override bool isRecordAllowed()
            {
                string phone_type = GetPhoneType();
                // A record with no phone_type column, or an empty value in it, is rejected.
                if (string.IsNullOrEmpty(phone_type)) { return false; }
                return _access.hasFieldViewAccess(FieldAccess.GetPhoneField(phone_type), FieldAccess.FieldAccessType.publish);
            }

            private string GetPhoneType()
            {
                int phoneTypeIndex;
                try
                {
                    // A missing column can surface as either exception depending on the reader,
                    // and both mean no type.
                    phoneTypeIndex = _dr.GetOrdinal("phone_type");
                }
                catch (ArgumentException)
                {
                    return null;
                }
                catch (IndexOutOfRangeException)
                {
                    return null;
                }
                var phone_type = _dr.GetString(phoneTypeIndex);
                return phone_type;
            }
        }

        // ---------------------------------------------------
        // Phone is usually in PhonePlusTypeList so that shared type can be initialized here
        // if finally phone list does not have standard types, then have a limited filter here
        // ---------------------------------------------------
        private static cList<Phone> CheckViewAccessSecurity(List<Phone> phoneList, int userId, int viewUserId, int schoolId)
        {
            // Phones the per-phone check returns as null are left out; the rest keep their order.
            cList<Phone> list = new cList<Phone>();

            foreach (Phone ph in phoneList)
            {
                Phone returned = CheckViewAccessSecurity(ph, userId, viewUserId, schoolId);
                if (returned != null)
                {
                    list.Add(returned);
                }
            }
            return list;
        }

        private static Phone CheckViewAccessSecurity(Phone phoneObj, int userId, int viewUserId, int schoolId)
        {
            // Each phone reloads the profile and publish fields and the admin flag for the same
            // viewer and owner pair.
            FieldAccess access = new FieldAccess();
            access.GetProfileFields(userId, viewUserId, schoolId);
            access.GetPublishFields(userId, viewUserId, schoolId);
            bool IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);
            
            // A phone without links has no type to check, so it is dropped.
            if (phoneObj.phone_type_links_to_create == null || phoneObj.phone_type_links_to_create.Count < 1)
            {
                phoneObj = null;
            }
            else if (!access.CheckViewAccess(FieldAccess.GetPhoneField(phoneObj.phone_type_links_to_create[0].phone_type.ToString()),
                                                true, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile))
            {
                // Only the first link, which is the owner link added first by
                // PhonePlusTypeGetByUser, decides visibility; admin status and publish-or-profile
                // access both count.
                phoneObj = null;
            }

            if (phoneObj != null)
            {
                foreach (PhoneTypeLink link in phoneObj.phone_type_links_to_create)
                {
                    // For non-admins, shared-user details are blanked on every link not marked
                    // DisplayShared. The links are changed in place on the object returned.
                    if (!IsAdmin && !link.DisplayShared) {
                        link.SharedUser = null;
                        link.SharedRelationShip = null;
                    }
                }
            }

            return phoneObj;
        }

        // ---------------------------------------------------
        private void CheckEditAccessSecurity(int userId, int editUserId, int schoolId)
        {
            FieldAccess access = new FieldAccess();
            access.GetProfileFields(userId, editUserId, schoolId);
            access.GetPublishFields(userId, editUserId, schoolId);
            // The || short-circuits, so admins skip phone-type resolution and its exceptions;
            // others need profile access to the resolved type.
            if (AccessFuncs.UserIsAdminInCategory(schoolId, userId) || access.hasProfileFieldAccess(FieldAccess.GetPhoneField(GetPhoneType(userId, schoolId, this.phone_type_id, this.phone_type_links_to_create))))
            {
                //allow
            }
            else
            {
                throw new cBLException("Phone type not editable.", ExceptionCode.AccessDenied);
            }
        }

        // ---------------------------------------------------
        private static void CheckDeleteOrShareAccessSecurity(int userId, int editUserId, int schoolId, int phoneTypeId, cEnum.DeleteMode delMode)
        {
            // Used by PhoneCopyShare, so the check looks at the caller's own profile rather than
            // the target user's.
            if (delMode == cEnum.DeleteMode.Copy) {
                // just override what editUserId is because we need to specify the person's editable permissions
                editUserId = userId;
            }
            FieldAccess access = new FieldAccess();
            access.GetProfileFields(userId, editUserId, schoolId);
            access.GetPublishFields(userId, editUserId, schoolId);
            // A null link list is passed, so the type is always resolved from phoneTypeId through
            // PhoneType.GetTypes.
            if (AccessFuncs.UserIsAdminInCategory(schoolId, userId) || access.hasProfileFieldAccess(FieldAccess.GetPhoneField(GetPhoneType(userId, schoolId, phoneTypeId, null))))
            {
                //allow
            }
            else
            {
                throw new cBLException("Phone type not editable.", ExceptionCode.AccessDenied);
            }
        }

        // ---------------------------------------------------
        private static string GetPhoneType(int loggedInUserId, int schoolId, int phoneTypeId, List<PhoneTypeLink> phoneTypeList)
        {
            string phone_type = null;
            // A named first link wins over phoneTypeId; on create this is the first link in
            // phone_type_links_to_create.
            if (phoneTypeList != null && phoneTypeList.Count > 0 && !string.IsNullOrEmpty(phoneTypeList[0].phone_type)) {
                // Calling ToString on a string returns the same text; the culture argument does
                // not change it.
                phone_type = phoneTypeList[0].phone_type.ToString(System.Globalization.CultureInfo.InvariantCulture);
            } else {
                // With no usable link name, phoneTypeId must be positive or the call throws
                // DataRequired.
                if (phoneTypeId > 0)
                {
                    List<PhoneType> pTypes = PhoneType.GetTypes(schoolId, loggedInUserId);
                    // The loop does not stop at the first match, so if ids repeat the last match
                    // wins.
                    foreach (PhoneType pType in pTypes)
                    {
                        if (pType.phone_type_id == phoneTypeId)
                        {
                            phone_type = pType.phone_type;
                        }
                    }
                }
                else
                {
                    throw new cBLException("No Phone type specified.", ExceptionCode.DataRequired);
                }
            }

            // A positive id that matches no known type also throws, so callers always get a
            // non-null name.
            if (phone_type == null)
            {
                throw new cBLException("Cannot find phone type.", ExceptionCode.DataRequired);
            }

            return phone_type;
        }

        // ---------------------------------------------------
        public class Factory : IBaseFactory<IBaseObj>
        {
            public IBaseObj getById(int SchoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // Passes the permission on to PhoneGet, so View requests get published-field
                // filtering.
                return Phone.PhoneGet(SchoolId, loggedInUserId, objId, ePermission);
            }
        }

        // ---------------------------------------------------
        public class ByType
        {
            string _phone_type;
            /// <summary>
            /// Only and Except are bound to instance methods, so they read _phone_type when called;
            /// the parameterless constructor leaves it null.
            /// </summary>
            public Predicate<Phone> Only;
            public Predicate<Phone> Except;

            public ByType()
            {
                Only = new Predicate<Phone>(_Only);
                Except = new Predicate<Phone>(_Except);
            }

            public ByType(string phone_type)
            {
                Only = new Predicate<Phone>(_Only);
                Except = new Predicate<Phone>(_Except);
                _phone_type = phone_type;
            }

            // ---------------------------------------------------
            public bool _Only(Phone ph)
            {
                // A phone matches when any of its links, owner or shared, matches the single type
                // name through PhoneTypeLink.ByType.
                return ph.phone_type_links_to_create.Exists(new PhoneTypeLink.ByType(new string[] { _phone_type }).Only);
            }

            // ---------------------------------------------------
            public bool _Except(Phone ph)
            {
                // Any phone for which _Only is false, including one with no links, satisfies
                // Except.
                return !_Only(ph);
            }
        }

        // ---------------------------------------------------
        public class ById
        {
            /// <summary>
            /// The parameterless constructor leaves _phone_id at 0.
            /// </summary>
            int _phone_id;
            public Predicate<Phone> Only;
            public Predicate<Phone> Except;

            public ById()
            {
                Only = new Predicate<Phone>(_Only);
                Except = new Predicate<Phone>(_Except);
            }

            public ById(int phone_id)
            {
                Only = new Predicate<Phone>(_Only);
                Except = new Predicate<Phone>(_Except);
                _phone_id = phone_id;
            }

            public bool _Only(Phone link)
            {
                // Reads phone_id.Value, so a phone without an id throws InvalidOperationException
                // instead of returning false.
                return link.phone_id.Value == _phone_id;
            }

            public bool _Except(Phone link)
            {
                return !_Only(link);
            }
        }

    }

    // ---------------------------------------------------
    [DataContract(Namespace = "")]
    public class PhoneType : BaseObj
    {
        /// <summary>
        /// A lookup entry that pairs a type id with its display name; GetPhoneType searches a list
        /// of these.
        /// </summary>
        [DataMember(Name = "TypeId")]
        public int phone_type_id
        {
            get
            {
                // A null internal_id is reported as 0, which GetPhoneType never matches because it
                // only searches for ids above zero.
                return internal_id ?? 0;
            }
            set
            {
                internal_id = value;
            }
        }

        private string _phone_type;
        [DataMember(Name = "Type")]
        public string phone_type
        {
            get
            {
                return _phone_type;
            }
            set
            {
                // Names are scrubbed on assignment, so comparisons against link type names use the
                // scrubbed text.
                _phone_type = StringUtility.ScrubText(value);
            }
        }

        public static List<PhoneType> GetTypes(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "PhoneTypeGet", cEnum.ActionType.View);
            // Queries the provider on every call; GetPhoneType calls this each time it resolves a
            // type by id.
            return cCBO.FillList<PhoneType>(DbProviderFactory.GetDbProvider(schoolId).PhoneTypeGet());
        }
    }
}
