/*
 * Unposted, NotYetPosted and NotPosted all share 0; Posted is 1 and DoNotPost is 2.
 */
namespace clEnum.cEnum
{
    public enum TransactionPostStatus
    {
        Unposted = 0,
        NotYetPosted = Unposted,
        Posted = 1,
        DoNotPost = 2,
        NotPosted = Unposted
    }
}
