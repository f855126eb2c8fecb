/*
 * Assignment list values that the provider itself sends. With no date sort and no date range the
 * list is sorted most recent first, @date_sort 1, as the other copy of AssignmentsForSectionGet
 * sends it. Nested in the provider so that it stays apart from the business objects' Assignment.
 */
namespace quateBex
{
    public partial class cSqlDataProvider
    {
        public static class Assignment
        {
            public enum eDateRangeSort
            {
                MostRecent = 1
            }
        }
    }
}
