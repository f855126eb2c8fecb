namespace clEnum.cEnum
{
    /// <summary>
    /// No named values, so a cast integer or the default 0 is unnamed.
    /// </summary>
    public enum MonthCurrentNext
    {
    }
}
