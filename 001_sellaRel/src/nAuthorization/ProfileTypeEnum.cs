namespace sellaRel.nAuthorization
{
    /// <summary>
    /// Whose published fields FieldAccess.GetPublishFields reads: the user's own, or those shown to
    /// a mentor or a mentee.
    /// </summary>
    public enum ProfileTypeEnum
    {
        User = 0,
        Mentor = 1,
        Mentee = 2
    }
}
