/*
 * A list whose first element is read and written on its own (a news item's photo fields all go to
 * its first photo). FirstElement is the first entry, or the subclass's empty value while the list
 * holds none; subclasses say what counts as empty for their element type.
 */
using System.Collections;
using System.Collections.Generic;

namespace sellaRel.nTools
{
    public abstract class SpecialFirstElementList<T> : IEnumerable<T>
    {
        private List<T> _list = new List<T>();

        protected abstract bool IsEmpty(T value);

        protected abstract T EmptyValue();

        public List<T> InternalList
        {
            get { return _list; }
            set { _list = value ?? new List<T>(); }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public T FirstElement
        {
            get { return _list.Count > 0 ? _list[0] : EmptyValue(); }
        }

        public void Add(T item)
        {
            _list.Add(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
