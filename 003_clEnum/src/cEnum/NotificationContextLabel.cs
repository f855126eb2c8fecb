namespace clEnum.cEnum
{
    public enum NotificationContextLabel
    {
        OnlineForm = 0,
        Contract = 1
    }
}
