/*
 * Maps IDataReader rows onto objects by reflection. Property lists are cached per type name, and
 * each property is matched to a reader column through its DALColumn names or its own name. The
 * resulting ordinal array drives CreateObject, which builds an instance and passes each column
 * value through SetValueInProperty for type conversion. Properties tagged with DALSubInfo get
 * their own property list and ordinals from the same row, which yields nested objects or, in
 * FillObject, lists that collect one item per row. FillList, FillPagedList and FillType are the
 * entry points, and they close the reader in a finally block whenever they manage it;
 * FillPagedList always closes it.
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
#pragma warning disable 1591
namespace sellaRel {
	using System;
	using System.Reflection;
	using System.Data;
	using System.Collections.Generic;
	using System.Collections;
	using Microsoft.VisualBasic;
	using quateBex;
	using System.Collections.Concurrent;
	using System.Xml.XPath;
	using System.Linq;

	public static class cCBO {

		/// <summary>
		/// Keyed by Type.FullName; entries are filled on first use and shared by all threads.
		/// </summary>
		static readonly ConcurrentDictionary<string, PropertyInfo[]> objPropertyCache = new ConcurrentDictionary<string, PropertyInfo[]>();

		/// <summary>
		/// Describes one DALSubInfo-tagged property of the row type: the sub-type's properties and
		/// their reader ordinals, the parent property to assign, and, for List&lt;&gt; properties,
		/// the item type in UnderlyingType. ParentIndex 0 attaches an entry to the root object,
		/// while the default -1 makes the fill loops skip it.
		/// </summary>
		class ObjectInfo {
			public int ParentIndex = -1;
			[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields" )]
			public object ObjReference;
			public PropertyInfo[] ObjProperties;
			public PropertyInfo ParentPropInfo;
			public int[] DatareaderOrdinals;
			public Type PropertyType;
			public Type UnderlyingType;
		}

		// this function done for performance
		internal static PropertyInfo[] GetPropertyInfo(Type objType) {
			PropertyInfo[] objProperties = null;

			// Two threads that miss at the same time may both call GetProperties. AddOrUpdate then
			// keeps the last result, and either array describes the same type.
			if (!objPropertyCache.TryGetValue(objType.FullName, out objProperties)) {
				objProperties = objType.GetProperties();
				objPropertyCache.AddOrUpdate(objType.FullName, objProperties, (key, oldValue) => objProperties);
			}

			return objProperties;
		}

		/// <summary>
		/// Returns one reader ordinal per property, in property order, with -1 where no column
		/// matches. Column names are indexed case-insensitively once, so each property costs only
		/// dictionary lookups. For example, columns (ID, Shared) and a property tagged
		/// [DALColumn("shared")] give ordinal 1.
		/// </summary>
		internal static int[] GetOrdinals(PropertyInfo[] objProperties, IDataReader dr, bool useProperNames = false) {
			int[] DataReaderOrdinals;

			if (objProperties != null) {
				DataReaderOrdinals = new int[objProperties.Length - 1 + 1];

				if (dr != null && dr.FieldCount > 0) {
					// attempting to drastically improve performance of column lookups
					// by reducing the number of string comparisons
					IDictionary<string, int> fieldOrdinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
					for (int fieldslooper = 0; fieldslooper < dr.FieldCount; fieldslooper++) {
						var fieldname = dr.GetName(fieldslooper);
						// With duplicate column names, the first occurrence keeps its ordinal.
						if (!fieldOrdinals.ContainsKey(fieldname)) {
							fieldOrdinals.Add(fieldname, fieldslooper);
						}
					}
					for (int objLooper = 0; objLooper <= objProperties.Length - 1; objLooper++) {
						DataReaderOrdinals[objLooper] = -1;
						var temp = GetInputDalColumnNames(objProperties[objLooper]);
						// The property's own name is tried last, after any DALColumn names.
						if (useProperNames) { temp.Add(objProperties[objLooper].Name); }
						foreach (var altName in temp) {
							int teststuff = -1;
							// The < 0 test makes the first matching candidate win, so later names
							// cannot overwrite it.
							if (!string.IsNullOrEmpty( altName ) && DataReaderOrdinals[objLooper] < 0 && fieldOrdinals.TryGetValue(altName, out teststuff)) {
								DataReaderOrdinals[objLooper] = teststuff;
							}
						}
					}
				}
			} else {
				// A null property array yields an empty ordinal array.
				DataReaderOrdinals = new int[0];
			}

			return DataReaderOrdinals;
		}

		/// <summary>
		/// Returns the DALColumn names in ascending SortOrder, or just the property name when the
		/// property has no DALColumn attribute. The list is new on each call, so callers may append
		/// to it.
		/// </summary>
		public static List<string> GetInputDalColumnNames(PropertyInfo propInfo) {
			DALColumn[] attrColumns = (DALColumn[])propInfo.GetCustomAttributes(typeof(DALColumn), false);
			List<string> colNamesList = new List<string>();
			if (attrColumns != null) {
				foreach (DALColumn column in attrColumns.OrderBy(col => col.SortOrder)) {
					colNamesList.Add(column.ColumnName);
				}
			}

			if (colNamesList.Count == 0) {
				colNamesList.Add(propInfo.Name);
			}

			return colNamesList;
		}

		/// <summary>
		/// Picks the column name for writing: the first DALColumn whose PrimaryName equals
		/// primaryItem, else the only DALColumn name, else the property name. Two or more DALColumn
		/// attributes with none marked for primaryItem throw cBLException, because the choice would
		/// be ambiguous.
		/// </summary>
		public static string GetOutputDalColumnName(PropertyInfo propInfo, DALColumn.Primary primaryItem) {
			DALColumn[] testcolColumns = (DALColumn[])propInfo.GetCustomAttributes(typeof(DALColumn), false);

			List<string> auxList = new List<string>();
			if (testcolColumns != null) {
				foreach (DALColumn column in testcolColumns) {
					if (column.PrimaryName == primaryItem) {
						return column.ColumnName;
					} else {
						auxList.Add(column.ColumnName);
					}
				}
			}

			if (auxList.Count > 1) {
				throw new nBlExceptions.cBLException("Multiple DALColumn annotations on " + propInfo.DeclaringType.FullName + "." + propInfo.Name + ". One of them must specify: DALColumn.Primary." + primaryItem.ToString() + " name", nBlExceptions.ExceptionCode.NotBLException);
			}

			if (auxList.Count == 0) {
				auxList.Add(propInfo.Name);
			}

			return auxList[0];
		}

		/// <summary>
		/// Returns the ClassType of the property's DALSubInfo attribute, or null when it has none.
		/// With several such attributes, the last one enumerated wins.
		/// </summary>
		private static Type GetDalSubInfoType(PropertyInfo propInfo) {
			Type colSubInfoType = null;
			DALSubInfo[] ColumnAttr = (DALSubInfo[])propInfo.GetCustomAttributes(typeof(DALSubInfo), false);

			if (ColumnAttr != null) {
				foreach (DALSubInfo SubInfo in ColumnAttr) {
					colSubInfoType = SubInfo.ClassType;
				}
			}
			return colSubInfoType;
		}

		/// <summary>
		/// Needs a parameterless constructor on objType, and arrOrdinals must run parallel to
		/// objProperties. Properties whose ordinal is -1 keep their default value.
		/// </summary>
		private static object CreateObject(Type objType, IDataReader dr, PropertyInfo[] objProperties, int[] arrOrdinals, bool blankStringsAsNull = false) {
			object objObj = Activator.CreateInstance(objType);

			int objLooper;
			for (objLooper = 0; objLooper <= objProperties.Length - 1; objLooper++) {
				if (arrOrdinals[objLooper] != -1) {
					PropertyInfo objPropertyInfo = objProperties[objLooper];
					object objValue = dr.GetValue(arrOrdinals[objLooper]);
					// With blankStringsAsNull, a zero-length string from the column is assigned as
					// null.
					if (blankStringsAsNull && objValue is string && ((string)objValue).Length == 0) { objValue = null; }

					SetValueInProperty(objObj, objPropertyInfo, objValue);
				}
			}

			return objObj;
		}

		/// <summary>
		/// Assigns propValue with conversion. Null is set directly, and DBNull becomes the null
		/// placeholder that cNull.SetNull returns for the property. Assignable values are set as
		/// they are, enums are built from numbers or parsed from names, and anything else goes
		/// through Convert.ChangeType to the property type with any Nullable&lt;&gt; wrapper
		/// removed. A null target or property, a read-only property, or any exception during
		/// conversion or assignment leaves the property unchanged and raises no error.
		/// </summary>
		public static void SetValueInProperty(object objObject, PropertyInfo objPropertyInfo, object propValue) {
			if (objObject == null || objPropertyInfo == null) { return; }
			if (!objPropertyInfo.CanWrite) { return; }

			try {
				if (propValue == null) {
					objPropertyInfo.SetValue(objObject, null, null);	// valid NULL assignment
				} else if (Convert.IsDBNull(propValue)) {
					objPropertyInfo.SetValue(objObject, cNull.SetNull(objPropertyInfo), null);
				} else {
					Type propertyType = objPropertyInfo.PropertyType;
					Type propertyTypeValue = propValue.GetType();

					if (propertyType.Equals(propertyTypeValue) || propertyType.IsAssignableFrom(propertyTypeValue)) {
						// If already correct type, just assign it.  This is necessary for certain generic types that cannot be set via ChangeType (perhaps because they're not impletementing IComparible).
						objPropertyInfo.SetValue(objObject, propValue, null);
					} else {
						// Take a long 5 for an int? property: long is not assignable to int?, so
						// the underlying type is int, and ChangeType(5L, int) gives 5.
						Type underlyingType = propertyType.IsNullableType() ? Nullable.GetUnderlyingType(propertyType) : propertyType;
						if (underlyingType.BaseType != null && underlyingType.BaseType.Equals(typeof(Enum))) {
							// Enums:
							if (Information.IsNumeric(propValue)) {
								objPropertyInfo.SetValue(objObject, Enum.ToObject(underlyingType, Convert.ToInt32(propValue)), null);
							} else {
								// Enum.Parse here is case-sensitive. A name that is not in the
								// enum throws, and the catch below swallows the exception.
								objPropertyInfo.SetValue(objObject, propValue is string ? Enum.Parse(underlyingType, (string)propValue) : Enum.ToObject(underlyingType, propValue), null);
							}
						} else {
							// Properties of type other than Enums:
							object safeValue = Convert.ChangeType(propValue, underlyingType);
							objPropertyInfo.SetValue(objObject, safeValue, null);
						}
					}
				}
			} catch {
				return; // don't crash it.  Did We try to set a ReadOnly field?
			}
		}


		/// <summary>
		/// Shortcut that lets FillType read the first row and then close the reader.
		/// </summary>
		public static T FillType<T>(this IDataReader dr) where T : class {
			return FillType<T>(dr, true);
		}

		/// <summary>
		/// With ManageDataReader true, the first row is read and mapped, then the reader is closed;
		/// if there is no row, the result is null. With false, the caller must already have placed
		/// the reader on a row, which is mapped without advancing or closing the reader.
		/// </summary>
		public static T FillType<T>(this IDataReader dr, Boolean ManageDataReader = true, bool useProperNames = false, bool blankStringsAsNull = false) where T : class {
			return (T)FillObject(dr, typeof(T), ManageDataReader, useProperNames, blankStringsAsNull);
		}

		/// <summary>
		/// Receives each mapped object together with the reader still on that object's row, so
		/// extra columns can be read.
		/// </summary>
		public delegate void FillListCallback<T>(T obj, IDataReader dr);

		public static void FillListViaCallback<T>(IDataReader dr, FillListCallback<T> callback) {
			FillListViaCallback(dr, callback, true);
		}

		/// <summary>
		/// The cList built by FillList stays empty here, because every object goes to the callback,
		/// and it is discarded.
		/// </summary>
		public static void FillListViaCallback<T>(IDataReader dr, FillListCallback<T> callback, Boolean manageReader) {
			FillList<cList<T>, T>(dr, callback, manageReader);
		}

		public static cList<T> FillList<T>(this IDataReader dr) {
			return FillList<T>(dr, true);
		}

		public static cList<T> FillList<T>(this IDataReader dr, Boolean manageReader) {
			return FillList<cList<T>, T>(dr, null, manageReader);
		}

		/// <summary>
		/// Maps every remaining row into a new TObj and either hands it to the callback or adds it
		/// to the returned collection, never both. Properties and ordinals are computed once,
		/// before the loop.
		/// </summary>
		public static TList FillList<TList, TObj>(IDataReader dr, FillListCallback<TObj> callback, Boolean manageDataReader) where TList : ICollection<TObj>, new() {
			//[T] needed from method signature later on.
			TList objList = new TList();

			//expensive reflection operation, save for later use
			try {
				PropertyInfo[] objProperties = GetPropertyInfo(typeof(TObj));
				int[] DataReaderOrdinals = GetOrdinals(objProperties, dr);

				// Now for our SubProperties
				List<ObjectInfo> subObjInfoList = new List<ObjectInfo>();

				foreach (PropertyInfo propInfo in objProperties) {
					Type colPropType = GetDalSubInfoType(propInfo);

					if (colPropType != null) {
						ObjectInfo newObjInfo = new ObjectInfo();

						//expensive reflection operation, save for later use
						PropertyInfo[] colProperties = cCBO.GetPropertyInfo(colPropType);
						newObjInfo.ObjProperties = colProperties;
						// ParentIndex 0 attaches the sub-object to the row object. Since objIndex
						// below is always 0, every entry built here qualifies.
						newObjInfo.ParentIndex = 0;
						newObjInfo.ParentPropInfo = propInfo;
						newObjInfo.PropertyType = colPropType;
						// Sub-type ordinals are resolved against the same reader, so the parent
						// and its sub-object share one row's columns.
						newObjInfo.DatareaderOrdinals = GetOrdinals( colProperties, dr );

						subObjInfoList.Add( newObjInfo );
					}
				}

				while (dr.Read()) {
					// Create a new cBase instance
					var objObj = (TObj)CreateObject(typeof(TObj), dr, objProperties, DataReaderOrdinals);

					// Now populate it's sub-objects
					foreach (var subInfoProp in subObjInfoList) {
						var objIndex = 0;
						// A sub-object is created only if at least one of its properties found a
						// column; otherwise the parent property keeps its default.
						if (subInfoProp.ParentIndex == objIndex && HasColumnsWithData(subInfoProp)) {
							object objSubObj = CreateObject(subInfoProp.PropertyType, dr, subInfoProp.ObjProperties, subInfoProp.DatareaderOrdinals);
							SetValueInProperty(objObj, subInfoProp.ParentPropInfo, objSubObj);
						}
					}

					if (callback != null) {
						callback.Invoke(objObj, dr);
					} else {
						objList.Add(objObj);
					}
				} //do while
			} finally {
				// Closing sits in finally, so a mapping failure still releases the reader when
				// this method owns it.
				if (manageDataReader && dr != null) {
					dr.Close();
				}
			}

			return objList; // original return type is -->IList
		}

		#region paged code
		/// <summary>
		/// Reads a page from a paging query. Besides the mapped columns, the first row must carry
		/// page_size, total_rows and row_num, which set up the pager, and then every row becomes an
		/// item. An empty result returns the default pager (size 50, page 1, one available page)
		/// with no items.
		/// </summary>
		public static ResultList<T> FillPagedList<T>(IDataReader dr) {
            ResultList<T> list = new ResultList<T>();

			try {
				PropertyInfo[] objProperties = GetPropertyInfo(typeof(T));
				int[] DataReaderOrdinals = GetOrdinals(objProperties, dr);

				if (dr.Read()) {
					//Special handling for paging for date calculation
					var iPageSize = Convert.ToInt32(dr.GetValue(dr.GetOrdinal("page_size")));
					var iTotalRows = Convert.ToInt32(dr.GetValue(dr.GetOrdinal("total_rows")));
					// Available pages round up: total_rows 101 with page_size 50 gives 101/50 = 2
					// with remainder 1, so 3 pages. page_size must be nonzero at this point.
					var i = iTotalRows / iPageSize;
					if (iTotalRows % iPageSize > 0) {
						i = i + 1;
					}

					list.Pager.AvailablePages = i;
					// This goes through PageSize's setter, so a value above 1000 is stored as
					// 1000.
					list.Pager.PageSize = iPageSize;
					// The page index is row_num divided by page_size, plus one, using integer
					// division: row_num 120 with page_size 50 gives 2 + 1 = 3.
					list.Pager.PageIndex = Convert.ToInt32(Convert.ToInt32(dr.GetValue(dr.GetOrdinal("row_num"))) / iPageSize + 1);

					// A do/while is used because the first row, already read for paging, must also
					// be mapped.
					do {
						T objObj = (T)CreateObject(typeof(T), dr, objProperties, DataReaderOrdinals);
						list.Items.Add(objObj);
					} while (dr.Read());
				}
			} finally {
				if (dr != null) {
					dr.Close();
				}
			}

			return list;
		}
		#endregion paged code

		/// <summary>
		/// Builds one object of objType from a row, then fills its sub-objects. A DALSubInfo
		/// property of a non-List type gets one nested object from the first row, while a
		/// List&lt;&gt; property collects one item per row. With ManageDataReader, the reader is
		/// read from the start and consumed to the end; without it, only the current row is used.
		/// </summary>
		private static object FillObject(IDataReader dr, Type objType, Boolean ManageDataReader, bool useProperNames = false, bool blankStringsAsNull = false) {
			object objObj = null;

			try {
				//expensive reflection operation, save for later use
				PropertyInfo[] objProperties = cCBO.GetPropertyInfo(objType);
				int[] DataReaderOrdinals = cCBO.GetOrdinals(objProperties, dr, useProperNames);

				// Now for our SubProperties
				List<ObjectInfo> subObjInfoList = new List<ObjectInfo> { new ObjectInfo {ObjProperties = objProperties, DatareaderOrdinals = DataReaderOrdinals} };
				foreach (PropertyInfo propInfo in objProperties) {
					Type colPropType = GetDalSubInfoType(propInfo);
					if (colPropType != null) {
						//expensive reflection operation, save for later use
						PropertyInfo[] colProperties = cCBO.GetPropertyInfo(colPropType);
						ObjectInfo newObjInfo = new ObjectInfo {
							ObjProperties = colProperties,
							ParentIndex = 0,
							ParentPropInfo = propInfo,
							DatareaderOrdinals = GetOrdinals(colProperties, dr)
						};

						// For a List<> property, the DALSubInfo ClassType is the item type and is
						// kept in UnderlyingType; the list itself is built in the row loop.
						if (propInfo.PropertyType.IsGenericType && (propInfo.PropertyType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))) {
							newObjInfo.PropertyType = propInfo.PropertyType;
							newObjInfo.UnderlyingType = colPropType;
						} else {
							newObjInfo.PropertyType = colPropType;
						}
						subObjInfoList.Add(newObjInfo);
					}
				} //next

				  //blnManageDataReader may seem to be an odd way to handle this.  In this case, The 
				  //this Fill function should only close the datareader if it is a single use.
				  //returning a business object using this function is a good example.

				if (!ManageDataReader || dr.Read()) {
					objObj = CreateObject(objType, dr, objProperties, DataReaderOrdinals, blankStringsAsNull);

					//attempting to align column info with sub types
					foreach (ObjectInfo subInfoProp in subObjInfoList) {
						// Only single sub-objects are set here, and they come from the first row.
						if (subInfoProp.UnderlyingType == null && subInfoProp.ParentIndex == 0 && HasColumnsWithData(subInfoProp)) {
							object subObj = CreateObject(subInfoProp.PropertyType, dr, subInfoProp.ObjProperties, subInfoProp.DatareaderOrdinals);
							SetValueInProperty(objObj, subInfoProp.ParentPropInfo, subObj);
						}
					}

					// Keeps one list per List<> sub-property, so each row appends to the same list
					// instead of replacing it.
					System.Collections.Generic.Dictionary<ObjectInfo, System.Collections.IList> setDict = new System.Collections.Generic.Dictionary<ObjectInfo, System.Collections.IList>();
					do {
						foreach (ObjectInfo subInfoProp in subObjInfoList) {
							if (subInfoProp.UnderlyingType != null && subInfoProp.ParentIndex == 0) {
								System.Collections.IList objObjs;

								if (setDict.ContainsKey(subInfoProp)) {
									objObjs = setDict[subInfoProp];
								} else {
									// Using reflection to call the relevant contructor.
									Type genericListType = typeof(System.Collections.Generic.List<>).MakeGenericType(subInfoProp.UnderlyingType);
									objObjs = System.Activator.CreateInstance(genericListType) as System.Collections.IList;
									if (!(objObjs is System.Collections.IList)) {
										throw new System.ApplicationException("List of type '" + genericListType + "' could not be constructed.");
									}
									setDict.Add(subInfoProp, objObjs);
								}

								// Each row adds an item even when none of the item's columns
								// matched, in which case the item holds only defaults.
								object preSubObj = CreateObject(subInfoProp.UnderlyingType, dr, subInfoProp.ObjProperties, subInfoProp.DatareaderOrdinals);
								objObjs.Add(preSubObj);
							}
						}
					} while (ManageDataReader && dr.Read());
					// Lists are assigned only after all rows are read, and SetValueInProperty
					// swallows any failure in the assignment.
					foreach (System.Collections.Generic.KeyValuePair<ObjectInfo, System.Collections.IList> pair in setDict) {
						SetValueInProperty(objObj, pair.Key.ParentPropInfo, pair.Value);
					}
				}

			} finally {
				if (ManageDataReader && dr != null) {
					dr.Close();
				}
			}
			return objObj;
		}

		/// <summary>
		/// Returns true as soon as any ordinal is mapped; an empty ordinal array gives false.
		/// </summary>
		private static Boolean HasColumnsWithData(ObjectInfo subInfoProp) {
			Boolean hasColumn = false;
			foreach (int ordinal in subInfoProp.DatareaderOrdinals) {
				if (ordinal >= 0) {
					hasColumn = true;
					break;
				}
			}
			return hasColumn;
		}

	    // Members that only cCBO.2.cs had (that copy stays out of the build).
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
                // Read-only properties are skipped. Unlike SetValueInProperty, this does not catch
                // exceptions from SetValue, so objObject must be an instance that fits objType.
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
            // objObject must not be null, because its runtime type chooses the serializer.
            XmlSerializer xmlSerializer = new XmlSerializer(objObject.GetType());

            StringBuilder objSB = new StringBuilder();

            using (TextWriter writer = new StringWriter(objSB))
            {
                xmlSerializer.Serialize(writer, objObject);
                // writer.ToString() returns the StringBuilder's contents, which hold the whole
                // serialized document at this point.
                using (StringReader reader = new StringReader(writer.ToString()))
                {
                    using (DataSet ds = new DataSet())
                    {
                        // ReadXml infers tables and columns from the serialized elements.
                        ds.ReadXml(reader);

                        XmlDocument xmlDoc = new XmlDocument();
                        // The XmlDocument is built before the DataSet is disposed, so returning
                        // from inside the using blocks yields a complete document.
                        xmlDoc.LoadXml(ds.GetXml());
                        return xmlDoc;
                    }
                }
            }
        }
        public const string ResultSetColumnName = "recordset_name";
	}
}
