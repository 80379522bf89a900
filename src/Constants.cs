/*
 * Gathers shared fixed values: filtered lists of unit and display-mode enum values, the density
 * unit pairs offered, and read-only limits for weights, pours, text lengths and ids. The enum
 * lists are LINQ queries over Enum.GetValues. Because they are deferred, each enumeration re-reads
 * the enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorlaVik
{
    public static class Constants
    {
        public static IEnumerable<VolumeUnit> VolumeUnits()
        {
            // Every VolumeUnit except Each and Dash is returned, in the order Enum.GetValues
            // gives, which is sorted by underlying value.
            return from x in System.Enum.GetValues(typeof(VolumeUnit)).Cast<VolumeUnit>() where x != VolumeUnit.Each && x != VolumeUnit.Dash select x;
        }

        public static IEnumerable<WeightUnit> WeightUnits()
        {
            // This depends on numeric order: only members whose underlying value is greater than
            // WeightUnit.Each are kept.
            return from x in System.Enum.GetValues(typeof(WeightUnit)).Cast<WeightUnit>() where x > WeightUnit.Each select x;
        }

        public static IEnumerable<EachUnit> EachUnits()
        {
            return from x in System.Enum.GetValues(typeof(EachUnit)).Cast<EachUnit>() where x > EachUnit.Each select x;
        }

        public static IEnumerable<ComponentAmountDisplayMode> ComponentAmountDisplayModes()
        {
            // Two modes are excluded from the selectable list.
            return from x in System.Enum.GetValues(typeof(ComponentAmountDisplayMode)).Cast<ComponentAmountDisplayMode>() where x != ComponentAmountDisplayMode.AllDefault && x != ComponentAmountDisplayMode.DisplayCumulative select x;
        }

        /// <summary>
        /// An iterator that yields four fixed weight/volume pairs, creating new Tuple objects on
        /// each enumeration.
        /// </summary>
        public static IEnumerable<Tuple<WeightUnit, VolumeUnit>> DensityUnits()
        {
            yield return new Tuple<WeightUnit, VolumeUnit>(WeightUnit.Grams, VolumeUnit.Liters);
            yield return new Tuple<WeightUnit, VolumeUnit>(WeightUnit.Grams, VolumeUnit.Milliliters);
            yield return new Tuple<WeightUnit, VolumeUnit>(WeightUnit.Kilograms, VolumeUnit.Liters);
            yield return new Tuple<WeightUnit, VolumeUnit>(WeightUnit.Pounds, VolumeUnit.Gallons);
        }

        /// <summary>
        /// 997 grams per liter.
        /// </summary>
        public static readonly DensityAmount DENSITY_OF_WATER = new DensityAmount(997, WeightUnit.Grams, VolumeUnit.Liters);
        
        /// <summary>
        /// This is expressed in Parts rather than in grams.
        /// </summary>
        public static readonly WeightAmount MINIMUM_MEASURABLE_COMPONENT = new WeightAmount(0.35M, WeightUnit.Parts);
        public static readonly WeightAmount MAXIMUM_WEIGHT = new WeightAmount(500000M, WeightUnit.Grams);
        public static readonly WeightAmount SMALL_COMPONENT_WARN_POUR = new WeightAmount(1.00M, WeightUnit.Grams);
        public static readonly WeightAmount MINIMUM_POUR_TOLERANCE = new WeightAmount(0.15M, WeightUnit.Grams);
        public static readonly decimal MINIMUM_POUR_TOLERANCE_PERCENT = 0.005M;
        /// <summary>
        /// A negative amount, one gram below zero.
        /// </summary>
        public static readonly WeightAmount SCALE_REMOVED_BUFFER = new WeightAmount(-1.0M, WeightUnit.Grams);
        public static readonly decimal BINDER_FIRST_POUR_PERCENT_THRESHOLD = 0.25M;

        public static readonly int SPECTRAL_WAVELENGTH_COUNT = 31;
        public static readonly int THUMBNAIL_WIDTH = 93;
        public static readonly int THUMBNAIL_HEIGHT = 72;

        public static readonly int TEXT_LENGTH_127 = 127;
        public static readonly int TEXT_LENGTH_63 = 63;
        public static readonly int TEXT_LENGTH_4 = 4;
        public static readonly int TEXT_LENGTH_31 = 31;
        public static readonly int TEXT_LENGTH_511 = 511;
        public static readonly int TEXT_LENGTH_1023 = 1023;
        public static readonly int TEXT_LENGTH_MAX = 2147483645;

        public static readonly int MISCELLANEOUS_PRODUCT_SUBCATEGORY_ID = 25;

        public static readonly int CONTAINER_PRODUCT_SUBCATEGORY_ID = 53;
    }
}
