/*
 * Manages a user's education entries, which are serialized through DataContract under renamed
 * member names. Reads start at EducationGetByUser or EducationGetList, which load rows through the
 * school's education data provider. For Read permission they filter the rows by field-view access,
 * and they stamp user_id and school_id on each row. Saves go through the BaseObj overrides:
 * validation checks that school is present and that the caller has edit access, then CreateObject
 * or UpdateObject calls the provider. Delete checks edit access and ownership before removing a
 * row. The static UsePublishFields and IsAdmin flags are shared by every call and are set only by
 * the Read path of EducationGetList.
 */
using System;
using DDay.iCal;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces;
using System.Runtime.Serialization;
using System.Data;
using System.Configuration;
using System.Security.Permissions;


namespace sellaRel.nUserManagement
{
    [DataContract(Namespace="")]
    public class Education : BaseObj, quateBex.IEducation, quateBex.nBusObjInterfaces.IBaseObj
	{
        #region Class members

	    /// <summary>
	    /// Every property setter except grad_year's calls MakeDirty before storing the new value.
	    /// </summary>
	    private string _school;
        private string _degree;
		private string _gradYear;
		private string _major;
		private string _field;
		private int? _sortOrder;
        #endregion

        #region Constructors

        public Education()
            : base()
        {
            this._useFieldsToNull = true;
        }

        #endregion


        #region Discretionary Members

        /// <summary>
        /// These are static, so every call in the process shares them. EducationGetList's Read path
        /// sets UsePublishFields to true and IsAdmin to false. Only the single-object
        /// CheckViewAccessSecurity overload reads them.
        /// </summary>
        private static Boolean UsePublishFields { get; set; }
        private static Boolean IsAdmin { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Maps to BaseObj's internal_id and is serialized as EducationId. CreateObject fills it
        /// with the key returned by EducationAdd.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name="EducationId")]
        public int? id
        {
            get { return this.internal_id; }
            set { this.internal_id = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "School")]
        public string school
        {
            get { return this._school; }
            set
            {
                // MakeDirty runs without comparing old and new values, so assigning the same
                // school again still flags the object.
                MakeDirty();
                this._school = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "Degree")]
        public string degree
        {
            get { return this._degree; }
            set
            {
                MakeDirty();
                this._degree = value;
            }
        }

        [DBColumn("grad_year")]
        [System.Runtime.Serialization.DataMember(Name = "GradYear")]
        public string grad_year
        {
            get { return this._gradYear; }
            set { this._gradYear = value; }
        }

        [System.Runtime.Serialization.DataMember(Name = "Major")]
        public string major
        {
            get { return this._major; }
            set
            {
                MakeDirty();
                this._major = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "Field")]
        public string field
        {
            get { return this._field; }
            set
            {
                MakeDirty();
                this._field = value;
            }
        }

        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember(Name = "SortOrder")]
        [DBColumn("sort_order")]
        public int? sort_order
        {
            get { return this._sortOrder; }
            set
            {
                MakeDirty();
                this._sortOrder = value;
            }
        }

        /// <summary>
        /// EducationGetList overwrites this with its userId argument on every returned row.
        /// NewRecordValidation requires it to be at least 1.
        /// </summary>
        [WebApiNotExposed]
        [System.Runtime.Serialization.DataMember(Name = "UserId")]
        public int? user_id { get; set; }

        [DBNotExposed]
        [System.Runtime.Serialization.DataMember(Name = "LastModifyDate")]
        public override DateTime? modified_date
        {
            get { return this._modified_date; }
            set { this._modified_date = value; }
        }

        #endregion


        #region Public Methods

        #region Static Methods

        public static BaseObj EducationGetById(int schoolId, int loggedInUserId, int objId)
        {
            return null;

        }

        /// <summary>
        /// A null userId throws invalid_data. For Read permission the rows pass through the list
        /// access filter; any other permission returns all rows unfiltered. Each returned row then
        /// gets user_id and school_id; for example, userId 42 in school 7 gives every row user_id
        /// 42 and school_id 7.
        /// </summary>
        public static cList<Education> EducationGetList(int schoolId, int loggedInUserId, int? userId, cEnum.eTypeOfPermission ePermission)
        {

            if (!userId.HasValue)
            {
                throw new nBlExceptions.cBLException("user_id is required.", nBlExceptions.ExceptionCode.invalid_data);
            }

            var result = cCBO.FillList<Education>(((IDbDataProviderForEducation)DbProviderFactory.GetDbProvider(schoolId)).EducationGetList(
                                        userId));

            if (ePermission == cEnum.eTypeOfPermission.Read)
            {
                UsePublishFields = true;
                IsAdmin = false;
                // This call rebuilds the result as a new cList. Its access check does not depend
                // on the row, so it keeps either all rows or none.
                result = CheckViewAccessSecurity(result, loggedInUserId, userId.Value, schoolId);
            }
            
            foreach (Education iChartableObj in result)
                {
                    iChartableObj.user_id = userId;
                    iChartableObj.school_id = schoolId;
                }

            return result;
        }

        /// <summary>
        /// Access is checked up front through PublishedFieldsHelper, and a denial returns an empty
        /// list instead of throwing. A null educationId is passed to the provider unchanged.
        /// </summary>
        public static cList<Education> EducationGet(int schoolId, int loggedInUserId, int userId,  int? educationId)
        {
            var helper = new PublishedFieldsHelper(schoolId);
            if (! helper.CheckViewAccess(loggedInUserId, FieldAccess.FieldList.education, userId, true, false))
            {
                return new cList<Education>();
            }
            return cCBO.FillList<Education>(((IDbDataProviderForEducation)DbProviderFactory.GetDbProvider(schoolId)).EducationGet(
                userId
                , educationId));
        }

        /// <summary>
        /// A userId below 1, such as 0, is rejected here. A non-nullable int always has a value, so
        /// EducationGetList's null check never fires on this path.
        /// </summary>
        public static cList<Education> EducationGetByUser(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission)
        {
            if (userId < 1)
            {
                throw new nBlExceptions.cBLException("User ID must not null and greater than zero.", nBlExceptions.ExceptionCode.invalid_data);
            }
            return EducationGetList(schoolId, loggedInUserId, userId, ePermission);
        }

        /// <summary>
        /// Order matters here. Edit access is checked first, and then EducationGet with both ids
        /// confirms the entry belongs to userId. An entry owned by another user returns no rows and
        /// raises no_access, so no delete is sent. The method returns whatever the provider's
        /// delete returns.
        /// </summary>
        public static int EducationDelete(int schoolId, int loggedInUserId, int userId, int educationId)
        {
            if (educationId < 1)
            {
                throw new nBlExceptions.cBLException("Education ID must be not null and greater than zero", nBlExceptions.ExceptionCode.invalid_data);
            }
            CheckEditAccessSecurity(loggedInUserId, userId, schoolId);
            var owned = cCBO.FillList<Education>(((IDbDataProviderForEducation)DbProviderFactory.GetDbProvider(schoolId)).EducationGet(
                userId
                , educationId));
            if (owned.Count == 0)
            {
                throw new nBlExceptions.cBLException("Education not editable.", nBlExceptions.ExceptionCode.no_access);
            }
            return ((IDbDataProviderForEducation)DbProviderFactory.GetDbProvider(schoolId))
                .EducationDelete(educationId);
        }

        /// <summary>
        /// School is the only required field; null or empty throws invalid_data, while whitespace
        /// passes.
        /// </summary>
        protected void CommonValidation()
        {
            if (string.IsNullOrEmpty(school))
            {
                throw new nBlExceptions.cBLException("School is a required field.", nBlExceptions.ExceptionCode.invalid_data);
            }
        }
        #endregion

        #region Instance Methods
        /// <summary>
        /// The access check uses the object's school_id rather than the schoolId argument, so
        /// school_id must be set before saving or .Value throws.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!user_id.HasValue || user_id.Value < 1)
            {
                throw new nBlExceptions.cBLException("User ID is required and must be greater than zero.", nBlExceptions.ExceptionCode.invalid_data);
            }
            CommonValidation();

            CheckEditAccessSecurity(loggedInUserId, user_id.Value, school_id.Value);
        }

        /// <summary>
        /// The id check runs first, so an object missing both id and user_id reports the
        /// EducationId error.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!id.HasValue || id < 1)
            {
                throw new nBlExceptions.cBLException("Education.EducationId must be greater than zero.", nBlExceptions.ExceptionCode.invalid_data);
            }
            if (!user_id.HasValue || user_id < 1)
            {
                throw new nBlExceptions.cBLException("Education.UserId must be greater than zero.", nBlExceptions.ExceptionCode.invalid_data);
            }

            CommonValidation();
            CheckEditAccessSecurity(loggedInUserId, user_id.Value, school_id.Value);
        }

        /// <summary>
        /// The new key is stored in id so that later updates and deletes can address the row.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {

            this.id =
            ((IDbDataProviderForEducation)DbProviderFactory.GetDbProvider(Convert.ToInt32(this.school_id.Value)))
            .EducationAdd(loggedInUserId, this);

            return this.id.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return UpdateObject(loggedInUserId, null);
        }

        protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
        {
            // The modifying user and the current local time are stamped on the object before it is
            // handed to EducationUpdate, so the provider receives them. The method returns the
            // existing id, not a row count.
            this.school_id = Convert.ToInt32(this.school_id.Value);
            this.last_modify_user_id = loggedInUserId;
            this.modified_date = DateTime.Now;

            ((IDbDataProviderForEducation)DbProviderFactory.GetDbProvider(Convert.ToInt32(this.school_id.Value)))
            .EducationUpdate(loggedInUserId, this);
            return this.id.Value;
        } 
        #endregion
        #endregion


		#region Private Methods

		#region Static Methods
        /// <summary>
        /// Profile and publish field settings for the viewer (userId) against the owner
        /// (viewUserId), plus the viewer's admin status in the school, are loaded once per call
        /// rather than once per row.
        /// </summary>
        private static cList<Education> CheckViewAccessSecurity(List<Education> eduList, int userId, int viewUserId, int schoolId)
        {
            var result = new cList<Education>();
            var access = new FieldAccess();
            access.GetProfileFields(userId, viewUserId, schoolId);
            access.GetPublishFields(userId, viewUserId, schoolId);
            var isAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            foreach(var e in eduList)
            {
                if (access.CheckViewAccess(FieldAccess.FieldList.education, true, isAdmin, FieldAccess.FieldAccessType.publish_or_profile))
                {
                    result.Add(e);
                }
            }

            return result;
        }

        /// <summary>
        /// A supplied FieldAccess is reused; a null one is built here. The method returns null when
        /// the view check fails. Its flags come from the static fields, so the outcome depends on
        /// the most recent Read call to EducationGetList.
        /// </summary>
        private static Education CheckViewAccessSecurity(Education eduObj, int userId, int viewUserId, int schoolId, FieldAccess access)
        {
            if (access == null)
            {
                access = new FieldAccess();
                access.GetProfileFields(userId, viewUserId, schoolId);
                access.GetPublishFields(userId, viewUserId, schoolId);
            }

            if (!access.CheckViewAccess(FieldAccess.FieldList.education, UsePublishFields, IsAdmin, FieldAccess.FieldAccessType.publish_or_profile))
            {
                eduObj = null;
            }
            return eduObj;
        }

        /// <summary>
        /// Admins pass without any field check; everyone else needs profile field access to
        /// education or the method throws no_access. Callers rely on the exception, not on a return
        /// value, to stop.
        /// </summary>
        private static void CheckEditAccessSecurity(int userId, int viewUserId, int schoolId)
        {
            var access = new FieldAccess();
            access.GetProfileFields(userId, viewUserId, schoolId);
            var isAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            if (!isAdmin && ! access.hasProfileFieldAccess(FieldAccess.FieldList.education))
            {
                throw new nBlExceptions.cBLException("Education not editable.", nBlExceptions.ExceptionCode.no_access);
            }
        }
        #endregion

        #endregion


		#region Public Classes

        /// <summary>
        /// Lets generic code look up Education through IBaseFactory; the int-id overload forwards
        /// to EducationGetById.
        /// </summary>
        public class Factory : quateBex.nBusObjInterfaces.IBaseFactory<IBaseObj>
        {
            public IBaseObj getById(int schoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                return Education.EducationGetById(schoolId, loggedInUserId, objId);
            }

            public Factory() { }

            // Members that only Education.2.cs had (that copy stays out of the build).
            public IBaseObj getById(int SchoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // Any call with an object-typed id throws, so callers must pass an int id to reach
                // EducationGetById.
                throw new NotSupportedException();
            }
        } 
        #endregion
	}
   //class Education

}
