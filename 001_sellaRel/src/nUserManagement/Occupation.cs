/*
 * Models a user's employment records and applies field-level permissions both when they are read
 * and when they are written. The static getters ask the per-school provider from DbProviderFactory
 * for rows and turn them into a list with cCBO.FillList. For PublishView requests,
 * CheckViewAccessSecurity then nulls each field the viewer may not see. The thread-static flags
 * UsePublishFields and IsAdmin are set by the getters and the access checks, and the per-item view
 * check reads them. On the write side, the validation overrides strip fields the caller may not
 * edit, and CreateObject/UpdateObject send the object to the provider and store the id it returns
 * in business_id.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

using sellaRel.nAuthorization;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nBusObjInterfaces;

using sellaRel.nTools;
using sellaRel.nBlExceptions;
using clEnum;
using System.Runtime.CompilerServices;

namespace sellaRel.nUserManagement
{
    /// <summary>
    /// The data contract uses the DataMember names (UserId, JobTitle, and so on), not the property
    /// names, and CheckEditAccessSecurity removes entries from FieldsToNull using those same
    /// DataMember names.
    /// </summary>
    [DataContract(Namespace = "")]
    public class Occupation : BaseObj, IOccupation
    {
        #region Constructor
        /// <summary>
        /// Turns on the inherited _useFieldsToNull flag, so this object works with the inherited
        /// FieldsToNull collection that the edit check trims.
        /// </summary>
        public Occupation() { _useFieldsToNull = true; }
        #endregion
        #region Internal instance members
        private int? _userId;
        private string _businessUrl;
        private string _jobTitle;
        private string _businessName;
        private string _industry;
        private string _organization;
        private string _occupation;
        private bool? _matchingGift;
        private string _externalId;
        /// <summary>
        /// Begin and end dates are non-nullable DateTime values, so the access checks mark a date
        /// as cleared with cNull.NullDatetime instead of null.
        /// </summary>
        private DateTime _beginDate;
        private DateTime _endDate;
        private string _specialty;
        private string _parentCompany;
        private string _jobFunction;
        private int? _yearsEmployed;
        private int? _employmentstatusId;
        /// <summary>
        /// These mentor fields start as null and carry no DataMember attribute, so the data
        /// contract does not serialize them.
        /// </summary>
        private bool? _includeMentor = null;
        private int? _mntGroupIdOcc = null;
        private int? _mntGroupIdInd = null;
        private int? _mntNewOccMl = null;
        private int? _mntNewIndMl = null;
        /// <summary>
        /// Holds only an explicitly assigned current flag; the current getter combines it with the
        /// hydrated current_ind value.
        /// </summary>
        private bool? _current;
        private int? _userOccupationId;
        #endregion

        #region Public properties
        /// <summary>
        /// ThreadStatic gives each thread its own copy, starting at false. A value set by one call
        /// stays on that thread and is still there for the next call on the same thread. The
        /// getters below only ever assign true.
        /// </summary>
        [ThreadStatic]
        private static bool _usePublishFields;
        /// <summary>
        /// Per-thread admin flag, recomputed by every access check; the per-item view check and the
        /// edit/delete checks read it.
        /// </summary>
        [ThreadStatic]
        private static bool _isAdmin;

        /// <summary>
        /// Private wrapper over the thread-static field, so only this class can change it.
        /// </summary>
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

        /// <summary>
        /// The setter marks the object dirty, so stamping user_id on fetched rows, as
        /// OccupationPlusTypeGetByUser does, leaves them dirty.
        /// </summary>
        [WebApiNotExposed]
        [DataMember(Name = "UserId")]
        public int? user_id
        {
            get { return _userId; }
            set { _userId = value; MakeDirty(); }
        }
        /// <summary>
        /// Filled from the user_occupation_id column through its DALColumn mapping and serialized
        /// as UserOccupationId.
        /// </summary>
        [WebApiNotExposed]
        [DataMember(Name = "UserOccupationId")]
        [DALColumn("user_occupation_id")]
        public int? UserOccupatoinId
        {
            get { return _userOccupationId; }
            set { _userOccupationId = value; MakeDirty(); }
        }

        /// <summary>
        /// String setters pass values through StringUtility.ScrubText before storing them and then
        /// call MakeDirty.
        /// </summary>
        [DBColumn("business_url")]
        [DataMember(Name = "BusinessUrl")]
        public string business_url
        {
            get { return _businessUrl; }
            set { _businessUrl = StringUtility.ScrubText(value); MakeDirty(); }
        }

        [DataMember(Name = "JobTitle")]
        [DBColumn("job_title")]
        public string job_title
        {
            get { return _jobTitle; }
            set { _jobTitle = StringUtility.ScrubText(value); MakeDirty(); }
        }

        [DataMember(Name = "BusinessName")]
        [DBColumn("business_name")]
        public string business_name
        {
            get { return _businessName; }
            set { _businessName = StringUtility.ScrubText(value); MakeDirty(); }
        }

        /// <summary>
        /// Unlike business_url or job_title, industry, organization and occupation carry no
        /// DBColumn attribute.
        /// </summary>
        [DataMember(Name = "Industry")]
        public string industry
        {
            get { return _industry; }
            set { _industry = StringUtility.ScrubText(value); MakeDirty(); }
        }

        [DataMember(Name = "Organization")]
        public string organization
        {
            get { return _organization; }
            set { _organization = StringUtility.ScrubText(value); MakeDirty(); }
        }

        [DataMember(Name = "Occupation")]
        public string occupation
        {
            get { return _occupation; }
            set { _occupation = StringUtility.ScrubText(value); MakeDirty(); }
        }
        
        /// <summary>
        /// Aliases the inherited internal_id, and its setter does not call MakeDirty. It carries
        /// two DALColumn mappings, id and business_id. CreateObject and UpdateObject overwrite it
        /// with the id the provider returns.
        /// </summary>
        [WebApiNotExposed]
        [DataMember(Name="OccupationId")]
        [DALColumn("id")]
        [DALColumn("business_id")]
        public int? business_id
        {
            get { return internal_id; }
            set { internal_id = value; }
        }

        [DBColumn("matching_gift")]
        [DataMember(Name = "MatchingGift")]
        public bool? matching_gift
        {
            get { return _matchingGift; }
            set { _matchingGift = value; MakeDirty();  }
        }

        /// <summary>
        /// Carries no DataMember or DBColumn attribute, so the data contract does not serialize it.
        /// </summary>
        [WebApiNotExposed]
        public string external_id
        {
            get { return _externalId; }
            set { _externalId = StringUtility.ScrubText(value); MakeDirty(); }
        }

        [DBColumn("begin_date")]
        [DataMember(Name = "BeginDate")]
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
            set { _endDate = value; MakeDirty();  }
        }

        [DataMember(Name = "Specialty")]
        public string specialty
        {
            get { return _specialty; }
            set { _specialty = StringUtility.ScrubText(value); MakeDirty(); }
        }

        [DBColumn("parent_company")]
        [DataMember(Name = "ParentCompany")]
        public string parent_company
        {
            get { return _parentCompany; }
            set { _parentCompany = StringUtility.ScrubText(value); MakeDirty(); }
        }

        /// <summary>
        /// Unlike the other string setters, job_function stores its value without ScrubText.
        /// </summary>
        [DataMember(Name = "JobFunction")]
        [DBColumn("job_function")]
        public string job_function
        {
            get { return _jobFunction; }
            set { _jobFunction = value; MakeDirty(); }
        }

        [DBColumn("years_employed")]
        [DataMember(Name = "YearsEmployed")]
        public int? years_employed
        {
            get { return _yearsEmployed; }
            set { _yearsEmployed = value; MakeDirty();  }
        }

        [DataMember(Name = "EmploymentStatusId")]
        [DBColumn("employmentstatus_id")]
        public int? employmentstatus_id
        {
            get { return _employmentstatusId; }
            set { _employmentstatusId = value; MakeDirty(); }
        }
        [WebApiNotExposed]
        public bool? include_mentor
        {
            get { return _includeMentor; }
            set { _includeMentor = value; MakeDirty(); }
        }
        [WebApiNotExposed]
        public int? mnt_group_id_occ
        {
            get { return _mntGroupIdOcc; }
            set { _mntGroupIdOcc = value; MakeDirty(); }
        }
        [WebApiNotExposed]
        public int? mnt_group_id_ind
        {
            get { return _mntGroupIdInd; }
            set { _mntGroupIdInd = value; MakeDirty(); }
        }
        [WebApiNotExposed]
        public int? mnt_new_occ_ml
        {
            get { return _mntNewOccMl; }
            set { _mntNewOccMl = value; MakeDirty(); }
        }
        [WebApiNotExposed]
        public int? mnt_new_ind_ml
        {
            get { return _mntNewIndMl; }
            set { _mntNewIndMl = value; MakeDirty(); }
        }
        /// <summary>
        /// Hydrated from the current_ind column; only the value 1 counts as current in the current
        /// getter.
        /// </summary>
        [DBNotExposed]
        [WebApiNotExposed]
        [DALColumn("current_ind")]
        public int? current_ind_UseOnHydrateOnly { get; set; }

        /// <summary>
        /// The getter never returns null. It is true when _current is true or
        /// current_ind_UseOnHydrateOnly is 1, and false otherwise. For example, _current=false with
        /// current_ind=1 gives true, and both null gives false. The setter writes only _current and
        /// does not call MakeDirty.
        /// </summary>
        [WebApiNotExposed]
        [DBNotExposed]
        [DataMember(Name = "Current")]
        public bool? current
        {
            get { return (_current == true) || current_ind_UseOnHydrateOnly == 1; }
            set { _current = value; }
        }

        /// <summary>
        /// Overrides only to attach the LastModifyDate data member name and DBNotExposed; the value
        /// comes from the base.
        /// </summary>
        [DBNotExposed]
        [DataMember(Name = "LastModifyDate")]
        public override DateTime? modified_date
        {
            get { return base.modified_date; }
            set { base.modified_date = value; }
        }
        #endregion

        #region public static members
        /// <summary>
        /// Loads rows from the provider's OccupationPlusTypeGetByUser and filters them under
        /// PublishView. It then stamps schoolId and userId on every returned item, which marks each
        /// item dirty through the user_id setter.
        /// </summary>
        public static List<Occupation> OccupationPlusTypeGetByUser(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission)
        {
            cList<Occupation> occupations = cCBO.FillList<Occupation>(
                ((IDbDataProviderForOccupation)DbProviderFactory.GetDbProvider(schoolId)).OccupationPlusTypeGetByUser(userId)
            );

            // UsePublishFields is set before filtering because the per-item check reads it;
            // IsAdmin is recomputed inside the list check.
            if (ePermission == cEnum.eTypeOfPermission.PublishView)
            {
                Occupation.UsePublishFields = true;
                Occupation.IsAdmin = false;
                occupations = CheckViewAccessSecurity(occupations, loggedInUserId, userId, schoolId);
            }

            foreach (Occupation occ in occupations)
            {
                occ.school_id = schoolId;
                occ.user_id = userId;
            }

            return occupations;

        }

        /// <summary>
        /// Returns true as soon as one of seven fields passes a publish-type view check:
        /// business_url, industry, occupation, job_title, business_name, organization,
        /// matching_gift. Returns false if none does.
        /// </summary>
        private static bool HasAnyPublishedOccData(PublishedFieldsHelper pfHelper, FieldAccess access)
        {
            if (pfHelper.CheckViewAccess(FieldAccess.FieldList.business_url, true, access, false, FieldAccess.FieldAccessType.publish))
                return true;
            if (pfHelper.CheckViewAccess(FieldAccess.FieldList.industry, true, access, false, FieldAccess.FieldAccessType.publish))
                return true;
            if (pfHelper.CheckViewAccess(FieldAccess.FieldList.occupation, true, access, false, FieldAccess.FieldAccessType.publish))
                return true;
            if (pfHelper.CheckViewAccess(FieldAccess.FieldList.job_title, true, access, false, FieldAccess.FieldAccessType.publish))
                return true;
            if (pfHelper.CheckViewAccess(FieldAccess.FieldList.business_name, true, access, false, FieldAccess.FieldAccessType.publish))
                return true;
            if (pfHelper.CheckViewAccess(FieldAccess.FieldList.organization, true, access, false, FieldAccess.FieldAccessType.publish))
                return true;
            if (pfHelper.CheckViewAccess(FieldAccess.FieldList.matching_gift, true, access, false, FieldAccess.FieldAccessType.publish))
                return true;

            return false;
        }
        /// <summary>
        /// Convenience overload that always filters with PublishView.
        /// </summary>
        public static List<Occupation> OccupationGet(int schoolId, int loggedInUserId, int userId, int? businessId, bool? current)
        {
            return Occupation.OccupationGet(schoolId, loggedInUserId, userId, businessId, current, cEnum.eTypeOfPermission.PublishView);
        }

        /// <summary>
        /// Fetches the user's rows, optionally narrowed to one businessId, from the provider. Only
        /// PublishView triggers field filtering; any other permission returns the rows as loaded.
        /// The current argument is not passed to the provider.
        /// </summary>
        public static List<Occupation> OccupationGet(int schoolId, int loggedInUserId, int userId, int? businessId, bool? current, cEnum.eTypeOfPermission ePermission)
        {
            cList<Occupation> occupations = cCBO.FillList<Occupation>(
                ((IDbDataProviderForOccupation)DbProviderFactory.GetDbProvider(schoolId)).OccupationGet(userId, businessId)
            );

            if (ePermission == cEnum.eTypeOfPermission.PublishView)
            {
                Occupation.UsePublishFields = true;
                Occupation.IsAdmin = false;
                occupations = CheckViewAccessSecurity(occupations, loggedInUserId, userId, schoolId);
            }

            return occupations;
        }

        /// <summary>
        /// Rejects userId values below 1 (for example 0 or -5) with MustBeGreaterThanZero before
        /// any database access, then loads every business for the user.
        /// </summary>
        public static List<Occupation> OccupationGetByUser(int schoolId, int loggedInUserId, int userId, clEnum.cEnum.eTypeOfPermission ePermission)
        {
            if (userId < 1)
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.MustBeGreaterThanZero);
            return OccupationGet(schoolId, loggedInUserId, userId, null, null, ePermission);
        }

        public static List<Occupation> OccupationGetByUser(int schoolId, int loggedInUserId, int userId)
        {
            return OccupationGetByUser(schoolId, loggedInUserId, userId, clEnum.cEnum.eTypeOfPermission.PublishView);
        }

        /// <summary>
        /// Validates businessId and loads the matching rows with PublishView filtering. When
        /// current has a value, it returns the first row whose current flag equals it, skipping the
        /// others. For example, current=false over rows flagged true then false returns the second
        /// row. When current is null, it returns the first row. With no match or no rows, it
        /// returns null.
        /// </summary>
        public static Occupation OccupationGetByBusiness(int schoolId, int loggedInUserId, int userId, int businessId, bool? current)
        {
            if (businessId < 1)
                throw new cBLException("Business ID must be greater than zero.", ExceptionCode.MustBeGreaterThanZero);

            List<Occupation> occupations = Occupation.OccupationGet(schoolId, loggedInUserId, userId, businessId, current);

            foreach (var obj in occupations)
            {
                if (current.HasValue)
                {
                    // obj.current.Value is always available here because the current getter never
                    // yields null.
                    if (current.Value == obj.current.Value)
                    {
                        return obj;
                    }
                    continue;
                }
                return obj;
            }
            return null;
        }

        /// <summary>
        /// Builds one FieldAccess for the viewer (userId) and the viewed user (viewUserId), loads
        /// both profile and publish fields, and sets IsAdmin once. It then passes that access to
        /// the per-item overload so it is not rebuilt for each row. The per-item overload returns
        /// the same object, so every row is kept, and rows are changed in place.
        /// </summary>
        private static cList<Occupation> CheckViewAccessSecurity(List<Occupation> occList, int userId, int viewUserId, int schoolId)
        {
            cList<Occupation> retItemsList = new cList<Occupation>();
            FieldAccess access = new FieldAccess();
            access.GetProfileFields(userId, viewUserId, schoolId);
            access.GetPublishFields(userId, viewUserId, schoolId);
            Occupation.IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            foreach (var occObj in occList)
            {
                Occupation returnedOccObj = CheckViewAccessSecurity(occObj, userId, viewUserId, schoolId, access);
                if (returnedOccObj != null)
                    retItemsList.Add(returnedOccObj);

            }
            return retItemsList;
        }

        /// <summary>
        /// A null access makes the overload load its own FieldAccess and admin flag. Each field is
        /// cleared only when CheckViewAccess (with the thread's UsePublishFields and IsAdmin)
        /// denies it and profile-field access also denies it; either grant keeps the value.
        /// Clearing goes through the property setters, so cleared objects are marked dirty.
        /// </summary>
        private static Occupation CheckViewAccessSecurity(Occupation occObj, int userId, int viewUserId, int schoolId, FieldAccess access)
        {
            if (access == null)
            {
                access = new FieldAccess();
                access.GetProfileFields(userId, viewUserId, schoolId);
                access.GetPublishFields(userId, viewUserId, schoolId);
                Occupation.IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);
            }



            if (!access.CheckViewAccess(FieldAccess.FieldList.business_name, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.business_name))
            {
                occObj.business_name = null;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.business_url, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.business_url))
            {
                occObj.business_url = null;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.organization, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.organization))
            {
                occObj.organization = null;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.job_title, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.job_title))
            {
                occObj.job_title = null;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.industry, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.industry))
            {
                occObj.industry = null;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.occupation, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.occupation))
            {
                occObj.occupation = null;
            }
            // A single start_end_date permission governs both dates, and both are reset to
            // cNull.NullDatetime because DateTime cannot hold null.
            if (!access.CheckViewAccess(FieldAccess.FieldList.start_end_date, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.start_end_date))
            {
                occObj.begin_date = cNull.NullDatetime;
                occObj.end_date = cNull.NullDatetime;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.matching_gift, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.matching_gift))
            {
                occObj.matching_gift = null;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.specialty, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.specialty))
            {
                occObj.specialty = null;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.parent_company, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.parent_company))
            {
                occObj.parent_company = null;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.years_employed, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.years_employed))
            {
                occObj.years_employed = null;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.job_function, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.job_function))
            {
                occObj.job_function = null;
            }
            if (!access.CheckViewAccess(FieldAccess.FieldList.employment_status, UsePublishFields, Occupation.IsAdmin) && !access.hasProfileFieldAccess(FieldAccess.FieldList.employment_status))
            {
                occObj.employmentstatus_id = null;
            }


            return occObj;
        }

        /// <summary>
        /// Strips values the logged-in user (userId) may not edit on viewUserId's record before a
        /// save. Relationship.UserIdForExternalSystem skips the whole check, and an admin keeps
        /// every field. Otherwise a field is cleared only if it currently holds a value and the
        /// user lacks profile-field access to it. Its DataMember name is then removed from
        /// FieldsToNull. Publish fields are loaded, but the decisions below use only profile-field
        /// access.
        /// </summary>
        private void CheckEditAccessSecurity(int userId, int viewUserId, int schoolId)
        {
            if (userId != Relationship.UserIdForExternalSystem)
            {
                FieldAccess access = new FieldAccess();
                access.GetProfileFields(userId, viewUserId, schoolId);
                access.GetPublishFields(userId, viewUserId, schoolId, ProfileTypeEnum.User);
                Occupation.IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

                // IsNullOrEmpty means a null or empty string is left untouched, and FieldsToNull
                // is changed only when a non-empty value is actually cleared.
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.business_name) && !String.IsNullOrEmpty(this.business_name))
                {
                    this.business_name = null;
                    this.FieldsToNull.Remove("BusinessName");
                }
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.business_url) && !String.IsNullOrEmpty(this.business_url))
                {
                    this.business_url = null;
                    this.FieldsToNull.Remove("BusinessUrl");
                }
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.job_title) && !String.IsNullOrEmpty(this.job_title))
                {
                    this.job_title = null;
                    this.FieldsToNull.Remove("JobTitle");
                }
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.industry) && !String.IsNullOrEmpty(this.industry))
                {
                    this.industry = null;
                    this.FieldsToNull.Remove("Industry");
                }
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.occupation) && !String.IsNullOrEmpty(this.occupation))
                {
                    this.occupation = null;
                    this.FieldsToNull.Remove("Occupation");
                }
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.organization) && !String.IsNullOrEmpty(this.organization))
                {
                    this.organization = null;
                    this.FieldsToNull.Remove("Organization");
                }
                // Begin and end dates share the start_end_date permission but are checked
                // separately, so each is reset only if it differs from cNull.NullDatetime.
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.start_end_date) && this.begin_date != cNull.NullDatetime)
                {
                    this.begin_date = cNull.NullDatetime;
                    this.FieldsToNull.Remove("BeginDate");
                }
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.start_end_date) && this.end_date != cNull.NullDatetime)
                {
                    this.end_date = cNull.NullDatetime;
                    this.FieldsToNull.Remove("EndDate");
                }
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.specialty) && !String.IsNullOrEmpty(this.specialty))
                {
                    this.specialty = null;
                    this.FieldsToNull.Remove("Specialty");
                }
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.parent_company) && !String.IsNullOrEmpty(this.parent_company))
                {
                    this.parent_company = null;
                    this.FieldsToNull.Remove("ParentCompany");
                }
                // The nullable integer fields are cleared and removed from FieldsToNull only when
                // they hold a value.
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.years_employed))
                {
                    if (this.years_employed != null)
                    {
                        this.years_employed = null;
                        this.FieldsToNull.Remove("YearsEmployed");
                    }
                }
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.employment_status))
                {
                    if (this.employmentstatus_id != null)
                    {
                        this.employmentstatus_id = null;
                        this.FieldsToNull.Remove("EmploymentStatusId");
                    }
                }
                if (!Occupation.IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.job_function) && !String.IsNullOrEmpty(this.job_function))
                {
                    this.job_function = null;
                    this.FieldsToNull.Remove("JobFunction");
                }
            }
        }
        /// <summary>
        /// Returns true for the external-system user without any lookup. Otherwise it returns true
        /// if the user has profile access to any one of the twelve listed fields or is an admin in
        /// the category. matching_gift is not among the twelve. The admin result is also written to
        /// the thread-static IsAdmin.
        /// </summary>
        private static bool CheckDeleteAccessSecurity(int userId, int viewUserId, int schoolId)
        {

            if (userId == Relationship.UserIdForExternalSystem)
            {
                return true;
            }

            FieldAccess access = new FieldAccess();
            access.GetProfileFields(userId, viewUserId, schoolId);
            Occupation.IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            return (access.hasProfileFieldAccess(FieldAccess.FieldList.business_name) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.job_title) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.business_url) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.industry) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.occupation) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.organization) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.start_end_date) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.specialty) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.parent_company) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.years_employed) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.employment_status) ||
                access.hasProfileFieldAccess(FieldAccess.FieldList.job_function) ||
                IsAdmin
                );
        }
        #endregion
        #region public instance members

        #region DB methods
        /// <summary>
        /// A new record needs a user_id of at least 1; business_id is not required because
        /// CreateObject assigns it. The cast to int is safe only after this check. The edit check
        /// then clears fields the logged-in user may not set.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!this.user_id.HasValue || this.user_id < 1)
                throw new cBLException("User ID must be greater than zero.", ExceptionCode.MustBeGreaterThanZero);

            CheckEditAccessSecurity(loggedInUserId, (int)this.user_id, schoolId);
        }
        /// <summary>
        /// An update additionally requires business_id to be at least 1, so the provider knows
        /// which row to change.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!this.user_id.HasValue || this.user_id < 1)
                throw new cBLException("occupation.user_id must be greater than zero.", ExceptionCode.MustBeGreaterThanZero);

            if (!this.business_id.HasValue || this.business_id < 1)
                throw new cBLException("occupation.business_id must be greater than zero.", ExceptionCode.MustBeGreaterThanZero);

            CheckEditAccessSecurity(loggedInUserId, (int)user_id, schoolId);
        }

        /// <summary>
        /// Both id checks run before the permission lookup, so bad ids fail with
        /// MustBeGreaterThanZero and never reach FieldAccess. A failed permission check throws
        /// SecurityAccessViolation.
        /// </summary>
        private static void DeleteRecordValidation(int loggedInUserId, int userId, int occupationId, int schoolId)
        {
            if (userId < 1)
                throw new cBLException("userId must be greater than zero.", ExceptionCode.MustBeGreaterThanZero);
            if (occupationId < 1)
                throw new cBLException("businessId must be greater than zero.", ExceptionCode.MustBeGreaterThanZero);

            if (!CheckDeleteAccessSecurity(loggedInUserId, userId, schoolId))
                throw new cBLException("Unauthorized access to delete this Business record..", ExceptionCode.SecurityAccessViolation);
        }
        #endregion

        #region CRUD insert/update/inherited methods
        /// <summary>
        /// When neither _current nor the hydrated current_ind has been set, the record is marked
        /// current before insert. The provider's returned id becomes business_id and is also the
        /// return value.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {

            // The setter changes only _current, so a hydrated current_ind of 0 suppresses this
            // default.
            if (_current == null && current_ind_UseOnHydrateOnly == null) { current = true; }

            business_id = ((IDbDataProviderForOccupation)DbProviderFactory.GetDbProvider((int)school_id)).OccupationAddCurrent(loggedInUserId, this);

            return (int)business_id;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            return UpdateObject(loggedInUserId, null);
        }
        /// <summary>
        /// propertiesToUpdate is passed to the provider unchanged, and null comes from the
        /// parameterless overload. The provider's returned id overwrites business_id.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
        {
            business_id = ((IDbDataProviderForOccupation)DbProviderFactory.GetDbProvider((int)school_id)).OccupationUpdate(loggedInUserId, this, propertiesToUpdate);

            return (int)business_id;
        }
        #endregion
        /// <summary>
        /// Delete one business record
        /// </summary>
        public static void OccupationDelete(int schoolId, int loggedInUserId, int userId, int businessId, bool? current)
        {
            // Validation throws before any delete call. A null current is sent as true, so a call
            // with current=null deletes against the current record.
            DeleteRecordValidation(loggedInUserId, userId, businessId, schoolId);
            ((IDbDataProviderForOccupation)DbProviderFactory.GetDbProvider(schoolId)).OccupationDeleteCurrent(loggedInUserId, userId, businessId, (bool)(!current.HasValue ? true : current));
        }
        #endregion

        #region FACTORY OBJECT PATTERN - Get object instance based on interface running generically - DAL globalization
        /// <summary>
        /// Factory used by generic lookups: an integer id is treated as a business id.
        /// </summary>
        public class Factory : IBaseFactory<IBaseObj>
        {
            public IBaseObj getById(int SchoolId, int loggedInUserId, int objId, clEnum.cEnum.eTypeOfPermission ePermission, System.Collections.Generic.List<string> requestedProperties)
            {
                // Convert.ToInt32(null) evaluates to 0, so the lookup runs with userId 0,
                // PublishView filtering and no current filter, and returns the first matching row
                // or null.
                return Occupation.OccupationGetByBusiness(SchoolId, loggedInUserId, Convert.ToInt32(null), objId, null);
            }

            /// <summary>
            /// Non-integer ids are not supported and always throw NotSupportedException.
            /// </summary>
            public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, clEnum.cEnum.eTypeOfPermission ePermission, System.Collections.Generic.List<string> requestedProperties)
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        #region Filtering by predicates
        /// <summary>
        /// Predicate holder for list methods such as FindAll. Only matches occupations whose
        /// current flag equals the stored value, and Except matches the rest.
        /// </summary>
        public class ByCurrent
        {
            private bool _current;
            public Predicate<Occupation> Only;
            public Predicate<Occupation> Except;

            /// <summary>
            /// The parameterless constructor leaves _current at false, so Only matches non-current
            /// occupations.
            /// </summary>
            public ByCurrent()
            {
                this.Only = new Predicate<Occupation>(_Only);
                this.Except = new Predicate<Occupation>(_Except);
            }
            public ByCurrent(bool current)
            {
                this.Only = new Predicate<Occupation>(_Only);
                this.Except = new Predicate<Occupation>(_Except);
                _current = current;
            }
            /// <summary>
            /// Comparing the bool? current with a bool is a plain equality test because current
            /// never returns null. For example, with _current=true, a row hydrated with
            /// current_ind=1 matches.
            /// </summary>
            public bool _Only(Occupation occu)
            {
                return occu.current == _current;
            }
            public bool _Except(Occupation occu)
            {
                return !_Only(occu);
            }
        }
        #endregion
    }
}
