/*
 * Base for persisted school records. It guards the create, update and delete paths, stamps audit
 * fields, and tracks a dirty flag and a loaded-from-database flag. The actual writes go to
 * overridable hooks that throw unless a subclass overrides them. Update can first rewrite
 * FieldsToNull so that names from this object and from nested DALSubInfo objects become database
 * column names. It also compares and copies chosen primitive or string properties by reflection,
 * runs vendor repository searches from an XML filter, and manages the integration data cache. New
 * records must call NotLoadedFromDb before Create, because objects start out marked as loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using sellaRel.nVendor;
using quateBex;
using clEnum;

// ReSharper disable InconsistentNaming
namespace sellaRel
{
    /// <summary>
    /// Subclasses override CreateObject, the UpdateObject overload their callers reach,
    /// DeleteObject and, if needed, the validation hooks. The public Create, Update and Delete only
    /// add guards and bookkeeping around them.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public abstract class BaseObj : quateBex.nBusObjInterfaces.IBaseObj
    {
        #region Private Members

        /// <summary>
        /// Built once, on the first read of LanguageResources, and then shared by every instance.
        /// Later calls to SetLanguageResourcesPath do not rebuild it.
        /// </summary>
        private static nTools.cResxResourceManager _languageResources;

        private static string _languageResourcesPath;

        protected int? _school_id;

        protected string _insert_by;

        protected DateTime? _insert_date;

        protected string _modified_by;

        protected DateTime? _modified_date;

        protected int? _last_modify_user_id;

        protected int? _internal_id;

        /// <summary>
        /// When false, Update leaves FieldsToNull exactly as the caller set it and skips the
        /// column-name rewrite.
        /// </summary>
        protected bool _useFieldsToNull;

        /// <summary>
        /// Set by MakeDirty and NotLoadedFromDb and cleared by ResetDirty, which Create and Update
        /// call once their hooks return. Update writes nothing while it is false.
        /// </summary>
        private bool _localFieldsAreDirty;

        /// <summary>
        /// Assigning this field directly skips the ScrubText step that the vendor_external_id
        /// setter applies.
        /// </summary>
        protected string _vendorExternalId;

        #endregion

        /// <summary>
        /// Sets the global Resource string resources path.
        /// </summary>
        public static void SetLanguageResourcesPath(string pPath)
        {
            // Must run before the first read of LanguageResources, otherwise that getter throws
            // with LANG_RES_NOT_SET.
            _languageResourcesPath = pPath;
        }

        /// <summary>
        /// Gets the Resource manager (resx file)
        /// </summary>
        public static nTools.cResxResourceManager LanguageResources
        {
            get
            {
                if (_languageResources == null)
                {
                    if (_languageResourcesPath == null)
                    {
                        throw new nBlExceptions.cBLException("BaseObj.SetLanguageResourcesPath was not called", nBlExceptions.ExceptionCode.LANG_RES_NOT_SET);
                    }
                    _languageResources = new nTools.cResxResourceManager(_languageResourcesPath);
                }
                return _languageResources;
            }
        }

        /// <summary>
        /// Constructors and field initializers do not run during deserialization, so this sets the
        /// state a freshly read object needs. It is left clean and marked as loaded, which lets
        /// Update proceed and makes Create throw.
        /// </summary>
        [OnDeserializing]
        public void DeserializationConstructor(StreamingContext context)
        {
            _localFieldsAreDirty = false;
            _loadedFromDb = true;
        }

        #region Public Config Properties

        [DBNotExposed]
        [WebApiNotExposed]
        public bool UseFieldsToNull
        {
            get { return _useFieldsToNull; }
            set { _useFieldsToNull = value; }
        }

        #endregion

        #region Public Properties

        [WebApiNotExposed]
        public virtual int? school_id
        {
            get { return _school_id; }
            set { _school_id = value; }
        }

        [DBNotExposed]
        public virtual string insert_by
        {
            get { return _insert_by; }
            set { _insert_by = value; }
        }

        [DBNotExposed]
        [DataMember(Name = "InsertDate")]
        public virtual DateTime? insert_date
        {
            get { return _insert_date; }
            set { _insert_date = value; }
        }

        [DBNotExposed]
        public virtual string modified_by
        {
            get { return _modified_by; }
            set { _modified_by = value; }
        }

        [DataMember(Name = "LastModifyDate")]
        public virtual DateTime? modified_date
        {
            get { return _modified_date; }
            set { _modified_date = value; }
        }

        [DBNotExposed]
        [DataMember(Name = "LastModifyUserId")]
        public virtual int? last_modify_user_id
        {
            get { return _last_modify_user_id; }
            set { _last_modify_user_id = value; }
        }

        [DBNotExposed]
        [DataMember]
        [WebApiNotExposed]
        public virtual List<string> FieldsToNull
        {
            get { return _fieldsToNull; }
            set { _fieldsToNull = value; }
        }

        /// <summary>
        /// Serializers that honor the ShouldSerialize naming pattern leave FieldsToNull out when it
        /// is null or empty.
        /// </summary>
        public bool ShouldSerializeFieldsToNull() => _fieldsToNull != null && _fieldsToNull.Count > 0;

        [DBNotExposed]
        [WebApiNotExposed]
        public virtual int? internal_id
        {
            get { return _internal_id; }
            set { _internal_id = value; }
        }

        /// <summary>
        /// Identification of an object as it exists in the remote vendor's
        /// system. <strong>READ-ONLY.</strong>
        /// </summary>
        [DBNotExposed]
        [WebApiNotExposed]
        [DataMember]
        public string vendor_external_id
        {
            get { return _vendorExternalId; }
            // The stored value is the scrubbed form, so reading it back may differ from what was
            // assigned.
            set { _vendorExternalId = nTools.StringUtility.ScrubText(value); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Names of properties the caller wants cleared. On Update with UseFieldsToNull these are
        /// turned into column names, and the entries of nested objects are appended here with
        /// prefixes.
        /// </summary>
        protected List<string> _fieldsToNull = new List<string>();

        /// <summary>
        /// Defaults to true so that objects filled from the database can be updated without further
        /// setup. New objects must call NotLoadedFromDb before Create.
        /// </summary>
        protected bool _loadedFromDb = true;

        protected BaseObj()
        {
        }

        /// <summary>
        /// Copies the audit fields, school_id and internal_id. The FieldsToNull list is shared by
        /// reference, so adding to it through either object shows in both. vendor_external_id,
        /// UseFieldsToNull and the dirty flag are not copied, and the loaded flag keeps its
        /// initializer value of true.
        /// </summary>
        protected BaseObj(BaseObj obj)
        {
            this._school_id = obj._school_id;
            this._insert_by = obj._insert_by;
            this._insert_date = obj._insert_date;
            this._modified_by = obj._modified_by;
            this._modified_date = obj._modified_date;
            this._last_modify_user_id = obj._last_modify_user_id;
            this._fieldsToNull = obj._fieldsToNull;
            this._internal_id = obj._internal_id;
        }

        /// <summary>
        /// Order matters. Audit fields are stamped before NewRecordValidation so validators see the
        /// final values. The dirty flag is cleared only after CreateObject returns, so a throwing
        /// validator or save leaves the object dirty. The returned int is whatever CreateObject
        /// returns.
        /// </summary>
        public int Create(int loggedInUserId)
        {
            if (_loadedFromDb)
            {
                // The flag stays true unless NotLoadedFromDb was called, so a record read from the
                // database cannot be inserted again.
                throw new nBlExceptions.cBLException("Trying to save an object that is already in the database");
            }

            // A school_id that is null, zero or negative is refused before any hook runs.
            if (school_id == null || school_id <= 0)
            {
                throw new nBlExceptions.cBLException("Trying to save an object without a School_id");
            }

            SetUpdateFields(school_id.Value, loggedInUserId);
            NewRecordValidation(school_id.Value, loggedInUserId);
            var response = CreateObject(loggedInUserId);

            //Set dirty after save layer so the save layer will still know object is dirty
            ResetDirty();
            return response;
        }

        [DBNotExposed]
        [WebApiNotExposed]
        public virtual int? master_user_id
        {
            get;
            set;
        }

        public void Update(int loggedInUserId)
        {
            // Passes null so the full-record UpdateObject overload is the one reached.
            Update(loggedInUserId, null);
        }

        /// <summary>
        /// Determines if the object is unchanged and should be updated. If object is dirty, it will update each individual column saved to the "Fields To Null" field
        /// </summary>
        /// <param name="loggedInUserId">The currently logged on user id.</param>
        public void Update(int loggedInUserId, string[] propertiesToUpdate)
        {
            // An object marked as new, for example after NotLoadedFromDb, cannot be updated. The
            // school_id check that follows uses the same rule as Create.
            if (!_loadedFromDb)
            {
                throw new nBlExceptions.cBLException("Trying to update an object that is not in the database");
            }

            if (school_id == null || school_id <= 0)
            {
                throw new nBlExceptions.cBLException("Trying to update an object without a School_id");
            }

            // A clean object skips stamping, validation and the save entirely. The dirty flag is
            // still reset below and no error is raised.
            if (IsDirty())
            {
                SetUpdateFields(school_id.Value, loggedInUserId);
                // The FieldsToNull rewrite runs after stamping and before validation, so
                // validators see column names rather than property names.
                if (_useFieldsToNull)
                {
                    SetFieldsToNull();
                }

                //The validation will throw its own exceptions
                UpdateRecordValidation(school_id.Value, loggedInUserId);

                // A non-null array, even an empty one, goes to the partial overload. Whichever
                // overload is reached must be overridden, since the base versions throw.
                if (propertiesToUpdate != null)
                {
                    UpdateObject(loggedInUserId, propertiesToUpdate);
                }
                else
                {
                    UpdateObject(loggedInUserId);
                }
            }

            //Set dirty after save layer so the save layer will still knowts object is dirty
            ResetDirty();
        }

        /// <summary>
        /// Virtual delete function to fill out the history table
        /// </summary>
        public int Delete(int loggedInUserId)
        {
            // Unlike Create and Update, there is no loaded or dirty check here. Only a positive
            // school_id is required before DeleteObject runs.
            if (school_id == null || school_id <= 0)
            {
                throw new nBlExceptions.cBLException("Trying to delete an object without a School_id");
            }
            return DeleteObject(loggedInUserId);
        }

        /// <summary>
        /// Hand off deletion to the object
        /// </summary>
        /// <param name="schoolId">The School Id of the object being deleted.</param>
        /// <param name="id">The generic object that is being deleted. It needs to be of type primary key.</param>
        /// <param name="loggedInUserId">The currently logged on user ID.</param>
        /// <param name="permissionLevel">The permission level of the currently logged on user.</param>
        public static bool Delete<T>(int schoolId, object id, int loggedInUserId,
            cEnum.eTypeOfPermission permissionLevel) where T : BaseObj
        {
            // Loads the record through ObjectFactory with the caller's permission level. False
            // means nothing came back for that id; exceptions from the instance Delete propagate
            // to the caller.
            var obj = ObjectFactory.getObject<T>(schoolId, loggedInUserId, id, permissionLevel, null);
            if (obj != null)
            {
                obj.Delete(loggedInUserId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the update validation hook on demand, without stamping audit fields or saving.
        /// </summary>
        public void ValidateForUpdate(int schoolId, int loggedInUserId)
        {
            UpdateRecordValidation(schoolId, loggedInUserId);
        }

        protected virtual void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            //This should not throw an exception in the base
            //Overloaded methods should throw exceptions when objects are invalid
        }

        /// <summary>
        /// Same as ValidateForUpdate, but for the insert validation hook.
        /// </summary>
        public void ValidateForInsert(int schoolId, int loggedInUserId)
        {
            NewRecordValidation(schoolId, loggedInUserId);
        }

        protected virtual void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            //This should not throw an exception in the base
            //Overloaded methods should throw exceptions when objects are invalid
        }

        #endregion

        #region Abstract Save Functions

        /// <summary>
        /// Save a new object to the database
        /// </summary>
        /// <param name="loggedInUserId">Logged in user's id</param>
        /// <returns>integer</returns>
        protected virtual int CreateObject(int loggedInUserId)
        {
            // Create reaches this whenever the subclass has not overridden it.
            throw new nBlExceptions.cBLException("CreateObject is not supported for type: " + GetType().Name,
                nBlExceptions.ExceptionCode.GENERAL_ERROR);
        }

        /// <summary>
        /// Update an object which exists in the database
        /// </summary>
        /// <param name="loggedInUserId">Logged in user's id</param>
        protected virtual int UpdateObject(int loggedInUserId)
        {
            throw new nBlExceptions.cBLException("UpdateObject is not supported for type: " + GetType().Name + ". Ensure you're calling the correct overload.",
                nBlExceptions.ExceptionCode.GENERAL_ERROR);
        }

        protected virtual int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
        {
            throw new nBlExceptions.cBLException(
                $"UpdateObject is not supported for type: {GetType().Name}. Ensure you're calling the correct overload.",
                nBlExceptions.ExceptionCode.GENERAL_ERROR);
        }

        /// <summary>
        /// Update an and save the object which exists in the database
        /// </summary>
        /// <param name="loggedInUserId">Logged in user's id</param>
        protected virtual int DeleteObject(int loggedInUserId)
        {
            throw new nBlExceptions.cBLException("DeleteObject is not supported for type: " + GetType().Name,
                nBlExceptions.ExceptionCode.GENERAL_ERROR);
        }

        /// <summary>
        /// Reassigning school_id goes through the virtual setter, so a subclass override of that
        /// setter runs on every save. modified_date takes local time from DateTime.Now.
        /// </summary>
        private void SetUpdateFields(int schoolId, int loggedInUserId)
        {
            last_modify_user_id = loggedInUserId;
            school_id = schoolId;
            modified_date = DateTime.Now;
        }

        #endregion

        #region FieldsToNull SetFieldsToNull

        /// <summary>
        /// Each FieldsToNull entry of each object from GetBaseObjList is cut to the text after its
        /// last underscore. That text is matched against a property's DataMember name or property
        /// name; properties without DataMember are never matched. For the first dictionary entry,
        /// taken as this object, a matched entry is overwritten in place with the DBColumn name.
        /// For later entries, the prefixed entry is appended to this object's FieldsToNull. Its
        /// data member name is swapped for the column name when the property has a DBColumn, and it
        /// is copied unchanged when it has none.
        /// </summary>
        private void SetFieldsToNull()
        {
            string strColumn;
            DBColumn[] fieldsToNullColumn;
            DataMemberAttribute[] dataMember;
            var index = 0;
            var fieldsToNullWithColumn = GetBaseObjList();
            foreach (var fields in fieldsToNullWithColumn)
            {
                if (fields.Key.FieldsToNull != null)
                {
                    for (var i = 0; i <= fields.Key.FieldsToNull.ToArray().GetUpperBound(0); i++)
                    {
                        strColumn = fields.Key.FieldsToNull[i];

                        // Example: "Address_City" has its last underscore at index 7 and length
                        // 12, so Substring(8, 4) gives "City". An entry without an underscore is
                        // used whole.
                        if (fields.Key.FieldsToNull[i].LastIndexOf("_") > -1)
                        {
                            strColumn = fields.Key.FieldsToNull[i].Substring(fields.Key.FieldsToNull[i].LastIndexOf("_") + 1, (fields.Key.FieldsToNull[i].Length - 1) - fields.Key.FieldsToNull[i].LastIndexOf("_"));
                        }
                        fieldsToNullColumn = null;

                        foreach (var propertyInfo in fields.Key.GetType().GetProperties())
                        {
                            dataMember = null;

                            dataMember = ((DataMemberAttribute[])
                                propertyInfo.GetCustomAttributes(typeof(DataMemberAttribute), false));
                            if (dataMember.GetUpperBound(0) > -1)
                            {
                                // A DataMember without a Name has a null Name, so such a property
                                // is matched only by its own name.
                                if (strColumn != dataMember[0].Name && strColumn != propertyInfo.Name)
                                {
                                    continue;
                                }

                                fieldsToNullColumn = ((DBColumn[])
                                    propertyInfo.GetCustomAttributes(typeof(DBColumn), false));
                                if (fieldsToNullColumn.GetUpperBound(0) > -1)
                                {
                                    // index counts dictionary entries, so a non-zero value means
                                    // the entry came from a nested object rather than this one.
                                    if (index != 0)
                                    {
                                        if (dataMember[0].Name != null)
                                        {
                                            FieldsToNull.Add(fields.Key.FieldsToNull[i]
                                                .Replace(dataMember[0].Name, fieldsToNullColumn[0].ColumnName));
                                        }
                                        else
                                        {
                                            FieldsToNull.Add(fields.Key.FieldsToNull[i]
                                                .Replace(propertyInfo.Name, fieldsToNullColumn[0].ColumnName));
                                        }
                                        break;
                                    }
                                    if (strColumn != fieldsToNullColumn[0].ColumnName)
                                    {
                                        // Writes back by position i. This lines up because, for
                                        // the first entry, fields.Key is this object and its list
                                        // is FieldsToNull itself.
                                        FieldsToNull[i] = fieldsToNullColumn[0].ColumnName;
                                    }
                                    break;
                                }
                                if (index != 0)
                                {
                                    FieldsToNull.Add(fields.Key.FieldsToNull[i]);
                                }
                                break;
                            }
                        }
                    }
                }
                // Advances once per object, after all its entries are processed, whether or not it
                // had any.
                index++;
            }
        }

        /// <summary>
        /// Collects this object with value 1 and each non-list DALSubInfo property value that has
        /// FieldsToNull entries with value 2. Inside those, it adds non-list DALSubInfo properties
        /// of the attribute's ClassType that have entries, with value 3. The values record depth
        /// and are not read by SetFieldsToNull. Each child's list is replaced by a prefixed copy as
        /// the child is added, so the child objects change in place.
        /// </summary>
        private Dictionary<BaseObj, int> GetBaseObjList()
        {
            List<string> pNameList;
            DALSubInfo[] dalSubInfo;
            var fieldsForNull = new Dictionary<BaseObj, int> { { this, 1 } };
            foreach (var pi1 in GetType().GetProperties())
            {
                dalSubInfo = ((DALSubInfo[])
                    pi1.GetCustomAttributes(typeof(DALSubInfo), false));
                pNameList = new List<string>();
                // Properties are skipped if they lack DALSubInfo, hold null, or hold a List<>. The
                // FieldsToNull entries of list-valued children are never gathered.
                if (dalSubInfo.GetUpperBound(0) <= -1 || pi1.GetValue(this, null) == null)
                {
                    continue;
                }
                if (pi1.GetValue(this, null).GetType().IsGenericType &&
                    (pi1.GetValue(this, null).GetType().GetGenericTypeDefinition() == typeof(List<>)))
                {
                    continue;
                }
                pNameList.Add(pi1.Name);
                var dalSubInfo1 = (BaseObj)pi1.GetValue(this, null);
                if ((dalSubInfo1 != null) && (dalSubInfo1.FieldsToNull != null) &&
                    (dalSubInfo1.FieldsToNull.ToArray().GetUpperBound(0) > -1))
                {
                    dalSubInfo1.FieldsToNull = FieldsToNullOverride(dalSubInfo1.FieldsToNull, pNameList);
                    fieldsForNull.Add(dalSubInfo1, 2);
                }

                // When several DALSubInfo attributes are present, the ClassType of the last one
                // decides which nested properties are scanned.
                Type type = null;
                foreach (var di in dalSubInfo)
                {
                    type = di.ClassType;
                }

                foreach (var pi in type.GetProperties())
                {
                    dalSubInfo = ((DALSubInfo[])
                        pi.GetCustomAttributes(typeof(DALSubInfo), false));
                    // Nested properties named StudentInfo are always skipped at the second level.
                    if ((dalSubInfo.GetUpperBound(0) <= -1) || (pi.Name == "StudentInfo") ||
                        (pi.GetValue(dalSubInfo1, null) == null))
                    {
                        continue;
                    }
                    if (pi.GetValue(dalSubInfo1, null).GetType().IsGenericType &&
                        (pi.GetValue(dalSubInfo1, null).GetType().GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        continue;
                    }
                    var baseObj = (BaseObj)pi.GetValue(dalSubInfo1, null);
                    if ((baseObj == null) || (baseObj.FieldsToNull == null) || (baseObj.FieldsToNull.ToArray().GetUpperBound(0) <= -1))
                    {
                        continue;
                    }

                    // pNameList already holds the parent name, so each nested entry gets a
                    // two-part prefix. For example, child Address with grandchild Geo turns "Lat"
                    // into "Address_Geo_Lat".
                    var nestedNameList = new List<string>(pNameList) { pi.Name };
                    baseObj.FieldsToNull = FieldsToNullOverride(baseObj.FieldsToNull, nestedNameList);
                    fieldsForNull.Add(baseObj, 3);
                }
            }

            return fieldsForNull;
        }

        /// <summary>
        /// Joins pNameList with underscores, then puts that text and one more underscore before the
        /// item. With names ["Address"] and input ["City"] the output is ["Address_City"]. The
        /// input list itself is not modified.
        /// </summary>
        private List<string> FieldsToNullOverride(List<string> inputList, List<string> pNameList)
        {
            var string_List = new List<string>();
            var strName = new StringBuilder();
            foreach (var item in inputList)
            {
                strName.Clear();
                foreach (var name in pNameList)
                {
                    if (strName.Length > 0)
                    {
                        strName.Append("_" + name);
                    }
                    else
                    {
                        strName.Append(name);
                    }
                }
                string_List.Add(strName.ToString() + "_" + item);
            }
            return string_List;
        }


        #endregion

        #region Dirty and LoadedFromDB

        /// <summary>
        /// Without a call here, or to NotLoadedFromDb, after fields change, Update writes nothing.
        /// </summary>
        public void MakeDirty()
        {
            _localFieldsAreDirty = true;
        }

        public bool IsDirty()
        {
            return _localFieldsAreDirty;
        }

        public void ResetDirty()
        {
            _localFieldsAreDirty = false;
        }

        /// <summary>
        /// Prepares a new object for Create: it clears the loaded flag that would make Create throw
        /// and marks the object dirty.
        /// </summary>
        public void NotLoadedFromDb()
        {
            _loadedFromDb = false;
            MakeDirty();
        }

        #endregion

        #region Load Functions

        /// <summary>
        /// The base version loads nothing.
        /// </summary>
        public virtual void LoadReferencedProperties(int loggedInUserId, eReferences.eFlags references)
        {
        }

        #endregion

        #region Compare Functions

        /// <summary>
        /// Different runtime types give NotEqual without reading any property. When the primitive
        /// pass reports Unknown, the non-primitive pass runs. Its base version throws, so a
        /// subclass that compares such properties must override CompareNonPrimitiveFields.
        /// </summary>
        public virtual cEnum.PropertyComparison PropertiesAreEqual(BaseObj obj, string[] propertyList)
        {
            cEnum.PropertyComparison result = cEnum.PropertyComparison.NotEqual;
            if (obj == null)
            {
                throw new nBlExceptions.cBLException("Null obj was provided.");
            }
            if (propertyList == null || propertyList.Length == 0)
            {
                throw new nBlExceptions.cBLException("Null or empty propertyList was provided.");
            }
            if (GetType().Equals(obj.GetType()))
            {
                result = ComparePrimitiveFields(obj, propertyList);
                //Other properties can't be validated here
                if (result == cEnum.PropertyComparison.Unknown)
                {
                    result = CompareNonPrimitiveFields(obj, propertyList);
                }
            }
            return result;
        }

        /// <summary>
        /// Example: with ["Name","Count"] both equal, the result is Equal; if Count differs, the
        /// loop stops at NotEqual. A property such as DateTime, decimal or int? sets Unknown but
        /// the loop goes on. A later unequal string or int then still gives NotEqual, while
        /// all-equal primitives leave Unknown.
        /// </summary>
        protected cEnum.PropertyComparison ComparePrimitiveFields(BaseObj newObj, string[] propertyList)
        {
            cEnum.PropertyComparison result = cEnum.PropertyComparison.UNINITIALIZED;
            var propertiesAreEqual = true;
            //In this method we will inspect only primitive types
            foreach (string propName in propertyList)
            {
                System.Reflection.PropertyInfo pNew = newObj.GetType().GetProperty(propName);
                System.Reflection.PropertyInfo pCurrent = GetType().GetProperty(propName);
                if (pNew == null)
                {
                    throw new nBlExceptions.cBLException("Could not find property name.");
                }

                object newProp = pNew.GetValue(newObj, null);
                object currProp = pCurrent.GetValue(this, null);

                // Nullable int is not IsPrimitive, so int? takes the Unknown branch, and the
                // equality flag keeps its earlier value.
                if (IsOfValidType(pNew.PropertyType))
                {
                    propertiesAreEqual = PropertyIsEqual(pNew.PropertyType, newProp, currProp);
                }
                else
                {
                    result = cEnum.PropertyComparison.Unknown;
                }
                if (!propertiesAreEqual)
                {
                    result = cEnum.PropertyComparison.NotEqual;
                    break;
                }
            }
            if (propertiesAreEqual && result != cEnum.PropertyComparison.Unknown)
            {
                result = cEnum.PropertyComparison.Equal;
            }

            return result;
        }

        /// <summary>
        /// Copies the named properties from newObj onto this object and returns true if any setter
        /// ran. Only primitive and string properties are allowed. An unknown or unsupported name
        /// throws, and names handled before it stay applied. Null new values and values equal under
        /// PropertyIsEqual are skipped, so " abc" never overwrites "abc". The object is not marked
        /// dirty here.
        /// </summary>
        public virtual bool ApplyFieldChanges<T>(T newObj, IEnumerable<string> propertyList) where T : BaseObj
        {
            if (newObj == null)
            {
                throw new nBlExceptions.cBLException("Null newObj was provided.", nBlExceptions.ExceptionCode.NULL_OBJECT_COMPARED);
            }
            if (propertyList == null || propertyList.Count() == 0)
            {
                throw new nBlExceptions.cBLException("Null or empty propertyList was provided.", nBlExceptions.ExceptionCode.NULL_OBJECT_COMPARED);
            }
            if (!GetType().Equals(newObj.GetType()))
            {
                throw new nBlExceptions.cBLException("Objects are of different types.", nBlExceptions.ExceptionCode.NULL_OBJECT_COMPARED);
            }
            bool changesWereApplied = false;
            foreach (string propName in propertyList)
            {
                System.Reflection.PropertyInfo pNew = newObj.GetType().GetProperty(propName);
                System.Reflection.PropertyInfo pCurrent = GetType().GetProperty(propName);
                if (pNew == null)
                {
                    throw new nBlExceptions.cBLException($"Could not find property name: '{propName}'");
                }
                if (!IsOfValidType(pNew.PropertyType))
                {
                    throw new nBlExceptions.cBLException("Comparison of non primitive types is not supported.");
                }

                var newProp = pNew.GetValue(newObj, null);
                var currProp = pCurrent.GetValue(this, null);
                // The FieldsToNull check comes first, so a listed name is cleared even when newObj
                // still holds a value for it.
                if (newObj.FieldsToNull != null && newObj.FieldsToNull.Contains(propName))
                {
                    newProp = null;
                }
                else
                {
                    if (newProp == null)
                    {
                        continue;
                    }
                    else if (newProp.Equals(default(DateTime)) || PropertyIsEqual(pNew.PropertyType, newProp, currProp))
                    {
                        continue;
                    }
                }

                if (newProp != currProp)
                {
                    GetType().GetProperty(propName).SetValue(this, newProp, null);
                    changesWereApplied = true;
                }
            }
            return changesWereApplied;
        }

        /// <summary>
        /// For strings, null and "" count as equal; otherwise both must be non-null and equal after
        /// Trim. So "abc " equals "abc", but " " does not equal null because its length is 1. Other
        /// types need both values non-null and Equals to match, so two nulls are unequal.
        /// </summary>
        private static bool PropertyIsEqual(Type propType, object val1, object val2)
        {
            //handle this type as a special case, since trailing spaces can cause incorrect aggregate scores
            if (propType.Equals(typeof(String)))
            {
                //Check for special case empty strings which are nulls, to emty strings
                if ((val1 == null || val1.ToString().Length == 0) && (val2 == null || val2.ToString().Length == 0))
                {
                    return true;
                }
                return val1 != null && val2 != null && (val1.ToString().Trim().Equals(val2.ToString().Trim()));
            }
            return val1 != null && val2 != null && val1.Equals(val2);
        }

        protected virtual cEnum.PropertyComparison CompareNonPrimitiveFields(BaseObj newObj, string[] propertyList)
        {
            throw new nBlExceptions.cBLException("Method not supported in this object.");
        }

        /// <summary>
        /// Only CLR primitives and string pass; decimal, DateTime, enums and nullable types do not.
        /// </summary>
        private static bool IsOfValidType(Type objType)
        {
            return objType.IsPrimitive || objType.Equals(typeof(String));
        }

        #endregion

        #region Load Helpers
        /// <summary>
        /// Fills a list of T from a data reader the way cCBO.FillList does; the subclasses call it
        /// unqualified.
        /// </summary>
        protected static cList<T> FillList<T>(IDataReader dr)
        {
            return cCBO.FillList<T>(dr);
        }

        /// <summary>Fills one T from a data reader the way cCBO.FillType does.</summary>
        protected static T FillType<T>(IDataReader dr) where T : class
        {
            return cCBO.FillType<T>(dr);
        }
        #endregion

        #region Repository Item Retrieval
        /// <summary>
        /// The text the repository browser shows for this object; a subclass with a better name
        /// overrides it (User shows its display name).
        /// </summary>
        public virtual string RepoBrowserDisplay()
        {
            return ToString();
        }

        /// <summary>The repository browser's tooltip; by default the display text itself.</summary>
        public virtual string RepoBrowserTooltip()
        {
            return RepoBrowserDisplay();
        }


        /// <summary>
        /// Returns a List of Repository items which are stored specifically in the other-vendor data area.
        /// </summary>
        /// <param name="searchFields">The list of fields against which to search. If null, a search for all items will be performed.</param>
        /// <returns>A list of the found repository items.</returns>
        public static RepoFilterResults GetUnmatchedVendorRepoItems(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId,
            cEnum.IntgIntegrationType intgType, cEnum.eType objectType, RepoFilterFieldCollection searchFields)
        {
            // Cleanup runs before the XML is built, so it can change which fields end up in the
            // filter. A null collection gives an empty params element, which searches for
            // everything.
            if (searchFields != null)
            {
                //Give our consumer a chance to provide additional data regarding whitelisted fields
                searchFields.WhitelistFieldCleanup();
            }

            var xmlData = ConvertFilterFieldsToSearchXml(searchFields);

            // The reader stays open only while GetRepoFilterResultsFromDataReader copies it into a
            // table; the using block closes it afterward.
            using (var reader = DbProviderFactory.GetDbProvider(schoolId).IntgObjDataVendorUnmatched(vendorId, intgType, objectType, xmlData))
            {
                return GetRepoFilterResultsFromDataReader(reader);
            }
        }

        /// <summary>
        ///   Returns a List of Repository items which are stored specifically in the other-vendor data area.</summary>
        /// <param name = "searchFields">
        ///   The list of fields against which to search. If null, a search for all items will be performed.</param>
        /// <returns>
        ///   A list of the found repository items.</returns>
        public static RepoFilterResults GetUnmatchedWhRepoItems(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId,
            cEnum.IntgIntegrationType intgType, cEnum.eType objectType, RepoFilterFieldCollection searchFields)
        {
            // Same flow as GetUnmatchedVendorRepoItems, but it calls IntgObjDataWhUnmatched on the
            // provider.
            if (searchFields != null)  //Give our consumer a chance to provide additional data regarding whitelisted fields
                searchFields.WhitelistFieldCleanup();
            
            var xmlData = ConvertFilterFieldsToSearchXml(searchFields);
            
            using (var reader = DbProviderFactory.GetDbProvider(schoolId).IntgObjDataWhUnmatched(vendorId, intgType, objectType, xmlData))
                return GetRepoFilterResultsFromDataReader(reader);
        }

        /// <summary>
        /// Returns a List of Repository items which are stored specifically in the other-vendor data area.
        /// </summary>
        /// <param name="searchFields">The list of fields against which to search. If null, a search for all items will be performed.</param>
        /// <returns>A list of the found repository items.</returns>
        public static RepoFilterResults GetMatchedRepoItems(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId,
            cEnum.IntgIntegrationType intgType, cEnum.eType objectType, RepoFilterFieldCollection searchFields,
            bool hasCacheData)
        {
            // hasCacheData is passed to the provider unchanged. The filter XML is built the same
            // way as in the unmatched searches.
            if (searchFields != null)  //Give our consumer a chance to provide additional data regarding whitelisted fields
                searchFields.WhitelistFieldCleanup();
            
            var xmlData = ConvertFilterFieldsToSearchXml(searchFields);
            
            using (var reader = DbProviderFactory.GetDbProvider(schoolId).IntgObjDataMatched(vendorId, intgType, objectType, xmlData, hasCacheData))
                return GetRepoFilterResultsFromDataReader(reader);
        }

        /// <summary>
        /// Returns a RepoFilterResults object which encapsulates all XML returned by the sp
        /// </summary>
        /// <param name="reader">The IDataReader from which to populate the object</param>
        /// <returns>A RepoFilterResults object</returns>
        private static RepoFilterResults GetRepoFilterResultsFromDataReader(IDataReader reader)
        {
            // All rows are read into memory before the reader is released, and callers get the
            // table's default view.
            using (var dt = new DataTable())
            {
                dt.Load(reader);

                return new RepoFilterResults
                {
                    BindableView = dt.DefaultView
                };
            }
        }

        /// <summary>
        /// Returns an Xml string to be used in stored procedures
        /// </summary>
        protected static string ConvertFilterFieldsToSearchXml(RepoFilterFieldCollection searchFields)
        {
            // Empty or default values are left out of the filter: strings must be non-empty,
            // numbers above zero, and dates other than DateTime.MinValue. Example: the values
            // "Smith", 0 and DateTime.MinValue give params holding only the element for "Smith". A
            // null collection gives "<params></params>".
            StringBuilder xmlFilterParams = new StringBuilder();
            xmlFilterParams.Append("<params>");
            if (searchFields != null)
            {
                foreach (RepoFilterField filterField in searchFields)
                {
                    //They've made sure the fields aren't null
                    //They've validated in the UI that strings are used for [pretend] string lookup fields, and it's ok to populate empty strings
                    if (filterField.Value != null)
                    {
                        // String values are tested first, so a numeric-looking string still
                        // follows the string rule.
                        if (filterField.Value is string)
                        {
                            if (!(string.IsNullOrEmpty((string)filterField.Value)))
                            {
                                xmlFilterParams.Append(cXBO.ToParamXml(filterField));
                            }
                        }
                        else if (Microsoft.VisualBasic.Information.IsNumeric(filterField.Value))
                        {
                            if (Convert.ToDouble(filterField.Value) > 0)
                            {
                                xmlFilterParams.Append(cXBO.ToParamXml(filterField));
                            }
                        }
                        else if (filterField.Value is DateTime)
                        {
                            if (!((DateTime)filterField.Value).Equals(DateTime.MinValue))
                            {
                                xmlFilterParams.Append(cXBO.ToParamXml(filterField));
                            }
                        }
                        else { throw new NotImplementedException("Unsupported type: " + filterField.Value.GetType().ToString()); }
                    }
                }
            }
            xmlFilterParams.Append("</params>");
            return xmlFilterParams.ToString();
        }

        #endregion

        #region Integration Data Cache Related Methods

        public static List<cIntgDataCacheObject> CacheVendorData(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId,
             cEnum.IntgIntegrationType integrationType, cEnum.eType objectType, string xmlDataToCache)
        {
            // Sends the XML to the cache insert call and returns the rows it reads back, mapped
            // into cIntgDataCacheObject items.
            IDataReader cacheDataReader = DbProviderFactory.GetDbProvider(schoolId).IntgDataCacheInsert(loggedInUserId, vendorId, integrationType, objectType, xmlDataToCache);
            cList<cIntgDataCacheObject> cacheData = cCBO.FillList<cIntgDataCacheObject>(cacheDataReader);
            return cacheData;
        }

        public static List<cIntgDataCacheObject> IntgDataCacheGet(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType integrationType, cEnum.eType objectType, List<string> externalIds)
        {
            // The ids go to the provider as one XML document built by ConvertExternalIdsToXml.
            string xmldata = ConvertExternalIdsToXml(externalIds);
            IDataReader cacheDataReader = DbProviderFactory.GetDbProvider(schoolId).IntgDataCacheGet(loggedInUserId, vendorId, integrationType,
                   objectType, xmldata);

            cList<cIntgDataCacheObject> cacheData = cCBO.FillList<cIntgDataCacheObject>(cacheDataReader);
            return cacheData;
        }

        /// <summary>
        /// Each id is escaped so quotes, ampersands and angle brackets cannot break the attribute;
        /// ["A&amp;1"] becomes &lt;external_ids&gt;&lt;external_id
        /// id='A&amp;amp;1'/&gt;&lt;/external_ids&gt;. An empty list gives the bare wrapper
        /// element, and a null list throws NullReferenceException at the foreach.
        /// </summary>
        private static string ConvertExternalIdsToXml(List<string> externalIds)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<external_ids>");
            foreach (string externalId in externalIds)
            {
                xml.Append("<external_id id='" + System.Security.SecurityElement.Escape(externalId) + "'/>");
            }
            xml.Append("</external_ids>");
            return xml.ToString();
        }

        public static void IntgDataCacheDelete(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId,
            cEnum.IntgIntegrationType integrationType, cEnum.eType objectType, List<string> externalIds)
        {
            // Uses the same XML id format as IntgDataCacheGet.
            string xmldata = ConvertExternalIdsToXml(externalIds);
            DbProviderFactory.GetDbProvider(schoolId).IntgDataCacheDelete(loggedInUserId, vendorId,
                            integrationType, objectType, xmldata);
        }

        #endregion

        #region Constants

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private static readonly string[] _hiddenColumnNames
            = new[] { "External ID", "Created Date", "internal_id", "object_data_id", "external_id", "User ID" };

        #endregion

    }
}
