namespace clEnum
{
    /// <summary>
    /// Which group of calendar settings a filter belongs to (settings type).
    /// </summary>
    public enum eCalendarSettingObjectType
    {
        UserPresetObject = 0
    }
}
