/*
 * Has no named members, so the default 0 and any cast stay unnamed numbers.
 */
namespace clEnum.cEnum
{
    public enum UpdateOfferStatusAction
    {
    }
}
