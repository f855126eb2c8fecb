namespace clEnum.cEnum
{
    public enum TransactionPostStatus
    {
        Unposted = 0,
        NotYetPosted = 1,
        Posted = 2,
        DoNotPost = 3,
        NotPosted = 4
    }
}
