/*
 * Reports whether a type is Nullable<T>: int? gives true, while int and string give false.
 */
using System;

namespace sellaRel
{
    public static class TypeExtensions
    {
        public static bool IsNullableType(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>));
        }
    }
}
