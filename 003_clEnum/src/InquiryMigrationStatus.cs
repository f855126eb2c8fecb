/*
 * Migration state for an inquiry; 1 is the only defined value.
 */
namespace clEnum
{
    public enum InquiryMigrationStatus
    {
        Migrated = 1
    }
}
