/*
 * Maps rows from an IDataReader onto objects by reflection. Property lists are cached per type,
 * and each property is matched to a column ordinal by its DALColumn names or by its own name.
 * CreateObject and SetValueInProperty then copy and convert one row into a new instance. FillList
 * walks every row into a collection or a callback, FillType builds one object and can gather the
 * remaining rows into its List<> properties, and FillPagedList also reads paging columns from the
 * first row. Properties marked DALSubInfo get nested objects built from the same row with their
 * own ordinals. Ordinals are computed once per call before the first Read, so every row is assumed
 * to share one column layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Concurrent;
using quateBex;

namespace sellaRel
{
    public static class cCBO
    {
        /// <summary>
        /// Describes one target filled from a row: the properties to set and their ordinals, plus,
        /// for nested targets, the parent property to assign, the type to create and, for list
        /// properties in FillObject, the element type in UnderlyingType.
        /// </summary>
        private class ObjectInfo
        {
            [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
            public object ObjReference = null;
            public PropertyInfo[] ObjProperties = null;
            /// <summary>
            /// 0 marks a target bound directly onto the top-level object; the FillObject entry for
            /// the top-level object itself keeps -1, so both of its binding loops skip that entry.
            /// </summary>
            public int ParentIndex = -1;
            public PropertyInfo ParentPropInfo = null;
            /// <summary>
            /// Parallel to ObjProperties: entry i is the reader column for property i, or -1 when
            /// no column matched.
            /// </summary>
            public int[] DatareaderOrdinals = null;
            public Type PropertyType = null;
            public Type UnderlyingType = null;
        }

        /// <summary>
        /// Keyed by Type.FullName and shared by all threads, so reflection runs once per type for
        /// the lifetime of the process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, PropertyInfo[]> objPropertyCache = new ConcurrentDictionary<string, PropertyInfo[]>();

        internal static PropertyInfo[] GetPropertyInfo(Type objType)
        {
            PropertyInfo[] objProperties=null;
            // Two threads missing at the same time may both call GetProperties; AddOrUpdate lets
            // the last one win, and both arrays list the same properties.
            if (!objPropertyCache.TryGetValue(objType.FullName, out objProperties))
            {
                objProperties = objType.GetProperties();
                objPropertyCache.AddOrUpdate(objType.FullName, objProperties, (key, oldValue) => objProperties);
            }

            return objProperties;
        }

        /// <summary>
        /// Builds an array parallel to objProperties whose entries hold reader column indexes,
        /// which CreateObject and HasColumnsWithData rely on; a null property array yields an empty
        /// result.
        /// </summary>
        internal static int[] GetOrdinals(PropertyInfo[] objProperties, IDataReader dr)
        {
            int[] ordinals;

            if (objProperties != null)
            {
                ordinals = new int[objProperties.Length];

                // When the reader is null or has no fields, the entries keep the int default of 0,
                // because -1 is only written inside the matching loop below.
                if (dr != null && dr.FieldCount > 0)
                {
                    // set the order of all properties acording to the sproc result columns
                    // -1 is marked in case when it's not possible to match any column to a property

                    // create a dictionary of sp column names to ordinals for quick lookup
                    Dictionary<string, int> columnNames = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                    for (int index = 0; index < dr.FieldCount; index++)
                    {
                        var colname = dr.GetName(index);
                        // Lookup ignores case and the first of any duplicate names wins, so
                        // columns "Id" and "ID" both resolve "id" to ordinal 0.
                        if (!columnNames.ContainsKey(colname))
                            columnNames.Add(colname, index);
                    }

                    for (int i = 0; i <= objProperties.Length - 1; i++)
                    {
                        ordinals[i] = -1;

                        // Get all column name options for this property, in order of priority
                        var dalColumnNames = GetInputDalColumnNames(objProperties[i]);

                        int colIndex;
                        foreach (string colOption in dalColumnNames)
                        {
                            colIndex = -1;
                            // The ordinals[i] < 0 test keeps the first option that matches: with
                            // options ["user_id", "id"] and both columns present, the property
                            // takes the index of user_id.
                            if (!String.IsNullOrEmpty(colOption) && ordinals[i] < 0 
                                && columnNames.TryGetValue(colOption, out colIndex))
                            {
                                ordinals[i] = colIndex;
                            }
                        }
                    }
                }
                else
                {
                    // if there is no data or columns to get; return a blank/full -1 list.
                }
            }
            else
            {
                ordinals = new int[0];
            }
            return ordinals;
        }

        /// <summary>
        /// Returns the DALColumn names of a property sorted by SortOrder, or the property name
        /// alone when it has no such attribute; GetOrdinals tries them in this order.
        /// </summary>
        public static List<string> GetInputDalColumnNames(PropertyInfo propInfo)
        {
            DALColumn[] annotations = (DALColumn[])propInfo.GetCustomAttributes(typeof(DALColumn), false);
            List<string> columnNames = new List<string>();
            if (annotations != null)
            {
                // sort by the 'SortOrder'
                foreach (DALColumn col in from col in annotations orderby col.SortOrder select col)
                {
                    columnNames.Add(col.ColumnName);
                }

            }
            // A property without DALColumn falls back to a column named like the property, matched
            // case-insensitively by GetOrdinals.
            if (columnNames.Count == 0)
            {
                columnNames.Add(propInfo.Name);
            }
            return columnNames;
        }

        /// <summary>
        /// Picks the single column name used when writing a property: the first DALColumn whose
        /// PrimaryName equals primaryItem wins outright.
        /// </summary>
        public static string GetOutputDalColumnName(PropertyInfo propInfo, DALColumn.Primary primaryItem)
        {
            DALColumn[] annotations = (DALColumn[])propInfo.GetCustomAttributes(typeof(DALColumn), false);
            List<string> columnNames = new List<string>();
            if (annotations != null)
            {
                foreach (DALColumn col in annotations)
                {
                    if (col.PrimaryName == primaryItem)
                    {
                        return col.ColumnName;
                    }
                    columnNames.Add(col.ColumnName);
                }
            }
            // With no match, one annotation gives its own name, none gives the property name, and
            // two or more throw a Technical cBLException because the choice would be ambiguous.
            if (columnNames.Count > 1)
            {
                throw new sellaRel.nBlExceptions.cBLException("Multiple DALColumn annotations on " 
                    + propInfo.DeclaringType.FullName + "." + propInfo.Name 
                    + ". One of them must specify: DALColumn.Primary." + primaryItem.ToString() + " name",
                    nBlExceptions.ExceptionCode.Technical);
            }
            else if (columnNames.Count == 0)
            {
                columnNames.Add(propInfo.Name);
            }
            return columnNames[0];
        }

        /// <summary>
        /// Returns the ClassType of the property's DALSubInfo attribute, with the last one winning
        /// if several are present, or null when it has none.
        /// </summary>
        private static Type GetDalSubInfoType(PropertyInfo propInfo)
        {
            Type objType = null;
            DALSubInfo[] annotations = (DALSubInfo[])propInfo.GetCustomAttributes(typeof(DALSubInfo), false);
            if (annotations != null)
            {
                foreach (DALSubInfo info in annotations)
                {
                    objType = info.ClassType;
                }
            }
            return objType;
        }

        /// <summary>
        /// Creates the instance through its parameterless constructor and copies the current reader
        /// row into it; arrOrdinals must line up index by index with objProperties.
        /// </summary>
        private static object CreateObject(Type objType, IDataReader dr, PropertyInfo[] objProperties, int[] arrOrdinals)
        {
            object objObject = Activator.CreateInstance(objType);
            for (int index = 0; index <= objProperties.Length - 1; index++)
            {
                // The property keeps whatever value the constructor gave it.
                if (arrOrdinals[index] == -1)
                {
                    // the database data didn't contain a column representing this function
                }
                else
                {
                    PropertyInfo objPropertyInfo = objProperties[index];
                    object propValue = dr.GetValue(arrOrdinals[index]);

                    // Load the data from the SP to the Property
                    SetValueInProperty(objObject, objPropertyInfo, propValue);
                }
            }

            return objObject;
        }

        /// <summary>
        /// Assigns a raw reader value to a property, converting it in this order: null, DBNull,
        /// directly assignable, enum, and then Convert.ChangeType.
        /// </summary>
        public static void SetValueInProperty(object objObject, PropertyInfo objPropertyInfo, object propValue)
        {
            // Read-only properties and null inputs are ignored without error.
            if (objObject == null || objPropertyInfo == null || !objPropertyInfo.CanWrite)
            {
                return;
            }

            // Any exception thrown by a conversion or by the setter is swallowed by the catch
            // below, which leaves the property unchanged.
            try
            {
                if (propValue == null) // this should never happen since our GetValue returns a DBNVull when empty
                {
                    objPropertyInfo.SetValue(objObject, null, null);
                    return;
                }

                if (Convert.IsDBNull(propValue))
                {
                    // DBNull is replaced by the value cNull.SetNull gives for this property's
                    // type.
                    objPropertyInfo.SetValue(objObject, quateBex.cNull.SetNull(objPropertyInfo), null);
                    return;
                }

                Type targetType = objPropertyInfo.PropertyType;
                Type valueType = propValue.GetType();

                // Covers exact matches and also subclass or interface targets, such as a List<T>
                // assigned to an IList property, with no conversion.
                if (targetType == valueType || targetType.IsAssignableFrom(valueType))
                {
                    objPropertyInfo.SetValue(objObject, propValue, null);
                    return;
                }

                // Determine underlying type in case of Nullable<> Generic type as target            
                Type underlyingType = TypeExtensions.IsNullableType(targetType) ?
                    Nullable.GetUnderlyingType(targetType) : targetType;

                // underlyingType has any Nullable<> stripped, so an enum? property is handled the
                // same way as its enum type.
                if (underlyingType.BaseType != null && underlyingType.BaseType.Equals(typeof(System.Enum)))
                {
                    // Numeric values, including numeric strings such as "3", go through
                    // Convert.ToInt32 first; member names given as text go to Enum.Parse, other
                    // values go to Enum.ToObject as they are, and anything thrown is swallowed by
                    // the catch.
                    if (Microsoft.VisualBasic.Information.IsNumeric(propValue))
                        objPropertyInfo.SetValue(
                        objObject,
                        Enum.ToObject(underlyingType, Convert.ToInt32(propValue)),
                        null);
                    else
                        objPropertyInfo.SetValue(
                        objObject,
                        propValue is string ? Enum.Parse(underlyingType, (string)propValue) : Enum.ToObject(underlyingType, propValue),
                        null);
                }
                else
                {
                    // Example: an Int64 value 42 aimed at an int? property is converted to Int32
                    // 42, which the setter stores as a boxed value into the nullable.
                    object normalizedValue = Convert.ChangeType(propValue, underlyingType);
                    objPropertyInfo.SetValue(objObject, normalizedValue, null);
                    return;
                }
            }
            catch
            {
                // Invalid conversion between database value and property type.
            }
        }

        /// <summary>
        /// Reads the first row and closes the reader afterwards.
        /// </summary>
        public static T FillType<T>(IDataReader dr)
        {
            // call the more advanced version of itself and make the function the default by not having to bother about reader
            return FillType<T>(dr, true);
        }

        /// <summary>
        /// With ManageDataReader false, FillObject skips the initial Read, uses the row the reader
        /// is already on, and leaves the reader open.
        /// </summary>
        public static T FillType<T>(IDataReader dr, bool ManageDataReader)
        {
            return (T)FillObject(dr, typeof(T), ManageDataReader);
        }

        /// <summary>
        /// Receives each built object together with the reader, which is still positioned on that
        /// object's row.
        /// </summary>
        public delegate void FillListCallback<T>(T obj, IDataReader dr);
        public static void FillListViaCallback<T>(IDataReader dr,
            FillListCallback <T> callback)
        {
            FillListViaCallback<T>(dr, callback, true);
        }

        /// <summary>
        /// Objects go only to the callback, so the cList built internally stays empty and is
        /// discarded.
        /// </summary>
        public static void FillListViaCallback<T>(IDataReader dr,
            FillListCallback<T> callback, bool manageReader)
        {
            FillList<quateBex.cList<T>, T>(dr, callback, manageReader);
        }

        public static quateBex.cList<T> FillList<T>(IDataReader dr)
        {
            return FillList<T>(dr, true);
        }

        public static quateBex.cList<T> FillList<T>(IDataReader dr, bool manageReader)
        {
            return FillList<quateBex.cList<T>, T>(dr, null, manageReader);
        }

        /// <summary>
        /// Reads every row into a new TObj and either adds it to the returned collection or passes
        /// it to the callback; nested DALSubInfo objects are built from the same row.
        /// </summary>
        public static TList FillList<TList, TObj>(IDataReader dr,
            FillListCallback <TObj> callback, bool manageDataReader)
            where TList: ICollection<TObj>, new()
        {
            TList objList = new TList();

            try
            {
                #region Retrieve some information that are common for all rows
                // Property lists, ordinals and nested-target descriptions are worked out once here
                // and reused for every row.
                PropertyInfo[] objProperties = GetPropertyInfo(typeof(TObj));

                // retrieve all table columns for the object
                int[] ordinals = GetOrdinals(objProperties, dr);

                List<ObjectInfo> subInfoProps = new List<ObjectInfo>();
                foreach(PropertyInfo props in objProperties)
                {
                    Type subInfoType= GetDalSubInfoType(props);
                    if (subInfoType != null)
                    {
                        var subinfoProp = new ObjectInfo();
                        var subInfoProperties = GetPropertyInfo(subInfoType);
                        subinfoProp.ObjProperties = subInfoProperties;
						// Here every DALSubInfo property is treated as a single nested object of
						// the attribute's type, including properties that are List<> in
						// FillObject's handling.
						subinfoProp.ParentIndex = 0;
						subinfoProp.ParentPropInfo = props;
						subinfoProp.PropertyType = subInfoType;
                        subinfoProp.DatareaderOrdinals =
                            GetOrdinals(subInfoProperties, dr);
                        subInfoProps.Add(subinfoProp);
                    }
                }
                #endregion

                while (dr.Read())
                {
                    TObj newobj = (TObj)CreateObject(typeof(TObj), dr, objProperties, ordinals);

                    #region Create subinfo objects and add values to the parent
                    // loop through properties that are references
                    // top level binding only
                    foreach (ObjectInfo subinfoProp in subInfoProps)
                    {
						// bind all direct object reference
						if (subinfoProp.ParentIndex == 0)
                        {
                            // entity contains columns that can be objected?
                            if (HasColumnsWithData(subinfoProp))
                            {
                                // Built only when at least one of the nested type's properties
                                // matched a column, so a row without those columns leaves the
                                // parent property at its default.
                                object o = CreateObject(subinfoProp.PropertyType, dr,
                                    subinfoProp.ObjProperties, subinfoProp.DatareaderOrdinals);
                                SetValueInProperty(newobj, subinfoProp.ParentPropInfo, o);
                            }
                        }
                    }
                    #endregion

                    // add to the list
                    if (callback != null)
                    {
                        // When a callback is given it replaces adding, so the returned collection
                        // stays empty.
                        callback(newobj, dr);
                    }
                    else
                    {
                        objList.Add(newobj);
                    }
                }
            }
            finally
            {
                // Runs even when mapping throws, so a managed reader is always closed.
                if (manageDataReader && dr != null)
                {
                    dr.Close();
                }
            }

            return objList;
        }

        /// <summary>
        /// Reads the current row and every remaining one into a new List of the element type; the
        /// caller must already have called Read, because the do-while builds an object before the
        /// first Read here.
        /// </summary>
        private static object FillGenericList(IDataReader dr, Type listType)
        {
            if ( !sellaRel.nTools.GenericTypeUtility.IsTypeAGenericList(listType) )
            {
                // Only a generic list type is accepted, because the element type is taken from its
                // first generic argument.
                throw new nBlExceptions.cBLDataTypeException("Annotation 'DALResultSetName' can only be used on List(of xxx) properties");
            }

            // Create list instance
            IList objList = (IList)Activator.CreateInstance(listType);
            
            // Retrieve 'type' in the List<type
            Type objType = listType.GetGenericArguments()[0];

            // retrieve all table columns for the objec
            PropertyInfo[] objProperties = GetPropertyInfo(objType);
            int[] ordinals = GetOrdinals(objProperties, dr);

            do 
            {
                // Create object of type xxx in the List<xxx>
                object o = CreateObject(objType, dr, objProperties, ordinals);

                objList.Add(o);
            }
            while (dr.Read());

            return objList;
        }

        /// <summary>
        /// Reads one page of results and always closes the reader; the first row must also carry
        /// page_size, total_rows and row_num columns.
        /// </summary>
        public static ResultList<T> FillPagedList<T>(IDataReader dr)
        {
            ResultList<T> objList = new ResultList<T>();

            try
            {

                PropertyInfo[] objProperties = GetPropertyInfo(typeof(T));
                int[] ordinals = GetOrdinals(objProperties, dr);

                // An empty reader returns a ResultList with no items and the default pager.
                if (dr.Read())
                {
                    int pageSize = Convert.ToInt32(dr.GetValue(dr.GetOrdinal("page_size")));
                    int totalRows = Convert.ToInt32(dr.GetValue(dr.GetOrdinal("total_rows")));
                    // Pages round up: 120 total rows with a page size of 50 gives 120 / 50 = 2
                    // plus 1 for the remainder 20, so 3 pages.
                    int? pages = totalRows / pageSize;
                    if ((totalRows % pageSize) > 0) pages++;

                    objList.Pager.AvailablePages = (int)pages;
                    objList.Pager.PageSize = pageSize;
                    // Integer division places the first row: row_num 100 with a page size of 50
                    // gives 100 / 50 + 1 = 3.
                    objList.Pager.PageIndex =
                        Convert.ToInt32(Convert.ToInt32(dr.GetValue(dr.GetOrdinal("row_num"))) / pageSize + 1);

                    // The row that supplied the paging values also becomes the first item.
                    do
                    {
                        T objNewObject = (T)CreateObject(typeof(T), dr, objProperties, ordinals);
                        objList.Items.Add(objNewObject);
                    }
                    while (dr.Read());
                }
            }
            finally
            {
                // Unlike the other entry points, this one has no flag and closes the reader
                // unconditionally.
                if (dr != null)
                {
                    dr.Close();
                }
            }

            return objList;
        }

        /// <summary>
        /// Builds one object from the current row, binds nested DALSubInfo objects from that same
        /// row, and then collects that row and all later rows into its DALSubInfo List&lt;&gt;
        /// properties.
        /// </summary>
        private static object FillObject(IDataReader dr, Type objType, bool ManageDataReader)
        {
            object returnObject = null;

            try
            {
                #region Retrieve some information that are common for all rows
                PropertyInfo[] objProperties = GetPropertyInfo(objType);

                // retrieve all table columns for the object
                int[] ordinals = GetOrdinals(objProperties, dr);

                List<ObjectInfo> subInfoProps = new List<ObjectInfo>();
                // Entry for the top-level object itself; its ParentIndex stays -1 and its
                // UnderlyingType stays null, so both binding loops below pass over it.
                ObjectInfo thisInfo = new ObjectInfo()
                {
                    ObjProperties = objProperties,
                    DatareaderOrdinals = ordinals
                };
                subInfoProps.Add(thisInfo);
                foreach (PropertyInfo props in objProperties)
                {
                    Type subInfoType = GetDalSubInfoType(props);
                    if (subInfoType != null)
                    {
                        var subInfoProperties = GetPropertyInfo(subInfoType);
                        var subinfoProp = new ObjectInfo()
                        {
                            ObjProperties = subInfoProperties,
                            ParentIndex = 0,
                            ParentPropInfo = props,
                            DatareaderOrdinals = GetOrdinals(subInfoProperties, dr),
                        };

                        // List<> properties record the list type and set UnderlyingType to the
                        // element type, which routes them to the row loop below instead of
                        // single-object binding.
                        if ( props.PropertyType.IsGenericType 
                            && props.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                        {
                            subinfoProp.PropertyType = props.PropertyType;
                            subinfoProp.UnderlyingType = subInfoType;
                        }
                        else
                        {
                            subinfoProp.PropertyType = subInfoType;
                        }
                        subInfoProps.Add(subinfoProp);
                    }
                }
                #endregion
                // create empty object for return value
                if (!ManageDataReader || dr.Read())
                {
                    // With ManageDataReader true the first row is read here and an empty reader
                    // leaves the result null; with false the caller's current row is used.
                    returnObject = CreateObject(objType, dr, objProperties, ordinals);

                    // loop through properties that are references
                    // top level binding only
                    foreach(ObjectInfo subinfoProp in subInfoProps)
					{ 
                        // List properties are filled by the row loop below, not from a single row.
                        if (subinfoProp.UnderlyingType != null)
                        {
                            continue;
                        }
						// bind all direct object reference
						if (subinfoProp.ParentIndex == 0)
						{
                            // entity contains columns that can be objected?
                            if (HasColumnsWithData(subinfoProp))
                            {
                                object o = CreateObject(subinfoProp.PropertyType, dr,
                                    subinfoProp.ObjProperties, subinfoProp.DatareaderOrdinals);
                                SetValueInProperty(returnObject, subinfoProp.ParentPropInfo, o);
                            }
						}
					}

                    // top level list bind
                    var ListBinding = new Dictionary<ObjectInfo, IList>();
                    // Starts on the row already used for the returned object, so each row,
                    // including the first, adds one element to every list property; 3 rows and one
                    // list property give a 3-item list.
                    do
                    {
                        foreach (ObjectInfo subinfoProp in subInfoProps)
                        {
                            if (subinfoProp.UnderlyingType == null)
                            {
                                continue;
                            }
                            if (subinfoProp.ParentIndex != 0)
                            {
                                continue;
                            }
                            IList objList;
                            // Each list is created on first use and keyed by its ObjectInfo
                            // instance, so later rows append to the same list.
                            if (ListBinding.ContainsKey(subinfoProp))
                            {
                                objList = ListBinding[subinfoProp];
                            }
                            else
                            {
                                var listType = typeof(List<>).MakeGenericType(new[] { subinfoProp.UnderlyingType });
                                objList = Activator.CreateInstance(listType) as IList;
                                if (objList == null)
                                    throw new ApplicationException("List of type '" + listType + "' could not be constructed.");
                                ListBinding.Add(subinfoProp, objList);
                            }

                            // Unlike single nested objects, list elements are created even when
                            // none of their properties matched a column.
                            object o = CreateObject(subinfoProp.UnderlyingType, dr,
                                subinfoProp.ObjProperties, subinfoProp.DatareaderOrdinals);
                            objList.Add(o);
                        }
                    } while (ManageDataReader && dr.Read());

                    // final binding of all found lists
                    foreach (KeyValuePair<ObjectInfo, IList> pair in ListBinding)
                    {
                        // Lists are assigned only after all rows are read; a List<T> is assigned
                        // directly because it is assignable to the property type.
                        SetValueInProperty(returnObject, pair.Key.ParentPropInfo, pair.Value);
                    }
                }
            }
            finally
            {
                // When the caller manages the reader it stays open and on the row it was on.
                if (ManageDataReader)
                {
                    if (dr != null)
                    {
                        dr.Close();
                    }
                }
            }

            return returnObject;
        }

        /// <summary>
        /// True when at least one property found a column; it does not look at whether the row's
        /// values are null.
        /// </summary>
        private static bool HasColumnsWithData(ObjectInfo subInfoProp)
        {
            bool hasColumns = false;
            foreach (int p in subInfoProp.DatareaderOrdinals)
            {
                if (p >= 0)
                {
                    hasColumns = true;
                    break;
                }
            }
            return hasColumns;
        }

        /// <summary>
        /// Sets every writable property to the null value cNull.SetNull gives for its type and
        /// returns the same instance it was given.
        /// </summary>
        public static object InitializeObject(object objObject, Type objType)
        {
            // check which properties are not marked ReadOnly
            PropertyInfo[] objProperties = GetPropertyInfo(objType);
            for (int index = 0; index <= objProperties.Length - 1; index++)
            {
                PropertyInfo objPropertyInfo = objProperties[index];
                if (objPropertyInfo.CanWrite)
                {
                    object propValue = quateBex.cNull.SetNull(objPropertyInfo);
                    objPropertyInfo.SetValue(objObject, propValue, null);
                }
            }
            return objObject;
        }

        /// <summary>
        /// Serializes with XmlSerializer, loads that XML into a DataSet and returns the DataSet's
        /// own XML rendering, so the result follows DataSet's structure rather than the raw
        /// serializer output.
        /// </summary>
        public static XmlDocument Serialize(object objObject)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(objObject.GetType());

            StringBuilder objSB = new StringBuilder();

            using (TextWriter writer = new StringWriter(objSB))
            {
                xmlSerializer.Serialize(writer, objObject);
                using (StringReader reader = new StringReader(writer.ToString()))
                {
                    using (DataSet ds = new DataSet())
                    {
                        // ReadXml infers tables and columns from the serialized elements.
                        ds.ReadXml(reader);

                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(ds.GetXml());
                        return xmlDoc;
                    }
                }
            }
        }

        public const string ResultSetColumnName = "recordset_name";
    }

}
