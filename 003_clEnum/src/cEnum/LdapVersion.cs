namespace clEnum.cEnum
{
    public enum LdapVersion
    {
        ver3 = 3
    }
}
