namespace clEnum.nOfficialNote
{
    public enum nTemplateMode
    {
        OfficialNote = 2
    }
}
