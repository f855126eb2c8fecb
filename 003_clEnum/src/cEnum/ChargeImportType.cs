/*
 * Four import layouts numbered 0 to 3; StudentName, at 0, is the default.
 */
namespace clEnum.cEnum
{
    public enum ChargeImportType
    {
        StudentName = 0,
        StudentNameWithId = 1,
        StudentNameWithCharge = 2,
        StudentNameWithIdAndCharge = 3
    }
}
