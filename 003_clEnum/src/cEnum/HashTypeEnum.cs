namespace clEnum.cEnum
{
    public enum HashTypeEnum
    {
        HashedSt2 = 0,
        Scrypt = 1
    }
}
