/*
 * None (0) and Text (1), each with a lowercase alias of equal value.
 */
namespace clEnum.cEnum
{
    public enum BroadcastVoiceOption
    {
        None = 0,
        Text = 1,
        invalid = None,
        text_through_voice = Text
    }
}
