namespace clEnum.cEnum
{
    public enum AppFormType
    {
        Contract = 0,
        FormTypeSFI = 1,
        Admissions = 2
    }
}
