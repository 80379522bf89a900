/*
 * Unit codes for volume, weight and count units, with explicit values listed out of numeric order.
 * WeightUnitMilligrams (14) sits apart from the 731–765 range used by every other nonzero member.
 * Unknown = 0 is the default. WeightAmount's UnitOfMeasure constructor turns a code into a
 * WeightUnit through Conversions.GetWeightUnit.
 */
namespace LorlaVik
{
    public enum UnitOfMeasure
    {
        Unknown = 0,
        VolumeUnitGallons = 755,
        VolumeUnitQuarts = 739,
        VolumeUnitFluidOunces = 735,
        VolumeUnitPints = 737,
        VolumeUnitLiters = 731,
        VolumeUnitMilliliters = 733,
        VolumeUnitDash = 736,
        VolumeUnitOuncesAndIncrements = 738,
        WeightUnitGrams = 745,
        WeightUnitParts = 751,
        WeightUnitOunces = 754,
        WeightUnitPounds = 753,
        WeightUnitKilograms = 747,
        WeightUnitMilligrams = 14,
        EachUnitEach = 759,
        EachUnitPair = 765,
        EachUnitDozen = 761,
        EachUnitGross = 763

    }
}
