/*
 * Association ids that the provider itself sends as @association_id. Pushpage editor groups of
 * the mobile site are saved under 11, the value the other copy of PushpageEditorGroupSave sends.
 * Nested in the provider so that it stays apart from the business objects' Association class.
 */
namespace quateBex
{
    public partial class cSqlDataProvider
    {
        public enum Association
        {
            Mobile = 11
        }
    }
}
