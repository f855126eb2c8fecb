namespace clEnum.cEnum
{
    public enum BillingItemAmountMethod
    {
        Single = 0
    }
}
