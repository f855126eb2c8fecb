using System;
using System.Reflection;
using System.Data;

namespace quateBex {

	/// <summary>
	/// This class contains all Null types and helper methods relating 
	/// to those types
	/// </summary>
	public static class cNull {
		
		/// <summary>A Null Short</summary>
		public static short NullShort {
			get { 
				return short.MinValue; 
			}
		}

		/// <summary>A Null Integer</summary>
		public static int NullInteger {
			get { 
				return int.MinValue;
			}
		}

		/// <summary>A Null Single</summary>
		public static Single NullSingle {
			get {
				return Single.MinValue;
			}
		}
		
		/// <summary>A Null Double</summary>
		public static Double NullDouble {
			get {
				return Double.MinValue;
			}
		}

		/// <summary>A Null Decimal</summary>
		public static Decimal NullDecimal {
			get {
				return new Decimal(-1,-1,-1,true,0);
			}
		}
		
		/// <summary>A Null Date</summary>
		public static DateTime NullDate {
			get {
				return DateTime.MinValue;
			}
		}

		/// <summary>A Null Datetime</summary>
		public static DateTime NullDatetime {
			get {
				return DateTime.MinValue;
			}
		}
		
		/// <summary>A Null String</summary>
		public static string NullString {
			get {
				return string.Empty;
			}
		}
		
		/// <summary>A Null Boolean</summary>
		public static bool NullBoolean {
			get {
				return false;
			}
		}
		
        /// <summary>A Null Guid</summary>
        public static Guid NullGuid {
			get {
				return Guid.Empty;
			}
		}

        /// <summary>
        /// Returns a appropriate null object for the type of the property held in the input property info object.
        /// If you're using this for an datetcontract member variable be very careful if it has 
        /// this attribute [DataMemberAttribute(EmitDefaultValue = false)] as null values
        /// of all types except enums will not be emitted and later if you try to do _source.{Variable Name} = value;
        /// you will get a "Object reference not set to an instance of an object." - do a null check first
        /// </summary>
        /// <param name="objPropertyInfo"></param>
        /// <returns></returns>
        public static object SetNull(PropertyInfo objPropertyInfo) {
			object objValue = null;

			switch(objPropertyInfo.PropertyType.ToString()) {
				case "System.Int16":
					objValue = NullShort;
					break;
				case "System.Int32":
					objValue = NullInteger;
					break;
				case "System.Int64" :
                    objValue = NullInteger;
					break;
				case "System.Single":
                    objValue = NullSingle;
					break;
				case "System.Double":
                    objValue = NullDouble;
					break;
                case "System.Decimal":
                    objValue = NullDecimal;
                    break;
                case "System.DateTime":
					objValue = NullDate;
					break;
				case "System.String":
                    objValue = NullString;
					break;
				case "System.Char" :
                    objValue = char.MinValue;
					break;
				case "System.Boolean":
                    objValue = NullBoolean;
					break;
                case "System.Guid":
                    objValue = NullGuid;
                    break;
                default: // in case the data obj class contains any enums and they don't like its auto default of null
                    Type objType = objPropertyInfo.PropertyType;
                    if (objType.BaseType != null && objType.BaseType.Equals(typeof(System.Enum))) {
                        // property is an enum and the baseType is an enum (and not a variable of type enum)
                        // so lets set the enums value to its default value, which is the first value
                        Array enumValues = System.Enum.GetValues(objType);
                        Array.Sort(enumValues);
                        objValue = System.Enum.ToObject(objType, enumValues.GetValue(0));
                    } else {
                        // its null so too bad
                        objValue = null;
                    }
                    break;
            }

			return objValue;

		}

		/// <summary>
		/// Sets a given string to NullString is its null
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static string SetNullStr(string dValue) {
			if(dValue != null) {
				if(Convert.IsDBNull(dValue)) {
					return NullString;
				} else {
					return dValue;
				}
			}
			return "";
		}

		/// <summary>
		/// Sets a given Int to NullInteger is its null
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static int SetNullInt(object dValue) {
			if(dValue != null) {
				if( Convert.IsDBNull(dValue) || (string.IsNullOrEmpty(Convert.ToString(dValue))) ) {
					return NullInteger;
				} else {
					return Convert.ToInt32(dValue);
				}
			}
			return NullInteger;
		}

		/// <summary>
		/// Sets a given bool to NullInteger is its null
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static bool SetNullBln(object dValue) {
			if(dValue != null) {
				if( Convert.IsDBNull(dValue) || String.IsNullOrEmpty(Convert.ToString(dValue)) ) {
					return NullBoolean;
				} else {
					return Convert.ToBoolean(dValue);
				}
			}
			return NullBoolean;
		}
		
		/// <summary>
		/// Sets a given datetime to NullDate is its null
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static DateTime SetNullDate(object dValue) {
			if(dValue != null) {
				if(Convert.IsDBNull(dValue) || (string.IsNullOrEmpty(Convert.ToString(dValue))) ) {
					return NullDate;
				} else {
					return Convert.ToDateTime(dValue);
				}
			}
			return NullDate;
		}
		public static object GetNull(object Field) {
			return GetNull(Field, DBNull.Value);
		}
		
		/// <summary>
		/// GetNull Overloaded method to test user supplied data and return DBNull if not valid
		/// </summary>
		/// <param name="objField"></param>
		/// <param name="objDBNull"></param>
		/// <returns></returns>
		public static object GetNull(short? objField, object objDBNull) {

            short? nullCompareVal = NullShort;
            if (objField.HasValue ? objField.Value == nullCompareVal : true) {
                return objDBNull;
            } else {
                return objField;
            }

		}

		/// <summary>
		/// GetNull Overloaded method to test user supplied data and return DBNull if not valid
		/// </summary>
		/// <param name="objField"></param>
		/// <param name="objDBNull"></param>
		/// <returns></returns>
		public static object GetNull(int? objField, object objDBNull) {

            int? nullCompareVal = NullInteger;
            if (objField.HasValue ? objField.Value == nullCompareVal : true) {
                return objDBNull;
            } else {
                return objField;
            }
		}

		
		/// <summary>
		/// GetNull Overloaded method to test user supplied data and return DBNull if not valid
		/// </summary>
		/// <param name="objField"></param>
		/// <param name="objDBNull"></param>
		/// <returns></returns>
		public static object GetNull(Single? objField, object objDBNull) {

            Single? nullCompareVal = NullSingle;
            if (objField.HasValue ? objField.Value == nullCompareVal : true) {
                return objDBNull;
            } else {
                return objField;
            }

		}

		/// <summary>
		/// GetNull Overloaded method to test user supplied data and return DBNull if not valid
		/// </summary>
		/// <param name="objField"></param>
		/// <param name="objDBNull"></param>
		/// <returns></returns>
		public static object GetNull(Double? objField, object objDBNull) {

            Double? nullCompareVal = NullDouble;
            if (objField.HasValue ? objField.Value == nullCompareVal : true) {
                return objDBNull;
            } else {
                return objField;
            }

		}

		/// <summary>
		/// GetNull Overloaded method to test user supplied data and return DBNull if not valid
		/// </summary>
		/// <param name="objField"></param>
		/// <param name="objDBNull"></param>
		/// <returns></returns>
        public static object GetNull(decimal? objField, object objDBNull) {

            decimal? nullCompareVal = NullDecimal;
            if (objField.HasValue ? objField.Value == nullCompareVal : true) {
                return objDBNull;
            } else {
                return objField;
            }

		}
		
		/// <summary>
		/// GetNull Overloaded method to test user supplied data and return DBNull if not valid
		/// </summary>
		/// <param name="objField"></param>
		/// <param name="objDBNull"></param>
		/// <returns></returns>
        public static object GetNull(DateTime? objField, object objDBNull) {

            if (objField.HasValue ? objField.Value.Date == NullDate.Date : true) {
                return objDBNull;
            } else {
                return objField;
            }

		}

		/// <summary>
		/// GetNull Overloaded method to test user supplied data and return DBNull if not valid
		/// </summary>
		/// <param name="objField"></param>
		/// <param name="objDBNull"></param>
		/// <returns></returns>
		public static object GetNull(string objField, object objDBNull) {

			if(string.IsNullOrEmpty(objField)) {
					return objDBNull;
            } else {
               return objField;
            }

		}
		
		/// <summary>
		/// GetNull Overloaded method to test user supplied data and return DBNull if not valid
		/// </summary>
		/// <param name="objField"></param>
		/// <param name="objDBNull"></param>
		/// <returns></returns>
        public static object GetNull(bool? objField, object objDBNull) {

            bool? nullCompareVal = NullBoolean;
            if (objField.HasValue ? objField.Value == nullCompareVal : true) {
                return objDBNull;
            } else {
                return objField;
            }
		}

		/// <summary>
		/// GetNull Overloaded method to test user supplied data and return DBNull if not valid
		/// </summary>
		/// <param name="objField"></param>
		/// <param name="objDBNull"></param>
		/// <returns></returns>
        public static object GetNull(Guid? objField, object objDBNull) {

            Guid? nullCompareVal = NullGuid;
            if (objField.HasValue ? objField.Value == nullCompareVal : true) {
                return objDBNull;
            } else {
                return objField;
            }
		}
		
		/// <summary>
		/// GetNull Overloaded method to test user supplied data and return DBNull if not valid
		/// </summary>
		/// <param name="objField"></param>
		/// <param name="objDBNull"></param>
		/// <returns></returns>
        public static object GetNull(object objField, object objDBNull) {

            object returnVal = null;
            returnVal = objField;

            if (objField == null) {
                returnVal = objDBNull;
            } else if (objField is short) {
                returnVal = GetNull(Convert.ToInt16(objField), objDBNull);
            } else if (objField is int) {
                returnVal = GetNull(Convert.ToInt32(objField), objDBNull);
            } else if (objField is float) {
                returnVal = GetNull(Convert.ToSingle(objField), objDBNull);
            } else if (objField is double) {
                returnVal = GetNull(Convert.ToDouble(objField), objDBNull);
            } else if (objField is decimal) {
                returnVal = GetNull(Convert.ToDecimal(objField), objDBNull);
            } else if (objField is DateTime) {
                returnVal = GetNull(Convert.ToDateTime(objField), objDBNull);
            } else if (objField is string) {
                returnVal = GetNull(objField.ToString(), objDBNull);
            } else if (objField is bool) {
                returnVal = GetNull(Convert.ToBoolean(objField), objDBNull);
            } else if (objField is Guid) {
                returnVal = GetNull((Guid)objField, objDBNull);
            }
            return returnVal;

		}

        internal static object GetNull_Obsolete<objType>(Nullable<objType> objField) where objType : struct {

            if (objField.HasValue) {                
                return objField.Value;
            } else {
                return DBNull.Value;
            }

        }

		#region Non DB GetNull's

		public static object GetNull(bool Field) {
			return GetNull((bool?)Field, DBNull.Value);
		}
		public static object GetNull(int Field) {
			return GetNull((int?)Field, DBNull.Value);
		}
		public static object GetNull(double Field) {
			return GetNull((double?)Field, DBNull.Value);
		}
		public static object GetNull(float Field) {
            return GetNull((float?)Field, DBNull.Value);
		}
		public static object GetNull(DateTime Field) {
			return GetNull((DateTime?)Field, DBNull.Value);
		}
		public static object GetNull(bool? Field) {
			if (Field.HasValue) {
                return GetNull(Field, DBNull.Value);
			} else {
				return GetNull(NullBoolean, DBNull.Value);
			}
		}
		public static object GetNull(int? Field) {
			if (Field.HasValue) {
                return GetNull(Field, DBNull.Value);
			} else {
				return GetNull(NullInteger, DBNull.Value);
			}
		}
		public static object GetNull(double? Field) {
			if (Field.HasValue) {
                return GetNull(Field, DBNull.Value);
			} else {
				return GetNull(NullDouble, DBNull.Value);
			}
		}
		public static object GetNull(DateTime? Field) {
			if (Field.HasValue) {
                return GetNull(Field, DBNull.Value);
			} else {
				return GetNull((DateTime?)NullDate, DBNull.Value);
			}
		}

		#endregion
		#region Check IsNull Versions

		public static bool IsNull(int objField) {
			return objField.Equals(NullInteger);
		}
		public static bool IsNull(float objField) {
			return objField.Equals(NullSingle);
		}
		public static bool IsNull(double objField) {
			return objField.Equals(NullDouble);
		}
		public static bool IsNull(decimal objField) {
			return objField.Equals(NullDecimal);
		}
		public static bool IsNull(DateTime objField) {
			return objField.Date.Equals(NullDate.Date);
		}
		public static bool IsNull(string objField) {
			return string.IsNullOrEmpty(objField);
		}
		public static bool IsNull(bool objField) {
			return objField.Equals(NullBoolean);
		}
        public static bool IsNull(Guid objField) {
            return objField.Equals(NullGuid);
        }

		public static bool IsNull(object objField) {

			bool objValue = false;

            if (objField != null) {
				if(objField is int) {
					objValue = IsNull((int)objField);
				} else if(objField is float) {
					objValue = IsNull((float)objField);
                } else if (objField is double) {
					objValue = IsNull((double)objField);
				} else if(objField is decimal) {
					objValue = IsNull((decimal)objField);
				} else if(objField is DateTime) {
					objValue = IsNull((DateTime)objField);
				} else if(objField is string) {
					objValue = IsNull((string)objField);
                } else if (objField is bool) {
					objValue = IsNull((bool)objField);
                } else if (objField is Guid) {
                    objValue = IsNull((Guid)objField);
                } else {
					objValue = false; // unknown type
				}
            } else {
				objValue = true;
            }

			return objValue;

		}

		#endregion
		#region Check Null & Database functions

		/// <summary>
		/// Returns a string or nothing.
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static string CheckNull(object dValue) {
			if(dValue != null) {
                if (Convert.IsDBNull(dValue) || IsNull(dValue)) {
					return "";
				} else {
					return Convert.ToString(dValue);
				}
			}
			return "";
		}

		/// <summary>
		/// Returns a string or nothing. We assume its a string datatype here
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static string CheckNull(string dValue) {
			if(dValue != null) {
				if(Convert.IsDBNull(dValue) || IsNull(dValue)) {
					return "";
				} else {
					return dValue;
				}
			}
			return "";
		}

		/// <summary>
		/// Returns a int or nothing
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static int CheckNull(int dValue) {
			if(Convert.IsDBNull(dValue) || IsNull(dValue)) {
				return 0;
			} else {
				return dValue;
			}
		}

		/// <summary>
		/// Replacement of NVL for useris. If passed value is null returns "<i>Not Set</i>"
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static string CheckNullDisplay(object dValue) {
			if(dValue != null) {
                if (Convert.IsDBNull(dValue) || IsNull(dValue)) {
					return "<i>Not Set</i>";
				} else {
					if(Convert.ToString(dValue).Trim().Length == 0) {
						return "<i>Not Set</i>";
					} else {
						return Convert.ToString(dValue);
					}
				}
			}
			return "<i>Not Set</i>";
		}

		/// <summary>
		/// Replacement of NVL for useris. If passed value is null returns "" or some default display
		/// </summary>
		/// <param name="dValue"></param>
		/// <param name="display"></param>
		/// <returns></returns>
		public static string CheckNullDisplay(object dValue, string display) {
			if(dValue != null) {
                if (Convert.IsDBNull(dValue) || IsNull(dValue)) {
					return display;
				} else {
					if(Convert.ToString(dValue).Trim().Length == 0) {
						return display;
					} else {
						return Convert.ToString(dValue);
					}
				}
			}
			return display;
		}

        public static string CheckNullDisplay(bool dValue) {
            if (dValue) {
                return "<img src=\"/podium/images/check_on.gif\"> ";
            } else {
                return "<img src=\"/podium/images/check_off.gif\"> ";
            }
        }

		/// <summary>
		/// Returns a boolean or False
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static bool CheckNullBoolean(object dValue) {
			if(dValue != null) {
				if(Convert.IsDBNull(dValue) || IsNull(dValue)) {
					return false;
				} else {
					return Convert.ToBoolean(dValue);
				}
			}
			return false;
		}

		public static string CheckNullBooleanDisplay(object dValue) {
			return CheckNullBooleanDisplay(dValue, "Yes", "No");
		}

		/// <summary>
		/// Returns truevalue or falsevalue for a display. Great for dataBinder's
		/// </summary>
		/// <param name="dValue"></param>
		/// <param name="truevalue"></param>
		/// <param name="falsevalue"></param>
		/// <returns></returns>
		public static string CheckNullBooleanDisplay(object dValue, string truevalue, string falsevalue) {
			if(dValue != null && !Convert.IsDBNull(dValue)) {
				if(Convert.ToBoolean(dValue) == true) {
					return truevalue;
				} else {
					return falsevalue;
				}
			}
			return "<i>N/A</i>";
		}

		/// <summary>
		/// Returns an int or nothing
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static int CheckNullInteger(object dValue) {
            if (dValue != null || IsNull(dValue)) {
				if(Convert.IsDBNull(dValue)) {
					return 0;
                } else if (dValue is string && Convert.ToString(dValue).Length == 0) {
					return 0;
				} else if(IsNumeric(dValue) == false) {
					return 0;
				} else if(dValue is string) {
					return Convert.ToInt32(double.Parse(Convert.ToString(dValue), System.Globalization.NumberStyles.Any
						, System.Globalization.NumberFormatInfo.InvariantInfo));
				} else {
					return Convert.ToInt32(dValue);
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns a DateTime
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static DateTime CheckNullDateTime(object dValue) {
			if(dValue != null) {
                if (Convert.IsDBNull(dValue) || IsNull(dValue)) {
					return DateTime.Now;
				} else {
					return (DateTime)dValue;
				}
			}
			return DateTime.Now;
		}

		/// <summary>
		/// Returns a DateTime
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static DateTime CheckNullDateTimeMin(object dValue) {
			if(dValue != null) {
				if(Convert.IsDBNull(dValue) || IsNull(dValue)) {
					return cNull.NullDatetime;
				} else {
					return (DateTime)dValue;
				}
			}
			return cNull.NullDatetime;
		}

		/// <summary>
		/// Returns a DateTime or nothing
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static DateTime CheckNullDate(object dValue) {
			if(dValue != null) {
                if (Convert.IsDBNull(dValue) || IsNull(dValue)) {
					return DateTime.Now;
				} else {
					return Convert.ToDateTime(dValue);
				}
			}
			return DateTime.Now;
		}

		/// <summary>
		/// Returns a DateTime or nothing
		/// </summary>
		/// <param name="dValue"></param>
		/// <param name="defTrue">Default now if true</param>
		/// <returns></returns>
		public static string CheckNullDate(object dValue, bool defTrue) {
			if(dValue != null) {
                if (Convert.IsDBNull(dValue) || IsNull(dValue)) {
                    if (defTrue) {
						return DateTime.Now.ToShortDateString();
					} else {
						return "";
					}
				} else {
					return Convert.ToDateTime(dValue).ToShortDateString();
				}
			}
			return defTrue ? DateTime.Now.ToShortDateString() : "";
		}
		
		/// <summary>
		/// Returns a Decimal
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static decimal CheckNullDecimal(object dValue) {
            if (dValue != null || IsNull(dValue)) {
				if(Convert.IsDBNull(dValue)) {
					return new Decimal(0);
                } else if (dValue is string && Convert.ToString(dValue).Length == 0) {
					return new Decimal(0);
				} else {
					return Convert.ToDecimal(dValue);
				}
			}
			return new Decimal(0);
		}
		
		/// <summary>
		/// Returns a float/Single
		/// </summary>
		/// <param name="dValue"></param>
		/// <returns></returns>
		public static Single CheckNullSingle(object dValue) {
            if (dValue != null || IsNull(dValue)) {
				if(Convert.IsDBNull(dValue)) {
					return 0;
				} else if(dValue is string && Convert.ToString(dValue).Length == 0) {
					return 0;
				} else {
					return Convert.ToSingle(dValue);
				}
			}
			return 0;
		}

		#endregion
		#region miscellaneous stuff

		/// <summary>
		/// Finds whether Expression is a valid number
		/// </summary>
		/// <param name="Expression">A String expression</param>
		/// <returns>True if Expression is a valid number, otherwise, False</returns>
		private static bool IsNumeric(object Expression) {
			bool IsNum;
			double Num;
			IsNum = double.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any
				, System.Globalization.NumberFormatInfo.InvariantInfo, out Num);
			return IsNum;
		}

		/// <summary>
		/// Returns a comma separated string from a list of items
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="list"></param>
		/// <returns></returns>
		public static string ConvertToCommaSepString<T>(this System.Collections.Generic.IEnumerable<T> list) {  
			if( list == null ) {
				return "";
			}
            return String.Join<T>(",", list);
        }

		/// <summary>
		/// Returns a comma separated string from a list of strings
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		public static string ConvertToCommaSepString(this System.Collections.Generic.IEnumerable<string> list) {  
			if( list == null ) {
				return "";
			}
            return String.Join(",", list);
		}

        /// <summary>
        /// Return the value/inner value of [Field] if its not null, or zero
        /// </summary>
        /// <param name="Field"></param>
        /// <returns></returns>
        public static int ConvertNullToZero(int? Field) {
            if (!Field.HasValue) {
                return 0; 
            } else {
                return Field.Value;
            }
        }
		#endregion

	}

}
