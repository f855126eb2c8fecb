/*
 * Wraps another IDataReader so that callers see only the columns and rows a derived class allows.
 * Every column access first passes the column name to IsFieldAllowed. Hidden columns come back as
 * null from GetValue, GetValues and the indexers, as -1 from GetOrdinal, and as a
 * cBLDataAccessException from the typed getters and GetName. Read asks isRecordAllowed about each
 * row and moves past hidden rows, so a caller never stops on one. Field count, schema, result
 * sets, closing and disposing go straight to the inner reader. The protected helpers at the end
 * read the inner reader without any filter, so derived classes can test privacy flags and date
 * ranges on columns the caller can't see.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using sellaRel.nBlExceptions;
using quateBex;
using sellaRel.nTools;

namespace sellaRel
{
    public abstract class PublishedFieldsDataReader : IDataReader
    {
        /// <summary>
        /// GetOrdinal returns this for a hidden column and fieldIdx returns it for a column the
        /// inner reader doesn't have, so the helpers handle both cases with one index &gt;= 0 test.
        /// </summary>
        const int INDEX_OF_FIELD_NOT_ALLOWED = -1;
        /// <summary>
        /// Every value comes from this reader, and Close and Dispose on the wrapper are passed on
        /// to it.
        /// </summary>
        protected readonly IDataReader _dr;
        protected bool _drIsReallyOpen;

        /// <summary>
        /// The decision is made by column name, so one rule covers a column whatever its ordinal is
        /// in a given query.
        /// </summary>
        protected abstract bool IsFieldAllowed(string name);
        /// <summary>
        /// Read calls this while the inner reader sits on the current row, so an override can look
        /// at that row's values through the protected helpers.
        /// </summary>
        protected abstract bool isRecordAllowed();

        public PublishedFieldsDataReader(IDataReader dataReader)
        {
            _dr = dataReader;
        }

        /// <summary>
        /// Gets the name through InternalGetName and not the public GetName, because GetName runs
        /// this same check and throws for a hidden column.
        /// </summary>
        private bool IsFieldAllowed(int i)
        {
            return IsFieldAllowed(InternalGetName(i));
        }

        /// <summary>
        /// Gives the inner reader's name with no filter; the typed getters also use it to build
        /// their exception message.
        /// </summary>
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
        /// A hidden column reads as null here, not as DBNull.Value.
        /// </summary>
        public object GetValue(int i)
        {
            //Can't change the datatype of return values, so return null
            //Use GetName to avoid double filtering of names
            return IsFieldAllowed(i) ? _dr.GetValue(i) : null;
        }

        /// <summary>
        /// The inner reader fills the array first and the hidden slots are cleared afterwards. Only
        /// the first count slots are checked, since those are the ones it filled. Example: with 4
        /// columns and column 2 hidden, values[2] ends up null and the method returns 4.
        /// </summary>
        public int GetValues(object[] values)
        {
            //Can't change the datatype of return values, so return null
            //Use GetName to avoid double filtering of names
            int count = _dr.GetValues(values);
            for (int i = 0; i < count; i++)
            {
                if (!IsFieldAllowed(i))
                    values[i] = null;
            }
            return count;
        }

        /// <summary>
        /// The name is checked before the inner reader is asked, so a hidden column gives -1 and
        /// its real ordinal is never looked up.
        /// </summary>
        public int GetOrdinal(string name)
        {
            return IsFieldAllowed(name) ? _dr.GetOrdinal(name) : INDEX_OF_FIELD_NOT_ALLOWED;
        }

        /// <summary>
        /// Each typed getter checks the column before reading it, so the inner reader is never
        /// asked for a hidden value; the exception message names the column.
        /// </summary>
        public bool GetBoolean(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetBoolean(i);
        }

        public byte GetByte(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetByte(i);
        }

        /// <summary>
        /// The check runs on every chunked call, so reading a hidden column in pieces fails on the
        /// first piece.
        /// </summary>
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        }

        public char GetChar(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetChar(i);
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetChars(i, fieldoffset, buffer, bufferoffset, length);
        }

        public Guid GetGuid(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetGuid(i);
        }

        public Int16 GetInt16(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetInt16(i);
        }

        public Int32 GetInt32(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetInt32(i);
        }

        public Int64 GetInt64(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetInt64(i);
        }

       public float GetFloat(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetFloat(i);
        }

        public double GetDouble(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetDouble(i);
        }

        public string GetString(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetString(i);
        }

        public decimal GetDecimal(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetDecimal(i);
        }

        public DateTime GetDateTime(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetDateTime(i);
        }

        public IDataReader GetData(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.GetData(i);
        }

        /// <summary>
        /// Testing for null counts as reading the column, so this also throws for a hidden one.
        /// </summary>
        public bool IsDBNull(int i)
        {
            //Can't change the datatype of return values, so throw exception
            //Use GetName to avoid double filtering of names
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Field: " + InternalGetName(i) );
            return _dr.IsDBNull(i);
        }

        /// <summary>
        /// Hidden columns are counted too, which keeps ordinals the same as in the inner reader; a
        /// loop up to FieldCount will still reach hidden columns.
        /// </summary>
        public int FieldCount
        {
            get { return _dr.FieldCount; }
        }

        //Some code that compiles this project may call this property using a 
        //string index to get the data, therefore we also need to filter that data.
        public object this[int i]
        {
            get { return IsFieldAllowed(i) ? _dr[i] : null; }
        }

        public object this[string name]
        {
            // The name is checked first. An allowed name that the inner reader doesn't know is
            // passed on for the inner reader to reject.
            get { return IsFieldAllowed(name) ? _dr[name] : null; }
        }


        /// <summary>
        /// Unlike the typed getters, the message gives only the ordinal, so the hidden name does
        /// not reach the caller through the exception.
        /// </summary>
        public string GetName(int i)
        {
            //Can't change the datatype of return values, so throw exception
            if (!IsFieldAllowed(i))
                throw new cBLDataAccessException( "Ordinal: " + i.ToString() );
            return _dr.GetName(i);
        }

        /// <summary>
        /// Not filtered: the schema table still lists every column of the inner reader, hidden ones
        /// included.
        /// </summary>
        public DataTable GetSchemaTable()
        {
            return _dr.GetSchemaTable();
        }

        /// <summary>
        /// The first row of the next result set is checked only when Read is called.
        /// </summary>
        public bool NextResult()
        {
            return _dr.NextResult();
        }

        /// <summary>
        /// Moves the inner reader forward, and if the new row is hidden, moves forward again. It
        /// returns true only on an allowed row and false when the inner reader runs out. Example:
        /// with rows A and B hidden and C allowed, one call reads A, B and C and returns true on C.
        /// </summary>
        public bool Read()
        {
            _drIsReallyOpen = true;
            bool weHaveRecord;
            do
            {
                weHaveRecord = _dr.Read();

                // At the end of the data the false result is returned as it is, so isRecordAllowed is
                // never asked about a row that doesn't exist.
                if (!weHaveRecord) return weHaveRecord;
            } while (!isRecordAllowed());

            return weHaveRecord;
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

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
            _dr.Dispose();
        }
        #endregion

        #region Code shared amongst derived classes
        /// <summary>
        /// True only when name is the column being asked about (compared without regard to case)
        /// and the current row's flag marks it private. Example: name "PHONE" with expectedName
        /// "phone" and a false flag gives true; any other name gives false whatever the flag says.
        /// </summary>
        protected bool CheckFieldIsPrivate(string name, string expectedName, string privacyField)
        {
            return (name.CaseInsensitiveMatch(expectedName) && DoesBoolFieldSayPrivate(privacyField));
        }

        /// <summary>
        /// A flag of false or null means private. A missing flag column means not private, so a
        /// query without the flag leaves the field visible.
        /// </summary>
        protected bool DoesBoolFieldSayPrivate(string privacyField)
        {
            int index = fieldIdx(privacyField);
            return (index >= 0 && (_dr.IsDBNull(index) || !Convert.ToBoolean(_dr[index])));
        }

        /// <summary>
        /// Unlike the public GetOrdinal, this asks the inner reader with no filter. Readers report
        /// an unknown name with either ArgumentException or IndexOutOfRangeException, so both
        /// become -1.
        /// </summary>
        protected int fieldIdx(string fieldName)
        {
            try
            {
                return _dr.GetOrdinal(fieldName);
            }
            catch (ArgumentException)
            {
                return INDEX_OF_FIELD_NOT_ALLOWED;
            }
            catch (IndexOutOfRangeException)
            {
                return INDEX_OF_FIELD_NOT_ALLOWED;
            }
        }

        /// <summary>
        /// A start or end column that is missing or null leaves that side of the range open. Both
        /// comparisons are strict, so a date equal to either bound is in range. Example: with a
        /// start on day 5 and an end on day 20, day 3 fails the start test, day 25 fails the end
        /// test, and days 5 through 20 pass.
        /// </summary>
        protected bool IsDateInDateRange(DateTime pDateToCheck, string startDateField, string endDateField)
        {
            int index = fieldIdx(startDateField);
            if (index >= 0 && !cNull.IsNull(_dr[index]))
            {
                if (!_dr.IsDBNull(index) && Convert.ToDateTime(_dr[index]) > pDateToCheck) return false;
            }
            return IsDateBeforeEndDate(pDateToCheck, endDateField);
        }

        /// <summary>
        /// Returns false only when the end column exists, holds a value and is earlier than the
        /// date being checked.
        /// </summary>
        protected bool IsDateBeforeEndDate(DateTime pDateToCheck, string endDateField)
        {
            int index = fieldIdx(endDateField);
            if (index >= 0 && !cNull.IsNull(_dr[index]))
            {
                if (!_dr.IsDBNull(index) && Convert.ToDateTime(_dr[index]) < pDateToCheck) return false;
            }
            return true;
        }
        #endregion
    }
}
