/*
 * Translates between database nulls and in-memory placeholder values, so that value-type fields
 * never hold null. Reads go through SetNull and the SetNullXxx methods, which turn null, DBNull or
 * empty input into the placeholder for the target type. Writes go through the GetNull overloads,
 * which turn a placeholder back into DBNull or a caller-given substitute. IsNull tests for a
 * placeholder, and the CheckNullXxx methods build on it to return display text or zero, false or
 * current-time defaults. The class keeps no state.
 */
using System;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace quateBex {
    public static class cNull {
        /// <summary>
        /// Numbers and dates use their type's MinValue as the placeholder, so that zero stays a
        /// real value. Strings, booleans and Guids use their empty or default value, so a stored
        /// false can't be told apart from a missing one.
        /// </summary>
        public static short NullShort {
            get { return short.MinValue; }
        }

        public static int NullInteger {
            get { return int.MinValue; }
        }

        public static float NullSingle {
            get { return float.MinValue; }
        }

        public static double NullDouble {
            get { return double.MinValue; }
        }

        public static decimal NullDecimal {
            get { return decimal.MinValue; }
        }

        public static DateTime NullDate {
            get { return DateTime.MinValue; }
        }

        public static DateTime NullDatetime {
            get { return DateTime.MinValue; }
        }

        public static string NullString {
            get { return string.Empty; }
        }

        public static bool NullBoolean {
            get { return false; }
        }

        public static Guid NullGuid { get { return Guid.Empty; } }

        #region SetNullxxx public methods

        /// <summary>
        /// Picks the placeholder by matching the declared type's full name against fixed strings.
        /// Nullable property types such as int? match no case, and their base type isn't Enum, so
        /// they get null.
        /// </summary>
        public static Object SetNull(PropertyInfo objPropertyInfo) {
            object objValue = null;

            switch( objPropertyInfo.PropertyType.ToString() ) {
                case "System.Int16":
                    objValue = NullShort;
                    break;
                case "System.Int32":
                    objValue = NullInteger;
                    break;
                case "System.Int64":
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
                case "System.Char":
                    objValue = char.MinValue;
                    break;
                case "System.Boolean":
                    objValue = NullBoolean;
                    break;
                case "System.Guid":
                    objValue = NullGuid;
                    break;
                default:
                    // An enum property gets its smallest defined member as its placeholder. For
                    // members with values 3, 1 and 7, the sorted array starts with 1, and
                    // Enum.ToObject turns that back into the member. Every other type gets null.
                    Type objType = objPropertyInfo.PropertyType;
                    // Enums derive directly from System.Enum; the null check covers types that
                    // have no base type.
                    if( objType.BaseType != (Type) null && objType.BaseType.Equals( typeof( Enum ) ) ) {
                        Array enumValues = Enum.GetValues( objType );
                        Array.Sort( enumValues );

                        objValue = Enum.ToObject( objType, enumValues.GetValue( 0 ) );
                    } else {
                        objValue = null;
                    }
                    break;
            }
            return objValue;
        }

        /// <summary>
        /// Creates a new String if input is not a String
        /// </summary>
        /// <param name="dValue">Source String</param>
        /// <returns>New String Variable if source is not a String</returns>
        public static String SetNullStr( String dValue ) {
            // A given string is returned as the same instance; only null becomes an empty string.
            if( dValue != null )
                return dValue;
            else
                return "";
        }

        /// <summary>
        /// Creates a new Int if input is not an Integer
        /// </summary>
        /// <param name="dValue">Source Int Value</param>
        /// <returns>New Int Variable if source is not an Int</returns>
        public static int SetNullInt( Object dValue ) {
            // Null, DBNull or anything whose string form is empty gives int.MinValue. For example
            // "" gives int.MinValue and "42" gives 42. Convert.ToInt32 throws on other text that
            // isn't a whole number.
            if( dValue != null ) {
                if( Convert.IsDBNull( dValue ) || String.IsNullOrEmpty( Convert.ToString( dValue ) ) )
                    return NullInteger;
                else
                    return Convert.ToInt32( dValue );
            } else
                return NullInteger;
        }

        /// <summary>
        /// Null, DBNull or anything whose string form is empty gives false. Other values reach
        /// Convert.ToBoolean, which accepts only text such as "true" or "False" and throws
        /// FormatException on anything else.
        /// </summary>
        public static bool SetNullBln( Object dValue ) {
            if( dValue != null ) {
                if( Convert.IsDBNull( dValue ) || String.IsNullOrEmpty( Convert.ToString( dValue ) ) )
                    return NullBoolean;
                else
                    return Convert.ToBoolean( dValue );
            } else
                return NullBoolean;
        }

        /// <summary>
        /// Creates a new Date if input is not a Date
        /// </summary>
        /// <param name="dValue">Source Date Value</param>
        /// <returns>New Date Variable if source is not a Date</returns>
        public static DateTime SetNullDate( Object dValue ) {
            // Uses the same missing-value rule as SetNullInt but gives DateTime.MinValue; strings
            // are parsed with the current culture.
            if( dValue != null ) {
                if( Convert.IsDBNull( dValue ) || String.IsNullOrEmpty( Convert.ToString( dValue ) ) )
                    return NullDate;
                else
                    return Convert.ToDateTime( dValue );
            } else
                return NullDate;
        }
        #endregion

        #region GetNullxxx public methods

        /// <summary>
        /// The argument is typed as object, so this binds to the object overload below, which
        /// dispatches on the runtime type and uses DBNull.Value as the substitute.
        /// </summary>
        public static Object GetNull( Object Field ) {
            return GetNull( (Field), DBNull.Value );
        }

        /// <summary>
        /// All typed two-argument overloads follow one rule: null or the type's placeholder gives
        /// objDBNull, and any other value comes back boxed. For example GetNull(int.MinValue,
        /// DBNull.Value) gives DBNull.Value, while GetNull(0, DBNull.Value) gives 0.
        /// </summary>
        public static Object GetNull( short? objField, Object objDBNull ) {
            if( (objField == null || objField == NullShort) ) {
                return objDBNull;
            } else {
                return objField;
            }
        }

        public static Object GetNull( int? objField, Object objDBNull ) {
            if( (objField == null || objField == NullInteger) ) {
                return objDBNull;
            } else {
                return objField;
            }
        }

        public static Object GetNull( float? objField, Object objDBNull ) {
            if( (objField == null || objField == NullSingle) ) {
                return objDBNull;
            } else {
                return objField;
            }
        }

        public static Object GetNull( double? objField, Object objDBNull ) {
            if( (objField == null || objField == NullDouble) ) {
                return objDBNull;
            } else {
                return objField;
            }
        }

        public static Object GetNull( decimal? objField, Object objDBNull ) {
            if( (objField == null || objField == NullDecimal) ) {
                return objDBNull;
            } else {
                return objField;
            }
        }

        /// <summary>
        /// Only the date part is compared, so any time of day on the DateTime.MinValue day counts
        /// as missing; IsNull(DateTime) applies the same test.
        /// </summary>
        public static Object GetNull( DateTime? objField, Object objDBNull ) {
            if( (objField == null || objField.Value.Date == NullDate.Date) ) {
                return objDBNull;
            } else {
                return objField;
            }
        }

        public static Object GetNull( string objField, Object objDBNull ) {
            if( objField == null || objField == String.Empty ) {
                return objDBNull;
            } else {
                return objField;
            }
        }

        /// <summary>
        /// The placeholder is false, so false returns objDBNull and only true is kept.
        /// </summary>
        public static Object GetNull( bool? objField, Object objDBNull ) {
            if( (objField == null || objField == NullBoolean) ) {
                return objDBNull;
            } else {
                return objField;
            }
        }

        public static Object GetNull( Guid? objField, Object objDBNull ) {
            if( (objField == null || objField == NullGuid) ) {
                return objDBNull;
            } else {
                return objField;
            }
        }

        /// <summary>
        /// Each Convert call yields the exact type, so overload resolution picks that type's
        /// nullable overload. Values of other types, including DBNull.Value and long, match no
        /// branch and come back unchanged.
        /// </summary>
        public static Object GetNull( object objField, Object objDBNull ) {
            object objReturn = null;

            objReturn = objField;

            if( objField == null ) {
                objReturn = objDBNull;
            } else if( objField is short ) {
                objReturn = GetNull( (Convert.ToInt16( objField )), objDBNull );
            } else if( objField is int ) {
                objReturn = GetNull( (Convert.ToInt32( objField )), objDBNull );
            } else if( objField is float ) {
                objReturn = GetNull( (Convert.ToSingle( objField )), objDBNull );
            } else if( objField is double ) {
                objReturn = GetNull( (Convert.ToDouble( objField )), objDBNull );
            } else if( objField is decimal ) {
                objReturn = GetNull( (Convert.ToDecimal( objField )), objDBNull );
            } else if( objField is DateTime ) {
                objReturn = GetNull( (Convert.ToDateTime( objField )), objDBNull );
            } else if( objField is string ) {
                objReturn = GetNull( (objField.ToString()), objDBNull );
            } else if( objField is bool ) {
                objReturn = GetNull( (Convert.ToBoolean( objField )), objDBNull );
            } else if( objField is Guid ) {
                objReturn = GetNull( (Guid) objField, objDBNull );
            }

            return objReturn;
        }

        /// <summary>
        /// Only a null nullable becomes DBNull.Value here; placeholders are not tested.
        /// </summary>
        internal static Object GetNull_Obsolete<objType>( objType? objField ) where objType : struct {
            if( objField == null ) {
                return DBNull.Value;
            } else {
                return objField;
            }
        }

        /// <summary>
        /// The parameter type chosen at compile time decides which placeholder is tested, and the
        /// substitute is always DBNull.Value.
        /// </summary>
        public static Object GetNull( bool Field ) {
            return GetNull( (bool?) Field, DBNull.Value );
        }
        public static Object GetNull( int Field ) {
            return GetNull( (int?) Field, DBNull.Value );
        }
        public static Object GetNull( double Field ) {
            return GetNull( (double?) Field, DBNull.Value );
        }
        public static Object GetNull( float Field ) {
            return GetNull( (float?) Field, DBNull.Value );
        }
        public static Object GetNull( DateTime Field ) {
            return GetNull( (DateTime?) Field, DBNull.Value );
        }
        /// <summary>
        /// A null nullable is replaced by the type's placeholder, which the two-argument overload
        /// then turns into DBNull.Value. So for bool? both null and false end up as DBNull.Value.
        /// </summary>
        public static Object GetNull( bool? Field ) {
            if( Field.HasValue ) {
                return GetNull( (bool?) Field, DBNull.Value );
            } else {
                return GetNull( (bool?) NullBoolean, DBNull.Value );
            }
        }
        public static Object GetNull( int? Field ) {
            if( Field.HasValue ) {
                return GetNull( (int?) Field, DBNull.Value );
            } else {
                return GetNull( (int?) NullInteger, DBNull.Value );
            }
        }
        public static Object GetNull( double? Field ) {
            if( Field.HasValue ) {
                return GetNull( (double?) Field, DBNull.Value );
            } else {
                return GetNull( (double?) NullDouble, DBNull.Value );
            }
        }
        public static Object GetNull( DateTime? Field ) {
            if( Field.HasValue ) {
                return GetNull( (DateTime?) Field, DBNull.Value );
            } else {
                return GetNull( (DateTime?) NullDate, DBNull.Value );
            }
        }

        #endregion

        #region IsNullxxx public methods

        /// <summary>
        /// Each typed IsNull tests for exact equality with its placeholder, so int.MinValue + 1 is
        /// not missing.
        /// </summary>
        public static bool IsNull( Int32 objField ) {
            return objField.Equals( NullInteger );
        }

        public static bool IsNull( Single objField ) {
            return objField.Equals( NullSingle );
        }

        public static bool IsNull( Double objField ) {
            return objField.Equals( NullDouble );
        }

        public static bool IsNull( Decimal objField ) {
            return objField.Equals( NullDecimal );
        }

        public static bool IsNull( DateTime objField ) {
            return objField.Date.Equals( NullDate.Date );
        }

        /// <summary>
        /// Null and empty count as missing, but whitespace-only strings do not.
        /// </summary>
        public static bool IsNull( String objField ) {
            return string.IsNullOrEmpty( objField );
        }

        public static bool IsNull( Boolean objField ) {
            return objField.Equals( NullBoolean );
        }

        public static bool IsNull( Guid objField ) {
            return objField.Equals( NullGuid );
        }

        /// <summary>
        /// Null counts as missing, and boxed values go to the typed overloads above. Types with no
        /// branch, including short, long and DBNull, always report false, which is why the
        /// CheckNull methods test Convert.IsDBNull separately.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public static bool IsNull( Object objField ) {
            bool blnIsNull = false;

            if( objField != null ) {
                if( objField is Int32 ) {
                    blnIsNull = IsNull( (Int32) objField );
                } else if( objField is Single ) {
                    blnIsNull = IsNull( (Single) objField );
                } else if( objField is Double ) {
                    blnIsNull = IsNull( (Double) objField );
                } else if( objField is Decimal ) {
                    blnIsNull = IsNull( (Decimal) objField );
                } else if( objField is DateTime ) {
                    blnIsNull = IsNull( (DateTime) objField );
                } else if( objField is String ) {
                    blnIsNull = IsNull( (String) objField );
                } else if( objField is Boolean ) {
                    blnIsNull = IsNull( (Boolean) objField );
                } else if( objField is Guid ) {
                    blnIsNull = IsNull( (Guid) objField );
                } else {
                    blnIsNull = false;
                }
            } else {
                blnIsNull = true;
            }
            return blnIsNull;
        }

        #endregion

        #region CheckNullxxx public methods

        /// <summary>
        /// Null, DBNull or a placeholder gives "", and anything else gets its Convert.ToString form
        /// in the current culture. For example int.MinValue and false both give "", while 0 and
        /// true give "0" and "True".
        /// </summary>
        public static string CheckNull( object dValue ) {
            if( dValue != null ) {
                if( Convert.IsDBNull( dValue ) || cNull.IsNull( dValue ) ) {
                    return "";
                } else {
                    return Convert.ToString( dValue );
                }
            } else {
                return "";
            }
        }

        /// <summary>
        /// Null and empty both give ""; any other string is returned as the same instance.
        /// </summary>
        public static String CheckNull( String dValue ) {
            if( dValue != null ) {
                if( cNull.IsNull( dValue ) ) {
                    return "";
                } else {
                    return dValue;
                }
            } else {
                return "";
            }
        }

        /// <summary>
        /// Only the int placeholder becomes 0; every other value, negatives included, is returned
        /// unchanged.
        /// </summary>
        public static int CheckNull( int dValue ) {
            if( cNull.IsNull( dValue ) ) {
                return 0;
            } else {
                return dValue;
            }
        }

        /// <summary>
        /// Returns the display text for null, DBNull, placeholders, and strings that are empty or
        /// only whitespace. For example CheckNullDisplay("  ", "n/a") gives "n/a", while 5 gives
        /// "5".
        /// </summary>
        public static string CheckNullDisplay( object dValue, string display ) {
            if( dValue == null || Convert.IsDBNull( dValue ) || cNull.IsNull( dValue ) ) {
                return display;
            }

            if( Convert.ToString( dValue ).Trim().Length == 0 ) {
                return display;
            }

            return Convert.ToString( dValue );
        }

        /// <summary>
        /// Missing values and placeholders give false. Other values go through Convert.ToBoolean,
        /// so a non-zero number gives true.
        /// </summary>
        public static bool CheckNullBoolean( object dValue ) {
            if( dValue != null ) {
                if( Convert.IsDBNull( dValue ) || cNull.IsNull( dValue ) ) {
                    return false;
                } else {
                    return Convert.ToBoolean( dValue );
                }
            } else {
                return false;
            }
        }

        /// <summary>
        /// The int.MinValue placeholder is not tested, so it is returned as it is. Null, DBNull, an
        /// empty string and anything IsNumeric rejects, such as "abc", give 0 instead of throwing.
        /// </summary>
        public static int CheckNullInteger( object dValue ) {
            if( dValue == null || Convert.IsDBNull( dValue ) ) {
                return 0;
            } else {
                if( dValue is string && Convert.ToString( dValue ).Length == 0 ) {
                    return 0;
                }

                if( !IsNumeric( dValue ) ) {
                    return 0;
                }

                if( dValue is string )
                    return Convert.ToInt32( Double.Parse( Convert.ToString( dValue ), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo ) );

                return Convert.ToInt32( dValue );
            }
        }

        /// <summary>
        /// Missing values and placeholders give the current local time. Other values are cast
        /// directly, so only a boxed DateTime is accepted, and a date held as a string throws
        /// InvalidCastException.
        /// </summary>
        public static DateTime CheckNullDateTime( object dValue ) {
            if( dValue != null ) {
                if( Convert.IsDBNull( dValue ) || cNull.IsNull( dValue ) ) {
                    return DateTime.Now;
                } else {
                    return (DateTime) dValue;
                }
            } else {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Missing values give DateTime.MinValue, which GetNull later turns back into DBNull.Value.
        /// </summary>
        public static DateTime CheckNullDateTimeMin( object dValue ) {
            if( dValue != null ) {
                if( Convert.IsDBNull( dValue ) || cNull.IsNull( dValue ) ) {
                    return cNull.NullDatetime;
                } else {
                    return (DateTime) dValue;
                }
            } else {
                return cNull.NullDatetime;
            }
        }

        /// <summary>
        /// Convert.ToDateTime also accepts strings here, parsed with the current culture.
        /// </summary>
        public static DateTime CheckNullDate( object dValue ) {
            if( dValue != null ) {
                if( Convert.IsDBNull( dValue ) || cNull.IsNull( dValue ) ) {
                    return DateTime.Now;
                } else {
                    return Convert.ToDateTime( dValue );
                }
            } else {
                return DateTime.Now;
            }
        }

        //this only works for "short dates" (m/d/yy)...
        public static string CheckNullDate( object dValue, bool defTrue ) {
            // defTrue chooses between today's date and "" for null, DBNull or placeholder input.
            // The output uses the current culture's short date pattern.
            if( dValue != null ) {
                if( Convert.IsDBNull( dValue ) || cNull.IsNull( dValue ) ) {
                    if( defTrue ) {
                        return DateTime.Now.ToShortDateString();
                    } else {
                        return "";
                    }
                } else {
                    return Convert.ToDateTime( dValue ).ToShortDateString();
                }
            } else {
                return defTrue ? DateTime.Now.ToShortDateString() : "";
            }
        }

        /// <summary>
        /// Placeholders are not tested, so decimal.MinValue passes through unchanged. Null, DBNull
        /// and "" give 0, and other text that isn't a number makes Convert.ToDecimal throw.
        /// </summary>
        public static decimal CheckNullDecimal( object dValue ) {
            if( dValue == null || Convert.IsDBNull( dValue ) ) {
                return 0;
            } else {
                if( dValue is string && Convert.ToString( dValue ).Length == 0 ) {
                    return 0;
                }

                return Convert.ToDecimal( dValue );
            }
        }

        /// <summary>
        /// Follows the same rules as CheckNullDecimal.
        /// </summary>
        public static float CheckNullSingle( object dValue ) {
            if( dValue == null || Convert.IsDBNull( dValue ) ) {
                return 0;
            } else {
                if( dValue is string && Convert.ToString( dValue ).Length == 0 ) {
                    return 0;
                }

                return Convert.ToSingle( dValue );
            }
        }
        #endregion

        #region Other helper methods

        private static bool IsNumeric( object Expression ) {
            double retNum;

            // NumberStyles.Any with invariant formatting accepts signs, thousands separators,
            // currency symbols, parentheses and exponents, so "(1,000.5)" counts as numeric;
            // TryParse never throws.
            bool isNum = Double.TryParse( Convert.ToString( Expression ), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out retNum );

            return isNum;
        }


        /// <summary>
        /// Joins each item's ToString form with commas and no spaces, so [1, 2, 3] gives "1,2,3". A
        /// null or empty list gives "", and commas inside items are not escaped.
        /// </summary>
        public static string ConvertToCommaSepString<T>( System.Collections.Generic.IEnumerable<T> list ) {
            if( list == null )
                return "";

            return string.Join( ",", list );
        }

        /// <summary>
        /// String sequences bind to this overload as the more specific match.
        /// </summary>
        public static string ConvertToCommaSepString( System.Collections.Generic.IEnumerable<string> list ) {
            if( list == null )
                return "";

            return string.Join( ",", list );
        }

        /// <summary>
        /// Only null becomes 0 here; int.MinValue is returned unchanged.
        /// </summary>
        public static int ConvertNullToZero( int? Field ) {
            if( Field == null )
                return 0;

            return (int) Field;
        }

        #endregion
    }
}
