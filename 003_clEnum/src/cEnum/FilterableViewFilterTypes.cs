/*
 * Filter kinds 0 to 7; Dropdown is a second name for DropDown (4).
 */
namespace clEnum.cEnum
{
    public enum FilterableViewFilterTypes
    {
        Toggle = 0,
        Amount = 1,
        Checklist = 2,
        Date = 3,
        DropDown = 4,
        MultiSelect = 5,
        TextBox = 6,
        TransactionTypeFilter = 7,
        Dropdown = DropDown
    }
}
