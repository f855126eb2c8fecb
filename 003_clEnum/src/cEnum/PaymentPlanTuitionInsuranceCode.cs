namespace clEnum.cEnum
{
    /// <summary>
    /// Empty enum whose values, the default 0 included, carry no names.
    /// </summary>
    public enum PaymentPlanTuitionInsuranceCode
    {
    }
}
