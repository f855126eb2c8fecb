/*
 * Represents one emergency contact row, either a phone entry or an email entry, filled from result
 * columns through DALColumn and serialized through DataMember. EmergencyContactPhoneGet and
 * EmergencyContactEmailGet follow the same path: log the view, require a non-zero userId, resolve
 * the school's provider, fill a list, optionally filter it by field access, then stamp school_id
 * and UserId on every remaining item. Filtering runs only for eTypeOfPermission.ViewPublishInd and
 * goes through the two CheckViewAccessSecurity overloads. Both overloads read the thread-static
 * flags _bUsePublishFields and _bIsAdmin, so the callers set those flags before calling them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using sellaRel.nAuthorization;

namespace sellaRel.nUserManagement
{
    [DataContract(Namespace = "", Name = "EmergencyContact")]
    public class EmergencyContact : BaseObj
    {
        #region private Field Declarations
        private string _phoneNumber;
        /// <summary>
        /// ThreadStatic gives each thread its own copy, so requests on different threads do not see
        /// each other's flag values.
        /// </summary>
        [ThreadStatic]
        private static bool _bUsePublishFields = false;
        [ThreadStatic]
        private static bool _bIsAdmin = false;
        #endregion private Field Declarations

        #region Public Field Declaration
        public EmcTypeId ContactTypeId { get; set; }
        #endregion Public Field Declaration

        #region public properties
        #region Attributes
        [DALColumn("user_id")]
        [DataMember()]
        /// <summary>
        /// Holds the user id.
        /// </summary>
        public int UserId { get; set; }

        [DALColumn("contact_id")]
        [DataMember()]
        /// <summary>
        /// Holds the contact id.
        /// </summary>
        public int ContactId { get; set; }

        [DALColumn("contact_email_id")]
        [DataMember]
        public int ContactEmailId { get; set; }

        [DALColumn("contact_phone_id")]
        [DataMember]
        public int ContactPhoneId { get; set; }

        [DALColumn("user_contact_id")]
        [DataMember()]
        /// <summary>
        /// Holds the user contact id.
        /// </summary>
        public int UserContactId { get; set; }

        [DALColumn("firstname")]
        [DataMember()]
        /// <summary>
        /// Holds the firstname.
        /// </summary>
        public string FirstName { get; set; }

        [DALColumn("lastname")]
        [DataMember()]
        /// <summary>
        /// Holds the lastname.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// The property carries two DALColumn names. The save XML writes it back under
        /// rel_description.
        /// </summary>
        [DALColumn("rel_description")]
        [DALColumn("relationship")]
        [DataMember()]
        /// <summary>
        /// Holds the relationship.
        /// </summary>
        public string Relationship { get; set; }

        [DALColumn("rel_user_id")]
        [DataMember()]
        public int RelationshipUserId { get; set; }

        [DALColumn("rel_id")]
        [DataMember()]
        /// <summary>
        /// Holds the relationship id.
        /// </summary>
        public int RelationshipId { get; set; }

        public bool InactiveInd { get; set; }

        public bool PublishInd { get; set; }

        /// <summary>
        /// DeleteInd has no DALColumn attribute. Its value arrives through DataMember, and the
        /// manager's XML builders send it as delete_ind.
        /// </summary>
        [DataMember]
        public bool DeleteInd { get; set; }

        /// <summary>
        /// The DataMember Name fixes the wire name as ContactCallDialerInd, so renaming the C#
        /// property does not change the serialized name.
        /// </summary>
        [DALColumn("call_dialer_ind")]
        [DataMember(Name="ContactCallDialerInd")]
        public CallDialerType ContactCallDailerInd { get; set; }

        [DataMember(Name = "Email")]
        [DALColumn("email")]
        public string Email { get; set; }

        [DALColumn("phone_number")]
        [DataMember()]
        /// <summary>
        /// Holds the phone number.
        /// </summary>
        public string PhoneNumber
        {
            // CheckViewAccessSecurity sets this to null when phone data is hidden, so a caller can
            // receive null here.
            get
            {
                return this._phoneNumber;
            }
            set
            {
                this._phoneNumber = value;
            }
        }

        [DALColumn("phone_type")]
        [DataMember(Name = "PhoneType")]
        public string PhoneType { get; set; }

        [DataMember]
        [DALColumn("phone_index_id")]
        public int PhoneIndexId { get; set; }

        [DALColumn("phone_id")]
        [DataMember()]
        public int PhoneId { get; set; }

        [DALColumn("sort_order")]
        [DataMember(Name = "SortOrder")]
        public int SortOrder { get; set; }

        #endregion Attributes
        #endregion public properties

        #region public methods

        #region PHONE Methods

        /// <summary>
        /// The method returns phone data of the EmergencyContact as List objects.
        /// </summary>
        /// <returns></returns>
        public static List<EmergencyContact> EmergencyContactPhoneGet(int schoolId, int loggedInUserId, int userId, eTypeOfPermission ePermission)
        {
            // Logging runs before validation, so a request with userId 0 is still logged before it
            // throws.
            cLogger.LogBLAction(schoolId, userId, "EmergencyContactGetList", cEnum.ActionType.View);

            // Zero is treated as a missing user id, and the call fails with ReqFieldMissing.
            if (userId == 0)
                throw new cBLException("user_id is required.", ExceptionCode.ReqFieldMissing);

            // The cast throws InvalidCastException if the school's provider does not implement
            // IDbDataProviderForEmergencyContact.
            IDbDataProviderForEmergencyContact dataProvider = (IDbDataProviderForEmergencyContact)DbProviderFactory.GetDbProvider(schoolId);

            List<EmergencyContact> emcList = cCBO.FillList<EmergencyContact>(dataProvider.EmergencyContactPhoneGet(userId, loggedInUserId));

            // Only ViewPublishInd triggers field-level filtering. Any other permission value
            // returns every row the provider gave.
            if (ePermission == eTypeOfPermission.ViewPublishInd)
            {
                // Both flags must be set before CheckViewAccessSecurity runs, because the per-item
                // overload reads them instead of taking them as arguments.
                _bUsePublishFields = true;
                // The false assigned here is overwritten inside the list overload by
                // AccessFuncs.UserIsAdminInCategory.
                _bIsAdmin = false;
                // loggedInUserId becomes the overload's userId and the viewed userId becomes
                // viewUserId, so access is checked for the viewer against the profile being
                // viewed.
                emcList = CheckViewAccessSecurity(emcList, loggedInUserId, userId, schoolId);
            }

            // The loop runs after filtering, so rows dropped by the security check are never
            // stamped. UserId is overwritten with the requested userId, whatever the user_id
            // column held.
            foreach (EmergencyContact emc in emcList)
            {
                emc.school_id = schoolId;
                emc.UserId = userId;
            }
            return emcList;
        }
        #endregion PHONE Methods

        #region Email Method

        /// <summary>
        /// The method returns EmergencyContact Email data as List objects.
        /// </summary>
        /// <returns></returns>
        public static List<EmergencyContact> EmergencyContactEmailGet(int schoolId, int loggedInUserId, int userId, eTypeOfPermission ePermission)
        {
            // The same action name, EmergencyContactGetList, is logged here as in the phone
            // method, so log entries do not tell phone reads from email reads.
            cLogger.LogBLAction(schoolId, userId, "EmergencyContactGetList", cEnum.ActionType.View);

            if (userId == 0)
                throw new cBLException("user_id is required.", ExceptionCode.ReqFieldMissing);

            IDbDataProviderForEmergencyContact dataProvider = (IDbDataProviderForEmergencyContact)DbProviderFactory.GetDbProvider(schoolId);

            // Only the provider method differs from EmergencyContactPhoneGet. Validation,
            // filtering and stamping run the same way.
            List<EmergencyContact> emcList = cCBO.FillList<EmergencyContact>(dataProvider.EmergencyContactEmailGet(userId, loggedInUserId));

            if (ePermission == eTypeOfPermission.ViewPublishInd)
            {
                _bUsePublishFields = true;
                _bIsAdmin = false;
                emcList = CheckViewAccessSecurity(emcList, loggedInUserId, userId, schoolId);
            }

            foreach (EmergencyContact emc in emcList)
            {
                emc.school_id = schoolId;
                emc.UserId = userId;
            }
            return emcList;
        }
        #endregion Email Method

        #region CheckViewAccessSecurity
        /// <summary>
        /// Builds one FieldAccess for the whole list and loads both profile and publish fields
        /// once, then checks each item with it. Items for which the per-item overload returns null
        /// are left out of the returned list.
        /// </summary>
        private static cList<EmergencyContact> CheckViewAccessSecurity(List<EmergencyContact> ecList, int userId, int viewUserId, int schoolId)
        {
            cList<EmergencyContact> ecListCopy = new cList<EmergencyContact>();
            FieldAccess access = new FieldAccess();
            // Profile fields and then publish fields are loaded here, before any CheckViewAccess
            // call reads them.
            access.GetProfileFields(userId, viewUserId, schoolId);
            access.GetPublishFields(userId, viewUserId, schoolId);
            // The admin status is computed for the viewer, userId, in this school, and stored in
            // the thread-static flag the per-item check reads.
            _bIsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            foreach (EmergencyContact ec in ecList)
            {
                EmergencyContact ecCopy = CheckViewAccessSecurity(ec, userId, viewUserId, schoolId, access);

                // Null means neither phone nor email may be shown, so the whole contact is
                // dropped.
                if (ecCopy != null)
                {
                    ecListCopy.Add(ecCopy);
                }
            }
            return ecListCopy;
        }

        /// <summary>
        /// Checks the permission and removes fields that are restricted. If returns null, it must not be displayed.
        /// </summary>
        /// <param name="ecObj"></param>
        /// <param name="userId"></param>
        /// <param name="viewUserId"></param>
        /// <param name="schoolId"></param>
        /// <param name="access"></param>
        /// <returns></returns>
        private static EmergencyContact CheckViewAccessSecurity(EmergencyContact ecObj, int userId, int viewUserId, int schoolId, FieldAccess access)
        {
            // When no FieldAccess is passed, one is built and loaded here the same way as in the
            // list overload.
            if (access == null)
            {
                access = new FieldAccess();
                access.GetProfileFields(userId, viewUserId, schoolId);
                access.GetPublishFields(userId, viewUserId, schoolId);
            }

            // Decision table, with phone visibility checked before email. Neither visible: return
            // null. Only email visible: clear PhoneNumber and PhoneType. Only phone visible: clear
            // Email. Both visible: return the object unchanged. For example, with ec_phone denied
            // and ec_email allowed, the second branch runs and the contact keeps only its email.
            if (!access.CheckViewAccess(FieldAccess.FieldList.ec_phone, _bUsePublishFields, _bIsAdmin) &&
                !access.CheckViewAccess(FieldAccess.FieldList.ec_email, _bUsePublishFields, _bIsAdmin))
            {
                ecObj = null;
            }
            else if (!access.CheckViewAccess(FieldAccess.FieldList.ec_phone, _bUsePublishFields, _bIsAdmin)
                && access.CheckViewAccess(FieldAccess.FieldList.ec_email, _bUsePublishFields, _bIsAdmin))
            {
                // The cleared fields are set on the same object that came from the list, so that
                // instance is changed in place.
                ecObj.PhoneNumber = null;
                ecObj.PhoneType = null;
            }
            else if (!access.CheckViewAccess(FieldAccess.FieldList.ec_email, _bUsePublishFields, _bIsAdmin)
                && access.CheckViewAccess(FieldAccess.FieldList.ec_phone, _bUsePublishFields, _bIsAdmin))
            {
                ecObj.Email = null;
            }
            return ecObj;
        }
        #endregion
        #endregion public methods
    }
}
