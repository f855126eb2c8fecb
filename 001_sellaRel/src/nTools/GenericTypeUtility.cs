/*
 * Tells whether a type is List<T>, or a generic type derived from it, by walking its base types
 * and matching full names.
 */
namespace sellaRel.nTools
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class GenericTypeUtility
    {
        public static bool IsTypeAGenericList(Type pType)
        {
            // A non-generic class deriving from List<int> returns false here, without its base
            // types being walked.
            if (!pType.IsGenericType)
                return false;
            Type rType = pType;

            bool isListOfT = false;
            while (rType != null)
            {
                if (rType.FullName.StartsWith("System.Collections.Generic.List`"))
                {
                    isListOfT = true;
                    break;
                }
                if (rType.FullName.StartsWith("System.Object")) //Every object eventually inherits from object so stop when we get to that point
                    break;
                rType = rType.BaseType;
            }
            return isListOfT;
        }
    }
}
