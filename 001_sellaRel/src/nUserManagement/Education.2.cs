/*
 * Loads, filters, validates and saves a user's education entries for one school. Static fetch
 * methods get rows from the school's data provider, map them into cList<Education> with
 * cCBO.FillList, and can drop them after a view-access check. Delete and the create and update
 * overrides first check edit access and that the entry belongs to the given user. The admin flag
 * lives in thread-static state: the security helpers set it, and the per-item view check later
 * reads it.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nBlExceptions;
using sellaRel.nAuthorization;

namespace sellaRel.nUserManagement
{

    [DataContract(Namespace = "")]
    public class Education : BaseObj, IEducation
    {

        // nested class to allow us to specify 'new' against BaseObj and IUser
        public new class Factory : IBaseFactory<IBaseObj>
        {
            /// <summary>
            /// Looks up by int id through EducationGetById; the permission and requested-property
            /// arguments are ignored.
            /// </summary>
            public IBaseObj getById(int schoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                return Education.EducationGetById(schoolId, loggedInUserId, objId);
            }

            /// <summary>
            /// Object-typed ids are not supported, so this overload always throws
            /// NotSupportedException.
            /// </summary>
            public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Backing fields for the exposed properties; the setters for school, degree, major, field
        /// and sort order call MakeDirty before storing the value.
        /// </summary>
        private string _school;
        private string _degree;
        private string _gradYear;
        private string _major;
        private string _field;
        private int? _sortOrder;

        public Education()
            : base()
        {
            _useFieldsToNull = true;
        }

        /// <summary>
        /// Static and shared by every thread. CheckViewAccessSecurity reads it as the publish flag;
        /// EducationGetList sets it to true before filtering.
        /// </summary>
        private static bool UsePublishFields { get; set; }

        /// <summary>
        /// ThreadStatic, so each thread keeps its own admin flag. The list security helper sets it
        /// before the per-item check reads it, so both must run in that order on the same thread.
        /// </summary>
        [ThreadStatic]
        private static bool _isAdmin;

        private static bool IsAdmin { get { return _isAdmin; } set { _isAdmin = value; } }

        #region fields (DataContract)
        // I hate to do this, but I'm making it required to deliniate what fields are exposed to rest and what aren't
        [DataMember(Name = "EducationId")]
        public int? id { get { return internal_id; } set {internal_id = value;} }


        [DataMember(Name = "School")]
        public string school
        {
            get { return _school; }
            set { MakeDirty(); _school = value; }
        }

        [DataMember(Name = "Degree")]
        public string degree
        {
            get { return _degree; }
            set { MakeDirty(); _degree = value; }
        }

        /// <summary>
        /// Mapped to the grad_year column; the property name already matches.
        /// </summary>
        [DataMember(Name = "GradYear")]
        [DBColumn("grad_year")]
        public string grad_year
        {
            get { return _gradYear; }
            set { _gradYear = value; }
        }

        [DataMember(Name = "Major")]
        public string major
        {
            get { return _major; }
            set { MakeDirty(); _major = value; }
        }

        [DataMember(Name = "Field")]
        public string field
        {
            get { return _field; }
            set { MakeDirty(); _field = value; }
        }

        /// <summary>
        /// Stored in the sort_order column but kept out of the web API.
        /// </summary>
        [DataMember(Name = "SortOrder")]
        [WebApiNotExposed]
        [DBColumn("sort_order")]
        public int? sort_order
        {
            get { return _sortOrder; }
            set { MakeDirty(); _sortOrder = value; }
        }

        /// <summary>
        /// Not read from the data provider here; EducationGetList sets it on each item after
        /// loading.
        /// </summary>
        [DataMember(Name = "UserId")]
        [WebApiNotExposed]
        public int? user_id { get; set; }

        // Odd that we don't have this in other places, overriding a property in a different object.
        [DBNotExposed]
        [DataMember(Name = "LastModifyDate")]
        public override DateTime? modified_date { get { return _modified_date; } set { _modified_date = value; } }
        #endregion

        #region public static methods
        public static BaseObj EducationGetById(int schoolId, int loggedInUserId, int objId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EducationGetById", cEnum.ActionType.Select);

            return null;
        }

        // RULE-IMP: This is an example in a different format for Educations, simply allows the passed a paramter
        public static cList<Education> EducationGetList(int schoolId, int loggedInUserId, int? userId, cEnum.eTypeOfPermission ePermission)
        {
            // The action is logged before validation, so even a rejected call leaves a log entry.
            cLogger.LogBLAction(schoolId, loggedInUserId, "EducationGetList", cEnum.ActionType.Select);

            // A missing user id throws a validation error before any database call.
            if (!userId.HasValue)
                throw new cBLException("user_id is required.", ExceptionCode.VALIDATION_ERROR);


            // Loads every education row for the user from this school's provider.
            cList<Education> eduList = cCBO.FillList<Education>(DbProviderFactory.GetDbProvider(schoolId).EducationGetList(userId));

            // do security for BasicInfo
            if (ePermission == cEnum.eTypeOfPermission.ViewProfile)
            {
                // Only ViewProfile triggers filtering; with any other permission the full list
                // comes back. IsAdmin is reset here, then recomputed inside
                // CheckViewAccessSecurity.
                UsePublishFields = true;
                IsAdmin = false;
                eduList = CheckViewAccessSecurity(eduList,  loggedInUserId, userId.Value, schoolId);
            }

            // fill in extended columns
            foreach (Education eduObj in eduList)
            {
                // Each item gets the requested user id and school id, so later validation and
                // UpdateObject can read user_id.Value and school_id.Value.
                eduObj.user_id = userId;
                eduObj.school_id = schoolId;
            }

            return eduList;
        }

        // the original get method.  Keeping it for any dependent consumer.  but recommend replacing with better method
        public static cList<Education> EducationGet(int schoolId, int loggedInUserId,  int userId, int? educationId){
            cLogger.LogBLAction(schoolId, loggedInUserId, "EducationGet", cEnum.ActionType.Select);
            // Access is checked once for the whole user before loading. A denied check returns an
            // empty list, not an exception.
            PublishedFieldsHelper publish = new PublishedFieldsHelper(schoolId);


            // unfortunately leaving out EducationId since we can have more than 1 Education per userId (this is returning a list)

            if (!publish.CheckViewAccess(loggedInUserId, FieldAccess.FieldList.education, userId, true, false))
                return new cList<Education>();

            // educationId may be null and is passed to the provider as is.
            return cCBO.FillList<Education>(DbProviderFactory.GetDbProvider(schoolId).EducationGet(userId, educationId));
        }

        // this is so much cleaner
        public static cList<Education> EducationGetByUser(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "EducationGetByUser", cEnum.ActionType.Select);

            // Zero or negative ids are rejected, for example userId 0. EducationGetList gets a
            // non-null int?, so its own null check cannot fire from here.
            if (userId < 1)
            {
                throw new cBLException("User ID must not null and greater than zero.", ExceptionCode.VALIDATION_ERROR);
            }


            //SECURITY - done at a lower level
            cList<Education> eduList = EducationGetList(schoolId, loggedInUserId, userId, ePermission);

            return eduList;
        }

        public static int EducationDelete(int schoolId, int loggedInUserId, int userId, int educationId)
        {
            // A delete is logged with the Update action type.
            cLogger.LogBLAction(schoolId, loggedInUserId, "EducationDelete", cEnum.ActionType.Update);

            if (educationId < 1)
            {
                throw new cBLException("Education ID must be not null and greater than zero", ExceptionCode.VALIDATION_ERROR);
            }

            // Throws ACCESS_DENIED when edit access fails, before ownership is checked.
            CheckEditAccessSecurity(loggedInUserId, userId, schoolId);

            if (!EducationBelongsToUser(schoolId, userId, educationId))
            {
                // An entry that isn't the user's is not deleted, and 0 is returned instead of an
                // error. For example, education 7 owned by someone else gives 0.
                return 0;
            }

            // Returns whatever count or status the provider's delete gives.
            return DbProviderFactory.GetDbProvider(schoolId).EducationDelete(educationId);
        }

        #endregion

        #region private and protected methods

        protected void CommonValidation()
        {
            // Null or empty school names are rejected; whitespace-only names pass.
            if (String.IsNullOrEmpty(school))
            {
                throw new cBLException("School is a required field.", ExceptionCode.VALIDATION_ERROR);
            }
        }

        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!user_id.HasValue || user_id.Value <= 0)
            {
                throw new cBLException("User ID is required and must be greater than zero.", ExceptionCode.VALIDATION_ERROR);
            }

            CommonValidation();
            // Uses the object's own school_id, not the schoolId argument.
            CheckEditAccessSecurity(loggedInUserId, user_id.Value, school_id.Value);
        }

        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            // An update needs both the entry id and the user id to be at least 1 before the common
            // checks run.
            if (!id.HasValue || id.Value < 1)
            {
                throw new cBLException("Education.EducationId must be greater than zero.", ExceptionCode.VALIDATION_ERROR);
            }

            if (!user_id.HasValue || user_id.Value < 1)
            {
                throw new cBLException("Education.UserId must be greater than zero.", ExceptionCode.VALIDATION_ERROR);
            }

            CommonValidation();
            CheckEditAccessSecurity(loggedInUserId, user_id.Value, school_id.Value);

            // Unlike delete, a wrong owner here throws ACCESS_DENIED instead of returning 0.
            if (!EducationBelongsToUser(school_id.Value, user_id.Value, id.Value))
            {
                throw new cBLException("Education not editable.", ExceptionCode.ACCESS_DENIED);
            }
        }

        private static bool EducationBelongsToUser(int schoolId, int userId, int educationId)
        {
            // Queries by user and entry id, then requires a row with exactly that id. A null or
            // empty result counts as not owned.
            cList<Education> owned = cCBO.FillList<Education>(DbProviderFactory.GetDbProvider(schoolId).EducationGet(userId, educationId));
            return owned != null && owned.Exists(e => e.id.HasValue && e.id.Value == educationId);
        }

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(Convert.ToInt32(school_id.Value), loggedInUserId, "EducationAdd", cEnum.ActionType.Update);
            // The provider returns the new id; it is stored on the object and returned.
            id = DbProviderFactory.GetDbProvider(Convert.ToInt32(school_id.Value)).EducationAdd(loggedInUserId, this);
            return id.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return UpdateObject(loggedInUserId, null);

        }

        protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
        {
            cLogger.LogBLAction(Convert.ToInt32(school_id.Value), loggedInUserId, "EducationUpdate", cEnum.ActionType.Update);
            // Setting all of these is unneccessary, since we will send the values we expect to match back
            // in to the database.  This is primarily needed for clarity, and if we need it for the data provider
            school_id = Convert.ToInt32(school_id.Value);
            // Stamps the editor and the local time on the object before it goes to the provider.
            last_modify_user_id = loggedInUserId;
            modified_date = DateTime.Now;

            // All security at lower levels.
            DbProviderFactory.GetDbProvider(Convert.ToInt32(school_id.Value)).EducationUpdate(loggedInUserId, this);
            // Returns the object's existing id, not the provider's result.
            return id.Value;
        }


        private static cList<Education> CheckViewAccessSecurity(List<Education> eduList, int userId, int viewUserId, int schoolId)
        {
            cList<Education> updatedEduList = new cList<Education>();
            // One FieldAccess is loaded once for the whole list and passed to each item, so the
            // per-item overload does not reload it.
            FieldAccess access = new FieldAccess();

            access.GetProfileFields(userId, viewUserId, schoolId);
            access.GetPublishFields(userId, viewUserId, schoolId);
            IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            foreach (Education eduObj in eduList)
            {
                // The access check doesn't depend on the item, so in one call either every entry
                // is kept or every entry is dropped.
                Education newEduObj = CheckViewAccessSecurity(eduObj, userId, viewUserId, schoolId, access);

                if (newEduObj != null)
                {
                    // Denied entries come back null and are left out, so a denied viewer gets an
                    // empty list, not an exception.
                    updatedEduList.Add(newEduObj);
                }
            }
            return updatedEduList;
        }

        private static Education CheckViewAccessSecurity(Education eduObj, int userId, int viewUserId, int schoolId, FieldAccess access)
        {
            // local permission access rights
            if (access == null)
            {
                // Used only when no FieldAccess is passed in. IsAdmin is not recomputed here, so
                // this thread's current value applies.
                access = new FieldAccess();
                access.GetProfileFields(userId, viewUserId, schoolId);
                access.GetPublishFields(userId, viewUserId, schoolId);
            }

            // Restrict Access by Publish Settings
            if (!access.CheckViewAccess(FieldAccess.FieldList.education, Education.UsePublishFields, Education.IsAdmin, FieldAccess.FieldAccessType.publish_or_profile))
            {
                // A failed view check turns the entry into null for the caller to drop.
                eduObj = null;
            }
            return eduObj;
        }

        private static void CheckEditAccessSecurity(int userId, int viewUserId, int schoolId)
        {
            // Don't RESTRICT the supporter user 
            if (!(userId == 100045))         
            {
                // Callers other than the one fixed user id are checked. That id skips every check.
                FieldAccess access = new FieldAccess();
                access.GetProfileFields(userId, viewUserId, schoolId);
                // Admins in the category pass; anyone else needs profile-field access to education
                // for the target user.
                IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

                if (!IsAdmin && !access.hasProfileFieldAccess(FieldAccess.FieldList.education))
                {
                    // Refusal is reported as ACCESS_DENIED, the same code used for ownership
                    // failure on update.
                    throw new cBLException("Education not editable.", ExceptionCode.ACCESS_DENIED);
                }
            }
        }

        #endregion
    }

} // end sellaRel.nUserManagement namespace
