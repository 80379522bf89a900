/*
 * Six comparison directions numbered implicitly from 0, so Lighter is the default value.
 */
namespace LorlaVik
{
    public enum ComparedToTarget
    {
        Lighter,
        Darker,
        Redder,
        Yellower,
        Bluer,
        Greener,
    }
}
