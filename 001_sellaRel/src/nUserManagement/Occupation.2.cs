/*
 * Represents one occupation record of a user, with attributes that map each property to
 * data-contract names and database columns, and handles reading, writing and deleting these
 * records through the school's database provider. Reads go through OccupationGet and its wrappers,
 * which fill a list from the provider. For organization-level permission they then pass it through
 * CheckViewAccessSecurity, which nulls each field the viewer can neither view nor reach through
 * profile-field access. The protected overrides NewRecordValidation and UpdateRecordValidation
 * check ids and reject values the caller may not edit, and CreateObject and UpdateObject hand the
 * object to the provider. The per-thread UsePublishFields and IsAdmin flags carry state from the
 * reading methods into the per-item view check, so they are set before filtering.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using sellaRel.nBlExceptions;

namespace sellaRel.nUserManagement
{
    [DataContract(Namespace = "")]
    public class Occupation : BaseObj, quateBex.nBusObjInterfaces.nUserManagement.IOccupation
    {
        #region Properties
        /// <summary>
        /// Owner of the occupation; OccupationPlusTypeGetByUser fills it after a read, and both
        /// record validations require it to be at least 1 and pass it to the edit check as the
        /// viewed user. Each set marks the object dirty.
        /// </summary>
        [DataMember(Name = "UserId")]
        [WebApiNotExposed]
        public Nullable<int> user_id
        {
            get { return _userId; }
            set { _userId = value; MakeDirty(); }
        }
        /// <summary>
        /// Hydrated from the user_occupation_id column and kept out of the web API; unlike most
        /// properties here it has no DBColumn attribute.
        /// </summary>
        [DALColumn("user_occupation_id")]
        [WebApiNotExposed]
        [DataMember(Name = "UserOccupationId")]
        public Nullable<int> UserOccupatoinId
        {
            get { return _userOccupationId; }
            set { _userOccupationId = value; MakeDirty(); }
        }
        [DataMember(Name = "BusinessUrl")]
        [DBColumn("business_url")]
        public string business_url
        {
            get { return _businessUrl; }
            set
            {
                // Most string setters pass the value through ScrubText before storing it and then
                // mark the object dirty; job_function is the exception and stores its value as
                // given.
                _businessUrl = sellaRel.nTools.StringUtility.ScrubText(value);
                MakeDirty();
            }
        }
        [DBColumn("job_title")]
        [DataMember(Name = "JobTitle")]
        public string job_title
        {
            get { return _jobTitle; }
            set
            {
                _jobTitle = sellaRel.nTools.StringUtility.ScrubText(value);
                MakeDirty();
            }
        }
        [DataMember(Name = "BusinessName")]
        [DBColumn("business_name")]
        public string business_name
        {
            get { return _businessName; }
            set
            {
                _businessName = sellaRel.nTools.StringUtility.ScrubText(value);
                MakeDirty();
            }
        }
        /// <summary>
        /// industry, organization, occupation and specialty carry a DataMember name but no DBColumn
        /// attribute, unlike the other scrubbed strings.
        /// </summary>
        [DataMember(Name = "Industry")]
        public string industry
        {
            get { return _industry; }
            set
            {
                _industry = sellaRel.nTools.StringUtility.ScrubText(value);
                MakeDirty();
            }
        }
        [DataMember(Name = "Organization")]
        public string organization
        {
            get { return _organization; }
            set
            {
                _organization = sellaRel.nTools.StringUtility.ScrubText(value);
                MakeDirty();
            }
        }
        [DataMember(Name = "Occupation")]
        public string occupation
        {
            get { return _occupation; }
            set
            {
                _occupation = sellaRel.nTools.StringUtility.ScrubText(value);
                MakeDirty();
            }
        }
        /// <summary>
        /// The business id lives in the inherited internal_id, so it doubles as the record id:
        /// CreateObject and UpdateObject store the provider's returned id here. It is marked for
        /// hydration from either a business_id or an id column, and its setter does not call
        /// MakeDirty.
        /// </summary>
        [WebApiNotExposed]
        [DataMember(Name = "OccupationId")]
        [DALColumn("business_id")]
        [DALColumn("id")]
        public Nullable<int> business_id
        {
            get { return this.internal_id; }
            set { this.internal_id = value; }
        }
        [DBColumn("matching_gift")]
        [DataMember(Name = "MatchingGift")]
        public Nullable<bool> matching_gift
        {
            get { return _matchingGift; }
            set { _matchingGift = value; MakeDirty(); }
        }
        /// <summary>
        /// Scrubbed like the other strings but has no DataMember or column attribute, so it appears
        /// in neither the data contract nor the DB mapping.
        /// </summary>
        [WebApiNotExposed]
        public string external_id
        {
            get { return _externalId; }
            set { _externalId = sellaRel.nTools.StringUtility.ScrubText(value); MakeDirty(); }
        }
        /// <summary>
        /// begin_date and end_date are non-nullable and start as new DateTime(); access filtering
        /// resets them together to cNull.NullDatetime, and the edit check treats any other value as
        /// a set date.
        /// </summary>
        [DataMember(Name = "BeginDate")]
        [DBColumn("begin_date")]
        public DateTime begin_date
        {
            get { return _beginDate; }
            set { _beginDate = value; MakeDirty(); }
        }
        [DataMember(Name = "EndDate")]
        [DBColumn("end_date")]
        public DateTime end_date
        {
            get { return _endDate; }
            set { _endDate = value; MakeDirty(); }
        }
        [DataMember(Name = "Specialty")]
        public string specialty
        {
            get { return _specialty; }
            set
            {
                _specialty = sellaRel.nTools.StringUtility.ScrubText(value);
                MakeDirty();
            }
        }
        [DataMember(Name = "ParentCompany")]
        [DBColumn("parent_company")]
        public string parent_company
        {
            get { return _parentCompany; }
            set
            {
                _parentCompany = sellaRel.nTools.StringUtility.ScrubText(value);
                MakeDirty();
            }
        }
        [DBColumn("job_function")]
        [DataMember(Name = "JobFunction")]
        public string job_function
        {
            get { return _jobFunction; }
            set { _jobFunction = value; MakeDirty(); }
        }
        [DBColumn("years_employed")]
        [DataMember(Name = "YearsEmployed")]
        public Nullable<int> years_employed
        {
            get { return _yearsEmployed; }
            set { _yearsEmployed = value; MakeDirty(); }
        }
        [DBColumn("employmentstatus_id")]
        [DataMember(Name = "EmploymentStatusId")]
        public Nullable<int> employmentstatus_id
        {
            get { return _employmentstatusId; }
            set { _employmentstatusId = value; MakeDirty(); }
        }
        /// <summary>
        /// These five fields carry no DataMember or column attribute; each set marks the object
        /// dirty.
        /// </summary>
        [WebApiNotExposed]
        public Nullable<bool> include_mentor
        {
            get { return _includeMentor; }
            set { _includeMentor = value; MakeDirty(); }
        }
        [WebApiNotExposed]
        public Nullable<int> mnt_group_id_occ
        {
            get { return _mntGroupIdOcc; }
            set { _mntGroupIdOcc = value; MakeDirty(); }
        }
        [WebApiNotExposed]
        public Nullable<int> mnt_group_id_ind
        {
            get { return _mntGroupIdInd; }
            set { _mntGroupIdInd = value; MakeDirty(); }
        }
        [WebApiNotExposed]
        public Nullable<int> mnt_new_occ_ml
        {
            get { return _mntNewOccMl; }
            set { _mntNewOccMl = value; MakeDirty(); }
        }
        [WebApiNotExposed]
        public Nullable<int> mnt_new_ind_ml
        {
            get { return _mntNewIndMl; }
            set { _mntNewIndMl = value; MakeDirty(); }
        }
        /// <summary>
        /// Raw current_ind value from hydration; only the current getter reads it, where a value of
        /// 1 counts as current. Its setter does not mark the object dirty.
        /// </summary>
        [DALColumn("current_ind")]
        [DBNotExposed()]
        [WebApiNotExposed]
        public Nullable<int> current_ind_UseOnHydrateOnly
        {
            get { return _currentIndUseOnHydrateOnly; }
            set { _currentIndUseOnHydrateOnly = value; }
        }
        [DataMember(Name = "Current")]
        [DBNotExposed]
        [WebApiNotExposed]
        public Nullable<bool> current
        {
            get 
            {
                // Never returns null: true when _current is true or the hydrated current_ind is 1,
                // otherwise false. So with _current = false and current_ind = 1 the result is
                // still true, and with both unset it is false. Setting current does not mark the
                // object dirty.
                if ((_current.HasValue && _current.Value) || (this.current_ind_UseOnHydrateOnly.HasValue && this.current_ind_UseOnHydrateOnly.Value == 1))
                    return true;
                else
                    return false;                
            }
            set { _current = value; }
        }
        /// <summary>
        /// Overridden to attach the LastModifyDate contract name and DBNotExposed; reads and writes
        /// go straight to the base value.
        /// </summary>
        [DataMember(Name = "LastModifyDate")]
        [DBNotExposed]
        public override DateTime? modified_date
        {
            get { return base.modified_date; }
            set { base.modified_date = value; }
        }
        #endregion
        
        #region private Members
        /// <summary>
        /// ThreadStatic gives each thread its own copy of these flags, which start false on a new
        /// thread and otherwise keep whatever the last call on that thread set. The per-item view
        /// check reads both, so the list-level path sets them before it filters.
        /// </summary>
        [ThreadStatic]
        private static bool _usePublishFields;
        [ThreadStatic]
        private static bool _isAdmin;
        private static bool UsePublishFields
        {
            get { return _usePublishFields; }
            set { _usePublishFields = value; }
        }
        private static bool IsAdmin
        {
            get { return _isAdmin; }
            set { _isAdmin = value; }
        }
        private Nullable<int> _userId = null;
        private string _businessUrl = null;
        private string _jobTitle = null;
        private string _businessName = null;
        private string _industry = null;
        private string _organization = null;
        private string _occupation = null;
        private Nullable<bool> _matchingGift = null;
        private string _externalId = null;
        private DateTime _beginDate = new DateTime();
        private DateTime _endDate = new DateTime();
        private string _specialty = null;
        private string _parentCompany = null;
        private string _jobFunction = null;
        private Nullable<int> _yearsEmployed = null;
        private Nullable<int> _employmentstatusId = null;
        private Nullable<bool> _includeMentor = null;
        private Nullable<int> _mntGroupIdOcc = null;
        private Nullable<int> _mntGroupIdInd = null;
        private Nullable<int> _mntNewOccMl = null;
        private Nullable<int> _mntNewIndMl = null;
        private Nullable<bool> _current = null;
        private Nullable<int> _userOccupationId = null;
        private Nullable<int> _currentIndUseOnHydrateOnly = null;
        #endregion

        #region Constructors

        public Occupation()
        {
            this._useFieldsToNull = true;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Loads the user's occupations through the provider's OccupationPlusTypeGetByUser query,
        /// filters fields only when the permission is organization, then stamps school_id and
        /// user_id on every returned item. An empty result yields an empty list.
        /// </summary>
        public static List<Occupation> OccupationPlusTypeGetByUser(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "OccupationPlusTypeGetUser", cEnum.ActionType.AddEditUpdate);

            //Get the occupations
            cList<Occupation> occList = cCBO.FillList<Occupation>(DbProviderFactory.GetDbProvider(schoolId).OccupationPlusTypeGetByUser(userId));

            // Any other permission returns unfiltered data. Publish fields are switched on and
            // IsAdmin cleared here; the list-level CheckViewAccessSecurity then recomputes IsAdmin
            // for the logged-in user.
            if (ePermission == cEnum.eTypeOfPermission.organization)
            {
                UsePublishFields = true;
                IsAdmin = false;
                occList = CheckViewAccessSecurity(occList, loggedInUserId, userId, schoolId);
            }

            foreach (Occupation occs in occList)
            {
                // CreateObject and UpdateObject read school_id.Value, so items returned here carry
                // it; OccupationGet does not set it. Assigning user_id marks each item dirty.
                occs.school_id = schoolId;
                occs.user_id = userId;
            }

            return occList;
        }
        /// <summary>
        /// Returns true as soon as any of seven occupation fields passes the publish-type view
        /// check, tried in order from business_url to matching_gift, and false if none does. The
        /// access object must already hold the loaded publish fields.
        /// </summary>
        private static bool HasAnyPublishedOccData(PublishedFieldsHelper pfHelper, nAuthorization.FieldAccess access)
        {
            if (pfHelper.CheckViewAccess(nAuthorization.FieldAccess.FieldList.business_url, true, access, false, nAuthorization.FieldAccess.FieldAccessType.publish))
                return true;
            else if (pfHelper.CheckViewAccess(nAuthorization.FieldAccess.FieldList.industry, true, access, false, nAuthorization.FieldAccess.FieldAccessType.publish))
                return true;
            else if (pfHelper.CheckViewAccess(nAuthorization.FieldAccess.FieldList.occupation, true, access, false, nAuthorization.FieldAccess.FieldAccessType.publish))
                return true;
            else if (pfHelper.CheckViewAccess(nAuthorization.FieldAccess.FieldList.job_title, true, access, false, nAuthorization.FieldAccess.FieldAccessType.publish))
                return true;
            else if (pfHelper.CheckViewAccess(nAuthorization.FieldAccess.FieldList.business_name, true, access, false, nAuthorization.FieldAccess.FieldAccessType.publish))
                return true;
            else if (pfHelper.CheckViewAccess(nAuthorization.FieldAccess.FieldList.organization, true, access, false, nAuthorization.FieldAccess.FieldAccessType.publish))
                return true;
            else if (pfHelper.CheckViewAccess(nAuthorization.FieldAccess.FieldList.matching_gift, true, access, false, nAuthorization.FieldAccess.FieldAccessType.publish))
                return true;

            return false;
        }
        /// <summary>
        /// Defaults to organization permission, so callers of this overload always get
        /// field-filtered results.
        /// </summary>
        public static List<Occupation> OccupationGet(int schoolId, int loggedInUserId, int userId, Nullable<int> businessId, Nullable<bool> current)
        {
            return OccupationGet(schoolId, loggedInUserId, userId, businessId, current, cEnum.eTypeOfPermission.organization);
        }

        /// <summary>
        /// Fetches rows for the user, narrowed by businessId when one is given, then applies
        /// organization-level filtering when asked. OccupationGetByBusiness applies its own current
        /// filter after this returns.
        /// </summary>
        public static List<Occupation> OccupationGet(int schoolId, int loggedInUserId, int userId, Nullable<int> businessId, Nullable<bool> current, cEnum.eTypeOfPermission ePermission)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "OccupationGet", cEnum.ActionType.View);
            List<Occupation> occList = cCBO.FillList<Occupation>(DbProviderFactory.GetDbProvider(schoolId).OccupationGet(userId, businessId));
                        
            if (ePermission == cEnum.eTypeOfPermission.organization)
            {
                UsePublishFields = true;
                IsAdmin = false;
                occList = CheckViewAccessSecurity(occList, loggedInUserId, userId, schoolId);
            }

            return occList;
        }

        /// <summary>
        /// Get all user's occupations for schoolId.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static List<Occupation> OccupationGetByUser(int schoolId, int loggedInUserId, int userId)
        {
            return OccupationGetByUser(schoolId, loggedInUserId, userId, cEnum.eTypeOfPermission.organization);
        }        
        /// <summary>
        /// Get all user's occupations for schoolId.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="userId"></param>
        /// <param name="ePermission"></param>
        /// <returns></returns>
        public static List<Occupation> OccupationGetByUser(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "OccupationGetByUser", cEnum.ActionType.View);
            // Logging happens before this check, so a rejected id is still logged.
            if (userId < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.General);
            }

            // Null businessId and null current fetch every occupation of the user.
            return OccupationGet(schoolId, loggedInUserId, userId, null, null, ePermission);
        }

        /// <summary>
        /// Returns the first matching occupation, or null when none matches. With current set, only
        /// an item whose current equals it is returned; e.g. current = false skips an item hydrated
        /// with current_ind 1. With current null the first item is returned. Reading
        /// child.current.Value does not throw because the getter never returns null.
        /// </summary>
        public static Occupation OccupationGetByBusiness(int schoolId, int loggedInUserId, int userId, int businessId, Nullable<bool> current)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "OccupationGetByBusiness", cEnum.ActionType.View);
            if (businessId < 1)
            {
                throw new cBLException("Business ID must be greater than zero.", ExceptionCode.General);
            }
            List<Occupation> occ = OccupationGet(schoolId, loggedInUserId, userId, businessId, current);
            foreach (Occupation child in occ)
            {
                if (current.HasValue)
                {
                    if (current.Value == child.current.Value)
                    {
                        return child;
                    }
                }
                else
                {
                    return child;
                }
            }
            return null;
        }
        /// <summary>
        /// Check if user has the permission to view each occupations field.  If not, then set it to null.
        /// </summary>
        /// <param name="occList"></param>
        /// <param name="userId"></param>
        /// <param name="viewUserId"></param>
        /// <param name="schoolId"></param>
        /// <returns></returns>
        private static cList<Occupation> CheckViewAccessSecurity(List<Occupation> occList, int userId, int viewUserId, int schoolId)
        {
            // Builds one FieldAccess for the whole list, loading profile and publish fields for
            // the viewer and the viewed user, and sets the thread's IsAdmin once, so every item is
            // checked against the same data. Items come back in input order in a new list; empty
            // input gives an empty list.
            cList<Occupation> occOrgUserList = new cList<Occupation>();
            nAuthorization.FieldAccess access = new nAuthorization.FieldAccess();
            access.GetProfileFields(userId, viewUserId, schoolId);
            access.GetPublishFields(userId, viewUserId, schoolId);
            IsAdmin = nAuthorization.AccessFuncs.UserIsAdminInCategory(schoolId, userId);
            Occupation occOrgUser;

            foreach (Occupation occ in occList)
            {
                // Passing the shared access object skips the per-item reload that happens when
                // access is null.
                occOrgUser = CheckViewAccessSecurity(occ, userId, viewUserId, schoolId, access);
                if (occOrgUser != null)
                    occOrgUserList.Add(occOrgUser);
            }
            return occOrgUserList;
        }

        /// <summary>
        /// Check if user has the permission to view each occupations field.  If not, then set it to null.
        /// </summary>
        /// <param name="occObj"></param>
        /// <param name="userId"></param>
        /// <param name="viewUserId"></param>
        /// <param name="schoolId"></param>
        /// <param name="access"></param>
        /// <returns></returns>
        private static Occupation CheckViewAccessSecurity(Occupation occObj, int userId, int viewUserId, int schoolId, nAuthorization.FieldAccess access)
        {            
            // Rebuilds access and IsAdmin only when called without a preloaded object;
            // UsePublishFields is always taken from the thread as the caller set it.
            if (access == null)
            {
                access = new nAuthorization.FieldAccess();
                access.GetProfileFields(userId, viewUserId, schoolId);
                access.GetPublishFields(userId, viewUserId, schoolId);
                IsAdmin = nAuthorization.AccessFuncs.UserIsAdminInCategory(schoolId, userId);
            }

            // A field is cleared only when both the view check and the profile-field check fail;
            // either one alone keeps it. Clearing goes through the setters, so the object is
            // marked dirty, and because Occupation is a class the instance in the caller's list is
            // changed in place.
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.business_name, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.business_name))
                occObj.business_name = null;
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.business_url, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.business_url))
                occObj.business_url = null;
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.organization, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.organization))
                occObj.organization = null;
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.job_title, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.job_title))
                occObj.job_title = null;
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.industry, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.industry))
                occObj.industry = null;
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.occupation, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.occupation))
                occObj.occupation = null;
            // One start_end_date permission governs both dates, which are reset together.
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.start_end_date, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.start_end_date))
            {
                occObj.begin_date = cNull.NullDatetime;
                occObj.end_date = cNull.NullDatetime;
            }
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.matching_gift, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.matching_gift))
                occObj.matching_gift = null;
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.specialty, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.specialty))
                occObj.specialty = null;
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.parent_company, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.parent_company))
                occObj.parent_company = null;
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.years_employed, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.years_employed))
                occObj.years_employed = null;
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.job_function, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.job_function))
                occObj.job_function = null;
            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.employment_status, UsePublishFields, IsAdmin) && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.employment_status))
                occObj.employmentstatus_id = null;

            return occObj;
        }
        /// <summary>
        /// Check if the user has the permission to edit the occupiation fields.  Either Publish permission or Profile permission.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="viewUserId"></param>
        /// <param name="schoolId"></param>
        private void CheckEditAccessSecurity(int userId, int viewUserId, int schoolId)
        {
            // This user id returns before any access lookup, so no edit check applies to it.
            if (userId == 100045)
                return;

            // Publish fields are loaded with ProfileTypeEnum.User, but the checks below read only
            // profile-field access and IsAdmin. The IsAdmin computed here also replaces the
            // thread's value.
            nAuthorization.FieldAccess access = new nAuthorization.FieldAccess();
            access.GetProfileFields(userId, viewUserId, schoolId);
            
            access.GetPublishFields(userId, viewUserId, schoolId, nAuthorization.ProfileTypeEnum.User);
            IsAdmin = nAuthorization.AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            // Each check throws only for a non-admin who lacks profile access to that field and
            // sends a value in it. E.g. job_title "Engineer" without job_title access throws
            // "JobTitle not editable."; the same caller with job_title null or empty passes.
            // Checks run in this order, so the first failing field names the exception.
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.business_name) && !string.IsNullOrEmpty(this.business_name))
                throw new cBLException("BusinessName not editable.", ExceptionCode.e0_General);
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.business_url) && !string.IsNullOrEmpty(this.business_url))
                throw new cBLException("BusinessURL not editable.", ExceptionCode.e0_General);
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.job_title) && !string.IsNullOrEmpty(this.job_title))
                throw new cBLException("JobTitle not editable.", ExceptionCode.e0_General);
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.industry) && !string.IsNullOrEmpty(this.industry))
                throw new cBLException("Industry not editable.", ExceptionCode.e0_General);
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.occupation) && !string.IsNullOrEmpty(this.occupation))
                throw new cBLException("Occupation not editable.", ExceptionCode.e0_General);
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.organization) && !string.IsNullOrEmpty(this.organization))
                throw new cBLException("Organization not editable.", ExceptionCode.e0_General);
            // Dates count as set when they differ from cNull.NullDatetime; each date has its own
            // message, but both depend on start_end_date access.
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.start_end_date) && this.begin_date != cNull.NullDatetime)
                throw new cBLException("BeginDate not editable.", ExceptionCode.e0_General);
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.start_end_date) && this.end_date != cNull.NullDatetime)
                throw new cBLException("EndDate not editable.", ExceptionCode.e0_General);
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.specialty) && !string.IsNullOrEmpty(this.specialty))
                throw new cBLException("Specialty not editable.", ExceptionCode.e0_General);
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.parent_company) && !string.IsNullOrEmpty(this.parent_company))
                throw new cBLException("ParentCompany not editable.", ExceptionCode.e0_General);
            // Nullable numbers count as set whenever they have a value, so a value of 0 is still
            // rejected.
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.years_employed) && this.years_employed.HasValue)
                throw new cBLException("YearsEmployed not editable.", ExceptionCode.e0_General);
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.employment_status) && this.employmentstatus_id.HasValue)
                throw new cBLException("EmploymentStatus not editable.", ExceptionCode.e0_General);
            if (!IsAdmin && !access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.job_function) && !string.IsNullOrEmpty(this.job_function))
                throw new cBLException("JobFunction not editable.", ExceptionCode.e0_General);
        }
        /// <summary>
        /// Allows deletion when the caller is an admin or has profile access to any one of the
        /// twelve listed fields; e.g. a non-admin with access only to industry may delete. The same
        /// user id as in the edit check returns true at once. The call also overwrites the thread's
        /// IsAdmin.
        /// </summary>
        private static bool CheckDeleteAccessSecurity(int userId, int viewUserId, int schoolId)
        {
            if (userId == 100045)
                return true;

            nAuthorization.FieldAccess access = new nAuthorization.FieldAccess();
            access.GetProfileFields(userId, viewUserId, schoolId);

            IsAdmin = nAuthorization.AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            if ((access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.business_name)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.job_title)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.business_url)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.industry)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.occupation)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.organization)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.start_end_date)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.specialty)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.parent_company)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.years_employed)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.employment_status)
                || access.hasProfileFieldAccess(nAuthorization.FieldAccess.FieldList.job_function))
                || IsAdmin == true
                )
                return true;
            else
                return false;
        }
        /// <summary>
        /// Validate record is valid for create or update
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            // Rejects a missing or non-positive user_id before the edit check, which needs
            // user_id.Value as the viewed user.
            if (!user_id.HasValue || user_id.Value < 1)
                throw new cBLException("User ID must be greater than zero.", ExceptionCode.General);

            CheckEditAccessSecurity(loggedInUserId, user_id.Value, schoolId);
        }
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            // Besides user_id, requires a positive business_id (the inherited internal_id), then
            // runs the same edit check as creation.
            if (!this.user_id.HasValue || this.user_id.Value < 1)
                throw new cBLException("occupation.user_id must be greater than zero.", ExceptionCode.General);

            if (!business_id.HasValue || business_id.Value < 1)
                throw new cBLException("occupation.business_id must be greater than zero.", ExceptionCode.General);

            CheckEditAccessSecurity(loggedInUserId, user_id.Value, schoolId);
        }
        private static void DeleteRecordValidation(int loggedInUserId, int userId, int occupationId, int schoolId)
        {
            // Ids are checked before delete permission, so a bad id throws before any access
            // lookup. The occupationId parameter receives the business id from OccupationDelete,
            // which is why the second message names businessId.
            if (userId < 1)
                throw new cBLException("userId must be greater than zero.", ExceptionCode.General);
            if (occupationId < 1)
                throw new cBLException("businessId must be greater than zero.", ExceptionCode.General);

            if (!CheckDeleteAccessSecurity(loggedInUserId, userId, schoolId))
                throw new cBLException("Unauthorized access to delete this Business record..", ExceptionCode.e0_General);
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Requires school_id to be set, since .Value on an empty nullable throws
            // InvalidOperationException.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "Occupation.CreateObject", cEnum.ActionType.AddEditUpdate);

            if (!current.HasValue)
                current = true;

            // Inserts through OccupationAddCurrent and stores the returned id in business_id,
            // which is also the method's result.
            business_id = DbProviderFactory.GetDbProvider(school_id.Value).OccupationAddCurrent(loggedInUserId, this);
            return business_id.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return UpdateObject(loggedInUserId, null);
        }

        /// <summary>
        /// Both update overloads end here: the object and the optional property list go to
        /// OccupationUpdate, and the returned id is stored in business_id and returned. school_id
        /// must be set, as in CreateObject.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "Occupation.UpdateObject", cEnum.ActionType.AddEditUpdate);
            business_id = DbProviderFactory.GetDbProvider(school_id.Value).OccupationUpdate(loggedInUserId, this, propertiesToUpdate);
            return business_id.Value;
        }

        /// <summary>
        /// Validation runs before logging, so rejected deletes are not logged. A null current is
        /// treated as true: OccupationDelete(1, 2, 5, 7, null) calls OccupationDeleteCurrent(2, 5,
        /// 7, true).
        /// </summary>
        public static void OccupationDelete(int schoolId, int loggedInUserId, int userId, int businessId, Nullable<bool> current)
        {
            DeleteRecordValidation(loggedInUserId, userId, businessId, schoolId);

            bool cur;
            if (!current.HasValue)
                cur = true;
            else
                cur = current.Value;

            cLogger.LogBLAction(schoolId, loggedInUserId, "Occupation.OccupationDelete", cEnum.ActionType.AddEditUpdate);
            DbProviderFactory.GetDbProvider(schoolId).OccupationDeleteCurrent(loggedInUserId, userId, businessId, cur);
        }
        #endregion

        #region Factory Classes
        /// <summary>
        /// Adapter for the generic factory interface; getById treats objId as the business id and
        /// returns, through OccupationGetByBusiness with no current filter and organization-level
        /// filtering, the first occupation found or null.
        /// </summary>
        public class Factory : quateBex.nBusObjInterfaces.IBaseFactory<quateBex.nBusObjInterfaces.IBaseObj>
        {
            public quateBex.nBusObjInterfaces.IBaseObj getById(int SchoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                return Occupation.OccupationGetByBusiness(SchoolId, loggedInUserId, Convert.ToInt32((string)null), objId, null);
            }
        }
        #endregion

        #region Predicate Classes
        /// <summary>
        /// Holds predicates over current for use with methods such as List&lt;T&gt;.FindAll or
        /// RemoveAll. Only matches items whose current equals the stored flag, and Except matches
        /// the rest. The parameterless constructor leaves the flag false, so its Only selects
        /// non-current items.
        /// </summary>
        public class ByCurrent
        {
            bool _current;

            public Predicate<Occupation> Only;
            public Predicate<Occupation> Except;

            public ByCurrent()
            {
                this.Only = _Only;
                this.Except = _Except;
            }
            public ByCurrent(bool current)
            {
                this.Only = _Only;
                this.Except = _Except;
                _current = current;
            }
            public bool _Only(Occupation occu)
            {
                return (occu.current.Value == _current);
            }
            public bool _Except(Occupation occu)
            {
                return !(_Only(occu));
            }
        }
        #endregion
    }
}
