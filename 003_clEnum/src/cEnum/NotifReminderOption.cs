namespace clEnum.cEnum
{
    /// <summary>
    /// Declares no members, so its default value is an unnamed 0.
    /// </summary>
    public enum NotifReminderOption
    {
    }
}
