/*
 * Keeps values in the memory of this process, shared by every instance, under string keys. An
 * entry stored without an expiry stays until the process ends or the entry is replaced.
 */
using System;
using System.Runtime.Caching;

namespace clCache
{
    public class RuntimeCache
    {
        private static readonly ObjectCache Store = MemoryCache.Default;

        public bool Contains(string key)
        {
            return Store.Contains(key);
        }

        /// <summary>
        /// Returns the stored value, or the default of T when the key is absent or holds another type.
        /// </summary>
        public T Get<T>(string key)
        {
            object value = Store.Get(key);
            return value is T ? (T)value : default(T);
        }

        public void Insert(string key, object value)
        {
            Insert(key, value, ObjectCache.InfiniteAbsoluteExpiration);
        }

        public void Insert(string key, object value, DateTime absoluteExpiration)
        {
            Insert(key, value, new DateTimeOffset(absoluteExpiration));
        }

        private static void Insert(string key, object value, DateTimeOffset absoluteExpiration)
        {
            // MemoryCache holds no nulls: storing null drops the entry instead.
            if (value == null)
                Store.Remove(key);
            else
                Store.Set(key, value, absoluteExpiration);
        }
    }
}
