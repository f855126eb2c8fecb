/*
 * Wraps any IDataReader so that callers see only permitted columns and permitted rows, with
 * derived classes supplying the two rules through IsFieldAllowed(string) and isRecordAllowed. Each
 * column accessor resolves the column name, asks IsFieldAllowed, and then either forwards to the
 * wrapped reader or hides the value: GetValue and the indexers return null, GetOrdinal returns -1,
 * and the typed getters, IsDBNull and GetName throw cBLDataAccessException. Read forwards to the
 * wrapped reader but keeps advancing past rows that isRecordAllowed rejects. The protected helpers
 * let a derived rule inspect the current raw row, such as a boolean privacy flag or start and end
 * dates, with missing columns imposing no restriction.
 */
using System;
using System.Data;

namespace sellaRel
{
    /// <summary>
    /// This data reader is intened to be an abstract base class that you create a derived class
    /// with field level security built in.  This class is used to scrub fields that are returned 
    /// from db to only include fields that are not private.  Fields that are private are replaced
    /// in the datastream as NULLs.
    /// </summary>
    public abstract class PublishedFieldsDataReader : IDataReader
    {
        /// <summary>
        /// Sentinel returned by GetOrdinal for a hidden column and by fieldIdx for a column the
        /// reader doesn't have; callers test for it with "&gt;= 0".
        /// </summary>
        private const int INDEX_OF_FIELD_NOT_ALLOWED = -1;

        /// <summary>
        /// Becomes true on the first call to Read and is never reset in this class.
        /// </summary>
        protected bool _drIsReallyOpen = false;
        /// <summary>
        /// The wrapped reader; every member here reads it directly, so the rules run against the
        /// real row, and Close and Dispose pass straight to it.
        /// </summary>
        protected readonly IDataReader _dr;

        public PublishedFieldsDataReader(IDataReader dataReader)
        {
            this._dr = dataReader;
        }

        /// <summary>
        /// Rule supplied by the derived class: true when the named column may be shown. It is asked
        /// on every access, so the answer can depend on values in the current row.
        /// </summary>
        protected abstract bool IsFieldAllowed(string name);
        /// <summary>
        /// Rule supplied by the derived class: true when the row the wrapped reader is positioned
        /// on may be returned from Read.
        /// </summary>
        protected abstract bool isRecordAllowed();

        /// <summary>
        /// Converts an ordinal to its column name so ordinal-based and name-based access reach the
        /// same rule.
        /// </summary>
        private bool IsFieldAllowed(int i)
        {
            return IsFieldAllowed(this.InternalGetName(i));
        }

        private string InternalGetName(int i)
        {
            return _dr.GetName(i);
        }

        #region IDataRecord Members

        public string GetDataTypeName(int i)
        {
            return _dr.GetDataTypeName(i);
        }

        public Type GetFieldType(int i)
        {
            return _dr.GetFieldType(i);
        }

        /// <summary>
        /// A hidden column reads as null rather than DBNull.Value, so callers that test only for
        /// DBNull will treat it as a value.
        /// </summary>
        public object GetValue(int i)
        {
            if (IsFieldAllowed(i))
                return _dr.GetValue(i);
            else
                return null;
        }

        public int GetValues(object[] values)
        {
            int count = _dr.GetValues(values);
            for (int i = 0; i < count; i++)
            {
                if (!IsFieldAllowed(i))
                    values[i] = null;
            }
            return count;
        }

        /// <summary>
        /// Returns -1 instead of throwing for a hidden column, so callers must check for -1 before
        /// using the ordinal.
        /// </summary>
        public int GetOrdinal(string name)
        {
            if (IsFieldAllowed(name))
                return _dr.GetOrdinal(name);
            else
                return INDEX_OF_FIELD_NOT_ALLOWED;
        }

        /// <summary>
        /// Like every typed getter below, reading a hidden column throws cBLDataAccessException
        /// naming the column instead of returning a default value.
        /// </summary>
        public bool GetBoolean(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetBoolean(i);
        }

        public byte GetByte(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetByte(i);
        }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        }

        public char GetChar(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetChar(i);
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetChars(i, fieldoffset, buffer, bufferoffset, length);
        }

        public Guid GetGuid(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetGuid(i);
        }

        public Int16 GetInt16(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetInt16(i);
        }

        public int GetInt32(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetInt32(i);
        }

        public Int64 GetInt64(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetInt64(i);
        }

        public float GetFloat(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetFloat(i);
        }

        public double GetDouble(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetDouble(i);
        }

        public string GetString(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetString(i);
        }

        public decimal GetDecimal(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetDecimal(i);
        }

        public DateTime GetDateTime(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetDateTime(i);
        }

        public IDataReader GetData(int i)
        {
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.GetData(i);
        }

        public bool IsDBNull(int i)
        {
            // Throws for a hidden column rather than answering, so not even whether the hidden
            // value is empty is revealed.
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Field: " + InternalGetName(i));

            return _dr.IsDBNull(i);
        }

        public int FieldCount
        {
            get { return _dr.FieldCount; }
        }

        /// <summary>
        /// Get all the columns except the ones related to special conditions
        /// </summary>
        public object this[int i]
        {
            get
            {
                // Hides a column the same way GetValue does, by returning null.
                if (IsFieldAllowed(i))
                    return _dr[i];
                else
                    return null;
            }
        }

        public object this[string name]
        {
            get
            {
                // The rule sees the name exactly as the caller passed it; the wrapped reader then
                // resolves that name itself.
                if (IsFieldAllowed(name))
                    return _dr[name];
                else
                    return null;
            }
        }

        public String GetName(int i)
        {
            // The message carries only the ordinal, since the column's name is what is being
            // withheld.
            if (!IsFieldAllowed(i))
                throw new nBlExceptions.cBLDataAccessException("Ordinal: " + i);

            return _dr.GetName(i);
        }

        #endregion

        #region IDataReader Members

        public DataTable GetSchemaTable()
        {
            return _dr.GetSchemaTable();
        }

        public bool NextResult()
        {
            return _dr.NextResult();
        }

        public bool Read()
        {
            _drIsReallyOpen = true;

            while (true)
            {
                bool recordFetched = _dr.Read();

                // When the wrapped reader is exhausted, false comes back without consulting
                // isRecordAllowed, because there is no current row to test.
                if (!recordFetched)
                {
                    return recordFetched;
                }
                else
                {
                    // A rejected row is skipped by reading again, so one call may pass several
                    // rows. Example: rows A, B, C with B rejected; the first Read returns A, the
                    // second reads B, rejects it and returns on C, the third returns false.
                    if (isRecordAllowed())
                        return recordFetched;
                }
            }
        }

        public int Depth
        {
            get { return _dr.Depth; }
        }

        public bool IsClosed
        {
            get { return _dr.IsClosed; }
        }

        public int RecordsAffected
        {
            get { return _dr.RecordsAffected; }
        }

        public void Close()
        {
            _dr.Close();
        }

        /// <summary>
        /// Microsoft.Design:No need to call GC.SuppressFinalize, because there is no finalizer.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
            _dr.Dispose();
        }

        #endregion

        /// <summary>
        /// Helper function to build field private checking logic
        /// allow children data reader classes to easily build private field aware WHERE clauses 
        /// </summary>
        /// <param name="name">user passed in field name</param>
        /// <param name="expectedName">name of field</param>
        /// <param name="privacyField">name of privacy boolean field</param>
        /// <returns></returns>
        protected bool CheckFieldIsPrivate(string name, string expectedName, string privacyField)
        {
            // Only the column named expectedName is governed by privacyField; any other name
            // yields false, so a derived rule can chain one call per guarded column.
            if (nTools.StringUtility.CaseInsensitiveMatch(name, expectedName))
            {
                return DoesBoolFieldSayPrivate(privacyField);
            }
            else
                return false;
        }

        /// <summary>
        /// Privacy is set to bool fields.... if the bool is true the field is public..... this checks if it is 
        /// false (which means it should be private)
        /// </summary>
        /// <param name="privacyField">Name of bool field that indicates privacy </param>
        /// <returns></returns>
        protected bool DoesBoolFieldSayPrivate(string privacyField)
        {
            int boolFieldIdx = fieldIdx(privacyField);

            // A missing privacy column counts as not private. A present flag is inverted: true
            // means public, so false or null yields private.
            if (boolFieldIdx >= 0)
                return _dr.IsDBNull(boolFieldIdx) || !Convert.ToBoolean(_dr[boolFieldIdx]);
            else
                return false;
        }

        /// <summary>
        /// Helper funciton to get index of a particular field safely
        /// </summary>
        /// <param name="fieldName">name of field</param>
        /// <returns>if the field is found, returns the index.... otherwise it returns INDEX_OF_FIELD_NOT_ALLOWED (-1)</returns>
        protected int fieldIdx(string fieldName)
        {
            try
            {
                // An unknown column name becomes -1 instead of an exception; both exception types
                // below map to the same sentinel.
                return _dr.GetOrdinal(fieldName);
            }
            catch (ArgumentException)
            {
                return INDEX_OF_FIELD_NOT_ALLOWED;
            }
            catch (IndexOutOfRangeException) // MSSql version throws this Exception
            {
                return INDEX_OF_FIELD_NOT_ALLOWED;
            }
        }

        // ATTENTION! ATTENTION! ATTENTION! 
        // CLASSES THAT DERIVE FROM THIS CLASS SHOULD NOT POINT TO THESE FIELDS IN THEIR DATA LAYER COUNTERPART (STORED PROCEDURES)
        // CLASSES THAT DERIVE FROM THIS CLASS SHOULD NOT RETURN THESE FIELDS IN THEIR RESULTSETS
        // BECAUSE THIS CLASS SHOULD BE DOING THIS FOR THEM!
        protected bool IsDateInDateRange(DateTime pDateToCheck, string startDateField, string endDateField)
        {
            // A missing start column, a null start or a start no later than the checked date all
            // fall through to the end-date check; only a start strictly after it returns false.
            // Example: checked date is the 10th; a start on the 11th returns false, a start on the
            // 10th continues.
            int startDateIdx = fieldIdx(startDateField);

            if (startDateIdx >= 0)
            {
                // The value is converted only when both cNull.IsNull and IsDBNull report it as
                // present.
                if (!quateBex.cNull.IsNull(_dr[startDateIdx]) && !_dr.IsDBNull(startDateIdx))
                {
                    // if start date of upgrade is after the date of the event then 
                    // we don't need this upgrade
                    if (Convert.ToDateTime(_dr[startDateIdx]) > pDateToCheck)
                        return false;
                }
            }

            return IsDateBeforeEndDate(pDateToCheck, endDateField);
        }

        protected bool IsDateBeforeEndDate(DateTime pDateToCheck, string endDateField)
        {
            // Same pattern for the end bound: a missing or null end date means no limit, and only
            // an end strictly before the checked date returns false. Example with the checked date
            // on the 10th: an end on the 9th gives false, an end on the 10th gives true.
            int endDateIdx = fieldIdx(endDateField);

            if (endDateIdx >= 0)
            {
                if (!quateBex.cNull.IsNull(_dr[endDateIdx]) && !_dr.IsDBNull(endDateIdx))
                {
                    // if end date of upgrade is before the date of the event then 
                    // the upgrade has expired
                    if (Convert.ToDateTime(_dr[endDateIdx]) < pDateToCheck)
                        return false;
                }
            }
            return true;
        }
    }
}
