/*
 * Observer angles with explicit values, so TwoDegrees (0) is the default.
 */
namespace LorlaVik
{
    public enum ObserverType
    {
        TwoDegrees = 0,
        TenDegrees = 1,
    }
}
