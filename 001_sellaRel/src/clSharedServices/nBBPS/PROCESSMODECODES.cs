/*
 * Whether a merchant account takes real payments or only test ones.
 */
namespace clSharedServices.nBBPS
{
    public enum PROCESSMODECODES
    {
        LIVE = 0,
        TEST = 1
    }
}
