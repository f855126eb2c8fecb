/*
 * Marks an import-row property as required; it is allowed once per property and is inherited.
 */
using System;

namespace sellaRel.nFinancials.Import
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ChargeImportRequiredField : Attribute
    {
    }

}
