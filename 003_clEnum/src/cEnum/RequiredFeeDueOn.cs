namespace clEnum.cEnum
{
    /// <summary>
    /// Has no members, so Enum.GetValues on this type returns an empty array.
    /// </summary>
    public enum RequiredFeeDueOn
    {
    }
}
