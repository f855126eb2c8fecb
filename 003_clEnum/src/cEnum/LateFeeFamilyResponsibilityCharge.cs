namespace clEnum.cEnum
{
    public enum LateFeeFamilyResponsibilityCharge
    {
    }
}
