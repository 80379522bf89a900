/*
 * Display modes numbered implicitly from 0, so Unknown is the default value.
 */
namespace LorlaVik
{
    public enum ComponentAmountDisplayMode
    {
        Unknown,
        Incremental,
        Cumulative,
        DisplayCumulative,
        AllDefault,

    }
}
