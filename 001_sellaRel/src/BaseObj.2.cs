#define CODE_ANALYSIS

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security;
using System.Text;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using clEnum;
using clEnum.cEnum;

using sellaRel.nBlExceptions;
using sellaRel.nTools;
using sellaRel.nVendor;

using Microsoft.VisualBasic;
using System.Reflection;

namespace sellaRel
{
    [Serializable()]
    [DataContract(Namespace = "")]
    public abstract class BaseObj : IBaseObj
    {
        private static cResxResourceManager _languageResources;
        private static string _languageResourcesPath;

        protected List<string> _fieldsToNull = new List<string>();  //added for Web Service tool kit serialization

        protected int? _school_id;
        protected string _insert_by;
        protected DateTime? _insert_date;
        protected string _modified_by;
        protected DateTime? _modified_date;
        protected int? _last_modify_user_id;
        protected int? _internal_id;
        //if this flag is set, the db controller methods will have the fields specified (in _fieldsToNull) null'd out
        protected bool _useFieldsToNull = false;

        protected string _vendorExternalId;

        public static void SetLanguageResourcesPath(string pPath)
        {
            _languageResourcesPath = pPath;
        }

        public static cResxResourceManager LanguageResources
        {
            get
            {
                if (_languageResources == null)
                {
                    if (_languageResourcesPath == null)
                    {
                        throw new cBLException("BaseObj.SetLanguageResourcesPath was not called", ExceptionCode.CONFIG);
                    }
                    _languageResources = new cResxResourceManager(_languageResourcesPath);
                }
                return _languageResources;
            }
        }

        //reset dirty and populated flags
        [OnDeserializing()]
        public void DeserializationConstructor(StreamingContext context)
        {
            _localFieldsAreDirty = false;
            _loadedFromDb = true;
        }

        private bool _localFieldsAreDirty = false;
        protected bool _loadedFromDb = true;  //Set true by default, because web API calls are always updates rather than creates


        protected BaseObj() { }

        // base copy constructor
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

        public int Create(int loggedInUserId)
        {
            //If the object was populated from the DB through the Factory, __fromDB is set to true.
            //Trying to create an existing object is also an exception.
            if (_loadedFromDb)
            {
                throw new cBLException("Trying to save an object that is already in the database");
            }

            //check if object has school_id
            if (school_id == null || school_id <= 0)
            {
                throw new cBLException("Trying to save an object without a School_id");
            }

            SetUpdateFields(school_id.Value, loggedInUserId);

            //Perform additional validations if necessary
            NewRecordValidation(school_id.Value, loggedInUserId);

            //invoke the object Create method
            int rt = CreateObject(loggedInUserId);

            ResetDirty();

            //return objectId
            return rt;
        }

        public void Update(int loggedInUserId)
        {
            Update(loggedInUserId, null);
        }

        public void Update(int loggedInUserId, string[] propertiesToUpdate)
        {
            if (!_loadedFromDb)
            {
                throw new cBLException("Trying to update an object that is not in the database");
            }
            if (school_id == null || school_id <= 0)
            {
                throw new cBLException("Trying to update an object without a School_id");
            }

            // if nothing modified don't update
            if (IsDirty())
            {
                SetUpdateFields(school_id.Value, loggedInUserId);

                if (_useFieldsToNull)
                {
                    SetFieldsToNull();
                }

                // perform validation, if any
                UpdateRecordValidation(school_id.Value, loggedInUserId);

                if (propertiesToUpdate != null)
                {
                    UpdateObject(loggedInUserId, propertiesToUpdate);
                }
                else
                {
                    UpdateObject(loggedInUserId);
                }
            }

            ResetDirty();
        }

        public int Delete(int loggedInUserId)
        {
            if (school_id == null || school_id <= 0)
            {
                throw new cBLException("Trying to delete an object without a School_id");
            }

            return DeleteObject(loggedInUserId);
        }

        /// <summary>
        /// Delete an object 
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="id">object Id</param>
        /// <param name="loggedInUserId">Logged in user doing the deletion</param>
        /// <param name="permissionLevel">The minimum permission level required to delete an object. WRITE is recommended for most cases</param>
        /// <returns>Returns true: if the object is deleted successfully, false: if object is not found in the db</returns>
        public static bool Delete<T>(int schoolId, object id, int loggedInUserId, eTypeOfPermission permissionLevel) where T : BaseObj
        {
            T obj = ObjectFactory.getObject<T>(schoolId, loggedInUserId, id, permissionLevel, null);
            if (obj != null)
            {
                obj.Delete(loggedInUserId);
                return true;
            }
            else
                return false;
        }

        //Required to validate if an update will succeed
        public void ValidateForUpdate(int schoolId, int loggedInUserId)
        {
            UpdateRecordValidation(schoolId, loggedInUserId);
        }

        protected virtual void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            //In this class, this method is empty
            //But in child classes, if required, this method should perform validations
            //before any updates to record - for example, changing the DisrtrictID of an Enroll object
            //which is determined by EnrollCD, should throw an exception
            //Also validations like Enrollment should not be deleted if assessment results exists for that Enrollment,
            //should be added here
        }

        //Required to validate if an insert will succeed
        public void ValidateForInsert(int schoolId, int loggedInUserId)
        {
            NewRecordValidation(schoolId, loggedInUserId);
        }

        protected virtual void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            //In this class, this method is empty
            //But in child classes, if required, this method should perform validations
            //before any updates to record - for example, changing the DisrtrictID of an Enroll object
            //which is determined by EnrollCD, should throw an exception
            //Also validations like Enrollment should not be deleted if assessment results exists for that Enrollment,
            //should be added here
        }


        protected virtual int CreateObject(int loggedInUserId)
        {
            throw new cBLException("CreateObject is not supported for type: " + GetType().Name, ExceptionCode.UNSUPPORTED_OPERATION);
        }

        protected virtual int UpdateObject(int loggedInUserId)
        {
            throw new cBLException("UpdateObject is not supported for type: " + GetType().Name + ". Ensure you're calling the correct overload.", ExceptionCode.UNSUPPORTED_OPERATION);
        }

        protected virtual int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
        {
            throw new cBLException("UpdateObject is not supported for type: " + GetType().Name + ". Ensure you're calling the correct overload.", ExceptionCode.UNSUPPORTED_OPERATION);
        }

        protected virtual int DeleteObject(int loggedInUserId)
        {
            throw new cBLException("DeleteObject is not supported for type: " + GetType().Name, ExceptionCode.UNSUPPORTED_OPERATION);
        }

        private void SetUpdateFields(int schoolId, int loggedInUserId)
        {
            last_modify_user_id = loggedInUserId;
            school_id = schoolId;
            modified_date = DateTime.Now; //we should set this here, not rely on the RDBMS, because rdbms will always update the date even if we don't want it to.
        }



        /// <summary>
        /// Used to set properties to null
        /// </summary>
        private void SetFieldsToNull()
        {
            DBColumn[] dalColumnAttribs;
            DataMemberAttribute[] dataMemberAttrib;
            string dataMemberString;
            int i = 0;
            Dictionary<BaseObj, int> dictBaseObjList = GetBaseObjList();

            //loop through the sub obj list
            foreach (KeyValuePair<BaseObj, int> bKeyValue in dictBaseObjList)
            {
                if (bKeyValue.Key.FieldsToNull != null)
                {
                    for (int j = 0; j <= bKeyValue.Key.FieldsToNull.ToArray().GetUpperBound(0); j++)
                    {
                        dataMemberString = bKeyValue.Key.FieldsToNull[j];

                        //parse the base field
                        if (bKeyValue.Key.FieldsToNull[j].LastIndexOf("_") > -1)
                        {
                            dataMemberString = bKeyValue.Key.FieldsToNull[j].Substring(bKeyValue.Key.FieldsToNull[j].LastIndexOf("_") + 1, (bKeyValue.Key.FieldsToNull[j].Length - 1) - bKeyValue.Key.FieldsToNull[j].LastIndexOf("_"));
                        }

                        dalColumnAttribs = null;

                        //scan the properties of the Base Object for this object
                        foreach (PropertyInfo pInfo in bKeyValue.Key.GetType().GetProperties())
                        {
                            dataMemberAttrib = null;

                            //see if the dal column attributes exist in this property
                            dataMemberAttrib = (DataMemberAttribute[])(pInfo.GetCustomAttributes(typeof(DataMemberAttribute), false));

                            if (dataMemberAttrib.GetUpperBound(0) > -1)
                            {

                                if (dataMemberString == dataMemberAttrib[0].Name || dataMemberString == pInfo.Name)
                                {

                                    //see if the dal column attributes exist in this property
                                    dalColumnAttribs = (DBColumn[])(pInfo.GetCustomAttributes(typeof(DBColumn), false));

                                    // check if this is the root Object and if so don't add a prefix
                                    if (dalColumnAttribs.GetUpperBound(0) > -1)
                                    {
                                        if (i == 0)
                                        {
                                            if (dataMemberString != dalColumnAttribs[0].ColumnName)
                                            {
                                                FieldsToNull[j] = dalColumnAttribs[0].ColumnName;
                                            }
                                        }
                                        else
                                        {
                                            // add the prefix if it is a subObj
                                            if (dataMemberAttrib[0].Name != null)
                                            {
                                                FieldsToNull.Add(bKeyValue.Key.FieldsToNull[j].Replace(dataMemberAttrib[0].Name, dalColumnAttribs[0].ColumnName));
                                            }
                                            else
                                            {
                                                FieldsToNull.Add(bKeyValue.Key.FieldsToNull[j].Replace(pInfo.Name, dalColumnAttribs[0].ColumnName));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (i != 0)
                                        {
                                            FieldsToNull.Add(bKeyValue.Key.FieldsToNull[j]);
                                        }
                                    }
                                    // break inner loop as we found what we were looking for
                                    break;
                                }
                            }
                        }
                    }
                }
                i++;
            }
        }

        // returns all of the list of objects contained in the current object
        private Dictionary<BaseObj, int> GetBaseObjList()
        {


            List<String> nameList;
            DALSubInfo[] subInfoAttrib;
            Dictionary<BaseObj, int> baseObjList = new Dictionary<BaseObj, int>();
            baseObjList.Add(this, 1);    // Add the level0 Object

            //scan each property of the object type
            foreach (PropertyInfo pInfo in this.GetType().GetProperties())
            {
                subInfoAttrib = (DALSubInfo[])(pInfo.GetCustomAttributes(typeof(DALSubInfo), false));
                nameList = new List<String>();
                //Only store SubObj that are not null for the parent object and are not of type List...
                if ((subInfoAttrib.GetUpperBound(0) > -1) && (pInfo.GetValue(this, null) != null) && (!pInfo.GetValue(this, null).GetType().IsGenericType || !(pInfo.GetValue(this, null).GetType().GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))))
                {
                    //To handle nested sub Obj
                    nameList.Add(pInfo.Name);
                    //scan the items with attributes
                    BaseObj l1Obj = (BaseObj)pInfo.GetValue(this, null);
                    //Support for unlimited levels was dropped since these classes have circular references and will cause an infinite loop.
                    //At this time first level of PL-Info object is only supported
                    //Add the first level Obj in the list
                    if (l1Obj != null && l1Obj.FieldsToNull != null && l1Obj.FieldsToNull.ToArray().GetUpperBound(0) > -1)
                    {
                        l1Obj.FieldsToNull = FieldsToNullOverride(l1Obj.FieldsToNull, nameList);
                        baseObjList.Add(l1Obj, 2); // Add level1 Object
                    }
                    // check if we have subObjs 
                    Type l2ObjType = null;
                    foreach (DALSubInfo sInfo in subInfoAttrib)
                    {
                        l2ObjType = sInfo.ClassType;
                    }
                    // loop through the properties of the sub Obj
                    foreach (PropertyInfo pInfo2 in l2ObjType.GetProperties())
                    {
                        subInfoAttrib = (DALSubInfo[])(pInfo2.GetCustomAttributes(typeof(DALSubInfo), false));
                        // only store subInfoAttrib that are not null for the sub-parent object, are not of type List and are not StudentInfo..
                        if ((subInfoAttrib.GetUpperBound(0) > -1) && (pInfo2.Name != "StudentInfo") && (pInfo2.GetValue(l1Obj, null) != null) && (!pInfo2.GetValue(l1Obj, null).GetType().IsGenericType || !(pInfo2.GetValue(l1Obj, null).GetType().GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))))
                        {
                            BaseObj l2Obj = (BaseObj)pInfo2.GetValue(l1Obj, null);
                            // Add level2 Object
                            if (l2Obj != null && l2Obj.FieldsToNull != null && l2Obj.FieldsToNull.ToArray().GetUpperBound(0) > -1)
                            {
                                List<String> l2NameList = new List<String>(nameList);
                                l2NameList.Add(pInfo2.Name);
                                l2Obj.FieldsToNull = FieldsToNullOverride(l2Obj.FieldsToNull, l2NameList);
                                baseObjList.Add(l2Obj, 3);// Add level2 Object
                            }
                        }
                    }
                }
            }
            return baseObjList;
        }

        // Add the subObj names to the fieldstoNull changing the field naming convention to correctly differentiate between two Objects of the same type
        private List<string> FieldsToNullOverride(List<string> inputList, List<string> pNameList)
        {
            List<string> returnList = new List<string>();
            StringBuilder sb = new StringBuilder();

            foreach (string s in inputList)
            {
                sb.Length = 0;
                foreach (string n in pNameList)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("_" + n);
                    }
                    else
                    {
                        sb.Append(n);
                    }
                }
                returnList.Add(sb.ToString() + "_" + s);
            }

            return returnList;
        }
        public void MakeDirty()
        {
            _localFieldsAreDirty = true;
        }

        /// <summary>
        /// An object is dirty if it has been specifically flagged as dirty (for example, use after a Set{}
        /// A flag is available on the object to reset this tracking info, such as with a refresh from the database.
        /// </summary>
        /// <returns>A boolean denoting whether the object is flagged as dirty.</returns>
        public bool IsDirty()
        {
            return _localFieldsAreDirty;
        }

        /// <summary>
        /// Resets the dirty tracker for a single execution. After the subsequent Update() or Create() call, the dirty flag is reset again until stipulated.
        /// </summary>
        public void ResetDirty()
        {
            _localFieldsAreDirty = false;
        }

        /// <summary>
        /// For use with the web api. Marks an object as not from the database, so that it will be saved with a create rather than update.
        /// </summary>
        public void NotLoadedFromDb()
        {
            _loadedFromDb = false;
            MakeDirty();
        }

        /// <summary>
        /// This will do a lookup to the DB to physically load all of the properties specified in the references flag.
        /// Send the value of eReferences.Nothing to skip this call.
        /// Derived classes should implement this or let it no-op if they don't support references.
        /// </summary>
        public virtual void LoadReferencedProperties(int loggedInUserId, eReferences.eFlags references) { }


        public virtual PropertyComparison PropertiesAreEqual(BaseObj obj, string[] propertyList)
        {
            PropertyComparison result = PropertyComparison.FirstIsEqual;

            if (obj == null)
            {
                throw new cBLException("Null obj was provided.");
            }
            if (propertyList == null || propertyList.Length == 0)
            {
                throw new cBLException("Null or empty propertyList was provided.");
            }
            if (this.GetType().Equals(obj.GetType()))
            {
                //First check level 1 properties w/ reflection
                result = ComparePrimitiveFields(obj, propertyList);
                if (result == PropertyComparison.AllowReflectionToContinue)// If reflection could not trace all properties specified, allow the derived class to try
                {
                    result = CompareNonPrimitiveFields(obj, propertyList);
                }
            }
            return result;
        }

        protected PropertyComparison ComparePrimitiveFields(BaseObj newObj, string[] propertyList)
        {
            PropertyComparison result = PropertyComparison.AllIsEqual - 1;
            bool propertyIsEqual = true;  // assume it is equal

            PropertyInfo newPropInfo, curPropInfo;
            object newPropValue, curPropValue;

            foreach (string propName in propertyList)
            {
                newPropInfo = newObj.GetType().GetProperty(propName);
                curPropInfo = this.GetType().GetProperty(propName);

                if (newPropInfo == null)
                {
                    throw new cBLException("Could not find property name.");
                }
                newPropValue = newPropInfo.GetValue(newObj, null);
                curPropValue = curPropInfo.GetValue(this, null);
                if (IsOfValidType(newPropInfo.PropertyType))
                {
                    propertyIsEqual = PropertyIsEqual(newPropInfo.PropertyType, newPropValue, curPropValue);
                }
                else
                {
                    result = PropertyComparison.AllowReflectionToContinue; // We could not trace all the properties the user specified, so let the obj-derived method try.
                }

                if (!propertyIsEqual)
                {
                    result = PropertyComparison.FirstIsEqual;
                    break;  // if value for a single item is not equal, there is no need to compare other items. exit the loop.
                }
            }

            if (propertyIsEqual && result != PropertyComparison.AllowReflectionToContinue)  // if there was a reflection exception, leave properyIsEqual as is..
            {
                result = PropertyComparison.AllIsEqual;  //This is the equivalent of bool true
            }
            return result;
        }

        //populates only the dirty fields
        public virtual bool ApplyFieldChanges<T>(T newObj, IEnumerable<string> propertyList) where T : BaseObj
        {
            if (newObj == null) throw new cBLException("Null newObj was provided.", ExceptionCode.GENERAL);
            if (propertyList == null || propertyList.Count() == 0) throw new cBLException("Null or empty propertyList was provided.", ExceptionCode.GENERAL);
            if (!GetType().Equals(newObj.GetType())) throw new cBLException("Objects are of different types.", ExceptionCode.GENERAL);

            bool atLeastOneFieldChanged = false;

            foreach (string propName in propertyList)
            {
                PropertyInfo newPropInfo = newObj.GetType().GetProperty(propName);
                PropertyInfo curPropInfo = this.GetType().GetProperty(propName);
                if (newPropInfo == null) throw new cBLException("Could not find property name: '" + propName + "'");
                if (!IsOfValidType(newPropInfo.PropertyType)) throw new cBLException("Comparison of non primitive types is not supported.");

                object newPropValue = newPropInfo.GetValue(newObj, null);
                object curPropValue = curPropInfo.GetValue(this, null);

                if (newObj.FieldsToNull != null && newObj.FieldsToNull.Contains(propName))
                {
                    newPropValue = null;
                }
                else if (newPropValue == null || newPropValue.Equals(default(DateTime)) || PropertyIsEqual(newPropInfo.PropertyType, newPropValue, curPropValue)) continue;

                if (newPropValue != curPropValue)
                {
                    GetType().GetProperty(propName).SetValue(this, newPropValue, null);
                    atLeastOneFieldChanged = true;
                }
            }
            return atLeastOneFieldChanged;
        }

        /// <summary>
        /// This bool function is used to check if a give propertyInfo object is equal to no-string and string type. if the values
        /// are equal, then it will return with a true otherwise a false. 
        /// </summary>
        private static bool PropertyIsEqual(Type propType, object val1, object val2)
        {
            //string equality ignores surrounding whitespace, and null and empty strings are treated as equal
            if (propType.Equals(typeof(string)))
            {
                //both values null or empty are considered equal
                if ((val1 == null || val1.ToString().Length == 0) && (val2 == null || val2.ToString().Length == 0))
                {
                    return true;
                }
                // at this point, at least one value is not null or empty
                else if (val1 != null && val2 != null)
                {
                    return (val1.ToString().Trim().Equals(val2.ToString().Trim()));
                }
                // At this point at least one string in NULL
                else
                {
                    return false;
                }
            }
            else
            {
                return (val1 != null && val2 != null && val1.Equals(val2));
            }
        }

        //custom, vendor-specific equality checking occurs in the derived class.
        //This method will be invoked for properties that use reference types (or more explicitly, object pointers)
        protected virtual PropertyComparison CompareNonPrimitiveFields(BaseObj newObj, string[] propertyList)
        {
            throw new cBLException("Method not supported in this object.");
        }

        //If you try to pass a non-primitive object type to .Equals(), the result will reference equality, which will invariably knock this test out early.
        //Because the derived class won't be tested, we call IsOfValidType to prevent this so the derived class can test accurately.
        private static bool IsOfValidType(Type objType)
        {
            return (objType.IsPrimitive || objType.Equals(typeof(string))); //string is not considered a primitive type like ints and bools, but it is suitable for .Equals comparison.
        }



        #region *** PUBLIC PROPERTIES ***

        [quateBex.WebApiNotExposed]
        [quateBex.DBNotExposed]
        public bool UseFieldsToNull
        {
            get { return _useFieldsToNull; }
            set { _useFieldsToNull = value; }
        }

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
        [DataMember(Name = "InsertDate")] //for json attribute only
        public virtual System.Nullable<System.DateTime> insert_date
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

        [DataMember(Name = "LastModifyDate")] //for json attribute only
        public virtual System.Nullable<System.DateTime> modified_date
        {
            get { return _modified_date; }
            set { _modified_date = value; }
        }

        [DBNotExposed]
        [DataMember(Name = "LastModifyUserId")] //for json attribute only
        public virtual System.Nullable<int> last_modify_user_id
        {
            get { return _last_modify_user_id; }
            set { _last_modify_user_id = value; }
        }

        [DBNotExposed]
        [WebApiNotExposed]
        [DataMember]
        public virtual List<string> FieldsToNull
        {
            get
            {
                return _fieldsToNull;
            }
            set
            {
                _fieldsToNull = value;
            }
        }

        public bool ShouldSerializeFieldsToNull()
        {
            return _fieldsToNull != null && _fieldsToNull.Count > 0;
        }


        /// <summary>
        /// This property only exists internally as a placeholder. It is used for hibernate mapping only.
        /// </summary>
        [DBNotExposed]
        [quateBex.WebApiNotExposed]
        public virtual System.Nullable<int> internal_id
        {
            get { return _internal_id; }
            set { _internal_id = value; }
        }

        /// <summary>
        /// The vendor-specific external ID of this object.
        /// </summary>
        [DBNotExposed]
        [WebApiNotExposed]
        [DataMember]
        public string vendor_external_id
        {
            get
            {
                return _vendorExternalId;
            }
            set
            {
                _vendorExternalId = StringUtility.ScrubText(value);
            }
        }

        private Nullable<int> _masterUserId;

        [DBNotExposed]
        [WebApiNotExposed]
        public virtual System.Nullable<int> master_user_id
        {
            get { return _masterUserId; }
            set { _masterUserId = value; }
        }

        #endregion  //*** PUBLIC PROPERTIES *** 

        #region Vendor IE methods

        //this could be done w/ one call, but to avoid cluttering up the code w/ flags, this is a separate method.
        public static RepoFilterResults GetUnmatchedVendorRepoItems(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType intgType,
                                                    eType objectType, RepoFilterFieldCollection searchFields)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "BaseObj.GetUnmatchedVendorRepoItems");

            if (searchFields != null)
                searchFields.WhitelistFieldCleanup();

            string schoolXml = ConvertFilterFieldsToSearchXml(searchFields);

            using (IDataReader reader = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgObjDataVendorUnmatched(
                                    vendorId, intgType, objectType, schoolXml))
            {
                return GetRepoFilterResultsFromDataReader(reader);
            }
        }

        //this could be done w/ one call, but to avoid cluttering up the code w/ flags, this is a separate method.
        public static RepoFilterResults GetUnmatchedWhRepoItems(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType intgType,
                                                    eType objectType, RepoFilterFieldCollection searchFields)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "BaseObj.GetUnmatchedWhRepoItems");

            if (searchFields != null)
                searchFields.WhitelistFieldCleanup();

            string schoolXml = ConvertFilterFieldsToSearchXml(searchFields);

            using (IDataReader reader = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgObjDataWhUnmatched(vendorId, intgType, objectType, schoolXml))
            {
                return GetRepoFilterResultsFromDataReader(reader);
            }
        }


        public static RepoFilterResults GetMatchedRepoItems(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType intgType,
                                                    eType objectType, RepoFilterFieldCollection searchFields, bool hasCacheData)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "BaseObj.GetMatchedRepoItems");

            if (searchFields != null)
                searchFields.WhitelistFieldCleanup();

            string schoolXml = ConvertFilterFieldsToSearchXml(searchFields);
            using (IDataReader reader = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgObjDataMatched(vendorId, intgType, objectType, schoolXml, hasCacheData))
            {
                return GetRepoFilterResultsFromDataReader(reader);
            }
        }

        private static RepoFilterResults GetRepoFilterResultsFromDataReader(IDataReader reader)
        {
            DataTable foundTable = new DataTable();
            foundTable.Load(reader);
            RepoFilterResults rfr = new RepoFilterResults();
            rfr.BindableView = foundTable.DefaultView;
            return rfr;
        }

        protected static string ConvertFilterFieldsToSearchXml(RepoFilterFieldCollection searchFields)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<params>");

            if (searchFields != null)
            {
                foreach (RepoFilterField param in searchFields)
                {
                    if (param.Value != null)
                    {
                        if (param.Value is string)
                        {
                            if (!string.IsNullOrEmpty((string)param.Value))
                            {
                                xml.Append(cXBO.ToParamXml(param));
                            }
                        }
                        else if (Information.IsNumeric(param.Value))
                        {
                            if (Convert.ToDouble(param.Value) > 0)
                            {
                                xml.Append(cXBO.ToParamXml(param));
                            }
                        }
                        else if (param.Value is DateTime)
                        {
                            if (!((DateTime)param.Value).Equals(DateTime.MinValue))
                            {
                                xml.Append(cXBO.ToParamXml(param));
                            }
                        }
                        else
                        {
                            throw new NotImplementedException("Unsupported type: " + param.Value.GetType().ToString());
                        }
                    }
                }
            }

            xml.Append("</params>");
            return xml.ToString();
        }

        #endregion

        #region cache manipulation methods. leave public for potential reprocessing capabilities.

        public static List<cIntgDataCacheObject> CacheVendorData(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType integrationType,
                                                eType objectType, string xmlDataToCache)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "BaseObj.CacheVendorData");

            IDataReader reader = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgDataCacheInsert(loggedInUserId, vendorId, integrationType,
                                                                                        objectType, xmlDataToCache);
            cList<cIntgDataCacheObject> cacheObjects = cCBO.FillList<cIntgDataCacheObject>(reader);
            return cacheObjects;
        }

        public static List<cIntgDataCacheObject> IntgDataCacheGet(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType integrationType,
                                        eType objectType, List<string> externalIds)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "BaseObj.IntgDataCacheGet");

            string externalIdXml = ConvertExternalIdsToXml(externalIds);

            IDataReader reader = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgDataCacheGet(loggedInUserId, vendorId, integrationType, objectType, externalIdXml);
            cList<cIntgDataCacheObject> cacheObjects = cCBO.FillList<cIntgDataCacheObject>(reader);
            return cacheObjects;
        }

        private static string ConvertExternalIdsToXml(List<string> externalIds)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<external_ids>");
            foreach (string s in externalIds)
            {
                xml.Append("<external_id id='" + SecurityElement.Escape(s) + "'/>");
            }
            xml.Append("</external_ids>");
            return xml.ToString();
        }

        //hasn't been needed yet, but if needed for some reason, it's here
        public static void IntgDataCacheDelete(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType integrationType,
                                        eType objectType, List<string> externalIds)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "BaseObj.IntgDataCacheDelete");

            string externalIdXml = ConvertExternalIdsToXml(externalIds);

            ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgDataCacheDelete(loggedInUserId, vendorId, integrationType, objectType, externalIdXml);
        }


        #endregion

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        //just keeping track of hidden columns that are used in the data from the repository view
        private readonly static string[] _hiddenColumnNames = new string[] { "External ID", "Created Date", "internal_id", "object_data_id",
                                                                        "external_id", "User ID"};

    }
}
