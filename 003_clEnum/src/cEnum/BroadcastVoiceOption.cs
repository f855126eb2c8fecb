namespace clEnum.cEnum
{
    public enum BroadcastVoiceOption
    {
        None = 0,
        Text = 1,
        invalid = 2,
        text_through_voice = 3
    }
}
