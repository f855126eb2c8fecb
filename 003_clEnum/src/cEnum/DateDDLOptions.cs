/*
 * Names one option, DefaultInfractionRange, at 0, the default value.
 */
namespace clEnum.cEnum
{
    public enum DateDDLOptions
    {
        DefaultInfractionRange = 0
    }
}
