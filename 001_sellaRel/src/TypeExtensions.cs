/*
 * Reports whether a type is a Nullable<T> such as int?, so that conversions can unwrap it.
 */
#pragma warning disable 1591

namespace sellaRel {
    public static class TypeExtensions {

        public static bool IsNullableType( this System.Type type ) {
            return ( type.IsGenericType && type.GetGenericTypeDefinition().Equals( typeof( System.Nullable<> ) ) );
        }

    }
}
