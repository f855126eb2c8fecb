namespace clEnum.cEnum
{
    public enum AuthenticationLevel
    {
        Admin = 6
    }
}
