namespace clEnum.cEnum
{
    public enum LateFeeResponsibilityType
    {
    }
}
