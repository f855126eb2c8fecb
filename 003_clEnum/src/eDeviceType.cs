/*
 * One device kind, Text, valued 1, so the default 0 is unnamed.
 */
namespace clEnum
{
    public enum eDeviceType
    {
        Text = 1
    }
}
