/*
 * Tests, ordinally and ignoring case, whether a field value is "yes"; null returns false.
 */
using System;

namespace sellaRel.nTools {
    public class FieldContent {
        public static bool IsValueYes(string value) {
            return String.Compare(value, "yes", StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
