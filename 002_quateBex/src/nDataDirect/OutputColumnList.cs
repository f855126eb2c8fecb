/*
 * Adds no members to Dictionary; string keys are unique and case-sensitive by default, so each
 * output name maps to exactly one source column.
 */
using System.Collections.Generic;

namespace quateBex.nDataDirect
{
    public class OutputColumnList : Dictionary<string, string>
    {
        public OutputColumnList () 
        {
            // format is Dictionary exposed Output Name to Table View Name
        }
    }
}
