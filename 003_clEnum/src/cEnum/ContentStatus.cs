namespace clEnum.cEnum
{
    public enum ContentStatus
    {
        OK = 0
    }
}
