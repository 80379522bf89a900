/*
 * Volume units numbered implicitly from Unknown = 0 to Each = 9, so inserting a member renumbers
 * the ones after it.
 */
namespace LorlaVik
{
    public enum VolumeUnit
    {
        Unknown,
        Gallons,
        Quarts,
        FluidOunces,
        Pints,
        Liters,
        Milliliters,
        Dash,
        OuncesAndIncrements,
        Each
    }
}
