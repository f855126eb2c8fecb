/*
 * Maps each charge import type to the row class that reads that layout and to a display name. Both
 * switches must cover the same four types as the switches in ChargeImportMatcher. A type added to
 * the enum but not here throws ArgumentOutOfRangeException from either method.
 */
using System;
using quateBex;
using quateBex.nDalInterfaces;
// ReSharper disable SpecifyACultureInStringConversionExplicitly

namespace sellaRel.nFinancials.Import
{
    public static class ChargeImportCommon
    {

        public static Type GetImportItemType(clEnum.cEnum.ChargeImportType type)
        {
            switch (type)
            {
                case clEnum.cEnum.ChargeImportType.StudentName:
                    return typeof(StudentNameImportItem);
                case clEnum.cEnum.ChargeImportType.StudentNameWithId:
                    return typeof(StudentNameIdImportItem);
                case clEnum.cEnum.ChargeImportType.StudentNameWithCharge:
                    return typeof(StudentNameChargeImportItem);
                case clEnum.cEnum.ChargeImportType.StudentNameWithIdAndCharge:
                    return typeof(StudentNameChargeIdImportItem);
                default:
                    // No parameter name or message is passed, so the exception does not say which
                    // value fell outside the four known types.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static string GetImportItemTypeName(clEnum.cEnum.ChargeImportType type)
        {
            switch (type)
            {
                case clEnum.cEnum.ChargeImportType.StudentName:
                    return "Student Name";
                case clEnum.cEnum.ChargeImportType.StudentNameWithId:
                    return "Student Name With Id";
                case clEnum.cEnum.ChargeImportType.StudentNameWithCharge:
                    return "Student Name With Charge";
                case clEnum.cEnum.ChargeImportType.StudentNameWithIdAndCharge:
                    return "Student Name With Id And Charge";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

    }
}
