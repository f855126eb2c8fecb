namespace clEnum.cEnum
{
    public enum IINCodes
    {
        Visa = 0,
        Mastercard = 1,
        Discover = 2,
        AmEx = 3
    }
}
