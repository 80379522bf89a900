using System;
using System.Collections.Generic;
using System.Linq;

namespace LorlaVik
{
    /// <summary>
    /// Converts weight, mass, and volume units of measure.
    /// </summary>
    public static class Units
    {
        #region Query Tests

        /// <summary>
        /// Indicates whether the specified unit of measure is a volume unit.
        /// </summary>
        /// <param name="uom">The unit of measure to check.</param>
        /// <returns>True if the specified unit of measure is a volume unit; otherwise false.</returns>
        public static bool IsVolumeUnit(UnitOfMeasure uom)
        {
            return Ratios.IsVolumeUnit(uom);
        }

        /// <summary>
        /// Indicates whether the specified unit of measure is a weight unit.
        /// </summary>
        /// <param name="uom">The unit of measure to check.</param>
        /// <returns>True if the specified unit of measure is a weight unit; otherwise false.</returns>
        public static bool IsWeightUnit(UnitOfMeasure uom)
        {
            return Ratios.IsWeightUnit(uom);
        }

        /// <summary>
        /// Indicates whether the specified unit of measure is an each unit.
        /// </summary>
        /// <param name="uom">The unit of measure to check.</param>
        /// <returns>True if the specified unit of measure is an each unit; otherwise false.</returns>
        public static bool IsEachUnit(UnitOfMeasure uom)
        {
            return Ratios.IsEachUnit(uom);
        }

        #endregion Query Tests

        #region Query Conversions

        /// <summary>
        /// Converts the specified unit of measure to its EachUnit equivalent if possible.
        /// </summary>
        /// <param name="uom">The unit of measure to convert.</param>
        /// <returns>The specified unit of measure as an EachUnit.</returns>
        public static EachUnit ConvertToEachUnit(UnitOfMeasure uom)
        {
            // Only units classified as "each" are mapped. Anything else, including Unknown,
            // returns EachUnit.Unknown instead of throwing.
            return IsEachUnit(uom)
                ? Ratios.GetEachUnit(uom)
                : EachUnit.Unknown;
        }

        /// <summary>
        /// Converts the specified unit of measure to its weight unit equivalent if possible.
        /// </summary>
        /// <param name="uom">The unit of measure to convert.</param>
        /// <returns>The specified unit of measure as a WeightUnit.</returns>
        public static WeightUnit ConvertToWeightUnit(UnitOfMeasure uom)
        {
            // Units that are not weight units return WeightUnit.Unknown, so callers should test
            // for Unknown before using the result.
            return IsWeightUnit(uom)
                ? Ratios.GetWeightUnit(uom)
                : WeightUnit.Unknown;
        }

        /// <summary>
        /// Converts the specified unit of measure to its volume unit equivalent if possible.
        /// </summary>
        /// <param name="uom">The unit of measure to convert.</param>
        /// <returns>The specified unit of measure as a VolumeUnit.</returns>
        public static VolumeUnit ConvertToVolumeUnit(UnitOfMeasure uom)
        {
            // Units that are not volume units return VolumeUnit.Unknown instead of throwing.
            return IsVolumeUnit(uom)
                ? Ratios.GetVolumeUnit(uom)
                : VolumeUnit.Unknown;
        }

        #endregion Query Conversions

        #region Conversion Methods

        /// <summary>
        /// Converts the specified amount from the specified UnitOfMeasure to the
        /// destination UnitOfMeasure.
        /// </summary>
        /// <param name="amount">The amount to convert.</param>
        /// <param name="fromUnit">The UnitOfMeasure to convert from.</param>
        /// <param name="toUnit">The UnitOfMeasure to convert to.</param>
        /// <returns>The converted value of the specified amount.</returns>
        public static decimal ConvertUnitOfMeasure(decimal amount, UnitOfMeasure fromUnit, UnitOfMeasure toUnit)
        {
            // The decimal type is kept end to end, so no binary floating-point rounding is added
            // at this layer.
            return Conversions.ConvertUnitOfMeasure(amount, fromUnit, toUnit);
        }

        #endregion Conversion Methods

        #region Get Unit of Measure

        /// <summary>
        /// Gets the unit of measure that corresponds to the specified unit.
        /// </summary>
        /// <param name="unit">Unit of measure to convert.</param>
        /// <returns>The unit as a unit of measure.</returns>
        public static UnitOfMeasure GetUnitOfMeasure(VolumeUnit unit)
        {
            return Conversions.GetUnitOfMeasure(unit);
        }

        /// <summary>
        /// Gets the unit of measure that corresponds to the specified unit.
        /// </summary>
        /// <param name="unit">Unit of measure to convert.</param>
        /// <returns>The unit as a unit of measure.</returns>
        public static UnitOfMeasure GetUnitOfMeasure(WeightUnit unit)
        {
            return Conversions.GetUnitOfMeasure(unit);
        }

        /// <summary>
        /// Gets the unit of measure that corresponds to the specified unit.
        /// </summary>
        /// <param name="unit">Unit of measure to convert.</param>
        /// <returns>The unit as a unit of measure.</returns>
        public static UnitOfMeasure GetUnitOfMeasure(EachUnit unit)
        {
            return Conversions.GetUnitOfMeasure(unit);
        }

        #endregion Get Unit of Measure

        #region Query Methods

        /// <summary>
        /// Gets the compatible units.
        /// </summary>
        /// <returns>A list of compatible units.</returns>
        /// <param name="uom">UOM.</param>
        public static IEnumerable<UnitOfMeasure> GetCompatibleUnits(UnitOfMeasure uom)
        {
            // Unknown is yielded first so that an unknown input still produces a non-empty
            // sequence. The method does not stop here; it continues with the classification below.
            if (uom == UnitOfMeasure.Unknown)
            {
                yield return UnitOfMeasure.Unknown;
            }

            // The unit's classes are worked out once, before filtering, rather than for every
            // candidate unit.
            var isVolume = IsVolumeUnit(uom);
            var isWeight = IsWeightUnit(uom);
            var isEach = IsEachUnit(uom);

            // This is a deferred iterator. The enum is scanned only when the result is enumerated,
            // and it is scanned again on each new enumeration. Units come back in enum declaration
            // order.
            var testUnitsOfMeasure = Enum.GetValues(typeof(UnitOfMeasure)).Cast<UnitOfMeasure>()
                                     .Where(unit =>
                                                isEach && IsEachUnit(unit) ||
                                                isVolume && IsVolumeUnit(unit) ||
                                                isWeight && IsWeightUnit(unit));
            foreach (var unit in testUnitsOfMeasure)
            {
                yield return unit;
            }
        }

        /// <summary>
        /// Gets the the number of decimals that should be used for displaying the specified unit.
        /// </summary>
        /// <param name="unit">The unit to display.</param>
        /// <returns>The number of decimals to display.</returns>
        public static int GetDisplayDecimals(WeightUnit unit)
        {
            // Returns 3 for every weight unit, whatever is passed in.
            return 3;
        }

        /// <summary>
        /// Gets the the number of decimals that should be used for displaying the specified unit.
        /// </summary>
        /// <param name="unit">The unit to display.</param>
        /// <returns>The number of decimals to display.</returns>
        public static int GetDisplayDecimals(VolumeUnit unit)
        {
            // Returns 3 for every volume unit, whatever is passed in.
            return 3;
        }

        #endregion Query Methods
    }
}
