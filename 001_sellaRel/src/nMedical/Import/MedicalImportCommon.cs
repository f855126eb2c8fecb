/*
 * Shared lookups of the medical import. GetImportItemType names the item class whose
 * ImportTypeCode is the given code, so a staged row's JSON is read back into the class it was
 * written from.
 */
using System;

namespace sellaRel.nMedical.Import
{
    public static class MedicalImportCommon
    {
        private static readonly Type[] ItemTypes =
        {
            typeof(StudentMedicalSummaryImportItem),
            typeof(StudentMedicationImportItem),
            typeof(StudentMedicalAllergyImportItem),
            typeof(StudentMedicalConditionImportItem)
        };

        public static Type GetImportItemType(cEnum.MedicalImportType importTypeCode)
        {
            foreach (Type itemType in ItemTypes)
            {
                if (((MedicalImportItem)Activator.CreateInstance(itemType)).ImportTypeCode == importTypeCode)
                    return itemType;
            }
            throw new ArgumentOutOfRangeException("importTypeCode", importTypeCode, "No medical import item has this type code.");
        }
    }
}
