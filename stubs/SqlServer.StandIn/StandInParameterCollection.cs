// Stand-in for the school's SQL Server database and its stored procedures: a command's parameters,
// found by name with or without the leading '@' and in any case.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace SqlServer.StandIn
{
    public sealed class StandInParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> _items = new List<DbParameter>();

        public override int Count { get { return _items.Count; } }
        public override object SyncRoot { get { return ((ICollection)_items).SyncRoot; } }

        /// <summary>
        /// The same parameter object can be added twice, or sit in two collections, here;
        /// SqlParameterCollection throws ArgumentException for either.
        /// </summary>
        public override int Add(object value)
        {
            _items.Add(Cast(value));
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (var value in values) Add(value);
        }

        public override void Clear() { _items.Clear(); }
        public override bool Contains(object value) { return _items.Contains(value as DbParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)_items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
        public override int IndexOf(object value) { return _items.IndexOf(value as DbParameter); }

        public override int IndexOf(string parameterName)
        {
            var column = StandInParameter.Column(parameterName);
            return _items.FindIndex(p => StandInParameter.Column(p.ParameterName) == column);
        }

        public override void Insert(int index, object value) { _items.Insert(index, Cast(value)); }
        public override void Remove(object value) { _items.Remove(value as DbParameter); }
        public override void RemoveAt(int index) { _items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { _items.RemoveAt(Index(parameterName)); }
        protected override DbParameter GetParameter(int index) { return _items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return _items[Index(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { _items[index] = Cast(value); }
        protected override void SetParameter(string parameterName, DbParameter value) { _items[Index(parameterName)] = Cast(value); }

        private int Index(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0) throw new IndexOutOfRangeException("No parameter named '" + parameterName + "'.");
            return index;
        }

        /// <summary>
        /// Any DbParameter is taken here and null gives InvalidCastException, whereas
        /// SqlParameterCollection takes only SqlParameter objects and throws ArgumentNullException
        /// for null.
        /// </summary>
        private static DbParameter Cast(object value)
        {
            var parameter = value as DbParameter;
            if (parameter == null) throw new InvalidCastException("Only DbParameter objects can be added.");
            return parameter;
        }
    }
}
