/*
 * Converts decimal amounts between units of weight, volume, "each" counts and density, using
 * factors from Ratios. Crossing between weight and volume goes through a density that carries its
 * own weight and volume units. Each primitive returns zero at once for a zero amount or density
 * without calling Ratios. The two public ConvertUnitOfMeasure overloads classify units with Units
 * and dispatch to these primitives.
 */
using System;

namespace LorlaVik
{
    public static class Conversions
    {
        internal static decimal ConvertDensity(decimal density, WeightUnit fromWeightUnit, VolumeUnit fromVolumeUnit, WeightUnit toWeightUnit, VolumeUnit toVolumeUnit)
        {
            if (density == decimal.Zero)
            {
                return decimal.Zero;
            }
            else
            {
                // Weight is in the numerator, so the density scales with the weight ratio. Volume
                // is in the denominator, so it scales with the reciprocal of the volume ratio.
                return density * Ratios.GetRatio(fromWeightUnit, toWeightUnit) * (decimal.One / Ratios.GetRatio(fromVolumeUnit, toVolumeUnit));
            }
        }

        internal static decimal ConvertEach(decimal amount, EachUnit fromUnit, EachUnit toUnit)
        {
            if (amount == decimal.Zero)
            {
                return decimal.Zero;
            }
            else
            {
                return amount * Ratios.GetRatio(fromUnit, toUnit);
            }
        }

        internal static decimal ConvertVolume(decimal volume, VolumeUnit fromUnit, VolumeUnit toUnit)
        {
            if (volume == decimal.Zero)
            {
                return decimal.Zero;
            }
            else
            {
                return volume * Ratios.GetRatio(fromUnit, toUnit);
            }
        }

        internal static decimal ConvertVolumeToWeight(decimal volume, VolumeUnit volumeUnit, decimal density, WeightUnit densityWeightUnit, VolumeUnit densityVolumeUnit, WeightUnit toWeightUnit)
        {
            if (volume == decimal.Zero || density == decimal.Zero)
            {
                return decimal.Zero;
            }
            else
            {
                // The volume is first put into the density's volume unit and multiplied by the
                // density, which gives a weight in the density's weight unit. That weight is then
                // converted. For example, 2 liters at 997 g/L gives 1994 in grams before the final
                // step.
                return ConvertWeight(ConvertVolume(volume, volumeUnit, densityVolumeUnit) * density, densityWeightUnit, toWeightUnit);
            }
        }

        internal static decimal ConvertWeight(decimal weight, WeightUnit fromUnit, WeightUnit toUnit)
        {
            if (weight == decimal.Zero)
            {
                return decimal.Zero;
            }
            else
            {
                return weight * Ratios.GetRatio(fromUnit, toUnit);
            }
        }

        internal static decimal ConvertWeightToVolume(decimal weight, WeightUnit weightUnit, decimal density, WeightUnit densityWeightUnit, VolumeUnit densityVolumeUnit, VolumeUnit toVolumeUnit)
        {
            if (weight == decimal.Zero || density == decimal.Zero)
            {
                return decimal.Zero;
            }
            else
            {
                // Zero density is caught above, so this division never divides by zero. Weight in
                // the density's weight unit divided by the density gives volume in the density's
                // volume unit.
                return ConvertVolume(ConvertWeight(weight, weightUnit, densityWeightUnit) / density, densityVolumeUnit, toVolumeUnit);
            }
        }

        /// <summary>
        /// True only when both units fall in the same one of the three families, as judged by
        /// Ratios.
        /// </summary>
        internal static bool IsSameUnitType(UnitOfMeasure unit1, UnitOfMeasure unit2)
        {
            return (Ratios.IsWeightUnit(unit1) && Ratios.IsWeightUnit(unit2)) || (Ratios.IsVolumeUnit(unit1) && Ratios.IsVolumeUnit(unit2)) || (Ratios.IsEachUnit(unit1) && Ratios.IsEachUnit(unit2));
        }

        internal static WeightUnit GetWeightUnit(UnitOfMeasure unit)
        {
            return Ratios.GetWeightUnit(unit);
        }

        internal static VolumeUnit GetVolumeUnit(UnitOfMeasure unit)
        {
            return Ratios.GetVolumeUnit(unit);
        }

        internal static EachUnit GetEachUnit(UnitOfMeasure unit)
        {
            return Ratios.GetEachUnit(unit);
        }

        internal static UnitOfMeasure GetUnitOfMeasure(VolumeUnit unit)
        {
            return Ratios.GetUnitOfMeasure(unit);
        }

        internal static UnitOfMeasure GetUnitOfMeasure(WeightUnit unit)
        {
            return Ratios.GetUnitOfMeasure(unit);
        }

        internal static UnitOfMeasure GetUnitOfMeasure(EachUnit unit)
        {
            return Ratios.GetUnitOfMeasure(unit);
        }

        public static decimal ConvertUnitOfMeasure(decimal amount, UnitOfMeasure fromUnit, UnitOfMeasure toUnit)
        {
            // Only same-family pairs are handled. Weight to volume in either direction needs the
            // overload that takes a density.
            if (Units.IsVolumeUnit(fromUnit) && Units.IsVolumeUnit(toUnit))
            {
                return ConvertVolume(amount, GetVolumeUnit(fromUnit), GetVolumeUnit(toUnit));
            }
            else if (Units.IsWeightUnit(fromUnit) && Units.IsWeightUnit(toUnit))
            {
                return ConvertWeight(amount, GetWeightUnit(fromUnit), GetWeightUnit(toUnit));
            }
            else if(Units.IsEachUnit(fromUnit) && Units.IsEachUnit(toUnit))
            {
                return ConvertEach(amount, GetEachUnit(fromUnit), GetEachUnit(toUnit));
            }
            else
            {
                throw new NotSupportedException(string.Format("Can't convert unit {0} to unit {1}, if you want to convert weight to volume or viceversa please provide a density", fromUnit, toUnit));
            }
        }

        public static decimal ConvertUnitOfMeasure(decimal amount, UnitOfMeasure fromUnit, UnitOfMeasure toUnit, decimal density, WeightUnit densityWeightUnit, VolumeUnit densityVolumeUnit)
        {
            if ((Units.IsVolumeUnit(fromUnit) && Units.IsWeightUnit(toUnit)) || (Units.IsWeightUnit(fromUnit) && Units.IsVolumeUnit(toUnit)))
            {
                if (Units.IsVolumeUnit(fromUnit))
                {
                    // The converted weight is passed through ConvertWeight again with the target
                    // unit on both sides.
                    return ConvertWeight(
                        ConvertVolumeToWeight(amount, GetVolumeUnit(fromUnit), density, densityWeightUnit, densityVolumeUnit, GetWeightUnit(toUnit)),
                        GetWeightUnit(toUnit), GetWeightUnit(toUnit));
                }
                else
                {
                    return ConvertVolume(
                        ConvertWeightToVolume(amount, GetWeightUnit(fromUnit), density, densityWeightUnit, densityVolumeUnit, GetVolumeUnit(toUnit)),
                        GetVolumeUnit(toUnit), GetVolumeUnit(toUnit));
                }
            }
            else if (Units.IsWeightUnit(fromUnit) && Units.IsWeightUnit(toUnit))
            {
                return ConvertWeight(amount, GetWeightUnit(fromUnit), GetWeightUnit(toUnit));
            }
            else
            {
                // Any pair that is not cross-family and not weight to weight is handled as volume
                // to volume.
                return ConvertVolume(amount, GetVolumeUnit(fromUnit), GetVolumeUnit(toUnit));
            }
        }
    }
}
