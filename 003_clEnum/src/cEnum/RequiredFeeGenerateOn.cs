namespace clEnum.cEnum
{
    /// <summary>
    /// Declares no members, so Enum.IsDefined is false for every value.
    /// </summary>
    public enum RequiredFeeGenerateOn
    {
    }
}
