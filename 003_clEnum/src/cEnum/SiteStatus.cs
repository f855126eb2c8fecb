namespace clEnum.cEnum
{
    /// <summary>
    /// Two statuses: Private is 0, and so the default, and Beta is 1.
    /// </summary>
    public enum SiteStatus
    {
        Private = 0,
        Beta = 1
    }
}
