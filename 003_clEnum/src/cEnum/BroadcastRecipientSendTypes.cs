/*
 * Two send types: All is 0 and the default, AndIndividualGroup is 1.
 */
namespace clEnum.cEnum
{
    public enum BroadcastRecipientSendTypes
    {
        All = 0,
        AndIndividualGroup = 1
    }
}
