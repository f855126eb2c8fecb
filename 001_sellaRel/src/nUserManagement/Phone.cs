/*
 * Represents a user's phone number as a business object and sends its create, update, delete,
 * copy/share and read operations to the database provider of the given school. Before a write, the
 * validation overrides check the required ids and the number. Field-level access checks then
 * decide whether the logged-in user may change that phone type; the external-system user and
 * school admins skip the type check. Create turns the phone's type links into an XML index for the
 * provider, while update looks up the phone index id in the user's writable phone list. Read-only
 * reads are filtered by what the owner publishes to the viewer, and nested classes supply a
 * factory lookup and list predicates by type or id.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using NLog;

#endregion

namespace sellaRel.nUserManagement
{
   /// <summary>
   /// phone_id is kept in the base internal_id. phone_type_links_to_create carries the type links
   /// to write on create; after a by-user read it holds the owner link and any shared-user links.
   /// </summary>
   [DataContract(Namespace = "")]
   public class Phone : BaseObj, IPhone
   {

      #region Constructors

      public Phone() { }

      #endregion

      #region Methods

      #region Overrides

      /// <summary>
      /// Runs before CreateObject. It requires a positive owner and a non-empty number, then has
      /// PhoneTypeLink check the requested type links for that owner. user_id.Value cannot be null
      /// at that point because the first check has already thrown.
      /// </summary>
      protected override void NewRecordValidation(int schoolId, int loggedInUserId)
      {
         if (user_id == null || user_id <= 0)
            throw new cBLException("User ID is required and must be greater than zero.", ExceptionCode.IllegalNullPropertyValue);

         if (string.IsNullOrEmpty(phone_number))
            throw new cBLException("Phone number must be specified.", ExceptionCode.IllegalNullPropertyValue);

         PhoneTypeLink.NewPhoneTypeLinksValidation(schoolId, loggedInUserId, Convert.ToInt32(user_id.Value), phone_type_links_to_create);
      }

      /// <summary>
      /// Update also needs an existing phone_id. Type links are not checked here because
      /// UpdateObject finds the index from the user's stored phones instead.
      /// </summary>
      protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
      {
         if (phone_id == null || phone_id < 1)
            throw new cBLException("phone.phone_id must be greater than zero.", ExceptionCode.IllegalNullPropertyValue);

         if (user_id == null || user_id < 1)
            throw new cBLException("phone.user_id must be greater than zero.", ExceptionCode.IllegalNullPropertyValue);

         if (string.IsNullOrEmpty(phone_number))
            throw new cBLException("Phone number must be specified.", ExceptionCode.IllegalNullPropertyValue);
      }

      /// <summary>
      /// Builds the XML index first and refuses to write when it holds no Data element. For
      /// example, a phone whose only link has phone_type_id 0 yields an empty Index element and
      /// throws MissingParentElement. Access is checked next, and the id the provider returns
      /// becomes this object's phone_id. school_id and user_id must already be set, since their
      /// Value is read directly.
      /// </summary>
      protected override int CreateObject(int loggedInUserId)
      {
         string phoneIndexXml = GeneratePhoneIndexXml();

         if (string.IsNullOrEmpty(phoneIndexXml) || !phoneIndexXml.Contains("<Data"))
            throw new cBLException("Invalid Phone Type(s).", ExceptionCode.MissingParentElement);

         CheckEditAccessSecurity(loggedInUserId, user_id.Value, school_id.Value);

         phone_id = DbProviderFactory.GetDbProvider(Convert.ToInt32(school_id.Value)).PhoneAdd(loggedInUserId, this, phoneIndexXml);

         return phone_id.Value;
      }

      protected override int UpdateObject(int loggedInUserId)
      {
         return UpdateObject(loggedInUserId, null);
      }

      /// <summary>
      /// Takes the phone_index_id of the first writable phone of the user whose type equals this
      /// object's phone_type_id. FirstOrDefault gives 0 when none matches, and 0 is treated as no
      /// index. The access check runs only after the index is found, and then the provider update
      /// gets that index.
      /// </summary>
      protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
      {
         List<Phone> lPhones;
         int index_id;

         // This read throws itself when loggedInUserId or user_id is below 1.
         lPhones = Phone.PhonePlusTypeGetByUser(school_id.Value, loggedInUserId, user_id.Value, eTypeOfPermission.writable);
         index_id = lPhones.Where(ph => ph.phone_type_id == phone_type_id).Select(ph => ph.phone_index_id).FirstOrDefault();
         if (index_id == 0) { throw new cBLException("no phone index available"); }

         CheckEditAccessSecurity(loggedInUserId, user_id.Value, school_id.Value);
         DbProviderFactory.GetDbProvider(Convert.ToInt32(school_id.Value)).PhoneUpdate(loggedInUserId, this, index_id);

         return phone_id.Value;
      }

      #endregion

      #region Statics

      /// <summary>
      /// Checks permission for the given type and delete mode before the provider delete, which
      /// receives the mode as its integer value. No id range checks are made here.
      /// </summary>
      public static void PhoneDelete(int schoolId, int loggedInUserId, int userId, int phoneId, int phoneTypeId, DeleteMode delMode)
      {
         CheckDeleteOrShareAccessSecurity(loggedInUserId, userId, schoolId, phoneTypeId, delMode);

         DbProviderFactory.GetDbProvider(schoolId).PhoneDelete(loggedInUserId, userId, phoneId, phoneTypeId, (int)delMode);
      }

      /// <summary>
      /// Adds a further type link to an existing phone. All three ids must be positive. Any link
      /// already found for that user and type aborts the call, naming the first match's type in the
      /// message. DeleteMode.none keeps the permission check against the link's owner.
      /// </summary>
      public static void PhoneIndexAdd(int schoolId, int loggedInUserId, IPhoneTypeLink phoneLink)
      {
         if (phoneLink.user_id == null || phoneLink.user_id < 1)
            throw new cBLException("phoneLink.user_id must be greater than zero.", ExceptionCode.IllegalNullPropertyValue);

         if (phoneLink.phone_id == null || phoneLink.phone_id < 1)
            throw new cBLException("phoneLink.phone_id must be greater than zero.", ExceptionCode.IllegalNullPropertyValue);

         if (phoneLink.phone_type_id == null || phoneLink.phone_type_id < 1)
            throw new cBLException("phoneLink.phone_type_id must be greater than zero.", ExceptionCode.IllegalNullPropertyValue);

         List<PhoneTypeLink> phoneList = PhoneTypeLink.PhoneTypeLinkGet(schoolId, phoneLink.user_id.Value, phoneLink.phone_type_id.Value, cNull.NullInteger);

         if (phoneList.Count > 0)
            throw new cBLException("phoneLink.phone_type_id.  User " + phoneLink.user_id.Value + " already has an phone number of type " + phoneList[0].phone_type, ExceptionCode.MissingParentElement);

         CheckDeleteOrShareAccessSecurity(loggedInUserId, phoneLink.user_id.Value, schoolId, phoneLink.phone_type_id.Value, DeleteMode.none);

         DbProviderFactory.GetDbProvider(schoolId).PhoneIndexAdd(loggedInUserId, phoneLink);
      }

      /// <summary>
      /// Copies or shares a phone: copyShare is handed to the provider unchanged and the id it
      /// returns is passed back. Because the mode is share, the permission check loads the caller's
      /// rights against the caller's own profile, not against userId.
      /// </summary>
      public static int PhoneCopyShare(int schoolId, int loggedInUserId, int userId, int phoneId, int phoneTypeId, int copyShare)
      {
         if (userId < 1)
            throw new cBLException("userId must be not null and greater than zero.", ExceptionCode.IllegalNullPropertyValue);

         if (phoneId < 1)
            throw new cBLException("phoneId must be not null and greater than zero.", ExceptionCode.IllegalNullPropertyValue);

         if (phoneTypeId < 1)
            throw new cBLException("phoneTypeId must be not null and greater than zero.", ExceptionCode.IllegalNullPropertyValue);

         CheckDeleteOrShareAccessSecurity(loggedInUserId, userId, schoolId, phoneTypeId, DeleteMode.share);

         var copyId = DbProviderFactory.GetDbProvider(schoolId).PhoneCopyShare(loggedInUserId, userId, phoneId, phoneTypeId, copyShare);

         return copyId;
      }

      /// <summary>
      /// For readonlyview, the phone is first filled to learn its owner, and the owner's published
      /// fields for the viewer are fetched. A second reader over the same phone is then wrapped in
      /// PublishedFieldsEnforcer, so the final fill sees the record only if its type is published.
      /// Other permissions read the row directly. The finally block disposes resultReader on both
      /// paths, exceptions included.
      /// </summary>
      public static Phone PhoneGet(int schoolId, int loggedInUserId, int phoneId, eTypeOfPermission ePermission)
      {
         if (phoneId < 1)
            throw new cBLException("Phone ID must be not null and greater than zero.", ExceptionCode.NullReferenceReturn);

         IDataReader resultReader = null;
         try
         {
            if (ePermission == eTypeOfPermission.readonlyview)
            {
               using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).PhoneGet(phoneId))
               {
                  var phone = cCBO.FillType<Phone>(dr);
                  // Without an owner the published fields cannot be resolved, so the phone is
                  // rejected.
                  if (phone.user_id == null)
                  {
                     throw new cBLException("Phone has no owner", ExceptionCode.NullReferenceReturn);
                  }
                  var userId = Convert.ToInt32(phone.user_id.Value);
                  var publishedFieldsHelper = new PublishedFieldsHelper(schoolId);
                  var access = publishedFieldsHelper.GetPublishedFields(loggedInUserId, userId);

                  IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).PhoneGet(phoneId);
                  {
                     resultReader = new PublishedFieldsEnforcer(dataReader, access);
                  }
               }
            }
            else
            {
               resultReader = DbProviderFactory.GetDbProvider(schoolId).PhoneGet(phoneId);
            }

            return cCBO.FillType<Phone>(resultReader);
         }
         finally
         {
            if (resultReader != null)
               resultReader.Dispose();
         }
      }

      /// <summary>
      /// The provider rows are buffered in a DataTable so they can be read twice: once to fill
      /// Phone objects and once, row by row, to build type links. A phone appears once per type and
      /// per shared user. The second pass keeps one object per consecutive phone_id and
      /// phone_type_id pair, and readonlyview callers then get the view-filtered list. phoneId is
      /// passed through to the provider query.
      /// </summary>
      public static List<Phone> PhonePlusTypeGetByUser(int schoolId, int loggedInUserId, int userId, eTypeOfPermission ePermission, int? phoneId = null)
      {
         if (loggedInUserId < 1)
            throw new cBLException("Not Logged in.", ExceptionCode.NullReferenceReturn);

         if (userId < 1)
            throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.NullReferenceReturn);

         cList<Phone> finalPhoneList;
         using (DataTable phoneDataTable = new DataTable())
         {
            using (IDataReader phoneListDataReader = DbProviderFactory.GetDbProvider(schoolId).PhonePlusTypeGetByUser(userId, loggedInUserId, phoneId))
            {
               // A null reader leaves the table empty, and the method then returns an empty list.
               if (phoneListDataReader != null)
                  phoneDataTable.Load(phoneListDataReader);
            }

            List<Phone> prePhoneList = cCBO.FillList<Phone>(phoneDataTable.CreateDataReader(), false);
            // These hold the previous row's keys, so a link is added only when the keys change
            // from one row to the next.
            int phId = -1, phtId = -1, shared_uid = -1;
            PhoneTypeLink ptl = null;

            #region linkPhoneType

            // link up phone_type objects with each phone object. This must be done before finalPhoneList is constructed.

            foreach (Phone ph in prePhoneList)
            {
               // For example, rows (id 5, type 1, shared 7) then (5, 1, 8) give the first matching
               // phone one owner link plus shared links for users 7 and 8. A repeated (5, 1, 8)
               // row adds nothing new.
               foreach (DataRow dataRow in phoneDataTable.Rows)
               {
                  if ((int)dataRow["id"] == ph.phone_id
                      && (int)dataRow["phone_type_id"] == ph.phone_type_id)
                  {
                     if ((int)dataRow["id"] != phId || (int)dataRow["phone_type_id"] != phtId)
                     {
                        ptl = new PhoneTypeLink
                        {
                           user_id = userId,
                           phone_type_id = ph.phone_type_id,
                           phone_type = dataRow["phone_type"].ToString()
                        };
                        ph.phone_type_links_to_create.Add(ptl);
                     }

                     // A DBNull shared_user_id turns into an empty string, so rows without a
                     // shared user stop here before the int cast. A row sharing with the owner is
                     // skipped.
                     if (!String.IsNullOrEmpty(dataRow["shared_user_id"].ToString()) && userId != (int)dataRow["shared_user_id"])
                     {
                        if ((int)dataRow["phone_type_id"] != phtId || phId != (int)dataRow["id"] || shared_uid != (int)dataRow["shared_user_id"])
                        {
                           ptl = new PhoneTypeLink
                           {
                              user_id = (int)dataRow["shared_user_id"],
                              phone_type = dataRow["shared_phone_type"].ToString(),
                              phone_type_id = (int)dataRow["phone_type_id"],
                              Shared = Convert.ToBoolean(dataRow["shared"]),
                              DisplayShared = Convert.ToBoolean(dataRow["display_shared"]),
                              SharedUser = dataRow["shared_user"].ToString(),
                              SharedRelationShip = dataRow["shared_relationship"].ToString()
                           };
                           ph.phone_type_links_to_create.Add(ptl);
                        }
                        else if (ptl != null && Convert.ToBoolean(dataRow["display_shared"]))
                        {
                           ptl.DisplayShared = true;
                        }
                     }
                  }
                  phId = (int)dataRow["id"];
                  phtId = (int)dataRow["phone_type_id"];
                  // A DBNull becomes -1, so the next row that has a shared user counts as a
                  // change.
                  shared_uid = dataRow["shared_user_id"] != (object)DBNull.Value ? Convert.ToInt32(dataRow["shared_user_id"]) : -1;
               }
            }
            #endregion

            #region prePhoneList

            // Reset so the first phone is always kept. Each phone is compared only with the
            // previous one, so duplicates are dropped only when adjacent.
            phId = -1;
            phtId = -1;

            finalPhoneList = new cList<Phone>();
            foreach (Phone ph in prePhoneList)
            {
               if (ph.phone_id != phId || ph.phone_type_id != phtId)
               {
                  // The ids are stamped so that later update and delete calls on these objects
                  // have the values they read through .Value.
                  ph.school_id = schoolId;
                  ph.user_id = userId;
                  finalPhoneList.Add(ph);
                  phId = Convert.ToInt32(ph.phone_id.Value);
                  phtId = Convert.ToInt32(ph.phone_type_id);
               }
            }

            if (ePermission == eTypeOfPermission.readonlyview)
            {
               finalPhoneList = CheckViewAccessSecurity(finalPhoneList, loggedInUserId, userId, schoolId);
            }

            #endregion

         }
         return finalPhoneList;
      }

      [Obsolete("Use PhoneType.GetTypes")]
      public static List<PhoneType> PhoneTypeGetList(int schoolId)
      {
         IDataReader phoneTypeList = DbProviderFactory.GetDbProvider(schoolId).PhoneTypeGet();
         return cCBO.FillList<PhoneType>(phoneTypeList);
      }

      /// <summary>
      /// Fills phones straight from the provider, with no id check and no access filtering.
      /// </summary>
      public static List<Phone> PhoneGetUserId(int schoolId, int loggedInUserId, int userId)
      {
         var phoneList = DbProviderFactory.GetDbProvider(schoolId).PhoneGetUser(userId);
         List<Phone> phone = cCBO.FillList<Phone>(phoneList);
         return phone;
      }


      #endregion Statics

      #region Helpers

      /// <summary>
      /// Writes links as Data elements with user_id and phone_type_id attributes inside an Index
      /// element, skipping links whose ids are null or not positive. For example, links (12, 3) and
      /// (12, 0) give a single Data element for (12, 3). The declaration is omitted, so the string
      /// starts at the Index element.
      /// </summary>
      private string GeneratePhoneIndexXml()
      {
         var stringBuilder = new StringBuilder();
         var xmlData = new XmlWriterSettings
         {
            CheckCharacters = true,
            CloseOutput = true,
            OmitXmlDeclaration = true
         };

         using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlData))
         {
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Index");

            foreach (PhoneTypeLink pi in phone_type_links_to_create)
            {
               if (pi.user_id != null && pi.user_id > 0 && pi.phone_type_id != null && pi.phone_type_id > 0)
               {
                  xmlWriter.WriteStartElement("Data");
                  xmlWriter.WriteAttributeString("user_id", pi.user_id.ToString());
                  xmlWriter.WriteAttributeString("phone_type_id", pi.phone_type_id.ToString());
                  xmlWriter.WriteEndElement();
               }
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
         }
         return stringBuilder.ToString();
      }

      /// <summary>
      /// Keeps each phone the single-phone check returns and drops those it turns into null,
      /// preserving order.
      /// </summary>
      private static cList<Phone> CheckViewAccessSecurity(List<Phone> phoneList, int userId, int viewUserId, int schoolId)
      {
         var returnList = new cList<Phone>();

         foreach (Phone item in phoneList)
         {
            Phone checkedPhone = CheckViewAccessSecurity(item, userId, viewUserId, schoolId);
            if (checkedPhone != null)
            {
               returnList.Add(checkedPhone);
            }
         }

         return returnList;
      }

      /// <summary>
      /// Loads the viewer's profile and publish rights toward viewUserId, then drops the phone if
      /// it has no type links or if the type of its first link is not visible. Non-admins keep
      /// SharedUser and SharedRelationShip only on links whose DisplayShared is set. Rights and
      /// admin status are reloaded for every phone.
      /// </summary>
      private static Phone CheckViewAccessSecurity(Phone phoneObj, int userId, int viewUserId, int schoolId)
      {
         var fieldAccess = new FieldAccess();
         fieldAccess.GetProfileFields(userId, viewUserId, schoolId);
         fieldAccess.GetPublishFields(userId, viewUserId, schoolId);
         bool userIsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

         if (phoneObj.phone_type_links_to_create == null || phoneObj.phone_type_links_to_create.Count < 1)
         {
            phoneObj = null;
         }
         else if (!fieldAccess.CheckViewAccess(FieldAccess.GetPhoneField(phoneObj.phone_type_links_to_create[0].phone_type.ToString()), true, userIsAdmin, FieldAccess.FieldAccessType.publish_or_profile))
         {
            phoneObj = null;
         }

         if (phoneObj != null)
         {   // Blank out shared user details for unauthorized users
            foreach (var phoneTypeLink in phoneObj.phone_type_links_to_create)
            {
               if (!userIsAdmin && !phoneTypeLink.DisplayShared)
               {
                  phoneTypeLink.SharedUser = null;
                  phoneTypeLink.SharedRelationShip = null;
               }
            }
         }

         return phoneObj;
      }

      /// <summary>
      /// The external-system user and school admins pass. For anyone else, the type name is taken
      /// from the first type link or, failing that, looked up by phone_type_id. It must map to a
      /// profile field the caller can access, or DenyUserAccess is thrown; GetPhoneType itself
      /// throws when no type is found.
      /// </summary>
      private void CheckEditAccessSecurity(int userId, int editUserId, int schoolId)
      {
         if (userId != Relationship.UserIdForExternalSystem)
         {
            var fieldAccess = new FieldAccess();
            fieldAccess.GetProfileFields(userId, editUserId, schoolId);
            fieldAccess.GetPublishFields(userId, editUserId, schoolId);
            var userIsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            if (!userIsAdmin)
            {
               var phoneType = GetPhoneType(userId, schoolId, phone_type_id, phone_type_links_to_create);

               if (fieldAccess.hasProfileFieldAccess(FieldAccess.GetPhoneField(phoneType)))
                  return;
               
               throw new cBLException("Phone type not editable.", ExceptionCode.DenyUserAccess);
            }
         }
      }

      /// <summary>
      /// Same rule as the edit check, but the type comes only from the id. In share mode,
      /// editUserId is replaced by userId, so the rights loaded are the caller's toward themselves.
      /// </summary>
      private static void CheckDeleteOrShareAccessSecurity(int userId, int editUserId, int schoolId, int phoneTypeId, DeleteMode delMode)
      {
         if (delMode == DeleteMode.share)
         {
            editUserId = userId;
         }
         if (userId != Relationship.UserIdForExternalSystem)
         {
            var fieldAccess = new FieldAccess();
            fieldAccess.GetProfileFields(userId, editUserId, schoolId);
            fieldAccess.GetPublishFields(userId, editUserId, schoolId);
            var userIsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            if (!userIsAdmin)
            {
               var phoneType = GetPhoneType(userId, schoolId, phoneTypeId, null);

               if (fieldAccess.hasProfileFieldAccess(FieldAccess.GetPhoneField(phoneType)))
                  return;

               throw new cBLException("Phone type not editable.", ExceptionCode.DenyUserAccess);
            }
         }
      }

      /// <summary>
      /// Prefers the name on the first given link; otherwise it matches phoneTypeId against the
      /// school's types, and the last match wins. It throws when there is no named link and
      /// phoneTypeId is 0 or less, or when the id is not in the list.
      /// </summary>
      private static string GetPhoneType(int loggedInUserId, int schoolId, int phoneTypeId, List<PhoneTypeLink> phoneTypeList)
      {
         string phoneType = null;

         if (phoneTypeList != null && phoneTypeList.Count > 0 && !string.IsNullOrEmpty(phoneTypeList[0].phone_type))
            phoneType = phoneTypeList[0].phone_type.ToString(System.Globalization.CultureInfo.InvariantCulture);
         else if (phoneTypeId > 0)
         {
            List<PhoneType> loc = PhoneType.GetTypes(schoolId, loggedInUserId);
            foreach (PhoneType pt in loc)
            {
               if (pt.phone_type_id == phoneTypeId)
                  phoneType = pt.phone_type;
            }
         }
         else
            throw new cBLException("No Phone type specified.", ExceptionCode.IllegalNullPropertyValue);

         if (phoneType == null)
            throw new cBLException("Cannot find phone type.", ExceptionCode.IllegalNullPropertyValue);

         return phoneType;
      }

      #endregion Helpers

      #endregion Methods

      #region Properties

      /// <summary>
      /// Mapped from both a phone_id and an id column; the by-user rows are read by id.
      /// </summary>
      [DALColumn("phone_id")]
      [DataMember(Name = "PhoneId")]
      [DALColumn("id")]
      public int? phone_id { get { return internal_id; } set { internal_id = value; } }

      [WebApiNotExposed]
      public int? user_id { get; set; }

      /// <summary>
      /// Every set marks the object dirty and stores the text after ScrubText.
      /// </summary>
      [DataMember(Name = "PhoneNumber")]
      public string phone_number { get { return _phone_number; } set { MakeDirty(); _phone_number = sellaRel.nTools.StringUtility.ScrubText(value); } }

      [DBNotExposed]
      [DataMember(Name = "Type")]
      public string phone_type { get { return _phone_type; } set { MakeDirty(); _phone_type = value; } }

      /// <summary>
      /// Not sent to the database as a phone column. It selects the index on update and the type
      /// for access checks.
      /// </summary>
      [DataMember(Name = "TypeId")]
      [DBNotExposed]
      public int phone_type_id { get; set; }

      [WebApiNotExposed]
      public bool? fax_ind { get { return _fax_ind; } set { MakeDirty(); _fax_ind = value; } }

      [DBNotExposed]
      [DataMember(Name = "InsertedBy")]
      public override string insert_by { get { return base.insert_by; } set { base.insert_by = sellaRel.nTools.StringUtility.ScrubText(value); } }
      [DBNotExposed]
      [DataMember(Name = "ModifiedBy")]
      public override string modified_by { get { return base.modified_by; } set { base.modified_by = sellaRel.nTools.StringUtility.ScrubText(value); } }

      [DBNotExposed]
      [DataMember(Name = "LastModifyDate")]
      public override DateTime? modified_date { get { return base.modified_date; } set { base.modified_date = value; } }

      [DALColumn("shared")]
      [WebApiNotExposed]
      [DBNotExposed]
      public bool shared_ind { get; set; }

      /// <summary>
      /// Starts as an empty list from the field initializer, so new objects can Add to it and run
      /// Exists on it.
      /// </summary>
      [WebApiNotExposed]
      [DBNotExposed(true)]
      [DataMember(Name = "PhoneTypeLink")]
      public List<PhoneTypeLink> phone_type_links_to_create { get { return _phoneTypeLinksToCreate; } set { MakeDirty(); _phoneTypeLinksToCreate = value; } }

      /// <summary>
      /// Set by the by-user read; UpdateObject passes the matching value to the provider to pick
      /// which type link to update.
      /// </summary>
      [DataMember(Name = "PhoneIndexId")]
      [WebApiNotExposed]
      public int phone_index_id { get; set; }
      #endregion

      #region Nested type: Factory

      /// <summary>
      /// Only integer ids are served. ePermission decides whether PhoneGet applies published-field
      /// filtering, and requestedProperties is ignored.
      /// </summary>
      public class Factory : IBaseFactory<IBaseObj>
      {

         #region IBaseFactory<IBaseObj> Members

         public IBaseObj getById(int SchoolId, int loggedInUserId, int objId, eTypeOfPermission ePermission, List<string> requestedProperties)
         {
            return PhoneGet(SchoolId, loggedInUserId, objId, ePermission);
         }

         public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, eTypeOfPermission ePermission, List<string> requestedProperties)
         {
            throw new NotSupportedException();
         }

         #endregion
      }



      #endregion

      #region Nested type: PublishedFieldsEnforcer

      /// <summary>
      /// Reader wrapper used by PhoneGet for read-only views; it allows every column and decides
      /// per record.
      /// </summary>
      public class PublishedFieldsEnforcer : PublishedFieldsDataReader
      {

         private readonly FieldAccess _access;

         public PublishedFieldsEnforcer(IDataReader dataReader, FieldAccess access)
            : base(dataReader)
         {
            _access = access;

         }

         protected override bool IsFieldAllowed(string name)
         {
            return true;
         }

         /// <summary>
         /// A record is allowed only if its phone_type names a phone field the viewer has publish
         /// view access to. A missing or empty type hides it.
         /// </summary>
         protected override bool isRecordAllowed()
         {
            var phoneType = GetPhoneType();
            if (string.IsNullOrEmpty(phoneType)) return false;

            return (_access.hasFieldViewAccess(FieldAccess.GetPhoneField(phoneType), 
               FieldAccess.FieldAccessType.publish));
         }

         /// <summary>
         /// Returns null when the reader has no phone_type column, whether the lookup reports that
         /// with ArgumentException or IndexOutOfRangeException.
         /// </summary>
         private string GetPhoneType()
         {
            int index;
            try
            {
               index = _dr.GetOrdinal("phone_type");
            }
            catch (ArgumentException)
            {
               return null;
            }
            catch (IndexOutOfRangeException)
            {
               return null;
            }
            var result = _dr.GetString(index);
            return result;


         }

      }

      #endregion



      #region Nested type: ByType

      /// <summary>
      /// Only matches phones that have a type link accepted by PhoneTypeLink.ByType's Only for the
      /// single stored name; Except is its negation. With the parameterless constructor, the name
      /// stays null.
      /// </summary>
      public class ByType
      {
         private string _phone_type;
         public Predicate<Phone> Only;
         public Predicate<Phone> Except;

         public ByType()
         {
            Only = _Only;
            Except = _Except;
         }

         public ByType(string phone_type)
         {
            Only = _Only;
            Except = _Except;
            _phone_type = phone_type;
         }

         public bool _Only(Phone ph) { return ph.phone_type_links_to_create.Exists(new PhoneTypeLink.ByType(new[] { _phone_type }).Only); }
         public bool _Except(Phone ph) { return !_Only(ph); }

      }
      #endregion


      #region Nested type: ById

      /// <summary>
      /// Only compares phone_id.Value with the stored id, which is 0 after the parameterless
      /// constructor; Except negates it.
      /// </summary>
      public class ById
      {
         private int _phone_id;
         public Predicate<Phone> Only;
         public Predicate<Phone> Except;

         public ById()
         {
            Only = _Only;
            Except = _Except;
         }

         public ById(int phone_id)
         {
            Only = _Only;
            Except = _Except;
            _phone_id = phone_id;
         }

         public bool _Only(Phone link) { return link.phone_id.Value == _phone_id; }
         public bool _Except(Phone link) { return !_Only(link); }

      }

      #endregion

      #region Fields

      private string _phone_number;
      private bool? _fax_ind;
      private string _phone_type;
      private List<PhoneTypeLink> _phoneTypeLinksToCreate = new List<PhoneTypeLink>();

      #endregion
   }
}
