/*
 * Count units numbered implicitly from 0, so Unknown is the default value.
 */
namespace LorlaVik
{
    public enum EachUnit
    {
        Unknown,
        Each,
        Pair,
        Dozen,
        Gross,
    }
}
